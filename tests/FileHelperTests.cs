/*
 * Checks three file readers against files written into a fresh temporary folder, which xUnit
 * creates for each test through the constructor and deletes in Dispose: hex text joined across
 * line breaks, a binary file cut into Base64 chunks with their offsets, and NUL bytes shown as
 * spaces.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace UtilityDiagnosticTool.Tests
{
    public class FileHelperTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "FileHelperTests" + Guid.NewGuid().ToString("N"));

        public FileHelperTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void GetSampleDataJoinsHexDigitsSplitByALineBreak()
        {
            string path = Path.Combine(folder, "sample.txt");
            // The digits of the third 53 are split by a CRLF, so the expected bytes hold only if
            // line breaks are dropped before digits are paired; 0D0A without a space must still
            // give two bytes.
            File.WriteAllText(path, "53 53 5\r\n3 0D0A\r\n");

            Assert.Equal(new byte[] { 0x53, 0x53, 0x53, 0x0D, 0x0A }, FileHelper.GetSampleData(path));
            // A path that does not exist gives null rather than an exception.
            Assert.Null(FileHelper.GetSampleData(Path.Combine(folder, "missing.txt")));
        }

        [Fact]
        public void ReadFileSplitsIntoBase64ChunksWithOffsets()
        {
            string path = Path.Combine(folder, "firmware.bin");
            // Each of the 5000 bytes is the low 8 bits of its index, so a chunk that is shifted or
            // out of order fails the last assertion.
            byte[] content = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(path, content);

            var chunks = new FileHelper().ReadFile(path);

            // 5000 = 2048 + 2048 + 904, so there are three chunks at offsets 0, 2048 and 4096, and
            // the last one decodes to 904 bytes.
            Assert.Equal(new[] { 0, 2048, 4096 }, chunks.Select(o => o.offset));
            Assert.Equal(904, Convert.FromBase64String(chunks[2].file).Length);
            Assert.Equal(content, chunks.SelectMany(o => Convert.FromBase64String(o.file)));
        }

        [Fact]
        public void ReadFileDataShowsNulBytesAsSpaces()
        {
            string path = Path.Combine(folder, "data.bin");
            File.WriteAllBytes(path, new byte[] { 0x41, 0x00, 0x42, 0x00 });

            // Each 0x00 becomes a space, and the other bytes read as letters, giving "A B ".
            Assert.Equal("A B ", new FileHelper().ReadFileData(path));
        }
    }
}
