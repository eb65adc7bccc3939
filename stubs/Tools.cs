// Stand-in for the printer maker's tools library (Tools): a text file's encoding and a scaled copy
// of a bitmap.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

namespace Tools
{
    public static class EncodingType
    {
        /// <summary>
        /// The encoding that the file's byte-order mark names; without one, the default encoding.
        /// </summary>
        public static Encoding GetType(string fileName)
        {
            byte[] bom = new byte[3];
            int read;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                read = fs.Read(bom, 0, bom.Length);
            }
            if (read == 3 && bom[0] == 0xEF && bom[1] == 0xBB && bom[2] == 0xBF)
            {
                return Encoding.UTF8;
            }
            if (read >= 2 && bom[0] == 0xFF && bom[1] == 0xFE)
            {
                return Encoding.Unicode;
            }
            if (read >= 2 && bom[0] == 0xFE && bom[1] == 0xFF)
            {
                return Encoding.BigEndianUnicode;
            }
            return Encoding.Default;
        }
    }

    public static class BitmapHelper
    {
        /// <summary>
        /// A copy scaled to width dots, its height in proportion.
        /// </summary>
        public static Bitmap ResizedBitmap(Bitmap bitmap, int width)
        {
            int height = (int)System.Math.Round((double)bitmap.Height * width / bitmap.Width);
            Bitmap resized = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(resized))
            {
                graphics.Clear(Color.White);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(bitmap, 0, 0, width, height);
            }
            return resized;
        }
    }
}
