/*
 * Loads lookup tables and dashboard data from SQL Server through GetConnection. TimeState and
 * ReportTemplate put their filter values into the query text and return the filled table, or null
 * if Fill added none. GetDashBord_getData passes the current user's flag, admin and all-records
 * settings to a stored procedure and returns the whole DataSet.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing.Printing;

namespace DataAccess
{
	public class HomeFormData : BaseClass
    {
		
		public static DataTable TimeState(int type, int ourlydealy)
		{
			DataSet ds = new DataSet("TimeState");
			// Only GUID, Name and LatinName are returned, with rows ordered by number.
			SqlCommand myCommand = new SqlCommand("SELECT [GUID],[Name],[LatinName]FROM [TimeState] where [TimeStateType]='"+ type.ToString() +"' and [HourlyDaily]='"+ourlydealy.ToString()+"' order by number", (SqlConnection)GetConnection());
			myCommand.CommandType = CommandType.Text;
			SqlDataAdapter daMain = new SqlDataAdapter();
			daMain.SelectCommand = myCommand;
			daMain.Fill(ds,"TimeState");
			if(ds.Tables.Count > 0)
				return ds.Tables[0];
			else
				return null;
		}

		public static DataTable ReportTemplate(int ID)
		{
			DataSet ds = new DataSet("ReportTemplate");
			SqlCommand myCommand = new SqlCommand("select * from ReportTemplate where ReportID='" + ID.ToString() + "'", (SqlConnection)GetConnection());
			myCommand.CommandType = CommandType.Text;
			SqlDataAdapter daMain = new SqlDataAdapter();
			daMain.SelectCommand = myCommand;
			daMain.Fill(ds,"ReportTemplate");
			if(ds.Tables.Count > 0)
				return ds.Tables[0];
			else
				return null;
		}
		
		public static DataSet GetDashBord_getData() 
		{
			DataSet ds = new DataSet("Data");
            // Each result set the procedure returns becomes a table in ds, named Data, Data1,
            // Data2 and so on.
            SqlCommand commGetData = new SqlCommand("prcDashBord_getData", (SqlConnection)GetConnection());
			commGetData.CommandType = CommandType.StoredProcedure;
			Int64   m_Flag = GetCurrentUserInfo().m_Flag;
			Boolean isAdmin = GetCurrentUserInfo().m_Admin;
			Boolean AllRec = GetCurrentUserInfo().m_AllRec;
			commGetData.Parameters.AddWithValue("@UserFlag",m_Flag);
			commGetData.Parameters.AddWithValue("@isAdmin",isAdmin);
			commGetData.Parameters.AddWithValue("@AllRec",AllRec);
			SqlDataAdapter daMain = new SqlDataAdapter();
			daMain.SelectCommand = commGetData;
			daMain.Fill(ds,"Data");

			return ds;

		}
    }
}
