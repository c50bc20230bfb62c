/*
 * Builds raw SQL text queries on the connection from BaseClass.GetConnection and returns DataSets
 * for employee screens. It covers one level of the department tree with its employees, a ten-table
 * detail sheet for one employee, and a supervisor's team with one daily parameter value. It also
 * lists the daily parameters and leave types, and writes a single daily parameter value. Each
 * method creates its own command or adapter, and the only state shared between methods comes
 * through BaseClass (the connection and the current user's flags). The daily-parameter methods
 * work together: GetDaielyAttParam supplies parameter GUIDs,
 * GetEmpsPerformanceEvaluationOfSupervisor reads values for a day, and SetDaielyAttParam replaces
 * one value.
 */
namespace DataAccess
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	

	public class EmpWebInfoData: BaseClass
		{


		/// <summary>
		/// Returns four unnamed result sets, so the tables get the default names Table, Table1,
		/// Table2 and Table3. They are, in order: the child departments of parentGUID, the
		/// employees directly in that department, the department one level above it, and the
		/// department itself. The first set comes from prcDepartment_GetListForTree, which receives
		/// the user's flag and admin bit, so only departments that procedure returns for this user
		/// appear.
		/// </summary>
		public static DataSet GetDirectEmpAndDept(Guid parentGUID)
		{
			DataSet ds;
			SqlConnection conn;
			SqlDataAdapter cmd;

			ds = new DataSet();
			conn = (SqlConnection)BaseClass.GetConnection();
			cmd = new SqlDataAdapter();
			cmd.SelectCommand = new SqlCommand("", conn);
			cmd.SelectCommand.CommandType = System.Data.CommandType.Text;
			// INSERT EXEC needs the procedure's output columns to match @t in count and order;
			// otherwise the whole batch fails. Ordering by LEN(Code) and then Code sorts
			// numeric-looking codes naturally, for example "1", "2", "10" instead of "1", "10",
			// "2".
			cmd.SelectCommand.CommandText = @"
--declare @UserFlag bigint
--set @UserFlag = 0x1
--declare @ParentGUID uniqueidentifier
--set @ParentGUID = 0x00
--declare @isAdmin bit
--set @isAdmin = 0



	Declare @t table(
		GUID uniqueidentifier, 
		ParentGUID uniqueidentifier, 
		Name varchar(250)  COLLATE Arabic_CI_AS, 
		LatinName varchar(250)  COLLATE Arabic_CI_AS,
		Code varchar(250)  COLLATE Arabic_CI_AS, 
		CodeName varchar(250)  COLLATE Arabic_CI_AS, 
		LenCode int
	)

	INSERT INTO @T exec prcDepartment_GetListForTree @UserFlag, @isAdmin
	

		SELECT 
			d.GUID, 
			d.ParentGUID, 
			d.Name, 
			d.LatinName,
			d.Code, 
			d.Code + ' - ' + d.Name As CodeName, 
			Len(d.Code) AS LenCode
		FROM 
			@t AS d
		where ParentGUID = @ParentGUID
		ORDER BY LEN(Code), Code

	/*
	if (@isAdmin = 1)
		SELECT 
			d.GUID, 
			ParentGUID, 
			Name, 
			LatinName,
			Code, 
			Code + ' - ' + Name As CodeName, 
			Len(Code) AS LenCode
		FROM 
			DepartmentHierarchy AS d
		where ParentGUID = @ParentGUID
		ORDER BY LEN(Code), Code
	else
		SELECT 
			d.GUID, 
			ParentGUID, 
			Name, 
			LatinName,
			Code, 
			Code + ' - ' + Name As CodeName, 
			Len(Code) AS LenCode
		FROM 
			DepartmentHierarchy AS d
			INNER JOIN Security AS s ON s.GUID = d.GUID AND s.BrowseFlag & @UserFlag <> 0
		where ParentGUID = @ParentGUID
	*/


    select 
		e.GUID, e.code, e.CardNum, e.Name, CardNum

		from 
	Employee as e 
	WHERE 
        e.DepartmentGUID = @ParentGUID
    ORDER BY Len(Code), Code
                
	select 
        ac.ParentGUID, ac.GUID, ac.Name
	FROM
	    DepartmentHierarchy as ac 
    where GUID = 
    (        
        select top 1
            ParentGUID
		from 
		DepartmentHierarchy
		WHERE GUID = @ParentGUID
    )

    if (@ParentGUID = 0x00)
        select cast(0x00 as uniqueidentifier) as ParentGUID, cast(0x00 as uniqueidentifier) as GUID, '' as Name
    else            
        select d.ParentGUID, d.GUID, d.Name, d.Code
		from 
			DepartmentHierarchy as d
		WHERE GUID = @ParentGUID
";
            // GetCurrentUserInfo is called once per value. m_Flag and m_AllRec feed the
            // procedure's @UserFlag and @isAdmin arguments.
            cmd.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            cmd.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
            // AddWithValue infers uniqueidentifier from the Guid. The fourth result set switches
            // to a single placeholder row when this value passes the SQL's 0x00 comparison.
            cmd.SelectCommand.Parameters.AddWithValue("@ParentGUID", parentGUID);

            // Fill opens the connection if it is closed and restores that state afterwards. Each
            // SELECT in the batch becomes one table, in batch order.
            cmd.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Returns ten result sets in the order of the --0 to --9 markers in the SQL. They are
        /// renamed by position below, so adding, removing or reordering a SELECT shifts every later
        /// name. The Employee set uses inner joins, so an employee without a matching department or
        /// calc template gives an empty first table while the other sets may still have rows. The
        /// Loan set adds up loan values, payments, and installments from locked months only. A loan
        /// with no start month shows "/" as its StartMonth. The EmpTimeState set keeps only State =
        /// 1 rows, and its cast columns have no SQL names.
        /// </summary>
        public static DataSet GetDetailOfEmp(Guid GUID)
        {
            DataSet ds;
            SqlConnection conn;
            SqlDataAdapter cmd;

            ds = new DataSet();
            conn = (SqlConnection)BaseClass.GetConnection();
            cmd = new SqlDataAdapter();
            cmd.SelectCommand = new SqlCommand("", conn);
            cmd.SelectCommand.CommandType = System.Data.CommandType.Text;
            cmd.SelectCommand.CommandText = @"
--declare @GUID uniqueidentifier
--set @GUID = '15EE07C4-BAFD-4073-895B-0B587BBC19D9'


--Employee
--0
SELECT 
	e.GUID, 
	DepartmentGUID, 
	e.Name, 
	e.LatinName,
	e.Code, 
	--e.Code + ' - ' + e.Name As CodeName, 
	--Len(e.Code) AS LenCode,
	--Type,
	d.Code as DeptCode,
	d.Name as DeptName,
	--ct.Code as CalcTemplateCode,
	ct.Name as CalcTemplateName
FROM 
	employee as e
	inner join DepartmentHierarchy as d on d.Guid = e.DepartmentGUID
	inner join CalcTemplate as ct on ct.Guid = e.CalcTemplateGUID
where 
    e.GUID = @GUID
--------------------------------
--DepartmentHierarchy
--1
select 
    d.ParentGUID, d.GUID, d.Code, d.Name
FROM
	DepartmentHierarchy as d 
where GUID = 
(        
    select top 1
        DepartmentGUID
	from 
	Employee
	WHERE GUID = @GUID
)
--------------------------------
--EmpAttendanceSys
--2
select eas.Date, asys.Code, asys.Name 
from 
	EmpAttendanceSys as eas
	inner join vwAttSysAndPeriod as asys on asys.GUID = eas.AttendanceSysGUID
where
	EmpGUID = @GUID
ORDER BY eas.Date, asys.Number

--EmpWorkState
--3
select 
	  ews.Date
	--, ws.Code
	, ws.Name 
from 
	EmpWorkState as ews
	inner join WorkState as ws on ws.GUID = ews.WorkStateGUID
where
	EmpGUID = @GUID
ORDER BY ews.Date, ws.Number



--EmpInfo
--4
select 
	e.*,
	--co.Code as CompCode,
	co.Name as CompName,
	co.*
from 
	EmpInfo as e
	LEFT join CompInfo as co on co.Guid = e.CompGUID
	where
	e.GUID = @GUID

-- EmpExt1
--5
select 
	e.*,
	j.Code as JobCode,
	j.Name as JobName,
	cl.Code as ClassCode,
	cl.Name as ClassName,
	sv.Code as SupervisorCode,
	sv.Name as SupervisorName	
from 
	EmpExt1 as e
	LEFT join Jobs as j on j.Guid = e.JobGUID
	LEFT join Class as cl on cl.Guid = e.DegreeGUID
	LEFT join Employee as sv on sv.Guid = e.SupervisorGUID

	where
	e.EmpGUID = @GUID



-- EmpCustomParam
--6
select 
	e.*,
	--p.Code as ParamCode,
	p.Name as ParamName
from 
	EmpCustomParam as e
	inner join AttendanceParam as p on p.Guid = e.ParamGUID
	where
	e.EmpGUID = @GUID
Order by e.Date

-- EmpTimeState
--7
select 
	ts.Name as TimeStateName
	, cast(e.StartDate as Date)
	, cast(e.EndDate as Date)
	, cast(e.StartTime as Time)
	, cast(e.EndTime as Time)
from 
	EmpTimeState as e
	inner join TimeState as ts on ts.Guid = e.TimeStateGUID
	where
	State = 1 
	AND e.EmpGUID = @GUID


-- Loan
-- 8
select 
lt.Name
, l.Date
, isnull((select sum(Value) from LoanValue where LoanGUID = l.GUID), 0) as LoanValue
, l.Value
, isnull((select sum(Value) from LoanPayment where LoanGUID = l.GUID), 0) as Payment
, isnull((
select sum(ls.Value) 
from 
	LoanInstallment as ls
	inner join Month as m on m.GUID = ls.MonthGUID
where 
	LoanGUID = l.GUID
	AND m.Locked = 1

), 0) 
as Installment
, isnull(cast(m.Month as varchar), '') + '/' + isnull(cast(m.Year as varchar), '') as StartMonth
, MonthPayment

from 
	Loan as l
	inner join AttendanceParam as lt on lt.GUID = l.TypeGUID
	left join month as m on m.GUID = l.StartMonth
WHERE
	l.EmpGUID = @GUID


-- MonthlyResult
-- 9
select 	
	  ap.Name as ParamName
	--, ap.ValueType
	, isnull(cast(m.Month as varchar), '') + '/' + isnull(cast(m.Year as varchar), '') as Month
	, emap.Value

from 
	MonthEmpAttendanceParam as emap
	inner join AttendanceParam as ap on ap.GUID = emap.AttendanceParamGUID
	inner join month as m on m.GUID = emap.MonthGUID
WHERE
	emap.EmpGUID = @GUID
order by
m.Year, m.Month,
Len(ap.Code), ap.Code
";
            cmd.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            cmd.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
            cmd.SelectCommand.Parameters.AddWithValue("@GUID", GUID);

            // An unknown GUID still yields all ten tables, just empty, so the renames below do not
            // go out of range.
            cmd.Fill(ds);

            // These names are how callers find each set, and they must stay in step with the
            // SELECT order above.
            ds.Tables[0].TableName = "Employee";
            ds.Tables[1].TableName = "DepartmentHierarchy";
            ds.Tables[2].TableName = "EmpAttendanceSys";
            ds.Tables[3].TableName = "EmpWorkState";
            ds.Tables[4].TableName = "EmpInfo";
            ds.Tables[5].TableName = "EmpExt1";
            ds.Tables[6].TableName = "EmpCustomParam";
            ds.Tables[7].TableName = "EmpTimeState";
            ds.Tables[8].TableName = "Loan";
            ds.Tables[9].TableName = "MonthlyResult";


            return ds;
        }

        /// <summary>
        /// Lists every employee returned by fnGetList_EmpOfSupervisor for the supervisor, together
        /// with that employee's value of one daily parameter on one day. The left join keeps
        /// employees with no recorded value; their Date and Value come back as DBNull.
        /// </summary>
        public static DataSet GetEmpsPerformanceEvaluationOfSupervisor(Guid supervisorGUID, Guid paramGUID, DateTime date)
        {
            DataSet ds;
            SqlConnection conn;
            SqlDataAdapter cmd;

            ds = new DataSet();
            conn = (SqlConnection)BaseClass.GetConnection();
            cmd = new SqlDataAdapter();
            cmd.SelectCommand = new SqlCommand("", conn);
            cmd.SelectCommand.CommandType = System.Data.CommandType.Text;
            cmd.SelectCommand.CommandText = @"
--declare @SupervisorGUID uniqueidentifier
--set @SupervisorGUID = 0x00
--declare @Date datetime
--set @Date = CAST( GETDATE() AS Date )

--declare @ParamGUID uniqueidentifier
--set @ParamGUID = 0x00

	SELECT
		e.GUID, e.Code, e.CardNum, e.LatinName, e.Name, pe.Date, pe.Value
	from 
		Employee as e 
		inner join fnGetList_EmpOfSupervisor(@SupervisorGUID)  as emps on emps.GUID = e.GUID
		left join EmpCustomParamDaily as pe 
		on 
				pe.EmpGUID = e.guid 
				and pe.Date = @Date 
				and pe.ParamGUID = @ParamGUID
    ORDER BY Len(e.Code), e.Code
";
            cmd.SelectCommand.Parameters.AddWithValue("@SupervisorGUID", supervisorGUID);
            cmd.SelectCommand.Parameters.AddWithValue("@ParamGUID", paramGUID);
            // Only the date part is kept, so a call at 14:30 matches rows stored for that day at
            // midnight. This must agree with the date that SetDaielyAttParam writes.
            cmd.SelectCommand.Parameters.AddWithValue("@Date", new DateTime(date.Year, date.Month, date.Day));
            cmd.Fill(ds);
            return ds;
        }
        /// <summary>
        /// Returns two tables: the distinct attendance parameters linked to calc templates of type
        /// 12, and the leave types with TimeStateType 1, ordered by code length and then code.
        /// Unlike the other methods, any failure in Fill yields null instead of an exception, so
        /// callers must check for null.
        /// </summary>
        public static DataSet GetDaielyAttParam()
        {
            DataSet ds;
            SqlConnection conn;
            SqlDataAdapter cmd;

            ds = new DataSet();
            conn = (SqlConnection)BaseClass.GetConnection();
            cmd = new SqlDataAdapter();
            cmd.SelectCommand = new SqlCommand("", conn);
            cmd.SelectCommand.CommandType = System.Data.CommandType.Text;
            cmd.SelectCommand.CommandText = @"
select distinct ap.GUID, ap.Name 
from 
	AttParamCalcTemplate as apct 
	inner join AttendanceParam as ap on ap.GUID = apct.AttParamGUID
where 
	apct.Type = 12
---------------------------------------------
-------- List Of Leave Type
SELECT ts.GUID, Code, HourlyDaily, ts.Name 
FROM TimeState as ts 
WHERE TimeStateType = 1
order by len(Code), Code

";
            try
            {
                cmd.Fill(ds);
                return ds;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Replaces an employee's value of one daily parameter for one day by deleting any rows for
        /// that employee, parameter and day, then inserting one new row. The insert lists no
        /// columns, so it depends on the table's column order: a new id, employee, parameter,
        /// value, date, then an empty string. ExecuteNonQuery does not open the connection itself,
        /// so this relies on GetConnection handing back an open one.
        /// </summary>
        public static bool SetDaielyAttParam(Guid paramGUID, Guid empGUID, DateTime date, int value)
        {
            SqlConnection conn;
            SqlCommand cmd;

            conn = (SqlConnection)BaseClass.GetConnection();
            cmd = new SqlCommand("", conn);
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = @"
DELETE EmpCustomParamDaily 
where 
	EmpGUID = @EmpGUID
	AND
	ParamGUID = @ParamGUID
	AND
	Date = @Date

insert into EmpCustomParamDaily 
select
	newid(), @EmpGUID, @ParamGUID, @Value, @Date, ''
";
            cmd.Parameters.AddWithValue("@ParamGUID", paramGUID);
            cmd.Parameters.AddWithValue("@EmpGUID", empGUID);
            // The time is dropped, for example 09:15 becomes midnight of the same day, so the
            // delete and the later reads match on the day alone.
            cmd.Parameters.AddWithValue("@Date", new DateTime(date.Year, date.Month, date.Day));
            cmd.Parameters.AddWithValue("@Value", value);
            cmd.ExecuteNonQuery();

            // Returning true carries no information, because a failure surfaces as an exception
            // from ExecuteNonQuery before this line.
            return true;
        }

    }
}
