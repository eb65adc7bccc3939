// Stand-in for a label printer's USB library (XP-H500E). No such printer is reachable here: it is
// looked for among the printers that the USB stand-in's setting UDT_USB_PRINTERS lists (see
// AimoUsb.cs), by the VID and PID given as hex text, and what is written is appended to its file.
using System.Collections.Generic;
using System.Text;
using Aimo.USB;

public static class XPH500EPrint
{
    private static readonly List<PrinterDeviceInfo> handles = new List<PrinterDeviceInfo>();

    /// <summary>
    /// Returns a handle for the printer, or -1 when it is not there.
    /// </summary>
    public static int OpenUsb(byte[] pid, byte[] vid)
    {
        PrinterDeviceInfo printer = IPrinterDeviceInfo.Find(Encoding.ASCII.GetString(vid), Encoding.ASCII.GetString(pid));
        if (printer == null)
        {
            return -1;
        }
        int handle = handles.FindIndex(o => o.FilePath == printer.FilePath);
        if (handle < 0)
        {
            handles.Add(printer);
            handle = handles.Count - 1;
        }
        return handle;
    }

    public static void WriteUsb(ushort handle, byte[] data, ushort length)
    {
        if (handle < handles.Count)
        {
            handles[handle].Write(data, length);
        }
    }
}
