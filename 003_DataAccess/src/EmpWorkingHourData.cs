/*
 * Moves employee working-time data between DataRows or DataTables and the database, using stored
 * procedures, inline queries and the shared DbTools helpers. Write methods take a DataRow whose
 * column names come from the nested field-name classes, bind each column to a typed SqlCommand
 * parameter, and run one procedure inside a named ReadCommitted transaction that is either
 * committed or rolled back. Read methods with two branches choose one from the static
 * BaseClass.m_DataType. The SQL Server branch fills a DataSet with a SqlDataAdapter. The Oracle
 * branch passes GUIDs as RAW byte arrays and copies a reader into a DataTable it builds itself.
 * The UpdateInsert and calculation methods, and several readers, have only a SQL Server path.
 */
#region Using Derectives

using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OracleClient;
using DataAccess;

#endregion

namespace DataAccess
{
	/// <summary>
	/// Gets GetConnection and the m_DataType switch from BaseClass and declares no instance fields,
	/// so its instance and static methods differ only in how callers reach them.
	/// </summary>
	public class EmpWorkingHourData : BaseClass
	{
        #region EmpHourWorkFieldName

        /// <summary>
        /// Column names of the hour-work row that UpdateInsertEmpHourWork reads. Each one maps to a
        /// DbConst field constant, so callers building the row and the method reading it index the
        /// same columns.
        /// </summary>
        public class EmpHourWorkFieldName
        {
            #region cunstructor

            public EmpHourWorkFieldName()
            { }

            #endregion

            #region field name

            /// <summary>
            /// These statics are set when the class is first used and are not readonly, so
            /// assigning one at runtime changes the column that every later row lookup uses.
            /// </summary>
            public static string GUID = DbConst.Fields.FldGUID;
            public static string EmployeeGUID = DbConst.Fields.FldEmployeeGUID;
            public static string EmpDayWorkGUID = DbConst.Fields.FldEmpDayWorkGUID;
            public static string PeriodGUID = DbConst.Fields.FldPeriodGUID;
            public static string InDateTime = DbConst.Fields.FldInDateTime;
            public static string OutDateTime = DbConst.Fields.FldOutDateTime;

            #endregion

        }

        #endregion
        #region WorkParamFieldName

        /// <summary>
        /// Row columns read by UpdateInsertWorkParam: the key, an integer number and a name that is
        /// sent as VarChar.
        /// </summary>
        public class WorkParamFieldName
        {
            #region cunstructor

            public WorkParamFieldName()
            { }

            #endregion

            #region field name

            public static string GUID = DbConst.Fields.FldGUID;
            public static string Number = DbConst.Fields.FldNumber;
            public static string Name = DbConst.Fields.FldName;
            #endregion

        }

        #endregion
        #region EmpHourWorkParamFieldName

        /// <summary>
        /// Row columns read by UpdateInsertEmpHourWorkParam: a work parameter linked to one
        /// hour-work record, with an integer type and a floating-point value.
        /// </summary>
        public class EmpHourWorkParamFieldName
        {
            #region cunstructor

            public EmpHourWorkParamFieldName()
            { }

            #endregion

            #region field name

            public static string GUID = DbConst.Fields.FldGUID;
            public static string WorkParamGUID = DbConst.Fields.FldWorkParamGUID;
            public static string EmpHourWorkGUID = DbConst.Fields.FldEmpHourWorkGUID;
            public static string Type = DbConst.Fields.FldType;
            public static string Value = DbConst.Fields.FldValue;
            #endregion

        }

        #endregion
        #region EmpDayWorkParamFieldName

        /// <summary>
        /// Row columns read by UpdateInsertEmpDayWorkParam. Its Type holds the same FldType
        /// constant as EmpHourWorkParamFieldName.Type, so either class finds the same row column.
        /// </summary>
        public class EmpDayWorkParamFieldName
        {
            #region cunstructor

            public EmpDayWorkParamFieldName()
            { }

            #endregion

            #region field name

            public static string GUID = DbConst.Fields.FldGUID;
            public static string WorkParamGUID = DbConst.Fields.FldWorkParamGUID;
            public static string EmpDayWorkGUID = DbConst.Fields.FldEmpDayWorkGUID;
            public static string Type = DbConst.Fields.FldType;
            public static string Value=DbConst.Fields.FldValue;
            #endregion

        }

        #endregion
        #region EmpMonthWorkParamFieldName

        /// <summary>
        /// Row columns read by UpdateInsertEmpMonthWorkParam. The value is keyed by month and
        /// employee, not by a day or hour record.
        /// </summary>
        public class EmpMonthWorkParamFieldName
        {
            #region cunstructor

            public EmpMonthWorkParamFieldName()
            { }

            #endregion

            #region field name

            public static string GUID = DbConst.Fields.FldGUID;
            public static string MonthGUID = DbConst.Fields.FldMonthGUID;
            public static string EmployeeGUID = DbConst.Fields.FldEmployeeGUID;
            public static string WorkParamGUID = DbConst.Fields.FldWorkParamGUID;
            public static string Type = DbConst.Fields.FldType;
            public static string Value=DbConst.Fields.FldValue;

            #endregion

        }

        #endregion
        #region Class LastAction

        /// <summary>
        /// Result of the reader-direction lookups: a direction code and the time of the matching
        /// reader record.
        /// </summary>
        public class LastAction
        {
            /// <summary>
            /// The value -1 is what EmployeeMonth_GetLastReaderDirectionBeforDate returns when no
            /// row comes back. The after-date lookup replaces it with 1 before it queries.
            /// </summary>
            public int Direction = -1;
            /// <summary>
            /// MinValue is left in place when no earlier reading exists. The after-date lookup uses
            /// MaxValue instead, so a missing later reading compares as later than any real date.
            /// </summary>
            public DateTime Date = DateTime.MinValue;
        }
        #endregion

        #region cunstructor

        public EmpWorkingHourData()
        {
        }

		#endregion

        #region functions

        #region Reader

        /// <summary>
        /// Builds an empty table in the shape that the Oracle reader loops fill: twelve typed
        /// columns, named as callers index them. IsUsed, IsDeleted and IsManual are Int32 rather
        /// than bool, so callers compare them against numbers. Each call returns a new table, so
        /// one caller can add columns without affecting others, as EmployeeMonth_GetReadersList
        /// does with username.
        /// </summary>
        public static DataTable GetTableSchemaReaders()
        {
            // A DataSet lists the table under this name, taken from DbConst.Tables.Recorder.
            DataTable tbl = new DataTable(DbConst.Tables.Recorder);
                        
            // GUID columns hold System.Guid, so Oracle RAW values have to be converted to Guid
            // before they are assigned, as GetTableReaders does.
            DataColumn colGUID = new DataColumn("GUID", System.Type.GetType("System.Guid")); 
            tbl.Columns.Add(colGUID);

            DataColumn colFileGUID = new DataColumn("FileGUID", System.Type.GetType("System.Guid"));
            tbl.Columns.Add(colFileGUID);

            DataColumn colEmpHourWorkGUID = new DataColumn("EmpHourWorkGUID", System.Type.GetType("System.Guid"));
            tbl.Columns.Add(colEmpHourWorkGUID);

            // The column is named Number here, while the reader column is Num; the copy loops do
            // the rename.
            DataColumn colNumber = new DataColumn("Number", System.Type.GetType("System.Int32"));
            tbl.Columns.Add(colNumber);

            // CardNum is a string in this schema but Int32 in the table that
            // EmployeeMonth_GetReadersList2 builds, so the two Oracle read paths return different
            // types for this column.
            DataColumn colCardNum = new DataColumn("CardNum", System.Type.GetType("System.String"));
            tbl.Columns.Add(colCardNum);

            DataColumn colDateTime = new DataColumn("DateTime", System.Type.GetType("System.DateTime"));
            tbl.Columns.Add(colDateTime);

            DataColumn colDirection = new DataColumn("Direction", System.Type.GetType("System.Int32"));
            tbl.Columns.Add(colDirection);

            DataColumn colRecorderNum = new DataColumn("RecorderNum", System.Type.GetType("System.Int32"));
            tbl.Columns.Add(colRecorderNum);

            DataColumn colIsUsed = new DataColumn("IsUsed", System.Type.GetType("System.Int32"));
            tbl.Columns.Add(colIsUsed);

            DataColumn colIsDeleted = new DataColumn("IsDeleted", System.Type.GetType("System.Int32"));
            tbl.Columns.Add(colIsDeleted);

            DataColumn colIsManual = new DataColumn("IsManual", System.Type.GetType("System.Int32"));
            tbl.Columns.Add(colIsManual);

            DataColumn colUserGUID = new DataColumn("UserGUID", System.Type.GetType("System.Guid"));
            tbl.Columns.Add(colUserGUID);

            return tbl;
        }
        
        /// <summary>
        /// Reads an already executed Oracle reader to its end and copies it into a fresh table from
        /// GetTableSchemaReaders, one row per record. The reader is not closed here; closing it is
        /// up to the caller.
        /// </summary>
        public static DataTable GetTableReaders(OracleDataReader odr)
        {
            DataTable tbl = GetTableSchemaReaders();

            DataRow r = null;
            while (odr.Read())
            {
                r=tbl.NewRow();
                // A RAW value arrives as byte[]. new Guid(byte[]) needs exactly 16 bytes and reads
                // them in the order Guid.ToByteArray writes them; for example,
                // 00112233-4455-6677-8899-aabbccddeeff becomes 33 22 11 00 55 44 77 66 88 99 AA BB
                // CC DD EE FF. A NULL column arrives as DBNull, and the byte[] cast then throws
                // InvalidCastException.
                r["GUID"]=new Guid((byte[])odr["GUID"]);
                r["FileGUID"]=new Guid((byte[])odr["FileGUID"]);
                r["EmpHourWorkGUID"]=new Guid((byte[])odr["EmpHourWorkGUID"]);
                // The source column Num lands in Number. DataRow converts the provider value to
                // Int32 and throws ArgumentException if it cannot.
                r["Number"]=odr["Num"];
                r["CardNum"]=odr["CardNum"];
                r["DateTime"]=odr["DateTime"];
                r["Direction"]=odr["Direction"];
                r["RecorderNum"]=odr["RecorderNum"];
                r["IsUsed"]=odr["IsUsed"];
                r["IsDeleted"]=odr["IsDeleted"];
                r["IsManual"]=odr["IsManual"];
                // UserGUID goes through the same byte[] conversion, so one row with no user ends
                // the whole read with an exception.
                r["UserGUID"]=new Guid ((byte[])odr["UserGUID"]);
    
                // Rows.Add checks column types and constraints. Rows are added in the order the
                // reader returns them.
                tbl.Rows.Add(r);
            }
            return tbl;
        }


		#endregion

        #region Hour Work

        /// <summary>
        /// Sends one hour-work row to the update-or-insert procedure and returns the GUID already
        /// in the row, not a value produced by the database, so the caller must fill the GUID
        /// column first. All six parameters are bound straight from the row, and DBNull values go
        /// to the server as SQL NULL.
        /// </summary>
        public Guid UpdateInsertEmpHourWork(DataRow r)
        {
            Guid res;

			// The as-cast yields null if GetConnection returns anything other than a
			// SqlConnection. BeginTransaction below also needs the connection to be open already.
			SqlConnection myConnection = GetConnection() as SqlConnection;

			SqlCommand myCommand = new SqlCommand(DbConst.StoredProcedure.PrcEmpHourWork_UpdateInsert , myConnection);
			myCommand.CommandType = CommandType.StoredProcedure ;
			// Boxed row values are bound as they are. A value that cannot become UniqueIdentifier
			// or DateTime fails inside ExecuteNonQuery, within the try, so the transaction is
			// rolled back.
			myCommand.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[EmpHourWorkFieldName.GUID]; 
			myCommand.Parameters.Add(DbConst.Param.EmployeeGUID ,SqlDbType.UniqueIdentifier).Value = r[EmpHourWorkFieldName.EmployeeGUID] ; 
			myCommand.Parameters.Add(DbConst.Param.EmpDayWorkGUID ,SqlDbType.UniqueIdentifier).Value=r[EmpHourWorkFieldName.EmpDayWorkGUID] ;
			myCommand.Parameters.Add(DbConst.Param.PeriodGUID , SqlDbType.UniqueIdentifier).Value=r[EmpHourWorkFieldName.PeriodGUID] ;
			myCommand.Parameters.Add(DbConst.Param.InDateTime , SqlDbType.DateTime).Value=r[EmpHourWorkFieldName.InDateTime] ;
			myCommand.Parameters.Add(DbConst.Param.OutDateTime , SqlDbType.DateTime).Value=r[EmpHourWorkFieldName.OutDateTime] ;
								
			// The transaction is named with DbConst.Trans.UpdateInsertEmpHourWork, and the
			// rollback passes the same name, which undoes the whole transaction. A SqlCommand on a
			// connection with a pending local transaction must have its Transaction set, which the
			// next line does.
			SqlTransaction myTrans = myConnection.BeginTransaction(IsolationLevel.ReadCommitted ,DbConst.Trans.UpdateInsertEmpHourWork );
			myCommand.Transaction = myTrans;
			
			
			try 
			{
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
                // Read after Commit through DbConst.Fields.FldGUID, the same constant that
                // EmpHourWorkFieldName.GUID holds. The cast throws if the column holds DBNull or a
                // non-Guid value.
                res = (Guid)r[DbConst.Fields.FldGUID]; 
			} 
			catch (Exception e) 
			{
                string msg = e.Message;
				// Rolling back before rethrowing ends the open transaction on the connection.
				// Because the exception then reaches the caller, the method returns a value only
				// on success.
				myTrans.Rollback(DbConst.Trans.UpdateInsertEmpHourWork );
				res = Guid.Empty;
                throw e;
            }
            return res;
		}



        /// <summary>
        /// Deletes the EmpHourWork record with this key through DbTools.DeleteRec and returns true
        /// once that call returns. A failure reaches the caller as an exception, never as false.
        /// </summary>
        public bool DeleteEmpHourWork(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.EmpHourWork, g);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }


        /// <summary>
        /// Fetches one EmpHourWork record by key through DbTools.GetRec and returns the DataSet as
        /// DbTools builds it.
        /// </summary>
        public DataSet GetEmpHourWorkRec(Guid g)
        {
            return DbTools.GetRec(DbConst.Tables.EmpHourWork, g);
        }


        #endregion

        #region WorkParam

        /// <summary>
        /// Same steps as UpdateInsertEmpHourWork, applied to the work-parameter master row. The
        /// number is sent as Int, the name as VarChar, and the row's own GUID is returned on
        /// success.
        /// </summary>
        public Guid UpdateInsertWorkParam(DataRow r)
        {
            Guid res;

            SqlConnection myConnection = GetConnection() as SqlConnection;

            SqlCommand myCommand = new SqlCommand(DbConst.StoredProcedure.PrcWorkParam_UpdateInsert, myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[WorkParamFieldName.GUID];
            myCommand.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[WorkParamFieldName.Number];
            // No size is given for VarChar, so SqlClient takes the size from the value when the
            // command runs.
            myCommand.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[WorkParamFieldName.Name];

            SqlTransaction myTrans = myConnection.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertWorkParam);
            myCommand.Transaction = myTrans;


            try
            {
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
                res = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception e)
            {
                string msg = e.Message;
                myTrans.Rollback(DbConst.Trans.UpdateInsertWorkParam);
                res = Guid.Empty;
                throw e;
            }
            return res;
        }



        /// <summary>
        /// Deletes the WorkParam record by key through DbTools.DeleteRec. It returns true when the
        /// call completes; errors come back as exceptions.
        /// </summary>
        public bool DeleteWorkParam(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.WorkParam, g);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }


        /// <summary>
        /// Fetches one WorkParam record by key through DbTools.GetRec.
        /// </summary>
        public DataSet GetWorkParamRec(Guid g)
        {
            return DbTools.GetRec(DbConst.Tables.WorkParam, g);
        }


        #endregion

        #region EmpHourWorkParam

        /// <summary>
        /// Writes a parameter value at the hour level, linking a WorkParam to an EmpHourWork record
        /// by their GUIDs. Value is sent as Float, a double-precision type on SQL Server, so a
        /// decimal in the row is converted to double.
        /// </summary>
        public Guid UpdateInsertEmpHourWorkParam(DataRow r)
        {
            Guid res;

            SqlConnection myConnection = GetConnection() as SqlConnection;

            SqlCommand myCommand = new SqlCommand(DbConst.StoredProcedure.PrcEmpHourWorkParam_UpdateInsert, myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[EmpHourWorkParamFieldName.GUID];
            myCommand.Parameters.Add(DbConst.Param.WorkParamGUID, SqlDbType.UniqueIdentifier).Value = r[EmpHourWorkParamFieldName.WorkParamGUID];
            myCommand.Parameters.Add(DbConst.Param.EmpHourWorkGUID, SqlDbType.UniqueIdentifier).Value = r[EmpHourWorkParamFieldName.EmpHourWorkGUID];
            myCommand.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = r[EmpHourWorkParamFieldName.Type];
            myCommand.Parameters.Add(DbConst.Param.Value, SqlDbType.Float).Value = r[EmpHourWorkParamFieldName.Value];

            SqlTransaction myTrans = myConnection.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertEmpHourWorkParam);
            myCommand.Transaction = myTrans;


            try
            {
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
                res = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception e)
            {
                string msg = e.Message;
                myTrans.Rollback(DbConst.Trans.UpdateInsertEmpHourWorkParam);
                res = Guid.Empty;
                throw e;
            }
            return res;
        }



        /// <summary>
        /// Deletes the EmpHourWorkParam record by key; it returns true or throws.
        /// </summary>
        public bool DeleteEmpHourWorkParam(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.EmpHourWorkParam, g);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }


        /// <summary>
        /// Fetches one EmpHourWorkParam record by key through DbTools.GetRec.
        /// </summary>
        public DataSet GetEmpHourWorkParamRec(Guid g)
        {
            return DbTools.GetRec(DbConst.Tables.EmpHourWorkParam, g);
        }


        #endregion

        #region EmpDayWorkParam

        /// <summary>
        /// Writes a parameter value at the day level, tied to an EmpDayWork record instead of an
        /// hour record. The transaction steps and the return value are the same as for the
        /// hour-level write.
        /// </summary>
        public Guid UpdateInsertEmpDayWorkParam(DataRow r)
        {
            Guid res;

            SqlConnection myConnection = GetConnection() as SqlConnection;

            SqlCommand myCommand = new SqlCommand(DbConst.StoredProcedure.PrcEmpDayWorkParam_UpdateInsert, myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[EmpDayWorkParamFieldName.GUID];
            myCommand.Parameters.Add(DbConst.Param.WorkParamGUID, SqlDbType.UniqueIdentifier).Value = r[EmpDayWorkParamFieldName.WorkParamGUID];
            myCommand.Parameters.Add(DbConst.Param.EmpDayWorkGUID, SqlDbType.UniqueIdentifier).Value = r[EmpDayWorkParamFieldName.EmpDayWorkGUID];
            // Type is read through EmpHourWorkParamFieldName. Both classes map Type to
            // DbConst.Fields.FldType, so this reads the same column of the row.
            myCommand.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = r[EmpHourWorkParamFieldName.Type];
            myCommand.Parameters.Add(DbConst.Param.Value, SqlDbType.Float).Value = r[EmpDayWorkParamFieldName.Value];
            
            SqlTransaction myTrans = myConnection.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertEmpDayWorkParam);
            myCommand.Transaction = myTrans;


            try
            {
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
                res = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception e)
            {
                string msg = e.Message;
                myTrans.Rollback(DbConst.Trans.UpdateInsertEmpDayWorkParam);
                res = Guid.Empty;
                throw e;
            }
            return res;
        }



        /// <summary>
        /// Deletes the EmpDayWorkParam record by key; it returns true or throws.
        /// </summary>
        public bool DeleteEmpDayWorkParam(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.EmpDayWorkParam, g);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }


        /// <summary>
        /// Fetches one EmpDayWorkParam record by key through DbTools.GetRec.
        /// </summary>
        public DataSet GetEmpDayWorkParamRec(Guid g)
        {
            return DbTools.GetRec(DbConst.Tables.EmpDayWorkParam, g);
        }


        #endregion

        #region EmpMonthWorkParam

        /// <summary>
        /// Writes a parameter value at the month level, keyed by month, employee and work
        /// parameter. The transaction steps and the return value match the other UpdateInsert
        /// methods.
        /// </summary>
        public Guid UpdateInsertEmpMonthWorkParam(DataRow r)
        {
            Guid res;
            SqlConnection myConnection = GetConnection() as SqlConnection;
            SqlCommand myCommand = new SqlCommand(DbConst.StoredProcedure.PrcEmpMonthWorkParam_UpdateInsert, myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;
            myCommand.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[EmpMonthWorkParamFieldName.GUID];
            myCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = r[EmpMonthWorkParamFieldName.MonthGUID];
            myCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = r[EmpMonthWorkParamFieldName.EmployeeGUID];
            myCommand.Parameters.Add(DbConst.Param.WorkParamGUID, SqlDbType.UniqueIdentifier).Value = r[EmpMonthWorkParamFieldName.WorkParamGUID];
            // As in the day-level write, Type is looked up through EmpHourWorkParamFieldName,
            // which resolves to the same FldType column.
            myCommand.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = r[EmpHourWorkParamFieldName.Type];
            myCommand.Parameters.Add(DbConst.Param.Value, SqlDbType.Float).Value = r[EmpMonthWorkParamFieldName.Value];
            
            SqlTransaction myTrans = myConnection.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertEmpMonthWorkParam);
            myCommand.Transaction = myTrans;


            try
            {
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
                res = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception e)
            {
                string msg = e.Message;
                myTrans.Rollback(DbConst.Trans.UpdateInsertEmpMonthWorkParam);
                res = Guid.Empty;
                throw e;
            }
            return res;
        }



        /// <summary>
        /// Deletes the EmpMonthWorkParam record by key; it returns true or throws.
        /// </summary>
        public bool DeleteEmpMonthWorkParam(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.EmpMonthWorkParam, g);
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }


        /// <summary>
        /// Fetches one EmpMonthWorkParam record by key through DbTools.GetRec.
        /// </summary>
        public DataSet GetEmpMonthWorkParamRec(Guid g)
        {
            return DbTools.GetRec(DbConst.Tables.EmpMonthWorkParam, g);
        }


        #endregion

       #region Employee Month

        #region EmployeeMonth_GetReadersList


        /// <summary>
        /// Returns the reader records of one employee for one month, with deleted records included
        /// when getDeleted is true. SQL Server returns the procedure's first result set as it
        /// comes. On Oracle the rows are copied into the GetTableSchemaReaders shape plus a
        /// username column.
        /// </summary>
        public DataTable EmployeeMonth_GetReadersList(Guid monthGUID, Guid empGUID, bool getDeleted)
        {

            // m_DataType is static on BaseClass, so the branch follows the database choice for the
            // whole process, not anything on this instance.
            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlDataAdapter dAdapter = new SqlDataAdapter();
                DataSet dt = new DataSet();

                try
                {

                    dAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_GetReadersList, (SqlConnection)GetConnection());
                    dAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = monthGUID;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.GetDeleted, SqlDbType.Bit).Value = getDeleted;


                    // Fill opens the connection for the call if it is closed. If the procedure
                    // returns no result set, the DataSet has no tables and Tables[0] below throws
                    // IndexOutOfRangeException.
                    dAdapter.Fill(dt);
                }

                catch (Exception e)
                {
                    throw e;
                }

                return dt.Tables[0];
            }
            else
            {
                DataSet dt = new DataSet();

                try
                {
                    // The Oracle procedure name here is a literal, not a DbConst constant.
                    // OracleClient binds procedure arguments by name, so the P-suffixed parameter
                    // names must match the procedure's declared arguments.
                    OracleCommand cmd = new OracleCommand("prcEmpMnth_GetReadersList", (OracleConnection)GetConnection());
                    cmd.CommandType = CommandType.StoredProcedure;
                    // GUIDs go to the server as RAW byte arrays in ToByteArray order, which is the
                    // order new Guid(byte[]) reads back in the loop below.
                    cmd.Parameters.Add("MonthGUIDP", OracleType.Raw).Value = monthGUID.ToByteArray();
                    cmd.Parameters.Add("EmployeeGUIDP", OracleType.Raw).Value = empGUID.ToByteArray();
                    cmd.Parameters.Add("GetDeletedP", OracleType.Number).Value = getDeleted;
                    // The procedure returns its rows through this output REF CURSOR, and
                    // ExecuteReader reads from that cursor.
                    cmd.Parameters.Add("Result", OracleType.Cursor).Direction = ParameterDirection.Output;

                    OracleDataReader reader = cmd.ExecuteReader();

                    DataTable tbl = GetTableSchemaReaders();
                    // Added as a string column on top of the shared schema. The loop assigns it as
                    // UserName, which works because DataTable column lookup ignores case when no
                    // two columns differ only by case.
                    tbl.Columns.Add("username");

                    DataRow r = null;
                    while (reader.Read())
                    {
                        r = tbl.NewRow();
                        r["GUID"] = new Guid((byte[])reader["GUID"]);
                        r["FileGUID"] = new Guid((byte[])reader["FileGUID"]);
                        r["EmpHourWorkGUID"] = new Guid((byte[])reader["EmpHourWorkGUID"]);
                        r["Number"] = reader["Num"];
                        r["CardNum"] = reader["CardNum"];
                        r["DateTime"] = reader["DateTime"];
                        r["Direction"] = reader["Direction"];
                        r["RecorderNum"] = reader["RecorderNum"];
                        r["IsUsed"] = reader["IsUsed"];
                        r["IsDeleted"] = reader["IsDeleted"];
                        r["IsManual"] = reader["IsManual"];
                        r["UserGUID"] = new Guid((byte[])reader["UserGUID"]);
                        r["UserName"] =  reader["UserName"];
                        tbl.Rows.Add(r);
                    }


                    return tbl;
                }

                catch (Exception e)
                {
                    throw e;
                }
            }
        }


        #endregion

        #region EmployeeMonth_GetReadersList2

        /// <summary>
        /// Date-range form of EmployeeMonth_GetReadersList: reader records of one employee between
        /// StartDate and EndDate. Because it is static, callers need no instance. Its Oracle branch
        /// builds its own table, named Readers, instead of calling GetTableSchemaReaders, and that
        /// table has no username column.
        /// </summary>
        public static DataTable EmployeeMonth_GetReadersList2(DateTime StartDate, DateTime EndDate, Guid empGUID, bool getDeleted)
        {
            if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlDataAdapter dAdapter = new SqlDataAdapter();
                DataSet dt = new DataSet();

                try
                {

                    dAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_GetReadersList2, (SqlConnection)GetConnection());
                    dAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;

                    // Both bounds are sent as full DateTime values; the procedure decides whether
                    // they are inclusive.
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate, SqlDbType.DateTime).Value = StartDate;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate, SqlDbType.DateTime).Value = EndDate;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.GetDeleted, SqlDbType.Bit).Value = getDeleted;

                    dAdapter.Fill(dt);
                }

                catch (Exception e)
                {
                    throw e;
                }

                return dt.Tables[0];
            }
            else
            {
                DataTable tbl = new DataTable("Readers");

                DataColumn colGUID = new DataColumn("GUID", System.Type.GetType("System.Guid"));
                tbl.Columns.Add(colGUID);

                DataColumn colFileGUID = new DataColumn("FileGUID", System.Type.GetType("System.Guid"));
                tbl.Columns.Add(colFileGUID);

                // Some column names are cased differently from the shared schema, such as
                // EMPHOURWORKGUID and ISManual. The mixed-case indexers in the loop still find
                // them, but code that reads ColumnName sees these spellings.
                DataColumn colEmpHourWorkGUID = new DataColumn("EMPHOURWORKGUID", System.Type.GetType("System.Guid"));
                tbl.Columns.Add(colEmpHourWorkGUID);

                DataColumn colNumber = new DataColumn("Number", System.Type.GetType("System.Int32"));
                tbl.Columns.Add(colNumber);

                // CardNum is Int32 here, so each reader value is converted on assignment, and a
                // non-numeric card number makes the assignment throw ArgumentException.
                DataColumn colCardNum = new DataColumn("CardNum", System.Type.GetType("System.Int32"));
                tbl.Columns.Add(colCardNum);

                DataColumn colDateTime = new DataColumn("DateTime", System.Type.GetType("System.DateTime"));
                tbl.Columns.Add(colDateTime);

                DataColumn colDirection = new DataColumn("Direction", System.Type.GetType("System.Int32"));
                tbl.Columns.Add(colDirection);

                DataColumn colRecorderNum = new DataColumn("RecorderNum", System.Type.GetType("System.Int32"));
                tbl.Columns.Add(colRecorderNum);

                DataColumn colIsUsed = new DataColumn("IsUsed", System.Type.GetType("System.Int32"));
                tbl.Columns.Add(colIsUsed);

                DataColumn colIsDeleted = new DataColumn("IsDeleted", System.Type.GetType("System.Int32"));
                tbl.Columns.Add(colIsDeleted);

                DataColumn colIsManual = new DataColumn("ISManual", System.Type.GetType("System.Int32"));
                tbl.Columns.Add(colIsManual);

                DataColumn colUserGUID = new DataColumn("UserGUID", System.Type.GetType("System.Guid"));
                tbl.Columns.Add(colUserGUID);

                // This branch uses a shortened literal procedure name and parameter names ending
                // in p. They are bound by name, so they must match the arguments declared in the
                // Oracle schema.
                OracleCommand cmd = new OracleCommand("prcEmpMonth_GetReaderLst2", (OracleConnection)GetConnection());

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add("FromDatep", OracleType.DateTime).Value = StartDate;
                cmd.Parameters.Add("ToDatep", OracleType.DateTime).Value = EndDate;
                cmd.Parameters.Add("EmployeeGUIDp", OracleType.Raw).Value = empGUID.ToByteArray();
                cmd.Parameters.Add("GetDeletedp", OracleType.Number).Value = getDeleted;

                // As in EmployeeMonth_GetReadersList, the rows come back through this output
                // cursor.
                cmd.Parameters.Add("Result", OracleType.Cursor).Direction = ParameterDirection.Output;

                try
                {
                    OracleDataReader reader = cmd.ExecuteReader();

                    DataRow r = null;
                    while (reader.Read())
                    {
                        r = tbl.NewRow();
                        // Guid and UserGuid resolve to the GUID and UserGUID columns through
                        // case-insensitive lookup.
                        r["Guid"] = new Guid((byte[])reader["GUID"]);
                        r["FileGUID"] = new Guid((byte[])reader["FileGUID"]);
                        r["EmpHourWorkGUID"] = new Guid((byte[])reader["EmpHourWorkGUID"]);
                        r["Number"] = reader["Num"];
                        r["CardNum"] = reader["CardNum"];
                        r["DateTime"] = reader["DateTime"];
                        r["Direction"] = reader["Direction"];
                        r["RecorderNum"] = reader["RecorderNum"];
                        r["IsUsed"] = reader["IsUsed"];
                        r["IsDeleted"] = reader["IsDeleted"];
                        r["ISManual"] = reader["ISManual"];
                        r["UserGuid"] = new Guid((byte[])reader["UserGuid"]);

                        tbl.Rows.Add(r);
                    }


                    return tbl;
                }

                catch (Exception e)
                {
                    throw e;
                }
            }
        }


		#endregion

        #region EmployeeMonth_GetManualTimeStatesList


        /// <summary>
        /// Returns the manual time-state entries of one employee that start or end inside the date
        /// range, each with its time-state name and flag. SQL Server runs a stored procedure, while
        /// Oracle runs an inline query joined with TimeState.
        /// </summary>
        public static DataTable EmployeeMonth_GetManualTimeStatesList(DateTime startDate,DateTime endDate, Guid empGUID)
        {
            if ( BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlDataAdapter dAdapter = new SqlDataAdapter();

                DataSet dt = new DataSet();

                try
                {
                    dAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcManualTimeState_GetListOfEmployee, (SqlConnection)GetConnection());
                    dAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate, SqlDbType.DateTime).Value =startDate;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate, SqlDbType.DateTime).Value = endDate;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

                    dAdapter.Fill(dt);
                }

                catch (Exception e)
                {
                    throw e;
                }

                return dt.Tables[0];
            }
            else
            {
                DataTable tbl = new DataTable();
                try
                {
                    // The Oracle query is assembled as text, but every input is bound as a named
                    // parameter rather than inserted into the text.
                    OracleCommand cmd = new OracleCommand("", (OracleConnection)GetConnection());
                    cmd.CommandText = "SELECT m.GUID  GUID,m.StartDate  InDateTime,m.EndDate  OutDateTime,m.Num Num,";
                    cmd.CommandText += "ts.FlagValue  Flag,ts.Name  TimeStateName FROM	ManualTimeState  m , TimeState  ts";
                    // A record is selected when its start or its end lies between FromDate and
                    // ToDate, so one that starts before the range and ends after it matches
                    // neither test. Rows whose EmpGUID equals the empty GUID are returned for
                    // every employee, alongside the employee's own rows. FromDate and ToDate each
                    // appear twice, and one parameter of each name serves both uses.
                    cmd.CommandText += "  where (m.TimeStateGUID = ts.GUID ) and" +
                        "((m.StartDate Between :FromDate AND :ToDate )OR" +
                    " ( m.EndDate Between :FromDate AND :ToDate ))" +
                        " AND(m.EmpGUID = :EmpGUID OR m.EmpGUID = :EmptyGUID)";
                    // Rebuilding the DateTime from its parts drops fractional seconds, so
                    // 10:15:30.750 becomes 10:15:30 and each bound moves earlier by less than a
                    // second. The rebuilt value has Kind Unspecified.
                    cmd.Parameters.Add("FromDate", OracleType.DateTime).Value = new DateTime(startDate.Year, startDate.Month, startDate.Day, startDate.Hour, startDate.Minute, startDate.Second);
                    cmd.Parameters.Add("ToDate", OracleType.DateTime).Value = new DateTime(endDate.Year, endDate.Month, endDate.Day, endDate.Hour, endDate.Minute, endDate.Second);
                    // Both GUIDs go through GetOracleString and are bound as VarChar, unlike the
                    // RAW byte-array binds used by the procedure calls.
                    cmd.Parameters.Add("EmpGUID", OracleType.VarChar).Value = GetOracleString(empGUID);
                    cmd.Parameters.Add("EmptyGUID", OracleType.VarChar).Value = GetOracleString(Guid.Empty);

                    OracleDataReader reader = cmd.ExecuteReader();

                    // The columns are declared by hand rather than taken from the reader's
                    // metadata, so the table shape stays fixed whatever the query returns.
                    tbl.Columns.Add("Guid", System.Type.GetType("System.Guid"));
                    tbl.Columns.Add("InDateTime", System.Type.GetType("System.DateTime"));
                    tbl.Columns.Add("OutDateTime", System.Type.GetType("System.DateTime"));
                    tbl.Columns.Add("Number", System.Type.GetType("System.Int32"));
                    // Flag is Int64 and Number is Int32. Assignment converts the reader's numeric
                    // values and throws if a value does not fit.
                    tbl.Columns.Add("Flag", System.Type.GetType("System.Int64"));
                    tbl.Columns.Add("TimeStateName", System.Type.GetType("System.String"));

                    DataRow r = null;
                    while (reader.Read())
                    {
                        r = tbl.NewRow();
                        // The GUID column comes back as RAW bytes and is converted the same way as
                        // in the other Oracle paths.
                        r["Guid"] = new Guid((byte[])reader["Guid"]);
                        r["InDateTime"] = reader["InDateTime"];
                        r["OutDateTime"] = reader["OutDateTime"];
                        r["Number"] = reader["Num"];
                        r["Flag"] = reader["Flag"];
                        r["TimeStateName"] = reader["TimeStateName"];
                        tbl.Rows.Add(r);
                    }
                }

                catch (Exception e)
                {
                    throw e;
                }

                return tbl;
            }
        }


        #endregion

        #region EmployeeMonth_GetManualDelTimeStatesList


        /// <summary>
        /// SQL Server counterpart of EmployeeMonth_GetManualTimeStatesList for deleted manual time
        /// states. It does not check m_DataType and casts GetConnection straight to SqlConnection,
        /// so it can only be called on the SQL Server back end; any other connection type throws
        /// InvalidCastException.
        /// </summary>
        public static DataTable EmployeeMonth_GetManualDelTimeStatesList(DateTime startDate, DateTime endDate, Guid empGUID)
        {

            SqlDataAdapter dAdapter = new SqlDataAdapter();

            DataSet dt = new DataSet();

            try
            {
                dAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcManualDelTimeState_GetListOfEmployee, (SqlConnection)GetConnection());
                dAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.FromDate, SqlDbType.DateTime).Value = startDate;
                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.ToDate, SqlDbType.DateTime).Value = endDate;
                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

                dAdapter.Fill(dt);
            }

            catch (Exception e)
            {
                throw e;
            }

            return dt.Tables[0];

        }


        #endregion

        #region GetLastData


        /// <summary>
        /// Finds the employee's earliest reader record strictly after dt, matched to the employee
        /// through the Employee table's CardNum, and returns its direction and time. If there is no
        /// later record it returns Direction 1 and Date DateTime.MaxValue. The query uses T-SQL TOP
        /// and a SqlConnection cast, so it runs only on SQL Server.
        /// </summary>
        public static LastAction EmployeeMonth_GetFirstReaderDirectionAfterDate(DateTime dt, Guid empGUID)
        {

            // TOP 1 with an ascending ORDER BY on DateTime returns the first later reading. When
            // two readings share the same instant, the server picks which one comes back.
            string query = "SELECT TOP 1 Direction, DateTime FROM vwReaders AS r INNER JOIN Employee as e on e.CardNum = r.CardNum WHERE e.GUID = @EmpGUID" +
                    " AND [DateTime] > @DateTime ORDER BY r.DateTime";

            SqlCommand cmd = new SqlCommand(query, (SqlConnection)GetConnection());
            // new SqlParameter(name, value) takes its type from the value, so the Guid becomes
            // UniqueIdentifier and the DateTime becomes DateTime.
            cmd.Parameters.Add(new SqlParameter("@EmpGUID", empGUID));
            cmd.Parameters.Add(new SqlParameter("@DateTime", dt));
            SqlDataReader sdr = null;
            LastAction ret = new LastAction();
            // Defaults for when no later reading exists. They replace LastAction's own -1 and
            // MinValue.
            ret.Direction = 1;
            ret.Date = DateTime.MaxValue;
            try
            {
                sdr = cmd.ExecuteReader();                
                if (sdr.Read())
                {
                    // GetInt32 and GetDateTime need non-NULL values of exactly those SQL types. A
                    // NULL Direction throws SqlNullValueException, and a column of another type
                    // throws InvalidCastException.
                    ret.Direction = sdr.GetInt32(0);
                    ret.Date = sdr.GetDateTime(1);
                }
            }
            finally
            {
                // Closing the reader in finally releases it on both success and failure, so the
                // connection can run another command. With no catch block, exceptions still reach
                // the caller.
                if (sdr != null)
                    sdr.Close();
            }

            return ret;
        }


        /// <summary>
        /// Returns the employee's last reader record before dt, using a stored procedure. With no
        /// row, LastAction keeps its defaults, Direction -1 and Date MinValue; a row with a NULL
        /// Direction gives 0. On Oracle the method returns null, so callers must check for null
        /// before reading its fields.
        /// </summary>
        public LastAction EmployeeMonth_GetLastReaderDirectionBeforDate(DateTime dt, Guid empGUID)
        {

            if ( BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
            {
                SqlDataAdapter dAdapter = new SqlDataAdapter();
                DataSet dt1 = new DataSet();

                try
                {
                    dAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_GetLastReaderDirectionBeforDate, (SqlConnection)GetConnection());
                    dAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.DateTime, SqlDbType.DateTime).Value = dt;
                    dAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

                    dAdapter.Fill(dt1);
                }

                catch (Exception e)
                {
                    throw e;
                }

                LastAction ret = new LastAction();
                // Both counts are checked because Fill adds no table when the procedure returns no
                // result set.
                if (dt1.Tables.Count > 0 && dt1.Tables[0].Rows.Count > 0)
                {
                    // The unboxing cast requires the column to be exactly int; a smallint or
                    // bigint column throws InvalidCastException.
                    ret.Direction = dt1.Tables[0].Rows[0].IsNull("Direction") ? 0 : (int)dt1.Tables[0].Rows[0]["Direction"];
                    // DateTime is not checked for NULL, so a NULL value throws
                    // InvalidCastException when it is unboxed.
                    ret.Date = (DateTime)dt1.Tables[0].Rows[0]["DateTime"];
                }

                return ret;
            }
            else
            {
                return null;
            }
        }


        #endregion

        #region EmployeeMonth_GetEmpDayWorkList



        /// <summary>
        /// Returns the employee's day-work records for the month, taken from the procedure's first
        /// result set. There is no Oracle branch.
        /// </summary>
        public DataTable EmployeeMonth_GetEmpDayWorkList(Guid monthGUID, Guid empGUID)
        {

            SqlDataAdapter dAdapter = new SqlDataAdapter();
            DataSet dt = new DataSet();

            try
            {

                dAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_GetEmpDayWorkList, (SqlConnection)GetConnection());
                dAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;

                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = monthGUID;
                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

                dAdapter.Fill(dt);
            }

            catch (Exception e)
            {
                throw e;
            }

            return dt.Tables[0];
        }


        #endregion

        #region EmployeeMonth_GetDayWorkParamList



        /// <summary>
        /// Returns the day-level parameter values of the employee for the month, from the
        /// procedure's first result set. The method is SQL Server only.
        /// </summary>
        public DataTable EmployeeMonth_GetDayWorkParamList(Guid monthGUID, Guid empGUID)
        {

            SqlDataAdapter dAdapter = new SqlDataAdapter();
            DataSet dt = new DataSet();

            try
            {

                dAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_GetDayWorkParamList, (SqlConnection)GetConnection());
                dAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;

                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = monthGUID;
                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

                dAdapter.Fill(dt);
            }

            catch (Exception e)
            {
                throw e;
            }

            return dt.Tables[0];
        }


        #endregion

        #region EmployeeMonth_GetMonthWorkParamList



        /// <summary>
        /// Returns the month-level parameter values of the employee for the month. The empty-result
        /// behaviour is the same as for the other adapter reads: with no result set, Tables[0]
        /// throws.
        /// </summary>
        public DataTable EmployeeMonth_GetMonthWorkParamList(Guid monthGUID, Guid empGUID)
        {


            SqlDataAdapter dAdapter = new SqlDataAdapter();
            DataSet dt = new DataSet();

            try
            {

                dAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_GetMonthWorkParamList, (SqlConnection)GetConnection());
                dAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;

                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = monthGUID;
                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

                dAdapter.Fill(dt);
            }

            catch (Exception e)
            {
                throw e;
            }

            return dt.Tables[0];
        }


        #endregion

        #region EmployeeMonth_GetEmpHourWorkList



        /// <summary>
        /// Returns the employee's hour-work records for the month, from the procedure's first
        /// result set. The method is SQL Server only.
        /// </summary>
        public DataTable EmployeeMonth_GetEmpHourWorkList(Guid monthGUID, Guid empGUID)
        {


            SqlDataAdapter dAdapter = new SqlDataAdapter();
            DataSet dt = new DataSet();

            try
            {

                dAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_GetEmpHourWorkList, (SqlConnection)GetConnection());
                dAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;

                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = monthGUID;
                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

                dAdapter.Fill(dt);
            }

            catch (Exception e)
            {
                throw e;
            }

            return dt.Tables[0];
        }


        #endregion

        #region EmployeeMonth_GetEmpHourWorkParamList



        /// <summary>
        /// Returns the hour-level parameter values of the employee for the month, through the
        /// HourWorkParamList procedure.
        /// </summary>
        public DataTable EmployeeMonth_GetEmpHourWorkParamList(Guid monthGUID, Guid empGUID)
        {


            SqlDataAdapter dAdapter = new SqlDataAdapter();
            DataSet dt = new DataSet();

            try
            {

                dAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_GetHourWorkParamList, (SqlConnection)GetConnection());
                dAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;

                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = monthGUID;
                dAdapter.SelectCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

                dAdapter.Fill(dt);
            }

            catch (Exception e)
            {
                throw e;
            }

            return dt.Tables[0];
        }


        #endregion

        #region EmployeeMonth_CalcEmpHourWork


        /// <summary>
        /// Runs the server-side hour-work calculation for one employee and month inside a named
        /// transaction. It returns true after the commit. On failure it rolls back and rethrows, so
        /// a caller never receives false.
        /// </summary>
        public bool EmployeeMonth_CalcEmpHourWork(Guid monthGUID, Guid empGUID)
        {
            SqlConnection myConnection = GetConnection() as SqlConnection;
            SqlCommand myCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_CalcEmpHourWork, myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = monthGUID;
            myCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

            // Nothing the procedure writes is kept unless Commit runs, so from this side the
            // calculation is all-or-nothing. The rollback passes the same transaction name.
            SqlTransaction myTrans = myConnection.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.CalcEmpHourWorkOfEmpMonth);
            myCommand.Transaction = myTrans;
            bool bResult = false;

            try
            {
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
                bResult = true;
            }

            catch (Exception e)
            {
                myTrans.Rollback(DbConst.Trans.CalcEmpHourWorkOfEmpMonth);
                throw e;
            }

            return bResult;
        }
        #endregion

        #region EmployeeMonth_CalcEmpHourWorkParam


        /// <summary>
        /// Runs the hour-level parameter calculation for the employee and month, with the same
        /// transaction, commit and rollback steps as EmployeeMonth_CalcEmpHourWork.
        /// </summary>
        public bool EmployeeMonth_CalcEmpHourWorkParam(Guid monthGUID, Guid empGUID)
        {
            SqlConnection myConnection = GetConnection() as SqlConnection;
            SqlCommand myCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_CalcEmpHourWorkParam, myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = monthGUID;
            myCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

            SqlTransaction myTrans = myConnection.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.CalcEmpHourWorkOfEmpMonthParam);
            myCommand.Transaction = myTrans;
            bool bResult = false;

            try
            {
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
                bResult = true;
            }

            catch (Exception e)
            {
                myTrans.Rollback(DbConst.Trans.CalcEmpHourWorkOfEmpMonthParam);
                throw e;
            }

            return bResult;
        }

        #endregion

        #region EmployeeMonth_CalcEmpDayWorkParam


        /// <summary>
        /// Runs the day-level parameter calculation in its own named transaction. It returns true
        /// on commit and rethrows after a rollback.
        /// </summary>
        public bool EmployeeMonth_CalcEmpDayWorkParam(Guid monthGUID, Guid empGUID)
        {
            SqlConnection myConnection = GetConnection() as SqlConnection;
            SqlCommand myCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_CalcEmpDayWorkParam, myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = monthGUID;
            myCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

            SqlTransaction myTrans = myConnection.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.CalcEmpDayWorkOfEmpMonthParam);
            myCommand.Transaction = myTrans;
            bool bResult = false;

            try
            {
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
                bResult = true;
            }

            catch (Exception e)
            {
                myTrans.Rollback(DbConst.Trans.CalcEmpDayWorkOfEmpMonthParam);
                throw e;
            }

            return bResult;
        }

        #endregion

        #region EmployeeMonth_CalcEmpMonthWorkParam


        /// <summary>
        /// Runs the month-level parameter calculation in its own named transaction. Like the other
        /// calculation methods, it either returns true or throws.
        /// </summary>
        public bool EmployeeMonth_CalcEmpMonthWorkParam(Guid monthGUID, Guid empGUID)
        {
            SqlConnection myConnection = GetConnection() as SqlConnection;
            SqlCommand myCommand = new SqlCommand(DbConst.StoredProcedure.prcEmployeeMonth_CalcEmpMonthWorkParam, myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(DbConst.Param.MonthGUID, SqlDbType.UniqueIdentifier).Value = monthGUID;
            myCommand.Parameters.Add(DbConst.Param.EmployeeGUID, SqlDbType.UniqueIdentifier).Value = empGUID;

            SqlTransaction myTrans = myConnection.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.CalcEmpMonthWorkOfEmpMonthParam);
            myCommand.Transaction = myTrans;
            bool bResult = false;

            try
            {
                myCommand.ExecuteNonQuery();
                myTrans.Commit();
                bResult = true;
            }

            catch (Exception e)
            {
                myTrans.Rollback(DbConst.Trans.CalcEmpMonthWorkOfEmpMonthParam);
                throw e;
            }

            return bResult;
        }

        #endregion


        #endregion

        #endregion
    }
}
