/*
 * Shows a two-column grid for choosing grouping fields and their sort type for a BaseReport, plus
 * a check box that callers can read. Pressing Delete on a field cell clears that row and replaces
 * the matching entry of m_GroupFieldList, whose index follows the grid row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataAccess.RT;

namespace ControlLibrary
{
    public class GroupingForm : BaseForm
    {
        private BaseReport m_BaseReport;
        private IContainer components;
        private Button CancelBtn;
        public CheckBox eachemponpage;
        public DataGridView m_GroupingGrid;
        public DataGridViewComboBoxColumn GroupingFieldcmb;
        public DataGridViewComboBoxColumn GroupingSortTypecmb;


        public GroupingForm()
        {
            InitializeComponent();
        }
        public GroupingForm(BaseReport baseReport)
        {
            m_BaseReport = baseReport;
            InitializeComponent();
        }
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only the field column reacts. Delete there blanks both cells and puts a new GroupField
        /// at the row's index, so that list needs an entry for each grid row.
        /// </summary>
        private void m_GroupingGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (m_GroupingGrid.SelectedCells.Count > 0 && m_GroupingGrid.SelectedCells[0].ColumnIndex == 0)
            {
                int row = m_GroupingGrid.SelectedCells[0].RowIndex;
                if (e.KeyCode == Keys.Delete)
                {
                    m_GroupingGrid[0, row].Value = "";
                    m_GroupingGrid[1, row].Value = "";
                    m_BaseReport.m_GroupFieldList[row] = new DataAccess.RT.GroupField();
                }
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            CodeResources resources = DialogLayouts.GroupingForm();
            this.eachemponpage = new System.Windows.Forms.CheckBox();
            this.m_GroupingGrid = new System.Windows.Forms.DataGridView();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.GroupingFieldcmb = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.GroupingSortTypecmb = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_GroupingGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // eachemponpage
            // 
            resources.ApplyResources(this.eachemponpage, "eachemponpage");
            this.eachemponpage.Name = "eachemponpage";
            this.eachemponpage.UseVisualStyleBackColor = true;
            // 
            // m_GroupingGrid
            // 
            this.m_GroupingGrid.AllowUserToAddRows = false;
            this.m_GroupingGrid.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.m_GroupingGrid, "m_GroupingGrid");
            this.m_GroupingGrid.BackgroundColor = System.Drawing.Color.White;
            this.m_GroupingGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_GroupingGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.GroupingFieldcmb,
            this.GroupingSortTypecmb});
            this.m_GroupingGrid.MultiSelect = false;
            this.m_GroupingGrid.Name = "m_GroupingGrid";
            this.m_GroupingGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_GroupingGrid_KeyDown);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // GroupingFieldcmb
            // 
            resources.ApplyResources(this.GroupingFieldcmb, "GroupingFieldcmb");
            this.GroupingFieldcmb.Name = "GroupingFieldcmb";
            // 
            // GroupingSortTypecmb
            // 
            resources.ApplyResources(this.GroupingSortTypecmb, "GroupingSortTypecmb");
            this.GroupingSortTypecmb.Name = "GroupingSortTypecmb";
            // 
            // GroupingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.eachemponpage);
            this.Controls.Add(this.m_GroupingGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.m_GroupingGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
