using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using DataAccess;
using DataAccess.RT;
using ReportTemplate = DataAccess.RT.ReportTemplate;

namespace ControlLibrary
{
	/// <summary>
	/// The report window: the result grid and its totals grid, the report's fields, filters, grouping and
	/// page setup, which the filter, grouping, page setup and export dialogs write into. A report fills
	/// m_AllFildList, m_ChosenFildList and the grids' data; PrepareToPreview gives the layout to preview.
	/// </summary>
	public class BaseReport : BaseForm
	{
		/// <summary>Paper kinds in the order of PageSetupForm's paper list; the first is a custom size.</summary>
		public static readonly PaperKind[] PaperKinds = {
			PaperKind.Custom, PaperKind.A4, PaperKind.A3, PaperKind.A5, PaperKind.Letter, PaperKind.Legal,
			PaperKind.Executive, PaperKind.B4, PaperKind.B5, PaperKind.Tabloid, PaperKind.Ledger,
			PaperKind.Statement, PaperKind.Folio, PaperKind.Quarto, PaperKind.Note };

		public Fielter[] m_FielterList = new Fielter[0];
		public FieldList m_AllFildList = new FieldList();
		public FieldList m_ChosenFildList = new FieldList();
		public DataAccess.RT.GroupField[] m_GroupFieldList = { new DataAccess.RT.GroupField(), new DataAccess.RT.GroupField(), new DataAccess.RT.GroupField() };
		public disghnclass m_HeaderDesigne;
		public Font m_Font = new Font("Tahoma", 8.25F);
		public BaseReport2 m_ReportOptionsForm = new BaseReport2();
		/// <summary>Header values for the designed report header (datafelde: caption and value).</summary>
		public ArrayList avilablfeld = new ArrayList();
		/// <summary>Page setup, images and row height; PrepareToPreview adds the fields and grouping.</summary>
		public ReportTemplate m_Template = new ReportTemplate();

		protected DataGridView m_dataGrid;
		protected DataGridView m_FooterGrid;
		private FlowLayoutPanel m_ButtonsPanel;

		public BaseReport()
		{
			InitializeComponent();
		}

		public DataGridView getm_dataGrid()
		{
			return m_dataGrid;
		}

		public DataGridView getm_FooterGrid()
		{
			return m_FooterGrid;
		}

		/// <summary>
		/// Ten empty filter rows, one for each row of the filter grid.
		/// </summary>
		public void InitFilterList()
		{
			m_FielterList = new Fielter[10];
			for (int i = 0; i < m_FielterList.Length; i++)
				m_FielterList[i] = new Fielter();
		}

		/// <summary>
		/// Applies the filters and sort orders to the result grid's rows and returns the layout to preview
		/// them with: the chosen fields, the grouping, the header design and the font.
		/// </summary>
		public ReportTemplate PrepareToPreview()
		{
			DataTable table = m_dataGrid.DataSource as DataTable;
			if (table != null)
			{
				table.DefaultView.RowFilter = GetFilterText();
				table.DefaultView.Sort = GetSortText();
			}
			m_Template.m_FildList = m_ChosenFildList;
			m_Template.m_GroupingList = new List<DataAccess.RT.GroupField>(m_GroupFieldList);
			if (m_Template.m_GroupingList.Count == 0)
				m_Template.m_GroupingList.Add(new DataAccess.RT.GroupField());
			m_Template.m_HeaderDesigne = m_HeaderDesigne;
			m_Template.m_Font = m_Font;
			m_ReportOptionsForm.m_FieldList = m_AllFildList;
			return m_Template;
		}

		/// <summary>
		/// The filters as one row filter: the conditions of a filter row are alternatives (OR), and every
		/// filter row must hold (AND).
		/// </summary>
		public string GetFilterText()
		{
			List<string> rows = new List<string>();
			foreach (Fielter f in m_FielterList)
			{
				List<string> alternatives = new List<string>();
				foreach (Condition c in new Condition[] { f.m_Condition, f.m_Condition2, f.m_Condition3 })
				{
					string text = ConditionTools.CondToString(c);
					if (text != "")
						alternatives.Add(text);
				}
				if (alternatives.Count > 0)
					rows.Add("(" + string.Join(" OR ", alternatives.ToArray()) + ")");
			}
			return string.Join(" AND ", rows.ToArray());
		}

		/// <summary>The sort orders of the filter rows, in row order, as a DataView sort.</summary>
		public string GetSortText()
		{
			List<string> sort = new List<string>();
			foreach (Fielter f in m_FielterList)
			{
				if (f.m_FieldName != "" && (f.m_OrderType == 1 || f.m_OrderType == 2))
					sort.Add("[" + f.m_FieldName + "]" + (f.m_OrderType == 1 ? " ASC" : " DESC"));
			}
			return string.Join(", ", sort.ToArray());
		}

		/// <summary>
		/// Hours as text: 1.5 gives "01:30"; past 24 the hours go on ("25:15"), negatives get a "-".
		/// </summary>
		public static string GetHourFormat(double hours)
		{
			long minutes = (long)Math.Round(Math.Abs(hours) * 60);
			return (hours < 0 && minutes > 0 ? "-" : "") + (minutes / 60).ToString("00") + ":" + (minutes % 60).ToString("00");
		}

		/// <summary>
		/// The hours of a text written as GetHourFormat writes it: "01:30" gives 1.5. Text without a colon is
		/// a number of hours; empty text is 0.
		/// </summary>
		public static double GetDoubleHourFormat(string text)
		{
			text = text.Trim();
			if (text == "")
				return 0;
			int colon = text.IndexOf(':');
			if (colon < 0)
				return double.Parse(text);
			bool negative = text.StartsWith("-");
			double hours = Math.Abs(double.Parse(text.Substring(0, colon))) + double.Parse(text.Substring(colon + 1)) / 60;
			return negative ? -hours : hours;
		}

		public class ConditionTools
		{
			/// <summary>
			/// A condition as the row filter text the report filters on, such as "[Salary] >= 100"; empty for
			/// an empty condition. Dates are compared as dates, time-only values as "HH:mm" text.
			/// </summary>
			public static string CondToString(Condition cond)
			{
				if (cond == null || cond.m_Operator == Condition.Operators.None || cond.m_FielterField == "")
					return "";
				string field = "[" + cond.m_FielterField + "]";
				switch (cond.m_Operator)
				{
					case Condition.Operators.Equal:
						return field + " = " + Literal(cond, cond.m_Value);
					case Condition.Operators.NotEqual:
						return field + " <> " + Literal(cond, cond.m_Value);
					case Condition.Operators.Greater:
						return field + " > " + Literal(cond, cond.m_Value);
					case Condition.Operators.GreaterOrEqual:
						return field + " >= " + Literal(cond, cond.m_Value);
					case Condition.Operators.Less:
						return field + " < " + Literal(cond, cond.m_Value);
					case Condition.Operators.LessOrEqual:
						return field + " <= " + Literal(cond, cond.m_Value);
					case Condition.Operators.Between:
						return "(" + field + " >= " + Literal(cond, cond.m_Value) + " AND " + field + " <= " + Literal(cond, cond.m_Value2) + ")";
					case Condition.Operators.Contains:
						string s = "";
						foreach (char ch in Convert.ToString(cond.m_Value))
							s += ch == '\'' ? "''" : "[]*%".IndexOf(ch) >= 0 ? "[" + ch + "]" : ch.ToString();
						return field + " LIKE '%" + s + "%'";
				}
				return "";
			}

			private static string Literal(Condition cond, object value)
			{
				if (value is DateTime)
				{
					DateTime d = (DateTime)value;
					if (cond.m_TimeOnly)
						return "'" + d.ToString("HH:mm", CultureInfo.InvariantCulture) + "'";
					return "#" + d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
				}
				if (value is bool)
					return (bool)value ? "true" : "false";
				if (value is string || value == null)
					return "'" + Convert.ToString(value).Replace("'", "''") + "'";
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Opens the filter dialog, then takes each row's field and sort order from its grid; the dialog
		/// stores the conditions itself.
		/// </summary>
		private void FilterBtn_Click(object sender, EventArgs e)
		{
			FielterForm frm = new FielterForm(this);
			frm.InitFilterGrid();
			frm.ShowDialog();
			for (int row = 0; row < frm.m_filterGrid.Rows.Count && row < m_FielterList.Length; row++)
			{
				int index = frm.FieldCol.Items.IndexOf(Convert.ToString(frm.m_filterGrid[0, row].Value));
				m_FielterList[row].m_FieldName = index >= 0 ? m_AllFildList[index].m_FieldName : "";
				m_FielterList[row].m_OrderType = Math.Max(0, frm.SortCol.Items.IndexOf(Convert.ToString(frm.m_filterGrid[1, row].Value)));
			}
		}

		/// <summary>
		/// Opens the grouping dialog on the current grouping and takes back its fields and page break.
		/// </summary>
		private void GroupingBtn_Click(object sender, EventArgs e)
		{
			GroupingForm frm = new GroupingForm(this);
			foreach (Field fld in m_AllFildList)
				frm.GroupingFieldcmb.Items.Add(fld.m_FieldCaption);
			frm.m_GroupingGrid.Rows.Add(m_GroupFieldList.Length);
			for (int i = 0; i < m_GroupFieldList.Length; i++)
			{
				int index = m_AllFildList.GetFielIndex(m_GroupFieldList[i].m_FieldName);
				if (index >= 0)
					frm.m_GroupingGrid[0, i].Value = m_AllFildList[index].m_FieldCaption;
			}
			frm.eachemponpage.Checked = m_Template.PageBreakAfterEmpCheck;
			frm.ShowDialog();
			for (int i = 0; i < m_GroupFieldList.Length; i++)
			{
				int index = frm.GroupingFieldcmb.Items.IndexOf(Convert.ToString(frm.m_GroupingGrid[0, i].Value));
				m_GroupFieldList[i].m_FieldName = index >= 0 ? m_AllFildList[index].m_FieldName : "";
			}
			m_Template.PageBreakAfterEmpCheck = frm.eachemponpage.Checked;
		}

		/// <summary>
		/// Opens the page setup dialog on the current settings and takes them back when it closes; font
		/// and header design are stored by the dialog itself.
		/// </summary>
		private void PageSetupBtn_Click(object sender, EventArgs e)
		{
			PageSetupForm frm = new PageSetupForm(this);
			frm.MarginTopTxt.SetValue(m_Template.m_TopMergin);
			frm.MarginBottomTxt.SetValue(m_Template.m_BottomMergin);
			frm.MarginLeftTxt.SetValue(m_Template.m_LeftMergin);
			frm.MarginRightTxt.SetValue(m_Template.m_RightMergin);
			frm.LineHeightTxt.SetValue(m_Template.m_RecHeight);
			frm.numberEditBox1.SetValue(m_Template.m_CustomePageWidth);
			frm.numberEditBox2.SetValue(m_Template.m_CustomePageHeight);
			frm.PaperKindcmb.SelectedIndex = Math.Max(0, Array.IndexOf(PaperKinds, (PaperKind)m_Template.m_PaperKind));
			frm.Landscape.Checked = m_Template.m_rotated;
			frm.Portrait.Checked = !m_Template.m_rotated;
			frm.ReportHeaderImageBox.Image = m_Template.m_ReportHeaderImage;
			frm.ReportFooterImageBox.Image = m_Template.m_ReportFooterImage;
			frm.PageHeaderImageBox.Image = m_Template.m_PageHeaderImage;
			frm.PageFooterImageBox.Image = m_Template.m_PageFooterImage;
			frm.ShowDialog();
			m_Template.m_TopMergin = frm.MarginTopTxt.GetValue();
			m_Template.m_BottomMergin = frm.MarginBottomTxt.GetValue();
			m_Template.m_LeftMergin = frm.MarginLeftTxt.GetValue();
			m_Template.m_RightMergin = frm.MarginRightTxt.GetValue();
			m_Template.m_RecHeight = frm.LineHeightTxt.GetValue();
			m_Template.m_CustomePageWidth = frm.numberEditBox1.GetValue();
			m_Template.m_CustomePageHeight = frm.numberEditBox2.GetValue();
			m_Template.m_PaperKind = (int)PaperKinds[Math.Max(0, frm.PaperKindcmb.SelectedIndex)];
			m_Template.m_rotated = frm.Landscape.Checked;
			m_Template.m_ReportHeaderImage = frm.ReportHeaderImageBox.Image;
			m_Template.m_ReportFooterImage = frm.ReportFooterImageBox.Image;
			m_Template.m_PageHeaderImage = frm.PageHeaderImageBox.Image;
			m_Template.m_PageFooterImage = frm.PageFooterImageBox.Image;
		}

		private void ExportBtn_Click(object sender, EventArgs e)
		{
			new ExportForm(this).ShowDialog();
		}

		private Button NewButton(string text, EventHandler click)
		{
			Button btn = new Button();
			btn.Text = text;
			btn.AutoSize = true;
			btn.Click += click;
			return btn;
		}

		private void InitializeComponent()
		{
			this.m_dataGrid = new DataGridView();
			this.m_FooterGrid = new DataGridView();
			this.m_ButtonsPanel = new FlowLayoutPanel();
			this.SuspendLayout();
			this.m_ButtonsPanel.Dock = DockStyle.Top;
			this.m_ButtonsPanel.Height = 34;
			this.m_ButtonsPanel.Controls.Add(NewButton("Filter", FilterBtn_Click));
			this.m_ButtonsPanel.Controls.Add(NewButton("Grouping", GroupingBtn_Click));
			this.m_ButtonsPanel.Controls.Add(NewButton("Page setup", PageSetupBtn_Click));
			this.m_ButtonsPanel.Controls.Add(NewButton("Export", ExportBtn_Click));
			this.m_dataGrid.Dock = DockStyle.Fill;
			this.m_dataGrid.ReadOnly = true;
			this.m_dataGrid.AllowUserToAddRows = false;
			this.m_dataGrid.BackgroundColor = Color.White;
			this.m_FooterGrid.Dock = DockStyle.Bottom;
			this.m_FooterGrid.Height = 60;
			this.m_FooterGrid.ReadOnly = true;
			this.m_FooterGrid.AllowUserToAddRows = false;
			this.m_FooterGrid.BackgroundColor = Color.White;
			// A report puts its result and totals tables here; until then both are empty.
			this.m_dataGrid.DataSource = new DataTable("Detail");
			this.m_FooterGrid.DataSource = new DataTable("Footer");
			this.Controls.Add(this.m_dataGrid);
			this.Controls.Add(this.m_FooterGrid);
			this.Controls.Add(this.m_ButtonsPanel);
			this.ClientSize = new Size(800, 500);
			this.Name = "BaseReport";
			this.Text = "Report";
			this.ResumeLayout(false);
		}
	}
}
