namespace DataAccess.DefaultConfigration
{
    /// <summary>
    /// Bits of TimeState.FlagValue given to the default time states; each state has its own
    /// power of two, as DefaultConfegration2 numbers them.
    /// </summary>
    public enum TimeTypeFlag : long
    {
        OraginalTime = 2,
        Weekend = 4,
        Holyday = 8,
        Vacation = 16,
        VacationLeave = 32,
        VacationHr = 64,
        Workat = 2048
    }

    /// <summary>
    /// TimeState.TimeStateType: 0 for attendance days, 1 for leaves (the list offered for leave
    /// requests).
    /// </summary>
    public enum TimeStateType
    {
        Normal = 0,
        PayVacations = 1
    }

    /// <summary>
    /// TimeState.HourlyDaily: 1 for hourly states, 2 for daily ones, 0 for neither.
    /// </summary>
    public enum TimeStateHourlyDaily
    {
        HourlyDailyNone = 0,
        Hourly = 1,
        Daily = 2
    }

    /// <summary>
    /// TimeState.TimeStateType values: attendance, absence (leaves) and assignment (missions).
    /// </summary>
    public static class DayType
    {
        public const int Attendance = 0;
        public const int Absence = 1;
        public const int Assignment = 2;
    }

    /// <summary>
    /// TimeState.HourlyDaily values, as TimeStateHourlyDaily.
    /// </summary>
    public static class DayHourlyDaily
    {
        public const int noination = 0;
        public const int Hourly = 1;
        public const int Daily = 2;
    }

    /// <summary>
    /// Starting settings of a default attendance field: no leniency, no condition (-1), no
    /// rounding (AroundType.Non) and rounding step Around.Arround5.
    /// </summary>
    public static class DayParam
    {
        public const int NoLenient = 0;
        public const int No = -1;
        public const int AtInside = (int)AttendanceParamData.AroundType.Non;
        public const int Presence = (int)AttendanceParamData.Around.Arround5;
    }
}
