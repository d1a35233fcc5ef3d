// Stand-in for Microsoft.Xna.Framework.Storage (the Xbox storage devices, not served by any
// registry): one local device, a folder under the user's local application data (or the folder
// named by the GAME_SAVE_DIR environment variable); each container is a real sub-folder of it.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        internal static readonly StorageDevice Local = new StorageDevice();

        StorageDevice()
        {
        }

        // Read on every use, so a test can point it elsewhere before the game saves.
        internal static string RootPath
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrWhiteSpace(root))
                {
                    string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    root = Path.Combine(appData.Length > 0 ? appData : AppContext.BaseDirectory, "XnaSavedGames");
                }
                return Path.GetFullPath(root);
            }
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public long FreeSpace
        {
            get
            {
                string root = RootPath;
                Directory.CreateDirectory(root);
                return new DriveInfo(root).AvailableFreeSpace;
            }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string path = Path.Combine(RootPath, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(this, path);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(StorageDevice device, string path)
        {
            StorageDevice = device;
            Path = path;
        }

        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        public string Path { get; private set; }
        public StorageDevice StorageDevice { get; private set; }
        // Nothing is held open: files are written as the game writes them.
        public void Dispose()
        {
        }
    }
}
