/*
 * Copies changes between a local SQL Server database and a publisher database over two shared
 * static connections, and records each sync phase in Repl2_Sync on both sides.
 * EstablishLocalConnection must open m_localConn first. EstablishRemoteConnection reads the
 * publisher's address from local Repl2_options rows, then loads this branch's GUID, option bits
 * and subscription mode into static fields that many later queries use as parameters. SyncArticals
 * pushes unpublished local Repl2_trans rows to the publisher, then pulls the rows pending for this
 * branch, giving each phase one sync GUID shared by both databases. The remaining methods create
 * branches and subscriptions, copy whole or subscription-filtered tables between two connections,
 * and compare row counts between the two sides.
 */
using DataAccess;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace AccDataAccess
{
    /// <summary>
    /// Every method and field declared directly in this class is static, so the connections, branch
    /// fields and progress state below are shared by the whole process. It derives from BaseClass,
    /// whose connectionString, ConnectionInfo and GetConnection are used here.
    /// </summary>
    public class ReplData : BaseClass
    {
        /// <summary>
        /// Publisher connection, created and opened by EstablishRemoteConnection and set back to
        /// null by CloseSyncConnections. Every remote read and write in the push and pull steps
        /// goes through it.
        /// </summary>
        public static SqlConnection m_publisherConn = null;
        /// <summary>
        /// Local connection, opened by EstablishLocalConnection. Option reads that name no
        /// connection, the push queries and this side's Repl2_Sync writes go through it, and
        /// EstablishRemoteConnection needs it to be open already.
        /// </summary>
        public static SqlConnection m_localConn = null;

        /// <summary>
        /// Name of the subscriber branch as read back from the publisher's Branch row.
        /// GetBranchInfoFromRemoteData sets it together with the three fields below, and until a
        /// row is found all four keep their initial values.
        /// </summary>
        public static string m_SubID = "";
        public static Guid m_SubGUID = Guid.Empty;
        public static long m_SubOptions = 0;
        /// <summary>
        /// Chooses the query in every Load...BySubscriptions method. A value of 1 selects all rows,
        /// 2 selects rows whose BranchGUID is this branch, and any other value joins through
        /// Repl2_SubType.
        /// </summary>
        public static long m_SubFullSubscription = 0;

        /// <summary>
        /// Creates the local connection on first use and opens it whenever it is not open, so
        /// repeated calls reuse one connection. The method returns true each time it finishes; a
        /// failed Open throws instead of returning false.
        /// </summary>
        public static bool EstablishLocalConnection()
        {
            if (m_localConn == null)
                m_localConn = new SqlConnection();
            if (m_localConn.State != ConnectionState.Open)
            {
                // The connection string is assigned only while the connection is not open, which
                // ADO.NET requires. The push queries skip Repl2_trans rows whose AppName is
                // 'Sync', the same application name that is set here.
                m_localConn.ConnectionString = connectionString + ";Application Name = Sync";
                m_localConn.Open();
            }
            return true;
        }

        /// <summary>
        /// Opens the publisher connection from settings stored in local Repl2_options and then
        /// loads this branch's row. It returns false, with the connection closed, when the
        /// publisher has no Branch row named by the SubID option. If the connection is already open
        /// it returns true at once and does not reload the branch fields. m_localConn must be open
        /// first, because each option read here goes through it.
        /// </summary>
        public static bool EstablishRemoteConnection()
        {
            if (m_publisherConn == null)
                m_publisherConn = new SqlConnection();
            if (m_publisherConn.State != ConnectionState.Open)
            {
                // Each setting comes from its own query, so six round trips to the local database
                // are made before the publisher is contacted. A missing option comes back as "".
                BaseClass.ConnectionInfo conABS = new ConnectionInfo();
                conABS.ServerName = GetRepl_Option_Value("PubConnServerName");
                conABS.DataBaseName = GetRepl_Option_Value("PubConnDataBaseName");
                // The stored flag maps in reverse: "1" gives Integrated = 0 and any other value
                // gives 1. SaveReplicationOptionInLocalDB writes "1" when Integrated is 0, so a
                // saved value reads back unchanged.
                conABS.Integrated = GetRepl_Option_Value("PubConnIntegrated") == "1" ? 0 : 1;
                conABS.userName = GetRepl_Option_Value("PubConnuserName");
                conABS.password = GetRepl_Option_Value("PubConnPassword");
                // SubID is used twice: as the Application Name on the publisher connection and as
                // the Branch.Name looked up once the connection is open.
                string subID = GetRepl_Option_Value("SubID");

                // The Application Name lets the publisher's sessions for this connection be told
                // apart by branch name. The string is rebuilt on every call that finds the
                // connection not open.
                m_publisherConn.ConnectionString = conABS.GetConnectionString() + ";Application Name = " + subID;
                try
                {
                    // Try Opening Connection
                    m_publisherConn.Open();

                    // Try Getting Branch Infos
                    if (!GetBranchInfoFromRemoteData(subID))
                    {
                        // After this close m_publisherConn is still set but not open, so the next
                        // call takes the open path again and rebuilds the connection string from
                        // the current options.
                        m_publisherConn.Close();
                        return false;
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            // Also reached when the connection was already open; in that case nothing above has
            // run.
            return true;
        }

        /// <summary>
        /// Closes, disposes and clears m_publisherConn. Only when that field was set does it then
        /// do the same for m_localConn, so later Establish calls create new SqlConnection objects.
        /// </summary>
        public static void CloseSyncConnections()
        {
            if (m_publisherConn == null)
                return;
            // An open connection is closed before it is disposed. Setting the field to null
            // afterwards makes the next Establish call create a new object instead of reusing a
            // disposed one.
            if (m_publisherConn.State == ConnectionState.Open)
                m_publisherConn.Close();
            if (m_publisherConn != null)
            {
                m_publisherConn.Dispose();
                m_publisherConn = null;
            }

            if (m_localConn == null)
                return;
            if (m_localConn.State == ConnectionState.Open)
                m_localConn.Close();
            if (m_localConn != null)
            {
                m_localConn.Dispose();
                m_localConn = null;
            }
        }


        #region ReplicationSupportFunctions
        /// <summary>
        /// Reads Branch rows with the given Name from the publisher and copies the first one into
        /// the m_Sub* fields. When none match it returns false and leaves those fields as they
        /// were. The casts need GUID as uniqueidentifier, Name as a string type, and Options and
        /// FullSubscription as bigint; another type, or a NULL in any of them, throws
        /// InvalidCastException.
        /// </summary>
        public static bool GetBranchInfoFromRemoteData(string branchName)
        {
            SqlDataAdapter da = new SqlDataAdapter("select * from Branch where Name = @Name", m_publisherConn);
            // The name is sent as a parameter, so any text in SubID is only compared against
            // Branch.Name.
            da.SelectCommand.Parameters.Add(new SqlParameter("@Name", branchName));
            DataTable dt = new DataTable();
            da.Fill(dt);
            // With duplicate names the first row returned is used, and the query has no ORDER BY
            // to fix which one that is.
            if (dt.Rows.Count > 0)
            {
                m_SubGUID = (Guid)dt.Rows[0]["GUID"];
                m_SubID = (string)dt.Rows[0]["Name"];
                m_SubOptions = (long)dt.Rows[0]["Options"];
                m_SubFullSubscription = (long)dt.Rows[0]["FullSubscription"];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads through m_localConn, so it throws InvalidOperationException when the local
        /// connection has not been opened.
        /// </summary>
        public static string GetRepl_Option_Value(string aName)
        {
            return GetRepl_Option_Value(aName, m_localConn);
        }
        /// <summary>
        /// Returns OptionValue from a Repl2_options row with the given name, or "" when no row
        /// matches. A null name is sent as "". GetString(0) needs a string column and throws on a
        /// stored NULL, so a NULL value surfaces as an exception and not as "".
        /// </summary>
        public static string GetRepl_Option_Value(string aName, SqlConnection cnn)
        {

            string result = "";
            SqlCommand command = new SqlCommand("", cnn);
            command.CommandType = CommandType.Text;
            // TOP 1 has no ORDER BY, so when two rows share the name, which value is returned is
            // not fixed.
            command.CommandText = "select TOP 1 [OptionValue] from Repl2_options where OptionName = @OptionName";
            command.Parameters.Add(new SqlParameter("@OptionName", aName ?? ""));

            try
            {
                SqlDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    result = reader.GetString(0);
                }

                // The reader is closed before the finally block disposes the command, on the
                // success path.
                reader.Close();
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                command.Dispose();
            }

            return result;
        }
        /// <summary>
        /// Updates every Repl2_options row with this name, or inserts one when none exists, so
        /// afterwards at least one row holds aValue. The insert has no column list and supplies
        /// newid(), the name and the value, so the table's insertable columns must be those three
        /// in that order. It returns true whenever no exception is thrown.
        /// </summary>
        public static bool SetRepl_Option_Value(string aName, string aValue, SqlConnection cnn)
        {
            SqlCommand command = new SqlCommand("", cnn);
            command.CommandType = CommandType.Text;
            // The existence test and the write run in one batch on the server, so the client needs
            // only one round trip per option.
            command.CommandText = @"if exists(select TOP 1 [OptionValue] from Repl2_options where OptionName = @OptionName) update  Repl2_options set  [OptionValue] = @OptionValue where OptionName = @OptionName else insert into Repl2_options select newid(), @OptionName, @OptionValue";
            command.Parameters.Add(new SqlParameter("@OptionName", aName));
            command.Parameters.Add(new SqlParameter("@OptionValue", aValue));

            try
            {
                SqlDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    reader.GetString(0);
                }

                reader.Close();
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                command.Dispose();
            }

            return true;
        }
        #endregion

        // push
        #region Push
        // Push
        public static DataTable GetNeedPushArtiles()
        {
            // Lists local Repl2_trans rows that are not yet published, skipping those with AppName
            // 'Sync', in Number order. The tGUID alias is the column PushArtical later uses to
            // mark the row published. SyncArticals calls this after the Material and Security
            // batch pushes have marked their rows published, so what remains is Material deletes
            // and the transactions of other object types.
            SqlDataAdapter da = new SqlDataAdapter("select t.GUID AS tGUID, * from Repl2_trans as t where t.published = 0 AND AppName <> 'Sync' ORDER By t.[Number]", m_localConn);
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns two result sets built from one table variable of pending Security transactions:
        /// the Repl2_trans rows in Number order, then each referenced Security row once (DISTINCT).
        /// SyncArticals reads them as Tables[0] and Tables[1]. The Number order matters because
        /// PushSecurityArtical takes the last row's Number as the limit for marking rows published.
        /// </summary>
        public static DataSet GetNeedPushArtiles_Security()
        {
            SqlDataAdapter da = new SqlDataAdapter(@"
Declare @T Table(transGuid uniqueidentifier, ObjGuid uniqueidentifier)

insert into @t 
select t.GUID, ObjectGUID from Repl2_trans as t 
where t.published = 0 AND AppName <> 'Sync' 
And ObjectType = 'Security'

select t.* from Repl2_trans as t inner join @t as t2 on t2.transGuid = t.GUID
ORDER By t.[Number]

select distinct s.* from Security as s inner join @t as t2 on t2.ObjGuid = s.GUID

", m_localConn);
            // Each SELECT in the batch becomes its own DataTable in the DataSet, in the order the
            // SELECTs run.
            DataSet dt = new DataSet();
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns four result sets in this order: pending Material insert and update transactions
        /// sorted by Number, the distinct Material rows they reference, those materials' MatPicture
        /// rows, and their MatDetail rows. Material deletes are left out here; they reach the
        /// publisher later through GetNeedPushArtiles and PushArtical.
        /// </summary>
        public static DataSet GetNeedPushArtiles_Material()
        {
            SqlDataAdapter da = new SqlDataAdapter(@"
Declare @T Table(transGuid uniqueidentifier, ObjGuid uniqueidentifier)

insert into @t 
select t.GUID, ObjectGUID from Repl2_trans as t 
where t.published = 0 AND AppName <> 'Sync' 
And ObjectType = 'Material'
and (ActionType = 'Update' OR ActionType = 'Insert')

select t.* from Repl2_trans as t inner join @t as t2 on t2.transGuid = t.GUID
ORDER By t.[Number]

select distinct s.* from Material as s inner join @t as t2 on t2.ObjGuid = s.GUID

select mp.* 
from 
MatPicture as mp
inner join Material as s on s.GUID = mp.MatGUID
inner join @t as t2 on t2.ObjGuid = s.GUID

select md.* 
from 
MatDetail as md
inner join Material as s on s.GUID = md.MatGUID
inner join @t as t2 on t2.ObjGuid = s.GUID

", m_localConn);
            // The caller reaches the four tables by index 0 to 3, so adding or reordering a SELECT
            // above shifts every index that SyncArticals uses.
            DataSet dt = new DataSet();
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Starts a push record in the local Repl2_Sync and returns its new GUID, which the caller
        /// reuses for the matching publisher row. The SELECT list is positional, so it must follow
        /// Repl2_Sync's column order. m_SubGUID must already be loaded, or the record is written
        /// under Guid.Empty.
        /// </summary>
        public static Guid SetStartPushSyncInLocal()
        {
            Guid syncGUID = Guid.NewGuid();
            SqlCommand cmd = new SqlCommand("INSERT INTO Repl2_Sync SELECT ", m_localConn);

            cmd.CommandText += "@GUID, @BranchGUID,";
            // The nulls fill the end date, first and last transaction, and the planned and done
            // counts. SetFirstTransToPushInLocal and SetLastTransPushedInLocal fill them in later
            // by column name.
            cmd.CommandText += "'push', GetDate(), null, null, null, null, null";
            // Stores this session's connection_id. IsOtherClientInSyncFromThisData compares it
            // against live connections to decide whether the run that wrote the newest row is
            // still connected.
            cmd.CommandText += ", (select connection_id from sys.dm_exec_connections where session_id = @@SPID)";
            cmd.Parameters.Add(new SqlParameter("@GUID", syncGUID));
            cmd.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            cmd.ExecuteNonQuery();
            return syncGUID;
        }
        /// <summary>
        /// Fills in the first transaction GUID and the planned count on a local push record. In
        /// SyncArticals' general push the record is created before the batch is read, so these
        /// values are not known when the row is inserted.
        /// </summary>
        public static bool SetFirstTransToPushInLocal(Guid syncGUID, Guid fTransGUID, int TransToDo)
        {
            SqlCommand cmd = new SqlCommand("Update Repl2_Sync Set ", m_localConn);
            cmd.CommandText += "FTransGUID = @FTransGUID, TransToDo = @TransToDo ";
            cmd.CommandText += "where GUID = @SyncGUID";

            cmd.Parameters.Add(new SqlParameter("@SyncGUID", syncGUID));
            cmd.Parameters.Add(new SqlParameter("@FTransGUID", fTransGUID));
            cmd.Parameters.Add(new SqlParameter("@TransToDo", TransToDo));
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Closes a local sync record by setting EndDate from the server clock, the last
        /// transaction GUID and the count done. A record without EndDate is what
        /// IsOtherClientInSyncFromThisData treats as a run still in progress.
        /// </summary>
        public static bool SetLastTransPushedInLocal(Guid syncGUID, Guid LTransGUID, int TransDid)
        {
            SqlCommand cmd = new SqlCommand("Update Repl2_Sync Set ", m_localConn);
            cmd.CommandText += "EndDate = GetDate() , LTransGUID = @LTransGUID, TransDid = @TransDid ";
            cmd.CommandText += "where GUID = @SyncGUID";

            cmd.Parameters.Add(new SqlParameter("@SyncGUID", syncGUID));
            cmd.Parameters.Add(new SqlParameter("@LTransGUID", LTransGUID));
            cmd.Parameters.Add(new SqlParameter("@TransDid", TransDid));
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Runs the same closing update as SetLastTransPushedInLocal on the publisher's Repl2_Sync
        /// row that carries the same GUID.
        /// </summary>
        public static bool SetLastTransPushedInRemote(Guid syncGUID, Guid LTransGUID, int TransDid)
        {
            SqlCommand cmd = new SqlCommand("Update Repl2_Sync Set ", m_publisherConn);
            cmd.CommandText += "EndDate = GetDate() , LTransGUID = @LTransGUID, TransDid = @TransDid ";
            cmd.CommandText += "where GUID = @SyncGUID";

            cmd.Parameters.Add(new SqlParameter("@SyncGUID", syncGUID));
            cmd.Parameters.Add(new SqlParameter("@LTransGUID", LTransGUID));
            cmd.Parameters.Add(new SqlParameter("@TransDid", TransDid));
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Creates the publisher's copy of a push record under the caller's sync GUID, with the
        /// subscriber branch, first transaction and count already filled in, since the batch is
        /// known by the time it is called.
        /// </summary>
        public static bool SetStartPushSyncInRemote(Guid syncGUID, Guid subGUID, Guid fTransGUID, int TransToDo)
        {
            SqlCommand cmd = new SqlCommand("INSERT INTO Repl2_Sync SELECT ", m_publisherConn);

            cmd.CommandText += "@GUID, @BranchGUID,";
            cmd.CommandText += "'push', GetDate(), null, @fTransGUID, null, @TransToDo, null";
            // The publisher row stores the literal 0x00 in the connection column instead of a live
            // connection_id.
            cmd.CommandText += ", 0x00";
            cmd.Parameters.Add(new SqlParameter("@GUID", syncGUID));
            cmd.Parameters.Add(new SqlParameter("@BranchGUID", subGUID));
            cmd.Parameters.Add(new SqlParameter("@fTransGUID", fTransGUID));
            cmd.Parameters.Add(new SqlParameter("@TransToDo", TransToDo));
            cmd.ExecuteNonQuery();

            return true;
        }
        #endregion


        #region Pull

        /// <summary>
        /// Starts a pull record on the publisher and returns its new GUID. For pulls the publisher
        /// row comes first and SetStartPullSyncInLocal copies the GUID to the local side, the
        /// reverse of the push order.
        /// </summary>
        public static Guid SetStartPullSyncInRemote()
        {
            Guid syncGUID = Guid.NewGuid();
            SqlCommand cmd = new SqlCommand(@"INSERT INTO Repl2_Sync SELECT ", m_publisherConn);

            cmd.CommandText += "@GUID, @BranchGUID,";
            cmd.CommandText += "'pull', GetDate(), null, null, null, null, null";
            cmd.CommandText += ", 0x00";
            cmd.Parameters.Add(new SqlParameter("@GUID", syncGUID));
            cmd.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            cmd.ExecuteNonQuery();
            return syncGUID;
        }
        /// <summary>
        /// Creates the local pull record under the publisher's GUID, with the first transaction and
        /// count set. It stores this session's connection_id so that
        /// IsOtherClientInSyncFromThisData can see a pull running from this database.
        /// </summary>
        public static bool SetStartPullSyncInLocal(Guid syncGUID, Guid subGUID, Guid fTransGUID, int TransToDo)
        {
            SqlCommand cmd = new SqlCommand("INSERT INTO Repl2_Sync SELECT ", m_localConn);

            cmd.CommandText += "@GUID, @BranchGUID,";
            cmd.CommandText += "'pull', GetDate(), null, @fTransGUID, null, @TransToDo, null";
            cmd.CommandText += ", (select connection_id from sys.dm_exec_connections where session_id = @@SPID)";
            cmd.Parameters.Add(new SqlParameter("@GUID", syncGUID));
            cmd.Parameters.Add(new SqlParameter("@BranchGUID", subGUID));
            cmd.Parameters.Add(new SqlParameter("@fTransGUID", fTransGUID));
            cmd.Parameters.Add(new SqlParameter("@TransToDo", TransToDo));
            cmd.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Sets the first transaction and count on the publisher's pull record once the batch is
        /// known, since SetStartPullSyncInRemote leaves both NULL.
        /// </summary>
        public static bool SetFirstTransToPullInRemote(Guid syncGUID, Guid fTransGUID, int TransToDo)
        {
            SqlCommand cmd = new SqlCommand("Update Repl2_Sync Set ", m_publisherConn);
            cmd.CommandText += "FTransGUID = @FTransGUID, TransToDo = @TransToDo ";
            cmd.CommandText += "where GUID = @SyncGUID";

            cmd.Parameters.Add(new SqlParameter("@SyncGUID", syncGUID));
            cmd.Parameters.Add(new SqlParameter("@FTransGUID", fTransGUID));
            cmd.Parameters.Add(new SqlParameter("@TransToDo", TransToDo));
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Closes the publisher's pull record with EndDate, the last transaction GUID and the count
        /// done.
        /// </summary>
        public static bool SetLastTransPulledInRemote(Guid syncGUID, Guid LTransGUID, int TransDid)
        {
            SqlCommand cmd = new SqlCommand("Update Repl2_Sync Set ", m_publisherConn);
            cmd.CommandText += "EndDate = GetDate() , LTransGUID = @LTransGUID, TransDid = @TransDid ";
            cmd.CommandText += "where GUID = @SyncGUID";

            cmd.Parameters.Add(new SqlParameter("@SyncGUID", syncGUID));
            cmd.Parameters.Add(new SqlParameter("@LTransGUID", LTransGUID));
            cmd.Parameters.Add(new SqlParameter("@TransDid", TransDid));
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Closes the local pull record that has the same GUID. SyncArticals calls it straight
        /// after the remote close, so both sides end with matching records.
        /// </summary>
        public static bool SetLastTransPulledInLocal(Guid syncGUID, Guid LTransGUID, int TransDid)
        {
            SqlCommand cmd = new SqlCommand("Update Repl2_Sync Set ", m_localConn);
            cmd.CommandText += "EndDate = GetDate() , LTransGUID = @LTransGUID, TransDid = @TransDid ";
            cmd.CommandText += "where GUID = @SyncGUID";

            cmd.Parameters.Add(new SqlParameter("@SyncGUID", syncGUID));
            cmd.Parameters.Add(new SqlParameter("@LTransGUID", LTransGUID));
            cmd.Parameters.Add(new SqlParameter("@TransDid", TransDid));
            cmd.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Runs repl2_GetNewArtilesOfBranch on the publisher for this branch and returns its rows.
        /// SyncArticals reads GUID, ObjectType, ObjectGUID and ActionType from each row and applies
        /// them one at a time through PullArtical.
        /// </summary>
        public static DataTable GetNeedPullArtiles(Guid subGUID)
        {
            SqlDataAdapter da = new SqlDataAdapter("repl2_GetNewArtilesOfBranch", m_publisherConn);
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            // A timeout of 0 lets the procedure run with no client-side time limit.
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", subGUID));

            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Builds six result sets on the publisher for this branch: Security transactions and their
        /// Security rows, then Material insert and update transactions, their distinct Material
        /// rows, MatPicture rows and MatDetail rows. A transaction qualifies when its BranchGUID
        /// differs from this branch, this branch has no Repl2_BranchTrans row for it, and its
        /// ActionDate is at or after the branch start date.
        /// </summary>
        public static DataSet GetNeedPullArtiles_SecurityAndMaterial(Guid subGUID)
        {
            SqlDataAdapter da = new SqlDataAdapter("", m_publisherConn);
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandTimeout = 0;
            // The start date comes from the Repl2_Options row named after the branch; for example,
            // a branch named North reads 'North_StartDate'. Without that row the batch uses the
            // current time, so only transactions dated from that moment pass the filter.
            da.SelectCommand.CommandText = @"
	Declare @BranchName varchar(250)
	select @BranchName = Name from Branch where guid = @BranchGUID
	DECLARE @Branch_StartDate datetime
	select @Branch_StartDate = cast(OptionValue as datetime) from [Repl2_Options] where OptionName = @BranchName + '_StartDate'
	set @Branch_StartDate = isnull(@Branch_StartDate, getdate())

    Declare @T Table(transGuid uniqueidentifier, ObjGuid uniqueidentifier)

    insert into @t 
    select t.GUID, ObjectGUID from Repl2_trans as t 
	where 
		t.BranchGUID != @BranchGUID AND 
		GUID not in (SELECT TransGUID FROM Repl2_BranchTrans WHERE BranchGUID = @BranchGUID) AND
		t.ActionDate >= @Branch_StartDate
		And ObjectType = 'Security'

    select t.* from Repl2_trans as t inner join @t as t2 on t2.transGuid = t.GUID
    ORDER By t.[Number]

    select s.* from Security as s inner join @t as t2 on t2.ObjGuid = s.GUID        
    ----------------

    Declare @T2 Table(transGuid uniqueidentifier, ObjGuid uniqueidentifier)

    insert into @t2 
    select t.GUID, ObjectGUID from Repl2_trans as t 
	where 
		t.BranchGUID != @BranchGUID AND 
		GUID not in (SELECT TransGUID FROM Repl2_BranchTrans WHERE BranchGUID = @BranchGUID) AND
		t.ActionDate >= @Branch_StartDate
    And ObjectType = 'Material'
    and (ActionType = 'Update' OR ActionType = 'Insert')

    select t.* from Repl2_trans as t inner join @T2 as t2 on t2.transGuid = t.GUID
    ORDER By t.[Number]

    select distinct s.* from Material as s inner join @T2 as t2 on t2.ObjGuid = s.GUID

select  distinct
mp.* 
from 
MatPicture as mp
inner join Material as s on s.GUID = mp.MatGUID
inner join @t2 as t2 on t2.ObjGuid = s.GUID

select distinct
md.* 
from 
MatDetail as md
inner join Material as s on s.GUID = md.MatGUID
inner join @t2 as t2 on t2.ObjGuid = s.GUID

";

            // One @BranchGUID parameter serves every statement in the batch, including the
            // branch-name lookup that builds the start-date option name.
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", subGUID));

            DataSet dt = new DataSet();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Asks the same procedure for a count only and returns TransCount from its first row, or 0
        /// when no row comes back. The cast needs TransCount as int. This call keeps the default
        /// command timeout, while GetNeedPullArtiles sets none.
        /// </summary>
        public static int GetCountNeedPullArtiles(Guid subGUID)
        {
            SqlDataAdapter da = new SqlDataAdapter("repl2_GetNewArtilesOfBranch", m_publisherConn);
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", subGUID));
            // @CountOnly = 1 is the only difference from the call in GetNeedPullArtiles.
            da.SelectCommand.Parameters.Add(new SqlParameter("@CountOnly", 1));

            DataTable dt = new DataTable();
            da.Fill(dt);
            if (dt.Rows.Count > 0)
                return (int)dt.Rows[0]["TransCount"];
            return 0;
        }
        #endregion




        #region Sync
        public enum SyncState { NoSyncSystem, EstablishConnections, ReadyToSync, InSync };
        public static SyncState g_SyncState = SyncState.NoSyncSystem;
        public static bool g_TryConnectingPub = false;
        public static bool g_TryGetLastReplReport = false;

        /// <summary>
        /// Progress record that SyncArticals updates while it runs: Func holds the phase label
        /// ("Push", "Pull" or "Finshed"), TransCount the planned rows and TransDid the rows
        /// applied.
        /// </summary>
        public class CurSyncInfo
        {
            public int TransCount = 0;
            public int TransDid = 0;
            public string Func = "";
        }
        /// <summary>
        /// SyncArticals changes this one instance in place. Within this class TransDid is only ever
        /// increased, never set back.
        /// </summary>
        public static CurSyncInfo g_CurSyncInfo = new CurSyncInfo();

        /// <summary>
        /// Runs one full sync in a fixed order: Material batch push, Security batch push,
        /// row-by-row push of the remaining transactions, then Security batch pull, Material batch
        /// pull and row-by-row pull. Each phase writes a start record on both databases under one
        /// GUID before applying rows and closes both after, so an exception mid-phase leaves them
        /// without EndDate. It returns false only when EstablishRemoteConnection returns false;
        /// database errors propagate.
        /// </summary>
        public static bool SyncArticals()
        {
            if (!EstablishRemoteConnection())
                return false;

            // push
            g_CurSyncInfo.Func = "Push";
            // By position the tables are: transactions, Material rows, MatPicture rows and
            // MatDetail rows. PushMaterialArtical receives them in that same positional order,
            // whatever the variable names say.
            DataSet dsMaterial = GetNeedPushArtiles_Material();
            DataTable dtMaterial = dsMaterial.Tables[0];
            DataTable dtMaterialDetail = dsMaterial.Tables[1];
            DataTable dtMaterialStore = dsMaterial.Tables[2];
            DataTable dtMatPicture = dsMaterial.Tables[3];
            // dtMaterial is the transaction table, so this phase runs only when at least one
            // Material insert or update is pending.
            if (dtMaterial.Rows.Count > 0)
            {
                Guid syncGUID = SetStartPushSyncInLocal();
                // TransCount is overwritten, not added to, at the start of each push phase; the
                // pull phases below add to it instead.
                g_CurSyncInfo.TransCount = dtMaterial.Rows.Count;
                Guid fTransGUID = Guid.Empty;
                Guid lTransGUID = Guid.Empty;
                if (dtMaterial.Rows.Count > 0)
                {
                    // The rows arrive sorted by Number, so the first and last rows give the first
                    // and last transaction GUIDs recorded in Repl2_Sync.
                    fTransGUID = (Guid)dtMaterial.Rows[0]["GUID"];
                    lTransGUID = (Guid)dtMaterial.Rows[dtMaterial.Rows.Count - 1]["GUID"];
                }

                // The publisher record is written before any rows are sent. PushMaterialArtical
                // opens and commits its own publisher transaction, so these Repl2_Sync writes are
                // not part of it.
                SetStartPushSyncInRemote(syncGUID, m_SubGUID, fTransGUID, dtMaterial.Rows.Count);
                SetFirstTransToPushInLocal(syncGUID, fTransGUID, dtMaterial.Rows.Count);


                // Sends the whole batch in one publisher transaction and then marks the pushed
                // transactions published locally, which keeps them out of the general push below.
                PushMaterialArtical(dtMaterial, dtMaterialDetail, dtMaterialStore, dtMatPicture);
                g_CurSyncInfo.TransDid += dtMaterial.Rows.Count;

                SetLastTransPushedInRemote(syncGUID, lTransGUID, dtMaterial.Rows.Count);
                SetLastTransPushedInLocal(syncGUID, lTransGUID, dtMaterial.Rows.Count);
            }

            // The Security push follows the same pattern with two tables: the transactions and the
            // Security rows they reference.
            DataSet dsSecurity = GetNeedPushArtiles_Security();
            DataTable dtSecurity = dsSecurity.Tables[0];
            DataTable dtSecurityDetail = dsSecurity.Tables[1];
            if (dtSecurity.Rows.Count > 0)
            {
                Guid syncGUID = SetStartPushSyncInLocal();
                g_CurSyncInfo.TransCount = dtSecurity.Rows.Count;
                Guid fTransGUID = Guid.Empty;
                Guid lTransGUID = Guid.Empty;
                // No emptiness test is needed before reading the rows, because the enclosing if
                // already requires at least one.
                fTransGUID = (Guid)dtSecurity.Rows[0]["GUID"];
                lTransGUID = (Guid)dtSecurity.Rows[dtSecurity.Rows.Count - 1]["GUID"];

                SetStartPushSyncInRemote(syncGUID, m_SubGUID, fTransGUID, dtSecurity.Rows.Count);
                SetFirstTransToPushInLocal(syncGUID, fTransGUID, dtSecurity.Rows.Count);

                PushSecurityArtical(dtSecurity, dtSecurityDetail);
                g_CurSyncInfo.TransDid += dtSecurity.Rows.Count;

                SetLastTransPushedInRemote(syncGUID, lTransGUID, dtSecurity.Rows.Count);
                SetLastTransPushedInLocal(syncGUID, lTransGUID, dtSecurity.Rows.Count);
            }

            // Unlike the batch phases, the general push records a sync run even when there are no
            // rows. In that case the first and last GUIDs stay Guid.Empty and both counts are 0.
            Guid syncGUID2 = SetStartPushSyncInLocal();

            // Read after the two batch pushes, so rows those pushes marked published are not
            // fetched again. What is left includes Material deletes and transactions of other
            // object types.
            DataTable dtTrans = GetNeedPushArtiles();
            g_CurSyncInfo.TransCount = dtTrans.Rows.Count;
            Guid fTransGUID2 = Guid.Empty;
            Guid lTransGUID2 = Guid.Empty;
            if (dtTrans.Rows.Count > 0)
            {
                fTransGUID2 = (Guid)dtTrans.Rows[0]["GUID"];
                lTransGUID2 = (Guid)dtTrans.Rows[dtTrans.Rows.Count - 1]["GUID"];
            }

            SetStartPushSyncInRemote(syncGUID2, m_SubGUID, fTransGUID2, dtTrans.Rows.Count);
            SetFirstTransToPushInLocal(syncGUID2, fTransGUID2, dtTrans.Rows.Count);


            // Rows are applied one at a time in Number order, each in its own publisher
            // transaction. An exception stops the loop, and rows already committed stay published.
            foreach (DataRow artRow in dtTrans.Rows)
            {
                PushArtical(artRow);
                // TransDid grows after each row, so a reader of g_CurSyncInfo sees progress while
                // the loop runs.
                g_CurSyncInfo.TransDid++;
            }

            // Both records are closed with the total row count, even though rows that found no
            // local record were sent as nothing.
            SetLastTransPushedInRemote(syncGUID2, lTransGUID2, dtTrans.Rows.Count);
            SetLastTransPushedInLocal(syncGUID2, lTransGUID2, dtTrans.Rows.Count);

            #region pull
            // The pull starts with the six result sets for Security and Material, at indexes 0 to
            // 5 in the order the publisher batch selects them.
            DataSet ds = GetNeedPullArtiles_SecurityAndMaterial(m_SubGUID);
            DataTable dtSecTrans = ds.Tables[0];
            DataTable dtSec = ds.Tables[1];
            DataTable dtMatTrans = ds.Tables[2];
            DataTable dtMat = ds.Tables[3];
            DataTable dtMatPicr = ds.Tables[4];
            DataTable dtMatDet = ds.Tables[5];
            if (dtSecTrans.Rows.Count > 0)
            {
                // Each pull phase opens its own publisher record with a fresh GUID, and the local
                // record copies that GUID.
                Guid syncGUID = SetStartPullSyncInRemote();
                g_CurSyncInfo.Func = "Pull";
                // Pull phases add to TransCount, so after a sync it holds the last push phase's
                // count plus all pulled rows.
                g_CurSyncInfo.TransCount += dtSecTrans.Rows.Count;
                Guid fTransGUID = Guid.Empty;
                Guid lTransGUID = Guid.Empty;
                fTransGUID = (Guid)dtSecTrans.Rows[0]["GUID"];
                lTransGUID = (Guid)dtSecTrans.Rows[dtSecTrans.Rows.Count - 1]["GUID"];

                SetFirstTransToPullInRemote(syncGUID, fTransGUID, dtSecTrans.Rows.Count);
                SetStartPullSyncInLocal(syncGUID, m_SubGUID, fTransGUID, dtSecTrans.Rows.Count);

                // Applies the batch in one local transaction, then records each Security
                // transaction up to the batch's last Number in the publisher's Repl2_BranchTrans.
                // Those transactions then drop out of the pending selection in
                // GetNeedPullArtiles_SecurityAndMaterial.
                PullSecurityArtical(dtSecTrans, dtSec);
                g_CurSyncInfo.TransDid += dtSecTrans.Rows.Count;

                // Func reads "Finshed" between phases as well as at the end, because each batch
                // phase sets it before closing its records.
                g_CurSyncInfo.Func = "Finshed";
                SetLastTransPulledInRemote(syncGUID, lTransGUID, dtSecTrans.Rows.Count);
                SetLastTransPulledInLocal(syncGUID, lTransGUID, dtSecTrans.Rows.Count);
            }

            if (dtMatTrans.Rows.Count > 0)
            {
                Guid syncGUID = SetStartPullSyncInRemote();
                g_CurSyncInfo.Func = "Pull";
                g_CurSyncInfo.TransCount += dtMatTrans.Rows.Count;
                Guid fTransGUID = Guid.Empty;
                Guid lTransGUID = Guid.Empty;
                fTransGUID = (Guid)dtMatTrans.Rows[0]["GUID"];
                lTransGUID = (Guid)dtMatTrans.Rows[dtMatTrans.Rows.Count - 1]["GUID"];

                SetFirstTransToPullInRemote(syncGUID, fTransGUID, dtMatTrans.Rows.Count);
                SetStartPullSyncInLocal(syncGUID, m_SubGUID, fTransGUID, dtMatTrans.Rows.Count);

                // Material pictures and details travel with their materials in the same local
                // transaction, so the batch is applied together or rolled back together.
                PullMaterialArtical(dtMatTrans, dtMat, dtMatPicr, dtMatDet);
                g_CurSyncInfo.TransDid += dtMatTrans.Rows.Count;

                g_CurSyncInfo.Func = "Finshed";
                SetLastTransPulledInRemote(syncGUID, lTransGUID, dtMatTrans.Rows.Count);
                SetLastTransPulledInLocal(syncGUID, lTransGUID, dtMatTrans.Rows.Count);
            }

            // Like the general push, the general pull always opens and closes a pair of records,
            // even when the procedure returns no rows.
            Guid syncGUID2P = SetStartPullSyncInRemote();
            g_CurSyncInfo.Func = "Pull";
            DataTable dt = GetNeedPullArtiles(m_SubGUID);
            g_CurSyncInfo.TransCount += dt.Rows.Count;
            Guid fTransGUID2P = Guid.Empty;
            Guid lTransGUID2P = Guid.Empty;
            if (dt.Rows.Count > 0)
            {
                fTransGUID2P = (Guid)dt.Rows[0]["GUID"];
                lTransGUID2P = (Guid)dt.Rows[dt.Rows.Count - 1]["GUID"];
            }

            SetFirstTransToPullInRemote(syncGUID2P, fTransGUID2P, dt.Rows.Count);
            SetStartPullSyncInLocal(syncGUID2P, m_SubGUID, fTransGUID2P, dt.Rows.Count);

            // Each row commits its own local transaction and is then recorded on the publisher, so
            // an exception part-way leaves the earlier rows applied and recorded.
            foreach (DataRow artRow in dt.Rows)
            {
                PullArtical(artRow);
                g_CurSyncInfo.TransDid++;
            }

            g_CurSyncInfo.Func = "Finshed";
            SetLastTransPulledInRemote(syncGUID2P, lTransGUID2P, dt.Rows.Count);
            SetLastTransPulledInLocal(syncGUID2P, lTransGUID2P, dt.Rows.Count);
            #endregion pull

            // Reaching this point means every phase finished without an exception.
            return true;
        }
        #endregion Sync

        #region CheckSum
        /// <summary>
        /// Result of the last CheckSum call: true when the publisher's returned State was non-zero.
        /// </summary>
        public static bool g_LastCheckSumState = false;
        /// <summary>
        /// Counts sixteen local tables and sends the counts to the publisher's Repl2_CheckSumCount
        /// procedure. It then stores the returned row in local Repl2_CheckSum and keeps that row's
        /// State in g_LastCheckSumState. The return value says only whether the publisher
        /// connection could be set up; the comparison result is in g_LastCheckSumState.
        /// </summary>
        public static bool CheckSum()
        {
            if (!EstablishRemoteConnection())
                return false;
            // The local counts are read first and passed as parameters, so the publisher compares
            // them in a single call.
            DataRow rowRemoteCounts = SetCheckSumInRemote(GetLocalCheckSumCounts(), m_SubGUID);
            SaveCheckSumInLocal(rowRemoteCounts, m_SubGUID);
            // State must come back as int. For example, State 0 sets false and any other value
            // sets true.
            g_LastCheckSumState = (int)rowRemoteCounts["State"] != 0 ? true : false;
            return true;
        }

        /// <summary>
        /// Passes each br* count from the local row to Repl2_CheckSumCount as a parameter and
        /// returns the first row of the result; if no row comes back, Rows[0] throws. The column
        /// names read from localCounts must match the aliases that GetLocalCheckSumCounts produces.
        /// </summary>
        static DataRow SetCheckSumInRemote(DataRow localCounts, Guid subGUID)
        {
            SqlDataAdapter da = new SqlDataAdapter("Repl2_CheckSumCount", m_publisherConn);
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            // Timeout 0 removes the client time limit for the server-side comparison.
            da.SelectCommand.CommandTimeout = 0;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", subGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brBill", localCounts["brBill"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brBillItem", localCounts["brBillItem"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brBond", localCounts["brBond"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brTrans", localCounts["brTrans"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brEntry", localCounts["brEntry"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brEntryDetail", localCounts["brEntryDetail"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brMatGroup", localCounts["brMatGroup"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brAccGroup", localCounts["brAccGroup"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brMaterial", localCounts["brMaterial"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brAccount", localCounts["brAccount"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brStore", localCounts["brStore"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brCostCenter", localCounts["brCostCenter"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brBillType", localCounts["brBillType"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brEntryType", localCounts["brEntryType"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brTransType", localCounts["brTransType"]));
            da.SelectCommand.Parameters.Add(new SqlParameter("@brProdType", localCounts["brProdType"]));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt.Rows[0];
        }
        /// <summary>
        /// Inserts a checksum result row into local Repl2_CheckSum. CheckSum passes the row
        /// returned by SetCheckSumInRemote here, so that row must carry GUID, BranchGUID, State,
        /// Notes and every sr* and br* column. Date comes from the client clock, and the positional
        /// SELECT must match the table's column order.
        /// </summary>
        static bool SaveCheckSumInLocal(DataRow localCounts, Guid subGUID)
        {
            SqlCommand cmdL = new SqlCommand(@"

	insert into Repl2_CheckSum
	select
		@GUID,
		@BranchGUID,	
		@Date,
		@State,
		@srBill,
		@srBillItem,
		@srBond,
		@srTrans,
		@srEntry,
		@srEntryDetail,
		@srMatGroup,
		@srAccGroup,
		@srMaterial,
		@srAccount,
		@srStore,
		@srCostCenter,
		@srBillType,
		@srEntryType,
		@srTransType,
		@srProdType,


		@brBill,
		@brBillItem,
		@brBond,
		@brTrans,
		@brEntry,
		@brEntryDetail,
		@brMatGroup,
		@brAccGroup,
		@brMaterial,
		@brAccount,
		@brStore,
		@brCostCenter,
		@brBillType,
		@brEntryType,
		@brTransType,
		@brProdType,
		@Notes

", m_localConn)
            {
                CommandType = CommandType.Text,
                CommandTimeout = 0,
                Parameters =
                {
                    new SqlParameter("@GUID", localCounts["GUID"]),
                    new SqlParameter("@BranchGUID", localCounts["BranchGUID"]),
                    new SqlParameter("@Date", DateTime.Now),
                    new SqlParameter("@State", localCounts["State"]),

                    new SqlParameter("@srBill", localCounts["srBill"]),
                    new SqlParameter("@srBillItem", localCounts["srBillItem"]),
                    new SqlParameter("@srBond", localCounts["srBond"]),
                    new SqlParameter("@srTrans", localCounts["srTrans"]),
                    new SqlParameter("@srEntry", localCounts["srEntry"]),
                    new SqlParameter("@srEntryDetail", localCounts["srEntryDetail"]),
                    new SqlParameter("@srMatGroup", localCounts["srMatGroup"]),
                    new SqlParameter("@srAccGroup", localCounts["srAccGroup"]),
                    new SqlParameter("@srMaterial", localCounts["srMaterial"]),
                    new SqlParameter("@srAccount", localCounts["srAccount"]),
                    new SqlParameter("@srStore", localCounts["srStore"]),
                    new SqlParameter("@srCostCenter", localCounts["srCostCenter"]),
                    new SqlParameter("@srBillType", localCounts["srBillType"]),
                    new SqlParameter("@srEntryType", localCounts["srEntryType"]),
                    new SqlParameter("@srTransType", localCounts["srTransType"]),
                    new SqlParameter("@srProdType", localCounts["srProdType"]),

                    new SqlParameter("@brBill", localCounts["brBill"]),
                    new SqlParameter("@brBillItem", localCounts["brBillItem"]),
                    new SqlParameter("@brBond", localCounts["brBond"]),
                    new SqlParameter("@brTrans", localCounts["brTrans"]),
                    new SqlParameter("@brEntry", localCounts["brEntry"]),
                    new SqlParameter("@brEntryDetail", localCounts["brEntryDetail"]),
                    new SqlParameter("@brMatGroup", localCounts["brMatGroup"]),
                    new SqlParameter("@brAccGroup", localCounts["brAccGroup"]),
                    new SqlParameter("@brMaterial", localCounts["brMaterial"]),
                    new SqlParameter("@brAccount", localCounts["brAccount"]),
                    new SqlParameter("@brStore", localCounts["brStore"]),
                    new SqlParameter("@brCostCenter", localCounts["brCostCenter"]),
                    new SqlParameter("@brBillType", localCounts["brBillType"]),
                    new SqlParameter("@brEntryType", localCounts["brEntryType"]),
                    new SqlParameter("@brTransType", localCounts["brTransType"]),
                    new SqlParameter("@brProdType", localCounts["brProdType"]),
                    new SqlParameter("@Notes", localCounts["Notes"])
                }
            };
            // Timeout 0 and a single statement mean one round trip for the whole row.
            cmdL.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Counts rows in sixteen local tables in one batch and returns them as a single row. Its
        /// columns carry the br prefix that SetCheckSumInRemote reads.
        /// </summary>
        static DataRow GetLocalCheckSumCounts()
        {
            SqlDataAdapter da = new SqlDataAdapter("", m_localConn)
            {
                SelectCommand = { CommandType = CommandType.Text, CommandTimeout = 0 }
            };

            // The BillItem and EntryDetail counts use LEFT JOINs, so items without a parent bill
            // or entry are still counted.
            string sql = @"
	declare @Bill int
	declare @BillItem int
	declare @Bond int
	declare @Trans int
	declare @Entry int
	declare @EntryDetail int
	declare @MatGroup int
	declare @AccGroup int
	declare @Material int
	declare @Account int
	declare @Store int
	declare @CostCenter int
	declare @BillType int
	declare @EntryType int
	declare @TransType int
	declare @ProdType int

	select @Bill		= count(*) from Bill
	select @BillItem	= count(*) from BillItem as bi LEFT join Bill as bu on bu.GUID = bi.ParentGUID
	select @Bond		= count(*) from Bond
	select @Trans		= count(*) from Trans
	select @Entry		= count(*) from Entry
	select @EntryDetail = count(*) from EntryDetail as ed LEFT join Entry as e on e.GUID = ed.ParentGUID

	select @MatGroup	 = count(*) from MatGroup	
	select @AccGroup	 = count(*) from AccGroup	
	select @Material	 = count(*) from Material	
	select @Account		= count(*) from Account	
	select @Store		 = count(*) from Store		
	select @CostCenter	= count(*) from CostCenter
	select @BillType	 = count(*) from BillType	
	select @EntryType	= count(*) from EntryType 
	select @TransType	= count(*) from TransType 
	select @ProdType	 = count(*) from ProdType	


select 
	@Bill			as brBill		,
	@BillItem		as brBillItem	,
	@Bond			as brBond		,
	@Trans			as brTrans		,
	@Entry			as brEntry		,
	@EntryDetail	as brEntryDetail, 
					
	@MatGroup		as brMatGroup	,
	@AccGroup		as brAccGroup	,
	@Material		as brMaterial	,
	@Account		as brAccount	,	
	@Store			as brStore		,
	@CostCenter		as brCostCenter	,
	@BillType		as brBillType	,
	@EntryType		as brEntryType	,
	@TransType		as brTransType	,
	@ProdType		as brProdType	
";
            da.SelectCommand.CommandText = sql;
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt.Rows[0];
        }
        static void CompareLocalWithRemote(Guid subGUID)
        {
            SqlDataAdapter daR = new SqlDataAdapter("", m_publisherConn);
            daR.SelectCommand.CommandType = CommandType.Text;
            daR.SelectCommand.CommandTimeout = 0;
            string sql = @"
--declare @BranchGUID uniqueidentifier
--set @BranchGUID = '34AEA6EE-B61F-47E3-911F-09C577D64908'

declare @Subscription int

select @Subscription = FullSubscription from branch where guid = @BranchGUID

declare @BillCount int
declare @BondCount int
declare @EntryCount int
declare @BillItemCount int
declare @EntryDetailCount int
declare @BillTotal float
declare @EntryTotalDebit float

if (@Subscription = 1) -- Full
begin

	select @BillCount =  count(*) from bill
	select @BondCount =  count(*) from bond
	select @EntryCount =  count(*) from entry
	select @BillItemCount =  count(*) from BillItem
	select @EntryDetailCount =  count(*) from EntryDetail
	select @BillTotal =  Sum(Total) from Bill
	select @EntryTotalDebit =  Sum(Debit) from Entryend
else
begin
	select @BillCount =  isnull(count(*), 0) from bill where BranchGUID = @BranchGUID
	select @BondCount =  isnull(count(*), 0) from bond where BranchGUID = @BranchGUID
	select @EntryCount =  isnull(count(*), 0) from entry where BranchGUID = @BranchGUID
	select @BillItemCount =  isnull(count(*), 0) from vwExt_Bi as bi where buBranchGUID = @BranchGUID
	select @EntryDetailCount =  isnull(count(*), 0) from vwExt_Ed as ed where enBranchGUID = @BranchGUID
	select @BillTotal =  isnull(Sum(Total), 0.00) from Bill where BranchGUID = @BranchGUID
	select @EntryTotalDebit =  isnull(Sum(Debit), 0.00) from Entry where BranchGUID = @BranchGUID

end

select
	@BillCount			BillCount			,
	@BondCount 			BondCount 			,
	@EntryCount			EntryCount			,
	@BillItemCount		BillItemCount		,
	@EntryDetailCount	EntryDetailCount	,
	@BillTotal			BillTotal			,
	@EntryTotalDebit	EntryTotalDebit	

";
            daR.SelectCommand.CommandText = sql;
            daR.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", subGUID));
            DataSet dtRemote = new DataSet();
            daR.Fill(dtRemote);

            SqlDataAdapter daL = new SqlDataAdapter("", m_localConn);
            daL.SelectCommand.CommandType = CommandType.Text;
            daL.SelectCommand.CommandTimeout = 0;
            daL.SelectCommand.CommandText = sql;
            daL.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", subGUID));
            DataSet dtLocal = new DataSet();
            daR.Fill(dtLocal);
        }
        #endregion CheckSum

        #region PullPushSupport
        /// <summary>
        /// Applies one publisher transaction row to the local database inside a local transaction,
        /// then records it for this branch in the publisher's Repl2_BranchTrans. Insert copies the
        /// publisher's record and its detail rows, Update rewrites the record and replaces its
        /// details, and Delete removes the record by GUID. An Insert or Update whose record is gone
        /// from the publisher changes nothing locally but is still recorded. ObjectType is used as
        /// the table name on both sides.
        /// </summary>
        public static bool PullArtical(DataRow artRow)
        {
            // Detail links come from local Repl2_DetailTable and are read before the transaction
            // starts. Each row names a detail table and the column that links it to the parent
            // GUID.
            DataTable dtDetail = GetDetailedTableOfTable((string)artRow["ObjectType"]);

            SqlTransaction trans = m_localConn.BeginTransaction();
            SqlCommand remoteCmd = new SqlCommand("", m_publisherConn);
            // Only local work joins the transaction. Remote reads and the Repl2_BranchTrans insert
            // run outside it on the publisher connection.
            SqlCommand localCmd = new SqlCommand("", m_localConn, trans);
            try
            {
                if ((string)artRow["ActionType"] == "Insert")
                {
                    string ObjectType = (string)artRow["ObjectType"];
                    Guid ObjectGUID = (Guid)artRow["ObjectGUID"];

                    // The record is read from the publisher at apply time, so it reflects the
                    // publisher's current values and not those at the moment the transaction was
                    // logged.
                    DataRow rec = GetRecDataRow(ObjectType, ObjectGUID, m_publisherConn);
                    if (rec != null)
                    {
                        // The INSERT has no column list, so the local table must have the same
                        // insertable columns, in the same order, as SELECT * returns from the
                        // publisher. For example, columns GUID, Code and Name give INSERT INTO T
                        // SELECT @GUID,@Code,@Name.
                        string insertText = "INSERT INTO " + ObjectType + " SELECT ";
                        foreach (DataColumn col in rec.Table.Columns)
                        {
                            insertText += "@" + col.ColumnName + ",";
                        }
                        // Removes the trailing comma left by the loop.
                        insertText = insertText.TrimEnd(',');
                        localCmd.CommandText = insertText;
                        localCmd.Parameters.Clear();
                        foreach (DataColumn col in rec.Table.Columns)
                        {
                            // Columns with these names are sent as SqlDbType.Image. Every other
                            // parameter gets its type from the value assigned on the line after it
                            // is created.
                            if (col.ColumnName == "InternalImage" || col.ColumnName == "Image" ||
                                col.ColumnName == "ReportHeaderImage" || col.ColumnName == "PageHeaderImage" ||
                                col.ColumnName == "ReportfooterImage" || col.ColumnName == "PageFooterImage")
                            {
                                SqlParameter pA = new SqlParameter("@" + col.ColumnName, SqlDbType.Image);
                                pA.Value = rec[col.ColumnName];
                                localCmd.Parameters.Add(pA);
                            }
                            else
                            {
                                SqlParameter pA = new SqlParameter("@" + col.ColumnName, col.DataType);
                                pA.Value = rec[col.ColumnName];
                                localCmd.Parameters.Add(pA);
                            }
                        }
                        localCmd.ExecuteNonQuery();

                        // Each detail table's rows are copied after the parent row. Duplicate-key
                        // errors on single detail rows are caught inside
                        // Pull_Insert_DetailOfArtical.
                        foreach (DataRow detail in dtDetail.Rows)
                        {
                            Pull_Insert_DetailOfArtical(artRow, (string)detail["ParentTable"], (string)detail["DetailTable"], (string)detail["LinkField"], localCmd);
                        }
                    }
                }
                if ((string)artRow["ActionType"] == "Update")
                {
                    string ObjectType = (string)artRow["ObjectType"];
                    Guid ObjectGUID = (Guid)artRow["ObjectGUID"];
                    DataRow rec = GetRecDataRow(ObjectType, ObjectGUID, m_publisherConn);
                    if (rec != null)
                    {
                        string updateText = "Update " + ObjectType + " set ";
                        foreach (DataColumn col in rec.Table.Columns)
                        {
                            // Every column, GUID included, is set from the publisher record. The
                            // brackets let column names that are reserved words still parse.
                            updateText += "[" + col.ColumnName + "] = @" + col.ColumnName + ",";
                        }
                        updateText = updateText.TrimEnd(',');
                        // The row to update is found by the transaction's ObjectGUID, passed as
                        // its own parameter apart from the column values.
                        updateText += " WHERE GUID = @OjectGUID";
                        localCmd.CommandText = updateText;
                        localCmd.Parameters.Clear();
                        foreach (DataColumn col in rec.Table.Columns)
                        {
                            if (col.ColumnName == "InternalImage" || col.ColumnName == "Image" ||
                                col.ColumnName == "ReportHeaderImage" || col.ColumnName == "PageHeaderImage" ||
                                col.ColumnName == "ReportfooterImage" || col.ColumnName == "PageFooterImage")
                            {
                                SqlParameter pA = new SqlParameter("@" + col.ColumnName, SqlDbType.Image);
                                pA.Value = rec[col.ColumnName];
                                localCmd.Parameters.Add(pA);
                            }
                            else
                            {
                                SqlParameter pA = new SqlParameter("@" + col.ColumnName, col.DataType);
                                pA.Value = rec[col.ColumnName];
                                localCmd.Parameters.Add(pA);
                            }
                        }
                        localCmd.Parameters.Add(new SqlParameter("@OjectGUID", ObjectGUID));
                        localCmd.ExecuteNonQuery();

                        foreach (DataRow detail in dtDetail.Rows)
                        {
                            // Detail rows are replaced as a whole: Pull_Update_DetailOfArtical
                            // deletes the local rows linked to the object and inserts the
                            // publisher's current ones, inside the same local transaction.
                            Pull_Update_DetailOfArtical(artRow, (string)detail["ParentTable"], (string)detail["DetailTable"], (string)detail["LinkField"], localCmd);
                        }
                    }
                }
                if ((string)artRow["ActionType"] == "Delete")
                {
                    string ObjectType = (string)artRow["ObjectType"];
                    Guid ObjectGUID = (Guid)artRow["ObjectGUID"];

                    // Only the parent row is deleted here; the detail tables listed in
                    // Repl2_DetailTable are not touched by this branch.
                    string sql = "DELETE " + ObjectType + " WHERE GUID = @OjectGUID";
                    localCmd.CommandText = sql;
                    localCmd.Parameters.Clear();
                    localCmd.Parameters.Add(new SqlParameter("@OjectGUID", ObjectGUID));
                    localCmd.ExecuteNonQuery();
                }


                // If the commit succeeds but the publisher insert that follows fails, the local
                // change stays and this branch has no Repl2_BranchTrans row for the transaction.
                trans.Commit();

                // The remote command has no transaction. This row is written on the server only
                // after the local changes have committed.
                remoteCmd.CommandText = @"INSERT INTO Repl2_BranchTrans select newid(), @BranchGUID, @TransGUID, GetDate()";
                remoteCmd.Parameters.Clear();
                remoteCmd.Parameters.Add(new SqlParameter("@BranchGuid", m_SubGUID));
                remoteCmd.Parameters.Add(new SqlParameter("@TransGuid", artRow["GUID"]));
                remoteCmd.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                // A duplicate-key error, or one that names this index, means the row already
                // exists locally. The transaction is recorded for this branch on the server and the local
                // transaction is committed anyway, so the pull moves past it.
                if (sqlEx.Message.Contains("IX_Readers_CardNum_Datetime") || sqlEx.Message.Contains("Cannot insert duplicate key"))
                {
                    remoteCmd.CommandText = @"INSERT INTO Repl2_BranchTrans select newid(), @BranchGUID, @TransGUID, GetDate()";
                    remoteCmd.Parameters.Clear();
                    remoteCmd.Parameters.Add(new SqlParameter("@BranchGuid", m_SubGUID));
                    remoteCmd.Parameters.Add(new SqlParameter("@TransGuid", artRow["GUID"]));
                    remoteCmd.ExecuteNonQuery();
                    trans.Commit();
                }
                else
                {
                    // Rollback is attempted only while the transaction still has a connection;
                    // after a commit or a server-side rollback, Connection is null.
                    if (trans.Connection != null)
                        trans.Rollback();
                    throw sqlEx;
                }
            }

            return true;
        }
        /// <summary>
        /// Applies a whole Security batch locally through Repl2_PushSecArt, passing the
        /// transactions and Security rows as table-valued parameters in one local transaction.
        /// After the commit it marks, on the publisher, each still-pending Security transaction for
        /// this branch up to the batch's last Number as received. An empty SecTransTbl makes the
        /// row index -1 and throws; SyncArticals calls this only when rows exist.
        /// </summary>
        public static bool PullSecurityArtical(DataTable SecTransTbl, DataTable SecTbl)
        {
            SqlTransaction trans = m_localConn.BeginTransaction();
            SqlCommand remoteCmd = new SqlCommand("", m_publisherConn);
            SqlCommand localCmd = new SqlCommand("", m_localConn, trans);
            try
            {
                localCmd.CommandType = CommandType.StoredProcedure;
                localCmd.CommandText = "Repl2_PushSecArt";
                // Structured parameters need each DataTable's columns to match the procedure's
                // table type by position and type. The tables come straight from the publisher's
                // SELECT t.* and s.*.
                SqlParameter secTrs = new SqlParameter("@Repl2_TransTbl", SecTransTbl);
                secTrs.SqlDbType = SqlDbType.Structured;
                localCmd.Parameters.Add(secTrs);
                SqlParameter sec = new SqlParameter("@SecurityTbl", SecTbl);
                sec.SqlDbType = SqlDbType.Structured;
                localCmd.Parameters.Add(sec);
                localCmd.CommandTimeout = 0;
                localCmd.ExecuteNonQuery();

                // The local commit comes before any publisher write, so a failure in the remote
                // step leaves the batch applied locally with no Repl2_BranchTrans rows.
                trans.Commit();

                // Repeats the pending-Security selection from
                // GetNeedPullArtiles_SecurityAndMaterial, limited by @LastTransNumber, and inserts
                // a Repl2_BranchTrans row for each match. The limit keeps out transactions that
                // became pending after the batch was read; for example, with a batch ending at
                // Number 120, a new Security transaction numbered 125 stays pending.
                remoteCmd.CommandText = @"
    
	Declare @BranchName varchar(250)
	select @BranchName = Name from Branch where guid = @BranchGUID
	DECLARE @Branch_StartDate datetime
	select @Branch_StartDate = cast(OptionValue as datetime) from [Repl2_Options] where OptionName = @BranchName + '_StartDate'
	set @Branch_StartDate = isnull(@Branch_StartDate, getdate())

    Declare @T Table(transGuid uniqueidentifier, ObjGuid uniqueidentifier)

    insert into @t 
    select t.GUID, ObjectGUID from Repl2_trans as t 
	where 
		t.BranchGUID != @BranchGUID AND 
		GUID not in (SELECT TransGUID FROM Repl2_BranchTrans WHERE BranchGUID = @BranchGUID) AND
		t.ActionDate >= @Branch_StartDate
		And ObjectType = 'Security'
    AND Number <= @LastTransNumber


INSERT INTO Repl2_BranchTrans 
select newid(), @BranchGUID, transGuid, GetDate() FROM @T


";
                remoteCmd.Parameters.Clear();
                // The rows are in Number order, so the last row holds the highest Number; the cast
                // requires an int column.
                int lastTransNumber = (int)SecTransTbl.Rows[SecTransTbl.Rows.Count - 1]["Number"];
                remoteCmd.Parameters.Add(new SqlParameter("@LastTransNumber", lastTransNumber));
                remoteCmd.Parameters.Add(new SqlParameter("@BranchGuid", m_SubGUID));
                remoteCmd.CommandTimeout = 0;
                remoteCmd.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                if (trans.Connection != null)
                    trans.Rollback();
                throw sqlEx;
            }

            return true;
        }
        /// <summary>
        /// Material version of PullSecurityArtical. Repl2_PushMaterial receives the transactions,
        /// materials, pictures and details as table-valued parameters in one local transaction.
        /// Afterwards the pending Material insert and update transactions up to the last Number are
        /// recorded in the publisher's Repl2_BranchTrans. PushMaterialArtical calls the same
        /// procedure name on the publisher, while here it runs on the local database.
        /// </summary>
        public static bool PullMaterialArtical(DataTable MatTransTbl, DataTable MatTbl, DataTable MatPict, DataTable MatDet)
        {
            SqlTransaction trans = m_localConn.BeginTransaction();
            SqlCommand remoteCmd = new SqlCommand("", m_publisherConn);
            SqlCommand localCmd = new SqlCommand("", m_localConn, trans);
            try
            {
                localCmd.CommandType = CommandType.StoredProcedure;
                localCmd.CommandText = "Repl2_PushMaterial";
                SqlParameter matTrs = new SqlParameter("@Repl2_TransTbl", MatTransTbl);
                matTrs.SqlDbType = SqlDbType.Structured;
                localCmd.Parameters.Add(matTrs);
                SqlParameter mat = new SqlParameter("@MaterialTbl", MatTbl);
                mat.SqlDbType = SqlDbType.Structured;
                localCmd.Parameters.Add(mat);
                SqlParameter matP = new SqlParameter("@MatPictureTbl", MatPict);
                matP.SqlDbType = SqlDbType.Structured;
                localCmd.Parameters.Add(matP);
                SqlParameter matD = new SqlParameter("@MatDetailTbl", MatDet);
                matD.SqlDbType = SqlDbType.Structured;
                localCmd.Parameters.Add(matD);
                localCmd.CommandTimeout = 0;
                localCmd.ExecuteNonQuery();

                // The commit comes first, so a failure in the remote record step leaves the
                // materials applied locally and their transactions still pending.
                trans.Commit();

                remoteCmd.CommandText = @"
    Declare @BranchName varchar(250)
	select @BranchName = Name from Branch where guid = @BranchGUID
	DECLARE @Branch_StartDate datetime
	select @Branch_StartDate = cast(OptionValue as datetime) from [Repl2_Options] where OptionName = @BranchName + '_StartDate'
	set @Branch_StartDate = isnull(@Branch_StartDate, getdate())

    Declare @T2 Table(transGuid uniqueidentifier, ObjGuid uniqueidentifier)

    insert into @t2 
    select t.GUID, ObjectGUID from Repl2_trans as t 
	where 
		t.BranchGUID != @BranchGUID AND 
		GUID not in (SELECT TransGUID FROM Repl2_BranchTrans WHERE BranchGUID = @BranchGUID) AND
		t.ActionDate >= @Branch_StartDate
    And ObjectType = 'Material'
    and (ActionType = 'Update' OR ActionType = 'Insert')
    AND Number <= @LastTransNumber


    INSERT INTO Repl2_BranchTrans 
    select newid(), @BranchGUID, transGuid, GetDate() FROM @T2


";
                remoteCmd.Parameters.Clear();
                // Same limit as the Security version: only transactions numbered up to the last
                // pulled one are recorded, so later ones stay pending.
                int lastTransNumber = (int)MatTransTbl.Rows[MatTransTbl.Rows.Count - 1]["Number"];
                remoteCmd.Parameters.Add(new SqlParameter("@LastTransNumber", lastTransNumber));
                remoteCmd.Parameters.Add(new SqlParameter("@BranchGuid", m_SubGUID));
                remoteCmd.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                if (trans.Connection != null)
                    trans.Rollback();
                throw sqlEx;
            }

            return true;
        }
        /// <summary>
        /// Loads a bill through BillData.GetBill_ReplFaster on the local command's connection. When
        /// the returned set has a table named Bill with rows, it writes the bill through the remote
        /// command, which carries PushArtical's publisher transaction. It returns true even when
        /// nothing is sent.
        /// </summary>
        public static bool SendBillFaster(DataRow artRow, SqlCommand RemoCmd, SqlCommand locCmd)
        {
            DataSet dsBills = BillData.GetBill_ReplFaster((Guid)artRow["ObjectGUID"], locCmd.Connection);

            // The table is looked up by the name "Bill", so a result set without that name skips
            // the send only after passing the count check.
            if (dsBills != null && dsBills.Tables.Count > 0 && dsBills.Tables["Bill"].Rows.Count > 0)
            {
                BillData.InsertBill_ReplFaster(dsBills, RemoCmd);
            }

            return true;
        }
        /// <summary>
        /// Counterpart of PullArtical for one local transaction row. Changes are applied to the
        /// publisher inside a publisher transaction, and the local Repl2_trans row is marked
        /// published only after that commit. Bill inserts and updates go through SendBillFaster;
        /// every other insert, update and delete builds SQL from the local record, as PullArtical
        /// does.
        /// </summary>
        public static bool PushArtical(DataRow artRow)
        {
            DataTable dtDetail = GetDetailedTableOfTable((string)artRow["ObjectType"]);

            // Publisher work joins the transaction; local reads and the published update run on
            // m_localConn outside it.
            SqlTransaction trans = m_publisherConn.BeginTransaction();
            SqlCommand remoteCmd = new SqlCommand("", m_publisherConn, trans);
            SqlCommand localCmd = new SqlCommand("", m_localConn);
            try
            {
                // Bill deletes do not match this test, so they go to the generic Delete branch
                // below.
                if ((string)artRow["ObjectType"] == "Bill" &&
                    ((string)artRow["ActionType"] == "Insert" || (string)artRow["ActionType"] == "Update"))
                {
                    SendBillFaster(artRow, remoteCmd, localCmd);
                }
                else
                {
                    if ((string)artRow["ActionType"] == "Insert")
                    {
                        string ObjectType = (string)artRow["ObjectType"];
                        Guid ObjectGUID = (Guid)artRow["ObjectGUID"];

                        // Reads the current local record. When the object has since been deleted
                        // locally, rec is null, nothing is sent, and the row is still marked
                        // published after the commit.
                        DataRow rec = GetRecDataRow(ObjectType, ObjectGUID, m_localConn);
                        if (rec != null)
                        {
                            // Same positional INSERT as in PullArtical, so the publisher table's
                            // insertable columns must line up with the local SELECT * order.
                            string insertText = "INSERT INTO " + ObjectType + " SELECT ";
                            foreach (DataColumn col in rec.Table.Columns)
                            {
                                insertText += "@" + col.ColumnName + ",";
                            }
                            insertText = insertText.TrimEnd(',');
                            remoteCmd.CommandText = insertText;
                            remoteCmd.Parameters.Clear();
                            foreach (DataColumn col in rec.Table.Columns)
                            {
                                if (col.ColumnName == "InternalImage" || col.ColumnName == "Image" ||
                                    col.ColumnName == "ReportHeaderImage" || col.ColumnName == "PageHeaderImage" ||
                                    col.ColumnName == "ReportfooterImage" || col.ColumnName == "PageFooterImage")
                                {
                                    SqlParameter pA = new SqlParameter("@" + col.ColumnName, SqlDbType.Image);
                                    pA.Value = rec[col.ColumnName];
                                    remoteCmd.Parameters.Add(pA);
                                }
                                else
                                {
                                    SqlParameter pA = new SqlParameter("@" + col.ColumnName, col.DataType);
                                    pA.Value = rec[col.ColumnName];
                                    remoteCmd.Parameters.Add(pA);
                                }
                            }
                            remoteCmd.ExecuteNonQuery();

                            foreach (DataRow detail in dtDetail.Rows)
                            {
                                // Detail rows that already exist on the publisher raise
                                // duplicate-key errors, which Push_Insert_DetailOfArtical catches,
                                // so the remaining detail rows still go through.
                                Push_Insert_DetailOfArtical(artRow, (string)detail["ParentTable"], (string)detail["DetailTable"], (string)detail["LinkField"], remoteCmd);
                            }
                        }
                    }
                    if ((string)artRow["ActionType"] == "Update")
                    {
                        string ObjectType = (string)artRow["ObjectType"];
                        Guid ObjectGUID = (Guid)artRow["ObjectGUID"];
                        DataRow rec = GetRecDataRow(ObjectType, ObjectGUID, m_localConn);
                        if (rec != null)
                        {
                            string updateText = "Update " + ObjectType + " set ";
                            foreach (DataColumn col in rec.Table.Columns)
                            {
                                updateText += "[" + col.ColumnName + "] = @" + col.ColumnName + ",";
                            }
                            updateText = updateText.TrimEnd(',');
                            updateText += " WHERE GUID = @OjectGUID";
                            remoteCmd.CommandText = updateText;
                            remoteCmd.Parameters.Clear();
                            foreach (DataColumn col in rec.Table.Columns)
                            {
                                if (col.ColumnName == "InternalImage" || col.ColumnName == "Image" ||
                                    col.ColumnName == "ReportHeaderImage" || col.ColumnName == "PageHeaderImage" ||
                                    col.ColumnName == "ReportfooterImage" || col.ColumnName == "PageFooterImage")
                                {
                                    SqlParameter pA = new SqlParameter("@" + col.ColumnName, SqlDbType.Image);
                                    pA.Value = rec[col.ColumnName];
                                    remoteCmd.Parameters.Add(pA);
                                }
                                else
                                {
                                    SqlParameter pA = new SqlParameter("@" + col.ColumnName, col.DataType);
                                    pA.Value = rec[col.ColumnName];
                                    remoteCmd.Parameters.Add(pA);
                                }
                            }
                            remoteCmd.Parameters.Add(new SqlParameter("@OjectGUID", ObjectGUID));
                            // The update is matched by the transaction's ObjectGUID, while every
                            // column, including GUID, is set from the local record.
                            remoteCmd.ExecuteNonQuery();

                            foreach (DataRow detail in dtDetail.Rows)
                            {
                                // Replaces the publisher's detail rows for this object inside the
                                // same publisher transaction, so a failure there also rolls back
                                // the parent update.
                                Push_Update_DetailOfArtical(artRow, (string)detail["ParentTable"], (string)detail["DetailTable"], (string)detail["LinkField"], remoteCmd);
                            }
                        }
                    }
                    if ((string)artRow["ActionType"] == "Delete")
                    {
                        string ObjectType = (string)artRow["ObjectType"];
                        Guid ObjectGUID = (Guid)artRow["ObjectGUID"];

                        // Deletes only the parent row on the publisher; linked detail rows are not
                        // deleted here.
                        string sql = "DELETE " + ObjectType + " WHERE GUID = @OjectGUID";
                        remoteCmd.CommandText = sql;
                        remoteCmd.Parameters.Clear();
                        remoteCmd.Parameters.Add(new SqlParameter("@OjectGUID", ObjectGUID));
                        remoteCmd.ExecuteNonQuery();
                    }
                }


                // If the commit succeeds but the published update fails, the change stays on the
                // publisher and the row stays unpublished, so GetNeedPushArtiles returns it again
                // on the next run.
                trans.Commit();

                // This update runs on the local connection outside trans, only after the remote
                // commit has succeeded.
                localCmd.CommandText = @"update Repl2_trans set published = 1 where guid = @Guid";
                // tGUID is the alias added by GetNeedPushArtiles, so rows passed here must come
                // from that query.
                localCmd.Parameters.Add(new SqlParameter("@Guid", artRow["tGUID"]));
                localCmd.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                // A duplicate key on the publisher, or an error that names this index, is treated
                // as the change already being there. The local row is marked published and the
                // publisher transaction is committed, so the loop moves on to the next row.
                if (sqlEx.Message.Contains("IX_Readers_CardNum_Datetime") || sqlEx.Message.Contains("Cannot insert duplicate key"))
                {
                    localCmd.CommandText = "update Repl2_trans set published = 1 where guid = @TransGuid";
                    localCmd.Parameters.Add(new SqlParameter("@TransGuid", artRow["tGUID"]));
                    localCmd.ExecuteNonQuery();
                    trans.Commit();
                }
                else
                {
                    // Any other SQL error undoes the publisher work for this row and propagates,
                    // which stops SyncArticals' push loop.
                    if (trans.Connection != null)
                        trans.Rollback();
                    throw sqlEx;
                }
            }

            return true;
        }
        /// <summary>
        /// Sends a whole Security batch to the publisher's Repl2_PushSecArt procedure as two
        /// table-valued parameters inside a publisher transaction. It then marks as published every
        /// local unpublished Security transaction without AppName 'Sync' whose Number is at most
        /// the batch's last Number. If the local update fails after the commit, the batch stays
        /// applied on the publisher but unpublished locally.
        /// </summary>
        public static bool PushSecurityArtical(DataTable artTbl, DataTable SecTbl)
        {
            SqlTransaction trans = m_publisherConn.BeginTransaction();
            SqlCommand remoteCmd = new SqlCommand("", m_publisherConn, trans);
            SqlCommand localCmd = new SqlCommand("", m_localConn);
            remoteCmd.CommandTimeout = 0;
            try
            {
                remoteCmd.CommandType = CommandType.StoredProcedure;
                remoteCmd.CommandText = "Repl2_PushSecArt";
                SqlParameter artP = new SqlParameter("@Repl2_TransTbl", artTbl);
                artP.SqlDbType = SqlDbType.Structured;
                remoteCmd.Parameters.Add(artP);
                SqlParameter sec = new SqlParameter("@SecurityTbl", SecTbl);
                sec.SqlDbType = SqlDbType.Structured;
                remoteCmd.Parameters.Add(sec);

                // The procedure receives the whole batch at once, so the publisher applies every
                // Security change in a single call.
                remoteCmd.ExecuteNonQuery();

                trans.Commit();

                // The Number limit keeps out Security changes queued after the batch was read. For
                // example, with a batch ending at 57, a change numbered 60 stays unpublished for
                // the next run.
                localCmd.CommandText = @"
    
    Declare @T Table(transGuid uniqueidentifier, ObjGuid uniqueidentifier)

    insert into @t 
    select t.GUID, ObjectGUID from Repl2_trans as t 
    where t.published = 0 AND AppName <> 'Sync' 
    And ObjectType = 'Security'
    AND Number <= @LastTransNumber


    update tr set published = 1
    From
    Repl2_trans as tr
    INNER JOIN @T as t on t.TransGUID = tr.GUID

";
                localCmd.Parameters.Clear();
                // The table is sorted by Number, so its last row gives the limit; the cast needs
                // an int column, and an empty table would make the index -1.
                int lastTransNumber = (int)artTbl.Rows[artTbl.Rows.Count - 1]["Number"];
                localCmd.Parameters.Add(new SqlParameter("@LastTransNumber", lastTransNumber));
                localCmd.ExecuteNonQuery();
            }
            catch (SqlException)
            {
                // After the commit the transaction's Connection is null, so a failure in the local
                // update skips the rollback and only rethrows.
                if (trans.Connection != null)
                    trans.Rollback();
                throw;
            }
            return true;
        }
        /// <summary>
        /// Material version of PushSecurityArtical. Repl2_PushMaterial receives the transaction,
        /// Material, MatPicture and MatDetail tables in one publisher transaction, and afterwards
        /// the local Material insert and update transactions up to the batch's last Number are
        /// marked published. The parameter named SecTbl carries the Material rows. Material deletes
        /// are not marked here and are sent through PushArtical.
        /// </summary>
        public static bool PushMaterialArtical(DataTable artTbl, DataTable SecTbl, DataTable MatPicureTbl, DataTable MatDetailTbl)
        {
            SqlTransaction trans = m_publisherConn.BeginTransaction();
            SqlCommand remoteCmd = new SqlCommand("", m_publisherConn, trans);
            SqlCommand localCmd = new SqlCommand("", m_localConn);
            try
            {
                remoteCmd.CommandType = CommandType.StoredProcedure;
                remoteCmd.CommandText = "Repl2_PushMaterial";
                SqlParameter artP = new SqlParameter("@Repl2_TransTbl", artTbl);
                artP.SqlDbType = SqlDbType.Structured;
                remoteCmd.Parameters.Add(artP);
                SqlParameter sec = new SqlParameter("@MaterialTbl", SecTbl);
                sec.SqlDbType = SqlDbType.Structured;
                remoteCmd.Parameters.Add(sec);
                SqlParameter MatPic = new SqlParameter("@MatPictureTbl", MatPicureTbl);
                MatPic.SqlDbType = SqlDbType.Structured;
                remoteCmd.Parameters.Add(MatPic);
                SqlParameter matDet = new SqlParameter("@MatDetailTbl", MatDetailTbl);
                matDet.SqlDbType = SqlDbType.Structured;
                remoteCmd.Parameters.Add(matDet);

                // Uses the default command timeout, unlike PushSecurityArtical, which sets it to
                // 0.
                remoteCmd.ExecuteNonQuery();

                trans.Commit();

                // The action filter matches GetNeedPushArtiles_Material, so only the kinds of rows
                // sent in the batch are marked published.
                localCmd.CommandText = @"
    
    Declare @T2 Table(transGuid uniqueidentifier, ObjGuid uniqueidentifier)

    insert into @t2 
    select t.GUID, ObjectGUID from Repl2_trans as t 
    where t.published = 0 AND AppName <> 'Sync' 
    And ObjectType = 'Material'
    and (ActionType = 'Update' OR ActionType = 'Insert')
    AND Number <= @LastTransNumber


    update tr set published = 1
    From
    Repl2_trans as tr
    INNER JOIN @T2 as t2 on t2.TransGUID = tr.GUID

";
                localCmd.Parameters.Clear();
                int lastTransNumber = (int)artTbl.Rows[artTbl.Rows.Count - 1]["Number"];
                localCmd.Parameters.Add(new SqlParameter("@LastTransNumber", lastTransNumber));
                localCmd.ExecuteNonQuery();
            }
            catch (SqlException)
            {
                if (trans.Connection != null)
                    trans.Rollback();
                throw;
            }
            return true;
        }

        /// <summary>
        /// Returns the local Repl2_DetailTable rows whose ParentTable equals the given name;
        /// callers read ParentTable, DetailTable and LinkField from each. A null name is sent as
        /// "", and an empty result means the object has no detail tables to copy.
        /// </summary>
        public static DataTable GetDetailedTableOfTable(string parentTable)
        {
            SqlDataAdapter da = new SqlDataAdapter(@"select * from Repl2_DetailTable WHERE ParentTable = @ParentTable", m_localConn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@ParentTable", parentTable ?? ""));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Selects the row with the given GUID from the named table over the given connection and
        /// returns it, or null when none exists. The returned row keeps its DataTable, whose
        /// columns the insert and update builders walk to generate SQL. The table name goes into
        /// the SQL text as given.
        /// </summary>
        public static DataRow GetRecDataRow(string TableName, Guid g, SqlConnection conn)
        {
            DataSet ds = new DataSet(TableName);
            SqlCommand cmd = new SqlCommand("SELECT * FROM " + TableName + " WHERE GUID = @GUID", conn);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Add(new SqlParameter("@GUID", g));
            SqlDataAdapter da_1 = new SqlDataAdapter();
            da_1.SelectCommand = cmd;
            da_1.Fill(ds, TableName);
            // The first row is returned; a table with several rows sharing a GUID gives whichever
            // the server returns first.
            if (ds.Tables.Count <= 0)
                return null;
            if (ds.Tables[0].Rows.Count <= 0)
                return null;
            return ds.Tables[0].Rows[0];
        }
        /// <summary>
        /// Copies each local detail row whose link column equals the object's GUID to the publisher
        /// through the caller's command, so the inserts join the caller's transaction.
        /// Duplicate-key errors are skipped row by row; any other SQL error is rethrown.
        /// </summary>
        public static void Push_Insert_DetailOfArtical(DataRow artRow, string TableMaster, string TableDetail, string FieldParent, SqlCommand remoteCmd)
        {
            DataTable detailRec = GetRowsOfParentGUID((Guid)artRow["ObjectGUID"], FieldParent, TableDetail, m_localConn);
            // One command object is reused: its text and parameters are rebuilt for every detail
            // row.
            foreach (DataRow rec in detailRec.Rows)
            {
                string insertText = "INSERT INTO " + TableDetail + " SELECT ";
                foreach (DataColumn col in rec.Table.Columns)
                {
                    insertText += "@" + col.ColumnName + ",";
                }
                insertText = insertText.TrimEnd(',');
                remoteCmd.CommandText = insertText;
                remoteCmd.Parameters.Clear();
                foreach (DataColumn col in rec.Table.Columns)
                {
                    if (col.ColumnName == "InternalImage" || col.ColumnName == "Image" ||
                        col.ColumnName == "ReportHeaderImage" || col.ColumnName == "PageHeaderImage" ||
                        col.ColumnName == "ReportfooterImage" || col.ColumnName == "PageFooterImage")
                    {
                        SqlParameter pA = new SqlParameter("@" + col.ColumnName, SqlDbType.Image);
                        pA.Value = rec[col.ColumnName];
                        remoteCmd.Parameters.Add(pA);
                    }
                    else
                    {
                        SqlParameter pA = new SqlParameter("@" + col.ColumnName, col.DataType);
                        pA.Value = rec[col.ColumnName];
                        remoteCmd.Parameters.Add(pA);
                    }
                }

                try
                {
                    remoteCmd.ExecuteNonQuery();
                }
                catch (SqlException sqlEx)
                {
                    // Only a duplicate key is skipped, so a detail row already on the publisher
                    // keeps its existing values.
                    if (!sqlEx.Message.Contains("Cannot insert duplicate key"))
                        throw sqlEx;
                }
            }
        }
        /// <summary>
        /// Replaces the publisher's detail rows for an object: it deletes every row linked to the
        /// object's GUID, then inserts the local ones. Errors are not caught here, so a failing
        /// insert aborts the caller's update. With no local detail rows, the publisher ends up with
        /// none for that object.
        /// </summary>
        public static void Push_Update_DetailOfArtical(DataRow artRow, string TableMaster, string TableDetail, string FieldParent, SqlCommand remoteCmd)
        {
            Guid ObjGUID = (Guid)artRow["ObjectGUID"];
            // The delete runs first, inside the caller's transaction, so a later failure and
            // rollback restores the deleted rows.
            remoteCmd.CommandText = "DELETE " + TableDetail + " WHERE " + FieldParent + " = @OjectGUID";
            remoteCmd.Parameters.Clear();
            remoteCmd.Parameters.Add(new SqlParameter("@OjectGUID", ObjGUID));
            remoteCmd.ExecuteNonQuery();
            DataTable detailRec = GetRowsOfParentGUID(ObjGUID, FieldParent, TableDetail, m_localConn);
            foreach (DataRow rec in detailRec.Rows)
            {
                string insertText = "INSERT INTO " + TableDetail + " SELECT ";
                foreach (DataColumn col in rec.Table.Columns)
                {
                    insertText += "@" + col.ColumnName + ",";
                }
                insertText = insertText.TrimEnd(',');
                remoteCmd.CommandText = insertText;
                remoteCmd.Parameters.Clear();
                foreach (DataColumn col in rec.Table.Columns)
                {
                    if (col.ColumnName == "InternalImage" || col.ColumnName == "Image" ||
                        col.ColumnName == "ReportHeaderImage" || col.ColumnName == "PageHeaderImage" ||
                        col.ColumnName == "ReportfooterImage" || col.ColumnName == "PageFooterImage")
                    {
                        SqlParameter pA = new SqlParameter("@" + col.ColumnName, SqlDbType.Image);
                        pA.Value = rec[col.ColumnName];
                        remoteCmd.Parameters.Add(pA);
                    }
                    else
                    {
                        SqlParameter pA = new SqlParameter("@" + col.ColumnName, col.DataType);
                        pA.Value = rec[col.ColumnName];
                        remoteCmd.Parameters.Add(pA);
                    }
                }

                remoteCmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Returns every row of the detail table whose link column equals ParentGUID. Table and
        /// column names go into the SQL text as given; only the GUID is a parameter.
        /// </summary>
        public static DataTable GetRowsOfParentGUID(Guid ParentGUID, string ParentField, string DetailTable, SqlConnection conn)
        {
            SqlDataAdapter da = new SqlDataAdapter("select * from " + DetailTable + " WHERE " + ParentField + " = @ParentGUID", conn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@ParentGUID", ParentGUID));

            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Publisher-to-local version of Push_Insert_DetailOfArtical. It reads detail rows from the
        /// publisher and inserts them through the local command inside PullArtical's local
        /// transaction, skipping duplicate keys row by row.
        /// </summary>
        public static void Pull_Insert_DetailOfArtical(DataRow artRow, string TableMaster, string TableDetail, string FieldParent, SqlCommand localCmd)
        {
            DataTable detailRec = GetRowsOfParentGUID((Guid)artRow["ObjectGUID"], FieldParent, TableDetail, m_publisherConn);
            foreach (DataRow rec in detailRec.Rows)
            {
                string insertText = "INSERT INTO " + TableDetail + " SELECT ";
                foreach (DataColumn col in rec.Table.Columns)
                {
                    insertText += "@" + col.ColumnName + ",";
                }
                insertText = insertText.TrimEnd(',');
                localCmd.CommandText = insertText;
                localCmd.Parameters.Clear();
                foreach (DataColumn col in rec.Table.Columns)
                {
                    if (col.ColumnName == "InternalImage" || col.ColumnName == "Image" ||
                        col.ColumnName == "ReportHeaderImage" || col.ColumnName == "PageHeaderImage" ||
                        col.ColumnName == "ReportfooterImage" || col.ColumnName == "PageFooterImage")
                    {
                        SqlParameter pA = new SqlParameter("@" + col.ColumnName, SqlDbType.Image);
                        pA.Value = rec[col.ColumnName];
                        localCmd.Parameters.Add(pA);
                    }
                    else
                    {
                        SqlParameter pA = new SqlParameter("@" + col.ColumnName, col.DataType);
                        pA.Value = rec[col.ColumnName];
                        localCmd.Parameters.Add(pA);
                    }
                }

                try
                {
                    localCmd.ExecuteNonQuery();
                }
                catch (SqlException sqlEx)
                {
                    if (!sqlEx.Message.Contains("Cannot insert duplicate key"))
                        throw sqlEx;
                }
            }
        }
        /// <summary>
        /// Publisher-to-local version of Push_Update_DetailOfArtical. It deletes the object's local
        /// detail rows within PullArtical's transaction and reinserts the publisher's rows, with no
        /// error handling of its own.
        /// </summary>
        public static void Pull_Update_DetailOfArtical(DataRow artRow, string TableMaster, string TableDetail, string FieldParent, SqlCommand localCmd)
        {
            Guid ObjGUID = (Guid)artRow["ObjectGUID"];
            localCmd.CommandText = "DELETE " + TableDetail + " WHERE " + FieldParent + " = @OjectGUID";
            localCmd.Parameters.Clear();
            localCmd.Parameters.Add(new SqlParameter("@OjectGUID", ObjGUID));
            localCmd.ExecuteNonQuery();
            DataTable detailRec = GetRowsOfParentGUID(ObjGUID, FieldParent, TableDetail, m_publisherConn);
            foreach (DataRow rec in detailRec.Rows)
            {
                string insertText = "INSERT INTO " + TableDetail + " SELECT ";
                foreach (DataColumn col in rec.Table.Columns)
                {
                    insertText += "@" + col.ColumnName + ",";
                }
                insertText = insertText.TrimEnd(',');
                localCmd.CommandText = insertText;
                localCmd.Parameters.Clear();
                foreach (DataColumn col in rec.Table.Columns)
                {
                    if (col.ColumnName == "InternalImage" || col.ColumnName == "Image" ||
                        col.ColumnName == "ReportHeaderImage" || col.ColumnName == "PageHeaderImage" ||
                        col.ColumnName == "ReportfooterImage" || col.ColumnName == "PageFooterImage")
                    {
                        SqlParameter pA = new SqlParameter("@" + col.ColumnName, SqlDbType.Image);
                        pA.Value = rec[col.ColumnName];
                        localCmd.Parameters.Add(pA);
                    }
                    else
                    {
                        SqlParameter pA = new SqlParameter("@" + col.ColumnName, col.DataType);
                        pA.Value = rec[col.ColumnName];
                        localCmd.Parameters.Add(pA);
                    }
                }

                localCmd.ExecuteNonQuery();
            }
        }
        #endregion

        /// <summary>
        /// Tries to open a short-lived connection and returns "Sucess", spelled exactly that way,
        /// on success, or the exception message otherwise; callers comparing the result must use
        /// that spelling. The connection is closed and disposed in every case.
        /// </summary>
        public static string TestConnection(string connString)
        {
            string res = "";
            SqlConnection cn = new SqlConnection(connString);
            try
            {
                cn.Open();
                res = "Sucess";
            }
            catch (Exception exp)
            {
                res = exp.Message;
            }
            finally
            {
                cn.Close();
                cn.Dispose();
            }
            return res;
        }
        /// <summary>
        /// Opens a short-lived connection and looks up a Branch row by name. It returns "Sucess"
        /// with the first matching row in outBranchRow, "Branch Not Exists" with null, or the
        /// exception message with null. The returned row belongs to a DataTable with no live
        /// connection, so it stays readable after the connection is disposed.
        /// </summary>
        public static string TestConnection_And_CheckBranch(string connString, string Branch, out DataRow outBranchRow)
        {
            string res = "";
            DataRow branchRow = null;
            SqlConnection cn = new SqlConnection(connString);
            try
            {
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter("Select * from Branch where Name = @Name", cn);
                da.SelectCommand.Parameters.Add(new SqlParameter("@Name", Branch));
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    branchRow = dt.Rows[0];
                    res = "Sucess";
                }
                else
                    res = "Branch Not Exists";
            }
            catch (Exception exp)
            {
                res = exp.Message;
            }
            finally
            {
                cn.Close();
                cn.Dispose();
            }
            outBranchRow = branchRow;
            return res;
        }
        /// <summary>
        /// Fills the caller's table with every Branch row ordered by number. The table must not be
        /// null, and the rows are added to whatever it already holds. Returns "Sucess" or the
        /// exception message.
        /// </summary>
        public static string TestConnection_And_GetBranchList(string connString, ref DataTable branchTable)
        {
            string res = "";
            SqlConnection cn = new SqlConnection(connString);
            try
            {
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter("Select * from Branch order by number", cn);
                da.Fill(branchTable);
                res = "Sucess";
            }
            catch (Exception exp)
            {
                res = exp.Message;
            }
            finally
            {
                cn.Close();
                cn.Dispose();
            }
            return res;

        }
        /// <summary>
        /// Inserts a Branch row from the given DataRow, numbering it one past the highest existing
        /// Number; for example, existing numbers 1, 2 and 5 give 6, and an empty table gives 1. The
        /// row must have Guid, Code, Name, Options and FullSubscription columns. The command is
        /// disposed whether or not the insert succeeds.
        /// </summary>
        public static bool InsertBranch(DataRow branch, SqlConnection cnn)
        {

            SqlCommand command = new SqlCommand("", cnn);
            command.CommandType = CommandType.Text;
            command.CommandText = @"insert into branch(Number, GUID, Code, Name, Options, FullSubscription) select (select isnull(max(Number), 0) + 1 from Branch), @GUID, @Code, @Name, @Options, @FullSubscription ";
            command.Parameters.Add(new SqlParameter("@GUID", branch["Guid"]));
            command.Parameters.Add(new SqlParameter("@Code", branch["Code"]));
            command.Parameters.Add(new SqlParameter("@Name", branch["Name"]));
            command.Parameters.Add(new SqlParameter("@Options", branch["Options"]));
            command.Parameters.Add(new SqlParameter("@FullSubscription", branch["FullSubscription"]));

            try
            {
                command.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                command.Dispose();
            }

            return true;
        }
        /// <summary>
        /// Same insert as InsertBranch, skipped when a Branch row with the same GUID already
        /// exists. A row with the same name but a different GUID is still inserted.
        /// </summary>
        public static bool InsertBranchIfNotExist(DataRow branch, SqlConnection cnn)
        {

            SqlCommand command = new SqlCommand("", cnn);
            command.CommandType = CommandType.Text;
            command.CommandText = @"if(Not Exists (SELECT GUID FROM BRANCH where GUID = @GUID)) insert into branch(Number, GUID, Code, Name, Options, FullSubscription) select (select isnull(max(Number), 0) + 1 from Branch), @GUID, @Code, @Name, @Options, @FullSubscription ";
            command.Parameters.Add(new SqlParameter("@GUID", branch["Guid"]));
            command.Parameters.Add(new SqlParameter("@Code", branch["Code"]));
            command.Parameters.Add(new SqlParameter("@Name", branch["Name"]));
            command.Parameters.Add(new SqlParameter("@Options", branch["Options"]));
            command.Parameters.Add(new SqlParameter("@FullSubscription", branch["FullSubscription"]));

            try
            {
                command.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                command.Dispose();
            }

            return true;
        }
        /// <summary>
        /// Returns every Branch row on the given connection in a DataTable named Branch; the
        /// command is disposed after the fill.
        /// </summary>
        public static DataTable GetAllBranchList(SqlConnection cnn)
        {

            SqlCommand command = new SqlCommand("", cnn);
            command.CommandType = CommandType.Text;
            command.CommandText = @"SELECT * FROM BRANCH";

            try
            {
                SqlDataAdapter da = new SqlDataAdapter(command);
                DataTable dt = new DataTable("Branch");
                da.Fill(dt);
                return dt;
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                command.Dispose();
            }
        }

        /// <summary>
        /// Adds one Repl2_SubType row per input row, each with a new GUID, through separate
        /// commands with no transaction, so a failure part-way leaves the earlier rows inserted.
        /// Input rows need Object, TypeGUID, StoreGUID and CostGUID columns. These rows drive the
        /// Repl2_SubType joins in the subscription loaders.
        /// </summary>
        public static bool InsertBranchSubTypes(Guid BranchGUID, DataTable typesTbl, SqlConnection cnn)
        {
            foreach (DataRow typeRow in typesTbl.Rows)
            {
                SqlCommand command = new SqlCommand("", cnn);
                command.CommandType = CommandType.Text;
                command.CommandText = @"insert into Repl2_SubType(GUID, BranchGUID, Object, TypeGUID, StoreGUID, CostGUID) select @GUID, @BranchGUID, @Object, @TypeGUID, @StoreGUID, @CostGUID ";
                command.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                command.Parameters.Add(new SqlParameter("@BranchGUID", BranchGUID));
                command.Parameters.Add(new SqlParameter("@Object", typeRow["Object"]));
                command.Parameters.Add(new SqlParameter("@TypeGUID", typeRow["TypeGUID"]));
                command.Parameters.Add(new SqlParameter("@StoreGUID", typeRow["StoreGUID"]));
                command.Parameters.Add(new SqlParameter("@CostGUID", typeRow["CostGUID"]));

                try
                {
                    command.ExecuteNonQuery();
                }
                catch (SqlException sqlEx)
                {
                    throw sqlEx;
                }
                finally
                {
                    command.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Replaces a branch's subscriptions: deletes all of its Repl2_SubType rows, then inserts
        /// those in typesTbl; an empty table leaves the branch with none. The delete and the
        /// inserts are separate steps, not one transaction.
        /// </summary>
        public static bool UpdateBranchSubTypes(Guid BranchGUID, DataTable typesTbl, SqlConnection cnn)
        {
            SqlCommand command = new SqlCommand("", cnn);
            command.CommandType = CommandType.Text;
            command.CommandText = @"DELETE Repl2_SubType WHERE BranchGUID = @BranchGUID";
            command.Parameters.Add(new SqlParameter("@BranchGUID", BranchGUID));

            try
            {
                command.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
            finally
            {
                command.Dispose();
            }

            InsertBranchSubTypes(BranchGUID, typesTbl, cnn);
            return true;
        }
        /// <summary>
        /// Reads the collation of the connection's database from sys.databases and, when it differs
        /// from Arabic_CI_AS, alters the database to that collation. Returns "COLLATE Arabic_CI_AS"
        /// when the check and any change succeed, or the SQL error message. Errors that are not
        /// SqlException, such as Rows[0] failing when sys.databases has no row, are not caught.
        /// </summary>
        public static string CheckArabic_Ci_ASCollation(string connString)
        {
            string res = "";
            SqlConnection cn = new SqlConnection(connString);
            try
            {
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter("", cn);
                da.SelectCommand.CommandType = CommandType.Text;
                da.SelectCommand.CommandText = "SELECT name, collation_name FROM sys.databases WHERE name = @DbName";
                da.SelectCommand.Parameters.Add(new SqlParameter("@DbName", cn.Database));
                DataTable dt = new DataTable();
                da.Fill(dt);
                if ((string)dt.Rows[0]["collation_name"] != "Arabic_CI_AS")
                {
                    SqlCommand commm = new SqlCommand("", cn);
                    commm.CommandType = CommandType.Text;
                    // The database name is placed into the ALTER statement as text, because T-SQL
                    // does not accept a parameter for an identifier.
                    commm.CommandText = "ALTER DATABASE " + cn.Database + " COLLATE Arabic_CI_AS";
                    commm.ExecuteNonQuery();
                }
                res = "COLLATE Arabic_CI_AS";
            }
            catch (SqlException exp)
            {
                res = exp.Message;
            }
            finally
            {
                cn.Close();
                cn.Dispose();
            }
            return res;
        }

        public static void Repl_InitTablesTrigger(SqlConnection cnn)
        {
            SqlCommand cmd = new SqlCommand("Repl2_GenerateAllReplTriggers", cnn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.ExecuteNonQuery();
        }
        public static void Repl_DropAllReplTriggers(SqlConnection cnn)
        {
            SqlCommand cmd = new SqlCommand("Repl2_DropAllReplTriggers", cnn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.ExecuteNonQuery();
        }
        public static void Repl_InitDetailTable(SqlConnection cnn)
        {
            SqlCommand cmd = new SqlCommand("Repl2_InitDetailTable", cnn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Rebuilds the replication setup in a fixed order: Repl2_InitDetailTable first, then all
        /// replication triggers are dropped, then they are generated again.
        /// </summary>
        public static void Repl_ReInitReplTriggers(SqlConnection cnn)
        {
            Repl_InitDetailTable(cnn);
            Repl_DropAllReplTriggers(cnn);
            Repl_InitTablesTrigger(cnn);
        }
        /// <summary>
        /// Resets the branch's start-date option: deletes any '&lt;name&gt;_StartDate' row and
        /// inserts one holding the current server time. The pending-pull queries in this class then
        /// consider only transactions dated from that moment. The insert has no column list, so
        /// Repl2_Options must take id, name and value in that order.
        /// </summary>
        public static void Repl_SetBranch_StartDate(string branchName, SqlConnection cnn)
        {
            SqlCommand cmd = new SqlCommand(@"
DELETE Repl2_Options WHERE OptionName =  @BranchName + '_StartDate'
insert Repl2_Options select newid(), @BranchName + '_StartDate', getdate()
", cnn);
            cmd.Parameters.Add(new SqlParameter("@BranchName", branchName));
            cmd.CommandType = CommandType.Text;
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Copies whole tables from fromCon to ToCon in the order listed, one table after another,
        /// with no transaction around them. Material and Security go through stored procedures;
        /// every other table goes through SendTable's row-by-row inserts. SendTable does not skip
        /// rows already on the target, so a key clash throws and stops the copy with earlier tables
        /// already done.
        /// </summary>
        public static bool SendCardsFromDataToData(SqlConnection fromCon, SqlConnection ToCon)
        {
            SendTable(ToCon, "Users", GetTable(fromCon, "Users"));
            SendTable(ToCon, "AccGroup", GetTable(fromCon, "AccGroup"));
            SendTable(ToCon, "Account", GetTable(fromCon, "Account"));
            SendTable(ToCon, "AccCollection", GetTable(fromCon, "AccCollection"));
            SendTable(ToCon, "MatGroup", GetTable(fromCon, "MatGroup"));
            // Material rows go through Repl2_InsertMaterials as a table-valued parameter instead
            // of SendTable.
            SendMaterials(ToCon, "Material", GetTable(fromCon, "Material"));
            SendTable(ToCon, "MatAcc", GetTable(fromCon, "MatAcc"));
            SendTable(ToCon, "MatDetail", GetTable(fromCon, "MatDetail"));
            SendTable(ToCon, "BillType", GetTable(fromCon, "BillType"));
            SendTable(ToCon, "TransType", GetTable(fromCon, "TransType"));
            SendTable(ToCon, "ProdType", GetTable(fromCon, "ProdType"));
            SendTable(ToCon, "TypeField", GetTable(fromCon, "TypeField"));
            SendTable(ToCon, "EntryType", GetTable(fromCon, "EntryType"));

            SendTable(ToCon, "BillTypePrintStyle", GetTable(fromCon, "BillTypePrintStyle"));
            SendTable(ToCon, "BillTypeUser", GetTable(fromCon, "BillTypeUser"));
            SendTable(ToCon, "BillTypeCash", GetTable(fromCon, "BillTypeCash"));
            SendTable(ToCon, "NotePayableType", GetTable(fromCon, "NotePayableType"));
            SendTable(ToCon, "BillPrintStyle", GetTable(fromCon, "BillPrintStyle"));
            SendTable(ToCon, "BillPrintStyleField", GetTable(fromCon, "BillPrintStyleField"));
            SendTable(ToCon, "CostCenter", GetTable(fromCon, "CostCenter"));
            SendTable(ToCon, "Store", GetTable(fromCon, "Store"));
            SendTable(ToCon, "Currency", GetTable(fromCon, "Currency"));
            SendTable(ToCon, "CurExchange", GetTable(fromCon, "CurExchange"));
            SendTable(ToCon, "Customer", GetTable(fromCon, "Customer"));
            SendTable(ToCon, "CouponDesign", GetTable(fromCon, "CouponDesign"));
            SendTable(ToCon, "CouponDesignDetail", GetTable(fromCon, "CouponDesignDetail"));
            SendTable(ToCon, "CouponDesignColDetail", GetTable(fromCon, "CouponDesignColDetail"));
            SendTable(ToCon, "FormatStyle", GetTable(fromCon, "FormatStyle"));
            SendTable(ToCon, "Options", GetTable(fromCon, "Options"));
            SendTable(ToCon, "POSConfig", GetTable(fromCon, "POSConfig"));
            SendTable(ToCon, "Paper", GetTable(fromCon, "Paper"));
            SendTable(ToCon, "Permission", GetTable(fromCon, "Permission"));
            SendTable(ToCon, "Picture", GetTable(fromCon, "Picture"));
            SendTable(ToCon, "MatPicture", GetTable(fromCon, "MatPicture"));
            SendTable(ToCon, "SecFunc", GetTable(fromCon, "SecFunc"));
            // Security is likewise sent through its own procedure, Repl2_InsertSecurity.
            SendSecurity(ToCon, "Security", GetTable(fromCon, "Security"));
            SendTable(ToCon, "UserGroup", GetTable(fromCon, "UserGroup"));
            SendTable(ToCon, "Terms", GetTable(fromCon, "Terms"));
            SendTable(ToCon, "TermsDetail", GetTable(fromCon, "TermsDetail"));
            SendTable(ToCon, "mob_SalesMan", GetTable(fromCon, "mob_SalesMan"));
            SendTable(ToCon, "mob_SalesManConfig", GetTable(fromCon, "mob_SalesManConfig"));

            return true;
        }
        /// <summary>
        /// Copies transactional tables chosen by bits of options, each bit tested on its own. For
        /// example, options = 19 (1 + 2 + 16) copies Bill, then BillItem and BillItemDet, then
        /// Entry; bit 2048 copies six note payable and production tables together. BillItem,
        /// BillDetail, Entry and EntryDetail go through stored procedures, the rest through
        /// SendTable.
        /// </summary>
        public static bool SendFunctionsFromDataToData(SqlConnection fromCon, SqlConnection ToCon, long options)
        {
            if ((options & 1) != 0) SendTable(ToCon, "Bill", GetTable(fromCon, "Bill"));
            if ((options & 2) != 0)
            {
                SendBillItems(ToCon, "BillItem", GetTable(fromCon, "BillItem"));
                SendTable(ToCon, "BillItemDet", GetTable(fromCon, "BillItemDet"));
            }
            if ((options & 4) != 0) SendTable(ToCon, "BillCash", GetTable(fromCon, "BillCash"));
            if ((options & 8) != 0) SendBillDetail(ToCon, "BillDetail", GetTable(fromCon, "BillDetail"));
            if ((options & 16) != 0) SendEntry(ToCon, "Entry", GetTable(fromCon, "Entry"));
            if ((options & 32) != 0) SendEntryDetail(ToCon, "EntryDetail", GetTable(fromCon, "EntryDetail"));
            if ((options & 64) != 0) SendTable(ToCon, "Bond", GetTable(fromCon, "Bond"));
            if ((options & 128) != 0) SendTable(ToCon, "Trans", GetTable(fromCon, "Trans"));
            if ((options & 256) != 0) SendTable(ToCon, "EntryRelation", GetTable(fromCon, "EntryRelation"));
            if ((options & 512) != 0) SendTable(ToCon, "BillRelation", GetTable(fromCon, "BillRelation"));
            if ((options & 1024) != 0) SendTable(ToCon, "CheckAccount", GetTable(fromCon, "CheckAccount"));
            if ((options & 2048) != 0)
            {
                SendTable(ToCon, "NotePayable", GetTable(fromCon, "NotePayable"));
                SendTable(ToCon, "NotePayableHead", GetTable(fromCon, "NotePayableHead"));
                SendTable(ToCon, "NotePayableAction", GetTable(fromCon, "NotePayableAction"));
                SendTable(ToCon, "Prod", GetTable(fromCon, "Prod"));
                SendTable(ToCon, "ProdItem", GetTable(fromCon, "ProdItem"));
                SendTable(ToCon, "ProdDetail", GetTable(fromCon, "ProdDetail"));
            }

            return true;
        }
        /// <summary>
        /// Copies nine transactional tables in full with SendTable, with no option or subscription
        /// filter.
        /// </summary>
        public static bool LoadAllFunctionsFromDataServiceToBranch_Old(SqlConnection fromCon, SqlConnection ToCon)
        {
            SendTable(ToCon, "Bill", GetTable(fromCon, "Bill"));
            SendTable(ToCon, "BillItem", GetTable(fromCon, "BillItem"));
            SendTable(ToCon, "BillDetail", GetTable(fromCon, "BillDetail"));
            SendTable(ToCon, "Entry", GetTable(fromCon, "Entry"));
            SendTable(ToCon, "EntryDetail", GetTable(fromCon, "EntryDetail"));
            SendTable(ToCon, "Bond", GetTable(fromCon, "Bond"));
            SendTable(ToCon, "EntryRelation", GetTable(fromCon, "EntryRelation"));
            SendTable(ToCon, "BillRelation", GetTable(fromCon, "BillRelation"));
            SendTable(ToCon, "CheckAccount", GetTable(fromCon, "CheckAccount"));

            return true;
        }
        /// <summary>
        /// Copies transactional rows chosen by the branch's subscription mode in
        /// m_SubFullSubscription and m_SubGUID, so GetBranchInfoFromRemoteData must already have
        /// run. Entry, EntryDetail and EntryRelation are filled by several loaders, one per kind of
        /// parent (bill, bond, free, note payable), and BillItemDet receives both bill and
        /// production rows. CheckAccount and the NotePayable tables are copied whole in every mode.
        /// </summary>
        public static bool LoadFunctionsFromDataServiceToBranchBySubscriptions(SqlConnection fromCon, SqlConnection ToCon)
        {
            SendTable(ToCon, "Bill", LoadBillsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "BillItem", LoadBillItemsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "BillItemDet", LoadBillItemsDetFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "BillDetail", LoadBillDetailsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "BillCash", LoadBillCashFromDataServiceBySubscriptions(fromCon));

            SendTable(ToCon, "Bond", LoadBondsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "Trans", LoadTransFromDataServiceBySubscriptions(fromCon));

            // Four separate inserts into Entry follow, each from a loader for one kind of parent,
            // so an entry picked up by two loaders is sent twice.
            SendTable(ToCon, "Entry", LoadBillEntrysFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "Entry", LoadBondEntrysFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "Entry", LoadFreeEntrysFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "Entry", LoadNotePayableEntrysFromDataServiceBySubscriptions(fromCon));

            SendTable(ToCon, "EntryDetail", LoadBillEntryDetailsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "EntryDetail", LoadBondEntryDetailsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "EntryDetail", LoadFreeEntryDetailsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "EntryDetail", LoadNotePayableEntryDetailsFromDataServiceBySubscriptions(fromCon));

            SendTable(ToCon, "EntryRelation", LoadBillEntryRelationsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "EntryRelation", LoadBondEntryRelationsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "EntryRelation", LoadNotePayableEntryRelationsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "BillRelation", LoadBillRelationsFromDataServiceBySubscriptions(fromCon));

            SendTable(ToCon, "CheckAccount", GetTable(fromCon, "CheckAccount"));

            SendTable(ToCon, "NotePayable", GetTable(fromCon, "NotePayable"));
            SendTable(ToCon, "NotePayableHead", GetTable(fromCon, "NotePayableHead"));
            SendTable(ToCon, "NotePayableAction", GetTable(fromCon, "NotePayableAction"));

            SendTable(ToCon, "Prod", LoadProdsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "ProdItem", LoadProdItemsFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "BillItemDet", LoadProdItemsDetFromDataServiceBySubscriptions(fromCon));
            SendTable(ToCon, "ProdDetail", LoadProdDetailsFromDataServiceBySubscriptions(fromCon));

            return true;
        }
        /// <summary>
        /// Reads an entire table by name; the name goes into the SQL text as given.
        /// </summary>
        public static DataTable GetTable(SqlConnection cn, string table)
        {
            SqlDataAdapter da = new SqlDataAdapter("select * from " + table, cn);
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Picks the bill query by m_SubFullSubscription. In the default mode a bill is kept for
        /// each Repl2_SubType row of this branch that has the same TypeGUID and whose StoreGUID and
        /// CostGUID either equal the bill's or hold the literal 0x00. For example, a subscription
        /// row (TypeGUID T, StoreGUID 0x00, CostGUID C) keeps every type-T bill with CostGUID C,
        /// whatever its StoreGUID. Each matching subscription row yields one output row.
        /// </summary>
        public static DataTable LoadBillsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = "select b.* from Bill as b ";
                    break;
                case 2: // All Sales
                    sql = "select b.* from Bill as b WHERE BranchGUID = @BranchGUID";
                    break;
                default: // By Sunscriptions
                    sql = @"
                        select b.* from 
                            Bill as b 
                            inner join Repl2_SubType as st on
                                st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
		                        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
		                        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                        ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            // @BranchGUID is added in every mode; the mode 1 query does not use it.
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Applies the same three modes to BillItem through its parent bill (ParentGUID). Mode 1
        /// keeps items that have a bill, mode 2 keeps items of this branch's bills, and the default
        /// keeps items of bills that match the branch's subscriptions.
        /// </summary>
        public static DataTable LoadBillItemsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select bi.* from 
                        BillItem as bi 
                        INNER JOIN Bill as b ON b.GUID = bi.ParentGUID
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select bi.* from 
                        BillItem as bi 
                        INNER JOIN Bill as b ON b.GUID = bi.ParentGUID 
                        WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Sunscriptions
                    sql = @"
                        select bi.* from 
                        BillItem as bi 
                        INNER JOIN Bill as b ON b.GUID = bi.ParentGUID 
                        inner join Repl2_SubType as st on 
                            st.TypeGUID = b.TypeGUID 
                            and st.BranchGUID = @BranchGUID
					        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
					        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;

            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Same filter for BillItemDet, joined to Bill through BillGUID; the inner join drops
        /// detail rows whose bill is missing.
        /// </summary>
        public static DataTable LoadBillItemsDetFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select bi.* from 
                        BillItemDet as bi 
                        INNER JOIN Bill as b ON b.GUID = bi.BillGUID
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select bi.* from 
                        BillItemDet as bi 
                        INNER JOIN Bill as b ON b.GUID = bi.bILLGUID 
                        WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Types
                    sql = @"
                        select bi.* from 
                        BillItemDet as bi 
                        INNER JOIN Bill as b ON b.GUID = bi.BillGUID 
                        inner join Repl2_SubType as st on 
                            st.TypeGUID = b.TypeGUID 
                            and st.BranchGUID = @BranchGUID
					        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
					        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;

            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Same filter for BillDetail, joined to its bill through ParentGUID.
        /// </summary>
        public static DataTable LoadBillDetailsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select di.* from 
                            BillDetail as di 
                            INNER JOIN Bill as b ON b.GUID = di.ParentGUID 
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select di.* from 
                            BillDetail as di 
                            INNER JOIN Bill as b ON b.GUID = di.ParentGUID 
                        WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Sunscriptions
                    sql = @"
                        select di.* from 
                            BillDetail as di 
                            INNER JOIN Bill as b ON b.GUID = di.ParentGUID 
                            inner join Repl2_SubType as st 
                                on st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Same filter for BillCash, joined to its bill through ParentGUID.
        /// </summary>
        public static DataTable LoadBillCashFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select di.* from 
                            BillCash as di 
                            INNER JOIN Bill as b ON b.GUID = di.ParentGUID 
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select di.* from 
                            BillCash as di 
                            INNER JOIN Bill as b ON b.GUID = di.ParentGUID 
                        WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Sunscriptions
                    sql = @"
                        select di.* from 
                            BillCash as di 
                            INNER JOIN Bill as b ON b.GUID = di.ParentGUID 
                            inner join Repl2_SubType as st 
                                on st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Entries linked to bills: an Entry is taken when an EntryRelation row ties its GUID to a
        /// bill's GUID and that bill passes the mode's filter.
        /// </summary>
        public static DataTable LoadBillEntrysFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select en.* 
                        from
                            Entry as en 
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bill as b on b.GUID = er.ParentGUID
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select en.* 
                        from
                            Entry as en 
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bill as b on b.GUID = er.ParentGUID
                        WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select en.* 
                        from
                            Entry as en 
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bill as b on b.GUID = er.ParentGUID
                            INNER join Repl2_SubType as st 
                                on st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
        				        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                        ";

                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Details of the entries picked by LoadBillEntrysFromDataServiceBySubscriptions, reached
        /// through Entry, EntryRelation and Bill with the same filter.
        /// </summary>
        public static DataTable LoadBillEntryDetailsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bill as b on b.GUID = er.ParentGUID
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bill as b on b.GUID = er.ParentGUID
                        WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bill as b on b.GUID = er.ParentGUID
                            INNER join Repl2_SubType as st 
                                on st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// EntryRelation rows whose ParentGUID is a bill that passes the filter; these are the rows
        /// that tie the bill entries to their bills.
        /// </summary>
        public static DataTable LoadBillEntryRelationsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select er.* 
                        from
                            EntryRelation as er
                            INNER JOIN Bill as b on b.GUID = er.ParentGUID                            
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select er.* 
                        from
                            EntryRelation as er
                            INNER JOIN Bill as b on b.GUID = er.ParentGUID
                            where b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select er.* 
                        from
                            EntryRelation as er
                            INNER JOIN Bill as b on b.GUID = er.ParentGUID
                            INNER join Repl2_SubType as st on 
                                st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Entries whose EntryRelation parent is a NotePayableAction. Mode 2 walks from
        /// NotePayableAction to NotePayable to NotePayableHead and filters on the head's
        /// BranchGUID. The default mode matches the action's TypeGUID and CostGUID only, with no
        /// store condition.
        /// </summary>
        public static DataTable LoadNotePayableEntrysFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select en.* 
                        from
                            Entry as en 
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN NotePayableAction as b on b.GUID = er.ParentGUID
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select en.* 
                        from
                            Entry as en 
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN NotePayableAction as npa on npa.GUID = er.ParentGUID
                            INNER JOIN NotePayable as np on np.GUID = npa.NotePayableGUID
                            INNER JOIN NotePayableHead as nph on nph.GUID = np.ParentGUID
                        WHERE nph.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select en.* 
                        from
                            Entry as en 
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN NotePayableAction as b on b.GUID = er.ParentGUID
                            INNER join Repl2_SubType as st 
                                on st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                        ";

                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Details of the note payable entries, using the same joins and filters as
        /// LoadNotePayableEntrysFromDataServiceBySubscriptions.
        /// </summary>
        public static DataTable LoadNotePayableEntryDetailsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN NotePayableAction as b on b.GUID = er.ParentGUID
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN NotePayableAction as npa on npa.GUID = er.ParentGUID
                            INNER JOIN NotePayable as np on np.GUID = npa.NotePayableGUID
                            INNER JOIN NotePayableHead as nph on nph.GUID = np.ParentGUID
                        WHERE nph.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN NotePayableAction as b on b.GUID = er.ParentGUID
                            INNER join Repl2_SubType as st 
                                on st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// EntryRelation rows whose parent is a NotePayableAction that passes the mode's filter.
        /// </summary>
        public static DataTable LoadNotePayableEntryRelationsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select er.* 
                        from
                            EntryRelation as er
                            INNER JOIN NotePayableAction as b on b.GUID = er.ParentGUID                            
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select er.* 
                        from
                            EntryRelation as er
                            INNER JOIN NotePayableAction as npa on npa.GUID = er.ParentGUID
                            INNER JOIN NotePayable as np on np.GUID = npa.NotePayableGUID
                            INNER JOIN NotePayableHead as nph on nph.GUID = np.ParentGUID
                        WHERE nph.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select er.* 
                        from
                            EntryRelation as er
                            INNER JOIN NotePayableAction as b on b.GUID = er.ParentGUID
                            INNER join Repl2_SubType as st on 
                                st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// EntryRelation rows whose parent is a Bond; bond subscription matching uses TypeGUID and
        /// CostGUID only.
        /// </summary>
        public static DataTable LoadBondEntryRelationsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select er.* 
                        from                    
                            EntryRelation as er
                            INNER JOIN Bond as b on b.GUID = er.ParentGUID                         
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                    select er.* 
                        from                    
                            EntryRelation as er
                            INNER JOIN Bond as b on b.GUID = er.ParentGUID
                            WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select er.* 
                        from                    
                            EntryRelation as er
                            INNER JOIN Bond as b on b.GUID = er.ParentGUID
                            INNER join Repl2_SubType as st on 
                                st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// A relation qualifies when either its ParentGUID or its BillGUID is a qualifying bill.
        /// DISTINCT stops a relation whose two bills both qualify from appearing twice.
        /// </summary>
        public static DataTable LoadBillRelationsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select distinct  br.* 
                        from
                            BillRelation as br
                            INNER JOIN Bill as b on b.GUID = br.ParentGUID OR b.GUID = br.BillGUID                     
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                    select distinct  br.* 
                        from
                            BillRelation as br
                            INNER JOIN Bill as b on b.GUID = br.ParentGUID OR b.GUID = br.BillGUID
                            WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select distinct  br.* 
                        from
                            BillRelation as br
                            INNER JOIN Bill as b on b.GUID = br.ParentGUID OR b.GUID = br.BillGUID
                            INNER join Repl2_SubType as st on 
                                st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Details of bond entries, reached through Entry, EntryRelation and Bond with the bond
        /// filter.
        /// </summary>
        public static DataTable LoadBondEntryDetailsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bond as b on b.GUID = er.ParentGUID                 
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                    select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bond as b on b.GUID = er.ParentGUID
                        WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bond as b on b.GUID = er.ParentGUID
                            INNER join Repl2_SubType as st on 
                                st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Entries tied to bonds through EntryRelation, filtered as the bonds are.
        /// </summary>
        public static DataTable LoadBondEntrysFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select en.* 
                        from
                            Entry as en 
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bond as b on b.GUID = er.ParentGUID               
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select en.* 
                        from
                            Entry as en 
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bond as b on b.GUID = er.ParentGUID
                            WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select en.* 
                        from
                            Entry as en 
                            INNER JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            INNER JOIN Bond as b on b.GUID = er.ParentGUID
                            INNER join Repl2_SubType as st 
                                on st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Bonds by mode; the default mode matches on TypeGUID and CostGUID only.
        /// </summary>
        public static DataTable LoadBondsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select b.* from 
                            Bond as b              
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select b.* from 
                            Bond as b 
                            WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select b.* from 
                            Bond as b 
                            inner join Repl2_SubType as st on 
                                st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// In the default mode a Trans row is kept only when both its OutBillGUID bill and its
        /// InBillGUID bill match the branch's subscriptions by TypeGUID and CostGUID. Both joins
        /// are inner, so a transfer with either bill missing is dropped.
        /// </summary>
        public static DataTable LoadTransFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select b.* from 
                            Trans as b              
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select b.* from 
                            Trans as b 
                            WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select t.* from 
                            Trans as t
                            INNER JOIN Bill as b1 on b1.GUID =  t.OutBillGUID
                            INNER JOIN Bill as b2 on b2.GUID =  t.InBillGUID
                            inner join Repl2_SubType as st1 on 
                                st1.TypeGUID = b1.TypeGUID
                                and st1.BranchGUID = @BranchGUID
						        and (st1.CostGUID = b1.CostGUID OR st1.CostGUID = 0x00)
                            inner join Repl2_SubType as st2 on 
                                st2.TypeGUID = b2.TypeGUID
                                and st2.BranchGUID = @BranchGUID
						        and (st2.CostGUID = b2.CostGUID OR st2.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Production headers, filtered exactly like bills, including the store condition.
        /// </summary>
        public static DataTable LoadProdsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = "select b.* from Prod as b ";
                    break;
                case 2: // All Sales
                    sql = "select b.* from Prod as b WHERE BranchGUID = @BranchGUID";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select b.* from 
                            Prod as b 
                            inner join Repl2_SubType as st on
                                st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
		                        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
		                        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                        ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// ProdItem rows through their parent Prod, with the same three modes.
        /// </summary>
        public static DataTable LoadProdItemsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select bi.* from 
                        ProdItem as bi 
                        INNER JOIN Prod as b ON b.GUID = bi.ParentGUID
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select bi.* from 
                        ProdItem as bi 
                        INNER JOIN Prod as b ON b.GUID = bi.ParentGUID 
                        WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Sunscriptions
                    sql = @"
                        select bi.* from 
                        ProdItem as bi 
                        INNER JOIN Prod as b ON b.GUID = bi.ParentGUID 
                        inner join Repl2_SubType as st on 
                            st.TypeGUID = b.TypeGUID 
                            and st.BranchGUID = @BranchGUID
					        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
					        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;

            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Production rows of BillItemDet, joined to Prod through BillGUID;
        /// LoadFunctionsFromDataServiceToBranchBySubscriptions sends them into BillItemDet after
        /// the bill rows.
        /// </summary>
        public static DataTable LoadProdItemsDetFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select bi.* from 
                        BillItemDet as bi 
                        INNER JOIN Prod as b ON b.GUID = bi.BillGUID
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select bi.* from 
                        BillItemDet as bi 
                        INNER JOIN Prod as b ON b.GUID = bi.bILLGUID 
                        WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Sunscriptions
                    sql = @"
                        select bi.* from 
                        BillItemDet as bi 
                        INNER JOIN Prod as b ON b.GUID = bi.BillGUID 
                        inner join Repl2_SubType as st on 
                            st.TypeGUID = b.TypeGUID 
                            and st.BranchGUID = @BranchGUID
					        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
					        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;

            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// ProdDetail rows through their parent Prod, with the same three modes.
        /// </summary>
        public static DataTable LoadProdDetailsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select di.* from 
                            ProdDetail as di 
                            INNER JOIN Prod as b ON b.GUID = di.ParentGUID 
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select di.* from 
                            ProdDetail as di 
                            INNER JOIN Prod as b ON b.GUID = di.ParentGUID 
                        WHERE b.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Sunscriptions
                    sql = @"
                        select di.* from 
                            ProdDetail as di 
                            INNER JOIN Prod as b ON b.GUID = di.ParentGUID 
                            inner join Repl2_SubType as st 
                                on st.TypeGUID = b.TypeGUID 
                                and st.BranchGUID = @BranchGUID
						        and (st.StoreGUID = b.StoreGUID OR st.StoreGUID = 0x00)
						        and (st.CostGUID = b.CostGUID OR st.CostGUID = 0x00)
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }


        /// <summary>
        /// Details of entries that have no EntryRelation row, which the LEFT JOIN shows as a NULL
        /// er.GUID. The default mode returns no rows: WHERE 1 = 2 keeps the column layout with an
        /// empty result, so SendTable sends nothing.
        /// </summary>
        public static DataTable LoadFreeEntryDetailsFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                    select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            LEFT JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            WHERE er.GUID IS null
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                    
                    select ed.* 
                        from
                            EntryDetail as ed
                            INNER JOIN Entry as en on en.GUID = ed.ParentGUID
                            LEFT JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            WHERE er.GUID IS null
                            AND en.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select ed.* 
                        from
                            EntryDetail as ed where 1 = 2
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Entries with no EntryRelation row. In the default mode WHERE 1 = 2 yields an empty table
        /// with the Entry columns.
        /// </summary>
        public static DataTable LoadFreeEntrysFromDataServiceBySubscriptions(SqlConnection cn)
        {
            string sql = "";
            switch (m_SubFullSubscription)
            {
                case 1: // Full
                    sql = @"
                        select en.* 
                        from
                            Entry as en 
                            LEFT JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            WHERE er.GUID is null
                    ";
                    break;
                case 2: // All Sales
                    sql = @"
                        select en.*                         
                        from
                            Entry as en 
                            LEFT JOIN EntryRelation as er ON en.GUID = er.EntryGUID 
                            WHERE er.GUID is null
                            AND en.BranchGUID = @BranchGUID
                    ";
                    break;
                default: // By Subscriptions
                    sql = @"
                        select en.* 
                        from
                            Entry as en WHERE 1  = 2
                    ";
                    break;
            }

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", m_SubGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Returns every Repl2_SubType row of the given branch, including the Object, TypeGUID,
        /// StoreGUID and CostGUID columns that InsertBranchSubTypes reads.
        /// </summary>
        public static DataTable getSubscriptionsOfBranch(SqlConnection cn, Guid branchGUID)
        {
            string sql = @"
                select b.* from 
                    Repl2_SubType as b 
                    WHERE b.BranchGUID = @BranchGUID
            ";

            SqlDataAdapter da = new SqlDataAdapter(sql, cn);
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", branchGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        public static bool SendTable(SqlConnection cn, string TableName, DataTable table)
        {
            SqlCommand command = new SqlCommand("", cn);
            var insert = "INSERT INTO " + TableName + " SELECT ";

            foreach (DataColumn col in table.Columns)
            {
                insert += "@" + col.ColumnName + ",";
            }
            // The statement text is built once from the columns; only the parameter values change
            // per row.
            insert = insert.TrimEnd(',');
            command.CommandText = insert;

            foreach (DataRow row in table.Rows)
            {
                command.Parameters.Clear();
                foreach (DataColumn col in row.Table.Columns)
                {
                    // PictureBinary is typed as Image here, in addition to the image columns
                    // listed in the push and pull builders.
                    if (col.ColumnName == "InternalImage" || col.ColumnName == "Image" ||
                        col.ColumnName == "ReportHeaderImage" || col.ColumnName == "PageHeaderImage" ||
                        col.ColumnName == "ReportfooterImage" || col.ColumnName == "PageFooterImage" || col.ColumnName == "PictureBinary")
                    {
                        SqlParameter pA = new SqlParameter("@" + col.ColumnName, SqlDbType.Image);
                        pA.Value = row[col.ColumnName];
                        command.Parameters.Add(pA);
                    }
                    else
                    {
                        SqlParameter pA = new SqlParameter("@" + col.ColumnName, col.DataType);
                        pA.Value = row[col.ColumnName];
                        command.Parameters.Add(pA);
                    }
                }
                command.ExecuteNonQuery();
            }

            return true;
        }
        /// <summary>
        /// Passes the whole table to Repl2_InsertBillItems as one table-valued parameter, so its
        /// columns must match the procedure's table type by position. Timeout 0 removes the client
        /// time limit.
        /// </summary>
        public static bool SendBillItems(SqlConnection cn, string TableName, DataTable table)
        {
            SqlCommand cmd = new SqlCommand("Repl2_InsertBillItems", cn);
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter pr = new SqlParameter("@BillItemTbl", table);
            pr.SqlDbType = SqlDbType.Structured;
            cmd.Parameters.Add(pr);
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Same single-call pattern for BillDetail through Repl2_InsertBillDetail, with no time
        /// limit.
        /// </summary>
        public static bool SendBillDetail(SqlConnection cn, string TableName, DataTable table)
        {
            SqlCommand cmd = new SqlCommand("Repl2_InsertBillDetail", cn);
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter pr = new SqlParameter("@BillDetailTbl", table);
            pr.SqlDbType = SqlDbType.Structured;
            cmd.Parameters.Add(pr);
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Same single-call pattern for Entry through Repl2_InsertEntry, with no time limit.
        /// </summary>
        public static bool SendEntry(SqlConnection cn, string TableName, DataTable table)
        {
            SqlCommand cmd = new SqlCommand("Repl2_InsertEntry", cn);
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter pr = new SqlParameter("@EntryTbl", table);
            pr.SqlDbType = SqlDbType.Structured;
            cmd.Parameters.Add(pr);
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Same pattern for Material through Repl2_InsertMaterials, keeping the default command
        /// timeout.
        /// </summary>
        public static bool SendMaterials(SqlConnection cn, string TableName, DataTable table)
        {
            SqlCommand cmd = new SqlCommand("Repl2_InsertMaterials", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter pr = new SqlParameter("@MaterialTbl", table);
            pr.SqlDbType = SqlDbType.Structured;
            cmd.Parameters.Add(pr);
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Same pattern for Security through Repl2_InsertSecurity, keeping the default command
        /// timeout.
        /// </summary>
        public static bool SendSecurity(SqlConnection cn, string TableName, DataTable table)
        {
            SqlCommand cmd = new SqlCommand("Repl2_InsertSecurity", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter pr = new SqlParameter("@SecurityTbl", table);
            pr.SqlDbType = SqlDbType.Structured;
            cmd.Parameters.Add(pr);
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Same single-call pattern for EntryDetail through Repl2_InsertEntryDetail, with no time
        /// limit.
        /// </summary>
        public static bool SendEntryDetail(SqlConnection cn, string TableName, DataTable table)
        {
            SqlCommand cmd = new SqlCommand("Repl2_InsertEntryDetail", cn);
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.StoredProcedure;
            SqlParameter pr = new SqlParameter("@EntryDetailTbl", table);
            pr.SqlDbType = SqlDbType.Structured;
            cmd.Parameters.Add(pr);
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Writes the publisher connection settings into Repl2_options on
        /// BaseClass.GetConnection(), under the names that EstablishRemoteConnection and
        /// EstablishCustomePublishConn read. Integrated is stored in reverse: Integrated 0 is saved
        /// as "1" and read back as 0. SubID is not written here.
        /// </summary>
        public static void SaveReplicationOptionInLocalDB(BaseClass.ConnectionInfo serviceConnectionInfo)
        {
            SqlConnection localConn = (SqlConnection)BaseClass.GetConnection();
            SetRepl_Option_Value("PubConnServerName", serviceConnectionInfo.ServerName, localConn);
            SetRepl_Option_Value("PubConnDataBaseName", serviceConnectionInfo.DataBaseName, localConn);
            SetRepl_Option_Value("PubConnIntegrated", serviceConnectionInfo.Integrated == 0 ? "1" : "0", localConn);
            SetRepl_Option_Value("PubConnuserName", serviceConnectionInfo.userName, localConn);
            SetRepl_Option_Value("PubConnPassword", serviceConnectionInfo.password, localConn);
        }

        /// <summary>
        /// Overwrites Options and FullSubscription on the Branch row with the given GUID. No row
        /// changes when the GUID is absent, and true is returned either way.
        /// </summary>
        public static bool UpdateBranchOptions(Guid subGUID, long options, long fullSubscription, SqlConnection connection)
        {
            SqlCommand cmdUpdateBranch = new SqlCommand(@"Update Branch SET 
                Options = @Options,
                FullSubscription = @FullSubscription
            where
                GUID = @BranchGUID
            ", connection)
            {
                Parameters =
                {
                    new SqlParameter("@BranchGUID", subGUID),
                    new SqlParameter("@Options", options),
                    new SqlParameter("@FullSubscription", fullSubscription)
                }
            };
            cmdUpdateBranch.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// True when the ReplState option equals "sub" in any letter case, compared by upper-casing
        /// both sides.
        /// </summary>
        public static bool IsReplicationSateSub()
        {
            if (OptionsData.GetString("ReplState").ToUpper() == "sub".ToUpper())
                return true;
            return false;
        }

        /// <summary>
        /// True when ReplState, read through OptionsData.GetString_FromCash, equals "sub" in any
        /// letter case, or when Repl2_Options holds any rows. The row count is checked only when
        /// the first test fails.
        /// </summary>
        public static bool IsReplicationSateSubOrPub()
        {
            if (OptionsData.GetString_FromCash("ReplState").ToUpper() == "sub".ToUpper() || DbTools.GetTableRowCount("Repl2_Options") > 0)
                return true;
            return false;
        }

        /// <summary>
        /// With no branches it returns Guid.Empty and with exactly one it returns that branch's
        /// GUID. With several it returns the BranchGUID option, defaulting to Guid.Empty.
        /// </summary>
        public static Guid GetCurSubGUID()
        {
            DataTable dt = BranchData.GetBranchList();
            if (dt.Rows.Count == 0)
                return Guid.Empty;
            if (dt.Rows.Count == 1)
                return (Guid)dt.Rows[0]["GUID"];
            return OptionsData.GetGUID("BranchGUID", Guid.Empty);
        }

        /// <summary>
        /// Returns three local result sets: the newest pull record and the newest push record (each
        /// by highest Number, empty when none), and the count of transactions whose published value
        /// is not 1 and whose AppName is not 'Sync'.
        /// </summary>
        public static DataSet GetLastSyncInfo()
        {
            SqlDataAdapter da = new SqlDataAdapter(@"
                select top 1 * from Repl2_Sync where synctype = 'pull' order by number desc ;
                select top 1 * from Repl2_Sync where synctype = 'push' order by number desc ;
                select count(*) as TransCount from Repl2_Trans where published <> 1 and AppName <> 'Sync'
            ", m_localConn);
            DataSet ds = new DataSet();
            da.Fill(ds);
            // A batch of three SELECTs fills three tables.
            if (ds.Tables.Count > 0)
                return ds;
            return null;
        }

        /// <summary>
        /// Counts on the publisher every transaction pending for this branch, using the same rules
        /// as GetNeedPullArtiles_SecurityAndMaterial: a different BranchGUID, no Repl2_BranchTrans
        /// row yet, and dated from the branch start date. Unlike that method, it counts every
        /// object and action type. COUNT(*) returns int, which the cast needs.
        /// </summary>
        public static int GetAllTransCountToPullForBranch(Guid subGUID)
        {
            SqlDataAdapter da = new SqlDataAdapter(@"
                Declare @BranchName varchar(250)
                select @BranchName = Name from Branch where guid = @BranchGUID
                DECLARE @Branch_StartDate datetime
                select @Branch_StartDate = cast(OptionValue as datetime) from [Repl2_Options] where OptionName = @BranchName + '_StartDate'
                set @Branch_StartDate = isnull(@Branch_StartDate, getdate())
                select count(*) as TransCount from 
	                Repl2_trans as t 
	                where 
	                t.BranchGUID != @BranchGUID AND 
	                GUID not in (SELECT TransGUID FROM Repl2_BranchTrans WHERE BranchGUID = @BranchGUID) AND
	                t.ActionDate >= @Branch_StartDate
            ", m_publisherConn);
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", subGUID));
            DataTable dt = new DataTable();
            da.Fill(dt);
            if (dt.Rows.Count > 0)
                return (int)dt.Rows[0]["TransCount"];
            return 0;
        }


        /// <summary>
        /// Looks at the newest local Repl2_Sync row and reports another client's sync as running
        /// only when that row has a StartDate, no EndDate, a connection_id other than this
        /// session's, and that connection still listed in sys.dm_exec_connections. For example, an
        /// open push started from another connection returns true; once that connection is gone,
        /// the unfinished row no longer counts and false is returned.
        /// </summary>
        public static bool IsOtherClientInSyncFromThisData()
        {
            SqlDataAdapter da = new SqlDataAdapter(@"
                declare @StartDate datetime
                declare @EndDate datetime
                declare @SyncConnection_ID uniqueIdentifier
                select top 1 @StartDate = StartDate, @EndDate = EndDate, @SyncConnection_ID = Connection_id  from Repl2_Sync order by Number DESC
                if (@StartDate is null)
                begin
	                select 0 as InSync
	                return
                end
                if (not @EndDate is null)
                begin
	                select 0 as InSync
	                return
                end
                declare @CurConnection_ID uniqueIdentifier
                select @CurConnection_ID = connection_id from sys.dm_exec_connections where session_id = @@SPID
                if (@CurConnection_ID = @SyncConnection_ID)
                begin
	                select 0 as InSync
	                return
                end
                if (not EXISTS(select * from sys.dm_exec_connections where connection_id = @SyncConnection_ID))
                begin
	                select 0 as InSync
	                return
                end

                select 1 as InSync
                return
            ", m_localConn);
            DataTable dt = new DataTable();
            da.Fill(dt);
            // The batch always ends by selecting exactly one InSync value, so Rows[0] exists; the
            // cast needs it as int.
            if ((int)dt.Rows[0]["InSync"] == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Runs Repl2_DropAllReplTriggers and then Repl2_GenerateAllReplTriggers on
        /// BaseClass.GetConnection(), reusing one command and changing only CommandText. Unlike the
        /// overload that takes a connection, this one drops the triggers before generating them.
        /// </summary>
        public static void Repl_InitTablesTrigger()
        {
            SqlCommand cmd = new SqlCommand("Repl2_DropAllReplTriggers", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.ExecuteNonQuery();

            cmd.CommandText = "Repl2_GenerateAllReplTriggers";
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Parameterless form of Repl_DropAllReplTriggers, run on BaseClass.GetConnection().
        /// </summary>
        public static void Repl_DropAllReplTriggers()
        {
            SqlCommand cmd = new SqlCommand("Repl2_DropAllReplTriggers", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Parameterless form of Repl_InitDetailTable, run on BaseClass.GetConnection().
        /// </summary>
        public static void Repl_InitDetailTable()
        {
            SqlCommand cmd = new SqlCommand("Repl2_InitDetailTable", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Opens a new publisher connection from the same Repl2_options settings as
        /// EstablishRemoteConnection, or returns null when the local connection is not open. The
        /// connection is neither stored in m_publisherConn nor checked against the Branch table, so
        /// the caller owns it and must close it.
        /// </summary>
        public static SqlConnection EstablishCustomePublishConn()
        {
            if (m_localConn == null || m_localConn.State != ConnectionState.Open)
                return null;

            SqlConnection conn = new SqlConnection();
            BaseClass.ConnectionInfo conABS = new ConnectionInfo();
            conABS.ServerName = GetRepl_Option_Value("PubConnServerName");
            conABS.DataBaseName = GetRepl_Option_Value("PubConnDataBaseName");
            conABS.Integrated = GetRepl_Option_Value("PubConnIntegrated") == "1" ? 0 : 1;
            conABS.userName = GetRepl_Option_Value("PubConnuserName");
            conABS.password = GetRepl_Option_Value("PubConnPassword");
            string subID = GetRepl_Option_Value("SubID");

            conn.ConnectionString = conABS.GetConnectionString() + ";Application Name = " + subID;
            try
            {
                conn.Open();
            }
            catch (Exception e)
            {
                throw e;
            }
            return conn;
        }

        /// <summary>
        /// Returns the newest local Repl2_CheckSum row by Number, or null when none has been saved.
        /// </summary>
        public static DataRow GetLastCheckStateFromLocal()
        {
            SqlDataAdapter da = new SqlDataAdapter(@"
                select top 1 * from Repl2_CheckSum order by number desc
            ", m_localConn);
            DataTable dt = new DataTable();
            da.Fill(dt);
            if (dt.Rows.Count > 0)
                return dt.Rows[0];
            return null;
        }

        public static DataTable GetRowsOfTableFromRemoteToCheckSum(SqlConnection Conn, string objName, Guid subGUID)
        {
            SqlDataAdapter da = new SqlDataAdapter(@"
--declare @ObjName varchar(250)
--declare @SubGUID uniqueidentifier

Declare @BrHavFullSup bit
select @BrHavFullSup = case FullSubscription when 1 then 1 else 0 end from branch where guid = @SubGUID

if (@BrHavFullSup <> 0)
begin
	if (@ObjName = 'Bill')
		select bu.GUID, TypeGUID, bu.Number, '' as Code, bt.Name, bu.Date from Bill as bu left join BillType as bt on bt.guid = bu.TypeGUID
	if (@ObjName = 'BillItem')
		select bi.GUID, TypeGUID, bu.Number, '' as Code, bt.Name, bu.Date from BillItem as bi left join Bill as bu on bu.GUID = bi.ParentGUID left join BillType as bt on bt.guid = bu.TypeGUID
	if (@ObjName = 'Bond')
		select en.GUID, TypeGUID, en.Number, '' as Code, et.Name, en.Date from Bond as en left join EntryType as et on et.guid = en.TypeGUID
	if (@ObjName = 'Trans')
		select tr.GUID, TypeGUID, tr.Number, '' as Code, tt.Name, tr.Date from Trans as tr left join TransType as tt on tt.guid = tr.TypeGUID
	if (@ObjName = 'Entry')
		select en.GUID, TypeGUID, en.Number, '' as Code, et.Name, en.Date from Entry as en left join EntryType as et on et.guid = en.TypeGUID
	if (@ObjName = 'EntryDetail')
		select ed.GUID, TypeGUID, bu.Number, '' as Code, et.Name, bu.Date from EntryDetail as ed left join Entry as bu on bu.GUID = ed.ParentGUID left join EntryType as et on et.guid = bu.TypeGUID
end
else
begin
	if (@ObjName = 'Bill')
		select bu.GUID, TypeGUID, bu.Number, '' as Code, bt.Name, bu.Date from Bill as bu left join BillType as bt on bt.guid = bu.TypeGUID
		where BranchGUID = @SubGUID
	if (@ObjName = 'BillItem')
		select bi.GUID, TypeGUID, bi.Number, '' as Code, bt.Name, bu.Date from BillItem as bi left join Bill as bu on bu.GUID = bi.ParentGUID left join BillType as bt on bt.guid = bu.TypeGUID
		where BranchGUID = @SubGUID
	if (@ObjName = 'Bond')
		select en.GUID, TypeGUID, en.Number, '' as Code, et.Name, en.Date from Bond as en left join EntryType as et on et.guid = en.TypeGUID
		where BranchGUID = @SubGUID
	if (@ObjName = 'Trans')
		select tr.GUID, TypeGUID, tr.Number, '' as Code, tt.Name, tr.Date from Trans as tr left join TransType as tt on tt.guid = tr.TypeGUID
		where BranchGUID = @SubGUID
	if (@ObjName = 'Entry')
		select en.GUID, TypeGUID, en.Number, '' as Code, et.Name, en.Date from Entry as en left join EntryType as et on et.guid = en.TypeGUID
		where BranchGUID = @SubGUID
	if (@ObjName = 'EntryDetail')
		select ed.GUID, TypeGUID, ed.Number, '' as Code, et.Name, bu.Date from EntryDetail as ed left join Entry as bu on bu.GUID = ed.ParentGUID left join EntryType as et on et.guid = bu.TypeGUID
		where BranchGUID = @SubGUID
end


if (@ObjName = 'MatGroup')
	select mt.GUID, 0x00 as TypeGUID, mt.Number, mt.Code, mt.Name, null as Date from MatGroup as mt
if (@ObjName = 'Account')
	select ac.GUID, 0x00 as TypeGUID, ac.Number, ac.Code, ac.Name, null as Date from Account as ac
if (@ObjName = 'AccGroup')
	select mt.GUID, 0x00 as TypeGUID, mt.Number, mt.Code, mt.Name, null as Date from AccGroup as mt
if (@ObjName = 'Material')
	select mt.GUID, 0x00 as TypeGUID, mt.Number, mt.Code, mt.Name, null as Date from Material as mt
if (@ObjName = 'Store')
	select mt.GUID, 0x00 as TypeGUID, mt.Number, mt.Code, mt.Name, null as Date from Store as mt
if (@ObjName = 'CostCenter')
	select mt.GUID, 0x00 as TypeGUID, mt.Number, mt.Code, mt.Name, null as Date from CostCenter as mt

if (@ObjName = 'BillType')
	select mt.GUID, 0x00 as TypeGUID, mt.Number, mt.Code, mt.Name, null as Date from BillType as mt
if (@ObjName = 'EntryType')
	select mt.GUID, 0x00 as TypeGUID, mt.Number, mt.Code, mt.Name, null as Date from EntryType as mt
if (@ObjName = 'TransType')
	select mt.GUID, 0x00 as TypeGUID, mt.Number, mt.Code, mt.Name, null as Date from TransType as mt
if (@ObjName = 'ProdType')
	select mt.GUID, 0x00 as TypeGUID, mt.Number, mt.Code, mt.Name, null as Date from ProdType as mt

", Conn);

            // AddWithValue takes the parameter type from the value: a string for the name and a
            // GUID for the branch.
            da.SelectCommand.Parameters.AddWithValue("@ObjName", objName);
            da.SelectCommand.Parameters.AddWithValue("@SubGUID", subGUID);

            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Sends the object name and a row table to the Repl2_CheckSumRows procedure on
        /// BaseClass.GetConnection() as a table-valued parameter, with no time limit, and returns
        /// every result set the procedure produces. The table's columns must match the procedure's
        /// table type by position.
        /// </summary>
        public static DataSet GetResultOfCheckSum(string objName, DataTable dataTable)
        {
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            try
            {
                SqlDataAdapter da = new SqlDataAdapter("Repl2_CheckSumRows", (SqlConnection)BaseClass.GetConnection());
                da.SelectCommand.CommandType = CommandType.StoredProcedure;
                da.SelectCommand.CommandTimeout = 0;
                da.SelectCommand.Parameters.AddWithValue("@ObjName", objName);
                SqlParameter arg = new SqlParameter("@rowsTbl", dataTable);
                arg.SqlDbType = SqlDbType.Structured;
                da.SelectCommand.Parameters.Add(arg);
                DataSet ds = new DataSet();
                da.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
