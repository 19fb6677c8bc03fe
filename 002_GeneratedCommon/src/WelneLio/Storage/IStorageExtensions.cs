/*
 * Extension helpers that read or write a whole file in an IStorage as text or bytes, and delete
 * every file it lists; reads return null when the path is missing or no stream is opened, and
 * writes do nothing when no stream is opened.
 */
using System;
using System.IO;

namespace WelneLio.Storage {
    public static class IStorageExtensions {
        public static string ReadString(this IStorage storage, string path) {
            if (!storage.Exists(path)) return null;
            using (var stream = storage.OpenRead(path)) {
                if (stream == null) return null;
                using (var r = new StreamReader(stream)) {
                    return r.ReadToEnd();
                }
            }
        }

        public static byte[] ReadBytes(this IStorage storage, string path) {
            if (!storage.Exists(path)) return null;
            using (var stream = storage.OpenRead(path)) {
                if (stream == null) return null;
                // The buffer is sized from the stream's Length, so the stream has to report a
                // length.
                var buffer = new Byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                return buffer;
            }
        }

        public static void Write(this IStorage storage, string path, string content) {
            using (var stream = storage.OpenWrite(path)) {
                if (stream == null) return;
                // Disposing the writer flushes the text into the stream before the outer using
                // closes it.
                using (var w = new StreamWriter(stream)) {
                    w.Write(content);
                }
            }
        }

        public static void Write(this IStorage storage, string path, byte[] buffer) {
            using (var stream = storage.OpenWrite(path)) {
                if (stream == null) return;
                stream.Write(buffer, 0, buffer.Length);
            }
        }

        public static void DeleteAll(this IStorage storage) {
            // Each path returned by GetFiles is deleted in turn.
            foreach (string path in storage.GetFiles()) {
                storage.Delete(path);
            }
        }
    }
}
