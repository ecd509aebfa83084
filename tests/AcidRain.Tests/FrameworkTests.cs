/*
 * Tests the basics the game is built on, run against the fixture's one shared Engine: keyboard
 * edge detection and which player pressed, how the ScreenManager moves screens through their
 * states as popups and covering screens come and go, how AnimatedTexture counts its frames down
 * and wraps, and that each AudioManager volume setter changes only its own category. Tests that
 * need the running game call fixture.Start first, while the input test builds an InputState alone.
 * The audio engine and its categories are reached through private fields by reflection.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AcidRain.Tests
{
    /// <summary>
    /// The rules the start rests on: input edges and players, screen transitions, animation stepping, audio categories.
    /// </summary>
    [Collection("Game")]
    public class FrameworkTests
    {
        /// <summary>
        /// Shared by every test in the Game collection, so the same Engine carries over and each
        /// test restarts it through Start.
        /// </summary>
        readonly GameFixture fixture;

        public FrameworkTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// A bare screen whose 0.1 s fades finish in a few frames; the popup flag decides whether
        /// it hides the screens below it.
        /// </summary>
        class TestScreen : GameScreen
        {
            public TestScreen(bool popup)
            {
                IsPopup = popup;
                TransitionOnTime = TransitionOffTime = TimeSpan.FromSeconds(0.1);
            }
        }

        [Fact]
        public void KeyPressCountsOnlyOnTheFrameItGoesDownAndNamesThePlayer()
        {
            InputState input = new InputState();
            // Index 2 is PlayerIndex.Three, and its last state has no keys down, so Enter counts
            // as newly pressed for that player alone.
            input.CurrentKeyboardStates[2] = new KeyboardState(Keys.Enter);
            PlayerIndex who;

            // A null player accepts a press from any player and reports in who which one it was.
            Assert.True(input.IsMenuSelect(null, out who));
            Assert.Equal(PlayerIndex.Three, who);
            // Asking for player One looks only at the first keyboard, where nothing is down.
            Assert.False(input.IsNewKeyPress(Keys.Enter, PlayerIndex.One, out who));

            // Held from the last frame: no longer new.
            input.LastKeyboardStates[2] = input.CurrentKeyboardStates[2];
            // Even with any player accepted, nothing counts, because no keyboard went from up to
            // down.
            Assert.False(input.IsNewKeyPress(Keys.Enter, null, out who));
        }

        [Fact]
        public void ScreenFadesOnIsHiddenWhenCoveredAndExitRemovesIt()
        {
            fixture.Start();
            TestScreen below = new TestScreen(false);
            fixture.ScreenManager.AddScreen(below, null);
            fixture.RunUntil(() => below.ScreenState == ScreenState.Active);
            // A screen that has fully transitioned on reports the full alpha of 255.
            Assert.Equal(255, below.TransitionAlpha);

            TestScreen popup = new TestScreen(true);
            fixture.ScreenManager.AddScreen(popup, null);
            fixture.RunUntil(() => popup.ScreenState == ScreenState.Active);
            // A popup leaves the screen below it Active but takes its input, so IsActive is false.
            Assert.Equal(ScreenState.Active, below.ScreenState);
            Assert.False(below.IsActive);

            TestScreen cover = new TestScreen(false);
            fixture.ScreenManager.AddScreen(cover, null);
            // A non-popup on top pushes the covered screen to Hidden.
            fixture.RunUntil(() => below.ScreenState == ScreenState.Hidden);

            cover.ExitScreen();
            popup.ExitScreen();
            // ExitScreen only starts the fade off; the screen stays in the list until it ends.
            Assert.Contains(cover, fixture.Screens);
            fixture.RunUntil(() => Array.IndexOf(fixture.Screens, cover) < 0 && Array.IndexOf(fixture.Screens, popup) < 0);
            // With both gone, the bottom screen is topmost again and gets back both Active and the
            // input.
            fixture.RunUntil(() => below.ScreenState == ScreenState.Active && below.IsActive);
        }

        [Fact]
        public void AnimationStepsOneFrameAtATimeWrapsAndHoldsWhilePaused()
        {
            fixture.Start();
            AnimatedTexture anime = new AnimatedTexture(Vector2.Zero, 0f, 1f);
            anime.Load(fixture.Game.Content, "Cinematics/PlayerTrackingCine", 3, 10, 103, 269);
            anime.Play();
            // The countdown starts at 3, the frame count given to Load.
            Assert.Equal(3, anime.FrameCountDown);

            // 0.25 s is more than one 0.11 s step, yet the count drops by just one.
            anime.UpdateFrame(0.25f);
            Assert.Equal(2, anime.FrameCountDown);
            anime.UpdateFrame(0.11f);
            Assert.Equal(1, anime.FrameCountDown);
            anime.UpdateFrame(0.11f);
            // From 1 the next step wraps to 3 instead of reaching 0.
            Assert.Equal(3, anime.FrameCountDown);

            anime.Pause();
            anime.UpdateFrame(0.11f);
            // While paused, elapsed time leaves the frame where it is.
            Assert.Equal(3, anime.FrameCountDown);
            anime.Play();
            anime.UpdateFrame(0.11f);
            anime.Reset();
            // Reset brings the countdown back to 3 after a step has moved it.
            Assert.Equal(3, anime.FrameCountDown);
        }

        [Fact]
        public void MusicVolumeSetsOnlyTheMusicCategory()
        {
            fixture.Start();
            AudioManager audio = (AudioManager)fixture.Game.Services.GetService(typeof(AudioManager));
            AudioEngine engine = (AudioEngine)typeof(AudioManager)
                .GetField("audioEngine", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(audio);

            // Recorded first so the test can show the setters leave this category alone.
            float acidRain = CategoryVolume(engine, "AcidRain");
            audio.musicVolume(0.25f);
            audio.ChasingPlayerVol(0.5f);

            Assert.Equal(0.25f, CategoryVolume(engine, "Music"));
            Assert.Equal(0.5f, CategoryVolume(engine, "ChasingPlayer"));
            Assert.Equal(acidRain, CategoryVolume(engine, "AcidRain"));
            // Full volume is put back because the audio engine lives on into later tests.
            audio.musicVolume(1f);
            audio.ChasingPlayerVol(1f);
        }

        /// <summary>
        /// Reads the category's private _volume array and returns its first element, which these
        /// tests compare with the volume they set.
        /// </summary>
        static float CategoryVolume(AudioEngine engine, string name)
        {
            object category = engine.GetCategory(name);
            float[] volume = (float[])category.GetType()
                .GetField("_volume", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(category);
            return volume[0];
        }
    }
}
