/*
 * Seeds a default attendance setup in three parts. fillTimeState replaces the defTimeStates
 * collection on the passed NewDataBaseInfo with fourteen time-state items. Each item has a name,
 * an RGB colour, a type, a required, increase or decrease kind, an hourly or daily setting and a
 * TimeStatePropertyEnum flag. fillWorkState rebuilds the m_DefWorkState table from WorkState's
 * schema and adds seventeen employment-status rows. fillAttparam takes no argument: it creates one
 * calculation template and inserts eleven attendance parameters under it through static data
 * classes, tying each by a fresh GUID to its value levels and to flag masks built from the same
 * enum the time-state flags use. fillReportTemplet adds nothing.
 */
using AccDataAccess.AttendanceNotes;
using DataAccess;
using DataAccess.AttendanceData;
using static DataAccess.AttendanceParamData;
using DataAccess.AttendanceReportData;
using DataAccess.AttendanceSqlTable;
using DataAccess.NewDatabase;
using System;
using System.Runtime.InteropServices;
namespace AccDataAccess.DefaultConfigration
{
    /// <summary>
    /// Concrete defaults behind the virtual methods of BaseDefaultConfegration. Callers reach these
    /// overrides through the base type, so the signatures must stay as the base declares them.
    /// </summary>
    public class DefaultConfegration2 : BaseDefaultConfegration
    {
        /// <summary>
        /// Builds the default time states in memory on the passed object and writes nothing else.
        /// The order of Add calls is the order of the items in the collection. Each block creates
        /// an item, sets its colour channels, kind, hourly/daily mode and final FlagValue, and then
        /// adds it.
        /// </summary>
        public override void fillTimeState(NewDataBaseInfo m_newDataBaseInfo)
        {
            // A new collection replaces whatever was there, so calling this twice leaves one set
            // of fourteen items rather than two.
            m_newDataBaseInfo.defTimeStates = new TimeStateItems();
            // This item's Name text is the same string that fillAttparam passes to
            // TimeState.Getguidstatenamee for the delay and early-exit parameters. Renaming it
            // here without changing those calls breaks that link. Its Hour flag is also the flag
            // the required-hours parameter selects.
            var wr1 = new TimeStateItem() { Name = @"عمل مطلوب", LatinName = "Required times", FlagValue = (Int64)(TimeStatePropertyEnum.Hour), type = TimeState.TypeState };
            // The colour is stored as three separate 0–255 channel values. Here red 255 with green
            // and blue at 0 gives pure red.
            wr1.Rcolor = 255;
            wr1.Gcolor = 0;
            wr1.Bcolor = 0;
            // Required is paired with Daily for this item. The leave items further down use
            // Increase with Hourly, and the mission items use Decrease.
            wr1.TimeStateType = (int)TimeStateTypeEnum.Required;
            wr1.HourlyDaily = (int)BreakTimeEnum.Daily;
            // This repeats the initializer's value. Because this assignment runs after the
            // initializer, it is the value kept if the two ever differ.
            wr1.FlagValue = (long)(TimeStatePropertyEnum.Hour);
            m_newDataBaseInfo.defTimeStates.Add(wr1);

            // type is given as the literal 3 here, whereas the other items use TimeState constants
            // or 0.
            var wr2 = new TimeStateItem() { Name = @"عطلة أسبوعية", type = 3, LatinName = "Weekend", FlagValue = (Int64)(TimeStatePropertyEnum.Weekend) };
            // Green 255 with red and blue at 0 gives pure green.
            wr2.Rcolor = 0;
            wr2.Gcolor = 255;
            wr2.Bcolor = 0;
            wr2.TimeStateType = (int)TimeStateTypeEnum.Required;
            wr2.HourlyDaily = (int)BreakTimeEnum.Daily;
            wr2.FlagValue = (long)(TimeStatePropertyEnum.Weekend);
            m_newDataBaseInfo.defTimeStates.Add(wr2);
            // 0XFF is hexadecimal for 255, so the colour is 15, 255, 0. The Holiday flag set here
            // is also OR-ed into several exclusion masks in fillAttparam.
            var wr3 = new TimeStateItem() { Name = @"عطلة رسمية", LatinName = "Holiday", type = TimeState.TypeHo, FlagValue = (Int64)TimeStatePropertyEnum.Holiday };
            wr3.Rcolor = 15;
            wr3.Gcolor = 0XFF;
            wr3.Bcolor = 0;
            wr3.TimeStateType = (int)TimeStateTypeEnum.Required;
            wr3.HourlyDaily = (int)BreakTimeEnum.Daily;
            wr3.FlagValue = (long)(TimeStatePropertyEnum.Holiday);
            m_newDataBaseInfo.defTimeStates.Add(wr3);
            // Its MandinLeave flag appears in the mask stored for the first absence parameter in
            // fillAttparam.
            var wr4 = new TimeStateItem() { Name = @"إجازة إدارية", LatinName = "Leave", type = TimeState.TypeLe, FlagValue = (Int64)(TimeStatePropertyEnum.MandinLeave) };
            wr4.Rcolor = 0;
            wr4.Gcolor = 0;
            // Increase with Hourly is the combination shared by most of the leave items that
            // follow.
            wr4.TimeStateType = (int)TimeStateTypeEnum.Increase;
            wr4.HourlyDaily = (int)BreakTimeEnum.Hourly;
            wr4.FlagValue = (long)(TimeStatePropertyEnum.MandinLeave);
            // Blue is set last, after FlagValue. The final colour is 0, 0, 255, and the order of
            // these property assignments does not matter because each sets a different property.
            wr4.Bcolor = 0XFF;
            m_newDataBaseInfo.defTimeStates.Add(wr4);
            // type is not in the initializer and is set two lines below, so it holds its default
            // until then.
            var wr5 = new TimeStateItem() { Name = @"إجازة بلا راتب", LatinName = "Without salary leave", FlagValue = (Int64)(TimeStatePropertyEnum.WithoutMandinLeave) };
            wr5.Rcolor = 60;
            wr5.type = TimeState.TypeLe;
            wr5.Gcolor = 90;
            wr5.Bcolor = 50;
            wr5.TimeStateType = (int)TimeStateTypeEnum.Increase;
            wr5.HourlyDaily = (int)BreakTimeEnum.Hourly;
            // WithoutMandinLeave is the flag the second absence parameter in fillAttparam selects,
            // so that parameter counts days tagged by this item.
            wr5.FlagValue = (long)(TimeStatePropertyEnum.WithoutMandinLeave);
            m_newDataBaseInfo.defTimeStates.Add(wr5);
            // Hourly leave uses HourlyLeave both in the initializer and in the later assignment,
            // so the two agree.
            var wr6 = new TimeStateItem() { Name = @"إجازة ساعية", LatinName = "hourly Leave", type = TimeState.TypeLe, FlagValue = (Int64)TimeStatePropertyEnum.HourlyLeave };
            wr6.Rcolor = 120;
            wr6.Gcolor = 20;
            wr6.Bcolor = 20;
            wr6.TimeStateType = (int)TimeStateTypeEnum.Increase;
            // HourlyDaily is written as the literal 1 here and for the hourly mission item, rather
            // than through BreakTimeEnum.
            wr6.HourlyDaily = 1;
            wr6.FlagValue = (long)(TimeStatePropertyEnum.HourlyLeave);
            m_newDataBaseInfo.defTimeStates.Add(wr6);
            // The initializer sets FlagValue to HourlyLeave. The assignment further down replaces
            // it with MaternityLeave, so MaternityLeave is the value the item keeps.
            var wr7 = new TimeStateItem() { Name = @"إجازة أمومة", type = TimeState.TypeLe, LatinName = "Maternity leave", FlagValue = (Int64)TimeStatePropertyEnum.HourlyLeave };
            wr7.Rcolor = 5;
            wr7.Gcolor = 23;
            wr7.Bcolor = 50;
            wr7.TimeStateType = (int)TimeStateTypeEnum.Increase;
            wr7.HourlyDaily = (int)BreakTimeEnum.Hourly;
            wr7.FlagValue = (long)(TimeStatePropertyEnum.MaternityLeave);
            m_newDataBaseInfo.defTimeStates.Add(wr7);
            // type is 0, and unlike the leave items around it this one is Required and Daily. Its
            // initializer flag is replaced by Nursing below.
            var wr8 = new TimeStateItem() { Name = @"إجازة رضاعة", type = 0, LatinName = "Leave nursing", FlagValue = (Int64)TimeStatePropertyEnum.HourlyLeave };
            // Colour 222, 44, 111.
            wr8.Rcolor = 222;
            wr8.Gcolor = 44;
            wr8.Bcolor = 111;

            wr8.TimeStateType = (int)TimeStateTypeEnum.Required;
            wr8.HourlyDaily = (int)BreakTimeEnum.Daily;
            wr8.FlagValue = (long)(TimeStatePropertyEnum.Nursing);
            m_newDataBaseInfo.defTimeStates.Add(wr8);
            // Emergency leave follows the common leave pattern: TypeLe, Increase and Hourly.
            // EmergencyLeave replaces the initializer flag and is also part of the first absence
            // mask.
            var wr9 = new TimeStateItem() { Name = @"إجازة طارئة", type = TimeState.TypeLe, LatinName = "Emergency leave", FlagValue = (Int64)TimeStatePropertyEnum.HourlyLeave };
            wr9.Rcolor = 158;
            wr9.Gcolor = 198;
            wr9.Bcolor = 255;
            wr9.TimeStateType = (int)TimeStateTypeEnum.Increase;
            wr9.HourlyDaily = (int)BreakTimeEnum.Hourly;
            wr9.FlagValue = (long)(TimeStatePropertyEnum.EmergencyLeave);
            m_newDataBaseInfo.defTimeStates.Add(wr9);
            // The first of two mission items. Both use TypeMe and Decrease, the opposite kind to
            // the leave items. The initializer flag is replaced by HourlyMission.
            var wrMe = new TimeStateItem() { Name = @"مهمة ساعية", type = TimeState.TypeMe, LatinName = "hourly mission", FlagValue = (Int64)TimeStatePropertyEnum.HourlyLeave };
            wrMe.Rcolor = 23;
            wrMe.Gcolor = 26;
            wrMe.Bcolor = 80;
            wrMe.TimeStateType = (int)TimeStateTypeEnum.Decrease;
            // This is the literal 1 again, the same value used for the hourly leave item.
            wrMe.HourlyDaily = 1;
            wrMe.FlagValue = (long)(TimeStatePropertyEnum.HourlyMission);
            m_newDataBaseInfo.defTimeStates.Add(wrMe);

            // A daily mission differs from the hourly one only in colour, Daily mode and the
            // DailyMission flag. DailyMission is included in the first absence mask and
            // HourlyMission is not.
            var wrDM = new TimeStateItem() { Name = @"مهمة يومية", type = TimeState.TypeMe, LatinName = "Daily mission", FlagValue = (Int64)TimeStatePropertyEnum.HourlyLeave };
            wrDM.Rcolor = 100;
            wrDM.Gcolor = 100;
            wrDM.Bcolor = 100;
            wrDM.TimeStateType = (int)TimeStateTypeEnum.Decrease;
            wrDM.HourlyDaily = (int)BreakTimeEnum.Daily;
            wrDM.FlagValue = (long)(TimeStatePropertyEnum.DailyMission);

            m_newDataBaseInfo.defTimeStates.Add(wrDM);
            // Built with type 0, Required and Daily, the same shape as the nursing item. Its
            // initializer flag is replaced by Christian.
            var wMc = new TimeStateItem() { Name = @"مسيحي", type = 0, LatinName = "Christian", FlagValue = (Int64)TimeStatePropertyEnum.HourlyLeave };
            // Colour 0, 0, 18.
            wMc.Rcolor = 0;
            wMc.Gcolor = 0;
            wMc.Bcolor = 18;
            wMc.TimeStateType = (int)TimeStateTypeEnum.Required;
            wMc.HourlyDaily = (int)BreakTimeEnum.Daily;
            wMc.FlagValue = (long)(TimeStatePropertyEnum.Christian);
            m_newDataBaseInfo.defTimeStates.Add(wMc);
            // Its final HealthyLeave flag is the one the health-leave parameter in fillAttparam
            // selects, and it is also in the first absence mask.
            var wrMh = new TimeStateItem() { Name = @"إجازة صحية", type = TimeState.TypeLe, LatinName = "Leave healthy", FlagValue = (Int64)TimeStatePropertyEnum.HourlyLeave };
            wrMh.Rcolor = 140;
            wrMh.Gcolor = 200;
            wrMh.Bcolor = 20;
            wrMh.TimeStateType = (int)TimeStateTypeEnum.Increase;
            wrMh.HourlyDaily = (int)BreakTimeEnum.Hourly;
            wrMh.FlagValue = (long)TimeStatePropertyEnum.HealthyLeave;
            m_newDataBaseInfo.defTimeStates.Add(wrMh);
            // Uses TypeMe like the missions, but is Required and Daily rather than Decrease.
            // Course replaces the initializer flag.
            var wrTC = new TimeStateItem() { Name = @"دورة تدريبية", type = TimeState.TypeMe, LatinName = "Training course", FlagValue = (Int64)TimeStatePropertyEnum.HourlyLeave };
            wrTC.Rcolor = 0;
            wrTC.Gcolor = 0;
            wrTC.Bcolor = 51;
            wrTC.TimeStateType = (int)TimeStateTypeEnum.Required;
            wrTC.HourlyDaily = (int)BreakTimeEnum.Daily;
            wrTC.FlagValue = (long)TimeStatePropertyEnum.Course;
            // This is the last of the fourteen Add calls.
            m_newDataBaseInfo.defTimeStates.Add(wrTC);

        }

        /// <summary>
        /// Fills a DataTable of employment statuses on the passed object. Every row sets the same
        /// eight columns, and only the table's in-memory rows change here.
        /// </summary>
        public override void fillWorkState(NewDataBaseInfo m_newDataBaseInfo)
        {
            // GetTableSchema supplies the column layout. Assigning it replaces any earlier table,
            // so repeated calls do not accumulate rows.
            m_newDataBaseInfo.m_DefWorkState = WorkState.GetTableSchema();
            // NewRow gives a row with the table's columns that is detached from the table until
            // Rows.Add is called after its columns are set.
            var dr1 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            // A new GUID is generated for each row on each call, so two runs produce different
            // identifiers for the same status.
            dr1["GUID"] = Guid.NewGuid();
            // Code is stored as text and Number as an integer, and both carry the same ordinal, 1
            // to 17 in insertion order.
            dr1["Code"] = "1";
            dr1["Name"] = "مباشرة";
            dr1["LatinName"] = "Work start";
            dr1["Number"] = 1;
            // The three booleans are always set together. Only statuses 1, 3 and 7 have all three
            // true; every other row has all three false.
            dr1["ProcessAttendance"] = true;
            dr1["ProcessPayRoll"] = true;
            dr1["InService"] = true;
            // Adding the row attaches it to the table; a row that is never added would be lost.
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr1);
            // Statuses 2, 4, 5, 6 and 8 onward all use the same false/false/false pattern.
            var dr2 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr2["GUID"] = Guid.NewGuid();
            dr2["Code"] = "2";
            dr2["Name"] = "نرك العمل";
            dr2["LatinName"] = "Work end";
            dr2["Number"] = 2;
            dr2["ProcessAttendance"] = false;
            dr2["ProcessPayRoll"] = false;
            dr2["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr2);
            var dr3 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr3["GUID"] = Guid.NewGuid();
            dr3["Code"] = "3";
            dr3["Name"] = "اعادة بعد الاجازة";
            dr3["LatinName"] = "Return after the leave";
            dr3["Number"] = 3;
            dr3["ProcessAttendance"] = true;
            dr3["ProcessPayRoll"] = true;
            dr3["InService"] = true;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr3);
            var dr4 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr4["GUID"] = Guid.NewGuid();
            dr4["Code"] = "4";
            dr4["Name"] = "خدمة علم";
            dr4["LatinName"] = "Military service";
            dr4["Number"] = 4;
            dr4["ProcessAttendance"] = false;
            dr4["ProcessPayRoll"] = false;
            dr4["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr4);
            var dr5 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr5["GUID"] = Guid.NewGuid();
            dr5["Code"] = "5";
            dr5["Name"] = "تقاعد";
            dr5["LatinName"] = "Retirement";
            dr5["Number"] = 5;
            dr5["ProcessAttendance"] = false;
            dr5["ProcessPayRoll"] = false;
            dr5["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr5);
            var dr6 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr6["GUID"] = Guid.NewGuid();
            dr6["Code"] = "6";
            dr6["Name"] = "انهاء خدمة";
            dr6["LatinName"] = "Separation";
            dr6["Number"] = 6;
            dr6["ProcessAttendance"] = false;
            dr6["ProcessPayRoll"] = false;
            dr6["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr6);
            // Status 7 ends an earlier status 4 and, like 1 and 3, sets all three flags to true.
            var dr7 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr7["GUID"] = Guid.NewGuid();
            dr7["Code"] = "7";
            dr7["Name"] = "انهاء خدمة علم";
            dr7["LatinName"] = "End Military service";
            dr7["Number"] = 7;
            // This row returns the employee to processing, matching statuses 1 and 3.
            dr7["ProcessAttendance"] = true;
            dr7["ProcessPayRoll"] = true;
            dr7["InService"] = true;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr7);
            var dr8 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr8["GUID"] = Guid.NewGuid();
            dr8["Code"] = "8";
            dr8["Name"] = "فرز";
            dr8["LatinName"] = "sorting";
            dr8["Number"] = 8;
            dr8["ProcessAttendance"] = false;
            dr8["ProcessPayRoll"] = false;
            dr8["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr8);
            var dr9 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr9["GUID"] = Guid.NewGuid();
            dr9["Code"] = "9";
            dr9["Name"] = "ندب";
            dr9["LatinName"] = "Scar";
            dr9["Number"] = 9;
            dr9["ProcessAttendance"] = false;
            dr9["ProcessPayRoll"] = false;
            dr9["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr9);
            var dr10 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr10["GUID"] = Guid.NewGuid();
            dr10["Code"] = "10";
            dr10["Name"] = "نقل";
            dr10["LatinName"] = "Transfer";
            dr10["Number"] = 10;
            dr10["ProcessAttendance"] = false;
            dr10["ProcessPayRoll"] = false;
            dr10["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr10);
            var dr11 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr11["GUID"] = Guid.NewGuid();
            dr11["Code"] = "11";
            dr11["Name"] = "أمومة";
            dr11["LatinName"] = "motherhood";
            dr11["Number"] = 11;
            dr11["ProcessAttendance"] = false;
            dr11["ProcessPayRoll"] = false;
            dr11["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr11);
            var dr12 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr12["GUID"] = Guid.NewGuid();
            dr12["Code"] = "12";
            dr12["Name"] = "وفاة";
            dr12["LatinName"] = "death";
            dr12["Number"] = 12;
            dr12["ProcessAttendance"] = false;
            dr12["ProcessPayRoll"] = false;
            dr12["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr12);
            var dr13 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr13["GUID"] = Guid.NewGuid();
            dr13["Code"] = "13";
            dr13["Name"] = "إجازة خاصة بلا أجر";
            dr13["LatinName"] = "Special leave without pay";
            dr13["Number"] = 13;
            dr13["ProcessAttendance"] = false;
            dr13["ProcessPayRoll"] = false;
            dr13["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr13);
            var dr14 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr14["GUID"] = Guid.NewGuid();
            dr14["Code"] = "14";
            dr14["Name"] = "انهاء عقد";
            dr14["LatinName"] = "Terminate a contract";
            dr14["Number"] = 14;
            dr14["ProcessAttendance"] = false;
            dr14["ProcessPayRoll"] = false;
            dr14["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr14);
            // Rows up to 17 continue with the same shape; a new status needs its own Code and
            // Number values.
            var dr15 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr15["GUID"] = Guid.NewGuid();
            dr15["Code"] = "15";
            dr15["Name"] = "بحكم المستقيل";
            dr15["LatinName"] = "By resigning";
            dr15["Number"] = 15;
            dr15["ProcessAttendance"] = false;
            dr15["ProcessPayRoll"] = false;
            dr15["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr15);
            var dr16 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr16["GUID"] = Guid.NewGuid();
            dr16["Code"] = "16";
            dr16["Name"] = "ايفاد";
            dr16["LatinName"] = "Dispatch";
            dr16["Number"] = 16;
            dr16["ProcessAttendance"] = false;
            dr16["ProcessPayRoll"] = false;
            dr16["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr16);
            var dr17 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            dr17["GUID"] = Guid.NewGuid();
            dr17["Code"] = "17";
            dr17["Name"] = "استقالة";
            dr17["LatinName"] = "Resignation";
            dr17["Number"] = 17;
            dr17["ProcessAttendance"] = false;
            dr17["ProcessPayRoll"] = false;
            dr17["InService"] = false;
            // The table ends with seventeen rows.
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(dr17);
        }

        /// <summary>
        /// Creates one calculation template and inserts eleven attendance parameters under it.
        /// Every parameter follows the same sequence: build an AttendanceParamNode, set a fresh
        /// GUID, get or build its value levels, insert the node, then insert two
        /// TimeStatePropertyEnum masks for it. Every step is tied together by the same GUID and
        /// template.
        /// </summary>
        public override void fillAttparam()
        {
            // Every later insert passes this template GUID, so all eleven parameters belong to the
            // template created here.
            Guid attTemplet = TimeStateData.CreateNewCalcTemplate("مراقبة دوام");


            //absence
            OperatorParamCollection absence1OperCol = new OperatorParamCollection();
            // The node's fields are filled one by one. All nodes in this method also share
            // m_Lenient, m_LenientCount, m_Maximum and m_CondDayCount of 0, m_Visible of 1 and
            // m_CalcToNow of 1.
            AttendanceParamNode absence1Node = new AttendanceParamNode();
            // This array is replaced by the one GetParamLevels returns further down, so its size
            // of 100 does not reach the insert.
            ParamLevelNode[] absence1valueLevel = new ParamLevelNode[100];
            // The codes run 1, 2, 3, 10, 11, 12, 21, 22, 23, 31 and 32 across the method, and
            // shortNameNode repeats the code each time.
            absence1Node.codeNode = "1";
            absence1Node.nameNode = "أيام الغياب غير المبرر";
            absence1Node.latinNameNode = "Absence";
            absence1Node.shortNameNode = "1";
            absence1Node.latinSHortNameNode = "";
            absence1Node.guidNode = Guid.NewGuid();
            absence1Node.Type = (int)ParamTypeEnum.numerical;
            absence1Node.ValueType = (int)ParamValueTypeEnum.days; //day
            // This node uses the DaysCount enum member, while the next two nodes set CalcType as
            // the literal 1.
            absence1Node.CalcType = (int)ParamCalCTypeEnum.DaysCount; //الغياب غير المبرر
            // Guid.Empty means the parameter is not tied to a time state. The delay and early-exit
            // nodes fill this field instead.
            absence1Node.m_DependOnTimeState = Guid.Empty;
            absence1Node.m_Lenient = 0;
            absence1Node.m_LenientCount = 0;
            absence1Node.m_Maximum = 0;
            absence1Node.m_CondDayCount = 0;
            absence1Node.m_Visible = 1;
            // m_CondType and m_CondStyle are -1 and m_Around is 4 on every node in this method. A
            // new node copied from a block keeps these values.
            absence1Node.m_CondType = -1;
            absence1Node.m_CondParam = Guid.Empty;
            absence1Node.m_ArroundParam = Guid.Empty;
            absence1Node.m_AroundType = 0;
            absence1Node.m_Around = 4;
            absence1Node.m_CalcToNow = 1;
            absence1Node.m_CondStyle = -1;
            absence1Node.m_Accumulative = 0;
            absence1Node.m_AccumYearly = 0;
            absence1Node.m_Nigative = 0;
            // The GUID made here replaces the one set a few lines above. It is kept in a local so
            // the levels, the node insert and the state insert all use the same value.
            Guid guidabsence1 = Guid.NewGuid();
            absence1Node.guidNode = guidabsence1;
            // Levels are requested for the node's new GUID under the new template before the node
            // itself is inserted.
            absence1valueLevel = AttendanceParamValueLevelDataclass.GetParamLevels(guidabsence1, attTemplet);
            // The insert receives the node, an empty operator collection, the template, the levels
            // and null as its last argument.
            AttendanceParamData.InsertAddendanceParam(absence1Node, absence1OperCol, attTemplet, absence1valueLevel, null);
            long timeState = 0;
            long notTimeState = 0;
            // The enum values are combined with bitwise OR into one long mask. The mask covers
            // actual time, weekend, holiday and the leave and daily-mission flags given to items
            // in fillTimeState. This mask goes in the second slot, and the first slot stays 0.
            notTimeState = (long)(TimeStatePropertyEnum.Actual | TimeStatePropertyEnum.Weekend | TimeStatePropertyEnum.Holiday | TimeStatePropertyEnum.MandinLeave |
                                  TimeStatePropertyEnum.WithoutMandinLeave | TimeStatePropertyEnum.MaternityLeave | TimeStatePropertyEnum.EmergencyLeave |
                                  TimeStatePropertyEnum.DailyMission | TimeStatePropertyEnum.HealthyLeave);

            // The first argument is the mask held in the timeState variables and the second the
            // mask held in the notTimeState variables. Both are linked to the parameter by its
            // GUID and template.
            AttendanceParamDetailData.InsertParamState((long)timeState, (long)notTimeState, guidabsence1, attTemplet);

            //absence
            OperatorParamCollection absence2OperCol = new OperatorParamCollection();
            // Built the same way as the first absence node apart from its code, names and
            // CalcType.
            AttendanceParamNode absence2Node = new AttendanceParamNode();
            ParamLevelNode[] absence2valueLevel = new ParamLevelNode[100];
            absence2Node.codeNode = "2";
            absence2Node.nameNode = "أيام غياب بلا راتب";
            absence2Node.latinNameNode = "Absence Without Salary";
            absence2Node.shortNameNode = "2";
            absence2Node.latinSHortNameNode = "";
            absence2Node.guidNode = Guid.NewGuid();
            absence2Node.Type = (int)ParamTypeEnum.numerical;
            absence2Node.ValueType = (int)ParamValueTypeEnum.days; //day
            // CalcType is the literal 1 here, not an enum member.
            absence2Node.CalcType = 1; //الغياب بدون راتب
            absence2Node.m_DependOnTimeState = Guid.Empty;
            absence2Node.m_Lenient = 0;
            absence2Node.m_LenientCount = 0;
            absence2Node.m_Maximum = 0;
            absence2Node.m_CondDayCount = 0;
            absence2Node.m_Visible = 1;
            absence2Node.m_CondType = -1;
            absence2Node.m_CondParam = Guid.Empty;
            absence2Node.m_ArroundParam = Guid.Empty;
            absence2Node.m_AroundType = 0;
            absence2Node.m_Around = 4;
            absence2Node.m_CalcToNow = 1;
            absence2Node.m_CondStyle = -1;
            absence2Node.m_Accumulative = 0;
            absence2Node.m_AccumYearly = 0;
            absence2Node.m_Nigative = 0;
            Guid guidabsence2 = Guid.NewGuid();
            absence2Node.guidNode = guidabsence2;
            absence2valueLevel = AttendanceParamValueLevelDataclass.GetParamLevels(guidabsence2, attTemplet);
            AttendanceParamData.InsertAddendanceParam(absence2Node, absence2OperCol, attTemplet, absence2valueLevel, null);
            long notTimeState2 = 0;
            // This mask is reversed from the first absence node: WithoutMandinLeave, the flag of
            // the unpaid-leave item, goes in the first slot and the second slot is 0.
            AttendanceParamDetailData.InsertParamState((long)TimeStatePropertyEnum.WithoutMandinLeave, (long)notTimeState2, guidabsence2, attTemplet);
            // healthy att
            OperatorParamCollection healthyOperCol = new OperatorParamCollection();
            // Same shape as the unpaid-absence node, with CalcType 1 and days as its value type.
            AttendanceParamNode healthyNode = new AttendanceParamNode();
            ParamLevelNode[] healthyvalueLevel = new ParamLevelNode[100];
            healthyNode.codeNode = "3";
            healthyNode.nameNode = "أيام إجازة صحية";
            healthyNode.latinNameNode = "healthy Days";
            healthyNode.shortNameNode = "3";
            healthyNode.latinSHortNameNode = "";
            healthyNode.guidNode = Guid.NewGuid();
            healthyNode.Type = (int)ParamTypeEnum.numerical;
            healthyNode.ValueType = (int)ParamValueTypeEnum.days; //day
            healthyNode.CalcType = 1;
            healthyNode.m_DependOnTimeState = Guid.Empty;
            healthyNode.m_Lenient = 0;
            healthyNode.m_LenientCount = 0;
            healthyNode.m_Maximum = 0;
            healthyNode.m_CondDayCount = 0;
            healthyNode.m_Visible = 1;
            healthyNode.m_CondType = -1;
            healthyNode.m_CondParam = Guid.Empty;
            healthyNode.m_ArroundParam = Guid.Empty;
            healthyNode.m_AroundType = 0;
            healthyNode.m_Around = 4;
            healthyNode.m_CalcToNow = 1;
            healthyNode.m_CondStyle = -1;
            healthyNode.m_Accumulative = 0;
            healthyNode.m_AccumYearly = 0;
            healthyNode.m_Nigative = 0;
            Guid guidhealthy = Guid.NewGuid();
            healthyNode.guidNode = guidhealthy;
            healthyvalueLevel = AttendanceParamValueLevelDataclass.GetParamLevels(guidhealthy, attTemplet);
            AttendanceParamData.InsertAddendanceParam(healthyNode, healthyOperCol, attTemplet, healthyvalueLevel, null);
            long notTimeStatehealthy = 0;
            // HealthyLeave, the final flag of the health-leave item in fillTimeState, goes in the
            // first slot with nothing in the second.
            AttendanceParamDetailData.InsertParamState((long)TimeStatePropertyEnum.HealthyLeave, (long)notTimeStatehealthy, guidhealthy, attTemplet);

            //latenessMinut 
            OperatorParamCollection latenessMinutOperCol = new OperatorParamCollection();
            // The first of five nodes whose m_DependOnTimeState is looked up by name; the first is
            // a minutes-based parameter with the delay calc type.
            AttendanceParamNode latenessMinutNode = new AttendanceParamNode();
            ParamLevelNode[] latenessMinutvalueLevel = new ParamLevelNode[100];
            latenessMinutNode.codeNode = "10";
            latenessMinutNode.nameNode = "دقائق تأخر";
            latenessMinutNode.latinNameNode = "Delay";
            latenessMinutNode.shortNameNode = "10";
            latenessMinutNode.latinSHortNameNode = "";
            latenessMinutNode.guidNode = Guid.NewGuid();
            latenessMinutNode.Type = (int)ParamTypeEnum.numerical;
            // ValueType is the literal 0 here, whereas the day-count nodes use
            // ParamValueTypeEnum.days.
            latenessMinutNode.ValueType = 0;
            latenessMinutNode.CalcType = (int)ParamCalCTypeEnum.delay; //تآخير بالدقائق
            // The text passed here must match the Name given to the first item in fillTimeState.
            // The same lookup is repeated for each delay and early-exit node.
            latenessMinutNode.m_DependOnTimeState = TimeState.Getguidstatenamee("عمل مطلوب");
            latenessMinutNode.m_Lenient = 0;
            latenessMinutNode.m_LenientCount = 0;
            latenessMinutNode.m_Maximum = 0;
            latenessMinutNode.m_CondDayCount = 0;
            latenessMinutNode.m_Visible = 1;
            latenessMinutNode.m_CondType = -1;
            latenessMinutNode.m_CondParam = Guid.Empty;
            latenessMinutNode.m_ArroundParam = Guid.Empty;
            latenessMinutNode.m_AroundType = 0;
            latenessMinutNode.m_Around = 4;
            latenessMinutNode.m_CalcToNow = 1;
            latenessMinutNode.m_CondStyle = -1;
            latenessMinutNode.m_Accumulative = 0;
            latenessMinutNode.m_AccumYearly = 0;
            latenessMinutNode.m_Nigative = 0;
            Guid guilatenessMinut = Guid.NewGuid();
            latenessMinutNode.guidNode = guilatenessMinut;
            latenessMinutvalueLevel = AttendanceParamValueLevelDataclass.GetParamLevels(guilatenessMinut, attTemplet);
            AttendanceParamData.InsertAddendanceParam(latenessMinutNode, latenessMinutOperCol, attTemplet, latenessMinutvalueLevel, null);
            // Besides the forgot, postponed, holiday, absence and not-registered flags, this mask
            // includes EarlyToExit. The early-exit minutes mask below includes Delay instead, so
            // each measure leaves out the other.
            long notTimeStateLatenessMinut = (long)(TimeStatePropertyEnum.ForgotAB | TimeStatePropertyEnum.ForgotfingerPrint | TimeStatePropertyEnum.PostponeedEmpDay | TimeStatePropertyEnum.PostponeedEmpFrm |
                                                    TimeStatePropertyEnum.Holiday | TimeStatePropertyEnum.Absence | TimeStatePropertyEnum.NotRegister | TimeStatePropertyEnum.EarlyToExit);

            // Only the second slot is filled, with the first passed as 0.
            AttendanceParamDetailData.InsertParamState((long)0, (long)notTimeStateLatenessMinut, guilatenessMinut, attTemplet);

            //latenessHourlyDaily One
            OperatorParamCollection latenessHourlyDaily1OperCol = new OperatorParamCollection();
            // A day-count version of delay that builds its own value levels instead of asking
            // GetParamLevels.
            AttendanceParamNode latenessHourlyDaily1Node = new AttendanceParamNode();
            ParamLevelNode[] latenessHourlyDaily1valueLevel = new ParamLevelNode[100];
            latenessHourlyDaily1Node.codeNode = "11";
            latenessHourlyDaily1Node.nameNode = "أيام تأخر أكتر من 60 دقيقة";
            latenessHourlyDaily1Node.latinNameNode = "Delay over 60 m";
            latenessHourlyDaily1Node.shortNameNode = "11";
            latenessHourlyDaily1Node.latinSHortNameNode = "";
            latenessHourlyDaily1Node.guidNode = Guid.NewGuid();
            latenessHourlyDaily1Node.Type = (int)ParamTypeEnum.numerical;
            latenessHourlyDaily1Node.ValueType = (int)ParamValueTypeEnum.days; // day
            latenessHourlyDaily1Node.CalcType = (int)ParamCalCTypeEnum.delay;
            latenessHourlyDaily1Node.m_DependOnTimeState = TimeState.Getguidstatenamee("عمل مطلوب");
            latenessHourlyDaily1Node.m_Lenient = 0;
            latenessHourlyDaily1Node.m_LenientCount = 0;
            latenessHourlyDaily1Node.m_Maximum = 0;
            latenessHourlyDaily1Node.m_CondDayCount = 0;
            latenessHourlyDaily1Node.m_Visible = 1;
            latenessHourlyDaily1Node.m_CondType = -1;
            latenessHourlyDaily1Node.m_CondParam = Guid.Empty;
            latenessHourlyDaily1Node.m_ArroundParam = Guid.Empty;
            latenessHourlyDaily1Node.m_AroundType = 0;
            latenessHourlyDaily1Node.m_Around = 4;
            latenessHourlyDaily1Node.m_CalcToNow = 1;
            latenessHourlyDaily1Node.m_CondStyle = -1;
            latenessHourlyDaily1Node.m_Accumulative = 0;
            latenessHourlyDaily1Node.m_AccumYearly = 0;
            latenessHourlyDaily1Node.m_Nigative = 0;
            Guid guidlatenessHourlyDaily1 = Guid.NewGuid();
            latenessHourlyDaily1Node.guidNode = guidlatenessHourlyDaily1;
            // Two explicit levels map a value to 0 or 1. For example, 45 falls in 0–60 and gives
            // 0, while 75 falls in 61 and above and gives 1.
            latenessHourlyDaily1valueLevel = new ParamLevelNode[2];
            latenessHourlyDaily1valueLevel[0] = new ParamLevelNode();
            latenessHourlyDaily1valueLevel[0].FromValue = 0;
            latenessHourlyDaily1valueLevel[0].GUID = Guid.NewGuid();
            // Each level's ParentGUID is the node GUID, the same key used for the insert and the
            // state masks.
            latenessHourlyDaily1valueLevel[0].ParentGUID = guidlatenessHourlyDaily1;
            latenessHourlyDaily1valueLevel[0].ToValue = 60;
            latenessHourlyDaily1valueLevel[0].Value = 0;

            latenessHourlyDaily1valueLevel[1] = new ParamLevelNode();
            // The lower band ends at 60 and this one starts at 61.
            latenessHourlyDaily1valueLevel[1].FromValue = 61;
            latenessHourlyDaily1valueLevel[1].GUID = Guid.NewGuid();
            latenessHourlyDaily1valueLevel[1].ParentGUID = guidlatenessHourlyDaily1;
            // The very large upper bound acts as an open end for the top band.
            latenessHourlyDaily1valueLevel[1].ToValue = 6000000;
            latenessHourlyDaily1valueLevel[1].Value = 1;
            AttendanceParamData.InsertAddendanceParam(latenessHourlyDaily1Node, latenessHourlyDaily1OperCol, attTemplet, latenessHourlyDaily1valueLevel, null);

            // This mask adds Weekend and drops the EarlyToExit flag used in the minutes version.
            long notTimeStatelatenessHourlyDaily1 = (long)(TimeStatePropertyEnum.ForgotAB | TimeStatePropertyEnum.ForgotfingerPrint | TimeStatePropertyEnum.PostponeedEmpDay | TimeStatePropertyEnum.PostponeedEmpFrm |
                                                    TimeStatePropertyEnum.Holiday | TimeStatePropertyEnum.Absence | TimeStatePropertyEnum.NotRegister |
                                                    TimeStatePropertyEnum.Weekend);

            AttendanceParamDetailData.InsertParamState((long)0, (long)notTimeStatelatenessHourlyDaily1, guidlatenessHourlyDaily1, attTemplet);

            //latenessHourlyDaily 30
            OperatorParamCollection latenessHourlyDaily30OperCol = new OperatorParamCollection();
            // A second delay day-count node whose levels pick out a middle band only.
            AttendanceParamNode latenessHourlyDaily30Node = new AttendanceParamNode();
            ParamLevelNode[] latenessHourlyDaily30valueLevel = new ParamLevelNode[100];
            latenessHourlyDaily30Node.codeNode = "12";
            latenessHourlyDaily30Node.nameNode = "أيام تأخر أكتر من 30 وأقل من 60 ";
            latenessHourlyDaily30Node.latinNameNode = "Delay between 30 and 60 once";
            latenessHourlyDaily30Node.shortNameNode = "12";
            latenessHourlyDaily30Node.latinSHortNameNode = "";
            latenessHourlyDaily30Node.guidNode = Guid.NewGuid();
            latenessHourlyDaily30Node.Type = (int)ParamTypeEnum.numerical;
            latenessHourlyDaily30Node.ValueType = (int)ParamValueTypeEnum.days; // day
            latenessHourlyDaily30Node.CalcType = (int)ParamCalCTypeEnum.delay;
            latenessHourlyDaily30Node.m_DependOnTimeState = TimeState.Getguidstatenamee("عمل مطلوب");
            latenessHourlyDaily30Node.m_Lenient = 0;
            latenessHourlyDaily30Node.m_LenientCount = 0;
            latenessHourlyDaily30Node.m_Maximum = 0;
            latenessHourlyDaily30Node.m_CondDayCount = 0;
            latenessHourlyDaily30Node.m_Visible = 1;
            latenessHourlyDaily30Node.m_CondType = -1;
            latenessHourlyDaily30Node.m_CondParam = Guid.Empty;
            latenessHourlyDaily30Node.m_ArroundParam = Guid.Empty;
            latenessHourlyDaily30Node.m_AroundType = 0;
            latenessHourlyDaily30Node.m_Around = 4;
            latenessHourlyDaily30Node.m_CalcToNow = 1;
            latenessHourlyDaily30Node.m_CondStyle = -1;
            latenessHourlyDaily30Node.m_Accumulative = 0;
            latenessHourlyDaily30Node.m_AccumYearly = 0;
            latenessHourlyDaily30Node.m_Nigative = 0;
            Guid guidlatenessHourlyDaily30 = Guid.NewGuid();
            latenessHourlyDaily30Node.guidNode = guidlatenessHourlyDaily30;
            // Three levels: 0–30 gives 0, 31–59 gives 1 and 60 and above gives 0. A value of 45
            // yields 1, while 20 or 75 both yield 0, so values counted by the 60-minute node above
            // are not counted here.
            latenessHourlyDaily30valueLevel = new ParamLevelNode[3];
            latenessHourlyDaily30valueLevel[0] = new ParamLevelNode();
            latenessHourlyDaily30valueLevel[0].FromValue = 0;
            latenessHourlyDaily30valueLevel[0].GUID = Guid.NewGuid();
            latenessHourlyDaily30valueLevel[0].ParentGUID = guidlatenessHourlyDaily30;
            latenessHourlyDaily30valueLevel[0].ToValue = 30;
            latenessHourlyDaily30valueLevel[0].Value = 0;

            latenessHourlyDaily30valueLevel[1] = new ParamLevelNode();
            latenessHourlyDaily30valueLevel[1].FromValue = 31;
            latenessHourlyDaily30valueLevel[1].GUID = Guid.NewGuid();
            latenessHourlyDaily30valueLevel[1].ParentGUID = guidlatenessHourlyDaily30;
            // The middle band stops at 59 so that 60 falls into the third level.
            latenessHourlyDaily30valueLevel[1].ToValue = 59;
            latenessHourlyDaily30valueLevel[1].Value = 1;



            latenessHourlyDaily30valueLevel[2] = new ParamLevelNode();
            latenessHourlyDaily30valueLevel[2].FromValue = 60;
            latenessHourlyDaily30valueLevel[2].GUID = Guid.NewGuid();
            latenessHourlyDaily30valueLevel[2].ParentGUID = guidlatenessHourlyDaily30;
            // This bound is larger than a 32-bit integer can hold, so ToValue must accept 64-bit
            // or wider values for this line to compile.
            latenessHourlyDaily30valueLevel[2].ToValue = 6000000000000;
            latenessHourlyDaily30valueLevel[2].Value = 0;
            AttendanceParamData.InsertAddendanceParam(latenessHourlyDaily30Node, latenessHourlyDaily30OperCol, attTemplet, latenessHourlyDaily30valueLevel, null);

            // Same exclusion flags as the 60-minute delay node, including Weekend.
            long notTimeStatelatenessHourlyDaily30 = (long)(TimeStatePropertyEnum.ForgotAB | TimeStatePropertyEnum.ForgotfingerPrint | TimeStatePropertyEnum.PostponeedEmpDay | TimeStatePropertyEnum.PostponeedEmpFrm |
                                                    TimeStatePropertyEnum.Holiday | TimeStatePropertyEnum.Absence | TimeStatePropertyEnum.NotRegister |
                                                    TimeStatePropertyEnum.Weekend);

            AttendanceParamDetailData.InsertParamState((long)0, (long)notTimeStatelatenessHourlyDaily30, guidlatenessHourlyDaily30, attTemplet);

            //EarlyToExitMinut 
            OperatorParamCollection EarlyToExitMinutOperCol = new OperatorParamCollection();
            // Minutes of early exit, tied to the same named time state as the delay nodes.
            AttendanceParamNode EarlyToExitMinutNode = new AttendanceParamNode();
            ParamLevelNode[] EarlyToExitMinutvalueLevel = new ParamLevelNode[100];
            EarlyToExitMinutNode.codeNode = "21";
            EarlyToExitMinutNode.nameNode = "دقائق خروج مبكر";
            EarlyToExitMinutNode.latinNameNode = "Going away";
            EarlyToExitMinutNode.shortNameNode = "21";
            EarlyToExitMinutNode.latinSHortNameNode = "";
            EarlyToExitMinutNode.guidNode = Guid.NewGuid();
            EarlyToExitMinutNode.Type = (int)ParamTypeEnum.numerical;
            // ValueType 0, as with the delay minutes node.
            EarlyToExitMinutNode.ValueType = 0;
            EarlyToExitMinutNode.CalcType = (int)ParamCalCTypeEnum.EarlyToExit;
            EarlyToExitMinutNode.m_DependOnTimeState = TimeState.Getguidstatenamee("عمل مطلوب");
            EarlyToExitMinutNode.m_Lenient = 0;
            EarlyToExitMinutNode.m_LenientCount = 0;
            EarlyToExitMinutNode.m_Maximum = 0;
            EarlyToExitMinutNode.m_CondDayCount = 0;
            EarlyToExitMinutNode.m_Visible = 1;
            EarlyToExitMinutNode.m_CondType = -1;
            EarlyToExitMinutNode.m_CondParam = Guid.Empty;
            EarlyToExitMinutNode.m_ArroundParam = Guid.Empty;
            EarlyToExitMinutNode.m_AroundType = 0;
            EarlyToExitMinutNode.m_Around = 4;
            EarlyToExitMinutNode.m_CalcToNow = 1;
            EarlyToExitMinutNode.m_CondStyle = -1;
            EarlyToExitMinutNode.m_Accumulative = 0;
            EarlyToExitMinutNode.m_AccumYearly = 0;
            EarlyToExitMinutNode.m_Nigative = 0;
            Guid guidEarlyToExitMinut = Guid.NewGuid();
            EarlyToExitMinutNode.guidNode = guidEarlyToExitMinut;
            EarlyToExitMinutvalueLevel = AttendanceParamValueLevelDataclass.GetParamLevels(guidEarlyToExitMinut, attTemplet);
            AttendanceParamData.InsertAddendanceParam(EarlyToExitMinutNode, EarlyToExitMinutOperCol, attTemplet, EarlyToExitMinutvalueLevel, null);
            // This mask includes Delay, mirroring the EarlyToExit flag in the delay minutes mask.
            long notTimeStateEarlyToExitMinut = (long)(TimeStatePropertyEnum.ForgotAB | TimeStatePropertyEnum.ForgotfingerPrint | TimeStatePropertyEnum.PostponeedEmpDay | TimeStatePropertyEnum.PostponeedEmpFrm |
                                                    TimeStatePropertyEnum.Holiday | TimeStatePropertyEnum.Absence | TimeStatePropertyEnum.NotRegister | TimeStatePropertyEnum.Delay);

            AttendanceParamDetailData.InsertParamState((long)0, (long)notTimeStateEarlyToExitMinut, guidEarlyToExitMinut, attTemplet);


            //EarlyHourlyDaily30
            OperatorParamCollection EarlyHourlyDaily30OperCol = new OperatorParamCollection();
            // A day-count version of early exit with its own two-level table.
            AttendanceParamNode EarlyHourlyDaily30Node = new AttendanceParamNode();
            ParamLevelNode[] EarlyHourlyDaily30valueLevel = new ParamLevelNode[100];
            EarlyHourlyDaily30Node.codeNode = "22";
            EarlyHourlyDaily30Node.nameNode = "أيام خروج مبكر أكتر من 30";
            EarlyHourlyDaily30Node.latinNameNode = "Going away once";
            EarlyHourlyDaily30Node.shortNameNode = "22";
            EarlyHourlyDaily30Node.latinSHortNameNode = "";
            EarlyHourlyDaily30Node.guidNode = Guid.NewGuid();
            EarlyHourlyDaily30Node.Type = (int)ParamTypeEnum.numerical;
            EarlyHourlyDaily30Node.ValueType = (int)ParamValueTypeEnum.days; //day
            EarlyHourlyDaily30Node.CalcType = (int)ParamCalCTypeEnum.EarlyToExit;
            EarlyHourlyDaily30Node.m_DependOnTimeState = TimeState.Getguidstatenamee("عمل مطلوب");
            EarlyHourlyDaily30Node.m_Lenient = 0;
            EarlyHourlyDaily30Node.m_LenientCount = 0;
            EarlyHourlyDaily30Node.m_Maximum = 0;
            EarlyHourlyDaily30Node.m_CondDayCount = 0;
            EarlyHourlyDaily30Node.m_Visible = 1;
            EarlyHourlyDaily30Node.m_CondType = -1;
            EarlyHourlyDaily30Node.m_CondParam = Guid.Empty;
            EarlyHourlyDaily30Node.m_ArroundParam = Guid.Empty;
            EarlyHourlyDaily30Node.m_AroundType = 0;
            EarlyHourlyDaily30Node.m_Around = 4;
            EarlyHourlyDaily30Node.m_CalcToNow = 1;
            EarlyHourlyDaily30Node.m_CondStyle = -1;
            EarlyHourlyDaily30Node.m_Accumulative = 0;
            EarlyHourlyDaily30Node.m_AccumYearly = 0;
            EarlyHourlyDaily30Node.m_Nigative = 0;
            Guid guidEarlyHourlyDaily30 = Guid.NewGuid();
            EarlyHourlyDaily30Node.guidNode = guidEarlyHourlyDaily30;
            // Two levels: 0–30 gives 0 and 31 and above gives 1. For example, 20 gives 0 and 40
            // gives 1.
            EarlyHourlyDaily30valueLevel = new ParamLevelNode[2];
            EarlyHourlyDaily30valueLevel[0] = new ParamLevelNode();
            EarlyHourlyDaily30valueLevel[0].FromValue = 0;
            EarlyHourlyDaily30valueLevel[0].GUID = Guid.NewGuid();
            EarlyHourlyDaily30valueLevel[0].ParentGUID = guidEarlyHourlyDaily30;
            EarlyHourlyDaily30valueLevel[0].ToValue = 30;
            EarlyHourlyDaily30valueLevel[0].Value = 0;

            EarlyHourlyDaily30valueLevel[1] = new ParamLevelNode();
            EarlyHourlyDaily30valueLevel[1].FromValue = 31;
            EarlyHourlyDaily30valueLevel[1].GUID = Guid.NewGuid();
            EarlyHourlyDaily30valueLevel[1].ParentGUID = guidEarlyHourlyDaily30;
            EarlyHourlyDaily30valueLevel[1].ToValue = 600000000;
            EarlyHourlyDaily30valueLevel[1].Value = 1;
            AttendanceParamData.InsertAddendanceParam(EarlyHourlyDaily30Node, EarlyHourlyDaily30OperCol, attTemplet, EarlyHourlyDaily30valueLevel, null);
            // The same exclusion flags as the early-exit minutes node, with Delay included and
            // Weekend not.
            long notTimeStateEarlyHourlyDaily30 = (long)(TimeStatePropertyEnum.ForgotAB | TimeStatePropertyEnum.ForgotfingerPrint | TimeStatePropertyEnum.PostponeedEmpDay | TimeStatePropertyEnum.PostponeedEmpFrm |
                                                    TimeStatePropertyEnum.Holiday | TimeStatePropertyEnum.Absence | TimeStatePropertyEnum.NotRegister | TimeStatePropertyEnum.Delay
                                                    );

            AttendanceParamDetailData.InsertParamState((long)0, (long)notTimeStateEarlyHourlyDaily30, guidEarlyHourlyDaily30, attTemplet);
            //OneSwipeOutOfTime
            OperatorParamCollection OneSwipeOutOfTimeOperCol = new OperatorParamCollection();
            // This node has CalcType 0 and no time-state dependency, unlike the delay and
            // early-exit nodes.
            AttendanceParamNode OneSwipeOutOfTimeNode = new AttendanceParamNode();
            ParamLevelNode[] OneSwipeOutOfTimevalueLevel = new ParamLevelNode[100];
            OneSwipeOutOfTimeNode.codeNode = "23";
            OneSwipeOutOfTimeNode.nameNode = "أيام بصمة واحدة خارج الدوام";
            OneSwipeOutOfTimeNode.latinNameNode = "One Att log in day once";
            OneSwipeOutOfTimeNode.shortNameNode = "23";
            OneSwipeOutOfTimeNode.latinSHortNameNode = "";
            OneSwipeOutOfTimeNode.guidNode = Guid.NewGuid();
            OneSwipeOutOfTimeNode.Type = (int)ParamTypeEnum.numerical;
            OneSwipeOutOfTimeNode.ValueType = (int)ParamValueTypeEnum.days; //day
            OneSwipeOutOfTimeNode.CalcType = 0;
            OneSwipeOutOfTimeNode.m_DependOnTimeState = Guid.Empty;
            OneSwipeOutOfTimeNode.m_Lenient = 0;
            OneSwipeOutOfTimeNode.m_LenientCount = 0;
            OneSwipeOutOfTimeNode.m_Maximum = 0;
            OneSwipeOutOfTimeNode.m_CondDayCount = 0;
            OneSwipeOutOfTimeNode.m_Visible = 1;
            OneSwipeOutOfTimeNode.m_CondType = -1;
            OneSwipeOutOfTimeNode.m_CondParam = Guid.Empty;
            OneSwipeOutOfTimeNode.m_ArroundParam = Guid.Empty;
            OneSwipeOutOfTimeNode.m_AroundType = 0;
            OneSwipeOutOfTimeNode.m_Around = 4;
            OneSwipeOutOfTimeNode.m_CalcToNow = 1;
            OneSwipeOutOfTimeNode.m_CondStyle = -1;
            OneSwipeOutOfTimeNode.m_Accumulative = 0;
            OneSwipeOutOfTimeNode.m_AccumYearly = 0;
            OneSwipeOutOfTimeNode.m_Nigative = 0;
            Guid guidOneSwipeOutOfTime = Guid.NewGuid();
            OneSwipeOutOfTimeNode.guidNode = guidOneSwipeOutOfTime;
            // Three levels pick out exactly one value: 0–4 gives 0, 5–5 gives 1 and 6 and above
            // gives 0. Only a computed value of 5 produces 1.
            OneSwipeOutOfTimevalueLevel = new ParamLevelNode[3];
            OneSwipeOutOfTimevalueLevel[0] = new ParamLevelNode();
            OneSwipeOutOfTimevalueLevel[0].FromValue = 0;
            OneSwipeOutOfTimevalueLevel[0].GUID = Guid.NewGuid();
            OneSwipeOutOfTimevalueLevel[0].ParentGUID = guidOneSwipeOutOfTime;
            OneSwipeOutOfTimevalueLevel[0].ToValue = 4;
            OneSwipeOutOfTimevalueLevel[0].Value = 0;
            OneSwipeOutOfTimevalueLevel[1] = new ParamLevelNode();
            OneSwipeOutOfTimevalueLevel[1].FromValue = 5;
            OneSwipeOutOfTimevalueLevel[1].GUID = Guid.NewGuid();
            OneSwipeOutOfTimevalueLevel[1].ParentGUID = guidOneSwipeOutOfTime;
            OneSwipeOutOfTimevalueLevel[1].ToValue = 5;
            OneSwipeOutOfTimevalueLevel[1].Value = 1;
            OneSwipeOutOfTimevalueLevel[2] = new ParamLevelNode();
            OneSwipeOutOfTimevalueLevel[2].FromValue = 6;
            OneSwipeOutOfTimevalueLevel[2].GUID = Guid.NewGuid();
            OneSwipeOutOfTimevalueLevel[2].ParentGUID = guidOneSwipeOutOfTime;
            OneSwipeOutOfTimevalueLevel[2].ToValue = 600000000000;
            OneSwipeOutOfTimevalueLevel[2].Value = 0;
            AttendanceParamData.InsertAddendanceParam(OneSwipeOutOfTimeNode, OneSwipeOutOfTimeOperCol, attTemplet, OneSwipeOutOfTimevalueLevel, null);
            // This is the only exclusion mask that also contains Hour, the flag of the first
            // time-state item.
            long notTimeStateOneSwipeOutOfTime = (long)(TimeStatePropertyEnum.ForgotAB | TimeStatePropertyEnum.ForgotfingerPrint | TimeStatePropertyEnum.PostponeedEmpDay | TimeStatePropertyEnum.PostponeedEmpFrm |
                                                    TimeStatePropertyEnum.Holiday | TimeStatePropertyEnum.Absence | TimeStatePropertyEnum.NotRegister | TimeStatePropertyEnum.Delay |
                                                    TimeStatePropertyEnum.Hour);

            AttendanceParamDetailData.InsertParamState((long)0, (long)notTimeStateOneSwipeOutOfTime, guidOneSwipeOutOfTime, attTemplet);


            //requiredTime
            OperatorParamCollection requiredTimeOperCol = new OperatorParamCollection();
            // Required hours uses CalcType 0 and ValueType 0 with no dependency and takes its
            // levels from GetParamLevels.
            AttendanceParamNode requiredTimeNode = new AttendanceParamNode();
            ParamLevelNode[] requiredTimevalueLevel = new ParamLevelNode[100];
            requiredTimeNode.codeNode = "31";
            requiredTimeNode.nameNode = "ساعات الدوام المطلوب";
            requiredTimeNode.latinNameNode = "Req Worked Hour";
            requiredTimeNode.shortNameNode = "31";
            requiredTimeNode.latinSHortNameNode = "";
            requiredTimeNode.guidNode = Guid.NewGuid();
            requiredTimeNode.Type = (int)ParamTypeEnum.numerical;
            requiredTimeNode.ValueType = 0;
            requiredTimeNode.CalcType = 0;
            requiredTimeNode.m_DependOnTimeState = Guid.Empty;
            requiredTimeNode.m_Lenient = 0;
            requiredTimeNode.m_LenientCount = 0;
            requiredTimeNode.m_Maximum = 0;
            requiredTimeNode.m_CondDayCount = 0;
            requiredTimeNode.m_Visible = 1;
            requiredTimeNode.m_CondType = -1;
            requiredTimeNode.m_CondParam = Guid.Empty;
            requiredTimeNode.m_ArroundParam = Guid.Empty;
            requiredTimeNode.m_AroundType = 0;
            requiredTimeNode.m_Around = 4;
            requiredTimeNode.m_CalcToNow = 1;
            requiredTimeNode.m_CondStyle = -1;
            requiredTimeNode.m_Accumulative = 0;
            requiredTimeNode.m_AccumYearly = 0;
            requiredTimeNode.m_Nigative = 0;
            Guid guidrequiredTime = Guid.NewGuid();
            requiredTimeNode.guidNode = guidrequiredTime;
            requiredTimevalueLevel = AttendanceParamValueLevelDataclass.GetParamLevels(guidrequiredTime, attTemplet);
            AttendanceParamData.InsertAddendanceParam(requiredTimeNode, requiredTimeOperCol, attTemplet, requiredTimevalueLevel, null);
            // Hour, the flag given to the first time-state item, goes in the first slot and
            // nothing goes in the second.
            long timeStaterequiredTime = (long)(TimeStatePropertyEnum.Hour);
            long notTimeStaterequiredTimeDay = 0;
            AttendanceParamDetailData.InsertParamState((long)timeStaterequiredTime, (long)notTimeStaterequiredTimeDay, guidrequiredTime, attTemplet);

            //Actual time
            OperatorParamCollection ActualTimeOperCol = new OperatorParamCollection();
            // Built like the required-hours node apart from its code, names and selected flag.
            AttendanceParamNode ActualTimeNode = new AttendanceParamNode();
            ParamLevelNode[] ActualTimevalueLevel = new ParamLevelNode[100];
            ActualTimeNode.codeNode = "32";
            ActualTimeNode.nameNode = "ساعات الداوم الفعلي ";
            ActualTimeNode.latinNameNode = "Actual worked hour";
            ActualTimeNode.shortNameNode = "32";
            ActualTimeNode.latinSHortNameNode = "";
            ActualTimeNode.guidNode = Guid.NewGuid();
            ActualTimeNode.Type = (int)ParamTypeEnum.numerical;
            ActualTimeNode.ValueType = 0;
            ActualTimeNode.CalcType = 0;
            ActualTimeNode.m_DependOnTimeState = Guid.Empty;
            ActualTimeNode.m_Lenient = 0;
            ActualTimeNode.m_LenientCount = 0;
            ActualTimeNode.m_Maximum = 0;
            ActualTimeNode.m_CondDayCount = 0;
            ActualTimeNode.m_Visible = 1;
            ActualTimeNode.m_CondType = -1;
            ActualTimeNode.m_CondParam = Guid.Empty;
            ActualTimeNode.m_ArroundParam = Guid.Empty;
            ActualTimeNode.m_AroundType = 0;
            ActualTimeNode.m_Around = 4;
            ActualTimeNode.m_CalcToNow = 1;
            ActualTimeNode.m_CondStyle = -1;
            ActualTimeNode.m_Accumulative = 0;
            ActualTimeNode.m_AccumYearly = 0;
            ActualTimeNode.m_Nigative = 0;
            Guid guidActualTime = Guid.NewGuid();
            ActualTimeNode.guidNode = guidActualTime;
            ActualTimevalueLevel = AttendanceParamValueLevelDataclass.GetParamLevels(guidActualTime, attTemplet);
            AttendanceParamData.InsertAddendanceParam(ActualTimeNode, ActualTimeOperCol, attTemplet, ActualTimevalueLevel, null);

            // Actual goes in the first slot with 0 in the second. The same Actual flag is part of
            // the first absence node's second-slot mask.
            long timeStatetActualTime = (long)TimeStatePropertyEnum.Actual;
            long notTimeStatetActualTimeDay = 0;
            AttendanceParamDetailData.InsertParamState(timeStatetActualTime, notTimeStatetActualTimeDay, guidActualTime, attTemplet);

        }

        /// <summary>
        /// This override is empty, so this configuration adds no report templates.
        /// </summary>
        public override void fillReportTemplet()
        {
        }


    }
}
