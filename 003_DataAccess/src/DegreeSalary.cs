/*
 * Saves degree-salary rows and reads a display name from a table by GUID. SaveDegreeSalary walks a
 * DataTable and hands each row that is not deleted to UpdateInsertDegreeSalary, which calls a SQL
 * Server stored procedure. Removed rows are deleted through DbTools.DeleteRec by their original
 * GUID. GetName runs a single-value query against a table named by the caller.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;


namespace DataAccess
{
    public class DegreeSalary : BaseClass
    {
        /// حفظ جدول العلاوة
        public static void SaveDegreeSalary(DataTable DegreeSalary)
        {
            try
            {
                foreach (DataRow r in DegreeSalary.Rows)
                {
                    // Unchanged rows are sent as well: every row that is not Deleted goes to the
                    // procedure.
                    if (r.RowState != DataRowState.Deleted)
                        UpdateInsertDegreeSalary(r);
                    if (r.RowState == DataRowState.Deleted && r.HasVersion(DataRowVersion.Original))
                    {
                        // A deleted row only exposes its Original values, so the GUID is read from
                        // that version.
                        Guid g = (Guid)r["GUID", DataRowVersion.Original];
                        DbTools.DeleteRec(DbConst.Tables.DegreeSalary, g);
                    }
                }
            }
            catch (SqlException ex)
            {
                throw (ex);
            }

        }

        /// <summary>
        /// Returns the Name of the first row whose Guid equals the given text. It returns an empty
        /// string when no row matches, when guid is null, or when the database is not SQL Server. A
        /// null guid is sent as DBNull, which equals no row.
        /// </summary>
        public static string GetName(string Table, string guid)
        {
            string bankname = "";
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand sqlCmd = new SqlCommand("", (SqlConnection)GetConnection());
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.CommandText = "select Name";
                sqlCmd.CommandText += " from ";
                // Table is placed into the SQL text as written, so it must name a table that has
                // Name and Guid columns.
                sqlCmd.CommandText += Table;
                sqlCmd.CommandText += " Where Guid = ";
                sqlCmd.CommandText = sqlCmd.CommandText + "@Guid";
                sqlCmd.Parameters.Add("@Guid", SqlDbType.VarChar).Value = (object)guid ?? DBNull.Value;

                try
                {
                    SqlDataReader sdr = sqlCmd.ExecuteReader();
                    if (sdr.Read())
                    {
                        // GetString throws if the matched Name value is NULL.
                        bankname = sdr.GetString(0);;
                    }
                    sdr.Close();
                }
                catch (SqlException ex)
                {
                    throw (ex);
                }

                finally
                {
                    sqlCmd.Dispose();
                }
            }
            return bankname;
        }



        public static void UpdateInsertDegreeSalary(DataRow r)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection sqlConn = (SqlConnection)GetConnection();
                SqlCommand sqlCmd = new SqlCommand(DbConst.StoredProcedure.prcDegreeSalary_UpdateInsert, sqlConn);
                sqlCmd.CommandType = CommandType.StoredProcedure;
                // All three GUID cells are parsed from their text form. A DBNull or empty cell
                // therefore throws FormatException, and nothing is sent.
                sqlCmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = new Guid(r[DbConst.Fields.FldGUID].ToString());
                sqlCmd.Parameters.Add(DbConst.Param.DegreeGUID, SqlDbType.UniqueIdentifier).Value = new Guid(r[DbConst.Fields.FldDegreeGUID].ToString());
                sqlCmd.Parameters.Add(DbConst.Param.CertificateGUID, SqlDbType.UniqueIdentifier).Value = new Guid(r[DbConst.Fields.FldCertificateGUID].ToString());
                // StartSalary is sent as a SQL float, which is a double-precision value.
                sqlCmd.Parameters.Add(DbConst.Param.StartSalary, SqlDbType.Float).Value = r[DbConst.Fields.FldStartSalary];
                sqlCmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];

                try
                {
                    sqlCmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    throw (ex);
                }
                catch (Exception ex)
                {
                    throw (ex);
                }

                finally
                {
                    sqlCmd.Dispose();
                }

            }
        }
    }

}
