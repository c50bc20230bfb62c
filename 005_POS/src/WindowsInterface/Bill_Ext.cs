/*
 * Shows the bill's extra header fields for editing and sets them again on OK. The constructor
 * reads m_Bill.m_Bill_Ext_Struct into the five text boxes, the notes, the formatted first payment
 * and the account's code name. okButton_Click parses the first payment first and only then assigns
 * the fields to the struct it reads from m_Bill, so a bad number changes nothing. The pay account
 * is shown but not edited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;

namespace WindowsInterface
{
    /// <summary>
    /// Extra header fields of the bill on the sales screen: the five text fields, the notes and
    /// the first payment with the account it is paid to. OK writes them into the bill's
    /// m_Bill_Ext_Struct.
    /// </summary>
    public class Bill_Ext : ControlLibrary.BaseForm
    {
        private POS.PosBill2 m_Bill;
        private TextBox[] m_TextFields;
        private Label[] m_TextLabels;
        private Label notesLabel;
        private TextBox notesTextBox;
        private Label firstPayLabel;
        private TextBox firstPayTextBox;
        private Label payAccountLabel;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// InitializeComponent must run before the fields are filled, because the text box arrays
        /// are created there.
        /// </summary>
        public Bill_Ext(POS.PosBill2 bill)
        {
            m_Bill = bill;
            InitializeComponent();
            POS.PosBill2.Bill_Ext_Struct ext = m_Bill.m_Bill_Ext_Struct;
            m_TextFields[0].Text = ext.m_TextFld1;
            m_TextFields[1].Text = ext.m_TextFld2;
            m_TextFields[2].Text = ext.m_TextFld3;
            m_TextFields[3].Text = ext.m_TextFld4;
            m_TextFields[4].Text = ext.m_TextFld5;
            notesTextBox.Text = ext.m_Notes;
            firstPayTextBox.Text = StsticValue.GetPriceFormates(ext.m_FirstPay);
            // Guid.Empty shows an empty label and skips the code name lookup.
            payAccountLabel.Text = ext.m_FirstPayAccount == Guid.Empty ? "" : DbTools.GetCodeName("Account", ext.m_FirstPayAccount);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            double firstPay;
            // An unreadable amount, an empty box included, puts the focus back on the box and
            // keeps the dialog open without a message.
            if (!double.TryParse(firstPayTextBox.Text, out firstPay))
            {
                firstPayTextBox.Focus();
                return;
            }
            POS.PosBill2.Bill_Ext_Struct ext = m_Bill.m_Bill_Ext_Struct;
            ext.m_TextFld1 = m_TextFields[0].Text;
            ext.m_TextFld2 = m_TextFields[1].Text;
            ext.m_TextFld3 = m_TextFields[2].Text;
            ext.m_TextFld4 = m_TextFields[3].Text;
            ext.m_TextFld5 = m_TextFields[4].Text;
            ext.m_Notes = notesTextBox.Text;
            ext.m_FirstPay = firstPay;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Rows are 30 pixels apart: the fifth field (i = 4) sits at y 132, so notes follow at 162,
        /// first payment at 192 and the buttons at 226.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_TextFields = new TextBox[5];
            this.m_TextLabels = new Label[5];
            this.notesLabel = new Label();
            this.notesTextBox = new TextBox();
            this.firstPayLabel = new Label();
            this.firstPayTextBox = new TextBox();
            this.payAccountLabel = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            for (int i = 0; i < 5; i++)
            {
                this.m_TextLabels[i] = new Label();
                this.m_TextLabels[i].Location = new Point(12, 15 + i * 30);
                this.m_TextLabels[i].Size = new Size(90, 20);
                this.m_TextLabels[i].Text = "حقل " + (i + 1).ToString();
                this.m_TextFields[i] = new TextBox();
                this.m_TextFields[i].Location = new Point(108, 12 + i * 30);
                this.m_TextFields[i].Size = new Size(260, 20);
                this.m_TextFields[i].Name = "textFld" + (i + 1).ToString() + "TextBox";
                this.Controls.Add(this.m_TextLabels[i]);
                this.Controls.Add(this.m_TextFields[i]);
            }
            this.notesLabel.Location = new Point(12, 165);
            this.notesLabel.Size = new Size(90, 20);
            this.notesLabel.Text = "ملاحظات";
            this.notesTextBox.Location = new Point(108, 162);
            this.notesTextBox.Size = new Size(260, 20);
            this.notesTextBox.Name = "notesTextBox";
            this.firstPayLabel.Location = new Point(12, 195);
            this.firstPayLabel.Size = new Size(90, 20);
            this.firstPayLabel.Text = "الدفعة الأولى";
            this.firstPayTextBox.Location = new Point(108, 192);
            this.firstPayTextBox.Size = new Size(100, 20);
            this.firstPayTextBox.Name = "firstPayTextBox";
            this.payAccountLabel.Location = new Point(214, 195);
            this.payAccountLabel.Size = new Size(154, 20);
            this.okButton.Location = new Point(212, 226);
            this.okButton.Size = new Size(75, 25);
            this.okButton.Text = "موافق";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Location = new Point(293, 226);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Text = "إلغاء";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(380, 263);
            this.Controls.AddRange(new Control[] { notesLabel, notesTextBox, firstPayLabel, firstPayTextBox, payAccountLabel, okButton, cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.RightToLeft = BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "Bill_Ext";
            this.Text = "بيانات إضافية";
            this.ResumeLayout(false);
        }
    }
}
