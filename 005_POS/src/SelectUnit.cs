/*
 * Shows a quantity box and up to three unit buttons, filled from the ItemRowInfo in the
 * constructor. okBtn_Click checks the typed quantity and copies it and the chosen unit into the
 * public fields, which the caller reads after an OK result. Both fields start at the passed
 * values, so they still hold them on Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WindowsInterface;

namespace POS
{
    /// <summary>
    /// Asks the quantity of a bill line and, when showUnit is set, its unit among those the
    /// material has. OK leaves the quantity in m_returnedValue and the unit (1..3) in m_NewUnit.
    /// </summary>
    public class SelectUnit : PosDialog
    {
        public double m_returnedValue;
        public int m_NewUnit;

        private TextBox qtyTextBox;
        private RadioButton[] unitRadio = new RadioButton[3];
        /// <summary>
        /// Records which unit buttons were offered, so a hidden button that the constructor checked
        /// is ignored on OK.
        /// </summary>
        private bool[] unitShown = new bool[3];

        public SelectUnit(ItemRowInfo ir, double qty, bool showUnit)
        {
            InitializeComponent();
            m_returnedValue = qty;
            m_NewUnit = ir.unity;
            qtyTextBox.Text = qty.ToString();
            string[] names = { ir.Unit1Name, ir.Unit2Name, ir.Unit3Name };
            // Unit 1 has factor 1 and so is offered whenever showUnit is set; unit 2 or 3 is
            // offered only when its factor is above zero, e.g. Unit3Fact 0 hides the third button.
            double[] facts = { 1, ir.Unit2Fact, ir.Unit3Fact };
            for (int i = 0; i < 3; i++)
            {
                unitRadio[i].Text = names[i];
                unitShown[i] = unitRadio[i].Visible = showUnit && facts[i] > 0;
                // The button of the line's current unit is checked, e.g. unity 2 checks the second
                // one.
                unitRadio[i].Checked = ir.unity == i + 1;
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            Label qtyLabel = new Label() { Text = "Quantity", Location = new Point(12, 15), Width = 80 };
            qtyTextBox = new TextBox() { Name = "qtyTextBox", Location = new Point(100, 12), Width = 150, Font = new Font("Tahoma", 14F) };
            this.Controls.Add(qtyLabel);
            this.Controls.Add(qtyTextBox);
            for (int i = 0; i < 3; i++)
            {
                unitRadio[i] = new RadioButton() { Name = "unit" + (i + 1) + "Radio", Location = new Point(100, 55 + i * 28), Width = 150 };
                this.Controls.Add(unitRadio[i]);
            }
            AddOkCancel(this, 80, 145, okBtn_Click);
            SetDialog("SelectUnit", "Quantity and unit", 270, 190);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A quantity that is not a number, or zero, is refused and the dialog stays open.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            double v;
            // The text is parsed in the current culture, the same one qty.ToString used, so the
            // shown value reads back; negative numbers are accepted.
            if (!double.TryParse(qtyTextBox.Text, out v) || v == 0)
            {
                MessageBox.Show(GetString("PleaseEnterQty"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                return;
            }
            m_returnedValue = v;
            // If showUnit was false no button counts, so m_NewUnit keeps the line's unit.
            for (int i = 0; i < 3; i++)
                if (unitShown[i] && unitRadio[i].Checked)
                    m_NewUnit = i + 1;
            this.DialogResult = DialogResult.OK;
        }
    }
}
