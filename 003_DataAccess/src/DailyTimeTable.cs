/*
 * Loads rows from SQL Server through one of two stored procedures. One is a fixed list procedure.
 * The other is a query procedure that also takes a date range and any number of caller-supplied
 * parameters. Both overloads bind the current user's m_Flag and m_AllRec, and both return a table
 * without columns when m_DataType is not SQL Server. Dates travel as OLE Automation numbers from
 * ToOADateString, and PARAM carries each extra parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class DailyTimeTable : DataAccess.BaseClass
    {
        /// <summary>
        /// Runs prcAttTimeDay_List with only the two user parameters and no date range.
        /// </summary>
        public static DataTable LoadData()
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                using (SqlDataAdapter DbAdapter = new SqlDataAdapter())
                {
                    DbAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcAttTimeDay_List, (SqlConnection)GetConnection());
                    DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.UserFlag, SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.IsAdmin, SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    DbAdapter.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// ex_Param must not be null, because its Length is read, but it may be empty, in which
        /// case only the four fixed parameters are sent.
        /// </summary>
        public static DataTable LoadData(DateTime FromDate, DateTime ToDate, PARAM[] ex_Param)
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                using (SqlDataAdapter DbAdapter = new SqlDataAdapter())
                {
                    DbAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcAttTimeDay_ListByQuery, (SqlConnection)GetConnection());
                    DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.UserFlag, SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    // The date is passed as a string while the parameter type is Money, so ADO.NET
                    // converts the text back to a number when the command runs.
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate, SqlDbType.Money).Value = ToOADateString(FromDate);
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate, SqlDbType.Money).Value = ToOADateString(ToDate);
                    DbAdapter.SelectCommand.Parameters.Add(DbConst.Param.IsAdmin, SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    // Extra parameters are appended after the fixed ones, each taking exactly the
                    // name, SqlDbType and value its PARAM holds.
                    for (int i = 0; i < ex_Param.Length; i++)
                        DbAdapter.SelectCommand.Parameters.Add(ex_Param[i].m_Name, ex_Param[i].m_Type).Value = ex_Param[i].m_Value;
                    DbAdapter.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// The date as its OLE Automation number, written in the current culture so that the
        /// Money parameter reads it back in the same form.
        /// </summary>
        public static string ToOADateString(DateTime date)
        {
            // ToOADate counts whole days from the OLE Automation base and keeps the time of day as
            // a fraction. A moment a day and a half after that base gives 1.5.
            return date.ToOADate().ToString();
        }
    }

    /// <summary>
    /// One extra procedure parameter: its name, type and value.
    /// </summary>
    public class PARAM
    {
        public string m_Name;
        public SqlDbType m_Type;
        public object m_Value;
    }
}
