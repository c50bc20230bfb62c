using System.Collections;

namespace DataAccess.RT
{
	/// <summary>
	/// An ordered list of report fields.
	/// </summary>
	public class FieldList : CollectionBase
	{
		public void Add(Field field)
		{
			this.List.Add(field);
		}

		public Field this[int index]
		{
			get { return (Field)this.List[index]; }
			set { this.List[index] = value; }
		}

		/// <summary>
		/// The position of the first field with this column name, or -1 when there is none.
		/// </summary>
		public int GetFielIndex(string fieldName)
		{
			for (int i = 0; i < this.List.Count; i++)
			{
				if (((Field)this.List[i]).m_FieldName == fieldName)
					return i;
			}
			return -1;
		}
	}
}
