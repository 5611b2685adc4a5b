// Stand-in for EasyStorage's IAsyncSaveDevice (a save-game library for XNA's storage
// containers): only the members the game calls.
using System;
using System.IO;

namespace EasyStorage
{
    /// <summary>
    /// A place to save files, grouped in named containers, where saving runs in the background.
    /// </summary>
    public interface IAsyncSaveDevice
    {
        /// <summary>
        /// True when files can be saved and loaded.
        /// </summary>
        bool IsReady { get; }

        /// <summary>
        /// True while a save started with SaveAsync has not finished.
        /// </summary>
        bool IsBusy { get; }

        /// <summary>
        /// True if the container holds the file.
        /// </summary>
        bool FileExists(string containerName, string fileName);

        /// <summary>
        /// Saves a file in the background: saveAction writes its contents to the stream.
        /// </summary>
        void SaveAsync(string containerName, string fileName, Action<Stream> saveAction);

        /// <summary>
        /// Loads a file: loadAction reads its contents from the stream.
        /// </summary>
        void Load(string containerName, string fileName, Action<Stream> loadAction);
    }
}
