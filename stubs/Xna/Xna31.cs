// Stand-in for the XNA 3.1 graphics members that MonoGame (XNA 4) lacks: the old SpriteBatch.Begin
// overloads with their SpriteBlendMode and SaveStateMode enums, Effect and EffectPass Begin/End,
// GraphicsDevice.SetRenderTarget(int, RenderTarget2D) and RenderTarget2D.GetTexture. Each hands on
// to MonoGame's XNA 4 form.
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
        Additive
    }

    public enum SaveStateMode
    {
        None,
        SaveState
    }

    public static class Xna31Extensions
    {
        // XNA 3.1 blended straight (non-premultiplied) alpha, so AlphaBlend maps to NonPremultiplied.
        static BlendState ToBlendState(SpriteBlendMode blendMode)
        {
            switch (blendMode)
            {
                case SpriteBlendMode.None: return BlendState.Opaque;
                case SpriteBlendMode.Additive: return BlendState.Additive;
                default: return BlendState.NonPremultiplied;
            }
        }

        public static void Begin(this SpriteBatch batch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix)
        {
            batch.Begin(sortMode, ToBlendState(blendMode), null, null, null, null, transformMatrix);
        }

        public static void Begin(this SpriteBatch batch, SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            batch.Begin(sortMode, ToBlendState(blendMode));
        }

        // XNA 4 has no effect-wide begin; the pass's Apply does the work.
        public static void Begin(this Effect effect)
        {
        }

        public static void End(this Effect effect)
        {
        }

        public static void Begin(this EffectPass pass)
        {
            pass.Apply();
        }

        public static void End(this EffectPass pass)
        {
        }

        public static void SetRenderTarget(this GraphicsDevice device, int renderTargetIndex, RenderTarget2D renderTarget)
        {
            device.SetRenderTarget(renderTarget);
        }

        // In XNA 4 a render target is itself the texture.
        public static Texture2D GetTexture(this RenderTarget2D renderTarget)
        {
            return renderTarget;
        }
    }
}
