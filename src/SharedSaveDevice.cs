using System;
using Microsoft.Xna.Framework.GamerServices;

namespace AcidRain
{
    /// <summary>
    /// Storage device class for shared storage.
    /// </summary>
    public sealed class SharedSaveDevice : SaveDevice
    {
        /// <summary>
        /// Initializes a new instance of the SharedSaveDevice using the
        /// specified storage container name.
        /// </summary>
        public SharedSaveDevice(string storageContainerName)
            : base(storageContainerName)
        {
        }
        /// <summary>
        /// Shows the storage device selector.
        /// </summary>
        protected override void GetStorageDevice(AsyncCallback callback)
        {
            // Shows the storage device selector with no player index, so any player's choice of
            // device applies to the shared save.
            Guide.BeginShowStorageDeviceSelector(callback, null);
        }
    }
}
