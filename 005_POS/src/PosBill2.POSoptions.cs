/*
 * Nested plain-data types of the bill form: per-user point-of-sale settings, a context menu item
 * that remembers what it acts on, and a record of a bill's totals and closing details. None has
 * behaviour; each is public fields that callers fill and read. Every flag in the settings starts
 * false and every id starts empty, so a settings object nobody fills permits none of the listed
 * actions.
 */
using System;
using System.Windows.Forms;
using System.Data;
using DataAccess;
using Business;
using WindowsInterface;


using AccDataAccess;
namespace POS
{
    public partial class PosBill2 : ControlLibrary.BaseForm
    {
        /// <summary>
        /// Every bool here starts false and every Guid starts as Guid.Empty, so each permission has
        /// to be switched on explicitly. m_PhoneNumberLength is the one number, defaulting to 11.
        /// </summary>
        public class POSoptions
        {
            public string m_PrinterName = "";
            public bool m_OpenCashDrawerOnPay = false;
            public bool m_CanReturnInvoice = false;
            public bool m_CanAddCustomer = false;
            public bool m_CanShowCashBalance = false;
            public bool m_CanShowPricingBtn = false;
            public bool m_ShowTouchMaterialControl = false;
            public bool AssemblageMaterialWhenEnterAdd = false;
            public bool AssemblageMaterialWhenEndBill = false;

            public bool m_OpenCashDrawerWhenCloseBill = false;
            public bool m_CanPrintBeforCloseBill = false;
            public bool m_CanOpenCashDrawerBeforCloseBill = false;
            public bool m_CanWritePayment = false;
            public bool m_CanMoveCashToOtherCasher = false;
            public bool m_CanMoveCashToMainCash = false;
            public bool m_CanMoveProblemToProblemAcc = false;
            
            public bool m_CanChangeItemPrice = false;
            public bool m_CanChangeItemDisc = false;            
            public bool m_CanChangeBillDisc = false;
            public bool m_CanSelectPrinter = false;
            public bool m_CanChangePassword = false;
            public bool m_CanBrowseLastBill = false;
            public bool m_CanCreateCreditBill = false;
            public bool m_CanChangeBillExtra = false;
            public bool m_CanOpenMultiBills = false;
            public bool m_CanDeleteItem = false;
            public bool m_CanCancelBillBeforSave = false;
            public bool m_CanShowInfoWindow = false;

            

            /// <summary>
            /// These account, store, cost centre and entry-type ids stay Guid.Empty until filled.
            /// </summary>
            public Guid m_EntryType = Guid.Empty;
            public Guid m_CashAcc = Guid.Empty;
            public Guid m_MainCashAcc = Guid.Empty;
            public Guid m_ProblemCashAcc = Guid.Empty;
            public Guid m_StoreGUID = Guid.Empty;
            public Guid m_CostCenterGUID = Guid.Empty;

           public bool m_AllowChangeCustParentAcc = false;
            public Guid m_CustomerParentAccount = Guid.Empty;

            public bool m_MustCustLatinName = false;
            public bool m_AllowSaveWithoutPrint = false;
            public bool m_CanChangeCostCenter = false;
            public bool m_ShowAddCust = false;
            public bool m_AddCustFromEasyCard = false;
            public bool m_AlowBrowseCustCard = false;
            public bool m_UsePhone1AsCustomerName = false;
            public bool AllowReplace = false;
            public bool AllowPayToCustWhenReplace = false;
            public bool AutoFillCashValue = false;

            /// <summary>
            /// Style ids for cash sales, debit sales and return bills, each Guid.Empty until set.
            /// </summary>
            public Guid m_StyleSalesCash = Guid.Empty;
            public Guid m_StyleSalesDebitBill = Guid.Empty;
            public Guid m_StyleReturnBill = Guid.Empty;
            public bool PrintOtherSelectedStyle = false;

            public bool CanUseMaterialCodeAsBarcode = false;
            public bool m_ShowProductPicture = false;
            public bool m_OpenAddCustomerBeforPay = false;
            public bool m_VerifyPhoneNumbeer = false;
            /// <summary>
            /// Defaults to 11 unless overwritten.
            /// </summary>
            public int m_PhoneNumberLength = 11;

            //النوع الافتراضي للسعر في المبيعات و في المرتجع
            public BillTypeCard.PriceType m_DefPriceForSales;
            /// <summary>
            /// Neither price-type field has an initializer, so both hold the enum's zero value
            /// until they are set.
            /// </summary>
            public BillTypeCard.PriceType m_DefPriceForReturn;

            //في عايزين نغير سعر الوحدة في المرتجعات
            public bool m_MustSelectSalesInvoiceBeforReturn = false;
            //لازم تختار اسم الصنف زي الموجود في الفاتورة الاصلية
            public bool m_MustCheckReturnItemInSalesInvoice = false;

        }

        /// <summary>
        /// Carries a price type, a row index and a material id alongside a menu item, so code that
        /// receives the item as the event sender can read them from it.
        /// </summary>
        public class CustomToolStripMenuItem : ToolStripMenuItem
        {
            public BillTypeCard.PriceType m_MenuType = BillTypeCard.PriceType.None;
            /// <summary>
            /// Starts at -1, a value no zero-based index takes, until a row is assigned.
            /// </summary>
            public int m_RowIndex = -1;
            public Guid m_CurMatGUID = Guid.Empty;
        }

        /// <summary>
        /// Collects a bill's totals and closing data. Its first-pay, extra, discount, pay-type,
        /// customer id, customer name and notes fields mirror those of PaymentStruct, with an m_
        /// prefix.
        /// </summary>
        public class Bill_Ext_Struct
        {
            /// <summary>
            /// All amounts start at 0.
            /// </summary>
            public double m_TotalItems = 0;
            public double m_TotalNormalItems = 0;
            public double m_TotalReplaceItems = 0;
            public double VATSum = 0;
            public double ItemDiscSum = 0;
            public double ItemExtraSum = 0;
            public double m_BillEndTotal = 0;
            public double m_FirstPay = 0;
            public double m_ExtraVal = 0;
            public double m_DiscaVal = 0;
            public int m_PayType = 0;
            /// <summary>
            /// Has no initializer, so it is null until a table is assigned, and readers must check
            /// for that first.
            /// </summary>
            public DataTable m_Cashes;
            public Guid m_FirstPayAccount = Guid.Empty;
            /// <summary>
            /// Five free text fields, each empty by default.
            /// </summary>
            public string m_TextFld1 = "";
            public string m_TextFld2 = "";
            public string m_TextFld3 = "";
            public string m_TextFld4 = "";
            public string m_TextFld5 = "";
            public Guid m_CustGUID = Guid.Empty;
            public Guid m_CustAccGUID = Guid.Empty;
            public string m_CustomerName = "";
            public string m_Notes = "";
            public Guid m_CostCenterGUID = Guid.Empty;
        }
    }
}
