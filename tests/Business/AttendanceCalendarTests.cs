/*
 * Exercises the attendance grid, where BaseAttResultSheet lays a month out as one row per day of
 * five-minute cells. Its loaders set flag bits on those cells and write interval rows into tables.
 * MonthSheet sets the start and end dates before calling LoadOptionsFromMonthCard, so each loader
 * test begins from a fresh thirty-day sheet. Table builds typed tables from "name:Type" pairs, and
 * Intervals gives the column set the loaders fill. Further tests fill a weekly template into a
 * grid and round a result value.
 */
using System;
using System.Data;
using Business;
using DataAccess;
using Xunit;

namespace Tests
{
    public class AttendanceCalendarTests
    {
        static readonly DateTime June1 = new DateTime(2024, 6, 1); // a Saturday

        static BaseAttResultSheet MonthSheet()
        {
            BaseAttResultSheet sheet = new BaseAttResultSheet();
            sheet.StartDate = June1;
            // An end time of 23:59 on day 30 still yields exactly 30 day rows.
            sheet.EndDate = new DateTime(2024, 6, 30, 23, 59, 0);
            sheet.LoadOptionsFromMonthCard(Guid.Empty);
            return sheet;
        }

        static DataTable Table(params string[] columns)
        {
            DataTable t = new DataTable();
            foreach (string c in columns)
            {
                string[] nameType = c.Split(':');
                // The text after the colon must be a System type name such as DateTime or Int32,
                // since "System." is prefixed to it.
                t.Columns.Add(nameType[0], Type.GetType("System." + nameType[1]));
            }
            return t;
        }

        static DataTable Intervals()
        {
            return Table("InDateTime:DateTime", "OutDateTime:DateTime", "InInt:Int32", "InIntExt:Int32", "OutInt:Int32",
                "OutIntExt:Int32", "Flag:Int64", "FindIn:Boolean", "FindOut:Boolean", "Name:String", "Type:Int32");
        }

        [Fact]
        public void MonthGridHasOneRowPerDayAndTwelveCellsPerHour()
        {
            BaseAttResultSheet sheet = MonthSheet();
            Assert.Equal(1, sheet.FirstDay);
            Assert.Equal(30, sheet.Row);
            Assert.Equal(30 * 24 * 12, sheet.data.cells.Length);
            Assert.Equal(30, sheet.data.m_Row.Length);
            // 8 h 7 min is 487 minutes. At 12 parts per hour that is 487/5 = 97.4 cells, truncated
            // to 97; at 4 parts per hour it is 487/15 = 32.47, giving 32.
            Assert.Equal(97, BaseAttCalendar.GetRangeBetweenTwoDates(June1, June1.AddMinutes(8 * 60 + 7), sheet.PartCount));
            Assert.Equal(32, BaseAttCalendar.GetRangeBetweenTwoDates(June1, June1.AddMinutes(8 * 60 + 7), 4));
        }

        [Fact]
        public void TemplateSectorsAndSeparatorsFillTheirCells()
        {
            DataTable head = Table("PartInHour:Int32", "StartDay:Int32", "DayCount:Int32");
            // 12 parts per hour, starting on day 1, for 7 days: a week of 7*24*12 = 2016 cells.
            head.Rows.Add(12, 1, 7);
            DataTable sectors = Table("STATUS:Int64", "Begin:Int32", "End:Int32");
            // Sector ranges include Begin but not End, so status 2 covers cells 96 to 191.
            sectors.Rows.Add(2L, 96, 192);
            // Overlapping sectors OR their flags together, so cell 100 holds 2 | 8.
            sectors.Rows.Add(8L, 100, 110);
            sectors.Rows.Add(4L, 2010, 6); // wraps past the end of the week
            DataTable separates = Table("Position:Int32");
            separates.Rows.Add(150);
            AttendanceBusiness.AttendanceData template = new AttendanceBusiness.AttendanceData();
            template.ReadFromDataSet(head, sectors, separates);

            BaseAttCalendarData grid = new BaseAttCalendarData();
            // 2016 cells at 12 per hour make the seven day rows checked below.
            grid.InitCells(7 * 24 * 12, 12);
            grid.FillData(template);

            Assert.Equal(7, grid.m_Row.Length);
            Assert.Equal(0L, grid.cells[95].Flage);
            Assert.Equal(2L, grid.cells[96].Flage);
            Assert.Equal(2L | 8L, grid.cells[100].Flage);
            Assert.Equal(2L, grid.cells[191].Flage);
            Assert.Equal(0L, grid.cells[192].Flage);
            // The wrapping sector covers cells 2010 through the last cell, 2015, then 0 through 5;
            // cell 6 stays clear.
            Assert.Equal(4L, grid.cells[2015].Flage);
            Assert.Equal(4L, grid.cells[5].Flage);
            Assert.Equal(0L, grid.cells[6].Flage);
            // A separator marks only the one cell at its position.
            Assert.True(grid.cells[150].Separate);
            Assert.False(grid.cells[151].Separate);
        }

        [Fact]
        public void NightShiftEndsNextDayAndIsClippedToTheMonth()
        {
            BaseAttResultSheet sheet = MonthSheet();
            DataTable shifts = Table("Date:DateTime", "StartTime:DateTime", "EndTime:DateTime", "Flag:Int64");
            // Only the time of day in StartTime and EndTime counts. An end of 06:00 earlier than a
            // 22:00 start places the end on the next day.
            DateTime at22 = new DateTime(2000, 1, 1, 22, 0, 0), at6 = new DateTime(2000, 1, 1, 6, 0, 0);
            shifts.Rows.Add(new DateTime(2024, 6, 5), at22, at6, 16L);
            shifts.Rows.Add(new DateTime(2024, 5, 31), at22, at6, 16L);
            sheet.LoadShiftSchedule(Guid.Empty, shifts, sheet.StartDate, sheet.EndDate);

            // The fifth day is row index 4, so from = (4*24+22)*12 = 1416 and to = (5*24+6)*12 =
            // 1464, with the end cell excluded.
            int from = (4 * 24 + 22) * 12, to = (5 * 24 + 6) * 12;
            Assert.Equal(0L, sheet.data.cells[from - 1].Flage);
            Assert.Equal(16L, sheet.data.cells[from].Flage);
            Assert.Equal(16L, sheet.data.cells[to - 1].Flage);
            Assert.Equal(0L, sheet.data.cells[to].Flage);
            // The shift dated the day before the sheet starts spills into it: cells from 0 up to
            // 06:00 carry 16, and cell 72 (06:00 on the first day) is clear.
            Assert.Equal(16L, sheet.data.cells[0].Flage);
            Assert.Equal(0L, sheet.data.cells[6 * 12].Flage);
        }

        [Fact]
        public void ReadingsInsideTheDayWindowsMakeOneInterval()
        {
            BaseAttResultSheet sheet = MonthSheet();
            RowDay day = sheet.data.m_Row[0];
            // In readings count between 07:00 and 09:00; out readings count between 15:00 and
            // 18:00.
            day.m_RangeIn1From = June1.AddHours(7);
            day.m_RangeIn1To = June1.AddHours(9);
            day.m_RangeOut1From = June1.AddHours(15);
            day.m_RangeOut1To = June1.AddHours(18);
            day.MinBetweenInOut = 3;
            DataTable readings = Table("datetime:DateTime");
            // 06:30 falls outside both windows. Of 07:55 and 07:56, the earlier becomes m_In1. Of
            // 16:00 and 17:00, the later becomes m_Out1.
            foreach (double hour in new[] { 6.5, 7 + 55 / 60.0, 7 + 56 / 60.0, 16, 17 })
                readings.Rows.Add(June1.AddHours(hour));
            DataTable at = Intervals(), exceptions = Intervals();
            sheet.LoadInOutOfEmployee_ByRangas(Guid.Empty, 1L, readings, ref at, ref exceptions, sheet.StartDate, sheet.EndDate);

            Assert.Equal(June1.AddMinutes(7 * 60 + 55), day.m_In1);
            Assert.Equal(June1.AddHours(17), day.m_Out1);
            Assert.Null(day.m_In2);
            Assert.Equal(1, at.Rows.Count);
            // InInt and OutInt are cell indexes from the sheet start: 07:55 is 475 minutes, and
            // 475/5 = 95; OutInt is 17*12 = 204.
            Assert.Equal(95, at.Rows[0]["InInt"]);
            Assert.Equal(17 * 12, at.Rows[0]["OutInt"]);
            Assert.Equal(1L, at.Rows[0]["Flag"]);
        }

        [Fact]
        public void WholeDayLeaveRunsFromStartHourToStartHourAndRepeatsWaitTheirTurn()
        {
            BaseAttResultSheet sheet = MonthSheet();
            // StartHour 6 moves where whole days begin. The Type 0 state for days 3 and 4 runs
            // from 06:00 on day 3 to 06:00 on day 5, cells 672 to 1248.
            sheet.StartHour = 6;
            DataTable states = Table("StartDate:DateTime", "EndDate:DateTime", "StartTime:DateTime", "EndTime:DateTime",
                "Type:Int32", "InSpecificDays:Boolean", "Flag:Int64", "TimestateName:String");
            states.Rows.Add(new DateTime(2024, 6, 3), new DateTime(2024, 6, 4), June1, June1, 0, false, 32L, "Leave");
            states.Rows.Add(new DateTime(2024, 6, 3), new DateTime(2024, 6, 4), June1, June1, 2, false, 32L, "Daily");
            // Cloning copies the states table's columns, so repeated can take the Type 2 row as it
            // stands.
            DataTable repeated = states.Clone(), at = Intervals();
            sheet.LoadManualStateOfEmployee(Guid.Empty, states, ref repeated, ref at, sheet.StartDate, sheet.EndDate);

            Assert.Equal(1, at.Rows.Count);
            Assert.Equal((2 * 24 + 6) * 12, at.Rows[0]["InInt"]);
            Assert.Equal((4 * 24 + 6) * 12, at.Rows[0]["OutInt"]);
            // Only the Type 0 row becomes an interval; the Type 2 row lands in repeated with its
            // name kept.
            Assert.Equal("Daily", repeated.Rows[0]["TimestateName"]);
        }

        [Fact]
        public void RepeatedStateRunsThroughItsLastDay()
        {
            BaseAttResultSheet sheet = MonthSheet();
            DataTable states = Table("StartDate:DateTime", "EndDate:DateTime", "StartTime:DateTime", "EndTime:DateTime",
                "Type:Int32", "InSpecificDays:Boolean", "Flag:Int64", "TimestateName:String");
            // Type 2 from day 3 to day 5, 08:00 to 10:00, gives one interval per day. The end date
            // is included, so three rows result.
            states.Rows.Add(new DateTime(2024, 6, 3), new DateTime(2024, 6, 5), June1.AddHours(8), June1.AddHours(10), 2, false, 32L, "Course");
            DataTable at = Intervals();
            sheet.LoadRepeatedManualStateOfEmployee(Guid.Empty, states, ref at, sheet.StartDate, sheet.EndDate);

            Assert.Equal(3, at.Rows.Count);
            // The third row falls on the last day, row index 4: (4*24+8)*12 = 1248.
            Assert.Equal((4 * 24 + 8) * 12, at.Rows[2]["InInt"]);
        }

        [Fact]
        public void ResultIsRoundedToTheChosenStep()
        {
            BaseAttResultSheet sheet = new BaseAttResultSheet();
            AttendanceBusiness.Param param = new AttendanceBusiness.Param();
            // With a step of 15, 37 rounds to the nearest step, 30; Max rounds up to 45, Min down
            // to 30, and Non leaves 37.
            param.m_Around = AttendanceParamData.Around.Arround15;
            param.Result_Value = 37;
            param.m_AroundType = AttendanceParamData.AroundType.around;
            Assert.Equal(30.0, sheet.AroundedParamValue(param));
            param.m_AroundType = AttendanceParamData.AroundType.Max;
            Assert.Equal(45.0, sheet.AroundedParamValue(param));
            param.m_AroundType = AttendanceParamData.AroundType.Min;
            Assert.Equal(30.0, sheet.AroundedParamValue(param));
            param.m_AroundType = AttendanceParamData.AroundType.Non;
            Assert.Equal(37.0, sheet.AroundedParamValue(param));
            // With a step of 0.5, 2.3 rounds to 2.5. The comparison uses nine decimal places
            // because the double result may not be exact.
            param.m_Around = AttendanceParamData.Around.Arround0_5;
            param.m_AroundType = AttendanceParamData.AroundType.around;
            param.Result_Value = 2.3;
            Assert.Equal(2.5, sheet.AroundedParamValue(param), 9);
        }
    }
}
