/*
 * Logs one action taken on an e-invoice document, with its result and any error code, message,
 * target and details. The caller fills the properties, either one by one or through the
 * constructor, and then calls insert, which adds one row to the EInvDocAction table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public partial class EInvData : BaseClass
    {
        /// <summary>
        /// Holds one log entry; no code here reads these rows back.
        /// </summary>
        public class EInvDocAction
        {
            public Guid GUID { get; set; }
            public Guid DocGUID { get; set; }
            public Guid SubmissionGUID { get; set; }
            
            public string DocUUID { get; set; }
            public string internalId { get; set; }
            /// <summary>
            /// Date is whatever the caller supplies; the server clock is not used.
            /// </summary>
            public DateTime Date { get; set; }
            public string Action { get; set; }

            public string Result { get; set; }
            public string errCode { get; set; }
            public string errMessage { get; set; }
            public string errTarget { get; set; }
            public string errDetailes { get; set; }
            public EInvDocAction()
            {
            }


            /// <summary>
            /// Copies each argument into the property of the same name.
            /// </summary>
            public EInvDocAction(Guid GUID_, Guid DocGUID_, Guid SubmissionGUID_, string DocUUID_, string internalId_, DateTime Date_, string Action_, string Result_, string errCode_, string errMessage_, string errTarget_, string errDetailes_)
            {
                GUID = GUID_;
                DocGUID = DocGUID_;
                SubmissionGUID = SubmissionGUID_;
                DocUUID = DocUUID_;
                internalId = internalId_;
                Date = Date_;
                Action = Action_;
                Result = Result_;
                errCode = errCode_;
                errMessage = errMessage_;
                errTarget = errTarget_;
                errDetailes = errDetailes_;
            }
            /// <summary>
            /// Adds a row on every call; unlike the save methods in this class, it deletes nothing
            /// first, so calling it twice stores two entries.
            /// </summary>
            public void insert()
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.Text;

                try
                {
                    cmd.CommandText = @"
insert into EInvDocAction(
    GUID               ,
    DocGUID            ,
    SubmissionGUID     ,
    DocUUID            ,
    internalId         ,
    Date               ,
    Action             ,
    Result             ,
    errCode            ,
    errMessage         ,
    errTarget          ,
    errDetailes        
)
select
    @GUID               ,
    @DocGUID            ,
    @SubmissionGUID    ,
    @DocUUID            ,
    @internalId         ,
    @Date               ,
    @Action             ,
    @Result             ,
    @errCode            ,
    @errMessage         ,
    @errTarget          ,
    @errDetailes        
";
                    // Starts the parameter list from empty before adding one parameter per column.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@GUID", GUID));
                    cmd.Parameters.Add(new SqlParameter("@DocGUID", DocGUID));
                    cmd.Parameters.Add(new SqlParameter("@SubmissionGUID", SubmissionGUID));
                    // String properties are passed unchanged, without the DBNull or empty-string
                    // mapping used by the other classes here.
                    cmd.Parameters.Add(new SqlParameter("@DocUUID", DocUUID));
                    cmd.Parameters.Add(new SqlParameter("@internalId", internalId));
                    cmd.Parameters.Add(new SqlParameter("@Date", Date));
                    cmd.Parameters.Add(new SqlParameter("@Action", Action));
                    cmd.Parameters.Add(new SqlParameter("@Result", Result));
                    cmd.Parameters.Add(new SqlParameter("@errCode", errCode));
                    cmd.Parameters.Add(new SqlParameter("@errMessage", errMessage));
                    cmd.Parameters.Add(new SqlParameter("@errTarget", errTarget));
                    cmd.Parameters.Add(new SqlParameter("@errDetailes", errDetailes));


                    // Exceptions other than SqlException pass through without being caught.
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
