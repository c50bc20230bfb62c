/*
 * Shows this computer's disk serial, read through WMI when the form is built, beside a box for the
 * activation code. Activate passes both to Dongle.LicenseServer.Activate and closes with OK only
 * when it returns true. A failure leaves the form open with a red message, and the caller tells
 * the outcome by the DialogResult.
 */
using System;
using System.Drawing;
using System.Management;
using System.Windows.Forms;

namespace WindowsInterface
{
    /// <summary>
    /// Offered when no dongle is found: activation of this computer by its disk serial and a code
    /// from the support team. Only a granted activation closes it with OK; closing it otherwise
    /// answers Cancel.
    /// </summary>
    public class ActivateByHDDSerial : ControlLibrary.BaseForm
    {
        private Label serialLabel;
        private TextBox serialTextBox;
        private Label codeLabel;
        private TextBox codeTextBox;
        private Label messageLabel;
        private Button activateButton;
        private Button cancelButton;

        public ActivateByHDDSerial()
        {
            InitializeComponent();
            serialTextBox.Text = GetDiskSerial();
            // Puts the cursor in the code box, the only field the user types into.
            this.ActiveControl = codeTextBox;
        }

        /// <summary>
        /// Serial number of the first physical disk, or "" where the system can't tell it.
        /// </summary>
        private static string GetDiskSerial()
        {
            try
            {
                // Win32_PhysicalMedia is queried through WMI; the first disk that reports a serial
                // is used, trimmed.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_PhysicalMedia"))
                {
                    foreach (ManagementObject disk in searcher.Get())
                    {
                        if (disk["SerialNumber"] != null)
                            return disk["SerialNumber"].ToString().Trim();
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when no disk reports a serial or the query throws; both give "".
            return "";
        }

        private void activateButton_Click(object sender, EventArgs e)
        {
            if (Dongle.LicenseServer.Activate(serialTextBox.Text, codeTextBox.Text))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            // The typed code stays in its box so it can be corrected and tried again.
            messageLabel.Text = "Activation code isn't correct.";
        }

        private void InitializeComponent()
        {
            this.serialLabel = new Label();
            this.serialTextBox = new TextBox();
            this.codeLabel = new Label();
            this.codeTextBox = new TextBox();
            this.messageLabel = new Label();
            this.activateButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.serialLabel.Location = new Point(12, 15);
            this.serialLabel.Size = new Size(130, 20);
            this.serialLabel.Text = "Disk serial:";
            this.serialTextBox.Location = new Point(145, 12);
            this.serialTextBox.Size = new Size(230, 20);
            this.serialTextBox.ReadOnly = true;
            this.serialTextBox.TabStop = false;
            this.serialTextBox.Name = "serialTextBox";
            this.codeLabel.Location = new Point(12, 45);
            this.codeLabel.Size = new Size(130, 20);
            this.codeLabel.Text = "Activation code:";
            this.codeTextBox.Location = new Point(145, 42);
            this.codeTextBox.Size = new Size(230, 20);
            this.codeTextBox.Name = "codeTextBox";
            this.messageLabel.Location = new Point(12, 72);
            this.messageLabel.Size = new Size(363, 20);
            this.messageLabel.ForeColor = Color.Red;
            this.messageLabel.Name = "messageLabel";
            this.activateButton.Location = new Point(219, 100);
            this.activateButton.Size = new Size(75, 25);
            this.activateButton.Text = "Activate";
            this.activateButton.Name = "activateButton";
            this.activateButton.Click += new EventHandler(this.activateButton_Click);
            this.cancelButton.Location = new Point(300, 100);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.activateButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(387, 137);
            this.Controls.AddRange(new Control[] { serialLabel, serialTextBox, codeLabel, codeTextBox, messageLabel, activateButton, cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "ActivateByHDDSerial";
            this.Text = "Activate this computer";
            this.ResumeLayout(false);
        }
    }
}
