// Stand-in for ProjectMercury 3 particles (not served by any registry): draws each live particle
// through a SpriteBatch, centred, tinted, scaled to ReleaseScale pixels and rotated.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;
using ProjectMercury.Particles;

namespace ProjectMercury.Renderers
{
    public class SpriteBatchRenderer
    {
        public IGraphicsDeviceService GraphicsDeviceService { get; set; }

        private SpriteBatch spriteBatch;

        public void LoadContent(ContentManager content)
        {
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        public void RenderEffect(ParticleEffect effect)
        {
            Matrix identity = Matrix.Identity;
            RenderEffect(effect, ref identity);
        }

        public void RenderEffect(ParticleEffect effect, ref Matrix transform)
        {
            for (int i = 0; i < effect.Count; i++)
            {
                RenderEmitter(effect[i], ref transform);
            }
        }

        public void RenderEmitter(Emitter emitter, ref Matrix transform)
        {
            if (emitter.ActiveCount == 0)
            {
                return;
            }
            bool additive = emitter.BlendMode == BlendMode.Additive;
            spriteBatch.Begin(SpriteSortMode.Deferred, additive ? BlendState.Additive : BlendState.AlphaBlend, transformMatrix: transform);
            lock (emitter)
            {
                Texture2D texture = emitter.ParticleTexture;
                Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
                for (int i = 0; i < emitter.ActiveCount; i++)
                {
                    Particle p = emitter.Particles[i];
                    // Additive blending weights by source alpha; alpha blending expects premultiplied colour.
                    Color tint = additive ? new Color(p.Colour.X, p.Colour.Y, p.Colour.Z, p.Opacity) : new Color(p.Colour.X * p.Opacity, p.Colour.Y * p.Opacity, p.Colour.Z * p.Opacity, p.Opacity);
                    spriteBatch.Draw(texture, p.Position, null, tint, p.Rotation, origin, p.Scale / texture.Width, SpriteEffects.None, 0f);
                }
            }
            spriteBatch.End();
        }
    }
}
