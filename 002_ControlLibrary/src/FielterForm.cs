/*
 * Lets the user set up filter rows for a BaseReport in a grid: column 0 picks a field, column 1 a
 * sort order, and columns 2 to 4 show three conditions as text. Each grid row maps by index to an
 * entry of m_BaseReport.m_FielterList, and the chosen field's item index maps to m_AllFildList.
 * InitFilterGrid must be called after construction to add the rows and combo items.
 * Double-clicking a condition cell opens CondForm, and pressing Delete resets the matching part of
 * that row's filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataAccess.RT;

namespace ControlLibrary
{
    public class FielterForm : BaseForm
    {
        /// <summary>
        /// Report whose filter list and field lists the grid reads and edits; only the second
        /// constructor sets it.
        /// </summary>
        private BaseReport m_BaseReport;
        private IContainer components;
        private Button CancelBtn;
        public DataGridView m_filterGrid;
        public DataGridViewComboBoxColumn FieldCol;
        public DataGridViewComboBoxColumn SortCol;
        public DataGridViewTextBoxColumn CondCol;
        public DataGridViewTextBoxColumn CondOr1Col;
        public DataGridViewTextBoxColumn CondOr2Col;
        private Label label1;
         
        public FielterForm()
        {
            InitializeComponent();
        }
        public FielterForm(BaseReport baseReport)
        {
            m_BaseReport = baseReport;
            InitializeComponent();
        }

        /// <summary>
        /// MultiSelect is off, so SelectedCells[0] is the current cell, and only the Delete key
        /// changes anything. Row indices are used directly on m_FielterList, so that list needs an
        /// entry for each grid row.
        /// </summary>
        private void m_filterGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (m_filterGrid.SelectedCells.Count > 0)
            {
                int row = m_filterGrid.SelectedCells[0].RowIndex;
                if (m_filterGrid.SelectedCells[0].ColumnIndex == 0)
                {
                    if (e.KeyCode == Keys.Delete)
                    {
                        // Deleting the field cell clears the whole row and swaps in a fresh
                        // Fielter, which drops its sort and all three conditions.
                        m_filterGrid[0, row].Value = "";
                        m_filterGrid[1, row].Value = "";
                        m_filterGrid[2, row].Value = "";
                        m_filterGrid[3, row].Value = "";
                        m_filterGrid[4, row].Value = "";
                        m_BaseReport.m_FielterList[row] = new DataAccess.RT.Fielter();
                    }
                }
                if (m_filterGrid.SelectedCells[0].ColumnIndex == 1)
                {
                    if (e.KeyCode == Keys.Delete)
                    {
                        // Clears just the sort choice and sets the stored order type back to 0.
                        m_filterGrid[1, row].Value = "";
                         m_BaseReport.m_FielterList[row].m_OrderType=0;
                    }
                }
                if (m_filterGrid.SelectedCells[0].ColumnIndex == 2)
                {
                    if (e.KeyCode == Keys.Delete)
                    {
                        // Each condition column resets only its own Condition object: column 2
                        // m_Condition, column 3 m_Condition2, column 4 m_Condition3.
                        m_filterGrid[2, row].Value = "";
                        m_BaseReport.m_FielterList[row].m_Condition = new DataAccess.RT.Condition();

                    }
                }
                if (m_filterGrid.SelectedCells[0].ColumnIndex == 3)
                {
                    if (e.KeyCode == Keys.Delete)
                    {
                        m_filterGrid[3, row].Value = "";
                        m_BaseReport.m_FielterList[row].m_Condition2 = new DataAccess.RT.Condition();
                    }
                }
                if (m_filterGrid.SelectedCells[0].ColumnIndex == 4)
                {
                    if (e.KeyCode == Keys.Delete)
                    {
                        m_filterGrid[4, row].Value = "";
                        m_BaseReport.m_FielterList[row].m_Condition3 = new DataAccess.RT.Condition();
                    }
                }
            }
        }

        /// <summary>
        /// Only the condition columns react, and only when a field has been chosen in column 0 of
        /// that row.
        /// </summary>
        private void m_filterGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 2 || e.ColumnIndex == 3 || e.ColumnIndex == 4)
            {
                if (e.RowIndex >= 0
                    && m_filterGrid[0, e.RowIndex].Value != null)
                {
                    DataGridViewComboBoxCell cmcell = (DataGridViewComboBoxCell)m_filterGrid[0, e.RowIndex];
                    // The caption's position among the combo items is used as the index into
                    // m_AllFildList, which lines up because InitFilterGrid adds the captions in
                    // that list's order. For example, a caption at item 4 selects
                    // m_AllFildList[4]; a caption that is not found gives -1, and nothing happens.
                    int index = cmcell.Items.IndexOf(cmcell.Value.ToString());
                    if (index >= 0)
                    {
                        // Picks the condition that matches the clicked column, starting from the
                        // first condition.
                        Condition cond = m_BaseReport.m_FielterList[e.RowIndex].m_Condition;
                        if (e.ColumnIndex == 2)
                        {
                            cond = m_BaseReport.m_FielterList[e.RowIndex].m_Condition;
                        }
                        if (e.ColumnIndex == 3)
                        {
                            cond = m_BaseReport.m_FielterList[e.RowIndex].m_Condition2;
                        }
                        if (e.ColumnIndex == 4)
                        {
                            cond = m_BaseReport.m_FielterList[e.RowIndex].m_Condition3;
                        }
                        CondForm m_CondForm = new CondForm(m_BaseReport.m_AllFildList[index], cond);
                        // After OK, the same Condition object is stamped with the field's type,
                        // time-only flag and filter field name. It is then stored back and shown
                        // as text in the clicked cell.
                        if (m_CondForm.ShowDialog() == DialogResult.OK)
                        {
                            cond.m_Type = m_BaseReport.m_AllFildList[index].m_Type;
                            cond.m_TimeOnly = m_BaseReport.m_AllFildList[index].m_TimeOnly;
                            cond.m_FielterField = m_BaseReport.m_AllFildList[index].m_FielterField;
                            // An empty filter field falls back to the field's own name.
                            if (cond.m_FielterField == "")
                            {
                                cond.m_FielterField = m_BaseReport.m_AllFildList[index].m_FieldName;
                            }
                            if (e.ColumnIndex == 2)
                            {
                                m_BaseReport.m_FielterList[e.RowIndex].m_Condition = cond;
                                m_filterGrid[e.ColumnIndex, e.RowIndex].Value = BaseReport.ConditionTools.CondToString(m_BaseReport.m_FielterList[e.RowIndex].m_Condition);
                            }
                            if (e.ColumnIndex == 3)
                            {
                                m_BaseReport.m_FielterList[e.RowIndex].m_Condition2 = cond;
                                m_filterGrid[e.ColumnIndex, e.RowIndex].Value = BaseReport.ConditionTools.CondToString(m_BaseReport.m_FielterList[e.RowIndex].m_Condition2);

                            }
                            if (e.ColumnIndex == 4)
                            {
                                m_BaseReport.m_FielterList[e.RowIndex].m_Condition3 = cond;
                                m_filterGrid[e.ColumnIndex, e.RowIndex].Value = BaseReport.ConditionTools.CondToString(m_BaseReport.m_FielterList[e.RowIndex].m_Condition3);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds ten empty rows, since users cannot add rows themselves. Field captions are listed
        /// only when m_AllFildList is present and m_ChosenFildList is non-empty; otherwise the
        /// field combo has no items.
        /// </summary>
        public void InitFilterGrid()
        {
            m_filterGrid.Rows.Add(10);
            if (m_BaseReport.m_AllFildList != null
                && m_BaseReport.m_ChosenFildList.Count>0)
            {
                    foreach (Field fld in m_BaseReport.m_AllFildList)
                    {
                        FieldCol.Items.Add(fld.m_FieldCaption);
                    } 
            }
           
            SortCol.Items.Add(GetString("None"));
            SortCol.Items.Add(GetString("Increasing"));
            SortCol.Items.Add(GetString("Decreasing"));

            // Runs after the grid has its rows and combo items.
            m_BaseReport.InitFilterList();
        }
        /// <summary>
        /// Closes without setting a DialogResult. Condition edits and Delete resets were already
        /// written to the report when they were made.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The condition columns are read-only, so their text changes only through CondForm or the
        /// Delete key.
        /// </summary>
        private void InitializeComponent()
        {
            CodeResources resources = DialogLayouts.FielterForm();
            this.m_filterGrid = new System.Windows.Forms.DataGridView();
            this.FieldCol = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.SortCol = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.CondCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CondOr1Col = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CondOr2Col = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_filterGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_filterGrid
            // 
            this.m_filterGrid.AllowUserToAddRows = false;
            this.m_filterGrid.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.m_filterGrid, "m_filterGrid");
            this.m_filterGrid.BackgroundColor = System.Drawing.Color.White;
            this.m_filterGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_filterGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FieldCol,
            this.SortCol,
            this.CondCol,
            this.CondOr1Col,
            this.CondOr2Col});
            this.m_filterGrid.MultiSelect = false;
            this.m_filterGrid.Name = "m_filterGrid";
            this.m_filterGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_filterGrid_CellDoubleClick);
            this.m_filterGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_filterGrid_KeyDown);
            // 
            // FieldCol
            // 
            resources.ApplyResources(this.FieldCol, "FieldCol");
            this.FieldCol.Name = "FieldCol";
            // 
            // SortCol
            // 
            resources.ApplyResources(this.SortCol, "SortCol");
            this.SortCol.Name = "SortCol";
            // 
            // CondCol
            // 
            resources.ApplyResources(this.CondCol, "CondCol");
            this.CondCol.Name = "CondCol";
            this.CondCol.ReadOnly = true;
            this.CondCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CondOr1Col
            // 
            resources.ApplyResources(this.CondOr1Col, "CondOr1Col");
            this.CondOr1Col.Name = "CondOr1Col";
            this.CondOr1Col.ReadOnly = true;
            this.CondOr1Col.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // CondOr2Col
            // 
            resources.ApplyResources(this.CondOr2Col, "CondOr2Col");
            this.CondOr2Col.Name = "CondOr2Col";
            this.CondOr2Col.ReadOnly = true;
            this.CondOr2Col.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // FielterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.m_filterGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FielterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.m_filterGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
