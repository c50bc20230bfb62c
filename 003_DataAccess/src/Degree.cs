/*
 * Saves a table of degree rows to the database one row at a time. SaveDegree walks the rows. It
 * sends every row that is not deleted to UpdateInsertDegree, which on SQL Server calls an
 * update-or-insert stored procedure. Deleted rows are removed through DbTools.DeleteRec by their
 * original GUID.
 */
using System;
using System.Data;
using System.Data.SqlClient;


namespace DataAccess
{
    public class Degree : BaseClass
    {
        /// حفظ جدول الدرجات
        public static void SaveDegree(DataTable degree)
        {
            try
            {
                // Every row that is not deleted is written, including Unchanged rows. Row states
                // are left as they are, because AcceptChanges is not called here.
                foreach (DataRow r in degree.Rows)
                {
                    if (r.RowState != DataRowState.Deleted)
                        UpdateInsertDegree(r);
                    // The GUID has to come from the Original version because a deleted row's
                    // current values can no longer be read. The two ifs never both fire, since
                    // writing a row does not change its state to Deleted.
                    if (r.RowState == DataRowState.Deleted && r.HasVersion(DataRowVersion.Original))
                    {
                        Guid g = (Guid)r["GUID", DataRowVersion.Original];
                        DbTools.DeleteRec(DbConst.Tables.Degree, g);
                    }
                }
            }
            catch (SqlException ex)
            {
                throw (ex);
            }

        }

        public static void UpdateInsertDegree(DataRow r)
        {

            // For any other database type the method falls through and nothing is written.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection sqlConn = (SqlConnection)GetConnection();
                SqlCommand sqlCmd = new SqlCommand(DbConst.StoredProcedure.prcDegree_UpdateInsert, sqlConn);
                sqlCmd.CommandType = CommandType.StoredProcedure;
                // The GUID cell is turned into text and then parsed, so it may hold either a Guid
                // or a GUID-formatted string. An empty or DBNull cell throws FormatException
                // before the command runs.
                sqlCmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = new Guid(r[DbConst.Fields.FldGUID].ToString());
                sqlCmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
                sqlCmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
                sqlCmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
                sqlCmd.Parameters.Add(DbConst.Param.Minimum, SqlDbType.Int).Value = r[DbConst.Fields.FldMinimum];
                sqlCmd.Parameters.Add(DbConst.Param.Maximum, SqlDbType.Int).Value = r[DbConst.Fields.FldMaximum];
                sqlCmd.Parameters.Add(DbConst.Param.Notes, SqlDbType.VarChar).Value = r[DbConst.Fields.FldNotes];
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
