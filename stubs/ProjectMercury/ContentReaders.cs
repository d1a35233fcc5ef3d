// Stand-in for ProjectMercury 3 particles (not served by any registry): MonoGame content readers
// for the particle assets. The .xnb names "ProjectMercury.ContentReaders.ParticleEffectReader, Game"
// or "ProjectMercury.ContentReaders.EmitterReader, Game"; its payload is an emitter count (effect
// only), then per emitter: shape tag, Name, Budget, Term, ReleaseQuantity, ReleaseColour value and
// variation, Opacity/Scale/Speed/Rotation value and variation, texture asset name, blend mode byte,
// the shape's fields, then a modifier count and each modifier's tag and fields.
using Microsoft.Xna.Framework.Content;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;

namespace ProjectMercury.ContentReaders
{
    public class ParticleEffectReader : ContentTypeReader<ParticleEffect>
    {
        protected override ParticleEffect Read(ContentReader input, ParticleEffect existingInstance)
        {
            ParticleEffect effect = new ParticleEffect();
            int count = input.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                effect.Add(EmitterReader.ReadEmitter(input));
            }
            return effect;
        }
    }

    public class EmitterReader : ContentTypeReader<Emitter>
    {
        protected override Emitter Read(ContentReader input, Emitter existingInstance)
        {
            return ReadEmitter(input);
        }

        internal static Emitter ReadEmitter(ContentReader input)
        {
            string tag = input.ReadString();
            Emitter e;
            switch (tag)
            {
                case "Cone": e = new ConeEmitter(); break;
                case "Circle": e = new CircleEmitter(); break;
                case "Rect": e = new RectEmitter(); break;
                case "Line": e = new LineEmitter(); break;
                case "Point": e = new Emitter(); break;
                default: throw new ContentLoadException("Unknown emitter type " + tag);
            }
            e.Name = input.ReadString();
            e.Budget = input.ReadInt32();
            e.Term = input.ReadSingle();
            e.ReleaseQuantity = input.ReadInt32();
            e.ReleaseColour = new VariableFloat3() { Value = input.ReadVector3(), Variation = input.ReadVector3() };
            e.ReleaseOpacity = ReadVariable(input);
            e.ReleaseScale = ReadVariable(input);
            e.ReleaseSpeed = ReadVariable(input);
            e.ReleaseRotation = ReadVariable(input);
            e.ParticleTextureAssetName = input.ReadString();
            e.BlendMode = (BlendMode)input.ReadByte();
            if (e is ConeEmitter cone)
            {
                cone.Direction = input.ReadSingle();
                cone.ConeAngle = input.ReadSingle();
            }
            else if (e is CircleEmitter circle)
            {
                circle.Radius = input.ReadSingle();
                circle.Ring = input.ReadBoolean();
                circle.Radiate = input.ReadBoolean();
            }
            else if (e is RectEmitter rect)
            {
                rect.Width = input.ReadSingle();
                rect.Height = input.ReadSingle();
                rect.Frame = input.ReadBoolean();
            }
            else if (e is LineEmitter line)
            {
                line.Length = input.ReadSingle();
                line.Angle = input.ReadSingle();
                line.Rectilinear = input.ReadBoolean();
                line.EmitBothWays = input.ReadBoolean();
            }
            int modifiers = input.ReadInt32();
            for (int i = 0; i < modifiers; i++)
            {
                string kind = input.ReadString();
                switch (kind)
                {
                    case "Colour": e.Modifiers.Add(new ColourModifier() { InitialColour = input.ReadVector3(), UltimateColour = input.ReadVector3() }); break;
                    case "Opacity": e.Modifiers.Add(new OpacityModifier() { Initial = input.ReadSingle(), Ultimate = input.ReadSingle() }); break;
                    case "LinearGravity": e.Modifiers.Add(new LinearGravityModifier() { Gravity = input.ReadVector2() }); break;
                    default: throw new ContentLoadException("Unknown modifier type " + kind);
                }
            }
            return e;
        }

        private static VariableFloat ReadVariable(ContentReader input)
        {
            return new VariableFloat() { Value = input.ReadSingle(), Variation = input.ReadSingle() };
        }
    }
}
