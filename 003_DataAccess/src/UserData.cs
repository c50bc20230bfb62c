/*
 * Reads and writes rows of the Users table for both SQL Server and Oracle, and for most operations
 * picks the provider by testing the shared m_DataType from BaseClass and casting the shared
 * connection from GetConnection. Lookups either return a DataRow or DataSet, or fill a
 * UserNodeCollection of lightweight UserNode entries for pick lists. Saving a user card runs
 * inside a transaction opened by UpdateInsertUser, which hands the row, connection and transaction
 * to UpdateInsertUserCard. Password work spans several paths: plain Password columns on Oracle,
 * SHA-256 PasswordHash values on SQL Server, a random password generator, and a check that also
 * accepts a time-based code. Several methods are SQL Server only and cover creating users from
 * Employee rows and recording the login's server session in UserConn.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Data.Common;
using System.Security.Cryptography;

using System.Windows.Forms;
using System.Collections;

namespace DataAccess
{
	public class UserData : BaseClass
	{
		/// <summary>
		/// Typed list of UserNode over CollectionBase, so callers add, remove and index users
		/// without casting; the indexer casts each stored item back to UserNode.
		/// </summary>
		public class UserNodeCollection : System.Collections.CollectionBase
		{
			public UserNodeCollection()
			{
			}
			public void AddNode (UserNode m_Node)
			{
                  List.Add(m_Node);
			}
			public void RemoveNode (UserNode m_Node)
			{
                  List.Remove(m_Node);
			}
			public UserNode this[int nodeIndex]
			{
				get
				{
                        return ((UserNode)(List[nodeIndex]));
				}
				set
				{
                        List[nodeIndex] = value;
				}
			}
		}

		/// <summary>
		/// Lightweight user entry holding the display name, row GUID and login name, filled by
		/// GetUserList and GetUserGroupList.
		/// </summary>
		public class UserNode
		{
			public string nameNode = "";
			public Guid guidNode = Guid.Empty;
			public string LoginNameNode = "";

			public UserNode()
			{
				
			}

			/// <summary>
			/// Returns only the name, so a list control bound to these nodes shows the first name
			/// rather than the type name.
			/// </summary>
			public override string ToString ()
			{
				return nameNode ;
			}
		}


		/// <summary>
		/// Maps logical field names to the DbConst column names; UpdateInsertUserCard reads the
		/// incoming DataRow through these keys, so the row's columns must use the same names.
		/// </summary>
		public class FieldNames
		{
			public static string GUID = DbConst.Fields.FldGUID ;
			public static string Number = DbConst.Fields.FldNumber ;
			public static string Type = DbConst.Fields.FldType ;
			public static string bAdmin = DbConst.Fields.FldbAdmin ;
			public static string FirstName = DbConst.Fields.FldFirstName ;
			public static string LastName = DbConst.Fields.FldLastName ;
			public static string bActive = DbConst.Fields.FldbActive ;
			public static string Address = DbConst.Fields.FldAddress ;
			public static string Phone1 = DbConst.Fields.FldPhone1 ;
			public static string EMail = DbConst.Fields.FldEMail ;
			public static string WebSite = DbConst.Fields.FldWebSite ;
			public static string LoginName = DbConst.Fields.FldLoginName ;
			public static string Department = DbConst.Fields.FldDepartment ;
		}
		/// <summary>
		/// Numeric values stored in the Users.Type column; GetUserGroupList puts them into its SQL
		/// text, and GetGroupCount counts Type 2 rows as groups.
		/// </summary>
		public enum UserType
		{
			User = 1,
			Group = 2,
		}

		/// <summary>
		/// Builds an empty Users table of 17 typed columns, used by GetTable to give Oracle results
		/// the same shape as SQL Server results.
		/// </summary>
		public static DataTable GetTableSchema()
		{
			DataTable dt = new DataTable (DbConst.Tables.Users);   
			DataColumn dc;
			dc = new DataColumn("GUID",System.Type.GetType ("System.Guid")); 
			dt.Columns.Add(dc); 
			dc = new DataColumn ("NUMBER", System.Type.GetType( "System.Int32"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("LOGINNAME", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("PASSWORD", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("BADMIN", System.Type.GetType( "System.Boolean"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("BACTIVE", System.Type.GetType( "System.Boolean"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("FIRSTNAME", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("LASTNAME", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("EMAIL", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("WEBSITE", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("ORGANIZATION", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("DEPARTMENT", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("RESPONSIBILITY", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("ADDRESS", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("PHONE1", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("PHONE2", System.Type.GetType( "System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn ("TYPE", System.Type.GetType( "System.Int32"));
			dt.Columns.Add(dc);
			return dt;
		}


		/// <summary>
		/// Copies every row of an open Oracle reader into a table from GetTableSchema, and consumes
		/// the reader to its end.
		/// </summary>
		public static DataTable GetTable(OracleDataReader odr)
		{
			DataTable dt = GetTableSchema ();
			while (odr.Read()) 
			{
				DataRow r = dt.NewRow();
				// Oracle keeps the GUID as a RAW byte array, so it is turned back into a Guid
				// here; the Guid constructor needs exactly 16 bytes.
				r["GUID"] = new Guid ( (byte[])(odr["GUID"])) ;
				// The Oracle column is named Num, and "Number" resolves to the NUMBER column
				// because DataTable column lookup falls back to a case-insensitive match.
				r["Number"] = odr["Num"];
				r["LOGINNAME"] = odr["LOGINNAME"];
				r["PASSWORD"] = odr["PASSWORD"];
				r["BADMIN"] = odr["BADMIN"];
				r["BACTIVE"] = odr["BACTIVE"];
				r["FIRSTNAME"] = odr["FIRSTNAME"];
				r["LASTNAME"] = odr["LASTNAME"];
				r["EMAIL"] = odr["EMAIL"];	
				r["WEBSITE"] = odr["WEBSITE"];	
				r["ADDRESS"] = odr["ADDRESS"];	
				r["ORGANIZATION"] = odr["ORGANIZATION"];	
				r["RESPONSIBILITY"] = odr["RESPONSIBILITY"];	
				r["PHONE1"] = odr["PHONE1"];	
				// DEPARTMENT, PHONE2 and TYPE are never copied from the reader, so on this path
				// they stay DBNull in each row.
				dt.Rows.Add(r); 
			}
			return dt;
		}
	
		public UserData()
		{
		}


		/// <summary>
		/// Returns the whole Users record for the given GUID as a DataSet, delegating to
		/// DbTools.GetRec.
		/// </summary>
		public DataSet GetCard (Guid g)
		{
			return DbTools.GetRec (DbConst.Tables.Users,g);
		}


		/// <summary>
		/// Finds a user by login name and returns the first matching row, or null when nothing
		/// matches; both providers run the same stored procedure.
		/// </summary>
		public DataRow GetRec (string loginName)
		{
			if (m_DataType == DataBaseType.SQLServer) 
			{
				DataSet ds;
				SqlDataAdapter da;

				da = new SqlDataAdapter();
				ds = new DataSet();
				try 
				{
					da.SelectCommand = new SqlCommand (DbConst.StoredProcedure.prcUser_GetRecOfLoginName,(SqlConnection)GetConnection());
					da.SelectCommand.CommandType = CommandType.StoredProcedure;	 
					da.SelectCommand.Parameters.Add(DbConst.Param.LoginName , SqlDbType.VarChar).Value = loginName;
					da.Fill (ds);
				}
				catch (Exception ex)
				{
					throw ex;
				}

				// Only the first row is returned, so if several users share the login name, the
				// order the procedure returns decides which one comes back.
				if (ds.Tables[0].Rows.Count > 0 )
				{
					return ds.Tables[0].Rows[0];
				}
				return null;
			}
			else
			{
				OracleCommand Cmd ;  
				OracleDataReader odr;

				DataTable dt;
				DataSet ds;

				ds = new DataSet ();

				try 
				{
					Cmd = new OracleCommand (DbConst.StoredProcedure.prcUser_GetRecOfLoginName,(OracleConnection)GetConnection()); 
				
					Cmd.CommandType = CommandType.StoredProcedure;	 
					// The Oracle procedure takes the login name as LoginNameP and returns its rows
					// through the output cursor parameter named Result, which ExecuteReader then
					// exposes as a reader.
					Cmd.Parameters.Add("LoginNameP",OracleType.VarChar ).Value = loginName;  
					Cmd.Parameters.Add("Result",OracleType.Cursor ).Direction = ParameterDirection.Output;  
					odr = Cmd.ExecuteReader ();
					// GetTable reads the cursor into a table with the SQL Server column layout, so
					// callers index the returned row by the same names on both providers.
					dt = GetTable (odr);

					ds.Tables.Add (dt);
				}
				catch (Exception ex)
				{
					throw ex;
				}

				if (ds.Tables[0].Rows.Count > 0 )
				{
					return ds.Tables[0].Rows[0];
				}
				return null;
			}

		}

        /// <summary>
        /// SQL Server only lookup by login name that runs a plain parameterized SELECT instead of
        /// the stored procedure; it returns every Users column of the first match, or null.
        /// </summary>
        public DataRow GetRec_ForWeb(string loginName)
        {
            DataSet ds;
            SqlDataAdapter da;

            da = new SqlDataAdapter();
            ds = new DataSet();
            try
            {
                string str = @"
	SELECT * FROM Users WHERE LoginName = @LoginName 
";
                da.SelectCommand = new SqlCommand(str, (SqlConnection)GetConnection());
                da.SelectCommand.Parameters.Add(DbConst.Param.LoginName, SqlDbType.VarChar).Value = loginName;
                da.Fill(ds);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            if (ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0];
            }
            return null;
        }

        /// <summary>
        /// Sets a new password for the user with the given GUID and returns true when the update
        /// runs without a provider exception, even if no row matched.
        /// </summary>
        public static bool ChangeOldPassword(string pwd, Guid guid)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                bool ret = false;
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();

                // On SQL Server, only the SHA-256 hash is kept: the UPDATE blanks Password and
                // writes PasswordHash.
                string PasswordHash = Crypto.GetHash_SHA256(pwd);
                cmd.CommandText = "UPDATE Users SET Password = '' ," +
                    "PasswordHash = @PasswordHash " +
                                " WHERE Guid = @GUID";
                
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Password", pwd));
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PasswordHash", PasswordHash));
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@GUID", guid));


                
                try
                {
                    cmd.ExecuteNonQuery();
                    ret = true;
                }
                catch (SqlException ) 
                {

                }

                finally
                {
                    cmd.Dispose();
                }


                return ret;
            }
            else
            {
                bool ret = false;

                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();

                // On Oracle, the plain text goes into Password and no hash is written; a null pwd
                // is stored as an empty string.
                cmd.CommandText = "UPDATE Users SET Password = :PasswordP WHERE Guid = '" + GetOracleString(guid) + "' ";
                cmd.Parameters.Add("PasswordP", OracleType.VarChar).Value = pwd ?? "";

                try
                {
                    cmd.ExecuteNonQuery();
                    ret = true;
                }
                catch (OracleException )
                {

                }

                finally
                {
                    cmd.Dispose();
                }

                return ret;
            }
        }

        /// <summary>
        /// Same update as ChangeOldPassword: SQL Server stores the SHA-256 hash with Password
        /// blanked, Oracle stores the plain text, and the result is false only when a provider
        /// exception is caught.
        /// </summary>
        public static bool ChangeOldPassword_Nordelix(string pwd, Guid guid)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                bool ret = false;
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();

                string PasswordHash = Crypto.GetHash_SHA256(pwd);
                cmd.CommandText = "UPDATE Users SET Password = ''" +
                    " ,PasswordHash = @PasswordHash" +
                                " WHERE Guid = @GUID";

                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Password", pwd));
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PasswordHash", PasswordHash));
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@GUID", guid));



                try
                {
                    cmd.ExecuteNonQuery();
                    ret = true;
                }
                catch (SqlException)
                {

                }

                finally
                {
                    cmd.Dispose();
                }


                return ret;
            }
            else
            {
                bool ret = false;

                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();

                cmd.CommandText = "UPDATE Users SET Password = :PasswordP WHERE Guid = '" + GetOracleString(guid) + "' ";
                cmd.Parameters.Add("PasswordP", OracleType.VarChar).Value = pwd ?? "";

                try
                {
                    cmd.ExecuteNonQuery();
                    ret = true;
                }
                catch (OracleException)
                {

                }

                finally
                {
                    cmd.Dispose();
                }

                return ret;
            }
        }

        /// <summary>
        /// SQL Server only: copies each Employee that no user row points to through EmpGUID into
        /// Users as a new active user of Type 3.
        /// </summary>
        public static bool GenerateEmpAsUsers()
        {
            bool ret = false;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();
            
            cmd.CommandText = "";
            cmd.CommandText +="insert into users\r";
            cmd.CommandText +="(\r";
            cmd.CommandText +="GUID,\r";
            cmd.CommandText +="Number,\r";
            cmd.CommandText +="LoginName,\r";
            cmd.CommandText +="Password,\r";
            cmd.CommandText +="badmin,\r";
            cmd.CommandText +="bActive,\r";
            cmd.CommandText +="Type,\r";
            cmd.CommandText +="bAllRec,\r";
            cmd.CommandText +="EmpGUID,\r";
            cmd.CommandText +="EmailConfirmed,\r";
            cmd.CommandText +="PasswordHash,\r";
            cmd.CommandText +="SecurityStamp,\r";
            cmd.CommandText +="PhoneNumber,\r";
            cmd.CommandText +="PhoneNumberConfirmed,\r";
            cmd.CommandText +="TwoFactorEnabled,\r";
            cmd.CommandText +="LockoutEnabled,\r";
            cmd.CommandText +="AccessFailedCount\r";
            cmd.CommandText +=")\r";
            cmd.CommandText +="select\r";
            // Each new user gets a fresh GUID from newID(), takes its Number from the employee,
            // uses the employee Name as LoginName, and keeps the employee GUID in EmpGUID.
            cmd.CommandText +="newID(),\r";
            cmd.CommandText +="number,\r";
            cmd.CommandText +="Name,\r";
            cmd.CommandText +="'',\r";
            cmd.CommandText +="0,\r";
            cmd.CommandText +="1,\r";
            cmd.CommandText +="3,\r";
            cmd.CommandText +="0,\r";
            cmd.CommandText +="GUID,\r";
            cmd.CommandText +="0,\r";
            // Every generated user gets this same fixed PasswordHash literal, with an empty
            // SecurityStamp and LockoutEnabled set to 1.
            cmd.CommandText +="'ALeg19Vdfvg6bRBpgbxu86LdjSF6Tv5Sy7Xtn376m/krBlFNd0uSxIQRI2vWNZRnbg==',\r";
            cmd.CommandText +="'',\r";
            cmd.CommandText +="'', --PhoneNumber\r";
            cmd.CommandText +="0,\r";
            cmd.CommandText +="0,\r";
            cmd.CommandText +="1,\r";
            cmd.CommandText +="0\r";
            cmd.CommandText +="from\r";
            cmd.CommandText +="Employee\r";
            cmd.CommandText +="where\r";
            // This filter keeps the insert from running twice for one employee, so calling the
            // method again adds only employees created since the last run.
            cmd.CommandText +="GUID not in (select EmpGUID from users)\r";
            
            
            // SQL errors are swallowed, so the caller cannot tell whether any rows were inserted.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException )
            {

            }

            finally
            {
                cmd.Dispose();
            }


            return ret;
        }

        /// <summary>
        /// Same insert as GenerateEmpAsUsers, narrowed to the one employee whose GUID is given; it
        /// inserts nothing if that employee already has a linked user.
        /// </summary>
        public static bool GenerateEmpAsUser(Guid g)
        {
            bool ret = false;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();

            cmd.CommandText = "";
            cmd.CommandText += "insert into users\r";
            cmd.CommandText += "(\r";
            cmd.CommandText += "GUID,\r";
            cmd.CommandText += "Number,\r";
            cmd.CommandText += "LoginName,\r";
            cmd.CommandText += "Password,\r";
            cmd.CommandText += "badmin,\r";
            cmd.CommandText += "bActive,\r";
            cmd.CommandText += "Type,\r";
            cmd.CommandText += "bAllRec,\r";
            cmd.CommandText += "EmpGUID,\r";
            cmd.CommandText += "EmailConfirmed,\r";
            cmd.CommandText += "PasswordHash,\r";
            cmd.CommandText += "SecurityStamp,\r";
            cmd.CommandText += "PhoneNumber,\r";
            cmd.CommandText += "PhoneNumberConfirmed,\r";
            cmd.CommandText += "TwoFactorEnabled,\r";
            cmd.CommandText += "LockoutEnabled,\r";
            cmd.CommandText += "AccessFailedCount\r";
            cmd.CommandText += ")\r";
            cmd.CommandText += "select\r";
            cmd.CommandText += "newID(),\r";
            cmd.CommandText += "number,\r";
            cmd.CommandText += "Name,\r";
            cmd.CommandText += "'',\r";
            cmd.CommandText += "0,\r";
            cmd.CommandText += "1,\r";
            cmd.CommandText += "3,\r";
            cmd.CommandText += "0,\r";
            cmd.CommandText += "GUID,\r";
            cmd.CommandText += "0,\r";
            cmd.CommandText += "'ALeg19Vdfvg6bRBpgbxu86LdjSF6Tv5Sy7Xtn376m/krBlFNd0uSxIQRI2vWNZRnbg==',\r";
            cmd.CommandText += "'',\r";
            cmd.CommandText += "'', --PhoneNumber\r";
            cmd.CommandText += "0,\r";
            cmd.CommandText += "0,\r";
            cmd.CommandText += "1,\r";
            cmd.CommandText += "0\r";
            cmd.CommandText += "from\r";
            cmd.CommandText += "Employee\r";
            cmd.CommandText += "where\r";
            cmd.CommandText += "GUID not in (select EmpGUID from users) AND GUID = @GUID\r";
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@GUID", g));


            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException)
            {

            }

            finally
            {
                cmd.Dispose();
            }


            return ret;
        }

        /// <summary>
        /// SQL Server only: sets bActive to -1 on every user linked to the employee GUID through
        /// EmpGUID; SQL errors are swallowed.
        /// </summary>
        public static bool ActivateEmpUser(Guid g)
        {
            bool ret = false;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();

            cmd.CommandText = "";
            cmd.CommandText += "Update users set\r";
            cmd.CommandText += "bActive = -1\r";
            cmd.CommandText += "where\r";
            cmd.CommandText += "EmpGUID = @EmpGUID\r";

            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EmpGUID", g));


            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException)
            {

            }

            finally
            {
                cmd.Dispose();
            }


            return ret;
        }

        /// <summary>
        /// SQL Server only: sets bActive to 0 on every user linked to the employee GUID, the
        /// opposite of ActivateEmpUser; SQL errors are swallowed.
        /// </summary>
        public static bool DeActivateEmpUser(Guid g)
        {
            bool ret = false;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();

            cmd.CommandText = "";
            cmd.CommandText += "Update users set\r";
            cmd.CommandText += "bActive = 0\r";
            cmd.CommandText += "where\r";
            cmd.CommandText += "EmpGUID = @EmpGUID\r";

            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EmpGUID", g));


            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException)
            {

            }

            finally
            {
                cmd.Dispose();
            }


            return ret;
        }

        /// <summary>
        /// Writes a new login name and a password hash the caller has already computed onto the
        /// users linked to the employee GUID.
        /// </summary>
        public static bool ResetEmpUserPassword(Guid g, string loginName, string PasswordHash)
        {
            bool ret = false;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();

            cmd.CommandText = "";
            cmd.CommandText += "Update users set\r";
            cmd.CommandText += "PasswordHash = @PasswordHash\r";
            cmd.CommandText += ",LoginName = @LoginName\r";
            cmd.CommandText += "where\r";
            cmd.CommandText += "EmpGUID = @EmpGUID\r";

            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PasswordHash", PasswordHash));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@LoginName", loginName));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EmpGUID", g));
            
            try
            {
                cmd.ExecuteNonQuery();
                // True only means no SqlException was raised; an EmpGUID with no linked user still
                // returns true, because the affected row count is not checked.
                ret = true;
            }
            catch (SqlException)
            {

            }

            finally
            {
                cmd.Dispose();
            }


            return ret;
        }

        /// <summary>
        /// Replaces the password of the user with this GUID by a caller-supplied hash, blanking the
        /// plain Password column; unlike the employee variant, SQL errors reach the caller.
        /// </summary>
        public static bool ResetUserPassword(Guid g, string PasswordHash)
        {
            bool ret = false;
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = (SqlConnection)GetConnection();

            cmd.CommandText = "";
            cmd.CommandText += "Update users set\r";
            cmd.CommandText += "Password = '', \r";
            cmd.CommandText += "PasswordHash = @PasswordHash\r";
            cmd.CommandText += "where\r";
            cmd.CommandText += "GUID = @GUID\r";

            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PasswordHash", PasswordHash));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@GUID", g));
            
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


            return ret;
        }

        /// <summary>
        /// Draws four random bytes, reads them as an unsigned 32-bit number and reduces it modulo
        /// maxValue, giving a value from 0 to maxValue-1; for example 1000000007 % 26 = 19. A
        /// maxValue of zero or less returns 0 so callers never divide by zero.
        /// </summary>
        private static int NextRandom(RandomNumberGenerator random, int maxValue)
        {
            if (maxValue <= 0)
                return 0;
            byte[] bytes = new byte[4];
            random.GetBytes(bytes);
            return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)maxValue);
        }

        /// <summary>
        /// Builds a password of exactly lowercase + uppercase + numerics characters taken from the
        /// three alphabets, placing each one at a random position; counts of zero or less add
        /// nothing for that class.
        /// </summary>
        public static string GeneratePassword(int lowercase, int uppercase, int numerics)
    
        {
            string lowers = "abcdefghijklmnopqrstuvwxyz";
            string uppers = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string number = "0123456789";

                      

            RandomNumberGenerator random = RandomNumberGenerator.Create();

            // The "!" seed keeps the string non-empty, so the first insert position is drawn from
            // a range of at least one.
            string generated = "!";
            // Insert positions come from 0 to Length-1, so each new character goes before the
            // current last character and the "!" stays at the end. For example, with 1 lowercase
            // and 1 digit: "!" becomes "k!", then "k7!" or "7k!".
            for (int i = 1; i <= lowercase; i++)
                generated = generated.Insert(
                    NextRandom(random, generated.Length),
                    lowers[NextRandom(random, lowers.Length)].ToString());

            for (int i = 1; i <= uppercase; i++)
                generated = generated.Insert(
                    NextRandom(random, generated.Length),
                    uppers[NextRandom(random, uppers.Length)].ToString());

            for (int i = 1; i <= numerics; i++)
                generated = generated.Insert(
                    NextRandom(random, generated.Length),
                    number[NextRandom(random, number.Length)].ToString());

            // Removing the seed leaves only the generated characters, since none of the three
            // alphabets contains "!".
            return generated.Replace("!", string.Empty);

        }   
        /// <summary>
        /// Accepts pwd when it matches the stored PasswordHash under either verifier, or when it
        /// equals the time-based code for the user's login name; it returns false only after all
        /// three checks fail.
        /// </summary>
        public static bool CheckOldPassword(string pwd, Guid guid)
        {
            DataRow oldUserRow = null;
            //check new password on Users.PasswordHash
            oldUserRow = DbTools.GetRec("Users", guid).Tables[0].Rows[0];
            // A NULL PasswordHash is compared as an empty string, so the two hash checks below
            // never see null.
            string PasswordHash = oldUserRow.IsNull("PasswordHash") ? "" : (string)oldUserRow["PasswordHash"];
            if (Crypto.VerifyHashedPassword_MD5(PasswordHash, pwd))
            {
                return true;
            }
            if (Crypto.VerifyHash_SHA256(PasswordHash, pwd))
            {
                return true;
            }

            //check new password by Time
            string loginName = (oldUserRow.IsNull("loginName") ? "" : (string)oldUserRow["loginName"]).TrimStart().TrimEnd();
            // The code is derived from the login name and the current local time, so the same pwd
            // can pass at one moment and fail later.
            long userCode = TimmingPassword.GetCodeOfUserAndTime(loginName, DateTime.Now);
            if (TimmingPassword.VerifyCodePassword(userCode, pwd))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks pwd against the stored password: SQL Server compares the SHA-256 hash of pwd with
        /// PasswordHash, while Oracle compares the plain Password column. It returns true when at
        /// least one matching row is counted.
        /// </summary>
        public static bool CheckOldPassword_Nordelix(string pwd, Guid guid)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                bool passed = false;
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                cmd.CommandText = "SELECT COUNT(*) FROM Users WHERE  Guid = '" + guid + "' AND PasswordHash = @Password ";
                // A null pwd is hashed as an empty string, so the comparison always gets a hash
                // value.
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Password", Crypto.GetHash_SHA256(pwd ?? "")));
                try
                {
                    if ((int)cmd.ExecuteScalar() > 0)
                    {
                        passed = true;
                        return passed;
                    }
                }
                catch (SqlException ex)
                {
                    throw ex;
                }

                finally
                {
                    cmd.Dispose();
                }
                return passed;
            }
            else
            {
                bool passed = false;
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = (OracleConnection)GetConnection();
                // Oracle stores an empty string as NULL, so an empty pwd has to be matched with
                // "is null"; comparing with an empty string would match no rows.
                if (pwd != "")
                {
                    cmd.CommandText = "SELECT COUNT(*) FROM Users WHERE  Guid = '" + GetOracleString(guid) + "' AND Password = :PasswordP ";
                    cmd.Parameters.Add("PasswordP", OracleType.VarChar).Value = pwd ?? "";
                }
                else
                {
                    //Null 
                    cmd.CommandText = "SELECT COUNT(*) FROM Users WHERE  Guid = '" + GetOracleString(guid) + "' AND Password is null ";
                }

                try
                {

                    // Convert.ToInt32 is used here because Oracle returns COUNT(*) as a decimal
                    // number rather than an Int32, so a direct cast would fail.
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    {
                        passed = true;
                        return passed;
                    }
                }
                catch (OracleException ex)
                {
                    throw ex;
                }

                finally
                {
                    cmd.Dispose();
                }
                return passed;
            }
        }


		/// <summary>
		/// Returns a UserNode for each user row, filled with GUID, FirstName and LoginName; the SQL
		/// Server query keeps only Type 1 rows ordered by Number, while the Oracle query reads
		/// every row with no filter or order.
		/// </summary>
		public static UserNodeCollection  GetUserList()
		{
			if (m_DataType == DataBaseType.SQLServer) 
			{
				UserNodeCollection userNodeCollection = new UserNodeCollection ();

				SqlCommand Cmd = new SqlCommand("",(SqlConnection)GetConnection());
                Cmd.CommandType = CommandType.Text;
                Cmd.CommandText = " select guid,FirstName,LoginName from Users where type = 1 ORDER BY Number";
				try
				{
					SqlDataReader odr = Cmd.ExecuteReader();
					// The using block disposes the reader even when a read throws, so the
					// connection is free for the next command.
					using (odr)
					while (odr.Read())
					{
						UserNode n = new UserNode ();
						n.guidNode = odr.GetGuid (0);
						// GetString fails on a NULL column, so each returned row needs a non-null
						// FirstName and LoginName.
						n.nameNode = odr.GetString (1);
						n.LoginNameNode = odr.GetString (2);				
						userNodeCollection.AddNode (n);
					}
					odr.Close();
				}
				catch (SqlException ex)
				{
					throw ex;
				}

				finally
				{
					Cmd.Dispose();
				}    
				return userNodeCollection;
			}
			else
			{
				UserNodeCollection userNodeCollection = new UserNodeCollection ();

				OracleCommand Cmd = new OracleCommand("",(OracleConnection)GetConnection());
				Cmd.CommandType = CommandType.Text;
				Cmd.CommandText = " select guid,FirstName,LoginName from Users  ";

				try
				{
					OracleDataReader odr = Cmd.ExecuteReader();
					using (odr)
					while (odr.Read())
					{
						UserNode n = new UserNode ();
						n.guidNode =  new Guid ( (byte[])(odr["guid"]) );
						n.nameNode = odr.GetString (1);
						n.LoginNameNode  = odr.GetString (2);				
						userNodeCollection.AddNode (n);
					}
					odr.Close();
				}
				catch (SqlException ex)
				{
					throw ex;
				}

				finally
				{
					Cmd.Dispose();
				}    
				return userNodeCollection;
			}
		}

		/// <summary>
		/// Returns nodes holding only GUID and first name for rows of the requested type; Group
		/// selects Type 2, and every other value falls back to Type 1.
		/// </summary>
		public static UserNodeCollection  GetUserGroupList(UserType type)
		{
			if (m_DataType == DataBaseType.SQLServer) 
			{
				UserNodeCollection userNodeCollection = new UserNodeCollection ();

				SqlCommand Cmd = new SqlCommand("",(SqlConnection)GetConnection());
 
				if (type == UserType.Group)
				{
					// The enum value is turned into its number and written straight into the SQL
					// text, so the filter reads "Type = 2" here and "Type = 1" in the else branch.
					Cmd.CommandText = " select GUID,FirstName from Users where Type = " + (int)UserType.Group ;
				}
				else
				{
					Cmd.CommandText = " select GUID,FirstName from Users where Type = " + ((int)UserType.User) ;
				}
				try
				{
					SqlDataReader odr = Cmd.ExecuteReader();
					using (odr)
					while (odr.Read())
					{
						UserNode n = new UserNode ();
						n.guidNode = odr.GetGuid (0);
						n.nameNode = odr.GetString (1);
						userNodeCollection.AddNode (n);
					}
					odr.Close();
				}
				catch (SqlException ex)
				{
					throw ex;
				}

				finally
				{
					Cmd.Dispose();
				}    
				return userNodeCollection;
			}
			else
			{
		

				UserNodeCollection userNodeCollection = new UserNodeCollection ();

				OracleCommand Cmd = new OracleCommand("",(OracleConnection)GetConnection());
				Cmd.CommandType = CommandType.Text;
				if (type == DataAccess.UserData.UserType.Group)
				{
					Cmd.CommandText = " select GUID,FirstName from Users where Type = " + ((int)UserType.Group) ;
				}
				else
				{
					Cmd.CommandText = " select GUID,FirstName from Users where Type = " + ((int)UserType.User) ;
				}
		

				try
				{
					OracleDataReader odr = Cmd.ExecuteReader();
					using (odr)
					while (odr.Read())
					{
						UserNode n = new UserNode ();
						// Oracle returns the GUID as RAW bytes, so it is rebuilt with the Guid
						// constructor, while the SQL Server branch reads it directly with GetGuid.
						n.guidNode = new Guid ( (byte[])(odr["guid"]) );
						n.nameNode = odr.GetString (1);
						userNodeCollection.AddNode (n);
					}
					odr.Close();
				}
				catch (SqlException ex)
				{
					throw ex;
				}

				finally
				{
					Cmd.Dispose();
				}    
				return userNodeCollection;
			}
		
		}
	
		/// <summary>
		/// SQL Server only: runs the user list stored procedure and fills its result into a DataSet
		/// table named after DbConst.Tables.Users.
		/// </summary>
		public DataSet GetUsersList ()
		{
			SqlDataAdapter da = new  SqlDataAdapter ();
			da.SelectCommand = new SqlCommand (DbConst.StoredProcedure.prcUser_GetList,(SqlConnection)GetConnection());
			da.SelectCommand.CommandType = CommandType.StoredProcedure;
			DataSet ds = new DataSet ();
			da.Fill (ds,DbConst.Tables.Users);
			return ds;
		}

		/// <summary>
		/// Saves the user card held in the first row of the first table of ds, inside a
		/// transaction, and returns the saved GUID.
		/// </summary>
		public Guid UpdateInsertUser (DataSet ds)
		{
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection sqlCon = (SqlConnection)GetConnection();
                SqlTransaction tr = sqlCon.BeginTransaction (DbConst.Trans.UpdateInsertUser);
                Guid retGuid = Guid.Empty;
                try
                {
                    DataRow userRow = ds.Tables[0].Rows[0];
                    retGuid = this.UpdateInsertUserCard(userRow,sqlCon,tr); 
                    // Commit runs only after UpdateInsertUserCard succeeds; any exception rolls
                    // the transaction back and is rethrown, so a failed save leaves no partial
                    // changes.
                    tr.Commit ();
                }
                catch (Exception ex)
                {
                    string exMessage = ex.Message;
                    // The SQL Server rollback is given the same transaction name that
                    // BeginTransaction used above.
                    tr.Rollback (DbConst.Trans.UpdateInsertUser);
                    retGuid = Guid.Empty;
                    throw ex;
                }
                return retGuid;
            }
            else
            {
                OracleConnection oriCon = (OracleConnection)GetConnection();
                OracleTransaction tr = oriCon.BeginTransaction ();
                Guid retGuid = Guid.Empty;
                try
                {
                    DataRow userRow = ds.Tables[0].Rows[0];
                    retGuid = this.UpdateInsertUserCard(userRow,oriCon,tr); 
                    tr.Commit ();
                }
                catch (Exception ex)
                {
                    string exMessage = ex.Message;
                    tr.Rollback ();
                    retGuid = Guid.Empty;
                    throw ex;
                }
                return retGuid;
            }
		}

		/// <summary>
		/// Deletes the Users record with the given GUID through DbTools.DeleteRec; it returns true
		/// whenever no exception is raised, because failures propagate to the caller.
		/// </summary>
		public bool DeleteCard (Guid g)
		{
			try
			{			
				DbTools.DeleteRec (DbConst.Tables.Users,g);
			}
			catch (Exception ex )
			{
                throw ex;
			}
			return true;
		}

		/// <summary>
		/// Returns true when no row of the given type already has FieldText in FieldName, meaning
		/// the value is free to insert; the Oracle branch returns true without querying.
		/// </summary>
		public static bool CheckForInsert (string TableName,string FieldName,string FieldText,UserType type)
		{
			if (m_DataType == DataBaseType.SQLServer) 
			{
				// TableName and FieldName go into the SQL text as written, so they must be real
				// identifiers; only the compared value is a parameter, and a null value is
				// compared as an empty string.
				string commandText = "SELECT * FROM " + TableName + " WHERE  " ; 
				commandText += " " + FieldName + " = @FieldText And Type = " + (int)type + " "; 
				SqlCommand cmd = new SqlCommand(commandText ,(SqlConnection)GetConnection());
				cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@FieldText", FieldText ?? ""));
				SqlDataReader odr = null;
				try
				{
					odr = cmd.ExecuteReader();
					// HasRows is enough here; finding one existing row means the value is taken.
					if (odr.HasRows)
					{
						return false;
					}

					return true; 
				}
				catch (SqlException ex)
				{
					throw ex;
				}

				finally
				{
					odr.Close();
					cmd.Dispose();
					odr.Dispose();
				}
			}
			else
			{
				return true; 
			}
		}
		/// <summary>
		/// Inserts the first user of a new database as an active admin of Type 1 with Number 1,
		/// using the caller's transaction, and reports the outcome through ResultCreate rather than
		/// by throwing.
		/// </summary>
		public static NewDatabase.ResultCreate CreateSuperUser(NewDatabase.NewDataBaseInfo newDataBaseInfo, DbTransaction tr)
		{
			if (m_DataType == DataBaseType.SQLServer) 
			{
				NewDatabase.ResultCreate result = new NewDatabase.ResultCreate();
				SqlCommand cmd = new SqlCommand ();
				cmd.CommandType = CommandType.Text;
				cmd.Transaction = (SqlTransaction) tr;
				cmd.Connection = (SqlConnection) GetConnection ();
 
				// On SQL Server only the SHA-256 hash is stored and Password is bound to an empty
				// string; the Oracle branch below stores the plain password in PassWord.
				string PasswordHash = Crypto.GetHash_SHA256(newDataBaseInfo.superUserPassword);
             
				cmd.CommandText = "INSERT INTO Users (Number, LoginName , FirstName  , PassWord, bAdmin, bActive,Type, EmailConfirmed, PasswordHash, SecurityStamp, PhoneNumberConfirmed, TwoFactorEnabled, LockoutEnabled, AccessFailedCount, Flag, EmpGUID) ";
				// The "+ 0" is a unary plus on zero, so EmailConfirmed gets 0; each of the 16
				// columns listed above lines up with one value here.
				cmd.CommandText += "VALUES (1, @LoginName , @FirstName , @Password,1 ,1 ,1, + 0, @PasswordHash, '', 0, 0, 1, 0, 0, 0x00)";
				cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@LoginName", newDataBaseInfo.superUserName ?? ""));
				cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@FirstName", newDataBaseInfo.superUserName ?? ""));
				cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Password", ""));
				cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PasswordHash", PasswordHash ?? ""));
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (SqlException exs)
				{
					// A SQL error fills Message and the error Number and returns with result still
					// false; the Oracle branch fills only Message.
					result.Message = exs.Message;
					result.Number = exs.Number;
					return result;
				}
				finally
				{
					cmd.Dispose();
				}
				result.result = true;
				return result;
			}
			else
			{
				NewDatabase.ResultCreate result = new NewDatabase.ResultCreate();
				OracleCommand cmd = new OracleCommand ();
				cmd.CommandType = CommandType.Text;
				cmd.Transaction = (OracleTransaction) tr;
				cmd.Connection = (OracleConnection) GetConnection ();
 
				cmd.CommandText = "INSERT INTO Users (Num, LoginName , FirstName  , PassWord, bAdmin, bActive,Type) ";
				cmd.CommandText += "VALUES (1, :LoginNameP , :FirstNameP , :PasswordP,1 ,1 ,1)";
				cmd.Parameters.Add("LoginNameP", OracleType.VarChar).Value = newDataBaseInfo.superUserName ?? "";
				cmd.Parameters.Add("FirstNameP", OracleType.VarChar).Value = newDataBaseInfo.superUserName ?? "";
				cmd.Parameters.Add("PasswordP", OracleType.VarChar).Value = newDataBaseInfo.superUserPassword ?? "";
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (OracleException exs)
				{
					result.Message = exs.Message;
					return result;
				}
				finally
				{
					cmd.Dispose();
				}
				result.result = true;
				return result;
			}
		}

		/// <summary>
		/// Calls the insert-or-update stored procedure with the card fields of r, on the caller's
		/// connection and transaction, and returns the row's GUID; r must already hold a GUID.
		/// </summary>
		public Guid UpdateInsertUserCard (DataRow r,DbConnection cn, DbTransaction trans)
		{
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand Cmd = new SqlCommand (DbConst.StoredProcedure.prcUserCard_UpdateInsert,(SqlConnection)cn, (SqlTransaction) trans);
                Cmd.CommandType = CommandType.StoredProcedure;
                Cmd.Parameters.Add (DbConst.Param.GUID,SqlDbType.UniqueIdentifier ).Value = r[FieldNames.GUID];
                Cmd.Parameters.Add (DbConst.Param.FirstName,SqlDbType.VarChar ).Value = r[FieldNames.FirstName];
                Cmd.Parameters.Add (DbConst.Param.LastName ,SqlDbType.VarChar ).Value = r[FieldNames.LastName];
                Cmd.Parameters.Add (DbConst.Param.bActive,SqlDbType.Int ).Value = r[FieldNames.bActive];
                Cmd.Parameters.Add (DbConst.Param.bAdmin,SqlDbType.Int).Value = r[FieldNames.bAdmin];
                Cmd.Parameters.Add (DbConst.Param.Phone1 ,SqlDbType.VarChar ).Value = r[FieldNames.Phone1];
                Cmd.Parameters.Add (DbConst.Param.Address,SqlDbType.VarChar ).Value = r[FieldNames.Address];
                Cmd.Parameters.Add (DbConst.Param.EMail ,SqlDbType.VarChar ).Value = r[FieldNames.EMail];
                Cmd.Parameters.Add (DbConst.Param.WebSite ,SqlDbType.VarChar ).Value = r[FieldNames.WebSite];
                Cmd.Parameters.Add (DbConst.Param.LoginName ,SqlDbType.VarChar ).Value = r[FieldNames.LoginName];
                Cmd.Parameters.Add (DbConst.Param.Number,SqlDbType.Int ).Value = r[FieldNames.Number];
                Cmd.Parameters.Add (DbConst.Param.Type,SqlDbType.Int ).Value = r[FieldNames.Type];

                // From here on, each column value that is NULL in r is replaced by a default (0,
                // empty string, Guid.Empty or 1) before it is bound. r must contain each named
                // column, because indexing a missing column throws.
                SqlParameter prm;
                //Flag
                prm = Cmd.Parameters.Add("@Flag", SqlDbType.BigInt );
                if(r.IsNull("Flag"))
                    prm.Value = 0;
                else
                    prm.Value = r["Flag"];

                //bAllRec
                prm = Cmd.Parameters.Add("@bAllRec", SqlDbType.Int );
                if(r.IsNull("bAllRec"))
                    prm.Value = 0;
                else
                    prm.Value = r["bAllRec"];
                //EmpGUID
                prm = Cmd.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier);
                if(r.IsNull("EmpGUID"))
                    prm.Value = Guid.Empty;
                else
                    prm.Value = r["EmpGUID"];
                //EmailConfirmed
                prm = Cmd.Parameters.Add("@EmailConfirmed", SqlDbType.Bit);
                if(r.IsNull("EmailConfirmed"))
                    prm.Value = 0;
                else
                    prm.Value = r["EmailConfirmed"];

                //PasswordHash
                prm = Cmd.Parameters.Add("@PasswordHash", SqlDbType.NVarChar);
                if(r.IsNull("PasswordHash"))
                    prm.Value = "";
                else
                    prm.Value = r["PasswordHash"];
                //SecurityStamp
                prm = Cmd.Parameters.Add("@SecurityStamp", SqlDbType.NVarChar);
                if(r.IsNull("SecurityStamp"))
                    prm.Value = "";
                else
                    prm.Value = r["SecurityStamp"];

                //PhoneNumber
                prm = Cmd.Parameters.Add("@PhoneNumber", SqlDbType.NVarChar);
                if(r.IsNull("PhoneNumber"))
                    prm.Value = "";
                else
                    prm.Value = r["PhoneNumber"];

                //PhoneNumberConfirmed
                prm = Cmd.Parameters.Add("@PhoneNumberConfirmed", SqlDbType.Bit);
                if(r.IsNull("PhoneNumberConfirmed"))
                    prm.Value = 0;
                else
                    prm.Value = r["PhoneNumberConfirmed"];

                //TwoFactorEnabled
                prm = Cmd.Parameters.Add("@TwoFactorEnabled", SqlDbType.Bit);
                if(r.IsNull("TwoFactorEnabled"))
                    prm.Value = 0;
                else
                    prm.Value = r["TwoFactorEnabled"];


                //LockoutEndDateUtc
                Cmd.Parameters.Add("@LockoutEndDateUtc", SqlDbType.DateTime).Value = r["LockoutEndDateUtc"];

                //LockoutEnabled
                prm = Cmd.Parameters.Add("@LockoutEnabled", SqlDbType.Bit);
                // A missing LockoutEnabled value defaults to 1, unlike the other bit flags, which
                // default to 0.
                if(r.IsNull("LockoutEnabled"))
                    prm.Value = 1;
                else 
                    prm.Value = r["LockoutEnabled"];

                //AccessFailedCount
                prm = Cmd.Parameters.Add("@AccessFailedCount", SqlDbType.Int);
                if(r.IsNull("AccessFailedCount"))
                    prm.Value = 0;
                else
                    prm.Value = r["AccessFailedCount"];

                //FreezEntryDate
                prm = Cmd.Parameters.Add("@FreezEntryDate", SqlDbType.DateTime);

                if (r.IsNull("FreezEntryDate"))
                    prm.Value = new DateTime(2019, 1, 1);
                else
                    prm.Value = r["FreezEntryDate"];

                //FreezEntryDay
                prm = Cmd.Parameters.Add("@FreezEntryDay", SqlDbType.Int);
                if(r.IsNull("FreezEntryDay"))
                    prm.Value = 0;
                else
                    prm.Value = r["FreezEntryDay"];

                

                try
                {
                    Cmd.ExecuteNonQuery();
                    // The GUID is read back from the row, not from the database, so the value
                    // returned is the one the caller supplied.
                    return  (Guid)r[DbConst.Fields.FldGUID];;
                }
                catch (Exception ex )
                {
                    string exMessage = ex.Message;
                    throw ex;
                }
                finally
                {
                    Cmd.Dispose();
                }  
            }
            else
            {
                OracleCommand Cmd = new OracleCommand (DbConst.StoredProcedure.prcUserCard_UpdateInsert,(OracleConnection)cn, (OracleTransaction) trans);
                Cmd.CommandType = CommandType.StoredProcedure;
                // The Oracle procedure takes the GUID as a 16-byte RAW and receives only the basic
                // card fields; the identity and freeze columns are not passed.
                Cmd.Parameters.Add ("GUIDParam",OracleType.Raw).Value = ((Guid)r[FieldNames.GUID]).ToByteArray(); 
                Cmd.Parameters.Add ("FirstNameParam",OracleType.VarChar).Value = r[FieldNames.FirstName]; 
                Cmd.Parameters.Add ("LastNameParam",OracleType.VarChar).Value = r[FieldNames.LastName]; 
                Cmd.Parameters.Add ("Phone1Param",OracleType.VarChar).Value = r[FieldNames.Phone1];
                Cmd.Parameters.Add ("AddressParam",OracleType.VarChar).Value = r[FieldNames.Address];
                Cmd.Parameters.Add ("EmailParam",OracleType.VarChar).Value = r[FieldNames.EMail]; 
                Cmd.Parameters.Add ("WebSiteParam",OracleType.VarChar).Value = r[FieldNames.WebSite]; 
                Cmd.Parameters.Add ("LoginNameParam",OracleType.VarChar).Value = r[FieldNames.LoginName]; 
                Cmd.Parameters.Add ("ActiveParam",OracleType.Number).Value = r[FieldNames.bActive]; 
                Cmd.Parameters.Add ("AdminParam",OracleType.Number).Value = r[FieldNames.bAdmin];
                Cmd.Parameters.Add ("NumberParam",OracleType.Number).Value = r[FieldNames.Number];
                Cmd.Parameters.Add ("TypeParam",OracleType.Number).Value = r[FieldNames.Type];
                try
                {
                    Cmd.ExecuteNonQuery();
                    return  (Guid)r[DbConst.Fields.FldGUID];;
                }
                catch (Exception ex )
                {
                    string exMessage = ex.Message;
                    throw ex;
                }
                finally
                {
                    Cmd.Dispose();
                }  
            }
		}


		/// <summary>
		/// When the option Increase_NamAfterInsert is true (it defaults to false when unset),
		/// replaces the caller's FirstName with the next name from DbTools.GetNewFirstName;
		/// otherwise FirstName is left unchanged.
		/// </summary>
		public static void CheckIncreaseOptions (string TableName,ref string FirstName , UserType type)
		{
			if (OptionsData.GetBool("Increase_NamAfterInsert",false)) 
			{
				FirstName = DbTools.GetNewFirstName (TableName,type);
			}
		}

		/// <summary>
		/// Counts rows of Type 2 on SQL Server by reading the single COUNT(*) value; the Oracle
		/// branch returns 0 without querying.
		/// </summary>
		public static int GetGroupCount ()
		{
			if (m_DataType == DataBaseType.SQLServer) 
			{

				SqlCommand Cmd = new SqlCommand("",(SqlConnection)GetConnection());
				Cmd.CommandType = CommandType.Text;
				Cmd.CommandText = "select Count(*) from Users WHERE Type = 2";

				int groupCount = 0;
				try
				{
					SqlDataReader odr = Cmd.ExecuteReader();
					if (odr.Read())
					{
						groupCount = odr.GetInt32 (0);
					}
					odr.Close();
				}
				catch (SqlException ex)
				{
					throw ex;
				}

				finally
				{
					Cmd.Dispose();
				}    
				return groupCount;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Gives the group count from the cached groups table without a database call, and returns
		/// 0 while that cache has not been loaded.
		/// </summary>
		public static int GetGroupCount_FromCash ()
		{

			if (CashingData.m_Groups == null)
				return 0;

			return CashingData.m_Groups.Rows.Count ;
		}

        /// <summary>
        /// For each Type 1 user, writes the SHA-256 hash of the stored plain Password into
        /// PasswordHash and blanks SecurityStamp, all inside the caller's transaction; the Password
        /// column itself is left as it is.
        /// </summary>
        public static void GenerateHashPasswordsForUsers(DbConnection conn, DbTransaction trans)
        {
            SqlDataAdapter dAd = new SqlDataAdapter("SELECT * FROM Users WHERE Type = 1", ((SqlConnection)conn));
            DataTable dTb1 = new DataTable();
            dAd.SelectCommand.Transaction = (SqlTransaction)trans;
            // Every user row is loaded before any update runs, so the loop works on a fixed
            // snapshot of the rows.
            dAd.Fill(dTb1);
            foreach (DataRow usersRow in dTb1.Rows)
            {
                SqlCommand cmd = new SqlCommand(
                    " UPDATE Users set PasswordHash = @PasswordHash, securitystamp = '' WHERE GUID = @GUID", 
                    ((SqlConnection)conn), (SqlTransaction)trans);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = usersRow["GUID"];

                // The cast to string requires a non-null password; a NULL Password raises an
                // exception, which is rethrown and leaves the caller's transaction to be rolled
                // back.
                string PasswordHash = Crypto.GetHash_SHA256((string)usersRow["password"]);
                cmd.Parameters.Add("@PasswordHash", SqlDbType.VarChar).Value = PasswordHash;

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string exMessage = ex.Message;
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Freeze settings of a user: an optional date and a day count, read from the
        /// FreezEntryDate and FreezEntryDay columns.
        /// </summary>
        public class FreezInfo
        {
            public DateTime? m_FreezDate;
            public int m_FreezDay;
        }

        /// <summary>
        /// Loads the current user's row, found through the GUID from GetCurrentUserInfo, and copies
        /// the freeze values; a NULL date stays null and a NULL day count becomes 0.
        /// </summary>
        public static FreezInfo getCurrentUserFreezInfo()
        {
            UserData.FreezInfo res = new FreezInfo();
            
            DataRow usrlRow = DbTools.GetRecDataRow("Users", BaseClass.GetCurrentUserInfo().m_Guid, null);

            res.m_FreezDate = usrlRow.IsNull("FreezEntryDate") ? null : (DateTime?)usrlRow["FreezEntryDate"];
            res.m_FreezDay = usrlRow.IsNull("FreezEntryDay") ? 0 : (int)usrlRow["FreezEntryDay"];

            return res;
        }

        public static void SetCurrentLoginConn(Guid userGUID, string appName)
        {
            // If the UserConn table exists, deletes any row already kept for this server session
            // (@@SPID) and inserts a new one, so each session has at most one row; without that
            // table the command does nothing.
            SqlCommand cmd = new SqlCommand(
               @"

IF OBJECT_ID (N'UserConn', N'U') IS NOT NULL
begin
    delete [UserConn] where ConnSPID = @@SPID
    insert into [UserConn]
    select
    newid(),
    @UserGUID,
    @@spid,
    GetDate(),
    0,
    @AppName,
    '',
    '',
    '',
    '',
    0x00,
    '',
    ''
end
",
               ((SqlConnection)GetConnection()));
            cmd.CommandType = CommandType.Text;
            // The GUID stored for the session is the current user's, taken from
            // GetCurrentUserInfo, and the application name is bound next to it.
            cmd.Parameters.AddWithValue("@UserGUID", BaseClass.GetCurrentUserInfo().m_Guid);
            cmd.Parameters.AddWithValue("@AppName", appName);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string exMessage = ex.Message;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
        }

    }
}
