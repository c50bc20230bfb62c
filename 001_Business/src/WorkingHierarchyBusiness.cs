/*
 * Wraps WorkingHierarchyData for the month, day, employee-day and day-type levels of a working
 * calendar, each level in its own nested class. Every method creates a fresh WorkingHierarchyData
 * in a using block, forwards its arguments, and returns the data layer's result, so no connection
 * or state outlives a call. The nested classes that carry record fields use them only in Save.
 * Save reads the current record by GUID, writes the fields into that row or into a new row from
 * the same table, and hands the row to the matching UpdateInsert. Callers set the fields before
 * Save; nothing here loads them from a row.
 */
using System;
using DataAccess;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Business
{
	/// <summary>
	/// Outer container for the nested entity classes; it declares nothing beyond its constructor.
	/// </summary>
	public class WorkingHierarchyBusiness : BaseClass
	{
		public WorkingHierarchyBusiness()
		{
		}

		/// <summary>
		/// A month of the working calendar. The public m_ fields and the same-named properties
		/// share storage, so either can be set before Save.
		/// </summary>
		public class TMonth
		{
			#region Members
			
			/// <summary>GUID - שדה מסוג </summary>
			public Guid m_GUID;

			/// <summary>Number - שדה מסוג </summary>
			public Int32 m_Number;

			/// <summary>Name - שדה מסוג </summary>
			public String m_Name;

			/// <summary>Year - שדה מסוג </summary>
			public Int32 m_Year;

			/// <summary>Month - שדה מסוג </summary>
			public Int32 m_Month;

			/// <summary>StartDate - שדה מסוג </summary>
			public DateTime m_StartDate;

			/// <summary>EndDate - שדה מסוג </summary>
			public DateTime m_EndDate;

			/// <summary>CalcDate - שדה מסוג </summary>
			public DateTime m_CalcDate;

			/// <summary>Locked - שדה מסוג </summary>
			public Boolean m_Locked;

			/// <summary>Notes - שדה מסוג </summary>
			public String m_Notes;
			#endregion	

			#region Properties
			
			public Guid GUID
			{
				get { return m_GUID;} 
				set { m_GUID=value; } 
			}
			
			public Int32 Number
			{
				get { return m_Number;} 
				set { m_Number=value; } 
			}
			
			public String Name
			{
				get { return m_Name;} 
				set { m_Name=value; } 
			}
			
			public Int32 Year
			{
				get { return m_Year;} 
				set { m_Year=value; } 
			}
			
			public Int32 Month
			{
				get { return m_Month;} 
				set { m_Month=value; } 
			}
			
			public DateTime StartDate
			{
				get { return m_StartDate;} 
				set { m_StartDate=value; } 
			}
			
			public DateTime EndDate
			{
				get { return m_EndDate;} 
				set { m_EndDate=value; } 
			}
			
			public DateTime CalcDate
			{
				get { return m_CalcDate;} 
				set { m_CalcDate=value; } 
			}
			
			public Boolean Locked
			{
				get { return m_Locked;} 
				set { m_Locked=value; } 
			}
			
			public String Notes
			{
				get { return m_Notes;} 
				set { m_Notes=value; } 
			}
			#endregion	



			public TMonth()
			{
			}

			/// <summary>
			/// Returns the month record for GUID g as a DataSet. Save relies on the first table of
			/// this result carrying the month columns even when no row matches.
			/// </summary>
			public DataSet GetRec(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_GetRec(g);
				}
			}

			/// <summary>
			/// Deletes the month with GUID g and returns the data layer's bool.
			/// </summary>
			public bool Delete(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_Delete(g);
				}
			}

			/// <summary>
			/// Lists the months the data layer returns for the given year.
			/// </summary>
			public DataSet GetList(Int64 year)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_GetList(year);
				}
			}

			/// <summary>
			/// Sends one month row to Month_UpdateInsert and returns the GUID it reports.
			/// </summary>
			public Guid UpdateInsert(DataRow r)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_UpdateInsert(r);
				}
			}

			/// <summary>
			/// Upserts this month from its fields. If a row exists it is overwritten; otherwise a
			/// new row is taken from the same table so the columns match. The GUID UpdateInsert
			/// reports is returned. NewRow does not add the row to its table, so in the new-record
			/// case the data layer receives a detached row. Fields never set keep their defaults,
			/// for example DateTime.MinValue for the three dates.
			/// </summary>
			public Guid Save()
			{
				DataSet ds = GetRec(m_GUID);
				DataRow r;
				// The else branch still needs GetRec to return at least one table, since it
				// indexes Tables[0].
				if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					r = ds.Tables[0].Rows[0];
				}
				else
				{
					r= ds.Tables[0].NewRow();
				}

				r[WorkingHierarchyData.MonthFieldName.GUID] = m_GUID;
				r[WorkingHierarchyData.MonthFieldName.Number] = m_Number;
				r[WorkingHierarchyData.MonthFieldName.Name] = m_Name;
				r[WorkingHierarchyData.MonthFieldName.Year] = m_Year;
				r[WorkingHierarchyData.MonthFieldName.Month] = m_Month;
				r[WorkingHierarchyData.MonthFieldName.StartDate] = m_StartDate;
				r[WorkingHierarchyData.MonthFieldName.EndDate] = m_EndDate;
				r[WorkingHierarchyData.MonthFieldName.CalcDate] = m_CalcDate;
				r[WorkingHierarchyData.MonthFieldName.Locked] = m_Locked;
				r[WorkingHierarchyData.MonthFieldName.Notes] = m_Notes;
				return UpdateInsert(r);
			}

			/// <summary>
			/// Passes the month GUID to Month_GenerateDays and returns its bool.
			/// </summary>
			public bool GenerateDays(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_GenerateDays( g);
				}
			}

			/// <summary>
			/// Lists the day rows of the month with GUID g.
			/// </summary>
			public DataTable GetDaysList(Guid g)
			{
				using(WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_GetDaysList(g);
				}
			}

			public DataTable GetEmployeesList(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_GetEmployeesList(g);
				}
			}

			/// <summary>
			/// Reads the month's work rows through Month_GetEmpMonthWorkList, a different data
			/// method from the filtered GetEmployeesMonthWorkList pair below.
			/// </summary>
			public DataTable GetEmployeesWorkList(Guid g)
			{
			using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_GetEmpMonthWorkList( g);
				}
			}

			/// <summary>
			/// Identical to GetEmployeesMonthWorkList except that it passes true as the seventh
			/// argument to Month_GetEmployeesMonthWorkList. Both forward g, DeptGUID, JobGUID,
			/// ClassGUID, CalcTemplateGUID, sortType, bankName, classification, section and
			/// location unchanged.
			/// </summary>
			public DataTable GetEmployeesMonthWorkList_Direct(Guid g, Guid DeptGUID, Guid JobGUID,Guid ClassGUID, Guid CalcTemplateGUID, WorkingHierarchyData.SortType sortType,Guid bankName, String classification, String section, String location)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_GetEmployeesMonthWorkList(g, DeptGUID, JobGUID, ClassGUID, CalcTemplateGUID, sortType, true,bankName, classification, section, location);
				}
			}

			/// <summary>
			/// The same forwarding, with false as the seventh argument.
			/// </summary>
			public DataTable GetEmployeesMonthWorkList(Guid g, Guid DeptGUID, Guid JobGUID, Guid ClassGUID, Guid CalcTemplateGUID, WorkingHierarchyData.SortType sortType, Guid bankName, String classification, String section, String location)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_GetEmployeesMonthWorkList(g,DeptGUID,JobGUID,ClassGUID, CalcTemplateGUID, sortType, false,bankName, classification, section, location);
				}
			}

			/// <summary>
			/// Returns the table Month_GetExtraWorkParam gives for the month with GUID g.
			/// </summary>
			public DataTable GetExtraWorkParam(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_GetExtraWorkParam(g);
				}
			}

			/// <summary>
			/// Passes the month GUID to Month_ReGenerateActiveEmployees and returns its bool.
			/// </summary>
			public bool ReGenerateActiveEmployees(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Month_ReGenerateActiveEmployees(g);
				}
			}
		}

		/// <summary>
		/// A calendar day within a month. It has plain public fields and no properties, and Save is
		/// the only code here that reads them.
		/// </summary>
		public class TDay
		{
			public Guid GUID;
			public Int32 Number;
			public DateTime Date;
			public Guid DayTypeGUID;
			public Guid MonthGUID;
			public String Description;



			public TDay()
			{
			}


			public DataSet GetRec(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Day_GetRec(g);
				}
			}

			/// <summary>
			/// Lists the days whose parent month has the given GUID.
			/// </summary>
			public DataTable GetList(Guid monthGUID)
			{
				using(WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Day_GetList(monthGUID);
				}
			}

			public Guid UpdateInsert(DataRow r)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Day_UpdateInsert(r);
				}
			}

			/// <summary>
			/// Same upsert pattern as TMonth.Save: reuse the row found for GUID or take a new row
			/// from the returned table, copy the six fields, and return the GUID from
			/// Day_UpdateInsert. A Guid.Empty DayTypeGUID or MonthGUID is written as that value.
			/// </summary>
			public Guid Save()
			{
				DataSet ds = GetRec(GUID);
				DataRow r;
				if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					r = ds.Tables[0].Rows[0];
				}
				else
				{
					r = ds.Tables[0].NewRow();
				}

				r[WorkingHierarchyData.DayFieldName.GUID] = GUID;
				r[WorkingHierarchyData.DayFieldName.Number] = Number;
				r[WorkingHierarchyData.DayFieldName.Date] = Date;
				r[WorkingHierarchyData.DayFieldName.DayTypeGUID] = DayTypeGUID;
				r[WorkingHierarchyData.DayFieldName.MonthGUID] = MonthGUID;
				r[WorkingHierarchyData.DayFieldName.Description] = Description;
				return UpdateInsert(r);
			}

			/// <summary>
			/// Passes the day GUID to Day_GenerateEmpWorkDay and returns its bool.
			/// </summary>
			public bool GenerateEmpWorkDay(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Day_GenerateEmpWorkDay( g);
				}
			}

			public DataTable GetEmployeesList(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Day_GetEmployeesList(g);
				}
			}

			/// <summary>
			/// Reads the employee work rows for the day through Day_GetEmpDayWork.
			/// </summary>
			public DataTable GetEmpDayWorkList(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.Day_GetEmpDayWork(g);
				}				
			}

		}

		/// <summary>
		/// One employee's record for one day, linking employee, day, day type, month and work-hour
		/// system by GUID. Its methods take GUIDs as arguments and forward them to the EmpDayWork_
		/// methods of the data layer.
		/// </summary>
		public class EmpDayWork
		{
			public Guid GUID;
			public Guid EmployeeGUID;
			public Guid DayGUID;
			public Guid DayTypeGUID;
			public Guid MonthGUID;
			public Guid WorkHourSysGUID;

			
			public EmpDayWork()
			{
			}


			public Guid UpdateInsert(DataRow r)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.EmpDayWork_UpdateInsert(r);
				}
			}

			/// <summary>
			/// Deletes one employee-day record by GUID and returns the data layer's bool.
			/// </summary>
			public bool Delete(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.EmpDayWork_Delete(g);
				}
			}

			public DataSet GetRec(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.EmpDayWork_GetRec(g);
				}
			}
			/// <summary>
			/// Lists the hour-level work rows under one employee-day record.
			/// </summary>
			public DataTable GetEmpHourWorkList(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.EmpDayWork_GetEmpHourWorkList(g);
				}
			}

			/// <summary>
			/// Lists the rows EmpDayWork_GetReadersList returns for GUID g.
			/// </summary>
			public DataTable GetReadersList(Guid g)
			{
				using(WorkingHierarchyData workingHierarchyData= new WorkingHierarchyData())
				{
					return workingHierarchyData.EmpDayWork_GetReadersList(g);
				}
			}

			public DataTable GetParamList(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.EmpDayWork_GetParamList(g);
				}
			}

			/// <summary>
			/// Sets the work-hour system of one employee-day record; both GUIDs go to the data
			/// layer unchanged.
			/// </summary>
			public bool SetWorkSys(Guid empDayWorkGUID, Guid workSysGUID)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.EmpDayWork_SetWorkSys( empDayWorkGUID, workSysGUID);
				}
			}

			/// <summary>
			/// Same as SetWorkSys, but for the day type.
			/// </summary>
			public bool SetDayType(Guid empDayWorkGUID, Guid dayTypeGUID)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.EmpDayWork_SetDayType(empDayWorkGUID, dayTypeGUID);
				}
			}
		}

		/// <summary>
		/// A day type whose Type code separates work days from holidays.
		/// </summary>
		public class DayType
		{
			/// <summary>
			/// Named values for Type: Work is 1 and Holiday is 2, the same codes listed on the Type
			/// field.
			/// </summary>
			private class WorkType
			{
				public static Int32 Work	= 1;
				public static Int32 Holiday	= 2;
			}

			public Guid GUID;
			public Int32 Number;
			public String Name;
			public Int32 Type;		// 1- עבודה , 2- חג 

			public DayType()
			{
			}


			public DataSet GetRec(Guid g)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.DayType_GetRec(g);
				}
			}

			public Guid UpdateInsert(DataRow r)
			{
				using (WorkingHierarchyData workingHierarchyData = new WorkingHierarchyData())
				{
					return workingHierarchyData.DayType_UpdateInsert(r);
				}
			}

			/// <summary>
			/// Lists all day types, with no filter.
			/// </summary>
			public DataTable GetList()
			{
				using(WorkingHierarchyData workingHierarchyData= new WorkingHierarchyData())
				{
					return workingHierarchyData.DayType_GetList();
				}
			}

			/// <summary>
			/// Upserts the day type from its four fields using the row-reuse pattern of
			/// TMonth.Save, and returns the GUID from DayType_UpdateInsert.
			/// </summary>
			public Guid Save()
			{
				DataSet ds = GetRec(GUID);
				DataRow r;
				if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					r = ds.Tables[0].Rows[0];
				}
				else
				{
					r = ds.Tables[0].NewRow();
				}

				r[WorkingHierarchyData.DayTypeFieldName.GUID] = GUID;
				r[WorkingHierarchyData.DayTypeFieldName.Number] = Number;
				r[WorkingHierarchyData.DayTypeFieldName.Name] = Name;
				r[WorkingHierarchyData.DayTypeFieldName.Type] = Type;
				return UpdateInsert(r);
			}
		}


	}
}
