/*
 * Describes one printer from two sources. Its public setters match the column aliases
 * DAL_PrinterInfo selects, such as printerName, printerSeries, printerSN, dpi, bBluetooth and
 * wifi_support_flag. The PrinterDeviceInfo constructor copies USB identity data and derives VID,
 * PID and usbPath from it. VID, PID and DriverName have no setter, and Name, DeviceID, USBDeviceID
 * and UsbPort have private setters, so only that constructor fills them; the parameterless
 * constructor leaves them null.
 */
using Aimo.USB;
using System;
using System.Text.RegularExpressions;

namespace UtilityDiagnosticTool.Common.Model
{
    public class PrinterInfoModel
    {
        /// <summary>
        /// ╙б©И╗·├Ч(UDT╨д╧Ч)
        /// </summary>
        public string printerName
        {
            get;
            set;
        }
        /// <summary>
        /// ╙б©И╗·├Ч(UDT╨д╧Ч)
        /// </summary>
        public string printerNameEx
        {
            get;
            set;
        }
        /// <summary>
        /// ╙б©Ии©┤╛(UDT╨д╧Ч)
        /// </summary>
        public string printerSN
        {
            get;
            set;
        }
        /// <summary>
        /// ╙б©Ии©┤╛(UDT╨д╧Ч)
        /// </summary>
        public string printerSeries
        {
            get;
            set;
        }
        /// <summary>
        /// ╙б©ИDPI(UDT╨д╧Ч)
        /// </summary>
        public int dpi
        {
            get;
            set;
        }
        /// <summary>
        /// ╧ы│╥┐ЙA╤бBluetooth(UDT╨д╧Ч)
        /// </summary>
        public string bBluetooth
        {
            get;
            set;
        }
        /// <summary>
        /// ╙б©Иmac(┤С╙Д©√╚Ё╤м╞Ф╠Ё╪р,лл╤╬)
        /// </summary>
        public string macAddress
        {
            get;
            set;
        }
        /// <summary>
        /// ╙б©И╦щ╝└USB╧р╣╪н╤╧б(UDT╨д╧Ч)
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// ╙б©И╦щ╝└USB╧р╣╪н╤╧бID(╞╔╙Ё 账 api)
        /// </summary>
        public string DeviceID { get; private set; }
        /// <summary>
        /// ╙б©И╦щ╝└USB╧р╣╪н╤╧бID(WMI USB)
        /// </summary>
        public string USBDeviceID { get; private set; }
        /// <summary>
        /// ╙б©И╦щ╝└USB╧р╣╪н╤╧бVID
        /// </summary>
        public string VID
        {
            get;
        }
        /// <summary>
        /// ╙б©И╦щ╝└USB╧р╣╪н╤╧бPID
        /// </summary>
        public string PID
        {
            get;
        }
        /// <summary>
        /// ╙б©И╦щ╝└USB╧р╣╪н╤╧бVID&PID
        /// </summary>
        public string[] HardwareID
        {
            get;
            set;
        }
        /// <summary>
        /// ╙б©И╦щ╝└USB╧р╣╪н╤╧бПу╘┐8ио╨кшгь6кЁ
        /// </summary>
        public string UsbPort { get; private set; }
        public string DriverName
        {
            get;
        }
        public string usbPath { set; get; }
        public string version { set; get; }
        public string T_sample01 { set; get; }
        public string T_sample02 { set; get; }
        public string wifi_support_flag { get; set; }

        public PrinterInfoModel()
        {
        }

        /// <summary>
        /// A null printerDeviceInfo leaves every property at its default. USBDeviceID must not be
        /// null, because Regex.Match throws on a null input.
        /// </summary>
        public PrinterInfoModel(PrinterDeviceInfo printerDeviceInfo)
        {
            if (printerDeviceInfo != null)
            {
                USBDeviceID = printerDeviceInfo.USBDeviceID;
                DeviceID = printerDeviceInfo.DeviceID;
                string temp = "";
                // The pattern is case-sensitive and needs uppercase hex:
                // "USB\VID_0483&PID_5740\A1" matches with the value "VID_0483&PID_5740". DeviceID
                // is tried only when USBDeviceID has no such match.
                Match m = Regex.Match(USBDeviceID, @"VID_[0-9|A-F]{4}&PID_[0-9|A-F]{4}");
                if (m.Success)
                {
                    // The offsets are fixed in the matched text: characters 4 to 7 are the VID
                    // ("0483") and characters 13 to 16 are the PID ("5740").
                    VID = m.Value.Substring(4, 4);
                    PID = m.Value.Substring(13, 4);
                    // Turning backslashes into '#' gives the path form, for example
                    // "USB#VID_0483&PID_5740#A1".
                    temp = printerDeviceInfo.USBDeviceID.Replace(@"\", "#");
                }
                else
                {
                    // Fallback match against DeviceID. If it also fails, VID and PID stay null and
                    // temp stays "", so usbPath ends up as "\\?\" followed directly by "#{...}".
                    m = Regex.Match(DeviceID, @"VID_[0-9|A-F]{4}&PID_[0-9|A-F]{4}");
                    if (m.Success)
                    {
                        VID = m.Value.Substring(4, 4);
                        PID = m.Value.Substring(13, 4);
                        temp = printerDeviceInfo.DeviceID.Replace(@"\", "#");
                    }
                }

                UsbPort = printerDeviceInfo.UsbPort;
                DriverName = printerDeviceInfo.DriverName;
                Name = printerDeviceInfo.Name;
                // The result is "\\?\", then the '#'-separated ID, then "#" and a fixed GUID in
                // braces, for example
                // "\\?\USB#VID_0483&PID_5740#A1#{28d78fad-5a12-11d1-ae5b-0000f803a8c2}".
                usbPath = "\\\\?\\" + temp + "#{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";
            }
        }
    }
}
