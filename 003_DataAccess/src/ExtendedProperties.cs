/*
 * Reads and writes named extended properties that describe the database, such as its description
 * and version numbers. On SQL Server these are database-level extended properties: they are
 * written with sp_addextendedproperty and sp_updateextendedproperty, and read from sysproperties
 * on version 8 servers and from sys.extended_properties on later ones. On Oracle they are columns
 * of an ExtendedProperty table. Most methods use the shared connection from GetConnection and the
 * database kind in m_DataType, both from BaseClass; GetVersion, GetExtVer and one GetHRDBProp
 * overload open and close their own connection instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess
{
	/// <summary>
	/// Summary description for ExtendedProperties.
	/// </summary>
	public class ExtendedProperties : BaseClass
	{
		/// <summary>
		/// Hrms extended property
		/// </summary>
		public class EPropStruct
		{
			/// <summary>
			/// Property names under which the values below are stored; SetHRDBProp writes to the
			/// same names as literals.
			/// </summary>
			public const string DescriptionProp = "HRMSDescription";
			public const string LatinDescriptionProp = "HRMSLatinDescription";
			public const string VersionProp = "HRMSVersion";
			public const string ExtVerProp = "HRMSExtVer";
			public const string CreatorVersionProp = "HRMSCreatorVersion";
			/// <summary>
			/// Each value starts as an empty string, so an unset field is saved as "" rather than
			/// null.
			/// </summary>
			public string Description = "";
			public string LatinDescription = "";
			public string Version = "";
			public string ExtVer = "";
			public string CreatorVersion = "";
		}


		public ExtendedProperties()
		{
		}

		/// <summary>
		/// Add database extended propertie
		/// </summary>
		/// <param name="Name">Property name, it depence on extended propertie</param>
		/// <param name="Value">Propertie value</param>
		/// <param name="tr">Current sql transaction for this operation</param>
		/// <returns>True, if result was succeded</returns>
		public static bool SaveExtendedProp(string Name, string Value, SqlTransaction tr)
		{
			// Runs on the shared connection from GetConnection, and the caller's transaction must
			// belong to that connection; the command is disposed but the connection is left open.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = (SqlConnection)GetConnection();
			cmd.CommandType = CommandType.Text;
            cmd.Transaction = tr;

			bool bRes = false;
			try {
				cmd.CommandText = ("EXEC sp_addextendedproperty @name , @value");
				// Null name or value is sent as an empty string, because AddWithValue with a null
				// value would leave the parameter without a value.
				cmd.Parameters.AddWithValue("@name", Name ?? "");
				cmd.Parameters.AddWithValue("@value", Value ?? "");
				cmd.ExecuteNonQuery();
				// Reached only if the procedure succeeded, so the method either returns true or
				// throws.
				bRes = true;
			} 
			catch (SqlException ex) {
				throw ex;
			}
			finally {
				cmd.Dispose();
			}

			return bRes;
		}

		/// <summary>
		/// Save down extended propertie in database
		/// </summary>
		/// <param name="ep">Saved Values</param>
		/// <param name="tr">Current transaction</param>
		/// <returns>True, if eds were saved</returns>
		public static bool SetHRDBProp(EPropStruct ep, SqlTransaction tr) 
		{
			// The five properties are added one after another in the caller's transaction; if one
			// call throws, the rest are skipped and the caller decides whether to roll back.
			SaveExtendedProp("HRMSDescription", ep.Description, tr);
			SaveExtendedProp("HRMSLatinDescription", "", tr);
			SaveExtendedProp("HRMSVersion", ep.Version, tr);
			SaveExtendedProp("HRMSExtVer", ep.ExtVer, tr);
			// Only this last result is returned, but since SaveExtendedProp returns true or
			// throws, a return always means all five calls ran.
			return SaveExtendedProp("HRMSCreatorVersion", ep.CreatorVersion, tr);
		}

		/// <summary>
		/// Retrieve database back up description
		/// </summary>
		/// <param name="propName">Extendent propertie name</param>
		/// <returns>database description</returns>
		public static  string  GetHRDBProp(BaseClass.ConnectionInfo connectionInfo, string dbName, string propName) 
		{
			string sDesc = "";

			// Opens its own connection from connectionInfo and closes it in finally, so it does
			// not touch the shared connection.
			if (m_DataType == DataBaseType.SQLServer) 
			{
				SqlConnection dbcn = new SqlConnection(connectionInfo.GetConnectionString());	//define a new sql connectionInfo
				SqlCommand cmd = null;
				try 
				{
					dbcn.Open();      
					// An empty dbName reads the connection's current database; otherwise the
					// catalog view of the named database is queried.
					if (dbName == "")
					{
						// ServerVersion begins with the two-digit major version, e.g. "08.00.2039"
						// for a version 8 server, which still has the sysproperties table.
						if (dbcn.ServerVersion.Substring(0, 2) == "08")
							cmd = new SqlCommand("SELECT value FROM sysproperties WHERE id = 0 AND name = @name", dbcn);
						else
							cmd = new SqlCommand("SELECT value FROM sys.extended_properties WHERE name = @name", dbcn);
					}
					else
						if (dbcn.ServerVersion.Substring(0, 2) == "08")
							cmd = new SqlCommand("SELECT value FROM [" + (dbName ?? "").Replace("]", "]]") + "]..sysproperties WHERE id = 0 AND name = @name", dbcn);
						else
							cmd = new SqlCommand("SELECT value FROM [" + (dbName ?? "").Replace("]", "]]") + "].sys.extended_properties WHERE name = @name", dbcn);
					cmd.Parameters.AddWithValue("@name", propName ?? "");

					SqlDataReader dr = cmd.ExecuteReader();
					if (dr.Read())
					{
						// Only the first matching row is read; GetString expects the stored value
						// to be a string.
						sDesc = dr.GetString(0);
					}					
					dr.Close();
				} 
				catch (SqlException ex) 
				{
					throw ex;
				}
				finally
				{
                    // cmd is still null if Open threw before any command was built.
                    if (cmd != null)
                    {
					    cmd.Cancel();
					    cmd.Dispose();
                    }
					dbcn.Close();
					dbcn.Dispose();
				}
			} 
			else 
			{
				OracleConnection dbcn = new OracleConnection(connectionInfo.GetConnectionString());	//define a new oracle connection
				OracleCommand cmd = new OracleCommand();
				// The Oracle branch ignores dbName and propName and always reads Description from
				// the first row of ExtendedProperty.
				cmd.CommandText = "select Description from ExtendedProperty";
				try 
				{
					dbcn.Open();
					cmd.Connection = dbcn;
					OracleDataReader dr = cmd.ExecuteReader();
					if (dr.Read())
					{
						sDesc = dr.GetString(0);
					}					
					dr.Close();
				} 
				catch (OracleException ex) 
				{
					throw ex;
				}
				finally
				{
					cmd.Cancel();
					cmd.Dispose();
					dbcn.Close();
					dbcn.Dispose();
				}
			}

			// A missing or empty property is reported as "0", so callers never receive an empty
			// string from this overload.
			if (sDesc == "")
				sDesc = "0";

			return sDesc;
		}

		/// <summary>
		/// Retrieve database back up description
		/// </summary>
		/// <param name="propName">Extendent propertie name</param>
		/// <returns>database description</returns>
		public static  string  GetHRDBProp(string propName) 
		{
			string sDesc = "";

			if (m_DataType == DataBaseType.SQLServer) 
			{
				// Uses the shared connection as is and leaves it open; only the command is
				// cancelled and disposed.
				SqlConnection dbcn = (SqlConnection) GetConnection();	//define a new sql connection
				SqlCommand cmd;
				if (dbcn.ServerVersion.Substring(0, 2) == "08")
					cmd = new SqlCommand("SELECT value FROM sysproperties WHERE id = 0 AND name = @name", dbcn);
				else
					cmd = new SqlCommand("SELECT value FROM sys.extended_properties WHERE name = @name", dbcn);
				cmd.Parameters.AddWithValue("@name", propName ?? "");

				try 
				{
					SqlDataReader dr = cmd.ExecuteReader();
					if (dr.Read())
					{
						sDesc = dr.GetString(0);
					}					
					dr.Close();
				} 
				catch (SqlException ex2) 
				{
					// SQL errors are wrapped in HrmsException here, whereas the other overloads
					// rethrow the SqlException.
					throw new HrmsException(ex2);
				}
				finally
				{
					cmd.Cancel();
					cmd.Dispose();
				}
			} 
			else 
			{
				OracleConnection dbcn = (OracleConnection) GetConnection();	
				OracleCommand cmd = new OracleCommand();
				cmd.Connection = dbcn;
				cmd.CommandText = "select Description from ExtendedProperty";
				try 
				{
					OracleDataReader dr = cmd.ExecuteReader();
					if (dr.Read())
					{
						sDesc = dr.GetString(0);
					}					
					dr.Close();
				} 
				catch (OracleException ex) 
				{
					throw ex;
				}
				finally
				{
					cmd.Cancel();
					cmd.Dispose();
				}
			}

			// Unlike the connectionInfo overload, a missing property comes back as an empty
			// string, not "0".
			return sDesc;
		}

		/// <summary>
		/// Get Version Info
		/// </summary>
		/// <param name="conninfo"></param>
		/// <returns></returns>
		public static int GetVersion(ConnectionInfo conninfo)
		{
			int ver = 0;

			// Always queries Oracle, whatever m_DataType is, on a connection opened and closed
			// inside this method.
			OracleConnection dbcn = new OracleConnection(conninfo.GetConnectionString());	//define a new oracle connection
			OracleCommand cmd = new OracleCommand();
			cmd.CommandText = "select Version from ExtendedProperty";
			try 
			{
				dbcn.Open();
				cmd.Connection = dbcn;
				OracleDataReader dr = cmd.ExecuteReader();
				if (dr.Read())
				{
					// Returns 0 when the table has no rows; otherwise the first row's Version is
					// read as a 32-bit integer.
					ver = dr.GetInt32(0);
				}					
				dr.Close();
			} 
			catch (OracleException ex) 
			{
				throw ex;
			}
			finally
			{
				cmd.Cancel();
				cmd.Dispose();
				dbcn.Close();
				dbcn.Dispose();
			}
			return ver;
		}

		/// <summary>
		/// Get Ext Version Info
		/// </summary>
		/// <param name="conninfo"></param>
		/// <returns></returns>
		public static int GetExtVer(ConnectionInfo conninfo)
		{
			int ver = 0;

			OracleConnection dbcn = new OracleConnection(conninfo.GetConnectionString());	//define a new oracle connection
			OracleCommand cmd = new OracleCommand();
			// Same pattern as GetVersion, but reads the ExtVer column.
			cmd.CommandText = "select ExtVer from ExtendedProperty";
			try 
			{
				dbcn.Open();
				cmd.Connection = dbcn;
				OracleDataReader dr = cmd.ExecuteReader();
				if (dr.Read())
				{
					ver = dr.GetInt32(0);
				}					
				dr.Close();
			} 
			catch (OracleException ex) 
			{
				throw ex;
			}
			finally
			{
				cmd.Cancel();
				cmd.Dispose();
				dbcn.Close();
				dbcn.Dispose();
			}
			return ver;
		}


		/// <summary>
		/// Update the description
		/// </summary>
		public static void UpdateDescription(string newname, string propName)
		{
			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlConnection cn = (SqlConnection) GetConnection();	
				SqlCommand cm = new SqlCommand();
				cm.Connection = cn;
				try
				{
					// The property must already exist for sp_updateextendedproperty to succeed;
					// SaveExtendedProp is the call that adds it.
					cm.CommandText = "EXEC sp_updateextendedproperty @name , @value";
					cm.Parameters.AddWithValue("@name", propName ?? "");
					cm.Parameters.AddWithValue("@value", newname ?? "");
					cm.ExecuteNonQuery();
				}
				catch (SqlException sqle)
				{
					throw sqle;
				}
				finally
				{
					cm.Dispose();
				}
			}
			else
			{
				OracleConnection dbcn = (OracleConnection) GetConnection();	
				OracleCommand cmd = new OracleCommand();
				cmd.Connection = dbcn;
				// With no WHERE clause this sets Description on every row of ExtendedProperty;
				// propName is not used on Oracle.
				cmd.CommandText = "update ExtendedProperty set Description = :Description";
				// A null newname is stored as database NULL.
				cmd.Parameters.AddWithValue("Description", (object)newname ?? DBNull.Value);
				try 
				{
					cmd.ExecuteNonQuery();
				} 
				catch (OracleException ex) 
				{
					throw ex;
				}
				finally
				{
					cmd.Dispose();
				}
			}
		}


		/// <summary>
		/// Retrieve database back up description
		/// </summary>
		/// <param name="propName">Extendent propertie name</param>
		/// <returns>database description</returns>
		public static  string  GetHRDBProp(System.Data.Common.DbConnection cn, string dbName, string propName) 
		{
			string sDesc = "";

			// Only SQL Server is handled; for any other database type the method returns an empty
			// string without querying.
			if (m_DataType == DataBaseType.SQLServer) 
			{
				// The caller's connection must be an open SqlConnection, because the casts and
				// ExecuteReader depend on it; it is neither opened nor closed here.
				SqlCommand cmd;
				if (dbName == "")
				{
					if (cn.ServerVersion.Substring(0, 2) == "08")
						cmd = new SqlCommand("SELECT value FROM sysproperties WHERE id = 0 AND name = @name", (SqlConnection) cn);
					else
						cmd = new SqlCommand("SELECT value FROM sys.extended_properties WHERE name = @name", (SqlConnection) cn);
				}
				else
					if (cn.ServerVersion.Substring(0, 2) == "08")
						cmd = new SqlCommand("SELECT value FROM [" + (dbName ?? "").Replace("]", "]]") + "]..sysproperties WHERE id = 0 AND name = @name", (SqlConnection) cn);
					else
						cmd = new SqlCommand("SELECT value FROM [" + (dbName ?? "").Replace("]", "]]") + "].sys.extended_properties WHERE name = @name", (SqlConnection) cn);
				cmd.Parameters.AddWithValue("@name", propName ?? "");

				try 
				{
					SqlDataReader dr = cmd.ExecuteReader();
					if (dr.Read())
					{
						sDesc = dr.GetString(0);
					}					
					dr.Close();
				} 
				catch (SqlException ex) 
				{
					throw ex;
				}
				finally
				{
					// The command is cancelled but not disposed, and the connection is left to the
					// caller.
					cmd.Cancel();
				}
			} 

			return sDesc;
		}
	}
}
