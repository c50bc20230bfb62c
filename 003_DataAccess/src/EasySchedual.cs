/*
 * Reads and writes employee attendance-system assignments and employee time-state periods in SQL
 * Server, and looks up attendance systems by GUID, LatinName, Code or Name. Each reader follows
 * one pattern: it builds a SELECT against a table or the vwAttSysAndPeriod view on the connection
 * from GetConnection, fills a named DataSet through a SqlDataAdapter, and returns its first table,
 * or null when the set holds none. Employee GUIDs and the Type value are written into the SQL
 * text. Dates and lookup strings go in as parameters, and a null string is sent as an empty one.
 * UpdateInsertEmpAttendanceSys is the only method that joins a caller's transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

namespace DataAccess
{
	public class EasySchedual : BaseClass
	{
	
				/// <summary>
				/// Returns the EmpAttendanceSys rows for employee g on date x. x is bound as a
				/// string parameter, SQL Server compares it with Date, and a null x is sent as an
				/// empty string.
				/// </summary>
				public static System.Data.DataTable getEmpAttendanceSys(Guid g,string x)
				{
					DataSet ds = new DataSet("EmpAttendanceSys");
					String cmdText; 
					cmdText =  "SELECT * FROM " + "EmpAttendanceSys";          

					cmdText = cmdText + " WHERE EmpGUID= '" + g.ToString() + "' and Date=@Date";
			


					SqlCommand com = new SqlCommand(cmdText, (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					com.Parameters.AddWithValue("@Date", x ?? "");

					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;

					ad.Fill(ds, "EmpAttendanceSys");

                    // Fill adds the named table even when no row matches, so callers normally get
                    // an empty table; the null branch covers only a set with no table at all.
                    if (ds.Tables.Count <= 0)
                    {
                        return null;
                    }
                    return ds.Tables[0];
				}

		/// <summary>
		/// Finds time-state periods of the given type that strictly surround date. Both comparisons
		/// exclude equality, so a period from 1 May to 10 May matches 5 May but not 1 May or 10
		/// May.
		/// </summary>
		public static System.Data.DataTable getEmptimestaterange(Guid empguid,string date,int type)
		{
			DataSet ds = new DataSet("EmpTimeState");
			String cmdText1; 
			cmdText1 =  "SELECT * FROM " + "EmpTimeState";          
			
			// The type number is placed in the SQL text inside quotes rather than bound as a
			// parameter.
			cmdText1 = cmdText1 + " WHERE EmpGUID= '" + empguid.ToString() + "' and Type= '" + type.ToString()+  "'and StartDate<@Date and EndDate>@Date";
			
			
			SqlCommand com = new SqlCommand(cmdText1, (SqlConnection)GetConnection());
			com.CommandType = System.Data.CommandType.Text;
			com.Parameters.AddWithValue("@Date", date ?? "");
			
			SqlDataAdapter ad = new SqlDataAdapter();
			ad.SelectCommand = com;
			ad.Fill(ds, "EmpTimeState");

            if (ds.Tables.Count <= 0)
            {
                return null;
            }
            return ds.Tables[0];
	
		}
		/// <summary>
		/// Cuts short each period of this type that strictly surrounds date by moving its EndDate
		/// to date, so a 1 May to 10 May period split on 5 May becomes 1 May to 5 May. Its WHERE
		/// clause is the same as in getEmptimestaterange, so a caller can read the affected rows
		/// there first and then shorten them here.
		/// </summary>
		public static void updateEmptimestaterange(Guid empguid, string date,int type)
		{
			DataSet ds = new DataSet("EmpTimeState");
			String cmdText1; 
			cmdText1 =  "update EmpTimeState set EndDate=@Date";          
			
			cmdText1 =cmdText1+ " WHERE EmpGUID= '" + empguid.ToString() + "' and Type= '" + type.ToString()+  "'and StartDate<@Date and EndDate>@Date";
			
			
			SqlCommand com = new SqlCommand(cmdText1, (SqlConnection)GetConnection());
			com.CommandType = System.Data.CommandType.Text;
			com.Parameters.AddWithValue("@Date", date ?? "");
			
			SqlDataAdapter ad = new SqlDataAdapter();
			ad.SelectCommand = com;
			// The UPDATE runs through the adapter's Fill. It yields no result set, so ds gains no
			// rows and nothing is returned to the caller.
			ad.Fill(ds, "EmpTimeState");
	
		}
		
				/// <summary>
				/// Matches periods whose StartDate equals date exactly, the boundary day that
				/// getEmptimestaterange leaves out.
				/// </summary>
				public static System.Data.DataTable getEmptimestate(Guid empguid,string date,int type)
				{
					DataSet ds = new DataSet("EmpTimeState");
					String cmdText1; 
					cmdText1 =  "SELECT * FROM " + "EmpTimeState";          

					cmdText1 = cmdText1 + " WHERE EmpGUID= '" + empguid.ToString() + "' and Type= '" + type.ToString()+  "'and StartDate=@Date";


					SqlCommand com = new SqlCommand(cmdText1, (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					com.Parameters.AddWithValue("@Date", date ?? "");

					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;
					ad.Fill(ds, "EmpTimeState");

					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];

				}
					/// <summary>
					/// Lists every attendance-system assignment of employee g in ascending Date
					/// order, so the earliest comes first.
					/// </summary>
					public static System.Data.DataTable getEmpAttendanceSys(Guid g)
				{
					DataSet ds = new DataSet("EmpAttendanceSys");
					String cmdText; 
					
					cmdText =  "SELECT * FROM " + "EmpAttendanceSys";          

					cmdText = cmdText + " WHERE EmpGUID= '" + g.ToString() + "'" ;
		
					cmdText = cmdText+" Order by Date";

					SqlCommand com = new SqlCommand(cmdText, (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;

					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;

					ad.Fill(ds, "EmpAttendanceSys");

					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];
				}
				/// <summary>
				/// Finds the latest assignment date of employee g before date. MAX without GROUP BY
				/// always yields one row, so the table holds a single Datelast value, which is
				/// DBNull when no earlier row exists.
				/// </summary>
				public static System.Data.DataTable getEmpAttendanceSyslast(string date,Guid g)
				{
					DataSet ds = new DataSet("EmpAttendanceSys");
					String cmdText; 
					
					cmdText =  "SELECT  max(DATE) As Datelast FROM " + "EmpAttendanceSys";          

					cmdText = cmdText + " WHERE EmpGUID= '" + g.ToString() + "'"+ " and Date < @Date";
			

					SqlCommand com = new SqlCommand(cmdText, (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					com.Parameters.AddWithValue("@Date", date ?? "");

					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;

					ad.Fill(ds, "EmpAttendanceSys");

					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];
				}
				/// <summary>
				/// Reads the view row whose GUID equals g; an unknown GUID gives an empty table.
				/// </summary>
				public static System.Data.DataTable getAttendanceSys(Guid g)
				{
					DataSet ds = new DataSet("AttendanceSys");
					SqlCommand com = new SqlCommand("SELECT * FROM " + "vwAttSysAndPeriod" + " WHERE GUID = " + "'" + g.ToString() +"'", (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;
					ad.Fill(ds, "AttendanceSys");

					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];
				}

				/// <summary>
				/// Returns the LatinName column of every view row, unfiltered and in no set order.
				/// </summary>
				public static System.Data.DataTable getLatinName()
				{
					DataSet ds = new DataSet("AttendanceSys");
					SqlCommand com = new SqlCommand("SELECT LatinName FROM "+"vwAttSysAndPeriod" , (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;
					ad.Fill(ds, "AttendanceSys");

					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];
				}
					/// <summary>
					/// Resolves a LatinName to GUID rows. Several rows come back if more than one
					/// row has that name, and none if it is absent.
					/// </summary>
					public static System.Data.DataTable GetguidAttendanceSys(string LatinName1)
					{
						DataSet ds = new DataSet("AttendanceSys");
						SqlCommand com = new SqlCommand("SELECT GUID FROM "+"vwAttSysAndPeriod"+" WHERE LatinName = @LatinName" , (SqlConnection)GetConnection());
						com.CommandType = System.Data.CommandType.Text;
						com.Parameters.AddWithValue("@LatinName", LatinName1 ?? "");
						SqlDataAdapter ad = new SqlDataAdapter();
						ad.SelectCommand = com;
						ad.Fill(ds, "AttendanceSys");

						if (ds.Tables.Count<=0)
						{
							return null;
						}
						return ds.Tables[0];
					}	
				/// <summary>
				/// Same GUID lookup, keyed on Code instead of LatinName.
				/// </summary>
				public static System.Data.DataTable GetguidAttendanceSysa(string Code)
				{
					DataSet ds = new DataSet("AttendanceSys");
					SqlCommand com = new SqlCommand("SELECT GUID FROM "+"vwAttSysAndPeriod"+" WHERE Code = @Code" , (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					com.Parameters.AddWithValue("@Code", Code ?? "");
					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;
					ad.Fill(ds, "AttendanceSys");

					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];
				}
				/// <summary>
				/// Returns the full EmpAttendanceSys rows for one employee on one date. The filter
				/// is the same as in getEmpAttendanceSys(Guid, string), with the arguments in the
				/// other order.
				/// </summary>
				public static System.Data.DataTable Getguid(string date,Guid  EmpGUID)
				{
					DataSet ds = new DataSet("EmpAttendanceSys");
					SqlCommand com = new SqlCommand("SELECT * FROM "+"EmpAttendanceSys"+" WHERE Date = @Date and EmpGUID='" +  EmpGUID.ToString()+"'",(SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					com.Parameters.AddWithValue("@Date", date ?? "");
					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;
					ad.Fill(ds, "EmpAttendanceSys");
					
					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];
				}
				/// <summary>
				/// Passes the row's GUID, employee, date and attendance-system values to the
				/// update-or-insert procedure inside the caller's transaction. tr must be a
				/// SqlTransaction opened on the connection GetConnection returns, because SqlClient
				/// will not execute a command whose transaction belongs to another connection. The
				/// result is the row's GUID on success. It is Guid.Empty after a SqlException or
				/// when the database type is not SQL Server, and other exceptions propagate.
				/// </summary>
				public static Guid UpdateInsertEmpAttendanceSys(DataRow r,DbTransaction tr)
				{
					Guid ret = Guid.Empty;

					if (m_DataType == DataBaseType.SQLServer)
					{
						SqlCommand  com =		new SqlCommand(DbConst.StoredProcedure.prcEmpAttendancesys_UpdateInsert,(SqlConnection)GetConnection());
						com.CommandType=System.Data.CommandType.StoredProcedure;
						com.Transaction = (SqlTransaction)tr;
						// The row's GUID column must hold a Guid; a DBNull there makes this cast
						// throw before any database work.
						Guid GUID = (Guid)r[DbConst.Fields.FldGUID];
						com.Parameters.Add(DbConst.Param.GUID,System.Data.SqlDbType.UniqueIdentifier).Value = GUID;
						com.Parameters.Add(DbConst.Param.EmployeeGUID,System.Data.SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldEmpGUID];
						com.Parameters.Add(DbConst.Param.Date,System.Data.SqlDbType.DateTime).Value = r[DbConst.Fields.FldDate];
						com.Parameters.Add(DbConst.Param.AttendanceSysGUID,System.Data.SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldAttendanceSysGUID];

						try
						{
							com.ExecuteNonQuery();
							ret = GUID;
						}
						catch(SqlException)
						{
							// A database error is reported as Guid.Empty rather than thrown, so
							// callers must check the result; rolling back the transaction is left
							// to the caller.
							return Guid.Empty;
						}
						finally
						{
							// Runs on every path, including the early return above, so the command
							// is always disposed.
							com.Dispose();
						}

					}

					return ret;
				}
				/// <summary>
				/// Unlike the two lookups above, this one reads the AttendanceSys table itself and
				/// matches on Name.
				/// </summary>
				public static System.Data.DataTable GetguidAttendanceSysn(string name)
				{
					DataSet ds = new DataSet("AttendanceSys");
					SqlCommand com = new SqlCommand("SELECT GUID FROM "+"AttendanceSys"+" WHERE Name = @Name" , (SqlConnection)GetConnection());
					com.CommandType = System.Data.CommandType.Text;
					com.Parameters.AddWithValue("@Name", name ?? "");
					SqlDataAdapter ad = new SqlDataAdapter();
					ad.SelectCommand = com;
					ad.Fill(ds, "AttendanceSys");

					if (ds.Tables.Count<=0)
					{
						return null;
					}
					return ds.Tables[0];
				}

				
	}
}
