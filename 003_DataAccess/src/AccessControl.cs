/*
 * Reads and writes a device's access-control setup, made of numbered periods, groups and users,
 * plus a global holiday list, and turns stored period strings into times. The database methods
 * branch on m_DataType. On SQL Server they use data adapters, and the savers wrap their work in
 * one transaction. On other providers, only the three list readers work: they fill hand-built
 * tables through an OracleDataReader, while the savers return false and the other readers return
 * null. Users and groups hold colon-separated period numbers, which GetTZPeriodsOFEmployee merges
 * through GetGroupUserPeriods before it fetches the matching periods.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess
{
	public class AccessControl : BaseClass
	{
		/// <summary>
		/// Returns the device's periods ordered by number. On SQL Server the table has whatever
		/// columns AccControlPeriod has. On other providers it has only Guid, Number and Value: num
		/// is copied into Number, and the raw GUID bytes become a Guid, which needs exactly 16
		/// bytes or the constructor throws.
		/// </summary>
		static public DataTable GetPeriodList(Guid devGUID)
		{
			DataSet dsPeriods;

			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter daPeriods = new System.Data.SqlClient.SqlDataAdapter();

				daPeriods.SelectCommand = new System.Data.SqlClient.SqlCommand("SELECT * FROM AccControlPeriod where DeviceGUID = '" + devGUID.ToString() + "' ORDER BY Number", (SqlConnection) GetConnection());

				daPeriods.SelectCommand.CommandType = CommandType.Text;

				dsPeriods = new DataSet();
				// Fill is given the table name so the lookup on the next line finds it; Fill opens
				// and closes the connection itself if it finds it closed.
				daPeriods.Fill(dsPeriods, "AccControlPeriod");
				return dsPeriods.Tables["AccControlPeriod"];
			}
			
			DataTable dtPeriod = new DataTable("AccControlPeriod");
			OracleCommand cmdValues = new OracleCommand("SELECT * FROM AccControlPeriod where DeviceGUID = '" + devGUID.ToString() + "' ORDER BY Num", (OracleConnection) GetConnection());
			dtPeriod.Columns.Add("Guid", Type.GetType("System.Guid"));
			dtPeriod.Columns.Add("Number", Type.GetType("System.Int32"));
			dtPeriod.Columns.Add("Value", Type.GetType("System.String"));
			OracleDataReader reader = cmdValues.ExecuteReader();
			while (reader.Read())
			{
				DataRow row = dtPeriod.NewRow();
				row["Guid"] = new Guid( (byte[]) reader["GUID"]);
				row["Number"] = reader["num"];
				row["Value"] = reader["Value"];
				dtPeriod.Rows.Add(row);
			}
			return dtPeriod;
		}

		/// <summary>
		/// Works like GetPeriodList, reading AccControlGroup instead.
		/// </summary>
		static public DataTable GetGroupList(Guid devGUID)
		{
			DataSet dsGroup;

			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter daGroup = new System.Data.SqlClient.SqlDataAdapter();

				daGroup.SelectCommand = new System.Data.SqlClient.SqlCommand("SELECT * FROM AccControlGroup where DeviceGUID = '" + devGUID.ToString() + "' ORDER BY Number", (SqlConnection) GetConnection());

				daGroup.SelectCommand.CommandType = CommandType.Text;

				dsGroup = new DataSet();
				daGroup.Fill(dsGroup, "AccControlGroup");
				return dsGroup.Tables["AccControlGroup"];
			}
			DataTable dtGroup = new DataTable("AccControlGroup");
			OracleCommand cmdValues = new OracleCommand("SELECT * FROM AccControlGroup where DeviceGUID = '" + devGUID.ToString() + "' ORDER BY Num", (OracleConnection) GetConnection());
			dtGroup.Columns.Add("Guid", Type.GetType("System.Guid"));
			dtGroup.Columns.Add("Number", Type.GetType("System.Int32"));
			dtGroup.Columns.Add("Value", Type.GetType("System.String"));
			OracleDataReader reader = cmdValues.ExecuteReader();
			while (reader.Read())
			{
				DataRow row = dtGroup.NewRow();
				row["Guid"] = new Guid( (byte[]) reader["GUID"]);
				row["Number"] = reader["num"];
				row["Value"] = reader["Value"];
				dtGroup.Rows.Add(row);
			}
			return dtGroup;
		}

		/// <summary>
		/// Works like the other list readers, and also returns GROUPNUM, the number of the user's
		/// group. Save reads it as GroupNum, which still resolves because DataTable column lookup
		/// falls back to a case-insensitive match.
		/// </summary>
		static public DataTable GetUserList(Guid devGUID)
		{
			DataSet dsUser;

			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter daUser = new System.Data.SqlClient.SqlDataAdapter();

				daUser.SelectCommand = new System.Data.SqlClient.SqlCommand("SELECT * FROM AccControlUser where DeviceGUID = '" + devGUID.ToString() + "' ORDER BY Number", (SqlConnection) GetConnection());

				daUser.SelectCommand.CommandType = CommandType.Text;

				dsUser = new DataSet();
				daUser.Fill(dsUser, "AccControlUser");
				return dsUser.Tables["AccControlUser"];
			}
			DataTable dtUser = new DataTable("AccControlUser");
			OracleCommand cmdValues = new OracleCommand("SELECT * FROM AccControlUser where DeviceGUID = '" + devGUID.ToString() + "' ORDER BY Num", (OracleConnection) GetConnection());
			dtUser.Columns.Add("Guid", Type.GetType("System.Guid"));
			dtUser.Columns.Add("Number", Type.GetType("System.Int32"));
			dtUser.Columns.Add("Value", Type.GetType("System.String"));
			dtUser.Columns.Add("GROUPNUM", Type.GetType("System.Int32"));
			OracleDataReader reader = cmdValues.ExecuteReader();
			while (reader.Read())
			{
				DataRow row = dtUser.NewRow();
				row["Guid"] = new Guid( (byte[]) reader["GUID"]);
				row["Number"] = reader["num"];
				row["Value"] = reader["Value"];
				row["GROUPNUM"] = reader["GROUPNUM"];
				dtUser.Rows.Add(row);
			}
			return dtUser;
		}

		/// <summary>
		/// This replaces the device's whole configuration: all rows are deleted first, then
		/// reinserted with new GUIDs, so row GUIDs never survive a save. All statements run in one
		/// transaction, so a failure partway rolls the deletes back too. Only SQL Server is
		/// written; other providers return false.
		/// </summary>
		static public bool Save(DataTable Periods,DataTable Groups, DataTable Users, Guid devGUID)
		{

			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlCommand cmdValues = new System.Data.SqlClient.SqlCommand("",(SqlConnection) GetConnection());
				cmdValues.CommandType = CommandType.Text;
				SqlTransaction tran = cmdValues.Connection.BeginTransaction();
				cmdValues.Transaction = tran;
				try
				{
					cmdValues.CommandText = "DELETE AccControlPeriod where DeviceGUID = '" + devGUID.ToString() + "'";
					cmdValues.ExecuteNonQuery();
					cmdValues.CommandText = "DELETE AccControlGroup where DeviceGUID = '" + devGUID.ToString() + "'";
					cmdValues.ExecuteNonQuery();
					cmdValues.CommandText = "DELETE AccControlUser where DeviceGUID = '" + devGUID.ToString() + "'";
					cmdValues.ExecuteNonQuery();

					// Rows are inserted in table order, each with a fresh GUID. Number and
					// GroupNum must hold boxed ints and Value a string, or the cast throws and the
					// whole save rolls back.
					foreach(DataRow row in Periods.Rows)
					{
						// The one command object is reused for every statement, so the previous
						// row's @Value must be removed before it is added again under the same
						// name.
						cmdValues.Parameters.Clear();
						cmdValues.Parameters.AddWithValue("@Value", (string) row["Value"]);
						cmdValues.CommandText = "INSERT INTO AccControlPeriod(GUID, Number, VAlue, DeviceGUID) SELECT '" + Guid.NewGuid().ToString()  + "', " + ((int) row["Number"]).ToString() + ", @Value, '" + devGUID.ToString() +"'";
						cmdValues.ExecuteNonQuery();
					}

					foreach(DataRow row in Groups.Rows)
					{
						cmdValues.Parameters.Clear();
						cmdValues.Parameters.AddWithValue("@Value", (string) row["Value"]);
						cmdValues.CommandText = "INSERT INTO AccControlGroup(GUID, Number, VAlue, DeviceGUID) SELECT '" + Guid.NewGuid().ToString()  + "', " + ((int) row["Number"]).ToString() + ", @Value, '" + devGUID.ToString() +"'";
						cmdValues.ExecuteNonQuery();
					}
					
					foreach(DataRow row in Users.Rows)
					{
						cmdValues.Parameters.Clear();
						cmdValues.Parameters.AddWithValue("@Value", (string) row["Value"]);
						cmdValues.CommandText = "INSERT INTO AccControlUser(GUID, Number, VAlue, GroupNum, DeviceGUID) SELECT '" + Guid.NewGuid().ToString()  + "', " + ((int) row["Number"]).ToString() + ", @Value, " + ((int) row["GroupNum"]).ToString()+ ", '" + devGUID.ToString() +"'";
						cmdValues.ExecuteNonQuery();
					}

					tran.Commit();
					return true;
				}
				catch(Exception exc)
				{
					// Rolls back before rethrowing, so the caller gets the error and the device
					// keeps its old rows.
					tran.Rollback();
					throw exc;
				}
				finally
				{
					cmdValues.Dispose();
				}
			}
			return false;
		}

		/// <summary>
		/// Splits a colon-separated list into integers and turns each part that fails to parse into
		/// 0. For example, "3:5::x" gives [3, 5, 0, 0], and an empty string gives [0]. A null
		/// string throws.
		/// </summary>
		static public int[] GetGroupUserPeriods(string str)
		{
			string[] parts = str.Split(':');
			int[] arRet = new int[parts.Length];

			for(int i = 0 ; i < parts.Length ; i++)
			{
				try
				{
					arRet[i] = int.Parse(parts[i]);
				}
				catch(Exception)
				{
					arRet[i] = 0;
				}
			}
			return arRet;
		}

		/// <summary>
		/// Holds one day's allowed time ranges. GetPeriodInOut sets only m_from and m_To, so
		/// m_from2 and m_To2 keep DateTime's default value.
		/// </summary>
		public class InOutRec
		{
			public DateTime m_from, m_To, m_from2, m_To2;
			public InOutRec()
			{
			}
		}

		/// <summary>
		/// Cuts the first 56 characters into seven 8-character HHMMHHMM blocks and builds
		/// date-times on today's date from them. A shorter string makes Substring throw, and
		/// non-numeric characters or an hour above 23 make int.Parse or the DateTime constructor
		/// throw.
		/// </summary>
		static public InOutRec[] GetPeriodInOut(string str)
		{
			InOutRec[] arRet = new InOutRec[7];

			for(int i = 0 ; i < 7 ; i ++)
			{
				// definition of period is 8 char ex : '08002100' - from 08:00:00 to 21:00:00
				string sTmp = str.Substring(i * 8, 8);
				string sFrom_H = sTmp.Substring(0, 2);
				string sFrom_M = sTmp.Substring(2, 2);
				string sTo_H = sTmp.Substring(4, 2);
				string sTo_M = sTmp.Substring(6, 2);
				// Block i goes to slot i + 1, and the seventh block wraps to slot 0. With blocks A
				// to G, the array comes out as [G, A, B, C, D, E, F].
				int j = 0;
				if (i == 6)
				{
					j = 0;
				}
				else
				{
					j = i + 1;
				}
				arRet[j] = new InOutRec();
				arRet[j].m_from = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 
					int.Parse(sFrom_H), int.Parse(sFrom_M), 0);
				arRet[j].m_To = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 
					int.Parse(sTo_H), int.Parse(sTo_M), 0);
			}
			return arRet;
		}

		/// <summary>
		/// Returns the AccControlPeriod values named by an employee's user entry and that user's
		/// group on one device. The employee is matched to the user whose Number equals the
		/// employee's CardNum. It returns null when no row is found, when the provider is not SQL
		/// Server, or when every number is 0.
		/// </summary>
		static public DataTable GetTZPeriodsOFEmployee(Guid empGUID, Guid devGUID)
		{
			DataTable dtRet = new DataTable();

			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlCommand cmdValues = new System.Data.SqlClient.SqlCommand("",(SqlConnection) GetConnection());
				cmdValues.CommandType = CommandType.Text;
				SqlDataReader reader = null;
				string str = "";
				try
				{
					// This joins the user's own period list with the group's list by ':', so both
					// end up in one colon-separated string. If the group lookup finds no row, the
					// group's part is empty and only the user's own periods are used.
					cmdValues.CommandText = "SELECT Value + ':' + ISNULL((SELECT Value FROM AccControlGroup WHERE Number = GroupNum AND DeviceGUID = '" + devGUID.ToString() + "'), '') AS Periods FROM AccControlUser AS a INNER JOIN Employee AS e ON e.CardNum = a.Number WHERE e.GUID = '" + empGUID.ToString() + "' AND a.DeviceGUID = @DevGUID";
					cmdValues.Parameters.Add("@DevGUID", SqlDbType.UniqueIdentifier).Value = devGUID;
					reader = cmdValues.ExecuteReader();
					// Only the first matching user row is used.
					if (reader.Read())
					{
						str = reader.GetString(0);
					}
				}
				catch(System.Data.SqlClient.SqlException exc)
				{
					throw exc;
				}
				finally
				{
					reader.Close();
				}
				// get periods
				if (str != "")
				{
					// For a user value of "1:2" and a group value of "3", the string is "1:2:3",
					// which gives [1, 2, 3]. With no group the string is "1:2:", and its empty
					// last part becomes 0.
					int[] parts = GetGroupUserPeriods(str);

					str = "";
					for(int i = 0 ; i < parts.Length ; i++)
					{
						// Zeros, which come from empty or unparsable parts, are dropped so they
						// never reach the IN list.
						if (parts[i] != 0)
						{
							str += parts[i].ToString() + ",";
						}
					}
					if (str.Length > 0)
					{
						// Each number is appended with a comma, so exactly one trailing comma is
						// removed; [1, 2, 3] becomes "1,2,3".
						if (str[str.Length - 1] == ',')
							str = str.Remove(str.Length - 1, 1);
						cmdValues.CommandText = "SELECT value FROM AccControlPeriod WHERE DeviceGUID = '" + devGUID.ToString() + "' AND Number in (" + str + ")";
					
						SqlDataAdapter da = new SqlDataAdapter(cmdValues);
						try
						{
							da.Fill(dtRet);
						}
						catch(Exception exc)
						{
							throw exc;
						}
						finally
						{
							cmdValues.Dispose();
						}
					}
				}
			}
			// An empty result is reported as null rather than as an empty table.
			if (dtRet.Rows.Count > 0)
			{
				return dtRet;
			}
			return null;
		}

		/// <summary>
		/// Returns every holiday row ordered by Number, or null for providers other than SQL
		/// Server.
		/// </summary>
		static public DataTable GetHolidayList()
		{

			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter daUser = new System.Data.SqlClient.SqlDataAdapter();

				daUser.SelectCommand = new System.Data.SqlClient.SqlCommand("SELECT * FROM AccControlHoliday ORDER BY Number", (SqlConnection) GetConnection());

				daUser.SelectCommand.CommandType = CommandType.Text;

				DataSet dsUser = new DataSet();
				daUser.Fill(dsUser, "AccControlHoliday");
				return dsUser.Tables["AccControlHoliday"];
			}
			return null;
		}

		/// <summary>
		/// Replaces the whole holiday list with the given rows and returns true once committed, or
		/// false for other providers. GUIDs come from NewID(), and Number goes into the statement
		/// text as an int.
		/// </summary>
		static public bool SaveHoliday(DataTable Holiday)
		{

			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlCommand cmdValues = new System.Data.SqlClient.SqlCommand("",(SqlConnection) GetConnection());
				cmdValues.CommandType = CommandType.Text;
				SqlTransaction tran = cmdValues.Connection.BeginTransaction();
				cmdValues.Transaction = tran;
				try
				{
					// Holidays are global, not per device, so every holiday row is replaced on
					// each save, in one transaction.
					cmdValues.CommandText = "DELETE AccControlHoliday";
					cmdValues.ExecuteNonQuery();
					foreach(DataRow row in Holiday.Rows)
					{

						System.Globalization.CultureInfo oldCI = null;
						// The culture is switched only while the insert text is built, and is
						// restored before the query runs. The dates go out as parameters.
						System.Globalization.CultureInfo newCI = new System.Globalization.CultureInfo("ar-SY");

						oldCI = System.Threading.Thread.CurrentThread.CurrentCulture;
						System.Threading.Thread.CurrentThread.CurrentCulture = newCI;

						cmdValues.Parameters.Clear();
						cmdValues.Parameters.AddWithValue("@HolidayName", (string) row["HolidayName"]);
						// Date drops the time of day, so only calendar dates are stored for
						// StartDate and EndDate.
						cmdValues.Parameters.AddWithValue("@StartDate", ((DateTime) row["StartDate"]).Date);
						cmdValues.Parameters.AddWithValue("@EndDate", ((DateTime) row["EndDate"]).Date);
						cmdValues.CommandText = "INSERT INTO AccControlHoliday(GUID, Number, HolidayName, StartDate, EndDate) SELECT NewID(), " + ((int) row["Number"]).ToString() + ", @HolidayName, @StartDate, @EndDate";
					
						System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;

						cmdValues.ExecuteNonQuery();
					}

					tran.Commit();
					return true;
				}
				catch(Exception exc)
				{
					tran.Rollback();
					throw exc;
				}
				finally
				{
					cmdValues.Dispose();
				}
			}
			return false;
		}
		/// <summary>
		/// Returns one WD weekday number per upcoming holiday, sorted, or null for other providers.
		/// DateDiff counts day boundaries: on a Monday morning, a holiday starting the next Sunday
		/// gives 6 and is kept, while one starting the following Monday gives 7 and is left out.
		/// </summary>
		static public DataTable GetThisWeekHolidayList()
		{
			if (m_DataType != DataBaseType.SQLServer)
				return null;
			SqlDataAdapter daUser = new System.Data.SqlClient.SqlDataAdapter();

			// This finds holidays starting after now and fewer than 7 calendar days ahead, so a
			// holiday that starts today is left out. WD follows the server's DATEFIRST setting.
			daUser.SelectCommand = new System.Data.SqlClient.SqlCommand("SELECT DATEPART( WEEKDAY ,StartDate) AS WD FROM AccControlHoliday WHERE StartDate > GetDate() AND DateDiff(day, GetDate(), StartDate) < 7 ORDER BY WD ", (SqlConnection) GetConnection());

			daUser.SelectCommand.CommandType = CommandType.Text;

			DataSet dsUser = new DataSet();
			daUser.Fill(dsUser, "AccControlHoliday");
			return dsUser.Tables["AccControlHoliday"];
		}
	}
}
