/*
 * Groups a printer's readable state and settings into one object. Text properties hold values such
 * as firmware version, production date, SN, network IP and COM port. Integer properties hold
 * settings such as density, speed, paper type, code page, start and stop positions and paper size,
 * and IsAutoCheckPaper is a flag. No property validates or converts its value.
 */
using System;

namespace UtilityDiagnosticTool.Common.Model
{
    public class PrintInfomationModel
    {
        public string ProductionDate { get; set; }
        public string HeadPrintLength { get; set; }
        public string FirmwareVersion { get; set; }
        public int PrintDensity { get; set; }
        public int PrintSpeed { get; set; }
        public int PaperType { get; set; }
        public int CodePage { get; set; }
        public int VerticalStartPosition { get; set; }
        public int HorizontalStartingPosition { get; set; }
        public int PrintStopPosition { get; set; }
        public int AntiStickingTime { get; set; }
        public int IsReplay { get; set; }
        public int PaperWidth { get; set; }
        public int PaperHeigth { get; set; }
        public int PowerOnPosition { get; set; }
        public int SpaceHeight { get; set; }
        public int BlckLableOffset { get; set; }
        public int InstructionSet { get; set; }
        public string Type { get; set; }
        public string SN { get; set; }
        public string Configuration { get; set; }
        public string AllSensorValue { get; set; }
        public string Net_IP { get; set; }
        public string COM { get; set; }
        public bool IsAutoCheckPaper { get; set; }
    }
}
