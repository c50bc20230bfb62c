/*
 * Lists table and column names from SQL Server's schema views, and writes one employee's daily
 * attendance values into a target table. The target table and its column names come from
 * OptionsData settings. InsertUpdateResultInDist builds an insert from the row's EmpCode, Date and
 * each attendance parameter that has a mapped column, plus a delete for the same employee and
 * date. Both run in one transaction on the caller's connection, so the employee's row for that
 * date is replaced.
 */
using System;
using System.Data;
using System.Data.SqlClient;


namespace DataAccess
{
	public class ExportDailyAttParam : BaseClass
    {
        /// <summary>
        /// Returns base tables only, without views, sorted by name in a single TABLE_NAME column.
        /// </summary>
        public static DataTable GetTablesOfDB(SqlConnection cnn)
        {
            DataTable Tbls = new DataTable("Tbls");
            SqlDataAdapter adp = new SqlDataAdapter();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            adp.SelectCommand = cmd;

            cmd.CommandText = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE='BASE TABLE' order by TABLE_NAME";
            adp.Fill(Tbls);
            return Tbls;
        }

        /// <summary>
        /// Returns one COLUMN_NAME row per column of the named table; the name goes in as a
        /// parameter, and a null name is sent as DBNull.
        /// </summary>
        public static DataTable GetColumnsOfTables(SqlConnection cnn, string TableName)
        {
            DataTable Cols = new DataTable("Cols");
            SqlDataAdapter adp = new SqlDataAdapter();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            adp.SelectCommand = cmd;

            cmd.CommandText = "\r\n" +
                "SELECT COLUMN_NAME\r\n" +
                "FROM INFORMATION_SCHEMA.COLUMNS\r\n" +
                "WHERE TABLE_NAME = @TableName";
            cmd.Parameters.AddWithValue("@TableName", (object)TableName ?? DBNull.Value);
            adp.Fill(Cols);
            return Cols;
        }

        /// <summary>
        /// r must hold EmpCode as a non-null string and Date as a non-null DateTime, because both
        /// are cast directly. Each parameter value is read from a column named "PARAM:" plus the
        /// node's guidNode.
        /// </summary>
        public static bool InsertUpdateResultInDist(SqlConnection cnn, DataRow r, AttendanceParamData.AttendanceParamNodeCollection m_AttParams)
        {
            string TableName = "";
            {
                TableName = OptionsData.GetString("ExportDailyAttParam.Config.TableName");
            }
            string sColumns = "(";
            string sParameters = "";

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;

            {
                string Des = OptionsData.GetString("ExportDailyAttParam.Config.Columns.EmpCode");
                sColumns = sColumns + Des + ",";
                cmd.Parameters.AddWithValue("@EmpCode", (string)r["EmpCode"]);
                sParameters += "@EmpCode, ";
            }
            {
                string Des = OptionsData.GetString("ExportDailyAttParam.Config.Columns.Date");
                sColumns = sColumns + Des + ",";
                cmd.Parameters.AddWithValue("@Date", (DateTime)r["Date"]);
                sParameters += "@Date, ";
            }
            // A node is written only when its option gives a non-empty column name, and its
            // parameter is named after that column: a mapped name "OT" gives column OT and
            // parameter @OT. A null value is written as 0. Two nodes mapped to the same column
            // would repeat it in the insert list, which the server rejects.
            foreach (AttendanceParamData.AttendanceParamNode AttParam in m_AttParams)
            {
                string ColDataName = "PARAM:" + AttParam.guidNode.ToString();
                string Des = OptionsData.GetString("ExportDailyAttParam.Config.Columns." + AttParam.guidNode.ToString());
                if (Des != "")
                {
                    sColumns = sColumns + Des + ",";
                    string ParamName = "@" + Des;
                    sParameters += ParamName + ",";
                    cmd.Parameters.AddWithValue(ParamName, r.IsNull(ColDataName) ? 0d : (double)r[ColDataName]);
                }
                else
                    continue;
            }
           
            // Example: with columns Emp, Dt and OT the list "(Emp,Dt,OT," becomes "(Emp,Dt,OT)",
            // and "@EmpCode, @Date, @OT," loses its trailing comma and space.
            sColumns = sColumns.TrimEnd(new char[] { ',' });
            sColumns = sColumns + ")";
            sParameters = sParameters.TrimEnd(new char[] { ',', ' ' });

            cmd.CommandText = "insert into " + TableName + sColumns + " SELECT " + sParameters;


            SqlCommand cmd01 = new SqlCommand();
            cmd01.Connection = cnn;

            cmd01.CommandText = "DELETE " + TableName + 
                " WHERE " + OptionsData.GetString("ExportDailyAttParam.Config.Columns.EmpCode") + " = @EmpCode " +
                " and " + OptionsData.GetString("ExportDailyAttParam.Config.Columns.Date") + " = @Date";
            cmd01.Parameters.AddWithValue("@EmpCode", (string)r["EmpCode"]);
            cmd01.Parameters.AddWithValue("@Date", (DateTime)r["Date"]);
            
            // The delete runs first so the insert does not duplicate an existing employee/date
            // row. Both run in one transaction, so a failed insert leaves the original row in place.
            SqlTransaction tran = cnn.BeginTransaction();
            cmd01.Transaction = tran;
            cmd.Transaction = tran;
            try
            {
                cmd01.ExecuteNonQuery();
                cmd.ExecuteNonQuery();
                tran.Commit();
            }
            finally
            {
                // After Commit the transaction no longer has a connection, so the rollback runs
                // only when a command or the commit threw. The exception still reaches the caller,
                // so true is returned only on success.
                if (tran.Connection != null)
                    tran.Rollback();
            }

            return true;
        }
	}

}
