/*
 * Reads and updates each user's state for entries in the Log_Actions table, and calls stored
 * procedures that create or drop logging triggers. The log list query and the state update share
 * the Log_Actions_Users table. That table is keyed by user GUID and action GUID, and its UserState
 * column is used as a bit mask. Each method runs on the connection returned by GetConnection and
 * passes any SqlException back to the caller.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using AccDataAccess;
using DataAccess;

namespace AccDataAccess
{
	public class LogSysData : BaseClass
    {
        public static DataTable GetLogList(DateTime fromDate, DateTime toDate, bool showAllDates, bool showNotReadedOnly)
        {

            DataTable retTbl = new DataTable();
            // The batch first fills a temporary table that maps type GUIDs to names from BillType,
            // TransType and EntryType, so an action shows its object type name whichever of the
            // three tables defines it. The left joins keep actions that have no per-user row or no
            // matching type. With showNotReadedOnly set, a row passes when the user has no state
            // row, bit 1 is clear, or bit 2 is set. For example, UserState 1 is hidden, while 0
            // and 3 are shown. Rows come newest number first, and the temp table is dropped at the
            // end.
            SqlDataAdapter sqladapter = new SqlDataAdapter(@"
create Table #Types (
		TypeGUID  uniqueidentifier,
		TypeName  varchar(250) COLLATE Arabic_CI_AS NULL ,
	)
insert into #Types select GUID, Name From BillType
insert into #Types select GUID, Name From TransType
insert into #Types select GUID, Name From EntryType
CREATE NONCLUSTERED INDEX ix_tempNCIndexBef ON #Types ([TypeGUID]);

select 
l.* 
, t.TypeName
, lu.UserState
from 
	Log_Actions as l
    LEFT join Log_Actions_Users as lu on lu.ActionGUID = l.GUID AND lu.UserGUID = @UserGUID
	LEFT join #Types as t on t.TypeGUID = l.ObjectTypeGUID
where
    (@ShowAllDates = 1 OR (l.ActionDate between @FromDate AND @ToDate))
    AND 
    (@ShowNotReadedOnly = 0 OR lu.UserState is null OR (lu.UserState & 1 = 0) OR (lu.UserState & 2 <> 0))
order by l.number desc

DROP TABLE #Types

", (SqlConnection)GetConnection());
            sqladapter.SelectCommand.CommandType = CommandType.Text;
            sqladapter.SelectCommand.Parameters.AddWithValue("@FromDate", fromDate);
            sqladapter.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
            sqladapter.SelectCommand.Parameters.AddWithValue("@ShowAllDates", showAllDates);
            // The read state is joined for the currently signed-in user, not for a user the caller
            // chooses.
            sqladapter.SelectCommand.Parameters.AddWithValue("@UserGUID", GetCurrentUserInfo().m_Guid);
            sqladapter.SelectCommand.Parameters.AddWithValue("@ShowNotReadedOnly", showNotReadedOnly);

            try
            {
                sqladapter.Fill(retTbl);
                return retTbl;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }


        public static Boolean SetLogStateForUser(Guid actionGUID, Guid userGUID, int state, Boolean removestate = false)
        {
            DataTable retTbl = new DataTable();

            String sql = @"
	IF EXISTS (SELECT 0 FROM Log_Actions_Users WHERE UserGUID = @UserGUID AND ActionGUID = @ActionGUID)
	BEGIN
		Update Log_Actions_Users SET";

            // When removestate is true the given bits are cleared; otherwise they are set. With
            // UserState 3 and state 1, clearing gives 2; with UserState 1 and state 2, setting
            // gives 3. ActionDate is refreshed in both modes.
            if (removestate)
                sql += "            UserState = UserState & ~ @State";
            else
                sql += "            UserState = UserState | @State";

            // When the user has no row for the action yet, @State is inserted exactly as given in
            // both modes, followed by 0 in the last column.
            sql += @"
            , ActionDate = GetDate() 
        WHERE UserGUID = @UserGUID AND ActionGUID = @ActionGUID
	END
	ELSE
	BEGIN
		INSERT INTO Log_Actions_Users 
        SELECT
			newID(),
			@UserGUID,
			@ActionGUID,
			GetDate(),		
			@State,
			0
	END
";
            SqlCommand sqladapter = new SqlCommand(sql, (SqlConnection)GetConnection());
            sqladapter.CommandType = CommandType.Text;
            sqladapter.Parameters.AddWithValue("@UserGUID", userGUID);
            sqladapter.Parameters.AddWithValue("@ActionGUID", actionGUID);
            sqladapter.Parameters.AddWithValue("@State", state);

            try
            {
                sqladapter.ExecuteNonQuery();
                return true;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Runs LogSys_GenerateArticalTrigger for the named table. It returns true when the call
        /// succeeds; a SqlException is rethrown instead of returning false.
        /// </summary>
        public static Boolean ActiveLogSysOnObject(String TableName)
        {
            DataTable retTbl = new DataTable();
            SqlCommand sqladapter = new SqlCommand("LogSys_GenerateArticalTrigger", (SqlConnection)GetConnection());
            sqladapter.CommandType = CommandType.StoredProcedure;
            sqladapter.Parameters.AddWithValue("@TableName", TableName);

            try
            {
                sqladapter.ExecuteNonQuery();
                return true;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Runs LogSys_DropAllLogTriggers with no parameters. It returns true or throws.
        /// </summary>
        public static Boolean LogSys_DropAllLogTriggers()
        {
            DataTable retTbl = new DataTable();
            SqlCommand sqladapter = new SqlCommand("LogSys_DropAllLogTriggers", (SqlConnection)GetConnection());
            sqladapter.CommandType = CommandType.StoredProcedure;
            try
            {
                sqladapter.ExecuteNonQuery();
                return true;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }

	}
}
