using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// Conversions between text, hex text and bytes for the printer commands.
    /// </summary>
    public static class String2HexHelper
    {
        /// <summary>
        /// Parses hex pairs into bytes after removing spaces, as SerialPortHelper's parser does.
        /// </summary>
        public static byte[] strToToHexByte(string hexString)
        {
            return SerialPortHelper.strToToHexByte(hexString);
        }

        /// <summary>
        /// The text's bytes in the encoding as hex pairs, e.g. "SS" in ASCII gives "5353".
        /// </summary>
        public static string StringToHexString(string s, Encoding encode)
        {
            return BitConverter.ToString(encode.GetBytes(s)).Replace("-", "");
        }

        /// <summary>
        /// Decodes hex text whose pairs may be split by spaces or dashes.
        /// </summary>
        public static string HexStringToString(string hs, Encoding encode)
        {
            return encode.GetString(strToToHexByte(hs.Replace("-", "")));
        }

        /// <summary>
        /// The text's bytes: CJK characters, and those that take two bytes in the system code page,
        /// in GB2312, every other character in ASCII.
        /// </summary>
        public static byte[] GetHex(string str)
        {
            List<byte> bytes = new List<byte>();
            if (!string.IsNullOrWhiteSpace(str))
            {
                foreach (char c in str)
                {
                    string ch = c.ToString();
                    bool bHanZi = Regex.IsMatch(ch, "^[一-龥]{0,}$") || Encoding.Default.GetBytes(ch).Length == 2;
                    bytes.AddRange((bHanZi ? Encoding.GetEncoding("GB2312") : Encoding.ASCII).GetBytes(ch));
                }
            }
            return bytes.ToArray();
        }
    }
}
