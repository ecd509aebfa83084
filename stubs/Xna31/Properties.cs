// Lets the game's tests set the trial state, as only a test may.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("AcidRain.Tests")]
