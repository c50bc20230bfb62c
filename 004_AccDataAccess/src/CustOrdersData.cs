/*
 * Reads and writes the customer-order settings, which are six bill type and store GUIDs kept as
 * Name/Value text rows in the COConfig table, and passes orders report requests through to
 * ReportData. COConf.LoadConfig reads the whole table once through GetCOConfig, picks each setting
 * out by Name and parses its text into a Guid. SaveConfig goes the other way: it turns each field
 * into a row of a table shaped like COConfig and hands that table to SaveCOConfigTable, which
 * empties COConfig and inserts every row again. Load and save must use the same key for each
 * field, or a saved value will not come back.
 */
using DataAccess;
using static AccDataAccess.ReportOptions;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace AccDataAccess
{
    public class CustOrdersData:BaseClass
    {
        #region Get

        /// <summary>
        /// Hands the call straight to ReportData.GetOrdersList; totalsTbl is passed by ref, so
        /// whatever table that call assigns reaches the caller, while the return value is the
        /// orders list itself.
        /// </summary>
        public static DataTable GetOrdersList(AcReportOption op, ref DataTable totalsTbl)
        {
            return ReportData.GetOrdersList(op, ref totalsTbl);
        }
        #endregion

        #region Config

        /// <summary>
        /// Holds the six GUID settings in memory; a fresh instance has every field at Guid.Empty
        /// until LoadConfig fills them.
        /// </summary>
        public class COConf: BaseClass
        {
            #region Fields
            /// <summary>
            /// Name keys for the COConfig rows, shared by LoadConfig and SaveConfig so both sides
            /// agree on each key.
            /// </summary>
            public class FieldNames
            {
                public const string CustOrderBillType = "CustOrderBillType";
                public const string SalesBillType = "SalesBillType";
                public const string PrepareBillType = "PrepareBillType";
                public const string ReadyStock = "ReadyStore";
                public const string PrepareStore = "PrepareStore";
                public const string UnderProductionStore = "UnderProductionStore";
                

            }
            //---------------------------------------------------------------
            public class EInvoiceOptions
            {
                public int m_Sattes = 0;
                public Guid m_SalesBillTypeGUID = Guid.Empty;
                public Guid m_ReturnBillTypeGUID = Guid.Empty;
            }
            #region Attributes
            #region Bill Types
            /// <summary>
            /// Guid.Empty is also what LoadConfig stores when a key is missing or its text does not
            /// parse, so Empty means not set in every case.
            /// </summary>
            public Guid CustOrderBillTypeGUID = Guid.Empty;
            public Guid SalesBillTypeGUID = Guid.Empty;
            public Guid PrepareBillTypeGUID = Guid.Empty;
            public Guid ReadyStoreGUID = Guid.Empty;
            public Guid PrepareStoreGUID = Guid.Empty;
            public Guid UnderProductionStoreGUID = Guid.Empty;
            



            #endregion
            #endregion
            #endregion

            

            #region Database Functions

            /// <summary>
            /// Fills a new table named COConfig with every row of COConfig, sorted by Name, with no
            /// user or computer filter; SQL errors are rethrown to the caller.
            /// </summary>
            public static DataTable GetCOConfig()
            {
                DataTable configTbl = new DataTable("COConfig");
                SqlDataAdapter da = new SqlDataAdapter("", GetConnection() as SqlConnection);
                da.SelectCommand.CommandType = CommandType.Text;
                da.SelectCommand.CommandText = "select * from COConfig order by Name";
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
                // Matches Name exactly with a DataTable filter expression; if several rows share a
                // Name, only the first row's Value is used, and a missing Name gives an empty
                // string.
                DataRow[] configRows = confTbl.Select("Name= '" + ConfField + "'");
                // Value is cast straight to string, so a DBNull Value throws InvalidCastException
                // instead of returning an empty string.
                if (configRows != null && configRows.Length > 0)
                    return (string)configRows[0]["Value"];
                else
                    return "";
            }
            //----------------------------------------------------------------------------
            public static Guid GetGUIDConfigFieldOfTable(string ConfField, DataTable confTbl)
            {
                DataRow[] configRows = confTbl.Select("Name= '" + ConfField + "'");
                if (configRows != null && configRows.Length > 0)
                {
                    string strGUID = (string)configRows[0]["Value"];
                    Guid GUID = Guid.Empty;
                    // TryParse leaves GUID at Guid.Empty on failure and its result is ignored, so
                    // a Value such as abc or an empty string yields Guid.Empty rather than an
                    // exception.
                    Guid.TryParse(strGUID, out GUID);
                    return GUID;
                }
                else
                    return Guid.Empty;
            }
            //-------------------------------------------------------------------------
            public bool LoadConfig()
            {
                // One query serves all six settings; each lookup below runs in memory against this
                // table.
                DataTable configTbl = GetCOConfig();
                this.CustOrderBillTypeGUID = GetGUIDConfigFieldOfTable(
                  FieldNames.CustOrderBillType, configTbl);
                
               
                this.SalesBillTypeGUID = GetGUIDConfigFieldOfTable(
                    FieldNames.SalesBillType, configTbl);
                //--------------------------
                this.PrepareBillTypeGUID = GetGUIDConfigFieldOfTable(
                    FieldNames.PrepareBillType, configTbl);
                // The literal key ReadyStock matches what SaveConfig writes, not the text of
                // FieldNames.ReadyStock, so both places must change together.
                this.ReadyStoreGUID = GetGUIDConfigFieldOfTable(
                   "ReadyStock", configTbl);
                this.PrepareStoreGUID = GetGUIDConfigFieldOfTable(
                    FieldNames.PrepareStore, configTbl);

                this.UnderProductionStoreGUID = GetGUIDConfigFieldOfTable(
                    FieldNames.UnderProductionStore, configTbl);

                
                // Always true: missing keys fall back to Guid.Empty and SQL errors surface as
                // exceptions.
                return true;

            }
            //--------------------------------------------------------------------------
            public DataRow GetRowOfConfigField(String FieldName, String Value, DataTable confgTbl)
            {
                // NewRow gives a detached row with confgTbl's columns, which must include Name and
                // Value; the caller still has to add it to Rows.
                DataRow dr = confgTbl.NewRow();
                dr["Name"] = FieldName;
                dr["Value"] = Value;
                return dr;
            }
            //--------------------------------------------------------------------------
            public DataRow GetGUIDRowOfConfigField(String FieldName, Guid Value, DataTable confgTbl)
            {
                // Stores the Guid in its default hyphenated text form, which
                // GetGUIDConfigFieldOfTable parses back with Guid.TryParse.
                DataRow dr = confgTbl.NewRow();
                dr["Name"] = FieldName;
                dr["Value"] = Value.ToString();
                return dr;
            }
            //--------------------------------------------------------------------------
            public void SaveConfig()
            {
                // An empty table with the COConfig column layout, so NewRow yields rows that have
                // the Name and Value columns set below.
                DataTable eInvConfigTable = DataAccess.DbTools.GetTableSchema("COConfig");

                eInvConfigTable.Rows.Add(GetGUIDRowOfConfigField(
                    FieldNames.CustOrderBillType,
                    this.CustOrderBillTypeGUID,
                    eInvConfigTable));
                eInvConfigTable.Rows.Add(GetGUIDRowOfConfigField(
                   FieldNames.SalesBillType,
                   this.SalesBillTypeGUID,
                   eInvConfigTable));

                eInvConfigTable.Rows.Add(GetGUIDRowOfConfigField(
                    FieldNames.PrepareBillType,
                    this.PrepareBillTypeGUID,
                    eInvConfigTable));
                eInvConfigTable.Rows.Add(GetGUIDRowOfConfigField(
                  "ReadyStock",
                  this.ReadyStoreGUID,
                  eInvConfigTable));
                eInvConfigTable.Rows.Add(GetGUIDRowOfConfigField(
                    FieldNames.PrepareStore,
                    this.PrepareStoreGUID,
                    eInvConfigTable));
                eInvConfigTable.Rows.Add(GetGUIDRowOfConfigField(
                    FieldNames.UnderProductionStore,
                    this.UnderProductionStoreGUID,
                    eInvConfigTable));
                

                
                // Every field is written even when it is Guid.Empty, so the save stores the empty
                // GUID text rather than dropping the key.
                SaveCOConfigTable(eInvConfigTable);
            }
            //------------------------------------------------------------------------
            public static void SaveCOConfigTable(DataTable eInvConfigTbl)
            {
                // The first statement clears all of COConfig, not only the keys saved here, so any
                // other Name in that table is gone after a save.
                SqlCommand cmd = new SqlCommand("delete COConfig", GetConnection() as SqlConnection);
                cmd.CommandType = CommandType.Text;
                try
                {
                    cmd.ExecuteNonQuery();
                    foreach (DataRow dr in eInvConfigTbl.Rows)
                    {
                        // The same command object is reused for the inserts, and Parameters.Clear
                        // is needed because each row adds the same parameter names again.
                        cmd.CommandText =
                            "insert into COConfig(GUID, UserGUID, Computer, Name, Value) select" +
                            "	@GUID, @UserGUID, @Computer, @Name, @Value";
                        cmd.Parameters.Clear();
                        // Each row gets a new GUID and is stored with an empty UserGUID and an
                        // empty Computer, so the saved settings are not tied to a user or machine.
                        cmd.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                        cmd.Parameters.Add(new SqlParameter("@UserGUID", Guid.Empty));
                        cmd.Parameters.Add(new SqlParameter("@Computer", ""));
                        cmd.Parameters.Add(new SqlParameter("@Name", dr["Name"]));
                        cmd.Parameters.Add(new SqlParameter("@Value", dr["Value"]));
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (SqlException se)
                {
                    throw se;
                }
            }
            //-------------------------------------------------------------------------
           

            #endregion
        }


        #endregion Config

    }
}
