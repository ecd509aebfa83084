/*
 * Each test builds its scene by calling ActorManager's Make methods and places the player by
 * writing Player's static fields. It then advances the shared game with RunFrames or RunUntil and
 * reads actorList, enemyList or enemyNestList and the static counters. StartGameplay must run
 * first: it fills actorManager and resets the static flags the actors set, because static fields
 * keep their values from one test to the next in the same process. Counters such as
 * NumOfActorsKilled are read before a test acts and compared after, never against fixed totals.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace AcidRain.Tests
{
    /// <summary>
    /// People, bears and cave bugs in the running game, made through ActorManager as the missions
    /// make them. The player, the mission manager, the helicopter and the terrain are switched
    /// off so that each test sets the player's place, the basket and the flares itself.
    /// </summary>
    [Collection("Game")]
    public class PeopleTests
    {
        /// <summary>
        /// The xUnit collection fixture for "Game", shared by every test class in that collection,
        /// so all of them drive the same game.
        /// </summary>
        readonly GameFixture fixture;
        /// <summary>
        /// Null until StartGameplay fills it, so every test calls StartGameplay before making
        /// actors.
        /// </summary>
        ActorManager actorManager;

        public PeopleTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Starts the game on a gameplay screen with only the actor manager, the rain and the
        /// screen itself running, on the main map.
        /// </summary>
        void StartGameplay()
        {
            fixture.StartGameplay();
            fixture.RunFrames(1);

            // Components are found by type with Single, which throws unless the game holds exactly
            // one of each.
            GameComponentCollection components = fixture.Game.Components;
            actorManager = components.OfType<ActorManager>().Single();
            components.OfType<Player>().Single().Enabled = false;
            components.OfType<MissionManager>().Single().Enabled = false;
            components.OfType<Helicopter>().Single().Enabled = false;
            components.OfType<Terrain>().Single().Enabled = false;
            // Only the rain test turns it back on, so a stray drop cannot change health in any
            // other test.
            Rain.Enabled = false;

            // These flags are asserted by later tests; a true left over from an earlier test would
            // let those asserts pass without the behaviour happening.
            StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
            Terrain.PickUpZoneFlaresOn = false;
            StaticGameVariables.RescueCelebrate = false;
            StaticGameVariables.PlayerAttacked = false;
            StaticGameVariables.PlayerAttackedVibratorEnemy = false;
            // The bear test waits for health to fall below this 100.
            Player.PlayerHealth = 100f;
            Player.lightBeamScale = 0f;
            Player.LightBeamBugCollide = false;
            // A default spot about 3960 pixels from the (3000, 3000) area where most tests make
            // actors; most tests move the player again at once.
            PlacePlayer(new Vector2(200f, 200f));
        }

        /// <summary>
        /// Read afresh each time, so it returns the rain component of the game running at that
        /// moment.
        /// </summary>
        global::AcidRain.AcidRain Rain
        {
            get { return fixture.Game.Components.OfType<global::AcidRain.AcidRain>().Single(); }
        }

        /// <summary>
        /// With Player disabled, the test sets both the position and the 60 by 100 collision box
        /// centred on it; for example (3000, 3000) gives Rectangle(2970, 2950, 60, 100). The bug
        /// tests later empty this box so nothing can bite.
        /// </summary>
        static void PlacePlayer(Vector2 pos)
        {
            Player.PlayerPos = pos;
            Player.PlayerCollisionRect = new Rectangle((int)pos.X - 30, (int)pos.Y - 50, 60, 100);
        }

        [Fact]
        public void PersonFollowsThePlayerWhoComesNearAndStopsWhenLeftBehind()
        {
            StartGameplay();
            // The player stands 1000 pixels below the hat man, and for 10 frames the man stays
            // Idle and unmoved.
            PlacePlayer(new Vector2(3000f, 4000f));
            actorManager.MakeHatMan(new Vector2(3000f, 3000f), false);
            Actor hatMan = actorManager.actorList.Single();

            fixture.RunFrames(10);
            Assert.Equal(Actor.ActorState.Idle, hatMan.actorState);
            Assert.Equal(new Vector2(3000f, 3000f), hatMan.actorPos);

            // At 300 pixels he must reach Follow within 5 frames and Following within 120. After
            // 30 more frames he has moved down past 3100 but stays at least 80 pixels from the
            // player.
            PlacePlayer(new Vector2(3000f, 3300f));
            fixture.RunUntil(() => hatMan.actorState == Actor.ActorState.Follow, 5);
            fixture.RunUntil(() => hatMan.actorState == Actor.ActorState.Following, 120);
            fixture.RunFrames(30);
            Assert.True(hatMan.actorPos.Y > 3100f, "the follower walked toward the player");
            Assert.True(Vector2.Distance(hatMan.actorPos, Player.PlayerPos) >= 80f, "and stopped short of him");

            // At 2000 pixels he must drop back to Idle within 5 frames and then stay at the same
            // spot.
            PlacePlayer(new Vector2(3000f, 5000f));
            fixture.RunUntil(() => hatMan.actorState == Actor.ActorState.Idle, 5);
            Vector2 leftAt = hatMan.actorPos;
            fixture.RunFrames(30);
            Assert.Equal(Actor.ActorState.Idle, hatMan.actorState);
            Assert.Equal(leftAt, hatMan.actorPos);
        }

        [Fact]
        public void RainLowersAPersonsHealthAndAtZeroThePersonDiesAndIsCountedOnce()
        {
            StartGameplay();
            PlacePlayer(new Vector2(6000f, 4000f));
            Rain.Enabled = true;
            actorManager.MakeBoyScout(new Vector2(3000f, 3000f), false);
            Actor scout = actorManager.actorList.Single();
            // With health at 2, one drop must leave at most 1 without killing; the loop below
            // keeps dropping until the scout is removed.
            scout.ActorHealth = 2f;
            int killed = StaticGameVariables.NumOfActorsKilled;
            int killedTotal = StaticGameVariables.NumOfActorsKilledTotal;

            DropRainOn(scout);
            Assert.True(scout.ActorHealth <= 1f);
            Assert.NotEqual(Actor.ActorState.Death, scout.actorState);
            Assert.True(scout.healthBarSourceRect.Width < 100);

            // A drop is moved onto the scout each frame while it is still listed; removal must
            // come within 20 frames, after the Death state is set.
            fixture.RunUntil(() =>
            {
                if (actorManager.actorList.Contains(scout))
                    DropRainOn(scout);
                return !actorManager.actorList.Contains(scout);
            }, 20);

            Assert.Equal(Actor.ActorState.Death, scout.actorState);
            // The counters are checked 5 frames after removal and must have risen by exactly one,
            // so a death is not counted again on later frames.
            fixture.RunFrames(5);
            Assert.Equal(killed + 1, StaticGameVariables.NumOfActorsKilled);
            Assert.Equal(killedTotal + 1, StaticGameVariables.NumOfActorsKilledTotal);
        }

        void DropRainOn(Actor actor)
        {
            global::AcidRain.AcidRain rain = Rain;
            // Moves the first drop to the top-left corner of the actor's collision box, which
            // Rectangle.Contains counts as inside; one frame lets the rain's update register the
            // hit.
            rain.acidRain[0].Position = new Vector2(actor.ActorCollisionRect.X, actor.ActorCollisionRect.Y);
            fixture.RunFrames(1);
        }

        [Fact]
        public void BearChasesAPersonInRangeBitesUntilItDiesAndTheDeathIsCounted()
        {
            StartGameplay();
            // The player is far off, so the bear's only nearby target is the child 250 pixels to
            // its left.
            PlacePlayer(new Vector2(6000f, 4000f));
            // The injured child cannot run away.
            actorManager.MakeInjuredChild(new Vector2(3000f, 3000f), false);
            Actor child = actorManager.actorList.Single();
            actorManager.MakeRoamingBear(new Vector2(3250f, 3000f), 2f, 0.1f, new Vector2(3250f, 3000f),
                false, 0f, 600f, 1f, 6);
            Enemy bear = actorManager.enemyList.Single();
            int killed = StaticGameVariables.NumOfActorsKilled;

            // Within 400 frames the child is below 30 health, in Evade, and the bear is within 100
            // pixels of it.
            fixture.RunUntil(() => child.ActorHealth < 30f, 400);
            Assert.Equal(Actor.ActorState.Evade, child.actorState);
            Assert.True(Vector2.Distance(bear.enemyPos, child.actorPos) < 100f);

            fixture.RunUntil(() => !actorManager.actorList.Contains(child), 900);
            fixture.RunFrames(5);
            Assert.Equal(killed + 1, StaticGameVariables.NumOfActorsKilled);
        }

        [Fact]
        public void PersonReachingTheLoweredBasketIsRescuedAndCountedOnce()
        {
            StartGameplay();
            Helicopter helicopter = fixture.Game.Components.OfType<Helicopter>().Single();
            // Basket box 4000 to 4080 by 3000 to 3080; its centre (4040, 3040) is where the
            // rescued son must end up.
            helicopter.basketRect = new Rectangle(4000, 3000, 80, 80);
            // Flares on stand for the lowered basket; the next test leaves them off and expects no
            // rescue.
            Terrain.PickUpZoneFlaresOn = true;
            PlacePlayer(new Vector2(4040f, 3100f));
            // The son starts 250 pixels below the player, who stands just below the basket, so he
            // has to follow the player to reach it.
            actorManager.MakeSon(new Vector2(4040f, 3350f), false);
            Actor son = actorManager.actorList.Single();
            int perMission = StaticGameVariables.NumOfRescuesPerMission;
            int total = StaticGameVariables.NumOfRescuesTotal;

            fixture.RunUntil(() => son.actorState == Actor.ActorState.Rescue, 200);
            Assert.Equal(new Vector2(4040f, 3040f), son.actorPos);
            Assert.True(son.rescueThisActor);
            Assert.True(StaticGameVariables.RescueCelebrate);

            fixture.RunUntil(() => !actorManager.actorList.Contains(son), 300);
            // Removal goes through the rescued path, not the dead one, and both rescue counters
            // rise by exactly one.
            Assert.True(son.removeRescuedActor);
            Assert.False(son.removeDeadActor);
            fixture.RunFrames(5);
            Assert.Equal(perMission + 1, StaticGameVariables.NumOfRescuesPerMission);
            Assert.Equal(total + 1, StaticGameVariables.NumOfRescuesTotal);
        }

        [Fact]
        public void PersonOnTheBasketIsNotRescuedWhileTheBasketIsNotLowered()
        {
            StartGameplay();
            Helicopter helicopter = fixture.Game.Components.OfType<Helicopter>().Single();
            helicopter.basketRect = new Rectangle(4000, 3000, 80, 80);
            // Player and son both stand on the basket centre, so only the missing flares can stop
            // the rescue.
            PlacePlayer(new Vector2(4040f, 3040f));
            actorManager.MakeSon(new Vector2(4040f, 3040f), false);
            Actor son = actorManager.actorList.Single();

            // On the basket, but the basket is not lowered: no flares.
            fixture.RunFrames(30);
            Assert.NotEqual(Actor.ActorState.Rescue, son.actorState);
            Assert.Contains(son, actorManager.actorList);
        }

        [Fact]
        public void BearChasesThePlayerInRangeWithItsSoundAndBitesHim()
        {
            StartGameplay();
            // The bear starts 300 pixels to the player's right; within 20 frames it must have
            // moved left and started its chase sound.
            PlacePlayer(new Vector2(3000f, 3000f));
            actorManager.MakeRoamingBear(new Vector2(3300f, 3000f), 2f, 0.1f, new Vector2(3300f, 3000f),
                false, 0.2f, 600f, 1f, 6);
            Enemy bear = actorManager.enemyList.Single();

            fixture.RunFrames(20);
            Assert.True(bear.enemyPos.X < 3300f, "the bear comes at the player");
            Assert.Equal(SoundState.Playing, bear.bearChaseSndInstance.State);

            // A bite is any drop from the 100 health set in StartGameplay, and it sets both attack
            // flags.
            fixture.RunUntil(() => Player.PlayerHealth < 100f, 400);
            Assert.True(StaticGameVariables.PlayerAttacked);
            Assert.True(StaticGameVariables.PlayerAttackedVibratorEnemy);
        }

        [Fact]
        public void BearGivesUpOnAPlayerOutOfRangeAndFallsSilent()
        {
            StartGameplay();
            PlacePlayer(new Vector2(3000f, 3000f));
            actorManager.MakeRoamingBear(new Vector2(3300f, 3000f), 2f, 0.1f, new Vector2(3300f, 3000f),
                false, 0.2f, 600f, 1f, 6);
            Enemy bear = actorManager.enemyList.Single();
            fixture.RunFrames(5);
            Assert.Equal(SoundState.Playing, bear.bearChaseSndInstance.State);

            // Moved 3000 pixels away, the sound must stop within 5 frames and stay off for 60
            // more.
            PlacePlayer(new Vector2(3000f, 6000f));
            fixture.RunFrames(5);
            Assert.NotEqual(SoundState.Playing, bear.bearChaseSndInstance.State);
            fixture.RunFrames(60);
            Assert.NotEqual(SoundState.Playing, bear.bearChaseSndInstance.State);
        }

        [Fact]
        public void CaveBugHeldInTheFlashlightBeamBurnsAndDies()
        {
            StartGameplay();
            // Bugs and the flashlight beam are tested on the cave map.
            StaticGameStates.mapState = StaticGameStates.MapState.CaveMap;
            Vector2 nestPos = new Vector2(1400f, 2050f);
            PlacePlayer(new Vector2(1400f, 2200f));
            actorManager.MakeEnemyRoachNest(nestPos, 3);
            EnemyNest nest = actorManager.enemyNestList.Single();

            // The nest spawns its bugs over time; the test waits for the first one and tracks only
            // that one.
            fixture.RunUntil(() => nest.caveEnemyList.Count > 0, 300);
            EnemyNestEnemy roach = nest.caveEnemyList[0];
            // Nothing for the bug to bite.
            Player.PlayerCollisionRect = Rectangle.Empty;

            // The beam points down the screen (orientation 0); its middle spheres sit 120 pixels
            // ahead of the player.
            Player.lightBeamOrientation = 0f;
            Player.lightBeamScale = 0.5f;
            bool burned = false;
            // Each frame the player is placed 120 pixels above the bug, so the beam's middle
            // spheres sit on it. The flag is collected with |= because a single frame's true is
            // enough.
            fixture.RunUntil(() =>
            {
                if (!nest.caveEnemyList.Contains(roach))
                    return true;
                Vector3 centre = roach.CaveEnemyCollisionSphere.Center;
                Player.PlayerPos = new Vector2(centre.X, centre.Y - 120f);
                burned |= Player.LightBeamBugCollide;
                return false;
            }, 200);

            Assert.True(burned, "the bug told the player it is in the light");
            // A dead bug is marked for removal and its two sound instances are disposed.
            Assert.True(roach.RemoveDeadCaveEnemy);
            Assert.True(roach.bugMovementSndInstance.IsDisposed);
            Assert.True(roach.bugWanderSndInstance.IsDisposed);
        }

        [Fact]
        public void CaveBugOutsideTheBeamLives()
        {
            StartGameplay();
            StaticGameStates.mapState = StaticGameStates.MapState.CaveMap;
            Vector2 nestPos = new Vector2(1400f, 2050f);
            PlacePlayer(new Vector2(1400f, 2200f));
            actorManager.MakeEnemyRoachNest(nestPos, 1);
            EnemyNest nest = actorManager.enemyNestList.Single();
            fixture.RunUntil(() => nest.caveEnemyList.Count > 0, 300);
            EnemyNestEnemy roach = nest.caveEnemyList[0];
            Player.PlayerCollisionRect = Rectangle.Empty;

            // The beam points away from the bug.
            Player.lightBeamOrientation = MathHelper.Pi;
            Player.lightBeamScale = 0.5f;
            // A fixed 120 frames instead of RunUntil, because the bug should never die; the player
            // is kept 120 pixels above it each frame, as in the burn test.
            for (int i = 0; i < 120; i++)
            {
                Vector3 centre = roach.CaveEnemyCollisionSphere.Center;
                Player.PlayerPos = new Vector2(centre.X, centre.Y - 120f);
                fixture.RunFrames(1);
            }

            Assert.False(Player.LightBeamBugCollide);
            Assert.Contains(roach, nest.caveEnemyList);
            Assert.False(roach.RemoveDeadCaveEnemy);
        }
    }
}
