/*
 * Saves one department staffing row, which links a department, job, certificate and specialization
 * with a personnel count. On SQL Server the row goes to an update-or-insert stored procedure. On
 * Oracle the method computes a new num, checks whether the GUID already exists, and then runs an
 * UPDATE or an INSERT built as text.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess
{
    /// <summary>
    /// Summary description for DepartmentPersonnelData.
    /// </summary>
    public class DepartmentPersonnelData : BaseClass
    {


        /// <summary>
        /// The row must hold the columns named in FieldsName. On the Oracle path each GUID column
        /// must hold a Guid, because the casts there throw on DBNull or text.
        /// </summary>
        public static void UpdateInsertDepartmentPersonnel(DataRow r)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection sqlConn = (SqlConnection)GetConnection();
                SqlCommand sqlCmd = new SqlCommand(DbConst.StoredProcedure.prcDeptPersonnel_UpdateInsert, sqlConn);
                sqlCmd.CommandType = CommandType.StoredProcedure;
                // Cell values are passed unconverted, so the row's types must already match the
                // parameter types.
                sqlCmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DepartmentPersonnelData.FieldsName.GUID];
                sqlCmd.Parameters.Add(DbConst.Param.DepartmentGUID, SqlDbType.UniqueIdentifier).Value = r[DepartmentPersonnelData.FieldsName.DepartmentGUID];
                sqlCmd.Parameters.Add(DbConst.Param.JobGUID, SqlDbType.UniqueIdentifier).Value = r[DepartmentPersonnelData.FieldsName.JobGUID];
                sqlCmd.Parameters.Add(DbConst.Param.CertificateGUID, SqlDbType.UniqueIdentifier).Value = r[DepartmentPersonnelData.FieldsName.CertificateGUID];
                sqlCmd.Parameters.Add(DbConst.Param.SpecializationGUID, SqlDbType.UniqueIdentifier).Value = r[DepartmentPersonnelData.FieldsName.SpecializationGUID];
                sqlCmd.Parameters.Add(DbConst.Param.Personnel, SqlDbType.Int).Value = r[DepartmentPersonnelData.FieldsName.Personnel];
                try
                {
                    sqlCmd.ExecuteNonQuery();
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
            else
            {

                OracleCommand OdbCommand = new OracleCommand("", (OracleConnection)GetConnection());

                int num = 1;
                try
                {
                    // nvl turns the max of an empty table into 1, so the first row gets num 1.
                    // Otherwise num is one past the largest value: 7 when the largest is 6.
                    OdbCommand.CommandText = "select nvl(max(num)+1,1) from DepartmentPersonnel";
                    OracleDataReader odr = OdbCommand.ExecuteReader();
                    if (odr.Read())
                    {
                        if (odr.GetValue(0) != null)
                        {
                            num = odr.GetInt32(0);
                        }
                        odr.Close();
                    }

                    // Whether the row exists is decided by looking up its GUID in the text form
                    // that GetOracleString produces.
                    OdbCommand.CommandText = "select guid from  DepartmentPersonnel where guid='" + BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.GUID]) + "'";
                    odr = OdbCommand.ExecuteReader();
                    // The reader is closed before the same command is reused for the next
                    // statement.
                    bool exists = odr.Read() && !odr.IsDBNull(0);
                    odr.Close();
                    if (exists)
                    {

                        // An existing row is also given the new num, so each save moves it to the
                        // end of the numbering. With nums 1, 2 and 3, updating the row numbered 1
                        // sets it to 4.
                        OdbCommand.CommandText = "update  DepartmentPersonnel set DepartmentGUID='" + BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.DepartmentGUID]) + "',num=" + num.ToString() +
                                                                                ",JobGUID='" + BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.JobGUID]) + "'";
                        OdbCommand.CommandText += ",CertificateGUID='" + BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.CertificateGUID]) +
                                            "',Personnel=" + r[DepartmentPersonnelData.FieldsName.Personnel].ToString() +
                                            ",SpecializationGUID='" + BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.SpecializationGUID]) +
                                            "' where guid='" + BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.GUID]) + "'";
                        OdbCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        // The VALUES list is positional, so the table's columns must be in this
                        // order: guid, DepartmentGUID, num, JobGUID, CertificateGUID, Personnel,
                        // SpecializationGUID. Personnel is written unquoted as a number.
                        OdbCommand.CommandText = "insert into  DepartmentPersonnel values('" + BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.GUID]) +
                                            "','" + BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.DepartmentGUID]) + "'," + num.ToString() + ",'" +
                                            BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.JobGUID])
                                            + "','" + BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.CertificateGUID]) + "'," + r[DepartmentPersonnelData.FieldsName.Personnel].ToString() +
                                            ",'" + BaseClass.GetOracleString((Guid)r[DepartmentPersonnelData.FieldsName.SpecializationGUID]) + "')";
                        OdbCommand.ExecuteNonQuery();
                    }
                }
                catch (OracleException ex)
                {
                    throw (ex);
                }

                finally
                {
                    OdbCommand.Dispose();
                }
            }
        }

        /// <summary>
        /// Column names used to index the rows passed to UpdateInsertDepartmentPersonnel, taken
        /// from DbConst.Fields.
        /// </summary>
        public class FieldsName
        {
            public static String GUID = DbConst.Fields.FldGUID;
            public static String DepartmentGUID = DbConst.Fields.FldDepartmentGUID;
            public static String JobGUID = DbConst.Fields.FldJobGUID;
            public static String CertificateGUID = DbConst.Fields.FldCertificateGUID;
            public static String Personnel = DbConst.Fields.Fldpersonnel;
            public static String SpecializationGUID = DbConst.Fields.FldSpecializationGUID;
        }

    }
}
