using Microsoft.Xna.Framework;

namespace AcidRain
{
    /// <summary>
    /// A subset of IGameComponent representing classes that can show messagebox-style
    /// dialog boxes. This allows code that wants to show messages to avoid direct
    /// dependency on which particular components and services are loaded.
    /// </summary>
    internal interface IMessageDisplay : IDrawable, IUpdateable
    {
        /// <summary>
        /// Callers may pass any number of extra values, including none.
        /// </summary>
        void ShowMessage(string message, params object[] parameters);
    }
}
