/*
 * Integer codes that tag tree nodes by kind, held as named constants so callers compare a node's
 * type against a name rather than a bare number. Codes 0 through 28 match the list documented on
 * GuidNode.m_Type, and codes 29 through 35 extend it with further recorder kinds.
 */
namespace ControlLibrary
{
	public class NodeType
	{
		public const int DepartmentRoot=0;
		public const int Department=1;
		public const int Employee=2;
		public const int RecorderRoot=3;
		public const int Recorder_TextFile=4;
		public const int NewFile=5;
		public const int ReadedFile=6;
		public const int WorkingRoot=7;
		public const int Month=8;
		public const int Day=9;
		public const int EmployeeDay=10;
		public const int EmployeeMonthRoot=11;
		public const int EmployeeMonth=12;
		public const int WorkingSysRoot=13;
		public const int WorkingSys=14;
		public const int WorkingSysPeriod=15;
		public const int PeriodRoot=16;
		public const int Period=17;
		public const int Recorder_TR510=18;
		public const int Recorder_iGuard=19;
		public const int Recorder_TMC=20;
		public const int Recorder_ATS=21;
		public const int Recorder_HandBunch=22;
		public const int Recorder_FTA=23;
		public const int Recorder_T1B=24;
		public const int Recorder_OA180=25;
		public const int Recorder_OA200=26;
		public const int Recorder_OA101=27;
		public const int DaysMonthRoot=28;
		/// <summary>
		/// Codes from here to the end are not in the GuidNode.m_Type list, so check both places
		/// when adding a kind.
		/// </summary>
		public const int Recorder_iClock=29;
		public const int Recorder_BioStar=30;
		public const int Recorder_BioOffice_A30=31;
		public const int Recorder_Coder_PB7=32;
		public const int Recorder_T1B5D=33;
		public const int Recorder_Coder_T7_V1=34;
		public const int Recorder_Coder_T7_V2=35;
		
		/// <summary>
		/// Every member is a constant, so an instance carries no state.
		/// </summary>
		public NodeType()
		{
		}
	}
}
