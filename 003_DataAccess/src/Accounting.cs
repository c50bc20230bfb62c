/*
 * Five report queries, each running one stored procedure on SQL Server and returning its result
 * set as a DataTable. Every method follows the same steps. It builds a select command on the
 * connection from GetConnection, binds the current user's m_Flag and m_AllRec as the two
 * parameters, and lets the adapter fill a new table. Only the procedure name differs between them.
 * When m_DataType is any other database type, the query is skipped and the caller gets a table
 * with neither columns nor rows.
 */
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class Accounting : DataAccess.BaseClass
    {
        /// <summary>
        /// Runs the procedure named by prcRep_DayTotal. The table starts without a schema, so its
        /// columns are whatever the procedure returns.
        /// </summary>
        public static DataTable DayTotalReport()
        {
            DataTable dt = new DataTable();
            // Any other database type falls through to return the empty table; no error is raised.
            if (m_DataType == DataBaseType.SQLServer)
            {
                using (SqlDataAdapter DbAdapter = new SqlDataAdapter())
                {
                    DbAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_DayTotal, (SqlConnection)GetConnection());
                    DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // GetCurrentUserInfo is called once for each parameter. m_Flag is bound as a
                    // 64-bit integer and m_AllRec as a bit, the same pairing every report here
                    // uses.
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.UserFlag, SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.IsAdmin, SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    // Fill opens the connection if it is closed and closes it again afterwards,
                    // but leaves an already open connection open. A failing procedure surfaces as
                    // an exception rather than an empty table.
                    DbAdapter.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Same steps as DayTotalReport, with prcRep_DayAndNightTotal as the procedure.
        /// </summary>
        public static DataTable DayAndNightTotalReport()
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                using (SqlDataAdapter DbAdapter = new SqlDataAdapter())
                {
                    DbAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_DayAndNightTotal, (SqlConnection)GetConnection());
                    DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.UserFlag, SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.IsAdmin, SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    DbAdapter.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Same steps as DayTotalReport, with prcRep_StatusTotal as the procedure.
        /// </summary>
        public static DataTable StatusTotalReport()
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                using (SqlDataAdapter DbAdapter = new SqlDataAdapter())
                {
                    DbAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_StatusTotal, (SqlConnection)GetConnection());
                    DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.UserFlag, SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.IsAdmin, SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    DbAdapter.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Same steps as DayTotalReport, with prcRep_StatusAndTimeIntervalTotal as the procedure.
        /// </summary>
        public static DataTable StatusAndTimeIntervalTotalReport()
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                using (SqlDataAdapter DbAdapter = new SqlDataAdapter())
                {
                    DbAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_StatusAndTimeIntervalTotal, (SqlConnection)GetConnection());
                    DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.UserFlag, SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.IsAdmin, SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    DbAdapter.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Same steps as DayTotalReport, with prcRep_TimeIntervalTotal as the procedure.
        /// </summary>
        public static DataTable TimeIntervalTotalReport()
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                using (SqlDataAdapter DbAdapter = new SqlDataAdapter())
                {
                    DbAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_TimeIntervalTotal, (SqlConnection)GetConnection());
                    DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.UserFlag, SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.IsAdmin, SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    DbAdapter.Fill(dt);
                }
            }
            return dt;
        }
    }
}
