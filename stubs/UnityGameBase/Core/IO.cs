// Replacement for the UnityGameBase framework (stubs/UnityGameBase): the game's file storage on this machine.
// Each operation hands back a WrappedIO that tells when it is done and what it read.
using System;
using System.IO;
using UnityEngine;

namespace UnityGameBase.Core.IO
{
    /// <summary>One storage operation: done, with the content read, and whether the file exists.</summary>
    public class WrappedIO
    {
        string content;

        internal WrappedIO(string path)
        {
            Path = path;
        }

        internal string Path { get; private set; }
        public bool IsDone { get; internal set; }
        public bool FileExists { get; internal set; }

        public string GetContent()
        {
            return content;
        }

        internal void SetContent(string value)
        {
            content = value;
        }
    }

    /// <summary>Saves, loads, checks and deletes text files; a relative path is under Application.persistentDataPath.</summary>
    public static class Storage
    {
        public static WrappedIO Save(string path, string content)
        {
            return Run(path, io =>
            {
                var directory = System.IO.Path.GetDirectoryName(io.Path);
                if (!string.IsNullOrEmpty(directory))
                    Directory.CreateDirectory(directory);
                File.WriteAllText(io.Path, content ?? string.Empty);
                io.FileExists = true;
            });
        }

        public static WrappedIO Load(string path)
        {
            return Run(path, io =>
            {
                io.FileExists = File.Exists(io.Path);
                if (io.FileExists)
                    io.SetContent(File.ReadAllText(io.Path));
            });
        }

        public static WrappedIO Exists(string path)
        {
            return Run(path, io => io.FileExists = File.Exists(io.Path));
        }

        public static WrappedIO Delete(string path)
        {
            return Run(path, io =>
            {
                if (File.Exists(io.Path))
                    File.Delete(io.Path);
                io.FileExists = false;
            });
        }

        static WrappedIO Run(string path, Action<WrappedIO> operation)
        {
            var io = new WrappedIO(System.IO.Path.IsPathRooted(path) ? path : System.IO.Path.Combine(Application.persistentDataPath, path));
            try
            {
                operation(io);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Storage: " + io.Path + ": " + e.Message);
            }
            io.IsDone = true;
            return io;
        }
    }
}

namespace UnityGameBase.Core.Savegame
{
    /// <summary>A savegame that turns its content into text and back.</summary>
    public abstract class SavegameBase
    {
        public abstract string Serialize();
        public abstract void Deserialize(string savegame);
    }
}
