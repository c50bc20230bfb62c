/*
 * Lists and ends SQL Server sessions. GetCurrentConnections reads sessions into a table of login,
 * host and spid, and KillConnection ends one of them by its spid.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient; 
using DataAccess;
using System.Data.Common;

namespace DataAccess
{
    public class ToolsData:BaseClass    
    {
        public ToolsData()
        {
        }
        /// <summary>
        /// Any exception from the KILL statement is swallowed and reported as false.
        /// </summary>
        public static bool KillConnection(short spid)
        {
            SqlCommand cm = new SqlCommand("kill " + spid.ToString(), (SqlConnection)GetConnection());
            try
            {
                cm.ExecuteNonQuery();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The columns are created before the database check, so a setup that is not SQL Server
        /// gets back an empty table with the same schema.
        /// </summary>
        public static DataTable GetCurrentConnections()
        {
            DataTable dt = new DataTable();

            DataColumn dc = new DataColumn("loginame", typeof(string));
            dt.Columns.Add(dc);

            dc = new DataColumn("hostname", typeof(string));
            dt.Columns.Add(dc);                                   


            dc = new DataColumn("spid", typeof(short));
            dt.Columns.Add(dc);    
            if ( m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cm = new SqlCommand(DbConst.StoredProcedure.prcDatabase_getCurrentConnections, (SqlConnection)GetConnection());
                cm.CommandType = CommandType.StoredProcedure;
                // The procedure receives the name of the database that the current connection is
                // using.
                cm.Parameters.Add(DbConst.Param.DataBaseName,SqlDbType.VarChar).Value = ((SqlConnection)GetConnection()).Database; 
                try
                {
                
                    cm.ExecuteNonQuery();
                    SqlDataReader dr = cm.ExecuteReader();
                    while (dr.Read())
                    {
                        DataRow r = dt.NewRow();
                        // The reader's columns are read by position: 0 is a smallint spid, 1 the
                        // login and 2 the host. A NULL login or host makes GetString throw an
                        // exception that is not a SqlException, so it goes straight to the caller.
                        r["spid"] = dr.GetInt16(0);
                        r["loginame"] = dr.GetString(1);
                        r["hostname"] = dr.GetString(2);

                        dt.Rows.Add(r);
                    }
                    dr.Close();
                }
                catch (SqlException ex)
                {  
                    throw ex;
                }
                finally
                {
                    cm.Dispose();
                }
            }
            return dt;
        }
        
    }
}
