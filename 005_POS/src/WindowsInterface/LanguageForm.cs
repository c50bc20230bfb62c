/*
 * A modal picker that preselects the language already stored, then on OK writes the chosen code
 * and the ask-again flag through OptionsData and closes with OK; Cancel closes through the form's
 * CancelButton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;

namespace WindowsInterface
{
    /// <summary>
    /// The language picker of the first start. OK stores the choice ("ar" or "en") and whether to
    /// ask again at the next start; Cancel stores nothing.
    /// </summary>
    public class LanguageForm : ControlLibrary.BaseForm
    {
        private RadioButton arabicRadioButton;
        private RadioButton englishRadioButton;
        private CheckBox dontAskCheckBox;
        private Button okButton;
        private Button cancelButton;

        public LanguageForm()
        {
            InitializeComponent();
            // Any stored value that does not start with "en", an empty one included, preselects
            // Arabic.
            if (OptionsData.GetLanguage2().StartsWith("en"))
                englishRadioButton.Checked = true;
            else
                arabicRadioButton.Checked = true;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            OptionsData.SetLanguage(englishRadioButton.Checked ? "en" : "ar");
            // ShowLang 0 shows this picker again at the next start.
            OptionsData.SetShowLang(dontAskCheckBox.Checked ? 1 : 0);
            // The check box starts checked, so an unchanged OK stores 1 and the picker is not
            // shown again.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.arabicRadioButton = new RadioButton();
            this.englishRadioButton = new RadioButton();
            this.dontAskCheckBox = new CheckBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.arabicRadioButton.Location = new Point(20, 15);
            this.arabicRadioButton.Size = new Size(220, 24);
            this.arabicRadioButton.Text = "العربية";
            this.arabicRadioButton.Name = "arabicRadioButton";
            this.englishRadioButton.Location = new Point(20, 42);
            this.englishRadioButton.Size = new Size(220, 24);
            this.englishRadioButton.Text = "English";
            this.englishRadioButton.Name = "englishRadioButton";
            this.dontAskCheckBox.Location = new Point(20, 75);
            this.dontAskCheckBox.Size = new Size(240, 24);
            this.dontAskCheckBox.Text = "Don't ask again - لا تسألني مجدداً";
            this.dontAskCheckBox.Checked = true;
            this.dontAskCheckBox.Name = "dontAskCheckBox";
            this.okButton.Location = new Point(104, 110);
            this.okButton.Size = new Size(75, 25);
            this.okButton.Text = "OK - موافق";
            this.okButton.Name = "okButton";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Location = new Point(185, 110);
            this.cancelButton.Size = new Size(75, 25);
            this.cancelButton.Text = "Cancel - إلغاء";
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(272, 147);
            this.Controls.AddRange(new Control[] { arabicRadioButton, englishRadioButton, dontAskCheckBox, okButton, cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "LanguageForm";
            this.Text = "Language - اللغة";
            this.ResumeLayout(false);
        }
    }
}
