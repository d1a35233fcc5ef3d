/*
 * Plays the game's sound: EffectsSystemClass loads one-shot and looped effects and drives
 * footsteps, jumps, explosions and a two-layer bike engine, while the outer class plays music cues
 * from an XACT sound bank. Update must run once per frame: it updates the audio engine, lets the
 * effect system stop engine loops that were not requested since the last update, then picks and
 * plays a track whenever setmode has changed the mode or the current cue has finished. Track
 * choice follows the mode string and lasttracks, which remembers the last pick per mode so each
 * mode rotates through its own tracks. Each track change mutes the music category and restores it
 * a little over ten updates later.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System;
using System.Collections.Generic;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class SoundSystem
    {
        /// <summary>
        /// Holds the loaded effects plus the state behind timed footsteps and the engine loop;
        /// volumes scale by EffectVolume/10, 0.8 by default.
        /// </summary>
        public class EffectsSystemClass
        {
            public SoundEffect SplashScreenStart, TurretFire, MettleHit1, WoodHit1, TickSound;
            SoundEffect JumpEffect;
            public SoundEffect Land, BoxBang,Teleport;
            public SoundEffect[] Exsplotions;
            SoundEffect[] Walking;
            /// <summary>
            /// Effect level out of 10; each Play call divides it by 10 and multiplies by its own
            /// factor.
            /// </summary>
            public int EffectVolume = 8;
            public Random randomNumber = new Random();
            Game1 parent;
            public SoundEffectInstance BikeEnginSound, BikeEnginAcclerateSound,BikeEngineStall;
            public SoundEffect Ui_Move, Ui_Error;
            public SoundEffect SolderFire;
            public SoundEffect Buy_Sound,Crash_Sound,Start_Sound;
            public SoundEffectInstance Fire;
            float maxspeed = 9f;
            /// <summary>
            /// The last five speed samples, averaged so engine pitch and volume change smoothly.
            /// </summary>
            Queue<float> recentSpeeds = new Queue<float>();
            private byte currentWalkingEffect;
            double walkingDt;
            public SoundEffect TokenPickup;
            public SoundEffect MenuForward,EngineStarting;
            /// <summary>
            /// Set by PlayBikeEnign and cleared by UpdateEffectSystem, so it tells whether the
            /// engine was requested since the last update.
            /// </summary>
            bool playingbikesound;
            public EffectsSystemClass(ContentManager Content, Game1 theparent)
            {
                parent = theparent;
                MenuForward = Content.Load<SoundEffect>("audio\\effects\\ui\\ScrollE");
                TokenPickup = Content.Load<SoundEffect>("audio\\effects\\ui_misc03");
                Buy_Sound = Content.Load<SoundEffect>("audio\\effects\\ui\\cash-register-05");
                Crash_Sound = Content.Load<SoundEffect>("audio\\effects\\ui\\car-brake-crash-04");
                Start_Sound = Content.Load<SoundEffect>("audio\\effects\\ui\\bigrig-ignition-01");
                EngineStarting = Content.Load<SoundEffect>("audio\\effects\\ui\\enginestart");
                // Looped instances keep playing until stopped, unlike the one-shot SoundEffect
                // fields.
                Fire = Content.Load<SoundEffect>("audio\\effects\\fire-01").CreateInstance();
                Fire.IsLooped = true;
                Ui_Move = Content.Load<SoundEffect>("Audio\\Effects\\ui\\UI_Misc17");
                Ui_Error = Content.Load<SoundEffect>("Audio\\Effects\\ui\\UIerror4");
                BikeEnginSound = Content.Load<SoundEffect>("Audio\\Effects\\bike\\engineidle").CreateInstance();
                BikeEnginSound.IsLooped = true;
                BikeEnginSound.Volume = 0.7f;
                BikeEnginAcclerateSound = Content.Load<SoundEffect>("Audio\\Effects\\bike\\enginrunning").CreateInstance();
                BikeEnginAcclerateSound.IsLooped = true;
                BikeEnginAcclerateSound.Volume = 0.4f;
                BikeEngineStall = Content.Load<SoundEffect>("Audio\\Effects\\bike\\enginestall").CreateInstance();
                BikeEngineStall.Volume = 0.6f;
                
                TickSound = Content.Load<SoundEffect>("Audio\\Effects\\Tick");
                SplashScreenStart = Content.Load<SoundEffect>("Audio\\Effects\\WeirdMetalicSelect");
                TurretFire = Content.Load<SoundEffect>("Audio\\Effects\\turretfire");
                MettleHit1 = Content.Load<SoundEffect>("Audio\\Effects\\bangmvm");
                WoodHit1 = Content.Load<SoundEffect>("Audio\\Effects\\boxbang");
                BoxBang = Content.Load<SoundEffect>("Audio\\Effects\\boxbang");
                Teleport = Content.Load<SoundEffect>("Audio\\Effects\\teleportsound");
                Walking = new SoundEffect[5];
                Walking[0] = Content.Load<SoundEffect>("audio\\effects\\concrete\\Footstep_Concrete_01");
                Walking[1] = Content.Load<SoundEffect>("audio\\effects\\concrete\\Footstep_Concrete_02");
                Walking[2] = Content.Load<SoundEffect>("audio\\effects\\concrete\\Footstep_Concrete_03");
                Walking[3] = Content.Load<SoundEffect>("audio\\effects\\concrete\\Footstep_Concrete_04");
                Walking[4] = Content.Load<SoundEffect>("audio\\effects\\concrete\\Footstep_Concrete_05");
                Exsplotions = new SoundEffect[4];
                Exsplotions[0] = Content.Load<SoundEffect>("audio\\effects\\explo\\explo1");
                Exsplotions[1] = Content.Load<SoundEffect>("audio\\effects\\explo\\explo2");
                Exsplotions[2] = Content.Load<SoundEffect>("audio\\effects\\explo\\explo3");
                Exsplotions[3] = Content.Load<SoundEffect>("audio\\effects\\explo\\explo4");
                Land = Content.Load<SoundEffect>("audio\\effects\\concrete\\Footstep_Concrete_01");
                JumpEffect = Content.Load<SoundEffect>("audio\\effects\\jumpeffect");
                SolderFire = Content.Load<SoundEffect>("audio\\effects\\Ui_misc09");
            }
            public void WalingSound(ref GameTime time)
            {
                // Called each frame, it plays a footstep once more than 500 ms of game time has
                // built up; the frame that plays resets the timer without adding its own elapsed
                // time. At the default level a step plays at 8/10*0.3 = 0.24.
                if (walkingDt > 500)
                {
                    walkingDt = 0;
                    // The post-increment plays the current clip and advances; the check below
                    // wraps after the fifth, so the five steps rotate 0 to 4.
                    Walking[currentWalkingEffect++].Play(EffectVolume / 10f * 0.3f, 0, 0);
                    if (currentWalkingEffect >= 5)
                        currentWalkingEffect = 0;
                }
                else
                    walkingDt += time.ElapsedGameTime.TotalMilliseconds;
            }
            public void JumpSound()
            {
                // Pitch is NextDouble()-1, from -1 up to but not including 0, so each jump varies
                // and is never above normal pitch.
                JumpEffect.Play(EffectVolume / 10f * 0.6f, (float)randomNumber.NextDouble() - 1, 0f);
            }
            public void BigExsplotion()
            {

                // Two explosion clips at once at pitch -1, the lowest XNA accepts, for a deeper
                // blast.
                Exsplotions[0].Play(EffectVolume / 10f, -1f, 0f);
                Exsplotions[3].Play(EffectVolume / 10f, -1f, 0f);
            }
            public void PlayExplotion(int idnum)
            {
                // idnum must be 0 to 3, the four loaded explosions.
                Exsplotions[idnum].Play(EffectVolume / 10f, -1f, 0f);
            }
            /// <summary>
            /// Called each frame the engine should sound, since UpdateEffectSystem stops both loops
            /// after any update without a call; it starts both loops and blends them by a smoothed
            /// speed.
            /// </summary>
            public void PlayBikeEnign(float speed)
            {
                BikeEnginAcclerateSound.Play();
                BikeEnginSound.Play();
                playingbikesound = true;
                // The speed is scaled by 1.5, made positive and capped at 20, so samples lie in 0
                // to 20 and five of them sum to at most 100.
                speed *= 1.5f;
                if (speed < 0)
                    speed *= -1;
                if (speed > 20)
                    speed = 20;
                recentSpeeds.Enqueue(speed);
                if (recentSpeeds.Count > 5)
                {
                    recentSpeeds.Dequeue();
                }
                float averspeed = 0;
                foreach (float sample in recentSpeeds)
                {
                    averspeed += sample;
                }
                // A sum of 90 or more loses a random 0 to 29 before averaging, so the engine
                // wavers near top speed; five samples of 20 sum to 100 and average anywhere from
                // 14.2 to 20.
                if (averspeed >= 90)
                {
                    averspeed -= randomNumber.Next(0, 30);
                }
                averspeed /= recentSpeeds.Count;
                // Below an average of 3 the idle loop carries the sound at full volume, and the
                // running loop is muted if it is playing.
                if (averspeed < 3)
                {

                    if ( BikeEnginAcclerateSound.State== SoundState.Playing)
                    {
                        BikeEnginAcclerateSound.Volume = 0;
                        BikeEnginSound.Volume = 1;
                    }
                    // Near standstill the idle pitch is 0; above that it rises with speed, e.g. an
                    // average of 1.5 gives 0.25.
                    if (averspeed <= 0.3)
                    {
                        BikeEnginSound.Pitch = 0;
                        return;
                    }
                    BikeEnginSound.Pitch = averspeed / 6;
                }
                else
                {
                    if (BikeEnginSound.State == SoundState.Playing)
                    BikeEnginSound.Volume = 0;
                    // The running loop grows louder and higher with speed: an average of 10 gives
                    // volume 0.375 and pitch 0.5, an average of 20 gives 0.9 and 1.0.
                    BikeEnginAcclerateSound.Volume = 0.2f + 0.00175f * averspeed * averspeed;
                    BikeEnginAcclerateSound.Pitch = averspeed / 20;
                }
            }
            public void PlayStallEngine()
            {
                BikeEngineStall.Play();
            }
            public void UpdateEffectSystem()
            {
                // No PlayBikeEnign call since the last update means the engine should be silent,
                // so both loops stop.
                if (playingbikesound == false)
                {
                    if (BikeEnginSound.State == SoundState.Playing || BikeEnginAcclerateSound.State == SoundState.Playing)
                    {
                        BikeEnginSound.Stop();
                        BikeEnginAcclerateSound.Stop();
                    }
                }
                else if (BikeEnginSound.State == SoundState.Stopped && BikeEnginAcclerateSound.State == SoundState.Stopped)
                {
                    // While the engine is requested, loops that have both stopped are started
                    // again.
                    BikeEnginAcclerateSound.Play();
                    BikeEnginSound.Play();
                }
                // Clearing the request makes the engine fall silent next update unless
                // PlayBikeEnign is called again first.
                playingbikesound = false;
            }
        }
        /// <summary>
        /// Music level out of 10; a value of 0 at construction turns music off for this object, as
        /// play is set only in the constructor.
        /// </summary>
        public int MusicVolume = 10;
        const int NumberOfTracks = 7;
        public AudioEngine engine;
        public SoundBank soundBank;
        public WaveBank waveBank;
        bool play = true;
        /// <summary>
        /// Last track picked per mode: index 0 for menu, 1 for game1, 2 for game2.
        /// </summary>
        byte[] lasttracks;

        public EffectsSystemClass EffectSystem;

        /// <summary>
        /// Replaced with "menu" by the constructor; the mode strings Update compares are lower
        /// case.
        /// </summary>
        string Mode = "Menu";
        public byte currenttrack = 1;
        string[] tracklist;

        /// <summary>
        /// One cue per tracklist entry at the same index; each slot is fetched again from the sound
        /// bank when its track is left, so the slot about to play holds a cue that has not been
        /// played yet.
        /// </summary>
        public Cue[] Tracks;
        /// <summary>
        /// Starts empty so the first Update sees a mode change and starts the menu music.
        /// </summary>
        string LastMode = "";

        AudioCategory MusicLevel;
        Random NextTrack = new Random();

        public SoundSystem(ContentManager Content, Game1 theparent)
        {
            EffectSystem = new EffectsSystemClass(Content, theparent);

            if (MusicVolume == 0)
                play = false;
            else
                play = true;

            Tracks = new Cue[NumberOfTracks];
            tracklist = new string[NumberOfTracks];
            lasttracks = new byte[4];
            // The XACT engine and banks come from the content folder; the cue names below must
            // exist in the sound bank.
            engine = new AudioEngine("Content\\Audio\\AudioEngin.xgs");
            soundBank = new SoundBank(engine, "Content\\audio\\Sound Bank.xsb");
            waveBank = new WaveBank(engine, "Content\\audio\\Wave Bank.xwb");
            tracklist[1] = "B-Roll (ska)";
            tracklist[0] = "Cool Blast";
            tracklist[2] = "Delay Rock";
            tracklist[3] = "Ether Disco";
            tracklist[4] = "Intended Force";
            tracklist[5] = "Pulse Rock";
            tracklist[6] = "Riptide";

            for (int x = 0; x < NumberOfTracks; x++)
            {
                Tracks[x] = soundBank.GetCue(tracklist[x]);
            }
            for (int x = 0; x < 4; x++)
            {
                lasttracks[x] = 0;
            }
            MusicLevel = engine.GetCategory("Music");
            // Category volume runs 0 to 1, so MusicVolume 10 maps to full volume.
            MusicLevel.SetVolume(MusicVolume / 10f);
            Mode = "menu";
        }
        public void SkipTrack()
        {
            // Stops at once without fetching a new cue; the next Update finds it stopped and moves
            // on through the finished-track path.
            Tracks[currenttrack].Stop(AudioStopOptions.Immediate);
        }
        public void setmode(string inmode)
        {
            // With music off the mode is ignored, so Update keeps the last one.
            if (play)
            {
                Mode = inmode;
            }
        }
        /// <summary>
        /// Drive the fade-back after a track change: Update counts updates while the flag is set
        /// and restores the volume once the counter passes 10.
        /// </summary>
        bool _Reset_Volume;
        byte _Reset_Volume_Counter;

        public void UpdateVolume()
        {
            MusicLevel.SetVolume(MusicVolume / 10f);
        }
        public void SetVolume(int volume)
        {
            MusicLevel.SetVolume(volume / 10f);
        }
        public void Update()
        {
            // The XACT engine must be updated every frame for cues to advance.
            engine.Update();
            EffectSystem.UpdateEffectSystem();
            if (play)
            {
                // Checked before the mode test, so the update that mutes does not count and the
                // volume returns on the 11th update after it.
                if (_Reset_Volume)
                {
                    _Reset_Volume_Counter++;
                    if (_Reset_Volume_Counter > 10)
                    {
                        SetVolume(MusicVolume);
                        _Reset_Volume = false;
                        _Reset_Volume_Counter = 0;
                    }
                }
                if (Mode != LastMode)
                {
                    // Mute, stop the old cue as authored, then refetch its slot so a fresh cue
                    // waits there for later.
                    SetVolume(0);
                    _Reset_Volume = true;
                    Tracks[currenttrack].Stop(AudioStopOptions.AsAuthored);
                    Tracks[currenttrack] = soundBank.GetCue(tracklist[currenttrack]);
                    if (Mode == "menu")
                    {
                        // Menu alternates tracks 1 and 0; the first menu visit, with lasttracks[0]
                        // still 0, gets track 1.
                        if (lasttracks[0] == 0)
                        {
                            currenttrack = 1;
                        }
                        else
                        {
                            currenttrack = 0;
                        }
                        lasttracks[0] = currenttrack;
                    }
                    if (Mode == "game1")
                    {
                        // game1 cycles 2, 3, 6 and back to 2; any other last value starts at 2.
                        if (lasttracks[1] == 2)
                        {
                            currenttrack = 3;
                        }
                        else if (lasttracks[1] == 3)
                        {
                            currenttrack = 6;
                        }
                        else
                            currenttrack = 2;
                        lasttracks[1] = currenttrack;
                    }
                    if (Mode == "game2")
                    {
                        // game2 alternates 4 and 5, starting at 4.
                        if (lasttracks[2] == 4)
                        {
                            currenttrack = 5;
                        }
                        else
                            currenttrack = 4;
                        lasttracks[2] = currenttrack;
                    }
                    if (Mode == "leveleditor")
                    {
                        // The level editor steps through all seven tracks, wrapping from 6 to 0.
                        currenttrack++;
                        if (currenttrack > 6)
                            currenttrack = 0;
                    }
                    if (Mode == "credits")
                    {
                        // Credits always plays track 6; a mode matching none of these keeps
                        // currenttrack and replays it.
                        currenttrack = 6;
                        if (currenttrack > 6)
                            currenttrack = 0;
                    }
                    Tracks[currenttrack].Play();
                }
                else
                {
                    // Same mode and the current cue has finished: refetch that slot and pick the
                    // next track by the same rules, except menu and game2 alternate from
                    // currenttrack instead of lasttracks. Credits and unmatched modes replay the
                    // same track.
                    if (Tracks[currenttrack].IsStopped)
                    {
                        Tracks[currenttrack] = soundBank.GetCue(tracklist[currenttrack]);
                        if (Mode == "menu")
                        {
                            if (currenttrack == 0)
                            {
                                currenttrack = 1;
                            }
                            else
                            {
                                currenttrack = 0;
                            }
                            lasttracks[0] = currenttrack;
                        }
                        if (Mode == "game1")
                        {
                            if (lasttracks[1] == 2)
                            {
                                currenttrack = 3;
                            }
                            else if (lasttracks[1] == 3)
                            {
                                currenttrack = 6;
                            }
                            else
                                currenttrack = 2;
                            lasttracks[1] = currenttrack;
                        }
                        if (Mode == "game2")
                        {
                            if (currenttrack == 4)
                            {
                                currenttrack = 5;
                            }
                            else
                                currenttrack = 4;
                            lasttracks[2] = currenttrack;
                        }
                        if (Mode == "leveleditor")
                        {
                            currenttrack++;
                            if (currenttrack > 6)
                                currenttrack = 0;
                        }
                        // Mute again so the new track comes in once the counter runs out.
                        SetVolume(0);
                        _Reset_Volume = true;
                        Tracks[currenttrack].Play();
                    }
                }
                LastMode = Mode;
            }
            else
            {
                // With music off, a playing cue is stopped.
                if (Tracks[currenttrack].IsPlaying)
                    Tracks[currenttrack].Stop(AudioStopOptions.AsAuthored);
            }
        }
    }
}
