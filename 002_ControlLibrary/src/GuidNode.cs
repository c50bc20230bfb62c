using System;
using System.Windows.Forms;

namespace ControlLibrary
{
	/// <summary>
	/// Узел дерева с GUID'ом базы данных
	/// </summary>
	public class GuidNode:TreeNode
	{
		/// <summary>
		/// Database key of the record this node shows; Guid.Empty when the parameterless
		/// constructor is used.
		/// </summary>
		public Guid m_Guid;
		/// <summary>
		/// 0 - Root Department
		///	1 - Department
		/// 2 - Employee
		///	3 - Recorder Root
		/// 4 - Recorder TextFiles
		///	5 - File (new)
		/// 6 - File (readed)
		///	7 - Working Root
		/// 8 - Month
		///	9 - Day
		///	10 - Employee Day
		/// 11 - EmployeeMonthRoot
		///	12 - EmployeeMonth
		///	13 - WorkingSysRoot
		/// 14 - WorkingSys
		/// 15 - WorkingSysPeriod
		/// 16 - PeriodRoot
		/// 17 - Period
		///	18 - Recorder TR510 file
		/// 19 - Recorder iGuard file
		/// 20 - Recorder TMC file
		/// 21 - Recorder ATS file
		/// 22 - Recorder HandBunch Files
		/// 23 - Recorder FTA File
		/// 24 - Recorder T1B File
		/// 25 - Recorder OA180 File
		/// 26 - Recorder OA200 File
		/// 27 - Recorder OA101 File
		/// 28 - DaysMonthRoot
		/// </summary>
		public int m_Type;
		/// <summary>
		/// These fields are filled by callers, never by either constructor.
		/// </summary>
		public string m_Code;
		public string m_Name;
		public DateTime m_Date;
		/// <summary>
		/// GuidNode Constructor
		/// </summary>
		public GuidNode():base()
		{
		}
		/// <summary>
		/// GuidNode Constructor
		/// </summary>
		/// <param name="g">Guid Узла</param>
		/// <param name="s">Имя Узла</param>
		/// <param name="im">Индекс иконки не выделенного Узла</param>
		/// <param name="ims">Индекс иконки выделенного Узла</param>
		public GuidNode(Guid g, string s, int im, int ims):base(s,im,ims)
		{
			// Type, code, name and date keep their defaults, so m_Type is 0 (DepartmentRoot) until
			// set.
			m_Guid=g;
		}
	}
}
