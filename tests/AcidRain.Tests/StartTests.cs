/*
 * Starts the game from scratch and checks the opening: the title screen becomes active with the
 * window titled and the title theme cue playing. Enter then hands input to HeroDefinedScreen for
 * player one.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AcidRain.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture fixture;

        public StartTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void GameOpensOnTitleWithThemeAndSelectLeadsToHeroQuote()
        {
            fixture.Start();
            fixture.RunUntil(() => fixture.Screen<AcidRainTitleScreen>().ScreenState == ScreenState.Active);

            Assert.Equal("Acid Rain", fixture.Game.Window.Title);
            Assert.True(fixture.ScreenManager.TitleThemeCue.IsPlaying);

            fixture.Press(Keys.Enter);
            fixture.RunFrames(2);

            Assert.IsType<HeroDefinedScreen>(fixture.InputScreen);
            Assert.Equal(Microsoft.Xna.Framework.PlayerIndex.One, fixture.InputScreen.ControllingPlayer);
            // The title screen leaves over later frames, so the test waits for it rather than
            // checking at once.
            fixture.RunUntil(() => fixture.Screen<AcidRainTitleScreen>() == null);
        }
    }
}
