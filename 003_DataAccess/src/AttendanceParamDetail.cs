using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    /// <summary>
    /// One row of paramvaluelevels: a value band (FromValue to ToValue) of a parameter in a
    /// template and the Value it gives. ParentGUID is the AttParamCalcTemplate row.
    /// </summary>
    public class ParamLevelNode
    {
        public Guid GUID;
        public Guid ParentGUID;
        public double FromValue;
        public double ToValue;
        public double Value;
    }

    /// <summary>
    /// The value levels of a parameter in a calculation template, as nodes.
    /// </summary>
    public class AttendanceParamValueLevelDataclass : BaseClass
    {
        /// <summary>
        /// The levels GetValueLevels reads, ordered by FromValue. No levels, or no table (Oracle,
        /// SQL error), give an empty array.
        /// </summary>
        public static ParamLevelNode[] GetParamLevels(Guid param, Guid calcTemplate)
        {
            DataTable dt = AttendanceParamData.GetValueLevels(param, calcTemplate);
            if (dt == null)
                return new ParamLevelNode[0];

            ParamLevelNode[] levels = new ParamLevelNode[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow r = dt.Rows[i];
                levels[i] = new ParamLevelNode();
                levels[i].GUID = (Guid)r["GUID"];
                levels[i].ParentGUID = (Guid)r["ParentGUID"];
                levels[i].FromValue = Convert.ToDouble(r["FromValue"]);
                levels[i].ToValue = Convert.ToDouble(r["ToValue"]);
                levels[i].Value = Convert.ToDouble(r["Value"]);
            }
            return levels;
        }
    }

    /// <summary>
    /// The time states a parameter works on in a template, kept as the two FlagValue masks of its
    /// AttParamCalcTemplate row.
    /// </summary>
    public class AttendanceParamDetailData : BaseClass
    {
        /// <summary>
        /// Sets the states that must exist (existStates) and those that must not (notExistStates)
        /// on the row that InsertAddendanceParam wrote with both masks 0.
        /// </summary>
        public static void InsertParamState(long existStates, long notExistStates, Guid param, Guid calcTemplate)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("UPDATE AttParamCalcTemplate SET ExistTimeState = @ExistTimeState, NotExistTimeState = @NotExistTimeState WHERE AttParamGUID = @AttParamGUID AND CalcTemplateGUID = @CalcTemplateGUID", (SqlConnection)GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.Add("@ExistTimeState", SqlDbType.BigInt).Value = existStates;
                cmd.Parameters.Add("@NotExistTimeState", SqlDbType.BigInt).Value = notExistStates;
                cmd.Parameters.Add("@AttParamGUID", SqlDbType.UniqueIdentifier).Value = param;
                cmd.Parameters.Add("@CalcTemplateGUID", SqlDbType.UniqueIdentifier).Value = calcTemplate;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// One row of the GlobalParam table.
    /// </summary>
    public class GlobalParamItem
    {
        public Guid m_GUID;
        public int m_Number;
        public string m_Code;
        public string m_Name;
        public string m_LatinName;
        public int m_Type;
        public int m_ValueType;
        public long m_Options;
    }
}
