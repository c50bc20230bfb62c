/*
 * Exposes per-employee, per-month attendance data through the nested EmployeeMonth class: reader
 * lists, manual time states, the last reader direction before a date, day, hour and month work
 * tables and their parameter tables, and Calc methods that return a bool. Each method forwards its
 * arguments to EmpWorkingHourData, either through a fresh instance disposed when the call ends or
 * through a static member. EmployeeMonth has no fields, so nothing is shared between calls here
 * and they may be made in any order as far as this code is concerned.
 */
using System;
using System.Data;
using DataAccess;
using System.Data.SqlClient;

namespace Business
{
    public class EmpWorkingHourBusiness : BaseClass
    {
        /// <summary>
        /// Has only the implicit constructor; callers must create an instance even for members that
        /// forward to static data-layer methods.
        /// </summary>
        public class EmployeeMonth
        {
            
            public DataTable GetReadersList(Guid monthGUID, Guid empGUID, bool getDeleted)
            {
                using(EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_GetReadersList(monthGUID, empGUID, getDeleted);
                }
            }
            /// <summary>
            /// Takes a date range instead of a month Guid and calls the static EmpWorkingHourData
            /// member directly, so no data-layer instance is created or disposed.
            /// </summary>
            public DataTable GetReadersList2(DateTime StartDate, DateTime EndDate, Guid empGUID, bool getDeleted)
            {
                return EmpWorkingHourData.EmployeeMonth_GetReadersList2(StartDate, EndDate, empGUID, getDeleted);
            }
            /// <summary>
            /// Like GetReadersList2, works on a start and end date and goes through a static
            /// data-layer member.
            /// </summary>
            public DataTable GetManualTimeStatesList(DateTime startDate, DateTime endDate, Guid empGUID)
            {
                return EmpWorkingHourData.EmployeeMonth_GetManualTimeStatesList(startDate, endDate, empGUID);
            }

            
            /// <summary>
            /// Returns the data layer's LastAction value as is; the EmpWorkingHourData instance is
            /// disposed as the using block exits, after the return value has been computed.
            /// </summary>
            public EmpWorkingHourData.LastAction GetLastReaderDirectionBeforDate(DateTime dt, Guid empGUID)
            {
                using (EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_GetLastReaderDirectionBeforDate(dt, empGUID);
                }
            }
            
            public DataTable GetEmpDayWorkList(Guid monthGUID, Guid empGUID)
            {
                using (EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_GetEmpDayWorkList(monthGUID, empGUID);
                }
            }
            /// <summary>
            /// The day, month and hour parameter lists take the same month and employee Guid pair
            /// as the plain list methods.
            /// </summary>
            public DataTable GetEmpDayWorkParamList(Guid monthGUID, Guid empGUID)
            {
                using (EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_GetDayWorkParamList(monthGUID, empGUID);
                }
            }
            public DataTable GetEmpMonthWorkParamList(Guid monthGUID, Guid empGUID)
            {
                using (EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_GetMonthWorkParamList(monthGUID, empGUID);
                }
            }

                        
            public DataTable GetEmpHourWorkList(Guid monthGUID, Guid empGUID)
            {
                using (EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_GetEmpHourWorkList(monthGUID, empGUID);
                }
            }
            public DataTable GetEmpHourWorkParamList(Guid monthGUID, Guid empGUID)
            {
                using (EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_GetEmpHourWorkParamList(monthGUID, empGUID);
                }
            }


            /// <summary>
            /// Each Calc method returns the bool reported by the matching EmpWorkingHourData call
            /// for the given month and employee Guids; no check is made here.
            /// </summary>
            public bool CalcEmpHourWork(Guid monthGUID, Guid empGUID)
            {
                using (EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_CalcEmpHourWork(monthGUID, empGUID);
                }
            }
            public bool CalcEmpHourWorkParam(Guid monthGUID, Guid empGUID)
            {
                using (EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_CalcEmpHourWorkParam(monthGUID, empGUID);
                }
            }
            public bool CalcEmpDayWorkParam(Guid monthGUID, Guid empGUID)
            {
                using (EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_CalcEmpDayWorkParam(monthGUID, empGUID);
                }
            }
            public bool CalcEmpMonthWorkParam(Guid monthGUID, Guid empGUID)
            {
                using (EmpWorkingHourData EmpWorkingHour = new EmpWorkingHourData())
                {
                    return EmpWorkingHour.EmployeeMonth_CalcEmpMonthWorkParam(monthGUID, empGUID);
                }
            }

        }
    }
}
