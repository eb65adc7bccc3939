// Stand-in for the printer maker's print-data library (PrinterWork.QuinPrintDll): a bitmap as the
// TSPL BITMAP command. Of the three numbers that GetQuinTSPLPrintData takes, every caller passes
// (0, 148, 0); they are taken to be the image's x position in dots, the luminance (0-255) under
// which a pixel prints, and the BITMAP mode (0 overwrites). The image starts at y 0.
using System.Drawing;
using System.Text;

namespace PrinterWork
{
    public static class QuinPrintDll
    {
        /// <summary>
        /// CRLF, "BITMAP x,0,width in bytes,height,mode," and the raster, a row after another, 8
        /// dots a byte from the high bit, where a 0 bit prints. The callers' header ends without a
        /// line break, so the command starts on a line of its own.
        /// </summary>
        public static byte[] GetQuinTSPLPrintData(Bitmap bitmap, int x, int threshold, int mode)
        {
            int widthBytes = (bitmap.Width + 7) / 8;
            byte[] command = Encoding.ASCII.GetBytes("\r\nBITMAP " + x + ",0," + widthBytes + "," + bitmap.Height + "," + mode + ",");
            byte[] data = new byte[command.Length + widthBytes * bitmap.Height];
            command.CopyTo(data, 0);
            for (int i = command.Length; i < data.Length; i++)
            {
                data[i] = 0xFF;
            }
            for (int row = 0; row < bitmap.Height; row++)
            {
                for (int column = 0; column < bitmap.Width; column++)
                {
                    Color color = bitmap.GetPixel(column, row);
                    if ((color.R * 299 + color.G * 587 + color.B * 114) / 1000 < threshold)
                    {
                        data[command.Length + row * widthBytes + column / 8] &= (byte)~(0x80 >> (column % 8));
                    }
                }
            }
            return data;
        }
    }
}
