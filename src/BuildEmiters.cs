/*
 * Builds the particle effects and emitters the game draws, keeping each in a public static field
 * so any code can reach it by name. The static constructor runs before any member of the class is
 * first used and builds four emitters that need no content. Create must be called with the running
 * game so its content manager can load eight effect assets and fill the two gravity-field arrays.
 * Create replaces every object it assigns on each call, so references taken from earlier calls go
 * stale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;
using ProjectMercury;
using ProjectMercury.Modifiers;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class BuildEmiters
    {
        /// <summary>
        /// Ten rectangle emitters, filled only by Create; null until it has run.
        /// </summary>
        public static RectEmitter[] GravityFieldEmiters;
        /// <summary>
        /// Ten circle emitters, filled only by Create; all share one name and one configuration.
        /// </summary>
        public static CircleEmitter[] CircleGravityFieldEmitters;
        public static ParticleEffect ExsplotionEmitter;
        public static ParticleEffect DustCloudEmitter;
        public static ParticleEffect FireEmitter;
        public static ParticleEffect DustEmitter;
        public static ParticleEffect LavaEmitter;
        public static ParticleEffect LaveFall;
        public static ParticleEffect RockEmitter;
        public static ParticleEffect FlameEmitter;
        /// <summary>
        /// This and the three fields below are set in the static constructor, so they exist even if
        /// Create is never called.
        /// </summary>
        public static CircleEmitter TurretEmitter;
        public static LineEmitter lineemitter;
        public static RectEmitter forceemitter;
        public static CircleEmitter tokenemitter; 


        /// <summary>
        /// Each asset is loaded through parent.Content, then Initialise is called, then LoadContent
        /// with the same content manager, in that order for every effect. Loading all eight blocks
        /// until done, and a missing asset makes Load throw before later fields are set.
        /// </summary>
        public static void Create(Game1 parent)
        {
            FlameEmitter = parent.Content.Load<ParticleEffect>("particals\\flameemitter");
            FlameEmitter.Initialise();
            FlameEmitter.LoadContent(parent.Content);

            ExsplotionEmitter = parent.Content.Load<ParticleEffect>("particals\\exsplotion");
            ExsplotionEmitter.Initialise();
            ExsplotionEmitter.LoadContent(parent.Content);

            DustCloudEmitter = parent.Content.Load<ParticleEffect>("particals\\bikedust");
            DustCloudEmitter.Initialise();
            DustCloudEmitter.LoadContent(parent.Content);

            FireEmitter = parent.Content.Load<ParticleEffect>("particals\\campfire");
            FireEmitter.Initialise();
            FireEmitter.LoadContent(parent.Content);

            DustEmitter = parent.Content.Load<ParticleEffect>("particals\\hitgrounddust");
            DustEmitter.Initialise();
            DustEmitter.LoadContent(parent.Content);

            LavaEmitter = parent.Content.Load<ParticleEffect>("particals\\Lavatop");
            LavaEmitter.Initialise();
            LavaEmitter.LoadContent(parent.Content);

            LaveFall = parent.Content.Load<ParticleEffect>("particals\\Lava");
            LaveFall.Initialise();
            LaveFall.LoadContent(parent.Content);

            RockEmitter = parent.Content.Load<ParticleEffect>("particals\\Rockeffect");
            RockEmitter.Initialise();
            RockEmitter.LoadContent(parent.Content);


            // Built from code rather than loaded, so these emitters carry only the texture's asset
            // name; this method does not call Initialise or LoadContent on them.
            GravityFieldEmiters = new RectEmitter[10];
            for (int i = 0; i < 10; i++)
            {
                // Each name gets its index appended, giving "Emitterg0" through "Emitterg9". One
                // particle per release, each living for a Term of 1, with a budget of 20000
                // capping live particles. The gravity of (0, 98) points along +Y, which is down
                // the screen in XNA's coordinates. The initial colour works out to 192/255 ≈ 0.753
                // red, zero green and blue.
                GravityFieldEmiters[i] = new RectEmitter()
                {
                    Name = "Emitterg" + i,

                    Budget = 20000,

                    ReleaseQuantity = 1,
                    Term = 1,

                    ParticleTextureAssetName = "FlowerBurst",

                    ReleaseColour = new VariableFloat3() { Value = new Vector3(0.7627451f, 0.04843138f, 0.1352941f), Variation = Vector3.Zero },
                    ReleaseOpacity = new VariableFloat() { Value = 0.8f, Variation = 0.4f },
                    ReleaseRotation = new VariableFloat() { Value = 0, Variation = 0 },
                    ReleaseScale = new VariableFloat() { Value = 32, Variation = 16 },
                    ReleaseSpeed = new VariableFloat() { Value = 10, Variation = 10 },

                    Modifiers = new ModifierCollection()
                    {
                        new LinearGravityModifier() { Gravity = new Vector2(0,98) },
                        new ColourModifier() { InitialColour = new Vector3(192, 0, 0) / 255, 
                                               UltimateColour = new Vector3(1f, 0.50192f, 1f) 

                        },
                        new OpacityModifier() { Initial = 1f, Ultimate = 0.8f },
                    },

                    BlendMode = BlendMode.Additive,

                    Width = 100.0f,
                    Height = 100.0f,
                    Frame = false
                };
            }

            // Unlike the rectangle array, every element is named "Emitter2", so names cannot tell
            // these ten apart.
            CircleGravityFieldEmitters = new CircleEmitter[10];
            for (int i = 0; i < 10; i++)
            {
                // Each release emits 60 particles with a Term of 0.5, so a budget of 2000 covers
                // about 33 full releases alive at once. The base speed is -50, and a negative
                // speed reverses the direction a particle is sent along, here the outward
                // direction Radiate gives. Opacity fades from 0.3 to 0.1.
                CircleGravityFieldEmitters[i] = new CircleEmitter()
                {
                    Name = "Emitter2",

                    Budget = 2000,

                    ReleaseQuantity = 60,
                    Term = 0.5f,

                    ParticleTextureAssetName = "FlowerBurst",

                    ReleaseColour = new VariableFloat3() { Value = new Vector3(220, 20, 60) / 255, Variation = Vector3.Zero },
                    ReleaseOpacity = new VariableFloat() { Value = 0.3f, Variation = 0 },
                    ReleaseRotation = new VariableFloat() { Value = 0, Variation = 0 },
                    ReleaseScale = new VariableFloat() { Value = 32, Variation = 16 },
                    ReleaseSpeed = new VariableFloat() { Value = -50, Variation = 50 },

                    Modifiers = new ModifierCollection()
                    {
                        new ColourModifier() { InitialColour = new Vector3(255, 128, 128) / 255, 
                                               UltimateColour = new Vector3(0, 192, 0) / 255 
                        },
                        new OpacityModifier() { Initial = 0.3f, Ultimate = 0.1f },
                    },

                    BlendMode = BlendMode.Additive,

                    Radius = 100.0f,
                    Ring = false,
                    Radiate = true
                };
            }
    
        }

        /// <summary>
        /// Runs once, before the first access to any static member of the class. It touches no
        /// content, so it cannot fail on missing assets, and nothing here is initialised or loaded
        /// either.
        /// </summary>
        static BuildEmiters()
        {
            // Radius 300 with Ring set places particles on the circle's edge, and speed 0 with no
            // variation leaves them where they appear. The colour shifts from (220, 20, 60)/255 ≈
            // (0.863, 0.078, 0.235) toward green, and opacity falls from 0.2 to 0.05. It shares
            // the name "Emitter3" with tokenemitter.
            TurretEmitter = new CircleEmitter()
            {
                Name = "Emitter3",

                Budget = 10000,

                ReleaseQuantity = 40,
                Term = 1f,

                ParticleTextureAssetName = "FlowerBurst",

                ReleaseColour = new VariableFloat3() { Value = new Vector3(220, 20, 60) / 255, Variation = Vector3.Zero },
                ReleaseOpacity = new VariableFloat() { Value = 0.2f, Variation = 0 },
                ReleaseRotation = new VariableFloat() { Value = 0, Variation = 0 },
                ReleaseScale = new VariableFloat() { Value = 32, Variation = 16 },
                ReleaseSpeed = new VariableFloat() { Value = 0, Variation = 0 },

                Modifiers = new ModifierCollection()
                {
                    new ColourModifier() { InitialColour = new Vector3(220, 20, 60) / 255, 
                                           UltimateColour = new Vector3(0, 192, 0) / 255 
                    },
                    new OpacityModifier() { Initial = 0.2f, Ultimate = 0.05f },
                },

                BlendMode = BlendMode.Additive,

                Radius = 300.0f,
                Ring = true,
                Radiate = false
            };

            lineemitter = new LineEmitter()
            {
                Name = "selectionemitter",

                Budget = 1000,

                ReleaseQuantity = 30,
                Term = 0.5f,

                ParticleTextureAssetName = "FlowerBurst",

                ReleaseColour = new VariableFloat3() { Value = new Vector3(220, 20, 60) / 255, Variation = Vector3.Zero },
                ReleaseOpacity = new VariableFloat() { Value = 0.2f, Variation = 0 },
                ReleaseRotation = new VariableFloat() { Value = 0, Variation = 0 },
                ReleaseScale = new VariableFloat() { Value = 32, Variation = 16 },
                ReleaseSpeed = new VariableFloat() { Value = 40, Variation = 5 },

                Modifiers = new ModifierCollection()
                {
                    new ColourModifier() { InitialColour = new Vector3(255, 255, 192) / 255, 
                                           UltimateColour = new Vector3(0, 192, 0) / 255 
                    },
                    new OpacityModifier() { Initial = 0.2f, Ultimate = 0.05f },
                },

                BlendMode = BlendMode.Additive,

                Length = 100.0f,
                Angle = 0,
                Rectilinear = true,
                EmitBothWays = false
            };

            // A 150 by 150 rectangle, larger than the 100 by 100 gravity-field rectangles, firing
            // 10 particles per release at a fixed speed of 50 with no variation. Opacity varies by
            // 0.4 around 0.8, then fades from 0.9 to 0.5 over the particle's life.
            forceemitter = new RectEmitter()
            {
                Name = "Emitter1",

                Budget = 1000,

                ReleaseQuantity = 10,
                Term = 0.5f,

                ParticleTextureAssetName = "FlowerBurst",

                ReleaseColour = new VariableFloat3() { Value = new Vector3(220, 20, 60) / 255, Variation = Vector3.Zero },
                ReleaseOpacity = new VariableFloat() { Value = 0.8f, Variation = 0.4f },
                ReleaseRotation = new VariableFloat() { Value = 0, Variation = 0 },
                ReleaseScale = new VariableFloat() { Value = 32, Variation = 16 },
                ReleaseSpeed = new VariableFloat() { Value = 50, Variation = 0 },

                Modifiers = new ModifierCollection()
                {
                    new ColourModifier() { InitialColour = new Vector3(192, 0, 0) / 255, 
                                           UltimateColour = new Vector3(1f, 0.50192f, 1f) 
                    },
                    new OpacityModifier() { Initial = 0.9f, Ultimate = 0.5f },
                },

                BlendMode = BlendMode.Additive,

                Width = 150.0f,
                Height = 150.0f,
                Frame = false
            };

            // A small circle of radius 10 releasing 3 particles at a time, each living for a Term
            // of 1, so a budget of 3000 is far above what one release uses. Colour runs from pale
            // yellow (255, 255, 192)/255 to orange (255, 128, 0)/255, and speed varies by 5 around
            // 5.
            tokenemitter = new CircleEmitter()
            {
                Name = "Emitter3",

                Budget = 3000,

                ReleaseQuantity = 3,
                Term = 1f,

                ParticleTextureAssetName = "FlowerBurst",

                ReleaseColour = new VariableFloat3() { Value = new Vector3(220, 20, 60) / 255, Variation = Vector3.Zero },
                ReleaseOpacity = new VariableFloat() { Value = 0.2f, Variation = 0 },
                ReleaseRotation = new VariableFloat() { Value = 0, Variation = 0 },
                ReleaseScale = new VariableFloat() { Value = 32, Variation = 16 },
                ReleaseSpeed = new VariableFloat() { Value = 5, Variation = 5 },

                Modifiers = new ModifierCollection()
                {
                    new ColourModifier() { InitialColour = new Vector3(255, 255, 192) / 255, 
                                           UltimateColour = new Vector3(255, 128, 0) / 255 
                    },
                    new OpacityModifier() { Initial = 0.2f, Ultimate = 0.05f },
                },

                BlendMode = BlendMode.Additive,

                Radius = 10.0f,
                Ring = false,
                Radiate = true
            };
        
        }
    }
}
