/*
 * Loads an image for printing from a path: a PDF, matched by extension in any case, is rendered to
 * PNG first, and any other extension is opened directly as a Bitmap. A blank path or a path with
 * no extension gives null.
 */
using System;
using System.Drawing;
using System.IO;

namespace UtilityDiagnosticTool
{
    public class ReadPdfHelper
    {
        /// <summary>
        /// 讀取PDF或圖片文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="dpi"></param>
        /// <returns></returns>
        public static Bitmap GetSampleFile(string filePath, int dpi = 200)
        {
            Bitmap bitmap = null;
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                string extension = Path.GetExtension(filePath);
                if (!string.IsNullOrWhiteSpace(extension))
                {
                    if (extension.Equals(".pdf", StringComparison.OrdinalIgnoreCase))
                    {
                        bitmap = ReadPDF(filePath, dpi);
                    }
                    else
                    {
                        // Throws if the file is missing or is not an image format GDI+ can load.
                        bitmap = new Bitmap(filePath);
                    }
                }
            }
            return bitmap;
        }

        private static Bitmap ReadPDF(string filepath, int dpi = 200)
        {
            // Rendered pages are written to a "pdf" folder under the application base directory.
            string outputPath = AppDomain.CurrentDomain.BaseDirectory + "pdf";
            int pageIndex = 0;
            using (Aimo.PDF.PDFRenderer renderer = new Aimo.PDF.PDFRenderer(filepath))
            {
                if (renderer.IsLoaded)
                {
                    renderer.RenderPage(outputPath, dpi, pageIndex);
                    pageIndex += renderer.PageCount;
                }
            }

            string imagePath = "";
            if (Directory.Exists(outputPath))
            {
                // Any PNG already in the folder qualifies, and Directory.GetFiles promises no
                // order, so the first file listed is taken.
                string[] files = Directory.GetFiles(outputPath, "*.png");
                if (files != null && files.Length != 0)
                {
                    foreach (string file in files)
                    {
                        imagePath = file;
                        break;
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(imagePath))
            {
                // The Bitmap keeps the PNG file open until it is disposed. No folder or no PNG
                // gives null.
                return new Bitmap(imagePath);
            }
            return null;
        }
    }
}
