/*
 * Wraps WorkingHourSysData for work-hour systems and the periods they are built from. Each method
 * opens a fresh WorkingHourSysData, or its nested Period data class for period operations, in a
 * using block. It forwards the arguments and returns the result, so nothing is shared between
 * calls. Systems and periods are linked separately: WorkHourSys_AddPeriod takes a system GUID and
 * a period GUID and returns a GUID, while WorkHourSys_DeletePeriod takes one GUID. The nested
 * Period class holds one period's settings with defaults and copies them to or from a DataRow by
 * the names in WorkingHourSysData.Period.FieldNames.
 */
using System;
using DataAccess;
using System.Data;

namespace Business
{
	/// <summary>
	/// Holds no state; every member passes its arguments straight through.
	/// </summary>
	public class WorkingHourSysBusiness : BaseClass
	{
		public WorkingHourSysBusiness()
		{
		}

		public DataTable GetWorkHourSysList()
		{
			using(WorkingHourSysData whd= new WorkingHourSysData())
			{
				return whd.GetWorkHourSysList();
			}
		
		}


		/// <summary>
		/// Lists all periods with no system filter; GetWorkHourSysPeriodsList gives the periods of
		/// one system.
		/// </summary>
		public DataTable Period_GetList()
		{
			using(WorkingHourSysData.Period period = new WorkingHourSysData.Period())
			{
				return period.GetList();
			}
		}

		/// <summary>
		/// Reads one period by GUID through the data layer's GetCard and returns it as a DataSet.
		/// </summary>
		public DataSet Period_GetRec(Guid g)
		{
			using (WorkingHourSysData.Period period = new WorkingHourSysData.Period())
			{
				return period.GetCard(g);
			}
		}

		/// <summary>
		/// Saves a period DataSet and returns the GUID the data layer reports.
		/// </summary>
		public Guid Period_UpdateInsert(DataSet ds)
		{
			using (WorkingHourSysData.Period period = new WorkingHourSysData.Period())
			{
				return period.UpdateInsert(ds);
			}
		}

		/// <summary>
		/// Deletes a period by GUID through DeleteCard; Period.Delete below makes the same call.
		/// </summary>
		public bool Period_Deleet(Guid g)
		{
			using (WorkingHourSysData.Period period = new WorkingHourSysData.Period())
			{
				return period.DeleteCard(g);
			}
		}

		/// <summary>
		/// Lists the periods attached to the work-hour system with GUID g.
		/// </summary>
		public DataTable GetWorkHourSysPeriodsList(Guid g)
		{
			using (WorkingHourSysData whd = new WorkingHourSysData())
			{
				return whd.GetWorkHourSysPeriodsList(g);
			}

		}

		public DataSet WorkHourSys_GetRec(Guid g)
		{
			using (WorkingHourSysData whd = new WorkingHourSysData())
			{
				return whd.GetWorkHourSysCard(g);
			}
		}



		/// <summary>
		/// Saves a work-hour system DataSet and returns the GUID from UpdateInsertWorkHourSys.
		/// </summary>
		public Guid WorkHourSys_UpdateInsert(DataSet ds)
		{
			using (WorkingHourSysData whd = new WorkingHourSysData())
			{
				return whd.UpdateInsertWorkHourSys(ds);
			}
		}


		public bool WorkHourSys_DeleetRec(Guid g)
		{
			using (WorkingHourSysData whd = new WorkingHourSysData())
			{
				return whd.DeleteWorkHourSysCard(g);
			}
		}

		/// <summary>
		/// Attaches the period with periodGuid to the system with workSysGuid and returns the data
		/// layer's GUID result.
		/// </summary>
		public Guid WorkHourSys_AddPeriod(Guid workSysGuid, Guid periodGuid)
		{
			using (WorkingHourSysData whd = new WorkingHourSysData())
			{
				return whd.WorkHourSys_AddPeriod(workSysGuid, periodGuid);
			}

		}

		/// <summary>
		/// Removes a period link by the single GUID given and returns the data layer's bool.
		/// </summary>
		public bool WorkHourSys_DeletePeriod(Guid Guid)
		{
			using (WorkingHourSysData whd = new WorkingHourSysData())
			{
				return whd.WorkHourSys_DeletePeriod( Guid);
			}
		}

		/// <summary>
		/// One period's settings as public fields, each matched to a name in
		/// WorkingHourSysData.Period.FieldNames. A new instance starts with GUID Guid.Empty, empty
		/// Name and Notes, PeriodType and HourType 1, FromDay and ToDay 6, and DayOfMonth and
		/// SpecificDay 1.
		/// </summary>
		public class Period
		{
			public Guid GUID=Guid.Empty;
			public Int32 Number;
			public String Name="";
			public String Notes="";

			public Int32 PeriodType=1;	// 1 מרומז , 2- מינוח זמן 1 , 3 - מינוח זמן 2
			public Int32 HourType=1;	// 1 - כניסה, 2 - יציאה

			public double	 FreeHour=0;		
			public Int32 FromDay=6;
			public Int32 ToDay=6;
			/// <summary>
			/// DayType has no initializer, so it starts at 0; the three DateTime fields start at
			/// DateTime.MinValue.
			/// </summary>
			public Int32 DayType;
			public Int32 DayOfMonth=1;
			public Int32 SpecificDay=1;
			public DateTime FromHour;
			public DateTime ToHour;
			public Int32 IsNextDay=0;
			public double BreakHour=0;
			public DateTime DetachedOverTimeHour;
			public Int32 IgnoreBeforeIn=0;
			public Int32 IgnoreAfterIn=0;
			public Int32 IgnoreBeforeOut=0;
			public Int32 IgnoreAfterOut=0;
			public Int32 NonExistentType=0;


			/// <summary>
			/// Writes every field into the given row and reads nothing from it. The row must have
			/// all these columns or the indexer throws. SetDataFromRow reads the same columns back.
			/// </summary>
			public void GetDataRow(DataRow r)
			{
				r[WorkingHourSysData.Period.FieldNames.GUID] = GUID;
				r[WorkingHourSysData.Period.FieldNames.Number] = Number;
				r[WorkingHourSysData.Period.FieldNames.Name] = Name;
				r[WorkingHourSysData.Period.FieldNames.Notes] = Notes;
				
				r[WorkingHourSysData.Period.FieldNames.PeriodType] = PeriodType;
				r[WorkingHourSysData.Period.FieldNames.HourType] = HourType;
				r[WorkingHourSysData.Period.FieldNames.FreeHour] = FreeHour;
				r[WorkingHourSysData.Period.FieldNames.FromDay] = FromDay;
				r[WorkingHourSysData.Period.FieldNames.ToDay] = ToDay;
				r[WorkingHourSysData.Period.FieldNames.DayType] = DayType;
				r[WorkingHourSysData.Period.FieldNames.DayOfMonth] = DayOfMonth;
				r[WorkingHourSysData.Period.FieldNames.SpecificDay] = SpecificDay;
				r[WorkingHourSysData.Period.FieldNames.FromHour] = FromHour;
				r[WorkingHourSysData.Period.FieldNames.ToHour] = ToHour;
				r[WorkingHourSysData.Period.FieldNames.IsNextDay] = IsNextDay;
				r[WorkingHourSysData.Period.FieldNames.BreakHour] = BreakHour;
				r[WorkingHourSysData.Period.FieldNames.DetachedOverTimeHour] = DetachedOverTimeHour;
				r[WorkingHourSysData.Period.FieldNames.IgnoreBeforeIn] = IgnoreBeforeIn;
				r[WorkingHourSysData.Period.FieldNames.IgnoreAfterIn] = IgnoreAfterIn;
				r[WorkingHourSysData.Period.FieldNames.IgnoreBeforeOut] = IgnoreBeforeOut;
				r[WorkingHourSysData.Period.FieldNames.IgnoreAfterOut] = IgnoreAfterOut;
				r[WorkingHourSysData.Period.FieldNames.NonExistentType] = NonExistentType;
			}

			/// <summary>
			/// Loads every field from the row with unboxing casts, so each column must be non-null
			/// and hold exactly the type cast to. A DBNull, or a decimal in FreeHour or BreakHour,
			/// would throw InvalidCastException. Fields are assigned in order, so a throw leaves
			/// the earlier fields updated and the later ones unchanged.
			/// </summary>
			public void SetDataFromRow(DataRow r)
			{
				GUID = (Guid)r[WorkingHourSysData.Period.FieldNames.GUID];
				Number = (Int32)r[WorkingHourSysData.Period.FieldNames.Number];
				Name = (string)r[WorkingHourSysData.Period.FieldNames.Name];
				Notes = (string)r[WorkingHourSysData.Period.FieldNames.Notes];

				PeriodType = (Int32)r[WorkingHourSysData.Period.FieldNames.PeriodType];
				HourType = (Int32)r[WorkingHourSysData.Period.FieldNames.HourType];
				FreeHour = (double)r[WorkingHourSysData.Period.FieldNames.FreeHour];
				FromDay = (Int32)r[WorkingHourSysData.Period.FieldNames.FromDay];
				ToDay = (Int32)r[WorkingHourSysData.Period.FieldNames.ToDay];
				DayType = (Int32)r[WorkingHourSysData.Period.FieldNames.DayType];
				DayOfMonth = (Int32)r[WorkingHourSysData.Period.FieldNames.DayOfMonth];
				SpecificDay = (Int32)r[WorkingHourSysData.Period.FieldNames.SpecificDay];
				FromHour = (DateTime)r[WorkingHourSysData.Period.FieldNames.FromHour];
				ToHour = (DateTime)r[WorkingHourSysData.Period.FieldNames.ToHour];
				IsNextDay = (Int32)r[WorkingHourSysData.Period.FieldNames.IsNextDay];
				BreakHour = (double)r[WorkingHourSysData.Period.FieldNames.BreakHour];
				DetachedOverTimeHour = (DateTime)r[WorkingHourSysData.Period.FieldNames.DetachedOverTimeHour];
				IgnoreBeforeIn = (Int32)r[WorkingHourSysData.Period.FieldNames.IgnoreBeforeIn];
				IgnoreAfterIn = (Int32)r[WorkingHourSysData.Period.FieldNames.IgnoreAfterIn];
				IgnoreBeforeOut = (Int32)r[WorkingHourSysData.Period.FieldNames.IgnoreBeforeOut];
				IgnoreAfterOut = (Int32)r[WorkingHourSysData.Period.FieldNames.IgnoreAfterOut];
				NonExistentType = (Int32)r[WorkingHourSysData.Period.FieldNames.NonExistentType];
			}

			/// <summary>
			/// Deletes a period by GUID using its own data-layer object. It does not use this
			/// instance's fields, so g need not equal GUID.
			/// </summary>
			public bool Delete(Guid g)
			{
				using(WorkingHourSysData.Period p = new WorkingHourSysData.Period())
				{
					return p.DeleteCard(g);
				}
			}
		}
	}
}
