/*
 * Looks up an employee's Name or LatinName by GUID with a single scalar query on the shared SQL
 * Server connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess
{
	/// <summary>
	/// Summary description for Languages.
	/// </summary>
	public class Languages : BaseClass
	{
		public static string getEmpNAme(Guid EmpGUID)
		{
			SqlCommand cmd = new SqlCommand("",(SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			// The GUID is formatted by Guid.ToString into hex digits and hyphens, and then quoted
			// into the query text.
			cmd.CommandText = " Select Name from employee where guid='" + EmpGUID.ToString() + "'";
			// If no employee matches, ExecuteScalar returns null and the ToString call throws
			// NullReferenceException.
			return (cmd.ExecuteScalar().ToString()) ;
		}
		public static string getEmpLatinNAme(Guid EmpGUID)
		{
			SqlCommand cmd = new SqlCommand("",(SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " Select LatinName from employee where guid='" + EmpGUID.ToString() + "'";
			// Same as getEmpNAme, but reads the LatinName column.
			return (cmd.ExecuteScalar().ToString()) ;
		}

		/// <summary>
		/// Creates a new instance of the Languages class.
		/// </summary>
		public Languages()
		{
		}

	}
}
