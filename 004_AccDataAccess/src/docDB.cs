/*
 * Runs two database operations on bills: reading how much of a material has been executed from a
 * bill, and executing a source document into a new one through the prcDoc_Execute procedure.
 * GetExecutedQtyOfMatInBill runs one batch that returns a total and a per-color breakdown. ExecDoc
 * sends header values and three table-valued item lists to the procedure inside a named
 * transaction and returns the GUID the procedure reports.
 */
using DataAccess;
using System;
using System.Data;
using System.Data.SqlClient;
using AccDataAccess;

namespace AccDataAccess
{
    public class DocDB: BaseClass
    {
        #region Static Functions

        /// <summary>
        /// The batch yields two result sets: the first holds one Qty from
        /// dbo.fnGetExecutedQty_MatBill, and the second holds per-color Qty sums of BillItemDet
        /// lines on bills that DocAction links to billGUID for this material.
        /// </summary>
        public static double GetExecutedQtyOfMatInBill(Guid MatGUID, Guid billGUID, out DataTable DetExecTbl)
        {
            DataSet dataset = new DataSet("BillType");
            SqlCommand execCommand = new SqlCommand(@"
--DECLARE @MatGUID uniqueidentifier
--DECLARE @BillGUID uniqueidentifier

--SET @MatGUID = '408E646E-5A5B-4939-BBDA-622FDCF1DDFD'
--SET @BillGUID = 'C41EB398-991B-4FB3-8CF7-2C3F05D95B43'	


select 
dbo.fnGetExecutedQty_MatBill
(
@MatGUID,
@BillGUID	
)
as Qty


/*
SELECT sum(Qty) as Qty
FROM 
    billItem as bi
    INNER JOIN Bill as b on b.GUID = bi.ParentGUID
    INNER JOIN DocAction as da on da.ObjGUID = b.GUID	
WHERE 
bi.MatGUID = @MatGUID
AND da.ParentGUID = @BillGUID
*/

/*
	Declare @Result float
	SELECT @Result = sum(Qty)
	FROM 
		billItem as bi
		INNER JOIN Bill as b on b.GUID = bi.ParentGUID
		INNER JOIN DocAction as da on da.ObjGUID = b.GUID	
	WHERE 
	bi.MatGUID = @MatGUID
	AND da.ParentGUID = @BillGUID



	DECLARE @BillNumber int
	Declare @BillCustGUID uniqueidentifier
	Declare @BillDate datetime

	select
		@BillNumber = Number,
		@BillCustGUID = CustGUID,
		@BillDate  = Date
	from 
		Bill
	WHERE
		GUID = @BillGUID

	Declare @Result2 float

	SELECT @Result2 = sum(Qty)
	FROM 
		billItem as bi
		INNER JOIN Bill as b on b.GUID = bi.ParentGUID
		LEFT JOIN DocAction as da on da.ObjGUID = b.GUID	
	WHERE 
	bi.StrFld1 = @BillNumber
	AND
	b.CustGUID = @BillCustGUID
	AND
	b.Date >= @BillDate
	AND
	bi.MatGUID = '408E646E-5A5B-4939-BBDA-622FDCF1DDFD'
	AND 
	da.ParentGUID is null

	set @result = isnull(@result, 0.00)
	set @result2 = isnull(@result2, 0.00)

	select  (@result + @result2) as  Qty
*/


SELECT color, sum(bid.Qty) as Qty
FROM 
    BillItemDet as bid
    INNER JOIN billItem as bi on bi.GUID = bid.ItemGUID
    INNER JOIN Bill as b on b.GUID = bi.ParentGUID
    INNER JOIN DocAction as da on da.ObjGUID = b.GUID	
WHERE 
bi.MatGUID = @MatGUID
AND da.ParentGUID = @BillGUID
Group by Color
                ", GetConnection() as SqlConnection);

            execCommand.CommandType = CommandType.Text;
            execCommand.Parameters.AddWithValue("@BillGUID", billGUID);
            execCommand.Parameters.AddWithValue("@MatGUID", MatGUID);

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = execCommand;
            // Fill names the first result table BillType and the second BillType1; both are
            // reached by index here.
            da.Fill(dataset, "BillType");
            DetExecTbl = dataset.Tables[1];

            // A NULL total from the function returns 0 instead of failing the cast below.
            if (dataset.Tables.Count <= 0)
                return 0;
            else if (dataset.Tables[0].Rows[0].IsNull("Qty"))
                return 0;

            // The boxed Qty is unboxed straight to double, so the column must come back as SQL
            // float.
            return (double)dataset.Tables[0].Rows[0]["Qty"];
        }



        /// <summary>
        /// Returns the GUID in the first column of the last row prcDoc_Execute returns, or
        /// Guid.Empty if it returns no rows. The three DataTables are sent as table-valued
        /// parameters, so their columns must match the procedure's table types in order.
        /// </summary>
        public static Guid ExecDoc(Guid srcGuid, Guid distTypeGuid, string srcType, long srcNum, String distType, Guid distStoreGuid, DataTable BillItemTbl, DataTable BillItemDetTbl, DataTable SerialNumTbl, DateTime date)
        {
            Guid DistGuid = Guid.Empty;


            SqlConnection cn = GetConnection() as SqlConnection;
            SqlCommand execCommand = new SqlCommand("prcDoc_Execute", cn);
            execCommand.CommandType = CommandType.StoredProcedure;
            execCommand.Parameters.AddWithValue("@SrcGuid", srcGuid);
            execCommand.Parameters.AddWithValue("@DistTypeGuid", distTypeGuid);
            execCommand.Parameters.AddWithValue("@SrcType", srcType);
            execCommand.Parameters.AddWithValue("@SrcNum", srcNum);
            execCommand.Parameters.AddWithValue("@DistType", distType);
            execCommand.Parameters.AddWithValue("@DistStoreGuid", distStoreGuid);
            execCommand.Parameters.AddWithValue("@UserGuid", GetCurrentUser());
            execCommand.Parameters.AddWithValue("@Date", date);

            SqlParameter itemTable = new SqlParameter("@BillItemTbl", BillItemTbl);
            itemTable.SqlDbType = SqlDbType.Structured;
            execCommand.Parameters.Add(itemTable);

            SqlParameter itemDetTable = new SqlParameter("@BillItemDetTbl", BillItemDetTbl);
            itemDetTable.SqlDbType = SqlDbType.Structured;
            execCommand.Parameters.Add(itemDetTable);

            SqlParameter serialTable = new SqlParameter("@SerialNumTbl", SerialNumTbl);
            serialTable.SqlDbType = SqlDbType.Structured;
            execCommand.Parameters.Add(serialTable);

            // The transaction is named with AccDbConst.Trans.UpdateInsertBill so that the rollback
            // below can refer to the same name.
            SqlTransaction sqltr = cn.BeginTransaction(IsolationLevel.ReadCommitted,
                 AccDbConst.Trans.UpdateInsertBill);
            execCommand.Transaction = sqltr;
            SqlDataReader dr = null;
            try
            {
                dr = execCommand.
                    ExecuteReader();
                while (dr.Read())
                {
                    DistGuid = dr.GetGuid(0);
                }
                // The reader is closed before Commit because a transaction cannot be committed
                // while a reader is still open on the connection.
                dr.Close();
                sqltr.Commit();
            }
            catch (Exception ex)
            {
                // On any exception the work is rolled back and the exception rethrown, so a failed
                // run never returns a value.
                sqltr.Rollback(AccDbConst.Trans.UpdateInsertBill);
                DistGuid = Guid.Empty;
                throw (ex);
            }
            finally
            {

                execCommand.Dispose();
                // Closing the reader again does no harm when the try block already closed it; this
                // covers a throw before that point.
                if (dr != null)
                    dr.Close();

            }

            return DistGuid;
        }
        #endregion

    }
}
