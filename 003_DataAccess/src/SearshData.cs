/*
 * Runs free-text searches over a named table or view and returns the matching rows as a DataTable.
 * Each method builds a SELECT whose WHERE clause ORs one LIKE test per requested column against a
 * single bound search parameter, so the search text itself never enters the SQL string. When the
 * current user's info has m_AllRec false, some tables and views are joined to Security and kept
 * only where BrowseFlag shares a bit with the user's m_Flag. Search and Search3 differ in which
 * tables get that join and in default ordering, Search2 can also run against Oracle, and LookUp
 * filters a SELECT supplied by the caller.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;
namespace DataAccess
{
	public class SearshData : BaseClass
	{
		public SearshData()
		{
		}
		/// <summary>
		/// Returns GUID, Code and the requested fields of rows where any searchable field matches.
		/// With equal true the text is used as the LIKE pattern unchanged; otherwise spaces become
		/// wildcards and the whole is wrapped in %, so "red box" binds as "%red%box%" and also
		/// matches "red cardboard box".
		/// </summary>
		public static DataTable Search(string table, string[] fields, string searchText, bool equal, string orderby)
		{
			if (searchText == null)
				searchText = "";
			// Only leading and trailing single quotes are stripped; quotes inside the text stay in
			// the bound value.
			searchText = searchText.Trim(new char[] { '\'' });
			if (!equal) searchText = searchText.Replace(" ", "%");
			string s_fields = "";
			int pos = 0;
			bool findcode = false;
			foreach (string fld in fields)
			{
				if (fld.ToLower() == "code")
					findcode = true;
				pos++;
				// When m_RToL is false, Name is replaced by an expression that falls back to Name
				// when LatinName is null or empty, still aliased Name so callers read the same
				// column.
				if (fld == "Name" && !m_RToL)
					s_fields = s_fields + "Case When " + " LatinName is null or LatinName = '' THEN Name ELSE LatinName END AS Name";
				else
					s_fields = s_fields + fld;
				if (pos < fields.Length)
					s_fields = s_fields + ",";
			}

			// Code is put first when it was not requested, so fields {"Price"} select
			// "Code,Price"; the default ORDER BY further down depends on Code being present.
			if (!findcode)
				s_fields = "Code," + s_fields;
			string text = "";

			if (!GetCurrentUserInfo().m_AllRec)
			{
				// Tables in this list are matched to Security by their own GUID. Names containing
				// "vwNVCust" match on AccGUID and names containing "Material" match on GroupGUID,
				// and these substring tests are checked in that order. A row passes when
				// BrowseFlag & m_Flag is non-zero, so flag 4 passes BrowseFlag 6 (6 & 4 = 4) but
				// not BrowseFlag 3.
				if (table == "PeriodSys" || table == "DepartmentHierarchy" || table == "Employee" || table == "AttendanceSys" || table == "TimeState" || table == "Account" || table == "vwAc" || table == "AccGroup" || table == "MatGroup" || table == "Store" || table == "CostCenter" || table == "Currency" || table == "BillType" || table == "EntryType" || table == "vwAccAndAccGroup" || table == "vwAcc" || table == "vwAccFinal" || table == "vwAccount" || table == "vwNVAccount" || table == "vwAccSearch" || table == "vwAccAndDist")
				{
					text = "SELECT tb.GUID, " + s_fields + " FROM " + table + " AS Tb " + "INNER JOIN Security AS s ON s.GUID = Tb.GUID AND s.BrowseFlag & " + GetCurrentUserInfo().m_Flag.ToString() + " <> 0 WHERE ";
				}
				else if (table.Contains("vwNVCust"))
				{
					text = "SELECT tb.GUID, " + s_fields + " FROM " + table + " AS Tb " + "INNER JOIN Security AS s ON s.GUID = Tb.AccGUID AND s.BrowseFlag & " + GetCurrentUserInfo().m_Flag.ToString() + " <> 0 WHERE ";
				}
				else if (table.Contains("Material"))
				{
					text = "SELECT tb.GUID, " + s_fields + " FROM " + table + " AS Tb " + "INNER JOIN Security AS s ON s.GUID = Tb.GroupGUID AND s.BrowseFlag & " + GetCurrentUserInfo().m_Flag.ToString() + " <> 0 WHERE ";
				}

				else
					text = "SELECT GUID, " + s_fields + " FROM " + table + " WHERE ";
			}
			else
			{
				// SerialNum selects every column followed by each requested field again, without
				// the Code prefix or the Name substitution.
				if (table == "SerialNum")
				{
					text = "SELECT * ";
					foreach (string fld in fields)
						text = text + "," + fld;
					text = text + " FROM " + table + " WHERE ";
				}
				else if (table == "vwNVCustomer")
				{
					if (!GetCurrentUserInfo().m_AllRec)
						text = "SELECT tb.GUID, " + s_fields + " FROM " + table + " AS Tb " + "INNER JOIN Security AS s ON s.GUID = Tb.AccGUID AND s.BrowseFlag & " + GetCurrentUserInfo().m_Flag.ToString() + " <> 0 WHERE ";
					else
						text = "SELECT GUID, " + s_fields + " FROM " + table + " WHERE ";
				}
				else if (table == "Material")
				{
					if (!GetCurrentUserInfo().m_AllRec)
						text = "SELECT tb.GUID, " + s_fields + " FROM " + table + " AS Tb " + "INNER JOIN Security AS s ON s.GUID = Tb.GroupGUID AND s.BrowseFlag & " + GetCurrentUserInfo().m_Flag.ToString() + " <> 0 WHERE ";
					else
						text = "SELECT GUID, " + s_fields + " FROM " + table + " WHERE ";
				}
				else
					text = "SELECT GUID, " + s_fields + " FROM " + table + " WHERE ";
			}
			int i = 0;
			foreach (string fld in fields)
			{
				i++;
				// Fields of exactly five characters that start with "PR" in any case, such as
				// "Pr001", are returned in the result but not searched.
				if (!(fld.ToUpper().StartsWith("PR") && fld.Length == 5))
				{
					text = text + " CAST(" + fld + " AS varchar(250)) LIKE @SearchText";
					// The separator depends on position in the full list, so a skipped last field
					// leaves a trailing " OR ", which is cut off below.
					if (i < fields.Length)
						text = text + " OR ";
				}
			}
			// The text ends with " OR ", so LastIndexOf finds that trailing separator and Remove
			// drops everything from it to the end.
			if (text.EndsWith(" OR "))
				text = text.Remove(text.LastIndexOf(" OR "));
			if (orderby != null && orderby != "")
				text = text + " ORDER BY " + orderby;
			else if (s_fields.ToLower().Contains("code"))
			{
				// Code is always in s_fields by this point, so this ordering applies whenever
				// orderby is empty. Sorting by length first puts "9" before "10", which a plain
				// string sort would reverse.
				text = text + " ORDER BY Len(Code), Code";
			}


			SqlDataAdapter adapter = new SqlDataAdapter(text, (SqlConnection)GetConnection());
			// With equal false and empty text the value is "%%", which matches every non-null
			// field value.
			adapter.SelectCommand.Parameters.AddWithValue("@SearchText", equal ? searchText : "%" + searchText + "%");
			DataTable dtbl = new DataTable();

			try
			{
				// Fill opens the connection if it is closed and leaves it in the state it found
				// it.
				adapter.Fill(dtbl);
				return dtbl;
			}
			catch (SqlException ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Builds the same query as Search, with these differences: searchText must not be null
		/// because Trim is called on it directly; Material is matched to Security by its own GUID;
		/// only the exact name vwNVCustomer joins by AccGUID; and when orderby is empty no ORDER BY
		/// is added.
		/// </summary>
		public static DataTable Search3(string table, string[] fields, string searchText, bool equal, string orderby)
		{
			searchText = searchText.Trim(new char[] { '\'' });
			if (!equal) searchText = searchText.Replace(" ", "%");
			string s_fields = "";
			int pos = 0;
			bool findcode = false;
			foreach (string fld in fields)
			{
				if (fld.ToLower() == "code")
					findcode = true;
				pos++;
				if (fld == "Name" && !m_RToL)
					s_fields = s_fields + "Case When " + " LatinName is null or LatinName = '' THEN Name ELSE LatinName END AS Name";
				else
					s_fields = s_fields + fld;
				if (pos < fields.Length)
					s_fields = s_fields + ",";
			}

			if (!findcode)
				s_fields = "Code," + s_fields;
			string text = "";

			if (!GetCurrentUserInfo().m_AllRec)
			{
				if (table == "PeriodSys" || table == "DepartmentHierarchy" || table == "Employee" || table == "AttendanceSys" || table == "TimeState" || table == "Account" || table == "vwAc" || table == "AccGroup" || table == "MatGroup" || table == "Material" || table == "Store" || table == "CostCenter" || table == "Currency" || table == "BillType" || table == "EntryType" || table == "vwAccAndAccGroup" || table == "vwAcc" || table == "vwAccFinal" || table == "vwAccount")
				{
					text = "SELECT tb.GUID, " + s_fields + " FROM " + table + " AS Tb " + "INNER JOIN Security AS s ON s.GUID = Tb.GUID AND s.BrowseFlag & " + GetCurrentUserInfo().m_Flag.ToString() + " <> 0 WHERE ";
				}
				else if (table == "vwNVCustomer")
				{
					text = "SELECT tb.GUID, " + s_fields + " FROM " + table + " AS Tb " + "INNER JOIN Security AS s ON s.GUID = Tb.AccGUID AND s.BrowseFlag & " + GetCurrentUserInfo().m_Flag.ToString() + " <> 0 WHERE ";
				}

				else
					text = "SELECT GUID, " + s_fields + " FROM " + table + " WHERE ";
			}
			else
			{
				if (table == "SerialNum")
				{
					text = "SELECT * ";
					foreach (string fld in fields)
						text = text + "," + fld;
					text = text + " FROM " + table + " WHERE ";
				}
				else if (table == "vwNVCustomer")
				{
					if (!GetCurrentUserInfo().m_AllRec)
						text = "SELECT tb.GUID, " + s_fields + " FROM " + table + " AS Tb " + "INNER JOIN Security AS s ON s.GUID = Tb.AccGUID AND s.BrowseFlag & " + GetCurrentUserInfo().m_Flag.ToString() + " <> 0 WHERE ";
					else
						text = "SELECT GUID, " + s_fields + " FROM " + table + " WHERE ";
				}

				else
					text = "SELECT GUID, " + s_fields + " FROM " + table + " WHERE ";
			}

			int i = 0;
			foreach (string fld in fields)
			{
				i++;
				if (!(fld.ToUpper().StartsWith("PR") && fld.Length == 5))
				{
					text = text + " CAST(" + fld + " AS varchar(250)) LIKE @SearchText";
					if (i < fields.Length)
						text = text + " OR ";
				}
			}
			if (text.EndsWith(" OR "))
				text = text.Remove(text.LastIndexOf(" OR "));
			if (orderby != null && orderby != "")
				text = text + " ORDER BY " + orderby;


			SqlDataAdapter adapter = new SqlDataAdapter(text, (SqlConnection)GetConnection());
			adapter.SelectCommand.Parameters.AddWithValue("@SearchText", equal ? searchText : "%" + searchText + "%");
			DataTable dtbl = new DataTable();

			try
			{
				adapter.Fill(dtbl);
				return dtbl;
			}
			catch (SqlException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// On SQL Server it selects every column plus ViewName, which is Name when LatinName is ''
		/// and LatinName otherwise, so a null LatinName yields a null ViewName. Every field is
		/// searched, with no Code prefix and no PR-field skipping. Other database types go to the
		/// Oracle branch.
		/// </summary>
		public static DataTable Search2(string table, string[] fields, string searchText, bool equal, string orderby)
		{
			searchText = searchText.Trim(new char[] { '\'' });
			if (!equal) searchText = searchText.Replace(" ", "%");
			if (m_DataType == DataBaseType.SQLServer)
			{


				string text = "";
				if (!GetCurrentUserInfo().m_AllRec)
				{
					// Unlike Search, only the listed tables are joined to Security here, and all
					// of them on Tb.GUID.
					if (table == "PeriodSys" || table == "DepartmentHierarchy" || table == "Employee" || table == "AttendanceSys" || table == "TimeState" || table == "Account" || table == "vwAc" || table == "AccGroup" || table == "MatGroup" || table == "Material" || table == "Store" || table == "CostCenter" || table == "Currency" || table == "BillType" || table == "EntryType" || table == "vwAccAndAccGroup" || table == "vwAcc" || table == "vwAccFinal" || table == "vwAccount")
					{
						text = "SELECT *, Case LatinName When  '' THEN Name ELSE LatinName END AS ViewName FROM " + table + " AS Tb " + "INNER JOIN Security AS s ON s.GUID = Tb.GUID AND s.BrowseFlag & " + GetCurrentUserInfo().m_Flag.ToString() + " <> 0 WHERE ";
					}
					else
						text = "SELECT *, Case LatinName When  '' THEN Name ELSE LatinName END AS ViewName FROM " + table + " WHERE ";
				}
				else
				{
					if (table == "SerialNum")
					{
						text = "SELECT * ";
						foreach (string fld in fields)
							text = text + "," + fld;
						text = text + " FROM " + table + " WHERE ";
					}
					else
						text = "SELECT *, Case LatinName When  '' THEN Name ELSE LatinName END AS ViewName FROM " + table + " WHERE ";
				}


				int i = 0;
				foreach (string fld in fields)
				{
					i++;
					text = text + " CAST(" + fld + " AS varchar(250)) LIKE @SearchText";
					if (i < fields.Length)
						text = text + " OR ";
				}
				if (orderby != null && orderby != "")
					text = text + " ORDER BY " + orderby;


				SqlDataAdapter adapter = new SqlDataAdapter(text, (SqlConnection)GetConnection());
				adapter.SelectCommand.Parameters.AddWithValue("@SearchText", equal ? searchText : "%" + searchText + "%");
				DataTable dtbl = new DataTable();

				try
				{
					adapter.Fill(dtbl);
					return dtbl;
				}
				catch (SqlException ex)
				{
					throw ex;
				}
			}
			else
			{
				// The Oracle branch applies no Security filter and uses To_CHAR with the named
				// parameter :SearchText, which is bound as "SearchText" without the colon.
				string text = "SELECT * FROM " + table + " WHERE ";
				int i = 0;
				foreach (string fld in fields)
				{
					i++;
					if (!equal) searchText = searchText.Replace(' ', '%');
					text = text + "To_CHAR(" + fld + ") LIKE :SearchText";
					if (i < fields.Length)
						text = text + " OR ";
				}
				if (orderby != null && orderby != "")
					text = text + " ORDER BY " + orderby;

				OracleCommand command = new OracleCommand(text, (OracleConnection)BaseClass.GetConnection());
				command.Parameters.AddWithValue("SearchText", equal ? searchText : "%" + searchText + "%");
				try
				{
					// The reader is turned into a DataTable by the GetTable of the class that
					// matches the table name. Each test is a separate if, so any other table name
					// returns an empty DataTable.
					OracleDataReader reader = command.ExecuteReader();
					DataTable dtbl = new DataTable();
					if (table == DbConst.Tables.Employee)
						dtbl = EmployeeData.GetTable(reader);
					if (table == DbConst.Tables.PeriodSys)
						dtbl = PeriodClass.GetTable(reader);
					if (table == DbConst.Tables.DepartmentHeerarchy)
						dtbl = DepartmentData.GetTable(reader);
					if (table == DbConst.Tables.AttendanceSys)
						dtbl = AttendanceData.AttendanceSysData.GetTable(reader);
					if (table == DbConst.Tables.WorkState)
						dtbl = WorkState.GetTable(reader);
					if (table == DbConst.Tables.TimeState)
						dtbl = TimeState.GetTable(reader);
					if (table == DbConst.Tables.CalcTemplate)
						dtbl = CalcTemplate.GetTable(reader);

					// The reader is closed only after the conversion, because GetTable reads from
					// it.
					reader.Close();
					return dtbl;
				}
				catch (OracleException ex)
				{
					throw ex;
				}

			}


		}


		/// <summary>
		/// Appends " WHERE " and the field tests to the caller's statement, so SourceSQLStatement
		/// must not already end in a WHERE or ORDER BY clause. Quotes are not trimmed and no
		/// Security join is added, so any filtering must already be in the statement.
		/// </summary>
		public static DataTable LookUp(string SourceSQLStatement, string[] fields, string searchText, bool equal)
		{
			if (!equal) searchText = searchText.Replace(" ", "%");
			string text = "";
			text = SourceSQLStatement + " WHERE ";
			int i = 0;
			foreach (string fld in fields)
			{
				i++;
				// Casting to varchar(250) lets LIKE compare numeric and date columns as text, for
				// example a quantity of 125 matches "%12%".
				text = text + " CAST(" + fld + " AS varchar(250)) LIKE @SearchText";
				if (i < fields.Length)
					text = text + " OR ";
			}

			SqlDataAdapter adapter = new SqlDataAdapter(text, (SqlConnection)GetConnection());
			adapter.SelectCommand.Parameters.AddWithValue("@SearchText", equal ? searchText : "%" + searchText + "%");
			DataTable dtbl = new DataTable();
			try
			{
				adapter.Fill(dtbl);
				return dtbl;
			}
			catch (SqlException ex)
			{
				throw ex;
			}
		}
	}
}
