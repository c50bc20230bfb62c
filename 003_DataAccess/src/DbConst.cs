/*
 * Gathers, as text, the database names that the data-access code needs: stored procedures, one
 * function, one trigger, tables, views, column names, '@' parameter names, short Trans codes, one
 * error message and two sets of ready SQL queries. Each group is a nested class of public static
 * string fields, and nothing here opens a connection or runs SQL. Callers read a value by its
 * class path, such as DbConst.StoredProcedure.prcEmployee_GetList. The compiler checks only the
 * field name, so editing a value changes what every reader sends to the server. The fields are
 * static and not readonly, so any code can reassign one at run time, and every later read sees the
 * new text.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace DataAccess
{
    /// <summary>
    /// Outer holder for the nested name classes. Apart from an empty constructor it declares no
    /// members of its own, so every lookup goes through a nested class such as DbConst.Tables or
    /// DbConst.Param.
    /// </summary>
    public class DbConst
    {

        /// <summary>
        /// This constructor does nothing. All the data lives in static fields of the nested
        /// classes, so an instance of DbConst carries no state, and creating one neither reads nor
        /// changes any name.
        /// </summary>
        public DbConst()
        {

        }

        /// <summary>
        /// Holds stored procedure names grouped under the comment headers above each block. The
        /// string value, not the field name, is what the server receives, and in most entries the
        /// two are identical, so a search by either finds the other. The entries whose name and
        /// value differ are noted where they appear.
        /// </summary>
        public class StoredProcedure
        {
            /// <summary>
            /// Every field below is static, so callers read StoredProcedure.name directly and an
            /// instance made here holds nothing.
            /// </summary>
            public StoredProcedure()
            {
            }

            /// <summary>
            /// The value must match a procedure that exists on the server, letter for letter.
            /// Renaming the field keeps the text that is sent. Editing the text changes which
            /// procedure runs for every caller that reads this field.
            /// </summary>
            public static string prcDay_GetEmployeesAtt = "prcDay_GetEmployeesAtt";
            /// <summary>
            /// This differs from prcRep_AttParamOfEmployeesTable_Crosstab further down only by the
            /// extra "ofstate" ending. Choosing the wrong field still compiles and calls the other
            /// procedure.
            /// </summary>
            public static string prcRep_AttParamOfEmployeesTable_Crosstabofstate = "prcRep_AttParamOfEmployeesTable_Crosstabofstate";

            //prcAttendanceParam ============================================================
            public static string prc_AccumulativeParamCalculation = "prc_AccumulativeParamCalculation";
            /// <summary>
            /// This name and prcEmpMonthDays_ON_OFF on the next line differ only by the "ParamGet"
            /// words. They are two separate server names, so a caller chooses between them by the
            /// exact text.
            /// </summary>
            public static string prcEmpMonthParamGetDays_ON_OFF = "prcEmpMonthParamGetDays_ON_OFF";
            public static string prcEmpMonthDays_ON_OFF = "prcEmpMonthDays_ON_OFF";
            /// <summary>
            /// This entry starts with upper-case "Prc" while most neighbours use "prc". Field and
            /// value match here, so code must refer to the capitalised field name, because C# is
            /// case-sensitive.
            /// </summary>
            public static string PrcLoan_GetLoanDelay = "PrcLoan_GetLoanDelay";
            /// <summary>
            /// This sits beside prcDay_GetEmployeesAtt above, and the two differ only by the last
            /// word of the name, so each names a different procedure.
            /// </summary>
            public static string prcDay_GetEmployeesTimeState = "prcDay_GetEmployeesTimeState";
            /// <summary>
            /// Like PrcLoan_GetLoanDelay above, this uses the upper-case "Prc" form in both the
            /// field and the value.
            /// </summary>
            public static string PrcLoan_MonthDelay = "PrcLoan_MonthDelay";

            //prcEmployeeTable
            //------------------------
            public static string prcEmployee_UpdateInsert = "prcEmployee_UpdateInsert";
            /// <summary>
            /// prcEmployee_UpdateInsert, listed just before this one, and prcEmpExt1_UpdateInsert
            /// are two distinct procedures. Nothing in this class calls one through the other, so a
            /// caller that writes both must invoke each by its own field.
            /// </summary>
            public static string prcEmpExt1_UpdateInsert = "prcEmpExt1_UpdateInsert";
            /// <summary>
            /// prcEmpInfo_Update ends in _Update only, unlike the _UpdateInsert pattern around it,
            /// so its server name must be kept without "Insert".
            /// </summary>
            public static string prcEmpInfo_Update = "prcEmpInfo_Update";
            /// <summary>
            /// This pairs by name with prcEmpInfo_Update above, and Tables.EmpInfo holds the
            /// matching table name.
            /// </summary>
            public static string prcEmpInfo_GetInfo = "prcEmpInfo_GetInfo";
            /// <summary>
            /// This differs from prcEmployee_GetEmployee and prcEmployee_GetListOfDepartment
            /// further down only in the suffix, and each suffix names a separate procedure.
            /// </summary>
            public static string prcEmployee_GetList = "prcEmployee_GetList";
            //prcRep_TotalMonthlyResult
            public static string prcRep_TotalMonthlyResult = "prcRep_TotalMonthlyResult";
            //prcEmployee_GetAttSysListOfMonth
            public static string prcEmployee_GetAttSysListOfMonth = "prcEmployee_GetAttSysListOfMonth";
            //prcEmployee_GetAttSysListOfDateRange
            public static string prcEmployee_GetAttSysListOfDateRange = "prcEmployee_GetAttSysListOfDateRange";
            //EmpCollection
            //---------------------
            public static string prcEmpCollection_UpdateInsert = "prcEmpCollection_UpdateInsert";
            /// <summary>
            /// The delete and the get procedures for EmpCollection share the _ListOfEmployee
            /// ending. Trans.DeleteEmpCollectionOfEmp holds a code that matches this delete only by
            /// naming.
            /// </summary>
            public static string prcEmpCollection_DelListOfEmployee = "prcEmpCollection_DelListOfEmployee";
            /// <summary>
            /// This reads back what prcEmpCollection_UpdateInsert and
            /// prcEmpCollection_DelListOfEmployee write, judging by the shared EmpCollection
            /// prefix. Tables.EmpCollection names the table.
            /// </summary>
            public static string prcEmpCollection_GetListOfEmployee = "prcEmpCollection_GetListOfEmployee";
            // Department
            public static string prcDepartment_UpdateInsert = "prcDepartment_UpdateInsert";
            // Recorder
            public static string prcRecorder_UpdateInsert = "prcRecorder_UpdateInsert";
            /// <summary>
            /// Department, class and jobs each have a _GetListForTree procedure. Their field names
            /// and values match exactly.
            /// </summary>
            public static string prcDepartment_GetListForTree = "prcDepartment_GetListForTree";
            /// <summary>
            /// The update procedure for Class further down keeps the field name
            /// prcClass_UpdateInsert but sends "PrcClass_UpdateInsert" with a capital P. The same
            /// holds for prcJobs_UpdateInsert, so these two values are not copies of their field
            /// names.
            /// </summary>
            public static string prcClass_GetListForTree = "prcClass_GetListForTree";
            /// <summary>
            /// "Jobs" here is plural, while the separate prcJob_UpdateInsert and Tables.Job use the
            /// singular. Both spellings name distinct objects on the server.
            /// </summary>
            public static string prcJobs_GetListForTree = "prcJobs_GetListForTree";
            /// <summary>
            /// This is a per-department employee list. Its only difference from prcEmployee_GetList
            /// is the _OfDepartment ending.
            /// </summary>
            public static string prcEmployee_GetListOfDepartment = "prcEmployee_GetListOfDepartment";

            /// <summary>
            /// GetFileCard and UpdateInsert both work on RecorderFile, the same word held in
            /// Tables.RecorderFile. Fields.FldFileGUID and Param.FileGUID carry the matching column
            /// and parameter names.
            /// </summary>
            public static string prcRecorderFile_GetFileCard = "prcRecorderFile_GetFileCard";
            /// <summary>
            /// Trans.UpdateInsertRecorderFile holds the code "I_U_RecorderFile", which matches this
            /// procedure by name.
            /// </summary>
            public static string prcRecorderFile_UpdateInsert = "prcRecorderFile_UpdateInsert";

            /// <summary>
            /// prcReader_UpdateInsert and prcReader_Insert on the next line are separate
            /// procedures. Trans likewise has both "I_U_Reader" and "I_Reader", one for each.
            /// </summary>
            public static string prcReader_UpdateInsert = "prcReader_UpdateInsert";
            /// <summary>
            /// This is the insert-only counterpart of prcReader_UpdateInsert above, and it matches
            /// Trans.IReader by name.
            /// </summary>
            public static string prcReader_Insert = "prcReader_Insert";
            /// <summary>
            /// Its name ties it to Trans.UpdateFileInReader ("U_F_Reader") and to the FileGUID
            /// column in Fields.
            /// </summary>
            public static string prcReader_SetNewRecordToFileGUID = "prcReader_SetNewRecordToFileGUID";
            /// <summary>
            /// This matches Trans.SetReaderDeleted ("S_R_Deleted") and the IsDeleted column in
            /// Fields by name only.
            /// </summary>
            public static string prcReader_SetDeletedRecord = "prcReader_SetDeletedRecord";

            // Day
            public static string PrcDay_UpdateInsert = "PrcDay_UpdateInsert";
            /// <summary>
            /// Day types have their own write and list procedures, separate from
            /// PrcDay_UpdateInsert above.
            /// </summary>
            public static string PrcDayType_UpdateInsert = "PrcDayType_UpdateInsert";
            /// <summary>
            /// The list procedure for day types uses the upper-case "Prc" form, like the other Day
            /// entries in this block.
            /// </summary>
            public static string PrcDayType_GetList = "PrcDayType_GetList";

            // EmpDayWork

            public static string PrcEmpDayWork_UpdateInsert = "PrcEmpDayWork_UpdateInsert";
            /// <summary>
            /// The hour, day and month work-param procedures below differ only by the Hour, Day or
            /// Month word. A wrong pick still compiles and runs the procedure for another level.
            /// </summary>
            public static string PrcEmpHourWork_UpdateInsert = "PrcEmpHourWork_UpdateInsert";
            /// <summary>
            /// This is the hour-level param writer. Trans.UpdateInsertEmpHourWorkParam matches it
            /// by name.
            /// </summary>
            public static string PrcEmpHourWorkParam_UpdateInsert = "PrcEmpHourWorkParam_UpdateInsert";
            /// <summary>
            /// This is the day-level param writer, matched by name to
            /// Trans.UpdateInsertEmpDayWorkParam.
            /// </summary>
            public static string PrcEmpDayWorkParam_UpdateInsert = "PrcEmpDayWorkParam_UpdateInsert";
            /// <summary>
            /// This is the month-level param writer, matched by name to
            /// Trans.UpdateInsertEmpMonthWorkParam.
            /// </summary>
            public static string PrcEmpMonthWorkParam_UpdateInsert = "PrcEmpMonthWorkParam_UpdateInsert";
            // Month
            public static string PrcMonth_UpdateInsert = "PrcMonth_UpdateInsert";

            // Class
            public static string prcClass_UpdateInsert = "PrcClass_UpdateInsert";
            // Jobs
            public static string prcJobs_UpdateInsert = "PrcJobs_UpdateInsert";
            // EmpParam
            public static string PrcMonthEmpAttendanceParam_Insert = "PrcMonthEmpAttendanceParam_Insert";
            /// <summary>
            /// The day and month attendance-param procedures end in _Insert and _DeleteAll rather
            /// than _UpdateInsert. Their Trans codes carry "I_" and "D_" prefixes in the same way.
            /// </summary>
            public static string PrcDayEmpAttendanceParam_Insert = "PrcDayEmpAttendanceParam_Insert";
            /// <summary>
            /// This is the month-level delete. No day-level _DeleteAll entry exists in this class,
            /// so day params have no delete name here.
            /// </summary>
            public static string prcMonthEmpAttendanceParam_DeleteAll = "prcMonthEmpAttendanceParam_DeleteAll";

            // MonhtWork
            public static string PrcMonthWork_UpdateInsert = "PrcMonthWork_UpdateInsert";

            // Period
            public static string PrcPeriod_UpdateInsert = "PrcPeriod_UpdateInsert";

            // PeriodResultParam
            public static string PrcPeriodResultParam_UpdateInsert = "PrcPeriodResultParam_UpdateInsert";

            // PeriodResultType
            public static string PrcPeriodResultType_UpdateInsert = "PrcPeriodResultType_UpdateInsert";

            // WorkHour

            public static string PrcWorkHourSys_UpdateInsert = "PrcWorkHourSys_UpdateInsert";
            /// <summary>
            /// "PrcWorkHourSys_GetPeriodsList" here and "prcWorkHourSys_GetPeriodsList" further
            /// down differ only in the case of the first letter. C# treats them as two fields, and
            /// their values differ in the same way, so the field a caller picks decides the casing
            /// sent to the server.
            /// </summary>
            public static string PrcWorkHourSys_GetPeriodsList = "PrcWorkHourSys_GetPeriodsList";
            /// <summary>
            /// This writes the periods that the procedures above list.
            /// Trans.UpdateInsertWorkHourSysPeriod matches it by name.
            /// </summary>
            public static string PrcWorkHourSysPeriod_UpdateInsert = "PrcWorkHourSysPeriod_UpdateInsert";

            // WorkParam
            public static string PrcWorkParam_UpdateInsert = "PrcWorkParam_UpdateInsert";

            /// <summary>
            /// This writes the attendance system record itself. The Detail, Separate and Classic
            /// procedures below write related records with their own names.
            /// </summary>
            public static string PrcAttendanceSys_UpdateInsert = "PrcAttendanceSys_UpdateInsert";

            // AttendanceSysDetail
            public static string PrcAttendanceSysDetail_UpdateInsert = "PrcAttendanceSysDetail_UpdateInsert";

            // AttSysSeparate
            public static string PrcAttendanceSysSeparate_Insert = "PrcAttendanceSysSeparate_Insert";

            //AttSysClassic
            public static string PrcAttendanceSysClassic_UpdateInsert = "PrcAttendanceSysClassic_UpdateInsert";

            // AttendanceSys
            public static string prcAttendanceSys_GetList = "prcAttendanceSys_GetList";
            /// <summary>
            /// The getters for detail, separate and classic data are distinct procedures.
            /// prcAttendanceSys_GetList, just above, uses lower-case "prc" while these use "Prc".
            /// </summary>
            public static string PrcAttendanceSys_GetDetailList = "PrcAttendanceSys_GetDetailList";
            /// <summary>
            /// This matches Tables.AttSysSeparate and the insert procedures for separate records by
            /// name.
            /// </summary>
            public static string PrcAttendanceSys_GetSeparateList = "PrcAttendanceSys_GetSeparateList";
            /// <summary>
            /// This reads the classic data that PrcAttendanceSysClassic_UpdateInsert writes,
            /// judging by the shared name.
            /// </summary>
            public static string PrcAttendanceSys_GetClassicSys = "PrcAttendanceSys_GetClassicSys";

            /// <summary>
            /// The matching Trans code is "D_D_AttendanceSys". Its text drops the word Detail, so a
            /// text search for "AttendanceSysDetail" finds this procedure but not that code.
            /// </summary>
            public static string PrcAttendanceSys_DeleteDetail = "PrcAttendanceSys_DeleteDetail";


            // GeneratePeriod
            public static string PrcMonth_GenerateDays = "PrcMonth_GenerateDays";
            /// <summary>
            /// This matches Trans.ReGenerateEmpMonthOfMonth ("RG_EM_Month") by name.
            /// PrcMonth_GenerateDays just above uses upper-case "Prc".
            /// </summary>
            public static string prcMonth_ReGenerateEmpMonthWork = "prcMonth_ReGenerateEmpMonthWork";

            /// <summary>
            /// The field is named GenerateEmpDayWorksOfDay, but the value sent is
            /// "prcDay_GenerateEmpDayWork". A search by the server name finds this field only
            /// through its value.
            /// </summary>
            public static string prcDay_GenerateEmpDayWorksOfDay = "prcDay_GenerateEmpDayWork";

            //CalcEmpDayWork
            public static string prcEmpDayWork_CalcHourWork = "prcEmpDayWork_CalcHourWork";

            // HourPeriodReport
            public static string prcMonth_GetDaysList = "prcMonth_GetDaysList";
            /// <summary>
            /// The month-scope employee getters on this line and the next have day-scope
            /// counterparts such as prcDay_GetEmployeesWorkList. The Month or Day word is the only
            /// difference between each pair.
            /// </summary>
            public static string prcMonth_GetEmployeesList = "prcMonth_GetEmployeesList";
            /// <summary>
            /// This is the month counterpart of prcDay_GetEmployeesWorkList on the next line.
            /// </summary>
            public static string prcMonth_GetEmployeesWorkList = "prcMonth_GetEmployeesWorkList";
            /// <summary>
            /// This is the day counterpart of prcMonth_GetEmployeesWorkList above.
            /// </summary>
            public static string prcDay_GetEmployeesWorkList = "prcDay_GetEmployeesWorkList";
            //prcEmpDay_GetAllAttActions
            public static string prcEmpDay_GetAllAttActions = "prcEmpDay_GetAllAttActions";
            // DayEmployeesReport
            public static string prcMonth_GetList = "prcMonth_GetList";

            /// <summary>
            /// prcDay_GetEmployeesList and prcDay_GetList are separate procedures. The same pairing
            /// exists for Month, with prcMonth_GetEmployeesList and prcMonth_GetList.
            /// </summary>
            public static string prcDay_GetEmployeesList = "prcDay_GetEmployeesList";
            /// <summary>
            /// This is the day-level list. prcMonth_GetList sits above under its own header.
            /// </summary>
            public static string prcDay_GetList = "prcDay_GetList";

            // PeriodsManagement
            public static string prcPeriod_GetList = "prcPeriod_GetList";

            // WorkHourSysPeriods
            public static string prcWorkHourSys_GetList = "prcWorkHourSys_GetList";
            /// <summary>
            /// This is the lower-case twin of PrcWorkHourSys_GetPeriodsList above. Both fields
            /// exist at once, and each sends its own casing.
            /// </summary>
            public static string prcWorkHourSys_GetPeriodsList = "prcWorkHourSys_GetPeriodsList";
            /// <summary>
            /// Adding and removing a period are two procedures. Trans.AddPeriodToWorkSys
            /// ("A_P_WorkSys") and Trans.DeletePeriodFromWorkSys ("D_P_WorkSys") match them by
            /// name.
            /// </summary>
            public static string prcWorkHourSys_AddPeriod = "prcWorkHourSys_AddPeriod";
            /// <summary>
            /// This is the removal half of the pair that starts with prcWorkHourSys_AddPeriod.
            /// </summary>
            public static string prcWorkHourSys_DeletePeriod = "prcWorkHourSys_DeletePeriod";



            // CalcEmpDayWork
            public static string prcDay_GetEmpDayWork = "prcDay_GetEmpDayWork";
            /// <summary>
            /// This is the month list counterpart of prcDay_GetEmpDayWork above.
            /// Tables.EmpMonthWork holds the matching table name.
            /// </summary>
            public static string prcMonth_GetEmpMonthWorkList = "prcMonth_GetEmpMonthWorkList";
            /// <summary>
            /// This name stands alone and has no UpdateInsert or Trans entry sharing its
            /// ExtraWorkParam words.
            /// </summary>
            public static string prcMonth_ExtraWorkParam = "prcMonth_ExtraWorkParam";

            /// <summary>
            /// The three prcEmpDayWork getters here read hour work, readers and params for one
            /// EmpDayWork. prcEmployeeMonth has a parallel set under the next header.
            /// </summary>
            public static string prcEmpDayWork_GetEmpHourWorkList = "prcEmpDayWork_GetEmpHourWorkList";
            /// <summary>
            /// prcEmployeeMonth_GetReadersList below has the same reader-list role for an employee
            /// month.
            /// </summary>
            public static string prcEmpDayWork_GetReadersList = "prcEmpDayWork_GetReadersList";
            /// <summary>
            /// The month-scope param getters, prcEmployeeMonth_GetDayWorkParamList and
            /// prcEmployeeMonth_GetMonthWorkParamList, follow under the next header.
            /// </summary>
            public static string prcEmpDayWork_GetParamList = "prcEmpDayWork_GetParamList";

            // CalcEmployeeDayWork
            public static string prcEmployeeMonth_GetReadersList = "prcEmployeeMonth_GetReadersList";
            /// <summary>
            /// The trailing 2 is part of the server name. This is a separate procedure from
            /// prcEmployeeMonth_GetReadersList on the line above, not an alias of it.
            /// </summary>
            public static string prcEmployeeMonth_GetReadersList2 = "prcEmployeeMonth_GetReadersList2";
            /// <summary>
            /// The word "Befor" is spelled this way in the server name itself, so the text must
            /// stay as written for the call to reach that procedure.
            /// </summary>
            public static string prcEmployeeMonth_GetLastReaderDirectionBeforDate = "prcEmployeeMonth_GetLastReaderDirectionBeforDate";
            /// <summary>
            /// This lists EmpDayWork rows for an employee month. It shares the EmpDayWork word with
            /// Tables.EmpDayWork.
            /// </summary>
            public static string prcEmployeeMonth_GetEmpDayWorkList = "prcEmployeeMonth_GetEmpDayWorkList";
            /// <summary>
            /// The day-level and month-level param list getters for an employee month are two
            /// procedures that differ only by Day or Month.
            /// </summary>
            public static string prcEmployeeMonth_GetDayWorkParamList = "prcEmployeeMonth_GetDayWorkParamList";
            /// <summary>
            /// This is the month-level counterpart of prcEmployeeMonth_GetDayWorkParamList above.
            /// </summary>
            public static string prcEmployeeMonth_GetMonthWorkParamList = "prcEmployeeMonth_GetMonthWorkParamList";
            /// <summary>
            /// Hour-work calculation exists at two scopes: this EmpDayWork one and
            /// prcEmployeeMonth_CalcEmpHourWork under the next header. The prefix decides which one
            /// runs.
            /// </summary>
            public static string prcEmpDayWork_CalcEmpHourWork = "prcEmpDayWork_CalcEmpHourWork";
            /// <summary>
            /// This matches Trans.SetWorkSysToEmpDayWork by name. That code's value is
            /// "S_S_EmpDayEork", so a text search for EmpDayWork does not find the code.
            /// </summary>
            public static string prcEmpDayWork_SetWorkSys = "prcEmpDayWork_SetWorkSys";
            /// <summary>
            /// This sets a day type on an EmpDayWork. It shares the DayType word with
            /// Tables.DayType and Fields.FldDayTypeGUID.
            /// </summary>
            public static string prcEmpDayWork_SetDayType = "prcEmpDayWork_SetDayType";

            //HourWork
            public static string prcEmployeeMonth_CalcEmpHourWork = "prcEmployeeMonth_CalcEmpHourWork";
            /// <summary>
            /// This is the month-scope getter that pairs with prcEmployeeMonth_CalcEmpHourWork
            /// above. Trans.CalcEmpHourWorkOfEmpMonth matches that calculation by name.
            /// </summary>
            public static string prcEmployeeMonth_GetEmpHourWorkList = "prcEmployeeMonth_GetEmpHourWorkList";

            /// <summary>
            /// Hour-work-param calculation also has two scopes: this EmpDayWork one and the
            /// employee-month one on the next line.
            /// </summary>
            public static string prcEmpDayWork_CalcEmpHourWorkParam = "prcEmpDayWork_CalcEmpHourWorkParam";
            /// <summary>
            /// Trans.CalcEmpHourWorkOfEmpMonthParam ("E_M_CalcHourParam") matches this month-scope
            /// calculation by name.
            /// </summary>
            public static string prcEmployeeMonth_CalcEmpHourWorkParam = "prcEmployeeMonth_CalcEmpHourWorkParam";
            /// <summary>
            /// This reads back the hour params that the calculations above produce, judging by the
            /// shared HourWorkParam words.
            /// </summary>
            public static string prcEmployeeMonth_GetHourWorkParamList = "prcEmployeeMonth_GetHourWorkParamList";

            //DayWork
            public static string prcEmployeeMonth_CalcEmpDayWorkParam = "prcEmployeeMonth_CalcEmpDayWorkParam";
            //MonthWork
            public static string prcEmployeeMonth_CalcEmpMonthWorkParam = "prcEmployeeMonth_CalcEmpMonthWorkParam";
            /// <summary>
            /// This is the EmpDayWork-scope twin of prcEmployeeMonth_CalcEmpDayWorkParam, which
            /// sits under the DayWork header above.
            /// </summary>
            public static string prcEmpDayWork_CalcEmpDayWorkParam = "prcEmpDayWork_CalcEmpDayWorkParam";

            /// <summary>
            /// The date-range reader query for one employee. Param.FromDate and Param.ToDate name
            /// range parameters, but which parameters this procedure takes is set on the server.
            /// </summary>
            public static string prcReader_GetBetweenDateOfEmp = "prcReader_GetBetweenDateOfEmp";

            // TimeState
            public static string prcTimeState_GetList = "prcTimeState_GetList";
            /// <summary>
            /// The TimeState getters here are separate from prcTimeState_UpdateInsert, which
            /// appears further down under a second TimeState header.
            /// </summary>
            public static string prcTimeState_GetFirstActualWorkTimeState = "prcTimeState_GetFirstActualWorkTimeState";

            // AttendanceParams
            public static string prcAttendanceParam_GetParamsList = "prcAttendanceParam_GetParamsList";
            /// <summary>
            /// The per-employee variant of prcAttendanceParam_GetParamsList differs only by the
            /// _OfEmployee ending.
            /// </summary>
            public static string prcAttendanceParam_GetParamsListOfEmployee = "prcAttendanceParam_GetParamsListOfEmployee";
            /// <summary>
            /// This lists the states of one attendance param. Param.AttendanceParamGUID is the
            /// matching parameter name.
            /// </summary>
            public static string prcAttendanceParam_GetStatesListOfParam = "prcAttendanceParam_GetStatesListOfParam";



            // Users 
            public static string prcUser_GetRecOfLoginName = "prcUser_GetRecOfLoginName";
            // options
            public static string prcOptions_UpdateInsert = "prcOptions_UpdateInsert";


            /// <summary>
            /// This entry uses a lower-case "get" after the underscore, unlike the "Get" used
            /// elsewhere. The value matches the field exactly.
            /// </summary>
            public static string prcDatabase_getCurrentConnections = "prcDatabase_getCurrentConnections";

            //DepartmentEmployee
            public static string prcDepartmentEmployee_Delete = "prcDepartmentEmployee_Delete";

            //UserCard
            public static string prcUserCard_UpdateInsert = "prcUserCard_UpdateInsert";

            /// <summary>
            /// The log and user-list getters sit apart from their groups. Tables.Log and
            /// Tables.Users hold the matching table names.
            /// </summary>
            public static string prcLog_GetLog = "prcLog_GetLog";
            /// <summary>
            /// prcUser_GetRecOfLoginName above reads a single user by login name, while this lists
            /// users. They are two procedures.
            /// </summary>
            public static string prcUser_GetList = "prcUser_GetList";


            // WorkState
            public static string prcWorkState_UpdateInsert = "prcWorkState_UpdateInsert";
            //EmpAttendancesys
            public static string prcEmpAttendancesys_UpdateInsert = "prcEmpAttendancesys_UpdateInsert";

            // EmpCustomParam
            public static string prcEmpCustomParam_UpdateInsert = "prcEmpCustomParam_UpdateInsert";
            /// <summary>
            /// This sits under the EmpCustomParam header, but its name belongs to the Employee
            /// procedures. prcEmployee_GetList and prcEmployee_GetEmployee are distinct.
            /// </summary>
            public static string prcEmployee_GetEmployee = "prcEmployee_GetEmployee";

            //Permissions
            public static string prcUser_Permission = "prcUser_Permission";
            /// <summary>
            /// Permissions have both this writer and prcUser_Permission above. Tables.Permission
            /// names the table.
            /// </summary>
            public static string prcPermissions_UpdateInsert = "prcPermissions_UpdateInsert";
            //UserGroup
            public static string prcUserGroup_UpdateInsert = "prcUserGroup_UpdateInsert";
            /// <summary>
            /// The value is "MainUpgrade" with no "prc" prefix. Only the field name follows this
            /// class's naming, so a search for "prcMainUpgrade" on the server finds nothing.
            /// </summary>
            public static string prcMainUpgrade = "MainUpgrade";
            // Job
            public static string prcJob_UpdateInsert = "prcJob_UpdateInsert";

            // Rep_Employee

            public static string prcRep_EmployeeTable = "prcRep_EmployeeTable";
            // Degree
            public static string prcDegree_UpdateInsert = "prcDegree_UpdateInsert";

            // Certificate
            public static string prcCertificate_UpdateInsert = "prcCertificate_UpdateInsert";
            //Specialization
            public static string prcSpecialization_UpdateInsert = "prcSpecialization_UpdateInsert";

            // DegreeSalary
            public static string prcDegreeSalary_UpdateInsert = "prcDegreeSalary_UpdateInsert";



            // EmpRegistrations
            public static string prcEmpRegistrations_Insert = "prcEmpRegistrations_Insert";





            // DeptPersonnel
            public static string prcDeptPersonnel_UpdateInsert = "prcDeptPersonnel_UpdateInsert";



            // Shortcut
            public static string prcShortcut_UpdateInsert = "prcShortcut_UpdateInsert";

            // TimeState
            public static string prcTimeState_UpdateInsert = "prcTimeState_UpdateInsert";

            //  Doc Type
            public static string prcDocType_UpdateInsert = "prcDocType_UpdateInsert";

            // Doc Insert
            public static string prcDoc_UpdateInsert = "prcDoc_UpdateInsert";


            // Get Emp isnot exist in  EmpAttandanceSys by date
            public static string prcEmpAttendanceSys_NotExist = "prcEmpAttendanceSys_NotExist";

            // Get Emp is available by date
            public static string prcEmp_AvailableNow = "prcEmp_AvailableNow";


            // Get last att logs
            public static string prcEmp_LastAttLog = "prcEmp_LastAttLog";

            // Employee get payroll state
            public static string prcEmployee_GetPayrollState = "prcEmployee_GetPayrollState";

            // prc
            public static string prc = "prc";


            //Manuel TimeState
            public static string prcManualTimeState_UpdateInsert = "prcManualTimeState_UpdateInsert";

            /// <summary>
            /// Time states have a normal writer and a "Del" writer. Tables.EmpTimeState and
            /// Tables.EmpDelTimeState hold matching table names.
            /// </summary>
            public static string prcEmpTimeState_UpdateInsert = "prcEmpTimeState_UpdateInsert";
            /// <summary>
            /// This is the Del counterpart of prcEmpTimeState_UpdateInsert on the line above.
            /// </summary>
            public static string prcEmpDelTimeState_UpdateInsert = "prcEmpDelTimeState_UpdateInsert";

            /// <summary>
            /// Manual time states have a normal getter and a "Del" getter, on this line and the
            /// next, paralleling the two writers above.
            /// </summary>
            public static string prcManualTimeState_GetListOfEmployee = "prcManualTimeState_GetListOfEmployee";
            /// <summary>
            /// This is the Del counterpart of prcManualTimeState_GetListOfEmployee.
            /// </summary>
            public static string prcManualDelTimeState_GetListOfEmployee = "prcManualDelTimeState_GetListOfEmployee";

            //Report
            public static string prc_AttendanceParamReport = "prc_AttendanceParamReport";
            /// <summary>
            /// This is a report-area getter. It shares only its prefix with prc_GetEmpTable further
            /// down.
            /// </summary>
            public static string prc_GetEmpData = "prc_GetEmpData";
            /// <summary>
            /// The plain table report and its _Crosstab variant on the next line are two
            /// procedures.
            /// </summary>
            public static string prcRep_DayAttendanceEmployeesTable = "prcRep_DayAttendanceEmployeesTable";
            /// <summary>
            /// This is the crosstab form of prcRep_DayAttendanceEmployeesTable.
            /// </summary>
            public static string prcRep_DayAttendanceEmployeesTable_Crosstab = "prcRep_DayAttendanceEmployeesTable_Crosstab";
            /// <summary>
            /// This differs from prcRep_AttParamOfEmployeesTable_Crosstabofstate at the top of the
            /// class only by that suffix.
            /// </summary>
            public static string prcRep_AttParamOfEmployeesTable_Crosstab = "prcRep_AttParamOfEmployeesTable_Crosstab";
            //PRC_REP_GETATTPARAMCALANDER
            public static string prcRep_GetAttParamCalander = "prcRep_GetAttParamCalander";
            /// <summary>
            /// The "DaysTable" variant sits beside the "Table" crosstab above. Each word choice
            /// names a different procedure.
            /// </summary>
            public static string prcRep_AttParamOfEmployeesDaysTable_Crosstab = "prcRep_AttParamOfEmployeesDaysTable_Crosstab";

            //PRCREP_LOANREPORT
            public static string prcRep_LoanReport = "prcRep_LoanReport";
            /// <summary>
            /// This uses the "prcReport_" prefix rather than "prcRep_", and the value matches that
            /// field spelling.
            /// </summary>
            public static string prcReport_LoanGetStatement = "prcReport_LoanGetStatement";
            /// <summary>
            /// prc_GetEmpTable and prc_GetEmpData above are separate, despite the shared
            /// "prc_GetEmp" start.
            /// </summary>
            public static string prc_GetEmpTable = "prc_GetEmpTable";

            //PeriodSys
            public static string prcPeriodSys_UpdateInsert = "prcPeriodSys_UpdateInsert";
            //PeriodSysAttendancesys
            public static string prcPeriodSysAttendancesys_UpdateInsert = "prcPeriodSysAttendancesys_UpdateInsert";

            /// <summary>
            /// The field name and the value are identical, so callers pass "prcMT_INS" exactly as
            /// written.
            /// </summary>
            public static string prcMT_INS = "prcMT_INS";




            /// <summary>
            /// This is not the same as PrcAttendanceSysSeparate_Insert above. The shorter "AttSys"
            /// spelling is a different server name, so the two cannot stand in for each other.
            /// </summary>
            public static string PrcAttSysSeparate_Insert = "PrcAttSysSeparate_Insert";

            //Prc_Rep_EmpTimeState
            public static string prcRep_EmpTimeState = "prcRep_EmpTimeState";

            //Prc_Rep_Readers
            public static string prcRep_Readers = "prcRep_Readers";

            //Prc_Rep_MonthlyResult
            public static string prcRep_MonthlyResult = "prcRep_MonthlyResult";

            //Prc_Rep_DailyResult
            public static string prcRep_DailyResult = "prcRep_DailyResult";

            //Prc_Note_Insert
            public static string prcNote_Insert = "prcNote_Insert";

            //Prc_GetNoteListOfUser
            public static string prc_GetNoteListOfUser = "prc_GetNoteListOfUser";

            //Prc_GetNote
            public static string prc_GetNote = "prc_GetNote";

            //Prc_NoteReplay_Insert
            public static string prcNoteReplay_Insert = "prcNoteReplay_Insert";

            //Prc_EmpDay_Getaction
            public static string prcEmpDay_Getaction = "prcEmpDay_Getaction";
            //Prc_Job_Create
            public static string prc_CreateJob = "prc_CreateJob";

            //GetLogicalDrives
            public static string GetLogicalDrives = "GetLogicalDrives";

            //GetAllDirFromDrive
            public static string GetAllDirFromDrive = "GetAllDirFromDrive";
            /// <summary>
            /// Currency and bank writers. Trans has an UpdateInsertBank code, which takes the form
            /// of the field name rather than an "I_U_" code.
            /// </summary>
            public static string prcCurrency_UpdateInsert = "prcCurrency_UpdateInsert";
            /// <summary>
            /// Tables.Bank holds the table name this procedure shares.
            /// </summary>
            public static string prcBank_UpdateInsert = "prcBank_UpdateInsert";

            //prcTimeStateCalc
            public static string prc_TimeStateCalc = "prc_TimeStateCalc";

            //Accounting / DailyTimeTable reports
            public static string prcRep_DayTotal = "prcRep_DayTotal";
            /// <summary>
            /// The report totals below differ by Day, DayAndNight, Status, StatusAndTimeInterval
            /// and TimeInterval. Each is its own procedure.
            /// </summary>
            public static string prcRep_DayAndNightTotal = "prcRep_DayAndNightTotal";
            /// <summary>
            /// This is the status-only total. prcRep_StatusAndTimeIntervalTotal on the next line
            /// combines status with time intervals.
            /// </summary>
            public static string prcRep_StatusTotal = "prcRep_StatusTotal";
            /// <summary>
            /// This pairs with prcRep_TimeIntervalTotal on the next line, which totals time
            /// intervals without status.
            /// </summary>
            public static string prcRep_StatusAndTimeIntervalTotal = "prcRep_StatusAndTimeIntervalTotal";
            /// <summary>
            /// This is the time-interval-only total that prcRep_StatusAndTimeIntervalTotal above
            /// extends.
            /// </summary>
            public static string prcRep_TimeIntervalTotal = "prcRep_TimeIntervalTotal";
            /// <summary>
            /// The list procedure has a plain form and a "ByQuery" form on the next line, and they
            /// are separate names.
            /// </summary>
            public static string prcAttTimeDay_List = "prcAttTimeDay_List";
            /// <summary>
            /// This is the "ByQuery" variant of prcAttTimeDay_List.
            /// </summary>
            public static string prcAttTimeDay_ListByQuery = "prcAttTimeDay_ListByQuery";

        }
        // Function Names
        public class Functions
        {
            /// <summary>
            /// This constructor is empty. The single function name is static, so no instance is
            /// needed to read it.
            /// </summary>
            public Functions()
            {

            }
            // fnPeriod_IsUsed
            public static string fnPeriod_IsUsed = "fnPeriod_IsUsed";
        }

        /// <summary>
        /// Holds trigger names. A trigger runs on the server when its table changes and is not
        /// called by name like a procedure, so this value is useful only as text in SQL.
        /// </summary>
        public class Triggers
        {
            /// <summary>
            /// This constructor is empty. The trigger name below is static.
            /// </summary>
            public Triggers()
            {

            }
            // trg_Period_CheckConstraints
            public static string trg_Period_CheckConstraints = "trg_Period_CheckConstraints";
        }


        /// <summary>
        /// Holds table names. A few entries differ from their field names, and one holds a name
        /// with the "vw" prefix.
        /// </summary>
        public class Tables
        {
            /// <summary>
            /// This constructor is empty. Every table name is a static field.
            /// </summary>
            public Tables()
            {
            }

            /// <summary>
            /// The same word "Employee" also appears in SearshStrings.Employee's FROM clause, which
            /// spells the table in its own text rather than reading this field.
            /// </summary>
            public static string Employee = "Employee";
            /// <summary>
            /// This matches the prcEmpCollection procedures by name.
            /// </summary>
            public static string EmpCollection = "EmpCollection";
            /// <summary>
            /// The field is spelled DepartmentHeerarchy, but the value is "DepartmentHierarchy".
            /// The value is what the server sees, and SearshStrings.DepartmentHierarchy queries the
            /// table by that same spelling.
            /// </summary>
            public static string DepartmentHeerarchy = "DepartmentHierarchy";
            /// <summary>
            /// Currency and CurrDet on the next line are two separate table names.
            /// </summary>
            public static string Currency = "Currency";
            /// <summary>
            /// This sits beside Currency. Only the two names are defined here.
            /// </summary>
            public static string CurrDet = "CurrDet";
            /// <summary>
            /// The Recorder, Readers and RecorderFile tables match the Recorder, Reader and
            /// RecorderFile procedures by name.
            /// </summary>
            public static string Recorder = "Recorder";
            /// <summary>
            /// The table name is plural, "Readers", while the procedures say "prcReader_".
            /// </summary>
            public static string Readers = "Readers";
            /// <summary>
            /// This matches prcRecorderFile_GetFileCard and prcRecorderFile_UpdateInsert by name.
            /// </summary>
            public static string RecorderFile = "RecorderFile";
            /// <summary>
            /// "Day" and "Month" are ordinary identifiers in T-SQL, so they can be used as table
            /// names without brackets.
            /// </summary>
            public static string Day = "Day";
            /// <summary>
            /// Day types have both this table and the PrcDayType procedures.
            /// </summary>
            public static string DayType = "DayType";
            /// <summary>
            /// EmpDayWork, EmpHourWork and the three Param tables below repeat the Day, Hour and
            /// Month scopes of the procedures.
            /// </summary>
            public static string EmpDayWork = "EmpDayWork";
            /// <summary>
            /// This pairs with PrcEmpHourWork_UpdateInsert by name.
            /// </summary>
            public static string EmpHourWork = "EmpHourWork";
            /// <summary>
            /// This is the hour-level param table.
            /// </summary>
            public static string EmpHourWorkParam = "EmpHourWorkParam";
            /// <summary>
            /// This is the day-level param table.
            /// </summary>
            public static string EmpDayWorkParam = "EmpDayWorkParam";
            /// <summary>
            /// This is the month-level param table.
            /// </summary>
            public static string EmpMonthWorkParam = "EmpMonthWorkParam";
            /// <summary>
            /// The Month table and EmpMonthWork on the next line are separate names.
            /// </summary>
            public static string Month = "Month";
            /// <summary>
            /// This matches prcMonth_ReGenerateEmpMonthWork by its EmpMonthWork words.
            /// </summary>
            public static string EmpMonthWork = "EmpMonthWork";
            /// <summary>
            /// Period, PeriodResultParam and PeriodResultType match the Period procedures of the
            /// same names.
            /// </summary>
            public static string Period = "Period";
            /// <summary>
            /// This matches PrcPeriodResultParam_UpdateInsert by name.
            /// </summary>
            public static string PeriodResultParam = "PeriodResultParam";
            /// <summary>
            /// This matches PrcPeriodResultType_UpdateInsert by name.
            /// </summary>
            public static string PeriodResultType = "PeriodResultType";

            /// <summary>
            /// WorkHourSys and WorkHourSysPeriod match the WorkHourSys procedures.
            /// </summary>
            public static string WorkHourSys = "WorkHourSys";
            /// <summary>
            /// This holds the periods that the GetPeriodsList and AddPeriod procedures refer to by
            /// name.
            /// </summary>
            public static string WorkHourSysPeriod = "WorkHourSysPeriod";
            /// <summary>
            /// This matches PrcWorkParam_UpdateInsert by name.
            /// </summary>
            public static string WorkParam = "WorkParam";

            /// <summary>
            /// The attendance system tables here each have a matching "vw" view name in Views, for
            /// example vwAttendanceSys.
            /// </summary>
            public static string AttendanceSys = "AttendanceSys";
            /// <summary>
            /// This table matches the vwAttendanceSysDetail view name in Views.
            /// </summary>
            public static string AttendanceSysDetail = "AttendanceSysDetail";
            /// <summary>
            /// The table uses the short "AttSys" form. Its insert procedure is named
            /// PrcAttendanceSysSeparate_Insert, and a second name, PrcAttSysSeparate_Insert, also
            /// exists.
            /// </summary>
            public static string AttSysSeparate = "AttSysSeparate";
            /// <summary>
            /// This matches PrcAttendanceSysClassic_UpdateInsert by its Classic word.
            /// </summary>
            public static string AttSysClassic = "AttSysClassic";

            /// <summary>
            /// This table matches the vwEmpAttendanceSys view name in Views.
            /// </summary>
            public static string EmpAttendanceSys = "EmpAttendanceSys";
            /// <summary>
            /// This matches prcEmpCustomParam_UpdateInsert by name.
            /// </summary>
            public static string EmpCustomParam = "EmpCustomParam";
            /// <summary>
            /// Both the field and the value are lower-case "options", unlike the capitalised names
            /// around them.
            /// </summary>
            public static string options = "options";
            /// <summary>
            /// WorkState and EmpWorkState on the next line are two tables.
            /// </summary>
            public static string WorkState = "WorkState";
            /// <summary>
            /// This is the employee-level counterpart of WorkState.
            /// </summary>
            public static string EmpWorkState = "EmpWorkState";
            /// <summary>
            /// This matches the prcTimeState procedures by name.
            /// </summary>
            public static string TimeState = "TimeState";
            /// <summary>
            /// This matches prcLog_GetLog by name.
            /// </summary>
            public static string Log = "Log";
            /// <summary>
            /// The table name is "Users", plural, while Param.UserGUID and Fields.FldUserGUID use
            /// the singular.
            /// </summary>
            public static string Users = "Users";
            /// <summary>
            /// This matches the prcAttendanceParam getters by name.
            /// </summary>
            public static string AttendanceParam = "AttendanceParam";
            /// <summary>
            /// This matches prcPermissions_UpdateInsert and prcUser_Permission by name.
            /// </summary>
            public static string Permission = "Permission";
            /// <summary>
            /// This matches prcUserGroup_UpdateInsert by name.
            /// </summary>
            public static string UserGroup = "UserGroup";
            /// <summary>
            /// "Job" and "Jobs" further down are two separate table names, and each has its own
            /// UpdateInsert procedure.
            /// </summary>
            public static string Job = "Job";
            /// <summary>
            /// Degree and DegreeSalary on the next line are separate tables, matched to separate
            /// UpdateInsert procedures.
            /// </summary>
            public static string Degree = "Degree";
            /// <summary>
            /// This matches prcDegreeSalary_UpdateInsert by name.
            /// </summary>
            public static string DegreeSalary = "DegreeSalary";
            /// <summary>
            /// This matches prcCertificate_UpdateInsert by name.
            /// </summary>
            public static string Certificate = "Certificate";
            /// <summary>
            /// This is the table name "Report". The prcRep_ procedures are separate objects.
            /// </summary>
            public static string Report = "Report";
            /// <summary>
            /// This matches prcSpecialization_UpdateInsert by name.
            /// </summary>
            public static string Specialization = "Specialization";
            /// <summary>
            /// This matches prcEmpRegistrations_Insert, which is insert-only.
            /// </summary>
            public static string EmpRegistrations = "EmpRegistrations";

            /// <summary>
            /// The table name is DepartmentPersonnel, while its procedure uses the shorter
            /// "prcDeptPersonnel_UpdateInsert".
            /// </summary>
            public static string DepartmentPersonnel = "DepartmentPersonnel";
            /// <summary>
            /// This matches the prcManualTimeState procedures by name.
            /// </summary>
            public static string ManualTimeState = "ManualTimeState";

            /// <summary>
            /// The month and day attendance-param tables match the
            /// PrcMonthEmpAttendanceParam_Insert and PrcDayEmpAttendanceParam_Insert procedures.
            /// </summary>
            public static string MonthEmpAttendanceParam = "MonthEmpAttendanceParam";
            /// <summary>
            /// This is the day-level counterpart of MonthEmpAttendanceParam.
            /// </summary>
            public static string DayEmpAttendanceParam = "DayEmpAttendanceParam";
            /// <summary>
            /// AttParamCalcTemplate and CalcTemplate further down are distinct table names.
            /// </summary>
            public static string AttParamCalcTemplate = "AttParamCalcTemplate";

            /// <summary>
            /// PeriodSys and PeriodSysAttSys match the PeriodSys procedures. Note that the
            /// procedure spells "Attendancesys" in full.
            /// </summary>
            public static string PeriodSys = "PeriodSys";
            /// <summary>
            /// The table uses the short "AttSys" form. Its procedure is named
            /// prcPeriodSysAttendancesys_UpdateInsert.
            /// </summary>
            public static string PeriodSysAttSys = "PeriodSysAttSys";
            /// <summary>
            /// CalcTemplate is separate from AttParamCalcTemplate. Fields.CalcTemplateGUID holds a
            /// column that refers to it by name.
            /// </summary>
            public static string CalcTemplate = "CalcTemplate";
            /// <summary>
            /// The three AccControl tables differ by Period, Group and User.
            /// </summary>
            public static string AccControlPeriod = "AccControlPeriod";
            /// <summary>
            /// This is the group-level AccControl table.
            /// </summary>
            public static string AccControlGroup = "AccControlGroup";
            /// <summary>
            /// This is the user-level AccControl table.
            /// </summary>
            public static string AccControlUser = "AccControlUser";

            /// <summary>
            /// EmpTimeState and EmpDelTimeState on the next line match the two time-state writers
            /// by name.
            /// </summary>
            public static string EmpTimeState = "EmpTimeState";
            /// <summary>
            /// This is the Del counterpart of EmpTimeState.
            /// </summary>
            public static string EmpDelTimeState = "EmpDelTimeState";
            /// <summary>
            /// "Class" is not a reserved word in T-SQL, so it serves as a plain table name.
            /// </summary>
            public static string Class = "Class";
            /// <summary>
            /// Jobs is plural here. The singular "Job" above is a different table.
            /// </summary>
            public static string Jobs = "Jobs";
            /// <summary>
            /// This matches prcBank_UpdateInsert by name.
            /// </summary>
            public static string Bank = "Bank";
            /// <summary>
            /// This name stands alone, with no procedure or Trans entry sharing it.
            /// </summary>
            public static string InOutState = "InOutState";
            /// <summary>
            /// This is a detail table alongside EmpTimeState, matched by the shared name start.
            /// </summary>
            public static string EmpTimeStateDet = "EmpTimeStateDet";
            /// <summary>
            /// This matches prcEmpInfo_Update and prcEmpInfo_GetInfo by name.
            /// </summary>
            public static string EmpInfo = "EmpInfo";
            /// <summary>
            /// This name carries the "vw" prefix used for views, yet it sits in Tables rather than
            /// Views, so a search of Views alone misses it.
            /// </summary>
            public static string vwAttSysAndPeriod = "vwAttSysAndPeriod";

        }


        /// <summary>
        /// Holds view names. Several views pair with a table of the same base word in Tables.
        /// </summary>
        public class Views
        {
            /// <summary>
            /// This constructor is empty. The view names are static.
            /// </summary>
            public Views()
            {

            }
            /// <summary>
            /// vwNVEmployee and vwEmployee further down are separate views. The "NV" part belongs
            /// to the name as it stands.
            /// </summary>
            public static string vwNVEmployee = "vwNVEmployee";
            /// <summary>
            /// As with Tables.DepartmentHeerarchy, the field spells "Heerarchy" while the value is
            /// "vwNVDepartmentHierarchy".
            /// </summary>
            public static string vwNVDepartmentHeerarchy = "vwNVDepartmentHierarchy";
            /// <summary>
            /// This is the plain employee view, distinct from vwNVEmployee.
            /// </summary>
            public static string vwEmployee = "vwEmployee";
            /// <summary>
            /// The field again spells "Heerarchy", while the value uses "Hierarchy".
            /// </summary>
            public static string vwDepartmentHeerarchy = "vwDepartmentHierarchy";
            /// <summary>
            /// vwRecorder, vwReaders and vwRecorderFile mirror the Recorder, Readers and
            /// RecorderFile table names.
            /// </summary>
            public static string vwRecorder = "vwRecorder";
            /// <summary>
            /// This is the plural "Readers" view, matching Tables.Readers.
            /// </summary>
            public static string vwReaders = "vwReaders";
            /// <summary>
            /// This mirrors Tables.RecorderFile.
            /// </summary>
            public static string vwRecorderFile = "vwRecorderFile";
            /// <summary>
            /// The attendance system views mirror AttendanceSys, AttendanceSysDetail and
            /// EmpAttendanceSys in Tables.
            /// </summary>
            public static string vwAttendanceSys = "vwAttendanceSys";
            /// <summary>
            /// This mirrors Tables.AttendanceSysDetail.
            /// </summary>
            public static string vwAttendanceSysDetail = "vwAttendanceSysDetail";
            /// <summary>
            /// This mirrors Tables.EmpAttendanceSys.
            /// </summary>
            public static string vwEmpAttendanceSys = "vwEmpAttendanceSys";

        }

        public class Fields
        {
            /// <summary>
            /// This constructor is empty. All column names are static.
            /// </summary>
            public Fields()
            {
            }
            /// <summary>
            /// "GUID" is shared by many tables. The meaning of a read depends on which table or
            /// procedure produced the row.
            /// </summary>
            public static string FldGUID = "GUID";
            public static string FldNumber = "Number";
            public static string FldName = "Name";
            public static string FldLatinName = "LatinName";
            /// <summary>
            /// The CardNum column also appears in SearshStrings.Employee's select list.
            /// </summary>
            public static string FldCardNum = "CardNum";
            public static string FldCode = "Code";
            public static string FldDepartmentGUID = "DepartmentGUID";
            /// <summary>
            /// CalcTemplateGUID and CalcTemplate2GUID lack the "Fld" prefix that the other fields
            /// here use. Param repeats the same two names with "@".
            /// </summary>
            public static string CalcTemplateGUID = "CalcTemplateGUID";
            public static string CalcTemplate2GUID = "CalcTemplate2GUID";
            /// <summary>
            /// ParentGUID is a column name only. Which rows it links is set by the schema.
            /// </summary>
            public static string FldParentGUID = "ParentGUID";
            public static string FldFilePath = "FilePath";
            /// <summary>
            /// Start and Length columns come in nine pairs: card number, year, month, day, hour,
            /// minute, second, direction and recorder number. Param repeats each of the nine pairs
            /// with "@".
            /// </summary>
            public static string FldCardNumStart = "CardNumStart";
            public static string FldCardNumLength = "CardNumLength";
            public static string FldYearStart = "YearStart";
            public static string FldYearLength = "YearLength";
            public static string FldMonthStart = "MonthStart";
            public static string FldMonthLength = "MonthLength";
            public static string FldDayStart = "DayStart";
            public static string FldDayLength = "DayLength";
            public static string FldHourStart = "HourStart";
            public static string FldHourLength = "HourLength";
            public static string FldMinuteStart = "MinuteStart";
            public static string FldMinuteLength = "MinuteLength";
            public static string FldSecondStart = "SecondStart";
            public static string FldSecondLength = "SecondLength";
            public static string FldDirectionStart = "DirectionStart";
            public static string FldDirectionLength = "DirectionLength";
            public static string FldRecorderNumStart = "RecorderNumStart";
            public static string FldRecorderNumLength = "RecorderNumLength";
            /// <summary>
            /// RecorderGUID is both this column and Param.RecorderGUID.
            /// </summary>
            public static string FldRecorderGUID = "RecorderGUID";
            public static string FldPath = "Path";
            public static string FldDownloadDate = "DownloadDate";
            /// <summary>
            /// FileGUID matches Param.FileGUID and the prcReader_SetNewRecordToFileGUID procedure
            /// by name.
            /// </summary>
            public static string FldFileGUID = "FileGUID";
            public static string FldEmpHourWorkGUID = "EmpHourWorkGUID";
            /// <summary>
            /// Fields has no type conflict here, because this field is named FldDateTime. Param
            /// uses the bare name DateTime instead.
            /// </summary>
            public static string FldDateTime = "DateTime";
            /// <summary>
            /// Direction and ActualDirection on the next line are two separate columns, and each
            /// has its own "@" parameter in Param.
            /// </summary>
            public static string FldDirection = "Direction";
            public static string FldActualDirection = "ActualDirection";
            public static string FldRecorderNum = "RecorderNum";
            /// <summary>
            /// IsUsed, IsDeleted and IsManual are three separate flag columns, and each has an "@"
            /// twin in Param.
            /// </summary>
            public static string FldIsUsed = "IsUsed";
            public static string FldIsDeleted = "IsDeleted";
            public static string FldIsManual = "IsManual";
            /// <summary>
            /// This column is singular UserGUID, while the table is named "Users".
            /// </summary>
            public static string FldUserGUID = "UserGUID";
            public static string FldDate = "Date";
            public static string FldDayTypeGUID = "DayTypeGUID";
            public static string FldMonthGUID = "MonthGUID";
            public static string FldDescription = "Description";
            public static string FldType = "Type";
            /// <summary>
            /// FldEmployeeGUID "EmployeeGUID" and FldEmpGUID "EmpGUID" further down are both
            /// defined. Which one applies depends on the table that holds the column.
            /// </summary>
            public static string FldEmployeeGUID = "EmployeeGUID";
            public static string FldDayGUID = "DayGUID";
            public static string FldEmpDayWorkGUID = "EmpDayWorkGUID";
            public static string FldPeriodGUID = "PeriodGUID";
            /// <summary>
            /// InDateTime and OutDateTime are separate from the DateTime column above.
            /// </summary>
            public static string FldInDateTime = "InDateTime";
            public static string FldOutDateTime = "OutDateTime";
            public static string FldEmpParamGUID = "EmpParamGUID";
            public static string FldValue = "Value";
            public static string FldYear = "Year";
            public static string FldMonth = "Month";
            /// <summary>
            /// StartDate/EndDate here, BeginDate further down and Begin/End below are all distinct
            /// column names.
            /// </summary>
            public static string FldStartDate = "StartDate";
            public static string FldEndDate = "EndDate";
            public static string FldCalcDate = "CalcDate";
            public static string FldLocked = "Locked";
            public static string FldNotes = "Notes";
            public static string FldPeriodType = "Periodtype";
            public static string FldHourType = "HourType";
            public static string FldFreeHour = "FreeHour";
            /// <summary>
            /// FromDay/ToDay and FromHour/ToHour further down are separate column pairs.
            /// </summary>
            public static string FldFromDay = "FromDay";
            public static string FldToDay = "ToDay";
            public static string FldDayType = "DayType";
            public static string FldDayOfMonth = "DayOfMonth";
            public static string FldSpecificDay = "SpecificDay";
            public static string FldFromHour = "FromHour";
            public static string FldToHour = "ToHour";
            /// <summary>
            /// IsNextDay is a column name here and a parameter in Param. How it applies to the hour
            /// range is decided outside this class.
            /// </summary>
            public static string FldIsNextDay = "IsNextDay";
            public static string FldBreakHour = "BreakHour";
            public static string FldDetachedOverTimeHour = "DetachedOverTimeHour";
            /// <summary>
            /// The four Ignore columns cover Before/After In and Before/After Out, and each has an
            /// "@" twin in Param.
            /// </summary>
            public static string FldIgnoreBeforeIn = "IgnoreBeforeIn";
            public static string FldIgnoreAfterIn = "IgnoreAfterIn";
            public static string FldIgnoreBeforeOut = "IgnoreBeforeOut";
            public static string FldIgnoreAfterOut = "IgnoreAfterOut";
            public static string FldNonExistentType = "NonExistentType";
            public static string FldPeriodResultTypeGUID = "PeriodResultTypeGUID";
            public static string FldWorkParamGUID = "WorkParamGUID";
            public static string FldIsActive = "IsActive";
            public static string FldWorkType = "WorkType";
            public static string FldWorkHourSysGUID = "WorkHourSysGUID";
            /// <summary>
            /// PartInHour matches Param.PartInHour. PartName and PartLatinName at the end of this
            /// class are separate.
            /// </summary>
            public static string FldPartInHour = "PartInHour";
            public static string FldStartDay = "StartDay";
            public static string FldStatus = "Status";
            public static string FldBegin = "Begin";
            public static string FldEnd = "End";

            public static string FldLoginName = "LoginName";
            public static string FldPassword = "password";
            /// <summary>
            /// bAdmin and bActive keep their lower-case "b" in both the field names and the values.
            /// </summary>
            public static string FldbAdmin = "bAdmin";
            public static string FldbActive = "bActive";
            public static string FldFirstName = "FirstName";
            public static string FldLastName = "LastName";
            public static string FldEMail = "EMail";
            public static string FldWebSite = "WebSite";
            public static string FldOrganization = "Organization";
            public static string FldDepartment = "Department";
            public static string FldResponsibility = "Responsibility";
            public static string FldAddress = "Address";
            public static string FldPhone1 = "Phone1";
            public static string FldPhone2 = "Phone2";
            /// <summary>
            /// ProcessAttendance and ProcessPayRoll are two separate columns, and each has a Param
            /// twin.
            /// </summary>
            public static string FldProcessAttendance = "ProcessAttendance";
            public static string FldProcessPayRoll = "ProcessPayRoll";
            /// <summary>
            /// InService matches Param.InService.
            /// </summary>
            public static string FldInService = "InService";
            public static string FldDeviceType = "DeviceType";
            /// <summary>
            /// EmpGUID is distinct from EmployeeGUID above, and both are defined here and in Param.
            /// </summary>
            public static string FldEmpGUID = "EmpGUID";
            /// <summary>
            /// AttendanceSysGUID here and AttSysGUID further down are two column names.
            /// </summary>
            public static string FldAttendanceSysGUID = "AttendanceSysGUID";
            public static string FldWorkStateGUID = "WorkStateGUID";
            /// <summary>
            /// TimeStateGUID matches Param.TimeStateGUID and Tables.TimeState by name.
            /// </summary>
            public static string FldTimeStateGUID = "TimeStateGUID";
            /// <summary>
            /// SearchGUID has no "@" twin in Param.
            /// </summary>
            public static string FldSearchGUID = "SearchGUID";
            public static string FldMinimum = "Minimum";
            public static string FldMaximum = "Maximum";
            /// <summary>
            /// DegreeGUID and CertificateGUID match the Degree and Certificate tables by name.
            /// </summary>
            public static string FldDegreeGUID = "DegreeGUID";
            public static string FldCertificateGUID = "CertificateGUID";
            public static string FldStartSalary = "StartSalary";
            public static string FldEventDate = "EventDate";
            public static string FldRegDate = "RegDate";
            public static string FldDocumentNum = "DocumentNum";
            public static string FldDocumentDate = "DocumentDate";
            public static string FldJobGUID = "JobGUID";
            public static string FldSpecializationGUID = "SpecializationGUID";
            public static string Fldpersonnel = "Personnel";
            /// <summary>
            /// FlagValue matches Param.FlagValue.
            /// </summary>
            public static string FldFlagValue = "FlagValue";
            /// <summary>
            /// The four colour columns each have an "@" twin in Param under the same names.
            /// </summary>
            public static string FldAColor = "AColor";
            public static string FldRColor = "RColor";
            public static string FldGColor = "GColor";
            public static string FldBColor = "BColor";
            public static string FldSetting = "Setting";

            /// <summary>
            /// AttendanceParamGUID and ParamGUID on the next line are separate columns. Param also
            /// defines both.
            /// </summary>
            public static string FldAttendanceParamGUID = "AttendanceParamGUID";
            public static string FldParamGUID = "ParamGUID";
            /// <summary>
            /// PeriodSysGUID matches Tables.PeriodSys by name and Param.PeriodSysGUID.
            /// </summary>
            public static string FldPeriodSysGUID = "PeriodSysGUID";
            public static string FldContinueToOut = "ContinueToOut";
            public static string FldMinBetweenInOut = "MinBetweenInOut";
            public static string FldWeekly = "Weekly";
            public static string FldDayCount = "DayCount";
            public static string FldBeginDate = "BeginDate";
            /// <summary>
            /// AttSysGUID repeats the short "AttSys" form, beside AttendanceSysGUID above.
            /// </summary>
            public static string FldAttSysGUID = "AttSysGUID";
            /// <summary>
            /// DayNum, StartTime and EndTime have no "@" twins in Param.
            /// </summary>
            public static string FldDayNum = "DayNum";
            public static string FldStartTime = "StartTime";
            public static string FldEndTime = "EndTime";

            /// <summary>
            /// Position has no "@" twin in Param.
            /// </summary>
            public static string FldPosition = "Position";

            /// <summary>
            /// PartName and PartLatinName match the Param entries of the same names.
            /// </summary>
            public static string FldPartName = "PartName";
            public static string FldPartLatinName = "PartLatinName";

        }

        /// <summary>
        /// Holds parameter names. Every value starts with "@", the form T-SQL uses for parameter
        /// names. The value text, not the field name, is what a parameter is created with.
        /// </summary>
        public class Param
        {
            /// <summary>
            /// This constructor is empty. All parameter names are static.
            /// </summary>
            public Param()
            {
            }
            public static string GUID = "@GUID";
            public static string Number = "@Number";
            public static string Name = "@Name";
            public static string LatinName = "@LatinName";
            public static string CardNum = "@CardNum";
            public static string Code = "@Code";
            public static string DepartmentGUID = "@DepartmentGUID";
            public static string DepGUID = "@DepGUID";
            public static string ParentGUID = "@ParentGUID";
            /// <summary>
            /// The "string" ending is part of the parameter name itself. It is not a suffix added
            /// by this code.
            /// </summary>
            public static string MonthGUIDstring = "@MonthGUIDstring";
            public static string FilePath = "@FilePath";
            public static string CardNumStart = "@CardNumStart";
            public static string CardNumLength = "@CardNumLength";
            public static string YearStart = "@YearStart";
            public static string YearLength = "@YearLength";
            public static string MonthStart = "@MonthStart";
            public static string MonthLength = "@MonthLength";
            public static string DayStart = "@DayStart";
            public static string DayLength = "@DayLength";
            public static string HourStart = "@HourStart";
            public static string HourLength = "@HourLength";
            public static string MinuteStart = "@MinuteStart";
            public static string MinuteLength = "@MinuteLength";
            public static string SecondStart = "@SecondStart";
            public static string SecondLength = "@SecondLength";
            public static string DirectionStart = "@DirectionStart";
            public static string DirectionLength = "@DirectionLength";
            public static string RecorderNumStart = "@RecorderNumStart";
            public static string RecorderNumLength = "@RecorderNumLength";
            public static string RecorderSetting = "@Setting";
            public static string RecorderGUID = "@RecorderGUID";
            public static string Path = "@Path";
            public static string DownloadDate = "@DownloadDate";
            /// <summary>
            /// GroupbyparamGUID keeps its lower-case "by" and "param" inside the value.
            /// </summary>
            public static string GroupbyparamGUID = "@GroupbyparamGUID";
            public static string FileGUID = "@FileGUID";
            public static string EmpHourWorkGUID = "@EmpHourWorkGUID";
            /// <summary>
            /// Inside class Param, the simple name DateTime refers to this field rather than
            /// System.DateTime. Any member added to this class that needs the date type must write
            /// System.DateTime. Object and Type further down hide System.Object and System.Type in
            /// the same way.
            /// </summary>
            public static string DateTime = "@DateTime";
            public static string Direction = "@Direction";
            public static string ActualDirection = "@ActualDirection";
            public static string RecorderNum = "@RecorderNum";
            public static string IsUsed = "@IsUsed";
            public static string IsDeleted = "@IsDeleted";
            public static string IsManual = "@IsManual";
            public static string UserGUID = "@UserGUID";
            public static string InsuranceComp = "@InsuranceComp";
            public static string Date = "@Date";
            public static string DayTypeGUID = "@DayTypeGUID";
            public static string MonthGUID = "@MonthGUID";
            public static string Description = "@Description";
            /// <summary>
            /// Because of this field, the name Type inside Param means this string and not
            /// System.Type.
            /// </summary>
            public static string Type = "@Type";
            public static string EmployeeGUID = "@EmployeeGUID";
            public static string DayGUID = "@DayGUID";
            public static string EmpDayWorkGUID = "@EmpDayWorkGUID";
            public static string PeriodGUID = "@PeriodGUID";
            public static string InDateTime = "@InDateTime";
            public static string OutDateTime = "@OutDateTime";
            public static string EmpParamGUID = "@EmpParamGUID";
            public static string Value = "@Value";
            public static string Year = "@Year";
            public static string Month = "@Month";
            public static string StartDate = "@StartDate";
            public static string EndDate = "@EndDate";
            public static string CalcDate = "@CalcDate";
            public static string Locked = "@Locked";
            public static string Notes = "@Notes";
            public static string PeriodType = "@Periodtype";
            public static string HourType = "@HourType";
            public static string FreeHour = "@FreeHour";
            public static string FromDay = "@FromDay";
            public static string ToDay = "@ToDay";
            public static string DayType = "@DayType";
            public static string DayOfMonth = "@DayOfMonth";
            public static string SpecificDay = "@SpecificDay";
            public static string FromHour = "@FromHour";
            public static string ToHour = "@ToHour";
            public static string IsNextDay = "@IsNextDay";
            public static string BreakHour = "@BreakHour";
            public static string DetachedOverTimeHour = "@DetachedOverTimeHour";
            public static string IgnoreBeforeIn = "@IgnoreBeforeIn";
            public static string IgnoreAfterIn = "@IgnoreAfterIn";
            public static string IgnoreBeforeOut = "@IgnoreBeforeOut";
            public static string IgnoreAfterOut = "@IgnoreAfterOut";
            public static string NonExistentType = "@NonExistentType";
            public static string PeriodResultTypeGUID = "@PeriodResultTypeGUID";
            public static string WorkParamGUID = "@WorkParamGUID";
            public static string IsActive = "@IsActive";
            public static string WorkType = "@WorkType";
            public static string WorkHourSysGUID = "@WorkHourSysGUID";
            public static string PartInHour = "@PartInHour";
            public static string StartDay = "@StartDay";
            public static string Status = "@Status";
            public static string Begin = "@Begin";
            public static string End = "@End";
            /// <summary>
            /// GetDeleted has no Fields twin, so it names a parameter only.
            /// </summary>
            public static string GetDeleted = "@GetDeleted";

            public static string LoginName = "@LoginName";
            public static string Password = "@password";
            public static string bAdmin = "@bAdmin";
            public static string bActive = "@bActive";
            public static string FirstName = "@FirstName";
            public static string LastName = "@LastName";
            public static string EMail = "@EMail";
            public static string WebSite = "@WebSite";
            public static string Organization = "@Organization";
            public static string Department = "@Department";
            public static string Responsibility = "@Responsibility";
            public static string Address = "@Address";
            public static string Phone1 = "@Phone1";
            public static string Phone2 = "@Phone2";
            /// <summary>
            /// DataBaseName has no Fields twin.
            /// </summary>
            public static string DataBaseName = "@DataBaseName";
            public static string AttendanceSysGUID = "@AttendanceSysGUID";
            public static string AttSysGUID = "@AttSysGUID";
            public static string WithoutActualWork = "@WithoutActualWork";
            public static string EmpGUID = "@EmpGUID";
            public static string WorkStateGUID = "@WorkStateGUID";
            public static string InService = "@InService";
            public static string Operation = "@Operation";
            /// <summary>
            /// Because of this field, the name Object inside Param means this string and not
            /// System.Object.
            /// </summary>
            public static string Object = "@Object";
            public static string FromDate = "@FromDate";
            public static string ToDate = "@Todate";
            public static string UserFlag = "@UserFlag";
            public static string IsAdmin = "@IsAdmin";
            /// <summary>
            /// FromNum and ToNum are a separate range pair from FromDate and ToDate.
            /// </summary>
            public static string FromNum = "@FromNum";
            public static string ToNum = "@ToNum";
            public static string ProcessAttendance = "@ProcessAttendance";
            public static string ProcessPayRoll = "@ProcessPayRoll";
            public static string DeviceType = "@DeviceType";
            public static string Intity = "@Intity";
            public static string Security = "@Security";
            public static string GroupGUID = "@GroupGUID";
            public static string Check = "@Check";
            public static string POSGUID = "@POSGUID";
            /// <summary>
            /// DBVersion and AppVersion are parameter names only. Nothing here holds a version
            /// value.
            /// </summary>
            public static string DBVersion = "@DBVersion";
            public static string AppVersion = "@AppVersion";
            public static string Maximum = "@Maximum";
            public static string Minimum = "@Minimum";
            public static string DegreeGUID = "@DegreeGUID";
            public static string CertificateGUID = "@CertificateGUID";
            public static string StartSalary = "@StartSalary";
            public static string RegDate = "@RegDate";
            public static string EventDate = "@EventDate";
            public static string DocumentNum = "@DocumentNum";
            public static string DocumentDate = "@DocumentDate";
            public static string JobGUID = "@JobGUID";
            /// <summary>
            /// This is the shorter "Certificat" spelling. It is distinct from CertificateGUID
            /// above.
            /// </summary>
            public static string CertificatGUID = "@CertificatGUID";
            public static string Personnel = "@Personnel";
            public static string SpecializationGUID = "@SpecializationGUID";
            public static string FlagValue = "@FlagValue";
            public static string AColor = "@AColor";
            public static string RColor = "@RColor";
            public static string GColor = "@GColor";
            public static string BColor = "@BColor";

            public static string TimeStateGUID = "@TimeStateGUID";
            public static string AttendanceParamGUID = "@AttendanceParamGUID";
            /// <summary>
            /// SortType, ParamList and ShowInOut have no Fields twins.
            /// </summary>
            public static string SortType = "@SortType";
            public static string ParamList = "@ParamList";
            public static string ShowInOut = "@ShowInOut";
            public static string ParamGUID = "@ParamGUID";

            /// <summary>
            /// CalcTemplateGUID and CalcTemplate2GUID repeat the two unprefixed Fields names, with
            /// "@" added.
            /// </summary>
            public static string CalcTemplateGUID = "@CalcTemplateGUID";
            public static string CalcTemplate2GUID = "@CalcTemplate2GUID";
            /// <summary>
            /// ShowType, FormatValue and ShowShortName have no Fields twins.
            /// </summary>
            public static string ShowType = "@ShowType";
            public static string FormatValue = "@FormatValue";
            public static string ShowShortName = "@ShowShortName";
            public static string PeriodSysGUID = "@PeriodSysGUID";

            /// <summary>
            /// PartName and PartLatinName pair with the last two entries of Fields.
            /// </summary>
            public static string PartName = "@PartName";
            public static string PartLatinName = "@PartLatinName";
            /// <summary>
            /// BranchGUID has no Fields twin.
            /// </summary>
            public static string BranchGUID = "@BranchGUID";
        }

        /// <summary>
        /// Holds short codes rather than procedure names. Every UpdateInsert entry before
        /// UpdateInsertClass maps to "I_U_" plus the entity word; for example, UpdateInsertEmployee
        /// gives "I_U_Employee". The last three entries repeat their own field names instead.
        /// </summary>
        public class Trans
        {
            /// <summary>
            /// This constructor is empty. All codes are static.
            /// </summary>
            public Trans()
            {
            }
            public static string UpdateInsertEmployee = "I_U_Employee";
            public static string UpdateInsertUser = "I_U_User";
            public static string UpdateInsertEmpCollection = "I_U_EmpCollection";
            public static string UpdateInsertDepartment = "I_U_Department";
            public static string UpdateInsertRecorder = "I_U_Recorder";
            public static string UpdateInsertRecorderFile = "I_U_RecorderFile";
            public static string UpdateInsertReader = "I_U_Reader";
            /// <summary>
            /// UpdateFileInReader gives "U_F_Reader", so it does not follow the "I_U_" form.
            /// </summary>
            public static string UpdateFileInReader = "U_F_Reader";
            /// <summary>
            /// SetReaderDeleted gives "S_R_Deleted", and the word Reader does not appear in full.
            /// </summary>
            public static string SetReaderDeleted = "S_R_Deleted";
            public static string UpdateInsertDay = "I_U_Day";
            public static string UpdateInsertDayType = "I_U_DayType";
            public static string UpdateInsertEmpDayWork = "I_U_EmpDayWork";
            public static string UpdateInsertEmpHourWork = "I_U_EmpHourWork";
            public static string UpdateInsertEmpHourWorkParam = "I_U_EmpHourWorkParam";
            public static string UpdateInsertEmpDayWorkParam = "I_U_EmpDayWorkParam";
            public static string UpdateInsertEmpMonthWorkParam = "I_U_EmpMonthWorkParam";
            public static string UpdateInsertMonth = "I_U_Month";
            /// <summary>
            /// The value spells "EmployeeMonthWork" in full, while the procedures say
            /// "EmpMonthWork".
            /// </summary>
            public static string UpdateInsertEmployeeMonthWork = "I_U_EmployeeMonthWork";
            public static string UpdateInsertPeriod = "I_U_Period";
            public static string UpdateInsertPeriodResultParam = "I_U_PeriodResultParam";
            public static string UpdateInsertPeriodResultType = "I_U_PeriodResultType";
            public static string UpdateInsertWorkHourSys = "I_U_WorkHourSys";
            public static string UpdateInsertWorkHourSysPeriod = "I_U_WorkHourSysPeriod";
            public static string UpdateInsertWorkParam = "I_U_WorkParam";
            /// <summary>
            /// The generate and calculate codes from here on use short forms such as "G_M_Day" and
            /// "E_M_CalcHour" rather than the "I_U_" prefix.
            /// </summary>
            public static string GenerateDayOfMonth = "G_M_Day";
            public static string ReGenerateEmpMonthOfMonth = "RG_EM_Month";
            public static string GenerateEmpDayWork = "G_E_DayWork";
            public static string AddPeriodToWorkSys = "A_P_WorkSys";
            public static string DeletePeriodFromWorkSys = "D_P_WorkSys";
            public static string CalcEmpHourWorkOfEmpMonth = "E_M_CalcHour";
            public static string CalcEmpHourWorkOfEmpMonthParam = "E_M_CalcHourParam";
            public static string CalcEmpDayWorkOfEmpMonthParam = "E_M_CalcDayParam";
            public static string CalcEmpMonthWorkOfEmpMonthParam = "E_M_CalcMonthParam";
            /// <summary>
            /// The value text is "S_S_EmpDayEork", so a search for "EmpDayWork" does not find this
            /// code.
            /// </summary>
            public static string SetWorkSysToEmpDayWork = "S_S_EmpDayEork";
            public static string UpdateInsertAttendanceSys = "I_U_AttendanceSys";
            public static string UpdateInsertAttendanceSysDetail = "I_U_AttendanceSysDetail";
            /// <summary>
            /// The value "D_D_AttendanceSys" drops the word Detail, unlike the field name.
            /// </summary>
            public static string DeleteAttendanceSysDetail = "D_D_AttendanceSys";
            /// <summary>
            /// The value "D_EC_OfEmployee" abbreviates EmpCollection as "EC".
            /// </summary>
            public static string DeleteEmpCollectionOfEmp = "D_EC_OfEmployee";
            /// <summary>
            /// The field is named IReader and its value is "I_Reader", distinct from "I_U_Reader"
            /// above.
            /// </summary>
            public static string IReader = "I_Reader";
            public static string InsertMonthEmpAttendanceParam = "I_MonthEmpAttendanceParam";
            public static string InsertDayEmpAttendanceParam = "I_DayEmpAttendanceParam";
            /// <summary>
            /// MonthEmpAttendanceParam_DeleteAll gives "D_MonthEmpAttendanceParam", with a "D_"
            /// prefix and no "All".
            /// </summary>
            public static string MonthEmpAttendanceParam_DeleteAll = "D_MonthEmpAttendanceParam";
            /// <summary>
            /// The value equals the field name, "AttendanceParam_Report", so it does not follow the
            /// short-code form.
            /// </summary>
            public static string AttendanceParam_Report = "AttendanceParam_Report";

            /// <summary>
            /// UpdateInsertClass, UpdateInsertJobs and UpdateInsertBank give their own field names,
            /// not "I_U_" codes, so a search for "I_U_Class" finds nothing.
            /// </summary>
            public static string UpdateInsertClass = "UpdateInsertClass";
            public static string UpdateInsertJobs = "UpdateInsertJobs";
            public static string UpdateInsertBank = "UpdateInsertBank";
        }

        /// <summary>
        /// Holds message text keyed by code-like field names. There is one entry.
        /// </summary>
        public class Errors
        {
            /// <summary>
            /// This constructor is empty. The message is static.
            /// </summary>
            public Errors()
            {
            }
            /// <summary>
            /// The message is plain English text about a period in use. Its wording lines up with
            /// fnPeriod_IsUsed and trg_Period_CheckConstraints, though nothing in this class ties
            /// the three together.
            /// </summary>
            public static string HRMSE0001 = "Can't delete period, it's being used ...";

        }

        /// <summary>
        /// Holds complete SELECT statements. The Employee query selects four columns (GUID, Number,
        /// Name, CardNum), the same words held in Fields.FldGUID, FldNumber, FldName and
        /// FldCardNum. Neither query has a WHERE clause, so each returns every row of its table.
        /// </summary>
        public class SearshStrings
        {
            /// <summary>
            /// This constructor is empty. Both queries are static strings.
            /// </summary>
            public SearshStrings()
            {
            }
            //==============================================================   
            public static string Employee = "SELECT GUID, Number, Name, CardNum FROM Employee";
            /// <summary>
            /// SELECT * returns whatever columns DepartmentHierarchy has when it runs. Code reading
            /// this result by column position sees the positions shift if the table gains columns,
            /// while a lookup by name such as Fields.FldParentGUID does not.
            /// </summary>
            public static string DepartmentHierarchy = "SELECT * FROM DepartmentHierarchy";
            //==============================================================   
        }

        /// <summary>
        /// Holds ready SQL text that is not tied to a single table in Tables.
        /// </summary>
        public class SqlStrings
        {
            /// <summary>
            /// This constructor is empty. The query is static.
            /// </summary>
            public SqlStrings()
            {
            }
            /// <summary>
            /// The query reads the SysDatabases list on the SQL Server instance and excludes rows
            /// whose sid is 0x01. It sorts by Name and adds three constant empty-string columns,
            /// HRDBName, HRDBLatinName and HRDBVersion. Every row therefore has those columns, but
            /// their values come from the query text and not from the server.
            /// </summary>
            public static string Databases = "SELECT Name, '' AS HRDBName, '' AS HRDBLatinName, '' AS HRDBVersion FROM SysDatabases where sid != 0x01 ORDER BY Name";
        }
    }
}
