using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AcidRain.Tests
{
    /// <summary>
    /// The player in the running game: a GameplayScreen started as Play starts it, the keys held
    /// on MonoGame's own keyboard, which the player reads each frame.
    /// </summary>
    [Collection("Game")]
    public class PlayerTests : IDisposable
    {
        readonly GameFixture fixture;
        Player player;

        public PlayerTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        public void Dispose()
        {
            GameFixture.Hold();
        }

        /// <summary>
        /// A new game from the tent, past the tutorial, with the world's hazards stopped so that
        /// nothing but the player moves him.
        /// </summary>
        void StartGame()
        {
            StaticGameVariables.TutorialComplete = true;
            fixture.StartGameplay();
            fixture.RunFrames(1);

            player = fixture.Game.Components.OfType<Player>().Single();
            fixture.Game.Components.OfType<AcidRain>().Single().Enabled = false;
            fixture.Game.Components.OfType<VolcanoRocks>().Single().Enabled = false;
            fixture.Game.Components.OfType<FrontOfPlayer>().Single().numFrontObjects = 0;
        }

        /// <summary>
        /// Puts the awake player on the open map at pos, at camera scale 1.
        /// </summary>
        void OnMainMap(Vector2 pos)
        {
            StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
            Player.PlayerPos = pos;
            Player.playerAlpha = 1f;
            ScreenManager.Camera.scale = 1f;
            fixture.RunFrames(1);
        }

        float ScreenWidth
        {
            get { return fixture.Game.GraphicsDevice.Viewport.Width; }
        }

        float CameraXFor(float playerX)
        {
            return playerX - ScreenWidth / 2 / ScreenManager.Camera.scale;
        }

        [Fact]
        public void WalkingMovesPlayerAndCameraAndTheMapEdgeStopsBoth()
        {
            StartGame();
            Vector2 start = new Vector2(Terrain.TotalMapWidth / 2, Terrain.TotalMapHeight / 2);
            OnMainMap(start);

            GameFixture.Hold(Keys.D, Keys.LeftShift);
            fixture.RunFrames(30);

            Assert.True(Player.PlayerPos.X > start.X + 100, "running right moves the player");
            Assert.Equal(start.Y, Player.PlayerPos.Y);
            Assert.Equal(Player.AnimationState.Running, player.animationState);
            Assert.Equal(CameraXFor(Player.PlayerPos.X), ScreenManager.Camera.Position.X, 3);

            // Near the right edge the player stops a sixth of his frame short of it, and the
            // camera at the last screen of the map.
            OnMainMap(new Vector2(Terrain.TotalMapWidth - 200, start.Y));
            fixture.RunFrames(60);

            Assert.Equal(Terrain.TotalMapWidth - 180 / 6, Player.PlayerPos.X, 3);
            Assert.Equal(Terrain.TotalMapWidth - ScreenWidth, ScreenManager.Camera.Position.X, 3);

            GameFixture.Hold();
            fixture.RunFrames(2);
            Assert.Equal(Player.AnimationState.IdleLoop, player.animationState);
        }

        [Fact]
        public void ThrownFlareSpendsOneFliesLandsAndBurnsOutThenNoneLeftShowsMessage()
        {
            StartGame();
            OnMainMap(new Vector2(Terrain.TotalMapWidth / 2, Terrain.TotalMapHeight / 2));
            StaticGameVariables.NumOfFlares = 1;
            StaticGameVariables.BringHeliToThrownFlare = false;

            // A standing throw up the screen lets the flare go at the end of the throw.
            GameFixture.Hold(Keys.Up);
            fixture.RunFrames(2);
            GameFixture.Hold();
            Assert.Equal(Player.AnimationState.StandThrowFlare, player.animationState);
            fixture.RunUntil(() => StaticGameVariables.NumOfFlares == 0, 120);

            Vector2 thrownFrom = player.FlareFirePos;
            fixture.RunFrames(20);
            Assert.True(StaticGameVariables.BringHeliToThrownFlare);
            Assert.True(player.FlareFirePos.Y < thrownFrom.Y, "the flare flies up the screen");

            // It lands: its position holds.
            fixture.RunFrames(120);
            Vector2 landed = player.FlareFirePos;
            fixture.RunFrames(30);
            Assert.Equal(landed, player.FlareFirePos);

            // While it burns no second flare can be thrown.
            GameFixture.Hold(Keys.Up);
            fixture.RunFrames(2);
            GameFixture.Hold();
            Assert.Equal(Player.AnimationState.IdleLoop, player.animationState);

            // Once it is out, a throw with none left shows the message.
            GameMessage gameMessage = fixture.Game.Components.OfType<GameMessage>().First();
            int frames = 0;
            while (gameMessage.messageChoice != GameMessage.MessageChoice.NoMoreFlares)
            {
                GameFixture.Hold(Keys.Up);
                fixture.RunFrames(1);
                GameFixture.Hold();
                fixture.RunFrames(59);
                frames += 60;
                Assert.True(frames < 60 * 15, "the flare burns out");
            }
            Assert.Equal(0, StaticGameVariables.NumOfFlares);
        }

        [Fact]
        public void CarryingAChildChangesTheAnimationsAndADropPutsTheChildDownNearby()
        {
            StartGame();
            Vector2 pos = new Vector2(Terrain.TotalMapWidth / 2, Terrain.TotalMapHeight / 2);
            OnMainMap(pos);

            // The injured child mission under way, the child in the player's arms as
            // MissionManager puts it there on pick-up.
            MissionManager missionManager = fixture.Game.Components.OfType<MissionManager>().Single();
            ActorManager actorManager = fixture.Game.Components.OfType<ActorManager>().Single();
            StaticGameVariables.InjuredChildComplete = false;
            StaticGameStates.missionState = StaticGameStates.MissionState.InjuredChild;
            missionManager.inMissionState = MissionManager.InMissionState.On;
            actorManager.MakeInjuredChild(new Vector2(pos.X + 500, pos.Y), false);
            Actor child = actorManager.actorList.Last();
            player.rescueState = Player.RescueState.CarryChild;

            GameFixture.Hold(Keys.S);
            fixture.RunFrames(10);
            Assert.Equal(Player.AnimationState.RescueChildWalking, player.animationState);
            GameFixture.Hold(Keys.S, Keys.LeftShift);
            fixture.RunFrames(10);
            Assert.Equal(Player.AnimationState.RescueChildRunning, player.animationState);
            GameFixture.Hold();
            fixture.RunFrames(2);
            Assert.Equal(Player.AnimationState.RescueIdle, player.animationState);

            GameFixture.Hold(Keys.E);
            fixture.RunFrames(1);
            GameFixture.Hold();
            fixture.RunFrames(1);

            Assert.Equal(Player.RescueState.Rescue, player.rescueState);
            Assert.Equal(Player.AnimationState.IdleLoop, player.animationState);
            Assert.True(Vector2.Distance(child.actorPos, Player.PlayerPos) < 90f, "the child is put down beside the player");
            Assert.False(Player.PlayerCollisionRect.Intersects(child.ActorCollisionRect), "and not picked up again at once");
        }

        [Fact]
        public void HealthAtZeroPlaysDeathThenTheDeathCinematicAndContinueBringsThePlayerBack()
        {
            StartGame();
            OnMainMap(new Vector2(Terrain.TotalMapWidth / 2, Terrain.TotalMapHeight / 2));

            Player.PlayerHealth = 0f;
            fixture.RunFrames(1);
            Assert.Equal(Player.AnimationState.Death, player.animationState);
            Assert.False(player.DeathCinematic.Visible);

            // A dead player does not move.
            Vector2 fell = Player.PlayerPos;
            GameFixture.Hold(Keys.D);
            fixture.RunUntil(() => player.DeathCinematic.Visible, 60 * 6);
            GameFixture.Hold();
            Assert.Equal(fell, Player.PlayerPos);
            Assert.True(player.DeathCinematic.Enabled);
            Assert.True(player.DeathCinematic.gameScreenSmoke.Visible);

            // Its Continue closes it and the player gets up with full health; Space held on is
            // one press.
            fixture.RunFrames(20);
            GameFixture.Hold(Keys.Space);
            fixture.RunUntil(() => !player.DeathCinematic.Visible, 120);
            GameFixture.Hold();
            Assert.Equal(Player.PlayerMaxHealth, Player.PlayerHealth);
            Assert.NotEqual(Player.AnimationState.Death, player.animationState);

            // So the next death's cinematic waits for its own Continue.
            Player.PlayerHealth = 0f;
            fixture.RunUntil(() => player.DeathCinematic.Visible, 60 * 6);
            fixture.RunFrames(60);
            Assert.True(player.DeathCinematic.Visible);
        }

        [Fact]
        public void InTheCaveTheArrowsPointTheFlashlightAndLettingGoPutsItOut()
        {
            StartGame();
            StaticGameStates.mapState = StaticGameStates.MapState.CaveMap;
            Player.PlayerPos = GameplayScreen.PlayerCaveStartPos;
            Player.playerAlpha = 1f;
            StaticGameVariables.NumOfFlares = 3;

            // Right: the beam's direction (-sin, cos) of its orientation points along +X.
            GameFixture.Hold(Keys.Right);
            fixture.RunFrames(15);
            Assert.Equal(1f, Player.lightBeamScale, 3);
            Assert.Equal(1f, -(float)Math.Sin(Player.lightBeamOrientation), 3);
            Assert.Equal(0f, (float)Math.Cos(Player.lightBeamOrientation), 3);
            // The arrows throw no flare underground.
            Assert.Equal(3, StaticGameVariables.NumOfFlares);

            GameFixture.Hold();
            fixture.RunFrames(1);
            Assert.Equal(0f, Player.lightBeamScale);
        }
    }
}
