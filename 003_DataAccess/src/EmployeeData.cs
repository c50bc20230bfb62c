/*
 * Reads and writes employee records and their dependent tables (attendance systems, work states,
 * custom parameters, group members, extension and info rows), choosing SQL Server or Oracle per
 * call from the shared m_DataType setting, though several methods run only SQL Server code. Reads
 * fill DataTables through stored procedures or SQL text on the connection from
 * BaseClass.GetConnection(). The Oracle branches copy reader records into hand-built schemas and
 * turn RAW columns back into Guids. GetEmployeeCard assembles a DataSet of the employee row plus
 * its child tables. UpdateInsertEmployee saves such a DataSet in one transaction: the card row
 * first, whose GUID keys every later write, then each child table is deleted and reinserted. Many
 * SQL Server reads also filter by the current user's BrowseFlag bits unless the user info marks
 * all records visible.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.OracleClient;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;



namespace DataAccess
{
    /// <summary>
    /// Nested types supply the filter object, column-name constants and type codes. Every data
    /// method reaches the database through BaseClass, which provides the connection, the provider
    /// type and the current user's flags.
    /// </summary>
    public class EmployeeData : BaseClass
    {
        /// <summary>
        /// Carries the criteria that GetAllEmployeesListOfFielterAs sends, field by field, as
        /// parameters of prc_GetOnEmpOfCond. Fields left at their defaults are sent as those
        /// defaults (Guid.Empty, empty string, true, 0, the extreme dates). What the procedure does
        /// with them is decided on the server side.
        /// </summary>
        public class EmpFielterAs
        {
            public Guid departmentGUID = System.Guid.Empty;
            public Guid jobGUID = System.Guid.Empty;
            public Guid ClassGUID = System.Guid.Empty;
            public Guid PeriodGUID = System.Guid.Empty;
            public Guid AttSysGUID = System.Guid.Empty;
            public Guid CalcTemplateGUID = System.Guid.Empty;
            public Guid SupervisorGUID = System.Guid.Empty;
            public Guid CompanyGUID = System.Guid.Empty;

            public string Nationality = "";
            public string Classification = "";
            public string Section = "";
            public string Location = "";
            public string Position = "";
            public string WorkType = "";
            public bool ShowWorkedOnOnly = true;
            /// <summary>
            /// Both date defaults lie outside SQL Server's datetime range (DateTime.MinValue is
            /// year 1, below 1753-01-01), so the query method clamps them before sending.
            /// </summary>
            public DateTime HiringDateBefor = DateTime.MaxValue;
            public DateTime HiringDateAfter = DateTime.MinValue;
            public long Options = 0;
        }
        /// <summary>
        /// Column names of Employee rows, taken from DbConst.Fields. GetEmployeeCard reads the Type
        /// column through FieldNames.Type, and UpdateInsertEmployeeCard maps each of these columns
        /// onto a stored-procedure parameter.
        /// </summary>
        public class FieldNames
        {
            public static string GUID = DbConst.Fields.FldGUID;
            public static string DepartmentGUID = DbConst.Fields.FldDepartmentGUID;
            public static string CalcTemplateGUID = DbConst.Fields.CalcTemplateGUID;
            public static string Number = DbConst.Fields.FldNumber;
            public static string Type = DbConst.Fields.FldType;
            public static string Name = DbConst.Fields.FldName;
            public static string LatinName = DbConst.Fields.FldLatinName;
            public static string CardNum = DbConst.Fields.FldCardNum;
            public static string Code = DbConst.Fields.FldCode;
            public static string CalcTemplate2GUID = DbConst.Fields.CalcTemplate2GUID;
        }
        /// <summary>
        /// Values of the Employee Type column: 0 marks a single employee and 1 a group whose
        /// members sit in EmpCollection. GetEmployeeCard, UpdateInsertEmployee and GetEmpGroupsList
        /// compare against the literals 0 and 1 rather than these constants, so the values must
        /// stay as they are.
        /// </summary>
        public class EmployeeTypes
        {
            public const int Employee = 0;
            public const int EmpCollection = 1;
        }
        /// <summary>
        /// Column names of a group-member row: the row's own GUID, the group it belongs to
        /// (ParentGUID), its position (Number) and the member employee.
        /// UpdateInsertEmpCollectionRec reads exactly these four.
        /// </summary>
        public class EmpCollectionFieldNames
        {
            public static string GUID = DbConst.Fields.FldGUID;
            public static string ParentGUID = DbConst.Fields.FldParentGUID;
            public static string Number = DbConst.Fields.FldNumber;
            public static string EmployeeGUID = DbConst.Fields.FldEmployeeGUID;
        }
        /// <summary>
        /// Get The Schema Of the Employee Table  
        /// </summary>
        /// <returns></returns>
        /// 

        public static DataTable GetTableSchema()
        {
            // The column names set here are the keys GetTable writes. Number and Type are Int32,
            // and the four GUID columns hold Guid values converted from Oracle RAW bytes.
            DataTable t = new DataTable(DbConst.Tables.Employee);
            DataColumn dc = new DataColumn("GUID", Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            dc = new DataColumn("DepartmentGUID", Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            dc = new DataColumn("Number", Type.GetType("System.Int32"));
            t.Columns.Add(dc);
            dc = new DataColumn("Type", Type.GetType("System.Int32"));
            t.Columns.Add(dc);
            dc = new DataColumn("Name", Type.GetType("System.String"));
            t.Columns.Add(dc);
            dc = new DataColumn("LatinName", Type.GetType("System.String"));
            t.Columns.Add(dc);
            dc = new DataColumn("CardNum", Type.GetType("System.String"));
            t.Columns.Add(dc);
            dc = new DataColumn("Code", Type.GetType("System.String"));
            t.Columns.Add(dc);
            dc = new DataColumn("CalcTemplateGUID", Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            dc = new DataColumn("CalcTemplate2GUID", Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            return t;
        }
        /// <summary>
        /// Reads the Oracle reader to its end, adding one DataRow per record; the source column Num
        /// lands in Number. Each RAW column goes through new Guid(byte[]), which needs exactly 16
        /// bytes and undoes Guid.ToByteArray, so a value written as g.ToByteArray() reads back as
        /// g. A NULL in any of the four GUID columns arrives as DBNull, and the byte[] cast then
        /// throws. The reader is not closed here.
        /// </summary>
        public static DataTable GetTable(OracleDataReader odr)
        {
            DataTable t = GetTableSchema();
            while (odr.Read())
            {
                DataRow r = t.NewRow();
                r["GUID"] = new Guid((byte[])odr["GUID"]);
                r["DepartmentGUID"] = new Guid((byte[])odr["DepartmentGUID"]);
                r["Number"] = odr["Num"];
                r["Type"] = odr["Type"];
                r["Name"] = odr["Name"];
                r["LatinName"] = odr["LatinName"];
                r["CardNum"] = odr["CardNum"];
                r["Code"] = odr["Code"];
                r["CalcTemplateGUID"] = new Guid((byte[])odr["CalcTemplateGUID"]);
                r["CalcTemplate2GUID"] = new Guid((byte[])odr["CalcTemplate2GUID"]);
                t.Rows.Add(r);
            }
            return t; // The  Data Only 
        }
        public EmployeeData()
        {
        }

        /// <summary>
        /// Returns the employees of department g. On SQL Server the procedure also receives the
        /// current user's flag bits and the all-records switch, so the result depends on who is
        /// signed in. The Oracle branch sends only the department, as RAW bytes, and reads rows
        /// from the output cursor through GetTable, whose table replaces the empty one created
        /// first.
        /// </summary>
        public DataTable GetEmployeesListOfDepartment(Guid g)
        {
            DataTable t = new DataTable(DbConst.Tables.Employee);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand(
                                        DbConst.StoredProcedure.prcEmployee_GetListOfDepartment,
                                        (SqlConnection)BaseClass.GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                da.SelectCommand.Parameters.Add(DbConst.Param.DepartmentGUID, SqlDbType.UniqueIdentifier).Value = g;
                da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
                da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
                da.Fill(t);
            }
            else
            {
                OracleCommand cmd = new OracleCommand("prcEmployee_GetListOfDept", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.StoredProcedure;
                OracleParameter op = cmd.Parameters.Add("DepartmentGUIDP", OracleType.Raw);
                op.Value = g.ToByteArray();
                op.Direction = ParameterDirection.Input;
                // The procedure hands back its rows through this cursor output parameter, and
                // ExecuteReader exposes that cursor as the reader's result set.
                op = cmd.Parameters.Add("Result", OracleType.Cursor);
                op.Direction = ParameterDirection.Output;
                OracleDataReader odr = null;
                try
                {
                    odr = cmd.ExecuteReader();
                }
                catch (OracleException sqlErr)
                {
                    String ee = sqlErr.Message;
                    throw sqlErr;
                }
                t = GetTable(odr);
            }
            return t;
        }

        /// <summary>
        /// Static counterpart of GetEmployeesListOfDepartment that calls
        /// prcEmployee_GetAllEmpOfDepartment under that same name on both providers. Parameters,
        /// cursor handling and the GetTable mapping match the instance method.
        /// </summary>
        public static DataTable GetAllEmployeesListOfDepartment(Guid g)
        {
			DataTable t = new DataTable(DbConst.Tables.Employee);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand("prcEmployee_GetAllEmpOfDepartment", (SqlConnection)BaseClass.GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                da.SelectCommand.Parameters.Add(DbConst.Param.DepartmentGUID, SqlDbType.UniqueIdentifier).Value = g;
                da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
                da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
                da.Fill(t);
            }
            else
            {
                OracleCommand cmd = new OracleCommand("prcEmployee_GetAllEmpOfDepartment", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.StoredProcedure;
                OracleParameter op = cmd.Parameters.Add("DepartmentGUIDP", OracleType.Raw);
                op.Value = g.ToByteArray();
                op.Direction = ParameterDirection.Input;
                op = cmd.Parameters.Add("Result", OracleType.Cursor);
                op.Direction = ParameterDirection.Output;
                OracleDataReader odr = null;
                try
                {
                    odr = cmd.ExecuteReader();
                }
                catch (OracleException sqlErr)
                {
                    String ee = sqlErr.Message;
                    throw sqlErr;
                }
                t = GetTable(odr);
            }
            return t;
        }


        /// <summary>
        /// Runs prc_GetOnEmpOfCond on SQL Server with the user's security bits plus every field of
        /// the filter. On Oracle nothing is queried, and the empty table named after
        /// DbConst.Tables.Employee is returned. The SqlParameter(name, value) constructor infers
        /// each SQL type from the .NET value: Guid fields go as uniqueidentifier, strings as
        /// nvarchar, the bool as bit and Options as bigint.
        /// </summary>
        public static DataTable GetAllEmployeesListOfFielterAs(EmpFielterAs fielter)
        {

            DataTable t = new DataTable(DbConst.Tables.Employee);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter adapter = new SqlDataAdapter();
                adapter.SelectCommand = new SqlCommand("prc_GetOnEmpOfCond", (SqlConnection)BaseClass.GetConnection());
                adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                adapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
                adapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;

                adapter.SelectCommand.Parameters.Add(new SqlParameter("@DepGUID", (fielter.departmentGUID)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@AttSysGUID", (fielter.AttSysGUID)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@CalcTemplateGUID", (fielter.CalcTemplateGUID)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@ClassGUID", (fielter.ClassGUID)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@JobGUID", (fielter.jobGUID)));

                adapter.SelectCommand.Parameters.Add(new SqlParameter("@SupervisorGUID", (fielter.SupervisorGUID)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@Nationality", (fielter.Nationality)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@Classification", (fielter.Classification)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@Section", (fielter.Section)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@Location", (fielter.Location)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@CompanyGUID", (fielter.CompanyGUID)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@Position", (fielter.Position)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@WorkType", (fielter.WorkType)));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@PeriodGUID", (fielter.PeriodGUID)));

                adapter.SelectCommand.Parameters.Add(new SqlParameter("@ShowWorkedOnOnly", fielter.ShowWorkedOnOnly));
                // SQL Server datetime covers only 1753-01-01 to 9999-12-31 23:59:59.997, so each
                // date is pulled to the nearest bound. The default HiringDateAfter of
                // DateTime.MinValue (year 1) becomes 1753-01-01. The default HiringDateBefor of
                // DateTime.MaxValue (23:59:59.9999999 on the last day) lies just past the top and
                // becomes 23:59:59.997.
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@HiringDateAfter", fielter.HiringDateAfter < SqlDateTime.MinValue.Value ? SqlDateTime.MinValue.Value : fielter.HiringDateAfter));
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@HiringDateBefor", fielter.HiringDateBefor > SqlDateTime.MaxValue.Value ? SqlDateTime.MaxValue.Value : fielter.HiringDateBefor));

                adapter.SelectCommand.Parameters.Add(new SqlParameter("@Options", fielter.Options));

                adapter.Fill(t);
            }
            return t;
        }
        /// <summary>
        /// Runs SQL Server code whatever m_DataType says: prcEmployee_GetList with no parameters,
        /// filled into an unnamed table. GetEmployeesList runs the same procedure but returns a
        /// DataSet whose table is named after DbConst.Tables.Employee.
        /// </summary>
        public DataTable GetList()
        {
            DataTable t = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(
                                    DbConst.StoredProcedure.prcEmployee_GetList,
                                    (SqlConnection)BaseClass.GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            da.Fill(t);
            return t;
        }
        /// <summary>
        /// Builds the DataSet that UpdateInsertEmployee saves, with the Employee row from
        /// DbTools.GetRec as table 0 and the child tables after it. Table 0 must hold a row, or
        /// Rows[0] throws.
        /// </summary>
        public DataSet GetEmployeeCard(Guid g)
        {
            DataSet ds = DbTools.GetRec(DbConst.Tables.Employee, g);

            DataTable dRFID = DbTools.GetRecByField("EmpExt1", 
                                                    "EmpGUID", 
                                                    g, 
                                                    "");

            DataTable dtEmpInfo = DbTools.GetRecByField("EmpInfo", 
                                                        "GUID", 
                                                        g, 
                                                        "");
            // Type defaults to 0, so a NULL Type is handled as a single employee.
            int nType = 0; // 0 stands for Employee , 1 stands for Emp Group 
            if (!ds.Tables[0].Rows[0].IsNull(FieldNames.Type))
            {
                nType = (int)ds.Tables[0].Rows[0][FieldNames.Type];
            }
            // For a group, the member list takes the place of the child tables. Copy() gives ds
            // its own table, because a DataTable that already belongs to another DataSet cannot be
            // added to a second one, and the SQL Server result of GetListOfEmployee is such a
            // table.
            if (nType == 1)// Employee Group 
            {
                DataTable t = new DataTable("EmpCollection");
                t = GetListOfEmployee(g).Copy();
                if (t != null)
                {
                    ds.Tables.Add(t);
                }
            }
            else
            {
                // For a single employee the child tables are appended in this order: attendance
                // systems, work states, registrations, custom parameters, then copies of the
                // EmpExt1 and EmpInfo lookups. The SQL Server save finds them again by table name,
                // not by position.
                ds.Tables.Add(GetEmpAttendancesys(g));
                ds.Tables.Add(GetEmpWorkState(g));
                ds.Tables.Add(GetEmpRegistrations(g));
                ds.Tables.Add(GetEmpCustomParam(g));
                ds.Tables.Add(dRFID.Copy());
                ds.Tables.Add(dtEmpInfo.Copy());
            }
            return ds;
        }
        /// <summary>
        /// Deletes the Employee row g through DbTools.DeleteRec. It returns true when the delete
        /// finishes and otherwise lets the exception reach the caller, so false is not returned.
        /// </summary>
        public bool DeleteEmployeeCard(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.Employee, g);
            }
            catch (Exception Err)
            {
                throw Err;
            }
            return true;
        }
        /// <summary>
        /// Writes one attendance-system assignment for employee g inside the caller's transaction.
        /// The connection and transaction are cast to the provider's types, so both must come from
        /// the provider m_DataType names. The employee key is the argument g, and any EmpGUID
        /// column in r is not read.
        /// </summary>
        public void UpdateInsertEmpAttendanceSys(DataRow r,
                                                    System.Data.Common.DbConnection cn,
                                                    System.Data.Common.DbTransaction trans,
                                                    Guid g)
        {

            if (m_DataType == DataBaseType.SQLServer)
            {
                System.Data.SqlClient.SqlCommand cmd = new SqlCommand(
                    DbConst.StoredProcedure.prcEmpAttendancesys_UpdateInsert, (SqlConnection)cn, (SqlTransaction)trans);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
                cmd.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = g;
                cmd.Parameters.Add(DbConst.Param.Date, SqlDbType.DateTime).Value = (DateTime)r[DbConst.Fields.FldDate];
                cmd.Parameters.Add(DbConst.Param.AttendanceSysGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldAttendanceSysGUID];
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Err)
                {
                    String ee = Err.Message;
                    throw Err;
                }
                finally
                {
                    // Disposing the command in finally frees it whether or not the call failed.
                    // The connection and transaction stay open for the caller's next step.
                    cmd.Dispose();
                }
            }
            else
            {
                // Oracle keeps GUIDs as RAW, so each Guid is sent as the 16 bytes of ToByteArray.
                // r["GUID"] and r["AttendanceSysGUID"] must hold Guid values, since a DBNull fails
                // the (Guid) cast.
                OracleCommand cmd = new OracleCommand("prcEmpAttsys_UpdateInsert", (OracleConnection)cn, (OracleTransaction)trans);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("GUIDParam", OracleType.Raw).Value = ((Guid)r["GUID"]).ToByteArray();
                cmd.Parameters.Add("EmpGUIDParam", OracleType.Raw).Value = g.ToByteArray();
                cmd.Parameters.Add("DateParam", OracleType.DateTime).Value = (DateTime)r["Date"];
                cmd.Parameters.Add("AttendanceSysGUIDParam", OracleType.Raw).Value = ((Guid)r["AttendanceSysGUID"]).ToByteArray();
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Err)
                {
                    String ee = Err.Message;
                    throw Err;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Saves one custom parameter value for employee g inside the caller's transaction. The SQL
        /// Server branch calls the update-insert procedure with every column. The Oracle branch
        /// builds an INSERT statement that writes Notes as an empty string and leaves Number out.
        /// </summary>
        public void UpdateInsertEmpCustomParam(DataRow r,
                                                System.Data.Common.DbConnection cn,
                                                System.Data.Common.DbTransaction trans,
                                                Guid g)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {

                System.Data.SqlClient.SqlCommand cmd = new SqlCommand
                    (
                    DbConst.StoredProcedure.prcEmpCustomParam_UpdateInsert, (SqlConnection)cn, (SqlTransaction)trans
                    );
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
                cmd.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier).Value = g;
                cmd.Parameters.Add(DbConst.Param.ParamGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParamGUID];
                cmd.Parameters.Add(DbConst.Param.Date, SqlDbType.DateTime).Value = (DateTime)r[DbConst.Fields.FldDate];
                cmd.Parameters.Add(DbConst.Param.Value, SqlDbType.Float).Value = Convert.ToDouble(r[DbConst.Fields.FldValue]);
                cmd.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldMonthGUID];
                cmd.Parameters.Add(DbConst.Param.Notes, SqlDbType.VarChar).Value = r[DbConst.Fields.FldNotes];
                // AddWithValue infers int from the boxed value, so a NULL Number is stored as 0
                // rather than NULL.
                cmd.Parameters.AddWithValue(DbConst.Param.Number, (r.IsNull(DbConst.Fields.FldNumber) ? 0 : (int)r[DbConst.Fields.FldNumber]));
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Err)
                {
                    String ee = Err.Message;
                    throw Err;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand("", (OracleConnection)cn, (OracleTransaction)trans);

                // The Oracle INSERT is assembled as text. The record GUID and employee GUID come
                // from GetOracleString, and the parameter and month columns come from ToString(),
                // which gives an empty string for a DBNull. The date is the output of
                // DateTime.ToString(), and only the value is bound, as :ParamValue.
                cmd.CommandText = "INSERT INTO EmpCustomParam (GUID,EmpGUID,ParamGUID,Sys_Date,Value,MonthGUID,Notes)"
                    + "VALUES('";
                cmd.CommandText += BaseClass.GetOracleString((Guid)r[DbConst.Fields.FldGUID]) + "','" +
                    BaseClass.GetOracleString(g) + "','" +
                     r[DbConst.Fields.FldParamGUID]?.ToString() + "',";
                cmd.CommandText += (((DateTime)r[DbConst.Fields.FldDate]).ToString()) + ",:ParamValue,'" +
                                   r[DbConst.Fields.FldMonthGUID]?.ToString() + "','')";
                cmd.Parameters.AddWithValue("ParamValue", r[DbConst.Fields.FldValue]);
                cmd.CommandType = System.Data.CommandType.Text;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Err)
                {
                    String ee = Err.Message;
                    throw Err;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Writes one work-state row for employee g inside the caller's transaction. Both branches
        /// call prcEmpWorkState_UpdateInsert. SQL Server receives the row values as they are,
        /// including Notes. Oracle receives the GUIDs as RAW bytes and InService as a number, and
        /// gets no notes.
        /// </summary>
        public void UpdateInsertEmpWorkState(DataRow r,
                                                System.Data.Common.DbConnection cn,
                                                System.Data.Common.DbTransaction trans,
                                                Guid g)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {

                System.Data.SqlClient.SqlCommand cmd = new SqlCommand(
                                                            "prcEmpWorkState_UpdateInsert", (SqlConnection)cn, (SqlTransaction)trans);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r["GUID"];
                cmd.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier).Value = g;
                cmd.Parameters.Add(DbConst.Param.WorkStateGUID, SqlDbType.UniqueIdentifier).Value = r["WorkStateGUID"];
                cmd.Parameters.Add(DbConst.Param.Date, SqlDbType.DateTime).Value = r["Date"];
                cmd.Parameters.Add(DbConst.Param.InService, SqlDbType.Bit).Value = r["InService"];
                cmd.Parameters.Add(DbConst.Param.Notes, SqlDbType.VarChar).Value = r["Notes"];
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Err)
                {
                    String ee = Err.Message;
                    throw Err;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand("prcEmpWorkState_UpdateInsert", (OracleConnection)cn, (OracleTransaction)trans);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("GUIDParam", OracleType.Raw).Value = ((Guid)r["GUID"]).ToByteArray();
                cmd.Parameters.Add("EmpGUIDParam", OracleType.Raw).Value = g.ToByteArray();
                cmd.Parameters.Add("WorkStateGUIDParam", OracleType.Raw).Value = ((Guid)r["WorkStateGUID"]).ToByteArray();
                cmd.Parameters.Add("DateParam", OracleType.DateTime).Value = r["Date"];
                cmd.Parameters.Add("InServiceParam", OracleType.Number).Value = r["InService"];
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Err)
                {
                    String ee = Err.Message;
                    throw Err;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Writes the Employee row through the update-insert procedure using SQL Server types: cn
        /// and trans are cast to SqlConnection and SqlTransaction. It returns the row's own GUID,
        /// which the caller then uses as the key of every child table. On failure the exception is
        /// rethrown, so Guid.Empty does not reach the caller.
        /// </summary>
        public Guid UpdateInsertEmployeeCard(DataRow r,
                                            System.Data.Common.DbConnection cn,
                                            System.Data.Common.DbTransaction trans)
        {

            Guid g;
            System.Data.SqlClient.SqlCommand cmd = new SqlCommand(
                                                        DbConst.StoredProcedure.prcEmployee_UpdateInsert, (SqlConnection)cn, (SqlTransaction)trans);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[FieldNames.GUID];
            cmd.Parameters.Add(DbConst.Param.DepartmentGUID, SqlDbType.UniqueIdentifier).Value = r[FieldNames.DepartmentGUID];
            cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[FieldNames.Number];
            cmd.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = r[FieldNames.Type];
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[FieldNames.Name];
            cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[FieldNames.LatinName];

            cmd.Parameters.Add(DbConst.Param.CardNum, SqlDbType.VarChar).Value = r[FieldNames.CardNum];
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[FieldNames.Code];
            cmd.Parameters.Add(DbConst.Param.CalcTemplateGUID, SqlDbType.UniqueIdentifier).Value = r[FieldNames.CalcTemplateGUID];
            // CalcTemplate2GUID is optional: Guid.Empty is sent when the row's table lacks the
            // column or the value is NULL, so rows from tables without that column can still be
            // saved.
            cmd.Parameters.Add(DbConst.Param.CalcTemplate2GUID, SqlDbType.UniqueIdentifier).Value = (r.Table.Columns.Contains(FieldNames.CalcTemplate2GUID) && !r.IsNull(FieldNames.CalcTemplate2GUID) ? (Guid)r[FieldNames.CalcTemplate2GUID] : Guid.Empty);
            // The row must have an RFID column, because the DataRow indexer throws
            // ArgumentException for a column name its table does not contain.
            cmd.Parameters.Add("@RFID", SqlDbType.VarChar).Value = r["RFID"];
            
            
            try
            {
                cmd.ExecuteNonQuery();
                g = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception Err)
            {
                String ee = Err.Message;
                g = Guid.Empty;
                throw Err;
            }
            finally
            {
                cmd.Dispose();
            }
            return g;
        }
        /// <summary>
        /// Returns employee rows on SQL Server, each with an extra LenCode column holding the
        /// length of Code. With showOldEmployee false the list is cut to the employees
        /// prc_GetOnEmps returns for the current moment, passed as both ends of its range. With
        /// true every Employee row is a candidate. In both cases a user whose m_AllRec is false
        /// sees only employees whose Security.BrowseFlag shares at least one bit with the user's
        /// flag.
        /// </summary>
        public static DataTable GetAllEmpForTree(bool showOldEmployee)
        {
            String cmdString = "";
            if (!showOldEmployee)
            {
                // The commented-out declare lines are SQL comments, and @UserFlag and @IsAdmin
                // come from the command parameters. The procedure's result is captured into the
                // table variable @OnE so it can be joined. select * then returns the @OnE columns,
                // and for non-admins the Security columns, beside those of Employee.
                cmdString = @"
--declare @UserFlag bigint
--declare @IsAdmin bit
--set @UserFlag = 0xFFFF
--Set @IsAdmin = 1
declare @D datetime
set @D = getdate()
declare @OnE Table(Guid uniqueidentifier, HDate datetime)
insert into @OnE exec prc_GetOnEmps @UserFlag, @IsAdmin, @D, @D, 0

if (@IsAdmin = 1)
    select *,Len(Code) as LenCode from Employee as e 
    inner join @OnE as one on one.Guid = e.GUID
else
    select *,Len(Code) as LenCode from Employee as e 
    inner join @OnE as one on one.Guid = e.GUID
    INNER JOIN Security AS s ON s.GUID = e.GUID AND s.BrowseFlag & @UserFlag <> 0
";
            }
            else
            {
                // Example of the bit test: BrowseFlag 6 (binary 110) AND user flag 2 (010) gives
                // 2, so the row shows; BrowseFlag 4 (100) AND flag 2 gives 0, and the row is
                // dropped.
                cmdString = @"
if (@IsAdmin = 1)
    select e.*, Len(Code) as LenCode
    from Employee as e
else
    select e.*, Len(Code) as LenCode
    from Employee as e
    INNER JOIN Security AS s ON s.GUID = e.GUID AND s.BrowseFlag & @UserFlag <> 0
";
            }
            DataTable t = new DataTable();
            SqlCommand cmd = new SqlCommand(cmdString, (SqlConnection)GetConnection());
            // Both parameters are added in every case, because each of the two query texts refers
            // to both.
            cmd.Parameters.AddWithValue("@UserFlag", BaseClass.GetCurrentUserInfo().m_Flag);
            cmd.Parameters.AddWithValue("@IsAdmin", BaseClass.GetCurrentUserInfo().m_AllRec);
            try
            {
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(t);
                return t;
            }
            catch (Exception ex)
            {
                String ee = ex.Message;
                throw ex;
            }
        }
        /// <summary>
        /// Returns the employees that have an EmpMonthWork row for MonthGUID, on SQL Server. The
        /// query text is built in pieces: the base select, an optional Security join, then an
        /// optional ORDER BY picked by sortType. A user with m_AllRec true gets no Security join.
        /// </summary>
        public static DataTable Month_GetAllEmp(Guid MonthGUID, WorkingHierarchyData.SortType sortType)
        {
            String cmdString = "";
            cmdString = @"
--declare @MonthGUID	uniqueidentifier
--set @MonthGUID = 'F9D498FF-E589-4D54-BAF2-F36D561A1BF0'
--declare @UserFlag bigint
--declare @IsAdmin bit
--set @UserFlag = 0xFFFF
--Set @IsAdmin = 1


                
    select e.*
    from Employee as e
	INNER JOIN EmpMonthWork as emw on emw.EmployeeGUID = e.GUID AND MonthGUID = @MonthGUID
";

            // The Security join is added as text before any ORDER BY, so this block must stay
            // ahead of the sort switch.
            if (!BaseClass.GetCurrentUserInfo().m_AllRec)
            {
                cmdString += @"
    INNER JOIN Security AS s ON s.GUID = e.GUID AND s.BrowseFlag & @UserFlag <> 0
";
            }
            switch ((int)sortType)
            {
                // Sorting by length first puts numeric-looking codes in value order. Codes "9",
                // "10", "2" sort as "2", "9", "10" because length 1 comes before length 2, where a
                // plain string sort would give "10", "2", "9".
                case (int)WorkingHierarchyData.SortType.ByCode:
                    cmdString += @"
ORDER BY
	LEN(e.Code) ASC, e.Code ASC
";
                    break;
                case (int)WorkingHierarchyData.SortType.ByCardNum:
                    cmdString += @"
ORDER BY
    LEN(e.CardNum) ASC, e.CardNum ASC
";
                    break;
                // ByDepartment adds one more join before its ORDER BY so it can sort by department
                // name, then by code length and code. A SortType value not listed here adds no
                // ORDER BY at all.
                case (int)WorkingHierarchyData.SortType.ByDepartment:
                    cmdString += @"
INNER JOIN DepartmentHierarchy AS d ON e.DepartmentGUID = d.GUID
ORDER BY
    d.Name ASC, LEN(e.Code) ASC, e.Code ASC
";
                    break;
            }

            DataTable t = new DataTable();
            SqlCommand cmd = new SqlCommand(cmdString, (SqlConnection)GetConnection());
            cmd.Parameters.AddWithValue("@UserFlag", BaseClass.GetCurrentUserInfo().m_Flag);
            cmd.Parameters.AddWithValue("@MonthGUID", MonthGUID);
            try
            {
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(t);
                return t;
            }
            catch (Exception ex)
            {
                String ee = ex.Message;
                throw ex;
            }
        }
        /// <summary>
        /// Same as the month-only overload, but limited to one department by a WHERE clause. Here
        /// ByCode and ByCardNum sort by length then value, and ByName sorts by Name. ByDepartment
        /// matches no case in this switch, so it returns the rows without an ORDER BY.
        /// </summary>
        public static DataTable Month_GetAllEmp(Guid MonthGUID, Guid DeptGUID, WorkingHierarchyData.SortType sortType)
        {
            String cmdString = "";
            cmdString = @"
--declare @MonthGUID	uniqueidentifier
--set @MonthGUID = 'F9D498FF-E589-4D54-BAF2-F36D561A1BF0'
--declare @UserFlag bigint
--declare @IsAdmin bit
--set @UserFlag = 0xFFFF
--Set @IsAdmin = 1


                
    select e.*
    from Employee as e
	INNER JOIN EmpMonthWork as emw on emw.EmployeeGUID = e.GUID AND MonthGUID = @MonthGUID
";
			if (!BaseClass.GetCurrentUserInfo().m_AllRec)
			{
				cmdString += @"
    INNER JOIN Security AS s ON s.GUID = e.GUID AND s.BrowseFlag & @UserFlag <> 0
";
			}
			// The WHERE must follow the optional Security join, since SQL needs every JOIN before
			// WHERE, and the ORDER BY pieces come after it.
			cmdString += @"
where e.DepartmentGUID = @DeptGUID
";
			switch ((int)sortType)
			{
                case (int)WorkingHierarchyData.SortType.ByCode:
                    cmdString += @"
ORDER BY
	LEN(e.Code) ASC, e.Code ASC
";
					break;
				case (int)WorkingHierarchyData.SortType.ByCardNum:
					cmdString += @"
ORDER BY
    LEN(e.CardNum) ASC, e.CardNum ASC
";
					break;
				case (int)WorkingHierarchyData.SortType.ByName:
					cmdString += @"
ORDER BY
    e.Name
";
					break;
			}

            DataTable t = new DataTable();
            SqlCommand cmd = new SqlCommand(cmdString, (SqlConnection)GetConnection());
            cmd.Parameters.AddWithValue("@UserFlag", BaseClass.GetCurrentUserInfo().m_Flag);
            cmd.Parameters.AddWithValue("@MonthGUID", MonthGUID);
            cmd.Parameters.AddWithValue("@DeptGUID", DeptGUID);
            try
            {
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(t);
                return t;
            }
            catch (Exception ex)
            {
                String ee = ex.Message;
                throw ex;
            }
        }
        /// <summary>
        /// Saves the employee's EmpExt1 row (currency, bank, job, degree, account, cost centre,
        /// supervisor and three text fields) inside the caller's SQL Server transaction, keyed by
        /// the EmpGUID argument. The return value is read afterwards from the row's own EmpGUID
        /// column, not from the argument, so the row needs that column set. Failures are rethrown.
        /// </summary>
        public Guid UpdateInsertEmpExt1Card(DataRow r,
                                            System.Data.Common.DbConnection cn, Guid EmpGUID,
                                            System.Data.Common.DbTransaction trans)
        {

            Guid g;
            System.Data.SqlClient.SqlCommand cmd = new SqlCommand(
                                                        DbConst.StoredProcedure.prcEmpExt1_UpdateInsert, (SqlConnection)cn, (SqlTransaction)trans);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[FieldNames.GUID];
            cmd.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier).Value = EmpGUID;
            cmd.Parameters.Add("@CurrencyGUID", SqlDbType.UniqueIdentifier).Value = r["CurrencyGUID"];


            cmd.Parameters.Add("@BankGUID", SqlDbType.UniqueIdentifier).Value = r["BankGUID"];
            cmd.Parameters.Add("@jobGUID", SqlDbType.UniqueIdentifier).Value = r["jobGUID"];
            cmd.Parameters.Add("@DegreeGUID", SqlDbType.UniqueIdentifier).Value = r["DegreeGUID"];
            cmd.Parameters.Add("@AccountGUID", SqlDbType.UniqueIdentifier).Value = r["AccountGUID"];
            cmd.Parameters.Add("@CostCenterGUID", SqlDbType.UniqueIdentifier).Value = r["CostCenterGUID"];


            // These four use SqlParameter(name, value), so each SQL type is inferred from the
            // value, and a DBNull value is sent as NULL.
            cmd.Parameters.Add(new SqlParameter("@SupervisorGUID", r["SupervisorGUID"]));
            cmd.Parameters.Add(new SqlParameter("@Classification", (r["Classification"])));
            cmd.Parameters.Add(new SqlParameter("@Section", (r["Section"])));
            cmd.Parameters.Add(new SqlParameter("@Location", (r["Location"])));
            try
            {
                cmd.ExecuteNonQuery();
                g = (Guid)r["EmpGUID"];
            }
            catch (Exception Err)
            {
                String ee = Err.Message;
                g = Guid.Empty;
                throw Err;
            }
            finally
            {
                cmd.Dispose();
            }
            return g;
        }
        /// <summary>
        /// Writes a group's member rows, and is called after the old list has been deleted. Each
        /// written row is stamped in place with a new GUID, the group GUID g as ParentGUID and a
        /// running Number, so the caller's DataTable ends up holding the saved values. On SQL
        /// Server, rows with a NULL or empty EmployeeGUID are skipped and use up no number: rows A,
        /// blank, B get Numbers 0 and 1. The Oracle branch writes every row.
        /// </summary>
        public void UpdateInsertEmpDetail(DataTable t, Guid g,
                                        System.Data.Common.DbConnection cn,
                                        System.Data.Common.DbTransaction trans)
        {
            if (m_DataType == DataBaseType.SQLServer)// sql
            {
                int i = 0;
                foreach (DataRow r in t.Rows)
                {
                    if (!r.IsNull("EmployeeGUID") && (Guid)r["EmployeeGUID"] != Guid.Empty)
                    {
                        r["GUID"] = Guid.NewGuid();
                        r["ParentGUID"] = g;
                        r["Number"] = i++;
                        // UpdateInsertEmpCollectionRec reports a failed command by returning
                        // Guid.Empty rather than throwing, and the result is not checked here, so
                        // the loop goes on to the next member.
                        UpdateInsertEmpCollectionRec(r, cn, trans);
                    }
                }
            }
            else // Oracle
            {
                int i = 0;
                foreach (DataRow r in t.Rows)
                {
                    r["GUID"] = Guid.NewGuid();
                    r["ParentGUID"] = g;
                    r["Number"] = i++;
                    UpdateInsertEmpCollectionRec(r, cn, trans);
                }
            }
        }
        /// <summary>
        /// Saves a DataSet shaped like GetEmployeeCard's output in one transaction and returns the
        /// employee GUID. Table 0 row 0 is written first because its GUID keys every later write.
        /// For Type 0 the attendance, work-state and custom-parameter tables are each deleted and
        /// reinserted. For any other Type the old member list is deleted and the collection table's
        /// rows are inserted afresh. An exception rolls back the work done under trans and is
        /// rethrown.
        /// </summary>
        public Guid UpdateInsertEmployee(DataSet ds)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection cn = GetConnection() as SqlConnection;
                // The transaction is given a name, and the Rollback in the catch uses that same
                // name. Under ReadCommitted, reads inside this save see only committed data.
                SqlTransaction trans = cn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertEmployee);
                Guid g = Guid.Empty;
                try
                {
                    g = UpdateInsertEmployeeCard(ds.Tables[0].Rows[0], cn, trans);
                    // ds.Tables["EmpExt1"] and ds.Tables["EmpInfo"] must exist even when empty.
                    // The name lookup returns null for a missing table, and .Rows would then
                    // throw; a table with no rows is simply skipped.
                    if (ds.Tables["EmpExt1"].Rows.Count > 0)
                        UpdateInsertEmpExt1Card(ds.Tables["EmpExt1"].Rows[0], cn, g, trans);

                    if (ds.Tables["EmpInfo"].Rows.Count > 0)
                         UpdateEmpInfo(ds.Tables["EmpInfo"].Rows[0], cn, g, trans);

                    // Type must be non-null and stored as Int32, or the (int) unbox throws and the
                    // whole save rolls back.
                    if ((int)ds.Tables[0].Rows[0][FieldNames.Type] == 0)
                    {
                        UpdateInsertEmpAttendanceSys(ds.Tables[DbConst.Tables.EmpAttendanceSys], cn, trans, g);
                        UpdateInsertEmpWorkState(ds.Tables[DbConst.Tables.EmpWorkState], cn, trans, g);
                        UpdateInsertEmpCustomParam(ds.Tables[DbConst.Tables.EmpCustomParam], cn, trans, g);
                    }
                    else
                    {
                        // DeleteListOfEmployee reports failure through its bool result rather than
                        // an exception. The result is not checked, so the insert of the new list
                        // follows either way.
                        DeleteListOfEmployee(g,cn,trans);
                        UpdateInsertEmpDetail(ds.Tables[DbConst.Tables.EmpCollection],
                                                                g, cn, trans);
                    }
                    trans.Commit();
                }
                catch (Exception ee)
                {
                    String er = ee.Message;
                    trans.Rollback(DbConst.Trans.UpdateInsertEmployee);
                    g = Guid.Empty;
                    throw ee;
                }
                finally
                {
                    trans.Dispose();
                }
                return g;
            }
            else
            {
                // The Oracle path does the same save without the EmpExt1, EmpInfo and
                // custom-parameter steps. It takes the member list from ds.Tables[1] by position
                // rather than by name.
                OracleConnection cn = GetConnection() as OracleConnection;
                OracleTransaction trans = cn.BeginTransaction();
                Guid g = Guid.Empty;
                try
                {
                    g = UpdateInsertEmployeeCard(ds.Tables[0].Rows[0], cn, trans);
                    if ((int)ds.Tables[0].Rows[0][FieldNames.Type] == 0)
                    {
                        UpdateInsertEmpAttendanceSys(ds.Tables[DbConst.Tables.EmpAttendanceSys], cn, trans, g);
                        UpdateInsertEmpWorkState(ds.Tables[DbConst.Tables.EmpWorkState], cn, trans, g);
                    }
                    else
                    {
                        DeleteListOfEmployee(g, cn, trans);
                        UpdateInsertEmpDetail(ds.Tables[1], g, cn, trans);
                    }
                    trans.Commit();
                }
                catch (Exception ee)
                {
                    String er = ee.Message;
                    trans.Rollback();
                    g = Guid.Empty;
                    throw ee;
                }
                finally
                {
                    trans.Dispose();
                }
                return g;
            }
        }
        /// <summary>
        /// Deletes and reinserts all attendance-system rows of employee g. DbTools.DeleteEmpTable
        /// clears the table named like t for that employee inside the transaction, and then each
        /// row with both a date and an attendance system is inserted. DBNull.ToString() is an empty
        /// string, so the != "" tests skip rows where either column is NULL, and such rows are gone
        /// after the save.
        /// </summary>
        private void UpdateInsertEmpAttendanceSys(DataTable t,
                                                            System.Data.Common.DbConnection cn,
                                                            System.Data.Common.DbTransaction trans,
                                                            Guid g)
        {
            DbTools.DeleteEmpTable(t.TableName, g, trans);
            foreach (DataRow r in t.Rows)
            {
                if (r[DbConst.Fields.FldDate].ToString() != "" &&
                    r[DbConst.Fields.FldAttendanceSysGUID].ToString() != "")
                {
                    UpdateInsertEmpAttendanceSys(r, cn, trans, g);
                }
            }
        }
        /// <summary>
        /// Deletes and reinserts the employee's custom parameters, with a delete that depends on
        /// the user. With m_Admin set, every row of the employee is cleared. Otherwise only rows
        /// for parameters the user holds a SecFunc browse entry on are cleared, so values of other
        /// parameters stay in the database.
        /// </summary>
        private void UpdateInsertEmpCustomParam(DataTable t,
                                                System.Data.Common.DbConnection cn,
                                                System.Data.Common.DbTransaction trans,
                                                Guid g)
        {
            if (BaseClass.GetCurrentUserInfo().m_Admin)
                DbTools.DeleteEmpTable(t.TableName, g, trans);
            else
                DeleteEmpCustParamThatHavePermisionOfEmp(cn, trans, g);

            // Rows with a date and a parameter are inserted as they are. A row with no date is
            // stamped with DateTime.Now in place, which changes the caller's table, and is then
            // inserted if it has a parameter. A row without a parameter is not inserted either
            // way. The two tests exclude each other on the date, so no row is inserted twice.
            foreach (DataRow r in t.Rows)
            {
                if (r[DbConst.Fields.FldDate].ToString() != "" &&
                    r[DbConst.Fields.FldParamGUID].ToString() != "")
                {
                    UpdateInsertEmpCustomParam(r, cn, trans, g);
                }
                if (r[DbConst.Fields.FldDate].ToString() == "")
                {
                    r[DbConst.Fields.FldDate] = DateTime.Now;
                    if (r[DbConst.Fields.FldParamGUID].ToString() != "")
                    {
                        UpdateInsertEmpCustomParam(r, cn, trans, g);
                    }
                }
            }
        }
        /// <summary>
        /// Deletes the employee's EmpCustomParam rows whose ParamGUID has a SecFunc entry for the
        /// current user (m_Guid) with a non-zero BrowseFlag. It runs on GetConnection() rather than
        /// cn, with the caller's transaction attached. SqlCommand rejects a transaction begun on
        /// another connection, so this works only while GetConnection returns the connection the
        /// transaction was started on. It returns true whenever the delete completes.
        /// </summary>
        private bool DeleteEmpCustParamThatHavePermisionOfEmp(
                                System.Data.Common.DbConnection cn,
                                System.Data.Common.DbTransaction trans,
                                Guid empGUID)
        {
            String cmdString = "";
            cmdString = @"
delete ecp
from 
    EmpCustomParam as ecp 
	inner join SecFunc as sf on ecp.ParamGUID = sf.GUID and UserGUID = @UserGUID and sf.BrowseFlag <> 0
where
EmpGUID = @EmpGUID
";
            SqlCommand cmd = new SqlCommand(cmdString, (SqlConnection)GetConnection());
            cmd.Transaction = (SqlTransaction)trans;
            try
            {
                cmd.Parameters.AddWithValue("@UserGUID", BaseClass.GetCurrentUserInfo().m_Guid);
                cmd.Parameters.AddWithValue("@EmpGUID", empGUID);
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }
        /// <summary>
        /// Deletes and reinserts all work-state rows of employee g, just as for attendance systems:
        /// every existing row for the employee is deleted, then the rows that have both a date and
        /// a work state are inserted.
        /// </summary>
        private void UpdateInsertEmpWorkState(DataTable t,
                                                System.Data.Common.DbConnection cn,
                                                System.Data.Common.DbTransaction trans,
                                                Guid g)
        {
            DbTools.DeleteEmpTable(t.TableName, g, trans);
            foreach (DataRow r in t.Rows)
            {
                if (r[DbConst.Fields.FldDate].ToString() != "" &&
                    r[DbConst.Fields.FldWorkStateGUID].ToString() != "")
                {
                    UpdateInsertEmpWorkState(r, cn, trans, g);
                }
            }
        }
        /// <summary>
        /// Returns the attendance systems that apply to an employee in a month. SQL Server answers
        /// with one procedure call, filled into a DataSet table named EmpAttendanceSys. The Oracle
        /// branch reads the procedure's cursor for each assignment's GUID and date range, then runs
        /// a second query per row against AttendanceSys to copy that system's settings into the
        /// same row. If that query finds nothing the settings stay NULL, and if it finds several
        /// the last one wins.
        /// </summary>
        public DataTable GetEmployeeAttSysOfMonth(Guid EmployeeGUID, Guid MonthGUID)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployee_GetAttSysListOfMonth, (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                da.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID,
                                                        SqlDbType.UniqueIdentifier).Value = EmployeeGUID;
                da.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID,
                                                            SqlDbType.UniqueIdentifier).Value = MonthGUID;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds, DbConst.Tables.EmpAttendanceSys);
                }
                catch (Exception ee)
                {
                    String er = ee.Message;
                    throw ee;
                }
                return ds.Tables[DbConst.Tables.EmpAttendanceSys];
            }
            else
            {
                DataTable t = new DataTable(DbConst.Tables.EmpAttendanceSys);
                DataColumn dc = new DataColumn("AttendanceSysGUID", Type.GetType("System.Guid"));
                t.Columns.Add(dc);
                dc = new DataColumn("FromDate", Type.GetType("System.DateTime"));
                t.Columns.Add(dc);
                dc = new DataColumn("ToDate", Type.GetType("System.DateTime"));
                t.Columns.Add(dc);

                dc = new DataColumn("ContinueToOut", Type.GetType("System.Int32"));
                t.Columns.Add(dc);
                dc = new DataColumn("MinBetweenInOut", Type.GetType("System.Int32"));
                t.Columns.Add(dc);
                dc = new DataColumn("DayStart", Type.GetType("System.DateTime"));
                t.Columns.Add(dc);
                dc = new DataColumn("Weekly", Type.GetType("System.Int32"));
                t.Columns.Add(dc);
                dc = new DataColumn("DayCount", Type.GetType("System.Int32"));
                t.Columns.Add(dc);


                OracleCommand cmd = new OracleCommand("prcEmp_GetAttSysListOfMonth", (OracleConnection)GetConnection());
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("EmployeeGUIDP", OracleType.Raw).Value = EmployeeGUID.ToByteArray();
                cmd.Parameters.Add("MonthGUIDP", OracleType.Raw).Value = MonthGUID.ToByteArray();
                OracleParameter op = cmd.Parameters.Add("Result", OracleType.Cursor);
                op.Direction = ParameterDirection.Output;

                DataSet ds = new DataSet();
                // cmd1 is reused for every row; only its CommandText changes, with the GUID
                // written into the text in the form GetOracleString returns.
                OracleCommand cmd1 = new OracleCommand("", (OracleConnection)GetConnection());
                try
                {
                    OracleDataReader odr = cmd.ExecuteReader();
                    while (odr.Read())
                    {
                        DataRow r = t.NewRow();
                        Guid g = new Guid((byte[])odr["AttendanceSysGUID"]);
                        r["AttendanceSysGUID"] = g;
                        r["FromDate"] = odr["FromDate"];
                        r["ToDate"] = odr["ToDate"];
                        cmd1.CommandText = "select * from AttendanceSys where Guid='" + BaseClass.GetOracleString(g) + "'";
                        OracleDataReader odr1 = cmd1.ExecuteReader();
                        while (odr1.Read())
                        {
                            r["ContinueToOut"] = odr1["ContinueToOut"];
                            r["MinBetweenInOut"] = odr1["MinBetweenInOut"];
                            r["DayStart"] = odr1["DayStart"];
                            r["Weekly"] = odr1["Weekly"];
                            r["DayCount"] = odr1["DayCount"];
                        }
                        t.Rows.Add(r);
                    }
                }
                catch (Exception ee)
                {
                    String er = ee.Message;
                    throw ee;
                }

                // After the rows are read, the tables t1 and res are dropped and then created
                // again, drop first. Oracle's DROP TABLE fails when the table does not exist, so
                // both must already be there when this runs.
                DropTemperoryTable();
                CreateTemperoryTable();
                // The result table is placed in a new DataSet before it is returned, just as the
                // SQL Server table belongs to one. A caller that wants to add it to another
                // DataSet must Copy() it.
                ds.Tables.Add(t);
                return ds.Tables[DbConst.Tables.EmpAttendanceSys];
            }
        }
        /// <summary>
        /// Calls the same procedure as GetEmployeeAttSysOfMonth but passes Guid.Empty as the month
        /// and an explicit StartDate/EndDate range. The Oracle branch returns null rather than a
        /// table, so callers on Oracle must handle null.
        /// </summary>
        public static DataTable GetEmployeeAttSysOfPeriod(Guid EmployeeGUID,
                                                                DateTime fromDate,
                                                                DateTime toDate)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployee_GetAttSysListOfMonth, (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                da.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID,
                                                        SqlDbType.UniqueIdentifier).Value = EmployeeGUID;
                da.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID,
                                                            SqlDbType.UniqueIdentifier).Value = System.Guid.Empty;
                da.SelectCommand.Parameters.Add("StartDate", SqlDbType.DateTime).Value = fromDate;
                da.SelectCommand.Parameters.Add("EndDate", SqlDbType.DateTime).Value = toDate;
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds, DbConst.Tables.EmpAttendanceSys);
                }
                catch (Exception ee)
                {
                    String er = ee.Message;
                    throw ee;
                }
                return ds.Tables[DbConst.Tables.EmpAttendanceSys];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Creates the tables t1 and res, each with a RAW(32) GUID column; GetEmployeeAttSysOfMonth
        /// calls this right after DropTemperoryTable.
        /// </summary>
        private void CreateTemperoryTable()
        {
            OracleCommand cmd = new OracleCommand("", (OracleConnection)GetConnection());
            cmd.CommandText = "create table t1(TGUID Raw(32), TDate date)";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "create table res(GUID Raw(32), FromDate date,ToDate date)";
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Drops t1 and then res. Each statement throws if its table is missing, and a failure on
        /// t1 stops before res is dropped.
        /// </summary>
        private void DropTemperoryTable()
        {
            OracleCommand cmd = new OracleCommand("", (OracleConnection)GetConnection());
            cmd.CommandText = "Drop table t1";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "DRop table res";
            cmd.ExecuteNonQuery();
        }
        //-----Employee Collection-----------------
        public DataRow EmpCollectionGetRec(Guid g)
        {
            // Returns the first EmpCollection row with GUID g, or null when DbTools.GetRec gives
            // no DataSet or an empty first table.
            DataSet ds = DbTools.GetRec(DbConst.Tables.EmpCollection, g);
            if (ds != null && ds.Tables[0].Rows.Count > 0)
                return ds.Tables[0].Rows[0];
            return null;
        }
        /// <summary>
        /// Writes one group-member row inside the caller's transaction and returns its GUID. A
        /// failing command is caught and reported as Guid.Empty rather than thrown, so the caller's
        /// transaction carries on, and the caller must test the result to notice. The Oracle branch
        /// passes the row values directly to the RAW parameters.
        /// </summary>
        public Guid UpdateInsertEmpCollectionRec(DataRow r,
                                                    System.Data.Common.DbConnection cn,
                                                    System.Data.Common.DbTransaction trans)
        {
            Guid g;
            if (m_DataType == DataBaseType.SQLServer) // Sql Server
            {
                System.Data.SqlClient.SqlCommand
                    cmd = new SqlCommand(DbConst.StoredProcedure.prcEmpCollection_UpdateInsert, (SqlConnection)cn, (SqlTransaction)trans);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[EmpCollectionFieldNames.GUID];
                cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[EmpCollectionFieldNames.Number];
                cmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[EmpCollectionFieldNames.ParentGUID];
                cmd.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = r[EmpCollectionFieldNames.EmployeeGUID];
                try
                {
                    cmd.ExecuteNonQuery();
                    g = (Guid)r[DbConst.Fields.FldGUID];
                    return g;
                }
                catch (Exception Err)
                {
                    String ee = Err.Message;
                    g = Guid.Empty;

                }
            }
            else // Oracle Server
            {
                OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcEmpCollection_UpdateInsert, (OracleConnection)cn, (OracleTransaction)trans);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("GD", OracleType.Raw).Value = r[EmpCollectionFieldNames.GUID];
                cmd.Parameters.Add("N", OracleType.Int32).Value = r[EmpCollectionFieldNames.Number];
                cmd.Parameters.Add("ParentGD", OracleType.Raw).Value = r[EmpCollectionFieldNames.ParentGUID];
                cmd.Parameters.Add("EmployeeGD", OracleType.Raw).Value = r[EmpCollectionFieldNames.EmployeeGUID];
                try
                {
                    cmd.ExecuteNonQuery();
                    return (Guid)r[DbConst.Fields.FldGUID];
                }
                catch (Exception Err)
                {
                    String ee = Err.Message;
                    g = Guid.Empty;
                }
            }
            return g;
        }
        /// <summary>
        /// Deletes one member row by its own GUID; returns true on success and passes any exception
        /// on to the caller.
        /// </summary>
        public bool DeleteEmpCollectionRec(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.EmpCollection, g);
            }
            catch (Exception Err)
            {
                throw Err;
            }
            return true;
        }
        /// <summary>
        /// Deletes every member row of group g through the procedure, inside the caller's
        /// transaction. Errors are caught and turned into false, so the transaction is not
        /// interrupted. true means the procedure ran, not that any rows existed.
        /// </summary>
        public bool DeleteListOfEmployee(Guid g,System.Data.Common.DbConnection cn,
                                                    System.Data.Common.DbTransaction trans)
        {
            
            if (m_DataType == DataBaseType.SQLServer) // Sql Server
            {
                System.Data.SqlClient.SqlCommand
                    cmd = new SqlCommand(DbConst.StoredProcedure.prcEmpCollection_DelListOfEmployee, (SqlConnection)cn, (SqlTransaction)trans);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = g;
                bool result = false;
                try
                {
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception Err)
                {
                    String ee = Err.Message;
                    result = false;
                }
                return result;
            }
            else // Oracle
            {
                OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcEmpCollection_DelListOfEmployee,
                                                        (OracleConnection)cn, (OracleTransaction)trans);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add("GD", OracleType.Raw).Value = g.ToByteArray();
                bool result = false;
                try
                {
                    cmd.ExecuteNonQuery();
                    result = true;
                }
                catch (Exception Err)
                {
                    String ee = Err.Message;
                    result = false;
                }
                return result;
            }
        }
        //-------------List of Employee for Employee Groups ------- 

        public static DataTable GetListOfEmployee(Guid g)
        {
            // Returns the members of group g with each member's Name and LatinName; the Oracle
            // query orders them by Num. The SQL Server table belongs to the local DataSet, which
            // is why GetEmployeeCard copies it before adding it to its own DataSet.
            if (m_DataType == DataBaseType.SQLServer)// Sql Server
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmpCollection_GetListOfEmployee,
                                                    (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                da.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = g;
                DataSet ds = new DataSet();
                da.Fill(ds, DbConst.Tables.EmpCollection);
                return ds.Tables[DbConst.Tables.EmpCollection];
            }
            else// Oracle Server
            {
                OracleCommand cmd = new OracleCommand("", (OracleConnection)GetConnection());
                cmd.CommandText = "SELECT ec.*, e.Name, e.LatinName FROM 	EmpCollection  ec,Employee   e  where";
                cmd.CommandText += " e.GUID = ec.EmployeeGUID and ParentGUID ='" +
                                   BaseClass.GetOracleString(g) + "'   ORDER BY	ec.Num";
                DataTable t = new DataTable("empcollection");
                // If the query fails, the catch returns the table as it stands. It has no columns
                // when ExecuteReader itself threw, or holds the rows read so far when a later row
                // failed.
                try
                {
                    OracleDataReader dr = cmd.ExecuteReader();
                    t.Columns.Add("Guid", Type.GetType("System.Guid"));
                    t.Columns.Add("Num", Type.GetType("System.Int32"));
                    t.Columns.Add("ParentGUID", Type.GetType("System.Guid"));
                    t.Columns.Add("EmployeeGUID", Type.GetType("System.Guid"));
                    t.Columns.Add("Name");
                    t.Columns.Add("Latinname");
                    while (dr.Read())
                    {
                        DataRow row = t.NewRow();
                        row["Guid"] = new Guid((byte[])dr["GUID"]);
                        row["Num"] = dr["Num"];
                        row["ParentGUID"] = new Guid((byte[])dr["ParentGUID"]);
                        row["EmployeeGUID"] = new Guid((byte[])dr["EmployeeGUID"]);
                        row["Name"] = dr["Name"];
                        row["Latinname"] = dr["Latinname"];
                        t.Rows.Add(row);
                    }
                    return t;
                }
                catch
                {
                    return t;
                }
            }
        }
        //------------------Function to get all the Employee Group ------------ 
        public static DataTable GetEmpGroupsList()
        {
            // Lists the Employee rows whose Type is 1, the EmployeeTypes.EmpCollection value, in a
            // DataSet table named after DbConst.Tables.Employee; SQL Server only.
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand("SELECT * FROM Employee WHERE Type = 1",
                                                (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.Text;
            DataSet ds = new DataSet();
            da.Fill(ds, DbConst.Tables.Employee);
            return ds.Tables[DbConst.Tables.Employee];
        }
        /// <summary>
        /// Returns the attendance-system assignments of employee g. SQL Server uses the
        /// prcEmpAttSys_GetList procedure. Oracle runs a join query ordered by sys_Date and copies
        /// each record into GetEmpAttendancesysTableSchema, moving sys_Date into Date and leaving
        /// LatinName empty. Either way the table is named DbConst.Tables.EmpAttendanceSys, the name
        /// UpdateInsertEmployee looks up when saving.
        /// </summary>
        public static DataTable GetEmpAttendancesys(Guid g)
        {
            DataTable t = new DataTable(DbConst.Tables.EmpAttendanceSys);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = cmd;
                cmd.CommandText = "prcEmpAttSys_GetList";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier).Value = g;
                da.Fill(t);
            }
            else
            {
                t = GetEmpAttendancesysTableSchema();
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();
                cmd.CommandText = "SELECT Attendancesys.Name,EmpAttendanceSys.*  from  Attendancesys ,Employee,EmpAttendanceSys ";
                cmd.CommandText += "WHERE  Employee.GUID = EmpAttendanceSys.EmpGUID AND ";
                cmd.CommandText += "Attendancesys.GUID = EmpAttendanceSys.AttendancesysGUID AND EMPGUID ='" +
                                    BaseClass.GetOracleString(g) + "' ORDER BY sys_Date";
                OracleDataReader odr = cmd.ExecuteReader();
                while (odr.Read())
                {
                    DataRow r = t.NewRow();
                    r["GUID"] = new Guid((byte[])odr["GUID"]);
                    r["Name"] = odr["Name"];
                    r["EmpGUID"] = new Guid((byte[])odr["EmpGUID"]);
                    r["Date"] = odr["sys_Date"];
                    r["AttendanceSysGUID"] = new Guid((byte[])odr["AttendanceSysGUID"]);
                    t.Rows.Add(r);
                }
            }
            return t;
        }
        /// <summary>
        /// Returns the custom parameter values of employee g together with the parameter name and
        /// month name. The SQL Server query keeps values with no month (LEFT JOIN Month) and adds
        /// MonthlyParam from the employee's calculation template. The Oracle query joins month as a
        /// plain condition, so values without a matching month are left out there.
        /// </summary>
        public static DataTable GetEmpCustomParam(Guid g)
        {
            DataTable t = new DataTable(DbConst.Tables.EmpCustomParam);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = cmd;
                // MonthlyParam is Options & 2 when the template has a row for this parameter, and
                // 1 when it has none. Options 6 gives 2 and Options 5 gives 0; a missing
                // AttParamCalcTemplate row gives NULL, which isnull turns into 1.
                cmd.CommandText = "SELECT ap.Name,ap.LatinName, m.Name AS MonthName, cp.*, isnull(ct.Options & 2, 1) as MonthlyParam ";
                cmd.CommandText += "from EmpCustomParam AS cp INNER JOIN AttendanceParam AS ap ON cp.ParamGUID = ap.GUID LEFT JOIN Month AS m ON m.GUID = cp.MonthGUID ";
                cmd.CommandText += "INNER JOIN Employee as e on e.GUID = cp.EmpGUID ";
                cmd.CommandText += "left join AttParamCalcTemplate as ct on ct.CalcTemplateGUID = e.CalcTemplateGUID and ct.AttParamGUID = cp.ParamGUID ";
                // g is written into the text through Guid.ToString(), the 36-character hyphenated
                // form that SQL Server converts to uniqueidentifier.
                cmd.CommandText += "WHERE cp.EmpGUID ='" + g + "' ORDER BY Date";
                da.Fill(t);
            }
            else
            {
                t = GetEmpParamTableSchema();
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();
                cmd.CommandText = "SELECT ap.Name, m.name AS MonthName, cp.* from AttendanceParam  ap,month  m,EmpCustomParam  cp ";
                cmd.CommandText += " where  cp.ParamGUID = ap.GUID  and m.GUID = cp.MonthGUID and cp.EmpGUID ='" +
                                    BaseClass.GetOracleString(g) + "' ORDER BY sys_Date";
                OracleDataReader odr = cmd.ExecuteReader();
                while (odr.Read())
                {
                    DataRow r = t.NewRow();
                    r["GUID"] = new Guid((byte[])odr["GUID"]);
                    r["EmpGUID"] = new Guid((byte[])odr["EmpGUID"]);
                    r["Date"] = odr["sys_Date"];
                    r["apname"] = odr["Name"];
                    r["monthname"] = odr["monthname"];
                    r["value"] = odr["value"];
                    r["MonthGUID"] = new Guid((byte[])odr["MonthGUID"]);
                    r["paramGuid"] = new Guid((byte[])odr["ParamGUID"]);
                    t.Rows.Add(r);
                }
            }
            return t;
        }
        //to get employee data from cardnum 
        public static DataRow GetEmpRecOfEmpCardNum(string cardnum)
        {
            // Finds the Employee row with the given card number and returns the first match, or
            // null. The card number is bound as a parameter, with null turned into an empty
            // string, so a null card searches for CardNum = ''.
            DataTable t = new DataTable(DbConst.Tables.EmpAttendanceSys);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = cmd;
                cmd.CommandText = "SELECT * from  Employee ";
                cmd.CommandText += "WHERE  CardNum = @cardNum";
                cmd.Parameters.AddWithValue("@cardNum", cardnum ?? "");
                da.Fill(t);
            }
            else
            {
                t = GetEmpAttendancesysTableSchema();
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();
                cmd.CommandText = "SELECT * from  Employee ";
                cmd.CommandText += "WHERE  CardNum = :cardNum";
                cmd.Parameters.AddWithValue("cardNum", cardnum ?? "");
                OracleDataReader odr = cmd.ExecuteReader();
                while (odr.Read())
                {
                    DataRow r = t.NewRow();
                    r["GUID"] = new Guid((byte[])odr["GUID"]);
                    r["Name"] = odr["Name"];
                    r["EmpGUID"] = new Guid((byte[])odr["EmpGUID"]);
                    r["Date"] = odr["sys_Date"];
                    r["AttendanceSysGUID"] = new Guid((byte[])odr["AttendanceSysGUID"]);
                    t.Rows.Add(r);
                }
            }
            //pick the  first row of table t
            if (t != null && t.Rows.Count > 0)
                return t.Rows[0];

            return null;
        }
        /// <summary>
        /// Returns the work-state rows of employee g with each state's Name and LatinName, in a
        /// table named DbConst.Tables.EmpWorkState for the save path. SQL Server orders by Date.
        /// Oracle orders by FromDate and copies that column into Date of
        /// GetEmpWorkstateTableSchema, so both shapes expose the date as Date.
        /// </summary>
        public DataTable GetEmpWorkState(Guid g)
        {
            DataTable t = new DataTable(DbConst.Tables.EmpWorkState);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)BaseClass.GetConnection();
                da.SelectCommand = cmd;
                cmd.CommandText = "SELECT WorkState.Name,WorkState.LatinName,EmpWorkState.* FROM WorkState,EmpWorkState,Employee ";
                cmd.CommandText += "WHERE Employee.GUID = EmpWorkState.EmpGUID AND ";
                cmd.CommandText += "WorkState.GUID = EmpWorkState.WorkStateGUID AND EMPGUID ='" + g + "'" + "  ORDER BY Date";
                DataSet ds = new DataSet();
                da.Fill(t);
            }
            else
            {
                t = GetEmpWorkstateTableSchema();
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();
                cmd.CommandText = "SELECT WorkState.Name,WorkState.LatinName,EmpWorkState.* FROM WorkState,EmpWorkState,Employee ";
                cmd.CommandText += "WHERE Employee.GUID = EmpWorkState.EmpGUID AND ";
                cmd.CommandText += "WorkState.GUID = EmpWorkState.WorkStateGUID AND EMPGUID ='" +
                                    BaseClass.GetOracleString(g) + "'" + "  ORDER BY FromDate";
                OracleDataReader odr = cmd.ExecuteReader();
                while (odr.Read())
                {
                    DataRow r = t.NewRow();
                    r["GUID"] = new Guid((byte[])odr["GUID"]);
                    r["EmpGUID"] = new Guid((byte[])odr["EmpGUID"]);
                    r["WorkStateGUID"] = new Guid((byte[])odr["WorkStateGUID"]);
                    r["Date"] = odr["FromDate"];
                    r["InService"] = odr["InService"];
                    r["Name"] = odr["Name"];
                    r["LatinName"] = odr["LatinName"];
                    t.Rows.Add(r);
                }
            }
            return t;
        }
        /// <summary>
        /// Returns all registration rows of employee g on SQL Server; on Oracle the named table
        /// comes back empty with no columns.
        /// </summary>
        public static DataTable GetEmpRegistrations(Guid g)
        {
            DataTable table = new DataTable(DbConst.Tables.EmpRegistrations);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = cmd;
                cmd.CommandText = "SELECT * FROM "
                                + DbConst.Tables.EmpRegistrations
                                + " where EmpGUID = '" + g.ToString() + "'";
                DataSet ds = new DataSet();
                da.Fill(table);
            }
            return table;
        }
        /// <summary>
        /// Runs the payroll-state procedure and reads column 0 of each returned row as a bool. With
        /// several rows the last one decides, and with none the result is false. GetBoolean throws
        /// if the value is NULL or not a bit.
        /// </summary>
        public static bool GetStatueOfEmployee(Guid g)
        {
            bool bInService = false;
            SqlCommand cmd = new SqlCommand(
                                    DbConst.StoredProcedure.prcEmployee_GetPayrollState,
                                    (SqlConnection)GetConnection());
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            SqlDataReader dr = null;
            cmd.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier).Value = g;
            try
            {
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    bInService = dr.GetBoolean(0);
                }
            }
            catch (SqlException Err)
            {
                throw Err;
            }
            finally
            {
                cmd.Dispose();
                dr.Close();
                dr.Dispose();
            }
            return bInService;
        }
        /// <summary>
        /// Returns a DataSet whose single table, given the adapter's default name Table, holds the
        /// attendancesys row with GUID g, or no rows if none matches.
        /// </summary>
        public static DataSet GetAttendancesys(Guid g)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand("", (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandText = " select * from attendancesys where GUID = '" + g + "' ";
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(ds);
            return ds;
        }
        /// <summary>
        /// Column set the Oracle readers fill for attendance-system rows: GUID, Name, LatinName,
        /// EmpGUID, Date and AttendanceSysGUID, in that order. The readers index these by literal
        /// names such as "Date" and "EmpGUID", so the DbConst.Fields values must match those names;
        /// DataTable column lookups fall back to a case-insensitive match.
        /// </summary>
        public static DataTable GetEmpAttendancesysTableSchema()
        {
            DataTable t = new DataTable(DbConst.Tables.EmpAttendanceSys);
            DataColumn dc = new DataColumn(DbConst.Fields.FldGUID, Type.GetType("System.Guid"));
            DataColumn dc1 = new DataColumn(DbConst.Fields.FldName, Type.GetType("System.String"));
            DataColumn dc4 = new DataColumn(DbConst.Fields.FldLatinName, Type.GetType("System.String"));
            DataColumn dc2 = new DataColumn(DbConst.Fields.FldEmpGUID, Type.GetType("System.Guid"));
            DataColumn dc3 = new DataColumn(DbConst.Fields.FldDate, Type.GetType("System.DateTime"));
            DataColumn dc5 = new DataColumn(DbConst.Fields.FldAttendanceSysGUID, Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            t.Columns.Add(dc1);
            t.Columns.Add(dc4);
            t.Columns.Add(dc2);
            t.Columns.Add(dc3);
            t.Columns.Add(dc5);
            return t;
        }
        public static DataTable GetEmpParamTableSchema()
        {
            DataTable t = new DataTable(DbConst.Tables.EmpCustomParam);
            DataColumn dc = new DataColumn(DbConst.Fields.FldGUID, Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldEmpGUID, Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldParamGUID, Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldValue, Type.GetType("System.String"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldDate, Type.GetType("System.DateTime"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldMonthGUID, Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldNotes, Type.GetType("System.String"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldNumber, Type.GetType("System.Int32"));
            t.Columns.Add(dc);
            return t;
        }
        /// <summary>
        /// Column set for work-state rows, with InService as Boolean and a Notes column added by
        /// literal name. The Oracle work-state read fills every column except Notes.
        /// </summary>
        public static DataTable GetEmpWorkstateTableSchema()
        {
            DataTable t = new DataTable(DbConst.Tables.EmpWorkState);
            DataColumn dc = new DataColumn(DbConst.Fields.FldGUID, Type.GetType("System.Guid"));
            DataColumn dc1 = new DataColumn(DbConst.Fields.FldName, Type.GetType("System.String"));
            DataColumn dc4 = new DataColumn(DbConst.Fields.FldLatinName, Type.GetType("System.String"));
            DataColumn dc2 = new DataColumn(DbConst.Fields.FldDate, Type.GetType("System.DateTime"));
            DataColumn dc5 = new DataColumn(DbConst.Fields.FldEmpGUID, Type.GetType("System.Guid"));
            DataColumn dc3 = new DataColumn(DbConst.Fields.FldWorkStateGUID, Type.GetType("System.Guid"));
            DataColumn dc6 = new DataColumn(DbConst.Fields.FldInService, Type.GetType("System.Boolean"));
            t.Columns.Add(dc);
            t.Columns.Add(dc1);
            t.Columns.Add(dc4);
            t.Columns.Add(dc2);
            t.Columns.Add(dc5);
            t.Columns.Add(dc3);
            t.Columns.Add(dc6);
            t.Columns.Add("Notes", Type.GetType("System.String"));
            return t;
        }
        /// <summary>
        /// Empty member-list table with the columns UpdateInsertEmpDetail and
        /// UpdateInsertEmpCollectionRec write (GUID, EmployeeGUID, ParentGUID, Number), plus Name.
        /// </summary>
        public static DataTable GetDetailTableSchema()
        {
            DataTable t = new DataTable(DbConst.Tables.EmpCollection);
            DataColumn dc = new DataColumn(DbConst.Fields.FldGUID, Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldEmployeeGUID, Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldParentGUID, Type.GetType("System.Guid"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldNumber, Type.GetType("System.Int32"));
            t.Columns.Add(dc);
            dc = new DataColumn(DbConst.Fields.FldName, Type.GetType("System.String"));
            t.Columns.Add(dc);
            return t;
        }
        //function to return all employees 
        public static DataSet GetEmployeesList()
        {
            // Runs prcEmployee_GetList on SQL Server and returns the whole DataSet, with the first
            // result table named after DbConst.Tables.Employee.
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployee_GetList, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            DataSet ds = new DataSet();
            da.Fill(ds, DbConst.Tables.Employee);
            return ds;
        }
        /// <summary>
        /// Returns the card number of employee g, or an empty string for Guid.Empty without running
        /// a query. When no row matches, ExecuteScalar returns null, and so does this method. A
        /// NULL CardNum arrives as DBNull, which the string cast rejects with InvalidCastException.
        /// </summary>
        public static string GetEmpCardNum(Guid g)
        {
            SqlCommand cmd;
            string ss;

            if (m_DataType == DataBaseType.SQLServer)
            {
                cmd = new SqlCommand("", (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "Select CardNum From Employee Where GUID='" + g + "'";
                ss = "";
                if (g == Guid.Empty)
                {
                    ss = "";
                }
                else
                {
                    try
                    {
                        ss = (string)cmd.ExecuteScalar();
                    }
                    catch (Exception Err)
                    {
                        throw Err;
                    }
                }
            }
            else
            {
                OracleCommand cmd2 = new OracleCommand("", (OracleConnection)GetConnection());
                cmd2.CommandType = CommandType.Text;
                cmd2.CommandText = "Select CardNum From Employee Where GUID='" + BaseClass.GetOracleString(g) + "'";
                ss = "";
                if (g == Guid.Empty)
                {
                    ss = "";
                }
                else
                {
                    try
                    {
                        ss = (string)cmd2.ExecuteScalar();
                    }
                    catch (Exception Err)
                    {
                        throw Err;
                    }
                }
            }
            return ss;
        }
        //to get all the employee number and card number
        public static DataTable GetEmployeesCardNum()
        {
            // Returns GUID, card number, code and name of the employees the user may browse. Users
            // with m_AllRec get every employee ordered by CardNum; others get the
            // Security-filtered list with no ORDER BY. The flag is written into the text as a
            // decimal number: a flag of 6 gives "s.BrowseFlag & 6<> 0". Oracle gets an empty
            // table.
            DataTable t = new DataTable("Emp");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)BaseClass.GetConnection();
                da.SelectCommand = cmd;
                if (BaseClass.GetCurrentUserInfo().m_AllRec == true)
                {
                    cmd.CommandText = "SELECT e.GUID, e.CardNum, e.Code, e.Name";
                    cmd.CommandText += " FROM Employee AS e ORDER BY CardNum";
                }
                else
                {
                    long Auth = BaseClass.GetCurrentUserInfo().m_Flag;
                    cmd.CommandText = "SELECT e.GUID , e.CardNum, e.Code, e.Name ";
                    cmd.CommandText += "FROM Employee AS e ";
                    cmd.CommandText += "INNER JOIN Security AS s ON s.GUID = e.GUID AND s.BrowseFlag & " + Auth + "<> 0";
                }
                DataSet ds = new DataSet();
                da.Fill(t);
            }
            return t;
        }

        /// <summary>
        /// Returns the first Employee row with this card number, or null when none matches or the
        /// provider is Oracle.
        /// </summary>
        public static DataRow GetEmployeeRowOfCardNum(string cardNum)
        {
            DataTable empTable = new DataTable("Emp");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)BaseClass.GetConnection();
                da.SelectCommand = cmd;
                cmd.CommandText = "SELECT * FROM Employee WHERE CardNum = @cardNum";
                cmd.Parameters.AddWithValue("cardNum", cardNum);
                DataSet ds = new DataSet();
                da.Fill(empTable);
            }
            if (empTable.Rows.Count > 0)
                return empTable.Rows[0];
            else
                return null;
        }

        /// <summary>
        /// Same lookup as GetEmployeeRowOfCardNum, matching on Code instead of CardNum.
        /// </summary>
        public static DataRow GetEmployeeRowOfCode(string code)
        {
            DataTable empTable = new DataTable("Emp");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)BaseClass.GetConnection();
                da.SelectCommand = cmd;
                cmd.CommandText = "SELECT * FROM Employee WHERE Code = @code";
                cmd.Parameters.AddWithValue("code", code);
                DataSet ds = new DataSet();
                da.Fill(empTable);
            }
            if (empTable.Rows.Count > 0)
                return empTable.Rows[0];
            else
                return null;
        }

        /// <summary>
        /// Saves the EmpInfo row of employee empGUID inside the caller's SQL Server transaction,
        /// with one procedure parameter per column. Every listed column must exist in empInfoRow,
        /// since an unknown name throws ArgumentException, and NULL values pass through as DBNull.
        /// It returns true on success and rethrows otherwise.
        /// </summary>
        public static bool UpdateEmpInfo(DataRow empInfoRow, SqlConnection cn, Guid empGUID, SqlTransaction trans)
        {
            SqlCommand cmd = new SqlCommand(
                                    DbConst.StoredProcedure.prcEmpInfo_Update, cn, trans);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

            // InternalImage is sent as SqlDbType.Image, so the column is expected to hold a byte
            // array or DBNull.
            cmd.Parameters.Add("@InternalImage", SqlDbType.Image).Value = empInfoRow["InternalImage"];
            cmd.Parameters.Add("@ExternalImage", SqlDbType.VarChar).Value = empInfoRow["ExternalImage"];
            cmd.Parameters.Add("@Nationality", SqlDbType.VarChar).Value = empInfoRow["Nationality"];
            cmd.Parameters.Add("@FirstName", SqlDbType.VarChar).Value = empInfoRow["FirstName"];
            cmd.Parameters.Add("@LastName", SqlDbType.VarChar).Value = empInfoRow["LastName"];
            cmd.Parameters.Add("@FatherName", SqlDbType.VarChar).Value = empInfoRow["FatherName"];
            cmd.Parameters.Add("@MotherName", SqlDbType.VarChar).Value = empInfoRow["MotherName"];
            cmd.Parameters.Add("@BirthPlace", SqlDbType.VarChar).Value = empInfoRow["BirthPlace"];
            cmd.Parameters.Add("@BirthDay", SqlDbType.DateTime).Value = empInfoRow["BirthDay"];
            cmd.Parameters.Add("@NationalNum", SqlDbType.VarChar).Value = empInfoRow["NationalNum"];
            cmd.Parameters.Add("@PersonCardNum ", SqlDbType.VarChar).Value = empInfoRow["PersonCardNum"];
            cmd.Parameters.Add("@Register", SqlDbType.VarChar).Value = empInfoRow["Register"];
            cmd.Parameters.Add("@FamilyNum", SqlDbType.VarChar).Value = empInfoRow["FamilyNum"];
            cmd.Parameters.Add("@Sex", SqlDbType.Int).Value = empInfoRow["Sex"];
            cmd.Parameters.Add("@Color ", SqlDbType.VarChar).Value = empInfoRow["Color"];
            cmd.Parameters.Add("@EyeColor", SqlDbType.VarChar).Value = empInfoRow["EyeColor"];
            cmd.Parameters.Add("@Characteristic", SqlDbType.VarChar).Value = empInfoRow["Characteristic"];
            cmd.Parameters.Add("@CardIssueDate", SqlDbType.DateTime).Value = empInfoRow["CardIssueDate"];
            cmd.Parameters.Add("@WorkPhone", SqlDbType.VarChar).Value = empInfoRow["WorkPhone"];
            cmd.Parameters.Add("@HomePhone", SqlDbType.VarChar).Value = empInfoRow["HomePhone"];
            cmd.Parameters.Add("@WorkMobile", SqlDbType.VarChar).Value = empInfoRow["WorkMobile"];
            cmd.Parameters.Add("@PersonMobile", SqlDbType.VarChar).Value = empInfoRow["PersonMobile"];
            cmd.Parameters.Add("@OtherPhone", SqlDbType.VarChar).Value = empInfoRow["OtherPhone"];
            cmd.Parameters.Add("@Email", SqlDbType.VarChar).Value = empInfoRow["Email"];
            cmd.Parameters.Add("@PersonEmail", SqlDbType.VarChar).Value = empInfoRow["PersonEmail"];
            cmd.Parameters.Add("@WorkAddress", SqlDbType.VarChar).Value = empInfoRow["WorkAddress"];
            cmd.Parameters.Add("@Address", SqlDbType.VarChar).Value = empInfoRow["Address"];
            cmd.Parameters.Add("@ContactNotes", SqlDbType.VarChar).Value = empInfoRow["ContactNotes"];
            cmd.Parameters.Add("@Position", SqlDbType.VarChar).Value = empInfoRow["Position"];
            cmd.Parameters.Add("@InsuranceNum", SqlDbType.VarChar).Value = empInfoRow["InsuranceNum"];
            cmd.Parameters.Add("@Certificate", SqlDbType.VarChar).Value = empInfoRow["Certificate"];
            cmd.Parameters.Add("@WorkType", SqlDbType.VarChar).Value = empInfoRow["WorkType"];
            cmd.Parameters.Add("@WorkNotes", SqlDbType.VarChar).Value = empInfoRow["WorkNotes"];
            cmd.Parameters.Add("@MilitaryStatus", SqlDbType.VarChar).Value = empInfoRow["MilitaryStatus"];
            cmd.Parameters.Add("@socialstatus", SqlDbType.VarChar).Value = empInfoRow["socialstatus"];
            cmd.Parameters.Add("@internalinsurancenum", SqlDbType.VarChar).Value = empInfoRow["internalinsurancenum"];

            cmd.Parameters.Add("@PassportIssueDate", SqlDbType.DateTime).Value = empInfoRow["PassportIssueDate"];
            cmd.Parameters.Add("@PassportExpireDate", SqlDbType.DateTime).Value = empInfoRow["PassportExpireDate"];
            cmd.Parameters.Add("@PassportIssueSource", SqlDbType.VarChar).Value = empInfoRow["PassportIssueSource"];
            cmd.Parameters.Add("@ComingDate", SqlDbType.DateTime).Value = empInfoRow["ComingDate"];
            cmd.Parameters.Add("@PeriodOfLodging", SqlDbType.VarChar).Value = empInfoRow["PeriodOfLodging"];
            cmd.Parameters.Add("@InsuranceComp", SqlDbType.VarChar).Value = empInfoRow["InsuranceComp"];
            cmd.Parameters.Add("@BankAccNum", SqlDbType.VarChar).Value = empInfoRow["BankAccNum"];
            cmd.Parameters.Add("@CompGUID", SqlDbType.UniqueIdentifier).Value = empInfoRow["CompGUID"];
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }

        /// <summary>
        /// GUID-and-name pair produced by GetEmployeeList; Name starts as an empty string and guid
        /// as Guid.Empty.
        /// </summary>
        public class EmployeeNode
        {
            public String Name { get; set; } = "";
            public Guid guid = Guid.Empty;
        }

        /// <summary>
        /// Reads the GUID and Name of every Employee, ordered by number, into an
        /// EmployeeNodeCollection on SQL Server. GetString throws if a Name is NULL, and GetGuid
        /// expects column 0 to be a uniqueidentifier.
        /// </summary>
        public static EmployeeNodeCollection GetEmployeeList()
        {
            EmployeeNodeCollection nodes = new EmployeeNodeCollection();
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT Guid,Name FROM Employee ORDER BY number ";
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    EmployeeNode node = new EmployeeNode();
                    node.guid = reader.GetGuid(0);
                    node.Name = reader.GetString(1);
                    nodes.AddNode(node);
                }
                reader.Close();
            }
            catch (SqlException Err)
            {
                throw Err;
            }
            finally
            {
                cmd.Dispose();
            }
            return nodes;
        }

        /// <summary>
        /// Typed list over CollectionBase for EmployeeNode items. CollectionBase rejects null on
        /// add and set with ArgumentNullException, and RemoveNode throws ArgumentException when the
        /// node is not in the list. EmployeeNode keeps the default Equals, so removal matches by
        /// reference, not by GUID.
        /// </summary>
        public class EmployeeNodeCollection : System.Collections.CollectionBase
        {
            public void AddNode(EmployeeNode m_Node)
            {
                this.List.Add(m_Node);
            }

            public void RemoveNode(EmployeeNode m_Node)
            {
                this.List.Remove(m_Node);
            }

            /// <summary>
            /// The index runs from 0 to Count-1; any other value throws ArgumentOutOfRangeException
            /// from the underlying list.
            /// </summary>
            public EmployeeNode this[int nodeIndex]
            {
                get { return ((EmployeeNode)(List[nodeIndex])); }
                set { List[nodeIndex] = value; }
            }
        }
    }
}
