/*
 * Stores the current user's known database entries in the Windows registry and fetches a database
 * list through OpenData. DataRegistry holds one entry's connection info and display settings and
 * reads or writes them under one registry key; DataRegistryCollection holds such entries in order.
 * The static loaders open the WindowsReg.PROGRAMROOTE key under Software in HKEY_CURRENT_USER,
 * creating keys as needed, then load numbered subkeys into a collection.
 */
using System;
using System.Data;
using DataAccess;

namespace Business
{
	public class OpenDatabase : BaseClass
        {
                
                public class DataRegistry
		{
			/// <summary>
			/// Set only by LoadFromRegistry, to the key it read from; SaveInRegistry and
			/// LoadFromRegistryAsp leave it as is.
			/// </summary>
			public Microsoft.Win32.RegistryKey m_DataRegistryKey;
			public DataAccess.BaseClass.ConnectionInfo m_connectionInfo = new BaseClass.ConnectionInfo();
			public string m_Name = "";
			public string m_LatinName = "";
			public DateTime m_lastOpen = DateTime.Now;
			public string m_defaultUser = "";
			public string m_ShowKey = "";
	
			public DataRegistry()
			{
			}
			/// <summary>
			/// Writes connection info first, then each value, then reads the same values back into
			/// the fields; LastOpen is stored as a string of DateTime ticks, so a DateTime of
			/// 630000000000000000 ticks is written as "630000000000000000".
			/// </summary>
			public bool SaveInRegistry(Microsoft.Win32.RegistryKey DataRegistryKey)
			{
				try
				{
					m_connectionInfo.SaveInRegistry(DataRegistryKey);
					DataRegistryKey.SetValue("Name", this.m_Name);
					DataRegistryKey.SetValue("LatinName", this.m_LatinName);
					DataRegistryKey.SetValue("LastOpen", this.m_lastOpen.Ticks.ToString());
					DataRegistryKey.SetValue("defaultUser", this.m_defaultUser);
					DataRegistryKey.SetValue("ShowKey", this.m_ShowKey);

					this.m_Name = (string)DataRegistryKey.GetValue("Name","");
					this.m_LatinName = (string)DataRegistryKey.GetValue("LatinName","");
					// A missing LastOpen value defaults to "0", which gives DateTime.MinValue; a
					// value that is not a number, or lies outside DateTime's tick range, throws
					// inside the inner try and falls back to the current time.
					string lastOpen = (string)DataRegistryKey.GetValue("LastOpen" ,"0");
					try
					{
						DateTime lastTime = new DateTime(System.Convert.ToInt64(lastOpen));
						this.m_lastOpen = lastTime;
					}
					catch
					{
						this.m_lastOpen = DateTime.Now;;
					}
					this.m_defaultUser = (string)DataRegistryKey.GetValue("defaultUser", "");
					this.m_ShowKey = (string)DataRegistryKey.GetValue("ShowKey","");
				}
				catch (System.ArgumentNullException ex)
				{
					throw ex;
				}
				catch (System.ArgumentException ex)
				{
					throw ex;
				}
				catch (System.IO.IOException ex)
				{
					throw ex;
				}
				catch(System.Security.SecurityException ex)
				{
					throw ex;
				}

				// Every catch above rethrows and other exceptions are not caught, so this method
				// either returns true or leaves by exception; false is never returned.
				return true;
			}
			/// <summary>
			/// Fills every field from the key and keeps the key in m_DataRegistryKey; missing
			/// string values become empty strings.
			/// </summary>
			public bool LoadFromRegistry(Microsoft.Win32.RegistryKey DataRegistryKey)
			{
				try
				{
					m_connectionInfo.LoadFromRegistry(DataRegistryKey);
					this.m_Name = (string)DataRegistryKey.GetValue("Name","");
					this.m_LatinName = (string)DataRegistryKey.GetValue("LatinName","");
					string lastOpen = (string)DataRegistryKey.GetValue("LastOpen" ,"0");
					try
					{
						DateTime lastTime = new DateTime(System.Convert.ToInt64(lastOpen));
						this.m_lastOpen = lastTime;
					}
					catch
					{
						this.m_lastOpen = DateTime.Now;;
					}
					this.m_defaultUser = (string)DataRegistryKey.GetValue("defaultUser", "");
					this.m_ShowKey = (string)DataRegistryKey.GetValue("ShowKey","");
					this.m_DataRegistryKey = DataRegistryKey;
				}
				catch (System.ArgumentNullException ex)
				{
					throw ex;
				}
				catch (System.ArgumentException ex)
				{
					throw ex;
				}
				catch (System.IO.IOException ex)
				{
					throw ex;
				}
				catch(System.Security.SecurityException ex)
				{
					throw ex;
				}
				catch( Exception ex)
				{
					throw ex;
				}
				return true;
			}
			/// <summary>
			/// Reads only connection info, Name, LatinName and ShowKey; m_lastOpen, m_defaultUser
			/// and m_DataRegistryKey keep their current values.
			/// </summary>
			public bool LoadFromRegistryAsp(Microsoft.Win32.RegistryKey DataRegistryKey)
			{
				try
				{
					m_connectionInfo.LoadFromRegistry(DataRegistryKey);
					this.m_Name = (string)DataRegistryKey.GetValue("Name","");
					this.m_LatinName = (string)DataRegistryKey.GetValue("LatinName","");
					this.m_ShowKey = (string)DataRegistryKey.GetValue("ShowKey","");
				}
				catch (System.ArgumentNullException ex)
				{
					throw ex;
				}
				catch (System.ArgumentException ex)
				{
					throw ex;
				}
				catch (System.IO.IOException ex)
				{
					throw ex;
				}
				catch(System.Security.SecurityException ex)
				{
					throw ex;
				}
				catch( Exception ex)
				{
					throw ex;
				}
				return true;
			}
		}

		public class DataRegistryCollection : System.Collections.CollectionBase
		{		
			public DataRegistry this[int index]
			{
				get {return List[index] as DataRegistry;}
				set {List[index] = value;}
			}
		
			public int Add(DataRegistry item)
			{
				return List.Add(item);
			}

			public void Insert(int index, DataRegistry item)
			{
				// A negative index is moved to 0, so Insert(-5, x) puts x first; an index past
				// Count still throws from List.Insert.
				if (index < 0)
					index = 0;
			
				List.Insert(index, item);
			}
		}
		public OpenDatabase()
		{
		}

		/// <summary>
		/// Hands the connection info to a new OpenData and returns its table; the empty table
		/// created first is replaced by that result.
		/// </summary>
		public DataTable GetDatabasesList(ConnectionInfo connectionInfo)
		{
			DataTable dt = new DataTable();
			using(OpenData OD = new OpenData())
			{
				dt = OD.GetDatabasesList(connectionInfo);
			}
			return dt;
		}
		/// <summary>
		/// Reads DataRegistry1 through DataRegistryN, where N is the subkey count under
		/// DataRegistries; with 3 subkeys it reads DataRegistry1, 2 and 3, creating any that are
		/// missing.
		/// </summary>
		public static DataRegistryCollection LoadDataRegistriesFromReg()
		{
			DataRegistryCollection dataRegistries = new DataRegistryCollection();
			dataRegistries.Clear();

			Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.CurrentUser;	
			
			try
			{
				Microsoft.Win32.RegistryKey softwareKey = hklm.OpenSubKey("Software",true);
				Microsoft.Win32.RegistryKey programRoot = 
					softwareKey.CreateSubKey(WindowsReg.PROGRAMROOTE); //true for we need to write data
				Microsoft.Win32.RegistryKey registries = programRoot.CreateSubKey("DataRegistries");
				int count= registries.SubKeyCount;
				for (int i=1;i<=count;i++)
				{
					DataRegistry dataRegistry = new DataRegistry();
					Microsoft.Win32.RegistryKey dataRegistryKey = registries.CreateSubKey("DataRegistry"+i.ToString());
					dataRegistry.LoadFromRegistry(dataRegistryKey);
					dataRegistries.Add(dataRegistry);
				}
			}
			catch (System.ArgumentNullException ex)
			{
				throw ex;
			}
			catch (System.ArgumentException ex)
			{
				throw ex;
			}
			catch (System.IO.IOException ex)
			{
				throw ex;
			}
			catch(System.Security.SecurityException ex)
			{
				throw ex;
			}

			return dataRegistries;
		}
		/// <summary>
		/// Same walk as LoadDataRegistriesFromReg over RecentFile1 to RecentFileN under
		/// RecentFiles, but each subkey is opened with OpenSubKey, which does not create missing
		/// ones.
		/// </summary>
		public static DataRegistryCollection LoadRecentFilesRegistriesFromReg()
		{
			DataRegistryCollection dataRegistries = new DataRegistryCollection();
			dataRegistries.Clear();

			Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.Registry.CurrentUser;	
			
			try
			{
				Microsoft.Win32.RegistryKey softwareKey = hklm.OpenSubKey("Software",true);
				Microsoft.Win32.RegistryKey programRoot = 
					softwareKey.CreateSubKey(WindowsReg.PROGRAMROOTE); //true for we need to write data
				Microsoft.Win32.RegistryKey recentFiles = programRoot.CreateSubKey("RecentFiles");
				int count= recentFiles.SubKeyCount;
				for (int i=1;i<count+1;i++)
				{
					DataRegistry dataRegistry = new DataRegistry();
					Microsoft.Win32.RegistryKey dataRegistryKey = recentFiles.OpenSubKey("RecentFile"+i.ToString());
					dataRegistry.LoadFromRegistry(dataRegistryKey);
					dataRegistries.Add(dataRegistry);
				}
			}
			catch (System.ArgumentNullException ex)
			{
				throw ex;
			}
			catch (System.ArgumentException ex)
			{
				throw ex;
			}
			catch (System.IO.IOException ex)
			{
				throw ex;
			}
			catch(System.Security.SecurityException ex)
			{
				throw ex;
			}

			return dataRegistries;
		}
		/// <summary>
		/// Writes only defaultUser on the given key and returns true; any error from SetValue
		/// reaches the caller.
		/// </summary>
		public static bool SetDefUserInRegistry(
			Microsoft.Win32.RegistryKey DataRegistryKey, string defaultUser)
		{
			try
			{
				DataRegistryKey.SetValue("defaultUser", defaultUser);
			}
			catch (System.ArgumentNullException ex)
			{
				throw ex;
			}
			catch (System.ArgumentException ex)
			{
				throw ex;
			}
			catch (System.IO.IOException ex)
			{
				throw ex;
			}
			catch(System.Security.SecurityException ex)
			{
				throw ex;
			}

			return true;
		}

	}
}
