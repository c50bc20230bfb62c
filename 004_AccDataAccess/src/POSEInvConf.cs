/*
 * Stores the settings of one POS as name/value rows in the POSEInvConf table, keyed by its
 * POSGUID. An instance holds each setting in a string field. LoadConfig fills those fields from
 * the stored rows. SaveConfig turns the fields back into rows and passes them to
 * SavePOSEInvConfigTable, which deletes the old set and inserts the new one. Settings missing from
 * the table load as empty strings, and saving writes every field, so saving an instance that was
 * never loaded stores every setting as empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DataAccess;

namespace AccDataAccess
{
    public class POSEInvConf : DataAccess.BaseClass
    {
        /// <summary>
        /// Setting names as stored in the Name column. EnvironmentType and OnbordingState have no
        /// constant here and are spelled as literals in both LoadConfig and SaveConfig. SaveConfig
        /// spells every name as a literal, so renaming a constant also requires changing the
        /// matching literal there.
        /// </summary>
        public class FieldNames
        {
            public const String CommonName = "CommonName";
            public const String SerialNumber = "SerialNumber";
            public const String OrganizationIdentifier = "OrganizationIdentifier";
            public const String OrganizationUnitName = "OrganizationUnitName";
            public const String OrganizationName = "OrganizationName";
            public const String CountryName = "CountryName";
            public const String InvoiceType = "InvoiceType";
            public const String LocationAddress = "LocationAddress";
            public const String IndustryBusinessCategory = "IndustryBusinessCategory";
            public const String OTP = "OTP";
            public const String Csr = "Csr";
            public const String PrivateKey = "PrivateKey";
            public const String requestID_C = "requestID_C";
            public const String binarySecurityToken_C = "binarySecurityToken_C";
            public const String secret_C = "secret_C";
            public const String requestID = "requestID";
            public const String binarySecurityToken = "binarySecurityToken";
            public const String secret = "secret";
            public const String X509cert = "X509cert";
            public const String tokenType = "tokenType";
        }



        /// <summary>
        /// Returns every setting row of one POS, sorted by Name, in a table named POSEInvConf. An
        /// unknown POSGUID yields an empty table.
        /// </summary>
        public static DataTable GetPOSEInvConfig(Guid POSGUID)
        {

            DataTable Info = new DataTable("POSEInvConf");
            SqlDataAdapter Adapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
            Adapter.SelectCommand.CommandType = CommandType.Text;
            Adapter.SelectCommand.CommandText = "select * from POSEInvConf where POSGUID = @POSGUID order by Name";
            Adapter.SelectCommand.Parameters.Add(new SqlParameter("@POSGUID", POSGUID));
            try
            {
                Adapter.Fill(Info);
                return Info;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Finds the rows whose Name equals ConfField and returns the first row's Value cast to
        /// string, or an empty string when no row matches. A DBNull Value makes the cast throw.
        /// With duplicate names, the first row from Select is used.
        /// </summary>
        public static string GetConfigFieldOfTable(string ConfField, DataTable confTbl)
        {
            DataRow[] rows = confTbl.Select("Name= '" + ConfField + "'");
            if ((rows != null) & (rows.Length > 0))
                return (string)rows[0]["Value"];
            else
                return "";
        }


        /// <summary>
        /// One field per stored setting, all starting empty, so a setting that was never loaded or
        /// set still saves as an empty string.
        /// </summary>
        public String EnvironmentType = "";
        public String CommonName = "";
        public String SerialNumber = "";
        public String OrganizationIdentifier = "";
        public String OrganizationUnitName = "";
        public String OrganizationName = "";
        public String CountryName = "";
        public String InvoiceType = "";
        public String LocationAddress = "";
        public String IndustryBusinessCategory = "";
        public String Csr = "";
        public String PrivateKey = "";
        public String requestID_C = "";
        public String binarySecurityToken_C = "";
        public String secret_C = "";
        public String requestID = "";
        public String binarySecurityToken = "";
        public String secret = "";
        public String X509cert = "";
        public String tokenType = "";
        public String OnbordingState = "";
        /// <summary>
        /// Overwrites all 21 fields from the POS's rows, and each missing name leaves its field as
        /// an empty string. The method always returns true; a database error arrives as an
        /// exception from GetPOSEInvConfig.
        /// </summary>
        public bool LoadConfig(Guid POSGUID)
        {
            DataTable confgTbl = GetPOSEInvConfig(POSGUID);
            EnvironmentType = GetConfigFieldOfTable("EnvironmentType", confgTbl);
            CommonName = GetConfigFieldOfTable(POSEInvConf.FieldNames.CommonName, confgTbl);
            SerialNumber = GetConfigFieldOfTable(POSEInvConf.FieldNames.SerialNumber, confgTbl);
            OrganizationIdentifier = GetConfigFieldOfTable(POSEInvConf.FieldNames.OrganizationIdentifier, confgTbl);
            OrganizationUnitName = GetConfigFieldOfTable(POSEInvConf.FieldNames.OrganizationUnitName, confgTbl);
            OrganizationName = GetConfigFieldOfTable(POSEInvConf.FieldNames.OrganizationName, confgTbl);
            CountryName = GetConfigFieldOfTable(POSEInvConf.FieldNames.CountryName, confgTbl);
            InvoiceType = GetConfigFieldOfTable(POSEInvConf.FieldNames.InvoiceType, confgTbl);
            LocationAddress = GetConfigFieldOfTable(POSEInvConf.FieldNames.LocationAddress, confgTbl);
            IndustryBusinessCategory = GetConfigFieldOfTable(POSEInvConf.FieldNames.IndustryBusinessCategory, confgTbl);
            Csr = GetConfigFieldOfTable(POSEInvConf.FieldNames.Csr, confgTbl);
            PrivateKey = GetConfigFieldOfTable(POSEInvConf.FieldNames.PrivateKey, confgTbl);
            requestID_C = GetConfigFieldOfTable(POSEInvConf.FieldNames.requestID_C, confgTbl);
            binarySecurityToken_C = GetConfigFieldOfTable(POSEInvConf.FieldNames.binarySecurityToken_C, confgTbl);
            secret_C = GetConfigFieldOfTable(POSEInvConf.FieldNames.secret_C, confgTbl);
            requestID = GetConfigFieldOfTable(POSEInvConf.FieldNames.requestID, confgTbl);
            binarySecurityToken = GetConfigFieldOfTable(POSEInvConf.FieldNames.binarySecurityToken, confgTbl);
            secret = GetConfigFieldOfTable(POSEInvConf.FieldNames.secret, confgTbl);
            X509cert = GetConfigFieldOfTable(POSEInvConf.FieldNames.X509cert, confgTbl);
            tokenType = GetConfigFieldOfTable(POSEInvConf.FieldNames.tokenType, confgTbl);
            OnbordingState = GetConfigFieldOfTable("OnbordingState", confgTbl);
            return true;
        }

        /// <summary>
        /// Builds a row with the table's schema and sets only Name and Value, without adding the
        /// row to the table. SaveConfig adds the row, and SavePOSEInvConfigTable reads only these
        /// two columns from it.
        /// </summary>
        public DataRow GetRowOfConfigField(string FieldName, string Value, DataTable confgTbl)
        {
            DataRow r = confgTbl.NewRow();
            r["Name"] = FieldName;
            r["Value"] = Value;
            return r;
        }
        /// <summary>
        /// Writes all 21 fields as rows of a table with the POSEInvConf schema, then replaces the
        /// POS's stored set with them. Every setting is written, including empty ones, so fields
        /// that were not loaded first overwrite stored values with empty strings.
        /// </summary>
        public void SaveConfig(Guid POSGUID)
        {
            DataTable t = DbTools.GetTableSchema("POSEInvConf");

            t.Rows.Add(GetRowOfConfigField("EnvironmentType", EnvironmentType, t));
            t.Rows.Add(GetRowOfConfigField("CommonName", CommonName, t));
            t.Rows.Add(GetRowOfConfigField("SerialNumber", SerialNumber, t));
            t.Rows.Add(GetRowOfConfigField("OrganizationIdentifier", OrganizationIdentifier, t));
            t.Rows.Add(GetRowOfConfigField("OrganizationUnitName", OrganizationUnitName, t));
            t.Rows.Add(GetRowOfConfigField("OrganizationName", OrganizationName, t));
            t.Rows.Add(GetRowOfConfigField("CountryName", CountryName, t));
            t.Rows.Add(GetRowOfConfigField("InvoiceType", InvoiceType, t));
            t.Rows.Add(GetRowOfConfigField("LocationAddress", LocationAddress, t));
            t.Rows.Add(GetRowOfConfigField("IndustryBusinessCategory", IndustryBusinessCategory, t));
            t.Rows.Add(GetRowOfConfigField("Csr", Csr, t));
            t.Rows.Add(GetRowOfConfigField("PrivateKey", PrivateKey, t));
            t.Rows.Add(GetRowOfConfigField("requestID_C", requestID_C, t));
            t.Rows.Add(GetRowOfConfigField("binarySecurityToken_C", binarySecurityToken_C, t));
            t.Rows.Add(GetRowOfConfigField("secret_C", secret_C, t));
            t.Rows.Add(GetRowOfConfigField("requestID", requestID, t));
            t.Rows.Add(GetRowOfConfigField("binarySecurityToken", binarySecurityToken, t));
            t.Rows.Add(GetRowOfConfigField("secret", secret, t));
            t.Rows.Add(GetRowOfConfigField("X509cert", X509cert, t));
            t.Rows.Add(GetRowOfConfigField("tokenType", tokenType, t));
            t.Rows.Add(GetRowOfConfigField("OnbordingState", OnbordingState, t));
            SavePOSEInvConfigTable(POSGUID, t);
        }


        /// <summary>
        /// Removes every setting row of one POS in a single statement; a SqlException from the
        /// delete is rethrown to the caller.
        /// </summary>
        public static void DeleteConfigOfPOS(Guid POSGUID)
        {
            SqlCommand Command = new SqlCommand("delete POSEInvConf WHERE POSGUID = @POSGUID", (SqlConnection)GetConnection());
            Command.CommandType = CommandType.Text;
            Command.Parameters.Add(new SqlParameter("@POSGUID", POSGUID));

            try
            {
                Command.ExecuteNonQuery();
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Deletes the terminal's rows, then inserts one row per table row with a new GUID. One
        /// transaction spans these steps, so a failure after the delete rolls the whole set back.
        /// Duplicate names are inserted as given; the loader reads only the first.
        /// </summary>
        public static void SavePOSEInvConfigTable(Guid POSGUID, DataTable POSEInvConfigTbl)
        {
            SqlCommand Command = new SqlCommand("delete POSEInvConf WHERE POSGUID = @POSGUID", (SqlConnection)GetConnection());
            Command.CommandType = CommandType.Text;
            Command.Parameters.Add(new SqlParameter("@POSGUID", POSGUID));

            // SqlClient requires a command on a connection with an open local transaction to carry
            // that transaction, so it is attached before the first ExecuteNonQuery.
            SqlTransaction Tran = Command.Connection.BeginTransaction();
            Command.Transaction = Tran;
            try
            {
                Command.ExecuteNonQuery();

                foreach (DataRow r in POSEInvConfigTbl.Rows)
                {
                    // The same command is reused: its text switches from the delete to the insert,
                    // and Clear removes the delete's @POSGUID before the four insert parameters
                    // are bound.
                    Command.CommandText = "insert into POSEInvConf(GUID, POSGUID, Name, Value) select\t@GUID, @POSGUID, @Name, @Value";
                    Command.Parameters.Clear();
                    Command.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                    Command.Parameters.Add(new SqlParameter("@POSGUID", POSGUID));
                    Command.Parameters.Add(new SqlParameter("@Name", r["Name"]));
                    Command.Parameters.Add(new SqlParameter("@Value", r["Value"]));
                    Command.ExecuteNonQuery();
                }
                Tran.Commit();
            }
            catch (SqlException ex)
            {
                // Rollback can itself throw InvalidOperationException when the transaction is no
                // longer usable. That exception is swallowed so the original SqlException is the
                // one rethrown.
                try { Tran.Rollback(); } catch (InvalidOperationException) { }
                throw ex;
            }
        }
    }
}
