/*
 * Pairs two strings, Antecedent and Dependent, in a plain mutable struct.
 */
using System;

namespace UtilityDiagnosticTool
{
    public struct USBControllerDevice
    {
        public String Antecedent;
        public String Dependent;
    }
}
