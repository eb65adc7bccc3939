using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Management;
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
        /// The printer under test. The SN and Bluetooth screens keep this instance, so it is
        /// filled, never replaced.
        /// </summary>
        private readonly PrinterInfoModel printerInfoModel = new PrinterInfoModel();
        private List<PrinterInfoModel> usbPrinters = new List<PrinterInfoModel>();
        private USBDevice usbDevice;
        /// <summary>
        /// The device interface path of the connected USB printer.
        /// </summary>
        private string usbPath;
        private SerialPort serialPort;
        /// <summary>
        /// What the printer sent since the last command went out.
        /// </summary>
        private readonly List<byte> received = new List<byte>();

        private readonly Uc_SN ucSN;
        private readonly Uc_BT_Test ucBT;
        private readonly Uc_NGRegister ucNG;
        private readonly Uc_CommTool ucComm;
        /// <summary>
        /// 自动搜索: reports the USB devices that are plugged in or out.
        /// </summary>
        private readonly ManagementEventWatcher usbWatcher;

        public MainWindow()
        {
            InitializeComponent();
            Global.printerInfoModels = PrinterConst.GetPrinterInfo() ?? new List<PrinterInfoModel>();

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

            usbWatcher = new ManagementEventWatcher("SELECT * FROM __InstanceOperationEvent WITHIN 1 WHERE TargetInstance ISA 'Win32_USBControllerDevice'");
            usbWatcher.EventArrived += UsbWatcher_EventArrived;
            usbWatcher.Start();
        }

        #region 连接打印机
        /// <summary>
        /// Lists the B246D found on a serial port and the USB printers; a USB row's port is its path.
        /// </summary>
        private void btn_Search_Click(object sender, RoutedEventArgs e)
        {
            SearchPrinters();
        }

        private DataTable SearchPrinters()
        {
            Disconnect();
            usbPrinters = GetUsbPrinters();
            DataTable dt = new SerialPortHelper().GetProductNumBySerialPort();
            foreach (var printer in usbPrinters)
            {
                dt.Rows.Add(printer.Name, printer.usbPath);
            }
            dg_Printers.ItemsSource = dt.DefaultView;
            dg_Printers.SelectedIndex = dt.Rows.Count > 0 ? 0 : -1;
            return dt;
        }

        private static List<PrinterInfoModel> GetUsbPrinters()
        {
            return new IPrinterDeviceInfo().GetConnectedPrinters().Select(o => new PrinterInfoModel(o)).ToList();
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
                usbPath = usbPrinter.usbPath;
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
                usbPath = null;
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
        /// characters, then the MAC, and hands the printer to the defect registration. With
        /// 自动测试 ticked, a printer that was found is then tested as 开始测试 does.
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
            // The defect registration writes into the model it gets, so it gets its own copy.
            ucNG.SetPrinterInfo(new PrinterInfoModel
            {
                printerSN = printerInfoModel.printerSN,
                version = printerInfoModel.version,
                printerName = printerInfoModel.printerName,
                printerSeries = printerInfoModel.printerSeries,
                dpi = printerInfoModel.dpi,
                bBluetooth = printerInfoModel.bBluetooth,
                wifi_support_flag = printerInfoModel.wifi_support_flag,
                macAddress = printerInfoModel.macAddress
            });
            if (!string.IsNullOrWhiteSpace(sn) && ucBT.cb_AutoTest.IsChecked == true)
            {
                ucBT.StartTest(printerInfoModel);
            }
        }

        /// <summary>
        /// The printer's MAC as the SN screen reads it: SSSGETMAC with Bluetooth, else WIFI
        /// GET_BLE_MAC with Wi-Fi, else Global.macExist.
        /// </summary>
        private string ReadMac()
        {
            if (printerInfoModel.bBluetooth == "1")
            {
                return Query(Command.SSSGETMAC.ToString()) ?? "";
            }
            return printerInfoModel.wifi_support_flag == "1" ? Query("WIFI GET_BLE_MAC") ?? "" : Global.macExist;
        }

        /// <summary>
        /// Hands each plug-in or removal of a USB device to the window's dispatcher, whose queue
        /// also runs while a message box is open.
        /// </summary>
        private void UsbWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject target = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            USBControllerDevice device = new USBControllerDevice
            {
                Antecedent = target["Antecedent"] as string,
                Dependent = target["Dependent"] as string
            };
            string eventClass = e.NewEvent.ClassPath.ClassName;
            if (eventClass == "__InstanceCreationEvent")
            {
                Dispatcher.BeginInvoke(new Action(() => PrinterArrived(device)));
            }
            else if (eventClass == "__InstanceDeletionEvent")
            {
                Dispatcher.BeginInvoke(new Action(PrinterRemoved));
            }
        }

        /// <summary>
        /// Searches as 搜索打印机 does and connects the USB printer that the device names, else the
        /// B246D found on a serial port. With a printer connected, only a USB printer's arrival
        /// counts, as one plug-in raises an event for each of the device's parts.
        /// </summary>
        private void PrinterArrived(USBControllerDevice device)
        {
            // Dependent names the device as Win32_PnPEntity.DeviceID="USB\\VID_...", backslashes doubled.
            string dependent = (device.Dependent ?? "").Replace("\\\\", "\\");
            Func<PrinterInfoModel, bool> arrived = o => dependent.IndexOf("\"" + o.USBDeviceID + "\"", StringComparison.OrdinalIgnoreCase) >= 0;
            if ((usbDevice != null || serialPort != null) && !GetUsbPrinters().Any(arrived))
            {
                return;
            }
            DataTable dt = SearchPrinters();
            PrinterInfoModel usbPrinter = usbPrinters.FirstOrDefault(arrived);
            if (usbPrinter != null)
            {
                Connect(usbPrinter, usbPrinter.usbPath);
                return;
            }
            foreach (DataRow row in dt.Rows)
            {
                string port = row[1].ToString();
                if (!usbPrinters.Exists(o => o.usbPath == port))
                {
                    Connect(null, port);
                    return;
                }
            }
        }

        /// <summary>
        /// When the connected printer's USB device or serial port is no longer listed, disconnects
        /// and reads again, which leaves the SN empty.
        /// </summary>
        private void PrinterRemoved()
        {
            bool usbGone = usbDevice != null && !GetUsbPrinters().Exists(o => o.usbPath == usbPath);
            bool serialGone = serialPort != null && !SerialPort.GetPortNames().Contains(serialPort.PortName);
            if (usbGone || serialGone)
            {
                Disconnect();
                ReadPrinter();
            }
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
            usbWatcher.Stop();
            ucComm.WriteXml(ucComm.GetUserRecords());
            ucNG.DisposeUSB();
            Disconnect();
        }
        #endregion
    }
}
