/*
 * Keeps the fields, the list box and m_DataRegistries in step. FillList reloads the collection
 * from the registry and lists it in the same order, so a list index is also an index into the
 * collection. Selecting an item copies its connection into the fields, and New clears the
 * selection so that the next save creates an entry. Save and Open both go through SaveEntry, which
 * checks the connection built by ReadConnectionInfo and writes it to the registry. Open also
 * stores the open time and returns the entry.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using DataAccess;

namespace WindowsInterface
{
    /// <summary>
    /// The database picker over the saved list (DataRegistries\DataRegistry1..N): pick an entry,
    /// or add or edit one, and open it. Open saves the entry shown and returns it in
    /// m_SelectedDataRegistry with OK.
    /// </summary>
    public class OpenForm : ControlLibrary.BaseForm
    {
        /// <summary>
        /// This is set only by Open and stays null when the form closes with Cancel.
        /// </summary>
        public Business.OpenDatabase.DataRegistry m_SelectedDataRegistry = null;
        /// <summary>
        /// Holds the entries in the same order as databasesListBox items, and is replaced on each
        /// FillList.
        /// </summary>
        private Business.OpenDatabase.DataRegistryCollection m_DataRegistries;

        private ListBox databasesListBox;
        private Label nameLabel;
        private TextBox nameTextBox;
        private Label serverLabel;
        private TextBox serverTextBox;
        private Label databaseLabel;
        private ComboBox databaseComboBox;
        private Button listDatabasesButton;
        private CheckBox integratedCheckBox;
        private Label userLabel;
        private TextBox userTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Button newButton;
        private Button saveButton;
        private Button okButton;
        private Button cancelButton;

        public OpenForm(int prog)
        {
            InitializeComponent();
            FillList();
        }

        private void FillList()
        {
            m_DataRegistries = Business.OpenDatabase.LoadDataRegistriesFromReg();
            databasesListBox.Items.Clear();
            foreach (Business.OpenDatabase.DataRegistry reg in m_DataRegistries)
            {
                // An entry without a name is listed as "database - server".
                databasesListBox.Items.Add(reg.m_Name != "" ? reg.m_Name : reg.m_connectionInfo.DataBaseName + " - " + reg.m_connectionInfo.ServerName);
            }
            // Selecting index 0 raises SelectedIndexChanged, which fills the fields from the first
            // entry. An empty list leaves the fields blank.
            if (m_DataRegistries.Count > 0)
                databasesListBox.SelectedIndex = 0;
        }

        private void databasesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 comes from New or from an empty list; the fields are then left as they are.
            if (databasesListBox.SelectedIndex < 0)
                return;
            Business.OpenDatabase.DataRegistry reg = m_DataRegistries[databasesListBox.SelectedIndex];
            nameTextBox.Text = reg.m_Name;
            serverTextBox.Text = reg.m_connectionInfo.ServerName;
            databaseComboBox.Text = reg.m_connectionInfo.DataBaseName;
            // Integrated 0 is Windows authentication (see ConnectionInfo.GetConnectionString).
            integratedCheckBox.Checked = reg.m_connectionInfo.Integrated == 0;
            userTextBox.Text = reg.m_connectionInfo.userName;
            passwordTextBox.Text = reg.m_connectionInfo.password;
        }

        private void newButton_Click(object sender, EventArgs e)
        {
            // With no selection, SaveEntry creates a new registry entry instead of overwriting the
            // selected one.
            databasesListBox.SelectedIndex = -1;
            nameTextBox.Text = "";
            serverTextBox.Text = "";
            databaseComboBox.Text = "";
            integratedCheckBox.Checked = false;
            // A new entry starts with SQL Server authentication (Integrated 1) and the user sa.
            userTextBox.Text = "sa";
            passwordTextBox.Text = "";
            nameTextBox.Focus();
        }

        /// <summary>
        /// The connection as the fields describe it.
        /// </summary>
        private Business.BaseClass.ConnectionInfo ReadConnectionInfo()
        {
            Business.BaseClass.ConnectionInfo info = new Business.BaseClass.ConnectionInfo();
            // The database type comes from the global setting, not from any field.
            info.DatabaseType = DataAccess.BaseClass.m_DataType;
            info.ServerName = serverTextBox.Text.Trim();
            info.DataBaseName = databaseComboBox.Text.Trim();
            // This is the reverse of the mapping used when an entry is shown: checked gives 0 and
            // unchecked gives 1.
            info.Integrated = integratedCheckBox.Checked ? 0 : 1;
            info.userName = userTextBox.Text.Trim();
            info.password = passwordTextBox.Text;
            info.isBlankPassword = passwordTextBox.Text == "";
            return info;
        }

        private void listDatabasesButton_Click(object sender, EventArgs e)
        {
            Business.BaseClass.ConnectionInfo info = ReadConnectionInfo();
            // Names are listed through the master database, whatever database the field holds. The
            // fields themselves are not changed.
            info.DataBaseName = "master";
            try
            {
                DataTable databases;
                using (Business.OpenDatabase openDatabase = new Business.OpenDatabase())
                {
                    databases = openDatabase.GetDatabasesList(info);
                }
                // The typed database name is restored after the list is replaced.
                string current = databaseComboBox.Text;
                databaseComboBox.Items.Clear();
                foreach (DataRow r in databases.Rows)
                    databaseComboBox.Items.Add((string)r["Name"]);
                databaseComboBox.Text = current;
            }
            catch (Exception ex)
            {
                // GetDatabasesList fails before Items.Clear, so on such an error the old list
                // stays.
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the fields into the selected entry, or into a new DataRegistry{N+1} entry when
        /// none is selected, and returns it; null when the connection details are incomplete.
        /// </summary>
        private Business.OpenDatabase.DataRegistry SaveEntry()
        {
            Business.BaseClass.ConnectionInfo info = ReadConnectionInfo();
            // Both CheckDataMember and a non-empty database name must hold. Otherwise a warning is
            // shown and nothing is written.
            if (!info.CheckDataMember() || info.DataBaseName == "")
            {
                MessageBox.Show("اكتب اسم المخدم واسم قاعدة البيانات واسم المستخدم", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            Business.OpenDatabase.DataRegistry reg;
            if (databasesListBox.SelectedIndex >= 0)
            {
                reg = m_DataRegistries[databasesListBox.SelectedIndex];
            }
            else
            {
                reg = new Business.OpenDatabase.DataRegistry();
                RegistryKey registries = Registry.CurrentUser.CreateSubKey(WindowsReg.SOFTWARE).CreateSubKey(WindowsReg.PROGRAMROOTE).CreateSubKey(WindowsReg.DATAREGISTRIES);
                // The new key is numbered one past the current subkey count. For example, with
                // DataRegistry1 to DataRegistry3 present it becomes DataRegistry4.
                reg.m_DataRegistryKey = registries.CreateSubKey("DataRegistry" + (registries.SubKeyCount + 1).ToString());
            }
            // The entry's whole connection is replaced by the one built from the fields.
            reg.m_connectionInfo = info;
            reg.m_Name = nameTextBox.Text.Trim();
            reg.SaveInRegistry(reg.m_DataRegistryKey);
            return reg;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            Business.OpenDatabase.DataRegistry reg = SaveEntry();
            if (reg == null)
                return;
            // The index is taken before FillList resets the selection to 0. A new entry uses the
            // old count (3 when three entries existed), and an edited one keeps its index.
            int index = m_DataRegistries.Count;
            if (databasesListBox.SelectedIndex >= 0)
                index = databasesListBox.SelectedIndex;
            FillList();
            // Reselecting fills the fields again from the reloaded entry.
            databasesListBox.SelectedIndex = index;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Business.OpenDatabase.DataRegistry reg = SaveEntry();
            if (reg == null)
                return;
            // SaveEntry has already written the entry; it is written again so the open time is
            // stored too.
            reg.m_lastOpen = DateTime.Now;
            reg.SaveInRegistry(reg.m_DataRegistryKey);
            m_SelectedDataRegistry = reg;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.databasesListBox = new ListBox();
            this.nameLabel = new Label();
            this.nameTextBox = new TextBox();
            this.serverLabel = new Label();
            this.serverTextBox = new TextBox();
            this.databaseLabel = new Label();
            this.databaseComboBox = new ComboBox();
            this.listDatabasesButton = new Button();
            this.integratedCheckBox = new CheckBox();
            this.userLabel = new Label();
            this.userTextBox = new TextBox();
            this.passwordLabel = new Label();
            this.passwordTextBox = new TextBox();
            this.newButton = new Button();
            this.saveButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.databasesListBox.Location = new Point(12, 12);
            this.databasesListBox.Size = new Size(200, 212);
            this.databasesListBox.Name = "databasesListBox";
            this.databasesListBox.SelectedIndexChanged += new EventHandler(this.databasesListBox_SelectedIndexChanged);
            this.nameLabel.Location = new Point(225, 15);
            this.nameLabel.Size = new Size(100, 20);
            this.nameLabel.Text = "الاسم";
            this.nameTextBox.Location = new Point(330, 12);
            this.nameTextBox.Size = new Size(210, 20);
            this.nameTextBox.Name = "nameTextBox";
            this.serverLabel.Location = new Point(225, 45);
            this.serverLabel.Size = new Size(100, 20);
            this.serverLabel.Text = "المخدم";
            this.serverTextBox.Location = new Point(330, 42);
            this.serverTextBox.Size = new Size(210, 20);
            this.serverTextBox.Name = "serverTextBox";
            this.databaseLabel.Location = new Point(225, 75);
            this.databaseLabel.Size = new Size(100, 20);
            this.databaseLabel.Text = "قاعدة البيانات";
            this.databaseComboBox.Location = new Point(330, 72);
            this.databaseComboBox.Size = new Size(178, 21);
            this.databaseComboBox.Name = "databaseComboBox";
            this.listDatabasesButton.Location = new Point(512, 71);
            this.listDatabasesButton.Size = new Size(28, 23);
            this.listDatabasesButton.Text = "...";
            this.listDatabasesButton.Name = "listDatabasesButton";
            this.listDatabasesButton.Click += new EventHandler(this.listDatabasesButton_Click);
            this.integratedCheckBox.Location = new Point(330, 102);
            this.integratedCheckBox.Size = new Size(210, 20);
            this.integratedCheckBox.Text = "Windows Authentication";
            this.integratedCheckBox.Name = "integratedCheckBox";
            this.userLabel.Location = new Point(225, 135);
            this.userLabel.Size = new Size(100, 20);
            this.userLabel.Text = "المستخدم";
            this.userTextBox.Location = new Point(330, 132);
            this.userTextBox.Size = new Size(210, 20);
            this.userTextBox.Name = "userTextBox";
            this.passwordLabel.Location = new Point(225, 165);
            this.passwordLabel.Size = new Size(100, 20);
            this.passwordLabel.Text = "كلمة المرور";
            this.passwordTextBox.Location = new Point(330, 162);
            this.passwordTextBox.Size = new Size(210, 20);
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.Name = "passwordTextBox";
            this.newButton.Location = new Point(225, 199);
            this.newButton.Size = new Size(75, 25);
            this.newButton.Text = "جديد";
            this.newButton.Name = "newButton";
            this.newButton.Click += new EventHandler(this.newButton_Click);
            this.saveButton.Location = new Point(305, 199);
            this.saveButton.Size = new Size(75, 25);
            this.saveButton.Text = "حفظ";
            this.saveButton.Name = "saveButton";
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
            this.okButton.Location = new Point(385, 199);
            this.okButton.Size = new Size(75, 25);
            this.okButton.Text = "فتح";
            this.okButton.Name = "okButton";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Location = new Point(465, 199);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Text = "إلغاء";
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(552, 236);
            this.Controls.AddRange(new Control[] { databasesListBox, nameLabel, nameTextBox, serverLabel, serverTextBox, databaseLabel, databaseComboBox, listDatabasesButton, integratedCheckBox, userLabel, userTextBox, passwordLabel, passwordTextBox, newButton, saveButton, okButton, cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.RightToLeft = DataAccess.BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "OpenForm";
            this.Text = "فتح قاعدة البيانات";
            this.ResumeLayout(false);
        }
    }
}
