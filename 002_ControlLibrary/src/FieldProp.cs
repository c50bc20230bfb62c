/*
 * Edits one report field in a modal dialog. The caption is shown in a text box and copied back to
 * the field only when OK is pressed. The three buttons open Bill_PrintFieldProp on the header,
 * data or footer format style. A style chosen there is written to the field as soon as that
 * sub-dialog returns OK, so pressing Cancel here afterwards does not undo it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataAccess.RT;

namespace ControlLibrary
{
    public class FieldProp : BaseForm
    {
        /// <summary>
        /// The field being edited; only the second constructor sets it.
        /// </summary>
        public DataAccess.RT.Field m_Field;

        private IContainer components;

        private GroupBox groupBox3;
        private Label label2;
        public TextBox CaptionTextBox;
        private Button CancelBtn;
        private Button OkBtn;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Button FormatHeaderButton;
        private Button FormatDataButton;
        private Button FormatFooterButton;


        public FieldProp()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The caption text box exists only after InitializeComponent has run, so the text is
        /// filled in afterwards.
        /// </summary>
        public FieldProp(DataAccess.RT.Field fld)
        {
            m_Field = fld;
            InitializeComponent();
            CaptionTextBox.Text = fld.m_FieldCaption;
        }

        /// <summary>
        /// Setting DialogResult before closing lets the caller of ShowDialog tell OK from Cancel;
        /// only this path stores the caption.
        /// </summary>
        private void OkBtn_Click(object sender, EventArgs e)
        {
            m_Field.m_FieldCaption = CaptionTextBox.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Each format button passes the current style in and stores the sub-dialog's m_formatStyle
        /// only when it returns OK.
        /// </summary>
        private void FormatHeaderButton_Click(object sender, EventArgs e)
        {
            Bill_PrintFieldProp frm = new Bill_PrintFieldProp(m_Field.m_HeaderFormatStyle);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                m_Field.m_HeaderFormatStyle = frm.m_formatStyle;
            }
        }

        private void FormatDataButton_Click(object sender, EventArgs e)
        {
            Bill_PrintFieldProp frm = new Bill_PrintFieldProp(m_Field.m_DataFormatStyle);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                m_Field.m_DataFormatStyle = frm.m_formatStyle;
            }
        }

        private void FormatFooterButton_Click(object sender, EventArgs e)
        {
            Bill_PrintFieldProp frm = new Bill_PrintFieldProp(m_Field.m_FooterFormatStyle);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                m_Field.m_FooterFormatStyle = frm.m_formatStyle;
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

        /// <summary>
        /// Builds the controls and applies their positions and texts from the DialogLayouts
        /// resources, with layout suspended while children are added.
        /// </summary>
        private void InitializeComponent()
        {
            CodeResources resources = DialogLayouts.FieldProp();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.FormatHeaderButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.CaptionTextBox = new System.Windows.Forms.TextBox();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OkBtn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.FormatDataButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.FormatFooterButton = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.FormatHeaderButton);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // FormatHeaderButton
            // 
            resources.ApplyResources(this.FormatHeaderButton, "FormatHeaderButton");
            this.FormatHeaderButton.Name = "FormatHeaderButton";
            this.FormatHeaderButton.UseVisualStyleBackColor = true;
            this.FormatHeaderButton.Click += new System.EventHandler(this.FormatHeaderButton_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // CaptionTextBox
            // 
            resources.ApplyResources(this.CaptionTextBox, "CaptionTextBox");
            this.CaptionTextBox.Name = "CaptionTextBox";
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // OkBtn
            // 
            resources.ApplyResources(this.OkBtn, "OkBtn");
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.UseVisualStyleBackColor = true;
            this.OkBtn.Click += new System.EventHandler(this.OkBtn_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.FormatDataButton);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // FormatDataButton
            // 
            resources.ApplyResources(this.FormatDataButton, "FormatDataButton");
            this.FormatDataButton.Name = "FormatDataButton";
            this.FormatDataButton.UseVisualStyleBackColor = true;
            this.FormatDataButton.Click += new System.EventHandler(this.FormatDataButton_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.FormatFooterButton);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // FormatFooterButton
            // 
            resources.ApplyResources(this.FormatFooterButton, "FormatFooterButton");
            this.FormatFooterButton.Name = "FormatFooterButton";
            this.FormatFooterButton.UseVisualStyleBackColor = true;
            this.FormatFooterButton.Click += new System.EventHandler(this.FormatFooterButton_Click);
            // 
            // FieldProp
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.CaptionTextBox);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FieldProp";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
