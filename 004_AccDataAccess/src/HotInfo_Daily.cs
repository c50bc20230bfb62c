/*
 * Calls the repDailyRootMatGroupNetSales stored procedure with the current user's GUID, admin
 * flag, all-records flag and permission flag, plus a date range and a branch, and returns every
 * result set it produces.
 */
using System;
using System.Data;
using DataAccess;
using System.Data.SqlClient;

namespace AccDataAccess
{
    public class HotInfo_Daily : BaseClass
    {

        public static DataSet Get_Daily_RootMatGroup_NetSales(DateTime fromDate, DateTime toDate, Guid BranchGUID)
        {
            string sqlText = "repDailyRootMatGroupNetSales";
            SqlConnection cn = new SqlConnection(BaseClass.connectionString);
            SqlDataAdapter adap = new SqlDataAdapter(sqlText, cn);
            adap.SelectCommand.CommandType = CommandType.StoredProcedure;
            // Zero turns off the command timeout. Filling a DataSet adds one table per result set
            // returned by the procedure, named Table, Table1 and so on.
            adap.SelectCommand.CommandTimeout = 0;
            adap.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", BaseClass.GetCurrentUserInfo().m_Guid));
            adap.SelectCommand.Parameters.Add(new SqlParameter("@IsAdmin", BaseClass.GetCurrentUserInfo().m_Admin));
            adap.SelectCommand.Parameters.Add(new SqlParameter("@AllRec", BaseClass.GetCurrentUserInfo().m_AllRec));
            adap.SelectCommand.Parameters.Add(new SqlParameter("@UserFlag", BaseClass.GetCurrentUserInfo().m_Flag));
            adap.SelectCommand.Parameters.Add(new SqlParameter("@FromDate", fromDate));
            adap.SelectCommand.Parameters.Add(new SqlParameter("@ToDate", toDate));
            adap.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", BranchGUID));

            DataSet ds = new DataSet();
            adap.Fill(ds);
            cn.Close();
            return ds;
        }

    }
}
