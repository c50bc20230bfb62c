/*
 * Keeps process-wide database settings in static fields: the database type, the connection string,
 * one shared SQL Server connection, the current user and a branch GUID. SetConnectionString opens
 * the shared SqlConnection, cn_StateChange reopens it whenever it closes while cnCurrentState is
 * 1, and CloseConnection disposes it and resets that flag first. ConnectionInfo builds connection
 * strings from its fields, checks them with a throwaway connection and stores them in the
 * registry. Because SetConnectionString, CloseConnection, GetConnection and every ConnectionInfo
 * method branch on m_DataType, SetCurrentDatabaseType has to run before any of them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Data.Common;

namespace DataAccess
{
    /// <summary>
    /// Summary description for BaseClass.
    /// </summary>

    public class BaseClass :IDisposable
    {
        /// <summary>
        /// Assigned only by SetConnectionString, and only when the database type is SQL Server.
        /// </summary>
        public static string connectionString;

        /// <summary>
        /// SuppressFinalize stops the empty finalizer below from being queued. Subclasses put their
        /// cleanup in the Dispose(bool) overload.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The base version does nothing. It is the override point for subclasses, and disposing is
        /// true when the call comes from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }


        /// <summary>
        /// Turns each of the 16 bytes into two uppercase hex digits, with no separators, so the
        /// result is always 32 characters. A byte of 10 becomes "0A". Bytes follow Guid.ToByteArray
        /// order, in which the first three groups are byte-swapped compared with the Guid's usual
        /// text form.
        /// </summary>
        public static string GetOracleString(Guid g)
        {
            string ret = "";
            byte[] b = g.ToByteArray();
            foreach(byte i in b)
            {
                ret += i.ToString("X2");
            }
            return ret;
        }


        /// <summary>
        /// Returns the same field that ConnectionInfo reads directly as BaseClass.m_DataType. The
        /// default is SQLServer.
        /// </summary>
        public static DataBaseType GetCurrentDatabaseType()
        {
            return m_DataType;
        }

        public static void SetCurrentDatabaseType(DataBaseType dbType)
        {
            m_DataType = dbType;
        }

        /// <summary>
        /// The stored user is read by GetCurrentUser and by ConnectionInfo.GetConnectionString,
        /// which adds its GUID to the connection string.
        /// </summary>
        public static void SetCurrentUserInfo(UserInfo userInfo)
        {
            m_CurrentUser = userInfo;
        }
        public static UserInfo GetCurrentUserInfo()
        {
           return m_CurrentUser;  
        }

        private static SqlConnection cn = null; //must be static to save the connection state whenever a BaseClass is created
        private static int cnCurrentState = 0;//to save the connection current state during the connection statechange
        private static OracleConnection ocn = null; 
        public static Guid CurrentBranchGUID = Guid.Empty;
        public static DataBaseType m_DataType = DataBaseType.SQLServer;
        public static bool m_RToL = true;
        private static UserInfo m_CurrentUser= null;
        /// <summary>
        /// GetConnection adds one to this on every call. It is an int, so in the default unchecked
        /// context it wraps around after int.MaxValue.
        /// </summary>
        private static int m_GetCount = 0;
        
        /// <summary>
        /// A plain holder for the logged-in user's flags and ids. Only m_Guid is read anywhere in
        /// this class.
        /// </summary>
        public class UserInfo
        {
            public bool m_Admin = false;
            public bool m_AllRec = false;
            public string m_Name = "";
            public Guid m_Guid = Guid.Empty;
            public int m_UserType = 1;//1=normal user; 2=employee user; 3=student user
            public Guid m_EmpGUID = Guid.Empty;
            public bool m_isActive = true;
            public long m_Flag = 0;
            public bool m_PersonalOnly = false;
        }
        
        /// <summary>
        /// Does work only for SQL Server: for Oracle it returns false and stores nothing. An empty
        /// string closes an open shared connection and returns false, but keeps the object so a
        /// later call can reuse it. Any other string replaces the connection string on a closed
        /// connection and opens it. It returns true when Open succeeds; if Open throws, the
        /// exception propagates and cnCurrentState stays 0.
        /// </summary>
        public static bool SetConnectionString(string ConnectionString)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                connectionString = ConnectionString;
                if (connectionString == "")
                {
                    if (cn != null && cn.State == ConnectionState.Open)
                    {
                        cnCurrentState = 0;
                        cn.Close();
                        System.Data.SqlClient.SqlConnection.ClearAllPools(); //ClearAllPools() because if two instances run in parallel and the connection closes, the pool doesn't match the other connection
                    }
                    return false;
                }
                if (cn == null)
                {
                    cn = new SqlConnection();
                    cn.ConnectionString = connectionString;
                }
                if (cn.State == ConnectionState.Open)
                {
                    cnCurrentState = 0; //state 0=close to close the connection, as Error while closing connection by SqlClient.Close(), state 1=open
                    cn.Close();
                    System.Data.SqlClient.SqlConnection.ClearAllPools();//ClearAllPools() because if two instances run in parallel and the connection closes, the pool doesn't match the other connection
                    cn.ConnectionString = connectionString;
                }
                // cnCurrentState must be 0 before Close, because Close raises StateChange and
                // cn_StateChange would otherwise reopen the connection at once. SqlConnection
                // allows ConnectionString to be changed only while closed, which is why Close
                // comes before the assignment.
                cnCurrentState = 0; //state 0=close to close the connection, as Error while closing connection by SqlClient.Close(), state 1=open
                cn.Close();
                System.Data.SqlClient.SqlConnection.ClearAllPools();
                cn.ConnectionString = connectionString;
                cn.Open();
                // From here on, any close that does not come through a path that first sets the
                // flag to 0 is undone by cn_StateChange.
                cnCurrentState = 1;
                // StateChange also fires for this Open and for later closes. The handler only acts
                // on a Closed state while the flag is 1.
                cn.StateChange += new System.Data.StateChangeEventHandler(cn_StateChange);
                   
                return true;
            }
            return false;
        }
        public static void Test()
        {
            
        }
        #region cn_StateChange
        /// <summary>
        /// Reopens the shared connection when it reaches Closed while the flag still says it should
        /// be open. Every intended close in this class sets the flag to 0 first, so those closes
        /// are left alone.
        /// </summary>
        static void cn_StateChange(object sender, StateChangeEventArgs e)
        {
            if (cnCurrentState == 1 && cn.State == ConnectionState.Closed)//cnCurrentState 0=close to close the connection, as Error while closing connection by SqlClient.Close(), state 1=open
            {
                cn.Open();
            }
               
        }
        #endregion
        /// <summary>
        /// After this call, GetConnection returns null until a new connection is set up. For SQL
        /// Server the object is disposed and set to null, so the next SetConnectionString creates a
        /// fresh SqlConnection. The Oracle branch closes and disposes without clearing any pool.
        /// </summary>
        public static void CloseConnection()
        {
            if(m_DataType == DataBaseType.SQLServer)
            {
                if(cn == null)
                    return;
                if(cn.State == ConnectionState.Open)
                {
                    cnCurrentState = 0;//state 0=close to close the connection, as Error while closing connection by SqlClient.Close(), state 1=open
                    cn.Close();
                }
                if(cn != null)
                {
                    cn.Dispose();
                    cn = null;
                }
                System.Data.SqlClient.SqlConnection.ClearAllPools();
            }
            else
            {
                if(ocn == null)
                    return;
                if(ocn.State == ConnectionState.Open)
                {
                    ocn.Close();
                }
                if(ocn != null)
                {
                    ocn.Dispose();
                    ocn = null;
                }
            }
        }
            
        
        /// <summary>
        /// Connection settings as the user enters them. The DatabaseType field is only saved and
        /// loaded here. GetConnectionString, TestConnection and CheckDataMember branch on
        /// BaseClass.m_DataType instead.
        /// </summary>
        public class ConnectionInfo
        {
            public string DatabaseScriptPath = "";
            public DataBaseType DatabaseType;
            public string ServerName = "";
            /// <summary>
            /// GetConnectionString treats 0 as Windows (SSPI) login and any other value as user id
            /// and password. CheckDataMember requires a userName only when this is 1.
            /// </summary>
            public int Integrated;
            public string userName = "";
            public string password = "";
            /// <summary>
            /// Only written to and read from the registry. Nothing that builds or checks a
            /// connection string uses it.
            /// </summary>
            public bool isBlankPassword=true;
            public string DataBaseName = "";
            public int TimeOut = 30;
            public string SystemUser = "";
            public string SystemPass = "";

            /// <summary>
            /// For SQL Server with Integrated=0, DataBaseName "Db", ServerName "Srv" and TimeOut
            /// 30, the result begins "Integrated Security=SSPI;initial catalog=Db;data
            /// source=Srv;Connect Timeout=30;Application Name = ". Values are added exactly as
            /// stored, without quoting. For Oracle only the user, the password and DataBaseName
            /// (used as Data Source) are included, so ServerName and TimeOut are ignored.
            /// </summary>
            public string GetConnectionString()
            {
                string cs = "";
                if (BaseClass.m_DataType == DataBaseType.SQLServer)
                {
                    if (Integrated == 0)
                    {
                        cs += "Integrated Security=SSPI";
                        cs += ";";
                    }
                    else
                    {
                        cs += "User id=";
                        cs += userName;
                        cs += ";";

                        cs += "password=";
                        cs += password;
                        cs += ";";
                    }
                    cs += "initial catalog=";
                    cs += DataBaseName;
                    cs += ";";

                    cs += "data source=";
                    cs += ServerName;
                    cs += ";";

					cs += "Connect Timeout=";
					cs += TimeOut.ToString();
					cs += ";";
                    // Application Name is the last key and has no closing semicolon. So the
                    // newline-separated app name, key serial, machine name, user name and any
                    // UserGUID all become part of its value.
                    cs += "Application Name = ";
                    cs += HardwareKey.m_AppName + Environment.NewLine +
                          HardwareKey.m_keySerialNum + Environment.NewLine +
                          Environment.MachineName + Environment.NewLine +
                          Environment.UserName;
                    if (BaseClass.m_CurrentUser != null)
                    {
                        cs += Environment.NewLine + "UserGUID=" + BaseClass.m_CurrentUser.m_Guid.ToString();
                    }
                }
                else
                {
                    cs += "User ID =";
                    cs += userName;
                    cs += ";";

                    cs += "Password=";
                    cs += password;
                    cs += ";";

                    cs += "Data Source=";
                    cs += DataBaseName;
                    cs += ";";
                }
                return cs;
            }
			/// <summary>
			/// Opens and then disposes a separate connection, leaving the shared one untouched. On
			/// success it returns true with an empty result. On a provider exception it returns
			/// false with that exception's message. Other exceptions, including any raised when the
			/// connection string is assigned outside the try block, propagate to the caller.
			/// </summary>
			public bool TestConnection(out string result)
			{
                if (BaseClass.m_DataType == DataBaseType.SQLServer)
                {
                    SqlConnection tmpCn = new SqlConnection();
                    tmpCn.ConnectionString = GetConnectionString();

                    bool ret = false;
                    try
                    {
                        tmpCn.Open();
                        ret = true;
                        result = "";
                    }
                    catch (SqlException ex)
                    {
                        result = ex.Message;
                        ret = false;
                    }
                    finally
                    {
                        tmpCn.Close();
                        tmpCn.Dispose();
                    }
                    return ret;
                }
                else
                {
                    OracleConnection tmpCn = new OracleConnection();
                    tmpCn.ConnectionString = GetConnectionString();

                    bool ret = false;
                    try
                    {
                        tmpCn.Open();
                        ret = true;
                        result = "";
                    }
                    catch (OracleException ex)
                    {
                        result = ex.Message;
                        ret = false;
                    }
                    finally
                    {
                        tmpCn.Close();
                        tmpCn.Dispose();
                    }
                    return ret;
                }
			}
			
			
			/// <summary>
			/// Checks only that the required fields are non-empty. SQL Server needs a ServerName,
			/// plus a userName when Integrated is 1. Oracle needs both a userName and a password.
			/// DataBaseName is never checked.
			/// </summary>
			public bool CheckDataMember()
			{
                if (BaseClass.m_DataType == DataBaseType.SQLServer)
                {
                    if (ServerName == "")
                        return false;
                    if (Integrated == 1 && userName == "")
                        return false;
                    return true;
                }
                else
                {
                    if (userName == "" || password == "")
                        return false;
                    return true;
                }
			}
			

            /// <summary>
            /// SetValue stores the int fields as DWORD values. DatabaseType is stored as its enum
            /// name through ToString, and LoadFromRegistry reads it back with Enum.Parse. Each
            /// catch rethrows the exception it caught, so true is returned only when every write
            /// succeeded.
            /// </summary>
            public bool SaveInRegistry(Microsoft.Win32.RegistryKey DataRegistryKey)
            {
                try
                {
                    DataRegistryKey.SetValue("ServerName", ServerName);
                    DataRegistryKey.SetValue("userName", userName);
                    DataRegistryKey.SetValue("password", password);
                    DataRegistryKey.SetValue("DataBaseName", DataBaseName);
                    DataRegistryKey.SetValue("TimeOut", TimeOut);
                    DataRegistryKey.SetValue("DatabaseType", DatabaseType);
                    if (DatabaseType == DataBaseType.SQLServer)
                    {
                        int isSave = 0;
                        if (isBlankPassword == true)
                            isSave = 1;
                        else
                            isSave = 0;
                        DataRegistryKey.SetValue("isBlankPassword", isSave);
                        DataRegistryKey.SetValue("Integrated", Integrated);
                    }
                }
                catch (ArgumentNullException ex)
                {
                    throw ex;
                }
                catch (ArgumentException ex)
                {
                    throw ex;
                }
                catch (System.IO.IOException ex)
                {
                    throw ex;
                }
                catch (System.Security.SecurityException ex)
                {
                    throw ex;
                }
                return true;
            }
            /// <summary>
            /// Missing values fall back to defaults: userName "sa", TimeOut 30 and Integrated 1. A
            /// missing DatabaseType makes Enum.Parse throw ArgumentNullException. A value stored as
            /// a different registry kind makes a cast throw InvalidCastException, which the final
            /// catch rethrows. Fields assigned before a failure keep their new values. For Oracle,
            /// isBlankPassword and Integrated are left unchanged.
            /// </summary>
            public bool LoadFromRegistry(Microsoft.Win32.RegistryKey DataRegistryKey)
            {
                try
                {
                    ServerName = (string)DataRegistryKey.GetValue("ServerName", "");
                    userName = (string)DataRegistryKey.GetValue("userName", "sa");
                    password = (string)DataRegistryKey.GetValue("password", "");
                    DataBaseName = (string)DataRegistryKey.GetValue("DataBaseName", "");
                    TimeOut = (int)DataRegistryKey.GetValue("TimeOut", 30);
                    DatabaseType = (DataBaseType)Enum.Parse(typeof(DataBaseType), (string)DataRegistryKey.GetValue("DatabaseType"));
                    if (DatabaseType == DataBaseType.SQLServer)
                    {
                        int isLoad = (int)DataRegistryKey.GetValue("isBlankPassword", 0);
                        if (isLoad == 1)
                            isBlankPassword = true;
                        else
                            isBlankPassword = false;
                        Integrated = (int)DataRegistryKey.GetValue("Integrated", 1);
                    }
                }
                catch (ArgumentNullException ex)
                {
                    throw ex;
                }
                catch (ArgumentException ex)
                {
                    throw ex;
                }
                catch (System.IO.IOException ex)
                {
                    throw ex;
                }
                catch (System.Security.SecurityException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return true;
            }
        }
        
        /// <summary>
        /// Member names are stored in the registry as text, so renaming a member stops previously
        /// saved settings from parsing.
        /// </summary>
        public enum DataBaseType
		{
			SQLServer,
			Oracle
		};
        public BaseClass()
        {
        }

        ~BaseClass()
        {
        }
        
        /// <summary>
        /// Returns the shared connection for the current database type:
        /// the SqlConnection for SQL Server, else the OracleConnection.
        /// </summary>
        public static DbConnection GetConnection()
        {
            // Returns null before the first successful SetConnectionString and after
            // CloseConnection. Each call returns the same shared object, not a new connection.
            m_GetCount++;
            if (m_DataType == DataBaseType.SQLServer)
            {
                return cn;
            }
            return ocn;
        }
        
        /// <summary>
        /// Throws NullReferenceException if SetCurrentUserInfo has not been called with a non-null
        /// user.
        /// </summary>
        public static Guid GetCurrentUser()
        {
            return GetCurrentUserInfo().m_Guid;
        }
    }
}
