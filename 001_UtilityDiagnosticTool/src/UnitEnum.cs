using System.Windows;
using CYVEZA;
using CYVEZA.PDF;
using System.Windows.Controls;
using System.Runtime.Remoting.Contexts;
using CyvezaSkin;
using Tools;
using System.Security;
using System.Xml.Schema;
using System.Security.Cryptography;
using System.Media;
using System.Management;
using zxing.common;
using ICSharpCode.SharpZipLib.Core;
using UtilityDiagnosticTool.Common;
using System.Net.Http;
using CYVEZA.USB;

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
