namespace DataAccess.RT
{
	/// <summary>
	/// One filter row of a report: the field, its sort order (0 none, 1 increasing, 2 decreasing) and a
	/// main condition with two alternatives, any of which lets a row through.
	/// </summary>
	public class Fielter
	{
		public string m_FieldName = "";
		public int m_OrderType;
		public Condition m_Condition = new Condition();
		public Condition m_Condition2 = new Condition();
		public Condition m_Condition3 = new Condition();
	}
}
