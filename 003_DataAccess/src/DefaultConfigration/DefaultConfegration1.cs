/*
 * Builds one set of default seed data for a new database on the NewDataBaseInfo passed in.
 * fillTimeState fills a list of seven time-state kinds: required work, weekend, holiday, three
 * leave kinds and out task. fillWorkState fills a work-state DataTable with a start row and an end
 * row. Each fill method replaces the member it writes, so calling it again discards earlier
 * entries instead of adding to them. fillAttparam and fillReportTemplet have empty bodies, so this
 * configuration adds nothing for those two.
 */
using System;
using System.Data;
using static DataAccess.NewDatabase;


namespace DataAccess.DefaultConfigration
{
    public class DefaultConfegration1 : BaseDefaultConfegration
    {
        /// <summary>
        /// Every entry stores its flag cast to long, its colour as separate red, green and blue
        /// components, and its type and hourly/daily mode cast to int, and list order follows the
        /// order of the Add calls.
        /// </summary>
        public  override void fillTimeState(NewDataBaseInfo m_newDataBaseInfo)
        {
            // A new collection is assigned first, so any time states already on the info object
            // are dropped.
            m_newDataBaseInfo.defTimeStates = new TimeStateItems();
            TimeStateItem aTimeState = new TimeStateItem();
            aTimeState.Name = "عمل مطلوب";
            aTimeState.LatinName = "Required times";
            aTimeState.FlagValue = (long)TimeTypeFlag.OraginalTime;
            aTimeState.Rcolor = 255;
            aTimeState.Gcolor = 0;
            aTimeState.Bcolor = 0;
            aTimeState.TimeStateType = (int)TimeStateType.Normal;
            aTimeState.HourlyDaily = (int)TimeStateHourlyDaily.Daily;
            aTimeState.FlagValue = (long)TimeTypeFlag.OraginalTime;
            m_newDataBaseInfo.defTimeStates.Add(aTimeState);

            aTimeState = new TimeStateItem();
            aTimeState.Name = "عطلة أسبوعية";
            aTimeState.LatinName = "Weekend";
            aTimeState.FlagValue = (long)TimeTypeFlag.Weekend;
            aTimeState.Rcolor = 0;
            aTimeState.Gcolor = 255;
            aTimeState.Bcolor = 0;
            aTimeState.TimeStateType = (int)TimeStateType.Normal;
            aTimeState.HourlyDaily = (int)TimeStateHourlyDaily.Daily;
            aTimeState.FlagValue = (long)TimeTypeFlag.Weekend;
            m_newDataBaseInfo.defTimeStates.Add(aTimeState);

            aTimeState = new TimeStateItem();
            aTimeState.Name = "عطلة رسمية";
            aTimeState.LatinName = "Holiday";
            aTimeState.FlagValue = (long)TimeTypeFlag.Holyday;
            // Red 15, green 255, blue 0 gives a green close to the weekend colour but not the
            // same.
            aTimeState.Rcolor = 15;
            aTimeState.Gcolor = 255;
            aTimeState.Bcolor = 0;
            aTimeState.TimeStateType = (int)TimeStateType.Normal;
            aTimeState.HourlyDaily = (int)TimeStateHourlyDaily.Daily;
            aTimeState.FlagValue = (long)TimeTypeFlag.Holyday;
            m_newDataBaseInfo.defTimeStates.Add(aTimeState);

            aTimeState = new TimeStateItem();
            aTimeState.Name = "إجازة إدارية";
            aTimeState.LatinName = "Leave";
            aTimeState.FlagValue = (long)TimeTypeFlag.Vacation;
            aTimeState.Rcolor = 0;
            aTimeState.Gcolor = 0;
            aTimeState.Bcolor = 255;
            // The leave entries use the PayVacations type, while the work, weekend, holiday and
            // out-task entries use Normal.
            aTimeState.TimeStateType = (int)TimeStateType.PayVacations;
            aTimeState.HourlyDaily = (int)TimeStateHourlyDaily.Hourly;
            aTimeState.FlagValue = (long)TimeTypeFlag.Vacation;
            m_newDataBaseInfo.defTimeStates.Add(aTimeState);

            aTimeState = new TimeStateItem();
            aTimeState.Name = "إجازة بلا راتب";
            aTimeState.LatinName = "Without salary leave";
            aTimeState.FlagValue = (long)TimeTypeFlag.VacationLeave;
            aTimeState.Rcolor = 0;
            aTimeState.Gcolor = 0;
            aTimeState.Bcolor = 255;
            aTimeState.TimeStateType = (int)TimeStateType.PayVacations;
            aTimeState.HourlyDaily = (int)TimeStateHourlyDaily.Hourly;
            aTimeState.FlagValue = (long)TimeTypeFlag.VacationLeave;
            m_newDataBaseInfo.defTimeStates.Add(aTimeState);

            aTimeState = new TimeStateItem();
            aTimeState.Name = "إجازة ساعية";
            aTimeState.LatinName = "hourly Leave";
            aTimeState.FlagValue = (long)TimeTypeFlag.VacationHr;
            aTimeState.Rcolor = 0;
            aTimeState.Gcolor = 0;
            aTimeState.Bcolor = 255;
            aTimeState.TimeStateType = (int)TimeStateType.PayVacations;
            // Hourly leave uses HourlyDailyNone, unlike the two other leave kinds above, which are
            // Hourly.
            aTimeState.HourlyDaily = (int)TimeStateHourlyDaily.HourlyDailyNone;
            aTimeState.FlagValue = (long)TimeTypeFlag.VacationHr;
            m_newDataBaseInfo.defTimeStates.Add(aTimeState);

            aTimeState = new TimeStateItem();
            aTimeState.Name = "مهمة";
            aTimeState.LatinName = "Out task";
            aTimeState.FlagValue = (long)TimeTypeFlag.Workat;
            // 0xFF is 255, so with blue 255 this colour is red plus blue (magenta), unlike the
            // pure blue of the leave entries.
            aTimeState.Rcolor = 0xFF;
            aTimeState.Gcolor = 0;
            aTimeState.Bcolor = 255;
            aTimeState.TimeStateType = (int)TimeStateType.Normal;
            aTimeState.HourlyDaily = (int)TimeStateHourlyDaily.Daily;
            aTimeState.FlagValue = (long)TimeTypeFlag.Workat;
            m_newDataBaseInfo.defTimeStates.Add(aTimeState);

        }
        public override void fillWorkState(NewDataBaseInfo m_newDataBaseInfo)
        {
            // The table comes from WorkState's schema and rows are made with NewRow, so each
            // column name set below must exist in that schema.
            m_newDataBaseInfo.m_DefWorkState = DataAccess.WorkState.GetTableSchema();
            DataRow aDataRow = m_newDataBaseInfo.m_DefWorkState.NewRow();
            // A new GUID is made on every run, so each seeded database gets different identifiers
            // for these rows.
            aDataRow["GUID"] = Guid.NewGuid();
            aDataRow["Code"] = "1";
            aDataRow["Name"] = "مباشرة";
            aDataRow["LatinName"] = "Work start";
            aDataRow["Number"] = 1;
            aDataRow["ProcessAttendance"] = true;
            aDataRow["ProcessPayRoll"] = true;
            aDataRow["InService"] = true;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(aDataRow);

            aDataRow = m_newDataBaseInfo.m_DefWorkState.NewRow();
            aDataRow["GUID"] = Guid.NewGuid();
            aDataRow["Code"] = "2";
            aDataRow["Name"] = "ترك العمل";
            aDataRow["LatinName"] = "Work end";
            aDataRow["Number"] = 2;
            // The end state turns off attendance, payroll and in-service, the opposite of the
            // start row.
            aDataRow["ProcessAttendance"] = false;
            aDataRow["ProcessPayRoll"] = false;
            aDataRow["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(aDataRow);
        }
        /// <summary>
        /// Empty override: no attendance parameters are seeded.
        /// </summary>
        public override void fillAttparam()
        {
        }

        /// <summary>
        /// Empty override: no report templates are seeded.
        /// </summary>
        public override void fillReportTemplet()
        {
        }
    }
}
