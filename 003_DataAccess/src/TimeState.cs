/*
 * Reads and writes the TimeState definition table and the EmpTimeState assignment table, mostly
 * through SqlClient, with Oracle branches chosen by m_DataType for loading and saving definitions.
 * Definitions flow through a fixed table of 64 slots: InitializeTable places each stored row at
 * position Number minus 1, and SaveTimeState writes back every slot that carries a GUID through
 * UpdateInsertTimeStates inside one transaction. GetNewFlag and GetNewCode derive the next flag
 * and code from what is already stored. The EmpTimeState methods select rows by employee, time
 * state, date window and Type, and each EmpTimeState edit method opens and commits its own
 * transaction around a single statement. Every database call goes through GetConnection, and
 * TimeState itself keeps no fields beyond two constants.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Data.Common;
using System.Windows.Forms;

namespace DataAccess
{
    public class TimeState : BaseClass
    {
        /// <summary>
        /// Number of placeholder rows CreateEmptyTable appends, and so the number of slots
        /// InitializeTable can fill by stored Number.
        /// </summary>
        const int TimeStateCount = 64;
        public const int DefultAColor = 125;

        public TimeState()
        {
        }

        /// <summary>
        /// Builds an empty table whose columns match what GetTable fills. GetTable writes to these
        /// exact column names, so renaming a column here means renaming it there too. FlagValue is
        /// Int64 so it can hold the power-of-two values that GetFlag and GetNewFlag produce.
        /// </summary>
        public static DataTable GetTableSchema()
        {
            // Create the TimeState Table
            DataTable dt = new DataTable(DbConst.Tables.TimeState);

            // Create the columns and add them to the Table
            DataColumn dc;
            dc = new DataColumn("GUID", Type.GetType("System.Guid"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Number", Type.GetType("System.Int32"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Type", Type.GetType("System.Int32"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Code", Type.GetType("System.String"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Name", Type.GetType("System.String"));
            dt.Columns.Add(dc);
            dc = new DataColumn("LatinName", Type.GetType("System.String"));
            dt.Columns.Add(dc);
            dc = new DataColumn("FlagValue", Type.GetType("System.Int64"));
            dt.Columns.Add(dc);
            dc = new DataColumn("AColor", Type.GetType("System.Int32"));
            dt.Columns.Add(dc);
            dc = new DataColumn("RColor", Type.GetType("System.Int32"));
            dt.Columns.Add(dc);
            dc = new DataColumn("GColor", Type.GetType("System.Int32"));
            dt.Columns.Add(dc);
            dc = new DataColumn("BColor", Type.GetType("System.Int32"));
            dt.Columns.Add(dc);

            return dt;
        }

        /// <summary>
        /// Drains an Oracle reader into a table of the GetTableSchema shape, one row per record.
        /// The reader is read to its end but not closed here, so the caller keeps ownership of it.
        /// An empty reader yields a table with columns and no rows.
        /// </summary>
        public static DataTable GetTable(OracleDataReader odr)
        {
            DataTable dt = GetTableSchema();

            while (odr.Read())
            {
                DataRow row = dt.NewRow();
                // Oracle returns the GUID column as raw bytes, so they are wrapped in a Guid; the
                // array must be 16 bytes long or the Guid constructor throws. The Oracle column
                // Num feeds the Number column on the next line.
                row["GUID"] = new Guid((byte[])odr["GUID"]);
                row["Number"] = odr["Num"];
                row["Type"] = odr["Type"];
                row["Code"] = odr["Code"];
                row["Name"] = odr["Name"];
                row["LatinName"] = odr["LatinName"];
                row["FlagValue"] = odr["FlagValue"];
                row["AColor"] = odr["AColor"];
                row["RColor"] = odr["RColor"];
                row["GColor"] = odr["GColor"];
                row["BColor"] = odr["BColor"];

                dt.Rows.Add(row);
            }
            return dt;
        }

        #region delete1
        /// <summary>
        /// Deletes the Type 0 EmpTimeState rows of one employee and one time state that start on
        /// startdate and have InSpecificDays false. The statement runs inside a transaction begun
        /// on the connection from GetConnection. The transaction is committed on success and rolled
        /// back before an SqlException is rethrown.
        /// </summary>
        public static void delete1(Guid empguid, Guid timestateguid, string startdate)
        {
            SqlTransaction sqlTransaction = ((System.Data.SqlClient.SqlConnection)(GetConnection())).BeginTransaction();


            string strsql = "DELETE from EmpTimeState ";
            // false.ToString() gives the text False and 0.ToString() the text 0, so the
            // InSpecificDays and Type conditions compare against those strings; the GUIDs go in as
            // their standard hyphenated text.
            strsql += "WHERE  EmpGUID ='" + empguid.ToString() + "' and  TimeStateGUID ='" + timestateguid.ToString() + "' and  StartDate =@StartDate and  InSpecificDays ='" + false.ToString() + "' and  Type ='" + 0.ToString() + "'";
            // Create the command
            SqlCommand cmd = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            // A null startdate is swapped for an empty string because SqlClient does not send a
            // parameter whose Value is null, which would leave @StartDate undeclared and make the
            // statement fail.
            cmd.Parameters.AddWithValue("@StartDate", startdate ?? "");
            // SqlClient refuses to run a command on a connection with a pending local transaction
            // unless the command is enlisted in it, so this assignment has to come before
            // ExecuteNonQuery.
            cmd.Transaction = sqlTransaction;
            try
            {
                cmd.ExecuteNonQuery();
                // Commit runs only after the delete succeeds; a statement that matches no row
                // still commits, since zero affected rows is not an error.
                sqlTransaction.Commit();
            }
            catch (SqlException e)
            {
                sqlTransaction.Rollback();
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }


        }
        #endregion

        #region delete1
        /// <summary>
        /// Deletes the Type 1 EmpTimeState rows of one employee and time state that match
        /// startdate, starttime and Endtime exactly, with InSpecificDays false. The match adds the
        /// start and end time to delete1's date test. Transaction handling is the same as in
        /// delete1.
        /// </summary>
        public static void delete2(Guid empguid, Guid timestateguid, string startdate,string starttime,string Endtime)
        {
            SqlTransaction sqlTransaction = ((System.Data.SqlClient.SqlConnection)(GetConnection())).BeginTransaction();


            string strsql = "DELETE from EmpTimeState ";
            strsql += "WHERE  EmpGUID ='" + empguid.ToString() + "' and  TimeStateGUID ='" + timestateguid.ToString() + "' and  StartDate =@StartDate and StartTime=@StartTime and EndTime=@EndTime and  InSpecificDays ='" + false.ToString() + "' and  Type ='" + 1.ToString() + "'";
            // Create the command
            SqlCommand cmd = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            cmd.Parameters.AddWithValue("@StartDate", startdate ?? "");
            cmd.Parameters.AddWithValue("@StartTime", starttime ?? "");
            cmd.Parameters.AddWithValue("@EndTime", Endtime ?? "");
            cmd.Transaction = sqlTransaction;
            try
            {
                cmd.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (SqlException e)
            {
                sqlTransaction.Rollback();
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }


        }
        #endregion

        #region Update1
        /// <summary>
        /// Moves Type 0 rows of one employee from oldtimestateguid to timestateguid, selecting them
        /// by startdate with InSpecificDays false. The WHERE clause names the old GUID while SET
        /// names the new one, so swapping the two arguments updates nothing or the wrong rows.
        /// </summary>
        public static void Update1(Guid empguid, Guid timestateguid, string startdate, Guid oldtimestateguid)
        {
            SqlTransaction sqlTransaction = ((System.Data.SqlClient.SqlConnection)(GetConnection())).BeginTransaction();

            String strsql = "update  EmpTimeState set TimeStateGUID = '" + timestateguid.ToString() + "'";
           
            strsql += " WHERE  EmpGUID ='" + empguid.ToString() + "' and  TimeStateGUID ='" + oldtimestateguid.ToString() + "' and  StartDate =@StartDate and  InSpecificDays ='" + false.ToString() + "' and  Type ='" + 0.ToString() + "'";
            // Create the command
            SqlCommand cmd = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            cmd.Parameters.AddWithValue("@StartDate", startdate ?? "");
            cmd.Transaction = sqlTransaction;
            try
            {
                cmd.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (SqlException e)
            {
                sqlTransaction.Rollback();
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }


        }
        #endregion

        #region Updatehour
        /// <summary>
        /// Same reassignment as Update1, but for Type 1 rows, which must also match starttime and
        /// Endtime. A row whose stored times differ in any way from the passed strings is left
        /// unchanged.
        /// </summary>
        public static void Updatehour(Guid empguid, Guid timestateguid, string startdate, Guid oldtimestateguid,string starttime,string Endtime)
        {
            SqlTransaction sqlTransaction = ((System.Data.SqlClient.SqlConnection)(GetConnection())).BeginTransaction();

            String strsql = "update  EmpTimeState set TimeStateGUID = '" + timestateguid.ToString() + "'";

            strsql += " WHERE  EmpGUID ='" + empguid.ToString() + "' and  TimeStateGUID ='" + oldtimestateguid.ToString() + "' and  StartDate =@StartDate and StartTime=@StartTime and EndTime=@EndTime and  InSpecificDays ='" + false.ToString() + "' and  Type ='" + 1.ToString() + "'";
            // Create the command
            SqlCommand cmd = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            cmd.Parameters.AddWithValue("@StartDate", startdate ?? "");
            cmd.Parameters.AddWithValue("@StartTime", starttime ?? "");
            cmd.Parameters.AddWithValue("@EndTime", Endtime ?? "");
            cmd.Transaction = sqlTransaction;
            try
            {
                cmd.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (SqlException e)
            {
                sqlTransaction.Rollback();
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }


        }
        #endregion

        #region updatetime
        /// <summary>
        /// Changes the StartTime of Type 1 rows. oldval is the current start time used to find the
        /// row, and starttime is the new value written. Endtime must equal the stored end time for
        /// the row to match.
        /// </summary>
        public static void updatetime(Guid empguid,string oldval, string startdate, Guid oldtimestateguid, string starttime, string Endtime)
        {
            SqlTransaction sqlTransaction = ((System.Data.SqlClient.SqlConnection)(GetConnection())).BeginTransaction();

            String strsql = "update  EmpTimeState set StartTime = @StartTime";

            // The WHERE clause uses @OldStartTime rather than @StartTime so one statement can test
            // the old value and set the new one; reusing @StartTime here would look for rows that
            // already carry the new time.
            strsql += " WHERE  EmpGUID ='" + empguid.ToString() + "' and  TimeStateGUID ='" + oldtimestateguid.ToString() + "' and  StartDate =@StartDate and StartTime=@OldStartTime and EndTime=@EndTime and  InSpecificDays ='" + false.ToString() + "' and  Type ='" + 1.ToString() + "'";
            // Create the command
            SqlCommand cmd = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            cmd.Parameters.AddWithValue("@StartTime", starttime ?? "");
            cmd.Parameters.AddWithValue("@StartDate", startdate ?? "");
            cmd.Parameters.AddWithValue("@OldStartTime", oldval ?? "");
            cmd.Parameters.AddWithValue("@EndTime", Endtime ?? "");
            cmd.Transaction = sqlTransaction;
            try
            {
                cmd.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (SqlException e)
            {
                sqlTransaction.Rollback();
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }


        }
        #endregion

        #region updatetimeend
        /// <summary>
        /// Mirror of updatetime for the end of the span: oldval is the stored EndTime that locates
        /// the row and Endtime is the new one. starttime must match the stored StartTime as it is.
        /// </summary>
        public static void updatetimeend(Guid empguid, string oldval, string startdate, Guid oldtimestateguid, string starttime, string Endtime)
        {
            SqlTransaction sqlTransaction = ((System.Data.SqlClient.SqlConnection)(GetConnection())).BeginTransaction();

            String strsql = "update  EmpTimeState set EndTime = @EndTime";

            strsql += " WHERE  EmpGUID ='" + empguid.ToString() + "' and  TimeStateGUID ='" + oldtimestateguid.ToString() + "' and  StartDate =@StartDate and StartTime=@StartTime and EndTime=@OldEndTime and  InSpecificDays ='" + false.ToString() + "' and  Type ='" + 1.ToString() + "'";
            // Create the command
            SqlCommand cmd = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            cmd.Parameters.AddWithValue("@EndTime", Endtime ?? "");
            cmd.Parameters.AddWithValue("@StartDate", startdate ?? "");
            cmd.Parameters.AddWithValue("@StartTime", starttime ?? "");
            // @OldEndTime carries the value to find and @EndTime the value written. SqlClient
            // binds by name, so the order of the AddWithValue calls does not matter, but the names
            // must match the SQL text.
            cmd.Parameters.AddWithValue("@OldEndTime", oldval ?? "");
            cmd.Transaction = sqlTransaction;
            try
            {
                cmd.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (SqlException e)
            {
                sqlTransaction.Rollback();
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }


        }
        #endregion

        #region Startdate
        /// <summary>
        /// Shifts the StartDate of Type 0 rows of one employee and time state from oldstartdate to
        /// startdate, with InSpecificDays false, in its own committed transaction.
        /// </summary>
        public static void Updatestartdate(Guid empguid, Guid timestateguid, string startdate, string oldstartdate)
        {
            SqlTransaction sqlTransaction = ((System.Data.SqlClient.SqlConnection)(GetConnection())).BeginTransaction();
           
            String strsql = "update  EmpTimeState set StartDate = @StartDate";
           
            // @OldStartDate locates the row and @StartDate is written; a row whose stored
            // StartDate is not equal to oldstartdate is not matched.
            strsql += " WHERE  EmpGUID ='" + empguid.ToString() + "' and  TimeStateGUID ='" + timestateguid.ToString() + "' and  StartDate =@OldStartDate and  InSpecificDays ='" + false.ToString() + "' and  Type ='" + 0.ToString() + "'";
            // Create the command
            SqlCommand cmd = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            cmd.Parameters.AddWithValue("@StartDate", startdate ?? "");
            cmd.Parameters.AddWithValue("@OldStartDate", oldstartdate ?? "");
            cmd.Transaction = sqlTransaction;
            try
            {
                cmd.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (SqlException e)
            {
                sqlTransaction.Rollback();
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }


        }
        #endregion

        #region EndDate
        /// <summary>
        /// Sets a new EndDate on Type 0 rows of one employee and time state, found by their current
        /// EndDate oldEndDate with InSpecificDays false.
        /// </summary>
        public static void UpdateEnddate(Guid empguid, Guid timestateguid, DateTime enddate,string oldEndDate)
        {
            SqlTransaction sqlTransaction = ((System.Data.SqlClient.SqlConnection)(GetConnection())).BeginTransaction();

            // The time of day in enddate is dropped: the format writes the date followed by the
            // fixed text 23:59:59, so the stored end covers the whole last day. InvariantCulture
            // keeps the yyyy-MM-dd form whatever the machine's culture settings are.
            String strsql = "update  EmpTimeState set EndDate = '" + enddate.ToString("yyyy-MM-dd 23:59:59", System.Globalization.CultureInfo.InvariantCulture)+ "'";
           
            // oldEndDate must equal the stored EndDate. Since this method writes ends with the
            // time 23:59:59, oldEndDate has to carry that time as well to find a row saved here.
            strsql += " WHERE  EmpGUID ='" + empguid.ToString() + "' and  TimeStateGUID ='" + timestateguid.ToString() + "' and  EndDate =@OldEndDate and  InSpecificDays ='" + false.ToString() + "' and  Type ='" + 0.ToString() + "'";
            // Create the command
            SqlCommand cmd = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            cmd.Parameters.AddWithValue("@OldEndDate", oldEndDate ?? "");
            cmd.Transaction = sqlTransaction;
            try
            {
                cmd.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (SqlException e)
            {
                sqlTransaction.Rollback();
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }


        }
        #endregion

        #region gettimestatday
        /// <summary>
        /// Returns the Type 0 rows of one employee and time state whose StartDate to EndDate span
        /// contains date, with both ends inclusive.
        /// </summary>
        public static DataTable gettimestatday(Guid empguid, Guid timestateguid, string date)
        {
            DataSet myDS = new DataSet("EmpTimeState");
            string strsql = "SELECT * from  ";
            strsql += "EmpTimeState";

            // Both @Date tests use the same parameter, so one value checks both ends; for example,
            // a span from day 3 to day 9 matches a date of day 3, day 9 or any day between.
            strsql = strsql + " WHERE EmpGUID = '" + empguid.ToString() + "' and TimeStateGUID = '" + timestateguid.ToString() + "' and (StartDate<=@Date and EndDate>= @Date) and Type = " + 0.ToString() + "";

            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;
            sqlGetRecord.Parameters.AddWithValue("@Date", date ?? "");

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, "EmpTimeState");

            // Fill adds a table whenever the query returns columns, so a query with no matching
            // rows still comes back as an empty table; null is returned only when no table was
            // added.
            if (myDS.Tables.Count > 0)
                return myDS.Tables[0];
            return null;

        }

        #endregion

        #region GetCountOfTimeState
        /// <summary>
        /// Despite the name, it returns the matching rows, not a number. Only Type 0 is handled;
        /// any other Type value returns null without touching the database.
        /// </summary>
        public static DataTable GetCountOfTimeState(Guid empguid, Guid timestateguid, string Fdate, string Tdate,int Type)
        {
            if (Type == 0)
            {
                DataSet myDS = new DataSet("EmpTimeState");
                string strsql = "SELECT * from  ";
                strsql += "EmpTimeState";

                // Rows are selected by StartDate alone, inclusive of both Fdate and Tdate, so a
                // row that starts before Fdate is excluded even if it runs into the window.
                strsql = strsql + " WHERE EmpGUID = '" + empguid.ToString() + "' and TimeStateGUID = '" + timestateguid.ToString() + "' and (StartDate>=@FromDate and StartDate<= @ToDate) and Type = " + 0.ToString() + "";

                SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
                sqlGetRecord.CommandType = CommandType.Text;
                sqlGetRecord.Parameters.AddWithValue("@FromDate", Fdate ?? "");
                sqlGetRecord.Parameters.AddWithValue("@ToDate", Tdate ?? "");

                SqlDataAdapter da2 = new SqlDataAdapter();
                da2.SelectCommand = sqlGetRecord;
                da2.Fill(myDS, "EmpTimeState");

                if (myDS.Tables.Count > 0)
                    return myDS.Tables[0];
                return null;
            }


            return null;
        }

        #endregion

        #region getTimeStateName
        /// <summary>
        /// Returns the display name of one time state: Name when lang is 0, otherwise LatinName,
        /// falling back to Name when LatinName is an empty string. The GUID must exist, because the
        /// first row is read without a count check and the value is cast straight to string.
        /// </summary>
        public static string GetTimeStateName(Guid id, Int32 lang)
        {
            DataSet myDS = new DataSet();
            string strsql = "";
            if (lang == 0)
            {
                strsql = "SELECT Name" +
                " FROM " + "TimeState";
                strsql = strsql + " WHERE GUID = '" + id.ToString() + "'";
            }
            else
            {
                // CASE latinname WHEN '' tests by equality, so an empty LatinName falls back to
                // Name, but a NULL LatinName comes back as NULL rather than as Name.
                strsql = "SELECT case latinname when '' then name else LatinName end as Name from " + "TimeState";
                strsql = strsql + " WHERE GUID = '" + id.ToString() + "'";
            }
            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS);

            if (myDS.Tables.Count > 0)
                return (string)myDS.Tables[0].Rows[0]["Name"];
            return null;
        }
        #endregion

        #region getstatename
        //get statename from timestate table

        public static DataTable Getstatename(string TableName, Guid id)
        {
            // Reads the name and color columns for one GUID from the table named by TableName. A
            // table name is an identifier, not a value, so it goes into the SQL text. The named
            // table must have Name, LatinName, AColor, RColor, GColor, BColor and GUID columns.
            DataSet myDS = new DataSet(TableName);
            string strsql = "SELECT Name,LatinName,AColor,RColor,GColor,BColor FROM " + TableName;
            strsql += " WHERE GUID = '" + id.ToString() + "'";
            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, TableName);

            if (myDS.Tables.Count > 0)
                return myDS.Tables[0];
            return null;
        }
        #endregion

        #region Getguidstatename
        /// <summary>
        /// Looks up a time state by its Name and returns the GUID of the first matching row, or
        /// Guid.Empty when no row matches. With duplicate names, the row chosen depends on the
        /// order SQL Server returns them in, since the query has no ORDER BY.
        /// </summary>
        public static Guid Getguidstatenamee(string Name)
        {
            DataSet myDS = new DataSet("TimeState");
            string strsql = "SELECT GUID" +
            " FROM " + "TimeState";
            strsql += " WHERE Name = @Name";
            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;
            sqlGetRecord.Parameters.AddWithValue("@Name", Name ?? "");

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, "TimeState");

            if (myDS.Tables.Count > 0)
            {
                if (myDS.Tables[0].Rows.Count > 0)
                    return (Guid)myDS.Tables[0].Rows[0]["GUID"];
                else
                    return Guid.Empty;

            }
            return Guid.Empty;
        }

        /// <summary>
        /// Counterpart of Getguidstatenamee keyed on LatinName. It returns the whole result table
        /// of GUIDs, so the caller sees every match, or an empty table when there is none.
        /// </summary>
        public static DataTable Getguidstatename(string LatinName1)
        {
            DataSet myDS = new DataSet("TimeState");
            string strsql = "SELECT GUID" +
            " FROM " + "TimeState";
            strsql += " WHERE LatinName = @LatinName";
            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;
            sqlGetRecord.Parameters.AddWithValue("@LatinName", LatinName1 ?? "");

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, "TimeState");

            if (myDS.Tables.Count > 0)
                return myDS.Tables[0];
            return null;
        }

        #endregion GetTimeStateName

        #region getrecord shomare code

        /// <summary>
        /// Returns EmpTimeState rows of the given Type that start exactly on x and belong either to
        /// employee id or to EmpGUID Guid.Empty; both kinds come back together in one table.
        /// </summary>
        public static DataTable getrec(Guid id, string x, int type)
        {
            DataSet myDS = new DataSet("EmpTimeState");
            string strsql = "SELECT * ";
            strsql += " FROM " + "EmpTimeState" + "";
            // The parentheses around the two EmpGUID tests matter: without them AND binds tighter
            // than OR, and the StartDate and Type filters would apply only to the Guid.Empty
            // branch. type is compared as text, like the other Type tests in this class.
            strsql = strsql + " WHERE (EmpGUID = '" + id.ToString() + "'" + "OR EmpGUID ='" + Guid.Empty.ToString() + "')  and StartDate= @Date" + " and Type ='" + type.ToString() + "'";

            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;
            sqlGetRecord.Parameters.AddWithValue("@Date", x ?? "");

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, "EmpTimeState");

            if (myDS.Tables.Count > 0)
                return myDS.Tables[0];
            return null;
        }
        #endregion

        /// <summary>
        /// Returns rows of one Type for employee empguid, or whose EmpGUID equals the binary
        /// literal 0x00. A row is returned when its StartDate to EndDate span overlaps the window
        /// from the start of fromtime's day to 23:59:59 on totime's day. Results are ordered by
        /// number.
        /// </summary>
        public static DataTable getemptimestate(Guid empguid, Int32 type, DateTime fromtime, DateTime totime)
        {
            DataSet myDS = new DataSet("EmpTimeState");
            string strsql = "SELECT * ";
            strsql += " FROM " + "EmpTimeState" + "";

            // The four OR branches are the four ways two spans overlap: the row spans the whole
            // window, lies inside it, starts before and ends inside, or starts inside and ends
            // after. For a window of day 10 to day 20, a row from day 1 to 30 matches the first
            // branch, 12 to 18 the second, 5 to 12 the third, 15 to 25 the fourth, and 1 to 8
            // none.
            strsql = strsql + " WHERE (EmpGUID = '" + empguid.ToString() + "'" + "or EmpGUID =0x00)  and " + "Type" + " ='" + type.ToString() + "'"
            + "and ((StartDate<='" + fromtime.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "'and EndDate>='" + totime.ToString("yyyy-MM-dd 23:59:59", System.Globalization.CultureInfo.InvariantCulture) + "')" +
            "or (StartDate>= '" + fromtime.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "'and startDate<='" + totime.ToString("yyyy-MM-dd 23:59:59", System.Globalization.CultureInfo.InvariantCulture) + "' and EndDate<='" + totime.ToString("yyyy-MM-dd 23:59:59", System.Globalization.CultureInfo.InvariantCulture) + "' and EndDate>='" + fromtime.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "')" +
            "or (StartDate<='" + fromtime.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "'and EndDate <='" + totime.ToString("yyyy-MM-dd 23:59:59", System.Globalization.CultureInfo.InvariantCulture) + "'and EndDate>='" + fromtime.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "')" +
            "or (StartDate>='" + fromtime.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "'and StartDate<='" + totime.ToString("yyyy-MM-dd 23:59:59", System.Globalization.CultureInfo.InvariantCulture) + "'and  EndDate>='" + totime.ToString("yyyy-MM-dd 23:59:59", System.Globalization.CultureInfo.InvariantCulture) + "'))order by number";


            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, "EmpTimeState");

            if (myDS.Tables.Count > 0)
                return myDS.Tables[0];
            return null;
        }

        #region getemptimestat
        /// <summary>
        /// Returns one employee's rows of the given Type whose StartDate equals date exactly;
        /// unlike getrec, it leaves out rows stored under Guid.Empty.
        /// </summary>
        public static DataTable getemptimestat(Guid empguid, string date, Int32 type)
        {
            DataSet myDS = new DataSet("EmpTimeState");
            string strsql = @"
SELECT 
    * 
FROM
    EmpTimeState
WHERE EmpGUID = '" + empguid.ToString() + "'" + "and StartDate= @Date" + " and Type ='" + type.ToString() + "'";

            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;
            sqlGetRecord.Parameters.AddWithValue("@Date", date ?? "");

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, "EmpTimeState");

            if (myDS.Tables.Count > 0)
                return myDS.Tables[0];
            return null;
        }
        #endregion

        #region getemptimestat
        /// <summary>
        /// Like getemptimestat, but it tests whether date lies within the row's StartDate to
        /// EndDate span, both ends inclusive, instead of matching StartDate exactly.
        /// </summary>
        public static DataTable getemptimestat3(Guid empguid, string date, Int32 type)
        {
            DataSet myDS = new DataSet("EmpTimeState");
            string strsql = "SELECT * ";
            strsql += " FROM " + "EmpTimeState" + "";
            strsql = strsql + " WHERE EmpGUID = '" + empguid.ToString() + "'and (StartDate<= @Date and @Date <= EndDate) and  Type ='" + type.ToString() + "'";

            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;
            sqlGetRecord.Parameters.AddWithValue("@Date", date ?? "");

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, "EmpTimeState");

            if (myDS.Tables.Count > 0)
                return myDS.Tables[0];
            return null;
        }
        #endregion

        #region getemptimestat1
        /// <summary>
        /// Adds one more filter to getemptimestat3: the text of day must also appear somewhere in
        /// the row's InDays column.
        /// </summary>
        public static DataTable getemptimestat2(Guid empguid, string date, Int32 type, Int32 day)
        {
            DataSet myDS = new DataSet("EmpTimeState");
            string strsql = "SELECT * ";
            strsql += " FROM " + "EmpTimeState" + "";
            // CHARINDEX is a substring search, so day 3 matches InDays text such as 135, and day 1
            // also matches InDays text holding 12. A start position of 0 makes SQL Server search
            // from the first character.
            strsql = strsql + " WHERE EmpGUID = '" + empguid.ToString() + "'and (StartDate<= @Date and @Date <= EndDate) and  Type ='" + type.ToString() + "'  and CHARINDEX('" + day.ToString() + "' ,InDays,0)>0";

            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;
            sqlGetRecord.Parameters.AddWithValue("@Date", date ?? "");

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, "EmpTimeState");

            if (myDS.Tables.Count > 0)
                return myDS.Tables[0];
            return null;
        }
        #endregion



        #region getrectimestat1

        /// <summary>
        /// Joins EmpTimeState to TimeState on the time state GUID. It returns one employee's rows
        /// of the given Type that start on date and whose time state is named name.
        /// </summary>
        public static DataTable getrectimestat(Guid id, string date, Int32 type, string name)
        {
            DataSet myDS = new DataSet("EmpTimeState");
            // SELECT * over the join returns the columns of both tables, and Type exists in both.
            // Fill gives the second Type column a numeric suffix, so the TimeState copy arrives as
            // Type1.
            string strsql = @"
SELECT * FROM
EmpTimeState ets, TimeState ts
WHERE 
    ets.TimeStateGUID = ts.GUID 
    and ets.EmpGUID = '" + id.ToString() + "'" + @"and ets.StartDate= @Date" + @" and ets.Type ='" + type.ToString() + "'" + @"and ts.Name =@Name";

            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;
            sqlGetRecord.Parameters.AddWithValue("@Date", date ?? "");
            sqlGetRecord.Parameters.AddWithValue("@Name", name ?? "");

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, "EmpTimeState");

            if (myDS.Tables.Count > 0)
                return myDS.Tables[0];

            return null;
        }
        #endregion

        /// <summary>
        /// Lists time states whose TimeStateType and HourlyDaily are each 1 or 2. Rows are sorted
        /// by TimeStateType ascending, then by HourlyDaily with 2 before 1, then by Number.
        /// </summary>
        public static DataTable getTimeStatesList()
        {
            DataSet myDS = new DataSet("TimeState");
            string strsql = "select * from TimeState where ([TimeStateType] = 1 OR [TimeStateType] = 2) and (HourlyDaily = 1 OR HourlyDaily = 2) ORDER BY [TimeStateType], HourlyDaily dESC, Number";

            SqlCommand sqlGetRecord = new SqlCommand(strsql, (System.Data.SqlClient.SqlConnection)(GetConnection()));
            sqlGetRecord.CommandType = CommandType.Text;

            SqlDataAdapter da2 = new SqlDataAdapter();
            da2.SelectCommand = sqlGetRecord;
            da2.Fill(myDS, "EmpTimeState");

            if (myDS.Tables.Count > 0)
                return myDS.Tables[0];

            return null;
        }

        #region StoredProcedures

        /// <summary>
        /// Writes one time-state row inside the caller's transaction tr, which must match the
        /// database type m_DataType selects, or the cast to SqlTransaction or OracleTransaction
        /// fails. On SQL Server the stored procedure does the insert or update; on Oracle the code
        /// selects by GUID, then updates or inserts.
        /// </summary>
        private static void UpdateInsertTimeStates(DataRow r, DbTransaction tr)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcTimeState_UpdateInsert, (System.Data.SqlClient.SqlConnection)(GetConnection()));
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = (SqlTransaction)tr;

                // Each parameter reads the matching column of r, so r must come from a table that
                // has every one of these columns, including TimeStateType and HourlyDaily, which
                // GetTableSchema does not create.
                cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
                cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
                cmd.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = r[DbConst.Fields.FldType];
                cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
                cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
                cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
                cmd.Parameters.Add(DbConst.Param.FlagValue, SqlDbType.BigInt).Value = r[DbConst.Fields.FldFlagValue];
                cmd.Parameters.Add(DbConst.Param.AColor, SqlDbType.Int).Value = r[DbConst.Fields.FldAColor];
                cmd.Parameters.Add(DbConst.Param.RColor, SqlDbType.Int).Value = r[DbConst.Fields.FldRColor];
                cmd.Parameters.Add(DbConst.Param.GColor, SqlDbType.Int).Value = r[DbConst.Fields.FldGColor]; ;
                cmd.Parameters.Add(DbConst.Param.BColor, SqlDbType.Int).Value = r[DbConst.Fields.FldBColor];
                cmd.Parameters.Add("@TimeStateType", SqlDbType.Int).Value = r["TimeStateType"];
                cmd.Parameters.Add("@HourlyDaily", SqlDbType.Int).Value = r["HourlyDaily"];
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException e)
                {
                    throw e;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();
                cmd.Transaction = (OracleTransaction)tr;
                try
                {
                    // Existence is checked by the GUID's GetOracleString text, which must match
                    // how the GUID column is stored; the result decides between update and insert.
                    cmd.CommandText = "select guid from TimeState where guid = '" + GetOracleString((Guid)r[DbConst.Fields.FldGUID]) + "'";
                    cmd.CommandType = CommandType.Text;

                    OracleDataReader dr = cmd.ExecuteReader();
                    // In both branches dr is closed before cmd gets new text, which frees the
                    // command and its connection for the update or insert.
                    if (dr.Read())
                    {
                        if (dr.GetValue(0) != null)
                        {
                            dr.Close();
                            // Numeric fields are written into the statement text through ToString,
                            // while Code, Name and LatinName go as Oracle bind parameters.
                            cmd.CommandText = "update  TimeState set NUM =" + r[DbConst.Fields.FldNumber].ToString() + ", TYPE=" + r[DbConst.Fields.FldType].ToString();
                            cmd.CommandText += ", CODE =:CODE,NAME =:NAME,LATINNAME =:LATINNAME";
                            cmd.CommandText += ",FLAGVALUE=" + r[DbConst.Fields.FldFlagValue].ToString() + ",ACOLOR=" + r[DbConst.Fields.FldAColor].ToString() + ",RCOLOR=" + r[DbConst.Fields.FldRColor].ToString() + ",GCOLOR=" + r[DbConst.Fields.FldGColor].ToString() + ",BCOLOR=" + r[DbConst.Fields.FldBColor].ToString();
                            cmd.CommandText += "where GUID='" + GetOracleString((Guid)r[DbConst.Fields.FldGUID]) + "' ";
                            cmd.Parameters.AddWithValue("CODE", r[DbConst.Fields.FldCode].ToString());
                            cmd.Parameters.AddWithValue("NAME", r[DbConst.Fields.FldName].ToString());
                            cmd.Parameters.AddWithValue("LATINNAME", r[DbConst.Fields.FldLatinName].ToString());
                            cmd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        dr.Close();
                        // A row whose GUID gives an empty Oracle string is not inserted, so
                        // nothing is written for it.
                        if (GetOracleString((Guid)r[DbConst.Fields.FldGUID]) != "")
                        {
                            cmd.CommandText = "INSERT INTO TimeState ";
                            // VALUES is positional, so the eleven values must follow the column
                            // order of the Oracle TimeState table: GUID, Num, Type, Code, Name,
                            // LatinName, FlagValue and the four color values.
                            cmd.CommandText += "VALUES ('" + GetOracleString((Guid)r[DbConst.Fields.FldGUID]) + "', " + r[DbConst.Fields.FldNumber].ToString() + "," + r[DbConst.Fields.FldType].ToString() + ",:CODE,:NAME,:LATINNAME," + r[DbConst.Fields.FldFlagValue].ToString() + "," + r[DbConst.Fields.FldAColor].ToString() + "," + r[DbConst.Fields.FldRColor].ToString() + "," + r[DbConst.Fields.FldGColor].ToString() + "," + r[DbConst.Fields.FldBColor].ToString() + ")";
                            cmd.Parameters.AddWithValue("CODE", r[DbConst.Fields.FldCode].ToString());
                            cmd.Parameters.AddWithValue("NAME", r[DbConst.Fields.FldName].ToString());
                            // On insert, LatinName is stored with one trailing space appended; the
                            // update branch stores it as given.
                            cmd.Parameters.AddWithValue("LATINNAME", r[DbConst.Fields.FldLatinName].ToString() + " ");
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                catch (OracleException ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }

        }


        /// <summary>
        /// Saves a single TimeStateItem through the same stored procedure as the DataRow overload,
        /// outside any explicit transaction. For a database type other than SQL Server it does
        /// nothing.
        /// </summary>
        public static void UpdateInsertTimeStates(TimeStateItem ts)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcTimeState_UpdateInsert, (System.Data.SqlClient.SqlConnection)(GetConnection()));
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = ts.m_GUID;
                cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = ts.m_Number;
                cmd.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = ts.m_Type;
                cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = ts.m_Code;
                cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = ts.m_Name;
                cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = ts.m_LatinName;
                cmd.Parameters.Add(DbConst.Param.FlagValue, SqlDbType.BigInt).Value = ts.m_FlagValue;
                cmd.Parameters.Add(DbConst.Param.AColor, SqlDbType.Int).Value = ts.m_AColor;
                cmd.Parameters.Add(DbConst.Param.RColor, SqlDbType.Int).Value = ts.m_RColor;
                cmd.Parameters.Add(DbConst.Param.GColor, SqlDbType.Int).Value = ts.m_GColor;
                cmd.Parameters.Add(DbConst.Param.BColor, SqlDbType.Int).Value = ts.m_BColor;
                cmd.Parameters.Add("@TimeStateType", SqlDbType.Int).Value = ts.m_TimeStateType;
                cmd.Parameters.Add("@HourlyDaily", SqlDbType.Int).Value = ts.m_HourlyDaily;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException e)
                {
                    throw e;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }


        /// <summary>
        /// Loads all time states into a fixed table of TimeStateCount slots. CreateEmptyTable first
        /// fills every slot with a placeholder, then each stored row is written into the slot at
        /// index Number minus 1. Slots with no stored row keep Number -1 and no GUID, so
        /// SaveTimeState skips them.
        /// </summary>
        public static DataTable InitializeTable()
        {
            DataTable dt = DbTools.GetTableSchema(DbConst.Tables.TimeState);
            CreateEmptyTable(dt);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("SELECT  * FROM TimeState", (System.Data.SqlClient.SqlConnection)(GetConnection()));
                try
                {
                    SqlDataReader dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        // Number must lie between 1 and 64: 0 or anything above 64 makes Rows[i -
                        // 1] throw. If two stored rows share a Number, only the later one stays in
                        // the slot. For example, Number 5 fills Rows[4].
                        int i = (int)dr["Number"];
                        dt.Rows[i - 1]["number"] = i;
                        dt.Rows[i - 1]["GUID"] = dr["GUID"];
                        dt.Rows[i - 1]["Type"] = dr["Type"];
                        dt.Rows[i - 1]["Code"] = dr["Code"];
                        dt.Rows[i - 1]["Name"] = dr["Name"];
                        dt.Rows[i - 1]["LatinName"] = dr["LatinName"];
                        dt.Rows[i - 1]["FlagValue"] = dr["FlagValue"];
                        dt.Rows[i - 1]["Acolor"] = dr["Acolor"];
                        dt.Rows[i - 1]["Rcolor"] = dr["Rcolor"];
                        dt.Rows[i - 1]["Gcolor"] = dr["Gcolor"];
                        dt.Rows[i - 1]["Bcolor"] = dr["Bcolor"];
                        // Only the SQL Server path copies TimeStateType and HourlyDaily; the
                        // Oracle loop below leaves them unset.
                        dt.Rows[i - 1]["TimeStateType"] = dr["TimeStateType"];
                        dt.Rows[i - 1]["HourlyDaily"] = dr["HourlyDaily"];
                    }
                    dr.Close();
                }
                catch (SqlException e)
                {
                    throw e;
                }
                finally
                {
                    cmd.Dispose();
                }

            }
            else
            {
                OracleCommand cmd = new OracleCommand("SELECT  * FROM TIMESTATE", (System.Data.OracleClient.OracleConnection)(GetConnection()));
                try
                {
                    OracleDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Oracle returns numbers as decimal, so the value is unboxed as decimal
                        // before narrowing to int; unboxing the boxed decimal straight to int
                        // would throw.
                        int i = (int)(decimal)dr["Num"];
                        dt.Rows[i - 1]["number"] = i;
                        // The raw GUID bytes become a Guid so the slot holds the same type as on
                        // SQL Server.
                        Guid g = new Guid((byte[])dr["GUID"]);
                        dt.Rows[i - 1]["GUID"] = g;
                        dt.Rows[i - 1]["Type"] = dr["Type"];
                        dt.Rows[i - 1]["Code"] = dr["Code"];
                        dt.Rows[i - 1]["Name"] = dr["Name"];
                        dt.Rows[i - 1]["LatinName"] = dr["LatinName"];
                        dt.Rows[i - 1]["FlagValue"] = dr["FlagValue"];
                        dt.Rows[i - 1]["Acolor"] = dr["Acolor"];
                        dt.Rows[i - 1]["Rcolor"] = dr["Rcolor"];
                        dt.Rows[i - 1]["Gcolor"] = dr["Gcolor"];
                        dt.Rows[i - 1]["Bcolor"] = dr["Bcolor"];
                    }
                    dr.Close();
                }
                catch (OracleException ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return dt;
        }

        /// <summary>
        /// Appends TimeStateCount placeholder rows to t, each with empty Code, Name and LatinName
        /// and Number -1. GUID is not assigned, so unless the schema supplies a default it stays
        /// DBNull and SaveTimeState skips the row.
        /// </summary>
        public static void CreateEmptyTable(DataTable t)
        {
            DataRow dr;
            for (int i = 0; i < TimeStateCount; i++)
            {
                dr = t.NewRow();
                dr["Code"] = "";
                dr["Name"] = "";
                dr["LatinName"] = "";
                dr["Number"] = -1;
                t.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Returns 2 raised to index as a long. Powers of two are exact in a double, so results are
        /// exact for index 0 to 62; for example, index 0 gives 1 and index 5 gives 32.
        /// </summary>
        public static long GetFlag(int index)
        {
            double d = Math.Pow(2, index);
            return (long)d;
        }

        /// <summary>
        /// Proposes the next flag as twice the largest stored FlagValue, or 1 when none is stored;
        /// with flags 1, 2, 4 and 8 in use it returns 16. Doubling gives a new single bit only
        /// while every stored flag is a power of two. Other database types get 0.
        /// </summary>
        public static long GetNewFlag()
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                // ISNULL turns the NULL that MAX returns on an empty table into 0 and keeps the
                // bigint type, which GetInt64 requires.
                SqlCommand cmd = new SqlCommand("Select isnull(Max(FlagValue), 0) From TimeState", (System.Data.SqlClient.SqlConnection)(GetConnection()));
                SqlDataReader dr = null;

                try
                {
                    dr = cmd.ExecuteReader();

                    long l = 0;
                    while (dr.Read())
                    {
                        l = dr.GetInt64(0);
                    }

                    if (l == 0)
                        return 1;

                    return l * 2;

                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    dr.Close();
                }
            } 
            return 0;
        }

      /// <summary>
      /// Proposes the next code as the largest numeric code plus one, as a string; with codes 2, 9
      /// and 10 it returns 11. When the table is empty, or the top code is not an integer or is 0,
      /// it returns 1, and it also returns 1 for other database types.
      /// </summary>
      public static string GetNewCode()
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                // Ordering by length first, then by text, puts the longest code first, so for
                // digit-only codes 10 ranks above 9, where a text sort alone would pick 9.
                SqlCommand cmd = new SqlCommand("Select top 1 Code From TimeState Order by len(Code) DESC, Code DESC", (System.Data.SqlClient.SqlConnection)(GetConnection()));
                SqlDataReader dr = null;

                try
                {
                    dr = cmd.ExecuteReader();

                    string s = "";
                    while (dr.Read())
                    {
                        s = dr.GetString(0);
                    }

                    int i = 0;
                    try
                    {
                        // int.Parse throws on empty text, letters or values beyond int range; each
                        // of these falls back to 0 and so to the code 1.
                        i = int.Parse(s);
                    }
                    catch
                    {
                        i = 0;
                    }
                    
                    if (i == 0)
                        return "1";

                    return (i + 1).ToString();
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    dr.Close();
                }
            } 
            return "1";
        }

        /// <summary>
        /// Writes every row of TimeStateTable that has a GUID through UpdateInsertTimeStates within
        /// one transaction. Either all rows are stored or, on a database exception of the matching
        /// provider, none are.
        /// </summary>
        public static void SaveTimeState(DataTable TimeStateTable)
        {
            // Start a local transaction.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlTransaction empTimeStateTransaction = ((System.Data.SqlClient.SqlConnection)(GetConnection())).BeginTransaction("TimeState_Transaction");

                // Must assign both transaction object and connection
                // to Command object for a pending local transaction
                try
                {
                    foreach (DataRow r in TimeStateTable.Rows)
                    {
                        // DBNull.ToString() returns an empty string, so rows without a GUID, such
                        // as CreateEmptyTable's placeholders, are skipped here.
                        if (r[DbConst.Fields.FldGUID].ToString() != "")
                        {
                            UpdateInsertTimeStates(r, empTimeStateTransaction);
                        }
                    }
                }
                catch (SqlException ex)
                {
                    empTimeStateTransaction.Rollback();
                    throw ex;
                }
                // Commit is reached only when the loop finishes; each command in
                // UpdateInsertTimeStates is enlisted in this transaction through tr.
                empTimeStateTransaction.Commit();
            }
            else
            {
                // The same loop for Oracle, where UpdateInsertTimeStates selects, then updates or
                // inserts each row within this transaction.
                OracleTransaction empTimeStateTransaction = ((OracleConnection)(GetConnection())).BeginTransaction();

                // Must assign both transaction object and connection
                // to Command object for a pending local transaction
                try
                {
                    foreach (DataRow r in TimeStateTable.Rows)
                    {

                        if (r[DbConst.Fields.FldGUID].ToString() != "")
                        {
                            UpdateInsertTimeStates(r, empTimeStateTransaction);
                        }
                    }
                }
                catch (OracleException ex)
                {
                    empTimeStateTransaction.Rollback();
                    throw ex;
                }
                empTimeStateTransaction.Commit();
            }
        }

        
       /// <summary>
       /// Returns the time states with one TimeStateType and HourlyDaily value, ordered by
       /// FlagValue ascending. Other database types get null.
       /// </summary>
       public static DataTable GetSpecificTimeStateList(int timeStateType, int hourlyDaily)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter("Select * From TimeState WHERE TimeStateType = " + timeStateType + " AND HourlyDaily = " + hourlyDaily + " ORDER By FlagValue", (System.Data.SqlClient.SqlConnection)(GetConnection()));
                DataTable dt = new DataTable();
                da.Fill(dt);

                return dt;
            } 

            return null;
        }

        /// <summary>
        /// Returns the first TimeState row whose Name equals name, or null when none matches; the
        /// returned row stays attached to the table filled here.
        /// </summary>
        public static DataRow GetTimeStateByName(string name)
        {
            DataTable dt = new DataTable("TimeState");
            SqlDataAdapter da = new SqlDataAdapter();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();
            cmd.CommandText = "SELECT * FROM TimeState WHERE Name = @name";
            cmd.Parameters.AddWithValue("@Name", name);
            da.SelectCommand = cmd;

            DataSet ds = new DataSet();
            da.Fill(dt);

            if (dt.Rows.Count > 0)
                return dt.Rows[0];

            return null;
        }
        #endregion

        #region subclass
        
        /// <summary>
        /// Plain holder of one time state's fields, read by the UpdateInsertTimeStates overload
        /// that takes an item; each field feeds the stored procedure parameter of the same name.
        /// </summary>
        public class TimeStateItem
        {
            public Guid m_GUID = Guid.Empty;
            public int m_Number;
            public int m_Type;
            public string m_Code = "";
            public string m_Name = "";
            public string m_LatinName = "";
            public long m_FlagValue;
            public int m_AColor = 175;
            public int m_RColor;
            public int m_GColor;
            public int m_BColor;
            public int m_TimeStateType;
            public int m_HourlyDaily;

            public DataRow m_Row = null;

            /// <summary>
            /// Returns Name when m_RToL is set or LatinName is empty, otherwise LatinName.
            /// </summary>
            public override string ToString()
            {
                if (m_RToL || m_LatinName == "")
                {
                    return m_Name;
                }
                else
                {
                    return m_LatinName;
                }
            }
        }

        #endregion

        /// <summary>
        /// Calls the prcLeave_GetTakenOfTimeState procedure for one time state and employee between
        /// FromDate and ToDate, and returns the first column of the first row. That value must be a
        /// SQL float, since the boxed value is cast straight to double. No rows gives 0.
        /// </summary>
        public static double prcLeave_GetTakenOfTimeState(Guid TimeStateGUID, Guid EmpGUID, DateTime FromDate, DateTime ToDate, String subType = null)
        {
            DataTable dt = new DataTable("TimeState");
            SqlDataAdapter da = new SqlDataAdapter();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();
            cmd.CommandText = "prcLeave_GetTakenOfTimeState";
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@TimeStateGUID", SqlDbType.UniqueIdentifier).Value = TimeStateGUID;
            cmd.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier).Value = EmpGUID;
            cmd.Parameters.Add(new SqlParameter("@StartDate", FromDate));
            cmd.Parameters.Add(new SqlParameter("@EndDate", ToDate));
            // A null subType leaves @SubType unsent, because SqlClient skips parameters whose
            // Value is null, so the procedure then relies on its own handling of that parameter.
            cmd.Parameters.AddWithValue("@SubType", subType);
            da.SelectCommand = cmd;

            DataSet ds = new DataSet();
            da.Fill(dt);

            if (dt.Rows.Count > 0)
                return (double)dt.Rows[0][0];

            return 0;
        }
    }
}
