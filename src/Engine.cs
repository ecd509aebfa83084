#region Using Statements
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace AcidRain
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    /// 
    public class Engine : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
       
        ScreenManager screenManager;

        public static GameData GameData = new GameData();
        public static string FileName = "GameData";
#if WINDOWS 
        public static ISaveDevice SaveDevice;
#endif
        public static Random Random = new Random();

        public static float RandomBetween(float min, float max)
        {
            return min + (float)Random.NextDouble() * (max - min);
        }
        void setScreenSizes()
        {
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.IsFullScreen = false;
            graphics.ApplyChanges();
#if WINDOWS
            Window.Title = "Acid Rain";
#endif
        }
        public Engine()
        {

            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            setScreenSizes();

            Components.Add(new GamerServicesComponent(this));
            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            //First Screen
            screenManager.AddScreen(new AcidRainTitleScreen(), null);
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }


        #region GameDataProfile LoadSave


        public static void SaveGameSerialize(StreamWriter writer)
        {
            SetSaveGameVariables();
            XmlSerializer Serial = new XmlSerializer(typeof(GameData));
            Serial.Serialize(writer.BaseStream, GameData);
        }

        public static void LoadGameSerialize(StreamReader reader)
        {
            XmlSerializer deserial = new XmlSerializer(typeof(GameData));
            GameData temp = deserial.Deserialize(reader.BaseStream) as GameData;
            if (temp != null)
            {
                GameData = temp;
                SetLoadGameVariables();
            }
        }
        #endregion

        #region Save Game Variables

        public static void SetSaveGameVariables()
        {
            //Save all game data variables
            GameData.NumOfRescuesTotalSaved = StaticGameVariables.NumOfRescuesTotal;
            GameData.NumOfFlaresSaved = StaticGameVariables.NumOfFlares;
            GameData.AllMissionsPlayedOnce = StaticGameVariables.AllMissionsPlayedOnce;

       ////   Treasures
            GameData.TreasureInjuredChildSaved = StaticGameVariables.TreasureInjuredChild;
            GameData.TreasureThroughDarknessSaved = StaticGameVariables.TreasureThroughDarkness;
            GameData.TreasureGroupSaveSaved = StaticGameVariables.TreasureGroupSave;
            GameData.TreasureHandShakeSaved = StaticGameVariables.TreasureHandShake;
            GameData.TreasureHeartSaved = StaticGameVariables.TreasureHeart;
            GameData.TreasureMedicalSaved = StaticGameVariables.TreasureMedical;
            GameData.TreasureExcessiveDeathSaved = StaticGameVariables.TreasureExcessiveDeath;
            GameData.UltimateRewardSaved = StaticGameVariables.UltimateReward;

       ////   Missions 
            //// Tutorial
            GameData.TutorialCompleteSaved = StaticGameVariables.TutorialComplete;

            //// Hills
            GameData.FatherAndSonCompleteSaved = StaticGameVariables.FatherAndSonComplete;

            //// Cave
            GameData.CaveEntranceCompleteSaved = StaticGameVariables.CaveEntranceComplete;
            GameData.InjuredChildCompleteSaved = StaticGameVariables.InjuredChildComplete;
            GameData.CaveDeeperStillCompleteSaved = StaticGameVariables.CaveDeeperStillComplete;

            //// Village
            GameData.MotherAndScoutsCompleteSaved = StaticGameVariables.MotherAndScoutsComplete;

            //// Township
            GameData.InjuredManCompleteSaved = StaticGameVariables.InjuredManComplete;
            GameData.GroupSaveCompleteSaved = StaticGameVariables.GroupSaveComplete;
            GameData.CaveDeepEchoesCompleteSaved = StaticGameVariables.CaveDeepEchoesComplete;

            //// Scientific
            GameData.SpreadOutCompleteSaved = StaticGameVariables.SpreadOutComplete;

            //// EnemyNest
            GameData.MultipleInjuriesCompleteSaved = StaticGameVariables.MultipleInjuriesComplete;

            //// CoastGuard
            GameData.SingleManCompleteSaved = StaticGameVariables.SingleManComplete;
            GameData.CaveThroughDarknessCompleteSaved = StaticGameVariables.CaveThroughDarknessComplete;

            //// End Game
            GameData.EndCreditsRolledSaved = StaticGameVariables.EndCreditsRolled;
            GameData.FinalMissionCompleteSaved = StaticGameVariables.FinalMissionComplete;
        }

        #endregion

         #region Load Game Variables

        public static void SetLoadGameVariables()
        {
            //Load all game data variables
            StaticGameVariables.NumOfRescuesTotal = GameData.NumOfRescuesTotalSaved;
            StaticGameVariables.NumOfFlares = GameData.NumOfFlaresSaved;
            StaticGameVariables.AllMissionsPlayedOnce = GameData.AllMissionsPlayedOnce;

            StaticGameVariables.numOfCellRectCollisions = 1;
            StaticGameVariables.HeliPlayerDialog1 = false;
            GameplayScreen.ExitTent = true;
       ////   Treasures
            StaticGameVariables.TreasureInjuredChild = GameData.TreasureInjuredChildSaved;
            StaticGameVariables.TreasureThroughDarkness = GameData.TreasureThroughDarknessSaved;
            StaticGameVariables.TreasureGroupSave = GameData.TreasureGroupSaveSaved;
            StaticGameVariables.TreasureHandShake = GameData.TreasureHandShakeSaved;
            StaticGameVariables.TreasureHeart = GameData.TreasureHeartSaved;
            StaticGameVariables.TreasureMedical = GameData.TreasureMedicalSaved;
            StaticGameVariables.TreasureExcessiveDeath = GameData.TreasureExcessiveDeathSaved;
            StaticGameVariables.UltimateReward = GameData.UltimateRewardSaved;

       ////   Missions 
            //// Tutorial
            StaticGameVariables.TutorialComplete = GameData.TutorialCompleteSaved;

            //// Hills
            StaticGameVariables.FatherAndSonComplete = GameData.FatherAndSonCompleteSaved;

            //// Cave
            StaticGameVariables.CaveEntranceComplete = GameData.CaveEntranceCompleteSaved;
            StaticGameVariables.InjuredChildComplete = GameData.InjuredChildCompleteSaved;
            StaticGameVariables.CaveDeeperStillComplete = GameData.CaveDeeperStillCompleteSaved;

            //// Village
            StaticGameVariables.MotherAndScoutsComplete = GameData.MotherAndScoutsCompleteSaved;

            //// Township
            StaticGameVariables.InjuredManComplete = GameData.InjuredManCompleteSaved;
            StaticGameVariables.GroupSaveComplete = GameData.GroupSaveCompleteSaved;
            StaticGameVariables.CaveDeepEchoesComplete = GameData.CaveDeepEchoesCompleteSaved;

            //// Scientific
            StaticGameVariables.SpreadOutComplete = GameData.SpreadOutCompleteSaved;

            //// EnemyNest
            StaticGameVariables.MultipleInjuriesComplete = GameData.MultipleInjuriesCompleteSaved;

            //// CoastGuard
            StaticGameVariables.SingleManComplete = GameData.SingleManCompleteSaved;
            StaticGameVariables.CaveThroughDarknessComplete = GameData.CaveThroughDarknessCompleteSaved;

            //// End Game
            StaticGameVariables.EndCreditsRolled = GameData.EndCreditsRolledSaved;
            StaticGameVariables.FinalMissionComplete = GameData.FinalMissionCompleteSaved;

        }

        #endregion
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(new Color(48, 62, 82));
            base.Draw(gameTime);
        }

        static class Program
        {
            static void Main()
            {
                using (Engine game = new Engine())
                {
                    game.Run();
                }
            }
        }
    }
}
