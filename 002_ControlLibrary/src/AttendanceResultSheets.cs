/*
 * Wraps CollectionBase so that AttendanceResultSheet items are added, removed and indexed without
 * casts at call sites, while the base list keeps the storage and insertion order.
 */
using System.Collections;

namespace ControlLibrary
{
	/// <summary>
	/// A strongly type collection 
	/// </summary>
	public class AttendanceResultSheets : CollectionBase
	{
		public AttendanceResultSheets()
		{
		}

		public void AddNode(AttendanceResultSheet m_Node)
		{
			List.Add(m_Node);
		}

		public void RemoveNode(AttendanceResultSheet m_Node)
		{
			List.Remove(m_Node);
		}

		public AttendanceResultSheet this[int nodeIndex]
		{
			get
			{
				// An index below zero or past the last item throws ArgumentOutOfRangeException
				// from the base list.
				return((AttendanceResultSheet) List[nodeIndex]);
			}
			set
			{
				List[nodeIndex]=value;
			}
		}
	}
}
