/*
 * Runs whatever SQL text the caller passes on a new connection, with no time limit, and returns
 * the first result set as a table named tblName.
 */
using System.Data;
using DataAccess;
using System.Data.SqlClient;

namespace AccDataAccess
{
    public class ScanData : BaseClass
    {
        public static DataTable ScanDataBySqlCommand(string sql, string tblName)
        {

            SqlConnection cn = new SqlConnection(BaseClass.connectionString);
            SqlDataAdapter adap = new SqlDataAdapter(sql, cn);
            adap.SelectCommand.CommandTimeout = 0;
            DataTable dt = new DataTable();
            adap.Fill(dt);
            dt.TableName = tblName;
            cn.Close();
            return dt;
        }

    }
}
