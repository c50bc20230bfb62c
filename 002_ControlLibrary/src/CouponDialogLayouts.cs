/*
 * Builds, for each of three coupon property dialogs, a flat list of control property names and
 * values and wraps it in a CodeResources. The column name and column value dialogs share one
 * private layout that differs only in the parameter combo box's name and the title, while the
 * column dialog has its own. Each dialog then appends the same border group and the same value
 * formats. It passes in which label captions the border width and which combo box receives the
 * formats, since those names differ between the two layouts.
 */
using System.Drawing;
using System.Linq;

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
			return CellDialog("PNComboBox", "Column name properties");
		}

		public static CodeResources Coupon_ColValue_Properties()
		{
			return CellDialog("PVComboBox", "Column value properties");
		}

		/// <summary>
		/// Rows step down by 28 pixels (12, 40, 68, 96), with the width row at 126 to fit the
		/// taller font button. The border group at (304, 4) is 232 wide, so it ends at 536 inside
		/// the 544-wide client area. It is 176 tall, so it ends at 180, just above the OK and
		/// Cancel buttons at 188, whose bottom edge of 213 fits in the height of 222.
		/// </summary>
		public static CodeResources Col_properties_Click()
		{
			// Entries alternate a key naming a control and property with its value, so adding or
			// removing one without its partner shifts every later pair. Here the list sets only
			// groupBox2's location; Borders supplies its size and caption.
			return new CodeResources(new object[] {
				"label1.Location", new Point(8, 12), "label1.Size", new Size(84, 16), "label1.Text", "Field",
				"comboBox1.Location", new Point(96, 9), "comboBox1.Size", new Size(200, 21),
				"label2.Location", new Point(8, 40), "label2.Size", new Size(84, 16), "label2.Text", "Alignment",
				"comboBox2.Location", new Point(96, 37), "comboBox2.Size", new Size(200, 21),
				"label12.Location", new Point(8, 68), "label12.Size", new Size(84, 16), "label12.Text", "Format",
				"comboBox3.Location", new Point(96, 65), "comboBox3.Size", new Size(200, 21),
				"label3.Location", new Point(8, 96), "label3.Size", new Size(84, 16), "label3.Text", "Font",
				"Font.Location", new Point(96, 92), "Font.Size", new Size(100, 24), "Font.Text", "Font...",
				"label5.Location", new Point(8, 126), "label5.Size", new Size(84, 16), "label5.Text", "Width",
				"numericUpDown1.Location", new Point(96, 123), "numericUpDown1.Size", new Size(100, 20),
				"groupBox2.Location", new Point(304, 4),
				"button1.Location", new Point(380, 188), "button1.Size", new Size(75, 25), "button1.Text", "OK",
				"button2.Location", new Point(461, 188), "button2.Size", new Size(75, 25), "button2.Text", "Cancel",
				"$this.ClientSize", new Size(544, 222), "$this.Text", "Column properties" }
				.Concat(Borders("label4")).Concat(Formats("comboBox3")).ToArray());
		}

		/// <summary>
		/// The column name and column value dialogs share one layout; only their parameter combo box is
		/// named differently.
		/// </summary>
		private static CodeResources CellDialog(string paramComboBox, string title)
		{
			// The three left-hand group boxes stack with a 6-pixel gap: 8 + 136 = 144, then the
			// next at 150; 150 + 76 = 226, then the last at 232; 232 + 52 = 284, inside the client
			// height of 292. Controls after each group reuse small coordinates such as (8, 22),
			// matching the first row of other groups, so they are placed within their group. The
			// buttons at y 258 sit in the right column below the border group, which ends at 8 +
			// 176 = 184.
			return new CodeResources(new object[] {
				"groupBox3.Location", new Point(8, 8), "groupBox3.Size", new Size(300, 136), "groupBox3.Text", "Value",
				"label6.Location", new Point(8, 22), "label6.Size", new Size(90, 16), "label6.Text", "Parameter",
				paramComboBox + ".Location", new Point(100, 19), paramComboBox + ".Size", new Size(190, 21),
				"label12.Location", new Point(8, 50), "label12.Size", new Size(90, 16), "label12.Text", "Font",
				"Font.Location", new Point(100, 46), "Font.Size", new Size(100, 24), "Font.Text", "Font...",
				"label5.Location", new Point(8, 80), "label5.Size", new Size(90, 16), "label5.Text", "Value format",
				"ValueFComboBox.Location", new Point(100, 77), "ValueFComboBox.Size", new Size(190, 21),
				"label4.Location", new Point(8, 108), "label4.Size", new Size(90, 16), "label4.Text", "Alignment",
				"TextAComboBox.Location", new Point(100, 105), "TextAComboBox.Size", new Size(190, 21),
				"groupBox1.Location", new Point(8, 150), "groupBox1.Size", new Size(300, 76), "groupBox1.Text", "Position and size",
				"label11.Location", new Point(8, 22), "label11.Size", new Size(50, 16), "label11.Text", "X",
				"X.Location", new Point(60, 19), "X.Size", new Size(70, 20),
				"label8.Location", new Point(150, 22), "label8.Size", new Size(50, 16), "label8.Text", "Y",
				"Y.Location", new Point(200, 19), "Y.Size", new Size(70, 20),
				"label9.Location", new Point(8, 48), "label9.Size", new Size(50, 16), "label9.Text", "Width",
				"W.Location", new Point(60, 45), "W.Size", new Size(70, 20),
				"label10.Location", new Point(150, 48), "label10.Size", new Size(50, 16), "label10.Text", "Height",
				"H.Location", new Point(200, 45), "H.Size", new Size(70, 20),
				"groupBox2.Location", new Point(316, 8),
				"groupBox4.Location", new Point(8, 232), "groupBox4.Size", new Size(300, 52), "groupBox4.Text", "Color",
				"label1.Location", new Point(8, 22), "label1.Size", new Size(150, 16), "label1.Text", "Back color (double-click)",
				"Colorpanel.Location", new Point(170, 18), "Colorpanel.Size", new Size(40, 22),
				"button1.Location", new Point(392, 258), "button1.Size", new Size(75, 25), "button1.Text", "OK",
				"button2.Location", new Point(473, 258), "button2.Size", new Size(75, 25), "button2.Text", "Close",
				"$this.ClientSize", new Size(556, 292), "$this.Text", title }
				.Concat(Borders("label3")).Concat(Formats("ValueFComboBox")).ToArray());
		}

		/// <summary>
		/// The border group: four thin labels draw the frame, a button beside each side turns it on or
		/// off, and the border width sits under it.
		/// </summary>
		private static object[] Borders(string widthLabel)
		{
			// The four thin labels meet at the corners to draw a 104 by 73 frame. The top starts
			// at x 62 and ends at 166, where the 5-wide right label (161 + 5) also ends. The
			// bottom at y 110 ends at 115, where the left and right labels (42 + 73) also end.
			// Each side's button sits just outside the matching edge.
			return new object[] {
				"groupBox2.Size", new Size(232, 176), "groupBox2.Text", "Borders",
				"TopLabel.Location", new Point(62, 42), "TopLabel.Size", new Size(104, 5),
				"DownLable.Location", new Point(62, 110), "DownLable.Size", new Size(104, 5),
				"LeftLabel.Location", new Point(62, 42), "LeftLabel.Size", new Size(5, 73),
				"RightLabel.Location", new Point(161, 42), "RightLabel.Size", new Size(5, 73),
				"BorderUp.Location", new Point(89, 14), "BorderUp.Size", new Size(50, 24), "BorderUp.Text", "Top",
				"BorderDown.Location", new Point(89, 119), "BorderDown.Size", new Size(50, 24), "BorderDown.Text", "Bottom",
				"BorderLeft.Location", new Point(6, 66), "BorderLeft.Size", new Size(50, 24), "BorderLeft.Text", "Left",
				"BorderRight.Location", new Point(172, 66), "BorderRight.Size", new Size(54, 24), "BorderRight.Text", "Right",
				widthLabel + ".Location", new Point(8, 150), widthLabel + ".Size", new Size(90, 16), widthLabel + ".Text", "Border width",
				"BorderWidth.Location", new Point(100, 147), "BorderWidth.Size", new Size(60, 20) };
		}

		/// <summary>
		/// The value formats offered in a format combo box: dates, then time and number.
		/// </summary>
		private static object[] Formats(string comboBox)
		{
			// The keys follow the designer naming of combo-box entries, Items then Items1 up to
			// Items5, so the six formats appear in the order listed.
			return new object[] {
				comboBox + ".Items", "dd-MM-yy", comboBox + ".Items1", "MM-dd-yy", comboBox + ".Items2", "dd/MM/yyyy",
				comboBox + ".Items3", "MM/dd/yyyy", comboBox + ".Items4", "HH:mm", comboBox + ".Items5", "0.00" };
		}
	}
}
