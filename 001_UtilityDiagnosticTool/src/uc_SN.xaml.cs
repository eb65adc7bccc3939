/*
 * Writes serial numbers into connected printers for a manufacturing lot and prints the matching
 * labels. btn_Submit_Click loads the lot's records into SourceList and adds one radio button per Q
 * code; the choice lands in sn_qz. btn_ERPSetSN_Click then walks the unfinished records of that Q
 * code, one printer per record: it may upgrade firmware, checks model, previous SN and firmware
 * version, reads the MAC, writes the SN and marks the record finished. All device traffic goes out
 * through the TransfEventWriter and TransfEventSNupdate events, so the host must subscribe before
 * any button is used. Labels go through TSCLIB_DLL, XPH500EPrint or t300SpeUsbHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using UtilityDiagnosticTool.Common.Bll;
using UtilityDiagnosticTool.Common.Model;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;
using Image = System.Drawing.Image;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// Uc_SN.xaml 的交互逻辑
    /// </summary>
    public partial class Uc_SN : UserControl
    {
        #region 属性
        /// <summary>
        /// Filled from outside this class: apart from clearing them at the start of each write and
        /// reformatting mac, nothing here assigns mac or version, so values read after a
        /// TransfEventWriter call are whatever the host has set by then.
        /// </summary>
        public string mac { get; set; }
        public string version { get; set; }
        /// <summary>
        /// Q code chosen with the radio buttons; btn_ERPSetSN_Click writes only records whose
        /// code_q equals it, so it stays null until a button is checked.
        /// </summary>
        private string sn_qz { get; set; }

        /// <summary>
        /// Every row of the last lot query that returned data, mapped from the DataTable. Entries
        /// are flipped to isfinish "1" in memory after each successful write, so the
        /// already-written check sees them without a new query.
        /// </summary>
        private List<WmsCollectSNModel> SourceList { get; set; }
        /// <summary>
        /// Set by T300SpeUsbHelper_TransfEventShowUSB from the helper's event and cleared on
        /// uncheck; the T300 print paths read it after InitUSB to decide whether to send.
        /// </summary>
        public bool bUsbIsOpen { get; set; }

        /// <summary>
        /// 记录当前打印机状态信息
        /// </summary>
        private PrinterInfoModel printerInfoModel;
        /// <summary>
        /// 记录所有打印机信息
        /// </summary>
        private List<PrinterInfoModel> printerInfoList;
        /// <summary>
        /// 记录筛选框类型
        /// </summary>
        private int connectType;

        /// <summary>
        /// Created lazily on a worker thread by InitNgUsb when cb_QRcodeT300 is checked; the T300
        /// print methods do nothing while it is null.
        /// </summary>
        private T300speUsbHelper t300SpeUsbHelper;

        #endregion
        /// <summary>
        /// Leaves printerInfoModel and printerInfoList null, so the SN buttons, which dereference
        /// both, need the three-argument constructor.
        /// </summary>
        public Uc_SN()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_printerInfoModel">当前读取的打印机信息</param>
        /// <param name="_printerInfoList">ERP上的打印机信息</param>
        /// <param name="_connectType">筛选状态【1：自动搜索 2：手动设置】</param>
        public Uc_SN(PrinterInfoModel _printerInfoModel, List<PrinterInfoModel> _printerInfoList, int _connectType)
        {
            InitializeComponent();
            // Kept by reference and shared with the caller: its printerSN is overwritten with each
            // newly written SN, and its first four characters are read as the connected printer's
            // Q code, so a non-blank printerSN must have at least four characters.
            printerInfoModel = _printerInfoModel;
            // Searched by printerSN holding four-character Q codes, to match an SN prefix to a
            // model name and its Bluetooth and Wi-Fi flags.
            printerInfoList = _printerInfoList;
            connectType = _connectType;
        }

        /// <summary>
        /// Sends one command to the device and returns an int. Callers here read 1 as success, 0 as
        /// failure and -1 as a port error after SN writes, treat values below 1 as failure after
        /// MAC reads, and use the raw value as a version number after the version query. It is
        /// invoked without a null check, so a subscriber is required.
        /// </summary>
        public event DelegateWriter TransfEventWriter;
        public delegate int DelegateWriter(SnParameter snParameter);
        /// <summary>
        /// Runs a firmware upgrade from the given file and reports success; btn_ERPSetSN_Click
        /// invokes it directly when an upgrade is needed, so it also needs a subscriber.
        /// </summary>
        public event DelegateSNupdate TransfEventSNupdate;
        public delegate bool DelegateSNupdate(string filePath, Command command);

        /// <summary>
        /// 读取当前批号所有SN号
        /// </summary>
        private void btn_Submit_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txt_pur_lot.Text))
            {
                MessageBox.Show("请填写、扫描 制造批号");
                txt_pur_lot.Focus();
                return;
            }

            WmsCollectSNModel model = null;
            // Queries by the trimmed lot text; when no rows come back nothing is shown, and
            // SourceList and the Q-code buttons keep their previous content.
            DataTable dt = new BLL_WmsCollectSN().SelectWmsCollectSNByPurlot(txt_pur_lot.Text.Trim());
            if (dt != null && dt.Rows.Count > 0)
            {
                SourceList = ORM.DataSetToIList<WmsCollectSNModel>(dt);

                // Buttons are rebuilt only if at least one record is still open; a fully finished
                // lot gets the message at the end instead.
                var _tempSourceList = SourceList.FindAll(o => o.isfinish == "0");
                if (_tempSourceList != null && _tempSourceList.Count > 0)
                {
                    bool bQm = false;
                    // Clearing first stops buttons from a previous lot from piling up; the prompt
                    // label is re-added as the first child each time.
                    wp_Qm.Children.Clear();

                    TextBlock txt = new TextBlock();
                    txt.Text = "请选Q码：";
                    txt.Margin = new Thickness(0, 3, 0, 0);
                    txt.FontSize = 14;
                    wp_Qm.Children.Add(txt);

                    int i = 0;
                    // Groups all records, finished or not, by code_q, so a Q code whose records
                    // are all done still gets a button but is never preselected when there are
                    // several groups.
                    var qmList = SourceList.GroupBy(o => o.code_q, o => o);
                    foreach (var q in qmList)
                    {
                        Style radBase = (Style)FindResource("radBase");
                        // All buttons share wp_Qm as parent and have no GroupName, so WPF makes
                        // them mutually exclusive; the first has no left margin, later ones 10.
                        var radio = new RadioButton()
                        {
                            Content = q.Key,
                            Margin = (i == 0) ? new Thickness(0, 3, 0, 0) : new Thickness(10, 3, 0, 0),
                            HorizontalAlignment = HorizontalAlignment.Left,
                            VerticalAlignment = VerticalAlignment.Top,
                            FontSize = 12,
                            Style = radBase,   // 修改RadioButton样式
                        };
                        // The handler is attached before IsChecked is set below, so the
                        // programmatic selection also updates sn_qz.
                        radio.Checked += RadioButton_Checked;
                        wp_Qm.Children.Add(radio);

                        // Single Q code: its button is always selected and model becomes its first
                        // open record, which exists because _tempSourceList was non-empty.
                        if (qmList.Count() == 1)
                        {
                            radio.IsChecked = true;
                            bQm = true;

                            var listQ = q.ToList();
                            if (listQ != null)
                            {
                                var unfinished = listQ.FindAll(p => p.isfinish == "0");
                                if (unfinished != null && unfinished.Count > 0)
                                {
                                    model = unfinished[0];
                                }
                            }
                        }
                        else
                        {
                            // Several Q codes: the first group in SourceList order with an open
                            // record is selected and supplies model; bQm stops later groups from
                            // taking over. With groups A (all done), B (open), C (open), B is
                            // chosen.
                            var list = q.ToList().FindAll(p => p.isfinish == "0");
                            if (list != null && list.Count > 0 && bQm == false)
                            {
                                model = list[0];
                                radio.IsChecked = true;
                                bQm = true;
                            }
                        }
                        i++;
                    }

                    // Preselects the custom label option only for that exact cust_item_no and
                    // rise1 pair; any other model, or none, clears it.
                    if (model != null && !string.IsNullOrWhiteSpace(model.cust_item_no))
                    {
                        if (model.cust_item_no.Equals("Q.GD002") && model.rise1.Equals("定制-A版"))
                        {
                            cb_QGD002.IsChecked = true;
                        }
                        else
                        {
                            cb_QGD002.IsChecked = false;
                        }
                    }
                    else
                    {
                        cb_QGD002.IsChecked = false;
                    }

                    // Preselects head-protection-paper printing for the listed type names; when
                    // model or its type_name is missing the checkbox keeps its current state.
                    if (model != null && !string.IsNullOrWhiteSpace(model.type_name))
                    {
                        //B246D | 241 - BT | 344 - WF | 245 - BT | 249 - BT | 247 - WF | 248 - WF | 249 - WF
                        if (model.type_name.Equals(PrinterConst.Name_B246D) || model.type_name.Equals("241-BT") || model.type_name.Equals("344-WF") ||
                            model.type_name.Equals("245-BT") || model.type_name.Equals("249-BT") || model.type_name.Equals("247-WF") ||
                            model.type_name.Equals("248-WF") || model.type_name.Equals("249-WF"))
                        {
                            cb_Protective_paper.IsChecked = true;
                        }
                        else
                        {
                            cb_Protective_paper.IsChecked = false;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("该制造批次已完成，请扫描其他工单！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Only Checked is handled: the buttons that get unchecked raise nothing, so sn_qz
            // always holds the newest selection.
            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                if (rb.Content != null)
                {
                    sn_qz = rb.Content.ToString();
                }
            }
        }

        /// <summary>
        /// 自动设置
        /// </summary>
        private void btn_ERPSetSN_Click(object sender, RoutedEventArgs e)
        {
            // Walks the open records of the selected Q code in order, one printer per record.
            // Retries step i back so the loop's i++ lands on the same record again; break ends the
            // run, return abandons it. All of this runs on the UI thread, so the sleeps and
            // message boxes block it.
            BLL_WmsCollectSN bLL_WmsCollectSN = new BLL_WmsCollectSN();

            if (SourceList != null && SourceList.Count > 0)
            {
                // Only unfinished records of the chosen Q code; when none match, the else branch
                // reports the lot as done.
                var list = SourceList.FindAll(o => o.isfinish == "0" && o.code_q == sn_qz);
                if (list != null && list.Count > 0)
                {
                    // Reference record for the model and version checks: set to the current record
                    // when null, and reset only after a successful write, so retries keep checking
                    // against the same record.
                    WmsCollectSNModel snModel = null;
                    // Starts true so records that need no upgrade go straight to the SN write; an
                    // upgrade attempt overwrites it.
                    bool bFlashStatus = true;
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Cleared each pass so a MAC or version from the previous printer is not
                        // stored against this record.
                        mac = "";
                        version = "";
                        // Records with isupdate "1" run the upgrade block, and only while
                        // cb_ERP_Update is checked.
                        if (list[i].isupdate == "1")
                        {
                            if (cb_ERP_Update.IsChecked.Value)
                            {
                                #region 升级

                                if (snModel == null) snModel = list[i];
                                // The first four characters of an SN are its Q code, compared
                                // throughout with printerSN entries; an order SN starting ABCD
                                // maps to the entry whose printerSN is ABCD.
                                string snNumber = snModel.sn_no.Substring(0, 4);
                                string pName = "";
                                PrinterInfoModel infoModel = printerInfoList.Find(o => o.printerSN == snNumber);
                                if (infoModel != null)
                                {
                                    pName = infoModel.printerName;
                                }

                                // Collects every Q code sharing the order's printer name, so a
                                // connected printer of a sibling Q code with that name passes; if
                                // the order's Q code is unknown, pName stays empty and only
                                // entries with an empty name match.
                                var infoModels = printerInfoList.FindAll(o => o.printerName == pName);
                                if (infoModels != null)
                                {
                                    // A printer with no SN skips this check and is caught later by
                                    // the empty-SN prompt.
                                    string printerSN = printerInfoModel.printerSN;
                                    if (!string.IsNullOrWhiteSpace(printerSN))
                                    {
                                        printerSN = printerSN.Substring(0, 4);
                                        if (infoModels.Find(o => o.printerSN == printerSN) == null)
                                        {
                                            ShowOutput("没有找到对应打印机......", true);
                                            return;
                                        }
                                    }
                                }

                                ShowOutput("正在升级打印机固件，请耐心等待......", false);

                                //获取升级文件
                                var qz = list[i].sn_no.Substring(0, 4);
                                // Firmware is looked up per Q code under FirmwarePackage in the
                                // application folder, so records starting ABCD use
                                // FirmwarePackage\ABCD; a missing folder stops the whole run.
                                string filePath = AppDomain.CurrentDomain.BaseDirectory + "FirmwarePackage\\" + qz;
                                if (!Directory.Exists(filePath))
                                {
                                    MessageBox.Show("固件升级失败！没有找到文件目录：\"" + filePath + "\"", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                                    return;
                                }

                                // Only the first file returned is used; an empty folder passes an
                                // empty path to the upgrade handler.
                                string[] fileList = Directory.GetFiles(filePath);
                                string filepath = "";
                                if (fileList.Length > 0) filepath = fileList[0];

                                //执行升级程序
                                bFlashStatus = TransfEventSNupdate.Invoke(filepath, Command.SSSUPDATE);
                                // The result decides whether this pass goes on to the SN steps
                                // below.
                                if (bFlashStatus)
                                {
                                    // Writes upgrade state "0" for the record in the database,
                                    // then the 3 s sleep blocks the thread before the SN steps
                                    // start.
                                    bLL_WmsCollectSN.UpdateFirmwareStateByID(list[i].id, "0");
                                    ShowOutput("固件升级成功！进行下一步烧录SN。");
                                    Thread.Sleep(3000);
                                }
                                else
                                {
                                    if (MessageBox.Show("固件升级失败！是否继续？ 是，程序将重试；否，请连接新的打印机。", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                    {
                                        // Stepping i back makes the loop's i++ land on the same
                                        // record, so Yes retries the upgrade for it. bFlashStatus
                                        // is false, so the SN write below is skipped on this pass.
                                        --i;
                                        bFlashStatus = false;
                                    }
                                }

                                #endregion
                            }
                        }

                        // Records that skipped the upgrade block take the current record as
                        // reference here.
                        if (snModel == null) snModel = list[i];

                        if (bFlashStatus)
                        {
                            // No SN read from the printer: OK steps i back without continue, and
                            // since the else branch is skipped nothing else runs, so i++ returns
                            // to the same record; Cancel ends the run.
                            if (string.IsNullOrWhiteSpace(printerInfoModel.printerSN))
                            {
                                if (MessageBox.Show(" 没有找到打印机机型！请确认打印机连接！确认是否继续？ 确定，请先正确连接打印机，程序自动进入设置；取消，设置即将中止", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                                {
                                    if(i>= 0) --i;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // The printer's SN before the write, passed to UpdateByID together
                                // with the new state.
                                string oldSN = "";
                                if (!string.IsNullOrWhiteSpace(printerInfoModel.printerSN))
                                {
                                    oldSN = printerInfoModel.printerSN;
                                    //判断机型是否和订单一致
                                    if (!snModel.sn_no.StartsWith(printerInfoModel.printerSN.Substring(0, 4)))
                                    {
                                        if (MessageBox.Show(" 打印机Q码（" + printerInfoModel.printerSN.Substring(0, 4) + "）与订单（" + snModel.sn_no.Substring(0, 4) + "）不一致！确认是否继续？ 确定，请先更换打印机，程序自动进入设置；取消，设置即将中止", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                                        {
                                            if(i>=0) --i;
                                            continue;
                                        }
                                        else
                                        {
                                            return;
                                        }
                                    }

                                    //判断当前读取到的SN号是否已经烧录过（已完成状态）
                                    var o = SourceList.Find(u => u.sn_no == printerInfoModel.printerSN);
                                    if (o != null && o.isfinish == "1")
                                    {
                                        if (MessageBox.Show(" 打印机SN号已属于本制造批次！确认是否继续？ 确定，请先更换打印机，程序自动进入设置；取消，设置即将中止", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                                        {
                                            if(i>=0) --i;
                                            continue;
                                        }
                                        else
                                        {
                                            return;
                                        }
                                    }
                                }

                                //判断固件是否和订单一致
                                int resultVersion = 0;
                                // Runs before the comparison below: when version_lot is set it
                                // sends the version query, bIsLJ then picks the SN command format,
                                // and resultVersion is forwarded with the SN write.
                                bool bIsLJ = CheckVersion(snModel.version_lot, out resultVersion);
                                // A mismatch is accepted without prompting when version1 contains
                                // the printer's version as a substring. Otherwise an existing
                                // firmware-version row for this lot and version stops the run;
                                // without one the operator can file a request (Yes), swap printers
                                // and retry (No) or end the run (Cancel).
                                if (!string.IsNullOrWhiteSpace(snModel.version_lot) && !snModel.version_lot.Equals(version))
                                {
                                    BLL_erp_FirmwareVersion bLL_erp_FirmwareVersion = new BLL_erp_FirmwareVersion();
                                    if (string.IsNullOrWhiteSpace(snModel.version1) || (!string.IsNullOrWhiteSpace(snModel.version1) && !snModel.version1.Contains(version)))
                                    {
                                        DataTable dataTable = bLL_erp_FirmwareVersion.SelectFirmwareVersionByPurLot(snModel.pur_lot, version);
                                        if (dataTable != null && dataTable.Rows.Count > 0)
                                        {
                                            MessageBox.Show("该批号和读取的固件版本已存在，请联系品质确认是否通过！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                            return;
                                        }

                                        MessageBoxResult msgResult = MessageBox.Show("打印机【固件】与制造批号不一致(本机【" + version + "】 & 订单【" + snModel.version_lot + "】)！请对机器进行升级后重新烧录、或申请【品质确认】。点击【是】将立即发送申请，等待品质审核；点击【否】请先更换对应固件版本机器，程序自动进入设置；点击【取消】烧录即将中止", "提示", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                        if (msgResult == MessageBoxResult.Yes)
                                        {
                                            // Request row with sheet_sta "0", pairing the order's
                                            // version_lot with the version read from the printer;
                                            // the run then returns without writing anything.
                                            FirmwareVersionModel firmwareVersionModel = new FirmwareVersionModel();
                                            firmwareVersionModel.create_time = DateTime.Now;
                                            firmwareVersionModel.cust_item_no = snModel.cust_item_no;
                                            firmwareVersionModel.cust_type = snModel.cust_type;
                                            firmwareVersionModel.pur_lot = snModel.pur_lot;
                                            firmwareVersionModel.item_no = snModel.item_no;
                                            firmwareVersionModel.part_name = snModel.part_name;
                                            firmwareVersionModel.part_spec = snModel.part_spec;
                                            firmwareVersionModel.ord_sheet_qty = snModel.ord_sheet_qty;
                                            firmwareVersionModel.version = snModel.version_lot;
                                            firmwareVersionModel.version1 = version;
                                            firmwareVersionModel.sheet_sta = "0";

                                            bLL_erp_FirmwareVersion.Insert(firmwareVersionModel);
                                            return;
                                        }
                                        else if (msgResult == MessageBoxResult.No)
                                        {
                                            if (i >= 0) --i;
                                            continue;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }

                                int iReVal = 1;
                                if (iReVal == 1)
                                {
                                    // A MAC read is needed when the order's model has Bluetooth or
                                    // MAC labels are requested; otherwise a Wi-Fi model uses the
                                    // other read command. The model is found by the reference
                                    // record's Q code, not the connected printer's.
                                    if (!string.IsNullOrWhiteSpace(printerInfoModel.printerSN) && printerInfoList != null)
                                    {
                                        PrinterInfoModel pInfo = printerInfoList.Find(o => o.printerSN == snModel.sn_no.Substring(0, 4));
                                        if (pInfo != null)
                                        {
                                            if (pInfo.bBluetooth.Equals("1") || (cb_PrintMac.IsChecked.Value))
                                            {
                                                byte[] resArr_MAC = new byte[] { 0x53, 0x53, 0x53, 0x47, 0x45, 0x54, 0x4D, 0x41, 0x43, 0x0D, 0x0A };     //SSSGETMAC
                                                SnParameter paraSN_Read = new SnParameter { data = resArr_MAC, command = Command.SSSGETMAC, erpSN = "", bIsLJ = true };
                                                int iflag = TransfEventWriter.Invoke(paraSN_Read);
                                                // Yes repeats the whole record from the top,
                                                // including every check; No abandons the run.
                                                if (iflag < 1)
                                                {
                                                    MessageBoxResult msgResult = MessageBox.Show("蓝牙地址获取异常！是否继续？ 是，程序将重试；否，退出当前烧录。", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                                                    if (msgResult == MessageBoxResult.Yes)
                                                    {
                                                        --i;
                                                        continue;
                                                    }
                                                    else if (msgResult == MessageBoxResult.No)
                                                    {
                                                        return;
                                                    }
                                                }
                                            }
                                            else if (pInfo!=null && !string.IsNullOrWhiteSpace(pInfo.wifi_support_flag) && pInfo.wifi_support_flag.Equals("1"))
                                            {
                                                //SSSGETMAC和WIFI GET_BLE_MAC只能二选一
                                                byte[] resArr_MAC = new byte[] { 0x57, 0x49, 0x46, 0x49, 0x20, 0x47, 0x45, 0x54, 0x5F, 0x42, 0x4C, 0x45, 0x5F, 0x4D, 0x41, 0x43, 0x0D, 0x0A };      //WIFI GET_BLE_MAC
                                                SnParameter paraSN_Read = new SnParameter { data = resArr_MAC, command = Command.WIFI_GET_BLE_MAC, erpSN = "", bIsLJ = true };
                                                int iflag = TransfEventWriter.Invoke(paraSN_Read);
                                                if (iflag < 1)
                                                {
                                                    mac = "";
                                                    MessageBoxResult msgResult = MessageBox.Show("WIFI蓝牙地址获取异常！是否继续？ 是，程序将重试；否，退出当前烧录。", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                                                    if (msgResult == MessageBoxResult.Yes)
                                                    {
                                                        --i;
                                                        continue;
                                                    }
                                                    else if (msgResult == MessageBoxResult.No)
                                                    {
                                                        return;
                                                    }
                                                }
                                            }
                                        }

                                    }

                                    string tempSN = list[i].sn_no;
                                    this.Dispatcher.Invoke(() => txt_InputSN.Text = tempSN);
                                    // Shows the SN being written, then waits the number of
                                    // milliseconds typed in txt_Time; non-numeric text makes
                                    // Convert.ToInt32 throw.
                                    Thread.Sleep(Convert.ToInt32(txt_Time.Text.Trim()));
                                    byte[] setSN_command = null;
                                    // When bIsLJ is set, SSSSETSN gets the full SN; otherwise
                                    // SSSWSN gets it without its four-character Q code, so
                                    // 15-character ABCD12345678901 becomes 12345678901. Both
                                    // become ASCII hex text with 0D0A (CR LF) appended, then
                                    // bytes.
                                    if (bIsLJ)
                                    {
                                        string SetLCD = tempSN.Trim();
                                        setSN_command = String2HexHelper.strToToHexByte(String2HexHelper.StringToHexString("SSSSETSN " + SetLCD, Encoding.ASCII) + "0D0A");
                                    }
                                    else
                                    {
                                        string macSN = tempSN.Trim().Substring(4, tempSN.Trim().Length - 4);
                                        setSN_command = String2HexHelper.strToToHexByte(String2HexHelper.StringToHexString("SSSWSN " + macSN, Encoding.ASCII) + "0D0A");
                                    }
                                    // Both formats go out as Command.SSSWSN; bIsLJ and version let
                                    // the handler tell them apart, and erpSN carries the full SN.
                                    SnParameter paraSN2 = new SnParameter { data = setSN_command, command = Command.SSSWSN, erpSN = tempSN, bIsLJ = bIsLJ, version = resultVersion};
                                    int mark = TransfEventWriter.Invoke(paraSN2);
                                    Console.WriteLine("ERP线程：" + Thread.CurrentThread.ManagedThreadId);
                                    // 1 is success; the 0 and -1 branches below offer retry (Yes,
                                    // via --i), skip to the next record (No, nothing done) or
                                    // ending the run (Cancel).
                                    if (mark == 1)
                                    {
                                        // After a lot write the SN label is always printed; the
                                        // MAC label is added only when requested and a MAC was
                                        // read.
                                        if (cb_PrintMac.IsChecked.Value && !string.IsNullOrWhiteSpace(mac))
                                        {
                                            PrintSN(tempSN);
                                            PrintMac(mac);
                                        }
                                        else
                                        {
                                            PrintSN(tempSN);
                                        }

                                        // The QR payload is a small JSON object holding the
                                        // colon-separated MAC with Type 2, sent through the T300
                                        // helper.
                                        if (cb_QRcodeT300.IsChecked.Value)
                                        {
                                            if (!string.IsNullOrWhiteSpace(mac))
                                            {
                                                mac = SetMacFormat(mac);
                                                string strMac_T300 = "{\"Data\":{\"MAC\":\"" + mac + "\"},\"Type\":2}";
                                                PrinterMAC_T300(strMac_T300);
                                                ShowOutput("打印机MAC二维码已下发", false);
                                            }
                                            else
                                            {
                                                ShowOutput("打印机MAC获取异常", true);
                                            }
                                        }

                                        //打印头保护纸
                                        if (cb_Protective_paper.IsChecked.Value && !string.IsNullOrWhiteSpace(list[i].type_name))
                                        {
                                            string filepath = AppDomain.CurrentDomain.BaseDirectory + "SampleSN\\" + list[i].type_name + ".pdf";
                                            if (File.Exists(filepath))
                                            {
                                                PrintProtectivePaper(filepath);
                                                ShowOutput("已下发" + list[i].type_name + "系列【打印头保护纸】文件", true);
                                            }
                                            else
                                            {
                                                ShowOutput("未找到系列对应的【打印头保护纸】文件", true);
                                            }
                                        }

                                        // Overwrites the shared printerSN with the new SN, so if
                                        // the same printer is still attached on the next pass and
                                        // nothing else has refreshed printerSN, the finished-SN
                                        // check prompts for another printer.
                                        printerInfoModel.printerSN = tempSN;

                                        // Stores finished state, MAC, version and previous SN;
                                        // only a positive row count updates the in-memory flags,
                                        // while the log line below is written either way with the
                                        // count.
                                        int iresult = bLL_WmsCollectSN.UpdateByID(list[i].id, "1", mac, version, oldSN);

                                        if (iresult > 0)
                                        {
                                            list[i].isfinish = "1";
                                            var _tempM = SourceList.Find(o => o.id == list[i].id);
                                            if (_tempM != null)
                                            {
                                                _tempM.isfinish = "1";
                                            }
                                        }

                                        LogManager.WriteSetSN_log(new string[] { list[i].sn_no + "," + mac + "," + version + ", 修改结果：" + iresult.ToString() });

                                        // Progress uses the position in list, so the second of
                                        // five records shows 2 of 5.
                                        txt_SN_output.Text += "已设置：" + (i + 1) + ",总共：" + list.Count + Environment.NewLine;
                                        if (i < list.Count - 1)
                                        {
                                            if (MessageBox.Show(" SN编写成功！是否继续？ 是，请先更换打印机，程序自动进入设置；否，设置即将中止", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                                            {
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show("此制造批次SN编写完成！");
                                        }

                                        // The next pass takes its reference record from list
                                        // again.
                                        snModel = null;
                                    }
                                    else if (mark == 0)
                                    {
                                        MessageBoxResult msgResult = MessageBox.Show("设置失败！是否继续？ 是，程序将重试；否，将跳过当前SN；取消，退出当前烧录。", "提示", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                        if (msgResult == MessageBoxResult.Yes)
                                        {
                                            // No continue is needed: nothing follows in the body,
                                            // so i++ repeats this record.
                                            --i;
                                        }
                                        else if (msgResult == MessageBoxResult.Cancel)
                                        {
                                            break;
                                        }
                                    }
                                    else if (mark == -1)
                                    {
                                        MessageBoxResult msgResult = MessageBox.Show("端口异常，请重启打印机！是否继续？ 是，程序将重试；否，将跳过当前SN；取消，退出当前烧录。", "提示", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                        if (msgResult == MessageBoxResult.Yes)
                                        {
                                            --i;
                                        }
                                        else if (msgResult == MessageBoxResult.Cancel)
                                        {
                                            break;
                                        }
                                    }
                                }
                                else if (iReVal == 0)
                                {
                                    --i;
                                    continue;
                                }
                                else if (iReVal == -1)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached when the selected Q code has no open records.
                    MessageBox.Show("此制造批号（" + sn_qz + "）已设置完成");
                }

            }
            else
            {
                MessageBox.Show("此制造批号没有找到相关数据");

            }
        }

        /// <summary>
        /// 检查固件版本
        /// </summary>
        /// <param name="version_lot">订单对应固件版本</param>
        /// <param name="resultVersion">读取到的固件版本</param>
        /// <returns></returns>
        private bool CheckVersion(string version_lot, out int resultVersion)
        {
            // Reads the connected printer's Q code first, so printerSN must be at least four
            // characters; both callers check it is not blank. Returns true only when version_lot
            // is non-blank, the Q code is one of the listed constants and the query returns 619 or
            // more, so 618 gives false and 619 gives true. resultVersion keeps the raw return even
            // when false.
            resultVersion = 0;
            string Qm = printerInfoModel.printerSN.Substring(0, 4);
            bool bIsLJ = false;

            if (!string.IsNullOrWhiteSpace(version_lot))
            {
                byte[] resArr_G = new byte[] { 0x53, 0x53, 0x53, 0x47, 0x45, 0x54, 0x56, 0x45, 0x52, 0x53, 0x49, 0x4F, 0x4E, 0x0D, 0x0A };     //SSSGETVERSION
                SnParameter paraSN_Read = new SnParameter { data = resArr_G, command = Command.SSSGETVERSION, erpSN = "", bIsLJ = true };
                // Here the writer's return value is taken as the version number, not as a status
                // code.
                int iValue = TransfEventWriter.Invoke(paraSN_Read);
                resultVersion = iValue;

                if (Qm.Equals(PrinterConst.SN_Q100) || Qm.Equals(PrinterConst.SN_Q102) || Qm.Equals(PrinterConst.SN_Q103) || Qm.Equals(PrinterConst.SN_Q074) || Qm.Equals(PrinterConst.SN_Q084) || Qm.Equals(PrinterConst.SN_Q027) || Qm.Equals(PrinterConst.SN_Q085))
                {
                    if (iValue >= 619)
                    {
                        bIsLJ = true;
                    }
                }
            }

            return bIsLJ;
        }

        /// <summary>
        /// 升级固件
        /// </summary>
        /// <param name="sn">订单SN</param>
        /// <param name="SourceList">订单列表</param>
        /// <param name="bUnify">确认是否继续</param>
        /// <returns></returns>
        private int CheckUpdate(string sn, List<WmsCollectSNModel> sourceList, bool bUnify)
        {
            // Returns 1 when the printer may be written, 0 when the operator chose to swap
            // printers and retry, -1 to stop. A blank printerSN passes. The model check uses
            // Contains, so the Q code may appear anywhere in sn, and is skipped when bUnify is
            // true; the finished-SN check is not.
            string oldSN = printerInfoModel.printerSN;

            if (!string.IsNullOrWhiteSpace(oldSN))
            {
                //判断机型是否和订单一致
                if (!sn.Contains(oldSN.Substring(0, 4)) && !bUnify)
                {
                    if (MessageBox.Show("  打印机机型与制造批号不一致！请连接对应机型！确认是否继续？ 确定，请先更换打印机，程序自动进入设置；取消，设置即将中止", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }

                //判断当前读取到的SN号是否已经烧录过（已完成状态）
                var o = sourceList.Find(u => u.sn_no == oldSN);
                if (o != null && o.isfinish == "1")
                {
                    if (MessageBox.Show(" 打印机SN号已属于本制造批次！确认是否继续？ 确定，请先更换打印机，程序自动进入设置；取消，设置即将中止", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }

            return 1;
        }

        private void btn_InputSetSN_Click(object sender, RoutedEventArgs e)
        {
            // Writes one SN typed by the operator: it must be 15 characters after trimming, start
            // with a known Q code, and a printer must report an SN. Unlike the lot run, no
            // database record is updated, and the SN label is printed only when cb_PrintSN is
            // checked.
            if (string.IsNullOrWhiteSpace(txt_InputSN.Text))
            {
                MessageBox.Show("请输入编写的SN号");
                txt_InputSN.Focus();
                return;
            }

            if (txt_InputSN.Text.Trim().Length != 15)
            {
                MessageBox.Show("SN输入错误，请正确输入");
                txt_InputSN.Focus();
                return;
            }

            // Prefix lookup against the known Q codes, so ABCD12345678901 needs an entry whose
            // printerSN is ABCD.
            string sn_prefix = txt_InputSN.Text.Substring(0, 4);
            var _tempModel = printerInfoList.Find(o => o.printerSN == sn_prefix);
            if (_tempModel == null)
            {
                MessageBox.Show("SN输入错误，请正确输入");
                txt_InputSN.Focus();
                return;
            }

            if (string.IsNullOrWhiteSpace(printerInfoModel.printerSN))
            {
                MessageBox.Show("没有找到打印机，请确认是否正确连接！");
                return;
            }

            // Cleared so a MAC or version left from an earlier printer is not printed for this
            // one.
            mac = "";
            version = "";
            byte[] resArr = null;

            //检查固件版本
            int resultVersion = 0;
            bool bIsLJ = CheckVersion("", out resultVersion);
            if (bIsLJ)
            {
                string sn = txt_InputSN.Text.Trim();

                if (!string.IsNullOrWhiteSpace(printerInfoModel.printerSN) && printerInfoList != null)
                {
                    PrinterInfoModel pInfo = printerInfoList.Find(o => o.printerSN == sn.Substring(0, 4));
                    if (pInfo != null)
                    {
                        if (pInfo.bBluetooth.Equals("1") || cb_PrintMac.IsChecked.Value)
                        {
                            byte[] resArr_MAC = new byte[] { 0x53, 0x53, 0x53, 0x47, 0x45, 0x54, 0x4D, 0x41, 0x43, 0x0D, 0x0A };     //SSSGETMAC
                            SnParameter paraSN_Read = new SnParameter { data = resArr_MAC, command = Command.SSSGETMAC, erpSN = "", bIsLJ = true, version = resultVersion};
                            TransfEventWriter.Invoke(paraSN_Read);
                        }
                    }
                }
                resArr = String2HexHelper.strToToHexByte(String2HexHelper.StringToHexString("SSSSETSN " + sn, Encoding.ASCII) + "0D0A");
            }
            else
            {
                string sn = txt_InputSN.Text.Trim().Substring(4, txt_InputSN.Text.Trim().Length - 4);
                resArr = String2HexHelper.strToToHexByte(String2HexHelper.StringToHexString("SSSWSN " + sn, Encoding.ASCII) + "0D0A");
            }

            // erpSN is the full trimmed SN whichever command format was built.
            SnParameter paraSN2 = new SnParameter { data = resArr, command = Command.SSSWSN, erpSN = txt_InputSN.Text.Trim(), bIsLJ = bIsLJ };
            int mark = TransfEventWriter.Invoke(paraSN2);
            Console.WriteLine("手动线程：" + Thread.CurrentThread.ManagedThreadId);
            if (mark == 1)
            {
                // Updates the shared printerSN so later checks see the newly written SN.
                printerInfoModel.printerSN = txt_InputSN.Text.Trim();

                ShowOutput("编写成功_______________", false);
                if (cb_PrintSN.IsChecked.Value)
                {
                    PrintSN(txt_InputSN.Text.Trim());
                }

                if (cb_PrintMac.IsChecked.Value && !string.IsNullOrWhiteSpace(mac))
                {
                    PrintMac(mac);
                }

                if (cb_QRcodeT300.IsChecked.Value && !string.IsNullOrWhiteSpace(mac))
                {
                    mac = SetMacFormat(mac);
                    string strT300 = "{\"Data\":{\"MAC\":\"" + mac + "\"},\"Type\":2}";
                    PrinterMAC_T300(strT300);
                }
            }
            else if (mark == 0)
            {
                ShowOutput("编写失败_______________", true);
            }
            else if (mark == -1)
            {
                ShowOutput("端口异常_______________", true);
            }

            RefreshControl.DoEvents();                               // 刷新界面控件
        }

        /// <summary>
        /// 打印MAC地址标签
        /// </summary>
        private void btn_PrintMac_Click(object sender, RoutedEventArgs e)
        {
            // Prints the text box content as typed; PrintMac turns a bare 12-character value into
            // colon-separated pairs.
            string mac = txt_MacAddress.Text.Trim();

            PrintMac(mac);
        }

        private void btn_PrintMac2_Click(object sender, RoutedEventArgs e)
        {
        }

        private void lsbDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void btn_FindMac_Click(object sender, RoutedEventArgs e)
        {

        }

        internal void ShowOutput(string str1, bool bRed = false)
        {
            // Appends one line to txt_SN_output, red when bRed is set and royal blue otherwise,
            // followed by a transparent "." and a line break. It then scrolls to the end and pumps
            // the UI, so lines appear while a long run is still holding the UI thread.
            if (bRed)
            {
                Span span = new Span(new Run(str1)) { Foreground = System.Windows.Media.Brushes.Red };
                txt_SN_output.Inlines.Add(span);
            }
            else
            {
                Span span = new Span(new Run(str1)) { Foreground = System.Windows.Media.Brushes.RoyalBlue };
                txt_SN_output.Inlines.Add(span);
            }
            Span spacer = new Span(new Run(".")) { Foreground = System.Windows.Media.Brushes.Transparent };
            txt_SN_output.Inlines.Add(spacer);

            txt_SN_output.Inlines.Add(new LineBreak());
            scrollViewer1.ScrollToEnd();
            RefreshControl.DoEvents();                               // 刷新界面控件
        }

        #region 打印相关

        /// <summary>
        /// 打印系列编码
        /// </summary>
        /// <param name="sn">序号</param>
        private void PrintSN(string sn)
        {
            // Prints the SN as two barcodes side by side with text. The characters at index 6 and
            // 7 are tested as letters to shift the barcode start, so sn needs at least 8
            // characters. If XPH500EPrint can open its device it is used and the combo is forced
            // to index 2; otherwise the combo index picks the port.
            var sn_6 = sn.Substring(6, 1);
            var sn_7 = sn.Substring(7, 1);

            bool isMatchSn_6 = false;
            bool isMatchSn_7 = false;
            if (Regex.Match(sn_6, "^[A-Za-z]+$").Success)
            {
                isMatchSn_6 = true;
            }
            else
            {
                isMatchSn_6 = false;
            }

            if (Regex.Match(sn_7, "^[A-Za-z]+$").Success)
            {
                isMatchSn_7 = true;
            }
            else
            {
                isMatchSn_7 = false;
            }

            int iPrintType = 0;

            //确认XP500E是否可以连接，如果可以优先XP500E打印
            if (CheckXP_H500E_state())
            {
                iPrintType = 1;
                cb_PrinterType.SelectedIndex = 2;
            }

            if (iPrintType == 0)
            {
                if (cb_PrinterType.SelectedIndex == 0)
                {
                    // A letter at index 7 moves both barcodes left, so 228 and 642 become 210 and
                    // 624 on this port; the text positions stay the same.
                    if (isMatchSn_7)
                    {
                        TSCLIB_DLL.openport("Zenpert 4T300");
                        TSCLIB_DLL.setup("100", "12", "4", "15", "0", "2", "0");
                        TSCLIB_DLL.clearbuffer();
                        TSCLIB_DLL.barcode("210", "24", "128", "70", "0", "0", "2", "2", sn);
                        TSCLIB_DLL.windowsfont(276, 100, 30, 0, 0, 0, "ARIAL", sn);
                        TSCLIB_DLL.barcode("624", "24", "128", "70", "0", "0", "2", "2", sn);
                        TSCLIB_DLL.windowsfont(690, 100, 30, 0, 0, 0, "ARIAL", sn);
                        TSCLIB_DLL.printlabel("1", "1");
                        TSCLIB_DLL.closeport();
                    }
                    else
                    {
                        TSCLIB_DLL.openport("Zenpert 4T300");
                        TSCLIB_DLL.setup("100", "12", "4", "15", "0", "2", "0");
                        TSCLIB_DLL.clearbuffer();
                        TSCLIB_DLL.barcode("228", "24", "128", "70", "0", "0", "2", "2", sn);
                        TSCLIB_DLL.windowsfont(276, 100, 30, 0, 0, 0, "ARIAL", sn);
                        TSCLIB_DLL.barcode("642", "24", "128", "70", "0", "0", "2", "2", sn);
                        TSCLIB_DLL.windowsfont(690, 100, 30, 0, 0, 0, "ARIAL", sn);
                        TSCLIB_DLL.printlabel("1", "1");
                        TSCLIB_DLL.closeport();
                    }
                }
                else if (cb_PrinterType.SelectedIndex == 1)
                {
                    // With cb_QGD002 checked this port prints the larger custom label instead.
                    if (cb_QGD002.IsChecked.Value)
                    {
                        PrintQGD002_A(sn, "", 1);
                    }
                    else
                    {
                        if (isMatchSn_7)
                        {
                            TSCLIB_DLL.openport("TSC TE344");
                            TSCLIB_DLL.setup("100", "12", "4", "15", "0", "2", "0");
                            TSCLIB_DLL.clearbuffer();
                            TSCLIB_DLL.barcode("204", "24", "128", "70", "0", "0", "2", "2", sn);
                            TSCLIB_DLL.windowsfont(276, 100, 30, 0, 0, 0, "ARIAL", sn);
                            TSCLIB_DLL.barcode("618", "24", "128", "70", "0", "0", "2", "2", sn);
                            TSCLIB_DLL.windowsfont(690, 100, 30, 0, 0, 0, "ARIAL", sn);
                            TSCLIB_DLL.printlabel("1", "1");
                            TSCLIB_DLL.closeport();
                        }
                        else
                        {
                            TSCLIB_DLL.openport("TSC TE344");
                            TSCLIB_DLL.setup("100", "12", "4", "15", "0", "2", "0");
                            TSCLIB_DLL.clearbuffer();
                            TSCLIB_DLL.barcode("220", "24", "128", "70", "0", "0", "2", "2", sn);
                            TSCLIB_DLL.windowsfont(276, 100, 30, 0, 0, 0, "ARIAL", sn);
                            TSCLIB_DLL.barcode("634", "24", "128", "70", "0", "0", "2", "2", sn);
                            TSCLIB_DLL.windowsfont(690, 100, 30, 0, 0, 0, "ARIAL", sn);
                            TSCLIB_DLL.printlabel("1", "1");
                            TSCLIB_DLL.closeport();
                        }
                    }



                }
                else if (cb_PrinterType.SelectedIndex == 3)
                {
                    if (isMatchSn_7)
                    {
                        TSCLIB_DLL.openport("TSC TTP-345");
                        TSCLIB_DLL.setup("100", "12", "4", "15", "0", "2", "0");
                        TSCLIB_DLL.clearbuffer();
                        TSCLIB_DLL.barcode("206", "24", "128", "70", "0", "0", "2", "2", sn);
                        TSCLIB_DLL.windowsfont(276, 100, 30, 0, 0, 0, "ARIAL", sn);
                        TSCLIB_DLL.barcode("620", "24", "128", "70", "0", "0", "2", "2", sn);
                        TSCLIB_DLL.windowsfont(690, 100, 30, 0, 0, 0, "ARIAL", sn);
                        TSCLIB_DLL.printlabel("1", "1");
                        TSCLIB_DLL.closeport();
                    }
                    else
                    {
                        TSCLIB_DLL.openport("TSC TTP-345");
                        TSCLIB_DLL.setup("100", "12", "4", "15", "0", "2", "0");
                        TSCLIB_DLL.clearbuffer();
                        TSCLIB_DLL.barcode("228", "24", "128", "70", "0", "0", "2", "2", sn);
                        TSCLIB_DLL.windowsfont(276, 100, 30, 0, 0, 0, "ARIAL", sn);
                        TSCLIB_DLL.barcode("642", "24", "128", "70", "0", "0", "2", "2", sn);
                        TSCLIB_DLL.windowsfont(690, 100, 30, 0, 0, 0, "ARIAL", sn);
                        TSCLIB_DLL.printlabel("1", "1");
                        TSCLIB_DLL.closeport();
                    }
                }
            }
            else if (iPrintType == 1)
            {
                int left_5 = 0;
                int left_15 = 0;
                // Offsets for the XP label: both letters give 16 and 430, both digits 36 and 450,
                // one of each 18 and 428. An SN with C at index 6 and 0 at index 7 counts as
                // mixed.
                if (isMatchSn_6 && isMatchSn_7)       //字母
                {
                    left_5 = 16;
                    left_15 = 430;
                }
                else if (!isMatchSn_6 && !isMatchSn_7)  //数字
                {
                    left_5 = 36;
                    left_15 = 450;
                }
                else
                {
                    left_5 = 18;
                    left_15 = 428;
                }

                string viaPID = "2D37";
                string viaMID = "B374";

                byte[] bytePID = Encoding.ASCII.GetBytes(viaPID);
                byte[] byteMID = Encoding.ASCII.GetBytes(viaMID);
                ushort usbhandle = (ushort)XPH500EPrint.OpenUsb(bytePID, byteMID);
                // Label command text with two Code 128 barcodes of the SN, sent as ASCII over the
                // raw USB handle.
                string strLabel = "SIZE 68 mm,12 mm \r GAP 1.5 mm,4 mm \r DIRECTION 1 \r CLS \r"
                    + " SPEED 1 \r BARCODE " + left_5.ToString() + ",8,\"128\",98,2,0,2,2," + "\"" + sn + "\""
                    + " \r BARCODE " + left_15.ToString() + ",8,\"128\",98,2,0,2,2," + "\"" + sn + "\"" + "" + " \r "
                    + " PRINT 1,1 \r ";

                byte[] byteLabel = Encoding.ASCII.GetBytes(strLabel);
                XPH500EPrint.WriteUsb(usbhandle, byteLabel, (ushort)byteLabel.Length);
            }

        }

        /// <summary>
        /// 仅在QGD002_A种使用
        /// </summary>
        /// <param name="sn">sn</param>
        /// <param name="mac">不打印MAC地址，只要不传空字符即可</param>
        public static void PrintQGD002_A(string sn, string mac, int printerType)
        {
            // Static so it can print without an instance; only printerType 1 prints anything. It
            // tests SN characters 6 and 7 like PrintSN and prints two barcodes, the SN text and
            // today's date on a 78 by 23 label.
            var sn_6 = sn.Substring(6, 1);
            var sn_7 = sn.Substring(7, 1);

            bool isMatchSn_6 = false;
            bool isMatchSn_7 = false;
            if (Regex.Match(sn_6, "^[A-Za-z]+$").Success)
            {
                isMatchSn_6 = true;
            }
            else
            {
                isMatchSn_6 = false;
            }

            if (Regex.Match(sn_7, "^[A-Za-z]+$").Success)
            {
                isMatchSn_7 = true;
            }
            else
            {
                isMatchSn_7 = false;
            }


            if (printerType == 1)
            {
                // Default offsets 66 and 546 apply when both positions are digits; both letters
                // give 48 and 528, exactly one letter 50 and 530.
                int left_5 = 66;
                int left_15 = 546;
                if (isMatchSn_6 && isMatchSn_7)       //字母
                {
                    left_5 = 48;
                    left_15 = 528;
                }
                else if (isMatchSn_6 || isMatchSn_7)
                {
                    left_5 = 50;
                    left_15 = 530;
                }

                //打印日期
                string dt = DateTime.Now.ToString("yyyy/MM/dd");
                TSCLIB_DLL.openport("TSC TE344");
                TSCLIB_DLL.setup("78", "23", "4", "15", "0", "3", "0");
                TSCLIB_DLL.clearbuffer();

                TSCLIB_DLL.barcode(left_5.ToString(), "46", "128", "108", "0", "0", "2", "2", sn);
                TSCLIB_DLL.windowsfont(90, 160, 35, 0, 0, 0, "ARIAL", sn);
                TSCLIB_DLL.barcode(left_15.ToString(), "46", "128", "108", "0", "0", "2", "2", sn);
                TSCLIB_DLL.windowsfont(570, 160, 35, 0, 0, 0, "ARIAL", sn);
                TSCLIB_DLL.windowsfont(78, 215, 35, 0, 0, 0, "ARIAL", "製造日期：" + dt);
                TSCLIB_DLL.windowsfont(558, 215, 35, 0, 0, 0, "ARIAL", "製造日期：" + dt);
                TSCLIB_DLL.printlabel("1", "1");
                TSCLIB_DLL.closeport();
            }
        }

        private bool CheckXP_H500E_state()
        {
            // True when OpenUsb returns zero or more for the fixed ID strings; a negative return
            // or any exception, including a failure to load the native library, yields false.
            try
            {
                string viaPID = "2D37";
                string viaMID = "B374";

                byte[] bytePID = Encoding.ASCII.GetBytes(viaPID);
                byte[] byteMID = Encoding.ASCII.GetBytes(viaMID);
                if (XPH500EPrint.OpenUsb(bytePID, byteMID) < 0)
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {

                return false;
            }

        }

        /// <summary>
        /// 打印MAC地址标签
        /// </summary>
        private void PrintMac(string mac)
        {
            // A value with fewer than six colon-separated parts and at least 12 characters is
            // rebuilt from its first 12 characters in pairs, so AABBCCDDEEFF becomes
            // AA:BB:CC:DD:EE:FF. An already colon-separated value has six parts and passes
            // unchanged, as do shorter strings.
            if (mac.Split(':').Length < 6 && mac.Length >= 12)
            {
                string[] macs = new string[6];
                for (int i = 0; i < 6; i++)
                {
                    macs[i] = mac.Substring(i * 2, 2);
                }
                string macAdd = "";
                for (int j = 0; j < macs.Length; j++)
                {
                    macAdd = macAdd + macs[j] + ":";
                }
                mac = macAdd.Substring(0, macAdd.Length - 1);
            }

            bool isMatchMac_5 = false;
            bool isMatchMac_7 = false;

            // The combo index picks printer and layout: 0 and 1 print the MAC as text, 2 sends
            // barcodes over raw USB, 3 prints barcodes through the named port.
            if (cb_PrinterType.SelectedIndex == 0)
            {
                TSCLIB_DLL.openport("Zenpert 4T300");
                TSCLIB_DLL.setup("100", "12", "4", "15", "0", "2", "0");
                TSCLIB_DLL.clearbuffer();
                TSCLIB_DLL.windowsfont(210, 55, 40, 0, 2, 0, "Simsun", mac);
                TSCLIB_DLL.windowsfont(620, 55, 40, 0, 2, 0, "Simsun", mac);
                TSCLIB_DLL.printlabel("1", "1");
                TSCLIB_DLL.closeport();
            }
            else if (cb_PrinterType.SelectedIndex == 1)
            {
                TSCLIB_DLL.openport("TSC TE344");
                TSCLIB_DLL.clearbuffer();
                TSCLIB_DLL.sendcommand("SIZE 70mm,12mm ");                               //标签尺寸:这个参数表示打印纸的尺寸，可以躲过最后一张打印纸
                TSCLIB_DLL.sendcommand("GAP 2mm,0mm ");                                   //垂直缝隙尺寸:这个参数是针对有缝隙的标签纸
                TSCLIB_DLL.sendcommand("DIRECTION 1 ");                                     //打印方向:反方向打印，默认是正方向打印(DIRECTION 1,1)
                TSCLIB_DLL.sendcommand("CLS ");                                                 //清缓存
                // Two copies side by side at x 45 and 459, caption on the upper line and the MAC
                // 50 dots below.
                TSCLIB_DLL.sendcommand("TEXT 45,25,\"ROMAN.TTF\",0,11,11,\"Bluetooth Address: \" ");
                TSCLIB_DLL.sendcommand("TEXT 459,25,\"ROMAN.TTF\",0,11,11,\"Bluetooth Address: \" ");
                TSCLIB_DLL.sendcommand("TEXT 45,75,\"ROMAN.TTF\",0,11,11,\"" + mac + "\" ");
                TSCLIB_DLL.sendcommand("TEXT 459,75,\"ROMAN.TTF\",0,11,11,\"" + mac + "\" ");
                TSCLIB_DLL.sendcommand("PRINT 1,1 ");
                TSCLIB_DLL.sendcommand("\r\n");                //预留一个换行
                TSCLIB_DLL.closeport();
            }
            else if (cb_PrinterType.SelectedIndex == 2)
            {
                int left_5 = 0;
                int left_15 = 0;
                if (isMatchMac_5 && isMatchMac_7)       //字母
                {
                    left_5 = 16;
                    left_15 = 430;
                }
                else if (!isMatchMac_5 && !isMatchMac_7)  //数字
                {
                    left_5 = 36;
                    left_15 = 450;
                }
                else
                {
                    left_5 = 18;
                    left_15 = 428;
                }

                string viaPID = "2D37";
                string viaMID = "B374";

                byte[] bytePID = Encoding.ASCII.GetBytes(viaPID);
                byte[] byteMID = Encoding.ASCII.GetBytes(viaMID);
                ushort usbhandle = (ushort)XPH500EPrint.OpenUsb(bytePID, byteMID);
                string strLabel = "SIZE 68 mm,12 mm \r GAP 1.5 mm,4 mm \r DIRECTION 1 \r CLS \r"
                    + " SPEED 1 \r BARCODE " + left_5.ToString() + ",8,\"128\",98,2,0,2,2," + "\"" + mac + "\""
                    + " \r BARCODE " + left_15.ToString() + ",8,\"128\",98,2,0,2,2," + "\"" + mac + "\"" + "" + " \r "
                    + " PRINT 1,1 \r ";

                byte[] byteLabel = Encoding.ASCII.GetBytes(strLabel);
                XPH500EPrint.WriteUsb(usbhandle, byteLabel, (ushort)byteLabel.Length);
            }
            else if (cb_PrinterType.SelectedIndex == 3)
            {
                if (isMatchMac_7)
                {
                    TSCLIB_DLL.openport("TSC TTP-345");
                    TSCLIB_DLL.setup("100", "12", "4", "15", "0", "2", "0");
                    TSCLIB_DLL.clearbuffer();
                    TSCLIB_DLL.barcode("206", "24", "128", "70", "0", "0", "2", "2", mac);
                    TSCLIB_DLL.windowsfont(276, 100, 30, 0, 0, 0, "ARIAL", mac);
                    TSCLIB_DLL.barcode("620", "24", "128", "70", "0", "0", "2", "2", mac);
                    TSCLIB_DLL.windowsfont(690, 100, 30, 0, 0, 0, "ARIAL", mac);
                    TSCLIB_DLL.printlabel("1", "1");
                    TSCLIB_DLL.closeport();
                }
                else
                {
                    TSCLIB_DLL.openport("TSC TTP-345");
                    TSCLIB_DLL.setup("100", "12", "4", "15", "0", "2", "0");
                    TSCLIB_DLL.clearbuffer();
                    TSCLIB_DLL.barcode("228", "24", "128", "70", "0", "0", "2", "2", mac);
                    TSCLIB_DLL.windowsfont(276, 100, 30, 0, 0, 0, "ARIAL", mac);
                    TSCLIB_DLL.barcode("642", "24", "128", "70", "0", "0", "2", "2", mac);
                    TSCLIB_DLL.windowsfont(690, 100, 30, 0, 0, 0, "ARIAL", mac);
                    TSCLIB_DLL.printlabel("1", "1");
                    TSCLIB_DLL.closeport();
                }
            }
        }

        private void btn_PrintTest_Click(object sender, RoutedEventArgs e)
        {
            // A fixed sample payload exercises the QR image path: the bytes are dumped as hex text
            // to test3.txt and then sent through the T300 helper if it exists.
            string s = "{\"Data\":{\"BT_MAC\":\"DC:0D:30:66:35:9A\",\"Model\":\"PM-241\",\"SN\":\"Q233C0123456789\"},\"Type\":3}";

            byte[] bytes = DrawingQrcode(s);

            StreamWriterFile(bytes);

            if (t300SpeUsbHelper != null)
            {
                // If the port was never opened or the device reports closed, InitUSB runs again
                // and the code waits 2 s for the open event to update bUsbIsOpen before deciding.
                if (!bUsbIsOpen
                    || (t300SpeUsbHelper._usbDevice != null && !t300SpeUsbHelper._usbDevice.IsOpen))
                {
                    t300SpeUsbHelper.InitUSB(1, null);
                    Thread.Sleep(2000);
                }
                if (t300SpeUsbHelper != null && bUsbIsOpen)
                {
                    t300SpeUsbHelper.Writer(bytes);
                }
                else
                {
                    MessageBox.Show("请确认打印机（T300）是否正常连接。", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void PrinterMAC_T300(string mac)
        {
            // Same send logic as the test button without the file dump; nothing happens when the
            // helper was never created, which only cb_QRcodeT300_Checked does.
            byte[] bytes = DrawingQrcode(mac);

            if (t300SpeUsbHelper != null)
            {
                if (!bUsbIsOpen
                    || (t300SpeUsbHelper._usbDevice != null && !t300SpeUsbHelper._usbDevice.IsOpen))
                {
                    t300SpeUsbHelper.InitUSB(1, null);
                    Thread.Sleep(2000);
                }
                if (t300SpeUsbHelper != null && bUsbIsOpen)
                {
                    t300SpeUsbHelper.Writer(bytes);
                }
                else
                {
                    MessageBox.Show("请确认打印机（T300）是否正常连接。", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private byte[] DrawingQrcode(string mac)
        {
            // Builds a complete print job: a 240 by 240 QR code is drawn twice, each with three
            // caption lines, on a white 288 by 792 canvas. The canvas is then rotated a quarter
            // turn into a 792 by 288 image, converted to printer bits and wrapped in label header
            // and PRINT commands.
            CreaterQRCodeHelper createrQR = new CreaterQRCodeHelper();
            Bitmap qrcodeBmp = createrQR.Create2DCode(mac, "0", "2", 240, 240);

            Bitmap bitmap = new Bitmap(288, 792);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(Color.White);
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            System.Drawing.Font font = new System.Drawing.Font("Arial", 18.0f, System.Drawing.FontStyle.Regular);
            // Top copy at y 36 with captions at 276 to 336; the bottom copy repeats 384 pixels
            // lower, at y 420 with captions at 660 to 720.
            graphics.DrawImage(qrcodeBmp, 24, 36, qrcodeBmp.Width, qrcodeBmp.Height);
            graphics.DrawString("Scan the QR code with", font, System.Drawing.Brushes.Black, new PointF(12, 276));
            graphics.DrawString("the Labelife APP to", font, System.Drawing.Brushes.Black, new PointF(24, 306));
            graphics.DrawString("connect the printer", font, System.Drawing.Brushes.Black, new PointF(24, 336));

            graphics.DrawImage(qrcodeBmp, 24, 420, qrcodeBmp.Width, qrcodeBmp.Height);
            graphics.DrawString("Scan the QR code with", font, System.Drawing.Brushes.Black, new PointF(12, 660));
            graphics.DrawString("the Labelife APP to", font, System.Drawing.Brushes.Black, new PointF(24, 690));
            graphics.DrawString("connect the printer", font, System.Drawing.Brushes.Black, new PointF(24, 720));
            graphics.Dispose();
            font.Dispose();
            qrcodeBmp.Dispose();

            // Width and height are swapped, giving 792 by 288. Translating to the centre (396,
            // 144), rotating by -90 degrees and drawing at (-144, -396) lands the rotated canvas
            // exactly inside it.
            Bitmap saveBitmap = new Bitmap(bitmap.Height, bitmap.Width);

            Graphics gph = Graphics.FromImage(saveBitmap);
            gph.TranslateTransform(bitmap.Height / 2.0f, bitmap.Width / 2.0f);
            gph.RotateTransform(-90);
            gph.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gph.DrawImage(bitmap, -bitmap.Width / 2, -bitmap.Height / 2);

            // The first four bytes returned by the converter are dropped before the bits are
            // placed after the BITMAP command.
            byte[] bits = BitmapToNVHelper.transferToNvH2(saveBitmap);
            byte[] newbits = new byte[bits.Length - 4];
            Array.Copy(bits, 4, newbits, 0, bits.Length - 4);

            // BITMAP takes its width in bytes: 99 is the 792-pixel width divided by 8, and the
            // height is the 288 rows.
            string bitmapCmd = "SIZE 66 mm,25 mm\r\n" +
               "                GAP 2 mm, 0 mm\r\n" +
               "                OFFSET 0 mm\r\n" +
               "                SET TEAR ON\r\n" +
               "                SPEED 5\r\n" +
               "                DENSITY 15\r\n" +
               "                CLS \r\n\r\n" +
               "                BITMAP 0,0," + (99).ToString() + "," + saveBitmap.Height.ToString() + ",1,";

            string printCmd = "PRINT 1,1";

            // saveBitmap's height was already copied into bitmapCmd, so all three images can be
            // released here.
            gph.Dispose();
            bitmap.Dispose();
            saveBitmap.Dispose();

            byte[] hexBitmapCmd = GetHex(bitmapCmd);
            byte[] hexPrintCmd = GetHex(printCmd);

            byte[] newLine = new byte[] { 0x0D, 0x0A };

            // Job layout: header text, raster bytes, CR LF, PRINT 1,1, CR LF; each copy offset is
            // the sum of the lengths placed before it.
            byte[] totalBytes = new byte[hexBitmapCmd.Length + newbits.Length + newLine.Length + hexPrintCmd.Length + newLine.Length];
            hexBitmapCmd.CopyTo(totalBytes, 0);
            newbits.CopyTo(totalBytes, hexBitmapCmd.Length);
            newLine.CopyTo(totalBytes, (hexBitmapCmd.Length + newbits.Length));
            hexPrintCmd.CopyTo(totalBytes, (hexBitmapCmd.Length + newbits.Length + newLine.Length));
            newLine.CopyTo(totalBytes, (hexBitmapCmd.Length + newbits.Length + newLine.Length + hexPrintCmd.Length));

            return totalBytes;
        }

        /// <summary>
        /// 把十六进制字符串转换为字节数组
        /// </summary>
        /// <param name="str">十六进制字符串</param>
        /// <returns></returns>
        private byte[] GetHex(string str)
        {
            // Converts one character at a time: CJK characters, or ones that take two bytes in the
            // default code page, are encoded with GB2312, all others with ASCII. The hex pieces
            // are joined with spaces and turned into bytes by strToToHexByte; a blank input passes
            // an empty string.
            string hexValue = "";
            //GB2312编码下，一个汉字大约占2字节，GBK编码下，一个汉字大约占2字节，都是把一个汉字换为：汉字的第一个字节  汉字的第二个字节
            if (!string.IsNullOrWhiteSpace(str))
            {
                for (int i = 0; i < str.Length; i++)
                {
                    // The range 一 to 龥 covers the common CJK ideograph block.
                    Regex rx1 = new Regex("^[一-龥]{0,}$");
                    if (rx1.IsMatch(str[i].ToString()) || IsHanZi(str[i].ToString()))//判断字符串是否包含中文
                    {
                        hexValue = hexValue + String2HexHelper.StringToHexString(str[i].ToString(), System.Text.Encoding.GetEncoding("GB2312")) + ' ';
                    }
                    else
                    {
                        hexValue = hexValue + String2HexHelper.StringToHexString(str[i].ToString(), System.Text.Encoding.ASCII) + ' ';
                    }
                }
                if (hexValue.Contains("\r\n"))
                {
                    hexValue = hexValue.Replace("\r\n", "");
                }
            }
            return String2HexHelper.strToToHexByte(hexValue);
        }

        /// <summary>
        /// 判断是否汉字
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        private static bool IsHanZi(string ch)
        {
            // Two bytes in Encoding.Default counts as a Chinese character, so the result depends
            // on the machine's default code page.
            if (System.Text.Encoding.Default.GetBytes(ch).Length == 2)
                return true;
            return false;
        }

        private void StreamWriterFile(byte[] resArr)
        {
            // Overwrites test3.txt in the application folder with every byte as two uppercase hex
            // digits and a space, so 0x0A is written as "0A ".
            FileInfo myFile = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "test3.txt");
            StreamWriter m_StreamWriter = myFile.CreateText();
            // 把 byte 转换为文本
            foreach (var item in resArr)
            {
                string a = item.ToString("X");
                if (a.Length < 2)
                    a = "0" + a;
                m_StreamWriter.Write(a + " ");
            }
            m_StreamWriter.Close();
        }

        #endregion

        private void InitNgUsb()
        {
            // Runs on a thread-pool thread so opening the USB device does not block the UI. The
            // helper is created once and its open/close event updates bUsbIsOpen; InitUSB is
            // called only while the port is not marked open.
            Task.Run(() =>
            {
                if (t300SpeUsbHelper == null)
                {
                    t300SpeUsbHelper = new T300speUsbHelper();
                    t300SpeUsbHelper.TransfEventShowUSB += T300SpeUsbHelper_TransfEventShowUSB;
                }
                if (!bUsbIsOpen)
                {
                    t300SpeUsbHelper.InitUSB(1, null);
                }
            });
        }

        //记录USB状态
        private void T300SpeUsbHelper_TransfEventShowUSB(bool isOpen)
        {
            // Raised by the helper, possibly from a worker thread; it only stores the flag.
            bUsbIsOpen = isOpen;
        }

        private byte[] GetPrintInfo(string mac)
        {
            // Builds a text-only job on a 94 by 25 label: three QR codes of the payload rotated
            // 270 degrees at x 30, 410 and 790, each with three caption lines starting 228 dots
            // further along, then converted with GetHex.
            string cmdstr = "SIZE 94 mm,25 mm\r\n" +
            "GAP 2 mm, 0 mm\r\n" +
            "OFFSET 0 mm\r\n" +
            "SET TEAR ON\r\n" +
            "SPEED 5\r\n" +
            "DENSITY 8\r\n" +
            "\r\n" +
            "CLS\r\n";

            cmdstr += "QRCODE 30,252,M,10,A,270,\"" + mac + "\" " + Environment.NewLine;
            cmdstr += "QRCODE 410,252,M,10,A,270,\"" + mac + "\" " + Environment.NewLine;
            cmdstr += "QRCODE 790,252,M,10,A,270,\"" + mac + "\" " + Environment.NewLine;


            cmdstr += "TEXT 258,270,\"0\",270,9,9,\"Scan the QR code with\" " + Environment.NewLine;
            cmdstr += "TEXT 288,256,\"0\",270,9,9,\"the Labelife APP to\" " + Environment.NewLine;
            cmdstr += "TEXT 318,256,\"0\",270,9,9,\"connect the printer\" " + Environment.NewLine;

            cmdstr += "TEXT 638,270,\"0\",270,9,9,\"Scan the QR code with\" " + Environment.NewLine;
            cmdstr += "TEXT 668,256,\"0\",270,9,9,\"the Labelife APP to\" " + Environment.NewLine;
            cmdstr += "TEXT 698,256,\"0\",270,9,9,\"connect the printer\" " + Environment.NewLine;

            cmdstr += "TEXT 1018,270,\"0\",270,9,9,\"Scan the QR code with\" " + Environment.NewLine;
            cmdstr += "TEXT 1048,256,\"0\",270,9,9,\"the Labelife APP to\" " + Environment.NewLine;
            cmdstr += "TEXT 1078,256,\"0\",270,9,9,\"connect the printer\" " + Environment.NewLine;

            cmdstr = cmdstr + "PRINT 1,1" + Environment.NewLine;

            return GetHex(cmdstr);
        }

        private void cb_QRcodeT300_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the box starts USB setup in the background; the open state arrives later
            // through the helper's event.
            if (sender is CheckBox)
            {
                InitNgUsb();
            }
        }

        private void cb_QRcodeT300_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking disposes the helper and marks the port closed, so the T300 print paths
            // call InitUSB again before sending.
            if (sender is CheckBox && t300SpeUsbHelper != null)
            {
                t300SpeUsbHelper.Dispose();
                bUsbIsOpen = false;
            }
        }

        private string SetMacFormat(string mac)
        {
            // Same pairing rule as PrintMac, returned instead of printed; used before the MAC goes
            // into the QR JSON.
            if (mac.Split(':').Length < 6 && mac.Length >= 12)
            {
                string[] macs = new string[6];
                for (int i = 0; i < 6; i++)
                {
                    macs[i] = mac.Substring(i * 2, 2);
                }
                string macAdd = "";
                for (int j = 0; j < macs.Length; j++)
                {
                    macAdd = macAdd + macs[j] + ":";
                }
                mac = macAdd.Substring(0, macAdd.Length - 1);
            }
            return mac;
        }

        #region 打印头保护纸

        private void btn_PrintTest_pdf_Click(object sender, RoutedEventArgs e)
        {
            string filepath = "";
            // Does nothing without a printer SN. With cb_CheckPrint_ProtectivePaper checked, the
            // file picked in com_ProtectivePaper is printed; otherwise it comes from the series of
            // the connected printer's Q code in Global.printerInfoModels, so series X uses
            // SampleSN\X.pdf. With no matching series an empty path is passed on.
            if (!string.IsNullOrWhiteSpace(printerInfoModel.printerSN) && Global.printerInfoModels != null)
            {
                if (cb_CheckPrint_ProtectivePaper.IsChecked.Value)
                {
                    //随意打印
                    filepath = com_ProtectivePaper.SelectedValue.ToString();
                }
                else
                {
                    var printerInfo = Global.printerInfoModels.Find(o => o.printerSN == printerInfoModel.printerSN.Substring(0, 4));
                    if (printerInfo != null && !string.IsNullOrWhiteSpace(printerInfo.printerSeries))
                    {
                        filepath = AppDomain.CurrentDomain.BaseDirectory + "SampleSN\\" + printerInfo.printerSeries + ".pdf";
                    }
                }
                
                PrintProtectivePaper(filepath);
            }
        }

        private void PrintProtectivePaper(string filepath)
        {
            //清除PDF转换文件
            string pdfFilePath = AppDomain.CurrentDomain.BaseDirectory + "pdf";
            // Deletes leftover PNG files from the pdf folder before rendering, then renders the
            // PDF at 200 DPI and sends the job as Command.TestSample through TransfEventWriter;
            // nothing is sent when no bitmap comes back.
            if (Directory.Exists(pdfFilePath))
            {
                string[] fileList = Directory.GetFiles(pdfFilePath, "*.png");
                if (fileList != null && fileList.Length > 0)
                {
                    foreach (string file in fileList)
                    {
                        File.Delete(file);
                    }
                }
            }

            //旋转角度若是不为0，图片会被切割处
            Bitmap bitmap = ReadPdfHelper.GetSampleFile(filepath, 200);
            if (bitmap != null)
            {
                //保护纸 已经更改固定尺寸73mm*73mm，分辨率：200 DPI，自定义尺寸：576*576，最大允许宽度410，占满长度1211
                byte[] resArr = GetPrintSampleInfo(bitmap);
                SnParameter paraSN = new SnParameter { data = resArr, command = Command.TestSample };
                TransfEventWriter.Invoke(paraSN);
                bitmap.Dispose();
            }
        }

        public static byte[] GetPrintSampleInfo(Bitmap pdfImage)
        {
            // Width is rounded up to a multiple of 8 so each raster row fills whole bytes, so 570
            // pixels becomes 576. The canvas is 1211 rows high with the page drawn at the top-left
            // and the rest left white.
            decimal tempWidth = Math.Ceiling((Convert.ToDecimal(pdfImage.Width) / 8)) * 8;
            decimal remainder = Math.Round((tempWidth - pdfImage.Width) / 2, 0);
            Bitmap temBit = new Bitmap(Convert.ToInt32(tempWidth), 1211);
            Graphics g = Graphics.FromImage(temBit);
            g.Clear(Color.White);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
            g.CompositingQuality = CompositingQuality.HighQuality;
            //保护纸，默认会在后面带纸，需要补充空余白纸
            g.DrawImage(pdfImage, 0, 0, pdfImage.Width, pdfImage.Height);
            g.Dispose();

            // The padded bitmap, not the source image, is converted, so the job always has the
            // rounded width and full height.
            byte[] resArr = PrinterWork.QuinPrintDll.GetQuinTSPLPrintData(temBit, 0, 148, 0);

            // Wrapped in a 102×152 mm job: header, raster from GetQuinTSPLPrintData, CRLF,
            // PRINT, CRLF.
            string labelformat = "SIZE 102 mm,152 mm\r\n" +
                                 "                GAP 3 mm, 0 mm\r\n" +
                                 "                OFFSET 0 mm\r\n" +
                                 "                SET TEAR ON\r\n" +
                                 "                CLS  ";

            string labelend = "PRINT 1,1";

            temBit.Dispose();

            byte[] labelbyte = String2HexHelper.GetHex(labelformat);
            byte[] resArr1 = String2HexHelper.GetHex(labelend);
            byte[] newline = Encoding.Default.GetBytes("\r\n");
            byte[] totalsendData = new byte[labelbyte.Length + resArr.Length + newline.Length + resArr1.Length + newline.Length];

            labelbyte.CopyTo(totalsendData, 0);
            resArr.CopyTo(totalsendData, labelbyte.Length);
            newline.CopyTo(totalsendData, labelbyte.Length + resArr.Length);

            resArr1.CopyTo(totalsendData, labelbyte.Length + resArr.Length + newline.Length);

            newline.CopyTo(totalsendData, labelbyte.Length + resArr.Length + newline.Length + resArr1.Length);
            return totalsendData;
        }

        private void LoadHeadProtectionPaper()
        {
            // Fills the picker once: later loads find ItemsSource set and skip. Keys are file
            // names shown in the list, values full paths used as SelectedValue; the SampleSN
            // folder must exist, since Directory.GetFiles throws when it does not. The first file
            // is preselected.
            if (com_ProtectivePaper != null && com_ProtectivePaper.ItemsSource == null)
            {
                //打印下拉框
                string[] filelist = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + "SampleSN");
                Dictionary<string, string> psSizeList = new Dictionary<string, string>();

                foreach (var _f in filelist)
                {
                    var _fileName = Path.GetFileName(_f);
                    psSizeList.Add(_fileName, _f);
                }

                if (psSizeList != null && psSizeList.Count > 0)
                {
                    com_ProtectivePaper.ItemsSource = psSizeList;
                    com_ProtectivePaper.DisplayMemberPath = "Key";
                    com_ProtectivePaper.SelectedValuePath = "Value";
                    com_ProtectivePaper.SelectedIndex = 0;
                }
            }
        }


        #endregion


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded event, but LoadHeadProtectionPaper fills the picker only the
            // first time.
            LoadHeadProtectionPaper();
        }
    }
}
