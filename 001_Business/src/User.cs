/*
 * Authenticates users against their stored user record and fills a BaseClass.UserInfo with
 * identity and permission flags. It also passes card reads, saves and deletes straight through to
 * UserData. Every method opens its own UserData in a using block and disposes it before doing
 * anything else, so no connection stays open while passwords are checked or caches are loaded. The
 * desktop login also manages the shared CashingData caches: it clears them on every failure and,
 * on success, loads one of two cache sets chosen by the prog argument. The web and permission
 * variants accept only a stored hash and do not touch the caches.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using DataAccess;
using System.Data;

namespace Business
{
	/// <summary>
	/// Declares no fields of its own; each call reads the database afresh.
	/// </summary>
	public class User:BaseClass
	{
		/// <summary>
		/// Result of a login check: InvalidUser when no record matches the name, IncorrectPassword
		/// when no password check passes, and InactiveUser when a check passes but bActive is
		/// false.
		/// </summary>
		public enum CheckLoginInfoResult{ Ok, InvalidUser, IncorrectPassword, InactiveUser, Other };
		public User()
		{}

		/// <summary>
		/// Deletes the card with GUID g through UserData and returns the data layer's bool; the
		/// if/else only copies it.
		/// </summary>
		public bool DeleteCard(Guid g)
		{
			bool deleted;
			using (UserData ud= new UserData())
			{
				deleted = ud.DeleteCard(g);
			}
			if (deleted)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Returns the given string as it is, with no transformation.
		/// </summary>
		private string GetPasswordCoded(string password)
		{
			return password;
		}

		/// <summary>
		/// Hashes the input with MD5 over its Encoding.Default bytes and returns the 16-byte digest
		/// as 32 lowercase hex characters, two per byte. Because of Encoding.Default, the same text
		/// can hash differently on machines whose default encoding differs.
		/// </summary>
		private static  string getMd5Hash(string input)
		{
			// Create a new instance of the MD5CryptoServiceProvider object.
			MD5 md5Hasher = MD5.Create();

			// Convert the input string to a byte array and compute the hash.
			byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

			// Create a new Stringbuilder to collect the bytes
			// and create a string.
			StringBuilder sBuilder = new StringBuilder();

			// Loop through each byte of the hashed data 
			// and format each one as a hexadecimal string.
			for (int i = 0; i < data.Length; i++)
			{
				// x2 pads each byte to two digits, so 0x0A becomes 0a rather than a, which keeps
				// the output length fixed.
				sBuilder.Append(data[i].ToString("x2"));
			}
			// Return the hexadecimal string.
			return sBuilder.ToString();
		}
		

		/// <summary>
		/// Desktop login. It looks the user up by name and tries several password checks, stopping
		/// at none of them early. It then rejects inactive users, fills userInfo, and loads the
		/// cache set chosen by prog: 1 selects the Hasad set, any other value the WelbeRix set.
		/// userInfo is written only on the Ok path.
		/// </summary>
		public CheckLoginInfoResult CheckLoginInfo(String loginName, String entryPassword, ref BaseClass.UserInfo userInfo , int prog)
		{
			DataRow row=null;
			using(UserData userDataLayer= new UserData())
			{
				 row = userDataLayer.GetRec(loginName);
			}
			// Unknown login name: the caches are cleared so nothing from an earlier session
			// survives a failed attempt.
			if(row == null)
			{
				CashingData.SetAllCashNull();
				return CheckLoginInfoResult.InvalidUser;
			}
			
			string passwordCoded,passwordEncoded;
			// ToString on a DBNull value gives an empty string, so a null password column and an
			// empty one are handled the same way.
			if(row["password"].ToString()=="")
			{
				passwordCoded="";
			}
			else
			{
				 passwordCoded = (string)row["password"];
			}
			
			if(row.IsNull("PasswordHash"))
			{
				passwordEncoded="";
			}
			else
			{
				passwordEncoded= (string)row["PasswordHash"];
			}

			bool passLog= false;
			
			// The plain comparison is used only when the record has no hash. On a match, the
			// entered text and the user GUID are passed to UserData.ChangeOldPassword.
			if(passwordEncoded=="")
			{
				if(passwordCoded == entryPassword)
				{
					passLog= true;
					BaseClass.GetCurrentUserInfo();
					UserData.ChangeOldPassword(entryPassword,(Guid)row["GUID"]);
				}
			}
			else
			{
				// When a hash is present the plain column is ignored. The MD5 and SHA-256
				// verifiers are both tried, and either one matching is enough, so records hashed
				// by either scheme can log in.
				if(Crypto.VerifyHashedPassword_MD5(passwordEncoded, entryPassword))
				{
					passLog= true;
				}
				if (Crypto.VerifyHash_SHA256(passwordEncoded, entryPassword))
				{
					passLog = true;
				}
			}
			// Fallback used when no stored password matched: the entry is compared with a code
			// that TimmingPassword derives from the login name and DateTime.Now. The !passLog test
			// short-circuits, so the code is not computed once a password has matched.
			if (!passLog && TimmingPassword.VerifyCodePassword(TimmingPassword.GetCodeOfUserAndTime(loginName,DateTime.Now), entryPassword))
			{ 
				passLog= true;			
			}
			if(passLog)
			{
				// The active flag is checked only after a password or code check passes. The cast
				// assumes the column is not null.
				if((bool)row["bActive"]==false)
				{
					CashingData.SetAllCashNull();
					return CheckLoginInfoResult.InactiveUser;
				}
				userInfo.m_Guid = (Guid)row["GUID"];
				userInfo.m_Name = (String)row["LogInName"];
				userInfo.m_Admin = (bool)row["bAdmin"];
				userInfo.m_AllRec = (bool)row["bAllRec"];
				// Administrators always get all-records access, whatever bAllRec holds.
				if(userInfo.m_Admin == true)
					userInfo.m_AllRec = true;

				// A null FLAG becomes 0; a non-null value must be stored as a 64-bit integer for
				// the unboxing cast to succeed.
				userInfo.m_Flag = row.IsNull("FLAG")?0:(Int64)row["FLAG"];

				// With prog 1, all table schemas are also refreshed after the Hasad caches load;
				// every other value loads only the WelbeRix caches.
				if(prog== 1)
				{
					CashingData.LoadAllCashing_Hasad(userInfo.m_Guid);
					TableSchema.FillAllTablesSchema();// תיקון לבעיית לקיחת כוכסה מקורץ גיבוי כאשר לא היה אמצעי חתימה
				}
				else
				{
					CashingData.LoadAllCashing_WelbeRix(userInfo.m_Guid);
				}
				return CheckLoginInfoResult.Ok;
			}
			else
			{
				// A failed password clears the caches, exactly as an unknown name does.
				CashingData.SetAllCashNull();
				return CheckLoginInfoResult.IncorrectPassword;
			}
		}


		/// <summary>
		/// Web login. The record comes from GetRec_ForWeb, only the stored hash is accepted (no
		/// plain text, no time code), and no caches are touched. It fills the employee GUID and
		/// user type in addition to the desktop fields, and their casts require both columns to be
		/// non-null.
		/// </summary>
		public CheckLoginInfoResult CheckLoginInfo_web(String loginName, String entryPassword, ref BaseClass.UserInfo userInfo)
		{
			DataRow row = null;
			using (UserData userDataLayer = new UserData())
			{
				row = userDataLayer.GetRec_ForWeb(loginName);
			}
			if (row == null)
			{
				return CheckLoginInfoResult.InvalidUser;
			}
			string passwordEncoded;
			if (row.IsNull("PasswordHash"))
			{
				passwordEncoded = "";
			}
			else
			{
				passwordEncoded = (string)row["PasswordHash"];
			}

			bool passLog = false;

			if (Crypto.VerifyHashedPassword_MD5(passwordEncoded, entryPassword))
			{
				passLog = true;
			}
			if (Crypto.VerifyHash_SHA256(passwordEncoded, entryPassword))
			{
				passLog = true;
			}
			if (passLog)
			{
				if ((bool)row["bActive"] == false)
				{
					return CheckLoginInfoResult.InactiveUser;
				}
				userInfo.m_Guid = (Guid)row["GUID"];
				userInfo.m_Name = (String)row["LogInName"];
				userInfo.m_EmpGUID = (Guid)row["EmpGUID"];
				userInfo.m_UserType = (Int32)row["Type"];
				userInfo.m_Admin = (bool)row["bAdmin"];
				userInfo.m_AllRec = (bool)row["bAllRec"];
				if (userInfo.m_Admin == true)
					userInfo.m_AllRec = true;

				userInfo.m_Flag = row.IsNull("FLAG") ? 0 : (Int64)row["FLAG"];

				return CheckLoginInfoResult.Ok;
			}
			else
			{
				return CheckLoginInfoResult.IncorrectPassword;
			}
		}

		/// <summary>
		/// Same checks as the web login, but the record is read with GetRec. It fills EmpGUID and
		/// leaves m_UserType unset, and it also never touches the caches.
		/// </summary>
		public CheckLoginInfoResult CheckLoginInfo_GetPermition(String loginName, String entryPassword, ref BaseClass.UserInfo userInfo)
		{
			DataRow row = null;
			using (UserData userDataLayer = new UserData())
			{
				row = userDataLayer.GetRec(loginName);
			}
			if (row == null)
			{
				return CheckLoginInfoResult.InvalidUser;
			}
			string passwordEncoded;
			if (row.IsNull("PasswordHash"))
			{
				passwordEncoded = "";
			}
			else
			{
				passwordEncoded = (string)row["PasswordHash"];
			}

			bool passLog = false;

			if (Crypto.VerifyHashedPassword_MD5(passwordEncoded, entryPassword))
			{
				passLog = true;
			}
			if (Crypto.VerifyHash_SHA256(passwordEncoded, entryPassword))
			{
				passLog = true;
			}
			if (passLog)
			{
				if ((bool)row["bActive"] == false)
				{
					return CheckLoginInfoResult.InactiveUser;
				}
				userInfo.m_Guid = (Guid)row["GUID"];
				userInfo.m_Name = (String)row["LogInName"];
				userInfo.m_EmpGUID = (Guid)row["EmpGUID"];
				userInfo.m_Admin = (bool)row["bAdmin"];
				userInfo.m_AllRec = (bool)row["bAllRec"];
				if (userInfo.m_Admin == true)
					userInfo.m_AllRec = true;

				userInfo.m_Flag = row.IsNull("FLAG") ? 0 : (Int64)row["FLAG"];

				return CheckLoginInfoResult.Ok;
			}
			else
			{
				return CheckLoginInfoResult.IncorrectPassword;
			}
		}

		/// <summary>
		/// Builds a UserInfo for the named record without any password check, or returns null if no
		/// record exists. Unlike the login methods, it copies the active flag instead of rejecting
		/// inactive users. It maps a null EmpGUID to Guid.Empty and leaves m_Flag unset.
		/// </summary>
		public static BaseClass.UserInfo FillUserInfo(string loginName)
		{
			DataRow row=null;
			using(UserData userDataLayer= new UserData())
			{
				 row = userDataLayer.GetRec(loginName);
			}
			if(row == null)
			{
				return null;
			}
			BaseClass.UserInfo userInfo = new BaseClass.UserInfo();

			bool isActive = (bool)row["bActive"];
			userInfo.m_Guid = (Guid)row["GUID"];
			userInfo.m_Name = (String)row["LogInName"];
			userInfo.m_Admin = (bool)row["bAdmin"];
			userInfo.m_AllRec = (bool)row["bAllRec"];
			userInfo.m_UserType = (int)row["Type"];
			userInfo.m_EmpGUID = row.IsNull("EmpGUID") ? Guid.Empty : (Guid)row["EmpGUID"];
			userInfo.m_isActive = (bool)row["bActive"];
			if(userInfo.m_Admin == true)
				userInfo.m_AllRec = true;
			return userInfo;
		}

		/// <summary>
		/// Returns the card for GUID g as a DataSet; the UserData object is disposed before the
		/// return.
		/// </summary>
		public DataSet GetCard(Guid g)
		{
			DataSet ds ;
			using (UserData ud= new UserData())
			{
				ds = ud.GetCard(g);
			}
			return ds;
		}

		/// <summary>
		/// Saves the user DataSet through UserData and returns the GUID the data layer reports.
		/// </summary>
		public Guid UpdateInsertUser(DataSet ds)
		{
			Guid g;
			using (UserData userData= new UserData())
			{
				g = userData.UpdateInsertUser(ds);
			}
			return g;
		}
		
	}
}
