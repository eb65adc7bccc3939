/*
 * Tests two USB printer helpers by putting a printer list into the environment variable named by
 * IPrinterDeviceInfo.Setting, calling InitUSB, then waiting for TransfEventShowUSB to report
 * whether a device opened. Entries are separated by ';' and their fields by '|', and the last
 * field names the file that writes land in. Writes go to a temp file so the bytes can be read
 * back. Dispose clears the variable and deletes the file so no state carries into other tests.
 */
using System;
using System.IO;
using System.Threading;
using Aimo.USB;
using Xunit;

namespace UtilityDiagnosticTool.Tests
{
    /// <summary>
    /// Drives the USB printers through the USB stand-in's setting, which lists them with the files
    /// that stand for them.
    /// </summary>
    public class UsbHelperTests : IDisposable
    {
        private readonly string device = Path.GetTempFileName();
        /// <summary>
        /// Set by Report so that Init can block until the callback fires.
        /// </summary>
        private readonly AutoResetEvent reported = new AutoResetEvent(false);
        private bool isOpen;

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(IPrinterDeviceInfo.Setting, null);
            File.Delete(device);
        }

        /// <summary>
        /// Returns the open state the callback reported, and fails the test if no report arrives
        /// within five seconds.
        /// </summary>
        private bool Init(Action<int, object> initUSB, string printers)
        {
            Environment.SetEnvironmentVariable(IPrinterDeviceInfo.Setting, printers);
            initUSB(1, null);
            Assert.True(reported.WaitOne(5000));
            return isOpen;
        }

        private void Report(bool open)
        {
            isOpen = open;
            reported.Set();
        }

        [Fact]
        public void NgUsbHelperOpensAndWritesTheM110X()
        {
            NgUsbHelper helper = new NgUsbHelper();
            helper.TransfEventShowUSB += Report;

            // With the variable unset, nothing opens.
            Assert.False(Init(helper.InitUSB, null));
            // Only the M110X entry points at the temp file, so bytes showing up there prove that
            // entry was the one opened.
            Assert.True(Init(helper.InitUSB, @"T300|USB\VID_4348&PID_5739\0001|/dev/null;M110X |USB\VID_2E3C&PID_5750\0001|" + device));
            helper.Writer(new byte[] { 0x1D, 0x76, 0x30, 0x00 });
            Assert.Equal(new byte[] { 0x1D, 0x76, 0x30, 0x00 }, File.ReadAllBytes(device));

            // Running InitUSB again without an M110X entry reports closed and clears the held
            // device.
            Assert.False(Init(helper.InitUSB, @"T300|USB\VID_4348&PID_5739\0001|/dev/null"));
            Assert.Null(helper._usbDevice);
        }

        [Fact]
        public void T300speUsbHelperOpensAndWritesItsDeviceID()
        {
            T300speUsbHelper helper = new T300speUsbHelper();
            helper.TransfEventShowUSB += Report;

            Assert.True(Init(helper.InitUSB, @"T300|USB\VID_4348&PID_5739\Q1470000000000|" + device));
            helper.Writer(new byte[] { 0x53, 0x49 });
            Assert.Equal(new byte[] { 0x53, 0x49 }, File.ReadAllBytes(device));

            // Same vendor and product IDs but a different serial part does not open, so the match
            // depends on the full device ID.
            Assert.False(Init(helper.InitUSB, @"T300|USB\VID_4348&PID_5739\0001|" + device));
            Assert.Null(helper._usbDevice);
        }
    }
}
