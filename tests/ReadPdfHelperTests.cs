/*
 * Checks that GetSampleFile returns an image file's bitmap at its own size, a PDF's rendered page,
 * or null for an empty path.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace UtilityDiagnosticTool.Tests
{
    public class ReadPdfHelperTests
    {
        [Fact]
        public void GetSampleFileReadsAnImageAPdfPageOrNothing()
        {
            // The file name is unique, and the file is deleted once it has been read back.
            string png = Path.Combine(Path.GetTempPath(), "ReadPdfHelperTests" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap image = new Bitmap(30, 20))
            {
                image.Save(png, ImageFormat.Png);
            }
            using (Bitmap bitmap = ReadPdfHelper.GetSampleFile(png))
            {
                Assert.Equal(new Size(30, 20), bitmap.Size);
            }
            File.Delete(png);

            // The head protection sheet that the program ships: 73 mm square, at 200 dpi.
            using (Bitmap bitmap = ReadPdfHelper.GetSampleFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleSN", "B246D.pdf")))
            {
                // At 200 dpi, 73 mm is 73 / 25.4 × 200 ≈ 574.8 dots, which rounds to 575 on each
                // side.
                Assert.Equal(new Size(575, 575), bitmap.Size);
            }

            // An empty path gives null rather than an exception.
            Assert.Null(ReadPdfHelper.GetSampleFile(""));
        }
    }
}
