// Stand-in for a label printer vendor's driver library (TSCLIB). No label printer is reachable
// here: the calls compose the TSPL job, and closeport appends it to "<printer name>.prn" in the
// folder that the setting UDT_TSC_OUTPUT names. Without the setting no port opens and nothing is
// written.
using System;
using System.IO;
using System.Text;

public static class TSCLIB_DLL
{
    public const string Setting = "UDT_TSC_OUTPUT";

    private static string printer;
    private static readonly StringBuilder job = new StringBuilder();

    public static int openport(string printerName)
    {
        job.Clear();
        printer = string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable(Setting)) ? null : printerName;
        return printer == null ? 0 : 1;
    }

    /// <summary>
    /// Label width and height in mm, speed, density, sensor (0 gap), gap height and gap offset in mm.
    /// </summary>
    public static int setup(string width, string height, string speed, string density, string sensor, string vertical, string offset)
    {
        Line("SIZE " + width + " mm," + height + " mm");
        Line("GAP " + vertical + " mm," + offset + " mm");
        Line("SPEED " + speed);
        return Line("DENSITY " + density);
    }

    public static int clearbuffer()
    {
        return Line("CLS");
    }

    public static int barcode(string x, string y, string type, string height, string readable, string rotation, string narrow, string wide, string code)
    {
        return Line("BARCODE " + x + "," + y + ",\"" + type + "\"," + height + "," + readable + "," + rotation + "," + narrow + "," + wide + ",\"" + code + "\"");
    }

    /// <summary>
    /// Text in a font of the system, of fontheight dots.
    /// </summary>
    public static int windowsfont(int x, int y, int fontheight, int rotation, int fontstyle, int fontunderline, string szFaceName, string content)
    {
        return Line("TEXT " + x + "," + y + ",\"" + szFaceName + "\"," + rotation + "," + fontheight + "," + fontheight + ",\"" + content + "\"");
    }

    public static int sendcommand(string printercommand)
    {
        return Line(printercommand);
    }

    public static int printlabel(string set, string copy)
    {
        return Line("PRINT " + set + "," + copy);
    }

    public static int closeport()
    {
        if (printer == null)
        {
            return 0;
        }
        File.AppendAllText(Path.Combine(Environment.GetEnvironmentVariable(Setting), printer + ".prn"), job.ToString());
        job.Clear();
        printer = null;
        return 1;
    }

    private static int Line(string command)
    {
        if (printer == null)
        {
            return 0;
        }
        job.Append(command).Append("\r\n");
        return 1;
    }
}
