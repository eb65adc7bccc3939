using System.Windows;
using Aimo;
using Aimo.PDF;
using System.Windows.Controls;
using System.Runtime.Remoting.Contexts;
using AimoSkin;
using Tools;
using System.Security;
using System.Xml.Schema;
using System.Security.Cryptography;
using System.Media;
using System.Management;
using ZXing.Common;
using UtilityDiagnosticTool.Common;
using System.Net.Http;
using Aimo.USB;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// Millimetres is the zero value, so an unset UnitEnum field or default(UnitEnum) reads as mm.
    /// </summary>
    public enum UnitEnum
    {
        mm,
        inch
    }
}
