/*
 * Each public static method on the partial ReportData runs one report stored procedure and returns
 * the procedure's result sets as DataTables. Every method builds a SqlCommand from a procedure
 * name in AccDbConst.StoredProcedure and a connection, sets no timeout, and adds parameters taken
 * from the current user (GetCurrentUserInfo) and from the report options in op. A SqlDataAdapter
 * then fills a DataSet and is disposed in a finally block whether Fill succeeds or throws. The
 * first result set is the returned detail table; most methods also hand the second result set back
 * through the ref totalsTable argument, but each method treats a missing second set differently.
 * The methods share no fields and can be called in any order.
 */
using DataAccess;
using System;
using System.Data;
using System.Data.SqlClient;

namespace AccDataAccess
{
    public partial class ReportData : BaseClass
    {
        /// <summary>
        /// Runs repExchangeDifferences. This is the only method here that checks the result-set
        /// count before reading totals: with one result set, totalsTable keeps whatever the caller
        /// passed in (for example null); with two or more, it receives Tables[1].
        /// </summary>
        public static DataTable GetExchangeDifferencesTable(ReportOptions.AcReportOption op, ref DataTable totalsTable)
        {
            // The DataSet receives every result set the procedure returns, in order, so Tables[0]
            // is the first SELECT and Tables[1] the second.
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();
            // GetConnection's result is cast to SqlConnection, so an IDbConnection of any other
            // type raises InvalidCastException here, before any parameter is built. Fill opens the
            // connection if it is closed and closes it again afterwards.
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repExchangeDifferences, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            // A CommandTimeout of 0 means the call waits indefinitely instead of stopping at the
            // 30-second SqlCommand default, so long date ranges are not cut off.
            da.SelectCommand.CommandTimeout = 0;

            //Parameters
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            // The dates are typed SqlDbType.DateTime, so a DateTime earlier than 1753-01-01, such
            // as DateTime.MinValue, fails when the command executes rather than when the parameter
            // is added.
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            // Parameters built with new SqlParameter(name, value) take their SQL type from the
            // runtime type of the value. A value that is null rather than DBNull.Value is not
            // sent, so the procedure's own default for that parameter applies.
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            // @GenerateEntry is always sent as false from this method; nothing in op can change
            // it.
            da.SelectCommand.Parameters.Add(new SqlParameter("@GenerateEntry", false));

            // Only the Fill call is inside the try, so the table indexing that follows runs after
            // the adapter has already been disposed.
            try
            {
                da.Fill(ds);
            }
            catch (SqlException ex)
            {
                // A SqlException from the procedure goes straight back to the caller; the catch
                // adds no handling, and exceptions of other types also propagate.
                throw ex;
            }
            finally
            {
                // The adapter is disposed on both the success and the failure path. The DataSet
                // and its tables stay usable because they are detached from it.
                da.Dispose();
            }

            // With fewer than two tables this branch is skipped, so Tables[1] is never indexed and
            // no IndexOutOfRangeException can come from it.
            if (ds.Tables.Count > 1)
            {
                totalsTable = ds.Tables[1];
            }
            // If the procedure returns no result set at all, Tables[0] throws
            // IndexOutOfRangeException.
            return ds.Tables[0];
        }

        /// <summary>
        /// Runs repGeneralJournal with the same user and date parameters plus branch, cost,
        /// currency, note and option filters, but no account filter. Both a detail result set and a
        /// totals result set are required.
        /// </summary>
        public static DataTable GetGeneralJournalTable(ReportOptions.AcReportOption op, ref DataTable totalsTable)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repGeneralJournal, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;

            //Parameters
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            // The user values are fetched again for each parameter through separate
            // GetCurrentUserInfo calls.
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            // Currency GUID and currency value are passed together, leaving the procedure to
            // decide how the value applies to the chosen currency.
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            // The two note filters are separate parameters, so the procedure can apply an include
            // text and an exclude text in the same run.
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));

            try
            {
                da.Fill(ds);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            // Unlike the exchange-differences method, there is no count check here. With a single
            // result set this line throws IndexOutOfRangeException, the caller's totalsTable is
            // left unchanged, and nothing is returned.
            totalsTable = ds.Tables[1];
            return ds.Tables[0];
        }

        /// <summary>
        /// Runs repGeneralLeadger. Compared with the journal it adds account, contra-account,
        /// account level and a bit that selects the FromLastCheckToDate mode. It likewise expects
        /// exactly a detail set followed by a totals set.
        /// </summary>
        public static DataTable GetGeneralLeadgerTable(ReportOptions.AcReportOption op, ref DataTable totalsTable)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repGeneralLeadger, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;

            //Parameters
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            // The flag is typed explicitly as Bit, so a bool from op is sent as 0 or 1.
            da.SelectCommand.Parameters.Add("@FromLastCheckToDate", SqlDbType.Bit).Value = op.m_FromLastCheckToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            // The contra-account filter is separate from the main account filter, so both can be
            // set in one call.
            da.SelectCommand.Parameters.Add(new SqlParameter("@ContraAccGUID", op.m_ContraAccGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            // AccLevel is passed untyped, so its SQL type follows the value type that
            // op.m_AccLevel holds.
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            try
            {
                da.Fill(ds);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            // This again indexes Tables[1] without a guard; a procedure that returns only detail
            // rows makes this line throw.
            totalsTable = ds.Tables[1];
            return ds.Tables[0];
        }

        public static DataTable GetProductActivityTable(ReportOptions.AcReportOption op, ref DataTable totalsTable)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repProductActivity, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;

            //Parameters
            da.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            da.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;

            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            // @MatGUID selects a single material, while @GroupGUID, taken from m_MatGroupGUID,
            // selects a material group.
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@GroupGUID", op.m_MatGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID", op.m_CustGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            // @PostedValue, @UseUnit, @PriceType and @PricePolicy are sent with whatever types op
            // holds; the procedure interprets them.
            da.SelectCommand.Parameters.Add(new SqlParameter("@PostedValue", op.m_PostedValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PriceType", op.m_PriceType));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PricePolicy", op.m_PricePolicy));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            // The five material field values and the filter expression are passed unchanged, one
            // per parameter, in the order MatFld1 to MatFld5.
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));

            try
            {
                da.Fill(ds);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            // The totals set must exist as Tables[1], or this line throws
            // IndexOutOfRangeException.
            totalsTable = ds.Tables[1];
            return ds.Tables[0];
        }

        /// <summary>
        /// Runs repProductAging with the same user parameters as product activity, but with no
        /// single-material, customer, pricing or posted-value filter. It returns only the first
        /// result set; any further result sets are not read.
        /// </summary>
        public static DataTable GetProductAgingTable(ReportOptions.AcReportOption op, ref DataTable totalsTable)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repProductAging, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;

            //Parameters
            da.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            // As in product activity, @IsAdmin comes from m_Admin and @AllRec from m_AllRec.
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            da.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;

            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            // Aging filters by material group only, so there is no @MatGUID parameter in this
            // call.
            da.SelectCommand.Parameters.Add(new SqlParameter("@GroupGUID", op.m_MatGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));

            try
            {
                da.Fill(ds);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            // Only Tables[0] is returned; the totals argument is not assigned in this method.
            return ds.Tables[0];
        }

        public static DataTable GetBillItemActivityTable(ReportOptions.AcReportOption op, ref DataTable totalsTable)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repBillItemActivity, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;

            //Parameters
            da.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            da.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;

            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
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
            // @FLD5 is filled from the bill-level field m_BillFLD5, not from any of the material
            // fields below.
            da.SelectCommand.Parameters.Add(new SqlParameter("@FLD5", op.m_BillFLD5));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PostedValue", op.m_PostedValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            // The Latin name and code filters are sent next to the five material fields, so all of
            // them can narrow the same run.
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName", op.m_MatLatinName));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatCode", op.m_MatCode));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            // This procedure's parameter is named @FieldList, while the journal and ledger methods
            // send @FieldsList. Parameters bind by name, so each spelling must match its own
            // procedure.
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldList", op.m_FieldList));

            try
            {
                da.Fill(ds);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            // Again no count check: a missing second result set throws here after the adapter has
            // been disposed.
            totalsTable = ds.Tables[1];
            return ds.Tables[0];
        }
        /// <summary>
        /// Runs repBillActivity, optionally on a connection the caller supplies. A second ref
        /// argument receives a third result set when the procedure returns one. Customer,
        /// account-group, user, payment-type, bill-number and bill-value filters are added to the
        /// usual ones.
        /// </summary>
        public static DataTable GetBillActivityTable(ReportOptions.AcReportOption op, ref DataTable totalsTable, ref DataTable OtherCashColNameTbl, SqlConnection usingCustomConn = null)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();

            // GetConnection is called even when a custom connection is passed, and its result must
            // still cast to SqlConnection, or an InvalidCastException is thrown first.
            var connToUse = (SqlConnection)GetConnection();

            // A non-null usingCustomConn replaces the default connection. If the caller has
            // already opened it, Fill leaves it open, so the caller keeps control of its lifetime.
            if ( usingCustomConn != null )
            {
                connToUse = usingCustomConn;
            }

            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repBillActivity, connToUse);
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;

            //Parameters
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID", op.m_CustGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGroupGUID", op.m_AccGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FLD5", op.m_BillFLD5));
            // @UserGUID here is a report filter taken from op.m_UserGUID, not the GUID of the
            // current user sent by the material reports.
            da.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", op.m_UserGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PayType", op.m_PayType));
            // Bill numbers and bill values are each sent as a from/to pair; each bound is passed
            // through unchanged for the procedure to apply.
            da.SelectCommand.Parameters.Add(new SqlParameter("@BillFromNum", op.m_BillFromNum));
            da.SelectCommand.Parameters.Add(new SqlParameter("@BillToNum", op.m_BillToNum));
            da.SelectCommand.Parameters.Add(new SqlParameter("@BillFromVal", op.m_BillFromVal));
            da.SelectCommand.Parameters.Add(new SqlParameter("@BillToVal", op.m_BillToVal));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            try
            {
                da.Fill(ds);
                // The totals are read inside the try. If Tables[1] is missing, the resulting
                // IndexOutOfRangeException is not a SqlException, so it skips the catch and
                // propagates, while the finally still disposes the adapter.
                totalsTable = ds.Tables[1];
                // A third result set is optional. With three sets, OtherCashColNameTbl receives
                // Tables[2]; with two, it is set to null, so a value the caller passed in is
                // overwritten.
                OtherCashColNameTbl = ds.Tables.Count > 2 ? ds.Tables[2] : null;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            // Tables[0] is the detail table. The earlier Tables[1] read guarantees at least two
            // sets reached this point.
            return ds.Tables[0];
        }
    }
}
