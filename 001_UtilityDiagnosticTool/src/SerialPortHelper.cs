/*
 * Finds devices on serial ports and drives an IVT Bluetooth test box. GetProductNumBySerialPort
 * and CheckPortState send SSSGETTYPE at 115200 baud and look for B246D in the reply.
 * GetTestBoxNumBySerialPort tells an IVT box from a FEASYCOM one. LinkMac runs work mode, connect,
 * serial number read and disconnect, in that order. Commands are written on the caller's thread,
 * while replies arrive in serialPortBLE_DataReceived on the port's event thread. The two sides
 * share only bleState, byteSourceSP, testBoxDataReceived and bReadFinish, and every method reuses
 * the one serialPort field, so calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool
{
    public class SerialPortHelper
    {
        /// <summary>
        /// LinkMac, IvtConnectMac and IvtGetSN raise TransfEventWriter without a null check, so a
        /// handler must be attached before calling them. bRed is true only for the
        /// failed-connection message.
        /// </summary>
        public delegate void DelegateWriter(string data, bool bRed);
        public event DelegateWriter TransfEventWriter;
        private string strPortDataReceived = "";
        private string serialPortName = "";
        /// <summary>
        /// Each probe and LinkMac assigns a new SerialPort here. SetWorkMode, IVT_ConnectMac,
        /// IVT_GetSN and IvtCutOffMac set it to null after a write error, and from then on their
        /// writes are skipped.
        /// </summary>
        SerialPort serialPort;
        private int iWaitTime = 100;
        /// <summary>
        /// Holds the reply text for the current step. A sender clears it before writing, the
        /// handler fills it once it recognises the reply, and the sender reads it after waiting.
        /// </summary>
        string testBoxDataReceived = "";
        /// <summary>
        /// The handler sets this to true when the reply for the current bleState is complete. It is
        /// cleared before a command is sent and polled with 1 ms sleeps.
        /// </summary>
        bool bReadFinish = false;
        /// <summary>
        /// Collects the bytes received since the last clear. A reply can arrive over several
        /// DataReceived events, so the handler appends each chunk and decodes the whole buffer
        /// every time.
        /// </summary>
        List<byte> byteSourceSP = new List<byte>();
        private BLEModel bleModel { get; set; }
        /// <summary>
        /// IvtConnectMac sets 1, IvtGetSN sets 2 and IvtCutOffMac sets 3; 0 is only the starting
        /// value. The handler ignores any reply that does not fit the current value, so the value
        /// must be set before the command is written.
        /// </summary>
        private int bleState = 0;//0 搜索mac，1 连接mac，2 搜索sn,3 断开mac
        /// <summary>
        /// Returns a table of printer name and port name, with headers taken from the
        /// str_PrinterName and str_PortType resources, so Application.Current must define both. The
        /// scan stops at the first B246D reply, so the table has zero or one row. Ports that fail
        /// to open, stay silent or answer something else are closed and skipped.
        /// </summary>
        public DataTable GetProductNumBySerialPort()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(Application.Current.FindResource("str_PrinterName").ToString(), typeof(string));
            dt.Columns.Add(Application.Current.FindResource("str_PortType").ToString(), typeof(string));
            string[] saPorts = System.IO.Ports.SerialPort.GetPortNames();
            if (saPorts.Length != 0)
            {
                // Walks the names from the end of the array to the start, so if several ports
                // would match, the one listed last wins.
                for (int i = saPorts.Length-1; i>=0;i--)
                {
                    string sPortName = saPorts[i];
                    serialPort = new SerialPort(sPortName, 115200, Parity.None, 8, StopBits.One);
                    serialPort.ReceivedBytesThreshold = 1; //阀值
                    serialPort.RtsEnable = true;   //自动请求发送
                    serialPort.WriteTimeout = 500;  //写入超时
                    serialPort.ReadTimeout = 500;  //读取超时
                    try
                    {
                        // A busy or missing port throws here. The error is ignored and the IsOpen
                        // check below skips that port.
                        serialPort.Open();
                    }
                    catch
                    {
                        //没有打开该串口的打印机
                    }
                    if (serialPort.IsOpen)
                    {
                        // The SSSGETTYPE text goes through String2HexHelper to hex, gets 0D0A (CR
                        // LF) appended, and is turned back into bytes.
                        byte[] WriteBuffer = String2HexHelper.strToToHexByte(String2HexHelper.StringToHexString("SSSGETTYPE", Encoding.ASCII) + "0D0A");
                        try
                        {
                            serialPort.Write(WriteBuffer, 0, WriteBuffer.Length);
                        }
                        catch (Exception)
                        {

                        }
                        byte[] ReadBuffer;
                        try
                        {
                                                                          //等待接收数据超时的时间（单位：毫秒）
                            int getDataTime = 0;
                            // Polls up to 500 times, at least 1 ms each, for the first byte, then
                            // waits 50 ms more so the rest can arrive. It reads only what is
                            // buffered by then; with no reply the buffer and res are empty.
                            while (serialPort.BytesToRead == 0)
                            {
                                getDataTime++;
                                System.Threading.Thread.Sleep(1);
                                if (getDataTime >= 500)
                                {
                                    break;
                                }
                            }
                            System.Threading.Thread.Sleep(50);
                            getDataTime = 0;
                            ReadBuffer = new byte[serialPort.BytesToRead];
                            serialPort.Read(ReadBuffer, 0, ReadBuffer.Length);
                        }
                        catch (Exception)
                        {
                            // A device that errors or is removed while probed is closed and skipped.
                            serialPort.Close();
                            continue;
                        }
                        string res = Encoding.Default.GetString(ReadBuffer);
                        System.Console.WriteLine(res);
                        if (!string.IsNullOrWhiteSpace(res))
                        {
                            // A reply that names B246DB also contains B246D, so it is listed as
                            // B246D.
                            if (res.Contains(PrinterConst.Name_B246D))
                            {
                                DataRow dr = dt.NewRow();
                                dr[0] = PrinterConst.Name_B246D;
                                dr[1] = sPortName;
                                dt.Rows.Add(dr);
                                serialPort.Close();
                                break;
                            }
                        }
                        serialPort.Close();
                    }

                }
            }
            return dt;
        }
        /// <summary>
        /// Returns true only when comNum is among the current port names, the port opens, and its
        /// reply contains B246D. The name match is exact and case-sensitive, so "com3" fails where
        /// the system lists "COM3". No ports, an empty reply or a read error all give false, and an
        /// opened port is closed before returning.
        /// </summary>
        public bool  CheckPortState(string comNum)
        {
            bool bcheckPort = true;
            

            string[] saPorts = System.IO.Ports.SerialPort.GetPortNames();
            if (saPorts.Length != 0)
            {
                if (!saPorts.Contains(comNum))
                {
                    return false;
                }
                serialPort = new SerialPort(comNum, 115200, Parity.None, 8, StopBits.One);
                serialPort.ReceivedBytesThreshold = 1; //阀值
                serialPort.RtsEnable = true;   //自动请求发送
                serialPort.WriteTimeout = 500;  //写入超时
                serialPort.ReadTimeout = 500;  //读取超时
                try
                {
                    serialPort.Open();
                }
                catch
                {
                    //没有打开该串口的打印机
                    bcheckPort = false;
                }
                if (serialPort.IsOpen)
                {
                    byte[] WriteBuffer = String2HexHelper.strToToHexByte(String2HexHelper.StringToHexString("SSSGETTYPE", Encoding.ASCII) + "0D0A");
                    try
                    {
                        serialPort.Write(WriteBuffer, 0, WriteBuffer.Length);
                    }
                    catch (Exception)
                    {
                        bcheckPort = false;
                    }

                    byte[] ReadBuffer;
                    try
                    {
                        //等待接收数据超时的时间（单位：毫秒）
                        int getDataTime = 0;
                        while (serialPort.BytesToRead == 0)
                        {
                            getDataTime++;
                            System.Threading.Thread.Sleep(1);
                            if (getDataTime >= 500)
                            {
                                break;
                            }
                        }
                        System.Threading.Thread.Sleep(50);
                        getDataTime = 0;
                        ReadBuffer = new byte[serialPort.BytesToRead];
                        serialPort.Read(ReadBuffer, 0, ReadBuffer.Length);
                    }
                    catch (Exception)
                    {
                        // A device that errors or is removed while probed is closed and counts as not
                        // connected.
                        serialPort.Close();
                        return false;
                    }
                    string res = Encoding.Default.GetString(ReadBuffer);
                    System.Console.WriteLine(res);
                    if (!string.IsNullOrWhiteSpace(res))
                    {
                        if (res.Contains(PrinterConst.Name_B246D))
                        {
                            bcheckPort = true;
                        }
                        else
                        {
                            bcheckPort = false;
                        }
                    }
                    else
                    {
                        bcheckPort = false;
                    }
                    serialPort.Close();
                }
                else
                {
                    bcheckPort = false;
                }
            }
            else
            {
                bcheckPort = false;
            }
            return bcheckPort;
        }

        /// <summary>
        /// Probes every port except COM1 (compared case-insensitively) and returns at most one
        /// entry, mapping the port name to IVT or FEASYCOM. The IVT query is sent first, and the
        /// second query only if the first reply lacks "OK", so a box answering OK to both is
        /// recorded as IVT. A silent port costs two full waits in GetTestBoxType, about 2 × 3050 ms
        /// on Windows 10.
        /// </summary>
        public Dictionary<string, string> GetTestBoxNumBySerialPort()
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            string[] saPorts = System.IO.Ports.SerialPort.GetPortNames();
            if (saPorts.Length != 0)
            {
                for (int i = saPorts.Length - 1; i >= 0; i--)
                {
                    string sPortName = saPorts[i];
                    if (sPortName.ToUpper().Equals("COM1"))
                    {
                        continue;
                    }
                    try
                    {
                        serialPort = new SerialPort(sPortName, 115200, Parity.None, 8, StopBits.One);
                        serialPort.ReceivedBytesThreshold = 1; //阀值
                        serialPort.RtsEnable = true;   //自动请求发送
                        serialPort.WriteTimeout = 5000;  //写入超时
                        serialPort.ReadTimeout = 5000;  //读取超时
                        try
                        {
                            serialPort.Open();
                        }
                        catch
                        {
                            //没有打开该串口的打印机
                        }
                        if (serialPort.IsOpen)
                        {
                            byte[] WriteBuffer = new byte[] { 0x41, 0x54, 0x2B, 0x47, 0x56, 0x45, 0x52, 0x0D, 0x0A };
                            strPortDataReceived = GetTestBoxType(WriteBuffer);
                            if (!string.IsNullOrWhiteSpace(strPortDataReceived) && strPortDataReceived.Contains("OK") && strPortDataReceived.Contains("OK"))
                            {
                                pairs.Add(sPortName,BleTypeEnum.IVT.ToString());
                                serialPort.Close();
                                break;
                            }
                            byte[] WriteBuffer2 = new byte[] { 0x41, 0x54, 0x2B, 0x56, 0x45, 0x52, 0x0D, 0x0A};
                            strPortDataReceived = GetTestBoxType(WriteBuffer2);
                            if (!string.IsNullOrWhiteSpace(strPortDataReceived) && strPortDataReceived.Contains("OK"))
                            {
                                pairs.Add(sPortName, BleTypeEnum.FEASYCOM.ToString());
                                serialPort.Close();
                                break;
                            }
                            serialPort.Close();
                        }
                    }
                    catch (Exception)
                    {
                        serialPort?.Close();
                    }
                    
                }
            }

            
            return pairs;
        }

        private Dictionary<string, string> JL_COM()
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            // 使用WMI查询串口信息
            var searcher = new System.Management.ManagementObjectSearcher(@"SELECT * FROM Win32_PnPEntity WHERE Caption LIKE '%(COM%'");
            foreach (System.Management.ManagementObject port in searcher.Get())
            {
                string caption = port["Caption"].ToString();
                string deviceId = port["DeviceID"].ToString();
                if (caption.Contains("(COM"))
                {
                    //将获取到的数据筛选出来
                    int vidIndex = deviceId.IndexOf("VID_") + 4;
                    int pidIndex = deviceId.IndexOf("PID_") + 4;
                    string VID = deviceId.Substring(vidIndex, 4);
                    string PID = deviceId.Substring(pidIndex, 4);

                    if (VID.Equals("3230") && PID.Equals("3030"))
                    {
                        //获取目前通迅的COM
                        var regex = new System.Text.RegularExpressions.Regex(@"\(COM(\d+)\)");
                        var match = regex.Match(caption);
                        string serialName = "";
                        if (match.Success)
                        {
                            var comNumber = match.Groups[1].Value;
                            System.Console.WriteLine("COM Port: " + comNumber);
                            serialName = "COM" + comNumber;

                        }
                        else
                        {
                            System.Console.WriteLine("No COM Port found.");
                        }
                        pairs.Add(serialName, BleTypeEnum.JL.ToString());
                        break;
                    }
                }


            }
            return pairs;
        }

        /// <summary>
        /// Writes to the already open serialPort and returns whatever has arrived, decoded with
        /// Encoding.Default. A write error is ignored, so a silent port yields an empty string
        /// after the full wait. An exception from Read reaches the caller.
        /// </summary>
        private string GetTestBoxType(byte[] WriteBuffer)
        {
            try
            {
                serialPort.Write(WriteBuffer, 0, WriteBuffer.Length);
            }
            catch (Exception)
            {

            }
            //等待接收数据超时的时间（单位：毫秒）
            int getDataTime = 0;
            int WaitTime = 2000;
            // && binds tighter than ||, so the test means version 10.0, or 6.x with x of at least
            // 2, and gives 3000 polls. For example, 6.1 takes the else-if branch and 5.1 keeps the
            // default; both get 2000.
            if (Environment.OSVersion.Version.Major == 10 && Environment.OSVersion.Version.Minor == 0 || Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor >= 2)
            {
                //win10、win8、win8以上
                WaitTime = 3000;
            }
            else if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
            {
                //win7
                WaitTime = 2000;
            }
            while (serialPort.BytesToRead == 0)
            {
                getDataTime++;
                System.Threading.Thread.Sleep(1);
                if (getDataTime >= WaitTime)
                {
                    break;
                }
            }
            System.Threading.Thread.Sleep(50);
            getDataTime = 0;
            byte[] ReadBuffer = new byte[serialPort.BytesToRead];
            serialPort.Read(ReadBuffer, 0, ReadBuffer.Length);
            return Encoding.Default.GetString(ReadBuffer);
        }
        /// <summary>
        /// Opens model.testBoxCom and attaches serialPortBLE_DataReceived only when serialPort is
        /// null or closed; an already open port is reused without attaching the handler again. For
        /// an IVT box it then runs work mode, connect, serial number read and disconnect. Results
        /// go out through TransfEventWriter and the flags set on the caller's model; nothing is
        /// returned. A failed connect closes the port and returns before DoEvents runs, and any
        /// exception also closes the port. Other box names get no commands.
        /// </summary>
        public void LinkMac(BLEModel model, PrinterInfoModel printerInfoModel, bool bSppconn = false)
        {
            bleModel = model;
            try
            {
                if (serialPort == null || !serialPort.IsOpen)
                {
                    serialPort = new SerialPort(model.testBoxCom, 115200, Parity.None, 8, StopBits.One);
                    serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPortBLE_DataReceived);
                    serialPort.ReceivedBytesThreshold = 1; //阀值
                    serialPort.RtsEnable = true;   //自动请求发送
                    serialPort.Open();
                }
                if (model.testBoxName.Equals(BleTypeEnum.IVT.ToString()))
                {

                    // If SetWorkMode nulls serialPort, the Ivt calls skip their writes, the
                    // connect check fails, and the closing calls below see null.
                    SetWorkMode();
                    //******************************
                    //连接mac
                    //******************************
                    model = IvtConnectMac(model, printerInfoModel.macAddress);
                    if (model.bConnectResult)
                    {
                        TransfEventWriter("测试盒子连接蓝牙成功", false);
                        System.Threading.Thread.Sleep(1000);
                    }
                    else
                    {
                        TransfEventWriter("测试盒子连接蓝牙失败", true);
                        //关闭串口
                        serialPort?.Dispose();
                        serialPort?.Close();
                        return;
                    }
                    //******************************
                    //获取SN
                    //******************************
                    model= IvtGetSN(model, printerInfoModel.printerSN);
                    if (!string.IsNullOrWhiteSpace(model.SN))
                    {
                        TransfEventWriter("打印机设备号：" + model.SN, false);
                    }
                    //******************************
                    //断开mac连接
                    //******************************
                    IvtCutOffMac(model);
                    //关闭串口
                    serialPort?.Dispose();
                    serialPort?.Close();
                }
            }
            catch (Exception)
            {
                //关闭串口
                serialPort?.Dispose();
                serialPort?.Close();
            }
            RefreshControl.DoEvents();
        }

        /// <summary>
        /// Runs on the port's event thread. It sleeps 100 ms so more bytes gather, reads into a
        /// zeroed ReadBufferSize buffer, and trims the trailing zeros with ByteCut. It then appends
        /// the bytes to byteSourceSP and decodes the whole accumulation, so a reply split across
        /// events is seen in full. It acts by bleState, and any exception is swallowed, leaving
        /// bReadFinish unchanged.
        /// </summary>
        void serialPortBLE_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            System.Threading.Thread.Sleep(100);
            try
            {
                byte[] ReadBuffer = new byte[serialPort.ReadBufferSize];
                if (serialPort.IsOpen)
                {
                    serialPort.Read(ReadBuffer, 0, ReadBuffer.Length);
                    byte cut = 0x00;
                    byte[] bs = ByteCut(ReadBuffer, cut);
                    byteSourceSP.AddRange(bs);
                    ReadBuffer = byteSourceSP.ToArray();
                    string res = Encoding.Default.GetString(ReadBuffer);
                    System.Console.WriteLine(res);
                    //****************************
                    if (bleModel.testBoxName.Equals(BleTypeEnum.IVT.ToString()))
                    {
                        // State 0: the inquiry reply is complete once "INQUIRY COMPLETE!" appears.
                        // The text before the first '!' is kept for IvtScanMac to search.
                        if (bleState == 0)
                        {
                            //搜索mac结果
                            if (res.Contains("INQUIRY COMPLETE!"))
                            {
                                testBoxDataReceived += res;
                                testBoxDataReceived = testBoxDataReceived.Split('!')[0];
                                
                                bReadFinish = true;
                            }
                        }
                        else if (bleState == 1)
                        {
                            //连接mac结果
                            if (res.Contains("OK")&& res.Contains("IM_SPP"))
                            {
                                // Success needs both "OK" and "IM_SPP" in the accumulated text;
                                // only then does the sender stop waiting early.
                                testBoxDataReceived = res;
                                bReadFinish = true;
                            }
                            // A failure reply is stored but does not set bReadFinish.
                            // IVT_ConnectMac therefore waits out its 3000 polls, and IvtConnectMac
                            // finds no IM_SPP and tries again.
                            if (res.Contains("IM_CONN_FAIL:1"))
                            {
                                testBoxDataReceived = res;
                                //失败
                            }
                        }
                        else if (bleState == 2)
                        {
                            //获取SN号
                            byte[] curByte = new byte[] { 0x53, 0x53, 0x53, 0x47, 0x45, 0x54, 0x53, 0x4e, 0x3a };
                            // State 2: searches the raw accumulated bytes for the 9-byte reply
                            // header. Until the header arrives, val is -1 and the buffer keeps
                            // growing.
                            int val = IndexOf(byteSourceSP.ToArray(), curByte);
                            if (val >= 0)
                            {
                                string sResSourceSP_get = String2HexHelper.HexStringToString(BitConverter.ToString(byteSourceSP.ToArray()), Encoding.Default);
                                // The serial number is the 15 characters right after the 9-byte
                                // header. Until all of them have arrived, Substring throws and the
                                // buffer is kept for the next chunk.
                                testBoxDataReceived = sResSourceSP_get.Substring(val + 9, 15);
                                byteSourceSP.Clear();
                                bReadFinish = true;
                            }
                        }
                        else if (bleState == 3)
                        {
                            //断开连接
                            if (res.Contains("OK") && res.Contains("IM_READY"))
                            {
                                // The disconnect reply needs both "OK" and "IM_READY".
                                // IvtCutOffMac only pauses and never reads this result.
                                testBoxDataReceived = res;
                                byteSourceSP.Clear();
                                bReadFinish = true;
                            }
                        }
                    }
                    //****************************
                }
            }
            catch (Exception)
            {
            }
            

        }
        /// <summary>
        /// Returns a copy of b without its trailing run of cut bytes; cut bytes inside the data
        /// stay. For example, {0x31,0x00,0x32,0x00,0x00} with cut 0x00 gives {0x31,0x00,0x32}, and
        /// an array made only of cut bytes gives an empty array.
        /// </summary>
        public byte[] ByteCut(byte[] b, byte cut)
        {
            List<byte> list = new List<byte>();

            list.AddRange(b);

            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] != cut)
                {
                    break;
                }
                else
                {
                    list.RemoveAt(i);
                }
            }
            byte[] rs = new byte[list.Count];
            for (int j = 0; j < list.Count; j++)
            {
                rs[j] = list[j];
            }
            return rs;
        }
        private int search(byte[] haystack, byte[] needle)
        {
            for (var i = 0; i <= haystack.Length - needle.Length; i++)
            {
                if (match(haystack, needle, i))
                {
                    return i;
                }
            }
            return -1;
        }
        private bool match(byte[] haystack, byte[] needle, int start)
        {
            if (needle.Length + start > haystack.Length)
            {
                return false;
            }
            else
            {
                for (var i = 0; i < needle.Length; i++)
                {
                    if (needle[i] != haystack[i + start])
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Returns the first index where find occurs in data, or -1. If find is longer than data
        /// the loop never runs and -1 is returned; an empty find matches at 0. Each position builds
        /// a Skip/Take sequence, so the cost grows with the length of data times the length of
        /// find.
        /// </summary>
        public int IndexOf(byte[] data, byte[] find)
        {
            for (int i = 0; i <= data.Length - find.Length; i++)
            {
                if (data.Skip(i).Take(find.Length).SequenceEqual(find))
                {
                    //找到第一个byte,返回索引
                    return i;
                }
            }
            return -1;
        }

        #region IVT 都是16进制数据格式
        /// <summary>
        /// Puts the IVT box into work mode 3 before connecting. A write error closes the port and
        /// sets serialPort to null, which makes every later step skip its write.
        /// </summary>
        private void SetWorkMode()
        {
            // GetATCommand turns the text into hex digits, "0D0A" adds CR LF, and strToToHexByte
            // turns the digits back into bytes.
            byte[] vlist = strToToHexByte(GetATCommand("AT+WORKMODE=3") + "0D0A");
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Write(vlist, 0, vlist.Length);
                    // No reply is awaited here; the pause only separates this command from the
                    // connect that follows.
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception)
            {
                serialPort.Close();
                serialPort = null;
            }
        }
        /// <summary>
        /// Makes up to three inquiries. Success is a case-sensitive substring match of macAddress
        /// in the stored reply, and it sets bScanResult on the passed model. The handler fills that
        /// reply only while bleState is 0.
        /// </summary>
        public BLEModel IvtScanMac(PrinterInfoModel printerInfoModel, BLEModel bleModel)
        {
            //******************************
            //搜索mac
            //******************************
            for (int i = 0; i < 3; i++)
            {
                IVT_ScanMac();
                if (testBoxDataReceived.Contains(printerInfoModel.macAddress))
                {
                    bleModel.bScanResult = true;
                    bReadFinish = false;
                    testBoxDataReceived = "";
                    break;
                }
            }
            return bleModel;
        }
        private void IVT_ScanMac()
        {
            //IVT 搜索mac
            testBoxDataReceived = "";
            byteSourceSP.Clear();
            bReadFinish = false;
            iWaitTime = 2000;
            byte[] vlist = strToToHexByte(GetATCommand("AT+INQUIRY=5,10") + "0D0A");
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Write(vlist, 0, vlist.Length);
                    while (!bReadFinish)
                    {
                        System.Threading.Thread.Sleep(1);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Sets bleState to 1 before any write, then makes up to three attempts, reporting each
        /// one. An attempt succeeds if the stored text contains "IM_SPP"; when every attempt is
        /// silent, the total is about 3 × 3000 polls. Returns the model it was given, with
        /// bConnectResult set on success.
        /// </summary>
        public BLEModel IvtConnectMac(BLEModel bleModel, string printerMac)
        {
            bleState = 1;
            iWaitTime = 100;
            for (int i = 1; i<=3;i++)
            {
                TransfEventWriter("IVT连接蓝牙 第"+i.ToString()+"次" ,false);
                Console.WriteLine("IVT连接蓝牙 第" + i.ToString() + "次");
                IVT_ConnectMac(printerMac);
                if (testBoxDataReceived.Contains("IM_SPP"))
                {
                    bleModel.bConnectResult = true;
                        break;
                }
                
            }
            return bleModel;
        }
        /// <summary>
        /// Clears the shared reply state, writes AT+BTCONNADDR= followed by printerMac, and polls
        /// bReadFinish about 3000 times. After a write error serialPort is null, so later attempts
        /// return at once without writing.
        /// </summary>
        private void IVT_ConnectMac(string printerMac)
        {
            testBoxDataReceived = "";
            byteSourceSP.Clear();
            bReadFinish = false;
            //0d0a
            byte[] vlist = strToToHexByte(GetATCommand("AT+BTCONNADDR=" + printerMac)+"0D0A");
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Write(vlist, 0, vlist.Length);
                    int times = 0;
                    while (!bReadFinish)
                    {
                        System.Threading.Thread.Sleep(1);
                        if (times > 3000)
                        {
                            break;
                        }
                        times++;
                    }
                }
            }
            catch (Exception)
            {
                serialPort.Close();
                serialPort = null;
            }
        }
        /// <summary>
        /// Sets bleState to 2 and clears bReadFinish before the attempts. An attempt succeeds when
        /// the 15 characters the handler extracted contain sn; for example, sn "ABC" matches
        /// "XYZABC123456789". Success sets SN, bReadSNResult and bBLEOK on the passed model.
        /// </summary>
        public BLEModel IvtGetSN(BLEModel bleModel,string sn)
        {
            bleState = 2;
            bReadFinish = false;
            for (int i = 1; i <= 3; i++)
            {
                Console.WriteLine("IVT获取SN 第" + i.ToString() + "次");
                TransfEventWriter("IVT获取SN 第" + i.ToString() + "次", false);
                IVT_GetSN();
                if (testBoxDataReceived.Contains(sn))
                {
                    bleModel.SN = testBoxDataReceived;
                    bleModel.bReadSNResult = true;

                    bleModel.bBLEOK = true;
                    break;
                }
            }
            return bleModel;
        }

        /// <summary>
        /// Clears the reply text and buffer, pauses 1000 ms, sends AT+SEND with the payload shown,
        /// and polls bReadFinish about 3000 times. The answer is parsed only in state 2, so
        /// bleState must already be 2, as IvtGetSN sets it.
        /// </summary>
        public void IVT_GetSN()
        {
            //IVT AT+SEND=535353474554534E0D0A
            testBoxDataReceived = "";
            byteSourceSP.Clear();
            System.Threading.Thread.Sleep(1000);
            byte[] vlist = strToToHexByte(GetATCommand("AT+SEND=535353474554534e0d0a")+"0D0A");
            iWaitTime = 100;
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Write(vlist, 0, vlist.Length);
                    int WaitTime = 3000;
                    int getDataTime = 0;
                    while (!bReadFinish)
                    {
                        getDataTime++;
                        System.Threading.Thread.Sleep(1);
                        if (getDataTime >= WaitTime)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                serialPort.Close();
                serialPort = null;
            }
        }
        /// <summary>
        /// Sets bleState to 3, clears the shared reply state, sends AT+DISC and pauses 100 ms. A
        /// write error closes the port and sets serialPort to null.
        /// </summary>
        public void IvtCutOffMac(BLEModel bleModel)
        {
            bleState = 3;
            Console.WriteLine("IVT断开蓝牙");
            testBoxDataReceived = "";
            byteSourceSP.Clear();
            bReadFinish = false;
            byte[] vlist = strToToHexByte(GetATCommand("AT+DISC")+"0D0A");

            iWaitTime = 100;
            try
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Write(vlist, 0, vlist.Length);
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception)
            {
                serialPort.Close();
                serialPort = null;
            }
        }
        /// <summary>
        /// Replaces each character with the uppercase hex form of its code, with no separator. For
        /// example, "AT" gives 'A' = 65 = 41 and 'T' = 84 = 54, so the result is "4154".
        /// </summary>
        private string GetATCommand(string input)
        {
                char[] values = input.ToCharArray();
                string res = "";
                foreach (char letter in values)
                {
                    // Get the integral value of the character. 
                    int value = Convert.ToInt32(letter);
                    // Convert the decimal value to a hexadecimal value in string form. 
                    string hexOutput = string.Format("{0:X}", value);
                    res += hexOutput;
                }
                return res;
        }
        /// <summary>
        /// Removes spaces, then parses each pair of hex digits into a byte, so "41 54 0D0A" becomes
        /// {0x41, 0x54, 0x0D, 0x0A}. A pair that is not valid hex makes Convert.ToByte throw a
        /// FormatException.
        /// </summary>
        internal static byte[] strToToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }
        #endregion
    }
}
