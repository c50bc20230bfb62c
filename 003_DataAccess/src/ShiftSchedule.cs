/*
 * Reads and writes shift definitions in Shifts and per-day shift assignments in ShiftSchedule,
 * with ShiftRec as the in-memory form of one shift. The read methods run only when m_DataType is
 * SQLServer and otherwise return null; the write methods always use SqlCommand. Shift times keep
 * only their time of day on the fixed day 1900-01-01. Schedule dates are matched by calendar day.
 * UpdateShiftSchedule replaces an employee's rows for a day with a single new row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Drawing.Imaging;
using System.Drawing;

namespace DataAccess
{
    public class ShiftSchedule : BaseClass
    {
        /// <summary>
        /// One Shifts row. Start and end default to midnight on 1900-01-01 because only the time of
        /// day is kept, and the colour is stored as an int.
        /// </summary>
        public class ShiftRec
        {
            public int m_ID;
            public string m_Descript = "";
            public string m_Abbrevia = "";
            public DateTime m_StartTime = new DateTime(1900, 1, 1, 0, 0, 0);
            public DateTime m_EndTime = new DateTime(1900, 1, 1, 0, 0, 0);
            public int m_Color;
        }

        public static DataTable GetShiftsList()
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter myDataAdapter = new SqlDataAdapter("Select * From Shifts ORDER By ID", (SqlConnection)GetConnection());
                DataTable ShiftsTable = new DataTable();
                myDataAdapter.Fill(ShiftsTable);

                return ShiftsTable;
            }
            else
                return null;
        }
        /// <summary>
        /// Returns the Shifts row with the given ID, or null when there is none.
        /// </summary>
        public static DataRow GetShiftRow(int ShiftID)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter myDataAdapter = new SqlDataAdapter("Select * From Shifts WHERE ID = " + ShiftID.ToString() + " ORDER By ID", (SqlConnection)GetConnection());
                DataTable ShiftsTable = new DataTable();
                myDataAdapter.Fill(ShiftsTable);
                if (ShiftsTable.Rows.Count > 0)
                {
                    return ShiftsTable.Rows[0];
                }

                return null;
            }
            else
                return null;
        }
        /// <summary>
        /// Builds a ShiftRec from the first Shifts row with the given abbreviation, or returns
        /// null. The direct casts require ID, Descript, Abbrevia, StartTime, EndTime and Color to
        /// be non-NULL; a NULL column throws InvalidCastException.
        /// </summary>
        public static ShiftRec GetShiftRec(string Abbrevia)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                ShiftRec RecShift = new ShiftRec();
                SqlDataAdapter myDataAdapter = new SqlDataAdapter("Select * From Shifts WHERE Abbrevia = @Abbrevia ", (SqlConnection)GetConnection());
                myDataAdapter.SelectCommand.Parameters.AddWithValue("@Abbrevia", Abbrevia ?? "");
                DataTable ShiftsTable = new DataTable();
                myDataAdapter.Fill(ShiftsTable);
                if (ShiftsTable.Rows.Count > 0)
                {
                    RecShift.m_ID = (int)ShiftsTable.Rows[0]["ID"];
                    RecShift.m_Descript = (string)ShiftsTable.Rows[0]["Descript"];
                    RecShift.m_Abbrevia = (string)ShiftsTable.Rows[0]["Abbrevia"];
                    RecShift.m_StartTime = (DateTime)ShiftsTable.Rows[0]["StartTime"];
                    RecShift.m_EndTime = (DateTime)ShiftsTable.Rows[0]["EndTime"];
                    RecShift.m_Color = (int)ShiftsTable.Rows[0]["Color"];
                    return RecShift;
                }

                return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Returns the shift assigned to employee number EmpID on the day of date, or null.
        /// date.Date drops the time of day, so the match is on the calendar day, the same form
        /// UpdateShiftSchedule stores.
        /// </summary>
        public static ShiftRec GetScheduleShiftRec(int EmpID, DateTime date)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                ShiftRec RecShift = new ShiftRec();
                SqlDataAdapter myDataAdapter = new SqlDataAdapter("SELECT sh.* FROM ShiftSchedule as sch INNER JOIN Shifts as sh ON sch.ShiftID = sh.ID " +
                        "WHERE sch.EmpID = " + EmpID.ToString() + " AND sch.Date = @Date", (SqlConnection)GetConnection());
                myDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Date", SqlDbType.DateTime)).Value = date.Date;


                DataTable ShiftsTable = new DataTable();
                myDataAdapter.Fill(ShiftsTable);
                if (ShiftsTable.Rows.Count > 0)
                {

                    RecShift.m_ID = (int)ShiftsTable.Rows[0]["ID"];
                    RecShift.m_Descript = (string)ShiftsTable.Rows[0]["Descript"];
                    RecShift.m_Abbrevia = (string)ShiftsTable.Rows[0]["Abbrevia"];

                    RecShift.m_StartTime = (DateTime)ShiftsTable.Rows[0]["StartTime"];

                    RecShift.m_EndTime = (DateTime)ShiftsTable.Rows[0]["EndTime"];
                    RecShift.m_Color = (int)ShiftsTable.Rows[0]["Color"];
                    return RecShift;
                }

                return null;
            }
            else
                return null;
        }
        /// <summary>
        /// Returns the employee's assignments between startDate and endDate, both inclusive, as the
        /// shift columns plus the schedule date and a constant FLAG of 2. ShiftSchedule.EmpID is
        /// joined to Employee.Number, so the employee is chosen by GUID here but by number
        /// elsewhere. The bounds are used as given, not truncated to dates.
        /// </summary>
        public static DataTable GetEmpScheduleShift(DateTime startDate, DateTime endDate, Guid empGUID)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter myDataAdapter = new SqlDataAdapter(@"SELECT sh.*, sch.date, cast(2 AS bigint) AS FLAG FROM ShiftSchedule as sch INNER JOIN Employee AS e on e.Number = sch.EmpID 
                        INNER JOIN Shifts as sh ON sch.ShiftID = sh.ID WHERE e.GUID = @EmpGUID   
                        AND sch.Date between @startDate AND @endDate", (SqlConnection)GetConnection());

                myDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@empGUID", SqlDbType.UniqueIdentifier)).Value = empGUID;
                myDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@startDate", SqlDbType.DateTime)).Value = startDate;
                myDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@endDate", SqlDbType.DateTime)).Value = endDate;

                DataTable ShiftsTable = new DataTable();
                myDataAdapter.Fill(ShiftsTable);
                return ShiftsTable;

            }
            else
                return null;
        }

        /// <summary>
        /// Saves a shift: it updates the row with ShiftID if one exists, and otherwise inserts a
        /// new row without using ShiftID. It returns true on success; SQL errors propagate.
        /// </summary>
        public static bool UpdateInsertShift(int ShiftID, ShiftRec m_ShiftRec)
        {
            SqlCommand myCommand = new SqlCommand("SELECT * FROM Shifts WHERE ID = " + ShiftID.ToString(), (SqlConnection)GetConnection());

            SqlDataReader DataReader = null;
            bool Update = false;
            try
            {
                DataReader = myCommand.ExecuteReader();
                if (DataReader.Read())
                {
                    Update = true;
                }
                else
                {
                    Update = false;
                }
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {

                // The reader must be closed before the same command and connection run the update
                // or insert, since a connection allows only one open reader unless multiple active
                // result sets are enabled.
                if (DataReader != null)
                {
                    DataReader.Close();
                }
            }

            try
            {
                myCommand.Parameters.AddWithValue("@Descript", m_ShiftRec.m_Descript ?? "");
                myCommand.Parameters.AddWithValue("@Abbrevia", m_ShiftRec.m_Abbrevia ?? "");
                if (Update == true)
                {
                    myCommand.CommandText = "update Shifts set ";
                    myCommand.CommandText += "descript = @Descript, ";
                    myCommand.CommandText += "Abbrevia = @Abbrevia, ";
                    // Only hours and minutes survive: a start of 07:30 is written as '1-1-1900
                    // 07:30', the same day ShiftRec uses by default.
                    myCommand.CommandText += "StartTime = '1-1-1900 " + m_ShiftRec.m_StartTime.ToString("HH:mm") + "', ";
                    myCommand.CommandText += "EndTime = '1-1-1900 " + m_ShiftRec.m_EndTime.ToString("HH:mm") + "', ";
                    myCommand.CommandText += "Color = " + m_ShiftRec.m_Color.ToString() + " WHERE ID = " + ShiftID.ToString();
                    myCommand.ExecuteNonQuery();

                }
                else
                {
                    myCommand.CommandText = "INSERT into Shifts (descript, Abbrevia, StartTime, EndTime, Color) SELECT ";
                    myCommand.CommandText += "@Descript, ";
                    myCommand.CommandText += "@Abbrevia, ";
                    myCommand.CommandText += "'1-1-1900 " + m_ShiftRec.m_StartTime.ToString("HH:mm") + "', ";
                    myCommand.CommandText += "'1-1-1900 " + m_ShiftRec.m_EndTime.ToString("HH:mm") + "', ";
                    myCommand.CommandText += m_ShiftRec.m_Color.ToString() + " ";
                    myCommand.ExecuteNonQuery();
                }
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {

                if (DataReader != null)
                {
                    DataReader.Close();
                }
            }
            return true;
        }
        /// <summary>
        /// Deletes the shift with ShiftID and returns true even when no row matched.
        /// </summary>
        public static bool DeleteShift(int ShiftID)
        {
            SqlCommand myCommand = new SqlCommand("DELETE Shifts WHERE ID = " + ShiftID.ToString(), (SqlConnection)GetConnection());
            try
            {
                myCommand.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                throw e;
            }
            return true;
        }

        public static bool UpdateShiftSchedule(int EmpID, DateTime date, int ShiftID)
        {
            SqlCommand myCommand = new SqlCommand("Delete ShiftSchedule WHERE EmpID = " + EmpID.ToString() + " AND Date = @Date", (SqlConnection)GetConnection());
            myCommand.Parameters.Add(new SqlParameter("@Date", SqlDbType.DateTime)).Value = date.Date;

            try
            {
                myCommand.ExecuteNonQuery();

            }
            catch (SqlException e)
            {
                throw e;
            }

            try
            {

                myCommand.CommandText = "INSERT into ShiftSchedule (EmpID, Date, ShiftID) SELECT ";
                myCommand.CommandText += EmpID.ToString() + ", ";
                myCommand.CommandText += "@Date, ";
                myCommand.CommandText += ShiftID.ToString();
                myCommand.ExecuteNonQuery();

            }
            catch (SqlException e)
            {
                throw e;
            }

            return true;
        }
        /// <summary>
        /// Removes the employee's assignment for the calendar day of date and returns true whether
        /// or not a row existed.
        /// </summary>
        public static bool DeleteShiftSchedule(int EmpID, DateTime date)
        {
            SqlCommand myCommand = new SqlCommand("Delete ShiftSchedule WHERE EmpID = " + EmpID.ToString() + " AND Date = @Date", (SqlConnection)GetConnection());
            myCommand.Parameters.Add(new SqlParameter("@Date", SqlDbType.DateTime)).Value = date.Date;

            try
            {
                myCommand.ExecuteNonQuery();

            }
            catch (SqlException e)
            {
                throw e;
            }

            return true;
        }

    }
}
