/*
 * Reads and updates month records: one month's date range, display name, GUID by name and lock
 * flag, plus lists of months and years. GetYearMotnhNum handles both providers. The name, GUID and
 * lock methods always cast to SqlConnection, and the list readers return null when m_DataType is
 * not 0. Months are found by GUID, by Name, by Year and Type, or by a date between StartDate and
 * EndDate.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess
{
    public class Month : BaseClass
    {

        /// <summary>
        /// Returns a month's StartDate and EndDate through two scalar queries. For the empty GUID
        /// no query runs and both outputs stay default(DateTime). Otherwise the GUID must match a
        /// row, since a missing row gives a null scalar and calling ToString on it throws. Each
        /// value goes through text, so DateTime.Parse must read what ToString wrote under the same
        /// culture.
        /// </summary>
        public static void GetYearMotnhNum(Guid g, out DateTime StartD, out DateTime EndD)
        {
            if (m_DataType == 0)
            {
                SqlCommand m_Command = new SqlCommand("", (SqlConnection)GetConnection());
                m_Command.CommandType = CommandType.Text;
                m_Command.CommandText = "Select StartDate From month Where GUID='" + g + "'";

                StartD = new DateTime();
                EndD = new DateTime();

                if (g != new Guid())
                {
                    StartD = DateTime.Parse(m_Command.ExecuteScalar().ToString());

                    m_Command.CommandText = "Select EndDate From month Where GUID='" + g + "'";
                    EndD = DateTime.Parse(m_Command.ExecuteScalar().ToString());
                }
            }

            else
            {
                OracleCommand m_OCommand = new OracleCommand("", (OracleConnection)GetConnection());
                m_OCommand.CommandType = CommandType.Text;
                
                // Oracle matches against GetOracleString's form of the GUID rather than its
                // default text.
                m_OCommand.CommandText = "Select StartDate From month Where GUID='" + GetOracleString(g) + "'";

                StartD = new DateTime();
                EndD = new DateTime();

                if (g != new Guid())
                {
                    StartD = DateTime.Parse(m_OCommand.ExecuteScalar().ToString());

                    m_OCommand.CommandText = "Select EndDate From month Where GUID='" + GetOracleString(g) + "'";
                    EndD = DateTime.Parse(m_OCommand.ExecuteScalar().ToString());
                }
            }
        }

        /// <summary>
        /// Chooses Name when m_RToL is set or LatinName is empty, otherwise LatinName, the same
        /// rule as MonthNode.ToString with m_RToL in place of Arabic. Returns an empty string when
        /// no row matches; if several rows matched, the last one read would win.
        /// </summary>
        public static string get_monthname(Guid monthGUID)
        {
		    /* ------------ Call Name Month ------------ */
            string m_ok = "";
            SqlCommand m_Command = new SqlCommand("select Name, LatinName from Month where GUID = '" + monthGUID.ToString() + "'", (SqlConnection)GetConnection());
            SqlDataReader reader = null;
            try
            {
                reader = m_Command.ExecuteReader();
                while (reader.Read())
                {
                    if (m_RToL || reader.GetString(1) == "")
                    {
                        m_ok = reader.GetString(0);
                    }
                    else
                    {
                        m_ok = reader.GetString(1);
                    }                        
                }
            }
            catch (SqlException m_sqlerr)
            {
                throw m_sqlerr;
            }
            finally
            {
                m_Command.Dispose();
                reader.Close();
            }
            return m_ok;
        }

        /// <summary>
        /// Returns, as text, the GUID of the month whose Name equals name, which is sent as a
        /// parameter with null turned into an empty string. Any failure, including no match giving
        /// a null scalar, yields an empty string; with duplicate names, ExecuteScalar takes the
        /// first row returned.
        /// </summary>
        public static string get_monthGUID(string name)
        {
		    /* ------------ Call Name Month ------------ */
            SqlCommand m_Command = new SqlCommand("", (SqlConnection)GetConnection());
            m_Command.CommandType = CommandType.Text;
            m_Command.CommandText = "Select GUID From month Where Name=@Name";
            m_Command.Parameters.Add(new SqlParameter("@Name", (object)name ?? ""));
            string m_ok = "";
            try
            {
                m_ok = m_Command.ExecuteScalar().ToString();
            }
            catch (Exception)
            {
                m_ok = "";
            }

            return m_ok;
        }

        /// <summary>
        /// Returns the Locked column as text, or an empty string when no row matches or the query
        /// fails.
        /// </summary>
        public static string get_monthLocked(Guid Guid)
        {
            SqlCommand m_Command = new SqlCommand("", (SqlConnection)GetConnection());
            m_Command.CommandType = CommandType.Text;
            m_Command.CommandText = "Select Locked From month Where GUID='" + Guid + "'";
            string m_ok = "";

            try
            {
                m_ok = m_Command.ExecuteScalar().ToString();
            }
            catch (Exception)
            {
                m_ok = "";
            }

            return m_ok;
        }

        /// <summary>
        /// Sets Locked to 1 for the month. Returns true even when no row matched, since the
        /// affected count is not checked; a query error is rethrown rather than returned as false.
        /// </summary>
        public static bool set_monthLocked(Guid Guid)
        {
            SqlCommand m_Command = new SqlCommand("", (SqlConnection)GetConnection());
            m_Command.CommandType = CommandType.Text;
            m_Command.CommandText = "Update month set Locked = 1 Where GUID='" + Guid + "'";
            
            try
            {
                m_Command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }
 
        /// <summary>
        /// Each distinct Year once, in ascending order.
        /// </summary>
        public static DataTable GetYearsList()
        {
            if (m_DataType == 0)
            {
                SqlDataAdapter da = new SqlDataAdapter("Select Year From month Group By Year ORDER By Year", (SqlConnection)GetConnection());

                DataTable dt = new DataTable();
                da.Fill(dt);

                return dt;
            }

            return null;
        }

        /// <summary>
        /// Every month of the given Type, ordered by Year and then Month.
        /// </summary>
        public static DataTable GetMonthsList(int Type)
        {
            if (m_DataType == 0)
            {
                SqlDataAdapter da = new SqlDataAdapter("Select * From month WHERE Type = @Type ORDER By Year, Month", (SqlConnection)GetConnection());

                da.SelectCommand.Parameters.AddWithValue("@Type", Type);

                DataTable dt = new DataTable();
                da.Fill(dt);

                return dt;
            }

            return null;
        }

        /// <summary>
        /// Under SQL Server's default ANSI_NULLS setting, = NULL matches no row, so Fill yields an
        /// empty table that carries only the month columns.
        /// </summary>
        public static DataTable GetMonthColumns()
        {
            if (m_DataType == 0)
            {
                SqlDataAdapter da = new SqlDataAdapter("Select * From month where GUID = NULL ", (SqlConnection)GetConnection());

                DataTable dt = new DataTable();
                da.Fill(dt);

                return dt;
            }

            return null;
        }

        /// <summary>
        /// Months of Year whose StartDate or EndDate falls in December, ordered by Number; more
        /// than one row can come back.
        /// </summary>
        public static DataTable Getlastmonthoftheyear(int Year)
        {
            if (m_DataType == 0)
            {
                SqlDataAdapter da = new SqlDataAdapter("Select * From month where Year=" + Year.ToString() + " and( MONTH(StartDate) = 12 or MONTH(EndDate) = 12 )ORDER By Number", (SqlConnection)GetConnection());

                DataTable dt = new DataTable();
                da.Fill(dt);

                return dt;
            }

            return null;
        }

        /// <summary>
        /// Months of Year ordered by Number. A monthType of -1 adds no Type filter, and any other
        /// value appends one; for example, monthType 2 adds " AND Type = 2".
        /// </summary>
        public static DataTable GetMonthofYear(int Year, int monthType = -1)
        {
            if (m_DataType == 0)
            {
                SqlDataAdapter da = new SqlDataAdapter("Select * From month where Year=" + Year.ToString() + (monthType != -1 ? " AND Type = " + monthType.ToString() : "") + " ORDER By Number", (SqlConnection)GetConnection());

                DataTable dt = new DataTable();
                da.Fill(dt);

                return dt;
            }

            return null;
        }

        /// <summary>
        /// First month by Number whose StartDate-to-EndDate range contains date, with both ends
        /// inclusive under BETWEEN; null when no month covers the date.
        /// </summary>
        public static DataRow GetMonthofDay(DateTime date)
        {
            if (m_DataType == 0)
            {
                SqlDataAdapter da = new SqlDataAdapter("select top 1 * from month where @Date between StartDate and EndDate ORDER By Number", (SqlConnection)GetConnection());

                da.SelectCommand.Parameters.Add(new SqlParameter("@Date", date));

                DataTable dt = new DataTable();
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                    return dt.Rows[0];
                
                return null;
            }

            return null;
        }
    }
}
