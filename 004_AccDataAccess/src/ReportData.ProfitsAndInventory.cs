/*
 * Fetches data for profit, inventory, product-activity and customer-statement reports by running
 * one stored procedure per method and loading its rows into ADO.NET tables. Each method follows
 * the same path: it builds a SqlDataAdapter whose select command names a procedure on the
 * connection from GetConnection, adds the current user's identity and permission values from
 * GetCurrentUserInfo, adds the filters carried in the AcReportOption, then fills and returns the
 * result. No state is kept between calls, since each call builds its own adapter, command and
 * table. The methods differ only in the procedure they call and the subset of option fields they
 * pass, so a procedure's parameter list and its method must change together.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public partial class ReportData : BaseClass
    {
        /// <summary>
        /// Runs the repProductProfits procedure and returns its first result set. It is the only
        /// method here that passes a posted-value filter and both notes filters together with the
        /// material filters, so its parameter list is the widest of the profit reports.
        /// </summary>
        public static DataTable GetProductProfitsTable(ReportOptions.AcReportOption op)
        {
            // The table starts with no columns, so Fill builds the columns from the schema of the
            // result set; an empty result still gives a table with columns and zero rows.
            DataTable T = new DataTable("ProductActivity");
            SqlDataAdapter adapter = new SqlDataAdapter();
            // The cast requires GetConnection to return a SqlConnection; any other connection type
            // fails here with an InvalidCastException before any parameter is added.
            adapter.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repProductProfits, (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            // A CommandTimeout of zero means no time limit, so a long report query runs until the
            // server finishes or the connection drops, and the UI thread that calls this waits the
            // whole time.
            adapter.SelectCommand.CommandTimeout = 0;

            // Add with a name and SqlDbType returns the new parameter, so the value is set on it
            // in the same statement. User values are read through a fresh GetCurrentUserInfo call
            // for each parameter, and the procedure uses them to limit rows by the user's flag and
            // admin and all-records rights.
            adapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            adapter.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            // Both date parameters are typed as SQL datetime, so a value outside that type's range
            // makes the call fail when Fill runs, not when the parameter is added.
            adapter.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            adapter.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            // The name-and-value SqlParameter constructor infers the SQL type from the runtime
            // type of the value. A null value is not sent at all, so the procedure falls back to
            // its own default for that parameter, or fails if it has none. Because the command
            // type is StoredProcedure, parameters bind by name, not by the order they are added
            // here.
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@GroupGUID", op.m_MatGroupGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID", op.m_CustGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@PostedValue", op.m_PostedValue));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@PriceType", op.m_PriceType));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@PricePolicy", op.m_PricePolicy));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            try
            {
                // Fill opens the connection if it is closed and closes it afterwards, but leaves
                // an already open connection open. Fill with a DataTable loads only the first
                // result set, and any further ones the procedure returns are ignored.
                adapter.Fill(T);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                // The finally block disposes the adapter whether Fill succeeds or throws, so a
                // failed query still releases the adapter before the error reaches the caller.
                adapter.Dispose();
            }
            // The returned table is owned by the caller; nothing here keeps a reference to it.
            return T;
        }

        /// <summary>
        /// Runs repBillProfits and returns its first result set. Its filters are account-group and
        /// customer based instead of material based, and it passes no user GUID.
        /// </summary>
        public static DataTable GetBillProfitsTable(ReportOptions.AcReportOption op)
        {
            DataTable T = new DataTable("ProductActivity");
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repBillProfits, (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            adapter.SelectCommand.CommandTimeout = 0;

            // Only two user values are sent to this procedure, both read from GetCurrentUserInfo,
            // and no all-records parameter is added separately.
            adapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            adapter.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            adapter.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID", op.m_CustGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@AccGroupGUID", op.m_AccGroupGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            // Errors from the server come back as SqlException and are thrown on to the caller;
            // any other exception type passes through without being caught, and the finally block
            // still runs.
            try
            {
                adapter.Fill(T);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                adapter.Dispose();
            }
            return T;
        }

        /// <summary>
        /// Runs repDailyProfits with the same parameters as GetBillProfitsTable plus one extra
        /// account parameter, and returns the first result set in a table that has the same name as
        /// the other profit tables.
        /// </summary>
        public static DataTable GetDailyProfitsTable(ReportOptions.AcReportOption op)
        {
            DataTable T = new DataTable("ProductActivity");

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repDailyProfits, (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            adapter.SelectCommand.CommandTimeout = 0;

            adapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            adapter.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            adapter.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID", op.m_CustGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@AccGroupGUID", op.m_AccGroupGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            // The extra parameter for this report takes its value from the generic m_GUID1 option
            // field, so a caller must put the account GUID there before calling.
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@OutGoingsAccGUID", op.m_GUID1));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            try
            {
                adapter.Fill(T);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                adapter.Dispose();
            }
            return T;
        }

        public static DataTable GetInventoryTable(ReportOptions.AcReportOption op)
        {
            DataTable T = new DataTable("Inventory");

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repInventory, (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandTimeout = 0;
            adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            // The user GUID is sent with an explicit UniqueIdentifier type, so the value must be a
            // Guid or convert to one when the command runs.
            adapter.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            adapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            adapter.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            adapter.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            adapter.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@GroupGUID", op.m_MatGroupGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@PriceType", op.m_PriceType));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@PricePolicy", op.m_PricePolicy));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            // @MatFieldList and @OptionsList are passed as they are held in the options object;
            // how their contents are parsed is up to the procedure.
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFieldList", op.m_MatFieldList));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName", op.m_MatLatinName));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatCode", op.m_MatCode));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            try
            {
                adapter.Fill(T);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                adapter.Dispose();
            }
            return T;
        }

        /// <summary>
        /// Runs repProductTotalActivity and returns its first result set. It combines the material
        /// filters of the inventory report with the customer and account-group filters of the
        /// profit reports, and adds a group level and a balance calculation policy.
        /// </summary>
        public static DataTable GetProductTotalActivityTable(ReportOptions.AcReportOption op)
        {
            DataTable T = new DataTable("Inventory");

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repProductTotalActivity, (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandTimeout = 0;
            adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            adapter.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            adapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            adapter.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            adapter.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            adapter.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@GroupGUID", op.m_MatGroupGUID));
            // @GroupLevel comes from m_MatGroupLevel and sits next to the group GUID, so the
            // procedure receives both the group to filter on and the level value from the same
            // options object.
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@GroupLevel", op.m_MatGroupLevel));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@AccGroupGUID", op.m_AccGroupGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID", op.m_CustGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@PriceType", op.m_PriceType));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@PricePolicy", op.m_PricePolicy));
            // @CalcBalancePolicy is passed only by this method and the _GrpTypes variant, so a
            // change to its meaning affects both procedures.
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CalcBalancePolicy", op.m_CalcBalancePolicy));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName", op.m_MatLatinName));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatCode", op.m_MatCode));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            try
            {
                adapter.Fill(T);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                adapter.Dispose();
            }
            return T;
        }

        /// <summary>
        /// Passes exactly the same parameters, with the same sources, as
        /// GetProductTotalActivityTable but calls repProductTotalActivity_GrpTypes. Adding or
        /// renaming a parameter in one of the two procedures needs the matching edit in both
        /// methods.
        /// </summary>
        public static DataTable GetProductTotalActivityTable_GrpTypes(ReportOptions.AcReportOption op)
        {
            DataTable T = new DataTable("Inventory");

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repProductTotalActivity_GrpTypes, (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandTimeout = 0;
            adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            adapter.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            adapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            adapter.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            adapter.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            adapter.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@GroupGUID", op.m_MatGroupGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@GroupLevel", op.m_MatGroupLevel));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@AccGroupGUID", op.m_AccGroupGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID", op.m_CustGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@PriceType", op.m_PriceType));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@PricePolicy", op.m_PricePolicy));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CalcBalancePolicy", op.m_CalcBalancePolicy));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName", op.m_MatLatinName));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatCode", op.m_MatCode));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            try
            {
                adapter.Fill(T);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                adapter.Dispose();
            }
            return T;
        }

        /// <summary>
        /// Runs repCustStatement, which has to return at least two result sets: the first is
        /// returned as the statement rows and the second goes out through totalsTable.
        /// </summary>
        public static DataTable GetCustStatementTable(ReportOptions.AcReportOption op, ref DataTable totalsTable)
        {
            // A DataSet is used here instead of a DataTable because Fill on a DataSet loads every
            // result set, naming them Table, Table1 and so on in the order the procedure returns
            // them.
            DataSet myDataSet = new DataSet();
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCustStatement, (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            adapter.SelectCommand.CommandTimeout = 0;
            // Unlike the other methods, the user GUID here goes through the name-and-value
            // constructor, so its SQL type is inferred from the value instead of being set to
            // UniqueIdentifier.
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", GetCurrentUserInfo().m_Guid));
            adapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            adapter.SelectCommand.Parameters.Add("@IsAllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            adapter.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            adapter.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            // @FromLastCheckToDate is sent as a bit, so a true or false option value arrives as 1
            // or 0.
            adapter.SelectCommand.Parameters.Add("@FromLastCheckToDate", SqlDbType.Bit).Value = op.m_FromLastCheckToDate;
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            adapter.SelectCommand.Parameters.Add(new SqlParameter("@CustFltrExpression", op.m_CustFltrExpression));
            try
            {
                // Fill adds one table per result set. For example, a procedure that returns detail
                // rows and then one totals row yields Tables[0] with the details and Tables[1]
                // with the single totals row.
                adapter.Fill(myDataSet);
                // If the procedure returns fewer than two result sets, this index throws
                // IndexOutOfRangeException. That is not a SqlException, so it passes the catch;
                // totalsTable is then left as the caller passed it, and the adapter is still
                // disposed.
                totalsTable = myDataSet.Tables[1];
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                adapter.Dispose();
            }
            // This runs only after Fill succeeded and Tables[1] existed, so Tables[0] is present
            // here. The detail table and the totals table both stay attached to the same DataSet.
            return myDataSet.Tables[0];
        }
    }
}
