using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    public partial class PosBill2 : ControlLibrary.BaseForm
    {
        /// <summary>
        /// Layout of the sales screen: header (bill type, number, user, customer, time), the touch
        /// categories and products on one side, the item info and picture on the other, the entry
        /// line above the item grid, the totals under it, the command buttons and the status strip.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new Panel();
            this.BillTypeLabel = new Label();
            this.BillNumberLabel = new Label();
            this.userLabel = new Label();
            this.dateTimeLabel = new Label();
            this.label12 = new Label();
            this.Custlabel = new Label();
            this.UUID = new Label();
            this.TouchPanel = new Panel();
            this.catagoryFlowLayoutPanel = new FlowLayoutPanel();
            this.splitter3 = new Splitter();
            this.materialFlowLayoutPanel = new FlowLayoutPanel();
            this.splitter1 = new Splitter();
            this.InfoPanel = new Panel();
            this.InfoAndPictureContainerPanel = new Panel();
            this.InfoContainerPanel = new Panel();
            this.GetStockFromCloudeCheckBox = new CheckBox();
            this.dataGridView1 = new DataGridView();
            this.Desc = new DataGridViewTextBoxColumn();
            this.Value = new DataGridViewTextBoxColumn();
            this.splitter4 = new Splitter();
            this.pictureBox1 = new PictureBox();
            this.splitter2 = new Splitter();
            this.panel4 = new Panel();
            this.m_ItemGrid = new NoSelectDataGridView();
            this.AddItemLabel = new Label();
            this.TotalPanel = new Panel();
            this.label7 = new Label();
            this.sumLabel = new Label();
            this.totalLabel = new Label();
            this.TotalItemDiscLabel = new Label();
            this.TotalItemDiscValue = new Label();
            this.TotalItemExtraLabel = new Label();
            this.TotalItemExtraValue = new Label();
            this.TotalVATlabel = new Label();
            this.TotalVATValue = new Label();
            this.panel2 = new Panel();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusServerName = new ToolStripStatusLabel();
            this.toolStripStatusDatabaseName = new ToolStripStatusLabel();
            this.toolStripStatusUserName = new ToolStripStatusLabel();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.toolStripStatusLicenseState = new ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.BranchToolStripStatusLabel = new ToolStripStatusLabel();
            this.POSToolStripStatusLabel = new ToolStripStatusLabel();
            this.timer1 = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_ItemGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.TouchPanel.SuspendLayout();
            this.InfoPanel.SuspendLayout();
            this.panel4.SuspendLayout();
            this.TotalPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1 : header
            // 
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 64;
            this.panel1.Name = "panel1";
            SetLabel(this.BillTypeLabel, "BillTypeLabel", "", 8, 6, 260, 26, 14F);
            this.BillTypeLabel.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            SetLabel(this.BillNumberLabel, "BillNumberLabel", "", 270, 6, 110, 26, 14F);
            SetLabel(this.userLabel, "userLabel", "", 390, 6, 180, 26, 11F);
            SetLabel(this.dateTimeLabel, "dateTimeLabel", "", 580, 6, 300, 26, 11F);
            SetLabel(this.label12, "label12", "Customer", 8, 36, 90, 24, 11F);
            SetLabel(this.Custlabel, "Custlabel", "", 100, 36, 400, 24, 11F);
            SetLabel(this.UUID, "UUID", "", 510, 36, 370, 24, 9F);
            this.panel1.Controls.AddRange(new Control[] { this.BillTypeLabel, this.BillNumberLabel, this.userLabel, this.dateTimeLabel, this.label12, this.Custlabel, this.UUID });
            // 
            // TouchPanel : categories above, products under them
            // 
            this.TouchPanel.Dock = DockStyle.Left;
            this.TouchPanel.Width = 330;
            this.TouchPanel.Name = "TouchPanel";
            this.materialFlowLayoutPanel.Dock = DockStyle.Fill;
            this.materialFlowLayoutPanel.AutoScroll = true;
            this.materialFlowLayoutPanel.Name = "materialFlowLayoutPanel";
            this.splitter3.Dock = DockStyle.Top;
            this.splitter3.Name = "splitter3";
            this.catagoryFlowLayoutPanel.Dock = DockStyle.Top;
            this.catagoryFlowLayoutPanel.Height = 130;
            this.catagoryFlowLayoutPanel.AutoScroll = true;
            this.catagoryFlowLayoutPanel.Name = "catagoryFlowLayoutPanel";
            this.TouchPanel.Controls.AddRange(new Control[] { this.materialFlowLayoutPanel, this.splitter3, this.catagoryFlowLayoutPanel });
            this.splitter1.Dock = DockStyle.Left;
            this.splitter1.Name = "splitter1";
            // 
            // InfoPanel : item info grid and the item picture
            // 
            this.InfoPanel.Dock = DockStyle.Right;
            this.InfoPanel.Width = 320;
            this.InfoPanel.Name = "InfoPanel";
            this.InfoAndPictureContainerPanel.Dock = DockStyle.Fill;
            this.InfoAndPictureContainerPanel.Name = "InfoAndPictureContainerPanel";
            this.InfoContainerPanel.Dock = DockStyle.Fill;
            this.InfoContainerPanel.Name = "InfoContainerPanel";
            this.GetStockFromCloudeCheckBox.Dock = DockStyle.Top;
            this.GetStockFromCloudeCheckBox.Height = 24;
            this.GetStockFromCloudeCheckBox.Name = "GetStockFromCloudeCheckBox";
            this.GetStockFromCloudeCheckBox.Text = "Stock from the main server";
            this.Desc.Name = "Desc";
            this.Desc.HeaderText = "";
            this.Desc.Width = 150;
            this.Value.Name = "Value";
            this.Value.HeaderText = "";
            this.Value.Width = 120;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.Desc, this.Value });
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.TabStop = false;
            this.InfoContainerPanel.Controls.AddRange(new Control[] { this.dataGridView1, this.GetStockFromCloudeCheckBox });
            this.splitter4.Dock = DockStyle.Bottom;
            this.splitter4.Name = "splitter4";
            this.pictureBox1.Dock = DockStyle.Bottom;
            this.pictureBox1.Height = 180;
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.Name = "pictureBox1";
            this.InfoAndPictureContainerPanel.Controls.AddRange(new Control[] { this.InfoContainerPanel, this.splitter4, this.pictureBox1 });
            this.InfoPanel.Controls.Add(this.InfoAndPictureContainerPanel);
            this.splitter2.Dock = DockStyle.Right;
            this.splitter2.Name = "splitter2";
            // 
            // panel4 : entry line, item grid and totals
            // 
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Name = "panel4";
            this.AddItemLabel.Dock = DockStyle.Top;
            this.AddItemLabel.Height = 40;
            this.AddItemLabel.BackColor = Color.Black;
            this.AddItemLabel.ForeColor = Color.Yellow;
            this.AddItemLabel.Font = new Font("Tahoma", 18F, FontStyle.Bold);
            this.AddItemLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.AddItemLabel.Name = "AddItemLabel";
            this.m_ItemGrid.Dock = DockStyle.Fill;
            this.m_ItemGrid.Name = "m_ItemGrid";
            this.m_ItemGrid.AllowUserToAddRows = false;
            this.m_ItemGrid.AllowUserToDeleteRows = false;
            this.m_ItemGrid.AllowUserToResizeRows = false;
            this.m_ItemGrid.MultiSelect = false;
            this.m_ItemGrid.BackgroundColor = Color.White;
            this.m_ItemGrid.ColumnHeadersHeight = 30;
            this.m_ItemGrid.RowTemplate.Height = 30;
            this.m_ItemGrid.TabStop = false;
            this.m_ItemGrid.CurrentCellChanged += new System.EventHandler(this.m_ItemGrid_CurrentCellChanged);
            this.m_ItemGrid.KeyDown += new KeyEventHandler(this.m_DetailGrid_KeyDown);
            this.m_ItemGrid.CellEndEdit += new DataGridViewCellEventHandler(this.m_DetailGrid_ForDouble);
            this.m_ItemGrid.CellValueChanged += new DataGridViewCellEventHandler(this.CheckQty);
            this.TotalPanel.Dock = DockStyle.Bottom;
            this.TotalPanel.Height = 96;
            this.TotalPanel.Name = "TotalPanel";
            SetLabel(this.TotalItemDiscLabel, "TotalItemDiscLabel", "Items discount", 6, 4, 120, 22, 10F);
            SetLabel(this.TotalItemDiscValue, "TotalItemDiscValue", "", 130, 4, 110, 22, 10F);
            SetLabel(this.TotalItemExtraLabel, "TotalItemExtraLabel", "Items extra", 6, 28, 120, 22, 10F);
            SetLabel(this.TotalItemExtraValue, "TotalItemExtraValue", "", 130, 28, 110, 22, 10F);
            SetLabel(this.TotalVATlabel, "TotalVATlabel", "VAT", 6, 52, 120, 22, 10F);
            SetLabel(this.TotalVATValue, "TotalVATValue", "", 130, 52, 110, 22, 10F);
            SetLabel(this.label7, "label7", "Total", 250, 4, 80, 22, 10F);
            SetLabel(this.sumLabel, "sumLabel", "", 250, 28, 110, 22, 10F);
            SetLabel(this.totalLabel, "totalLabel", "", 370, 4, 260, 80, 36F);
            this.totalLabel.Font = new Font("Tahoma", 36F, FontStyle.Bold);
            this.totalLabel.ForeColor = Color.DarkBlue;
            this.totalLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.totalLabel.TextChanged += new System.EventHandler(this.totalLabel_TextChanged);
            this.TotalPanel.Controls.AddRange(new Control[] { this.TotalItemDiscLabel, this.TotalItemDiscValue, this.TotalItemExtraLabel, this.TotalItemExtraValue, this.TotalVATlabel, this.TotalVATValue, this.label7, this.sumLabel, this.totalLabel });
            this.panel4.Controls.AddRange(new Control[] { this.m_ItemGrid, this.AddItemLabel, this.TotalPanel });
            // 
            // panel2 : command buttons, the function key first
            // 
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Height = 165;
            this.panel2.Name = "panel2";
            this.SaveButton = AddButton("SaveButton", "F12 Pay", 0, this.SaveButton_Click);
            this.PrintBtn = AddButton("PrintBtn", "F8 Print", 1, this.PrintBtn_Click);
            this.OpenDrawerBtn = AddButton("OpenDrawerBtn", "F1 Drawer", 2, this.OpenDrawerBtn_Click);
            this.CancelBtn = AddButton("CancelBtn", "Esc Cancel bill", 3, this.CancelBtn_Click);
            this.cancelItemBtn = AddButton("cancelItemBtn", "Del Delete item", 4, this.cancelItemBtn_Click);
            this.SearchMatBtn = AddButton("SearchMatBtn", "F2 Find item", 5, this.SearchMatBtn_Click);
            this.SelectCust = AddButton("SelectCust", "Customer", 6, this.SelectCust_Click);
            this.AddCustomer = AddButton("AddCustomer", "F5 New customer", 7, this.AddCustomer_Click);
            this.CashBalance = AddButton("CashBalance", "F6 Cash balance", 8, this.CashBalance_Click);
            this.PricingBtn = AddButton("PricingBtn", "F7 Pricing", 9, this.PricingBtn_Click);
            this.newBillBtn = AddButton("newBillBtn", "F9 New bill", 10, this.newBillBtn_Click);
            this.newReturnBtn = AddButton("newReturnBtn", "F10 Return bill", 11, this.newReturnBtn_Click);
            this.ZeeroCashBtn = AddButton("ZeeroCashBtn", "F11 Empty cash", 12, this.ZeeroCashBtn_Click);
            this.GetPaymentBtn = AddButton("GetPaymentBtn", "Payment", 13, null);
            this.OpenLastInsertedBillBtn = AddButton("OpenLastInsertedBillBtn", "Last bill", 14, this.OpenLastInsertedBillBtn_Click);
            this.ChangePasswordBtn = AddButton("ChangePasswordBtn", "Password", 15, this.ChangePasswordBtn_Click);
            this.SelectPrinterBtn = AddButton("SelectPrinterBtn", "Printer", 16, null);
            this.increaseQtyBtn = AddButton("increaseQtyBtn", "Qty +", 17, null);
            this.decreaseQtyBtn = AddButton("decreaseQtyBtn", "Qty -", 18, null);
            this.ChangeItemQtyBtn = AddButton("ChangeItemQtyBtn", "Qty / Unit", 19, this.ChangeItemQtyBtn_Click);
            this.CancelRowBtn = AddButton("CancelRowBtn", "Delete line", 20, null);
            this.ChangeItemPriceBtn = AddButton("ChangeItemPriceBtn", "Price", 21, null);
            this.SetSaleBillNumber = AddButton("SetSaleBillNumber", "Sales bill", 22, null);
            this.ReturnItemBtn = AddButton("ReturnItemBtn", "Replace", 23, null);
            this.ItemDetBtn = AddButton("ItemDetBtn", "Details", 24, null);
            // 
            // statusStrip1
            // 
            this.toolStripStatusServerName.Name = "toolStripStatusServerName";
            this.toolStripStatusDatabaseName.Name = "toolStripStatusDatabaseName";
            this.toolStripStatusUserName.Name = "toolStripStatusUserName";
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Visible = false;
            this.toolStripStatusLicenseState.Name = "toolStripStatusLicenseState";
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Spring = true;
            this.BranchToolStripStatusLabel.Name = "BranchToolStripStatusLabel";
            this.BranchToolStripStatusLabel.Visible = false;
            this.POSToolStripStatusLabel.Name = "POSToolStripStatusLabel";
            this.POSToolStripStatusLabel.Visible = false;
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusServerName, this.toolStripStatusDatabaseName, this.toolStripStatusUserName, this.toolStripProgressBar1, this.toolStripStatusLicenseState, this.toolStripStatusLabel1, this.BranchToolStripStatusLabel, this.POSToolStripStatusLabel });
            this.statusStrip1.Name = "statusStrip1";
            // 
            // timer1 : the clock of the header
            // 
            this.timer1.Interval = 1000;
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // PosBill2
            // 
            this.ClientSize = new Size(1024, 740);
            this.Controls.AddRange(new Control[] { this.panel4, this.splitter2, this.InfoPanel, this.splitter1, this.TouchPanel, this.panel1, this.panel2, this.statusStrip1 });
            this.KeyPreview = true;
            this.Name = "PosBill2";
            this.RightToLeft = DataAccess.BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.Bill_Load);
            this.Shown += new System.EventHandler(this.Bill_Shown);
            this.MouseMove += new MouseEventHandler(this.Bill_MouseMove);
            this.KeyDown += new KeyEventHandler(this.PosBill_KeyDown);
            this.KeyPress += new KeyPressEventHandler(this.PosBill_KeyPress);
            this.FormClosing += new FormClosingEventHandler(this.PosBill_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.PosBill_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.m_ItemGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.TouchPanel.ResumeLayout(false);
            this.InfoPanel.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.TotalPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static void SetLabel(Label label, string name, string text, int x, int y, int width, int height, float fontSize)
        {
            label.Name = name;
            label.Text = text;
            label.AutoSize = false;
            label.Location = new Point(x, y);
            label.Size = new Size(width, height);
            label.Font = new Font("Tahoma", fontSize);
        }

        /// <summary>
        /// Command button number index of panel2, nine to a row; click may be null.
        /// </summary>
        private NoSelectButton AddButton(string name, string text, int index, System.EventHandler click)
        {
            NoSelectButton button = new NoSelectButton();
            button.Name = name;
            button.Text = text;
            button.TabStop = false;
            button.Location = new Point(4 + (index % 9) * 97, 4 + (index / 9) * 53);
            button.Size = new Size(94, 50);
            button.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            if (click != null)
                button.Click += click;
            this.panel2.Controls.Add(button);
            return button;
        }
    }
}
