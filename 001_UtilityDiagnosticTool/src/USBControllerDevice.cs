using System;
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
    /// Antecedent holds the controller and Dependent the attached device. Both strings are null in
    /// a default-constructed instance.
    /// </summary>
    public struct USBControllerDevice
    {
        public String Antecedent;
        public String Dependent;
    }
}
