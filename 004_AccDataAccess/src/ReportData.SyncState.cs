/*
 * Fetches the replication sync-state report by running the stored procedure named in AccDbConst
 * with the user flag, branch and options from op, and returns the first result set. A caller may
 * pass its own connection, which then replaces the default one for this query only.
 */
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public partial class ReportData : DataAccess.BaseClass
    {
        public static System.Data.DataTable Repl2_RepSyncState(ReportOptions.AcReportOption op, SqlConnection usingCustomConn = null)
        {
            DataSet ds = new DataSet();
            System.Data.SqlClient.SqlDataAdapter da = new SqlDataAdapter();
            // GetConnection is called even when a custom connection is supplied; the custom one
            // just overrides it for the command.
            SqlConnection sqlConn = (SqlConnection)GetConnection();
            if (usingCustomConn != null)
            {
                sqlConn = usingCustomConn;
            }
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.Repl2_RepSyncState, sqlConn);
            da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;//cmd timout in seconds
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Options", op.m_OptionsList));
            try
            {
                da.Fill(ds);
            }
            catch (SqlException sql_CashEx)
            {
                throw sql_CashEx;
            }
            finally
            {
                da.Dispose();
            }
            // Any further result sets from the procedure are ignored.
            return ds.Tables[0];
        }
    }
}
