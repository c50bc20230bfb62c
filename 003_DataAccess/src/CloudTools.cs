/*
 * Static helpers that read and write a SQL Server database of departments, jobs, calculation
 * templates, employees, supervisor links and leave requests. Each read builds a SqlCommand on the
 * connection from BaseClass.GetConnection, fills a new DataTable through a SqlDataAdapter, and
 * returns the table or a value from its first row. Most list readers take an optional UserInfo and
 * use GetCurrentUserInfo when it is null. The admin or all-records flags choose an unfiltered
 * query; otherwise a join on Security keeps only rows whose BrowseFlag shares a bit with the
 * user's m_Flag. The write helpers build INSERT or UPDATE text from a DataRow's columns, and the
 * leave-request methods log state changes and copy a request into EmpTimeState.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DataAccess
{
    //--------------------------------------------------------------------------

	public class CloudTools : BaseClass
    {
        //-----------------------------------------------------------------------
        public static DataTable GetDeptsList(UserInfo userInfo = null)
        {
            // اگر کاربر جاری قبلاً لاگین کرده باشد
            // در صورت ارسال نال؛ کاربر جاری ارسال می شوند
            UserInfo m_UserInfo = userInfo == null ? GetCurrentUserInfo() : userInfo;

            DataTable dtst = new DataTable("Emp");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();
         
            // The adapter reuses this connection through SelectCommand, and Fill opens and closes
            // it if it is closed.
            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;
            // With @AllRec nonzero every department is returned; otherwise the inner join on
            // Security keeps only departments with a Security row whose BrowseFlag shares at least
            // one bit with @Flag. Two self left joins add the parent and grandparent names, empty
            // when missing. Ordering by code length and then by code sorts numeric codes
            // naturally, so code 9 comes before 10, where plain string order would put 10 first.
            myCommand.CommandText =
                @"
if (@AllRec <> 0)
	select 
		d.*,
		isnull(d1.Name, '') as Parent1Dept,
		isnull(d2.Name, '') as Parent2Dept

	from 
		DepartmentHierarchy as d 
		Left join DepartmentHierarchy as d1 on d1.GUID = d.ParentGUID
		Left join DepartmentHierarchy as d2 on d2.GUID = d1.ParentGUID
	Order bY Len(d.Code), d.Code
else
	select 
		d.*,
		isnull(d1.Name, '') as Parent1Dept,
		isnull(d2.Name, '') as Parent2Dept

	from 
		DepartmentHierarchy as d 
		inner join Security as s on s.GUID = d.GUID AND (s.BrowseFlag & @Flag) <> 0
		Left join DepartmentHierarchy as d1 on d1.GUID = d.ParentGUID
		Left join DepartmentHierarchy as d2 on d2.GUID = d1.ParentGUID
	Order bY Len(d.Code), d.Code
";

            // A bool parameter is sent as a bit, so the IF sees 1 when the user is admin or has
            // the all-records flag, and 0 otherwise.
            myCommand.Parameters.AddWithValue("@AllRec", (m_UserInfo.m_Admin || m_UserInfo.m_AllRec));
            // @Flag is supplied even when the unfiltered branch runs, because the whole batch is
            // parsed before the IF chooses a branch, so every variable named in either branch must
            // be declared.
            myCommand.Parameters.AddWithValue("@Flag", m_UserInfo.m_Flag);           

            DataSet ds = new DataSet();
            adapter.Fill(dtst);
            return dtst;
        }

        //-----------------------------------------------------------------------
        public static int GetEmpCountIsUserSupervisor(Guid empGUID)
        {
            DataTable dtst = new DataTable("Emp");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;
            // Counts the employees one or two supervisor levels below @EmpGUID. Each EmpExt1 row
            // e1 is paired with the EmpExt1 row e2 of its supervisor, and the pair counts when
            // @EmpGUID supervises e1 directly or supervises e1's supervisor. For example, if A
            // supervises B, B supervises C, and all three have EmpExt1 rows, the result for A is
            // 2: B matches directly and C matches through B. Because the join is inner, an e1 row
            // counts only if its supervisor also has an EmpExt1 row.
            myCommand.CommandText = 
@"
--declare @EmpGUID uniqueidentifier
--set @EmpGUID = 'A6A1E66F-91B4-4BD8-BD64-9F175516C031'


select 
	isnull(count(*), 0) as EmpCount 
from 
	EmpExt1 as e1
	inner join EmpExt1 as e2 on e1.SupervisorGUID = e2.EmpGUID
	where 
	e1.superVisorGUID = @EmpGUID
	OR
	e2.superVisorGUID = @EmpGUID
";
            
            myCommand.Parameters.AddWithValue("@EmpGUID", empGUID);
            
            DataSet ds = new DataSet();
            adapter.Fill(dtst);

            // An aggregate with no GROUP BY always returns one row, so Rows[0] exists. COUNT
            // yields an int, which matches the unboxing cast, and a count of zero returns 0.
            if (dtst != null && (int)dtst.Rows[0]["EmpCount"] > 0)
            {
                return (int)dtst.Rows[0]["EmpCount"];
            }
            else
            {
                return 0;
            }                        
        }

        public static DataTable GetJobsList(UserInfo userInfo = null)
        {
            // اگر کاربر جاری قبلاً لاگین کرده باشد
            // در صورت ارسال نال؛ کاربر جاری ارسال می شوند
            UserInfo m_UserInfo = userInfo == null ? GetCurrentUserInfo() : userInfo;

            DataTable dtst = new DataTable("Jobs");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;
            // Has the same shape as the department query, applied to Jobs. The Security filter
            // applies unless @AllRec is nonzero, and the parent and grandparent job names are
            // returned as Parent1Job and Parent2Job.
            myCommand.CommandText =
                @"
if (@AllRec <> 0)
	select 
		d.*,
		isnull(d1.Name, '') as Parent1Job,
		isnull(d2.Name, '') as Parent2Job

	from 
		Jobs as d 
		Left join Jobs as d1 on d1.GUID = d.ParentGUID
		Left join Jobs as d2 on d2.GUID = d1.ParentGUID
	Order bY Len(d.Code), d.Code
else
	select 
		d.*,
		isnull(d1.Name, '') as Parent1Job,
		isnull(d2.Name, '') as Parent2Job

	from 
		Jobs as d 
		inner join Security as s on s.GUID = d.GUID AND (s.BrowseFlag & @Flag) <> 0
		Left join Jobs as d1 on d1.GUID = d.ParentGUID
		Left join Jobs as d2 on d2.GUID = d1.ParentGUID
	Order bY Len(d.Code), d.Code
";

            myCommand.Parameters.AddWithValue("@AllRec", (m_UserInfo.m_Admin || m_UserInfo.m_AllRec));
            myCommand.Parameters.AddWithValue("@Flag", m_UserInfo.m_Flag);

            DataSet ds = new DataSet();
            adapter.Fill(dtst);
            return dtst;
        }

        //-----------------------------------------------------------------------
        public static DataTable GetCalcTemplateList(UserInfo userInfo = null)
        {
            // اگر کاربر جاری قبلاً لاگین کرده باشد
            // در صورت ارسال نال؛ کاربر جاری ارسال می شوند
            UserInfo m_UserInfo = userInfo == null ? GetCurrentUserInfo() : userInfo;

            DataTable dtst = new DataTable("Emp");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;
            // The two branches differ only in the Security join, which matches on the template's
            // own GUID. A template with no Security row is therefore hidden whenever @AllRec is 0.
            myCommand.CommandText =
                @"
if (@AllRec <> 0)
	select 
		d.*

	from 
		CalcTemplate as d 
	Order bY Len(d.Code), d.Code
else
	select 
		d.*

	from 
		CalcTemplate as d 
		inner join Security as s on s.GUID = d.GUID AND (s.BrowseFlag & @Flag) <> 0
	Order bY Len(d.Code), d.Code
";

            myCommand.Parameters.AddWithValue("@AllRec", (m_UserInfo.m_Admin || m_UserInfo.m_AllRec));
            myCommand.Parameters.AddWithValue("@Flag", m_UserInfo.m_Flag);

            DataSet ds = new DataSet();
            adapter.Fill(dtst);
            return dtst;
        }

        //-----------------------------------------------------------------------
        public static DataTable GetEmpsList(UserInfo userInfo = null)
        {
            // اگر کاربر جاری قبلاً لاگین کرده باشد
            // در صورت ارسال نال؛ کاربر جاری ارسال می شوند
            UserInfo m_UserInfo = userInfo == null ? GetCurrentUserInfo() : userInfo;

            DataTable dtst = new DataTable("Emp");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;

            // In both branches the inner join to DepartmentHierarchy drops employees whose
            // DepartmentGUID matches no department. Dept, Parent1Dept and Parent2Dept give the
            // employee's department and the two levels above it, empty when a level is missing.
            myCommand.CommandText =
                @"

if (@AllRec <> 0)
	select 
		e.*,
		isnull(d.Name, '') as Dept,
		isnull(d1.Name, '') as Parent1Dept,
		isnull(d2.Name, '') as Parent2Dept

	from 
		Employee as e
		inner join DepartmentHierarchy as d on d.GUID = e.DepartmentGUID
		Left join DepartmentHierarchy as d1 on d1.GUID = d.ParentGUID
		Left join DepartmentHierarchy as d2 on d2.GUID = d1.ParentGUID
	Order bY Len(e.Code), e.Code
else
	select 
		e.*,
		isnull(d.Name, '') as Dept,
		isnull(d1.Name, '') as Parent1Dept,
		isnull(d2.Name, '') as Parent2Dept

	from 
		Employee as e
		inner join Security as s on s.GUID = e.GUID AND (s.BrowseFlag & @Flag) <> 0
		inner join DepartmentHierarchy as d on d.GUID = e.DepartmentGUID
		Left join DepartmentHierarchy as d1 on d1.GUID = d.ParentGUID
		Left join DepartmentHierarchy as d2 on d2.GUID = d1.ParentGUID
	Order bY Len(e.Code), e.Code
";
            myCommand.Parameters.AddWithValue("@AllRec", (m_UserInfo.m_Admin || m_UserInfo.m_AllRec));
            myCommand.Parameters.AddWithValue("@Flag", m_UserInfo.m_Flag);

            DataSet ds = new DataSet();
            adapter.Fill(dtst);
            return dtst;
        }

        //-----------------------------------------------------------------------
        public static DataTable GetEmpListForDropDown(UserInfo userInfo = null)
        {
            // اگر کاربر جاری قبلاً لاگین کرده باشد
            // در صورت ارسال نال؛ کاربر جاری ارسال می شوند
            UserInfo m_UserInfo = userInfo == null ? GetCurrentUserInfo() : userInfo;

            DataTable dtst = new DataTable("Emp");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;

            if (m_UserInfo.m_UserType == 3)     // ویژه رهبران
            {

                // Returns the user's own Employee row plus every employee the user supervises
                // directly or at the second level through EmpExt1. UNION removes duplicate rows,
                // so an employee reached by more than one path appears once. The outer select only
                // applies the code ordering to the combined set.
                string SQL =
                    @"
select * from 
(
SELECT 
	e.* 
FROM 
	Employee AS e WHERE GUID = @EmpGUID
union 
select 
	e.* 
from 
	employee as e 
    left join EmpExt1 as e1 on e1.EmpGUID = e.GUID 
    Left Join EmpExt1 as e2 on e2.EmpGUID = e1.SupervisorGUID
where 
    e1.SupervisorGUID = @EmpGUID
    OR
    e2.SupervisorGUID = @EmpGUID
) as e
Order bY Len(Code), Code

";

                myCommand.CommandText = SQL;
                // The employee GUID, not the user GUID m_Guid, is bound here because the query
                // compares it with Employee.GUID and EmpExt1.SupervisorGUID.
                myCommand.Parameters.AddWithValue("@EmpGUID", m_UserInfo.m_EmpGUID);
            }
            else if (m_UserInfo.m_Admin || m_UserInfo.m_AllRec)
            {
                // Admin or all-records users get every employee, with no Security join and no
                // parameters.
                myCommand.CommandText = "SELECT e.* FROM Employee AS e ORDER BY Len(e.Code), e.Code";
            }
            else
            {
                // Other users see only employees whose Security.BrowseFlag shares a bit with their
                // flag. For example, flag 6 matches a BrowseFlag of 2 or 4 but not 1.
                long flag = m_UserInfo.m_Flag;

                myCommand.CommandText = "SELECT e.* FROM Employee AS e ";
                // T-SQL applies & before <>, so this condition without parentheses means
                // (BrowseFlag & @Flag) <> 0, the same test as the parenthesised one in the other
                // queries.
                myCommand.CommandText += "INNER JOIN Security AS s ON s.GUID = e.GUID AND s.BrowseFlag & @Flag <> 0";
                myCommand.CommandText += " ORDER BY Len(e.Code), e.Code";
                myCommand.Parameters.AddWithValue("@Flag", flag);
            }

            DataSet ds = new DataSet();
            adapter.Fill(dtst);
            return dtst;
        }

        //-----------------------------------------------------------------------
        public static DataTable GetLeaveTypes()
        {
            DataTable dtst = new DataTable("LeaveTypes");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;
            // Returns every TimeState row of type 5, with no per-user filtering and no ordering.
            myCommand.CommandText =
                "select * from TimeState where type = 5";

            DataSet ds = new DataSet();
            adapter.Fill(dtst);
            return dtst;
        }

        public static void InsertIntoTable(DataTable table, string tableName)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandType = CommandType.Text;
            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();

            // Select() with no filter returns an array of the current rows, so rows marked Deleted
            // are not inserted.
            DataRow[] drs = table.Select();
            try
            {
                foreach (DataRow r in drs)
                {
                    // Without the clear, the parameters from the previous row would be sent again
                    // alongside the new ones with the same names.
                    myCommand.Parameters.Clear();
                    myCommand.CommandText = "INSERT INTO " + tableName + " SELECT ";

                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        myCommand.CommandText += table.Columns[i].ColumnName + " = @" + table.Columns[i].ColumnName + ",";
                        // A DBNull cell value is sent as SQL NULL.
                        myCommand.Parameters.Add(new SqlParameter("@" + table.Columns[i].ColumnName, r[table.Columns[i].ColumnName]));
                    }

                    // Removes the comma left after the last column. A DataTable with no columns
                    // would leave the text ending in "SELECT ", which the server cannot parse.
                    myCommand.CommandText = myCommand.CommandText.TrimEnd(new char[] { ',' });
                    myCommand.ExecuteNonQuery();
                }


                
            }
            catch (SqlException e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Single-row version that takes its columns from the row's owning table. Each name is
        /// wrapped in brackets so that names containing spaces or reserved words still parse as
        /// aliases. As in the table overload, values are assigned to the target's columns by
        /// position.
        /// </summary>
        public static void InsertIntoTable(DataRow r, string tableName)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandType = CommandType.Text;
            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();

            try
            {
                myCommand.CommandText = "INSERT INTO " + tableName + " SELECT ";

                for (int i = 0; i < r.Table.Columns.Count; i++)
                {
                    myCommand.CommandText += " [" + r.Table.Columns[i].ColumnName + "] = @" + r.Table.Columns[i].ColumnName + ",";
                    myCommand.Parameters.Add(new SqlParameter("@" + r.Table.Columns[i].ColumnName, r[r.Table.Columns[i].ColumnName]));
                }

                myCommand.CommandText = myCommand.CommandText.TrimEnd(new char[] { ',' });
                myCommand.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                throw e;
            }
        }

        public static void UpdateRowInTable(DataRow r, string tableName)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandType = CommandType.Text;
            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();

            try
            {
                myCommand.CommandText = "UPDATE " + tableName + " SET ";

                for (int i = 0; i < r.Table.Columns.Count; i++)
                {
                    myCommand.CommandText += " [" + r.Table.Columns[i].ColumnName + "] = @" + r.Table.Columns[i].ColumnName + ",";
                    myCommand.Parameters.Add(new SqlParameter("@" + r.Table.Columns[i].ColumnName, r[r.Table.Columns[i].ColumnName]));
                }

                myCommand.CommandText = myCommand.CommandText.TrimEnd(new char[] { ',' });
                // Appended after the trailing comma is trimmed so that the SET list stays valid.
                // The WHERE clause matches on the row's current GUID value.
                myCommand.CommandText += " WHERE GUID = @GUID";
                myCommand.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                throw e;
            }
        }


        public static String GetEmpDepartmentPath(Guid g)
        {
            DataTable dtst = new DataTable("LeaveTypes");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;
            // The scalar function receives the employee's DepartmentGUID and returns the path for
            // that department.
            myCommand.CommandText = "select dbo.fnGetDepartmentPath(DepartmentGUID) from Employee where guid = @EmpGUID";
            myCommand.Parameters.Add(new SqlParameter("@EmpGUID", g));

            DataSet ds = new DataSet();
            adapter.Fill(dtst);

            // Reads the first cell of the first row. The caller must pass the GUID of an existing
            // employee whose path result is not NULL, because there is no row check before the
            // string cast.
            return (string)dtst.Rows[0][0];

        }

        //-----------------------------------------------------------------------
        public static DataTable GetLeaveRequestList(UserInfo userInfo = null)
        {
            // اگر کاربر جاری قبلاً لاگین کرده باشد
            // در صورت ارسال نال؛ کاربر جاری ارسال می شوند
            UserInfo m_UserInfo = userInfo == null ? GetCurrentUserInfo() : userInfo;

            DataTable dtst = new DataTable("Emp");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;

            if (m_UserInfo.m_UserType == 3)     // ویژه رهبران
            {
                // Returns pending requests, with State from 0 to 98, for the user and for
                // employees one or two supervisor levels below them. The derived table e gathers
                // those employees with their department, parent department and both supervisor
                // GUIDs, and the inner join on e.GUID keeps only their requests. In every branch
                // the inner join to TimeState drops requests whose TimeStateGUID has no match.
                string SQL =
                    @"
--declare @EmpGUID uniqueidentifier
--set @EmpGUID = 'A6A1E66F-91B4-4BD8-BD64-9F175516C031'


select 
	r.*, e.Code as EmpCode, e.Name as EmpName
	, e.DeptName as DeptName, e.ParentDeptName as ParentDeptName
	, ts.Name as LeaveTypeName, u.LoginName as UserName
	,L1SupervisorGUID
	,L2SupervisorGUID
from 
	LeaveRequest as r
	inner join
		(
		select 
			e.*, d.Name as DeptName, d2.Name as ParentDeptName 
			, e1.SupervisorGUID as L1SupervisorGUID
			, e2.SupervisorGUID as L2SupervisorGUID
		from 
			employee as e 
            inner join DepartmentHierarchy as d on d.GUID = e.DepartmentGUID
            left join DepartmentHierarchy as d2 on d2.GUID = d.ParentGUID
			left join EmpExt1 as e1 on e1.EmpGUID = e.GUID 
			left join EmpExt1 as e2 on e2.EmpGUID = e1.SupervisorGUID 
            where 
                e1.SupervisorGUID = @EmpGUID 
                OR e2.SupervisorGUID = @EmpGUID
                OR e.GUID = @EmpGUID
		) as e
	on e.GUID = r.EmpGUID
    Inner join TimeState as ts on ts.GUID = r.TimeStateGUID
    left join Users as u on u.GUID = r.EnteredUserGUID

WHERE
    r.State >= 0 AND r.State < 99   -- Not Aprover AND Not Rejected
ORDER BY r.Number

";

                myCommand.CommandText = SQL;

                myCommand.Parameters.AddWithValue("@EmpGUID", m_UserInfo.m_EmpGUID); 
            }
            else if (m_UserInfo.m_AllRec)
            {
                // Only m_AllRec is tested here. An admin without that flag goes to the last
                // branch, where the Security join is left out for admins, so the admin still sees
                // every pending request.
                string SQL =
@"
select 
	r.*, e.Code as EmpCode, e.Name as EmpName
	, d.Name as DeptName, d2.Name as ParentDeptName
	, ts.Name as LeaveTypeName, u.LoginName as UserName

	,e1.SupervisorGUID as L1SupervisorGUID
	,e2.SupervisorGUID as L2SupervisorGUID
from 
	LeaveRequest as r
    INNER JOIN employee as e on e.GUID = r.EmpGUID
    inner join DepartmentHierarchy as d on d.GUID = e.DepartmentGUID
    left join DepartmentHierarchy as d2 on d2.GUID = d.ParentGUID
    Inner join TimeState as ts on ts.GUID = r.TimeStateGUID
    left join Users as u on u.GUID = r.EnteredUserGUID

    left join EmpExt1 as e1 on e1.EmpGUID = e.GUID 
    left join EmpExt1 as e2 on e2.EmpGUID = e1.SupervisorGUID 

WHERE
    r.State >= 0 AND r.State < 99   -- Not Aprover AND Not Rejected
ORDER BY r.Number

";
                myCommand.CommandText = SQL;
            }
            else
            {
                long flag = m_UserInfo.m_Flag;

                // L1SupervisorGUID is the employee's supervisor and L2SupervisorGUID that
                // supervisor's supervisor, both taken from the left-joined EmpExt1 rows and NULL
                // where those rows are missing.
                string SQL =
@"
select 
	r.*, e.Code as EmpCode, e.Name as EmpName
	, d.Name as DeptName, d2.Name as ParentDeptName
	, ts.Name as LeaveTypeName, u.LoginName as UserName
	,e1.SupervisorGUID as L1SupervisorGUID
	,e2.SupervisorGUID as L2SupervisorGUID
from 
	LeaveRequest as r
    INNER JOIN employee as e on e.GUID = r.EmpGUID
    inner join DepartmentHierarchy as d on d.GUID = e.DepartmentGUID
    left join DepartmentHierarchy as d2 on d2.GUID = d.ParentGUID
    Inner join TimeState as ts on ts.GUID = r.TimeStateGUID
    left join Users as u on u.GUID = r.EnteredUserGUID
";

                // Inside this branch m_AllRec is always false, so the Security join is added
                // exactly when the user is not an admin.
                if (!m_UserInfo.m_Admin && !m_UserInfo.m_AllRec)
                {
                    SQL += @"
 INNER JOIN Security AS s ON s.GUID = e.GUID AND s.BrowseFlag & @Flag <> 0
";
                }

                SQL += @"
    left join EmpExt1 as e1 on e1.EmpGUID = e.GUID 
    left join EmpExt1 as e2 on e2.EmpGUID = e1.SupervisorGUID 

WHERE
    r.State >= 0 AND r.State < 99   -- Not Aprover AND Not Rejected

	ORDER BY r.Number
";

                myCommand.CommandText = SQL;
                // @Flag is added in both cases. When the admin text leaves out the Security join,
                // the server accepts the unreferenced parameter.
                myCommand.Parameters.AddWithValue("@Flag", flag);   
 

            }

            DataSet ds = new DataSet();
            adapter.Fill(dtst);
            return dtst;
        }

        //-----------------------------------------------------------------------
        public static bool GenLeaveFromLeaveRequest(Guid g, UserInfo userInfo)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandType = CommandType.Text;
            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();

            try
            {

                // Copies the LeaveRequest with GUID @GUID into EmpTimeState under the same GUID,
                // and only if no EmpTimeState row has that GUID yet, so a repeated call for one
                // request inserts once. The SELECT list has no column names on the insert side, so
                // its order must match EmpTimeState's column order. Number is one above the
                // current maximum, or 1 when the table is empty. Type 2 becomes 1, Type 1 becomes
                // 0, and any other Type becomes NULL. State is set to 1 and the approver is
                // @ApprovedUserGUID.
                myCommand.CommandText =
@"
--declare @ApprovedUserGUID uniqueidentifier
--declare @GUID uniqueidentifier
--set @ApprovedUserGUID = 'E6454F49-28E6-4479-8AC2-CC8051179533'
--set @GUID = '3A6AA6C7-A432-49E1-BEB1-D3B695CBD8E9'


if (not exists (select guid from EmpTimeState where guid = @GUID))
insert into EmpTimeState
select
	[GUID]
	, (select isnull(max(Number), 0) + 1 from EmpTimeState)
	, case [Type] when 2 then 1 when 1 then 0 end
	, [EmpGUID]
	, [TimeStateGUID]
	, [StartDate]
	, [EndDate]
	, [StartTime]
	, [EndTime]
	, [InSpecificDays]
	, [InDays]
	, [EnteredUserGUID]
	, @ApprovedUserGUID
	, 0 as [Flag]
	, [Notes]
	, 1 as [State]
	, 0 as [ForAllEmp]
	, null as [ForDepGUID]
	, null as [ForAttSysGUID]
	, null as [ForCalcTemplateGUID]
	, null as [ForClass1]
	, null as [ForClass2]
	, [CreationDate]
	, null as [CurrentResponsable]
	, null as [Rep_emp]
	, 0x00 as [ForJobGUID]
	, 0x00 as [ForClassGUID]
	, 0x00 as [ParentGUID]
	, 0 as  [ForDetEmp]
	, '' as [SubType]
from
	LeaveRequest
where GUID = @GUID
";
                
                myCommand.Parameters.AddWithValue("@GUID", g);
                // A null userInfo records Guid.Empty as the approving user.
                myCommand.Parameters.AddWithValue("@ApprovedUserGUID", (userInfo == null ? Guid.Empty : userInfo.m_Guid));  

                myCommand.ExecuteNonQuery();
                // Returns true whether or not a row was inserted, including when no LeaveRequest
                // has the given GUID. SQL errors propagate as exceptions rather than producing
                // false.
                return true;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }

        //-----------------------------------------------------------------------
        public static void SetLeaveRequestState(Guid leaveRequestGUID, int newState, UserInfo userInfo = null)
        {
            SqlCommand myCommand = new SqlCommand();
            myCommand.CommandType = CommandType.Text;
            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();

            try
            {
                // Logs the change as a LeaveRequestAction row with a new GUID, Type 1, the
                // server's current time and empty notes, then sets the request's State. The values
                // in the insert are positional and follow LeaveRequestAction's column order. The
                // action row is written even if no LeaveRequest has that GUID, because the UPDATE
                // then matches nothing and does not fail.
                myCommand.CommandText =
@"
INSERT INTO LeaveRequestAction 
SELECT 
     newid(),       --[GUID] [uniqueidentifier] NOT NULL,
	 1,             --[Type] [int] Default(0),
	 @GUID,         --[LeaveRequestGUID] [uniqueidentifier] NOT NULL,
	 @NewState,      --[NewState] [int] NOT NULL,
	 GetDate(),     --[ActionDate] [datetime] Default(GetDate()),
	 @UserGUID,     --[UserGUID] [uniqueidentifier] Default(0x00),
	 @Notees        --[Notes] [varchar](250) Default('')
;

Update LeaveRequest
SET
    State = @NewState
WHERE
    GUID = @GUID
";

                myCommand.Parameters.AddWithValue("@GUID", leaveRequestGUID);
                myCommand.Parameters.AddWithValue("@NewState", newState);
                // A null userInfo records Guid.Empty as the acting user.
                myCommand.Parameters.AddWithValue("@UserGUID", (userInfo == null ? Guid.Empty : userInfo.m_Guid));
                myCommand.Parameters.AddWithValue("@Notees", "");

                myCommand.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                throw e;
            }
        }

        //-----------------------------------------------------------------------
        public static DataTable GetLeaveList(UserInfo userInfo, Guid g, DateTime fromDate, DateTime toDate)
        {
            // اگر کاربر جاری قبلاً لاگین کرده باشد
            // در صورت ارسال نال؛ کاربر جاری ارسال می شوند
            UserInfo m_UserInfo = userInfo == null ? GetCurrentUserInfo() : userInfo;

            DataTable dtst = new DataTable("Emp");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;

            // البته خودش هم کنترل می کند؛ ولی خب برای مرتب کردن من دست کاری میکنم که:
            if(fromDate < new DateTime(2000, 1, 1))
            {
                // Earlier values, including DateTime.MinValue, are raised to the floor date,
                // because the SQL datetime type inferred for this parameter cannot hold dates that
                // early.
                fromDate = new DateTime(2000, 1, 1);
            }
            // A toDate before the floor, such as an unset DateTime.MinValue, is treated as having
            // no upper limit and becomes the ceiling rather than the floor. Any later value is
            // capped at the same ceiling.
            if (toDate < new DateTime(2000, 1, 1))
            {
                toDate = new DateTime(9000, 1, 1);
            }
            if (toDate > new DateTime(9000, 1, 1))
            {
                toDate = new DateTime(9000, 1, 1);
            }

            // The stored procedure receives the user's GUID and flag rather than the m_Admin or
            // m_AllRec switch used by the inline queries, and g is passed as the TimeState to
            // list.
            myCommand.CommandText = "prc_web_GetLeaveList";
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Clear();
            myCommand.Parameters.AddWithValue("@UserGUID", m_UserInfo.m_Guid);
            myCommand.Parameters.AddWithValue("@Flag", m_UserInfo.m_Flag);
            myCommand.Parameters.AddWithValue("@TimeStateGUID", g);
            myCommand.Parameters.AddWithValue("@FromDate", fromDate);
            myCommand.Parameters.AddWithValue("@ToDate", toDate);


            DataSet ds = new DataSet();
            adapter.Fill(dtst);
            return dtst;
        }

        //-----------------------------------------------------------------------
        public static DataTable GetHolidayesList()
        {
            DataTable dtst = new DataTable("Emp");
            SqlDataAdapter adapter = new SqlDataAdapter();
            SqlCommand myCommand = new SqlCommand();

            myCommand.Connection = (SqlConnection)BaseClass.GetConnection();
            adapter.SelectCommand = myCommand;

            // Returns every EmpTimeState row of type 4 for all employees, with no user filtering
            // and no ordering.
            myCommand.CommandText = "SELECT * FROM EmpTimeState WHERE Type = 4";
            myCommand.CommandType = CommandType.Text;
            myCommand.Parameters.Clear();

            DataSet ds = new DataSet();
            adapter.Fill(dtst);
            return dtst;
        }



    }
}
