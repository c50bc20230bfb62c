using System;
using System.Collections.Generic;

namespace Business
{
    /// <summary>
    /// The attendance calendar without its drawing: Row days of Col hours, each hour split into
    /// PartCount cells (12 gives 5-minute cells). The grid itself is held in data.
    /// </summary>
    public class BaseAttCalendar
    {
        /// <summary>
        /// State2 of prcEmpMonthDays_ON_OFF, cast as it is read.
        /// </summary>
        public enum DayState
        {
            Normal = 0,
            BeforHiring,
            AfterStopping
        }

        public BaseAttCalendarData data = new BaseAttCalendarData();
        // Cells per hour and hours per row.
        public int PartCount = 12;
        public int Col = 24;
        // Weekday of the first row, Saturday = 1 ... Friday = 7.
        public int FirstDay = 1;
        // Hour at which a working day starts.
        public int StartHour;
        int m_RowCount;

        public BaseAttCalendar()
        {
        }

        /// <summary>
        /// Number of days. Setting it lays out a new, empty grid of Row * Col * PartCount cells.
        /// </summary>
        public int Row
        {
            get { return m_RowCount; }
            set
            {
                m_RowCount = value;
                data.InitCells(m_RowCount * Col * PartCount, PartCount);
            }
        }

        protected virtual bool isShowActualWorkState()
        {
            return false;
        }

        /// <summary>
        /// The number written on a row: the day of the template, counted from 1.
        /// </summary>
        protected virtual int DrawDayNum(int row)
        {
            return row + 1;
        }

        /// <summary>
        /// Cells from date1 to date2 at partCount cells per hour; leftover minutes are dropped.
        /// </summary>
        public static int GetRangeBetweenTwoDates(DateTime date1, DateTime date2, int partCount)
        {
            int minPerPart = 60 / partCount;
            TimeSpan span = date2 - date1;
            return (int)(span.TotalMinutes / minPerPart);
        }
    }

    /// <summary>
    /// The cells of a calendar, one after another row by row, and one RowDay per row.
    /// </summary>
    public class BaseAttCalendarData
    {
        public class Cell
        {
            // Time-state bits OR-ed together (shift, attendance system, readings, manual states).
            public long Flage;
            // An attendance-system separator stands on this cell.
            public bool Separate;
            // Minutes of the in (out) time that the cell index cuts off.
            public int inExt;
            public int outExt;
            // A reading whose pair was not found.
            public bool ExceptionInWithoutOut;
            public bool ExceptionOutWithoutin;
        }

        public Cell[] cells = new Cell[0];
        public RowDay[] m_Row = new RowDay[0];

        public BaseAttCalendarData()
        {
        }

        /// <summary>
        /// Empties the grid to count cells, colOfPart to an hour, with a row for each 24 hours.
        /// </summary>
        public void InitCells(int count, int colOfPart)
        {
            cells = new Cell[count];
            for (int i = 0; i < count; i++)
            {
                cells[i] = new Cell();
            }
            m_Row = new RowDay[count / (24 * colOfPart)];
            for (int i = 0; i < m_Row.Length; i++)
            {
                m_Row[i] = new RowDay();
            }
        }

        /// <summary>
        /// Lays an attendance system's template on the cells: each state's bits on its sectors
        /// [Start, End), and its separators. Positions are cells from the template start.
        /// </summary>
        public void FillData(AttendanceBusiness.AttendanceData attData)
        {
            foreach (AttendanceBusiness.ActiveState state in attData.states)
            {
                foreach (AttendanceBusiness.Sector sector in state.sectors)
                {
                    for (int i = Math.Max(sector.Start, 0); i < sector.End && i < cells.Length; i++)
                    {
                        cells[i].Flage = cells[i].Flage | state.state;
                    }
                }
            }
            foreach (DataAccess.AttendanceData.Separate sep in attData.m_Separates)
            {
                if (sep.position >= 0 && sep.position < cells.Length)
                {
                    cells[sep.position].Separate = true;
                }
            }
        }
    }

    /// <summary>
    /// One day of the calendar: its attendance system's settings, readings and state.
    /// </summary>
    public class RowDay
    {
        public DateTime m_Date;
        // Time of day at which this day starts.
        public DateTime DayStart;
        public Guid m_AttSysGUID;
        public string m_AttSysName;
        public bool m_OnDay;
        public BaseAttCalendar.DayState m_DayState;
        public string m_Notes = "";
        // First and second in/out pair of the day.
        public DateTime? m_In1;
        public DateTime? m_Out1;
        public DateTime? m_In2;
        public DateTime? m_Out2;
        // Windows in which In1, Out1, In2 and Out2 are looked for (time of day).
        public DateTime? m_RangeIn1From;
        public DateTime? m_RangeIn1To;
        public DateTime? m_RangeOut1From;
        public DateTime? m_RangeOut1To;
        public DateTime? m_RangeIn2From;
        public DateTime? m_RangeIn2To;
        public DateTime? m_RangeOut2From;
        public DateTime? m_RangeOut2To;
        // Readings that fit none of the windows.
        public List<DateTime> m_Exeptions = new List<DateTime>();
        // Attendance-system switches for this day.
        public bool ContinueToOut;
        public bool ProcessActualDirection;
        public bool ProcessFirstInLastOut;
        public bool processInOutRanges;
        // Readings closer than this (minutes) to the one before are repeats.
        public int MinBetweenInOut;
    }
}
