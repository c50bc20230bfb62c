/*
 * Saves and reads employee time-state records on either SQL Server or Oracle, picking the provider
 * from the shared m_DataType and running commands on the connection from GetConnection. The two
 * save methods copy one DataRow's fields into stored-procedure parameters, run the call inside the
 * caller's transaction, and return the row's GUID on success or Guid.Empty when the provider
 * throws. The employee-state save can also replace that record's child rows in emptimestateDet
 * from a second table, reusing the same command afterwards. On the read side, GetTable fills the
 * shape defined by GetTableSchema from an Oracle reader, turning raw byte columns back into Guid
 * values.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Windows.Forms;
namespace DataAccess
{
    public class ManualTimeState: BaseClass
    {
        public ManualTimeState()
            : base()
        {
        }
        /// <summary>
        /// Sends one manual time-state row to the update-or-insert procedure for the active
        /// database and returns the row's GUID, or Guid.Empty if the provider raised its own
        /// exception type.
        /// </summary>
        public static Guid UpdateInsertManualTimeStates(DataRow r, System.Data.Common.DbTransaction tr)
        {
            Guid rslt = Guid.Empty;

            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcManualTimeState_UpdateInsert,
                    (SqlConnection)GetConnection());

                SqlParameter sqlPrm;
                cmd.CommandType = CommandType.StoredProcedure;
                // The caller's transaction must belong to this provider, or the cast throws; the
                // command then runs inside it, so committing or rolling back stays with the
                // caller.
                cmd.Transaction = (SqlTransaction)tr;
                // The GUID column must hold a Guid; a DBNull here makes the cast throw before
                // anything runs.
                Guid detGUID = (Guid)r[DbConst.Fields.FldGUID];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier);
                sqlPrm.Value = detGUID;
                sqlPrm = cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int);
                // Row values are passed as they are, so a DBNull in the row reaches the procedure
                // as SQL NULL.
                sqlPrm.Value = r[DbConst.Fields.FldNumber];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier);
                sqlPrm.Value = r[DbConst.Fields.FldEmpGUID];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.TimeStateGUID, SqlDbType.UniqueIdentifier);
                sqlPrm.Value = r[DbConst.Fields.FldTimeStateGUID];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.StartDate, SqlDbType.DateTime);
                sqlPrm.Value = r[DbConst.Fields.FldStartDate];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.EndDate, SqlDbType.DateTime);
                sqlPrm.Value = r[DbConst.Fields.FldEndDate];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.UserGUID, SqlDbType.UniqueIdentifier);
                sqlPrm.Value = r[DbConst.Fields.FldUserGUID];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.Notes, SqlDbType.VarChar);
                sqlPrm.Value = r[DbConst.Fields.FldNotes];
                try
                {
                    cmd.ExecuteNonQuery();
                    // The result is set only after the call succeeds, so a failed call keeps
                    // Guid.Empty.
                    rslt = detGUID;
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // Only SqlException is turned into Guid.Empty; any other exception still
                    // propagates, and the finally block disposes the command in both cases.
                    rslt = Guid.Empty;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcMT_INS,
                    (OracleConnection)GetConnection());

                OracleParameter sqlPrm;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = (OracleTransaction)tr;

                // Oracle stores GUIDs as raw bytes, so every Guid is sent through ToByteArray;
                // GetTable reverses this with new Guid(byte[]).
                sqlPrm = cmd.Parameters.Add("GUIDParam", OracleType.Raw);
                sqlPrm.Value = ((Guid)r[DbConst.Fields.FldGUID]).ToByteArray();
                sqlPrm = cmd.Parameters.Add("NumParam", OracleType.Number);
                sqlPrm.Value = r[DbConst.Fields.FldNumber];
                sqlPrm = cmd.Parameters.Add("EmpGUIDParam", OracleType.Raw);
                sqlPrm.Value = ((Guid)r[DbConst.Fields.FldEmpGUID]).ToByteArray();
                sqlPrm = cmd.Parameters.Add("TimeStateGUIDParam", OracleType.Raw);
                sqlPrm.Value = ((Guid)r[DbConst.Fields.FldTimeStateGUID]).ToByteArray();
                sqlPrm = cmd.Parameters.Add("StartDateParam", OracleType.DateTime);
                sqlPrm.Value = r[DbConst.Fields.FldStartDate];
                sqlPrm = cmd.Parameters.Add("EndDateParam", OracleType.DateTime);
                sqlPrm.Value = r[DbConst.Fields.FldEndDate];
                sqlPrm = cmd.Parameters.Add("UserGUIDParam", OracleType.Raw);
                // Unlike the SQL Server branch, the user GUID comes from the current user info,
                // not from the row.
                sqlPrm.Value = (GetCurrentUserInfo().m_Guid).ToByteArray();
                sqlPrm = cmd.Parameters.Add("NotesParam", OracleType.VarChar);
                sqlPrm.Value = r[DbConst.Fields.FldNotes];

                Guid detGUID = (Guid)r[DbConst.Fields.FldGUID];
                try
                {
                    cmd.ExecuteNonQuery();
                    rslt = detGUID;
                }
                catch (System.Data.OracleClient.OracleException ex)
                {
                    // Returning from the catch still runs the finally block, so the command is
                    // disposed before the method exits.
                    return Guid.Empty;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return rslt;
        }
        /// <summary>
        /// Saves one employee time-state row through its stored procedure and, when det is given,
        /// rewrites its child employee rows. Only the SQL Server path exists; for any other
        /// database type nothing runs and Guid.Empty is returned.
        /// </summary>
        public static Guid UpdateInsertEmpTimeStates(DataRow r, System.Data.Common.DbTransaction tr, DataTable det = null)
        {
            Guid rslt = Guid.Empty;

            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcEmpTimeState_UpdateInsert,
                    (SqlConnection)GetConnection());

                SqlParameter sqlPrm;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = (SqlTransaction)tr;
                Guid detGUID = (Guid)r[DbConst.Fields.FldGUID];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier);
                sqlPrm.Value = detGUID;
                sqlPrm = cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int);
                sqlPrm.Value = r[DbConst.Fields.FldNumber];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.Type, SqlDbType.Int);
                sqlPrm.Value = r[DbConst.Fields.FldType];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier);
                sqlPrm.Value = r[DbConst.Fields.FldEmpGUID];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.TimeStateGUID, SqlDbType.UniqueIdentifier);
                sqlPrm.Value = r[DbConst.Fields.FldTimeStateGUID];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.StartDate, SqlDbType.DateTime);
                sqlPrm.Value = r[DbConst.Fields.FldStartDate];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.EndDate, SqlDbType.DateTime);
                sqlPrm.Value = r[DbConst.Fields.FldEndDate];
                sqlPrm = cmd.Parameters.Add("@StartTime", SqlDbType.DateTime);
                sqlPrm.Value = r[DbConst.Fields.FldStartTime];
                sqlPrm = cmd.Parameters.Add("@EndTime", SqlDbType.DateTime);
                sqlPrm.Value = r[DbConst.Fields.FldEndTime];
                sqlPrm = cmd.Parameters.Add("@InSpecificDays", SqlDbType.Bit);
                // These columns are read by literal name, so the row's table must contain them, or
                // the indexer throws before the command runs.
                sqlPrm.Value = r["InSpecificDays"];
                sqlPrm = cmd.Parameters.Add("@InDays", SqlDbType.VarChar);
                sqlPrm.Value = r["InDays"];
                sqlPrm = cmd.Parameters.Add("@EnteredUserGUID", SqlDbType.UniqueIdentifier);
                sqlPrm.Value = r["EnteredUserGUID"];
                sqlPrm = cmd.Parameters.Add("@ApprovedUserGUID", SqlDbType.UniqueIdentifier);
                sqlPrm.Value = r["ApprovedUserGUID"];
                sqlPrm = cmd.Parameters.Add("@Flag", SqlDbType.BigInt);
                sqlPrm.Value = r["Flag"];
                sqlPrm = cmd.Parameters.Add(DbConst.Param.Notes, SqlDbType.VarChar);
                sqlPrm.Value = r[DbConst.Fields.FldNotes];
                sqlPrm = cmd.Parameters.Add("@State", SqlDbType.Int);
                sqlPrm.Value = r["State"];
	sqlPrm = cmd.Parameters.Add("@ForAllEmp", SqlDbType.Bit);
                // A null ForAllEmp is sent as 0 rather than NULL.
                sqlPrm.Value = r.IsNull("ForAllEmp") ? 0 : r["ForAllEmp"];
	sqlPrm = cmd.Parameters.Add("@ForDepGUID", SqlDbType.UniqueIdentifier);
                sqlPrm.Value = r["ForDepGUID"];
	sqlPrm = cmd.Parameters.Add("@ForAttSysGUID", SqlDbType.UniqueIdentifier);
                sqlPrm.Value = r["ForAttSysGUID"];
	sqlPrm = cmd.Parameters.Add("@ForCalcTemplateGUID", SqlDbType.UniqueIdentifier);
                sqlPrm.Value = r["ForCalcTemplateGUID"];
	sqlPrm = cmd.Parameters.Add("@ForClass1", SqlDbType.VarChar);
                sqlPrm.Value = r["ForClass1"];
	sqlPrm = cmd.Parameters.Add("@ForClass2", SqlDbType.VarChar);
                sqlPrm.Value = r["ForClass2"];
	// These columns are optional: Columns.Contains lets tables without them still be saved, and a
	// missing or null value falls back to the default shown instead of DBNull.
	cmd.Parameters.Add(new SqlParameter("@ForJobGUID", (r.Table.Columns.Contains("ForJobGUID") && !r.IsNull("ForJobGUID")) ? r["ForJobGUID"] : Guid.Empty));
	cmd.Parameters.Add(new SqlParameter("@ForClassGUID", (r.Table.Columns.Contains("ForClassGUID") && !r.IsNull("ForClassGUID")) ? r["ForClassGUID"] : Guid.Empty));
	cmd.Parameters.Add(new SqlParameter("@ParentGUID", (r.Table.Columns.Contains("ParentGUID") && !r.IsNull("ParentGUID")) ? r["ParentGUID"] : Guid.Empty));
	cmd.Parameters.Add(new SqlParameter("@ForDetEmp", (r.Table.Columns.Contains("ForDetEmp") && !r.IsNull("ForDetEmp")) ? r["ForDetEmp"] : 0));
	cmd.Parameters.Add(new SqlParameter("@SubType", (r.Table.Columns.Contains("SubType") && !r.IsNull("SubType")) ? r["SubType"] : ""));

                try
                {
                    cmd.ExecuteNonQuery();
                    // The child rows reuse the same command and so stay in the same transaction as
                    // the parent save; if det is null, existing child rows are left untouched.
                    if (det != null)
                    {
                        int index = 0;
                        // Existing child rows of this parent are deleted first and then
                        // reinserted, so the table ends up matching det exactly, and an empty det
                        // clears them all.
                        cmd.CommandText = "DELETE emptimestateDet WHERE ParentGUID = @ParentGUID";
                        cmd.CommandType = CommandType.Text;
                        // The procedure parameters must be cleared, or the text statement would
                        // carry unused parameters along with it.
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlParameter("@ParentGUID", detGUID));
                        cmd.ExecuteNonQuery();

                        foreach (DataRow row in det.Rows)
                        {
                            cmd.CommandText = "INSERT INTO emptimestateDet SELECT @GUID, @Number, @ParentGUID, @EmpGUID, @Notes";
                            cmd.CommandType = CommandType.Text;
                            cmd.Parameters.Clear();
                            cmd.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                            // Number follows det's row order from zero; for three rows the inserts
                            // get 0, 1 and 2, which is the order GetEmpTimeStateDetOf reads them
                            // back in.
                            cmd.Parameters.Add(new SqlParameter("@Number", index));
                            cmd.Parameters.Add(new SqlParameter("@ParentGUID", detGUID));
                            // Each detail row needs a non-null Guid EmpGUID, or the cast throws; a
                            // null Notes is stored as an empty string.
                            cmd.Parameters.Add(new SqlParameter("@EmpGUID", (Guid)row["EmpGUID"]));
                            cmd.Parameters.Add(new SqlParameter("@Notes", row.IsNull("Notes") ? "" : row["Notes"]));
                            cmd.ExecuteNonQuery();
                            index++;
                        }
                    }
                    rslt = detGUID;
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // A SqlException in the parent call, the delete or any insert returns
                    // Guid.Empty, but statements that already ran are not undone here; that is
                    // left to the caller's transaction.
                    return Guid.Empty;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return rslt;
        }
        /// <summary>
        /// Sets State to 1 for one employee time-state on SQL Server; for any other database type
        /// it does nothing and returns false.
        /// </summary>
        public static bool ApproveEmpTimeState(Guid timestateGUID)
        {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE EMPTIMESTATE Set State = 1 WHERE GUID = @GUID";
                cmd.Parameters.Add(new SqlParameter("@GUID", timestateGUID));
                // This command has no transaction assigned, and true is returned even when no row
                // matched the GUID.
                cmd.ExecuteNonQuery();
                return true;
            }
            else return false;
 
        }
        /// <summary>
        /// Reads every remaining row of an Oracle reader into a new table built by GetTableSchema,
        /// converting each raw GUID column back to a Guid.
        /// </summary>
        public static DataTable GetTable(OracleDataReader odr)
        {
            DataTable tbl = GetTableSchema();
            while (odr.Read())
            {
                DataRow r = tbl.NewRow();

                r["GUID"] = new Guid((byte[])odr["GUID"]);
                // The reader's Num column fills the table's Number column; all other fields keep
                // their names.
                r["Number"] = odr["Num"];
                r["EmpGuid"] = new Guid((byte[])odr["EmpGuid"]);
                r["TimeStateGuid"] = new Guid((byte[])odr["TimeStateGuid"]);
                r["StartDate"] = odr["StartDate"];
                r["EndDate"] = odr["EndDate"];
                // A null raw column would fail the byte[] cast, so every GUID column must be
                // present in each row.
                r["UserGUID"] = new Guid((byte[])odr["UserGuid"]);
                r["Notes"] = odr["Notes"];

                tbl.Rows.Add(r);
            }
            return tbl;
        }
        /// <summary>
        /// Builds an empty table named after the manual time-state table, with the eight typed
        /// columns that GetTable fills.
        /// </summary>
        public static DataTable GetTableSchema()
        {
            DataTable tbl = new DataTable(DbConst.Tables.ManualTimeState);
            DataColumn dc = new DataColumn("GUID", Type.GetType("System.Guid"));
            tbl.Columns.Add(dc);
            dc = new DataColumn("Number", Type.GetType("System.Int32"));
            tbl.Columns.Add(dc);
            dc = new DataColumn("EmpGuid", Type.GetType("System.Guid"));
            tbl.Columns.Add(dc);
            dc = new DataColumn("TimeStateGuid", Type.GetType("System.Guid"));
            tbl.Columns.Add(dc);
            dc = new DataColumn("StartDate", Type.GetType("System.DateTime"));
            tbl.Columns.Add(dc);
            dc = new DataColumn("EndDate", Type.GetType("System.DateTime"));
            tbl.Columns.Add(dc);
            dc = new DataColumn("UserGUID", Type.GetType("System.Guid"));
            tbl.Columns.Add(dc);
            dc = new DataColumn("Notes", Type.GetType("System.String"));
            tbl.Columns.Add(dc);
            return tbl;
        }
        /// <summary>
        /// Loads the detail rows of one parent together with each employee's Code, Name and
        /// LatinName, sorted by Number so they come back in the order they were saved; this query
        /// is SQL Server only.
        /// </summary>
        public static DataTable GetEmpTimeStateDetOf(Guid parentGUID)
        {
            SqlDataAdapter adap = new SqlDataAdapter("SELECT ts.*, e.Code, e.Name, e.LatinName FROM EmpTimeStateDet as ts INNER JOIN Employee as e on e.GUID = ts.EmpGUID WHERE ParentGUID = @ParentGUID ORDER BY ts.Number", (SqlConnection)GetConnection());
            adap.SelectCommand.Parameters.Add(new SqlParameter("@parentGUID", parentGUID));
            DataTable tbl = new DataTable("EmpTimeStateDet");
            adap.Fill(tbl);
            return tbl;
        }
    }
}
