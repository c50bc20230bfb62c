/*
 * Builds one employee's attendance grid for a period and computes attendance and salary parameters
 * from it. The inherited grid data holds one RowDay per day and Col * PartCount cells per day,
 * each cell covering 60 / PartCount minutes from StartDate and carrying ORed time-state flag bits.
 * LoadAttendanceSystems runs first, setting day states, StartHour, row options, in/out ranges,
 * template flags and separates. LoadActualAttendanceFromMonthCard then shifts the period by
 * StartHour, turns punches, manual states and shift schedules into flagged cell runs, and clears
 * deleted states. CalcEmpMonthWorkAttParam scans the cells day by day, and
 * CalcEmpMonthWorkSalParam and the operator and formula helpers combine parameter values already
 * computed.
 */
using System;
using System.Linq;
using System.Data;
using DataAccess;

namespace Business
{
    /// <summary>
    /// The grid (data.cells and data.m_Row) and the sizes PartCount, Col, Row, FirstDay and
    /// StartHour are read and written here but come from the BaseAttCalendar base, so every method
    /// below works on that one shared state.
    /// </summary>
    public class BaseAttResultSheet : BaseAttCalendar
    {
        /// <summary>
        /// The period as it stood before LoadActualAttendanceFromMonthCardOfEmployee shifted
        /// StartDate and EndDate by StartHour. LoadActualAttendanceFromMonthCard restores the
        /// period from these before each later group member, and parameter type 23 counts back from
        /// m_OrginalEndDate.
        /// </summary>
        public DateTime m_OrginalStartDate;
        public DateTime m_OrginalEndDate;
        /// <summary>
        /// Cell 0 of the grid begins at StartDate. Once attendance is loaded, both bounds carry
        /// StartHour and EndDate has one extra second, and the parameter methods read them in that
        /// form, for example EndDate.AddMilliseconds(-1.0) to step back inside the period.
        /// </summary>
        public DateTime StartDate;
        public DateTime EndDate;
        /// <summary>
        /// Keys for the employee and month that the day-state, parameter and salary lookups read
        /// from these fields rather than from arguments, so they must be set before
        /// LoadAttendanceSystems and the parameter methods run.
        /// </summary>
        public Guid EmpGUID = Guid.Empty;
        public Guid MonthGUID = Guid.Empty;
        /// <summary>
        /// Grid positions of template cells marked Separate, appended in the order
        /// LoadAttendanceSys visits them. GetSeperateIndex reads them as a position-ordered list,
        /// and the in/out pairing uses them to keep a pair inside one segment. Only
        /// LoadAttendanceSystems clears the list.
        /// </summary>
        DataAccess.AttendanceData.SeparateCollection m_Separates = new DataAccess.AttendanceData.SeparateCollection();

        public BaseAttResultSheet()
        { }
        /// <summary>
        /// Answers true for every result sheet; the base class decides what that switches on.
        /// </summary>
        protected override bool isShowActualWorkState()
        {
            return true;
        }
        /// <summary>
        /// Sets FirstDay to StartDate's place in a Saturday-first week (Saturday 1 through Friday
        /// 7) and Row to the inclusive number of days. For a Monday the 1st to the 31st this gives
        /// FirstDay 3 and Row 31. FirstDay later picks the template day for row 0 of weekly
        /// attendance systems, so this must run before LoadAttendanceSys.
        /// </summary>
        public bool LoadOptionsFromMonthCard(Guid EmployeeGUID)
        {
            switch (StartDate.DayOfWeek)
            {
                case DayOfWeek.Saturday:
                    FirstDay = 1;
                    break;
                case DayOfWeek.Sunday:
                    FirstDay = 2;
                    break;
                case DayOfWeek.Monday:
                    FirstDay = 3;
                    break;
                case DayOfWeek.Tuesday:
                    FirstDay = 4;
                    break;
                case DayOfWeek.Wednesday:
                    FirstDay = 5;
                    break;
                case DayOfWeek.Thursday:
                    FirstDay = 6;
                    break;
                case DayOfWeek.Friday:
                    FirstDay = 7;
                    break;
            }
            // Days truncates the span to whole days, and the + 1 counts both end days. An EndDate
            // one day before StartDate gives -1 + 1, a Row of 0.
            TimeSpan span = EndDate - StartDate;
            Row = span.Days + 1;
            return true;
        }
        /// <summary>
        /// ORs each schedule row's Flag into the cells its shift covers. The shift starts on the
        /// row's Date at StartTime and ends at EndTime on that date, or on the next date when the
        /// end is not after the start; both ends are clipped to the period. Example with PartCount
        /// 4 (15-minute cells) and StartDate 06:00: a shift from 08:00 to 16:00 that day covers
        /// cells 8 through 39.
        /// </summary>
        public bool LoadShiftSchedule(Guid employeeGUID, DataTable shiftSchedule, DateTime StartDate, DateTime EndDate)
        {
            DateTime fromTime = DateTime.Now;
            DateTime toTime = DateTime.Now;
            foreach (DataRow tmp in shiftSchedule.Rows)
            {
                DateTime sch_date = (DateTime)tmp["Date"];
                DateTime shiftStart = (DateTime)tmp["StartTime"];
                DateTime shiftEnd = (DateTime)tmp["EndTime"];
                DateTime endDay = (DateTime)tmp["Date"];
                // A start at or after the end means the shift crosses midnight, so 22:00 to 06:00
                // ends at 06:00 the next day, and equal times give a 24-hour shift.
                if (shiftStart >= shiftEnd)
                {
                    endDay = endDay.AddDays(1.0);
                }
                fromTime = new DateTime(sch_date.Year, sch_date.Month, sch_date.Day, shiftStart.Hour, shiftStart.Minute, 0);
                toTime = new DateTime(endDay.Year, endDay.Month, endDay.Day, shiftEnd.Hour, shiftEnd.Minute, 0);
                // Clipping keeps the indexes inside the grid. A shift wholly outside the period
                // ends with its from index at or after its to index, which leaves the cell loop
                // empty.
                if (fromTime < StartDate)
                {
                    fromTime = StartDate;
                }
                if (toTime > EndDate)
                {
                    toTime = EndDate;
                }
                // Minutes per cell, by integer division: PartCount 4 gives 15 and PartCount 12
                // gives 5. A PartCount that does not divide 60 truncates, so 7 gives 8.
                int MinPerPart = 60 / PartCount;
                TimeSpan span = fromTime - StartDate;
                int InInt = (int)(span.TotalMinutes / MinPerPart);
                span = toTime - StartDate;
                int OutInt = (int)(span.TotalMinutes / MinPerPart);
                int startCell = InInt;
                int endCell = OutInt;
                // The end cell is exclusive, so a shift ending exactly on a cell boundary does not
                // mark the cell that starts there. OR keeps flags already set by templates or
                // other schedule rows.
                for (int icell = startCell; icell < endCell; icell++)
                {
                    data.cells[icell].Flage = (data.cells[icell].Flage | (long)tmp["Flag"]);
                }
            }
            return true;
        }
        /// <summary>
        /// Copies one attendance system row onto the grid. It builds a template grid of the
        /// system's cycle at 12 parts per hour and fills it from the system's data set. It then
        /// writes the per-day options and in/out ranges into every row from FromDate to ToDate and
        /// copies template flags and separate marks cell by cell. Returns false without touching
        /// the grid when the data set has fewer than two tables or no rows in the first; otherwise
        /// true.
        /// </summary>
        public bool LoadAttendanceSys(DataRow r)
        {
            int _HourOfDays = 24;
            int _ColOfPart = 12;
            int dayCount = 7;
            // A null Weekly counts as 0, a cycle whose length comes from DayCount. Weekly 1 keeps
            // a 7-day cycle aligned to FirstDay.
            int weekly = r["Weekly"] != DBNull.Value ? (int)r["Weekly"] : 0;
            BaseAttCalendarData temp_data = new BaseAttCalendarData();
            if (weekly != 1)
            {
                dayCount = (int)r["DayCount"];
            }
            // The template grid holds dayCount days of 24 hours split into 12 parts each, so a
            // 7-day weekly system gets 7 * 24 * 12 = 2016 cells. Cells are copied out of it later
            // with this grid's positions scaled from PartCount to 12 parts an hour.
            temp_data.InitCells(dayCount * _HourOfDays * _ColOfPart, _ColOfPart);
            Guid AttSysGUID = (Guid)r["AttendanceSysGUID"];
            int continueToOut = (int)r["ContinueToOut"];
            int processDeviceState = (int)r["ProcessDeviceState"];
            int ProcessFirstInLastOut = (int)r["processFirstInLastOut"];
            int processInOutRanges = (int)r["processInOutRanges"];
            AttendanceBusiness.AttendanceData attendanceData = new AttendanceBusiness.AttendanceData();
            AttendanceBusiness attendance = new AttendanceBusiness();
            DataSet attData = attendance.GetAttendance(AttSysGUID);
            if (attData.Tables.Count < 2)
            {
                return false;
            }
            if (attData.Tables[0].Rows.Count < 1)
            {
                return false;
            }
            // Tables 0 to 2 fill the template grid through FillData. Table 3 is read later, one
            // row per cycle day, for the in/out ranges.
            attendanceData.ReadFromDataSet(attData.Tables[0], attData.Tables[1], attData.Tables[2]);
            temp_data.FillData(attendanceData);
            DateTime fromDate, ToDate;
            fromDate = (DateTime)r["FromDate"];
            ToDate = (DateTime)r["ToDate"];
            DateTime ToDateOfHours = (DateTime)r["DayStart"];
            // StartHour is shared state: LoadActualAttendanceFromMonthCardOfEmployee shifts the
            // period by it, and the manual-state loaders start whole days at it. With several
            // systems, the last one that passes the checks sets it.
            StartHour = ToDateOfHours.Hour;

            // StartDate's date at the system's DayStart time, used only to measure how far into
            // the day the grid's cell 0 is shifted.
            DateTime startDateWithHour = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, ToDateOfHours.Hour, ToDateOfHours.Minute, ToDateOfHours.Second);

            // The results are divided by cells per row below, so they serve as cell counts from
            // StartDate to the system's FromDate, its ToDate and its day start.
            int StartDateOfAttSys = GetRangeBetweenTwoDates(StartDate, fromDate, PartCount);
            int endDateOfAttSys = GetRangeBetweenTwoDates(StartDate, ToDate, PartCount);
            int diffInHours = GetRangeBetweenTwoDates(StartDate, startDateWithHour, PartCount);
            // Cells per grid row; with Col 24 and PartCount 4 it is 96.
            int totalByMin = Col * PartCount;
            int startRow = StartDateOfAttSys / totalByMin;
            int endRow = endDateOfAttSys / totalByMin;
            // endRow is exclusive after the increment, so ToDate's own row is included.
            endRow++;
            int eleOfdayCount = 1;
            if (weekly != 1)
            {
                DateTime actualFromDate = (DateTime)r["ActualFromDate"];
                // The 1-based position of StartDate in the cycle, counted from ActualFromDate.
                // Example: dayCount 3 and an ActualFromDate ten days before StartDate give 10 % 3
                // + 1 = 2, so row 0 uses the second cycle day.
                eleOfdayCount = (StartDate - actualFromDate).Days % dayCount + 1;
            }
            int _index = 0;
            for (int index = startRow; index < endRow; index++)
            {
                // Each covered row gets its date and this system's options. Rows outside
                // FromDate..ToDate keep what another system gave them. ContinueToOut,
                // MinBetweenInOut and the ranges later steer the punch pairing.
                data.m_Row[index].m_Date = GetDateOfRow(index, StartDate);
                data.m_Row[index].ContinueToOut = (continueToOut == 1);
                data.m_Row[index].ProcessActualDirection = (processDeviceState == 1);
                data.m_Row[index].ProcessFirstInLastOut = (ProcessFirstInLastOut == 1);
                data.m_Row[index].processInOutRanges = (processInOutRanges == 1);
                data.m_Row[index].MinBetweenInOut = (int)r["MinBetweenInOut"];
                data.m_Row[index].DayStart = (DateTime)r["DayStart"];
                data.m_Row[index].m_AttSysGUID = (Guid)r["AttendanceSysGUID"];
                data.m_Row[index].m_AttSysName = (string)r["AttSysName"];
                if (weekly == 1)
                {
                    // The 0-based template day for this row. Weekly example with FirstDay 3
                    // (StartDate a Monday): row 0 gives (0 + 2) % 7 = 2, and row 5 gives 0, the
                    // Saturday entry, so the template runs Saturday first.
                    _index = (index + (FirstDay - 1)) % dayCount;
                }
                else
                {
                    _index = (index + (eleOfdayCount - 1)) % dayCount;
                }
                // Null range columns stay null rather than getting a default time, and
                // LoadInOutOfEmployee_ByRangas reads null as an open bound. Table 3 needs at least
                // dayCount rows in cycle order.
                DataRow atttemp = attData.Tables[3].Rows[_index];
                if (atttemp.IsNull("RangeIn1From")) { data.m_Row[index].m_RangeIn1From = null; }
                else { data.m_Row[index].m_RangeIn1From = (DateTime)atttemp["RangeIn1From"]; }
                if (atttemp.IsNull("RangeIn1To")) { data.m_Row[index].m_RangeIn1To = null; }
                else { data.m_Row[index].m_RangeIn1To = (DateTime)atttemp["RangeIn1To"]; }
                if (atttemp.IsNull("RangeOut1From")) { data.m_Row[index].m_RangeOut1From = null; }
                else { data.m_Row[index].m_RangeOut1From = (DateTime)atttemp["RangeOut1From"]; }
                if (atttemp.IsNull("RangeOut1To")) { data.m_Row[index].m_RangeOut1To = null; }
                else { data.m_Row[index].m_RangeOut1To = (DateTime)atttemp["RangeOut1To"]; }
                if (atttemp.IsNull("RangeIn2From")) { data.m_Row[index].m_RangeIn2From = null; }
                else { data.m_Row[index].m_RangeIn2From = (DateTime)atttemp["RangeIn2From"]; }
                if (atttemp.IsNull("RangeIn2To")) { data.m_Row[index].m_RangeIn2To = null; }
                else { data.m_Row[index].m_RangeIn2To = (DateTime)atttemp["RangeIn2To"]; }
                if (atttemp.IsNull("RangeOut2From")) { data.m_Row[index].m_RangeOut2From = null; }
                else { data.m_Row[index].m_RangeOut2From = (DateTime)atttemp["RangeOut2From"]; }
                if (atttemp.IsNull("RangeOut2To")) { data.m_Row[index].m_RangeOut2To = null; }
                else { data.m_Row[index].m_RangeOut2To = (DateTime)atttemp["RangeOut2To"]; }
            }
            // Walks every grid cell from FromDate to ToDate inclusive, shifted by the day-start
            // offset. The punch and state loaders count cells from StartDate shifted by StartHour,
            // while the template counts from midnight, so grid cell k reads the template at k +
            // diffInHours. Example: DayStart 06:00 and PartCount 4 give an offset of 24 cells, so
            // grid cell 0 reads template column 24, the 06:00 cell.
            for (int index = (StartDateOfAttSys + diffInHours); index <= (endDateOfAttSys + diffInHours); index++)
            {
                int row = index / totalByMin;
                int col = index % totalByMin;
                int cellIndex = 0;
                if (weekly == 1)
                {
                    cellIndex = (row + (FirstDay - 1)) % dayCount + 1;
                }
                else
                {
                    cellIndex = ((row + (eleOfdayCount - 1)) % dayCount + 1);
                }
                // Converts the position to the template's 12-parts-per-hour layout: the cycle
                // day's block of 24 * 12 = 288 cells plus the column scaled by 12 / PartCount.
                // Example with PartCount 4: cycle day 2 and column 26 (06:30) give 288 + 26 * 12 /
                // 4 = 366. Multiplying before dividing keeps the integer result exact.
                int newCellIndex = ((cellIndex - 1) * _HourOfDays * _ColOfPart) + col * _ColOfPart / PartCount;
                int indexForFirstData = index - diffInHours;
                // Positions before StartDate shift to negative indexes and are skipped.
                if (indexForFirstData >= 0)
                {
                    data.cells[indexForFirstData].Flage = temp_data.cells[newCellIndex].Flage;
                    data.cells[indexForFirstData].Separate = temp_data.cells[newCellIndex].Separate;
                    // Each copied separate cell is also recorded by grid position in m_Separates
                    // for the pairing code.
                    if (data.cells[indexForFirstData].Separate)
                    {
                        DataAccess.AttendanceData.Separate tempSeparate = new DataAccess.AttendanceData.Separate();
                        tempSeparate.position = indexForFirstData;
                        m_Separates.Add(tempSeparate);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Same as LoadAttendanceSys, returning its result.
        /// </summary>
        public bool LoadAttendanceSystem(DataRow r)
        {
            return this.LoadAttendanceSys(r);
        }
        /// <summary>
        /// Loads the day states, then every attendance system row of eat in table order. Later rows
        /// overwrite the earlier ones' row options and cell flags where their dates overlap, and
        /// the last one replaces StartHour. A system that fails its checks is passed over, and the
        /// method still returns true.
        /// </summary>
        public bool LoadAttendanceSystems(DataTable eat)
        {
            this.LoadDaysStateOn_OFF(EmpGUID, MonthGUID, StartDate, EndDate);
            // Separates from a previous load are dropped, so GetSeperateIndex sees only the
            // positions from this load.
            m_Separates.Clear();
            m_Separates.Clear();
            foreach (DataRow r in eat.Rows)
            {
                this.LoadAttendanceSys(r);
            }
            return true;
        }
        /// <summary>
        /// Copies each day's on/off state and DayState from the stored procedure's result, matching
        /// grid row j to result row j by position. The result therefore needs at least as many rows
        /// as data.m_Row.
        /// </summary>
        public bool LoadDaysStateOn_OFF(System.Guid EmpGUID, System.Guid MonthGUID, System.DateTime startDate, System.DateTime endDate)
        {
            DataTable dayStates = AttendanceParamData.prcEmpMonthDays_ON_OFF(EmpGUID, Guid.Empty, startDate, endDate);
            for (int j = 0; j < data.m_Row.Length; j++)
            {
                // DayState 0 marks an off day and any other value an on day. State2 is cast
                // straight to BaseAttCalendar.DayState, which parameter types 21 and 22 test.
                if ((int)dayStates.Rows[j]["DayState"] == 0) { data.m_Row[j].m_OnDay = false; }
                else { data.m_Row[j].m_OnDay = true; }
                data.m_Row[j].m_DayState = (BaseAttCalendar.DayState)((int)dayStates.Rows[j]["State2"]);
            }
            return true;
        }
        /// <summary>
        /// Loads punches for the employee's card. Type 0 loads this employee with flag 1. Type 1
        /// loads each listed member in turn into the same grid and stops at the first member that
        /// fails. Other types load nothing and return true, and a card with no row returns false.
        /// </summary>
        public bool LoadActualAttendanceFromMonthCard(Guid employeeGUID)
        {
            EmployeeBusiness employee = new EmployeeBusiness();
            DataSet card = employee.GetEmployeeCard(employeeGUID);
            if (card.Tables[0].Rows.Count < 1)
            {
                return false;
            }
            int type = (int)card.Tables[0].Rows[0]["Type"];
            if (type == 0)
            {
                return this.LoadActualAttendanceFromMonthCardOfEmployee(employeeGUID, 1L);
            }
            if (type == 1)
            {
                System.Data.DataTable employees = employee.GetListOfEmployee(employeeGUID);
                int index = 0;
                foreach (object item in employees.Rows)
                {
                    Guid memberGUID = (Guid)((System.Data.DataRow)item)["EmployeeGUID"];
                    // Each member's intervals carry the flag TimeState.GetFlag returns for the
                    // member's position in the list.
                    long actual_WorkState = TimeState.GetFlag(index);
                    if (index > 0)
                    {
                        // The per-employee loader shifts StartDate and EndDate, so each later
                        // member starts again from the bounds the first member saved.
                        StartDate = m_OrginalStartDate;
                        EndDate = m_OrginalEndDate;
                    }
                    bool loaded = this.LoadActualAttendanceFromMonthCardOfEmployee(memberGUID, actual_WorkState);
                    if (!loaded)
                    {
                        return loaded;
                    }
                    index++;
                }
            }
            return true;
        }
        /// <summary>
        /// Pairs punches in time order into in/out intervals and appends one row per pair to at. A
        /// punch closer than MinBetweenInOut minutes to the punch before it is skipped, both when
        /// seeking an in and when seeking its out. An unfound out, an out on a later day and an out
        /// in another separate segment shrink the pair to its in cell. With ProcessFirstInLastOut
        /// on row 0, pairs on the same day merge into the first. Pairs whose out lies past the last
        /// row are dropped.
        /// </summary>
        public bool LoadInOutOfEmployee(System.Guid employeeGUID, long actual_WorkState, System.Data.DataTable rt, ref System.Data.DataTable at, System.DateTime StartDate, System.DateTime EndDate)
        {
            System.DateTime inTime = System.DateTime.Now;
            System.DateTime outTime = System.DateTime.Now;
            int index = 0;
            Business.EmpWorkingHourBusiness.EmployeeMonth employeeMonth = new Business.EmpWorkingHourBusiness.EmployeeMonth();
            employeeMonth.GetLastReaderDirectionBeforDate(StartDate, employeeGUID);
            int row = 0;
            while (index < rt.Rows.Count)
            {
                // Skips punches too close to the one before. The limit comes from the row of the
                // previous in, which is row 0 at the start.
                while ((index > 0) && (index < rt.Rows.Count))
                {
                    System.TimeSpan gap = (((System.DateTime)(rt.Rows[index]["DateTime"])) - ((System.DateTime)(rt.Rows[(index - 1)]["DateTime"])));
                    if ((((int)(gap.TotalMinutes)) >= this.data.m_Row[row].MinBetweenInOut))
                    {
                        break;
                    }
                    index = (index + 1);
                }
                if (index >= rt.Rows.Count)
                {
                    break;
                }
                System.Data.DataRow inRecord = rt.Rows[index];
                index = (index + 1);
                inTime = ((System.DateTime)(inRecord["DateTime"]));
                int minPerPart = (60 / this.PartCount);
                System.TimeSpan span = (inTime - StartDate);
                int inCell = ((int)(span.TotalMinutes / minPerPart));
                // The cell index and the minutes past that cell's start. Example with PartCount 4
                // and StartDate 06:00: a punch at 08:05 is 125 minutes in, giving inCell 8 and
                // inExt 5. The extra minutes later sharpen parameter durations.
                int inExt = ((int)(span.TotalMinutes - (((double)(inCell)) * minPerPart)));
                int cellsPerRow = (this.Col * this.PartCount);
                int inRowIndex = (inCell / cellsPerRow);
                row = inRowIndex;
                System.Data.DataRow outRecord = null;
                bool lastRecord = false;
                // No punch is left for an out. lastRecord also keeps the steps below from moving
                // index back.
                if (index >= rt.Rows.Count)
                {
                    lastRecord = true;
                }
                else
                {
                    // Looks for the out: the first later punch at least MinBetweenInOut minutes
                    // after the punch before it. Example with a limit of 5: after an in at 08:05,
                    // 08:07 is 2 minutes on and skipped, and 16:10 becomes the out.
                    while ((index > 0) && (index < rt.Rows.Count))
                    {
                        if ((((int)(((System.DateTime)(rt.Rows[index]["DateTime"])) - ((System.DateTime)(rt.Rows[(index - 1)]["DateTime"]))).TotalMinutes) >= this.data.m_Row[inRowIndex].MinBetweenInOut))
                        {
                            break;
                        }
                        index = (index + 1);
                    }
                    if (index < rt.Rows.Count)
                    {
                        outRecord = rt.Rows[index];
                        index = (index + 1);
                    }
                }
                bool outFound = false;
                if (outRecord != null)
                {
                    outTime = ((System.DateTime)(outRecord["DateTime"]));
                    outFound = true;
                }
                else
                {
                    // No out punch on a ContinueToOut day: the pair runs to EndDate when the
                    // period is over, and otherwise to now, which counts as found. The two guards
                    // below fall back to EndDate when the result lies before the period, and to
                    // the in time, unfound, when it lies before the in.
                    if (this.data.m_Row[inRowIndex].ContinueToOut)
                    {
                        if (EndDate <= System.DateTime.Now)
                        {
                            outTime = EndDate;
                            outFound = false;
                        }
                        else
                        {
                            outTime = System.DateTime.Now;
                            outFound = true;
                        }
                        if (outTime < StartDate)
                        {
                            outTime = EndDate;
                            outFound = false;
                        }
                        if (outTime < inTime)
                        {
                            outTime = inTime;
                            outFound = false;
                        }
                    }
                    else
                    {
                        // No out and no ContinueToOut: the pair runs to now, found, only when now
                        // falls in the in punch's row. Otherwise it collapses to the in time and
                        // is shrunk to one cell below.
                        span = (System.DateTime.Now - StartDate);
                        if (((int)(span.TotalMinutes / minPerPart)) / cellsPerRow == inRowIndex)
                        {
                            outTime = System.DateTime.Now;
                            outFound = true;
                        }
                        else
                        {
                            outTime = inTime;
                        }
                    }
                }
                span = (outTime - StartDate);
                int outCell = ((int)(span.TotalMinutes / minPerPart));
                int outExt = ((int)(span.TotalMinutes - (((double)(outCell)) * minPerPart)));
                int outRowIndex = (outCell / cellsPerRow);
                // An out row past the grid drops the pair. index has already moved on, so its
                // punches are not reused.
                if (outRowIndex < this.data.m_Row.Length)
                {
                    bool movedToNextDay = false;
                    if (!this.data.m_Row[outRowIndex].ContinueToOut)
                    {
                        // The out lies on a later day. The out punch is handed back (index - 1) to
                        // start the next day's pair, and this pair keeps only its in cell, or ends
                        // on it at the grid's last cell.
                        if (outRowIndex > inRowIndex)
                        {
                            if (lastRecord == false)
                            {
                                index = (index - 1);
                            }
                            movedToNextDay = true;
                            if (((inCell + 1) < this.data.cells.Length))
                            {
                                outCell = (inCell + 1);
                            }
                            else
                            {
                                outCell = inCell;
                            }
                        }
                        else
                        {
                            // An out that was not found leaves just the in cell marked.
                            if (((outFound == false) && ((inCell + 1) < this.data.cells.Length)))
                            {
                                outCell = (inCell + 1);
                            }
                        }
                    }
                    else
                    {
                        if (((outFound == false) && ((inCell + 1) < this.data.cells.Length)))
                        {
                            outCell = (inCell + 1);
                        }
                    }
                    // When separates exist and the pair was not already cut at the day, an in and
                    // out in different segments shrink the pair to its in cell. The out punch is
                    // then handed back as the next in, except for the last punch or near the
                    // start.
                    if (((this.m_Separates.Count > 0)
                                && (movedToNextDay == false)))
                    {
                        int inSeparate = this.GetSeperateIndex(inCell);
                        if ((this.GetSeperateIndex(outCell) != inSeparate))
                        {
                            if (((inRowIndex + 1) < this.data.cells.Length))
                            {
                                outCell = (inCell + 1);
                            }
                            if (((index <= rt.Rows.Count)
                                        && ((lastRecord == false)
                                        && (index > 1))))
                            {
                                index = (index - 1);
                            }
                        }
                    }
                    bool merged = false;
                    // First-in-last-out, read from row 0 only: a pair whose in lies in the same
                    // row as the last added pair extends that pair's out instead of adding a row,
                    // so each day keeps its first in and its latest out.
                    if (((this.data.m_Row[0].ProcessFirstInLastOut) && (at.Rows.Count > 0)))
                    {
                        System.Data.DataRow lastRow = at.Rows[(at.Rows.Count - 1)];
                        if ((((int)(lastRow["InInt"])) / cellsPerRow) == inRowIndex)
                        {
                            lastRow["OutDateTime"] = outTime;
                            lastRow["OutInt"] = outCell;
                            merged = true;
                        }
                    }
                    // A new interval. FindIn and FindOut are true even for one-cell pairs, so
                    // LoadActualAttendanceFromMonthCardOfEmployee flags their cells like any full
                    // pair.
                    if (merged == false)
                    {
                        System.Data.DataRow newRow = at.NewRow();
                        newRow["InDateTime"] = inTime;
                        newRow["OutDateTime"] = outTime;
                        newRow["InInt"] = inCell;
                        newRow["OutInt"] = outCell;
                        newRow["InIntExt"] = inExt;
                        newRow["OutIntExt"] = outExt;
                        newRow["Flag"] = actual_WorkState;
                        newRow["FindIn"] = true;
                        newRow["FindOut"] = true;
                        at.Rows.Add(newRow);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Pairs punches like LoadInOutOfEmployee, with these differences. With one punch or none
        /// left after the in, no out is searched. On a day without ContinueToOut, a missing out for
        /// an in dated today or earlier runs to now. An out on a later day always hands its punch
        /// back, an out before the in is not clamped, and an unfound out on a ContinueToOut day is
        /// not shrunk.
        /// </summary>
        public bool LoadInOutOfEmployee_Old(System.Guid employeeGUID, long actual_WorkState, System.Data.DataTable rt, ref System.Data.DataTable at, System.DateTime StartDate, System.DateTime EndDate)
        {
            System.DateTime inTime = System.DateTime.Now;
            System.DateTime outTime = System.DateTime.Now;
            int index = 0;
            Business.EmpWorkingHourBusiness.EmployeeMonth employeeMonth = new Business.EmpWorkingHourBusiness.EmployeeMonth();
            employeeMonth.GetLastReaderDirectionBeforDate(StartDate, employeeGUID);
            int row = 0;
            while (index < rt.Rows.Count)
            {
                while ((index > 0) && (index < rt.Rows.Count))
                {
                    System.TimeSpan gap = (((System.DateTime)(rt.Rows[index]["DateTime"])) - ((System.DateTime)(rt.Rows[(index - 1)]["DateTime"])));
                    if ((((int)(gap.TotalMinutes)) >= this.data.m_Row[row].MinBetweenInOut))
                    {
                        break;
                    }
                    index = (index + 1);
                }
                if (index >= rt.Rows.Count)
                {
                    break;
                }
                System.Data.DataRow inRecord = rt.Rows[index];
                index = (index + 1);
                inTime = ((System.DateTime)(inRecord["DateTime"]));
                int minPerPart = (60 / this.PartCount);
                System.TimeSpan span = (inTime - StartDate);
                int inCell = ((int)(span.TotalMinutes / minPerPart));
                int inExt = ((int)(span.TotalMinutes - (((double)(inCell)) * minPerPart)));
                int cellsPerRow = (this.Col * this.PartCount);
                int inRowIndex = (inCell / cellsPerRow);
                row = inRowIndex;
                System.Data.DataRow outRecord = null;
                bool lastRecord = false;
                // Stops searching when at most one punch remains; that punch is read as the next
                // pair's in on the following pass.
                if (index >= (rt.Rows.Count - 1))
                {
                    lastRecord = true;
                }
                else
                {
                    while ((index > 0) && (index < rt.Rows.Count))
                    {
                        if ((((int)(((System.DateTime)(rt.Rows[index]["DateTime"])) - ((System.DateTime)(rt.Rows[(index - 1)]["DateTime"]))).TotalMinutes) >= this.data.m_Row[inRowIndex].MinBetweenInOut))
                        {
                            break;
                        }
                        index = (index + 1);
                    }
                    if (index < rt.Rows.Count)
                    {
                        outRecord = rt.Rows[index];
                        index = (index + 1);
                    }
                }
                bool outFound = false;
                if (outRecord != null)
                {
                    outTime = ((System.DateTime)(outRecord["DateTime"]));
                    outFound = true;
                }
                else
                {
                    if (this.data.m_Row[inRowIndex].ContinueToOut)
                    {
                        if (EndDate <= System.DateTime.Now)
                        {
                            outTime = EndDate;
                            outFound = false;
                        }
                        else
                        {
                            outTime = System.DateTime.Now;
                            outFound = true;
                        }
                        if (outTime < StartDate)
                        {
                            outTime = EndDate;
                            outFound = false;
                        }
                    }
                    else
                    {
                        // Without ContinueToOut, a missing out for an in dated today or earlier
                        // runs to now, which for a past day lands in a later row and is cut back
                        // below.
                        if (inTime.Date <= System.DateTime.Now.Date)
                        {
                            outTime = System.DateTime.Now;
                            outFound = true;
                        }
                        else
                        {
                            outTime = inTime;
                        }
                    }
                }
                span = (outTime - StartDate);
                int outCell = ((int)(span.TotalMinutes / minPerPart));
                int outExt = ((int)(span.TotalMinutes - (((double)(outCell)) * minPerPart)));
                int outRowIndex = (outCell / cellsPerRow);
                if (outRowIndex < this.data.m_Row.Length)
                {
                    bool movedToNextDay = false;
                    if (!this.data.m_Row[outRowIndex].ContinueToOut)
                    {
                        if (outRowIndex > inRowIndex)
                        {
                            // Hands the out punch back even when it was the last one.
                            index = (index - 1);
                            movedToNextDay = true;
                            if (((inCell + 1) < this.data.cells.Length))
                            {
                                outCell = (inCell + 1);
                            }
                            else
                            {
                                outCell = inCell;
                            }
                        }
                        else
                        {
                            if (((outFound == false) && ((inCell + 1) < this.data.cells.Length)))
                            {
                                outCell = (inCell + 1);
                            }
                        }
                    }
                    if (((this.m_Separates.Count > 0)
                                && (movedToNextDay == false)))
                    {
                        int inSeparate = this.GetSeperateIndex(inCell);
                        if ((this.GetSeperateIndex(outCell) != inSeparate))
                        {
                            if (((inRowIndex + 1) < this.data.cells.Length))
                            {
                                outCell = (inCell + 1);
                            }
                            if (((index <= rt.Rows.Count)
                                        && ((lastRecord == false)
                                        && (index > 1))))
                            {
                                index = (index - 1);
                            }
                        }
                    }
                    bool merged = false;
                    if (((this.data.m_Row[0].ProcessFirstInLastOut) && (at.Rows.Count > 0)))
                    {
                        System.Data.DataRow lastRow = at.Rows[(at.Rows.Count - 1)];
                        if ((((int)(lastRow["InInt"])) / cellsPerRow) == inRowIndex)
                        {
                            lastRow["OutDateTime"] = outTime;
                            lastRow["OutInt"] = outCell;
                            merged = true;
                        }
                    }
                    if (merged == false)
                    {
                        System.Data.DataRow newRow = at.NewRow();
                        newRow["InDateTime"] = inTime;
                        newRow["OutDateTime"] = outTime;
                        newRow["InInt"] = inCell;
                        newRow["OutInt"] = outCell;
                        newRow["InIntExt"] = inExt;
                        newRow["OutIntExt"] = outExt;
                        newRow["Flag"] = actual_WorkState;
                        newRow["FindIn"] = true;
                        newRow["FindOut"] = true;
                        at.Rows.Add(newRow);
                    }
                }
            }
            return true;
        }
		/// <summary>
		/// Pairs punches by each punch's Direction: 0, 3 and 4 are ins and any other value an out.
		/// Each pass builds an in, an out or both and records them in the day's In1/Out1, then
		/// In2/Out2, then the day's notes. It appends one flagged row to at for a pair of up to
		/// 71.99 hours, two unflagged half rows for a longer pair, and one unflagged row for a lone
		/// in or out. Across the period's edges, pairing uses the employee's last reader action
		/// before StartDate and first one after EndDate.
		/// </summary>
		public bool LoadInOutOfEmployee_ByDeviceState(System.Guid employeeGUID, long actual_WorkState, System.Data.DataTable rt, ref System.Data.DataTable at, ref System.Data.DataTable atExceptions, System.DateTime StartDate, System.DateTime EndDate)
		{
			DateTime inTime = DateTime.Now;
			DateTime outTime = DateTime.Now;
			int index = 0;
			EmpWorkingHourBusiness.EmployeeMonth employeeMonth = new EmpWorkingHourBusiness.EmployeeMonth();
			EmpWorkingHourData.LastAction lastAction = employeeMonth.GetLastReaderDirectionBeforDate(StartDate, employeeGUID);
			int row = 0;
			bool finished = false;
			while (index < rt.Rows.Count)
			{
				bool hasIn = false;
				bool hasOut = false;
				int direction = (int)rt.Rows[index]["Direction"];
				// An out (1, 2 or 5) as the very first punch may close an in from before the
				// period.
				if (index == 0 && (direction == 1 || direction == 2 || direction == 5))
				{
					DateTime firstTime = (DateTime)rt.Rows[index]["DateTime"];
					if (lastAction.Direction == 0 || lastAction.Direction == 3 || lastAction.Direction == 4)
					{
						TimeSpan span = firstTime - lastAction.Date;
						// The last action before the period was an in no more than 72.99 hours
						// before this out, so the pair is taken to run from StartDate. Example: an
						// in on Friday at 22:00, and a period starting Saturday at 06:00 whose
						// first punch is an out at 07:00, give a pair from 06:00 to 07:00. Further
						// back, the out stands alone with no in.
						if (span.TotalHours <= 72.99)
						{
							inTime = StartDate;
							outTime = (DateTime)rt.Rows[index]["DateTime"];
							hasIn = true;
							hasOut = true;
						}
						else
						{
							inTime = DateTime.MinValue;
							outTime = (DateTime)rt.Rows[index]["DateTime"];
							hasOut = true;
						}
					}
					else
					{
						inTime = DateTime.MinValue;
						outTime = (DateTime)rt.Rows[index]["DateTime"];
						hasOut = true;
					}
					index++;
				}
				else
				{
					// Scans forward, skipping too-close punches, taking an in and ending the pass
					// at the first out.
					while (index < rt.Rows.Count)
					{
						direction = (int)rt.Rows[index]["Direction"];
						bool tooClose = false;
						if (index > 0)
						{
							TimeSpan gap = (DateTime)rt.Rows[index]["DateTime"] - (DateTime)rt.Rows[index - 1]["DateTime"];
							if ((int)gap.TotalMinutes < data.m_Row[row].MinBetweenInOut)
							{
								tooClose = true;
							}
						}
						if (!tooClose)
						{
							DataRow record = rt.Rows[index];
							index++;
							if (direction == 0 || direction == 3 || direction == 4)
							{
								if (hasIn)
								{
									// A second in before any out ends this pass as an in without
									// an out; that punch is left for the next pass.
									index--;
									break;
								}
								inTime = (DateTime)record["DateTime"];
								hasIn = true;
							}
							else
							{
								outTime = (DateTime)record["DateTime"];
								hasOut = true;
								break;
							}
						}
						else
						{
							// A skipped punch that was the last one, with no in pending, ends the
							// whole loop.
							index++;
							if (index >= rt.Rows.Count && !hasIn)
							{
								finished = true;
							}
						}
					}
				}
				// The punches ran out with an in still open. If the employee's first reader action
				// after EndDate is an out within 23 hours of the in, the pair is closed at
				// EndDate.
				if (index == rt.Rows.Count && hasIn && !hasOut)
				{
					EmpWorkingHourData.LastAction nextAction = EmpWorkingHourData.EmployeeMonth_GetFirstReaderDirectionAfterDate(EndDate, employeeGUID);
					TimeSpan afterSpan = nextAction.Date - inTime;
					if (afterSpan.TotalHours <= 23.0 && (nextAction.Direction == 1 || nextAction.Direction == 2 || nextAction.Direction == 5))
					{
						outTime = EndDate;
						hasOut = true;
					}
				}
				if (finished)
				{
					break;
				}
				int minPerPart = 60 / PartCount;
				TimeSpan cellSpan = inTime - StartDate;
				int inCell = (int)(cellSpan.TotalMinutes / minPerPart);
				int inExt = (int)(cellSpan.TotalMinutes - (double)inCell * minPerPart);
				int cellsPerRow = Col * PartCount;
				int inRowIndex = inCell / cellsPerRow;
				cellSpan = outTime - StartDate;
				int outCell = (int)(cellSpan.TotalMinutes / minPerPart);
				int outExt = (int)(cellSpan.TotalMinutes - (double)outCell * minPerPart);
				int outRowIndex = outCell / cellsPerRow;
				if (hasIn | hasOut)
				{
					// The day is the in's row, or the out's when there is no in. The first pass on
					// a day fills In1/Out1 and the second In2/Out2; later passes only add both
					// times to m_Notes, each after a '#'.
					RowDay rowDay = ((!hasIn) ? data.m_Row[outRowIndex] : data.m_Row[inRowIndex]);
					if (!rowDay.m_In1.HasValue)
					{
						if (hasIn)
						{
							rowDay.m_In1 = inTime;
						}
						if (hasOut)
						{
							rowDay.m_Out1 = outTime;
						}
					}
					else if (!rowDay.m_In2.HasValue)
					{
						if (hasIn)
						{
							rowDay.m_In2 = inTime;
						}
						if (hasOut)
						{
							rowDay.m_Out2 = outTime;
						}
					}
					else
					{
						rowDay.m_Notes = string.Concat(rowDay.m_Notes, "#", inTime.ToString());
						rowDay.m_Notes = string.Concat(rowDay.m_Notes, "#", outTime.ToString());
					}
				}
				// A pair longer than 71.99 hours is not flagged as one interval. It is split into
				// an in-only row and an out-only row, which
				// LoadActualAttendanceFromMonthCardOfEmployee marks as exceptions.
				if (hasIn && hasOut)
				{
					cellSpan = outTime - inTime;
					if (cellSpan.TotalHours <= 71.99)
					{
						DataRow newRow = at.NewRow();
						newRow["InDateTime"] = inTime;
						newRow["InInt"] = inCell;
						newRow["OutDateTime"] = outTime;
						newRow["OutInt"] = outCell;
						newRow["InIntExt"] = inExt;
						newRow["OutIntExt"] = outExt;
						newRow["Flag"] = actual_WorkState;
						newRow["FindIn"] = hasIn;
						newRow["FindOut"] = hasOut;
						at.Rows.Add(newRow);
						// row moves to the out's day so that the next MinBetweenInOut check uses
						// that day's limit.
						row = outCell / cellsPerRow;
					}
					else
					{
						DataRow inRow = at.NewRow();
						inRow["InDateTime"] = inTime;
						inRow["InInt"] = inCell;
						inRow["InIntExt"] = inExt;
						inRow["OutIntExt"] = outExt;
						inRow["FindIn"] = hasIn;
						inRow["FindOut"] = false;
						at.Rows.Add(inRow);
						DataRow outRow = at.NewRow();
						outRow["OutDateTime"] = outTime;
						outRow["OutInt"] = outCell;
						outRow["InIntExt"] = inExt;
						outRow["OutIntExt"] = outExt;
						outRow["FindIn"] = false;
						outRow["FindOut"] = hasOut;
						at.Rows.Add(outRow);
						row = outCell / cellsPerRow;
					}
				}
				else
				{
					// A lone in or out gets one row with no Flag; its false FindIn or FindOut
					// tells LoadActualAttendanceFromMonthCardOfEmployee to mark only an exception
					// cell.
					DataRow partialRow = at.NewRow();
					if (hasIn)
					{
						partialRow["InDateTime"] = inTime;
						partialRow["InInt"] = inCell;
						row = inCell / cellsPerRow;
					}
					if (hasOut)
					{
						partialRow["OutDateTime"] = outTime;
						partialRow["OutInt"] = outCell;
						row = outCell / cellsPerRow;
					}
					partialRow["InIntExt"] = inExt;
					partialRow["OutIntExt"] = outExt;
					partialRow["FindIn"] = hasIn;
					partialRow["FindOut"] = hasOut;
					at.Rows.Add(partialRow);
				}
			}
			return true;
		}
		/// <summary>
		/// Assigns each day's punches to In1, Out1, In2 and Out2 by the day's time ranges, sending
		/// any punch after Out2 to m_Exeptions. It then turns those four times into up to two rows
		/// of at per day. Times are compared as minutes after the day's midnight, plus 1440 for the
		/// next date, so ranges may cross midnight. An open in on the current day can be closed at
		/// now.
		/// </summary>
		public bool LoadInOutOfEmployee_ByRangas(System.Guid employeeGUID, long actual_WorkState, System.Data.DataTable rt, ref System.Data.DataTable at, ref System.Data.DataTable atExceptions, System.DateTime StartDate, System.DateTime EndDate)
		{
			for (int i = 0; i < data.m_Row.Length; i++)
			{
				DateTime srtdate = StartDate.AddDays(i);
				RowDay rowDay = data.m_Row[i];
				DateTime lmtdate = srtdate.AddDays(1.0);
				// The day's punches run from the row's start to the same time a day later, with
				// both ends inclusive and compared to the minute, in time order.
				string filter = "datetime >= #" + srtdate.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture) + "# AND datetime <= #" + lmtdate.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture) + "#";
				string sort = "datetime";
				int in1From = (rowDay.m_RangeIn1From.HasValue ? (rowDay.m_RangeIn1From.Value.Hour * 60 + rowDay.m_RangeIn1From.Value.Minute) : 0);
				int in1To = (rowDay.m_RangeIn1To.HasValue ? (rowDay.m_RangeIn1To.Value.Hour * 60 + rowDay.m_RangeIn1To.Value.Minute) : 0);
				int out1From = (rowDay.m_RangeOut1From.HasValue ? (rowDay.m_RangeOut1From.Value.Hour * 60 + rowDay.m_RangeOut1From.Value.Minute) : 0);
				int out1To = (rowDay.m_RangeOut1To.HasValue ? (rowDay.m_RangeOut1To.Value.Hour * 60 + rowDay.m_RangeOut1To.Value.Minute) : 0);
				// An out range that ends before it starts crosses midnight, so its end moves 1440
				// minutes on: 22:00 to 02:00 becomes 1320 to 1560. A missing end stays 0 and is
				// left alone.
				if (out1To != 0 && out1From > out1To)
				{
					out1To += 24 * 60;
				}
				int in2From = (rowDay.m_RangeIn2From.HasValue ? (rowDay.m_RangeIn2From.Value.Hour * 60 + rowDay.m_RangeIn2From.Value.Minute) : 0);
				int in2To = (rowDay.m_RangeIn2To.HasValue ? (rowDay.m_RangeIn2To.Value.Hour * 60 + rowDay.m_RangeIn2To.Value.Minute) : 0);
				int out2From = (rowDay.m_RangeOut2From.HasValue ? (rowDay.m_RangeOut2From.Value.Hour * 60 + rowDay.m_RangeOut2From.Value.Minute) : 0);
				int out2To = (rowDay.m_RangeOut2To.HasValue ? (rowDay.m_RangeOut2To.Value.Hour * 60 + rowDay.m_RangeOut2To.Value.Minute) : 0);
				if (out2To != 0 && out2From > out2To)
				{
					out2To += 24 * 60;
				}
				// Stage 1 seeks In1, 2 seeks Out1, 3 seeks In2, 4 seeks Out2, and 5 collects the
				// rest. A punch that fails a range test by lying past its end moves the stage on
				// without being consumed, so the same punch is tried at the next stage.
				DataRow[] records = rt.Select(filter, sort);
				int stage = 1;
				int j = 0;
				while (j < records.Length)
				{
					DateTime readTime = (DateTime)records[j]["datetime"];
					switch (stage)
					{
						// Punches too close to the one before are dropped only while seeking an in
						// or in stage 5. In the out stages every punch is looked at, so the last
						// of a burst can close the pair.
						case 2:
						case 4:
							break;
						default:
							if (j > 0)
							{
								DateTime prevTime = (DateTime)records[j - 1]["datetime"];
								TimeSpan gap = readTime - prevTime;
								if ((int)gap.TotalMinutes < rowDay.MinBetweenInOut)
								{
									j++;
									continue;
								}
							}
							break;
					}
					int readMinutes = readTime.Hour * 60 + readTime.Minute;
					// A punch on a later date than the day's start counts 1440 minutes more.
					// Example: for a day starting on the 3rd, a punch on the 4th at 01:30 gives 90
					// + 1440 = 1530, inside a 22:00 to 02:00 out range.
					if ((readTime - DateTime.MinValue).Days > (srtdate - DateTime.MinValue).Days)
					{
						readMinutes += 24 * 60;
					}
					switch (stage)
					{
						// In1: a punch before the range start is dropped, a punch inside the range
						// becomes In1, and a punch past the range end moves the stage on without
						// being consumed. With no range at all, the first punch is In1.
						case 1:
							if (rowDay.m_RangeIn1From.HasValue || rowDay.m_RangeIn1To.HasValue)
							{
								if (rowDay.m_RangeIn1From.HasValue)
								{
									if (readMinutes >= in1From)
									{
										if (rowDay.m_RangeIn1To.HasValue)
										{
											if (readMinutes <= in1To)
											{
												rowDay.m_In1 = readTime;
												j++;
												stage = 2;
											}
											else
											{
												stage = 2;
											}
										}
										else
										{
											rowDay.m_In1 = readTime;
											j++;
											stage = 2;
										}
									}
									else
									{
										j++;
									}
								}
								else if (readMinutes <= in1To)
								{
									rowDay.m_In1 = readTime;
									j++;
									stage = 2;
								}
								else
								{
									stage = 2;
								}
							}
							else
							{
								rowDay.m_In1 = readTime;
								j++;
								stage = 2;
							}
							break;
						// Out1 uses the same range test as In1, but when several punches fall
						// inside the range the last one is taken.
						case 2:
							if (rowDay.m_RangeOut1From.HasValue || rowDay.m_RangeOut1To.HasValue)
							{
								if (rowDay.m_RangeOut1From.HasValue)
								{
									if (readMinutes >= out1From)
									{
										if (rowDay.m_RangeOut1To.HasValue)
										{
											if (readMinutes <= out1To)
											{
												// Takes the last punch still inside the range.
												// Example: with a range of 16:00 to 18:00 and
												// punches at 16:05, 16:30 and 19:00, 16:05 is passed
												// over because 16:30 is still in range, and 16:30
												// becomes Out1 because 19:00 is not.
												if (j + 1 < records.Length)
												{
													DateTime nextTime = (DateTime)records[j + 1]["datetime"];
													int nextMinutes = nextTime.Hour * 60 + nextTime.Minute;
													if (nextMinutes <= out1To)
													{
														j++;
													}
													else
													{
														rowDay.m_Out1 = readTime;
														j++;
														stage = 3;
													}
												}
												else
												{
													rowDay.m_Out1 = readTime;
													j++;
													stage = 3;
												}
											}
											else
											{
												stage = 3;
											}
										}
										else
										{
											rowDay.m_Out1 = readTime;
											j++;
											stage = 3;
										}
									}
									else
									{
										j++;
									}
								}
								else if (readMinutes <= out1To)
								{
									if (j + 1 < records.Length)
									{
										DateTime nextTime = (DateTime)records[j + 1]["datetime"];
										int nextMinutes = nextTime.Hour * 60 + nextTime.Minute;
										if (nextMinutes <= out1To)
										{
											j++;
										}
										else
										{
											rowDay.m_Out1 = readTime;
											j++;
											stage = 3;
										}
									}
									else
									{
										rowDay.m_Out1 = readTime;
										j++;
										stage = 3;
									}
								}
								else
								{
									stage = 3;
								}
							}
							else
							{
								rowDay.m_Out1 = readTime;
								j++;
								stage = 3;
							}
							break;
						// In2 and Out2 repeat the In1 and Out1 rules with the second pair of
						// ranges.
						case 3:
							if (rowDay.m_RangeIn2From.HasValue || rowDay.m_RangeIn2To.HasValue)
							{
								if (rowDay.m_RangeIn2From.HasValue)
								{
									if (readMinutes >= in2From)
									{
										if (rowDay.m_RangeIn2To.HasValue)
										{
											if (readMinutes <= in2To)
											{
												rowDay.m_In2 = readTime;
												j++;
												stage = 4;
											}
											else
											{
												stage = 4;
											}
										}
										else
										{
											rowDay.m_In2 = readTime;
											j++;
											stage = 4;
										}
									}
									else
									{
										j++;
									}
								}
								else if (readMinutes <= in2To)
								{
									rowDay.m_In2 = readTime;
									j++;
									stage = 4;
								}
								else
								{
									stage = 4;
								}
							}
							else
							{
								rowDay.m_In2 = readTime;
								j++;
								stage = 4;
							}
							break;
						case 4:
							if (rowDay.m_RangeOut2From.HasValue || rowDay.m_RangeOut2To.HasValue)
							{
								if (rowDay.m_RangeOut2From.HasValue)
								{
									if (readMinutes >= out2From)
									{
										if (rowDay.m_RangeOut2To.HasValue)
										{
											if (readMinutes <= out2To)
											{
												if (j + 1 < records.Length)
												{
													DateTime nextTime = (DateTime)records[j + 1]["datetime"];
													int nextMinutes = nextTime.Hour * 60 + nextTime.Minute;
													if (nextMinutes <= out2To)
													{
														j++;
													}
													else
													{
														rowDay.m_Out2 = readTime;
														j++;
														stage = 5;
													}
												}
												else
												{
													rowDay.m_Out2 = readTime;
													j++;
													stage = 5;
												}
											}
											else
											{
												stage = 5;
											}
										}
										else
										{
											rowDay.m_Out2 = readTime;
											j++;
											stage = 5;
										}
									}
									else
									{
										j++;
									}
								}
								else if (readMinutes <= out2To)
								{
									if (j + 1 < records.Length)
									{
										DateTime nextTime = (DateTime)records[j + 1]["datetime"];
										int nextMinutes = nextTime.Hour * 60 + nextTime.Minute;
										if (nextMinutes <= out2To)
										{
											j++;
										}
										else
										{
											rowDay.m_Out2 = readTime;
											j++;
											stage = 5;
										}
									}
									else
									{
										rowDay.m_Out2 = readTime;
										j++;
										stage = 5;
									}
								}
								else
								{
									stage = 5;
								}
							}
							else
							{
								rowDay.m_Out2 = readTime;
								j++;
								stage = 5;
							}
							break;
						// Every punch left after Out2 goes to the day's exception list without
						// touching any cell.
						case 5:
							rowDay.m_Exeptions.Add(readTime);
							j++;
							break;
					}
				}
			}
			// Builds the rows. Each time becomes a cell index and the minutes past that cell, as
			// in the other pairing methods. Only a pair with both times gets a Flag; a half pair
			// keeps FindIn or FindOut false so that it is marked as an exception.
			for (int k = 0; k < data.m_Row.Length; k++)
			{
				RowDay day = data.m_Row[k];
				if (day.m_In1.HasValue || day.m_Out1.HasValue)
				{
					DataRow firstRow = at.NewRow();
					if (day.m_In1.HasValue)
					{
						int inCell = (int)((day.m_In1.Value - StartDate).TotalMinutes / (60 / PartCount));
						int inExt = (int)((day.m_In1.Value - StartDate).TotalMinutes - inCell * ((double)(60 / PartCount)));
						firstRow["InDateTime"] = day.m_In1.Value;
						firstRow["InInt"] = inCell;
						firstRow["InIntExt"] = inExt;
					}
					if (day.m_Out1.HasValue)
					{
						int outCell = (int)((day.m_Out1.Value - StartDate).TotalMinutes / (60 / PartCount));
						int outExt = (int)((day.m_Out1.Value - StartDate).TotalMinutes - outCell * ((double)(60 / PartCount)));
						firstRow["OutDateTime"] = day.m_Out1.Value;
						firstRow["OutInt"] = outCell;
						firstRow["OutIntExt"] = outExt;
					}
					firstRow["FindIn"] = day.m_In1.HasValue;
					firstRow["FindOut"] = day.m_Out1.HasValue;
					if (day.m_In1.HasValue && day.m_Out1.HasValue)
					{
						firstRow["Flag"] = actual_WorkState;
					}
					// The day is still running: its date has begun and now is before the next
					// day's DayStart hour. DayStart.Minute / 60 is integer division, so only the
					// whole hour counts, and 06:30 adds 6 hours.
					if (day.m_Date < DateTime.Now && day.m_Date.AddDays(1.0).AddHours((day.DayStart.Hour + day.DayStart.Minute / 60)) > DateTime.Now && day.m_In1.HasValue && !day.m_Out1.HasValue)
					{
						int rangeFrom = (day.m_RangeOut1From.HasValue ? (day.m_RangeOut1From.Value.Hour * 60 + day.m_RangeOut1From.Value.Minute) : 0);
						int rangeTo = (day.m_RangeOut1To.HasValue ? (day.m_RangeOut1To.Value.Hour * 60 + day.m_RangeOut1To.Value.Minute) : 0);
						if (rangeTo != 0 && rangeFrom > rangeTo)
						{
							rangeTo += 24 * 60;
						}
						int nowMinutes = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
						if ((DateTime.Now - DateTime.MinValue).Days > (day.m_Date - DateTime.MinValue).Days)
						{
							nowMinutes += 24 * 60;
						}
						// Closes the open In1 at now unless now has already passed the end of the
						// Out1 range. Example: with a range of 16:00 to 18:00 and now at 15:00,
						// 900 < 1080, so the pair runs to now and is flagged.
						if (!day.m_RangeOut1To.HasValue || rangeTo > nowMinutes)
						{
							int nowCell = (int)((DateTime.Now - StartDate).TotalMinutes / (60 / PartCount));
							int nowExt = (int)((DateTime.Now - StartDate).TotalMinutes - nowCell * ((double)(60 / PartCount)));
							firstRow["OutDateTime"] = DateTime.Now;
							firstRow["OutInt"] = nowCell;
							firstRow["OutIntExt"] = nowExt;
							firstRow["FindOut"] = true;
							firstRow["Flag"] = actual_WorkState;
						}
					}
					at.Rows.Add(firstRow);
				}
				// Days without a second in or out get no second row.
				if (!day.m_In2.HasValue && !day.m_Out2.HasValue)
				{
					continue;
				}
				DataRow secondRow = at.NewRow();
				if (day.m_In2.HasValue)
				{
					int inCell = (int)((day.m_In2.Value - StartDate).TotalMinutes / (60 / PartCount));
					int inExt = (int)((day.m_In2.Value - StartDate).TotalMinutes - inCell * ((double)(60 / PartCount)));
					secondRow["InDateTime"] = day.m_In2.Value;
					secondRow["InInt"] = inCell;
					secondRow["InIntExt"] = inExt;
				}
				if (day.m_Out2.HasValue)
				{
					int outCell = (int)((day.m_Out2.Value - StartDate).TotalMinutes / (60 / PartCount));
					int outExt = (int)((day.m_Out2.Value - StartDate).TotalMinutes - outCell * ((double)(60 / PartCount)));
					secondRow["OutDateTime"] = day.m_Out2.Value;
					secondRow["OutInt"] = outCell;
					secondRow["OutIntExt"] = outExt;
				}
				secondRow["FindIn"] = day.m_In2.HasValue;
				secondRow["FindOut"] = day.m_Out2.HasValue;
				if (day.m_In2.HasValue && day.m_Out2.HasValue)
				{
					secondRow["Flag"] = actual_WorkState;
				}
				if (day.m_Date < DateTime.Now && day.m_Date.AddDays(1.0).AddHours((day.DayStart.Hour + day.DayStart.Minute / 60)) > DateTime.Now && day.m_In2.HasValue && !day.m_Out2.HasValue)
				{
					int rangeFrom = (day.m_RangeOut2From.HasValue ? (day.m_RangeOut2From.Value.Hour * 60 + day.m_RangeOut2From.Value.Minute) : 0);
					int rangeTo = (day.m_RangeOut2To.HasValue ? (day.m_RangeOut2To.Value.Hour * 60 + day.m_RangeOut2To.Value.Minute) : 0);
					if (rangeTo != 0 && rangeFrom > rangeTo)
					{
						rangeTo += 24 * 60;
					}
					int nowMinutes = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
					if ((DateTime.Now - DateTime.MinValue).Days > (day.m_Date - DateTime.MinValue).Days)
					{
						nowMinutes += 24 * 60;
					}
					// When the Out2 range has an end, the second pair also needs now to be past
					// the range start.
					if ((!day.m_RangeOut2To.HasValue || rangeTo > nowMinutes) && (!day.m_RangeOut2To.HasValue || rangeFrom < nowMinutes))
					{
						int nowCell = (int)((DateTime.Now - StartDate).TotalMinutes / (60 / PartCount));
						int nowExt = (int)((DateTime.Now - StartDate).TotalMinutes - nowCell * ((double)(60 / PartCount)));
						secondRow["OutDateTime"] = DateTime.Now;
						secondRow["OutInt"] = nowCell;
						secondRow["OutIntExt"] = nowExt;
						secondRow["FindOut"] = true;
						secondRow["Flag"] = actual_WorkState;
					}
				}
				at.Rows.Add(secondRow);
			}
			return true;
		}
		/// <summary>
		/// Turns manual time states into rows of at, clipped to the period, and hands repeating
		/// ones to RepeatedManualState. Types 0 and 4 cover whole days from StartHour to StartHour,
		/// type 1 a time span on the start date, and type 3 one span from start date and time to
		/// end date and time. Type 2, and types 0 and 4 limited to specific weekdays, are copied
		/// for LoadRepeatedManualStateOfEmployee. RepeatedManualState must share manualState's
		/// columns, because rows are copied by ItemArray.
		/// </summary>
		public bool LoadManualStateOfEmployee(System.Guid employeeGUID, System.Data.DataTable manualState, ref System.Data.DataTable RepeatedManualState, ref System.Data.DataTable at, System.DateTime StartDate, System.DateTime EndDate)
		{
			System.DateTime fromTime = System.DateTime.Now;
			System.DateTime toTime = System.DateTime.Now;
			foreach (DataRow state in manualState.Rows)
			{
				DateTime stateStart = (DateTime)state["StartDate"];
				DateTime stateEnd = (DateTime)state["EndDate"];
				DateTime timeStart = (DateTime)state["StartTime"];
				DateTime timeEnd = (DateTime)state["EndTime"];
				if ((int)state["Type"] == 0 || (int)state["Type"] == 4)
				{
					if ((bool)state["InSpecificDays"])
					{
						object[] items = state.ItemArray;
						DataRow copy = RepeatedManualState.NewRow();
						copy.ItemArray = items;
						RepeatedManualState.Rows.Add(copy);
						continue;
					}
					fromTime = new System.DateTime(stateStart.Year, stateStart.Month, stateStart.Day, this.StartHour, 0, 0, 0);
					// Whole days end at the midnight after the end date, plus StartHour. Example
					// with StartHour 6: a state from the 3rd to the 4th runs from the 3rd at 06:00
					// to the 5th at 06:00.
					toTime = new System.DateTime(stateEnd.Year, stateEnd.Month, stateEnd.Day, 23, 59, 59, 0);
					toTime = toTime.AddSeconds(1.0);
					toTime = toTime.AddHours(this.StartHour);
				}
				// Type 1 uses only the start date, so StartTime and EndTime are both taken on that
				// one day.
				if ((int)state["Type"] == 1)
				{
					fromTime = new System.DateTime(stateStart.Year, stateStart.Month, stateStart.Day, timeStart.Hour, timeStart.Minute, 0);
					toTime = new System.DateTime(stateStart.Year, stateStart.Month, stateStart.Day, timeEnd.Hour, timeEnd.Minute, 0);
				}
				if ((int)state["Type"] == 2)
				{
					object[] items = state.ItemArray;
					DataRow copy = RepeatedManualState.NewRow();
					copy.ItemArray = items;
					RepeatedManualState.Rows.Add(copy);
					continue;
				}
				if ((int)state["Type"] == 3)
				{
					fromTime = new System.DateTime(stateStart.Year, stateStart.Month, stateStart.Day, timeStart.Hour, timeStart.Minute, 0);
					toTime = new System.DateTime(stateEnd.Year, stateEnd.Month, stateEnd.Day, timeEnd.Hour, timeEnd.Minute, 0);
				}
				// Clipping to the period keeps inCell at zero or more and outCell no later than
				// the cell of EndDate.
				if (fromTime < StartDate)
				{
					fromTime = StartDate;
				}
				if (toTime > EndDate)
				{
					toTime = EndDate;
				}
				int minPerPart = 60 / this.PartCount;
				TimeSpan span = fromTime - StartDate;
				int inCell = (int)(span.TotalMinutes / minPerPart);
				span = toTime - StartDate;
				int outCell = (int)(span.TotalMinutes / minPerPart);
				DataRow newRow = at.NewRow();
				newRow["InDateTime"] = fromTime;
				newRow["OutDateTime"] = toTime;
				newRow["InInt"] = inCell;
				newRow["OutInt"] = outCell;
				newRow["Flag"] = (long)state["Flag"];
				newRow["FindIn"] = true;
				newRow["FindOut"] = true;
				// Name and Type travel with the row. LoadActualAttendanceFromMonthCardOfEmployee
				// writes the name into the day notes and uses the type to pick the note format.
				newRow["Name"] = state["TimestateName"];
				newRow["Type"] = state["Type"];
				at.Rows.Add(newRow);
			}
			return true;
		}
		/// <summary>
		/// Expands each deferred state into one row per day in its range. Type 0 covers the whole
		/// day from StartHour to the next day's StartHour, and any other type covers StartTime to
		/// EndTime on that day. The cell indexes are clamped to the grid instead of the times being
		/// clipped, so InDateTime and OutDateTime may lie outside the period.
		/// </summary>
		public bool LoadRepeatedManualStateOfEmployee(System.Guid employeeGUID, System.Data.DataTable RepeatedManualState, ref System.Data.DataTable at, System.DateTime StartDate, System.DateTime EndDate)
		{
			System.DateTime fromTime = System.DateTime.Now;
			System.DateTime toTime = System.DateTime.Now;
			foreach (DataRow state in RepeatedManualState.Rows)
			{
				DateTime stateStart = (DateTime)state["StartDate"];
				DateTime stateEnd = (DateTime)state["EndDate"];
				DateTime timeStart = (DateTime)state["StartTime"];
				DateTime timeEnd = (DateTime)state["EndTime"];
				// The start is clipped to the period, so the first day expanded is StartDate's
				// date.
				if (stateStart < StartDate)
				{
					stateStart = StartDate;
				}
				if (stateEnd > EndDate)
				{
					// Clipped to midnight of EndDate. The loop runs through the day of stateEnd.
					stateEnd = new System.DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 0, 0, 0, 0);
				}
				System.DateTime dt = stateStart;
				while (dt.Date <= stateEnd.Date)
				{
					if ((bool)state["InSpecificDays"])
					{
						// Weekday numbers run from Sunday 1 to Saturday 7 and are looked up as
						// digits in InDays. Example: InDays "26" keeps only Mondays and Fridays.
						int weekDay = (int)dt.DayOfWeek + 1;
						if (!((string)state["InDays"]).Contains(weekDay.ToString()))
						{
							dt = dt.AddDays(1.0);
							continue;
						}
					}
					if ((int)state["Type"] == 0)
					{
						fromTime = new System.DateTime(dt.Year, dt.Month, dt.Day, this.StartHour, 0, 0, 0);
						toTime = new System.DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 0);
						toTime = toTime.AddSeconds(1.0);
						toTime = toTime.AddHours(this.StartHour);
					}
					else
					{
						fromTime = new System.DateTime(dt.Year, dt.Month, dt.Day, timeStart.Hour, timeStart.Minute, 0);
						toTime = new System.DateTime(dt.Year, dt.Month, dt.Day, timeEnd.Hour, timeEnd.Minute, 0);
					}
					int minPerPart = 60 / this.PartCount;
					TimeSpan span = fromTime - StartDate;
					int inCell = (int)(span.TotalMinutes / minPerPart);
					// Clamping keeps the first day's start and the last day's end inside the grid.
					inCell = ((inCell < 0) ? 0 : inCell);
					span = toTime - StartDate;
					int outCell = (int)(span.TotalMinutes / minPerPart);
					outCell = ((outCell >= data.cells.Length) ? (data.cells.Length - 1) : outCell);
					DataRow newRow = at.NewRow();
					newRow["InDateTime"] = fromTime;
					newRow["OutDateTime"] = toTime;
					newRow["InInt"] = inCell;
					newRow["OutInt"] = outCell;
					newRow["Flag"] = (long)state["Flag"];
					newRow["FindIn"] = true;
					newRow["FindOut"] = true;
					newRow["Name"] = state["TimestateName"];
					newRow["Type"] = state["Type"];
					at.Rows.Add(newRow);
					dt = dt.AddDays(1.0);
				}
			}
			return true;
		}
		/// <summary>
		/// Same conversion and deferral rules as LoadManualStateOfEmployee, applied to states to be
		/// deleted. LoadActualAttendanceFromMonthCardOfEmployee clears the resulting cells' flags
		/// after all other flags are set.
		/// </summary>
		public bool LoadManualDelStateOfEmployee(System.Guid employeeGUID, System.Data.DataTable manualState, ref System.Data.DataTable RepeatedManualState, ref System.Data.DataTable at, System.DateTime StartDate, System.DateTime EndDate)
		{
			System.DateTime fromTime = System.DateTime.Now;
			System.DateTime toTime = System.DateTime.Now;
			foreach (DataRow state in manualState.Rows)
			{
				DateTime stateStart = (DateTime)state["StartDate"];
				DateTime stateEnd = (DateTime)state["EndDate"];
				DateTime timeStart = (DateTime)state["StartTime"];
				DateTime timeEnd = (DateTime)state["EndTime"];
				if ((int)state["Type"] == 0 || (int)state["Type"] == 4)
				{
					if ((bool)state["InSpecificDays"])
					{
						object[] items = state.ItemArray;
						DataRow copy = RepeatedManualState.NewRow();
						copy.ItemArray = items;
						RepeatedManualState.Rows.Add(copy);
						continue;
					}
					fromTime = new System.DateTime(stateStart.Year, stateStart.Month, stateStart.Day, this.StartHour, 0, 0, 0);
					toTime = new System.DateTime(stateEnd.Year, stateEnd.Month, stateEnd.Day, 23, 59, 59, 0);
					toTime = toTime.AddSeconds(1.0);
					toTime = toTime.AddHours(this.StartHour);
				}
				if ((int)state["Type"] == 1)
				{
					fromTime = new System.DateTime(stateStart.Year, stateStart.Month, stateStart.Day, timeStart.Hour, timeStart.Minute, 0);
					toTime = new System.DateTime(stateStart.Year, stateStart.Month, stateStart.Day, timeEnd.Hour, timeEnd.Minute, 0);
				}
				if ((int)state["Type"] == 2)
				{
					object[] items = state.ItemArray;
					DataRow copy = RepeatedManualState.NewRow();
					copy.ItemArray = items;
					RepeatedManualState.Rows.Add(copy);
					continue;
				}
				if ((int)state["Type"] == 3)
				{
					fromTime = new System.DateTime(stateStart.Year, stateStart.Month, stateStart.Day, timeStart.Hour, timeStart.Minute, 0);
					toTime = new System.DateTime(stateEnd.Year, stateEnd.Month, stateEnd.Day, timeEnd.Hour, timeEnd.Minute, 0);
				}
				if (fromTime < StartDate)
				{
					fromTime = StartDate;
				}
				if (toTime > EndDate)
				{
					toTime = EndDate;
				}
				int minPerPart = 60 / this.PartCount;
				TimeSpan span = fromTime - StartDate;
				int inCell = (int)(span.TotalMinutes / minPerPart);
				span = toTime - StartDate;
				int outCell = (int)(span.TotalMinutes / minPerPart);
				DataRow newRow = at.NewRow();
				newRow["InDateTime"] = fromTime;
				newRow["OutDateTime"] = toTime;
				newRow["InInt"] = inCell;
				newRow["OutInt"] = outCell;
				newRow["Flag"] = (long)state["Flag"];
				newRow["FindIn"] = true;
				newRow["FindOut"] = true;
				newRow["Name"] = state["TimestateName"];
				newRow["Type"] = state["Type"];
				at.Rows.Add(newRow);
			}
			return true;
		}
		/// <summary>
		/// Same daily expansion as LoadRepeatedManualStateOfEmployee, for deferred delete states.
		/// </summary>
		public bool LoadRepeatedManualDelStateOfEmployee(System.Guid employeeGUID, System.Data.DataTable RepeatedManualState, ref System.Data.DataTable at, System.DateTime StartDate, System.DateTime EndDate)
		{
			System.DateTime fromTime = System.DateTime.Now;
			System.DateTime toTime = System.DateTime.Now;
			foreach (DataRow state in RepeatedManualState.Rows)
			{
				DateTime stateStart = (DateTime)state["StartDate"];
				DateTime stateEnd = (DateTime)state["EndDate"];
				DateTime timeStart = (DateTime)state["StartTime"];
				DateTime timeEnd = (DateTime)state["EndTime"];
				if (stateStart < StartDate)
				{
					stateStart = StartDate;
				}
				if (stateEnd > EndDate)
				{
					stateEnd = new System.DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 0, 0, 0, 0);
				}
				System.DateTime dt = stateStart;
				while (dt.Date <= stateEnd.Date)
				{
					if ((bool)state["InSpecificDays"])
					{
						int weekDay = (int)dt.DayOfWeek + 1;
						if (!((string)state["InDays"]).Contains(weekDay.ToString()))
						{
							dt = dt.AddDays(1.0);
							continue;
						}
					}
					if ((int)state["Type"] == 0)
					{
						fromTime = new System.DateTime(dt.Year, dt.Month, dt.Day, this.StartHour, 0, 0, 0);
						toTime = new System.DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59, 0);
						toTime = toTime.AddSeconds(1.0);
						toTime = toTime.AddHours(this.StartHour);
					}
					else
					{
						fromTime = new System.DateTime(dt.Year, dt.Month, dt.Day, timeStart.Hour, timeStart.Minute, 0);
						toTime = new System.DateTime(dt.Year, dt.Month, dt.Day, timeEnd.Hour, timeEnd.Minute, 0);
					}
					int minPerPart = 60 / this.PartCount;
					TimeSpan span = fromTime - StartDate;
					int inCell = (int)(span.TotalMinutes / minPerPart);
					inCell = ((inCell < 0) ? 0 : inCell);
					span = toTime - StartDate;
					int outCell = (int)(span.TotalMinutes / minPerPart);
					outCell = ((outCell >= data.cells.Length) ? (data.cells.Length - 1) : outCell);
					DataRow newRow = at.NewRow();
					newRow["InDateTime"] = fromTime;
					newRow["OutDateTime"] = toTime;
					newRow["InInt"] = inCell;
					newRow["OutInt"] = outCell;
					newRow["Flag"] = (long)state["Flag"];
					newRow["FindIn"] = true;
					newRow["FindOut"] = true;
					newRow["Name"] = state["TimestateName"];
					newRow["Type"] = state["Type"];
					at.Rows.Add(newRow);
					dt = dt.AddDays(1.0);
				}
			}
			return true;
		}
		/// <summary>
		/// Runs the whole load for one employee. It shifts the period by StartHour, pairs reader
		/// punches by one of three methods, and collects manual states, delete states and the shift
		/// schedule. It then writes attendance and manual flags into the cells and clears the
		/// delete flags last, so a deletion wins over every other source. The day options it reads
		/// come from row 0, so LoadAttendanceSystems must have filled the rows first.
		/// </summary>
		public bool LoadActualAttendanceFromMonthCardOfEmployee(Guid employeeGUID, long actual_WorkState)
		{
			EmpWorkingHourBusiness.EmployeeMonth employeeMonth = new EmpWorkingHourBusiness.EmployeeMonth();
			m_OrginalStartDate = StartDate;
			m_OrginalEndDate = EndDate;
			// The shift is applied to the fields themselves, so a second call adds StartHour
			// again; LoadActualAttendanceFromMonthCard restores the fields from the saved
			// originals between group members. Example: StartDate the 1st with StartHour 6 puts
			// cell 0 at the 1st, 06:00.
			StartDate = StartDate.AddHours(StartHour);
			EndDate = EndDate.AddHours(StartHour);
			DataTable readers = employeeMonth.GetReadersList2(StartDate, EndDate, employeeGUID, false);
			// One row per interval: the times, cell indexes and minutes past the cell (Ext), the
			// flag, and whether each side was found.
			DataTable attendance = new DataTable("Attendance");
			DataColumn inDateTimeColumn = new DataColumn("InDateTime", Type.GetType("System.DateTime"));
			attendance.Columns.Add(inDateTimeColumn);
			DataColumn outDateTimeColumn = new DataColumn("OutDateTime", Type.GetType("System.DateTime"));
			attendance.Columns.Add(outDateTimeColumn);
			DataColumn inIntColumn = new DataColumn("InInt", Type.GetType("System.Int32"));
			attendance.Columns.Add(inIntColumn);
			DataColumn inIntExtColumn = new DataColumn("InIntExt", Type.GetType("System.Int32"));
			attendance.Columns.Add(inIntExtColumn);
			DataColumn outIntColumn = new DataColumn("OutInt", Type.GetType("System.Int32"));
			attendance.Columns.Add(outIntColumn);
			DataColumn outIntExtColumn = new DataColumn("OutIntExt", Type.GetType("System.Int32"));
			attendance.Columns.Add(outIntExtColumn);
			DataColumn flagColumn = new DataColumn("Flag", Type.GetType("System.Int64"));
			attendance.Columns.Add(flagColumn);
			DataColumn findInColumn = new DataColumn("FindIn", Type.GetType("System.Boolean"));
			attendance.Columns.Add(findInColumn);
			DataColumn findOutColumn = new DataColumn("FindOut", Type.GetType("System.Boolean"));
			attendance.Columns.Add(findOutColumn);
			// Copies of the still-empty table give the exception and manual-state tables the same
			// columns; manual states also carry Name and Type.
			DataTable exceptions = attendance.Copy();
			DataTable manualStates = attendance.Copy();
			DataColumn nameColumn = new DataColumn("Name", Type.GetType("System.String"));
			manualStates.Columns.Add(nameColumn);
			DataColumn typeColumn = new DataColumn("Type", Type.GetType("System.Int32"));
			manualStates.Columns.Add(typeColumn);
			// Range-based pairing wins over device direction, which wins over plain alternation.
			// All three switches come from row 0, and direction can also be turned on for everyone
			// through OptionsData.
			if (data.m_Row[0].processInOutRanges)
			{
				LoadInOutOfEmployee_ByRangas(employeeGUID, actual_WorkState, readers, ref attendance, ref exceptions, StartDate, EndDate);
			}
			else
			{
				if (OptionsData.GetBool("ProcessActualDirection", false) || data.m_Row[0].ProcessActualDirection)
				{
					LoadInOutOfEmployee_ByDeviceState(employeeGUID, actual_WorkState, readers, ref attendance, ref exceptions, StartDate, EndDate);
				}
				else
				{
					LoadInOutOfEmployee(employeeGUID, actual_WorkState, readers, ref attendance, StartDate, EndDate);
				}
			}
			// EndDate becomes one second past the shifted end, so the period end itself lies
			// inside the clipping bound, and the queries below step back that second. The field
			// keeps the extra second after this method.
			EndDate = EndDate.AddSeconds(1.0);
			DataTable manualTimeStatesList = employeeMonth.GetManualTimeStatesList(StartDate, EndDate.AddSeconds(-1.0), employeeGUID);
			DataTable empScheduleShift = ShiftSchedule.GetEmpScheduleShift(new DateTime(StartDate.Year, StartDate.Month, StartDate.Day), EndDate, employeeGUID);
			// Copy then clear gives an empty table with the source's columns, which the ItemArray
			// copies in LoadManualStateOfEmployee need.
			DataTable repeatedStates = manualTimeStatesList.Copy();
			repeatedStates.Rows.Clear();
			LoadManualStateOfEmployee(employeeGUID, manualTimeStatesList, ref repeatedStates, ref manualStates, StartDate, EndDate);
			LoadRepeatedManualStateOfEmployee(employeeGUID, repeatedStates, ref manualStates, StartDate, EndDate);
			DataTable delStatesList = EmpWorkingHourData.EmployeeMonth_GetManualDelTimeStatesList(StartDate, EndDate.AddSeconds(-1.0), employeeGUID);
			DataTable repeatedDelStates = delStatesList.Copy();
			repeatedDelStates.Rows.Clear();
			DataTable delStates = manualStates.Copy();
			delStates.Clear();
			LoadManualDelStateOfEmployee(employeeGUID, delStatesList, ref repeatedDelStates, ref delStates, StartDate, EndDate);
			LoadRepeatedManualDelStateOfEmployee(employeeGUID, repeatedDelStates, ref delStates, StartDate, EndDate);
			// Shift schedule flags are ORed into the cells before the attendance rows; the order
			// among OR writes does not change the result.
			this.LoadShiftSchedule(employeeGUID, empScheduleShift, StartDate, EndDate);
			int rowIndex = 0;
			foreach (DataRow row in attendance.Rows)
			{
				if ((bool)row["FindIn"] && (bool)row["FindOut"])
				{
					int inCell = (int)row["InInt"];
					int outCell = (int)row["OutInt"];
					// A full pair sets its flag on the cells from in to out, out exclusive, and
					// records the extra minutes on the in cell and on the out cell for the
					// parameter calculation.
					for (int i = inCell; i < outCell; i++)
					{
						data.cells[i].Flage = data.cells[i].Flage | (long)row["Flag"];
					}
					data.cells[inCell].inExt = (int)row["InIntExt"];
					data.cells[outCell].outExt = (int)row["OutIntExt"];
				}
				else
				{
					// A half pair only marks the cell of the side found, as an in without out or
					// an out without in, with its extra minutes. rowIndex tracks the foreach
					// position, so attendance.Rows[rowIndex] is the same row.
					if (attendance.Rows[rowIndex]["InInt"] != DBNull.Value)
					{
						data.cells[(int)attendance.Rows[rowIndex]["InInt"]].ExceptionInWithoutOut = true;
						data.cells[(int)attendance.Rows[rowIndex]["InInt"]].inExt = (int)row["InIntExt"];
					}
					if (attendance.Rows[rowIndex]["OutInt"] != DBNull.Value)
					{
						data.cells[(int)attendance.Rows[rowIndex]["OutInt"]].ExceptionOutWithoutin = true;
						data.cells[(int)attendance.Rows[rowIndex]["OutInt"]].outExt = (int)row["OutIntExt"];
					}
				}
				rowIndex++;
			}
			// Manual states add their flag to the cells from in to out, out exclusive, and their
			// name to the notes of each day they touch.
			foreach (DataRow state in manualStates.Rows)
			{
				int inCell = (int)state["InInt"];
				int outCell = (int)state["OutInt"];
				for (int j = inCell; j < outCell; j++)
				{
					data.cells[j].Flage = data.cells[j].Flage | (long)state["Flag"];
				}
				// Whole-day states end exactly on the next day's first cell, so the end steps back
				// one cell to keep that day out of the notes. Example with 96 cells per row: 192
				// to 384 would touch rows 2 to 4, but with 383 it is rows 2 and 3.
				if ((int)state["Type"] == 0 || (int)state["Type"] == 4)
				{
					outCell--;
				}
				int cellsPerRow = Col * PartCount;
				int firstRow = inCell / cellsPerRow;
				int lastRow = outCell / cellsPerRow;
				for (int k = firstRow; k <= lastRow && k < data.m_Row.Length; k++)
				{
					if (data.m_Row[k].m_Notes != "")
					{
						data.m_Row[k].m_Notes += " / ";
					}
					data.m_Row[k].m_Notes += (string)state["Name"];
					// Timed states add From and To times to the note. The two words are chosen by
					// DataAccess.BaseClass.m_RToL, and the hour and minute are printed without
					// padding, so 09:05 shows as 9:5. Type 3 shows From on its first day and To on
					// its last, while other timed types show both on every day.
					if ((int)state["Type"] != 0 && (int)state["Type"] != 4)
					{
						string fromText = (DataAccess.BaseClass.m_RToL ? "ãä" : "From");
						string toText = (DataAccess.BaseClass.m_RToL ? "ÍÊì" : "To");
						RowDay day = data.m_Row[k];
						if ((int)state["Type"] == 3)
						{
							if (k == firstRow)
							{
								day.m_Notes = day.m_Notes + " " + fromText + " " + ((DateTime)state["InDateTime"]).Hour + ":" + ((DateTime)state["InDateTime"]).Minute;
							}
							if (k == lastRow)
							{
								day.m_Notes = day.m_Notes + " " + toText + " " + ((DateTime)state["OutDateTime"]).Hour + ":" + ((DateTime)state["OutDateTime"]).Minute;
							}
						}
						else
						{
							day.m_Notes = day.m_Notes + " " + fromText + " " + ((DateTime)state["InDateTime"]).Hour + ":" + ((DateTime)state["InDateTime"]).Minute + " " + toText + " " + ((DateTime)state["OutDateTime"]).Hour + ":" + ((DateTime)state["OutDateTime"]).Minute;
						}
					}
				}
			}
			foreach (DataRow delState in delStates.Rows)
			{
				int inCell = (int)delState["InInt"];
				int outCell = (int)delState["OutInt"];
				// Delete states clear their flag bits on the cells from in to out, whichever
				// source set them.
				for (int l = inCell; l < outCell; l++)
				{
					data.cells[l].Flage = data.cells[l].Flage & ~(long)delState["Flag"];
				}
			}
			return true;
		}
		/// <summary>
		/// Returns the separate segment a cell lies in: 0 before the first separate position, and i
		/// + 1 between positions i and i + 1 or after the last. A cell exactly on a separate
		/// position gives 0. Example with separates at 40 and 100: cell 10 gives 0, 50 gives 1, 120
		/// gives 2 and 40 gives 0. The callers check that the list is not empty first.
		/// </summary>
		private int GetSeperateIndex(int cellIndex)
		{
			if (cellIndex < m_Separates[0].position)
			{
				return 0;
			}
			for (int i = 0; i < m_Separates.Count; i++)
			{
				if (cellIndex > m_Separates[i].position)
				{
					if (i + 1 == m_Separates.Count)
					{
						return i + 1;
					}
					if (cellIndex < m_Separates[i + 1].position)
					{
						return i + 1;
					}
				}
			}
			return 0;
		}
		/// <summary>
		/// Loads the employee's calculation template parameters and computes each one, in list
		/// order, from the grid. RowResult_Value gets one value per day and Result_Value the period
		/// total. Type 0 takes a stored custom value, type 1 scans cells or punch fields by
		/// CalcType, and other types read day states, stored daily values or a leave balance.
		/// Conditions and formulas read other parameters' values, which carry this call's results
		/// only once the loop has reached those parameters.
		/// </summary>
		public AttendanceBusiness.AttendanceParams CalcEmpMonthWorkAttParam()
		{
			AttendanceBusiness attendanceBusiness = new AttendanceBusiness();
			AttendanceBusiness.AttendanceParams attendanceParams = new AttendanceBusiness.AttendanceParams();
			DataSet rec = DataAccess.DbTools.GetRec("Employee", EmpGUID);
			Guid CalcTemplateGUID = (Guid)rec.Tables[0].Rows[0]["CalcTemplateGUID"];
			// Users who are not admins and lack permission 128 get the employee's second template
			// when one is set.
			if (!BaseClass.GetCurrentUserInfo().m_Admin && !Permission.GetCurUserPermission(128) && !rec.Tables[0].Rows[0].IsNull("CalcTemplate2GUID") && (Guid)rec.Tables[0].Rows[0]["CalcTemplate2GUID"] != Guid.Empty)
			{
				CalcTemplateGUID = (Guid)rec.Tables[0].Rows[0]["CalcTemplate2GUID"];
			}
			attendanceParams = attendanceBusiness.GetParamsList(CalcTemplateGUID);
			// Now, truncated to the minute, for parameters calculated only up to now.
			DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
			int cellCount = data.cells.Length;
			int rowCount = Row;
			// While the period is running, counting stops at now: cellCount is the cells from
			// StartDate to now, and rowCount adds the current, partial day, capped at Row. Example
			// with 96 cells per row, StartDate the 1st at 06:00 and now 12:00 on the 10th: 888
			// cells, 9 full rows plus 1. A period in the future counts nothing.
			if (now > StartDate & now < EndDate)
			{
				cellCount = GetRangeBetweenTwoDates(StartDate, now, PartCount);
				rowCount = cellCount / (Col * PartCount);
				if (rowCount < Row)
				{
					rowCount++;
				}
			}
			else if (now < StartDate)
			{
				cellCount = 0;
				rowCount = cellCount / (Col * PartCount);
			}
			int nowCellCount = cellCount;
			int nowRowCount = rowCount;
			foreach (AttendanceBusiness.Param param in attendanceParams.Params)
			{
				int cellsPerRow = Col * PartCount;
				// Each parameter gets fresh zeroed day values on every call; days past the
				// counting limit stay 0.
				param.RowResult_Value = new double[Row];
				// m_CalcToNow 0 counts the whole period; any other value counts only up to now.
				if (param.m_CalcToNow == 0)
				{
					cellCount = data.cells.Length;
					rowCount = Row;
				}
				else
				{
					cellCount = nowCellCount;
					rowCount = nowRowCount;
				}
				switch (param.Type)
				{
				case 0:
				{
					bool fromMonthCard = false;
					// Option bit 4 with a value from the month card spreads the value onto every
					// day, so the total becomes the value times Row. Otherwise the parameter's
					// values are left as they are.
					if ((param.m_Options & 4) != 0)
					{
						DateTime fromDate = StartDate;
						DateTime toDate = EndDate.AddMilliseconds(-1.0);
						double customValue = AttendanceParamData.GetCustomParamValueOfEmployee(param.GUID, MonthGUID, EmpGUID, out fromMonthCard, fromDate, toDate);
						if (fromMonthCard)
						{
							param.Result_Value = 0.0;
							for (int k = 0; k < param.RowResult_Value.Length; k++)
							{
								param.RowResult_Value[k] = customValue;
								param.Result_Value += param.RowResult_Value[k];
							}
						}
					}
					break;
				}
				// Type 1 parameters are computed from the grid or from the days' punch fields,
				// according to CalcType.
				case 1:
				{
					int count = 0;
					switch (param.CalcType)
					{
					// Duration: counts the matching cells of each day and converts them to
					// minutes. At each day's end it applies, in order, the off-day option, the
					// lenient and maximum limits and the condition parameter. It then corrects the
					// minutes by the punches' extra minutes and maps the result through the value
					// levels.
					case 0:
					case 3:
					{
						DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, CalcTemplateGUID);
						bool requiresActual = false;
						// Whether actual work is required or hostile decides which extra-minute
						// correction is applied at each day's end.
						foreach (AttendanceBusiness.TimeState state in param.RequireStates)
						{
							if ((state.FlagValue & AttendanceBusiness.StandardTimeState.Actual_Work) != 0)
							{
								requiresActual = true;
								break;
							}
						}
						bool hostileActual = false;
						foreach (AttendanceBusiness.TimeState state in param.HostileStates)
						{
							if ((state.FlagValue & AttendanceBusiness.StandardTimeState.Actual_Work) != 0)
							{
								hostileActual = true;
								break;
							}
						}
						int cellInRow = 0;
						int rowIndex = 0;
						int extMinutes = 0;
						int totalExt = 0;
						AttendanceBusiness.CellIndexCollection stateCells = new AttendanceBusiness.CellIndexCollection();
						for (int l = 0; l < cellCount; l++)
						{
							bool matches = true;
							// CalcType 0 needs every required state in the cell, CalcType 3 at
							// least one. With no required states, 0 matches every cell and 3 none.
							// Any hostile state rejects the cell.
							if (param.CalcType == 0 || param.CalcType == 6)
							{
								foreach (AttendanceBusiness.TimeState state in param.RequireStates)
								{
									if ((state.FlagValue & data.cells[l].Flage) == 0L)
									{
										matches = false;
										break;
									}
								}
							}
							else
							{
								matches = false;
								foreach (AttendanceBusiness.TimeState state in param.RequireStates)
								{
									if ((state.FlagValue & data.cells[l].Flage) != 0L)
									{
										matches = true;
										break;
									}
								}
							}
							if (matches)
							{
								foreach (AttendanceBusiness.TimeState state in param.HostileStates)
								{
									if ((state.FlagValue & data.cells[l].Flage) != 0L)
									{
										matches = false;
										break;
									}
								}
							}
							if (matches)
							{
								AttendanceBusiness.CellIndex cellIndex = new AttendanceBusiness.CellIndex();
								cellIndex.Index = l;
								param.Result_Cells.Add(cellIndex);
								stateCells.Add(cellIndex);
							}
							if (matches)
							{
								count++;
							}
							cellInRow++;
							// A day ends after cellsPerRow cells or at the last counted cell, so
							// when counting stops at now the last day is partial.
							if (cellInRow == cellsPerRow || l == cellCount - 1)
							{
								// Off days are dropped when option bit 1 is set. The day's
								// matching cells are the last count entries of Result_Cells, so
								// removing from the end removes exactly them.
								if (!data.m_Row[rowIndex].m_OnDay && (param.m_Options & 1) != 0)
								{
									for (int m = 0; m < count; m++)
									{
										param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
									}
									count = 0;
								}
								// A day's total is dropped whole, not capped, when it is at most
								// m_LenientMinutes or above a positive m_Maximum. Example with
								// PartCount 4 and a lenient value of 15: one cell (15 minutes) is
								// dropped and two are kept, while a maximum of 120 drops nine
								// cells (135 minutes) entirely.
								if ((param.m_LenientMinutes > 0 || param.m_Maximum > 0) && count > 0)
								{
									int minutes = count * 60 / PartCount;
									if (minutes <= param.m_LenientMinutes || (param.m_Maximum > 0 && minutes > param.m_Maximum))
									{
										for (int n = 0; n < count; n++)
										{
											param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
										}
										count = 0;
									}
								}
								// Condition: m_CondType 1 keeps the day only if the condition
								// parameter's value for that day is nonzero, and m_CondType 0 only
								// if it is zero. A condition parameter without values for this day
								// leaves the day as it is.
								if (param.m_CondParam != Guid.Empty && count > 0)
								{
									foreach (AttendanceBusiness.Param condParam in attendanceParams.Params)
									{
										if (condParam.GUID != param.m_CondParam)
										{
											continue;
										}
										if (condParam.RowResult_Value == null || condParam.RowResult_Value.Length <= rowIndex)
										{
											break;
										}
										if (param.m_CondType == 1 && condParam.RowResult_Value[rowIndex] == 0.0)
										{
											for (int removed = 0; removed < count; removed++)
											{
												param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
											}
											count = 0;
											extMinutes = 0;
										}
										if (param.m_CondType == 0 && condParam.RowResult_Value[rowIndex] != 0.0)
										{
											for (int removed = 0; removed < count; removed++)
											{
												param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
											}
											count = 0;
											extMinutes = 0;
										}
										break;
									}
								}
								if (count > 0 && param.Result_Cells.Count > 0)
								{
									// Work time is trimmed to the real punch minutes: minus the
									// in's extra minutes on the first matching cell, plus the
									// out's extra minutes on the cell after the last. Example with
									// PartCount 4: an in at 08:05 and an out at 16:10 give 32
									// cells (480 minutes), inExt 5 and outExt 10, so 485 minutes.
									if (requiresActual)
									{
										extMinutes = data.cells[stateCells[0].Index].inExt * -1;
										if (stateCells[stateCells.Count - 1].Index + 1 < data.cells.Length)
										{
											int outExt = data.cells[stateCells[stateCells.Count - 1].Index + 1].outExt;
											extMinutes += outExt;
											totalExt += extMinutes;
										}
									}
									// Absence time gets the mirror correction for each run of
									// consecutive cells: minus the out minutes stored on the run's
									// first cell, plus the in minutes on the cell after the run.
									// Example: an out at 12:10 leaves outExt 10 on the first
									// absent cell, so the absence loses 10 minutes.
									if (hostileActual)
									{
										for (int idx = 0; idx < stateCells.Count; idx++)
										{
											if (idx == 0 || stateCells[idx].Index - 1 != stateCells[idx - 1].Index)
											{
												extMinutes += data.cells[stateCells[idx].Index].outExt * -1;
											}
											if (idx == stateCells.Count - 1 || stateCells[idx].Index + 1 != stateCells[idx + 1].Index)
											{
												if (stateCells[idx].Index + 1 < data.cells.Length)
												{
													extMinutes += data.cells[stateCells[idx].Index + 1].inExt;
												}
											}
										}
										totalExt += extMinutes;
									}
								}
								// The day value is whole-cell minutes, count * 60 / PartCount,
								// plus the correction. The first value level whose
								// FromValue..ToValue range holds it, both ends inclusive, then
								// replaces it.
								param.RowResult_Value[rowIndex] = count * 60 / PartCount;
								param.RowResult_Value[rowIndex] += extMinutes;
								if (valueLevels != null && valueLevels.Rows.Count > 0)
								{
									foreach (DataRow level in valueLevels.Rows)
									{
										if (param.RowResult_Value[rowIndex] >= (double)level["FromValue"] && param.RowResult_Value[rowIndex] <= (double)level["ToValue"])
										{
											param.RowResult_Value[rowIndex] = (double)level["Value"];
											break;
										}
									}
								}
								rowIndex++;
								count = 0;
								cellInRow = 0;
								extMinutes = 0;
								stateCells.Clear();
							}
						}
						int minPerPart = 60 / PartCount;
						// The total is all kept cells in minutes plus the summed corrections, or
						// the sum of the day values when value levels apply. totalExt only
						// collects corrections from days that reached the correction step.
						param.Result_Value = param.Result_Cells.Count * minPerPart;
						param.Result_Value += totalExt;
						if (valueLevels != null && valueLevels.Rows.Count > 0)
						{
							param.Result_Value = 0.0;
							foreach (double rowValue in param.RowResult_Value)
							{
								param.Result_Value += rowValue;
							}
						}
						break;
					}
					// Day count: a day counts when any cell in it has every required state and no
					// hostile one. Days are checked whole up to rowCount, so the current partial
					// day is checked in full.
					case 1:
					{
						count = 0;
						int lastCell = 0;
						DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, CalcTemplateGUID);
						for (int l = 0; l < rowCount; l++)
						{
							bool found = false;
							for (int m = 0; m < cellsPerRow; m++)
							{
								bool matches = true;
								lastCell = l * cellsPerRow + m;
								foreach (AttendanceBusiness.TimeState state in param.RequireStates)
								{
									if ((state.FlagValue & data.cells[lastCell].Flage) == 0L)
									{
										matches = false;
										break;
									}
								}
								if (matches)
								{
									foreach (AttendanceBusiness.TimeState state in param.HostileStates)
									{
										if ((state.FlagValue & data.cells[lastCell].Flage) != 0L)
										{
											matches = false;
											break;
										}
									}
								}
								if (matches)
								{
									found = true;
									break;
								}
							}
							// The day value is set to 1 on a match before the off-day and
							// condition checks, so it can be 1 for a day that is not counted.
							if (found)
							{
								AttendanceBusiness.CellIndex cellIndex = new AttendanceBusiness.CellIndex();
								cellIndex.Index = lastCell;
								param.Result_Cells.Add(cellIndex);
								param.RowResult_Value[l] = 1.0;
							}
							if (!data.m_Row[l].m_OnDay && (param.m_Options & 1) != 0)
							{
								found = false;
							}
							if (found && param.m_CondParam != Guid.Empty)
							{
								switch (param.m_CondStyle)
								{
								// Style 0: the condition parameter's value for the same day must
								// be 1 (m_CondType 1) or 0 (m_CondType 0). A condition parameter
								// without values rejects the day; one missing from the list leaves
								// it counted.
								case 0:
								{
									foreach (AttendanceBusiness.Param condParam in attendanceParams.Params)
									{
										if (condParam.GUID != param.m_CondParam)
										{
											continue;
										}
										if (condParam.RowResult_Value != null)
										{
											if (param.m_CondType == 1 && condParam.RowResult_Value[l] == 1.0)
											{
												found = true;
												break;
											}
											if (param.m_CondType == 0 && condParam.RowResult_Value[l] == 0.0)
											{
												found = true;
												break;
											}
										}
										found = false;
										break;
									}
									break;
								}
								case 1:
								{
									foreach (AttendanceBusiness.Param condParam in attendanceParams.Params)
									{
										if (condParam.GUID != param.m_CondParam)
										{
											continue;
										}
										// An m_CondDayCount of 0 or less skips the look-back and
										// leaves the day counted.
										bool allMatch = true;
										for (int back = 1; back <= param.m_CondDayCount; back++)
										{
											// Condition style 1 needs the condition parameter to
											// hold the required value (1 or 0) on each of the
											// m_CondDayCount days before this one. Rows too early
											// to look back that far, or a condition parameter not yet worked out, fail.
											if (l - back < 0 || condParam.RowResult_Value == null || ((param.m_CondType != 1 || condParam.RowResult_Value[l - back] != 1.0) && (param.m_CondType != 0 || condParam.RowResult_Value[l - back] != 0.0)))
											{
												allMatch = false;
												break;
											}
										}
										if (!allMatch)
										{
											found = false;
										}
										break;
									}
									break;
								}
								}
							}
							if (found)
							{
								count++;
							}
						}
						// The total is the number of counted days, mapped through the value
						// levels.
						param.Result_Value = count;
						if (valueLevels != null && valueLevels.Rows.Count > 0)
						{
							foreach (DataRow level in valueLevels.Rows)
							{
								if (param.Result_Value >= (double)level["FromValue"] && param.Result_Value <= (double)level["ToValue"])
								{
									param.Result_Value = (double)level["Value"];
									break;
								}
							}
						}
						break;
					}
					// Full day: a day counts when every cell carrying the depend state's flag, or
					// every cell when there is no depend state, has every required state and no
					// hostile one. A day with no such cell does not count. The off-day and
					// condition rules are the same as for CalcType 1.
					case 2:
					{
						count = 0;
						int lastCell = 0;
						DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, CalcTemplateGUID);
						long dependFlag = 0L;
						Guid dependOnTimeState = param.m_DependOnTimeState;
						if (dependOnTimeState != Guid.Empty)
						{
							// The depend state's FlagValue limits which cells are checked.
							DataRow timeStateRow = DataAccess.DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, dependOnTimeState).Tables[0].Rows[0];
							if (timeStateRow != null)
							{
								dependFlag = (long)timeStateRow["FlagValue"];
							}
						}
						for (int l = 0; l < rowCount; l++)
						{
							bool fullDay = true;
							int checkedCells = 0;
							for (int n = 0; n < cellsPerRow; n++)
							{
								bool matches = true;
								lastCell = l * cellsPerRow + n;
								if (dependFlag == 0L || (dependFlag & data.cells[lastCell].Flage) != 0L)
								{
									checkedCells++;
									foreach (AttendanceBusiness.TimeState state in param.RequireStates)
									{
										if ((state.FlagValue & data.cells[lastCell].Flage) == 0L)
										{
											matches = false;
											break;
										}
									}
									if (matches)
									{
										foreach (AttendanceBusiness.TimeState state in param.HostileStates)
										{
											if ((state.FlagValue & data.cells[lastCell].Flage) != 0L)
											{
												matches = false;
												break;
											}
										}
									}
									if (!matches)
									{
										fullDay = false;
										break;
									}
								}
							}
							if (checkedCells == 0)
							{
								fullDay = false;
							}
							// A full day records its last cell in Result_Cells and sets its day
							// value to 1 before the off-day and condition checks.
							if (fullDay)
							{
								AttendanceBusiness.CellIndex cellIndex = new AttendanceBusiness.CellIndex();
								cellIndex.Index = lastCell;
								param.Result_Cells.Add(cellIndex);
								param.RowResult_Value[l] = 1.0;
							}
							if (!data.m_Row[l].m_OnDay && (param.m_Options & 1) != 0)
							{
								fullDay = false;
							}
							if (fullDay && param.m_CondParam != Guid.Empty)
							{
								switch (param.m_CondStyle)
								{
								case 0:
								{
									foreach (AttendanceBusiness.Param condParam in attendanceParams.Params)
									{
										if (condParam.GUID != param.m_CondParam)
										{
											continue;
										}
										if (condParam.RowResult_Value != null)
										{
											if (param.m_CondType == 1 && condParam.RowResult_Value[l] == 1.0)
											{
												fullDay = true;
												break;
											}
											if (param.m_CondType == 0 && condParam.RowResult_Value[l] == 0.0)
											{
												fullDay = true;
												break;
											}
										}
										fullDay = false;
										break;
									}
									break;
								}
								case 1:
								{
									foreach (AttendanceBusiness.Param condParam in attendanceParams.Params)
									{
										if (condParam.GUID != param.m_CondParam)
										{
											continue;
										}
										bool allMatch = true;
										for (int back = 1; back <= param.m_CondDayCount; back++)
										{
											if (l - back < 0 || condParam.RowResult_Value == null || ((param.m_CondType != 1 || condParam.RowResult_Value[l - back] != 1.0) && (param.m_CondType != 0 || condParam.RowResult_Value[l - back] != 0.0)))
											{
												allMatch = false;
												break;
											}
										}
										if (!allMatch)
										{
											fullDay = false;
										}
										break;
									}
									break;
								}
								}
							}
							if (fullDay)
							{
								count++;
							}
						}
						param.Result_Value = count;
						if (valueLevels != null && valueLevels.Rows.Count > 0)
						{
							foreach (DataRow level in valueLevels.Rows)
							{
								if (param.Result_Value >= (double)level["FromValue"] && param.Result_Value <= (double)level["ToValue"])
								{
									param.Result_Value = (double)level["Value"];
									break;
								}
							}
						}
						break;
					}
					// Late arrival: inside cells carrying the depend flag, finds each entry into
					// work, meaning a cell where actual work starts after a cell without it, or a
					// cell marked in without out. It then walks back to collect the matching cells
					// between the start of that flag run and the entry. Each day then adds the
					// entry's extra minutes, applies the lenient and maximum limits, forgives the
					// first m_LenientCount late days, applies the off-day option and the
					// condition, and maps through the value levels.
					case 4:
					{
						DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, CalcTemplateGUID);
						int cellInRow = 0;
						int rowIndex = 0;
						long dependFlag = 0L;
						Guid dependOnTimeState = param.m_DependOnTimeState;
						// The depend state is looked up here even when none is set. A FlagValue of
						// 0 means no cell qualifies, so nothing is counted.
						DataRow timeStateRow = DataAccess.DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, dependOnTimeState).Tables[0].Rows[0];
						if (timeStateRow != null)
						{
							dependFlag = (long)timeStateRow["FlagValue"];
						}
						int pendingExt = 0;
						for (int l = 0; l < cellCount; l++)
						{
							bool isEntry = false;
							if (l > 0 && (dependFlag & data.cells[l].Flage) != 0)
							{
								if ((AttendanceBusiness.StandardTimeState.Actual_Work & data.cells[l - 1].Flage) == 0L && (AttendanceBusiness.StandardTimeState.Actual_Work & data.cells[l].Flage) != 0L)
								{
									isEntry = true;
									bool matches = true;
									foreach (AttendanceBusiness.TimeState state in param.RequireStates)
									{
										if ((state.FlagValue & data.cells[l].Flage) == 0L)
										{
											matches = false;
											break;
										}
									}
									if (matches)
									{
										foreach (AttendanceBusiness.TimeState state in param.HostileStates)
										{
											if ((state.FlagValue & data.cells[l].Flage) != 0L)
											{
												matches = false;
												break;
											}
										}
									}
									// A matching entry remembers its extra minutes as pendingExt.
									// A non-matching one has its in minutes cleared in the shared
									// grid, which later parameters also read.
									if (matches)
									{
										pendingExt = data.cells[l].inExt;
									}
									else
									{
										data.cells[l].inExt = 0;
									}
								}
								if (!isEntry && data.cells[l].ExceptionInWithoutOut)
								{
									isEntry = true;
									bool matches = true;
									foreach (AttendanceBusiness.TimeState state in param.RequireStates)
									{
										if ((state.FlagValue & data.cells[l].Flage) == 0L)
										{
											matches = false;
											break;
										}
									}
									if (matches)
									{
										foreach (AttendanceBusiness.TimeState state in param.HostileStates)
										{
											if ((state.FlagValue & data.cells[l].Flage) != 0L)
											{
												matches = false;
												break;
											}
										}
									}
									if (matches)
									{
										pendingExt = data.cells[l].inExt;
									}
								}
							}
							if (isEntry)
							{
								AttendanceBusiness.CellIndexCollection lateCells = null;
								lateCells = new AttendanceBusiness.CellIndexCollection();
								// Walks back from the entry. Reaching a cell without the depend
								// flag ends the walk. Meeting actual work or another in without
								// out first means this entry was not the first of its run, so
								// nothing is kept.
								for (int m = l - 1; m >= 0; m--)
								{
									if ((dependFlag & data.cells[m].Flage) == 0L)
									{
										// With no whole late cell but an in some minutes into its
										// cell, the entry cell itself is recorded so that those
										// minutes count.
										if (pendingExt > 0 && lateCells.Count == 0)
										{
											AttendanceBusiness.CellIndex cellIndex = new AttendanceBusiness.CellIndex();
											cellIndex.Index = l;
											lateCells.Add(cellIndex);
											pendingExt = 0;
										}
										break;
									}
									if ((AttendanceBusiness.StandardTimeState.Actual_Work & data.cells[m].Flage) != 0L)
									{
										lateCells.Clear();
										break;
									}
									if (data.cells[m].ExceptionInWithoutOut)
									{
										lateCells.Clear();
										break;
									}
									bool matches = true;
									foreach (AttendanceBusiness.TimeState state in param.RequireStates)
									{
										if ((state.FlagValue & data.cells[m].Flage) == 0L)
										{
											matches = false;
											break;
										}
									}
									if (matches)
									{
										foreach (AttendanceBusiness.TimeState state in param.HostileStates)
										{
											if ((state.FlagValue & data.cells[m].Flage) != 0L)
											{
												matches = false;
												break;
											}
										}
									}
									if (matches)
									{
										AttendanceBusiness.CellIndex cellIndex = new AttendanceBusiness.CellIndex();
										cellIndex.Index = m;
										lateCells.Add(cellIndex);
									}
								}
								// The cells are added back in ascending order, because the pass
								// below walks Result_Cells in cell order with resultPos.
								for (int back = lateCells.Count - 1; back >= 0; back--)
								{
									param.Result_Cells.Add(lateCells[back]);
								}
							}
						}
						int resultPos = 0;
						int lateDays = 0;
						int nextExt = 0;
						int inExtSum = 0;
						// For each day, count is the late cells, inExtSum their own in minutes,
						// and nextExt the in minutes of the cell after each, which is where the
						// actual in lies.
						for (int l = 0; l < cellCount; l++)
						{
							if (param.Result_Cells.Count > resultPos && param.Result_Cells[resultPos].Index == l)
							{
								resultPos++;
								count++;
								if (l + 1 < cellCount)
								{
									inExtSum += data.cells[l].inExt;
									nextExt += data.cells[l + 1].inExt;
								}
							}
							cellInRow++;
							if (cellInRow == cellsPerRow || l == cellCount - 1)
							{
								// The limits test the late minutes including the next cell's in
								// minutes.
								if ((param.m_LenientMinutes > 0 || param.m_Maximum > 0) && count > 0)
								{
									int minutes = count * 60 / PartCount;
									minutes += nextExt;
									if (minutes <= param.m_LenientMinutes || (param.m_Maximum > 0 && minutes > param.m_Maximum))
									{
										for (int removed = 0; removed < count; removed++)
										{
											param.Result_Cells.RemoveAt(resultPos - 1);
											resultPos--;
										}
										count = 0;
										nextExt = 0;
									}
								}
								// Example with m_LenientCount 2: the first two days that are still
								// late after the minute limits are forgiven, and the third counts.
								// Forgiven cells leave Result_Cells, while the later off-day and
								// condition checks zero only the day value.
								if (count > 0)
								{
									lateDays++;
									if (lateDays <= param.m_LenientCount)
									{
										for (int removed = 0; removed < count; removed++)
										{
											param.Result_Cells.RemoveAt(resultPos - 1);
											resultPos--;
										}
										count = 0;
										nextExt = 0;
									}
								}
								if (!data.m_Row[rowIndex].m_OnDay && (param.m_Options & 1) != 0)
								{
									count = 0;
									nextExt = 0;
								}
								if (param.m_CondParam != Guid.Empty && count > 0)
								{
									foreach (AttendanceBusiness.Param condParam in attendanceParams.Params)
									{
										if (condParam.GUID != param.m_CondParam)
										{
											continue;
										}
										if (condParam.RowResult_Value == null || condParam.RowResult_Value.Length <= rowIndex)
										{
											break;
										}
										if (param.m_CondType == 1 && condParam.RowResult_Value[rowIndex] == 0.0)
										{
											count = 0;
											nextExt = 0;
										}
										if (param.m_CondType == 0 && condParam.RowResult_Value[rowIndex] != 0.0)
										{
											count = 0;
											nextExt = 0;
										}
										break;
									}
								}
								param.RowResult_Value[rowIndex] += nextExt;
								if (count > 0)
								{
									// Worked values with PartCount 4 and a shift from 08:00. An in
									// at 08:20 makes 08:00 a late cell and leaves inExt 5 on the
									// 08:15 cell, so 5 + 15 = 20 minutes. An in at 08:05 records
									// only the entry cell with inExt 5, so count 1 and inExtSum 5
									// give 5 minutes.
									if (count == 1 && inExtSum > 0)
									{
										param.RowResult_Value[rowIndex] += inExtSum;
									}
									else
									{
										param.RowResult_Value[rowIndex] += count * 60 / PartCount;
									}
									if (valueLevels != null && valueLevels.Rows.Count > 0)
									{
										foreach (DataRow level in valueLevels.Rows)
										{
											if (param.RowResult_Value[rowIndex] >= (double)level["FromValue"] && param.RowResult_Value[rowIndex] <= (double)level["ToValue"])
											{
												param.RowResult_Value[rowIndex] = (double)level["Value"];
												break;
											}
										}
									}
								}
								rowIndex++;
								count = 0;
								cellInRow = 0;
								nextExt = 0;
								inExtSum = 0;
							}
						}
						// The total is the sum of the day values.
						param.Result_Value = 0.0;
						{
							foreach (double rowValue in param.RowResult_Value)
							{
								param.Result_Value += rowValue;
							}
							break;
						}
					}
					// Early leave: inside the depend flag, finds each exit from work, meaning a
					// cell where actual work stops while the next cell still carries the flag, or
					// a cell marked out without in. It collects the matching cells after the exit
					// up to the end of the flag run, and a return to actual work before that end
					// discards them. Day values are cell minutes minus the out minutes stored on
					// the counted cells.
					case 5:
					{
						DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, CalcTemplateGUID);
						int cellInRow = 0;
						int rowIndex = 0;
						long dependFlag = 0L;
						Guid dependOnTimeState = param.m_DependOnTimeState;
						DataRow timeStateRow = DataAccess.DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, dependOnTimeState).Tables[0].Rows[0];
						if (timeStateRow != null)
						{
							dependFlag = (long)timeStateRow["FlagValue"];
						}
						for (int l = 0; l < cellCount; l++)
						{
							bool isExit = false;
							// The last counted cell cannot be an exit, because the test looks one
							// cell ahead.
							if (l < cellCount - 1 && (dependFlag & data.cells[l].Flage) != 0)
							{
								if ((AttendanceBusiness.StandardTimeState.Actual_Work & data.cells[l].Flage) != 0 && (AttendanceBusiness.StandardTimeState.Actual_Work & data.cells[l + 1].Flage) == 0L && (dependFlag & data.cells[l + 1].Flage) != 0)
								{
									isExit = true;
								}
								if (!isExit && data.cells[l].ExceptionOutWithoutin)
								{
									isExit = true;
								}
							}
							if (isExit)
							{
								AttendanceBusiness.CellIndexCollection earlyCells = null;
								earlyCells = new AttendanceBusiness.CellIndexCollection();
								for (int m = l + 1; m < cellCount; m++)
								{
									if ((dependFlag & data.cells[m].Flage) == 0L)
									{
										break;
									}
									if ((AttendanceBusiness.StandardTimeState.Actual_Work & data.cells[m].Flage) != 0L)
									{
										earlyCells.Clear();
										break;
									}
									bool matches = true;
									foreach (AttendanceBusiness.TimeState state in param.RequireStates)
									{
										if ((state.FlagValue & data.cells[m].Flage) == 0L)
										{
											matches = false;
											break;
										}
									}
									if (matches)
									{
										foreach (AttendanceBusiness.TimeState state in param.HostileStates)
										{
											if ((state.FlagValue & data.cells[m].Flage) != 0L)
											{
												matches = false;
												break;
											}
										}
									}
									if (matches)
									{
										AttendanceBusiness.CellIndex cellIndex = new AttendanceBusiness.CellIndex();
										cellIndex.Index = m;
										earlyCells.Add(cellIndex);
									}
								}
								for (int added = 0; added < earlyCells.Count; added++)
								{
									param.Result_Cells.Add(earlyCells[added]);
								}
							}
						}
						int resultPos = 0;
						int outExtSum = 0;
						for (int l = 0; l < cellCount; l++)
						{
							if (param.Result_Cells.Count > resultPos && param.Result_Cells[resultPos].Index == l)
							{
								resultPos++;
								count++;
								outExtSum += data.cells[l].outExt;
							}
							cellInRow++;
							if (cellInRow == cellsPerRow || l == cellCount - 1)
							{
								if ((param.m_LenientMinutes > 0 || param.m_Maximum > 0) && count > 0)
								{
									int minutes = count * 60 / PartCount;
									if (minutes <= param.m_LenientMinutes || (param.m_Maximum > 0 && minutes > param.m_Maximum))
									{
										for (int removed = 0; removed < count; removed++)
										{
											param.Result_Cells.RemoveAt(resultPos - 1);
											resultPos--;
										}
										count = 0;
									}
								}
								if (!data.m_Row[rowIndex].m_OnDay && (param.m_Options & 1) != 0)
								{
									count = 0;
								}
								if (param.m_CondParam != Guid.Empty && count > 0)
								{
									foreach (AttendanceBusiness.Param condParam in attendanceParams.Params)
									{
										if (condParam.GUID != param.m_CondParam)
										{
											continue;
										}
										if (condParam.RowResult_Value == null || condParam.RowResult_Value.Length <= rowIndex)
										{
											break;
										}
										if (param.m_CondType == 1 && condParam.RowResult_Value[rowIndex] == 0.0)
										{
											count = 0;
											outExtSum = 0;
										}
										if (param.m_CondType == 0 && condParam.RowResult_Value[rowIndex] != 0.0)
										{
											count = 0;
											outExtSum = 0;
										}
										break;
									}
								}
								if (count > 0)
								{
									// Example with PartCount 4 and a shift to 17:00: an out at
									// 16:40 puts outExt 10 on the 16:30 cell, so the 16:30 and
									// 16:45 cells count 30 minutes, less 10, giving 20. The limits
									// test the whole-cell minutes before that subtraction.
									param.RowResult_Value[rowIndex] = count * 60 / PartCount;
									param.RowResult_Value[rowIndex] -= outExtSum;
									if (valueLevels != null && valueLevels.Rows.Count > 0)
									{
										foreach (DataRow level in valueLevels.Rows)
										{
											if (param.RowResult_Value[rowIndex] >= (double)level["FromValue"] && param.RowResult_Value[rowIndex] <= (double)level["ToValue"])
											{
												param.RowResult_Value[rowIndex] = (double)level["Value"];
												break;
											}
										}
									}
								}
								rowIndex++;
								count = 0;
								cellInRow = 0;
								outExtSum = 0;
							}
						}
						param.Result_Value = 0.0;
						foreach (double rowValue in param.RowResult_Value)
						{
							param.Result_Value += rowValue;
						}
						break;
					}
					// First or second block: in each day, CalcType 7 collects the matching cells
					// of the first run of depend-flag cells and CalcType 8 those of the second.
					// Runs after the second are ignored, and a run still open at the day's end
					// closes on the day's last cell.
					case 7:
					case 8:
					{
						DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, CalcTemplateGUID);
						int cellInRow = 0;
						int rowIndex = 0;
						long dependFlag = 0L;
						Guid dependOnTimeState = param.m_DependOnTimeState;
						DataRow timeStateRow = DataAccess.DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, dependOnTimeState).Tables[0].Rows[0];
						if (timeStateRow != null)
						{
							dependFlag = (long)timeStateRow["FlagValue"];
						}
						bool firstFound = false;
						bool secondFound = false;
						int firstStart = -1;
						int secondStart = -1;
						int firstEnd = -1;
						int secondEnd = -1;
						int blockCount = 0;
						int cellCounter = 0;
						for (int m = 0; m < cellCount; m++)
						{
							// A run starts where the flag begins and ends before a cell without
							// it; the last counted cell is never examined.
							if (m < cellCount - 1 && (dependFlag & data.cells[m].Flage) != 0)
							{
								if (m == 0 || (dependFlag & data.cells[m - 1].Flage) == 0L)
								{
									if (blockCount == 0)
									{
										firstFound = true;
										firstStart = m;
									}
									if (blockCount == 1)
									{
										secondFound = true;
										secondStart = m;
									}
									blockCount++;
								}
								if ((dependFlag & data.cells[m + 1].Flage) == 0L)
								{
									if (blockCount == 1)
									{
										firstEnd = m;
									}
									if (blockCount == 2)
									{
										secondEnd = m;
									}
								}
							}
							if (cellCounter == cellsPerRow - 1 || m == cellCount - 1)
							{
								if (firstFound && firstEnd == -1)
								{
									firstEnd = m;
								}
								if (secondFound && secondEnd == -1)
								{
									secondEnd = m;
								}
								if (firstFound && param.CalcType == 7)
								{
									AttendanceBusiness.CellIndexCollection blockCells = null;
									blockCells = new AttendanceBusiness.CellIndexCollection();
									for (int n = firstStart; n <= firstEnd; n++)
									{
										if ((dependFlag & data.cells[n].Flage) == 0L)
										{
											break;
										}
										bool matches = true;
										foreach (AttendanceBusiness.TimeState state in param.RequireStates)
										{
											if ((state.FlagValue & data.cells[n].Flage) == 0L)
											{
												matches = false;
												break;
											}
										}
										if (matches)
										{
											foreach (AttendanceBusiness.TimeState state in param.HostileStates)
											{
												if ((state.FlagValue & data.cells[n].Flage) != 0L)
												{
													matches = false;
													break;
												}
											}
										}
										if (matches)
										{
											AttendanceBusiness.CellIndex cellIndex = new AttendanceBusiness.CellIndex();
											cellIndex.Index = n;
											blockCells.Add(cellIndex);
										}
									}
									for (int added = 0; added < blockCells.Count; added++)
									{
										param.Result_Cells.Add(blockCells[added]);
									}
								}
								if (secondFound && param.CalcType == 8)
								{
									AttendanceBusiness.CellIndexCollection blockCells = null;
									blockCells = new AttendanceBusiness.CellIndexCollection();
									for (int n = secondStart; n <= secondEnd; n++)
									{
										if ((dependFlag & data.cells[n].Flage) == 0L)
										{
											break;
										}
										bool matches = true;
										foreach (AttendanceBusiness.TimeState state in param.RequireStates)
										{
											if ((state.FlagValue & data.cells[n].Flage) == 0L)
											{
												matches = false;
												break;
											}
										}
										if (matches)
										{
											foreach (AttendanceBusiness.TimeState state in param.HostileStates)
											{
												if ((state.FlagValue & data.cells[n].Flage) != 0L)
												{
													matches = false;
													break;
												}
											}
										}
										if (matches)
										{
											AttendanceBusiness.CellIndex cellIndex = new AttendanceBusiness.CellIndex();
											cellIndex.Index = n;
											blockCells.Add(cellIndex);
										}
									}
									for (int added = 0; added < blockCells.Count; added++)
									{
										param.Result_Cells.Add(blockCells[added]);
									}
								}
								cellCounter = -1;
								firstFound = false;
								secondFound = false;
								firstStart = -1;
								secondStart = -1;
								firstEnd = -1;
								secondEnd = -1;
								blockCount = 0;
							}
							cellCounter++;
						}
						int resultPos = 0;
						for (int m = 0; m < cellCount; m++)
						{
							if (param.Result_Cells.Count > resultPos && param.Result_Cells[resultPos].Index == m)
							{
								resultPos++;
								count++;
							}
							cellInRow++;
							if (cellInRow == cellsPerRow || m == cellCount - 1)
							{
								if ((param.m_LenientMinutes > 0 || param.m_Maximum > 0) && count > 0)
								{
									int minutes = count * 60 / PartCount;
									if (minutes <= param.m_LenientMinutes || (param.m_Maximum > 0 && minutes > param.m_Maximum))
									{
										for (int removed = 0; removed < count; removed++)
										{
											param.Result_Cells.RemoveAt(resultPos - 1);
											resultPos--;
										}
										count = 0;
									}
								}
								// Off-day and condition removals take cells from the end of
								// Result_Cells, where this day's cells are.
								if (!data.m_Row[rowIndex].m_OnDay && (param.m_Options & 1) != 0)
								{
									for (int removed = 0; removed < count; removed++)
									{
										param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
									}
									count = 0;
								}
								// Here the condition keeps the day only when the condition
								// parameter's value for it is nonzero, whatever m_CondType holds.
								if (param.m_CondParam != Guid.Empty && count > 0)
								{
									foreach (AttendanceBusiness.Param condParam in attendanceParams.Params)
									{
										if (condParam.GUID == param.m_CondParam)
										{
											if (condParam.RowResult_Value == null || condParam.RowResult_Value.Length <= rowIndex)
												break;
											if (condParam.RowResult_Value[rowIndex] == 0.0)
											{
												for (int removed = 0; removed < count; removed++)
												{
													param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
												}
												count = 0;
											}
											break;
										}
									}
								}
								if (count > 0)
								{
									param.RowResult_Value[rowIndex] = count * 60 / PartCount;
									if (valueLevels != null && valueLevels.Rows.Count > 0)
									{
										foreach (DataRow level in valueLevels.Rows)
										{
											if (param.RowResult_Value[rowIndex] >= (double)level["FromValue"] && param.RowResult_Value[rowIndex] <= (double)level["ToValue"])
											{
												param.RowResult_Value[rowIndex] = (double)level["Value"];
												break;
											}
										}
									}
								}
								rowIndex++;
								count = 0;
								cellInRow = 0;
							}
						}
						// The total is all kept cells in minutes, or the sum of the day values
						// when value levels apply.
						int minPerPart = 60 / PartCount;
						param.Result_Value = param.Result_Cells.Count * minPerPart;
						if (valueLevels != null && valueLevels.Rows.Count > 0)
						{
							param.Result_Value = 0.0;
							foreach (double rowValue in param.RowResult_Value)
							{
								param.Result_Value += rowValue;
							}
						}
						break;
					}
					// Whole-block days: counts the days whose first (CalcType 9) or second
					// (CalcType 10) run of depend-flag cells matches cell by cell. Cells checked
					// before the first failing one are still added to Result_Cells and set the day
					// value to 1. The total is the number of fully matching days, mapped through
					// the value levels.
					case 9:
					case 10:
					{
						DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, CalcTemplateGUID);
						long dependFlag = 0L;
						Guid dependOnTimeState = param.m_DependOnTimeState;
						DataRow timeStateRow = DataAccess.DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, dependOnTimeState).Tables[0].Rows[0];
						if (timeStateRow != null)
						{
							dependFlag = (long)timeStateRow["FlagValue"];
						}
						bool firstFound = false;
						bool secondFound = false;
						int firstStart = -1;
						int secondStart = -1;
						int firstEnd = -1;
						int secondEnd = -1;
						int blockCount = 0;
						int cellCounter = 0;
						int matchedDays = 0;
						int rowIndex = 0;
						for (int m = 0; m < cellCount; m++)
						{
							if (m < cellCount - 1 && (dependFlag & data.cells[m].Flage) != 0)
							{
								if (m == 0 || (dependFlag & data.cells[m - 1].Flage) == 0L)
								{
									if (blockCount == 0)
									{
										firstFound = true;
										firstStart = m;
									}
									if (blockCount == 1)
									{
										secondFound = true;
										secondStart = m;
									}
									blockCount++;
								}
								if ((dependFlag & data.cells[m + 1].Flage) == 0L)
								{
									if (blockCount == 1)
									{
										firstEnd = m;
									}
									if (blockCount == 2)
									{
										secondEnd = m;
									}
								}
							}
							if (cellCounter == cellsPerRow - 1 || m == cellCount - 1)
							{
								if (firstFound && firstEnd == -1)
								{
									firstEnd = m;
								}
								if (secondFound && secondEnd == -1)
								{
									secondEnd = m;
								}
								if (firstFound && param.CalcType == 9)
								{
									bool allMatch = true;
									for (int n = firstStart; n <= firstEnd; n++)
									{
										for (int repeat = firstStart; repeat <= firstEnd; repeat++)
										{
											bool matches = true;
											foreach (AttendanceBusiness.TimeState state in param.RequireStates)
											{
												if ((state.FlagValue & data.cells[n].Flage) == 0L)
												{
													matches = false;
													break;
												}
											}
											if (matches)
											{
												foreach (AttendanceBusiness.TimeState state in param.HostileStates)
												{
													if ((state.FlagValue & data.cells[n].Flage) != 0L)
													{
														matches = false;
														break;
													}
												}
											}
											if (!matches)
											{
												allMatch = false;
												break;
											}
										}
										if (allMatch)
										{
											AttendanceBusiness.CellIndex cellIndex = new AttendanceBusiness.CellIndex();
											cellIndex.Index = n;
											param.Result_Cells.Add(cellIndex);
											param.RowResult_Value[rowIndex] = 1.0;
										}
									}
									// For CalcType 9, a condition parameter with value 0 for the
									// day clears Result_Cells, zeroes the day value and leaves the
									// day uncounted.
									if (param.RowResult_Value[rowIndex] == 1.0 && param.m_CondParam != Guid.Empty)
									{
										foreach (AttendanceBusiness.Param condParam in attendanceParams.Params)
										{
											if (condParam.GUID == param.m_CondParam)
											{
												if (condParam.RowResult_Value == null || condParam.RowResult_Value.Length <= rowIndex)
													break;
												if (condParam.RowResult_Value[rowIndex] == 0.0)
												{
													param.Result_Cells.Clear();
													allMatch = false;
													param.RowResult_Value[rowIndex] = 0.0;
												}
												break;
											}
										}
									}
									if (allMatch)
									{
										matchedDays++;
									}
									param.Result_Value = matchedDays;
								}
								if (secondFound && param.CalcType == 10)
								{
									bool allMatch = true;
									for (int n = secondStart; n <= secondEnd; n++)
									{
										for (int repeat = firstStart; repeat <= firstEnd; repeat++)
										{
											bool matches = true;
											foreach (AttendanceBusiness.TimeState state in param.RequireStates)
											{
												if ((state.FlagValue & data.cells[n].Flage) == 0L)
												{
													matches = false;
													break;
												}
											}
											if (matches)
											{
												foreach (AttendanceBusiness.TimeState state in param.HostileStates)
												{
													if ((state.FlagValue & data.cells[n].Flage) != 0L)
													{
														matches = false;
														break;
													}
												}
											}
											if (!matches)
											{
												allMatch = false;
												break;
											}
										}
										if (allMatch)
										{
											AttendanceBusiness.CellIndex cellIndex = new AttendanceBusiness.CellIndex();
											cellIndex.Index = n;
											param.Result_Cells.Add(cellIndex);
											param.RowResult_Value[rowIndex] = 1.0;
										}
									}
									if (allMatch)
									{
										matchedDays++;
									}
									param.Result_Value = matchedDays;
								}
								cellCounter = -1;
								rowIndex++;
								firstFound = false;
								secondFound = false;
								firstStart = -1;
								secondStart = -1;
								firstEnd = -1;
								secondEnd = -1;
								blockCount = 0;
							}
							cellCounter++;
						}
						if (valueLevels != null && valueLevels.Rows.Count > 0)
						{
							foreach (DataRow level in valueLevels.Rows)
							{
								if (param.Result_Value >= (double)level["FromValue"] && param.Result_Value <= (double)level["ToValue"])
								{
									param.Result_Value = (double)level["Value"];
									break;
								}
							}
						}
						break;
					}
					// Types 11 to 16 count days with half a punch pair in the day's In/Out fields:
					// 11 is In1 without Out1, 12 Out1 without In1 and 13 either, and 14 to 16 do
					// the same for the second pair. Here only the device-state and range pairing
					// methods fill these fields. The loops run over every day and add to the
					// current total.
					case 11:
					{
						for (int l = 0; l < param.RowResult_Value.Length; l++)
						{
							if (data.m_Row[l].m_In1.HasValue && !data.m_Row[l].m_Out1.HasValue)
							{
								param.RowResult_Value[l] = 1.0;
							}
							param.Result_Value += param.RowResult_Value[l];
						}
						break;
					}
					case 12:
					{
						for (int l = 0; l < param.RowResult_Value.Length; l++)
						{
							if (!data.m_Row[l].m_In1.HasValue && data.m_Row[l].m_Out1.HasValue)
							{
								param.RowResult_Value[l] = 1.0;
							}
							param.Result_Value += param.RowResult_Value[l];
						}
						break;
					}
					case 13:
					{
						for (int l = 0; l < param.RowResult_Value.Length; l++)
						{
							if ((!data.m_Row[l].m_In1.HasValue && data.m_Row[l].m_Out1.HasValue) || (data.m_Row[l].m_In1.HasValue && !data.m_Row[l].m_Out1.HasValue))
							{
								param.RowResult_Value[l] = 1.0;
							}
							param.Result_Value += param.RowResult_Value[l];
						}
						break;
					}
					case 14:
					{
						for (int l = 0; l < param.RowResult_Value.Length; l++)
						{
							if (data.m_Row[l].m_In2.HasValue && !data.m_Row[l].m_Out2.HasValue)
							{
								param.RowResult_Value[l] = 1.0;
							}
							param.Result_Value += param.RowResult_Value[l];
						}
						break;
					}
					case 15:
					{
						for (int l = 0; l < param.RowResult_Value.Length; l++)
						{
							if (!data.m_Row[l].m_In2.HasValue && data.m_Row[l].m_Out2.HasValue)
							{
								param.RowResult_Value[l] = 1.0;
							}
							param.Result_Value += param.RowResult_Value[l];
						}
						break;
					}
					case 16:
					{
						for (int l = 0; l < param.RowResult_Value.Length; l++)
						{
							if ((!data.m_Row[l].m_In2.HasValue && data.m_Row[l].m_Out2.HasValue) || (data.m_Row[l].m_In2.HasValue && !data.m_Row[l].m_Out2.HasValue))
							{
								param.RowResult_Value[l] = 1.0;
							}
							param.Result_Value += param.RowResult_Value[l];
						}
						break;
					}
					// CalcType 17 evaluates the parameter's formula day by day, and CalcType 6
					// applies its operator list.
					case 17:
						CalcByFormula_Daily(param, attendanceParams, CalcTemplateGUID);
						break;
					case 6:
						CalcByFunction(param, attendanceParams, CalcTemplateGUID);
						break;
					}
					break;
				}
				// Types 12 and 13 read a stored value for each day's date and add up the days.
				case 13:
				{
					for (int l = 0; l < param.RowResult_Value.Length; l++)
					{
						param.RowResult_Value[l] = AttendanceParamData.GetDayEmpAttendanceParamValue(EmpGUID, param.GUID, GetDateOfRow(l, StartDate));
						param.Result_Value += param.RowResult_Value[l];
					}
					break;
				}
				case 12:
				{
					for (int l = 0; l < param.RowResult_Value.Length; l++)
					{
						param.RowResult_Value[l] = AttendanceParamData.GetDayEmpAttendanceParamValue(EmpGUID, param.GUID, GetDateOfRow(l, StartDate));
						param.Result_Value += param.RowResult_Value[l];
					}
					break;
				}
				// Types 14, 16, 21 and 22 set each day to 1 or 0 for an on day, an off day, a day
				// before hiring and a day after stopping, then total the days.
				case 14:
				{
					for (int l = 0; l < param.RowResult_Value.Length; l++)
					{
						param.RowResult_Value[l] = (data.m_Row[l].m_OnDay ? 1 : 0);
						param.Result_Value += param.RowResult_Value[l];
					}
					break;
				}
				case 16:
				{
					for (int l = 0; l < param.RowResult_Value.Length; l++)
					{
						param.RowResult_Value[l] = ((!data.m_Row[l].m_OnDay) ? 1 : 0);
						param.Result_Value += param.RowResult_Value[l];
					}
					break;
				}
				case 21:
				{
					for (int l = 0; l < param.RowResult_Value.Length; l++)
					{
						param.RowResult_Value[l] = ((data.m_Row[l].m_DayState == DayState.BeforHiring) ? 1 : 0);
						param.Result_Value += param.RowResult_Value[l];
					}
					break;
				}
				case 22:
				{
					for (int l = 0; l < param.RowResult_Value.Length; l++)
					{
						param.RowResult_Value[l] = ((data.m_Row[l].m_DayState == DayState.AfterStopping) ? 1 : 0);
						param.Result_Value += param.RowResult_Value[l];
					}
					break;
				}
				// Leave balance at the last on day: counts back from the original end date one day
				// for each trailing off day. Example: a period ending on the 31st whose last two
				// days are off gives the 29th. When that date is not after StartDate, the balance
				// is 0.
				case 23:
				{
					DateTime lastOnDate = m_OrginalEndDate;
					for (int l = param.RowResult_Value.Length; l > 0; l--)
					{
						if (data.m_Row[l - 1].m_OnDay)
						{
							break;
						}
						lastOnDate = lastOnDate.AddDays(-1.0);
					}
					if (lastOnDate <= StartDate)
					{
						param.Result_Value = 0.0;
					}
					else
					{
						double balance = DataAccess.Leaves.GetLeavesBalanceOfEmployee(param.m_DependOnTimeState, EmpGUID, lastOnDate);
						param.Result_Value = balance;
					}
					break;
				}
				// Types 15 and 17 to 20 are filled by CalcEmpMonthWorkSalParam.
				case 15:
				case 17:
				case 18:
				case 19:
				case 20:
					break;
				}
				// Accumulative parameters add their stored accumulated value, passing
				// m_AccumYearly, after the day and level steps. ValueType 2 results are then
				// rounded by AroundedParamValue.
				if (param.m_Accumulative == 1)
				{
					param.Result_Value += AttendanceParamData.GetAccumulativeValue(param.GUID, EmpGUID, MonthGUID, param.m_AccumYearly);
				}
				if (param.ValueType == 2)
				{
					param.Result_Value = AroundedParamValue(param);
				}
			}
			return attendanceParams;
		}
		/// <summary>
		/// Fills parameters taken from outside the grid: custom and previous-month values, salary,
		/// insurance, compensation, discount, reward and penalty amounts, loan payments, formulas
		/// and functions, day on/off counts and service length. For types 4 to 10, ValueType 0
		/// values are multiplied by 60, matching the division by 60 applied when a ValueType 2
		/// parameter reads a ValueType 0 one. Accumulation and rounding then follow for every
		/// parameter in the list, as in CalcEmpMonthWorkAttParam.
		/// </summary>
		public bool CalcEmpMonthWorkSalParam(ref AttendanceBusiness.AttendanceParams attParams)
		{
			// Uses the employee's first template, without the second-template switch that
			// CalcEmpMonthWorkAttParam applies.
			Guid calcTemplateGUID = (Guid)DataAccess.DbTools.GetRec("Employee", EmpGUID).Tables[0].Rows[0]["CalcTemplateGUID"];
			foreach (AttendanceBusiness.Param param in attParams.Params)
			{
				switch (param.Type)
				{
				// Type 0 reads the stored custom value for StartDate up to one millisecond before
				// EndDate.
				case 0:
				{
					bool paramFromMonthCard = false;
					DateTime fromDate = StartDate;
					DateTime toDate = EndDate.AddMilliseconds(-1.0);
					param.Result_Value = AttendanceParamData.GetCustomParamValueOfEmployee(param.GUID, MonthGUID, EmpGUID, out paramFromMonthCard, fromDate, toDate);
					// A month-card value with CalcType 6 becomes the starting value that the
					// operator list builds on.
					if (paramFromMonthCard && param.CalcType == 6)
					{
						CalcByFunction(param, attParams, calcTemplateGUID);
						param.CalcType = 6;
					}
					break;
				}
				case 10:
				{
					bool custom = false;
					param.Result_Value = AttendanceParamData.GetParamValueOfEmployeeOfPrevMonth(param.GUID, MonthGUID, EmpGUID, out custom);
					if (param.ValueType == 0)
					{
						param.Result_Value *= 60.0;
					}
					break;
				}
				case 4:
					param.Result_Value = EmpInfo.prcEmpGetSalaryVal(EmpGUID, EndDate);
					if (param.ValueType == 0)
					{
						param.Result_Value *= 60.0;
					}
					break;
				case 5:
					param.Result_Value = EmpInfo.prcEmpGetSocialInsuranceSalaryVal(EmpGUID, EndDate);
					if (param.ValueType == 0)
					{
						param.Result_Value *= 60.0;
					}
					break;
				case 6:
					param.Result_Value = EmpInfo.prcEmpGetCompensationVal(param.GUID, EmpGUID, EndDate);
					if (param.ValueType == 0)
					{
						param.Result_Value *= 60.0;
					}
					break;
				case 7:
					param.Result_Value = EmpInfo.prcEmpGetDiscountVal(param.GUID, EmpGUID, EndDate);
					if (param.ValueType == 0)
					{
						param.Result_Value *= 60.0;
					}
					break;
				case 8:
					param.Result_Value = EmpInfo.prcEmpMonthParamGetRewardVal(param.GUID, EmpGUID, MonthGUID);
					if (param.ValueType == 0)
					{
						param.Result_Value *= 60.0;
					}
					break;
				case 9:
					param.Result_Value = EmpInfo.prcEmpMonthParamGetPenaltyVal(param.GUID, EmpGUID, MonthGUID);
					if (param.ValueType == 0)
					{
						param.Result_Value *= 60.0;
					}
					break;
				// The loan types also return the loans they found through param.Loans; type 11
				// looks up by m_ArroundParam.
				case 3:
					param.Result_Value = LoanManagement.getLoanMonthPayment(EmpGUID, param.GUID, MonthGUID, out param.Loans);
					break;
				case 11:
					param.Result_Value = LoanManagement.getLoanBalanceMonthPayment(EmpGUID, param.m_ArroundParam, MonthGUID, out param.Loans);
					break;
				// Type 2 is computed only from other parameters, by operator list (6) or formula
				// (17); other CalcTypes change nothing here.
				case 2:
					switch (param.CalcType)
					{
					case 6:
						CalcByFunction(param, attParams, calcTemplateGUID);
						break;
					case 17:
						CalcByFormula(param, attParams, calcTemplateGUID);
						break;
					}
					break;
				// Types 15 and 17 take the day-on or day-off count from the first result row for
				// the parameter's period.
				case 15:
				{
					DataTable days = AttendanceParamData.prcEmpMonthParamGetDays_ON_OFF(param.m_ArroundParam, EmpGUID, MonthGUID, StartDate, EndDate, param.Type);
					param.Result_Value = (int)days.Rows[0]["DaysOn"];
					break;
				}
				case 17:
				{
					DataTable days = AttendanceParamData.prcEmpMonthParamGetDays_ON_OFF(param.m_ArroundParam, EmpGUID, MonthGUID, StartDate, EndDate, param.Type);
					param.Result_Value = (int)days.Rows[0]["DaysOff"];
					break;
				}
				// Service length: types 18, 19 and 20 take the days, months and years parts; with
				// no service row they get 0.
				case 18:
				case 19:
				case 20:
				{
					double years = 0.0;
					double months = 0.0;
					double dayCount = 0.0;
					DataRow serviceInfo = AttendanceParamData.prc_EmpGetEmpServiceInfo(param.m_ArroundParam, EmpGUID, MonthGUID, StartDate, EndDate, param.Type);
					if (serviceInfo != null)
					{
						years = (int)serviceInfo["Years"];
						months = (int)serviceInfo["Months"];
						dayCount = (int)serviceInfo["Days"];
					}
					switch (param.Type)
					{
					case 18:
						param.Result_Value = dayCount;
						break;
					case 19:
						param.Result_Value = months;
						break;
					case 20:
						param.Result_Value = years;
						break;
					}
					break;
				}
				}
				if (param.m_Accumulative == 1)
				{
					param.Result_Value += AttendanceParamData.GetAccumulativeValue(param.GUID, EmpGUID, MonthGUID, param.m_AccumYearly);
				}
				if (param.ValueType == 2)
				{
					param.Result_Value = AroundedParamValue(param);
				}
			}
			return true;
		}
		/// <summary>
		/// Applies the parameter's operator list from left to right, without precedence, to its
		/// current total, then the same operators to each day value. Each operand is a constant or
		/// another parameter's value, divided by 60 when that parameter is ValueType 0 and this one
		/// ValueType 2. Negative results clamp to 0 unless m_Nigative is set, and value levels then
		/// replace or tier the result. Example: a start of 0 with + A (A = 30) and then * 2 gives
		/// 60.
		/// </summary>
		private void CalcByFunction(AttendanceBusiness.Param param, AttendanceBusiness.AttendanceParams attParams, Guid calcTemplateGUID)
		{
			DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
			foreach (AttendanceParamData.OperatorParam @operator in AttendanceParamData.GetOperators(param.GUID, calcTemplateGUID))
			{
				double value = @operator.customeVal;
				int paramIndex = -1;
				int index;
				// Operand lookup by GUID: the first matching parameter supplies its total, and no
				// match leaves the operator's constant.
				for (index = 0; index < attParams.Params.Count; index++)
				{
					if (@operator.guidNode != attParams.Params[index].GUID)
					{
						continue;
					}
					if (attParams.Params[index].ValueType == 0 && param.ValueType == 2)
					{
						value = attParams.Params[index].Result_Value / 60.0;
					}
					else
					{
						value = attParams.Params[index].Result_Value;
					}
					paramIndex = index;
					break;
				}
				switch (@operator.m_op)
				{
				case AttendanceParamData.Operators.Plus:
					param.Result_Value += value;
					break;
				case AttendanceParamData.Operators.Minus:
					param.Result_Value -= value;
					break;
				case AttendanceParamData.Operators.Mult:
					param.Result_Value *= value;
					break;
				case AttendanceParamData.Operators.Div:
					// Division by zero gives 0 instead of failing.
					if (value != 0.0)
					{
						param.Result_Value /= value;
					}
					else
					{
						param.Result_Value = 0.0;
					}
					break;
				}
				// For day values, the operand is the referenced parameter's value for that day, or
				// its total when that day is 0 and the parameter is Type 0. Without day values,
				// the total or constant found above is used for every day.
				for (int i = 0; i < param.RowResult_Value.Length; i++)
				{
					if (paramIndex >= 0 && attParams.Params[paramIndex].RowResult_Value != null && attParams.Params[paramIndex].RowResult_Value.Length != 0)
					{
						double rowValue = attParams.Params[paramIndex].RowResult_Value[i];
						if (rowValue == 0.0 && attParams.Params[paramIndex].Type == 0)
						{
							rowValue = attParams.Params[paramIndex].Result_Value;
						}
						value = rowValue;
						if (attParams.Params[paramIndex].ValueType == 0 && param.ValueType == 2)
						{
							value /= 60.0;
						}
					}
					switch (@operator.m_op)
					{
					case AttendanceParamData.Operators.Plus:
						param.RowResult_Value[i] += value;
						break;
					case AttendanceParamData.Operators.Minus:
						param.RowResult_Value[i] -= value;
						break;
					case AttendanceParamData.Operators.Mult:
						param.RowResult_Value[i] *= value;
						break;
					case AttendanceParamData.Operators.Div:
						if (value != 0.0)
						{
							param.RowResult_Value[i] /= value;
						}
						else
						{
							param.RowResult_Value[i] = 0.0;
						}
						break;
					}
				}
			}
			// Negative totals and day values become 0 unless m_Nigative allows them.
			if (param.Result_Value < 0.0 && param.m_Nigative == 0)
			{
				param.Result_Value = 0.0;
			}
			double sum = 0.0;
			for (int j = 0; j < param.RowResult_Value.Length; j++)
			{
				if (param.RowResult_Value[j] < 0.0 && param.m_Nigative == 0)
				{
					param.RowResult_Value[j] = 0.0;
				}
				sum += param.RowResult_Value[j];
			}
			// Day-based parameters with ValueType 0 or 2 take the sum of their days as total,
			// replacing the operator result.
			if (param.Type == 1 && (param.ValueType == 0 || param.ValueType == 2))
			{
				param.Result_Value = sum;
			}
			if (valueLevels == null || valueLevels.Rows.Count <= 0)
			{
				return;
			}
			// Types 2 and 0 with ValueType 2 use the levels as tiers, pricing each slice of the
			// total at its level's Value; other value types take the first level that holds the
			// total.
			if (param.Type == 2 || param.Type == 0)
			{
				if (param.ValueType == 2)
				{
					// Example with levels 0 to 10 at 2 and 10 to 20 at 3, and a total of 15: the
					// first slice is 10 - 0 = 10, worth 20, leaving 5, and the second takes the
					// remaining 5, worth 15, so the result is 35. The levels must be in ascending,
					// adjoining order.
					double remaining = param.Result_Value;
					double slice = 0.0;
					double sliceValue = 0.0;
					double total = 0.0;
					double consumed = 0.0;
					foreach (DataRow row in valueLevels.Rows)
					{
						if (param.Result_Value <= (double)row["FromValue"])
						{
							continue;
						}
						if (param.Result_Value < (double)row["ToValue"])
						{
							slice = remaining;
						}
						else
						{
							slice = (double)row["ToValue"] - consumed;
						}
						sliceValue = slice * (double)row["Value"];
						total += sliceValue;
						remaining = param.Result_Value - (double)row["ToValue"];
						consumed += slice;
					}
					param.Result_Value = total;
				}
				else
				{
					foreach (DataRow row2 in valueLevels.Rows)
					{
						if (param.Result_Value >= (double)row2["FromValue"] && param.Result_Value <= (double)row2["ToValue"])
						{
							param.Result_Value = (double)row2["Value"];
							break;
						}
					}
				}
			}
			// Type 1 maps each day value through the levels and totals the days.
			if (param.Type != 1)
			{
				return;
			}
			for (int k = 0; k < param.RowResult_Value.Length; k++)
			{
				foreach (DataRow row3 in valueLevels.Rows)
				{
					if (param.RowResult_Value[k] >= (double)row3["FromValue"] && param.RowResult_Value[k] <= (double)row3["ToValue"])
					{
						param.RowResult_Value[k] = (double)row3["Value"];
						break;
					}
				}
			}
			param.Result_Value = 0.0;
			double[] rowResult_Value = param.RowResult_Value;
			foreach (double rowTotal in rowResult_Value)
			{
				param.Result_Value += rowTotal;
			}
		}
		/// <summary>
		/// Evaluates a comparison formula. The first operand is kept, each later operand is
		/// compared with it by its own operator, and the last comparison decides: [A, &gt; B, &lt;
		/// C] returns A &lt; C. Fewer than two operands give true, and a non-comparison operator
		/// leaves the previous result.
		/// </summary>
		private bool CalcLogicalTest(AttendanceParamData.Formula formula, AttendanceBusiness.AttendanceParams attParams, AttendanceBusiness.Param param)
		{
			bool result = true;
			double first = 0.0;
			bool hasFirst = false;
			foreach (AttendanceParamData.OperatorParam operatorParam in formula.m_OperatorParams)
			{
				Guid guidNode = operatorParam.guidNode;
				double value = 0.0;
				// Operands may be nested formulas, another parameter's total, a general value for
				// this employee and month, or a constant when no GUID is given.
				if (operatorParam.m_Type == AttendanceParamData.OperatorParamType.SupFormula || operatorParam.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
				{
					value = CalcOp(operatorParam, attParams, param);
				}
				else if (guidNode != Guid.Empty)
				{
					switch (operatorParam.m_Type)
					{
					case AttendanceParamData.OperatorParamType.ParamValue:
						for (int i = 0; i < attParams.Params.Count; i++)
						{
							if (guidNode == attParams.Params[i].GUID)
							{
								if (attParams.Params[i].ValueType == 0 && param.ValueType == 2)
								{
									value = attParams.Params[i].Result_Value / 60.0;
								}
								else
								{
									value = attParams.Params[i].Result_Value;
								}
								break;
							}
						}
						break;
					case AttendanceParamData.OperatorParamType.GeneralValue:
					{
						bool paramFromMonthCard = false;
						value = AttendanceParamData.GetGlobalParamValueOfEmployee(operatorParam.guidNode, MonthGUID, EmpGUID, out paramFromMonthCard);
						break;
					}
					}
				}
				else
				{
					value = operatorParam.customeVal;
				}
				// The first operand's own operator is not used.
				if (!hasFirst)
				{
					hasFirst = true;
					first = value;
					continue;
				}
				switch (operatorParam.m_op)
				{
				case AttendanceParamData.Operators.Equal:
					result = ((value == first) ? true : false);
					break;
				case AttendanceParamData.Operators.NotEqual:
					result = ((value != first) ? true : false);
					break;
				case AttendanceParamData.Operators.LessThan:
					result = ((first < value) ? true : false);
					break;
				case AttendanceParamData.Operators.LessThanOrEqual:
					result = ((first <= value) ? true : false);
					break;
				case AttendanceParamData.Operators.GreaterThan:
					result = ((first > value) ? true : false);
					break;
				case AttendanceParamData.Operators.GreaterThanOrEqual:
					result = ((first >= value) ? true : false);
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// Same comparison as CalcLogicalTest, but parameter operands read their value for day
		/// RowIndex, and a parameter without day values gives 0.
		/// </summary>
		private bool CalcLogicalTest_Daily(AttendanceParamData.Formula formula, AttendanceBusiness.AttendanceParams attParams, AttendanceBusiness.Param param, int RowIndex)
		{
			bool result = true;
			double first = 0.0;
			bool hasFirst = false;
			foreach (AttendanceParamData.OperatorParam operatorParam in formula.m_OperatorParams)
			{
				Guid guidNode = operatorParam.guidNode;
				double value = 0.0;
				if (operatorParam.m_Type == AttendanceParamData.OperatorParamType.SupFormula || operatorParam.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
				{
					value = CalcOp_Daily(operatorParam, attParams, param, RowIndex);
				}
				else if (guidNode != Guid.Empty)
				{
					switch (operatorParam.m_Type)
					{
					case AttendanceParamData.OperatorParamType.ParamValue:
						for (int i = 0; i < attParams.Params.Count; i++)
						{
							if (guidNode == attParams.Params[i].GUID && attParams.Params[i].RowResult_Value != null)
							{
								if (attParams.Params[i].ValueType == 0 && param.ValueType == 2)
								{
									value = attParams.Params[i].RowResult_Value[RowIndex] / 60.0;
								}
								else
								{
									value = attParams.Params[i].RowResult_Value[RowIndex];
								}
								break;
							}
						}
						break;
					case AttendanceParamData.OperatorParamType.GeneralValue:
					{
						bool paramFromMonthCard = false;
						value = AttendanceParamData.GetGlobalParamValueOfEmployee(operatorParam.guidNode, MonthGUID, EmpGUID, out paramFromMonthCard);
						break;
					}
					}
				}
				else
				{
					value = operatorParam.customeVal;
				}
				if (!hasFirst)
				{
					hasFirst = true;
					first = value;
					continue;
				}
				switch (operatorParam.m_op)
				{
				case AttendanceParamData.Operators.Equal:
					result = ((value == first) ? true : false);
					break;
				case AttendanceParamData.Operators.NotEqual:
					result = ((value != first) ? true : false);
					break;
				case AttendanceParamData.Operators.LessThan:
					result = ((first < value) ? true : false);
					break;
				case AttendanceParamData.Operators.LessThanOrEqual:
					result = ((first <= value) ? true : false);
					break;
				case AttendanceParamData.Operators.GreaterThan:
					result = ((first > value) ? true : false);
					break;
				case AttendanceParamData.Operators.GreaterThanOrEqual:
					result = ((first >= value) ? true : false);
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// Evaluates one operand recursively. A sub formula, or the true or false branch that a
		/// conditional formula picks through CalcLogicalTest, is folded left to right from 0, so
		/// its first operand normally carries Plus: [+5, *3] gives 15, while [*5, +3] gives 3. A
		/// leaf is another parameter's total, a general value or a constant.
		/// </summary>
		private double CalcOp(AttendanceParamData.OperatorParam formulaItem, AttendanceBusiness.AttendanceParams attParams, AttendanceBusiness.Param param)
		{
			double result = 0.0;
			if (formulaItem.m_Type == AttendanceParamData.OperatorParamType.SupFormula || formulaItem.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
			{
				AttendanceParamData.Formula formula = null;
				if (formulaItem.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
				{
					formula = ((!CalcLogicalTest(formulaItem.m_CondFormula, attParams, param)) ? formulaItem.m_FalseFormula : formulaItem.m_TrueFormula);
				}
				else
				{
					formula = formulaItem.m_TrueFormula;
				}
				foreach (AttendanceParamData.OperatorParam operatorParam in formula.m_OperatorParams)
				{
					double value = 0.0;
					value = CalcOp(operatorParam, attParams, param);
					switch (operatorParam.m_op)
					{
					case AttendanceParamData.Operators.Plus:
						result += value;
						break;
					case AttendanceParamData.Operators.Minus:
						result -= value;
						break;
					case AttendanceParamData.Operators.Mult:
						result *= value;
						break;
					case AttendanceParamData.Operators.Div:
						if (value != 0.0)
						{
							result /= value;
						}
						else
						{
							result = 0.0;
						}
						break;
					}
				}
			}
			else
			{
				double value = 0.0;
				Guid guidNode = formulaItem.guidNode;
				if (guidNode != Guid.Empty)
				{
					switch (formulaItem.m_Type)
					{
					case AttendanceParamData.OperatorParamType.ParamValue:
						for (int i = 0; i < attParams.Params.Count; i++)
						{
							if (guidNode == attParams.Params[i].GUID)
							{
								if (attParams.Params[i].ValueType == 0 && param.ValueType == 2)
								{
									value = attParams.Params[i].Result_Value / 60.0;
								}
								else
								{
									value = attParams.Params[i].Result_Value;
								}
								break;
							}
						}
						break;
					case AttendanceParamData.OperatorParamType.GeneralValue:
					{
						bool paramFromMonthCard = false;
						value = AttendanceParamData.GetGlobalParamValueOfEmployee(formulaItem.guidNode, MonthGUID, EmpGUID, out paramFromMonthCard);
						break;
					}
					}
				}
				else
				{
					value = formulaItem.customeVal;
				}
				result = value;
			}
			return result;
		}
		/// <summary>
		/// Same as CalcOp, with parameter operands read for day RowIndex and conditions evaluated
		/// through CalcLogicalTest_Daily.
		/// </summary>
		private double CalcOp_Daily(AttendanceParamData.OperatorParam formulaItem, AttendanceBusiness.AttendanceParams attParams, AttendanceBusiness.Param param, int RowIndex)
		{
			double result = 0.0;
			if (formulaItem.m_Type == AttendanceParamData.OperatorParamType.SupFormula || formulaItem.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
			{
				AttendanceParamData.Formula formula = null;
				if (formulaItem.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
				{
					formula = ((!CalcLogicalTest_Daily(formulaItem.m_CondFormula, attParams, param, RowIndex)) ? formulaItem.m_FalseFormula : formulaItem.m_TrueFormula);
				}
				else
				{
					formula = formulaItem.m_TrueFormula;
				}
				foreach (AttendanceParamData.OperatorParam operatorParam in formula.m_OperatorParams)
				{
					double value = 0.0;
					value = CalcOp_Daily(operatorParam, attParams, param, RowIndex);
					switch (operatorParam.m_op)
					{
					case AttendanceParamData.Operators.Plus:
						result += value;
						break;
					case AttendanceParamData.Operators.Minus:
						result -= value;
						break;
					case AttendanceParamData.Operators.Mult:
						result *= value;
						break;
					case AttendanceParamData.Operators.Div:
						if (value != 0.0)
						{
							result /= value;
						}
						else
						{
							result = 0.0;
						}
						break;
					}
				}
			}
			else
			{
				double value = 0.0;
				Guid guidNode = formulaItem.guidNode;
				if (guidNode != Guid.Empty)
				{
					switch (formulaItem.m_Type)
					{
					case AttendanceParamData.OperatorParamType.ParamValue:
						for (int i = 0; i < attParams.Params.Count; i++)
						{
							if (guidNode == attParams.Params[i].GUID)
							{
								if (attParams.Params[i].ValueType == 0 && param.ValueType == 2)
								{
									value = attParams.Params[i].RowResult_Value[RowIndex] / 60.0;
								}
								else
								{
									value = attParams.Params[i].RowResult_Value[RowIndex];
								}
								break;
							}
						}
						break;
					case AttendanceParamData.OperatorParamType.GeneralValue:
					{
						bool paramFromMonthCard = false;
						value = AttendanceParamData.GetGlobalParamValueOfEmployee(formulaItem.guidNode, MonthGUID, EmpGUID, out paramFromMonthCard);
						break;
					}
					}
				}
				else
				{
					value = formulaItem.customeVal;
				}
				result = value;
			}
			return result;
		}
		/// <summary>
		/// Folds the parameter's formula into its current total, clamps negatives unless m_Nigative
		/// is set, and applies value levels as CalcByFunction does. Day values are not computed
		/// here, only clamped and mapped, and Type 1 with ValueType 0 takes their sum as total.
		/// </summary>
		private void CalcByFormula(AttendanceBusiness.Param param, AttendanceBusiness.AttendanceParams attParams, Guid calcTemplateGUID)
		{
			foreach (AttendanceParamData.OperatorParam operatorParam in AttendanceParamData.FillFormula(param.GUID, calcTemplateGUID).m_OperatorParams)
			{
				double value = 0.0;
				value = CalcOp(operatorParam, attParams, param);
				switch (operatorParam.m_op)
				{
				case AttendanceParamData.Operators.Plus:
					param.Result_Value += value;
					break;
				case AttendanceParamData.Operators.Minus:
					param.Result_Value -= value;
					break;
				case AttendanceParamData.Operators.Mult:
					param.Result_Value *= value;
					break;
				case AttendanceParamData.Operators.Div:
					if (value != 0.0)
					{
						param.Result_Value /= value;
					}
					else
					{
						param.Result_Value = 0.0;
					}
					break;
				}
			}
			if (param.Result_Value < 0.0 && param.m_Nigative == 0)
			{
				param.Result_Value = 0.0;
			}
			double sum = 0.0;
			for (int i = 0; i < param.RowResult_Value.Length; i++)
			{
				if (param.RowResult_Value[i] < 0.0 && param.m_Nigative == 0)
				{
					param.RowResult_Value[i] = 0.0;
				}
				sum += param.RowResult_Value[i];
			}
			if (param.Type == 1 && param.ValueType == 0)
			{
				param.Result_Value = sum;
			}
			DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
			if (valueLevels == null || valueLevels.Rows.Count <= 0)
			{
				return;
			}
			if (param.Type == 2 || param.Type == 0)
			{
				if (param.ValueType == 2)
				{
					double remaining = param.Result_Value;
					double slice = 0.0;
					double sliceValue = 0.0;
					double total = 0.0;
					double consumed = 0.0;
					foreach (DataRow row in valueLevels.Rows)
					{
						if (param.Result_Value <= (double)row["FromValue"])
						{
							continue;
						}
						if (param.Result_Value < (double)row["ToValue"])
						{
							slice = remaining;
						}
						else
						{
							slice = (double)row["ToValue"] - consumed;
						}
						sliceValue = slice * (double)row["Value"];
						total += sliceValue;
						remaining = param.Result_Value - (double)row["ToValue"];
						consumed += slice;
					}
					param.Result_Value = total;
				}
				else
				{
					foreach (DataRow row2 in valueLevels.Rows)
					{
						if (param.Result_Value >= (double)row2["FromValue"] && param.Result_Value <= (double)row2["ToValue"])
						{
							param.Result_Value = (double)row2["Value"];
							break;
						}
					}
				}
			}
			if (param.Type != 1)
			{
				return;
			}
			for (int i = 0; i < param.RowResult_Value.Length; i++)
			{
				foreach (DataRow row3 in valueLevels.Rows)
				{
					if (param.RowResult_Value[i] >= (double)row3["FromValue"] && param.RowResult_Value[i] <= (double)row3["ToValue"])
					{
						param.RowResult_Value[i] = (double)row3["Value"];
						break;
					}
				}
			}
			param.Result_Value = 0.0;
			double[] rowResult_Value = param.RowResult_Value;
			foreach (double rowValue in rowResult_Value)
			{
				param.Result_Value += rowValue;
			}
		}
		/// <summary>
		/// Evaluates the formula separately for each day, adding into the day values, then applies
		/// value levels: Type 0 or 2 to the existing total, and Type 1 to each day, with the total
		/// rebuilt as their sum. Negatives are clamped last, and Type 1 with ValueType 0 again
		/// takes the sum of the days.
		/// </summary>
		private void CalcByFormula_Daily(AttendanceBusiness.Param param, AttendanceBusiness.AttendanceParams attParams, Guid calcTemplateGUID)
		{
			AttendanceParamData.Formula formula = AttendanceParamData.FillFormula(param.GUID, calcTemplateGUID);
			// Each day starts from its current value, which CalcEmpMonthWorkAttParam has just
			// zeroed, so the fold behaves as in CalcOp.
			for (int i = 0; i < param.RowResult_Value.Length; i++)
			{
				foreach (AttendanceParamData.OperatorParam operatorParam in formula.m_OperatorParams)
				{
					double value = 0.0;
					value = CalcOp_Daily(operatorParam, attParams, param, i);
					switch (operatorParam.m_op)
					{
					case AttendanceParamData.Operators.Plus:
						param.RowResult_Value[i] += value;
						break;
					case AttendanceParamData.Operators.Minus:
						param.RowResult_Value[i] -= value;
						break;
					case AttendanceParamData.Operators.Mult:
						param.RowResult_Value[i] = param.RowResult_Value[i] * value;
						break;
					case AttendanceParamData.Operators.Div:
						if (value != 0.0)
						{
							param.RowResult_Value[i] = param.RowResult_Value[i] / value;
						}
						else
						{
							param.RowResult_Value[i] = 0.0;
						}
						break;
					}
				}
			}
			DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
			if (valueLevels != null && valueLevels.Rows.Count > 0)
			{
				if (param.Type == 2 || param.Type == 0)
				{
					if (param.ValueType == 2)
					{
						double remaining = param.Result_Value;
						double slice = 0.0;
						double sliceValue = 0.0;
						double total = 0.0;
						double consumed = 0.0;
						foreach (DataRow row in valueLevels.Rows)
						{
							if (param.Result_Value <= (double)row["FromValue"])
							{
								continue;
							}
							if (param.Result_Value < (double)row["ToValue"])
							{
								slice = remaining;
							}
							else
							{
								slice = (double)row["ToValue"] - consumed;
							}
							sliceValue = slice * (double)row["Value"];
							total += sliceValue;
							remaining = param.Result_Value - (double)row["ToValue"];
							consumed += slice;
						}
						param.Result_Value = total;
					}
					else
					{
						foreach (DataRow row2 in valueLevels.Rows)
						{
							if (param.Result_Value >= (double)row2["FromValue"] && param.Result_Value <= (double)row2["ToValue"])
							{
								param.Result_Value = (double)row2["Value"];
								break;
							}
						}
					}
				}
				if (param.Type == 1)
				{
					for (int j = 0; j < param.RowResult_Value.Length; j++)
					{
						foreach (DataRow row3 in valueLevels.Rows)
						{
							if (param.RowResult_Value[j] >= (double)row3["FromValue"] && param.RowResult_Value[j] <= (double)row3["ToValue"])
							{
								param.RowResult_Value[j] = (double)row3["Value"];
								break;
							}
						}
					}
					param.Result_Value = 0.0;
					double[] rowResult_Value = param.RowResult_Value;
					foreach (double rowValue in rowResult_Value)
					{
						param.Result_Value += rowValue;
					}
				}
			}
			if (param.Result_Value < 0.0 && param.m_Nigative == 0)
			{
				param.Result_Value = 0.0;
			}
			double sum = 0.0;
			for (int k = 0; k < param.RowResult_Value.Length; k++)
			{
				if (param.RowResult_Value[k] < 0.0 && param.m_Nigative == 0)
				{
					param.RowResult_Value[k] = 0.0;
				}
				sum += param.RowResult_Value[k];
			}
			if (param.Type == 1 && param.ValueType == 0)
			{
				param.Result_Value = sum;
			}
		}
		/// <summary>
		/// Rounds to a multiple of the chosen step: around to the nearest, Max away from the lower
		/// multiple, Min to it. For example, 37 with step 15: remainder 7 gives around 30, Max 45,
		/// Min 30. A negative value has a negative remainder, so around and Max then move it toward
		/// zero.
		/// </summary>
		public double AroundedParamValue(AttendanceBusiness.Param param)
		{
			if (param.m_AroundType == AttendanceParamData.AroundType.Non)
			{
				return param.Result_Value;
			}
			// Rounding kinds not listed below keep a step of 0.1.
			double step = 0.1;
			switch (param.m_Around)
			{
			case AttendanceParamData.Around.Arround0_1:
				step = 0.1;
				break;
			case AttendanceParamData.Around.Arround0_25:
				step = 0.25;
				break;
			case AttendanceParamData.Around.Arround0_5:
				step = 0.5;
				break;
			case AttendanceParamData.Around.Arround1:
				step = 1.0;
				break;
			case AttendanceParamData.Around.Arround5:
				step = 5.0;
				break;
			case AttendanceParamData.Around.Arround10:
				step = 10.0;
				break;
			case AttendanceParamData.Around.Arround25:
				step = 25.0;
				break;
			case AttendanceParamData.Around.Arround50:
				step = 50.0;
				break;
			case AttendanceParamData.Around.Arround100:
				step = 100.0;
				break;
			case AttendanceParamData.Around.Arround1000:
				step = 1000.0;
				break;
			case AttendanceParamData.Around.Arround15:
				step = 15.0;
				break;
			case AttendanceParamData.Around.Arround30:
				step = 30.0;
				break;
			case AttendanceParamData.Around.Arround60:
				step = 60.0;
				break;
			case AttendanceParamData.Around.Arround500:
				step = 500.0;
				break;
			}
			double remainder = param.Result_Value % step;
			// A value that is already a multiple of the step is returned unchanged for every
			// rounding type.
			if (remainder == 0.0)
			{
				return param.Result_Value;
			}
			double result = param.Result_Value;
			switch (param.m_AroundType)
			{
			case AttendanceParamData.AroundType.around:
				// Exactly half a step rounds up: 37.5 with step 15 leaves 7.5, and 7.5 * 2 = 15,
				// so the result is 45.
				if (remainder * 2.0 >= step)
				{
					result = param.Result_Value - remainder + step;
				}
				else
				{
					result = param.Result_Value - remainder;
				}
				break;
			case AttendanceParamData.AroundType.Max:
				result = param.Result_Value - remainder + step;
				break;
			case AttendanceParamData.AroundType.Min:
				result = param.Result_Value - remainder;
				break;
			}
			return result;
		}
		/// <summary>
		/// The day of month shown for a row is StartDate plus row days, so rows roll across month
		/// ends: with StartDate the 30th of a 30-day month, row 1 shows 1.
		/// </summary>
		protected override int DrawDayNum(int row)
		{
			return StartDate.AddDays(row).Day;
		}
		/// <summary>
		/// The date of a row is the start plus row whole days, keeping the start's time of day;
		/// after the StartHour shift, that time is the day start.
		/// </summary>
		public static DateTime GetDateOfRow(int row, DateTime MonthStartDate)
		{
			DateTime result = MonthStartDate;
			result = result.AddDays(row);
			return result;
		}
	}
}
