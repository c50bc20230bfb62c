/*
 * Opens a SQL Server connection built from the given ConnectionInfo, runs the SqlStrings.Databases
 * text query through a SqlDataAdapter, and returns the first table that the adapter fills.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using static DataAccess.DbConst;

namespace DataAccess
{
    public class OpenData : BaseClass
    {
        public OpenData()
        {
        }
        public DataTable GetDatabasesList(ConnectionInfo connectionInfo)
        {
            SqlConnection conn = new SqlConnection();
            conn.ConnectionString = connectionInfo.GetConnectionString();

            SqlDataAdapter adapter = new SqlDataAdapter();
            DataSet dataSet = new DataSet();
            
            try {
                conn.Open();
                adapter.SelectCommand = new SqlCommand(SqlStrings.Databases, conn);
                adapter.SelectCommand.CommandType = CommandType.Text;
                adapter.Fill(dataSet);
                DataTable dt = dataSet.Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        string dbName = (string)dr["Name"];
                    }
                }
            } catch (Exception ex) {
                throw ex;
            } finally {
                // Runs whether or not the query succeeds, so the connection is released even when
                // Open or Fill throws.
                conn.Close();
                conn.Dispose();
            }
            // The filled DataSet holds its rows in memory, so the table stays readable after the
            // connection is closed.
            return dataSet.Tables[0];
        }
    }
}
