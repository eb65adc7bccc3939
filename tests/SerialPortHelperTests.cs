/*
 * Checks two byte helpers on SerialPortHelper: trimming trailing bytes equal to a given value, and
 * finding the first position of a header sequence in a buffer.
 */
using Xunit;

namespace UtilityDiagnosticTool.Tests
{
    public class SerialPortHelperTests
    {
        private readonly SerialPortHelper helper = new SerialPortHelper();

        [Fact]
        public void ByteCutDropsOnlyTrailingCutBytes()
        {
            // Zeros inside the data stay; only the run of zeros at the end is dropped.
            Assert.Equal(new byte[] { 0, 1, 0, 2 }, helper.ByteCut(new byte[] { 0, 1, 0, 2, 0, 0 }, 0));
            Assert.Empty(helper.ByteCut(new byte[] { 0, 0 }, 0));
        }

        [Fact]
        public void IndexOfFindsTheFirstMatchToTheLastPosition()
        {
            byte[] header = { 0x53, 0x4E, 0x3A };
            // The header occurs at 1 and at 4, and the first one wins.
            Assert.Equal(1, helper.IndexOf(new byte[] { 0x00, 0x53, 0x4E, 0x3A, 0x53, 0x4E, 0x3A }, header));
            // A match that ends on the buffer's last byte is still found.
            Assert.Equal(2, helper.IndexOf(new byte[] { 0x00, 0x01, 0x53, 0x4E, 0x3A }, header));
            // A partial header at the end gives -1.
            Assert.Equal(-1, helper.IndexOf(new byte[] { 0x53, 0x4E, 0x00 }, header));
        }
    }
}
