/*
 * Holds process-wide option switches as public static fields that any code may change, each read
 * through a getter. By default the free option is off and the other three are on.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

namespace DataAccess
{
	public class HardwareKey1
	{
		public static bool m_HaveFreeOption = false;
		public static bool m_HaveTimeAttendanceOption = true;
		public static bool m_HavePayrollOption = true;
		public static bool m_HaveEmpInfoOption = true;
		
		public static bool IsFree()
		{
			return m_HaveFreeOption;
		}
		public static bool IsTimeAtt()
		{
			return m_HaveTimeAttendanceOption;
		}
		public static bool IsPayroll()
		{
			return m_HavePayrollOption;
		}
		public static bool IsEmpInfo()
		{
			return m_HaveEmpInfoOption;
		}
	}
}
