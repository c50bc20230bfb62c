/*
 * Saves and loads stock comparison documents, each a StockState header with StockStateItem detail
 * lines. SaveStockComp writes the header and lines in one transaction and replaces all lines on
 * each save. GetStock reads them back as Header and Detail tables.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public class Stock_ComparisionDB : BaseClass
    {
        public static void SaveStockComp(DataRow header, DataTable detail)
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            // BeginTransaction needs an open connection, so GetConnection must return one that is
            // already open. The transaction is passed to the command so every statement below
            // joins it.
            SqlTransaction transaction = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertStockCompar);
            SqlCommand cmd = new SqlCommand("", cn, transaction);
            try
            {

            // For an existing GUID only Notes is updated; Date and Number are written only when
            // the header is first inserted. A null Notes is stored as an empty string.
            cmd.CommandText = "if (exists (select guid from StockState where guid = @GUID))";
            cmd.CommandText += "update StockState SET [Notes] = @Notes where guid = @GUID ";
            cmd.CommandText += "else Insert into StockState(GUID, [Notes], [Date], [Number]) select @GUID, @Notes, @Date, @Number";
            cmd.Parameters.Add(new SqlParameter("@GUID", (Guid)header["GUID"]));
            cmd.Parameters.Add(new SqlParameter("@Notes", header.IsNull("Notes") ? "" : (string)header["Notes"]));
            cmd.Parameters.Add(new SqlParameter("@Date", (DateTime)header["Date"]));
            cmd.Parameters.Add(new SqlParameter("@Number", (int)header["Number"]));
            cmd.ExecuteNonQuery();



            // Reuses the @GUID parameter still on the command, which is why the delete runs before
            // Parameters.Clear.
            cmd.CommandText = "delete [StockStateItem] where parentguid = @GUID";
            cmd.ExecuteNonQuery();

            cmd.Parameters.Clear();
            // Each line's casts need non-null values of exactly those types, for example Qty as
            // double. A DBNull or an int there throws, which rolls back the header and lines
            // together.
            foreach (DataRow dr in detail.Rows)
            {
                cmd.Parameters.Clear();
                cmd.CommandText = @"
insert into [StockStateItem] (GUID, Number, ParentGUID, MatGUID, StockQty, Qty, Unit, Unit2Val, Unit3Val, Notes)
SELECT newid(), @Number, @ParentGUID, @MatGUID, @StockQty, @Qty, @Unit, @Unit2Val, @Unit3Val, @Notes
";
                cmd.Parameters.Add(new SqlParameter("@Number", (int)dr["Number"]));
                cmd.Parameters.Add(new SqlParameter("@ParentGUID", (Guid)header["GUID"]));
                cmd.Parameters.Add(new SqlParameter("@MatGUID", (Guid)dr["MatGUID"]));
                cmd.Parameters.Add(new SqlParameter("@StockQty", (double)dr["StockQty"]));
                cmd.Parameters.Add(new SqlParameter("@Qty", (double)dr["Qty"]));
                cmd.Parameters.Add(new SqlParameter("@Unit", (int)dr["Unit"]));
                cmd.Parameters.Add(new SqlParameter("@Unit2Val", (double)dr["Unit2Val"]));
                cmd.Parameters.Add(new SqlParameter("@Unit3Val", (double)dr["Unit3Val"]));
                cmd.Parameters.Add(new SqlParameter("@Notes", dr.IsNull("Notes")? "": (string)dr["Notes"]));
                cmd.ExecuteNonQuery();
            }
            transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }

        }

        public static DataTable GetStockList()

        {
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlDataAdapter da = new SqlDataAdapter("SELECT * from StockState Order by Date", cn);
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Fills Header and then Detail with the same adapter. Changing CommandText keeps the GUID
        /// parameter, which both queries use.
        /// </summary>
        public static DataSet GetStock(Guid g)
        {
            SqlConnection cn = (SqlConnection)GetConnection();

            SqlDataAdapter da = new SqlDataAdapter("SELECT * from StockState WHERE GUID = @GUID", cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("GUID", g));
            DataSet ds = new DataSet();
            da.Fill(ds, "Header");

            da.SelectCommand.CommandText = "SELECT * from StockStateItem WHERE ParentGUID = @GUID ORDER by Number";
            da.Fill(ds, "Detail");
            return ds;
        }

    }
}
