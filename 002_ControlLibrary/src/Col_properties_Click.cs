/*
 * A dialog that edits one CouponDataRow's display settings: the source field or attendance
 * parameter, text alignment, value format, font, four borders, border width and W. The constructor
 * keeps the caller's row and also makes a Copy of it. Load fills the controls from the copy, and
 * the border and font handlers edit the copy. button1 writes the results into the caller's row and
 * closes with OK, while button2 closes without writing anything. The source list starts with eight
 * fixed rows followed by attendance parameter nodes, and count marks where one kind ends and the
 * other begins.
 */
using DataAccess;
using System;
using System.Windows.Forms;

namespace ControlLibrary
{
	public class Col_properties_Click : Form
	{
		/// <summary>
		/// Number of fixed CouponDataRow entries at the head of comboBox1. Indices below it are
		/// cast to CouponDataRow and the rest to AttendanceParamNode.
		/// </summary>
		private int count;

		/// <summary>
		/// Working copy that the border and font handlers edit, so a cancelled dialog leaves the
		/// caller's row as it was.
		/// </summary>
		private CouponDataRow ch;

		/// <summary>
		/// The caller's row itself, written only by button1_Click.
		/// </summary>
		private CouponDataRow ch2;

		/// <summary>
		/// The caller's row, which button1 writes the edits back into.
		/// </summary>
		public CouponDataRow m_DataRow
		{
			get { return ch2; }
		}

		/// <summary>
		/// Set by any selection change in comboBox1. While false, button1 keeps the field name,
		/// GUID and Type the row came in with.
		/// </summary>
		private bool changed;

		private System.ComponentModel.IContainer components;

		private Button Font;

		private GroupBox groupBox2;

		private Label RightLabel;

		private Label LeftLabel;

		private Label DownLable;

		private Label TopLabel;

		private NumericUpDown BorderWidth;

		private Label label4;

		private Button BorderDown;

		private Button BorderUp;

		private Button BorderLeft;

		private Button BorderRight;

		private ComboBox comboBox3;

		private Label label12;

		private Label label3;

		private ComboBox comboBox2;

		private Label label2;

		private ComboBox comboBox1;

		private Label label1;

		private Button button1;

		private Button button2;

		private FontDialog fontDialog1;

		private Label label5;

		private NumericUpDown numericUpDown1;

		public Col_properties_Click(CouponDataRow c)
		{
			InitializeComponent();
			ch = c.Copy();
			ch2 = c;
			comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
			// Drops the designer's resource items so comboBox3 holds only the formats Load adds
			// for the current field.
			comboBox3.Items.Clear();
		}

		/// <summary>
		/// Adds twelve alignment names whose order matches TextAlign indices 0 to 11, which Load
		/// selects and button1 stores.
		/// </summary>
		private void fillTextAComboBox(ComboBox TextAComboBox)
		{
			TextAComboBox.Items.Add(BaseForm.GetString("TopLeft"));
			TextAComboBox.Items.Add(BaseForm.GetString("TopCenter"));
			TextAComboBox.Items.Add(BaseForm.GetString("TopRight"));
			TextAComboBox.Items.Add(BaseForm.GetString("MiddleLeft"));
			TextAComboBox.Items.Add(BaseForm.GetString("MiddleCenter"));
			TextAComboBox.Items.Add(BaseForm.GetString("MiddleRight"));
			TextAComboBox.Items.Add(BaseForm.GetString("BottomLeft"));
			TextAComboBox.Items.Add(BaseForm.GetString("BottomCenter"));
			TextAComboBox.Items.Add(BaseForm.GetString("BottomRight"));
			TextAComboBox.Items.Add(BaseForm.GetString("TopJustify"));
			TextAComboBox.Items.Add(BaseForm.GetString("MiddleJustify"));
			TextAComboBox.Items.Add(BaseForm.GetString("BottomJustify"));
		}

		private void Col_properties_Click_Load(object sender, EventArgs e)
		{
			numericUpDown1.Value = ch.W;
			fillTextAComboBox(comboBox2);
			FillParamList();
			// A border value of 1 shows as a flat single line and any other value as a 3D frame,
			// the same mapping the toggle handlers use.
			if (ch.BorderTop == 1)
			{
				TopLabel.BorderStyle = BorderStyle.FixedSingle;
			}
			else
			{
				TopLabel.BorderStyle = BorderStyle.Fixed3D;
			}
			if (ch.BorderLeft == 1)
			{
				LeftLabel.BorderStyle = BorderStyle.FixedSingle;
			}
			else
			{
				LeftLabel.BorderStyle = BorderStyle.Fixed3D;
			}
			if (ch.BorderRight == 1)
			{
				RightLabel.BorderStyle = BorderStyle.FixedSingle;
			}
			else
			{
				RightLabel.BorderStyle = BorderStyle.Fixed3D;
			}
			if (ch.BorderBottom == 1)
			{
				DownLable.BorderStyle = BorderStyle.FixedSingle;
			}
			else
			{
				DownLable.BorderStyle = BorderStyle.Fixed3D;
			}
			// Type 1 rows name a fixed field, and other types name an attendance parameter looked
			// up by GUID. The name is typed into the box rather than selected as an item.
			if (ch.Type == 1)
			{
				comboBox1.SelectedText = CouponDesign.getName(ch.FieldName);
			}
			else
			{
				comboBox1.SelectedText = AttendanceParamData.Getparamname(ch.GUID_Value);
			}
            BorderWidth.Value = ch.BorderWidth;
			// TextAlign must lie between -1 and 11, the range of comboBox2's twelve items, or
			// setting SelectedIndex throws.
			comboBox2.SelectedIndex = ch.TextAlign;
			// Either date name gets four date patterns, and any other field gets a time pattern
			// and a two-decimal number pattern. The stored format is then set as free text, so a
			// value missing from the list is kept.
			if (ch.FieldName == "ÇáÊÇÑíÎ" || ch.FieldName == "Date")
			{
				comboBox3.Items.Clear();
				comboBox3.Items.Add("dd-MM-yy");
				comboBox3.Items.Add("MM-dd-yy");
				comboBox3.Items.Add("dd/MM/yyyy");
				comboBox3.Items.Add("MM/dd/yyyy");
			}
			else
			{
				comboBox3.Items.Clear();
				comboBox3.Items.Add("HH:mm");
				comboBox3.Items.Add("0.00");
			}
			comboBox3.Text = ch.ValueFormat;
			// Seeds the dialog with the row's font so FontB_Click starts from it.
			fontDialog1.Font = new System.Drawing.Font(ch.FontName, ch.FontSiza);
			numericUpDown1.Value = ch.W;
		}

		/// <summary>
		/// Builds the source list: eight fixed rows, each with display text and FieldName, then
		/// every attendance parameter node. count must equal the number of fixed rows.
		/// </summary>
		private void FillParamList()
		{
			CouponDataRow Indata1 = new CouponDataRow();
			Indata1.StrValue = "ÇáÏÎæá ÇáÃæá";
			Indata1.FieldName = "InDate1";
			comboBox1.Items.Add(Indata1);
			CouponDataRow Outdata1 = new CouponDataRow();
			Outdata1.StrValue = "ÇáÎÑæÌ ÇáÃæá";
			Outdata1.FieldName = "OutDate1";
			comboBox1.Items.Add(Outdata1);
			CouponDataRow Indata2 = new CouponDataRow();
			Indata2.StrValue = "ÇáÏÎæá ÇáËÇäí";
			Indata2.FieldName = "InDate2";
			comboBox1.Items.Add(Indata2);
			CouponDataRow Outdata2 = new CouponDataRow();
			Outdata2.StrValue = "ÇáÎÑæÌ ÇáËÇäí";
			Outdata2.FieldName = "OutDate2";
			comboBox1.Items.Add(Outdata2);
			CouponDataRow Indata3 = new CouponDataRow();
			Indata3.StrValue = "ÇáÏÎæá ÇáËÇáË";
			Indata3.FieldName = "InDate3";
			comboBox1.Items.Add(Indata3);
			CouponDataRow Outdata3 = new CouponDataRow();
			Outdata3.StrValue = "ÇáÎÑæÌ ÇáËÇáË";
			Outdata3.FieldName = "OutDate3";
			comboBox1.Items.Add(Outdata3);
			CouponDataRow Outlastdata = new CouponDataRow();
			Outlastdata.StrValue = "ÇáÎÑæÌ ÇáÃÎíÑ";
			Outlastdata.FieldName = "OutDateLast";
			comboBox1.Items.Add(Outlastdata);
			CouponDataRow TodayDate = new CouponDataRow();
			TodayDate.StrValue = "ÇáÊÇÑíÎ";
			TodayDate.FieldName = "Date";
			comboBox1.Items.Add(TodayDate);
			count = 8;
			foreach (AttendanceParamData.AttendanceParamNode n in AttendanceParamData.GetAttendanceParamsList())
			{
				comboBox1.Items.Add(n);
			}
		}

		/// <summary>
		/// With the eight fixed rows, index 3 stores Type 1, FieldName OutDate2 and an empty GUID,
		/// while index 8 stores the first parameter node as Type 2 with its GUID and looked-up
		/// name. ValueType is always written as 3.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			if (comboBox1.SelectedIndex < count)
			{
				if (changed)
				{
					CouponDataRow nn = (CouponDataRow)comboBox1.SelectedItem;
					ch.StrValue = comboBox1.SelectedItem.ToString();
					ch.FieldName = nn.FieldName;
					ch.GUID_Value = Guid.Empty;
					ch.Type = 1;
				}
			}
			else if (changed)
			{
				AttendanceParamData.AttendanceParamNode nod = (AttendanceParamData.AttendanceParamNode)comboBox1.SelectedItem;
				ch.GUID_Value = nod.guidNode;
				ch.StrValue = AttendanceParamData.Getparamname(nod.guidNode);
				ch.Type = 2;
			}
			ch.TextAlign = comboBox2.SelectedIndex;
			// Copies the working values into the caller's row one field at a time. Alignment,
			// border width, format and W are read straight from the controls.
			ch2.FontName = ch.FontName;
			ch2.FontSiza = ch.FontSiza;
			ch2.BorderBottom = ch.BorderBottom;
			ch2.BorderLeft = ch.BorderLeft;
			ch2.BorderRight = ch.BorderRight;
			ch2.BorderTop = ch.BorderTop;
			ch2.TextAlign = comboBox2.SelectedIndex;
			ch2.BorderWidth = Convert.ToInt32(BorderWidth.Value);
			ch2.StrValue = ch.StrValue;
			ch2.ValueType = 3;
			ch2.GUID_Value = ch.GUID_Value;
			ch2.FieldName = ch.FieldName;
			ch2.ValueFormat = comboBox3.Text.ToString();
			ch2.Type = ch.Type;
			ch2.W = Convert.ToInt32(numericUpDown1.Value);
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Leaves ch2 untouched, so the caller's row keeps its values.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Toggles the top border in the working copy between 0 and 1 and restyles its preview
		/// label. Any stored value other than 0 becomes 0, and the other three border handlers
		/// follow the same pattern.
		/// </summary>
		private void Top_border_Click(object sender, EventArgs e)
		{
			if (ch.BorderTop == 0)
			{
				ch.BorderTop = 1;
				TopLabel.BorderStyle = BorderStyle.FixedSingle;
			}
			else
			{
				ch.BorderTop = 0;
				TopLabel.BorderStyle = BorderStyle.Fixed3D;
			}
		}

		private void Right_border_Click(object sender, EventArgs e)
		{
			if (ch.BorderRight == 0)
			{
				ch.BorderRight = 1;
				RightLabel.BorderStyle = BorderStyle.FixedSingle;
			}
			else
			{
				ch.BorderRight = 0;
				RightLabel.BorderStyle = BorderStyle.Fixed3D;
			}
		}

		private void Bottom_Border_Click(object sender, EventArgs e)
		{
			if (ch.BorderBottom == 0)
			{
				ch.BorderBottom = 1;
				DownLable.BorderStyle = BorderStyle.FixedSingle;
			}
			else
			{
				ch.BorderBottom = 0;
				DownLable.BorderStyle = BorderStyle.Fixed3D;
			}
		}

		private void Left_Border_Click(object sender, EventArgs e)
		{
			if (ch.BorderLeft == 0)
			{
				ch.BorderLeft = 1;
				LeftLabel.BorderStyle = BorderStyle.FixedSingle;
			}
			else
			{
				ch.BorderLeft = 0;
				LeftLabel.BorderStyle = BorderStyle.Fixed3D;
			}
		}

		/// <summary>
		/// Copies whatever font the dialog holds after it closes into the working copy.
		/// </summary>
		private void FontB_Click(object sender, EventArgs e)
		{
			fontDialog1.ShowDialog();
			ch.FontName = fontDialog1.Font.Name;
			ch.FontSiza = fontDialog1.Font.Size;
		}

		/// <summary>
		/// Marks the source as changed and reloads comboBox3 with the patterns for the new item,
		/// selecting the first pattern.
		/// </summary>
		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			changed = true;
			if (comboBox1.SelectedItem.ToString() == "ÇáÊÇÑíÎ" || comboBox1.SelectedItem.ToString() == "Date")
			{
				comboBox3.Items.Clear();
				comboBox3.Items.Add("dd-MM-yy");
				comboBox3.Items.Add("MM-dd-yy");
				comboBox3.Items.Add("dd/MM/yyyy");
				comboBox3.Items.Add("MM/dd/yyyy");
				comboBox3.SelectedIndex = 0;
			}
			else
			{
				comboBox3.Items.Clear();
				comboBox3.Items.Add("HH:mm");
				comboBox3.Items.Add("0.00");
				comboBox3.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Disposes designer components only when called from Dispose(), not from the finalizer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls from CouponDialogLayouts resources and wires the click, selection
		/// and Load handlers.
		/// </summary>
		private void InitializeComponent()
		{
			CodeResources resources = CouponDialogLayouts.Col_properties_Click();
			Font = new Button();
			groupBox2 = new GroupBox();
			RightLabel = new Label();
			LeftLabel = new Label();
			DownLable = new Label();
			TopLabel = new Label();
			BorderWidth = new NumericUpDown();
			label4 = new Label();
			BorderDown = new Button();
			BorderUp = new Button();
			BorderLeft = new Button();
			BorderRight = new Button();
			comboBox3 = new ComboBox();
			label12 = new Label();
			label3 = new Label();
			comboBox2 = new ComboBox();
			label2 = new Label();
			comboBox1 = new ComboBox();
			label1 = new Label();
			button1 = new Button();
			button2 = new Button();
			fontDialog1 = new FontDialog();
			label5 = new Label();
			numericUpDown1 = new NumericUpDown();
			groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)BorderWidth).BeginInit();
			((System.ComponentModel.ISupportInitialize)numericUpDown1).BeginInit();
			SuspendLayout();
			resources.ApplyResources(Font, "Font");
			Font.Name = "Font";
			Font.UseVisualStyleBackColor = true;
			Font.Click += FontB_Click;
			resources.ApplyResources(groupBox2, "groupBox2");
			groupBox2.Controls.Add(RightLabel);
			groupBox2.Controls.Add(LeftLabel);
			groupBox2.Controls.Add(DownLable);
			groupBox2.Controls.Add(TopLabel);
			groupBox2.Controls.Add(BorderWidth);
			groupBox2.Controls.Add(label4);
			groupBox2.Controls.Add(BorderDown);
			groupBox2.Controls.Add(BorderUp);
			groupBox2.Controls.Add(BorderLeft);
			groupBox2.Controls.Add(BorderRight);
			groupBox2.Name = "groupBox2";
			groupBox2.TabStop = false;
			resources.ApplyResources(RightLabel, "RightLabel");
			RightLabel.BorderStyle = BorderStyle.FixedSingle;
			RightLabel.Name = "RightLabel";
			resources.ApplyResources(LeftLabel, "LeftLabel");
			LeftLabel.BorderStyle = BorderStyle.FixedSingle;
			LeftLabel.Name = "LeftLabel";
			resources.ApplyResources(DownLable, "DownLable");
			DownLable.BorderStyle = BorderStyle.FixedSingle;
			DownLable.Name = "DownLable";
			resources.ApplyResources(TopLabel, "TopLabel");
			TopLabel.BorderStyle = BorderStyle.FixedSingle;
			TopLabel.Name = "TopLabel";
			resources.ApplyResources(BorderWidth, "BorderWidth");
			BorderWidth.Name = "BorderWidth";
			BorderWidth.Value = new decimal(new int[] { 7, 0, 0, 0 });
			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";
			resources.ApplyResources(BorderDown, "BorderDown");
			BorderDown.Name = "BorderDown";
			BorderDown.UseVisualStyleBackColor = true;
			BorderDown.Click += Bottom_Border_Click;
			resources.ApplyResources(BorderUp, "BorderUp");
			BorderUp.Name = "BorderUp";
			BorderUp.UseVisualStyleBackColor = true;
			BorderUp.Click += Top_border_Click;
			resources.ApplyResources(BorderLeft, "BorderLeft");
			BorderLeft.Name = "BorderLeft";
			BorderLeft.UseVisualStyleBackColor = true;
			BorderLeft.Click += Left_Border_Click;
			resources.ApplyResources(BorderRight, "BorderRight");
			BorderRight.Name = "BorderRight";
			BorderRight.UseVisualStyleBackColor = true;
			BorderRight.Click += Right_border_Click;
			resources.ApplyResources(comboBox3, "comboBox3");
			comboBox3.FormattingEnabled = true;
			comboBox3.Items.AddRange(new object[]
			{
				resources.GetString("comboBox3.Items"),
				resources.GetString("comboBox3.Items1"),
				resources.GetString("comboBox3.Items2"),
				resources.GetString("comboBox3.Items3"),
				resources.GetString("comboBox3.Items4"),
				resources.GetString("comboBox3.Items5")
			});
			comboBox3.Name = "comboBox3";
			resources.ApplyResources(label12, "label12");
			label12.Name = "label12";
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			resources.ApplyResources(comboBox2, "comboBox2");
			comboBox2.FormattingEnabled = true;
			comboBox2.Name = "comboBox2";
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			resources.ApplyResources(comboBox1, "comboBox1");
			comboBox1.FormattingEnabled = true;
			comboBox1.Name = "comboBox1";
			comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			resources.ApplyResources(button1, "button1");
			button1.Name = "button1";
			button1.UseVisualStyleBackColor = true;
			button1.Click += button1_Click;
			resources.ApplyResources(button2, "button2");
			button2.Name = "button2";
			button2.UseVisualStyleBackColor = true;
			button2.Click += button2_Click;
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			resources.ApplyResources(numericUpDown1, "numericUpDown1");
			numericUpDown1.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
			numericUpDown1.Name = "numericUpDown1";
			numericUpDown1.Value = new decimal(new int[] { 50, 0, 0, 0 });
			resources.ApplyResources(this, "$this");
			AccessibleRole = AccessibleRole.None;
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(numericUpDown1);
			Controls.Add(Font);
			Controls.Add(label5);
			Controls.Add(groupBox2);
			Controls.Add(comboBox3);
			Controls.Add(label12);
			Controls.Add(label3);
			Controls.Add(comboBox2);
			Controls.Add(label2);
			Controls.Add(comboBox1);
			Controls.Add(button2);
			Controls.Add(label1);
			Controls.Add(button1);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "Col_properties_Click";
			ShowIcon = false;
			ShowInTaskbar = false;
			Load += Col_properties_Click_Load;
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)BorderWidth).EndInit();
			((System.ComponentModel.ISupportInitialize)numericUpDown1).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
