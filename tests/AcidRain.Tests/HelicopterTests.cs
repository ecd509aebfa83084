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
    /// The helicopter and the hand in the running game: the helicopter GameplayScreen creates, driven through
    /// the start-up call, flares the player throws (the keys held on MonoGame's own keyboard) and MissionManager.
    /// </summary>
    [Collection("Game")]
    public class HelicopterTests : IDisposable
    {
        readonly GameFixture fixture;

        public HelicopterTests(GameFixture fixture)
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

        static Vector2 Centre(Rectangle rectangle)
        {
            return new Vector2(rectangle.Center.X, rectangle.Center.Y);
        }

        static Vector2 ZoneCentre
        {
            get { return Centre(Terrain.PickUpZoneRect); }
        }

        /// <summary>
        /// Starts a game past the tutorial, with the rain and the volcano stopped so that only the helicopter
        /// and the people move, closes the opening text and ends the start-up call with Skip, which sends the
        /// helicopter (GameplayScreen.HandleInput, B on the StartUpComm call).
        /// </summary>
        Helicopter StartAndCallHelicopter()
        {
            StaticGameVariables.TutorialComplete = true;
            fixture.StartGameplay();
            fixture.Game.Components.OfType<AcidRain>().Single().Enabled = false;
            fixture.Game.Components.OfType<VolcanoRocks>().Single().Enabled = false;
            fixture.RunUntil(() => GameplayScreen.GameMessageOn);
            fixture.Press(Keys.Space);
            fixture.RunUntil(() => StaticGameStates.missionState == StaticGameStates.MissionState.StartUp);

            Component<Dialog>().DialogBaseHeli(Dialog.DialogSequence.StartUpComm, true);
            fixture.RunFrames(2);
            Helicopter helicopter = Component<Helicopter>();
            Assert.False(helicopter.Visible);

            fixture.Press(Keys.Tab);
            Assert.True(helicopter.Enabled && helicopter.Visible);

            // The player puts the phone away.
            Player player = Component<Player>();
            fixture.RunUntil(() => !GameplayScreen.CellPhoneOn &&
                player.animationState != Player.AnimationState.CellPhone &&
                player.animationState != Player.AnimationState.CellPhoneReverse, 300);
            return helicopter;
        }

        /// <summary>
        /// Puts the awake player out on the main map at a place, as walking there would.
        /// </summary>
        void PlayerAt(Vector2 position)
        {
            StaticGameStates.mapState = StaticGameStates.MapState.MainMap;
            Player.PlayerPos = position;
            Player.playerAlpha = 1f;
            fixture.RunFrames(1);
        }

        /// <summary>
        /// The player throws a flare up the screen from where he stands, as soon as the last one has burnt
        /// out; returns where it comes down.
        /// </summary>
        Vector2 ThrowFlareUp()
        {
            Player player = Component<Player>();
            StaticGameVariables.NumOfFlares = 5;
            fixture.RunUntil(() =>
            {
                GameFixture.Hold(Keys.Up);
                fixture.RunFrames(2);
                GameFixture.Hold();
                fixture.RunFrames(10);
                return StaticGameVariables.NumOfFlares < 5;
            }, 200);
            fixture.RunUntil(() => StaticGameVariables.BringHeliToThrownFlare, 120);
            Vector2 last = new Vector2(float.NaN);
            int still = 0;
            fixture.RunUntil(() =>
            {
                still = player.FlareFirePos == last ? still + 1 : 0;
                last = player.FlareFirePos;
                return still >= 10;
            }, 300);
            return player.FlareFirePos;
        }

        [Fact]
        public void AfterTheStartUpCallTheHelicopterFliesInAndCatchesThePlayerForTheTentDialog()
        {
            Helicopter helicopter = StartAndCallHelicopter();

            // It comes from far off.
            Assert.True(Vector2.Distance(HeliPos(helicopter), Player.PlayerPos) > 1000f);

            fixture.RunUntil(() => Helicopter.helicopterState == Helicopter.HelicopterState.CaughtEntity, 2000);
            Assert.True(Vector2.Distance(HeliPos(helicopter), Player.PlayerPos) < 160f);

            // GameplayScreen's tent dialog waits for exactly this.
            fixture.RunUntil(() => Component<Dialog>().commState == Dialog.CommsState.HeliPlayerDialog1);
        }

        [Fact]
        public void ThePlayerReachingThePickupZoneInAMissionBringsTheBasketThereUntilHeHasGone()
        {
            Helicopter helicopter = StartAndCallHelicopter();
            StaticGameVariables.FatherAndSonComplete = false;
            StaticGameStates.missionState = StaticGameStates.MissionState.FatherAndSon;
            Component<MissionManager>().inMissionState = MissionManager.InMissionState.ChangeMission;
            PlayerAt(ZoneCentre + new Vector2(0f, 150f));

            fixture.RunUntil(() => Helicopter.helicopterState == Helicopter.HelicopterState.Rescue, 2000);
            Assert.True(Terrain.PickUpZoneFlaresOn);
            fixture.RunUntil(() => !helicopter.basketRect.IsEmpty);
            Assert.Equal(ZoneCentre, Centre(helicopter.basketRect));

            // It waits while the player is at the zone and goes some time after he has left.
            PlayerAt(ZoneCentre + new Vector2(2000f, 0f));
            fixture.RunUntil(() => Helicopter.helicopterState != Helicopter.HelicopterState.Rescue, 3000);
            Assert.False(Terrain.PickUpZoneFlaresOn);
            fixture.RunUntil(() => helicopter.basketRect.IsEmpty);
        }

        [Fact]
        public void AFlareOutsideTheZoneBringsAHurtPlayerTheSurvivalKitWhichHealsHim()
        {
            Helicopter helicopter = StartAndCallHelicopter();
            HUD hud = Component<HUD>();
            PlayerAt(ZoneCentre + new Vector2(2500f, 0f));
            Player.PlayerHealth = 40f;
            fixture.RunUntil(() => MilkHeight(hud) < 108);

            // Thrown under the helicopter, the flare gets the kit only where it has landed.
            fixture.RunUntil(() => Helicopter.helicopterState == Helicopter.HelicopterState.CaughtEntity, 2000);
            Vector2 flare = ThrowFlareUp();

            fixture.RunUntil(() => Helicopter.survivalKitState == Helicopter.SurvivalKitState.Landed, 2000);
            Assert.True(Vector2.Distance(KitPos(helicopter), flare) < 101f);
            Assert.False(Terrain.PickUpZoneFlaresOn);
            fixture.RunUntil(() => !StaticGameVariables.BringHeliToThrownFlare);

            // Asking again while that kit still lies in the valley only gets the reminder.
            GameMessage gameMessage = fixture.Game.Components.OfType<GameMessage>().First();
            fixture.RunUntil(() => !GameplayScreen.GameMessageOn);
            ThrowFlareUp();
            fixture.RunUntil(() => gameMessage.messageChoice == GameMessage.MessageChoice.SurvivalKitAlready, 2000);
            Assert.Equal(Helicopter.SurvivalKitState.Landed, Helicopter.survivalKitState);

            // Walking onto the kit heals the player, refills the HUD's jar and plays the health-up cinematic,
            // which then closes.
            PlayerAt(KitPos(helicopter));
            fixture.RunUntil(() => Helicopter.survivalKitState == Helicopter.SurvivalKitState.HealthUp, 5);
            Assert.Equal(Player.PlayerMaxHealth, Player.PlayerHealth);
            Assert.Equal(108, MilkHeight(hud));
            Assert.True(helicopter.PlayerHealthUpCine.Visible);

            fixture.RunUntil(() => Helicopter.survivalKitState == Helicopter.SurvivalKitState.Launch, 600);
            Assert.False(helicopter.PlayerHealthUpCine.Visible);
        }

        [Fact]
        public void TheFinalRescueWaitsAtThePickupZoneUntilTheMissionLetsItGo()
        {
            Helicopter helicopter = StartAndCallHelicopter();
            PlayerAt(ZoneCentre + new Vector2(3000f, 0f));
            Helicopter.seekState = Helicopter.SeekState.SeekFinalRescue;

            fixture.RunUntil(() => Helicopter.helicopterState == Helicopter.HelicopterState.Rescue, 2000);
            Assert.True(Terrain.PickUpZoneFlaresOn);
            fixture.RunUntil(() => !helicopter.basketRect.IsEmpty);
            Assert.Equal(ZoneCentre, Centre(helicopter.basketRect));

            // A failed escape is replayed from SeekCave (MissionManager.cs FinalMission): the helicopter must
            // leave Rescue, or BeginFinalMissionRescue could never run again.
            Helicopter.seekState = Helicopter.SeekState.SeekCave;
            fixture.RunFrames(1);
            Assert.Equal(Helicopter.HelicopterState.WanderAroundEntity, Helicopter.helicopterState);
            Assert.False(Terrain.PickUpZoneFlaresOn);
        }

        [Fact]
        public void TheHandPointsAtTheFatherInTheFirstMissionAndThenAtThePickupZone()
        {
            StartAndCallHelicopter();
            StaticGameVariables.FatherAndSonComplete = false;
            PlayerAt(new Vector2(1200f, 3800f));
            StaticGameStates.missionState = StaticGameStates.MissionState.FatherAndSon;
            Component<MissionManager>().inMissionState = MissionManager.InMissionState.ChangeMission;
            fixture.RunFrames(1);

            TheHand hand = Component<TheHand>();
            Actor father = Component<ActorManager>().actorList.Single(a => a.actorType == "HatMan");
            Assert.True(hand.Enabled && hand.Visible);
            Assert.Equal(TheHand.HandState.PointToActor, hand.handState);

            // The hint comes when nobody has followed for 10 seconds.
            fixture.RunUntil(() => hand.handTrans >= 1f, 900);
            Assert.True(Vector2.Distance(father.actorPos, PointAt(hand)) < 10f);

            // Once someone follows the player, the hand shows the pickup zone.
            PlayerAt(father.actorPos + new Vector2(150f, 0f));
            fixture.RunUntil(() => hand.handState == TheHand.HandState.PointToPickUpZone, 300);
            // The hand updates before MissionManager, so it moves on the next frame.
            fixture.RunFrames(1);
            Assert.Equal(ZoneCentre, PointAt(hand));

            // A rescue puts it away: it fades out and MissionManager then switches it off.
            father.rescueThisActor = true;
            fixture.RunUntil(() => !hand.Enabled, 300);
            Assert.True(hand.handTrans <= 0.01f);
        }

        static Vector2 KitPos(Helicopter helicopter)
        {
            return (Vector2)typeof(Helicopter).GetField("kitPos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helicopter);
        }

        static int MilkHeight(HUD hud)
        {
            return (int)typeof(HUD).GetField("oldMilkHeight", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hud);
        }

        static Vector2 HeliPos(Helicopter helicopter)
        {
            return (Vector2)typeof(Helicopter).GetField("heliPos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helicopter);
        }

        static Vector2 PointAt(TheHand hand)
        {
            return (Vector2)typeof(TheHand).GetField("pointAt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hand);
        }
    }
}
