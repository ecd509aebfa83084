using System;

namespace AcidRain
{
    /// <summary>
    /// Enum describes the screen transition state.
    /// </summary>
    public enum ScreenState
    {
        /// <summary>
        /// Members have no explicit values, so they are 0 to 3 in declaration order; reordering
        /// them changes their numeric values.
        /// </summary>
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    /// <summary>
    /// Enum describes the result of a device change event.
    ///  
    /// Reasons for reselecting include a storage device is removed
    /// or when a storage device is required.
    ///  
    /// Prompting is used when UI feedback is needed and for
    /// removed storage devices.  If no device is selected and one is 
    /// required then prompting should be used.  If the device was
    /// disconnected then prompting is suggested because the player
    /// had selected it in the past.
    ///  
    /// Forcing should be used when we need to shutdown or remove 
    /// using a device without prompting.  This can only be determined
    /// by the game and is not decided here.
    /// </summary>
    public enum SaveDeviceEventResponse
    {
        /// <summary>
        /// Do nothing if possible.
        /// </summary>
        Nothing,

        /// <summary>
        /// Indicates that the user needs to be prompted with UI.
        /// </summary>
        Prompt,

        /// <summary>
        /// Sets the device, possibly forcing a shutdown or similar.
        /// </summary>
        Force
    }

    /// <summary>
    /// An internal enum used for managing the state of the promp state machine.
    /// </summary>
    enum SaveDevicePromptState
    {
        /// <summary>
        /// Not marked public, so this enum is internal to the assembly. None is 0, the default, so
        /// an unset field of this type means no prompt is pending.
        /// </summary>
        None,
        ShowSelector,
        PromptForCanceled,
        ForceCanceledReselection,
        PromptForDisconnected,
        ForceDisconnectedReselection
    }
}
