/*
 * Creates and seeds a new application database on SQL Server or Oracle, and reads setup tables
 * from Excel workbooks and Jet database files. A typical run calls CreateDataBase to create or
 * select the database and point BaseClass at it, then FillSchema to load the scripts, then
 * BeginTrans. After that it calls the Create and Prepare methods, which run those scripts and seed
 * rows inside one shared transaction, and finally CommitTrans. BaseClass.m_DataType chooses the
 * branch in each method: the SQL Server branches use the field tr and the Oracle branches use
 * oratr. Results come back as ResultCreate objects rather than exceptions. Any step that fails
 * rolls back the shared transaction before it returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.OracleClient;
using System.Data.OleDb;

namespace DataAccess
{
    /// <summary>
    /// Instance methods run on the connection GetConnection returns and share one transaction
    /// opened by BeginTrans. The static methods open their own connections and need no instance
    /// state.
    /// </summary>
    public class NewDatabase : BaseClass
    {
        /// <summary>
        /// Set by BeginTrans when m_DataType is SQLServer. Every SQL Server command that must
        /// commit or roll back with the rest of the setup uses this transaction.
        /// </summary>
        private SqlTransaction tr;
        /// <summary>
        /// The Oracle counterpart of tr, also set by BeginTrans. Methods that roll back on failure
        /// call Rollback on whichever of the two matches m_DataType.
        /// </summary>
        private OracleTransaction oratr;
        /// <summary>
        /// Empty until FillSchema loads it. CreateTable, CreateAllIndexes, PrepareDataBase and
        /// CreateIndexes all read dataSchema from it, so FillSchema has to run before any of them.
        /// </summary>
        private DataBaseSchema databaseschema = new DataBaseSchema();
        /// <summary>
        /// Oracle only: declares package GlobalPackage with a REF CURSOR type t_cursor, running on
        /// the shared connection inside oratr.
        /// </summary>
        public ResultCreate CreatePackage()
        {
            ResultCreate res = new ResultCreate();

            OracleCommand cmd = new OracleCommand("CREATE PACKAGE GlobalPackage AS  " +
                "TYPE t_cursor IS REF CURSOR; " +
                "END GlobalPackage; ", (OracleConnection)GetConnection());
            cmd.Transaction = oratr;

            try
            {
                cmd.ExecuteNonQuery();
            }

            catch (OracleException sqlex)
            {
                // A failure rolls back the whole shared Oracle transaction, not only this
                // statement, so work done earlier in the setup is undone as well.
                oratr.Rollback();
                res.result = false;
                res.Message = sqlex.Message;
                return res;
            }

            finally
            {
                cmd.Dispose();
            }

            res.result = true;
            return res;
        }

        /// <summary>
        /// Creates an Oracle account on a separate connection that logs in with the system
        /// credentials, so this runs outside oratr and does not need BeginTrans.
        /// </summary>
        public ResultCreate CreateNewUser(BaseClass.ConnectionInfo connectioninfo)
        {
            ResultCreate res = new ResultCreate();

            OracleConnection cnn = new OracleConnection();
            // Oracle connection strings use Server for the service name, so DataBaseName holds
            // that name here, not a schema name.
            cnn.ConnectionString = "User ID = " + connectioninfo.SystemUser + ";Password = " + connectioninfo.SystemPass + ";Server = " + connectioninfo.DataBaseName + " ";

            // The names are wrapped in double quotes below, so any value that is null or empty, or
            // that contains a double quote or a NUL character, is refused. The result then keeps
            // result = false.
            if (!IsQuotableOracleText(connectioninfo.userName) || !IsQuotableOracleText(connectioninfo.password))
            {
                cnn.Dispose();
                res.Message = "Invalid user name or password";
                return res;
            }

            OracleCommand cmd = new OracleCommand();
            // The user name is uppercased by QuoteOracleName, while the password is quoted exactly
            // as given, so its letter case is kept. Example: user "jsmith" becomes "JSMITH" in the
            // statement.
            cmd.CommandText = "CREATE USER " + QuoteOracleName(connectioninfo.userName) + " PROFILE DEFAULT IDENTIFIED BY  \"" + connectioninfo.password + "\" DEFAULT TABLESPACE USERS ACCOUNT UNLOCK";
            try
            {
                cnn.Open();
                cmd.Connection = cnn;
                cmd.ExecuteNonQuery();
            }

            catch (OracleException sqlex)
            {
                res.Message = sqlex.Message;
                return res;
            }
            finally
            {
                cnn.Dispose();
                cmd.Dispose();
            }

            res.result = true;
            return res;
        }

        /// <summary>
        /// Grants four privileges one statement at a time on its own system-credential connection.
        /// The first grant that fails stops the run, and grants already issued are left in place.
        /// </summary>
        public ResultCreate GrantPrivilegesToUser(BaseClass.ConnectionInfo connectioninfo)
        {
            ResultCreate res = new ResultCreate();

            OracleConnection cnn = new OracleConnection();
            cnn.ConnectionString = "User ID = " + connectioninfo.SystemUser + ";Password = " + connectioninfo.SystemPass + ";Server = " + connectioninfo.DataBaseName + " ";
            if (!IsQuotableOracleText(connectioninfo.userName))
            {
                cnn.Dispose();
                res.result = false;
                res.Message = "Invalid user name";
                return res;
            }

            OracleCommand cmd = new OracleCommand();
            // Quoted once and reused, so all four GRANT statements name the same uppercased user
            // that CreateNewUser created.
            string quotedUser = QuoteOracleName(connectioninfo.userName);

            try
            {
                cnn.Open();
                cmd.Connection = cnn;

                cmd.CommandText = "GRANT CREATE ANY PROCEDURE TO " + quotedUser;
                cmd.ExecuteNonQuery();

                cmd.CommandText = "GRANT UNLIMITED TABLESPACE TO " + quotedUser;
                cmd.ExecuteNonQuery();

                cmd.CommandText = "GRANT CREATE ANY TRIGGER TO " + quotedUser;
                cmd.ExecuteNonQuery();

                cmd.CommandText = "GRANT CONNECT TO " + quotedUser + " ";
                cmd.ExecuteNonQuery();

            }

            catch (OracleException sqlex)
            {
                res.result = false;
                res.Message = sqlex.Message;
                return res;
            }

            finally
            {
                cnn.Dispose();
                cmd.Dispose();
            }

            res.result = true;
            return res;
        }

        /// <summary>
        /// Oracle only: inserts one ExtendedProperty row, writing version into both Version and
        /// CreatorVersion, inside oratr. A null description is stored as an empty string.
        /// </summary>
        public ResultCreate SaveExtendedProperty(NewDataBaseInfo datainfo, int version)
        {
            ResultCreate res = new ResultCreate();
            OracleConnection cnn = (OracleConnection)GetConnection();


            OracleCommand cmd = new OracleCommand();
            cmd.Connection = cnn;
            cmd.CommandText = "insert into ExtendedProperty(Description,Version,CreatorVersion) Values";
            // version is an int, so its text is just digits and is written straight into the SQL.
            // The description goes in as the bound parameter :Description.
            cmd.CommandText += "( :Description," + version.ToString() + " ," + version.ToString() + " )";
            cmd.Parameters.AddWithValue("Description", datainfo.m_Description ?? "");
            cmd.Transaction = oratr;

            try
            {
                cmd.ExecuteNonQuery();
            }

            catch (OracleException sqlex)
            {
                oratr.Rollback();
                res.Message = sqlex.Message;
                return res;
            }

            res.result = true;
            return res;
        }

        /// <summary>
        /// Loads every creation script from files under Apppath into databaseschema and returns the
        /// result of that load. This must run before the schema is applied.
        /// </summary>
        public ResultCreate FillSchema(string Apppath)
        {
            ResultCreate res = new ResultCreate();
            return databaseschema.FillAllSchema(Apppath);
        }

        /// <summary>
        /// Reads every row of worksheet WorkState from an Excel 97–2003 workbook through the Jet
        /// 4.0 provider. HDR=YES makes the first sheet row the column names.
        /// </summary>
        public static DataTable GetTypework(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [WorkState$]",
            MyConnection);
            ds = new DataSet();
            // Fill puts the rows in ds.Tables[0]. The sheet methods below follow the same pattern
            // and differ only in the worksheet they read.
            MyCommand.Fill(ds);
            MyConnection.Close();
            // The connection is opened here and closed only on this success path.
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet CalcTemplate, with the first row used as column names.
        /// </summary>
        public static DataTable GetTypecalc(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [CalcTemplate$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet AttParam, with the first row used as column names.
        /// </summary>
        public static DataTable GetTypeAttParam(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [AttParam$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }
        /// <summary>
        /// Returns all rows of worksheet AttParamCalcTemplate, with the first row used as column
        /// names.
        /// </summary>
        public static System.Data.DataTable GetTypeAttParamCalcTemplate(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [AttParamCalcTemplate$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet AttParamCalculated, with the first row used as column
        /// names.
        /// </summary>
        public static DataTable GetTypeAttParamCalculated(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [AttParamCalculated$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet ParamValueLevels, with the first row used as column names.
        /// </summary>
        public static DataTable GetTypelevel(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [ParamValueLevels$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet TimeState, with the first row used as column names.
        /// </summary>
        public static DataTable GetTypetimestate(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [TimeState$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet BillType, with the first row used as column names.
        /// </summary>
        public static DataTable GetBillType(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [BillType$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Generic form of the sheet readers: tableName is the worksheet name without the "$". For
        /// example, "BillType" gives [BillType$]. The name goes into the query as given, inside
        /// brackets.
        /// </summary>
        public static DataTable GetTableFromExcelSheet(string FilePath, string tableName)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [" + tableName + "$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Opens FilePath as a Jet database rather than a workbook, because there are no Excel
        /// extended properties, and reads the table named tableName, with no "$" suffix.
        /// </summary>
        public static DataTable GetTableFromAccess2013File(string FilePath, string tableName)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [" + tableName + "]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Reads the first row of worksheet name. A right-to-left UI (m_RToL) gets Name. Otherwise
        /// it gets LatinName, or Name when LatinName is empty. A sheet with no data rows makes
        /// Rows[0] throw.
        /// </summary>
        public static string GetTypeName(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT Name, LatinName FROM [name$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            if (BaseClass.m_RToL == true)
                return ds.Tables[0].Rows[0]["Name"].ToString();
            else
            {
                // An empty cell is DBNull, and DBNull.ToString() returns "". So a blank LatinName
                // cell falls back to Name; for example, Name "X" with a blank LatinName returns
                // "X".
                if (ds.Tables[0].Rows[0]["LatinName"].ToString() != null
                    && ds.Tables[0].Rows[0]["LatinName"].ToString() != "")
                    return ds.Tables[0].Rows[0]["LatinName"].ToString();
                else
                    return ds.Tables[0].Rows[0]["Name"].ToString();
            }
        }

        /// <summary>
        /// Same choice between Name and LatinName as GetTypeName, but it reads table name from a
        /// Jet database file rather than a worksheet.
        /// </summary>
        public static string GetTypeNameAccess2013(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT Name, LatinName FROM [name]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            if (BaseClass.m_RToL == true)
                return ds.Tables[0].Rows[0]["Name"].ToString();
            else
            {
                if (ds.Tables[0].Rows[0]["LatinName"].ToString() != null
                    && ds.Tables[0].Rows[0]["LatinName"].ToString() != "")
                    return ds.Tables[0].Rows[0]["LatinName"].ToString();
                else
                    return ds.Tables[0].Rows[0]["Name"].ToString();
            }
        }

        /// <summary>
        /// Returns all rows of worksheet ReportTemplate, with the first row used as column names.
        /// </summary>
        public static DataTable GetReportTemplate(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [ReportTemplate$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet ReportTemplateField, with the first row used as column
        /// names.
        /// </summary>
        public static DataTable GetReportTemplateField(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [ReportTemplateField$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet ReportTemplateFilter, with the first row used as column
        /// names.
        /// </summary>
        public static DataTable GetReportTemplateFilter(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [ReportTemplateFilter$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet CouponDesign, with the first row used as column names.
        /// </summary>
        public static DataTable GetCouponDesign(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [CouponDesign$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet CouponDesignColDetail, with the first row used as column
        /// names.
        /// </summary>
        public static DataTable GetCouponDesignColDetail(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [CouponDesignColDetail$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet CouponDesignDetail, with the first row used as column
        /// names.
        /// </summary>
        public static DataTable GetCouponDesignDetail(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [CouponDesignDetail$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// Returns all rows of worksheet ReportTemplateGrouping, with the first row used as column
        /// names.
        /// </summary>
        public static DataTable GetReportTemplateGrouping(string FilePath)
        {
            DataSet ds;
            OleDbConnection MyConnection = new OleDbConnection(
                                        "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                        "Data Source=" + FilePath + ";" +
                                        "Extended Properties=" +
                                        "\"Excel 8.0;HDR=YES;\"");
            MyConnection.Open();
            OleDbDataAdapter MyCommand = new
            OleDbDataAdapter("SELECT * FROM [ReportTemplateGrouping$]",
            MyConnection);
            ds = new DataSet();
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }

        /// <summary>
        /// First step of a setup run. It either creates the SQL Server database or adopts an
        /// existing one, then makes BaseClass connect to it, so that GetConnection reaches the new
        /// database from here on.
        /// </summary>
        public ResultCreate CreateDataBase(NewDataBaseInfo newDatabaseInfo)
        {
            ResultCreate result = new ResultCreate();

            if (!newDatabaseInfo.m_ExistingDatabase)
            {
                // CreateNewDataBase copies m_DatabaseName into the connection info only when it
                // succeeds, so on failure the connection info is left unchanged.
                result = CreateNewDataBase(newDatabaseInfo);
                if (!result.result)
                    return result;
            }
            else
            {
                // For an existing database no CREATE runs; the connection info is just pointed at
                // the chosen name.
                newDatabaseInfo.m_connectionInfo.DataBaseName = newDatabaseInfo.m_DatabaseName;
            }

            result = ConnectNewDatabase(newDatabaseInfo.m_connectionInfo);

            return result;
        }

        /// <summary>
        /// Must be called after ConnectNewDatabase and before any method that reads tr or oratr.
        /// Only the transaction that matches m_DataType is set.
        /// </summary>
        public void BeginTrans()
        {
            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                tr = ((SqlConnection)GetConnection()).BeginTransaction();
            else
                oratr = ((OracleConnection)GetConnection()).BeginTransaction();
        }

        /// <summary>
        /// Commits whichever transaction matches m_DataType. The rollback paths in the other
        /// methods have already ended the transaction when they report a failure.
        /// </summary>
        public void CommitTrans()
        {
            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                tr.Commit();
            else
                oratr.Commit();
        }

        /// <summary>
        /// Runs the table scripts in databaseschema inside the shared transaction. On failure it
        /// rolls back that transaction and returns CreateObjects' message.
        /// </summary>
        public ResultCreate CreateTable()
        {
            ResultCreate result = new ResultCreate();
            result = CreateObjects(databaseschema.dataSchema.m_Tables);
            if (!result.result)
            {
                if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                {
                    tr.Rollback();
                    return result;
                }
                else
                {
                    oratr.Rollback();
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates the indexes listed in the schema after the tables exist. On failure it rolls
        /// back the shared transaction.
        /// </summary>
        public ResultCreate CreateAllIndexes()
        {
            ResultCreate result = new ResultCreate();
            result = CreateIndexes();
            if (!result.result)
            {
                if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                {
                    tr.Rollback();
                    return result;
                }
                else
                {
                    oratr.Rollback();
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the script groups in this order: types, views, stored procedures, functions,
        /// triggers. The first group that fails rolls back the transaction, and later groups are
        /// not run. Types come first because later objects may refer to them.
        /// </summary>
        public ResultCreate PrepareDataBase()
        {
            ResultCreate result = new ResultCreate();
            result = CreateObjects(databaseschema.dataSchema.m_Types);
            if (!result.result)
            {
                if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                {
                    tr.Rollback();
                    return result;
                }
                else
                {
                    oratr.Rollback();
                    return result;
                }
            }

            result = CreateObjects(databaseschema.dataSchema.m_Viewes);
            if (!result.result)
            {
                if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                {
                    tr.Rollback();
                    return result;
                }
                else
                {
                    oratr.Rollback();
                    return result;
                }
            }

            result = CreateObjects(databaseschema.dataSchema.m_StoredProc);
            if (!result.result)
            {
                if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                {
                    tr.Rollback();
                    return result;
                }
                else
                {
                    oratr.Rollback();
                    return result;
                }

            }

            result = CreateObjects(databaseschema.dataSchema.m_Function);
            if (!result.result)
            {
                if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                {
                    tr.Rollback();
                    return result;
                }
                else
                {
                    oratr.Rollback();
                    return result;
                }

            }

            result = CreateObjects(databaseschema.dataSchema.m_Triggers);
            if (!result.result)
            {
                if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                {
                    tr.Rollback();
                    return result;
                }
                else
                {
                    oratr.Rollback();
                    return result;
                }

            }


            return result;
        }

        /// <summary>
        /// Passes the transaction that matches m_DataType to UserData.CreateSuperUser and rolls it
        /// back if that call reports failure. For any other m_DataType it reports success without
        /// doing anything.
        /// </summary>
        public ResultCreate PrepareSuperUser(NewDataBaseInfo newDatabaseInfo)
        {
            ResultCreate result = new ResultCreate();

            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                result = UserData.CreateSuperUser(newDatabaseInfo, tr);
                if (!result.result)
                {
                    tr.Rollback();
                    return result;
                }
            }

            if (BaseClass.m_DataType == BaseClass.DataBaseType.Oracle)
            {
                result = UserData.CreateSuperUser(newDatabaseInfo, oratr);
                if (!result.result)
                {
                    oratr.Rollback();
                    return result;
                }
            }

            result.result = true;
            return result;
        }

        /// <summary>
        /// Writes description, version and ExtVer through ExtendedProperties.SetHRDBProp inside tr.
        /// version fills both Version and CreatorVersion. A false return rolls back tr and gives a
        /// fixed message.
        /// </summary>
        public ResultCreate PrepareDatatBaseProperty(string description, int version, int ExtVer)
        {
            ResultCreate ret = new ResultCreate();
            if (!ExtendedProperties.SetHRDBProp(
                new ExtendedProperties.EPropStruct() { Description = description, CreatorVersion = version.ToString(), Version = version.ToString(), ExtVer = ExtVer.ToString() },
                tr))
            {
                tr.Rollback();
                ret.result = false;
                ret.Message = "Property cannot be added. Property already exists for 'object specified'";
                return ret;
            }
            ret.result = true;
            return ret;
        }

        /// <summary>
        /// When exist is true the defaults are assumed to be there already and the call succeeds
        /// without writing. Otherwise it inserts them and rolls back the shared transaction on
        /// failure.
        /// </summary>
        public ResultCreate initDefultConfig(NewDataBaseInfo newDatabaseInfo, int version, bool exist)
        {
            ResultCreate result = new ResultCreate();

            if (!exist)
            {
                result = InitDefaultConfigration(newDatabaseInfo.defTimeStates, newDatabaseInfo.m_DefWorkState);
                if (!result.result)
                {
                    if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                    {
                        tr.Rollback();
                        return result;
                    }
                    else
                    {
                        oratr.Rollback();
                        return result;
                    }
                }
            }
            else
            {
                result.result = true;
            }

            return result;
        }

        /// <summary>
        /// Returns true for any input; CreateNewDataBase calls it and ignores the result.
        /// </summary>
        private static bool HaveSec(string dirName)
        {
            return true;
        }

        /// <summary>
        /// Makes a SQL Server bracketed identifier by doubling each "]". For example, a]b becomes
        /// [a]]b], and null becomes [].
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Escapes text for a single-quoted T-SQL literal by doubling each quote, for example
        /// O'Neil to O''Neil. It does not add the surrounding quotes.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        private static bool IsQuotableOracleText(string value)
        {
            return !string.IsNullOrEmpty(value) && value.IndexOf('"') < 0 && value.IndexOf('\0') < 0;
        }

        /// <summary>
        /// Builds an Oracle quoted identifier, which matches case exactly. Uppercasing makes it
        /// match the name an unquoted identifier would give. Callers check the text with
        /// IsQuotableOracleText first.
        /// </summary>
        private static string QuoteOracleName(string name)
        {
            return "\"" + (name ?? "").ToUpperInvariant() + "\"";
        }

        /// <summary>
        /// Runs CREATE DATABASE on SQL Server over its own connection, built from the connection
        /// info's GetConnectionString, outside any shared transaction. The collation Arabic_CI_AS
        /// is case-insensitive and accent-sensitive.
        /// </summary>
        public static ResultCreate CreateNewDataBase(NewDataBaseInfo newDatabaseInfo)
        {
            ResultCreate result = new ResultCreate();
            SqlConnection cnn = new SqlConnection(newDatabaseInfo.m_connectionInfo.GetConnectionString());
            SqlCommand cmd = new SqlCommand();
            try
            {
                cnn.Open();
                if (newDatabaseInfo.m_DatabaseFileName == "")
                    cmd.CommandText = "CREATE DATABASE " + QuoteName(newDatabaseInfo.m_DatabaseName) + " COLLATE Arabic_CI_AS";
                else
                {
                    HaveSec(newDatabaseInfo.m_DatabaseFileName);
                    // With a folder given, the primary data file is named after the database. For
                    // example, name HR001 and folder D:\Data give fileName='D:\Data\HR001.mdf'.
                    cmd.CommandText = @"CREATE DATABASE " + QuoteName(newDatabaseInfo.m_DatabaseName) + @"  on PRIMARY ( NAME = '" + QuoteLiteral(newDatabaseInfo.m_DatabaseName) + @"', 
                fileName='" + QuoteLiteral(newDatabaseInfo.m_DatabaseFileName) + @"\" + QuoteLiteral(newDatabaseInfo.m_DatabaseName) + @".mdf'
                ) COLLATE Arabic_CI_AS";
                }

                cmd.CommandType = CommandType.Text;
                cmd.Connection = cnn;
                // A timeout of 0 lets CREATE DATABASE run as long as it takes, since creating the
                // files can exceed the default command timeout.
                cmd.CommandTimeout = 0;
                cmd.ExecuteNonQuery();
                // Only after success does the connection info point at the new database, so that
                // ConnectNewDatabase connects to it.
                newDatabaseInfo.m_connectionInfo.DataBaseName = newDatabaseInfo.m_DatabaseName;
                result.result = true;
            }

            catch (SqlException sqlex)
            {
                result.result = false;
                // Number keeps the SQL Server error number, so callers can tell failures apart
                // without parsing the message.
                result.Message = sqlex.Message + "\rCant Connect To SQLServer By this Login Info";
                result.Number = sqlex.Number;
            }

            finally
            {
                cnn.Close();
                cnn.Dispose();
                cmd.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Hands the new connection string to BaseClass.SetConnectionString. Both a false return
        /// and, on SQL Server, a SqlException become a failed result instead of an exception.
        /// </summary>
        public ResultCreate ConnectNewDatabase(BaseClass.ConnectionInfo connectionInfo)
        {
            ResultCreate result = new ResultCreate();

            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                try
                {
                    if (!BaseClass.SetConnectionString(connectionInfo.GetConnectionString()))
                    {
                        result.Message = "لم يستطع المحدم الإتصال مع قاعدة البيانات المنشأة";
                        result.result = false;
                        return result;
                    }
                }
                catch (SqlException sqlex)
                {
                    result.Message = sqlex.Message;
                    result.result = false;
                    return result;
                }
            }

            else
            {
                if (!BaseClass.SetConnectionString(connectionInfo.GetConnectionString()))
                {
                    result.Message = "لم يستطع المحدم الإتصال مع قاعدة البيانات المنشأة";
                    result.result = false;
                    return result;
                }
            }

            result.result = true;
            return result;
        }

        /// <summary>
        /// Runs each script in the collection as one command in the shared transaction, in
        /// collection order. It stops at the first failure. An empty collection succeeds.
        /// </summary>
        public ResultCreate CreateObjects(DataBaseSchema.DataScriptCollection scriptcollection)
        {

            ResultCreate result = new ResultCreate();
            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                cmd.Transaction = tr;
                foreach (DataBaseSchema.DataScriptItem scriptitem in scriptcollection)
                {
                    // Leading and trailing whitespace is trimmed before each script is sent on SQL
                    // Server.
                    cmd.CommandText = scriptitem.Script.TrimStart().TrimEnd();
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (SqlException e)
                    {
                        // The message holds the error number and text, a fixed Arabic note, the
                        // script's file name and the full script, so the failing file can be
                        // found.
                        result.Message = e.Number + "\r" + e.Message + "\r  :يوجد خطأ في الملف  \r" + scriptitem.FileName + "\r" + scriptitem.Script;
                        result.result = false;
                        result.Number = e.Number;
                        return result;
                    }
                }
                result.result = true;
                return result;
            }
            else     // for oracle
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();
                cmd.Transaction = oratr;
                foreach (DataBaseSchema.DataScriptItem scriptitem in scriptcollection)
                {
                    // On Oracle each CR-LF becomes a space, so a multi-line script reaches the
                    // server as one line.
                    cmd.CommandText = scriptitem.Script.Replace("\r\n", " ");
                    try
                    {
                        cmd.ExecuteNonQuery();
                        result.result = true;
                    }
                    catch (OracleException orex)
                    {
                        result.Message = orex.Message + "\r  :يوجد خطأ في الملف  \r" + scriptitem.FileName + "\r" + scriptitem.Script;
                        result.result = false;
                        return result;
                    }
                }

                result.result = true;
                return result;
            }

        }

        /// <summary>
        /// Builds one CREATE INDEX per schema entry on a single field. For example, unique entry
        /// IX_A on table T, field F gives "CREATE UNIQUE INDEX IX_A ON  T ( F )". An empty list
        /// returns success.
        /// </summary>
        public ResultCreate CreateIndexes()
        {
            ResultCreate result = new ResultCreate();
            result.result = true;

            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = tr;
                string tempsql = "";
                foreach (DataBaseSchema.IndexeItem indexitem in databaseschema.dataSchema.m_Indexes)
                {
                    try
                    {
                        cmd.CommandText = "CREATE ";
                        if (indexitem.m_IsUnique == true)
                            cmd.CommandText += "UNIQUE ";
                        cmd.CommandText += "INDEX ";
                        // Index, table and field names go into the SQL as given, with no quoting.
                        cmd.CommandText += indexitem.IndexName + " ON  " + indexitem.TableName + " ( " + indexitem.FieldName + " )";

                        tempsql = cmd.CommandText;

                        cmd.ExecuteNonQuery();
                        result.result = true;
                    }
                    catch (SqlException sqlex)
                    {
                        result.result = false;
                        result.Message = sqlex.Number + "\r" + sqlex.Message + "\r: يوجد خطأ في إنشاءالفهرس " + indexitem.IndexName + "\r" + tempsql;
                        result.Number = sqlex.Number;
                        return result;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                }
                return result;
            }

            else
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = oratr;
                string tempsql = "";
                foreach (DataBaseSchema.IndexeItem indexitem in databaseschema.dataSchema.m_Indexes)
                {
                    try
                    {
                        // The Oracle branch does not read m_IsUnique, so every index here is
                        // created without UNIQUE.
                        cmd.CommandText = "CREATE INDEX  " + indexitem.IndexName + " ON  " + indexitem.TableName + " ( " + indexitem.FieldName + " )";
                        tempsql = cmd.CommandText;
                        cmd.ExecuteNonQuery();
                        result.result = true;
                    }
                    catch (OracleException orex)
                    {
                        result.result = false;
                        result.Message = orex.Message + "\r: يوجد خطأ في إنشاءالفهرس " + indexitem.IndexName + "\r" + tempsql;
                        return result;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Finds the next free numbered name for DefaultDatabaseName by reading
        /// Master..sysdatabases on SQL Server. It returns DefaultDatabaseName + "001" when no name
        /// matches, and "" on any error.
        /// </summary>
        public static string GetNewDatabaseNameDefault(string connectionString, string DefaultDatabaseName)
        {
            string name = DefaultDatabaseName + "001";
            // Among names that start with the prefix, this takes the highest three-character
            // suffix and adds 1. For example, if HR007 is the highest, the query returns 8. A
            // matching name whose last three characters are not a number makes the CAST fail, and
            // the catch returns "".
            string cmdText = "SELECT TOP 1 CAST(RIGHT(name, 3) as int) + 1 AS NewExtension FROM Master..sysdatabases WHERE name Like @Prefix + '%' ORDER BY CAST(RIGHT(name, 3) as int) DESC";
            SqlConnection cnn = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand(cmdText, cnn);
            cmd.Parameters.AddWithValue("@Prefix", DefaultDatabaseName ?? "");
            try
            {
                cnn.Open();
                SqlDataReader dr = cmd.ExecuteReader();
                if (dr.HasRows == false)
                {
                    return name;
                }
                if (dr.Read())
                {
                    int n = dr.GetInt32(0);
                    // Pads to three digits: 8 gives HR008, 42 gives HR042, and 123 or more is used
                    // as is, for example HR123.
                    if (n < 10)
                    {
                        name = DefaultDatabaseName + "00" + n.ToString();
                    }
                    else if (n < 100)
                    {
                        name = DefaultDatabaseName + "0" + n.ToString();
                    }
                    else
                    {
                        name = DefaultDatabaseName + n.ToString();
                    }
                    dr.Close();
                }
                else
                {
                    dr.Close();
                }

            }
            catch
            {
                name = "";
            }

            finally
            {
                cmd.Dispose();
                cnn.Close();
                cnn.Dispose();
            }
            return name;
        }

        /// <summary>
        /// Inserts the first TimeState row with Number (Num on Oracle), Type and Code set to 1,
        /// using the given names, inside the shared transaction. InitDefaultConfigration numbers
        /// its rows from 2 so they follow this one.
        /// </summary>
        public ResultCreate CreateAttendanceState(string StateName, string StateLatinName)
        {
            ResultCreate result = new ResultCreate();
            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = tr;
                cmd.Connection = (SqlConnection)GetConnection();
                cmd.CommandText = "INSERT INTO TimeState(Number, Type, Code, Name, LatinName, FlagValue, AColor, RColor, GColor, BColor) VALUES (1,1,1,";
                cmd.CommandText += "@StateName, @StateLatinName";
                // The final five values fill FlagValue, AColor, RColor, GColor and BColor. 0x01 is
                // a T-SQL binary literal; the Oracle branch writes the number 1 instead.
                cmd.CommandText += " , 0x01, 175, 255, 255, 0)";
                cmd.Parameters.AddWithValue("@StateName", StateName ?? "");
                cmd.Parameters.AddWithValue("@StateLatinName", StateLatinName ?? "");
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException sqlex)
                {
                    result.Message = sqlex.Message;
                    result.Number = sqlex.Number;
                    return result;
                }
                finally
                {
                    cmd.Dispose();
                }
                result.result = true;
                return result;

            }
            else
            {
                OracleCommand cmd = new OracleCommand();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = oratr;
                cmd.Connection = (OracleConnection)GetConnection();
                cmd.CommandText = "INSERT INTO TimeState(Num, Type, Code, Name, LatinName, FlagValue, AColor, RColor, GColor, BColor) VALUES (1,1,1,";
                cmd.CommandText += ":StateName, :StateLatinName";
                cmd.CommandText += " , 1, 175, 255, 255, 0)";
                cmd.Parameters.AddWithValue("StateName", StateName ?? "");
                cmd.Parameters.AddWithValue("StateLatinName", StateLatinName ?? "");
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (OracleException orex)
                {
                    result.Message = orex.Message;
                    return result;
                }
                finally
                {
                    cmd.Dispose();
                }
                result.result = true;
                return result;
            }

        }

        /// <summary>
        /// SQL Server only: inserts one TimeState_States row inside tr. The Guid text is put
        /// straight into the SQL, and the names are bound as parameters.
        /// </summary>
        public ResultCreate CreateTimeState_State(Guid g, string StateName, string StateLatinName, int StateNumber)
        {
            ResultCreate result = new ResultCreate();
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = tr;
            cmd.Connection = (SqlConnection)GetConnection();
            cmd.CommandText = "INSERT INTO TimeState_States(GUID, Name, LatinName, Number) VALUES (";
            // Guid.ToString() gives only hex digits and hyphens, so quoting it as a literal is
            // enough for the uniqueidentifier column.
            cmd.CommandText += "'" + g.ToString() + "',";
            cmd.CommandText += "@StateName,";
            cmd.CommandText += "@StateLatinName,";
            cmd.CommandText += StateNumber.ToString();
            cmd.CommandText += " )";
            cmd.Parameters.AddWithValue("@StateName", StateName ?? "");
            cmd.Parameters.AddWithValue("@StateLatinName", StateLatinName ?? "");
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException sqlex)
            {
                result.Message = sqlex.Message;
                result.Number = sqlex.Number;
                return result;
            }
            finally
            {
                cmd.Dispose();
            }
            result.result = true;
            return result;

        }


        /// <summary>
        /// A typed list of TimeStateItem. The indexer casts with "as", so an entry of another type
        /// comes back as null instead of throwing.
        /// </summary>
        public class TimeStateItems : System.Collections.CollectionBase
        {
            new public TimeStateItem this[int index]
            {
                get { return List[index] as TimeStateItem; }
                set { List[index] = value; }
            }

            public void Add(TimeStateItem item)
            {
                List.Add(item);
            }
        }

        /// <summary>
        /// Carries the user's choices through the setup run. m_connectionInfo is created in the
        /// constructor, while defTimeStates and m_DefWorkState stay null until set.
        /// </summary>
        public class NewDataBaseInfo
        {
            public string m_DatabaseName = "";
            public string m_DatabaseFileName = "";
            public string m_Description = "";
            public BaseClass.ConnectionInfo m_connectionInfo;
            public string superUserName = "";
            public string superUserPassword = "";
            public string ActualWorkTimeStateName = "";
            public string ActualWorkTimeStateLatinName = "";
            public TimeStateItems defTimeStates;
            public DataTable m_DefWorkState;
            /// <summary>
            /// When true, CreateDataBase skips CREATE DATABASE and uses m_DatabaseName as an
            /// existing database.
            /// </summary>
            public bool m_ExistingDatabase = false;

            public NewDataBaseInfo()
            {
                m_connectionInfo = new BaseClass.ConnectionInfo();
            }
        }

        /// <summary>
        /// Result of each setup step: result is false unless a step sets it true, and Number stays
        /// -1 unless a SQL Server error number is stored. The Oracle branches do not set Number.
        /// </summary>
        public class ResultCreate
        {
            public bool result = false;
            public string Message = "";
            public int Number = -1;

            public ResultCreate()
            {

            }
        }

        /// <summary>
        /// Inserts the default time states, then saves the work-state table, both inside tr, or
        /// inside oratr on Oracle.
        /// </summary>
        public ResultCreate InitDefaultConfigration(TimeStateItems items, DataTable WorkStateTable)
        {
            ResultCreate result = new ResultCreate();
            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = tr;
                cmd.Connection = (SqlConnection)GetConnection();

                try
                {
                    // Numbering starts at 2 because Number and Code 1 belong to the row
                    // CreateAttendanceState inserts. The first item gets 2, the second 3, and so
                    // on.
                    int cnt = 2;
                    // A null items list skips the inserts, but the work-state table is still
                    // saved.
                    if (items != null)
                    {
                        foreach (TimeStateItem item in items)
                        {
                            // Type comes from item.type, and the numeric fields and colours go
                            // into the SQL as number text. Only Name and LatinName are bound as
                            // parameters.
                            cmd.CommandText = "INSERT INTO TimeState(Number, Type, Code, Name, LatinName, FlagValue, AColor, RColor, GColor, BColor,TimeStateType,HourlyDaily) VALUES (" + cnt.ToString() + "," + item.type.ToString() + ", " + cnt.ToString() + ",";
                            cmd.CommandText += "@Name,";
                            cmd.CommandText += "@LatinName,";
                            cmd.CommandText += item.FlagValue.ToString() + ",";
                            cmd.CommandText += " 175,";
                            cmd.CommandText += item.Rcolor.ToString() + ",";
                            cmd.CommandText += item.Gcolor.ToString() + ",";
                            cmd.CommandText += item.Bcolor.ToString() + ",";
                            cmd.CommandText += item.TimeStateType.ToString() + ",";
                            cmd.CommandText += item.HourlyDaily.ToString();
                            cmd.CommandText += ")";
                            // The same command is reused for every row, so the parameters from the
                            // previous row are cleared before this row's values are added.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@Name", item.Name ?? "");
                            cmd.Parameters.AddWithValue("@LatinName", item.LatinName ?? "");
                            cmd.ExecuteNonQuery();
                            cnt++;
                        }
                    }

                    // Saved in the same transaction, so a failure here rolls back together with
                    // the time states. This is done through initDefultConfig, which does the
                    // rollback.
                    WorkState.SaveWorkStates(WorkStateTable, tr);
                }



                catch (SqlException sqlex)
                {
                    result.Message = sqlex.Message;
                    result.Number = sqlex.Number;
                    return result;
                }
                finally
                {
                    cmd.Dispose();
                }
                result.result = true;
                return result;
            }
            else
            {
                OracleCommand cmd = new OracleCommand();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = oratr;
                cmd.Connection = (OracleConnection)GetConnection();

                try
                {
                    // Same numbering as on SQL Server. The Oracle table names the column Num and
                    // has no TimeStateType or HourlyDaily column.
                    int cnt = 2;
                    if (items != null)
                    {
                        foreach (TimeStateItem item in items)
                        {
                            cmd.CommandText = "INSERT INTO TimeState(Num, Type, Code, Name, LatinName, FlagValue, AColor, RColor, GColor, BColor) VALUES (" + cnt.ToString() + "," + item.type.ToString() + ", " + cnt.ToString() + ",";
                            cmd.CommandText += ":Name, :LatinName,";
                            cmd.CommandText += item.FlagValue.ToString() + ",";
                            cmd.CommandText += " 175,";
                            cmd.CommandText += item.Rcolor.ToString() + ",";
                            cmd.CommandText += item.Gcolor.ToString() + ",";
                            cmd.CommandText += item.Bcolor.ToString();
                            cmd.CommandText += ")";
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("Name", item.Name ?? "");
                            cmd.Parameters.AddWithValue("LatinName", item.LatinName ?? "");
                            cmd.ExecuteNonQuery();
                            cnt++;
                        }
                    }

                    WorkState.SaveWorkStates(WorkStateTable, oratr);
                }
                catch (OracleException orex)
                {
                    result.Message = orex.Message;
                    return result;
                }
                finally
                {
                    cmd.Dispose();
                }
                result.result = true;
                return result;
            }
        }

        /// <summary>
        /// SQL Server only. Unlike InitDefaultConfigration it sets Type to the running number as
        /// well, needs items to be non-null, and writes no TimeStateType or HourlyDaily. On other
        /// databases it returns a result with result = false.
        /// </summary>
        public ResultCreate InitDefaultWorkState(TimeStateItems items)
        {
            ResultCreate result = new ResultCreate();
            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = tr;
                cmd.Connection = (SqlConnection)GetConnection();

                try
                {
                    int cnt = 2;
                    foreach (TimeStateItem item in items)
                    {
                        cmd.CommandText = "INSERT INTO TimeState(Number, Type, Code, Name, LatinName, FlagValue, AColor, RColor, GColor, BColor) VALUES (" + cnt.ToString() + "," + cnt.ToString() + ", " + cnt.ToString() + ",";
                        cmd.CommandText += "@Name,";
                        cmd.CommandText += "@LatinName,";
                        cmd.CommandText += item.FlagValue.ToString() + ",";
                        cmd.CommandText += " 175,";
                        cmd.CommandText += item.Rcolor.ToString() + ",";
                        cmd.CommandText += item.Gcolor.ToString() + ",";
                        cmd.CommandText += item.Bcolor.ToString();
                        cmd.CommandText += ")";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@Name", item.Name ?? "");
                        cmd.Parameters.AddWithValue("@LatinName", item.LatinName ?? "");
                        cmd.ExecuteNonQuery();
                        cnt++;
                    }
                }

                catch (SqlException sqlex)
                {
                    result.Message = sqlex.Message;
                    result.Number = sqlex.Number;
                    return result;
                }
                finally
                {
                    cmd.Dispose();
                }
                result.result = true;
                return result;
            }

            return result;
        }

        /// <summary>
        /// Values for one default time state row. The RGB colours default to 255, and TimeStateType
        /// and HourlyDaily are written only on SQL Server.
        /// </summary>
        public class TimeStateItem
        {
            public string Name;
            public int type;

            public string LatinName;
            public long FlagValue;
            public int Rcolor = 255;
            public int Gcolor = 255;
            public int Bcolor = 255;
            public int TimeStateType;
            public int HourlyDaily;
        }
    }
}
