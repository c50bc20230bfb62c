/*
 * Stores, looks up and marks as default the report layouts saved per user in the Report table, and
 * pulls the employee, attendance, monthly, calendar and loan datasets that reports are built from.
 * Every static method here that checks m_DataType sends SqlClient commands when it is
 * DataBaseType.SQLServer and OracleClient commands otherwise, but most report readers have no
 * Oracle branch and then return an empty, column-less table. The Report methods narrow their
 * queries to the current user by writing GetCurrentUserInfo().m_Guid into the WHERE clause, so a
 * row saved by one user is invisible to another. The usual pattern is to build a command on the
 * connection from GetConnection, fill a DataTable or DataSet through an adapter or a reader,
 * rethrow database exceptions and dispose the command or adapter in a finally block. The nested
 * option classes carry filter values that are copied field by field into stored procedure
 * parameters.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace DataAccess
{
    /// <summary>
    /// ReportData is not declared partial, so the m_DataType, GetConnection, GetCurrentUserInfo and
    /// GetOracleString used unqualified below resolve through BaseClass. Nearly all working members
    /// are static and share that connection and current-user state rather than any instance state.
    /// </summary>
    public class ReportData : BaseClass
    {
        #region Fields & Constants

        /// <summary>
        /// Report identifiers held as const strings. The compiler copies a const value into every
        /// assembly that references it, so changing one of these values takes effect in a
        /// referencing assembly only after that assembly is rebuilt.
        /// </summary>
        public const string ReportEmpAttendaneParam = "ReportEmpAttendanceParam";
        public const string ReportResultSheet = "ReportEmpResultSheet";
        public const string ReportEmpAttendanceReading = "ReportEmpAttendanceReading";
        public const string ReportEmployee = "ReportEmployee";
        public const string ReportDayEmpAttendanceReading = "ReportDayEmpAttendanceReading";
        public const string ReportDayEmpAttendanceReading_Crosstab = "ReportDayEmpAttendanceReading_Crosstab";
        public const string ReportEmployeesAttParam_Crosstab = "ReportEmployeesAttParam_Crosstab";
        public const string ReportEmployeesAttParam_Days_Crosstab = "ReportEmployeesAttParam_Days_Crosstab";
        public const string ReportAttParamCalandar = "ReportAttParamCalandar";


        /// <summary>
        /// Per-instance copies of the values in one Report row. The static methods below take their
        /// inputs as arguments and do not go through these fields.
        /// </summary>
        bool IsDefault;
        string ReportId = "";
        string Name = "";
        string Path = "";
        #endregion

        #region CTORs
        /// <summary>
        /// Has no setup of its own; the base constructor runs as usual.
        /// </summary>
        public ReportData()
        { 
        }
        #endregion

        #region UTILs
        /// <summary>
        /// Builds an empty table named DbConst.Tables.Report with six typed columns: GUID,
        /// UserGUID, ReportID, Path, Name and IsDefault. The Oracle branches use it because they
        /// fill rows by hand from a reader, and the names here must match the names those branches
        /// index, or the DataRow setter throws ArgumentException.
        /// </summary>
        public static DataTable GetTableSchema()
        {
            DataTable dtblReport = new DataTable(DbConst.Tables.Report);

            // Type.GetType with a bare name such as "System.Guid" resolves the core library types.
            // One variable is reused for all six columns, and their order matches the positional
            // value list in SaveReport's SQL Server insert.
            DataColumn dcolGUID = new DataColumn("GUID", System.Type.GetType("System.Guid"));
            dtblReport.Columns.Add(dcolGUID);
            dcolGUID = new DataColumn("UserGUID", System.Type.GetType("System.Guid"));
            dtblReport.Columns.Add(dcolGUID);
            dcolGUID = new DataColumn("ReportID", System.Type.GetType("System.String"));
            dtblReport.Columns.Add(dcolGUID);
            dcolGUID = new DataColumn("Path", System.Type.GetType("System.String"));
            dtblReport.Columns.Add(dcolGUID);
            dcolGUID = new DataColumn("Name", System.Type.GetType("System.String"));
            dtblReport.Columns.Add(dcolGUID);
            dcolGUID = new DataColumn("IsDefault", System.Type.GetType("System.Boolean"));
            dtblReport.Columns.Add(dcolGUID);
            return dtblReport;
        }

        /// <summary>
        /// Inserts one Report row for the current user. No duplicate check runs here, so calling it
        /// twice with the same name and ReportID stores two rows; IsExists can be called first when
        /// the caller needs the pair to be unique.
        /// </summary>
        public static void SaveReport(string reportid, string reportname, string reportpath, int isdefault)
        {
            string cmdStr;
            // The SQL Server branch supplies every column by position, while the Oracle branch
            // names its columns and leaves GUID out.
            if (m_DataType == DataBaseType.SQLServer)
                {
                    // The new row key is made on the client with Guid.NewGuid, and the current
                    // user's GUID is written into the text as a quoted literal. With no column
                    // list, the values go to the table's columns in order, so the table must list
                    // GUID, UserGUID, ReportID, Path, Name and IsDefault in that order.
                    cmdStr = "insert into Report values('" + System.Guid.NewGuid().ToString()
                    + "','" + GetCurrentUserInfo().m_Guid.ToString() + "',@ReportID,";
                    // isdefault is written as a number into the text. For example, isdefault = 1
                    // ends the statement with "@ReportPath,@ReportName,1)".
                    cmdStr = cmdStr + "@ReportPath,@ReportName," 
                    + isdefault.ToString() + ")";
                    SqlCommand mySqlCommand = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
                    // A parameter whose value is null counts as not supplied in SqlClient and
                    // makes the command fail. The ?? "" turns a null argument into an empty string
                    // so the row is stored with "" instead.
                    mySqlCommand.Parameters.AddWithValue("@ReportID", reportid ?? "");
                    mySqlCommand.Parameters.AddWithValue("@ReportPath", reportpath ?? "");
                    mySqlCommand.Parameters.AddWithValue("@ReportName", reportname ?? "");
                    try
                    {
                        // Unlike Fill, ExecuteNonQuery does not open the connection itself, so
                        // this relies on GetConnection returning a connection that is already
                        // open.
                        mySqlCommand.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        // The exception goes back to the caller; the finally block still disposes
                        // the command whether or not the insert succeeded.
                        throw ex;
                    }
                    finally
                    {
                        mySqlCommand.Dispose();
                    }
                }
                else
                {
                    // GUID is left out of the column list, so the stored key is whatever the
                    // database supplies for that column. GetOracleString turns the user's GUID
                    // into the text placed between the quotes, matching how the Oracle lookups
                    // below compare UserGUID.
                    cmdStr = "insert into Report(UserGUID,ReportID,Path,Name,IsDefault) values('" +                       
                        GetOracleString(GetCurrentUserInfo().m_Guid) + "',:ReportID,";
                    // isdefault is written in the same way as in the SQL Server branch.
                    cmdStr = cmdStr + ":ReportPath,:ReportName," + isdefault.ToString() + ")";
                    OracleCommand myOracleCommand = new OracleCommand(cmdStr, (OracleConnection)GetConnection());
                    // The SQL text uses :ReportID while the parameter is named without the colon,
                    // which is how OracleClient matches bind names. The null-to-empty rule is the
                    // same as in the SQL Server branch.
                    myOracleCommand.Parameters.AddWithValue("ReportID", reportid ?? "");
                    myOracleCommand.Parameters.AddWithValue("ReportPath", reportpath ?? "");
                    myOracleCommand.Parameters.AddWithValue("ReportName", reportname ?? "");
                    try
                    {
                        myOracleCommand.ExecuteNonQuery();
                    }
                    catch (OracleException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        myOracleCommand.Dispose();
                    }
                }
        }

        /// <summary>
        /// Returns every Report row with the given ReportID that belongs to the current user. This
        /// can be several rows, one per saved name, or none, which gives an empty table. The SQL
        /// Server result takes its columns from the query, and the Oracle result uses the fixed
        /// schema from GetTableSchema.
        /// </summary>
        public static DataTable GetTable(string reportid)
        {
            DataTable dtblReport = new DataTable(DbConst.Tables.Report);
            if (m_DataType == DataBaseType.SQLServer)
                {
                    // Only ReportID is bound as a parameter; the user filter is the current user's
                    // GUID string placed between quotes.
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter("select * from Report where ReportID = @ReportID"
                        + " and UserGUID = '" + GetCurrentUserInfo().m_Guid.ToString() + "'", (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@ReportID", reportid ?? "");
                    try
                    {
                        // Fill opens a closed connection for the duration of the call and closes
                        // it again, and leaves an already open connection open.
                        mySqlDataAdapter.Fill(dtblReport);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();                        
                    }
                }
                else
                {
                    // The named empty table is replaced with the typed schema, so the rows added
                    // below get Guid and Boolean columns instead of whatever the provider would
                    // infer.
                    dtblReport = GetTableSchema();
                    OracleDataAdapter myOracleDataAdapter = new OracleDataAdapter("select * from Report where ReportID = :ReportID"
                        + " and UserGUID = '" + GetOracleString(GetCurrentUserInfo().m_Guid)  + "'", 
                        (OracleConnection)GetConnection());
                    myOracleDataAdapter.SelectCommand.Parameters.AddWithValue("ReportID", reportid ?? "");
                    try
                    {
                        // Rows are read through the adapter's SelectCommand with a reader instead
                        // of Fill so that each column can be converted as it is copied.
                        // ExecuteReader, unlike Fill, needs the connection to be open already.
                        OracleDataReader myOracleDataReader = myOracleDataAdapter.SelectCommand.ExecuteReader();

                        while (myOracleDataReader.Read())
                        {
                            DataRow drowReport = dtblReport.NewRow();
                            // Oracle hands the GUID columns back as byte arrays. new Guid(byte[])
                            // needs exactly 16 bytes and throws ArgumentException otherwise, and a
                            // DBNull value fails the byte[] cast with InvalidCastException.
                            drowReport["GUID"] = new Guid((byte[])myOracleDataReader["GUID"]);
                            drowReport["UserGUID"] = new Guid((byte[])myOracleDataReader["UserGUID"]);
                            // ReportID, Path, Name and IsDefault are copied as the reader returns
                            // them. The DataRow setter converts each value to its column's type
                            // and throws if it cannot.
                            drowReport["ReportID"] = myOracleDataReader["ReportID"];
                            drowReport["Path"] = myOracleDataReader["Path"];
                            drowReport["Name"] = myOracleDataReader["Name"];
                            drowReport["IsDefault"] = myOracleDataReader["IsDefault"];
                            dtblReport.Rows.Add(drowReport);
                        }
                        // The reader is closed before the finally block disposes the adapter,
                        // because a connection serves only one open reader at a time.
                        myOracleDataReader.Close();
                    }
                    catch (OracleException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        myOracleDataAdapter.Dispose();                        
                    }
                }
            return dtblReport;
        }

        /// <summary>
        /// Returns the Path stored for a report name and ReportID of the current user, or "" when
        /// no row matches. If several rows match, the loop overwrites filePath on each row and the
        /// last one read wins.
        /// </summary>
        public static string GetPathOfReport(string reportname, string reportid)
        {
            string filePath = "";
            string cmdStr;
            if (m_DataType == DataBaseType.SQLServer)
                {
                    cmdStr = "select Path from Report where Name = @ReportName and ReportID = @ReportID"
                        + " and UserGUID = '" + GetCurrentUserInfo().m_Guid.ToString() + "'";
                    SqlCommand mySqlCommand = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
                    mySqlCommand.Parameters.AddWithValue("@ReportName", reportname ?? "");
                    mySqlCommand.Parameters.AddWithValue("@ReportID", reportid ?? "");
                    try
                    {
                        SqlDataReader reader;
                        reader = mySqlCommand.ExecuteReader();

                        while (reader.Read())
                        {
                            // The string cast needs a non-null Path; a DBNull value throws
                            // InvalidCastException, which the SqlException catch below does not
                            // handle.
                            filePath = (string)reader["Path"];
                        }
                        reader.Close();
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // Only the command is disposed here; the reader was closed inside the try
                        // after the loop finished.
                        mySqlCommand.Dispose();
                    }
                }
                else
                {
                    DataTable temp = ReportData.GetTableSchema();
                    cmdStr = "select Path from Report where Name = :ReportName and ReportID = :ReportID"
                        + " and UserGUID = '" + GetOracleString(GetCurrentUserInfo().m_Guid) + "'";
                    OracleCommand myOracleCommand = new OracleCommand(cmdStr, (OracleConnection)GetConnection());
                    myOracleCommand.Parameters.AddWithValue("ReportName", reportname ?? "");
                    myOracleCommand.Parameters.AddWithValue("ReportID", reportid ?? "");
                    try
                    {
                        OracleDataReader reader;
                        // ExecuteReader needs the connection to be open already. Each matching row
                        // overwrites filePath in the same way as in the SQL Server branch.
                        reader = myOracleCommand.ExecuteReader();

                        while (reader.Read())
                        {
                            DataRow temprow = temp.NewRow();
                            filePath = (string)reader["Path"];
                            temp.Rows.Add(temprow);
                        }
                        reader.Close();
                    }
                    catch (OracleException ex)
                    {
                        throw ex;
                    }
                }
            // On both branches an empty result leaves the initial "" in place.
            return filePath;
        }

        /// <summary>
        /// Makes the report with the given name the default for a ReportID of the current user. It
        /// first clears IsDefault on all of that user's rows for the ReportID, then sets it on the
        /// rows whose Name matches.
        /// </summary>
        public static void SetReportDefault(string reportname, string reportid)
        {
            string cmdStr, cmdStr2;
            if (m_DataType == DataBaseType.SQLServer)
                {
                    // The first statement resets IsDefault to 0 for every row of this ReportID and
                    // user, including the row that is about to be chosen.
                    cmdStr = "update Report set IsDefault = 0 where Reportid = @ReportID"
                        + " and UserGUID = '" + GetCurrentUserInfo().m_Guid.ToString() + "'";
                    SqlCommand mySqlCommand = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
                    mySqlCommand.Parameters.AddWithValue("@ReportID", reportid ?? "");

                    // The second statement sets IsDefault to 1 on the rows with the chosen name.
                    // For example, with rows A (1) and B (0), SetReportDefault("B", id) first
                    // leaves A 0 and B 0, then sets B to 1. If no row has that name, all rows end
                    // at 0.
                    cmdStr2 = "update Report set IsDefault = 1 where Name = @ReportName and Reportid = @ReportID"
                        + " and UserGUID = '" + GetCurrentUserInfo().m_Guid.ToString() + "'";
                    SqlCommand mySqlCommand2 = new SqlCommand(cmdStr2, (SqlConnection)GetConnection());
                    mySqlCommand2.Parameters.AddWithValue("@ReportName", reportname ?? "");
                    mySqlCommand2.Parameters.AddWithValue("@ReportID", reportid ?? "");
                    try
                    {
                        // The order matters: running the set before the clear would let the clear
                        // wipe out the new default straight away. Both calls need an open
                        // connection because ExecuteNonQuery does not open one.
                        mySqlCommand.ExecuteNonQuery();
                        mySqlCommand2.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // Both commands are disposed in finally, so they are released even when
                        // the first update throws and the second never runs.
                        mySqlCommand.Dispose();
                        mySqlCommand2.Dispose();
                    }

                } else
                {
                    // The Oracle branch runs the same clear-then-set pair with :name binds, and
                    // GetOracleString supplies the user value.
                    OracleCommand myOracleCommand = new OracleCommand("update Report set IsDefault = 0 where Reportid = :ReportID"
                        + " and UserGUID = '" + GetOracleString(GetCurrentUserInfo().m_Guid) + "'", (OracleConnection)GetConnection());
                    myOracleCommand.Parameters.AddWithValue("ReportID", reportid ?? "");

                    OracleCommand myOracleCommand2 = new OracleCommand("update Report set IsDefault = 1 where Name = :ReportName"
                        + " and Reportid = :ReportID and UserGUID = '" + GetOracleString(GetCurrentUserInfo().m_Guid) + "'",
                        (OracleConnection)GetConnection());
                    myOracleCommand2.Parameters.AddWithValue("ReportName", reportname ?? "");
                    myOracleCommand2.Parameters.AddWithValue("ReportID", reportid ?? "");
                    try
                    {
                        // The same order is needed here as in the SQL Server branch, for the same
                        // reason.
                        myOracleCommand.ExecuteNonQuery();
                        myOracleCommand2.ExecuteNonQuery();
                    }
                    catch (OracleException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        myOracleCommand.Dispose();
                        myOracleCommand2.Dispose();
                    }
                }
        }

        /// <summary>
        /// Reports whether the current user already has a row with this name and ReportID. The
        /// answer is true when one or more rows match, so duplicates still give true.
        /// </summary>
        public static bool IsExists(string reportname, string reportid)
        {
            bool IsExists = false;
            string cmdStr;
            if (m_DataType == DataBaseType.SQLServer)
                {
                    cmdStr = "select * from Report where Name = @ReportName and Reportid = @ReportID"
                        + " and UserGUID = '" + GetCurrentUserInfo().m_Guid.ToString() + "'";
                    SqlCommand mySqlCommand = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
                    mySqlCommand.Parameters.AddWithValue("@ReportName", reportname ?? "");
                    mySqlCommand.Parameters.AddWithValue("@ReportID", reportid ?? "");
                    // The reader is declared before the try so that the finally block can reach
                    // it.
                    SqlDataReader dsqlReader = null;
                    try
                    {
                        dsqlReader = mySqlCommand.ExecuteReader();
                        // HasRows is known as soon as the reader opens, so no row is read; the
                        // columns fetched by select * are never looked at.
                        if (dsqlReader.HasRows)
                        {
                            IsExists = true;
                        }
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // The reader is closed as well as the command disposed, because SqlClient
                        // allows only one open reader per connection unless multiple active result
                        // sets are turned on, and later queries on the shared connection would
                        // fail while this one stayed open.
                        mySqlCommand.Dispose();
                        dsqlReader.Close();
                        dsqlReader.Dispose();
                    }
                }
                else
                {
                    OracleCommand myOracleCommand = new OracleCommand("select * from Report where Name = :ReportName"
                        + " and Reportid = :ReportID and UserGUID = '" + GetOracleString(GetCurrentUserInfo().m_Guid) + "'", 
                        (OracleConnection)GetConnection());
                    myOracleCommand.Parameters.AddWithValue("ReportName", reportname ?? "");
                    myOracleCommand.Parameters.AddWithValue("ReportID", reportid ?? "");
                    OracleDataReader dOraReader = null;
                    try
                    {                       
                        // The Oracle check works the same way, with HasRows deciding the result.
                        dOraReader = myOracleCommand.ExecuteReader();
                        if (dOraReader.HasRows)
                        {
                            IsExists = true;
                        }
                    }
                    catch (OracleException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        myOracleCommand.Dispose();
                        dOraReader.Dispose();
                        dOraReader.Close();
                    }
                }
            return IsExists;
        }

        /// <summary>
        /// Same test as the two-argument IsExists, with Path also required to match. This lets a
        /// caller tell whether a given name is already stored with this exact path rather than with
        /// any path.
        /// </summary>
        public static bool IsExists(string reportname, string reportid, string reportpath)
        {
            bool IsExists = false;
            string cmdStr;
            if (m_DataType == DataBaseType.SQLServer)
                {
                    // The Path filter comes after the quoted user GUID, and all three
                    // user-supplied values are bound as parameters with nulls turned into "".
                    cmdStr = "select * from Report where Name = @ReportName and Reportid = @ReportID"
                        + " and UserGUID = '"
                        + GetCurrentUserInfo().m_Guid.ToString() + "' and Path = @ReportPath";
                    SqlCommand mySqlCommand = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
                    mySqlCommand.Parameters.AddWithValue("@ReportName", reportname ?? "");
                    mySqlCommand.Parameters.AddWithValue("@ReportID", reportid ?? "");
                    mySqlCommand.Parameters.AddWithValue("@ReportPath", reportpath ?? "");
                    SqlDataReader dsqlReader = null;
                    try
                    {
                        // One or more matching rows give true; no matching row leaves IsExists
                        // false.
                        dsqlReader = mySqlCommand.ExecuteReader();
                        if (dsqlReader.HasRows)
                        {
                            IsExists = true;
                        }
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlCommand.Dispose();
                        dsqlReader.Dispose();
                        dsqlReader.Close();
                    }
                }
                else
                {
                    OracleCommand myOracleCommand = new OracleCommand("select * from Report where Name = :ReportName"
                        + " and Reportid = :ReportID and UserGUID = '"
                        + GetOracleString(GetCurrentUserInfo().m_Guid) + "' and Path = :ReportPath",
                        (OracleConnection)GetConnection());
                    myOracleCommand.Parameters.AddWithValue("ReportName", reportname ?? "");
                    myOracleCommand.Parameters.AddWithValue("ReportID", reportid ?? "");
                    myOracleCommand.Parameters.AddWithValue("ReportPath", reportpath ?? "");
                    OracleDataReader dOraReader = null;
                    try
                    {
                        dOraReader = myOracleCommand.ExecuteReader();
                        if (dOraReader.HasRows)
                        {
                            IsExists = true;
                        }
                    }
                    catch (OracleException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        myOracleCommand.Dispose();
                        dOraReader.Dispose();
                        dOraReader.Close();
                    }
                }
            return IsExists;
        }

        /// <summary>
        /// The Oracle branch rebuilds the table from GetTableSchema and copies only Path and Name
        /// into each row.
        /// </summary>
        public static DataTable GetDefaultReport(string reportid)
        {
            // Returns the current user's rows for this ReportID that have IsDefault = 1. After
            // SetReportDefault, these are the rows with the chosen name, or none if that name did
            // not match any row. The SQL Server result takes its columns from the select.
            DataTable dtblReport = new DataTable(DbConst.Tables.Report);
            string cmdStr;
            if (m_DataType == DataBaseType.SQLServer)
                {
                    cmdStr = "select * from Report where  ReportID = @ReportID"
                        + " and IsDefault = 1 and UserGUID = '" + GetCurrentUserInfo().m_Guid.ToString() + "'";
                    SqlCommand mySqlCommand = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
                    mySqlCommand.Parameters.AddWithValue("@ReportID", reportid ?? "");
                    // The adapter wraps the prepared command, so Fill runs it with the bound
                    // @ReportID.
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter(mySqlCommand);
                    try
                    {
                        mySqlDataAdapter.Fill(dtblReport);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlCommand.Dispose();
                    }

                }
                else
                {
                    // The Oracle result starts from the fixed six-column schema, and the loop
                    // below fills it by column name.
                    dtblReport = GetTableSchema();
                    cmdStr = "select * from Report where  ReportID = :ReportID"
                        + " and IsDefault = 1 and UserGUID = '" + GetOracleString(GetCurrentUserInfo().m_Guid) + "'";
                    OracleCommand myOracleCommand = new OracleCommand(cmdStr, (OracleConnection)GetConnection());
                    myOracleCommand.Parameters.AddWithValue("ReportID", reportid ?? "");
                    try
                    {
                        // The Oracle reader is read directly, which needs the connection to be
                        // open already; each returned row becomes one new DataRow.
                        OracleDataReader reader = myOracleCommand.ExecuteReader();
                        while (reader.Read())
                        {
                            DataRow drowReport = dtblReport.NewRow();
                            drowReport["Path"] = reader["Path"];
                            drowReport["Name"] = reader["Name"];
                            dtblReport.Rows.Add(drowReport);
                        }
                        reader.Close();
                    }
                    catch (OracleException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        myOracleCommand.Dispose();
                    }
                }
            return dtblReport;
        }

        /// <summary>
        /// Looks up the Name stored for a ReportID and Path of the current user. It has no
        /// m_DataType branch and casts the connection to SqlConnection, so it works only when
        /// GetConnection returns a SqlConnection; any other connection type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public static string GetReportName(string reportid, string reportpath)
        {
            string reportname = "";
            string cmdStr = "select Name from Report where ReportID = @ReportID and Path = @ReportPath"
                + " and UserGUID = '" + GetCurrentUserInfo().m_Guid.ToString() + "'";
            SqlCommand mySqlCommand = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
            mySqlCommand.Parameters.AddWithValue("@ReportID", reportid ?? "");
            mySqlCommand.Parameters.AddWithValue("@ReportPath", reportpath ?? "");
            SqlDataReader reader = null;
            try
            {
                reader = mySqlCommand.ExecuteReader();
                while (reader.Read())
                {
                    // Each row overwrites reportname, so the last matching row wins. With no match
                    // the result stays "". GetString on a NULL Name throws SqlNullValueException,
                    // which is not a SqlException.
                    reportname = reader.GetString(0);
                }
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                mySqlCommand.Dispose();
                reader.Close();
            }
            return reportname;
        }
        #endregion

        #region Reading

        /// <summary>
        /// Returns every Employee row whose DepartmentGUID equals g. The GUID is written as its
        /// default hyphenated text inside quotes, and SQL Server converts that text for the
        /// comparison. The columns come from the query, and the table is named "Employee".
        /// </summary>
        public static DataTable GetEmpOfDept(Guid g)
        {
            DataTable dtbl = new DataTable("Employee");
            string cmdStr = "select * from Employee where  DepartmentGUID= '" + g.ToString() + "'";
            SqlCommand mysqlcmd = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
            SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter(mysqlcmd);

            try
            {
                // Fill infers the table's columns from the query result and opens a closed
                // connection for the duration of the call.
                mySqlDataAdapter.Fill(dtbl);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                mysqlcmd.Dispose();
            }
            return dtbl;
        }

        /// <summary>
        /// Returns the employees linked to one attendance system through EmpattendanceSys. Because
        /// this is an inner join, an employee linked to the same system twice appears twice, and
        /// employees with no link are left out.
        /// </summary>
        public static DataTable GetEmpOfAttendnaceSys(Guid g)
        {
            DataTable dtbl = new DataTable("Employee");
            // e.* keeps only the Employee columns in the result, so the link table's columns do
            // not reach the returned table.
            string cmdStr = "select e.* from Employee As e inner join " +
                  "EmpattendanceSys As eas on e.GUID = eas.EmpGUID And eas.AttendancesysGUID = '" + g.ToString() + "'";

            SqlCommand mysqlcmd = new SqlCommand(cmdStr,
                (SqlConnection)GetConnection());
            SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter(mysqlcmd);

            try
            {
                mySqlDataAdapter.Fill(dtbl);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                mysqlcmd.Dispose();
            }
            return dtbl;
        }

        /// <summary>
        /// Returns a DataSet with one table named "Employee" that holds every employee column plus
        /// the department's name as dname. The comma join keeps only employees whose DepartmentGUID
        /// matches a DepartmentHierarchy row, so an employee whose DepartmentGUID has no match is
        /// left out.
        /// </summary>
        public static DataSet Getdataset()
        {
            // The alias dname keeps the department's name in its own column, apart from any name
            // column among e.*.
            string cmdStr = "select e.*,d.name as dname from Employee As e,DepartmentHierarchy As d  where  e.DepartmentGUID = d.GUID";
            SqlCommand mysqlcmd = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
            SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter(mysqlcmd);
            DataSet dtblEmp = new DataSet();
            try
            {
                mySqlDataAdapter.Fill(dtblEmp, "Employee");
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                mysqlcmd.Dispose();
            }
            return dtblEmp;
        }

        /// <summary>
        /// Returns the employees chosen by prcRep_EmployeeTable for an attendance system and a
        /// department. On SQL Server the procedure's columns come back unchanged; on Oracle only
        /// Name, Code and CardNum are filled in, inside the EmployeeData table schema.
        /// </summary>
        public static DataTable GetTableOfEmployees(Guid m_attGUID, Guid m_DeptGUID)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    //Get employee data from stored procedure
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_EmployeeTable, (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // The DbConst.Param constants carry the procedure's parameter names; the two
                    // GUIDs are passed unchanged, including Guid.Empty.
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.AttendanceSysGUID,
                            SqlDbType.UniqueIdentifier).Value = m_attGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepartmentGUID,
                            SqlDbType.UniqueIdentifier).Value = m_DeptGUID;

                    try
                    {
                        mySqlDataAdapter.Fill(dtblEmp);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
                else
                {
                    // The Oracle result uses EmployeeData's schema, so the three columns copied
                    // below must exist there under the same names.
                    dtblEmp = EmployeeData.GetTableSchema();
                    //Get employee data from stored procedure
                    OracleDataAdapter myOracleDataAdapter = new OracleDataAdapter();
                    myOracleDataAdapter.SelectCommand = new OracleCommand(DbConst.StoredProcedure.prcRep_EmployeeTable, (OracleConnection)GetConnection());
                    myOracleDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // Oracle receives the GUIDs as raw bytes from ToByteArray. new Guid(byte[]) in
                    // GetTable reads the same byte order back, so values written and read this way
                    // match.
                    myOracleDataAdapter.SelectCommand.Parameters.Add("AttendanceSysGUIDParam",
                            OracleType.Raw).Value = m_attGUID.ToByteArray();
                    myOracleDataAdapter.SelectCommand.Parameters.Add("DepartmentGUIDParam",
                            OracleType.Raw).Value = m_DeptGUID.ToByteArray();
                    // The procedure returns its rows through this output cursor parameter, and
                    // OracleClient exposes the cursor as the result that ExecuteReader reads.
                    myOracleDataAdapter.SelectCommand.Parameters.Add("Result",
                           OracleType.Cursor).Direction = ParameterDirection.Output;
                    try
                    {
                        // Rows are read directly rather than through Fill, which needs the
                        // connection to be open already. Columns other than Name, Code and CardNum
                        // stay DBNull in each added row.
                        OracleDataReader myOracleDataReader = myOracleDataAdapter.SelectCommand.ExecuteReader();
                        while (myOracleDataReader.Read())
                        {
                            DataRow dbRow = dtblEmp.NewRow();
                            dbRow["Name"] = myOracleDataReader["Name"];
                            dbRow["Code"] = myOracleDataReader["Code"];
                            dbRow["CardNum"] = myOracleDataReader["CardNum"];
                            dtblEmp.Rows.Add(dbRow);
                        }
                        myOracleDataReader.Close();
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        myOracleDataAdapter.Dispose();
                    }

                }
            return dtblEmp;
        }

        /// <summary>
        /// Runs prcRep_DayAttendanceEmployeesTable for one calendar day and a range of employee
        /// numbers within a department. On any other data type it returns the empty "Employee"
        /// table.
        /// </summary>
        public static DataTable GetDayAttendanceTableOfEmployees(InOutReportOption op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    //Get employee data from stored procedure
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_DayAttendanceEmployeesTable, (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;

                    // Both bounds are built from m_FromDate, so the range is that single day. For
                    // example, a FromDate at 14:30 becomes 00:00:00 and 23:59:59 of the same day.
                    // An unset m_FromDate is DateTime.MinValue, which lies before the earliest
                    // value a SQL Server datetime can hold, and the command then fails when it
                    // runs.
                    DateTime From = new DateTime(op.m_FromDate.Year, op.m_FromDate.Month, op.m_FromDate.Day, 0, 0, 0);
                    DateTime To = new DateTime(op.m_FromDate.Year, op.m_FromDate.Month, op.m_FromDate.Day, 23, 59, 59);
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                        SqlDbType.DateTime).Value = From;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                        SqlDbType.DateTime).Value = To;
                    // m_DepartGUID defaults to Guid.Empty in InOutReportOption and is passed
                    // unchanged; the procedure decides what an empty GUID selects.
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@DepGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_DepartGUID;
                    // The number bounds are plain ints that default to 0 when left unset.
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@FromNum",
                            SqlDbType.Int).Value = op.m_FromNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@toNum",
                            SqlDbType.Int).Value = op.m_ToNum;

                    try
                    {
                        mySqlDataAdapter.Fill(dtblEmp);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
            return dtblEmp;
        }

        /// <summary>
        /// Calls the same procedure as GetDayAttendanceTableOfEmployees with a different parameter
        /// set: the user's flags, an explicit date range, one employee and two option bits. The
        /// parameter set that is sent has to match what the procedure declares.
        /// </summary>
        public static DataTable GetInOutTable(ReportEnvironment.ReportInOutOption op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    //Get employee data from stored procedure
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_DayAttendanceEmployeesTable,
                        (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // m_Flag and m_AllRec are read from GetCurrentUserInfo() at call time, so the
                    // result follows the user logged in when the report runs.
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    // Here the dates are sent as given, with no widening to whole days as in the
                    // day methods above.
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                        SqlDbType.DateTime).Value = op.m_FromDate;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                        SqlDbType.DateTime).Value = op.m_ToDate;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@DepGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_DepartGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@EmpGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_EmpGUID;
                    // The two option flags go over as bits, true as 1 and false as 0.
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UseDayStart",
                            SqlDbType.Bit).Value = op.m_UseDayStart;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UseMinBetweenInOut",
                            SqlDbType.Bit).Value = op.m_UseMinBetweenInOut;
                    try
                    {
                        mySqlDataAdapter.Fill(dtblEmp);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
            return dtblEmp;
        }

        /// <summary>
        /// Same inputs as GetInOutTable plus an employee-number range, sent to the crosstab
        /// procedure. The result's columns are whatever that procedure returns.
        /// </summary>
        public static DataTable GetInOutCrosstabTable(ReportEnvironment.ReportInOutOption op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    //Get employee data from stored procedure
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_DayAttendanceEmployeesTable_Crosstab,
                        (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                        SqlDbType.DateTime).Value = op.m_FromDate;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                        SqlDbType.DateTime).Value = op.m_ToDate;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@DepGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_DepartGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@EmpGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_EmpGUID;
                    // The number range comes from m_FromEmpNum and m_ToEmpNum of the in-out
                    // option, not from fields of the day option class below.
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@FromNum",
                            SqlDbType.Int).Value = op.m_FromEmpNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@ToNum",
                            SqlDbType.Int).Value = op.m_ToEmpNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UseDayStart",
                            SqlDbType.Bit).Value = op.m_UseDayStart;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UseMinBetweenInOut",
                            SqlDbType.Bit).Value = op.m_UseMinBetweenInOut;
                    try
                    {
                        mySqlDataAdapter.Fill(dtblEmp);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
            return dtblEmp;
        }

        /// <summary>
        /// Calls the procedure named by the literal "prcRep_InOut_Crosstab" instead of a DbConst
        /// entry. Compared with GetInOutCrosstabTable it also filters by job and class.
        /// </summary>
        public static DataTable prcRep_InOut_Crosstab(ReportEnvironment.ReportInOutOption op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    //Get employee data from stored procedure
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand("prcRep_InOut_Crosstab",
                        (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                        SqlDbType.DateTime).Value = op.m_FromDate;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                        SqlDbType.DateTime).Value = op.m_ToDate;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@DepGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_DepartGUID;
                    // m_Job and m_Class are sent as uniqueidentifier, so their values must convert
                    // to a Guid when the command runs or it fails there.
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@JobGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_Job;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@ClassGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_Class;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@EmpGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_EmpGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@FromNum",
                            SqlDbType.Int).Value = op.m_FromEmpNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@ToNum",
                            SqlDbType.Int).Value = op.m_ToEmpNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UseDayStart", SqlDbType.Bit).
                        Value = op.m_UseDayStart;

                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UseMinBetweenInOut", SqlDbType.Bit)
                        .Value = op.m_UseMinBetweenInOut;
                    // As in the other readers, a SqlException goes back to the caller and the
                    // adapter is disposed either way.
                    try
                    {
                        mySqlDataAdapter.Fill(dtblEmp);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
            return dtblEmp;
        }

        /// <summary>
        /// Day crosstab variant: the same single-day window as GetDayAttendanceTableOfEmployees,
        /// plus a sort type, sent to the crosstab procedure.
        /// </summary>
        public static DataTable GetDayAttendanceTableOfEmployees_Crosstab(InOutReportOption op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    //Get employee data from stored procedure
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_DayAttendanceEmployeesTable_Crosstab,
                        (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;

                    // Both bounds again come from m_FromDate, giving 00:00:00 to 23:59:59 of that
                    // one day.
                    DateTime From = new DateTime(op.m_FromDate.Year, op.m_FromDate.Month, op.m_FromDate.Day, 0, 0, 0);
                    DateTime To = new DateTime(op.m_FromDate.Year, op.m_FromDate.Month, op.m_FromDate.Day, 23, 59, 59);
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                        SqlDbType.DateTime).Value = From;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                        SqlDbType.DateTime).Value = To;
                    // m_SortType is sent as an int; the procedure decides what each value means.
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.SortType,
                        SqlDbType.Int).Value = op.m_SortType;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@DepGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_DepartGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@FromNum",
                            SqlDbType.Int).Value = op.m_FromNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@toNum",
                            SqlDbType.Int).Value = op.m_ToNum;

                    try
                    {
                        mySqlDataAdapter.Fill(dtblEmp);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
            return dtblEmp;
        }

        /// <summary>
        /// Fills a table named "EmpTimeState" from prcRep_EmpTimeState for a date range,
        /// department, employee, time state and employee-number range, filtered by the current
        /// user's flags.
        /// </summary>
        public static DataTable GetEmpTimeStateTable(ReportEnvironment.ReportEmpTimeStateOption op)
        {
            DataTable dtblEmpTimeState = new DataTable("EmpTimeState");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_EmpTimeState,
                        (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                        SqlDbType.DateTime).Value = op.m_FromDate;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                        SqlDbType.DateTime).Value = op.m_ToDate;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@DepGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_DepartGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@EmpGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_EmpGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@TimeStateGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_TimeStateGUID;
                    // The bit for @RTOL comes from the option's m_RToL field here, not from
                    // BaseClass.m_RToL.
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@RTOL",
                            SqlDbType.Bit).Value = op.m_RToL;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@FromNum",
                            SqlDbType.Int).Value = op.m_FromEmpNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@ToNum",
                            SqlDbType.Int).Value = op.m_ToEmpNum;
                    try
                    {
                        mySqlDataAdapter.Fill(dtblEmpTimeState);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
            return dtblEmpTimeState;
        }

        /// <summary>
        /// Fills a "Readers" table from prcRep_Readers for one employee and a date range, filtered
        /// by the current user's flags. Non-SQL Server databases get the empty table back.
        /// </summary>
        public static DataTable GetAllReadersTable(ReportEnvironment.ReportReadersOption op)
        {
            DataTable dtblReaders = new DataTable("Readers");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_Readers,
                        (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                        SqlDbType.DateTime).Value = op.m_FromDate;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                        SqlDbType.DateTime).Value = op.m_ToDate;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@EmpGUID",
                            SqlDbType.UniqueIdentifier).Value = op.m_EmpGUID;
                    try
                    {
                        mySqlDataAdapter.Fill(dtblReaders);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
            return dtblReaders;
        }

        /// <summary>
        /// Filter values for the two day-attendance methods above. Only m_DepartGUID has an
        /// explicit default; the DateTime fields start as DateTime.MinValue and the ints as 0 until
        /// the caller sets them.
        /// </summary>
        public class InOutReportOption
        {
            public DateTime m_FromDate;
            public DateTime m_ToDate;
            public int m_SortType;
            public int m_FromNum;
            public int m_ToNum;
            public Guid m_DepartGUID = Guid.Empty;
            public InOutReportOption()
            {
            }
        }
        #endregion

        #region AttParams
        /// <summary>
        /// Options shared by the daily, crosstab and calendar readers below. Each reader copies the
        /// fields it needs one-to-one into procedure parameters, so a field that a reader does not
        /// send has no effect on that report.
        /// </summary>
        public class AttParamRepOptions
        {
            /// <summary>
            /// The int fields are sent to the procedures unchanged; which numbers are valid is up
            /// to each procedure.
            /// </summary>
            public int m_FromNum;
            public int m_ToNum;
            public int m_ShowType;
            public int m_SortType;
            public int m_FormatValue;
            public int m_FormatDate;
            public int m_FormatTime;
            /// <summary>
            /// The column and layout flags are not sent by any reader in this class that takes this
            /// type, apart from the ones named in those readers' parameter lists.
            /// </summary>
            public bool m_ShowEmpNumCol;
            public bool m_ShowEmpCodeCol;
            public bool m_ShowEmpCardNumCol;
            public bool m_ShowEmpNameCol;
            public bool m_ShowEmpDepCol;
            public bool m_ShowSignatureCol;
            public bool m_ShowInOut;
            public bool m_ShowDayName;
            public bool m_ShowReportHeader;
            public bool m_ShowShortName;
            public bool m_ShowFirstInLastOut;

            /// <summary>
            /// The GUID filters default to Guid.Empty and are sent unchanged when left unset.
            /// </summary>
            public Guid m_MonthGUID = Guid.Empty;
            public Guid m_DepGUID = Guid.Empty;
            public Guid m_EmpGUID = Guid.Empty;
            public Guid m_AttSysGUID = Guid.Empty;
            public Guid CalcTemplateGUID = Guid.Empty;
            /// <summary>
            /// The default dates are read from DateTime.Today when each instance is created, so an
            /// options object kept past midnight still holds the earlier day.
            /// </summary>
            public DateTime m_FromDate = System.DateTime.Today;
            public DateTime m_ToDate = System.DateTime.Today;
            public string m_ParamList = "";
            public string m_ParamNamesList = "";
            public bool m_RTOL = true;
            public bool m_ShowEmptyValue = true;
            public bool m_GroupByEmp = true;
            public bool m_PagePreakAfterEmp = true;
        }

        #region Monthly
        /// <summary>
        /// Fills the monthly result for one month from prcRep_MonthlyResult, filtered by
        /// department, attendance system, employee-number range and the current user's flags. The
        /// other overload below calls the same procedure with the same parameters for a different
        /// option type.
        /// </summary>
        public static DataTable GetMonthlyResultTable(ReportEnvironment.ReportMonthlyAttParam op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_MonthlyResult,
                    (SqlConnection)GetConnection());
                mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_MonthGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_DepartGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.AttSysGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_AttSysGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromNum,
                    SqlDbType.Int).Value = op.m_FromEmpNum;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToNum,
                    SqlDbType.Int).Value = op.m_ToEmpNum;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FormatValue,
                    SqlDbType.Int).Value = op.m_FormatValue;
                // @Arabic is taken from the shared BaseClass.m_RToL flag, not from the option
                // object, so every call made under the same setting sends the same value.
                SqlParameter RToLParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                    SqlDbType.Int);
                if (BaseClass.m_RToL)
                {
                    RToLParam.Value = 1;
                }
                else
                {
                    RToLParam.Value = 0;
                }
                // The bool for empty lines is sent as an int, 1 for true and 0 for false, matching
                // the procedure's Int parameter.
                SqlParameter ShowEmptyParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowLineWithEmptyVal",
                    SqlDbType.Int);
                if (op.m_ShowEmptyLines)
                {
                    ShowEmptyParam.Value = 1;
                }
                else
                {
                    ShowEmptyParam.Value = 0;
                }
                mySqlDataAdapter.SelectCommand.Parameters.Add("@currencyGUID",
                        SqlDbType.UniqueIdentifier).Value = op.m_CurrencyGUID;
                // With no size given, SqlClient sizes the VarChar parameter from the length of the
                // value it is given.
                mySqlDataAdapter.SelectCommand.Parameters.Add("@ParamList",
                    SqlDbType.VarChar).Value = op.m_SelectedParams;
                try
                {
                    mySqlDataAdapter.Fill(dtblEmp);
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    mySqlDataAdapter.Dispose();
                }
            }
            return dtblEmp;
        }

        /// <summary>
        /// Fills the total monthly result from prcRep_TotalMonthlyResult, with the month sent as
        /// text and optional grouping and insurance filters. It returns without querying when the
        /// month or the parameter list is empty.
        /// </summary>
        public static DataTable GetTotlaMonthlyResultTable(ReportEnvironment.ReportTotalMonthlyResultOption op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_TotalMonthlyResult,
                    (SqlConnection)GetConnection());
                mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                // The month goes over as VarChar under DbConst.Param.MonthGUIDstring rather than
                // as a uniqueidentifier.
                SqlParameter MonthParam = mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUIDstring,
                    SqlDbType.VarChar);
                MonthParam.Value = op.m_MonthGUID;
                SqlParameter ParamListParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@ParamList",
                    SqlDbType.VarChar);
                ParamListParam.Value = op.m_SelectedParams;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_DepartGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.CalcTemplateGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_CalcTemplateGUID;
                // GroupbyparamGUID and InsuranceComp come from the option object unchanged;
                // InsuranceComp is sent as VarChar.
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.GroupbyparamGUID,
                        SqlDbType.UniqueIdentifier).Value = op.GroupbyparamGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.InsuranceComp,
                        SqlDbType.VarChar).Value = op.InsuranceComp;
                SqlParameter RToLParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                    SqlDbType.Int);
                if (BaseClass.m_RToL)
                {
                    RToLParam.Value = 1;
                }
                else
                {
                    RToLParam.Value = 0;
                }
                // object.Equals is true only when the stored value is the string "". For example,
                // m_SelectedParams = "" returns the empty, column-less table at once, while a null
                // value does not match here and the query still runs.
                if (object.Equals(MonthParam.Value, "") || object.Equals(ParamListParam.Value, ""))
                {
                    return dtblEmp;
                }
                try
                {
                    mySqlDataAdapter.Fill(dtblEmp);
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    mySqlDataAdapter.Dispose();
                }
            }
            return dtblEmp;
        }

        /// <summary>
        /// Same procedure and parameter list as the GetMonthlyResultTable overload above, taking
        /// ReportMonthlyResultOption. C# picks between the two overloads by the static type of the
        /// argument.
        /// </summary>
        public static DataTable GetMonthlyResultTable(ReportEnvironment.ReportMonthlyResultOption op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_MonthlyResult,
                    (SqlConnection)GetConnection());
                mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_MonthGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_DepartGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.AttSysGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_AttSysGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromNum,
                    SqlDbType.Int).Value = op.m_FromEmpNum;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToNum,
                    SqlDbType.Int).Value = op.m_ToEmpNum;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FormatValue,
                    SqlDbType.Int).Value = op.m_FormatValue;
                SqlParameter RToLParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                    SqlDbType.Int);
                // As in the other overload, the shared BaseClass.m_RToL decides @Arabic, so the
                // value does not depend on the option object.
                if (BaseClass.m_RToL)
                {
                    RToLParam.Value = 1;
                }
                else
                {
                    RToLParam.Value = 0;
                }
                SqlParameter ShowEmptyParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowLineWithEmptyVal",
                    SqlDbType.Int);
                if (op.m_ShowEmptyLines)
                {
                    ShowEmptyParam.Value = 1;
                }
                else
                {
                    ShowEmptyParam.Value = 0;
                }
                mySqlDataAdapter.SelectCommand.Parameters.Add("@currencyGUID",
                        SqlDbType.UniqueIdentifier).Value = op.m_CurrencyGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@ParamList",
                    SqlDbType.VarChar).Value = op.m_SelectedParams;
                try
                {
                    mySqlDataAdapter.Fill(dtblEmp);
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    mySqlDataAdapter.Dispose();
                }
            }
            return dtblEmp;
        }

        /// <summary>
        /// Fills the daily result from prcRep_DailyResult for a date range widened to whole days,
        /// with the display and sort options sent as parameters.
        /// GetAttParamOfEmployees_Crosstabdaily calls the same procedure and adds a calculation
        /// template filter.
        /// </summary>
        public static DataTable GetDalyeResultTable(AttParamRepOptions op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_DailyResult,
                    (SqlConnection)GetConnection());
                mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                // From is cut to the start of its day and To is moved to 23:59:59 of its own day.
                // For example, From at 14:30 and To at 08:00 two days later cover from 00:00:00 on
                // the first day to 23:59:59 on the last, three whole days in all.
                DateTime From = new DateTime(op.m_FromDate.Year, op.m_FromDate.Month, op.m_FromDate.Day, 0, 0, 0);
                DateTime To = new DateTime(op.m_ToDate.Year, op.m_ToDate.Month, op.m_ToDate.Day, 23, 59, 59);
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_MonthGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_EmpGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_DepGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.AttSysGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_AttSysGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromNum,
                    SqlDbType.Int).Value = op.m_FromNum;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToNum,
                    SqlDbType.Int).Value = op.m_ToNum;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                    SqlDbType.DateTime).Value = From;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                   SqlDbType.DateTime).Value = To;
                // The parameter list is sent with a fixed size of 8000; a longer value is cut to
                // that size when it is sent.
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ParamList,
                    SqlDbType.VarChar, 8000).Value = op.m_ParamList;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowInOut,
                    SqlDbType.Bit).Value = op.m_ShowInOut;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.SortType,
                    SqlDbType.Int).Value = op.m_SortType;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowType,
                    SqlDbType.Int).Value = op.m_ShowType;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FormatValue,
                    SqlDbType.Int).Value = op.m_FormatValue;
                // m_ShowShortName is a bool but goes to an Int parameter; the value reaches the
                // procedure as a number.
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowShortName,
                    SqlDbType.Int).Value = op.m_ShowShortName;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowLineWithEmptyVal",
                    SqlDbType.Int).Value = op.m_ShowEmptyValue;
                SqlParameter RToLParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                    SqlDbType.Int);
                // Unlike the monthly readers, this one takes @Arabic from the option's own m_RTOL
                // field, which defaults to true.
                if (op.m_RTOL)
                {
                    RToLParam.Value = 1;
                }
                else
                {
                    RToLParam.Value = 0;
                }
                mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowFirstInLastOut",
                    SqlDbType.Bit).Value = op.m_ShowFirstInLastOut;
                try
                {
                    mySqlDataAdapter.Fill(dtblEmp);
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    mySqlDataAdapter.Dispose();
                }
            }
            return dtblEmp;
        }
        #endregion

        #region Loans
        /// <summary>
        /// Returns the int in the "Value" column of the first row that prcGetExtraValue returns for
        /// a parameter GUID and department. It returns 0 when there are no rows or when the call
        /// raises a SqlException, which the empty catch absorbs. There is no m_DataType check, so
        /// it needs a SqlConnection.
        /// </summary>
        public static int GetExtraValue(ReportEnvironment.ReportMonthlyResultOption options, Guid ParamGUID)
        {
            int Value = 0;
            SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
            mySqlDataAdapter.SelectCommand = new SqlCommand("prcGetExtraValue",
                            (SqlConnection)GetConnection());
            mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            mySqlDataAdapter.SelectCommand.Parameters.Add("ParamGUID",
                    SqlDbType.UniqueIdentifier).Value = ParamGUID;
            mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                            SqlDbType.UniqueIdentifier).Value = options.m_DepartGUID;
            DataTable dtbl = new DataTable();
            try
            {
                // The (int) unboxing needs "Value" to arrive as an int; a DBNull or another
                // numeric type throws InvalidCastException, which the SqlException catch does not
                // handle.
                mySqlDataAdapter.Fill(dtbl);
                if (dtbl.Rows.Count > 0)
                {
                    Value = (int)dtbl.Rows[0]["Value"];
                }
            }
            catch (SqlException)
            {
            }
            finally
            {
                mySqlDataAdapter.Dispose();
            }
            return Value;
        }

        /// <summary>
        /// Same lookup as GetExtraValue, taking the department from a ReportDailyResultOption. A
        /// database error or an empty result again gives 0.
        /// </summary>
        public static int GetExtraValuedaily(ReportEnvironment.ReportDailyResultOption options, Guid ParamGUID)
        {
            int Value = 0;
            SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
            mySqlDataAdapter.SelectCommand = new SqlCommand("prcGetExtraValue",
                            (SqlConnection)GetConnection());
            mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            mySqlDataAdapter.SelectCommand.Parameters.Add("ParamGUID",
                    SqlDbType.UniqueIdentifier).Value = ParamGUID;
            mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                            SqlDbType.UniqueIdentifier).Value = options.m_DepartGUID;
            DataTable dtbl = new DataTable();
            try
            {
                // As above, the first row's "Value" must be an int or the cast throws outside the
                // caught exception type.
                mySqlDataAdapter.Fill(dtbl);
                if (dtbl.Rows.Count > 0)
                {
                    Value = (int)dtbl.Rows[0]["Value"];
                }
            }
            catch (SqlException)
            {
                
            }
            finally
            {
                mySqlDataAdapter.Dispose();
            }
            return Value;
        }
        #endregion

        #region Attribute

        /// <summary>
        /// Runs prcRep_DailyResult with the same parameters as GetDalyeResultTable plus
        /// CalcTemplateGUID. Both methods call that one procedure, so they must send parameter sets
        /// it accepts.
        /// </summary>
        public static DataTable GetAttParamOfEmployees_Crosstabdaily(AttParamRepOptions op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
            {
                //Get employee data from stored procedure
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_DailyResult,
                    (SqlConnection)GetConnection());
                mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                // The dates are widened to whole days in the same way as in GetDalyeResultTable.
                DateTime From = new DateTime(op.m_FromDate.Year, op.m_FromDate.Month, op.m_FromDate.Day, 0, 0, 0);
                DateTime To = new DateTime(op.m_ToDate.Year, op.m_ToDate.Month, op.m_ToDate.Day, 23, 59, 59);
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_MonthGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_EmpGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_DepGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.AttSysGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_AttSysGUID;
                // CalcTemplateGUID, unlike the other GUID fields, has no m_ prefix on the option
                // object; it defaults to Guid.Empty.
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.CalcTemplateGUID,
                        SqlDbType.UniqueIdentifier).Value = op.CalcTemplateGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromNum,
                    SqlDbType.Int).Value = op.m_FromNum;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToNum,
                    SqlDbType.Int).Value = op.m_ToNum;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                    SqlDbType.DateTime).Value = From;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                   SqlDbType.DateTime).Value = To;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ParamList,
                    SqlDbType.VarChar, 8000).Value = op.m_ParamList;                
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowInOut,
                    SqlDbType.Bit).Value = op.m_ShowInOut;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.SortType,
                    SqlDbType.Int).Value = op.m_SortType; 
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowType,
                    SqlDbType.Int).Value = op.m_ShowType;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FormatValue,
                    SqlDbType.Int).Value = op.m_FormatValue;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowShortName,
                    SqlDbType.Int).Value = op.m_ShowShortName;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowLineWithEmptyVal",
                    SqlDbType.Int).Value = op.m_ShowEmptyValue;
                SqlParameter RToLParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                    SqlDbType.Int);
                if (op.m_RTOL)
                {
                    RToLParam.Value = 1;
                }
                else
                {
                    RToLParam.Value = 0;
                }
                mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowFirstInLastOut",
                    SqlDbType.Bit).Value = op.m_ShowFirstInLastOut;
                try
                {
                    mySqlDataAdapter.Fill(dtblEmp);
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    mySqlDataAdapter.Dispose();
                }
            }
            return dtblEmp;
        }
        /// <summary>
        /// Sends GetDalyeResultTable's parameter set, with no template GUID, to
        /// prcRep_AttParamOfEmployeesTable_Crosstabofstate.
        /// </summary>
        public static DataTable GetAttParamOfEmployees_Crosstabstate(AttParamRepOptions op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
            {
                //Get employee data from stored procedure
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_AttParamOfEmployeesTable_Crosstabofstate,
                    (SqlConnection)GetConnection());
                mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                // Whole-day widening, as above: From starts at midnight and To ends at 23:59:59.
                DateTime From = new DateTime(op.m_FromDate.Year, op.m_FromDate.Month, op.m_FromDate.Day, 0, 0, 0);
                DateTime To = new DateTime(op.m_ToDate.Year, op.m_ToDate.Month, op.m_ToDate.Day, 23, 59, 59);
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_MonthGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_EmpGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_DepGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.AttSysGUID,
                        SqlDbType.UniqueIdentifier).Value = op.m_AttSysGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromNum,
                    SqlDbType.Int).Value = op.m_FromNum;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToNum,
                    SqlDbType.Int).Value = op.m_ToNum;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                    SqlDbType.DateTime).Value = From;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                   SqlDbType.DateTime).Value = To;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ParamList,
                    SqlDbType.VarChar, 8000).Value = op.m_ParamList;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowInOut,
                    SqlDbType.Bit).Value = op.m_ShowInOut;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.SortType,
                    SqlDbType.Int).Value = op.m_SortType;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowType,
                    SqlDbType.Int).Value = op.m_ShowType;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FormatValue,
                    SqlDbType.Int).Value = op.m_FormatValue;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowShortName,
                    SqlDbType.Int).Value = op.m_ShowShortName;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowLineWithEmptyVal",
                    SqlDbType.Int).Value = op.m_ShowEmptyValue;                
                SqlParameter RToLParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                    SqlDbType.Int);
                if (op.m_RTOL)
                {
                    RToLParam.Value = 1;
                }
                else
                {
                    RToLParam.Value = 0;
                }
                mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowFirstInLastOut",
                    SqlDbType.Bit).Value = op.m_ShowFirstInLastOut;
                try
                {
                    mySqlDataAdapter.Fill(dtblEmp);
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    mySqlDataAdapter.Dispose();
                }
            }
            return dtblEmp;
        }
        /// <summary>
        /// Sends the same parameter set as GetAttParamOfEmployees_Crosstabstate to
        /// prcRep_AttParamOfEmployeesTable_Crosstab.
        /// </summary>
        public static DataTable GetAttParamOfEmployees_Crosstab(AttParamRepOptions op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    //Get employee data from stored procedure
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_AttParamOfEmployeesTable_Crosstab,
                        (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // Whole-day widening, as above: From starts at midnight and To ends at
                    // 23:59:59.
                    DateTime From = new DateTime(op.m_FromDate.Year, op.m_FromDate.Month, op.m_FromDate.Day, 0, 0, 0);
                    DateTime To = new DateTime(op.m_ToDate.Year, op.m_ToDate.Month, op.m_ToDate.Day, 23, 59, 59);
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID,
                            SqlDbType.UniqueIdentifier).Value = op.m_MonthGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID,
                            SqlDbType.UniqueIdentifier).Value = op.m_EmpGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                            SqlDbType.UniqueIdentifier).Value = op.m_DepGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.AttSysGUID,
                            SqlDbType.UniqueIdentifier).Value = op.m_AttSysGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromNum,
                        SqlDbType.Int).Value = op.m_FromNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToNum,
                        SqlDbType.Int).Value = op.m_ToNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                        SqlDbType.DateTime).Value = From;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                       SqlDbType.DateTime).Value = To;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ParamList,
                        SqlDbType.VarChar, 8000).Value = op.m_ParamList;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowInOut,
                        SqlDbType.Bit).Value = op.m_ShowInOut;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.SortType,
                        SqlDbType.Int).Value = op.m_SortType;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowType,
                        SqlDbType.Int).Value = op.m_ShowType;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FormatValue,
                        SqlDbType.Int).Value = op.m_FormatValue;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ShowShortName,
                        SqlDbType.Int).Value = op.m_ShowShortName;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowLineWithEmptyVal",
                        SqlDbType.Int).Value = op.m_ShowEmptyValue;                    
                    SqlParameter RToLParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                        SqlDbType.Int);
                    if (op.m_RTOL)
                    {
                        RToLParam.Value = 1;
                    }
                    else
                    {
                        RToLParam.Value = 0;
                    }
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowFirstInLastOut",
                        SqlDbType.Bit).Value = op.m_ShowFirstInLastOut;
                    try
                    {
                        mySqlDataAdapter.Fill(dtblEmp);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
            return dtblEmp;
        }

        /// <summary>
        /// Day-by-day crosstab built from separate arguments instead of an options object. Arabic
        /// is passed through as an int, and a SqlException is absorbed, so on failure the caller
        /// gets the table as far as Fill got, often with no columns.
        /// </summary>
        public static DataTable GetAttParamOfEmployees_Dayes_Crosstab(Guid MonthGUID, Guid DeptGUID, DateTime fromDate,
                 DateTime toDate, int sort, string ParamList, bool ShowEmptyVal, int Arabic)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
            {
                //Get employee data from stored procedure
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_AttParamOfEmployeesDaysTable_Crosstab,
                    (SqlConnection)GetConnection());
                mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                // fromDate is cut to its start of day and toDate is moved to 23:59:59 of its own
                // day, as in the option-based readers.
                DateTime From = new DateTime(fromDate.Year, fromDate.Month, fromDate.Day, 0, 0, 0);
                DateTime To = new DateTime(toDate.Year, toDate.Month, toDate.Day, 23, 59, 59);
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID,
                        SqlDbType.UniqueIdentifier).Value = MonthGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                        SqlDbType.UniqueIdentifier).Value = DeptGUID;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                    SqlDbType.DateTime).Value = From;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                   SqlDbType.DateTime).Value = To;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ParamList,
                    SqlDbType.VarChar, 8000).Value = ParamList;
                mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.SortType,
                    SqlDbType.Int).Value = sort;
                // The caller's int goes straight into @Arabic with no 0/1 mapping here.
                mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                    SqlDbType.Int).Value = Arabic;
                // Here @ShowLineWithEmptyVal is sent as a Bit, while the option-based readers send
                // it as an Int.
                mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowLineWithEmptyVal",
                    SqlDbType.Bit).Value = ShowEmptyVal;                
                try
                {
                    // The catch below has no body, so the table comes back as Fill left it,
                    // without rows and possibly without columns.
                    mySqlDataAdapter.Fill(dtblEmp);
                }
                catch (SqlException)
                {
                }
                finally
                {
                    mySqlDataAdapter.Dispose();
                }
            }
            return dtblEmp;
        }

        #endregion

        #region Calander
        /// <summary>
        /// Fills the calendar view from prcRep_GetAttParamCalander for a date range widened to
        /// whole days, with employee, department, system and number filters, a parameter list and
        /// format and sort values. No month GUID is sent.
        /// </summary>
        public static DataTable GetGetAttParamCalander(AttParamRepOptions op)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    //Get employee data from stored procedure
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_GetAttParamCalander,
                        (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // From becomes midnight of its day and To becomes 23:59:59 of its day, as in
                    // the other option-based readers.
                    DateTime From = new DateTime(op.m_FromDate.Year, op.m_FromDate.Month, op.m_FromDate.Day, 0, 0, 0);
                    DateTime To = new DateTime(op.m_ToDate.Year, op.m_ToDate.Month, op.m_ToDate.Day, 23, 59, 59);
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID,
                            SqlDbType.UniqueIdentifier).Value = op.m_EmpGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.DepGUID,
                            SqlDbType.UniqueIdentifier).Value = op.m_DepGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.AttSysGUID,
                            SqlDbType.UniqueIdentifier).Value = op.m_AttSysGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromNum,
                        SqlDbType.Int).Value = op.m_FromNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToNum,
                        SqlDbType.Int).Value = op.m_ToNum;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate,
                        SqlDbType.DateTime).Value = From;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate,
                       SqlDbType.DateTime).Value = To;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.ParamList,
                        SqlDbType.VarChar, 8000).Value = op.m_ParamList;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.FormatValue,
                        SqlDbType.Int).Value = op.m_FormatValue;
                    mySqlDataAdapter.SelectCommand.Parameters.Add(DbConst.Param.SortType,
                                            SqlDbType.Int).Value = op.m_SortType;
                    SqlParameter RToLParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                        SqlDbType.Int);
                    // @Arabic follows the option's m_RTOL flag, 1 for true and 0 for false.
                    if (op.m_RTOL)
                    {
                        RToLParam.Value = 1;
                    }
                    else
                    {
                        RToLParam.Value = 0;
                    }
                    try
                    {
                        mySqlDataAdapter.Fill(dtblEmp);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
            return dtblEmp;
        }
        #endregion

        #region Loan
        /// <summary>
        /// Fills a DataSet from prcRep_LoanReport so that each result set the procedure returns
        /// becomes its own table, named Table, Table1 and so on by Fill's default naming.
        /// </summary>
        public static DataSet GetLoanReport(bool Arabic, Guid MonthGUID, Guid paramGUID
            , bool showClosed, Guid empGUID)
        {
            DataSet dataset = new DataSet();
            if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                    mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRep_LoanReport, (SqlConnection)GetConnection());
                    mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@MonGUID",
                         SqlDbType.UniqueIdentifier).Value = MonthGUID;
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@ParamGUID",
                         SqlDbType.UniqueIdentifier).Value = paramGUID;
                    SqlParameter RToLParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                         SqlDbType.Int);
                    // The bool argument is mapped to 1 or 0 for the Int parameter.
                    if (Arabic)
                    {
                        RToLParam.Value = 1;
                    }
                    else
                    {
                        RToLParam.Value = 0;
                    }
                    mySqlDataAdapter.SelectCommand.Parameters.Add("@ShowClosed",
                         SqlDbType.Bit).Value = showClosed;
                    // AddWithValue infers uniqueidentifier from the Guid argument.
                    mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@EmpGUID", empGUID);

                    try
                    {
                        // A SqlException is rethrown, while any other exception is absorbed and
                        // the DataSet is returned as far as it was filled. The SqlException catch
                        // has to come first, because C# rejects a specific catch placed after a
                        // catch of its base type.
                        mySqlDataAdapter.Fill(dataset);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    catch(Exception)
                    {
                        
                    }
                    finally
                    {
                        mySqlDataAdapter.Dispose();
                    }
                }
            return dataset;
        }

        public static DataTable GetEmpList1(bool Arabic, int on1, int off1, int NON1, Guid deptGUID)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    // The object initializer sets CommandType on the command before the adapter
                    // wraps it, so the procedure name is run as a stored procedure.
                    SqlDataAdapter myAdapter = new SqlDataAdapter(new SqlCommand(DbConst.StoredProcedure.prc_GetEmpTable, (SqlConnection)GetConnection())
                        { CommandType = CommandType.StoredProcedure });
                    // DateTime.Now is read on the client when the method runs and sent as @Cdate.
                    myAdapter.SelectCommand.Parameters.Add("@Cdate",
                        SqlDbType.DateTime).Value = DateTime.Now;
                    SqlParameter RToLParam = myAdapter.SelectCommand.Parameters.Add("@Arabic",
                        SqlDbType.Int);
                    // @Arabic starts at 0 and becomes 1 only when Arabic is true.
                    RToLParam.Value = 0;
                    if (Arabic)
                    {
                        RToLParam.Value = 1;
                    }
                    myAdapter.SelectCommand.Parameters.Add("@UserFlag",
                       SqlDbType.BigInt).Value =GetCurrentUserInfo().m_Flag;
                    myAdapter.SelectCommand.Parameters.Add("@IsAdmin",
                       SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    myAdapter.SelectCommand.Parameters.Add("@on",
                        SqlDbType.Int).Value = on1;
                    myAdapter.SelectCommand.Parameters.Add("@off",
                        SqlDbType.Int).Value = off1;
                    myAdapter.SelectCommand.Parameters.Add("@NON",
                        SqlDbType.Int).Value = NON1;
                    myAdapter.SelectCommand.Parameters.Add("@DepGUID",
                        SqlDbType.UniqueIdentifier).Value = deptGUID;
                    try
                    {
                        myAdapter.Fill(dtblEmp);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        myAdapter.Dispose();
                    }
                }
                return dtblEmp;
        }

        /// <summary>
        /// Runs prcReport_LoanGetStatement and hands back two tables: the first result set as the
        /// return value and the second through m_footerData. The current user's flags, the option's
        /// employee, loan type and month GUIDs and two long bit lists are sent.
        /// </summary>
        public static DataTable prcReport_LoanGetStatement(LoanRepOptions op, ref DataTable m_footerData)
        {
            DataSet dataset = new DataSet();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();
                mySqlDataAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcReport_LoanGetStatement, (SqlConnection)GetConnection());
                mySqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@UserFlag",
                       SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                mySqlDataAdapter.SelectCommand.Parameters.Add("@IsAdmin",
                   SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                // AddWithValue infers uniqueidentifier from the Guid fields.
                mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@EmpGUID",op.m_EmpGUID);
                mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@ParamGUID", op.m_LoanTypeGUID);
                SqlParameter RToLParam = mySqlDataAdapter.SelectCommand.Parameters.Add("@Arabic",
                    SqlDbType.Int);
                // @Arabic comes from the shared BaseClass.m_RToL, not from the options.
                if (BaseClass.m_RToL)
                {
                    RToLParam.Value = 1;
                }
                else
                {
                    RToLParam.Value = 0;
                }
                // A long value picks the SqlParameter(string, object) constructor, and the
                // parameter type is inferred as BigInt.
                mySqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@OptionsList", op.m_OptionsList));
                mySqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@FieldsList", op.m_FieldList));
                mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@MonthGUID", op.m_MonthGUID);
                try
                {
                    // A SqlException is rethrown and any other exception is absorbed, so after a
                    // partial fill the code after this block may find fewer tables than the
                    // procedure returns.
                    mySqlDataAdapter.Fill(dataset);
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                catch (Exception)
                {

                }
                finally
                {
                    mySqlDataAdapter.Dispose();
                }
            }
            // The procedure returns the statement rows first and the footer rows second. On any
            // other data type, or when Fill stopped early, a missing table comes back empty.
            m_footerData = dataset.Tables.Count > 1 ? dataset.Tables[1] : new DataTable();
            return dataset.Tables.Count > 0 ? dataset.Tables[0] : new DataTable();

        }

        #endregion
        #region monthly
        /// <summary>
        /// Options for prcReport_LoanGetStatement, added to the fields inherited from
        /// ReportEnvironment.ReportOption. The two long fields are sent as BigInt parameters and
        /// the GUIDs default to Guid.Empty.
        /// </summary>
        public class LoanRepOptions:ReportEnvironment.ReportOption
        {
            public long m_OptionsList;
            public long m_FieldList;
            public Guid m_DepGUID = Guid.Empty;
            public Guid m_EmpGUID = Guid.Empty;
            public Guid m_LoanTypeGUID = Guid.Empty;
            public Guid m_MonthGUID = Guid.Empty;
        }
        #endregion

        public static DataTable GetEmpList(bool Arabic)
        {
            DataTable dtblEmp = new DataTable("Employee");
            if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter myAdapter = new SqlDataAdapter(new SqlCommand(DbConst.StoredProcedure.prc_GetEmpTable, (SqlConnection)GetConnection())
                    { CommandType = CommandType.StoredProcedure });
                    myAdapter.SelectCommand.Parameters.Add("@Cdate",
                        SqlDbType.DateTime).Value = DateTime.Now;
                    SqlParameter RToLParam = myAdapter.SelectCommand.Parameters.Add("@Arabic",
                        SqlDbType.Int);
                    // @Arabic defaults to 0 and is set to 1 when Arabic is true.
                    RToLParam.Value = 0;
                    if (Arabic)
                    {
                        RToLParam.Value = 1;
                    }
                    myAdapter.SelectCommand.Parameters.Add("@UserFlag",
                       SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    myAdapter.SelectCommand.Parameters.Add("@IsAdmin",
                       SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    try
                    {
                        myAdapter.Fill(dtblEmp);
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        myAdapter.Dispose();
                    }
                }
            return dtblEmp;
        }

        /// <summary>
        /// Returns the display name of one AttendanceParam row. Name is used when BaseClass.m_RToL
        /// is true or when LatinName is empty, and LatinName otherwise. With no matching row the
        /// result is "".
        /// </summary>
        public static string GetParamName(Guid paramGUID)
        {
            string cmdStr;
            string paramName = "";
            cmdStr = "select Name, LatinName from AttendanceParam where GUID = '" + paramGUID.ToString() + "'";
            SqlCommand mySqlCommand = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
            SqlDataReader reader = null;
            try
            {
                reader = mySqlCommand.ExecuteReader();
                while (reader.Read())
                {
                    // For example, with m_RToL false and LatinName "", Name is returned; with
                    // m_RToL false and a non-empty LatinName, LatinName is returned. GetString on
                    // a NULL column throws SqlNullValueException.
                    if (BaseClass.m_RToL || reader.GetString(1) == "")
                    {
                        paramName = reader.GetString(0);
                    }
                    else
                    {
                        paramName = reader.GetString(1);
                    }
                }
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                mySqlCommand.Dispose();
                reader.Close();
            }
            return paramName;
        }

        /// <summary>
        /// Picks the column by the caller's flag instead of the shared setting: lang true reads
        /// Name and false reads LatinName. No fallback is applied when the chosen column is empty.
        /// </summary>
        public static string GetParamName(Guid paramGUID , bool lang)
        {
            string cmdStr;
            string paramName = "";
            if (lang)
            {
                cmdStr = "select Name from AttendanceParam where GUID = '" + paramGUID.ToString() + "'";
            }
            else
            {
                cmdStr = "select LatinName from AttendanceParam where GUID = '" + paramGUID.ToString() + "'";
            }
            SqlCommand mySqlCommand = new SqlCommand(cmdStr, (SqlConnection)GetConnection());
            SqlDataReader reader = null;
            try
            {
                reader = mySqlCommand.ExecuteReader();
                while (reader.Read())
                {
                    // Each row overwrites paramName, so the last row read wins; no row leaves "".
                    paramName = reader.GetString(0);                   
                }
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                mySqlCommand.Dispose();
                reader.Close();
            }
            return paramName;
        }

        /// <summary>
        /// Returns the department subtree below parentGUID from the table-valued function
        /// dbo.fnGetByLevelWithPath_Dept, called with 0 as its second argument. The function's rows
        /// are joined to DepartmentHierarchy to add Code, Name and LatinName.
        /// </summary>
        public static DataTable GetDeptTreeWithLevel(Guid parentGUID)
        {
            SqlDataAdapter myAdapter = new SqlDataAdapter(@"
select d.*, d2.Code, d2.Name,d2.LatinName 
from 
dbo.fnGetByLevelWithPath_Dept(@parentGUID, 0) as d 
inner join DepartmentHierarchy as d2 on d.GUID = d2.GUID
", (SqlConnection)GetConnection());
            // A boxed Guid picks the SqlParameter(string, object) constructor, so the parameter
            // type is inferred as uniqueidentifier.
            myAdapter.SelectCommand.Parameters.Add(new SqlParameter("@parentGUID", parentGUID));
            DataTable dtbl = new DataTable();
            try
            {
                // Fill takes the columns from d.* and from the three added department columns, in
                // the order the select lists them.
                myAdapter.Fill(dtbl);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                myAdapter.Dispose();
            }
            return dtbl;
        }
        #endregion
    }
}
