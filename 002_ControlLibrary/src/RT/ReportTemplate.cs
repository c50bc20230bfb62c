using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace DataAccess.RT
{
	/// <summary>
	/// The layout a report is previewed with: its fields, grouping, header, page and images. Sizes are in
	/// report units (hundredths of an inch); a custom page height of 0 fits all rows.
	/// </summary>
	public class ReportTemplate
	{
		public FieldList m_FildList = new FieldList();
		/// <summary>Grouping levels; the first entry always exists, with an empty name when not grouped.</summary>
		public List<GroupField> m_GroupingList = new List<GroupField>(new GroupField[] { new GroupField() });
		public List<HeaderItem> m_HeaderItems = new List<HeaderItem>();
		public disghnclass m_HeaderDesigne;
		public int m_LeftMergin = 50;
		public int m_RightMergin = 50;
		public int m_TopMergin = 50;
		public int m_BottomMergin = 50;
		public int m_PaperKind = (int)PaperKind.A4;
		public int m_CustomePageWidth;
		public int m_CustomePageHeight;
		/// <summary>Height of a detail row; 0 means the default.</summary>
		public int m_RecHeight;
		public bool m_rotated;
		public Font m_Font;
		public bool m_AutoSummary;
		public Image m_ReportHeaderImage;
		public Image m_ReportFooterImage;
		public Image m_PageHeaderImage;
		public Image m_PageFooterImage;
		public bool PageBreakAfterEmpCheck;
	}
}
