/*
 * Reads files from disk in four independent ways that share no state. FileToByteArr returns the
 * raw bytes or null. ReadFileData decodes the file as text in the system default encoding, chunk
 * by chunk. ReadFile splits the bytes into 2048-byte Base64 chunks tagged with their offsets, and
 * GetSampleData parses a text file of hex digits into bytes. Each method reports failure its own
 * way: a WPF message box, an empty string, a thrown exception, or console output with null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;

namespace UtilityDiagnosticTool
{
    public class FileHelper
    {
        /// <summary>
        /// 讀取文件byte
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        internal byte[] FileToByteArr(string filePath)
        {
            // A missing file shows the text stored under the str_NoTestDataFound resource key and
            // returns null. FindResource needs a running WPF Application that defines that key.
            if (!File.Exists(filePath))
            {
                MessageBox.Show(Application.Current.FindResource("str_NoTestDataFound").ToString());
                return null; 
            }
            byte[] fileBytes = null;
            try
            {
                // FileShare.None makes the open fail while another process has the file open. Any
                // exception here shows its message and returns null.
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
                fileBytes = new byte[fs.Length];  //將byte數組的長度設置為文件的長度
                // Copies the file with one ReadByte call per byte. A length too large for a byte
                // array has already thrown at the allocation above and lands in the catch below.
                for (int i = 0; i < fs.Length; i++)
                {
                    fileBytes[i] = (byte)fs.ReadByte();
                }
                fs.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                fileBytes = null;
            }

            return fileBytes;

        }
        /// <summary>
        /// 讀取亂碼
        /// </summary>
        /// <param name="filePath"></param>
        internal string ReadFileData(string filePath)
        {

            string data = "";
            FileStream fileStream;
            try
            {
                // Any open failure, including a missing or locked file, returns an empty string
                // rather than null.
                fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (Exception)
            {
                return "";
            }
            StreamReader sr = new StreamReader(fileStream, Encoding.Default);
            // ReadToEnd moves the stream to its end and its text is dropped. The loop below sets
            // Position before every read, so chunking still starts at byte 0.
            sr.ReadToEnd();


            //Read the contents of the file into the array.
            long lgTotalBytes = fileStream.Length;
            byte[] _buffer = new byte[1024];
            int intTotalBytesToRead = _buffer.Length;
            int _read = 0; int _toread = 0;
            // One decoder for all chunks keeps a character split across two chunks whole.
            Decoder decoder = Encoding.Default.GetDecoder();
            while (lgTotalBytes > 0)
            {
                // _toread counts the bytes consumed so far, which is also where the next chunk
                // starts.
                fileStream.Position = _toread;
                if (lgTotalBytes < intTotalBytesToRead)
                {
                    // The last, shorter chunk gets a buffer of exactly the remaining size, because
                    // the decode below works over _buffer.Length. A 2500-byte file is read as
                    // 1024, 1024 and a fresh 452-byte buffer.
                    _buffer = new byte[lgTotalBytes];
                    _read = fileStream.Read(_buffer, 0, Convert.ToInt32(lgTotalBytes));
                }
                else
                {
                    _read = fileStream.Read(_buffer, 0, intTotalBytesToRead);
                }

                if (_read == 0) break;
                _toread += _read; lgTotalBytes -= _read;
                // flush is true only once lgTotalBytes reaches 0, so the bytes of an unfinished
                // character stay in the decoder until the final chunk.
                char[] chars = new char[decoder.GetCharCount(_buffer, 0, _buffer.Length, lgTotalBytes == 0)];
                decoder.GetChars(_buffer, 0, _buffer.Length, chars, 0, lgTotalBytes == 0);
                string s = new string(chars);
                // Each NUL character becomes one space, so the text keeps its length.
                s = s.Replace("\0", " ");
                data += s;
            }
            fileStream.Close();
            return data;
        }
        #region//

        /// <summary>
        /// 讀取文件
        /// </summary>
        /// <param name="filePath"></param>
        internal List<FileStreamModel> ReadFile(string filePath)
        {
            List<FileStreamModel> list = new List<FileStreamModel>();

            // With no FileShare argument, other readers may keep the file open. Open and read
            // exceptions reach the caller.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                long lgTotalBytes = fs.Length;
                byte[] _buffer = new byte[2048];
                int intTotalBytesToRead = _buffer.Length;
                int _read = 0;
                int i = 0;
                while (lgTotalBytes > 0)
                {
                    fs.Position = i;
                    _read = 0;
                    if (lgTotalBytes < intTotalBytesToRead)
                    {
                        _read = fs.Read(_buffer, 0, Convert.ToInt32(lgTotalBytes));
                    }
                    else
                    {
                        _read = fs.Read(_buffer, 0, intTotalBytesToRead);
                    }

                    if (_read == 0) break;
                    // Each entry Base64-encodes only the _read bytes that start at offset i. A
                    // 5000-byte file yields offsets 0, 2048 and 4096, holding 2048, 2048 and 904
                    // bytes.
                    list.Add(new FileStreamModel()
                    {
                        offset = i,
                        file = Convert.ToBase64String(_buffer, 0, _read)
                    });
                    i += _read; lgTotalBytes -= _read;
                }
            }

            return list;
        }
        #endregion

        /// <summary>
        /// 讀取所有文件
        /// </summary>
        /// <returns></returns> 
        static public byte[] GetSampleData(string filePath)
        {

            // Reads a text file of hex digits in its detected encoding and converts it to bytes.
            // Returns null when the file does not exist or cannot be read.
            byte[] bytesResult = null;
            if (File.Exists(filePath))
            {
                string psLines = "";
                try
                {
                    Encoding code = Tools.EncodingType.GetType(filePath);
                    using (StreamReader TargetFile = new StreamReader(filePath, code))
                    {
                        string line;
                        while ((line = TargetFile.ReadLine()) != null)
                        {
                            // Lines are joined with CRLF here and the CRLFs are stripped before
                            // conversion, so hex split over several lines is read as one run:
                            // lines "0A1B" and "2C" become "0A1B2C".
                            psLines += line + "\r\n";
                        }
                    }

                }
                catch (Exception e)
                {
                    // Read errors only go to the console, and the caller gets null, as for a
                    // missing file.
                    Console.WriteLine("The file could not be read:");
                    Console.WriteLine(e.Message);
                    return null;
                }
                bytesResult = String2HexHelper.strToToHexByte(psLines.Replace("\r\n", ""));
            }
            return bytesResult;
        }
    }
}
