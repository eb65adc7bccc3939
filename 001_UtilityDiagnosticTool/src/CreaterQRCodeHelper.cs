using System;
using System.Drawing;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace UtilityDiagnosticTool
{
    public class CreaterQRCodeHelper
    {
        private static readonly ErrorCorrectionLevel[] levels = { ErrorCorrectionLevel.L, ErrorCorrectionLevel.M, ErrorCorrectionLevel.Q, ErrorCorrectionLevel.H };

        /// <summary>
        /// The content as a QR code of width x height pixels. margin is the quiet zone in modules
        /// and errorCorrection the level's index in L, M, Q, H: every caller passes "0" and "2",
        /// no quiet zone and level Q.
        /// </summary>
        public Bitmap Create2DCode(string content, string margin, string errorCorrection, int width, int height)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions
                {
                    CharacterSet = "UTF-8",
                    Margin = Convert.ToInt32(margin),
                    ErrorCorrection = levels[Convert.ToInt32(errorCorrection)],
                    Width = width,
                    Height = height
                }
            };
            return writer.Write(content);
        }
    }
}
