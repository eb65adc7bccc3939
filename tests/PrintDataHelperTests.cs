/*
 * Checks the TSPL job that GetSampleData builds from a bitmap, a printer series and a paper
 * number. It covers the SIZE line chosen by series and paper, the BITMAP line and raster, and the
 * closing PRINT line.
 */
using System.Drawing;
using System.Linq;
using System.Text;
using UtilityDiagnosticTool.Common.Model;
using Xunit;

namespace UtilityDiagnosticTool.Tests
{
    public class PrintDataHelperTests
    {
        /// <summary>
        /// The series match ignores case, since 650pro and 650PRO pick the same header family.
        /// Paper 1 gives 54 x 105 mm for pro but 56 x 105 mm for plain 650.
        /// </summary>
        [Theory]
        [InlineData("650pro", 0, "SIZE 26 mm,89 mm", 104)]
        [InlineData("650PRO", 1, "SIZE 54 mm,105 mm", 104)]
        [InlineData("650", 1, "SIZE 56 mm,105 mm", 104)]
        [InlineData("T300", 0, "SIZE 102 mm,152 mm", 96)]
        public void GetSampleDataPicksTheSeriesHeader(string series, int paper, string size, int width)
        {
            using (Bitmap image = new Bitmap(103, 20))
            {
                string job = Encoding.ASCII.GetString(PrintDataHelper.GetSampleData(image, new PrinterInfoModel { printerSeries = series }, paper));

                Assert.StartsWith(size, job);
                // The width column is the image width in dots that each series expects from the
                // 103-dot input: 104 / 8 = 13 bytes for 650, and 96 / 8 = 12 bytes for T300.
                Assert.Contains("CLS  \r\nBITMAP 0,0," + width / 8 + ",20,0,", job);
            }
        }

        [Fact]
        public void GetSampleDataLaysOutHeaderImageAndPrint()
        {
            using (Bitmap image = new Bitmap(16, 2))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.Clear(Color.White);
                }
                image.SetPixel(0, 0, Color.Black);

                byte[] job = PrintDataHelper.GetSampleData(image, new PrinterInfoModel { printerSeries = "650" }, 0);

                string head = "SIZE 26 mm,89 mm\r\n                GAP 3 mm, 0 mm\r\n                OFFSET 0 mm\r\n                SET TEAR ON\r\n                SPEED 5\r\n                DENSITY 8\r\n                CLS  \r\nBITMAP 0,0,2,2,0,";
                Assert.Equal(head, Encoding.ASCII.GetString(job, 0, head.Length));
                // At 16 x 2 dots each row is 2 bytes; only the black pixel at (0, 0) clears the
                // high bit, turning 0xFF into 0x7F.
                Assert.Equal(new byte[] { 0x7F, 0xFF, 0xFF, 0xFF }, job.Skip(head.Length).Take(4));
                // Everything after the 4 raster bytes must be exactly the PRINT line.
                Assert.Equal("\r\nPRINT 1,1\r\n", Encoding.ASCII.GetString(job, head.Length + 4, job.Length - head.Length - 4));
            }
        }
    }
}
