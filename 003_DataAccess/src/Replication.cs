/*
 * Copies change records between a local database and a publisher database over two shared static
 * connections, m_localConn and m_publisherConn, which EstablishConnection must open before any
 * method that uses them directly. Push reads unpublished rows of the local Repl_trans log, and
 * PushArtical replays each one on the publisher inside a publisher transaction, then marks it
 * published locally. Pull reads this subscriber's unpublished Repl_SubTrans rows joined to
 * Repl_trans on the publisher, and PullArtical replays each one locally inside a local
 * transaction, then marks it published on the publisher. Both directions rebuild the master row
 * from all of its columns and re-copy fixed lists of child tables through the Push_ and Pull_
 * detail helpers. The remaining methods read and update repl_Sub, record session SPIDs, and call
 * stored procedures for triggers, linked servers and a server-side pull and push.
 */
using System;
using System.Linq;

namespace DataAccess
{
    using System;
    using System.Data.SqlClient;
    using System.Data;
    
    /// <summary>
    /// Every method and field is static, so the two connection fields are shared by all callers in
    /// the process, and each push or pull run reuses whatever EstablishConnection last opened.
    /// </summary>
    public class Replication : BaseClass
    {
        /// <summary>
        /// Publisher connection, created and opened by EstablishConnection; GetSubscriberRow,
        /// setSubSPID, zeroSubSPID, GetNeedPullArtiles, GetRecDataRowFromPublisher, the Pull_
        /// helpers and PushArtical use it with no check that it is open.
        /// </summary>
        public static SqlConnection m_publisherConn = null;
        /// <summary>
        /// Local connection built from BaseClass.connectionString; EstablishConnection closes and
        /// reopens it on each call, and GetNeedPushArtiles, the local SPID updates, the Push_
        /// helpers' reads and PullArtical's transaction all run on it.
        /// </summary>
        public static SqlConnection m_localConn = null;
        /// <summary>
        /// Option name whose value holds one of the ReplState strings;
        /// Subscriber_ConfigRestoredData writes the same name as a literal in its SQL rather than
        /// through this field.
        /// </summary>
        public static string Option_ReplState = "ReplState";

        //Establish connection to Publisher ignoring the current connection
        //this method used in case of pull artilces from publisher
        public static bool EstablishConnection(DataRow conInfoRow)
        {
            // The SqlConnection object is created once and then kept for later calls.
            if(m_localConn == null)
            {
                m_localConn = new SqlConnection();
            }
            // Closing first is required because SqlConnection refuses a new ConnectionString while
            // it is open.
            if (m_localConn.State == ConnectionState.Open) { m_localConn.Close(); }
            m_localConn.ConnectionString = BaseClass.connectionString;
            m_localConn.Open();
            if (m_publisherConn == null)
            {
                m_publisherConn = new SqlConnection();
            }

            // The row's PubConnTimeOut column is not copied into conInfo; only server, database,
            // integrated flag, user name and password are.
            BaseClass.ConnectionInfo conInfo = new BaseClass.ConnectionInfo();
            conInfo.ServerName = (string)conInfoRow["PubConnServerName"];
            conInfo.DataBaseName = (string)conInfoRow["PubConnDataBaseName"];
            conInfo.Integrated = (int)conInfoRow["PubConnIntegrated"];
            conInfo.userName = (string)conInfoRow["PubConnuserName"];
            conInfo.password = (string)conInfoRow["PubConnPassword"];
            // The publisher connection gets a new connection string and is opened only when it is
            // not already open, so a second call with a different conInfoRow keeps using the
            // publisher opened earlier.
            if (m_publisherConn.State != ConnectionState.Open)
            {
                m_publisherConn.ConnectionString = conInfo.GetConnectionString();
                m_publisherConn.Open();
            }
            return true;
        }

        /// <summary>
        /// The three state strings for a database: none, publisher, subscriber.
        /// Subscriber_ConfigRestoredData writes the literal 'sub', which matches ReplState_Sub.
        /// </summary>
        public class ReplState
        {
            public static string ReplState_Non = "non";
            public static string ReplState_Pub = "pub";
            public static string ReplState_Sub = "sub";
        }

        /// <summary>
        /// Passes twelve columns of a repl_Sub-shaped row to the Repl_Sub_UpdateInsert procedure
        /// inside a named read-committed transaction on the BaseClass connection, which must
        /// already be open because BeginTransaction requires it. The row must carry all twelve
        /// columns, or the indexer throws before the transaction starts. Returns the row's GUID
        /// after commit, or Guid.Empty after rolling back when the procedure or commit throws; the
        /// exception is not rethrown, so callers detect failure only by the empty GUID.
        /// </summary>
        public static Guid Repl_Sup_UpdateInsertCard(DataRow dr)
         {
            Guid ret;
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand("Repl_Sub_UpdateInsert", conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@GUID", dr["GUID"]));
            cmd.Parameters.Add(new SqlParameter("@Name", dr["Name"]));
            cmd.Parameters.Add(new SqlParameter("@password", dr["password"]));
            cmd.Parameters.Add(new SqlParameter("@SnapshotGenerated", dr["SnapshotGenerated"]));
            cmd.Parameters.Add(new SqlParameter("@SPID", dr["SPID"]));
            cmd.Parameters.Add(new SqlParameter("@CurDBState", dr["CurDBState"]));
            cmd.Parameters.Add(new SqlParameter("@PubConnServerName", dr["PubConnServerName"]));
            cmd.Parameters.Add(new SqlParameter("@PubConnDataBaseName", dr["PubConnDataBaseName"]));
            cmd.Parameters.Add(new SqlParameter("@PubConnIntegrated", dr["PubConnIntegrated"]));
            cmd.Parameters.Add(new SqlParameter("@PubConnuserName", dr["PubConnuserName"]));
            cmd.Parameters.Add(new SqlParameter("@PubConnPassword", dr["PubConnPassword"]));
            cmd.Parameters.Add(new SqlParameter("@PubConnTimeOut", dr["PubConnTimeOut"]));
            
            // The name given here is the one passed to Rollback in the catch, which rolls back to
            // this named transaction.
            SqlTransaction pubTrans = conn.BeginTransaction(IsolationLevel.ReadCommitted, "Trans_Repl_Sup_UpdateInsert");
            cmd.Transaction = pubTrans;

            try
            {
                cmd.ExecuteNonQuery();
                pubTrans.Commit();
                // The returned GUID comes from the input row through DbConst.Fields.FldGUID, not
                // from anything the procedure returns.
                ret = (Guid)dr[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                string strErr = ex.Message;
                pubTrans.Rollback("Trans_Repl_Sup_UpdateInsert");
                ret = Guid.Empty;
            }

            return ret;
        }
        /// <summary>
        /// Returns every repl_Sub row ordered by Number, or an empty table when there are none. If
        /// the BaseClass connection is closed, Fill opens it for the query and closes it again.
        /// </summary>
        public static DataTable GetRepl_SubTable()
        {
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            string strSQL = "select * FROM repl_Sub ORDER BY Number";

            SqlDataAdapter da = new SqlDataAdapter(strSQL, conn);
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Removes every row of Repl_Sub with TRUNCATE. Unlike the Fill-based readers,
        /// ExecuteNonQuery needs the BaseClass connection already open. Returns true or throws.
        /// </summary>
        public static bool Repl_EmptySubTable()
        {
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            string strSQL = "truncate table Repl_Sub";

            SqlCommand cmd = new SqlCommand(strSQL, conn);
            cmd.ExecuteNonQuery();
            return true;
        }

        //In case of a subscriber the connection information to publisher that exists in repl_Sub table
        public static DataRow GetPublisherConnectionInfo()
        {
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            string strSQL = "select TOP 1 * FROM repl_Sub";

            SqlDataAdapter da = new SqlDataAdapter(strSQL, conn);
            DataTable dt = new DataTable();
            da.Fill(dt);
            if(dt == null || dt.Rows.Count == 0)
            {
                return null;
            }
            return dt.Rows[0];
        }

        public static DataRow GetSubscriberRow(string subName, string subPass)
        {
            string strSQL = "select *, @@SPID AS subSPID FROM repl_sub where Name = @Name AND Password = @Pass";
            SqlDataAdapter da = new SqlDataAdapter(strSQL, m_publisherConn);
            SqlParameter param = new SqlParameter("@Name", subName);
            SqlParameter param1 = new SqlParameter("@Pass", subPass);
            da.SelectCommand.Parameters.Add(param);
            da.SelectCommand.Parameters.Add(param1);
            DataTable dt = new DataTable();
            da.Fill(dt);
            if (dt == null) return null;
            if (dt.Rows.Count <= 0) return null;
            return dt.Rows[0];
        }

        /// <summary>
        /// True when the local repl_sub table has a row with SnapshotGenerated = 1 and curDBState
        /// 'Pub'. Any exception from the query, including a missing table, is caught and reported
        /// as false, so false does not tell an error from an empty result.
        /// </summary>
        public static bool isCurrentDataBuplisher()
        {
            string strSQL = "select * FROM repl_sub where SnapshotGenerated = 1 and curDBState = 'Pub'";
            SqlDataAdapter da = new SqlDataAdapter(strSQL, (SqlConnection)BaseClass.GetConnection());
            DataTable dt = new DataTable();
            try
            {
                da.Fill(dt);
                if(dt.Rows.Count > 0)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Same pattern as isCurrentDataBuplisher but with no SnapshotGenerated condition: true
        /// when any local repl_sub row has curDBState 'Sub', false when none does or the query
        /// throws.
        /// </summary>
        public static bool isCurrentDataSubsecriber()
        {
            string strSQL = "select * FROM repl_sub where curDBState = 'Sub'";
            SqlDataAdapter da = new SqlDataAdapter(strSQL, (SqlConnection)BaseClass.GetConnection());
            DataTable dt = new DataTable();
            try
            {
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        public static bool setSubSPID(Guid subGUID)
        {
            string Sql = "Update repl_sub set SPID = @@SPID where GUID = @subGUID";
            SqlCommand cmd = new SqlCommand(Sql, m_publisherConn);
            SqlParameter param = new SqlParameter("@subGUID", subGUID);
            cmd.Parameters.Add(param);
            cmd.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Resets the publisher-side SPID written by setSubSPID to 0 for the same subscriber GUID;
        /// returns true even when no row matches.
        /// </summary>
        public static bool zeroSubSPID(Guid subGUID)
        {
            string Sql = "Update repl_sub set SPID = 0 where GUID = @subGUID";
            SqlCommand cmd = new SqlCommand(Sql, m_publisherConn);
            SqlParameter param = new SqlParameter("@subGUID", subGUID);
            cmd.Parameters.Add(param);
            cmd.ExecuteNonQuery();
            return true;
        }
        /// <summary>
        /// Local counterpart of setSubSPID: stores the session id of m_localConn in the local
        /// repl_sub row with that GUID.
        /// </summary>
        public static bool setLocalSubSPID(Guid subGUID)
        {
            string Sql = "Update repl_sub set SPID = @@SPID where GUID = @subGUID";
            SqlCommand cmd = new SqlCommand(Sql, m_localConn);
            SqlParameter param = new SqlParameter("@subGUID", subGUID);
            cmd.Parameters.Add(param);
            cmd.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Local counterpart of zeroSubSPID: writes 0 into the local repl_sub row's SPID through
        /// m_localConn.
        /// </summary>
        public static bool zeroLocalSubSPID(Guid subGUID)
        {
            string Sql = "Update repl_sub set SPID = 0 where GUID = @subGUID";
            SqlCommand cmd = new SqlCommand(Sql, m_localConn);
            SqlParameter param = new SqlParameter("@subGUID", subGUID);
            cmd.Parameters.Add(param);
            cmd.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Reads the local Repl_trans rows with published = 0 on m_localConn, ordered by Number, so
        /// a caller replaying them with PushArtical in turn follows that order. Each row carries
        /// the ActionType, ObjectType, ObjectGUID and GUID columns PushArtical reads.
        /// </summary>
        public static DataTable GetNeedPushArtiles()
        {
            string strSQL = "select * from Repl_trans where published = 0 ORDER By [Number]";
            SqlDataAdapter da = new SqlDataAdapter(strSQL, m_localConn);
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Runs on the publisher and joins each unpublished Repl_SubTrans row for this subscriber
        /// to its Repl_trans change row, ordered by the Repl_SubTrans Number. Both tables have a
        /// GUID column, so the stGUID and tGUID aliases name them apart; PullArtical reads stGUID
        /// to mark the Repl_SubTrans row and ActionType, ObjectType and ObjectGUID from the change.
        /// </summary>
        public static DataTable GetNeedPullArtiles(Guid subGUID)
        {
            string strSQL = "select st.guid as stGUID, t.GUID AS tGUID, * from Repl_trans as t inner join Repl_SubTrans as st on st.TransGUID = t.GUID where st.published = 0 AND st.subGUID = @SubGUID ORDER By st.[Number]";
            SqlDataAdapter da = new SqlDataAdapter(strSQL, m_publisherConn);
            SqlParameter param1 = new SqlParameter("@subGUID", subGUID);
            da.SelectCommand.Parameters.Add(param1);
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns every row of DetailTable whose ParentField equals ParentGUID, read through
        /// whichever connection the caller passes. The table and field names go into the SQL text
        /// as given; only the GUID value is a parameter. An empty table is returned when the parent
        /// has no children.
        /// </summary>
        public static DataTable GetRowsOfParentGUID(Guid ParentGUID, string ParentField, string DetailTable, SqlConnection conn)
        {
            string strSQL = "select * from " + DetailTable + " WHERE " + ParentField + " = @ParentGUID";
            SqlDataAdapter da = new SqlDataAdapter(strSQL, conn);
            SqlParameter param1 = new SqlParameter("@ParentGUID", ParentGUID);
            da.SelectCommand.Parameters.Add(param1);
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        public static void Push_Insert_DetailOfArtical(DataRow artRow, string TableMaster, string TableDetail, string FieldParent, SqlCommand pubCmd)
        {
            Guid ParentGUID = (Guid)artRow["ObjectGUID"];
            {
                DataTable dtDetail = Replication.GetRowsOfParentGUID(ParentGUID, FieldParent, TableDetail, m_localConn);
                foreach (DataRow rowDetail in dtDetail.Rows)
                {
                    string strSql = "INSERT INTO " + TableDetail + " SELECT ";
                    foreach (DataColumn col in rowDetail.Table.Columns)
                    {
                        strSql = strSql + "@" + col.ColumnName + ",";
                    }
                    // Every column appends '@name,', and TrimEnd removes the last comma so the
                    // select list is well formed.
                    strSql = strSql.TrimEnd(',');

                    pubCmd.CommandText = strSql;
                    // pubCmd is shared with the master statement and the other detail tables, so
                    // its parameters are cleared to bind only this row's values.
                    pubCmd.Parameters.Clear();

                    foreach (DataColumn col in rowDetail.Table.Columns)
                    {
                        pubCmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, rowDetail[col.ColumnName]));
                    }
                    pubCmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Replaces the publisher's child rows rather than updating them: it first deletes every
        /// TableDetail row whose FieldParent equals the object's GUID, then inserts the current
        /// local children the same way Push_Insert_DetailOfArtical does. Children removed locally
        /// therefore disappear on the publisher, and a parent with no local children ends with
        /// none. The delete runs through pubCmd inside the publisher transaction.
        /// </summary>
        public static void Push_Update_DetailOfArtical(DataRow artRow, string TableMaster, string TableDetail, string FieldParent, SqlCommand pubCmd)
        {
            Guid ParentGUID = (Guid)artRow["ObjectGUID"];

            string SqlMasterString = "DELETE " + TableDetail + " WHERE " + FieldParent + " = @OjectGUID";
            pubCmd.CommandText = SqlMasterString;
            pubCmd.Parameters.Clear();
            pubCmd.Parameters.Add(new SqlParameter("@OjectGUID", ParentGUID));
            pubCmd.ExecuteNonQuery();

            // The local read happens after the publisher delete, on m_localConn and outside the
            // publisher transaction.
            DataTable dtDetail = Replication.GetRowsOfParentGUID(ParentGUID, FieldParent, TableDetail, m_localConn);
            foreach (DataRow rowDetail in dtDetail.Rows)
            {
                string strSql = "INSERT INTO " + TableDetail + " SELECT ";
                foreach (DataColumn col in rowDetail.Table.Columns)
                {
                    strSql = strSql + "@" + col.ColumnName + ",";
                }
                strSql = strSql.TrimEnd(',');

                pubCmd.CommandText = strSql;
                pubCmd.Parameters.Clear();

                foreach (DataColumn col in rowDetail.Table.Columns)
                {
                    pubCmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, rowDetail[col.ColumnName]));
                }
                pubCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same steps as Push_Insert_DetailOfArtical in the other direction: child rows are read
        /// from the publisher through m_publisherConn and inserted through subCmd, which
        /// PullArtical passes as its locCmd bound to the local transaction.
        /// </summary>
        public static void Pull_Insert_DetailOfArtical(DataRow artRow, string TableMaster, string TableDetail, string FieldParent, SqlCommand subCmd)
        {
            Guid ParentGUID = (Guid)artRow["ObjectGUID"];
            {
                DataTable dtDetail = Replication.GetRowsOfParentGUID(ParentGUID, FieldParent, TableDetail, m_publisherConn);
                foreach (DataRow rowDetail in dtDetail.Rows)
                {
                    string strSql = "INSERT INTO " + TableDetail + " SELECT ";
                    foreach (DataColumn col in rowDetail.Table.Columns)
                    {
                        strSql = strSql + "@" + col.ColumnName + ",";
                    }
                    strSql = strSql.TrimEnd(',');

                    subCmd.CommandText = strSql;
                    subCmd.Parameters.Clear();

                    foreach (DataColumn col in rowDetail.Table.Columns)
                    {
                        subCmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, rowDetail[col.ColumnName]));
                    }
                    subCmd.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// Deletes the local child rows of the object and re-inserts the publisher's current ones,
        /// both through the caller's local-transaction command, so they are undone together with
        /// the master change when PullArtical rolls back.
        /// </summary>
        public static void Pull_Update_DetailOfArtical(DataRow artRow, string TableMaster, string TableDetail, string FieldParent, SqlCommand subCmd)
        {
            Guid ParentGUID = (Guid)artRow["ObjectGUID"];

            string SqlMasterString = "DELETE " + TableDetail + " WHERE " + FieldParent + " = @OjectGUID";
            subCmd.CommandText = SqlMasterString;
            subCmd.Parameters.Clear();
            subCmd.Parameters.Add(new SqlParameter("@OjectGUID", ParentGUID));
            subCmd.ExecuteNonQuery();

            DataTable dtDetail = Replication.GetRowsOfParentGUID(ParentGUID, FieldParent, TableDetail, m_publisherConn);
            foreach (DataRow rowDetail in dtDetail.Rows)
            {
                string strSql = "INSERT INTO " + TableDetail + " SELECT ";
                foreach (DataColumn col in rowDetail.Table.Columns)
                {
                    strSql = strSql + "@" + col.ColumnName + ",";
                }
                strSql = strSql.TrimEnd(',');

                subCmd.CommandText = strSql;
                subCmd.Parameters.Clear();

                foreach (DataColumn col in rowDetail.Table.Columns)
                {
                    subCmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, rowDetail[col.ColumnName]));
                }
                subCmd.ExecuteNonQuery();
            }
        }


        //This method works with publisher to insert, update or delete artical   
        public static bool PushArtical(DataRow artRow)
        {
            // The transaction covers only publisher writes; the local reads in the Push_ helpers
            // and the final flag update run outside it.
            SqlTransaction pubTrans = m_publisherConn.BeginTransaction();
            try
            {
                // pubCmd carries the publisher transaction and is reused for the master statement
                // and every detail statement; locCmd has no transaction and is used only to set
                // the published flag after commit.
                SqlCommand pubCmd = new SqlCommand("", m_publisherConn, pubTrans);
                SqlCommand locCmd = new SqlCommand("", m_localConn);
                //Get record from local corresponding with artical
                //Insert into publisher
                if ((string)artRow["ActionType"] == "Insert")
                {
                    string strTable = (string)artRow["ObjectType"];
                    Guid tGuid = (Guid)artRow["ObjectGUID"];
                    DataRow row = DbTools.GetRecDataRow(strTable, tGuid, null);
                    if (row != null)
                    {
                        // Builds a positional INSERT from every column of the local row, so a Doc
                        // row with columns GUID and Name gives 'INSERT INTO Doc SELECT
                        // @GUID,@Name'.
                        string strSql = "INSERT INTO " + strTable + " SELECT ";
                        foreach (DataColumn col in row.Table.Columns)
                        {
                            strSql = strSql + "@" + col.ColumnName + ",";
                        }
                        strSql = strSql.TrimEnd(',');


                        pubCmd.CommandText = strSql;
                        pubCmd.Parameters.Clear();
                        foreach (DataColumn col in row.Table.Columns)
                        {
                            pubCmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, row[col.ColumnName]));
                        }
                           
                        pubCmd.ExecuteNonQuery();

                        // Child tables are copied after the master row, inside the same
                        // transaction. Each ObjectType listed below names its child tables and the
                        // column holding the parent GUID; an ObjectType not listed copies only the
                        // master row.
                        if ((string)artRow["ObjectType"] == "AttParamCalcTemplate")
                        {
                            Push_Insert_DetailOfArtical(artRow, "AttParamCalcTemplate", "AttParamCalculated", "ParentGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "AttParamCalcTemplate", "ParamValueLevels", "ParentGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "AttendanceSys")
                        {
                            Push_Insert_DetailOfArtical(artRow, "AttendanceSys", "AttendanceSysDetail", "ParentGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "AttendanceSys", "AttSysClassic", "AttSysGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "AttendanceSys", "AttSysSeparate", "ParentGUID", pubCmd);
                        }

                        if ((string)artRow["ObjectType"] == "CouponDesign")
                        {
                            Push_Insert_DetailOfArtical(artRow, "CouponDesign", "CouponDesignColDetail", "ParentGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "CouponDesign", "CouponDesignDetail", "ParentGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "EmpInfo")
                        {
                            Push_Insert_DetailOfArtical(artRow, "EmpInfo", "Compensation", "EmpGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "EmpInfo", "Discount", "EmpGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "EmpInfo", "Eduachieve", "EmpGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "EmpInfo", "Penalty", "EmpGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "EmpInfo", "Reward", "EmpGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "EmpInfo", "Salary", "EmpGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "EmpInfo", "SocialInsurance", "EmpGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PFTemplate")
                        {
                            Push_Insert_DetailOfArtical(artRow, "PFTemplate", "PFTemplateField", "PFTemplateGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PF")
                        {
                            Push_Insert_DetailOfArtical(artRow, "PF", "PFValue", "PFGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "EmpInfoDesignRep")
                        {
                            Push_Insert_DetailOfArtical(artRow, "EmpInfoDesignRep", "EmpInfoDesignRepDetail", "ParentGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "Doc")
                        {
                            Push_Insert_DetailOfArtical(artRow, "Doc", "DocAttachFile", "ParentGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PeriodSys")
                        {
                            Push_Insert_DetailOfArtical(artRow, "PeriodSys", "PeriodSysAttSys", "PeriodSysGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "Users")
                        {
                            Push_Insert_DetailOfArtical(artRow, "Users", "Permission", "UserGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "UpgradeSalary")
                        {
                            Push_Insert_DetailOfArtical(artRow, "UpgradeSalary", "Permission", "ParentGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "ReportTemplate")
                        {
                            Push_Insert_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateField", "ParentGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateFilter", "ParentGUID", pubCmd);
                            Push_Insert_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateGrouping", "ParentGUID", pubCmd);
                        }
                    }
                }
                //Get record from local corresponding with artical
                //Update into publisher
                if ((string)artRow["ActionType"] == "Update")
                {
                    string strTable = (string)artRow["ObjectType"];
                    Guid tGuid = (Guid)artRow["ObjectGUID"];
                    DataRow row = DbTools.GetRecDataRow(strTable, tGuid, null);
                    if (row != null)
                    {
                        // Sets every local column by name, so columns GUID and Name give 'Update T
                        // set GUID = @GUID,Name = @Name WHERE GUID = @OjectGUID'.
                        string strSql = "Update " + strTable + " set ";
                        foreach (DataColumn col in row.Table.Columns)
                        {
                            strSql = strSql + col.ColumnName + " = @" + col.ColumnName + ",";
                        }
                        strSql = strSql.TrimEnd(',');
                        strSql = strSql + " WHERE GUID = @OjectGUID";

                        pubCmd.CommandText = strSql;
                        pubCmd.Parameters.Clear();

                        foreach (DataColumn col in row.Table.Columns)
                        {
                            pubCmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, row[col.ColumnName]));
                        }
                        pubCmd.Parameters.Add(new SqlParameter("@OjectGUID", tGuid));
                        // If the publisher has no row with this GUID, the UPDATE changes nothing
                        // and does not fail, yet the detail tables below are still deleted and
                        // re-inserted.
                        pubCmd.ExecuteNonQuery();

                        if ((string)artRow["ObjectType"] == "AttParamCalcTemplate")
                        {
                            Push_Update_DetailOfArtical(artRow, "AttParamCalcTemplate", "AttParamCalculated", "ParentGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "AttParamCalcTemplate", "ParamValueLevels", "ParentGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "AttendanceSys")
                        {
                            Push_Update_DetailOfArtical(artRow, "AttendanceSys", "AttendanceSysDetail", "ParentGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "AttendanceSys", "AttSysClassic", "AttSysGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "AttendanceSys", "AttSysSeparate", "ParentGUID", pubCmd);
                        }

                        if ((string)artRow["ObjectType"] == "CouponDesign")
                        {
                            Push_Update_DetailOfArtical(artRow, "CouponDesign", "CouponDesignColDetail", "ParentGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "CouponDesign", "CouponDesignDetail", "ParentGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "EmpInfo")
                        {
                            Push_Update_DetailOfArtical(artRow, "EmpInfo", "Compensation", "EmpGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "EmpInfo", "Discount", "EmpGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "EmpInfo", "Eduachieve", "EmpGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "EmpInfo", "Penalty", "EmpGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "EmpInfo", "Reward", "EmpGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "EmpInfo", "Salary", "EmpGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "EmpInfo", "SocialInsurance", "EmpGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PFTemplate")
                        {
                            Push_Update_DetailOfArtical(artRow, "PFTemplate", "PFTemplateField", "PFTemplateGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PF")
                        {
                            Push_Update_DetailOfArtical(artRow, "PF", "PFValue", "PFGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "EmpInfoDesignRep")
                        {
                            Push_Update_DetailOfArtical(artRow, "EmpInfoDesignRep", "EmpInfoDesignRepDetail", "ParentGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "Doc")
                        {
                            Push_Update_DetailOfArtical(artRow, "Doc", "DocAttachFile", "ParentGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PeriodSys")
                        {
                            Push_Update_DetailOfArtical(artRow, "PeriodSys", "PeriodSysAttSys", "PeriodSysGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "Users")
                        {
                            Push_Update_DetailOfArtical(artRow, "Users", "Permission", "UserGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "UpgradeSalary")
                        {
                            Push_Update_DetailOfArtical(artRow, "UpgradeSalary", "Permission", "ParentGUID", pubCmd);
                        }
                        if ((string)artRow["ObjectType"] == "ReportTemplate")
                        {
                            Push_Update_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateField", "ParentGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateFilter", "ParentGUID", pubCmd);
                            Push_Update_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateGrouping", "ParentGUID", pubCmd);
                        }
                    }
                }
                // Only the master row is deleted by GUID; child tables on the publisher are not
                // touched, and the local row is not read for a delete.
                if ((string)artRow["ActionType"] == "Delete")
                {
                    string strTable = (string)artRow["ObjectType"];
                    Guid tGuid = (Guid)artRow["ObjectGUID"];
                    string SqlString = "DELETE " + strTable + " WHERE GUID = @OjectGUID";
                    pubCmd.CommandText = SqlString;
                    pubCmd.Parameters.Clear();
                    pubCmd.Parameters.Add(new SqlParameter("@OjectGUID", tGuid));
                    pubCmd.ExecuteNonQuery();
                }

                // After Commit, pubTrans.Connection is null, so if the flag update below then
                // fails, the catch skips Rollback and only rethrows; the change stays on the
                // publisher while the Repl_trans row stays unpublished and GetNeedPushArtiles
                // returns it again.
                pubTrans.Commit();

                // The log row is marked published once the publisher transaction has committed, so it is
                // not selected again by GetNeedPushArtiles.
                locCmd.CommandText = "update Repl_trans set published = 1 where guid = @TransGuid";
                // artRow["GUID"] is the Repl_trans row's own GUID, separate from ObjectGUID, which
                // names the replicated row.
                locCmd.Parameters.Add(new SqlParameter("@TransGuid", artRow["GUID"]));
                locCmd.ExecuteNonQuery();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // Only a SqlException before the commit is rolled back here. Any other exception leaves
                // the try block without a rollback or commit.
                if (pubTrans.Connection != null)
                    pubTrans.Rollback();
                // throw ex rethrows the same exception object but replaces its stack trace with
                // one starting in this method.
                throw ex;
            }
            // Reached only when no exception escaped; failure is reported by exceptions, never by
            // a false result.
            return true;
        }

        //This method works with subscriber to insert, update or delete artical   
        public static bool PullArtical(DataRow artRow)
        {
            // This transaction belongs to m_localConn; every local write below goes through
            // locCmd, which is bound to it.
            SqlTransaction pubTrans = m_localConn.BeginTransaction();
            try
            {
                // subCmd runs on the publisher without a transaction and is used only after the
                // local commit, to set the published flag.
                SqlCommand subCmd = new SqlCommand("", m_publisherConn);
                SqlCommand locCmd = new SqlCommand("", m_localConn, pubTrans);

                if ((string)artRow["ActionType"] == "Insert")
                {
                    string strTable = (string)artRow["ObjectType"];
                    Guid tGuid = (Guid)artRow["ObjectGUID"];
                    // The row is read through m_publisherConn, outside the local transaction. A
                    // null result means no row with that GUID exists on the publisher; nothing is
                    // written locally, but the Repl_SubTrans row is still marked published.
                    DataRow row = Replication.GetRecDataRowFromPublisher(strTable, tGuid);
                    if (row != null)
                    {
                        string strSql = "INSERT INTO " + strTable + " SELECT ";
                        foreach (DataColumn col in row.Table.Columns)
                        {
                            strSql = strSql + "@" + col.ColumnName + ",";
                        }
                        strSql = strSql.TrimEnd(',');

                        locCmd.CommandText = strSql;
                        locCmd.Parameters.Clear();
                        foreach (DataColumn col in row.Table.Columns)
                        {
                            locCmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, row[col.ColumnName]));
                        }
                        locCmd.ExecuteNonQuery();

                        // locCmd is passed to the Pull_ helpers so the child inserts join the
                        // local transaction; the ObjectType-to-child-table lists are the same as
                        // in PushArtical.
                        if ((string)artRow["ObjectType"] == "AttParamCalcTemplate")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "AttParamCalcTemplate", "AttParamCalculated", "ParentGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "AttParamCalcTemplate", "ParamValueLevels", "ParentGUID", locCmd);
                        }

                        if ((string)artRow["ObjectType"] == "AttendanceSys")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "AttendanceSys", "AttendanceSysDetail", "ParentGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "AttendanceSys", "AttSysClassic", "AttSysGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "AttendanceSys", "AttSysSeparate", "ParentGUID", locCmd);
                        }

                        if ((string)artRow["ObjectType"] == "CouponDesign")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "CouponDesign", "CouponDesignColDetail", "ParentGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "CouponDesign", "CouponDesignDetail", "ParentGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "EmpInfo")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "EmpInfo", "Compensation", "EmpGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "EmpInfo", "Discount", "EmpGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "EmpInfo", "Eduachieve", "EmpGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "EmpInfo", "Penalty", "EmpGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "EmpInfo", "Reward", "EmpGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "EmpInfo", "Salary", "EmpGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "EmpInfo", "SocialInsurance", "EmpGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PFTemplate")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "PFTemplate", "PFTemplateField", "PFTemplateGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PF")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "PF", "PFValue", "PFGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "EmpInfoDesignRep")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "EmpInfoDesignRep", "EmpInfoDesignRepDetail", "ParentGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "Doc")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "Doc", "DocAttachFile", "ParentGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PeriodSys")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "PeriodSys", "PeriodSysAttSys", "PeriodSysGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "Users")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "Users", "Permission", "UserGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "UpgradeSalary")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "UpgradeSalary", "Permission", "ParentGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "ReportTemplate")
                        {
                            Pull_Insert_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateField", "ParentGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateFilter", "ParentGUID", locCmd);
                            Pull_Insert_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateGrouping", "ParentGUID", locCmd);
                        }
                    }
                }
                if ((string)artRow["ActionType"] == "Update")
                {
                    string strTable = (string)artRow["ObjectType"];
                    Guid tGuid = (Guid)artRow["ObjectGUID"];
                    DataRow row = Replication.GetRecDataRowFromPublisher(strTable, tGuid);
                    if (row != null)
                    {
                        // Same statement shape as the push update, built from the publisher row's
                        // columns; if no local row has this GUID, nothing changes while the child
                        // tables are still replaced.
                        string strSql = "Update " + strTable + " set ";
                        foreach (DataColumn col in row.Table.Columns)
                        {
                            strSql = strSql + col.ColumnName + " = @" + col.ColumnName + ",";
                        }
                        strSql = strSql.TrimEnd(',');
                        strSql = strSql + " WHERE GUID = @OjectGUID";

                        locCmd.CommandText = strSql;
                        locCmd.Parameters.Clear();

                        foreach (DataColumn col in row.Table.Columns)
                        {
                            locCmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, row[col.ColumnName]));
                        }
                        locCmd.Parameters.Add(new SqlParameter("@OjectGUID", tGuid));
                        locCmd.ExecuteNonQuery();

                        if ((string)artRow["ObjectType"] == "AttParamCalcTemplate")
                        {
                            Pull_Update_DetailOfArtical(artRow, "AttParamCalcTemplate", "AttParamCalculated", "ParentGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "AttParamCalcTemplate", "ParamValueLevels", "ParentGUID", locCmd);
                        }

                        if ((string)artRow["ObjectType"] == "AttendanceSys")
                        {
                            Pull_Update_DetailOfArtical(artRow, "AttendanceSys", "AttendanceSysDetail", "ParentGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "AttendanceSys", "AttSysClassic", "AttSysGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "AttendanceSys", "AttSysSeparate", "ParentGUID", locCmd);
                        }

                        if ((string)artRow["ObjectType"] == "CouponDesign")
                        {
                            Pull_Update_DetailOfArtical(artRow, "CouponDesign", "CouponDesignColDetail", "ParentGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "CouponDesign", "CouponDesignDetail", "ParentGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "EmpInfo")
                        {
                            Pull_Update_DetailOfArtical(artRow, "EmpInfo", "Compensation", "EmpGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "EmpInfo", "Discount", "EmpGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "EmpInfo", "Eduachieve", "EmpGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "EmpInfo", "Penalty", "EmpGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "EmpInfo", "Reward", "EmpGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "EmpInfo", "Salary", "EmpGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "EmpInfo", "SocialInsurance", "EmpGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PFTemplate")
                        {
                            Pull_Update_DetailOfArtical(artRow, "PFTemplate", "PFTemplateField", "PFTemplateGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PF")
                        {
                            Pull_Update_DetailOfArtical(artRow, "PF", "PFValue", "PFGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "EmpInfoDesignRep")
                        {
                            Pull_Update_DetailOfArtical(artRow, "EmpInfoDesignRep", "EmpInfoDesignRepDetail", "ParentGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "Doc")
                        {
                            Pull_Update_DetailOfArtical(artRow, "Doc", "DocAttachFile", "ParentGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "PeriodSys")
                        {
                            Pull_Update_DetailOfArtical(artRow, "PeriodSys", "PeriodSysAttSys", "PeriodSysGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "Users")
                        {
                            Pull_Update_DetailOfArtical(artRow, "Users", "Permission", "UserGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "UpgradeSalary")
                        {
                            Pull_Update_DetailOfArtical(artRow, "UpgradeSalary", "Permission", "ParentGUID", locCmd);
                        }
                        if ((string)artRow["ObjectType"] == "ReportTemplate")
                        {
                            Pull_Update_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateField", "ParentGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateFilter", "ParentGUID", locCmd);
                            Pull_Update_DetailOfArtical(artRow, "ReportTemplate", "ReportTemplateGrouping", "ParentGUID", locCmd);
                        }
                    }
                }

                // Deletes only the master row locally; local child tables are left as they are.
                if ((string)artRow["ActionType"] == "Delete")
                {
                    string strTable = (string)artRow["ObjectType"];
                    Guid tGuid = (Guid)artRow["ObjectGUID"];
                    string SqlString = "DELETE " + strTable + " WHERE GUID = @OjectGUID";
                    locCmd.CommandText = SqlString;
                    locCmd.Parameters.Clear();
                    locCmd.Parameters.Add(new SqlParameter("@OjectGUID", tGuid));
                    locCmd.ExecuteNonQuery();
                }

                // Once committed, pubTrans.Connection is null, so a failure marking the publisher
                // row skips Rollback in the catch; that change then stays unpublished on the
                // publisher and GetNeedPullArtiles returns it again.
                pubTrans.Commit();

                // This is marked on the publisher only after the local commit has succeeded.
                subCmd.CommandText = "update Repl_subTrans set published = 1 where guid = @SubTransGuid";
                // stGUID is the Repl_SubTrans GUID aliased in GetNeedPullArtiles; a row without
                // that column makes the indexer throw ArgumentException, which this catch does not
                // handle.
                subCmd.Parameters.Add(new SqlParameter("@SubTransGuid", artRow["stGUID"]));
                subCmd.ExecuteNonQuery();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // Rollback runs only while the local transaction is still pending, that is, for
                // failures before the commit.
                if (pubTrans.Connection != null)
                    pubTrans.Rollback();
                // A SqlException whose message contains this exact text is swallowed after
                // rollback, so that change is neither applied locally nor marked published, the
                // method returns true, and GetNeedPullArtiles returns the change again. Every
                // other SqlException is rethrown.
                if (!ex.Message.Contains("Can't Delete this employee because it is begin used"))
                {
                    throw ex;
                }
            }
            return true;
        }

        //Get a single row from a specific table in publisher
        public static DataRow GetRecDataRowFromPublisher(string TableName, Guid g)
        {
            DataSet ds = new DataSet(TableName);
            string strSql = "SELECT * FROM " + TableName + " WHERE GUID = '" + g.ToString() + "'";
            SqlCommand cmd = new SqlCommand(strSql, m_publisherConn);
            cmd.CommandType = CommandType.Text;

            SqlDataAdapter Adapter = new SqlDataAdapter();
            Adapter.SelectCommand = cmd;

            Adapter.Fill(ds, TableName);
            if (ds.Tables.Count <= 0) { return null; }
            if (ds.Tables[0].Rows.Count <= 0) { return null; }
            return ds.Tables[0].Rows[0];
        }

        /// <summary>
        /// Sets SnapshotGenerated = 1 on the subscriber's repl_Sub row through the BaseClass
        /// connection; isCurrentDataBuplisher only counts rows that have this flag set together
        /// with curDBState 'Pub'.
        /// </summary>
        public static void SetSubscriber_GenerateSnapshot(Guid subGUID)
        {
            string strSQL = "Update Repl_Sub SET SnapshotGenerated = 1 where GUID = @GUID";
            SqlCommand cmd = new SqlCommand(strSQL, (SqlConnection)BaseClass.GetConnection());
            cmd.Parameters.Add(new SqlParameter("@GUID", subGUID));
            cmd.ExecuteNonQuery();
        }
        public static void Subscriber_ConfigRestoredData(string sub)
        {
            string strSQL = "DELETE Repl_Sub WHERE Name != @Name";
            SqlCommand cmd = new SqlCommand(strSQL, (SqlConnection)BaseClass.GetConnection());
            cmd.Parameters.Add(new SqlParameter("@Name", sub));
            cmd.ExecuteNonQuery();

            cmd.Parameters.Clear();
            cmd.CommandText = "Update Options SET Value = 'sub' where name = 'ReplState'";
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs the Repl_DropAllReplTriggers procedure and then Repl_InitTablesTrigger on one
        /// command; only CommandText changes between the calls, since CommandType stays
        /// StoredProcedure and neither call takes parameters.
        /// </summary>
        public static void Repl_InitTablesTrigger()
        {
            SqlCommand cmd = new SqlCommand("Repl_DropAllReplTriggers", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.ExecuteNonQuery();

            cmd.CommandText = "Repl_InitTablesTrigger";
            cmd.ExecuteNonQuery();
        }
        public static void Repl_DropAllReplTriggers()
        {
            SqlCommand cmd = new SqlCommand("Repl_DropAllReplTriggers", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.ExecuteNonQuery();
        }

        public static void Repl_InitDetailTable()
        {
            SqlCommand cmd = new SqlCommand("Repl_InitDetailTable", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.ExecuteNonQuery();
        }

        public static bool Repl_sp_addlinkedserver(string serverName, bool loginByLocalUser, string remUser, string remPassword)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("sp_dropserver", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@server", serverName));
                cmd.Parameters.Add(new SqlParameter("@droplogins", "droplogins"));
                // sp_dropserver raises an error when no linked server of that name exists yet;
                // that error is ignored so a first-time setup continues to the add.
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch { }

                cmd.CommandText = "sp_addlinkedserver";
                // The same command object is reused for every procedure, so its parameters are
                // cleared before each new procedure's set is added.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@server", serverName));
                cmd.Parameters.Add(new SqlParameter("@srvproduct", "SQL Server"));
                cmd.ExecuteNonQuery();

                cmd.CommandText = "sp_addlinkedsrvlogin";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@rmtsrvname", serverName));
                cmd.Parameters.Add(new SqlParameter("@useself", "false"));
                cmd.Parameters.Add(new SqlParameter("@locallogin", System.DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@rmtuser ", remUser));
                cmd.Parameters.Add(new SqlParameter("@rmtpassword ", remPassword));

                cmd.ExecuteNonQuery();

                cmd.CommandText = "sp_testlinkedserver";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@servername ", serverName));

                cmd.ExecuteNonQuery();
                return true;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Runs the server-side exchange for one subscriber on a new connection from
        /// connectionString, independent of the two shared connections. It reads the subscriber's
        /// Repl_Sub row and calls repl_PullChangesFromSubscriber and then
        /// repl_PushChangesToSubscriber with the same three parameters. Returns "success", or the
        /// message of a SqlException from either call; other exceptions, such as a missing Repl_Sub
        /// row indexing past Rows, propagate. The connection is disposed in every case.
        /// </summary>
        public static string Repl_PullPushSub(Guid subGUID)
        {
            SqlConnection conn = new SqlConnection(connectionString);
            try
            {
                conn.Open();
                DataRow dr = DbTools.GetRec("Repl_Sub", subGUID).Tables[0].Rows[0];

                SqlCommand cmd = new SqlCommand("repl_PullChangesFromSubscriber", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Brackets the four-part-name prefix from the row, so server SRV1 and database Hr
                // give "[SRV1].[Hr]".
                string RemoteDB = "[" + (string)dr["PubConnServerName"] + "].[" + (string)dr["PubConnDataBaseName"] + "]";
                cmd.Parameters.Add(new SqlParameter("@RemoteDB", RemoteDB));
                cmd.Parameters.Add(new SqlParameter("@Subscriper", (string)dr["Name"]));
                cmd.Parameters.Add(new SqlParameter("@Password", (string)dr["password"]));
                // A CommandTimeout of 0 means the command waits with no time limit, and it also
                // applies to the second procedure because the same command object is reused.
                cmd.CommandTimeout = 0;
                cmd.ExecuteNonQuery();

                // Only CommandText changes, so the push procedure receives the same RemoteDB,
                // subscriber name and password parameters as the pull procedure.
                cmd.CommandText = "repl_PushChangesToSubscriber";
                cmd.ExecuteNonQuery();
                return "success";
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                return ex.Message;
            }
            finally
            {
                conn.Dispose();
            }
        }
    }
}
