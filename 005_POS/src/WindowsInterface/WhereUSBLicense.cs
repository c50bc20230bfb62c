/*
 * Keeps the caller's timer and stops it as soon as the window is built. Retry calls
 * USBVerion.CheckUSBLicense, which also copies the dongle's licence into HardwareKey. Only a
 * dongle that is found and has an unexpired licence restarts the timer and sets DialogResult to
 * OK. The FormClosed handler then ends the program on any other result, including Exit's Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsInterface
{
    /// <summary>
    /// Shown by the minute check when the licensed dongle is gone or its licence has expired.
    /// The check timer stands still while it is open. Retry reads the dongle again: a valid,
    /// unexpired licence restarts the timer and closes the window; closing it any other way ends
    /// the program.
    /// </summary>
    public class WhereUSBLicense : ControlLibrary.BaseForm
    {
        private Timer m_Timer;
        private Label messageLabel;
        private Button retryButton;
        private Button exitButton;

        public WhereUSBLicense(Timer timer, string message)
        {
            m_Timer = timer;
            InitializeComponent();
            if (m_Timer != null)
                m_Timer.Stop();
            // An empty message gets the missing-dongle text, while a null message leaves the label
            // blank.
            messageLabel.Text = message == "" ? "License key isn't found, please plug in the USB Dongle." : message;
        }

        private void retryButton_Click(object sender, EventArgs e)
        {
            DateTime ExpierDate;
            if (!USBVerion.CheckUSBLicense(out ExpierDate))
            {
                messageLabel.Text = "License key isn't found, please plug in the USB Dongle.";
                return;
            }
            // Days truncates toward zero, so an expiry 10 hours ago (-0.42 days, read as 0) still
            // passes; only a full day past counts as expired.
            if ((ExpierDate - DateTime.Now).Days < 0)
            {
                messageLabel.Text = "License is Expired, please Contact your Supplier.";
                return;
            }
            if (m_Timer != null)
                m_Timer.Start();
            DialogResult = DialogResult.OK;
        }

        private void WhereUSBLicense_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Exit gives Cancel and the control box is hidden, so only Retry's OK keeps the
            // program running.
            if (DialogResult != DialogResult.OK)
                Application.Exit();
        }

        private void InitializeComponent()
        {
            this.messageLabel = new Label();
            this.retryButton = new Button();
            this.exitButton = new Button();
            this.SuspendLayout();
            this.messageLabel.Location = new Point(12, 12);
            this.messageLabel.Size = new Size(360, 50);
            this.messageLabel.Name = "messageLabel";
            this.retryButton.Location = new Point(216, 70);
            this.retryButton.Size = new Size(75, 25);
            this.retryButton.Text = "Retry";
            this.retryButton.Name = "retryButton";
            this.retryButton.Click += new EventHandler(this.retryButton_Click);
            this.exitButton.Location = new Point(297, 70);
            this.exitButton.Size = new Size(75, 25);
            this.exitButton.Text = "Exit";
            this.exitButton.Name = "exitButton";
            this.exitButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.retryButton;
            this.ClientSize = new Size(384, 107);
            this.Controls.AddRange(new Control[] { messageLabel, retryButton, exitButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Name = "WhereUSBLicense";
            this.Text = "USB Dongle";
            this.FormClosed += new FormClosedEventHandler(this.WhereUSBLicense_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
