using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using Aimo.USB;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑: finds and connects the printer under test, reads it, and answers
    /// the events of the four screens through that connection.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The printer under test. The screens keep this instance, so it is filled, never replaced.
        /// </summary>
        private readonly PrinterInfoModel printerInfoModel = new PrinterInfoModel();
        private List<PrinterInfoModel> usbPrinters = new List<PrinterInfoModel>();
        private USBDevice usbDevice;
        private SerialPort serialPort;
        /// <summary>
        /// What the printer sent since the last command went out.
        /// </summary>
        private readonly List<byte> received = new List<byte>();

        private readonly Uc_SN ucSN;
        private readonly Uc_BT_Test ucBT;
        private readonly Uc_NGRegister ucNG;
        private readonly Uc_CommTool ucComm;

        public MainWindow()
        {
            InitializeComponent();
            Global.printerInfoModels = PrinterConst.GetPrinterInfo();

            ucSN = new Uc_SN(printerInfoModel, Global.printerInfoModels, 1);
            ucSN.TransfEventWriter += UcSN_TransfEventWriter;
            ucSN.TransfEventSNupdate += UcSN_TransfEventSNupdate;
            ucBT = new Uc_BT_Test();
            ucBT.TransfEventWriterBT += UcBT_TransfEventWriterBT;
            ucNG = new Uc_NGRegister();
            ucComm = new Uc_CommTool();
            ucComm.TransfEventWriter += data => Send(data);

            tab_SN.Content = ucSN;
            tab_BT.Content = ucBT;
            tab_NG.Content = ucNG;
            tab_Comm.Content = ucComm;
            ReadPrinter();
        }

        #region 连接打印机
        /// <summary>
        /// Lists the B246D found on a serial port and the USB printers; a USB row's port is its path.
        /// </summary>
        private void btn_Search_Click(object sender, RoutedEventArgs e)
        {
            Disconnect();
            usbPrinters = new IPrinterDeviceInfo().GetConnectedPrinters().Select(o => new PrinterInfoModel(o)).ToList();
            DataTable dt = new SerialPortHelper().GetProductNumBySerialPort();
            foreach (var printer in usbPrinters)
            {
                dt.Rows.Add(printer.Name, printer.usbPath);
            }
            dg_Printers.ItemsSource = dt.DefaultView;
            dg_Printers.SelectedIndex = dt.Rows.Count > 0 ? 0 : -1;
        }

        private void btn_Connect_Click(object sender, RoutedEventArgs e)
        {
            DataRowView row = dg_Printers.SelectedItem as DataRowView;
            if (row == null)
            {
                MessageBox.Show("请先搜索并选择打印机", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            string port = row[1].ToString();
            PrinterInfoModel usbPrinter = usbPrinters.Find(o => o.usbPath == port);
            Connect(usbPrinter, port);
        }

        private void btn_SetPort_Click(object sender, RoutedEventArgs e)
        {
            Disconnect();
            string port = txt_Port.Text.Trim();
            if (!new SerialPortHelper().CheckPortState(port))
            {
                MessageBox.Show("端口" + port + "没有找到打印机" + PrinterConst.Name_B246D, "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            Connect(null, port);
        }

        /// <summary>
        /// Opens the USB printer, or with none the serial port as SerialPortHelper opens its ports,
        /// then reads the printer.
        /// </summary>
        private void Connect(PrinterInfoModel usbPrinter, string portName)
        {
            Disconnect();
            if (usbPrinter != null)
            {
                usbDevice = new USBDevice(Convert.ToUInt16(usbPrinter.VID, 16), Convert.ToUInt16(usbPrinter.PID, 16), usbPrinter.usbPath);
                usbDevice.OnUsbDataReceived += Received;
                usbDevice.Open();
            }
            else
            {
                serialPort = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
                serialPort.RtsEnable = true;
                serialPort.WriteTimeout = 500;
                serialPort.ReadTimeout = 500;
                serialPort.DataReceived += SerialPort_DataReceived;
                try
                {
                    serialPort.Open();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            ReadPrinter();
        }

        private void Disconnect()
        {
            if (usbDevice != null)
            {
                usbDevice.OnUsbDataReceived -= Received;
                usbDevice.Close();
                usbDevice = null;
            }
            if (serialPort != null)
            {
                serialPort.DataReceived -= SerialPort_DataReceived;
                serialPort.Close();
                serialPort = null;
            }
        }

        /// <summary>
        /// Reads SN and version, takes the model's data from the row of its first four SN
        /// characters, then the MAC, and hands the printer to the defect registration.
        /// </summary>
        private void ReadPrinter()
        {
            string sn = Query(Command.SSSGETSN.ToString()) ?? "";
            printerInfoModel.printerSN = sn;
            printerInfoModel.version = Query(Command.SSSGETVERSION.ToString()) ?? "";
            PrinterInfoModel row = null;
            if (Global.printerInfoModels != null && sn.Length >= 4)
            {
                row = Global.printerInfoModels.Find(o => o.printerSN == sn.Substring(0, 4));
            }
            printerInfoModel.printerName = row != null ? row.printerName : "";
            printerInfoModel.printerSeries = row != null ? row.printerSeries : "";
            printerInfoModel.dpi = row != null ? row.dpi : 0;
            printerInfoModel.bBluetooth = row != null ? row.bBluetooth : "";
            printerInfoModel.wifi_support_flag = row != null ? row.wifi_support_flag : "";
            printerInfoModel.macAddress = ReadMac();

            txt_PrinterState.Text = string.IsNullOrWhiteSpace(sn) ? "没有找到打印机" :
                "打印机：" + printerInfoModel.printerName + "  SN：" + sn + "  固件版本：" + printerInfoModel.version + "  MAC：" + printerInfoModel.macAddress;
            ucNG.SetPrinterInfo(printerInfoModel);
        }

        /// <summary>
        /// The printer's MAC, or Global.macExist when it has no Bluetooth.
        /// </summary>
        private string ReadMac()
        {
            return printerInfoModel.bBluetooth == "1" ? Query(Command.SSSGETMAC.ToString()) ?? "" : Global.macExist;
        }
        #endregion

        #region 收发数据
        /// <summary>
        /// Sends the bytes to the printer after dropping what it sent before. False when no printer
        /// is connected or the port fails.
        /// </summary>
        private bool Send(byte[] data)
        {
            lock (received)
            {
                received.Clear();
            }
            try
            {
                if (usbDevice != null && usbDevice.IsOpen)
                {
                    usbDevice.Write(data);
                    return true;
                }
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Write(data, 0, data.Length);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Sends the command with CRLF and returns the value that the reply holds after
        /// "command:", up to the line's end: "" when none comes in waitTime ms, null on a port error.
        /// </summary>
        private string Query(string command, int waitTime = 3000)
        {
            if (!Send(Encoding.ASCII.GetBytes(command + "\r\n")))
            {
                return null;
            }
            string value = "";
            for (int i = 0; i <= waitTime; i += 10)
            {
                string reply;
                lock (received)
                {
                    reply = Encoding.Default.GetString(received.ToArray());
                }
                int index = reply.IndexOf(command + ":");
                if (index >= 0)
                {
                    value = reply.Substring(index + command.Length + 1);
                    int end = value.IndexOfAny(new[] { '\r', '\n' });
                    if (end >= 0)
                    {
                        return value.Substring(0, end).Trim();
                    }
                }
                Thread.Sleep(10);
            }
            return value.Trim();
        }

        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort port = (SerialPort)sender;
            byte[] data = new byte[port.BytesToRead];
            port.Read(data, 0, data.Length);
            Received(data);
        }

        private void Received(byte[] data)
        {
            lock (received)
            {
                received.AddRange(data);
            }
            ucComm.GetDataReceived(data);
        }
        #endregion

        #region 界面事件
        /// <summary>
        /// SSSWSN: 1 when the SN that the printer then reports is the one written, 0 when not, -1
        /// on a port error. SSSGETVERSION: the last number in the version. MAC queries: 1 with a
        /// MAC, 0 without. Anything else is sent as it is.
        /// </summary>
        private int UcSN_TransfEventWriter(SnParameter snParameter)
        {
            switch (snParameter.command)
            {
                case Command.SSSWSN:
                    string sn = Send(snParameter.data) ? Query(Command.SSSGETSN.ToString()) : null;
                    if (sn == null)
                    {
                        return -1;
                    }
                    return sn == snParameter.erpSN ? 1 : 0;
                case Command.SSSGETVERSION:
                    ucSN.version = Query(Encoding.ASCII.GetString(snParameter.data).Trim()) ?? "";
                    Match number = Regex.Match(ucSN.version, @"(\d+)\D*$");
                    int version;
                    return number.Success && int.TryParse(number.Groups[1].Value, out version) ? version : 0;
                case Command.SSSGETMAC:
                case Command.WIFI_GET_BLE_MAC:
                    ucSN.mac = Query(Encoding.ASCII.GetString(snParameter.data).Trim()) ?? "";
                    return string.IsNullOrWhiteSpace(ucSN.mac) ? 0 : 1;
                default:
                    return Send(snParameter.data) ? 1 : -1;
            }
        }

        /// <summary>
        /// Sends the command, then the firmware file; true when both went out to the printer.
        /// </summary>
        private bool UcSN_TransfEventSNupdate(string filePath, Command command)
        {
            byte[] firmware = new FileHelper().FileToByteArr(filePath);
            return firmware != null && Send(Encoding.ASCII.GetBytes(command + "\r\n")) && Send(firmware);
        }

        private void UcBT_TransfEventWriterBT(Command command, byte[] data, int printCount, bool bLearn)
        {
            if (command == Command.SSSGETMAC)
            {
                printerInfoModel.macAddress = ReadMac();
                ucBT.StartTest(printerInfoModel);
                return;
            }
            if (bLearn)
            {
                Send(Encoding.ASCII.GetBytes(Command.SSSLEARN + "\r\n"));
            }
            for (int i = 0; i < printCount; i++)
            {
                Send(data);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            ucComm.WriteXml(ucComm.GetUserRecords());
            ucNG.DisposeUSB();
            Disconnect();
        }
        #endregion
    }
}
