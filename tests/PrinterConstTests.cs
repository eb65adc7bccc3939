using Xunit;

namespace UtilityDiagnosticTool.Tests
{
    public class PrinterConstTests
    {
        /// <summary>
        /// The program starts with this list; no database is configured here, so it must come back
        /// null, which the screens check for, rather than throw.
        /// </summary>
        [Fact]
        public void GetPrinterInfoIsNullWithoutTheDatabase()
        {
            Assert.Null(PrinterConst.GetPrinterInfo());
        }
    }
}
