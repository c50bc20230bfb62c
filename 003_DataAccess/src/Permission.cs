/*
 * Checks and stores per-user permissions in either SQL Server or Oracle, with each method choosing
 * its branch from the inherited m_DataType and running commands on the connection returned by
 * GetConnection. Reads happen three ways: through a stored procedure that reports whether any
 * matching row exists, through direct SELECTs on a table named by the caller, or through the
 * in-memory DataTable held in CashingData.m_Permission. Several checks return true at once for the
 * current user's admin flag, which comes from GetCurrentUserInfo. Writes go through update-insert
 * stored procedures. The enums at the end supply the numeric entity, card, menu and report codes
 * that these checks take as plain ints.
 */
using System;
using System.Linq;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace DataAccess
{
    public class Permission : BaseClass
    {
        #region Table

        /// <summary>
        /// Builds an empty in-memory table with the six permission columns, typed Guid or Int32.
        /// GetCurUserPermission uses it on the non-SQL Server path only to get a row with these
        /// column names, so the names here must match the ones GetTable reads.
        /// </summary>
        public static DataTable GetTableSchema()
        {
            DataTable dt = new DataTable(DbConst.Tables.Permission);
            DataColumn dc = new DataColumn("GUID",System.Type.GetType("System.Guid"));
            dt.Columns.Add(dc);

            dc = new DataColumn("UserGUID", System.Type.GetType("System.Guid"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Type", System.Type.GetType("System.Int32"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Intity", System.Type.GetType("System.Int32"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Security", System.Type.GetType("System.Int32"));
            dt.Columns.Add(dc);
            dc = new DataColumn("SecurityType", System.Type.GetType("System.Int32"));
            dt.Columns.Add(dc);

            return dt;
        }

        /// <summary>
        /// Returns true at once when Admin is set. Otherwise it runs the user-permission stored
        /// procedure with the row's UserGuid and Intity values and returns whether the procedure
        /// yields at least one row. Column values are never read, so any returned row counts as a
        /// grant.
        /// </summary>
        public static bool GetTable(DataRow r, bool Admin, string TableName)
        {
            if (Admin)
                return true;

            // Any database type other than SQLServer takes the Oracle branch.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcUser_Permission, (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.StoredProcedure;

                // The row is indexed as "UserGuid" while GetTableSchema names the column
                // "UserGUID"; DataRow lookup by column name ignores case when only one column
                // matches, so both spellings reach the same column.
                cmd.Parameters.Add(DbConst.Param.UserGUID, SqlDbType.UniqueIdentifier).Value = r["UserGuid"];
                cmd.Parameters.Add(DbConst.Param.Intity, SqlDbType.Int).Value = r["Intity"];
                SqlDataReader dr = cmd.ExecuteReader();


                // HasRows only reports whether at least one row exists without reading any. The
                // reader is closed on both outcomes before returning.
                if (!dr.HasRows)
                {
                    dr.Close();
                    return false;
                }
                else
                {
                    dr.Close();
                    return true;
                }
            }
            else
            {
                OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcUser_Permission, (OracleConnection)GetConnection());
                cmd.CommandType = CommandType.StoredProcedure;
               
                // The Guid goes to Oracle as RAW bytes from Guid.ToByteArray, whose first three
                // groups are little-endian, so the stored bytes must use that same order to match.
                // The cast throws InvalidCastException if the row holds DBNull or anything other
                // than a Guid.
                cmd.Parameters.Add("UserGUIDParam", OracleType.Raw).Value = ((Guid)r["UserGuid"]).ToByteArray();
                cmd.Parameters.Add("IntityParam", OracleType.Number).Value = r["Intity"];

                // The procedure returns its rows through this output cursor parameter.
                // ExecuteReader reads from that cursor, so HasRows below reflects the cursor's
                // rows.
                cmd.Parameters.Add("Result", OracleType.Cursor).Direction = ParameterDirection.Output;
                OracleDataReader dr = cmd.ExecuteReader();

                if (!dr.HasRows)
                {
                    dr.Close();
                    return false;
                }
                else
                {
                    dr.Close();
                    return true;
                }
            }
        }
        #endregion
        #region New Permission
        /// <summary>
        /// Carries the current user's Guid and the entity code in a fresh row and passes it to
        /// GetTable together with the current user's admin flag, so every call from a non-admin
        /// reaches the database. The row is created with NewRow but never added to the table. For
        /// example, intity 25 (Intitys.InOutReport) from a non-admin runs the stored procedure with
        /// that user's Guid and 25.
        /// </summary>
        public static bool GetCurUserPermission(int intity)
        {
            DataTable dt = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                // On SQL Server the column layout comes from DbTools.GetTableSchema for the
                // permission table. Other databases use the local GetTableSchema above.
                dt = DbTools.GetTableSchema(DbConst.Tables.Permission);
            }
            else
            {
                dt = GetTableSchema();
            }
            DataRow dr = dt.NewRow();
            dr["UserGuid"] = GetCurrentUserInfo().m_Guid;
            dr["Intity"] = intity;
            return GetTable(dr, GetCurrentUserInfo().m_Admin, DbConst.Tables.Permission);
        }

        /// <summary>
        /// Get Intity Permission For Spesified User From Cashing Data.
        /// Each time that function when call just check user permission from cashing data
        /// </summary>
        /// <param name="UserGUID">User GUId</param>
        /// <param name="intity">Intity</param>
        /// <returns>True=Has Permission , False= hasn't Permission</returns>
        public static bool GetIntityPermissionOfUser_FromCash(Guid UserGUID,int intity)
        {
            // The admin test uses the current user's flag, not UserGUID. While an admin is logged
            // in, this returns true for any UserGUID passed in.
            if (GetCurrentUserInfo().m_Admin)
                return true;

            // When the permission cache has not been filled, every non-admin check returns false.
            if (CashingData.m_Permission == null)
                return false;

            // DataTable.Select filters the cached rows in memory without going to the database.
            // Only rows with Security equal to 1 count as a grant. For intity 80 the filter
            // compares UserGUID to the Guid text, Intity to '80', and Security to 1; the quoted
            // number is converted to the column's type by the expression engine.
            DataRow[] dr = CashingData.m_Permission.Select(@"
                UserGUID = '" + UserGUID.ToString() + "'" + 
                                                          @"AND Intity = '" + intity.ToString() + "'" +
                                                          @"AND Security = 1");
            // Any matching row grants access, so duplicate rows in the cache do not change the
            // result.
            if (dr == null || dr.Length==0)
                return false;

            return true;
        }

        /// <summary>
        /// Get Current User Intity Permission From Cashing Data.
        /// </summary>
        /// <param name="intity">Intity</param>
        /// <returns>True=Has Permission , False= hasn't Permission</returns>
        public static bool GetCurUserPermission_FromCash(int intity)
        {
            // Delegates to the cached check with the current user's Guid, so the admin
            // short-circuit and the cache rules above apply unchanged.
            return GetIntityPermissionOfUser_FromCash(GetCurrentUserInfo().m_Guid, intity);
        }

        /// <summary>
        /// Maps an exact, case-sensitive report name to a code from the outer Intitys enum and
        /// checks it live through GetCurUserPermission. Codes from the nested ReportPermission enum
        /// are not used here. Any name not listed returns false. For example, "InOut" maps to
        /// Intitys.InOutReport, which is 25.
        /// </summary>
        public static bool GetReportPermission(string reportName)
        {
            switch (reportName)
            {
                case "InOut":
                    return GetCurUserPermission((int)Intitys.InOutReport);

                case "DailyResult":
                    return GetCurUserPermission((int)Intitys.DailyResult);

                case "MonthlyRsult":
                    return GetCurUserPermission((int)Intitys.ReportMonthlyResult);

                case "EmpTimeState":
                    return GetCurUserPermission((int)Intitys.EmpTimeState);

                case "DailyAttendance":
                    return GetCurUserPermission((int)Intitys.DailyAttendance);

                case "Readers":
                    return GetCurUserPermission((int)Intitys.ReadersRep);

                case "DailyAtt_Range":
                    return GetCurUserPermission((int)Intitys.DailyAtt_RangeRep);

                case "EmpCustomParamDaily":
                    return GetCurUserPermission((int)Intitys.EmpCustomParamDaily);

                case "DailyActions":
                    return GetCurUserPermission((int)Intitys.DailyActions);

                case "ReportEmpInfoListOption":
                    return GetCurUserPermission((int)Intitys.ReportEmpInfoListOption);

                case "ReportDailyResult_CrossTab":
                    return GetCurUserPermission((int)Intitys.ReportDailyResult_CrossTab);

                case "ReportDailyResultCalandar":
                    return GetCurUserPermission((int)Intitys.ReportDailyResultCalandar);

                // This report name maps to the EmployeeCard entity, which is 0, not to a separate
                // report code.
                case "ReportEmpCard":
                    return GetCurUserPermission((int)Intitys.EmployeeCard);

                case "ReportCustomParam_CrossTab":
                    return GetCurUserPermission((int)Intitys.ReportCustomParam_CrossTab);

                case "LoanReport":
                    return GetCurUserPermission((int)Intitys.LoanReport);

                case "ReportDailyTimeStateResult":
                    return GetCurUserPermission((int)Intitys.ReportDailyTimeStateResult);

                case "ReportMonthlyAttParam":
                    return GetCurUserPermission((int)Intitys.ReportMonthlyAttParam);

                case "ReportTotalMonthlyResult":
                    return GetCurUserPermission((int)Intitys.ReportTotalMonthlyResult);

                case "MonthlyAttGrouped":
                    return GetCurUserPermission((int)Intitys.MonthlyAttGrouped);

                default:
                    return false;
            }
        }


        #endregion


        #region Cash Permission
        /// <summary>
        /// Reads the Security column for one entity and user straight from the named table. The
        /// result is the last row read, converted to bool, where any nonzero value is true; when no
        /// row matches it returns false. TableName is pasted into the SQL text, so it has to be a
        /// bare table name.
        /// </summary>
        public static bool GetPermissions(Guid g, int intity, string TableName)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand cmd = new SqlCommand("select Security from " + TableName + " where Intity = @Intity  " +
             "and UserGuid = @UserGuid", conn);
                cmd.Parameters.Add("@Intity", SqlDbType.Int).Value = intity;
                cmd.Parameters.Add("@UserGuid", SqlDbType.UniqueIdentifier).Value = g;

                bool s = false;
                try
                {

                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // The unboxing cast requires an int column, and a NULL Security value
                        // throws InvalidCastException. Convert.ToBoolean then gives true for any
                        // nonzero value.
                        s = System.Convert.ToBoolean((int)dr[0]);
                    }
                    dr.Close();
                    return s;
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    // Only the command is disposed here; the connection obtained from
                    // GetConnection is not closed by this method.
                    cmd.Dispose();
                }
            }
            else
            {
                OracleConnection conn = (OracleConnection)GetConnection();
                OracleCommand cmd = new OracleCommand("select Security from " + TableName + " where Intity = :IntityParam  " +
                 "and UserGuid = :UserGuidParam", conn);
                cmd.Parameters.Add("IntityParam", OracleType.Number).Value = intity;
                // On Oracle the user Guid is bound as text from GetOracleString, while the
                // stored-procedure paths bind RAW bytes. UserGuid in this table must therefore
                // hold the text form GetOracleString produces.
                cmd.Parameters.Add("UserGuidParam", OracleType.VarChar).Value = GetOracleString(g);

                bool s = false;
                try
                {

                    OracleDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Convert.ToBoolean on the Oracle number gives true for any nonzero value
                        // and throws on DBNull.
                        s = System.Convert.ToBoolean(dr[0]);
                    }
                    dr.Close();
                    return s;
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }
        #endregion Get Permissions

        #region limitation on displaying objects
        /// <summary>
        /// Grants row-level browsing at once to admins and to users with the all-records flag.
        /// Otherwise, on SQL Server, it reads BrowseFlag for the object's GUID from the Security
        /// table and ANDs it with the user's m_Flag bitmask; sharing any bit grants access. For
        /// example, user flag 6 and BrowseFlag 4 give 6 &amp; 4 = 4, which is true, while
        /// BrowseFlag 1 gives 0. If no row matches, the result is false.
        /// </summary>
        public static bool GetObjectBrowseSecurity(Guid objG)
        {
            if (GetCurrentUserInfo().m_Admin || GetCurrentUserInfo().m_AllRec)
                return true;
            else
            {
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlConnection conn = (SqlConnection)GetConnection();
                    SqlCommand cmd = new SqlCommand("select BrowseFlag from Security WHERE GUID = @GUID", conn);
                    cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = objG;
                    bool s = false;
                    try
                    {
                        SqlDataReader dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            // The unboxing cast to long requires BrowseFlag to be a bigint column;
                            // an int or NULL value throws InvalidCastException.
                            long mFlag = (long)dr[0];
                            // s is only ever set to true, so one row that shares a bit is enough,
                            // whatever the other rows hold.
                            if ((GetCurrentUserInfo().m_Flag & mFlag) != 0) { s = true; }
                        }
                        dr.Close();
                    }
                    catch (SqlException ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                    return s;
                }
            }
            // Reached only for non-admin users without the all-records flag on a database other
            // than SQL Server, which always get false.
            return false;
        }

        #endregion

        #region User Groups


        /// <summary>
        /// Tests group membership: any row in the named table for this user and group pair gives
        /// true, and no row gives false. The row contents are never read.
        /// </summary>
        public static bool GetUsersGroups(Guid g, Guid itemguid, string TableName)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand cmd = new SqlCommand("select * from " + TableName + " where UserGuid = @UserGuid  " +
             "and GroupGuid = @GroupGuid", conn);
                cmd.Parameters.Add("@UserGuid", SqlDbType.UniqueIdentifier).Value = g;
                cmd.Parameters.Add("@GroupGuid", SqlDbType.UniqueIdentifier).Value = itemguid;

                bool s = false;
                try
                {

                    SqlDataReader dr = cmd.ExecuteReader();
                    if ((dr.HasRows))
                    {
                        s = true;
                    }
                    dr.Close();
                    return s;
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleConnection conn = (OracleConnection)GetConnection();
                OracleCommand cmd = new OracleCommand("select * from " + TableName + " where UserGuid = :UserGuidParam  " +
             "and GroupGuid = :GroupGuidParam", conn);
                // Both Guids are bound as text from GetOracleString, whereas SaveUserGroup writes
                // RAW bytes. The column compared here must hold the form this query sends.
                cmd.Parameters.Add("UserGuidParam", OracleType.VarChar).Value = GetOracleString(g);
                cmd.Parameters.Add("GroupGuidParam", OracleType.VarChar).Value = GetOracleString(itemguid);

                bool s = false;
                try
                {

                    OracleDataReader dr = cmd.ExecuteReader();
                    if ((dr.HasRows))
                    {
                        s = true;
                    }
                    dr.Close();
                    return s;
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }

        #endregion User Groups

        #region Save Permissions

        /// <summary>
        /// Writes one permission record for a user through the update-insert stored procedure on
        /// either database. The SQL Server parameter names come from DbConst, and the Oracle names
        /// are fixed strings; each set has to match the procedure's argument names. Any database
        /// exception propagates to the caller after the command is disposed.
        /// </summary>
        public static void SavePermissions(Guid g, int Intity, int Security, int Type)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.Intity, SqlDbType.Int).Value = Intity;

                cmd.Parameters.Add(DbConst.Param.Security, SqlDbType.Int).Value = Security;
                cmd.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = Type;

                cmd.Parameters.Add(DbConst.Param.UserGUID, SqlDbType.UniqueIdentifier).Value = g;
                // CommandText is set after the parameters are added, which is fine because nothing
                // runs until ExecuteNonQuery.
                cmd.CommandText = DbConst.StoredProcedure.prcPermissions_UpdateInsert;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleConnection conn = (OracleConnection)GetConnection();

                OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcPermissions_UpdateInsert, (OracleConnection)GetConnection());
                cmd.CommandType = CommandType.StoredProcedure;
                // The Guid is sent as RAW bytes from ToByteArray, in the same byte order GetTable
                // uses, so a permission saved here can be found by that lookup.
                cmd.Parameters.Add("UserGUIDParam", OracleType.Raw).Value = g.ToByteArray();
                cmd.Parameters.Add("IntityParam", OracleType.Number).Value = Intity;

                cmd.Parameters.Add("SecurityParam", OracleType.Number).Value = Security;
                cmd.Parameters.Add("TypeParam", OracleType.Number).Value = Type;

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (OracleException ex)
                {
                    // The exception is rethrown, so callers see the Oracle failure, and the
                    // finally block still disposes the command.
                    string s = "erroCode" + ex.Message;
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }
        #endregion Save Permissions

        #region User Group
        /// <summary>
        /// Sends one user-group pair to the update-insert stored procedure, with chk passed as 1 or
        /// 0 as the procedure's check value. The SQL Server and Oracle branches send the same three
        /// values under their own parameter names.
        /// </summary>
        public static void SaveUserGroup(Guid userguid, Guid groupguid, bool chk)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;

                cmd.Connection = conn;
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(DbConst.Param.UserGUID, SqlDbType.UniqueIdentifier).Value = userguid;
                cmd.Parameters.Add(DbConst.Param.GroupGUID, SqlDbType.UniqueIdentifier).Value = groupguid;
                // Convert.ToInt32 turns true into 1 and false into 0, which the Bit parameter
                // accepts.
                cmd.Parameters.Add(DbConst.Param.Check, SqlDbType.Bit).Value = System.Convert.ToInt32(chk);
                cmd.CommandText = DbConst.StoredProcedure.prcUserGroup_UpdateInsert;

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            else
            {
                OracleConnection conn = (OracleConnection)GetConnection();
                OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcUserGroup_UpdateInsert, (OracleConnection)GetConnection());
                cmd.CommandType = CommandType.StoredProcedure;

                // Both Guids are sent as RAW bytes in ToByteArray order, matching the encoding
                // used by SavePermissions.
                cmd.Parameters.Add("UserGUIDParam", OracleType.Raw).Value = userguid.ToByteArray();
                cmd.Parameters.Add("GroupGUIDParam", OracleType.Raw).Value = groupguid.ToByteArray();
                cmd.Parameters.Add("CheckParam", OracleType.Number).Value = System.Convert.ToInt32(chk);

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (OracleException ex)
                {
                    string s = "erroCode" + ex.Message;
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }
        #endregion User Groups

        #region Internal Types

        /// <summary>
        /// Groups a second numbering scheme by range: 10000s for entities, 20000s for read, 30000s
        /// for reports, 40000s for menus, and 50000s for both cards and functions. CardPermission
        /// and FuncPermission both start at 50001, so a bare number does not tell which enum it
        /// came from. The methods of Permission use the outer Intitys codes, not these.
        /// </summary>
        public class WelbeRixPermission : BaseClass
        {
            #region Card Permission GUID

            public class CardPermissionGUID
            {
                public static Guid DepartmentCard = new Guid("00000000-0000-0000-0000-000000010001");
                public static Guid EmployeeCard = new Guid("00000000-0000-0000-0000-000000010002");
            }

            #endregion Card Permission GUID

            #region Card Permission

            public enum CardPermission
            {
                DepartmentCard = 50001,
                EmployeeCard = 50002,
                MonthCard = 50003,
                AttendanceSys = 50004,
                UserCard = 50005,
                GroupCard = 50006,
                EmpInfoCard = 50007,
                Period = 50008,
                LoanCard = 50009,
                DelayLoans = 50010,
                EmpTimeState = 50011,
                CurrencyCard = 50012,
                ClassCard = 50013,
                JobsCard = 50014,
                BankCard = 50015
            }
            #endregion Card Permission

            #region Intity

            /// <summary>
            /// This nested enum has the same name as the outer Intitys. Inside WelbeRixPermission
            /// an unqualified Intitys means this one, while Permission's own methods, such as
            /// GetReportPermission, resolve to the outer 0-based enum.
            /// </summary>
            public enum Intitys
            {
                EmployeeTree = 10001,
                emplist = 10002,
                TimeState = 10003,
                Options = 10004,
                Recorders = 10005,
                WorkState = 10006,
                AttendanceParam = 10007,
                MakeBackup = 10008,
                Restore = 10009,
                WorkingHierarchy = 10010,
                LogFile = 10011,
                ChangePassword = 10012,
                CurrentConnections = 10013,
                Maintenance = 10014,
                Registrations = 10015,
                ManualTimeState = 10016,
                Home = 10017,
                CreateNewDatabase = 10018,
                OpenDataBase = 10019,
                AddManualReader = 10020,
                DeleteReader = 10021,
                Loan = 10022,
                RenameFile = 10023,
                DeleteAttTranns = 10024,
                OpenRecorderCard = 10025,
                PaymentLoan = 10026,
                EmpDelTimeState = 10027,
                DataLife = 10028,
                OpenSecWinInCards = 10029,
                ManageDevEmp = 10030,
                FixedClockInManualInOut = 10031,
                DailyAttendanceRep = 10032,
                ChangeReportTemplate = 10033,
                Config = 10034,
                DailyAtt_RangeRep = 10035,
                ApproveEmpTimeState = 10036,
                CanDeleteEmpTimeState = 10037,
                CanModifyEmpTimeState = 10038,
                CreateNotes = 10039,
                UpgradeSalary = 10040,
                EmpAttendanceParamForm = 10041,
                EmpCustomeParamPage = 10042,
                PrintCoupons = 10043,
                CanChangeSecBeforInsert = 10044,
                CanChangeSecBeforUpdate = 10045,
                EasySchedule = 10046,
                LeaveManagement = 10047,
                EmpCustomParamDaily = 10048,
                ImportEmployees = 10049,
                SalaryInfo = 10050,
                DailyActions = 10051,
                MonthGeneration = 10052,
                GetFromAllRecorders = 10053,
                AttendanceDevicesDef = 10054,
                DataBaseInfo = 10055,
                SaveSalaryResult = 10056,
                BackupSchedule = 10057,
                ShiftSchedule = 10058,
                Export = 10059,
                UpdateReaderDirection = 10060,
                DocumentManagement = 10061,
                EOS = 10062,
                Notifications = 10063,
                OfficialTimeState = 10064,
                EmpMonthlyParam = 10065,
                BrowseSalaryResult = 10066,
                LinkEmpAttSys = 10067,
                StaffRegistration = 10068,
                StaffUpdate = 10069,
                StaffClassification = 10070,
                ManualTimeState_MultiEmployees = 10071,
                ManualTimeState_ForAll = 10072,

            }
            #endregion Intity

            #region Func

            public enum FuncPermission
            {
                ManualTimeState = 50001,
                EmpCustomParam = 50002
            }
            #endregion Func

            #region Menu

            public enum MenuPermission
            {
                Menu_File = 40001,
                Menu_Employees = 40002,
                Menu_Attendance = 40003,
                Menu_Leaves = 40004,
                Menu_Payroll = 40005,
                Menu_Personal = 40006,
                Menu_Tools = 40007,
                Menu_Help = 40008
            }
            #endregion Menu

            #region Report

            public enum ReportPermission
            {
                EmpOutOfWork = 30001,
                MonthlyAttGrouped = 30002,
                ReportCustomParam_CrossTab = 30003,
                SalariesReport = 30004,
                ReportDailyTimeStateResult = 30005,
                ReportMonthlyAttParam = 30006,
                ReportTotalMonthlyResult = 30007,
                ReportEmpInfoListOption = 30008,
                ReportDailyResult_CrossTab = 30009,
                ReportDailyResultCalandar = 30010,
                LoanReport = 30011,
                DailyResult = 30012,
                DailyAttendance = 30013,
                ReportMonthlyResult = 30014,
                ReadersRep = 30015,
                ManualTimeStateReport = 30016,
                AttParamCalanderReport = 30017,
                InOutReport = 30018,
                AttendanceParamReport = 30019,
                AttendanceDayesParamReport = 30020
            }
            #endregion Report

            #region Read

            public enum ReadPermission
            {
                xxxx = 20001,
            }
            #endregion Read


        }
        #endregion Internal Types

        #region Intitys

        /// <summary>
        /// These 0-based codes are cast to int and passed as the entity value to the stored
        /// procedures, the direct queries and the cache filter, and SavePermissions stores them in
        /// the Intity column. Changing an existing value would make checks read rows saved under
        /// the old number, so new entries go at the end with the next free value.
        /// </summary>
        public enum Intitys
        {
            EmployeeCard = 0,
            DepartmentCard = 1,
            EmployeeTree = 2,
            emplist = 3,
            MonthCard = 4,
            TimeState = 5,
            Options = 6,
            Recorders = 7,
            WorkState = 8,
            AttendanceParam = 9,
            AttendanceSys = 10,
            MakeBackup = 11,
            Restore = 12,
            WorkingHierarchy = 13,
            LogFile = 14,
            ChangePassword = 15,
            CurrentConnections = 16,
            Maintenance = 17,
            UserCard = 18,
            GroupCard = 19,
            Registrations = 20,
            ManualTimeState = 21,
            Home = 22,
            CreateNewDatabase = 23,
            OpenDataBase = 24,
            InOutReport = 25,
            AttendanceParamReport = 26,
            AttendanceDayesParamReport = 27,
            EmpInfoCard = 28,
            AddManualReader = 29,
            DeleteReader = 30,
            AttParamCalanderReport = 31,
            Loan = 32,
            DelayLoans = 33,
            Period = 34,
            RenameFile = 35,
            Menu_File = 36,
            Menu_Employees = 37,
            Menu_Attendance = 38,
            Menu_Payroll = 39,
            Menu_Tools = 40,
            Menu_Help = 41,
            DeleteAttTranns = 42,
            OpenRecorderCard = 43,
            LoanCard = 44,
            PaymentLoan = 45,
            EmpTimeState = 46,
            EmpDelTimeState = 47,
            ManualTimeStateReport = 48,
            DataLife = 49,
            AddEmployee = 50,
            AddDepartment = 51,
            AddAttSys = 52,
            AddPeriod = 53,
            OpenSecWinInCards = 54,
            ManageDevEmp = 55,
            AddMonthCard = 56,
            FixedClockInManualInOut = 57,
            DailyAttendanceRep = 58,
            ChangeReportTemplate = 59,
            Config = 60,
            ReadersRep = 61,
            DailyAtt_RangeRep = 62,
            ApproveEmpTimeState = 63,
            CanDeleteEmpTimeState = 64,
            CanModifyEmpTimeState = 65,
            ReportMonthlyResult = 66,
            CreateNotes = 67,
            UpgradeSalary = 68,
            EmpAttendanceParamForm = 69,
            EmpCustomeParamPage = 70,
            PrintCoupons = 71,
            CanChangeSecBeforInsert = 72,
            CanChangeSecBeforUpdate = 73,
            EasySchedule = 74,
            LeaveManagement = 75,
            DailyAttendance = 76,
            EmpCustomParamDaily = 77,
            ImportEmployees = 78,
            SalaryInfo = 79,
            DailyResult = 80,
            DailyActions = 81,
            ReportEmpInfoListOption = 82,
            ReportDailyResult_CrossTab = 83,
            ReportDailyResultCalandar = 84,
            LoanReport = 85,
            MonthGeneration = 86,
            GetFromAllRecorders = 87,
            AttendanceDevicesDef = 88,
            UpdateEmployeeCard = 89,
            DataBaseInfo = 90,
            ReportDailyTimeStateResult = 91,
            ReportMonthlyAttParam = 92,
            ReportTotalMonthlyResult = 93,
            SaveSalaryResult = 94,
            SalariesReport = 95,
            BackupSchedule = 96,
            ReportCustomParam_CrossTab = 97,
            ShiftSchedule = 98,
            Export = 99,
            UpdateReaderDirection = 100,
            CurrencyCard = 101,
            ClassCard = 102,
            JobsCard = 103,
            BankCard = 104,
            MonthlyAttGrouped = 105,
            Menu_Personal = 106,
            DocumentManagement = 107,
            EOS = 108,
            Notifications = 109,
            OfficialTimeState = 110,
            AddClass = 111,
            AddJobs = 112,
            AddBank = 113,
            EmpMonthlyParam = 114,
            BrowseSalaryResult = 115,
            LinkEmpAttSys = 116,
            StaffRegistration = 117,
            StaffUpdate = 118,
            StaffClassification = 119,
            ManualTimeState_MultiEmployees = 120,
            ManualTimeState_ForAll = 121,
            Menu_Leaves = 122,
            EmpOutOfWork = 123,
            ImportLeaves = 124,
            ExportDailyAttParam = 125,
            ReportMultiMonthlyResult = 126,
            ReportSalaryUpgradedInfo = 127,
            UsingBaseCalcTemplate = 128,
            TimeSheet = 129,
            EmpWorkInOffDay = 130,
        }
        #endregion Intitys

        #region Report Func

        /// <summary>
        /// Report action codes in the 11000s, a range separate from both the outer Intitys codes
        /// and the nested WelbeRixPermission ranges.
        /// </summary>
        public enum ReportFunc
        {
            SaveAsTemplate = 11001,
            ChangeTemplate = 11002,
            DeleteTemplate = 11003,
            Export = 11004,
            Print = 11005,
            CantBrowsingReportsTotals = 11006,
        }
        #endregion Report Func
    }
}
