using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AcidRain.Tests
{
    /// <summary>
    /// The missions in the running game: MissionManager as GameplayScreen creates it, driven by the people, the
    /// helicopter and the player; the player is put where walking would take him, and keys are held on the
    /// keyboard MonoGame reads.
    /// </summary>
    [Collection("Game")]
    public class MissionTests : IDisposable
    {
        readonly GameFixture fixture;
        MissionManager missionManager;
        ActorManager actorManager;
        Helicopter helicopter;
        Dialog dialog;
        GameMessage gameMessage;

        public MissionTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        public void Dispose()
        {
            GameFixture.Hold();
        }

        T Component<T>()
        {
            return fixture.Game.Components.OfType<T>().Single();
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static Vector2 Centre(Rectangle rectangle)
        {
            return new Vector2(rectangle.Center.X, rectangle.Center.Y);
        }

        /// <summary>
        /// A new game (no save) chosen with Play on the main menu, past the tutorial, with the rain and the volcano
        /// stopped: the opening text is closed and the helicopter called; the player steps out of the tent onto the
        /// main map at a place and the mission starts (as the tent's exit starts FatherAndSon, or the loop a later
        /// one). Returns once its briefing has been skipped.
        /// </summary>
        void StartMission(StaticGameStates.MissionState mission, Vector2 playerPos)
        {
            fixture.Start();
            fixture.RunUntil(() => fixture.InputScreen is AcidRainTitleScreen);
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.InputScreen is HeroDefinedScreen);
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.InputScreen is MainMenuScreen && fixture.InputScreen.ScreenState == ScreenState.Active);
            File.Delete(Path.Combine(fixture.SaveFolder, "Acid Rain", Engine.FileName));
            StaticGameVariables.NumOfFlares = 0;
            StaticGameVariables.NumOfRescuesTotal = 0;
            StaticGameVariables.TutorialComplete = true;
            StaticGameVariables.AllMissionsPlayedOnce = false;
            SetMissionsComplete(false);
            StaticGameVariables.TreasureHandShake = StaticGameVariables.TreasureInjuredChild =
                StaticGameVariables.TreasureHeart = StaticGameVariables.TreasureGroupSave =
                StaticGameVariables.TreasureMedical = StaticGameVariables.TreasureThroughDarkness = false;
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.Screen<GameplayScreen>() != null && fixture.Screen<LoadingScreen>() == null);

            Component<AcidRain>().Enabled = false;
            Component<VolcanoRocks>().Enabled = false;
            missionManager = Component<MissionManager>();
            actorManager = Component<ActorManager>();
            helicopter = Component<Helicopter>();
            dialog = Component<Dialog>();
            gameMessage = Field<GameMessage>(missionManager, "gameMessage");

            fixture.RunUntil(() => GameplayScreen.GameMessageOn);
            fixture.Press(Keys.Space);
            fixture.RunUntil(() => missionManager.inMissionState == MissionManager.InMissionState.ChangeMission);
            helicopter.Enabled = helicopter.Visible = true;

            StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
            StaticGameStates.missionState = mission;
            PlayerAt(playerPos);
            Assert.Equal(mission, StaticGameStates.missionState);
            fixture.RunUntil(() => dialog.dialogScreen == Dialog.DialogScreen.On, 60);
            fixture.Press(Keys.Tab);
            fixture.RunUntil(() => !GameplayScreen.DialogOn, 60);
        }

        static void SetMissionsComplete(bool complete)
        {
            StaticGameVariables.FatherAndSonComplete = StaticGameVariables.CaveEntranceComplete =
                StaticGameVariables.InjuredChildComplete = StaticGameVariables.CaveDeeperStillComplete =
                StaticGameVariables.MotherAndScoutsComplete = StaticGameVariables.InjuredManComplete =
                StaticGameVariables.GroupSaveComplete = StaticGameVariables.CaveDeepEchoesComplete =
                StaticGameVariables.SpreadOutComplete = StaticGameVariables.MultipleInjuriesComplete =
                StaticGameVariables.SingleManComplete = StaticGameVariables.CaveThroughDarknessComplete = complete;
        }

        void PlayerAt(Vector2 position)
        {
            Player.PlayerPos = position;
            Player.playerAlpha = 1f;
            Player.PlayerHealth = Player.PlayerMaxHealth;
            fixture.RunFrames(1);
        }

        /// <summary>
        /// Walks into the cave (the mission has opened it) and waits for its people.
        /// </summary>
        void EnterCave()
        {
            PlayerAt(Centre(Component<Terrain>().caveOutsideRect));
            fixture.RunUntil(() => missionManager.inMissionState == MissionManager.InMissionState.On, 5);
            Assert.Equal(StaticGameStates.MapState.CaveMap, StaticGameStates.mapState);
        }

        void LeaveCave()
        {
            PlayerAt(Centre(Terrain.caveInsideRect));
            fixture.RunUntil(() => StaticGameStates.mapState == StaticGameStates.MapState.MainMap, 5);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FatherAndSonLedToTheBasketCompleteTheMissionWithItsCinematicFlareAndCoin(bool closedByTimer)
        {
            Vector2 zone = Centre(Terrain.PickUpZoneRect);
            StartMission(StaticGameStates.MissionState.FatherAndSon, zone + new Vector2(0f, 150f));
            Actor father = actorManager.actorList.Single(a => a.actorType == "HatMan");
            Actor son = actorManager.actorList.Single(a => a.actorType == "Son");
            Assert.Equal(MissionManager.InMissionState.On, missionManager.inMissionState);
            Assert.Equal(Helicopter.SeekState.SeekActor, Helicopter.seekState);

            // A new game has no flare: the player at the pickup zone brings the basket.
            Assert.Equal(0, StaticGameVariables.NumOfFlares);
            fixture.RunUntil(() => !helicopter.basketRect.IsEmpty, 2000);

            // Father and son have been found; they follow the player by the basket and step in.
            father.actorPos = Player.PlayerPos + new Vector2(250f, 100f);
            son.actorPos = Player.PlayerPos + new Vector2(-250f, 100f);
            int flares = StaticGameVariables.NumOfFlares;
            typeof(Cinematics).GetField("closeOnTimer", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(missionManager.fatherAndSonCinematic, closedByTimer);
            fixture.RunUntil(() => missionManager.fatherAndSonCinematic.Visible, 1500);
            Assert.Equal(2, StaticGameVariables.NumOfRescuesPerMission);
            Assert.Equal(flares + 1, StaticGameVariables.NumOfFlares);
            Assert.Equal(GameMessage.MessageChoice.FatherAndSonReward, gameMessage.messageChoice);

            // The chest gives the coin; Continue (Space, held as the cinematic reads it), or the
            // cinematic's timer as if it were pressed, closes the chest and then the cinematic.
            fixture.RunUntil(() => StaticGameVariables.TreasureHandShake, 60);
            fixture.RunFrames(30);
            GameFixture.Hold(closedByTimer ? new Keys[0] : new[] { Keys.Space });
            fixture.RunFrames(1);
            GameFixture.Hold();
            fixture.RunUntil(() => StaticGameStates.missionState == StaticGameStates.MissionState.CaveEntrance, 600);
            Assert.True(StaticGameVariables.FatherAndSonComplete);
            Assert.Equal(flares + 1, StaticGameVariables.NumOfFlares);
            Assert.False(missionManager.fatherAndSonCinematic.Visible);
            Assert.False(ScreenManager.treasureChest.Visible);

            // The next mission is set up: its briefing, and the helicopter is to lead the player to the cave.
            fixture.RunFrames(1);
            Assert.Equal(MissionManager.InMissionState.CaveMission, missionManager.inMissionState);
            Assert.Equal(Dialog.DialogSequence.CaveEntrance, dialog.dialogSequence);
            Assert.True(StaticGameVariables.CaveCollisionOn);
        }

        [Fact]
        public void EachCoinSpinsUpFromItsOwnPlaceEveryTimeTheChestOpens()
        {
            fixture.StartGameplay();
            TreasureChest chest = ScreenManager.treasureChest;
            TreasureChest.treasureCoin heart = Field<TreasureChest.treasureCoin>(chest, "heart");
            Vector2 spinPos = Field<Vector2>(chest, "heartSpinPos");
            chest.treasureAnimState = TreasureChest.TreasureAnimState.heartCoin;
            chest.Enabled = chest.Visible = true;
            fixture.RunUntil(() => heart.coinSpinPos != spinPos, 1500);

            // The chest closes and is ready to open again: the coin spins where it spun the first time.
            ScreenManager.TreasureChestFadeOut = true;
            fixture.RunUntil(() => heart.drawSpinAnim, 600);
            ScreenManager.TreasureChestFadeOut = false;
            Assert.Equal(spinPos, heart.coinSpinPos);
        }

        [Fact]
        public void ACaveMissionWhosePeopleAllDieFailsBackOnTheMainMapAndIsPlayedAgainOnTheNextLoop()
        {
            StartMission(StaticGameStates.MissionState.CaveEntrance, new Vector2(8880f, 3700f));
            EnterCave();
            Assert.Equal(2, actorManager.actorList.Count(a => a.InCave));

            foreach (Actor actor in actorManager.actorList)
                actor.ActorHealth = 0f;
            fixture.RunUntil(() => missionManager.inMissionState == MissionManager.InMissionState.Off, 10);
            Assert.Equal(GameMessage.MessageChoice.EveryOneKilledCave, gameMessage.messageChoice);

            // The failure waits for the player to come out of the cave.
            fixture.RunFrames(30);
            Assert.Equal(StaticGameStates.MissionState.CaveEntrance, StaticGameStates.missionState);
            Assert.Equal(MissionManager.InMissionState.Off, missionManager.inMissionState);
            Assert.Equal(2, StaticGameVariables.NumOfActorsKilled);

            // Every other mission of the loop has been played to success: out of the cave, the loop goes round
            // to CaveEntrance, still incomplete, and sets it up again.
            SetMissionsComplete(true);
            StaticGameVariables.CaveEntranceComplete = false;
            LeaveCave();
            PlayerAt(new Vector2(6000f, 3600f));
            fixture.RunUntil(() => missionManager.inMissionState == MissionManager.InMissionState.CaveMission, 30);
            Assert.Equal(StaticGameStates.MissionState.CaveEntrance, StaticGameStates.missionState);
            Assert.False(StaticGameVariables.CaveEntranceComplete);
            Assert.Equal(0, StaticGameVariables.NumOfActorsKilled);
            Assert.Equal(Dialog.DialogSequence.CaveEntrance, dialog.dialogSequence);
        }

        [Fact]
        public void TheLastMissionOpensTheFinalMissionOnlyWithAllSixTreasuresAndTwentyRescued()
        {
            StartMission(StaticGameStates.MissionState.CaveThroughDarkness, new Vector2(8880f, 3700f));
            EnterCave();
            foreach (Actor actor in actorManager.actorList)
                actor.ActorHealth = 0f;
            fixture.RunUntil(() => missionManager.inMissionState == MissionManager.InMissionState.Off, 10);
            LeaveCave();

            // Denied: back to the first mission.
            fixture.RunUntil(() => StaticGameStates.missionState == StaticGameStates.MissionState.FatherAndSon, 5);
            Assert.True(StaticGameVariables.AllMissionsPlayedOnce);
            Assert.False(StaticGameVariables.CaveThroughDarknessComplete);
            Assert.Equal(GameMessage.MessageChoice.FinalMissionDeniedMessage, gameMessage.messageChoice);

            // The next loop is played to success: every mission, the six coins and 20 rescued.
            SetMissionsComplete(true);
            StaticGameVariables.TreasureHandShake = StaticGameVariables.TreasureInjuredChild =
                StaticGameVariables.TreasureHeart = StaticGameVariables.TreasureGroupSave =
                StaticGameVariables.TreasureMedical = StaticGameVariables.TreasureThroughDarkness = true;
            StaticGameVariables.NumOfRescuesTotal = 20;
            fixture.RunUntil(() => StaticGameStates.missionState == StaticGameStates.MissionState.FinalMission, 30);
            Assert.Equal(GameMessage.MessageChoice.FinalMissionAchievedMessage, gameMessage.messageChoice);
            fixture.RunFrames(1);
            Assert.Equal(MissionManager.InMissionState.CaveMission, missionManager.inMissionState);
            Assert.Equal(Dialog.DialogSequence.FinalMission, dialog.dialogSequence);
            Assert.Equal(Helicopter.SeekState.SeekCave, Helicopter.seekState);
        }

        [Theory]
        [InlineData(Keys.Space, "Happy")]
        [InlineData(Keys.Tab, "Sad")]
        public void TheChildCarriedOutOfTheCaveToTheBasketEndsTheGameWithTheCreditsOfThePlayersDecision(Keys answer, string ending)
        {
            StartMission(StaticGameStates.MissionState.FinalMission, new Vector2(8880f, 3700f));
            EnterCave();
            Player player = Component<Player>();
            Actor child = actorManager.actorList.Single(a => a.actorType == "InjuredChild");

            // The bear hunts the player, not the child who cannot walk, while the player stays at the entrance.
            Enemy bear = actorManager.enemyList.Single(e => e.enemyChaseDistance == 10000);
            float bearToPlayer = Vector2.Distance(bear.enemyPos, Player.PlayerPos);
            fixture.RunFrames(900);
            Assert.True(child.ActorHealth > 0f && actorManager.actorList.Contains(child));
            Assert.True(Vector2.Distance(bear.enemyPos, Player.PlayerPos) < bearToPlayer);
            PlayerAt(child.actorPos);
            fixture.RunUntil(() => player.rescueState == Player.RescueState.CarryChild, 5);

            // Out of the cave with the child: the escape begins and the helicopter makes for the pickup zone.
            LeaveCave();
            Assert.False(child.InCave);
            fixture.RunUntil(() => Helicopter.seekState == Helicopter.SeekState.SeekFinalRescue, 5);
            Assert.Equal(GameMessage.MessageChoice.FinalMissionRunForit, gameMessage.messageChoice);
            CarryChildTo(child, Centre(Terrain.PickUpZoneRect) + new Vector2(0f, 300f));
            fixture.RunUntil(() =>
            {
                Player.PlayerHealth = Player.PlayerMaxHealth;
                return !helicopter.basketRect.IsEmpty;
            }, 3000);
            Assert.Equal(Helicopter.HelicopterState.Rescue, Helicopter.helicopterState);
            int rescued = StaticGameVariables.NumOfRescuesTotal;

            // At the basket: the rescue message, then the decision.
            CarryChildTo(child, Centre(helicopter.basketRect));
            fixture.RunUntil(() => gameMessage.messageChoice == GameMessage.MessageChoice.FinalMissionRescue, 5);
            fixture.RunUntil(() => gameMessage.messageScreen == GameMessage.MessageScreen.On, 120);
            fixture.Press(Keys.Space);
            fixture.RunUntil(() => dialog.dialogSequence == Dialog.DialogSequence.Decision &&
                dialog.dialogScreen == Dialog.DialogScreen.On, 300);
            fixture.Press(answer);

            fixture.RunUntil(() => fixture.Screen<EndCreditsScreen>() != null, 900);
            Assert.Equal(StaticGameStates.MissionState.EndGame, StaticGameStates.missionState);
            Assert.Equal(ending, Field<string>(fixture.Screen<EndCreditsScreen>(), "endGameType"));
            Assert.Equal(ending == "Happy" ? rescued + 1 : rescued, StaticGameVariables.NumOfRescuesTotal);
        }

        /// <summary>
        /// The player, carrying the child, goes to a place.
        /// </summary>
        void CarryChildTo(Actor child, Vector2 position)
        {
            child.actorPos = position;
            PlayerAt(position);
        }
}
}
