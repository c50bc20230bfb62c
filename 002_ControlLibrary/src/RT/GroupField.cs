namespace DataAccess.RT
{
	/// <summary>
	/// A column the report rows are grouped by; an empty name means no grouping at that level.
	/// </summary>
	public class GroupField
	{
		public string m_FieldName = "";
	}
}
