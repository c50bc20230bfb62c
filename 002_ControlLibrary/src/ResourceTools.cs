using System;
using System.Data;
using System.Resources;
using DataAccess;

namespace ControlLibrary
{
	/// <summary>
	/// The program's string table (src/ResourceTools.resx, which the build embeds by default as
	/// ControlLibrary.src.ResourceTools.resources) and the term list that renames words in captions.
	/// </summary>
	public class ResourceTools
	{
		private static ResourceManager m_Resources = new ResourceManager("ControlLibrary.src.ResourceTools", typeof(ResourceTools).Assembly);

		/// <summary>
		/// The text of a key; an empty string when the table has no such key, so callers can
		/// fall back to the key itself.
		/// </summary>
		public static string GetString(string name)
		{
			string s = m_Resources.GetString(name);
			return s == null ? "" : s;
		}

		/// <summary>
		/// Replaces every OldTerm of the loaded term list (CashingData.m_Terms) by its NewTerm,
		/// in list order. Without a term list the text comes back unchanged.
		/// </summary>
		public static string ReplaceTerms(string text)
		{
			if (CashingData.m_Terms == null || text == null)
				return text;
			foreach (DataRow row in CashingData.m_Terms.Rows)
			{
				string oldTerm = row["OldTerm"] as string;
				string newTerm = row["NewTerm"] as string;
				if (oldTerm == null || oldTerm == "")
					continue;
				text = text.Replace(oldTerm, newTerm ?? "");
			}
			return text;
		}
	}
}
