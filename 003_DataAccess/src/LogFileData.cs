/*
 * Writes and reads the audit log, where each entry ties the current user, a record GUID, an
 * operation code and an object code to a server timestamp and a note. Most methods pick SQL Server
 * when m_DataType is 0 and the Oracle provider otherwise. The int-coded Registration overloads
 * handle SQL Server themselves and on Oracle fall back to the Objects overload, while
 * GetLogOfObject and GetLogOfGUID run on SQL Server only. GetTableSchemaLog defines the in-memory
 * shape that GetTableLog and the Oracle branch of GetTable fill row by row; the SQL Server
 * branches let an adapter build the table instead. All commands run on the connection returned by
 * GetConnection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess
{
    public class LogFileData : BaseClass
    {
		/// <summary>
		/// Operation codes stored as ints in the Operation column of Log; rows keep the number, so
		/// changing a value here would relabel existing entries.
		/// </summary>
		public enum Operations
		{
			Insert = 0,
			Update = 1,
			Delete = 2,			
            Other = 3,
            Open = 4,
		}

        /// <summary>
        /// Object codes stored as ints in the Object column. As with Operations, the numbers are
        /// persisted, so new members need unused values and existing ones must keep theirs.
        /// </summary>
        public enum Objects
        {
            EmployeeCard = 0,
            DepartmentCard = 1,
            MonthCard = 2,
            TimeState = 3,
            Options = 4,
            Recorders = 5,
            UserCard = 6,
            WorkState = 7,
            AttendanceParam = 8,
            AttendanceSys = 9,
            New = 10,
            Open = 11,
            Close = 12,
            MakeBackup = 13,
            Restore = 14,
            Exit = 15,
            EmployeeTree = 16,
            WorkingHierarchy = 17,
            LogFile = 18,
            ChangePassword = 19,
            CurrentConnections = 20,
            Maintenance = 21,
            emplist = 22,
            GroupCard = 23,
            Registrations = 24,
            DepartmentPersonnel = 25,
            Home = 26,
            Other = 27,
            ManualTimeState = 28,
            AttendanceReport = 29,
            AttendanceDayReport = 30,
            EmpInfoCard = 31,
            AttParamCalanderReport = 32,
            Delay = 33,
            DelayLoans = 34,
            PeriodSys = 35,
            ManualInOut = 36,
            EmpTimeState = 37,
            EmpDelTimeState = 38,
            EmpTimeStateReport = 39,
            ManageDevEmp = 40,
            Config = 41,
            ReadersRep = 42,
            UpgradeSalary = 43,
            LeaveManagement = 44,
            EmpLastCustomeParam = 45,
            CompInfo = 46,
            EasySchedule = 47,
            ImportEmployees = 48,
            Recorder_Add = 49,
            MonthGeneration = 50,
            LoanList = 51,
            Loan = 52,
            Export = 53,
            CurrencyCard = 54,
            BankCard = 55,
            JobCard = 56,
            DegreeCard = 57,
            EOS = 58,
            BackupSchedule = 59,
            EmpCardEdit = 60,
            OfficialTimeState = 61,
            DailyActions = 62,
            EmpCustomParamDaily = 63,
            ShiftSchedule = 64,
            ReportDailyAtt_Range = 65,
            ReportDailyAttendance = 66,
            ReportDailyTimeStateResult = 67,
            ReportMonthlyAttParam = 68,
            ReportTotalMonthlyResult = 69,
            ReportMonthlyAtt_Grouped = 70,
            JobsCard = 71,
            ClassesCard = 72,
            LinkEmpAttSys = 73,
            StaffRegistration = 74,
            StaffClassification = 75,
            ManualTimeState_MultiEmployees = 76,
            ManualTimeState_ForAll = 77,
            ExportDailyAttParam = 78,

            /// <summary>
            /// Values jump from 78 to 1001; numbers in between belong to no member here, though the
            /// int overloads of Registration can still store them.
            /// </summary>
            AccountCard = 1001,
            AccGroupCard = 1002,
            AccTree = 1003,
            CostCenterCard = 1004,
            StoreCard = 1005,
            MaterialCard = 1006,
            MatTree = 1007,
            MatGroupCard = 1008,
            BillTypeCard = 1009,
            CustomerCard = 1010,
            EntryTypeCard = 1011,
            Entry = 1012,
            Bill = 1013,
            StockTransfer = 1014,
            BudgetMatAcc = 1015,
            UpdatePriceFromExcel = 1016,
        }

		/// <summary>
		/// All members are static and the constructor does nothing, so an instance holds no state.
		/// </summary>
		public LogFileData()
		{
		}

        /// <summary>
        /// Builds an empty table named by DbConst.Tables.Log with seven typed columns. GetTableLog
        /// and the Oracle branch of GetTable write to these names, so renaming one here breaks
        /// both.
        /// </summary>
        public static DataTable GetTableSchemaLog()
        {
            DataTable dt = new DataTable(DbConst.Tables.Log);

            DataColumn dtc = new DataColumn("GUID", System.Type.GetType("System.Guid"));
            dt.Columns.Add(dtc);

            dtc = new DataColumn("UserGUID", System.Type.GetType("System.Guid"));
            dt.Columns.Add(dtc);

            dtc = new DataColumn("RecGUID", System.Type.GetType("System.Guid"));
            dt.Columns.Add(dtc);

            dtc = new DataColumn("Operation", System.Type.GetType("System.Int32"));
            dt.Columns.Add(dtc);

            dtc = new DataColumn("Object", System.Type.GetType("System.Int32"));
            dt.Columns.Add(dtc);

            dtc = new DataColumn("Date", System.Type.GetType("System.DateTime"));
            dt.Columns.Add(dtc);

            dtc = new DataColumn("Notes", System.Type.GetType("System.String"));
            dt.Columns.Add(dtc);

            return dt;
        }

        /// <summary>
        /// Reads the reader to its end into a fresh log-shaped table. The three GUID columns arrive
        /// as raw bytes and are rebuilt with new Guid(byte[]), which needs exactly 16 bytes; a
        /// DBNull there fails the byte[] cast. The source column LogDate lands in Date.
        /// </summary>
        public static DataTable GetTableLog(OracleDataReader odr)
        {
            DataTable dt = GetTableSchemaLog();

            DataRow dr;

            while (odr.Read())
            {
                dr = dt.NewRow();

                dr["GUID"] = new Guid((byte[])(odr["GUID"]));
                dr["UserGUID"] = new Guid((byte[])(odr["UserGUID"]));
                dr["RecGUID"] = new Guid((byte[])(odr["RecGUID"]));
                dr["Operation"] = odr["Operation"];
                dr["Object"] = odr["Object"];
                dr["Date"] = odr["LogDate"];
                dr["Notes"] = odr["Notes"];

                dt.Rows.Add(dr);
            }

            return dt;
        }

        /// <summary>
        /// Fetches log entries through the prcLog_GetLog procedure, filtered by the user, operation
        /// and object taken from r and by the date range. r must hold UserGuid, Operation and
        /// Object columns. On Oracle, UserGuid must be a Guid, since it is unboxed and sent as 16
        /// raw bytes.
        /// </summary>
        public static DataTable GetTable(DataRow r, string FromDate, string ToDate, string TableName)
        {
            if (m_DataType == 0)
            {
                SqlCommand m_Command = new SqlCommand(DbConst.StoredProcedure.prcLog_GetLog, (SqlConnection)GetConnection());
                m_Command.CommandType = CommandType.StoredProcedure;

                // Values pass from r unchanged, so a DBNull in r reaches the procedure as a SQL
                // NULL.
                m_Command.Parameters.Add(DbConst.Param.UserGUID, SqlDbType.UniqueIdentifier).Value = r["UserGuid"];
                m_Command.Parameters.Add(DbConst.Param.Operation, SqlDbType.Int).Value = r["Operation"];
                m_Command.Parameters.Add(DbConst.Param.Object, SqlDbType.Int).Value = r["Object"];
                // On SQL Server the dates travel as text for the procedure to interpret; on Oracle
                // they are converted here by Convert.ToDateTime under the current culture.
                m_Command.Parameters.Add(DbConst.Param.FromDate, SqlDbType.VarChar).Value = FromDate;
                m_Command.Parameters.Add(DbConst.Param.ToDate, SqlDbType.VarChar).Value = ToDate;

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = m_Command;

                DataSet ds = new DataSet();
                da.Fill(ds, TableName);

                // Fill names the table TableName, but the first table is returned whatever its
                // name.
                return ds.Tables[0];
            }

            else
            {
                DataSet ds = new DataSet();

                OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcLog_GetLog, (OracleConnection)GetConnection());

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add("UserGUIDParam", OracleType.Raw).Value = ((Guid)r["UserGuid"]).ToByteArray();

                cmd.Parameters.Add("OperationParam", OracleType.Number).Value = r["Operation"];
                cmd.Parameters.Add("ObjectParam", OracleType.Number).Value = r["Object"];

                cmd.Parameters.Add("FromDateParam", OracleType.DateTime).Value = Convert.ToDateTime(FromDate);
                cmd.Parameters.Add("TodateParam", OracleType.DateTime).Value = Convert.ToDateTime(ToDate);

                // In this output parameter of up to 2000 characters, the Oracle procedure returns
                // the text of a query rather than rows; that text is run as a second command
                // below.
                OracleParameter cursor = cmd.Parameters.Add("Result", OracleType.VarChar);
                cursor.Direction = ParameterDirection.Output;
                cursor.Size = 2000;

                // Executing the procedure sets the output value; this reader is then replaced by
                // the one from the second command.
                OracleDataReader reader = cmd.ExecuteReader();
                String res = (String)cursor.Value;

                // Same shape as GetTableLog plus FirstName. Only Operation, Object, Date, Notes
                // and FirstName are filled, so the three GUID columns stay DBNull in the Oracle
                // result.
                DataTable dt = GetTableSchemaLog();

                DataColumn dtc = new DataColumn("FirstName", System.Type.GetType("System.String"));
                dt.Columns.Add(dtc);

                OracleCommand cmdRes = new OracleCommand(res.ToString(), (OracleConnection)GetConnection());
                reader = cmdRes.ExecuteReader();

                DataRow dr;
                while (reader.Read())
                {
                    dr = dt.NewRow();
                    dr["Operation"] = reader["Operation"];
                    dr["Object"] = reader["Object"];
                    // The generated query names its date column log_date, unlike the LogDate read
                    // by GetTableLog.
                    dr["Date"] = reader["log_date"];
                    dr["Notes"] = reader["Notes"];
                    dr["FirstName"] = reader["FirstName"];
                    dt.Rows.Add(dr);
                }

                return dt;
            }
        }

        /// <summary>
        /// Removes every row of TableName inside a transaction, committing on success and rolling
        /// back and rethrowing on a provider exception. TableName is concatenated into the
        /// statement, so it must be a plain table name.
        /// </summary>
        public static void DeleteAllRec(string TableName)
        {

		    if (m_DataType == 0)
            {
                SqlTransaction m_Transaction = ((SqlConnection)GetConnection()).BeginTransaction();
                SqlCommand m_Command = new SqlCommand("DELETE " + TableName, (SqlConnection)GetConnection());
                // A command run on a connection with an open transaction must have Transaction
                // set, or ExecuteNonQuery throws.
                m_Command.Transaction = m_Transaction;

                try
                {
                    m_Command.ExecuteNonQuery();
                    m_Transaction.Commit();
                }

                catch (SqlException sqle)
                {
                    m_Transaction.Rollback();
                    throw sqle;
                }

                finally
                {
                    m_Command.Dispose();
                }
            }

            else
            {            

                // Mirrors the SQL Server branch with the Oracle provider types.
                OracleTransaction m_Transaction = ((OracleConnection)GetConnection()).BeginTransaction();
                OracleCommand m_Command = new OracleCommand("DELETE " + TableName, (OracleConnection)GetConnection());
                m_Command.Transaction = m_Transaction;

                try
                {
                    m_Command.ExecuteNonQuery();
                    m_Transaction.Commit();
                }

                catch (OracleException sqle)
                {
                    m_Transaction.Rollback();
                    throw sqle;
                }

                finally
                {
                    m_Command.Dispose();
                }
            }
            

        }


        /// <summary>
        /// Writes one log entry for the current user. When GetCurrentUserInfo returns null, nothing
        /// is written and no error is raised, so entries made while no user is set are dropped. The
        /// GUIDs and codes are spliced into the statement text; only Notes is a parameter, and a
        /// null note is stored as an empty string.
        /// </summary>
        public static void Registration(Guid m_recguid, Operations m_Operation, Objects m_object, string m_notes)
        {
            /* ------------ Insert Sucessfully --------------- */
            if (m_DataType == 0)
            {
                if (GetCurrentUserInfo() != null)
                {
                    Guid m_userguid = GetCurrentUserInfo().m_Guid;
                    int m_operation = (int)m_Operation;
                    int m_objectTemp = (int)m_object;

                    // newid() and getdate() let SQL Server supply the entry's own GUID and its
                    // timestamp.
                    string m_strcommand = "INSERT INTO Log(GUID, UserGUID, RecGUID, Operation, Object, Date, Notes) VALUES(newid(),'" + m_userguid + "','" + m_recguid + "', ";
                    m_strcommand += " " + m_operation + "," + m_objectTemp + ",getdate(),@Notes)";

                    SqlCommand m_den = new SqlCommand(m_strcommand, (SqlConnection)GetConnection());
                    m_den.Parameters.Add(new SqlParameter("@Notes", m_notes ?? ""));

                    try
                    {
                        m_den.ExecuteNonQuery();
                    }

                    catch (SqlException SQLe)
                    {
                        throw SQLe;
                    }

                    finally
                    {
                        m_den.Dispose();
                    }
                }
            }

            else
            {
                if (GetCurrentUserInfo() != null)
                {
                    Guid m_userguid = GetCurrentUserInfo().m_Guid;
                    int m_operation = (int)m_Operation;
                    int m_objectTemp = (int)m_object;

                    // Here the entry GUID is made on the client and, like the user and record
                    // GUIDs, turned into Oracle's text form by GetOracleString.
                    Guid tempGuid = Guid.NewGuid();

                    // The insert lists no columns, so the Oracle Log table must take these seven
                    // values in this column order.
                    string m_strcommand = "INSERT INTO Log VALUES('" + GetOracleString(tempGuid) + "','" + GetOracleString(m_userguid) + "','" + GetOracleString(m_recguid) + "', ";
                    // sysdate supplies the server time, as getdate() does in the SQL Server
                    // branch.
                    m_strcommand += " " + m_operation + "," + m_objectTemp + ",sysdate,:Notes)";

                    OracleCommand m_den = new OracleCommand(m_strcommand, (OracleConnection)GetConnection());
                    m_den.Parameters.Add("Notes", OracleType.VarChar).Value = m_notes ?? "";

                    try
                    {
                        m_den.ExecuteNonQuery();
                    }

                    catch (OracleException SQLe)
                    {
                        throw SQLe;
                    }

                    finally
                    {
                        m_den.Dispose();
                    }
                }
            }
        }

       /// <summary>
       /// Takes the object as a plain int for codes outside the Objects enum. On Oracle it hands
       /// the entry to the Objects overload.
       /// </summary>
       public static void Registration(Guid m_recguid, Operations m_Operation, int m_object, string m_notes)
        {
           // Casting an int to an enum accepts any value, so on Oracle a code outside Objects
           // reaches that overload unchanged.
           if (m_DataType != 0)
           {
               Registration(m_recguid, m_Operation, (Objects)m_object, m_notes);
               return;
           }
           // Same SQL Server insert as the Objects overload, with the raw int written to Object;
           // with no current user, nothing is written.
           if (GetCurrentUserInfo() != null)
           {
               Guid m_userguid = GetCurrentUserInfo().m_Guid;
               int m_operation = (int)m_Operation;
               int m_objectTemp = m_object;

               string m_strcommand = "INSERT INTO Log(GUID, UserGUID, RecGUID, Operation, Object, Date, Notes) VALUES(newid(),'" + m_userguid + "','" + m_recguid + "', ";
               m_strcommand += " " + m_operation + "," + m_objectTemp + ",getdate(),@Notes)";

               SqlCommand m_den = new SqlCommand(m_strcommand, (SqlConnection)GetConnection());
               m_den.Parameters.Add(new SqlParameter("@Notes", m_notes ?? ""));

               try
               {
                   m_den.ExecuteNonQuery();
               }

               catch (SqlException SQLe)
               {
                   throw SQLe;
               }

               finally
               {
                   m_den.Dispose();
               }
           }
        }

       /// <summary>
       /// Also stores xmlObj. The insert lists no columns, so Log must have exactly these eight
       /// columns in this order. On Oracle it hands the entry, without xmlObj, to the Objects
       /// overload.
       /// </summary>
       public static void Registration(Guid m_recguid, Operations m_Operation, int m_object, string m_notes, string xmlObj)
       {
           if (m_DataType != 0)
           {
               Registration(m_recguid, m_Operation, (Objects)m_object, m_notes);
               return;
           }
           if (GetCurrentUserInfo() != null)
           {
               Guid m_userguid = GetCurrentUserInfo().m_Guid;
               int m_operation = (int)m_Operation;
               int m_objectTemp = m_object;

               string m_strcommand = "INSERT INTO Log VALUES(newid(),'" + m_userguid + "','" + m_recguid + "', ";
               m_strcommand += " " + m_operation + "," + m_objectTemp + ",getdate(),@Notes, @XmlObj)";

               SqlCommand m_den = new SqlCommand(m_strcommand, (SqlConnection)GetConnection());
               m_den.Parameters.Add(new SqlParameter("@Notes", m_notes ?? ""));
               m_den.Parameters.Add(new SqlParameter("@xmlObj", xmlObj));

               try
               {
                   m_den.ExecuteNonQuery();
               }

               catch (SqlException SQLe)
               {
                   throw SQLe;
               }

               finally
               {
                   m_den.Dispose();
               }
           }
       }

        /// <summary>
        /// Returns the Department column of every Users row, duplicates included. On Oracle the
        /// rows go into the schema from UserData.GetTableSchema with only DEPARTMENT filled, so
        /// that schema must contain a column of that name.
        /// </summary>
        public static DataTable GetTable()
        {
            if (m_DataType == 0)
            {
                SqlCommand m_command = new SqlCommand("SELECT Department FROM Users", (SqlConnection)GetConnection());
                m_command.CommandType = CommandType.Text;

                SqlDataAdapter m_da = new SqlDataAdapter();
                m_da.SelectCommand = m_command;

                DataSet m_ds = new DataSet();
                m_da.Fill(m_ds, "Users");

                if (m_ds.Tables.Count > 0)
                    return m_ds.Tables[0];
                else
                    return null;
            }

            else
            {
                OracleCommand m_command = new OracleCommand("SELECT Department FROM Users", (OracleConnection)GetConnection());
                m_command.CommandType = CommandType.Text;

                DataSet m_ds = new DataSet();

                DataTable dt = UserData.GetTableSchema();

                OracleDataReader reader = null;

                try
                {
                    reader = m_command.ExecuteReader();
                    while (reader.Read())
                    {
                        DataRow dr = dt.NewRow();
                        dr["DEPARTMENT"] = reader["DEPARTMENT"];
                        dt.Rows.Add(dr);
                    }
                    reader.Close();
                    m_ds.Tables.Add(dt);
                }
                catch (OracleException e)
                {
                    throw e;
                }

                if (m_ds.Tables.Count > 0)
                    return m_ds.Tables[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// Lists every log entry for one record, newest first, with the author's FirstName as
        /// UserName. The LEFT JOIN keeps entries whose user row no longer exists, leaving UserName
        /// null. The connection is cast to SqlConnection whatever m_DataType is.
        /// </summary>
        public static DataTable GetLogOfObject(Guid objGUID)
        {
            SqlDataAdapter sda = new SqlDataAdapter("SELECT l.*, u.FirstName AS UserName FROM LOG as l LEFT JOIN Users AS u on u.GUID = l.UserGUID WHERE RecGUID = @ObjGUID  order by date desc", (SqlConnection)(GetConnection()));
            sda.SelectCommand.Parameters.Add(new SqlParameter("@ObjGUID", objGUID));

            DataTable dt = new DataTable("Log");
            sda.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Returns one entry by its own GUID, with the same join. A GUID with no entry leaves the
        /// table empty and Rows[0] throws, so callers must pass an existing log GUID.
        /// </summary>
        public static DataRow GetLogOfGUID(Guid logGUID)
        {
            SqlDataAdapter sda = new SqlDataAdapter("SELECT l.*, u.FirstName AS UserName FROM LOG as l LEFT JOIN Users AS u on u.GUID = l.UserGUID WHERE l.GUID = @GUID", (SqlConnection)(GetConnection()));
            sda.SelectCommand.Parameters.Add(new SqlParameter("@GUID", logGUID));

            DataTable dt = new DataTable("Log");
            sda.Fill(dt);

            return dt.Rows[0];
        }
    }
}
