/*
 * Passes bQC to a new Dal_Unphenomenonac1 and returns the table of individual defects that it
 * gives back.
 */
using System.Data;
using UtilityDiagnosticTool.Common.Dal;

namespace UtilityDiagnosticTool.Common.Bll
{
    public class Bll_Unphenomenonac1
    {
        public DataTable SelectAllUnphenomenonac1(bool bQC)
        {
            return new Dal_Unphenomenonac1().SelectAllUnphenomenonac1(bQC);
        }
    }
}
