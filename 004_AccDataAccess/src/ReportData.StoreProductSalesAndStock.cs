/*
 * Runs the store-product sales and stock stored procedure for one report request. The main rows
 * come back as the return value, and the totals and column list come back through the ref tables.
 * User identity values come from GetCurrentUserInfo and the filter and display settings from the
 * AcReportOption. A cached permission can raise the all-records flag before the call. A single
 * SqlDataAdapter.Fill loads every result set into a DataSet, and the tables are then taken out by
 * position.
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
        /// Expects three result sets: rows, totals through totalsTable, and the column list through
        /// colTable.
        /// </summary>
        public static System.Data.DataTable GetRepStore_Product_SalesAndStock(ReportOptions.AcReportOption op, ref System.Data.DataTable totalsTable, ref System.Data.DataTable colTable)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();
            // The command is bound to the connection from GetConnection, and the adapter uses that
            // connection through its SelectCommand.
            SqlConnection sqlConn=(SqlConnection)GetConnection();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.repStore_Product_SalesAndStock, sqlConn);
            // A timeout of 0 lets the procedure run with no client-side time limit, so a long
            // report is not cut off by the command.
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            // The user GUID, flag and admin bit get explicit SQL types, unlike the option
            // parameters further down.
            da.SelectCommand.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = GetCurrentUserInfo().m_Guid;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_Admin;
            // The parameter is kept so its value can be raised after the permission check below.
            SqlParameter param=da.SelectCommand.Parameters.Add("@AllRec", SqlDbType.Bit);
            param.Value = GetCurrentUserInfo().m_AllRec;
            // Permission 65 forces all records on, whatever the user's own m_AllRec says.
            if (Permission.GetCurUserPermission_FromCash(65))
            {
                param.Value = true;
            }
            da.SelectCommand.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = op.m_FromDate;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = op.m_ToDate;
            // m_ToDueDate is reused as the end date for the stock balance, apart from the sales
            // range.
            da.SelectCommand.Parameters.Add("@ToDateBalance", SqlDbType.DateTime).Value = op.m_ToDueDate;
            // SqlParameter(name, value) infers the SQL type from each option's runtime value. A C#
            // null here is not sent as SQL NULL, so the procedure falls back to its own default
            // for that parameter.
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", op.m_BranchGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", op.m_MatGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupGUID", op.m_MatGroupGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGroupLevel", op.m_MatGroupLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreLevel", op.m_StoreLevel));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", op.m_CurrencyGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyValue", op.m_CurrencyValue));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@PriceType", op.m_PriceType));
            // The options and field lists are passed through as they are, so their format is
            // whatever the procedure expects.
            da.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld1", op.m_MatFLD1));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld2", op.m_MatFLD2));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld3", op.m_MatFLD3));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld4", op.m_MatFLD4));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFld5", op.m_MatFLD5));
            da.SelectCommand.Parameters.Add(new SqlParameter("@UseAllBillTypes", op.m_UseAllBillTypes));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatLatinName", op.m_MatLatinName));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatCode", op.m_MatCode));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatFltrExpression", op.m_MatFltrExpression));

            try
            {
                // Fill adds one table to ds for each result set, in the order the procedure
                // returns them. This is what makes Tables[0], [1] and [2] below line up with the
                // rows, totals and column list.
                da.Fill(ds);
            }
            catch (SqlException sql_CashEx)
            {
                // The SqlException is passed back to the caller, so no partial tables are assigned
                // to the ref parameters.
                throw sql_CashEx;
            }
            finally
            {
                // The adapter is disposed whether Fill succeeded or threw.
                da.Dispose();
            }
            // Fewer than three result sets makes these indexes throw.
            totalsTable = ds.Tables[1];
            colTable = ds.Tables[2];
            // Table 0 holds the report rows themselves.
            return ds.Tables[0];
        }
    }
}
