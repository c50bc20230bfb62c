/*
 * Reads and writes per-user settings under HKEY_CURRENT_USER\Software\<PROGRAMROOTE>. The three
 * getters return string values from the Development subkey, and SetDescription stores a display
 * name on the DataRegistries entry whose database and server match the current connection.
 */
namespace DataAccess
{
    using Microsoft.Win32;
    using System;
    using System.Data.OracleClient;
    using System.Windows.Forms;
    using System.Data.SqlClient;

    public class WindowsReg : BaseClass
    {
        /// <summary>
        /// Static but not const, so reassigning it moves every read and write in this class to
        /// another registry root.
        /// </summary>
        public static string PROGRAMROOTE = "HRMS";
        public const string SOFTWARE = "Software";
        public const string DEVELOPMENT = "Development";
        public const string XMLSYSTEMSALARY = "XmlSystemSalary";
        public const string XMLSYSTEMSALARYPATH = "XmlSystemSalaryPath";
        public const string DATASCRIPTPATH = "DataScriptPath";
        public const string DATAREGISTRIES = "DataRegistries";
        public const string DESKTOPPATH = "DesktopPath";
        public const string Config1Path = "Config1Path";


        public static string GetDataScriptPath()
        {
            // CreateSubKey creates Software\<PROGRAMROOTE> if it is missing, while OpenSubKey
            // returns null when Development is absent, giving a null result.
            RegistryKey key = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey(PROGRAMROOTE).OpenSubKey("Development");
            if (key == null)
            {
                return null;
            }
            // A missing value yields null; a value stored with a non-string type makes the cast
            // throw InvalidCastException.
            return (string) key.GetValue("DataScriptPath");
        }

        public static string GetDesktopPath()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey(PROGRAMROOTE).OpenSubKey("Development");
            if (key == null)
            {
                return null;
            }
            return (string) key.GetValue("DesktopPath");
        }

        public static string GetConfig1Path()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey(PROGRAMROOTE).OpenSubKey("Development");
            if (key == null)
            {
                return null;
            }
            return (string) key.GetValue("Config1Path");
        }

        public static void SetDescription(string Newname)
        {
            bool boolDouble1 = false;
            bool blnDouble2 = false;
            string strDatabaseName = "";
            string strServerName = "";

            // The match keys come from the shared connection: SQL Server supplies database and
            // data source, while Oracle supplies only its data source as the database name, with
            // the fixed server text "(local)".
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection Mssql = (SqlConnection)GetConnection();
                strDatabaseName = Mssql.Database;
                strServerName = Mssql.DataSource;
            }
            else
            {
                OracleConnection oracle = (OracleConnection)GetConnection();
                strDatabaseName = oracle.DataSource;
                strServerName = "(local)";
            }

            try
            {
                RegistryKey regDataRegistries = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey(PROGRAMROOTE).CreateSubKey("DataRegistries");
                // Entries are assumed to be named DataRegistry1 through DataRegistryN, where N is
                // the subkey count; CreateSubKey creates an empty entry for any missing number,
                // which then matches nothing.
                for (int i = 1; i <= regDataRegistries.SubKeyCount; i++)
                {
                    RegistryKey key2 = regDataRegistries.CreateSubKey("DataRegistry" + i.ToString());
                    boolDouble1 = false;
                    blnDouble2 = false;

                    foreach (string valueName in key2.GetValueNames())
                    {
                        // Both comparisons are exact and case-sensitive; the flags are reset for
                        // each entry so matches from different entries are never combined.
                        if ((valueName == "DataBaseName") && (strDatabaseName.ToString() == ((string)key2.GetValue(valueName))))
                        {
                            boolDouble1 = true;
                        }
                        if ((valueName == "ServerName") && (strServerName.ToString() == ((string)key2.GetValue(valueName))))
                        {
                            blnDouble2 = true;
                        }
                    }
                    // Only the first entry whose database and server both match is renamed; if
                    // none matches, nothing is written.
                    if (blnDouble2 && boolDouble1)
                    {
                        key2.SetValue("Name", Newname);
                        break;
                    }
                }
            }
            catch (ArgumentNullException excetpiton)
            {
                throw excetpiton;
            }
            catch (ArgumentException excetpiton)
            {
                throw excetpiton;
            }
        }
    }
}
