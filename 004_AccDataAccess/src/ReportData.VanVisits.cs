/*
 * Runs the van visits stored procedure for the date range and filters held in the AcReportOption.
 * It returns the rows in a DataTable named van_Visit. The user flag and all-records bit come from
 * GetCurrentUserInfo, and the rest comes from the options. The adapter fills that one table
 * directly instead of a DataSet.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public partial class ReportData : DataAccess.BaseClass
    {
        /// <summary>
        /// Fills a single table named van_Visit; with several result sets only the first lands in
        /// it.
        /// </summary>
        public static DataTable GetVanVisitsTable(ReportOptions.AcReportOption op)
        {
            // The fixed table name gives callers the same table name whatever the procedure
            // returns.
            DataTable tab = new DataTable("van_Visit");
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repVanVisits, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            // 0 removes the client-side timeout.
            da.SelectCommand.CommandTimeout = 0;//cmd timout in seconds
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            // @IsAdmin gets m_AllRec here, as in the sync report.
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            // These parameters take their SQL types from the option values, and a null value
            // leaves the procedure its default.
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGroupGUID", op.m_AccGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@SupervisorGUID", op.m_SupervisorGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@SalesManGUID", op.m_SalesManGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PlanGUID", op.m_PlanGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Options", op.m_OptionsList));
            try
            {
                // Because tab starts empty, it ends up with only this call's rows, and its columns
                // are built from the result schema.
                da.Fill(tab);
            }
            catch (SqlException sql_CashEx)
            {
                throw sql_CashEx;
            }
            finally
            {
                da.Dispose();
            }
            // When no rows match, the table comes back empty but still carries its columns.
            return tab;
        }
    }
}
