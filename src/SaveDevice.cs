using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace AcidRain
{
    /// <summary>
    /// Base of the save devices: a game component that gets its storage device through
    /// GetStorageDevice and saves and loads files in its container named
    /// storageContainerName, handing the save and load delegates a stream on the file.
    /// Every call answers false when there is no device or anything fails.
    /// PromptForDevice asks for a device at the next update. When the player cancels the
    /// selector, or the device goes away, the response set for that case says what
    /// follows (SaveDeviceEventResponse): nothing, a prompt (the event is raised, and its
    /// handler in the game may turn the new selector down), or the selector again at once.
    /// </summary>
    public abstract class SaveDevice : IGameComponent, IUpdateable, ISaveDevice
    {
        #region Fields

        string storageContainerName;
        StorageDevice storageDevice;
        SaveDevicePromptState promptState = SaveDevicePromptState.None;

        bool enabled = true;
        int updateOrder;

        #endregion

        #region Properties

        /// <summary>
        /// True once a device is chosen and connected: saving and loading can go ahead.
        /// </summary>
        public bool IsReady
        {
            get { return storageDevice != null && storageDevice.IsConnected; }
        }

        /// <summary>
        /// What follows when the player cancels the device selector.
        /// </summary>
        public SaveDeviceEventResponse DeviceSelectorCanceledResponse { get; set; }

        /// <summary>
        /// What follows when the chosen device goes away.
        /// </summary>
        public SaveDeviceEventResponse DeviceDisconnectedResponse { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    if (EnabledChanged != null)
                        EnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        public int UpdateOrder
        {
            get { return updateOrder; }
            set
            {
                if (updateOrder != value)
                {
                    updateOrder = value;
                    if (UpdateOrderChanged != null)
                        UpdateOrderChanged(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a device has been chosen.
        /// </summary>
        public event EventHandler DeviceSelected;

        /// <summary>
        /// Raised when the player cancelled the selector and the response is a prompt or
        /// a forced reselection. ShowDeviceSelector says whether the selector comes back;
        /// a handler in the game may clear it.
        /// </summary>
        public event EventHandler<SaveDevicePromptEventArgs> DeviceSelectorCanceled;

        /// <summary>
        /// Raised when the chosen device went away and the response is a prompt or a
        /// forced reselection, as DeviceSelectorCanceled.
        /// </summary>
        public event EventHandler<SaveDevicePromptEventArgs> DeviceDisconnected;

        public event EventHandler<EventArgs> EnabledChanged;
        public event EventHandler<EventArgs> UpdateOrderChanged;

        #endregion

        #region Initialization

        /// <summary>
        /// Creates a new SaveDevice whose files live in the container of that name. Both
        /// responses start as Prompt.
        /// </summary>
        protected SaveDevice(string storageContainerName)
        {
            this.storageContainerName = storageContainerName;

            DeviceSelectorCanceledResponse = SaveDeviceEventResponse.Prompt;
            DeviceDisconnectedResponse = SaveDeviceEventResponse.Prompt;
        }


        /// <summary>
        /// Nothing to set up: the device is asked for by PromptForDevice.
        /// </summary>
        public void Initialize()
        {
        }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Gets the storage device; the callback is called once it is chosen.
        /// </summary>
        protected abstract void GetStorageDevice(AsyncCallback callback);

        #endregion

        #region Public Methods

        /// <summary>
        /// Asks for a storage device: the selector is shown at the next update. A request
        /// while another is pending changes nothing.
        /// </summary>
        public void PromptForDevice()
        {
            if (promptState == SaveDevicePromptState.None)
                promptState = SaveDevicePromptState.ShowSelector;
        }


        /// <summary>
        /// Watches the device and runs the prompt states.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // A device that went away: forget it and follow the response.
            if (storageDevice != null && !storageDevice.IsConnected)
            {
                storageDevice = null;
                promptState = NextState(DeviceDisconnectedResponse,
                                        SaveDevicePromptState.PromptForDisconnected,
                                        SaveDevicePromptState.ForceDisconnectedReselection);
            }

            switch (promptState)
            {
                case SaveDevicePromptState.ShowSelector:
                    promptState = SaveDevicePromptState.None;
                    GetStorageDevice(StorageDeviceSelectorCallback);
                    break;

                case SaveDevicePromptState.PromptForCanceled:
                    promptState = RaisePrompt(DeviceSelectorCanceled, true);
                    break;

                case SaveDevicePromptState.ForceCanceledReselection:
                    promptState = RaisePrompt(DeviceSelectorCanceled, false);
                    break;

                case SaveDevicePromptState.PromptForDisconnected:
                    promptState = RaisePrompt(DeviceDisconnected, true);
                    break;

                case SaveDevicePromptState.ForceDisconnectedReselection:
                    promptState = RaisePrompt(DeviceDisconnected, false);
                    break;
            }
        }

        #endregion

        #region ISaveDevice

        /// <summary>
        /// Saves a file: saveAction writes it through a writer on a new file in the
        /// container. False without a device or on any failure.
        /// </summary>
        public bool Save(string fileName, SaveAction saveAction)
        {
            if (!IsReady)
                return false;

            try
            {
                using (StorageContainer container = storageDevice.OpenContainer(storageContainerName))
                using (FileStream stream = File.Create(Path.Combine(container.Path, fileName)))
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    saveAction(writer);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Loads a file: loadAction reads it through a reader on the file in the
        /// container. False without a device or the file, or on any failure.
        /// </summary>
        public bool Load(string fileName, LoadAction loadAction)
        {
            if (!IsReady)
                return false;

            try
            {
                using (StorageContainer container = storageDevice.OpenContainer(storageContainerName))
                {
                    string path = Path.Combine(container.Path, fileName);

                    if (!File.Exists(path))
                        return false;

                    using (FileStream stream = File.OpenRead(path))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        loadAction(reader);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Tells if the file is in the container. False without a device.
        /// </summary>
        public bool FileExists(string fileName)
        {
            if (!IsReady)
                return false;

            try
            {
                using (StorageContainer container = storageDevice.OpenContainer(storageContainerName))
                {
                    return File.Exists(Path.Combine(container.Path, fileName));
                }
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Deletes the file from the container. False without a device, when the file is
        /// not there, or on any failure.
        /// </summary>
        public bool Delete(string fileName)
        {
            if (!IsReady)
                return false;

            try
            {
                using (StorageContainer container = storageDevice.OpenContainer(storageContainerName))
                {
                    string path = Path.Combine(container.Path, fileName);

                    if (!File.Exists(path))
                        return false;

                    File.Delete(path);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The selector is done: keep the device, or follow the cancel response when the
        /// player chose none.
        /// </summary>
        void StorageDeviceSelectorCallback(IAsyncResult result)
        {
            storageDevice = Guide.EndShowStorageDeviceSelector(result);

            if (IsReady)
            {
                if (DeviceSelected != null)
                    DeviceSelected(this, EventArgs.Empty);
            }
            else
            {
                storageDevice = null;
                promptState = NextState(DeviceSelectorCanceledResponse,
                                        SaveDevicePromptState.PromptForCanceled,
                                        SaveDevicePromptState.ForceCanceledReselection);
            }
        }


        /// <summary>
        /// The state a response leads to: none, the prompt, or the forced reselection.
        /// </summary>
        static SaveDevicePromptState NextState(SaveDeviceEventResponse response,
                                               SaveDevicePromptState prompt,
                                               SaveDevicePromptState force)
        {
            switch (response)
            {
                case SaveDeviceEventResponse.Prompt:
                    return prompt;
                case SaveDeviceEventResponse.Force:
                    return force;
                default:
                    return SaveDevicePromptState.None;
            }
        }


        /// <summary>
        /// Tells the game through the event that the selector comes back. A prompt lets
        /// the handler turn it down; a forced reselection does not.
        /// </summary>
        SaveDevicePromptState RaisePrompt(EventHandler<SaveDevicePromptEventArgs> handler, bool handlerMayDecline)
        {
            SaveDevicePromptEventArgs args = new SaveDevicePromptEventArgs();
            args.ShowDeviceSelector = true;

            if (handler != null)
                handler(this, args);

            if (args.ShowDeviceSelector || !handlerMayDecline)
                return SaveDevicePromptState.ShowSelector;

            return SaveDevicePromptState.None;
        }

        #endregion
    }
}
