/*
 * Holds report settings as plain data objects nested in ReportEnvironment: callers fill the public
 * fields of an option object, and ReportType gives each report a number. ReportOption carries the
 * shared date range and branch. AllRepOpt extends it with GUID, numeric and text filters.
 * HRReportOption extends it with its own filters and is the base of every per-report class that
 * follows. No type here has methods or validation, so each default below is exactly what a reader
 * sees for any field the caller leaves untouched.
 */
using System;
using System.Data.SqlClient;

namespace DataAccess
{
    //*************************************
    public class ReportEnvironment : BaseClass
    {
        //*************************************
        public class ReportOption
        {
            /// <summary>
            /// Has no initializer, so it starts at 0; nothing here checks which values are allowed.
            /// </summary>
            public int m_DateRangeType;
            /// <summary>
            /// Starts at midnight of the current local day; an object built at 14:30 gets 00:00:00
            /// of that same day.
            /// </summary>
            public DateTime m_FromDate    = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day, 0,0,0);

            /// <summary>
            /// Together with m_FromDate, an untouched range runs from 00:00:00 to 23:59:59 of the
            /// day the object was built.
            /// </summary>
            public DateTime m_ToDate      = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,23,59,59);

            /// <summary>
            /// Stays Guid.Empty unless a caller assigns a branch.
            /// </summary>
            public Guid m_BranchGUID = Guid.Empty;
        }

        //*************************************
        public class AllRepOpt : ReportOption
        {
            public bool m_FromLastCheckToDate;
            /// <summary>
            /// These are auto-properties, unlike the surrounding fields. Guid is a value type, so
            /// each one starts as Guid.Empty without an initializer.
            /// </summary>
            public Guid m_SupervisorGUID { get; set; } 
            public Guid m_SalesManGUID { get; set; }
            public Guid m_PlanGUID { get; set; }

            /// <summary>
            /// This GUID filter, and every one like it below, defaults to Guid.Empty until a caller
            /// assigns a value.
            /// </summary>
            public Guid m_AccGUID      = Guid.Empty;

            public Guid m_ContraAccGUID = Guid.Empty;

            public Guid m_MatGUID      = Guid.Empty;

            public Guid m_AccGroupGUID = Guid.Empty;

            public Guid m_MatGroupGUID = Guid.Empty;

            /// <summary>
            /// The three long fields start at 0, so no value is set in any of them by default.
            /// </summary>
            public long     m_FieldList     = 0;

            public long     m_CustFieldList = 0;

            public long     m_MatFieldList  = 0;



            /// <summary>
            /// Defaults to true, unlike the other bools in this class, m_FromLastCheckToDate and
            /// m_UseAllBillTypes, which start false.
            /// </summary>
            public bool     m_RToL          = true;

            public Guid     m_UserGUID     = Guid.Empty;



            public Guid     m_CurrencyGUID = Guid.Empty;
            
            /// <summary>
            /// Starts at 1 rather than 0, unlike the other numeric fields here. Used as a
            /// multiplier or divisor by default, it leaves a value unchanged and never divides by
            /// zero.
            /// </summary>
            public double   m_CurrencyValue= 1;

            public int      m_PostedValue   = 0;

            public int      m_UseUnit       = 0;
            
            public Guid m_StoreGUID = Guid.Empty;

            public Guid m_CostGUID  = Guid.Empty;

            public Guid m_CustGUID  = Guid.Empty;

            public long m_OptionsList = 0;
                        
            public int      m_PayType    = 0;
            public int      m_PriceType  = 0;
            public int      m_PricePolicy= 0;

            /// <summary>
            /// All four bill bounds start at 0, so a caller that sets only one end of a range
            /// leaves the other end at 0.
            /// </summary>
            public int      m_BillFromNum  = 0;
            public int      m_BillToNum    = 0;
            public double   m_BillFromVal  = 0;
            public double   m_BillToVal    = 0;

            /// <summary>
            /// Text filters start as empty strings, not null, so string methods can be called on
            /// them without a null check, as long as callers never assign null.
            /// </summary>
            public String   m_NotesContain     = "";
            public String   m_NotesNotContain  = "";
            public String   m_SerialNum        = "";

            public long     m_ShowOptions       = 0;
            public int      m_ShowType          = 0;

            public int      m_BalanceConditionType  = 0;
            public double   m_BalanceConditionVal   = 0;
            public int      m_CalcBalancePolicy     = 0;

            public int      m_AccLevel=0;
            public int      m_MatGroupLevel=0;
            public int      m_CostLevel=0;
            public int      m_StoreLevel=0;

            public int      m_PeriodType=0;



            //For Multiple Source Bill Types
            public String     m_SourceTypes;
            //*** For Multiple Status  (Planned, Confirmed, Requested)***
            public String   m_States;
            
            /// <summary>
            /// These are five GUID slots, each Guid.Empty by default. m_SourceTypes and m_States
            /// just above have no initializer, so they are null, not empty, until set.
            /// </summary>
            public Guid     m_GUID1= Guid.Empty;
            public Guid     m_GUID2= Guid.Empty;
            public Guid     m_GUID3= Guid.Empty;
            public Guid     m_GUID4= Guid.Empty;
            public Guid     m_GUID5= Guid.Empty;

            public String   m_MatFLD1 = "";
            public String   m_MatFLD2 = "";
            public String   m_MatFLD3 = "";
            public String   m_MatFLD4 = "";
            public String   m_MatFLD5 = "";
            public String   m_BillFLD5 = "";

            public String   m_MatLatinName = "";
            public String   m_MatCode = "";

            /// <summary>
            /// With no initializer, both due-date bounds start at DateTime.MinValue rather than at
            /// today like the inherited date range.
            /// </summary>
            public DateTime m_FromDueDate;
            public DateTime m_ToDueDate;
            public int m_DueDateNotification = 0;
            public Guid m_Cond1GUID=Guid.Empty;
            public Guid m_Cond2GUID=Guid.Empty;

            public String   m_Country   = "";
            public String   m_City      = "";
            public String   m_Area      = "";
            public String   m_Street    = "";
            public String   m_MatFltrExpression = "";
            public string m_CustFltrExpression = "";
            public string m_Color = "";

            //for UseAllBillTypes options
            public bool m_UseAllBillTypes = false;
        }
        //*************************************
        public class HRReportOption : ReportOption
        {
            /// <summary>
            /// Both employee number bounds start at 0, so an untouched From/To pair is 0..0.
            /// </summary>
            public int m_FromEmpNum;

            public int m_ToEmpNum;
            /// <summary>
            /// Several subclasses redeclare m_FormatValue, m_MonthGUID, m_ShowEmptyLines and
            /// m_SelectedParams. A same-named field in a subclass hides this one instead of
            /// replacing it, so which copy is read depends on the static type of the reference
            /// used.
            /// </summary>
            public int m_FormatValue;
            public int m_Level;

            public Guid m_EmpGUID = Guid.Empty;

            public Guid m_DepartGUID = Guid.Empty;

            public Guid m_AttSysGUID = Guid.Empty;

            public Guid m_PeriodGUID = Guid.Empty;

            public Guid m_CalcTemplateGUID = Guid.Empty;



            /// <summary>
            /// This is a separate field from AllRepOpt.m_RToL, since the two classes share only
            /// ReportOption; this one also defaults to true.
            /// </summary>
            public bool m_RToL = true;

            public Guid m_UserGUID = Guid.Empty;



            public Guid m_CurrencyGUID = Guid.Empty;

            public Guid m_MonthGUID = Guid.Empty;



            public bool m_ShowEmptyLines = true;

            public String m_SelectedParams = "";

            public string m_insuranceComp = "";
            public string m_BankAccNum = "";
            /// <summary>
            /// Typed as Guid, not text, and starts as Guid.Empty.
            /// </summary>
            public Guid m_BankName = Guid.Empty;
            public Guid m_Class = Guid.Empty;
            public Guid m_Job = Guid.Empty;
            public string m_Nationality = "";
            
            /// <summary>
            /// Declares three string fields on one line, each starting as an empty string.
            /// </summary>
            public string m_Classification="",m_Section="",m_Location="";
            public Guid m_Supervisor=Guid.Empty;
            public string m_Position="";
            public Guid m_Company=Guid.Empty;
            public string m_WorkType="";
            public string m_SelectedMonths = "";

        }

        //*************************************
        public class ReportInOutOption : HRReportOption
        {
            /// <summary>
            /// Both flags start false.
            /// </summary>
            public bool m_UseDayStart;

            public bool m_UseMinBetweenInOut;
        }

        //*************************************
        public class ReportDailyResultOption : HRReportOption
        {
            /// <summary>
            /// Hides HRReportOption.m_FormatValue. Code that holds this object through an
            /// HRReportOption reference reads the base field, which stays 0 if only this copy was
            /// set.
            /// </summary>
            public int m_FormatValue;

            public int m_FromNum;

            public int m_ToNum;

            /// <summary>
            /// Hides the base m_MonthGUID the same way; setting one copy leaves the other at
            /// Guid.Empty.
            /// </summary>
            public Guid m_MonthGUID = Guid.Empty;




            public bool m_ShowEmptyLines = true;

            public String m_SelectedParams = "";
        }

        //*************************************
        public class ReportMonthlyResultOption : HRReportOption
        {
            /// <summary>
            /// This field and the three below shadow the base fields of the same names, exactly as
            /// in ReportDailyResultOption.
            /// </summary>
            public int m_FormatValue;

            public Guid m_MonthGUID = Guid.Empty;




            public bool m_ShowEmptyLines = true;

            public String m_SelectedParams = "";
        }
        //*************************************
        public class ReportMonthlyAttParam : HRReportOption
        {
            /// <summary>
            /// These four fields again shadow their HRReportOption namesakes; a base-typed
            /// reference sees the base copies.
            /// </summary>
            public int m_FormatValue;

            public Guid m_MonthGUID = Guid.Empty;

            public bool m_ShowEmptyLines = true;

            public String m_SelectedParams = "";
        }
        //***********************************
        public class ReportTotalMonthlyResultOption : HRReportOption
        {
            /// <summary>
            /// Hides the base Guid m_MonthGUID with a string. Through an HRReportOption reference,
            /// the Guid copy is what gets read.
            /// </summary>
            public string m_MonthGUID = "";

            public string m_SelectedParams = "";
            public Guid GroupbyparamGUID = Guid.Empty;
            public string InsuranceComp = "";
        }

        //*************************************
        public class ReportEmpTimeStateOption : HRReportOption
        {
            public double m_MinLate;
            public double m_MinEarlyOut;

            public Guid m_TimeStateGUID = Guid.Empty;
        }

        //*************************************
        public class ReportReadersOption : HRReportOption
        {
        }

        //*************************************
        public class ReportLoansOption : HRReportOption
        {
        }

        //*************************************
        public class ReportEmpInfoListOption : HRReportOption
        {
        }

        //*************************************
        public class ReportDailyResult_CrossTab : HRReportOption
        {
        }
        //*************************************
        public class ReportDailyResultCalandar : HRReportOption
        {
            /// <summary>
            /// This field and the two below shadow HRReportOption fields that already exist under
            /// the same names, including m_DepartGUID and m_AttSysGUID.
            /// </summary>
            public int m_FormatValue;

            public Guid m_DepartGUID = Guid.Empty;

            public Guid m_AttSysGUID = Guid.Empty;
        }
        //*************************************
        public class ReportCustomParam_CrossTab : HRReportOption
        {
            /// <summary>
            /// Both times default to the moment of construction, not to a day boundary as in
            /// ReportOption.
            /// </summary>
            public Guid M_month = Guid.Empty;
            public DateTime M_fromtime = DateTime.Now;
            public DateTime M_totime = DateTime.Now;
        }
        //***********************************
        public class ReportEmpCard : HRReportOption
        {
            /// <summary>
            /// Starts false. employeeguid is separate from the inherited m_EmpGUID, and SortField
            /// starts as the text Number.
            /// </summary>
            public bool ShowDatesField;
            public Guid employeeguid = Guid.Empty;
            public string SortField = "Number";
        }

        //***********************************
        public class ReportDailyTimeStateResult : HRReportOption
        {
            private Guid employeeguid = Guid.Empty;
            private Guid deptguid = Guid.Empty;
            private DateTime fromtime = DateTime.Now;
            private DateTime totime = DateTime.Now;
        }
        //*************************************
        public enum ReportType
        {
            /// <summary>
            /// Explicit values 1 to 19 keep each of these members' numbers fixed even if the
            /// members are reordered.
            /// </summary>
            InOut           = 1,
            DailyResult     = 2,
            MonthlyRsult    = 3,
            EmpTimeState    = 4,
            DailyAttendance = 5,
            Readers         = 6,
            DailyAtt_Range  = 7,
            EmpCustomParamDaily = 8,
            DailyActions    = 9,
            ReportEmpInfoListOption = 10,
            ReportDailyResult_CrossTab = 11,
            ReportDailyResultCalandar = 12,
            ReportEmpCard = 13,
            ReportCustomParam_CrossTab = 14,
            LoanReport = 15,
            ReportDailyTimeStateResult = 16,
            ReportMonthlyAttParam = 17,
            ReportTotalMonthlyResult = 18,
            LeaveManagementPreview = 19,
            /// <summary>
            /// Has no explicit value, so it takes the previous value plus one: MonthlyAttGrouped is
            /// 20, PreviewDataset 21 and PreviewDataGrid 22. Adding a member before them shifts all
            /// three.
            /// </summary>
            MonthlyAttGrouped,
            PreviewDataset,
            PreviewDataGrid,

            /// <summary>
            /// Restarts numbering at 1001, leaving a gap after 22. Each later member counts up by
            /// one, so CustomerBalances is 1002 and TrialBalance is 1005.
            /// </summary>
            BalanceSheet = 1001,
            CustomerBalances,
            CustStatement,
            GeneralLeadger,
            TrialBalance,
            BillProfits,
            ProductProfits,
            BillActivity,
            Inventory,
            ProductActivity,
            SerialNumActivity,
            SerialNumInventory,
            NotePayablesList,
            AccountBalances,
            CostCenterActivity,

            /// <summary>
            /// MatList is 1016; blank lines between members do not affect the numbering.
            /// </summary>
            MatList,

            CostCenter_Product,
            ProductTotalActivity,
            ProductTotalActivity_GrpTypes,
            Stock_Comparison,

            Store_Product,
            BillItemActivity,
            CostCenterBalances,
            RepDocExecute,
            DailyProfits,
            ProductAging,

            Product_BillType,
            Cust_BillType,

            /// <summary>
            /// VATActivity is 1029.
            /// </summary>
            VATActivity,
            
            AccBalanceActivity,
            AccBalance,
            UpdateCustFLDs,

            ReceivableAging,
            CustList,

            CostCenter_Acc,

            Acc_ContraAcc,
            CustActivity,
            Cust_Product,
            Acc_CostCenter_Balance,
            HorizontalInventory,

            Acc_CostCenter,
            Summary,

            Product_CostCenter,
            ColorSizeInventory,

            CostCenter_Daily,

            Repl_SyncStateOnBranches,
            GeneralJournal,
            ExchangeDifferences,
            HorizontalInventory_ByColor,
            /// <summary>
            /// The last member is 1050. Inserting a member anywhere after BalanceSheet renumbers
            /// every member below the insertion point.
            /// </summary>
            RepDocExecute_ByColor
        }
    }
}
