using System;
using System.IO;
using SelleBex.Droid;
using SelleBex.SkoolSQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(FileHelper))]
namespace SelleBex.Droid
{
    /// <summary>
    /// Puts the app's local files, the SQLite database among them, in the app's personal data folder.
    /// </summary>
    public class FileHelper : IFileHelper
    {
        /// <summary>
        /// Names the data folder instead of the personal one, so that a person or a test can start
        /// the app fresh.
        /// </summary>
        public const string DataFolderSetting = "SELLEBEX_DATA";

        public string GetLocalFilePath(string filename)
        {
            string path = Environment.GetEnvironmentVariable(DataFolderSetting);
            if (string.IsNullOrEmpty(path))
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            Directory.CreateDirectory(path);
            return Path.Combine(path, filename);
        }
    }
}
