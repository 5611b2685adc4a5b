// Stand-in for EasyStorage's save devices, which on the Xbox save into storage containers:
// this one keeps each container as a folder, and each file as a real file in it, under a
// folder of the user's.
using System;
using System.IO;
using System.Threading.Tasks;

namespace EasyStorage
{
    /// <summary>
    /// A save device that keeps containers as folders under one root folder. Saves run one after
    /// another on a background task; loads and lookups wait for them first, so they see the data.
    /// </summary>
    public class FolderSaveDevice : IAsyncSaveDevice
    {
        private readonly string m_RootFolder;
        private readonly object m_Lock = new object();
        private Task m_Saving = Task.CompletedTask;

        /// <summary>
        /// Saves under the user's local application data folder, in DotDash.
        /// </summary>
        public FolderSaveDevice()
            : this(DefaultRootFolder())
        {
        }

        /// <summary>
        /// Saves under rootFolder, which is created if missing.
        /// </summary>
        public FolderSaveDevice(string rootFolder)
        {
            m_RootFolder = Path.GetFullPath(rootFolder);
            try
            {
                Directory.CreateDirectory(m_RootFolder);
            }
            catch (Exception e)
            {
                // IsReady stays false and the game saves nothing.
                WriteLine("save device: cannot use " + m_RootFolder + ": " + e.Message);
            }
        }

        /// <summary>
        /// True once the root folder exists.
        /// </summary>
        public bool IsReady
        {
            get { return Directory.Exists(m_RootFolder); }
        }

        /// <summary>
        /// True while a save has not finished.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                lock (m_Lock)
                {
                    return !m_Saving.IsCompleted;
                }
            }
        }

        public bool FileExists(string containerName, string fileName)
        {
            string path = FilePath(containerName, fileName);
            WaitForSaves();
            return File.Exists(path);
        }

        /// <summary>
        /// Queues the save and returns at once. saveAction runs on a background task and writes to
        /// a temporary file, which replaces the file only when saveAction has finished; if it throws,
        /// the old file stays and the error is written to the console.
        /// </summary>
        public void SaveAsync(string containerName, string fileName, Action<Stream> saveAction)
        {
            string path = FilePath(containerName, fileName);
            lock (m_Lock)
            {
                m_Saving = m_Saving.ContinueWith(delegate { Save(path, saveAction); }, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// Waits for pending saves, then opens the file and runs loadAction on this thread.
        /// Throws FileNotFoundException if the file is missing.
        /// </summary>
        public void Load(string containerName, string fileName, Action<Stream> loadAction)
        {
            string path = FilePath(containerName, fileName);
            WaitForSaves();
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                loadAction(stream);
            }
        }

        private static string DefaultRootFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DotDash");
        }

        private string FilePath(string containerName, string fileName)
        {
            return Path.Combine(m_RootFolder, containerName, fileName);
        }

        private void WaitForSaves()
        {
            Task saving;
            lock (m_Lock)
            {
                saving = m_Saving;
            }
            saving.Wait();
        }

        private static void Save(string path, Action<Stream> saveAction)
        {
            string temporary = path + ".tmp";
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = new FileStream(temporary, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    saveAction(stream);
                }
                File.Move(temporary, path, true);
            }
            catch (Exception e)
            {
                WriteLine("save device: could not save " + path + ": " + e.Message);
                try
                {
                    File.Delete(temporary);
                }
                catch
                {
                }
            }
        }

        private static void WriteLine(string text)
        {
            Console.WriteLine(text);
            Console.Out.Flush();
        }
    }
}
