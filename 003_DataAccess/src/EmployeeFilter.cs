/*
 * Runs an employee search stored procedure with filter values read from a caller's DataRow and
 * returns the first result set as a DataTable with the caller's table name.
 */
namespace DataAccess
{
    using System.Data;
    using System.Data.OracleClient;
    using System.Data.SqlClient;

    /// <summary>
    /// Employee Filter
    /// </summary>
    public class EmployeeFilter : BaseClass
    {
        #region Function public

        /// <summary>
        /// Get Emmployee table
        /// </summary>
        /// <param name="r">DataRow</param>
        /// <param name="TableName">Table name</param>
        /// <returns>Datatable</returns>
        public static DataTable GetTable(DataRow r, string TableName)
        {
            // The cast throws InvalidCastException if GetConnection returns a non-SQL Server
            // connection.
            SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcEmployee_GetEmployee, (SqlConnection)GetConnection());

            cmd.CommandType = CommandType.StoredProcedure;
            // The row must have Name, Code, CardNum and DepartmentGuid columns, or the indexer
            // throws; DBNull values reach the procedure as SQL NULL.
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r["Name"];
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r["Code"];
            cmd.Parameters.Add(DbConst.Param.CardNum, SqlDbType.VarChar).Value = r["CardNum"];
            cmd.Parameters.Add(DbConst.Param.DepartmentGUID, SqlDbType.UniqueIdentifier).Value = r["DepartmentGuid"];

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            DataSet ds = new DataSet();
            da.Fill(ds, TableName);
            // The DataSet is new, so index 0 is the table Fill just loaded; any further result
            // sets are ignored.
            return ds.Tables[0];
        }

        #endregion
    }
}
