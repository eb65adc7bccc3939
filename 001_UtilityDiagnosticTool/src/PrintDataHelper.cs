/*
 * Turns an image into one print job. A setup command string is chosen by printer series and, for
 * the 650 series, by the paper argument. The image is redrawn onto a white bitmap of the chosen
 * width, and the bitmap is converted to image bytes. The job is laid out as header, image, CRLF,
 * "PRINT 1,1", CRLF.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool
{
    public class PrintDataHelper
    {
        /// <summary>
        /// 圖片轉換為打印數據
        /// </summary>
        /// <param name="pdfImage"></param>
        /// <param name="printerInfoModel"></param>
        /// <param name="paper"></param>
        /// <returns></returns>
        public static byte[] GetSampleData(Bitmap pdfImage, PrinterInfoModel printerInfoModel, int paper)
        {
            string headCommand;
            int height;
            decimal width;
            // "650PRO" is matched without regard to case and "650" only exactly. printerSeries
            // must not be null.
            if (printerInfoModel.printerSeries.ToUpper().Equals("650PRO"))
            {
                width = pdfImage.Width;
                height = pdfImage.Height;
                // paper 0 picks the 26 mm by 89 mm setup; any other value picks the larger one.
                if (paper == 0)
                {
                    headCommand = "SIZE 26 mm,89 mm\r\n                GAP 3 mm, 0 mm\r\n                OFFSET 0 mm\r\n                SET TEAR ON\r\n                SPEED 5\r\n                DENSITY 8\r\n                CLS  ";
                }
                else
                {
                    headCommand = "SIZE 54 mm,105 mm\r\n                REFERENCE 0,30\r\n                BLINE 5 mm,0 mm\r\n                OFFSET 0 mm\r\n                SET TEAR ON\r\n                SPEED 5\r\n                DENSITY 8\r\n                CLS  ";
                }
            }
            else if (printerInfoModel.printerSeries.Equals("650"))
            {
                width = pdfImage.Width;
                height = pdfImage.Height;
                if (paper == 0)
                {
                    headCommand = "SIZE 26 mm,89 mm\r\n                GAP 3 mm, 0 mm\r\n                OFFSET 0 mm\r\n                SET TEAR ON\r\n                SPEED 5\r\n                DENSITY 8\r\n                CLS  ";
                }
                else
                {
                    headCommand = "SIZE 56 mm,105 mm\r\n                REFERENCE 0,0\r\n                BLINE 5 mm,0 mm\r\n                OFFSET 0 mm\r\n                SET TEAR ON\r\n                SPEED 5\r\n                DENSITY 8\r\n                CLS  ";
                }
            }
            else
            {
                // Other series round the width down to a multiple of 8 and use one fixed setup
                // with no paper choice: a width of 803 gives 803/8 = 100.375, then 100, then 800.
                width = Math.Floor(Convert.ToDecimal(pdfImage.Width) / 8) * 8;
                height = pdfImage.Height;
                headCommand = "SIZE 102 mm,152 mm\r\n                GAP 3 mm, 0 mm\r\n                OFFSET 0 mm\r\n                SET TEAR ON\r\n                CLS  ";
            }

            // The canvas has the chosen width and the source height.
            Bitmap bitmap = new Bitmap(Convert.ToInt32(width), height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(Color.White);
            graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            // Draws at the source's full size, so columns past a rounded-down width are clipped.
            // pdfImage is only read here; the caller keeps ownership and disposes it.
            graphics.DrawImage(pdfImage, 0, 0, pdfImage.Width, pdfImage.Height);
            graphics.Dispose();

            // The converted bytes are taken before the bitmap is disposed on the next lines.
            byte[] imageData = PrinterWork.QuinPrintDll.GetQuinTSPLPrintData(bitmap, 0, 148, 0);
            string printCommand = "PRINT 1,1";
            bitmap.Dispose();

            byte[] headData = String2HexHelper.GetHex(headCommand);
            byte[] printData = String2HexHelper.GetHex(printCommand);
            byte[] newLine = new byte[] { 13, 10 };

            // With a header of h bytes, image of n bytes and print command of p bytes, the CRLFs
            // land at offsets h+n and h+n+2+p, and the total length is h+n+p+4.
            byte[] result = new byte[headData.Length + imageData.Length + newLine.Length + printData.Length + newLine.Length];
            headData.CopyTo(result, 0);
            imageData.CopyTo(result, headData.Length);
            newLine.CopyTo(result, headData.Length + imageData.Length);
            printData.CopyTo(result, headData.Length + imageData.Length + newLine.Length);
            newLine.CopyTo(result, headData.Length + imageData.Length + newLine.Length + printData.Length);
            return result;
        }
    }
}
