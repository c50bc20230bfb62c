/*
 * A WinForms page-setup dialog that edits a BaseReport it is given: the font button writes the
 * chosen font back into the report, and button4 builds or refreshes the report's header design and
 * opens it in a CouponDesign dialog. The four image buttons only load a picked file into their own
 * picture box, and the paper-kind combo shows or hides the custom page-size panel. Most controls
 * are public fields, so code outside the form can read and set the margins, orientation and images
 * directly. FontBtn_Click and button4_Click need the constructor that takes a BaseReport.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DataAccess;

namespace ControlLibrary
{
	public class PageSetupForm : BaseForm
	{
		/// <summary>
		/// The report whose font and header design are changed in place; null when the
		/// parameterless constructor is used.
		/// </summary>
		private BaseReport m_BaseReport;
		private System.ComponentModel.IContainer components;

		public PageSetupForm()
		{
			InitializeComponent();
		}
		public PageSetupForm(BaseReport baseReport)
		{
			m_BaseReport = baseReport;
			InitializeComponent();
		}       		
		
		void CancelBtn_Click(object sender, EventArgs e)
		{
			Close();						
		}

		void InserImage_RepHeader_Btn_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			// A single filter entry whose pattern matches both .bmp and .jpg files.
			dlg.Filter = "*.bmp;*.jpg|*.bmp;*.jpg";
			if (dlg.ShowDialog() == DialogResult.OK)
			{				
				// ImageLocation makes the PictureBox load the image from the chosen path.
				ReportHeaderImageBox.ImageLocation = dlg.FileName;
			}
			else
			{
				// Cancelling clears any image shown before instead of keeping it.
				ReportHeaderImageBox.Image = null;
			}
			// The dialog is made on each click and is not added to components, so it is disposed
			// here.
			dlg.Dispose();
		}

		void InserImage_RepPhooter_Btn_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "*.bmp;*.jpg|*.bmp;*.jpg";
			if (dlg.ShowDialog() == DialogResult.OK)
			{				
				ReportFooterImageBox.ImageLocation = dlg.FileName;
			}
			else
			{
				ReportFooterImageBox.Image = null;
			}	
			dlg.Dispose();
		}

		void InserImage_PageHeader_Btn_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "*.bmp;*.jpg|*.bmp;*.jpg";
			if (dlg.ShowDialog() == DialogResult.OK)
			{				
				PageHeaderImageBox.ImageLocation = dlg.FileName;
			}
			else
			{
				PageHeaderImageBox.Image = null;
			}	
			dlg.Dispose();
		}

		void InserImage_PagePhooter_Btn_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "*.bmp;*.jpg|*.bmp;*.jpg";
			if (dlg.ShowDialog() == DialogResult.OK)
			{				
				PageFooterImageBox.ImageLocation = dlg.FileName;
			}
			else
			{
				PageFooterImageBox.Image = null;
			}
			dlg.Dispose();			
		}
		/// <summary>
		/// The dialog starts from the report's current font, so pressing OK without a change keeps
		/// it; cancelling leaves m_BaseReport.m_Font as it was.
		/// </summary>
		void FontBtn_Click(object sender, EventArgs e)
		{
			FontDialog dlg = new FontDialog();
			dlg.Font = m_BaseReport.m_Font; 
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				m_BaseReport.m_Font = dlg.Font;
			}
		}

		void button4_Click(object sender, EventArgs e)
		{
			disghnclass disghnclasslocal = new DataAccess.disghnclass();
			var fD = disghnclasslocal.Avfield;
						
			// The report's options form fills the new design object, and the returned object
			// replaces the local reference.
			disghnclasslocal=	m_BaseReport.m_ReportOptionsForm.GetFieldOfDesigneClass(disghnclasslocal);
			// These fixed sizes only reach the dialog in the first branch; the else branch swaps
			// in the stored design, which keeps its own sizes.
			disghnclasslocal.Pagehieght = 200;
			disghnclasslocal.Pagewidth = 800;
			// On the first use the new design is stored after the dialog closes, whatever the
			// dialog result.
			if(m_BaseReport.m_HeaderDesigne == null)
			{
				CouponDesign cd1 = new CouponDesign(disghnclasslocal);
				cd1.ShowDialog();
				m_BaseReport.m_HeaderDesigne = disghnclasslocal;
			}
			else
			{
				// On later uses the stored design is kept and only its Avfield is refreshed from
				// the new object; that stored object is then passed to the dialog.
				m_BaseReport.m_HeaderDesigne.Avfield = disghnclasslocal.Avfield;
				disghnclasslocal = m_BaseReport.m_HeaderDesigne;
				CouponDesign cd1 = new CouponDesign(disghnclasslocal);
				cd1.ShowDialog();
				m_BaseReport.m_HeaderDesigne = disghnclasslocal;				
			}
		}

		void PaperKindcmb_SelectedIndexChanged(object sender, EventArgs e)
		{
            // Index 0 is the only entry that shows the custom width and height boxes; every other
            // paper kind hides them.
            if (PaperKindcmb.SelectedIndex ==  0)
            {
                PageSizePanel.Visible = true;
            }
            else
            {
                PageSizePanel.Visible = false;
            }
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			CodeResources resources = DialogLayouts.PageSetupForm();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.MM2label = new System.Windows.Forms.Label();
			this.MMlabel = new System.Windows.Forms.Label();
			this.PaperKindcmb = new System.Windows.Forms.ComboBox();
			this.FontBtn = new System.Windows.Forms.Button();
			this.PageFooterImageBox = new System.Windows.Forms.PictureBox();
			this.ReportFooterImageBox = new System.Windows.Forms.PictureBox();
			this.PageHeaderImageBox = new System.Windows.Forms.PictureBox();
			this.ReportHeaderImageBox = new System.Windows.Forms.PictureBox();
			this.InserImage_PagePhooter_Btn = new System.Windows.Forms.Button();
			this.InserImage_RepPhooter_Btn = new System.Windows.Forms.Button();
			this.InserImage_PageHeader_Btn = new System.Windows.Forms.Button();
			this.InserImage_RepHeader_Btn = new System.Windows.Forms.Button();
			this.marginlabel = new System.Windows.Forms.Label();
			this.MarginBottomTxt = new ControlLibrary.NumberEditBox();
			this.MarginLeftTxt = new ControlLibrary.NumberEditBox();
			this.MarginTopTxt = new ControlLibrary.NumberEditBox();
			this.LineHeightTxt = new ControlLibrary.NumberEditBox();
			this.MarginRightTxt = new ControlLibrary.NumberEditBox();
			this.buttonmarginlabel = new System.Windows.Forms.Label();
			this.repheaderandfooterlabel = new System.Windows.Forms.Label();
			this.papersizelabel = new System.Windows.Forms.Label();
			this.pageheaderandfooterlabel = new System.Windows.Forms.Label();
			this.footerlabel = new System.Windows.Forms.Label();
			this.headerlabel = new System.Windows.Forms.Label();
			this.leftmarginlabel = new System.Windows.Forms.Label();
			this.topmarginlabel = new System.Windows.Forms.Label();
			this.lineHieghtlabel1 = new System.Windows.Forms.Label();
			this.rightmarginlabel = new System.Windows.Forms.Label();
			this.PageLand = new System.Windows.Forms.GroupBox();
			this.Landscape = new System.Windows.Forms.RadioButton();
			this.Portrait = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.numberEditBox1 = new ControlLibrary.NumberEditBox();
			this.numberEditBox2 = new ControlLibrary.NumberEditBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.PageSizePanel = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.PageFooterImageBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ReportFooterImageBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PageHeaderImageBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ReportHeaderImageBox)).BeginInit();
			this.PageLand.SuspendLayout();
			this.PageSizePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// CancelBtn
			// 
			resources.ApplyResources(this.CancelBtn, "CancelBtn");
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.UseVisualStyleBackColor = true;
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// button4
			// 
			resources.ApplyResources(this.button4, "button4");
			this.button4.Name = "button4";
			this.button4.UseVisualStyleBackColor = true;
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// MM2label
			// 
			resources.ApplyResources(this.MM2label, "MM2label");
			this.MM2label.Name = "MM2label";
			// 
			// MMlabel
			// 
			resources.ApplyResources(this.MMlabel, "MMlabel");
			this.MMlabel.Name = "MMlabel";
			// 
			// PaperKindcmb
			// 
			resources.ApplyResources(this.PaperKindcmb, "PaperKindcmb");
			this.PaperKindcmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PaperKindcmb.DropDownWidth = 200;
			this.PaperKindcmb.FormattingEnabled = true;
			this.PaperKindcmb.Items.AddRange(new object[] {
            resources.GetString("PaperKindcmb.Items"),
            resources.GetString("PaperKindcmb.Items1"),
            resources.GetString("PaperKindcmb.Items2"),
            resources.GetString("PaperKindcmb.Items3"),
            resources.GetString("PaperKindcmb.Items4"),
            resources.GetString("PaperKindcmb.Items5"),
            resources.GetString("PaperKindcmb.Items6"),
            resources.GetString("PaperKindcmb.Items7"),
            resources.GetString("PaperKindcmb.Items8"),
            resources.GetString("PaperKindcmb.Items9"),
            resources.GetString("PaperKindcmb.Items10"),
            resources.GetString("PaperKindcmb.Items11"),
            resources.GetString("PaperKindcmb.Items12"),
            resources.GetString("PaperKindcmb.Items13"),
            resources.GetString("PaperKindcmb.Items14")});
			this.PaperKindcmb.Name = "PaperKindcmb";
			this.PaperKindcmb.SelectedIndexChanged += new System.EventHandler(this.PaperKindcmb_SelectedIndexChanged);
			// 
			// FontBtn
			// 
			resources.ApplyResources(this.FontBtn, "FontBtn");
			this.FontBtn.Name = "FontBtn";
			this.FontBtn.UseVisualStyleBackColor = true;
			this.FontBtn.Click += new System.EventHandler(this.FontBtn_Click);
			// 
			// PageFooterImageBox
			// 
			resources.ApplyResources(this.PageFooterImageBox, "PageFooterImageBox");
			this.PageFooterImageBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PageFooterImageBox.Name = "PageFooterImageBox";
			this.PageFooterImageBox.TabStop = false;
			// 
			// ReportFooterImageBox
			// 
			resources.ApplyResources(this.ReportFooterImageBox, "ReportFooterImageBox");
			this.ReportFooterImageBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ReportFooterImageBox.Name = "ReportFooterImageBox";
			this.ReportFooterImageBox.TabStop = false;
			// 
			// PageHeaderImageBox
			// 
			resources.ApplyResources(this.PageHeaderImageBox, "PageHeaderImageBox");
			this.PageHeaderImageBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PageHeaderImageBox.Name = "PageHeaderImageBox";
			this.PageHeaderImageBox.TabStop = false;
			// 
			// ReportHeaderImageBox
			// 
			resources.ApplyResources(this.ReportHeaderImageBox, "ReportHeaderImageBox");
			this.ReportHeaderImageBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ReportHeaderImageBox.Name = "ReportHeaderImageBox";
			this.ReportHeaderImageBox.TabStop = false;
			// 
			// InserImage_PagePhooter_Btn
			// 
			resources.ApplyResources(this.InserImage_PagePhooter_Btn, "InserImage_PagePhooter_Btn");
			this.InserImage_PagePhooter_Btn.Name = "InserImage_PagePhooter_Btn";
			this.InserImage_PagePhooter_Btn.UseVisualStyleBackColor = true;
			this.InserImage_PagePhooter_Btn.Click += new System.EventHandler(this.InserImage_PagePhooter_Btn_Click);
			// 
			// InserImage_RepPhooter_Btn
			// 
			resources.ApplyResources(this.InserImage_RepPhooter_Btn, "InserImage_RepPhooter_Btn");
			this.InserImage_RepPhooter_Btn.Name = "InserImage_RepPhooter_Btn";
			this.InserImage_RepPhooter_Btn.UseVisualStyleBackColor = true;
			this.InserImage_RepPhooter_Btn.Click += new System.EventHandler(this.InserImage_RepPhooter_Btn_Click);
			// 
			// InserImage_PageHeader_Btn
			// 
			resources.ApplyResources(this.InserImage_PageHeader_Btn, "InserImage_PageHeader_Btn");
			this.InserImage_PageHeader_Btn.Name = "InserImage_PageHeader_Btn";
			this.InserImage_PageHeader_Btn.UseVisualStyleBackColor = true;
			this.InserImage_PageHeader_Btn.Click += new System.EventHandler(this.InserImage_PageHeader_Btn_Click);
			// 
			// InserImage_RepHeader_Btn
			// 
			resources.ApplyResources(this.InserImage_RepHeader_Btn, "InserImage_RepHeader_Btn");
			this.InserImage_RepHeader_Btn.Name = "InserImage_RepHeader_Btn";
			this.InserImage_RepHeader_Btn.UseVisualStyleBackColor = true;
			this.InserImage_RepHeader_Btn.Click += new System.EventHandler(this.InserImage_RepHeader_Btn_Click);
			// 
			// marginlabel
			// 
			resources.ApplyResources(this.marginlabel, "marginlabel");
			this.marginlabel.Name = "marginlabel";
			// 
			// MarginBottomTxt
			// 
			resources.ApplyResources(this.MarginBottomTxt, "MarginBottomTxt");
			this.MarginBottomTxt.Name = "MarginBottomTxt";
			// 
			// MarginLeftTxt
			// 
			resources.ApplyResources(this.MarginLeftTxt, "MarginLeftTxt");
			this.MarginLeftTxt.Name = "MarginLeftTxt";
			// 
			// MarginTopTxt
			// 
			resources.ApplyResources(this.MarginTopTxt, "MarginTopTxt");
			this.MarginTopTxt.Name = "MarginTopTxt";
			// 
			// LineHeightTxt
			// 
			resources.ApplyResources(this.LineHeightTxt, "LineHeightTxt");
			this.LineHeightTxt.Name = "LineHeightTxt";
			// 
			// MarginRightTxt
			// 
			resources.ApplyResources(this.MarginRightTxt, "MarginRightTxt");
			this.MarginRightTxt.Name = "MarginRightTxt";
			// 
			// buttonmarginlabel
			// 
			resources.ApplyResources(this.buttonmarginlabel, "buttonmarginlabel");
			this.buttonmarginlabel.Name = "buttonmarginlabel";
			// 
			// repheaderandfooterlabel
			// 
			resources.ApplyResources(this.repheaderandfooterlabel, "repheaderandfooterlabel");
			this.repheaderandfooterlabel.Name = "repheaderandfooterlabel";
			// 
			// papersizelabel
			// 
			resources.ApplyResources(this.papersizelabel, "papersizelabel");
			this.papersizelabel.Name = "papersizelabel";
			// 
			// pageheaderandfooterlabel
			// 
			resources.ApplyResources(this.pageheaderandfooterlabel, "pageheaderandfooterlabel");
			this.pageheaderandfooterlabel.Name = "pageheaderandfooterlabel";
			// 
			// footerlabel
			// 
			resources.ApplyResources(this.footerlabel, "footerlabel");
			this.footerlabel.Name = "footerlabel";
			// 
			// headerlabel
			// 
			resources.ApplyResources(this.headerlabel, "headerlabel");
			this.headerlabel.Name = "headerlabel";
			// 
			// leftmarginlabel
			// 
			resources.ApplyResources(this.leftmarginlabel, "leftmarginlabel");
			this.leftmarginlabel.Name = "leftmarginlabel";
			// 
			// topmarginlabel
			// 
			resources.ApplyResources(this.topmarginlabel, "topmarginlabel");
			this.topmarginlabel.Name = "topmarginlabel";
			// 
			// lineHieghtlabel1
			// 
			resources.ApplyResources(this.lineHieghtlabel1, "lineHieghtlabel1");
			this.lineHieghtlabel1.Name = "lineHieghtlabel1";
			// 
			// rightmarginlabel
			// 
			resources.ApplyResources(this.rightmarginlabel, "rightmarginlabel");
			this.rightmarginlabel.Name = "rightmarginlabel";
			// 
			// PageLand
			// 
			resources.ApplyResources(this.PageLand, "PageLand");
			this.PageLand.Controls.Add(this.Landscape);
			this.PageLand.Controls.Add(this.Portrait);
			this.PageLand.Name = "PageLand";
			this.PageLand.TabStop = false;
			// 
			// Landscape
			// 
			resources.ApplyResources(this.Landscape, "Landscape");
			this.Landscape.Name = "Landscape";
			this.Landscape.UseVisualStyleBackColor = true;
			// 
			// Portrait
			// 
			resources.ApplyResources(this.Portrait, "Portrait");
			this.Portrait.Checked = true;
			this.Portrait.Name = "Portrait";
			this.Portrait.TabStop = true;
			this.Portrait.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// numberEditBox1
			// 
			resources.ApplyResources(this.numberEditBox1, "numberEditBox1");
			this.numberEditBox1.Name = "numberEditBox1";
			// 
			// numberEditBox2
			// 
			resources.ApplyResources(this.numberEditBox2, "numberEditBox2");
			this.numberEditBox2.Name = "numberEditBox2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// PageSizePanel
			// 
			this.PageSizePanel.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
			this.PageSizePanel.Controls.Add(this.label5);
			this.PageSizePanel.Controls.Add(this.label1);
			this.PageSizePanel.Controls.Add(this.label3);
			this.PageSizePanel.Controls.Add(this.label2);
			this.PageSizePanel.Controls.Add(this.label4);
			this.PageSizePanel.Controls.Add(this.numberEditBox1);
			this.PageSizePanel.Controls.Add(this.numberEditBox2);
			resources.ApplyResources(this.PageSizePanel, "PageSizePanel");
			this.PageSizePanel.Name = "PageSizePanel";
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.SystemColors.HighlightText;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// PageSetupForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.PageSizePanel);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.MM2label);
			this.Controls.Add(this.MMlabel);
			this.Controls.Add(this.PaperKindcmb);
			this.Controls.Add(this.FontBtn);
			this.Controls.Add(this.PageFooterImageBox);
			this.Controls.Add(this.ReportFooterImageBox);
			this.Controls.Add(this.PageHeaderImageBox);
			this.Controls.Add(this.ReportHeaderImageBox);
			this.Controls.Add(this.InserImage_PagePhooter_Btn);
			this.Controls.Add(this.InserImage_RepPhooter_Btn);
			this.Controls.Add(this.InserImage_PageHeader_Btn);
			this.Controls.Add(this.InserImage_RepHeader_Btn);
			this.Controls.Add(this.marginlabel);
			this.Controls.Add(this.MarginBottomTxt);
			this.Controls.Add(this.MarginLeftTxt);
			this.Controls.Add(this.MarginTopTxt);
			this.Controls.Add(this.LineHeightTxt);
			this.Controls.Add(this.MarginRightTxt);
			this.Controls.Add(this.buttonmarginlabel);
			this.Controls.Add(this.repheaderandfooterlabel);
			this.Controls.Add(this.papersizelabel);
			this.Controls.Add(this.pageheaderandfooterlabel);
			this.Controls.Add(this.footerlabel);
			this.Controls.Add(this.headerlabel);
			this.Controls.Add(this.leftmarginlabel);
			this.Controls.Add(this.topmarginlabel);
			this.Controls.Add(this.lineHieghtlabel1);
			this.Controls.Add(this.rightmarginlabel);
			this.Controls.Add(this.PageLand);
			this.Controls.Add(this.CancelBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PageSetupForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.PageFooterImageBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ReportFooterImageBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PageHeaderImageBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ReportHeaderImageBox)).EndInit();
			this.PageLand.ResumeLayout(false);
			this.PageLand.PerformLayout();
			this.PageSizePanel.ResumeLayout(false);
			this.PageSizePanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.Button CancelBtn;
		public System.Windows.Forms.Button button4;
		public System.Windows.Forms.Label MM2label;
		public System.Windows.Forms.Label MMlabel;
		public System.Windows.Forms.ComboBox PaperKindcmb;
		public System.Windows.Forms.Button FontBtn;
		public System.Windows.Forms.PictureBox PageFooterImageBox;
		public System.Windows.Forms.PictureBox ReportFooterImageBox;
		public System.Windows.Forms.PictureBox PageHeaderImageBox;
		public System.Windows.Forms.PictureBox ReportHeaderImageBox;
		public System.Windows.Forms.Button InserImage_PagePhooter_Btn;
		public System.Windows.Forms.Button InserImage_RepPhooter_Btn;
		public System.Windows.Forms.Button InserImage_PageHeader_Btn;
		public System.Windows.Forms.Button InserImage_RepHeader_Btn;
		public System.Windows.Forms.Label marginlabel;
		public NumberEditBox MarginBottomTxt;
		public NumberEditBox MarginLeftTxt;
		public NumberEditBox MarginTopTxt;
		public NumberEditBox LineHeightTxt;
		public NumberEditBox MarginRightTxt;
		public System.Windows.Forms.Label buttonmarginlabel;
		public System.Windows.Forms.Label repheaderandfooterlabel;
		public System.Windows.Forms.Label papersizelabel;
		public System.Windows.Forms.Label pageheaderandfooterlabel;
		public System.Windows.Forms.Label footerlabel;
		public System.Windows.Forms.Label headerlabel;
		public System.Windows.Forms.Label leftmarginlabel;
		public System.Windows.Forms.Label topmarginlabel;
		public System.Windows.Forms.Label lineHieghtlabel1;
		public System.Windows.Forms.Label rightmarginlabel;
		public System.Windows.Forms.GroupBox PageLand;
		public System.Windows.Forms.RadioButton Landscape;
		public System.Windows.Forms.RadioButton Portrait;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		public NumberEditBox numberEditBox1;
		public NumberEditBox numberEditBox2;
		public System.Windows.Forms.Label label3;
		public System.Windows.Forms.Label label4;
		/// <summary>
		/// This panel stays private, and only the paper-kind combo changes whether it is visible.
		/// </summary>
		private System.Windows.Forms.Panel PageSizePanel;
		private System.Windows.Forms.Label label5;
	}
}
