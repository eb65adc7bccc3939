/*
 * Writes a unique line to the serial number log, then reads back the last line of that day's file
 * in Log/SN under the current directory, whose name has no zero padding.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace UtilityDiagnosticTool.Tests
{
    public class LogManagerTests
    {
        [Fact]
        public void WriteSetSN_logAppendsATimeAndTextLine()
        {
            string text = "Q2330123456789A," + Guid.NewGuid().ToString("N");

            LogManager.WriteSetSN_log(text);

            DateTime now = DateTime.Now;
            string path = Path.Combine(Environment.CurrentDirectory, "Log", "SN", now.Year + "-" + now.Month + "-" + now.Day + "_program.txt");
            string line = File.ReadAllLines(path).Last();
            // After the seconds comes a field of four digits, then a comma and the text.
            Assert.Matches(@"^\d{4}/\d{2}/\d{2} \d{2}:\d{2}:\d{2}:\d{4}," + text + "$", line);
        }
    }
}
