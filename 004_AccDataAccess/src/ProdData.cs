/*
 * Stores, loads and deletes production records in the Prod table and its child tables; each record
 * links an outgoing bill and an incoming bill through OutBillGUID and InBillGUID. GetProd_Faster
 * reads one production into a DataSet with named tables. Prod_InsertFaster sends a DataSet with
 * the same table names to a stored procedure as table-valued parameters, so the names in both
 * methods must stay in step. The write methods run inside a named local transaction on the
 * GetConnection connection and roll back before rethrowing. The remaining lookups map between a
 * production and its two bill GUIDs.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using AccDataAccess;
using DataAccess;

namespace AccDataAccess
{
	public class ProdData : BaseClass
    {

        /// <summary>
        /// Saves the production header from row r through the prcProd_UpdateInsert procedure, then
        /// writes the outgoing and incoming bill datasets. It returns the GUIDs that
        /// InsertBill_ReplFaster reports for each. Row r must contain every column read below,
        /// because the DataRow indexer throws on a missing column.
        /// </summary>
        public static BillData.OutInBillInfo UpdateInsert(DataRow r,DataSet outBillDS,DataSet inBillDS)
        {
            BillData.OutInBillInfo rq = new BillData.OutInBillInfo();
            SqlConnection sqlconn = (SqlConnection)GetConnection();

            SqlCommand sqlcommand = new SqlCommand(AccDbConst.StoredProcedure.prcProd_UpdateInsert, sqlconn);
            
            sqlcommand.CommandType = CommandType.StoredProcedure;

            sqlcommand.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
            sqlcommand.Parameters.Add(new SqlParameter("@Number", r["Number"]));
            sqlcommand.Parameters.Add(new SqlParameter("@RefNum", r["RefNum"]));
            sqlcommand.Parameters.Add(new SqlParameter("@InvNum", r["InvNum"]));
            sqlcommand.Parameters.Add(new SqlParameter("@TypeGUID", r["TypeGUID"]));
            sqlcommand.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
            sqlcommand.Parameters.Add(new SqlParameter("@Date", r["Date"]));
            sqlcommand.Parameters.Add(new SqlParameter("@Printed", r["Printed"]));
            sqlcommand.Parameters.Add(new SqlParameter("@Options", r["Options"]));
            sqlcommand.Parameters.Add(new SqlParameter("@UserGUID", r["UserGUID"]));
            sqlcommand.Parameters.Add(new SqlParameter("@OutBillGUID", r["OutBillGUID"]));
            sqlcommand.Parameters.Add(new SqlParameter("@InBillGUID", r["InBillGUID"]));
            sqlcommand.Parameters.Add(new SqlParameter("@BranchGUID", r["BranchGUID"]));
            sqlcommand.Parameters.Add(new SqlParameter("@PostState", r["PostState"]));


            //Start a local transaction.
            SqlTransaction transaction = sqlconn.BeginTransaction(
                        System.Data.IsolationLevel.ReadCommitted,
                        AccDbConst.Trans.UpdateInsertBillType);

            // SqlClient refuses to run a command on a connection with a pending local transaction
            // unless the command is enlisted in it, so the transaction is attached before the
            // first ExecuteNonQuery. The same command, with the transaction attached, is then
            // passed to both InsertBill_ReplFaster calls.
            sqlcommand.Transaction = transaction;



            try
            {

                sqlcommand.ExecuteNonQuery();
                // The outgoing bill is written first, then the incoming one. A failure in either
                // call reaches the catch below, which also rolls back the header written by the
                // procedure.
                rq.outg = AccDataAccess.BillData.InsertBill_ReplFaster(outBillDS, sqlcommand);
                rq.ing = AccDataAccess.BillData.InsertBill_ReplFaster(inBillDS, sqlcommand);
                
                //Attempt to commit the transaction.
                transaction.Commit();
                
            }
            catch (Exception ex)
            {
                string resMsg = ex.Message;
                // The rollback uses the same name that was passed to BeginTransaction. rq is set
                // to null, but the exception is rethrown, so callers never receive null from this
                // method.
                transaction.Rollback(AccDbConst.Trans.UpdateInsertBillType);
                rq = null;
                throw ex;
            }

            return rq;


        }



        /// <summary>
        /// Loads one production with its lines, items and related rows into a DataSet of ten named
        /// tables. When conn is given, it replaces the default connection after GetConnection has
        /// already been called.
        /// </summary>
        public static DataSet GetProd_Faster(Guid g, SqlConnection conn = null)
        {
            DataSet ds = new DataSet();
            SqlConnection sqlconn = (SqlConnection)GetConnection();
            if (conn != null)
            {
                sqlconn = conn;
            }

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand("", sqlconn);

            // The first SELECT only assigns the two bill GUID variables and returns no result set,
            // so each of the ten SELECTs after it becomes one table in order. Adding, removing or
            // reordering a SELECT shifts the positional names assigned after Fill. The header
            // query adds store, cost center, customer account, and debit and credit account codes
            // and names for both the out side and the in side.
            da.SelectCommand.CommandText = @"
--select * from prod
--declare @ProdGUID uniqueidentifier
--set @ProdGUID = 'FC0123F9-BDBD-4B07-9913-C7E320A4F298'


declare @OutBillGUID uniqueidentifier
declare @InBillGUID uniqueidentifier

select 
	@OutBillGUID = OutBillGUID,
	@InBillGUID = InBillGUID
from prod where guid = @ProdGUID


SELECT 
    bu.*, 
    
	st_out.Code     as StoreCode_out, st_out.Name       as StoreName_Out, st_out.LatinName      as StoreLatinName_out,
    co_out.Code     as CostCode_out, co_out.Name        as CostName_Out, co_out.LatinName       as CostLatinName_out,
    ac2_out.Code    as cuCode_out, cu_out.Name          as CuName_Out, cu_out.LatinName         as CuLatinName_out,
    ac1_out.Code    as DebitAccCode_out, ac1_out.Name   as DebitAccName_Out, ac1_out.LatinName  as DebitAccLatinName_out,
    ac3_out.Code    as CreditAccCode_out, ac3_out.Name  as CreditAccName_Out, ac3_out.LatinName  as CreditAccLatinName_out,

	st_in.Code  as StoreCode_in, st_in.Name     as StoreName_In, st_in.LatinName        as StoreLatinName_in,
    co_in.Code  as CostCode_in, co_in.Name      as CostName_In, co_in.LatinName         as CostLatinName_in,
    ac2_in.Code as cuCode_in, cu_in.Name        as CuName_In, cu_in.LatinName           as CuLatinName_in,
    ac1_in.Code    as DebitAccCode_in, ac1_in.Name   as DebitAccName_in, ac1_in.LatinName  as DebitAccLatinName_in,
    ac3_in.Code as CreditAccCode_in, ac3_in.Name  as CreditAccName_in, ac3_in.LatinName  as CreditAccLatinName_in,

	u.LoginName as UserName
FROM 
    Prod as bu
    LEFT JOIN Users as u on u.GUID = bu.UserGUID

    LEFT JOIN Store as st_out on st_out.GUID = bu.OutStoreGUID
    LEFT JOIN CostCenter as co_out on co_out.GUID = bu.OutCostGUID
    LEFT JOIN Account as ac1_out on ac1_out.GUID = bu.OutDebitAccGUID
    LEFT JOIN Customer as cu_out on cu_out.GUID = bu.OutCustGUID
    LEFT JOIN Account as ac2_out on ac2_out.GUID = cu_out.AccGUID
    LEFT JOIN Account as ac3_out on ac3_out.GUID = bu.OutCreditAccGUID

    LEFT JOIN Store as st_in on st_in.GUID = bu.InStoreGUID
    LEFT JOIN CostCenter as co_in on co_in.GUID = bu.InCostGUID
    LEFT JOIN Account as ac1_in on ac1_in.GUID = bu.InDebitAccGUID
    LEFT JOIN Customer as cu_in on cu_in.GUID = bu.InCustGUID
    LEFT JOIN Account as ac2_in on ac2_in.GUID = cu_in.AccGUID
    LEFT JOIN Account as ac3_in on ac3_in.GUID = bu.InCreditAccGUID

WHERE bu.GUID = @ProdGUID


SELECT
	ac.Name AS AccName, cac.Name As ContraAccName, co.Name AS CostName, cu.Name AS CurName,
	ac.LatinName AS AccLatinName, cac.LatinName As ContraAccLatinName, co.LatinName AS CostLatinName, cu.LatinName AS CurLatinName,
	ac.Code AS AccCode, cac.Code As ContraAccCode, co.Code AS CostCode, cu.Code AS CurCode,
	d.* 
FROM 
	ProdDetail d
	INNER JOIN Account as ac on ac.GUID =  d.AccGUID
	Left Join CostCenter as co on co.GUID = d.CostGUID
	Left Join Account as cac on cac.GUID =  d.ContraAccGUID
	Left Join Currency as cu on cu.GUID =  d.CurrencyGUID
WHERE 
	d.ParentGUID = @ProdGUID

order by d.Number


SELECT
	mt.Name AS MatName, co.Name AS CostName, st.Name AS StoreName,
	mt.LatinName AS MatLatinName, co.LatinName AS CostLatinName, st.LatinName AS StoreLatinName,
	mt.Code AS MatCode, co.Code AS CostCode, st.Code AS StoreCode,
    inbi.StoreGUID as InStoreGUID, inbi.StoreCode as InStoreCode, inbi.StoreName as InStoreName,
    mt2.Code as ForMatCode, mt2.Name as ForMatName,
	d.* 
FROM 
	ProdItem d
	INNER JOIN Material as mt on mt.GUID =  d.MatGUID
    left join
    (
	    select bi.Number, bi.StoreGUID, st.Code AS StoreCode, st.Name AS StoreName from
	    ProdItem as bi 
	    inner join Prod as bu on bu.GUID = bi.ParentGUID
    	Left Join Store as st on st.GUID = bi.StoreGUID
	    where
	     bu.guid = @ProdGUID
    ) as inbi on inbi.number = d.Number

	Left Join CostCenter as co on co.GUID = d.CostGUID
	Left Join Store as st on st.GUID = d.StoreGUID
	Left Join Material as mt2 on mt2.GUID = d.ForMatGUID
WHERE d.ParentGUID = @ProdGUID
order by d.Number


SELECT
sn.*
FROM SerialNum sn
WHERE sn.BillGUID = @ProdGUID

SELECT
p.*
FROM BillItemPicture as p INNER JOIN BillItem on billItem.GUID = p.ItemGUID
WHERE BillItem.ParentGUID = @ProdGUID


SELECT
*
FROM BillPayTerms
WHERE BillGUID = @ProdGUID
order by Number


SELECT
r.*, bt.Name, b.Number AS BillNumber
FROM BillRelation as r inner join Prod as b on b.GUID = r.ParentGUID inner join ProdType as bt on bt.GUID = b.TypeGUID
WHERE r.BillGUID = @ProdGUID

            
SELECT
    r.*, acc.Name as AccName, acc.LatinName AS accLatinName, acc.Code as AccCode
FROM 
    BillCash as r inner join vwAccAndDist as acc on acc.GUID = r.AccGUID
WHERE r.ParentGUID = @ProdGUID ORDER By r.Number


SELECT 
    mt.* 
FROM 
    Material as mt 
    INNER JOIN ProdItem as bi On bi.MatGUID = mt.GUID AND bi.ParentGUID = @ProdGUID

SELECT
dt.*
FROM BillItemDet dt
WHERE dt.BillGUID = @ProdGUID
order by 
	dt.Description,
	dt.Color,
	dt.Size



";
            da.SelectCommand.Parameters.Clear();
            da.SelectCommand.Parameters.Add(new SqlParameter("@ProdGUID", g));
            da.SelectCommand.CommandType = System.Data.CommandType.Text;
            da.Fill(ds);

            // Tables are named by position. Table 0 is the Prod header. Table 4, ItemPicture,
            // holds the pictures of BillItem rows whose parent is this GUID. Table 8, Material,
            // repeats a material once for each ProdItem line that uses it.
            int idx = 0;
            ds.Tables[idx++].TableName = "Prod";
            ds.Tables[idx++].TableName = "ProdDetail";
            // Each ProdItem row also carries InStoreGUID, InStoreCode and InStoreName, taken from
            // this production's item with the same Number. It also carries the code and name of
            // its ForMatGUID material.
            ds.Tables[idx++].TableName = "ProdItem";
            ds.Tables[idx++].TableName = "SerialNum";
            ds.Tables[idx++].TableName = "ItemPicture";
            ds.Tables[idx++].TableName = "BillPayTerms";
            ds.Tables[idx++].TableName = "BillRelation";
            ds.Tables[idx++].TableName = "BillCash";
            ds.Tables[idx++].TableName = "Material";
            ds.Tables[idx++].TableName = "BillItemDet";

            return ds;
        }


        /// <summary>
        /// Deletes the Prod row with the given GUID inside a named transaction. It returns true on
        /// success, or rolls back and rethrows on failure.
        /// </summary>
        public static bool DeleteProd(Guid GUID)
        {
            BillData.OutInBillInfo rq = new BillData.OutInBillInfo();
            SqlConnection sqlconn = (SqlConnection)GetConnection();

            SqlCommand sqlcommand = new SqlCommand(@"DELETE Prod WHERE GUID = @GUID", sqlconn);
            
            sqlcommand.Parameters.Add(new SqlParameter("@GUID", GUID));


            //Start a local transaction.
            SqlTransaction transaction = sqlconn.BeginTransaction(
                        System.Data.IsolationLevel.ReadCommitted,
                        AccDbConst.Trans.UpdateInsertBillType);

            sqlcommand.Transaction = transaction;



            try
            {

                sqlcommand.ExecuteNonQuery();
                
                //Attempt to commit the transaction.
                transaction.Commit();
                
            }
            catch (Exception ex)
            {
                string resMsg = ex.Message;
                // Uses the same transaction name as UpdateInsert.
                transaction.Rollback(AccDbConst.Trans.UpdateInsertBillType);
                throw ex;
            }

            return true;
        }

	
        
        
        /// <summary>
        /// Returns the production that references the given bill as its outgoing or incoming bill,
        /// or null when none does. The query has no ORDER BY, so if several rows match, which one
        /// comes first is not defined. When cloudConn is given, it is used instead of the default
        /// connection.
        /// </summary>
        public static DataRow GetProdOfBill(Guid billGUID, SqlConnection cloudConn = null)
        {
            DataTable myTable = new DataTable();

            SqlConnection sqlconn = (SqlConnection)GetConnection();

            if (cloudConn != null)
            {
                sqlconn = cloudConn;
            }

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand("", sqlconn);
            da.SelectCommand.CommandText = @"
select * from Prod WHERE OutBillGUID = @BillGUID or InBillGUID = @BillGUID
";

            da.SelectCommand.Parameters.Clear();
            da.SelectCommand.Parameters.Add(new SqlParameter("@BillGUID", billGUID));
            da.SelectCommand.CommandType = System.Data.CommandType.Text;
            da.Fill(myTable);

            if (myTable.Rows.Count > 0)
            {
                return myTable.Rows[0];
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// Sends nine tables of ds to prcProd_InsertFaster in one call and returns the GUID of the
        /// first Prod row. The DataSet must hold tables named Prod, ProdItem, ProdDetail,
        /// SerialNum, ItemPicture, BillPayTerms, BillRelation, BillCash and BillItemDet, as
        /// GetProd_Faster produces; its Material table is not sent.
        /// </summary>
        public static Guid Prod_InsertFaster(DataSet ds)
        {
            SqlTransaction transaction;
            SqlConnection cn = (SqlConnection)GetConnection();


            //Start a local transaction.
            transaction = cn.BeginTransaction(
                IsolationLevel.ReadCommitted,
                AccDbConst.Trans.UpdateInsertBill
                );



            Guid g = Guid.Empty;

            try
            {
                SqlCommand sqlcommand = new SqlCommand("prcProd_InsertFaster", (SqlConnection)GetConnection(), transaction)
                    ;
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // A CommandTimeout of 0 removes the time limit on the procedure call.
                sqlcommand.CommandTimeout = 0;
                SqlParameter p = new SqlParameter("@ProdTbl", ds.Tables["Prod"]);
                // Structured passes the DataTable as a table-valued parameter. Its columns are
                // matched by position to the table type the procedure declares, so column order in
                // the DataSet matters.
                p.SqlDbType = SqlDbType.Structured;
                sqlcommand.Parameters.Add(p);

                p = new SqlParameter("@ProdItemTbl", ds.Tables["ProdItem"]);
                p.SqlDbType = SqlDbType.Structured;
                sqlcommand.Parameters.Add(p);

                p = new SqlParameter("@ProdDetailTbl", ds.Tables["ProdDetail"]);
                p.SqlDbType = SqlDbType.Structured;
                sqlcommand.Parameters.Add(p);

                p = new SqlParameter("@SerialNumTbl", ds.Tables["SerialNum"]);
                p.SqlDbType = SqlDbType.Structured;
                sqlcommand.Parameters.Add(p);

                p = new SqlParameter("@BillItemPictureTbl", ds.Tables["ItemPicture"]);
                p.SqlDbType = SqlDbType.Structured;
                sqlcommand.Parameters.Add(p);

                p = new SqlParameter("@BillPayTermsTbl", ds.Tables["BillPayTerms"]);
                p.SqlDbType = SqlDbType.Structured;
                sqlcommand.Parameters.Add(p);

                p = new SqlParameter("@BillRelationTbl", ds.Tables["BillRelation"]);
                p.SqlDbType = SqlDbType.Structured;
                sqlcommand.Parameters.Add(p);

                p = new SqlParameter("@BillCashTbl", ds.Tables["BillCash"]);
                p.SqlDbType = SqlDbType.Structured;
                sqlcommand.Parameters.Add(p);

                p = new SqlParameter("@BillItemDetTbl", ds.Tables["BillItemDet"]);
                p.SqlDbType = SqlDbType.Structured;
                sqlcommand.Parameters.Add(p);
                

                sqlcommand.ExecuteNonQuery();

                // The GUID is read from the caller's own first Prod row after the procedure has
                // run. That table therefore needs at least one row with a GUID; an empty table
                // throws here, and the transaction is rolled back.
                g = (Guid)ds.Tables["Prod"].Rows[0][DbConst.Fields.FldGUID];

                //Attempt to commit the transaction.
                transaction.Commit();
            }
            catch (Exception ex)
            {
                string resMsg = ex.Message;
                transaction.Rollback(AccDbConst.Trans.UpdateInsertBill);
                g = System.Guid.Empty;
                throw ex;
            }
            finally
            {
                // The transaction is disposed whether it committed or rolled back.
                transaction.Dispose();
            }

            return g;
        }


        /// <summary>
        /// Returns the two bill GUIDs of a production. When no Prod row matches, the returned
        /// object keeps its default field values. When the matching row has a NULL OutBillGUID or
        /// InBillGUID, the Guid cast throws.
        /// </summary>
        public static BillData.OutInBillInfo GetBillInfo(Guid g)
        {
            DataTable myTable = new DataTable();

            SqlConnection sqlconn = (SqlConnection)GetConnection();

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand("", sqlconn);
            da.SelectCommand.CommandText = @"
select * from Prod WHERE GUID = @GUID
";

            da.SelectCommand.Parameters.Clear();
            da.SelectCommand.Parameters.Add(new SqlParameter("@GUID", g));
            da.SelectCommand.CommandType = System.Data.CommandType.Text;
            da.Fill(myTable);

            BillData.OutInBillInfo rq = new BillData.OutInBillInfo();

            if (myTable.Rows.Count > 0)
            {
                rq.outg = (Guid)myTable.Rows[0]["OutBillGUID"];
                rq.ing = (Guid)myTable.Rows[0]["InBillGUID"];
            }

            return rq;

        }
	}
}
