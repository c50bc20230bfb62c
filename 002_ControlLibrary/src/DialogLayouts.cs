/*
 * Builds the layouts of five dialogs, for exporting, filtering, grouping, field formatting and
 * page setup, plus a search dialog, each as a CodeResources list. Each pair gives a control or
 * grid column with its property, then the value. The "$this" entries set the form's own client
 * size, caption and start position, and every one of the six opens centred on its parent.
 * Positions are fixed pixel coordinates worked out by hand against the shared button size, so
 * moving or resizing one control means checking its neighbours. Only the search dialog sets
 * anchors.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
	/// <summary>
	/// Layout and captions of the report and search dialogs, whose designer resource files are not in the
	/// tree; each dialog's InitializeComponent applies its own.
	/// </summary>
	public static class DialogLayouts
	{
		/// <summary>
		/// Every button here uses this size, so the hand-set gaps depend on it. In ExportForm, the
		/// export button at x 110 ends at 195, leaving 5 pixels before Cancel at 200. Any width
		/// above 90 would make them overlap.
		/// </summary>
		private static readonly Size ButtonSize = new Size(85, 28);
		/// <summary>
		/// Used only by the search dialog's OK and Cancel buttons, which keep their distance to the
		/// bottom and right edges when the form is resized.
		/// </summary>
		private const AnchorStyles BottomRight = AnchorStyles.Bottom | AnchorStyles.Right;

		/// <summary>
		/// The four check boxes step down by 27 pixels (15, 42, 69, 96). The buttons sit at y 140,
		/// and Cancel ends at 200 + 85 = 285 inside the 300-wide client area.
		/// </summary>
		public static CodeResources ExportForm()
		{
			return new CodeResources(
				"checkBoxExportRepHeader.Location", new Point(20, 15), "checkBoxExportRepHeader.Size", new Size(260, 24), "checkBoxExportRepHeader.Text", "Report header",
				"checkBoxExportFieldHeader.Location", new Point(20, 42), "checkBoxExportFieldHeader.Size", new Size(260, 24), "checkBoxExportFieldHeader.Text", "Column headers",
				"checkBoxExportTotals.Location", new Point(20, 69), "checkBoxExportTotals.Size", new Size(260, 24), "checkBoxExportTotals.Text", "Totals",
				"checkBoxExportSerialField.Location", new Point(20, 96), "checkBoxExportSerialField.Size", new Size(260, 24), "checkBoxExportSerialField.Text", "Serial number column",
				"ExportBtn.Location", new Point(110, 140), "ExportBtn.Size", ButtonSize, "ExportBtn.Text", "Export...",
				"CancelBtn.Location", new Point(200, 140), "CancelBtn.Size", ButtonSize, "CancelBtn.Text", "Cancel",
				"$this.ClientSize", new Size(300, 180), "$this.Text", "Export", "$this.StartPosition", FormStartPosition.CenterParent);
		}

		/// <summary>
		/// The grid's column keys name DataGridView columns rather than controls, setting their
		/// header text and width. The five widths add up to 150 + 90 + 120 + 120 + 120 = 600, which
		/// leaves 20 of the grid's 620 pixels.
		/// </summary>
		public static CodeResources FielterForm()
		{
			// The hint label spans y 8 to 26, just above the grid at 30. Close at 545 ends at 630,
			// lining up with the grid's right edge at 10 + 620.
			return new CodeResources(
				"m_filterGrid.Location", new Point(10, 30), "m_filterGrid.Size", new Size(620, 250),
				"FieldCol.HeaderText", "Field", "FieldCol.Width", 150,
				"SortCol.HeaderText", "Sort", "SortCol.Width", 90,
				"CondCol.HeaderText", "Condition", "CondCol.Width", 120,
				"CondOr1Col.HeaderText", "Or", "CondOr1Col.Width", 120,
				"CondOr2Col.HeaderText", "Or", "CondOr2Col.Width", 120,
				"label1.Location", new Point(10, 8), "label1.Size", new Size(620, 18), "label1.Text", "Double-click a condition to edit it; Delete clears the selected cell.",
				"CancelBtn.Location", new Point(545, 290), "CancelBtn.Size", ButtonSize, "CancelBtn.Text", "Close",
				"$this.ClientSize", new Size(640, 328), "$this.Text", "Filter", "$this.StartPosition", FormStartPosition.CenterParent);
		}

		/// <summary>
		/// The two columns take 180 + 110 = 290 of the grid's 340 pixels. Close at 265 ends at 350,
		/// matching the grid's right edge at 10 + 340.
		/// </summary>
		public static CodeResources GroupingForm()
		{
			return new CodeResources(
				"m_GroupingGrid.Location", new Point(10, 10), "m_GroupingGrid.Size", new Size(340, 140),
				"GroupingFieldcmb.HeaderText", "Group by", "GroupingFieldcmb.Width", 180,
				"GroupingSortTypecmb.HeaderText", "Sort", "GroupingSortTypecmb.Width", 110,
				"eachemponpage.Location", new Point(10, 158), "eachemponpage.Size", new Size(340, 24), "eachemponpage.Text", "Each group on a new page",
				"CancelBtn.Location", new Point(265, 190), "CancelBtn.Size", ButtonSize, "CancelBtn.Text", "Close",
				"$this.ClientSize", new Size(360, 228), "$this.Text", "Grouping", "$this.StartPosition", FormStartPosition.CenterParent);
		}

		/// <summary>
		/// The header, data and footer groups sit at y 45, 105 and 165, each 55 tall, leaving 5
		/// pixels between them. Each one's format button is at (10, 20) within its group. OK ends
		/// at 140 + 85 = 225, 10 pixels before Cancel, which ends at 320, the groups' right edge.
		/// </summary>
		public static CodeResources FieldProp()
		{
			return new CodeResources(
				"label2.Location", new Point(10, 15), "label2.Size", new Size(80, 18), "label2.Text", "Caption",
				"CaptionTextBox.Location", new Point(95, 12), "CaptionTextBox.Size", new Size(225, 21),
				"groupBox3.Location", new Point(10, 45), "groupBox3.Size", new Size(310, 55), "groupBox3.Text", "Header",
				"FormatHeaderButton.Location", new Point(10, 20), "FormatHeaderButton.Size", new Size(120, 26), "FormatHeaderButton.Text", "Format...",
				"groupBox1.Location", new Point(10, 105), "groupBox1.Size", new Size(310, 55), "groupBox1.Text", "Data",
				"FormatDataButton.Location", new Point(10, 20), "FormatDataButton.Size", new Size(120, 26), "FormatDataButton.Text", "Format...",
				"groupBox2.Location", new Point(10, 165), "groupBox2.Size", new Size(310, 55), "groupBox2.Text", "Footer",
				"FormatFooterButton.Location", new Point(10, 20), "FormatFooterButton.Size", new Size(120, 26), "FormatFooterButton.Text", "Format...",
				"OkBtn.Location", new Point(140, 230), "OkBtn.Size", ButtonSize, "OkBtn.Text", "OK",
				"CancelBtn.Location", new Point(235, 230), "CancelBtn.Size", ButtonSize, "CancelBtn.Text", "Cancel",
				"$this.ClientSize", new Size(330, 268), "$this.Text", "Field properties", "$this.StartPosition", FormStartPosition.CenterParent);
		}

		/// <summary>The paper list is in the order of BaseReport.PaperKinds; the first entry is a custom size.</summary>
		public static CodeResources PageSetupForm()
		{
			// Captions are 18 tall and number boxes 21 tall. Each box is placed 3 pixels higher
			// than its caption (for example, 32 against 35) so the two line up on one row.
			Size label = new Size(60, 18);
			Size number = new Size(60, 21);
			// The four image boxes sit at x 10, 140, 280 and 410, a 130-pixel step of this 120
			// width plus a 10-pixel gap. The last one ends at 530, inside the 550-wide client
			// area.
			Size picture = new Size(120, 70);
			// This matches the picture width, so each insert button lines up under its image box.
			// The buttons sit at y 325, which is 250 + 70 + 5.
			Size imageButton = new Size(120, 26);
			// The paper list has fifteen entries, Items through Items14. Portrait and Landscape,
			// and the custom-size labels and boxes, use small coordinates because they sit within
			// PageLand and PageSizePanel. The margin and size fields are captioned in hundredths
			// of an inch.
			return new CodeResources(
				"marginlabel.Location", new Point(10, 10), "marginlabel.Size", new Size(200, 18), "marginlabel.Text", "Margins",
				"topmarginlabel.Location", new Point(10, 35), "topmarginlabel.Size", label, "topmarginlabel.Text", "Top",
				"MarginTopTxt.Location", new Point(75, 32), "MarginTopTxt.Size", number,
				"buttonmarginlabel.Location", new Point(145, 35), "buttonmarginlabel.Size", label, "buttonmarginlabel.Text", "Bottom",
				"MarginBottomTxt.Location", new Point(210, 32), "MarginBottomTxt.Size", number,
				"rightmarginlabel.Location", new Point(10, 62), "rightmarginlabel.Size", label, "rightmarginlabel.Text", "Right",
				"MarginRightTxt.Location", new Point(75, 59), "MarginRightTxt.Size", number,
				"leftmarginlabel.Location", new Point(145, 62), "leftmarginlabel.Size", label, "leftmarginlabel.Text", "Left",
				"MarginLeftTxt.Location", new Point(210, 59), "MarginLeftTxt.Size", number,
				"MMlabel.Location", new Point(210, 10), "MMlabel.Size", new Size(80, 18), "MMlabel.Text", "(1/100 inch)",
				"lineHieghtlabel1.Location", new Point(10, 89), "lineHieghtlabel1.Size", label, "lineHieghtlabel1.Text", "Row height",
				"LineHeightTxt.Location", new Point(75, 86), "LineHeightTxt.Size", number,
				"MM2label.Location", new Point(145, 89), "MM2label.Size", new Size(80, 18), "MM2label.Text", "(1/100 inch)",
				"FontBtn.Location", new Point(10, 120), "FontBtn.Size", new Size(120, 28), "FontBtn.Text", "Font...",
				"button4.Location", new Point(140, 120), "button4.Size", new Size(150, 28), "button4.Text", "Header design...",
				"papersizelabel.Location", new Point(310, 10), "papersizelabel.Size", new Size(100, 18), "papersizelabel.Text", "Paper",
				"PaperKindcmb.Location", new Point(310, 32), "PaperKindcmb.Size", new Size(150, 21),
				"PaperKindcmb.Items", "Custom size", "PaperKindcmb.Items1", "A4", "PaperKindcmb.Items2", "A3", "PaperKindcmb.Items3", "A5",
				"PaperKindcmb.Items4", "Letter", "PaperKindcmb.Items5", "Legal", "PaperKindcmb.Items6", "Executive", "PaperKindcmb.Items7", "B4",
				"PaperKindcmb.Items8", "B5", "PaperKindcmb.Items9", "Tabloid", "PaperKindcmb.Items10", "Ledger", "PaperKindcmb.Items11", "Statement",
				"PaperKindcmb.Items12", "Folio", "PaperKindcmb.Items13", "Quarto", "PaperKindcmb.Items14", "Note",
				"PageLand.Location", new Point(310, 60), "PageLand.Size", new Size(230, 50), "PageLand.Text", "Orientation",
				"Portrait.Location", new Point(10, 20), "Portrait.Size", new Size(100, 22), "Portrait.Text", "Portrait",
				"Landscape.Location", new Point(115, 20), "Landscape.Size", new Size(100, 22), "Landscape.Text", "Landscape",
				"PageSizePanel.Location", new Point(310, 115), "PageSizePanel.Size", new Size(230, 80),
				"label5.Location", new Point(0, 0), "label5.Size", new Size(230, 18), "label5.Text", "Custom size (height 0 fits all rows)",
				"label1.Location", new Point(5, 25), "label1.Size", new Size(50, 18), "label1.Text", "Width",
				"numberEditBox1.Location", new Point(60, 22), "numberEditBox1.Size", number,
				"label3.Location", new Point(125, 25), "label3.Size", new Size(90, 18), "label3.Text", "(1/100 inch)",
				"label2.Location", new Point(5, 52), "label2.Size", new Size(50, 18), "label2.Text", "Height",
				"numberEditBox2.Location", new Point(60, 49), "numberEditBox2.Size", number,
				"label4.Location", new Point(125, 52), "label4.Size", new Size(90, 18), "label4.Text", "(1/100 inch)",
				"repheaderandfooterlabel.Location", new Point(10, 210), "repheaderandfooterlabel.Size", new Size(250, 18), "repheaderandfooterlabel.Text", "Report images",
				"pageheaderandfooterlabel.Location", new Point(280, 210), "pageheaderandfooterlabel.Size", new Size(250, 18), "pageheaderandfooterlabel.Text", "Page images",
				"headerlabel.Location", new Point(10, 230), "headerlabel.Size", new Size(120, 16), "headerlabel.Text", "Header",
				"footerlabel.Location", new Point(140, 230), "footerlabel.Size", new Size(120, 16), "footerlabel.Text", "Footer",
				"ReportHeaderImageBox.Location", new Point(10, 250), "ReportHeaderImageBox.Size", picture, "ReportHeaderImageBox.SizeMode", PictureBoxSizeMode.Zoom,
				"ReportFooterImageBox.Location", new Point(140, 250), "ReportFooterImageBox.Size", picture, "ReportFooterImageBox.SizeMode", PictureBoxSizeMode.Zoom,
				"PageHeaderImageBox.Location", new Point(280, 250), "PageHeaderImageBox.Size", picture, "PageHeaderImageBox.SizeMode", PictureBoxSizeMode.Zoom,
				"PageFooterImageBox.Location", new Point(410, 250), "PageFooterImageBox.Size", picture, "PageFooterImageBox.SizeMode", PictureBoxSizeMode.Zoom,
				"InserImage_RepHeader_Btn.Location", new Point(10, 325), "InserImage_RepHeader_Btn.Size", imageButton, "InserImage_RepHeader_Btn.Text", "Header image...",
				"InserImage_RepPhooter_Btn.Location", new Point(140, 325), "InserImage_RepPhooter_Btn.Size", imageButton, "InserImage_RepPhooter_Btn.Text", "Footer image...",
				"InserImage_PageHeader_Btn.Location", new Point(280, 325), "InserImage_PageHeader_Btn.Size", imageButton, "InserImage_PageHeader_Btn.Text", "Header image...",
				"InserImage_PagePhooter_Btn.Location", new Point(410, 325), "InserImage_PagePhooter_Btn.Size", imageButton, "InserImage_PagePhooter_Btn.Text", "Footer image...",
				"CancelBtn.Location", new Point(455, 370), "CancelBtn.Size", ButtonSize, "CancelBtn.Text", "Close",
				"$this.ClientSize", new Size(550, 410), "$this.Text", "Page setup", "$this.StartPosition", FormStartPosition.CenterParent);
		}

		/// <summary>
		/// The grid is anchored on all four sides, so it grows with the form and keeps its 10-pixel
		/// margins: it ends at 10 + 500 = 510 in a 520-wide client area. The search box stretches
		/// only horizontally, and Add new stays at the bottom left.
		/// </summary>
		public static CodeResources SearchResultForm()
		{
			// OK ends at 330 + 85 = 415, 10 pixels before Cancel, which ends at 510, aligned with
			// the grid's right edge.
			return new CodeResources(
				"m_gridView.Location", new Point(10, 40), "m_gridView.Size", new Size(500, 310),
				"m_gridView.Anchor", AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
				"label1.Location", new Point(10, 13), "label1.Size", new Size(60, 18), "label1.Text", "Search",
				"SearchTextBox.Location", new Point(75, 10), "SearchTextBox.Size", new Size(435, 21),
				"SearchTextBox.Anchor", AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
				"AddNewBtn.Location", new Point(10, 360), "AddNewBtn.Size", ButtonSize, "AddNewBtn.Text", "Add new",
				"AddNewBtn.Anchor", AnchorStyles.Bottom | AnchorStyles.Left,
				"OkBtn.Location", new Point(330, 360), "OkBtn.Size", ButtonSize, "OkBtn.Text", "OK", "OkBtn.Anchor", BottomRight,
				"CancelBtn.Location", new Point(425, 360), "CancelBtn.Size", ButtonSize, "CancelBtn.Text", "Cancel", "CancelBtn.Anchor", BottomRight,
				"$this.ClientSize", new Size(520, 398), "$this.Text", "Search", "$this.StartPosition", FormStartPosition.CenterParent);
		}
	}
}
