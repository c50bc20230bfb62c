/*
 * Four queries, each running one stored procedure with the current user's m_Flag and m_AllRec and
 * returning its result set as a DataTable. When m_DataType is not SQL Server, the caller gets a
 * table without columns instead. Parameter names are written here as the literals @UserFlag and
 * @IsAdmin, so they must match the names each procedure declares. GetReadersExceptions also gives
 * its procedure name as a literal rather than through DbConst.
 */
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class EmpHtml : DataAccess.BaseClass
    {
        /// <summary>
        /// Runs the procedure named by prcEmpAttendanceSys_NotExist.
        /// </summary>
        public static DataTable EmpAttNotExist()
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter DbAdapter = new SqlDataAdapter();
                DbAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmpAttendanceSys_NotExist, (SqlConnection)GetConnection());
                DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                // m_Flag goes as a 64-bit integer and m_AllRec as a bit. Renaming either parameter
                // on the server breaks every method here.
                DbAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                DbAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                // Fill opens a closed connection for the call and closes it again, leaving an
                // already open one open.
                DbAdapter.Fill(dt);
            }
            return dt;
        }
        /// <summary>
        /// Runs the procedure named by prcEmp_AvailableNow with the same two parameters.
        /// </summary>
        public static DataTable EmpInAndNotOut()
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter DbAdapter = new SqlDataAdapter();
                DbAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmp_AvailableNow, (SqlConnection)GetConnection());
                DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                DbAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                DbAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                DbAdapter.Fill(dt);
            }
            return dt;
        }
        public static DataTable GetReadersExceptions()
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter DbAdapter = new SqlDataAdapter();
                // The procedure is named directly here, so renaming it on the server means
                // changing this string.
                DbAdapter.SelectCommand = new SqlCommand("prcInfo_ReadersExceptions", (SqlConnection)GetConnection());
                DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                DbAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                DbAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                DbAdapter.Fill(dt);
            }
            return dt;
        }
        /// <summary>
        /// Runs the procedure named by prcEmp_LastAttLog with the same two parameters and returns
        /// whatever columns it produces.
        /// </summary>
        public static DataTable LastAttLog()
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter DbAdapter = new SqlDataAdapter();
                DbAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmp_LastAttLog, (SqlConnection)GetConnection());
                DbAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                DbAdapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                DbAdapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                DbAdapter.Fill(dt);
            }
            return dt;
        }
    }
}
