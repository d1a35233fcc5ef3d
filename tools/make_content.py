#!/usr/bin/env python3
"""Writes the placeholder content the game loads into src/Content (built files, exact spellings).

Run from anywhere: python3 tools/make_content.py. Everything is rewritten each run. Textures and
sounds are written as XNB files directly (LZ4-compressed, as mgcb /compress does); the fonts are
built by `dotnet mgcb` (tool manifest in .config) from tools/fonts/*.spritefont; levels are the
XmlSerializer XML of Level_Saving_And_Loading.Datuma; particles (for stubs/ProjectMercury), effects
(MGFX, OpenGL) and the XACT music files are written directly too. Python 3 standard library only.
"""
import base64, math, os, re, shutil, struct, subprocess, sys, tempfile, zlib

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
CONTENT = os.path.join(ROOT, "src", "Content")


def out_path(asset, ext):
    path = os.path.join(CONTENT, *asset.split("/")) + ext
    os.makedirs(os.path.dirname(path), exist_ok=True)
    return path


# ---------------------------------------------------------------- XNB container

def lz4_block(d, stride):
    """LZ4 block (what MonoGame's Lz4DecoderStream reads); matches only at offsets 4 and one row."""
    n, out, anchor, i = len(d), bytearray(), 0, 0

    def length(v):
        out.extend(b"\xff" * (v // 255))
        out.append(v % 255)

    def emit(lit, mlen=0, off=0):
        ll, ml = len(lit), mlen - 4
        out.append((min(ll, 15) << 4) | (min(ml, 15) if mlen else 0))
        if ll >= 15:
            length(ll - 15)
        out.extend(lit)
        if mlen:
            out.extend(struct.pack("<H", off))
            if ml >= 15:
                length(ml - 15)

    def match(i, o):
        lim = n - 5 - i  # the last 5 bytes stay literals
        if o > i or o > 0xFFFF or lim < 4 or d[i:i + 4] != d[i - o:i - o + 4]:
            return 0
        lo = hi = 4
        while hi < lim:
            hi = min(hi * 2, lim)
            if d[i:i + hi] != d[i - o:i - o + hi]:
                break
            lo = hi
        while hi - lo > 1:
            m = (lo + hi) // 2
            if d[i:i + m] == d[i - o:i - o + m]:
                lo = m
            else:
                hi = m
        return lo

    while i < n - 12:
        mlen, off = max((match(i, o), o) for o in (stride, 4))
        if mlen >= 4:
            emit(d[anchor:i], mlen, off)
            i = anchor = i + mlen
        else:
            i += 1
    emit(d[anchor:])
    return bytes(out)


def write_xnb(asset, reader, payload, stride=4):
    """One object of one reader type: 'XNB' 'd'(DesktopGL) v5, flags 0x40 (LZ4), sizes, body."""
    name = reader.encode()
    body = bytes([1, len(name)]) + name + struct.pack("<i", 0) + bytes([0, 1]) + payload
    packed = lz4_block(body, stride)
    with open(out_path(asset, ".xnb"), "wb") as f:
        f.write(b"XNBd\x05\x40" + struct.pack("<Ii", 14 + len(packed), len(body)) + packed)


# ---------------------------------------------------------------- textures
# "WxH FILL: name, name, ..." (exact spellings). Fills: S = one opaque blob with a clear 1-px margin
# (traced into a physics polygon), W = white (tinted by the code), Wd = white disc, Wg = see-through
# light grey, T = fully transparent, O = a plain colour with a 1-px outline, A = never drawn (as O).
# `imgs/gui/ContinueBox` is left out: it is the cached `imgs/gui/continuebox` (loaded first, and
# MonoGame's asset cache ignores case). Add names (e.g. particle sprites) as more lines.
TEXTURES = """
24x10 S: imgs/bikes/person/armbottem, imgs/bikes/person/armtop
12x40 S: imgs/bikes/person/legbottem, imgs/bikes/person/legtop
32x32 S: imgs/bikes/person/headtexture
24x44 S: imgs/bikes/person/torsotexture
64x32 S: imgs/enemys/turret
128x64 S: Imgs/Bikes/frame
4x4 W: imgs/gui/black, imgs/gui/dot
2x720 W: imgs/gui/cameraboundver
1280x2 W: imgs/gui/cameraboundhor
212x53 W: imgs/gui/stats
512x80 W: imgs/bikes/person/playerleanbackaniniprimary,
    imgs/bikes/person/playerleanbackaninisecondry
460x230 W: imgs/gui/bikeicon0, imgs/gui/bikeicon1, imgs/gui/bikeicon2
12x40 Wd: imgs/bikes/person/legtopprimary, imgs/bikes/person/legtopsecondry
32x32 Wd: imgs/bikes/person/headtextureprimary, imgs/bikes/person/headtexturesecondry
64x64 Wd: particals/flowerburst, particals/flowerburst01
128x64 Wd: imgs/bikes/frame1, imgs/bikes/frame2
256x256 Wd: imgs/gui/circulorfield
100x100 Wg: imgs/gui/textback
2560x64 T: imgs/gui/tilesgrid
1280x720 T: imgs/gui/Gui_Menu_Tiles, imgs/gui/nightshader
3x3 O: imgs/enemys/bullet
6x6 O: imgs/objs/Rseye
12x6 O: imgs/objs/Rseyeani
70x8 O: imgs/gui/infectionbar, imgs/gui/infectionbarout
16x40 O: imgs/bikes/Shock
40x20 O: imgs/gui/arrow
32x32 O: imgs/backdrops/light, imgs/gui/bb, imgs/gui/buttonhurt, imgs/gui/day, imgs/gui/daycycle,
    imgs/gui/isenabled, imgs/gui/ismovingplatform, imgs/gui/isonewayplatform, imgs/gui/isplatform,
    imgs/gui/lb, imgs/gui/mouseicon, imgs/gui/moveingplatformendloc,
    imgs/gui/moveingplatformstartloc, imgs/gui/night, imgs/gui/pointbutton, imgs/gui/rb,
    imgs/gui/saveprest, imgs/gui/selectedTile, imgs/gui/tb
80x14 O: imgs/enemys/lazer
64x32 O: imgs/objs/switch, imgs/objs/switchon
48x48 O: Imgs/Bikes/wheel, imgs/buttons/buttona, imgs/buttons/buttonb, imgs/buttons/buttonX,
    imgs/buttons/buttonY, imgs/gui/padlock
72x32 O: imgs/gui/deletepresets
60x60 O: imgs/gui/Lighticon
128x32 O: imgs/enemys/turretGun
32x128 O: imgs/backdrops/outdoorlamp
64x64 O: imgs/backdrops/air-vents, imgs/backdrops/air-vents2-hole,
    imgs/backdrops/air-vents2-rotate-helix, imgs/backdrops/blood, imgs/backdrops/crack1,
    imgs/backdrops/crack2, imgs/backdrops/crack3, imgs/backdrops/fancenter, imgs/backdrops/switche,
    imgs/backdrops/switcheOFF, imgs/gui/backdrops, imgs/gui/bronzemedal,
    imgs/gui/colourpickerselection, imgs/gui/Cp, imgs/gui/gicon, imgs/gui/goldmedal,
    imgs/gui/levelstarticon, imgs/gui/player1start, imgs/gui/player2start, imgs/gui/plticon,
    imgs/gui/pressureswitch, imgs/gui/rightarrow, imgs/gui/rsicon, imgs/gui/silvermedal,
    imgs/gui/soldericon, imgs/gui/teleportericon, imgs/gui/tokenicon, imgs/gui/Turreticon,
    imgs/objs/Rollingstone
64x96 O: imgs/backdrops/dangerpost, imgs/backdrops/signpostdown, imgs/backdrops/signpostleft,
    imgs/backdrops/signpostright, imgs/backdrops/signpostup
70x100 O: imgs/enemys/soldiers, imgs/enemys/Soldiers_levitate, imgs/enemys/Soldiers_levitateright
128x64 O: imgs/backdrops/bran2, imgs/backdrops/bush1, imgs/backdrops/bush2,
    imgs/backdrops/bush3faraway, imgs/backdrops/norealyrun, imgs/backdrops/sharp, Imgs/Bikes/fram1,
    Imgs/Bikes/fram2
256x32 O: imgs/backdrops/beam
64x128 O: imgs/backdrops/drrove, imgs/backdrops/run, imgs/mobs/drrovehurt
128x128 O: imgs/backdrops/ahhh, imgs/backdrops/exit, imgs/backdrops/lighthalo,
    imgs/backdrops/outdoorlamphalo, imgs/backdrops/sun, imgs/objs/teleporter,
    imgs/objs/teleporteroff
256x64 O: imgs/backdrops/grass_anim1, imgs/backdrops/grass_anim2, imgs/backdrops/grass_anim3,
    imgs/backdrops/grass_anim4
320x60 O: imgs/gui/buttonup
512x48 O: imgs/backdrops/flaganimation
128x256 O: imgs/backdrops/sapin1, imgs/backdrops/sapin2
256x128 O: imgs/backdrops/cloud_png24, imgs/backdrops/cloud_png24B, imgs/backdrops/cloud_png24c
512x80 O: imgs/bikes/person/playerleanbackanini
256x192 O: imgs/backdrops/platformbackdrop, imgs/platforms/grid 256x192
256x256 O: imgs/backdrops/blue1, imgs/backdrops/groundtextur, imgs/backdrops/white1
680x100 O: imgs/gui/Gui_PressAToPlay
1152x64 O: imgs/gui/token
440x180 O: imgs/gui/Gui_Exs
440x200 O: imgs/gui/Gui_Exs2
384x320 O: imgs/platforms/grid 384x320
480x320 O: imgs/gui/ConfirmBox, imgs/gui/continuebox
2560x64 O: imgs/platforms/tiles, imgs/platforms/tiles1, imgs/platforms/tiles2, imgs/platforms/tiles3
512x384 O: imgs/platforms/grid 512x402
500x420 O: imgs/gui/accelerate, imgs/gui/boostone, imgs/gui/boosttwo, imgs/gui/break,
    imgs/gui/flipleft, imgs/gui/flipright, imgs/gui/reset, imgs/gui/reverse
740x420 O: imgs/gui/Gui_Time_Runs_Backdrop
1040x330 O: imgs/gui/colourpicker
1280x400 O: imgs/gui/garagestats
1280x720 O: imgs/backdrops/backgroundnight, imgs/gui/creditsmenu, imgs/gui/leveleditortutorial,
    imgs/gui/leveleditortutorial2, imgs/gui/leveleditortutorial3, imgs/gui/leveleditortutorial4,
    imgs/gui/leveleditortutorial5, imgs/gui/nightsky, imgs/gui/ss1, imgs/gui/ss2, imgs/gui/ss3,
    imgs/gui/ss4
16x16 A: Imgs/Bikes/hub
64x64 A: imgs/gui/behindtext, imgs/gui/controles, imgs/gui/farseerandmercury,
    imgs/gui/gui_game_menu, imgs/gui/healt, imgs/gui/lightimagemask, imgs/gui/maps/dot,
    imgs/gui/maps/easylevels, imgs/gui/staminerbar, imgs/gui/stamineroutline, imgs/gui/tick,
    imgs/gui/tilesafearea, imgs/gui/Upgrade/level10, imgs/gui/Upgrade/level5,
    imgs/gui/Upgrade/levelulmt
64x80 A: imgs/bikes/person/player
460x230 A: imgs/gui/bikeicon3
"""


def textures():
    for entry in re.split(r"\n(?=\d+x\d+ \w+:)", TEXTURES.strip()):
        head, names = entry.split(":", 1)
        size, fill = head.split()
        w, h = map(int, size.split("x"))
        for name in names.split(","):
            yield " ".join(name.split()), w, h, fill


def colour(name):
    c = zlib.crc32(name.encode())
    return bytes([64 + (c & 0x7F), 64 + (c >> 8 & 0x7F), 64 + (c >> 16 & 0x7F), 255])


def ellipse_rows(w, h, px):
    """Rows of a filled ellipse inside a 1-px clear margin (one connected region)."""
    clear = bytes(4)
    rx, ry, rows = (w - 2) / 2, (h - 2) / 2, []
    for y in range(h):
        dy = (y + 0.5 - h / 2) / ry if 0 < y < h - 1 else 2
        half = rx * max(0.0, 1 - dy * dy) ** 0.5 if abs(dy) < 1 else 0
        x0 = max(1, round(w / 2 - half))
        x1 = min(w - 1, w - x0)
        if x1 <= x0 and 0 < y < h - 1 and w > 2:
            x0, x1 = w // 2 - (w > 3), w // 2 + 1  # keep the thin ends connected
        rows.append(clear * x0 + px * max(0, x1 - x0) + clear * (w - max(x0, x1)))
    return rows


def pixels(name, w, h, fill):
    if fill == "S":
        return b"".join(ellipse_rows(w, h, colour(name)))
    if fill == "Wd":
        return b"".join(ellipse_rows(w, h, b"\xff" * 4))
    if fill in ("W", "Wg", "T"):
        return {"W": b"\xff" * 4, "Wg": b"\x7d\x7d\x7d\xa0", "T": bytes(4)}[fill] * (w * h)
    line, fg = b"\x18\x18\x18\xff", colour(name)  # O and A: colour with a dark 1-px outline
    mid = line + fg * (w - 2) + line if w > 2 else line * w
    return line * w + mid * max(0, h - 2) + (line * w if h > 1 else b"")


def write_textures():
    n = 0
    for name, w, h, fill in textures():
        data = pixels(name, w, h, fill)
        assert len(data) == w * h * 4, name
        # SurfaceFormat.Color (0), width, height, 1 level, level size, premultiplied RGBA
        write_xnb(name, "Microsoft.Xna.Framework.Content.Texture2DReader",
                  struct.pack("<iiiii", 0, w, h, 1, len(data)) + data, stride=w * 4)
        n += 1
    print(f"textures: {n}")


# ---------------------------------------------------------------- sounds (silent 16-bit mono PCM)
SOUNDS = """
audio/effects/ui/ScrollE audio/effects/ui_misc03 audio/effects/ui/cash-register-05
audio/effects/ui/car-brake-crash-04 audio/effects/ui/bigrig-ignition-01 audio/effects/ui/enginestart
Audio/Effects/ui/UI_Misc17 Audio/Effects/ui/UIerror4 Audio/Effects/bike/enginestall Audio/Effects/Tick
Audio/Effects/WeirdMetalicSelect Audio/Effects/turretfire Audio/Effects/bangmvm Audio/Effects/boxbang
Audio/Effects/teleportsound audio/effects/jumpeffect audio/effects/Ui_misc09
audio/effects/explo/explo1 audio/effects/explo/explo2 audio/effects/explo/explo3 audio/effects/explo/explo4
audio/effects/concrete/Footstep_Concrete_01 audio/effects/concrete/Footstep_Concrete_02
audio/effects/concrete/Footstep_Concrete_03 audio/effects/concrete/Footstep_Concrete_04
audio/effects/concrete/Footstep_Concrete_05
""".split()
LOOPED = ["audio/effects/fire-01", "Audio/Effects/bike/engineidle", "Audio/Effects/bike/enginrunning"]


def write_sounds():
    for name in SOUNDS + LOOPED:
        rate, ms = 44100, 1000 if name in LOOPED else 250
        samples = rate * ms // 1000
        fmt = struct.pack("<HHIIHHH", 1, 1, rate, rate * 2, 2, 16, 0)  # WAVEFORMATEX, PCM
        write_xnb(name, "Microsoft.Xna.Framework.Content.SoundEffectReader",
                  struct.pack("<I", len(fmt)) + fmt + struct.pack("<I", samples * 2) + bytes(samples * 2)
                  + struct.pack("<iii", 0, samples, ms))  # loop start, loop length (samples), duration
    print(f"sounds: {len(SOUNDS) + len(LOOPED)}")


# ---------------------------------------------------------------- fonts (dotnet mgcb)

def write_fonts():
    src = os.path.join(ROOT, "tools", "fonts")
    names = sorted(f for f in os.listdir(src) if f.endswith(".spritefont"))
    if not shutil.which("dotnet"):
        print("fonts: skipped (no dotnet); the committed fonts/*.xnb stay as they are")
        return
    with tempfile.TemporaryDirectory() as tmp:
        subprocess.run(["dotnet", "tool", "restore"], cwd=ROOT, check=True, stdout=subprocess.DEVNULL)
        args = ["dotnet", "mgcb", "/quiet", "/platform:DesktopGL", "/compress", "/outputDir:" + tmp + "/bin",
                "/intermediateDir:" + tmp + "/obj", "/workingDir:" + src,
                "/importer:FontDescriptionImporter", "/processor:FontDescriptionProcessor"]
        r = subprocess.run(args + ["/build:" + n for n in names], cwd=ROOT, capture_output=True, text=True)
        if r.returncode:
            sys.exit("fonts: dotnet mgcb failed:\n" + r.stdout + r.stderr)
        for n in names:
            shutil.copyfile(os.path.join(tmp, "bin", n[:-11] + ".xnb"), out_path("fonts/" + n[:-11], ".xnb"))
    print(f"fonts: {len(names)}")


# ---------------------------------------------------------------- levels (XML of Level_Saving_And_Loading.Datuma)
# Arrays whose count is 0 are left out (the loader only reads them inside loops over the count),
# as are the optional per-object ones (ImgLayer, type, obj_Enabled/OneWay/Hurt, start/end points).
NO_CLAMP = (-2147483648, -2147483648), (2147483647, 2147483647)
START = (100, 542)  # bike built from here: wheels at +(22,30)/(127,31), radius 24 -> bottoms at +55
GROUND = 600  # top of the first ground block
# Easy stages: ground top offset for each 512x384 block (from x = -512 on), and the finish x.
STAGES = [([0] * 6, 1800), ([0] * 7, 2400), ([0, 0, 0, 64, 64, 64], 2000),
          ([0, 0, 32, 32, 64, 64], 2200), ([0, 0, 0, 128, 128, 128, 128], 2500)]
# On every stage, soon after the start: a token the bike rides through, then a checkpoint (type-0
# region).
TOKEN = (400, GROUND - 50)
CHECKPOINT = (500, GROUND - 400, 200, 400)


def vec(tag, v):
    return f"<{tag}><X>{v[0]}</X><Y>{v[1]}</Y></{tag}>"


def arr(tag, item, values):
    return f"<{tag}>" + "".join(f"<{item}>{v}</{item}>" for v in values) + f"</{tag}>"


def b64(tag, values):
    return f"<{tag}>{base64.b64encode(bytes(values)).decode()}</{tag}>"


def level_xml(start, blocks=(), finish=None, token=None, checkpoint=None):
    """blocks: (left, top) of static 512x384 platforms (imgid 2); finish / checkpoint: x,y,w,h of a
    type-5 / type-0 region; token: the centre of a token (id 0)."""
    regions = [(r, t) for r, t in ((checkpoint, 0), (finish, 5)) if r]
    x = ['<?xml version="1.0" encoding="utf-8"?>',
         '<Datuma xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" '
         'xmlns:xsd="http://www.w3.org/2001/XMLSchema">',
         vec("StartLocPlayerOne", start), vec("Camera_Min", NO_CLAMP[0]), vec("Camera_Max", NO_CLAMP[1]),
         "<Day_System>0</Day_System>", f"<NumberOfObjects>{len(blocks)}</NumberOfObjects>",
         f"<NumberOfRegions>{len(regions)}</NumberOfRegions>"]
    if token:
        x += ["<NumberOfTokens>1</NumberOfTokens>", "<Token_Pos>" + vec("Vector2", token) + "</Token_Pos>",
              b64("Token_Id", [0])]
    if blocks:
        k = len(blocks)
        corners = "".join(vec("Vector2", p) for p in ((0, 0), (512, 0), (512, 384), (0, 384)))
        x += ["<objectpos>" + "".join(vec("Vector2", (l + 256, t + 192)) for l, t in blocks)  # centroids
              + "</objectpos>",
              arr("rotation", "float", [0] * k),
              "<vel>" + vec("Vector2", (0, 0)) * k + "</vel>",
              arr("Static", "boolean", ["true"] * k), arr("mass", "float", [10] * k),
              arr("imgid", "int", [2] * k), arr("friction", "float", [0.2] * k),
              "<obj_Points>" + ("<pointd><pointdata>" + corners + "</pointdata>"
                                + b64("ImgTiles", [0] * 48) + "</pointd>") * k + "</obj_Points>",
              arr("obj_Points_Pointer", "int", [4] * k)]
    if regions:
        x += ["<regionpos>" + "".join("<Rectangle><X>{}</X><Y>{}</Y><Width>{}</Width><Height>{}</Height>"
                                      "</Rectangle>".format(*r) for r, t in regions) + "</regionpos>",
              b64("thetype", [t for r, t in regions]), b64("idnumber", [0] * len(regions)),
              arr("region_width", "int", [r[2] for r, t in regions]),
              arr("region_height", "int", [r[3] for r, t in regions])]
    x += ["<FileVersion>1</FileVersion>", "</Datuma>", ""]
    return "\n".join(x)


def write_levels():
    with open(out_path("levels/blank", ".map"), "w", newline="\n") as f:
        f.write(level_xml((0, 0)))
    for n, (steps, fx) in enumerate(STAGES, 1):
        blocks = [(-512 + 512 * i, GROUND + dy) for i, dy in enumerate(steps)]
        top = GROUND + steps[(fx + 512) // 512]
        with open(out_path(f"levels/easy/easylevel{n:02}", ".map"), "w", newline="\n") as f:
            f.write(level_xml(START, blocks, (fx, top - 400, 200, 400), TOKEN, CHECKPOINT))
    print(f"levels: {1 + len(STAGES)}")


# ---------------------------------------------------------------- main

# ---------------------------------------------------------------- particles (read by stubs/ProjectMercury/ContentReaders.cs)

def _7bit(n):
    out = bytearray()
    while n >= 0x80:
        out.append((n & 0x7F) | 0x80)
        n >>= 7
    out.append(n)
    return bytes(out)


def _str(s):
    b = s.encode("utf-8")
    return _7bit(len(b)) + b


_EFFECT_READER = "ProjectMercury.ContentReaders.ParticleEffectReader, Game"
_EMITTER_READER = "ProjectMercury.ContentReaders.EmitterReader, Game"
_TEXTURE = "particals\\flowerburst"
_ADDITIVE = 1
_UP = -math.pi / 2


def _f(*values):
    return struct.pack("<%df" % len(values), *values)


def _i(n):
    return struct.pack("<i", n)


def _emitter(kind, name, budget, term, quantity, colour, colour_var, opacity, scale, speed,
             rotation=(0.0, 0.0), shape=(), modifiers=(), texture=_TEXTURE, blend=_ADDITIVE):
    """kind: Point/Cone/Circle/Rect/Line; opacity/scale/speed/rotation: (value, variation);
    shape: the shape's fields in reader order (floats, then bools); modifiers: (tag, floats...)."""
    out = _str(kind) + _str(name) + _i(budget) + _f(term) + _i(quantity)
    out += _f(*colour) + _f(*colour_var)
    for v in (opacity, scale, speed, rotation):
        out += _f(*v)
    out += _str(texture) + bytes([blend])
    for v in shape:
        out += bytes([1 if v else 0]) if isinstance(v, bool) else _f(v)
    out += _i(len(modifiers))
    for m in modifiers:
        out += _str(m[0]) + _f(*m[1:])
    return out


def _xnb(reader, payload):
    body = _7bit(1) + _str(reader) + _i(0) + _7bit(0) + _7bit(1) + payload
    return b"XNBd" + bytes([5, 0]) + struct.pack("<i", 10 + len(body)) + body


def _effect(*emitters):
    return _xnb(_EFFECT_READER, _i(len(emitters)) + b"".join(emitters))


def _fade(a, b):
    return ("Opacity", a, b)


def _colour(a, b):
    return ("Colour",) + tuple(a) + tuple(b)


def _gravity(x, y):
    return ("LinearGravity", x, y)


def write_particles(content_dir):
    orange, red, yellow = (1.0, 0.55, 0.1), (0.8, 0.1, 0.05), (1.0, 0.9, 0.3)
    grey, brown = (0.55, 0.55, 0.55), (0.45, 0.35, 0.25)
    assets = {
        # [0] and [1] are cast to ConeEmitter; Direction is set by the code each boost frame.
        "flameemitter": _effect(
            _emitter("Cone", "flame", 1000, 0.3, 3, orange, (0, 0, 0), (1.0, 0), (24, 8), (250, 50),
                     shape=(0.0, 0.35), modifiers=[_colour(yellow, red), _fade(1.0, 0.0)]),
            _emitter("Cone", "flamecore", 1000, 0.2, 2, yellow, (0, 0, 0), (1.0, 0), (16, 4), (300, 50),
                     shape=(0.0, 0.15), modifiers=[_colour((1, 1, 0.8), orange), _fade(1.0, 0.0)])),
        "exsplotion": _effect(
            _emitter("Circle", "blast", 1000, 1.0, 100, orange, (0, 0, 0), (1.0, 0), (40, 16), (250, 120),
                     shape=(10.0, False, True), modifiers=[_colour(yellow, red), _fade(1.0, 0.0), _gravity(0, 150)])),
        # ReleaseQuantity of [0], [1], [2] is set to 2 or 6 by the code.
        "bikedust": _effect(*[
            _emitter("Circle", "dust%d" % k, 1000, 0.8 + 0.2 * k, 2, brown, (0.05, 0.05, 0.05), (0.5, 0.1), (24, 12),
                     (40, 20), shape=(8.0, False, True), modifiers=[_fade(0.5, 0.0), _gravity(0, -20)])
            for k in range(3)]),
        "campfire": _effect(
            _emitter("Cone", "fire", 3000, 1.0, 1, orange, (0, 0, 0), (0.8, 0.1), (28, 8), (70, 20),
                     shape=(_UP, 0.5), modifiers=[_colour(yellow, red), _fade(0.8, 0.0), _gravity(0, -30)])),
        # [0] and [1] get their ReleaseColour from the code before each trigger: no colour modifier.
        "hitgrounddust": _effect(*[
            _emitter("Circle", "impact%d" % k, 1000, 0.6 + 0.3 * k, 15, grey, (0, 0, 0), (0.6, 0.1), (24, 10),
                     (90, 40), shape=(6.0, False, True), modifiers=[_fade(0.6, 0.0), _gravity(0, 60)])
            for k in range(2)]),
        "Lavatop": _effect(
            _emitter("Rect", "lavasmoke", 3000, 1.5, 1, orange, (0, 0, 0), (0.7, 0.1), (30, 10), (30, 15),
                     shape=(100.0, 10.0, False), modifiers=[_colour(orange, grey), _fade(0.7, 0.0), _gravity(0, -40)])),
        "Lava": _effect(
            _emitter("Rect", "lavafall", 3000, 1.5, 2, orange, (0, 0, 0), (1.0, 0), (26, 8), (20, 10),
                     shape=(60.0, 10.0, False), modifiers=[_colour(yellow, red), _fade(1.0, 0.2), _gravity(0, 250)])),
        # ReleaseQuantity of [0] is set to 2 or 6 by the code.
        "Rockeffect": _effect(
            _emitter("Cone", "rocks", 1000, 1.0, 2, brown, (0.05, 0.05, 0.05), (1.0, 0), (14, 6), (180, 60),
                     shape=(_UP, 1.2), modifiers=[_fade(1.0, 0.0), _gravity(0, 500)])),
        # Loaded as a single ConeEmitter / CircleEmitter; the code sets their textures itself.
        "checkpoint": _xnb(_EMITTER_READER,
            _emitter("Cone", "checkpoint", 2000, 1.0, 1, (0.3, 1.0, 0.3), (0, 0, 0), (0.6, 0.2), (24, 8),
                     (60, 20), shape=(_UP, 0.8), modifiers=[_colour((0.3, 1.0, 0.3), (1.0, 1.0, 0.5)), _fade(0.6, 0.0)])),
        "getcoinemitter": _xnb(_EMITTER_READER,
            _emitter("Circle", "getcoin", 1000, 0.8, 50, (1.0, 0.85, 0.2), (0, 0, 0), (1.0, 0), (20, 8), (150, 50),
                     shape=(10.0, False, True), modifiers=[_colour((1.0, 1.0, 0.6), orange), _fade(1.0, 0.0)],
                     texture="particals\\flowerburst01")),
    }
    folder = os.path.join(content_dir, "particals")
    os.makedirs(folder, exist_ok=True)
    for name, data in assets.items():
        with open(os.path.join(folder, name + ".xnb"), "wb") as f:
            f.write(data)


# ---------------------------------------------------------------- effects (MGFX) and XACT music
def _write(path, data):
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb') as f:
        f.write(data)


# ---------------------------------------------------------------- effects (MGFX)

_PS_HEAD = '''#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif
'''
_PS_IO = '''uniform sampler2D ps_s0;
varying vec4 vFrontColor;
#define ps_v0 vFrontColor
varying vec4 vTexCoord0;
#define ps_t0 vTexCoord0
#define ps_oC0 gl_FragColor
void main()
{
	ps_r0 = texture2D(ps_s0, ps_t0.xy);
	ps_r0 = ps_r0 * ps_v0;
'''


def _glsl(nregs, body):
    # Pixel shader in the form MonoGame's MojoShader output takes: constants in
    # ps_uniforms_vec4, sampler ps_s0, varyings matching SpriteEffect's vertex shader.
    src = _PS_HEAD
    if nregs:
        src += 'uniform vec4 ps_uniforms_vec4[%d];\n' % nregs
    src += 'vec4 ps_r0;\nvec4 ps_r1;\n'
    for i in range(nregs):
        src += '#define ps_c%d ps_uniforms_vec4[%d]\n' % (i, i)
    return (src + _PS_IO + body + '\tps_oC0 = ps_r0;\n}\n').encode('ascii')


def _param(cls, typ, name, rows, cols, data):
    # class: 0 scalar, 1 vector, 3 object; type: 1 bool, 3 single, 7 texture2D.
    out = struct.pack('<BB', cls, typ) + _str(name) + _str('') + struct.pack('<iBBii', 0, rows, cols, 0, 0)
    if typ in (1, 3):
        out += struct.pack('<%df' % (rows * cols), *data)
    return out


def _mgfx(params, glsl):
    # params: list of (class, type, name, rows, cols, defaults), one vec4 register each.
    # The sprite texture parameter is added last; pass 0 has only this pixel shader,
    # so SpriteBatch's own vertex shader (MatrixTransform) stays bound.
    body = bytearray()
    if params:
        body += struct.pack('<i', 1) + _str('ps_uniforms_vec4') + struct.pack('<hi', 16 * len(params), len(params))
        for i in range(len(params)):
            body += struct.pack('<iH', i, 16 * i)
    else:
        body += struct.pack('<i', 0)
    tex = len(params)
    body += struct.pack('<i?i', 1, False, len(glsl)) + glsl
    body += struct.pack('<BBBB?', 1, 0, 0, 0, False) + _str('ps_s0') + struct.pack('<B', tex)
    body += struct.pack('<B', 1 if params else 0) + (b'\x00' if params else b'') + b'\x00'
    body += struct.pack('<i', len(params) + 1)
    for p in params:
        body += _param(*p)
    body += _param(3, 7, 'Texture', 0, 0, None)
    body += struct.pack('<i', 1) + _str('Main') + struct.pack('<ii', 0, 1) + _str('P0')
    body += struct.pack('<iii???', 0, -1, 0, False, False, False)
    key = struct.unpack('<i', struct.pack('<I', zlib.crc32(bytes(body))))[0]
    return b'MGFX' + struct.pack('<BBi', 10, 0, key) + bytes(body) + b'MGFX'


def _effect_xnb(mgfx):
    content = (_7bit(1) + _str('Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework')
               + struct.pack('<i', 0) + _7bit(0) + _7bit(1) + struct.pack('<i', len(mgfx)) + mgfx)
    return b'XNBd' + struct.pack('<BBi', 5, 0, 10 + len(content)) + content


def write_effects(content_dir):
    # Night overlay: pass-through; the parameters only feed a factor that is 1 for any
    # value the game sets, so they stay live uniforms.
    night = _glsl(4, '\tps_r1.x = ps_c0.x + ps_c0.y + ps_c1.x + ps_c1.y + ps_c2.x + ps_c3.x;\n'
                     '\tps_r0 = ps_r0 * clamp(1.0e6 - abs(ps_r1.x), 0.0, 1.0);\n')
    _write(os.path.join(content_dir, 'nightpixleshader.xnb'), _effect_xnb(_mgfx([
        (1, 3, 'Sun_Pos', 1, 2, (0.0, 0.0)),
        (1, 3, 'light1', 1, 2, (0.0, 0.0)),
        (0, 3, 'lightpower1', 1, 1, (0.0,)),
        (0, 1, 'pointlight1', 1, 1, (0.0,)),
    ], night)))
    # Crash screen: plain pass-through.
    _write(os.path.join(content_dir, 'shaders', 'postshader.xnb'), _effect_xnb(_mgfx([], _glsl(0, ''))))
    # Engine overload: red scaled by redshift (1 = unchanged), kept within alpha (premultiplied).
    engine = _glsl(1, '\tps_r0.x = min(ps_r0.x * ps_c0.x, ps_r0.w);\n')
    _write(os.path.join(content_dir, 'Shaders', 'engineshader.xnb'), _effect_xnb(_mgfx([
        (0, 3, 'redshift', 1, 1, (1.0,)),
    ], engine)))


# ---------------------------------------------------------------- XACT

CUES = ['Cool Blast', 'B-Roll (ska)', 'Delay Rock', 'Ether Disco', 'Intended Force', 'Pulse Rock', 'Riptide']
_NONE = 0xFFFFFFFF
_VOL_0DB = 0xB4
# MonoGame reads 0xB4 as a volume of 1.004; a finished XACT wave above 1.0 makes the next change of
# SoundEffect.MasterVolume throw (Options > Sound Effect), so the cues sit just under 0 dB.
_VOL_SOUND = 0xB3
_RATE = 22050


def _xgs():
    cats = ['Global', 'Default', 'Music']
    # maxInstances, fadeIn ms, fadeOut ms, instance flags, parent, volume, visibility (1 music, 2 public)
    cat_data = b''.join(struct.pack('<BHHBHBB', 0xFF, 0, 0, 0, parent, _VOL_0DB, vis)
                        for parent, vis in ((0xFFFF, 2), (0, 2), (0, 3)))
    # flags (1 public, 4 per-cue instance), initial, min, max
    vars_ = [('SpeedOfSound', 1, 343.5, 0.0, 1000000.0),
             ('Distance', 5, 0.0, 0.0, 3.0e38),
             ('OrientationAngle', 5, 0.0, 0.0, 180.0)]
    var_data = b''.join(struct.pack('<Bfff', *v[1:]) for v in vars_)
    cat_off = 77
    var_off = cat_off + len(cat_data)
    cat_names = b''.join(c.encode('ascii') + b'\0' for c in cats)
    cat_names_off = var_off + len(var_data)
    var_names_off = cat_names_off + len(cat_names)
    head = struct.pack('<4sHHHIIBHHHHHHH', b'XGSF', 0, 42, 0, 0, 0, 3, len(cats), len(vars_), 0x16, 0x16, 0, 0, 0)
    head += struct.pack('<11I', cat_off, var_off, _NONE, _NONE, _NONE, _NONE,
                        cat_names_off, var_names_off, _NONE, _NONE, _NONE)
    return head + cat_data + var_data + cat_names + b''.join(v[0].encode('ascii') + b'\0' for v in vars_)


def _xsb():
    names = b''.join(c.encode('utf-8') + b'\0' for c in CUES)
    n = len(CUES)
    wb_off = 74 + 64
    cues_off = wb_off + 64
    sounds_off = cues_off + 5 * n
    names_off = sounds_off + 12 * n
    head = struct.pack('<4sHHHIIBHHHHBHHH', b'SDBK', 0, 43, 0, 0, 0, 1, n, 0, 0, n, 1, n, len(names), 0)
    head += struct.pack('<10I', cues_off, _NONE, names_off, _NONE, _NONE, _NONE, wb_off, _NONE, _NONE, sounds_off)
    head += b'Sound Bank'.ljust(64, b'\0') + b'Wave Bank'.ljust(64, b'\0')
    cues = b''.join(struct.pack('<BI', 0, sounds_off + 12 * i) for i in range(n))
    # simple sound: flags, category 2 (Music), volume, pitch, priority, filter, track 0, wave bank 0
    sounds = struct.pack('<BHBhBHHB', 0, 2, _VOL_SOUND, 0, 0, 0, 0, 0) * n
    return head + cues + sounds + names


def _xwb():
    pcm = bytes(2 * _RATE)  # 1 s of 16-bit mono silence
    bank_off, meta_off = 52, 148
    data_off = 2048
    fmt = 0 | (1 << 2) | (_RATE << 5) | (2 << 23) | (1 << 31)  # PCM, mono, rate, block align 2, 16-bit
    head = struct.pack('<4sii10I', b'WBND', 46, 44, bank_off, 96, meta_off, 24, meta_off + 24, 0,
                       meta_off + 24, 0, data_off, len(pcm))
    bank = struct.pack('<ii64siiiiQ', 0, 1, b'Wave Bank', 24, 64, 2048, 0, 0)
    meta = struct.pack('<IIiiii', _RATE << 4, fmt, 0, len(pcm), 0, 0)
    out = head + bank + meta
    return out + bytes(data_off - len(out)) + pcm


def write_xact(content_dir):
    _write(os.path.join(content_dir, 'Audio', 'AudioEngin.xgs'), _xgs())
    _write(os.path.join(content_dir, 'audio', 'Sound Bank.xsb'), _xsb())
    _write(os.path.join(content_dir, 'audio', 'Wave Bank.xwb'), _xwb())


def main():
    write_textures()
    write_sounds()
    write_levels()
    write_particles(CONTENT)
    write_effects(CONTENT)
    write_xact(CONTENT)
    write_fonts()


if __name__ == "__main__":
    main()
