using System;
using System.Collections.Generic;
using System.IO;
using Elvito.Jade;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// The art one side knows of: the client's list of art on the server, or the server's own art,
    /// which lives in GetFolder().
    /// </summary>
    public class ArtManager
    {
        public List<Art> AllArt = new List<Art>();

        /// <summary>
        /// Names match exactly; null when no art has the name.
        /// </summary>
        public Art GetArt(string name)
        {
            return AllArt.Find(art => string.Equals(art.Name, name, StringComparison.Ordinal));
        }

        public void DeleteArt(string name, bool deleteFromDisk)
        {
            Art art = GetArt(name);
            if (art != null)
            {
                AllArt.Remove(art);
                art.Dispose();
            }

            if (deleteFromDisk)
                Paths.DeleteDirectory(Path.Combine(GetFolder(), name));
        }

        public void DisposeArt()
        {
            foreach (Art art in AllArt)
                art.Dispose();
            AllArt.Clear();
        }

        /// <summary>
        /// The server's art folder, created when it is missing. Each art is a folder of frame images in it.
        /// </summary>
        public string GetFolder()
        {
            string folder = Path.Combine(Paths.EnsureAppDataPath("PixelArtWhiteboard"), "Artwork");
            Paths.CreateDirectoryIfNotExists(folder);
            return folder;
        }

        /// <summary>
        /// Replaces the list with the art saved in the art folder.
        /// </summary>
        public void Load()
        {
            DisposeArt();
            foreach (string folder in Directory.GetDirectories(GetFolder()))
                AllArt.Add(Art.FromFolder(folder));
        }

        /// <summary>
        /// Writes every modified art to the art folder.
        /// </summary>
        public void SaveAll()
        {
            string folder = GetFolder();
            foreach (Art art in AllArt)
                art.Save(folder, false);
        }
    }
}
