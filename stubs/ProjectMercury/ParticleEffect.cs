// Stand-in for ProjectMercury 3 particles (not served by any registry): the effect (a list of
// emitters), the blend mode, the random release values, and the only-imported Controllers namespace.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using ProjectMercury.Emitters;

namespace ProjectMercury
{
    public enum BlendMode
    {
        Alpha,
        Additive
    }

    public struct VariableFloat
    {
        public float Value;
        public float Variation;

        public static implicit operator VariableFloat(float value)
        {
            return new VariableFloat() { Value = value };
        }

        internal float Sample()
        {
            return Value + Variation * (Random.Shared.NextSingle() * 2f - 1f);
        }
    }

    public struct VariableFloat3
    {
        public Vector3 Value;
        public Vector3 Variation;

        public static implicit operator VariableFloat3(Vector3 value)
        {
            return new VariableFloat3() { Value = value };
        }

        internal Vector3 Sample()
        {
            Random r = Random.Shared;
            return Value + Variation * new Vector3(r.NextSingle() * 2f - 1f, r.NextSingle() * 2f - 1f, r.NextSingle() * 2f - 1f);
        }
    }

    public class ParticleEffect : List<Emitter>
    {
        public void Initialise()
        {
            foreach (Emitter e in this)
            {
                e.Initialise();
            }
        }

        public void LoadContent(ContentManager content)
        {
            foreach (Emitter e in this)
            {
                if (e.ParticleTexture == null && !string.IsNullOrEmpty(e.ParticleTextureAssetName))
                {
                    e.ParticleTexture = content.Load<Texture2D>(e.ParticleTextureAssetName);
                }
            }
        }

        public void Trigger(Vector2 position)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Trigger(position);
            }
        }

        public void Update(float totalSeconds, float elapsedSeconds)
        {
            // totalSeconds is dropped here and only the elapsed time reaches the emitters, unlike
            // ProjectMercury, whose effect passes both times on to its emitters.
            Update(elapsedSeconds);
        }

        public void Update(float elapsedSeconds)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Update(elapsedSeconds);
            }
        }
    }
}

namespace ProjectMercury.Controllers
{
}
