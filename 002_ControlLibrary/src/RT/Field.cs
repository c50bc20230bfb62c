using System;
using System.Data;

namespace DataAccess.RT
{
	/// <summary>
	/// One column of a report layout: the data column it shows, its caption, width, formats and the
	/// FormatStyle rows of its header, data and footer cells.
	/// </summary>
	public class Field
	{
		public string m_FieldName = "";
		public string m_FieldCaption = "";
		public bool m_Checked;
		public Type m_Type = typeof(string);
		public int m_Width = 100;
		/// <summary>How a string column is totalled: 0 sum of hour strings, 1 count, 2 count as double.</summary>
		public int m_ParamValueType;
		public string m_Formate = "";
		public string m_FooterFormate = "";
		public DataRow m_HeaderFormatStyle;
		public DataRow m_DataFormatStyle;
		public DataRow m_FooterFormatStyle;
		public Guid m_HeaderFormatGUID = Guid.Empty;
		public Guid m_DetailFormatGUID = Guid.Empty;
		/// <summary>The column shows a time of day only.</summary>
		public bool m_TimeOnly;
		/// <summary>The column a filter on this field tests; empty means the field's own column.</summary>
		public string m_FielterField = "";
	}
}
