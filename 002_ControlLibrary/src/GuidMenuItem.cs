using System;
using System.Windows.Forms;

namespace ControlLibrary
{
	/// <summary>
	/// Пункт меню с GUID'ом базы данных
	/// </summary>
	public class GuidMenuItem:MenuItem
	{
		/// <summary>
		/// Key of the record this item refers to; m_GuidParent holds its parent's key.
		/// </summary>
		public Guid m_Guid;
		public Guid m_GuidParent;
		/// <summary>
		/// 0 - a-Boss
		///	1 - Department
		/// 3 - Employee
		/// </summary>
		public int m_Type;
		/// <summary>
		/// GuidMenuItem Costructor
		/// </summary>	
		public GuidMenuItem():base()
		{
		}
		/// <summary>
		/// GuidMenuItem Costructor
		/// </summary>
		/// <param name="text">Name of MenuItem</param>
		public GuidMenuItem(string text):base(text)
		{

		}
	}
}
