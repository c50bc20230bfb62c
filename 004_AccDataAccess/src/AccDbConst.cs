/*
 * Holds the database names that the data classes use: table names, one view, stored procedure
 * names, a transaction name and column names. Each value is a public static string that is not
 * readonly, so code that reassigns one changes it for every later reader in the process.
 * CostCenterData reads the table, procedure and field names when it builds commands, names
 * DataTables and copies column names into its own FieldNames aliases.
 */
using System;
using System.Data.SqlClient;

namespace AccDataAccess
{
    public class AccDbConst
    {
        public AccDbConst() { }
        /// <summary>
        /// Table names, used both as SQL table names and as DataTable names, so a table filled
        /// under one of these names can be found again with ds.Tables[name].
        /// </summary>
        public class Tables
        {
            public static string CostCenter="CostCenter";
            public static string SalariesLevels= "SalariesLevels";
            public static string SalariesGrade= "SalariesGrade";
            public static string Employee = "Employee";
            public static string EMLevel="EMLevel";
            /// <summary>
            /// EMLEVLVALUES and EMLevValues differ only in case; whether SQL Server treats them as
            /// one table depends on the database collation, while DataSet table lookup by name can
            /// tell them apart.
            /// </summary>
            public static string EMLEVLVALUES = "EMLEVLVALUES";
            public static string EMLevValues = "EMLevValues";
        }
        #region views
            /// <summary>
            /// The constant is named FullEmp but holds the view name with its vw prefix, so queries
            /// must use the value and not the constant's name.
            /// </summary>
            public class Views
            {
            public static string FullEmp="vwFullEmp";
            }
        #endregion views
        #region Stored Procedures
        /// <summary>
        /// Each value equals its constant's name, so a procedure renamed in the database needs only
        /// this value changed.
        /// </summary>
        public class StoredProcedure
        {
            public static string prcCostCenter_Add = "prcCostCenter_Add";
            public static string prcCostCenter_UpdateInsert= "prcCostCenter_UpdateInsert";
            public static string prcCostCenter_GetListForTree = "prcCostCenter_GetListForTree";
            public static string prcSalariesLevels_UpdateInsert= "prcSalariesLevels_UpdateInsert";
            public static string prcSalariesGrade_UpdateInsert= "prcSalariesGrade_UpdateInsert";
            public static string prcEmployee_UpdateInsert= "prcEmployee_UpdateInsert";
        }
        #endregion Stored Procedures
        #region Transactions
        /// <summary>
        /// Names a SqlTransaction; CostCenterData.UpdateInsertCard takes its transaction name from
        /// DataAccess.DbConst.Trans and does not read this one.
        /// </summary>
        public class Trans
        {
            public static string UpdateInsertCostCenter = "UpdateInsertCostCenter";
        }
        #endregion Transactions
        #region Fields
        /// <summary>
        /// Column names that are used as DataRow indexers and parameter sources; row lookup goes by
        /// this exact text, so changing a value here needs the matching column changed too.
        /// </summary>
        public class Fields
        {
            public static string FldGUID = "GUID";
            public static string FldStartGUID = "StartGUID";
            public static string FldParentGUID = "ParentGUID";
            public static string FldPrice = "Price";
            public static string FldStart = "Start";
            public static string FldEnd = "End";
            public static string FldDuration = "Duration";
            public static string FldType = "Type";
            public static string FldUnit = "Unit";
            public static string FldPrimary = "IsPrimary";
            public static string FldNumber = "Number";
            public static string FldName = "Name";
            public static string FldLatinName = "LatinName";
            public static string FldCode = "Code";
            public static string FldLabanValue = "LabanValue";
            public static string FldType1 = "Type1";
            public static string FldType2 = "Type2";
            public static string FldType3 = "Type3";

            public static string FldGradeBonus = "GradeBonus";

            public static string FldSalariesLevelsGUID = "SalariesLevelsGUID";
            public static string FldSalariesGradeGUID = "SalariesGradeGUID";
            public static string FldCostCenterGUID = "CostCenterGUID";
            public static string FldDepartmentName = "DepartmentName";
            public static string FldFull_Name = "Full_Name";
            public static string FldCity = "City";
            public static string FldMarState = "MarState";
            public static string FldMarDate = "MarDate";
            public static string FldBirthDate = "BirthDate";
            public static string FldJop = "Jop";
            public static string FldBagNName = "BagNName";
            public static string FldBagNDate = "BagNDate";
            public static string FldBagNLocation = "BagNLocation";
            public static string FldBagDate = "BagDate";
            public static string FldBagLocation = "BagLocation";
            public static string FldChildCount = "ChildCount";
            public static string FldHIrNm = "HIrNm";
            public static string FldWorkFrom = "WorkFrom";
            public static string FldSalaryE = "SalaryE";
            public static string FldSalaryG = "SalaryG";

            public static string FldLanguages = "Languages";
            public static string FldInServicFrom = "InServicFrom";
            public static string FldMedicalRecord = "MedicalRecord";
        }
        #endregion
    }
}
