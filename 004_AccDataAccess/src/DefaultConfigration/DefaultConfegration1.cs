/*
 * Builds the default seed data that goes into a new database, writing it into the NewDataBaseInfo
 * passed in: seven time-state definitions and a work-state table with two rows. fillTimeState and
 * fillWorkState each replace their target collection before adding to it, so calling either again
 * discards what an earlier call produced instead of appending. The class keeps no state of its
 * own, and all data goes into the argument. The attendance-parameter and report-template hooks add
 * nothing in this configuration.
 */
using DataAccess;
using DataAccess.NewDatabase;
using System;
using System.Data;

namespace AccDataAccess.DefaultConfigration
{
    public class DefaultConfegration1 : BaseDefaultConfegration
    {
        /// <summary>
        /// Items are added in a fixed order, which becomes their order in defTimeStates; each
        /// carries an RGB colour with 0–255 components.
        /// </summary>
        public override void fillTimeState(NewDataBaseInfo m_newDataBaseInfo)
        {
            // Assigning a new collection drops any items left from an earlier call; a null
            // argument makes this line throw.
            m_newDataBaseInfo.defTimeStates = new TimeStateItems();

            //عمل مطلوب

            TimeStateItem tsItem = new TimeStateItem();
            tsItem.Name = "عمل مطلوب";
            tsItem.LatinName = "Required times";
            tsItem.FlagValue = (long)TimeStateItem.eFlage.updatebleInProcess;
            // Red 255, green 0, blue 0 gives pure red for the required-time state.
            tsItem.Rcolor = 255;
            tsItem.Gcolor = 0;
            tsItem.Bcolor = 0;
            tsItem.TimeStateType = (int)TimeStateItem.eTimeStateType.DayTask;
            tsItem.HourlyDaily = (int)TimeStateItem.eHourlyDaily.Both;
            tsItem.FlagValue = (long)TimeStateItem.eFlage.updatebleInProcess;
            m_newDataBaseInfo.defTimeStates.Add(tsItem);

            //عطلة أسبوعية

            TimeStateItem tsItem1 = new TimeStateItem();
            tsItem1.Name = "عطلة أسبوعية";
            tsItem1.LatinName = "Weekend";
            tsItem1.FlagValue = (long)TimeStateItem.eFlage.weekEnd;
            tsItem1.Rcolor = 0;
            tsItem1.Gcolor = 255;
            tsItem1.Bcolor = 0;
            tsItem1.TimeStateType = (int)TimeStateItem.eTimeStateType.DayTask;
            tsItem1.HourlyDaily = (int)TimeStateItem.eHourlyDaily.Both;
            tsItem1.FlagValue = (long)TimeStateItem.eFlage.weekEnd;
            m_newDataBaseInfo.defTimeStates.Add(tsItem1);

            //عطلة رسمية

            TimeStateItem tsItem2 = new TimeStateItem();
            tsItem2.Name = "عطلة رسمية";
            tsItem2.LatinName = "Holiday";
            tsItem2.FlagValue = (long)TimeStateItem.eFlage.officalHoliday;
            // Red 15 with green 255 keeps this colour value distinct from the weekend's 0,255,0
            // while both read as green.
            tsItem2.Rcolor = 15;
            tsItem2.Gcolor = 255;
            tsItem2.Bcolor = 0;
            tsItem2.TimeStateType = (int)TimeStateItem.eTimeStateType.DayTask;
            tsItem2.HourlyDaily = (int)TimeStateItem.eHourlyDaily.Both;
            tsItem2.FlagValue = (long)TimeStateItem.eFlage.officalHoliday;
            m_newDataBaseInfo.defTimeStates.Add(tsItem2);

            //إجازة إدارية
            TimeStateItem tsItem3 = new TimeStateItem();
            tsItem3.Name = "إجازة إدارية";
            tsItem3.LatinName = "Leave";
            tsItem3.FlagValue = (long)TimeStateItem.eFlage.certificateOfAdministrative;
            tsItem3.Rcolor = 0;
            tsItem3.Gcolor = 0;
            tsItem3.Bcolor = 255;
            // DayLeave puts this and the next two entries in the leave group, apart from the
            // DayTask entries.
            tsItem3.TimeStateType = (int)TimeStateItem.eTimeStateType.DayLeave;
            tsItem3.HourlyDaily = (int)TimeStateItem.eHourlyDaily.DayTask;
            tsItem3.FlagValue = (long)TimeStateItem.eFlage.certificateOfAdministrative;
            m_newDataBaseInfo.defTimeStates.Add(tsItem3);

            //إجازة بلا راتب
            TimeStateItem tsItem4 = new TimeStateItem();
            tsItem4.Name = "إجازة بلا راتب";
            tsItem4.LatinName = "Without salary leave";
            tsItem4.FlagValue = (long)TimeStateItem.eFlage.certificateOfAdministrativeWithoutSalary;
            tsItem4.Rcolor = 0;
            tsItem4.Gcolor = 0;
            tsItem4.Bcolor = 255;
            tsItem4.TimeStateType = (int)TimeStateItem.eTimeStateType.DayLeave;
            tsItem4.HourlyDaily = (int)TimeStateItem.eHourlyDaily.DayTask;
            tsItem4.FlagValue = (long)TimeStateItem.eFlage.certificateOfAdministrativeWithoutSalary;
            m_newDataBaseInfo.defTimeStates.Add(tsItem4);

            //إجازة ساعية
            TimeStateItem tsItem5 = new TimeStateItem();
            tsItem5.Name = "إجازة ساعية";
            tsItem5.LatinName = "hourly Leave";
            tsItem5.FlagValue = (long)TimeStateItem.eFlage.non_update;
            tsItem5.Rcolor = 0;
            tsItem5.Gcolor = 0;
            tsItem5.Bcolor = 255;
            tsItem5.TimeStateType = (int)TimeStateItem.eTimeStateType.DayLeave;
            // Only this entry uses hourTask, and its flag is non_update rather than a
            // leave-specific flag.
            tsItem5.HourlyDaily = (int)TimeStateItem.eHourlyDaily.hourTask;
            tsItem5.FlagValue = (long)TimeStateItem.eFlage.non_update;
            m_newDataBaseInfo.defTimeStates.Add(tsItem5);

            //مهمة

            TimeStateItem tsItem6 = new TimeStateItem();
            tsItem6.Name = "مهمة";
            tsItem6.LatinName = "Out task";
            tsItem6.FlagValue = (long)TimeStateItem.eFlage.out_task;
            // Red 255 plus blue 255 with no green gives magenta for out-of-office tasks.
            tsItem6.Rcolor = 255;
            tsItem6.Gcolor = 0;
            tsItem6.Bcolor = 255;
            tsItem6.TimeStateType = (int)TimeStateItem.eTimeStateType.DayTask;
            tsItem6.HourlyDaily = (int)TimeStateItem.eHourlyDaily.Both;
            tsItem6.FlagValue = (long)TimeStateItem.eFlage.out_task;
            m_newDataBaseInfo.defTimeStates.Add(tsItem6);
        }

        public override void fillWorkState(NewDataBaseInfo m_newDataBaseInfo)
        {
            // GetTableSchema supplies the columns, and every name used in the row indexers below
            // must exist there, or the DataRow indexer throws ArgumentException.
            m_newDataBaseInfo.m_DefWorkState = WorkState.GetTableSchema();

            // NewRow gives a row shaped by the table's schema, but the row is not in the table
            // until Rows.Add runs.
            DataRow dr = m_newDataBaseInfo.m_DefWorkState.NewRow();

            // A fresh GUID is generated on each run, so two databases seeded this way get
            // different identifiers for the same state.
            dr["GUID"] = Guid.NewGuid();
            // Code is stored as text while Number holds the same value as an integer.
            dr["Code"] = "1";
            dr["Name"] = "مباشرة";
            dr["LatinName"] = "Work start";
            dr["Number"] = 1;
            dr["ProcessAttendance"] = true;
            dr["ProcessPayRoll"] = true;
            dr["InService"] = true;

            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr);

            DataRow dr1 = m_newDataBaseInfo.m_DefWorkState.NewRow();

            dr1["GUID"] = Guid.NewGuid();
            dr1["Code"] = "2";
            dr1["Name"] = "ترك العمل";
            dr1["LatinName"] = "Work end";
            dr1["Number"] = 2;
            // The second state switches off attendance processing, payroll and in-service status,
            // the reverse of the first.
            dr1["ProcessAttendance"] = false;
            dr1["ProcessPayRoll"] = false;
            dr1["InService"] = false;

            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr1);
        }

        /// <summary>
        /// No attendance parameters are supplied by this configuration.
        /// </summary>
        public override void fillAttparam()
        {

        }

        /// <summary>
        /// No report templates are supplied by this configuration.
        /// </summary>
        public override void fillReportTemplet()
        {

        }
    }
}
