// Stand-in for the printer maker's USB library (Aimo.USB). No USB printer is reachable here, so
// the printers "connected" are the ones that the setting UDT_USB_PRINTERS lists, and a file stands
// for each device: what is written to the printer is appended to its file. The setting holds
// entries split by ';', each "name|device ID|file", e.g.
//   M110X|USB\VID_2E3C&PID_5750\0001|/tmp/m110x.prn
// The stand-in devices never answer, so OnUsbDataReceived is never raised.
using System;
using System.Collections.Generic;
using System.IO;

namespace Aimo.USB
{
    public class PrinterDeviceInfo
    {
        public string Name { get; set; }
        public string DeviceID { get; set; }
        public string USBDeviceID { get; set; }
        public string UsbPort { get; set; }
        public string DriverName { get; set; }

        /// <summary>
        /// The file that stands for the device.
        /// </summary>
        internal string FilePath { get; set; }

        internal void Write(byte[] data, int length)
        {
            using (FileStream fs = new FileStream(FilePath, FileMode.Append, FileAccess.Write))
            {
                fs.Write(data, 0, length);
            }
        }
    }

    /// <summary>
    /// Lists the printers connected to this machine.
    /// </summary>
    public class IPrinterDeviceInfo
    {
        public const string Setting = "UDT_USB_PRINTERS";

        public List<PrinterDeviceInfo> GetConnectedPrinters()
        {
            List<PrinterDeviceInfo> printers = new List<PrinterDeviceInfo>();
            string setting = Environment.GetEnvironmentVariable(Setting);
            if (string.IsNullOrWhiteSpace(setting))
            {
                return printers;
            }
            foreach (string entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split('|');
                if (parts.Length == 3)
                {
                    printers.Add(new PrinterDeviceInfo
                    {
                        Name = parts[0].Trim(),
                        DeviceID = parts[1].Trim(),
                        USBDeviceID = parts[1].Trim(),
                        UsbPort = "USB" + (printers.Count + 1).ToString("000"),
                        DriverName = parts[0].Trim(),
                        FilePath = parts[2].Trim()
                    });
                }
            }
            return printers;
        }

        /// <summary>
        /// The listed printer whose device ID carries the VID and PID given as hex text, or null.
        /// </summary>
        internal static PrinterDeviceInfo Find(string vid, string pid)
        {
            string ids = ("VID_" + vid + "&PID_" + pid).ToUpperInvariant();
            return new IPrinterDeviceInfo().GetConnectedPrinters().Find(o => o.USBDeviceID.ToUpperInvariant().Contains(ids));
        }
    }

    public delegate void UsbDataReceivedHandler(byte[] data);

    /// <summary>
    /// One USB printer, opened by its VID, PID and device interface path.
    /// </summary>
    public class USBDevice
    {
        private readonly ushort vid;
        private readonly ushort pid;
        private readonly string usbPath;
        private PrinterDeviceInfo device;

        public event UsbDataReceivedHandler OnUsbDataReceived;

        public USBDevice(ushort vid, ushort pid, string usbPath)
        {
            this.vid = vid;
            this.pid = pid;
            this.usbPath = usbPath ?? "";
        }

        public bool IsOpen
        {
            get { return device != null; }
        }

        /// <summary>
        /// Opens the listed printer whose VID and PID are this device's and whose device ID the
        /// path is built from; with no such printer the device stays closed.
        /// </summary>
        public void Open()
        {
            PrinterDeviceInfo printer = IPrinterDeviceInfo.Find(vid.ToString("X4"), pid.ToString("X4"));
            if (printer != null && usbPath.ToUpperInvariant().Contains(printer.USBDeviceID.Replace(@"\", "#").ToUpperInvariant()))
            {
                device = printer;
            }
        }

        public void Close()
        {
            device = null;
        }

        public void Write(byte[] data)
        {
            if (device != null)
            {
                device.Write(data, data.Length);
            }
        }
    }
}
