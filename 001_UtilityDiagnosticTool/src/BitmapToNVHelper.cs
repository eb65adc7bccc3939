using System.Drawing;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// A bitmap as 1-bit raster data: 4 bytes xL xH yL yH (the width in bytes and the height in
    /// dots), then the rows, 8 dots a byte from the high bit. A pixel darker than mid-grey prints.
    /// </summary>
    public class BitmapToNVHelper
    {
        /// <summary>
        /// For ESC/POS GS v 0, where a 1 bit prints.
        /// </summary>
        public static byte[] transferToNvH(Bitmap bitmap)
        {
            return Transfer(bitmap, true);
        }

        /// <summary>
        /// For the TSPL BITMAP command, where a 0 bit prints.
        /// </summary>
        public static byte[] transferToNvH2(Bitmap bitmap)
        {
            return Transfer(bitmap, false);
        }

        private static byte[] Transfer(Bitmap bitmap, bool bPrintOne)
        {
            int widthBytes = (bitmap.Width + 7) / 8;
            byte[] data = new byte[4 + widthBytes * bitmap.Height];
            data[0] = (byte)(widthBytes % 256);
            data[1] = (byte)(widthBytes / 256);
            data[2] = (byte)(bitmap.Height % 256);
            data[3] = (byte)(bitmap.Height / 256);
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < widthBytes * 8; x++)
                {
                    bool bBlack = false;
                    if (x < bitmap.Width)
                    {
                        Color color = bitmap.GetPixel(x, y);
                        bBlack = color.A > 127 && color.R * 299 + color.G * 587 + color.B * 114 < 128000;
                    }
                    if (bBlack == bPrintOne)
                    {
                        data[4 + y * widthBytes + x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                }
            }
            return data;
        }
    }
}
