/*
 * Records one submission run: who started it, from which computer, with what command, its start
 * and end times, and how many documents were to do, accepted and rejected. Properties are filled
 * by the caller. save then replaces the EInvSubmission row with the same GUID, so calling it again
 * during a run updates that row's counts and end date.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using DataAccess;

namespace AccDataAccess
{
    public partial class EInvData : BaseClass
    {
        /// <summary>
        /// GUID is the key that save uses to replace an earlier copy of the same submission.
        /// </summary>
        public class EInvSubmission
        {
            public Guid GUID { get; set; }
            public string UUID { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public Guid UserGUID { get; set; }
            public string Computer { get; set; }
            public string Command { get; set; }
            public int ToDoDocsCount { get; set; }
            public int AcceptedDocsCount { get; set; }
            public int rejectedDocsCount { get; set; }

            public EInvSubmission()
            {
            }


            /// <summary>
            /// Copies each argument into the property of the same name.
            /// </summary>
            public EInvSubmission(Guid GUID_, string UUID_, DateTime StartDate_, DateTime EndDate_, Guid UserGUID_, string Computer_, string Command_, int ToDoDocsCount_, int AcceptedDocsCount_, int rejectedDocsCount_)
            {
                GUID = GUID_;
                UUID = UUID_;
                StartDate = StartDate_;
                EndDate = EndDate_;
                UserGUID = UserGUID_;
                Computer = Computer_;
                Command = Command_;
                ToDoDocsCount = ToDoDocsCount_;
                AcceptedDocsCount = AcceptedDocsCount_;
                this.rejectedDocsCount = rejectedDocsCount_;
            }
            /// <summary>
            /// Deletes any row with this GUID and then inserts the current values. A failing insert
            /// leaves no row for the submission.
            /// </summary>
            public void save()
            {
                SqlCommand cmd = new SqlCommand("delete EInvSubmission WHERE GUID = @GUID", (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add(new SqlParameter("@GUID", GUID));

                try
                {
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = @"
insert into EInvSubmission(
      GUID
    , uuid
    , startDate
    , EndDate
    , UserGuid
    , Computer
    , Command
    , ToDoDocsCount
    , AcceptedDocsCount
    , rejectedDocsCount
)
select 
      @GUID
    , @uuid
    , @startDate
    , @EndDate
    , @UserGuid
    , @Computer
    , @Command
    , @ToDoDocsCount
    , @AcceptedDocsCount
    , @rejectedDocsCount
";
                    // Drops the delete's @GUID before the insert's full parameter list is built.
                    cmd.Parameters.Clear();

                    cmd.Parameters.Add(new SqlParameter("@GUID", GUID));
                    // A null UUID, Computer or Command is stored as an empty string, since a null
                    // parameter value is not sent as a database NULL.
                    cmd.Parameters.Add(new SqlParameter("@uuid", UUID == null ? "" : UUID));

                    // Both dates are value types and are always sent; an unset date goes out as
                    // DateTime.MinValue.
                    cmd.Parameters.Add(new SqlParameter("@StartDate", StartDate));
                    cmd.Parameters.Add(new SqlParameter("@EndDate", EndDate));
                    cmd.Parameters.Add(new SqlParameter("@UserGUID", UserGUID));
                    cmd.Parameters.Add(new SqlParameter("@Computer", Computer == null ? "" : Computer));
                    cmd.Parameters.Add(new SqlParameter("@Command", Command == null ? "" : Command));
                    cmd.Parameters.Add(new SqlParameter("@ToDoDocsCount", ToDoDocsCount));
                    cmd.Parameters.Add(new SqlParameter("@AcceptedDocsCount", AcceptedDocsCount));

                    // The counts default to 0 when never set.
                    cmd.Parameters.Add(new SqlParameter("@rejectedDocsCount", rejectedDocsCount));


                    cmd.ExecuteNonQuery();

                }
                catch (SqlException e)
                {
                    throw e;
                }
            }
        } 
    }
}
