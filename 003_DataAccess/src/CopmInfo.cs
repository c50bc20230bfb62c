/*
 * Reads and writes rows of the CompInfo table on SQL Server for company records held in a DataRow.
 * The insert and update methods build parameterized SQL and fill each parameter from the row's
 * columns through one shared helper, driven by a static list of field names. The read methods run
 * only when m_DataType is SQLServer and return a DataRow, a DataTable or a number; Getfield
 * supplies a blank row with the table's columns. Each method runs its command on GetConnection()
 * through SqlDataAdapter.Fill. Failures come back as return values: a message string, null, or a
 * sentinel number.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace DataAccess
{
    public class CopmInfo : BaseClass
    {
        /// <summary>
        /// Column names read from the DataRow, each becoming a parameter named "@" plus the name.
        /// The order matches the VALUES list in inscomp, which has no column list, so it must also
        /// match the column order of the CompInfo table; adding a field means changing this list,
        /// the INSERT text and the UPDATE text together.
        /// </summary>
        private static readonly string[] CompFields =
        {
            "GUID", "Name", "LatinName", "Code", "Number",
            "FirstName", "SecondName", "ThirdName", "FourthName", "LastName",
            "Nationality", "NationalityNumber", "NationalNumber",
            "City", "Area", "Sector", "Street", "Boulevard",
            "BuildingType", "BuildingNumber", "BuildingName", "FloorNumber", "FlatNumber",
            "LandRegNumber", "GateNumber", "AdditionalInfo", "PostBox", "PostCode", "Phone",
            "OwnerName", "SigCommFirstName", "SigCommFullName", "TrademarkName",
            "FileNumber", "GoverContractNumber", "LicencenNumber", "PayType",
            "CompanyName", "OwnerCardNumber"
        };

        private static readonly string[] UpdateFields = CompFields.Where(f => f != "Number").ToArray();

        /// <summary>
        /// Adds one parameter per name, taking the value from the same-named column of the row.
        /// Every value is sent as a string through Convert.ToString, so a DBNull column becomes an
        /// empty string. A name missing from the row's table makes the indexer throw
        /// ArgumentException, which the SqlException handlers of the callers do not catch.
        /// </summary>
        private static void AddCompParameters(SqlCommand cmd, DataRow filed, string[] fields)
        {
            foreach (string field in fields)
                cmd.Parameters.AddWithValue("@" + field, Convert.ToString(filed[field]));
        }

        /// <summary>
        /// Inserts the row as a new CompInfo record. Returns the string "true" on success or the
        /// SqlException message on failure, so success is told apart only by that exact text.
        /// </summary>
        public static string inscomp(DataRow filed)
        {
            string str1 = "INSERT INTO CompInfo VALUES("
            + "@GUID,"

            + "@Name,"
            + "@LatinName,"
            + "@Code,"
            + "@Number,"

            + "@FirstName,"
            + "@SecondName,"
            + "@ThirdName,"
            + "@FourthName,"
            + "@LastName,"
            + "@Nationality,"
            + "@NationalityNumber,"
            + "@NationalNumber,"
            + "@City,"
            + "@Area,"
            + "@Sector,"
            + "@Street,"
            + "@Boulevard,"
            + "@BuildingType,"
            + "@BuildingNumber,"
            + "@BuildingName,"
            + "@FloorNumber,"
            + "@FlatNumber,"
            + "@LandRegNumber,"
            + "@GateNumber,"
            + "@AdditionalInfo,"
            + "@PostBox,"
            + "@PostCode,"
            + "@Phone,"
            + "@OwnerName,"
            + "@SigCommFirstName,"
            + "@SigCommFullName,"
            + "@TrademarkName,"
            + "@FileNumber,"
            + "@GoverContractNumber,"
            + "@LicencenNumber,"
            + "@PayType,"
            + "@CompanyName,"
            + "@OwnerCardNumber)";

            Exception exec;
            try
            {
                DataSet ds = new DataSet("PFfv");
                SqlCommand cmd = new
                               SqlCommand(str1, (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.Text;
                AddCompParameters(cmd, filed, CompFields);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                // Fill executes the INSERT; with no result set the DataSet stays empty and serves
                // only to run the command.
                da.Fill(ds, "PFvf");

                cmd.Dispose();
                da.Dispose();
                return "true";
            }
            catch (SqlException ex)
            {
                exec = ex;
                return exec.Message;
            }

        }
        /// <summary>
        /// Overwrites every column except Number of the record whose GUID matches the row's GUID.
        /// Returns "true" on success, also when no record matched; on SqlException it returns the
        /// SQL text itself instead of the error message.
        /// </summary>
        public static string updatecomp(DataRow filed)
        {
            string str1 = "UPDATE [CompInfo] SET Name = @Name"
              + ",LatinName=@LatinName"
              + ",Code=@Code"
              + ",FirstName=@FirstName"
              + ",SecondName=@SecondName"
              + " ,ThirdName=@ThirdName"
              + ",FourthName=@FourthName"
              + ",LastName=@LastName"
              + " ,Nationality=@Nationality"
              + ",NationalityNumber=@NationalityNumber"
              + " ,NationalNumber=@NationalNumber"
              + ",City=@City"
              + ",Area=@Area"
              + ",Sector=@Sector"
              + ",Street=@Street"
              + ",Boulevard=@Boulevard"
              + ",BuildingType=@BuildingType"
              + ",BuildingNumber=@BuildingNumber"
              + " ,BuildingName=@BuildingName"
              + ",FloorNumber=@FloorNumber"
              + ",FlatNumber=@FlatNumber"
              + ",LandRegNumber=@LandRegNumber"
              + " ,GateNumber=@GateNumber"
              + ",AdditionalInfo=@AdditionalInfo"
              + ",PostBox=@PostBox"
              + ",PostCode=@PostCode"
              + ",Phone=@Phone"
              + " ,OwnerName=@OwnerName"
              + " ,SigCommFirstName=@SigCommFirstName"
              + " ,SigCommFullName=@SigCommFullName"
              + ",TrademarkName=@TrademarkName"
              + " ,FileNumber=@FileNumber"
              + ",GoverContractNumber=@GoverContractNumber"
              + ",LicencenNumber=@LicencenNumber"
              + " ,PayType=@PayType"
              + " ,CompanyName=@CompanyName"
              + ",OwnerCardNumber=@OwnerCardNumber"

              + " where GUID=@GUID";


            Exception exec;
            try
            {
                DataSet ds = new DataSet("PFfv");
                SqlCommand cmd = new
                               SqlCommand(str1, (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.Text;
                // UpdateFields supplies exactly the parameters the statement uses: the SET columns
                // plus @GUID.
                AddCompParameters(cmd, filed, UpdateFields);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(ds, "PFvf");

                cmd.Dispose();
                da.Dispose();
                return "true";
            }
            catch (SqlException )
            {
                return str1;
            }
        }
        /// <summary>
        /// Returns the first CompInfo row whose GUID equals the argument. Returns null when the
        /// database type is not SQL Server, when no row matches (Rows[0] then throws and is
        /// caught), or on any other error.
        /// </summary>
        public static DataRow GetRec(Guid GUID)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                try
                {
                    DataSet ds = new DataSet("pf");
                   
                    SqlCommand cmd1 = new
                     SqlCommand("SELECT * FROM CompInfo WHERE GUID = '"
                     + GUID.ToString() + "'", (SqlConnection)GetConnection());
                    cmd1.CommandType = CommandType.Text;
                    SqlDataAdapter dataAdapter1 = new SqlDataAdapter();
                    dataAdapter1.SelectCommand = cmd1;
                    dataAdapter1.Fill(ds, "pf");
                    
                    return ds.Tables[0].Rows[0];
                }
                catch (Exception )
                {
                    return null;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns every record whose Name equals name or whose Code equals code, so an empty table
        /// means both values are unused and any row means at least one is taken. A null argument is
        /// compared as an empty string. Returns null on any error or when the database type is not
        /// SQL Server.
        /// </summary>
        public static DataTable isuniqe(string code,string name)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                try
                {
                    DataSet ds = new DataSet("pf");
                   
                    SqlCommand cmd1 = new
                     SqlCommand("SELECT * FROM CompInfo WHERE Name = @name or Code = @code", (SqlConnection)GetConnection());
                    cmd1.CommandType = CommandType.Text;
                    cmd1.Parameters.AddWithValue("@name", name ?? "");
                    cmd1.Parameters.AddWithValue("@code", code ?? "");
                    SqlDataAdapter dataAdapter1 = new SqlDataAdapter();
                    dataAdapter1.SelectCommand = cmd1;
                    dataAdapter1.Fill(ds, "pf");
                    
                    return ds.Tables[0];
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
            return null;
        }
        /// <summary>
        /// Deletes the record with the given GUID and returns "true", even when no record matched,
        /// or the SqlException message on failure.
        /// </summary>
        public static string delcomp(Guid compguid)
        {

            Exception exec;
            try
            {
                DataSet ds = new DataSet("delPFTf");
                SqlCommand cmd = new
                               SqlCommand("DELETE FROM [CompInfo] WHERE GUID = '" + compguid + "'"
                               , (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.Text;
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(ds, "delPFTf");

                cmd.Dispose();
                da.Dispose();
                return "true";

            }
            catch (SqlException ex)
            {
                exec = ex;
                return exec.Message;
            }
        }
        /// <summary>
        /// Returns the largest Number in CompInfo, e.g. 7 when the stored numbers are 3 and 7. An
        /// empty table makes MAX yield NULL, read here as 0, and any error also gives 0; -1 means
        /// the database type is not SQL Server.
        /// </summary>
        public static int GetMaxNum()
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                try
                {
                    DataSet ds = new DataSet("pf");

                    SqlCommand cmd1 = new
                     SqlCommand("SELECT MAX(number) as number FROM CompInfo "
                     , (SqlConnection)GetConnection());
                    cmd1.CommandType = CommandType.Text;
                    SqlDataAdapter dataAdapter1 = new SqlDataAdapter();
                    dataAdapter1.SelectCommand = cmd1;
                    dataAdapter1.Fill(ds, "pf");
                    // MAX without GROUP BY returns one row even over zero rows, holding DBNull, so
                    // Rows[0] exists here.
                    if (ds.Tables[0].Rows[0]["number"] == DBNull.Value)
                        return 0;

                    return Convert.ToInt32(ds.Tables[0].Rows[0]["number"]);
                }
                catch (Exception )
                {
                    return 0;
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns a new row carrying the CompInfo column schema, or null on error or when the
        /// database type is not SQL Server. Fill creates the table with every CompInfo column even
        /// when the filter matches no rows, which is what NewRow needs.
        /// </summary>
        public static DataRow Getfield()
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                try
                {
                    DataSet ds = new DataSet("pf");
                   
                    SqlCommand cmd1 = new
                     SqlCommand("SELECT * FROM CompInfo WHERE GUID = 0x00", (SqlConnection)GetConnection());
                    cmd1.CommandType = CommandType.Text;
                    SqlDataAdapter dataAdapter1 = new SqlDataAdapter();
                    dataAdapter1.SelectCommand = cmd1;
                    dataAdapter1.Fill(ds, "pf");
                  
                    // NewRow only creates the row; it is not added to the table, and its columns
                    // keep their default values until the caller sets them.
                    DataRow newrow = ds.Tables[0].NewRow();

                    return newrow;
                }

                catch (Exception)
                {
                    return null;
                }
            }
            return null;
        }

    }
}
