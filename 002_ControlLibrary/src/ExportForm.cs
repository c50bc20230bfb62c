/*
 * Modal dialog that exports the current report to a file the user picks. Export asks the held
 * report for a template and builds a ReportPreview from its grid and footer tables plus the four
 * checkbox choices. It binds the cells, shows a save dialog whose filter index picks the format,
 * then tries to open the written file. The parameterless constructor leaves the report null, so
 * Export needs the report-taking constructor.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DataAccess;
using DevExpress.XtraPrinting;
namespace ControlLibrary
{
    public class ExportForm : Form
    {
        /// <summary>
        /// Source of the template, grids, options and field list for the preview; set only by the
        /// second constructor.
        /// </summary>
        private BaseReport m_BaseReport;

        public ExportForm()//Constructor
        {
            InitializeComponent();
        }

        public ExportForm(BaseReport baseReport)
        {
            m_BaseReport = baseReport;
            InitializeComponent();
        }

        private void ExportBtn_Click(object sender, EventArgs e)
        {
            DataAccess.RT.ReportTemplate LtempGrd =    m_BaseReport.PrepareToPreview();
            // Both grid DataSource values are cast to DataTable, so anything else throws here; the
            // checkboxes choose report header, field header, totals and serial field.
            ReportPreview rpPreview = new ReportPreview(m_BaseReport.m_ReportOptionsForm, (DataTable)m_BaseReport.getm_dataGrid().DataSource, (DataTable)m_BaseReport.getm_FooterGrid().DataSource, LtempGrd, m_BaseReport.avilablfeld,  checkBoxExportRepHeader.Checked, checkBoxExportFieldHeader.Checked , checkBoxExportTotals.Checked, checkBoxExportSerialField.Checked,true);
            rpPreview.BindCells();
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Excel Files (*.xlsx)|*.xlsx|Excel 2003 Files (*.xls)|*.xls|PDF Files (*.pdf)|*.pdf|csv Files (*.csv)|*.csv|Html Files (*.html)|*.html|Image Files (*.jpg)|*.jpeg|Text Files (*.txt)|*.txt|All Files (*.*)|*.*";
            sfd.RestoreDirectory = true;
            sfd.AddExtension = true;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // FilterIndex is 1-based and follows the filter order, e.g. picking PDF Files
                // gives 3 and calls ExportToPdf; index 8 (All Files) matches no branch and writes
                // nothing.
                if (sfd.FilterIndex == 1)
                    rpPreview.ExportToXlsx(@sfd.FileName);
                if (sfd.FilterIndex == 2)
                    rpPreview.ExportToXls(@sfd.FileName);
                if (sfd.FilterIndex == 3)
                    rpPreview.ExportToPdf(@sfd.FileName);
                // The csv choice writes tab-separated UTF-8 text.
                if (sfd.FilterIndex == 4)
                    rpPreview.ExportToCsv(@sfd.FileName, new CsvExportOptions("\t", Encoding.UTF8));
                if (sfd.FilterIndex == 5)
                    rpPreview.ExportToHtml(@sfd.FileName);
                if (sfd.FilterIndex == 6)
                    rpPreview.ExportToImage(@sfd.FileName, ImageFormat.Jpeg);
                if (sfd.FilterIndex == 7)
                    rpPreview.ExportToText(@sfd.FileName);

                // Launches the file with its default program only when it exists, and any launch
                // error is ignored.
                try
                {    if (File.Exists(@sfd.FileName)) { System.Diagnostics.Process.Start(@sfd.FileName); }
                }
                catch { }
            }
        }
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is used by the Forms Designer.  It will accept layout changes using a resource file.
        /// </summary>
        private void InitializeComponent()
        {
            CodeResources resources = DialogLayouts.ExportForm();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.checkBoxExportSerialField = new System.Windows.Forms.CheckBox();
            this.checkBoxExportFieldHeader = new System.Windows.Forms.CheckBox();
            this.checkBoxExportTotals = new System.Windows.Forms.CheckBox();
            this.checkBoxExportRepHeader = new System.Windows.Forms.CheckBox();
            this.ExportBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // checkBoxExportSerialField
            // 
            resources.ApplyResources(this.checkBoxExportSerialField, "checkBoxExportSerialField");
            this.checkBoxExportSerialField.Checked = true;
            this.checkBoxExportSerialField.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxExportSerialField.Name = "checkBoxExportSerialField";
            this.checkBoxExportSerialField.UseVisualStyleBackColor = true;
            // 
            // checkBoxExportFieldHeader
            // 
            resources.ApplyResources(this.checkBoxExportFieldHeader, "checkBoxExportFieldHeader");
            this.checkBoxExportFieldHeader.Checked = true;
            this.checkBoxExportFieldHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxExportFieldHeader.Name = "checkBoxExportFieldHeader";
            this.checkBoxExportFieldHeader.UseVisualStyleBackColor = true;
            // 
            // checkBoxExportTotals
            // 
            resources.ApplyResources(this.checkBoxExportTotals, "checkBoxExportTotals");
            this.checkBoxExportTotals.Checked = true;
            this.checkBoxExportTotals.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxExportTotals.Name = "checkBoxExportTotals";
            this.checkBoxExportTotals.UseVisualStyleBackColor = true;
            // 
            // checkBoxExportRepHeader
            // 
            resources.ApplyResources(this.checkBoxExportRepHeader, "checkBoxExportRepHeader");
            this.checkBoxExportRepHeader.Name = "checkBoxExportRepHeader";
            this.checkBoxExportRepHeader.UseVisualStyleBackColor = true;
            // 
            // ExportBtn
            // 
            resources.ApplyResources(this.ExportBtn, "ExportBtn");
            this.ExportBtn.Name = "ExportBtn";
            this.ExportBtn.UseVisualStyleBackColor = true;
            this.ExportBtn.Click += new System.EventHandler(this.ExportBtn_Click);
            // 
            // ExportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxExportSerialField);
            this.Controls.Add(this.checkBoxExportFieldHeader);
            this.Controls.Add(this.checkBoxExportTotals);
            this.Controls.Add(this.checkBoxExportRepHeader);
            this.Controls.Add(this.ExportBtn);
            this.Controls.Add(this.CancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Created in InitializeComponent, where every checkbox but the report header one starts
        /// checked.
        /// </summary>
        private Button CancelBtn;
        private CheckBox checkBoxExportSerialField;
        private CheckBox checkBoxExportFieldHeader;
        private CheckBox checkBoxExportTotals;
        private CheckBox checkBoxExportRepHeader;
        private Button ExportBtn;


    }
}
