// Stand-in for ProjectMercury 3 particles (not served by any registry): the particle, the point
// emitter base and the cone, circle, rectangle and line emitter shapes.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using ProjectMercury.Modifiers;
using ProjectMercury.Particles;

namespace ProjectMercury.Particles
{
    public struct Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector3 Colour;
        public float Opacity;
        public float Scale;
        public float Rotation;
        public float Age;
    }
}

namespace ProjectMercury.Emitters
{
    /// <summary>
    /// Releases particles from a single point in every direction; the shapes below override where
    /// and which way a particle starts. Trigger and Update lock the buffer, since the game updates
    /// emitters on its physics thread and draws them on the main one.
    /// </summary>
    public class Emitter
    {
        public string Name;
        public int Budget;
        public float Term;
        public int ReleaseQuantity;
        public VariableFloat3 ReleaseColour;
        public VariableFloat ReleaseOpacity;
        public VariableFloat ReleaseScale;
        public VariableFloat ReleaseSpeed;
        public VariableFloat ReleaseRotation;
        public string ParticleTextureAssetName;
        public Texture2D ParticleTexture;
        public ModifierCollection Modifiers = new ModifierCollection();
        public BlendMode BlendMode;

        internal Particle[] Particles;
        internal int ActiveCount;

        public void Initialise()
        {
            lock (this)
            {
                Particles = new Particle[Math.Max(Budget, 0)];
                ActiveCount = 0;
            }
        }

        public void Trigger(Vector2 position)
        {
            lock (this)
            {
                if (Particles == null)
                {
                    return;
                }
                for (int q = 0; q < ReleaseQuantity && ActiveCount < Particles.Length; q++)
                {
                    Vector2 offset, direction;
                    GenerateOffsetAndDirection(out offset, out direction);
                    Particles[ActiveCount++] = new Particle()
                    {
                        Position = position + offset,
                        Velocity = direction * ReleaseSpeed.Sample(),
                        Colour = Vector3.Clamp(ReleaseColour.Sample(), Vector3.Zero, Vector3.One),
                        Opacity = MathHelper.Clamp(ReleaseOpacity.Sample(), 0f, 1f),
                        Scale = ReleaseScale.Sample(),
                        Rotation = ReleaseRotation.Sample()
                    };
                }
            }
        }

        /// <summary>
        /// totalSeconds is ignored in this stub, where each particle's age is the sum of the
        /// elapsedSeconds passed to it, unlike ProjectMercury, which stamps each particle with its
        /// release time and works out its age from totalSeconds.
        /// </summary>
        public void Update(float totalSeconds, float elapsedSeconds)
        {
            Update(elapsedSeconds);
        }

        public void Update(float elapsedSeconds)
        {
            lock (this)
            {
                if (Particles == null)
                {
                    return;
                }
                int i = 0;
                while (i < ActiveCount)
                {
                    Particles[i].Age += elapsedSeconds;
                    if (Particles[i].Age >= Term)
                    {
                        Particles[i] = Particles[--ActiveCount];
                        continue;
                    }
                    float age = Particles[i].Age / Term;
                    for (int m = 0; m < Modifiers.Count; m++)
                    {
                        Modifiers[m].Process(ref Particles[i], age, elapsedSeconds);
                    }
                    Particles[i].Position += Particles[i].Velocity * elapsedSeconds;
                    i++;
                }
            }
        }

        protected virtual void GenerateOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            offset = Vector2.Zero;
            direction = RandomDirection();
        }

        protected static Vector2 Unit(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        protected static Vector2 RandomDirection()
        {
            return Unit(Random.Shared.NextSingle() * MathHelper.TwoPi);
        }
    }

    public class ConeEmitter : Emitter
    {
        public float Direction;
        public float ConeAngle;

        protected override void GenerateOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            offset = Vector2.Zero;
            direction = Unit(Direction + (Random.Shared.NextSingle() - 0.5f) * ConeAngle);
        }
    }

    public class CircleEmitter : Emitter
    {
        public float Radius;
        public bool Ring;
        public bool Radiate;

        protected override void GenerateOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            Vector2 outward = RandomDirection();
            offset = outward * (Ring ? Radius : Radius * (float)Math.Sqrt(Random.Shared.NextSingle()));
            direction = Radiate ? outward : RandomDirection();
        }
    }

    public class RectEmitter : Emitter
    {
        public float Width;
        public float Height;
        public bool Frame;

        protected override void GenerateOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            Random r = Random.Shared;
            offset = new Vector2((r.NextSingle() - 0.5f) * Width, (r.NextSingle() - 0.5f) * Height);
            if (Frame)
            {
                // Move the point onto the top/bottom or left/right sides, picked in proportion to their lengths.
                if (r.NextSingle() * (Width + Height) < Width)
                {
                    offset.Y = (r.Next(2) == 0 ? -0.5f : 0.5f) * Height;
                }
                else
                {
                    offset.X = (r.Next(2) == 0 ? -0.5f : 0.5f) * Width;
                }
            }
            direction = RandomDirection();
        }
    }

    public class LineEmitter : Emitter
    {
        public float Length;
        public float Angle;
        public bool Rectilinear;
        public bool EmitBothWays;

        protected override void GenerateOffsetAndDirection(out Vector2 offset, out Vector2 direction)
        {
            offset = Unit(Angle) * ((Random.Shared.NextSingle() - 0.5f) * Length);
            if (Rectilinear)
            {
                direction = Unit(Angle - MathHelper.PiOver2);
                if (EmitBothWays && Random.Shared.Next(2) == 0)
                {
                    direction = -direction;
                }
            }
            else
            {
                direction = RandomDirection();
            }
        }
    }
}
