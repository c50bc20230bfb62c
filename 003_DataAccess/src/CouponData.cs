/*
 * Reads coupon designs, and the employee and month data that fill them, from SQL Server. Each
 * method builds its own SqlDataAdapter on the connection from GetConnection and returns ADO.NET
 * tables or rows that callers read by column name. Methods returning DataTable check the
 * m_DataType setting first and return an empty table when it is not SQLServer. Design headers come
 * from GetCouponDesignList, detail rows from GetCouponDesignDetail by parent GUID, and column rows
 * from GetCouponDesignTableDetail by table GUID. SqlExceptions are rethrown to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DataAccess
{
	public class CouponData :  BaseClass
	{

				// Field Type Enum
		public enum FieldType
		{
			/// <summary>
			/// Explicit numbers fix each member's integer value whatever the declaration order, so
			/// a number cast back gives the same member; there is no member with value 7, and 0
			/// maps to no named member.
			/// </summary>
			Caption = 1,
			Bitmap = 2,
			FieldValue = 3,
			ParamName = 4,
			ParamValue = 5,
			Table = 6,
			Barcode = 8
		}

		/// <summary>
		/// Numbered from 1, so a zero integer casts to an unnamed value rather than to either
		/// member.
		/// </summary>
		public enum TableFieldType
		{
			FieldValue = 1,
			DayParamValue = 2
		}

		/// <summary>
		/// Value kinds numbered 1 to 5; an integer outside that range casts to an unnamed ValueType
		/// instead of failing.
		/// </summary>
		public enum ValueType
		{
			String = 1,
			Int = 2,
			Float = 3,
			Date = 4,
			Time = 5
		}




		/// <summary>
		/// Returns every CouponDesignDetail row whose ParentGUID equals g, in Number order; with no
		/// match the table is empty.
		/// </summary>
		public static DataTable GetCouponDesignDetail(Guid g)
		{
			DataTable dataTable = new DataTable();
			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
				// The GUID goes into the SQL text as a quoted literal in the hyphenated form
				// Guid.ToString() produces.
				sqlDataAdapter.SelectCommand.CommandText = "select * FROM CouponDesignDetail WHERE ParentGUID = '" + g.ToString() + "' ORDER BY Number";
				sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
				try
				{
					// Fill opens the connection if it is closed and restores that state
					// afterwards.
					sqlDataAdapter.Fill(dataTable);
					return dataTable;
				}
				catch (SqlException ex)
				{
					throw ex;
				}
			}
			// Reached only when m_DataType is not SQLServer; the caller gets an empty table, not
			// null.
			return dataTable;
		}

		/// <summary>
		/// Returns the CouponDesignColDetail rows whose ParentGUID is tableGUID, ordered by Number,
		/// in the same way as GetCouponDesignDetail.
		/// </summary>
		public static DataTable GetCouponDesignTableDetail(Guid tableGUID)
		{
			DataTable dataTable = new DataTable();
			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
				sqlDataAdapter.SelectCommand.CommandText = "select * FROM CouponDesignColDetail WHERE ParentGUID = '" + tableGUID.ToString() + "' ORDER BY Number";
				sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
				try
				{
					sqlDataAdapter.Fill(dataTable);
					return dataTable;
				}
				catch (SqlException ex)
				{
					throw ex;
				}
			}
			return dataTable;
		}

		/// <summary>
		/// Lists every CouponDesign row ordered by Number, with no filter.
		/// </summary>
		public static DataTable GetCouponDesignList()
		{
			DataTable dataTable = new DataTable();
			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
				sqlDataAdapter.SelectCommand.CommandText = "select * FROM CouponDesign ORDER BY Number";
				sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
				try
				{
					sqlDataAdapter.Fill(dataTable);
					return dataTable;
				}
				catch (SqlException ex)
				{
					throw ex;
				}
			}
			return dataTable;
		}

		/// <summary>
		/// Fetches one employee's header data for a month, trying up to three queries into the same
		/// table. Each query runs only while the table still has no rows. Every query needs
		/// matching Employee, Month, EmpMonthWork and DepartmentHierarchy rows, so without an
		/// EmpMonthWork entry for the month the result is empty. Job and Class come through LEFT
		/// JOINs on EmpExt1 and are null when missing.
		/// </summary>
		public static DataTable GetCouponEmpMonthInfo(Guid empGUID, Guid monthGUID)
		{
			DataTable dataTable = new DataTable();
			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
				sqlDataAdapter.SelectCommand.CommandText = "select ";
				sqlDataAdapter.SelectCommand.CommandText += "j.Name as Job, css.Name as Class, \r\n    e.GUID AS EmpGUID, DepartmentGUID,sa.Name  as EmpAttende ,e.Number AS EmpNum, e.Type, e.Name AS EmpName, e.LatinName AS EmpLatinName, e.CardNum AS CardNum, e.Code AS EmpCode, e.CalcTemplateGUID,d.name as EmpDept,";
				sqlDataAdapter.SelectCommand.CommandText += " m.GUID AS MonthGUID, m.Number AS MonthNumber, m.Name AS MonthName, m.Year, m.Month, m.StartDate, m.EndDate, m.CalcDate, m.Locked, m.Notes, d.Code AS DeptCode, em.Notes AS Changes ";
				// First attempt: EmpAttende comes from AttendanceSys through the employee's
				// EmpAttendanceSys links. Because s and sa are comma-joined, two matching links
				// give two rows.
				sqlDataAdapter.SelectCommand.CommandText += "FROM Month AS m, EmpMonthWork AS em, Employee AS e \r\n\tLEFT JOIN EmpExt1 as ex on ex.EmpGUID = e.GUID\r\n\tLEFT JOIN Jobs as j on ex.jobGUID = j.GUID\r\n\tLEFT JOIN Class as css on ex.DegreeGUID = css.GUID\r\n    , EmpAttendanceSys as s ,AttendanceSys as sa, DepartmentHierarchy as d ";
				sqlDataAdapter.SelectCommand.CommandText += "WHERE e.GUID = '" + empGUID.ToString() + "' AND m.GUID = '" + monthGUID.ToString() + "'AND d.guid=e.DepartmentGUID AND e.GUID = em.EmployeeGUID AND m.GUID = em.MonthGUID and  s.AttendanceSysGUID=sa.GUID and s.EmpGUID='" + empGUID.ToString() + "'";
				sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
				try
				{
					sqlDataAdapter.Fill(dataTable);
					// Second attempt, run only when the first returned nothing: same columns, but
					// sa is PeriodSys matched on the same AttendanceSysGUID.
					if (dataTable.Rows.Count == 0)
					{
						sqlDataAdapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
						sqlDataAdapter.SelectCommand.CommandText = "select ";
						sqlDataAdapter.SelectCommand.CommandText += " j.Name as Job, css.Name as Class, \r\ne.GUID AS EmpGUID, DepartmentGUID,sa.Name as EmpAttende ,e.Number AS EmpNum, e.Type, e.Name AS EmpName, e.LatinName AS EmpLatinName, e.CardNum AS CardNum, e.Code AS EmpCode, e.CalcTemplateGUID,d.name as EmpDept,";
						sqlDataAdapter.SelectCommand.CommandText += " m.GUID AS MonthGUID, m.Number AS MonthNumber, m.Name AS MonthName, m.Year, m.Month, m.StartDate, m.EndDate, m.CalcDate, m.Locked, m.Notes, d.Code AS DeptCode, em.Notes AS Changes ";
						sqlDataAdapter.SelectCommand.CommandText += "FROM Month AS m, EmpMonthWork AS em, Employee AS e \r\n\tLEFT JOIN EmpExt1 as ex on ex.EmpGUID = e.GUID\r\n\tLEFT JOIN Jobs as j on ex.jobGUID = j.GUID\r\n\tLEFT JOIN Class as css on ex.DegreeGUID = css.GUID\r\n, EmpAttendanceSys as s ,PeriodSys as sa, DepartmentHierarchy as d ";
						sqlDataAdapter.SelectCommand.CommandText += "WHERE e.GUID = '" + empGUID.ToString() + "' AND m.GUID = '" + monthGUID.ToString() + "'AND d.guid=e.DepartmentGUID AND e.GUID = em.EmployeeGUID AND m.GUID = em.MonthGUID and  s.AttendanceSysGUID=sa.GUID and s.EmpGUID='" + empGUID.ToString() + "'";
						sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
						sqlDataAdapter.Fill(dataTable);
					}
					// Last attempt drops the attendance-system tables and does not select
					// EmpAttende, so an employee with no matching link still gets a row.
					if (dataTable.Rows.Count == 0)
					{
						sqlDataAdapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
						sqlDataAdapter.SelectCommand.CommandText = "select ";
						sqlDataAdapter.SelectCommand.CommandText += " j.Name as Job, css.Name as Class, \r\ne.GUID AS EmpGUID, DepartmentGUID,e.Number AS EmpNum, e.Type, e.Name AS EmpName, e.LatinName AS EmpLatinName, e.CardNum AS CardNum, e.Code AS EmpCode, e.CalcTemplateGUID,d.name as EmpDept,";
						sqlDataAdapter.SelectCommand.CommandText += " m.GUID AS MonthGUID, m.Number AS MonthNumber, m.Name AS MonthName, m.Year, m.Month, m.StartDate, m.EndDate, m.CalcDate, m.Locked, m.Notes, d.Code AS DeptCode, em.Notes AS Changes ";
						sqlDataAdapter.SelectCommand.CommandText += "FROM Month AS m, EmpMonthWork AS em, Employee AS e \r\n\tLEFT JOIN EmpExt1 as ex on ex.EmpGUID = e.GUID\r\n\tLEFT JOIN Jobs as j on ex.jobGUID = j.GUID\r\n\tLEFT JOIN Class as css on ex.DegreeGUID = css.GUID\r\n,  DepartmentHierarchy as d ";
						sqlDataAdapter.SelectCommand.CommandText += "WHERE e.GUID = '" + empGUID.ToString() + "' AND m.GUID = '" + monthGUID.ToString() + "'AND d.guid=e.DepartmentGUID AND e.GUID = em.EmployeeGUID AND m.GUID = em.MonthGUID ";
						sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
						sqlDataAdapter.Fill(dataTable);
					}
					// Only one query contributes rows, since each later one runs only on an empty
					// table.
					return dataTable;
				}
				catch (SqlException ex)
				{
					throw ex;
				}
			}
			return dataTable;
		}

		/// <summary>
		/// Lists one employee's stored attendance parameter values for a month, with name and value
		/// type from AttendanceParam. ParamType is the constant 0 in every row. Parameters with no
		/// MonthEmpAttendanceParam row are absent, not null.
		/// </summary>
		public static DataTable GetCouponMonthParamsValueList(Guid empGUID, Guid monthGUID)
		{
			DataTable dataTable = new DataTable();
			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
				sqlDataAdapter.SelectCommand.CommandText = "select ";
				sqlDataAdapter.SelectCommand.CommandText += " ap.GUID AS ParamGUID, ap.Name AS ParamName, 0 AS ParamType, ap.ValueType AS ParamValueType, mep.Value ";
				sqlDataAdapter.SelectCommand.CommandText += "FROM MonthEmpAttendanceParam AS mep INNER JOIN AttendanceParam AS ap ON mep.AttendanceParamGUID = ap.GUID ";
				sqlDataAdapter.SelectCommand.CommandText += "WHERE EmpGUID = '" + empGUID.ToString() + "' AND MonthGUID = '" + monthGUID.ToString() + "'";
				sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
				try
				{
					sqlDataAdapter.Fill(dataTable);
					return dataTable;
				}
				catch (SqlException ex)
				{
					throw ex;
				}
			}
			return dataTable;
		}

		public static DataSet GetEmpInfo(Guid empGUID)
		{
			DataSet dataSet = new DataSet();
			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
			sqlDataAdapter.SelectCommand.CommandText = "\r\n                select \r\n\t                e.Number as EmpNum, \r\n\t                e.Code as EmpCode, \r\n\t                e.CardNum as CardNum, \r\n\t                e.Name as EmpName, \r\n\t                e.LatinName as EmpLatinName, \r\n\t                d.Name as EmpDept, \r\n\t                d2.Name as ParentDeptName, \r\n\t                ct.Name as CalcTemplateName,\r\n\t                ef.*,\r\n\t                c.Name as CompName,\r\n\t                j.Name as JobName, \r\n\t                de.Name as DegreeName \r\n                from \r\n\t                Employee as e\r\n\t                INNER JOIN DepartmentHierarchy as d on e.DepartmentGUID = d.GUID\r\n\t                INNER JOIN CalcTemplate as ct on ct.GUID = e.CalcTemplateGUID\r\n\t                Left JOIN empInfo as ef on ef.GUID = e.GUID\r\n\t                Left join CompInfo as c on c.guid = ef.CompGUID\r\n\t                Left JOIN DepartmentHierarchy as d2 on d.ParentGUID = d2.GUID\r\n\t                Left JOIN EmpExt1 as ex on ex.EmpGUID = e.GUID\r\n\t                Left join Jobs as j on ex.JobGUID = j.guid\r\n\t                Left join Class as de on ex.DegreeGUID = de.guid\r\n\t                where e.GUID = @EmpGUID\r\n                ";
			sqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@EmpGUID", empGUID));
			sqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
			try
			{
				sqlDataAdapter.Fill(dataSet);
			}
			catch (SqlException ex)
			{
				throw ex;
			}
			return dataSet;
		}

		/// <summary>
		/// Runs prcEmp_GetHigingStopingDate and returns the first row of its first result set, or
		/// null when there is none; further rows and sets are ignored.
		/// </summary>
		public static DataRow GetEmpHiringInfo(Guid empGUID, Guid monthGUID)
		{
			DataSet dataSet = new DataSet();
			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
			sqlDataAdapter.SelectCommand.CommandText = "prcEmp_GetHigingStopingDate";
			sqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@EmpGUID", empGUID));
			sqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@MonthGUID", monthGUID));
			sqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
			try
			{
				sqlDataAdapter.Fill(dataSet);
			}
			catch (SqlException ex)
			{
				throw ex;
			}
			// dataSet is never null here; the other checks cover a procedure that yields no result
			// set or an empty one.
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				return dataSet.Tables[0].Rows[0];
			}
			return null;
		}

		/// <summary>
		/// Same first-row-or-null result as GetEmpHiringInfo, for prcEmp_GetInsuranceInfo keyed by
		/// employee only.
		/// </summary>
		public static DataRow GetEmpInsuranceInfo(Guid empGUID)
		{
			DataSet dataSet = new DataSet();
			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
			sqlDataAdapter.SelectCommand.CommandText = "prcEmp_GetInsuranceInfo";
			sqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@EmpGUID", empGUID));
			sqlDataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
			try
			{
				sqlDataAdapter.Fill(dataSet);
			}
			catch (SqlException ex)
			{
				throw ex;
			}
			if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
			{
				return dataSet.Tables[0].Rows[0];
			}
			return null;
		}
	}
}
