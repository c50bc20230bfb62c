/*
 * Keeps one EInvDocInfo row per document, recording its type, UUID, send date, state, internal
 * number and branch. save replaces the document's row by deleting on DocGUID and then inserting
 * the current property values. The static GetLastDocOfBranch reads back the most recently sent row
 * for a branch, so rows are compared by their stored SendDate.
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
        /// <summary>
        /// Same columns and statements as the save and GetLastDocOfBranch methods of EInvReceipt.
        /// </summary>
        public class EInvDocInfo
        {
            public Guid GUID { get; set; }
            public Guid DocGUID { get; set; }
            public Guid SubmissionGUID { get; set; }

            public string DocType { get; set; }
            public string UUID { get; set; }
            public DateTime SendDate { get; set; }
            /// <summary>
            /// DocState is an int and so is always written; an unset object stores 0.
            /// </summary>
            public int DocState { get; set; }
            public string InternalNumber { get; set; }
            public string BranchID { get; set; }

            public EInvDocInfo()
            {
            }


            /// <summary>
            /// Copies each argument into the property of the same name.
            /// </summary>
            public EInvDocInfo(Guid GUID_, Guid DocGUID_, Guid SubmissionGUID_, string DocType_, string UUID_, DateTime SendDate_, Int32 DocState_, string InternalNumber_, string BranchID_)
            {
                GUID = GUID_;
                DocGUID = DocGUID_;
                SubmissionGUID = SubmissionGUID_;
                DocType = DocType_;
                UUID = UUID_;
                SendDate = SendDate_;
                DocState = DocState_;
                InternalNumber = InternalNumber_;
                BranchID = BranchID_;
            }
            /// <summary>
            /// DocGUID is the key: any existing row for the document is deleted first, so at most
            /// one row per document comes from this method. The delete and the insert are separate
            /// statements, so a failing insert leaves the document with no row.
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
                    // Clears the delete's @DocGUID before the full insert parameter list is built.
                    cmd.Parameters.Clear();

                    
                    cmd.Parameters.Add(new SqlParameter("@GUID", GUID));
                    cmd.Parameters.Add(new SqlParameter("@DocGUID", DocGUID));
                    cmd.Parameters.Add(new SqlParameter("@SubmissionGUID", SubmissionGUID));

                    // Null strings are sent as DBNull and so are stored as NULL.
                    cmd.Parameters.Add(new SqlParameter("@DocType", (object)DocType ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@UUID", (object)UUID ?? DBNull.Value));
                    // An unset SendDate is DateTime.MinValue and is sent as it is.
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
            /// Returns the row with the latest SendDate for the branch; when no row matches, null
            /// is returned.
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
                // Returns null when the branch has no rows.
                return null;
            }
        }
    }
}
