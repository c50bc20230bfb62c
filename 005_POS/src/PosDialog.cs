using System;
using System.Drawing;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// Base of the small dialogs of the sales screen: a fixed dialog centred on its owner, with OK
    /// and Cancel buttons.
    /// </summary>
    public class PosDialog : ControlLibrary.BaseForm
    {
        public void SetDialog(string name, string text, int width, int height)
        {
            this.ClientSize = new Size(width, height);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = name;
            this.Text = text;
        }

        /// <summary>
        /// OK runs ok, which sets DialogResult when the input is accepted; Cancel closes.
        /// </summary>
        public void AddOkCancel(Control parent, int x, int y, EventHandler ok)
        {
            Button okBtn = new Button() { Name = "okBtn", Text = "OK", Location = new Point(x, y), Size = new Size(85, 30) };
            Button cancelBtn = new Button() { Name = "cancelBtn", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(x + 90, y), Size = new Size(85, 30) };
            okBtn.Click += ok;
            parent.Controls.Add(okBtn);
            parent.Controls.Add(cancelBtn);
            this.AcceptButton = okBtn;
            this.CancelButton = cancelBtn;
        }
    }
}
