// Stand-in for XNA 3.1's SpriteBatch.Begin overloads, SpriteBlendMode and SaveStateMode, which
// MonoGame (the XNA 4.0 API) no longer has. Each Begin forwards to MonoGame's SpriteBatch.Begin.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// XNA 3.1 blending options for sprites.
    /// </summary>
    public enum SpriteBlendMode
    {
        None,
        AlphaBlend,
        Additive,
    }

    /// <summary>
    /// XNA 3.1 device-state saving; XNA 4.0 never saves device state, so it is ignored.
    /// </summary>
    public enum SaveStateMode
    {
        None,
        SaveState,
    }

    /// <summary>
    /// The XNA 3.1 SpriteBatch.Begin calls, as extension methods over MonoGame's Begin.
    /// </summary>
    public static class SpriteBatchXna31
    {
        /// <summary>
        /// XNA 3.1 colours are straight (not premultiplied) alpha, hence NonPremultiplied.
        /// </summary>
        public static BlendState ToBlendState(this SpriteBlendMode blendMode)
        {
            switch (blendMode)
            {
                case SpriteBlendMode.Additive:
                    return BlendState.Additive;
                case SpriteBlendMode.None:
                    return BlendState.Opaque;
                default:
                    return BlendState.NonPremultiplied;
            }
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, blendMode.ToBlendState());
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode,
            SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            spriteBatch.Begin(sortMode, blendMode.ToBlendState());
        }

        public static void Begin(this SpriteBatch spriteBatch, SpriteBlendMode blendMode,
            SpriteSortMode sortMode, SaveStateMode stateMode, Matrix transformMatrix)
        {
            spriteBatch.Begin(sortMode, blendMode.ToBlendState(), null, null, null, null, transformMatrix);
        }
    }
}
