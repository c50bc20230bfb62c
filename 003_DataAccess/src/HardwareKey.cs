/*
 * Holds process-wide license state in static fields and counts the SQL Server sessions using the
 * license. GetAllConnectionsOfLicenseKey reads sys.sysprocesses for sessions whose program_name
 * contains both the key serial and the app name, and returns four result tables. CheckUserCount
 * runs it with m_keySerialNum and m_AppName, so those fields must be set first. It hands the
 * DataSet back through its ref parameter and fails when distinct Windows users or distinct
 * program-name prefixes exceed UserCount.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
namespace DataAccess
{
    /// <summary>
    /// Summary description for HardwareKey.
    /// </summary>
    public class HardwareKey : BaseClass
    {
        /// <summary>
        /// Feature flags, all on by default except the free option. IsFree, IsTimeAtt, IsPayroll
        /// and IsEmpInfo return the first four.
        /// </summary>
        public static bool m_HaveFreeOption = false;
        public static bool m_HaveTimeAttendanceOption = true;
        public static bool m_HavePayrollOption = true;
        public static bool m_HavePersonnel = true;
        public static bool m_HaveAccounting = true;
        public static bool m_HaveStockControl = true;

        public static string m_keySerialNum = "";
        public static int m_MaxEmpCount = 0;
        public static string m_OwnerName = "";
        public static DateTime m_LicensedToDate = DateTime.MaxValue;

        /// <summary>
        /// Limit used by CheckUserCount. With the default of 1, a second distinct user or
        /// program-name prefix fails the check.
        /// </summary>
        public static int UserCount = 1;
        public static string m_AppName = "";

        public static bool IsFree()
        {
            return m_HaveFreeOption;
        }

        public static bool IsTimeAtt()
        {
            return m_HaveTimeAttendanceOption;
        }
        public static bool IsPayroll()
        {
            return m_HavePayrollOption;
        }
        public static bool IsEmpInfo()
        {
            return m_HavePersonnel;
        }

        public static DataSet GetAllConnectionsOfLicenseKey(string licenseSerialNumber, string AppName)
        {
            DataSet DataSet = new DataSet();
            SqlConnection conn = (SqlConnection) GetConnection();
            SqlDataAdapter MyCommand = new SqlDataAdapter();

            // Returns four result sets in order. Set 0 lists each matching session, and set 1
            // counts sessions per non-empty Windows user name. Set 2 counts per program_name cut
            // just before 'UserGUID' with CR and LF removed, and set 3 counts per raw
            // program_name. For example, in 'KEY1 App UserGUID=x' the text 'UserGUID' starts at
            // position 10, so SUBSTRING(...,0,10) keeps the nine characters 'KEY1 App '.
            string SQLString = @"
--declare @LicenseSerialNumber varchar(Max)
--set @LicenseSerialNumber = '%LICENSE_SERIAL_PLACEHOLDER%'
--declare @AppName varchar(Max)
--set @AppName = '%NORDELIX%'

------ 0 ----------------
SELECT 
    DB_NAME(dbid) as DBName, 
    loginame as LoginName,
	program_name as progr,
	hostname,
	nt_username,
	login_time,
	last_batch
FROM
    sys.sysprocesses
WHERE 
    dbid > 0
	AND 
	program_name like @LicenseSerialNumber
	AND 
	program_name like @AppName

------ 1 ----------------
SELECT 
    nt_username,
    count(nt_username) as ConnCount
FROM
    sys.sysprocesses
WHERE 
    nt_username <> '' AND NOT nt_username IS NULL
    AND
    dbid > 0
	AND 
	program_name like @LicenseSerialNumber
	AND 
	program_name like @AppName
Group By nt_username


------ 2 ----------------
SELECT 
    pp,
    count(program_name) as ConnCount
FROM
(
SELECT 
    program_name ,
	
		case
			when CHARINDEX('UserGUID', program_name, 0) > 0 then
				
				REPLACE(REPLACE(
					SUBSTRING(program_name,0, CHARINDEX('UserGUID', program_name, 0))
				, CHAR(13), ''), CHAR(10), '')
				
		else
			REPLACE(REPLACE(
				program_name
			, CHAR(13), ''), CHAR(10), '')
		end as pp
FROM
    sys.sysprocesses
WHERE 
    dbid > 0
	AND 
	program_name like @LicenseSerialNumber
	AND 
	program_name like @AppName
) as c
Group By c.pp

------ 3 ----------------
SELECT 
    program_name,
    count(program_name) as ConnCount
FROM
    sys.sysprocesses
WHERE 
    dbid > 0
	AND 
	program_name like @LicenseSerialNumber
	AND 
	program_name like @AppName
Group By program_name

";
            MyCommand.SelectCommand = new SqlCommand(SQLString, conn);
            MyCommand.SelectCommand.CommandType = CommandType.Text;
            // Wrapping in % turns LIKE into a substring match. With an empty value the pattern is
            // '%%', which matches any non-null program name.
            MyCommand.SelectCommand.Parameters.AddWithValue("@LicenseSerialNumber", "%" + licenseSerialNumber + "%");
            MyCommand.SelectCommand.Parameters.AddWithValue("@AppName", "%" + AppName + "%");
            MyCommand.Fill(DataSet);

            return DataSet;
        }
        public static bool CheckUserCount(ref DataSet usersDataSet)
        {
            DataSet DataSet = GetAllConnectionsOfLicenseKey(m_keySerialNum, m_AppName);
            // Assigned before the checks, so the caller gets the session data whether or not the
            // limit is exceeded.
            usersDataSet = DataSet;

            // Table 1 has one row per distinct Windows user. For example, UserCount 1 with two
            // users returns false.
            if (DataSet.Tables[1].Rows.Count > UserCount)
                return false;
            // Table 2 has one row per distinct program-name prefix, which also counts sessions
            // with no Windows user name.
            if (DataSet.Tables[2].Rows.Count > UserCount)
                return false;

            return true;
        }
    }
}
