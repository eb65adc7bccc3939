using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace UtilityDiagnosticTool.Common
{
    /// <summary>
    /// Runs SQL on the connection string that the program's config holds under the given name. A
    /// failure is written to the console and gives null or 0, which the callers check for.
    /// </summary>
    public class SQLHelper
    {
        public static DataTable QueryDataTable(string name, string sql, SqlParameter[] paras, CommandType type)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[name].ConnectionString))
                using (SqlCommand cmd = CreateCommand(conn, sql, paras, type))
                using (SqlDataAdapter adapter = new SqlDataAdapter(cmd))
                {
                    DataTable dt = new DataTable();
                    adapter.Fill(dt);
                    return dt;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the number of rows affected.
        /// </summary>
        public static int Execute(string name, string sql, SqlParameter[] paras, CommandType type)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[name].ConnectionString))
                using (SqlCommand cmd = CreateCommand(conn, sql, paras, type))
                {
                    conn.Open();
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 0;
            }
        }

        private static SqlCommand CreateCommand(SqlConnection conn, string sql, SqlParameter[] paras, CommandType type)
        {
            SqlCommand cmd = new SqlCommand(sql, conn) { CommandType = type };
            if (paras != null)
            {
                // SqlClient leaves out a parameter whose value is null, so send it as DBNull.
                foreach (SqlParameter para in paras)
                {
                    if (para.Value == null)
                    {
                        para.Value = DBNull.Value;
                    }
                }
                cmd.Parameters.AddRange(paras);
            }
            return cmd;
        }
    }

    /// <summary>
    /// Queries the LANDETEC2019 database.
    /// </summary>
    public class SQLHelperLANDETEC
    {
        public static DataTable QueryDataTable(string name, string sql, SqlParameter[] paras, CommandType type)
        {
            return SQLHelper.QueryDataTable(name, sql, paras, type);
        }
    }
}
