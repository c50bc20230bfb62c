/*
 * Static data-access helpers that run against the connection returned by BaseClass.GetConnection.
 * Where both databases are handled, BaseClass.m_DataType chooses between SQL Server and Oracle
 * code; elsewhere the connection is cast straight to SqlConnection. Most methods build a SQL
 * string from the given table and field names, run it through an adapter or reader, and return a
 * DataSet, DataTable, DataRow, scalar or true. Values go in as quoted literals (strings escaped
 * with EscapeSql) or as parameters, while names and where or order clauses are pasted in as
 * written. Delete methods either own a transaction or join one the caller passes in. Code, name
 * and number generation reads the newest row through GetTopOfString or a MAX query and steps the
 * text with GetIncrementOfString, driven by OptionsData flags; the _FromCash and _ToCash methods
 * work on the shared tables in CashingData instead of the database.
 */
using System;
using System.Text;

using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

using System.Windows.Forms;
using System.Globalization;

using System.Data.OracleClient;

namespace DataAccess
{
    /// <summary>
    /// Inherits from BaseClass, whose GetConnection, m_DataType, GetOracleString,
    /// GetCurrentUserInfo and m_RToL are used here. Apart from the empty constructor and the nested
    /// CodeName class, every member is static. No method opens or closes the connection from
    /// GetConnection, so it must already be open when any query here runs.
    /// </summary>
    public class DbTools : BaseClass
    {
        public DbTools()
        {
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil. A null input becomes an empty string, so it is written as '' rather
        /// than NULL.
        /// </summary>
        private static string EscapeSql(string s)
        {
            return s == null ? "" : s.Replace("'", "''");
        }

        /// <summary>
        /// Inserts every row of table into tableName with one INSERT ... SELECT statement per row.
        /// The statements execute one after another on the connection from GetConnection without a
        /// transaction, so rows inserted before a failing one stay in the target. No column list is
        /// written, so table's columns must match the target's columns in number and order.
        /// </summary>
        public static void InsertIntoTable(DataTable table, string tableName)
        {
            SqlCommand command = new SqlCommand();
            command.CommandType = System.Data.CommandType.Text;
            command.Connection = (SqlConnection)GetConnection();
            DataRow[] arrRows = table.Select();
            try
            {
                foreach (DataRow row in arrRows)
                {
                    // Each row restarts CommandText, and each value is appended as "v, ". For a
                    // row holding a Guid, "O'Neil", 5 and DBNull, the text becomes INSERT INTO T
                    // SELECT 'guid-text', 'O''Neil', 5, null, once the trailing separator is
                    // trimmed.
                    command.CommandText = "INSERT INTO " + tableName + " SELECT ";
                    foreach (DataColumn col in table.Columns)
                    {
                        // DBNull becomes the literal null whatever the column type; the type
                        // checks below only run for non-null values.
                        if (row[col.ColumnName] == DBNull.Value)
                            command.CommandText += "null, ";
                        else
                        {
                            // The type is chosen by comparing DataType.Name in independent ifs
                            // rather than else-if. A type that matches none of them, for example
                            // Byte or Single, appends nothing and leaves the statement one value
                            // short.
                            if (col.DataType.Name == "String")
                                command.CommandText +=
                                    "'" + EscapeSql((string)row[col.ColumnName]) + "', ";
                            if (col.DataType.Name == "Uniqueidentifier" ||
                                col.DataType.Name == "Guid")
                                command.CommandText +=
                                    "'" + ((Guid)row[col.ColumnName]).ToString() + "', ";
                            if (col.DataType.Name == "int")
                                command.CommandText +=
                                    ((int)row[col.ColumnName]).ToString() + ", ";
                            if (col.DataType.Name == "Int32")
                                command.CommandText +=
                                    ((System.Int32)row[col.ColumnName]).ToString() + ", ";
                            // The "R" format with the invariant culture writes a round-trip value
                            // with a dot separator, so 0.1 stays 0.1 and a comma-decimal culture
                            // cannot split one number into two SQL items.
                            if (col.DataType.Name == "Double")
                                command.CommandText +=
                                    ((Double)row[col.ColumnName]).ToString("R", CultureInfo.InvariantCulture) + ", ";
                            // Convert.ToString with the invariant culture keeps a dot decimal
                            // separator, e.g. 12.5m is written as 12.5.
                            if (col.DataType.Name == "Decimal" || col.DataType.Name == "Int64" ||
                                col.DataType.Name == "Int16")
                                command.CommandText +=
                                    Convert.ToString(row[col.ColumnName], CultureInfo.InvariantCulture) + ", ";
                            // Booleans are written as the integers 1 or 0.
                            if (col.DataType.Name == "bit" || col.DataType.Name == "Boolean")
                                command.CommandText +=
                                    (((bool)row[col.ColumnName]) ? "1" : "0") + ", ";
                            if (col.DataType.Name == "DateTime")
                            {
                                // The literal keeps milliseconds and uses the invariant culture,
                                // so its format does not depend on the machine's regional
                                // settings.
                                command.CommandText += "'" + ((DateTime)row[col.ColumnName]).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "', ";
                            }

                            // Binary columns are always written as null, so their content is not
                            // copied to the target.
                            if (col.DataType.Name == "Byte[]")
                                command.CommandText += "null, ";
                        }
                    }
                    // TrimEnd() removes the trailing space and TrimEnd(',') the last comma,
                    // leaving the value list without a trailing separator.
                    command.CommandText = command.CommandText.TrimEnd();
                    command.CommandText = command.CommandText.TrimEnd(',');
                    command.ExecuteNonQuery();
                }
            }
            catch (SqlException sqle)
            {
                throw sqle;
            }
        }



        /// <summary>
        /// Deletes the row whose GUID column equals g inside a transaction of its own. It commits
        /// on success, or rolls back and rethrows on a database exception, and returns true
        /// whenever it returns. The SQL Server branch writes the Guid with ToString; the Oracle
        /// branch writes it with GetOracleString.
        /// </summary>
        public static bool DeleteRec(string TableName, Guid g)
        {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                // GetConnection is called again for the command; the transaction is only valid on
                // that command when both calls return the same connection.
                SqlTransaction tran = ((SqlConnection)GetConnection()).BeginTransaction();
                SqlCommand cmd = new SqlCommand("DELETE "
                    + TableName + " "
                    + "WHERE  GUID ='" + g.ToString() + "'", (SqlConnection)GetConnection());
                cmd.Transaction = tran;
                try
                {
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                }
                catch (SqlException se)
                {
                    tran.Rollback();
                    throw se;
                }
                finally
                {
                    // Dispose runs in finally on both paths. The transaction itself ends through
                    // Commit or Rollback.
                    cmd.Dispose();
                }
            }
            else
            {
                OracleTransaction tran = ((OracleConnection)GetConnection()).BeginTransaction();

                OracleCommand cmd = new OracleCommand("DELETE "
                    + TableName + " "
                    + "WHERE  GUID ='" + GetOracleString(g) + "'", (OracleConnection)GetConnection());

                cmd.Transaction = tran;
                try
                {
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                }
                catch (OracleException se)
                {
                    tran.Rollback();
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes the rows matching a raw SQL condition. The where text is pasted after WHERE as
        /// given, so the caller must already have quoted and escaped any values in it. Only SQL
        /// Server is handled: the connection is cast to SqlConnection whatever m_DataType says.
        /// </summary>
        public static bool DeleteRecsWhere(string TableName, string where)
        {
            SqlTransaction tran = ((SqlConnection)GetConnection()).BeginTransaction();
            SqlCommand cmd = new SqlCommand("DELETE "
                    + TableName + " "
                + "WHERE  " + where, (SqlConnection)GetConnection());
            cmd.Transaction = tran;
            try
            {
                cmd.ExecuteNonQuery();
                tran.Commit();
            }
            catch (SqlException se)
            {
                tran.Rollback();
                throw se;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Empties TableName. On SQL Server the DELETE runs without a transaction of its own and
        /// without a try block; on Oracle it runs in a transaction that is committed, or rolled
        /// back on an OracleException.
        /// </summary>
        public static bool DeleteRecs(string TableName)
        {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("DELETE "
                    + TableName + " ", (SqlConnection)GetConnection());
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.ExecuteNonQuery();

            }
            else
            {
                OracleTransaction tran = ((OracleConnection)GetConnection()).BeginTransaction();

                OracleCommand cmd = new OracleCommand("DELETE "
                    + TableName + " ", (OracleConnection)GetConnection());

                cmd.Transaction = tran;
                try
                {
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                }
                catch (OracleException se)
                {
                    tran.Rollback();
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the rows whose EmpGUID equals g inside the caller's transaction tr. The caller
        /// owns tr: nothing here commits or rolls back, so the delete only becomes permanent when
        /// the caller commits. tr must be a SqlTransaction or an OracleTransaction matching
        /// m_DataType, or the cast throws InvalidCastException.
        /// </summary>
        public static bool DeleteEmpTable(string TableName, Guid g, DbTransaction tr)
        {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("DELETE "
                    + TableName + " "
                    + "WHERE  EmpGUID ='" + g.ToString() + "'", (SqlConnection)GetConnection());
                cmd.Transaction = (SqlTransaction)tr;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException se)
                {
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand("DELETE "
                    + TableName + " "
                    + "WHERE  EmpGUID ='" + GetOracleString(g) + "'", (OracleConnection)GetConnection());

                cmd.Transaction = (OracleTransaction)tr;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (OracleException se)
                {
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes every row of TableName within the caller's SQL Server transaction tr; committing
        /// or rolling back stays with the caller.
        /// </summary>
        public static bool DeleteAllRec(string TableName, SqlTransaction tr)
        {
            SqlCommand cmd = new SqlCommand("DELETE "
                + TableName, (SqlConnection)GetConnection());
            cmd.Transaction = tr;

            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException se)
            {
                throw se;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Follows the same pattern as DeleteRec, but filters on EmployeeGUID, so it removes all
        /// rows belonging to one employee rather than one row by its own key.
        /// </summary>
        public static bool DeleteRecForEmployee(string TableName, Guid g)
        {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                // The SQL Server transaction is given the name Delete; it still ends only through
                // tran.Commit or tran.Rollback.
                SqlTransaction tran = ((SqlConnection)GetConnection()).
                    BeginTransaction("Delete");
                SqlCommand cmd = new SqlCommand("DELETE "
                    + TableName + " "
                    + "WHERE  EmployeeGUID ='" + g.ToString() + "'",
                    (SqlConnection)GetConnection());
                cmd.Transaction = tran;
                try
                {
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                }
                catch (SqlException se)
                {
                    tran.Rollback();
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleTransaction tran = ((OracleConnection)GetConnection()).BeginTransaction();

                OracleCommand cmd = new OracleCommand("DELETE "
                    + TableName + " "
                    + "WHERE  EmployeeGUID ='" + GetOracleString(g) + "'",
                    (OracleConnection)GetConnection());

                cmd.Transaction = tran;
                try
                {
                    cmd.ExecuteNonQuery();
                    tran.Commit();
                }
                catch (OracleException se)
                {
                    tran.Rollback();
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return true;
        }


        /// <summary>
        /// Reads the ValueType column of the AttendanceParam row whose Guid equals g. It returns -1
        /// when no row matches; with several matches, the first row returned wins.
        /// </summary>
        public static int Getparamtype(Guid g)
        {
            DataSet ds = new DataSet("AttendanceParam");
            SqlCommand cmd = new SqlCommand("SELECT ValueType"
                    + " FROM " + "AttendanceParam"
                + " WHERE Guid = '" + g.ToString() + "'", (SqlConnection)GetConnection());

            cmd.CommandType = System.Data.CommandType.Text;

            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            // Fill adds a table for the result set even when it is empty, so the check below
            // mainly catches zero rows.
            sda.Fill(ds, "AttendanceParam");

            if (ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                return -1;

            // cast the value - should be an Int32
            return (int)ds.Tables[0].Rows[0][0];
        }

        /// <summary>
        /// Returns all columns of the rows whose GUID equals g. A GUID with no match still returns
        /// a table with zero rows, so callers must test Rows.Count rather than null.
        /// </summary>
        public static DataTable GetRecDataTable(string TableName, Guid g)
        {
            DataSet ds = new DataSet(TableName);

            SqlCommand cmd = new SqlCommand("SELECT *"
                    + " FROM " + TableName
                + " WHERE GUID = '" + g.ToString() + "'",
                (SqlConnection)GetConnection());

            cmd.CommandType = System.Data.CommandType.Text;
            
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0)
                return null;

            return ds.Tables[0];
        }

        /// <summary>
        /// Loads the whole table with no ORDER BY, so row order is whatever the server returns.
        /// </summary>
        public static DataTable GetAllRec(string TableName)
        {
            DataSet ds = new DataSet(TableName);
            SqlCommand cmd = new SqlCommand("SELECT *" + " FROM " + TableName,
                (SqlConnection)GetConnection());

            cmd.CommandType = System.Data.CommandType.Text;

            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0)
                return null;

            return ds.Tables[0];
        }

        /// <summary>
        /// Returns the child rows whose ParentFld column equals ParentVal, optionally ordered.
        /// ParentVal is passed as a parameter, while TableName, ParentFld and orderby are pasted
        /// into the text and must be valid SQL fragments. Pass "" rather than null for orderby to
        /// leave out ORDER BY.
        /// </summary>
        public static DataTable GetDetRecords(
            string TableName, string ParentFld, Guid ParentVal, string orderby)
        {
            DataSet ds = new DataSet(TableName);
            string s = "SELECT * FROM ";
            s += TableName;
            s += " WHERE " + ParentFld + " = @ParentGUID";
            if (orderby != "")
                s += " ORDER BY " + orderby;
            SqlCommand cmd = new SqlCommand(s,
                (SqlConnection)GetConnection());
            cmd.Parameters.AddWithValue("@ParentGUID", ParentVal);
            cmd.CommandType = System.Data.CommandType.Text;

            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0)
                return null;

            return ds.Tables[0];
        }

        /// <summary>
        /// Attaches DataFile under the name DatabaseName through the sp_attach_db stored procedure,
        /// on a new connection built from cInfo. It returns false without attaching when a database
        /// of that name already exists, and true after the procedure runs; SQL errors surface as
        /// exceptions.
        /// </summary>
        public static bool AttachData(BaseClass.ConnectionInfo cInfo, string DataFile, string DatabaseName)
        {
            // Initial Connection to SQL Server
            string connectio = "";
            // Integrated equal to 0 selects Windows authentication (SSPI); any other value sends
            // userName and password instead.
            if (cInfo.Integrated == 0)
            {
                connectio += "Integrated Security=SSPI";
                connectio += ";";
            }
            else
            {
                connectio += "User id=";
                connectio += cInfo.userName;
                connectio += ";";
                connectio += "password=";
                connectio += cInfo.password;
                connectio += ";";
            }
            // The connection opens in cInfo.DataBaseName, which must exist for Open to succeed.
            // This name is separate from DatabaseName, the name being attached.
            connectio += "initial catalog=";
            connectio += cInfo.DataBaseName;
            connectio += ";";
            connectio += "data source=";
            connectio += cInfo.ServerName;
            connectio += ";";
            connectio += "Connect Timeout=";
            connectio += cInfo.TimeOut.ToString();
            SqlConnection con = new SqlConnection(connectio);
            con.Open();

            // Skip attaching when a database with this name already exists
            SqlDataAdapter sda = new SqlDataAdapter(
                "select name from sys.databases where upper(name) Like upper(@NewDbName)", con);
            // The names are compared with LIKE on upper-cased text, so the check ignores case, and
            // % or _ in DatabaseName act as wildcards; a_b, for example, also matches an existing
            // axb.
            sda.SelectCommand.Parameters.Add(new SqlParameter("@NewDbName", DatabaseName));
            DataTable dt = new DataTable();
            sda.Fill(dt);
            if (dt.Rows.Count != 0)
                return false;

            // Create new Datbase command object for stored procedure
            SqlCommand myCommand = new SqlCommand("sp_attach_db");
            myCommand.Connection = con;
            myCommand.CommandType = CommandType.StoredProcedure;
            // Add new parameters for the database and data file
            myCommand.Parameters.AddWithValue("@dbname", DatabaseName);
            // Only the data file is passed as @filename1; no log file parameter is given.
            myCommand.Parameters.AddWithValue("@filename1", DataFile);

            // Execute command
            myCommand.ExecuteNonQuery();
            return true;
        }


        /// <summary>
        /// Returns the Code column of the row whose GUID equals g, as text, or null when no row
        /// matches. A NULL Code becomes "" through DBNull's ToString.
        /// </summary>
        public static string GetCode(string TableName, Guid g)
        {
            DataSet ds = new DataSet(TableName);
            SqlCommand cmd = new SqlCommand("SELECT Code"
                    + " FROM " + TableName
                + " WHERE GUID = '" + g.ToString() + "'",
                (SqlConnection)GetConnection());
            
            cmd.CommandType = System.Data.CommandType.Text;
            
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                return null;

            return ds.Tables[0].Rows[0][0].ToString();
        }

        /// <summary>
        /// Returns one more than the largest NumberField value in TableName, e.g. values 3, 7 and
        /// 12 give 13. An empty table gives 1, because isnull turns the NULL Max into 0. The
        /// unboxing cast needs the expression to come back as an int, so NumberField must be an
        /// integer column no wider than int.
        /// </summary>
        public static int GetNewNumOfTable(string TableName, 
            string NumberField)
        {
            DataSet ds = new DataSet(TableName);
            SqlCommand cmd = new SqlCommand(
                    "SELECT isnull(Max(" + NumberField + "), 0) + 1 AS NewNum" + 
                    " FROM " + TableName,
                (SqlConnection)GetConnection());
            
            cmd.CommandType = System.Data.CommandType.Text;
            
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0)
                return 1;

            return (int)ds.Tables[0].Rows[0][0];
        }

        /// <summary>
        /// Returns the GUID of the first row whose Name equals Name, or Guid.Empty when none
        /// matches. Name must not be null, because ToString is called on it before escaping.
        /// </summary>
        public static Guid GetRec(string TableName, string Name)
        {
            DataSet ds = new DataSet(TableName);
            SqlCommand cmd = new SqlCommand("SELECT GUID"
                    + " FROM " + TableName
                + " WHERE Name = '" + EscapeSql(Name.ToString()) + "'",
                (SqlConnection)GetConnection());
            
            cmd.CommandType = System.Data.CommandType.Text;
            
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                return Guid.Empty;

            return (Guid)ds.Tables[0].Rows[0]["GUID"];
        }

        /// <summary>
        /// Returns the first row whose GUID equals g, or null when none matches. When cloudConn is
        /// given, the query runs on it instead of on the connection from GetConnection, which is
        /// still fetched first.
        /// </summary>
        public static DataRow GetRecDataRow(string TableName, Guid g, SqlConnection cloudConn = null)
        {
            DataSet ds = new DataSet(TableName);

            string s = "SELECT *" + " FROM " + TableName
                + " WHERE GUID = '" + g.ToString() + "'";

            SqlConnection conn = (SqlConnection)GetConnection();
            if (cloudConn != null)
            {
                conn = cloudConn;
            }

            SqlCommand cmd = new SqlCommand(s, conn);

            cmd.CommandType = System.Data.CommandType.Text;

            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0)
                return null;

            if (ds.Tables[0].Rows.Count <= 0)
                return null;

            return ds.Tables[0].Rows[0];
        }

        /// <summary>
        /// Works like GetRecDataRow, but a non-empty cond is appended with AND as a raw SQL
        /// condition; cond Active = 1, for example, gives ... WHERE GUID = '...' AND Active = 1.
        /// </summary>
        public static DataRow GetRecDataRowWithCond(string TableName, Guid g, string cond, SqlConnection cloudConn = null)
        {
            DataSet ds = new DataSet(TableName);

            string s = "SELECT *" + " FROM " + TableName;
            s += " WHERE GUID = '" + g.ToString() + "'";
            if (cond != "")
                s += " AND " + cond;

            SqlConnection conn = (SqlConnection)GetConnection();
            if (cloudConn != null)
                conn = cloudConn;
            SqlCommand cmd = new SqlCommand(s, conn);
            cmd.CommandType = System.Data.CommandType.Text;

            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0)
                return null;

            if (ds.Tables[0].Rows.Count <= 0)
                return null;

            return ds.Tables[0].Rows[0];
        }
        /// <summary>
        /// Returns a DataSet holding the row whose GUID equals g. On SQL Server the adapter fills a
        /// table named TableName. On Oracle a reader is passed to the per-table GetTable helper
        /// chosen by comparing TableName with the DbConst.Tables names, and a name that matches
        /// none of them yields a DataSet with one empty table.
        /// </summary>
        public static DataSet GetRec(string TableName, Guid g)
        {
            DataSet ds = new DataSet(TableName);
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("SELECT *" + " FROM " + TableName
                    + " WHERE GUID = '" + g.ToString() + "'",
                    (SqlConnection)GetConnection());
                cmd.CommandType = System.Data.CommandType.Text;

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                sda.Fill(ds, TableName);

                if (ds.Tables.Count <= 0)
                    return null;

                return ds;
            }
            else
            {
                DataTable dt = new DataTable();
                OracleCommand cmd = new OracleCommand("SELECT *"
                         + " FROM " + TableName
                     + " WHERE GUID = '" + GetOracleString(g) + "'", (OracleConnection)GetConnection());

                cmd.CommandType = System.Data.CommandType.Text;
                // The reader stays open across the helper call; each helper reads its rows from it
                // to build the table.
                OracleDataReader rd = cmd.ExecuteReader();

                if (TableName == DbConst.Tables.DepartmentHeerarchy)
                    dt = DepartmentData.GetTable(rd);
                if (TableName == DbConst.Tables.Employee)
                    dt = EmployeeData.GetTable(rd);
                if (TableName == DbConst.Tables.AttendanceSys)
                    dt = AttendanceData.AttendanceSysData.GetTable(rd);
                if (TableName == DbConst.Tables.AttendanceSysDetail)
                    dt = AttendanceData.AttendanceSysDetailData.GetTable(rd);
                if (TableName == DbConst.Tables.AttendanceParam)
                    dt = AttendanceParamData.GetTable(rd);
                if (TableName == DbConst.Tables.WorkState)
                    dt = WorkState.GetTable(rd);
                if (TableName == DbConst.Tables.Users)
                    dt = UserData.GetTable(rd);
                if (TableName == DbConst.Tables.Recorder)
                    dt = RecorderData.GetTableRecorder(rd);
                if (TableName == DbConst.Tables.Month)
                    dt = WorkingHierarchyData.GetTableMonth(rd);
                if (TableName == DbConst.Tables.Readers)
                    dt = RecorderData.GetTableReaders(rd);
                if (TableName == DbConst.Tables.TimeState)
                    dt = TimeState.GetTable(rd);
                if (TableName == DbConst.Tables.AttSysClassic)
                    dt = AttendanceData.AttSysClassic.GetTable(rd);
                if (TableName == DbConst.Tables.AttSysSeparate)
                    dt = AttendanceData.AttSysSeparate.GetTable(rd);
                if (TableName == DbConst.Tables.PeriodSys)
                    dt = PeriodClass.GetTable(rd);
                if (TableName == DbConst.Tables.ManualTimeState)
                    dt = ManualTimeState.GetTable(rd);
                if (TableName == DbConst.Tables.Readers)
                    dt = RecorderData.GetTableReaders(rd);
                // The RecorderFile helper takes no reader, so its table is not built from this
                // query's result.
                if (TableName == DbConst.Tables.RecorderFile)
                    dt = RecorderData.GetTableRecorderFile();
                ds.Tables.Add(dt);

                if (ds.Tables.Count <= 0)
                    return null;

                return ds;
            }
        }
        /// <summary>
        /// Returns the rows whose FieldName equals g, ordered by orderby when it is not "". The
        /// result is a Copy detached from the local DataSet, so the caller may add it to another
        /// DataSet; a DataTable that already belongs to a DataSet cannot be added to a second one.
        /// </summary>
        public static DataTable GetRecByField(string TableName, string FieldName, Guid g, string orderby = "")
        {
            DataSet ds = new DataSet(TableName);
            string s = "SELECT *" + " FROM " + TableName
                + " WHERE " + FieldName + " = '" + g.ToString() + "'";
            if (orderby != "")
                s += " ORDER BY " + orderby;
            SqlCommand cmd = new SqlCommand(s, (SqlConnection)GetConnection());
            cmd.CommandType = System.Data.CommandType.Text;

            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0)
                return null;

            return ds.Tables[0].Copy();
        }

        /// <summary>
        /// Returns the first row whose FieldName column equals g, or null when none matches.
        /// </summary>
        public static DataRow GetRecByFieldDataRow(string TableName, string FieldName, Guid g)
        {
            DataSet ds = new DataSet(TableName);
            string s = "SELECT *" + " FROM " + TableName
                + " WHERE " + FieldName + " = '" + g.ToString() + "'";
            SqlCommand cmd = new SqlCommand(s, (SqlConnection)GetConnection());
            cmd.CommandType = System.Data.CommandType.Text;

            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                return null;

            return ds.Tables[0].Rows[0];
        }

        /// <summary>
        /// Returns the first row whose FieldName equals the string val, or null when none matches.
        /// val is escaped with EscapeSql, so a null val is compared as ''.
        /// </summary>
        public static DataRow GetRecByStrFieldValue(string TableName, string FieldName, string val)
        {
            DataSet ds = new DataSet(TableName);
            string s = "SELECT *" + " FROM " + TableName
                + " WHERE " + FieldName + " = '" + EscapeSql(val) + "'";
            SqlCommand cmd = new SqlCommand(s, (SqlConnection)GetConnection());
            cmd.CommandType = System.Data.CommandType.Text;

            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0)
                return null;

            return ds.Tables[0].Rows[0];
        }

        /// <summary>
        /// Returns an empty table carrying the columns of TableName. A table already present in
        /// TableSchema.m_AllTables is returned as a Copy, so callers can change it without altering
        /// the stored schema; any other table has its schema read from the database on every call.
        /// </summary>
        public static DataTable GetTableSchema(string TableName)
        {
            if (TableSchema.m_AllTables != null &&
                TableSchema.m_AllTables.Tables.Contains(TableName))
                return TableSchema.m_AllTables.Tables[TableName].Copy();

            DataTable dt = new DataTable(TableName);
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                // TOP 0 returns no rows but still carries the column metadata, which Fill uses to
                // create the columns of dt.
                string s = "SELECT TOP 0 *" + " FROM " + TableName;

                SqlDataAdapter gba = new SqlDataAdapter();
                gba.SelectCommand = new SqlCommand(s, (SqlConnection)GetConnection());
                gba.SelectCommand.CommandType = System.Data.CommandType.Text;
                gba.Fill(dt);
            }
            else
            {
                // On Oracle the schema comes from per-table helpers, and a TableName not listed
                // here leaves dt as an empty table with no columns. The access-control entries
                // reuse list methods called with Guid.Empty.
                if (TableName == DbConst.Tables.DepartmentHeerarchy)
                    dt = DepartmentData.GetTableSchema();
                if (TableName == DbConst.Tables.ManualTimeState)
                    dt = ManualTimeState.GetTableSchema();
                if (TableName == DbConst.Tables.Employee)
                    dt = EmployeeData.GetTableSchema();
                if (TableName == DbConst.Tables.TimeState)
                    dt = TimeState.GetTableSchema();
                if (TableName == DbConst.Tables.AttendanceSys)
                    dt = AttendanceData.AttendanceSysData.GetTableSchema();
                if (TableName == DbConst.Tables.Users)
                    dt = UserData.GetTableSchema();
                if (TableName == DbConst.Tables.Recorder)
                    dt = RecorderData.GetTableSchemaRecorder();
                if (TableName == DbConst.Tables.Readers)
                    dt  = RecorderData.GetTableSchemaReaders();
                if (TableName == DbConst.Tables.Month)
                    dt = WorkingHierarchyData.GetTableSchemaMonth();
                if (TableName == DbConst.Tables.AccControlGroup)
                    dt = AccessControl.GetGroupList(Guid.Empty);
                if (TableName == DbConst.Tables.AccControlPeriod)
                    dt = AccessControl.GetPeriodList(Guid.Empty);
                if (TableName == DbConst.Tables.AccControlUser)
                    dt = AccessControl.GetUserList(Guid.Empty);
            }
            return dt;
        }

        /// <summary>
        /// Loads all rows of TableName into a DataSet, ordered by OrderByCol, which defaults to the
        /// Number column; "" leaves the order to the server. The Oracle branch builds its table
        /// through per-table helpers, and a table not listed there comes back as an empty table.
        /// </summary>
        public static DataSet GetTable(string TableName, string OrderByCol = "Number")
        {
            DataSet ds = new DataSet();
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                string s = "SELECT *" + " FROM " + TableName;
                if (OrderByCol != "")
                    s += " ORDER BY " + OrderByCol;
                SqlCommand cmd = new SqlCommand(s, (SqlConnection)GetConnection());
                cmd.CommandType = System.Data.CommandType.Text;

                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd;
                sda.Fill(ds, TableName);

                if (ds.Tables.Count <= 0)
                    return null;

                return ds;
            }
            else//  Oracle
            {

                DataTable dt = new DataTable();
                string s = "SELECT *" + " FROM " + TableName;
                if (OrderByCol != "")
                    s += " ORDER BY " + OrderByCol;
                OracleCommand cmd = new OracleCommand(s, (OracleConnection)GetConnection());
                OracleDataReader rd = cmd.ExecuteReader();
                if (TableName == DbConst.Tables.DepartmentHeerarchy)
                    dt = DepartmentData.GetTable(rd);
                if (TableName == DbConst.Tables.Employee)
                    dt = EmployeeData.GetTable(rd);
                if (TableName == DbConst.Tables.AttendanceSys)
                    dt = AttendanceData.AttendanceSysData.GetTable(rd);
                if (TableName == DbConst.Tables.TimeState)
                    dt = TimeState.GetTable(rd);
                if (TableName == DbConst.Tables.WorkState)
                    dt = WorkState.GetTable(rd);
                if (TableName == DbConst.Tables.Recorder)
                    dt = RecorderData.GetTableRecorder(rd);
                if (TableName == DbConst.Tables.Readers)
                    dt = RecorderData.GetTableReaders(rd);
                ds.Tables.Add(dt);
                return ds;
            }
        }

        /// <summary>
        /// Loads the rows of TableName filtered by a raw where clause and ordered by OrderByCol; ""
        /// for either drops that clause, so Where("T", "", "") reads the whole table unordered.
        /// Both strings are inserted as SQL text.
        /// </summary>
        public static DataTable Where(string TableName, string where = "", string OrderByCol = "Number")
        {
            DataSet ds = new DataSet();

            string sql = "SELECT *" + " FROM " + TableName;
            if (where != "")
                sql += " WHERE " + where;
            if (OrderByCol != "")
                sql += " ORDER BY " + OrderByCol;
            SqlCommand cmd = new SqlCommand(sql, (SqlConnection)GetConnection());
            cmd.CommandType = System.Data.CommandType.Text;

            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(ds, TableName);

            if (ds.Tables.Count <= 0)
                return null;

            return ds.Tables[0];
        }

        /// <summary>
        /// Reads the Dimensions rows saved for the current user, identified by
        /// BaseClass.GetCurrentUserInfo().m_Guid, for one form and type. All three values are
        /// passed as parameters.
        /// </summary>
        public static DataTable GetDimensionsTable(string form, Guid type)
        {
            DataTable dt = new DataTable();

            SqlCommand cmd = new SqlCommand("SELECT * FROM Dimensions where UserGUID = @UserGUID and form = @Form and Type = @Type",
                (SqlConnection)GetConnection());
            cmd.Parameters.Add(new SqlParameter("@UserGUID", BaseClass.GetCurrentUserInfo().m_Guid));
            cmd.Parameters.Add(new SqlParameter("@Form", form));
            cmd.Parameters.Add(new SqlParameter("@Type", type));
            cmd.CommandType = System.Data.CommandType.Text;

            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = cmd;
            sda.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns a copy of CashingData.m_Dimensions filtered down to the rows with the given Form
        /// and type, leaving the shared table unchanged. Unlike GetDimensionsTable, it does not
        /// filter on the user.
        /// </summary>
        public static DataTable GetDimensionsTable_FromCash(string form, Guid type)
        {
            DataTable dt = CashingData.m_Dimensions.Copy();
            // The loop runs from the last index down so that RemoveAt only shifts rows already
            // visited: with rows 0 to 4, removing row 2 moves rows 3 and 4, which were checked
            // before it. A DBNull in Form or type throws on the cast.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
                if ((string)dt.Rows[i]["Form"] != form ||
                    (Guid)dt.Rows[i]["type"] != type)
                    dt.Rows.RemoveAt(i);

            return dt;
        }
        
        /// <summary>
        /// Applies the same filtering as GetDimensionsTable_FromCash to a copy of
        /// CashingData.m_DefaultVal.
        /// </summary>
        public static DataTable GetDefaultVal_FromCash(string form, Guid type)
        {
            DataTable dt = CashingData.m_DefaultVal.Copy();
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
                if ((string)dt.Rows[i]["Form"] != form ||
                    (Guid)dt.Rows[i]["type"] != type)
                    dt.Rows.RemoveAt(i);

            return dt;
        }


        /// <summary>
        /// Deletes the current user's Dimensions rows for form and type, and returns true whenever
        /// it returns; zero matching rows is not an error.
        /// </summary>
        public static bool DeleteDimensionsOfForm(string form, Guid type)
        {
            DataTable dt = new DataTable();

            SqlCommand cmd = new SqlCommand("delete Dimensions where UserGUID = @UserGUID and form = @Form and Type = @Type",
                (SqlConnection)GetConnection());
            cmd.Parameters.Add(new SqlParameter("@UserGUID", BaseClass.GetCurrentUserInfo().m_Guid));
            cmd.Parameters.Add(new SqlParameter("@Form", form));
            cmd.Parameters.Add(new SqlParameter("@Type", type));
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.ExecuteNonQuery();
            return true;
        }

        /// <summary>
        /// Replaces the stored dimensions: it deletes the current user's rows for form and type,
        /// then inserts each row of Dimensions with a new id from newid(). The delete and the
        /// inserts run separately without a transaction, so when an insert fails, the deletion and
        /// the earlier inserts stay in place.
        /// </summary>
        public static bool SaveDimensionsTable(string form, Guid type, DataTable Dimensions)
        {
            DeleteDimensionsOfForm(form, type);
                        
            for (int i = 0; i < Dimensions.Rows.Count; i++)
            {
                DataRow row = Dimensions.Rows[i];

                // The insert has no column list, so the Dimensions table must have its columns in
                // the order id, user, form, type, obj, prop, value. UserGUID, form and type come
                // from each row rather than from the arguments, so the rows must carry the same
                // values for the delete above to cover them.
                SqlCommand cmd = new SqlCommand(
                    "INSERT INTO Dimensions select newid(), @UserGUID, @Form, @Type, " +
                    "@Obj, @prop, @Value", (SqlConnection)GetConnection());
                cmd.Parameters.Add(new SqlParameter("@UserGUID", Dimensions.Rows[i]["UserGUID"]));
                cmd.Parameters.Add(new SqlParameter("@Form", Dimensions.Rows[i]["form"]));
                cmd.Parameters.Add(new SqlParameter("@Type", Dimensions.Rows[i]["type"]));
                cmd.Parameters.Add(new SqlParameter("@obj", Dimensions.Rows[i]["obj"]));
                cmd.Parameters.Add(new SqlParameter("@prop", Dimensions.Rows[i]["prop"]));
                cmd.Parameters.Add(new SqlParameter("@Value", Dimensions.Rows[i]["Value"]));
                    
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.ExecuteNonQuery();
            }

            return true;
        }

        /// <summary>
        /// Upserts the rows of Dimensions into CashingData.m_Dimensions, keyed on Form, Type, obj
        /// and prop. The form and type arguments build the lookup, while a new row copies form and
        /// type from the source row.
        /// </summary>
        public static bool SaveDimensionsTable_ToCash(string form, Guid type, DataTable Dimensions)
        {
            for (int i = 0; i < Dimensions.Rows.Count; i++)
            {
                DataRow row = Dimensions.Rows[i];
                string strFind = "Form = '" + form + "' AND Type = '" + 
                    type.ToString() + "'";
                strFind += " AND obj = '" + (string)row["obj"] + "'";
                strFind += " AND prop = '" + (string)row["prop"] + "'";

                // Select takes a DataTable filter expression, not SQL, and only the first matching
                // row is updated.
                DataRow[] rows = CashingData.m_Dimensions.Select(strFind);
                if (rows.Length > 0)
                {
                    int idx = CashingData.m_Dimensions.Rows.IndexOf(rows[0]);
                    // Both values are unboxed as double, so the value cells must hold doubles. The
                    // cell is only written when the value differs, so an unchanged row is not
                    // marked as modified.
                    if ((double)CashingData.m_Dimensions.Rows[idx]["value"] !=
                        (double)row["Value"])
                        CashingData.m_Dimensions.Rows[idx]["value"] =
                            row["Value"];
                }
                else
                {
                    DataRow rNewFind = CashingData.m_Dimensions.NewRow();
                    rNewFind["UserGUID"] = row["UserGUID"];
                    rNewFind["Form"] = row["form"];
                    rNewFind["Type"] = row["type"];
                    rNewFind["obj"] = row["obj"];
                    rNewFind["prop"] = row["prop"];
                    rNewFind["Value"] = row["Value"];

                    CashingData.m_Dimensions.Rows.Add(rNewFind);
                    
                }
            }

            return true;
        }

        /// <summary>
        /// Performs the same upsert as SaveDimensionsTable_ToCash on CashingData.m_DefaultVal,
        /// keyed on Form, Type and obj with no prop, and compares the value as a string.
        /// </summary>
        public static bool SaveDefaultValTable_ToCash(string form, Guid type, DataTable DefaultValTbl)
        {
            for (int i = 0; i < DefaultValTbl.Rows.Count; i++)
            {
                DataRow row = DefaultValTbl.Rows[i];
                string strFind = "Form = '" + form + "' AND Type = '" +
                    type.ToString() + "'";
                strFind += " AND obj = '" + (string)row["obj"] + "'";

                DataRow[] rows = CashingData.m_DefaultVal.Select(strFind);
                if (rows.Length > 0)
                {
                    int idx = CashingData.m_DefaultVal.Rows.IndexOf(rows[0]);
                    if ((string)CashingData.m_DefaultVal.Rows[idx]["value"] !=
                        (string)row["Value"])
                        CashingData.m_DefaultVal.Rows[idx]["value"] =
                            row["Value"];
                }
                else
                {
                    DataRow rNewFind = CashingData.m_DefaultVal.NewRow();
                    rNewFind["UserGUID"] = row["UserGUID"];
                    rNewFind["Form"] = row["form"];
                    rNewFind["Type"] = row["type"];
                    rNewFind["obj"] = row["obj"];
                    rNewFind["Value"] = row["Value"];

                    CashingData.m_DefaultVal.Rows.Add(rNewFind);

                }
            }

            return true;
        }

        /// <summary>
        /// Returns the next sequence number for TableName: one more than the largest Number on SQL
        /// Server, or Num on Oracle, counting only rows that match the optional raw where text.
        /// Numbers 1, 2 and 5 give 6; an empty table or no matching rows gives 1.
        /// </summary>
        public static int GetNewNum(string TableName, string where = "")
        {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                // The CAST makes the result an int so that GetInt32 below can read it. The
                // aggregate yields exactly one row, and the loop keeps its value.
                string s = "SELECT ISNULL(CAST(Max(Number) AS INT), 0) + 1" + 
                    " AS NewNum FROM ";

                s += TableName;
                if (where != null && where != "")
                {
                    s += " where ";
                    s += where;
                }

                SqlCommand cmd = new SqlCommand(s,
                    (SqlConnection)GetConnection());
                
                cmd.CommandType = System.Data.CommandType.Text;
                int val = 1;
                SqlDataReader rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    if (rd.IsDBNull(0))
                        val = 1;
                    else
                        val = rd.GetInt32(0);
                }
                rd.Close();

                return val;
            }
            else
            {
                OracleCommand cmd = new OracleCommand("SELECT NVL(Max(Num), 0) + 1"
                     + " AS NewNum FROM " + TableName +
                     (where != null && where != "" ? " where " + where : ""), (OracleConnection)GetConnection());
                cmd.CommandType = System.Data.CommandType.Text;

                // Oracle returns the NUMBER result as a decimal, which starts at 1 here in case no
                // row is read.
                decimal val = Decimal.One;
                OracleDataReader rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    if (rd.IsDBNull(0))
                        val = Decimal.One;
                    else
                        val = rd.GetDecimal(0);
                }
                rd.Close();

                // The explicit conversion drops any fraction and throws OverflowException for
                // values outside the int range.
                return (int)val;
            }
        }

        /// <summary>
        /// Formats a display string as Code - Name, adding - CardNum when the DisplayCardNum option
        /// is on (it defaults to false); e.g. 7 - Store - 1234.
        /// </summary>
        public static string GetCodeName(string Name, string Code, string CardNum)
        {
            if (OptionsData.GetBool("DisplayCardNum", false) == true)
                return Code + " - " + Name + " - " + CardNum;
            else
                return Code + " - " + Name;
        }

        /// <summary>
        /// Returns the highest Number in TableName, limited by the optional raw where text, and
        /// puts that row's GUID in LastGUID. With no rows the result is 0 and LastGUID is
        /// Guid.Empty; a NULL in either column is read the same way.
        /// </summary>
        public static int GetLastRow(string TableName, out Guid LastGUID,
            string where = "")
        {
            string s = "SELECT Top 1 Number, GUID FROM ";

            s += TableName;
            if (where != null && where != "")
            {
                s += " where ";
                s += where;
            }
            // Descending order puts the highest Number first, and TOP 1 keeps only that row.
            s += " ORDER BY NUmber DESC";
            SqlCommand cmd = new SqlCommand(s,
                (SqlConnection)GetConnection());

            cmd.CommandType = System.Data.CommandType.Text;

            int val = 0;
            LastGUID = Guid.Empty;
            SqlDataReader rd = cmd.ExecuteReader();
            while (rd.Read())
            {
                if (rd.IsDBNull(0))
                    val = 0;
                else
                    val = rd.GetInt32(0);
                if (rd.IsDBNull(1))
                    LastGUID = Guid.Empty;
                else
                    LastGUID = rd.GetGuid(1);
            }
            rd.Close();

            return val;
        }

        /// <summary>
        /// Joins code and name as Code - Name, the form that GetCodeName(string) splits again.
        /// </summary>
        public static string GetCodeName(string Name, string Code)
        {
            return Code + " - " + Name;
        }

        /// <summary>
        /// Splits the text on " - " and fills Code and Name only when there are exactly two parts,
        /// e.g. "12 - Main" gives Code 12 and Name Main. Text that includes a card number, or a
        /// name containing " - ", has three or more parts and comes back with both fields "".
        /// </summary>
        public static CodeName GetCodeName(string CodeName)
        {
            string[] index = CodeName.Split(new string[] { " - " }, StringSplitOptions.None);
            CodeName rec = new CodeName();

            if (index.Length == 2)
            {
                rec.Code = index[0];
                rec.Name = index[1];
            }
            return rec;
        }

        /// <summary>
        /// Holds a parsed code and name. Both fields start as "", so they are never null unless a
        /// caller sets them so.
        /// </summary>
        public class CodeName
        {
            public string Code = "";
            public string Name = "";
        }

        /// <summary>
        /// Returns FieldName from the row with the highest Number (Num on Oracle), or "" for an
        /// empty table; on SQL Server a NULL value also gives "". The value comes from the newest
        /// row by number, not from the greatest FieldName value, and it feeds GetIncrementOfString
        /// in the GetNew methods below.
        /// </summary>
        public static string GetTopOfString(string TableName, string FieldName)
        {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                string name = "";
                SqlCommand Cmd = new SqlCommand("SELECT TOP 1 " + FieldName + " FROM "
                    + TableName + " ORDER BY Number DESC",
                    (SqlConnection)GetConnection());
                Cmd.Connection = (SqlConnection)GetConnection();
                try
                {
                    SqlDataReader sdr = Cmd.ExecuteReader();
                    if (sdr.Read())
                    {
                        if (!sdr.IsDBNull(0))
                            name = (string)sdr[0];
                        else
                            name = "";
                    }
                    sdr.Close();
                }
                catch (SqlException e)
                {
                    throw e;
                }
                finally
                {
                    Cmd.Dispose();
                }

                return name;
            }
            else
            {
                string name = "";
                // Oracle assigns ROWNUM before ORDER BY is applied, so the sort sits in a subquery
                // and the outer query keeps its first row.
                OracleCommand Cmd = new OracleCommand("SELECT " + FieldName + " FROM " +
                    "(SELECT " + FieldName + " FROM  " + TableName + " " +
                    "ORDER BY Num DESC) WHERE ROWNUM = 1 ",
                    (OracleConnection)GetConnection());
                try
                {
                    OracleDataReader sdr = Cmd.ExecuteReader();
                    if (sdr.Read())
                        name = (string)sdr[0];
                    sdr.Close();
                }
                catch (OracleException e)
                {
                    throw e;
                }
                finally
                {
                    Cmd.Dispose();
                }

                return name;
            }
        }

        /// <summary>
        /// Works like GetTopOfString, but only reads rows whose type column equals the integer
        /// value of type.
        /// </summary>
        public static string GetTopOfString(string TableName, string FieldName, UserData.UserType type)
        {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                string name = "";
                SqlCommand Cmd = new SqlCommand("SELECT TOP 1 " + FieldName + " FROM "
                    + TableName + " where type = " + ((int)type).ToString() +
                    " ORDER BY Number DESC",
                    (SqlConnection)GetConnection());
                Cmd.Connection = (SqlConnection)GetConnection();
                try
                {
                    SqlDataReader sdr = Cmd.ExecuteReader();
                    if (sdr.Read())
                        name = (string)sdr[0];
                    sdr.Close();
                }
                catch (SqlException e)
                {
                    throw e;
                }
                finally
                {
                    Cmd.Dispose();
                }

                return name;
            }
            else
            {
                string name = "";
                OracleCommand Cmd = new OracleCommand("SELECT " + FieldName + " FROM " +
                    "(SELECT " + FieldName + " FROM  " + TableName +
                    " where type = " + ((int)type).ToString() + " " +
                    "ORDER BY Num DESC) WHERE ROWNUM = 1 ",
                    (OracleConnection)GetConnection());
                try
                {
                    OracleDataReader sdr = Cmd.ExecuteReader();
                    if (sdr.Read())
                        name = (string)sdr[0];
                    sdr.Close();
                }
                catch (OracleException e)
                {
                    throw e;
                }
                finally
                {
                    Cmd.Dispose();
                }

                return name;
            }
        }

        /// <summary>
        /// Overwrites each ref argument with a generated next value when its option is on. Options
        /// are read with OptionsData.GetBool and default to false, which leaves the value
        /// untouched.
        /// </summary>
        public static void CheckIncreaseOptions(string TableName, ref string Code,
            ref string Name, ref string LatinName, ref string CardNum)
        {
            if (OptionsData.GetBool("Increase_CodeAfterInsert", false))
                Code = GetNewCode(TableName);
            if (OptionsData.GetBool("Increase_NamAfterInsert", false))
                Name = GetNewName(TableName);
            if (OptionsData.GetBool("Increase_LatinAfterInsert", false))
                LatinName = GetNewLatinName(TableName);
            if (OptionsData.GetBool("IncreaseCardNumAfterInsert", false))
                CardNum = GetNewCardNum(TableName);
        }

        /// <summary>
        /// Does the same without a card number, reading the options through
        /// OptionsData.GetBool_FromCash instead of GetBool.
        /// </summary>
        public static void CheckIncreaseOptions(string TableName, ref string Code,
            ref string Name, ref string LatinName)
        {
            if (OptionsData.GetBool_FromCash("Increase_CodeAfterInsert", false))
                Code = GetNewCode(TableName);
            if (OptionsData.GetBool_FromCash("Increase_NamAfterInsert", false))
                Name = GetNewName(TableName);
            if (OptionsData.GetBool_FromCash("Increase_LatinAfterInsert", false))
                LatinName = GetNewLatinName(TableName);
        }

        /// <summary>
        /// Works like CheckIncreaseOptions, except that the code is the next code among the
        /// children of ParentGUID in ParentField.
        /// </summary>
        public static void CheckIncreaseOptionsForParent(string TableName, ref string Code,
            ref string Name, ref string LatinName,Guid ParentGUID, string ParentField)
        {
            if (OptionsData.GetBool("Increase_CodeAfterInsert", false))
                Code = GetNewChildCodeOfParent(TableName, ParentGUID, ParentField);
            if (OptionsData.GetBool("Increase_NamAfterInsert", false))
                Name = GetNewName(TableName);
            if (OptionsData.GetBool("Increase_LatinAfterInsert", false))
                LatinName = GetNewLatinName(TableName);
        }

        /// <summary>
        /// Returns "1" when the table is empty or the newest row has no code; otherwise it returns
        /// the incremented code, e.g. A009 gives A010.
        /// </summary>
        public static string GetNewCode(string TableName)
        {
            string Old = GetTopOfString(TableName, DbConst.Fields.FldCode);
            if (Old == "")
                return "1";

            return GetIncrementOfString(Old);
        }

        /// <summary>
        /// Returns the code after the longest, then highest, Code among the rows with the given
        /// ParentGUID. Ordering by length first keeps numeric codes in numeric order: with codes 9
        /// and 10, text order alone would pick 9, but this picks 10 and returns 11. On Oracle no
        /// query runs and the result is "".
        /// </summary>
        public static string GetNewChildCodeOfParent(string TableName, Guid parentGUID)
        {
            string Old = "";
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand Cmd = new SqlCommand("SELECT TOP 1 Code FROM "
                    + TableName + " WHERE ParentGUID = @ParentGUID" +
                    " ORDER BY len(Code) DESC, Code DESC",
                    (SqlConnection)GetConnection());
                Cmd.Parameters.Add(new SqlParameter("@parentGUID", parentGUID));
                Cmd.Connection = (SqlConnection)GetConnection();
                try
                {
                    SqlDataReader sdr = Cmd.ExecuteReader();
                    if (sdr.Read())
                    {
                        if (!sdr.IsDBNull(0))
                            Old = (string)sdr[0];
                        else
                            Old = "";
                    }
                    sdr.Close();
                }
                catch (SqlException e)
                {
                    throw e;
                }
                finally
                {
                    Cmd.Dispose();
                }
            }
            return GetIncrementOfString(Old);
        }

        /// <summary>
        /// Works like the previous overload, with the parent column named by ParentField instead of
        /// ParentGUID.
        /// </summary>
        public static string GetNewChildCodeOfParent(string TableName, Guid parentGUID,
            string ParentField)
        {
            string Old = "";
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand Cmd = new SqlCommand("SELECT TOP 1 Code FROM "
                    + TableName + " WHERE " + ParentField + " = @ParentGUID" +
                    " ORDER BY len(Code) DESC, Code DESC",
                    (SqlConnection)GetConnection());
                Cmd.Parameters.Add(new SqlParameter("@parentGUID", parentGUID));
                Cmd.Connection = (SqlConnection)GetConnection();
                try
                {
                    SqlDataReader sdr = Cmd.ExecuteReader();
                    if (sdr.Read())
                    {
                        if (!sdr.IsDBNull(0))
                            Old = (string)sdr[0];
                        else
                            Old = "";
                    }
                    sdr.Close();
                }
                catch (SqlException e)
                {
                    throw e;
                }
                finally
                {
                    Cmd.Dispose();
                }
            }
            return GetIncrementOfString(Old);
        }

        /// <summary>
        /// Returns the name after the newest row's Name, or "" when the table is empty.
        /// </summary>
        public static string GetNewName(string TableName)
        {
            return GetIncrementOfString(
                GetTopOfString(TableName, DbConst.Fields.FldName)
            );
        }

        public static string GetNewLatinName(string TableName)
        {
            return GetIncrementOfString(
                GetTopOfString(TableName, DbConst.Fields.FldLatinName)
            );
        }

        public static string GetNewCardNum(string TableName)
        {
            return GetIncrementOfString(
                GetTopOfString(TableName, DbConst.Fields.FldCardNum)
            );

        }
        public static string GetNewFirstName(string TableName)
        {
            return GetIncrementOfString(
                GetTopOfString(TableName, DbConst.Fields.FldFirstName)
            );
        }

        public static string GetNewFirstName(string TableName, UserData.UserType type)
        {
            return GetIncrementOfString(
                GetTopOfString(TableName, DbConst.Fields.FldFirstName, type)
            );
        }
       
        /// <summary>
        /// Produces the next value of a text that ends in a number. The text is split into a
        /// leading run of letters and spaces, then a run of zeros, then the rest from the first
        /// nonzero digit; the number is incremented, and the width is kept where the leading zeros
        /// allow. Examples: A0012 gives A0013, A09 gives A10, 009 gives 010, 42 gives 43, A000
        /// gives A001 and Emp gives Emp0001.
        /// </summary>
        public static string GetIncrementOfString(string Oldstr)
        {
            int i = 0;
            string DigitAfterZero = "";
            string DigitBeforeZero = "";
            string StringAfteDigit = "";
            string newval = "";

            if (Oldstr == "")
                return newval;

            //count String before digit
            while (i < Oldstr.Length && (char.IsLetter(Oldstr[i]) ||
                char.IsWhiteSpace(Oldstr[i])))
            {
                // StringAfteDigit collects the leading letters and whitespace, stopping at the
                // first digit or other character.
                StringAfteDigit += Oldstr[i].ToString();
                i++;
            }
            //count Zero after String
            if (i < Oldstr.Length)
                if (Oldstr[i] == '0')
                {
                    while (i < Oldstr.Length && Oldstr[i] == '0')
                    {
                        // DigitBeforeZero collects the run of zeros right after the prefix.
                        DigitBeforeZero += Oldstr[i].ToString();
                        i++;
                    }
                }

            //count Digit after Zero
            if (i<Oldstr.Length)
                if (char.IsNumber(Oldstr[i]) && Oldstr[i] != '0')
                {
                    while (i < Oldstr.Length)
                    {
                        // Once a nonzero digit is found, everything to the end is taken, letters
                        // included; A12B puts 12B here, the conversion below fails, and the result
                        // is "".
                        DigitAfterZero += Oldstr[i].ToString();
                        i++;
                    }
                }

            if (char.IsNumber(Oldstr[0]) && StringAfteDigit != "")
                newval = "";

            // A prefix with no digits at all starts a four-digit counter at 0001.
            if (StringAfteDigit != "" && DigitAfterZero == "" && DigitBeforeZero == "")
                newval = StringAfteDigit + "0001";

            // For a letter prefix with a number, when the increment gains a digit and zeros are
            // present, one zero is dropped to keep the width: A099 gives A100, and without zeros
            // A99 also gives A100.
            if (char.IsLetter(Oldstr[0]) && DigitAfterZero != "")
            {
                string digitInc = "";
                try
                {
                    // Convert.ToInt32 throws for non-digit text or values beyond int, and the
                    // catch returns newval, which is still "" at this point.
                    digitInc = Convert.ToString(Convert.ToInt32(DigitAfterZero) + 1);
                }
                catch
                {
                    return newval;
                }
                if (digitInc.Length > DigitAfterZero.Length && DigitBeforeZero != "")
                {
                    newval =
                    DigitBeforeZero.Substring(0, DigitBeforeZero.Length - 1) + digitInc;
                    newval = StringAfteDigit + newval;
                }
                else
                {
                    newval =
                    DigitBeforeZero.Substring(0, DigitBeforeZero.Length) + digitInc;
                    newval = StringAfteDigit + newval;
                }

            }
            // Text that starts with a digit follows the same rule without a prefix, e.g. 0099
            // gives 0100 and 42 gives 43.
            if (StringAfteDigit == "" && DigitAfterZero != "")
            {
                if (DigitBeforeZero == "" || DigitBeforeZero != "")
                {
                    string digitInc = "";
                    try
                    {
                        digitInc = Convert.ToString(Convert.ToInt32(DigitAfterZero) + 1);
                    }
                    catch
                    {
                        return newval;
                    }
                    if (DigitBeforeZero == "")
                        newval = digitInc;
                    else
                    {
                        if (digitInc.Length > DigitAfterZero.Length)
                            newval = DigitBeforeZero.Substring(0, DigitBeforeZero.Length - 1) + digitInc;
                        else
                            newval = DigitBeforeZero.Substring(0, DigitBeforeZero.Length) + digitInc;
                    }
                }
            }

            // When zeros are followed by no nonzero digit, the last zero becomes 1: A000 gives
            // A001 and 0 gives 1. Characters after the zeros are dropped, so A00x gives A01.
            if (char.IsLetter(Oldstr[0]) || StringAfteDigit == "")
            {
                if (DigitBeforeZero != "" && DigitAfterZero == "")
                {
                    string digitInc = Convert.ToString(1);
                    if (digitInc.Length > DigitAfterZero.Length &&
                        DigitBeforeZero.Length != 0)
                    {
                        newval =
                        DigitBeforeZero.Substring(0, DigitBeforeZero.Length - 1) + digitInc;
                        newval = StringAfteDigit + newval;
                    }

                }

            }
            // Text that starts with whitespace and continues with digits, such as " 5", matches
            // none of the cases above and returns "".
            return newval;
        }

        /// <summary>
        /// Returns Name or LatinName of the first row whose FieldName equals FieldText. On SQL
        /// Server, Name is returned when Arabic is true or LatinName is empty or NULL; the Oracle
        /// branch reads only Name. No match gives "".
        /// </summary>
        public static string GetName(string TableName, string FieldName, string FieldText, bool Arabic)
        {
            string arabicName = "";
            string latinName = "";

            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                cmd.CommandText = "SELECT Name,LatinName FROM " + TableName
                    + " WHERE  " + FieldName + " = '" + EscapeSql(FieldText) + "' ";
                try
                {
                    // data reader for fast retrieval

                    SqlDataReader dr = cmd.ExecuteReader();

                    // position to first (only) row in table
                    if (dr.Read())
                    {
                        arabicName = (string)dr["Name"];

                        // The inner try turns a failed cast, such as a DBNull in LatinName, into
                        // "".
                        try
                        {
                            latinName = (string)dr["LatinName"];
                        }
                        catch
                        { latinName = ""; }
                    }
                    // remember to close reader when you're done
                    dr.Close();
                }
                catch (SqlException se)
                {
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                }

                if (Arabic || latinName == "")
                    return arabicName;

                return latinName;
            }
            else //  Oracle
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();
                cmd.CommandText = "SELECT Name FROM " + TableName
                    + " WHERE  " + FieldName + " = '" + EscapeSql(FieldText) + "' ";
                try
                {
                    // data reader for fast retrieval

                    OracleDataReader dr = cmd.ExecuteReader();

                    // position to first (only) row in table
                    if (dr.Read())
                        arabicName = (string)dr["Name"];
                    // remember to close reader when you're done
                    dr.Close();
                }
                catch (OracleException se)
                {
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                }
                return arabicName;
            }
        }


        /// <summary>
        /// Chooses the name the same way as the previous overload but looks the row up by GUID,
        /// checking LatinName for DBNull explicitly.
        /// </summary>
        public static string GetName(string TableName, Guid g, bool Arabic)
        {
            string arabicName = "";
            string latinName = "";

            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                cmd.CommandText = "SELECT Name, LatinName FROM " + TableName
                    + " WHERE  GUID = '" + g.ToString() + "'";
                try
                {
                    // data reader for fast retrieval

                    SqlDataReader dr = cmd.ExecuteReader();

                    // position to first (only) row in table
                    if (dr.Read())
                    {
                        arabicName = (string)dr["Name"];
                        latinName =
                            dr["LatinName"] == DBNull.Value ? "" : (string)dr["LatinName"];
                    }
                    // remember to close reader when you're done
                    dr.Close();
                }
                catch (SqlException se)
                {
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                }

                if (Arabic || latinName == "")
                    return arabicName;

                return latinName;
            }
            else
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();
                cmd.CommandText = "SELECT Name FROM " + TableName
                    + " WHERE GUID ='" + GetOracleString(g) + "'";
                try
                {
                    // data reader for fast retrieval

                    OracleDataReader dr = cmd.ExecuteReader();

                    // position to first (only) row in table
                    if (dr.Read())
                        arabicName = (string)dr["Name"];
                    // remember to close reader when you're done
                    dr.Close();
                }
                catch (OracleException oe)
                {
                    throw oe;
                }
                finally
                {
                    cmd.Dispose();
                }

                return arabicName;
            }
        }



        /// <summary>
        /// Returns the Code of the row whose GUID equals g, or "" when no row matches. A NULL Code
        /// throws on the cast, unlike GetCode, which returns "" for it.
        /// </summary>
        public static string GetCodeV2(string TableName, Guid g)
        {
            string code = "";

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();
            cmd.CommandText = "SELECT Code FROM " + TableName
                + " WHERE  GUID = '" + g.ToString() + "'";
            try
            {
                SqlDataReader dr = cmd.ExecuteReader();

                // The column is read as "code"; the SqlDataReader indexer falls back to a
                // case-insensitive name match, so it finds Code.
                if (dr.Read())
                    code = (string)dr["code"];
                dr.Close();
            }
            catch (SqlException se)
            {
                throw se;
            }
            finally
            {
                cmd.Dispose();
            }
            return code;
        }

        /// <summary>
        /// Returns the Code - Name text for the row whose GUID equals g. It uses Name when
        /// BaseClass.m_RToL is set or LatinName is empty, and LatinName otherwise. With no matching
        /// row the result is " - ". Code and Name must not be NULL, since they are cast directly.
        /// </summary>
        public static string GetCodeName(string TableName, Guid g)
        {
            string code = "";
            string arabicName = "";
            string latinName = "";

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();
            cmd.CommandText = "SELECT Code, Name, LatinName FROM " + TableName
                + " WHERE  GUID = '" + g.ToString() + "'";
            try
            {
                SqlDataReader dr = cmd.ExecuteReader();

                if (dr.Read())
                {
                    code = (string)dr["Code"];
                    arabicName = (string)dr["Name"];
                    latinName =
                        dr.IsDBNull(2) ? "" : (string)dr["LatinName"];

                }
                dr.Close();
            }
            catch (SqlException se)
            {
                throw se;
            }
            finally
            {
                cmd.Dispose();
            }

            if (BaseClass.m_RToL || latinName == "")
                return GetCodeName(arabicName, code);
            else
                return GetCodeName(latinName, code);
        }

        /// <summary>
        /// Returns the four characters at positions 4 to 7 of ms, e.g. "abcdefghij" gives "efgh".
        /// An ms shorter than 8 characters throws ArgumentOutOfRangeException.
        /// </summary>
        public static string SubMessageError(string ms)
        {
            return ms.Substring(4, 4);
        }

        /// <summary>
        /// Returns true when no row of TableName has FieldName equal to FieldString, meaning the
        /// value is still free for a new record, and false when such a row exists.
        /// </summary>
        public static bool CheckForInsert(string TableName, string FieldName, string FieldString)
        {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                string s = "SELECT * FROM " + TableName + " WHERE  ";
                s += " " + FieldName + " = '" + FieldString.Replace("'", "''") + "' ";

                SqlCommand cmd = new SqlCommand(s, (SqlConnection)GetConnection());
                SqlDataReader dr = null;

                try
                {
                    // data reader for fast retrieval

                    dr = cmd.ExecuteReader();

                    if (dr.Read())
                    {
                        // The reader is closed here and again in finally; closing a reader that is
                        // already closed has no effect.
                        dr.Close();
                        return false;
                    }
                }
                catch (SqlException se)
                {
                    throw se;
                }
                finally
                {
                    dr.Close();
                    cmd.Dispose();
                    dr.Dispose();
                }
                return true;
            }
            else
            {
                string s = "SELECT * FROM " + TableName + " WHERE  ";
                s += " " + FieldName + " = '" + EscapeSql(FieldString) + "' ";

                OracleCommand cmd = new OracleCommand(s, (OracleConnection)GetConnection());
                OracleDataReader dr = null;

                try
                {
                    // data reader for fast retrieval

                    dr = cmd.ExecuteReader();

                    if (dr.Read())
                    {
                        return false;
                    }
                }
                catch (OracleException se)
                {
                    throw se;
                }
                finally
                {
                    dr.Close();
                    cmd.Dispose();
                    dr.Dispose();
                }
                return true;
            }
        }

        /// <summary>
        /// Returns true when no row other than the one whose GUID is g has FieldName equal to
        /// FieldString, so saving a record that keeps its own value passes the check.
        /// </summary>
        public static bool CheckForUpdate(string TableName, string FieldName, string FieldString, Guid g)
        {
            if (m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                string s = "SELECT * FROM " + TableName + " ";
                s += "WHERE " + FieldName + " = '" + EscapeSql(FieldString)
                    + "' AND GUID <> '" + g.ToString() + "' ";

                SqlCommand cmd = new SqlCommand(s, (SqlConnection)GetConnection());
                SqlDataReader dr = null;

                try
                {
                    // data reader for fast retrieval

                    dr = cmd.ExecuteReader();

                    if (dr.Read())
                    {
                        dr.Close();
                        return false;
                    }
                }
                catch (SqlException se)
                {
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                    dr.Dispose();
                    dr.Close();
                }
                return true;
            }
            else
            {
                string s = "SELECT * FROM " + TableName + " ";
                s += "WHERE " + FieldName + " = '" + EscapeSql(FieldString) + "' AND GUID <> '" +
                    GetOracleString(g) + "' ";

                OracleCommand cmd = new OracleCommand(s, (OracleConnection)GetConnection());
                OracleDataReader dr = null;

                try
                {
                    // data reader for fast retrieval

                    dr = cmd.ExecuteReader();

                    if (dr.Read())
                    {
                        return false;
                    }
                }
                catch (OracleException se)
                {
                    throw se;
                }
                finally
                {
                    cmd.Dispose();
                    dr.Dispose();
                    dr.Close();
                }
                return true;
            }
        }

        /// <summary>
        /// Returns COUNT(*) for tablename, read as an int.
        /// </summary>
        public static int GetTableRowCount(string tablename)
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlCommand cmdCount = new SqlCommand("SELECT Count(*) from " + tablename, cn);
            cmdCount.CommandType = System.Data.CommandType.Text;
            int count = 0;
            SqlDataReader rd = null;

            try
            {
                rd = cmdCount.ExecuteReader();
                if (rd != null && rd.Read())
                {
                    count = rd.GetInt32(0);
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw ex;
            }
            finally
            {
                rd.Close();
                cmdCount.Dispose();
            }
            return count;
        }

        /// <summary>
        /// Returns recovery_model_desc for the database the connection is using (cn.Database), such
        /// as SIMPLE or FULL, or "" when sys.databases has no row for it.
        /// </summary>
        public static string SelectRecoveryMode()
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlCommand cmdCount = new SqlCommand(@"
SELECT
recovery_model_desc AS [RecoveryModel] 
FROM sys.databases
where name = @DbName", cn);
            cmdCount.Parameters.AddWithValue("@DbName", cn.Database);
            cmdCount.CommandType = System.Data.CommandType.Text;

            SqlDataReader rd = null;

            try
            {
                rd = cmdCount.ExecuteReader();
                if (rd != null && rd.Read())
                {
                    return rd.GetString(0);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                rd.Close();
                cmdCount.Dispose();
            }
            return "";
        }

        /// <summary>
        /// Switches the current database to the SIMPLE recovery model and returns true on success.
        /// The name is wrapped in brackets with each ] doubled, so a]b is written [a]]b].
        /// </summary>
        public static bool SetRecoveryModeSimple()
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlCommand cmdSickevey =
                new SqlCommand(@"
ALTER DATABASE [" + cn.Database.Replace("]", "]]") + "] SET RECOVERY SIMPLE", cn);
            cmdSickevey.CommandType = System.Data.CommandType.Text;

            try
            {
                cmdSickevey.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cmdSickevey.Dispose();
            }
        }

        /// <summary>
        /// Runs DBCC SHRINKDATABASE on the current database, quoting its name the same way as
        /// SetRecoveryModeSimple, and returns true when the command completes.
        /// </summary>
        public static bool ShrinlDatabase()
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlCommand cmdSickevey =
                new SqlCommand(@"
DBCC SHRINKDATABASE   
([" + cn.Database.Replace("]", "]]") + "] )", cn);
            cmdSickevey.CommandType = System.Data.CommandType.Text;

            try
            {
                cmdSickevey.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cmdSickevey.Dispose();
            }
        }

        /// <summary>
        /// Counts the MonthEmpAttendanceParam rows whose MonthGUID differs from the given
        /// MonthGUID, i.e. rows saved for any other month.
        /// </summary>
        public static int GetCountSavedOtherMonth(Guid MonthGUID)
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlCommand cmdCount = new SqlCommand("SELECT Count(*) from MonthEmpAttendanceParam " +
                "WHERE MonthGUID <> '" + MonthGUID.ToString() + "'", cn);
            cmdCount.CommandType = System.Data.CommandType.Text;
            int count = 0;
            SqlDataReader rd = null;

            try
            {
                rd = cmdCount.ExecuteReader();
                if (rd != null && rd.Read())
                {
                    count = rd.GetInt32(0);
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw ex;
            }
            finally
            {
                rd.Close();
                cmdCount.Dispose();
            }
            return count;
        }

        /// <summary>
        /// Reads DatabaseProperty(name, 'version') for the current database as an int, or returns 0
        /// when no row is read.
        /// </summary>
        public static int GetDatabaseVersion()
        {
            int val = 0;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();
            
            cmd.CommandText = "select DatabaseProperty (@DBNAME, 'version') AS VER";

            cmd.Parameters.Add(new SqlParameter("@DBNAME", cmd.Connection.Database));

            try
            {
                // data reader for fast retrieval

                SqlDataReader dr = cmd.ExecuteReader();

                // position to first (only) row in table
                if (dr.Read())
                    val = dr.GetInt32(0);
                // remember to close reader when you're done
                dr.Close();
            }
            catch (SqlException se)
            {
                throw se;
            }
            finally
            {
                cmd.Dispose();
            }

            return val;
        }
    }
}
