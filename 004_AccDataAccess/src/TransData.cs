/*
 * Reads and writes transfer records, each pairing an outgoing bill with an incoming bill.
 * UpdateInsert saves the transfer row through a stored procedure and then both bills on the same
 * command and transaction, so the three writes commit or roll back together. DeleteTrans removes a
 * transfer inside its own transaction. GetTrans_Faster loads a transfer, both bills and the out
 * bill's child rows in one batch. GetTransOfBill finds the transfer a bill belongs to, and
 * SetTransPosted marks a transfer as posted.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DataAccess;

namespace AccDataAccess
{
	public class TransData : BaseClass
	{
		/// <summary>
		/// Each parameter is read from the column of the same name in r, so r must carry all
		/// fourteen columns or the indexer throws before any database work starts. The results of
		/// the two bill inserts come back in outg and ing.
		/// </summary>
		public static BillData.OutInBillInfo UpdateInsert(DataRow r, DataSet outBillDS, DataSet inBillDS)
		{
			BillData.OutInBillInfo outIn = new BillData.OutInBillInfo();
			SqlConnection conn = (SqlConnection)GetConnection();
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcTrans_UpdateInsert, conn);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
			cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
			cmd.Parameters.Add(new SqlParameter("@RefNum", r["RefNum"]));
			cmd.Parameters.Add(new SqlParameter("@InvNum", r["InvNum"]));
			cmd.Parameters.Add(new SqlParameter("@TypeGUID", r["TypeGUID"]));
			cmd.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
			cmd.Parameters.Add(new SqlParameter("@Date", r["Date"]));
			cmd.Parameters.Add(new SqlParameter("@Printed", r["Printed"]));
			cmd.Parameters.Add(new SqlParameter("@Options", r["Options"]));
			cmd.Parameters.Add(new SqlParameter("@UserGUID", r["UserGUID"]));
			cmd.Parameters.Add(new SqlParameter("@OutBillGUID", r["OutBillGUID"]));
			cmd.Parameters.Add(new SqlParameter("@InBillGUID", r["InBillGUID"]));
			cmd.Parameters.Add(new SqlParameter("@BranchGUID", r["BranchGUID"]));
			cmd.Parameters.Add(new SqlParameter("@PostState", r["PostState"]));
			
			// The stored procedure and both bill inserts share this transaction, because the same
			// cmd, which carries it, is handed to InsertBill_ReplFaster. A failure in either bill
			// therefore also undoes the transfer row.
			SqlTransaction p_Trans = cmd.Connection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBillType);
			cmd.Transaction = p_Trans;
			try
			{
				cmd.ExecuteNonQuery();
				// The out bill is written before the in bill, each from its own DataSet.
				outIn.outg = BillData.InsertBill_ReplFaster(outBillDS, cmd);
				outIn.ing = BillData.InsertBill_ReplFaster(inBillDS, cmd);
				p_Trans.Commit();
			}
			catch (Exception ex)
			{
				string s = ex.Message;
				// Rolls back under the name given to BeginTransaction and rethrows, so a caller
				// gets the exception rather than a null result.
				p_Trans.Rollback(AccDbConst.Trans.UpdateInsertBillType);
				outIn = null;
				throw ex;
			}
			return outIn;
		}

		/// <summary>
		/// Reads through the connection from GetConnection unless conn is supplied, in which case
		/// the batch runs on that connection instead.
		/// </summary>
		public static DataSet GetTrans_Faster(Guid g, SqlConnection conn = null)
		{
			DataSet ds = new DataSet();
			SqlConnection dbConnection = (SqlConnection)GetConnection();
			if (conn != null)
			{
				dbConnection = conn;
			}
			
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("", dbConnection);
            // One batch yields twelve result sets. Its first statement only fills the two bill
            // GUID variables and returns no rows. If the transfer GUID is not found, the variables
            // stay NULL and every bill query still returns an empty result set, so the table count
            // does not change.
            da.SelectCommand.CommandText = @"
--declare @TransGUID uniqueidentifier
--set @TransGUID = 'DF3B5C85-3629-42F7-8FF7-B0B5864573B4'


declare @OutBillGUID uniqueidentifier
declare @InBillGUID uniqueidentifier

select 
	@OutBillGUID = OutBillGUID,
	@InBillGUID = InBillGUID
from trans where guid = @TransGUID

select 
	tr.* ,
    u.LoginName as UserName
from 
	Trans as tr
    LEFT JOIN Users as u on u.GUID = tr.UserGUID
WHERE tr.GUID = @TransGUID


SELECT 
    bu.*, 
    st.Code as StoreCode, st.Name as StoreName, st.LatinName as StoreLatinName,
    co.Code as CostCode, co.Name as CostName, co.LatinName as CostLatinName,
    ac2.Code as cuCode, cu.Name as CuName, cu.LatinName as CuLatinName,
    ac1.Code as CustAccCode, ac1.Name as CustAccName, ac1.LatinName as CustAccLatinName,
    u.LoginName as UserName
FROM 
    Bill as bu
    LEFT JOIN Users as u on u.GUID = bu.UserGUID
    LEFT JOIN Store as st on st.GUID = bu.StoreGUID
    LEFT JOIN CostCenter as co on co.GUID = bu.CostGUID
    LEFT JOIN Account as ac1 on ac1.GUID = bu.CustAccGUID
    LEFT JOIN Customer as cu on cu.GUID = bu.CustGUID
    LEFT JOIN Account as ac2 on ac2.GUID = cu.AccGUID
WHERE bu.GUID = @OutBillGUID

-- In Bill
SELECT 
    bu.*, 
    st.Code as StoreCode, st.Name as StoreName, st.LatinName as StoreLatinName,
    co.Code as CostCode, co.Name as CostName, co.LatinName as CostLatinName,
    ac2.Code as cuCode, cu.Name as CuName, cu.LatinName as CuLatinName,
    ac1.Code as CustAccCode, ac1.Name as CustAccName, ac1.LatinName as CustAccLatinName,
    u.LoginName as UserName
FROM 
    Bill as bu
    LEFT JOIN Users as u on u.GUID = bu.UserGUID
    LEFT JOIN Store as st on st.GUID = bu.StoreGUID
    LEFT JOIN CostCenter as co on co.GUID = bu.CostGUID
    LEFT JOIN Account as ac1 on ac1.GUID = bu.CustAccGUID
    LEFT JOIN Customer as cu on cu.GUID = bu.CustGUID
    LEFT JOIN Account as ac2 on ac2.GUID = cu.AccGUID
WHERE bu.GUID = @InBillGUID


SELECT
	ac.Name AS AccName, cac.Name As ContraAccName, co.Name AS CostName, cu.Name AS CurName,
	ac.LatinName AS AccLatinName, cac.LatinName As ContraAccLatinName, co.LatinName AS CostLatinName, cu.LatinName AS CurLatinName,
	ac.Code AS AccCode, cac.Code As ContraAccCode, co.Code AS CostCode, cu.Code AS CurCode,
	d.* 
FROM 
	BillDetail d
	INNER JOIN Account as ac on ac.GUID =  d.AccGUID
	Left Join CostCenter as co on co.GUID = d.CostGUID
	Left Join Account as cac on cac.GUID =  d.ContraAccGUID
	Left Join Currency as cu on cu.GUID =  d.CurrencyGUID
WHERE d.ParentGUID = @OutBillGUID
order by d.Number


SELECT
	mt.Name AS MatName, co.Name AS CostName, st.Name AS StoreName,
	mt.LatinName AS MatLatinName, co.LatinName AS CostLatinName, st.LatinName AS StoreLatinName,
	mt.Code AS MatCode, co.Code AS CostCode, st.Code AS StoreCode,
    inbi.StoreGUID as InStoreGUID, inbi.StoreCode as InStoreCode, inbi.StoreName as InStoreName,
	d.* 
FROM 
	BillItem d
	INNER JOIN Material as mt on mt.GUID =  d.MatGUID
    left join
    (
	    select bi.Number, bi.StoreGUID, st.Code AS StoreCode, st.Name AS StoreName from
	    billItem as bi 
	    inner join bill as bu on bu.GUID = bi.ParentGUID
    	Left Join Store as st on st.GUID = bi.StoreGUID
	    where
	     bu.guid = @InBillGUID
    ) as inbi on inbi.number = d.Number

	Left Join CostCenter as co on co.GUID = d.CostGUID
	Left Join Store as st on st.GUID = d.StoreGUID
WHERE d.ParentGUID = @OutBillGUID
order by d.Number


SELECT
sn.*
FROM SerialNum sn
WHERE sn.BillGUID = @OutBillGUID

SELECT
p.*
FROM BillItemPicture as p INNER JOIN BillItem on billItem.GUID = p.ItemGUID
WHERE BillItem.ParentGUID = @OutBillGUID


SELECT
*
FROM BillPayTerms
WHERE BillGUID = @OutBillGUID
order by Number


SELECT
r.*, bt.Name, b.Number AS BillNumber
FROM BillRelation as r inner join Bill as b on b.GUID = r.ParentGUID inner join BillType as bt on bt.GUID = b.TypeGUID
WHERE r.BillGUID = @OutBillGUID

            
SELECT
    r.*, acc.Name as AccName, acc.LatinName AS accLatinName, acc.Code as AccCode
FROM 
    BillCash as r inner join vwAccAndDist as acc on acc.GUID = r.AccGUID
WHERE r.ParentGUID = @OutBillGUID ORDER By r.Number


SELECT 
    mt.* 
FROM 
    Material as mt 
    INNER JOIN BillItem as bi On bi.MatGUID = mt.GUID AND bi.ParentGUID = @OutBillGUID

SELECT
dt.*
FROM BillItemDet dt
WHERE dt.BillGUID = @OutBillGUID
order by 
	dt.Description,
	dt.Color,
	dt.Size

";
			da.SelectCommand.Parameters.Clear();
            da.SelectCommand.Parameters.Add(new SqlParameter("@TransGUID", g));
			da.SelectCommand.CommandType = CommandType.Text;
			// Fill creates one table per result set, in batch order, under default names, which
			// the lines below replace.
			da.Fill(ds);

			// Names are assigned by position and must follow the SELECT order in the batch; adding
			// or reordering a query shifts every later name. The BillItem rows also carry the
			// store of the in-bill item with the same Number, e.g. out item 3 gets InStoreGUID of
			// in item 3.
			int i = 0;
			ds.Tables[i++].TableName = "Trans";
			ds.Tables[i++].TableName = "OutBill";
			ds.Tables[i++].TableName = "InBill";
			ds.Tables[i++].TableName = "BillDetail";
			ds.Tables[i++].TableName = "BillItem";
			ds.Tables[i++].TableName = "SerialNum";
			ds.Tables[i++].TableName = "ItemPicture";
			ds.Tables[i++].TableName = "BillPayTerms";
			ds.Tables[i++].TableName = "BillRelation";
			ds.Tables[i++].TableName = "BillCash";
            ds.Tables[i++].TableName = "Material";
			ds.Tables[i++].TableName = "BillItemDet";
			
			return ds;
		}

		/// <summary>
		/// Runs prcTrans_Delete in its own transaction and returns true on success. On failure it
		/// rolls back and rethrows, so false is never returned.
		/// </summary>
		public static bool DeleteTrans(Guid transGUID)
		{
			BillData.OutInBillInfo outIn = new BillData.OutInBillInfo();
			SqlConnection conn = (SqlConnection)GetConnection();
			SqlCommand cmd = new SqlCommand("prcTrans_Delete", conn);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@transGUID", transGUID));
			
			SqlTransaction p_Trans = cmd.Connection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBillType);
			cmd.Transaction = p_Trans;
			try
			{
				cmd.ExecuteNonQuery();
				p_Trans.Commit();
			}
			catch (Exception ex)
			{
				string s = ex.Message;
				p_Trans.Rollback(AccDbConst.Trans.UpdateInsertBillType);
				throw ex;
			}
			return true;
		}

		/// <summary>
		/// Finds the transfer whose out or in bill is billGUID. Returns the first matching row, or
		/// null when the bill belongs to no transfer. Reads through cloudConn when one is given.
		/// </summary>
		public static DataRow GetTransOfBill(Guid billGUID, SqlConnection cloudConn = null)
		{
			DataTable transTbl = new DataTable();
			SqlConnection dbConnection = (SqlConnection)GetConnection();
			if(cloudConn != null)
			{
				dbConnection = cloudConn;
			}
			
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("", dbConnection);
			da.SelectCommand.CommandText =
@"
select * from Trans WHERE OutBillGUID = @BillGUID or InBillGUID = @BillGUID
";
			da.SelectCommand.Parameters.Clear();
			da.SelectCommand.Parameters.Add(new SqlParameter("@BillGUID", billGUID));
			da.SelectCommand.CommandType = CommandType.Text;
			da.Fill(transTbl);
			if (transTbl.Rows.Count > 0)
				return transTbl.Rows[0];
			return null;
		}

		public static bool SetTransPosted(Guid guid)
		{
			// Sets PostState to 1 outside any transaction. Returns true even when no row has that
			// GUID, since the affected row count is not checked. Errors are rethrown, and the
			// command is disposed either way.
			SqlCommand cmd = new SqlCommand("Update Trans set PostState = 1 Where GUID = @GUID", (SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.Clear();
			cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = guid;
			try
			{
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				string s = ex.Message;
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}
		}
	}
}
