/*
 * Keeps the electronic-invoice settings of each branch as Name/Value text rows in the EInvConf
 * table, keyed by BranchGUID, and reads sales bills for e-invoicing. LoadConfig fetches one
 * branch's rows through GetEInvConfigOfBranch and copies each Value into a string field by Name.
 * SaveConfig builds one row per field and passes them to SaveEInvConfigTable, which, in one
 * transaction, deletes that branch's rows and inserts the new set. Each key is written out
 * separately in LoadConfig and in SaveConfig, so the two must stay identical.
 */
using DataAccess;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace AccDataAccess
{
    /// <summary>
    /// One instance holds one branch's settings as plain strings; every field starts empty except
    /// EnvironmentType, and LoadConfig overwrites all of them.
    /// </summary>
    public class EInvConf:BaseClass
    {
        #region Fields
        /// <summary>
        /// Name keys for some EInvConf rows; other fields use literal keys that differ from the
        /// constant of the same name: taxpayer_ActivityCode is stored as taxpayer_ActivityCode, not
        /// Activity_Code, and issuer_Type, issuer_ID and issuer_Name keep their underscores.
        /// </summary>
        public class FieldNames
        {
            public const string SalesBillType = "SalesBillType";
            public const string ReturnBillType = "ReturnBillType";
            public const string taxType = "taxType";
            public const string subType = "subType";
            public const string API_uri = "API_uri";
            public const string client_id = "client_id";
            public const string client_secret = "client_secret";
            public const string taxpayer_ActivityCode = "Activity_Code";
            public const string issuer_Type = "issuerType";
            public const string issuer_ID = "issuerID";
            public const string issuer_Name = "issuerName";
            public const string issuer_Address_country = "issuer_Address_country";
            public const string issuer_Address_governate = "issuer_Address_governate";
            public const string issuer_Address_regionCity = "issuer_Address_regionCity";
            public const string issuer_Address_street = "issuer_Address_street";
            public const string issuer_Address_buildingNumber = "issuer_Address_buildingNumber";
            public const string issuer_Address_postalCode = "issuer_Address_postalCode";
            public const string issuer_Address_floor = "issuer_Address_floor";
            public const string issuer_Address_room = "issuer_Address_room";
            public const string issuer_Address_landmark = "issuer_Address_landmark";
            public const string issuer_Address_additionalInformation = "issuer_Address_additionalInformation";
            public const string issuer_BranchID = "issuer_BranchID";

        }
        //------------------------------------------------------------------
        public class EInvoiceOptions
        {
            /// <summary>
            /// Passed to GetSalesBillForEInvoice, which reads only m_SalesBillTypeGUID; left at
            /// Guid.Empty, the query filters on the empty GUID.
            /// </summary>
            public int m_Sattes = 0;
            public Guid m_SalesBillTypeGUID = Guid.Empty;
            public Guid m_ReturnBillTypeGUID = Guid.Empty;
        }
        #region Attributes

        #region Conf
        /// <summary>
        /// The bill types are kept as text here, unlike the Guid fields of CustOrdersData.COConf,
        /// and load back exactly as they were saved.
        /// </summary>
        public string SalesBillType = "";
        public string ReturnBillType = "";
        public string taxType = "";
        public string subType = "";
        /// <summary>
        /// idSrvBaseUrl and apiBaseUrl are loaded and saved under keys equal to their field names.
        /// </summary>
        public string idSrvBaseUrl = "";
        public string apiBaseUrl = "";
        public string client_id = "";
        public string client_secret = "";
        public string taxpayer_ActivityCode = "";
        public string issuer_Type = "";
        public string issuer_ID = "";
        public string issuer_Name = "";
        public string issuer_Address_country = "";
        public string issuer_Address_governate = "";
        public string issuer_Address_regionCity = "";
        public string issuer_Address_street = "";
        public string issuer_Address_buildingNumber = "";
        public string issuer_Address_postalCode = "";
        public string issuer_Address_floor = "";
        public string issuer_Address_room = "";
        public string issuer_Address_landmark = "";
        public string issuer_Address_additionalInformation = "";
        public string issuer_BranchID = "";
        /// <summary>
        /// These two address parts have no FieldNames constant and use their field names as keys.
        /// </summary>
        public string issuer_Address_CitySubdivisionName = "";
        public string issuer_Address_District = "";
        public string TokenPin = "";
        /// <summary>
        /// TokenPin and TokenCertificate are stored like every other setting, as Value text under
        /// keys equal to their names.
        /// </summary>
        public string TokenCertificate = "";

        /// <summary>
        /// The pos and identification settings likewise use their field names as keys in both
        /// LoadConfig and SaveConfig.
        /// </summary>
        public string posserial = "";
        public string pososversion = "";
        public string posmodelframework = "";
        public string presharedkey = "";
        public string IdentificationType = "";
        public string IdentificationNumber = "";

        /// <summary>
        /// Production holds only until LoadConfig runs: a branch with no EnvironmentType row ends
        /// up with an empty string, not Production.
        /// </summary>
        public string EnvironmentType = "Production";








        #endregion
        #endregion
        #endregion

        #region Database Functions

        /// <summary>
        /// Returns only the rows whose BranchGUID matches, sorted by Name; an unknown branch gives
        /// an empty table, so every setting then loads as an empty string.
        /// </summary>
        public static DataTable GetEInvConfigOfBranch(Guid branchGUID)
        {
            DataTable configTbl = new DataTable("EInvConf");
            SqlDataAdapter da = new SqlDataAdapter("", GetConnection() as SqlConnection);
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = "select * from EInvConf where BranchGUID = @BranchGUID order by Name";
            da.SelectCommand.Parameters.Add(new SqlParameter("@BranchGUID", branchGUID));
            try
            {
                da.Fill(configTbl);
                return configTbl;
            }
            catch (SqlException se)
            {
                throw se;
            }
        }
        //-----------------------------------------------------------------------
        public static string GetConfigFieldOfTable(string ConfField, DataTable confTbl)
        {
            // Exact Name match through a DataTable filter; with duplicate Names the first row
            // wins, with none the result is an empty string, and a DBNull Value fails the string
            // cast.
            DataRow[] configRows = confTbl.Select("Name= '" + ConfField+"'");
            if (configRows != null && configRows.Length > 0)
                return (string)configRows[0]["Value"];
            else
                return "";
        }
        //-------------------------------------------------------------------------
        public bool LoadConfig(Guid branchGUID)
        {
            // One query per load; each field below is then looked up in memory, and a key absent
            // for this branch sets the field to an empty string, replacing any earlier value.
            DataTable configTbl = GetEInvConfigOfBranch(branchGUID);
            this.SalesBillType = GetConfigFieldOfTable(
               EInvConf.FieldNames.SalesBillType, configTbl);
            this.ReturnBillType =  GetConfigFieldOfTable(
                EInvConf.FieldNames.ReturnBillType, configTbl);
            //--------------------------
            this.taxType = GetConfigFieldOfTable(
                EInvConf.FieldNames.taxType, configTbl);
            this.subType = GetConfigFieldOfTable(
                EInvConf.FieldNames.subType, configTbl);
            this.idSrvBaseUrl = GetConfigFieldOfTable(
                "idSrvBaseUrl", configTbl);
            this.apiBaseUrl = GetConfigFieldOfTable(
                "apiBaseUrl", configTbl);
            this.client_id = GetConfigFieldOfTable(
                EInvConf.FieldNames.client_id, configTbl);
            this.client_secret = GetConfigFieldOfTable(
                EInvConf.FieldNames.client_secret, configTbl);
            // Read under the literal taxpayer_ActivityCode, the same key SaveConfig writes, rather
            // than under FieldNames.taxpayer_ActivityCode.
            this.taxpayer_ActivityCode = GetConfigFieldOfTable(
                "taxpayer_ActivityCode", configTbl);
            // issuer_Type, issuer_ID and issuer_Name are read under underscored literal keys that
            // match SaveConfig; the FieldNames constants for them hold different text.
            this.issuer_Type = GetConfigFieldOfTable(
                "issuer_Type", configTbl);
            this.issuer_ID = GetConfigFieldOfTable(
                "issuer_ID", configTbl);
            this.issuer_Name = GetConfigFieldOfTable(
                "issuer_Name", configTbl);
            this.issuer_Address_country = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_Address_country, configTbl);
            this.issuer_Address_governate = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_Address_governate, configTbl);
            this.issuer_Address_regionCity = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_Address_regionCity, configTbl);
            this.issuer_Address_street = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_Address_street, configTbl);
            this.issuer_Address_buildingNumber = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_Address_buildingNumber, configTbl);
            this.issuer_Address_postalCode = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_Address_postalCode, configTbl);
            this.issuer_Address_floor = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_Address_floor, configTbl);
            this.issuer_Address_room = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_Address_room, configTbl);
            this.issuer_Address_landmark = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_Address_landmark, configTbl);
            this.issuer_Address_additionalInformation = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_Address_additionalInformation, configTbl);
            this.issuer_Address_CitySubdivisionName = GetConfigFieldOfTable(
               "issuer_Address_CitySubdivisionName", configTbl);
            this.issuer_Address_District = GetConfigFieldOfTable(
               "issuer_Address_District", configTbl);
            issuer_BranchID = GetConfigFieldOfTable(
                EInvConf.FieldNames.issuer_BranchID, configTbl);
            TokenPin = GetConfigFieldOfTable(
                "TokenPin", configTbl);
            TokenCertificate = GetConfigFieldOfTable(
                "TokenCertificate", configTbl);
            posserial = GetConfigFieldOfTable(
               "posserial", configTbl);
            pososversion = GetConfigFieldOfTable(
               "pososversion", configTbl);
            posmodelframework = GetConfigFieldOfTable(
              "posmodelframework", configTbl);
            presharedkey = GetConfigFieldOfTable(
              "presharedkey", configTbl);
            IdentificationType = GetConfigFieldOfTable(
              "IdentificationType", configTbl);
            IdentificationNumber = GetConfigFieldOfTable(
              "IdentificationNumber", configTbl);

            EnvironmentType = GetConfigFieldOfTable(
              "EnvironmentType", configTbl);



            // Always true: missing keys load as empty strings and query errors surface as
            // exceptions.
            return true;

        }
        //--------------------------------------------------------------------------
        public DataRow GetRowOfConfigField(String FieldName, String Value, DataTable confgTbl)
        {
            // Creates a detached row with the table's Name and Value columns; the caller must
            // still add it to Rows.
            DataRow dr = confgTbl.NewRow();
            dr["Name"] = FieldName;
            dr["Value"] = Value;
            return dr;
        }
        //--------------------------------------------------------------------------
        public void SaveConfig(Guid branchGUID)
        {
            // An empty table with EInvConf's column layout, used only to carry Name/Value rows;
            // BranchGUID is not set here but supplied later by SaveEInvConfigTable.
            DataTable eInvConfigTable = DataAccess.DbTools.GetTableSchema("EInvConf");

            // Every field gets a row, 34 in all, even when its value is empty, so after a save the
            // branch has every key, some with an empty Value.
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.SalesBillType,
                this.SalesBillType,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.ReturnBillType,
                this.ReturnBillType,
                eInvConfigTable));
            //--------------------------
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.taxType,
                this.taxType,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.subType,
                this.subType,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                "idSrvBaseUrl",
                this.idSrvBaseUrl,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                "apiBaseUrl",
                this.apiBaseUrl,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.client_id,
                this.client_id,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.client_secret,
                this.client_secret,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                "taxpayer_ActivityCode",
                this.taxpayer_ActivityCode,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                "issuer_Type",
                this.issuer_Type,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
               "issuer_ID",
               this.issuer_ID,
               eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                "issuer_Name",
                this.issuer_Name,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_Address_country,
                this.issuer_Address_country,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_Address_governate,
                this.issuer_Address_governate,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_Address_regionCity,
                this.issuer_Address_regionCity,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_Address_street,
                this.issuer_Address_street,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_Address_buildingNumber,
                this.issuer_Address_buildingNumber,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_Address_postalCode,
                this.issuer_Address_postalCode,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_Address_floor,
                this.issuer_Address_floor,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_Address_room,
                this.issuer_Address_room,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_Address_landmark,
                this.issuer_Address_landmark,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_Address_additionalInformation,
                this.issuer_Address_additionalInformation,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                EInvConf.FieldNames.issuer_BranchID,
                this.issuer_BranchID,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                "issuer_Address_CitySubdivisionName",
                this.issuer_Address_CitySubdivisionName,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                "issuer_Address_District",
                this.issuer_Address_District,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                "TokenPin",
                this.TokenPin,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
                "TokenCertificate",
                this.TokenCertificate,
                eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
               "posserial",
               this.posserial,
               eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
               "pososversion",
               this.pososversion,
               eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
              "posmodelframework",
              this.posmodelframework,
              eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
              "presharedkey",
              this.presharedkey,
              eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
              "IdentificationType",
              this.IdentificationType,
              eInvConfigTable));
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
              "IdentificationNumber",
              this.IdentificationNumber,
              eInvConfigTable));
            // A new setting needs a field, a lookup in LoadConfig and a row here under the same
            // key; a key that has no row here is deleted from the branch on the next save.
            eInvConfigTable.Rows.Add(GetRowOfConfigField(
              "EnvironmentType",
              this.EnvironmentType,
              eInvConfigTable));


            // The whole table replaces the branch's stored rows; rows of other branches are
            // untouched.
            SaveEInvConfigTable(branchGUID, eInvConfigTable);
        }
        //------------------------------------------------------------------------
        public static void DeleteConfigOfBranch(Guid branchGUID)
        {
            // Removes every setting of the branch outside any transaction; afterwards LoadConfig
            // for that branch leaves every field empty.
            SqlCommand cmd = new SqlCommand("delete EInvConf WHERE BranchGUID = @BranchGUID", GetConnection() as SqlConnection);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Add(new SqlParameter("@BranchGUID", branchGUID));
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException se)
            {
                throw se;
            }
        }
        /// <summary>
        /// Replaces a branch's rows: the delete and all inserts run on one command inside one
        /// transaction, so either the whole new set is committed or, on any exception, the delete
        /// is undone as well.
        /// </summary>
        public static void SaveEInvConfigTable(Guid branchGUID, DataTable eInvConfigTbl)
        {
            SqlCommand cmd = new SqlCommand("delete EInvConf WHERE BranchGUID = @BranchGUID", GetConnection() as SqlConnection);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Add(new SqlParameter("@BranchGUID", branchGUID));
            SqlTransaction tran = null;
            try
            {
                // The transaction is opened on the command's own connection and attached before
                // the delete, so the delete and every insert belong to it.
                tran = cmd.Connection.BeginTransaction();
                cmd.Transaction = tran;
                // The delete runs first; if it throws, no insert runs and the finally block rolls
                // the transaction back.
                cmd.ExecuteNonQuery();
                foreach (DataRow dr in eInvConfigTbl.Rows)
                {
                    // The command text and parameters are swapped for the insert; Parameters.Clear
                    // removes the @BranchGUID added for the delete so it can be added again under
                    // the same name.
                    cmd.CommandText =
                        "insert into EInvConf(GUID, BranchGUID, Name, Value) select" +
                        "	@GUID, @BranchGUID, @Name, @Value";
                    cmd.Parameters.Clear();
                    // Each row gets a fresh GUID, and BranchGUID comes from the argument, not from
                    // the row.
                    cmd.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                    cmd.Parameters.Add(new SqlParameter("@BranchGUID", branchGUID));
                    cmd.Parameters.Add(new SqlParameter("@Name", dr["Name"]));
                    cmd.Parameters.Add(new SqlParameter("@Value", dr["Value"]));
                    cmd.ExecuteNonQuery();
                }
                // After Commit the transaction's Connection becomes null, which keeps the finally
                // block from rolling back a committed save.
                tran.Commit();
            }
            catch (SqlException se)
            {
                throw se;
            }
            finally
            {
                // A live transaction reaches this point only when Commit did not run, for example
                // when an insert failed after the delete, and rolling back then restores the
                // branch's previous rows.
                if (tran != null && tran.Connection != null)
                    tran.Rollback();
            }
        }
        //------------------------------------------------------------------------

        public static DataTable GetSalesBillForEInvoice(EInvoiceOptions op)
        {
            // Reads every row of the vwExt_Bu view whose buTypeGUID equals op.m_SalesBillTypeGUID,
            // ordered by buNumber; the other EInvoiceOptions fields play no part in the query.
            DataTable dt = new DataTable("Bill");
            SqlDataAdapter da = new SqlDataAdapter("", GetConnection() as SqlConnection);
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText =                
                "select * from vwExt_Bu where buTypeGUID = @TypeGUID order by buNumber";
            da.SelectCommand.Parameters.Add(new SqlParameter("@TypeGUID", op.m_SalesBillTypeGUID));
            try
            {
                da.Fill(dt);
                return dt;
            }
            catch (SqlException se)
            {
                throw se;
            }
        }


        #endregion
    }
}
