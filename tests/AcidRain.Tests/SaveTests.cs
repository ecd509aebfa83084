/*
 * Checks that saved progress survives each of the game's real save paths. Each test puts a
 * SharedSaveDevice in Engine.SaveDevice, either by pressing select on the title or by building one
 * beside a started gameplay screen. It sets every saved value through SetProgress and writes
 * through the private autosave, through WriteSave or through the end credits. It then reads the
 * result back on the title, straight from the file as XML, or through Mission Select's answers.
 * The constructor and Dispose both turn trial mode on, so a test that expects a file must turn it
 * off itself.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AcidRain.Tests
{
    /// <summary>
    /// Saved progress: the shared save device the title screen makes, the autosave and its
    /// trial gate, Mission Select's gates and the end credits' flags.
    /// </summary>
    [Collection("Game")]
    public class SaveTests : System.IDisposable
    {
        readonly GameFixture fixture;

        public SaveTests(GameFixture fixture)
        {
            this.fixture = fixture;
            // Trial mode is the starting state; the trial test relies on it left as is.
            Guide.IsTrialMode = true;
        }

        public void Dispose()
        {
            Guide.IsTrialMode = true;
            // A static flag set when a mission is chosen on Mission Select; cleared so a later
            // test sharing the game does not start with a mission already chosen.
            MissionSelectScreen.SelectMissionOption = false;
        }

        string SaveFile
        {
            // The path the shared device writes to: the fixture's save folder, then the "Acid
            // Rain" name the device is made with, then Engine.FileName. Tests delete and probe it
            // directly.
            get { return Path.Combine(fixture.SaveFolder, "Acid Rain", Engine.FileName); }
        }

        /// <summary>
        /// Writes the progress now in StaticGameVariables, with these rescues, to the save device the
        /// title screen made (not through the trial-gated autosave).
        /// </summary>
        internal static void WriteSave(GameFixture fixture, int rescues)
        {
            StaticGameVariables.NumOfRescuesTotal = rescues;
            // Engine.SaveGameSerialize is handed to the device as the writer; the assert makes a
            // failed save stop the test before anything reads the file.
            Assert.True(Engine.SaveDevice.Save(Engine.FileName, Engine.SaveGameSerialize));
        }

        /// <summary>
        /// Every saved value set away from its default (or cleared back to it).
        /// </summary>
        static void SetProgress(bool on)
        {
            // With on true the counts are 21 and 6, values a nonzero check can tell from the
            // cleared state; with on false every value is 0 or false.
            StaticGameVariables.NumOfRescuesTotal = on ? 21 : 0;
            StaticGameVariables.NumOfFlares = on ? 6 : 0;
            StaticGameVariables.AllMissionsPlayedOnce = on;
            StaticGameVariables.TreasureInjuredChild = on;
            StaticGameVariables.TreasureThroughDarkness = on;
            StaticGameVariables.TreasureGroupSave = on;
            StaticGameVariables.TreasureHandShake = on;
            StaticGameVariables.TreasureHeart = on;
            StaticGameVariables.TreasureMedical = on;
            StaticGameVariables.TreasureExcessiveDeath = on;
            StaticGameVariables.UltimateReward = on;
            StaticGameVariables.TutorialComplete = on;
            StaticGameVariables.FatherAndSonComplete = on;
            StaticGameVariables.CaveEntranceComplete = on;
            StaticGameVariables.InjuredChildComplete = on;
            StaticGameVariables.CaveDeeperStillComplete = on;
            StaticGameVariables.MotherAndScoutsComplete = on;
            StaticGameVariables.InjuredManComplete = on;
            StaticGameVariables.GroupSaveComplete = on;
            StaticGameVariables.CaveDeepEchoesComplete = on;
            StaticGameVariables.SpreadOutComplete = on;
            StaticGameVariables.MultipleInjuriesComplete = on;
            StaticGameVariables.SingleManComplete = on;
            StaticGameVariables.CaveThroughDarknessComplete = on;
            StaticGameVariables.EndCreditsRolled = on;
            StaticGameVariables.FinalMissionComplete = on;
        }

        /// <summary>
        /// Starts the game and presses select on the title, which makes the shared save device
        /// and asks for its storage device; runs until the device is chosen.
        /// </summary>
        void PressOnTitle()
        {
            fixture.Start();
            // Enter is pressed only once the title screen takes input, so it does not go to an
            // earlier screen.
            fixture.RunUntil(() => fixture.InputScreen is AcidRainTitleScreen);
            fixture.Press(Keys.Enter);
            // The storage device is chosen over later frames; waiting for IsReady ensures the load
            // has had its chance before callers read anything.
            fixture.RunUntil(() => Engine.SaveDevice is SharedSaveDevice && ((SharedSaveDevice)Engine.SaveDevice).IsReady);
        }

        /// <summary>
        /// Gameplay with a shared save device, as after the title (the fixture starts it without one).
        /// </summary>
        GameplayScreen StartGameplayWithSaveDevice()
        {
            GameplayScreen gameplay = fixture.StartGameplay();
            SharedSaveDevice saveDevice = new SharedSaveDevice("Acid Rain");
            // Added as a game component, so the device is updated with the game's frames.
            fixture.Game.Components.Add(saveDevice);
            Engine.SaveDevice = saveDevice;
            saveDevice.PromptForDevice();
            // Saving waits until the prompted device is ready.
            fixture.RunUntil(() => saveDevice.IsReady);
            return gameplay;
        }

        /// <summary>
        /// The autosave every mission's end goes through.
        /// </summary>
        void Autosave()
        {
            MissionManager missionManager = fixture.Game.Components.OfType<MissionManager>().Single();
            // MissionResetandSave is non-public, so it is found by reflection and invoked with no
            // arguments.
            typeof(MissionManager).GetMethod("MissionResetandSave", BindingFlags.Instance | BindingFlags.NonPublic)
                                  .Invoke(missionManager, null);
        }

        [Fact]
        public void AutosaveThenLoadOnTheTitleRoundTripsEveryField()
        {
            StartGameplayWithSaveDevice();
            // Removing any earlier file makes the File.Exists check prove that this autosave wrote
            // it.
            File.Delete(SaveFile);
            // Outside trial mode, so the autosave writes.
            Guide.IsTrialMode = false;
            SetProgress(true);

            Autosave();

            Assert.True(File.Exists(SaveFile));
            // Clears both the static values and Engine.GameData, so any true or nonzero value seen
            // after the title load must have come from the file.
            SetProgress(false);
            Engine.GameData = new GameData();

            PressOnTitle();

            foreach (FieldInfo field in typeof(GameData).GetFields())
            {
                object value = field.GetValue(Engine.GameData);
                // Each public GameData field must be true if bool, otherwise it is unboxed as int
                // and must be nonzero; a field of any other type would fail the cast.
                Assert.True(value is bool ? (bool)value : (int)value != 0, field.Name + " did not round-trip");
            }
            // Loading also copied the values back into StaticGameVariables, not only into
            // GameData.
            Assert.Equal(21, StaticGameVariables.NumOfRescuesTotal);
            Assert.Equal(6, StaticGameVariables.NumOfFlares);
            Assert.True(StaticGameVariables.TreasureExcessiveDeath);
            Assert.True(StaticGameVariables.CaveThroughDarknessComplete);
            Assert.True(StaticGameVariables.EndCreditsRolled);
        }

        [Fact]
        public void InTrialModeNeitherTheAutosaveNorTheCreditsWriteAnything()
        {
            GameplayScreen gameplay = StartGameplayWithSaveDevice();
            File.Delete(SaveFile);
            // Still in trial mode from the constructor.
            SetProgress(false);

            Autosave();
            gameplay.EndCredits(0.1f, "Happy");
            // The credits have run far enough to set their flags, yet no file appears.
            fixture.RunUntil(() => StaticGameVariables.FinalMissionComplete);
            fixture.RunFrames(2);

            Assert.False(File.Exists(SaveFile));
        }

        [Fact]
        public void EndCreditsSaveTheirFlagsThenReturnToTheMainMenu()
        {
            GameplayScreen gameplay = StartGameplayWithSaveDevice();
            File.Delete(SaveFile);
            Guide.IsTrialMode = false;
            SetProgress(false);

            gameplay.EndCredits(0.5f, "Sad");
            EndCreditsScreen credits = fixture.Screen<EndCreditsScreen>();
            Assert.NotNull(credits);
            // Five frames into the credits the flag is still false: the credits set it only later.
            fixture.RunFrames(5);
            Assert.False(StaticGameVariables.FinalMissionComplete);
            fixture.RunUntil(() => StaticGameVariables.FinalMissionComplete);

            GameData saved;
            using (FileStream stream = File.OpenRead(SaveFile))
                saved = (GameData)new XmlSerializer(typeof(GameData)).Deserialize(stream);
            Assert.True(saved.FinalMissionCompleteSaved);
            Assert.True(saved.UltimateRewardSaved);
            Assert.True(saved.EndCreditsRolledSaved);

            // Enter leaves the finished credits for the main menu, and the gameplay screen is
            // gone.
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.InputScreen is MainMenuScreen);
            Assert.Null(fixture.Screen<GameplayScreen>());
        }

        [Fact]
        public void MissionSelectGatesInOrderThenPlaysTheChosenMission()
        {
            PressOnTitle();
            // The first Enter moves past the Hero quote screen that the title opens; then Down and
            // Enter pick Mission Select, the second menu entry.
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.InputScreen is MainMenuScreen);
            fixture.Press(Keys.Down);
            fixture.Press(Keys.Enter);
            // Input is sent only after the screen is active.
            fixture.RunUntil(() => fixture.InputScreen is MissionSelectScreen && fixture.InputScreen.ScreenState == ScreenState.Active);

            // A save with everything done, credits rolled, in trial mode: the trial offer first.
            SetProgress(true);
            WriteSave(fixture, 21);
            // Even with everything complete and a save present, trial mode answers first.
            Assert.Contains("Trial Mode", SelectAndReadMessage());

            Guide.IsTrialMode = false;
            StaticGameVariables.EndCreditsRolled = false;
            // Out of trial mode, with the credits not rolled, the answer is the final Hero mission
            // message.
            Assert.Contains("final Hero mission", SelectAndReadMessage());

            StaticGameVariables.EndCreditsRolled = true;
            File.Delete(SaveFile);
            // With the credits rolled but no file on disk, the answer asks for a saved game.
            Assert.Contains("saved game", SelectAndReadMessage());

            // Past the gates: the second entry, CaveEntrance, complete in the save.
            WriteSave(fixture, 21);
            // Down moves the highlight from the first entry to the second, CaveEntrance.
            fixture.Press(Keys.Down);
            fixture.Press(Keys.Enter);
            // Past the gates no message box answers; the gameplay screen opens.
            fixture.RunUntil(() => fixture.Screen<GameplayScreen>() != null);
            Assert.Equal(MissionSelectScreen.SelectMissionEnum.CaveEntrance, MissionSelectScreen.selectMissionEnum);
            Assert.True(MissionSelectScreen.SelectMissionOption);

            // Out of the tent the first time, the chosen mission starts and MissionManager plays it.
            StaticGameStates.missionState = StaticGameStates.MissionState.StartUp;
            StaticGameStates.mapState = StaticGameStates.MapState.TentMap;
            GameplayScreen.ExitTent = true;
            // The player is put as if just woken in the tent with the exit allowed. The collision
            // rect sits at the tent's left edge; its top is the tent bottom minus
            // (PlayerRect.Height - 130), so with a 180-high frame it starts 50 above the bottom.
            Player.PlayerCollisionRect = new Microsoft.Xna.Framework.Rectangle(Terrain.tentInsideRect.Left,
                Terrain.tentInsideRect.Bottom - (Player.PlayerRect.Height - 130), 250, 10);
            fixture.RunFrames(1);
            Assert.Equal(StaticGameStates.MapState.MainMap, StaticGameStates.mapState);
            // Ten more frames let MissionManager switch to the chosen mission.
            fixture.RunFrames(10);
            Assert.Equal(StaticGameStates.MissionState.CaveEntrance, StaticGameStates.missionState);
            Assert.True(StaticGameVariables.FatherAndSonComplete);
        }

        /// <summary>
        /// Selects the highlighted mission, reads the message box that answers and closes it.
        /// </summary>
        string SelectAndReadMessage()
        {
            fixture.Press(Keys.Enter);
            // Selecting answers with a message box and does not start loading.
            MessageBoxScreen box = fixture.Screen<MessageBoxScreen>();
            Assert.NotNull(box);
            Assert.Null(fixture.Screen<LoadingScreen>());
            // The text is a private field, read by reflection before the box is closed.
            string message = (string)typeof(MessageBoxScreen).GetField("message", BindingFlags.Instance | BindingFlags.NonPublic)
                                                           .GetValue(box);
            fixture.RunUntil(() => box.ScreenState == ScreenState.Active);
            // Escape is pressed once the box is active; the loop then waits for it to leave.
            fixture.Press(Keys.Escape);
            fixture.RunUntil(() => fixture.Screen<MessageBoxScreen>() == null);
            return message;
        }
    }
}
