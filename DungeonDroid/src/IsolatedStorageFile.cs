/*
 * Adapts a .NET isolated storage store to the game's storage interface by forwarding directory and
 * file operations to the wrapped store and translating the game's file modes to System.IO ones.
 */
using Dungeon;
using Dungeon.ViewModels;
using Java.IO;
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace DungeonDroid
{
    /// <summary>
    /// Owns the wrapped store: Dispose disposes it, so the adapter must not be used after that.
    /// </summary>
    public class IsolatedStorageFile : Dungeon.Platform.IIsolatedStorageFile, IDisposable
    {

        System.IO.IsolatedStorage.IsolatedStorageFile Internal;

        public IsolatedStorageFile(System.IO.IsolatedStorage.IsolatedStorageFile file)
        {
            Internal = file;
        }

        /// <summary>
        /// Maps each game mode to the System.IO mode of the same name; a value outside the six
        /// handled cases asserts and then throws, so OpenFile never opens a file with an unmapped
        /// mode.
        /// </summary>
        System.IO.FileMode FromPlatformFileMode(Dungeon.Platform.FileMode mode)
        {
            switch (mode)
            {
                case Dungeon.Platform.FileMode.OpenOrCreate:
                    return System.IO.FileMode.OpenOrCreate;

                case Dungeon.Platform.FileMode.Append:
                    return System.IO.FileMode.Append;

                case Dungeon.Platform.FileMode.Open:
                    return System.IO.FileMode.Open;

                case Dungeon.Platform.FileMode.Create:
                    return System.IO.FileMode.Create;

                case Dungeon.Platform.FileMode.CreateNew:
                    return System.IO.FileMode.CreateNew;

                // Truncate needs an existing file and empties it, so it fails when the file is
                // missing.
                case Dungeon.Platform.FileMode.Truncate:
                    return System.IO.FileMode.Truncate;

     
            }

            Util.Assert(false, "Unknown FileMode");
            throw new Exception("Unknown FileMode");

        }
        public bool DirectoryExists(string path)
        {
            return Internal.DirectoryExists(path);
        }

        public void CreateDirectory(string path)
        {
            Internal.CreateDirectory(path);
        }

        public void DeleteDirectory(string dir)
        {
            Internal.DeleteDirectory(dir);
        }

        public string[] GetFileNames(string directory)
        {
            return Internal.GetFileNames(string.Format("{0}/*", directory));
        }

        public Stream OpenFile(string path, Dungeon.Platform.FileMode mode)
        {
            // The stream comes straight from the store, and the caller is responsible for
            // disposing it.
            return Internal.OpenFile(path, FromPlatformFileMode(mode));
        }


   
        public bool FileExists(string path)
        {
            return Internal.FileExists(path);
        }

        public void DeleteFile(string file)
        {
            Internal.DeleteFile(file);
        }

        public void Dispose()
        {
            Internal.Dispose();
        }
    }
}
