/*
 * Enums for how a time device connects and which device model or data source is used, each member
 * with an explicit numeric value.
 */
namespace DataAccess
{
	public enum ConnectionType
	{
		Serial = 0,
		Ethernet = 1,
		Modem = 2
	}
	/// <summary>
	/// Values run from 0 to 24 with no gaps, and TextFile is 0, so it is the default.
	/// </summary>
	public enum DeviceType
	{
        TextFile=0,
		TR510 = 1,
		iGuard = 2,
		TMC = 3,
		ATS = 4,
		PayPunch = 5,
        FTA=6,
        T1B = 7,
        OA180 =8,
        OA200 = 9,
        OA101 = 10,
		iClock = 11,
	    BioStar = 12,
        BioOffice_A30 = 13,
        Coder_PB7 = 14,
        T1B5D = 15,
        Coder_T7_V1=16,
        Coder_T7_V2 = 17,
        Realand = 18,
        ProbuckAc300 = 19,
        Handnet =20,
        T1B_OTA=21,
        HIP=22,
        GPS=23,
        WDMS=24

    }
}
