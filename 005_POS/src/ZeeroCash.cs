/*
 * Reads the till's balance for the bill's cash account and currency and offers it as the amount.
 * On OK it checks the amount and the main cash account, then builds a voucher DataSet in MakeBond
 * and passes it to BondData.InsertBond. MakeBond shares one number, entry type, cost centre,
 * currency, user and branch across the Bond, Entry and EntryDetail rows. It also adds empty
 * BillPay and EntryItemDet tables.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;
using AccDataAccess;

namespace POS
{
    /// <summary>
    /// Empties the till: shows the balance of the bill's cash account and saves a voucher of the
    /// POS entry type that moves the amount (the whole balance unless changed) from that account
    /// to the main cash account of the POS options.
    /// </summary>
    public class ZeeroCash : PosDialog
    {
        private PosBill2 m_Bill;
        private Label balanceLabel;
        private TextBox amountTextBox;
        private TextBox notesTextBox;

        public ZeeroCash(PosBill2 bill)
        {
            m_Bill = bill;
            InitializeComponent();
            double balance = 0;
            DataRow balRow = AccountData.GetAccInfoWithBalance(bill.m_CashAccGUID, bill.m_CurrncyGUID);
            // The balance is debit minus credit: SumDebit 500 and sumCredit 120 give 380. When no
            // row comes back the balance stays 0.
            if (balRow != null)
                balance = (double)balRow["SumDebit"] - (double)balRow["sumCredit"];
            balanceLabel.Text = StsticValue.GetPriceFormates(balance);
            // The raw number is used, not the formatted text, so TryParse in okBtn_Click can read
            // it back. A zero or negative balance is refused there.
            amountTextBox.Text = balance.ToString();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Controls.Add(new Label() { Text = "Cash balance", Location = new Point(12, 15), Width = 100 });
            balanceLabel = new Label() { Name = "balanceLabel", Location = new Point(120, 15), Width = 200, Font = new Font("Tahoma", 10F, FontStyle.Bold) };
            this.Controls.Add(balanceLabel);
            this.Controls.Add(new Label() { Text = "Amount", Location = new Point(12, 47), Width = 100 });
            amountTextBox = new TextBox() { Name = "amountTextBox", Location = new Point(120, 44), Width = 200 };
            this.Controls.Add(amountTextBox);
            this.Controls.Add(new Label() { Text = "Notes", Location = new Point(12, 79), Width = 100 });
            notesTextBox = new TextBox() { Name = "notesTextBox", Location = new Point(120, 76), Width = 200 };
            this.Controls.Add(notesTextBox);
            AddOkCancel(this, 120, 115, okBtn_Click);
            SetDialog("ZeeroCash", "Move the cash to the main cash", 340, 160);
            this.ResumeLayout(false);
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            double amount;
            // An unparsable or non-positive amount and a missing main cash account all show the
            // same configuration message. The entry type is not checked here.
            if (!double.TryParse(amountTextBox.Text, out amount) || amount <= 0 || m_Bill.m_POSoptions.m_MainCashAcc == Guid.Empty)
            {
                MessageBox.Show(GetString("PlzConfigEntryTypeAndCashAccs"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                return;
            }
            // DialogResult is set only after InsertBond returns.
            BondData.InsertBond(MakeBond(amount));
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The voucher as BondData.InsertBond takes it: the bond, its entry and two entry lines,
        /// debit the main cash account and credit the till, in the bill currency (amounts are stored
        /// multiplied by the currency value, as in the bills).
        /// </summary>
        private DataSet MakeBond(double amount)
        {
            PosBill2.POSoptions op = m_Bill.m_POSoptions;
            Guid userGUID = DataAccess.BaseClass.GetCurrentUserInfo().m_Guid;
            Guid costGUID = m_Bill.m_Bill_Ext_Struct.m_CostCenterGUID;
            // Stored amounts are multiplied by the currency value: 100 entered at a value of 1.5
            // puts 150 in every Debit and Credit.
            double value = amount * m_Bill.m_CurrencyValue;
            // The bond and the entry both take this number, drawn from bonds of the same entry
            // type.
            int number = DbTools.GetNewNum("Bond", "TypeGUID = '" + op.m_EntryType.ToString() + "'");
            DataSet ds = new DataSet();

            DataTable bond = DbTools.GetTableSchema("Bond");
            DataRow b = bond.NewRow();
            b["GUID"] = Guid.NewGuid();
            b["Number"] = number;
            b["TypeGUID"] = op.m_EntryType;
            b["AccountGUID"] = m_Bill.m_CashAccGUID;
            b["Date"] = DateTime.Now;
            b["Notes"] = notesTextBox.Text;
            b["CostGUID"] = costGUID;
            b["CurrencyGUID"] = m_Bill.m_CurrncyGUID;
            b["CurrencyVal"] = m_Bill.m_CurrencyValue;
            b["UserGUID"] = userGUID;
            b["BranchGUID"] = DataAccess.BaseClass.CurrentBranchGUID;
            bond.Rows.Add(b);
            ds.Tables.Add(bond);

            DataTable entry = DbTools.GetTableSchema("Entry");
            DataRow en = entry.NewRow();
            en["GUID"] = Guid.NewGuid();
            en["Number"] = number;
            en["TypeGUID"] = op.m_EntryType;
            en["Notes"] = notesTextBox.Text;
            en["Type"] = 1;
            // The entry reuses the bond's date, so both rows carry the same timestamp.
            en["Date"] = b["Date"];
            // The entry carries the full value on both sides, matching its single debit line and
            // single credit line.
            en["Debit"] = value;
            en["Credit"] = value;
            en["CostGUID"] = costGUID;
            en["CurrencyGUID"] = m_Bill.m_CurrncyGUID;
            en["CurrencyVal"] = m_Bill.m_CurrencyValue;
            en["UserGUID"] = userGUID;
            en["Printed"] = 0;
            en["BranchGUID"] = DataAccess.BaseClass.CurrentBranchGUID;
            entry.Rows.Add(en);
            ds.Tables.Add(entry);

            DataTable lines = DbTools.GetTableSchema("EntryDetail");
            // Index 0 is the main cash account, which is debited; index 1 is the till, which is
            // credited.
            Guid[] accounts = { op.m_MainCashAcc, m_Bill.m_CashAccGUID };
            for (int i = 0; i < 2; i++)
            {
                DataRow l = lines.NewRow();
                l["GUID"] = Guid.NewGuid();
                l["Number"] = i;
                l["ParentGUID"] = en["GUID"];
                l["AccountGUID"] = accounts[i];
                l["ContraAccGUID"] = accounts[1 - i];
                l["Debit"] = i == 0 ? value : 0.0;
                l["Credit"] = i == 0 ? 0.0 : value;
                l["CostGUID"] = costGUID;
                l["Notes"] = notesTextBox.Text;
                l["CurrencyGUID"] = m_Bill.m_CurrncyGUID;
                l["CurrencyVal"] = m_Bill.m_CurrencyValue;
                lines.Rows.Add(l);
            }
            ds.Tables.Add(lines);
            // BillPay goes in with its schema but no rows; EntryItemDet is a bare, empty table.
            ds.Tables.Add(DbTools.GetTableSchema("BillPay"));
            ds.Tables.Add(new DataTable("EntryItemDet"));
            return ds;
        }
    }
}
