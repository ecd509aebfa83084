using System.IO;

namespace AcidRain
{
    /// <summary>
    /// A delegate for the ISaveDevice to call when it is ready to load from a stream.
    /// </summary>
    public delegate void LoadAction(StreamReader reader);

    /// <summary>
    /// A delegate for the ISaveDevice to call when it is ready to save to a stream.
    /// </summary>
    public delegate void SaveAction(StreamWriter writer);

    /// <summary>
    /// An interface describing a device that stores itself on a StorageContainer
    /// and can load and save through streams.
    /// </summary>
    public interface ISaveDevice
    {
        /// <summary>
        /// Asks a save device to save itself.
        /// </summary>
        /// <param name="fileName">The file name for the save.</param>
        /// <param name="saveAction">A function to call when the save device is ready to save to a stream.</param>
        /// <returns>True if the device saved or false on any failure.</returns>
        bool Save(string fileName, SaveAction saveAction);

        /// <summary>
        /// Asks a save device to load itself.
        /// </summary>
        /// <param name="fileName">The file name for the load.</param>
        /// <param name="loadAction">A function to call when the save device is ready to load from a stream.</param>
        /// <returns>True if the device loaded or false on any failure.</returns>
        bool Load(string fileName, LoadAction loadAction);

        /// <summary>
        /// Queries if a file exists within the save device.
        /// </summary>
        /// <param name="fileName">The file name for the file to query.</param>
        /// <returns>True if the file exists or false if it does not.</returns>
        bool FileExists(string fileName);

        /// <summary>
        /// Delete a file from the container.
        /// </summary>
        /// <param name="fileName">The file name for the file to delete.</param>
        /// <returns>True if the file was deleted or false if it does not exist.</returns>
        bool Delete(string fileName);
    }
}
