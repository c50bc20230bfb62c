/*
 * Creates a customer from four entered fields. The constructor stores the parent account and the
 * entry options, and when phone1AsName is set the name box is disabled and
 * phoneTextBox_TextChanged copies the phone into it. OK runs CheckEntry, then InsertCustomer,
 * which builds a one-row Customer table from the schema, saves it through
 * CustomerData.UpdateInsertCard and makes its account. m_InsertedGUID and m_InsertedName are set,
 * and the dialog closes with OK, only when a non-empty GUID comes back.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;
using AccDataAccess;

namespace WindowsInterface.Cards
{
    /// <summary>
    /// Quick entry of a new customer from the sales screen: name, Latin name, phone and address.
    /// OK saves the customer card, makes its account under the given parent account and returns
    /// the new customer in m_InsertedGUID and m_InsertedName.
    /// </summary>
    public class EasyAddCust : ControlLibrary.BaseForm
    {
        /// <summary>
        /// These stay Guid.Empty and "" unless the customer was saved; the caller reads them after
        /// an OK result.
        /// </summary>
        public Guid m_InsertedGUID = Guid.Empty;
        public string m_InsertedName = "";

        private Guid m_ParentAccGUID;
        private bool m_MustLatinName;
        private bool m_Phone1AsName;
        private bool m_VerifyPhone;
        /// <summary>
        /// Used only with m_VerifyPhone: with 10, the trimmed phone must be exactly ten digit
        /// characters.
        /// </summary>
        private int m_PhoneLength;

        private Label nameLabel;
        /// <summary>
        /// Protected so a subclass can set a starting name, as CustomerCard does.
        /// </summary>
        protected TextBox nameTextBox;
        private Label latinNameLabel;
        private TextBox latinNameTextBox;
        private Label phoneLabel;
        private TextBox phoneTextBox;
        private Label addressLabel;
        private TextBox addressTextBox;
        private Button okButton;
        private Button cancelButton;

        public EasyAddCust(Guid parentAccGUID, bool mustLatinName, bool phone1AsName, bool verifyPhone, int phoneLength)
        {
            m_ParentAccGUID = parentAccGUID;
            m_MustLatinName = mustLatinName;
            m_Phone1AsName = phone1AsName;
            m_VerifyPhone = verifyPhone;
            m_PhoneLength = phoneLength;
            InitializeComponent();
            // The phone number is the customer's name when the POS option says so.
            nameTextBox.Enabled = !m_Phone1AsName;
        }

        private void phoneTextBox_TextChanged(object sender, EventArgs e)
        {
            // With the name box disabled the name always follows the phone, so an empty phone
            // fails the name rule first.
            if (m_Phone1AsName)
                nameTextBox.Text = phoneTextBox.Text;
        }

        /// <summary>
        /// The message for the first rule the entry breaks, or "" when it may be saved.
        /// </summary>
        private string CheckEntry()
        {
            // The rules run in order: name, Latin name, phone length, phone digits, duplicate
            // name. Only the first broken rule is reported.
            if (nameTextBox.Text.Trim() == "")
                return "اكتب اسم العميل";
            if (m_MustLatinName && latinNameTextBox.Text.Trim() == "")
                return "اكتب الاسم اللاتيني للعميل";
            if (m_VerifyPhone)
            {
                string phone = phoneTextBox.Text.Trim();
                if (phone.Length != m_PhoneLength)
                    return "رقم الهاتف يجب أن يكون " + m_PhoneLength.ToString() + " رقماً";
                foreach (char c in phone)
                {
                    // char.IsDigit also accepts other Unicode decimal digits, such as Arabic-Indic
                    // ones.
                    if (!char.IsDigit(c))
                        return "رقم الهاتف يجب أن يكون أرقاماً فقط";
                }
            }
            // The duplicate check runs last and uses the trimmed name, which is the same text that
            // gets saved.
            if (CustomerData.GetCustomerOfName(nameTextBox.Text.Trim()) != null)
                return "يوجد عميل بهذا الاسم";
            return "";
        }

        /// <summary>
        /// Saves a new customer card with the entered fields (every other column gets its type's
        /// empty value) and makes its account under m_ParentAccGUID. Returns the customer's GUID,
        /// or Guid.Empty when the card was not saved.
        /// </summary>
        private Guid InsertCustomer()
        {
            // The copy gives a table of its own to add the row to.
            DataTable t = DbTools.GetTableSchema(AccDbConst.Tables.Customer).Copy();
            t.TableName = AccDbConst.Tables.Customer;
            DataRow r = t.NewRow();
            // Every column gets a non-null value: text "", GUIDs empty, flags false, dates now,
            // and other value types 0 converted to the column type (0m for a decimal). Columns of
            // any other type, such as byte arrays, keep the new row's default.
            foreach (DataColumn c in t.Columns)
            {
                if (c.DataType == typeof(string))
                    r[c] = "";
                else if (c.DataType == typeof(Guid))
                    r[c] = Guid.Empty;
                else if (c.DataType == typeof(bool))
                    r[c] = false;
                else if (c.DataType == typeof(DateTime))
                    r[c] = DateTime.Now;
                else if (c.DataType.IsValueType)
                    r[c] = Convert.ChangeType(0, c.DataType);
            }
            // The entered fields then overwrite those defaults, and Number comes from
            // DbTools.GetNewNum.
            r["GUID"] = Guid.NewGuid();
            r["Number"] = DbTools.GetNewNum(AccDbConst.Tables.Customer);
            r["Name"] = nameTextBox.Text.Trim();
            r["LatinName"] = latinNameTextBox.Text.Trim();
            r["Phone1"] = phoneTextBox.Text.Trim();
            r["Address"] = addressTextBox.Text.Trim();
            t.Rows.Add(r);
            DataSet ds = new DataSet();
            ds.Tables.Add(t);

            Guid custGUID;
            using (CustomerData customerData = new CustomerData())
            {
                custGUID = customerData.UpdateInsertCard(ds);
            }
            // The account is made only for a saved card. An exception from either call reaches the
            // catch in okButton_Click.
            if (custGUID != Guid.Empty)
                CustomerData.GenerateAccOfCustomer(custGUID, m_ParentAccGUID);
            return custGUID;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                string error = CheckEntry();
                if (error != "")
                {
                    MessageBox.Show(error, GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Guid custGUID = InsertCustomer();
                // Guid.Empty from the save means no card was stored, so the dialog stays open.
                if (custGUID == Guid.Empty)
                {
                    MessageBox.Show("لم يحفظ العميل", GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                m_InsertedGUID = custGUID;
                m_InsertedName = nameTextBox.Text.Trim();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Any exception is shown, the dialog stays open and m_InsertedGUID is left as it
                // was.
                MessageBox.Show(ex.Message, GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeComponent()
        {
            this.nameLabel = new Label();
            this.nameTextBox = new TextBox();
            this.latinNameLabel = new Label();
            this.latinNameTextBox = new TextBox();
            this.phoneLabel = new Label();
            this.phoneTextBox = new TextBox();
            this.addressLabel = new Label();
            this.addressTextBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.nameLabel.Location = new Point(12, 15);
            this.nameLabel.Size = new Size(90, 20);
            this.nameLabel.Text = "الاسم";
            this.nameTextBox.Location = new Point(108, 12);
            this.nameTextBox.Size = new Size(240, 20);
            this.nameTextBox.Name = "nameTextBox";
            this.latinNameLabel.Location = new Point(12, 45);
            this.latinNameLabel.Size = new Size(90, 20);
            this.latinNameLabel.Text = "الاسم اللاتيني";
            this.latinNameTextBox.Location = new Point(108, 42);
            this.latinNameTextBox.Size = new Size(240, 20);
            this.latinNameTextBox.Name = "latinNameTextBox";
            this.phoneLabel.Location = new Point(12, 75);
            this.phoneLabel.Size = new Size(90, 20);
            this.phoneLabel.Text = "الهاتف";
            this.phoneTextBox.Location = new Point(108, 72);
            this.phoneTextBox.Size = new Size(240, 20);
            this.phoneTextBox.Name = "phoneTextBox";
            this.phoneTextBox.TextChanged += new EventHandler(this.phoneTextBox_TextChanged);
            this.addressLabel.Location = new Point(12, 105);
            this.addressLabel.Size = new Size(90, 20);
            this.addressLabel.Text = "العنوان";
            this.addressTextBox.Location = new Point(108, 102);
            this.addressTextBox.Size = new Size(240, 20);
            this.addressTextBox.Name = "addressTextBox";
            this.okButton.Location = new Point(192, 136);
            this.okButton.Size = new Size(75, 25);
            this.okButton.Text = "حفظ";
            this.okButton.Name = "okButton";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Location = new Point(273, 136);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Text = "إلغاء";
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(360, 173);
            this.Controls.AddRange(new Control[] { nameLabel, nameTextBox, latinNameLabel, latinNameTextBox, phoneLabel, phoneTextBox, addressLabel, addressTextBox, okButton, cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.RightToLeft = BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "EasyAddCust";
            this.Text = "إضافة عميل";
            this.ResumeLayout(false);
        }
    }
}
