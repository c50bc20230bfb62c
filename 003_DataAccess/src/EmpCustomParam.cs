/*
 * Reads and writes per-employee attendance parameter values in SQL Server through ADO.NET: monthly
 * values in EmpCustomParam, monthly notes in EmpMonthWork, and daily values in
 * EmpCustomParamDaily. It also looks up how those parameters are attached to calculation
 * templates. Every method is static and takes its connection from BaseClass.GetConnection, cast to
 * SqlConnection. The write methods start a transaction on that connection and attach it to one
 * command that they reuse for each statement. Several methods check BaseClass.m_DataType and, for
 * any database other than SQL Server, only return true or an empty table. The monthly saves first
 * delete or blank everything for the month and then write the caller's rows, so the caller's
 * DataTable must hold the full set.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DataAccess
{
    /// <summary>
    /// Static data-access helpers that rely on BaseClass for the connection, the database type and
    /// the current user's info.
    /// </summary>
    public class EmpCustomParam : BaseClass
    {

        /// <summary>
        /// Inserts one monthly parameter value taken from a DataRow that must have the columns
        /// Date, EmpGuid, ParamGUID, Value, MonthGUID and Notes. The insert runs in its own
        /// transaction. Any exception inside the try rolls it back and returns false instead of
        /// propagating.
        /// </summary>
        public static bool Insert_empCustomParam(DataRow r)
        {

            // The transaction is started on this shared connection, so the connection must already
            // be open when it is returned.
            SqlConnection cn = (SqlConnection)BaseClass.GetConnection();

            SqlTransaction t = cn.BeginTransaction();

            // The command text is filled in later. The command has to be bound to the transaction
            // or SQL Server rejects it on a connection that has a pending transaction.
            SqlCommand cmd = new SqlCommand("", cn);
            cmd.Transaction = t;

            try
            {
                //------------------------------------------------add empployee custm param---------------------------------------
                
                string date;

                // Builds a month/day/year string with no zero padding. For example, month 3 and
                // day 7 give "3/7/" followed by the year. The server converts this text to the
                // Date column.
                date = Convert.ToDateTime(r["Date"]).Month.ToString() + "/" + Convert.ToDateTime(r["Date"]).Day.ToString() + "/" +
                            Convert.ToDateTime(r["Date"]).Year.ToString();
                               
                // The row key is generated here, so each call adds a new row and never updates an
                // existing one.
                Guid guidempcust = System.Guid.NewGuid();
     
                cmd.CommandText = "insert into EmpCustomParam(GUID, EmpGUID, ParamGUID, Value, Date, MonthGUID, Notes) values (@GUID, @EmpGUID, @ParamGUID, @Value, @Date, @MonthGUID, @Notes)";
                cmd.Parameters.AddWithValue("@GUID", guidempcust.ToString());
                cmd.Parameters.AddWithValue("@EmpGUID", r["EmpGuid"].ToString());
                cmd.Parameters.AddWithValue("@ParamGUID", r["ParamGUID"].ToString());
                // Value is passed as the raw object, so a DBNull in the row is sent as a SQL NULL.
                cmd.Parameters.AddWithValue("@Value", r["Value"]);
                cmd.Parameters.AddWithValue("@Date", date);
                cmd.Parameters.AddWithValue("@MonthGUID", r["MonthGUID"].ToString());
                // Notes goes through ToString, so a DBNull in the row becomes an empty string.
                cmd.Parameters.AddWithValue("@Notes", r["Notes"].ToString());
                cmd.ExecuteNonQuery();
                t.Commit();
                return true;
            }
            catch (Exception e)
            {
                t.Rollback();
                return false;
            }

        }

        /// <summary>
        /// Replaces every value of one parameter for one month with the rows of table t. MonGuid
        /// and ParGuid come from the arguments, so the ParamGUID and MonthGUID columns of t are not
        /// read. Each row must supply Date, EmpGuid, Value, Notes and Number. On other database
        /// types it returns true without touching anything.
        /// </summary>
        public static bool Insert_Empcustomparam(DataTable t, Guid MonGuid, Guid ParGuid)
        {
            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection cn = (SqlConnection)BaseClass.GetConnection();

                SqlTransaction t1 = cn.BeginTransaction();

                SqlCommand cmd = new SqlCommand("", cn);
                cmd.Transaction = t1;

                try
                {

                    // The delete runs first, inside the same transaction as the inserts. An empty
                    // table therefore still commits and leaves the month with no values for this
                    // parameter.
                    cmd.CommandText = "delete EMPCUSTOMPARAM where monthguid='" + MonGuid + "' and paramguid='" + ParGuid + "'";
                    cmd.ExecuteNonQuery();

                    foreach (DataRow r in t.Rows)
                    {
                        string date;

                        date = Convert.ToDateTime(r["Date"]).Month.ToString() + "/" + Convert.ToDateTime(r["Date"]).Day.ToString() + "/" +
                                    Convert.ToDateTime(r["Date"]).Year.ToString();

                        Guid guid9 = System.Guid.NewGuid();

                        // AddWithValue keeps adding to the same collection on this reused command.
                        // Clearing it stops the second row from declaring @GUID and the other
                        // names twice.
                        cmd.Parameters.Clear();
                        cmd.CommandText = "insert into EmpCustomParam(GUID, EmpGUID, ParamGUID, Value, Date, MonthGUID, Notes, Number) values (@GUID, @EmpGUID, @ParamGUID, @Value, @Date, @MonthGUID, @Notes, @Number)";
                        cmd.Parameters.AddWithValue("@GUID", guid9.ToString());
                        cmd.Parameters.AddWithValue("@EmpGUID", r["EmpGuid"].ToString());
                        cmd.Parameters.AddWithValue("@ParamGUID", ParGuid.ToString());
                        cmd.Parameters.AddWithValue("@Value", r["Value"]);
                        cmd.Parameters.AddWithValue("@Date", date);
                        cmd.Parameters.AddWithValue("@MonthGUID", MonGuid.ToString());
                        cmd.Parameters.AddWithValue("@Notes", r["Notes"].ToString());
                        // Number is stored with each row and is the first sort key in
                        // GetEmpCustomParamOfMonth, so it sets the order in which the rows come
                        // back.
                        cmd.Parameters.AddWithValue("@Number", r["Number"]);
                        cmd.ExecuteNonQuery();

                    }
                    t1.Commit();
                    return true;
                }
                catch (Exception e)
                {
                    // Unlike Insert_empCustomParam and Insert_MonthEmpNotes, a failure here rolls
                    // back and rethrows, so callers see the exception and not false. The delete is
                    // undone too, so the month's old values survive.
                    t1.Rollback();
                    throw e;
                }
            }
            else
            {
                return true;
            }


        }

        /// <summary>
        /// Rewrites the notes of every EmpMonthWork row for a month from table t, which needs the
        /// EmpGuid and Notes columns. It returns false after a rollback if any statement fails, and
        /// true without doing anything on other database types.
        /// </summary>
        public static bool Insert_MonthEmpNotes(DataTable t, Guid MonGuid)
        {

            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection cn = (SqlConnection)BaseClass.GetConnection();

                SqlTransaction t1 = cn.BeginTransaction();

                SqlCommand cmd = new SqlCommand("", cn);
                cmd.Transaction = t1;

                try
                {

                    // Blanks all notes for the month before applying the new ones. An employee
                    // whose row is missing from t ends up with an empty note, not their old one.
                    cmd.CommandText = "Update EmpMonthWork SET Notes = '' where monthguid='" + MonGuid + "'";
                    cmd.ExecuteNonQuery();


                    foreach (DataRow r in t.Rows)
                    {
                        Guid guid9 = System.Guid.NewGuid();

                        cmd.Parameters.Clear();
                        // Only existing EmpMonthWork rows are updated. A row in t for an employee
                        // with no record that month matches nothing and adds nothing.
                        cmd.CommandText = "Update EmpMonthWork SET Notes = @Notes WHERE EmployeeGUID = @EmpGUID AND MonthGUID = '" + MonGuid + "'"; 
                        cmd.Parameters.AddWithValue("@Notes", r["Notes"].ToString());
                        cmd.Parameters.AddWithValue("@EmpGUID", r["EmpGuid"].ToString());
                                
                        cmd.ExecuteNonQuery();
                    }
                    t1.Commit();
                    return true;
                }
                catch (Exception e)
                {
                    t1.Rollback();
                    return false;
                }
            }
            else
            {
                return true;
            }



        }

        /// <summary>
        /// Returns one row per stored value of a parameter in a month, with the employee's code and
        /// name and the employee's department, job and class. Each row also carries the wsName,
        /// WSDate, wsProcAtt and wsProcPay columns from fnEmpWithLastState.
        /// </summary>
        public static DataTable GetEmpCustomParamOfMonth(Guid MonGuid, Guid ParamGuid, int Language)
        {

            DataTable dTable = new DataTable();
            SqlDataAdapter dAdabter = new SqlDataAdapter();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)BaseClass.GetConnection();

            dAdabter.SelectCommand = cmd;




            // The inner join on EMPCUSTOMPARAM keeps only employees that have a value for this
            // parameter and month. For department, job and class, a Language of 0 picks name; any
            // other value picks LatinName unless it is empty or null. Ordering by len(e.Code)
            // before e.Code puts code "9" ahead of "10".
            cmd.CommandText = @"
--declare @EmpGUID uniqueidentifier
--declare @paramguid uniqueidentifier
--declare @lan bit
--declare @monthguid uniqueidentifier
--set @MonthGUID = '0FE17E61-F8C0-47D0-87C1-7A0CA75CDE4C'
--set @paramguid = '8BD13245-940A-477C-8C6D-A1025CBF95B7'
--set @EmpGUID = '4A5A7A49-4560-4942-8C1C-BC6B857E5E0B'

select
	isnull(e.guid, 0x00) EmpGUID, 
	isnull(e.code, '') code, 
	case when @lan = 0 or e.LatinName = '' or e.LatinName is null  then isnull(e.name, '') else e.LatinName end as name,
	ec.date date ,
	ec.value value, 
	ec.Notes,
	isnull(d.guid, 0x00) DeptGUID, 
	isnull(d.code, '') DeptCode, 
	case when @lan = 0 or d.LatinName = '' or d.LatinName is null  then isnull(d.name, '') else d.LatinName end as DeptName,

	isnull(j.guid, 0x00) JobGUID, 
	isnull(j.code, '') JobCode, 
	case when @lan = 0 or j.LatinName = '' or j.LatinName is null  then isnull(j.name, '') else j.LatinName end as JobName,

	isnull(c.guid, 0x00) ClassGUID, 
	isnull(c.code, '') ClassCode, 
	case when @lan = 0 or c.LatinName = '' or c.LatinName is null  then isnull(c.name, '') else c.LatinName end as ClassName
    ,
	lws.wsName, lws.WSDate, lws.wsProcAtt, lws.wsProcPay

from 
	employee e 
	inner join EMPCUSTOMPARAM ec on e.guid = empguid and paramguid = @paramguid and ec.monthguid = @monthguid
	LEFT JOIN DepartmentHierarchy as d on d.GUID = e.DepartmentGUID
	LEFT JOIN EmpExt1 as f on f.EmpGUID = e.GUID
	LEFT JOIN Jobs as j on f.JobGUID = j.GUID
	LEFT JOIN Class as c on f.DegreeGUID = c.GUID
	LEFT JOIN fnEmpWithLastState(0x00) as lws on lws.GUID = e.GUID
	order by 
        ec.Number,
		ec.date ASC,
		len(e.Code), e.Code
";

            cmd.Parameters.AddWithValue("@ParamGuid", ParamGuid);
            cmd.Parameters.AddWithValue("@MonthGuid", MonGuid);
            // Language is sent as an int and compared with 0 in the query, so any non-zero value
            // selects Latin names.
            cmd.Parameters.AddWithValue("@Lan", Language);

            try
            {
                dAdabter.Fill(dTable);
                return dTable;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Single-employee overload. It uses the same columns as the table version, but with a LEFT
        /// JOIN on EMPCUSTOMPARAM, so an existing employee gets a row even with no stored value. In
        /// that case date, value and Notes are DBNull. It returns null only when no employee has
        /// empGUID.
        /// </summary>
        public static DataRow GetEmpCustomParamOfMonth(Guid empGUID, Guid MonGuid, Guid ParamGuid, int Language)
        {
            DataTable dTable = new DataTable();
            SqlDataAdapter dAdabter = new SqlDataAdapter();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)BaseClass.GetConnection();

            dAdabter.SelectCommand = cmd;

    

            cmd.CommandText = @"
--declare @EmpGUID uniqueidentifier
--declare @paramguid uniqueidentifier
--declare @lan bit
--declare @monthguid uniqueidentifier
--set @MonthGUID = '0FE17E61-F8C0-47D0-87C1-7A0CA75CDE4C'
--set @paramguid = '8BD13245-940A-477C-8C6D-A1025CBF95B7'
--set @EmpGUID = '4A5A7A49-4560-4942-8C1C-BC6B857E5E0B'

select
	isnull(e.guid, 0x00) EmpGUID, 
	isnull(e.code, '') code, 
	case when @lan = 0 or e.LatinName = '' or e.LatinName is null  then isnull(e.name, '') else e.LatinName end as name,
	ec.date date ,
	ec.value value, 
	ec.Notes,
	isnull(d.guid, 0x00) DeptGUID, 
	isnull(d.code, '') DeptCode, 
	case when @lan = 0 or d.LatinName = '' or d.LatinName is null  then isnull(d.name, '') else d.LatinName end as DeptName,

	isnull(j.guid, 0x00) JobGUID, 
	isnull(j.code, '') JobCode, 
	case when @lan = 0 or j.LatinName = '' or j.LatinName is null  then isnull(j.name, '') else j.LatinName end as JobName,

	isnull(c.guid, 0x00) ClassGUID, 
	isnull(c.code, '') ClassCode, 
	case when @lan = 0 or c.LatinName = '' or c.LatinName is null  then isnull(c.name, '') else c.LatinName end as ClassName
    ,
	lws.wsName, lws.WSDate, lws.wsProcAtt, lws.wsProcPay
from 
	employee e 
	LEFT JOIN EMPCUSTOMPARAM ec on e.guid = empguid and paramguid = @paramguid and ec.monthguid = @monthguid
	LEFT JOIN DepartmentHierarchy as d on d.GUID = e.DepartmentGUID
	LEFT JOIN EmpExt1 as f on f.EmpGUID = e.GUID
	LEFT JOIN Jobs as j on f.JobGUID = j.GUID
	LEFT JOIN Class as c on f.DegreeGUID = c.GUID
	LEFT JOIN fnEmpWithLastState(0x00) as lws on lws.GUID = e.GUID
WHERE
    e.GUID = @EmpGUID

";

            cmd.Parameters.AddWithValue("@EmpGuid", empGUID);
            cmd.Parameters.AddWithValue("@ParamGuid", ParamGuid);
            cmd.Parameters.AddWithValue("@MonthGuid", MonGuid);
            cmd.Parameters.AddWithValue("@Lan", Language);

            try
            {
                dAdabter.Fill(dTable);
                // If the employee has more than one value row for the month and parameter, only
                // the first is returned, and the query gives no order to pick which one.
                if (dTable.Rows.Count > 0)
                    return dTable.Rows[0];
            }
            catch (SqlException e)
            {
                throw e;
            }
            return null;
        }

        /// <summary>
        /// Lists each employee that has an EmpMonthWork row for the month, with its guid, name and
        /// Notes, ordered by code. On SQL Server any exception while filling is swallowed and null
        /// is returned. Other database types get an empty table with no columns.
        /// </summary>
        public static DataTable GetMonthEmpNotes(Guid MonGuid, int Language)
        {

            DataTable dTable = new DataTable();
            SqlDataAdapter dAdabter;
            SqlCommand cmd;
           
            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                dAdabter = new SqlDataAdapter();
                cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)BaseClass.GetConnection();

                dAdabter.SelectCommand = cmd;

                if (Language == 1)
                    cmd.CommandText = "select isnull(e.guid, 0x00) EmpGUID, isnull(e.name, '') name, ec.Notes from employee e inner join EmpMonthWork ec on e.guid = ec.employeeGuid and ec.monthguid='" + MonGuid + "'order by e.Code ASc";
                else
                    cmd.CommandText = "select isnull(e.guid, 0x00) EmpGUID, isnull(e.name, '') name, ec.Notes from employee e inner join EmpMonthWork ec on e.guid = ec.employeeGuid and ec.monthguid='" + MonGuid + "'order by e.Code ASc";

                try
                {
                    dAdabter.Fill(dTable);
                    return dTable;
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                try
                {
                    return dTable;
                }
                catch
                {
                    return null;
                }
            }


        }

        /// <summary>
        /// Runs the stored procedure prcParam_GetLastValue for a department and a parameter. It
        /// passes the current user's m_Flag and m_AllRec so the procedure can limit rows to what
        /// that user may see. On other database types it returns the empty table named EmpParam.
        /// </summary>
        public static DataTable Param_GetLastValue(Guid DepGUID, Guid ParamGUID)
        {
            DataTable data = new DataTable("EmpParam");


            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter dAdabter = new SqlDataAdapter();

                dAdabter.SelectCommand = new SqlCommand("prcParam_GetLastValue", (SqlConnection)BaseClass.GetConnection());
                dAdabter.SelectCommand.CommandType = CommandType.StoredProcedure;

                dAdabter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
                dAdabter.SelectCommand.Parameters.Add("@IsAdmin",  SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
    
                dAdabter.SelectCommand.Parameters.Add("@DepGUID", SqlDbType.UniqueIdentifier).Value = DepGUID;
                // The parameter guid is passed under the procedure's @TimeStateGUID name, and
                // @Arabic is always sent as 1.
                dAdabter.SelectCommand.Parameters.Add("@TimeStateGUID", SqlDbType.UniqueIdentifier).Value = ParamGUID;
                dAdabter.SelectCommand.Parameters.Add("@Arabic", SqlDbType.Int).Value = 1;
                
                try
                {
                    dAdabter.Fill(data);

                }
                catch (SqlException e)
                {
                    throw e;
                }
                finally
                {
                    // Only the adapter is disposed here; the connection stays with BaseClass.
                    dAdabter.Dispose();
                }
            }
            return data;
        }

        /// <summary>
        /// Returns every calculation-template entry of the given type, joined to its
        /// AttendanceParam row. Because of select *, the result holds the columns of both tables.
        /// </summary>
        public static DataTable AttParamCalc_type(int type)
        {
            DataSet data = new DataSet("AttParamCalcTemplate");

            SqlCommand cmdGetData = new SqlCommand(" select * from AttParamCalcTemplate , AttendanceParam where AttParamCalcTemplate.AttParamGUID=AttendanceParam.GUID and AttParamCalcTemplate.Type=" + type, (SqlConnection)BaseClass.GetConnection());
            cmdGetData.CommandType = CommandType.Text;

            SqlDataAdapter adapt = new SqlDataAdapter();
            adapt.SelectCommand = cmdGetData;
            adapt.Fill(data);

            // The null branch is reached only when Fill adds no table to the DataSet.
            if (data.Tables.Count > 0)
            {
                return data.Tables[0];
            }
            else
                return null;

        }
        /// <summary>
        /// Returns the daily values of one employee on one date whose parameter appears in a
        /// template entry of the given type, with the daily, parameter and template columns side by
        /// side. A null date is sent as an empty string.
        /// </summary>
        public static DataTable AttParamCalc_type(string date, Guid empguid, int type)
        {
            DataSet data = new DataSet("AttParamCalcTemplate");

            SqlCommand cmdGetData = new SqlCommand(" select * from EmpCustomParamDaily ,AttendanceParam,AttParamCalcTemplate" +
                    "  where AttParamCalcTemplate.AttParamGUID=AttendanceParam.GUID and  EmpCustomParamDaily.ParamGUID=AttendanceParam.GUID and EmpCustomParamDaily.EmpGUID ='" + empguid +
                    "' and EmpCustomParamDaily.Date=@Date and AttParamCalcTemplate.type=" + type, (SqlConnection)BaseClass.GetConnection());
            cmdGetData.CommandType = CommandType.Text;
            cmdGetData.Parameters.AddWithValue("@Date", date ?? "");

            SqlDataAdapter adapt = new SqlDataAdapter();
            adapt.SelectCommand = cmdGetData;
            adapt.Fill(data);

            if (data.Tables.Count > 0)
            {
                return data.Tables[0];
            }
            else
                return null;

        }

        /// <summary>
        /// Finds how a parameter is set up in the calculation template assigned to an employee. The
        /// path is Employee, then CalcTemplate, then AttParamCalcTemplate, then AttendanceParam.
        /// Every join is inner, so the result is null when the employee has no template or the
        /// template does not contain the parameter. Only the first matching row is returned.
        /// </summary>
        public static DataRow GetAttParamTypeOfEmployee(Guid empGUID, Guid paramGUID)
        {
            DataTable data = new DataTable("AttParamCalcTemplate");

            SqlCommand cmdGetData = new SqlCommand(@"
select e.Code as EmpCode, e.Name as EmpName, ap.Name as ParamName, ap.*, apct.* from 
	Employee as e
	inner join CalcTemplate as ct on ct.GUID = e.CalcTemplateGUID
	inner join AttParamCalcTemplate as apct on apct.CalcTemplateGUID = ct.GUID
	inner join AttendanceParam as ap on ap.guid = apct.AttParamGUID
where 
	e.GUID = @EmpGUID
	and ap.GUID = @ParamGUID
", (SqlConnection)BaseClass.GetConnection());

            cmdGetData.CommandType = CommandType.Text;

            cmdGetData.Parameters.AddWithValue("@EmpGUID", empGUID);
            cmdGetData.Parameters.AddWithValue("@ParamGUID", paramGUID);

            SqlDataAdapter adapt = new SqlDataAdapter();
            adapt.SelectCommand = cmdGetData;
            adapt.Fill(data);

            if (data.Rows.Count > 0)
            {
                return data.Rows[0];
            }
            else
                return null;

        }

        /// <summary>
        /// Same as the three-argument AttParamCalc_type, with the rows also filtered on ValueType
        /// equal to valuetype.
        /// </summary>
        public static DataTable AttParamCalc_type(string date, Guid empguid, int type, int valuetype)
        {
            DataSet data = new DataSet("AttParamCalcTemplate");

            SqlCommand cmdGetData = new SqlCommand(" select * from EmpCustomParamDaily ,AttendanceParam,AttParamCalcTemplate" +
                    "  where AttParamCalcTemplate.AttParamGUID=AttendanceParam.GUID and  EmpCustomParamDaily.ParamGUID=AttendanceParam.GUID and EmpCustomParamDaily.EmpGUID ='" + empguid +
            "' and EmpCustomParamDaily.Date=@Date and AttParamCalcTemplate.type=" + type + " and ValueType=" + valuetype, (SqlConnection)BaseClass.GetConnection());
            cmdGetData.CommandType = CommandType.Text;
            cmdGetData.Parameters.AddWithValue("@Date", date ?? "");

            SqlDataAdapter adapt = new SqlDataAdapter();
            adapt.SelectCommand = cmdGetData;
            adapt.Fill(data);

            if (data.Tables.Count > 0)
            {
                return data.Tables[0];
            }
            else
                return null;

        }
        /// <summary>
        /// Returns only the guids, as column GUIDemp, of the daily rows that AttParamCalc_type with
        /// the same arguments would return. Callers can use them to find the rows to update or
        /// delete.
        /// </summary>
        public static DataTable AttParamCalc_GUID(string date, Guid empguid, int type)
        {
            DataSet data = new DataSet("AttParamCalcTemplate");

            SqlCommand cmdGetData = new SqlCommand(" select EmpCustomParamDaily.guid as GUIDemp from EmpCustomParamDaily ,AttendanceParam,AttParamCalcTemplate" +
                    "  where AttParamCalcTemplate.AttParamGUID=AttendanceParam.GUID and  EmpCustomParamDaily.ParamGUID=AttendanceParam.GUID and EmpCustomParamDaily.EmpGUID ='" + empguid +
                    "' and EmpCustomParamDaily.Date=@Date and AttParamCalcTemplate.type=" + type, (SqlConnection)BaseClass.GetConnection());
            cmdGetData.CommandType = CommandType.Text;
            cmdGetData.Parameters.AddWithValue("@Date", date ?? "");

            SqlDataAdapter adapt = new SqlDataAdapter();
            adapt.SelectCommand = cmdGetData;
            adapt.Fill(data);

            if (data.Tables.Count > 0)
            {
                return data.Tables[0];
            }
            else
                return null;

        }
        /// <summary>
        /// Deletes an employee's daily value for one parameter on one date. It runs without a
        /// transaction and always returns true, even when no row matched; exceptions propagate to
        /// the caller.
        /// </summary>
        public static bool DeleteValueOf_Emp_Param_Date(DateTime date, Guid empGUID, Guid paramGUID)
        {

            DataSet data = new DataSet("AttParamCalcTemplate");

            SqlCommand cmdDeleteData = new SqlCommand(@"
DELETE EmpCustomParamDaily 
where 
    ParamGUID = @ParamGUID 
    and  EmpGUID = @EmpGUID 
    and Date = @Date
", (SqlConnection)BaseClass.GetConnection());
            cmdDeleteData.CommandType = CommandType.Text;

            cmdDeleteData.Parameters.AddWithValue("@EmpGUID", empGUID);
            cmdDeleteData.Parameters.AddWithValue("@ParamGUID", paramGUID);
            // The date goes in as a DateTime parameter, so the match depends on the stored Date
            // having the same time part.
            cmdDeleteData.Parameters.AddWithValue("@Date", date);

            cmdDeleteData.ExecuteNonQuery();

            return true;

        }

        /// <summary>
        /// Returns the first daily row for the employee, parameter and date, or null if none
        /// exists. It uses the same match rule as DeleteValueOf_Emp_Param_Date.
        /// </summary>
        public static DataRow GetValueOf_Emp_Param_Date(DateTime date, Guid empGUID, Guid paramGUID)
        {

            DataSet data = new DataSet("AttParamCalcTemplate");

            SqlCommand cmdGet = new SqlCommand(@"
SELECT * FROM EmpCustomParamDaily 
where 
    ParamGUID = @ParamGUID 
    and  EmpGUID = @EmpGUID 
    and Date = @Date
", (SqlConnection)BaseClass.GetConnection());
            cmdGet.CommandType = CommandType.Text;

            cmdGet.Parameters.AddWithValue("@EmpGUID", empGUID);
            cmdGet.Parameters.AddWithValue("@ParamGUID", paramGUID);
            cmdGet.Parameters.AddWithValue("@Date", date);

            SqlDataAdapter adapt = new SqlDataAdapter(cmdGet);
            DataTable d = new DataTable();
            adapt.Fill(d);

            if (d.Rows.Count > 0)
            {
                return d.Rows[0];
            }
            else
                return null;

        }

        /// <summary>
        /// GUID-only variant of the four-argument AttParamCalc_type, filtering on both the template
        /// type and ValueType.
        /// </summary>
        public static DataTable AttParamCalc_GUID(string date, Guid empguid, int type, int valuetype)
        {
            DataSet data = new DataSet("AttParamCalcTemplate");

            SqlCommand cmdGetData = new SqlCommand(" select EmpCustomParamDaily.guid as GUIDemp from EmpCustomParamDaily ,AttendanceParam,AttParamCalcTemplate" +
                    "  where AttParamCalcTemplate.AttParamGUID=AttendanceParam.GUID and  EmpCustomParamDaily.ParamGUID=AttendanceParam.GUID and EmpCustomParamDaily.EmpGUID ='" + empguid +
            "' and EmpCustomParamDaily.Date=@Date and AttParamCalcTemplate.type=" + type + "and ValueType=" + valuetype, (SqlConnection)BaseClass.GetConnection());
            cmdGetData.CommandType = CommandType.Text;
            cmdGetData.Parameters.AddWithValue("@Date", date ?? "");

            SqlDataAdapter adapt = new SqlDataAdapter();
            adapt.SelectCommand = cmdGetData;
            adapt.Fill(data);

            if (data.Tables.Count > 0)
            {
                return data.Tables[0];
            }
            else
                return null;

        }

        /// <summary>
        /// Inserts one daily value under a guid the caller supplies, so reusing a guid makes the
        /// insert fail and return false. It returns true without doing anything on other database
        /// types.
        /// </summary>
        public static bool Insert_EmpcustomparamDaliy(Guid guid, Guid empguid, Guid ParamGUID, double value , string date, string note)
        {

            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection cn = (SqlConnection)BaseClass.GetConnection();

                SqlTransaction t = cn.BeginTransaction();

                SqlCommand cmd = new SqlCommand("", cn);
                cmd.Transaction = t;

                try
                {
                    //------------------------------------------------add employee custm param---------------------------------------
                    
                    cmd.CommandText = "insert into EmpCustomParamDaily values ('" + guid.ToString() + "','" + empguid + "','" + ParamGUID
                                     + "', @Value ,@Date,@Date)";
                    cmd.Parameters.AddWithValue("@Value", value);
                    cmd.Parameters.AddWithValue("@Date", date ?? "");
                    cmd.ExecuteNonQuery();
    
                    t.Commit();

                    return true;
                }
                catch (Exception e)
                {
                    t.Rollback();
                    return false;
                }

            }
            else
            {
                return true;
            }

           

        }

        /// <summary>
        /// Reads the row with the given GUID from any table named by TableName. The DataSet and the
        /// filled table both take that name, so the returned table is named after TableName.
        /// </summary>
        public static DataTable GetRec1(string TableName, Guid g)
        {
            DataSet data = new DataSet(TableName);

            SqlCommand cmdGetData = new SqlCommand("SELECT * FROM " + TableName + " WHERE GUID = '" + g + "'", (SqlConnection)BaseClass.GetConnection());
            cmdGetData.CommandType = CommandType.Text;

            SqlDataAdapter adapt = new SqlDataAdapter();
            adapt.SelectCommand = cmdGetData;
            adapt.Fill(data, TableName);

            if (data.Tables.Count > 0)
            {
                return data.Tables[0];
            }
            else
                return null;

        }

        /// <summary>
        /// Returns every type 0 calculation-template entry with its attendance parameter columns,
        /// ordered by code length and then code, so shorter numeric codes come first.
        /// </summary>
        public static DataTable Getallrec()
        {
            DataSet data = new DataSet();

            SqlCommand cmd = new SqlCommand("select * from AttParamCalcTemplate,AttendanceParam"
+ " where AttParamGUID=AttendanceParam.GUID and Type=0 order by LEN(code),code", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;

            SqlDataAdapter adapt = new SqlDataAdapter();
            adapt.SelectCommand = cmd;
            adapt.Fill(data);

            if (data.Tables.Count > 0)
            {
                return data.Tables[0];
            }
            else
                return null;
        }


    }
}
