/*
 * Shown as a modal dialog on one PosBill2. The constructor copies the bill's Bill_Ext_Struct and
 * POSoptions into the controls. Each edit of discount, extra, paid or the cash/credit choice
 * recomputes net and change through UpdateNet. Each of the three confirming buttons runs
 * WritePayment and sets DialogResult only if it succeeds, while Cancel runs no WritePayment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;

namespace POS
{
    /// <summary>
    /// Payment of the bill before it is saved: the totals, the bill discount and extra (when the
    /// POS options allow them), cash or credit (credit needs the option and a customer), the first
    /// payment of a credit bill, the cash received with the change, the customer name and notes.
    /// OK writes them into the bill's m_Bill_Ext_Struct. "Save and print" sets printAfterSaveSave,
    /// "Save" (only when saving without print is allowed) does not, "Preview" sets PreviewOnly.
    /// </summary>
    public class Payment : PosDialog
    {
        /// <summary>
        /// Only previewBtn_Click sets this field, and printAfterSaveSave keeps its default true on
        /// preview.
        /// </summary>
        public bool PreviewOnly = false;
        public bool printAfterSaveSave = true;

        private PosBill2 m_Bill;
        private Label totalLabel;
        private Label netLabel;
        private Label changeLabel;
        private TextBox discTextBox;
        private TextBox extraTextBox;
        private RadioButton cashRadio;
        private RadioButton creditRadio;
        private TextBox firstPayTextBox;
        private TextBox paidTextBox;
        private TextBox custNameTextBox;
        private TextBox notesTextBox;
        private Button saveAndPrintBtn;
        private Button saveBtn;
        private Button previewBtn;

        public Payment(PosBill2 bill)
        {
            m_Bill = bill;
            InitializeComponent();
            PosBill2.Bill_Ext_Struct s = bill.m_Bill_Ext_Struct;
            PosBill2.POSoptions op = bill.m_POSoptions;
            // Shows the total before bill discount and extra. For example, items 100, VAT 15, item
            // extra 5 and item discount 10 show 110.
            totalLabel.Text = StsticValue.GetPriceFormates(s.m_TotalItems + s.VATSum + s.ItemExtraSum - s.ItemDiscSum);
            discTextBox.Text = s.m_DiscaVal.ToString();
            extraTextBox.Text = s.m_ExtraVal.ToString();
            discTextBox.Enabled = op.m_CanChangeBillDisc;
            extraTextBox.Enabled = op.m_CanChangeBillExtra;
            creditRadio.Enabled = op.m_CanCreateCreditBill;
            // Cash is forced when credit bills are not allowed, even if the bill's m_PayType is
            // not 0.
            cashRadio.Checked = s.m_PayType == 0 || !op.m_CanCreateCreditBill;
            creditRadio.Checked = !cashRadio.Checked;
            firstPayTextBox.Text = s.m_FirstPay.ToString();
            custNameTextBox.Text = s.m_CustomerName;
            notesTextBox.Text = s.m_Notes;
            saveBtn.Enabled = op.m_AllowSaveWithoutPrint;
            // Runs after every box is filled, because NetTotal reads the discount and extra boxes.
            UpdateNet();
            // Filling Paid with the net fires values_Changed, so the change starts at 0.
            if (op.AutoFillCashValue)
                paidTextBox.Text = NetTotal().ToString();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            int y = 12;
            totalLabel = AddRow("Total", new Label() { Name = "totalLabel" }, ref y) as Label;
            discTextBox = AddRow("Bill discount", new TextBox() { Name = "discTextBox" }, ref y) as TextBox;
            extraTextBox = AddRow("Bill extra", new TextBox() { Name = "extraTextBox" }, ref y) as TextBox;
            netLabel = AddRow("Net total", new Label() { Name = "netLabel", Font = new Font("Tahoma", 14F, FontStyle.Bold) }, ref y) as Label;
            cashRadio = new RadioButton() { Name = "cashRadio", Text = "Cash", Location = new Point(140, y), Width = 100 };
            creditRadio = new RadioButton() { Name = "creditRadio", Text = "Credit", Location = new Point(250, y), Width = 100 };
            this.Controls.Add(cashRadio);
            this.Controls.Add(creditRadio);
            y += 32;
            firstPayTextBox = AddRow("First payment", new TextBox() { Name = "firstPayTextBox" }, ref y) as TextBox;
            paidTextBox = AddRow("Paid", new TextBox() { Name = "paidTextBox", Font = new Font("Tahoma", 14F) }, ref y) as TextBox;
            changeLabel = AddRow("Change", new Label() { Name = "changeLabel", Font = new Font("Tahoma", 14F, FontStyle.Bold) }, ref y) as Label;
            custNameTextBox = AddRow("Customer name", new TextBox() { Name = "custNameTextBox" }, ref y) as TextBox;
            notesTextBox = AddRow("Notes", new TextBox() { Name = "notesTextBox" }, ref y) as TextBox;
            discTextBox.TextChanged += new EventHandler(values_Changed);
            extraTextBox.TextChanged += new EventHandler(values_Changed);
            paidTextBox.TextChanged += new EventHandler(values_Changed);
            creditRadio.CheckedChanged += new EventHandler(values_Changed);

            saveAndPrintBtn = new Button() { Name = "saveAndPrintBtn", Text = "Save and print", Location = new Point(12, y + 8), Size = new Size(110, 34) };
            saveBtn = new Button() { Name = "saveBtn", Text = "Save", Location = new Point(128, y + 8), Size = new Size(80, 34) };
            previewBtn = new Button() { Name = "previewBtn", Text = "Preview", Location = new Point(214, y + 8), Size = new Size(80, 34) };
            Button cancelBtn = new Button() { Name = "cancelBtn", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(300, y + 8), Size = new Size(80, 34) };
            saveAndPrintBtn.Click += new EventHandler(saveAndPrintBtn_Click);
            saveBtn.Click += new EventHandler(saveBtn_Click);
            previewBtn.Click += new EventHandler(previewBtn_Click);
            this.Controls.AddRange(new Control[] { saveAndPrintBtn, saveBtn, previewBtn, cancelBtn });
            this.AcceptButton = saveAndPrintBtn;
            this.CancelButton = cancelBtn;
            SetDialog("Payment", "Payment", 395, y + 52);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Puts a caption and the control on one 32-pixel row and advances y, so rows stack in call
        /// order. Returns the same control so the caller can cast it back.
        /// </summary>
        private Control AddRow(string caption, Control c, ref int y)
        {
            this.Controls.Add(new Label() { Text = caption, Location = new Point(12, y + 3), Width = 120 });
            c.Location = new Point(140, y);
            c.Width = 240;
            this.Controls.Add(c);
            y += 32;
            return c;
        }

        /// <summary>
        /// Empty or unparsable text gives 0, because TryParse leaves v at 0 on failure. It parses
        /// with the current culture.
        /// </summary>
        private static double ToDouble(string text)
        {
            double v;
            double.TryParse(text, out v);
            return v;
        }

        /// <summary>
        /// Items + VAT + items extra - items discount + bill extra - bill discount, rounded to 2
        /// places as CalcTotales does.
        /// </summary>
        private double NetTotal()
        {
            PosBill2.Bill_Ext_Struct s = m_Bill.m_Bill_Ext_Struct;
            // For example, items 100, extra box 10, VAT 15 and discount box 5, with no item extra
            // or discount, give 120.
            return Math.Round(s.m_TotalItems + ToDouble(extraTextBox.Text) + s.VATSum + s.ItemExtraSum - ToDouble(discTextBox.Text) - s.ItemDiscSum, 2);
        }

        private void UpdateNet()
        {
            double net = NetTotal();
            netLabel.Text = StsticValue.GetPriceFormates(net);
            // Change is blank while Paid is empty. Otherwise it is paid minus net and can be
            // negative: paid 100 on a net of 120 shows -20.
            changeLabel.Text = paidTextBox.Text.Trim() == "" ? "" : StsticValue.GetPriceFormates(ToDouble(paidTextBox.Text) - net);
            firstPayTextBox.Enabled = creditRadio.Checked;
        }

        private void values_Changed(object sender, EventArgs e)
        {
            UpdateNet();
        }

        /// <summary>
        /// Writes the payment into the bill; false, with a message, when a credit bill has no
        /// customer.
        /// </summary>
        private bool WritePayment()
        {
            PosBill2.Bill_Ext_Struct s = m_Bill.m_Bill_Ext_Struct;
            // The check comes before any field is written, so a refused credit bill changes
            // nothing.
            if (creditRadio.Checked && s.m_CustGUID == Guid.Empty)
            {
                MessageBox.Show(GetString("PleaseSelectCustomer"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                return false;
            }
            s.m_DiscaVal = ToDouble(discTextBox.Text);
            s.m_ExtraVal = ToDouble(extraTextBox.Text);
            s.m_PayType = creditRadio.Checked ? 1 : 0;
            // A cash bill always stores a first payment of 0, whatever the box holds.
            s.m_FirstPay = creditRadio.Checked ? ToDouble(firstPayTextBox.Text) : 0;
            s.m_BillEndTotal = NetTotal();
            s.m_CustomerName = custNameTextBox.Text;
            s.m_Notes = notesTextBox.Text;
            return true;
        }

        private void saveAndPrintBtn_Click(object sender, EventArgs e)
        {
            if (!WritePayment())
                return;
            printAfterSaveSave = true;
            // Setting DialogResult closes the modal dialog.
            this.DialogResult = DialogResult.OK;
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (!WritePayment())
                return;
            printAfterSaveSave = false;
            this.DialogResult = DialogResult.OK;
        }

        private void previewBtn_Click(object sender, EventArgs e)
        {
            if (!WritePayment())
                return;
            PreviewOnly = true;
            this.DialogResult = DialogResult.OK;
        }
    }
}
