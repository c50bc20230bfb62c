/*
 * Maintains rows in EmpTimeState that have no employee (EmpGUID 0x00) and whose time state has
 * type 4. GetOfficialTimeStateGUID finds the type-4 time state and GetMaxNumber the highest row
 * number, and a caller can pass both to InsertOfficialTimeState. GetOfficialTimeState_Year lists
 * the rows for one year. Update, delete and insert return the string "true" on success and the
 * message of a SqlException on failure; other exceptions propagate. Rows written here span whole
 * days, from 00:00:00 on the start date to 23:59:59 on the end date.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing.Printing;

namespace DataAccess
{
	public class OfficialTimestate_data : BaseClass
	{
		public static DataTable GetOfficialTimeState_Year(int Year) 
		{
			DataSet ds = new DataSet("TimeState");
			// A row counts for a year if either its start or its end falls in it. So a row running
			// from late December into January is listed under both years.
			SqlCommand myCommand = new SqlCommand("SELECT GUID , StartDate,EndDate,Notes from EmpTimeState where EmpGUID=0x00  And (YEAR(EndDate) = "+Year.ToString()+" or YEAR(StartDate) = "+Year.ToString()+")And TimeStateGUID in (select GUID from TimeState where type =4) Order by StartDate", (SqlConnection)GetConnection());
			myCommand.CommandType = CommandType.Text;
			SqlDataAdapter daMain = new SqlDataAdapter();
			daMain.SelectCommand = myCommand;
			daMain.Fill(ds,"TimeState");
			if(ds.Tables.Count > 0)
				return ds.Tables[0];
			else
				return null;
		}
		public static int GetMaxNumber()
		{
			DataSet ds = new DataSet("TimeState");
			// The maximum covers every EmpTimeState row, not only type-4 ones, and isnull turns an
			// empty table into 0.
			SqlCommand myCommand = new SqlCommand("select isnull(MAX(number), 0)as Number from EmpTimeState", (SqlConnection)GetConnection());
			myCommand.CommandType = CommandType.Text;
			SqlDataAdapter daMain = new SqlDataAdapter();
			daMain.SelectCommand = myCommand;
			daMain.Fill(ds,"TimeState");
			if (ds.Tables.Count <= 0)
				return 0;

			if (ds.Tables[0].Rows.Count > 0)
				return (int)ds.Tables[0].Rows[0][0];
			else
				return 0;
		}
		public static Guid GetOfficialTimeStateGUID()
		{
			DataSet ds = new DataSet("TimeState");
			// There is no ORDER BY, so if several type-4 states exist the result is whichever the
			// server yields first. If there are none, the result is Guid.Empty.
			SqlCommand myCommand = new SqlCommand("select GUID from TimeState where Type = 4", (SqlConnection)GetConnection());
			myCommand.CommandType = CommandType.Text;
			SqlDataAdapter daMain = new SqlDataAdapter();
			daMain.SelectCommand = myCommand;
			daMain.Fill(ds,"TimeState");
			if(ds.Tables.Count <= 0)
				return Guid.Empty;

			if(ds.Tables[0].Rows.Count > 0 )
				return (Guid)ds.Tables[0].Rows[0][0];
			else	
				return Guid.Empty;
		}
		public static string UpdateOfficialTimeState(DataRow r)
		{
			try
			{
				DataSet ds = new DataSet("UpdateOfficialTimeState");
				// Start is written as midnight and end as 23:59:59 of their dates. Both are
				// formatted with the invariant culture, so the text does not depend on the
				// machine's locale. Notes goes as a parameter.
				SqlCommand myCommand = new SqlCommand("UPDATE [EmpTimeState]SET [StartDate] = '"+((DateTime)r["StartDate"]).ToString("yyyy-MM-dd 00:00:00", System.Globalization.CultureInfo.InvariantCulture)+"',[EndDate] = '"+((DateTime)r["EndDate"]).ToString("yyyy-MM-dd 23:59:59", System.Globalization.CultureInfo.InvariantCulture)+" ',[Notes] = @Notes WHERE [GUID] ='"+r["GUID"].ToString()+"'", (SqlConnection)GetConnection());
				myCommand.CommandType = CommandType.Text;
				myCommand.Parameters.AddWithValue("@Notes", r["Notes"].ToString());
				SqlDataAdapter daMain = new SqlDataAdapter();
				daMain.SelectCommand = myCommand;
				// Fill runs the statement; it returns no rows, so ds stays empty.
				daMain.Fill(ds,"UpdateOfficialTimeState");
				myCommand.Dispose();
				daMain.Dispose();
				return "true";
			}
			catch(SqlException e)
			{
				// Callers must compare the result with "true", because any other string is the
				// server's error message.
				return e.Message;
			}
		}
		public static string deleteOfficialTimeState(Guid guid)
		{
			try
			{
				DataSet ds = new DataSet("deleteOfficialTimeState");
				// Deletes by GUID alone, so any EmpTimeState row with that GUID is removed, type 4
				// or not.
				SqlCommand myCommand = new SqlCommand("delete from EmpTimeState where GUID ='"+ guid.ToString()+"';", (SqlConnection)GetConnection());
				myCommand.CommandType = CommandType.Text;
				SqlDataAdapter daMain = new SqlDataAdapter();
				daMain.SelectCommand = myCommand;
				daMain.Fill(ds,"deleteOfficialTimeState");
				myCommand.Dispose();
				daMain.Dispose();
				return "true";
			}
			catch(SqlException e)
			{
				return e.Message;
			}
		}
		/// <summary>
		/// Inserts a holiday row with type 4, state 1, no employee and no approver, entered by the
		/// current user. The dates go to the server as parameters.
		/// </summary>
		public static string InsertOfficialTimeState(int Number, Guid TimeStateGUID ,DateTime StartDate, DateTime EndDate, string Notes)
		{
			try
			{
				DataSet ds = new DataSet("InsertOfficialTimeState");
				Guid EmpTimeStateGUID = System.Guid.NewGuid();
				// Type 4 and EmpGUID 0x00 make the new row match GetOfficialTimeState_Year's
				// filter. The row's GUID is generated here, and StartTime and EndTime both take
				// the current time of day on the base date 1900-1-1.
				SqlCommand myCommand = new SqlCommand("INSERT INTO [EmpTimeState](GUID, Number, Type, EmpGUID, TimeStateGUID, StartDate, EndDate, StartTime, EndTime, InSpecificDays, InDays, EnteredUserGUID, ApprovedUserGUID, Flag, Notes, State, ForAllEmp, ForDepGUID, ForAttSysGUID, ForCalcTemplateGUID, ForClass1, ForClass2, CreationDate) VALUES('"+EmpTimeStateGUID.ToString()+"','"+Number.ToString()+"','4',0x00,'"+TimeStateGUID.ToString()+"',@StartDate,@EndDate,'1900-1-1 "+DateTime.Now.ToString("hh:mm:ss")+"','1900-1-1 "+DateTime.Now.ToString("hh:mm:ss")+"','0','0','"+GetCurrentUserInfo().m_Guid.ToString()+"',0x00,'0',@Notes,'1',null,null,null,null,null,null,@CreationDate)", (SqlConnection)GetConnection());
				myCommand.CommandType = CommandType.Text;
				myCommand.Parameters.AddWithValue("@Notes", Notes == null ? "" : Notes);
				myCommand.Parameters.AddWithValue("@StartDate", StartDate.Date);
				// 86399 seconds is one second short of a day, so the end becomes 23:59:59 of
				// EndDate, the same as in UpdateOfficialTimeState.
				myCommand.Parameters.AddWithValue("@EndDate", EndDate.Date.AddSeconds(86399));
				myCommand.Parameters.AddWithValue("@CreationDate", DateTime.Now);
				SqlDataAdapter daMain = new SqlDataAdapter();
				daMain.SelectCommand = myCommand;
				daMain.Fill(ds,"InsertOfficialTimeState");
				myCommand.Dispose();
				daMain.Dispose();
				return "true";
			}
			catch(SqlException e)
			{
				return e.Message;
			}
		}
		
	}
}
