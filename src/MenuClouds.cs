using Microsoft.Xna.Framework;

namespace AcidRain
{
    /// <summary>
    /// The clouds drawn behind the menus.
    /// Declared only: it draws nothing yet; that comes with issue 4, "Menus, screens and saved progress".
    /// </summary>
    public class MenuClouds : DrawableGameComponent
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuClouds(Game game)
            : base(game)
        {
        }
    }
}
