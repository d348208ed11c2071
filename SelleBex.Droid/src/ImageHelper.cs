/*
 * Turns an image file into smaller JPEG bytes. It decodes the file, scales it to a quarter of each
 * side, and rotates it upright using the EXIF orientation from GetRotation. It then compresses the
 * result to JPEG at quality 90 and releases both native bitmaps before returning the bytes.
 */
using System;
using Android.Graphics;
using Android.Media;
using System.IO;

namespace SelleBex.Droid
{
    public static class ImageHelper
    {
        public static byte[] ImageToBinary(string imagePath)
        {
            byte[] bitmapData;
            Android.Graphics.Bitmap bitmap = BitmapFactory.DecodeFile(imagePath);
            int rotation = GetRotation(imagePath); //In case original file was reotated
            // Each side shrinks to 25 percent, so a 4000x3000 photo becomes 1000x750, a sixteenth
            // of the pixels; the cast to int truncates fractions.
            double width = bitmap.Width * 0.25;
            double height = bitmap.Height * 0.25;
            Android.Graphics.Bitmap smallerImage = Bitmap.CreateScaledBitmap(bitmap, (int)width, (int)height, true);
            // Rotation is applied after scaling, so the matrix works on the smaller bitmap and a
            // 90 or 270 turn swaps the output width and height.
            if (rotation != 0)
            {
                Matrix matrix = new Matrix();
                matrix.PostRotate(rotation);
                smallerImage = Bitmap.CreateBitmap(smallerImage, 0, 0, smallerImage.Width, smallerImage.Height, matrix, true);
            }
            using (var ms = new MemoryStream())
            {
                smallerImage.Compress(Bitmap.CompressFormat.Jpeg, 90, ms);
                bitmapData = ms.ToArray();
            }
            // Recycle frees the native pixel buffers right away instead of waiting for the Java
            // wrappers to be finalized.
            bitmap.Recycle();
            smallerImage.Recycle();
            bitmap.Dispose();
            smallerImage.Dispose();
            GC.Collect();
            return bitmapData;
        }
        private static int GetRotation(string filePath)
        {
            using (ExifInterface exif = new ExifInterface(filePath))
            {
                // A missing Orientation tag falls back to Normal. Flipped or transposed
                // orientations also reach the default branch, so they are returned as no rotation.
                switch ((Android.Media.Orientation)exif.GetAttributeInt("Orientation", (int)Android.Media.Orientation.Normal))
                {
                    case Android.Media.Orientation.Rotate90:
                        return 90;
                    case Android.Media.Orientation.Rotate180:
                        return 180;
                    case Android.Media.Orientation.Rotate270:
                        return 270;
                    default:
                        return 0;
                }
            }
        }
    }
}
