/*
 * Lets an operator register a defective printer. It shows defect categories and sub-items loaded
 * from the database and fills in the printer's serial, MAC and version from a detected printer, or
 * builds a lot-based identifier when working offline. On submit it writes maintenance records and
 * can print a QR-code label over USB. The USB link is opened in the background on load, and
 * bUsbIsOpen follows the helper's event. _unphenomenonac1Model holds the one selected sub-item and
 * _printInfoModel the current printer info; the lot and sequence fields feed the record, the
 * fallback MAC and the QR text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UtilityDiagnosticTool.Common.Model;

namespace UtilityDiagnosticTool
{
    using UtilityDiagnosticTool.Common.Bll;
    /// <summary>
    /// 不良登记,USB打印机常开
    /// </summary>
    public partial class Uc_NGRegister : UserControl
    {

        /// <summary>
        /// Created lazily on a worker thread in InitNgUsb and subscribed once; while it is null,
        /// submit shows a port error instead of printing.
        /// </summary>
        NgUsbHelper ngUsbHelper;
        /// <summary>
        /// Written by the helper's TransfEventShowUSB event and cleared by btn_Clear; it decides
        /// whether InitNgUsb opens, whether submit reopens before printing and whether DisposeUSB
        /// closes.
        /// </summary>
        public bool bUsbIsOpen { get; set; }

        /// <summary>
        /// Set only when SetPrinterInfo receives a non-blank serial, reset to null when none is
        /// found, and created by the offline button; submit refuses to proceed while it is null.
        /// </summary>
        PrinterInfoModel _printInfoModel;
        /// <summary>
        /// The sub-item most recently reported by a category control; cleared on every rebuild of
        /// the list, so a selection from the other QC mode cannot be submitted.
        /// </summary>
        Unphenomenonac1Model _unphenomenonac1Model = null;

        public Uc_NGRegister()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体加载时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The defect list is built synchronously first; the USB open then runs on a worker
            // thread, so loading does not wait for the port.
            ShowUnphenomenonac_2();//显示所有不良现象
            InitNgUsb();
        }

        /// <summary>
        /// 显示所有不良现象
        /// </summary>
        private void ShowUnphenomenonac()
        {
            bool bQC = false;
            // The QC check box is read through Dispatcher.Invoke so the method can be called from
            // any thread; the database query then runs on the calling thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                bQC = cb_QC.IsChecked.Value;
            }));
            
            var rs = new Common.Bll.BLL_Unphenomenonac().SelectAllUnphenomenonac(bQC);
            if (rs != null && rs.Rows.Count > 0)
            {
                //DataTable dt 转成List<T>
                var list = ORM.DataSetToIList<UnphenomenonacModel>(rs);
            }
        }

        private void ShowUnphenomenonac_2()
        {
            // Any earlier selection is dropped because the check boxes it came from are about to
            // be removed.
            _unphenomenonac1Model = null;

            bool bQC = false;
            this.Dispatcher.Invoke(new Action(() =>
            {
                bQC = cb_QC.IsChecked.Value;
                // The old category controls are removed in the same UI-thread call that reads the
                // QC flag.
                dp_unphenomenonac.Children.Clear();
            }));

            var rs = new Common.Bll.BLL_Unphenomenonac().SelectAllUnphenomenonac(bQC);
            if (rs != null && rs.Rows.Count > 0)
            {
                //DataTable dt 转成List<T>
                var list = ORM.DataSetToIList<UnphenomenonacModel>(rs);
                if (list != null && list.Count > 0)
                {
                    // All sub-items for the mode are fetched in one query and split per category
                    // below; if this query returns no rows, no category control is added at all.
                    var rs2 = new Common.Bll.Bll_Unphenomenonac1().SelectAllUnphenomenonac1(bQC);
                    if (rs2 != null && rs2.Rows.Count > 0)
                    {
                        //DataTable dt 转成List<T>
                        var list2 = ORM.DataSetToIList<Unphenomenonac1Model>(rs2);

                        foreach (var Item in list)
                        {
                            // For example, category "004" receives only sub-items whose
                            // unphenomenonac_no is "004"; a category with no matches still gets a
                            // control with an empty list.
                            var list_2 = list2.FindAll(o => o.unphenomenonac_no == Item.unphenomenonac_no);
                            Uc_unphenomenonac uc = new Uc_unphenomenonac(Item, list_2);
                            // Each control reports a chosen sub-item through TransfEventCheck, and
                            // the handler keeps the choice exclusive across all controls.
                            uc.TransfEventCheck += Uc_Unphenomenonac_TransfEventCheck;
                            // Docking every control to the top stacks them vertically in the order
                            // the categories were returned.
                            DockPanel.SetDock(uc, Dock.Top);
                            dp_unphenomenonac.Children.Add(uc);
                        }
                    }

                }
            }
        }

        private void Uc_Unphenomenonac_TransfEventCheck(Unphenomenonac1Model obj)
        {
            // A null report is ignored and the previous selection stays in place.
            if (obj != null)
            {
                _unphenomenonac1Model = obj;

                // Only category "004" shows the quantity box. Any other category hides it and
                // resets it to "1", so the record gets quantity 1. A visible quantity box also
                // makes an existing MAC count as failure in InsertERPinfo and stops label printing
                // in submit.
                if(_unphenomenonac1Model.unphenomenonac_no.Equals("004"))
                {
                    this.tb_NG_qty.Visibility = Visibility.Visible;
                    this.txt_Ng_qty.Visibility = Visibility.Visible;
                }
                else
                {
                    this.tb_NG_qty.Visibility = Visibility.Collapsed;
                    this.txt_Ng_qty.Visibility = Visibility.Collapsed;
                    this.txt_Ng_qty.Text = "1";
                }

                // Walks every category control's wrap panel and unchecks each checked box whose
                // content is not the selected sub-item's code followed by its name. For example,
                // code "01" and name "X" keep only the box whose content is "01X".
                foreach (UIElement element in dp_unphenomenonac.Children)
                {
                    if (element is Uc_unphenomenonac)
                    {
                        Uc_unphenomenonac ucUnphenomenonac = element as Uc_unphenomenonac;
                        if (ucUnphenomenonac != null)
                        {
                            WrapPanel panel = ucUnphenomenonac.FindName("wp_unphenomenonac1") as WrapPanel;
                            if (panel != null)
                            {
                                foreach (UIElement p in panel.Children)
                                {
                                    if (p is CheckBox)
                                    {
                                        CheckBox checkBox = p as CheckBox;
                                        if (checkBox != null)
                                        {
                                            if (checkBox.IsChecked == true)
                                            {
                                                // Content is an object compared against a string, so
                                                // a box whose content is not that exact string is
                                                // always unchecked.
                                                if (!checkBox.Content.Equals(obj.unphenomenonac_no1 + obj.unphenomenonac1))
                                                {
                                                    checkBox.IsChecked = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any check box in any category panel is checked. Submit needs this as
        /// well as _unphenomenonac1Model, because unchecking a box does not clear the stored
        /// selection here.
        /// </summary>
        private bool CheckUnphenomenonac()
        {
            bool bResult = false;
            if (dp_unphenomenonac.Children.Count > 0)
            {
                foreach (UIElement element in dp_unphenomenonac.Children)
                {
                    if (element is Uc_unphenomenonac)
                    {
                        Uc_unphenomenonac ucUnphenomenonac = element as Uc_unphenomenonac;
                        if (ucUnphenomenonac != null)
                        {
                            WrapPanel panel = ucUnphenomenonac.FindName("wp_unphenomenonac1") as WrapPanel;
                            if (panel != null)
                            {
                                foreach (UIElement p in panel.Children)
                                {
                                    if (p is CheckBox)
                                    {
                                        CheckBox checkBox = p as CheckBox;
                                        if (checkBox != null)
                                        {
                                            if (checkBox.IsChecked == true)
                                            {
                                                bResult = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // False when there are no category controls or nothing is checked.
            return bResult;
        }

        private void InitNgUsb()
        {
            // The helper creation and the open both run on the thread pool, so the caller returns
            // at once.
            Task.Run(() =>
            {
                if (ngUsbHelper == null)
                {
                    ngUsbHelper = new NgUsbHelper();
                    ngUsbHelper.TransfEventShowUSB += NgUsbHelper_TransfEventShowUSB;
                }

                // InitUSB(1) is the call used to open the port here and in submit; DisposeUSB uses
                // InitUSB(0).
                if (!bUsbIsOpen)
                {
                    ngUsbHelper.InitUSB(1);
                }
            });
        }

        private void NgUsbHelper_TransfEventShowUSB(bool isOpen)
        {
            // May be raised off the UI thread; it only stores the flag and touches no controls.
            bUsbIsOpen = isOpen;
        }

        public void DisposeUSB()
        {
            // Closes only when a helper exists and last reported open, and does so off the calling
            // thread.
            Task.Run(() =>
            {
                if (ngUsbHelper != null && bUsbIsOpen)
                {
                    ngUsbHelper.InitUSB(0);
                }
            });
        }

        public void SetPrinterInfo(PrinterInfoModel printInfoModel)
        {
            // The whole body runs synchronously on the UI thread, so callers on worker threads may
            // use this method.
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Status lines are cleared first so messages about a previous printer do not
                // linger.
                txt_Title.Text = "";
                txt_Title2.Text = "";

                // Without a non-blank serial, the fields are cleared and the method returns early
                // with _printInfoModel null, so submit reports no printer unless the offline
                // button rebuilds it.
                if (printInfoModel != null && !string.IsNullOrWhiteSpace(printInfoModel.printerSN))
                {
                    _printInfoModel = printInfoModel;

                    // Substring(0, 4) requires a serial of at least four characters; a shorter one
                    // throws.
                    var pPVersion = printInfoModel.printerSN.Substring(0, 4);
                    // A blank MAC and the Global.macExist marker each show a message and clear the
                    // QR image, then fall through to the lot-based branch below.
                    if (string.IsNullOrWhiteSpace(printInfoModel.macAddress))
                    {
                        txt_Title2.Text = "没有找到打印机Mac";
                        img_QRCode.Source = null;
                    }
                    else if (printInfoModel.macAddress.Equals(Global.macExist))
                    {
                        txt_Title2.Text = "打印机不支持蓝牙";
                        img_QRCode.Source =null;
                    }
                }
                else
                {
                    //没有找到打印机
                    _printInfoModel = null;
                    txt_Title.Text = "没有找到打印机";
                    img_QRCode.Source = null;
                    txt_SN.Text = "";
                    txt_mac.Text = "";
                    txt_version.Text = "";

                    return;
                }

                // With a real MAC, the latest WIP row for it supplies the lot, line and version,
                // and the QR text encodes the MAC.
                if (!string.IsNullOrWhiteSpace(printInfoModel.macAddress) && !printInfoModel.macAddress.Equals(Global.macExist))
                {
                    var rs = new BLL_MacWip().SelectInfoTop1ByMac(printInfoModel.macAddress);
                    if (rs != null && rs.Rows.Count > 0)
                    {
                        //DataTable dt 转成List<T>
                        var list = ORM.DataSetToIList<MacWipModel>(rs);
                        // Only the first row is used, and its version replaces the
                        // printer-reported version shown below.
                        if (list != null)
                        {
                            txt_pur_lot.Text = list[0].pur_lot;
                            txt_ProductLine.Text = list[0].line_code;
                            printInfoModel.version = list[0].version;
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(printInfoModel.macAddress))
                    {
                        string strUrl = "api.vendor.example/wx/v?mac=" + printInfoModel.macAddress;
                        CreaterQRCodeHelper ch = new CreaterQRCodeHelper();
                        int width = 256;
                        var bitmap = ch.Create2DCode(strUrl, "0", "2", width, width);
                        img_QRCode.Source = BitmapSourceConvert.ToBitmapSource(bitmap);

                        // The bitmap is disposed once it has been converted for the image control.
                        bitmap.Dispose();
                    }
                }
                else if (!string.IsNullOrWhiteSpace(txt_pur_lot.Text))
                {
                    // Without a usable MAC but with a lot typed, the next sequence is loaded
                    // first, so the QR text uses it, e.g. lot "A1" and sequence "7" give "A1_007".
                    SelectInfoByPurLot();

                    string strUrl = "api.vendor.example/wx/v?mac=" + txt_pur_lot.Text + "_" + txt_Ng_NO.Text.PadLeft(3, '0');
                    CreaterQRCodeHelper ch = new CreaterQRCodeHelper();
                    int width = 256;
                    var bitmap = ch.Create2DCode(strUrl, "0", "2", width, width);
                    img_QRCode.Source = BitmapSourceConvert.ToBitmapSource(bitmap);

                    bitmap.Dispose();
                }

                txt_SN.Text = printInfoModel.printerSN;
                txt_mac.Text = printInfoModel.macAddress;
                txt_version.Text = printInfoModel.version;
                // The 100 ms pause runs on the UI thread before RefreshControl.DoEvents is called.
                Thread.Sleep(100);
                RefreshControl.DoEvents();
            }));
        }

        /// <summary>
        /// Sets the sequence field to the stored pur_lot_no plus one from the top maintenance row
        /// for the typed lot, e.g. stored 12 gives "13"; with no row it starts at "1". It touches
        /// text boxes, so it must run on the UI thread.
        /// </summary>
        private void SelectInfoByPurLot()
        {
            var rs = new Common.Bll.Bll_PrinterMaintenance().SelectInfoTop1ByPur_lot(txt_pur_lot.Text);
            if (rs != null && rs.Rows.Count > 0)
            {
                //DataTable dt 转成List<T>
                var list = ORM.DataSetToIList<PrinterMaintenanceModel>(rs);
                var maintenanceModel = list[0];
                if (maintenanceModel != null)
                {
                    int NO = maintenanceModel.pur_lot_no;
                    NO++;
                    txt_Ng_NO.Text = NO.ToString();
                }
            }
            else
            {
                txt_Ng_NO.Text = "1";
            }
        }

        /// <summary>
        /// When the MAC already has a record outside QC mode, nothing is inserted; the result is
        /// success unless the quantity box is visible. Otherwise the main record is inserted and,
        /// on success, the sequence is advanced. In QC mode an extra Insert_QC follows, and its
        /// failure makes the result false even after a successful main insert.
        /// </summary>
        private bool InsertERPinfo(PrinterInfoModel printInfoModel, string qrCodeText)
        {
            bool bSuccess = false;

            PrinterMaintenanceModel pmModel = null;//记录信息

            var bll_p = new Bll_PrinterMaintenance();
            var rs = bll_p.SelectInfoTop1ByMac(printInfoModel.macAddress);
            if (rs != null && rs.Rows.Count > 0)
            {
                if (!cb_QC.IsChecked.Value)//不是QC，已有mac信息，不用插入
                {
                    if (txt_Ng_qty.Visibility == Visibility.Visible)
                    {
                        txt_Title2.Text = "打印机信息已有记录，信息记录失败！";
                        bSuccess = false;
                    }
                    else
                    {
                        txt_Title2.Text = "打印机信息已有记录！";
                        bSuccess = true;
                    }
                }
                else//是QC，已有MAC信息，需要插入
                {
                    pmModel = GetPrinterMaintenanceModel(printInfoModel, qrCodeText);
                    pmModel.isQC = cb_QC.IsChecked.Value ? "1" : "0";
                    if (bll_p.Insert(pmModel) > 0)
                    {
                        txt_Title2.Text = "打印机信息记录成功！";

                        // txt_Ng_NO holds digits; the submit refuses an empty field.
                        int NO = Convert.ToInt32(txt_Ng_NO.Text);
                        // Advancing after a successful insert gives the next record a new
                        // pur_lot_no and lot-based identifier, e.g. 7 becomes 8.
                        NO++;
                        txt_Ng_NO.Text = NO.ToString();

                        bSuccess = true;
                    }
                    else
                    {
                        txt_Title2.Text = "打印机信息记录失败！";
                        bSuccess = false;
                    }
                }
            }
            else//没有MAC找到
            {
                pmModel = GetPrinterMaintenanceModel(printInfoModel, qrCodeText);
                pmModel.isQC = cb_QC.IsChecked.Value ? "1" : "0";
                if (bll_p.Insert(pmModel) > 0)
                {
                    txt_Title2.Text = "打印机信息记录成功！";

                    int NO = Convert.ToInt32(txt_Ng_NO.Text);
                    NO++;
                    txt_Ng_NO.Text = NO.ToString();

                    bSuccess = true;
                }
                else
                {
                    txt_Title2.Text = "打印机信息记录失败！";
                    bSuccess = false;
                }
            }

            // The model passed to Insert_QC was built before the sequence was advanced, so it
            // carries the same pur_lot_no as the main record.
            if (cb_QC.IsChecked.Value)//其它记录:pmModel 在外面已经添加一次
            {
                if (pmModel == null)
                {
                    pmModel = GetPrinterMaintenanceModel(printInfoModel, qrCodeText);
                }

                // A success here rewrites the message but leaves bSuccess as the main branch set
                // it.
                if (bll_p.Insert_QC(pmModel) > 0)
                {
                    txt_Title2.Text = "打印机信息记录成功！";
                }
                else
                {
                    txt_Title2.Text = "打印机信息记录失败！";
                    bSuccess = false;
                }
            }

            Thread.Sleep(100);
            RefreshControl.DoEvents();

            return bSuccess;
        }

        /// <summary>
        /// Builds the record from the form: sheet_no is the lot text before the first underscore
        /// ("S123_2" gives "S123"), mac holds the QR text and mac_new the printer MAC. Quantity and
        /// sequence must parse as integers, and _unphenomenonac1Model must be non-null, which
        /// submit checks first.
        /// </summary>
        private PrinterMaintenanceModel GetPrinterMaintenanceModel(PrinterInfoModel printInfoModel, string qrCodeText)
        {
            return new PrinterMaintenanceModel
            {
                id = System.Guid.NewGuid().ToString(),
                sheet_date = DateTime.Now,
                sheet_no = txt_pur_lot.Text.Trim().Split('_')[0],
                line = txt_ProductLine.Text.Trim(),
                sheet_lot = txt_pur_lot.Text.Trim(),
                qty = Convert.ToInt32(txt_Ng_qty.Text.Trim()),
                mac = qrCodeText,
                mac_new = printInfoModel.macAddress,
                unphenomenonac = _unphenomenonac1Model.unphenomenonac_no,
                unphenomenonac1 = _unphenomenonac1Model.unphenomenonac_no1,
                pur_lot_no = Convert.ToInt32(txt_Ng_NO.Text),
                isQC = cb_QC.IsChecked.Value ? "1" : "0"
            };
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects any typed text containing a non-digit, e.g. "5" passes while "a" or "-" is
            // blocked.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);//非数字的方法
        }

        /// <summary>
        /// A blank lot does nothing. A lot with an existing sheet loads its next sequence. An
        /// unknown lot shows a message, unchecks the lock and resets the sequence to "1".
        /// </summary>
        private void cb_lock_Checked(object sender, RoutedEventArgs e)
        {
            if (cb_lock != null)
            {
                if (string.IsNullOrWhiteSpace(txt_pur_lot.Text.Trim()))
                {
                    return;
                }

                var rs = new Common.Bll.Bll_PrinterMaintenance().SelectSheetExist(txt_pur_lot.Text.Trim());
                if (rs != null && rs.Rows.Count > 0)
                {
                    SelectInfoByPurLot();
                }
                else
                {
                    MessageBox.Show("制造批次不存在，请确认是否正确输入！", "提示", MessageBoxButton.OK, MessageBoxImage.Stop);
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        cb_lock.IsChecked = false;
                        txt_Ng_NO.Text = "1";
                    }));
                }
            }
        }

        /// <summary>
        /// Submit checks the selection, then the required fields, then that the lot exists, then
        /// the printer info. It writes the records before building and printing the label.
        /// </summary>
        private void btn_submit_Click(object sender, RoutedEventArgs e)
        {
            string tip = "";

            if (_unphenomenonac1Model == null || !CheckUnphenomenonac())
            {
                MessageBox.Show("请选择对应的不良现象！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // The line is required only outside QC mode.
            if (!cb_QC.IsChecked.Value && string.IsNullOrWhiteSpace(txt_ProductLine.Text.Trim()))
            {
                tip += "【线体】";
            }
            if (string.IsNullOrWhiteSpace(txt_pur_lot.Text.Trim()))
            {
                tip += "【制造批次】";
            }
            // The number and a shown quantity are read as integers for the record.
            if (string.IsNullOrWhiteSpace(txt_Ng_NO.Text.Trim()))
            {
                tip += "【序号】";
            }
            if (txt_Ng_qty.Visibility == Visibility.Visible && string.IsNullOrWhiteSpace(txt_Ng_qty.Text.Trim()))
            {
                tip += "【不良数量】";
            }

            // All missing fields are collected into one message instead of stopping at the first.
            if (!string.IsNullOrWhiteSpace(tip))
            {
                MessageBox.Show("请正确填写" + tip + "信息！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            //检查是否存在
            var rs = new Common.Bll.Bll_PrinterMaintenance().SelectSheetExist(txt_pur_lot.Text.Trim());
            if (rs == null || rs.Rows.Count <= 0)
            {
                MessageBox.Show("制造批次不存在，请确认是否正确输入！", "提示", MessageBoxButton.OK, MessageBoxImage.Stop);
                this.Dispatcher.Invoke(new Action(() =>
                {
                    cb_lock.IsChecked = false;
                    txt_Ng_NO.Text = "1";
                }));
                
                return;
            }

            // Needs printer info plus either a serial or the offline box checked; offline info has
            // a blank serial, so it passes only with cb_Offline checked.
            if (_printInfoModel != null &&
                (!string.IsNullOrWhiteSpace(_printInfoModel.printerSN) || cb_Offline.IsChecked.Value))
            {
                if(string.IsNullOrWhiteSpace(_printInfoModel.macAddress)
                    || _printInfoModel.macAddress.Equals(Global.macExist))
                {
                    // The lot-and-sequence identifier is written back into _printInfoModel, so
                    // later submits keep this value until SetPrinterInfo or the offline button
                    // replaces it.
                    _printInfoModel.macAddress = txt_pur_lot.Text + "_" + txt_Ng_NO.Text.PadLeft(3, '0');
                }

                string strUrl = "api.vendor.example/wx/v?mac=" + _printInfoModel.macAddress;

                bool IsAppearance = false;
                // A visible quantity box means the records are written but no label is printed.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (txt_Ng_qty.Visibility == Visibility.Visible)
                    {
                        IsAppearance = true;
                    }
                }));
                //插入ERP数据库
                if (!InsertERPinfo(_printInfoModel, strUrl)
                    || IsAppearance)
                {
                    //检查外观不良
                    return;
                }

                //二维码
                CreaterQRCodeHelper createrQR = new CreaterQRCodeHelper();
                // The label combines the QR bitmap of the URL with the printer info and defect
                // text from DrawBitmapWord_3. It is converted by transferToNvH and prefixed with
                // the fixed four-byte header below.
                int width = 256;
                var bitmapQR = createrQR.Create2DCode(strUrl, "0", "2", width, width);

                //打印QRCode
                DrawingBitmap dB = new DrawingBitmap();
                var bitmap = dB.DrawBitmapWord_3(22,_printInfoModel,bitmapQR, _unphenomenonac1Model.unphenomenonac + "  " + _unphenomenonac1Model.unphenomenonac1);
                byte[] nvhByte = BitmapToNVHelper.transferToNvH(bitmap);
                byte[] message = new byte[] { 0x1d, 0x76, 0x30, 0x00 };
                List<byte> nvhList = new List<byte>();
                nvhList.AddRange(message);
                nvhList.AddRange(nvhByte);
                byte[] printByte = nvhList.ToArray();
                

                // Both bitmaps are disposed once the print bytes exist.
                bitmapQR.Dispose();
                bitmap.Dispose();

                // Printing happens only when cb_PrintQRCode is checked; the records are already
                // written either way.
                if (!cb_PrintQRCode.IsChecked.Value)//不打印二维码
                {
                }
                else
                {
                    if (ngUsbHelper != null)
                    {
                        // Reopens when the flag is false or the device reports closed. The
                        // 2-second wait blocks the UI thread while the open event may set
                        // bUsbIsOpen; if it is still false, a connection message is shown.
                        if (!bUsbIsOpen || (ngUsbHelper._usbDevice != null && !ngUsbHelper._usbDevice.IsOpen))
                        {
                            ngUsbHelper.InitUSB(1);
                            Thread.Sleep(2000);
                        }

                        if (ngUsbHelper != null && bUsbIsOpen)
                        {
                            ngUsbHelper.Writer(printByte);
                        }
                        else
                        {
                            MessageBox.Show("请确认打印机（M110X）是否正常连接。", "提示", MessageBoxButton.OK, MessageBoxImage.Stop);
                        }
                    }
                    else
                    {
                        MessageBox.Show("打印端口不存在，请正确选择【打印端口】", "提示");
                    }
                }
            }
            else
            {
                //没有找到打印机
                txt_Title.Text = "没有找到打印机";

                // Reached when there is no printer info, or it has a blank serial and offline is
                // not checked.
                RefreshControl.DoEvents();
            }
        }

        private void btn_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Resets happen only when a helper exists. The helper is disposed but its reference
            // kept, and the cleared flag makes the next submit call InitUSB(1).
            if (ngUsbHelper != null)
            {
                ngUsbHelper.Dispose();
                bUsbIsOpen = false;
                txt_ProductLine.Text = "";
                txt_pur_lot.Text = "";
                cb_lock.IsChecked = false;
                txt_Ng_NO.Text = "1";
                txt_SN.Text = "";
                txt_mac.Text = "";
                txt_version.Text = "";
            }
        }

        //测试二维码是否合格：Zxing.dll
        private void btn_Test_Click(object sender, RoutedEventArgs e)
        {
            //二维码
            CreaterQRCodeHelper createrQR = new CreaterQRCodeHelper();
            // Builds one buffer of setup command bytes, the QR image bytes, the print command
            // bytes and a CR LF pair. For example, with 10 setup bytes, 100 image bytes and 9
            // print bytes, printing starts at 110, the end pair at 119, and the total is 121.
            int width = 256;
            var bitmapQR = createrQR.Create2DCode("qrcode测试", "0", "2", width, width);
            byte[] nvhByte = BitmapToNVHelper.transferToNvH(bitmapQR);
            bitmapQR.Dispose();

            string setupCmd = "SIZE 100 mm,150 mm\r\nGAP 2 mm, 0 mm\r\nOFFSET 0 mm\r\nSET TEAR ON\r\nSPEED 5\r\nDENSITY 8\r\nCLS \r\n\r\nBITMAP x,y,width_bytes,height_dots,mode, \r\n"; //设定参数命令
            string printCmd = "PRINT 1,1";//打印命令

            byte[] setupCmdByte = GetHex(setupCmd);
            byte[] printCmdByte = GetHex(printCmd);
            byte[] endByte = new byte[] { 0x0d, 0x0a };
            byte[] cByte = new byte[setupCmdByte.Length + nvhByte.Length + printCmdByte.Length + endByte.Length];
            setupCmdByte.CopyTo(cByte, 0);
            nvhByte.CopyTo(cByte, setupCmdByte.Length);
            printCmdByte.CopyTo(cByte, setupCmdByte.Length + nvhByte.Length);
            endByte.CopyTo(cByte, setupCmdByte.Length + nvhByte.Length + printCmdByte.Length);
        }

        /// <summary>
        /// 转16进制数据
        /// </summary>
        /// <returns></returns>
        private byte[] GetHex(string str)
        {
            string hexstr = "";
            if (!string.IsNullOrWhiteSpace(str))
            {
                // Each character is encoded on its own: those in the U+4E00 to U+9FA5 range or
                // that IsHanZi accepts use GB2312, others ASCII. The hex pieces are joined with
                // spaces and turned back into bytes by strToToHexByte.
                for (int i = 0; i < str.Length; i++)
                {
                    // Matches a single character in the U+4E00 to U+9FA5 range; it is built anew
                    // for each character.
                    Regex regex = new Regex("^[\u4e00-\u9fa5]{0,}$");

                    //汉字的工具类
                    if (regex.IsMatch(str[i].ToString()) || IsHanZi(str[i].ToString()))//判断是不是含有中文
                    {
                        var t = String2HexHelper.StringToHexString(str[i].ToString(), Encoding.GetEncoding("GB2312"));
                        hexstr += t + " ";
                    }
                    else
                    {
                        var t = String2HexHelper.StringToHexString(str[i].ToString(), Encoding.ASCII);
                        hexstr += t + " ";
                    }
                }

                if (hexstr.Contains("\r\n"))
                {
                    hexstr = hexstr.Replace("\r\n", "");
                }
            }
            return String2HexHelper.strToToHexByte(hexstr);
        }

        /// <summary>
        /// 判断是否汉字
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        private static bool IsHanZi(string ch)
        {
            // True when Encoding.Default yields exactly two bytes for the text, so the result
            // depends on what Encoding.Default is on the running platform.
            if (Encoding.Default.GetBytes(ch).Length == 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checking and unchecking both rebuild the defect list for the new mode, which also clears
        /// the selection.
        /// </summary>
        private void cb_QC_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                ShowUnphenomenonac_2();
            }
        }

        private void cb_QC_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                ShowUnphenomenonac_2();
            }
        }

        /// <summary>
        /// Prepares offline registration. With a lot typed, the next sequence is loaded and the QR
        /// text built. The printer info gets a blank serial and version and a lot-based MAC; with a
        /// blank lot and sequence "1", the MAC becomes "_001".
        /// </summary>
        private void btn_Offline_Click(object sender, RoutedEventArgs e)
        {
            this.txt_Title2.Text = "";
            string strUrl = "";
            if (!string.IsNullOrWhiteSpace(txt_pur_lot.Text))
            {
                SelectInfoByPurLot();

                strUrl = "api.vendor.example/wx/v?mac=" + txt_pur_lot.Text + "_" + txt_Ng_NO.Text.PadLeft(3, '0');
            }

            if (_printInfoModel == null)
            {
                // A model is created when none exists so submit has printer info; its blank serial
                // means submit also needs cb_Offline checked.
                _printInfoModel = new PrinterInfoModel();
            }

            _printInfoModel.printerSN = "";
            _printInfoModel.version = "";
            _printInfoModel.macAddress = txt_pur_lot.Text + "_" + txt_Ng_NO.Text.PadLeft(3, '0');

            if (!string.IsNullOrWhiteSpace(strUrl))
            {
                CreaterQRCodeHelper ch = new CreaterQRCodeHelper();
                int width = 256;
                var bitmap = ch.Create2DCode(strUrl, "0", "2", width, width);
                img_QRCode.Source = BitmapSourceConvert.ToBitmapSource(bitmap);

                bitmap.Dispose();
            }

            Thread.Sleep(100);
            RefreshControl.DoEvents();
        }

    }
}
