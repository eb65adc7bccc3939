/*
 * Provides a send and receive panel for byte data. Incoming bytes arrive through GetDataReceived
 * and are appended to txt_receive as hex or ANSI text. The Send buttons turn the selected tab's
 * text, or a chosen file, into a byte array and raise TransfEventWriter so a subscriber can
 * forward it. Radio buttons switch both the send tabs and the receive box between hex and text,
 * converting the content already shown in place. The tab texts and send mode persist in
 * userLog.xml beside the executable: the constructor reads them back, and WriteXml saves the list
 * that GetUserRecords builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.IO;
using System.Data;
using System.Xml;
using AimoSkin.Helper;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// Uc_CommTool.xaml 的交互逻辑
    /// </summary>
    public partial class Uc_CommTool : UserControl
    {
        #region 数据转发事件
        /// <summary>
        /// 数据转发事件定义
        /// </summary>
        public delegate void DelegateWriter(byte[] data);//定义函数指针
        
        /// <summary>
        /// 为菜单选项添加数据转发事件
        /// </summary>
        public event DelegateWriter TransfEventWriter;  //委托  
        #endregion 

        #region 正则表达式判断检验用户是否输入非法字符
        /// <summary>
        /// 正则表达式判断检验用户是否输入非法字符
        /// </summary>
        public const string PATTERN = @"([^A-Fa-f0-9]|\s+?)+";
        #endregion

        #region 缓存文件位置
        /// <summary>
        /// 缓存文件位置
        /// </summary>
        private static string xmlFile = AppDomain.CurrentDomain.BaseDirectory + "userLog.xml";
        #endregion

        #region 构造
        /// <summary>
        /// 构造函数
        /// </summary>
        public Uc_CommTool()
        {
            
            // InitializeComponent must run first, because it creates tab_text and the radio
            // buttons that ReadXml and FillUserRecords touch.
            InitializeComponent();
            if (File.Exists(xmlFile))
            {
                // ReadXml sets the send radio buttons before FillUserRecords writes the tabs, so
                // any Checked handler that change raises works on the tabs' initial text, not on
                // the restored records.
                List<string> userRecordsList = ReadXml();
                FillUserRecords(userRecordsList);
            }
           
        }
        #endregion

        #region 获取发送框内文本
        /// <summary>
        /// 获取发送框内文本
        /// </summary>
        internal List<string> GetUserRecords()
        {
            // Texts are collected in tab order. A tab whose content is not a TextBox adds nothing,
            // so list positions then stop lining up with the tab indexes that FillUserRecords
            // restores by.
            List<string> userRecordsList = new List<string>();

            if (tab_text != null)
            {
                foreach (TabItem item in tab_text.Items)
                {
                    if (item != null)
                    {
                        TextBox itemTextBox = item.Content as TextBox;
                        if (itemTextBox != null)
                        {
                            userRecordsList.Add(itemTextBox.Text);
                        }
                    }
                }
            }
            return userRecordsList;
        }
        #endregion

        #region 写入XML文件
        /// <summary>
        /// 写入XML文件
        /// </summary>
        /// <param name="userRecordsList">发送框文本List<string></param>
        internal void WriteXml(List<string> userRecordsList)
        {
            // Call order matters in this sequence: the root is created before records are appended
            // to it, and the file is saved last.
            XmlElement rootXmlElement = XmlWriterHelper.CreateRootElement("SendRecords");
            // One mode is read for the whole save, so every record gets the same Type. A hex-mode
            // save stores the tabs' hex strings exactly as shown.
            string type = rb_sendText.IsChecked.Value ? "text" : "hex";

            for (int i = 0; i < userRecordsList.Count; i++)
            {
                XmlNode node = XmlWriterHelper.CreateElement("Records", userRecordsList[i]);
                // Name holds the record's list position, so the third tab text gets Name "2".
                // ReadXml ignores Name and relies on element order instead.
                XmlWriterHelper.AppendAttributeToElement((System.Xml.XmlElement)node, "Name", i.ToString());
                XmlWriterHelper.AppendAttributeToElement((System.Xml.XmlElement)node, "Type", type);
                XmlWriterHelper.AppendChild(rootXmlElement, node);
            }
            XmlWriterHelper.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlWriterHelper.SavaXml(xmlFile);
        }
        #endregion

        #region 读取XML文件
        /// <summary>
        /// 读取XML文件
        /// </summary>
        /// <returns></returns>
        private List<string> ReadXml()
        {
            
            // Reached only from the constructor, after File.Exists has confirmed that xmlFile is
            // present.
            XmlReaderHelper.LoadXml(xmlFile);

            XmlNodeList nodeList = XmlReaderHelper.ExchangeNodeElement(XmlReaderHelper.GetXmlDocumentRoot()).ChildNodes;
            // Only the first record's Type is consulted, since WriteXml writes the same Type on
            // every record. This indexing needs at least one record element under the root.
            XmlElement xe = (XmlElement)nodeList[0];
            string type = xe.GetAttribute("Type");
            if (!string.IsNullOrWhiteSpace(type))
            {
                // Any non-blank value other than "text" selects hex. A blank Type leaves the
                // buttons as the XAML set them.
                if (type.Equals("text"))
                {
                    rb_sendText.IsChecked = true;
                }
                else
                {
                    rb_sendHex.IsChecked = true;
                }
            }

            List<string> userRecordsList = new List<string>();

            // The foreach casts each child to XmlElement, and its InnerText becomes a record in
            // document order.
            foreach (XmlElement xmlElement in nodeList)
            {
                
                userRecordsList.Add(xmlElement.InnerText);
            }

            return userRecordsList;
        }
        #endregion

        #region 填充发送框内容
        /// <summary>
        /// 填充发送框内容
        /// </summary>
        /// <param name="userRecordsList"></param>
        private void FillUserRecords(List<string> userRecordsList)
        {

            if (tab_text != null)
            {
                // The loop stops at the shorter of the tab count and the record count.
                for (int i = 0; i < tab_text.Items.Count && i < userRecordsList.Count; i++)
                {
                    if (tab_text.Items[i] is TabItem)
                    {
                        TabItem tabItem = tab_text.Items[i] as TabItem;

                        if (tabItem != null)
                        {
                            TextBox tabTextBox = tabItem.Content as TextBox;

                            if (tabTextBox != null)
                            {
                                // The tab at index i receives record i; tabs beyond the last
                                // record keep their text.
                                tabTextBox.Text = userRecordsList[i];
                            }
                        }


                    }
                }
            }


        }
        #endregion

        #region 设置接收框区域
        /// <summary>
        /// 初始化接收显示框
        /// </summary>
        /// <param name="data">字符串</param>
        internal void GetDataReceived(byte[] data)
        {
            // str is created fresh on each call. If neither receive radio button is checked, it
            // stays empty and nothing visible is appended.
            string str = "";
            // BeginInvoke queues the update on the UI thread, so callers on other threads are
            // handled. The radio state is read when the queued delegate runs, not when the data
            // arrived.
            this.Dispatcher.BeginInvoke(new Action(delegate
            {
                if ((bool)rb_receiveHex.IsChecked)                                  //以Hex接收
                {
                    // BitConverter separates bytes with dashes, and a space ends each chunk:
                    // {0x0A,0x1B} then {0x2C} shows "0A-1B 2C ".
                    str = BitConverter.ToString(data) + " ";
                }
                else if ((bool)rb_receiveText.IsChecked)                             //以Ansi接收
                {
                    // Each chunk is decoded on its own with the ANSI code page. A multi-byte
                    // character split between two chunks therefore does not decode as one
                    // character.
                    str = Encoding.Default.GetString(data);
                }
                txt_receive.Text += str;
                // Keeps the newest data in view after each append.
                txt_receive.ScrollToEnd();
            }));
        }
        #endregion  接收区域

        #region "发送单选框""发送区域"
        /// <summary>
        /// "转换为文本"单选框选择触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_sendText_Checked(object sender, RoutedEventArgs e)
        {
            // The null check covers calls that arrive before tab_text has been created.
            if (tab_text != null)
            {
                foreach (TabItem item in tab_text.Items)
                {
                    if (item != null)
                    {
                        TextBox itemTextBox = item.Content as TextBox;

                        if (itemTextBox != null)
                        {
                            string str = itemTextBox.Text;
                            // Blank tabs are skipped. Otherwise the whole tab content is treated
                            // as hex, decoded with the ANSI code page, and replaces the tab's
                            // text.
                            if (!string.IsNullOrWhiteSpace(itemTextBox.Text))
                            {
                                if (str.Contains("\r\n"))
                                {
                                    // Line breaks are stripped first, so a hex string split across
                                    // several lines decodes as one sequence.
                                    str = str.Replace("\r\n", "");
                                }
                                itemTextBox.Text = String2HexHelper.HexStringToString(str, System.Text.Encoding.Default);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// "转换为Hex"单选框选中触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_sendHex_Checked(object sender, RoutedEventArgs e)
        {
            if (tab_text != null)
            {
                foreach (TabItem item in tab_text.Items)
                {
                    if (item != null)
                    {
                        TextBox itemTextBox = item.Content as TextBox;

                        if (itemTextBox != null)
                        {
                            string str = itemTextBox.Text;
                            string _temp = "";
                            // Each character is converted on its own, so the result is one hex
                            // group per character, each followed by a space.
                            if (!string.IsNullOrWhiteSpace(itemTextBox.Text))
                            {
                                for (int i = 0; i < str.Length; i++)
                                {
                                    Regex reg = new Regex("^[一-龥]{0,}$");
                                    // Characters in U+4E00–U+9FA5, or any character the ANSI code
                                    // page stores in two bytes, are encoded with GB2312. All other
                                    // characters use ASCII.
                                    if (reg.IsMatch(str[i].ToString()) || IsHanZi((str[i]).ToString()))
                                    {
                                        _temp += String2HexHelper.StringToHexString(str[i].ToString(), Encoding.GetEncoding("GB2312")) + " ";
                                    }
                                    else
                                    {
                                        _temp += String2HexHelper.StringToHexString(str[i].ToString(), System.Text.Encoding.ASCII) + " ";
                                    }
                                }

                                if (_temp.Contains("\r\n"))
                                {
                                    _temp = _temp.Replace("\r\n", "");
                                }

                                // The tab now holds the hex form, which btn_Send_Click passes on
                                // as-is in hex mode.
                                itemTextBox.Text = _temp;
                            }
                        }
                    }
                }
            }
        }

        #region 判断是否是汉字
        /// <summary>
        /// 判断是否是汉字: char类型是两个字节长度的，所以需要把它转化成byte[]数组来观察
        /// </summary>
        /// <param name="ch"></param>
        /// <returns></returns>
        private static Boolean IsHanZi(String ch)
        {
            // A length of 2 means the ANSI code page stores the character in two bytes. On a
            // single-byte code page every character gives one byte, so this returns false and only
            // the regex can identify Chinese characters.
            if (Encoding.Default.GetBytes(ch).Length == 2)
            {
                return true;
            }
            return false;
        }
        #endregion 

        /// <summary>
        /// "发送数据"按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Send_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendData = null;
            string _temp = "";

            // Only the selected tab is sent. Nothing is raised when no tab is selected or its
            // content is not a TextBox.
            TabItem curTab = tab_text.SelectedItem as TabItem;
            if(curTab != null)
            {
                TextBox itemTextBox = curTab.Content as TextBox;
                if (itemTextBox != null)
                {
                    string sendText = itemTextBox.Text;//获取发送框文本

                    if (rb_sendHex.IsChecked.Value)     //如果为 Hex 发送
                    {
                        // In hex mode the text goes on as typed, minus line breaks. Spaces and any
                        // other separators are left for strToToHexByte to handle.
                        sendText = sendText.Replace("\r\n", "");
                        _temp = sendText;
                    }
                    else if (rb_sendText.IsChecked.Value)      //Ansi对发送框文本的处理
                    {
                        // In text mode each character's hex form is concatenated with the next,
                        // and strToToHexByte then parses the whole string back into bytes.
                        for (int i = 0; i < sendText.Length; i++)
                        {
                            Regex reg = new Regex("^[一-龥]$");
                            // As in the Hex conversion, characters in U+4E00–U+9FA5, or taking two
                            // bytes in the ANSI code page, use GB2312; all others use ASCII. No
                            // separators are added between characters.
                            if (reg.IsMatch(sendText[i].ToString()) || IsHanZi(sendText[i].ToString()))
                            {
                                _temp += String2HexHelper.StringToHexString(sendText[i].ToString(), Encoding.GetEncoding("GB2312"));
                            }
                            else
                            {
                                _temp += String2HexHelper.StringToHexString(sendText[i].ToString(), System.Text.Encoding.ASCII);
                            }

                        }
                    }
                    sendData = String2HexHelper.strToToHexByte(_temp);//转为byte[]

                    // Subscribers receive the bytes for the selected tab through the same event
                    // that file sending uses.
                    TransfEventWriter(sendData);         //转发数据
                }
                
            }
            
        }
        #endregion  发送区域

        #region "发送文件"按钮事件
        /// <summary>
        /// "发送文件"按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_SendFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog opf = new OpenFileDialog();
            opf.Title = "打开发送文件";
            opf.Filter = "All File(*.*)|*.*";
            // Cancelling the dialog sends nothing.
            if (opf.ShowDialog() == true)
            {
                try
                {
                    string filePath = opf.FileName;
                    FileHelper filehelper = new FileHelper();
                    // The whole file is read into memory and forwarded as one array. A null result
                    // sends nothing.
                    byte[] fileArray = filehelper.FileToByteArr(filePath);//文件转化为byte[]

                    if (fileArray != null)
                    {
                        TransfEventWriter(fileArray);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while reading or forwarding is shown in a message box, and the
                    // control remains usable.
                    MessageBox.Show(ex.Message);
                }
            }
            return;
        } 
        #endregion  发送文件区域

        #region 设置接收框区域
        /// <summary>
        /// "转换为文本"单选框选择触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_receiveText_Checked(object sender, RoutedEventArgs e)
        {
            if (txt_receive != null)
            {
                string str = txt_receive.Text;
                // Blank receive text is left untouched.
                if (!string.IsNullOrWhiteSpace(txt_receive.Text))
                {
                    if (txt_receive.Text.Contains("\r\n"))
                    {
                        str = str.Replace("\r\n", "");
                    }
                    // The whole receive text is read back as hex and decoded with the ANSI code
                    // page, as GetDataReceived does for text.
                    txt_receive.Text = String2HexHelper.HexStringToString(str, Encoding.Default);
                }
            }
        }

        /// <summary>
        /// "转换为Hex"单选框选中触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rb_receiveHex_Checked(object sender, RoutedEventArgs e)
        {
            if (txt_receive != null)
            {
                string str = txt_receive.Text;
                string _temp = "";
                // This converts what is displayed, not the original bytes, one character at a time
                // with a space after each group. It uses the same GB2312/ASCII split as the send
                // side.
                if (!string.IsNullOrWhiteSpace(txt_receive.Text))
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        Regex reg = new Regex("^[一-龥]$");
                        if (reg.IsMatch(str[i].ToString()) || IsHanZi(str[i].ToString()))
                        {
                            _temp += String2HexHelper.StringToHexString(str[i].ToString(), Encoding.GetEncoding("GB2312")) + " ";
                        }
                        else
                        {
                            _temp += String2HexHelper.StringToHexString(str[i].ToString(), Encoding.ASCII) + " ";
                        }
                    }
    
                    txt_receive.Text = _temp;
                }
            }
        }

        /// <summary>
        /// "清除"按钮Click事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ClearReceive_Click(object sender, RoutedEventArgs e)
        {
            // Only the display is cleared; received data is not kept anywhere else in this
            // control.
            txt_receive.Text = "";
        }
        #endregion  数据展示区域

        #region "hex发送框"按键事件
        /// <summary>用正则表达式判断检验用户是否输入非法字符</summary>
        public bool IsIllegalHexadecimal(string hex)
        {
            // PATTERN matches any character outside the hex digits, or any whitespace. So "1A2B"
            // gives false, while "1A2G" gives true because of the G.
            return Regex.IsMatch(hex, PATTERN);
        }

        /// <summary>
        /// hex发送框内容变更触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Filtering applies only in hex send mode; in text mode any input is accepted.
            if (rb_sendHex.IsChecked.Value)
            {
                TextBox tb = sender as TextBox;
                if (e.Changes.Count > 0)
                {
                    TextChange[] changes = new TextChange[e.Changes.Count];
                    e.Changes.CopyTo(changes, 0);
                    // Only the first change in the batch is examined, which covers a single typed
                    // or pasted insertion.
                    int offset = changes[0].Offset;
                    if (changes[0].AddedLength > 0)
                    {
                        // Spaces are removed before the check, so groups such as "0A 1B" pass. A
                        // line break still counts as whitespace and makes the text illegal.
                        string content = tb.Text.Replace(" ", ""); ;
                        if (IsIllegalHexadecimal(content))
                        {
                            // Removing the inserted text at its offset restores the text as it was
                            // before the edit. This assignment raises TextChanged again, and that
                            // check passes whenever the earlier text held only hex digits and
                            // spaces.
                            tb.Text = tb.Text.Remove(offset, changes[0].AddedLength);
                            tb.Select(offset, 0);
                            // SelectionStart is set after Select, so the caret ends up at the end
                            // of the text rather than at the edit point.
                            tb.SelectionStart = tb.Text.Length;
                        }
                    }
                }
            }
           

        }
        #endregion  发送框事件

    }
}
