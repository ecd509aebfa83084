#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
#endregion

namespace AcidRain
{
    /// <summary>
    /// The ground under everything (draw order 5): the tent, the main map and the cave, with the
    /// rectangles the other parts test the player and the rain against, the river sound and the
    /// four flares of the pickup zone. GameplayScreen creates it and removes it and its particle
    /// components when the screen unloads.
    /// </summary>
    public class Terrain : DrawableGameComponent
    {
        #region Fields

        // The size of the world and the places in it. Issue 5 "The world" gives them their values,
        // one consistent set with the positions the other files already use.
        public static int TotalMapWidth;
        public static int TotalMapHeight;
        public static Rectangle VolcanoRect;
        public static Rectangle tentInsideRect;
        public static Rectangle caveInsideRect;
        public static Vector2 caveOutsidePos;

        /// <summary>
        /// Set while the four flares of the pickup zone burn (ActorManager tests it).
        /// </summary>
        public static bool PickUpZoneFlaresOn;

        // Collision rectangles GameplayScreen tests the player against.
        public Rectangle tentEnterCollisionRect;
        public Rectangle tentExitCollisionRect;
        public Rectangle caveOutsideRect;
        public Rectangle binocsCollisionRect;
        public Rectangle cellCollisionRect;

        // The tent is drawn open or closed; GameplayScreen fades the two.
        public float tentOpenAlpha;
        public float tentClosedAlpha;

        /// <summary>
        /// The looping river sound; GameplayScreen pauses, resumes, stops and disposes it.
        /// </summary>
        public Cue riverSoundCue;

        // Particle components of the river and of the pickup-zone flares.
        public GenericParticleClass waterSplash;
        public GenericParticleClass flareFire1;
        public GenericParticleClass flareFire2;
        public GenericParticleClass flareFire3;
        public GenericParticleClass flareFire4;
        public GenericParticleClass flareSmoke1;
        public GenericParticleClass flareSmoke2;
        public GenericParticleClass flareSmoke3;
        public GenericParticleClass flareSmoke4;

        #endregion

        #region Initialization

        public Terrain(Game game, Player player)
            : base(game)
        {
            // The player is not kept yet: nothing here reads it before issue 5 "The world".
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            // Does nothing yet: issue 5 "The world".
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Draws nothing yet: issue 5 "The world".
            base.Draw(gameTime);
        }

        #endregion
    }
}
