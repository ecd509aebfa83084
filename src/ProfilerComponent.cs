using Microsoft.Xna.Framework;
using System.Diagnostics;

namespace AcidRain
{
    /// <summary>
    /// This is a game component that prints profiler results every
    /// 5 seconds.
    /// </summary>
    class ProfilerComponent : GameComponent
    {
        /// <summary>
        /// Seconds accumulated since results were last printed. It is reset to zero after each
        /// print.
        /// </summary>
        double totalTime;

        /// <summary>
        /// Creates a new ProfilerComponent.
        /// </summary>
        /// <param name="game">The Game the component should be associated with.</param>
        public ProfilerComponent(Game game)
            : base(game)
        {
        }


        /// <summary>
        /// Runs once per frame to update the component.
        /// </summary>
        /// <param name="gameTime">Time elapsed since the last update.</param>
        public override void Update(GameTime gameTime)
        {
            // Count the time that has elapsed since the last call to Update
            // see the MSDN documentation about Game and Component.
            totalTime += gameTime.ElapsedGameTime.TotalSeconds;

            // Every 5 seconds, print results of all profilers.
            if (totalTime >= 5.0)
            {
                // The real elapsed span is passed, not a fixed 5, because the last frame can
                // overshoot, for example to 5.02 seconds.
                foreach (Profiler profiler in Profiler.AllProfilers)
                    profiler.Print(totalTime);

                // A blank trace line separates each batch of profiler output.
                Trace.WriteLine(string.Empty);
                totalTime = 0.0;
            }
        }
    }
}
