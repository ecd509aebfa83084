#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AcidRain
{
    /// <summary>
    /// A pointing hand (draw order 20) over the person to follow or over the pickup zone.
    /// MissionManager sets handState and HandIsOn and waits for handTrans to fade out. The hand is
    /// drawn on the screen at the same size at any zoom; when what it points at is off the screen
    /// it waits at the screen's edge and points toward it.
    /// </summary>
    public class TheHand : DrawableGameComponent
    {
        #region Types

        public enum HandState
        {
            Off,
            PointToActor,
            PointToPickUpZone,
        }

        #endregion

        #region Fields

        SpriteBatch spriteBatch;
        ContentManager content;
        Helicopter helicopter;
        ActorManager actorManager;

        public HandState handState;
        /// <summary>
        /// While set the hand fades in; cleared, it fades out.
        /// </summary>
        public bool HandIsOn;
        /// <summary>
        /// The hand's alpha, 0 to 1.
        /// </summary>
        public float handTrans;
        // Alpha gained or lost each frame: about a second to fade fully in or out.
        float handFadeStep = 0.02f;

        Texture2D handTexture;
        Rectangle titleSafeArea;
        float scale;
        // The hand is drawn handSize pixels tall (times scale), its fingertip handLift pixels
        // above the point it shows, bobbing up and down.
        const float handSize = 96f;
        const float handLift = 60f;
        float bobTimer;

        /// <summary>
        /// The world point the hand shows; it stays where it was when there is nothing to show.
        /// </summary>
        Vector2 pointAt;

        #endregion

        #region Initialization

        public TheHand(Game game, Helicopter helicopter, ActorManager actorManager, float scale)
            : base(game)
        {
            this.helicopter = helicopter;
            this.actorManager = actorManager;
            this.scale = scale;

            spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
            content = (ContentManager)game.Services.GetService(typeof(ContentManager));
        }

        protected override void LoadContent()
        {
            handTexture = content.Load<Texture2D>("HUD/Hand");
            titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;

            base.LoadContent();
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            bobTimer += elapsed;

            if (HandIsOn)
                handTrans = MathHelper.Clamp(handTrans + handFadeStep, 0f, 1f);
            else
                handTrans = MathHelper.Clamp(handTrans - handFadeStep, 0f, 1f);

            switch (handState)
            {
                case HandState.PointToActor:
                    // The first of the mission's people still waiting on the map.
                    foreach (Actor actor in actorManager.actorList)
                    {
                        if (!actor.InCave && actor.actorState != Actor.ActorState.Death &&
                            actor.actorState != Actor.ActorState.Rescue)
                        {
                            pointAt = actor.actorPos;
                            break;
                        }
                    }
                    break;
                case HandState.PointToPickUpZone:
                    // The basket once it is down, otherwise the middle of the zone.
                    if (helicopter.basketRect.IsEmpty)
                        pointAt = new Vector2(Terrain.PickUpZoneRect.Center.X, Terrain.PickUpZoneRect.Center.Y);
                    else
                        pointAt = new Vector2(helicopter.basketRect.Center.X, helicopter.basketRect.Center.Y);
                    break;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (handTrans <= 0f)
                return;

            // Where the point is on the screen, and where the hand can be drawn.
            Vector2 screenPoint = Vector2.Transform(pointAt, ScreenManager.Camera.Transform);
            float margin = handSize * scale;
            Vector2 overPoint = new Vector2(screenPoint.X, screenPoint.Y - handLift * scale);
            Vector2 handPos = new Vector2(
                MathHelper.Clamp(overPoint.X, titleSafeArea.Left + margin, titleSafeArea.Right - margin),
                MathHelper.Clamp(overPoint.Y, titleSafeArea.Top + margin, titleSafeArea.Bottom - margin));

            // The art points down; held at the edge it turns to point toward the place.
            float rotation = 0f;
            if (handPos != overPoint)
            {
                Vector2 toPoint = screenPoint - handPos;
                rotation = (float)Math.Atan2(toPoint.Y, toPoint.X) - MathHelper.PiOver2;
            }

            // Bobbing along the way it points.
            float bob = Math.Abs((float)Math.Sin(bobTimer * 4f)) * 15f * scale;
            handPos -= new Vector2(-(float)Math.Sin(rotation), (float)Math.Cos(rotation)) * bob;

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            // The origin is the fingertip at the bottom middle of the art.
            spriteBatch.Draw(handTexture, handPos, null, Color.White * handTrans, rotation,
                new Vector2(handTexture.Width / 2f, handTexture.Height), handSize * scale / handTexture.Height,
                SpriteEffects.None, 0f);
            spriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion
    }
}
