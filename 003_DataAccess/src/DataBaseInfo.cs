using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class DataBaseInfo : BaseClass
    {
        /// <summary>
        /// / with out DataBaseName, the connection Data Base name is used
        /// </summary>
        public static DataTable GetDataBaseInfo(string DataBaseName = null)
        {
            if (DataBaseName == null)
                DataBaseName = GetConnection().Database;


            DataSet ds = new DataSet("info");
            // sysfiles describes the files of the requested database. The three result
            // columns are unnamed: logical name, size text with a KB suffix, and file path.
            SqlCommand cmd = new SqlCommand("DECLARE @sql nvarchar(4000); SET @sql = N'SELECT rtrim(ltrim(name)), Cast(size AS varchar)+ ''KB'', rtrim(ltrim(Filename)) FROM ' + QUOTENAME(@db) + N'..sysfiles'; EXEC sp_executesql @sql", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@db", DataBaseName);
            SqlDataAdapter adp = new SqlDataAdapter();
            adp.SelectCommand = cmd;
            adp.Fill(ds, "info");

            // A null return means the query produced no table at all. An existing database always
            // has at least one file row.
            if (ds.Tables.Count > 0)
                return ds.Tables[0];
            else
                return null;
        }
        public static string GetDataBaseVer()
        {
            DataTable dtver = new DataTable("ver");
            SqlCommand cmd = new SqlCommand("SELECT @@VERSION", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            SqlDataAdapter adp = new SqlDataAdapter();
            adp.SelectCommand = cmd;
            adp.Fill(dtver);
            if (dtver.Rows.Count > 0)
                return (string)dtver.Rows[0][0];
            return "";
        }
    }
}
