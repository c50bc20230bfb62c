/*
 * Static query helpers over the EmpTimeState request table and the step definitions behind it,
 * each running on the connection returned by GetConnection and returning plain values, rows or
 * tables. A request's progress is a state number. GetNextStateUser, GetFinalStep and
 * GetSMFinalStep read the steps defined for an object, so a caller can pick the next step, the
 * last step or the highest step other than a given one. EditTimeState writes the chosen state and
 * responsible user back. GetEmpDaysCount, GetEmpMinustesCount and CheckTimeStateCount measure an
 * employee's use of a time-state type in the current year, with whole-day rows told apart from
 * hourly ones by a startTime of 1900-01-01 midnight. The employee and user lookups translate
 * between Employee and Users keys.
 */
namespace DataAccess
{
       
    public class SelfSevices_TimeStateActions : BaseClass
    {
        #region GetDataInfoFunctions

        /// <summary>
        /// Returns the EmpTimeState rows the user must act on: rows where the user is
        /// CurrentResponsable, plus rows with State -1 whose Rep_emp is the user. A null UserGuid
        /// is sent as an empty string, so the parameter always carries a value when the command
        /// runs.
        /// </summary>
        public static System.Data.DataTable UserResponsability(string UserGuid)
        {
            try
            {
                System.Data.DataSet tempDataSet = new System.Data.DataSet("Employee");
                System.Data.SqlClient.SqlCommand myCommand;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myCommand = new System.Data.SqlClient.SqlCommand("select *  from EmpTimeState where CurrentResponsable = @UserGuid or (Rep_emp = @UserGuid and State=-1)", (System.Data.SqlClient.SqlConnection)GetConnection()); 
                myCommand.Parameters.AddWithValue("@UserGuid", UserGuid ?? "");
                myCommand.CommandType = System.Data.CommandType.Text;
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "Employee");
                return tempDataSet.Tables[0];
            }
            catch (System.Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// Finds the step after state for the given object. The VM_TimeStateSteps rows with a
        /// higher state_Number are sorted ascending and the first is returned. When state is
        /// already at or past the last step, the result is null. For example, with steps 1, 2 and 4
        /// and state 2, the row for step 4 is returned.
        /// </summary>
        public static System.Data.DataRow GetNextStateUser( System.Guid ObjectGuid, int state)
        {
            try
            {
                System.Data.DataSet tempDataSet = new System.Data.DataSet("users");
                System.Data.SqlClient.SqlCommand myCommand;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myCommand = new System.Data.SqlClient.SqlCommand("SELECT * FROM [VM_TimeStateSteps]where object_Guid='" + ObjectGuid.ToString() + "' and state_Number > "+ state.ToString() + "order by state_Number", (System.Data.SqlClient.SqlConnection)GetConnection()); 
                myCommand.CommandType = System.Data.CommandType.Text;
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "users");
                if (tempDataSet.Tables[0].Rows.Count > 0)
                {
                    return tempDataSet.Tables[0].Rows[0];
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception e)
            {
                throw (e);
            }
        }
        /// <summary>
        /// Computes the next request number as the highest EmpTimeState.number plus one. ISNULL
        /// turns the maximum of an empty table into 0, so the first number handed out is 1. The
        /// cast to int requires the number column to be an int.
        /// </summary>
        public static int GetMaxTimeStateNum()
        {
            try
            {
                System.Data.DataSet tempDataSet = new System.Data.DataSet("EmpTimeState");
                System.Data.SqlClient.SqlCommand myCommand;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myCommand = new System.Data.SqlClient.SqlCommand("select ISNULL(max(number),0)+1 from EmpTimeState", (System.Data.SqlClient.SqlConnection)GetConnection()); 
                myCommand.CommandType = System.Data.CommandType.Text;
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "EmpTimeState");
                if (tempDataSet.Tables[0].Rows.Count > 0)
                {
                    return (int)(tempDataSet.Tables[0].Rows[0][0]);
                }
                else
                {
                    return 0;
                }

            }
            catch (System.Exception e)
            {
                throw (e);
            }
        }
        /// <summary>
        /// Returns the employee's DepartmentGUID, or Guid.Empty when that column is NULL. The
        /// employee must exist: with no matching row, Rows[0] throws and the exception reaches the
        /// caller.
        /// </summary>
        public static System.Guid GetEmpDept(System.Guid EmpGuid)
        {
            try
            {
                System.Data.DataSet tempDataSet = new System.Data.DataSet("Emp");
                System.Data.SqlClient.SqlCommand myCommand;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myCommand = new System.Data.SqlClient.SqlCommand("SELECT [DepartmentGUID] from [Employee] where Guid='" + EmpGuid.ToString()+ "'", (System.Data.SqlClient.SqlConnection)GetConnection()); 
                myCommand.CommandType = System.Data.CommandType.Text;
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "Emp");
                if (tempDataSet.Tables[0].Rows[0][0] != System.DBNull.Value)
                {
                    return new System.Guid(tempDataSet.Tables[0].Rows[0][0].ToString());
                }
                else
                {
                    return System.Guid.Empty;
                }

            }
            catch (System.Exception e)
            {
                throw (e);
            }
        }
        /// <summary>
        /// Returns the Users.GUID linked to the employee. Unlike GetEmpDept, this method checks the
        /// row count, so an employee with no user, or a NULL GUID, yields Guid.Empty rather than an
        /// exception. If several users are linked, only the first row returned is used.
        /// </summary>
        public static System.Guid GetEmpUser(System.Guid EmpGuid)
        {
            try
            {
                System.Data.DataSet tempDataSet = new System.Data.DataSet("User");
                System.Data.SqlClient.SqlCommand myCommand;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myCommand = new System.Data.SqlClient.SqlCommand("SELECT [GUID] from [Users] where EmpGuid='" + EmpGuid.ToString() + "'", (System.Data.SqlClient.SqlConnection)GetConnection()); 
                myCommand.CommandType = System.Data.CommandType.Text;
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "User");

                if (tempDataSet.Tables[0].Rows.Count > 0 && tempDataSet.Tables[0].Rows[0][0] != System.DBNull.Value)
                {
                    return new System.Guid(tempDataSet.Tables[0].Rows[0][0].ToString());
                }
                else
                {
                    return System.Guid.Empty;
                }
            }
            catch (System.Exception e)
            {
                throw (e);
            }


        }
        /// <summary>
        /// Maps from a user to its employee. The argument named EmpGuid is matched against
        /// Users.Guid, and that user's EmpGuid column is returned, or Guid.Empty when it is NULL.
        /// An unknown user throws from Rows[0].
        /// </summary>
        public static System.Guid GetEmpOfUser(System.Guid EmpGuid)
        {
            try
            {
                System.Data.DataSet tempDataSet = new System.Data.DataSet("emp");
                System.Data.SqlClient.SqlCommand myCommand;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myCommand = new System.Data.SqlClient.SqlCommand("SELECT [EmpGuid] from [Users] where Guid='" + EmpGuid.ToString() + "'", (System.Data.SqlClient.SqlConnection)GetConnection()); 
                myCommand.CommandType = System.Data.CommandType.Text;
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "User");

                if (tempDataSet.Tables[0].Rows[0][0] != System.DBNull.Value)
                {
                    return new System.Guid(tempDataSet.Tables[0].Rows[0][0].ToString());
                }
                else
                {
                    return System.Guid.Empty;
                }
            }
            catch (System.Exception e)
            {
                throw (e);
            }


        }

        /// <summary>
        /// Returns the employee's Name. A NULL name arrives as DBNull, which is not null, so the
        /// first branch runs and DBNull.ToString() yields an empty string, the same as the else
        /// branch. A missing employee throws from Rows[0].
        /// </summary>
        public static string GetEmpName(System.Guid EmpGuid)
        {
            try
            {
                System.Data.DataSet tempDataSet = new System.Data.DataSet("Emp");
                System.Data.SqlClient.SqlCommand myCommand;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myCommand = new System.Data.SqlClient.SqlCommand("SELECT [Name] from [Employee] where Guid='" + EmpGuid.ToString() + "'", (System.Data.SqlClient.SqlConnection)GetConnection()); 
                myCommand.CommandType = System.Data.CommandType.Text;
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "Emp");
                if (tempDataSet.Tables[0].Rows[0][0] != null)
                {
                    return tempDataSet.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    return "";
                }

            }
            catch (System.Exception e)
            {
                throw (e);
            }
        }


        #endregion

        #region DataBaseManpulation
        /// <summary>
        /// Sets a request's state and current responsible user inside one ReadCommitted transaction
        /// and reports success as a bool. The connection from GetConnection must already be open
        /// for BeginTransaction to work. A SqlException rolls back the named transaction and
        /// returns false; any other exception reaches the caller.
        /// </summary>
        public static bool EditTimeState(System.Guid TimeSateGuid, string State, System.Guid CurrentRes)
        {
            System.Data.SqlClient.SqlTransaction tran = null;
            try
            {
                System.Data.SqlClient.SqlConnection Conn = (System.Data.SqlClient.SqlConnection)GetConnection();

                System.Data.SqlClient.SqlCommand DelCmd = new System.Data.SqlClient.SqlCommand("UPDATE [EmpTimeState] SET [state] = @State,[CurrentResponsable] = '" + CurrentRes.ToString() + "' WHERE GUID = '" + TimeSateGuid.ToString() + "'", Conn);
                // State is the only parameterised value. Both GUIDs are inlined via
                // Guid.ToString(), whose hyphenated form SQL Server reads as a uniqueidentifier
                // literal.
                DelCmd.Parameters.AddWithValue("@State", State);

                // Start a local transaction
                tran = Conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, "UpdateTrance");
                // Enlist the command in the current transaction
                DelCmd.Transaction = tran;
                DelCmd.CommandType = System.Data.CommandType.Text;
                DelCmd.ExecuteNonQuery();
                tran.Commit();
                DelCmd.Dispose();
            }
            catch (System.Data.SqlClient.SqlException)
            {
                tran.Rollback("UpdateTrance");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Counts the whole days of one time-state type the employee has taken in the current
        /// calendar year. Each matching row adds DATEDIFF in days plus one, so both ends count: a
        /// row ending two days after it starts adds 2 + 1 = 3. Only rows whose startTime is the
        /// 1900-01-01 midnight marker are included. The year bounds are written as month-day-year
        /// literals, which the server must read in that order.
        /// </summary>
        public static int GetEmpDaysCount(System.Guid EmpGuid, System.Guid TimeStateGuid)
        {


            System.Data.DataSet tempDataSet;
            System.Data.SqlClient.SqlCommand myCommand;


            int result;
            try
            {
                tempDataSet = new System.Data.DataSet("Emp");
                myCommand = new System.Data.SqlClient.SqlCommand("select SUM( DATEDIFF(dd, StartDate, EndDate)+1)as Day_Diff  from EmpTimeState where StartDate>='1-1-" + System.DateTime.Now.Year.ToString() + "' and StartDate<='12-31-" + System.DateTime.Now.Year.ToString() + "' and TimeStateGUID='" + TimeStateGuid.ToString() + "' and empguid='" + EmpGuid.ToString() + "' and startTime='1900-01-01 00:00:00.000' group by EmpGUID", (System.Data.SqlClient.SqlConnection)GetConnection());
                myCommand.CommandType = System.Data.CommandType.Text;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "Emp");
                // With GROUP BY EmpGUID, no matching rows gives an empty table rather than a NULL
                // sum, so an empty table means 0 days. Any exception, including a failed cast, is
                // swallowed and also reported as 0.
                if (tempDataSet.Tables[0].Rows.Count > 0)
                {
                    result = (int)(tempDataSet.Tables[0].Rows[0][0]);

                }
                else
                {
                    result = 0;
                }
            }
            catch (System.Exception)
            {
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Counterpart of GetEmpDaysCount for hourly entries. It sums DATEDIFF in minutes between
        /// StartTime and EndTime over this year's rows whose startTime is not the whole-day marker;
        /// a row from 09:00 to 10:30 adds 90. A NULL sum, as when every matched EndTime is NULL,
        /// fails the int cast, and the catch turns it into 0.
        /// </summary>
        public static int GetEmpMinustesCount(System.Guid EmpGuid, System.Guid TimeStateGuid)
        {


            System.Data.DataSet tempDataSet;
            System.Data.SqlClient.SqlCommand myCommand;


            int result;
            try
            {
                tempDataSet = new System.Data.DataSet("Emp");
                myCommand = new System.Data.SqlClient.SqlCommand("select SUM(DATEDIFF(mi, StartTime, EndTime)) as Mi_Diff  from EmpTimeState where StartDate>='1-1-" + System.DateTime.Now.Year.ToString() + "' and StartDate<='12-31-" + System.DateTime.Now.Year.ToString() + "' and TimeStateGUID='" + TimeStateGuid.ToString() + "' and empguid='" + EmpGuid.ToString() + "' and startTime <>'1900-01-01 00:00:00.000' group by EmpGUID", (System.Data.SqlClient.SqlConnection)GetConnection()); 
                myCommand.CommandType = System.Data.CommandType.Text;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "Emp");
                if (tempDataSet.Tables[0].Rows.Count > 0)
                {
                    result = (int)(tempDataSet.Tables[0].Rows[0][0]);

                }
                else
                {
                    result = 0;
                }
            }
            catch (System.Exception)
            {
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Asks the prc_TimeStateCalc stored procedure whether a requested period fits the
        /// employee's allowance for the time-state type. StartTIme and endTime default to the
        /// whole-day marker used by the other queries, so omitting them describes a whole-day
        /// request. Being strings, they are converted to dates when the DateTime parameters are
        /// sent.
        /// </summary>
        public static bool CheckTimeStateCount(System.Guid EmpGuid, System.Guid TimeStateGuid, System.DateTime StartDate, System.DateTime EndDate,
            System.DateTime CalcStartDate, System.DateTime CalcEndDate, string StartTIme = "1900-01-01 00:00:00.000", string endTime = "1900-01-01 00:00:00.000")
        {
            System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
            myDataAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(DbConst.StoredProcedure.prc_TimeStateCalc, (System.Data.SqlClient.SqlConnection)GetConnection());
            myDataAdapter.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
            myDataAdapter.SelectCommand.Parameters.Add("@EmpGuid", System.Data.SqlDbType.UniqueIdentifier).Value = EmpGuid;
            myDataAdapter.SelectCommand.Parameters.Add("@TimeStateGuid", System.Data.SqlDbType.UniqueIdentifier).Value = TimeStateGuid;
            myDataAdapter.SelectCommand.Parameters.Add("@StartDate", System.Data.SqlDbType.DateTime).Value = StartDate;
            myDataAdapter.SelectCommand.Parameters.Add("@EndDate", System.Data.SqlDbType.DateTime).Value = EndDate;
            myDataAdapter.SelectCommand.Parameters.Add("@StartTIme", System.Data.SqlDbType.DateTime).Value = StartTIme;
            myDataAdapter.SelectCommand.Parameters.Add("@endTime", System.Data.SqlDbType.DateTime).Value = endTime;
            myDataAdapter.SelectCommand.Parameters.Add("@CalcStartDate", System.Data.SqlDbType.DateTime).Value = CalcStartDate;
            myDataAdapter.SelectCommand.Parameters.Add("@CalcEndDate", System.Data.SqlDbType.DateTime).Value = CalcEndDate;
            System.Data.DataTable tempDataTable = new System.Data.DataTable("EmpTimeState_calc");
            try
            {
                myDataAdapter.Fill(tempDataTable);
                // Only a row whose first column is non-NULL is compared. DaysCalc of 12 against
                // MaxDays of 10 returns false, while 10 or less against 10 returns true. No row at
                // all, or a NULL first column that falls through to the last return, counts as
                // allowed.
                if (tempDataTable.Rows.Count > 0)
                {
                    if (tempDataTable.Rows[0][0] != System.DBNull.Value)
                    {
                        if (System.Convert.ToInt32(tempDataTable.Rows[0]["DaysCalc"]) <= System.Convert.ToInt32(tempDataTable.Rows[0]["MaxDays"]))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (System.Exception e)
            {
                throw (e);
            }
            return true;
        }
        
        /// <summary>
        /// Returns the highest State_Number defined for the object in TimeState_Steps, which is its
        /// last step. MAX always yields one row, so Rows[0] exists. An object with no steps gives
        /// NULL there, and the method returns 0.
        /// </summary>
        public static int GetFinalStep(System.Guid ObjectGuid)
        {
            try
            {
                System.Data.DataSet tempDataSet = new System.Data.DataSet("MaxNum");
                System.Data.SqlClient.SqlCommand myCommand;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myCommand = new System.Data.SqlClient.SqlCommand("SELECT max([State_Number])FROM [TimeState_Steps] where object_guid='" + ObjectGuid.ToString() + "'", (System.Data.SqlClient.SqlConnection)GetConnection()); 
                myCommand.CommandType = System.Data.CommandType.Text;
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "MaxNum");
                if (tempDataSet.Tables[0].Rows[0][0] != System.DBNull.Value)
                {
                    return System.Convert.ToInt32((tempDataSet.Tables[0].Rows[0][0]));
                }
                else
                {
                    return 0;
                }
            }
            catch (System.Exception ex)
            {
                throw (ex);
            }
        }
        /// <summary>
        /// Returns the highest step number other than FinalStep. When FinalStep is the value from
        /// GetFinalStep, this is the step before the last: steps 1, 2 and 3 with FinalStep 3 give
        /// 2. If no other step exists, the maximum is NULL and 0 is returned.
        /// </summary>
        public static int GetSMFinalStep(System.Guid ObjectGuid, int FinalStep)
        {
            try
            {
                System.Data.DataSet tempDataSet = new System.Data.DataSet("MaxNum");
                System.Data.SqlClient.SqlCommand myCommand;
                System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                myCommand = new System.Data.SqlClient.SqlCommand("SELECT max([State_Number])FROM [TimeState_Steps] where object_guid='" + ObjectGuid.ToString() + "' and State_Number <> " + FinalStep.ToString(), (System.Data.SqlClient.SqlConnection)GetConnection()); 
                myCommand.CommandType = System.Data.CommandType.Text;
                myDataAdapter.SelectCommand = myCommand;
                myDataAdapter.Fill(tempDataSet, "MaxNum");
                if (tempDataSet.Tables[0].Rows[0][0] != System.DBNull.Value)
                {
                    return System.Convert.ToInt32((tempDataSet.Tables[0].Rows[0][0]));
                }
                else
                {
                    return 0;
                }
            }
            catch (System.Exception ex)
            {
                throw (ex);
            }
        }



        #endregion
    }
}
