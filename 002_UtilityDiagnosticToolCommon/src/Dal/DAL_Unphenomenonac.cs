/*
 * Lists t_unphenomenonac rows split by code style, sorted ascending. With bQC true it keeps
 * unphenomenonac_no values that SQL Server's ISNUMERIC rejects, such as "Q01"; with false it keeps
 * numeric ones, such as "101".
 */
using System.Data;
using System.Linq;

namespace UtilityDiagnosticTool.Common.Dal
{
    public class DAL_Unphenomenonac
    {
        public DataTable SelectAllUnphenomenonac(bool bQC)
        {
            string sql = "select * from t_unphenomenonac ";
            if (bQC)
            {
                sql += " WHERE ISNUMERIC(unphenomenonac_no) = 0 ";
            }
            else
            {
                sql += " WHERE ISNUMERIC(unphenomenonac_no) <> 0  ";
            }

            sql += " ORDER BY unphenomenonac_no asc ";

            return SQLHelper.QueryDataTable("jalvarix", sql, null, CommandType.Text);
        }
    }
}
