/*
 * Runs six cross-tab report stored procedures and hands their results back as DataTables. Each
 * public method follows the same path. It builds a SqlDataAdapter around one named procedure,
 * binds the current user's identity fields and the filters from an AcReportOption, fills a fresh
 * DataSet, and splits it by position. The first result set is returned, the second goes to
 * totalsTable and the third to colTable, so each procedure must produce at least three result sets
 * in that order. The methods hold no state of their own, and only GetrepStore_Product lets the
 * caller supply the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace AccDataAccess
{
	public partial class ReportData:DataAccess.BaseClass
	{
        /// <summary>
        /// Fills the daily cost-center cross-tab from repCostCenter_Daily, filtered by branch,
        /// material, material group and level, cost center and level, and currency. The incoming
        /// totalsTable and colTable are never read. Both are overwritten only after Fill succeeds,
        /// so if an exception is thrown the caller's references stay as they were.
        /// </summary>
        public static DataTable GetrepCostCenter_Daily(ReportOptions.AcReportOption op,ref DataTable totalsTable,ref DataTable colTable)
        {

            // A new DataSet on each call keeps result tables from earlier calls out of this one.
            // Fill adds one table per result set, named Table, Table1, Table2 and so on.
            DataSet ds = new DataSet();
            SqlDataAdapter da=new SqlDataAdapter();
            // GetConnection supplies the connection. Fill opens it if it is closed and closes it
            // again afterwards, while a connection that is already open is left open.
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCostCenter_Daily, (SqlConnection)GetConnection());
            // A CommandTimeout of 0 makes the command wait without limit, so a slow report over a
            // wide date range is not cut off by a client-side timeout.
            da.SelectCommand.CommandTimeout=0;
            // With CommandType.StoredProcedure the command text is the procedure name and
            // parameters bind by name. Their order here does not matter, but each name must match
            // one the procedure declares.
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            // The four user fields come from separate GetCurrentUserInfo calls and are sent with
            // explicit SQL types rather than inferred ones: UniqueIdentifier for the id, BigInt
            // for the flag word, and Bit for the two yes/no switches, where true is sent as 1.
            da.SelectCommand.Parameters.Add("@UserGUID",SqlDbType.UniqueIdentifier).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Guid; 
            da.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Flag; 
            da.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Admin; 
            da.SelectCommand.Parameters.Add("@AllRec",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_AllRec;
            // SqlDbType.DateTime only holds dates from 1753-01-01 onwards. An unset DateTime
            // (0001-01-01) in m_FromDate or m_ToDate therefore fails with a SqlDateTime overflow
            // when the command runs, rather than meaning no lower bound.
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            // From here on, the SqlParameter(name, value) form infers the SQL type from each
            // value's runtime type. A member holding C# null is not sent as DBNull, so the
            // procedure either uses its own default for it or reports the parameter as not
            // supplied.
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupGUID", op.m_MatGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupLevel", op.m_MatGroupLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostLevel", op.m_CostLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            // The currency value's SQL type follows the option member's runtime type. For example,
            // a decimal member is sent as SqlDbType.Decimal.
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            // The procedure parameter is @FieldsList, while the option member it reads is
            // m_FieldList. Keep the two names apart when renaming either one.
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));

            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));

            // A SqlException is caught and thrown again, so it still reaches the caller. The
            // finally block disposes the adapter whether Fill succeeds or not.
            try
            {

                // Fill executes the procedure and reads every result set it returns into ds.
                da.Fill( ds);
                
            }
            catch(SqlException e){throw e;}

            finally{da.Dispose();}

            // Tables are taken by position, not by name: index 1 is the totals set and index 2 is
            // the column set. If the procedure returns fewer than three result sets, this indexing
            // throws IndexOutOfRangeException after the adapter is already disposed.
            totalsTable = ds.Tables[1];
            colTable = ds.Tables[2];
            // Index 0, the first result set, is the main grid the caller receives.
            return ds.Tables[0];
        }
        public static DataTable GetrepProduct_CostCenter(ReportOptions.AcReportOption op,ref DataTable totalsTable,ref DataTable colTable)
        {

            DataSet ds = new DataSet();
            SqlDataAdapter da=new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repProduct_CostCenter, (SqlConnection)GetConnection());
            da.SelectCommand.CommandTimeout=0;
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.Parameters.Add("@UserGUID",SqlDbType.UniqueIdentifier).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Guid; 
            da.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Flag; 
            da.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Admin; 
            da.SelectCommand.Parameters.Add("@AllRec",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupGUID", op.m_MatGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupLevel", op.m_MatGroupLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostLevel", op.m_CostLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));

            // These two material options are sent only by this report and by
            // GetrepProduct_BillType; the other four methods do not pass them.
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName", op.m_MatLatinName));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatCode", op.m_MatCode));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));

            try
            {

                da.Fill( ds);
                
            }
            catch(SqlException e){throw e;}

            finally{da.Dispose();}

            // The split is by position only. If the procedure's SELECTs are reordered, the totals
            // and column tables are swapped without any error here, because nothing checks their
            // shape.
            totalsTable = ds.Tables[1];
            colTable = ds.Tables[2];
            return ds.Tables[0];
        }
        public static DataTable GetrepCust_Product(ReportOptions.AcReportOption op,ref DataTable totalsTable,ref DataTable colTable)
        {

            DataSet ds = new DataSet();
            SqlDataAdapter da=new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCust_Product, (SqlConnection)GetConnection());
            da.SelectCommand.CommandTimeout=0;
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            // Each method reads the current user four times, once per field. Nothing in this code
            // caches the user object between those calls.
            da.SelectCommand.Parameters.Add("@UserGUID",SqlDbType.UniqueIdentifier).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Guid; 
            da.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Flag; 
            da.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Admin; 
            da.SelectCommand.Parameters.Add("@AllRec",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_AllRec;
            // Neither date is checked against the other here, so a from date later than the to
            // date is passed through unchanged.
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupGUID", op.m_MatGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupLevel", op.m_MatGroupLevel));
            // @AccLevel is passed exactly as given, with no check here that it fits @AccGroupGUID.
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGroupGUID", op.m_AccGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));

            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));
            // The four address filters are passed straight from the options, with no trimming or
            // matching done on them in this method.
            da.SelectCommand.Parameters.Add(new SqlParameter("@Country", op.m_Country));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Area", op.m_Area));
            da.SelectCommand.Parameters.Add(new SqlParameter("@City", op.m_City));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Street", op.m_Street));

            try
            {

                da.Fill( ds);
                
            }
            catch(SqlException e){throw e;}

            finally{da.Dispose();}

            totalsTable = ds.Tables[1];
            colTable = ds.Tables[2];
            return ds.Tables[0];
        }
        /// <summary>
        /// Runs repStore_Product, with store and store level in place of the cost-center pair. The
        /// optional usingCustomConn, null by default, lets the caller choose the connection; when
        /// it is given, the command runs on it instead of the one from GetConnection.
        /// </summary>
        public static DataTable GetrepStore_Product(ReportOptions.AcReportOption op,ref DataTable totalsTable,ref DataTable colTable, SqlConnection usingCustomConn = null)
        {

            DataSet ds = new DataSet();
            SqlDataAdapter da=new SqlDataAdapter();
            // GetConnection is called in every case, and its result is replaced just below when a
            // custom connection is passed.
            SqlConnection conn = (SqlConnection)GetConnection();
            if (usingCustomConn != null)
            {
                // A caller's connection that is already open stays open after Fill, so the caller
                // keeps control of its lifetime. One passed in closed is opened and closed again
                // by Fill.
                conn = usingCustomConn;
            }
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repStore_Product, conn);
            da.SelectCommand.CommandTimeout=0;
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.Parameters.Add("@UserGUID",SqlDbType.UniqueIdentifier).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Guid; 
            da.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Flag; 
            da.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Admin; 
            da.SelectCommand.Parameters.Add("@AllRec",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupGUID", op.m_MatGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupLevel", op.m_MatGroupLevel));
            // Store and its level here take the place of the @CostGUID and @CostLevel pair used by
            // GetrepCostCenter_Daily.
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreLevel", op.m_StoreLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));

            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));

            try
            {

                da.Fill( ds);
                
            }
            catch(SqlException e){throw e;}

            finally{da.Dispose();}

            totalsTable = ds.Tables[1];
            colTable = ds.Tables[2];
            return ds.Tables[0];
        }
        public static DataTable GetrepProduct_BillType(ReportOptions.AcReportOption op,ref DataTable totalsTable,ref DataTable colTable)
        {

            DataSet ds = new DataSet();
            SqlDataAdapter da=new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repProduct_BillType, (SqlConnection)GetConnection());
            da.SelectCommand.CommandTimeout=0;
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.Parameters.Add("@UserGUID",SqlDbType.UniqueIdentifier).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Guid; 
            da.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Flag; 
            da.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Admin; 
            da.SelectCommand.Parameters.Add("@AllRec",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupGUID", op.m_MatGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupLevel", op.m_MatGroupLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            // @CustGUID is sent by this method only; no other report here filters on a single
            // customer.
            da.SelectCommand.Parameters.Add(new SqlParameter("@CustGUID", op.m_CustGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGroupGUID", op.m_AccGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));

            da.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName", op.m_MatLatinName));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatCode", op.m_MatCode));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));

            try
            {

                da.Fill( ds);
                
            }
            catch(SqlException e){throw e;}

            finally{da.Dispose();}

            totalsTable = ds.Tables[1];
            colTable = ds.Tables[2];
            return ds.Tables[0];
        }
        /// <summary>
        /// Runs repCust_BillType. It is the only method here that sends no material parameters at
        /// all: no material or group GUIDs, none of the five material fields and no filter
        /// expression. It filters by account group and level, store, cost center and the four
        /// address parts.
        /// </summary>
        public static DataTable GetrepCust_BillType(ReportOptions.AcReportOption op,ref DataTable totalsTable,ref DataTable colTable)
        {

            DataSet ds = new DataSet();
            SqlDataAdapter da=new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repCust_BillType, (SqlConnection)GetConnection());
            da.SelectCommand.CommandTimeout=0;
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.Parameters.Add("@UserGUID",SqlDbType.UniqueIdentifier).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Guid; 
            da.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Flag; 
            da.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_Admin; 
            da.SelectCommand.Parameters.Add("@AllRec",SqlDbType.Bit).Value=DataAccess.BaseClass.GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccGroupGUID", op.m_AccGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@AccLevel", op.m_AccLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CostGUID", op.m_CostGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            // @OptionsList and @FieldsList are sent by all six methods, and each passes both
            // option values through unchanged.
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Country", op.m_Country));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Area", op.m_Area));
            da.SelectCommand.Parameters.Add(new SqlParameter("@City", op.m_City));
            da.SelectCommand.Parameters.Add(new SqlParameter("@Street", op.m_Street));

            try
            {

                da.Fill( ds);
                
            }
            catch(SqlException e){throw e;}

            finally{da.Dispose();}

            // As in the other methods, the three tables handed out still belong to ds. Adding one
            // of them to another DataSet throws unless it is first removed from ds or copied.
            totalsTable = ds.Tables[1];
            colTable = ds.Tables[2];
            return ds.Tables[0];
        }
    }
}
