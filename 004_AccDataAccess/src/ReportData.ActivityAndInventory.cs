/*
 * Runs report stored procedures and returns their result sets as DataTables. Every method follows
 * the same path: build a stored-procedure command on a connection, add the current user's identity
 * and permission values from GetCurrentUserInfo, copy the filter fields of an AcReportOption into
 * named parameters, fill through a SqlDataAdapter, dispose the adapter and return. When a
 * procedure yields several result sets, the method splits them by position. Table 0 is the return
 * value, table 1 goes to totalsTable and, for the inventory methods, table 2 goes to colTable. The
 * three inventory methods can also run on a connection the caller supplies instead of the one from
 * GetConnection.
 */
using System;
using DataAccess;
using System.Data;
using System.Data.SqlClient;
using AccDataAccess;
using Newtonsoft.Json;


namespace AccDataAccess
{
	public partial class ReportData:BaseClass
	{

        /// <summary>
        /// Fetches the customer activity report as a single table. Fill is given a DataTable rather
        /// than a DataSet, so only the first result set of the procedure is kept.
        /// </summary>
        public static DataTable GetCustActivityTable(ReportOptions.AcReportOption op)
        {

            // The name only labels the DataTable. Fill adds the columns from the procedure's
            // result, so no schema has to be declared here.
            DataTable opTable = new DataTable("GeneralLeadger");

            SqlDataAdapter adp = new SqlDataAdapter();
            // The adapter opens this connection for Fill if it is closed and closes it again
            // afterwards. A connection that is already open is left open.
            adp.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCustActivity, (SqlConnection)GetConnection());
            adp.SelectCommand.CommandType = CommandType.StoredProcedure;
            // A timeout of zero removes the time limit. A long date range then waits for the
            // procedure instead of failing after the default 30 seconds.
            adp.SelectCommand.CommandTimeout = 0;

            // User values are read from GetCurrentUserInfo when the method runs. The report is
            // therefore filtered for whoever is current at call time, not when the options were
            // built.
            adp.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adp.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            adp.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            adp.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            // Parameters built this way take their SQL type from the runtime value of each option
            // field. A field holding null leaves the parameter without a value, and the procedure
            // sees it as not supplied. Passing SQL NULL needs DBNull.Value.
            adp.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@AccGUID", op.m_AccGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain", op.m_NotesContain));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain", op.m_NotesNotContain));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@FieldList", op.m_FieldList));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@ShowOptions", op.m_ShowOptions));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@BalanceConditionType", op.m_BalanceConditionType));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@BalanceConditionVal", op.m_BalanceConditionVal));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@CustFieldList", op.m_CustFieldList));

            // A SqlException is rethrown to the caller, and any other exception propagates as
            // well. In both cases the finally block still disposes the adapter.
            try
            {
                adp.Fill(opTable);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                adp.Dispose();
            }

            // The table is returned even when the procedure produced no rows. Callers then get the
            // result columns with a row count of zero.
            return opTable;
        }

        /// <summary>
        /// Fetches the horizontal inventory report. The procedure must return at least three result
        /// sets: table 0 is returned, table 1 goes to totalsTable and table 2 goes to colTable.
        /// </summary>
        public static DataTable GetrepHorizontalInventory(ReportOptions.AcReportOption op, ref DataTable totalsTable, ref DataTable colTable, SqlConnection usingCustomConn = null)
        {
            DataSet opSet = new DataSet();
            SqlDataAdapter adp = new SqlDataAdapter();
            // GetConnection is called even when usingCustomConn is supplied, and the supplied
            // connection then replaces it. The caller can pass a connection it keeps open across
            // several reports; Fill leaves such an open connection open.
            SqlConnection conn = (SqlConnection)GetConnection();
            if (usingCustomConn != null)
            {
                conn = usingCustomConn;
            }
            adp.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repHorizontalInventory, conn);
            adp.SelectCommand.CommandTimeout = 0;
            adp.SelectCommand.CommandType = CommandType.StoredProcedure;

            adp.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            adp.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adp.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            // The parameter object is kept in sp so its value can be overwritten after the
            // permission check below.
            SqlParameter sp = adp.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit);
            sp.Value = GetCurrentUserInfo().m_AllRec;

            // The production-inventory permission can only widen access. When it is granted,
            // @AllRec is forced to true whatever m_AllRec held; otherwise the user's own m_AllRec
            // stays. Example: m_AllRec false with the permission granted sends @AllRec = true.
            if (Permission.GetCurUserPermission_FromCash(Permission.CE_PERMISSION_CASH.enProductionInventory))
                sp.Value = true;

            adp.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            adp.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            adp.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupGUID", op.m_MatGroupGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupLevel", op.m_MatGroupLevel));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@StoreLevel", op.m_StoreLevel));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@PriceType", op.m_PriceType));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            // @FieldsList takes m_FieldList, so the parameter name and the option field differ by
            // one letter. Keep them paired when editing.
            adp.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@UseAllBillTypes", op.m_UseAllBillTypes));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName", op.m_MatLatinName));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatCode", op.m_MatCode));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            try
            {
                // Filling a DataSet creates one table per result set, in the order the procedure
                // returns them. This is what the positional reads below depend on.
                adp.Fill(opSet);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                adp.Dispose();
            }
            // Tables are read by position after the fill, outside the try. If the procedure
            // returns only two result sets, totalsTable is already assigned when Tables[2] throws
            // IndexOutOfRangeException, and colTable keeps whatever value the caller passed in.
            totalsTable = opSet.Tables[1];
            colTable = opSet.Tables[2];
            return opSet.Tables[0];
        }


        public static DataTable GetrepHorizontalInventory_ByColor(ReportOptions.AcReportOption op, ref DataTable totalsTable, ref DataTable colTable, SqlConnection usingCustomConn = null)
        {
            DataSet opSet = new DataSet();
            SqlDataAdapter adp = new SqlDataAdapter();
            SqlConnection conn = (SqlConnection)GetConnection();
            if (usingCustomConn != null)
            {
                conn = usingCustomConn;
            }
            // The by-color procedure is expected to return the same three-set layout: rows, then
            // totals, then the table handed to colTable.
            adp.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repHorizontalInventory_ByColor, conn);
            adp.SelectCommand.CommandTimeout = 0;
            adp.SelectCommand.CommandType = CommandType.StoredProcedure;

            adp.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            adp.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adp.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            adp.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            adp.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            adp.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            adp.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupGUID", op.m_MatGroupGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupLevel", op.m_MatGroupLevel));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@StoreLevel", op.m_StoreLevel));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@PriceType", op.m_PriceType));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@UseAllBillTypes", op.m_UseAllBillTypes));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName", op.m_MatLatinName));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatCode", op.m_MatCode));
            adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            try
            {
                adp.Fill(opSet);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                adp.Dispose();
            }
            // Same positional split as the plain horizontal inventory: fewer than three result
            // sets make the Tables indexer throw after totalsTable may already be set.
            totalsTable = opSet.Tables[1];
            colTable = opSet.Tables[2];
            return opSet.Tables[0];
        }



		public static DataTable GetrepColorSizeInventory(ReportOptions.AcReportOption op, ref DataTable totalsTable, ref DataTable colTable, SqlConnection usingCustomConn = null)
		{
			DataSet opSet=new DataSet();
			SqlDataAdapter adp=new SqlDataAdapter();
            SqlConnection conn = (SqlConnection)GetConnection();
            if (usingCustomConn != null)
            {
                conn = usingCustomConn;
            }
            // When usingCustomConn is null, the report runs on the connection returned by
            // GetConnection.
            adp.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repColorSizeInventory, conn);
			adp.SelectCommand.CommandTimeout = 0;
			adp.SelectCommand.CommandType=CommandType.StoredProcedure;

			adp.SelectCommand.Parameters.Add("@UserGUID",SqlDbType.UniqueIdentifier).Value=GetCurrentUserInfo().m_Guid;
			adp.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value=GetCurrentUserInfo().m_Flag;
			adp.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value=GetCurrentUserInfo().m_Admin;
			adp.SelectCommand.Parameters.Add("@AllRec",SqlDbType.Bit).Value=GetCurrentUserInfo().m_AllRec;
			adp.SelectCommand.Parameters.Add("@FromDate",SqlDbType.DateTime).Value=op.m_FromDate;
			adp.SelectCommand.Parameters.Add("@ToDate",SqlDbType.DateTime).Value=op.m_ToDate;
			adp.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID",op.m_BranchGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID",op.m_MatGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupGUID",op.m_MatGroupGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupLevel",op.m_MatGroupLevel));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID",op.m_StoreGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@StoreLevel",op.m_StoreLevel));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID",op.m_CurrencyGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue",op.m_CurrencyValue));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit",op.m_UseUnit));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList",op.m_OptionsList));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList",op.m_FieldList));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1",op.m_MatFLD1));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2",op.m_MatFLD2));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3",op.m_MatFLD3));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4",op.m_MatFLD4));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5",op.m_MatFLD5));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@UseAllBillTypes",op.m_UseAllBillTypes));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName",op.m_MatLatinName));
			// @ShowType is specific to this procedure among the inventory reports. The other two
			// inventory methods do not send it.
			adp.SelectCommand.Parameters.Add(new SqlParameter("@ShowType",op.m_ShowType));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression",op.m_MatFltrExpression));

			try
			{
				adp.Fill(opSet);
			}
			catch (SqlException ex)
			{
				throw ex;
			}
			finally
			{
				adp.Dispose();
			}
			// The procedure must yield at least three result sets, or the Tables indexer throws
			// here.
			totalsTable=opSet.Tables[1];
			colTable=opSet.Tables[2];
			return opSet.Tables[0];
		}

		/// <summary>
		/// Summary report. Fill loads every result set into opSet, but only the first one is
		/// returned and any further sets are discarded.
		/// </summary>
		public static DataTable GetSummaryTable(ReportOptions.AcReportOption op)
		{

			DataSet opSet=new DataSet();

			SqlDataAdapter adp=new SqlDataAdapter();
			// Unlike the inventory methods, this one always runs on the connection from
			// GetConnection and has no way to take a caller's connection.
			adp.SelectCommand =new SqlCommand(AccDbConst.StoredProcedure.repSummary, (SqlConnection)GetConnection());
			adp.SelectCommand.CommandType = CommandType.StoredProcedure;
			adp.SelectCommand.CommandTimeout=0;
			
			adp.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value=GetCurrentUserInfo().m_Flag;
			adp.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value=GetCurrentUserInfo().m_AllRec;
			adp.SelectCommand.Parameters.Add("@FromDate",SqlDbType.DateTime).Value=op.m_FromDate;
			adp.SelectCommand.Parameters.Add("@ToDate",SqlDbType.DateTime).Value=op.m_ToDate;
			adp.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID",op.m_BranchGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID",op.m_CurrencyGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue",op.m_CurrencyValue));
			// Only the date range, branch, currency and field-list filters are sent. Other option
			// fields have no effect on this report.
			adp.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList",op.m_FieldList));

			try
			{
				adp.Fill(opSet);
			}		 
			catch(SqlException ex)
			{
				throw ex;
			}
			finally
			{
				adp.Dispose();
			}

			return opSet.Tables[0];
		}

		/// <summary>
		/// Document execution report. It returns table 0 and places table 1 in totalsTable. There
		/// is no colTable and no custom connection parameter.
		/// </summary>
		public static DataTable GetDocExecute(ReportOptions.AcReportOption op, ref DataTable totalsTable)
		{
			DataSet opSet=new DataSet();
			SqlDataAdapter adp = new SqlDataAdapter();
            adp.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repDocExecute, (SqlConnection)GetConnection());
			adp.SelectCommand.CommandType = CommandType.StoredProcedure;
			adp.SelectCommand.CommandTimeout=0;

			adp.SelectCommand.Parameters.Add("@UserGUID",SqlDbType.UniqueIdentifier).Value=GetCurrentUserInfo().m_Guid;
			adp.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value=GetCurrentUserInfo().m_Flag;
			adp.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value=GetCurrentUserInfo().m_Admin;
			adp.SelectCommand.Parameters.Add("@AllRec",SqlDbType.Bit).Value=GetCurrentUserInfo().m_AllRec;
			adp.SelectCommand.Parameters.Add("@FromDate",SqlDbType.DateTime).Value=op.m_FromDate;
			adp.SelectCommand.Parameters.Add("@ToDate",SqlDbType.DateTime).Value=op.m_ToDate;
			adp.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID",op.m_BranchGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID",op.m_MatGUID));
			// Several parameters here take option fields with different names: @GroupGUID from
			// m_MatGroupGUID, @FLD5 from m_BillFLD5, and @St1GUID/@St2GUID from m_GUID1/m_GUID2
			// further down.
			adp.SelectCommand.Parameters.Add(new SqlParameter("@GroupGUID",op.m_MatGroupGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID",op.m_StoreGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID",op.m_CostGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID",op.m_CustGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID",op.m_CurrencyGUID));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue",op.m_CurrencyValue));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@NotesContain",op.m_NotesContain));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@NotesNotContain",op.m_NotesNotContain));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@FLD5",op.m_BillFLD5));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@PostedValue",op.m_PostedValue));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit",op.m_UseUnit));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList",op.m_OptionsList));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1",op.m_MatFLD1));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2",op.m_MatFLD2));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3",op.m_MatFLD3));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4",op.m_MatFLD4));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5",op.m_MatFLD5));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName",op.m_MatLatinName));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatCode",op.m_MatCode));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression",op.m_MatFltrExpression));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@St1GUID",op.m_GUID1));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@St2GUID",op.m_GUID2));
			// SqlClient binds stored-procedure parameters by name, so the order of these address
			// filters does not have to match the procedure's declaration. The names must match
			// exactly.
			adp.SelectCommand.Parameters.Add(new SqlParameter("@Country",op.m_Country));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@Area",op.m_Area));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@City",op.m_City));
			adp.SelectCommand.Parameters.Add(new SqlParameter("@Street",op.m_Street));
			try
			{
				adp.Fill(opSet);
			}
			catch (SqlException ex)
			{
				throw ex;
			}
			finally
			{
				adp.Dispose();
			}
			// If the procedure returns a single result set, Tables[1] throws after the fill and
			// totalsTable keeps the caller's value.
			totalsTable=opSet.Tables[1];
			return opSet.Tables[0];
		}
	}
}
