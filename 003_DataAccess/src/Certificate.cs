/*
 * Writes the changes held in a certificate DataTable back to the database. SaveCertificate walks
 * every row. Rows that are not deleted go to UpdateInsertCertificate, which calls the
 * update-or-insert stored procedure on SQL Server. Deleted rows are removed through
 * DbTools.DeleteRec by their original GUID. When m_DataType is not SQLServer,
 * UpdateInsertCertificate does nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;


namespace DataAccess
{
    public class Certificate : BaseClass
    {
        public static void SaveCertificate(DataTable Certificate)
        {
            try
            {
                foreach (DataRow r in Certificate.Rows)
                {
                    // Any non-deleted state qualifies, so unchanged rows are sent to the stored
                    // procedure as well as added and modified ones.
                    if (r.RowState != DataRowState.Deleted)
                    {
                        UpdateInsertCertificate(r);
                    }
                    // A deleted row's current values cannot be read, so its key comes from the
                    // Original version, and the HasVersion check guards that read.
                    if (r.RowState == DataRowState.Deleted && r.HasVersion(DataRowVersion.Original))
                    {
                        Guid guid = (Guid)r["GUID", DataRowVersion.Original];
                        DbTools.DeleteRec(DbConst.Tables.Certificate, guid);
                    }
                }
            }
            catch (SqlException exp)
            {
                throw exp;
            }
        }

        public static void UpdateInsertCertificate(DataRow r)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                // ExecuteNonQuery needs this connection already open. The method neither opens nor
                // closes it.
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand Cmd = new SqlCommand(DbConst.StoredProcedure.prcCertificate_UpdateInsert, conn);
                Cmd.CommandType = CommandType.StoredProcedure;

                // The GUID field passes through ToString, so it may hold a Guid or a
                // GUID-formatted string. DBNull becomes an empty string, and the Guid constructor
                // then throws.
                Cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = new Guid(r[DbConst.Fields.FldGUID].ToString());
                Cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
                Cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
                Cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
                Cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];

                try
                {
                    Cmd.ExecuteNonQuery();
                }
                catch (SqlException exp)
                {
                    throw exp;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    Cmd.Dispose();
                }
            }
        }
    }
}
