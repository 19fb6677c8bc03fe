/*
 * Declares file-system-like storage: opening subfolders, reading and writing streams by path,
 * deleting, checking, moving and copying files, and listing files and folders.
 */
using System.Collections.Generic;
using System.IO;

namespace WelneLio.Storage
{
    public interface IStorage
    {
        IStorage OpenFolder(string path);
        Stream OpenRead(string path);
        Stream OpenWrite(string path);
        void Delete();
        void Delete(string path);
        bool Exists(string path);
        void Move(string sourceFileName, string destFileName);
        void Copy(string sourceFileName, string destFileName, bool overwrite);
        IEnumerable<string> GetFiles();
        IEnumerable<string> GetFolders();
    }
}
