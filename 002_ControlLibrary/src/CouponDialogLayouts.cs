using System.Drawing;

namespace ControlLibrary
{
	/// <summary>
	/// Layout and captions of the coupon designer's property dialogs, whose designer resource files are
	/// not in the tree; each dialog's InitializeComponent applies its own through CodeResources.
	/// </summary>
	public static class CouponDialogLayouts
	{
		public static CodeResources Coupon_ColName_Properties()
		{
			return new CodeResources(
				"groupBox3.Location", new Point(8, 8), "groupBox3.Size", new Size(300, 136), "groupBox3.Text", "Value",
				"label6.Location", new Point(8, 22), "label6.Size", new Size(90, 16), "label6.Text", "Parameter",
				"PNComboBox.Location", new Point(100, 19), "PNComboBox.Size", new Size(190, 21),
				"Font.Location", new Point(100, 46), "Font.Size", new Size(100, 24), "Font.Text", "Font...",
				"label12.Location", new Point(8, 50), "label12.Size", new Size(90, 16), "label12.Text", "Font",
				"ValueFComboBox.Location", new Point(100, 77), "ValueFComboBox.Size", new Size(190, 21),
				"label5.Location", new Point(8, 80), "label5.Size", new Size(90, 16), "label5.Text", "Value format",
				"TextAComboBox.Location", new Point(100, 105), "TextAComboBox.Size", new Size(190, 21),
				"label4.Location", new Point(8, 108), "label4.Size", new Size(90, 16), "label4.Text", "Alignment",
				"groupBox1.Location", new Point(8, 150), "groupBox1.Size", new Size(300, 76), "groupBox1.Text", "Position and size",
				"X.Location", new Point(60, 19), "X.Size", new Size(70, 20),
				"label11.Location", new Point(8, 22), "label11.Size", new Size(50, 16), "label11.Text", "X",
				"label8.Location", new Point(150, 22), "label8.Size", new Size(50, 16), "label8.Text", "Y",
				"H.Location", new Point(200, 45), "H.Size", new Size(70, 20),
				"W.Location", new Point(60, 45), "W.Size", new Size(70, 20),
				"Y.Location", new Point(200, 19), "Y.Size", new Size(70, 20),
				"label10.Location", new Point(150, 48), "label10.Size", new Size(50, 16), "label10.Text", "Height",
				"label9.Location", new Point(8, 48), "label9.Size", new Size(50, 16), "label9.Text", "Width",
				"button1.Location", new Point(392, 258), "button1.Size", new Size(75, 25), "button1.Text", "OK",
				"button2.Location", new Point(473, 258), "button2.Size", new Size(75, 25), "button2.Text", "Close",
				"BorderRight.Location", new Point(172, 66), "BorderRight.Size", new Size(54, 24), "BorderRight.Text", "Right",
				"BorderLeft.Location", new Point(6, 66), "BorderLeft.Size", new Size(50, 24), "BorderLeft.Text", "Left",
				"BorderUp.Location", new Point(89, 14), "BorderUp.Size", new Size(50, 24), "BorderUp.Text", "Top",
				"BorderDown.Location", new Point(89, 119), "BorderDown.Size", new Size(50, 24), "BorderDown.Text", "Bottom",
				"label3.Location", new Point(8, 150), "label3.Size", new Size(90, 16), "label3.Text", "Border width",
				"BorderWidth.Location", new Point(100, 147), "BorderWidth.Size", new Size(60, 20),
				"TopLabel.Location", new Point(62, 42), "TopLabel.Size", new Size(104, 5),
				"DownLable.Location", new Point(62, 110), "DownLable.Size", new Size(104, 5),
				"LeftLabel.Location", new Point(62, 42), "LeftLabel.Size", new Size(5, 73),
				"RightLabel.Location", new Point(161, 42), "RightLabel.Size", new Size(5, 73),
				"groupBox2.Location", new Point(316, 8), "groupBox2.Size", new Size(232, 176), "groupBox2.Text", "Borders",
				"groupBox4.Location", new Point(8, 232), "groupBox4.Size", new Size(300, 52), "groupBox4.Text", "Color",
				"Colorpanel.Location", new Point(170, 18), "Colorpanel.Size", new Size(40, 22),
				"label1.Location", new Point(8, 22), "label1.Size", new Size(150, 16), "label1.Text", "Back color (double-click)",
				"ValueFComboBox.Items", "dd-MM-yy", "ValueFComboBox.Items1", "MM-dd-yy", "ValueFComboBox.Items2", "dd/MM/yyyy", "ValueFComboBox.Items3", "MM/dd/yyyy", "ValueFComboBox.Items4", "HH:mm", "ValueFComboBox.Items5", "0.00",
				"$this.ClientSize", new Size(556, 292), "$this.Text", "Column name properties");
		}

		public static CodeResources Coupon_ColValue_Properties()
		{
			return new CodeResources(
				"groupBox3.Location", new Point(8, 8), "groupBox3.Size", new Size(300, 136), "groupBox3.Text", "Value",
				"label6.Location", new Point(8, 22), "label6.Size", new Size(90, 16), "label6.Text", "Parameter",
				"PVComboBox.Location", new Point(100, 19), "PVComboBox.Size", new Size(190, 21),
				"Font.Location", new Point(100, 46), "Font.Size", new Size(100, 24), "Font.Text", "Font...",
				"label12.Location", new Point(8, 50), "label12.Size", new Size(90, 16), "label12.Text", "Font",
				"ValueFComboBox.Location", new Point(100, 77), "ValueFComboBox.Size", new Size(190, 21),
				"label5.Location", new Point(8, 80), "label5.Size", new Size(90, 16), "label5.Text", "Value format",
				"TextAComboBox.Location", new Point(100, 105), "TextAComboBox.Size", new Size(190, 21),
				"label4.Location", new Point(8, 108), "label4.Size", new Size(90, 16), "label4.Text", "Alignment",
				"groupBox1.Location", new Point(8, 150), "groupBox1.Size", new Size(300, 76), "groupBox1.Text", "Position and size",
				"X.Location", new Point(60, 19), "X.Size", new Size(70, 20),
				"label11.Location", new Point(8, 22), "label11.Size", new Size(50, 16), "label11.Text", "X",
				"label8.Location", new Point(150, 22), "label8.Size", new Size(50, 16), "label8.Text", "Y",
				"H.Location", new Point(200, 45), "H.Size", new Size(70, 20),
				"W.Location", new Point(60, 45), "W.Size", new Size(70, 20),
				"Y.Location", new Point(200, 19), "Y.Size", new Size(70, 20),
				"label9.Location", new Point(8, 48), "label9.Size", new Size(50, 16), "label9.Text", "Width",
				"label10.Location", new Point(150, 48), "label10.Size", new Size(50, 16), "label10.Text", "Height",
				"button1.Location", new Point(392, 258), "button1.Size", new Size(75, 25), "button1.Text", "OK",
				"button2.Location", new Point(473, 258), "button2.Size", new Size(75, 25), "button2.Text", "Close",
				"groupBox2.Location", new Point(316, 8), "groupBox2.Size", new Size(232, 176), "groupBox2.Text", "Borders",
				"RightLabel.Location", new Point(161, 42), "RightLabel.Size", new Size(5, 73),
				"LeftLabel.Location", new Point(62, 42), "LeftLabel.Size", new Size(5, 73),
				"DownLable.Location", new Point(62, 110), "DownLable.Size", new Size(104, 5),
				"TopLabel.Location", new Point(62, 42), "TopLabel.Size", new Size(104, 5),
				"BorderWidth.Location", new Point(100, 147), "BorderWidth.Size", new Size(60, 20),
				"label3.Location", new Point(8, 150), "label3.Size", new Size(90, 16), "label3.Text", "Border width",
				"BorderDown.Location", new Point(89, 119), "BorderDown.Size", new Size(50, 24), "BorderDown.Text", "Bottom",
				"BorderUp.Location", new Point(89, 14), "BorderUp.Size", new Size(50, 24), "BorderUp.Text", "Top",
				"BorderLeft.Location", new Point(6, 66), "BorderLeft.Size", new Size(50, 24), "BorderLeft.Text", "Left",
				"BorderRight.Location", new Point(172, 66), "BorderRight.Size", new Size(54, 24), "BorderRight.Text", "Right",
				"groupBox4.Location", new Point(8, 232), "groupBox4.Size", new Size(300, 52), "groupBox4.Text", "Color",
				"Colorpanel.Location", new Point(170, 18), "Colorpanel.Size", new Size(40, 22),
				"label1.Location", new Point(8, 22), "label1.Size", new Size(150, 16), "label1.Text", "Back color (double-click)",
				"ValueFComboBox.Items", "dd-MM-yy", "ValueFComboBox.Items1", "MM-dd-yy", "ValueFComboBox.Items2", "dd/MM/yyyy", "ValueFComboBox.Items3", "MM/dd/yyyy", "ValueFComboBox.Items4", "HH:mm", "ValueFComboBox.Items5", "0.00",
				"$this.ClientSize", new Size(556, 292), "$this.Text", "Column value properties");
		}

		public static CodeResources Col_properties_Click()
		{
			return new CodeResources(
				"Font.Location", new Point(96, 92), "Font.Size", new Size(100, 24), "Font.Text", "Font...",
				"groupBox2.Location", new Point(304, 4), "groupBox2.Size", new Size(232, 176), "groupBox2.Text", "Borders",
				"RightLabel.Location", new Point(161, 42), "RightLabel.Size", new Size(5, 73),
				"LeftLabel.Location", new Point(62, 42), "LeftLabel.Size", new Size(5, 73),
				"DownLable.Location", new Point(62, 110), "DownLable.Size", new Size(104, 5),
				"TopLabel.Location", new Point(62, 42), "TopLabel.Size", new Size(104, 5),
				"BorderWidth.Location", new Point(100, 147), "BorderWidth.Size", new Size(60, 20),
				"label4.Location", new Point(8, 150), "label4.Size", new Size(90, 16), "label4.Text", "Border width",
				"BorderDown.Location", new Point(89, 119), "BorderDown.Size", new Size(50, 24), "BorderDown.Text", "Bottom",
				"BorderUp.Location", new Point(89, 14), "BorderUp.Size", new Size(50, 24), "BorderUp.Text", "Top",
				"BorderLeft.Location", new Point(6, 66), "BorderLeft.Size", new Size(50, 24), "BorderLeft.Text", "Left",
				"BorderRight.Location", new Point(172, 66), "BorderRight.Size", new Size(54, 24), "BorderRight.Text", "Right",
				"comboBox3.Location", new Point(96, 65), "comboBox3.Size", new Size(200, 21),
				"label12.Location", new Point(8, 68), "label12.Size", new Size(84, 16), "label12.Text", "Format",
				"label3.Location", new Point(8, 96), "label3.Size", new Size(84, 16), "label3.Text", "Font",
				"comboBox2.Location", new Point(96, 37), "comboBox2.Size", new Size(200, 21),
				"label2.Location", new Point(8, 40), "label2.Size", new Size(84, 16), "label2.Text", "Alignment",
				"comboBox1.Location", new Point(96, 9), "comboBox1.Size", new Size(200, 21),
				"label1.Location", new Point(8, 12), "label1.Size", new Size(84, 16), "label1.Text", "Field",
				"button1.Location", new Point(380, 188), "button1.Size", new Size(75, 25), "button1.Text", "OK",
				"button2.Location", new Point(461, 188), "button2.Size", new Size(75, 25), "button2.Text", "Cancel",
				"label5.Location", new Point(8, 126), "label5.Size", new Size(84, 16), "label5.Text", "Width",
				"numericUpDown1.Location", new Point(96, 123), "numericUpDown1.Size", new Size(100, 20),
				"comboBox3.Items", "dd-MM-yy", "comboBox3.Items1", "MM-dd-yy", "comboBox3.Items2", "dd/MM/yyyy", "comboBox3.Items3", "MM/dd/yyyy", "comboBox3.Items4", "HH:mm", "comboBox3.Items5", "0.00",
				"$this.ClientSize", new Size(544, 222), "$this.Text", "Column properties");
		}
	}
}
