// Stand-in for the EasyStorage library, which no registry serves: a save device with only the
// members that the game calls. Each container is a folder under the root folder that the game
// gives it, and each file a real file in that folder.
using System;
using System.IO;

namespace EasyStorage
{
    public class SaveDevice
    {
        private readonly string rootFolder;

        public SaveDevice(string rootFolder)
        {
            this.rootFolder = rootFolder;
            Directory.CreateDirectory(rootFolder);
        }

        /// <summary>
        /// True while the root folder is there to save in.
        /// </summary>
        public bool IsReady
        {
            get { return Directory.Exists(rootFolder); }
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(GetPath(containerName, fileName));
        }

        /// <summary>
        /// Opens the file and hands its stream to the action to read.
        /// </summary>
        public void Load(string containerName, string fileName, Action<Stream> loadAction)
        {
            using (Stream stream = File.OpenRead(GetPath(containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        /// <summary>
        /// Creates or replaces the file and hands its stream to the action to write. The files
        /// are small, so the write is done before the call returns.
        /// </summary>
        public void SaveAsync(string containerName, string fileName, Action<Stream> saveAction)
        {
            Directory.CreateDirectory(Path.Combine(rootFolder, containerName));
            using (Stream stream = File.Create(GetPath(containerName, fileName)))
            {
                saveAction(stream);
            }
        }

        private string GetPath(string containerName, string fileName)
        {
            return Path.Combine(rootFolder, containerName, fileName);
        }
    }
}
