/*
 * Runs a Windows Forms point-of-sale bill screen. Every constructor builds the designer controls
 * and loads the bill-type row into m_BillTypeRow, then calls ExtraInitializeComponent. That method
 * reads POS options for the current user and for this machine, hides or disables buttons by those
 * options, and turns bit flags in the bill type's StyleOptions and Options columns into VAT,
 * discount and e-invoice settings. It finishes by restoring the saved layout through
 * SetDimensions. SaveDimensions writes the layout back, keyed by "POS", the bill type GUID and, in
 * each row, the current user. m_BillTypeRow must be set before ExtraInitializeComponent, since
 * nearly every step indexes it.
 */
using System;
using WindowsInterface;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using DataAccess;
using ControlLibrary;
using System.Text;
using System.Linq;
using System.Management;
using System.IO.Ports;
using AccDataAccess;

namespace POS
{
    public partial class PosBill2 :
        ControlLibrary.BaseForm
    {
        #region Variables

        private NoSelectButton ItemDetBtn;

        public Guid m_LastInsertedBill = Guid.Empty;

        /// <summary>
        /// Switched on when bit 32768 of the bill type's Options is set; this or
        /// m_thisForEinvReceipt makes the UUID label visible.
        /// </summary>
        private bool m_thisForEinvDoc = false;
        /// <summary>
        /// Switched on when bit 65536 of the bill type's Options is set.
        /// </summary>
        private bool m_thisForEinvReceipt = false;

        private DataRow m_BaseSalesBillRow = null;

        /// <summary>
        /// True when m_TypeName is "ReturnBillType", which also shows the SetSaleBillNumber button.
        /// </summary>
        private bool m_thisReturnBill = false;

        /// <summary>
        /// True only when the bill type GUID equals the SalesBillType or ReturnBillType GUID in the
        /// branch e-invoice settings; a text that fails to parse leaves Guid.Empty, which matches
        /// no loaded type.
        /// </summary>
        private bool canInsertEReciept = false;

        #region Print

        DataTable m_AllStylesList;
        #endregion

        private System.Data.SqlClient.SqlConnection cloudeConn = null;

        /// <summary>
        /// Starts from the cached option; ExtraInitializeComponent can only turn it on, when bit 32
        /// of the bill type's Options is set, and never turns it off.
        /// </summary>
        private bool m_CalcVATAfterItemDiscAndExtraVal = OptionsData.GetBool_FromCash("CalcVATAfterDiscAndExtraVal", false);
        /// <summary>
        /// Starts from the cached option and is turned on when bit 131072 (2 to the 17th) of the
        /// bill type's Options is set.
        /// </summary>
        private bool m_CalcVATAfterBillDiscAndExtraVal = OptionsData.GetBool_FromCash("CalcVATAfterBillDiscAndExtraVal", false);
        /// <summary>
        /// Starts from the cached option and is turned on when bit 64 of the bill type's Options is
        /// set.
        /// </summary>
        private bool m_CalcDiscAfterItemsDiscAndExtraVal = OptionsData.GetBool_FromCash("CalcDiscAfterItemsDiscAndExtraVal", false);

        /// <summary>
        /// Config read for the current user's GUID; this set decides which buttons are hidden or
        /// lose permission.
        /// </summary>
        public POSoptions m_POSoptions = new POSoptions();

        /// <summary>
        /// Config read by this computer's machine name rather than by user.
        /// </summary>
        public POSoptions m_POSoptions_ThisComputer = new POSoptions();

        /// <summary>
        /// Filled from the POS config by ReadFromPosConfig during initialization.
        /// </summary>
        private BarcodeConfig m_barcodeConfig = new BarcodeConfig();

        /// <summary>
        /// Set to false while ExtraInitializeComponent builds the grid and loads defaults, then
        /// back to true after LoadDefaultValue.
        /// </summary>
        private bool m_throwDataEnrolling = true;

        public Bill_Ext_Struct m_Bill_Ext_Struct = new Bill_Ext_Struct();
        private Guid m_CurBillGUID = Guid.Empty;
        /// <summary>
        /// Replaced during initialization by the security settings of this bill type; without
        /// m_ReadPrice the total and VAT labels are hidden.
        /// </summary>
        private AccDataAccess.Security.RecSecFunc m_BillSec = new AccDataAccess.Security.RecSecFunc();
        public TouchMaterialControl m_touchMaterialControl;


        /// <summary>
        /// Defaults to 1 and is replaced by the default currency's "Rate" for the moment the form
        /// initializes.
        /// </summary>
        public double m_CurrencyValue = 1;
        public Guid m_CurrncyGUID = Guid.Empty;

        public Guid m_StoreGUID = Guid.Empty;

        public Guid m_CashAccGUID = Guid.Empty;

        public static DataTable s_POSConfigTbl;

        /// <summary>
        /// A string holding a table name ("Bill" after initialization), not the System.Data type.
        /// </summary>
        private string DataTable = "";
        /// <summary>
        /// Becomes a filter of the form TypeGUID = '&lt;bill type guid&gt;', tying the Bill table
        /// to this bill type.
        /// </summary>
        private string Where = "";

        private DataSet dataSet;

        private bool m_Changed;

        // دليل نوع سعر البيع المحدد من قائمة الأسعار
        //-1 اذا لم يوجد اختيار او لا يمكن عرض قائمة تغيير الأسعار
        public int m_SelectedPriceType = -1;

        /// <summary>
        /// Compared with "ReturnBillType" to switch the form into return mode and remove the
        /// replace-item permission.
        /// </summary>
        public string m_TypeName = "SalesBillType";

        public Guid m_OrginalSalesBillNumber = Guid.Empty;

        public DataTable m_PaymentTermsTable = null;

        private Guid curObjectPictureGUID = Guid.Empty;

        /// <summary>
        /// Starts true but is overwritten by option ShowPrintDialogAfterInsertBill, which defaults
        /// to false.
        /// </summary>
        private bool m_PrintBoxAfterInsert = true;

        #region FormVariabes

        private const int itemRowCount = 10;
        private const int detailRowCount = 10;

        AccDataAccess.BillData.EntryInfo m_EntryInfo;
        /// <summary>
        /// صف بيانات نوع الفاتورة
        /// </summary>
        public DataRow m_BillTypeRow;

        /// <summary>
        /// جدول بيانات الفواتير المرتبطة بهذه الفاتورة
        /// </summary>
        private DataTable m_BillRelationTbl;

        /// <summary>
        /// قرينة تنبيهية لفهرس السطر الجديد المضاف لشبكة التفاصيل
        /// </summary>
        private int m_NewRow;

        private int CurrentNumber;

        #endregion

        /// <summary>
        /// قرينة ما اذا كانت الفاتورة الحالية تمثل فاتورة التشغيل الرئيسية
        /// </summary>
        private bool isMainForm = false;

        /// <summary>
        /// جدول بيانات الأصناف الخاص بالفاتورة الأصلية في حال كانت الفاتورة المحمولة ارتجاع
        /// </summary>
        public DataSet m_OrginalSalesBillDataSet;
        /// <summary>
        /// Set when bit 512 of the bill type's StyleOptions is set; these three flags are only ever
        /// switched on, never back off.
        /// </summary>
        private bool m_bDefPriceContainVAT;
        /// <summary>
        /// Set when bit 1024 of StyleOptions is set.
        /// </summary>
        private bool m_bVATFromBillType;
        /// <summary>
        /// Set when bit 2048 of StyleOptions is set.
        /// </summary>
        private bool m_bCantChangeVAT;
        /// <summary>
        /// Copied from the bill type's VATPercent column, which must hold a double for the cast to
        /// succeed.
        /// </summary>
        private double m_BillTypeVATPercent;

        #endregion
        // ===== Variables (2) ========

        public static Timer usbTimer;

        /// <summary>
        /// Set to true as the last steps of every constructor.
        /// </summary>
        private bool duration;
        private bool m_CanClose;
        #region Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private POS.NoSelectButton SelectCust;
        private POS.NoSelectButton CashBalance;
        private POS.NoSelectButton AddCustomer;
        private System.Windows.Forms.FlowLayoutPanel materialFlowLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel catagoryFlowLayoutPanel;
        private POS.NoSelectDataGridView m_ItemGrid;
        private POS.NoSelectButton cancelItemBtn;
        private POS.NoSelectButton SearchMatBtn;
        private System.Windows.Forms.Label TotalItemDiscValue;
        private System.Windows.Forms.Label Custlabel;
        private System.Windows.Forms.Label TotalItemExtraValue;
        private System.Windows.Forms.Label TotalItemDiscLabel;
        private System.Windows.Forms.Label TotalItemExtraLabel;
        private System.Windows.Forms.Label userLabel;
        private System.Windows.Forms.Label dateTimeLabel;
        private System.Windows.Forms.Panel TotalPanel;
        private System.Windows.Forms.Label sumLabel;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label TotalVATValue;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label totalLabel;
        private System.Windows.Forms.Label TotalVATlabel;
        private NoSelectButton OpenDrawerBtn;
        private NoSelectButton CancelBtn;
        private NoSelectButton SaveButton;
        private NoSelectButton PrintBtn;
        private Timer timer1;
        private NoSelectButton newBillBtn;
        private NoSelectButton newReturnBtn;
        private NoSelectButton PricingBtn;
        private System.Windows.Forms.Label BillNumberLabel;
        private System.Windows.Forms.Label BillTypeLabel;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Desc;
        private System.Windows.Forms.DataGridViewTextBoxColumn Value;
        private NoSelectButton ZeeroCashBtn;
        private NoSelectButton GetPaymentBtn;
        private NoSelectButton OpenLastInsertedBillBtn;
        public StatusStrip statusStrip1;
        public ToolStripStatusLabel toolStripStatusServerName;
        public ToolStripStatusLabel toolStripStatusDatabaseName;
        public ToolStripStatusLabel toolStripStatusUserName;
        public ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Label AddItemLabel;
        private NoSelectButton ChangePasswordBtn;
        public ToolStripStatusLabel toolStripStatusLicenseState;
        private NoSelectButton SelectPrinterBtn;
        private NoSelectButton increaseQtyBtn;
        private NoSelectButton ChangeItemQtyBtn;
        private NoSelectButton decreaseQtyBtn;
        private NoSelectButton CancelRowBtn;
        private NoSelectButton ChangeItemPriceBtn;
        private NoSelectButton SetSaleBillNumber;
        private NoSelectButton ReturnItemBtn;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel InfoPanel;
        private System.Windows.Forms.Panel TouchPanel;
        private System.Windows.Forms.Splitter splitter3;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.CheckBox GetStockFromCloudeCheckBox;
        public ToolStripStatusLabel BranchToolStripStatusLabel;
        public ToolStripStatusLabel POSToolStripStatusLabel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel InfoAndPictureContainerPanel;
        private System.Windows.Forms.Panel InfoContainerPanel;
        private System.Windows.Forms.Splitter splitter4;
        private System.Windows.Forms.Label UUID;
        #endregion

        #region Constructors

        /// <summary>
        /// new bill
        /// </summary>
        public PosBill2()
        {
            // InitializeComponent runs before initBillTypesRow here; what matters is that the
            // bill-type row is loaded before ExtraInitializeComponent, which reads it immediately.
            // DoNew then starts an empty bill.
            InitializeComponent();
            initBillTypesRow(m_TypeName);
            ExtraInitializeComponent();
            DoNew();
            duration = true;
            m_Changed = false;
        }


        /// <summary>
        /// Hooks the shared connection's events before loading the type. isMainForm is assigned
        /// only after ExtraInitializeComponent, so that call sees the default false.
        /// </summary>
        public PosBill2(string typeName, bool _isMainForm = false)
        {
            SqlConnection statConn = DataAccess.BaseClass.GetConnection() as SqlConnection;

            //يجب ان تضاف لكل جدول يفتح السيارفر
            statConn.StateChange += new StateChangeEventHandler(SqlConn_StateChange);
            statConn.InfoMessage += new SqlInfoMessageEventHandler(SqlConn_InfoMessage);
            initBillTypesRow(typeName);
            InitializeComponent();
            ExtraInitializeComponent();
            isMainForm = _isMainForm;
            DoNew();
            duration = true;
            m_Changed = false;
        }

        /// <summary>
        /// Builds rows in the schema of the Dimensions table, one per stored measure, each tagged
        /// with Form "POS", the current user's GUID, the bill type GUID, an obj name and a prop
        /// name. It then hands the whole table to SaveDimensionsTable. Values are stored as double,
        /// which is the type SetDimensions unboxes back.
        /// </summary>
        private void SaveDimensions()
        {
            DataTable dimensions = DataAccess.DbTools.GetTableSchema("Dimensions");

            ///////
            DataRow dimensionRow = dimensions.NewRow();

            dimensionRow["Form"] = "POS";
            dimensionRow["UserGUID"] = DataAccess.BaseClass.GetCurrentUserInfo().m_Guid;
            dimensionRow["Type"] = m_BillTypeRow["GUID"];
            dimensionRow["obj"] = "this";
            dimensionRow["prop"] = "width";
            dimensionRow["Value"] = (double)this.Width;
            dimensions.Rows.Add(dimensionRow);

            ///////
            DataRow dimensionRow3 = dimensions.NewRow();

            dimensionRow3["Form"] = "POS";
            dimensionRow3["UserGUID"] = DataAccess.BaseClass.GetCurrentUserInfo().m_Guid;
            dimensionRow3["Type"] = m_BillTypeRow["GUID"];
            dimensionRow3["obj"] = "this";
            dimensionRow3["prop"] = "height";
            dimensionRow3["Value"] = (double)this.Height;
            dimensions.Rows.Add(dimensionRow3);

            ///////
            DataRow dimensionRow4 = dimensions.NewRow();

            dimensionRow4["Form"] = "POS";
            dimensionRow4["UserGUID"] = DataAccess.BaseClass.GetCurrentUserInfo().m_Guid;
            dimensionRow4["Type"] = m_BillTypeRow["GUID"];
            dimensionRow4["obj"] = "splitContainer1";
            dimensionRow4["prop"] = "SplitterDistance";
            // No Value is assigned here, so the row keeps the column's default; SetDimensions
            // never looks up this obj.
            dimensions.Rows.Add(dimensionRow4);

            ///////
            DataRow dimensionRow5 = dimensions.NewRow();

            dimensionRow5["Form"] = "POS";
            dimensionRow5["UserGUID"] = DataAccess.BaseClass.GetCurrentUserInfo().m_Guid;
            dimensionRow5["Type"] = m_BillTypeRow["GUID"];
            dimensionRow5["obj"] = this.InfoPanel.Name;
            dimensionRow5["prop"] = "Width";
            dimensionRow5["Value"] = (double)this.InfoPanel.Width;
            dimensions.Rows.Add(dimensionRow5);

            ///////
            DataRow dimensionRow6 = dimensions.NewRow();

            dimensionRow6["Form"] = "POS";
            dimensionRow6["UserGUID"] = DataAccess.BaseClass.GetCurrentUserInfo().m_Guid;
            dimensionRow6["Type"] = m_BillTypeRow["GUID"];
            dimensionRow6["obj"] = this.TouchPanel.Name;
            dimensionRow6["prop"] = "Width";
            dimensionRow6["Value"] = (double)this.TouchPanel.Width;
            dimensions.Rows.Add(dimensionRow6);

            ////////
            foreach (DataGridViewColumn col in m_ItemGrid.Columns)
            {
                // One row per item-grid column, with obj set to the grid's Name, a dot and the
                // column Name; SetDimensions builds the same key to find it.
                DataRow dimensionRow2 = dimensions.NewRow();

                dimensionRow2["Form"] = "POS";
                dimensionRow2["UserGUID"] = DataAccess.BaseClass.GetCurrentUserInfo().m_Guid;
                dimensionRow2["Type"] = m_BillTypeRow["GUID"];
                dimensionRow2["obj"] = m_ItemGrid.Name + "." + col.Name;
                dimensionRow2["prop"] = "width";
                dimensionRow2["Value"] = (double)col.Width;
                dimensions.Rows.Add(dimensionRow2);
            }

            // Info grid columns are stored under the fixed prefix "InfoGrid." rather than the
            // control's own name, and SetDimensions queries with that same prefix.
            foreach (DataGridViewColumn col in dataGridView1.Columns)
            {
                DataRow InfodimensionRow = dimensions.NewRow();

                InfodimensionRow["Form"] = "POS";
                InfodimensionRow["UserGUID"] = DataAccess.BaseClass.GetCurrentUserInfo().m_Guid;
                InfodimensionRow["Type"] =m_BillTypeRow["GUID"];
                InfodimensionRow["obj"] = "InfoGrid." + col.Name;
                InfodimensionRow["prop"] = "width";
                InfodimensionRow["Value"] = (double)col.Width;
                dimensions.Rows.Add(InfodimensionRow);
            }

            // Save List To DB .. 
            DataAccess.DbTools.SaveDimensionsTable("POS", (Guid)m_BillTypeRow["GUID"], dimensions);
        }

        private void SqlConn_InfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
        }
        /// <summary>
        /// Only the Open-to-Closed and Closed-to-Open transitions raise a message box; any other
        /// state change shows nothing.
        /// </summary>
        private void SqlConn_StateChange(object sender, StateChangeEventArgs e)
        {
            if ((e.OriginalState == ConnectionState.Open) && (e.CurrentState == ConnectionState.Closed))
            {
                MessageBox.Show("Connection is Closed", BaseForm.GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign); //بيعرض ان الاتصال مغلق
            }
            if ((e.OriginalState == ConnectionState.Closed) && (e.CurrentState == ConnectionState.Open))
            {
                MessageBox.Show("Connection is Opened", BaseForm.GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign); //بيعرض ان الاتصال مفتوح
            }
        }
        /// <summary>
        /// Constructor used when opening special bill
        /// </summary>
        /// <param name="g"></param>
        /// <param name="b"></param>
        public PosBill2(Guid g, bool b)
        {
            InitializeComponent();
            loadBillTypeRow(g);

            WriteBillTypeRow();

            ExtraInitializeComponent();
            duration = true;
            m_Changed = false;
        }
        //------------------------------------------------
        // opend by bill number
        public PosBill2(Guid BillGUID, int itemNum)
        {
            InitializeComponent();
            loadBillTypeRow(BillGUID);

            WriteBillTypeRow();

            ExtraInitializeComponent();
            duration = true;
            m_Changed = false;
        }

        //------------------------------------------------
        public PosBill2(Guid typeGUID)
        {
            InitializeComponent();
            DataSet ds = DataAccess.DbTools.GetRec("vwBillType", typeGUID);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                m_BillTypeRow = ds.Tables[0].Rows[0];

            WriteBillTypeRow();
            ExtraInitializeComponent();
            duration = true;
            m_Changed = false;
        }



        #endregion

        public override void settopicId()
        {
            this.TopicId = "3";
        }

        /// <summary>
        /// Fills the status strip from the current user and connection. The branch label becomes
        /// visible only for a non-empty branch GUID, though its text is set either way. The POS
        /// label is shown only when the branch has a POS row.
        /// </summary>
        private void SetToolStripStatusInfo()
        {
            toolStripStatusUserName.Text = BaseClass.GetCurrentUserInfo().m_Name;
            toolStripStatusServerName.Text = BaseClass.GetConnection().DataSource;
            toolStripStatusDatabaseName.Text = BaseClass.GetConnection().Database;
            BranchInfo bi = AccDataAccess.ExtendedBaseClass.g_BranchInfo;
            if (bi != null)
            {
                if (bi.m_BranchGUID != Guid.Empty)
                    BranchToolStripStatusLabel.Visible = true;
                BranchToolStripStatusLabel.Text = bi.m_BranchName;
                if (bi.m_POSRow != null)
                {
                    POSToolStripStatusLabel.Visible = true;
                    POSToolStripStatusLabel.Text = (string)bi.m_POSRow["Name"];
                }
            }
        }

        //------------------------------------------
        /// <summary>
        /// Additional Initialize Component
        /// </summary>
        private void ExtraInitializeComponent()
        {
            DataTable POSConfigTbl = AccDataAccess.POS.GetPostConfigOfUser(BaseClass.GetCurrentUserInfo().m_Guid);
            DataTable BillForWorkstationSettings = AccDataAccess.POS.GetPostConfigOfUser(System.Environment.MachineName);

            m_POSoptions = ReadPOSconfig(POSConfigTbl);

            m_POSoptions_ThisComputer = ReadPOSconfig(BillForWorkstationSettings);

            BillTypeLabel.Text = (string)m_BillTypeRow["Name"];

            //If Option is set to use Show Touch Material Control as Default
            if (m_POSoptions.m_ShowTouchMaterialControl == true)
            {
                m_touchMaterialControl = new TouchMaterialControl(catagoryFlowLayoutPanel, materialFlowLayoutPanel, System.Guid.Empty);
                //Subscribe to Selected Control event
                m_touchMaterialControl.OnSelectProduct += ProductBtn_Click;

                //Default to the main root ~ Guid.Empty~
                m_touchMaterialControl.HeadCatagory = System.Guid.Empty;

                //Call Fill grid Data
                m_touchMaterialControl.FillCatagorys(m_touchMaterialControl.HeadCatagory);

            }

            setControlsPositionsForPosBill();

            m_throwDataEnrolling = false;

            m_BillSec = AccDataAccess.Security.GetSecOfFunc((Guid)this.m_BillTypeRow["GUID"]);

            initItemGrid();
            
            DataTable = "Bill";
            Where = "TypeGUID = '" + ((Guid)m_BillTypeRow["GUID"]).ToString() + "'";
            DataRow depCurrencyRow = CurrencyDB.GetDefaultCurrencyRow();
            m_CurrncyGUID = (Guid)depCurrencyRow["GUID"];
            m_CurrencyValue = (Double)CurrencyDB.Currency_GetExchangeRateOfCurrencyOfDate(m_CurrncyGUID, DateTime.Now)["Rate"];

            if (!m_BillSec.m_ReadPrice || !m_ItemGrid.Columns.Contains("TotalPrice"))
            {
                totalLabel.Visible = false;
                sumLabel.Visible = false;
                label7.Visible = false;
            }
            bool isVAT = (bool)m_BillTypeRow["bVAT"];
            if (!m_BillSec.m_ReadPrice || !isVAT)
            {
                TotalVATValue.Visible = false;
                TotalVATlabel.Visible = false;
            }


            m_Changed = false;

            LoadDefaultValue();
            m_throwDataEnrolling = true;
            m_ItemGrid.m_ForBarcode = (bool)this.m_BillTypeRow["bBarCodeBill"];

            m_PrintBoxAfterInsert = OptionsData.GetBool("ShowPrintDialogAfterInsertBill", false);

            userLabel.Text = BaseClass.GetCurrentUserInfo().m_Name;

            m_barcodeConfig.ReadFromPosConfig();

            if (m_POSoptions.m_ShowTouchMaterialControl == false)
                this.TouchPanel.Visible = this.splitter1.Visible = false;

            //read dimensions from data base
            SetDimensions("POS", (Guid)m_BillTypeRow["GUID"]);

            // If Options Is False Then Remove Add Customer Button
            if (m_POSoptions.m_CanAddCustomer == false)
                this.AddCustomer.Visible = false;

            // If Options Is False Then Remove New Return Bill Button
            if (m_POSoptions.m_CanReturnInvoice == false)
                this.newReturnBtn.Visible = false;

            // If Options Is False Then Remove Add New Bill Button
            if (m_POSoptions.m_CanOpenMultiBills == false)
                this.newBillBtn.Visible = false;

            // If Options Is False Then Remove Cancel Current Bill Button
            if (m_POSoptions.m_CanCancelBillBeforSave == false)
                this.CancelBtn.Visible = false;

            // If Options Is False Then Remove Cancel Item Button
            if (m_POSoptions.m_CanDeleteItem == false)
            {
                this.cancelItemBtn.Visible = false;
                this.CancelRowBtn.Visible = false;
            }

            // If Options Is False Then Remove Cash Balance Button
            if (m_POSoptions.m_CanShowCashBalance == false)
                this.CashBalance.Visible = false;

            // If Options Is False Then Remove Pricing Button
            if (m_POSoptions.m_CanShowPricingBtn == false)
                this.PricingBtn.Visible = false;

            // If Options Is False Then Remove Print Current Bill Button
            if (m_POSoptions.m_CanPrintBeforCloseBill == false)
                this.PrintBtn.Visible = false;

            // If Options Is False Then Remove Open Cash Drawer Button
            if (m_POSoptions.m_CanOpenCashDrawerBeforCloseBill == false)
                this.OpenDrawerBtn.Visible = false;

            // If Options Is False Then Disable Buttons
            if (m_POSoptions.m_CanMoveCashToMainCash == false)
                this.ZeeroCashBtn.m_HavePermision = false;

            // If Options Is False Then Remove Get Payment Button
            if (m_POSoptions.m_CanWritePayment == false)
                this.GetPaymentBtn.Visible = false;

            // If Options Is False Then Remove Change Password Button
            if (m_POSoptions.m_CanChangePassword == false)
                this.ChangePasswordBtn.Visible = false;

            // If Options Is False Then Remove Select Print Button
            if (m_POSoptions.m_CanSelectPrinter == false)
                this.SelectPrinterBtn.Visible = false;

            // If Options Is False Then Open Browser Last Inserted Bill Button
            if (m_POSoptions.m_CanBrowseLastBill == false)
                this.OpenLastInsertedBillBtn.Visible = false;

            // حسب الاعدادات
            if (m_TypeName == "ReturnBillType")
            {
                this.SetSaleBillNumber.Visible = true;
                m_thisReturnBill = true;
            }
            else
            {
                this.SetSaleBillNumber.Visible = false;
                m_thisReturnBill = false;
            }
            // 
            if (m_POSoptions.AllowReplace == false || m_TypeName == "ReturnBillType")
            {
                this.ReturnItemBtn.m_HavePermision = false;
            }

            if (((long)m_BillTypeRow["StyleOptions"] & 512L) != 0)
            {
                m_bDefPriceContainVAT = true;
            }
            if (((long)m_BillTypeRow["StyleOptions"] & 1024L) != 0)
            {
                m_bVATFromBillType = true;
            }
            if (((long)m_BillTypeRow["StyleOptions"] & 2048L) != 0)
            {
                m_bCantChangeVAT = true;
            }
            m_BillTypeVATPercent = (double)m_BillTypeRow["VATPercent"];

            if (m_CalcVATAfterItemDiscAndExtraVal == false)
            {
                //if the option is not set to calculate the VAT After items discount and extra value.
                //check if the bill type option is set
                //فى حال اذا ما كان خيار احتساب الضريبة بعد احتساب قيمة الصنف و قيمة الخصم اوقيمة الاضافى لكل صنف في البيان مضبوط فى خيارات برنامج نقاط البيع
                if (((long)m_BillTypeRow["Options"] & 32L) != 0)
                {
                    //if bill type option bCalcVATAfterItemDiscAndExtraVal is on
                    m_CalcVATAfterItemDiscAndExtraVal = true;
                }
            }
            if (m_CalcVATAfterBillDiscAndExtraVal == false)
            {
                m_CalcVATAfterBillDiscAndExtraVal = ((long)m_BillTypeRow["Options"] & (long)Math.Pow(2, 17)) != 0;
            }

            if (m_CalcDiscAfterItemsDiscAndExtraVal == false)
            {
                //if the option is not set to calculate the discount After all items discount and extra value.
                //check if the bill type option is set
                //فى حال اذا ما كان خيار احتساب الخصم بعد احتساب قيمة خصم  الصنف و قيمة الخصم لكل صنف فى البيان مضبوط فى خيارات برنامج نقاط البيع
                if (((long)m_BillTypeRow["Options"] & 64L) != 0)
                {
                    //if bill type option bCalcDiscAfterItemsDiscAndExtraVal is on
                    m_CalcDiscAfterItemsDiscAndExtraVal = true;
                }
            }
            if (!this.m_POSoptions.m_CanShowInfoWindow)
            {
                this.dataGridView1.Visible = false;
                GetStockFromCloudeCheckBox.Visible = false;
            }
 
            if (!ReplData.IsReplicationSateSub())
            {
                GetStockFromCloudeCheckBox.Checked = false;
                GetStockFromCloudeCheckBox.Visible = false;
                dataGridView1.Size = new System.Drawing.Size(dataGridView1.Size.Width, dataGridView1.Height + 24);
            }

            if (!m_POSoptions.m_ShowProductPicture)
            {
                pictureBox1.Height = 0;
                pictureBox1.Visible = false;

                this.splitter4.Visible = false;

                this.InfoContainerPanel.Size = new System.Drawing.Size(InfoContainerPanel.Size.Width, InfoContainerPanel.Height + 6);
            }

            FillOtherSelectedPrintStyle();
            SetToolStripStatusInfo();


            #region إعدادات نوع الفاتورة للفواتير الالكترونيات
            if (((long)m_BillTypeRow["Options"] & 32768L) != 0)
                m_thisForEinvDoc = true;

            if (((long)m_BillTypeRow["Options"] & 65536L) != 0)
                m_thisForEinvReceipt = true;

            if (m_thisForEinvDoc || m_thisForEinvReceipt)
                this.UUID.Visible = true;
            else
                this.UUID.Visible = false;

            if (AccDataAccess.ExtendedBaseClass.g_BranchInfo != null
                && AccDataAccess.ExtendedBaseClass.g_BranchInfo.m_EInvConf != null)
                if (AccDataAccess.ExtendedBaseClass.g_BranchInfo.m_EInvConf.SalesBillType != "")
                {
                    Guid Sales = Guid.Empty, Return = Guid.Empty;
                    Guid.TryParse(AccDataAccess.ExtendedBaseClass.g_BranchInfo.m_EInvConf.SalesBillType, out Sales);
                    Guid.TryParse(AccDataAccess.ExtendedBaseClass.g_BranchInfo.m_EInvConf.ReturnBillType, out Return);

                    if ((Guid)m_BillTypeRow["GUID"] == Sales
                        || (Guid)m_BillTypeRow["GUID"] == Return)
                        this.canInsertEReciept = true;
                }
            #endregion
        }

        /// <summary>
        /// Reads saved layout rows for the form and bill type and applies each one only when a
        /// matching row exists and its Value is not null; otherwise the designer size stays. Only
        /// the first match of each filter is used.
        /// </summary>
        private void SetDimensions(string form, Guid type)
        {
            // get from db
            DataTable dimensions = DataAccess.DbTools.GetDimensionsTable(form, type);

            // Looks up the stored form width; with the DataTable default, Select compares strings
            // case-insensitively.
            DataRow[] res = dimensions.Select("obj = 'this' and  prop = 'width'");
            if (res.Length > 0
                && !res[0].IsNull("Value"))
                this.Width = (int)(double)res[0]["Value"];

            DataRow[] res3 = dimensions.Select("obj = 'this' and  prop = 'height'");
            if (res3.Length > 0
                && !res3[0].IsNull("Value"))
                this.Height = (int)(double)res3[0]["Value"];

            // The panel's Name is concatenated into the filter, matching the obj key that
            // SaveDimensions wrote.
            res = dimensions.Select("obj = '" + this.InfoPanel.Name + "' and  prop = 'Width'");
            if (res.Length > 0
                && !res[0].IsNull("Value"))
                this.InfoPanel.Width = (int)(double)res[0]["Value"];

            res = dimensions.Select("obj = '" + this.TouchPanel.Name + "' and  prop = 'Width'");
            if (res.Length > 0
                && !res[0].IsNull("Value"))
                this.TouchPanel.Width = (int)(double)res[0]["Value"];

            // Each item-grid column is looked up by grid name, a dot and column name; columns
            // without a saved row keep their current width.
            foreach (DataGridViewColumn col in m_ItemGrid.Columns)
            {
                DataRow[] res2 = dimensions.Select("obj = '" + m_ItemGrid.Name + "." + col.Name + "' and  prop = 'width'");
                if (res2.Length > 0
                    && !res2[0].IsNull("Value"))
                    col.Width = (int)(double)res2[0]["Value"];
            }
            //-----------------------------------
            //Set Dimension of information grid 
            foreach (DataGridViewColumn col in dataGridView1.Columns)
            {
                // Uses the "InfoGrid." prefix that SaveDimensions wrote for the information grid's
                // columns.
                DataRow[] res2 = dimensions.Select("obj = 'InfoGrid." + col.Name + "' and  prop = 'width'");
                if (res2.Length > 0
                    && !res2[0].IsNull("Value"))
                    col.Width = (int)(double)res2[0]["Value"];
            }
 
            
        }
    }
}
