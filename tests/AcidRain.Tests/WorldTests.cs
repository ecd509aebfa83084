using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AcidRain.Tests
{
    /// <summary>
    /// The world: Terrain, FrontOfPlayer, VolcanoRocksAnime and Vibrator in the real game,
    /// through GameplayScreen as the program joins them. The player is put in place by setting
    /// PlayerPos and the rectangles the player keeps on it, as the game sees them.
    /// </summary>
    [Collection("Game")]
    public class WorldTests : IDisposable
    {
        readonly GameFixture fixture;
        bool fixedTimeStep;

        public WorldTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// The one Engine goes on to the next test with its own time step.
        /// </summary>
        public void Dispose()
        {
            if (fixture.Game != null)
                fixture.Game.IsFixedTimeStep = fixedTimeStep;
        }

        /// <summary>
        /// A new game with the gameplay screen alone, one update per frame.
        /// </summary>
        GameplayScreen StartPlay()
        {
            GameplayScreen.ExitTent = false;
            GameplayScreen gameplay = fixture.StartGameplay();
            fixedTimeStep = fixture.Game.IsFixedTimeStep;
            fixture.Game.IsFixedTimeStep = false;
            fixture.RunFrames(1);
            Player.PlayerHealth = 100f;
            PlacePlayer(Player.PlayerPos);
            return gameplay;
        }

        T Component<T>()
        {
            return fixture.Game.Components.OfType<T>().Single();
        }

        /// <summary>
        /// Puts the player at pos: the 180 by 180 frame around it, and the body, 45 either side,
        /// 70 above and 90 below (the extent GameplayScreen's tent bounds keep inside the tent).
        /// </summary>
        static void PlacePlayer(Vector2 pos)
        {
            Player.PlayerPos = pos;
            Player.PlayerRect = new Rectangle((int)pos.X - 90, (int)pos.Y - 90, 180, 180);
            Player.PlayerCollisionRect = new Rectangle((int)pos.X - 45, (int)pos.Y - 70, 90, 160);
            Player.PlayerRockCollisionRect = new Rectangle((int)pos.X - 30, (int)pos.Y + 60, 60, 30);
        }

        static Vector2 Center(Rectangle rect)
        {
            return new Vector2(rect.Center.X, rect.Center.Y);
        }

        [Fact]
        public void PlayerWakesInTheTentAndLeavesOnlyThroughTheExitOnceAllowed()
        {
            StartPlay();
            Terrain terrain = Component<Terrain>();
            Rectangle tent = Terrain.tentInsideRect;

            Assert.Equal(StaticGameStates.MapState.TentMap, StaticGameStates.mapState);
            Assert.True(tent.Contains((int)Player.PlayerPos.X, (int)Player.PlayerPos.Y));

            // Walking out through the bottom before the dialog allows it: held inside.
            PlacePlayer(new Vector2(tent.Left + 100, tent.Bottom + 200));
            fixture.RunFrames(1);
            Assert.Equal(StaticGameStates.MapState.TentMap, StaticGameStates.mapState);
            Assert.Equal(tent.Bottom - 90, Player.PlayerPos.Y);

            // Once allowed, the same walk ends at the exit along the bottom edge and leaves.
            GameplayScreen.ExitTent = true;
            PlacePlayer(Player.PlayerPos);
            fixture.RunFrames(1);
            Assert.Equal(StaticGameStates.MapState.MainMap, StaticGameStates.mapState);
            Assert.True(terrain.tentExitCollisionRect.Intersects(Player.PlayerCollisionRect));
            // FrontOfPlayer took the trees reset GameplayScreen asked for on the way out.
            Assert.False(StaticGameVariables.TreesReset);

            // Standing where the exit left him does not take him back in.
            fixture.RunFrames(3);
            Assert.Equal(StaticGameStates.MapState.MainMap, StaticGameStates.mapState);

            // Walking back into the tent's middle does.
            PlacePlayer(Center(terrain.tentEnterCollisionRect) + new Vector2(0, 70));
            fixture.RunFrames(1);
            Assert.Equal(StaticGameStates.MapState.TentMap, StaticGameStates.mapState);
        }

        [Fact]
        public void CaveEntranceTakesThePlayerInAndItsExitBringsHimOutAtTheExitPos()
        {
            StartPlay();
            Terrain terrain = Component<Terrain>();
            StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
            StaticGameVariables.CaveCollisionOn = true;

            PlacePlayer(Center(terrain.caveOutsideRect));
            fixture.RunFrames(1);
            Assert.Equal(StaticGameStates.MapState.CaveMap, StaticGameStates.mapState);
            Assert.Equal(GameplayScreen.PlayerCaveStartPos, Player.PlayerPos);
            Assert.Equal(1f, ScreenManager.Camera.scale);

            // Where the player comes in is clear of the way out.
            PlacePlayer(GameplayScreen.PlayerCaveStartPos);
            fixture.RunFrames(3);
            Assert.Equal(StaticGameStates.MapState.CaveMap, StaticGameStates.mapState);

            PlacePlayer(Center(Terrain.caveInsideRect));
            fixture.RunFrames(1);
            Assert.Equal(StaticGameStates.MapState.MainMap, StaticGameStates.mapState);
            Assert.Equal(GameplayScreen.PlayerCaveExitPos, Player.PlayerPos);

            // Where the player comes out is clear of the cave mouth.
            PlacePlayer(GameplayScreen.PlayerCaveExitPos);
            fixture.RunFrames(3);
            Assert.Equal(StaticGameStates.MapState.MainMap, StaticGameStates.mapState);
        }

        /// <summary>
        /// Lets one drop fall from start onto the player at playerPos, the other drops parked far
        /// above, until the drop is sent back up; returns the health the player lost meanwhile and
        /// where the drop was last seen before it went back up.
        /// </summary>
        float DropOnPlayer(Vector2 start, Vector2 playerPos, out float stoppedAt)
        {
            AcidRain rain = Component<AcidRain>();
            Component<VolcanoRocks>().Enabled = false;
            ScreenManager.Camera.scale = 1f;

            for (int i = 0; i < rain.acidRain.Length; i++)
                rain.acidRain[i].Position = new Vector2(start.X, -1000000f);
            rain.acidRain[0].Position = start;
            rain.acidRain[0].Yspeed = 5;

            Player.PlayerHealth = 100f;
            stoppedAt = start.Y;
            for (int frame = 0; frame < 400; frame++)
            {
                PlacePlayer(playerPos);
                Vector2 before = rain.acidRain[0].Position;
                fixture.RunFrames(1);
                // A falling drop moves down by its speed and nothing else; any other move is its
                // being sent back above the world.
                if (rain.acidRain[0].Position != before + new Vector2(0, 5))
                {
                    stoppedAt = before.Y;
                    return 100f - Player.PlayerHealth;
                }
            }
            throw new InvalidOperationException("the drop never came back up");
        }

        [Fact]
        public void AcidRainIsStoppedByCanopyCabinAndTentAndHurtsThePlayerInTheOpen()
        {
            StartPlay();
            StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
            float stoppedAt;

            // Under a tree: the canopy takes the drop.
            int t = FrontOfPlayer.Trees.Length / 2;
            Rectangle canopy = FrontOfPlayer.Trees[t].CanopyCollisionRect;
            Vector2 underTree = new Vector2(canopy.Center.X, canopy.Bottom + 150);
            Vector2 aboveTree = new Vector2(canopy.Center.X - 10, canopy.Top - 100);
            Assert.Equal(0f, DropOnPlayer(aboveTree, underTree, out stoppedAt));
            Assert.True(stoppedAt < canopy.Top + 10);

            // In the open (the same tree burnt down): the drop reaches the player and hurts.
            FrontOfPlayer.Trees[t].TreeCollision = false;
            Assert.Equal(1f, DropOnPlayer(aboveTree, underTree, out stoppedAt));
            Assert.True(stoppedAt > canopy.Bottom);
            StaticGameVariables.TreesReset = true;

            // In the cabin: the roof takes it.
            Rectangle cabin = FrontOfPlayer.cabinCollisionRect;
            Vector2 inCabin = new Vector2(7850, 620);
            Assert.Equal(0f, DropOnPlayer(new Vector2(inCabin.X - 10, cabin.Top - 100), inCabin, out stoppedAt));
            Assert.True(stoppedAt < cabin.Top + 10);

            // In the tent, on the main map: the tent takes it.
            Rectangle tent = Terrain.tentInsideRect;
            Vector2 inTent = GameplayScreen.PlayerStartPos;
            Assert.Equal(0f, DropOnPlayer(new Vector2(inTent.X - 10, tent.Top - 60), inTent, out stoppedAt));
            Assert.True(stoppedAt < tent.Top + 10);

            // Zoomed out past what the drops can fill, the rain falls with every drop it holds.
            ScreenManager.Camera.scale = 0.1f;
            Assert.Null(Record.Exception(() => fixture.RunFrames(2)));
        }

        [Fact]
        public void VolcanoRockBlastHurtsThePlayerAndSetsATreeBurning()
        {
            StartPlay();
            StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
            Component<AcidRain>().Enabled = false;
            VolcanoRocks volcanoRocks = Component<VolcanoRocks>();
            Vibrator vibrator = Component<Vibrator>();
            VolcanoRocksAnime[] rocks = (VolcanoRocksAnime[])typeof(VolcanoRocks)
                .GetField("volcanoRocks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(volcanoRocks);

            int t = FrontOfPlayer.Trees.Length / 2;
            Rectangle canopy = FrontOfPlayer.Trees[t].CanopyCollisionRect;
            Vector2 blast = new Vector2(canopy.Center.X, canopy.Bottom);
            Vector2 playerPos = new Vector2(blast.X + 60, blast.Y + 100);

            // Every other rock is still climbing far away; the first falls its last step onto the
            // blast point.
            for (int i = 1; i < rocks.Length; i++)
            {
                rocks[i].Position = new Vector2(-10000, -10000);
                rocks[i].Direction = new Vector2(0, -20);
                rocks[i].Scale = 1f;
            }
            rocks[0].Position = blast - new Vector2(0, 10);
            rocks[0].Direction = new Vector2(0, 10);
            rocks[0].Scale = rocks[0].minScaleHeight + 0.01f;

            Assert.False(FrontOfPlayer.Trees[t].TreeIsBurning);
            PlacePlayer(playerPos);
            fixture.RunFrames(1);

            Assert.Equal(90f, Player.PlayerHealth);
            Assert.True(StaticGameVariables.PlayerAttacked);
            Assert.True(FrontOfPlayer.Trees[t].TreeIsBurning);
            // The blast rumbles the pad.
            Assert.True((float)typeof(Vibrator).GetField("rumbleTimeLeft", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(vibrator) > 0f);
        }

        [Fact]
        public void BurningTreeBurnsDownAndTreesResetMakesItWhole()
        {
            StartPlay();
            StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
            FrontOfPlayer frontOfPlayer = Component<FrontOfPlayer>();
            int t = 0;

            FrontOfPlayer.Trees[t].TreeIsBurning = true;
            frontOfPlayer.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1)));
            Assert.True(FrontOfPlayer.Trees[t].TreeIsBurning);
            Assert.True(FrontOfPlayer.Trees[t].TreeCollision);

            // Burnt down: the canopy is gone and no longer keeps the rain off.
            frontOfPlayer.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(10)));
            Assert.False(FrontOfPlayer.Trees[t].TreeIsBurning);
            Assert.False(FrontOfPlayer.Trees[t].TreeCollision);

            // A rock on the burnt tree finds nothing to burn.
            FrontOfPlayer.Trees[t].TreeIsBurning = true;
            frontOfPlayer.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(.1)));
            Assert.False(FrontOfPlayer.Trees[t].TreeIsBurning);

            // Back on the main map every tree is whole.
            StaticGameVariables.TreesReset = true;
            fixture.RunFrames(1);
            Assert.False(StaticGameVariables.TreesReset);
            Assert.True(FrontOfPlayer.Trees[t].TreeCollision);
        }

        [Fact]
        public void ClosingTheOpeningTextZoomsTheCameraBackToOne()
        {
            StartPlay();
            GameMessage gameMessage = fixture.Game.Components.OfType<GameMessage>()
                .Single(m => m.Enabled && m.messageChoice == GameMessage.MessageChoice.OpeningText);
            Assert.Equal(StaticGameStates.MissionState.Prelude, StaticGameStates.missionState);
            Assert.True(ScreenManager.Camera.scale < 1f);

            fixture.Press(Keys.Space);
            fixture.RunUntil(() => ScreenManager.Camera.scale >= 1f, 2000);

            Assert.InRange(ScreenManager.Camera.scale, 1f, 1.005f);
            fixture.RunFrames(2);
            Assert.Equal(StaticGameStates.MissionState.StartUp, StaticGameStates.missionState);
            Assert.False(gameMessage.Enabled);
        }
    }
}
