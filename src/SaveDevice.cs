using System;

namespace AcidRain
{
    /// <summary>
    /// Base of the save devices: gets a storage device through GetStorageDevice and
    /// saves and loads files in its container named storageContainerName.
    /// Declared only: it finds no device and every call fails (false) until
    /// issue 4, "Menus, screens and saved progress".
    /// </summary>
    public abstract class SaveDevice : ISaveDevice
    {
        #region Initialization

        /// <summary>
        /// Creates a new SaveDevice. Keeps nothing yet (issue 4).
        /// </summary>
        protected SaveDevice(string storageContainerName)
        {
        }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Gets the storage device; the callback is called once it is chosen.
        /// </summary>
        protected abstract void GetStorageDevice(AsyncCallback callback);

        #endregion

        #region ISaveDevice

        /// <summary>
        /// Saves a file. Fails until issue 4.
        /// </summary>
        public bool Save(string fileName, SaveAction saveAction)
        {
            return false;
        }

        /// <summary>
        /// Loads a file. Fails until issue 4.
        /// </summary>
        public bool Load(string fileName, LoadAction loadAction)
        {
            return false;
        }

        /// <summary>
        /// Tells if a file exists. No file until issue 4.
        /// </summary>
        public bool FileExists(string fileName)
        {
            return false;
        }

        /// <summary>
        /// Deletes a file. Fails until issue 4.
        /// </summary>
        public bool Delete(string fileName)
        {
            return false;
        }

        #endregion
    }
}
