using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace AcidRain
{
    /// <summary>
    /// Plays the game's XACT cues. It loads the audio engine, wave bank and sound bank that the build
    /// writes beside the content (AcidRain.xgs, AcidRain.xwb, AcidRain.xsb), sets the volume of the
    /// categories the game fades, and updates the audio engine once a frame.
    /// </summary>
    public class AudioManager : GameComponent
    {
        #region Fields

        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;

        /// <summary>
        /// The menu and title themes.
        /// </summary>
        AudioCategory musicCategory;

        /// <summary>
        /// Every cue that has no category of its own.
        /// </summary>
        AudioCategory defaultCategory;

        AudioCategory acidRainCategory;
        AudioCategory chasingPlayerCategory;

        #endregion

        #region Initialization

        /// <summary>
        /// Loads the XACT files from the content folder, so cues can be fetched as soon as this
        /// returns. The content root must be relative: MonoGame opens the files through TitleContainer.
        /// </summary>
        /// <param name="game">The game the component belongs to.</param>
        /// <param name="content">The content manager whose RootDirectory holds the XACT files.</param>
        public AudioManager(Game game, ContentManager content)
            : base(game)
        {
            string root = content.RootDirectory;
            audioEngine = new AudioEngine(Path.Combine(root, "AcidRain.xgs"));
            waveBank = new WaveBank(audioEngine, Path.Combine(root, "AcidRain.xwb"));
            soundBank = new SoundBank(audioEngine, Path.Combine(root, "AcidRain.xsb"));

            musicCategory = audioEngine.GetCategory("Music");
            defaultCategory = audioEngine.GetCategory("Default");
            acidRainCategory = audioEngine.GetCategory("AcidRain");
            chasingPlayerCategory = audioEngine.GetCategory("ChasingPlayer");
        }

        #endregion

        #region Cues

        /// <summary>
        /// Plays a cue once and lets it go: the caller keeps no handle to stop it.
        /// </summary>
        /// <param name="cueName">The cue's name in the sound bank (case-sensitive).</param>
        public void PlaySound(string cueName)
        {
            soundBank.PlayCue(cueName);
        }

        /// <summary>
        /// Returns a new prepared cue. The caller plays, pauses, resumes and stops it, and disposes it
        /// once stopped.
        /// </summary>
        /// <param name="cueName">The cue's name in the sound bank (case-sensitive).</param>
        public Cue GetCue(string cueName)
        {
            return soundBank.GetCue(cueName);
        }

        #endregion

        #region Volume

        /// <summary>
        /// Sets the volume of the "Music" category (0 silent, 1 full).
        /// </summary>
        public void musicVolume(float volume)
        {
            musicCategory.SetVolume(volume);
        }

        /// <summary>
        /// Sets the volume of the "Default" category, which holds the sound effects (0 silent, 1 full).
        /// </summary>
        public void Volume(float volume)
        {
            defaultCategory.SetVolume(volume);
        }

        /// <summary>
        /// Sets the volume of the "AcidRain" category, the acid rain splashes (0 silent, 1 full).
        /// </summary>
        public void AcidRainVolume(float volume)
        {
            acidRainCategory.SetVolume(volume);
        }

        /// <summary>
        /// Sets the volume of the "ChasingPlayer" category, the theme that plays while an actor follows
        /// the player (0 silent, 1 full).
        /// </summary>
        public void ChasingPlayerVol(float volume)
        {
            chasingPlayerCategory.SetVolume(volume);
        }

        #endregion

        #region Update

        /// <summary>
        /// Updates the audio engine. It must run every frame: a cue only reports IsStopped after an
        /// update has seen its sound end.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            audioEngine.Update();

            base.Update(gameTime);
        }

        #endregion
    }
}
