/*
 * Stores and tracks e-invoice receipts in the EInvReceipt table, keyed by the bill (DocGUID) and
 * ordered by its Number column. GenerateUUIDRow inserts a pending row for a bill, linking it to
 * the newest row of the same POS serial and giving it the next internal number. SetUUID then
 * stores the UUID and JSON document for that bill. Rows whose DocState is NULL are returned by
 * GetReceiptReadyToSend; once SetReceiptState gives them a positive state, GetSentReceipt returns
 * them instead. RefreshUUIDRow recalculates the links and number of an existing row, and
 * DeleteUUIDRowsOfUUIDRowGUID removes a receipt together with its bill.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using DataAccess;

namespace AccDataAccess
{
    public partial class EInvData : BaseClass
    {
        /// <summary>
        /// Returns one table of receipts for the POS serial whose DocState is above 0; rows with a
        /// NULL state are excluded, since NULL &gt; 0 is not true. The inner join drops receipts
        /// with no matching vwExt_Bu row. The left join keeps receipts without a customer, and for
        /// these cuName is ''.
        /// </summary>
        public static DataSet GetSentReceipt(string posserial)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = @"
select bu.*, eInv.*, isnull(cu.Name, '') as cuName from 
	vwExt_Bu as bu
	inner join EInvReceipt as eInv on eInv.DocGUID = bu.buGUID
	left join customer as cu on cu.GUID = bu.buCustGUID
where 
    eInv.DocState > 0
    and
    eInv.posserial = @posserial
order by eInv.Number
";

            try
            {
                da.SelectCommand.Parameters.AddWithValue("@posserial", posserial);
                da.Fill(ds);
                return ds;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }
        /// <summary>
        /// The batch fills two tables. The first, named "Table", holds the pending rows (DocState
        /// NULL) for the POS serial in Number order. The second, named "Table1", holds the single
        /// highest-Number row with DocState 1 across all serials; that query has no posserial
        /// filter.
        /// </summary>
        public static DataSet GetReceiptReadyToSend(string posserial)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = @"
select bu.*, eInv.*, isnull(cu.Name, '') as cuName from 
	vwExt_Bu as bu
	inner join EInvReceipt as eInv on eInv.DocGUID = bu.buGUID
	left join customer as cu on cu.GUID = bu.buCustGUID
where 
    eInv.DocState is Null
    and
    eInv.posserial = @posserial
order by eInv.Number


select top 1 * from EInvReceipt
where DocState = 1
order by Number desc";

            try
            {
                da.SelectCommand.Parameters.AddWithValue("@posserial", posserial);
                da.Fill(ds);
                return ds;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Updates every row whose uuid equals the argument. A row with a NULL uuid never matches.
        /// Passing '' matches every row that RefreshUUIDRow has blanked.
        /// </summary>
        public static void SetReceiptState(string uuid, int newState)
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = @"
	UPDATE EInvReceipt Set DocState = @NewState
where 
    uuid = @uuid
";
            try
            {
                cmd.Parameters.AddWithValue("@uuid", uuid);
                cmd.Parameters.AddWithValue("@NewState", newState);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Inserts a new EInvReceipt row with a fresh GUID for the bill and returns it as read back
        /// from the table. dataSet must hold a "Bill" table whose first row has an int Number, and
        /// typeRow must hold an int BillType; any other boxed type throws InvalidCastException. The
        /// UUID column is not written here.
        /// </summary>
        public static DataRow GenerateUUIDRow(DataSet dataSet, Guid m_CurBillGUID, string newUUID, string referenceUUID, string referenceOldUUID, DataRow typeRow)
        {           

            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
         
            Guid rowGUID = Guid.NewGuid();
            
            
            try
            {
                // PreviousUUID is the UUID of the highest-Number row for this POS serial, or ''
                // when there is none. That newest row is taken as it is, so its UUID should be set
                // with SetUUID before the next row is generated. For the internal number, if the
                // branch has no rows yet the bill number is used, for example 105 gives "105".
                // Otherwise the last number is converted to int and incremented, so "41" becomes
                // 42. A value that fails to convert, such as "A7", is caught and gives 1.
                // BranchGUID comes from the bill and is NULL if no bill matches.
                cmd.CommandText = @"
------ calc PreviousUUID
declare @BranchGUID uniqueidentifier
select @BranchGUID = BranchGUID from Bill WHERE GUID = @DocGUID

Declare @PreviousUUID varchar(max)
set @PreviousUUID = ''
select TOP 1 @PreviousUUID = UUID from EInvReceipt
--where BranchGUID = @branchGUID
where posserial = @posserial
order by Number desc
------ -----------------
Declare @NewInternalNumber varchar(250)
Declare @LastInternalNumberForBranch varchar(250)
declare @LastInternalNumberForBranch_int int
select top 1 @LastInternalNumberForBranch = InternalNumber 
from EInvReceipt where BranchID = @BranchID
order by Number desc
if (@LastInternalNumberForBranch is null)
begin
	set @NewInternalNumber = @Number
end
ELSE
BEGIN
	BEGIN TRY      
		set @LastInternalNumberForBranch_int = Convert(int, @LastInternalNumberForBranch )
		if (@LastInternalNumberForBranch_int is null)set @NewInternalNumber = 1
		else
		set @NewInternalNumber = @LastInternalNumberForBranch_int + 1

	END TRY  
	BEGIN CATCH  
		set @NewInternalNumber = 1
	END CATCH;  
END
------------------------
insert into EInvReceipt(
	[GUID],
	[DocGUID],
    [InternalNumber],
	[DocType],
    --[UUID],
    [PreviousUUID],
    [ReferenceUUID],
    [ReferenceOldUUID],
    [DateTimeCreated],
    [BranchID],
	[BranchGUID],
    [posserial]
)
select
    @GUID             ,
    @DocGUID            ,
    @NewInternalNumber,		--@InternalNumber     ,
    @DocType            ,
    --@UUID               ,
    @PreviousUUID       ,
    @ReferenceUUID      ,
    @ReferenceOldUUID   ,
    getdate()           ,
    @BranchID           ,
	@BranchGUID         ,
    @posserial

";

                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@GUID", rowGUID));
                cmd.Parameters.Add(new SqlParameter("@DocGUID", m_CurBillGUID));
                // The bill number is passed as text and used only when the branch has no earlier
                // receipt.
                cmd.Parameters.Add(new SqlParameter("@Number", ((int)dataSet.Tables["Bill"].Rows[0]["Number"]).ToString()));
                // BillType 3 gives "return"; every other value gives "sale".
                string docType = "sale";
                if ((int)typeRow["BillType"] == 3) {
                    docType = "return";
                }
                cmd.Parameters.Add(new SqlParameter("@DocType", docType));
                cmd.Parameters.Add(new SqlParameter("@ReferenceUUID", referenceUUID));
                cmd.Parameters.Add(new SqlParameter("@ReferenceOldUUID", referenceOldUUID));

                cmd.Parameters.Add(new SqlParameter("@BranchID", ExtendedBaseClass.g_BranchInfo.m_BranchID));
                // posserial must be a string in the POS row; DBNull there throws
                // InvalidCastException.
                cmd.Parameters.Add(new SqlParameter("@posserial", (string)ExtendedBaseClass.g_BranchInfo.m_POSRow["posserial"]));

                cmd.ExecuteNonQuery();


                // Reads the new row back so that the caller sees values set by the database, such
                // as Number. It returns null only if the row cannot be found.
                cmd.CommandText = "SELECT * FROM EInvReceipt WHERE GUID = @GUID";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@GUID", rowGUID));
                
                
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable("EInvReceipt");
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0];
                }
            }
            catch (SqlException e)
            {
                throw e;
            }
            return null;
        }
        /// <summary>
        /// Sets the UUID and JSON on every EInvReceipt row of the bill, so a bill with more than
        /// one row gets the same UUID on all of them. It returns true whenever no exception is
        /// thrown.
        /// </summary>
        public static bool SetUUID(Guid m_CurBillGUID, string newUUID, string jsonDocAsString)
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;


            try
            {
                cmd.CommandText = @"

UPDATE EInvReceipt SET uuid = @uuid, jsonDoc = @JsonString where DocGUID = @DocGUID
";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@UUID", newUUID));
                cmd.Parameters.Add(new SqlParameter("@JsonString", jsonDocAsString));
                cmd.Parameters.Add(new SqlParameter("@DocGUID", m_CurBillGUID));
                cmd.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                throw e;
            }
            return true;
        }
        public static bool DeleteUUIDRowsOfUUIDRowGUID(Guid UUIDRowGUID)
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            
            try
            {
                cmd.CommandText = @"
------ calc PreviousUUID
declare @DocGUID uniqueidentifier
select @DocGUID = DocGUID from EInvReceipt WHERE GUID = @RowGUID

delete Bill where GUID = @DocGUID
delete EInvReceipt where guid = @RowGUID
";

                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@RowGUID", UUIDRowGUID));
                cmd.ExecuteNonQuery();
                }
            catch (SqlException e)
            {
                throw e;
            }
            return true;
        }
        /// <summary>
        /// Recalculates an existing row as GenerateUUIDRow would, but counts only rows with a
        /// smaller Number, and blanks its UUID so that a new one must be stored afterwards. For
        /// example, if the row has Number 10 and the branch's last earlier row has InternalNumber
        /// "7", the row gets 8. An unknown GUID leaves every variable NULL, so the update matches
        /// no row and the method returns null.
        /// </summary>
        public static DataRow RefreshUUIDRow(Guid RowGUID)
        {

            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;

            try
            {
                cmd.CommandText = @"

------ calc PreviousUUID

declare @posserial varchar(Max)
declare @BranchID varchar(Max)
declare @DocGUID uniqueidentifier
declare @BillNumber int
declare @RowID int


select @posserial = posserial,
@BranchID = BranchID,
@DocGUID = DocGUID,
@RowID = Number
from
EInvReceipt where GUID = @RowGUID



select @BillNumber = Number from Bill WHERE GUID = @DocGUID

Declare @PreviousUUID varchar(max)
set @PreviousUUID = ''
select TOP 1 @PreviousUUID = UUID from EInvReceipt
--where BranchGUID = @branchGUID
where posserial = @posserial
AND Number < @RowID
order by Number desc
------ -----------------
Declare @NewInternalNumber varchar(250)
Declare @LastInternalNumberForBranch varchar(250)
declare @LastInternalNumberForBranch_int int
select top 1 @LastInternalNumberForBranch = InternalNumber 
from EInvReceipt where BranchID = @BranchID
AND Number < @RowID
order by Number desc
if (@LastInternalNumberForBranch is null)
begin
	set @NewInternalNumber = @BillNumber
end
ELSE
BEGIN
	BEGIN TRY      
		set @LastInternalNumberForBranch_int = Convert(int, @LastInternalNumberForBranch )
		if (@LastInternalNumberForBranch_int is null)set @NewInternalNumber = 1
		else
		set @NewInternalNumber = @LastInternalNumberForBranch_int + 1

	END TRY  
	BEGIN CATCH  
		set @NewInternalNumber = 1
	END CATCH;  
END
------------------------
UPDATE EInvReceipt
set
    [InternalNumber] = @NewInternalNumber,
	
    [UUID] = '',
    [PreviousUUID] = @PreviousUUID
where [GUID] = @RowGUID




";

                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@RowGUID", RowGUID));
                
                cmd.ExecuteNonQuery();


                // Reads the updated row back; it returns null only when no row has this GUID.
                cmd.CommandText = "SELECT * FROM EInvReceipt WHERE GUID = @GUID";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@GUID", RowGUID));
                
                
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable("EInvReceipt");
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0];
                }
            }
            catch (SqlException e)
            {
                throw e;
            }
            return null;
        }
    }
}
