/*
 * Stores a list of portal code records in the EInvCode table and finds materials whose tax code is
 * not among them. The nested classes give the shape of one code record, with its owner, a
 * four-level categorization and page counts. ReSaveProtalCodes replaces the whole EInvCode table
 * from a list of those records inside one transaction. GetCodesNotDefinedInPortal then compares
 * Material.TaxCode against the stored lookup values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using DataAccess;
using Newtonsoft.Json;

namespace AccDataAccess
{
    public class ETA_Reciept: BaseClass
    {
        #region inner classes
        /// <summary>
        /// ReSaveProtalCodes writes only codeID, codeLookupValue, the four name and description
        /// texts, codeTypeID, activeFrom, activeTo and active. activeTo is nullable and maps to a
        /// NULL column value.
        /// </summary>
        public class PortalCode
        {
            public int codeID                           { get; set; }
            public string codeLookupValue               { get; set; }
            public string codeNamePrimaryLang           { get; set; }
            public string codeNameSecondaryLang         { get; set; }
            public string codeDescriptionPrimaryLang    { get; set; }
            public string codeDescriptionSecondaryLang  { get; set; }
            public DateTime activeFrom                  { get; set; }
            public DateTime? activeTo                   { get; set; }
            public int parentCodeID                     { get; set; }
            public string parentCodeLookupValue         { get; set; }
            public int codeTypeID                       { get; set; }
            public int codeTypeLevelID                  { get; set; }
            public string codeTypeLevelNamePrimaryLang  { get; set; }
            public string codeTypeLevelNameSecondaryLang{ get; set; }
            public string parentCodeNamePrimaryLang     { get; set; }
            public string parentCodeNameSecondaryLang   { get; set; }
            public string parentLevelName               { get; set; }
            public string codeTypeNamePrimaryLang       { get; set; }
            public string codeTypeNameSecondaryLang     { get; set; }
            public bool active                          { get; set; }
            public object linkedCode                    { get; set; }
            public CodeCategorization codeCategorization  { get; set; }
            public List<object> attributes              { get; set; }
            public OwnerTaxpayer ownerTaxpayer          { get; set; }
            public object requesterTaxpayer             { get; set; }

        }

        public class OwnerTaxpayer
        {
            public string rin { get; set; }
            public string name { get; set; }
            public string nameAr { get; set; }
        }
        public class CodesMetadata
        {
            public int totalPages { get; set; }
            public int totalCount { get; set; }

        }
        public class CodeCategorization
        {
            public CodeLevel level1 { get; set; }
            public CodeLevel level2 { get; set; }
            public CodeLevel level3 { get; set; }
            public CodeLevel level4 { get; set; }
        }
        public class CodeLevel
        {
            public int id { get; set; }
            public string lookupValue { get; set; }
            public string name { get; set; }
            public string nameAr { get; set; }
        }


        #endregion

        #region DB          

        /// <summary>
        /// Deletes every EInvCode row and inserts one row per list entry, all in the same
        /// transaction, so a failure also undoes the delete and the old codes remain. An empty list
        /// commits an empty table and still returns true. The INSERT has no column list, so its
        /// twelve values must follow EInvCode's column order: new GUID, code ID, lookup value, two
        /// names, two descriptions, type ID, active range, flag and status.
        /// </summary>
        public static bool ReSaveProtalCodes(List<PortalCode> codes)
        {
            SqlConnection cn = (SqlConnection)BaseClass.GetConnection();
            SqlTransaction logTrans = cn.BeginTransaction(IsolationLevel.ReadCommitted, "SaveEtaCodes");
            try
            {

                SqlCommand cmd = new SqlCommand("delete EInvCode", cn, logTrans);
                cmd.CommandType = CommandType.Text;

                cmd.ExecuteNonQuery();

                cmd.CommandText = @"
INSERT INTO EInvCode
SELECT
      newid()
    , @codeID			
    , @codeLookupValue 
    , @codeNameEn		
    , @codeNameAr		
    , @codeDescEn		
    , @codeDescAr		
    , @codeTypeID		
    , @activeFrom		
    , @activeTo		
    , @active			
    , @status			

";

                foreach (PortalCode code in codes)
                {
                    // The same command is reused for every code, so the previous code's parameters
                    // are cleared before the next code is bound.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("@CodeID", System.Data.SqlDbType.Int).Value = code.codeID;
                    cmd.Parameters.Add("@codeLookupValue", System.Data.SqlDbType.NVarChar).Value = code.codeLookupValue;
                    // Missing name and description texts are stored as empty strings, while a
                    // missing end date is stored as NULL.
                    cmd.Parameters.Add("@codeNameEn", System.Data.SqlDbType.NVarChar).Value = code.codeNamePrimaryLang == null ? "" : code.codeNamePrimaryLang;
                    cmd.Parameters.Add("@codeNameAr", System.Data.SqlDbType.NVarChar).Value = code.codeNameSecondaryLang == null ? "" : code.codeNameSecondaryLang;
                    cmd.Parameters.Add("@codeDescEn", System.Data.SqlDbType.NVarChar).Value = code.codeDescriptionPrimaryLang == null ? "" : code.codeDescriptionPrimaryLang;
                    cmd.Parameters.Add("@codeDescAr", System.Data.SqlDbType.NVarChar).Value = code.codeDescriptionSecondaryLang == null ? "" : code.codeDescriptionSecondaryLang;
                    cmd.Parameters.Add("@codeTypeID", System.Data.SqlDbType.Int).Value = code.codeTypeID;
                    cmd.Parameters.Add("@activeFrom", System.Data.SqlDbType.DateTime).Value = code.activeFrom;
                    cmd.Parameters.Add("@activeTo", System.Data.SqlDbType.DateTime).Value = code.activeTo == null ? DBNull.Value : (object)code.activeTo;
                    cmd.Parameters.Add("@active", System.Data.SqlDbType.Bit).Value = code.active;
                    // Every inserted code gets status 1.
                    cmd.Parameters.Add("@status", System.Data.SqlDbType.Int).Value = 1;

                    cmd.ExecuteNonQuery();
                }

                logTrans.Commit();

                return true;

            }
            catch (Exception ex)
            {
                string fd = ex.Message;
                // Rolls back to the transaction name given at BeginTransaction, then rethrows so
                // the caller sees the failure.
                logTrans.Rollback("SaveEtaCodes");
                throw ex;
            }
            finally
            {
                logTrans.Dispose();
            }

        }

        /// <summary>
        /// Returns every Material row whose TaxCode is non-empty and not found in
        /// EInvCode.codeLookupValue, sorted by TaxCode. A NULL TaxCode fails the &lt;&gt; '' test,
        /// so those rows are left out as well.
        /// </summary>
        public static DataTable GetCodesNotDefinedInPortal(Guid MatGroupGUID)
        {
            #region query
            DataTable tbl = new DataTable("Material");
            System.Data.SqlClient.SqlDataAdapter sqlAdapt = new System.Data.SqlClient.SqlDataAdapter();
            sqlAdapt.SelectCommand = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            sqlAdapt.SelectCommand.CommandText = @"
select * from Material
where
	TaxCode <> ''
	AND
	TaxCode Not in 
	(SELECT codeLookupValue From EInvCode)
ORDER BY TaxCode
";
            #endregion

            sqlAdapt.SelectCommand.CommandType = CommandType.Text;
            sqlAdapt.Fill(tbl);
            return tbl;
        }


        #endregion
    }
}
