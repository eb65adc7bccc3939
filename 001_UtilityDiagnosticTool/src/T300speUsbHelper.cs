/*
 * Opens the USB printer whose device ID equals one fixed string and reports whether it opened.
 * InitUSB stores the operation type and runs discovery on a thread-pool thread. The callback
 * replaces any current USBDevice with one built from vid, pid and the matching entry's usbPath,
 * opens it and raises TransfEventShowUSB. Writer and Dispose act on the device left in _usbDevice.
 * Incoming bytes collect in byteList, and the private wait helpers poll bRead and bWait.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Aimo.USB;
using System.Threading;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool
{
    public class T300speUsbHelper
    {

        /// <summary>
        /// Written by InitUSB and read by the callback. Only a nonzero value leads to a device
        /// being opened.
        /// </summary>
        private int operateType { get; set; }

        public delegate void DelegateShowUSB(bool isOpen);
        /// <summary>
        /// Must have a subscriber before InitUSB: it is invoked without a null check, from the pool
        /// thread.
        /// </summary>
        public event DelegateShowUSB TransfEventShowUSB;

        /// <summary>
        /// Holds the open device, or null after Dispose or when nothing has been opened.
        /// </summary>
        public USBDevice _usbDevice;

        //線程同步
        private bool bRead;
        private System.Timers.Timer waitTimer;
        /// <summary>
        /// Becomes true when the one-shot wait timer fires.
        /// </summary>
        private bool bWait;

        /// <summary>
        /// These values must match the VID_4348&amp;PID_5739 part of the device ID that
        /// TakesAWhileCompleted looks for.
        /// </summary>
        private ushort vid = 0x4348;
        private ushort pid = 0x5739;

        /// <summary>
        /// Collects every received chunk, oldest first.
        /// </summary>
        List<byte> byteList = new List<byte>();


        public void InitUSB(int type, object obj = null)
        {
            operateType = type;

            Func<int, List<PrinterInfoModel>> taskFun = GetPrinterInfoModel;
            // Discovery runs asynchronously, and the delegate doubles as the async state so the
            // callback can call EndInvoke.
            taskFun.BeginInvoke(type, new AsyncCallback(TakesAWhileCompleted), taskFun);
        }


        private List<PrinterInfoModel> GetPrinterInfoModel(int type)
        {
            List<PrinterInfoModel> list = new List<PrinterInfoModel>();
            // Every connected device is wrapped. An empty result gives an empty list, not null.
            List<PrinterDeviceInfo> usbModeDevices = new IPrinterDeviceInfo().GetConnectedPrinters();
            if (usbModeDevices.Count > 0)
            {
                foreach (var obj in usbModeDevices)
                {
                    list.Add(new PrinterInfoModel(obj));
                }
            }
            return list;
        }

        private void TakesAWhileCompleted(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                throw new ArgumentNullException("asyncResult");
            }
            // 通过调用EndInvoke获取异步操作结果

            List<PrinterInfoModel> printerInfoModels = (asyncResult.AsyncState as Func<int, List<PrinterInfoModel>>).EndInvoke(asyncResult);
            // EndInvoke surfaces any discovery exception here on the worker thread.
            if (printerInfoModels != null && printerInfoModels.Count > 0)
            {
                // The trimmed USBDeviceID is compared exactly, case included. When no entry
                // matches, the current device is closed and false is reported.
                if (printerInfoModels.Find(o => o.USBDeviceID.Trim() == "USB\\VID_4348&PID_5739\\Q1470000000000") == null)
                { Dispose(); TransfEventShowUSB(false); return; }
                foreach (var printer in printerInfoModels)
                {
                    if (printer.USBDeviceID.Trim().Equals(@"USB\VID_4348&PID_5739\Q1470000000000"))
                    {
                        // The ID already matched inside this branch, so this test passes only when
                        // operateType is nonzero.
                        if (operateType != 0 || !printer.USBDeviceID.Trim().Equals(@"USB\VID_4348&PID_5739\Q1470000000000"))
                        {
                            // Releases the previous device and its handler before building a new
                            // one. If several entries match, the last one processed is kept.
                            if (_usbDevice != null)
                            {
                                _usbDevice.OnUsbDataReceived -= _usbDevice_OnUsbDataReceived;
                                _usbDevice.Close();
                                _usbDevice = null;
                            }
                            if (_usbDevice == null)
                            {
                                _usbDevice = new Aimo.USB.USBDevice(vid, pid, printer.usbPath);
                                _usbDevice.OnUsbDataReceived += _usbDevice_OnUsbDataReceived;
                            }
                            if (_usbDevice != null && _usbDevice.IsOpen == false)
                            {
                                _usbDevice.Open();
                            }

                            // True is raised only after a successful open; a failed open raises
                            // nothing.
                            if (_usbDevice.IsOpen)
                            {
                                TransfEventShowUSB(true);
                            }
                        }
                    }
                }

            }
            else
            {
                // An empty discovery list closes any open device and reports false.
                Dispose();
                TransfEventShowUSB(false);
            }

        }

        /// <summary>
        /// Writes nothing when there is no open device.
        /// </summary>
        public void Writer(byte[] data)
        {
            if (_usbDevice != null && _usbDevice.IsOpen)
            {
                _usbDevice.Write(data);
            }
        }

        /// <summary>
        /// Detaches the handler, closes the device and clears the field. Repeated calls are no-ops.
        /// </summary>
        public void Dispose()
        {

            if (_usbDevice != null)
            {
                _usbDevice.OnUsbDataReceived -= _usbDevice_OnUsbDataReceived;
                _usbDevice.Close();
                _usbDevice = null;
            }
        }

        #region USB可接收方式
        /// <summary>
        /// Appends each chunk to byteList after printing it to the console as hex.
        /// </summary>
        private void _usbDevice_OnUsbDataReceived(byte[] data)
        {
            Console.WriteLine(BitConverter.ToString(data));
            if (data != null)
            {
                byteList.AddRange(data);
            }
        }

        /// <summary>
        /// 通过不断检测标志是否改变
        /// </summary>
        /// <param name="IntervalTime"></param>
        private void UsbDataReceivedWait(int IntervalTime = 2000)
        {
            // Polls every 10 ms until bRead is set or the timer flips bWait.
            StartWaitTimer(IntervalTime);
            while (!bRead && !bWait)
            {
                Thread.Sleep(10);
                if (bWait)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 定時等待
        /// </summary>
        /// <param name="IntervalTime"></param>
        private void UsbDataReceivedWait2(int IntervalTime = 2000)
        {
            // Counts elapsed time in 10 ms steps: 2000 means up to 200 sleeps, ending early when
            // bRead becomes true.
            for (int i = 0; !bRead && i < IntervalTime; i = i + 10)
            {
                Thread.Sleep(10);
            }
        }

        private void StartWaitTimer(int IntervalTime = 2000)
        {
            // Reset first so a flag left by an earlier wait cannot end this wait immediately.
            bWait = false;
            waitTimer = new System.Timers.Timer();
            // Single shot: the timer raises Elapsed once and is created anew each call.
            waitTimer.AutoReset = false;
            waitTimer.Enabled = true;
            waitTimer.Interval = IntervalTime;
            waitTimer.Elapsed += waitTimer_Elapsed;
            waitTimer.Start();
        }
        private void waitTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Tears the timer down inside its own handler, then sets bWait to end
            // UsbDataReceivedWait.
            waitTimer.Stop();
            waitTimer.Close();
            waitTimer.Dispose();
            waitTimer.Elapsed -= waitTimer_Elapsed;
            waitTimer.Enabled = false;
            bWait = true;
        }
        #endregion
    }

}
