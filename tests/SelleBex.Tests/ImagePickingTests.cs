using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SelleBex.Helpers;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace SelleBex.Tests
{
    /// <summary>
    /// The gallery, as Android's: MediaService opens it, the user picks every image in the folder
    /// SELLEBEX_GALLERY, and MainActivity sends them on under "ImagesSelected".
    /// </summary>
    public class ImagePickingTests : IDisposable
    {
        readonly string gallery = Directory.CreateTempSubdirectory("sellebex-gallery-").FullName;
        readonly AppSession app = AppSession.Start();

        [Fact]
        public void APhotoTakenSidewaysComesBackAtAQuarterOfItsSizeAndUpright()
        {
            string photo = Path.Combine(gallery, "photo.jpg");
            File.WriteAllBytes(photo, SidewaysPhoto(400, 200));

            ImageDataContainer image = Assert.Single(PickFromGallery());

            Assert.Equal(photo, image.imgpath);
            using (SKBitmap sent = SKBitmap.Decode(image.imgbytearray))
            {
                Assert.Equal((50, 100), (sent.Width, sent.Height));
                // The photo's left half is red: turned upright, it is the top.
                Assert.True(sent.GetPixel(25, 20).Red > 200 && sent.GetPixel(25, 20).Blue < 50);
                Assert.True(sent.GetPixel(25, 80).Blue > 200 && sent.GetPixel(25, 80).Red < 50);
            }
        }

        public void Dispose()
        {
            app.Dispose();
            Environment.SetEnvironmentVariable("SELLEBEX_GALLERY", null);
            Directory.Delete(gallery, true);
        }

        List<ImageDataContainer> PickFromGallery()
        {
            Environment.SetEnvironmentVariable("SELLEBEX_GALLERY", gallery);
            var picked = new TaskCompletionSource<List<ImageDataContainer>>();
            app.OnMain(() =>
            {
                MessagingCenter.Subscribe<App, List<ImageDataContainer>>(this, "ImagesSelected", (sender, images) => picked.TrySetResult(images));
                DependencyService.Get<IMediaService>().OpenGallery();
            });
            Assert.True(picked.Task.Wait(TimeSpan.FromSeconds(15)), app.Output);
            app.OnMain(() => MessagingCenter.Unsubscribe<App, List<ImageDataContainer>>(this, "ImagesSelected"));
            return picked.Task.Result;
        }

        /// <summary>A JPEG whose left half is red and right half blue, with Exif orientation 6: a viewer
        /// turns it a quarter clockwise to show it upright.</summary>
        static byte[] SidewaysPhoto(int width, int height)
        {
            byte[] jpeg;
            using (var bitmap = new SKBitmap(width, height))
            {
                using (var canvas = new SKCanvas(bitmap))
                using (var red = new SKPaint { Color = SKColors.Red })
                {
                    canvas.Clear(SKColors.Blue);
                    canvas.DrawRect(0, 0, width / 2, height, red);
                }
                jpeg = bitmap.Encode(SKEncodedImageFormat.Jpeg, 95).ToArray();
            }
            byte[] exif =
            {
                0xFF, 0xE1, 0x00, 0x22, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0, // APP1, 34 bytes
                (byte)'M', (byte)'M', 0x00, 0x2A, 0x00, 0x00, 0x00, 0x08,                  // TIFF, big-endian, IFD0 at 8
                0x00, 0x01,                                                                // one entry:
                0x01, 0x12, 0x00, 0x03, 0x00, 0x00, 0x00, 0x01, 0x00, 0x06, 0x00, 0x00,    // Orientation, SHORT, 6
                0x00, 0x00, 0x00, 0x00,                                                    // no next IFD
            };
            return jpeg.Take(2).Concat(exif).Concat(jpeg.Skip(2)).ToArray();
        }
    }
}
