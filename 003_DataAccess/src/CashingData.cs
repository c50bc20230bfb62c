/*
 * Keeps the logged-in user's reference data in static DataTable fields that the whole process
 * shares, filled from the result sets of the stored procedure prc_LogInData_ForCashing. A full
 * load maps that procedure's result sets to fields by their position. A group load asks the same
 * procedure for one named group and replaces only that group's fields. SetAllCashNull drops the
 * cached tables so the next load starts empty; without it, optional tables missing from a later
 * full load keep their old contents. Two save methods send the cached dimension and default-value
 * tables back as table-valued parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class CashingData : BaseClass
    {
        #region USER
        /// <summary>
        /// Each field stays null until a load assigns it, so readers must handle null before the
        /// first successful load and after SetAllCashNull.
        /// </summary>
        public static DataTable m_Users = null;
        public static DataTable m_UserGroup = null;
        public static DataTable m_BillTypeUser = null;
        #endregion
        #region Type
        public static DataTable m_BillType = null;
        public static DataTable m_BillTypeCash = null;
        public static DataTable m_EntryType = null;
        public static DataTable m_NotePayableType = null;
        public static DataTable m_TransType = null;
        public static DataTable m_ProdType = null;
        public static DataTable m_WOType = null;
        public static DataTable m_TypeField = null;
        #endregion
        public static DataTable m_Options = null;
        public static DataTable m_Terms = null;
        public static DataTable m_SecFunc = null;
        public static DataTable m_Permission = null;
        public static DataTable m_Currency = null;
        public static DataTable m_Dimensions = null;
        public static DataTable m_Branch = null;
        public static DataTable m_ReportTemplate = null;
        public static DataTable m_ReportTemplateField = null;
        public static DataTable m_ReportTemplateFilter = null;
        public static DataTable m_ReportTemplateGrouping = null;

        public static DataTable m_Groups = null;

        public static DataTable m_PosConfig = null;
        public static DataTable m_DefaultVal=null;
        public static DataTable m_UserConfig=null;
        public static DataTable m_POS = null;
        /// <summary>
        /// Sets every cache field declared above to null; the tables themselves are not cleared or
        /// disposed, so a caller still holding a reference keeps its rows.
        /// </summary>
        public static void SetAllCashNull()
        {
            CashingData.m_Users = null;
            CashingData.m_UserGroup = null;
            CashingData.m_BillTypeUser = null;
            CashingData.m_BillType = null;
            CashingData.m_BillTypeCash = null;
            CashingData.m_EntryType = null;
            CashingData.m_NotePayableType = null;
            CashingData.m_TransType = null;
            CashingData.m_ProdType = null;
            CashingData.m_WOType = null;
            CashingData.m_TypeField = null;

            CashingData.m_Options = null;
            CashingData.m_Terms = null;
            CashingData.m_SecFunc = null;
            CashingData.m_Permission = null;
            CashingData.m_Currency = null;
            CashingData.m_Dimensions = null;
            CashingData.m_Branch = null;
            CashingData.m_ReportTemplate = null;
            CashingData.m_ReportTemplateField = null;
            CashingData.m_ReportTemplateFilter = null;
            CashingData.m_ReportTemplateGrouping = null;
            CashingData.m_Groups = null;
            CashingData.m_PosConfig = null;
            CashingData.m_DefaultVal = null;
            CashingData.m_UserConfig = null;
            CashingData.m_POS = null;
        }
        /// <summary>
        /// Runs the procedure once for the given user and spreads its result sets over the cache
        /// fields in a fixed order, returning true once assignment ends; a SqlException from Fill
        /// is rethrown to the caller after the adapter is disposed.
        /// </summary>
        public static bool LoadAllCashing_Hasad(Guid userGUID)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter myCommand = new SqlDataAdapter();
            myCommand.SelectCommand = new SqlCommand("prc_LogInData_ForCashing", (SqlConnection)BaseClass.GetConnection());
            myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            // A timeout of zero lets the command wait without limit for all the result sets.
            myCommand.SelectCommand.CommandTimeout = 0;
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@USERGUID", userGUID));
            try
            {
                myCommand.Fill(ds);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                myCommand.Dispose();
            }
            // i walks the result sets in the order the procedure returns them; the first 21
            // (indexes 0 to 20) must be present, and a shorter DataSet makes the indexer throw
            // partway, leaving the fields assigned before that point already replaced.
            int i = 0;
            m_Users = ds.Tables[i++];
            m_UserGroup = ds.Tables[i++];
            m_BillTypeUser = ds.Tables[i++];

            m_BillType = ds.Tables[i++];
            m_BillTypeCash = ds.Tables[i++];
            m_EntryType = ds.Tables[i++];
            m_NotePayableType = ds.Tables[i++];
            m_TransType = ds.Tables[i++];
            m_ProdType = ds.Tables[i++];
            m_TypeField = ds.Tables[i++];

            m_Options = ds.Tables[i++];
            m_Terms = ds.Tables[i++];
            m_SecFunc = ds.Tables[i++];
            m_Permission = ds.Tables[i++];
            m_Currency = ds.Tables[i++];
            m_Dimensions = ds.Tables[i++];
            m_Branch = ds.Tables[i++];
            m_ReportTemplate = ds.Tables[i++];
            m_ReportTemplateField = ds.Tables[i++];
            m_ReportTemplateFilter = ds.Tables[i++];
            m_ReportTemplateGrouping = ds.Tables[i++];
            // The last five result sets are optional and taken only while more tables remain; for
            // example, with 23 tables m_Groups gets index 21 and m_PosConfig index 22, while
            // m_DefaultVal, m_UserConfig and m_POS keep whatever they held before.
            if (ds.Tables.Count > i)
            {
                m_Groups = ds.Tables[i++];
            }
            if (ds.Tables.Count > i)
            {
                m_PosConfig = ds.Tables[i++];
            }
            if (ds.Tables.Count > i)
            {
               m_DefaultVal= ds.Tables[i++];
            }
            if (ds.Tables.Count > i)
            {
                m_UserConfig = ds.Tables[i++];
            }
            if (ds.Tables.Count > i)
            {
                m_POS = ds.Tables[i++];
            }
            return true;
        }
        public static bool LoadAllCashing_WelbeRix(Guid userGUID)
        {
            return true;
        }
        /// <summary>
        /// Asks the same procedure for one named group of tables and replaces only that group's
        /// fields; the name is compared case-sensitively, and an unknown name still runs the query
        /// but changes no field and returns true.
        /// </summary>
        public static bool LoadTablesGroupToCash(Guid userGUID, string grpName)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter myCommand = new SqlDataAdapter();
            myCommand.SelectCommand = new SqlCommand("prc_LogInData_ForCashing", (SqlConnection)BaseClass.GetConnection());
            myCommand.SelectCommand.CommandType = CommandType.StoredProcedure;
            myCommand.SelectCommand.CommandTimeout = 0;
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@USERGUID", userGUID));
            myCommand.SelectCommand.Parameters.Add(new SqlParameter("@TableGroupName", grpName));
            try
            {
                myCommand.Fill(ds);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                myCommand.Dispose();
            }
            // Within a group the result sets are numbered from zero again, so m_Groups sits at
            // index 3 here while a full load places it after the report template tables.
            if (grpName == "UserInfo")
            {
                m_Users = ds.Tables[0];
                m_UserGroup = ds.Tables[1];
                m_BillTypeUser = ds.Tables[2];
                m_Groups = ds.Tables[3];
            }
            if (grpName == "TypesInfo")
            {
                int i = 0;
                m_BillType = ds.Tables[i++];
                m_BillTypeCash = ds.Tables[i++];
                m_EntryType = ds.Tables[i++];
                m_NotePayableType = ds.Tables[i++];
                m_TransType = ds.Tables[i++];
                m_ProdType = ds.Tables[i++];
                m_TypeField = ds.Tables[i++];
            }
            if (grpName == "OptionsInfo")
            {
                m_Options = ds.Tables[0];
                m_Terms = ds.Tables[1];
            }
            if (grpName == "PermissionInfo")
            {
                m_SecFunc = ds.Tables[0];
                m_Permission = ds.Tables[1];
            }
            if (grpName == "CurrencyInfo")
            {
                m_Currency = ds.Tables[0];
            }
            if (grpName == "DimensionInfo")
            {
                m_Dimensions = ds.Tables[0];
            }
            if (grpName == "BranchInfo")
            {
                m_Branch = ds.Tables[0];
            }
            if (grpName == "ReportTemplateInfo")
            {
                m_ReportTemplate = ds.Tables[0];
                m_ReportTemplateField = ds.Tables[1];
                m_ReportTemplateFilter = ds.Tables[2];
                m_ReportTemplateGrouping = ds.Tables[3];
            }
            if (grpName == "PosConfigInfo")
            {
                m_PosConfig = ds.Tables[0];

            }
            if (grpName == "DefaultVal")
            {
                m_DefaultVal = ds.Tables[0];

            }
            if (grpName == "UserConfigInfo")
            {
                m_UserConfig = ds.Tables[0];

            }
            if (grpName == "POSInfo")
            {
                m_POS = ds.Tables[0];

            }
            return true;
        }



        /// <summary>
        /// Sends the cached m_Dimensions table to prc_SaveDimintions as a structured (table-valued)
        /// parameter, so its columns must line up with the table type the procedure declares; any
        /// exception from the execution is caught here and the method returns normally.
        /// </summary>
        public static void  SaveDimintions()
        {
            SqlCommand DM_SaveDimintions = new SqlCommand("prc_SaveDimintions", (SqlConnection)GetConnection());
            DM_SaveDimintions.CommandType = CommandType.StoredProcedure;
            System.Data.SqlClient.SqlParameter parm = new System.Data.SqlClient.SqlParameter();
            parm.ParameterName = "@Dimensions";
            parm.SqlDbType = System.Data.SqlDbType.Structured;
            parm.Value = m_Dimensions;
            DM_SaveDimintions.Parameters.Add(parm);
            try
            {
                DM_SaveDimintions.ExecuteNonQuery();
            }
            catch
            { }
        }

        /// <summary>
        /// Saves the cached default values the same way, but errors are passed on to the caller.
        /// </summary>
        public static void SaveDefaultVal()
        {
            // The variable keeps the dimensions name but runs prc_SaveDefaultVal; m_DefaultVal is
            // filled either by a full load that returns that optional table or by
            // LoadTablesGroupToCash with the DefaultVal group.
            SqlCommand DM_SaveDimintions = new SqlCommand("prc_SaveDefaultVal", (SqlConnection)GetConnection());
            DM_SaveDimintions.CommandType = CommandType.StoredProcedure;
            System.Data.SqlClient.SqlParameter parm = new System.Data.SqlClient.SqlParameter();
            parm.ParameterName = "@DefaultVal";
            parm.SqlDbType = System.Data.SqlDbType.Structured;
            parm.Value = m_DefaultVal;
            DM_SaveDimintions.Parameters.Add(parm);
            try
            {
                DM_SaveDimintions.ExecuteNonQuery();
            }
            catch
            { throw; }
        }
    }
}
