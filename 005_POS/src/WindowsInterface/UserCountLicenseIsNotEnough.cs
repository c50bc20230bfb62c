/*
 * A dialog that reports the licence's user limit, read from HardwareKey.UserCount, and shows the
 * first table of the DataSet it is given in a read-only grid. Close returns OK and also answers
 * Enter and Escape.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;

namespace WindowsInterface.USB_Version
{
    /// <summary>
    /// Tells that more users are connected than the licence allows, listing the connections that
    /// HardwareKey.CheckUserCount counted (its first table).
    /// </summary>
    public class UserCountLicenseIsNotEnough : ControlLibrary.BaseForm
    {
        private Label messageLabel;
        private DataGridView connectionsGrid;
        private Button closeButton;

        public UserCountLicenseIsNotEnough(DataSet connections)
        {
            InitializeComponent();
            messageLabel.Text = "The connected users exceed the licence (" + HardwareKey.UserCount.ToString() + " users). Close the program on another computer and start again.";
            // A null DataSet, or one with no tables, leaves the grid empty instead of failing on
            // Tables[0].
            if (connections != null && connections.Tables.Count > 0)
                connectionsGrid.DataSource = connections.Tables[0];
        }

        private void InitializeComponent()
        {
            this.messageLabel = new Label();
            this.connectionsGrid = new DataGridView();
            this.closeButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.connectionsGrid)).BeginInit();
            this.SuspendLayout();
            this.messageLabel.Location = new Point(12, 9);
            this.messageLabel.Size = new Size(560, 36);
            this.connectionsGrid.Location = new Point(12, 48);
            this.connectionsGrid.Size = new Size(560, 220);
            this.connectionsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.connectionsGrid.ReadOnly = true;
            this.connectionsGrid.AllowUserToAddRows = false;
            this.connectionsGrid.AllowUserToDeleteRows = false;
            this.connectionsGrid.Name = "connectionsGrid";
            this.closeButton.Location = new Point(497, 276);
            this.closeButton.Size = new Size(75, 25);
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Text = "Close";
            this.closeButton.DialogResult = DialogResult.OK;
            this.AcceptButton = this.closeButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(584, 313);
            this.Controls.AddRange(new Control[] { messageLabel, connectionsGrid, closeButton });
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "UserCountLicenseIsNotEnough";
            this.Text = "Users licence";
            ((System.ComponentModel.ISupportInitialize)(this.connectionsGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
