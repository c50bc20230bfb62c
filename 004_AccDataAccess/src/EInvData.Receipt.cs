/*
 * Models one e-invoice receipt as a nested class of EInvData and holds three database calls for
 * it, each run as a single SqlCommand or SqlDataAdapter on the connection from GetConnection().
 * SetSentState marks the receipt's EInvReceipt rows as sent by UUID. The save method and
 * GetLastDocOfBranch work on the EInvDocInfo table, not EInvReceipt. save writes all of the
 * object's properties except SubmissionUUID, LongID and HashKey. The properties must be set before
 * any instance call, because each call reads them when it builds its parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DataAccess;

namespace AccDataAccess
{
    public partial class EInvData : BaseClass
    {
        public class EInvReceipt
        {
            public Guid GUID { get; set; }
            public Guid DocGUID { get; set; }
            public Guid SubmissionGUID { get; set; }
            public string SubmissionUUID { get; set; }
            public string DocType { get; set; }
            public string UUID { get; set; }
            public DateTime SendDate { get; set; }
            public Int32 DocState { get; set; }
            public string InternalNumber { get; set; }
            public string BranchID { get; set; }

            /// <summary>
            /// LongID and HashKey are not set by either constructor or read by any method here;
            /// SetSentState takes its own longId and hashKey arguments instead.
            /// </summary>
            public string LongID { get; set; }
            public string HashKey { get; set; }
            public EInvReceipt()
            {
            }


            /// <summary>
            /// Copies each argument into the property of the same name; LongID and HashKey stay
            /// null.
            /// </summary>
            public EInvReceipt(Guid GUID_, Guid DocGUID_, Guid SubmissionGUID_, string SubmissionUUID_, string DocType_, string UUID_, DateTime SendDate_, Int32 DocState_, string InternalNumber_, string BranchID_)
            {
                GUID = GUID_;
                DocGUID = DocGUID_;
                SubmissionGUID = SubmissionGUID_;
                SubmissionUUID = SubmissionUUID_;
                DocType = DocType_;
                UUID = UUID_;
                SendDate = SendDate_;
                DocState = DocState_;
                InternalNumber = InternalNumber_;
                BranchID = BranchID_;
            }
            /// <summary>
            /// Sets DocState to 1 and stamps SendDate with the database server's clock, not the
            /// client's. It matches on UUID, so every row with that UUID is updated, and a UUID
            /// that matches nothing changes nothing and raises no error. SubmissionGUID and
            /// SubmissionUUID come from the properties, so set them before calling.
            /// </summary>
            public void SetSentState(string longId, string hashKey)
            {
                SqlCommand cmd = new SqlCommand(@"
UPDATE EInvReceipt SET  
	DocState = 1,
	SubmissionGUID = @SubmissionGUID,
	SubmissionUUID = @SubmissionUUID,
	SendDate = GETDATE(),
    LongID = @LongID,
    HashKey = @HashKey
WHERE UUID = @UUID
", (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.Text;


                cmd.Parameters.Add(new SqlParameter("@UUID", UUID));
                cmd.Parameters.Add(new SqlParameter("@SubmissionGUID", SubmissionGUID));
                cmd.Parameters.Add(new SqlParameter("@SubmissionUUID", SubmissionUUID));
                // A null longId or hashKey is stored as an empty string rather than NULL.
                cmd.Parameters.Add(new SqlParameter("@LongID", longId == null ? "" : longId));                
                cmd.Parameters.Add(new SqlParameter("@HashKey", hashKey == null ? "" : hashKey));
                
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    throw e;
                }
            }
            /// <summary>
            /// Replaces the EInvDocInfo row for DocGUID by deleting and then inserting on the same
            /// command. If the insert fails after the delete has run, the document is left with no
            /// row.
            /// </summary>
            public void save()
            {
                SqlCommand cmd = new SqlCommand("delete EInvDocInfo WHERE DocGUID = @DocGUID", (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add(new SqlParameter("@DocGUID", DocGUID));

                try
                {
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = @"
insert into EInvDocInfo(
        GUID,
        DocGUID,
        SubmissionGUID,
        DocType,
        UUID,
        SendDate,
        DocState,
        InternalNumber,
        BranchID
    )
select 
    @GUID,
    @DocGUID,
    @SubmissionGUID,
    @DocType,
    @UUID,
    @SendDate,
    @DocState,
    @InternalNumber,
    @BranchID
";
                    // Drops the delete's @DocGUID so that only the parameters listed below go with
                    // the insert.
                    cmd.Parameters.Clear();


                    cmd.Parameters.Add(new SqlParameter("@GUID", GUID));
                    cmd.Parameters.Add(new SqlParameter("@DocGUID", DocGUID));
                    cmd.Parameters.Add(new SqlParameter("@SubmissionGUID", SubmissionGUID));

                    // Null strings become DBNull, so the columns get NULL here, unlike
                    // SetSentState, which stores an empty string.
                    cmd.Parameters.Add(new SqlParameter("@DocType", (object)DocType ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@UUID", (object)UUID ?? DBNull.Value));
                    // SendDate and DocState are value types and are always sent; an unset SendDate
                    // goes out as DateTime.MinValue.
                    cmd.Parameters.Add(new SqlParameter("@SendDate", SendDate));
                    cmd.Parameters.Add(new SqlParameter("@DocState", DocState));
                    cmd.Parameters.Add(new SqlParameter("@InternalNumber", (object)InternalNumber ?? DBNull.Value));

                    cmd.Parameters.Add(new SqlParameter("@BranchID", (object)BranchID ?? DBNull.Value));

                    cmd.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    throw e;
                }
            }
            /// <summary>
            /// Returns the EInvDocInfo row with the latest SendDate for the branch, or null when
            /// the branch has none. If several rows share that date, SQL Server may return any one
            /// of them.
            /// </summary>
            public static DataRow GetLastDocOfBranch(string BranchID)
            {
                DataTable dt = new DataTable("EInvDocInfo");
                SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = CommandType.Text;
                da.SelectCommand.CommandText = "select top 1 * from EInvDocInfo where BranchID = @BranchID order by SendDate DESC";
                da.SelectCommand.Parameters.Add(new SqlParameter("@BranchID", BranchID));

                try
                {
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
}
