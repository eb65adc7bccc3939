/*
 * Runs a printer Bluetooth diagnostic from a WPF control and then hands sample-label print jobs to
 * whoever subscribes to TransfEventWriterBT. StartTest logs the printer data and checks Bluetooth
 * in one of two ways. With the PC-radio option it calls CheckBluetooth, which sends a request and
 * waits for BtConnection_OnDataReceived to set bBleResult. Otherwise it calls CheckTestBox and
 * SerialPortHelper.LinkMac, which report through bleModel.bBLEOK. If that check passes, or the
 * printer has no Bluetooth, the printer series picks GetSampleData3 or two passes of
 * GetSampleData2 and GetSampleData to build the job bytes. Most log writes go through
 * Dispatcher.Invoke, and the paper-type combo box picks the label format in every sample builder.
 */
using Aimo.PDF;
using InTheHand.Net.Bluetooth;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Tools.BLE;
using UtilityDiagnosticTool.Common.Model;
using Brushes = System.Windows.Media.Brushes;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// Uc_BT_Test.xaml 的交互逻辑
    /// </summary>
    public partial class Uc_BT_Test : UserControl
    {
        /// <summary>
        /// Shared pass flag for the PC-radio path. The connection's data callback sets it, while
        /// the wait loop in GetUSBResult_P3Max and the result check in StartTest read it. StartTest
        /// and CheckBluetooth clear it before each attempt.
        /// </summary>
        private bool bBleResult = false;

        private System.Drawing.Image pdfData;

        /// <summary>
        /// Arguments are the command, the payload bytes, a print count and the learn flag.
        /// StartTest and both button handlers raise the event; sending the bytes is left entirely
        /// to the subscriber.
        /// </summary>
        public delegate void DelegateWriter(Command command, byte[] data, int printCount, bool bLearn);  //定义用来发送数据的委托
        public event DelegateWriter TransfEventWriterBT;

        /// <summary>
        /// StartTest sets this. GetSampleData2 and GetSampleData3 read its dpi and fall back to
        /// their own defaults while it is null, for example when the sample button is pressed
        /// before any test has run.
        /// </summary>
        private PrinterInfoModel _printerInfoModel;
        public Uc_BT_Test()
        {
            InitializeComponent();
            // Index 0 and any other index choose different label setups in GetSampleData,
            // GetSampleData2 and GetSampleData3, so a valid selection must exist from the start.
            com_PaperType.SelectedIndex = 0;
        }

        /// <summary>
        /// 蓝牙模块信息
        /// </summary>
        public BLEModel bleModel { get; set; }

        /// <summary>
        /// 测试样张数据
        /// </summary>
        private byte[] sampleData { get; set; }

        /// <summary>
        /// 开始测试
        /// </summary>
        /// <param name="printerInfoModel"></param>
        public void StartTest(PrinterInfoModel printerInfoModel)
        {
            // Stored first because the sample builders called later read the printer dpi from the
            // field, not from the parameter.
            _printerInfoModel = printerInfoModel;
            bool bSystemBT = false;
            bool bLearn = false;
            // Times the whole run, including building and handing off the sample jobs, and the
            // elapsed time is logged at the end even when printerInfoModel is null.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Clears the log of the previous run and resets its colour.
            txtOutText.Text = "";
            txtOutText.Foreground = Brushes.DodgerBlue;
            if (printerInfoModel != null)
            {
                bool IsTestBLE = false;

                this.Dispatcher.Invoke(
                        () =>
                        {
                            txtOutText.Text += "测试开始：" + System.Environment.NewLine;  
                            txtOutText.Text += "打印机信息：" + System.Environment.NewLine + "打印机SN：" + printerInfoModel.printerSN + System.Environment.NewLine + "打印机固件版本：" + printerInfoModel.version + System.Environment.NewLine;
                            // The flag is compared with the string "1". Any other value is logged
                            // as no Bluetooth, leaves IsTestBLE false and skips the Bluetooth
                            // section.
                            if (printerInfoModel.bBluetooth.Equals("1"))
                            {
                                if (!string.IsNullOrWhiteSpace(printerInfoModel.macAddress))
                                {
                                    txtOutText.Text += "打印机蓝牙地址：" + printerInfoModel.macAddress + System.Environment.NewLine;
                                    IsTestBLE = true;
                                }
                                else
                                {
                                    // IsTestBLE stays false here as well, so the Bluetooth section
                                    // below is skipped and the sample-print condition sees the
                                    // same state as for a printer without Bluetooth.
                                    txtOutText.Text += "打印机蓝牙地址获取失败，测试NG" + System.Environment.NewLine;
                                    txtOutText.Foreground = Brushes.Red;
                                    IsTestBLE = false;
                                }
                            }
                            else
                            {
                                txtOutText.Text += "打印机蓝牙地址：此机器不支持蓝牙" + System.Environment.NewLine;
                            }

                            // The checkbox values are copied into locals inside the Invoke, so the
                            // rest of the run uses these values and does not touch the controls
                            // again.
                            bSystemBT = (bool)cb_SystemBT.IsChecked;
                            bLearn = (bool)cb_Learn.IsChecked;
                        }
                    );
                RefreshControl.DoEvents();

                bool IsBleResult = false;
                if (IsTestBLE)
                {
                    // A PC-radio result from an earlier run must not count for this one.
                    bBleResult = false;
                    // An existing test-box model is reused, so its result flags and SN are cleared
                    // to make LinkMac's outcome the only thing the check below sees.
                    if(bleModel != null)
                    {
                        bleModel.bBLEOK=false;
                        bleModel.bScanResult=false;
                        bleModel.bConnectResult=false;
                        bleModel.bReadSNResult=false;
                        bleModel.SN = "";
                    }
                    else
                    {
                        // Without a model and without the PC-radio option, CheckTestBox searches
                        // the serial ports. It either creates bleModel with a box name or leaves
                        // it null.
                        if (!bSystemBT)
                        {
                            CheckTestBox();
                        }
                    }
                    // The check runs when a named test box exists or the PC radio is chosen.
                    // Otherwise nothing is tried and the result falls through to NG.
                    if ((bleModel != null && !string.IsNullOrWhiteSpace(bleModel.testBoxName)) | bSystemBT)
                    {
                        this.Dispatcher.Invoke(
                            () =>
                            {
                                txtOutText.Text += "蓝牙模块测试测试开始*************************************" + System.Environment.NewLine;
                                RefreshControl.DoEvents();
                            }
                        );
                        if (bSystemBT)
                        {
                            // The return value is not used; the outcome is read from bBleResult
                            // below.
                            CheckBluetooth(printerInfoModel.macAddress);
                        }
                        else
                        {
                            // Test-box path: the helper's log messages reach the text box through
                            // SerialPortHelper_TransfEventWriter. LinkMac is expected to leave its
                            // verdict in bleModel.bBLEOK.
                            SerialPortHelper serialPortHelper = new SerialPortHelper();
                            serialPortHelper.TransfEventWriter += new SerialPortHelper.DelegateWriter(SerialPortHelper_TransfEventWriter);
                            serialPortHelper.LinkMac(bleModel, printerInfoModel, false);
                        }
                    }
                    // && binds tighter than ||, so this reads as (box model present and OK) or
                    // PC-radio flag set. Either path alone passes.
                    if (bleModel != null && bleModel.bBLEOK || bBleResult)
                    {
                        this.Dispatcher.Invoke(
                                () =>
                                {
                                    txtOutText.Text += "蓝牙模块测试：OK" + System.Environment.NewLine;
                                    txtOutText.Foreground = Brushes.DodgerBlue;
                                    // Dispatcher.Invoke is synchronous, so IsBleResult is set
                                    // before the check below reads it.
                                    IsBleResult = true;
                                }
                            );
                    }
                    else
                    {
                        this.Dispatcher.Invoke(
                                () =>
                                {
                                    txtOutText.Text += "蓝牙模块测试：NG" + System.Environment.NewLine;
                                    txtOutText.Foreground = Brushes.Red;
                                    IsBleResult = false;
                                }
                            );
                    }
                }
                //蓝牙功能正常，或是没有机器没有蓝牙
                if ((IsTestBLE && IsBleResult) || !IsTestBLE)
                {
                    // The first four characters of the SN are the key into
                    // Global.printerInfoModels. For example, a printerSN of "ABCD1234" looks up
                    // "ABCD". A missing list, an SN shorter than four characters, or no match
                    // means no sample is sent.
                    if (Global.printerInfoModels != null && !string.IsNullOrWhiteSpace(printerInfoModel.printerSN) && printerInfoModel.printerSN.Length >= 4)
                    {
                        string sn_qz = printerInfoModel.printerSN.Substring(0, 4);
                        var model = Global.printerInfoModels.Find(o => o.printerSN == sn_qz);
                        if (model != null)
                        {
                            // Copies the series from the matching entry onto the current printer's
                            // model.
                            _printerInfoModel.printerSeries = model.printerSeries;

                            // The two series named here use the PNG-based GetSampleData3; every
                            // other series gets two PDF-based jobs.
                            if (model.printerSeries.Equals("650") || model.printerSeries.Equals("650Pro"))
                            {
                                sampleData = GetSampleData3(model);
                                if (sampleData != null && sampleData.Length != 0)
                                {
                                    // The box accepts only typed digits; an empty box, or text that
                                    // does not parse, prints no copies.
                                    int.TryParse(txtPrintCount.Text.Trim(), out int printcount);
                                    TransfEventWriterBT(Command.TestSample, sampleData, printcount, bLearn);
                                }
                            }
                            else
                            {
                                // Pass i = 0 renders one PDF at a fixed 148 dpi. Pass i = 1
                                // renders the label PDF at the printer's dpi and adds the MAC QR
                                // code. Each non-empty result is raised as its own job.
                                for (int i = 0; i < 2; i++)
                                {
                                    sampleData = GetSampleData2(printerInfoModel.macAddress, i);
                                    if (sampleData != null && sampleData.Length != 0)
                                    {
                                        // From the second pass on, the learn flag is cleared, so
                                        // only the i = 0 job can carry it.
                                        if (i > 0)
                                            bLearn = false;
                                        int.TryParse(txtPrintCount.Text.Trim(), out int printcount);
                                        TransfEventWriterBT(Command.TestSample, sampleData, printcount, bLearn);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            sw.Stop();
            this.Dispatcher.Invoke(
                () =>
                {
                    txtOutText.Text += "本次测试花费时长：" + sw.Elapsed.ToString() + System.Environment.NewLine;
                }
            );
        }

        /// <summary>
        /// 获取pdf样张的图片信息
        /// </summary>
        /// <returns></returns>
        private System.Drawing.Image GetPdfSampleData()
        {
            string pdfPath = AppDomain.CurrentDomain.BaseDirectory + "SampleBLE\\面单测试样张pre-paid\u00A0mailing\u00A0label\u00A04x6\u00A0(poshamark)2024-4-16加内黑框.pdf";
            if (System.IO.File.Exists(pdfPath))
            {
                // Returns the image that PdfConvert.ReadPdf produces. A missing file logs in red
                // and returns null.
                PdfConvert convert = new PdfConvert();
                return convert.ReadPdf(pdfPath);
            }
            else
            {
                this.Dispatcher.Invoke(
                        () =>
                        {
                            txtOutText.Text += "未找到PDF样张文件" + System.Environment.NewLine;
                            txtOutText.Foreground = Brushes.Red;
                        }
                    );
            }
            return null;
        }

        /// <summary>
        /// 获取测试样张
        /// </summary>
        private byte[] GetSampleData(string macAddress, System.Drawing.Image pdfImage, int dpi)
        {
            // Rounds the canvas width up to a whole number of bytes at 8 pixels per byte, then
            // centres the image. For example, a width of 802 gives 808, and (808 - 802) / 2 = 3
            // pixels of left margin.
            decimal Width = Math.Ceiling(Convert.ToDecimal(pdfImage.Width) / 8) * 8;
            decimal LeftX = Math.Round((Width - pdfImage.Width) / 2, 0);
            // Uses the rounded width with the source height. The canvas is cleared to white so the
            // padding columns stay blank.
            Bitmap templateBmp = new Bitmap(Convert.ToInt32(Width), pdfImage.Height);
            Graphics Graphics = Graphics.FromImage(templateBmp);
            Graphics.Clear(System.Drawing.Color.White); //清空画布 
            // SingleBitPerPixelGridFit draws text without anti-aliasing.
            Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
            Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            Graphics.DrawImage(pdfImage, Convert.ToInt32(LeftX), 0, pdfImage.Width, pdfImage.Height);

            string address = "";
            // With an empty MAC no QR code or text is drawn, and the job contains only the page
            // image.
            if (!string.IsNullOrWhiteSpace(macAddress))
            {
                // A colon goes after every odd index except the last character. For example,
                // "AABBCCDDEEFF" becomes "AA:BB:CC:DD:EE:FF".
                for (int i = 0; i < macAddress.Length; i++)
                {
                    address += macAddress[i].ToString();
                    if (i % 2 != 0 && i != 0 && i != macAddress.Length - 1)
                    {
                        address += ":";
                    }
                }

                // The QR code is 200 pixels square, or 300 when dpi is exactly 300.
                int QRWidth = 200;
                if (dpi == 300)
                {
                    QRWidth = Convert.ToInt32(QRWidth * 1.5);
                }
                CreaterQRCodeHelper createrQRCodeHelper = new CreaterQRCodeHelper();
                var qrBitmap = createrQRCodeHelper.Create2DCode(address, "0", "2", QRWidth, QRWidth);
                // dpi <= 203 covers the 148, 197 and 198 values that GetSampleData2 passes. Higher
                // values use the second set of fixed coordinates. In both branches the address
                // text sits just above the QR code.
                if (dpi <= 203)
                {
                    Graphics.DrawImage(qrBitmap, 560, 576, qrBitmap.Width, qrBitmap.Height);
                    System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 14, System.Drawing.FontStyle.Regular);
                    Graphics.DrawString(address, drawFont, System.Drawing.Brushes.Black, new System.Drawing.PointF(570, 560));
                }
                else
                {
                    Graphics.DrawImage(qrBitmap, 840, 840, qrBitmap.Width, qrBitmap.Height);
                    System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 21, System.Drawing.FontStyle.Regular);
                    Graphics.DrawString(address, drawFont, System.Drawing.Brushes.Black, new System.Drawing.PointF(855, 810));
                }

                qrBitmap.Dispose();
            }
            Graphics.Dispose();

            // The first four bytes of the converter's output are left out, so only the remaining
            // bytes follow the BITMAP header as pixel data.
            byte[] bytes = BitmapToNVHelper.transferToNvH2(templateBmp);
            byte[] bytesPic = new byte[bytes.Length - 4];
            Array.Copy(bytes, 4, bytesPic, 0, bytes.Length - 4);

            // The selection is read through the Dispatcher because this method may run off the UI
            // thread.
            int paper = 0;
            this.Dispatcher.Invoke(
                        () =>
                        {
                            paper = com_PaperType.SelectedIndex;
                        }
                    );

            string strTscSetup = "";
            // Paper 0 gets a gap-based setup with the bitmap at y = 4; any other index gets a
            // black-line setup with the bitmap at y = 0. BITMAP takes the width in bytes, so a
            // width of 808 prints as 101. This stays whole because Width is a multiple of 8.
            if (paper == 0)
            {
                strTscSetup = "SIZE 102 mm,152 mm\r\n" +
               "                GAP 3 mm, 0 mm\r\n" +
               "                OFFSET 0 mm\r\n" +
               "                SET TEAR ON\r\n" +
               "                SPEED 5\r\n" +
               "                DENSITY 8\r\n" +
               "                CLS \r\n\r\n" +

               "                BITMAP 0,4," + (Width / 8).ToString() + "," + templateBmp.Height + ",1,";
            }
            else
            {
                strTscSetup = "SIZE 100 mm,150 mm\r\n" +
                   "                REFERENCE 0,0\r\n" +
                   "                BLINE 5 mm,5 mm\r\n" +
                   "                OFFSET 0 mm\r\n" +
                   "                SET TEAR ON\r\n" +
                   "                SPEED 5\r\n" +
                   "                DENSITY 8\r\n" +
                   "                CLS \r\n\r\n" +

                   "                BITMAP 0,0," + (Width / 8).ToString() + "," + templateBmp.Height + ",1,";
            }

            // Prints one set of one copy after the bitmap.
            string strPrint = "PRINT 1,1";
            templateBmp.Dispose();
            // GetHex turns the header and PRINT text into raw bytes. Neither string contains
            // Chinese characters, so only the ASCII branch applies here.
            byte[] bytesTscSetup = GetHex(strTscSetup);
            byte[] bytesStrPrint = GetHex(strPrint);
            byte[] eBytes = new byte[] { 0x0D, 0x0A };

            // Job layout in order: setup text, pixel bytes, eBytes, PRINT text, eBytes. Each
            // CopyTo offset is the sum of the lengths before it.
            byte[] s_sPrintData = new byte[bytesTscSetup.Length + bytesPic.Length + eBytes.Length + bytesStrPrint.Length + eBytes.Length];
            bytesTscSetup.CopyTo(s_sPrintData, 0);
            bytesPic.CopyTo(s_sPrintData, bytesTscSetup.Length);
            eBytes.CopyTo(s_sPrintData, bytesTscSetup.Length + bytesPic.Length);
            bytesStrPrint.CopyTo(s_sPrintData, bytesTscSetup.Length + bytesPic.Length + eBytes.Length);
            eBytes.CopyTo(s_sPrintData, bytesTscSetup.Length + bytesPic.Length + eBytes.Length + bytesStrPrint.Length);

            return s_sPrintData;
        }

        /// <summary>
        /// Writes the bytes as space-separated two-digit uppercase hex into test111.txt in the
        /// application folder. CreateText replaces any earlier content.
        /// </summary>
        private void StreamWriterFile(byte[] resArr)
        {
            var myFile = new System.IO.FileInfo(AppDomain.CurrentDomain.BaseDirectory + "test111.txt");
            System.IO.StreamWriter sw = myFile.CreateText();
            foreach (var b in resArr)
            {
                // "X" does not pad, so 0x0A formats as "A" and the next step turns it into "0A".
                string str16 = b.ToString("X");
                if (str16.Length < 2)
                {
                    str16 = "0" + str16;
                }
                sw.Write(str16 + " ");
            }
            sw.Close();
        }

        /// <summary> 
        /// String转16进制byte数组 
        /// </summary> 
        /// <param name="str">str</param> 
        /// <returns></returns> 
        private byte[] GetHex(string str)
        {
            string hex = "";
            if (!string.IsNullOrWhiteSpace(str))
            {
                for (int j = 0; j < str.Length; j++)
                {
                    // A character goes through GB2312 if it is in the 一-龥 range or IsHanZi says it
                    // encodes to two bytes. All other characters are encoded as ASCII.
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[一-龥]{0,}$");//正则表达式
                    if (regex.IsMatch(str[j].ToString()) || IsHanZi(str[j].ToString()))//判断是否为汉字
                    {
                        hex += String2HexHelper.StringToHexString(str[j].ToString(), Encoding.GetEncoding("GB2312")) + " ";
                    }
                    else
                    {
                        hex += String2HexHelper.StringToHexString(str[j].ToString(), Encoding.ASCII) + " ";
                    }

                }
                if (hex.Contains("\r\n"))
                {
                    hex = hex.Replace("\r\n", "");
                }
            }
            return String2HexHelper.strToToHexByte(hex);
        }

        /// <summary>
        /// 判断是否是汉字
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        private static bool IsHanZi(string ch)
        {
            // Returns true exactly when Encoding.Default gives two bytes, so the result depends on
            // which encoding Encoding.Default is in the running process.
            byte[] b = Encoding.Default.GetBytes(ch);
            if (b.Length == 2)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 判断蓝牙适配器是否已经打开
        /// </summary>
        /// <returns></returns>
        public bool open()
        {

            // With no primary radio, the user is told to turn on Windows Bluetooth, the Bluetooth
            // settings page is opened through the ms-settings URI, and false is returned.
            if (BluetoothRadio.PrimaryRadio == null)
            {
                System.Windows.MessageBox.Show("请先打开Windows蓝牙", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Process.Start("ms-settings:bluetooth");

                return false;
            }
            return true;
        }

        /// <summary>
        /// 用于判断电脑蓝牙是否支持打印机蓝牙
        /// </summary>
        /// <param name="mac_add"></param>
        /// <returns></returns>
        public bool CheckBluetooth(string mac_add)
        {
            // Without a radio, the method returns before any connection is made and bBleResult
            // keeps the value StartTest reset it to.
            if (!open())
            {
                return false;
            }
            bBleResult = false;
            bool bResult = true;
            BtConnection btConnection = new BtConnection(mac_add);
            // Handlers are attached before connecting so that a reply arriving during the request
            // loop is not missed.
            btConnection.OnDataReceived += BtConnection_OnDataReceived;
            btConnection.OnDisconnected += BtConnection_OnDisconnected;

            bool bConnection = false;
            // Up to three support checks, stopping at the first success.
            for (int i = 0; i < 3; i++)
            {
                bConnection = btConnection.CheckBluetoothSupport();
                if(bConnection)
                {
                    break;
                }
            }
            if (bConnection)
            {
                this.Dispatcher.Invoke(
                    () =>
                    {
                        txtOutText.Text += "开始连接打印机蓝牙" + System.Environment.NewLine;
                        txtOutText.Foreground = Brushes.DodgerBlue;
                    }
                );
                RefreshControl.DoEvents();
                // .Result blocks the calling thread until Init finishes.
                bool init = btConnection.Init().Result;
                if (init)
                {
                    this.Dispatcher.Invoke(
                            () =>
                            {
                                txtOutText.Text += "连接打印机蓝牙：OK" + System.Environment.NewLine;
                                txtOutText.Foreground = Brushes.DodgerBlue;
                            }
                  );
                    RefreshControl.DoEvents();
                   
                    // Sends a fixed request up to three times. Each send is followed by a wait of
                    // up to about 3.1 s, which GetUSBResult_P3Max cuts short once the reply
                    // handler sets bBleResult, so the worst case is about 9.3 s.
                    byte[] bytes = new byte[] { 0x53, 0x53, 0x53, 0x47, 0x45, 0x54, 0x53, 0x4E, 0x0D, 0x0A };
                    for (int i = 0; i < 3; i++)
                    {
                        btConnection.Write(bytes);
                        GetUSBResult_P3Max(3000);
                        if (bBleResult)
                            break;
                    }

                    if (!bBleResult)
                    {
                        this.Dispatcher.Invoke(
                                                  () =>
                                                  {
                                                      txtOutText.Text += "连接打印机蓝牙：NG" + System.Environment.NewLine;
                                                      txtOutText.Foreground = Brushes.Red;
                                                  }
                                              );
                        RefreshControl.DoEvents();
                        bResult = false;
                    }
                    else
                    {
                        // Short pause after a successful reply, before the connection is disposed.
                        System.Threading.Thread.Sleep(100);
                        RefreshControl.DoEvents();
                    }
                    
                    // The connection is disposed on every branch: here, on Init failure and when
                    // support is not found.
                    btConnection.Dispose();
                }
                else
                {
                    btConnection.Dispose();
                    this.Dispatcher.Invoke(
                                             () =>
                                             {
                                                 txtOutText.Text += "连接打印机蓝牙：NG" + System.Environment.NewLine;
                                                 txtOutText.Foreground = Brushes.Red;
                                             }
                                         );
                 
                    RefreshControl.DoEvents();
                    bResult = false;
                }
            }
            else
            {
                btConnection.Dispose();
                this.Dispatcher.Invoke(
                                         () =>
                                         {
                                             txtOutText.Text += "未找到电脑蓝牙支持：NG" + System.Environment.NewLine;
                                             txtOutText.Foreground = Brushes.Red;
                                         }
                                     );
                RefreshControl.DoEvents();
                bResult = false;
            }
            // True only when the printer replied. Every failure branch logs NG and returns false.
            return bResult;
        }

        /// <summary>
        /// 等待读取结果《P3Max》
        /// </summary>
        /// <param name="waitTime"></param>
        /// <returns></returns>
        private bool GetUSBResult_P3Max(int waitTime)
        {
            // Sleeps in 100 ms steps while i <= waitTime and bBleResult is unset. With waitTime
            // 3000 that is at most 31 sleeps. Callers check bBleResult themselves rather than this
            // return value, and any exception ends the wait quietly.
            bool result = false;
            try
            {
                for (int i = 0; i <= waitTime && !bBleResult; i += 100)
                {
                    if (bBleResult)
                    {
                        result = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception)
            {

            }
            return result;
        }

        /// <summary>
        /// Only logs the disconnect and changes no result state.
        /// </summary>
        private void BtConnection_OnDisconnected(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(
                                    () =>
                                    {
                                        txtOutText.Text += "蓝牙已断开" + System.Environment.NewLine;
                                    }
                                );

            RefreshControl.DoEvents();
        }

        /// <summary>
        /// A reply of 26 or more bytes counts as success: the flag is set and the bytes are logged
        /// as an SN decoded with Encoding.Default. Null or shorter replies are ignored, and 1 is
        /// returned in every case.
        /// </summary>
        private int BtConnection_OnDataReceived(byte[] data)
        {
            if(data != null)
            {
                if (data != null && data.Length >= 26)
                {
                    bBleResult = true;
                    string sn = Encoding.Default.GetString(data);
                
                    this.Dispatcher.Invoke(
                    () =>
                    {
                        txtOutText.Text += "通过蓝牙获取SN：" + sn + System.Environment.NewLine;
                    }
                );
                    RefreshControl.DoEvents();

                }
            }
            
            return 1;
        }

        /// <summary>
        /// Appends each test-box message. Foreground applies to the whole control, so the colour of
        /// the last message, red when bRed is set and blue otherwise, colours the entire log.
        /// </summary>
        private void SerialPortHelper_TransfEventWriter(string data, bool bRed)
        {
            this.Dispatcher.Invoke(
                    () =>
                    {
                        txtOutText.Text += data + System.Environment.NewLine;
                        if (bRed)
                        {
                            txtOutText.Foreground = Brushes.Red;
                        }
                        else
                        {

                            txtOutText.Foreground = Brushes.DodgerBlue;
                        }

                        RefreshControl.DoEvents();
                    }
                );
        }

        /// <summary>
        /// Raises a fixed request as Command.SSSGETMAC with a print count of 0 and the current
        /// learn checkbox value. Any reply is handled by the subscriber.
        /// </summary>
        private void btn_StartTest_Click(object sender, RoutedEventArgs e)
        {
            //发送给打印机
                TransfEventWriterBT(Command.SSSGETMAC, new byte[] { 0x53, 0x53, 0x53, 0x47, 0x45, 0x54, 0x4D, 0x41, 0x43, 0x0D, 0x0A }, 0, (bool)cb_Learn.IsChecked);
        }

        /// <summary>
        /// 查找测试盒子com
        /// </summary>
        private string CheckTestBox()
        {
            // StartTest calls this only while bleModel is null, so the serial-port search runs and
            // a fresh model is created first.
            Dictionary<string, string> ComDics = null;
            if (bleModel == null)
            {
                bleModel = new BLEModel();
                SerialPortHelper serialPortHelper = new SerialPortHelper();
                ComDics = serialPortHelper.GetTestBoxNumBySerialPort();

            }
            if (ComDics != null && ComDics.Count > 0)
            {
                // When several ports are returned, each iteration overwrites the last, so the last
                // entry in enumeration order ends up as the test box.
                foreach (var item in ComDics)
                {
                    bleModel.testBoxCom = item.Key;
                    bleModel.testBoxName = item.Value;
                }

                this.Dispatcher.Invoke(
                        () =>
                        {
                            txtOutText.Text += "测试盒子名称：" + bleModel.testBoxName + System.Environment.NewLine;
                            txtOutText.Text += "测试盒子端口号：" + bleModel.testBoxCom + System.Environment.NewLine;
                            txtOutText.Foreground = Brushes.DodgerBlue;
                        }
                    );
            }
            else
            {
                // Resetting to null makes StartTest skip the test-box link and report the
                // Bluetooth test as NG.
                bleModel = null;
                this.Dispatcher.Invoke(
                        () =>
                        {
                            txtOutText.Text += "没有找到测试盒子com" + System.Environment.NewLine;
                            txtOutText.Foreground = Brushes.Red;
                        }
                    );
            }
            RefreshControl.DoEvents();
            return "";
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects any typed text containing a non-digit, which keeps txtPrintCount numeric for
            // the int.TryParse calls.
            System.Text.RegularExpressions.Regex reg1 = new System.Text.RegularExpressions.Regex(@"[^0-9]+");
            e.Handled = reg1.IsMatch(e.Text);
        }

        /// <summary>
        /// Lets callers outside this control append a line to the log through the Dispatcher.
        /// </summary>
        public void ShowText(string msg)
        {
            this.Dispatcher.Invoke(
                        () =>
                        {
                            txtOutText.Text += msg + System.Environment.NewLine;
                            RefreshControl.DoEvents();
                        });
        }

        /// <summary>
        /// 样张打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_pdfRead_Click(object sender, RoutedEventArgs e)
        {
            // Uses a fixed MAC string from the code and type 1, so the label PDF is rendered at
            // the printer dpi, or the defaults when no test has run, and the copy count comes from
            // txtPrintCount.
            byte[] bytes = GetSampleData2("3050604080E4",1);
            if (bytes != null && bytes.Length != 0)
            {
                int.TryParse(txtPrintCount.Text.Trim(), out int printcount);
                TransfEventWriterBT(Command.TestSample, bytes, printcount, false);
            }
        }

        /// <summary>
        /// 获取普通BLE测试样张
        /// </summary>
        /// <param name="mac"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private byte[] GetSampleData2(string mac, int type)
        {
            // The renderer writes its PNG output into the "pdf" folder under the application
            // folder, and the method then reads from that folder.
            string sampleFile = AppDomain.CurrentDomain.BaseDirectory + "SampleBLE\\DHL.pdf";
            string pdfFilepath = AppDomain.CurrentDomain.BaseDirectory + "pdf";

            int paper = 0;
            this.Dispatcher.Invoke(
                     () =>
                     {
                         paper = com_PaperType.SelectedIndex;
                     });

            int dpi = 200;

            // The printer dpi is adjusted before rendering. 203 is treated as 200, and 200 then
            // becomes 198 for paper 0 or 197 otherwise. Without a printer model the value stays
            // 200 unadjusted, and other values such as 300 pass through unchanged.
            if (_printerInfoModel != null)
            {
                dpi = _printerInfoModel.dpi;
                if (dpi == 203)
                {
                    dpi = 200;
                }

                if (dpi == 200)
                {
                    if (paper == 0)
                    {
                        dpi = 198;
                    }
                    else
                    {
                        dpi = 197;
                    }
                    
                }
                

                
            }

            // Type 0 always renders the other PDF at 148 dpi, whatever the printer; any other type
            // uses the label PDF.
            if (type == 0)
            {
                sampleFile = AppDomain.CurrentDomain.BaseDirectory + "SampleBLE\\DHL.pdf";
                dpi = 148;
            }
            else
            {
                sampleFile = AppDomain.CurrentDomain.BaseDirectory + "SampleBLE\\面单测试样张pre-paid\u00A0mailing\u00A0label\u00A04x6\u00A0(poshamark)2024-4-16加内黑框.pdf";
            }


            int pageCount = 0;
            // The using block disposes the renderer. If the PDF fails to load, nothing is rendered
            // at this point.
            using (PDFRenderer pR = new PDFRenderer(sampleFile))
            {
                if (pR.IsLoaded)
                {
                    pR.RenderPage(pdfFilepath, dpi, pageCount);
                    pageCount += pR.PageCount;
                }
            }

            string PngName = "";
            if (Directory.Exists(pdfFilepath))
            {
                // Takes whichever PNG comes first in the array that Directory.GetFiles returns.
                string[] fileArray = Directory.GetFiles(pdfFilepath, "*.png");
                if (fileArray != null && fileArray.Length > 0)
                {
                    foreach (string item in fileArray)
                    {
                        PngName = item;
                        break;
                    }
                }
                else
                {
                    this.Dispatcher.Invoke(
                       () =>
                       {
                           txtOutText.Text += "未找到样张图片。" + System.Environment.NewLine;
                           txtOutText.Foreground = Brushes.Red;
                       }
                   );
                }
            }
            else
            {
                this.Dispatcher.Invoke(
                    () =>
                    {
                        txtOutText.Text += "未找到样张文件存放文件夹。" + System.Environment.NewLine;
                        txtOutText.Foreground = Brushes.Red;
                    }
                );
            }
            // With no PNG found, null is returned and the callers skip sending.
            if (!string.IsNullOrWhiteSpace(PngName))
            {
                // The loaded bitmap is disposed once GetSampleData has built the job bytes.
                Bitmap bitmap = new Bitmap(PngName);  //预览原图
                byte[] bytes = GetSampleData(mac, bitmap, dpi);
                bitmap.Dispose();
                return bytes;
            }

            return null;
        }


        /// <summary>
        /// 读取letterboard图片.
        /// </summary>
        /// <param name="printerInfo"></param>
        /// <returns></returns>
        private byte[] GetSampleData3(UtilityDiagnosticTool.Common.Model.PrinterInfoModel printerInfo)
        {
            // Loads a stored PNG label, resizes it to a width in dots for the printer dpi and
            // paper, and lets PrintDataHelper build the job.
            string PngName = "";
            int letterPixels = 0;

            int paper = 0;
            this.Dispatcher.Invoke(
                    () =>
                    {
                        paper = com_PaperType.SelectedIndex;
                    });

            // Unlike GetSampleData2, 200 is raised to 203 here. The default without a printer
            // model is also 203.
            int dpi = 203;
            if (_printerInfoModel != null)
            {
                dpi = _printerInfoModel.dpi;
                if (dpi == 200)
                {
                    dpi = 203;
                }
            }

            if (paper == 0)
            {
                PngName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleBLE", "26x89mm.png");
                // Paper 0 multiplies dpi by a fixed factor and rounds up. For example, 203 ×
                // 1.0236220472440944 ≈ 207.8 becomes 208.
                letterPixels = Convert.ToInt32(Math.Ceiling(1.0236220472440944 * dpi));
            }
            else
            {
                PngName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleBLE", "56x105mm.png");

                int letterwidth = 56;
                // Converts the width through 25.4 per inch. At 203 dpi, 56 gives about 447.6,
                // rounded up to 448, and 54 for the series checked here gives about 431.6, rounded
                // up to 432.
                if (printerInfo.printerSeries.Equals("650Pro"))
                {
                    letterwidth = 54;
                }
                letterPixels = Convert.ToInt32(Math.Ceiling(letterwidth / 25.4 * dpi));
            }

            // The Bitmap constructor throws ArgumentException if the PNG is missing. The source
            // image is disposed by using, and the resized copy is disposed after PrintDataHelper
            // has built the bytes from it and the paper index.
            using (Bitmap labelimage = new Bitmap(PngName))
            {
                var labelimage2 = Tools.BitmapHelper.ResizedBitmap(labelimage, letterPixels);
                var bytes = PrintDataHelper.GetSampleData(labelimage2, _printerInfoModel, paper);
                labelimage2.Dispose();
                return bytes;
            }
        }


    }


}
