using System;

namespace DataAccess.RT
{
	/// <summary>
	/// One test of a report filter: the column it tests, how, and the value (two values for Between).
	/// None means the condition is empty.
	/// </summary>
	public class Condition
	{
		public enum Operators { None, Equal, NotEqual, Greater, GreaterOrEqual, Less, LessOrEqual, Between, Contains }

		public Operators m_Operator = Operators.None;
		public object m_Value;
		public object m_Value2;
		public Type m_Type = typeof(string);
		public bool m_TimeOnly;
		public string m_FielterField = "";
	}
}
