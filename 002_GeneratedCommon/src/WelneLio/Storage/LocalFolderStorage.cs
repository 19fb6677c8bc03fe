/*
 * Maps each relative path onto BasePath and passes it to the File and Directory calls of
 * System.IO. OpenFolder returns a new storage whose base is the combined path, so nested folders
 * chain their bases. Delete, Exists and the listings check for existence first, so a missing path
 * is skipped, reported false or listed as empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WelneLio.Storage
{
    /// <summary>
    /// Storage in a folder of the local file system; paths are relative to BasePath.
    /// </summary>
    public class LocalFolderStorage : ILocalStorage
    {
        public LocalFolderStorage(string basePath)
        {
            BasePath = basePath;
        }

        public string BasePath { get; }

        /// <summary>
        /// A rooted path replaces BasePath here, since Path.Combine keeps the later rooted part.
        /// </summary>
        string FullPath(string path) => Path.Combine(BasePath, path);

        /// <summary>
        /// The folder is created when it does not exist yet.
        /// </summary>
        public IStorage OpenFolder(string path)
        {
            var folder = FullPath(path);
            Directory.CreateDirectory(folder);
            return new LocalFolderStorage(folder);
        }

        public Stream OpenRead(string path) => File.OpenRead(FullPath(path));

        /// <summary>
        /// Creates the file, or empties one that exists.
        /// </summary>
        public Stream OpenWrite(string path)
        {
            var fullPath = FullPath(path);
            // Missing parent folders are made first, since File.Create does not create them.
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            return File.Create(fullPath);
        }

        public void Delete()
        {
            if (Directory.Exists(BasePath)) Directory.Delete(BasePath, true);
        }

        public void Delete(string path)
        {
            var fullPath = FullPath(path);
            // A file of that path is deleted first; only otherwise is a folder there removed with
            // all its contents.
            if (File.Exists(fullPath)) File.Delete(fullPath);
            else if (Directory.Exists(fullPath)) Directory.Delete(fullPath, true);
        }

        public bool Exists(string path) => File.Exists(FullPath(path)) || Directory.Exists(FullPath(path));

        public void Move(string sourceFileName, string destFileName) => File.Move(FullPath(sourceFileName), FullPath(destFileName));

        public void Copy(string sourceFileName, string destFileName, bool overwrite) => File.Copy(FullPath(sourceFileName), FullPath(destFileName), overwrite);

        /// <summary>
        /// Only the names of the top-level entries are returned, not full paths.
        /// </summary>
        public IEnumerable<string> GetFiles() => Directory.Exists(BasePath) ? Directory.GetFiles(BasePath).Select(Path.GetFileName) : Enumerable.Empty<string>();

        public IEnumerable<string> GetFolders() => Directory.Exists(BasePath) ? Directory.GetDirectories(BasePath).Select(Path.GetFileName) : Enumerable.Empty<string>();
    }
}
