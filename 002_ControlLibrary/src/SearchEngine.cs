using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace ControlLibrary
{
	/// <summary>
	/// Finds records of a table by a text looked for in its search fields. Every result carries the
	/// table's GUID, Code, Name and LatinName columns and the search fields.
	/// </summary>
	public class SearchEngine
	{
		public string m_TableName;
		public string[] m_Fields;
		public string[] m_FieldCaptions;
		public string m_OrderBy;
		public string m_SearchText = "";

		public class SearchResult
		{
			public Guid m_Guid = Guid.Empty;
			public string m_Code = "";
			public string m_Name = "";
			public string m_LatinName = "";
			public DataRow m_DataRow;
		}

		public class SearchResults : CollectionBase
		{
			public void AddNode(SearchResult result)
			{
				this.List.Add(result);
			}

			public SearchResult this[int index]
			{
				get { return (SearchResult)this.List[index]; }
			}
		}

		/// <summary>
		/// Fields and captions are lists separated by ";", such as "Code;Name;LatinName".
		/// </summary>
		public SearchEngine(string tableName, string fields, string fieldCaptions, string orderBy)
		{
			m_TableName = tableName;
			m_Fields = SplitList(fields);
			m_FieldCaptions = SplitList(fieldCaptions);
			m_OrderBy = orderBy == null ? "" : orderBy.Trim();
		}

		private static string[] SplitList(string list)
		{
			List<string> items = new List<string>();
			if (list != null)
				foreach (string s in list.Split(';'))
					if (s.Trim() != "")
						items.Add(s.Trim());
			return items.ToArray();
		}

		/// <summary>
		/// Searches for a text. A single record equal to the text in a search field, or else a single
		/// record containing it, is the result at once; otherwise the result list opens on the text for
		/// the user to pick from, and its picks are the result (none when cancelled).
		/// </summary>
		public SearchResults Search(string text)
		{
			m_SearchText = text == null ? "" : text;
			DataTable found = null;
			if (m_SearchText != "")
				found = Search(true);
			if (found == null || found.Rows.Count != 1)
				found = Search(false);
			if (found.Rows.Count == 1)
			{
				SearchResults one = new SearchResults();
				one.AddNode(ToResult(found.Rows[0]));
				return one;
			}
			SearchResultForm frm = new SearchResultForm(this);
			frm.ShowDialog();
			return frm.m_SearchResult;
		}

		public static SearchResult ToResult(DataRow row)
		{
			SearchResult result = new SearchResult();
			result.m_Guid = (Guid)row["GUID"];
			result.m_Code = Convert.ToString(row["Code"]);
			result.m_Name = Convert.ToString(row["Name"]);
			result.m_LatinName = Convert.ToString(row["LatinName"]);
			result.m_DataRow = row;
			return result;
		}

		/// <summary>
		/// The records whose search fields hold the search text: equal to it when exact, containing it
		/// otherwise (all records for an empty text), in the engine's order.
		/// </summary>
		public DataTable Search(bool exact)
		{
			SqlCommand cmd = new SqlCommand(GetSelectCommand(exact), (SqlConnection)DataAccess.BaseClass.GetConnection());
			cmd.Parameters.Add("@SearchText", SqlDbType.NVarChar, 4000).Value = exact ? m_SearchText : "%" + EscapeLike(m_SearchText) + "%";
			DataTable table = new DataTable(m_TableName);
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			da.Fill(table);
			return table;
		}

		/// <summary>
		/// The SELECT of a search, the text being the parameter @SearchText.
		/// </summary>
		public string GetSelectCommand(bool exact)
		{
			List<string> columns = new List<string>(new string[] { "GUID", "Code", "Name", "LatinName" });
			foreach (string f in m_Fields)
				if (!columns.Contains(f))
					columns.Add(f);
			string[] searched = m_Fields.Length > 0 ? m_Fields : new string[] { "Code", "Name" };
			List<string> tests = new List<string>();
			foreach (string f in searched)
				tests.Add("CAST(" + Quote(f) + " AS NVARCHAR(4000)) " + (exact ? "= @SearchText" : "LIKE @SearchText"));
			string select = "SELECT " + string.Join(", ", columns.ConvertAll(Quote).ToArray())
				+ " FROM " + Quote(m_TableName)
				+ " WHERE " + string.Join(" OR ", tests.ToArray());
			if (m_OrderBy != "")
				select += " ORDER BY " + m_OrderBy;
			return select;
		}

		private static string Quote(string name)
		{
			return "[" + name.Replace("]", "]]") + "]";
		}

		/// <summary>Makes %, _ and [ match themselves in a LIKE pattern.</summary>
		private static string EscapeLike(string text)
		{
			return text.Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]");
		}
	}
}
