/*
 * Runs four stored procedures over the connection from GetConnection and returns each result as a
 * DataTable. The two document queries take no parameters and return the first filled table or
 * null. The two employee queries pass dates or a day count, a department GUID and the current
 * user's settings, and return a named table that may be empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
	public class NotificationData : BaseClass
	{
		/// <summary>
		/// Returns null only when the procedure yields no result set at all; an empty result still
		/// gives a table with no rows.
		/// </summary>
		public static DataTable GetExpirNotificationDoc()
		{
				DataSet ds = new DataSet("Notification");
                SqlCommand mySqlCommand = new SqlCommand("prcDoc_GetExpirNotificationDoc", (SqlConnection)GetConnection());
				mySqlCommand.CommandType = CommandType.StoredProcedure;
				SqlDataAdapter daMain = new SqlDataAdapter();
				daMain.SelectCommand = mySqlCommand;
				daMain.Fill(ds,"Notification");
				if(ds.Tables.Count > 0)
				{
					return ds.Tables[0];
				}
				else
					return null;
		}
		public static DataTable GetExpiredDoc()
		{
				DataSet ds = new DataSet("Notification");
                SqlCommand mySqlCommand = new SqlCommand("prcDoc_GetExpiredDoc", (SqlConnection)GetConnection());
				mySqlCommand.CommandType = CommandType.StoredProcedure;
				SqlDataAdapter daMain = new SqlDataAdapter();
				daMain.SelectCommand = mySqlCommand;
				daMain.Fill(ds,"Notification");
				if(ds.Tables.Count > 0)
				{
					return ds.Tables[0];
				}
				else
					return null;
		}

        /// <summary>
        /// Days and toDate are passed through unchanged, and the procedure decides how they
        /// combine.
        /// </summary>
        public static DataTable GetEmpsOutOfWork(DateTime toDate, int Days, Guid deptGUID)
        {
            DataTable dt = new DataTable("EmpsOutOfWork");
            SqlCommand mySqlCommand = new SqlCommand("prc_EmpsGetOutOfWork", (SqlConnection)GetConnection());
            mySqlCommand.CommandType = CommandType.StoredProcedure;
            mySqlCommand.Parameters.Add(new SqlParameter("@toDate", toDate));
            mySqlCommand.Parameters.Add(new SqlParameter("@Days", Days));
            mySqlCommand.Parameters.Add(new SqlParameter("@DepGUID", deptGUID));

            mySqlCommand.Parameters.Add(new SqlParameter("@UserFlag", GetCurrentUserInfo().m_Flag));
            // @isAdmin receives the user's m_AllRec value, not m_Admin as on the dashboard.
            mySqlCommand.Parameters.Add(new SqlParameter("@isAdmin", GetCurrentUserInfo().m_AllRec));
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = mySqlCommand;
            da.Fill (dt);
            return dt;
        }

        public static DataTable GetEmpWorkInOffDay(DateTime fromDate, DateTime toDate, Guid deptGUID)
        {
            // The table is named after the procedure, so a caller reading it by name must use that
            // string.
            DataTable dt = new DataTable("prc_EmpWorkInOffDay");
            SqlCommand mySqlCommand = new SqlCommand("prc_EmpWorkInOffDay", (SqlConnection)GetConnection());
            mySqlCommand.CommandType = CommandType.StoredProcedure;
            mySqlCommand.Parameters.Add(new SqlParameter("@fromDate", fromDate));
            mySqlCommand.Parameters.Add(new SqlParameter("@toDate", toDate));
            mySqlCommand.Parameters.Add(new SqlParameter("@DepGUID", deptGUID));

            mySqlCommand.Parameters.Add(new SqlParameter("@UserFlag", GetCurrentUserInfo().m_Flag));
            mySqlCommand.Parameters.Add(new SqlParameter("@isAdmin", GetCurrentUserInfo().m_AllRec));

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = mySqlCommand;
            da.Fill(dt);
            return dt;
        }
	}
}
