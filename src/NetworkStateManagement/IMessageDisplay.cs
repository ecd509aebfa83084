using Microsoft.Xna.Framework;

namespace NetworkStateManagement
{
    /// <summary>
    /// A subset of IGameComponent representing classes that can show messagebox-style
    /// dialog boxes. This allows code that wants to show messages to avoid direct
    /// dependency on which particular components and services are loaded.
    /// </summary>
    internal interface IMessageDisplay : IDrawable, IUpdateable
    {
        /// <summary>
        /// Same shape as AcidRain.IMessageDisplay, but a distinct type; the two are not
        /// interchangeable.
        /// </summary>
        void ShowMessage(string message, params object[] parameters);
    }
}
