using System;

namespace DataAccess.RT
{
	/// <summary>
	/// A value printed in the report header on a grid of rows (from 1) and columns, spanning m_colCount
	/// columns; m_valueType says how m_value is written, with m_format for dates and numbers.
	/// </summary>
	public class HeaderItem
	{
		public int m_rowNum;
		public int m_colNum;
		public int m_colCount = 1;
		public object m_value;
		public Type m_valueType;
		public string m_format = "";
	}
}
