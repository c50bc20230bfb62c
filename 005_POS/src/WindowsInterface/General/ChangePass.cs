/*
 * Changes the current user's password. OK first checks the old password against the store for the
 * current user, then compares the new and confirm boxes, and only then saves. On a failure the
 * dialog stays open with focus on the box to correct.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;

namespace WindowsInterface.General
{
    /// <summary>
    /// Changes the current user's password: the old one must verify (UserData.CheckOldPassword)
    /// and the new one be typed twice alike.
    /// </summary>
    public class ChangePass : ControlLibrary.BaseForm
    {
        private Label oldLabel;
        private TextBox oldTextBox;
        private Label newLabel;
        private TextBox newTextBox;
        private Label confirmLabel;
        private TextBox confirmTextBox;
        private Button okButton;
        private Button cancelButton;

        public ChangePass()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The current user is read again on each click.
            Guid userGUID = BaseClass.GetCurrentUserInfo().m_Guid;
            if (!UserData.CheckOldPassword(oldTextBox.Text, userGUID))
            {
                MessageBox.Show("كلمة المرور القديمة غير صحيحة", GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                oldTextBox.Focus();
                return;
            }
            // This is an exact, case-sensitive string comparison.
            if (newTextBox.Text != confirmTextBox.Text)
            {
                MessageBox.Show("كلمتا المرور الجديدتان غير متطابقتين", GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                confirmTextBox.Focus();
                return;
            }
            UserData.ChangeOldPassword(newTextBox.Text, userGUID);
            // Setting DialogResult closes the modal dialog with OK only after the save.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// All three boxes mask their input. Enter presses OK and Escape cancels.
        /// </summary>
        private void InitializeComponent()
        {
            this.oldLabel = new Label();
            this.oldTextBox = new TextBox();
            this.newLabel = new Label();
            this.newTextBox = new TextBox();
            this.confirmLabel = new Label();
            this.confirmTextBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.oldLabel.Location = new Point(12, 15);
            this.oldLabel.Size = new Size(120, 20);
            this.oldLabel.Text = "كلمة المرور القديمة";
            this.oldTextBox.Location = new Point(138, 12);
            this.oldTextBox.Size = new Size(180, 20);
            this.oldTextBox.UseSystemPasswordChar = true;
            this.newLabel.Location = new Point(12, 45);
            this.newLabel.Size = new Size(120, 20);
            this.newLabel.Text = "كلمة المرور الجديدة";
            this.newTextBox.Location = new Point(138, 42);
            this.newTextBox.Size = new Size(180, 20);
            this.newTextBox.UseSystemPasswordChar = true;
            this.confirmLabel.Location = new Point(12, 75);
            this.confirmLabel.Size = new Size(120, 20);
            this.confirmLabel.Text = "تأكيد كلمة المرور";
            this.confirmTextBox.Location = new Point(138, 72);
            this.confirmTextBox.Size = new Size(180, 20);
            this.confirmTextBox.UseSystemPasswordChar = true;
            this.okButton.Location = new Point(162, 106);
            this.okButton.Size = new Size(75, 25);
            this.okButton.Text = "موافق";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Location = new Point(243, 106);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Text = "إلغاء";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(330, 143);
            this.Controls.AddRange(new Control[] { oldLabel, oldTextBox, newLabel, newTextBox, confirmLabel, confirmTextBox, okButton, cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.RightToLeft = BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ChangePass";
            this.Text = "تغيير كلمة المرور";
            this.ResumeLayout(false);
        }
    }
}
