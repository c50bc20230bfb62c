/*
 * Reads and writes month, day, day-type and employee day-work records, plus employee custom
 * parameter values and card reader entries, for SQL Server or Oracle. Which branch runs is chosen
 * by the shared m_DataType field. Most reads call a stored procedure, fill a DataSet through
 * SqlDataAdapter and hand back its first table. Most writes open a transaction on the connection
 * from GetConnection, run one procedure, then commit, or roll back and rethrow. The Oracle paths
 * send each Guid as a RAW byte array and rebuild Guids from the bytes they read back, and many
 * SQL-only readers return null when m_DataType is not SQLServer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Windows.Forms;

namespace DataAccess
{
    /// <summary>
    /// The constructor does nothing. Several members are static and read the static m_DataType and
    /// GetConnection from BaseClass, so they work without an instance, and every instance and
    /// static call shares the same database type setting.
    /// </summary>
    public class WorkingHierarchyData : DataAccess.BaseClass
    {
        #region Constructor
        public WorkingHierarchyData()
        {
        }
        #endregion

        /// <summary>
        /// The numeric values are sent to procedures as an Int through a cast such as
        /// (int)sortType. ByCode is 0 and ByDepartment is 3, so renumbering a member changes the
        /// sort that the procedures receive.
        /// </summary>
        public enum SortType : int
        {
            ByCode = 0,
            ByName = 1,
            ByCardNum = 2,
            ByDepartment = 3,
        }

        /// <summary>
        /// Builds an empty table with eleven typed columns that GetTableMonth fills from Oracle
        /// rows. The column names here must match the indexers used there, because a misspelt name
        /// makes the DataRow indexer throw at run time.
        /// </summary>
        public static DataTable GetTableSchemaMonth()
        {
            System.Data.DataTable EmployeeTable  = new System.Data.DataTable(DbConst.Tables.Month);
            System.Data.DataColumn Column;

            // Type.GetType with a full framework type name gives a typed column, so the table
            // accepts a Guid value and not the raw bytes read from Oracle.
            Column = new System.Data.DataColumn("GUID", System.Type.GetType("System.Guid"));
		    EmployeeTable.Columns.Add(Column);

            Column = new System.Data.DataColumn("Number", System.Type.GetType("System.Int32"));
            EmployeeTable.Columns.Add(Column);

            Column = new System.Data.DataColumn("Name", System.Type.GetType("System.String"));
            EmployeeTable.Columns.Add(Column);

            Column = new System.Data.DataColumn("LatinName", System.Type.GetType("System.String"));
            EmployeeTable.Columns.Add(Column);

            // Year and Month are Int32 columns. The Oracle reader returns numbers that the DataRow
            // converts on assignment, so a value outside the Int32 range would fail at the row,
            // not at the read.
            Column = new System.Data.DataColumn("Year", System.Type.GetType("System.Int32"));
            EmployeeTable.Columns.Add(Column);

            Column = new System.Data.DataColumn("Month", System.Type.GetType("System.Int32"));
            EmployeeTable.Columns.Add(Column);

            Column = new System.Data.DataColumn("StartDate", System.Type.GetType("System.DateTime"));
            EmployeeTable.Columns.Add(Column);

            Column = new System.Data.DataColumn("EndDate", System.Type.GetType("System.DateTime"));
            EmployeeTable.Columns.Add(Column);

            Column = new System.Data.DataColumn("CalcDate", System.Type.GetType("System.DateTime"));
            EmployeeTable.Columns.Add(Column);

            // Locked is a Boolean column. Month_UpdateInsert sends this field to Oracle as a
            // Number and to SQL Server as a Bit.
            Column = new System.Data.DataColumn("Locked", System.Type.GetType("System.Boolean"));
            EmployeeTable.Columns.Add(Column);

            Column = new System.Data.DataColumn("Notes", System.Type.GetType("System.String"));
            EmployeeTable.Columns.Add(Column);
		
            return EmployeeTable;
        }

        /// <summary>
        /// Copies every row of an already executed Oracle reader into the month schema. The
        /// reader's column "Num" lands in "Number"; the other columns keep their names. The loop
        /// ends when Read returns false, so an empty cursor gives an empty table with the full
        /// schema.
        /// </summary>
        public static System.Data.DataTable GetTableMonth(OracleDataReader odr)
        {
            DataTable EmployeeTable = GetTableSchemaMonth();
            System.Data.DataRow EmployeeRow;
		
            // Each pass creates a row, fills it and appends it. With three rows in the cursor the
            // loop runs three times and the table ends with three rows.
            while (odr.Read())
            {		
                EmployeeRow = EmployeeTable.NewRow();

                // Oracle stores the key as RAW, so the reader yields a byte array. new
                // Guid(byte[]) needs exactly 16 bytes and throws otherwise, and a DBNull here
                // throws on the cast. These bytes mirror what Guid.ToByteArray wrote in the update
                // paths.
                EmployeeRow["GUID"] = new Guid((Byte[])odr["GUID"]);					
                // The source column is named "Num", not "Number", on the Oracle side. The same
                // renaming appears where the time-state rows are read later.
                EmployeeRow["Number"] = odr["Num"];
                EmployeeRow["Name"] = odr["Name"];
                EmployeeRow["LatinName"] = odr["LatinName"];
                EmployeeRow["Year"] = odr["Year"];
                EmployeeRow["Month"] = odr["Month"];
                EmployeeRow["StartDate"] = odr["StartDate"];
                EmployeeRow["EndDate"] = odr["EndDate"];
                EmployeeRow["CalcDate"] = odr["CalcDate"];
                EmployeeRow["Locked"] = odr["Locked"];
                EmployeeRow["Notes"] = odr["Notes"];
                         		
                EmployeeTable.Rows.Add(EmployeeRow);                						
            }
            return EmployeeTable;		
        }

        #region Day Const
			
        /// <summary>
        /// Maps the day record's logical field names to the column names in DbConst.Fields.
        /// Day_UpdateInsert reads DataRow columns through these. The fields are static and
        /// assignable, so code that changes one changes it for every later read.
        /// </summary>
        public class DayFieldName
        {
            public DayFieldName() {   }
            /// <summary>
            /// GUID and Number reuse the same DbConst constants that MonthFieldName and
            /// DayTypeFieldName use. Changing a constant in DbConst changes all three classes at
            /// once.
            /// </summary>
            public static string GUID = DbConst.Fields.FldGUID;
            public static string Number = DbConst.Fields.FldNumber;
            public static string Date = DbConst.Fields.FldDate;
            public static string DayTypeGUID = DbConst.Fields.FldDayTypeGUID;
            public static string MonthGUID = DbConst.Fields.FldMonthGUID;
            public static string Description = DbConst.Fields.FldDescription;
        }

        #endregion

        #region Day
        /// <summary>
        /// Saves one day row through a single stored procedure and returns the row's GUID. On SQL
        /// Server the row's own values, DBNull included, go straight into typed parameters. On
        /// Oracle the three Guid columns are cast and turned into RAW bytes, so a null in any of
        /// them throws before the command runs.
        /// </summary>
        public Guid Day_UpdateInsert(DataRow r)
        {
            Guid RValue;
            // m_DataType is a static field of the base class, so a change to it made anywhere
            // switches this method and every other branching method to the other database.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcDay_UpdateInsert, conn);
                // CommandType.StoredProcedure makes the command text the procedure name from
                // DbConst.StoredProcedure, and the parameter names must match that procedure's
                // declared names.
                cmd.CommandType = CommandType.StoredProcedure;

                // The Value is assigned straight from the row indexer, so a DBNull in the row is
                // sent as SQL NULL and not converted.
                cmd.Parameters.Add(DbConst.Param.GUID, System.Data.SqlDbType.UniqueIdentifier).Value = r[DayFieldName.GUID];
                cmd.Parameters.Add(DbConst.Param.Number, System.Data.SqlDbType.Int).Value = r[DayFieldName.Number];
                cmd.Parameters.Add(DbConst.Param.Date, System.Data.SqlDbType.DateTime).Value = r[DayFieldName.Date];
                cmd.Parameters.Add(DbConst.Param.DayTypeGUID, System.Data.SqlDbType.UniqueIdentifier).Value = r[DayFieldName.DayTypeGUID];
                cmd.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = r[DayFieldName.MonthGUID];
                cmd.Parameters.Add(DbConst.Param.Description, System.Data.SqlDbType.VarChar).Value = r[DayFieldName.Description];

                // BeginTransaction needs an open connection. The transaction gets the name from
                // DbConst.Trans, and the catch block rolls back by that same name.
                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDay);
                cmd.Transaction = trans;

                try
                {
                    // ExecuteNonQuery's affected-row count is discarded, so a procedure that
                    // touches no row still counts as success and the GUID is returned.
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                    // The result is read back from the row's GUID column after commit, not from
                    // the database. An insert and an update both return the key the caller
                    // supplied.
                    RValue = (Guid)r[DbConst.Fields.FldGUID];
                }
                catch (Exception e)
                {
                    string test = e.Message;
                    // Rolling back by the transaction's own name undoes all the work since
                    // BeginTransaction. The exception then propagates, so callers get either a
                    // committed GUID or an exception, never Guid.Empty.
                    trans.Rollback(DbConst.Trans.UpdateInsertDay);
                    RValue = Guid.Empty;
                    throw e;
                }
            }
            else
            {
                // Same save as the SQL Server branch, but the parameter names carry a trailing P
                // and are written literally instead of coming from DbConst.Param.
                OracleConnection conn = (OracleConnection)GetConnection();
                OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.PrcDay_UpdateInsert, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // ToByteArray produces the 16-byte layout that new Guid(byte[]) reads back, which
                // is how GetTableMonth and the time-state readers restore keys from RAW columns.
                cmd.Parameters.Add("GUIDP", OracleType.Raw).Value = ((Guid)r[DayFieldName.GUID]).ToByteArray();
                cmd.Parameters.Add("NumP", OracleType.Number).Value = r[DayFieldName.Number];
                cmd.Parameters.Add("DateP", OracleType.DateTime).Value = r[DayFieldName.Date];
                cmd.Parameters.Add("DayTypeGUIDP", OracleType.Raw).Value = ((Guid)r[DayFieldName.DayTypeGUID]).ToByteArray();
                cmd.Parameters.Add("MonthGUIDP", OracleType.Raw).Value = ((Guid)r[DayFieldName.MonthGUID]).ToByteArray();
                cmd.Parameters.Add("DescriptionP", OracleType.VarChar).Value = r[DayFieldName.Description];

                // OracleTransaction.Rollback takes no name, so the catch below rolls back the
                // whole transaction.
                OracleTransaction trans = conn.BeginTransaction();
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                    RValue = (Guid)r[DbConst.Fields.FldGUID];
                }
                catch (Exception e)
                {
                    string test = e.Message;
                    trans.Rollback();
                    RValue = Guid.Empty;
                    throw e;
                }
            }
            return RValue;
        }

        /// <summary>
        /// Deletes one row of the day table by key through DbTools. The method returns true only
        /// when DeleteRec returns normally; any failure is rethrown, so it never returns false.
        /// </summary>
        public bool Day_Delete(Guid g)
        {
            try
            {
                // DbConst.Tables.Day supplies the table name, and g is the key of the row to
                // remove.
                DbTools.DeleteRec(DbConst.Tables.Day, g);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }

        /// <summary>
        /// Returns whatever DbTools.GetRec yields for the day table and this key, with no
        /// database-type branch in this method.
        /// </summary>
        public DataSet Day_GetRec(Guid g)
        {
            return DbTools.GetRec(DbConst.Tables.Day, g);
        }

        // prcDay_GetEmpDayWork
        public DataTable Day_GetEmpDayWork(Guid g)
        {
            // Runs the day's employee day-work procedure with the day key as its only parameter.
            // It returns the first result table, so a procedure that returns no result set makes
            // Tables[0] throw IndexOutOfRangeException.
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {

                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcDay_GetEmpDayWork, (SqlConnection)GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.DayGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g; 
                // SqlDataAdapter.Fill opens a closed connection and restores its state afterwards,
                // so this read does not need the connection open in advance, unlike the
                // transactional writes.
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The first result set is the only one returned; any later result sets from the
            // procedure are left in the discarded DataSet.
            return dataSet1.Tables[0];
        }

        /// <summary>
        /// Runs the day-work generation procedure for one day inside a ReadCommitted transaction.
        /// It returns true after commit; on failure it rolls back by name and rethrows, so false is
        /// never returned.
        /// </summary>
        public bool Day_GenerateEmpWorkDay(Guid g)
        {
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcDay_GenerateEmpDayWorksOfDay, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(DbConst.Param.DayGUID,System.Data.SqlDbType.UniqueIdentifier).Value = g;

            // The named transaction wraps the whole procedure call, so rows it generates are
            // undone together if it fails partway.
            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.GenerateEmpDayWork);
            cmd.Transaction = trans;
            bool RValue = false;
            try
            {
                cmd.ExecuteNonQuery();
                trans.Commit();
                // RValue starts false and turns true only after Commit succeeds, so a true result
                // means the commit went through.
                RValue = true;
            }
            catch (Exception e)
            {
                trans.Rollback(DbConst.Trans.GenerateEmpDayWork);
                throw e;
            }
            return RValue;
        }

        // prcDay_GetEmployeesList
        public DataTable Day_GetEmployeesList(Guid g)
        {
            // Fetches the employee list of one day through a stored procedure keyed by the day
            // GUID and returns the first result table.
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {

                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcDay_GetEmployeesList, (SqlConnection)GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.DayGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }
        /// <summary>
        /// Returns every stored value of one custom parameter for one employee dated strictly
        /// before the given day, newest first. Row 0 is the most recent earlier value, and an empty
        /// table means none exists.
        /// </summary>
        public static System.Data.DataTable GetEmpcustumparamlast(Guid emp, Guid param, DateTime date)
        {
            // The invariant culture fixes the Gregorian calendar and the hyphen separators, so the
            // text is the same on any machine. The time of day is dropped: 23:59 on a day gives
            // the same string as 00:00 on that day.
            string datefrom = date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            DataSet sqlDataset1 = new DataSet();

            // Date < @Date excludes values stored on the given day itself.
            // GetEmpcustumparamcheaked reads that exact day instead.
            SqlCommand sqlcommand1 = new SqlCommand("select Value from EmpCustomParam where EmpCustomParam.EmpGUID=@EmpGUID and Date< @Date and ParamGUID=@ParamGUID order by Date desc", (SqlConnection)(BaseClass.GetConnection()));
            sqlcommand1.CommandType = CommandType.Text;
            sqlcommand1.Parameters.AddWithValue("@EmpGUID", emp);
            sqlcommand1.Parameters.AddWithValue("@Date", datefrom);
            sqlcommand1.Parameters.AddWithValue("@ParamGUID", param);

            SqlDataAdapter dataadapter1 = new SqlDataAdapter();
            dataadapter1.SelectCommand = sqlcommand1;
            // Fill runs the query and adds a table even when no rows match, so the null return
            // below comes up only if the query yields no result set at all.
            dataadapter1.Fill(sqlDataset1);

            // A select always yields a result set here, so in practice the caller gets a table,
            // possibly empty, rather than null.
            if (sqlDataset1.Tables.Count > 0)
            {
                return sqlDataset1.Tables[0];
            }
            return null;
        }

    
        /// <summary>
        /// Removes the custom parameter value of one employee and parameter on one day. Every row
        /// matching the three keys is deleted, so duplicates for that day all go together.
        /// </summary>
        public static void deleempcustomparam(Guid emp, DateTime date, Guid param, double val)
        {
            string datefrom = date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            DataSet sqlDataset1 = new DataSet();

            // The date is sent as text in yyyy-MM-dd form and the server compares it with the Date
            // column, so only rows on that day match.
            SqlCommand sqlcommand1 = new SqlCommand("delete from EmpCustomParam  where  EmpCustomParam.EmpGUID=@EmpGUID and Date=@Date and ParamGUID=@ParamGUID", (SqlConnection)(BaseClass.GetConnection()));
            
            sqlcommand1.CommandType = CommandType.Text;
            sqlcommand1.Parameters.AddWithValue("@EmpGUID", emp);
            sqlcommand1.Parameters.AddWithValue("@Date", datefrom);
            sqlcommand1.Parameters.AddWithValue("@ParamGUID", param);

            SqlDataAdapter dataadapter1 = new SqlDataAdapter();
            dataadapter1.SelectCommand = sqlcommand1;
            // Fill is used to run the statement. A delete returns no result set, so sqlDataset1
            // stays empty and the number of deleted rows is not reported to the caller.
            dataadapter1.Fill(sqlDataset1);

        }


        /// <summary>
        /// Adds a new custom parameter row with a freshly made GUID. Nothing checks for an existing
        /// row, so calling it twice for the same employee, parameter and day leaves two rows, which
        /// updateempcustomparam then changes together.
        /// </summary>
        public static void insertempcustomparam(Guid emp, DateTime date, Guid param, double val)
        {
            string datefrom = date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            DataSet sqlDataset1 = new DataSet();

            // The positional VALUES list depends on the EmpCustomParam column order: key,
            // employee, parameter, value, date, then two fixed trailing values. Adding or
            // reordering table columns breaks this statement.
            SqlCommand sqlcommand1 = new SqlCommand("insert into  EmpCustomParam  Values(@GUID,@EmpGUID,@ParamGUID,@Value,@Date,@EmptyGUID,'')", (SqlConnection)(BaseClass.GetConnection()));
            sqlcommand1.CommandType = CommandType.Text;
            // Guid.NewGuid gives each inserted row its own key, so the caller does not supply one
            // and does not get it back.
            sqlcommand1.Parameters.AddWithValue("@GUID", System.Guid.NewGuid());
            sqlcommand1.Parameters.AddWithValue("@EmpGUID", emp);
            sqlcommand1.Parameters.AddWithValue("@ParamGUID", param);
            sqlcommand1.Parameters.AddWithValue("@Value", val);
            sqlcommand1.Parameters.AddWithValue("@Date", datefrom);
            // The sixth column always gets Guid.Empty and the seventh an empty string literal; the
            // caller cannot set either.
            sqlcommand1.Parameters.AddWithValue("@EmptyGUID", System.Guid.Empty);

            SqlDataAdapter dataadapter1 = new SqlDataAdapter();
            dataadapter1.SelectCommand = sqlcommand1;
            // The insert runs through Fill. With no result set the DataSet stays empty, and
            // nothing is returned.
            dataadapter1.Fill(sqlDataset1);
        }

        /// <summary>
        /// Overwrites Value on every row matching employee, parameter and day. If none match,
        /// nothing changes and nothing signals it, so callers that need an upsert must check first,
        /// for example with GetEmpcustumparamcheaked.
        /// </summary>
        public static void updateempcustomparam(Guid emp, DateTime date, Guid param, double val)
        {
            string datefrom = date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            DataSet sqlDataset1 = new DataSet();

            // The SET clause touches only Value; the row key, date and trailing columns stay as
            // they were when inserted.
            SqlCommand sqlcommand1 = new SqlCommand("update EmpCustomParam set  Value =@Value where  EmpCustomParam.EmpGUID=@EmpGUID and Date=@Date and ParamGUID=@ParamGUID", (SqlConnection)(BaseClass.GetConnection()));
            sqlcommand1.CommandType = CommandType.Text;
            sqlcommand1.Parameters.AddWithValue("@Value", val);
            sqlcommand1.Parameters.AddWithValue("@EmpGUID", emp);
            sqlcommand1.Parameters.AddWithValue("@Date", datefrom);
            sqlcommand1.Parameters.AddWithValue("@ParamGUID", param);

            SqlDataAdapter dataadapter1 = new SqlDataAdapter();
            dataadapter1.SelectCommand = sqlcommand1;
            // Running the update through Fill gives no affected-row count back, so a missed match
            // cannot be told apart from success.
            dataadapter1.Fill(sqlDataset1);
        }

        /// <summary>
        /// Reads the StartDate and EndDate of one month by its key. The table has one row when the
        /// key exists and no rows when it does not.
        /// </summary>
        public static System.Data.DataTable Getmonthstartend(Guid monthguid)
        {
            DataSet sqlDataset1 = new DataSet();

            // Month is a plain table query here rather than a procedure, and the Guid parameter
            // goes in through AddWithValue as a uniqueidentifier.
            SqlCommand sqlcommand1 = new SqlCommand("select StartDate,EndDate from Month where GUID=@GUID", (SqlConnection)(BaseClass.GetConnection()));
            sqlcommand1.CommandType = CommandType.Text;
            sqlcommand1.Parameters.AddWithValue("@GUID", monthguid);

            SqlDataAdapter dataadapter1 = new SqlDataAdapter();
            dataadapter1.SelectCommand = sqlcommand1;
            dataadapter1.Fill(sqlDataset1);

            // Fill creates the result table even for zero rows, so callers should test Rows.Count
            // rather than rely on the null branch.
            if (sqlDataset1.Tables.Count > 0)
            {

                return sqlDataset1.Tables[0];
            }

            return null;
        }

        /// <summary>
        /// Returns the values of one parameter for one employee stored on exactly the given day. An
        /// empty table means none exists, which callers can use to choose between an insert and an
        /// update.
        /// </summary>
        public static System.Data.DataTable GetEmpcustumparamcheaked(Guid emp, Guid param, DateTime date)
        {
            string datefrom = date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            DataSet sqlDataset1 = new DataSet();

            // With Date = @Date every row has the same date, so the ORDER BY has no effect on
            // which rows come back.
            SqlCommand sqlcommand1 = new SqlCommand("select Value,Date,ParamGUID from EmpCustomParam where EmpCustomParam.EmpGUID=@EmpGUID and Date= @Date and ParamGUID=@ParamGUID order by Date desc", (SqlConnection)(BaseClass.GetConnection()));
            sqlcommand1.CommandType = CommandType.Text;
            sqlcommand1.Parameters.AddWithValue("@EmpGUID", emp);
            sqlcommand1.Parameters.AddWithValue("@Date", datefrom);
            sqlcommand1.Parameters.AddWithValue("@ParamGUID", param);

            SqlDataAdapter dataadapter1 = new SqlDataAdapter();
            dataadapter1.SelectCommand = sqlcommand1;
            dataadapter1.Fill(sqlDataset1);

            if (sqlDataset1.Tables.Count > 0)
            {
                return sqlDataset1.Tables[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the parameter's values for one employee over an inclusive day range, newest
        /// first. With the same day as both bounds it behaves like GetEmpcustumparamcheaked; with
        /// from later than to it returns no rows.
        /// </summary>
        public static System.Data.DataTable GetEmpcustumparam(Guid emp, Guid param, DateTime fromdate, DateTime todate)
        {
            string datefrom = fromdate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            string dateto = todate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            DataSet sqlDataset1 = new DataSet();

            // Both bounds use >= and <=, so rows on the first and last day are included.
            SqlCommand sqlcommand1 = new SqlCommand("select Value,Date,ParamGUID from EmpCustomParam where EmpCustomParam.EmpGUID=@EmpGUID and Date>= @DateFrom and Date <=@DateTo and  ParamGUID=@ParamGUID order by Date desc", (SqlConnection)(BaseClass.GetConnection()));
            sqlcommand1.CommandType = CommandType.Text;
            sqlcommand1.Parameters.AddWithValue("@EmpGUID", emp);
            sqlcommand1.Parameters.AddWithValue("@DateFrom", datefrom);
            sqlcommand1.Parameters.AddWithValue("@DateTo", dateto);
            sqlcommand1.Parameters.AddWithValue("@ParamGUID", param);

            SqlDataAdapter dataadapter1 = new SqlDataAdapter();
            dataadapter1.SelectCommand = sqlcommand1;
            dataadapter1.Fill(sqlDataset1);

            if (sqlDataset1.Tables.Count > 0)
            {
                return sqlDataset1.Tables[0];
            }
            return null;
        }

        /// <summary>
        /// Returns name, key, number, code and department name for one employee, aliased to
        /// lower-case column names that callers index by.
        /// </summary>
        public static System.Data.DataTable GetEmpdata(Guid emp)
        {
            DataSet sqlDataset1 = new DataSet();

            // The comma join with Employee.DepartmentGUID = DepartmentHierarchy.GUID is an inner
            // join, so an employee with no matching department row gives an empty table.
            SqlCommand sqlcommand1 = new SqlCommand("select Employee.Name as empname,Employee.GUID as empguid ,Employee.Number as empnum,Employee.code as empcode,DepartmentHierarchy.Name as deptname from Employee,DepartmentHierarchy  where Employee.DepartmentGUID=DepartmentHierarchy.GUID  and Employee.GUID=@EmpGUID", (SqlConnection)(BaseClass.GetConnection()));
            sqlcommand1.CommandType = CommandType.Text;
            sqlcommand1.Parameters.AddWithValue("@EmpGUID", emp);

            SqlDataAdapter dataadapter1 = new SqlDataAdapter();
            dataadapter1.SelectCommand = sqlcommand1;
            dataadapter1.Fill(sqlDataset1);
            // As in the other text queries, Fill always creates the table, so null is returned
            // only if no result set comes back.
            if (sqlDataset1.Tables.Count > 0)
            {
                return sqlDataset1.Tables[0];
            }
            return null;
        }
    
        /// <summary>
        /// Lists the days of one month through a stored procedure keyed by the month GUID and
        /// returns the first result table.
        /// </summary>
        public DataTable Day_GetList(Guid g)
        {
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {

                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcDay_GetList, (SqlConnection)GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                // The month key goes in under DbConst.Param.MonthGUID, the same parameter name the
                // other month-keyed procedures use.
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }
        #endregion

        #region Month

        /// <summary>
        /// Maps month field names to DbConst column names. Month_UpdateInsert reads its DataRow
        /// through these, and they match the columns built in GetTableSchemaMonth.
        /// </summary>
        public class MonthFieldName
        {
            public MonthFieldName() {   }
            public static string GUID = DbConst.Fields.FldGUID;
            public static string Number = DbConst.Fields.FldNumber;
            public static string Name = DbConst.Fields.FldName;
            public static string Year = DbConst.Fields.FldYear;
            public static string Month = DbConst.Fields.FldMonth;
            public static string LatinName = DbConst.Fields.FldLatinName;
            public static string StartDate = DbConst.Fields.FldStartDate;
            public static string EndDate = DbConst.Fields.FldEndDate;
            public static string CalcDate = DbConst.Fields.FldCalcDate;
            public static string Locked = DbConst.Fields.FldLocked;
            public static string Notes = DbConst.Fields.FldNotes;
        }
        // prcMonth_GetList
        public DataSet Month_GetList(Int64 year)
        {
            // On SQL Server this runs a text query, either across all years or for one year, with
            // rows ordered by the Month column. On Oracle it calls the list procedure through an
            // output cursor and converts the rows with GetTableMonth.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                // A year of 0 selects months of every year; any other value filters on Year. Both
                // queries sort only by Month, so with year 0 the months of different years are
                // interleaved.
                if (year == 0)
                    da.SelectCommand = new SqlCommand("SELECT * FROM month ORDER BY Month", (SqlConnection)GetConnection());
                else
                    da.SelectCommand = new SqlCommand("SELECT * FROM month WHERE Year = @Year ORDER BY Month", (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = CommandType.Text;
                // The Int64 year is sent as an Int parameter. A year above Int32's range fails
                // when the command runs, not here.
                da.SelectCommand.Parameters.Add("@Year", System.Data.SqlDbType.Int).Value = year;
                DataSet ds = new DataSet();
                // Fill adds the result under the table name held in DbConst.Tables.Day, so callers
                // should read it by that name or by index 0.
                da.Fill(ds, DbConst.Tables.Day);
                return ds;
            }
            else
            {
                // The Oracle procedure returns its rows through a REF CURSOR declared as the
                // output parameter "Result".
                OracleCommand sqlCommand = new OracleCommand(DbConst.StoredProcedure.prcMonth_GetList, (OracleConnection)GetConnection());
                sqlCommand.CommandType = CommandType.StoredProcedure;
                // Declaring the cursor as an Output parameter is what lets ExecuteReader expose
                // the procedure's rows as a data reader.
                sqlCommand.Parameters.Add("Result", OracleType.Cursor).Direction = ParameterDirection.Output;
                DataSet myDataSet = new DataSet();
                // ExecuteReader needs the Oracle connection to be open already. GetTableMonth
                // reads every row and builds the typed month table that goes into the returned
                // DataSet.
                DataTable tbl = GetTableMonth(sqlCommand.ExecuteReader());
                myDataSet.Tables.Add(tbl);
                return myDataSet;
            }
        }

        /// <summary>
        /// Returns each distinct year that appears in the Month table, in ascending order, as a
        /// one-column table. With no months it returns an empty table.
        /// </summary>
        public static DataTable Month_GetYearsList()
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
                // GROUP BY Year collapses the twelve months of one year into a single row, so
                // three stored years give three rows.
                sqlDataAdapter1.SelectCommand = new SqlCommand("SELECT Year From Month Group By Year ORDER By Year", (SqlConnection)BaseClass.GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.Text;
                DataTable dt = new DataTable();
                sqlDataAdapter1.Fill(dt);
                return dt;
            }
            else
            {
                // The Oracle branch sends the same text query, but through a reader instead of an
                // adapter.
                OracleCommand cmd = new OracleCommand("SELECT Year From Month Group By Year ORDER By Year", (OracleConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;
                DataTable dt = new DataTable();
                // DataTable.Load builds its columns from the reader's schema and copies every row,
                // so the result matches the SQL Server branch in shape.
                dt.Load(cmd.ExecuteReader());
                return dt;
            }
        }

        /// <summary>
        /// Returns whatever DbTools.GetRec yields for the month table and key.
        /// </summary>
        public DataSet Month_GetRec(Guid g)
        {
            return DbTools.GetRec(DbConst.Tables.Month, g);
        }

        /// <summary>
        /// Deletes one month row through DbTools. It returns true when no exception occurs;
        /// failures propagate.
        /// </summary>
        public bool Month_Delete(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.Month, g);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }

        // prcMonth_GenerateDays
        public bool Month_GenerateDays(Guid g)
        {
            // Runs the procedure that creates the day rows of a month, inside a transaction on
            // either database. It returns true after commit and rethrows any failure after rolling
            // back.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcMonth_GenerateDays, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;

                // The named ReadCommitted transaction makes the generated days commit or roll back
                // together.
                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.GenerateDayOfMonth);
                cmd.Transaction = trans;
                bool RValue = false;
                try
                {
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                    RValue = true;
                }
                catch (Exception e)
                {
                    trans.Rollback(DbConst.Trans.GenerateDayOfMonth);
                    throw e;
                }
                return RValue;
            }
            else
            {
                OracleConnection conn = (OracleConnection)GetConnection();
                OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.PrcMonth_GenerateDays, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Only the month key is passed, converted to RAW bytes so the Oracle procedure
                // sees the same bytes the RAW key columns store.
                cmd.Parameters.Add("MonthGUIDP", OracleType.Raw).Value = g.ToByteArray();

                // Oracle's BeginTransaction takes no name, and Rollback in the catch below undoes
                // the whole transaction.
                OracleTransaction trans = conn.BeginTransaction();
                cmd.Transaction = trans;
                bool RValue = false;
                try
                {
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                    RValue = true;
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    throw e;
                }
                return RValue;
            }
        }

        // prcMonth_UpdateInsert
        public Guid Month_UpdateInsert(DataRow r)
        {
            // Saves a month row and returns its GUID. The SQL Server branch sends eleven
            // MonthFieldName values plus SaveDailyResult and Type. The Oracle branch sends only
            // the eleven, with Locked as a Number.
            Guid RValue;
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcMonth_UpdateInsert, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(DbConst.Param.GUID, System.Data.SqlDbType.UniqueIdentifier).Value = r[MonthFieldName.GUID];
                cmd.Parameters.Add(DbConst.Param.Number, System.Data.SqlDbType.Int).Value = r[MonthFieldName.Number];
                cmd.Parameters.Add(DbConst.Param.Name, System.Data.SqlDbType.VarChar).Value = r[MonthFieldName.Name];
                cmd.Parameters.Add(DbConst.Param.LatinName, System.Data.SqlDbType.VarChar).Value = r[MonthFieldName.LatinName];
                cmd.Parameters.Add(DbConst.Param.Year, System.Data.SqlDbType.Int).Value = r[MonthFieldName.Year];
                cmd.Parameters.Add(DbConst.Param.Month, System.Data.SqlDbType.Int).Value = r[MonthFieldName.Month];
                cmd.Parameters.Add(DbConst.Param.StartDate, System.Data.SqlDbType.DateTime).Value = r[MonthFieldName.StartDate];
                cmd.Parameters.Add(DbConst.Param.EndDate, System.Data.SqlDbType.DateTime).Value = r[MonthFieldName.EndDate];
                cmd.Parameters.Add(DbConst.Param.CalcDate, System.Data.SqlDbType.DateTime).Value = r[MonthFieldName.CalcDate];
                cmd.Parameters.Add(DbConst.Param.Locked, System.Data.SqlDbType.Bit).Value = r[MonthFieldName.Locked];
                cmd.Parameters.Add(DbConst.Param.Notes, System.Data.SqlDbType.VarChar).Value = r[MonthFieldName.Notes];
                // SaveDailyResult is read by a literal column name, so the DataRow must have that
                // column or the indexer throws before any database work starts.
                cmd.Parameters.Add("@SaveDailyResult", System.Data.SqlDbType.Bit).Value = r["SaveDailyResult"];
                        // A null Type is sent as 0; otherwise the row value goes in and
                        // AddWithValue infers the SQL type from it.
                        cmd.Parameters.AddWithValue("@Type", r.IsNull("Type") ? 0 : r["Type"]);
                // The transaction starts after every parameter has been built, so a missing column
                // above throws with no transaction left open.
                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertMonth);
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                    // The returned key is taken from the row after commit, so inserts and updates
                    // return the GUID that the caller set in the row.
                    RValue = (Guid)r[MonthFieldName.GUID];
                }
                catch (Exception e)
                {
                    string test = e.Message;
                    trans.Rollback(DbConst.Trans.UpdateInsertMonth);
                    RValue = Guid.Empty;
                    throw e;
                }
            }
            else
            {
                // Same save as above for Oracle, with P-suffixed parameter names and Guid keys
                // sent as RAW bytes.
                OracleConnection conn = (OracleConnection)GetConnection();
                OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.PrcMonth_UpdateInsert, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // RValue is set before execution. On success that key is returned; on failure the
                // catch rolls back and rethrows, so the value is never seen.
                RValue = (Guid)r[MonthFieldName.GUID];

                // The cast to Guid throws if the GUID column holds DBNull, so the Oracle path
                // needs a key set in the row before the call.
                cmd.Parameters.Add("GUIDP", OracleType.Raw).Value = ((Guid)r[MonthFieldName.GUID]).ToByteArray();
                cmd.Parameters.Add("NumP", OracleType.Number).Value = r[MonthFieldName.Number];
                cmd.Parameters.Add("NameP", OracleType.VarChar).Value = r[MonthFieldName.Name];
                cmd.Parameters.Add("LatinNameP", OracleType.VarChar).Value = r[MonthFieldName.LatinName];
                cmd.Parameters.Add("YearP", OracleType.Number).Value = r[MonthFieldName.Year];
                cmd.Parameters.Add("MonthP", OracleType.Number).Value = r[MonthFieldName.Month];
                cmd.Parameters.Add("StartDateP", OracleType.DateTime).Value = r[MonthFieldName.StartDate];
                cmd.Parameters.Add("EndDateP", OracleType.DateTime).Value = r[MonthFieldName.EndDate];
                cmd.Parameters.Add("CalcDateP", OracleType.DateTime).Value = r[MonthFieldName.CalcDate];
                // Locked goes to Oracle as a Number. The Boolean value from the row is handed to
                // the provider as it is.
                cmd.Parameters.Add("LockedP", OracleType.Number).Value = r[MonthFieldName.Locked];
                cmd.Parameters.Add("NotesP", OracleType.VarChar).Value = r[MonthFieldName.Notes];

                // The Oracle transaction covers only the procedure call; the catch undoes it on
                // any failure.
                OracleTransaction trans = conn.BeginTransaction();
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                }
                catch (Exception e)
                {
                    string test = e.Message;
                    trans.Rollback();
                    RValue = Guid.Empty;
                    throw e;
                }
            }
            return RValue;
        }

        // prcMonth_GetDaysList
        public DataTable Month_GetDaysList(Guid g)
        {
            // Reads the day list of a month. Unlike Day_GetList, there is no try block, so a
            // failure propagates with its original stack.
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcMonth_GetDaysList, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;

            DataSet ds = new DataSet();
            // The table is filled and then fetched under the same DbConst.Tables.Day name, so the
            // two must stay identical.
            da.Fill(ds, DbConst.Tables.Day);
            return ds.Tables[DbConst.Tables.Day];
        }

        // prcMonth_GetEmployeesList
        public DataTable Month_GetEmployeesList(Guid g)
        {
            // Returns the first result table of the month's employee list procedure, keyed by the
            // month GUID.
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {

                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcMonth_GetEmployeesList, (SqlConnection)GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }

        //prcMonth_GetEmployeesWorkList
        public DataTable Month_GetEmployeesMonthWorkList
            (   Guid g,
                Guid DeptGUID,
                Guid JobGUID,
                Guid ClassGUID,
                Guid CalcTemplateGUID,
                SortType sortType,
                bool DirectEmpsOnly,
                Guid bankName,
                string classification,
                string section,
                string location
            )
        {
            // Only SQL Server is handled; on any other database type the method returns null. The
            // procedure receives the month, several filter keys, the sort order, the current
            // user's m_Flag and m_AllRec, and the direct-employees flag.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
                DataSet dataSet1 = new DataSet();
                try
                {

                    sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcMonth_GetEmployeesWorkList, (SqlConnection)GetConnection());
                    sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.DepGUID, System.Data.SqlDbType.UniqueIdentifier).Value = DeptGUID;
                    // new SqlParameter(name, value) infers the SQL type from the Guid value,
                    // whereas the explicit Add calls above fix UniqueIdentifier. Both give the
                    // procedure a uniqueidentifier.
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@JobGUID", JobGUID));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@DegreeGuid", ClassGUID));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@CalcTemplateGUID", CalcTemplateGUID));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.SortType, System.Data.SqlDbType.Int).Value = (int)sortType;
                    // GetCurrentUserInfo is called twice, once for m_Flag and once for m_AllRec.
                    // Both values are forwarded as-is under @UserFlag and @IsAdmin.
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    // The parameter is created without a value here. Its value is set after the
                    // remaining parameters are added, and only parameter names matter for a stored
                    // procedure call.
                    SqlParameter Param = sqlDataAdapter1.SelectCommand.Parameters.Add("@DirectEmpsOnly", System.Data.SqlDbType.Bit);
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@BankGUID", bankName));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Classification", classification));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Section", section));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Location", location));
                    // The bool is stored into the Bit parameter just before Fill. Moving this
                    // below Fill would send the parameter with no value.
                    Param.Value = DirectEmpsOnly;
                    sqlDataAdapter1.Fill(dataSet1);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                // Only the first result set is returned; an empty result yields an empty table.
                return dataSet1.Tables[0];
            }
            else
            {
                // A non-SQL-Server database gets null, so callers must check for null before using
                // the result.
                return null;
            }
        }

        /// <summary>
        /// A job-filtered variant of the month work list. It calls a procedure named by a literal
        /// string and returns null when the database is not SQL Server.
        /// </summary>
        public static DataTable Month_GetEmployeesMonthWorkList_Job(Guid g, Guid JobGUID, SortType sortType)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
                DataSet dataSet1 = new DataSet();
                try
                {
                    // The procedure name is a literal rather than a DbConst constant, so renaming
                    // the procedure needs a change here.
                    sqlDataAdapter1.SelectCommand = new SqlCommand("prcMonth_GetEmployeesWorkListOfJob", (SqlConnection)GetConnection());
                    sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("JobGUID", System.Data.SqlDbType.UniqueIdentifier).Value = JobGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.SortType, System.Data.SqlDbType.Int).Value = (int)sortType;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    sqlDataAdapter1.Fill(dataSet1);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return dataSet1.Tables[0];
            }
            else
                return null;
        }

        /// <summary>
        /// A class-filtered variant keyed by ClassGUID, sent as the DegreeGUID parameter; otherwise
        /// it follows the job variant.
        /// </summary>
        public static DataTable Month_GetEmployeesMonthWorkList_Class(Guid g, Guid ClassGUID, SortType sortType)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
                DataSet dataSet1 = new DataSet();
                try
                {

                    sqlDataAdapter1.SelectCommand = new SqlCommand("prcMonth_GetEmployeesWorkListOfDegree", (SqlConnection)GetConnection());
                    sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("DegreeGUID", System.Data.SqlDbType.UniqueIdentifier).Value = ClassGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.SortType, System.Data.SqlDbType.Int).Value = (int)sortType;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    sqlDataAdapter1.Fill(dataSet1);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return dataSet1.Tables[0];
            }
            else
                return null;
        }


        /// <summary>
        /// Runs the period work report procedure with the report options on SQL Server and returns
        /// null on any other database. Every field the procedure needs is read from options, plus
        /// the current user's key, flag and m_AllRec.
        /// </summary>
        public static DataTable prcAttResult_GetEmpWorkOfPeriod(ReportEnvironment.HRReportOption options)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
                DataSet dataSet1 = new DataSet();
                try
                {
                    sqlDataAdapter1.SelectCommand = new SqlCommand("prcAttResult_GetEmpWorkOfPeriod", (SqlConnection)GetConnection());
                    sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                    // The current user's m_Guid goes as @UserGUID. prcSalaryInfo_Upgraded sends
                    // the same options but leaves this parameter out.
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", BaseClass.GetCurrentUserInfo().m_Guid));
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID, System.Data.SqlDbType.UniqueIdentifier).Value = options.m_EmpGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.DepGUID, System.Data.SqlDbType.UniqueIdentifier).Value = options.m_DepartGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.AttSysGUID, System.Data.SqlDbType.UniqueIdentifier).Value = options.m_AttSysGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.CalcTemplateGUID, System.Data.SqlDbType.UniqueIdentifier).Value = options.m_CalcTemplateGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = options.m_MonthGUID;
                    // The from and to dates are passed as DateTime values with their time parts
                    // intact, unlike the string-formatted ranges elsewhere.
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@StartDate", System.Data.SqlDbType.DateTime).Value = options.m_FromDate;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@EndDate", System.Data.SqlDbType.DateTime).Value = options.m_ToDate;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", options.m_CurrencyGUID));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@BankGUID", options.m_BankName));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@ClassGUID", options.m_Class));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@JobGUID", options.m_Job));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@SupervisorGUID", options.m_Supervisor));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Nationality", options.m_Nationality));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Classification", options.m_Classification));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Section", options.m_Section));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Location", options.m_Location));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@CompanyGUID", options.m_Company));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Position", options.m_Position));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@WorkType", options.m_WorkType));
                    // Fill uses every parameter above. A name that does not match the procedure's
                    // declared parameters makes the call fail at run time.
                    sqlDataAdapter1.Fill(dataSet1);

                }
                catch (Exception ex)
                {
                    throw ex;
                }
                // Returns only the first result set.
                return dataSet1.Tables[0];
            }
            else
                return null;
        }

        public static DataTable prcSalaryInfo_Upgraded(ReportEnvironment.HRReportOption options)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
                DataSet dataSet1 = new DataSet();
                try
                {
                    sqlDataAdapter1.SelectCommand = new SqlCommand("prcReport_SalaryInfoUpgraded", (SqlConnection)GetConnection());
                    sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID, System.Data.SqlDbType.UniqueIdentifier).Value = options.m_EmpGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.DepGUID, System.Data.SqlDbType.UniqueIdentifier).Value = options.m_DepartGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.AttSysGUID, System.Data.SqlDbType.UniqueIdentifier).Value = options.m_AttSysGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.CalcTemplateGUID, System.Data.SqlDbType.UniqueIdentifier).Value = options.m_CalcTemplateGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = options.m_MonthGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@StartDate", System.Data.SqlDbType.DateTime).Value = options.m_FromDate;
                    sqlDataAdapter1.SelectCommand.Parameters.Add("@EndDate", System.Data.SqlDbType.DateTime).Value = options.m_ToDate;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", options.m_CurrencyGUID));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@BankGUID", options.m_BankName));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@ClassGUID", options.m_Class));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@JobGUID", options.m_Job));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@SupervisorGUID", options.m_Supervisor));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Nationality", options.m_Nationality));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Classification", options.m_Classification));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Section", options.m_Section));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Location", options.m_Location));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@CompanyGUID", options.m_Company));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@Position", options.m_Position));
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@WorkType", options.m_WorkType));
                    // m_SelectedParams goes through as it is, and AddWithValue-style inference
                    // picks the SQL type from its runtime type.
                    sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@ParamList", options.m_SelectedParams));
                    sqlDataAdapter1.Fill(dataSet1);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return dataSet1.Tables[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Runs the employee data procedure with department, attendance system and calculation
        /// template filters. The Arabic flag is sent as an integer, and the first result table is
        /// returned.
        /// </summary>
        public static DataTable GetEmpAllData(
                                        Guid DepGUID,
                                        Guid AttSysGUID,
                                        Guid CalcTemplateGUID,
                                        bool Arabic1)
        {
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {
                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prc_GetEmpData, (SqlConnection)BaseClass.GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                // The Int parameter gets 1 for true and 0 for false, so the procedure receives a
                // number, not a bit.
                SqlParameter Param = sqlDataAdapter1.SelectCommand.Parameters.Add("@Arabic", System.Data.SqlDbType.Int);
                if (Arabic1)
                    Param.Value = 1;
                else
                    Param.Value = 0;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@isAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@DepGUID", DepGUID));
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@CalcTemplateGUID", CalcTemplateGUID));
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@AttSysGUID", AttSysGUID));
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }

        /// <summary>
        /// Same as GetEmpAllData but calls prc_GetEmpData2 and adds ShowStoped and StopFromDate.
        /// </summary>
        public static DataTable GetEmpAllData2(
                                        Guid DepGUID,
                                        Guid AttSysGUID,
                                        Guid CalcTemplateGUID,
                                        bool ShowStoped,
                                        DateTime StopFromDate,
                                        bool Arabic1
                                        )
        {
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {
                sqlDataAdapter1.SelectCommand = new SqlCommand("prc_GetEmpData2", (SqlConnection)BaseClass.GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter Param = sqlDataAdapter1.SelectCommand.Parameters.Add("@Arabic", System.Data.SqlDbType.Int);
                if (Arabic1)
                    Param.Value = 1;
                else
                    Param.Value = 0;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@isAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@DepGUID", DepGUID));
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@CalcTemplateGUID", CalcTemplateGUID));
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@AttSysGUID", AttSysGUID));
                // ShowStoped is a bool, so the inferred SQL type is Bit, unlike the Arabic flag,
                // which is sent as Int.
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@ShowStoped", ShowStoped));
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@StopFromDate", StopFromDate));
                sqlDataAdapter1.Fill(dataSet1);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }

        /// <summary>
        /// Same pattern as GetEmpAllData2 but filters by department, job and class instead of
        /// attendance system and template, through prc_GetEmpData3.
        /// </summary>
        public static DataTable GetEmpAllData3(
                                              Guid DepGUID,
                                              Guid JobsGUID,
                                              Guid ClassGUID,
                                              bool ShowStoped,
                                              DateTime StopFromDate,
                                              bool Arabic1
                                               )
        {
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {
                sqlDataAdapter1.SelectCommand = new SqlCommand("prc_GetEmpData3", (SqlConnection)BaseClass.GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter Param = sqlDataAdapter1.SelectCommand.Parameters.Add("@Arabic", System.Data.SqlDbType.Int);
                if (Arabic1)
                    Param.Value = 1;
                else
                    Param.Value = 0;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@isAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@DepGUID", DepGUID));
                // The JobsGUID argument goes into the @JobGUID parameter.
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@JobGUID", JobsGUID));
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@ClassGUID", ClassGUID));
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@ShowStoped", ShowStoped));
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("@StopFromDate", StopFromDate));
                sqlDataAdapter1.Fill(dataSet1);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];

        }

        /// <summary>
        /// Returns the whole DataSet from the employees time-state procedure for a date range, so
        /// callers can read more than one result table.
        /// </summary>
        public static DataSet Day_GetEmployeesRangeTimeState(
                                        DateTime fromdate,
                                        DateTime todate,
                                        Guid DepGUID,
                                        Guid empGUID,
                                        Guid attguid,
                                        Guid calcguid
                                        )
        {

            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {
                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcDay_GetEmployeesTimeState, (SqlConnection)BaseClass.GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                // Both dates go in as VarChar text in yyyy-MM-dd form with the time dropped, so
                // the procedure works on whole days. A todate at 18:00 still yields just its day.
                sqlDataAdapter1.SelectCommand.Parameters.Add("@FromDate", System.Data.SqlDbType.VarChar).Value = fromdate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                sqlDataAdapter1.SelectCommand.Parameters.Add("@ToDate", System.Data.SqlDbType.VarChar).Value = todate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@isAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@DepGUID", System.Data.SqlDbType.UniqueIdentifier).Value = DepGUID;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@EmpGUID", System.Data.SqlDbType.UniqueIdentifier).Value = empGUID;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@AttGuid", System.Data.SqlDbType.UniqueIdentifier).Value = attguid;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@calcType", System.Data.SqlDbType.UniqueIdentifier).Value = calcguid;
                sqlDataAdapter1.Fill(dataSet1);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            // The whole DataSet is returned rather than Tables[0], so an empty result gives a
            // DataSet with no tables instead of an exception.
            return dataSet1;
        }

        /// <summary>
        /// Like the time-state range query, but for the employees attendance procedure, with seven
        /// integer flags passed through to it unchanged.
        /// </summary>
        public static DataSet Day_GetEmployeesRangeAttState(
                                        DateTime fromdate,
                                        DateTime todate,
                                        Guid DepGUID,
                                        Guid empGUID,
                                        Guid attguid,
                                        Guid calcguid,
                                        int Attend,
                                        int unAbsence,
                                        int Theabsenceofundue,
                                        int HolidayAttend,
                                        int Holiday,
                                        int Attendunjustified,
                                        int unTheabsenceofundu)
        {

            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {
                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcDay_GetEmployeesAtt, (SqlConnection)BaseClass.GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@FromDate", System.Data.SqlDbType.VarChar).Value = fromdate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                sqlDataAdapter1.SelectCommand.Parameters.Add("@ToDate", System.Data.SqlDbType.VarChar).Value = todate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@isAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@DepGUID", System.Data.SqlDbType.UniqueIdentifier).Value = DepGUID;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@EmpGUID", System.Data.SqlDbType.UniqueIdentifier).Value = empGUID;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@AttGuid", System.Data.SqlDbType.UniqueIdentifier).Value = attguid;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@calcType", System.Data.SqlDbType.UniqueIdentifier).Value =calcguid;
                // Each flag is forwarded as an Int without any check. How each value is read is
                // left to the procedure.
                sqlDataAdapter1.SelectCommand.Parameters.Add("@Attend", System.Data.SqlDbType.Int).Value = Attend;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@unAbsence", System.Data.SqlDbType.Int).Value = unAbsence;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@Theabsenceofundue", System.Data.SqlDbType.Int).Value = Theabsenceofundue;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@HolidayAttend", System.Data.SqlDbType.Int).Value = HolidayAttend;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@Holiday", System.Data.SqlDbType.Int).Value = Holiday;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@Attendunjustified", System.Data.SqlDbType.Int).Value = Attendunjustified;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@unTheabsenceofundu", System.Data.SqlDbType.Int).Value = unTheabsenceofundu;




                sqlDataAdapter1.Fill(dataSet1);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1;
        }

        /// <summary>
        /// Lists employee day-work rows for one date. JobGUID and ClassGUID can be omitted, in
        /// which case new Guid() sends Guid.Empty.
        /// </summary>
        public static DataTable Day_GetEmployeesDayWorkList(
                                    DateTime date, 
                                    Guid DepGUID, 
                                    Guid empGUID, 
                                    Guid JobGUID = new Guid(),
                                    Guid ClassGUID = new Guid()
                                    )
        {
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {
                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcDay_GetEmployeesWorkList, (SqlConnection)BaseClass.GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@Date", System.Data.SqlDbType.DateTime).Value = date;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@DepGUID", System.Data.SqlDbType.UniqueIdentifier).Value = DepGUID;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@EmpGUID", System.Data.SqlDbType.UniqueIdentifier).Value = empGUID;
                // The optional keys always go as uniqueidentifier parameters, so omitting them
                // still sends a value rather than leaving the parameter out.
                sqlDataAdapter1.SelectCommand.Parameters.Add("@JobGUID", System.Data.SqlDbType.UniqueIdentifier).Value = JobGUID;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@ClassGUID", System.Data.SqlDbType.UniqueIdentifier).Value = ClassGUID;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];

        }

        /// <summary>
        /// Returns the employees for a schedule date range from prcSchedule_GetEmpsOfRenge. It
        /// takes the sort order as a plain int rather than SortType.
        /// </summary>
        public static DataTable Schedule_GetEmpsOfRenge(
                                        DateTime startDate,
                                        DateTime endDate,
                                        Guid DepGUID,
                                        Guid ClassGUID,
                                        Guid JobGUID,
                                        int sortType)
        {

            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {
                sqlDataAdapter1.SelectCommand = new SqlCommand("prcSchedule_GetEmpsOfRenge",(SqlConnection)BaseClass.GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@StartDate", System.Data.SqlDbType.DateTime).Value = startDate;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@EndDate", System.Data.SqlDbType.DateTime).Value = endDate;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@DepGUID", System.Data.SqlDbType.UniqueIdentifier).Value = DepGUID;
                // These two parameters are named without the @ prefix, and JobGUID is added before
                // ClassGUID even though the method signature lists them the other way round.
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("JobGUID", JobGUID));
                sqlDataAdapter1.SelectCommand.Parameters.Add(new SqlParameter("ClassGUID", ClassGUID));
                // Any int can be passed here; nothing limits it to the SortType values 0 to 3.
                sqlDataAdapter1.SelectCommand.Parameters.Add("@SortType", System.Data.SqlDbType.Int).Value = sortType;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }

        // prcMonth_GetEmpMonthWorkList
        public DataTable Month_GetEmpMonthWorkList(Guid g)
        {
            // Returns the first result table of the month work list procedure for one month key.
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {
                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcMonth_GetEmpMonthWorkList, (SqlConnection)GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }

        // prcMonth_ExtraWorkParam
        public DataTable Month_GetExtraWorkParam(Guid g)
        {
            // Returns the first result table of the month extra-work parameter procedure for one
            // month key.
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {
                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcMonth_ExtraWorkParam, (SqlConnection)GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }

        /// <summary>
        /// Runs the procedure that regenerates employee month work. On SQL Server there is no
        /// explicit transaction. On Oracle the call is transactional and, once it commits, the
        /// tables t and TEMPGUID are dropped and recreated.
        /// </summary>
        public bool Month_ReGenerateActiveEmployees(Guid g)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcMonth_ReGenerateEmpMonthWork, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                // RValue turns true only when ExecuteNonQuery returns; any exception is rethrown,
                // so false never leaves this branch.
                bool RValue = false;

                try
                {
                    cmd.ExecuteNonQuery();
                    RValue = true;
                }
                catch (Exception e)
                {
                    throw e;
                }
                return RValue;
            }
            else
            {
                OracleConnection conn = (OracleConnection)GetConnection();
                OracleCommand cmd = new OracleCommand("prcMnth_ReGenerateEmpMnthWrk", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("MonthGUIDP", OracleType.Raw).Value = g.ToByteArray();
                // Only the Oracle branch wraps the procedure in an explicit transaction.
                OracleTransaction trans = conn.BeginTransaction();
                cmd.Transaction = trans;
                bool RValue = false;
                try
                {
                    cmd.ExecuteNonQuery();
                    trans.Commit();
                    RValue = true;
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    throw e;
                }

                // These two calls run only after a successful commit, since the catch rethrows.
                // Dropping first is required because creating a table that already exists fails in
                // Oracle.
                DropTemperoryTable();
                CreateTemperoryTable();
                return RValue;
            }
        }

        /// <summary>
        /// Drops t first, then TEMPGUID, on the Oracle connection. If t does not exist, the first
        /// ExecuteNonQuery throws and TEMPGUID is not dropped.
        /// </summary>
        private void DropTemperoryTable()
        {
            OracleCommand cmd;
            cmd = new OracleCommand(
               "drop table t"
                   , (OracleConnection)GetConnection());
            cmd.ExecuteNonQuery();
            cmd = new OracleCommand(
                "drop table TEMPGUID"
                   , (OracleConnection)GetConnection());
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Recreates t and TEMPGUID with RAW columns for key bytes. It must run after
        /// DropTemperoryTable, and since DDL is not covered by the earlier transaction, each table
        /// is created as its statement runs.
        /// </summary>
        private void CreateTemperoryTable()
        {
            OracleCommand cmd;
            // RAW(32) holds up to 32 bytes, so the 16-byte arrays produced by Guid.ToByteArray
            // fit.
            cmd = new OracleCommand(
               "create table t (m_Date date,State number(1),Guid Raw(32))"
                   , (OracleConnection)GetConnection());
            cmd.ExecuteNonQuery();
            cmd = new OracleCommand(
                "create table TEMPGUID (EMPGUID Raw(32))"
                   , (OracleConnection)GetConnection());
            cmd.ExecuteNonQuery();
        }

        #endregion

        #region DayType
        /// <summary>
        /// Maps the day-type fields GUID, Number, Name and Type to DbConst column names for
        /// DayType_UpdateInsert.
        /// </summary>
        public class DayTypeFieldName
        {
            public DayTypeFieldName() {   }
            public static string GUID = DbConst.Fields.FldGUID;
            public static string Number = DbConst.Fields.FldNumber;
            public static string Name = DbConst.Fields.FldName;
            public static string Type = DbConst.Fields.FldType;
            
        }

        /// <summary>
        /// Saves a day-type row on SQL Server only; there is no database-type branch. It commits
        /// and returns the row's GUID, or rolls back by name and rethrows.
        /// </summary>
        public Guid DayType_UpdateInsert(DataRow r)
        {
            Guid RValue;

            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcDayType_UpdateInsert, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(DbConst.Param.GUID, System.Data.SqlDbType.UniqueIdentifier).Value = r[DayTypeFieldName.GUID];
            cmd.Parameters.Add(DbConst.Param.Number, System.Data.SqlDbType.Int).Value = r[DayTypeFieldName.Number];
            cmd.Parameters.Add(DbConst.Param.Name, System.Data.SqlDbType.VarChar).Value = r[DayTypeFieldName.Name];
            // Type is sent as an Int, so the row's Type value must convert to an integer when the
            // command runs.
            cmd.Parameters.Add(DbConst.Param.Type, System.Data.SqlDbType.Int).Value = r[DayTypeFieldName.Type];

            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDayType);
            cmd.Transaction = trans;

            try
            {
                cmd.ExecuteNonQuery();
                trans.Commit();
                // The key is read back from the row through DbConst.Fields.FldGUID, the same
                // column that DayTypeFieldName.GUID names.
                RValue = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception e)
            {
                string test = e.Message;
                trans.Rollback(DbConst.Trans.UpdateInsertDayType);
                RValue = Guid.Empty;
                throw e;
            }
            return RValue;
        }

        /// <summary>
        /// Deletes one day-type row by key through DbTools. It returns true when no exception
        /// occurs.
        /// </summary>
        public bool DayType_Delete(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.DayType, g);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }

        /// <summary>
        /// Returns whatever DbTools.GetRec yields for the day-type table and key.
        /// </summary>
        public DataSet DayType_GetRec(Guid g)
        {
            return DbTools.GetRec(DbConst.Tables.DayType, g);
        }

        // prcDayType_GetList
        public DataTable DayType_GetList()
        {
            // Lists all day types through a procedure that takes no parameters, and returns its
            // first result table.
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {

                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.PrcDayType_GetList, (SqlConnection)GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }

        #endregion

        #region EmpDayWork const

        /// <summary>
        /// Maps the employee day-work fields to DbConst column names for EmpDayWork_UpdateInsert.
        /// </summary>
        public class EmpDayWorkFieldName
        {
            public EmpDayWorkFieldName() {   }
            public static string GUID = DbConst.Fields.FldGUID;
            public static string EmployeeGUID = DbConst.Fields.FldEmployeeGUID;
            public static string DayGUID = DbConst.Fields.FldDayGUID;
            public static string DayTypeGUID = DbConst.Fields.FldDayTypeGUID;
            public static string MonthGUID = DbConst.Fields.FldMonthGUID;
        }

        #endregion

        #region EmpDayWork Fun
        /// <summary>
        /// Saves one employee day-work row, made of its key, employee, day, day type and month
        /// keys, on SQL Server in a named transaction, and returns the row's GUID.
        /// </summary>
        public Guid EmpDayWork_UpdateInsert(DataRow r)
        {
            Guid RValue;

            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcEmpDayWork_UpdateInsert, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(DbConst.Param.GUID, System.Data.SqlDbType.UniqueIdentifier).Value = r[EmpDayWorkFieldName.GUID];
            cmd.Parameters.Add(DbConst.Param.EmployeeGUID, System.Data.SqlDbType.UniqueIdentifier).Value = r[EmpDayWorkFieldName.EmployeeGUID];
            cmd.Parameters.Add(DbConst.Param.DayGUID, System.Data.SqlDbType.UniqueIdentifier).Value = r[EmpDayWorkFieldName.DayGUID];
            cmd.Parameters.Add(DbConst.Param.DayTypeGUID, System.Data.SqlDbType.UniqueIdentifier).Value = r[EmpDayWorkFieldName.DayTypeGUID];
            cmd.Parameters.Add(DbConst.Param.MonthGUID, System.Data.SqlDbType.UniqueIdentifier).Value = r[EmpDayWorkFieldName.MonthGUID];
      
            // The transaction commits only if the procedure succeeds; a failure rolls back by the
            // same name and rethrows.
            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertEmpDayWork);
            cmd.Transaction = trans;

            try
            {
                cmd.ExecuteNonQuery();
                trans.Commit();
                // The GUID returned is the one already in the row, so the caller's key identifies
                // the saved record.
                RValue = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception e)
            {
                string test = e.Message;
                trans.Rollback(DbConst.Trans.UpdateInsertEmpDayWork);
                RValue = Guid.Empty;
                throw e;
            }
            return RValue;
        }

        /// <summary>
        /// Deletes one employee day-work row by key through DbTools. It returns true when no
        /// exception occurs.
        /// </summary>
        public bool EmpDayWork_Delete(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.EmpDayWork, g);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }

        /// <summary>
        /// Returns whatever DbTools.GetRec yields for the employee day-work table and key.
        /// </summary>
        public DataSet EmpDayWork_GetRec(Guid g)
        {
            return DbTools.GetRec(DbConst.Tables.EmpDayWork, g);
        }

        // prcEmpDayWork_GetEmpHourWorkList
        public DataTable EmpDayWork_GetEmpHourWorkList(Guid g)
        {
            // Returns the hour-work rows of one employee day-work record, keyed by its GUID under
            // DbConst.Param.EmpDayWorkGUID.
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {

                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmpDayWork_GetEmpHourWorkList, (SqlConnection)GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.EmpDayWorkGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }

        // prcEmpDayWork_GetReadersList
        public DataTable EmpDayWork_GetReadersList(Guid g)
        {
            // Returns the reader entries linked to one employee day-work record, with the same key
            // parameter as the hour-work list.
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {

                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmpDayWork_GetReadersList, (SqlConnection)GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.EmpDayWorkGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }

        // prcEmpDayWork_GetParamList
        public DataTable EmpDayWork_GetParamList(Guid g)
        {
            // Returns the parameter rows of one employee day-work record through its list
            // procedure.
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {

                sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmpDayWork_GetParamList, (SqlConnection)GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.EmpDayWorkGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;
                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dataSet1.Tables[0];
        }

        public bool EmpDayWork_CalcEmpHourWork(Guid g)
        {
            return false;
        }

        // prcEmpDayWork_SetWorkSys
        public bool EmpDayWork_SetWorkSys(Guid empDayWorkGUID, Guid workSysGUID)
        {
            // Assigns a work-hour system to one employee day-work record inside a named
            // transaction. It returns true after commit and rethrows after rollback.
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcEmpDayWork_SetWorkSys, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(DbConst.Param.EmpDayWorkGUID, System.Data.SqlDbType.UniqueIdentifier).Value = empDayWorkGUID;
            cmd.Parameters.Add(DbConst.Param.WorkHourSysGUID, System.Data.SqlDbType.UniqueIdentifier).Value = workSysGUID;

            // The transaction name comes from DbConst.Trans.SetWorkSysToEmpDayWork, and the catch
            // below rolls back by that same name.
            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.SetWorkSysToEmpDayWork);
            cmd.Transaction = trans;
            bool RValue = false;
            try
            {
                cmd.ExecuteNonQuery();
                trans.Commit();
                RValue = true;
            }
            catch (Exception e)
            {
                trans.Rollback(DbConst.Trans.SetWorkSysToEmpDayWork);
                throw e;
            }
            return RValue;
        }

        // prcEmpDayWork_SetDayType
        public bool EmpDayWork_SetDayType(Guid empDayWorkGUID, Guid dayTypeGUID)
        {
            // Sets the day type of one employee day-work record through a procedure, in a named
            // transaction, returning true after commit.
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcEmpDayWork_SetDayType, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(DbConst.Param.EmpDayWorkGUID, System.Data.SqlDbType.UniqueIdentifier).Value = empDayWorkGUID;
            cmd.Parameters.Add(DbConst.Param.DayTypeGUID, System.Data.SqlDbType.UniqueIdentifier).Value = dayTypeGUID;

            // The transaction is begun and rolled back under the same DbConst.Trans name, so the
            // named Rollback finds it.
            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.SetWorkSysToEmpDayWork);
            cmd.Transaction = trans;
            bool RValue = false;
            try
            {
                cmd.ExecuteNonQuery();
                trans.Commit();
                RValue = true;
            }
            catch (Exception e)
            {
                trans.Rollback(DbConst.Trans.SetWorkSysToEmpDayWork);
                throw e;
            }
            return RValue;
        }
        	

        /// <summary>
        /// Returns the latest reader row for a card strictly before a moment, skipping rows flagged
        /// IsDeleted, or null when there is none. GetNextOut mirrors it forward in time.
        /// </summary>
        public static DataRow GetLastIn(string empCardNum, DateTime date)
        {
            // HH gives the 24-hour clock, so 14:05:09 formats as 14:05:09 rather than 02:05:09.
            // Seconds are kept, and any fraction of a second is dropped.
            string dateTo = date.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
           
            DataSet sqlDataset1 = new DataSet();

            // DateTime < @DateTo excludes an entry at exactly the given second. TOP 1 with a
            // descending sort keeps only the closest earlier entry.
            SqlCommand sqlcommand1 = new SqlCommand("select top 1 * from readers where DateTime < @DateTo and cardnum = @CardNum and IsDeleted = 0 order by DateTime desc", (SqlConnection)(BaseClass.GetConnection()));
            sqlcommand1.CommandType = CommandType.Text;
            sqlcommand1.Parameters.AddWithValue("@DateTo", dateTo);
            // A null card number is sent as an empty string, because AddWithValue with a null
            // value would leave the parameter without a value and the command would fail.
            sqlcommand1.Parameters.AddWithValue("@CardNum", (object)empCardNum ?? string.Empty);

            SqlDataAdapter dataadapter1 = new SqlDataAdapter();
            dataadapter1.SelectCommand = sqlcommand1;
            dataadapter1.Fill(sqlDataset1);

            // Fill creates the table even when nothing matches, so the inner row-count test is
            // what yields null for a card with no earlier entries.
            if (sqlDataset1.Tables.Count > 0)
            {
                if (sqlDataset1.Tables[0].Rows.Count == 0)
                    return null;
                return sqlDataset1.Tables[0].Rows[0];
            }
            else return null;
        }

        /// <summary>
        /// Returns the first undeleted reader row for the card strictly after the given moment, in
        /// ascending time order, or null when none exists.
        /// </summary>
        public static DataRow GetNextOut(string empCardNum, DateTime date)
        {
            string dateTo = date.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

            DataSet sqlDataset1 = new DataSet();

            // DateTime > @DateTo with an ascending sort and TOP 1 picks the nearest later entry;
            // an entry at exactly the given second is skipped.
            SqlCommand sqlcommand1 = new SqlCommand("select top 1 * from readers where DateTime > @DateTo and cardnum = @CardNum and IsDeleted = 0 order by DateTime", (SqlConnection)(BaseClass.GetConnection()));
            sqlcommand1.CommandType = CommandType.Text;
            sqlcommand1.Parameters.AddWithValue("@DateTo", dateTo);
            sqlcommand1.Parameters.AddWithValue("@CardNum", (object)empCardNum ?? string.Empty);

            SqlDataAdapter dataadapter1 = new SqlDataAdapter();
            dataadapter1.SelectCommand = sqlcommand1;
            dataadapter1.Fill(sqlDataset1);

            if (sqlDataset1.Tables.Count > 0)
            {
                if (sqlDataset1.Tables[0].Rows.Count == 0)
                    return null;
                return sqlDataset1.Tables[0].Rows[0];
            }
            else return null;
        }

    
        /// <summary>
        /// On SQL Server it returns every result set of the attendance actions procedure. On Oracle
        /// it builds a three-table DataSet itself: a header row from output parameters, the card's
        /// reader rows, and the manual time-state rows, all for one working-day window.
        /// </summary>
        public static DataSet EmpDay_GetAllAttActions(Guid empGUID, DateTime date, bool Arabic)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
                DataSet dataSet1 = new DataSet();
                try
                {

                    sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmpDay_GetAllAttActions, (SqlConnection)BaseClass.GetConnection());
                    sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID, System.Data.SqlDbType.UniqueIdentifier).Value = empGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.Date, System.Data.SqlDbType.DateTime).Value = date;
                    // The Arabic flag goes as an Int with 1 for true and 0 for false, the same as
                    // in the employee data methods.
                    SqlParameter Param = sqlDataAdapter1.SelectCommand.Parameters.Add("@Arabic", System.Data.SqlDbType.Int);
                    if (Arabic)
                        Param.Value = 1;
                    else
                        Param.Value = 0;
                    sqlDataAdapter1.Fill(dataSet1);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                return dataSet1;
            }
            else
            {
                // The Oracle header table has ten columns named to match what the SQL Server
                // procedure returns. The three time columns and the two integer columns are typed;
                // the rest default to string.
                DataSet myDataSet = new DataSet();
                DataTable tbl = new DataTable();
                tbl.Columns.Add("EmpCode");
                tbl.Columns.Add("EmpName");
                tbl.Columns.Add("EmpCardnum");
                tbl.Columns.Add("DepName");
                tbl.Columns.Add("AttSysName");
                tbl.Columns.Add("StartTime", Type.GetType("System.DateTime"));
                tbl.Columns.Add("EndTime", Type.GetType("System.DateTime"));
                tbl.Columns.Add("DayStart", Type.GetType("System.DateTime"));
                tbl.Columns.Add("ContinueToOut", Type.GetType("System.Int32"));
                tbl.Columns.Add("MinBetweenInOut", Type.GetType("System.Int32"));
                // The first Oracle call returns one employee's header values through output
                // parameters rather than a cursor.
                OracleCommand cmd = new OracleCommand("prcEmpDay_GetAllAttActions", (OracleConnection)GetConnection());
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("EmpGUIDp", OracleType.Raw).Value = empGUID.ToByteArray();
                cmd.Parameters.Add("Datep", OracleType.DateTime).Value = date;
                OracleParameter Param = cmd.Parameters.Add("Arabicp", OracleType.Number);
                if (Arabic)
                    Param.Value = 1;
                else
                    Param.Value = 0;
                // Each VarChar output needs a Size; 250 caps the returned text, and longer values
                // cannot be returned in full.
                OracleParameter Param1 = cmd.Parameters.Add("EmpCode1", OracleType.VarChar);
                Param1.Direction = ParameterDirection.Output;
                Param1.Size = 250;
                OracleParameter Param2 = cmd.Parameters.Add("EmpName1", OracleType.VarChar);
                Param2.Direction = ParameterDirection.Output;
                Param2.Size = 250;
                OracleParameter Param3 = cmd.Parameters.Add("EmpCardNum1", OracleType.VarChar);
                Param3.Direction = ParameterDirection.Output;
                Param3.Size = 250;
                OracleParameter Param4 = cmd.Parameters.Add("DepName1", OracleType.VarChar);
                Param4.Direction = ParameterDirection.Output;
                Param4.Size = 250;
                OracleParameter Param5 = cmd.Parameters.Add("AttSysName1", OracleType.VarChar);
                Param5.Direction = ParameterDirection.Output;
                Param5.Size = 250;
                OracleParameter Param6 = cmd.Parameters.Add("StartTime1", OracleType.DateTime);
                Param6.Direction = ParameterDirection.Output;
                OracleParameter Param7 = cmd.Parameters.Add("EndTime1", OracleType.DateTime);
                Param7.Direction = ParameterDirection.Output;
                OracleParameter Param8 = cmd.Parameters.Add("DayStart1", OracleType.DateTime);
                Param8.Direction = ParameterDirection.Output;
                OracleParameter Param9 = cmd.Parameters.Add("ContinueToOut1", OracleType.Number);
                Param9.Direction = ParameterDirection.Output;
                OracleParameter Param10 = cmd.Parameters.Add("MinBetweenInOut1", OracleType.Number);
                Param10.Direction = ParameterDirection.Output;
                // The card number is an int given a starting value; it gets its real value from
                // the output parameter after the first call and is then used to look up reader
                // rows.
                Int32 EmpCardNum;
                EmpCardNum = 1;
                try
                {
                    // Everything that follows depends on this call filling the output parameters.
                    // A DBNull StartTime or a card number that does not parse throws and ends the
                    // whole method.
                    cmd.ExecuteNonQuery();
                    DataRow row = tbl.NewRow();
                    row["EmpCode"] = Param1.Value;
                    row["EmpName"] = Param2.Value;
                    row["EmpCardNum"] = Param3.Value;
                    // Convert.ToInt32 parses the VarChar output. A non-numeric card number throws
                    // FormatException, and DBNull throws InvalidCastException.
                    EmpCardNum = System.Convert.ToInt32(Param3.Value);
                    row["DepName"] = Param4.Value;
                    row["AttSysName"] = Param5.Value;
                    row["StartTime"] = Param6.Value;
                    row["EndTime"] = Param7.Value;
                    row["DayStart"] = Param8.Value;
                    // The day's start time comes from StartTime1. Only its hour and minute are
                    // used below to place the window.
                    DateTime StartTime = (DateTime)Param6.Value;
                    row["ContinueToOut"] = Param9.Value;
                    row["MinBetweenInOut"] = Param10.Value;
                    tbl.Rows.Add(row);
                    // The window starts at the given date plus the start time and ends 23:59:59
                    // later. For a start at 07:30 it runs from 07:30:00 on that date to 07:29:59
                    // on the next day, assuming date has no time part.
                    DateTime myDate = date;
                    DateTime myNextDate = date;
                    myNextDate = myNextDate.AddHours(23);
                    myNextDate = myNextDate.AddMinutes(59);
                    myNextDate = myNextDate.AddSeconds(59);
                    // Seconds of StartTime are ignored, so a start of 07:30:45 places the window
                    // at 07:30:00.
                    myDate = myDate.AddHours(StartTime.Hour);
                    myDate = myDate.AddMinutes(StartTime.Minute);

                    // Adding the same hour and minute to the end keeps the window exactly one
                    // second short of 24 hours, so a reading at the next day's start falls into
                    // the next window.
                    myNextDate = myNextDate.AddHours(StartTime.Hour);
                    myNextDate = myNextDate.AddMinutes(StartTime.Minute);

               

                    // The second call fetches the card's reader rows inside the window through an
                    // output cursor.
                    cmd = new OracleCommand("prcget_ReadersDate", (OracleConnection)GetConnection());
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add("DateStart1", OracleType.DateTime).Value = myDate;
                    cmd.Parameters.Add("DateEND1", OracleType.DateTime).Value = myNextDate;
                    cmd.Parameters.Add("empcard", OracleType.Number).Value = EmpCardNum;
                    cmd.Parameters.Add("Result", OracleType.Cursor).Direction = ParameterDirection.Output;
                    // RecorderData.GetTableReaders is given the open reader, and the table it
                    // returns becomes the second table of the result.
                    DataTable tbl1 = RecorderData.GetTableReaders(cmd.ExecuteReader());

                    // The time-state table takes the ManualTimeState schema from DbTools and adds
                    // a Name column, so the copy loop below can store each state's name.
                    DataTable timeSTate = DbTools.GetTableSchema(DbConst.Tables.ManualTimeState);
                    timeSTate.Columns.Add("Name");
                    cmd = new OracleCommand("prcget_timestateDate", (OracleConnection)GetConnection());
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add("DateStart", OracleType.DateTime).Value = myDate;
                    cmd.Parameters.Add("DateEND", OracleType.DateTime).Value = myNextDate;
                    cmd.Parameters.Add("daystart", OracleType.DateTime).Value = StartTime;
                    cmd.Parameters.Add("empGUID", OracleType.Raw).Value = empGUID.ToByteArray();
                    cmd.Parameters.Add("Result", OracleType.Cursor).Direction = ParameterDirection.Output;

                    // The cursor rows are copied by hand because the RAW key columns have to be
                    // turned back into Guids before they fit the schema.
                    OracleDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        DataRow rw = timeSTate.NewRow();
                        // Each of the four RAW columns is rebuilt with new Guid(byte[]), which
                        // needs exactly 16 bytes, so a null or wrong-length value throws here.
                        rw["GUID"] = new Guid((Byte[])rdr["GUID"]);
                        rw["Number"] = rdr["Num"];
                        rw["EmpGuid"] = new Guid((Byte[])rdr["EmpGuid"]);
                        rw["TimeStateGuid"] = new Guid((Byte[])rdr["TimeStateGuid"]);
                        rw["StartDate"] = rdr["StartDate"];
                        rw["EndDate"] = rdr["EndDate"];
                        rw["UserGUID"] = new Guid((Byte[])rdr["UserGuid"]);
                        rw["Notes"] = rdr["Notes"];
                        rw["Name"] = rdr["Name"];
                        timeSTate.Rows.Add(rw);
                    }
                    // The table order is fixed: header, readers, then time states. Callers index
                    // the tables by position, so changing this order breaks them.
                    myDataSet.Tables.Add(tbl);
                    myDataSet.Tables.Add(tbl1);
                    myDataSet.Tables.Add(timeSTate);
                }
                catch (Exception e)
                {
                    throw e;
                }
                // The DataSet is returned only after all three tables are in place; any failure
                // before this is rethrown instead.
                return myDataSet;

            }




        }



       



        // prcEmpDay_GetAllAttActions_perTime
        public static DataSet EmpDay_GetAllAttActions_PerTime(Guid empGUID, DateTime date
                                                , DateTime fromTime, DateTime toTime, bool Arabic)
        {
            // SQL Server only, with no database-type branch. It passes the date, a from and to
            // time, and the Arabic flag to the per-time procedure, and returns every result set.
            SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
            DataSet dataSet1 = new DataSet();
            try
            {

                sqlDataAdapter1.SelectCommand = new SqlCommand("prcEmpDay_GetAllAttActions_perTime", (SqlConnection)BaseClass.GetConnection());
                sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID, System.Data.SqlDbType.UniqueIdentifier).Value = empGUID;
                sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.Date, System.Data.SqlDbType.DateTime).Value = date;
                // FromTime and ToTime are sent as full DateTime values, and the procedure decides
                // which parts of them it uses.
                sqlDataAdapter1.SelectCommand.Parameters.Add("@FromTime", System.Data.SqlDbType.DateTime).Value = fromTime;
                sqlDataAdapter1.SelectCommand.Parameters.Add("@ToTime", System.Data.SqlDbType.DateTime).Value = toTime;
                SqlParameter Param = sqlDataAdapter1.SelectCommand.Parameters.Add("@Arabic", System.Data.SqlDbType.Int);
                if (Arabic)
                    Param.Value = 1;
                else
                    Param.Value = 0;

                sqlDataAdapter1.Fill(dataSet1);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dataSet1; ;
        }


       
     
        
        /// <summary>
        /// On SQL Server it calls the action procedure named in DbConst. On Oracle it builds the
        /// same three-table DataSet as EmpDay_GetAllAttActions, step for step.
        /// </summary>
        public static DataSet EmpDay_Getaction(Guid empGUID, DateTime date, bool Arabic)
        {

            // Only the SQL Server branch calls a different procedure from EmpDay_GetAllAttActions;
            // the Oracle branch calls the same prcEmpDay_GetAllAttActions.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
                DataSet dataSet1 = new DataSet();
                try
                {

                    sqlDataAdapter1.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmpDay_Getaction, (SqlConnection)BaseClass.GetConnection());
                    sqlDataAdapter1.SelectCommand.CommandType = CommandType.StoredProcedure;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID, System.Data.SqlDbType.UniqueIdentifier).Value = empGUID;
                    sqlDataAdapter1.SelectCommand.Parameters.Add(DbConst.Param.Date, System.Data.SqlDbType.DateTime).Value = date;

                    SqlParameter Param = sqlDataAdapter1.SelectCommand.Parameters.Add("@Arabic", System.Data.SqlDbType.Int);
                    if (Arabic)
                        Param.Value = 1;
                    else
                        Param.Value = 0;
                    sqlDataAdapter1.Fill(dataSet1);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                return dataSet1;
            }
            else
            {
                // Builds the same ten-column header table as EmpDay_GetAllAttActions, so both
                // methods give callers the same shape on Oracle.
                DataSet myDataSet = new DataSet();
                DataTable tbl = new DataTable();
                tbl.Columns.Add("EmpCode");
                tbl.Columns.Add("EmpName");
                tbl.Columns.Add("EmpCardnum");
                tbl.Columns.Add("DepName");
                tbl.Columns.Add("AttSysName");
                tbl.Columns.Add("StartTime", Type.GetType("System.DateTime"));
                tbl.Columns.Add("EndTime", Type.GetType("System.DateTime"));
                tbl.Columns.Add("DayStart", Type.GetType("System.DateTime"));
                tbl.Columns.Add("ContinueToOut", Type.GetType("System.Int32"));
                tbl.Columns.Add("MinBetweenInOut", Type.GetType("System.Int32"));
                // Output parameters deliver the header values. The card number and start time that
                // come back drive the two later cursor queries.
                OracleCommand cmd = new OracleCommand("prcEmpDay_GetAllAttActions", (OracleConnection)GetConnection());
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("EmpGUIDp", OracleType.Raw).Value = empGUID.ToByteArray();
                cmd.Parameters.Add("Datep", OracleType.DateTime).Value = date;
                OracleParameter Param = cmd.Parameters.Add("Arabicp", OracleType.Number);
                if (Arabic)
                    Param.Value = 1;
                else
                    Param.Value = 0;
                OracleParameter Param1 = cmd.Parameters.Add("EmpCode1", OracleType.VarChar);
                Param1.Direction = ParameterDirection.Output;
                Param1.Size = 250;
                OracleParameter Param2 = cmd.Parameters.Add("EmpName1", OracleType.VarChar);
                Param2.Direction = ParameterDirection.Output;
                Param2.Size = 250;
                OracleParameter Param3 = cmd.Parameters.Add("EmpCardNum1", OracleType.VarChar);
                Param3.Direction = ParameterDirection.Output;
                Param3.Size = 250;
                OracleParameter Param4 = cmd.Parameters.Add("DepName1", OracleType.VarChar);
                Param4.Direction = ParameterDirection.Output;
                Param4.Size = 250;
                OracleParameter Param5 = cmd.Parameters.Add("AttSysName1", OracleType.VarChar);
                Param5.Direction = ParameterDirection.Output;
                Param5.Size = 250;
                OracleParameter Param6 = cmd.Parameters.Add("StartTime1", OracleType.DateTime);
                Param6.Direction = ParameterDirection.Output;
                OracleParameter Param7 = cmd.Parameters.Add("EndTime1", OracleType.DateTime);
                Param7.Direction = ParameterDirection.Output;
                OracleParameter Param8 = cmd.Parameters.Add("DayStart1", OracleType.DateTime);
                Param8.Direction = ParameterDirection.Output;
                OracleParameter Param9 = cmd.Parameters.Add("ContinueToOut1", OracleType.Number);
                Param9.Direction = ParameterDirection.Output;
                OracleParameter Param10 = cmd.Parameters.Add("MinBetweenInOut1", OracleType.Number);
                Param10.Direction = ParameterDirection.Output;
                Int32 EmpCardNum;
                EmpCardNum = 1;
                try
                {
                    // A DBNull start time or a card number that is not numeric throws from the
                    // conversions below, and the exception is rethrown.
                    cmd.ExecuteNonQuery();
                    DataRow row = tbl.NewRow();
                    row["EmpCode"] = Param1.Value;
                    row["EmpName"] = Param2.Value;
                    row["EmpCardNum"] = Param3.Value;
                    EmpCardNum = System.Convert.ToInt32(Param3.Value);
                    row["DepName"] = Param4.Value;
                    row["AttSysName"] = Param5.Value;
                    row["StartTime"] = Param6.Value;
                    row["EndTime"] = Param7.Value;
                    row["DayStart"] = Param8.Value;
                    DateTime StartTime = (DateTime)Param6.Value;
                    row["ContinueToOut"] = Param9.Value;
                    row["MinBetweenInOut"] = Param10.Value;
                    tbl.Rows.Add(row);
                    // Same window as EmpDay_GetAllAttActions: for a start at 22:00 it runs from
                    // 22:00:00 on the date to 21:59:59 the next day.
                    DateTime myDate = date;
                    DateTime myNextDate = date;
                    myNextDate = myNextDate.AddHours(23);
                    myNextDate = myNextDate.AddMinutes(59);
                    myNextDate = myNextDate.AddSeconds(59);
                    myDate = myDate.AddHours(StartTime.Hour);
                    myDate = myDate.AddMinutes(StartTime.Minute);

                    myNextDate = myNextDate.AddHours(StartTime.Hour);
                    myNextDate = myNextDate.AddMinutes(StartTime.Minute);

                 

                    // Reader rows for the card within the computed window, returned through the
                    // Result output cursor.
                    cmd = new OracleCommand("prcget_ReadersDate", (OracleConnection)GetConnection());
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add("DateStart1", OracleType.DateTime).Value = myDate;
                    cmd.Parameters.Add("DateEND1", OracleType.DateTime).Value = myNextDate;
                    cmd.Parameters.Add("empcard", OracleType.Number).Value = EmpCardNum;
                    cmd.Parameters.Add("Result", OracleType.Cursor).Direction = ParameterDirection.Output;
                    DataTable tbl1 = RecorderData.GetTableReaders(cmd.ExecuteReader());

                    DataTable timeSTate = DbTools.GetTableSchema(DbConst.Tables.ManualTimeState);
                    timeSTate.Columns.Add("Name");
                    cmd = new OracleCommand("prcget_timestateDate", (OracleConnection)GetConnection());
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add("DateStart", OracleType.DateTime).Value = myDate;
                    cmd.Parameters.Add("DateEND", OracleType.DateTime).Value = myNextDate;
                    cmd.Parameters.Add("daystart", OracleType.DateTime).Value = StartTime;
                    cmd.Parameters.Add("empGUID", OracleType.Raw).Value = empGUID.ToByteArray();
                    cmd.Parameters.Add("Result", OracleType.Cursor).Direction = ParameterDirection.Output;

                    // Copies each time-state row by hand, converting the four RAW key columns to
                    // Guids and Num to Number.
                    OracleDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        DataRow rw = timeSTate.NewRow();
                        rw["GUID"] = new Guid((Byte[])rdr["GUID"]);
                        rw["Number"] = rdr["Num"];
                        rw["EmpGuid"] = new Guid((Byte[])rdr["EmpGuid"]);
                        rw["TimeStateGuid"] = new Guid((Byte[])rdr["TimeStateGuid"]);
                        rw["StartDate"] = rdr["StartDate"];
                        rw["EndDate"] = rdr["EndDate"];
                        rw["UserGUID"] = new Guid((Byte[])rdr["UserGuid"]);
                        rw["Notes"] = rdr["Notes"];
                        rw["Name"] = rdr["Name"];
                        timeSTate.Rows.Add(rw);
                    }
                    // Tables are added as header, readers, time states, the same positions
                    // EmpDay_GetAllAttActions uses.
                    myDataSet.Tables.Add(tbl);
                    myDataSet.Tables.Add(tbl1);
                    myDataSet.Tables.Add(timeSTate);
                }
                catch (Exception e)
                {
                    throw e;
                }

                return myDataSet;

            }






        }


        #endregion
    }
}
