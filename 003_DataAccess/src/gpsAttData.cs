/*
 * Data access for GPS attendance. It reads and writes companies, the EmpComp link between an
 * employee and a company (with password and mobile serial checks), company locations in
 * CompLocations, and attendance records in AttGPS. Each method builds a parameterized SqlCommand
 * on the connection from GetConnection. It then either fills a DataSet or DataTable through
 * SqlDataAdapter or runs ExecuteNonQuery. Writes that return data reuse the same command for a
 * follow-up SELECT of the affected row. Exceptions are caught only to be thrown again, so callers
 * see every database error.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Windows.Forms;
using DataAccess;

namespace DataAccess
{
    //Clock
    public class gpsAttData : BaseClass
    {

        //-------------------------------------------------------------------
        /// <summary>
        /// return all rows of the emp comp master data
        /// </summary>
        public static DataSet CheckCompAndEmpID(Guid companyGUID, Guid employeeGUID, string empPassword)
        {
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
--declare @CompGUID 	uniqueidentifier
--declare @EmpGUID 	uniqueidentifier
--declare @Password 	varchar(250)

select * from Company where GUID = @CompGUID 
select * from EmpComp where CompGUID = @CompGUID AND EmpGUID = @EmpGUID AND Password = @Password

"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@CompGUID", companyGUID);
            Cmd.Parameters.AddWithValue("@EmpGUID", employeeGUID);
            // The password is matched by exact SQL equality, so case sensitivity follows the
            // column's collation.
            Cmd.Parameters.AddWithValue("@Password", empPassword);

            //-----------------------------------------------------------------------------
            try
            {
                // SqlDataAdapter.Fill opens the connection if it is closed and restores its state
                // afterward, so the reads here do not depend on the connection being open.
                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataSet myDataSet = new DataSet();
                // Tables[0] holds the company row and Tables[1] the EmpComp rows matching company,
                // employee and password. An empty first table means an unknown company, and an
                // empty second table means no employee with that password in it.
                Adapter.Fill(myDataSet);
                return myDataSet;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// return all rows of the emp comp master data
        /// </summary>
        public static DataSet CheckCompIDAndGetInfo(Guid companyGUID)
        {
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
--declare @CompGUID 	uniqueidentifier
--declare @EmpGUID 	uniqueidentifier
--declare @Password 	varchar(250)

select * from Company where GUID = @CompGUID 
select * from CompLocations where CompGUID = @CompGUID 

"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@CompGUID", companyGUID);

            //-----------------------------------------------------------------------------
            try
            {
                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataSet myDataSet = new DataSet();
                // Tables[0] is the company and Tables[1] its CompLocations rows. An unknown GUID
                // gives two empty tables rather than an error.
                Adapter.Fill(myDataSet);
                return myDataSet;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// SetDevSerialNumOfEmployee
        /// </summary>
        public static bool SetDevSerialNumOfEmployee(Guid employeeGUID, string devSerialNum)
        {
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
--declare @EmpGUID 	uniqueidentifier
--declare @DevSerialNum 	varchar(250)

UPDATE 
EmpComp SET MobileSerialNum = @DevSerialNum WHERE EmpGUID = @EmpGUID

"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@EmpGUID", employeeGUID);
            // A null devSerialNum leaves the parameter without a value, and SqlClient rejects the
            // command.
            Cmd.Parameters.AddWithValue("@DevSerialNum", devSerialNum);

            //-----------------------------------------------------------------------------
            try
            {
                // Updates every EmpComp row with this EmpGUID, whichever company it belongs to. No
                // matching row is not an error and still returns true.
                Cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }
                        
        //-------------------------------------------------------------------
        /// <summary>
        /// return all rows of the emp comp master data
        /// </summary>
        public static DataTable CheckEmpIDAndPassword(Guid employeeGUID, string empPassword)
        {
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
--declare @EmpGUID 	uniqueidentifier
--declare @Password 	varchar(250)

select TOP 1 * from EmpComp where EmpGUID = @EmpGUID AND Password = @Password

"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@EmpGUID", employeeGUID);
            Cmd.Parameters.AddWithValue("@Password", empPassword);

            //-----------------------------------------------------------------------------
            try
            {
                // Matches employee and password across all companies, while CheckCompAndEmpID also
                // requires the company GUID.
                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataSet myDataSet = new DataSet();
                Adapter.Fill(myDataSet);
                // An empty table, not null, means no match. TOP 1 has no ORDER BY, so when several
                // rows match, which one comes back is not fixed.
                return myDataSet.Tables[0];
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// return all rows of the emp comp master data
        /// </summary>
        public static DataTable CheckEmpIDAndDevSerialNum(Guid employeeGUID, string mobileSerialNum)
        {
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
--declare @EmpGUID 	uniqueidentifier
--declare @Password 	varchar(250)

select TOP 1 * from EmpComp where EmpGUID = @EmpGUID AND MobileSerialNum = @MobileSerialNum

"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@EmpGUID", employeeGUID);
            // The serial is compared by exact equality. A null mobileSerialNum leaves the
            // parameter unsupplied, and SqlClient rejects the command.
            Cmd.Parameters.AddWithValue("@MobileSerialNum", mobileSerialNum);

            //-----------------------------------------------------------------------------
            try
            {
                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataSet myDataSet = new DataSet();
                Adapter.Fill(myDataSet);
                // Contains the EmpComp row only when its stored MobileSerialNum equals the given
                // serial; otherwise the table is empty.
                return myDataSet.Tables[0];
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// return all rows of the CompLocations 
        /// </summary>
        public static DataTable GetAllLocationsForComp(Guid CompGUID)
        {
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
--declare @CompGUID 	uniqueidentifier

select * from CompLocations
where CompGUID = @CompGUID
"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@CompGUID", CompGUID);

            //-----------------------------------------------------------------------------
            try
            {
                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataSet myDataSet = new DataSet();
                Adapter.Fill(myDataSet);
                // Returns all locations of the company, in no set order, and an empty table when
                // it has none.
                return myDataSet.Tables[0];
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// SaveAttLog 
        /// </summary>
        public static DataTable SaveAttLog(Guid compGUID, Guid empGUID, 
            string CardNum, string mobileSerialNum, double latitude, double longitude, 
            DateTime attDateTime, int AttState, string Location,
            int OffSet)
        {

            // Generated here rather than in SQL so the same value can key the read-back query
            // after the insert.
            Guid GUID = Guid.NewGuid();
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
insert into AttGPS
select
    @GUID,
    @CompGUID,
    @EmpGUID,
    @CardNum,
    @MobileSerialNum,
    @Latitude,
    @Longitude,
    DATEADD(Hour, @OFFSET, GETUTCDATE()) ,
    @AttState,
    @Location
"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@GUID", GUID);
            // The insert lists no columns, so these values fill AttGPS's columns by position.
            // Number, which GetAttLogOfComp reads, gets no value here, so the table supplies it.
            Cmd.Parameters.AddWithValue("@CompGUID", compGUID);
            Cmd.Parameters.AddWithValue("@EmpGUID", empGUID);
            Cmd.Parameters.AddWithValue("@CardNum", CardNum);
            Cmd.Parameters.AddWithValue("@MobileSerialNum", mobileSerialNum);
            Cmd.Parameters.AddWithValue("@Latitude", latitude);
            Cmd.Parameters.AddWithValue("@Longitude", longitude);
            Cmd.Parameters.AddWithValue("@AttState", AttState);
            Cmd.Parameters.AddWithValue("@Location", Location);
            // The stored time is DATEADD(Hour, @OFFSET, GETUTCDATE()), the server's UTC clock
            // shifted by whole hours. At 10:00 UTC, an OffSet of 3 stores 13:00 and -5 stores
            // 05:00.
            Cmd.Parameters.AddWithValue("@OFFSET", OffSet);

            //-----------------------------------------------------------------------------
            try
            {
                // ExecuteNonQuery, unlike Fill, needs the connection already open.
                Cmd.ExecuteNonQuery();

                // Reuses the same command for the read-back: the parameters are cleared and only
                // @GUID is added back for the SELECT.
                Cmd.Parameters.Clear();
                Cmd.CommandText = @"SELECT * FROM AttGPS WHERE GUID = @GUID";
                Cmd.Parameters.AddWithValue("@GUID", GUID);

                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataTable DataTable = new DataTable();
                // Holds the stored row, including the server-computed time and the table-supplied
                // Number.
                Adapter.Fill(DataTable);

                return DataTable;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// DeleteCompLocation 
        /// </summary>
        /// <returns></returns>
        public static bool DeleteCompLocation(Guid compLocationGUID)
        {

            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
DELETE CompLocations where GUID = @CompLocationGUID 
"
            , (SqlConnection)GetConnection());

            Cmd.Parameters.AddWithValue("@CompLocationGUID", compLocationGUID);

            //-----------------------------------------------------------------------------
            try
            {
                // Deletes by the location's own GUID. A GUID that matches nothing still returns
                // true.
                Cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// SaveCompLocation 
        /// </summary>
        /// <returns></returns>
        public static bool SaveCompLocation(Guid GUID, Guid compGUID, string Code, string Name, double latitude, double longitude, double distance,
            int OffSet)
        {

            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
if EXISTS (SELECT GUID FROM CompLocations WHERE GUID = @GUID )
begin
	UPDATE CompLocations
	SET
		CompGUID = @CompGUID,
        Code = @Code,
        Name = @Name,
        Latitude = @Latitude,
        Longitude = @Longitude,
        Distance = @Distance,
        OFFSET = @OFFSET
    where
        GUID = @GUID
end
else
begin
    insert into CompLocations
    select
        @GUID,
        @CompGUID,
        @Code,
        @Name,
        @Latitude,
        @Longitude,
        @Distance,
        @OFFSET
end
"
            , (SqlConnection)GetConnection());

            // The SQL updates the row when this GUID exists and otherwise inserts it, so the
            // caller chooses the key. A fresh GUID creates a location, and an existing one
            // overwrites all its fields, including CompGUID.
            Cmd.Parameters.AddWithValue("@GUID", GUID);
            Cmd.Parameters.AddWithValue("@CompGUID", compGUID);
            Cmd.Parameters.AddWithValue("@Code", Code);
            Cmd.Parameters.AddWithValue("@Name", Name);
            Cmd.Parameters.AddWithValue("@Latitude", latitude);
            Cmd.Parameters.AddWithValue("@Longitude", longitude);
            Cmd.Parameters.AddWithValue("@Distance", distance);
            Cmd.Parameters.AddWithValue("@OFFSET", OffSet);

            //-----------------------------------------------------------------------------
            try
            {
                // The insert branch lists no columns, so the eight values must follow the
                // CompLocations column order.
                Cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }




        //-------------------------------------------------------------------
        /// <summary>
        /// return all rows of the AttLog for the compID after AfterNumber
        /// </summary>
        public static DataTable GetAttLogOfComp(Guid companyGUID, int AfterNumber)
        {
            //-----------------------------------------------------------------------------            
            SqlCommand Cmd = new SqlCommand(
@"
select Number, CardNum, AttDateTime,AttState, Location  from AttGPS 
where 
	compGUID = @CompGUID
	AND
	Number > @Number
ORDER BY
	Number
"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------            
            Cmd.Parameters.AddWithValue("@CompGUID", companyGUID);
            // Returns only rows with Number greater than AfterNumber, in ascending order. A caller
            // holding rows up to Number 120 passes 120 and gets only later rows; the last returned
            // Number becomes the next AfterNumber.
            Cmd.Parameters.AddWithValue("@Number", AfterNumber);

            //-----------------------------------------------------------------------------
            try
            {
                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataTable myDataTable = new DataTable();
                Adapter.Fill(myDataTable);
                return myDataTable;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }

        //-------------------------------------------------------------------
        /// <summary>
        /// return all rows of the emp comp master data
        /// </summary>
        public static DataRow GetEmpCompRow(Guid employeeGUID)
        {
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
select TOP 1 * from EmpComp where EmpGUID = @EmpGUID
"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@EmpGUID", employeeGUID);

            //-----------------------------------------------------------------------------
            try
            {
                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataSet myDataSet = new DataSet();
                Adapter.Fill(myDataSet);
                // An unknown employee gives an empty table, and Rows[0] then throws
                // IndexOutOfRangeException, which is rethrown. Unlike ActivateEmp, this method
                // never returns null.
                return myDataSet.Tables[0].Rows[0];
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// return Emp Row 
        /// </summary>
        public static DataRow ActivateEmp(Guid compGUID, Guid empGUID, 
            string Code, string CardNum, string Name, 
            string Password)
        {

            Guid GUID = Guid.NewGuid();
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
if EXISTS (SELECT EmpGUID FROM EmpComp WHERE EmpGUID = @EmpGUID )
begin
	UPDATE EmpComp
	SET
		CompGUID = @CompGUID,
        Code = @Code,
        CardNum = @CardNum,
        Name = @Name,
        Password = @Password
    where
        EmpGUID = @EmpGUID
end
else
begin
insert into EmpComp
select
    newid(),
    @CompGUID,
    @EmpGUID,
    @Code,
    @CardNum,
    @Name,
    '',
    @Password
END
"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@CompGUID", compGUID);
            // The SQL keys on EmpGUID. An existing row gets the new company, code, card number,
            // name and password, and its mobile serial is kept. Otherwise a row is inserted with
            // newid() as its own key and an empty string in the position before Password. An
            // employee activated for a second company therefore moves its row rather than gaining
            // another.
            Cmd.Parameters.AddWithValue("@EmpGUID", empGUID);
            Cmd.Parameters.AddWithValue("@Code", Code);
            Cmd.Parameters.AddWithValue("@CardNum", CardNum);
            Cmd.Parameters.AddWithValue("@Name", Name);
            Cmd.Parameters.AddWithValue("@Password", Password);

            //-----------------------------------------------------------------------------
            try
            {
                Cmd.ExecuteNonQuery();

                Cmd.Parameters.Clear();
                Cmd.CommandText = @"SELECT * FROM EmpComp WHERE EmpGUID = @EmpGUID";
                Cmd.Parameters.AddWithValue("@EmpGUID", empGUID);

                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataTable DataTable = new DataTable();
                Adapter.Fill(DataTable);

                // Returns null only if no row exists after the write. When several rows share the
                // EmpGUID, the first one read is returned.
                if (DataTable.Rows.Count > 0)
                    return DataTable.Rows[0];
                else
                    return null;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// return Emp Row 
        /// </summary>
        public static bool DeleteEmp(Guid empGUID)
        {
            //-----------------------------------------------------------------------------            
            SqlCommand Cmd = new SqlCommand(
@"
DELETE EmpComp
where
    EmpGUID = @EmpGUID
"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@EmpGUID", empGUID);

            //-----------------------------------------------------------------------------
            try
            {
                // Removes every EmpComp row for the employee across all companies, and returns
                // true even when none existed.
                Cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// return Emp Row 
        /// </summary>
        public static DataRow Emp_ChangePassword(Guid empGUID, string Password)
        {

            Guid GUID = Guid.NewGuid();
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
if EXISTS (SELECT EmpGUID FROM EmpComp WHERE EmpGUID = @EmpGUID )
begin
	UPDATE EmpComp
	SET
        Password = @Password
    where
        EmpGUID = @EmpGUID
end
"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@EmpGUID", empGUID);
            // The update runs only when the employee exists, so an unknown EmpGUID changes nothing
            // and the read-back below yields null.
            Cmd.Parameters.AddWithValue("@Password", Password);

            //-----------------------------------------------------------------------------
            try
            {
                Cmd.ExecuteNonQuery();

                Cmd.Parameters.Clear();
                Cmd.CommandText = @"SELECT * FROM EmpComp WHERE EmpGUID = @EmpGUID";
                Cmd.Parameters.AddWithValue("@EmpGUID", empGUID);

                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataTable DataTable = new DataTable();
                Adapter.Fill(DataTable);

                // Null means there is no EmpComp row for this employee, so no password was stored.
                if (DataTable.Rows.Count > 0)
                    return DataTable.Rows[0];
                else
                    return null;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }
        //-------------------------------------------------------------------
        /// <summary>
        /// return Emp Row 
        /// </summary>
        public static DataRow Emp_ChangeMobSerialnum(Guid empGUID, string MobSerialnum)
        {
            // A null value would leave the parameter unsupplied and SqlClient would reject the
            // command. Null therefore becomes an empty string, which clears the stored serial.
            if (MobSerialnum == null)
                MobSerialnum = "";
            Guid GUID = Guid.NewGuid();
            //-----------------------------------------------------------------------------
            SqlCommand Cmd = new SqlCommand(
@"
if EXISTS (SELECT EmpGUID FROM EmpComp WHERE EmpGUID = @EmpGUID )
begin
	UPDATE EmpComp
	SET
        MobileSerialnum = @MobSerialnum
    where
        EmpGUID = @EmpGUID
end
"
            , (SqlConnection)GetConnection());

            //-----------------------------------------------------------------------------
            Cmd.Parameters.AddWithValue("@EmpGUID", empGUID);
            // As in Emp_ChangePassword, the update runs only for an existing employee.
            Cmd.Parameters.AddWithValue("@MobSerialnum", MobSerialnum);

            //-----------------------------------------------------------------------------
            try
            {
                Cmd.ExecuteNonQuery();

                Cmd.Parameters.Clear();
                Cmd.CommandText = @"SELECT * FROM EmpComp WHERE EmpGUID = @EmpGUID";
                Cmd.Parameters.AddWithValue("@EmpGUID", empGUID);

                SqlDataAdapter Adapter = new SqlDataAdapter(Cmd);
                DataTable DataTable = new DataTable();
                Adapter.Fill(DataTable);

                // Null when the employee has no EmpComp row; otherwise the row carrying the new
                // serial.
                if (DataTable.Rows.Count > 0)
                    return DataTable.Rows[0];
                else
                    return null;
            }
            catch (Exception exp)
            {
                string Message = exp.Message;
                throw exp;
            }
        }

    }
}
