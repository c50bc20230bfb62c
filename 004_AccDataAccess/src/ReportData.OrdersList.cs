/*
 * Lists customer orders for the current user by running a stored procedure and returning the first
 * table it fills. User identity and access flags come from GetCurrentUserInfo, the period and the
 * filters come from op, and the procedure does all the filtering. The adapter is disposed in a
 * finally block whether Fill succeeds or throws.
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
        /// Runs repCustOrder_Getlist; totalsTable is taken but never assigned, so the caller's
        /// table stays as it was.
        /// </summary>
        public static System.Data.DataTable GetOrdersList(ReportOptions.AcReportOption op, ref System.Data.DataTable totalsTable)
        {
            // A DataSet is filled instead of a single DataTable, so every result set the procedure
            // sends lands in its own table, in the order it arrives.
            System.Data.DataSet ds = new DataSet();
            System.Data.SqlClient.SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand("repCustOrder_Getlist", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;//cmd timout in seconds
            // Each user value comes from a separate GetCurrentUserInfo call, so all four calls
            // must describe the same user for the GUID and the flags to agree.
            da.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            da.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            // From here the SQL type of each parameter is inferred from its option value. A null
            // field sends no value, so the procedure default applies, while DBNull.Value sends an
            // explicit NULL.
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@GroupGUID", op.m_MatGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID", op.m_CustGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FLD5", op.m_BillFLD5));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PostedValue", op.m_PostedValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            // m_GUID1, m_GUID2, m_GUID3 and m_GUID5 carry the product, prepare, in-production
            // store and source type filters for this report.
            da.SelectCommand.Parameters.Add(new SqlParameter("@ProductStoreGUID", op.m_GUID1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PrepareStoreGUID", op.m_GUID2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@InProductionStoreGUID", op.m_GUID3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@SourceTypeGUID", op.m_GUID5));
            // States is passed through unchanged, and its accepted values are defined by the
            // procedure.
            da.SelectCommand.Parameters.Add(new SqlParameter("@States", op.m_States));
            // The filter expression travels as a parameter value and is never joined into the
            // command text.
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            try
            {
                da.Fill(ds);
            }
            catch (SqlException sql_CashEx)
            {
                // Only a SqlException is caught and thrown on. Any other exception passes straight
                // through, and the finally block still runs in both cases.
                throw sql_CashEx;
            }
            finally
            {
                // Disposing the adapter leaves ds and its filled tables intact, so the return
                // below still has its rows.
                da.Dispose();
            }
            // Only the first result set is returned even if the procedure sends more.
            return ds.Tables[0];
        }
    }
}
