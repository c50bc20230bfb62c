/*
 * Reads and writes promotional offers held in PromOffer and its three child tables for branches,
 * bill types and materials. UpdateInsertCard saves the header through a stored procedure. Then, in
 * one transaction on the same connection, it deletes and re-inserts the child rows, so after a
 * commit the child tables hold exactly the rows in the DataSet. The Delete and Insert helpers take
 * that transaction and connection and only work inside it. GetProOffer returns the four tables by
 * name for editing, GetList and UpdateOrder handle the Number ordering, and prcMat_GetPromOffers
 * finds offers that apply to a material.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;


namespace AccDataAccess
{
	public class PromOfferData : BaseClass
	{
        /// <summary>
        /// With the default -1 the first OR branch is true for every row, so all offers come back;
        /// any other value keeps only rows whose Type equals it. Rows are sorted by Number, the
        /// position that UpdateOrder swaps.
        /// </summary>
        public static DataTable GetList(int type = -1)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter adapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
			adapter.SelectCommand.CommandText = @"
select * 
from 
    PromOffer
where @Type = -1 OR Type = @Type
order by Number";
			
			try
			{
                adapter.SelectCommand.Parameters.AddWithValue("@Type", type);
                adapter.Fill(ds);
				// The batch has a single SELECT, so the filled DataSet holds exactly one table.
				return ds.Tables[0];
			}
			catch ( SqlException e)
			{
				throw e;
			}
		}

        /// <summary>
        /// Swaps the Number of two offers in one batch: with Source at 3 and Dist at 5, Source ends
        /// at 5 and Dist at 3. Both values are read before either update, so no temporary value is
        /// needed. If a GUID matches no row, its variable stays NULL and the other row's Number
        /// becomes NULL. Returns true whenever the batch runs; errors propagate.
        /// </summary>
        public static bool UpdateOrder(Guid SourceGUID, Guid DistGUID)
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand("", cn);
            cmd.CommandType = CommandType.Text;
            try
            {
                cmd.CommandText = @"
                DECLARE @SourceNumber int
                DECLARE @DistNumber int
                SELECT @SourceNumber = Number From PromOffer where GUID = @SourceGUID
                SELECT @DistNumber = Number From PromOffer where GUID = @DistGUID
                update PromOffer set Number = @DistNumber where guid = @SourceGUID
                update PromOffer set Number = @SourceNumber where guid = @DistGUID
                ";
                cmd.Parameters.AddWithValue("@SourceGUID", SourceGUID);
                cmd.Parameters.AddWithValue("@DistGUID", DistGUID);
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw ex;
            }
        }

		/// <summary>
		/// Saves the offer in the first row of the PromOffer table of ds and returns its GUID. The
		/// row must carry every column read below; a missing column throws ArgumentException before
		/// any database work starts.
		/// </summary>
		public static Guid UpdateInsertCard(DataSet ds)
		{
			Guid g;
			DataRow r;

            r = ds.Tables[AccDbConst.Tables.PromOffer].Rows[0];

            g = (Guid)r[DbConst.Fields.FldGUID];

			SqlConnection cn = (SqlConnection)GetConnection();

            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcPromOffer_UpdateInsert, cn);

			cmd.CommandType = CommandType.StoredProcedure;

            // The first five parameters take their names and column keys from DbConst. The rest
            // are named here, with types inferred by AddWithValue from the row values, and a
            // DBNull value is sent as NULL.
            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];

            cmd.Parameters.AddWithValue("@Type", r["Type"]);
            cmd.Parameters.AddWithValue("@CostGUID", r["CostGUID"]);
            cmd.Parameters.AddWithValue("@CustAccGUID", r["CustAccGUID"]);
            cmd.Parameters.AddWithValue("@UserGUID", r["UserGUID"]);

            cmd.Parameters.AddWithValue("@Notes", r["Notes"]);
            cmd.Parameters.AddWithValue("@State", r["State"]);

            cmd.Parameters.AddWithValue("@StartDate", r["StartDate"]);
            cmd.Parameters.AddWithValue("@EndDate", r["EndDate"]);
            cmd.Parameters.AddWithValue("@MatAccGUID", r["MatAccGUID"]);
            cmd.Parameters.AddWithValue("@DiscAccGUID", r["DiscAccGUID"]);

            cmd.Parameters.AddWithValue("@OfferMatAccGUID", r["OfferMatAccGUID"]);
            cmd.Parameters.AddWithValue("@OfferDiscAccGUID", r["OfferDiscAccGUID"]);
            cmd.Parameters.AddWithValue("@AllBillType", r["AllBillType"]);
            cmd.Parameters.AddWithValue("@AllBranch", r["AllBranch"]);

            cmd.Parameters.AddWithValue("@MatGUID", r["MatGUID"]);
            cmd.Parameters.AddWithValue("@MatGroupGUID", r["MatGroupGUID"]);
            cmd.Parameters.AddWithValue("@includeSubGroup", r["includeSubGroup"]);
            cmd.Parameters.AddWithValue("@Qty", r["Qty"]);
            cmd.Parameters.AddWithValue("@Unit", r["Unit"]);
            
            cmd.Parameters.AddWithValue("@BuyOption", r["BuyOption"]);
            cmd.Parameters.AddWithValue("@GetOption", r["GetOption"]);
            
            cmd.Parameters.AddWithValue("@PriceType", r["PriceType"]);
            cmd.Parameters.AddWithValue("@Price", r["Price"]);
            cmd.Parameters.AddWithValue("@DiscType", r["DiscType"]);
            cmd.Parameters.AddWithValue("@Disc", r["Disc"]);
			
            // The transaction starts only after all parameters are built, so the header write and
            // every child delete and insert commit or roll back together.
            SqlTransaction transaction = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertStore);

			cmd.Transaction = transaction;

			try
			{
				cmd.ExecuteNonQuery();

				// Children are deleted before the inserts, so a save replaces each list instead of
				// appending to it. A child table missing from ds makes its insert throw, which
				// rolls the whole save back.
				DeleteBranchOfPromOffer(g, transaction, cn);
                DeleteBillTypeOfPromOffer(g, transaction, cn);
                DeleteMatOfPromOffer(g, transaction, cn);

				InsertBranchsOfPromOffer(ds.Tables[AccDbConst.Tables.PromOfferBranch], g, transaction, cn);
                InsertBillTypeOfPromOffer(ds.Tables[AccDbConst.Tables.PromOfferBillType], g, transaction, cn);
                InsertMatOfPromOffer(ds.Tables[AccDbConst.Tables.PromOfferMat], g, transaction, cn);

				transaction.Commit();
			}
			catch ( Exception e )
			{
                string s = e.Message;
                // Rolls back with the same name given to BeginTransaction, then rethrows to the
                // caller.
                transaction.Rollback(AccDbConst.Trans.UpdateInsertStore);

				g = Guid.Empty;

				throw e;
			}

			return g;
		}

        /// <summary>
        /// Removes every branch link of offer g inside the caller's transaction. SqlClient rejects
        /// a command on a connection with a pending transaction unless the command is enlisted in
        /// it, so trans must be set.
        /// </summary>
        public static bool DeleteBranchOfPromOffer(Guid g, SqlTransaction trans, SqlConnection cn)
        {
            SqlCommand cmd = new SqlCommand("DELETE promOfferBranch WHERE ParentGUID = @ParentGUID", cn);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@ParentGUID", g);
            cmd.Transaction = trans;
            cmd.ExecuteNonQuery();

            return true;
        }

        public static bool DeleteBillTypeOfPromOffer(Guid g, SqlTransaction trans, SqlConnection cn)
        {
            SqlCommand cmd = new SqlCommand("DELETE promOfferBillType WHERE ParentGUID = @ParentGUID", cn);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@ParentGUID", g);
            cmd.Transaction = trans;
            cmd.ExecuteNonQuery();

            return true;
        }

        public static bool DeleteMatOfPromOffer(Guid g, SqlTransaction trans, SqlConnection cn)
        {
            SqlCommand cmd = new SqlCommand("DELETE promOfferMat WHERE ParentGUID = @ParentGUID", cn);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@ParentGUID", g);
            cmd.Transaction = trans;
            cmd.ExecuteNonQuery();

            return true;
        }

        /// <summary>
        /// Inserts one link per row of t, numbered 0, 1, 2 in table order; an empty table inserts
        /// nothing. The INSERT lists no columns, so newid, Number, ParentGUID and BranchGUID must
        /// match the table's column order.
        /// </summary>
        public static bool InsertBranchsOfPromOffer(DataTable t, Guid g, SqlTransaction trans, SqlConnection cn)
        {
            SqlCommand cmd = new SqlCommand(@"
INSERT INTO promOfferBranch SELECT newid(), @Number, @ParentGUID, @BranchGUID", cn);
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = trans;

            for (int i = 0; i < t.Rows.Count; i++)
            {
                // Parameters are cleared and re-added on each pass so that one command serves
                // every row.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@Number", i);
                cmd.Parameters.AddWithValue("@ParentGUID", g);
                cmd.Parameters.AddWithValue("@BranchGUID", t.Rows[i]["BranchGUID"]);

                cmd.ExecuteNonQuery();
            }

            return true;
        }

        /// <summary>
        /// Same pattern as the branch insert, storing each row's BillTypeGUID with its 0-based
        /// position.
        /// </summary>
        public static bool InsertBillTypeOfPromOffer(DataTable t, Guid g, SqlTransaction trans, SqlConnection cn)
        {
            SqlCommand cmd = new SqlCommand(@"
INSERT INTO promOfferBillType SELECT newid(), @Number, @ParentGUID, @BillTypeGUID", cn);
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = trans;

            for (int i = 0; i < t.Rows.Count; i++)
            {
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@Number", i);
                cmd.Parameters.AddWithValue("@ParentGUID", g);
                cmd.Parameters.AddWithValue("@BillTypeGUID", t.Rows[i]["BillTypeGUID"]);

                cmd.ExecuteNonQuery();
            }

            return true;
        }

        /// <summary>
        /// Inserts one material line per row of t, with Number set to the row index (the third row
        /// gets 2). ParentGUID comes before Number here, unlike in the branch and bill-type
        /// inserts, because this positional INSERT must match this table's column order. A column
        /// missing from t throws, and the caller rolls back.
        /// </summary>
        public static bool InsertMatOfPromOffer(DataTable t, Guid g, SqlTransaction trans, SqlConnection cn)
		{
			SqlCommand cmd = new SqlCommand(@"
INSERT INTO promOfferMat 
SELECT 
    newid(), 
    @ParentGUID,
    @Number,  
    @BuyOrOffer,  
    @Type,  	
    @MatGUID,  		
    @Qty,  	
    @Bonus,  
    @Unit,  

    @PriceType,  
    @Price,  
    @DiscType,  
    @Disc,  

    @CurGUID,  
    @CurVal 
", cn);

			cmd.CommandType = CommandType.Text;
			cmd.Transaction = trans;

            for (int i = 0; i < t.Rows.Count; i++)
            {
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@ParentGUID", g);
                cmd.Parameters.AddWithValue("@Number", i);
                cmd.Parameters.AddWithValue("@BuyOrOffer", t.Rows[i]["BuyOrOffer"]);
                cmd.Parameters.AddWithValue("@Type", t.Rows[i]["Type"]);
                cmd.Parameters.AddWithValue("@MatGUID", t.Rows[i]["MatGUID"]);
                cmd.Parameters.AddWithValue("@Qty", t.Rows[i]["Qty"]);
                cmd.Parameters.AddWithValue("@Bonus", t.Rows[i]["Bonus"]);
                cmd.Parameters.AddWithValue("@Unit", t.Rows[i]["Unit"]);
                cmd.Parameters.AddWithValue("@PriceType", t.Rows[i]["PriceType"]);
                cmd.Parameters.AddWithValue("@Price", t.Rows[i]["Price"]);
                cmd.Parameters.AddWithValue("@DiscType", t.Rows[i]["DiscType"]);
                cmd.Parameters.AddWithValue("@Disc", t.Rows[i]["Disc"]);
                cmd.Parameters.AddWithValue("@CurGUID", t.Rows[i]["CurGUID"]);
                cmd.Parameters.AddWithValue("@CurVal", t.Rows[i]["CurVal"]);

                cmd.ExecuteNonQuery();
            }

			return true;
		}

        /// <summary>
        /// Loads one offer with four SELECTs in a single batch. The header uses LEFT JOINs, so an
        /// empty or unknown reference gives NULL code and name columns and the offer is still
        /// returned. An unknown GUID yields an empty header table.
        /// </summary>
        public static DataSet GetProOffer(Guid g)
        {
            DataSet ds = new DataSet();

            SqlDataAdapter daMaster = new SqlDataAdapter();
            daMaster.SelectCommand = new SqlCommand("", (SqlConnection)GetConnection());
            // The last SELECT tags each material line with RowType 1 when MatGUID names a Material
            // and 2 when it names a MatGroup. The inner joins drop a line that matches neither,
            // and UNION removes identical rows before sorting by Number.
            daMaster.SelectCommand.CommandText = @"
SELECT 
    po.*, 
    co.Code as CostCode, co.Name as CostName, co.LatinName as CostLatinName,
    ac1.Code as CustAccCode, ac1.Name as CustAccName, ac1.LatinName as CustAccLatinName,
    ac2.Code as MatAccCode, ac2.Name as MatAccName, ac2.LatinName as MatAccLatinName,
    ac3.Code as DiscAccCode, ac3.Name as DiscAccName, ac3.LatinName as DiscAccLatinName,

    ac4.Code as OfferMatAccCode, ac4.Name as OfferMatAccName, ac4.LatinName as OfferMatAccLatinName,
    ac5.Code as OfferDiscAccCode, ac5.Name as OfferDiscAccName, ac5.LatinName as OfferDiscAccLatinName,

	mt.Code as MatCode, mt.Name as MatName, mt.LatinName as MatLatinName,
	gr.Code as MatGroupCode, gr.Name as MatGroupName, gr.LatinName as MatGroupLatinName,

    u.LoginName as UserName
FROM 
    PromOffer as po
    LEFT JOIN Users as u on u.GUID = po.UserGUID
    LEFT JOIN CostCenter as co on co.GUID = po.CostGUID
    LEFT JOIN Account as ac1 on ac1.GUID = po.CustAccGUID
    LEFT JOIN Account as ac2 on ac2.GUID = po.MatAccGUID
    LEFT JOIN Account as ac3 on ac3.GUID = po.DiscAccGUID
    LEFT JOIN Account as ac4 on ac4.GUID = po.OfferMatAccGUID
    LEFT JOIN Account as ac5 on ac5.GUID = po.OfferDiscAccGUID
    LEFT JOIN Material as mt on mt.GUID = po.MatGUID
    LEFT JOIN MatGroup as gr on gr.GUID = po.MatGroupGUID
WHERE po.GUID = @GUID

SELECT
	BranchGUID
FROM PromOfferBranch
WHERE ParentGUID = @GUID
order by Number

SELECT
	BillTypeGUID
FROM PromOfferBillType
WHERE ParentGUID = @GUID
order by Number

SELECT
	1 as RowType,
	mt.Name AS MatName, cu.Name AS CurrencyName,
	mt.LatinName AS MatLatinName, cu.LatinName AS CurrencyName,
	mt.Code AS MatCode, cu.Code AS CurrencyCode,
	d.* 
FROM PromOfferMat d
INNER JOIN Material as mt on mt.GUID =  d.MatGUID
Left Join Currency as cu on cu.GUID = d.CurGUID
WHERE d.ParentGUID = @GUID


union

SELECT
	2 as RowType,
	mt.Name AS MatName, cu.Name AS CurrencyName,
	mt.LatinName AS MatLatinName, cu.LatinName AS CurrencyName,
	mt.Code AS MatCode, cu.Code AS CurrencyCode,
	d.* 
FROM PromOfferMat d
INNER JOIN MatGroup as mt on mt.GUID =  d.MatGUID
Left Join Currency as cu on cu.GUID = d.CurGUID
WHERE d.ParentGUID = @GUID
order by d.Number

";
			daMaster.SelectCommand.Parameters.Clear();
			daMaster.SelectCommand.Parameters.Add(new SqlParameter("@GUID", g));
			daMaster.SelectCommand.CommandType =  CommandType.Text ;
			daMaster.Fill(ds);

			// Result sets arrive in batch order, so the four tables are renamed by position;
			// reordering the SELECTs would mislabel them.
			int i = 0;
            ds.Tables[i++].TableName = "PromOffer";
            ds.Tables[i++].TableName = "PromOfferBranch";
            ds.Tables[i++].TableName = "PromOfferBillType";
            ds.Tables[i++].TableName = "PromOfferMat";

			return ds;
		}

		/// <summary>
		/// Removal is delegated to DbTools.DeleteRec with the PromOffer table constant; true is
		/// returned only when that call does not throw.
		/// </summary>
		public static bool DeleteCard(Guid g)
		{	
			try
			{
                DbTools.DeleteRec(AccDbConst.Tables.PromOffer, g);
			}
			catch( Exception e )
			{
				throw e;
			}

			return true;
		}

        /// <summary>
        /// Runs a stored procedure that finds offers for a material. The branch is not a parameter
        /// but comes from BaseClass.CurrentBranchGUID, and every result set the procedure returns
        /// is added to the DataSet.
        /// </summary>
        public static DataSet prcMat_GetPromOffers(Guid MatGUID, Guid BillTypeGUID, DateTime Date, Guid CustGUID, Guid CostGUID, double Qty)
        {    
            DataSet ds = new DataSet();
            
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand("prcMat_GetPromOffers", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.Parameters.AddWithValue("@MatGUID", MatGUID);
            da.SelectCommand.Parameters.AddWithValue("@BillTypeGUID", BillTypeGUID);
            Guid BranchGUID = BaseClass.CurrentBranchGUID;
            da.SelectCommand.Parameters.AddWithValue("@BranchGUID", BranchGUID);
            da.SelectCommand.Parameters.AddWithValue("@Date", Date);
            da.SelectCommand.Parameters.AddWithValue("@CustGUID", CustGUID);
            da.SelectCommand.Parameters.AddWithValue("@CostGUID", CostGUID);
            da.SelectCommand.Parameters.AddWithValue("@Qty", Qty);
            da.Fill(ds);

            return ds;
        }


    }
}
