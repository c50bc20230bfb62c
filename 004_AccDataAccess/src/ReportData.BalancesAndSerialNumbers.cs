/*
 * Runs report stored procedures and returns their result sets as DataTables. Each public static
 * method follows the same path: build a SqlDataAdapter whose SelectCommand names a procedure from
 * AccDbConst.StoredProcedure, bind the current user's values from GetCurrentUserInfo() and the
 * filter values from an AcReportOption, call Fill, dispose the adapter, and return. The balance
 * and serial-number methods fill one named DataTable. The VAT, account-balance-activity and
 * note-payable methods fill a DataSet; the first two also hand back a second result set through a
 * ref totals table. The methods keep no state of their own; they share only the connection from
 * GetConnection() and the user info.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;
using AccDataAccess;
using System.Data.Common;
using static AccDataAccess.ReportOptions;
using Newtonsoft.Json.Linq;



namespace AccDataAccess
{
    public partial class ReportData : BaseClass
    {

        /// <summary>
        /// Returns the customer-balances result set, filtered by the date range, branch, account,
        /// cost, account level, currency, note text, a balance condition, and field and show
        /// options taken from op.
        /// </summary>
        public static DataTable GetCustBalancesTable(AcReportOption op)
        {
            // The name passed here only sets TableName; Fill adds the columns from the result
            // set's schema, so the procedure decides which columns come back.
            DataTable table = new DataTable("GeneralLeadger");
            SqlDataAdapter da = new SqlDataAdapter();
            // GetConnection() must return a SqlConnection, or the cast throws InvalidCastException
            // before any parameter is bound. Fill opens the connection if it is closed and closes
            // it again afterwards; a connection that was already open stays open.
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCustBalances, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            // A timeout of zero removes the command time limit, so a long report waits for the
            // server instead of failing after the default 30 seconds.
            da.SelectCommand.CommandTimeout = 0;
            // GetCurrentUserInfo() is called once per parameter, so the values reflect the user at
            // the moment the command is built. In this method @IsAdmin carries m_AllRec, not
            // m_Admin.
            da.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            // The dates are bound as SqlDbType.DateTime, so if these fields hold DateTime values,
            // any value outside the SQL datetime range (for example DateTime.MinValue) makes the
            // call fail when Fill runs.
            da.SelectCommand.Parameters.Add("@FromDate", System.Data.SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", System.Data.SqlDbType.DateTime).Value = op.m_ToDate;
            // The (name, value) constructor infers each SQL type from the value's runtime type. A
            // C# null value is not sent at all, so the procedure's default applies or it reports a
            // missing parameter; DBNull.Value would send SQL NULL.
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            // The field, show-option and custom-field lists are passed through unchanged; this
            // method neither builds nor checks them.
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldList", op.m_FieldList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@ShowOptions", op.m_ShowOptions));
            // Condition type and condition value are sent as a pair, and the procedure reads them
            // together.
            da.SelectCommand.Parameters.Add(new SqlParameter("@BalanceConditionType", op.m_BalanceConditionType));
            da.SelectCommand.Parameters.Add(new SqlParameter("@BalanceConditionVal", op.m_BalanceConditionVal));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CustFieldList", op.m_CustFieldList));
            // Only SqlException is caught, and it is thrown again as the same object. Any other
            // exception passes straight through, and in both cases the finally block still runs.
            try
            {
                da.Fill(table);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether Fill succeeded or threw, so the adapter is released before an
                // exception reaches the caller.
                da.Dispose();
            }
            // When the procedure returns no rows, the table still gets the result set's columns
            // and Rows.Count is 0.
            return table;
        }
        public static DataTable GetTrialBalanceTable(AcReportOption op)
        {
            DataTable table = new DataTable("TrialBalance");
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repTrialBalance, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", System.Data.SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", System.Data.SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Options", op.m_OptionsList));
            try
            {
                da.Fill(table);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return table;
        }
        public static DataTable GetBalanceSheetTable(AcReportOption op)
        {
            DataTable table = new DataTable("BalanceSheet");
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repBalanceSheet, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", System.Data.SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", System.Data.SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldOptions", op.m_FieldList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            // The generic GUID slots of AcReportOption are reused here: m_GUID1 becomes
            // @InventoryAcc and m_GUID2 becomes @InventoryContraAcc, so callers must fill them in
            // that order.
            da.SelectCommand.Parameters.Add(new SqlParameter("@InventoryAcc", op.m_GUID1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@InventoryContraAcc", op.m_GUID2));
            
            try
            {
                da.Fill(table);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return table;
        }
        /// <summary>
        /// Returns the serial-number activity result set for one serial number, filtered by
        /// material, material group, store, cost, customer, currency, note text and posted value.
        /// </summary>
        public static DataTable GetSerialNumActivityTable(AcReportOption op)
        {
            DataTable table = new DataTable("SerialNumActivity");
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repSerialNumActivity, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            // Unlike the balance methods, this one sends four user values: the user GUID, the
            // flag, m_Admin as @IsAdmin and m_AllRec as a separate @AllRec.
            da.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            da.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", System.Data.SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", System.Data.SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@SerialNum", op.m_SerialNum));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            // The material group GUID from op is sent under the name @GroupGUID.
            da.SelectCommand.Parameters.Add(new SqlParameter("@GroupGUID", op.m_MatGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID", op.m_CustGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PostedValue", op.m_PostedValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));

            try
            {
                da.Fill(table);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return table;
        }
        public static DataTable GetSerialNumInventoryTable(AcReportOption op)
        {
            DataTable table = new DataTable("SerialNumInventory");
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repSerialNumInventory, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            da.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", System.Data.SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", System.Data.SqlDbType.DateTime).Value = op.m_ToDate;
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
            da.SelectCommand.Parameters.Add(new SqlParameter("@PostedValue", op.m_PostedValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));

            try
            {
                da.Fill(table);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                da.Dispose();
            }
            return table;
        }
        /// <summary>
        /// Returns the first VAT-activity result set and writes the second one, if any, into
        /// totalsTable. The caller's incoming totalsTable is never read, only replaced.
        /// </summary>
        public static DataTable GetVATActivityTable(AcReportOption op, ref DataTable totalsTable)
        {
            // A DataSet is filled instead of a single table because the procedure can return more
            // than one result set; Fill names them Table, Table1 and so on, in the order they
            // arrive.
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repVATActivity, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            da.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", System.Data.SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", System.Data.SqlDbType.DateTime).Value = op.m_ToDate;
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
            da.SelectCommand.Parameters.Add(new SqlParameter("@PostedValue", op.m_PostedValue));
            // Unit use, price type and price policy are passed as they are, alongside the usual
            // date, branch, material, store, cost, customer and currency filters.
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PriceType", op.m_PriceType));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PricePolicy", op.m_PricePolicy));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            // Five material field values and a filter expression complete the material filter;
            // they are sent unchanged and only the procedure interprets them.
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

            // The count check makes a single result set acceptable. With two result sets, Count is
            // 2 and totalsTable gets Tables[1]; with one, Count is 1 and totalsTable becomes null,
            // so callers must check it.
            totalsTable = ds.Tables.Count > 1 ? ds.Tables[1] : null;
            // Tables[0] throws IndexOutOfRangeException if the procedure returned no result set at
            // all.
            return ds.Tables[0];
        }
        /// <summary>
        /// Returns the first account-balance-activity result set and always assigns the second to
        /// totalsTable. It filters by account, contra account, cost, period type, currency and note
        /// text.
        /// </summary>
        public static DataTable GetAccBalanceActivityTable(AcReportOption op, ref DataTable totalsTable)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repAccBalanceActivity, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            // As in the balance methods, @IsAdmin carries m_AllRec, and no @UserGUID or @AllRec is
            // sent.
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", System.Data.SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", System.Data.SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            // This flag is bound as an explicit Bit next to the branch, ahead of the account
            // filters.
            da.SelectCommand.Parameters.Add("@FromLastCheckToDate", SqlDbType.Bit).Value = op.m_FromLastCheckToDate;

            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@ContraAccGUID", op.m_ContraAccGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PeriodType", op.m_PeriodType));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            // The field list goes under the name @FieldsList, unlike @FieldList and @FieldOptions
            // in the other methods.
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
            // There is no count check here, so the procedure must return at least two result sets.
            // With only one, Tables[1] throws and totalsTable keeps the caller's old value.
            totalsTable = ds.Tables[1];
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns the note-payables list. It filters by entry date range and due-date range, a
        /// notification value, account, contra account, bank, currency, note text, source types,
        /// states, and number and value ranges.
        /// </summary>
        public static DataTable GetNotePayablesTable(AcReportOption op)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repNotePayablesList, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", System.Data.SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", System.Data.SqlDbType.DateTime).Value = op.m_ToDate;
            // The due dates have their own range, independent of the entry dates above; both
            // ranges are bound as DateTime.
            da.SelectCommand.Parameters.Add("@FromDueDate", SqlDbType.DateTime).Value = op.m_FromDueDate;
            da.SelectCommand.Parameters.Add("@ToDueDate", SqlDbType.DateTime).Value = op.m_ToDueDate;
            // The notification value is bound as an explicit Int, so it must fit a 32-bit integer.
            da.SelectCommand.Parameters.Add("@DueDateNotification", SqlDbType.Int).Value = op.m_DueDateNotification;
            // AddWithValue infers the type from the value, exactly as the SqlParameter(name,
            // value) constructor used for the other parameters does.
            da.SelectCommand.Parameters.AddWithValue("@BranchGUID", op.m_BranchGUID);
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@ContraAccGUID", op.m_ContraAccGUID));
            // The bank GUID is read from op.m_GUID1, the same slot that the balance sheet uses for
            // its inventory account.
            da.SelectCommand.Parameters.Add(new SqlParameter("@BankGUID", op.m_GUID1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            da.SelectCommand.Parameters.Add(new SqlParameter("@SourceType", op.m_SourceTypes));
            da.SelectCommand.Parameters.Add(new SqlParameter("@States", op.m_States));
            // Number bounds and value bounds come in from/to pairs taken from the m_Bill fields of
            // op.
            da.SelectCommand.Parameters.Add(new SqlParameter("@FromNum", op.m_BillFromNum));
            da.SelectCommand.Parameters.Add(new SqlParameter("@ToNum", op.m_BillToNum));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FromVal", op.m_BillFromVal));
            da.SelectCommand.Parameters.Add(new SqlParameter("@ToVal", op.m_BillToVal));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));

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
            // Only the first result set is returned. Any further result sets Fill placed in ds are
            // dropped together with the DataSet, and the call throws if the procedure returned
            // none.
            return ds.Tables[0];
        }

    }
}
