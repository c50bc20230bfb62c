/*
 * Stored-procedure data access for work hour systems, the links between systems and periods,
 * period result types, period result parameters, and periods. Each write takes the first row of a
 * named table in a caller's DataSet, binds its columns to procedure parameters, and runs the call
 * in a ReadCommitted transaction on a connection from GetConnection. The write then commits and
 * returns the row's GUID, or rolls back and rethrows. Single-record reads and deletes go to
 * DbTools by table name and GUID, and list reads fill a new DataSet through a SqlDataAdapter. Each
 * nested field-name class holds the DbConst column names that the writes use as row keys.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    /// <summary>
    /// Inherits GetConnection from BaseClass, and every write method here casts its result to
    /// SqlConnection, so that connection must be a SqlClient one.
    /// </summary>
    public class WorkingHourSysData:BaseClass
    
    {    
  
        public WorkingHourSysData()
        { }
        /// <summary>
        /// Column names of a work hour system row, read by UpdateInsertWorkHourSys; a caller
        /// building that row must use the same names.
        /// </summary>
        public class WorkHourSysFieldName
        {
            public WorkHourSysFieldName()
            { }
            public static string GUID = DbConst.Fields.FldGUID;
            public static string Number = DbConst.Fields.FldNumber;
            public static string Name = DbConst.Fields.FldName;
            public static string WorkType = DbConst.Fields.FldWorkType;
        }
        #region WorkingHourSys

       
        /// <summary>
        /// Needs ds to hold a table named DbConst.Tables.WorkHourSys with at least one row; only
        /// Rows[0] is sent, and further rows are ignored.
        /// </summary>
        public System.Guid UpdateInsertWorkHourSys(DataSet ds)
        {
            // An empty table makes the Rows[0] indexer throw before any connection or command work
            // is done.
            DataRow row = ds.Tables[DbConst.Tables.WorkHourSys].Rows[0];

            // BeginTransaction further down needs this connection to be open already; this method
            // never opens or closes it.
            SqlConnection cnn = (SqlConnection)GetConnection();
            SqlCommand command = new SqlCommand(DbConst.StoredProcedure.PrcWorkHourSys_UpdateInsert, cnn);

            command.CommandType = CommandType.StoredProcedure;
            // Row values are bound as they are, so a DBNull column reaches the procedure as SQL
            // NULL, and a value that cannot convert to the declared SqlDbType fails when the
            // command runs.
            command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = row[WorkHourSysFieldName.GUID];
            command.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = row[WorkHourSysFieldName.Number];
            command.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = row[WorkHourSysFieldName.Name];
            command.Parameters.Add(DbConst.Param.WorkType, SqlDbType.Int).Value = row[WorkHourSysFieldName.WorkType];
            


            // The transaction has to be attached to the command before ExecuteNonQuery, because
            // SqlClient rejects a command on a connection with a pending transaction unless the
            // two match.
            SqlTransaction InsertTransact=cnn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertWorkHourSys);
            command.Transaction = InsertTransact;
            try
            {
                command.ExecuteNonQuery();
                InsertTransact.Commit();
                // The returned GUID is the one the caller put in the row; nothing is read back
                // from the procedure, so a new record needs its GUID filled in before the call.
                return (System.Guid)row[DbConst.Fields.FldGUID];

            }
            catch (Exception ex)
            {
                // Rollback uses the same transaction name passed to BeginTransaction, so the work
                // of this call is undone before the exception goes on to the caller.
                InsertTransact.Rollback(DbConst.Trans.UpdateInsertWorkHourSys);
                throw ex;
            }
        }

        /// <summary>
        /// Returns true once DbTools.DeleteRec returns; a failure never yields false, it reaches
        /// the caller as the exception DeleteRec threw.
        /// </summary>
        public bool DeleteWorkHourSysCard(System.Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.WorkHourSys, g);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Reads one record by GUID through DbTools.GetRec, which works from the table name alone;
        /// DbTools decides what happens when no row matches.
        /// </summary>
        public DataSet GetWorkHourSysCard(System.Guid g)

        {
            return DbTools.GetRec(DbConst.Tables.WorkHourSys, g);
        }

       
        /// <summary>
        /// Lists the period link rows of one work hour system by running the period-list procedure
        /// with its GUID.
        /// </summary>
        public DataTable GetWorkHourSysPeriodsList(System.Guid g)
        {
            SqlDataAdapter adp = new SqlDataAdapter();
            adp.SelectCommand = new SqlCommand(DbConst.StoredProcedure.PrcWorkHourSys_GetPeriodsList, (SqlConnection)GetConnection());
            adp.SelectCommand.CommandType = CommandType.StoredProcedure;
            adp.SelectCommand.Parameters.Add(DbConst.Param.WorkHourSysGUID, SqlDbType.UniqueIdentifier).Value = g;
            DataSet ds = new DataSet();
            // The adapter opens and closes the connection for Fill only if it was closed
            // beforehand, and the filled table is given the WorkHourSysPeriod name.
            adp.Fill(ds, DbConst.Tables.WorkHourSysPeriod);
            // ds is new, so the only table in it is the one just filled, and Tables[0] is that
            // table.
            return ds.Tables[0];
        }


        /// <summary>
        /// Returns all work hour systems from the list procedure, with no parameters.
        /// </summary>
        public DataTable GetWorkHourSysList()
        {
            SqlDataAdapter adp = new SqlDataAdapter();
            adp.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcWorkHourSys_GetList, 
                (SqlConnection)GetConnection());
            adp.SelectCommand.CommandType = CommandType.StoredProcedure;
            DataSet ds = new DataSet();
            adp.Fill(ds, DbConst.Tables.WorkHourSys);
            // Looks the table up by the name given to Fill, which gives the same table Tables[0]
            // would, since the DataSet is new.
            return ds.Tables[DbConst.Tables.WorkHourSys];

        }
       
       
        /// <summary>
        /// Links a period to a work hour system by inserting a new link row; the link's GUID is
        /// made on the client and returned, so the caller gets the new key without a query.
        /// </summary>
        public Guid WorkHourSys_AddPeriod (System.Guid workSysGuid, System.Guid periodGuid)
        {
            SqlConnection cnn = (SqlConnection)GetConnection();
            SqlCommand command = new SqlCommand(DbConst.StoredProcedure.prcWorkHourSys_AddPeriod, cnn);
            command.CommandType = CommandType.StoredProcedure;
            Guid retGuid;
            // For example, a call with system S and period P sends a fresh GUID G with S and P,
            // and returns G once the commit succeeds.
            retGuid = Guid.NewGuid();
            command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = retGuid;
            command.Parameters.Add(DbConst.Param.WorkHourSysGUID, SqlDbType.UniqueIdentifier).Value = workSysGuid;
            command.Parameters.Add(DbConst.Param.PeriodGUID, SqlDbType.UniqueIdentifier).Value = periodGuid;
            // Same named ReadCommitted transaction pattern as the other writes, under the
            // AddPeriodToWorkSys name.
            SqlTransaction InsertTransact = cnn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.AddPeriodToWorkSys);
            command.Transaction = InsertTransact;
            bool ret = false;
            try
            {
                command.ExecuteNonQuery();
                InsertTransact.Commit();
                ret = true;
            }//try
            catch (Exception ex)
            {
                InsertTransact.Rollback(DbConst.Trans.AddPeriodToWorkSys);
                throw ex;
            }
            // An exception in the try block is rethrown, so control only reaches this point after
            // a successful commit.
            if (ret)
            {
           
                return retGuid;
            }
            else
            {
                return Guid.Empty;
            }
        }
       

        /// <summary>
        /// Removes one system-to-period link by its own GUID, not by the system or period GUID,
        /// running the delete procedure in a named transaction.
        /// </summary>
        public bool WorkHourSys_DeletePeriod(System.Guid Guid)
        {
            SqlConnection cnn = (SqlConnection)GetConnection();
            SqlCommand command = new SqlCommand(DbConst.StoredProcedure.prcWorkHourSys_DeletePeriod, cnn);
            command.CommandType = CommandType.StoredProcedure;

            command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = Guid;
            SqlTransaction InsertTransact = cnn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.DeletePeriodFromWorkSys);
            command.Transaction = InsertTransact;
            bool ret = false;
            try
            {
                command.ExecuteNonQuery();
                InsertTransact.Commit();
                ret = true;
            }//try
            catch (Exception ex)
            {
                InsertTransact.Rollback(DbConst.Trans.DeletePeriodFromWorkSys);
                throw ex;
            }

            // Returns true after the commit; a failure is rolled back and rethrown instead of
            // returning false.
            return ret;
        }

        #endregion
        #region WorkHourSysPeriod
        /// <summary>
        /// Column names of a system-to-period link row, as read by UpdateInsertWorkHourSysPeriod.
        /// </summary>
        public class WorkHourSysPeriodFieldName
        {
            public WorkHourSysPeriodFieldName()
            { }
            public static string GUID = DbConst.Fields.FldGUID;

            public static string WorkHourSysGUID = DbConst.Fields.FldWorkHourSysGUID;

            public static string PeriodGUID = DbConst.Fields.FldPeriodGUID;
        }

        /// <summary>
        /// Writes Rows[0] of the WorkHourSysPeriod table; unlike WorkHourSys_AddPeriod, the caller
        /// supplies the link GUID in the row.
        /// </summary>
        public System.Guid UpdateInsertWorkHourSysPeriod(DataSet ds)
        {
            // The table must exist in ds under this exact name; a missing table makes the lookup
            // null and the Rows access throws.
            DataRow row = ds.Tables[DbConst.Tables.WorkHourSysPeriod].Rows[0];

            SqlConnection cnn = (SqlConnection)GetConnection();
            SqlCommand command = new SqlCommand(DbConst.StoredProcedure.PrcWorkHourSysPeriod_UpdateInsert, cnn);

            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = row[WorkHourSysPeriodFieldName.GUID];
            command.Parameters.Add(DbConst.Param.WorkHourSysGUID, SqlDbType.UniqueIdentifier).Value = row[WorkHourSysPeriodFieldName.WorkHourSysGUID];
            command.Parameters.Add(DbConst.Param.PeriodGUID, SqlDbType.UniqueIdentifier).Value = row[WorkHourSysPeriodFieldName.PeriodGUID];
           

            SqlTransaction InsertTransact = cnn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertWorkHourSysPeriod);
            command.Transaction = InsertTransact;
            try
            {
                command.ExecuteNonQuery();
                InsertTransact.Commit();
                // Returns the GUID from the caller's row, read after the commit.
                return (System.Guid)row[DbConst.Fields.FldGUID];

            }
            catch (Exception ex)
            {
                InsertTransact.Rollback(DbConst.Trans.UpdateInsertWorkHourSysPeriod);
                throw ex;
            }
        }

        /// <summary>
        /// Deletes a link record through DbTools.DeleteRec; it works the same way as
        /// WorkHourSys_DeletePeriod, but without a procedure or an explicit transaction here.
        /// </summary>
        public bool DeleteWorkHourSysPeriod(System.Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.WorkHourSysPeriod, g);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Returns the DataSet built by DbTools.GetRec for one link record.
        /// </summary>
        public DataSet GetWorkHourSysPeriod(System.Guid g)

        {
            return DbTools.GetRec(DbConst.Tables.WorkHourSysPeriod, g);
        }
        #endregion
        #region PeriodResultType

        /// <summary>
        /// Column names of a period result type row, as read by UpdateInsertPeriodResultType.
        /// </summary>
        public class PeriodResultTypeFieldName
        {
            public PeriodResultTypeFieldName()
            { }
            public static string GUID = DbConst.Fields.FldGUID;

            public static string Number = DbConst.Fields.FldNumber;

            public static string Name = DbConst.Fields.FldName;
        }


        /// <summary>
        /// Binds GUID, Number and Name from Rows[0] of the PeriodResultType table, and commits or
        /// rolls back like the other writes.
        /// </summary>
        public System.Guid UpdateInsertPeriodResultType(DataSet ds)
        {
            DataRow row = ds.Tables[DbConst.Tables.PeriodResultType].Rows[0];

            SqlConnection cnn = (SqlConnection)GetConnection();
            SqlCommand command = new SqlCommand(DbConst.StoredProcedure.PrcPeriodResultType_UpdateInsert, cnn);

            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = row[PeriodResultTypeFieldName.GUID];
            command.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = row[PeriodResultTypeFieldName.Number];
            command.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = row[PeriodResultTypeFieldName.Name];



            SqlTransaction InsertTransact = cnn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertPeriodResultType);
            command.Transaction = InsertTransact;
            try
            {
                command.ExecuteNonQuery();
                InsertTransact.Commit();
                // As in the other writes, the result is the caller's GUID, not a value produced by
                // the database.
                return (System.Guid)row[DbConst.Fields.FldGUID];

            }
            catch (Exception ex)
            {
                InsertTransact.Rollback(DbConst.Trans.UpdateInsertPeriodResultType);
                throw ex;
            }
        }

        /// <summary>
        /// Returns true or rethrows the exception from DbTools.DeleteRec.
        /// </summary>
        public bool DeletePeriodResultType(System.Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.PeriodResultType, g);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Reads one period result type by GUID through DbTools.GetRec.
        /// </summary>
        public DataSet GetPeriodResultType(System.Guid g)

        {
            return DbTools.GetRec(DbConst.Tables.PeriodResultType, g);
        }
        #endregion

        #region PeriodResultParam
        /// <summary>
        /// Column names of a period result parameter row; the GUID columns tie the parameter to a
        /// period, a result type and a work parameter.
        /// </summary>
        public class PeriodResultParamFieldName
        {
            public PeriodResultParamFieldName()
            { }
            public static string GUID = DbConst.Fields.FldGUID;

            public static string PeriodGUID = DbConst.Fields.FldPeriodGUID;

            public static string PeriodResultTypeGUID = DbConst.Fields.FldPeriodResultTypeGUID;

            public static string WorkParamGUID = DbConst.Fields.FldWorkParamGUID;

            public static string Type = DbConst.Fields.FldType;

            public static string IsActive = DbConst.Fields.FldIsActive;
        }


        /// <summary>
        /// Sends the six columns of Rows[0] from the PeriodResultParam table in one transaction.
        /// </summary>
        public System.Guid UpdateInsertPeriodResultParam(DataSet ds)
        {
            DataRow row = ds.Tables[DbConst.Tables.PeriodResultParam].Rows[0];

            SqlConnection cnn = (SqlConnection)GetConnection();
            SqlCommand command = new SqlCommand(DbConst.StoredProcedure.PrcPeriodResultParam_UpdateInsert, cnn);

            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = row[PeriodResultParamFieldName.GUID];
            command.Parameters.Add(DbConst.Param.PeriodGUID, SqlDbType.UniqueIdentifier).Value = row[PeriodResultParamFieldName.PeriodGUID];
            command.Parameters.Add(DbConst.Param.PeriodResultTypeGUID, SqlDbType.UniqueIdentifier).Value = row[PeriodResultParamFieldName.PeriodResultTypeGUID];
            command.Parameters.Add(DbConst.Param.WorkParamGUID, SqlDbType.UniqueIdentifier).Value = row[PeriodResultParamFieldName.WorkParamGUID];
            command.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = row[PeriodResultParamFieldName.Type];
            // IsActive is bound as Int, so the row column must hold a number or DBNull; a value
            // that cannot convert fails when the command runs.
            command.Parameters.Add(DbConst.Param.IsActive, SqlDbType.Int).Value = row[PeriodResultParamFieldName.IsActive];



            SqlTransaction InsertTransact = cnn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertPeriodResultParam);
            command.Transaction = InsertTransact;
            try
            {
                command.ExecuteNonQuery();
                InsertTransact.Commit();
                return (System.Guid)row[DbConst.Fields.FldGUID];

            }
            catch (Exception ex)
            {
                InsertTransact.Rollback(DbConst.Trans.UpdateInsertPeriodResultParam);
                throw ex;
            }
        }

        public bool DeletePeriodResultParam(System.Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.PeriodResultParam, g);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Reads one period result parameter by GUID through DbTools.GetRec.
        /// </summary>
        public DataSet GetPeriodResultParam(System.Guid g)

        {
            return DbTools.GetRec(DbConst.Tables.PeriodResultParam, g);
        }
        #endregion

       
        #region Period
        /// <summary>
        /// Derives from BaseClass itself instead of using the outer class, so a Period instance
        /// uses its own GetConnection for its writes and list.
        /// </summary>
        public class Period : BaseClass
        {
            public Period()
            { }
            /// <summary>
            /// Column names of a period row; UpdateInsert reads every one of them, so a row missing
            /// any of these columns throws before the transaction begins.
            /// </summary>
            public class FieldNames
            {
                public FieldNames()
                { }
                public static string GUID = DbConst.Fields.FldGUID;
                public static string Number = DbConst.Fields.FldNumber;
                public static string Name = DbConst.Fields.FldName;
                public static string Notes = DbConst.Fields.FldNotes;
                public static string PeriodType = DbConst.Fields.FldPeriodType;
                public static string HourType = DbConst.Fields.FldHourType;
                public static string FreeHour = DbConst.Fields.FldFreeHour;
                public static string FromDay = DbConst.Fields.FldFromDay;
                public static string ToDay = DbConst.Fields.FldToDay;
                public static string DayType = DbConst.Fields.FldDayType;
                public static string DayOfMonth = DbConst.Fields.FldDayOfMonth;
                public static string SpecificDay = DbConst.Fields.FldSpecificDay;
                public static string FromHour = DbConst.Fields.FldFromHour;
                public static string ToHour = DbConst.Fields.FldToHour;
                public static string IsNextDay = DbConst.Fields.FldIsNextDay;
                public static string BreakHour = DbConst.Fields.FldBreakHour;
                public static string DetachedOverTimeHour = DbConst.Fields.FldDetachedOverTimeHour;
                public static string IgnoreBeforeIn = DbConst.Fields.FldIgnoreBeforeIn;
                public static string IgnoreAfterIn = DbConst.Fields.FldIgnoreAfterIn;
                public static string IgnoreBeforeOut = DbConst.Fields.FldIgnoreBeforeOut;
                public static string IgnoreAfterOut = DbConst.Fields.FldIgnoreAfterOut;
                public static string NonExistentType = DbConst.Fields.FldNonExistentType;

            }

            /// <summary>
            /// Named integer codes for callers; UpdateInsert passes the row's int columns on as
            /// they are, without checking them against these values.
            /// </summary>
            public class Type
            {
                public Type()
                { }
                public static int Daily = 1;
                public static int Weekly = 2;
                public static int Monthly = 3;
            }

            /// <summary>
            /// Named integer codes for callers, not referenced by the methods of this class.
            /// </summary>
            public class HourType
            {
                public HourType()
                { }
                public static int Free = 1;
                public static int Specific = 2;
            }

            /// <summary>
            /// Holds a single named code, 2, and no other day type values are defined here.
            /// </summary>
            public class DayType
            {
                public DayType()
                { }
                public static int Specified = 2;
            }
            /// <summary>
            /// Writes one period from Rows[0] of the Period table; all parameters are bound before
            /// the transaction starts, so a bad column name fails with nothing to roll back.
            /// </summary>
            public System.Guid UpdateInsert(DataSet ds)
            {

                DataRow row = ds.Tables[DbConst.Tables.Period].Rows[0];

                SqlConnection cnn = (SqlConnection)GetConnection();
                SqlCommand command = new SqlCommand(DbConst.StoredProcedure.PrcPeriod_UpdateInsert, cnn);

                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = row[FieldNames.GUID];
                command.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = row[FieldNames.Number];
                command.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = row[FieldNames.Name];
                command.Parameters.Add(DbConst.Param.Notes, SqlDbType.VarChar).Value = row[FieldNames.Notes];
                command.Parameters.Add(DbConst.Param.PeriodType, SqlDbType.Int).Value = row[FieldNames.PeriodType];
                command.Parameters.Add(DbConst.Param.HourType, SqlDbType.Int).Value = row[FieldNames.HourType];
                // FreeHour, BreakHour and the four Ignore columns are bound as Float, so
                // fractional values such as 1.5 pass through unchanged.
                command.Parameters.Add(DbConst.Param.FreeHour, SqlDbType.Float).Value = row[FieldNames.FreeHour];
                command.Parameters.Add(DbConst.Param.FromDay, SqlDbType.Int).Value = row[FieldNames.FromDay];
                command.Parameters.Add(DbConst.Param.ToDay, SqlDbType.Int).Value = row[FieldNames.ToDay];
                command.Parameters.Add(DbConst.Param.DayType, SqlDbType.Int).Value = row[FieldNames.DayType];
                command.Parameters.Add(DbConst.Param.DayOfMonth, SqlDbType.Int).Value = row[FieldNames.DayOfMonth];
                command.Parameters.Add(DbConst.Param.SpecificDay, SqlDbType.Int).Value = row[FieldNames.SpecificDay];
                // FromHour and ToHour are full DateTime values, and the row must hold DateTime or
                // DBNull in these columns.
                command.Parameters.Add(DbConst.Param.FromHour, SqlDbType.DateTime).Value = row[FieldNames.FromHour];
                command.Parameters.Add(DbConst.Param.ToHour, SqlDbType.DateTime).Value = row[FieldNames.ToHour];
                command.Parameters.Add(DbConst.Param.IsNextDay, SqlDbType.Int).Value = row[FieldNames.IsNextDay];
                command.Parameters.Add(DbConst.Param.BreakHour, SqlDbType.Float).Value = row[FieldNames.BreakHour];
                // DetachedOverTimeHour is bound as DateTime, unlike the other hour amounts, which
                // are Float, so its column must hold a DateTime value.
                command.Parameters.Add(DbConst.Param.DetachedOverTimeHour, SqlDbType.DateTime).Value = row[FieldNames.DetachedOverTimeHour];
                command.Parameters.Add(DbConst.Param.IgnoreBeforeIn, SqlDbType.Float).Value = row[FieldNames.IgnoreBeforeIn];
                command.Parameters.Add(DbConst.Param.IgnoreAfterIn, SqlDbType.Float).Value = row[FieldNames.IgnoreAfterIn];
                command.Parameters.Add(DbConst.Param.IgnoreBeforeOut, SqlDbType.Float).Value = row[FieldNames.IgnoreBeforeOut];
                command.Parameters.Add(DbConst.Param.IgnoreAfterOut, SqlDbType.Float).Value = row[FieldNames.IgnoreAfterOut];
                command.Parameters.Add(DbConst.Param.NonExistentType, SqlDbType.Int).Value = row[FieldNames.NonExistentType];


                SqlTransaction InsertTransact = cnn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertPeriod);
                command.Transaction = InsertTransact;
                try
                { 
                    command.ExecuteNonQuery();
                    InsertTransact.Commit();
                    // Returns the period's GUID from the caller's row after the commit.
                    return (System.Guid)row[DbConst.Fields.FldGUID];
                }
                catch (Exception ex)
                {
                    InsertTransact.Rollback(DbConst.Trans.UpdateInsertPeriod);
                    throw ex;
                }
            }

            /// <summary>
            /// Deletes one period through DbTools.DeleteRec, returning true or rethrowing.
            /// </summary>
            public bool DeleteCard(System.Guid g)
            {
                try
                {
                    DbTools.DeleteRec(DbConst.Tables.Period, g);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return true;
            }

            /// <summary>
            /// Reads one period by GUID through DbTools.GetRec.
            /// </summary>
            public DataSet GetCard(System.Guid g)
            {
                return DbTools.GetRec(DbConst.Tables.Period, g);
            }
            /// <summary>
            /// Lists all periods from the list procedure; any exception from building the command
            /// or filling is rethrown to the caller.
            /// </summary>
            public DataTable GetList()
            {
                SqlDataAdapter adp = new SqlDataAdapter();
                DataSet ds = new DataSet();
                try
                {
                  
                    adp.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcPeriod_GetList, (SqlConnection)GetConnection());
                    adp.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // Fill is called without a table name here, so the filled table gets the
                    // adapter's default name and not the Period table name.
                    adp.Fill(ds);
                }//try
                catch (Exception ex)
                {
                    throw ex;
                }
                // Because the table name is the default, callers must use this returned table
                // directly rather than look it up by DbConst.Tables.Period.
                return ds.Tables[0];
            }
        }
        #endregion
    }
}
