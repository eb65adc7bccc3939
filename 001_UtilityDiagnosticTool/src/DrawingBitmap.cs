using System;
using System.Drawing;
using System.Drawing.Text;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// Draws the labels that the defect registration prints.
    /// </summary>
    public class DrawingBitmap
    {
        /// <summary>
        /// The QR code at the top, then the printer's key (its MAC, or lot and number) and the
        /// defect text below it, wrapped to the label's width, black on white.
        /// </summary>
        public Bitmap DrawBitmapWord_3(int fontSize, PrinterInfoModel printInfoModel, Bitmap qrBitmap, string text)
        {
            string words = printInfoModel.macAddress + Environment.NewLine + text;
            int width = Math.Max(qrBitmap.Width, 384);
            using (Font font = new Font("SimSun", fontSize, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                SizeF size;
                using (Bitmap measure = new Bitmap(1, 1))
                using (Graphics graphics = Graphics.FromImage(measure))
                {
                    size = graphics.MeasureString(words, font, width);
                }

                Bitmap bitmap = new Bitmap(width, qrBitmap.Height + (int)Math.Ceiling(size.Height));
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                    graphics.DrawImage(qrBitmap, (width - qrBitmap.Width) / 2, 0, qrBitmap.Width, qrBitmap.Height);
                    graphics.DrawString(words, font, Brushes.Black, new RectangleF(0, qrBitmap.Height, width, size.Height));
                }
                return bitmap;
            }
        }
    }
}
