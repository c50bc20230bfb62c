/*
 * Stores leave-type options as Name/Value text rows in the LeaveConfig table, keyed by TypeGUID,
 * and turns them into a typed LeaveConfig object. The string constants are the Name keys.
 * GetLeaveConfig loads the rows through GetLeavetConfigOfType and parses each option: a boolean is
 * true only for the text "1", and numbers and GUIDs are parsed from their text. SaveLeaveConfig
 * replaces every row of a type with the rows of a given table.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class LeaveConfigData : BaseClass
    {
        /// <summary>
        /// Each constant is an option's Name key, used both when rows are saved and in the Select
        /// filters of GetLeaveConfig.
        /// </summary>
        public const string YearlyBalance = "YearlyBalance";
        public const string StartBalance_Day = "StartBalance_Day";
        public const string StartBalance_Month = "StartBalance_Month";
        public const string ParentType = "ParentType";
        public const string AllowGetFromParentBalance = "AllowGetFromParentBalance";

        public const string WarningGetMoreThanBalance = "WarningGetMoreThanBalance";
        public const string WarningGetMoreThanCumulativeBalance = "WarningGetMoreThanCumulativeBalance";
        public const string DontAllowGetMoreThanBalance = "DontAllowGetMoreThanBalance";
        public const string DontAllowGetMoreThanCumulativeBalance = "DontAllowGetMoreThanCumulativeBalance";
        public const string AllowCustomeBalance = "AllowCustomeBalance";

        public const string AlternativeTimeState = "AlternativeTimeState";
        public const string Trialperiod = "Trialperiod";
        public const string GetTrialperiodBalanceAfterEnd = "GetTrialperiodBalanceAfterEnd";
        public const string GetTrialperiodBalanceFromOldYear = "GetTrialperiodBalanceFromOldYear";

        public const string CanGetFromYearlyBalance = "CanGetFromYearlyBalance";

        public const string CalcHourLeaves = "CalcHourLeaves";
        public const string HourLeavesType = "HourLeavesType";
        public const string HoursOfDay = "HoursOfDay";


        public const string BalanceToNextYear_No = "BalanceToNextYear_No";
        public const string BalanceToNextYear_AutoPost = "BalanceToNextYear_AutoPost";
        public const string BalanceToNextYear_PayOrPost = "BalanceToNextYear_PayOrPost";

        public const string CumulativeBalanceForEndOfMonth = "CumulativeBalanceForEndOfMonth";

        public const string CalcOldService = "CalcOldService";

        #region LeaveConfigName
        /// <summary>
        /// These defaults hold for a fresh instance only. GetLeaveConfig sets every boolean it
        /// reads to false when that row is absent, so defaults such as m_WarningGetMoreThanBalance
        /// = true do not survive a load. Integer, string and GUID fields keep their defaults when
        /// their row is absent.
        /// </summary>
        public class LeaveConfig
        {
            public bool m_YearlyBalance = false;
            public int m_StartBalance_Day = 1;
            public int m_StartBalance_Month = 1;
            public string m_ParentType = "";
            public bool m_AllowGetFromParentBalance = false;

            public bool m_WarningGetMoreThanBalance = true;
            public bool m_WarningGetMoreThanCumulativeBalance = true;
            public bool m_DontAllowGetMoreThanBalance = true;
            public bool m_DontAllowGetMoreThanCumulativeBalance = true;
            public bool m_AllowCustomeBalance = true;
            public Guid m_AlternativeTimeState = Guid.Empty;

            public int m_Trialperiod = 0;
            public bool m_GetTrialperiodBalanceAfterEnd = true;
            public bool GetTrialperiodBalanceFromOldYear = true;

            public bool m_CanGetFromYearlyBalance = true;

            public bool m_CalcHourLeaves = false;
            public Guid m_HourLeavesType = Guid.Empty;
            /// <summary>
            /// 8 * 60 = 480, replaced by the HoursOfDay value when that row exists.
            /// </summary>
            public int m_HoursOfDay = 8 * 60;

            public bool m_BalanceToNextYear_No = true;
            public bool m_BalanceToNextYear_AutoPost = false;
            public bool m_BalanceToNextYear_PayOrPost = false;

            public bool m_CumulativeBalanceForEndOfMonth = false;
        }

        #endregion

        #region private methods
        /// <summary>
        /// Finds the first row whose Name matches and returns true only when its Value is exactly
        /// "1". Values such as "0" or "true", or a missing row, give false. Value must hold a
        /// string, because it is cast directly.
        /// </summary>
        private static bool GetBoolOptionsFromConfigTable(DataTable LeaveConfigTbl, string optionName)
        {
            DataRow[] rs = LeaveConfigTbl.Select("Name= '" + optionName + "'");
            if ((rs != null) && (rs.Length > 0))
            {
                if ((string)rs[0]["Value"] == "1")
                    return true;
                else
                    return false;
            }

            return false;
        }
        #endregion
        #region public methods

        /// <summary>
        /// Each option is read on its own. Integer or GUID text that cannot be parsed makes
        /// Int32.Parse or Guid.Parse throw, and no config is returned. Example: rows
        /// StartBalance_Day "15" and YearlyBalance "1" give m_StartBalance_Day 15 and
        /// m_YearlyBalance true, while m_StartBalance_Month stays 1.
        /// </summary>
        public static LeaveConfig GetLeaveConfig(Guid typeGUID)
        {
            LeaveConfig config = new LeaveConfig();
            DataTable LeaveConfigTbl = GetLeavetConfigOfType(typeGUID);

            config.m_YearlyBalance = GetBoolOptionsFromConfigTable(LeaveConfigTbl, YearlyBalance);

            DataRow[] rs = null;
            // If a Name appears more than once, only the first matching row is used.
            rs = LeaveConfigTbl.Select("Name= '" + StartBalance_Day + "'");
            if (rs != null && rs.Length > 0)
            {
                int i = Int32.Parse((string)rs[0]["Value"]);
                config.m_StartBalance_Day = i;
            }

            rs = LeaveConfigTbl.Select("Name= '" + StartBalance_Month + "'");
            if (rs != null && rs.Length > 0)
            {
                int i = Int32.Parse((string)rs[0]["Value"]);
                config.m_StartBalance_Month = i;
            }

            rs = LeaveConfigTbl.Select("Name= '" + ParentType + "'");
            if (rs != null && rs.Length > 0)
            {
                string G = (string)rs[0]["Value"];
                config.m_ParentType = G;
            }

            rs = LeaveConfigTbl.Select("Name= '" + AllowGetFromParentBalance + "'");
            if (rs != null && rs.Length > 0)
            {
                bool b = ((string)rs[0]["Value"] == "1") ? true : false;
                config.m_AllowGetFromParentBalance = b;
            }

            config.m_AllowGetFromParentBalance = GetBoolOptionsFromConfigTable(LeaveConfigTbl, AllowGetFromParentBalance);

            config.m_WarningGetMoreThanBalance = GetBoolOptionsFromConfigTable(LeaveConfigTbl, WarningGetMoreThanBalance);
            config.m_WarningGetMoreThanCumulativeBalance = GetBoolOptionsFromConfigTable(LeaveConfigTbl, WarningGetMoreThanCumulativeBalance);
            config.m_DontAllowGetMoreThanBalance = GetBoolOptionsFromConfigTable(LeaveConfigTbl, DontAllowGetMoreThanBalance);
            config.m_DontAllowGetMoreThanCumulativeBalance = GetBoolOptionsFromConfigTable(LeaveConfigTbl, DontAllowGetMoreThanCumulativeBalance);
            config.m_AllowCustomeBalance = GetBoolOptionsFromConfigTable(LeaveConfigTbl, AllowCustomeBalance);

            // When this row is absent, the field stays Guid.Empty.
            rs = LeaveConfigTbl.Select("Name= '" + AlternativeTimeState + "'");
            if (rs != null && rs.Length > 0)
            {
                Guid i = Guid.Parse((string)rs[0]["Value"]);
                config.m_AlternativeTimeState = i;
            }

            rs = LeaveConfigTbl.Select("Name= '" + Trialperiod + "'");
            if (rs != null && rs.Length > 0)
            {
                int i = Int32.Parse((string)rs[0]["Value"]);
                config.m_Trialperiod = i;
            }

            config.m_GetTrialperiodBalanceAfterEnd = GetBoolOptionsFromConfigTable(LeaveConfigTbl, GetTrialperiodBalanceAfterEnd);
            config.m_CanGetFromYearlyBalance = GetBoolOptionsFromConfigTable(LeaveConfigTbl, CanGetFromYearlyBalance);
            config.m_CalcHourLeaves = GetBoolOptionsFromConfigTable(LeaveConfigTbl, CalcHourLeaves);
            rs = LeaveConfigTbl.Select("Name= '" + HourLeavesType + "'");
            if (rs != null && rs.Length > 0)
            {
                Guid i = Guid.Parse((string)rs[0]["Value"]);
                config.m_HourLeavesType = i;
            }

            rs = LeaveConfigTbl.Select("Name= '" + HoursOfDay + "'");
            if (rs != null && rs.Length > 0)
            {
                int i = Int32.Parse((string)rs[0]["Value"]);
                config.m_HoursOfDay = i;
            }

            config.m_BalanceToNextYear_No = GetBoolOptionsFromConfigTable(LeaveConfigTbl, BalanceToNextYear_No);
            config.m_BalanceToNextYear_AutoPost = GetBoolOptionsFromConfigTable(LeaveConfigTbl, BalanceToNextYear_AutoPost);
            config.m_BalanceToNextYear_PayOrPost = GetBoolOptionsFromConfigTable(LeaveConfigTbl, BalanceToNextYear_PayOrPost);

            config.m_CumulativeBalanceForEndOfMonth = GetBoolOptionsFromConfigTable(LeaveConfigTbl, CumulativeBalanceForEndOfMonth);

            return config;
        }

        // select by type
        public static DataTable GetLeavetConfigOfType(Guid typeGUID)
        {
            // Returns every option row of one type, ordered by Name. A type with no rows gives an
            // empty table, which GetLeaveConfig turns into default values and false flags.
            DataTable tbl = new DataTable("LeaveConfig");
            SqlDataAdapter dtAdp = new SqlDataAdapter("", (SqlConnection)GetConnection());
            dtAdp.SelectCommand.CommandType = CommandType.Text;
            dtAdp.SelectCommand.CommandText = "select * from LeaveConfig where TypeGUID = @TypeGUID order by Name";
            dtAdp.SelectCommand.Parameters.Add(new SqlParameter("@TypeGUID", typeGUID));
            try
            {
                dtAdp.Fill(tbl);
                return tbl;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes every option row of the type, then inserts one row per row of leaveConfigTbl
        /// with a fresh GUID and the given typeGUID; the table's own GUID and TypeGUID columns are
        /// not read. An empty table leaves the type with no options, and the table must have Name
        /// and Value columns.
        /// </summary>
        public static void SaveLeaveConfig(Guid typeGUID, DataTable leaveConfigTbl)
        {
            SqlCommand cmd = new SqlCommand("delete LeaveConfig WHERE TypeGUID = @TypeGUID", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Add(new SqlParameter("@TypeGUID", typeGUID));
            try
            {
                cmd.ExecuteNonQuery();

                foreach (DataRow r in leaveConfigTbl.Rows)
                {
                    cmd.CommandText = "insert into LeaveConfig(GUID, TypeGUID, Name, Value) select\t" +
                        "@GUID, @TypeGUID, @Name, @Value";
                    // The command is reused, so the parameters of the delete or of the previous
                    // insert must be cleared before each insert.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                    cmd.Parameters.Add(new SqlParameter("@TypeGUID", typeGUID));
                    cmd.Parameters.Add(new SqlParameter("@Name", r["Name"]));
                    cmd.Parameters.Add(new SqlParameter("@Value", r["Value"]));
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
