/*
 * Staff and RowInfo make up a data-access layer that writes single employee-related rows through
 * ad-hoc SqlCommands. Each Staff method opens a command on the connection returned by
 * BaseClass.GetConnection, binds parameters, runs one batch with ExecuteNonQuery and disposes the
 * command. Several batches are upserts: they first check for a matching row and then either insert
 * or update it. RowInfo carries the row id, the linked id, the date and the value that the insert
 * methods read. SQL errors are thrown again to the caller, so a true return only means the batch
 * ran.
 */
using System;
using System.Data.SqlClient;





// ================================================================== Class Staff
 namespace DataAccess
 {
  public class Staff : BaseClass
  {
   
    /// <summary>
    /// Column names cannot be SQL parameters, so they are concatenated into the text.
    /// Bracket-quoting and doubling any ']' keeps the name a single identifier, e.g. "a]b" becomes
    /// "[a]]b]" and null becomes "[]".
    /// </summary>
    private static string QuoteField(string field)
    {
        return "[" + (field ?? "").Replace("]", "]]") + "]";
    }
        
    /// <summary>
    /// Sets one Employee column, named by Field, for the row whose Guid matches. An unknown column
    /// fails with a SqlException. A GUID with no matching row updates nothing and still returns
    /// true.
    /// </summary>
    public static bool UpdateEmployeeCard(Guid empGUID, string Field, object newValue)
    {
        bool ret = true;
        SqlCommand Cmd = new SqlCommand();
        Cmd.Connection = (SqlConnection)DataAccess.BaseClass.GetConnection();

        Cmd.CommandText = "UPDATE Employee SET " + QuoteField(Field) + " = @newValue WHERE Guid = @GUID";
        Cmd.Parameters.Add(new SqlParameter("@GUID", empGUID));
        Cmd.Parameters.Add(new SqlParameter("@newValue", newValue));

        try
        {
            Cmd.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            throw ex;
        }
        finally
        {
            // Only the command is disposed here; the connection obtained from BaseClass is left as
            // it is.
            Cmd.Dispose();
        }
        return ret;
    }

    /// <summary>
    /// Upsert on EmpExt1, keyed by EmpGUID. An existing extension row gets the named column
    /// changed. Otherwise a new row is inserted with a fresh newid() as its own GUID and only that
    /// one column filled.
    /// </summary>
    public static bool UpdateEmpEx1Card(Guid empGUID, string Field, object newValue)
    {
        bool ret = true;
        SqlCommand Cmd = new SqlCommand();
        Cmd.Connection = (SqlConnection)DataAccess.BaseClass.GetConnection();

        Cmd.CommandText = "if exists (select guid from EmpExt1 where EmpGUID = @GUID) UPDATE EmpExt1 SET " +
            QuoteField(Field) + " = @newValue WHERE EmpGuid = @GUID else insert into EmpExt1(GUID, EmpGUID, " + QuoteField(Field) +
            " ) select newid(), @GUID, @newValue";
        Cmd.Parameters.Add(new SqlParameter("@GUID", empGUID));
        Cmd.Parameters.Add(new SqlParameter("@newValue", newValue));

        try
        {
            Cmd.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            throw ex;
        }
        finally
        {
            Cmd.Dispose();
        }
        return ret;
    }
    #region EmpAttendanceSys
    //insert , update date and Attendance System   
    public static bool InsertEmpAttendanceSys(Guid empGUID, RowInfo rInfo)
    {
        bool ret = true;
        SqlCommand Cmd = new SqlCommand();
        Cmd.Connection = (SqlConnection)DataAccess.BaseClass.GetConnection();

        // The INSERT lists no columns, so the four values must match the table's column order.
        Cmd.CommandText = @"
if (not exists 
(select top 1 * from EmpAttendanceSys where EmpGUID = @EmpGUID AND Date = @Date)
)
	INSERT INTO EmpAttendanceSys SELECT @GUID, @EmpGUID, @Date, @AttendanceSysGUID
else
	update EmpAttendanceSys set AttendanceSysGUID = @AttendanceSysGUID
	where EmpGUID = @EmpGUID AND Date = @Date
";
        Cmd.Parameters.Add(new SqlParameter("@GUID", rInfo.RowGUID));
        Cmd.Parameters.Add(new SqlParameter("@EmpGUID", empGUID));
        Cmd.Parameters.Add(new SqlParameter("@Date", rInfo.Date));
        Cmd.Parameters.Add(new SqlParameter("@AttendanceSysGUID", rInfo.m_GUID));

        try
        {
            Cmd.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            throw ex;
        }
        finally
        {
            Cmd.Dispose();
        }
        return ret;
    }
    /// <summary>
    /// Edits an existing row by its own GUID rather than by employee and date.
    /// </summary>
    public static bool UpdateEmpAttendanceSys_AttSysGUID(Guid rowGUID, Guid attSysGUID)
    {
        bool ret = true;
        SqlCommand Cmd = new SqlCommand();
        Cmd.Connection = (SqlConnection)DataAccess.BaseClass.GetConnection();

        Cmd.CommandText = @"
UPDATE EmpAttendanceSys SET AttendanceSysGUID = @AttendanceSysGUID WHERE GUID = @GUID
";
        Cmd.Parameters.Add(new SqlParameter("@GUID", rowGUID));
        Cmd.Parameters.Add(new SqlParameter("@AttendanceSysGUID", attSysGUID));

        try
        {
            Cmd.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            throw ex;
        }
        finally
        {
            Cmd.Dispose();
        }
        return ret;
    }
    /// <summary>
    /// Moves a row to another date by its GUID. Nothing here checks whether the employee already
    /// has a row on the new date.
    /// </summary>
    public static bool UpdateEmpAttendanceSys_AttSysDate(Guid rowGUID, DateTime date)
    {
        bool ret = true;
        SqlCommand Cmd = new SqlCommand();
        Cmd.Connection = (SqlConnection)DataAccess.BaseClass.GetConnection();

        Cmd.CommandText = "UPDATE EmpAttendanceSys SET Date = @Date WHERE GUID = @GUID";
        Cmd.Parameters.Add(new SqlParameter("@GUID", rowGUID));
        Cmd.Parameters.Add(new SqlParameter("@Date", date));

        try
        {
            Cmd.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            throw ex;
        }
        finally
        {
            Cmd.Dispose();
        }
        return ret;
    }

    #endregion EmpAttendanceSys

    #region EmpCustomParam
    //insert , update date and Custom Param
    public static bool InsertEmpCustomParam(Guid empGUID, RowInfo rInfo)
    {
        bool ret = true;
        SqlCommand Cmd = new SqlCommand();
        Cmd.Connection = (SqlConnection)DataAccess.BaseClass.GetConnection();

        // @OldGUID starts as a sentinel. A SELECT that matches no row leaves it unchanged, so the
        // sentinel means insert and any other value is the id of the row to update. New rows get
        // the fixed MonthGUID and empty Notes written here.
        Cmd.CommandText = @"
                DECLARE @OldGUID uniqueidentifier
                set @OldGUID = 0x00
                SELECT @OldGUID = GUID from EmpCustomParam where EmpGUID = @EmpGUID and ParamGUID = @ParamGUID and Date = @Date
                if @OldGUID = 0x00
	                INSERT INTO EmpCustomParam(GUID, EmpGUID, ParamGUID, Value, Date, MonthGUID, Notes) SELECT @GUID, @EmpGUID, @ParamGUID, @Value, @Date, 0x00, ''
                else
	                UPDATE EmpCustomParam SET Value = @Value WHERE GUID = @OldGUID            
            ";
        Cmd.Parameters.Add(new SqlParameter("@GUID", rInfo.RowGUID));
        Cmd.Parameters.Add(new SqlParameter("@EmpGUID", empGUID));
        Cmd.Parameters.Add(new SqlParameter("@ParamGUID", rInfo.m_GUID));
        Cmd.Parameters.Add(new SqlParameter("@Value", rInfo.Value));
        Cmd.Parameters.Add(new SqlParameter("@Date", rInfo.Date));

        try
        {
            Cmd.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            throw ex;
        }
        finally
        {
            Cmd.Dispose();
        }
        return ret;
    }
    /// <summary>
    /// Overwrites Value on the row with this GUID; a missing GUID changes nothing.
    /// </summary>
    public static bool UpdateEmpCustomParam_Value(Guid rowGUID, double value)
    {
        bool ret = true;
        SqlCommand Cmd = new SqlCommand();
        Cmd.Connection = (SqlConnection)DataAccess.BaseClass.GetConnection();

        Cmd.CommandText = "UPDATE EmpCustomParam SET Value = @Value WHERE GUID = @GUID";
        Cmd.Parameters.Add(new SqlParameter("@GUID", rowGUID));
        Cmd.Parameters.Add(new SqlParameter("@Value", value));

        try
        {
            Cmd.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            throw ex;
        }
        finally
        {
            Cmd.Dispose();
        }
        return ret;
    }
    public static bool UpdateEmpCustomParam_Date(Guid rowGUID, DateTime date)
    {
        bool ret = true;
        SqlCommand Cmd = new SqlCommand();
        Cmd.Connection = (SqlConnection)DataAccess.BaseClass.GetConnection();

        Cmd.CommandText = "UPDATE EmpCustomParam SET Date = @Date WHERE GUID = @GUID";
        Cmd.Parameters.Add(new SqlParameter("@GUID", rowGUID));
        Cmd.Parameters.Add(new SqlParameter("@Date", date));

        try
        {
            Cmd.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            throw ex;
        }
        finally
        {
            Cmd.Dispose();
        }
        return ret;
    }


    #endregion EmpCustomParam

    #region EmpWorkState
    //set first WorkState prosses
    public static bool SetEmpHiring_Date(Guid empGUID, DateTime date)
    {
        bool ret = true;
        SqlCommand Cmd = new SqlCommand();
        Cmd.Connection = (SqlConnection)DataAccess.BaseClass.GetConnection();
        // @@ROWCOUNT is read right after the SELECT, before any other statement, so it still
        // reflects whether the employee had any work-state row.
        string com = @"
DECLARE @GUID uniqueidentifier
DECLARE @WorkStateGUID uniqueidentifier
DECLARE @ProcessAttendance int
select top 1 @ProcessAttendance = ws.ProcessAttendance, @GUID = ews.GUID, @WorkStateGUID = ws.GUID 
from 
	EmpWorkState as ews 
	inner join WorkState as ws on ws.GUID = ews.WorkStateGUID  
	where EmpGUID = @EmpGUID order by date desc
	
	if (@@ROWCOUNT > 0 AND @ProcessAttendance = 1)
	update EmpWorkState set Date = @NewDate where GUID = @GUID
	else
	begin
	DECLARE @HiringWorkState uniqueidentifier
	select top 1 @HiringWorkState = GUID 
	from WorkState 
	where processattendance = 1 order by code
	insert into EmpWorkState select newid(), @EmpGUID, @HiringWorkState, @newDate, null, ''
	end
";
        Cmd.CommandText = com;
        Cmd.Parameters.Add(new SqlParameter("@EmpGUID", empGUID));
        Cmd.Parameters.Add(new SqlParameter("@NewDate", date));

        try
        {
            Cmd.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            throw ex;
        }
        finally
        {
            Cmd.Dispose();
        }
        return ret;
    }
    #endregion EmpWorkState

	}//end Class Staff
 }//end  Namespace DataAccess

namespace DataAccess
{
    /// <summary>
    /// Holds the values for one row. Unset fields stay at Guid.Empty, DateTime.MinValue, an empty
    /// string or 0, and each constructor fills only the fields it takes.
    /// </summary>
    public class RowInfo
    {
        public Guid RowGUID = Guid.Empty;
        public Guid m_GUID = Guid.Empty;
        public DateTime Date = System.DateTime.MinValue;
        public string m_Name = "";
        public double Value;

        public RowInfo()
        {
        }
        /// <summary>
        /// Sets the linked id and name but leaves RowGUID, Date and Value at their defaults.
        /// </summary>
        public RowInfo(Guid guid, string name)
        {
            this.m_GUID = guid;
            this.m_Name = name;
        }
        public RowInfo(DateTime date)
        {
            this.Date = date;
        }
        public RowInfo(double value)
        {
            this.Value = value;
        }
    }
}
