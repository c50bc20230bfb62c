using System.Data;
using System.Drawing;
using DataAccess;
using DataAccess.RT;

namespace ControlLibrary
{
	/// <summary>
	/// The options form of a report: it names the report's columns and gives what the preview asks of it
	/// (row colours, header values, the fields of the header design). A report overrides what it knows.
	/// </summary>
	public class BaseReport2 : BaseForm
	{
		/// <summary>The report's fields; BaseReport.PrepareToPreview sets them.</summary>
		public FieldList m_FieldList = new FieldList();

		/// <summary>Colours of a whole result row.</summary>
		public class CellFormat
		{
			public Color BackColor = Color.White;
			public Color ForeColor = Color.Black;
		}

		/// <summary>The caption of a column, or its name when the report has no such field.</summary>
		public virtual string GetColumnName(string fieldName)
		{
			int index = m_FieldList.GetFielIndex(fieldName);
			return index >= 0 ? m_FieldList[index].m_FieldCaption : fieldName;
		}

		/// <summary>The colours of a result row, or null to print it plain.</summary>
		public virtual CellFormat GetCellFormat(DataRowView row)
		{
			return null;
		}

		/// <summary>The text of a field of the designed header that the preview does not fill itself.</summary>
		public virtual string getHeaderFieldValue(CouponDataRow ob)
		{
			return ob.StrValue == null ? "" : ob.StrValue;
		}

		/// <summary>Puts into a header design the fields the report offers for it.</summary>
		public virtual disghnclass GetFieldOfDesigneClass(disghnclass design)
		{
			return design;
		}
	}
}
