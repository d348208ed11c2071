/*
 * Pairs an image's path with its raw bytes in a mutable container, and declares a one-method
 * contract for opening a gallery.
 */
using Xamarin.Forms;



namespace SelleBex.Helpers
{
    public class ImageDataContainer
    {
        private byte[] imgByteArray;
        private string imgPath;

        /// <summary>
        /// Stores the array reference as given, so the caller and the container share the same
        /// bytes.
        /// </summary>
        public ImageDataContainer(string _imgPath, byte [] _imgByteArray)
        {
            imgPath = _imgPath;
            imgByteArray = _imgByteArray;
        }

        /// <summary>
        /// Returns and replaces the shared array itself; changing its elements changes what every
        /// holder sees.
        /// </summary>
        public byte[] imgbytearray
        {
            get
            {
                return imgByteArray;
            }
            set
            {
                imgByteArray = value;
            }
        }

        public string imgpath
        {
            get
            {
                return imgPath;
            }
            set
            {
                imgPath = value;
            }
        }
    }
}

namespace SelleBex
{
    public interface IMediaService
    {
        void OpenGallery();
    }
}
