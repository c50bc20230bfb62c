using System;
using System.Data;
using System.Windows.Forms;

namespace ControlLibrary
{
	/// <summary>
	/// The record a GUID cell now holds (Guid.Empty when cleared), and where the cell is.
	/// </summary>
	public class ChangeGUIDEventArgs : EventArgs
	{
		public Guid m_GUID;
		public int m_RowIndex;
		public int m_ColumnIndex;

		public ChangeGUIDEventArgs(Guid guid, int rowIndex, int columnIndex)
		{
			m_GUID = guid;
			m_RowIndex = rowIndex;
			m_ColumnIndex = columnIndex;
		}
	}

	public delegate void ChangeGUIDEventHandler(object source, ChangeGUIDEventArgs e);

	/// <summary>
	/// A grid cell that shows a record's code and name and holds its GUID.
	/// </summary>
	public class GUIDCell : DataGridViewTextBoxCell
	{
		private Guid m_GUID = Guid.Empty;

		public Guid GUID
		{
			get { return m_GUID; }
			set { m_GUID = value; }
		}

		public override object Clone()
		{
			GUIDCell cell = (GUIDCell)base.Clone();
			cell.m_GUID = m_GUID;
			return cell;
		}
	}

	/// <summary>
	/// A grid column of GUID cells picking records of a table: the text typed into a cell is searched for
	/// in the table's fields when the edit ends, the cell takes the record found (or is cleared when none
	/// is), and OnChangeGUID tells of the change.
	/// </summary>
	public class GUIDColumn : DataGridViewColumn
	{
		public string m_TableName = "";
		public string m_Fields = "";
		public string m_CodeField = "Code";
		public string m_NameField = "Name";
		public string m_LatinNameField = "LatinName";
		private DataGridView m_Grid;

		public event ChangeGUIDEventHandler OnChangeGUID;

		public GUIDColumn() : base(new GUIDCell())
		{
		}

		/// <summary>
		/// The fields searched are a list separated by ";", such as "Code;Name;LatinName".
		/// </summary>
		public GUIDColumn(string tableName, string fields, string codeField, string nameField, string latinNameField) : base(new GUIDCell())
		{
			m_TableName = tableName;
			m_Fields = fields;
			m_CodeField = codeField;
			m_NameField = nameField;
			m_LatinNameField = latinNameField;
		}

		public override object Clone()
		{
			GUIDColumn column = (GUIDColumn)base.Clone();
			column.m_TableName = m_TableName;
			column.m_Fields = m_Fields;
			column.m_CodeField = m_CodeField;
			column.m_NameField = m_NameField;
			column.m_LatinNameField = m_LatinNameField;
			return column;
		}

		protected override void OnDataGridViewChanged()
		{
			base.OnDataGridViewChanged();
			if (m_Grid != null)
				m_Grid.CellEndEdit -= Grid_CellEndEdit;
			m_Grid = this.DataGridView;
			if (m_Grid != null)
				m_Grid.CellEndEdit += Grid_CellEndEdit;
		}

		private void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			if (e.ColumnIndex != this.Index || e.RowIndex < 0)
				return;
			GUIDCell cell = (GUIDCell)m_Grid[e.ColumnIndex, e.RowIndex];
			string text = Convert.ToString(cell.Value).Trim();
			SearchEngine.SearchResults results = null;
			if (text != "")
				results = new SearchEngine(m_TableName, m_Fields, m_Fields, "").Search(text);
			SetRecord(cell, results != null && results.Count > 0 ? results[0] : null);
		}

		/// <summary>
		/// Puts a found record into a cell, shown as "code - name" (the Latin name in a left-to-right
		/// grid when it has one), or clears the cell for null, and raises OnChangeGUID.
		/// </summary>
		public void SetRecord(GUIDCell cell, SearchEngine.SearchResult result)
		{
			if (result == null)
			{
				cell.GUID = Guid.Empty;
				cell.Value = null;
			}
			else
			{
				DataRow row = result.m_DataRow;
				string code = row != null && row.Table.Columns.Contains(m_CodeField) ? Convert.ToString(row[m_CodeField]) : result.m_Code;
				string name = row != null && row.Table.Columns.Contains(m_NameField) ? Convert.ToString(row[m_NameField]) : result.m_Name;
				string latinName = row != null && row.Table.Columns.Contains(m_LatinNameField) ? Convert.ToString(row[m_LatinNameField]) : result.m_LatinName;
				if (m_Grid != null && m_Grid.RightToLeft == RightToLeft.No && latinName != "")
					name = latinName;
				cell.GUID = result.m_Guid;
				cell.Value = DataAccess.DbTools.GetCodeName(name, code);
			}
			if (OnChangeGUID != null)
				OnChangeGUID(this, new ChangeGUIDEventArgs(cell.GUID, cell.RowIndex, cell.ColumnIndex));
		}
	}
}
