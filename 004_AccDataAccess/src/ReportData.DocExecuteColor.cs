/*
 * Runs the repDocExecute_Color stored procedure with the current user's identity and flags plus
 * every filter field of a report option object. It returns the first result set as the detail
 * table and hands the second back through the totalsTable reference. User values come from
 * GetCurrentUserInfo and filters from op as they stand at call time. Nothing is cached, so each
 * call runs the query anew.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public partial class ReportData : DataAccess.BaseClass
    {
        public static System.Data.DataTable GetDocExecute_Color(ReportOptions.AcReportOption op, ref System.Data.DataTable totalsTable)
        {
            System.Data.DataSet ds = new DataSet();
            System.Data.SqlClient.SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand("repDocExecute_Color", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            // A timeout of 0 lets ADO.NET wait without limit, so a long-running report never times
            // out on the client side.
            da.SelectCommand.CommandTimeout = 0;//cmd timout in seconds
            da.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            da.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            // These parameters use the name-value constructor, so each SQL type is inferred from
            // the field's runtime value rather than stated as it is for the four user parameters
            // above.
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
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName", op.m_MatLatinName));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatCode", op.m_MatCode));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            da.SelectCommand.Parameters.Add(new SqlParameter("@St1GUID", op.m_GUID1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@St2GUID", op.m_GUID2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Country", op.m_Country));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Area", op.m_Area));
            da.SelectCommand.Parameters.Add(new SqlParameter("@City", op.m_City));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Street", op.m_Street));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Color", op.m_Color));

            try
            {
                // Fill adds one DataTable per result set in the order the procedure returns them,
                // so table 0 is the first SELECT and table 1 the second.
                da.Fill(ds);
            }
            catch (SqlException sql_CashEx)
            {
                // Only SqlException is caught here, and it is rethrown after the finally block
                // disposes the adapter. Any other exception passes straight through.
                throw sql_CashEx;
            }
            finally
            {
                da.Dispose();
            }
            // This runs only after a successful fill, so if Fill throws, the caller's totalsTable
            // keeps its old value. Indexing table 1 throws when the procedure returns fewer than
            // two result sets.
            totalsTable = ds.Tables[1];
            return ds.Tables[0];
        }
    }
}
