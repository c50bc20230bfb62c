/*
 * Holds a barcode layout (total length, prefix, and the start and length of the code, weight and
 * expiry-date fields) and moves it to and from POSConfig name/value rows. Each setting is a row
 * named "ComplexBarcode_" plus the setting, with its value stored as text. The read methods parse
 * those rows back, either from a query or from the cached table in CashingData. WriteToPosConfig
 * builds the rows and hands them to SaveComplexBarcodePosConfig, and the instance methods always
 * pass Guid.Empty as the user key.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public class BarcodeConfig : BaseClass
    {
        /// <summary>
        /// These defaults stay until a read finds rows. With them, CodeStart + CodeLen = 3 + 5 = 8
        /// = WeighStart, and WeighStart + WeighLen = 8 + 5 = 13 = Length.
        /// </summary>
        public int Length = 13;
        public string Prefix = "20";
        public int PrefixLen = 2;
        public int CodeLen = 5;
        public int CodeStart = 3;
        public int WeighLen = 5;
        public int WeighStart = 8;
        public int ExpiryDateLen = 0;
        public int ExpiryDateStart = 0;
        public bool m_ConvertWeighToKg  = true;

        /// <summary>
        /// If the query returns no rows, the current values stay. The emptiness check counts all of
        /// the user's POSConfig rows, not only barcode ones. Once any row exists, every numeric
        /// setting is overwritten, and a setting whose row is missing or not an integer becomes 0:
        /// for example, a table without ComplexBarcode_CodeLen sets CodeLen to 0. Prefix keeps its
        /// value when its row is missing. The weight flag is true only when the stored text parses
        /// to exactly 1.
        /// </summary>
        public void ReadFromPosConfig()
        {
            DataTable posConfig = GetPostComplexBarcodeConfig(Guid.Empty);
            if (posConfig == null || posConfig.Rows.Count == 0)
                return;
            Length = GetVal(posConfig, "Length");
            DataRow[] drs = posConfig.Select("Name= 'ComplexBarcode_Prefix'");
            if (drs != null && drs.Length >0)
                Prefix = (string)drs[0]["Value"];

            PrefixLen = GetVal(posConfig, "PrefixLen");
            CodeLen = GetVal(posConfig, "CodeLen");
            CodeStart = GetVal(posConfig, "CodeStart");
            WeighLen = GetVal(posConfig, "WeighLen");
            WeighStart = GetVal(posConfig, "WeighStart");
            ExpiryDateLen = GetVal(posConfig, "ExpiryDateLen");
            ExpiryDateStart = GetVal(posConfig, "ExpiryDateStart");
            ExpiryDateStart = GetVal(posConfig, "ExpiryDateStart");

            int c = GetVal(posConfig, "ConvertWeighToKg");
            m_ConvertWeighToKg = (c == 1);

        }

        /// <summary>
        /// Parses the same way as ReadFromPosConfig but against CashingData.m_PosConfig, so no
        /// query runs and a null cache leaves the values as they are. Rows are not filtered by
        /// UserGUID here, so each lookup takes the first row with a matching name from whatever the
        /// cache holds.
        /// </summary>
        public void ReadFromPosConfig_FromCash()
        {
            DataTable posConfig = GetPostComplexBarcodeConfig_FromCash(Guid.Empty);
            if (posConfig == null || posConfig.Rows.Count == 0)
                return;
            Length = GetVal(posConfig, "Length");
            DataRow[] drs = posConfig.Select("Name= 'ComplexBarcode_Prefix'");
            if (drs != null && drs.Length > 0)
                Prefix = (string)drs[0]["Value"];

            PrefixLen = GetVal(posConfig, "PrefixLen");
            CodeLen = GetVal(posConfig, "CodeLen");
            CodeStart = GetVal(posConfig, "CodeStart");
            WeighLen = GetVal(posConfig, "WeighLen");
            WeighStart = GetVal(posConfig, "WeighStart");
            ExpiryDateLen = GetVal(posConfig, "ExpiryDateLen");
            ExpiryDateStart = GetVal(posConfig, "ExpiryDateStart");
            ExpiryDateStart = GetVal(posConfig, "ExpiryDateStart");

            int c = GetVal(posConfig, "ConvertWeighToKg");
            m_ConvertWeighToKg = (c == 1);

        }

        /// <summary>
        /// Rebuilds all ten settings as rows and saves them for Guid.Empty, replacing the stored
        /// barcode rows as a set. The names match what GetVal and the prefix lookup search for, so
        /// a write followed by a read returns the same values, with the flag stored as 1 or 0. The
        /// table from DbTools.GetTableSchema must have GUID, UserGUID, Computer, Name and Value
        /// columns.
        /// </summary>
        public void WriteToPosConfig()
        {
            DataTable posConfig = DbTools.GetTableSchema("POSConfig");
            addrow(posConfig, "Length", this.Length);
            addrow(posConfig, "Prefix", this.Prefix);
            addrow(posConfig, "PrefixLen", this.PrefixLen);
            addrow(posConfig, "CodeLen", this.CodeLen);
            addrow(posConfig, "CodeStart", this.CodeStart);
            addrow(posConfig, "WeighLen", this.WeighLen);
            addrow(posConfig, "WeighStart", this.WeighStart);
            addrow(posConfig, "ExpiryDateLen", this.ExpiryDateLen);
            addrow(posConfig, "ExpiryDateStart", this.ExpiryDateStart);
            addrow(posConfig, "ConvertWeighToKg", (m_ConvertWeighToKg == true) ? 1 : 0);

            SaveComplexBarcodePosConfig(Guid.Empty, posConfig);
        }

        /// <summary>
        /// Finds the row named "ComplexBarcode_" + OptionName and parses its Value text. It returns
        /// 0 when no row matches or the text is not an integer, because TryParse sets ret to 0 on
        /// failure. If names repeat, only the first match is read.
        /// </summary>
        private int GetVal(DataTable posConfig, string OptionName)
        {
            int ret = 0;
            DataRow[] drs = posConfig.Select("Name= 'ComplexBarcode_" + OptionName + "'");
            if (drs != null && drs.Length > 0)
                int.TryParse((string)drs[0]["Value"], out ret);
            return ret;
        }

        /// <summary>
        /// The GUID, UserGUID and Computer set here are not all stored: SaveComplexBarcodePosConfig
        /// issues fresh GUIDs and uses its own userGUID, reading only Computer, Name and Value from
        /// each row.
        /// </summary>
        private void addrow(DataTable posConfig, string Name, int val)
        {
            DataRow dr = posConfig.NewRow();
            dr["GUID"] = Guid.NewGuid();
            dr["UserGUID"] = Guid.Empty;
            dr["Computer"] = DBNull.Value;
            dr["Name"] = "ComplexBarcode_" + Name;
            dr["Value"] = val.ToString();
            posConfig.Rows.Add(dr);
        }

        /// <summary>
        /// String overload, used for Prefix; the value is stored as given, with the same row layout
        /// as the int version.
        /// </summary>
        private void addrow(DataTable posConfig, string Name, string val)
        {
            DataRow dr = posConfig.NewRow();
            dr["GUID"] = Guid.NewGuid();
            dr["UserGUID"] = Guid.Empty;
            dr["Computer"] = DBNull.Value;
            dr["Name"] = "ComplexBarcode_" + Name;
            dr["Value"] = val;
            posConfig.Rows.Add(dr);
        }

        /// <summary>
        /// Returns every POSConfig row for userGUID, barcode or not, ordered by Name; callers pick
        /// out the ComplexBarcode_ rows by name. Fill opens and closes the connection itself if it
        /// is closed.
        /// </summary>
        public static DataTable GetPostComplexBarcodeConfig(Guid userGUID)
        {
            DataTable posConfigTbl = new DataTable("POSConfig");
            SqlDataAdapter adpt = new SqlDataAdapter("", (SqlConnection) DataAccess.BaseClass.GetConnection());

            adpt.SelectCommand.CommandType = CommandType.Text;
            adpt.SelectCommand.CommandText = "select * from POSConfig where UserGUID = @UserGUID order by Name";
            adpt.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
            try
            {
                adpt.Fill(posConfigTbl);
                return posConfigTbl;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }
        /// <summary>
        /// userGUID is not used; the result is whatever CashingData.m_PosConfig holds.
        /// </summary>
        public static DataTable GetPostComplexBarcodeConfig_FromCash(Guid userGUID)
        {
            return CashingData.m_PosConfig;
        }

        /// <summary>
        /// Deletes the user's ComplexBarcode_ rows, then inserts one row per table row. One
        /// transaction spans these steps, so a failure partway leaves the rows as they were.
        /// </summary>
        public static void SaveComplexBarcodePosConfig(Guid userGUID, DataTable posConfigTbl)
        {

            // The delete only touches this user's rows whose Name matches the ComplexBarcode_
            // pattern, leaving the user's other POSConfig rows in place.
            SqlCommand cmd = new SqlCommand("delete POSConfig " +
                                            "WHERE UserGUID = @UserGUID AND Name Like 'ComplexBarcode_%' ", (SqlConnection) DataAccess.BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
            // BeginTransaction needs the command's connection to be open already. The same command
            // then carries the delete and every insert, so all of them run in this transaction.
            SqlTransaction tran = cmd.Connection.BeginTransaction();
            cmd.Transaction = tran;
            try
            {
                cmd.ExecuteNonQuery();

                foreach (DataRow dr in posConfigTbl.Rows)
                {
                    // The command is reused for each insert: its text is swapped and its
                    // parameters are cleared before the five new ones are added, since @UserGUID
                    // would otherwise be added twice.
                    cmd.CommandText = "insert into POSConfig(GUID, UserGUID, Computer, Name, Value) select" +
                        "\t@GUID, @UserGUID, @Computer, @Name, @Value";
                    cmd.Parameters.Clear();
                    // Each row gets a fresh GUID, so the GUID held in the source table is not
                    // stored.
                    cmd.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                    cmd.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
                    cmd.Parameters.Add(new SqlParameter("@Computer", dr["Computer"]));
                    cmd.Parameters.Add(new SqlParameter("@Name", dr["Name"]));
                    cmd.Parameters.Add(new SqlParameter("@Value", dr["Value"]));

                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                // After Commit the transaction's Connection becomes null, so this rollback runs
                // only when an exception, SqlException or not, left the transaction open.
                if (tran.Connection != null)
                    tran.Rollback();
            }
        }

    }
}
