/*
 * Lets the user edit the bill's payment terms on a copy of m_PaymentTermsTable, so Cancel leaves
 * the bill's table as it was. termsGrid_CellEndEdit keeps Percentage and Value in step against
 * m_BillEndTotal. okButton_Click clears the bill's table and refills it from the copy.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;

namespace WindowsInterface
{
    /// <summary>
    /// Payment terms of the bill on the sales screen (BillPayTerms rows: percentage, value, term,
    /// notes). Entering a percentage fills the value from the bill's end total and the other way
    /// round. OK replaces the bill's m_PaymentTermsTable rows, numbered from 1.
    /// </summary>
    public class Bill_PaymentTerms : ControlLibrary.BaseForm
    {
        private POS.PosBill2 m_Bill;
        private DataTable m_Terms;
        private DataGridView termsGrid;
        private Label totalLabel;
        private Button okButton;
        private Button cancelButton;

        public Bill_PaymentTerms(POS.PosBill2 bill)
        {
            m_Bill = bill;
            InitializeComponent();
            m_Terms = m_Bill.m_PaymentTermsTable.Copy();
            termsGrid.DataSource = m_Terms;
            // Each column is hidden only when the table has it; Number is set again on OK in any
            // case.
            foreach (string hidden in new string[] { "GUID", "BillGUID", "Number" })
            {
                if (termsGrid.Columns.Contains(hidden))
                    termsGrid.Columns[hidden].Visible = false;
            }
            totalLabel.Text = StsticValue.GetPriceFormates(m_Bill.m_Bill_Ext_Struct.m_BillEndTotal);
        }

        private void termsGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Indexes that don't map to a row of m_Terms are ignored.
            if (e.RowIndex < 0 || e.RowIndex >= m_Terms.Rows.Count)
                return;
            DataRow r = m_Terms.Rows[e.RowIndex];
            double total = m_Bill.m_Bill_Ext_Struct.m_BillEndTotal;
            string column = termsGrid.Columns[e.ColumnIndex].DataPropertyName;
            // With an end total of 1500, a percentage of 20 sets Value to 300.00, and a Value of
            // 450 sets Percentage to 30.0000. With a zero total a Value edit leaves Percentage
            // alone, so nothing is divided by zero, while a percentage edit gives a Value of 0.
            if (column == "Percentage" && !r.IsNull("Percentage"))
                r["Value"] = Math.Round(total * Convert.ToDouble(r["Percentage"]) / 100, 2);
            else if (column == "Value" && !r.IsNull("Value") && total != 0)
                r["Percentage"] = Math.Round(Convert.ToDouble(r["Value"]) * 100 / total, 4);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Commits a cell still in edit mode before the rows are copied.
            termsGrid.EndEdit();
            DataTable terms = m_Bill.m_PaymentTermsTable;
            terms.Rows.Clear();
            int number = 1;
            foreach (DataRow r in m_Terms.Rows)
            {
                // Rows deleted in the grid are skipped, because the ItemArray of a deleted row
                // can't be read.
                if (r.RowState == DataRowState.Deleted)
                    continue;
                DataRow n = terms.NewRow();
                n.ItemArray = r.ItemArray;
                // ItemArray carries GUID and BillGUID over. Number is reset, so kept rows numbered
                // 1, 3 and 4 become 1, 2 and 3.
                n["Number"] = number++;
                terms.Rows.Add(n);
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.termsGrid = new DataGridView();
            this.totalLabel = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.termsGrid)).BeginInit();
            this.SuspendLayout();
            this.termsGrid.Location = new Point(12, 12);
            this.termsGrid.Size = new Size(500, 220);
            this.termsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.termsGrid.Name = "termsGrid";
            this.termsGrid.CellEndEdit += new DataGridViewCellEventHandler(this.termsGrid_CellEndEdit);
            this.totalLabel.Location = new Point(12, 242);
            this.totalLabel.Size = new Size(200, 20);
            this.totalLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.okButton.Location = new Point(356, 238);
            this.okButton.Size = new Size(75, 25);
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Text = "موافق";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Location = new Point(437, 238);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.Text = "إلغاء";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(524, 275);
            this.Controls.AddRange(new Control[] { termsGrid, totalLabel, okButton, cancelButton });
            this.RightToLeft = BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "Bill_PaymentTerms";
            this.Text = "شروط الدفع";
            ((System.ComponentModel.ISupportInitialize)(this.termsGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
