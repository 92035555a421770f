/*
 * Registered as the Xamarin.Forms ICompress service. The interface method passes the bytes to the
 * static Android routine, which decodes them into a bitmap, scales it and encodes it again as
 * JPEG.
 */
using Xamarin.Forms;
using System.IO;
using Android.Graphics; 
using System.Threading.Tasks;
using VELTEZA.Droid;



[assembly: Dependency(typeof(Compress))]
namespace VELTEZA.Droid
{
    public class Compress: ICompress
    {
        public static byte[] ResizeImageAndroid(byte[] imageData, float width, float height)
        {
            // Load the bitmap
            Bitmap originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            // The casts cut off any fraction, so a width of 120.9 becomes 120 pixels. The bitmap
            // is stretched to exactly this size, and its aspect ratio is not kept.
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, false);
            
            using (MemoryStream ms = new MemoryStream())
            {
                resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                return ms.ToArray();
            }
        }

        async Task<byte[]> ICompress.ResizeImage(byte[] imageData, float width, float height)
        {
            return ResizeImageAndroid(imageData, width, height);
        }
    }
}
