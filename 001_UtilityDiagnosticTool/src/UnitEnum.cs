/*
 * Names two length units, mm and inch, valued 0 and 1.
 */
namespace UtilityDiagnosticTool
{
    public enum UnitEnum
    {
        mm,
        inch
    }
}
