using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AcidRain
{
    /// <summary>
    /// A cinematic shown behind the menus (the ScreenManager keeps one for each of its
    /// animated sheets, and one for the rescue still shots).
    /// Declared only: it draws nothing yet; that comes with issue 4, "Menus, screens and saved progress".
    /// </summary>
    public class MenuCinematics : DrawableGameComponent
    {
        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuCinematics(Game game)
            : base(game)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the four rescue still shots. Does nothing yet (issue 4).
        /// </summary>
        public void PlayStillShots(Texture2D shot1, Texture2D shot2, Texture2D shot3, Texture2D shot4)
        {
        }

        #endregion
    }
}
