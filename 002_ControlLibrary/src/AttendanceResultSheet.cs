/*
 * Builds one employee's attendance sheet for StartDate to EndDate as a grid of day rows, each cut
 * into Col × PartCount fixed-minute cells that hold a bit mask of time states, and then works out
 * attendance and salary parameters from that grid. The loaders depend on each other:
 * LoadAttendanceSystems sets StartHour, the per-day options and the template flags, and
 * LoadActualAttendanceFromMonthCard then reads them, ORs in punches, manual states and shifts, and
 * clears deleted states. CalcEmpMonthWorkAttParam and CalcEmpMonthWorkSalParam read the cells, the
 * day rows and the results of earlier parameters. Loading moves StartDate and EndDate by
 * StartHour, so the order of calls matters.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Business;
using DataAccess;
using TimeState = Business.AttendanceBusiness.TimeState;
using StandardTimeState = Business.AttendanceBusiness.StandardTimeState;
using CellIndex = Business.AttendanceBusiness.CellIndex;
using CellIndexCollection = Business.AttendanceBusiness.CellIndexCollection;
using AttendanceCalendarData = Business.BaseAttCalendarData;
using static Business.BaseAttCalendar;


namespace ControlLibrary
{
	/// <summary>
	/// Summary description for AttendanceResultSheet.
	/// </summary>
	public class AttendanceResultSheet : AttendanceCalendar
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Copies of StartDate and EndDate taken by LoadActualAttendanceFromMonthCardOfEmployee
		/// just before it shifts both by StartHour. LoadActualAttendanceFromMonthCard writes them
		/// back before each further group member, and the annual-leave parameter counts back from
		/// m_OrginalEndDate.
		/// </summary>
		public DateTime m_OrginalStartDate, m_OrginalEndDate;
		/// <summary>
		/// First moment of the sheet. Cell 0 starts here, and a time t lands in cell (t -
		/// StartDate) in minutes divided by 60 / PartCount.
		/// LoadActualAttendanceFromMonthCardOfEmployee moves it forward by StartHour, so after
		/// loading it holds the day-start time rather than midnight.
		/// </summary>
		public DateTime StartDate;
		/// <summary>
		/// End of the sheet range. LoadOptionsFromMonthCard derives the row count from it and the
		/// loaders clamp intervals to it. After loading it has been shifted by StartHour and then
		/// pushed one second later.
		/// </summary>
		public DateTime EndDate;
		/// <summary>
		/// Employee whose calc template, day states, custom values and manual reader rows are used
		/// by the loading, calculation and context-menu code. It stays Guid.Empty until a caller
		/// sets it.
		/// </summary>
		public Guid EmpGUID = Guid.Empty;
		/// <summary>
		/// Month record passed to the stored custom, reward, penalty, loan and accumulative lookups
		/// in the calculation methods.
		/// </summary>
		public Guid MonthGUID = Guid.Empty;
		/// <summary>
		/// Positions of cells that the attendance-system template marks as Separate;
		/// LoadAttendanceSys appends them and LoadAttendanceSystems empties the list.
		/// GetSeperateIndex reads them to find which segment a cell belongs to, so punch pairing
		/// can refuse an interval that crosses one. GetSeperateIndex expects them in ascending
		/// order.
		/// </summary>
		DataAccess.AttendanceData.SeparateCollection m_Separates = new DataAccess.AttendanceData.SeparateCollection();
		/// <summary>
		/// Only runs the designer setup. The sheet stays empty until the dates are set and the Load
		/// methods are called.
		/// </summary>
		public AttendanceResultSheet()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Hook answered with a constant true, so whatever base-class code checks it takes its
		/// show-actual-work path for this sheet.
		/// </summary>
		protected override bool isShowActualWorkState()
		{
			return true;
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only for an explicit Dispose call, and only then is the designer
			// container released; base.Dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// AttendanceResultSheet
			// 
			this.SuspendLayout();
			this.Name = "AttendanceResultSheet";
			this.Size = new System.Drawing.Size(398, 240);
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Sets up the grid shape from StartDate and EndDate alone. FirstDay numbers StartDate's
		/// weekday from Saturday = 1 to Friday = 7, and Row becomes the inclusive day count. For
		/// example, a StartDate on a Monday with EndDate 30 days later gives FirstDay 3 and Row 31.
		/// LoadAttendanceSys uses FirstDay to line weekly templates up with the sheet's rows.
		/// Always returns true.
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
			// TimeSpan.Days drops any partial day, so 1 Mar 00:00 to 31 Mar 00:00 is 30 days and
			// Row 31. An EndDate of 31 Mar 23:59 gives the same count.
			TimeSpan ts = EndDate - StartDate;
			Row = ts.Days + 1;
			return true;
		}

		// This function will fill all data with the shift schedule of the employee
		public bool LoadShiftSchedule(Guid employeeGUID, DataTable shiftSchedule, DateTime StartDate, DateTime EndDate)
		{
			// Placeholders; each schedule row overwrites both before they are used.
			DateTime sDate = DateTime.Now;
			DateTime eDate = DateTime.Now;

			// Calculate start and end times by index of cells
			foreach (DataRow r in shiftSchedule.Rows)
			{
				// Each schedule row gives a calendar date plus start and end times of day; only
				// the hour and minute parts are combined below.
				DateTime d = (DateTime)r["Date"];
				DateTime st = (DateTime)r["StartTime"];
				DateTime et = (DateTime)r["EndTime"];
				DateTime nextDate = (DateTime)r["Date"];
				// An end time not after the start time means the shift runs past midnight, so the
				// end is put on the next date. For example, 22:00 to 06:00 on 5 Mar becomes 5 Mar
				// 22:00 to 6 Mar 06:00, and equal times give a 24-hour shift.
				if (st >= et)
					nextDate = nextDate.AddDays(1);
				// Seconds are always zero here, so shift bounds sit on whole minutes.
				sDate = new DateTime(d.Year, d.Month, d.Day, st.Hour, st.Minute, 0);
				eDate = new DateTime(nextDate.Year, nextDate.Month, nextDate.Day, et.Hour, et.Minute, 0);

				// Adjust start and end time according to start and end date of  month
				if (sDate < StartDate) sDate = StartDate;
				// The clamped bounds keep the cell indexes inside the sheet. The StartDate and
				// EndDate used here are the parameters, which hide the fields of the same name.
				if (eDate > EndDate) eDate = EndDate;
				// Minutes per cell, by integer division, so a PartCount of 4 gives 15. 60 /
				// PartCount is the cell length used throughout this class.
				int minPerPart = 60 / PartCount;
				TimeSpan ts = sDate - StartDate;
				// Cell of the shift start, truncated. With StartDate 1 Mar 07:00 and a start of 1
				// Mar 22:00, 900 minutes / 15 gives cell 60.
				int inInt = (int)(ts.TotalMinutes / minPerPart);
				ts = eDate - StartDate;
				int outInt = (int)(ts.TotalMinutes / minPerPart);
				// Color cells
				for (int i = inInt; i < outInt; i++)
				{
					// OR keeps whatever states the attendance system or earlier schedule rows
					// already put in the cell.
					data.cells[i].Flage = data.cells[i].Flage | (long)r["Flag"];
				}//for
			}
			// Returns true even for an empty schedule.
			return true;
		}

		// This function will fill all data with values of Attendance System
		// Find all cells in the start and end date ,then color associate cell with states of System
		public bool LoadAttendanceSys(DataRow r)
		{
			// The template grid has its own fixed shape of 24 hours × 12 parts per hour (5-minute
			// cells) per day. This local Row counts template days and hides the Row property for
			// the rest of the method.
			int col = 24, part = 12, Row = 7;
			// A missing Weekly value counts as 0, meaning a cycle of DayCount days instead of a
			// 7-day week.
			int weekly = r["Weekly"] != DBNull.Value ? (int)r["Weekly"] : 0;

			AttendanceCalendarData attDataTemp = new AttendanceCalendarData();
			if (weekly != 1)
				Row = (int)r["DayCount"];
			// One template cell per 5 minutes over all template days, for example 7 × 24 × 12 =
			// 2016 for a weekly system.
			attDataTemp.InitCells(Row * col * part, part);

			// Each option column holds 1 for on; the loop below copies them to every day row in
			// the system's period.
			Guid AttendanceSysGUID = (Guid)r["AttendanceSysGUID"];
			int CTOut = (int)r["ContinueToOut"];
			int ProcessDState = (int)r["ProcessDeviceState"];
			int ProcessFInLO = (int)r["processFirstInLastOut"];
			int ProcessInOutRanges = (int)r["processInOutRanges"];

			Business.AttendanceBusiness.AttendanceData attData = new Business.AttendanceBusiness.AttendanceData();
			Business.AttendanceBusiness b = new Business.AttendanceBusiness();
			// Fetches the attendance system definition. It needs at least two tables and a header
			// row, and returning false here leaves the sheet untouched.
			DataSet ds = b.GetAttendance(AttendanceSysGUID);
			if (ds.Tables.Count < 2)
				return false;
			if (ds.Tables[0].Rows.Count < 1)
				return false;

			// Tables 0 to 2 describe the template, and FillData writes its flags into attDataTemp.
			// Table 3 is read later for the per-day in/out windows.
			attData.ReadFromDataSet(ds.Tables[0], ds.Tables[1], ds.Tables[2]);
			attDataTemp.FillData(attData);

			DateTime fromDate = (DateTime)r["FromDate"];
			DateTime toDate = (DateTime)r["ToDate"];
			DateTime dStart = (DateTime)r["DayStart"];
			// StartHour keeps the hour of the system's day start.
			// LoadActualAttendanceFromMonthCardOfEmployee later shifts StartDate and EndDate by
			// it, so this call has to come first.
			this.StartHour = dStart.Hour;
			// The day start placed on StartDate's calendar date, so its offset from StartDate is
			// the day-start shift in cells.
			DateTime dStart2 = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, dStart.Hour, dStart.Minute, dStart.Second);

			// Offsets from StartDate, used as sheet cell counts at PartCount parts per hour: where
			// the system's period begins, where it ends, and how far the day start lies from
			// midnight.
			int attSysStart = GetRangeBetweenTwoDates(StartDate, fromDate, PartCount);
			int attSysEnd = GetRangeBetweenTwoDates(StartDate, toDate, PartCount);
			int ShiftStartIndex = GetRangeBetweenTwoDates(StartDate, dStart2, PartCount);
			// Cells per day row; with Col 24 and PartCount 4 this is 96.
			int rowCellsCount = Col * PartCount;
			// stR is the first day row of the period and endR one past its last. For example,
			// offsets 0 and 2975 with 96 cells per row give rows 0 to 30 and endR 31.
			int stR = attSysStart / rowCellsCount;
			int endR = attSysEnd / rowCellsCount;
			endR++;

			// DayOfY is the 1-based position of StartDate inside a DayCount cycle counted from
			// ActualFromDate. Weekly systems keep 1 and use FirstDay instead.
			int DayOfY = 1;
			int j;
			if (weekly != 1)
			{
				DateTime actFrDate = (DateTime)r["ActualFromDate"];
				// For a 3-day cycle starting 1 Mar and a sheet starting 8 Mar, 7 days % 3 = 1, so
				// DayOfY is 2 and row 0 uses the second template day.
				DayOfY = ((this.StartDate - actFrDate).Days) % Row + 1;
			}
			j = 0;
			// Copies the system's date, options, name and GUID onto every day row of its period;
			// the pairing methods read these per-row values.
			for (int z = stR; z < endR; z++)
			{
				this.data.m_Row[z].m_Date = GetDateOfRow(z, this.StartDate);
				this.data.m_Row[z].ContinueToOut = (CTOut == 1) ? true : false;
				this.data.m_Row[z].ProcessActualDirection = (ProcessDState == 1) ? true : false;
				this.data.m_Row[z].ProcessFirstInLastOut = (ProcessFInLO == 1) ? true : false;
				this.data.m_Row[z].processInOutRanges = (ProcessInOutRanges == 1) ? true : false;
				this.data.m_Row[z].MinBetweenInOut = (int)r["MinBetweenInOut"];
				this.data.m_Row[z].DayStart = (DateTime)r["DayStart"];
				this.data.m_Row[z].m_AttSysGUID = (Guid)r["AttendanceSysGUID"];
				this.data.m_Row[z].m_AttSysName = (string)r["AttSysName"];
				// j is the 0-based template day for row z. For weekly systems template day 0 is
				// Saturday, so with FirstDay 3 (Monday) row 0 maps to day 2 and row 5 wraps to day
				// 0.
				if (weekly == 1)
					j = (z + (FirstDay - 1)) % Row;
				else
					j = (z + (DayOfY - 1)) % Row;
				// Table 3 holds one row per template day with optional in/out time windows. A
				// template day with no row there leaves the day row's windows as they were.
				if (ds.Tables[3].Rows.Count > j)
				{
					DataRow dayR = ds.Tables[3].Rows[j];
					// A NULL bound becomes null, which LoadInOutOfEmployee_ByRangas treats as no
					// limit on that side; only the time of day of each bound is used later.
					if (dayR.IsNull("RangeIn1From"))
						this.data.m_Row[z].m_RangeIn1From = null;
					else
						this.data.m_Row[z].m_RangeIn1From = (DateTime)dayR["RangeIn1From"];
					if (dayR.IsNull("RangeIn1To"))
						this.data.m_Row[z].m_RangeIn1To = null;
					else
						this.data.m_Row[z].m_RangeIn1To = (DateTime)dayR["RangeIn1To"];
					if (dayR.IsNull("RangeOut1From"))
						this.data.m_Row[z].m_RangeOut1From = null;
					else
						this.data.m_Row[z].m_RangeOut1From = (DateTime)dayR["RangeOut1From"];
					if (dayR.IsNull("RangeOut1To"))
						this.data.m_Row[z].m_RangeOut1To = null;
					else
						this.data.m_Row[z].m_RangeOut1To = (DateTime)dayR["RangeOut1To"];
					// The second pair of in/out windows follows the same NULL-to-null rule and
					// feeds the In2 and Out2 states of range pairing.
					if (dayR.IsNull("RangeIn2From"))
						this.data.m_Row[z].m_RangeIn2From = null;
					else
						this.data.m_Row[z].m_RangeIn2From = (DateTime)dayR["RangeIn2From"];
					if (dayR.IsNull("RangeIn2To"))
						this.data.m_Row[z].m_RangeIn2To = null;
					else
						this.data.m_Row[z].m_RangeIn2To = (DateTime)dayR["RangeIn2To"];
					if (dayR.IsNull("RangeOut2From"))
						this.data.m_Row[z].m_RangeOut2From = null;
					else
						this.data.m_Row[z].m_RangeOut2From = (DateTime)dayR["RangeOut2From"];
					if (dayR.IsNull("RangeOut2To"))
						this.data.m_Row[z].m_RangeOut2To = null;
					else
						this.data.m_Row[z].m_RangeOut2To = (DateTime)dayR["RangeOut2To"];
				}
			}

			// p runs over the sheet cells of the period, moved forward by the day-start offset, so
			// template time 0 lines up with the day start rather than midnight.
			for (int p = attSysStart + ShiftStartIndex; p <= attSysEnd + ShiftStartIndex; p++)
			{
				// Day row of cell p and its position within that row, used to pick the template
				// day and the matching template cell.
				int row = p / rowCellsCount;
				int cellPosition = p % rowCellsCount;
				int attSysCell = 0;
				// 1-based template day for that row, using the same weekday or cycle rule as j
				// above.
				if (weekly == 1)
					attSysCell = ((row + (FirstDay - 1)) % Row) + 1;
				else
					attSysCell = ((row + (DayOfY - 1)) % Row) + 1;
				// Template cell index: a day block of 24 × 12 cells plus the position rescaled
				// from PartCount to 12 parts. With PartCount 4, position 10 (2:30 into the day)
				// maps to 10 × 12 / 4 = 30.
				int index = (attSysCell - 1) * col * part + cellPosition * part / PartCount;
				// Target sheet cell, which is p moved back by the day-start offset; negative
				// targets fall before the sheet and are skipped.
				int iii = p - ShiftStartIndex;
				if (iii >= 0)
				{
					// Plain assignment, so template flags replace anything already in the cell.
					// This loader has to run before the punch and manual-state loaders, which OR
					// their flags in.
					this.data.cells[iii].Flage = attDataTemp.cells[index].Flage;
					this.data.cells[iii].Separate = attDataTemp.cells[index].Separate;
					// Each separate cell is recorded by position; within one call the positions
					// ascend because p does.
					if (this.data.cells[iii].Separate)
					{
						DataAccess.AttendanceData.Separate sep = new DataAccess.AttendanceData.Separate();
						sep.position = iii;
						this.m_Separates.Add(sep);
					}
				}
			}

			// Returns true once the template is applied; the false returns above mean nothing was
			// written.
			return true;
		}
		/// <summary>
		/// Public entry point that forwards one attendance-system row to LoadAttendanceSys and
		/// returns its result.
		/// </summary>
		public bool LoadAttendanceSystem(DataRow r)
		{
			return LoadAttendanceSys(r);
		}
		/// <summary>
		/// Loads on/off day states for the whole sheet, empties m_Separates, and then applies each
		/// attendance-system row of eat in order. Where periods overlap, a later row overwrites the
		/// template flags of an earlier one. The results of the single loads are not inspected, and
		/// true is always returned.
		/// </summary>
		public bool LoadAttendanceSystems(DataTable eat)
		{
			LoadDaysStateOn_OFF(this.EmpGUID, this.MonthGUID, this.StartDate, this.EndDate);
			this.m_Separates.Clear();
			this.m_Separates.Clear();
			foreach (DataRow r in eat.Rows)
				LoadAttendanceSys(r);
			return true;
		}
		//this function will fill data of an employee's month state in one day
		public bool LoadDaysStateOn_OFF(Guid EmpGUID, Guid MonthGUID, DateTime startDate, DateTime endDate)
		{
			// One row per day in sheet order is expected: row i of the result sets day row i, so
			// the table needs at least data.m_Row.Length rows.
			DataTable DayStates = AttendanceParamData.prcEmpMonthDays_ON_OFF(EmpGUID, Guid.Empty, startDate, endDate); //Start Days
			for (int i = 0; i < this.data.m_Row.Length; i++)
			{
				// DayState 0 marks an off day; parameters whose option bit 1 is set drop off days.
				if ((int)DayStates.Rows[i]["DayState"] == 0)
					this.data.m_Row[i].m_OnDay = false;
				else
					this.data.m_Row[i].m_OnDay = true;
				// State2 is stored as a DayState; the before-hiring and after-stopping parameter
				// types count rows by it.
				this.data.m_Row[i].m_DayState = (DayState)(int)DayStates.Rows[i]["State2"];
			}
			return true;
		}//end Active Days

		/// <summary>
		/// Loads actual attendance for the card's owner. Card type 0 loads that employee with flag
		/// value 1. Type 1 loads every employee listed under it, each with its own flag from
		/// TimeState.GetFlag(i), so their intervals stay separable in the cell masks. Returns false
		/// if there is no card or if any member load fails; any other card type loads nothing and
		/// returns true.
		/// </summary>
		public bool LoadActualAttendanceFromMonthCard(Guid employeeGUID)
		{
			//Find Type of employee and Get Info From EmployeeCard table
			EmployeeBusiness emp = new EmployeeBusiness();
			DataSet empCardDataSet = emp.GetEmployeeCard(employeeGUID);
			if (empCardDataSet.Tables[0].Rows.Count < 1)
				return false;
			int type = (int)empCardDataSet.Tables[0].Rows[0]["Type"];
			if (type == 0)
			{
				return LoadActualAttendanceFromMonthCardOfEmployee(employeeGUID, 1L);
			}
			else if (type == 1)
			{
				DataTable empList = emp.GetListOfEmployee(employeeGUID);
				int i = 0;
				foreach (DataRow r in empList.Rows)
				{
					Guid empGUID = (Guid)r["EmployeeGUID"];
					long Actual_Work_State = DataAccess.TimeState.GetFlag(i);
					// Each member load shifts StartDate and EndDate by StartHour and adds a second
					// to EndDate. Restoring the saved originals stops the second and later members
					// from being shifted again.
					if (i > 0)
					{
						this.StartDate = m_OrginalStartDate;
						this.EndDate = m_OrginalEndDate;
					}
					bool ret = LoadActualAttendanceFromMonthCardOfEmployee(empGUID, Actual_Work_State);
					// Stops at the first failed member, leaving the earlier members' flags in the
					// cells.
					if (ret == false)
						return ret;
					i++;
				}
			}
			return true;
		}
		/// <summary>
		/// Pairs punches by order alone. After near-duplicates are skipped, each remaining punch is
		/// an in and the next one its out, and each pair becomes a row of at with cell indexes,
		/// minute remainders and the given flag. Unpaired ins close at EndDate or now, or shrink to
		/// one cell. Pairs that cross a day or a separate are cut back to one cell, and the out is
		/// reused as the next in. rt is read as punches ordered by DateTime.
		/// </summary>
		public bool LoadInOutOfEmployee(Guid employeeGUID, long actual_WorkState, DataTable rt, ref DataTable at, DateTime StartDate, DateTime EndDate)
		{
			DateTime inDateTime = DateTime.Now;
			DateTime outDateTime = DateTime.Now;
			int i = 0;
			EmpWorkingHourBusiness.EmployeeMonth empM = new EmpWorkingHourBusiness.EmployeeMonth();
			EmpWorkingHourData.LastAction lda = empM.GetLastReaderDirectionBeforDate(StartDate, employeeGUID);

			TimeSpan empTS;
			int minPerPart, inInt, Range, inRow;
			DataRow row;//in or out row
			bool isInnerForTwoDays;

			// Day row whose MinBetweenInOut filters duplicates ahead of the next in; it starts at
			// row 0 and follows the row of the latest in.
			int index = 0;
			while (i < rt.Rows.Count)
			{
				// Drops punches that come less than MinBetweenInOut minutes after the row before
				// them. Each is compared with its direct predecessor, so with a limit of 2 a chain
				// of punches one minute apart is dropped as a whole.
				while (i > 0 && i < rt.Rows.Count)
				{
					TimeSpan ts = ((DateTime)rt.Rows[i]["DateTime"]) - ((DateTime)rt.Rows[i - 1]["DateTime"]);
					if ((int)ts.TotalMinutes < this.data.m_Row[index].MinBetweenInOut)
					{
						i++;
					}
					else break;
				}
				// Only duplicates were left, so no further pair can start.
				if (i >= rt.Rows.Count) break;

				DataRow timeR = rt.Rows[i];
				i++;
				inDateTime = (DateTime)timeR["DateTime"];

				// Calculate start time by index of cells
				minPerPart = 60 / PartCount;
				// Cell of the in and its minute remainder. With StartDate 1 Mar 07:00, PartCount 4
				// and an in at 08:07, 67 minutes give cell 4 and Range 7, and cell 4 / 96 gives
				// day row 0.
				empTS = inDateTime - StartDate;
				inInt = (int)((empTS.TotalMinutes) / minPerPart);
				Range = (int)(empTS.TotalMinutes - inInt * minPerPart);
				int rowCellsCount = Col * PartCount;
				inRow = inInt / rowCellsCount;

				index = inRow;
				row = null;
				// Calculate out time by index of cells
				isInnerForTwoDays = false;
				// The in was the last punch, so there is no out to read; the flag stops the later
				// step-backs from revisiting it.
				if (i >= rt.Rows.Count)
				{
					isInnerForTwoDays = true;
				}
				else
				{
					// Duplicates right after the in are skipped, using the in day's
					// MinBetweenInOut, before the out is taken.
					while (i > 0 && i < rt.Rows.Count)
					{
						TimeSpan ts = ((DateTime)rt.Rows[i]["DateTime"]) - ((DateTime)rt.Rows[i - 1]["DateTime"]);
						if ((int)ts.TotalMinutes < this.data.m_Row[inRow].MinBetweenInOut)
						{
							i++;
						}
						else break;
					}

					if (i < rt.Rows.Count)//If iNext<rt.rows.Count
					{
						row = rt.Rows[i];
						i++;
					}
				}

				bool ProcessOut = false;
				// A real out punch is used as it is and counts as processed.
				if (row != null)//if out exist
				{
					outDateTime = (DateTime)row["DateTime"];
					ProcessOut = true;
				}
				else if (this.data.m_Row[inRow].ContinueToOut)
				{
					// With ContinueToOut, an open in runs to the sheet end when that end is
					// already past, or to now otherwise. ProcessOut false marks a closing time
					// that was not punched.
					if (EndDate <= DateTime.Now)
					{
						outDateTime = EndDate;
						ProcessOut = false;
					}
					else
					{
						outDateTime = DateTime.Now;
						ProcessOut = true;
					}
					// Guards for a now that lies before the sheet or before the in. Both fall back
					// to an unprocessed end, so the interval is cut to one cell below.
					if (outDateTime < StartDate)
					{
						outDateTime = EndDate;
						ProcessOut = false;
					}
					if (outDateTime < inDateTime)
					{
						outDateTime = inDateTime;
						ProcessOut = false;
					}
				}
				else
				{
					// Without ContinueToOut, an open in only stays open while now is on the same
					// day row. Otherwise out equals in, and the pair is cut to a one-cell marker
					// below.
					empTS = DateTime.Now - StartDate;
					int dd = (int)(empTS.TotalMinutes / minPerPart);
					if ((dd / rowCellsCount) == inRow)
					{
						outDateTime = DateTime.Now;
						ProcessOut = true;
					}
					else
						outDateTime = inDateTime;
				}

				// Calculate start and end times by index of cells
				empTS = outDateTime - StartDate;
				// Same cell and remainder math as for the in: an out at 16:52 with the same
				// StartDate is 592 minutes, cell 39, remainder 7.
				int outInt = (int)(empTS.TotalMinutes / minPerPart);
				int Range2 = (int)(empTS.TotalMinutes - outInt * minPerPart);

				int outRow = outInt / rowCellsCount;
				// An out past the last day row produces no at row for this in.
				if (outRow < this.data.m_Row.Length)
				{
					bool OtherRow = false;
					// When the out's day does not continue to out and lies on a later row than the
					// in, the in becomes a one-cell interval. Unless the in was the last punch, i
					// also steps back so the out punch starts the next pair. An in at 23:50 and a
					// next punch at 07:55 the next day therefore end up as two separate ins.
					if (!this.data.m_Row[outRow].ContinueToOut)
					{
						if (outRow > inRow)
						{
							if (!isInnerForTwoDays)
								i--;
							OtherRow = true;
							if (inInt + 1 < this.data.cells.Length)
								outInt = inInt + 1;
							else outInt = inInt;
						}
						else if ((!ProcessOut) && ((inInt + 1) < this.data.cells.Length))
						{
							outInt = inInt + 1;
						}
					}
					else if ((!ProcessOut) && ((inInt + 1) < this.data.cells.Length))
					{
						outInt = inInt + 1;
					}
					// If separate cells exist and the in and out fall in different segments, the
					// interval is cut to one cell and, when allowed, the out punch is handed back
					// to become the next in.
					if ((this.m_Separates.Count > 0) && (!OtherRow))
					{
						int sepIndx = GetSeperateIndex(inInt);
						if (GetSeperateIndex(outInt) != sepIndx)
						{
							if (inRow + 1 < this.data.cells.Length)
								outInt = inInt + 1;
							if ((i <= rt.Rows.Count) && (!isInnerForTwoDays) && (i > 1))
								i -= 1;
						}
					}
					bool addRow = false;
					// With the first row's ProcessFirstInLastOut on, a pair whose in is on the
					// same day as the last row of at only moves that row's out, so each day ends
					// with its first in and last out. For example, 08:00-12:00 and 13:00-17:00
					// become one row 08:00-17:00.
					if (this.data.m_Row[0].ProcessFirstInLastOut && at.Rows.Count > 0)
					{
						DataRow derow = at.Rows[at.Rows.Count - 1];
						if ((int)derow["InInt"] / rowCellsCount == inRow)
						{
							derow["OutDateTime"] = outDateTime;
							derow["OutInt"] = outInt;
							addRow = true;
						}
					}
					if (!addRow)
					{
						// Otherwise a new complete row is added. FindIn and FindOut set to true
						// make LoadActualAttendanceFromMonthCardOfEmployee flag its cells instead
						// of treating it as an exception.
						DataRow attDr = at.NewRow();
						attDr["InDateTime"] = inDateTime;
						attDr["OutDateTime"] = outDateTime;
						attDr["InInt"] = inInt;
						attDr["OutInt"] = outInt;
						attDr["InIntExt"] = Range;
						attDr["OutIntExt"] = Range2;
						attDr["Flag"] = actual_WorkState;
						attDr["FindIn"] = true;
						attDr["FindOut"] = true;
						at.Rows.Add(attDr);
					}
				}
			}

			// Always returns true; all output is in at.
			return true;
		}
		/// <summary>
		/// Variant of LoadInOutOfEmployee with the same order-based pairing and row layout. No out
		/// is taken when at most one punch follows the in. An open in without ContinueToOut closes
		/// at now whenever its date is not after today. An out on a later day always steps i back.
		/// An unprocessed out on a continuing day is not widened to one cell.
		/// </summary>
		public bool LoadInOutOfEmployee_Old(Guid employeeGUID, long actual_WorkState, DataTable rt, ref DataTable at, DateTime StartDate, DateTime EndDate)
		{
			DateTime inDateTime = DateTime.Now;
			DateTime outDateTime = DateTime.Now;
			int i = 0;
			EmpWorkingHourBusiness.EmployeeMonth empM = new EmpWorkingHourBusiness.EmployeeMonth();
			EmpWorkingHourData.LastAction lda = empM.GetLastReaderDirectionBeforDate(StartDate, employeeGUID);

			TimeSpan empTS;
			int minPerPart, inInt, Range, inRow;
			DataRow row;//in or out row
			bool isInnerForTwoDays;

			int index = 0;
			while (i < rt.Rows.Count)
			{
				while (i > 0 && i < rt.Rows.Count)
				{
					TimeSpan ts = ((DateTime)rt.Rows[i]["DateTime"]) - ((DateTime)rt.Rows[i - 1]["DateTime"]);
					if ((int)ts.TotalMinutes < this.data.m_Row[index].MinBetweenInOut)
					{
						i++;
					}
					else break;
				}
				if (i >= rt.Rows.Count) break;

				DataRow timeR = rt.Rows[i];
				i++;
				inDateTime = (DateTime)timeR["DateTime"];

				// Calculate start time by index of cells
				minPerPart = 60 / PartCount;
				empTS = inDateTime - StartDate;
				inInt = (int)((empTS.TotalMinutes) / minPerPart);
				Range = (int)(empTS.TotalMinutes - inInt * minPerPart);
				int rowCellsCount = Col * PartCount;
				inRow = inInt / rowCellsCount;

				index = inRow;
				row = null;
				// Calculate out time by index of cells
				isInnerForTwoDays = false;
				// The in is the last or next-to-last punch, so no out is read and a single
				// remaining punch is left to start the next pair.
				if (i >= rt.Rows.Count - 1)
				{
					isInnerForTwoDays = true;
				}
				else
				{
					while (i > 0 && i < rt.Rows.Count)
					{
						TimeSpan ts = ((DateTime)rt.Rows[i]["DateTime"]) - ((DateTime)rt.Rows[i - 1]["DateTime"]);
						if ((int)ts.TotalMinutes < this.data.m_Row[inRow].MinBetweenInOut)
						{
							i++;
						}
						else break;
					}

					if (i < rt.Rows.Count)//If iNext<rt.rows.Count
					{
						row = rt.Rows[i];
						i++;
					}
				}

				bool ProcessOut = false;
				if (row != null)//if out exist
				{
					outDateTime = (DateTime)row["DateTime"];
					ProcessOut = true;
				}
				else if (this.data.m_Row[inRow].ContinueToOut == true)
				{
					if (EndDate <= DateTime.Now)
					{
						outDateTime = EndDate;
						ProcessOut = false;
					}
					else
					{
						outDateTime = DateTime.Now;
						ProcessOut = true;
					}
					if (outDateTime < StartDate)
					{
						outDateTime = EndDate;
						ProcessOut = false;
					}
				}
				else if (inDateTime.Date <= DateTime.Now.Date)
				{
					outDateTime = DateTime.Now;
					ProcessOut = true;
				}
				else
				{
					outDateTime = inDateTime;
				}

				// Calculate start and end times by index of cells
				empTS = outDateTime - StartDate;
				int outInt = (int)(empTS.TotalMinutes / minPerPart);
				int Range2 = (int)(empTS.TotalMinutes - outInt * minPerPart);

				int outRow = outInt / rowCellsCount;
				if (outRow < this.data.m_Row.Length)
				{
					bool OtherRow = false;
					if (!this.data.m_Row[outRow].ContinueToOut)
					{
						if (outRow > inRow)
						{
							// The out punch is always handed back here, without the last-punch
							// check that LoadInOutOfEmployee uses.
							i--;
							OtherRow = true;
							if (inInt + 1 < this.data.cells.Length)
								outInt = inInt + 1;
							else outInt = inInt;
						}
						else if ((!ProcessOut) && ((inInt + 1) < this.data.cells.Length))
						{
							outInt = inInt + 1;
						}
					}
					// Separate handling matches LoadInOutOfEmployee: intervals that cross a
					// separate shrink to one cell.
					if ((this.m_Separates.Count > 0) && (!OtherRow))
					{
						int sepIndx = GetSeperateIndex(inInt);
						if (GetSeperateIndex(outInt) != sepIndx)
						{
							if (inRow + 1 < this.data.cells.Length)
								outInt = inInt + 1;
							if ((i <= rt.Rows.Count) && (!isInnerForTwoDays) && (i > 1))
								i -= 1;
						}
					}
					bool addRow = false;
					if (this.data.m_Row[0].ProcessFirstInLastOut && at.Rows.Count > 0)
					{
						DataRow derow = at.Rows[at.Rows.Count - 1];
						if ((int)derow["InInt"] / rowCellsCount == inRow)
						{
							derow["OutDateTime"] = outDateTime;
							derow["OutInt"] = outInt;
							addRow = true;
						}
					}
					if (!addRow)
					{
						DataRow attDr = at.NewRow();
						attDr["InDateTime"] = inDateTime;
						attDr["OutDateTime"] = outDateTime;
						attDr["InInt"] = inInt;
						attDr["OutInt"] = outInt;
						attDr["InIntExt"] = Range;
						attDr["OutIntExt"] = Range2;
						attDr["Flag"] = actual_WorkState;
						attDr["FindIn"] = true;
						attDr["FindOut"] = true;
						at.Rows.Add(attDr);
					}
				}
			}

			return true;
		}
		/// <summary>
		/// Pairs punches by their Direction code, where 0, 3 and 4 are ins and 1, 2 and 5 are outs.
		/// It fills the day rows' In1/Out1 and In2/Out2 slots and appends rows to at. Rows with
		/// only one end, or with ends more than 71.99 hours apart, carry no Flag and have FindIn or
		/// FindOut false, so the month loader marks them as exceptions. The reader action before
		/// StartDate and the first one after EndDate decide whether a leading out or a trailing in
		/// belongs to a shift that crosses the sheet's edge.
		/// </summary>
		public bool LoadInOutOfEmployee_ByDeviceState(Guid employeeGUID, long actual_WorkState, DataTable rt, ref DataTable at, ref DataTable atExceptions, DateTime StartDate, DateTime EndDate)
		{
			DateTime inDateTime = DateTime.Now;
			DateTime outDateTime = DateTime.Now;
			int i = 0;
			EmpWorkingHourBusiness.EmployeeMonth empM = new EmpWorkingHourBusiness.EmployeeMonth();
			// Last punch direction and time before the sheet; it decides below whether a leading
			// out closes a shift that began before StartDate.
			EmpWorkingHourData.LastAction lda = empM.GetLastReaderDirectionBeforDate(StartDate, employeeGUID);

			TimeSpan empTS;
			int minPerPart, inInt, Range, inRow;

			// Day row whose MinBetweenInOut filters duplicates; it moves to the row of each
			// recorded pair.
			int index = 0;

			// Set when the remaining punches were all duplicates and no in is pending, so nothing
			// is left to record.
			bool Finish = false;
			while (i < rt.Rows.Count)
			{
				bool in2 = false;
				bool out2 = false;
				int direction = (int)rt.Rows[i]["Direction"];
				// The sheet opens with an out punch, which is handled on its own before the normal
				// scan.
				if (i == 0 && (direction == 1 || direction == 2 || direction == 5))
				{
					if (lda.Direction == 0 || lda.Direction == 3 || lda.Direction == 4)
					{
						TimeSpan ts = (DateTime)rt.Rows[i]["DateTime"] - lda.Date;
						// An in before the sheet within 72.99 hours of this out is taken as the
						// start of the same shift, so the pair runs from StartDate to the out. For
						// example, a last in at 28 Feb 22:00 and a first out at 1 Mar 06:00 are 8
						// hours apart and give a complete pair.
						if (ts.TotalHours <= 72.99)
						{
							inDateTime = StartDate;
							outDateTime = (DateTime)rt.Rows[i]["DateTime"];
							in2 = true;
							out2 = true;
						}
						else
						{
							// Otherwise the out has no in. DateTime.MinValue marks the missing
							// start, and in2 false keeps it out of at.
							inDateTime = DateTime.MinValue;
							outDateTime = (DateTime)rt.Rows[i]["DateTime"];
							in2 = false;
							out2 = true;
						}
					}
					else
					{
						inDateTime = DateTime.MinValue;
						outDateTime = (DateTime)rt.Rows[i]["DateTime"];
						in2 = false;
						out2 = true;
					}
					i++;
				}
				else
				{
					// Scans forward for at most one in followed by an out. A second in before any
					// out ends the scan with i moved back, so the first in is recorded alone and
					// the second starts the next pass.
					while (i < rt.Rows.Count)
					{
						direction = (int)rt.Rows[i]["Direction"];
						bool skip = false;
						// Punches closer than MinBetweenInOut minutes to the row before them are
						// skipped, whatever their direction.
						if (i > 0)
						{
							TimeSpan ts = ((DateTime)rt.Rows[i]["DateTime"]) - ((DateTime)rt.Rows[i - 1]["DateTime"]);
							if ((int)ts.TotalMinutes < this.data.m_Row[index].MinBetweenInOut)
							{
								skip = true;
							}
						}
						if (!skip)
						{
							DataRow timeR = rt.Rows[i];
							i++;
							if (direction == 0 || direction == 3 || direction == 4)//In
							{
								if (in2)
								{
									i--;
									break;
								}
								inDateTime = (DateTime)timeR["DateTime"];
								in2 = true;
							}
							else//Out
							{
								// The first out ends the pair; an out with no in before it leaves
								// in2 false and gives an out-only record.
								outDateTime = (DateTime)timeR["DateTime"];
								out2 = true;
								break;
							}
						}
						else
						{
							i++;
							// A duplicate at the very end with no in pending ends the whole method
							// without another record.
							if (i >= rt.Rows.Count && !in2)
							{
								Finish = true;
							}
						}
					}//while
				}
				// An in left open at the end of the punch list is closed at EndDate when the first
				// reader action after EndDate is an out within 23 hours of the in, meaning the
				// shift runs past the sheet end.
				if ((i == rt.Rows.Count) && in2 && !out2)
				{
					EmpWorkingHourData.LastAction nextLda = EmpWorkingHourData.EmployeeMonth_GetFirstReaderDirectionAfterDate(EndDate, employeeGUID);
					TimeSpan ts = nextLda.Date - inDateTime;
					if (ts.TotalHours <= 23.0)
					{
						if (nextLda.Direction == 1 || nextLda.Direction == 2 || nextLda.Direction == 5)
						{
							outDateTime = EndDate;
							out2 = true;
						}
					}
				}//if
				if (Finish) break;

				// Calculate start time by index of cells
				minPerPart = 60 / PartCount;
				empTS = inDateTime - StartDate;
				inInt = (int)((empTS.TotalMinutes) / minPerPart);
				Range = (int)(empTS.TotalMinutes - inInt * minPerPart);
				int rowCellsCount = Col * PartCount;
				inRow = inInt / rowCellsCount;

				// Calculate start and end times by index of cells
				empTS = outDateTime - StartDate;
				int outInt = (int)(empTS.TotalMinutes / minPerPart);
				int Range2 = (int)(empTS.TotalMinutes - outInt * minPerPart);

				int outRow = outInt / rowCellsCount;

				#region MyRegion
				// Stores the pair on the in's day row, or on the out's row for an out-only record.
				// The first pair goes to slot 1, the second to slot 2, and any further pairs are
				// appended to m_Notes as '#' followed by the time texts.
				if (in2 | out2)
				{
					RowDay rd = ((in2) ? this.data.m_Row[inRow] : this.data.m_Row[outRow]);
					if (!rd.m_In1.HasValue)
					{
						if (in2)
							rd.m_In1 = inDateTime;
						if (out2)
							rd.m_Out1 = outDateTime;
					}
					else if (!rd.m_In2.HasValue)
					{
						if (in2)
							rd.m_In2 = inDateTime;
						if (out2)
							rd.m_Out2 = outDateTime;
					}
					else
					{
						rd.m_Notes += "#" + inDateTime.ToString();
						rd.m_Notes += "#" + outDateTime.ToString();
					}
				}
				#endregion

				// A complete pair up to 71.99 hours long becomes one flagged row of at, and the
				// duplicate filter then moves to the out's day.
				if (in2 & out2)
				{
					TimeSpan ts = outDateTime - inDateTime;
					if (ts.TotalHours <= 71.99)
					{
						DataRow attDr = at.NewRow();
						attDr["InDateTime"] = inDateTime;
						attDr["InInt"] = inInt;
						attDr["OutDateTime"] = outDateTime;
						attDr["OutInt"] = outInt;
						attDr["InIntExt"] = Range;
						attDr["OutIntExt"] = Range2;
						attDr["Flag"] = actual_WorkState;
						attDr["FindIn"] = in2;
						attDr["FindOut"] = out2;
						at.Rows.Add(attDr);
						index = outInt / rowCellsCount;
					}
					else
					{
						DataRow attDr = at.NewRow();
						attDr["InDateTime"] = inDateTime;
						attDr["InInt"] = inInt;
						attDr["InIntExt"] = Range;
						attDr["OutIntExt"] = Range2;
						attDr["FindIn"] = in2;
						attDr["FindOut"] = false;
						at.Rows.Add(attDr);
						//Exeption
						DataRow derow;
						derow = at.NewRow();
						derow["OutDateTime"] = outDateTime;
						derow["OutInt"] = outInt;
						derow["InIntExt"] = Range;
						derow["OutIntExt"] = Range2;
						derow["FindIn"] = false;
						derow["FindOut"] = out2;
						at.Rows.Add(derow);

						index = outInt / rowCellsCount;
					}
				}
				else
				{
					//Exeption
					DataRow derow;
					derow = at.NewRow();
					if (in2)
					{
						derow["InDateTime"] = inDateTime;
						derow["InInt"] = inInt;
						index = inInt / rowCellsCount;
					}
					if (out2)
					{
						derow["OutDateTime"] = outDateTime;
						derow["OutInt"] = outInt;
						index = outInt / rowCellsCount;
					}
					derow["InIntExt"] = Range;
					derow["OutIntExt"] = Range2;
					derow["FindIn"] = in2;
					derow["FindOut"] = out2;
					at.Rows.Add(derow);
				}
			}

			return true;
		}
		/// <summary>
		/// Pairs punches by per-day time windows. For each day row it takes the punches from that
		/// row's start to the same time the next day and walks the states In1, Out1, In2, Out2 and
		/// extras. A punch is accepted only inside the day's window for the current state, and the
		/// results go into the row's slots. A second pass turns each filled slot into a row of at,
		/// closing an open in at now while its out window is still open today.
		/// </summary>
		public bool LoadInOutOfEmployee_ByRangas(Guid employeeGUID, long actual_WorkState, DataTable rt, ref DataTable at, ref DataTable atExceptions, DateTime StartDate, DateTime EndDate)
		{
			DateTime inDateTime = DateTime.Now;
			DateTime outDateTime = DateTime.Now;

			#region Rangas
			for (int d = 0; d < this.data.m_Row.Length; d++)
			{
				// Start of the day window. StartDate here is already shifted by StartHour, so each
				// day runs from its day-start time to the same time the next day.
				DateTime DeviceDayDate = StartDate.AddDays(d);
				RowDay rd = this.data.m_Row[d];
				DateTime nextDay = DeviceDayDate.AddDays(1);
				// DataTable expression with #date# literals in the invariant MM/dd/yyyy HH:mm
				// format, so the filter parses the same in any culture. Both ends are inclusive,
				// so a punch exactly at the boundary falls into two days.
				string whereStatement = "datetime >= #" + DeviceDayDate.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture) + "#" + " AND datetime <= #" + nextDay.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture) + "#";
				string sortExpression = "datetime";
				// Window bounds as minutes after midnight of the row's date. An absent bound gives
				// 0 but is then ignored, because the HasValue checks decide whether it applies.
				int rgIn1From = (rd.m_RangeIn1From.HasValue) ? rd.m_RangeIn1From.Value.Hour * 60 + rd.m_RangeIn1From.Value.Minute : 0;
				int rgIn1To = (rd.m_RangeIn1To.HasValue) ? rd.m_RangeIn1To.Value.Hour * 60 + rd.m_RangeIn1To.Value.Minute : 0;

				int rgOut1From = (rd.m_RangeOut1From.HasValue) ? rd.m_RangeOut1From.Value.Hour * 60 + rd.m_RangeOut1From.Value.Minute : 0;
				int rgOut1To = (rd.m_RangeOut1To.HasValue) ? rd.m_RangeOut1To.Value.Hour * 60 + rd.m_RangeOut1To.Value.Minute : 0;
				// An out window that wraps midnight gets 1440 added to its end, so 22:00 to 02:00
				// becomes 1320 to 1560, matching the cRange values of next-day punches.
				if ((rgOut1To != 0) && (rgOut1From > rgOut1To)) rgOut1To += 24 * 60;

				int rgIn2From = (rd.m_RangeIn2From.HasValue) ? rd.m_RangeIn2From.Value.Hour * 60 + rd.m_RangeIn2From.Value.Minute : 0;
				int rgIn2To = (rd.m_RangeIn2To.HasValue) ? rd.m_RangeIn2To.Value.Hour * 60 + rd.m_RangeIn2To.Value.Minute : 0;

				int rgOut2From = (rd.m_RangeOut2From.HasValue) ? rd.m_RangeOut2From.Value.Hour * 60 + rd.m_RangeOut2From.Value.Minute : 0;
				int rgOut2To = (rd.m_RangeOut2To.HasValue) ? rd.m_RangeOut2To.Value.Hour * 60 + rd.m_RangeOut2To.Value.Minute : 0;
				if ((rgOut2To != 0) && (rgOut2From > rgOut2To)) rgOut2To += 24 * 60;
				//findRowsInRange
				DataRow[] foundRows = rt.Select(whereStatement, sortExpression);
				int state = 1;//1:In1 , 2:Out1 , 3:In2 , 4:Out2 , 5:Exeptions
				// Index into the day's punches; a state may examine the same punch again without
				// moving past it.
				int i2 = 0;
				while (i2 < foundRows.Length)
				{
					DateTime cRangeTime = (DateTime)foundRows[i2]["datetime"];
					// Near-duplicates are dropped only while looking for an in or collecting
					// extras. The out states keep them, because they already move on to the latest
					// punch in their window.
					switch (state)
					{
						case 2:
						case 4:
							break;
						default:
							if (i2 > 0)
							{
								DateTime preRangeTime = (DateTime)foundRows[i2 - 1]["datetime"];
								TimeSpan tsp = cRangeTime - preRangeTime;
								if ((int)tsp.TotalMinutes < rd.MinBetweenInOut)
								{
									i2++;
									continue;
								}
							}
							break;
					}
					// Minutes after midnight of the row's date, with 1440 added for a punch on the
					// next calendar day. With a day starting 1 Mar 07:00, a punch at 2 Mar 01:30
					// is 1530.
					int cRange = cRangeTime.Hour * 60 + cRangeTime.Minute;
					if ((cRangeTime - DateTime.MinValue).Days > (DeviceDayDate - DateTime.MinValue).Days)
						cRange += 24 * 60;
					// In1: punches before the window are skipped, and a punch inside it becomes
					// In1. A punch after the window closes the In1 search without being consumed,
					// so Out1 looks at it next. With no window, the first punch is In1.
					if (state == 1)
					{
						if (rd.m_RangeIn1From.HasValue || rd.m_RangeIn1To.HasValue)
						{
							if (rd.m_RangeIn1From.HasValue)
							{
								if (cRange >= rgIn1From)
								{
									if (rd.m_RangeIn1To.HasValue)
									{
										if (cRange <= rgIn1To)
										{
											rd.m_In1 = cRangeTime;
											i2++;
											state = 2;
										}
										else
											state = 2;
									}
									else
									{
										rd.m_In1 = cRangeTime;
										i2++;
										state = 2;
									}
								}
								else
									i2++;
							}
							else// In1To!=0
							{
								if (cRange <= rgIn1To)
								{
									rd.m_In1 = cRangeTime;
									i2++;
									state = 2;
								}
								else
									state = 2;
							}
						}
						else
						{
							rd.m_In1 = cRangeTime;
							i2++;
							state = 2;
						}
					}
					else if (state == 2)
					{
						// Out1: inside the window, the state keeps moving on while the next
						// punch's time of day is still within the window end, so the last punch in
						// the window becomes Out1. With a 16:00-18:00 window and punches at 16:05,
						// 17:30 and 19:00, Out1 is 17:30. The look-ahead compares the plain time
						// of day, without the next-day 1440.
						if (rd.m_RangeOut1From.HasValue || rd.m_RangeOut1To.HasValue)
						{
							if (rd.m_RangeOut1From.HasValue)
							{
								if (cRange >= rgOut1From)
								{
									if (rd.m_RangeOut1To.HasValue)
									{
										if (cRange <= rgOut1To)
										{
											if (i2 + 1 < foundRows.Length)
											{
												DateTime nextRangeTime = (DateTime)foundRows[i2 + 1]["datetime"];
												if ((nextRangeTime.Hour * 60 + nextRangeTime.Minute) <= rgOut1To)
												{
													i2++;
												}
												else
												{
													rd.m_Out1 = cRangeTime;
													i2++;
													state = 3;
												}
											}
											else
											{
												rd.m_Out1 = cRangeTime;
												i2++;
												state = 3;
											}
										}
										else
											state = 3;
									}
									else
									{
										rd.m_Out1 = cRangeTime;
										i2++;
										state = 3;
									}
								}
								else
									i2++;
							}
							else// Out1To!=0
							{
								if (cRange <= rgOut1To)
								{
									if (i2 + 1 < foundRows.Length)
									{
										DateTime nextRangeTime = (DateTime)foundRows[i2 + 1]["datetime"];
										if ((nextRangeTime.Hour * 60 + nextRangeTime.Minute) <= rgOut1To)
										{
											i2++;
										}
										else
										{
											rd.m_Out1 = cRangeTime;
											i2++;
											state = 3;
										}
									}
									else
									{
										rd.m_Out1 = cRangeTime;
										i2++;
										state = 3;
									}
								}
								else
									state = 3;
							}
						}
						else
						{
							rd.m_Out1 = cRangeTime;
							i2++;
							state = 3;
						}
					}
					else if (state == 3)
					{
						// In2 follows the same rules as In1, using the second in window.
						if (rd.m_RangeIn2From.HasValue || rd.m_RangeIn2To.HasValue)
						{
							if (rd.m_RangeIn2From.HasValue)
							{
								if (cRange >= rgIn2From)
								{
									if (rd.m_RangeIn2To.HasValue)
									{
										if (cRange <= rgIn2To)
										{
											rd.m_In2 = cRangeTime;
											i2++;
											state = 4;
										}
										else
											state = 4;
									}
									else
									{
										rd.m_In2 = cRangeTime;
										i2++;
										state = 4;
									}
								}
								else
									i2++;
							}
							else// in2To!=0
							{
								if (cRange <= rgIn2To)
								{
									rd.m_In2 = cRangeTime;
									i2++;
									state = 4;
								}
								else
									state = 4;
							}
						}
						else
						{
							rd.m_In2 = cRangeTime;
							i2++;
							state = 4;
						}
					}
					else if (state == 4)
					{
						// Out2 follows the same rules as Out1, using the second out window; after
						// it, the remaining punches are extras.
						if (rd.m_RangeOut2From.HasValue || rd.m_RangeOut2To.HasValue)
						{
							if (rd.m_RangeOut2From.HasValue)
							{
								if (cRange >= rgOut2From)
								{
									if (rd.m_RangeOut2To.HasValue)
									{
										if (cRange <= rgOut2To)
										{
											if (i2 + 1 < foundRows.Length)
											{
												DateTime nextRangeTime = (DateTime)foundRows[i2 + 1]["datetime"];
												if ((nextRangeTime.Hour * 60 + nextRangeTime.Minute) <= rgOut2To)
												{
													i2++;
												}
												else
												{
													rd.m_Out2 = cRangeTime;
													i2++;
													state = 5;
												}
											}
											else
											{
												rd.m_Out2 = cRangeTime;
												i2++;
												state = 5;
											}
										}
										else
											state = 5;
									}
									else
									{
										rd.m_Out2 = cRangeTime;
										i2++;
										state = 5;
									}
								}
								else
									i2++;
							}
							else// out2To!=0
							{
								if (cRange <= rgOut2To)
								{
									if (i2 + 1 < foundRows.Length)
									{
										DateTime nextRangeTime = (DateTime)foundRows[i2 + 1]["datetime"];
										if ((nextRangeTime.Hour * 60 + nextRangeTime.Minute) <= rgOut2To)
										{
											i2++;
										}
										else
										{
											rd.m_Out2 = cRangeTime;
											i2++;
											state = 5;
										}
									}
									else
									{
										rd.m_Out2 = cRangeTime;
										i2++;
										state = 5;
									}
								}
								else
									state = 5;
							}
						}
						else
						{
							rd.m_Out2 = cRangeTime;
							i2++;
							state = 5;
						}
					}//end state 4
					else if (state == 5)
					{
						// Punches after Out2 are collected on the day row as exceptions.
						rd.m_Exeptions.Add(cRangeTime);
						i2++;
					}

				}
			}//end index rows
			#endregion

			#region fill at rows
			// Second pass: each day row yields up to two rows of at, one for each slot that has an
			// in or an out.
			for (int d = 0; d < this.data.m_Row.Length; d++)
			{
				RowDay rd = this.data.m_Row[d];
				if ((rd.m_In1.HasValue) || (rd.m_Out1.HasValue))
				{
					DataRow attDr = at.NewRow();
					if (rd.m_In1.HasValue)
					{
						// Cell and minute remainder of the in, using the same 60 / PartCount cell
						// length as the other pairing methods.
						int inInt1 = (int)((rd.m_In1.Value - StartDate).TotalMinutes / (60 / PartCount));
						int Range1 = (int)((rd.m_In1.Value - StartDate).TotalMinutes - inInt1 * (60 / PartCount));
						attDr["InDateTime"] = rd.m_In1.Value;
						attDr["InInt"] = inInt1;
						attDr["InIntExt"] = Range1;
					}
					if (rd.m_Out1.HasValue)
					{
						int outInt1 = (int)((rd.m_Out1.Value - StartDate).TotalMinutes / (60 / PartCount));
						int Range2 = (int)((rd.m_Out1.Value - StartDate).TotalMinutes - outInt1 * (60 / PartCount));
						attDr["OutDateTime"] = rd.m_Out1.Value;
						attDr["OutInt"] = outInt1;
						attDr["OutIntExt"] = Range2;
					}
					// A slot with only one end keeps FindIn or FindOut false and gets no Flag, so
					// the month loader marks an exception instead of filling cells.
					attDr["FindIn"] = rd.m_In1.HasValue;
					attDr["FindOut"] = rd.m_Out1.HasValue;
					if (rd.m_In1.HasValue && rd.m_Out1.HasValue)
						attDr["Flag"] = actual_WorkState;
					// An in without an out, on a day whose date is before now and whose next day
					// start is still ahead, is taken as still at work. Its out becomes now,
					// provided the Out1 window has no end or that end, in minutes and with the
					// 1440 wrap, is later than now.
					if (rd.m_Date < DateTime.Now)	// For Today's date
					{
						if ((rd.m_Date.AddDays(1).AddHours(rd.DayStart.Hour + (rd.DayStart.Minute / 60)) > DateTime.Now)
							&& rd.m_In1.HasValue && !rd.m_Out1.HasValue)
						{
							int rgOut1From = rd.m_RangeOut1From.HasValue ? rd.m_RangeOut1From.Value.Hour * 60 + rd.m_RangeOut1From.Value.Minute : 0;
							int rgOut1To = rd.m_RangeOut1To.HasValue ? rd.m_RangeOut1To.Value.Hour * 60 + rd.m_RangeOut1To.Value.Minute : 0;
							if ((rgOut1To != 0) && (rgOut1From > rgOut1To)) rgOut1To += 24 * 60;
							int nowMinutes = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
							// A now on the calendar day after the row's date gets 1440 added, as
							// punches do.
							if ((DateTime.Now - DateTime.MinValue).Days > (rd.m_Date - DateTime.MinValue).Days)
								nowMinutes += 24 * 60;								
							if (!rd.m_RangeOut1To.HasValue || rgOut1To > nowMinutes)
							{
								int x = (int)((DateTime.Now - StartDate).TotalMinutes / (60 / PartCount));
								int ex = (int)((DateTime.Now - StartDate).TotalMinutes - x * (60 / PartCount));
								attDr["OutDateTime"] = DateTime.Now;
								attDr["OutInt"] = x;
								attDr["OutIntExt"] = ex;
								attDr["FindOut"] = true;
								attDr["Flag"] = actual_WorkState;
							}
						}
					}
					at.Rows.Add(attDr);
				}
				// Slot 2 is emitted the same way.
				if ((rd.m_In2.HasValue) || (rd.m_Out2.HasValue))
				{
					DataRow attDr = at.NewRow();
					if (rd.m_In2.HasValue)
					{
						int inInt1 = (int)((rd.m_In2.Value - StartDate).TotalMinutes / (60 / PartCount));
						int Range1 = (int)((rd.m_In2.Value - StartDate).TotalMinutes - inInt1 * (60 / PartCount));
						attDr["InDateTime"] = rd.m_In2.Value;
						attDr["InInt"] = inInt1;
						attDr["InIntExt"] = Range1;
					}
					if (rd.m_Out2.HasValue)
					{
						int outInt1 = (int)((rd.m_Out2.Value - StartDate).TotalMinutes / (60 / PartCount));
						int Range2 = (int)((rd.m_Out2.Value - StartDate).TotalMinutes - outInt1 * (60 / PartCount));
						attDr["OutDateTime"] = rd.m_Out2.Value;
						attDr["OutInt"] = outInt1;
						attDr["OutIntExt"] = Range2;
					}
					attDr["FindIn"] = rd.m_In2.HasValue;
					attDr["FindOut"] = rd.m_Out2.HasValue;
					if (rd.m_In2.HasValue && rd.m_Out2.HasValue)
						attDr["Flag"] = actual_WorkState;
					if (rd.m_Date < DateTime.Now)	// For Today's date
					{
						if ((rd.m_Date.AddDays(1).AddHours(rd.DayStart.Hour + (rd.DayStart.Minute / 60)) > DateTime.Now)
							&& rd.m_In2.HasValue && !rd.m_Out2.HasValue)
						{
							int rgOut2From = rd.m_RangeOut2From.HasValue ? rd.m_RangeOut2From.Value.Hour * 60 + rd.m_RangeOut2From.Value.Minute : 0;
							int rgOut2To = rd.m_RangeOut2To.HasValue ? rd.m_RangeOut2To.Value.Hour * 60 + rd.m_RangeOut2To.Value.Minute : 0;
							if ((rgOut2To != 0) && (rgOut2From > rgOut2To)) rgOut2To += 24 * 60;
							int nowMinutes = DateTime.Now.Hour * 60 + DateTime.Now.Minute;
							if ((DateTime.Now - DateTime.MinValue).Days > (rd.m_Date - DateTime.MinValue).Days)
								nowMinutes += 24 * 60;								
							if (!rd.m_RangeOut2To.HasValue || rgOut2To > nowMinutes)
							{
								// For slot 2, a window end also requires now to be past the window
								// start before an open in is closed at now.
								if (!rd.m_RangeOut2To.HasValue || rgOut2From < nowMinutes)
								{
									int x = (int)((DateTime.Now - StartDate).TotalMinutes / (60 / PartCount));
									int ex = (int)((DateTime.Now - StartDate).TotalMinutes - x * (60 / PartCount));
									attDr["OutDateTime"] = DateTime.Now;
									attDr["OutInt"] = x;
									attDr["OutIntExt"] = ex;
									attDr["FindOut"] = true;
									attDr["Flag"] = actual_WorkState;
								}
							}
						}
					}
					at.Rows.Add(attDr);
				}
			}
			#endregion

			return true;
		}
		/// <summary>
		/// Turns manual time-state rows into rows of at, with cell indexes, the state's flag, its
		/// name and its type. Types 0 and 4 cover whole days from StartHour on the first date to
		/// StartHour after the last. Type 1 covers a span within the start date, and type 3 a span
		/// from start date and time to end date and time. Type 2 rows, and type 0 or 4 rows limited
		/// to specific weekdays, are copied to RepeatedManualState for day-by-day expansion.
		/// </summary>
		public bool LoadManualStateOfEmployee(Guid employeeGUID, DataTable manualState, ref DataTable RepeatedManualState, ref DataTable at, DateTime StartDate, DateTime EndDate)
		{
			DateTime inDateTime = DateTime.Now;
			DateTime outDateTime = DateTime.Now;
			#region repeat for each state cell
			foreach (DataRow timeR in manualState.Rows)
			{
				// Calculate start and end times by index of cells
				DateTime sDate = (DateTime)timeR["StartDate"];
				DateTime eDate = (DateTime)timeR["EndDate"];
				DateTime sTime = (DateTime)timeR["StartTime"];
				DateTime eTime = (DateTime)timeR["EndTime"];
				if ((int)timeR["Type"] == 0 || (int)timeR["Type"] == 4)//Full Day,Full Day With Deduction
				{
					if ((bool)timeR["InSpecificDays"])
					{
						object[] itemArr = timeR.ItemArray;
						DataRow newRows = RepeatedManualState.NewRow();
						newRows.ItemArray = itemArr;
						RepeatedManualState.Rows.Add(newRows);
						continue;
					}
					else
					{
						// A whole-day state runs from StartHour on its first date to StartHour
						// after its last date. With StartHour 7, 5 Mar to 5 Mar gives 5 Mar 07:00
						// to 6 Mar 07:00, since 23:59:59 plus one second is the next midnight.
						inDateTime = new DateTime(sDate.Year, sDate.Month, sDate.Day, this.StartHour, 0, 0);
						outDateTime = new DateTime(eDate.Year, eDate.Month, eDate.Day, 23, 59, 59);
						outDateTime = outDateTime.AddSeconds(1);
						outDateTime = outDateTime.AddHours(this.StartHour);
					}
				}
				if ((int)timeR["Type"] == 1)//partly
				{
					// Both times are placed on the start date, so a partial state never reaches
					// past that day.
					inDateTime = new DateTime(sDate.Year, sDate.Month, sDate.Day, sTime.Hour, sTime.Minute, 0);
					outDateTime = new DateTime(sDate.Year, sDate.Month, sDate.Day, eTime.Hour, eTime.Minute, 0);
				}
				if ((int)timeR["Type"] == 2)//periodic
				{
					DataRow newRows = RepeatedManualState.NewRow();
					object[] itemArr = timeR.ItemArray;
					newRows.ItemArray = itemArr;
					RepeatedManualState.Rows.Add(newRows);
					continue;
				}
				if ((int)timeR["Type"] == 3)//Full Day With Out allgace
				{
					inDateTime = new DateTime(sDate.Year, sDate.Month, sDate.Day, sTime.Hour, sTime.Minute, 0);
					outDateTime = new DateTime(eDate.Year, eDate.Month, eDate.Day, eTime.Hour, eTime.Minute, 0);
				}

				// Clamped to the sheet so the cell indexes below stay inside it.
				if (inDateTime < StartDate)
					inDateTime = StartDate;
				if (outDateTime > EndDate)
					outDateTime = EndDate;
				// Indexes are truncated like the punch ones, and the cells flagged later are InInt
				// up to OutInt - 1.
				int minPerPart = 60 / PartCount;
				TimeSpan empTS = inDateTime - StartDate;
				int inInt = (int)(empTS.TotalMinutes / minPerPart);
				empTS = outDateTime - StartDate;
				int outInt = (int)(empTS.TotalMinutes / minPerPart);

				DataRow attDr = at.NewRow();
				attDr["InDateTime"] = inDateTime;
				attDr["OutDateTime"] = outDateTime;
				attDr["InInt"] = inInt;
				attDr["OutInt"] = outInt;
				attDr["Flag"] = (long)timeR["Flag"];
				attDr["FindIn"] = true;
				attDr["FindOut"] = true;
				attDr["Name"] = timeR["TimestateName"];
				attDr["Type"] = timeR["Type"];
				at.Rows.Add(attDr);
			}
			#endregion
			return true;
		}
		/// <summary>
		/// Expands repeating manual states into one row of at per day, between the row's dates
		/// clamped to the sheet. When InSpecificDays is set, weekdays not listed in InDays are
		/// skipped. Type 0 covers the day from StartHour to StartHour the next day; every other
		/// type uses the row's start and end times on that day. Indexes are clamped to the cell
		/// range, because a day's span can begin before StartDate or end after the last cell.
		/// </summary>
		public bool LoadRepeatedManualStateOfEmployee(Guid employeeGUID, DataTable RepeatedManualState, ref DataTable at, DateTime StartDate, DateTime EndDate)
		{
			DateTime inDateTime = DateTime.Now;
			DateTime outDateTime = DateTime.Now;
			#region repeat for each state cell
			foreach (DataRow timeR in RepeatedManualState.Rows)
			{
				DateTime sDate = (DateTime)timeR["StartDate"];
				DateTime eDate = (DateTime)timeR["EndDate"];
				DateTime sTime = (DateTime)timeR["StartTime"];
				DateTime eTime = (DateTime)timeR["EndTime"];
				// sDate may pick up StartDate's time of day here, but only its date parts are used
				// below.
				if (sDate < StartDate)
					sDate = StartDate;
				// eDate is cut to EndDate's date, and the loop compares dates only, so the sheet's
				// last day is included.
				if (eDate > EndDate)
					eDate = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day);

				for (DateTime newDate = sDate; newDate.Date <= eDate.Date; newDate = newDate.AddDays(1))
				{
					// Calculate start and end times by index of cells
					if ((bool)timeR["InSpecificDays"])
					{
						// Weekday code from Sunday = 1 to Saturday = 7, looked up as a substring
						// of InDays; a Monday is included when InDays contains '2'.
						int cur = (int)newDate.DayOfWeek + 1;
						if (!((string)timeR["InDays"]).Contains(cur.ToString()))
							continue;
					}
					if ((int)timeR["Type"] == 0)//Full Day
					{
						inDateTime = new DateTime(newDate.Year, newDate.Month, newDate.Day, this.StartHour, 0, 0);
						outDateTime = new DateTime(newDate.Year, newDate.Month, newDate.Day, 23, 59, 59);
						outDateTime = outDateTime.AddSeconds(1);
						outDateTime = outDateTime.AddHours(this.StartHour);
					}
					else
					{
						inDateTime = new DateTime(newDate.Year, newDate.Month, newDate.Day, sTime.Hour, sTime.Minute, 0);
						outDateTime = new DateTime(newDate.Year, newDate.Month, newDate.Day, eTime.Hour, eTime.Minute, 0);
					}
					int minPerPart = 60 / PartCount;
					TimeSpan empTS = inDateTime - StartDate;
					int inInt = (int)(empTS.TotalMinutes / minPerPart);
					// Clamping keeps the first day's span, which may start before StartDate, and a
					// last span that runs past the grid inside the cell array.
					inInt = (inInt < 0) ? 0 : inInt;
					empTS = outDateTime - StartDate;
					int outInt = (int)(empTS.TotalMinutes / minPerPart);
					outInt = (outInt >= this.data.cells.Length) ? this.data.cells.Length - 1 : outInt;

					DataRow attDr = at.NewRow();
					attDr["InDateTime"] = inDateTime;
					attDr["OutDateTime"] = outDateTime;
					attDr["InInt"] = inInt;
					attDr["OutInt"] = outInt;
					attDr["Flag"] = (long)timeR["Flag"];
					attDr["FindIn"] = true;
					attDr["FindOut"] = true;
					attDr["Name"] = timeR["TimestateName"];
					attDr["Type"] = timeR["Type"];
					at.Rows.Add(attDr);
				}//end for repeat
			}
			#endregion
			return true;
		}

		/// <summary>
		/// Same expansion as LoadManualStateOfEmployee, applied to manual deletion states; the rows
		/// it produces drive the clearing of flags rather than setting them.
		/// </summary>
		public bool LoadManualDelStateOfEmployee(Guid employeeGUID, DataTable manualState, ref DataTable RepeatedManualState, ref DataTable at, DateTime StartDate, DateTime EndDate)
		{
			DateTime inDateTime = DateTime.Now;
			DateTime outDateTime = DateTime.Now;
			#region repeat for each state cell
			foreach (DataRow timeR in manualState.Rows)
			{
				// Calculate start and end times by index of cells
				DateTime sDate = (DateTime)timeR["StartDate"];
				DateTime eDate = (DateTime)timeR["EndDate"];
				DateTime sTime = (DateTime)timeR["StartTime"];
				DateTime eTime = (DateTime)timeR["EndTime"];
				if ((int)timeR["Type"] == 0 || (int)timeR["Type"] == 4)//Full Day,Full Day With Deduction
				{
					if ((bool)timeR["InSpecificDays"])
					{
						object[] itemArr = timeR.ItemArray;
						DataRow newRows = RepeatedManualState.NewRow();
						newRows.ItemArray = itemArr;
						RepeatedManualState.Rows.Add(newRows);
						continue;
					}
					else
					{
						inDateTime = new DateTime(sDate.Year, sDate.Month, sDate.Day, this.StartHour, 0, 0);
						outDateTime = new DateTime(eDate.Year, eDate.Month, eDate.Day, 23, 59, 59);
						outDateTime = outDateTime.AddSeconds(1);
						outDateTime = outDateTime.AddHours(this.StartHour);
					}
				}
				if ((int)timeR["Type"] == 1)//partly
				{
					inDateTime = new DateTime(sDate.Year, sDate.Month, sDate.Day, sTime.Hour, sTime.Minute, 0);
					outDateTime = new DateTime(sDate.Year, sDate.Month, sDate.Day, eTime.Hour, eTime.Minute, 0);
				}

				// Periodic deletion states go to the repeated table and are expanded per day by
				// LoadRepeatedManualDelStateOfEmployee.
				if ((int)timeR["Type"] == 2)//periodic
				{
					DataRow newRows = RepeatedManualState.NewRow();
					object[] itemArr = timeR.ItemArray;
					newRows.ItemArray = itemArr;
					RepeatedManualState.Rows.Add(newRows);
					continue;
				}
				if ((int)timeR["Type"] == 3)//Full Day With Out allgace
				{
					inDateTime = new DateTime(sDate.Year, sDate.Month, sDate.Day, sTime.Hour, sTime.Minute, 0);
					outDateTime = new DateTime(eDate.Year, eDate.Month, eDate.Day, eTime.Hour, eTime.Minute, 0);
				}

				if (inDateTime < StartDate)
					inDateTime = StartDate;
				if (outDateTime > EndDate)
					outDateTime = EndDate;
				int minPerPart = 60 / PartCount;
				TimeSpan empTS = inDateTime - StartDate;
				int inInt = (int)(empTS.TotalMinutes / minPerPart);
				empTS = outDateTime - StartDate;
				int outInt = (int)(empTS.TotalMinutes / minPerPart);

				DataRow attDr = at.NewRow();
				attDr["InDateTime"] = inDateTime;
				attDr["OutDateTime"] = outDateTime;
				attDr["InInt"] = inInt;
				attDr["OutInt"] = outInt;
				attDr["Flag"] = (long)timeR["Flag"];
				attDr["FindIn"] = true;
				attDr["FindOut"] = true;
				attDr["Name"] = timeR["TimestateName"];
				attDr["Type"] = timeR["Type"];
				at.Rows.Add(attDr);
			}
			#endregion
			return true;
		}
		/// <summary>
		/// Same day-by-day expansion as LoadRepeatedManualStateOfEmployee, for repeated deletion
		/// states; the month loader clears their flags from the covered cells.
		/// </summary>
		public bool LoadRepeatedManualDelStateOfEmployee(Guid employeeGUID, DataTable RepeatedManualState, ref DataTable at, DateTime StartDate, DateTime EndDate)
		{
			DateTime inDateTime = DateTime.Now;
			DateTime outDateTime = DateTime.Now;
			#region repeat for each state cell
			foreach (DataRow timeR in RepeatedManualState.Rows)
			{
				DateTime sDate = (DateTime)timeR["StartDate"];
				DateTime eDate = (DateTime)timeR["EndDate"];
				DateTime sTime = (DateTime)timeR["StartTime"];
				DateTime eTime = (DateTime)timeR["EndTime"];
				if (sDate < StartDate)
					sDate = StartDate;
				if (eDate > EndDate)
					eDate = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day);

				for (DateTime newDate = sDate; newDate.Date <= eDate.Date; newDate = newDate.AddDays(1))
				{
					// Calculate start and end times by index of cells
					if ((bool)timeR["InSpecificDays"])
					{
						int cur = (int)newDate.DayOfWeek + 1;
						if (!((string)timeR["InDays"]).Contains(cur.ToString()))
							continue;
					}
					if ((int)timeR["Type"] == 0)//Full Day
					{
						inDateTime = new DateTime(newDate.Year, newDate.Month, newDate.Day, this.StartHour, 0, 0);
						outDateTime = new DateTime(newDate.Year, newDate.Month, newDate.Day, 23, 59, 59);
						outDateTime = outDateTime.AddSeconds(1);
						outDateTime = outDateTime.AddHours(this.StartHour);
					}
					else
					{
						inDateTime = new DateTime(newDate.Year, newDate.Month, newDate.Day, sTime.Hour, sTime.Minute, 0);
						outDateTime = new DateTime(newDate.Year, newDate.Month, newDate.Day, eTime.Hour, eTime.Minute, 0);
					}
					int minPerPart = 60 / PartCount;
					TimeSpan empTS = inDateTime - StartDate;
					int inInt = (int)(empTS.TotalMinutes / minPerPart);
					inInt = (inInt < 0) ? 0 : inInt;
					empTS = outDateTime - StartDate;
					int outInt = (int)(empTS.TotalMinutes / minPerPart);
					outInt = (outInt >= this.data.cells.Length) ? this.data.cells.Length - 1 : outInt;

					DataRow attDr = at.NewRow();
					attDr["InDateTime"] = inDateTime;
					attDr["OutDateTime"] = outDateTime;
					attDr["InInt"] = inInt;
					attDr["OutInt"] = outInt;
					attDr["Flag"] = (long)timeR["Flag"];
					attDr["FindIn"] = true;
					attDr["FindOut"] = true;
					attDr["Name"] = timeR["TimestateName"];
					attDr["Type"] = timeR["Type"];
					at.Rows.Add(attDr);
				}//end for repeat
			}
			#endregion
			return true;
		}
		/// <summary>
		/// Loads one employee's actual attendance into the sheet. It shifts the sheet range by
		/// StartHour, reads punches, and pairs them with the method chosen by the first day row's
		/// options. It then reads manual states, manual deletions and the shift schedule. Flags are
		/// written in a fixed order: schedule, punched pairs and exceptions, manual states with day
		/// notes, and last the deletions, which clear their bits from whatever the earlier steps
		/// and the attendance system set.
		/// </summary>
		public bool LoadActualAttendanceFromMonthCardOfEmployee(Guid employeeGUID, long actual_WorkState)
		{
			EmpWorkingHourBusiness.EmployeeMonth empM = new EmpWorkingHourBusiness.EmployeeMonth();
			// The unshifted dates are saved for restoring between group members and for the
			// leave-balance parameter.
			m_OrginalStartDate = StartDate;
			m_OrginalEndDate = EndDate;
			// Moves the range to the day-start hour found by LoadAttendanceSys. StartDate 1 Mar
			// 00:00 with StartHour 7 becomes 1 Mar 07:00, and every cell index below is counted
			// from there.
			this.StartDate = this.StartDate.AddHours(StartHour);
			this.EndDate = this.EndDate.AddHours(StartHour);
			// Reader punches for the shifted range. The pairing methods read DateTime from its
			// rows, plus Direction when pairing by device state.
			DataTable rt = empM.GetReadersList2(this.StartDate, this.EndDate, employeeGUID, false);
			//add columns to two tables,one for actual attendance and other for exceptions
			DataTable at = new DataTable("Attendance");
			DataColumn dc = new DataColumn("InDateTime", Type.GetType("System.DateTime"));
			at.Columns.Add(dc);
			DataColumn dc2 = new DataColumn("OutDateTime", Type.GetType("System.DateTime"));
			at.Columns.Add(dc2);
			DataColumn dc3 = new DataColumn("InInt", Type.GetType("System.Int32"));
			at.Columns.Add(dc3);
			DataColumn dc3e = new DataColumn("InIntExt", Type.GetType("System.Int32"));
			at.Columns.Add(dc3e);
			DataColumn dc4 = new DataColumn("OutInt", Type.GetType("System.Int32"));
			at.Columns.Add(dc4);
			DataColumn dc4e = new DataColumn("OutIntExt", Type.GetType("System.Int32"));
			at.Columns.Add(dc4e);
			DataColumn dc5 = new DataColumn("Flag", Type.GetType("System.Int64"));
			at.Columns.Add(dc5);
			DataColumn dc6f = new DataColumn("FindIn", Type.GetType("System.Boolean"));
			at.Columns.Add(dc6f);
			DataColumn dc6t = new DataColumn("FindOut", Type.GetType("System.Boolean"));
			at.Columns.Add(dc6t);
			// atExceptions and at2 copy this schema; at2, which holds manual states, also gets
			// Name and Type columns.
			DataTable atExceptions = at.Copy();
			DataTable at2 = at.Copy();
			DataColumn dc6 = new DataColumn("Name", Type.GetType("System.String"));
			at2.Columns.Add(dc6);
			DataColumn dc7 = new DataColumn("Type", Type.GetType("System.Int32"));
			at2.Columns.Add(dc7);
			//
			if (this.data.m_Row[0].processInOutRanges == true)
			{
				LoadInOutOfEmployee_ByRangas(employeeGUID, actual_WorkState, rt, ref at, ref atExceptions, StartDate, EndDate);
			}
			else if ((OptionsData.GetBool("ProcessActualDirection", false)) || (this.data.m_Row[0].ProcessActualDirection == true))
			{
				LoadInOutOfEmployee_ByDeviceState(employeeGUID, actual_WorkState, rt, ref at, ref atExceptions, StartDate, EndDate);
			}
			else
				LoadInOutOfEmployee(employeeGUID, actual_WorkState, rt, ref at, StartDate, EndDate);

			// The EndDate field moves one second later. The state queries below subtract that
			// second again, while the clamps in the manual-state loaders and the schedule use the
			// extended end.
			EndDate = EndDate.AddSeconds(1);
			// Read manual state between start and end dates of a record
			//TimeStates cell(note!manual cells select from Time State table,not ManualTime)
			DataTable manualState = empM.GetManualTimeStatesList(this.StartDate, this.EndDate.AddSeconds(-1), employeeGUID);
			// The schedule is read from midnight of StartDate's date, which is before the shifted
			// start; LoadShiftSchedule clamps its rows to the sheet.
			DataTable ShiftSchedule = DataAccess.ShiftSchedule.GetEmpScheduleShift(new DateTime(StartDate.Year, StartDate.Month, StartDate.Day), this.EndDate, employeeGUID);
			// Empty table with the manual-state columns, which LoadManualStateOfEmployee fills
			// with the rows that need per-day expansion.
			DataTable RepeatedManualState = manualState.Copy();
			RepeatedManualState.Rows.Clear();
			// Whole-day and partial manual states go into at2 now; rows that need per-day
			// expansion go into RepeatedManualState and are expanded next.
			LoadManualStateOfEmployee(employeeGUID, manualState, ref RepeatedManualState, ref at2, StartDate, EndDate);
			// Read repeated manual states and add flags between start and end dates of a record
			LoadRepeatedManualStateOfEmployee(employeeGUID, RepeatedManualState, ref at2, StartDate, EndDate);

			//ManualDelTimeStates cell
			DataTable ManualDelTimeStates = EmpWorkingHourData.EmployeeMonth_GetManualDelTimeStatesList(this.StartDate, this.EndDate.AddSeconds(-1), employeeGUID);
			DataTable RepeatedManualDelTimeStates = ManualDelTimeStates.Copy();
			RepeatedManualDelTimeStates.Rows.Clear();
			// at3 gets at2's columns and no rows; it collects the deletion spans.
			DataTable at3 = at2.Copy();
			at3.Clear();
			LoadManualDelStateOfEmployee(employeeGUID, ManualDelTimeStates, ref RepeatedManualDelTimeStates, ref at3, StartDate, EndDate);
			// Read repeated manual states and add flags between start and end dates of a record
			LoadRepeatedManualDelStateOfEmployee(employeeGUID, RepeatedManualDelTimeStates, ref at3, StartDate, EndDate);

			// The schedule and the punched pairs both OR their bits, so running the schedule first
			// gives the same masks either way.
			LoadShiftSchedule(employeeGUID, ShiftSchedule, StartDate, EndDate);
			//Find Actual Attendance Cells
			int NormalOut = 0;
			foreach (DataRow r in at.Rows)
			{
				// A complete pair ORs its flag into cells InInt up to OutInt - 1 and stores the
				// minute remainders: inExt on the in cell, and outExt on the out cell, the first
				// cell after the interval. The attendance parameters use these to count partial
				// cells.
				if ((bool)r["FindIn"] && (bool)r["FindOut"])
				{
					int inInt = (int)r["InInt"];
					int outInt = (int)r["OutInt"];
					for (int i = inInt; i < outInt; i++)
					{
						this.data.cells[i].Flage = this.data.cells[i].Flage | (long)r["Flag"];
					}
					this.data.cells[inInt].inExt = (int)r["InIntExt"];
					this.data.cells[outInt].outExt = (int)r["OutIntExt"];
				}
				else 
				{
					if (at.Rows[NormalOut]["InInt"] != DBNull.Value)
					{
						this.data.cells[(int)at.Rows[NormalOut]["InInt"]].ExceptionInWithoutOut = true;
						this.data.cells[(int)at.Rows[NormalOut]["InInt"]].inExt = (int)r["InIntExt"];
					}
					if (at.Rows[NormalOut]["OutInt"] != DBNull.Value)
					{
						this.data.cells[(int)at.Rows[NormalOut]["OutInt"]].ExceptionOutWithoutin = true;
						this.data.cells[(int)at.Rows[NormalOut]["OutInt"]].outExt = (int)r["OutIntExt"];
					}
				}
				NormalOut++;
			}
			//Find Manual State Cells
			foreach (DataRow r in at2.Rows)
			{
				// Manual states OR their flag over InInt up to OutInt - 1, as punches do.
				int inInt = (int)r["InInt"];
				int outInt = (int)r["OutInt"];
				for (int i = inInt; i < outInt; i++)
				{
					this.data.cells[i].Flage = this.data.cells[i].Flage | (long)r["Flag"];
				}
				// Whole-day states end exactly at the next day's start cell, so one cell is taken
				// off before picking rows for notes. With 5 Mar 07:00 to 6 Mar 07:00, StartDate 1
				// Mar 07:00 and 96 cells a row, the cells are 384 to 480, and using 479 keeps the
				// note on row 4.
				if ((int)r["Type"] == 0 || (int)r["Type"] == 4)
					outInt = outInt - 1;//for side cells

				int rowCellsCount = Col * PartCount;
				int inRow = inInt / rowCellsCount;
				int outRow = outInt / rowCellsCount;
				// Each covered day row gets the state name appended, separated by ' / ' from
				// earlier notes.
				for (int i = inRow; i <= outRow && i < this.data.m_Row.Length; i++)
				{
					if (this.data.m_Row[i].m_Notes != "")
						this.data.m_Row[i].m_Notes += " / ";
					this.data.m_Row[i].m_Notes += (string)r["Name"];
					if ((int)r["Type"] != 0 && (int)r["Type"] != 4)
					{
						// The RightToLeft setting picks the pair of label words. Times print as
						// hour:minute without zero padding, so 08:05 shows as 8:5.
						string dF = DataAccess.BaseClass.m_RToL == true ? "ãä" : "From";
						string dT = DataAccess.BaseClass.m_RToL == true ? "ÍÊì" : "To";
						// A type 3 state spans dates, so its start time goes only on the first row
						// and its end time only on the last; other partial types show both times
						// on each row.
						if ((int)r["Type"] == 3)
						{
							if (i == inRow)
								this.data.m_Row[i].m_Notes += " " + dF + " " + ((DateTime)r["InDateTime"]).Hour.ToString() + ":" + ((DateTime)r["InDateTime"]).Minute.ToString();
							if (i == outRow)
								this.data.m_Row[i].m_Notes += " " + dT + " " + ((DateTime)r["OutDateTime"]).Hour.ToString() + ":" + ((DateTime)r["OutDateTime"]).Minute.ToString();
						}
						else
						{
							this.data.m_Row[i].m_Notes += " " + dF + " " + ((DateTime)r["InDateTime"]).Hour.ToString() + ":" + ((DateTime)r["InDateTime"]).Minute.ToString()
								+ " " + dT + " " + ((DateTime)r["OutDateTime"]).Hour.ToString() + ":" + ((DateTime)r["OutDateTime"]).Minute.ToString();
						}
					}
				}
			}
			//Find Manual Deleting State Cells
			foreach (DataRow r in at3.Rows)
			{
				int inInt = (int)r["InInt"];
				int outInt = (int)r["OutInt"];
				for (int i = inInt; i < outInt; i++)
				{
					// Deletion spans remove their flag bits from the cells, and because this runs
					// last it clears those bits whichever step set them.
					this.data.cells[i].Flage = this.data.cells[i].Flage & ~((long)r["Flag"]);
				}
			}
			return true;
		}
		// Get index based cells in attendance sheet
		private int GetSeperateIndex(int cellIndex)
		{
			// Segment number of a cell among the ascending separate positions: 0 before the first,
			// and i + 1 when strictly between separates i and i + 1 or after the last. With
			// separates at 96 and 192, cells 50, 100 and 200 give 0, 1 and 2, and a cell exactly
			// on a separate falls through to 0. The callers here check that m_Separates is not
			// empty first, since element 0 is read unguarded.
			if (cellIndex < this.m_Separates[0].position)
				return 0;
			for (int i = 0; i < this.m_Separates.Count; i++)
			{
				if (cellIndex > this.m_Separates[i].position)
				{
					if (i + 1 == this.m_Separates.Count)
						return i + 1;
					else if (cellIndex < this.m_Separates[i + 1].position)
						return i + 1;
				}
			}
			return 0;
		}
		/// <summary>
		/// Evaluates every attendance parameter of the employee's calc template against the loaded
		/// sheet and returns the list. Each parameter gets one value per day row in RowResult_Value
		/// and a total in Result_Value. Type 1 parameters are computed from cell flags by CalcType;
		/// other types come from stored values or day states. Conditions and formulas read the
		/// results of other entries in the list, so a referenced parameter has to come earlier to
		/// have been computed in this pass.
		/// </summary>
		public AttendanceBusiness.AttendanceParams CalcEmpMonthWorkAttParam()
		{
			AttendanceBusiness b = new AttendanceBusiness();
			AttendanceBusiness.AttendanceParams attParams = new AttendanceBusiness.AttendanceParams();
			// Get CalcTemplate of employee from Employee table
			DataSet ds = DbTools.GetRec("Employee", this.EmpGUID);
			// Rows[0] is read directly, so the employee record must exist.
			Guid calcTemplateGUID = (Guid)ds.Tables[0].Rows[0]["CalcTemplateGUID"];
			//Second CalcTemplate for User
			if (!DataAccess.BaseClass.GetCurrentUserInfo().m_Admin && !Permission.GetCurUserPermission(128) && !ds.Tables[0].Rows[0].IsNull("CalcTemplate2GUID") &&
				      (Guid)ds.Tables[0].Rows[0]["CalcTemplate2GUID"] != Guid.Empty)
			{
				// The second template replaces the first only for a user who is neither an admin
				// nor holds permission 128, and only when the employee has a non-empty
				// CalcTemplate2GUID.
				calcTemplateGUID = (Guid)ds.Tables[0].Rows[0]["CalcTemplate2GUID"];
			}
			//
			attParams = b.GetParamsList(calcTemplateGUID);
			// Now truncated to the minute, used to bound the calculations that only run up to the
			// present.
			DateTime nowTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
			int colCount = this.data.cells.Length;
			int rowCount = this.Row;
			// While the sheet is under way, the cell and row counts stop at now, including the
			// current day. If GetRangeBetweenTwoDates gives 206 cells with 96 per row, 206 / 96 =
			// 2 full rows plus the current one gives 3.
			if (nowTime > StartDate & nowTime < EndDate)
			{
				colCount = GetRangeBetweenTwoDates(StartDate, nowTime, PartCount);
				rowCount = colCount / (Col * PartCount);
				if (rowCount < this.Row)
					rowCount++;
			}
			else if (nowTime < StartDate)
			{
				// A sheet that has not started yet gets zero cells and rows for now-bounded
				// parameters.
				colCount = 0;
				rowCount = colCount / (Col * PartCount);
			}
			// The now-bounded counts are kept aside, since each parameter may switch back to the
			// full sheet.
			int colCountX = colCount;
			int rowCountX = rowCount;
			#region foreach params
			foreach (AttendanceBusiness.Param param in attParams.Params)
			{
				int rowCountCells = Col * PartCount;
				// A fresh per-day array for each parameter, so values from an earlier calculation
				// never carry over.
				param.RowResult_Value = new double[this.Row];
				// m_CalcToNow 0 evaluates the whole sheet; any other value stops at now.
				if (param.m_CalcToNow == 0)//is not calc to this time
				{
					colCount = this.data.cells.Length;
					rowCount = this.Row;
				}
				else
				{
					colCount = colCountX;
					rowCount = rowCountX;
				}
				switch (param.Type)
				{
					// Custom parameters take a stored value only when option bit 4 is set. Each
					// day row gets the value and the total is value × rows, so 2 over 31 rows
					// gives 62. Otherwise Result_Value is left as loaded.
					case 0:
						{// Custom
							bool find = false;
							long isCalcToNow = param.m_Options & 4;
							if (isCalcToNow != 0)
							{
								DateTime fDate = this.StartDate;
								DateTime eDate = this.EndDate.AddMilliseconds(-1);
								double value = AttendanceParamData.GetCustomParamValueOfEmployee(param.GUID, this.MonthGUID, this.EmpGUID, out find, fDate, eDate);
								if (find)
								{
									param.Result_Value = 0;
									for (int i = 0; i < param.RowResult_Value.Length; i++)
									{
										param.RowResult_Value[i] = value;
										param.Result_Value += param.RowResult_Value[i];
									}
								}
							}
						}
						break;
					case 1:
						{
							// cnt counts the accepted cells in the current day row. The late and
							// early branches below reuse it as a cursor into Result_Cells,
							// starting at 0 for each parameter.
							int cnt = 0;
							switch (param.CalcType)
							{
								case 0://Selected Cell
								case 3:
									{
										#region calc by select cells
										// Optional table of From/To/Value rows that maps a result
										// falling within a band to a fixed value.
										DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
										bool isThereActualWork = false;
										// If any required state includes actual work, the minute
										// remainders of the worked intervals are added or
										// subtracted, so counts follow punched minutes rather than
										// whole cells.
										foreach (TimeState t in param.RequireStates)
										{
											if ((t.FlagValue & StandardTimeState.Actual_Work) != 0)
											{
												isThereActualWork = true;
												break;
											}
										}
										// Actual work among the hostile states means the counted
										// cells are gaps between work, so the remainders are
										// applied at each gap's edges instead.
										bool IsThereActualWorkInHostiles = false;
										foreach (TimeState t in param.HostileStates)
										{
											if ((t.FlagValue & StandardTimeState.Actual_Work) != 0)
											{
												IsThereActualWorkInHostiles = true;
												break;
											}
										}

										int colCount2 = 0;
										int rowInt = 0;
										int extValue = 0;
										int extTValue = 0;
										CellIndexCollection realWorkCells = new CellIndexCollection();
										for (int i = 0; i < colCount; i++)
										{

											bool ok = true;
											// Only CalcType 0 and 3 reach this point: 0 needs
											// every required state in the cell, and 3 needs at
											// least one.
											if (param.CalcType == 0 | param.CalcType == 6)//All is selected,calc type is select && offical
											{
												foreach (TimeState t in param.RequireStates)
												{
													if ((t.FlagValue & this.data.cells[i].Flage) == 0)
													{
														ok = false;
														break;
													}
												}
											}
											else //one is selected at least,calc type Full day or work time
											{
												ok = false;
												foreach (TimeState t in param.RequireStates)
												{
													if ((t.FlagValue & this.data.cells[i].Flage) != 0)
													{
														ok = true;
														break;
													}
												}
											}

											// Any hostile state in the cell rejects it.
											if (ok) // hostile
											{
												foreach (TimeState t in param.HostileStates)
												{
													if ((t.FlagValue & this.data.cells[i].Flage) != 0)
													{
														ok = false;
														break;
													}
												}
											}

											if (ok)
											{
												// Accepted cells go to the parameter's result list
												// and to this day's list, which is used for the
												// remainder adjustment.
												CellIndex cci = new CellIndex();
												cci.Index = i;
												param.Result_Cells.Add(cci);
												realWorkCells.Add(cci);
											}
											if (ok)
											{
												cnt++;
											}
											colCount2++;
											// At the end of each day row, or at the last counted
											// cell, the day's filters run on the last cnt entries
											// of Result_Cells, which are exactly this day's cells.
											if ((colCount2 == rowCountCells) || (i == colCount - 1))
											{
												// With option bit 1 set, an off day loses all its
												// cells.
												if ((!this.data.m_Row[rowInt].m_OnDay) && ((param.m_Options & 1) != 0))
												{
													//في حالة اليوم ليس عمل و كان الإختيار يتطلب العمل بالأيام أيام العمل فقط
													for (int ii = 0; ii < cnt; ii++)
													{
														param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
													}
													cnt = 0;
												}

												//Start of Lenient Late
												if ((param.m_LenientMinutes > 0) || (param.m_Maximum > 0))
												{
													if (cnt > 0)
													{
														int totalMin = cnt * 60 / PartCount;
														if ((totalMin <= param.m_LenientMinutes) || ((param.m_Maximum > 0) && (totalMin > param.m_Maximum)))
														{
															for (int ii = 0; ii < cnt; ii++)
															{
																param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
															}
															cnt = 0;
														}
													}
												}
												//End Of Lenient Late

												if ((param.m_CondParam != Guid.Empty) && (cnt > 0))
												{
													foreach (AttendanceBusiness.Param p in attParams.Params)
													{
														if (p.GUID == param.m_CondParam)
														{
															if (p.RowResult_Value == null || p.RowResult_Value.Length <= rowInt)
																break;
															if (param.m_CondType == 1 && p.RowResult_Value[rowInt] == 0)
															{
																for (int ii = 0; ii < cnt; ii++)
																{
																	param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
																}
																cnt = 0;
																extValue = 0;
															}
															else if (param.m_CondType == 0 && p.RowResult_Value[rowInt] != 0)
															{
																for (int ii = 0; ii < cnt; ii++)
																{
																	param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
																}
																cnt = 0;
																extValue = 0;
															}
															break;
														}
													}
												}

												if ((cnt > 0) && (param.Result_Cells.Count > 0))
												{
													// Subtracts the in remainder of the first worked
													// cell and adds the out remainder kept on the cell
													// after the last one. Work from 08:07 to 16:52 fills
													// cells 08:00 to 16:30, which is 35 cells or 525
													// minutes, and minus 7 plus 7 keeps 525.
													if (isThereActualWork)
													{
														extValue = (this.data.cells[realWorkCells[0].Index].inExt) * -1;
														if (realWorkCells[realWorkCells.Count - 1].Index + 1 < this.data.cells.Length)
														{
															int so = this.data.cells[realWorkCells[realWorkCells.Count - 1].Index + 1].outExt;
															extValue += so;
															extTValue += extValue;
														}
													}
													// For each run of consecutive counted cells, the
													// outExt of its first cell is subtracted and the
													// inExt of the cell after its last is added,
													// trimming the gap to the punched minutes.
													if (IsThereActualWorkInHostiles)
													{
														for (int ii = 0; ii < realWorkCells.Count; ii++)
														{
															if (ii == 0 || ((realWorkCells[ii].Index - 1) != realWorkCells[ii - 1].Index))
															{
																extValue += (this.data.cells[realWorkCells[ii].Index].outExt) * -1;
															}
															if (ii == realWorkCells.Count - 1 || ((realWorkCells[ii].Index + 1) != realWorkCells[ii + 1].Index))
															{
																if (realWorkCells[ii].Index + 1 < this.data.cells.Length)
																	extValue += this.data.cells[realWorkCells[ii].Index + 1].inExt;
															}
														}
														extTValue += extValue;
													}
												}
												// Day value in minutes: cells × minutes per cell
												// plus the remainder correction, then mapped through
												// the value levels if a band contains it.
												param.RowResult_Value[rowInt] = cnt * 60 / PartCount;
												param.RowResult_Value[rowInt] += extValue;
												if (valueLevels != null && valueLevels.Rows.Count > 0)
												{
													foreach (DataRow r in valueLevels.Rows)
													{
														if (param.RowResult_Value[rowInt] >= (double)r["FromValue"] &&
															param.RowResult_Value[rowInt] <= (double)r["ToValue"])
														{
															param.RowResult_Value[rowInt] = (double)r["Value"];
															break;
														}
													}
												}
												// Moves to the next day row and resets the per-day
												// counters.
												rowInt++;
												cnt = 0;
												colCount2 = 0;
												extValue = 0;
												realWorkCells.Clear();
											}//if ccol==cc
										}
										int oneP = 60 / PartCount;
										// The total is all kept cells in minutes plus the
										// remainders summed wherever a cell followed the run. With
										// value levels, the total becomes the sum of the mapped
										// day values instead.
										param.Result_Value = param.Result_Cells.Count * oneP;
										param.Result_Value += extTValue;
										//ValueLevel
										if (valueLevels != null && valueLevels.Rows.Count > 0)
										{
											param.Result_Value = 0;
											foreach (double v in param.RowResult_Value)
											{
												param.Result_Value += v;
											}
										}
										#endregion
										break;
									}
								// Full day: a day counts when any one of its cells has all
								// required and no hostile states. The first such cell is recorded
								// and the day's value set to 1 before the off-day and condition
								// checks, so those checks only affect the count kept in pl.
								case 1:// Full Day
									{
										#region calc by full day
										int pl = 0;
										int p = 0;
										DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
										// rowCount stops at the current day for now-bounded
										// parameters.
										for (int i = 0; i < rowCount; i++)
										{
											bool ok = false;
											for (int c = 0; c < rowCountCells; c++)
											{
												ok = true;
												p = i * rowCountCells + c;
												foreach (TimeState t in param.RequireStates)
												{
													if ((t.FlagValue & this.data.cells[p].Flage) == 0)
													{
														ok = false;
														break;
													}
												}
												if (ok)
												{
													foreach (TimeState t in param.HostileStates)
													{
														if ((t.FlagValue & this.data.cells[p].Flage) != 0)
														{
															ok = false;
															break;
														}
													}
												}
												if (ok) break;
											}
											if (ok)
											{
												CellIndex cci = new CellIndex();
												cci.Index = p;
												param.Result_Cells.Add(cci);
												param.RowResult_Value[i] = 1;
											}
											if (!this.data.m_Row[i].m_OnDay && ((param.m_Options & 1) != 0))
											{
												ok = false;
											}
											// Condition
											if (ok && (param.m_CondParam != Guid.Empty))
											{
												// CondStyle 0 tests the condition parameter on the
												// same day: CondType 1 needs its value to be 1 and
												// CondType 0 needs 0. A condition with no results
												// rejects the day.
												switch (param.m_CondStyle)
												{
													case 0:
														// in same row
														foreach (AttendanceBusiness.Param p2 in attParams.Params)
														{
															if (p2.GUID == param.m_CondParam)
															{
																if (p2.RowResult_Value != null)
																{
																	if ((param.m_CondType == 1 && p2.RowResult_Value[i] == 1) ||
																		(param.m_CondType == 0 && p2.RowResult_Value[i] == 0))
																		ok = true;
																	else
																		ok = false;
																}
																else
																	ok = false;
																break;
															}
														}
														break;
													// CondStyle 1 needs the condition to hold on each of
													// the m_CondDayCount previous days. A day too early
													// to have that many predecessors fails, for example
													// day 1 with a count of 2.
													case 1:// days before
														foreach (AttendanceBusiness.Param p2 in attParams.Params)
														{
															if (p2.GUID == param.m_CondParam)
															{
																bool allDays = true;
																for (int j = 1; j <= param.m_CondDayCount; j++)
																{
																	if (i - j >= 0 && p2.RowResult_Value != null)
																		if ((param.m_CondType == 1 && p2.RowResult_Value[i - j] == 1) || (param.m_CondType == 0 && p2.RowResult_Value[i - j] == 0)) ;
																		else
																		{
																			allDays = false;
																			break;
																		}
																	else
																	{
																		allDays = false;
																		break;
																	}
																}
																if (allDays)
																	break;
																else
																	ok = false;
																break;
															}
														}
														break;
												}

											}
											// End of Condition											
											if (ok)
												pl++;
										}
										// The result is the number of qualifying days, then mapped
										// through the value levels.
										param.Result_Value = pl;
										//ValueLevel
										if (valueLevels != null && valueLevels.Rows.Count > 0)
										{
											foreach (DataRow r in valueLevels.Rows)
											{
												if (param.Result_Value >= ((double)r["FromValue"]) &&
													param.Result_Value <= ((double)r["ToValue"]))
												{
													param.Result_Value = ((double)r["Value"]);
													break;
												}
											}
										}
										#endregion
										break;
									}
								// Working day: only cells carrying the depend-on state's flag are
								// examined, or every cell when there is no such state. The day
								// counts if every examined cell meets the required and hostile
								// states and at least one cell was examined.
								case 2://Working Day
									{
										#region calc by working day
										int pl2 = 0;
										int p2 = 0;
										DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
										long depondStateFalg = 0;
										Guid dependOnTimeState = param.m_DependOnTimeState;
										if (dependOnTimeState != Guid.Empty)
										{
											// The depend-on time state's record gives its flag
											// bit. An empty GUID leaves the flag at 0, so every
											// cell is examined.
											DataRow r = DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, dependOnTimeState).Tables[0].Rows[0];
											if (r != null)
											{
												depondStateFalg = (long)r["FlagValue"];
											}
										}
										// start scan all cells for the month
										for (int i = 0; i < rowCount; i++)
										{
											bool ok = true;
											int t = 0;
											for (int c = 0; c < rowCountCells; c++)
											{
												ok = true;
												p2 = i * rowCountCells + c;
												if ((depondStateFalg == 0) || ((depondStateFalg & this.data.cells[p2].Flage) != 0))
												{
													t++;
													foreach (TimeState tm in param.RequireStates)
													{
														if ((tm.FlagValue & this.data.cells[p2].Flage) == 0)
														{
															ok = false;
															break;
														}
													}
													if (ok)
													{
														foreach (TimeState tm in param.HostileStates)
														{
															if ((tm.FlagValue & this.data.cells[p2].Flage) != 0)
															{
																ok = false;
																break;
															}
														}
													}
													if (ok == false)
														break;
												}
											}
											// A day without any cell of the depend-on state does
											// not count.
											if (t == 0)
												ok = false;
											if (ok)
											{
												CellIndex cci = new CellIndex();
												// The recorded index is the last cell examined in
												// the day.
												cci.Index = p2;
												param.Result_Cells.Add(cci);
												param.RowResult_Value[i] = 1;
											}
											if (!this.data.m_Row[i].m_OnDay && ((param.m_Options & 1) != 0))
											{
												ok = false;
											}
											if (ok && (param.m_CondParam != Guid.Empty))
											{
												switch (param.m_CondStyle)
												{
													case 0:
														foreach (AttendanceBusiness.Param p22 in attParams.Params)
														{
															if (p22.GUID == param.m_CondParam)
															{
																if (p22.RowResult_Value != null)
																{
																	if ((param.m_CondType == 1 && p22.RowResult_Value[i] == 1) || (param.m_CondType == 0 && p22.RowResult_Value[i] == 0))
																		ok = true;
																	else
																		ok = false;
																}
																else
																	ok = false;
																break;
															}
														}
														break;
													case 1:
														foreach (AttendanceBusiness.Param p22 in attParams.Params)
														{
															if (p22.GUID == param.m_CondParam)
															{
																bool allDays = true;
																for (int j = 1; j <= param.m_CondDayCount; j++)
																{
																	if (i - j >= 0 && p22.RowResult_Value != null)
																		if ((param.m_CondType == 1 && p22.RowResult_Value[i - j] == 1) || (param.m_CondType == 0 && p22.RowResult_Value[i - j] == 0)) ;
																		else
																		{
																			allDays = false;
																			break;
																		}
																	else
																	{
																		allDays = false;
																		break;
																	}
																}
																if (allDays)
																	break;
																else
																{
																	ok = false;
																	break;
																}
															}
														}
														break;
												}
											}
											if (ok)
												pl2++;
										}//for each rows
										param.Result_Value = pl2;
										//ValueLevel
										if (valueLevels != null && valueLevels.Rows.Count > 0)
										{
											foreach (DataRow r in valueLevels.Rows)
											{
												if (param.Result_Value >= (double)r["FromValue"] &&
													param.Result_Value <= (double)r["ToValue"])
												{
													param.Result_Value = (double)r["Value"];
													break;
												}
											}
										}
										break;
										#endregion
									}
								// Late attendance: finds cells where actual work begins inside the
								// depend-on state (work starting after a gap, or an in-without-out
								// exception). It walks back through that state to its start,
								// collecting required, non-hostile cells, and counts them per day.
								// With 15-minute cells and the state starting at 08:00, an in at
								// 08:37 collects 08:00 and 08:15 for 30 minutes, and the second
								// pass adds the 7-minute remainder of the 08:30 cell.
								case 4://Late Attendance
									{
										#region Late
										DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
										int rowInt = 0;
										int colCount2 = 0;
										long lateFlag = 0;
										Guid depondStateGUID = param.m_DependOnTimeState;
										// The flag of the depend-on state; if the record is not
										// found the flag stays 0 and nothing matches.
										DataSet stateDs = DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, depondStateGUID);
										if (stateDs != null)
											if (stateDs.Tables.Count > 0)
												if (stateDs.Tables[0].Rows.Count > 0)
												{
													DataRow r = stateDs.Tables[0].Rows[0];
													if (r != null)
													{
														lateFlag = (long)r["FlagValue"];
													}
												}
										int extValue = 0;

										for (int i = 0; i < colCount; i++)
										{
											bool ok = false;
											// Arrival cell: it carries the state and has work, and
											// the previous cell has none.
											if (i > 0 && (lateFlag & this.data.cells[i].Flage) != 0)
											{
												if (((StandardTimeState.Actual_Work & this.data.cells[i - 1].Flage) == 0) &&
													 ((StandardTimeState.Actual_Work & this.data.cells[i].Flage) != 0))
												{
													ok = true;
													bool ok2 = true;
													foreach (TimeState r in param.RequireStates)
													{
														if ((r.FlagValue & this.data.cells[i].Flage) == 0)
														{
															ok2 = false;
															break;
														}
													}
													if (ok2)
													{
														foreach (TimeState t in param.HostileStates)
														{
															if ((t.FlagValue & this.data.cells[i].Flage) != 0)
															{
																ok2 = false;
																break;
															}
														}
													}
													if (ok2)
													{
														// The arrival cell's in remainder is kept for the
														// case where the lateness is shorter than one cell.
														extValue = this.data.cells[i].inExt;
													}
													else
													{
														// The arrival cell fails the required or hostile
														// test, so its remainder is set to 0 in the sheet
														// itself, and later parameters in this run also read
														// 0 there.
														this.data.cells[i].inExt = 0;
													}
												}
												if (!ok && this.data.cells[i].ExceptionInWithoutOut)
												{
													ok = true;
													bool ok2 = true;
													foreach (TimeState r in param.RequireStates)
													{
														if ((r.FlagValue & this.data.cells[i].Flage) == 0)
														{
															ok2 = false;
															break;
														}
													}
													if (ok2)
													{
														foreach (TimeState t in param.HostileStates)
														{
															if ((t.FlagValue & this.data.cells[i].Flage) != 0)
															{
																ok2 = false;
																break;
															}
														}
													}
													if (ok2)
													{
														extValue = this.data.cells[i].inExt;
													}
												}
											}
											// find before cells until real work exist
											if (ok)
											{
												CellIndexCollection Mid = null;
												Mid = new CellIndexCollection();
												// Walks back while cells still carry the state. Work
												// or an in exception before the arrival means this
												// is not the first arrival, so nothing is kept;
												// otherwise qualifying cells are collected until the
												// state begins.
												for (int j = i - 1; j >= 0; j--)
												{
													if ((lateFlag & this.data.cells[j].Flage) != 0)
													{
														if ((StandardTimeState.Actual_Work & this.data.cells[j].Flage) != 0)
														{
															Mid.Clear();
															break;
														}
														else
														{
															if (this.data.cells[j].ExceptionInWithoutOut)
															{
																Mid.Clear();
																break;
															}
															else
															{
																bool ok2 = true;
																foreach (TimeState t in param.RequireStates)
																{
																	if ((t.FlagValue & this.data.cells[j].Flage) == 0)
																	{
																		ok2 = false;
																		break;
																	}
																}
																if (ok2)
																{
																	foreach (TimeState t in param.HostileStates)
																	{
																		if ((t.FlagValue & this.data.cells[j].Flage) != 0)
																		{
																			ok2 = false;
																			break;
																		}
																	}
																}
																if (ok2)
																{
																	CellIndex cci = new CellIndex();
																	cci.Index = j;
																	Mid.Add(cci);
																}
															}
														}
													}
													else
													{
														// The walk has left the state. If nothing was
														// collected but the arrival has a remainder, the
														// arrival cell itself stands for a lateness shorter
														// than one cell; an in at 08:07 with the state
														// starting at 08:00 gives just that cell.
														if (extValue > 0)
														{
															if (Mid.Count == 0)
															{
																CellIndex cci = new CellIndex();
																cci.Index = i;
																Mid.Add(cci);
																extValue = 0;
															}
														}
														break;
													}
												}
												// Mid was filled backwards, so adding from its end
												// keeps Result_Cells in ascending order, which the
												// second pass relies on.
												for (int j = Mid.Count - 1; j >= 0; j--)
												{
													param.Result_Cells.Add(Mid[j]);
												}
											}
										}

										extValue = 0;
										int pl = 0;
										int p = 0;
										int extTValue = 0;
										// The second pass walks the cells with cnt as a cursor
										// over the ascending Result_Cells. It counts kept cells
										// per day and sums the remainders of each kept cell and of
										// the cell after it.
										for (int i2 = 0; i2 < colCount; i2++)
										{
											// cnt advances only when the next kept cell is this
											// one, which works because Result_Cells is ascending.
											if (param.Result_Cells.Count > cnt && param.Result_Cells[cnt].Index == i2)
											{
												cnt++;
												rowInt++;
												if (i2 + 1 < colCount)
												{
													extValue += this.data.cells[i2].inExt;
													extTValue += this.data.cells[i2 + 1].inExt;
												}
											}
											colCount2++;
											if (colCount2 == rowCountCells || i2 == colCount - 1)
											{
												//Start of Lenient Late
												if ((param.m_LenientMinutes > 0) || (param.m_Maximum > 0))
												{
													if (rowInt > 0)
													{
														int totalMin = rowInt * 60 / PartCount;
														totalMin += extTValue;
														// Leniency here includes the summed remainders of
														// the following cells.
														if ((totalMin <= param.m_LenientMinutes) || ((param.m_Maximum > 0) && (totalMin > param.m_Maximum)))
														{
															for (int ii = 0; ii < rowInt; ii++)
															{
																// Removing at cnt - 1 takes this day's cells off the
																// end of the part passed so far.
																param.Result_Cells.RemoveAt(cnt - 1);
																cnt--;
															}
															rowInt = 0;
															extTValue = 0;
														}
													}
												}
												//End Of Lenient Late
												if (rowInt > 0)
												{
													// pl counts late days, and the first m_LenientCount
													// of them are forgiven by removing their cells.
													pl++;
													if (pl <= param.m_LenientCount)
													{
														for (int ii = 0; ii < rowInt; ii++)
														{
															param.Result_Cells.RemoveAt(cnt - 1);
															cnt--;
														}
														rowInt = 0;
														extTValue = 0;
													}
												}
												// Off days with option bit 1 keep their cells in
												// Result_Cells but add nothing to the day value.
												if (!this.data.m_Row[p].m_OnDay && ((param.m_Options & 1) != 0))
												{
													rowInt = 0;
													extTValue = 0;
												}
												if ((param.m_CondParam != Guid.Empty) && (rowInt > 0))
												{
													foreach (AttendanceBusiness.Param p2 in attParams.Params)
													{
														if (p2.GUID == param.m_CondParam)
														{
															if (p2.RowResult_Value == null || p2.RowResult_Value.Length <= p)
																break;
															if ((param.m_CondType == 1 && p2.RowResult_Value[p] == 0))
															{
																rowInt = 0;
																extTValue = 0;
															}
															if ((param.m_CondType == 0 && p2.RowResult_Value[p] != 0))
															{
																rowInt = 0;
																extTValue = 0;
															}
															break;
														}
													}
												}
												// The remainders of the following cells go on the
												// day first. A single late cell with its own
												// remainder then counts that remainder instead of a
												// whole cell, so an in at 08:07 gives 7 minutes,
												// while more cells add cells × minutes.
												param.RowResult_Value[p] += extTValue;
												if (rowInt > 0)
												{
													if (rowInt == 1 && extValue > 0)
													{
														param.RowResult_Value[p] += extValue;//اقل من ربع ساعة
													}
													else
													{
														param.RowResult_Value[p] += rowInt * 60 / PartCount;
													}
													if (valueLevels != null && valueLevels.Rows.Count > 0)
													{
														foreach (DataRow r in valueLevels.Rows)
														{
															if (param.RowResult_Value[p] >= (double)r["FromValue"] &&
																param.RowResult_Value[p] <= (double)r["ToValue"])
															{
																param.RowResult_Value[p] = (double)r["Value"];
																break;
															}
														}
													}
												}
												p++;
												rowInt = 0;
												colCount2 = 0;
												extTValue = 0;
												extValue = 0;
											}
										}
										// The total is the sum of the day values.
										param.Result_Value = 0;
										foreach (double v in param.RowResult_Value)
										{
											param.Result_Value += v;
										}
										#endregion
										break;
									}
								// Early out: finds cells where work inside the depend-on state
								// ends while the state continues, or an out-without-in exception.
								// It walks forward to the state's end collecting qualifying cells
								// and subtracts the out remainder. With the state ending at 16:00
								// and an out at 15:22, cells 15:15 to 15:45 give 45 minutes minus
								// the 7-minute remainder on the 15:15 cell, so 38 minutes.
								case 5:
									#region early out
									{
										DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
										int rowInt = 0;
										int colCount2 = 0;
										long earlyFlag = 0;
										Guid depondStateGUID = param.m_DependOnTimeState;
										DataRow r = DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, depondStateGUID).Tables[0].Rows[0];
										if (r != null)
										{
											earlyFlag = (long)r["FlagValue"];
										}
										int extValue = 0;

										for (int i = 0; i < colCount; i++)
										{
											bool ok = false;
											if (i < colCount - 1 && (earlyFlag & this.data.cells[i].Flage) != 0)
											{
												if (((StandardTimeState.Actual_Work & this.data.cells[i].Flage) != 0) &&
													((StandardTimeState.Actual_Work & this.data.cells[i + 1].Flage) == 0) &&
													((earlyFlag & this.data.cells[i + 1].Flage) != 0))
												{
													ok = true;
												}
												if (!ok && this.data.cells[i].ExceptionOutWithoutin)
												{
													ok = true;
												}
											}
											if (ok)
											{
												CellIndexCollection Mid = null;
												Mid = new CellIndexCollection();
												// Work appearing again before the state ends means
												// the employee returned, so nothing is kept.
												for (int j = i + 1; j < colCount; j++)
												{
													if ((earlyFlag & this.data.cells[j].Flage) == 0)
													{
														break;
													}
													else
													{
														if ((StandardTimeState.Actual_Work & this.data.cells[j].Flage) != 0)
														{
															Mid.Clear();
															break;
														}
														else
														{
															bool ok2 = true;
															foreach (TimeState r2 in param.RequireStates)
															{
																if ((r2.FlagValue & this.data.cells[j].Flage) == 0)
																{
																	ok2 = false;
																	break;
																}
															}
															if (ok2)
															{
																foreach (TimeState t in param.HostileStates)
																{
																	if ((t.FlagValue & this.data.cells[j].Flage) != 0)
																	{
																		ok2 = false;
																		break;
																	}
																}
															}
															if (ok2)
															{
																CellIndex cci = new CellIndex();
																cci.Index = j;
																Mid.Add(cci);
															}
														}
													}
												}
												for (int j = 0; j < Mid.Count; j++)
												{
													param.Result_Cells.Add(Mid[j]);
												}
											}
										} //for i
										// The second pass counts kept cells per day using the
										// shared cursor cnt and sums their out remainders; unlike
										// late attendance, there is no forgiven-day count.
										int p = 0;
										#region all
										for (int i2 = 0; i2 < colCount; i2++)
										{
											if (param.Result_Cells.Count > cnt && param.Result_Cells[cnt].Index == i2)
											{
												cnt++;
												rowInt++;
												extValue += this.data.cells[i2].outExt;
											}
											colCount2++;
											if (colCount2 == rowCountCells || i2 == colCount - 1)
											{
												//Start of Lenient Late
												if ((param.m_LenientMinutes > 0) || (param.m_Maximum > 0))
												{
													if (rowInt > 0)
													{
														int totalMin = rowInt * 60 / PartCount;
														if ((totalMin <= param.m_LenientMinutes) || ((param.m_Maximum > 0) && (totalMin > param.m_Maximum)))
														{
															for (int ii = 0; ii < rowInt; ii++)
															{
																param.Result_Cells.RemoveAt(cnt - 1);
																cnt--;
															}
															rowInt = 0;
														}
													}
												}
												//End Of Lenient Late
												if (!this.data.m_Row[p].m_OnDay && ((param.m_Options & 1) != 0))
												{
													rowInt = 0;
												}

												if ((param.m_CondParam != Guid.Empty) && (rowInt > 0))
												{
													foreach (AttendanceBusiness.Param p2 in attParams.Params)
													{
														if (p2.GUID == param.m_CondParam)
														{
															if (p2.RowResult_Value == null || p2.RowResult_Value.Length <= p)
																break;
															if ((param.m_CondType == 1 && p2.RowResult_Value[p] == 0))
															{
																rowInt = 0;
															}
															if ((param.m_CondType == 0 && p2.RowResult_Value[p] != 0))
															{
																rowInt = 0;
															}
															break;
														}
													}
												}
												if (rowInt > 0)
												{
													// The day value is cells × minutes minus the summed
													// out remainders, then mapped through the value
													// levels.
													param.RowResult_Value[p] = rowInt * 60 / PartCount;
													param.RowResult_Value[p] -= extValue;
													if (valueLevels != null && valueLevels.Rows.Count > 0)
													{
														foreach (DataRow r2 in valueLevels.Rows)
														{
															if (param.RowResult_Value[p] >= (double)r2["FromValue"] &&
																param.RowResult_Value[p] <= (double)r2["ToValue"])
															{
																param.RowResult_Value[p] = (double)r2["Value"];
																break;
															}
														}
													}
												}
												p++;
												rowInt = 0;
												colCount2 = 0;
												extValue = 0;
											}
										}
										#endregion
										param.Result_Value = 0;
										foreach (double v in param.RowResult_Value)
										{
											param.Result_Value += v;
										}
										break;
									}
								#endregion
								// Overtime: within each day, finds the first and second runs of
								// cells carrying the depend-on state. CalcType 7 collects the
								// qualifying cells of the first run and CalcType 8 those of the
								// second, then minutes are counted per day. A third run in a day
								// is not collected.
								case 7:
								case 8:
									{
										#region ot first,second,other
										// Get ov level table
										DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
										int rowInt = 0;
										int colCount2 = 0;
										long OTFlag = 0;
										Guid depondStateGUID = param.m_DependOnTimeState;
										DataRow r = DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, depondStateGUID).Tables[0].Rows[0];
										if (r != null)
										{
											OTFlag = (long)r["FlagValue"];
										}

										bool firstOT = false;
										bool secondOT = false;
										int firstStart = -1;
										int secondStart = -1;
										int firstEnd = -1;
										int secondEnd = -1;
										int state = 0;
										int cellInRow = 0;
										int p = 0;

										for (int i = 0; i < colCount; i++)
										{
											// The last counted cell never starts or ends a run
											// here, since cell i + 1 is read.
											if (i < colCount - 1 && (OTFlag & this.data.cells[i].Flage) != 0)
											{
												// first OT Start
												if (i == 0 || (OTFlag & this.data.cells[i - 1].Flage) == 0)
												{
													if (state == 0)
													{
														firstOT = true;
														firstStart = i;
													}
													if (state == 1)
													{
														secondOT = true;
														secondStart = i;
													}
													// state counts the runs begun in this day: 1 after
													// the first, 2 after the second.
													state++;
												}

												if ((OTFlag & this.data.cells[i + 1].Flage) == 0)
												{
													if (state == 1)
													{
														firstEnd = i;
													}
													if (state == 2)
													{
														secondEnd = i;
													}
												}
											}
											// cellInRow reaches rowCountCells - 1 on the last cell
											// of each day, so this check fires on the same cell
											// as colCount2 does.
											if (cellInRow == rowCountCells - 1 || i == colCount - 1)
											{
												#region first
												// A run still open at the end of the day ends at the
												// day's last cell.
												if (firstOT && firstEnd == -1)
												{
													firstEnd = i;
												}
												if (secondOT && secondEnd == -1)
												{
													secondEnd = i;
												}
												if (firstOT && param.CalcType == 7)
												{
													CellIndexCollection Mid = null;
													Mid = new CellIndexCollection();
													// Cells of the run that meet the required and
													// hostile tests are collected; the walk stops at a
													// cell without the state.
													for (int j = firstStart; j <= firstEnd; j++)
													{
														if ((OTFlag & this.data.cells[j].Flage) == 0)
														{
															break;
														}
														bool ok = true;
														foreach (TimeState tm in param.RequireStates)
														{
															if ((tm.FlagValue & this.data.cells[j].Flage) == 0)
															{
																ok = false;
																break;
															}
														}
														if (ok)
														{
															foreach (TimeState t in param.HostileStates)
															{
																if ((t.FlagValue & this.data.cells[j].Flage) != 0)
																{
																	ok = false;
																	break;
																}
															}
														}
														if (ok)
														{
															CellIndex cci = new CellIndex();
															cci.Index = j;
															Mid.Add(cci);
														}
													}
													for (int j = 0; j < Mid.Count; j++)
													{
														param.Result_Cells.Add(Mid[j]);
													}
												}
												#endregion
												#region second
												if (secondOT && param.CalcType == 8)
												{
													CellIndexCollection Mid = null;
													Mid = new CellIndexCollection();
													for (int j = secondStart; j <= secondEnd; j++)
													{
														if ((OTFlag & this.data.cells[j].Flage) == 0)
														{
															break;
														}
														bool ok = true;
														foreach (TimeState tm in param.RequireStates)
														{
															if ((tm.FlagValue & this.data.cells[j].Flage) == 0)
															{
																ok = false;
																break;
															}
														}
														if (ok)
														{
															foreach (TimeState t in param.HostileStates)
															{
																if ((t.FlagValue & this.data.cells[j].Flage) != 0)
																{
																	ok = false;
																	break;
																}
															}
														}
														if (ok)
														{
															CellIndex cci = new CellIndex();
															cci.Index = j;
															Mid.Add(cci);
														}
													}
													for (int j = 0; j < Mid.Count; j++)
													{
														param.Result_Cells.Add(Mid[j]);
													}
												}
												#endregion
												// Resets for the next day; cellInRow is set to -1 so
												// the increment below makes it 0.
												cellInRow = -1;
												firstOT = false;
												secondOT = false;
												firstStart = -1;
												secondStart = -1;
												firstEnd = -1;
												secondEnd = -1;
												state = 0;
											}
											cellInRow++;
										}//for i
										// The second pass counts kept cells per day, with inL as
										// the cursor into Result_Cells.
										int inL = 0;
										for (int i = 0; i < colCount; i++)
										{
											if (param.Result_Cells.Count > inL && param.Result_Cells[inL].Index == i)
											{
												inL++;
												rowInt++;
											}
											colCount2++;
											if (colCount2 == rowCountCells || i == colCount - 1)
											{
												//Start of Lenient Late
												if ((param.m_LenientMinutes > 0) || (param.m_Maximum > 0))
												{
													if (rowInt > 0)
													{
														int totalMin = rowInt * 60 / PartCount;
														if ((totalMin <= param.m_LenientMinutes) || ((param.m_Maximum > 0) && (totalMin > param.m_Maximum)))
														{
															for (int ii = 0; ii < rowInt; ii++)
															{
																param.Result_Cells.RemoveAt(inL - 1);
																inL--;
															}
															rowInt = 0;
														}
													}
												}
												//End Of Lenient Late
												if (!this.data.m_Row[p].m_OnDay && ((param.m_Options & 1) != 0))
												{
													// Off days with option bit 1 lose their cells from
													// the end of the list.
													for (int ii = 0; ii < rowInt; ii++)
													{
														param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
													}
													rowInt = 0;
												}
												if ((param.m_CondParam != Guid.Empty) && (rowInt > 0))
												{
													// For overtime the condition only needs the
													// condition parameter's day value to be non-zero;
													// CondType is not consulted.
													foreach (AttendanceBusiness.Param p2 in attParams.Params)
													{
														if (p2.GUID == param.m_CondParam)
														{
															if (p2.RowResult_Value == null || p2.RowResult_Value.Length <= p)
																break;
															if (p2.RowResult_Value[p] == 0)
															{
																for (int ii = 0; ii < rowInt; ii++)
																{
																	param.Result_Cells.RemoveAt(param.Result_Cells.Count - 1);
																}
																rowInt = 0;
															}
															break;
														}
													}
												}

												if (rowInt > 0)
												{
													// The day value is cells × minutes, mapped through
													// the value levels.
													param.RowResult_Value[p] = rowInt * 60 / PartCount;
													if (valueLevels != null && valueLevels.Rows.Count > 0)
													{
														foreach (DataRow r2 in valueLevels.Rows)
														{
															if (param.RowResult_Value[p] >= (double)r2["FromValue"] &&
																param.RowResult_Value[p] <= (double)r2["ToValue"])
															{
																param.RowResult_Value[p] = (double)r2["Value"];
																break;
															}
														}
													}
												}
												p++;
												rowInt = 0;
												colCount2 = 0;
											}
										}
										int oneP = 60 / PartCount;
										// The total is kept cells × minutes, or the sum of the
										// mapped day values when levels exist.
										param.Result_Value = param.Result_Cells.Count * oneP;
										//ValueLevel
										if (valueLevels != null && valueLevels.Rows.Count > 0)
										{
											param.Result_Value = 0;
											foreach (double v in param.RowResult_Value)
											{
												param.Result_Value += v;
											}
										}
										break;
									}
								#endregion
								// Weekend and holiday overtime count days rather than minutes.
								// CalcType 9 uses the day's first run of the depend-on state and
								// CalcType 10 its second run, and a day counts only if every cell
								// of the run meets the required and hostile tests.
								case 9:
								case 10:
									#region ot weekend,holiday
									{
										// Get ov level table
										DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);

										long OTFlag = 0;
										Guid depondStateGUID = param.m_DependOnTimeState;
										DataRow r = DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, depondStateGUID).Tables[0].Rows[0];
										if (r != null)
										{
											OTFlag = (long)r["FlagValue"];
										}

										bool firstOT = false;
										bool secondOT = false;
										int firstStart = -1;
										int secondStart = -1;
										int firstEnd = -1;
										int secondEnd = -1;
										int state = 0;
										int colCount3 = 0;
										int rowCount3 = 0;
										int dayIndex = 0;
										for (int i = 0; i < colCount; i++)
										{
											if (i < colCount - 1 && (OTFlag & this.data.cells[i].Flage) != 0)
											{
												// first OT Start
												if (i == 0 || (OTFlag & this.data.cells[i - 1].Flage) == 0)
												{
													if (state == 0)
													{
														firstOT = true;
														firstStart = i;
													}
													if (state == 1)
													{
														secondOT = true;
														secondStart = i;
													}
													state++;
												}

												if ((OTFlag & this.data.cells[i + 1].Flage) == 0)
												{
													if (state == 1)
													{
														firstEnd = i;
													}
													if (state == 2)
													{
														secondEnd = i;
													}
												}
											}
											if (colCount3 == rowCountCells - 1 || i == colCount - 1)
											{
												#region first
												if (firstOT && firstEnd == -1)
												{
													firstEnd = i;
												}
												if (secondOT && secondEnd == -1)
												{
													secondEnd = i;
												}
												if (firstOT && param.CalcType == 9)
												{
													bool ok = true;
													// Each cell j is tested. Once one fails, ok stays
													// false, so no later cell of the run is added and
													// the day is not counted, though the cells before
													// the failure stay in Result_Cells.
													for (int j = firstStart; j <= firstEnd; j++)
													{
														for (int inL = firstStart; inL <= firstEnd; inL++)
														{
															bool ok2 = true;
															foreach (TimeState tm in param.RequireStates)
															{
																if ((tm.FlagValue & this.data.cells[j].Flage) == 0)
																{
																	ok2 = false;
																	break;
																}
															}
															if (ok2)
															{
																foreach (TimeState t in param.HostileStates)
																{
																	if ((t.FlagValue & this.data.cells[j].Flage) != 0)
																	{
																		ok2 = false;
																		break;
																	}
																}
															}
															if (!ok2)
															{
																ok = false;
																break;
															}
														}
														if (ok)
														{
															CellIndex cci = new CellIndex();
															cci.Index = j;
															param.Result_Cells.Add(cci);
															param.RowResult_Value[dayIndex] = 1;
														}
													}
													// A condition whose day value is 0 clears all
													// collected cells of this parameter, not just this
													// day's, and sets the day back to 0.
													if (param.RowResult_Value[dayIndex] == 1 && param.m_CondParam != Guid.Empty)
													{
														foreach (AttendanceBusiness.Param p2 in attParams.Params)
														{
															if (p2.GUID == param.m_CondParam)
															{
																if (p2.RowResult_Value == null || p2.RowResult_Value.Length <= dayIndex)
																	break;
																if (p2.RowResult_Value[dayIndex] == 0)
																{
																	param.Result_Cells.Clear();
																	ok = false;
																	param.RowResult_Value[dayIndex] = 0;
																}
																break;
															}
														}
													}
													if (ok)
													{
														rowCount3++;
													}
													// Result_Value is the running count of qualifying
													// days; it is mapped through the value levels after
													// the loop.
													param.Result_Value = rowCount3;
												}
												#endregion
												#region second
												if (secondOT && param.CalcType == 10)
												{
													bool ok = true;
													for (int j = secondStart; j <= secondEnd; j++)
													{
														for (int inL = firstStart; inL <= firstEnd; inL++)
														{
															bool ok2 = true;
															foreach (TimeState tm in param.RequireStates)
															{
																if ((tm.FlagValue & this.data.cells[j].Flage) == 0)
																{
																	ok2 = false;
																	break;
																}
															}
															if (ok2)
															{
																foreach (TimeState t in param.HostileStates)
																{
																	if ((t.FlagValue & this.data.cells[j].Flage) != 0)
																	{
																		ok2 = false;
																		break;
																	}
																}
															}
															if (!ok2)
															{
																ok = false;
																break;
															}
														}
														if (ok)
														{
															CellIndex cci = new CellIndex();
															cci.Index = j;
															param.Result_Cells.Add(cci);
															param.RowResult_Value[dayIndex] = 1;
														}
													}
													if (ok)
													{
														rowCount3++;
													}
													param.Result_Value = rowCount3;
												}
												#endregion
												// Resets for the next day; dayIndex numbers the day
												// rows.
												colCount3 = -1;
												dayIndex++;
												firstOT = false;
												secondOT = false;
												firstStart = -1;
												secondStart = -1;
												firstEnd = -1;
												secondEnd = -1;
												state = 0;
											}
											colCount3++;
										}//for i
										//ValueLevel
										if (valueLevels != null && valueLevels.Rows.Count > 0)
										{
											foreach (DataRow r2 in valueLevels.Rows)
											{
												if (param.Result_Value >= (double)r2["FromValue"] &&
													param.Result_Value <= (double)r2["ToValue"])
												{
													param.Result_Value = (double)r2["Value"];
													break;
												}
											}
										}
										break;
									}
								#endregion
								// Types 11 to 16 flag days with an unpaired slot: 11 is In1
								// without Out1, 12 is Out1 without In1, and 13 is either; 14 to 16
								// do the same for the second slot. Result_Value adds each day's 0
								// or 1.
								case 11:
									for (int i = 0; i < param.RowResult_Value.Length; i++)
									{
										if (data.m_Row[i].m_In1.HasValue && !data.m_Row[i].m_Out1.HasValue)
											param.RowResult_Value[i] = 1;
										param.Result_Value += param.RowResult_Value[i];
									}
									break;
								case 12:
									for (int i = 0; i < param.RowResult_Value.Length; i++)
									{
										if (!data.m_Row[i].m_In1.HasValue && data.m_Row[i].m_Out1.HasValue)
											param.RowResult_Value[i] = 1;
										param.Result_Value += param.RowResult_Value[i];
									}
									break;
								case 13:
									for (int i = 0; i < param.RowResult_Value.Length; i++)
									{
										if ((!data.m_Row[i].m_In1.HasValue && data.m_Row[i].m_Out1.HasValue) ||
											 (data.m_Row[i].m_In1.HasValue && !data.m_Row[i].m_Out1.HasValue))
											param.RowResult_Value[i] = 1;
										param.Result_Value += param.RowResult_Value[i];
									}
									break;
								case 14:
									for (int i = 0; i < param.RowResult_Value.Length; i++)
									{
										if (data.m_Row[i].m_In2.HasValue && !data.m_Row[i].m_Out2.HasValue)
											param.RowResult_Value[i] = 1;
										param.Result_Value += param.RowResult_Value[i];
									}
									break;
								case 15:
									for (int i = 0; i < param.RowResult_Value.Length; i++)
									{
										if (!data.m_Row[i].m_In2.HasValue && data.m_Row[i].m_Out2.HasValue)
											param.RowResult_Value[i] = 1;
										param.Result_Value += param.RowResult_Value[i];
									}
									break;
								case 16:
									for (int i = 0; i < param.RowResult_Value.Length; i++)
									{
										if ((!data.m_Row[i].m_In2.HasValue && data.m_Row[i].m_Out2.HasValue) ||
											 (data.m_Row[i].m_In2.HasValue && !data.m_Row[i].m_Out2.HasValue))
											param.RowResult_Value[i] = 1;
										param.Result_Value += param.RowResult_Value[i];
									}
									break;
								case 17:// formula
                                    // Formula parameters are evaluated per day row by
                                    // CalcByFormula_Daily.
                                    CalcByFormula_Daily(param, attParams, calcTemplateGUID);
									break;
								case 6:
                                    // Operator chains are applied by CalcByFunction.
                                    CalcByFunction(param, attParams, calcTemplateGUID);
									break;
								// Early in: finds the start of work inside the depend-on state, as
								// late attendance does, then walks back over cells that carry the
								// state but have no work, collecting the qualifying ones. The
								// collection is kept only if the walk stops on a cell that carries
								// the state together with work; reaching a cell without the state
								// discards it. The second pass is the same as for late attendance.
								case 18:
									#region Early In
									{
										// Get ov level table
										DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
										int rowInt = 0;
										int colCount2 = 0;
										long lateFlag = 0;
										Guid depondStateGUID = param.m_DependOnTimeState;
										DataRow r = DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, depondStateGUID).Tables[0].Rows[0];
										if (r != null)
										{
											lateFlag = (long)r["FlagValue"];
										}
										int extValue = 0;

										for (int i = 0; i < colCount; i++)
										{
											bool ok = false;
											if (i > 0 && (lateFlag & this.data.cells[i].Flage) != 0)
											{
												if (((StandardTimeState.Actual_Work & this.data.cells[i - 1].Flage) == 0) &&
													 ((StandardTimeState.Actual_Work & this.data.cells[i].Flage) != 0))
												{
													ok = true;
													bool ok2 = true;
													foreach (TimeState r2 in param.RequireStates)
													{
														if ((r2.FlagValue & this.data.cells[i].Flage) == 0)
														{
															ok2 = false;
															break;
														}
													}
													if (ok2)
													{
														foreach (TimeState t in param.HostileStates)
														{
															if ((t.FlagValue & this.data.cells[i].Flage) != 0)
															{
																ok2 = false;
																break;
															}
														}
													}
													if (ok2)
													{
														extValue = this.data.cells[i].inExt;
													}
													else
													{
														this.data.cells[i].inExt = 0;
													}
												}

												if (!ok && this.data.cells[i].ExceptionInWithoutOut)
												{
													ok = true;
													bool ok2 = true;
													foreach (TimeState r2 in param.RequireStates)
													{
														if ((r2.FlagValue & this.data.cells[i].Flage) == 0)
														{
															ok2 = false;
															break;
														}
													}
													if (ok2)
													{
														foreach (TimeState t in param.HostileStates)
														{
															if ((t.FlagValue & this.data.cells[i].Flage) != 0)
															{
																ok2 = false;
																break;
															}
														}
													}
													if (ok2)
													{
														extValue = this.data.cells[i].inExt;
													}
												}
											}
											// find before cells until real work exist
											if (ok)
											{
												CellIndexCollection Mid = null;
												Mid = new CellIndexCollection();
												for (int j = i - 1; j >= 0; j--)
												{
													if ((lateFlag & this.data.cells[j].Flage) != 0 && (StandardTimeState.Actual_Work & this.data.cells[j].Flage) == 0)
													{
														if ((StandardTimeState.Actual_Work & this.data.cells[j].Flage) != 0)
														{
															Mid.Clear();
															break;
														}

														if (this.data.cells[j].ExceptionInWithoutOut)
														{
															Mid.Clear();
															break;
														}
														bool ok2 = true;
														foreach (TimeState t in param.RequireStates)
														{
															if ((t.FlagValue & this.data.cells[j].Flage) == 0)
															{
																ok2 = false;
																break;
															}
														}
														if (ok2)
														{
															foreach (TimeState t in param.HostileStates)
															{
																if ((t.FlagValue & this.data.cells[j].Flage) != 0)
																{
																	ok2 = false;
																	break;
																}
															}
														}
														if (ok2)
														{
															CellIndex cci = new CellIndex();
															cci.Index = j;
															Mid.Add(cci);
														}
													}
													else
													{
														// Leaving the state discards the collection.
														if ((lateFlag & this.data.cells[j].Flage) == 0)
														{
															Mid.Clear();
															break;
														}
														if (extValue > 0)
														{
															if (Mid.Count == 0)
															{
																CellIndex cci = new CellIndex();
																cci.Index = i;
																Mid.Add(cci);
																extValue = 0;
															}
														}
														break;
													}
												}
												for (int j = Mid.Count - 1; j >= 0; j--)
												{
													param.Result_Cells.Add(Mid[j]);
												}
											}
										}
										extValue = 0;
										int pl = 0;
										int p = 0;
										int extTValue = 0;
										int inL = 0;
										for (int i = 0; i < colCount; i++)
										{
											if (param.Result_Cells.Count > inL && param.Result_Cells[inL].Index == i)
											{
												inL++;
												rowInt++;
												if (i + 1 < colCount)
												{
													extValue += this.data.cells[i].inExt;
													extTValue += this.data.cells[i + 1].inExt;
												}
											}
											colCount2++;
											if (colCount2 == rowCountCells || i == colCount - 1)
											{
												//Start of Lenient Late
												if ((param.m_LenientMinutes > 0) || (param.m_Maximum > 0))
												{
													if (rowInt > 0)
													{
														int totalMin = rowInt * 60 / PartCount;
														totalMin += extTValue;
														if ((totalMin <= param.m_LenientMinutes) || ((param.m_Maximum > 0) && (totalMin > param.m_Maximum)))
														{
															for (int ii = 0; ii < rowInt; ii++)
															{
																param.Result_Cells.RemoveAt(inL - 1);
																inL--;
															}
															rowInt = 0;
															extTValue = 0;
														}
													}
												}
												//End Of Lenient Late
												if (rowInt > 0)
												{
													pl++;
													if (pl <= param.m_LenientCount)
													{
														for (int ii = 0; ii < rowInt; ii++)
														{
															param.Result_Cells.RemoveAt(inL - 1);
															inL--;
														}
														rowInt = 0;
														extTValue = 0;
													}
												}
												if (!this.data.m_Row[p].m_OnDay && ((param.m_Options & 1) != 0))
												{
													rowInt = 0;
													extTValue = 0;
												}
												if ((param.m_CondParam != Guid.Empty) && (rowInt > 0))
												{
													foreach (AttendanceBusiness.Param p2 in attParams.Params)
													{
														if (p2.GUID == param.m_CondParam)
														{
															if (p2.RowResult_Value == null || p2.RowResult_Value.Length <= p)
																break;
															if ((param.m_CondType == 1 && p2.RowResult_Value[p] == 0))
															{
																rowInt = 0;
																extTValue = 0;
															}
															if ((param.m_CondType == 0 && p2.RowResult_Value[p] != 0))
															{
																rowInt = 0;
																extTValue = 0;
															}
															break;
														}
													}
												}
												param.RowResult_Value[p] += extTValue;
												if (rowInt > 0)
												{
													if (rowInt == 1 && extValue > 0)
													{
														param.RowResult_Value[p] += extValue;//اقل من ربع ساعة
													}
													else
													{
														param.RowResult_Value[p] += rowInt * 60 / PartCount;
													}
													if (valueLevels != null && valueLevels.Rows.Count > 0)
													{
														foreach (DataRow r2 in valueLevels.Rows)
														{
															if (param.RowResult_Value[p] >= (double)r2["FromValue"] &&
																param.RowResult_Value[p] <= (double)r2["ToValue"])
															{
																param.RowResult_Value[p] = (double)r2["Value"];
																break;
															}
														}
													}
												}
												p++;
												rowInt = 0;
												colCount2 = 0;
												extTValue = 0;
												extValue = 0;
											}
										}
										param.Result_Value = 0;
										foreach (double v in param.RowResult_Value)
										{
											param.Result_Value += v;
										}
										break;
									}
								#endregion
								// Late out: finds a cell where the depend-on state begins while
								// work continues from the previous cell, then walks back over
								// worked cells without the state, collecting the qualifying ones.
								// An in exception along the way discards them. Counting per day
								// follows late attendance, including forgiven days.
								case 19:
									#region late out
									{
										// Get ov level table
										DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
										int rowInt = 0;
										int colCount2 = 0;
										long earlyFlag = 0;
										Guid depondStateGUID = param.m_DependOnTimeState;
										DataRow r = DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, depondStateGUID).Tables[0].Rows[0];
										if (r != null)
										{
											earlyFlag = (long)r["FlagValue"];
										}
										int extValue = 0;

										for (int i = 0; i < colCount; i++)
										{
											bool ok = false;
											if (i > 0 && (earlyFlag & this.data.cells[i].Flage) != 0 && (earlyFlag & this.data.cells[i - 1].Flage) == 0)
											{
												if (((StandardTimeState.Actual_Work & this.data.cells[i].Flage) != 0) &&
													((StandardTimeState.Actual_Work & this.data.cells[i - 1].Flage) != 0))
												{
													ok = true;
													bool ok2 = true;
													foreach (TimeState r2 in param.RequireStates)
													{
														if ((r2.FlagValue & this.data.cells[i].Flage) == 0)
														{
															ok2 = false;
															break;
														}
													}
													if (ok2)
													{
														foreach (TimeState t in param.HostileStates)
														{
															if ((t.FlagValue & this.data.cells[i].Flage) != 0)
															{
																ok2 = false;
																break;
															}
														}
													}
													if (ok2)
													{
														extValue = this.data.cells[i].inExt;
													}
													else
													{
														this.data.cells[i].inExt = 0;
													}
												}
												if (!ok && this.data.cells[i].ExceptionInWithoutOut)
												{
													ok = true;
													bool ok2 = true;
													foreach (TimeState r2 in param.RequireStates)
													{
														if ((r2.FlagValue & this.data.cells[i].Flage) == 0)
														{
															ok2 = false;
															break;
														}
													}
													if (ok2)
													{
														foreach (TimeState t in param.HostileStates)
														{
															if ((t.FlagValue & this.data.cells[i].Flage) != 0)
															{
																ok2 = false;
																break;
															}
														}
													}
													if (ok2)
													{
														extValue = this.data.cells[i].inExt;
													}
												}
											}
											// find before cells until real work exist
											if (ok)
											{
												CellIndexCollection Mid = null;
												Mid = new CellIndexCollection();
												for (int j = i - 1; j >= 0; j--)
												{
													if ((earlyFlag & this.data.cells[j].Flage) == 0 && (StandardTimeState.Actual_Work & this.data.cells[j].Flage) != 0)
													{
														if ((earlyFlag & this.data.cells[j].Flage) != 0)
														{
															Mid.Clear();
															break;
														}

														if (this.data.cells[j].ExceptionInWithoutOut)
														{
															Mid.Clear();
															break;
														}
														bool ok2 = true;
														foreach (TimeState t in param.RequireStates)
														{
															if ((t.FlagValue & this.data.cells[j].Flage) == 0)
															{
																ok2 = false;
																break;
															}
														}
														if (ok2)
														{
															foreach (TimeState t in param.HostileStates)
															{
																if ((t.FlagValue & this.data.cells[j].Flage) != 0)
																{
																	ok2 = false;
																	break;
																}
															}
														}
														if (ok2)
														{
															CellIndex cci = new CellIndex();
															cci.Index = j;
															Mid.Add(cci);
														}
													}
													else
													{
														if (extValue > 0)
														{
															if (Mid.Count == 0)
															{
																CellIndex cci = new CellIndex();
																cci.Index = i;
																Mid.Add(cci);
																extValue = 0;
															}
														}
														break;
													}
												}
												for (int j = Mid.Count - 1; j >= 0; j--)
												{
													param.Result_Cells.Add(Mid[j]);
												}
											}
										}
										extValue = 0;
										int pl = 0;
										int p = 0;
										int extTValue = 0;
										int inL = 0;
										for (int i = 0; i < colCount; i++)
										{
											if (param.Result_Cells.Count > inL && param.Result_Cells[inL].Index == i)
											{
												inL++;
												rowInt++;
												if (i + 1 < colCount)
												{
													extValue += this.data.cells[i].inExt;
													extTValue += this.data.cells[i + 1].inExt;
												}
											}
											colCount2++;
											if (colCount2 == rowCountCells || i == colCount - 1)
											{
												//Start of Lenient Late
												if ((param.m_LenientMinutes > 0) || (param.m_Maximum > 0))
												{
													if (rowInt > 0)
													{
														int totalMin = rowInt * 60 / PartCount;
														totalMin += extTValue;
														if ((totalMin <= param.m_LenientMinutes) || ((param.m_Maximum > 0) && (totalMin > param.m_Maximum)))
														{
															for (int ii = 0; ii < rowInt; ii++)
															{
																param.Result_Cells.RemoveAt(inL - 1);
																inL--;
															}
															rowInt = 0;
															extTValue = 0;
														}
													}
												}
												//End Of Lenient Late
												if (rowInt > 0)
												{
													pl++;
													if (pl <= param.m_LenientCount)
													{
														for (int ii = 0; ii < rowInt; ii++)
														{
															param.Result_Cells.RemoveAt(inL - 1);
															inL--;
														}
														rowInt = 0;
														extTValue = 0;
													}
												}
												if (!this.data.m_Row[p].m_OnDay && ((param.m_Options & 1) != 0))
												{
													rowInt = 0;
													extTValue = 0;
												}
												if ((param.m_CondParam != Guid.Empty) && (rowInt > 0))
												{
													foreach (AttendanceBusiness.Param p2 in attParams.Params)
													{
														if (p2.GUID == param.m_CondParam)
														{
															if (p2.RowResult_Value == null || p2.RowResult_Value.Length <= p)
																break;
															if ((param.m_CondType == 1 && p2.RowResult_Value[p] == 0))
															{
																rowInt = 0;
																extTValue = 0;
															}
															if ((param.m_CondType == 0 && p2.RowResult_Value[p] != 0))
															{
																rowInt = 0;
																extTValue = 0;
															}
															break;
														}
													}
												}
												param.RowResult_Value[p] += extTValue;
												if (rowInt > 0)
												{
													if (rowInt == 1 && extValue > 0)
													{
														param.RowResult_Value[p] += extValue;//اقل من ربع ساعة
													}
													else
													{
														param.RowResult_Value[p] += rowInt * 60 / PartCount;
													}
													if (valueLevels != null && valueLevels.Rows.Count > 0)
													{
														foreach (DataRow r2 in valueLevels.Rows)
														{
															if (param.RowResult_Value[p] >= (double)r2["FromValue"] &&
																param.RowResult_Value[p] <= (double)r2["ToValue"])
															{
																param.RowResult_Value[p] = (double)r2["Value"];
																break;
															}
														}
													}
												}
												p++;
												rowInt = 0;
												colCount2 = 0;
												extTValue = 0;
												extValue = 0;
											}
										}
										param.Result_Value = 0;
										foreach (double v in param.RowResult_Value)
										{
											param.Result_Value += v;
										}
										break;
									}
								#endregion
								// Late out 2: finds the first cell after work ends that has
								// neither work nor the state, then walks back over worked cells
								// outside the state. With the state ending at 16:00 and work until
								// 17:00, cells 16:00 to 16:45 are collected for 60 minutes,
								// because the walk stops on the flagged 15:45 cell. Stopping on a
								// cell with neither work nor the state discards the collection.
								case 20:
									#region late out2
									{
										// Get ov level table
										DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
										int rowInt = 0;
										int colCount2 = 0;
										long earlyFlag = 0;
										Guid depondStateGUID = param.m_DependOnTimeState;
										DataRow r = DbTools.GetRec(DataAccess.DbConst.Tables.TimeState, depondStateGUID).Tables[0].Rows[0];
										if (r != null)
										{
											earlyFlag = (long)r["FlagValue"];
										}
										int extValue = 0;

										for (int i = 0; i < colCount; i++)
										{
											bool ok = false;
											if (i > 0 && (earlyFlag & this.data.cells[i].Flage) == 0 && (StandardTimeState.Actual_Work & this.data.cells[i].Flage) == 0)
											{
												if (((StandardTimeState.Actual_Work & this.data.cells[i].Flage) == 0) &&
													((StandardTimeState.Actual_Work & this.data.cells[i - 1].Flage) != 0))
												{
													ok = true;
													bool ok2 = true;
													foreach (TimeState r2 in param.RequireStates)
													{
														if ((r2.FlagValue & this.data.cells[i].Flage) == 0)
														{
															ok2 = false;
															break;
														}
													}
													if (ok2)
													{
														foreach (TimeState t in param.HostileStates)
														{
															if ((t.FlagValue & this.data.cells[i].Flage) != 0)
															{
																ok2 = false;
																break;
															}
														}
													}
													if (ok2)
													{
														extValue = this.data.cells[i].inExt;
													}
													else
													{
														this.data.cells[i].inExt = 0;
													}
												}
												if (!ok && this.data.cells[i].ExceptionInWithoutOut)
												{
													ok = true;
													bool ok2 = true;
													foreach (TimeState r2 in param.RequireStates)
													{
														if ((r2.FlagValue & this.data.cells[i].Flage) == 0)
														{
															ok2 = false;
															break;
														}
													}
													if (ok2)
													{
														foreach (TimeState t in param.HostileStates)
														{
															if ((t.FlagValue & this.data.cells[i].Flage) != 0)
															{
																ok2 = false;
																break;
															}
														}
													}
													if (ok2)
													{
														extValue = this.data.cells[i].inExt;
													}
												}
											}
											// find before cells until real work exist
											if (ok)
											{
												CellIndexCollection Mid = null;
												Mid = new CellIndexCollection();
												for (int j = i - 1; j >= 0; j--)
												{
													if ((earlyFlag & this.data.cells[j].Flage) == 0 && (StandardTimeState.Actual_Work & this.data.cells[j].Flage) != 0)
													{
														if (this.data.cells[j].ExceptionInWithoutOut)
														{
															Mid.Clear();
															break;
														}
														bool ok2 = true;
														foreach (TimeState t in param.RequireStates)
														{
															if ((t.FlagValue & this.data.cells[j].Flage) == 0)
															{
																ok2 = false;
																break;
															}
														}
														if (ok2)
														{
															foreach (TimeState t in param.HostileStates)
															{
																if ((t.FlagValue & this.data.cells[j].Flage) != 0)
																{
																	ok2 = false;
																	break;
																}
															}
														}
														if (ok2)
														{
															CellIndex cci = new CellIndex();
															cci.Index = j;
															Mid.Add(cci);
														}
													}
													else
													{
														if ((((StandardTimeState.Actual_Work & this.data.cells[j].Flage) == 0)
															&& ((earlyFlag & this.data.cells[j].Flage) == 0)))
														{
															Mid.Clear();
															break;
														}
														if (extValue > 0)
														{
															if (Mid.Count == 0)
															{
																CellIndex cci = new CellIndex();
																cci.Index = i;
																Mid.Add(cci);
																extValue = 0;
															}
														}
														break;
													}
												}
												for (int j = Mid.Count - 1; j >= 0; j--)
												{
													param.Result_Cells.Add(Mid[j]);
												}
											}
										}
										extValue = 0;
										int pl = 0;
										int p = 0;
										int extTValue = 0;
										int inL = 0;
										for (int i = 0; i < colCount; i++)
										{
											if (param.Result_Cells.Count > inL && param.Result_Cells[inL].Index == i)
											{
												inL++;
												rowInt++;
												if (i + 1 < colCount)
												{
													extValue += this.data.cells[i].inExt;
													extTValue += this.data.cells[i + 1].inExt;
												}
											}
											colCount2++;
											if (colCount2 == rowCountCells || i == colCount - 1)
											{
												//Start of Lenient Late
												if ((param.m_LenientMinutes > 0) || (param.m_Maximum > 0))
												{
													if (rowInt > 0)
													{
														int totalMin = rowInt * 60 / PartCount;
														totalMin += extTValue;
														if ((totalMin <= param.m_LenientMinutes) || ((param.m_Maximum > 0) && (totalMin > param.m_Maximum)))
														{
															for (int ii = 0; ii < rowInt; ii++)
															{
																param.Result_Cells.RemoveAt(inL - 1);
																inL--;
															}
															rowInt = 0;
															extTValue = 0;
														}
													}
												}
												//End Of Lenient Late
												if (rowInt > 0)
												{
													pl++;
													if (pl <= param.m_LenientCount)
													{
														for (int ii = 0; ii < rowInt; ii++)
														{
															param.Result_Cells.RemoveAt(inL - 1);
															inL--;
														}
														rowInt = 0;
														extTValue = 0;
													}
												}
												if (!this.data.m_Row[p].m_OnDay && ((param.m_Options & 1) != 0))
												{
													rowInt = 0;
													extTValue = 0;
												}
												if ((param.m_CondParam != Guid.Empty) && (rowInt > 0))
												{
													foreach (AttendanceBusiness.Param p2 in attParams.Params)
													{
														if (p2.GUID == param.m_CondParam)
														{
															if (p2.RowResult_Value == null || p2.RowResult_Value.Length <= p)
																break;
															if ((param.m_CondType == 1 && p2.RowResult_Value[p] == 0))
															{
																rowInt = 0;
																extTValue = 0;
															}
															if ((param.m_CondType == 0 && p2.RowResult_Value[p] != 0))
															{
																rowInt = 0;
																extTValue = 0;
															}
															break;
														}
													}
												}
												param.RowResult_Value[p] += extTValue;
												if (rowInt > 0)
												{
													if (rowInt == 1 && extValue > 0)
													{
														param.RowResult_Value[p] += extValue;//اقل من ربع ساعة
													}
													else
													{
														param.RowResult_Value[p] += rowInt * 60 / PartCount;
													}
													if (valueLevels != null && valueLevels.Rows.Count > 0)
													{
														foreach (DataRow r2 in valueLevels.Rows)
														{
															if (param.RowResult_Value[p] >= (double)r2["FromValue"] &&
																param.RowResult_Value[p] <= (double)r2["ToValue"])
															{
																param.RowResult_Value[p] = (double)r2["Value"];
																break;
															}
														}
													}
												}
												p++;
												rowInt = 0;
												colCount2 = 0;
												extTValue = 0;
												extValue = 0;
											}
										}
										param.Result_Value = 0;
										foreach (double v in param.RowResult_Value)
										{
											param.Result_Value += v;
										}
										break;
									}
									#endregion
							}
							break;
						}
					// Types 13 and 12 read stored daily values one day row at a time, using each
					// row's date, and total them.
					case 13:
						for (int i = 0; i < param.RowResult_Value.Length; i++)
						{
							param.RowResult_Value[i] = AttendanceParamData.GetDayEmpAttendanceParamValue(this.EmpGUID, param.GUID, GetDateOfRow(i, this.StartDate));
							param.Result_Value += param.RowResult_Value[i];
						}
						break;
					case 12:
						for (int i = 0; i < param.RowResult_Value.Length; i++)
						{
							param.RowResult_Value[i] = AttendanceParamData.GetDayEmpAttendanceParamValue(this.EmpGUID, param.GUID, GetDateOfRow(i, this.StartDate));
							param.Result_Value += param.RowResult_Value[i];
						}
						break;
					case 14://Actual OnDays On policy
						for (int i = 0; i < param.RowResult_Value.Length; i++)
						{
							param.RowResult_Value[i] = this.data.m_Row[i].m_OnDay ? 1 : 0;
							param.Result_Value += param.RowResult_Value[i];
						}
						break;
					case 16://Actual OffDays On policy
						for (int i = 0; i < param.RowResult_Value.Length; i++)
						{
							param.RowResult_Value[i] = (!this.data.m_Row[i].m_OnDay) ? 1 : 0;
							param.Result_Value += param.RowResult_Value[i];
						}
						break;
					case 21://Passed Hiring 
						for (int i = 0; i < param.RowResult_Value.Length; i++)
						{
							param.RowResult_Value[i] = (this.data.m_Row[i].m_DayState == DayState.BeforHiring) ? 1 : 0;
							param.Result_Value += param.RowResult_Value[i];
						}
						break;
					case 22://Passed stopping 
						for (int i = 0; i < param.RowResult_Value.Length; i++)
						{
							param.RowResult_Value[i] = (this.data.m_Row[i].m_DayState == DayState.AfterStopping) ? 1 : 0;
							param.Result_Value += param.RowResult_Value[i];
						}
						break;
					case 23://Annual Leaves Balance
						{
							// Walks back from the last day row over off days, moving the date back
							// a day each time, to find the last active day; two trailing off days
							// give the original end minus 2 days.
							DateTime lastActiveDay = this.m_OrginalEndDate;
							for (int i = param.RowResult_Value.Length; i > 0; i--)
							{
								if (data.m_Row[i - 1].m_OnDay)
									break;
								lastActiveDay = lastActiveDay.AddDays(-1);
							}
							// No active day after the start gives 0; otherwise the result is the
							// leave balance for the depend-on state up to that day.
							if (lastActiveDay <= StartDate)
								param.Result_Value = 0;
							else
								param.Result_Value = Leaves.GetLeavesBalanceOfEmployee(param.m_DependOnTimeState, EmpGUID, lastActiveDay);
							break;
						}
				}
				// Accumulative parameters add the stored carried value on top of the month result.
				if (param.m_Accumulative == 1)
				{
					param.Result_Value += AttendanceParamData.GetAccumulativeValue(param.GUID, this.EmpGUID, this.MonthGUID, param.m_AccumYearly);
				}
				// AroundType
				if (param.ValueType == 2)
				{
					param.Result_Value = AroundedParamValue(param);
				}
				// Daily minute parameters round each day value and take the sum of the rounded
				// days as the total.
				if (param.ValueType == 0 && param.Type == 1)
				{
					param.Result_Value = this.AroundedParamValue_Daily(param);
				}
				#endregion
			}
			// The same list object is returned, with every parameter's results filled in.
			return attParams;
		}
		/// <summary>
		/// Fills the salary-side parameters in attParams from stored employee data or from
		/// functions and formulas. Formulas read the Result_Value of other entries, so attendance
		/// results must already be in the list to be used. Results of ValueType 0 parameters are
		/// multiplied by 60, matching the division by 60 applied when a ValueType 2 formula reads a
		/// ValueType 0 parameter. Always returns true.
		/// </summary>
		public bool CalcEmpMonthWorkSalParam(ref AttendanceBusiness.AttendanceParams attParams)
		{
			// Get CalcTemplate of employee from Employee table
			DataSet ds = DbTools.GetRec("Employee", this.EmpGUID);
			Guid calcTemplateGUID = (Guid)ds.Tables[0].Rows[0]["CalcTemplateGUID"];
			//Second CalcTemplate for User
			if (!DataAccess.BaseClass.GetCurrentUserInfo().m_Admin && !Permission.GetCurUserPermission(128) && !ds.Tables[0].Rows[0].IsNull("CalcTemplate2GUID") &&
				      (Guid)ds.Tables[0].Rows[0]["CalcTemplate2GUID"] != Guid.Empty)
			{
				calcTemplateGUID = (Guid)ds.Tables[0].Rows[0]["CalcTemplate2GUID"];
			}
			//
			DateTime nowTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
			int colCount = this.data.cells.Length;
			int rowCount = this.Row;
			if (nowTime > StartDate & nowTime < EndDate)
			{
				colCount = GetRangeBetweenTwoDates(StartDate, nowTime, PartCount);
				rowCount = colCount / (Col * PartCount);
				if (rowCount < this.Row)
					rowCount++;
			}
			foreach (AttendanceBusiness.Param param in attParams.Params)
			{
				int attendanceParamType = param.Type;
				switch (attendanceParamType)
				{
					case 0://Custom
						{
							// Stored custom value for the month. When it is found and CalcType is
							// 6, the operator chain is applied on top of it, since CalcByFunction
							// starts from the current Result_Value.
							bool find = false;
							DateTime fDate = StartDate;
							DateTime eDate = this.EndDate.AddMilliseconds(-1);
							param.Result_Value = AttendanceParamData.GetCustomParamValueOfEmployee(param.GUID, this.MonthGUID, this.EmpGUID, out find, fDate, eDate);
							if (find && param.CalcType == 6)
							{
								CalcByFunction(param, attParams, calcTemplateGUID);
								param.CalcType = 6;
							}
							break;
						}
					case 10://Accumulative
						bool f2 = false;
						// Value carried over from the previous month.
						param.Result_Value = AttendanceParamData.GetParamValueOfEmployeeOfPrevMonth(param.GUID, this.MonthGUID, this.EmpGUID, out f2);
						if (param.ValueType == 0)
							param.Result_Value = param.Result_Value * 60;
						break;
					case 4://Month salary
						param.Result_Value = EmpInfo.prcEmpGetSalaryVal(this.EmpGUID, EndDate);
						if (param.ValueType == 0)
							param.Result_Value = param.Result_Value * 60;
						break;
					case 5://Month social insurance salary
						param.Result_Value = EmpInfo.prcEmpGetSocialInsuranceSalaryVal(this.EmpGUID, EndDate);
						if (param.ValueType == 0)
							param.Result_Value = param.Result_Value * 60;
						break;
					case 6://Compensations from salary
						param.Result_Value = EmpInfo.prcEmpGetCompensationVal(param.GUID, this.EmpGUID, EndDate);
						if (param.ValueType == 0)
							param.Result_Value = param.Result_Value * 60;
						break;
					case 7://Discounts from salary
						param.Result_Value = EmpInfo.prcEmpGetDiscountVal(param.GUID, this.EmpGUID, EndDate);
						if (param.ValueType == 0)
							param.Result_Value = param.Result_Value * 60;
						break;
					case 8://Rewards
						param.Result_Value = EmpInfo.prcEmpMonthParamGetRewardVal(param.GUID, this.EmpGUID, this.MonthGUID);
						if (param.ValueType == 0)
							param.Result_Value = param.Result_Value * 60;
						break;
					case 9://Penalties
						param.Result_Value = EmpInfo.prcEmpMonthParamGetPenaltyVal(param.GUID, this.EmpGUID, this.MonthGUID);
						if (param.ValueType == 0)
							param.Result_Value = param.Result_Value * 60;
						break;
					case 3://Loan payment
						// Loan payment for the month; the matching loans are returned through
						// param.Loans.
						param.Result_Value = LoanManagement.getLoanMonthPayment(this.EmpGUID, param.GUID, this.MonthGUID, out param.Loans);
						break;
					case 11://Loan balance payment
						// The loan balance lookup is given m_ArroundParam as its loan reference.
						param.Result_Value = LoanManagement.getLoanBalanceMonthPayment(this.EmpGUID, param.m_ArroundParam, this.MonthGUID, out param.Loans);
						break;
					// Monthly formula: CalcType 6 applies an operator chain and 17 a formula tree;
					// other CalcTypes leave the value as loaded.
					case 2://Formula month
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
				    case 15://Days on
                        // The day on/off counts come from the first row of the stored result.
                        DataTable daysTb = AttendanceParamData.prcEmpMonthParamGetDays_ON_OFF(param.m_ArroundParam, this.EmpGUID, this.MonthGUID, this.StartDate, this.EndDate, param.Type);
                        param.Result_Value = (int)daysTb.Rows[0]["DaysOn"];
                        break;
                    case 17://Days off
						DataTable daysTb2 = AttendanceParamData.prcEmpMonthParamGetDays_ON_OFF(param.m_ArroundParam, this.EmpGUID, this.MonthGUID, this.StartDate, this.EndDate, param.Type);
                        param.Result_Value = (int)daysTb2.Rows[0]["DaysOff"];
                        break;
                    case 18:
					case 19:
					case 20:
                        // The service-length parts default to 0 when no record is returned, and
                        // the type selects days, months or years.
                        double years = 0, months = 0, days = 0;
                        DataRow dtrErviceInfo = AttendanceParamData.prc_EmpGetEmpServiceInfo(param.m_ArroundParam, this.EmpGUID, this.MonthGUID, this.StartDate, this.EndDate, param.Type);
                        if (dtrErviceInfo != null)
                        {
                            years = (int)dtrErviceInfo["Years"];
                            months = (int)dtrErviceInfo["Months"];
                            days = (int)dtrErviceInfo["Days"];
                        }
                        switch (param.Type)
                        {
							case 18://Days
                                param.Result_Value = days;
                                break;
                            case 19://Months
                                param.Result_Value = months;
                                break;
                            case 20://Years
                                param.Result_Value = years;
                                break;
                        }
                        break;
                }
				// AccumulativeValue
				if (param.m_Accumulative == 1)
				{
					param.Result_Value += AttendanceParamData.GetAccumulativeValue(param.GUID, this.EmpGUID, this.MonthGUID, param.m_AccumYearly);
				}
				//ValueType
				if (param.ValueType == 2)
				{
					// ValueType 2 results are rounded as in the attendance calculation.
					param.Result_Value = AroundedParamValue(param);
				}
			}
			return true;
		}
		//Calc By Custom Functions
		private void CalcByFunction(AttendanceBusiness.Param param, AttendanceBusiness.AttendanceParams attParams, Guid calcTemplateGUID)
		{
			// Applies the parameter's operator chain left to right onto its current total and day
			// values, without precedence. Starting at 0, '+ A' with A = 480 minutes into an hours
			// parameter gives 8, and then '× 1.5' gives 12; division by zero gives 0. Negatives
			// are then clipped unless allowed, daily totals recomputed, and value levels applied.
			DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
			foreach (AttendanceParamData.OperatorParam fItems in AttendanceParamData.GetOperators(param.GUID, calcTemplateGUID))
			{
				// An operand is the item's constant unless its GUID matches a parameter in the
				// list. In that case that parameter's total is used, divided by 60 when it holds
				// minutes and this parameter is ValueType 2.
				double extV = fItems.customeVal;
				int pIndex = -1;
				for (int i = 0; i < attParams.Params.Count; i++)
				{
					if (fItems.guidNode == attParams.Params[i].GUID)
					{
						if (attParams.Params[i].ValueType == 0 &&
							param.ValueType == 2)
						{
							extV = attParams.Params[i].Result_Value / 60;
						}
						else
						{
							extV = attParams.Params[i].Result_Value;
						}
						pIndex = i;
						break;
					}
				}
				switch (fItems.m_op)
				{
					case AttendanceParamData.Operators.Plus:
						param.Result_Value += extV;
						break;
					case AttendanceParamData.Operators.Minus:
						param.Result_Value -= extV;
						break;
					case AttendanceParamData.Operators.Mult:
						param.Result_Value = param.Result_Value * extV;
						break;
					case AttendanceParamData.Operators.Div:
						if (extV != 0)
						{
							param.Result_Value = param.Result_Value / extV;
						}
						else
						{
							param.Result_Value = 0;
						}
						break;
				}//switch foperator
				// RowResultValue
				for (int i = 0; i < param.RowResult_Value.Length; i++)
				{
					if (pIndex >= 0)
					{
						if (attParams.Params[pIndex].RowResult_Value != null && attParams.Params[pIndex].RowResult_Value.Length > 0)
						{
							double amount = attParams.Params[pIndex].RowResult_Value[i];
							if (amount == 0 && attParams.Params[pIndex].Type == 0)
							{
								amount = attParams.Params[pIndex].Result_Value;
							}
							extV = amount;
							if (attParams.Params[pIndex].ValueType == 0 &&
								param.ValueType == 2)
							{
								extV = extV / 60;
							}
						}
					}
					switch (fItems.m_op)
					{
						case AttendanceParamData.Operators.Plus:
							param.RowResult_Value[i] += extV;
							break;
						case AttendanceParamData.Operators.Minus:
							param.RowResult_Value[i] -= extV;
							break;
						case AttendanceParamData.Operators.Mult:
							param.RowResult_Value[i] = param.RowResult_Value[i] * extV;
							break;
						case AttendanceParamData.Operators.Div:
							if (extV != 0)
							{
								param.RowResult_Value[i] = param.RowResult_Value[i] / extV;
							}
							else
							{
								param.RowResult_Value[i] = 0;
							}
							break;
					}//switch foperator
				}//for rows
			}
			//MinMax
			if (param.Result_Value < 0 && param.m_Nigative == 0)
				param.Result_Value = 0;
			//RowResultValue
			double total = 0;
			for (int i = 0; i < param.RowResult_Value.Length; i++)
			{
				if (param.RowResult_Value[i] < 0 && param.m_Nigative == 0)
					param.RowResult_Value[i] = 0;
				//Calc Value
				total += param.RowResult_Value[i];
			}
			//Param Type(Daily)
			if (param.Type == 1)
			{
				if (param.ValueType == 0 ||
					param.ValueType == 2)
				{
					param.Result_Value = total;
				}
			}
			//ValueLevel
			if (valueLevels != null && valueLevels.Rows.Count > 0)
			{
				if (param.Type == 2 ||
					param.Type == 0)
				{
					// Tiered levels for ValueType 2: each band contributes its width, or the
					// remaining amount in the last band reached, times its Value. With bands 0-10
					// at 1.0 and 10-20 at 1.5, a total of 15 gives 10 × 1.0 + 5 × 1.5 = 17.5.
					if (param.ValueType == 2)
					{
						double resultV = param.Result_Value;
						double t1 = 0, t2 = 0, t3 = 0, lastTo = 0;
						foreach (DataRow r in valueLevels.Rows)
						{
							if (param.Result_Value > ((double)r["FromValue"]))
							{
								if (param.Result_Value < ((double)r["ToValue"]))
								{
									t1 = resultV;
								}
								else
								{
									t1 = ((double)r["ToValue"]) - lastTo;
								}
								t2 = t1 * ((double)r["Value"]);
								t3 += t2;
								resultV = param.Result_Value - ((double)r["ToValue"]);
								lastTo += t1;
							}
						}
						param.Result_Value = t3;
					}
					else
					{
						// Otherwise the total is replaced by the Value of the band that contains
						// it.
						foreach (DataRow r in valueLevels.Rows)
						{
							if (param.Result_Value >= ((double)r["FromValue"]) &&
								param.Result_Value <= ((double)r["ToValue"]))
							{
								param.Result_Value = ((double)r["Value"]);
								break;
							}
						}
					}
				}
				// Daily parameters map each day through the bands and total the mapped days.
				if (param.Type == 1)
				{
					for (int i = 0; i < param.RowResult_Value.Length; i++)
					{
						foreach (DataRow r in valueLevels.Rows)
						{
							if (param.RowResult_Value[i] >= ((double)r["FromValue"]) &&
								param.RowResult_Value[i] <= ((double)r["ToValue"]))
							{
								param.RowResult_Value[i] = ((double)r["Value"]);
								break;
							}
						}
					}
					param.Result_Value = 0;
					foreach (double v in param.RowResult_Value)
					{
						param.Result_Value += v;
					}
				}
			}
		}
		/// <summary>
		/// Evaluates a condition formula. The first operand is the reference value, and each later
		/// operand is compared against it with its own operator. Only the last comparison decides
		/// the result, and a formula with fewer than two operands yields true. With operands 5 and
		/// then '&gt; 3', the result is 5 &gt; 3, which is true.
		/// </summary>
		private bool CalcLogicalTest(AttendanceParamData.Formula formula, AttendanceBusiness.AttendanceParams attParams, AttendanceBusiness.Param param)
		{
			bool returnValue = true;
			double c = 0;
			bool first = false;
			foreach (AttendanceParamData.OperatorParam fItems in formula.m_OperatorParams)
			{
				Guid thefItemGUID = fItems.guidNode;
				double fVal = 0;

				//Operator Param Type
				if (fItems.m_Type == AttendanceParamData.OperatorParamType.SupFormula ||
					fItems.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
				{
					// Nested and conditional formulas are evaluated by CalcOp to get the operand.
					fVal = CalcOp(fItems, attParams, param);
				}
				else
				{
					if (thefItemGUID != Guid.Empty)
					{
						switch (fItems.m_Type)
						{
							case AttendanceParamData.OperatorParamType.ParamValue:
								//Parameters Cell
								for (int i = 0; i < attParams.Params.Count; i++)
								{
									if (thefItemGUID == attParams.Params[i].GUID)
									{
										// A minutes parameter read into a ValueType 2 formula is
										// divided by 60.
										if (attParams.Params[i].ValueType == 0 &&
											param.ValueType == 2)
										{
											fVal = attParams.Params[i].Result_Value / 60;
										}
										else
										{
											fVal = attParams.Params[i].Result_Value;
										}
										break;
									}
								}
								break;
							case AttendanceParamData.OperatorParamType.GeneralValue:
								//global param Cell
								bool isFind = false;
								// Global values are read per employee and month; whether one was
								// found is not used.
								fVal = AttendanceParamData.GetGlobalParamValueOfEmployee(fItems.guidNode, this.MonthGUID, this.EmpGUID,
										out isFind);
								break;
						}
					}
					else
					{
						// An item without a GUID uses its constant.
						fVal = fItems.customeVal;
					}
				}

				if (!first)
				{
					first = true;
					c = fVal;
				}
				else
				{
					switch (fItems.m_op)
					{
						case AttendanceParamData.Operators.Equal:
							returnValue = (fVal == c);
							break;
						case AttendanceParamData.Operators.NotEqual:
							returnValue = (fVal == c) ? false : true;
							break;
						case AttendanceParamData.Operators.LessThan:
							returnValue = (c < fVal);
							break;
						case AttendanceParamData.Operators.LessThanOrEqual:
							returnValue = (c <= fVal);
							break;
						case AttendanceParamData.Operators.GreaterThan:
							returnValue = (c > fVal);
							break;
						case AttendanceParamData.Operators.GreaterThanOrEqual:
							returnValue = (c >= fVal);
							break;
					}//swich operators					
				}
			}
			return returnValue;
		}
		/// <summary>
		/// Same comparison as CalcLogicalTest, but parameter operands are read from day row
		/// RowIndex. Parameters without day values are skipped, leaving the operand at 0.
		/// </summary>
		private bool CalcLogicalTest_Daily(AttendanceParamData.Formula formula, AttendanceBusiness.AttendanceParams attParams, AttendanceBusiness.Param param, int RowIndex)
		{
			bool returnValue = true;
			double c = 0;
			bool first = false;
			foreach (AttendanceParamData.OperatorParam fItems in formula.m_OperatorParams)
			{
				Guid thefItemGUID = fItems.guidNode;
				double fVal = 0;

				//Operator Param Type
				if (fItems.m_Type == AttendanceParamData.OperatorParamType.SupFormula ||
					fItems.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
				{
					fVal = CalcOp_Daily(fItems, attParams, param, RowIndex);
				}
				else
				{
					if (thefItemGUID != Guid.Empty)
					{
						switch (fItems.m_Type)
						{
							case AttendanceParamData.OperatorParamType.ParamValue:
								//Parameters Cell
								for (int i = 0; i < attParams.Params.Count; i++)
								{
									if (thefItemGUID == attParams.Params[i].GUID && attParams.Params[i].RowResult_Value != null)
									{
										if (attParams.Params[i].ValueType == 0 &&
											param.ValueType == 2)
										{
											fVal = attParams.Params[i].RowResult_Value[RowIndex] / 60;
										}
										else
										{
											fVal = attParams.Params[i].RowResult_Value[RowIndex];
										}
										break;
									}
								}
								break;
							case AttendanceParamData.OperatorParamType.GeneralValue:
								//global param Cell
								bool isFind = false;
								fVal = AttendanceParamData.GetGlobalParamValueOfEmployee(fItems.guidNode, this.MonthGUID, this.EmpGUID,
										out isFind);
								break;
						}
					}
					else
					{
						fVal = fItems.customeVal;
					}
				}

				if (!first)
				{
					first = true;
					c = fVal;
				}
				else
				{
					switch (fItems.m_op)
					{
						case AttendanceParamData.Operators.Equal:
							returnValue = (fVal == c);
							break;
						case AttendanceParamData.Operators.NotEqual:
							returnValue = (fVal == c) ? false : true;
							break;
						case AttendanceParamData.Operators.LessThan:
							returnValue = (c < fVal);
							break;
						case AttendanceParamData.Operators.LessThanOrEqual:
							returnValue = (c <= fVal);
							break;
						case AttendanceParamData.Operators.GreaterThan:
							returnValue = (c > fVal);
							break;
						case AttendanceParamData.Operators.GreaterThanOrEqual:
							returnValue = (c >= fVal);
							break;
					}//swich operators					
				}
			}
			return returnValue;
		}
		/// <summary>
		/// Value of one formula item. Nested and conditional formulas fold their items left to
		/// right from 0 with each item's operator, recursing into sub-items, so items '+4, ×3' give
		/// (0 + 4) × 3 = 12 while '×3, +4' give 4. A conditional formula picks its true or false
		/// branch with CalcLogicalTest. A leaf is a parameter total, a global value or a constant.
		/// </summary>
		private double CalcOp(AttendanceParamData.OperatorParam formulaItem, AttendanceBusiness.AttendanceParams attParams, AttendanceBusiness.Param param)
		{
			double fVal = 0;
			if (formulaItem.m_Type == AttendanceParamData.OperatorParamType.SupFormula ||
				formulaItem.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
			{
				AttendanceParamData.Formula formula = null;
				if (formulaItem.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
				{
					if (CalcLogicalTest(formulaItem.m_CondFormula, attParams, param))
					{
						formula = formulaItem.m_TrueFormula;
					}
					else
					{
						formula = formulaItem.m_FalseFormula;
					}
				}
				else
				{
					formula = formulaItem.m_TrueFormula;
				}
				foreach (AttendanceParamData.OperatorParam fItems in formula.m_OperatorParams)
				{
					double extV = 0;
					extV = CalcOp(fItems, attParams, param);
					switch (fItems.m_op)
					{
						case AttendanceParamData.Operators.Plus:
							fVal += extV;
							break;
						case AttendanceParamData.Operators.Minus:
							fVal -= extV;
							break;
						case AttendanceParamData.Operators.Mult:
							fVal = fVal * extV;
							break;
						case AttendanceParamData.Operators.Div:
							if (extV != 0)
							{
								fVal = fVal / extV;
							}
							else
							{
								fVal = 0;
							}
							break;
					}//switch foperator
				}
			}
			else
			{
				double c = 0;
				Guid thefItemGUID = formulaItem.guidNode;
				if (thefItemGUID != Guid.Empty)
				{
					switch (formulaItem.m_Type)
					{
						case AttendanceParamData.OperatorParamType.ParamValue:
							//Parameters Cell
							for (int i = 0; i < attParams.Params.Count; i++)
							{
								if (thefItemGUID == attParams.Params[i].GUID)
								{
									if (attParams.Params[i].ValueType == 0 &&
										param.ValueType == 2)
									{
										c = attParams.Params[i].Result_Value / 60;
										break;
									}
									else
									{
										c = attParams.Params[i].Result_Value;
										break;
									}
								}
							}
							break;
						case AttendanceParamData.OperatorParamType.GeneralValue:
							//global param Cell
							bool isFind = false;
							c = AttendanceParamData.GetGlobalParamValueOfEmployee(formulaItem.guidNode, this.MonthGUID, this.EmpGUID,
									out isFind);
							break;

					}
				}
				else
				{
					c = formulaItem.customeVal;
				}
				fVal = c;
			}
			return fVal;
		}
		/// <summary>
		/// Per-row version of CalcOp. Parameter leaves read RowResult_Value at RowIndex with the
		/// same /60 rule, and conditional branches use CalcLogicalTest_Daily.
		/// </summary>
		private double CalcOp_Daily(AttendanceParamData.OperatorParam formulaItem, AttendanceBusiness.AttendanceParams attParams, AttendanceBusiness.Param param, int RowIndex)
		{
			double fVal = 0;
			if (formulaItem.m_Type == AttendanceParamData.OperatorParamType.SupFormula ||
				formulaItem.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
			{
				AttendanceParamData.Formula formula = null;
				if (formulaItem.m_Type == AttendanceParamData.OperatorParamType.CondFormula)
				{
					if (CalcLogicalTest_Daily(formulaItem.m_CondFormula, attParams, param, RowIndex))
					{
						formula = formulaItem.m_TrueFormula;
					}
					else
					{
						formula = formulaItem.m_FalseFormula;
					}
				}
				else
				{
					formula = formulaItem.m_TrueFormula;
				}
				foreach (AttendanceParamData.OperatorParam fItems in formula.m_OperatorParams)
				{
					double extV = 0;
					extV = CalcOp_Daily(fItems, attParams, param, RowIndex);
					switch (fItems.m_op)
					{
						case AttendanceParamData.Operators.Plus:
							fVal += extV;
							break;
						case AttendanceParamData.Operators.Minus:
							fVal -= extV;
							break;
						case AttendanceParamData.Operators.Mult:
							fVal = fVal * extV;
							break;
						case AttendanceParamData.Operators.Div:
							if (extV != 0)
							{
								fVal = fVal / extV;
							}
							else
							{
								fVal = 0;
							}
							break;
					}//switch foperator
				}
			}
			else
			{
				double c = 0;
				Guid thefItemGUID = formulaItem.guidNode;
				if (thefItemGUID != Guid.Empty)
				{
					switch (formulaItem.m_Type)
					{
						case AttendanceParamData.OperatorParamType.ParamValue:
							//Parameters Cell
							for (int i = 0; i < attParams.Params.Count; i++)
							{
								if (thefItemGUID == attParams.Params[i].GUID)
								{
									if (attParams.Params[i].ValueType == 0 &&
										param.ValueType == 2)
									{
										c = attParams.Params[i].RowResult_Value[RowIndex] / 60;
										break;
									}
									else
									{
										c = attParams.Params[i].RowResult_Value[RowIndex];
										break;
									}
								}
							}
							break;
						case AttendanceParamData.OperatorParamType.GeneralValue:
							//global param Cell
							bool isFind = false;
							c = AttendanceParamData.GetGlobalParamValueOfEmployee(formulaItem.guidNode, this.MonthGUID, this.EmpGUID, out isFind);
							break;
					}
				}
				else
				{
					c = formulaItem.customeVal;
				}
				fVal = c;
			}
			return fVal;
		}
		/// <summary>
		/// Evaluates a monthly formula by folding its top-level items onto the current
		/// Result_Value, each with its operator; division by zero gives 0. It then clips negatives
		/// unless allowed, uses the day sum for daily minute parameters, and applies value levels
		/// as CalcByFunction does.
		/// </summary>
		private void CalcByFormula(AttendanceBusiness.Param param, AttendanceBusiness.AttendanceParams attParams, Guid calcTemplateGUID)
		{
			//Param Level
			foreach (AttendanceParamData.OperatorParam fItems in AttendanceParamData.FillFormula(param.GUID, calcTemplateGUID).m_OperatorParams)
			{
				double c = 0;
				c = CalcOp(fItems, attParams, param);
				switch (fItems.m_op)
				{
					case AttendanceParamData.Operators.Plus:
						param.Result_Value += c;
						break;
					case AttendanceParamData.Operators.Minus:
						param.Result_Value -= c;
						break;
					case AttendanceParamData.Operators.Mult:
						param.Result_Value = param.Result_Value * c;
						break;
					case AttendanceParamData.Operators.Div:
						if (c != 0)
						{
							param.Result_Value = param.Result_Value / c;
						}
						else
						{
							param.Result_Value = 0;
						}
						break;
				}//switch
			}
			//MinMax        
			if (param.Result_Value < 0 && param.m_Nigative == 0)
				param.Result_Value = 0;
			//RowResultValue
			double total = 0;
			for (int i = 0; i < param.RowResult_Value.Length; i++)
			{
				if (param.RowResult_Value[i] < 0 && param.m_Nigative == 0)
					param.RowResult_Value[i] = 0;
				total += param.RowResult_Value[i];
			}
			//Type and ValueType
			if (param.Type == 1 &&
				param.ValueType == 0)
			{
				param.Result_Value = total;
			}
			//ValueLevel
			DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
			if (valueLevels != null && valueLevels.Rows.Count > 0)
			{
				if (param.Type == 2 ||
					param.Type == 0)
				{
					if (param.ValueType == 2)
					{
						double resultV = param.Result_Value;
						double t1 = 0, t2 = 0, t3 = 0, lastTo = 0;
						foreach (DataRow r in valueLevels.Rows)
						{
							if (param.Result_Value > ((double)r["FromValue"]))
							{
								if (param.Result_Value < ((double)r["ToValue"]))
								{
									t1 = resultV;
								}
								else
								{
									t1 = ((double)r["ToValue"]) - lastTo;
								}
								t2 = t1 * ((double)r["Value"]);
								t3 += t2;
								resultV = param.Result_Value - ((double)r["ToValue"]);
								lastTo += t1;
							}
						}
						param.Result_Value = t3;
					}
					else
					{
						foreach (DataRow r in valueLevels.Rows)
						{
							if (param.Result_Value >= ((double)r["FromValue"]) &&
								param.Result_Value <= ((double)r["ToValue"]))
							{
								param.Result_Value = ((double)r["Value"]);
								break;
							}
						}
					}
				}
				if (param.Type == 1)
				{
					for (int i = 0; i < param.RowResult_Value.Length; i++)
					{
						foreach (DataRow r in valueLevels.Rows)
						{
							if (param.RowResult_Value[i] >= ((double)r["FromValue"]) &&
								param.RowResult_Value[i] <= ((double)r["ToValue"]))
							{
								param.RowResult_Value[i] = ((double)r["Value"]);
								break;
							}
						}
					}
					param.Result_Value = 0;
					foreach (double v in param.RowResult_Value)
					{
						param.Result_Value += v;
					}
				}
			}
		}
		/// <summary>
		/// Evaluates a formula separately for each day row, folding its items onto that day's
		/// value. Value levels are then applied: for types 0 and 2 to Result_Value, and for daily
		/// parameters to each day, with the sum taken. Negatives are clipped afterwards, and daily
		/// minute parameters take the day sum as their total.
		/// </summary>
		private void CalcByFormula_Daily(AttendanceBusiness.Param param, AttendanceBusiness.AttendanceParams attParams, Guid calcTemplateGUID)
		{
			// all params in row
			AttendanceParamData.Formula formula = AttendanceParamData.FillFormula(param.GUID, calcTemplateGUID);
			for (int i = 0; i < param.RowResult_Value.Length; i++)
			{
				foreach (AttendanceParamData.OperatorParam fItems in formula.m_OperatorParams)
				{
					double c = 0;
					// Each item is evaluated against the same row index, so parameter operands are
					// that day's values.
					c = CalcOp_Daily(fItems, attParams, param, i);
					switch (fItems.m_op)
					{
						case AttendanceParamData.Operators.Plus:
							param.RowResult_Value[i] += c;
							break;
						case AttendanceParamData.Operators.Minus:
							param.RowResult_Value[i] -= c;
							break;
						case AttendanceParamData.Operators.Mult:
							param.RowResult_Value[i] = param.RowResult_Value[i] * c;
							break;
						case AttendanceParamData.Operators.Div:
							if (c != 0)
							{
								param.RowResult_Value[i] = param.RowResult_Value[i] / c;
							}
							else
							{
								param.RowResult_Value[i] = 0;
							}
							break;
					}
				}
			}
			//ValueLevel
			DataTable valueLevels = AttendanceParamData.GetValueLevels(param.GUID, calcTemplateGUID);
			if (valueLevels != null && valueLevels.Rows.Count > 0)
			{
				if (param.Type == 2 ||
					param.Type == 0)
				{
					if (param.ValueType == 2)
					{
						double resultV = param.Result_Value;
						double t1 = 0, t2 = 0, t3 = 0, lastTo = 0;
						foreach (DataRow r in valueLevels.Rows)
						{
							if (param.Result_Value > ((double)r["FromValue"]))
							{
								if (param.Result_Value < ((double)r["ToValue"]))
								{
									t1 = resultV;
								}
								else
								{
									t1 = ((double)r["ToValue"]) - lastTo;
								}
								t2 = t1 * ((double)r["Value"]);
								t3 += t2;
								resultV = param.Result_Value - ((double)r["ToValue"]);
								lastTo += t1;
							}
						}
						param.Result_Value = t3;
					}
					else
					{
						foreach (DataRow r in valueLevels.Rows)
						{
							if (param.Result_Value >= ((double)r["FromValue"]) &&
								param.Result_Value <= ((double)r["ToValue"]))
							{
								param.Result_Value = ((double)r["Value"]);
								break;
							}
						}
					}
				}
				if (param.Type == 1)
				{
					for (int i = 0; i < param.RowResult_Value.Length; i++)
					{
						foreach (DataRow r in valueLevels.Rows)
						{
							if (param.RowResult_Value[i] >= ((double)r["FromValue"]) &&
								param.RowResult_Value[i] <= ((double)r["ToValue"]))
							{
								param.RowResult_Value[i] = ((double)r["Value"]);
								break;
							}
						}
					}
					param.Result_Value = 0;
					foreach (double v in param.RowResult_Value)
					{
						param.Result_Value += v;
					}
				}
			}
			//MinMax        
			if (param.Result_Value < 0 && param.m_Nigative == 0)
				param.Result_Value = 0;
			//RowResultValue
			double total = 0;
			for (int i = 0; i < param.RowResult_Value.Length; i++)
			{
				if (param.RowResult_Value[i] < 0 && param.m_Nigative == 0)
					param.RowResult_Value[i] = 0;
				total += param.RowResult_Value[i];
			}
			//Type and ValueType
			if (param.Type == 1 &&
				param.ValueType == 0)
			{
				param.Result_Value = total;
			}
		}
		/// <summary>
		/// Rounds Result_Value to a multiple of the step chosen by m_Around: around rounds half up,
		/// Max rounds up and Min rounds down. With step 15, 37 gives 30, 45 and 30, and 38 rounds
		/// to 45 under around because its remainder 8 is at least half of 15. An exact multiple, or
		/// AroundType Non, returns the value unchanged, and an unlisted m_Around uses a step of
		/// 0.1.
		/// </summary>
		public double AroundedParamValue(AttendanceBusiness.Param param)
		{
			if (param.m_AroundType == AttendanceParamData.AroundType.Non)
				return param.Result_Value;
			double val = .1;
			switch (param.m_Around)
			{
				case AttendanceParamData.Around.Arround0_1:
					val = .1;
					break;
				case AttendanceParamData.Around.Arround0_25:
					val = .25;
					break;
				case AttendanceParamData.Around.Arround0_5:
					val = .5;
					break;
				case AttendanceParamData.Around.Arround1:
					val = 1;
					break;
				case AttendanceParamData.Around.Arround5:
					val = 5;
					break;
				case AttendanceParamData.Around.Arround10:
					val = 10;
					break;
				case AttendanceParamData.Around.Arround25:
					val = 25;
					break;
				case AttendanceParamData.Around.Arround50:
					val = 50;
					break;
				case AttendanceParamData.Around.Arround100:
					val = 100;
					break;
				case AttendanceParamData.Around.Arround1000:
					val = 1000;
					break;
				case AttendanceParamData.Around.Arround15:
					val = 15;
					break;
				case AttendanceParamData.Around.Arround30:
					val = 30;
					break;
				case AttendanceParamData.Around.Arround60:
					val = 60;
					break;
				case AttendanceParamData.Around.Arround500:
					val = 500;
					break;
			}
			// The % remainder on doubles keeps the sign of the dividend.
			double diff = param.Result_Value % val;
			if (diff == 0)
				return param.Result_Value;
			double rr = param.Result_Value;
			switch (param.m_AroundType)
			{
				case AttendanceParamData.AroundType.around:
					if (diff * 2 >= val)
					{
						rr = param.Result_Value - diff + val;
					}
					else
					{
						rr = param.Result_Value - diff;
					}
					break;
				case AttendanceParamData.AroundType.Max:
					rr = param.Result_Value - diff + val;
					break;
				case AttendanceParamData.AroundType.Min:
					rr = param.Result_Value - diff;
					break;
			}
			return rr;
		}
		/// <summary>
		/// Applies the same rounding to each day value, writes the rounded days back, and returns
		/// their sum as the new total; the caller assigns it to Result_Value.
		/// </summary>
		public double AroundedParamValue_Daily(AttendanceBusiness.Param param)
		{
			if (param.m_AroundType == AttendanceParamData.AroundType.Non)
				return param.Result_Value;
			double val = .1;
			switch (param.m_Around)
			{
				case AttendanceParamData.Around.Arround0_1:
					val = .1;
					break;
				case AttendanceParamData.Around.Arround0_25:
					val = .25;
					break;
				case AttendanceParamData.Around.Arround0_5:
					val = .5;
					break;
				case AttendanceParamData.Around.Arround1:
					val = 1;
					break;
				case AttendanceParamData.Around.Arround5:
					val = 5;
					break;
				case AttendanceParamData.Around.Arround10:
					val = 10;
					break;
				case AttendanceParamData.Around.Arround25:
					val = 25;
					break;
				case AttendanceParamData.Around.Arround50:
					val = 50;
					break;
				case AttendanceParamData.Around.Arround100:
					val = 100;
					break;
				case AttendanceParamData.Around.Arround1000:
					val = 1000;
					break;
				case AttendanceParamData.Around.Arround15:
					val = 15;
					break;
				case AttendanceParamData.Around.Arround30:
					val = 30;
					break;
				case AttendanceParamData.Around.Arround60:
					val = 60;
					break;
				case AttendanceParamData.Around.Arround500:
					val = 500;
					break;
			}
			double t = 0;
			for (int i = 0; i < param.RowResult_Value.Length; i++)
			{
				double diff = param.RowResult_Value[i] % val;
				if (diff != 0)
				{
					double rr = param.RowResult_Value[i];
					switch (param.m_AroundType)
					{
						case AttendanceParamData.AroundType.around:
							if (diff * 2 >= val)
							{
								rr = param.RowResult_Value[i] - diff + val;
							}
							else
							{
								rr = param.RowResult_Value[i] - diff;
							}
							break;
						case AttendanceParamData.AroundType.Max:
							rr = param.RowResult_Value[i] - diff + val;
							break;
						case AttendanceParamData.AroundType.Min:
							rr = param.RowResult_Value[i] - diff;
							break;
					}
					param.RowResult_Value[i] = rr;
				}
				//Calc Value
				t += param.RowResult_Value[i];
			}
			return t;
		}
		/// <summary>
		/// Rebuilds the context menu on every popup. Add In and Add Out appear only on a cell menu
		/// and only for a user who holds both permissions 29 and 57.
		/// </summary>
		protected override void contextMenu_OnPopup(object sender, EventArgs e)
		{
			contextMenu.MenuItems.Clear();
			if (Permission.GetCurUserPermission(29) && Permission.GetCurUserPermission(57)
				&& menuType == MenuType.CellMenu)
			{
				MenuItem addInR = new MenuItem("Add In", new EventHandler(this.AddNewReaderIn_OnClick));
				MenuItem addOutR = new MenuItem("Add Out", new EventHandler(this.AddNewReaderOut_OnClick));
				contextMenu.MenuItems.Add(addInR);
				contextMenu.MenuItems.Add(addOutR);
			}
		}
		/// <summary>
		/// Adds a manual reader record with direction 0 (in) at the cell under the menu.
		/// </summary>
		private void AddNewReaderIn_OnClick(object sender, System.EventArgs e)
		{
			AddNewReader(0);
		}
		/// <summary>
		/// Same, with direction 1 (out).
		/// </summary>
		private void AddNewReaderOut_OnClick(object sender, System.EventArgs e)
		{
			AddNewReader(1);
		}
		/// <summary>
		/// Creates a manual reader record at the start time of the cell under the menu; cell 34
		/// with 15-minute cells is 510 minutes, or 8:30, after StartDate. checkDate may reject the
		/// date, and an empty card number is reported but the insert is still attempted. The sheet
		/// is not reloaded here.
		/// </summary>
		protected void AddNewReader(int inOrOut)
		{
			// Calc Row Date
			int min = 60 / PartCount;
			int minSum = cellUnderMenu * min;
			DateTime curDate = this.StartDate;
			curDate = curDate.Add(TimeSpan.FromMinutes(minSum));
			// A false result from checkDate ends the method without adding a record.
			if (!BaseForm.checkDate(curDate, true))
			{
				return;
			}
			// End Of Row Date
			int direction = 0;
			direction = inOrOut;
			int recorderNum = 0;
			Guid empGUID = this.EmpGUID;
			DataSet ds = new EmployeeBusiness().GetEmployeeCard(empGUID);
			if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				string cardNum = (string)ds.Tables[0].Rows[0]["CardNum"];
				if (cardNum == "")
				{
					MessageBox.Show("CardNum Required");
				}
				RecorderBusiness.TReader r = new RecorderBusiness.TReader();
				// The record gets a new GUID, IsManual 1 and the current user;
				// UpdateInsert_WithRecoverIfDeleted returns Guid.Empty when nothing was saved.
				r.GUID = Guid.NewGuid();
				r.FileGUID = Guid.Empty;
				r.EmpHourWorkGUID = Guid.Empty;
				r.Number = 0;
				r.CardNum = cardNum;
				r.DateTime = curDate;
				r.Direction = direction;
				r.RecorderNum = recorderNum;
				r.IsUsed = 0;
				r.IsDeleted = 0;
				r.IsManual = 1;
				r.UserGUID = DataAccess.BaseClass.GetCurrentUserInfo().m_Guid;
				if (r.UpdateInsert_WithRecoverIfDeleted() == Guid.Empty)
				{
					MessageBox.Show("Can'tInsertNewReaderRow");
				}
			}
		}
		/// <summary>
		/// Day-of-month label for a row, counted from StartDate.
		/// </summary>
		protected override int DrawDayNum(int row)
		{
			return this.StartDate.AddDays(row).Day;
		}
		/// <summary>
		/// Date of a day row: the start date plus row days, keeping the start's time of day, so a
		/// shifted StartDate yields the day-start time.
		/// </summary>
		public static DateTime GetDateOfRow(int row, DateTime MonthStartDate)
		{
			DateTime daytate = MonthStartDate;
			daytate = daytate.AddDays(row);
			return daytate;
		}
	}
}
