/*
 * Runs the same query as DAL_Unphenomenonac.SelectAllUnphenomenonac, but on t_unphenomenonac1. bQC
 * true keeps rows whose unphenomenonac_no ISNUMERIC rejects, false keeps the numeric ones, and
 * both are sorted ascending.
 */
using System.Data;
using System.Linq;

namespace UtilityDiagnosticTool.Common.Dal
{
    public class Dal_Unphenomenonac1
    {
        public DataTable SelectAllUnphenomenonac1(bool bQC)
        {
            string sql = "select * from t_unphenomenonac1 ";
            if (bQC)
            {
                sql += " WHERE ISNUMERIC(unphenomenonac_no) = 0 ";
            }
            else
            {
                sql += " WHERE ISNUMERIC(unphenomenonac_no) <> 0 ";
            }

            sql += " ORDER BY unphenomenonac_no asc ";

            return SQLHelper.QueryDataTable("jalvarix", sql, null, CommandType.Text);
        }
    }
}
