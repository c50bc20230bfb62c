/*
 * Edits a copy of the caller's serial-number table in a grid bound to it, padded to the line's
 * quantity. On OK a new table with the same columns is built from the filled rows and replaces
 * m_SerialNumTable, which the caller reads after an OK result.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// Serial numbers of one bill line: one row per unit sold (qty rows), each with SN and Notes.
    /// OK keeps the rows that have a serial number in m_SerialNumTable; a serial number written
    /// twice is refused.
    /// </summary>
    public class SerialNum : PosDialog
    {
        public DataTable m_SerialNumTable;

        private DataGridView snGrid;

        public SerialNum(int qty, DataTable serialNumTable, PosBill2 bill)
        {
            InitializeComponent();
            // Working on a copy leaves the caller's table as it was when the dialog is cancelled.
            m_SerialNumTable = serialNumTable.Copy();
            // Pads with empty rows up to qty; a table that already has more rows keeps them all,
            // e.g. 3 rows for qty 2 stay 3.
            while (m_SerialNumTable.Rows.Count < qty)
                m_SerialNumTable.Rows.Add(m_SerialNumTable.NewRow());
            snGrid.DataSource = m_SerialNumTable;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            snGrid = new DataGridView() { Name = "snGrid", Dock = DockStyle.Fill, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            Panel buttonsPanel = new Panel() { Dock = DockStyle.Bottom, Height = 44 };
            AddOkCancel(buttonsPanel, 8, 7, okBtn_Click);
            this.Controls.Add(snGrid);
            this.Controls.Add(buttonsPanel);
            this.AcceptButton = null;
            this.ClientSize = new Size(420, 360);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "SerialNum";
            this.Text = "Serial numbers";
            this.ResumeLayout(false);
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited so its text is in the table before it is read.
            snGrid.EndEdit();
            DataTable result = m_SerialNumTable.Clone();
            foreach (DataRow r in m_SerialNumTable.Rows)
            {
                // SN is trimmed, so " A1" and "A1" count as the same number, and a blank one drops
                // the row.
                string sn = Convert.ToString(r["SN"]).Trim();
                if (sn == "")
                    continue;
                // Single quotes are doubled for the filter syntax, e.g. A'1 becomes 'A''1'.
                if (result.Select("SN = '" + sn.Replace("'", "''") + "'").Length > 0)
                {
                    MessageBox.Show(GetString("SerialNumberIsRepeated") + ": " + sn, GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    // Returning here leaves m_SerialNumTable as edited and the dialog open.
                    return;
                }
                DataRow nr = result.NewRow();
                nr["SN"] = sn;
                // Only SN and Notes are carried over; any other columns of the new rows stay
                // unset.
                nr["Notes"] = r["Notes"];
                result.Rows.Add(nr);
            }
            m_SerialNumTable = result;
            this.DialogResult = DialogResult.OK;
        }
    }
}
