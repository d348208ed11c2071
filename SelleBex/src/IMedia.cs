using System.IO;

namespace SelleBex
{
    /// <summary>
    /// Implemented per platform: opens a picked picture's file so its bytes can be uploaded.
    /// </summary>
    public interface IMedia
    {
        Stream GetPictureFileStream(string path);
    }
}
