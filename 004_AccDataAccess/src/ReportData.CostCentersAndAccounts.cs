/*
 * Runs the reports for accounts, cost centers, receivables, customer lists and products by calling
 * stored procedures, and returns their result sets as DataTables. Each static method follows the
 * same steps. It builds a SqlDataAdapter whose select command names a procedure from
 * AccDbConst.StoredProcedure and uses the connection from GetConnection. It binds the current
 * user's flag and record-visibility values from GetCurrentUserInfo, copies filter fields from the
 * AcReportOption into named parameters, and then calls Fill. Procedures that return several result
 * sets fill a DataSet, which the method splits by position into the returned table and the ref
 * tables. The other methods fill one named DataTable, and none of the methods keeps any state of
 * its own between calls.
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
        /// Expects the procedure to return at least two result sets. The first is returned as the
        /// detail rows and the second is written to totalsTable. The caller's totalsTable is
        /// replaced only after Fill succeeds, so if an exception is thrown it keeps whatever it
        /// held before.
        /// </summary>
        public static DataTable GetrepCostCenterActivity(ReportOptions.AcReportOption op, ref DataTable totalsTable)
        {
            // A DataSet is used here because Fill(DataSet) adds one table per result set, named
            // Table, Table1 and so on, in the order the procedure returns them. The positional
            // indexes at the end of the method depend on that order.
            DataSet dt = new DataSet(); SqlDataAdapter Da = new SqlDataAdapter();
            // If the object that GetConnection returns is not a SqlConnection, the cast throws
            // InvalidCastException before any parameter is added.
            Da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCostCenterActivity, (SqlConnection)GetConnection());
            Da.SelectCommand.CommandType = CommandType.StoredProcedure;
            // A CommandTimeout of 0 makes ADO.NET wait indefinitely. A slow report over a wide
            // date range therefore blocks the caller instead of failing after the default 30
            // seconds.
            Da.SelectCommand.CommandTimeout = 0;
            // GetCurrentUserInfo is called once for each user parameter, so the flag and the
            // visibility bit come from two separate calls, not from one captured object.
            Da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            Da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;//בדיקה אם המשתמש יכול לראות את כל הרשומות
            // The dates are typed explicitly as SqlDbType.DateTime. SQL Server datetime only
            // accepts years from 1753 onward, so a DateTime.MinValue left in the options makes the
            // call fail with an overflow instead of reaching the procedure.
            Da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            Da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            // Only this method and the three cross-tab methods that take colTable send
            // @FromLastCheckToDate. The balance, aging, customer-list and product methods do not.
            Da.SelectCommand.Parameters.Add("@FromLastCheckToDate", SqlDbType.Bit).Value = op.m_FromLastCheckToDate;
            // These filters use the SqlParameter(name, value) constructor, which infers the SQL
            // type from each value's run-time type. If a field holds C# null rather than
            // DBNull.Value, the parameter is not sent at all. The procedure then uses its own
            // default, or fails if it has none.
            Da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@ContraAccGUID", op.m_ContraAccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            // For a stored procedure, parameters bind by name, so the order of these Add calls
            // does not matter. Each name must still match a parameter of the procedure exactly.
            Da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@ShowType", op.m_ShowType));
            // m_Cond1GUID is sent as @DebitCondGUID and m_Cond2GUID as @CreditCondGUID. No other
            // method in this class sends either condition.
            Da.SelectCommand.Parameters.Add(new SqlParameter("@DebitCondGUID", op.m_Cond1GUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CreditCondGUID", op.m_Cond2GUID));
            try
            {
                // If the connection is closed when Fill starts, Fill opens it and closes it again
                // afterwards. A connection that was already open is left open.
                Da.Fill(dt);
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught, and it is passed straight on to the caller. Any
                // other exception propagates unchanged, and in both cases the finally block still
                // disposes the adapter.
                throw ex;
            }
            finally
            {
                Da.Dispose();
            }
            // Taking tables by position throws IndexOutOfRangeException if the procedure returns
            // fewer than two result sets. In that case totalsTable is left unchanged.
            totalsTable = dt.Tables[1];
            return dt.Tables[0];



        }
        public static DataTable GetAccBalanceTable(ReportOptions.AcReportOption op)
        {
            DataTable dt = new DataTable("AccBalance"); SqlDataAdapter Da = new SqlDataAdapter();
            Da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repAccBalance, (SqlConnection)GetConnection());
            Da.SelectCommand.CommandType = CommandType.StoredProcedure;
            Da.SelectCommand.CommandTimeout = 0;
            Da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            Da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;//בדיקה אם המשתמש יכול לראות את כל הרשומות
            Da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            Da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            Da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            // Here m_FieldList goes out as @FieldOptions and m_OptionsList as @Options, not as
            // @FieldsList and @OptionsList as in the activity and cross-tab methods. Each name has
            // to match this procedure's own signature.
            Da.SelectCommand.Parameters.Add(new SqlParameter("@FieldOptions", op.m_FieldList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@Options", op.m_OptionsList));
            try
            {
                // The new table has no columns, so Fill creates them from the schema of the first
                // result set before it adds the rows.
                Da.Fill(dt);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                Da.Dispose();
            }

            return dt;
        }
        public static DataTable GetCostCenterBalanceTable(ReportOptions.AcReportOption op)
        {
            DataTable dt = new DataTable("AccBalance"); SqlDataAdapter Da = new SqlDataAdapter();
            Da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCostCenterBalance, (SqlConnection)GetConnection());
            Da.SelectCommand.CommandType = CommandType.StoredProcedure;
            Da.SelectCommand.CommandTimeout = 0;
            Da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            Da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;//בדיקה אם המשתמש יכול לראות את כל הרשומות
            Da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            Da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            Da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@FieldOptions", op.m_FieldList));
            try
            {
                Da.Fill(dt);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                Da.Dispose();
            }

            return dt;
        }
        public static DataTable GetAccReceivableAgingTable(ReportOptions.AcReportOption op)
        {
            DataTable dt = new DataTable("ReceivableAging"); SqlDataAdapter Da = new SqlDataAdapter();
            Da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repReceivableAging, (SqlConnection)GetConnection());
            Da.SelectCommand.CommandType = CommandType.StoredProcedure;
            Da.SelectCommand.CommandTimeout = 0;
            Da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            Da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;//בדיקה אם המשתמש יכול לראות את כל הרשומות
            Da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            Da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            Da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            try
            {
                Da.Fill(dt);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                Da.Dispose();
            }

            return dt;
        }
        /// <summary>
        /// Unlike the other methods, this one sends no dates, branch, currency, cost-center or
        /// notes filters. It sends only the two user values, the account GUID, the customer field
        /// list and four address filters.
        /// </summary>
        public static DataTable GetRepCustListTable(ReportOptions.AcReportOption op)
        {
            DataTable dt = new DataTable("CustList"); SqlDataAdapter Da = new SqlDataAdapter();
            Da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCustList, (SqlConnection)GetConnection());
            Da.SelectCommand.CommandType = CommandType.StoredProcedure;
            Da.SelectCommand.CommandTimeout = 0;
            Da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            Da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;//בדיקה אם המשתמש יכול לראות את כל הרשומות
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            // @CustFieldList takes m_CustFieldList. This is a different field from the m_FieldList
            // that the report methods send.
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CustFieldList", op.m_CustFieldList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@Country", op.m_Country));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@City", op.m_City));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@Area", op.m_Area));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@Street", op.m_Street));
            try
            {
                Da.Fill(dt);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                Da.Dispose();
            }

            return dt;
        }

        /// <summary>
        /// The procedure must return at least three result sets. The first is returned, the second
        /// goes to totalsTable and the third goes to colTable. The parameter list matches
        /// GetrepCostCenterActivity except that the two condition GUIDs are not sent.
        /// </summary>
        public static DataTable GetrepCostCenter_Acc(ReportOptions.AcReportOption op, ref DataTable totalsTable, ref DataTable colTable)
        {
            DataSet dt = new DataSet(); SqlDataAdapter Da = new SqlDataAdapter();
            Da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCostCenter_Acc, (SqlConnection)GetConnection());
            Da.SelectCommand.CommandType = CommandType.StoredProcedure;
            Da.SelectCommand.CommandTimeout = 0;
            Da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            Da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;//בדיקה אם המשתמש יכול לראות את כל הרשומות
            Da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            Da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            Da.SelectCommand.Parameters.Add("@FromLastCheckToDate", SqlDbType.Bit).Value = op.m_FromLastCheckToDate;
            Da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@ContraAccGUID", op.m_ContraAccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@ShowType", op.m_ShowType));
            // Any failure inside Fill leaves both ref arguments untouched, because they are
            // assigned only after this block completes.
            try
            {
                Da.Fill(dt);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                Da.Dispose();
            }
            // If the procedure returns exactly two result sets, totalsTable is assigned first and
            // then Tables[2] throws. In that case the caller's totalsTable has already changed
            // even though the method fails.
            totalsTable = dt.Tables[1];
            colTable = dt.Tables[2];
            return dt.Tables[0];

        }
        /// <summary>
        /// Takes the same parameters and expects the same three-result-set layout as
        /// GetrepCostCenter_Acc; only the procedure constant differs. Keep the parameter lists of
        /// the three cross-tab methods in step with their procedures.
        /// </summary>
        public static DataTable GetrepAcc_CostCenter(ReportOptions.AcReportOption op, ref DataTable totalsTable, ref DataTable colTable)
        {
            DataSet dt = new DataSet(); SqlDataAdapter Da = new SqlDataAdapter();
            Da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repAcc_CostCenter, (SqlConnection)GetConnection());
            Da.SelectCommand.CommandType = CommandType.StoredProcedure;
            Da.SelectCommand.CommandTimeout = 0;
            Da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            Da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;//בדיקה אם המשתמש יכול לראות את כל הרשומות
            Da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            Da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            Da.SelectCommand.Parameters.Add("@FromLastCheckToDate", SqlDbType.Bit).Value = op.m_FromLastCheckToDate;
            Da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@ContraAccGUID", op.m_ContraAccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@ShowType", op.m_ShowType));
            try
            {
                Da.Fill(dt);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                Da.Dispose();
            }
            // Tables are taken by position: the detail rows are returned, the second result set
            // goes to totalsTable and the third goes to colTable.
            totalsTable = dt.Tables[1];
            colTable = dt.Tables[2];
            return dt.Tables[0];

        }
        /// <summary>
        /// Takes the same parameters and expects the same three-result-set layout as the two
        /// methods above, but runs the repAcc_ContraAcc procedure.
        /// </summary>
        public static DataTable GetrepAcc_ContraAcc(ReportOptions.AcReportOption op, ref DataTable totalsTable, ref DataTable colTable)
        {
            DataSet dt = new DataSet(); SqlDataAdapter Da = new SqlDataAdapter();
            Da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repAcc_ContraAcc, (SqlConnection)GetConnection());
            Da.SelectCommand.CommandType = CommandType.StoredProcedure;
            Da.SelectCommand.CommandTimeout = 0;
            Da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            Da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;//בדיקה אם המשתמש יכול לראות את כל הרשומות
            Da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            Da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            Da.SelectCommand.Parameters.Add("@FromLastCheckToDate", SqlDbType.Bit).Value = op.m_FromLastCheckToDate;
            Da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@ContraAccGUID", op.m_ContraAccGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@ShowType", op.m_ShowType));
            try
            {
                Da.Fill(dt);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                Da.Dispose();
            }
            // Any result sets after the third stay in the local DataSet, and nothing reads them.
            totalsTable = dt.Tables[1];
            colTable = dt.Tables[2];
            return dt.Tables[0];

        }
        public static DataTable GetrepCostCenter_Product(ReportOptions.AcReportOption op, ref DataTable totalsTable, ref DataTable colTable)
        {
            DataSet dt = new DataSet(); SqlDataAdapter Da = new SqlDataAdapter();
            Da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCostCenter_Product, (SqlConnection)GetConnection());
            Da.SelectCommand.CommandTimeout = 0;
            Da.SelectCommand.CommandType = CommandType.StoredProcedure;
            // @UserGUID is typed explicitly as UniqueIdentifier, so m_Guid must hold a value that
            // SqlClient can send as a uniqueidentifier when the command runs.
            Da.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            Da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            Da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            Da.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            Da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            Da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            Da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            // Each material and group filter, and its level, is sent only by this method. None of
            // the account-based reports above sends them.
            Da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupGUID", op.m_MatGroupGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupLevel", op.m_MatGroupLevel));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CostLevel", op.m_CostLevel));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            // The five material field values go out in order as @MatFld1 to @MatFld5, followed by
            // m_MatFltrExpression as @MatFltrExpression.
            Da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            Da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            try
            {
                // As in the other methods, Fill runs only after every parameter has been added. A
                // parameter added later would never reach the procedure.
                Da.Fill(dt);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                Da.Dispose();
            }
            // Uses the same three-way split as the account cross-tabs, with the same failure if
            // the procedure returns fewer than three result sets.
            totalsTable = dt.Tables[1];
            colTable = dt.Tables[2];
            return dt.Tables[0];

        }
       
    }
}
