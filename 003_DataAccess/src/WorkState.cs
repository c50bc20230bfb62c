/*
 * Reads and writes work states and the history of employees' work states, using the connection
 * from GetConnection. Lookups use SQL Server commands. Save and delete choose SQL Server or Oracle
 * from m_DataType, and the Oracle path stores GUIDs as raw bytes, which GetTable turns back into
 * Guid values in the table layout that GetTableSchema builds. SaveWorkStates drives the per-row
 * upsert and delete inside a caller's transaction. GetOnEmps and GetOnEmpsCount both call
 * prc_GetOnEmps, the first with the current user's rights and the second with fixed values and a
 * count-only flag.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Linq;

namespace DataAccess
{
   public class WorkState : BaseClass
    {
        public enum State
        {
            New,
            Update
        }
        public WorkState()
        {

        }
        /// <summary>
        /// Returns every work state sorted by Code, or null if the adapter produced no table; Fill
        /// opens and closes the connection itself when it starts out closed.
        /// </summary>
        static public DataTable GetWorkState()
        {

            DataSet myDataSet = new DataSet();
            SqlCommand mySqlSelectCommand;
            SqlDataAdapter myDataAdapter = new SqlDataAdapter();
            mySqlSelectCommand = new SqlCommand("SELECT * FROM WorkState order by Code", (SqlConnection)GetConnection());
            mySqlSelectCommand.CommandType = CommandType.Text;
            myDataAdapter.SelectCommand = mySqlSelectCommand;
            myDataAdapter.Fill(myDataSet);

            if (myDataSet.Tables.Count > 0)
                return myDataSet.Tables[0];
            else
                return null;
        }
        /// <summary>
        /// Builds an empty table, named by DbConst.Tables.WorkState, with the eight columns that
        /// GetTable fills; it fixes column names and types only, with no key or constraints.
        /// </summary>
        public static DataTable GetTableSchema()
        {
            DataTable tblMasterData = new DataTable(DbConst.Tables.WorkState);

            DataColumn col = new DataColumn("GUID", Type.GetType("System.Guid"));
            tblMasterData.Columns.Add(col);
            col = new DataColumn("Number", Type.GetType("System.Int32"));
            tblMasterData.Columns.Add(col);
            col = new DataColumn("Code", Type.GetType("System.String"));
            tblMasterData.Columns.Add(col);
            col = new DataColumn("Name", Type.GetType("System.String"));
            tblMasterData.Columns.Add(col);
            col = new DataColumn("LatinName", Type.GetType("System.String"));
            tblMasterData.Columns.Add(col);
            col = new DataColumn("ProcessAttendance", Type.GetType("System.Boolean"));
            tblMasterData.Columns.Add(col);
            col = new DataColumn("ProcessPayRoll", Type.GetType("System.Boolean"));
            tblMasterData.Columns.Add(col);
            col = new DataColumn("InService", Type.GetType("System.Boolean"));
            tblMasterData.Columns.Add(col);

            return tblMasterData;
        }

        /// <summary>
        /// Copies every remaining row of an Oracle reader into a fresh schema table; the GUID
        /// column must hold exactly 16 raw bytes, since new Guid(byte[]) rejects any other length,
        /// and the reader's Num column lands in Number. The reader is read to its end but not
        /// closed here.
        /// </summary>
        public static DataTable GetTable(OracleDataReader odr)
        {
            DataTable tblMasterData = GetTableSchema();
            while (odr.Read())
            {
                DataRow dr = tblMasterData.NewRow();
                dr["GUID"] = new Guid((byte[])odr["GUID"]);
                dr["Number"] = odr["Num"];
                dr["Code"] = odr["Code"];
                dr["Name"] = odr["Name"];
                dr["LatinName"] = odr["LatinName"];
                dr["ProcessAttendance"] = odr["ProcessAttendance"];
                dr["ProcessPayRoll"] = odr["ProcessPayRoll"];
                dr["InService"] = odr["InService"];
                tblMasterData.Rows.Add(dr);
            }
            return tblMasterData;
        }
        /// <summary>
        /// Casts the object to bool and maps true to 1 and false to 0; any value that is not a
        /// boxed bool, DBNull included, makes the cast throw.
        /// </summary>
        static public int GetInt(object value)
        {
            if ((bool)value)
                return 1;
            else
                return 0;
        }
        /// <summary>
        /// Walks every row and either upserts or deletes it through the given transaction; rows in
        /// any state other than Deleted, Unchanged included, go to UpdateInsertWorkState, and a
        /// null table does nothing.
        /// </summary>
        public static void SaveWorkStates(DataTable workstate, DbTransaction trans)
        {
            try
            {


                if (workstate != null)
                    foreach (DataRow row in workstate.Rows)
                    {
                        if (row.RowState != DataRowState.Deleted)
                            UpdateInsertWorkState(row, trans);


                        // A deleted row's current values can no longer be read, so its GUID comes
                        // from the original version; the HasVersion check passes over a deleted
                        // row that has no original values.
                        if (row.RowState == DataRowState.Deleted && row.HasVersion(DataRowVersion.Original))
                        {
                            Guid gd = (Guid)row["GUID", DataRowVersion.Original];
                            // The delete runs inside the same transaction as the upserts.
                            DeleteWorkState(gd, trans);
                        }
                    }
            }
            catch (SqlException ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Deletes one work state by GUID on the connection and transaction it is given; the Oracle
        /// branch passes the key as the raw bytes from Guid.ToByteArray, the same form GetTable
        /// decodes.
        /// </summary>
        private static void DeleteWorkState(Guid gd, DbTransaction trans)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                using (SqlCommand cm = new SqlCommand("Delete from WorkState where GUID = @GUID", (SqlConnection)GetConnection(), (SqlTransaction)trans))
                {
                    cm.Parameters.Add(new SqlParameter("@GUID", gd));
                    cm.ExecuteNonQuery();
                }
            }
            else
            {
                using (OracleCommand cm = new OracleCommand("Delete from WorkState where GUID = :GUIDParam", (OracleConnection)GetConnection(), (OracleTransaction)trans))
                {
                    cm.Parameters.Add("GUIDParam", OracleType.Raw).Value = gd.ToByteArray();
                    cm.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Sends one row's fields to the procedure
        /// DbConst.StoredProcedure.prcWorkState_UpdateInsert on the caller's transaction; the
        /// command is disposed in finally whether or not execution succeeds.
        /// </summary>
        public static void UpdateInsertWorkState(DataRow r, DbTransaction trans)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {

                SqlConnection cn = (SqlConnection)GetConnection();
                SqlCommand cm = new SqlCommand(DbConst.StoredProcedure.prcWorkState_UpdateInsert, cn, (SqlTransaction)trans);
                cm.CommandType = CommandType.StoredProcedure;

                cm.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
                cm.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
                cm.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
                cm.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
                cm.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];

                cm.Parameters.Add(DbConst.Param.ProcessAttendance, SqlDbType.Bit).Value = r[DbConst.Fields.FldProcessAttendance];
                cm.Parameters.Add(DbConst.Param.ProcessPayRoll, SqlDbType.Bit).Value = r[DbConst.Fields.FldProcessPayRoll];
                cm.Parameters.Add(DbConst.Param.InService, SqlDbType.Bit).Value = r[DbConst.Fields.FldInService];
                // The row must also carry a Paid column; GetTableSchema does not create one, so a
                // row built only from that schema makes this lookup throw.
                cm.Parameters.AddWithValue("@Paid", r["Paid"]);
                try
                {

                    cm.ExecuteNonQuery();

                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    cm.Dispose();
                }
            }
            else
            {

                OracleConnection cn = (OracleConnection)GetConnection();
                OracleCommand cm = new OracleCommand(DbConst.StoredProcedure.prcWorkState_UpdateInsert, cn, (OracleTransaction)trans);
                cm.CommandType = CommandType.StoredProcedure;

                // Oracle gets the GUID as raw bytes and the three flags as Number parameters.
                cm.Parameters.Add("GUIDParam", OracleType.Raw).Value = ((Guid)r[DbConst.Fields.FldGUID]).ToByteArray();
                cm.Parameters.Add("CodeParam", OracleType.VarChar).Value = r[DbConst.Fields.FldCode];
                cm.Parameters.Add("NameParam", OracleType.VarChar).Value = r[DbConst.Fields.FldName];
                cm.Parameters.Add("LatinNameParam", OracleType.VarChar).Value = r[DbConst.Fields.FldLatinName];
                cm.Parameters.Add("ProcessAttendanceParam", OracleType.Number).Value = r[DbConst.Fields.FldProcessAttendance];
                cm.Parameters.Add("ProcessPayRollParam", OracleType.Number).Value = r[DbConst.Fields.FldProcessPayRoll];
                cm.Parameters.Add("InServiceParam", OracleType.Number).Value = r[DbConst.Fields.FldInService];
                try
                {

                    cm.ExecuteNonQuery();

                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    cm.Dispose();
                }

            }
        }

        /// <summary>
        /// Returns one employee's work-state history, oldest date first, with each entry's state
        /// GUID and date followed by all columns of the joined WorkState row; null only if no table
        /// comes back.
        /// </summary>
        static public DataTable GetEmpWorkStates(Guid empGUID)
        {

            DataSet myDataSet = new DataSet();
            SqlCommand myCommand;
            SqlDataAdapter myDataAdapter = new SqlDataAdapter();
            myCommand = new SqlCommand("select ews.WorkStateGUID, ews.Date, ws.* from EmpWorkState AS ews INNER JOIN WorkState as ws ON ws.GUID = ews.WorkStateGUID " +
                                        "WHERE EmpGUID = @EMPGUID ORDER BY ews.Date", (SqlConnection)GetConnection());
            myCommand.CommandType = CommandType.Text;
            myCommand.Parameters.Add(new SqlParameter("@EmpGUID", empGUID));
            myDataAdapter.SelectCommand = myCommand;
            myDataAdapter.Fill(myDataSet);

            if (myDataSet.Tables.Count > 0)
                return myDataSet.Tables[0];
            else
                return null;

        }

        /// <summary>
        /// Replaces the whole InOutState table inside the given transaction: it deletes every
        /// stored row first, then inserts the given rows one by one, reusing a single command whose
        /// parameters are cleared each time. A null table leaves the stored rows untouched, while
        /// an empty one just empties the table.
        /// </summary>
        public static void SaveInOutStates(DataTable InOutState, DbTransaction trans)
        {
            try
            {
                if (InOutState != null)
                {
                    SqlCommand myCommand = new SqlCommand("Delete InOutState", (SqlConnection)GetConnection(), (SqlTransaction)trans);
                    myCommand.CommandType = CommandType.Text;
                    myCommand.ExecuteNonQuery();
                    // The insert names no columns, so the six values must follow InOutState's
                    // column order.
                    myCommand.CommandText = "Insert into InOutState " +
                                                "select @GUID, @ID, @StateID, @Code, @Name, @LatinName";
                    foreach (DataRow row in InOutState.Rows)
                    {
                        myCommand.Parameters.Clear();
                        myCommand.Parameters.Add(new SqlParameter("@GUID", row["Guid"]));
                        myCommand.Parameters.Add(new SqlParameter("@ID", row["ID"]));
                        myCommand.Parameters.Add(new SqlParameter("@StateID", row["StateID"]));
                        myCommand.Parameters.Add(new SqlParameter("@Code", row["Code"]));
                        myCommand.Parameters.Add(new SqlParameter("@Name", row["Name"]));
                        myCommand.Parameters.Add(new SqlParameter("@LatinName", row["LatinName"]));
                        myCommand.ExecuteNonQuery();

                    }

                }
            }
            catch (SqlException ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// Picks one work state with ProcessAttendance = 0, preferring the shortest code and then
        /// text order, so codes "10", "2" and "3" yield "2"; returns null when no such state
        /// exists.
        /// </summary>
        static public DataRow GetDefaultStopWorkState()
        {

            DataTable myDataSet = new DataTable();
            SqlCommand myCommand;
            SqlDataAdapter myDataAdapter = new SqlDataAdapter();
            myCommand = new SqlCommand("select top 1 * from workstate where ProcessAttendance = 0 order by len(Code), code", (SqlConnection)GetConnection());
            myCommand.CommandType = CommandType.Text;
            myDataAdapter.SelectCommand = myCommand;
            myDataAdapter.Fill(myDataSet);

            if (myDataSet.Rows.Count > 0)
                return myDataSet.Rows[0];
            else
                return null;

        }

        /// <summary>
        /// Same choice as GetDefaultStopWorkState, but among states with ProcessAttendance = 1.
        /// </summary>
        static public DataRow GetDefaultHirringState()
        {

            DataTable myDataSet = new DataTable();
            SqlCommand myCommand;
            SqlDataAdapter myDataAdapter = new SqlDataAdapter();
            myCommand = new SqlCommand("select top 1 * from workstate where ProcessAttendance = 1 order by len(Code), code", (SqlConnection)GetConnection());
            myCommand.CommandType = CommandType.Text;
            myDataAdapter.SelectCommand = myCommand;
            myDataAdapter.Fill(myDataSet);

            if (myDataSet.Rows.Count > 0)
                return myDataSet.Rows[0];
            else
                return null;

        }

        /// <summary>
        /// Appends a history row with a fresh GUID, outside any transaction, leaving earlier
        /// entries as they are; the last two values are fixed at 0 and an empty string, and the
        /// insert relies on EmpWorkState's column order. Returns true when the insert succeeds;
        /// otherwise the command's exception reaches the caller.
        /// </summary>
        static public bool ChangeEmpWorkState(Guid empGUID, Guid newState, DateTime date)
        {

            SqlCommand myCommand = new SqlCommand("", (SqlConnection)GetConnection());
            myCommand.CommandType = CommandType.Text;
            myCommand.CommandText = "Insert into EmpWorkState " +
                                        "select @GUID, @EmpGUID, @WorkStateGUID, @Date, 0, ''";
            myCommand.Parameters.Clear();
            myCommand.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
            myCommand.Parameters.Add(new SqlParameter("@EmpGUID", empGUID));
            myCommand.Parameters.Add(new SqlParameter("@WorkStateGUID", newState));
            myCommand.Parameters.Add(new SqlParameter("@Date", date));
            myCommand.ExecuteNonQuery();

            return true;

        }

        /// <summary>
        /// Fills an Employee-named table from prc_GetOnEmps, restricted by the current user's flag,
        /// the admin setting and the date range; CountOnly defaults to 0. For any database other
        /// than SQL Server the empty table is returned as is.
        /// </summary>
        public static DataTable GetOnEmps(DateTime StartDate, DateTime EndDate, int CountOnly = 0)
        {
            DataTable onEmp = new DataTable(DbConst.Tables.Employee);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter DS_GetOnEmps = new SqlDataAdapter();
                DS_GetOnEmps.SelectCommand = new SqlCommand("prc_GetOnEmps", (SqlConnection)GetConnection());
                DS_GetOnEmps.SelectCommand.CommandType = CommandType.StoredProcedure;
                DS_GetOnEmps.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                DS_GetOnEmps.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                DS_GetOnEmps.SelectCommand.Parameters.Add(new SqlParameter("@StartDate", StartDate));
                DS_GetOnEmps.SelectCommand.Parameters.Add(new SqlParameter("@EndDate", EndDate));
                DS_GetOnEmps.SelectCommand.Parameters.Add(new SqlParameter("@CountOnly", CountOnly));
                DS_GetOnEmps.Fill(onEmp);
            }
            return onEmp;
        }

        /// <summary>
        /// Asks prc_GetOnEmps for a count with fixed rights values, the current time as both start
        /// and end, and CountOnly set to 1, then reads EmpCount from the first row. The result
        /// needs at least one row with an int EmpCount, or the indexing or the cast throws; other
        /// databases give 0.
        /// </summary>
        public static int GetOnEmpsCount()
        {
            int Count = 0;
            DataTable onEmp = new DataTable(DbConst.Tables.Employee);
            if (m_DataType == DataBaseType.SQLServer)
            {
                
                SqlDataAdapter DS_GetOnEmps = new SqlDataAdapter();
                DS_GetOnEmps.SelectCommand = new SqlCommand("prc_GetOnEmps", (SqlConnection)GetConnection());
                DS_GetOnEmps.SelectCommand.CommandType = CommandType.StoredProcedure;
                DS_GetOnEmps.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = 0xffff;
                DS_GetOnEmps.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = true;
                DS_GetOnEmps.SelectCommand.Parameters.Add(new SqlParameter("@StartDate", DateTime.Now));
                DS_GetOnEmps.SelectCommand.Parameters.Add(new SqlParameter("@EndDate", DateTime.Now));
                DS_GetOnEmps.SelectCommand.Parameters.Add(new SqlParameter("@CountOnly", 1));
                DS_GetOnEmps.Fill(onEmp);
                Count =(int)( onEmp.Rows[0]["EmpCount"]);
            }
            return Count;
        }
    }
}
