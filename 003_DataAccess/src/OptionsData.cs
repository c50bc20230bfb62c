using System;
using System.Data;
using System.Windows.Forms;
using static DataAccess.DbConst;

using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Globalization;
using Microsoft.Win32;


namespace DataAccess
{
    /// <summary>
    /// Stores named application options in the options table, under SQL Server or Oracle depending
    /// on m_DataType. A cached copy lives in CashingData.m_Options. Language, calendar and
    /// date-format preferences are kept in the current user's registry under Software\m_HRMS.
    /// </summary>
    public class OptionsData : BaseClass
    {
        private const string m_Language = "Language";
        private const string m_ShowLang = "ShowLang";
        private const string m_Software = "Software";
        private const string m_DateFormate = "DateFormate";
        private const string m_Calander = "Calander";

        /// <summary>
        /// Registry subkey under HKCU\Software that holds every preference written by the static
        /// registry methods below.
        /// </summary>
        public static string m_HRMS = WindowsReg.PROGRAMROOTE;

        /// <summary>
        /// Default calendar until ReadCalanderOptions runs. It stays in step with
        /// s_GregorianCalendarTypes.
        /// </summary>
        public static System.Globalization.Calendar s_Calander
            = new System.Globalization.GregorianCalendar(System.Globalization.GregorianCalendarTypes.Arabic);
        public static System.Globalization.GregorianCalendarTypes s_GregorianCalendarTypes
            = System.Globalization.GregorianCalendarTypes.Arabic;
        /// <summary>
        /// Default format string. ReadCalanderOptions replaces it with the registry value.
        /// </summary>
        public static string s_DateFormat = "dd/MM/yyyy";

        #region OptionsName
        /// <summary>
        /// Option names used as the Name key in the options table. Changing a value orphans rows
        /// already saved under the old name.
        /// </summary>
        public class OptionsName
        {

            #region App Warning and confirm

            #region Warning MessageBox
            /// <summary>
            ///  ضد رسالة التحذير  عند الخروج من البرنامج
            /// بقيمته المنطقية مع اسمه  Option  هذا الخيار يتم تخزينه هنا في جدول
            ///  في جدول تخزن قيم خيارات التحذير والتأكيد
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string Warning_OnExitApp = "Warning_OnExit";

            /// <summary>
            /// عند إنشاء النسخة الاحتياطية
            /// بقيمته المنطقية مع اسمه  Option  هذا الخيار يتم تخزينه هنا في جدول
            ///  قيم خيارات التحذير والتأكيد
            /// في جدول تخزن
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string Backup_OnExitApp = "Backup_OnExit";


            /// <summary>
            /// حجب الفواتير الخارجة عند وجود فائض بالمواد
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string Bill_BlockOutByNegative = "Bill_BlockOutByNegative";


            /// <summary>
            /// عرض  رسالة  قبل الإضافة
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string Warning_BeforInsert = "Warning_BeforInsert";


            /// <summary>
            /// عرض  رسالة  قبل الحذف
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string Warning_BeforDelete = "Warning_BeforDelete";

            /// <summary>
            /// عرض  رسالة تأكد قبل الحذف
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string Warning_BeforDeleteConfirm = "Warning_BeforDeleteConfirm";

            /// <summary>
            /// عرض  رسالة  قبل التعديل
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string Warning_BeforUpdate = "Warning_BeforUpdate";

            #endregion

            #region Backup path
            /// <summary>
            /// ضد  مسار تخزين النسخ الاحتياطي
            /// بقيمته النصية مع اسمه  Option  هذا الخيار يتم تخزينه هنا في جدول
            ///  قيم قسم النسخ الاحتياطي
            /// في جدول تخزن
            /// آلية قيمته الافتراضية : فارغ
            /// </summary>
            public const string Backup_TerminalPath = "Backup_TerminalPath";


            /// <summary>
            /// عرض  ضد مسار ملفات النسخ الاحتياطي
            /// بقيمته المنطقية مع اسمه  Option  هذا الخيار يتم تخزينه هنا في جدول
            ///  قيم قسم النسخ الاحتياطي
            /// في جدول تخزن
            /// آلية قيمته الافتراضية : فارغ
            /// </summary>
            public const string Backup_ServerPath = "Backup_ServerPath";
            /// <summary>
            ///تم إضافة الملف المرفق في هذا المسار:Info
            /// بقيمته المنطقية مع اسمه  Option  هذا الخيار يتم تخزينه هنا في جدول عرض رسالة
            ///  قيم قسم النسخ الاحتياطي
            /// في جدول تخزن
            /// آلية قيمته الافتراضية : فارغ
            /// </summary>
            public const string Backup_ClientPath = "Backup_ClientPath";

            #endregion

            #region Scan and document

            /// <summary>
            /// مسار حفظ وعرض الصور
            /// </summary>
            public const string T_ImagesPath = "T_ImagesPath";

            /// <summary>
            /// مسار ارفاق الملفات الضوئية
            /// </summary>
            public const string T_DocsPath = "T_DocsPath";

            /// <summary>
            /// مسار فتح المرفقات الغير ضوئية
            /// </summary>
            public const string T_ExternalDocsFolderPath = "T_ExternalDocsFolderPath";

            #endregion

            #region Sys Functionality

            /// <summary>
            ///التاريخ عدم السماح بتغيير  
            /// </summary>
            public const string Func_DontAllowChangeDateTime = "Func_DontAllowChangeDateTime";

            /// <summary>
            /// عند توليد الفواتير أخذ سعر الزبون الخاص مع الحسم
            /// </summary>
            public const string Bill_GetCustPriceWithDiscInReturnBill = "Bill_GetCustPriceWithDiscInReturnBill";

            /// <summary>
            /// زيادة الرقم بعد الإضافة
            /// </summary>
            public const string Increase_CodeAfterInsert = "Increase_CodeAfterInsert";
            /// <summary>
            /// زيادة رقم الاسم بعد الإضافة
            /// </summary>
            public const string Increase_NamAfterInsert = "Increase_NamAfterInsert";
            /// <summary>
            /// زيادة حقل الاسم اللاتيني بعد الإضافة
            /// </summary>
            public const string Increase_LatinAfterInsert = "Increase_LatinAfterInsert";
            /// <summary>
            /// الزيادة بعد الادراج للبطاقة الرقم
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string Increase_CardNumAfterInsert = "IncreaseCardNumAfterInsert";
            /// <summary>
            /// فتح سجل جديد بعد الإضافة
            /// </summary>
            public const string OpenNewRecordOnInsert = "OpenNewRecordOnInsert";

            /// <summary>
            /// السماح بتكرار اسم  المادة
            /// </summary>
            public const string AllowRepeatingMaterialName = "AllowRepeatingMaterialName";

            /// <summary>
            ///بعد الإضافة معاينة الطباعة
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string ShowPrintDialogAfterInsertBill = "ShowPrintDialogAfterInsertBill";

            /// <summary>
            ///  التالفة من تكلفة السلعة الكمية المعيب والناقص تنزيل  
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string MinanceQtyNotAffectCost = "MinanceQtyNotAffectCost";

            /// <summary>
            ///بعد طباعة الفواتير رسالة تأكيد
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string ConfirmedMessages_AfterInsert = "ConfirmedMessages_AfterInsert";
            /// <summary>
            ///بعد طباعة الفواتير رسالة تأكيد
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string ConfirmedMessages_AfterUpdate = "ConfirmedMessages_AfterUpdate";
            /// <summary>
            ///بعد طباعة الفواتير رسالة تأكيد
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string ConfirmedMessages_AfterDelete = "ConfirmedMessages_AfterDelete";

            /// <summary>
            ///عدم ترك الاسم اللاتيني فارغ
            /// بقيمته المنطقية مع اسمه  Option   هذا الخيار يتم تخزينه
            /// آلية قيمته الافتراضية : صحيح
            /// </summary>
            public const string MustEnterLatinNameInCust = "MustEnterLatinNameInCust";
            /// <summary>
            /// ربط سعر المادة بآخر فاتورة مشتريات بسعر الشراء
            /// في البطاقة  لتعديل سعر الإفرادي للمادة مع إمكانية الاستثناء 
            /// </summary>
            public const string MatCardAutoCalcUnitPrice = "MatCardAutoCalcUnitPrice";


            /// <summary>
            ///إعطاء تحذير عند النزول تحت الصفر
            /// </summary>
            public const string BillWarning_QtyUnderZero = "BillWarning_QtyUnderZero";

            /// <summary>
            ///الفاتورة عند النزول تحت الصفر في تفاصيل المواد التي تعمل في الفاتورة-إعطاء تحذير
            /// </summary>
            public const string BillWarning_DetQtyUnderZero = "BillWarning_DetQtyUnderZero";

            /// <summary>
            ///إعطاء تحذير عند النزول تحت الحد الطلبي
            /// </summary>
            public const string BillWarning_QtySkipOrderLimit = "BillWarning_QtySkipOrderLimit";
            /// <summary>
            ///إعطاء تحذير عند تجاوز الحد الأعلى
            /// </summary>
            public const string BillWarning_QtySkipHigh = "BillWarning_QtySkipHigh";
            /// <summary>
            /// إعطاء تحذير عند تجاوز الحد الأدنى
            /// </summary>
            public const string BillWarning_QtySkipLow = "BillWarning_QtySkipLow";
            /// <summary>
            ///إعطاء تحذير عند محاولة إرجاع مادة لم تُباع خلال مدة معينة
            /// </summary>
            public const string BillWarning_TryingToReturnAnUnsoldProduct = "BillWarning_TryingToReturnAnUnsoldProduct";

            /// <summary>
            ///الفاتورة عند وجود بند في-إعطاء تحذير عند كون سعر المبيع الإفرادي أقل من سعر آخر شراء
            /// </summary>
            public const string BillWarning_PriceLessThanTheLastPurchase = "BillWarning_PriceLessThanTheLastPurchase";
            /// <summary>
            ///الفاتورة في سعر-إعطاء تحذير عند كون سعر المبيع الإفرادي أكبر من ضعفي سعر آخر شراء
            /// </summary>
            public const string BillWarning_PriceBigerThanThe5DoubleLastPurchase = "BillWarning_PriceBigerThanThe5DoubleLastPurchase";

            /// <summary>
            ///إعطاء تحذير عند تكرار بند في الفاتورة
            /// </summary>
            public const string BillWarning_ThereisRepeatedItem = "BillWarning_ThereisRepeatedItem";
            /// <summary>
            ///الفاتورة تجاوز رصيد الزبون الحد المسموح
            /// </summary>
            public const string BillWarning_TheCustomerAccountBalanceExceedsTheLimit = "BillWarning_TheCustomerAccountBalanceExceedsTheLimit";
            /// <summary>
            ///السند عند تجاوز رصيد الزبون الحد المسموح
            /// </summary>
            public const string BondWarning_TheCustomerAccountBalanceExceedsTheLimit = "BondWarning_TheCustomerAccountBalanceExceedsTheLimit";

            #endregion

            #region Show Other Windows
            /// <summary>
            ///بطاقة الموظف إظهار 
            /// </summary>
            public const string ShowEmployeeCard = "ShowEmployeeCard";
            /// <summary>
            /// عند الفتح شجرة الحسابات 
            /// </summary>
            public const string ShowChartOfAccOnStartup = "ShowChartOfAccOnStartup";

            /// <summary>
            ///إظهار سعر بطاقة المادة في نافذة المعلومات
            /// </summary>
            public const string ShowPriceOfMatCardInInfoWindow = "ShowPriceOfMatCardInInfoWindow";
            /// <summary>
            ///إظهار خصائص بطاقة المادة في نافذة المعلومات
            /// </summary>
            public const string ShowPropOfMatCardInInfoWindow = "ShowPropOfMatCardInInfoWindow";
            /// <summary>
            ///إظهار تقارير قالب على الشاشة الرئيسية
            /// </summary>
            public const string ShowReportTemplateOnDashpord = "ShowReportTemplateOnDashpord";
            /// <summary>
            ///عرض بطاقة الحساب إظهار 
            /// </summary>
            public const string ShowAccountCard = "ShowAccountCard";

            #endregion

            #region restric by record option
            /// <summary>
            /// Emp. login
            /// </summary>
            public const string DisplayCardNum = "DisplayCardNum";
            /// <summary>
            /// Emp. login AND don't display to manger
            /// </summary>
            public const string DisplayEmpWithOutWork = "DisplayEmpWithOutWork";

            #endregion

            #region Attendance
            /// <summary>
            ///في تقويم الحضور عدم استخدام الدمج بين الألوان
            /// </summary>
            public const string NotUseMergeColorInAttendanceCalander = "NotUseMergeColorInAttendanceCalander";
            #endregion

            #endregion

            #region Sys Functionality

            #region Useres
            /// <summary>
            /// The names from here on are stored the same way. The string value is the key, so each
            /// value must be unique across the class.
            /// </summary>
            public const string Maintining_Indexes = "Maintining_Indexes";
            public const string ActiveLogFile = "ActiveLogFile";
            public const string SaveCopyBeforDeleteAndUpdateInLogFile = "SaveCopyBeforDeleteAndUpdateInLogFile";
            /// <summary>
            /// arabic
            /// </summary>
            public const string Arabic = "Arabic";
            /// <summary>
            /// latin
            /// </summary>
            public const string English = "English";
            public const string SaveDataLive = "SaveDataLive";
            #endregion

            #region AttLogs
            public const string ShowLastAttLogAtHomeForm = "ShowLastAttLogAtHomeForm";
            #endregion

            #region CalcOfMonth
            public const string ReGenerateEmployeesOfMonthDirectly = "ReGenerateEmployeesOfMonthDirectly";

            #endregion


            public const string ProcessActualDirection = "ProcessActualDirection";

            /// <summary>
            /// استخدام الشاشة الرئيسية الأساسية
            /// </summary>
            public const string HomeFormType = "HomeFormType";

            /// <summary>
            ///تاريخ العمل الجديد يصبح آخر تاريخ الشهر القادم عند الضغط على الزر
            /// </summary>
            public const string EndDateIsNextLastDay = "EndDateIsNextLastDay";

            #endregion

            #region Visual
            /// <summary>
            ///الزيارة نظام -
            /// (ام اس او) -
            /// (قائمة اسعار)-نظام -
            /// </summary>
            public const string TaxSystem = "TaxSystem";

            /// <summary>
            /// افتح النماذج بحجم النافذة  المكبر
            /// </summary>
            public const string OpenWindowsInMaximized = "OpenWindowsInMaximized";
            /// <summary>
            ///عند فتح نافذة تحميل البيانات
            /// </summary>
            public const string LoadDataWhenOpenWindow = "LoadDataWhenOpenWindow";

            /// <summary>
            ///الكمية تنسيق 
            /// </summary>
            public const string FormatQty = "FormatQty";
            /// <summary>
            ///السعر تنسيق 
            /// </summary>
            public const string FormatPrice = "FormatPrice";
            /// <summary>
            ///العملة تنسيق 
            /// </summary>
            public const string FormatCurrency = "FormatCurrency";

            /// <summary>
            /// Option keys with no summary. The string value is what is saved and looked up.
            /// </summary>
            public const string NumberGroupSeparator = "NumberGroupSeparator";

            /// <summary>
            /// إظهار نافذة المعلومات
            /// </summary>
            public const string ShowInfoWindow = "ShowInfoWindow";
            /// <summary>
            ///نافذة الصورة إظهار 
            /// </summary>
            public const string ShowPictureWindow = "ShowPictureWindow";
            #endregion

            #region Calcualte
            /// <summary>
            ///حساب الخصم بعد الخصم على البنود والقيم الإضافية
            /// </summary>
            public const string CalcDiscAfterItemsDiscAndExtraVal = "CalcDiscAfterItemsDiscAndExtraVal";

            /// <summary>
            ///حساب الخصم بعد الخصم والقيمة الإضافية ل البند ضريبة القيمة المضافة
            /// </summary>
            public const string CalcVATAfterItemDiscAndExtraVal = "CalcVATAfterDiscAndExtraVal";
            /// <summary>
            ///القيمة المضافة الخصم والقيمة الإضافية بعد حساب 
            /// </summary>
            public const string CalcVATAfterBillDiscAndExtraVal = "CalcVATAfterBillDiscAndExtraVal";

            /// <summary>
            ///الدوال والتقارير في نظام دوام الموظفين الوقت استخدام 
            /// </summary>
            public const string UsingTimeInFunctionsAndReports = "UsingTimeInFunctionsAndReports";

            #endregion

            #region Bill
            /// <summary>	
            ///العناصر في الفواتير- تغيير كمية المادة عند تغيير كمية الشيرا
            /// ([عمود المادة (خانة الإدخال في كبسولة العمل-عمود الإدخال في سلة المشتريات)
            ///وإخفاءالعمود في الفواتير مع بقاءعمود الشيرا ظاهراً  التغيير ):  
            ///قيمة إجمالية -فاتورة بالأصناف والكمية )-
            /// </summary>
            public const string ChangeItemQtyWhenChangeColorQty = "ChangeItemQtyWhenChangeColorQty";


            /// <summary>
            ///عند ادخال أصناف الفاتورة أظهار نافذة تفاصيل 
            /// </summary>
            public const string ShowDetWinWhenEnterInvoiceItem = "ShowDetWinWhenEnterInvoiceItem";

            /// <summary>
            ///طباعة قبل الحفظ هو افتراضي 
            /// </summary>
            public const string PrintingBeforSave = "PrintingBeforSave";

            #endregion


            /// <summary>
            /// The name/value pair is stored per user like every other option.
            /// </summary>
            public const string AttLog_GetOnlyDefinedEmp = "AttLog_GetOnlyDefinedEmp";

            public const string CanDeleteUsedEmployee = "CanDeleteUsedEmployee";

        }
        #endregion
        /// <summary>
        /// Instance fields holding one option's value and name. The static methods in this class
        /// never read them.
        /// </summary>
        public string m_value = "";
        public string m_name = "";

        /// <summary>
        /// Builds an empty table with the same columns as the options table. It suits caching or a
        /// bulk load without querying the database.
        /// </summary>
        public static DataTable GetTableSchema()
        {
            DataTable tabel = new DataTable(Tables.options);
            // One variable is reused for all five columns. Each Add takes the current instance
            // before the next assignment.
            DataColumn GUID;

            GUID = new DataColumn("GUID", Type.GetType("System.Guid"));
            tabel.Columns.Add(GUID);

            GUID = new DataColumn("UserGUID", Type.GetType("System.Guid"));
            tabel.Columns.Add(GUID);
            
            GUID = new DataColumn("Name", Type.GetType("System.String"));
            tabel.Columns.Add(GUID);

            GUID = new DataColumn("VALUE", Type.GetType("System.String"));
            tabel.Columns.Add(GUID);

            GUID = new DataColumn("COMPUTER", Type.GetType("System.String"));
            tabel.Columns.Add(GUID);

            return tabel;
        }

        #region public static functions
        /// <summary>
        /// CreateSubKey opens the key or creates it, so the first call on a new profile makes the
        /// whole path.
        /// </summary>
        public static void SetLanguage(string str)
        {
            Registry.CurrentUser
                .CreateSubKey(m_Software)
                .CreateSubKey(m_HRMS)
                .CreateSubKey(m_Language)
                .SetValue(m_Language, str);
        }
        /// <summary>
        /// The calendar is stored under the DateFormate subkey, next to the format string, not
        /// under a Calander subkey. GetCalander reads it from there.
        /// </summary>
        public static void SetCalander(string str)
        {
            Registry.CurrentUser
                .CreateSubKey(m_Software)
                .CreateSubKey(m_HRMS)
                .CreateSubKey(m_DateFormate)
                .SetValue(m_Calander, str);
        }

        public static void SetDateFormate(string str)
        {
            Registry.CurrentUser
                .CreateSubKey(m_Software)
                .CreateSubKey(m_HRMS)
                .CreateSubKey(m_DateFormate)
                .SetValue(m_DateFormate, str);
        }
        /// <summary>
        /// Stored as a DWORD. GetShowLang converts it back with Convert.ToInt32.
        /// </summary>
        public static void SetShowLang(int Show)
        {
            Registry.CurrentUser
                .CreateSubKey(m_Software)
                .CreateSubKey(m_HRMS)
                .CreateSubKey(m_Language)
                .SetValue(m_ShowLang, Show);
        }

        /// <summary>
        /// Returns 0 when the value is missing, since Convert.ToInt32(null) is 0, and also on any
        /// registry error.
        /// </summary>
        public static int GetShowLang()
        {
            try
            {
                return Convert.ToInt32(Registry.CurrentUser
                    .CreateSubKey(m_Software)
                    .CreateSubKey(m_HRMS)
                    .CreateSubKey(m_Language)
                    .GetValue(m_ShowLang));
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Returns the raw stored language code, or "ar" when nothing is stored or the registry
        /// cannot be read.
        /// </summary>
        public static string GetLanguage2()
        {
            try
            {
                RegistryKey programRegKey = Registry.CurrentUser
                    .CreateSubKey(m_Software)
                    .CreateSubKey(m_HRMS)
                    .CreateSubKey(m_Language);

                if (programRegKey.GetValue(m_Language) != null)
                {
                    return programRegKey.GetValue(m_Language).ToString();
                }
                else
                {
                    return "ar";
                }
            }
            catch
            {
                return "ar";
            }
        }
        /// <summary>
        /// True only when the stored value equals str exactly, with a case-sensitive comparison. A
        /// missing value throws on ToString and ends up as false.
        /// </summary>
        public static bool GetLanguage(string str)
        {
            bool lang = false;

            try
            {
                // registry instance
                if (Registry.CurrentUser
                    .CreateSubKey(m_Software)
                    .CreateSubKey(m_HRMS)
                    .CreateSubKey(m_Language)
                    .GetValue(m_Language).ToString() == str)
                {
                    lang = true;
                }
                else
                {
                    lang = false;
                }
                return lang;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Resolves the stored code to a culture name. For example, "en" becomes "en-US". "ar"
        /// becomes the system culture if that culture is Arabic, otherwise "ar-EG". Any other
        /// stored value is returned unchanged.
        /// </summary>
        public static string GetLanguage()
        {
            string lang = "ar-EG";

            try
            {
                RegistryKey keyReg = Registry.CurrentUser
                    .CreateSubKey(m_Software)
                    .CreateSubKey(m_HRMS)
                    .CreateSubKey(m_Language);

                if (keyReg.GetValue(m_Language) != null)
                {
                    lang = keyReg.GetValue(m_Language).ToString();
                }
            }
            catch
            {
                // A registry failure yields "ar-SY". It is not "ar", so the mapping below leaves
                // it as it is.
                lang = "ar-SY";
            }

            string sysCultureInfo = System.Globalization.CultureInfo.CurrentCulture.Name;
            // Only the short code "ar" follows the system culture. For example, with system
            // culture "ar-SA" the result is "ar-SA".
            if (sysCultureInfo.StartsWith("ar") && lang == "ar") lang = sysCultureInfo;


            if (lang == "ar") lang = "ar-EG";
            else if (lang == "en") lang = "en-US";

            return lang;
        }
        /// <summary>
        /// Falls back to "dd/MM/yyyy" when the value is missing or the registry cannot be read.
        /// </summary>
        public static string GetDateFormate()
        {
            string sDateFormate = "dd/MM/yyyy";
            try
            {
                RegistryKey programRegKey = Registry.CurrentUser
                    .CreateSubKey(m_Software)
                    .CreateSubKey(m_HRMS)
                    .CreateSubKey(m_DateFormate);
                if (programRegKey.GetValue(m_DateFormate) != null)
                {
                    sDateFormate = programRegKey.GetValue(m_DateFormate).ToString();
                }
            }
            catch
            {
                sDateFormate = "dd/MM/yyyy";
            }
            return sDateFormate;
        }
        /// <summary>
        /// "System" means use the current culture's calendar. ReadCalanderOptions maps the other
        /// stored names.
        /// </summary>
        public static string GetCalander()
        {
            string sCalanderFormate = "System";
            try
            {
                RegistryKey programRegKey = Registry.CurrentUser
                    .CreateSubKey(m_Software)
                    .CreateSubKey(m_HRMS)
                    .CreateSubKey(m_DateFormate);
                if (programRegKey.GetValue(m_Calander) != null)
                {
                    sCalanderFormate = programRegKey.GetValue(m_Calander).ToString();
                }
            }
            catch
            {
                sCalanderFormate = "System";
            }
            return sCalanderFormate;
        }
        /// <summary>
        /// Refreshes s_Calander, s_GregorianCalendarTypes and s_DateFormat from the registry. An
        /// unknown calendar name keeps the previous calendar but still reloads the date format.
        /// </summary>
        public static void ReadCalanderOptions()
        {
            switch (GetCalander())
            {
                case "System":
                    s_Calander = System.Globalization.CultureInfo.CurrentCulture.Calendar;
                    // Only a GregorianCalendar has a CalendarType. For other system calendars, the
                    // previous value of s_GregorianCalendarTypes is kept.
                    if (s_Calander.GetType() == typeof(System.Globalization.GregorianCalendar))
                        s_GregorianCalendarTypes = (s_Calander as System.Globalization.GregorianCalendar).CalendarType;
                    break;

                case "GregorianCalendar_Localized":
                    s_Calander = new System.Globalization.GregorianCalendar(System.Globalization.GregorianCalendarTypes.Localized);
                    s_GregorianCalendarTypes = System.Globalization.GregorianCalendarTypes.Localized;
                    break;

                case "UmAlQuraCalendar":
                    // Non-Gregorian choices leave s_GregorianCalendarTypes as it was. Readers must
                    // check the type of s_Calander before relying on it.
                    s_Calander = new System.Globalization.UmAlQuraCalendar();
                    break;

                case "HijriCalendar":
                    s_Calander = new System.Globalization.HijriCalendar();
                    break;

                case "GregorianCalendar_USEnglish":
                    s_Calander = new System.Globalization.GregorianCalendar(System.Globalization.GregorianCalendarTypes.USEnglish);
                    s_GregorianCalendarTypes = System.Globalization.GregorianCalendarTypes.USEnglish;
                    break;

                case "GregorianCalendar_MiddleEastFrench":
                    s_Calander = new System.Globalization.GregorianCalendar(System.Globalization.GregorianCalendarTypes.MiddleEastFrench);
                    s_GregorianCalendarTypes = System.Globalization.GregorianCalendarTypes.MiddleEastFrench;
                    break;

                case "GregorianCalendar_Arabic":
                    s_Calander = new System.Globalization.GregorianCalendar(System.Globalization.GregorianCalendarTypes.Arabic);
                    s_GregorianCalendarTypes = System.Globalization.GregorianCalendarTypes.Arabic;
                    break;

                case "GregorianCalendar_TransliteratedFrench":
                    s_Calander = new System.Globalization.GregorianCalendar(System.Globalization.GregorianCalendarTypes.TransliteratedFrench);
                    s_GregorianCalendarTypes = System.Globalization.GregorianCalendarTypes.TransliteratedFrench;
                    break;

                default:
                    break;
            }
            s_DateFormat = GetDateFormate();

        }
        #endregion

        #region public fun

        #region update

        /// <summary>
        /// Upserts one option through the stored procedure on the shared connection. It assumes
        /// that connection is already open. It returns true on success and rethrows provider
        /// errors.
        /// </summary>
        static private bool SaveOption(string aName, string aValue)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {

                SqlCommand comm = new SqlCommand(StoredProcedure.prcOptions_UpdateInsert, (SqlConnection)GetConnection());
                comm.CommandType = CommandType.StoredProcedure;

                comm.Parameters.Add(Param.Name, SqlDbType.VarChar).Value = aName;
                comm.Parameters.Add(Param.Value, SqlDbType.VarChar).Value = aValue;

                SqlParameter pUserGUID = comm.Parameters.Add(Param.UserGUID, SqlDbType.UniqueIdentifier);
                // With no logged-in user, the SQL path stores the row under Guid.Empty.
                if (GetCurrentUserInfo() == null) pUserGUID.Value = Guid.Empty;
                else pUserGUID.Value = GetCurrentUserInfo().m_Guid;

                bool result = false;
                try
                {
                    comm.ExecuteNonQuery();
                    result = true;
                }
                catch (SqlException sqlex)
                {
                    throw sqlex;
                }
                finally
                {
                    comm.Dispose();
                }
                return result;
            }
            else
            {
                OracleCommand oracleComm = new OracleCommand(StoredProcedure.prcOptions_UpdateInsert, (OracleConnection)GetConnection());
                oracleComm.CommandType = CommandType.StoredProcedure;

                oracleComm.Parameters.Add("NameParam", OracleType.VarChar).Value = aName;
                oracleComm.Parameters.Add("ValueParam", OracleType.VarChar).Value = aValue;

                // The Oracle path passes the GUID as RAW bytes in Guid.ToByteArray order. It
                // requires a current user, because it does not check for null the way the SQL path
                // does.
                oracleComm.Parameters.Add("UserGUIDParam", OracleType.Raw).Value = GetCurrentUserInfo().m_Guid.ToByteArray();

                bool result = false;
                try
                {
                    oracleComm.ExecuteNonQuery();
                    result = true;
                }
                catch (OracleException oraex)
                {
                    throw oraex;
                }
                finally
                {
                    oracleComm.Dispose();
                }
                return result;
            }
        }

        /// <summary>
        /// Updates only the cached copy and never the database. It returns false only when there is
        /// no cache. An unknown name leaves the cache unchanged but still returns true.
        /// </summary>
        static public bool SetOption_InCash(string aName, string aValue)
        {
            if (CashingData.m_Options == null)
                return false;

            foreach (DataRow dr in CashingData.m_Options.Rows)
            {
                if ((string)dr["Name"] != aName)
                    continue;
                dr["Value"] = aValue;
                return true;
            }
            return true;
        }
        #endregion

        #region get
        /// <summary>
        /// Reads one option straight from the database, ignoring the user column. A missing row
        /// returns "". A NULL Value makes GetString throw.
        /// </summary>
        static private string GetOption(string aName)
        {
            string val = "";
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand _sqlComm = new SqlCommand("", (SqlConnection)GetConnection());
                ConnectionState state = ((SqlConnection)GetConnection()).State;
                _sqlComm.CommandType = CommandType.Text;
                _sqlComm.CommandText = "select TOP 1 [Value] from options where name = @optName";
                _sqlComm.Parameters.Add("@optName", SqlDbType.VarChar).Value = aName ?? "";

                try
                {
                    SqlDataReader _sqlReader = _sqlComm.ExecuteReader();
                    if (_sqlReader.Read())
                    {
                        val = _sqlReader.GetString(0);
                    }
                    _sqlReader.Close();
                }
                catch (SqlException sqlex)
                {
                    throw sqlex;
                }
                finally
                {
                    _sqlComm.Dispose();
                }
            }
            else
            {
                OracleCommand _oracleComm = new OracleCommand("", (OracleConnection)GetConnection());
                ConnectionState state = ((OracleConnection)GetConnection()).State;

                _oracleComm.CommandText = "select Value from options where name = :optName and rownum = 1";
                _oracleComm.Parameters.Add("optName", OracleType.VarChar).Value = aName ?? "";

                try
                {
                    OracleDataReader _oracleReader = _oracleComm.ExecuteReader();
                    if (_oracleReader.Read())
                    {
                        val = _oracleReader.GetString(0);
                    }
                    _oracleReader.Close();
                }
                catch (SqlException sqlex)
                {
                    throw sqlex;
                }
                finally
                {
                    _oracleComm.Dispose();
                }
            }

            return val;
        }

        /// <summary>
        /// Reads from the cache only. Returns "" if there is no cache or no row. The name goes into
        /// the filter expression unescaped, so a name containing a quote breaks the filter syntax.
        /// </summary>
        static private string GetOption_FromCash(string aName)
        {
            string val = "";
            if (CashingData.m_Options == null)
                return val;
            DataRow[] drl = CashingData.m_Options.Select("name = '" + aName + "'");
            if (drl == null || drl.Length == 0)
                return val;
            val = (string)drl[0]["Value"];
            return val;
        }


        /// <summary>
        /// Same as GetOption, except that a missing row yields defVal. An existing row with an
        /// empty value still returns "".
        /// </summary>
        static private string GetOption(string aName, string defVal)
        {
            string val = "";
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand _sqlComm = new SqlCommand("", (SqlConnection)GetConnection());
                ConnectionState state = ((SqlConnection)GetConnection()).State;
                _sqlComm.CommandType = CommandType.Text;
                _sqlComm.CommandText = "select TOP 1 [Value] from options where name = @optName";
                _sqlComm.Parameters.Add("@optName", SqlDbType.VarChar).Value = aName ?? "";

                try
                {
                    SqlDataReader _sqlReader = _sqlComm.ExecuteReader();
                    if (_sqlReader.Read())
                    {
                        val = _sqlReader.GetString(0);
                    }
                    else
                    {
                        val = defVal;
                    }
                    _sqlReader.Close();
                }
                catch (SqlException sqlex)
                {
                    throw sqlex;
                }
                finally
                {
                    _sqlComm.Dispose();
                }
            }
            else
            {
                OracleCommand _oracleComm = new OracleCommand("", (OracleConnection)GetConnection());
                ConnectionState state = ((OracleConnection)GetConnection()).State;

                _oracleComm.CommandText = "select Value from options where name = :optName and rownum = 1";
                _oracleComm.Parameters.Add("optName", OracleType.VarChar).Value = aName ?? "";

                try
                {
                    OracleDataReader _oracleReader = _oracleComm.ExecuteReader();
                    if (_oracleReader.Read())
                    {
                        val = _oracleReader.GetString(0);
                    }
                    else
                    {
                        val = defVal;
                    }
                    _oracleReader.Close();
                }
                catch (SqlException sqlex)
                {
                    throw sqlex;
                }
                finally
                {
                    _oracleComm.Dispose();
                }
            }

            return val;
        }

        /// <summary>
        /// Cache lookup that returns defVal if there is no cache or no matching row.
        /// </summary>
        static private string GetOption_FromCash(string aName, string defVal)
        {
            if (CashingData.m_Options == null)
                return defVal;
            DataRow[] drl = CashingData.m_Options.Select("name = '" + aName + "'");
            if (drl == null || drl.Length == 0)
                return defVal;
            return (string)drl[0]["Value"];
        }

        #endregion


        #region SaveInt
        /// <summary>
        /// Values are saved as text, and each typed getter parses them back. The Save and Get pair
        /// for a name must agree on the type.
        /// </summary>
        static public bool SaveInt(int avalue, string OptionName)
        {
            string str = avalue.ToString();
            return SaveOption(OptionName, str);
        }
        #endregion

        #region SaveGuid
        static public bool SaveGUID(Guid avalue, string OptionName)
        {
            string str = avalue.ToString();
            return SaveOption(OptionName, str);
        }
        #endregion

        #region SaveString
        static public bool SaveString(string avalue, string OptionName)
        {
            return SaveOption(OptionName, avalue);
        }
        #endregion

        #region SaveDouble
        /// <summary>
        /// double.ToString uses the current culture. A decimal-comma culture writes "1,5", and
        /// Getdouble parses with the reader's culture.
        /// </summary>
        static public bool Savedouble(double avalue, string OptionName)
        {
            string str = avalue.ToString();
            return SaveOption(OptionName, str);
        }
        #endregion

        #region SaveBool
        /// <summary>
        /// Stored as "True" or "False", which Convert.ToBoolean accepts case-insensitively.
        /// </summary>
        static public bool SaveBool(bool avalue, string OptionName)
        {
            string str = avalue.ToString();
            return SaveOption(OptionName, str);
        }
        #endregion

        #region SaveDate
        /// <summary>
        /// Stored as day-month-year text, for example 5 March 2024 becomes "05-03-2024". Ar-SY
        /// digits and calendar apply, and GetDate parses with the same culture.
        /// </summary>
        static public bool SaveDate(DateTime avalue, string OptionName)
        {
            IFormatProvider culture = new System.Globalization.CultureInfo("ar-SY", true);
            string str = avalue.ToString("dd-MM-yyyy", culture);
            return SaveOption(OptionName, str);
        }
        #endregion

        #region GetInt
        static public int GetInt(string OptionName)
        {
            string s = GetOption(OptionName);
            try
            {
                return Convert.ToInt32(s);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// A stored value that cannot be parsed returns 0, not DefVal. DefVal is used only when the
        /// row is absent.
        /// </summary>
        static public int GetInt(string OptionName, int DefVal)
        {
            string s = GetOption(OptionName, DefVal.ToString());
            try
            {
                return Convert.ToInt32(s);
            }
            catch
            {
                return 0;
            }
        }

        static public int GetInt_FromCash(string OptionName, int DefVal)
        {
            string s = GetOption_FromCash(OptionName, DefVal.ToString());
            try
            {
                return Convert.ToInt32(s);
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region GetGuid

        /// <summary>
        /// TryParse does not throw. An unparsable value leaves Guid.Empty, so the catch is never
        /// the path that sets it.
        /// </summary>
        static public Guid GetGUID(string OptionName, Guid DefVal)
        {
            string s = GetOption(OptionName, DefVal.ToString());
            Guid result = Guid.Empty;
            try
            {
                Guid.TryParse(s, out result);
            }
            catch
            {
                result = Guid.Empty;
            }
            return result;
        }
        #endregion


        #region GetString
        static public string GetString(string OptionName)
        {
            return GetOption(OptionName);
        }

        static public string GetString_FromCash(string OptionName)
        {
            return GetOption_FromCash(OptionName);
        }
        #endregion


        #region GetDouble
        static public double Getdouble(string OptionName)
        {
            string s = GetOption(OptionName);
            try
            {
                return Convert.ToDouble(s);
            }
            catch
            {
                return 0.0;
            }
        }
        #endregion


        #region GetDate
        /// <summary>
        /// A missing, empty or unparsable value returns 1 January 1980.
        /// </summary>
        static public DateTime GetDate(string OptionName)
        {
            string s = GetOption(OptionName);
            DateTime result;
            try
            {
                IFormatProvider culture = new System.Globalization.CultureInfo("ar-SY", true);
                result = DateTime.Parse(s, culture, System.Globalization.DateTimeStyles.AssumeLocal);
            }
            catch
            {
                result = new DateTime(1980, 1, 1);
            }
            return result;
        }

        static public DateTime GetDate_FromCash(string OptionName)
        {
            string s = GetOption_FromCash(OptionName);
            DateTime result;
            try
            {
                IFormatProvider culture = new System.Globalization.CultureInfo("ar-SY", true);
                result = DateTime.Parse(s, culture, System.Globalization.DateTimeStyles.AssumeLocal);
            }
            catch
            {
                result = new DateTime(1980, 1, 1);
            }
            return result;
        }
        #endregion


        #region GetBool
        /// <summary>
        /// A missing or empty value returns DefaultValue and writes it to the database, so later
        /// reads find a row. Text that cannot be parsed returns false, not DefaultValue.
        /// </summary>
        static public bool GetBool(string OptionName, bool DefaultValue)
        {
            string s = GetOption(OptionName);
            bool result;
            try
            {
                if (s != "")
                    result = Convert.ToBoolean(s);
                else
                {
                    result = DefaultValue;
                    SaveOption(OptionName, DefaultValue.ToString());
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// An empty cached value writes the default to the database but not to the cache. A cache
        /// that is not refreshed keeps saving on each call.
        /// </summary>
        static public bool GetBool_FromCash(string OptionName, bool DefaultValue)
        {
            string s = GetOption_FromCash(OptionName);
            bool result;
            try
            {
                if (s != "")
                    result = Convert.ToBoolean(s);
                else
                {
                    result = DefaultValue;
                    SaveOption(OptionName, DefaultValue.ToString());
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }


        /// <summary>
        /// A missing or empty option reads as false, because Convert.ToBoolean("") throws and is
        /// caught.
        /// </summary>
        static public bool GetBool(string OptionName)
        {
            string s = GetOption(OptionName);
            try
            {
                return Convert.ToBoolean(s);
            }
            catch (Exception)
            {
                return false;
            }
        }

        static public bool GetBool_FromCash(string OptionName)
        {
            string s = GetOption_FromCash(OptionName);
            try
            {
                return Convert.ToBoolean(s);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
        #endregion

    }
}
