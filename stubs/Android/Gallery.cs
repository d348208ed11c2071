// Stand-in for the device's gallery app, the part of Android that answers an image pick: the user picks
// every image in the folder that the setting SELLEBEX_GALLERY names, and the app gets their document uris,
// one in Data or several in ClipData; with none there the pick is cancelled.
using System;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Provider;

namespace Android.App
{
    static class Gallery
    {
        public const string FolderSetting = "SELLEBEX_GALLERY";

        static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".webp", ".bmp", ".gif" };

        public static Intent Pick(bool allowMultiple)
        {
            string folder = Environment.GetEnvironmentVariable(FolderSetting);
            string[] files = string.IsNullOrEmpty(folder) || !Directory.Exists(folder)
                ? new string[0]
                : Directory.GetFiles(folder)
                    .Where(file => imageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
                    .OrderBy(file => file, StringComparer.Ordinal)
                    .Select(Path.GetFullPath)
                    .ToArray();
            if (!allowMultiple)
                files = files.Take(1).ToArray();
            if (files.Length == 0)
            {
                Console.WriteLine("[gallery] no images in " + FolderSetting + " (" + folder + "): pick cancelled");
                return null;
            }
            Console.WriteLine("[gallery] picked " + files.Length + " image(s) from " + folder);
            var uris = files.Select(MediaStore.Images.Media.AddDocument).ToList();
            return uris.Count == 1 ? new Intent { Data = uris[0] } : new Intent { ClipData = new ClipData(uris) };
        }
    }
}
