using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    /// <summary>
    /// Generic row persistence keyed on a GUID column.
    /// </summary>
    public class EntityTools : BaseClass
    {
        public EntityTools()
        {
        }

        /// <summary>
        /// Replaces the row with the same GUID by deleting it and then inserting all of r's
        /// columns. The row must have a GUID column, and every column name must match a column of
        /// TableName.
        /// </summary>
        public static bool SaveRowInTableCompareByGUID(DataRow r, string TableName)
        {
            // The delete and insert run as separate commands with no transaction, so a failed
            // insert leaves the row deleted.
            SqlCommand cmd = new SqlCommand("DELETE " + TableName + " where GUID = @GUID", (SqlConnection)GetConnection());
            cmd.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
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

            cmd = new SqlCommand("Insert into " + TableName + "(" + sColumns + ") " +
                                    "select " + sParameters, (SqlConnection)GetConnection());
            int i = 0;
            foreach (DataColumn col in r.Table.Columns)
            {
                // Values are taken by position i, which matches col because both walk the same
                // Columns collection in order.
                cmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, r[i]));
                i++;
            }

            try
            {
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
        }
    }
}
