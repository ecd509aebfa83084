// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage, which MonoGame lacks. One local device; a
// container is a real folder named after it under a base folder: the user's data folder, or the
// folder the environment variable XNA_STORAGE_ROOT names (tests point it at a temporary folder).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The local storage device.
    /// </summary>
    public sealed class StorageDevice
    {
        /// <summary>
        /// The folder that holds every container.
        /// </summary>
        public static string BaseFolder
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(
                        Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "AcidRain");
                return root;
            }
        }

        /// <summary>
        /// A local disk stays connected.
        /// </summary>
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// Opens (creating if needed) the container of that name.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(this, Path.Combine(BaseFolder, titleName));
        }
    }

    /// <summary>
    /// A folder on the storage device, open until disposed.
    /// </summary>
    public sealed class StorageContainer : IDisposable
    {
        internal StorageContainer(StorageDevice device, string path)
        {
            StorageDevice = device;
            Path = path;
            Directory.CreateDirectory(path);
        }

        public StorageDevice StorageDevice { get; private set; }

        /// <summary>
        /// The folder's full path; files are opened with System.IO under it.
        /// </summary>
        public string Path { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
