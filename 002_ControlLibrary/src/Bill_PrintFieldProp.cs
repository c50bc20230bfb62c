/*
 * A modal WinForms dialog that edits one formatting row: the font, the value format, the text
 * alignment, four border sides, the border colour and width, and the fill and text colours. The
 * constructors store the row, fill the alignment list, then copy the row's columns into the
 * controls through FillFormatStyle. While the dialog is open, the controls themselves hold the
 * edited state: the label border styles, the panel back colours and the sample text box font.
 * Okbutton_Click writes that state back into the row through ReadFormatStyle, creating the row
 * from the "FormatStyle" schema if none was given. Cancel closes without writing anything.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ControlLibrary
{
	public class Bill_PrintFieldProp : System.Windows.Forms.Form
	{
		/// <summary>
		/// The row being edited. It is public so the caller can read it after OK, which matters
		/// most when the dialog created the row itself.
		/// </summary>
		public System.Data.DataRow m_formatStyle;


		private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label RightLabel;
        private System.Windows.Forms.Label LeftLabel;
        private System.Windows.Forms.Label DownLable;
        private System.Windows.Forms.Label TopLabel;
        private System.Windows.Forms.NumericUpDown BorderWidth;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button BorderDown;
        private System.Windows.Forms.Button BorderUp;
        private System.Windows.Forms.Button BorderLeft;
        private System.Windows.Forms.Button BorderRight;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Panel BackColorpanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button FontBtn;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox ValueFComboBox;
        private System.Windows.Forms.ComboBox TextAComboBox;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button Cancelbutton;
        private System.Windows.Forms.Button Okbutton;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox sampleTextBox;
        private System.Windows.Forms.Panel ForeColorpanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel BorderColorpanel;
        private System.Windows.Forms.Label label4;
		/// <summary>
		/// This constructor leaves m_formatStyle null, so the controls keep their designer defaults
		/// and OK builds a new row.
		/// </summary>
		public Bill_PrintFieldProp()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			fillTextAComboBox();
		}

		/// <summary>
		/// InitializeComponent must run first because the next two calls touch controls. The
		/// alignment items must exist before FillFormatStyle sets SelectedIndex.
		/// </summary>
		public Bill_PrintFieldProp(DataRow formatStyle)
		{
			m_formatStyle = formatStyle;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            fillTextAComboBox();

			FillFormatStyle( );
		}

        
        /// <summary>
        /// A call with only a row binds to the one-argument constructor above, since C# prefers the
        /// overload that omits no optional parameters.
        /// </summary>
        public Bill_PrintFieldProp(DataRow formatStyle,ArrayList valueFormatItems=null)
		{
			m_formatStyle = formatStyle;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Extra formats are appended after the designer's fixed list. Null adds nothing.
            if (valueFormatItems != null)
            {
                foreach (object o in valueFormatItems)
                {
                    ValueFComboBox.Items.Add(o);
                }
            }
            fillTextAComboBox();

			FillFormatStyle( );
		}

		/// <summary>
		/// Copies the row into the controls. Only Font and ValueFormat are checked for null; the
		/// other columns are cast straight to int.
		/// </summary>
		private void FillFormatStyle( )
		{
			if( m_formatStyle==null)
				return;

            // The font is stored as a FontConverter string. A string that does not parse is
            // swallowed, and the sample keeps its current font.
            if (!m_formatStyle.IsNull("Font") && (string)m_formatStyle["Font"] != "")
            {
                try
                {
                    FontConverter fc = new FontConverter();
                    Font ft  = fc.ConvertFromString((string)m_formatStyle["Font"]) as Font;
                    sampleTextBox.Font = ft;
                }
                catch
                {
                }
            }

            ValueFComboBox.Text = m_formatStyle.IsNull("ValueFormat") ? "" : (string)m_formatStyle["ValueFormat"];
			// TextAlign is an index into the 12 items added by fillTextAComboBox. For example, 4
			// selects MiddleCenter.
			TextAComboBox.SelectedIndex = (int)m_formatStyle["TextAlign"];

			// Bit 1 is top, 2 is bottom, 4 is right and 8 is left. For example, 5 (1|4) shows the
			// top and right lines and hides the bottom and left.
			int borderFlag=(int)m_formatStyle["Border"];
			if( (borderFlag & 1) ==0)
				TopLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
			else
				TopLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			if( (borderFlag & 2) ==0)
				DownLable.BorderStyle = System.Windows.Forms.BorderStyle.None;
			else
				DownLable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			if( (borderFlag & 4) ==0)
				RightLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
			else
				RightLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			if( (borderFlag & 8) ==0)
				LeftLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
			else
				LeftLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			// Colours are stored as ARGB ints, and Color.FromArgb(int) turns them back into
			// colours.
			BorderColorpanel.BackColor=Color.FromArgb((int)m_formatStyle["BorderColor"]);
			// NumericUpDown rejects values outside its Minimum..Maximum range, which the designer
			// leaves at the defaults of 0 to 100.
			BorderWidth.Value=(int)m_formatStyle["BorderWidth"];

            BackColorpanel.BackColor = Color.FromArgb((int)m_formatStyle["BackColor"]);
            ForeColorpanel.BackColor = Color.FromArgb((int)m_formatStyle["ForeColor"]);
		}
		

  		/// <summary>
  		/// The position of each item is the value saved as TextAlign (0 to 11), so inserting or
  		/// reordering items changes the meaning of rows already stored.
  		/// </summary>
  		private void fillTextAComboBox()
		{
			this.TextAComboBox.Items.Add(ResourceTools.GetString("TopLeft"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("TopCenter"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("TopRight"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("MiddleLeft"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("MiddleCenter"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("MiddleRight"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("BottomLeft"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("BottomCenter"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("BottomRight"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("TopJustify"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("MiddleJustify"));
			this.TextAComboBox.Items.Add(ResourceTools.GetString("BottomJustify"));

		}
		/// <summary>
		/// Writes the controls back into the row. A row made here gets a new Guid but is detached,
		/// because NewRow does not add it to the table.
		/// </summary>
		private void ReadFormatStyle()
		{
			if( m_formatStyle==null)
			{
				DataTable table=DataAccess.DbTools.GetTableSchema("FormatStyle");
				m_formatStyle=table.NewRow();
				m_formatStyle["Guid"]=Guid.NewGuid();
			}
            FontConverter fc = new FontConverter();
            m_formatStyle["Font"] = fc.ConvertToString(sampleTextBox.Font);
            m_formatStyle["ValueFormat"] = ValueFComboBox.Text;
			// This is -1 when nothing was chosen, as happens when the dialog started without a
			// row.
			m_formatStyle["TextAlign"]= TextAComboBox.SelectedIndex;
			// Rebuilds the same mask that FillFormatStyle reads. For example, top and left shown
			// give 1|8 = 9.
			int borderFlag=0;
			if( this.TopLabel.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
				borderFlag |=1;
			if( this.DownLable.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
				borderFlag |=2;
			if( this.RightLabel.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
				borderFlag |=4;
			if( this.LeftLabel.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
				borderFlag |=8;
			m_formatStyle["Border"]=borderFlag;
			m_formatStyle["BorderColor"]=this.BorderColorpanel.BackColor.ToArgb();
			// NumericUpDown.Value is a decimal, so the column receives a decimal.
			m_formatStyle["BorderWidth"]=this.BorderWidth.Value;
            m_formatStyle["BackColor"] = BackColorpanel.BackColor.ToArgb();
            m_formatStyle["ForeColor"] = ForeColorpanel.BackColor.ToArgb();
		}


		/// <summary>
		/// The row is filled before DialogResult is set, so it is complete when the ShowDialog call
		/// returns to the caller.
		/// </summary>
		private void Okbutton_Click(object sender, System.EventArgs e)
		{
			ReadFormatStyle();
			this.DialogResult=DialogResult.OK;
			this.Close();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Closes without calling ReadFormatStyle, so the row keeps the values it had before the
		/// dialog opened.
		/// </summary>
		private void Cancelbutton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.BorderColorpanel = new System.Windows.Forms.Panel();
            this.RightLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.LeftLabel = new System.Windows.Forms.Label();
            this.DownLable = new System.Windows.Forms.Label();
            this.TopLabel = new System.Windows.Forms.Label();
            this.BorderWidth = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.BorderDown = new System.Windows.Forms.Button();
            this.BorderUp = new System.Windows.Forms.Button();
            this.BorderLeft = new System.Windows.Forms.Button();
            this.BorderRight = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.BackColorpanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.ForeColorpanel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.FontBtn = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.ValueFComboBox = new System.Windows.Forms.ComboBox();
            this.TextAComboBox = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.Cancelbutton = new System.Windows.Forms.Button();
            this.Okbutton = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.sampleTextBox = new System.Windows.Forms.TextBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BorderWidth)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.BorderColorpanel);
            this.groupBox2.Controls.Add(this.RightLabel);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.LeftLabel);
            this.groupBox2.Controls.Add(this.DownLable);
            this.groupBox2.Controls.Add(this.TopLabel);
            this.groupBox2.Controls.Add(this.BorderWidth);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.BorderDown);
            this.groupBox2.Controls.Add(this.BorderUp);
            this.groupBox2.Controls.Add(this.BorderLeft);
            this.groupBox2.Controls.Add(this.BorderRight);
            this.groupBox2.Location = new System.Drawing.Point(12, 29);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.groupBox2.Size = new System.Drawing.Size(209, 218);
            this.groupBox2.TabIndex = 44;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "خصائص الحواف ";
            // 
            // BorderColorpanel
            // 
            this.BorderColorpanel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.BorderColorpanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.BorderColorpanel.Location = new System.Drawing.Point(98, 182);
            this.BorderColorpanel.Name = "BorderColorpanel";
            this.BorderColorpanel.Size = new System.Drawing.Size(22, 22);
            this.BorderColorpanel.TabIndex = 9;
            this.BorderColorpanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BorderColorpanel_MouseClick);
            // 
            // RightLabel
            // 
            this.RightLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RightLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.RightLabel.Location = new System.Drawing.Point(125, 47);
            this.RightLabel.Name = "RightLabel";
            this.RightLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RightLabel.Size = new System.Drawing.Size(2, 40);
            this.RightLabel.TabIndex = 33;
            // 
            // label4
            // 
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(131, 182);
            this.label4.Name = "label4";
            this.label4.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label4.Size = new System.Drawing.Size(59, 23);
            this.label4.TabIndex = 8;
            this.label4.Text = "لون الحواف";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // LeftLabel
            // 
            this.LeftLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LeftLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LeftLabel.Location = new System.Drawing.Point(72, 47);
            this.LeftLabel.Name = "LeftLabel";
            this.LeftLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LeftLabel.Size = new System.Drawing.Size(2, 40);
            this.LeftLabel.TabIndex = 32;
            // 
            // DownLable
            // 
            this.DownLable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DownLable.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.DownLable.Location = new System.Drawing.Point(72, 85);
            this.DownLable.Name = "DownLable";
            this.DownLable.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DownLable.Size = new System.Drawing.Size(55, 2);
            this.DownLable.TabIndex = 31;
            // 
            // TopLabel
            // 
            this.TopLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.TopLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.TopLabel.Location = new System.Drawing.Point(72, 47);
            this.TopLabel.Name = "TopLabel";
            this.TopLabel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TopLabel.Size = new System.Drawing.Size(55, 2);
            this.TopLabel.TabIndex = 30;
            // 
            // BorderWidth
            // 
            this.BorderWidth.Location = new System.Drawing.Point(64, 134);
            this.BorderWidth.Name = "BorderWidth";
            this.BorderWidth.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BorderWidth.Size = new System.Drawing.Size(53, 21);
            this.BorderWidth.TabIndex = 8;
            this.BorderWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(124, 136);
            this.label5.Name = "label5";
            this.label5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label5.Size = new System.Drawing.Size(69, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "عرض الحافة :";
            // 
            // BorderDown
            // 
            this.BorderDown.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BorderDown.Location = new System.Drawing.Point(70, 97);
            this.BorderDown.Name = "BorderDown";
            this.BorderDown.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BorderDown.Size = new System.Drawing.Size(57, 23);
            this.BorderDown.TabIndex = 6;
            this.BorderDown.Text = "أسفل";
            this.BorderDown.UseVisualStyleBackColor = true;
            this.BorderDown.Click += new System.EventHandler(this.BorderDown_Click);
            // 
            // BorderUp
            // 
            this.BorderUp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BorderUp.Location = new System.Drawing.Point(70, 19);
            this.BorderUp.Name = "BorderUp";
            this.BorderUp.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BorderUp.Size = new System.Drawing.Size(57, 23);
            this.BorderUp.TabIndex = 4;
            this.BorderUp.Text = "أعلى";
            this.BorderUp.UseVisualStyleBackColor = true;
            this.BorderUp.Click += new System.EventHandler(this.BorderUp_Click);
            // 
            // BorderLeft
            // 
            this.BorderLeft.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BorderLeft.Location = new System.Drawing.Point(7, 58);
            this.BorderLeft.Name = "BorderLeft";
            this.BorderLeft.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BorderLeft.Size = new System.Drawing.Size(57, 23);
            this.BorderLeft.TabIndex = 7;
            this.BorderLeft.Text = "يسار";
            this.BorderLeft.UseVisualStyleBackColor = true;
            this.BorderLeft.Click += new System.EventHandler(this.BorderLeft_Click);
            // 
            // BorderRight
            // 
            this.BorderRight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.BorderRight.Location = new System.Drawing.Point(133, 58);
            this.BorderRight.Name = "BorderRight";
            this.BorderRight.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BorderRight.Size = new System.Drawing.Size(57, 23);
            this.BorderRight.TabIndex = 5;
            this.BorderRight.Text = "يمين";
            this.BorderRight.UseVisualStyleBackColor = true;
            this.BorderRight.Click += new System.EventHandler(this.BorderRight_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.BackColorpanel);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Location = new System.Drawing.Point(227, 195);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.groupBox4.Size = new System.Drawing.Size(219, 52);
            this.groupBox4.TabIndex = 45;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "التعبئة";
            // 
            // BackColorpanel
            // 
            this.BackColorpanel.BackColor = System.Drawing.Color.White;
            this.BackColorpanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.BackColorpanel.Location = new System.Drawing.Point(93, 16);
            this.BackColorpanel.Name = "BackColorpanel";
            this.BackColorpanel.Size = new System.Drawing.Size(22, 22);
            this.BackColorpanel.TabIndex = 9;
            this.BackColorpanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BackColorpanel_MouseClick);
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(163, 16);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label1.Size = new System.Drawing.Size(59, 23);
            this.label1.TabIndex = 8;
            this.label1.Text = "لون التعبئة";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.ForeColorpanel);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.FontBtn);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.ValueFComboBox);
            this.groupBox3.Controls.Add(this.TextAComboBox);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Location = new System.Drawing.Point(227, 29);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.groupBox3.Size = new System.Drawing.Size(219, 165);
            this.groupBox3.TabIndex = 46;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "خصائص النص ";
            // 
            // ForeColorpanel
            // 
            this.ForeColorpanel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ForeColorpanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ForeColorpanel.Location = new System.Drawing.Point(115, 115);
            this.ForeColorpanel.Name = "ForeColorpanel";
            this.ForeColorpanel.Size = new System.Drawing.Size(22, 22);
            this.ForeColorpanel.TabIndex = 9;
            this.ForeColorpanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ForeColorpanel_MouseClick);
            // 
            // label3
            // 
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(148, 115);
            this.label3.Name = "label3";
            this.label3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label3.Size = new System.Drawing.Size(59, 23);
            this.label3.TabIndex = 8;
            this.label3.Text = "لون الخط";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label15.Location = new System.Drawing.Point(144, 50);
            this.label15.Name = "label15";
            this.label15.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label15.Size = new System.Drawing.Size(54, 13);
            this.label15.TabIndex = 12;
            this.label15.Text = "التنسيق :";
            // 
            // FontBtn
            // 
            this.FontBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.FontBtn.Location = new System.Drawing.Point(57, 18);
            this.FontBtn.Name = "FontBtn";
            this.FontBtn.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.FontBtn.Size = new System.Drawing.Size(81, 23);
            this.FontBtn.TabIndex = 10;
            this.FontBtn.Text = "اختيار...";
            this.FontBtn.UseVisualStyleBackColor = true;
            this.FontBtn.Click += new System.EventHandler(this.Font_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label14.Location = new System.Drawing.Point(144, 22);
            this.label14.Name = "label14";
            this.label14.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label14.Size = new System.Drawing.Size(35, 13);
            this.label14.TabIndex = 26;
            this.label14.Text = "الخط :";
            // 
            // ValueFComboBox
            // 
            this.ValueFComboBox.FormattingEnabled = true;
            this.ValueFComboBox.Items.AddRange(new object[] {
            "0,000",
            "0,000.0",
            "0,000.00",
            "0",
            "0.0",
            "0.00",
            "N0",
            "N2",
            "% 0.00",
            "% 0"});
            this.ValueFComboBox.Location = new System.Drawing.Point(7, 47);
            this.ValueFComboBox.Name = "ValueFComboBox";
            this.ValueFComboBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ValueFComboBox.Size = new System.Drawing.Size(130, 21);
            this.ValueFComboBox.TabIndex = 11;
            // 
            // TextAComboBox
            // 
            this.TextAComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TextAComboBox.FormattingEnabled = true;
            this.TextAComboBox.Location = new System.Drawing.Point(7, 77);
            this.TextAComboBox.Name = "TextAComboBox";
            this.TextAComboBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TextAComboBox.Size = new System.Drawing.Size(130, 21);
            this.TextAComboBox.TabIndex = 12;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label16.Location = new System.Drawing.Point(141, 81);
            this.label16.Name = "label16";
            this.label16.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label16.Size = new System.Drawing.Size(69, 13);
            this.label16.TabIndex = 10;
            this.label16.Text = "محاذاة النص :";
            // 
            // Cancelbutton
            // 
            this.Cancelbutton.Location = new System.Drawing.Point(23, 356);
            this.Cancelbutton.Name = "Cancelbutton";
            this.Cancelbutton.Size = new System.Drawing.Size(75, 23);
            this.Cancelbutton.TabIndex = 47;
            this.Cancelbutton.Text = "إلغاء الأمر";
            this.Cancelbutton.UseVisualStyleBackColor = true;
            this.Cancelbutton.Click += new System.EventHandler(this.Cancelbutton_Click);
            // 
            // Okbutton
            // 
            this.Okbutton.Location = new System.Drawing.Point(553, 355);
            this.Okbutton.Name = "Okbutton";
            this.Okbutton.Size = new System.Drawing.Size(75, 23);
            this.Okbutton.TabIndex = 47;
            this.Okbutton.Text = "موافق";
            this.Okbutton.UseVisualStyleBackColor = true;
            this.Okbutton.Click += new System.EventHandler(this.Okbutton_Click);
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(452, 29);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(176, 238);
            this.listBox1.TabIndex = 48;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(584, 13);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "القوالب :";
            // 
            // sampleTextBox
            // 
            this.sampleTextBox.Location = new System.Drawing.Point(13, 253);
            this.sampleTextBox.Multiline = true;
            this.sampleTextBox.Name = "sampleTextBox";
            this.sampleTextBox.Size = new System.Drawing.Size(436, 66);
            this.sampleTextBox.TabIndex = 49;
            this.sampleTextBox.Text = "مثال مثال";
            // 
            // Bill_PrintFieldProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(643, 390);
            this.Controls.Add(this.sampleTextBox);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.Okbutton);
            this.Controls.Add(this.Cancelbutton);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox2);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Bill_PrintFieldProp";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "خصائص تنسيق الحقل";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BorderWidth)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion


        /// <summary>
        /// The result of ShowDialog is not checked. On cancel, fd.Font still holds the font it was
        /// given, so the sample keeps its font.
        /// </summary>
        private void Font_Click(object sender, EventArgs e)
        {
            try
            {
                FontDialog fd = new FontDialog();
                fd.Font = sampleTextBox.Font;
                fd.ShowDialog();
                sampleTextBox.Font = fd.Font;
            }
            catch { }
        }

        /// <summary>
        /// Each border button flips its side label between FixedSingle and None. The label's style
        /// is the only record of that side, and ReadFormatStyle reads it back.
        /// </summary>
        private void BorderUp_Click(object sender, EventArgs e)
        {
            if (this.TopLabel.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                TopLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            else
                TopLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        /// <summary>
        /// The right side is bit 4 in the saved mask.
        /// </summary>
        private void BorderRight_Click(object sender, EventArgs e)
        {
            if (this.RightLabel.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                RightLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            else
                RightLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        /// <summary>
        /// The left side is bit 8 in the saved mask.
        /// </summary>
        private void BorderLeft_Click(object sender, EventArgs e)
        {
            if (this.LeftLabel.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                LeftLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            else
                LeftLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        /// <summary>
        /// The bottom side is bit 2 in the saved mask.
        /// </summary>
        private void BorderDown_Click(object sender, EventArgs e)
        {
            if (this.DownLable.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                DownLable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            else
                DownLable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        /// <summary>
        /// The panel's BackColor is where the text colour is kept until OK. Cancelling the colour
        /// dialog leaves it as it was.
        /// </summary>
        private void ForeColorpanel_MouseClick(object sender, MouseEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    ForeColorpanel.BackColor = cd.Color;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The fill colour is kept the same way, in this panel's BackColor.
        /// </summary>
        private void BackColorpanel_MouseClick(object sender, MouseEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    BackColorpanel.BackColor = cd.Color;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The border colour is kept in this panel's BackColor and saved as its ARGB value.
        /// </summary>
        private void BorderColorpanel_MouseClick(object sender, MouseEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    BorderColorpanel.BackColor = cd.Color;
                }
                catch
                {
                }
            }
        }
    }
}
