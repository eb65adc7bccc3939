/*
 * Hands the bQC flag to DAL_Unphenomenonac unchanged and returns its defect-group table as it
 * comes.
 */
using System.Data;
using UtilityDiagnosticTool.Common.Dal;

namespace UtilityDiagnosticTool.Common.Bll
{
    public class BLL_Unphenomenonac
    {
        public DataTable SelectAllUnphenomenonac(bool bQC)
        {
            return new DAL_Unphenomenonac().SelectAllUnphenomenonac(bQC);
        }
    }
}
