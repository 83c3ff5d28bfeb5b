/*
 * Converts a System.Drawing bitmap into a frozen WPF image by encoding it as PNG into memory and
 * decoding it back.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace MileLio.Commons.Utils
{
    public static class BitmapExtensions
    {
        /// <summary>Convierte una imagen de System.Drawing en una de WPF.</summary>
        public static BitmapSource ToBitmapSource(this Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                // Save leaves the stream at its end, so it is rewound before decoding.
                stream.Position = 0;
                var result = new BitmapImage();
                result.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the image stays usable after
                // the using block disposes the stream.
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.StreamSource = stream;
                result.EndInit();
                result.Freeze();
                return result;
            }
        }
    }
}
