using System.IO;
using SelleBex.Droid;
using Xamarin.Forms;

[assembly: Dependency(typeof(Media))]
namespace SelleBex.Droid
{
    /// <summary>
    /// Opens a picked picture by the file path that MainActivity resolved for it.
    /// </summary>
    public class Media : IMedia
    {
        public Stream GetPictureFileStream(string path)
        {
            return File.OpenRead(path);
        }
    }
}
