/*
 * Replaces one database row identified by its GUID column with the contents of a DataRow. The
 * delete and the insert share one transaction on the connection from GetConnection. The insert
 * lists every column of the row's table and binds each value by position. A failure at either step
 * rolls back and rethrows, and success returns true.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class EntityTools : BaseClass
    {
        public EntityTools()
        {
        }

        /// <summary>
        /// r's table must contain a GUID column, and its column names must exist in TableName,
        /// since both are placed unquoted into the SQL text.
        /// </summary>
        public static bool SaveRowInTableCompareByGUID(DataRow r, string TableName)
        {
            // The delete and insert run in one transaction, so a failed insert leaves the
            // original row in place.
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand("DELETE " + TableName + " where GUID = @GUID", conn);
            cmd.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
            SqlTransaction tran = conn.BeginTransaction();
            cmd.Transaction = tran;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                if (tran.Connection != null)
                    tran.Rollback();
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            // then insert the row data
            string sColumns = "";
            string sParameters = "";
            foreach (DataColumn col in r.Table.Columns)
            {
                sColumns = sColumns + col.ColumnName + ",";
                sParameters = sParameters + "@" + col.ColumnName + ",";
            }

            sColumns = sColumns.TrimEnd(new char[] { ',' });
            sParameters = sParameters.TrimEnd(new char[] { ',' });

            // For columns GUID and Name, the text becomes "Insert into T(GUID,Name) select
            // @GUID,@Name".
            cmd = new SqlCommand("Insert into " + TableName + "(" + sColumns + ") " +
                                    "select " + sParameters, conn, tran);
            int i = 0;
            foreach (DataColumn col in r.Table.Columns)
            {
                // r[i] matches col because this loop walks the columns in the same order that i
                // counts them.
                cmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, r[i]));
                i++;
            }

            try
            {
                cmd.ExecuteNonQuery();
                tran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                if (tran.Connection != null)
                    tran.Rollback();
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
        }
    }
}
