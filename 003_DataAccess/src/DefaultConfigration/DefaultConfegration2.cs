/*
 * Seeds a new database with defaults: fourteen time states, seventeen work-state rows and eleven
 * attendance parameters inside one newly created calculation template. fillTimeState and
 * fillWorkState set their data on the NewDataBaseInfo they are given, and each replaces whatever
 * collection or table that object already held. fillAttparam reads nothing from that object and
 * writes through static data-access calls instead. Several parameters pass the same Arabic text
 * that names the first time state, and the numbers they send to InsertParamState match FlagValue
 * numbers defined in fillTimeState, so the two methods must be edited together. fillReportTemplet
 * adds nothing.
 */
using System;

namespace DataAccess.DefaultConfigration
{
    /// <summary>
    /// Overrides the four fill methods of BaseDefaultConfegration and declares no fields, so no
    /// state is carried between calls. Every call rebuilds its data from scratch and generates new
    /// GUIDs.
    /// </summary>
    public class DefaultConfegration2 : BaseDefaultConfegration
    {
        #region Fill time state default

        /// <summary>
        /// Swaps in an empty TimeStateItems collection and then appends fourteen items in a fixed
        /// order. Once each block's repeated FlagValue assignments settle, every item holds a
        /// distinct power of two, from 2 for the first item to 16384 for the last, so any set of
        /// states can be expressed as one long sum. A new state should take the next free bit,
        /// 32768, and never reuse one. Calling the method twice still leaves fourteen items,
        /// because the collection is recreated first.
        /// </summary>
        public override void fillTimeState(NewDatabase.NewDataBaseInfo m_newDataBaseInfo)
        {
            // Assigning a new collection drops any states already in defTimeStates. A null
            // argument makes this line throw NullReferenceException before any item is built.
            m_newDataBaseInfo.defTimeStates = new NewDatabase.TimeStateItems();

            // Create and configure each state
            // 1 – عمل مطلوب
            NewDatabase.TimeStateItem item1 = new NewDatabase.TimeStateItem();
            // fillAttparam passes this exact text to Getguidstatenamee for the delay and
            // early-leave parameters. If this Name is edited without also editing those calls,
            // they search for text that no longer matches.
            item1.Name = "عمل مطلوب";
            // LatinName gives a Latin-script label beside the Arabic Name, and every item in the
            // method sets both.
            item1.LatinName = "Required times";
            // FlagValue is assigned 2 here and again at the end of the block. Only the later
            // assignment counts, so changing this line alone has no effect.
            item1.FlagValue = 2;
            // type is independent of FlagValue. Several items share 5 or 6, and two items use 0,
            // so type cannot serve as a unique key for a state.
            item1.type = 2;
            // The display colour is split into three channels. Every channel value in this method
            // stays within 0–255, and this item ends up pure red (255, 0, 0).
            item1.Rcolor = 255;
            item1.Gcolor = 0;
            item1.Bcolor = 0;
            // In this method, every Attendance item pairs with noination. Absence and Assignment
            // items pair with Daily or Hourly.
            item1.TimeStateType = DayType.Attendance;
            item1.HourlyDaily = DayHourlyDaily.noination;
            item1.FlagValue = 2;
            // Add order is list order. This item becomes index 0 of the freshly created
            // collection.
            m_newDataBaseInfo.defTimeStates.Add(item1);

            // 2 – عطلة أسبوعية
            NewDatabase.TimeStateItem item2 = new NewDatabase.TimeStateItem();
            // The second state uses type 3. Its FlagValue is 4, which is assigned twice,
            // identically.
            item2.Name = "عطلة أسبوعية";
            item2.type = 3;
            item2.LatinName = "Weekend";
            // FlagValue 4 is assigned again below with the same number. Both lines must change
            // together.
            item2.FlagValue = 4;
            // Colour is pure green (0, 255, 0).
            item2.Rcolor = 0;
            item2.Gcolor = 255;
            item2.Bcolor = 0;
            item2.TimeStateType = DayType.Attendance;
            item2.HourlyDaily = DayHourlyDaily.noination;
            item2.FlagValue = 4;
            m_newDataBaseInfo.defTimeStates.Add(item2);

            // 3 – عطلة رسمية
            NewDatabase.TimeStateItem item3 = new NewDatabase.TimeStateItem();
            // Third state. Its final FlagValue is 8, and its colour (15, 255, 0) differs from the
            // second state only in the red channel.
            item3.Name = "عطلة رسمية";
            item3.LatinName = "Holiday";
            item3.type = 4;
            // FlagValue 8 is repeated at the end of the block. The later line wins.
            item3.FlagValue = 8;
            item3.Rcolor = 15;
            item3.Gcolor = 255;
            item3.Bcolor = 0;
            item3.TimeStateType = DayType.Attendance;
            item3.HourlyDaily = DayHourlyDaily.noination;
            item3.FlagValue = 8;
            m_newDataBaseInfo.defTimeStates.Add(item3);

            // 4 – إجازة إدارية
            NewDatabase.TimeStateItem item4 = new NewDatabase.TimeStateItem();
            // This is the first Absence state. Its colour channels are set out of the usual order,
            // with Bcolor last, and it ends up (0, 0, 255).
            item4.Name = "إجازة إدارية";
            item4.LatinName = "Leave";
            item4.type = 5;
            // FlagValue 16 is repeated further down, and only the later line takes effect.
            item4.FlagValue = 16;
            item4.Rcolor = 0;
            item4.Gcolor = 0;
            item4.TimeStateType = DayType.Absence;
            // Daily marks this absence as whole-day, in contrast to the hourly leave two items
            // below.
            item4.HourlyDaily = DayHourlyDaily.Daily;
            item4.FlagValue = 16;
            item4.Bcolor = 255;
            m_newDataBaseInfo.defTimeStates.Add(item4);

            // 5 – إجازة بلا راتب
            NewDatabase.TimeStateItem item5 = new NewDatabase.TimeStateItem();
            // The final FlagValue here is 32. fillAttparam passes the same number as the first
            // argument of InsertParamState for the absence-without-salary parameter.
            item5.Name = "إجازة بلا راتب";
            item5.LatinName = "Without salary leave";
            // This line and the repeated assignment below both set 32.
            item5.FlagValue = 32;
            item5.Rcolor = 60;
            // type 5 is shared with the other leave items, so only FlagValue distinguishes them
            // numerically.
            item5.type = 5;
            item5.Gcolor = 90;
            item5.Bcolor = 50;
            item5.TimeStateType = DayType.Absence;
            item5.HourlyDaily = DayHourlyDaily.Daily;
            item5.FlagValue = 32;
            m_newDataBaseInfo.defTimeStates.Add(item5);

            // 6 – إجازة ساعية
            NewDatabase.TimeStateItem item6 = new NewDatabase.TimeStateItem();
            // Hourly leave: FlagValue 64, Absence, Hourly. It is the only Absence item in the
            // method that is not Daily.
            item6.Name = "إجازة ساعية";
            item6.LatinName = "hourly Leave";
            item6.type = 5;
            // 64 is set again below. From the next item on, blocks start with 64 and then
            // overwrite it.
            item6.FlagValue = 64;
            item6.Rcolor = 120;
            item6.Gcolor = 20;
            item6.Bcolor = 20;
            item6.TimeStateType = DayType.Absence;
            // Hourly here, together with Absence, lets code that reads HourlyDaily treat this item
            // differently from the whole-day leaves.
            item6.HourlyDaily = DayHourlyDaily.Hourly;
            item6.FlagValue = 64;
            m_newDataBaseInfo.defTimeStates.Add(item6);

            // 7 – إجازة أمومة
            NewDatabase.TimeStateItem item7 = new NewDatabase.TimeStateItem();
            // Maternity leave. FlagValue is first set to 64, the number already held by the hourly
            // leave, and then to 128.
            item7.Name = "إجازة أمومة";
            item7.type = 5;
            item7.LatinName = "Maternity leave";
            // This 64 is overwritten with 128 at the end of the block, so the stored flag stays
            // unique. The same first-64-then-real-value pattern repeats in every block through the
            // fourteenth item, and in each one only the second FlagValue line matters.
            item7.FlagValue = 64;
            item7.Rcolor = 5;
            item7.Gcolor = 23;
            item7.Bcolor = 50;
            item7.TimeStateType = DayType.Absence;
            item7.HourlyDaily = DayHourlyDaily.Daily;
            // The effective flag is 128, the next power of two after 64.
            item7.FlagValue = 128;
            m_newDataBaseInfo.defTimeStates.Add(item7);

            // 8 – إجازة رضاعة
            NewDatabase.TimeStateItem item8 = new NewDatabase.TimeStateItem();
            // Nursing leave is stored as Attendance with type 0 and noination, not as Absence,
            // despite its name.
            item8.Name = "إجازة رضاعة";
            item8.type = 0;
            item8.LatinName = "Leave nursing";
            // Overwritten by 256 below.
            item8.FlagValue = 64;
            item8.Rcolor = 222;
            item8.Gcolor = 44;
            item8.Bcolor = 111;
            item8.TimeStateType = DayType.Attendance;
            item8.HourlyDaily = DayHourlyDaily.noination;
            // The effective flag is 256.
            item8.FlagValue = 256;
            m_newDataBaseInfo.defTimeStates.Add(item8);

            // 9 – إجازة طارئة
            NewDatabase.TimeStateItem item9 = new NewDatabase.TimeStateItem();
            // Emergency leave: Absence, Daily, type 5. Its effective flag is 512.
            item9.Name = "إجازة طارئة";
            item9.type = 5;
            item9.LatinName = "Emergency leave";
            // Overwritten by 512 below.
            item9.FlagValue = 64;
            item9.Rcolor = 158;
            item9.Gcolor = 198;
            item9.Bcolor = 255;
            item9.TimeStateType = DayType.Absence;
            item9.HourlyDaily = DayHourlyDaily.Daily;
            // The effective flag is 512.
            item9.FlagValue = 512;
            m_newDataBaseInfo.defTimeStates.Add(item9);

            // 10 – مهمة ساعية
            NewDatabase.TimeStateItem item10 = new NewDatabase.TimeStateItem();
            // Hourly mission: type 6 and Assignment, with an effective flag of 1024.
            item10.Name = "مهمة ساعية";
            item10.type = 6;
            item10.LatinName = "hourly mission";
            // Overwritten by 1024 below.
            item10.FlagValue = 64;
            item10.Rcolor = 23;
            item10.Gcolor = 26;
            item10.Bcolor = 80;
            // Assignment is used by only this item and the daily mission, and they differ in
            // HourlyDaily (Hourly here, Daily there).
            item10.TimeStateType = DayType.Assignment;
            item10.HourlyDaily = DayHourlyDaily.Hourly;
            // The effective flag is 1024.
            item10.FlagValue = 1024;
            m_newDataBaseInfo.defTimeStates.Add(item10);

            // 11 – مهمة يومية
            NewDatabase.TimeStateItem item11 = new NewDatabase.TimeStateItem();
            // Daily mission, with an effective flag of 2048. Its colour is mid-grey (100, 100,
            // 100).
            item11.Name = "مهمة يومية";
            item11.type = 6;
            item11.LatinName = "Daily mission";
            // Overwritten by 2048 below.
            item11.FlagValue = 64;
            item11.Rcolor = 100;
            item11.Gcolor = 100;
            item11.Bcolor = 100;
            item11.TimeStateType = DayType.Assignment;
            item11.HourlyDaily = DayHourlyDaily.Daily;
            // The effective flag is 2048.
            item11.FlagValue = 2048;
            m_newDataBaseInfo.defTimeStates.Add(item11);

            // 12 – مسيحي
            NewDatabase.TimeStateItem item12 = new NewDatabase.TimeStateItem();
            // Attendance state with type 0 and noination. Its effective flag is 4096.
            item12.Name = "مسيحي";
            item12.type = 0;
            item12.LatinName = "Christian";
            // Overwritten by 4096 below.
            item12.FlagValue = 64;
            item12.Rcolor = 0;
            item12.Gcolor = 0;
            item12.Bcolor = 18;
            item12.TimeStateType = DayType.Attendance;
            item12.HourlyDaily = DayHourlyDaily.noination;
            // 4096 is exactly the gap between the masks 32764 and 28668 used in fillAttparam
            // (32764 − 28668 = 4096).
            item12.FlagValue = 4096;
            m_newDataBaseInfo.defTimeStates.Add(item12);

            // 13 – إجازة صحية
            NewDatabase.TimeStateItem item13 = new NewDatabase.TimeStateItem();
            // Health leave: Absence, Daily, with an effective flag of 8192. fillAttparam passes
            // 8192 as the first argument of InsertParamState for the health-leave-days parameter.
            item13.Name = "إجازة صحية";
            item13.type = 5;
            item13.LatinName = "Leave healthy";
            // Overwritten by 8192 below.
            item13.FlagValue = 64;
            item13.Rcolor = 140;
            item13.Gcolor = 200;
            item13.Bcolor = 20;
            item13.TimeStateType = DayType.Absence;
            item13.HourlyDaily = DayHourlyDaily.Daily;
            // The effective flag is 8192.
            item13.FlagValue = 8192;
            m_newDataBaseInfo.defTimeStates.Add(item13);

            // 14 – دورة تدريبية
            NewDatabase.TimeStateItem item14 = new NewDatabase.TimeStateItem();
            // The training course shares type 6 with the two missions, yet it is set to Attendance
            // with noination. type and TimeStateType are set independently of each other.
            item14.Name = "دورة تدريبية";
            item14.type = 6;
            item14.LatinName = "Training course";
            // Overwritten by 16384 below.
            item14.FlagValue = 64;
            item14.Rcolor = 0;
            item14.Gcolor = 0;
            item14.Bcolor = 51;
            item14.TimeStateType = DayType.Attendance;
            item14.HourlyDaily = DayHourlyDaily.noination;
            // The effective flag is 16384, the highest bit used in this method.
            item14.FlagValue = 16384;
            // After this Add the collection holds fourteen items in the order they were built.
            m_newDataBaseInfo.defTimeStates.Add(item14);
        }

        #endregion Fill time state default

        #region Fill work state default

        /// <summary>
        /// Swaps in an empty table built from WorkState's schema and adds seventeen rows whose Code
        /// text and Number value both run from 1 to 17. Columns are addressed by name, so each name
        /// written here must exist in that schema. Within each row, ProcessAttendance,
        /// ProcessPayRoll and InService all take the same value: true for codes 1, 3 and 7, and
        /// false for every other code.
        /// </summary>
        public override void fillWorkState(NewDatabase.NewDataBaseInfo m_newDataBaseInfo)
        {
            // Taking a fresh schema table discards any rows left from an earlier call, so repeated
            // calls do not duplicate the seventeen defaults.
            m_newDataBaseInfo.m_DefWorkState = DataAccess.WorkState.GetTableSchema();

            // NewRow only creates a row shaped by the table's columns. The row does not belong to
            // the table until Rows.Add at the end of the block.
            var row1 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            // Every run generates new GUIDs, so two databases seeded by this method share codes
            // and numbers but not GUIDs.
            row1["GUID"] = Guid.NewGuid();
            // Code is written as text, while Number holds the same value as an integer. A new row
            // should keep the two equal, continuing with "18" and 18.
            row1["Code"] = "1";
            row1["Name"] = "مباشرة";
            row1["LatinName"] = "Work start";
            row1["Number"] = 1;
            // The three flags are true together here. The same all-true pattern appears only for
            // codes 3 and 7.
            row1["ProcessAttendance"] = true;
            row1["ProcessPayRoll"] = true;
            row1["InService"] = true;
            // Without this Add the row would be built but never stored in m_DefWorkState.
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row1);

            var row2 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row2["GUID"] = Guid.NewGuid();
            // Second row: all three flags are false.
            row2["Code"] = "2";
            row2["Name"] = "نرك العمل";
            row2["LatinName"] = "Work end";
            row2["Number"] = 2;
            // False here, and the two flags below match it.
            row2["ProcessAttendance"] = false;
            row2["ProcessPayRoll"] = false;
            row2["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row2);

            var row3 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row3["GUID"] = Guid.NewGuid();
            // Third row: another all-true row.
            row3["Code"] = "3";
            row3["Name"] = "اعادة بعد الاجازة";
            row3["LatinName"] = "Return after the leave";
            row3["Number"] = 3;
            // True, like the first row's flags.
            row3["ProcessAttendance"] = true;
            row3["ProcessPayRoll"] = true;
            row3["InService"] = true;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row3);

            var row4 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row4["GUID"] = Guid.NewGuid();
            // Row 4: all flags false.
            row4["Code"] = "4";
            row4["Name"] = "خدمة علم";
            row4["LatinName"] = "Military service";
            row4["Number"] = 4;
            row4["ProcessAttendance"] = false;
            row4["ProcessPayRoll"] = false;
            row4["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row4);

            var row5 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row5["GUID"] = Guid.NewGuid();
            // Row 5: all flags false.
            row5["Code"] = "5";
            row5["Name"] = "تقاعد";
            row5["LatinName"] = "Retirement";
            row5["Number"] = 5;
            row5["ProcessAttendance"] = false;
            row5["ProcessPayRoll"] = false;
            row5["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row5);

            var row6 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row6["GUID"] = Guid.NewGuid();
            // Row 6: all flags false.
            row6["Code"] = "6";
            row6["Name"] = "انهاء خدمة";
            row6["LatinName"] = "Separation";
            row6["Number"] = 6;
            row6["ProcessAttendance"] = false;
            row6["ProcessPayRoll"] = false;
            row6["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row6);

            var row7 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row7["GUID"] = Guid.NewGuid();
            // Row 7: the last row whose three flags are true.
            row7["Code"] = "7";
            row7["Name"] = "انهاء خدمة علم";
            row7["LatinName"] = "End Military service";
            row7["Number"] = 7;
            // True, matching codes 1 and 3. Every row after this one is false for all three
            // columns.
            row7["ProcessAttendance"] = true;
            row7["ProcessPayRoll"] = true;
            row7["InService"] = true;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row7);

            var row8 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row8["GUID"] = Guid.NewGuid();
            // Row 8: all flags false.
            row8["Code"] = "8";
            row8["Name"] = "فرز";
            row8["LatinName"] = "sorting";
            row8["Number"] = 8;
            row8["ProcessAttendance"] = false;
            row8["ProcessPayRoll"] = false;
            row8["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row8);

            var row9 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row9["GUID"] = Guid.NewGuid();
            // Row 9: all flags false.
            row9["Code"] = "9";
            row9["Name"] = "ندب";
            row9["LatinName"] = "Scar";
            row9["Number"] = 9;
            row9["ProcessAttendance"] = false;
            row9["ProcessPayRoll"] = false;
            row9["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row9);

            var row10 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row10["GUID"] = Guid.NewGuid();
            // From row 10 on, Code needs two characters. It is still text, so it compares as a
            // string, not as a number.
            row10["Code"] = "10";
            row10["Name"] = "نقل";
            row10["LatinName"] = "Transfer";
            row10["Number"] = 10;
            row10["ProcessAttendance"] = false;
            row10["ProcessPayRoll"] = false;
            row10["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row10);

            var row11 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row11["GUID"] = Guid.NewGuid();
            // Row 11: all flags false.
            row11["Code"] = "11";
            row11["Name"] = "أمومة";
            row11["LatinName"] = "motherhood";
            row11["Number"] = 11;
            row11["ProcessAttendance"] = false;
            row11["ProcessPayRoll"] = false;
            row11["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row11);

            var row12 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row12["GUID"] = Guid.NewGuid();
            // Row 12: all flags false.
            row12["Code"] = "12";
            row12["Name"] = "وفاة";
            row12["LatinName"] = "death";
            row12["Number"] = 12;
            row12["ProcessAttendance"] = false;
            row12["ProcessPayRoll"] = false;
            row12["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row12);

            var row13 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row13["GUID"] = Guid.NewGuid();
            // Row 13: all flags false.
            row13["Code"] = "13";
            row13["Name"] = "إجازة خاصة بلا أجر";
            row13["LatinName"] = "Special leave without pay";
            row13["Number"] = 13;
            row13["ProcessAttendance"] = false;
            row13["ProcessPayRoll"] = false;
            row13["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row13);

            var row14 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row14["GUID"] = Guid.NewGuid();
            // Row 14: all flags false.
            row14["Code"] = "14";
            row14["Name"] = "انهاء عقد";
            row14["LatinName"] = "Terminate a contract";
            row14["Number"] = 14;
            row14["ProcessAttendance"] = false;
            row14["ProcessPayRoll"] = false;
            row14["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row14);

            var row15 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row15["GUID"] = Guid.NewGuid();
            // Row 15: all flags false.
            row15["Code"] = "15";
            row15["Name"] = "بحكم المستقيل";
            row15["LatinName"] = "By resigning";
            row15["Number"] = 15;
            row15["ProcessAttendance"] = false;
            row15["ProcessPayRoll"] = false;
            row15["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row15);

            var row16 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row16["GUID"] = Guid.NewGuid();
            // Row 16: all flags false.
            row16["Code"] = "16";
            row16["Name"] = "ايفاد";
            row16["LatinName"] = "Dispatch";
            row16["Number"] = 16;
            row16["ProcessAttendance"] = false;
            row16["ProcessPayRoll"] = false;
            row16["InService"] = false;
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row16);

            var row17 = m_newDataBaseInfo.m_DefWorkState.NewRow();
            row17["GUID"] = Guid.NewGuid();
            // Row 17 is the final row. The next free Code and Number would be "18" and 18.
            row17["Code"] = "17";
            row17["Name"] = "استقالة";
            row17["LatinName"] = "Resignation";
            row17["Number"] = 17;
            row17["ProcessAttendance"] = false;
            row17["ProcessPayRoll"] = false;
            row17["InService"] = false;
            // After this Add the table holds exactly seventeen rows.
            m_newDataBaseInfo.m_DefWorkState.Rows.Add(row17);
        }

        #endregion Fill work state default

        #region Fill default Attendance Parameter

        /// <summary>
        /// Creates one calculation template and then registers eleven attendance parameters in it.
        /// Each parameter goes through the same four steps: fill an AttendanceParamNode, choose its
        /// value levels, insert it with InsertAddendanceParam, then call InsertParamState with the
        /// same node GUID and template GUID, so the two calls refer to one parameter. The method
        /// takes no argument and reads nothing from this object. A second run calls
        /// CreateNewCalcTemplate again and generates new node GUIDs rather than reusing the first
        /// ones.
        /// </summary>
        public override void fillAttparam()
        {
            /*ادخال كشف تمبليت الدوام*/
            System.Guid guid_ct_dawam = AttendanceData.TimeStateData.CreateNewCalcTemplate("مراقبة دوام");

            /*ادخال حقل أيام الغياب غير المبرر*/
            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp1 = new AttendanceParamData.OperatorParamCollection();

            // First parameter: unexplained absence days. It uses CalcType SumDayValue, has no
            // dependent time state, and takes its levels from GetParamLevels.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode1 = new AttendanceParamData.AttendanceParamNode();
            // This 100-slot array is never filled. The GetParamLevels result replaces the
            // reference before the insert, so its size has no effect.
            ParamLevelNode[] paramLevelNodes1 = new ParamLevelNode[100];
            // codeNode and shortNameNode receive the same text in all eleven parameters. Together
            // they run 1, 2, 3, 10, 11, 12, 21, 22, 23, 31, 32.
            m_AttendanceParamNode1.codeNode = "1";
            m_AttendanceParamNode1.nameNode = "أيام الغياب غير المبرر";
            m_AttendanceParamNode1.latinNameNode = "Absence";
            m_AttendanceParamNode1.shortNameNode = "1";
            // latinSHortNameNode is an empty string in every parameter in this method.
            m_AttendanceParamNode1.latinSHortNameNode = "";
            // This GUID is replaced by guid_node1 a few lines down, before the node is passed to
            // any call. guid_node1 is the one used for levels, the insert and the state row.
            m_AttendanceParamNode1.guidNode = System.Guid.NewGuid();
            // Type is 1 for all eleven nodes. ValueType is what varies: it is 1 here and 0 for the
            // minute and hour parameters.
            m_AttendanceParamNode1.Type = 1;
            m_AttendanceParamNode1.ValueType = 1;
            m_AttendanceParamNode1.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.SumDayValue;
            // Guid.Empty means no time state is tied to this node. The delay and early-leave
            // parameters, by contrast, look one up by name.
            m_AttendanceParamNode1.m_DependOnTimeState = System.Guid.Empty;
            // Every parameter in this method uses the same settings from here through m_Nigative:
            // no lenience, zero counts and maximum, visible, no condition, condition style -1,
            // calculated to now, not accumulative, not negative. Only codes, names, ValueType,
            // CalcType, the dependent state and the levels differ between parameters.
            m_AttendanceParamNode1.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode1.m_LenientCount = 0;
            m_AttendanceParamNode1.m_Maximum = 0;
            m_AttendanceParamNode1.m_CondDayCount = 0;

            m_AttendanceParamNode1.m_Visible = 1;
            m_AttendanceParamNode1.m_CondType = DayParam.No;
            m_AttendanceParamNode1.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode1.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode1.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode1.m_Around = DayParam.Presence;
            m_AttendanceParamNode1.m_CalcToNow = 1;
            // -1 is the condition style used together with DayParam.No in every parameter here.
            m_AttendanceParamNode1.m_CondStyle = -1;
            m_AttendanceParamNode1.m_Accumulative = 0;
            m_AttendanceParamNode1.m_AccumYearly = 0;

            m_AttendanceParamNode1.m_Nigative = 0;

            // One GUID serves as the node's identity for GetParamLevels, InsertAddendanceParam and
            // InsertParamState, which keeps the three calls pointing at the same parameter.
            System.Guid guid_node1 = System.Guid.NewGuid();
            m_AttendanceParamNode1.guidNode = guid_node1;

            // Nodes 1 to 4, 7, 10 and 11 take their levels from GetParamLevels, keyed by the new
            // node GUID and the template GUID. Nodes 5, 6, 8 and 9 build their ranges by hand
            // instead.
            paramLevelNodes1 = AttendanceParamValueLevelDataclass.GetParamLevels(guid_node1, guid_ct_dawam);

            // The operator collection is passed freshly constructed with nothing added to it, and
            // the last argument is null for all eleven inserts.
            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode1, m_AttendanceParamNodeOp1, guid_ct_dawam, paramLevelNodes1, null);

            /*إدخال أيام الغياب غير المبرر في مقبول لا يوجد له قانون*/

            long flagValueDependOn = 0;

            // By position this call matches parameters 4 to 9: zero first and a mask second, even
            // though its local names are the other way round from theirs. Parameters 2, 3, 10 and
            // 11 instead pass one value first and zero second. When editing, compare argument
            // positions, not local names.
            long flags = 10941;
            DataAccess.AttendanceParamDetailData.InsertParamState(flagValueDependOn, flags, guid_node1, guid_ct_dawam);

            /*ادخال حقل أيام غياب بلا راتب*/
            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp2 = new AttendanceParamData.OperatorParamCollection();

            // Second parameter: absence days without salary. It uses SumDayState rather than
            // SumDayValue, with no dependent state.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode2 = new AttendanceParamData.AttendanceParamNode();
            ParamLevelNode[] paramLevelNodes2 = new ParamLevelNode[100];
            m_AttendanceParamNode2.codeNode = "2";
            m_AttendanceParamNode2.nameNode = "أيام غياب بلا راتب";
            m_AttendanceParamNode2.latinNameNode = "Absence Without Salary";
            m_AttendanceParamNode2.shortNameNode = "2";
            m_AttendanceParamNode2.latinSHortNameNode = "";
            m_AttendanceParamNode2.guidNode = System.Guid.NewGuid();
            m_AttendanceParamNode2.Type = 1;
            m_AttendanceParamNode2.ValueType = 1;
            // SumDayState is shared with the health-leave parameter. Both are tied to a single
            // state number in their InsertParamState call.
            m_AttendanceParamNode2.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.SumDayState;
            m_AttendanceParamNode2.m_DependOnTimeState = System.Guid.Empty;
            m_AttendanceParamNode2.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode2.m_LenientCount = 0;
            m_AttendanceParamNode2.m_Maximum = 0;
            m_AttendanceParamNode2.m_CondDayCount = 0;

            m_AttendanceParamNode2.m_Visible = 1;
            m_AttendanceParamNode2.m_CondType = DayParam.No;
            m_AttendanceParamNode2.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode2.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode2.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode2.m_Around = DayParam.Presence;
            m_AttendanceParamNode2.m_CalcToNow = 1;
            m_AttendanceParamNode2.m_CondStyle = -1;
            m_AttendanceParamNode2.m_Accumulative = 0;
            m_AttendanceParamNode2.m_AccumYearly = 0;

            m_AttendanceParamNode2.m_Nigative = 0;

            // Same GUID hand-off as in the first parameter: the earlier NewGuid on guidNode is
            // overwritten here.
            System.Guid guid_node2 = System.Guid.NewGuid();
            m_AttendanceParamNode2.guidNode = guid_node2;

            paramLevelNodes2 = AttendanceParamValueLevelDataclass.GetParamLevels(guid_node2, guid_ct_dawam);

            // The state row that follows passes 32, the final FlagValue of the without-salary
            // leave item in fillTimeState, as its first argument.
            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode2, m_AttendanceParamNodeOp2, guid_ct_dawam, paramLevelNodes2, null);

            /*إدخال أيام غياب بلا راتب في غير مقبول لا يوجد له قانون*/

            DataAccess.AttendanceParamDetailData.InsertParamState(32, 0, guid_node2, guid_ct_dawam);

            /*ادخال حقل أيام إجازة صحية*/

            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp3 = new AttendanceParamData.OperatorParamCollection();

            // Third parameter: health leave days, again SumDayState with no dependent state.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode3 = new AttendanceParamData.AttendanceParamNode();
            ParamLevelNode[] paramLevelNodes3 = new ParamLevelNode[100];
            m_AttendanceParamNode3.codeNode = "3";
            m_AttendanceParamNode3.nameNode = "أيام إجازة صحية";
            m_AttendanceParamNode3.latinNameNode = "healthy Days";
            m_AttendanceParamNode3.shortNameNode = "3";
            m_AttendanceParamNode3.latinSHortNameNode = "";
            m_AttendanceParamNode3.guidNode = System.Guid.NewGuid();
            m_AttendanceParamNode3.Type = 1;
            m_AttendanceParamNode3.ValueType = 1;
            m_AttendanceParamNode3.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.SumDayState;

            m_AttendanceParamNode3.m_DependOnTimeState = System.Guid.Empty;
            m_AttendanceParamNode3.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode3.m_LenientCount = 0;
            m_AttendanceParamNode3.m_Maximum = 0;
            m_AttendanceParamNode3.m_CondDayCount = 0;

            m_AttendanceParamNode3.m_Visible = 1;
            m_AttendanceParamNode3.m_CondType = DayParam.No;
            m_AttendanceParamNode3.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode3.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode3.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode3.m_Around = DayParam.Presence;
            m_AttendanceParamNode3.m_CalcToNow = 1;
            m_AttendanceParamNode3.m_CondStyle = -1;
            m_AttendanceParamNode3.m_Accumulative = 0;
            m_AttendanceParamNode3.m_AccumYearly = 0;

            m_AttendanceParamNode3.m_Nigative = 0;

            // guid_node3 ties together the levels lookup, the insert and the state row that
            // follows.
            System.Guid guid_node3 = System.Guid.NewGuid();
            m_AttendanceParamNode3.guidNode = guid_node3;

            paramLevelNodes3 = AttendanceParamValueLevelDataclass.GetParamLevels(guid_node3, guid_ct_dawam);

            // The next InsertParamState passes 8192, the final FlagValue of the health-leave item,
            // as its first argument.
            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode3, m_AttendanceParamNodeOp3, guid_ct_dawam, paramLevelNodes3, null);

            /*إدخال أيام إجازة صحية في مقبول لا يوجد له قانون*/

            DataAccess.AttendanceParamDetailData.InsertParamState(8192, 0, guid_node3, guid_ct_dawam);

            /*ادخال حقل دقائق تأخر*/
            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp4 = new AttendanceParamData.OperatorParamCollection();

            // Fourth parameter: delay minutes. ValueType is 0, CalcType is InRangeSum, and it
            // depends on the first time state, looked up by name.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode4 = new AttendanceParamData.AttendanceParamNode();
            ParamLevelNode[] paramLevelNodes4 = new ParamLevelNode[100];
            // Codes jump from 3 to 10 here and later to 21 and 31, which groups absence, delay,
            // early leave and hours parameters by tens.
            m_AttendanceParamNode4.codeNode = "10";
            m_AttendanceParamNode4.nameNode = "دقائق تأخر";
            m_AttendanceParamNode4.latinNameNode = "Delay";
            m_AttendanceParamNode4.shortNameNode = "10";
            m_AttendanceParamNode4.latinSHortNameNode = "";
            m_AttendanceParamNode4.guidNode = System.Guid.NewGuid();
            m_AttendanceParamNode4.Type = 1;
            // ValueType 0 is shared with early-leave minutes and both hour parameters. The
            // day-counting parameters use 1.
            m_AttendanceParamNode4.ValueType = 0;
            m_AttendanceParamNode4.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.InRangeSum;
            // The same text as the first time state's Name. If the lookup finds no match, this
            // field gets whatever Getguidstatenamee returns in that case.
            m_AttendanceParamNode4.m_DependOnTimeState = DataAccess.TimeState.Getguidstatenamee("عمل مطلوب");
            m_AttendanceParamNode4.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode4.m_LenientCount = 0;
            m_AttendanceParamNode4.m_Maximum = 0;
            m_AttendanceParamNode4.m_CondDayCount = 0;

            m_AttendanceParamNode4.m_Visible = 1;
            m_AttendanceParamNode4.m_CondType = DayParam.No;
            m_AttendanceParamNode4.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode4.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode4.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode4.m_Around = DayParam.Presence;
            m_AttendanceParamNode4.m_CalcToNow = 1;
            m_AttendanceParamNode4.m_CondStyle = -1;
            m_AttendanceParamNode4.m_Accumulative = 0;
            m_AttendanceParamNode4.m_AccumYearly = 0;

            m_AttendanceParamNode4.m_Nigative = 0;

            System.Guid guid_node4 = System.Guid.NewGuid();
            m_AttendanceParamNode4.guidNode = guid_node4;

            // Levels again come from GetParamLevels, unlike the delay-day parameters that follow,
            // which set explicit ranges.
            paramLevelNodes4 = AttendanceParamValueLevelDataclass.GetParamLevels(guid_node4, guid_ct_dawam);

            /*إدخال شروط لحقل دقائق تأخر*/

            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode4, m_AttendanceParamNodeOp4, guid_ct_dawam, paramLevelNodes4, null);

            /*إدخال دقائق تأخر في قانون مقبول (لا يهم نوعه)*/

            long flagValueDependOn4 = 32764;
            // Zero goes in the first argument position, as for parameters 5 to 9.
            long flags4 = 0;
            // 32764 is the second argument here. It is 4096 larger than the 28668 used by the next
            // three parameters, and 4096 is the final FlagValue of the twelfth time state.
            DataAccess.AttendanceParamDetailData.InsertParamState(flags4, flagValueDependOn4, guid_node4, guid_ct_dawam);

            /*ادخال حقل تأخر أكتر من 60 دقيقة*/

            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp5 = new AttendanceParamData.OperatorParamCollection();

            // Fifth parameter: days with delay over 60 minutes. It uses InRangeSum with ValueType
            // 1 and the same name-based state dependency as parameter 4.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode5 = new AttendanceParamData.AttendanceParamNode();
            ParamLevelNode[] paramLevelNodes5 = new ParamLevelNode[100];
            m_AttendanceParamNode5.codeNode = "11";
            m_AttendanceParamNode5.nameNode = "أيام تأخر أكتر من 60 دقيقة";
            m_AttendanceParamNode5.latinNameNode = "Delay over 60 m";
            m_AttendanceParamNode5.shortNameNode = "11";
            m_AttendanceParamNode5.latinSHortNameNode = "";
            m_AttendanceParamNode5.guidNode = System.Guid.NewGuid();
            m_AttendanceParamNode5.Type = 1;
            m_AttendanceParamNode5.ValueType = 1;
            m_AttendanceParamNode5.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.InRangeSum;
            // Same name lookup as parameter 4, so renaming the first time state affects both.
            m_AttendanceParamNode5.m_DependOnTimeState = DataAccess.TimeState.Getguidstatenamee("عمل مطلوب");
            m_AttendanceParamNode5.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode5.m_LenientCount = 0;
            m_AttendanceParamNode5.m_Maximum = 0;
            m_AttendanceParamNode5.m_CondDayCount = 0;
            m_AttendanceParamNode5.m_Visible = 1;
            m_AttendanceParamNode5.m_CondType = DayParam.No;
            m_AttendanceParamNode5.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode5.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode5.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode5.m_Around = DayParam.Presence;
            m_AttendanceParamNode5.m_CalcToNow = 1;
            m_AttendanceParamNode5.m_CondStyle = -1;
            m_AttendanceParamNode5.m_Accumulative = 0;
            m_AttendanceParamNode5.m_AccumYearly = 0;
            m_AttendanceParamNode5.m_Nigative = 0;

            // The level ParentGUID values below must equal this GUID to attach to the node. They
            // use guid_node5, not the discarded first guidNode.
            System.Guid guid_node5 = System.Guid.NewGuid();
            m_AttendanceParamNode5.guidNode = guid_node5;

            // Replaces the placeholder with exactly two levels covering 0–60 and 61–6000000. Each
            // level pairs a range with a Value. For example, an input of 75 lies in 61–6000000,
            // whose Value is 1, while 45 lies in 0–60, whose Value is 0.
            paramLevelNodes5 = new ParamLevelNode[2];

            // First level: from 0 to 60, Value 0.
            paramLevelNodes5[0] = new ParamLevelNode();
            paramLevelNodes5[0].FromValue = 0;
            paramLevelNodes5[0].GUID = Guid.NewGuid();
            paramLevelNodes5[0].ParentGUID = guid_node5;
            paramLevelNodes5[0].ToValue = 60;
            paramLevelNodes5[0].Value = 0;

            // Second level: from 61 upward, Value 1. Its ToValue is set far above the first
            // level's to close the range.
            paramLevelNodes5[1] = new ParamLevelNode();
            paramLevelNodes5[1].FromValue = 61;
            paramLevelNodes5[1].GUID = Guid.NewGuid();
            paramLevelNodes5[1].ParentGUID = guid_node5;
            paramLevelNodes5[1].ToValue = 6000000;
            paramLevelNodes5[1].Value = 1;            

            // The hand-built two-level array is passed in place of a GetParamLevels result.
            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode5, m_AttendanceParamNodeOp5, guid_ct_dawam, paramLevelNodes5, null);

            /*إدخال تأخر أكتر من 60 دقيقة في كل الأيام و تكون القيمة = دقائق تأخر*/

            long flagValueDependOn5 = 28668; //الكل ما عدا التعطيل والتأشير والشكر
            // Zero first and 28668 second. 28668 is shared with parameters 6, 7 and 8, and 28670
            // (2 higher) is used by parameter 9.
            long flags5 = 0;
            DataAccess.AttendanceParamDetailData.InsertParamState(flags5, flagValueDependOn5, guid_node5, guid_ct_dawam);

            /*ادخال حقل تأخر بين 30 و 60 دقيقة*/

            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp6 = new AttendanceParamData.OperatorParamCollection();

            // Sixth parameter: days with delay between 30 and 60 minutes, built the same way as
            // parameter 5 but with three levels.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode6 = new AttendanceParamData.AttendanceParamNode();
            ParamLevelNode[] paramLevelNodes6 = new ParamLevelNode[100];

            m_AttendanceParamNode6.codeNode = "12";
            m_AttendanceParamNode6.nameNode = "أيام تأخر أكتر من 30 وأقل من 60 ";
            m_AttendanceParamNode6.latinNameNode = "Delay between 30 and 60 once";
            m_AttendanceParamNode6.shortNameNode = "12";
            m_AttendanceParamNode6.latinSHortNameNode = "";
            m_AttendanceParamNode6.guidNode = System.Guid.NewGuid();
            m_AttendanceParamNode6.Type = 1;
            m_AttendanceParamNode6.ValueType = 1;
            m_AttendanceParamNode6.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.InRangeSum;
            // Depends on the first time state by the same name lookup.
            m_AttendanceParamNode6.m_DependOnTimeState = DataAccess.TimeState.Getguidstatenamee("عمل مطلوب");
            m_AttendanceParamNode6.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode6.m_LenientCount = 0;
            m_AttendanceParamNode6.m_Maximum = 0;
            m_AttendanceParamNode6.m_CondDayCount = 0;
            m_AttendanceParamNode6.m_Visible = 1;
            m_AttendanceParamNode6.m_CondType = DayParam.No;
            m_AttendanceParamNode6.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode6.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode6.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode6.m_Around = DayParam.Presence;
            m_AttendanceParamNode6.m_CalcToNow = 1;
            m_AttendanceParamNode6.m_CondStyle = -1;
            m_AttendanceParamNode6.m_Accumulative = 0;
            m_AttendanceParamNode6.m_AccumYearly = 0;
            m_AttendanceParamNode6.m_Nigative = 0;

            System.Guid guid_node6 = System.Guid.NewGuid();
            m_AttendanceParamNode6.guidNode = guid_node6;

            // Three levels: 0–30 gives 0, 31–59 gives 1, and 60 upward gives 0 again. For example,
            // 45 maps to 1, while 20 and 60 both map to 0, so only the middle band counts.
            paramLevelNodes6 = new ParamLevelNode[3];
            paramLevelNodes6[0] = new ParamLevelNode();
            paramLevelNodes6[0].FromValue = 0;
            paramLevelNodes6[0].GUID = Guid.NewGuid();
            paramLevelNodes6[0].ParentGUID = guid_node6;
            paramLevelNodes6[0].ToValue = 30;
            paramLevelNodes6[0].Value = 0;

            // The middle band, 31 to 59, is the only level with Value 1.
            paramLevelNodes6[1] = new ParamLevelNode();
            paramLevelNodes6[1].FromValue = 31;
            paramLevelNodes6[1].GUID = Guid.NewGuid();
            paramLevelNodes6[1].ParentGUID = guid_node6;
            paramLevelNodes6[1].ToValue = 59;
            paramLevelNodes6[1].Value = 1;

            // The top band starts at 60. Its ToValue, 6000000000000, is far larger than the bound
            // used in parameter 5.
            paramLevelNodes6[2] = new ParamLevelNode();
            paramLevelNodes6[2].FromValue = 60;
            paramLevelNodes6[2].GUID = Guid.NewGuid();
            paramLevelNodes6[2].ParentGUID = guid_node6;
            paramLevelNodes6[2].ToValue = 6000000000000;
            paramLevelNodes6[2].Value = 0;

            // Inserted with the explicit three-level array.
            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode6, m_AttendanceParamNodeOp6, guid_ct_dawam, paramLevelNodes6, null);

            /*إدخال تأخر أكتر من 30 وأقل من 60 دقيقة في كل الأيام و تكون القيمة = 1*/

            long flagValueDependOn6 = 28668; //الكل ما عدا التعطيل والتأشير والشكر
            long flags6 = 0;
            // Same argument pattern as parameter 5: zero first, 28668 second.
            DataAccess.AttendanceParamDetailData.InsertParamState(flags6, flagValueDependOn6, guid_node6, guid_ct_dawam);

            /*ادخال حقل دقائق خروج مبكر*/
            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp7 = new AttendanceParamData.OperatorParamCollection();

            // Seventh parameter: early-leave minutes. It uses OutRangeSum instead of InRangeSum,
            // ValueType 0, and the first time state as its dependency.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode7 = new AttendanceParamData.AttendanceParamNode();
            ParamLevelNode[] paramLevelNodes7 = new ParamLevelNode[100];
            m_AttendanceParamNode7.codeNode = "21";
            m_AttendanceParamNode7.nameNode = "دقائق خروج مبكر";
            m_AttendanceParamNode7.latinNameNode = "Going away";
            m_AttendanceParamNode7.shortNameNode = "21";
            m_AttendanceParamNode7.latinSHortNameNode = "";
            m_AttendanceParamNode7.guidNode = System.Guid.NewGuid();
            m_AttendanceParamNode7.Type = 1;
            m_AttendanceParamNode7.ValueType = 0;
            // OutRangeSum is shared only with the next parameter. The delay parameters use
            // InRangeSum.
            m_AttendanceParamNode7.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.OutRangeSum;
            m_AttendanceParamNode7.m_DependOnTimeState = DataAccess.TimeState.Getguidstatenamee("عمل مطلوب");
            m_AttendanceParamNode7.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode7.m_LenientCount = 0;
            m_AttendanceParamNode7.m_Maximum = 0;
            m_AttendanceParamNode7.m_CondDayCount = 0;

            m_AttendanceParamNode7.m_Visible = 1;
            m_AttendanceParamNode7.m_CondType = DayParam.No;
            m_AttendanceParamNode7.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode7.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode7.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode7.m_Around = DayParam.Presence;
            m_AttendanceParamNode7.m_CalcToNow = 1;
            m_AttendanceParamNode7.m_CondStyle = -1;
            m_AttendanceParamNode7.m_Accumulative = 0;
            m_AttendanceParamNode7.m_AccumYearly = 0;

            m_AttendanceParamNode7.m_Nigative = 0;

            System.Guid guid_node7 = System.Guid.NewGuid();
            m_AttendanceParamNode7.guidNode = guid_node7;

            // Levels come from GetParamLevels, as they do for the delay-minutes parameter.
            paramLevelNodes7 = AttendanceParamValueLevelDataclass.GetParamLevels(guid_node7, guid_ct_dawam);

            /*إدخال شروط لحقل دقائق خروج مبكر*/

            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode7, m_AttendanceParamNodeOp7, guid_ct_dawam, paramLevelNodes7, null);

            /*إدخال دقائق خروج مبكر في كل الأيام*/

            long flagValueDependOn7 = 28668;
            // Zero first and 28668 second, like parameters 5, 6 and 8.
            long flags7 = 0;
            DataAccess.AttendanceParamDetailData.InsertParamState(flags7, flagValueDependOn7, guid_node7, guid_ct_dawam);

            /*ادخال حقل خروج مبكر أكتر من 30*/

            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp8 = new AttendanceParamData.OperatorParamCollection();

            // Eighth parameter: days with early leave over 30 minutes. It uses OutRangeSum with
            // two explicit levels.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode8 = new AttendanceParamData.AttendanceParamNode();
            ParamLevelNode[] paramLevelNodes8 = new ParamLevelNode[100];
            m_AttendanceParamNode8.codeNode = "22";
            m_AttendanceParamNode8.nameNode = "أيام خروج مبكر أكتر من 30";
            m_AttendanceParamNode8.latinNameNode = "Going away once";
            m_AttendanceParamNode8.shortNameNode = "22";
            m_AttendanceParamNode8.latinSHortNameNode = "";
            m_AttendanceParamNode8.guidNode = System.Guid.NewGuid();
            m_AttendanceParamNode8.Type = 1;
            m_AttendanceParamNode8.ValueType = 1;
            m_AttendanceParamNode8.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.OutRangeSum;
            m_AttendanceParamNode8.m_DependOnTimeState = DataAccess.TimeState.Getguidstatenamee("عمل مطلوب");
            m_AttendanceParamNode8.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode8.m_LenientCount = 0;
            m_AttendanceParamNode8.m_Maximum = 0;
            m_AttendanceParamNode8.m_CondDayCount = 0;

            m_AttendanceParamNode8.m_Visible = 1;
            m_AttendanceParamNode8.m_CondType = DayParam.No;
            m_AttendanceParamNode8.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode8.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode8.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode8.m_Around = DayParam.Presence;
            m_AttendanceParamNode8.m_CalcToNow = 1;
            m_AttendanceParamNode8.m_CondStyle = -1;
            m_AttendanceParamNode8.m_Accumulative = 0;
            m_AttendanceParamNode8.m_AccumYearly = 0;

            m_AttendanceParamNode8.m_Nigative = 0;

            System.Guid guid_node8 = System.Guid.NewGuid();
            m_AttendanceParamNode8.guidNode = guid_node8;

            // Two levels: 0–30 gives 0, and 31–600000000 gives 1. For example, 45 falls in the
            // second range and yields 1.
            paramLevelNodes8 = new ParamLevelNode[2];
            paramLevelNodes8[0] = new ParamLevelNode();
            paramLevelNodes8[0].FromValue = 0;
            paramLevelNodes8[0].GUID = Guid.NewGuid();
            paramLevelNodes8[0].ParentGUID = guid_node8;
            paramLevelNodes8[0].ToValue = 30;
            paramLevelNodes8[0].Value = 0;

            // The upper level starts at 31, the same lower bound as the middle delay band in
            // parameter 6.
            paramLevelNodes8[1] = new ParamLevelNode();
            paramLevelNodes8[1].FromValue = 31;
            paramLevelNodes8[1].GUID = Guid.NewGuid();
            paramLevelNodes8[1].ParentGUID = guid_node8;
            paramLevelNodes8[1].ToValue = 600000000;
            paramLevelNodes8[1].Value = 1;

            // Inserted with the explicit two-level array.
            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode8, m_AttendanceParamNodeOp8, guid_ct_dawam, paramLevelNodes8, null);

            /*إدخال آخر أكتر من 30 في كل الأيام و تكون القيمة 1*/

            long flagValueDependOn8 = 28668;
            // Zero first and 28668 second.
            long flags8 = 0;
            DataAccess.AttendanceParamDetailData.InsertParamState(flags8, flagValueDependOn8, guid_node8, guid_ct_dawam);

            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp9 = new AttendanceParamData.OperatorParamCollection();

            // Ninth parameter: single-log days. It uses NoCalc with three explicit levels and no
            // dependent time state.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode9 = new AttendanceParamData.AttendanceParamNode();
            ParamLevelNode[] paramLevelNodes9 = new ParamLevelNode[100];
            m_AttendanceParamNode9.codeNode = "23";
            m_AttendanceParamNode9.nameNode = "أيام بصمة واحدة خارج الدوام";
            m_AttendanceParamNode9.latinNameNode = "One Att log in day once";
            m_AttendanceParamNode9.shortNameNode = "23";
            m_AttendanceParamNode9.latinSHortNameNode = "";
            m_AttendanceParamNode9.guidNode = System.Guid.NewGuid();
            m_AttendanceParamNode9.Type = 1;
            m_AttendanceParamNode9.ValueType = 1;
            // NoCalc is also used by the two hour parameters that follow, which take their levels
            // from GetParamLevels instead.
            m_AttendanceParamNode9.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.NoCalc;
            m_AttendanceParamNode9.m_DependOnTimeState = System.Guid.Empty;
            m_AttendanceParamNode9.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode9.m_LenientCount = 0;
            m_AttendanceParamNode9.m_Maximum = 0;
            m_AttendanceParamNode9.m_CondDayCount = 0;

            m_AttendanceParamNode9.m_Visible = 1;
            m_AttendanceParamNode9.m_CondType = DayParam.No;
            m_AttendanceParamNode9.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode9.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode9.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode9.m_Around = DayParam.Presence;
            m_AttendanceParamNode9.m_CalcToNow = 1;
            m_AttendanceParamNode9.m_CondStyle = -1;
            m_AttendanceParamNode9.m_Accumulative = 0;
            m_AttendanceParamNode9.m_AccumYearly = 0;
            m_AttendanceParamNode9.m_Nigative = 0;

            System.Guid guid_node9 = System.Guid.NewGuid();
            m_AttendanceParamNode9.guidNode = guid_node9;

            // Three levels: 0–4 gives 0, exactly 5 gives 1, and 6 upward gives 0. Only an input of
            // 5 yields Value 1.
            paramLevelNodes9 = new ParamLevelNode[3];
            paramLevelNodes9[0] = new ParamLevelNode();
            paramLevelNodes9[0].FromValue = 0;
            paramLevelNodes9[0].GUID = Guid.NewGuid();
            paramLevelNodes9[0].ParentGUID = guid_node9;
            paramLevelNodes9[0].ToValue = 4;
            paramLevelNodes9[0].Value = 0;

            // FromValue and ToValue are both 5, so this level covers a single value.
            paramLevelNodes9[1] = new ParamLevelNode();
            paramLevelNodes9[1].FromValue = 5;
            paramLevelNodes9[1].GUID = Guid.NewGuid();
            paramLevelNodes9[1].ParentGUID = guid_node9;
            paramLevelNodes9[1].ToValue = 5;
            paramLevelNodes9[1].Value = 1;

            // The top level starts at 6, directly after the single-value level.
            paramLevelNodes9[2] = new ParamLevelNode();
            paramLevelNodes9[2].FromValue = 6;
            paramLevelNodes9[2].GUID = Guid.NewGuid();
            paramLevelNodes9[2].ParentGUID = guid_node9;
            paramLevelNodes9[2].ToValue = 600000000000;
            paramLevelNodes9[2].Value = 0;

            // Inserted with the explicit three-level array.
            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode9, m_AttendanceParamNodeOp9, guid_ct_dawam, paramLevelNodes9, null);

            /*إدخال أيام بصمة واحدة في كل الأيام و تكون القيمة  1*/
            long flagValueDependOn9 = 28670;
            // Zero first and 28670 second. 28670 is 28668 plus 2, and 2 is the final FlagValue of
            // the first time state.
            long flags9 = 0;
            DataAccess.AttendanceParamDetailData.InsertParamState(flags9, flagValueDependOn9, guid_node9, guid_ct_dawam);

            /*إدخال حقل الساعات المطلوبة*/
            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp10 = new AttendanceParamData.OperatorParamCollection();

            // Tenth parameter: required worked hours. It uses NoCalc, ValueType 0, no dependent
            // state, and levels from GetParamLevels.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode10 = new AttendanceParamData.AttendanceParamNode();
            ParamLevelNode[] paramLevelNodes10 = new ParamLevelNode[100];
            m_AttendanceParamNode10.codeNode = "31";
            m_AttendanceParamNode10.nameNode = "ساعات الدوام المطلوب";
            m_AttendanceParamNode10.latinNameNode = "Req Worked Hour";
            m_AttendanceParamNode10.shortNameNode = "31";
            m_AttendanceParamNode10.latinSHortNameNode = "";
            m_AttendanceParamNode10.guidNode = System.Guid.NewGuid();
            m_AttendanceParamNode10.Type = 1;
            m_AttendanceParamNode10.ValueType = 0;
            m_AttendanceParamNode10.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.NoCalc;
            m_AttendanceParamNode10.m_DependOnTimeState = System.Guid.Empty;
            m_AttendanceParamNode10.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode10.m_LenientCount = 0;
            m_AttendanceParamNode10.m_Maximum = 0;
            m_AttendanceParamNode10.m_CondDayCount = 0;

            m_AttendanceParamNode10.m_Visible = 1;
            m_AttendanceParamNode10.m_CondType = DayParam.No;
            m_AttendanceParamNode10.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode10.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode10.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode10.m_Around = DayParam.Presence;
            m_AttendanceParamNode10.m_CalcToNow = 1;
            m_AttendanceParamNode10.m_CondStyle = -1;
            m_AttendanceParamNode10.m_Accumulative = 0;
            m_AttendanceParamNode10.m_AccumYearly = 0;
            m_AttendanceParamNode10.m_Nigative = 0;

            System.Guid guid_node10 = System.Guid.NewGuid();
            m_AttendanceParamNode10.guidNode = guid_node10;

            // Same lookup-based levels as the other hour parameter.
            paramLevelNodes10 = AttendanceParamValueLevelDataclass.GetParamLevels(guid_node10, guid_ct_dawam);

            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode10, m_AttendanceParamNodeOp10, guid_ct_dawam, paramLevelNodes10, null);

            /*إدخال حقل الساعات المطلوبة في يوم عمل مطلوب و تكون القيمة = عدد الساعات الفعلي بالاداء لهذا اليوم*/
            long flagValueDependOn10 = 0;
            // 2 goes in the first argument position, and 2 is the final FlagValue of the first
            // time state. Zero goes second.
            long flags10 = 2;
            DataAccess.AttendanceParamDetailData.InsertParamState(flags10, flagValueDependOn10, guid_node10, guid_ct_dawam);

            DataAccess.AttendanceParamData.OperatorParamCollection m_AttendanceParamNodeOp11 = new AttendanceParamData.OperatorParamCollection();

            // Eleventh parameter: actual worked hours. It is set up like the tenth; only the code,
            // names and the first InsertParamState argument differ.
            DataAccess.AttendanceParamData.AttendanceParamNode m_AttendanceParamNode11 = new DataAccess.AttendanceParamData.AttendanceParamNode();
            ParamLevelNode[] paramLevelNodes11 = new ParamLevelNode[100];
            m_AttendanceParamNode11.codeNode = "32";
            m_AttendanceParamNode11.nameNode = "ساعات الداوم الفعلي ";
            m_AttendanceParamNode11.latinNameNode = "Actual worked hour";
            m_AttendanceParamNode11.shortNameNode = "32";
            m_AttendanceParamNode11.latinSHortNameNode = "";
            m_AttendanceParamNode11.guidNode = System.Guid.NewGuid();
            m_AttendanceParamNode11.Type = 1;
            m_AttendanceParamNode11.ValueType = 0;
            m_AttendanceParamNode11.CalcType = DataAccess.AttendanceParamData.ParamNodeCalcType.NoCalc;
            m_AttendanceParamNode11.m_DependOnTimeState = System.Guid.Empty;
            m_AttendanceParamNode11.m_Lenient = DayParam.NoLenient;
            m_AttendanceParamNode11.m_LenientCount = 0;
            m_AttendanceParamNode11.m_Maximum = 0;
            m_AttendanceParamNode11.m_CondDayCount = 0;

            m_AttendanceParamNode11.m_Visible = 1;
            m_AttendanceParamNode11.m_CondType = DayParam.No;
            m_AttendanceParamNode11.m_CondParam = System.Guid.Empty;
            m_AttendanceParamNode11.m_ArroundParam = System.Guid.Empty;
            m_AttendanceParamNode11.m_AroundType = DayParam.AtInside;
            m_AttendanceParamNode11.m_Around = DayParam.Presence;
            m_AttendanceParamNode11.m_CalcToNow = 1;
            m_AttendanceParamNode11.m_CondStyle = -1;
            m_AttendanceParamNode11.m_Accumulative = 0;
            m_AttendanceParamNode11.m_AccumYearly = 0;
            m_AttendanceParamNode11.m_Nigative = 0;

            System.Guid guid_node11 = System.Guid.NewGuid();
            m_AttendanceParamNode11.guidNode = guid_node11;

            // Levels come from GetParamLevels with this node's GUID.
            paramLevelNodes11 = AttendanceParamValueLevelDataclass.GetParamLevels(guid_node11, guid_ct_dawam);

            DataAccess.AttendanceParamData.InsertAddendanceParam(m_AttendanceParamNode11, m_AttendanceParamNodeOp11, guid_ct_dawam, paramLevelNodes11, null);

            /*إدخال حقل عدد ساعات الأداء في يوم عمل و تكون القيمة = عدد الساعات الفعلي بالاداء لهذا اليوم*/
            long flagValueDependOn11 = 0;
            // 1 goes in the first argument position. No time state in fillTimeState has FlagValue
            // 1, because the lowest there is 2.
            long flags11 = 1;
            DataAccess.AttendanceParamDetailData.InsertParamState(flags11, flagValueDependOn11, guid_node11, guid_ct_dawam);
        }

        #endregion Fill default Attendance Parameter

        #region Fill default ReportTemplate

        /// <summary>
        /// The body is empty, so this configuration adds no report templates and changes nothing
        /// when called.
        /// </summary>
        public override void fillReportTemplet()
        {
        }

        #endregion Fill default ReportTemplate
    }
}
