/*
 * Computes and stores employee leave balances. Leave_GetBalances runs prcLeave_GetBalances with
 * the filters carried by a GetBalanceOptions object, plus the current user's flag and admin
 * status. GetLeavesBalanceOfEmployee builds those options for one employee, fits the date into the
 * configured balance year and turns the first returned row into a day count. SaveAnnualLeavs
 * rewrites per-employee annual entries inside one transaction. The remaining methods read
 * configuration rows, annual entries and time-state periods with plain SELECTs.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
	public class Leaves : BaseClass
	{
		/// <summary>
		/// Option bag with public fields and no defaults beyond each type's zero value; callers
		/// fill it with an object initializer, as GetLeavesBalanceOfEmployee does.
		/// </summary>
		public class GetBalanceOptions
		{
			public Guid empGUID;
			public Guid DepGUID;
			public Guid TimeStateGUID;
			public int Year;
			public bool CalcToDate;
			public DateTime ToDate;
			public int ShowInServiceOnly;
			public int MinutesInDay;
			public Guid OtherBalanceTimeState;
			public Guid HourLeaveTimeState;
			public bool ResultOfParentType;
		}

		/// <summary>
		/// Sends the options to prcLeave_GetBalances and returns its rows in a table named Leaves;
		/// for any other database type the table comes back empty. The user flag and admin bit come
		/// from GetCurrentUserInfo, so the same options can give different rows for different
		/// users.
		/// </summary>
		public static System.Data.DataTable Leave_GetBalances(GetBalanceOptions op)
		{
            System.Data.DataTable tbl = new System.Data.DataTable("Leaves");

			if (m_DataType == DataBaseType.SQLServer)
			{
                SqlDataAdapter ad = new System.Data.SqlClient.SqlDataAdapter();
				ad.SelectCommand = new SqlCommand("prcLeave_GetBalances", (SqlConnection)GetConnection());

				ad.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
				ad.SelectCommand.Parameters.Add("@UserFlag",System.Data.SqlDbType.BigInt).Value =  GetCurrentUserInfo().m_Flag;
                ad.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
				ad.SelectCommand.Parameters.Add("@DepGUID",System.Data.SqlDbType.UniqueIdentifier).Value = op.DepGUID;
				ad.SelectCommand.Parameters.Add("@EmpGUID",System.Data.SqlDbType.UniqueIdentifier).Value = op.empGUID;
				ad.SelectCommand.Parameters.Add("@TimeStateGUID",System.Data.SqlDbType.UniqueIdentifier).Value = op.TimeStateGUID;				
				ad.SelectCommand.Parameters.Add("@Year",System.Data.SqlDbType.Int).Value = op.Year;
				// AddWithValue infers the SQL types from the bool and DateTime values. An unset
				// ToDate is 1 January of year 1, earlier than the SQL datetime type accepts, so
				// ToDate should be set even when CalcToDate is false.
				ad.SelectCommand.Parameters.AddWithValue("@CalcToDate",op.CalcToDate);
				ad.SelectCommand.Parameters.AddWithValue("@ToDate",op.ToDate);
				ad.SelectCommand.Parameters.Add("@Arabic", System.Data.SqlDbType.Int).Value = 1;
				ad.SelectCommand.Parameters.Add("@ShowInServiceOnly", System.Data.SqlDbType.Int).Value = op.ShowInServiceOnly;

				ad.SelectCommand.Parameters.AddWithValue("@ResultOfParentType",op.ResultOfParentType);
				
				try
				{
					// A SqlException is passed on to the caller, and the finally block disposes
					// the adapter either way.
					ad.Fill(tbl);
				}
				catch (SqlException x)
				{
					throw x;
				}
				finally
				{
					ad.Dispose();
				}
			}
			return tbl;
		}
		/// <summary>
		/// Rewrites each employee's annual leave entry for one year and time state. For every row
		/// it deletes the entries matched by Year, TimeState and the row's EmpGUID, then inserts
		/// one new entry whose GUID comes from NewID(). The delete filters on the method's Year and
		/// TimeState, but the insert takes Year and TimeStateGUID from the row, so the two should
		/// agree. It returns true when it finishes; errors are thrown, not returned.
		/// </summary>
		public static bool SaveAnnualLeavs(int Year,Guid TimeState, DataTable annualTbl)
		{
			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlConnection   conn = (SqlConnection)GetConnection();	
				// BeginTransaction needs the connection from GetConnection to be open already.
				SqlTransaction	t = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, "AnnualLeaves");
				SqlCommand		c = new SqlCommand("", conn, t);
				
				c.CommandType  = System.Data.CommandType.Text;
			
				try
				{
					foreach(DataRow row in annualTbl.Rows)
					{
						c.CommandText = "DELETE AnnualLeaves WHERE Year = " + Year.ToString() + "AND TimeStateGUID = '" + TimeState.ToString() +"' AND EmpGUID = '" + ((Guid)row["EmpGUID"]).ToString()+ "'";
						c.ExecuteNonQuery();
						
						// A DBNull Annual leaves the Annual column out of the insert, so the new
						// row gets the column's default or NULL. OldBalance must still be a double
						// and Notes a string, or the casts throw and the whole batch rolls back.
						if (row["Annual"] is System.DBNull)
						{
							// The doubles are formatted with the invariant culture, so the decimal
							// separator is always a point.
							c.CommandText = "INSERT INTO AnnualLeaves(GUID, EmpGUID, TimeStateGUID, Year, OldBalance, Notes) " +
								"SELECT  NewID(), '" +((Guid)row["EmpGUID"]).ToString() + "','"+((Guid)row["TimeStateGUID"]).ToString()+"',"+ ((int)row["Year"]).ToString()+","+
								((double)row["OldBalance"]).ToString(System.Globalization.CultureInfo.InvariantCulture) +",@Notes";
							// Clearing first keeps the @Notes parameter of the previous row from
							// being added a second time to the shared command.
							c.Parameters.Clear();
							c.Parameters.AddWithValue("@Notes", (string)row["Notes"]);
							c.ExecuteNonQuery();
						}
						else
						{
							c.CommandText = "INSERT INTO AnnualLeaves(GUID, EmpGUID, TimeStateGUID, Year,Annual, OldBalance, Notes) " +
								"SELECT  NewID(), '" + ((Guid)row["EmpGUID"]).ToString() + "','" + ((Guid)row["TimeStateGUID"]).ToString() + "'," + ((int)row["Year"]).ToString() + "," +
								((double)row["Annual"]).ToString(System.Globalization.CultureInfo.InvariantCulture)+","+((double)row["OldBalance"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + ",@Notes";
							c.Parameters.Clear();
							c.Parameters.AddWithValue("@Notes", (string)row["Notes"]);
							c.ExecuteNonQuery();
						}	
					}
					
					// Any exception rolls the transaction back before it is rethrown.
					t.Commit();
				}
				catch(Exception exc)
				{
					 t.Rollback();
					 throw exc;
				}
				
			}
			return true;
		}
				/// <summary>
				/// Returns the AnnualleavesConfig rows for one time state, in no set order.
				/// </summary>
				public static DataTable getdefultAnnualleavs(Guid timestateguid)
				{
					DataSet ds = new DataSet("AnnualleavesConfig");
					SqlCommand com = new SqlCommand("SELECT * FROM " +"AnnualleavesConfig" + " where TimeStateGUID=" +"'" + timestateguid +"'", (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;
					ad.Fill(ds, "AnnualleavesConfig");
					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];
				}
				/// <summary>
				/// Reports whether Annualleaves holds at least one row for this employee and time
				/// state. Both ids arrive as strings and are bound as string parameters, and a null
				/// id is sent as an empty string.
				/// </summary>
				public static bool getlevelannoual(string EmpGUid,string timestateguid)
				{
					DataSet ds = new DataSet("Annualleaves");
					String str1= "SELECT * FROM "+ "Annualleaves";
					str1=str1+" where EmpGUID=@EmpGUID AND TimeStateGUID=@TimeStateGUID";
					SqlCommand com = new SqlCommand(str1, (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					com.Parameters.AddWithValue("@EmpGUID", EmpGUid ?? "");
					com.Parameters.AddWithValue("@TimeStateGUID", timestateguid ?? "");
					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;
					ad.Fill(ds, "Annualleaves");	
					if (ds.Tables.Count<=0)
					{
						return false;
					}
					else if(ds.Tables[0].Rows.Count==0)
					{
						return false;
					}
					return true;
				}


				/// <summary>
				/// Runs the same query as getlevelannoual but returns the rows, so the caller can
				/// test for an empty table or read the values.
				/// </summary>
				public static System.Data.DataTable getlevelannoualnull(string EmpGUid,string timestateguid)
				{
					DataSet ds = new DataSet("Annualleaves");
					String str1= "SELECT * FROM "+ "Annualleaves";
					str1=str1+" where EmpGUID=@EmpGUID AND TimeStateGUID=@TimeStateGUID";
					SqlCommand com = new SqlCommand(str1, (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					com.Parameters.AddWithValue("@EmpGUID", EmpGUid ?? "");
					com.Parameters.AddWithValue("@TimeStateGUID", timestateguid ?? "");
					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;
					ad.Fill(ds, "Annualleaves");	
					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];
				}
				/// <summary>
				/// Returns periods that start or end inside the range, or that start before
				/// StartDate and end after EndDate.
				/// </summary>
				public static System.Data.DataTable getlLeavesOfEmployee(Guid EmpGUID,Guid TimesStateGUID,DateTime StartDate,DateTime EndDate)
				{
					DataSet ds = new DataSet("EmpTimeState");

					SqlCommand com = new SqlCommand(
					@"
SELECT * FROM 
EmpTimeState 
where 
    EmpGUID = @EmpGUID AND 
    TimeStateGUID = @TimeStateGUID And 
    (StartDate Between @StartDate And @EndDate OR EndDate Between @StartDate And @EndDate OR (StartDate < @StartDate AND EndDate > @EndDate))
ORDER BY [StartDATE]", (System.Data.SqlClient.SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					SqlDataAdapter ad = new SqlDataAdapter();
					
					// Every value is bound as a parameter. BETWEEN includes both ends, so a period
					// starting exactly on EndDate still matches.
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("EmpGUID",EmpGUID));
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("TimeStateGUID",TimesStateGUID));
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StartDate",StartDate));
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EndDate",EndDate));

					ad.SelectCommand = com;
					ad.Fill(ds, "EmpTimeState");

					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];
				}
				/// <summary>
				/// Returns an employee's leave balance in days for the DependOnTimeState time
				/// state, as of toDate. It returns 0 when that time state has no configuration or
				/// no yearly balance, or when EmpGUID is empty. The date is first placed inside its
				/// balance year, so the year passed to Leave_GetBalances fits the configured start
				/// month and day.
				/// </summary>
				public static double GetLeavesBalanceOfEmployee(Guid DependOnTimeState, Guid EmpGUID, DateTime toDate)
				{
					LeaveConfigData.LeaveConfig leaveConfig = null;
                    leaveConfig = LeaveConfigData.GetLeaveConfig(DependOnTimeState);
                    
					if (leaveConfig == null) 
						return 0;
					if (!leaveConfig.m_YearlyBalance) 
						return 0;
					if (EmpGUID == Guid.Empty) 
						return 0;

					// adjust todate to inside balance year

					int year = toDate.Year;
					// The balance year begins on the configured month and day. For a 1 July start
					// and toDate 10 March 2020 the window is 1 July 2019 to 30 June 2020.
					DateTime minDate = new DateTime(year,leaveConfig.m_StartBalance_Month,leaveConfig.m_StartBalance_Day);
					if (toDate < minDate)
					{
						// A toDate before this year's start day belongs to the balance year that
						// began the year before, so both the year number and the window start move
						// back one year.
						year--;
						minDate = minDate.AddYears(-1);
					}
					// MaxDate is the last millisecond before the next start; for a 1 July 2019
					// start it is 30 June 2020 23:59:59.999, and toDate is kept no later than
					// that.
					DateTime MaxDate = minDate.AddYears(1).AddMilliseconds(-1);
					if (MaxDate < toDate)
					{
						toDate = MaxDate;
					}

					System.Data.DataTable x = Leave_GetBalances(new GetBalanceOptions() {empGUID = EmpGUID,DepGUID = Guid.Empty,TimeStateGUID = DependOnTimeState,Year = year,ToDate = toDate,ShowInServiceOnly = 0,CalcToDate = true ,ResultOfParentType = true}); 

					// An empty result gives a zero balance.
					if (x.Rows.Count == 0)
						return 0;
					// Only the first row is read. Each column below keeps its zero default when
					// DBNull, and a non-null value must be a double or the cast throws.
					DataRow r = x.Rows[0];

					double annualLeavs = 0;
					double oldBalance = 0;
					double accured = 0;
					double taken = 0;
					double takenHourType = 0;
					double balance = 0;
					double hourlyBalance = 0;

					if (r.IsNull("AnnualLeavs") == false)
						annualLeavs = (double)r["AnnualLeavs"];
					if (r.IsNull("OldBalance") == false)
						oldBalance = (double)r["OldBalance"];
					if (r.IsNull("Accrued") == false)
						accured = (double)r["Accrued"];
			
					if (r.IsNull("TakenDays") == false)
						taken = (double)r["TakenDays"];

					if (r.IsNull("TakenHoursType") == false)
						takenHourType = (double)r["TakenHoursType"];

					if (r.IsNull("Balance") == false)
						balance = (double)r["Balance"];

					if (r.IsNull("HourlyBalance") == false)
						hourlyBalance = (double)r["HourlyBalance"];

					// The hourly remainder is divided by m_HoursOfDay / 60 and added to Balance
					// only when both values are positive, so a zero or negative hours setting
					// leaves Balance unchanged.
					if (leaveConfig.m_HoursOfDay > 0 && hourlyBalance > 0)
						balance = balance + hourlyBalance / (leaveConfig.m_HoursOfDay / 60);


					return balance;
				}
	}
}
