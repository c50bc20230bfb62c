/*
 * A modal log-on dialog. The constructor fills the database caption and the remembered user name.
 * OK passes the trimmed user name, the password and the program code to CheckLoginInfo. An
 * exception from that check is shown and leaves the form open as it was. Any result other than Ok
 * shows its message where one is defined, clears the password and puts focus back in it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;

namespace WindowsInterface
{
    /// <summary>
    /// Log-on to the opened database. OK checks the user name and password with
    /// Business.User.CheckLoginInfo; on success the user becomes the current user, is kept as the
    /// entry's default user, and the form closes with OK.
    /// </summary>
    public class LogonFrom : ControlLibrary.BaseForm
    {
        /// <summary>
        /// This is the entry the database was opened from. It may be null, and then no default user
        /// is written back.
        /// </summary>
        private Business.OpenDatabase.DataRegistry m_DataRegistry;
        /// <summary>
        /// The program code given by the caller, passed unchanged to CheckLoginInfo.
        /// </summary>
        private int m_Prog;

        private Label databaseLabel;
        private Label userLabel;
        private TextBox userTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Button okButton;
        private Button cancelButton;

        public LogonFrom(Business.OpenDatabase.DataRegistry dataRegistry, string defaultUser, string dbName, BaseClass.ConnectionInfo connectionInfo, int prog)
        {
            m_DataRegistry = dataRegistry;
            m_Prog = prog;
            InitializeComponent();
            // An empty dbName falls back to the connection's database name. For example, "" with
            // database Shop on server SRV gives "Shop - SRV".
            databaseLabel.Text = (dbName != "" ? dbName : connectionInfo.DataBaseName) + " - " + connectionInfo.ServerName;
            userTextBox.Text = defaultUser;
            // With a remembered user name, typing starts in the password box.
            if (defaultUser != "")
                this.ActiveControl = passwordTextBox;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            BaseClass.UserInfo userInfo = new BaseClass.UserInfo();
            Business.User.CheckLoginInfoResult result;
            try
            {
                using (Business.User user = new Business.User())
                {
                    // Only the user name is trimmed; the password is passed exactly as typed.
                    result = user.CheckLoginInfo(userTextBox.Text.Trim(), passwordTextBox.Text, ref userInfo, m_Prog);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, GetString("SOFTWARENAME"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On an exception the typed password is kept, so the user can retry at once.
                return;
            }
            switch (result)
            {
                case Business.User.CheckLoginInfoResult.Ok:
                    BaseClass.SetCurrentUserInfo(userInfo);
                    // The trimmed name becomes the entry's default user only when the entry and
                    // its registry key exist.
                    if (m_DataRegistry != null && m_DataRegistry.m_DataRegistryKey != null)
                        Business.OpenDatabase.SetDefUserInRegistry(m_DataRegistry.m_DataRegistryKey, userTextBox.Text.Trim());
                    DialogResult = DialogResult.OK;
                    return;
                case Business.User.CheckLoginInfoResult.InvalidUser:
                    MessageBox.Show(GetString("InvalidUser"), GetString("SOFTWARENAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    userTextBox.Focus();
                    break;
                case Business.User.CheckLoginInfoResult.IncorrectPassword:
                    MessageBox.Show(GetString("IncorrectPassword"), GetString("SOFTWARENAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
                case Business.User.CheckLoginInfoResult.InactiveUser:
                    MessageBox.Show(GetString("InactiveUser"), GetString("SOFTWARENAME"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
            }
            // This is reached by every result except Ok, including any result the switch does not
            // name, so the password is always cleared for the next try.
            passwordTextBox.Text = "";
            passwordTextBox.Focus();
        }

        private void InitializeComponent()
        {
            this.databaseLabel = new Label();
            this.userLabel = new Label();
            this.userTextBox = new TextBox();
            this.passwordLabel = new Label();
            this.passwordTextBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.databaseLabel.Location = new Point(12, 12);
            this.databaseLabel.Size = new Size(296, 20);
            this.userLabel.Location = new Point(12, 45);
            this.userLabel.Size = new Size(90, 20);
            this.userLabel.Text = "اسم المستخدم";
            this.userTextBox.Location = new Point(108, 42);
            this.userTextBox.Size = new Size(200, 20);
            this.userTextBox.Name = "userTextBox";
            this.passwordLabel.Location = new Point(12, 75);
            this.passwordLabel.Size = new Size(90, 20);
            this.passwordLabel.Text = "كلمة المرور";
            this.passwordTextBox.Location = new Point(108, 72);
            this.passwordTextBox.Size = new Size(200, 20);
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.Name = "passwordTextBox";
            this.okButton.Location = new Point(152, 106);
            this.okButton.Size = new Size(75, 25);
            this.okButton.Text = "دخول";
            this.okButton.Name = "okButton";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Location = new Point(233, 106);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Text = "إلغاء";
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(320, 143);
            this.Controls.AddRange(new Control[] { databaseLabel, userLabel, userTextBox, passwordLabel, passwordTextBox, okButton, cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.RightToLeft = BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "LogonFrom";
            this.Text = "تسجيل الدخول";
            this.ResumeLayout(false);
        }
    }
}
