// Stand-in for the printer maker's PDF library (Aimo.PDF). The work is handed on to poppler-utils:
// pdfinfo reads the page count and pdftoppm renders a page as PNG; both must be on the PATH.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Aimo.PDF
{
    public class PDFRenderer : IDisposable
    {
        private readonly string path;

        public bool IsLoaded { get; private set; }
        public int PageCount { get; private set; }

        public PDFRenderer(string path)
        {
            // The tools get a real path of this machine, not one written with Windows separators.
            this.path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (File.Exists(this.path))
            {
                Match pages = Regex.Match(Run("pdfinfo", Quote(this.path)), @"^Pages:\s+(\d+)", RegexOptions.Multiline);
                PageCount = pages.Success ? int.Parse(pages.Groups[1].Value) : 0;
                IsLoaded = PageCount > 0;
            }
        }

        /// <summary>
        /// Writes page pageIndex (from 0) at dpi as page&lt;n&gt;.png into folder, n counting from 1, so
        /// that rendering the same page again replaces the file.
        /// </summary>
        public void RenderPage(string folder, float dpi, int pageIndex)
        {
            folder = folder.Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(folder);
            string page = (pageIndex + 1).ToString();
            Run("pdftoppm", "-png -singlefile -r " + dpi.ToString(CultureInfo.InvariantCulture) + " -f " + page + " -l " + page + " "
                + Quote(path) + " " + Quote(Path.Combine(folder, "page" + page)));
        }

        public void Dispose()
        {
        }

        private static string Quote(string value)
        {
            return "\"" + value + "\"";
        }

        private static string Run(string program, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            using (Process process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }

    public class PdfConvert
    {
        /// <summary>
        /// The first page at 200 dpi, or null when the file does not load.
        /// </summary>
        public Image ReadPdf(string path)
        {
            string folder = Path.Combine(Path.GetTempPath(), "PdfConvert" + Guid.NewGuid().ToString("N"));
            try
            {
                using (PDFRenderer renderer = new PDFRenderer(path))
                {
                    if (!renderer.IsLoaded)
                    {
                        return null;
                    }
                    renderer.RenderPage(folder, 200, 0);
                }
                string png = Path.Combine(folder, "page1.png");
                if (!File.Exists(png))
                {
                    return null;
                }
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(png)))
                using (Image image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
