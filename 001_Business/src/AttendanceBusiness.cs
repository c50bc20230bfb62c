/*
 * Moves attendance timetables, time states and calculation parameters between DataTables from the
 * DataAccess layer and typed in-memory objects. Each top-level method opens its own data access
 * object in a using block, makes one or a few calls and disposes it, so no connection or cache is
 * shared between calls. The nested AttendanceData class turns sector and separator rows into
 * ActiveState lists in ReadFromDataSet, and WriteToDataSet turns them back into a three-table
 * DataSet. The time-state and parameter loaders map rows into TimeState and Param objects, filling
 * missing Latin names and applying the right-to-left flag read from DataAccess.BaseClass.m_RToL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataAccess;
using System.Data;

namespace Business
{
    /// <summary>
    /// Declares no fields of its own; the nested types carry all state, and instance methods talk
    /// to the data layer through short-lived objects they create themselves.
    /// </summary>
    public class AttendanceBusiness:BaseClass
    {


        //<DEPRICATED>
        public class StandardTimeState
        {
            public const long None = 0;
            /// <summary>
            /// Unlike None, this is a static field rather than a const, so its value of 1 can be
            /// reassigned at run time and is read at run time rather than inlined into callers.
            /// </summary>
            public static long Actual_Work=1;
        }

        public void get()
        {
            
        }

        //<DEPRICATED> هو القطاع الذي سيعتمد عليه الجدول المقدم من طرفي
        public class Sector
        {
            /// <summary>
            /// -1 marks a bound that has not been set; every Sector built in ReadFromDataSet
            /// overwrites both Start and End before it is stored.
            /// </summary>
            public int Start=-1;
            public int End = -1;
        }
        public class SectorCollection : System.Collections.CollectionBase
        {
            /// <summary>
            /// Casts with "as", so a slot holding anything other than a Sector reads back as null
            /// rather than throwing; Add and the setter only accept Sector.
            /// </summary>
            public AttendanceBusiness.Sector this[int index]
            {
                get { return List[index] as AttendanceBusiness.Sector; }
                set { List[index] = value; }
            }

            /// <summary>
            /// Returns the zero-based position at which the item was appended, as reported by the
            /// underlying IList.
            /// </summary>
            public int Add(AttendanceBusiness.Sector item)
            {
                return List.Add(item);
            }
        }

        public class ActiveState
        {
            /// <summary>
            /// Holds one STATUS value from the sector table; the sectors below are the Begin/End
            /// ranges that ReadFromDataSet collected under that status.
            /// </summary>
            public long state;
            public SectorCollection sectors = new SectorCollection();
        }

        public class ActiveStateCollection : System.Collections.CollectionBase
        {
           // <DEPRICATED> هي حالة كل قطاع وعدد القطاعات المفصولة بينها
            public ActiveState this[int index]
            {
                get { return List[index] as ActiveState; }
                set { List[index] = value; }
            }
            public int Add(ActiveState item)
            {
                return List.Add(item);
            }
        }



        /// <summary>
        /// In-memory form of one attendance timetable: header values, a list of ActiveState entries
        /// keyed by status, and a list of separator positions.
        /// </summary>
        public class AttendanceData
        {
            //<DEPRICATED>
            public int PartInHour = 4;
            /// <summary>
            /// These defaults apply until ReadFromDataSet overwrites PartInHour, startDay and
            /// dayCount from the first attendance row; startHour and hourCount are neither read nor
            /// written by ReadFromDataSet or WriteToDataSet.
            /// </summary>
            public int startDay = 1;
            public int startHour;
            public int dayCount = 7;
            public int hourCount = 24;

            public ActiveStateCollection states = new ActiveStateCollection();
            /// <summary>
            /// Reloaded in full by ReadFromDataSet and written out as the third table by
            /// WriteToDataSet.
            /// </summary>
            public DataAccess.AttendanceData.SeparateCollection m_Separates = new DataAccess.AttendanceData.SeparateCollection();

            // <DEPRICATED> تغذي كائن الحضور بداخله بمعلوماته المهمة الموجودة في كائن الداتا المقدمة من طرفي
            public void ReadFromDataSet(DataTable attendance, DataTable sectors,DataTable separate)
            {
                // The attendance table must hold at least one row; Rows[0] throws when it is
                // empty, and only that first row is read.
                DataRow r = attendance.Rows[0];
                this.PartInHour = (int)r["PartInHour"];
                this.startDay = (int)r["StartDay"];
                this.dayCount = (int)r["DayCount"];
                // state holds the previous row's status, j the index in states of the entry being
                // filled, and stateFound whether that entry exists, so runs of rows with the same
                // status reuse one entry without searching again.
                long state = 0;
                int j = 0;
                bool stateFound = false;
                foreach (DataRow r2 in sectors.Rows)
                {
                    // Only a status change triggers a search; when this row repeats the previous
                    // status, j and stateFound keep their values from the last row.
                    if (Convert.ToInt64(r2["STATUS"]) != state)
                    {
                        stateFound = false;
                        j = 0;
                        j = 0;
                        // When no entry matches, the loop exits with j equal to states.Count,
                        // which is exactly the index the new ActiveState receives below.
                        for (; j < states.Count; j++)
                        {
                            if (states[j].state == Convert.ToInt64(r2["STATUS"]))
                            {
                                stateFound = true;
                                break;
                            }
                        }
                    }
                    // Example: states holds statuses 5 and 7 and the row has status 9; the search
                    // ends at j = 2, the new entry is appended at index 2, and states[j] then
                    // refers to it.
                    if (!stateFound)
                    {
                        ActiveState a = new ActiveState();
                        a.state = Convert.ToInt64(r2["STATUS"]);
                        states.Add(a);
                        stateFound = true;
                    }
                    Sector sector = new Sector();
                    // An End below Begin is treated as a range that wraps past the end of the
                    // grid. With dayCount 7, Begin 2000 and End 100, the row becomes two sectors,
                    // [2000, 2016] (7 * 24 * 12 = 2016) and [0, 100], both stored under states[j].
                    if (Convert.ToInt32(r2["End"]) < Convert.ToInt32(r2["Begin"]))
                    {
                        sector.Start = Convert.ToInt32(r2["Begin"]);
                        sector.End = this.dayCount * 24 * 12;
                        this.states[j].sectors.Add(sector);

                        ActiveState a = new ActiveState();
                        a.state = Convert.ToInt64(r2["STATUS"]);
                        states.Add(a);

                        sector = new Sector();
                        sector.Start = 0;
                        sector.End = Convert.ToInt32(r2["End"]);
                        this.states[j].sectors.Add(sector);
                        // Remembering this status lets the next row with the same status skip the
                        // search at the top of the loop.
                        state = this.states[j].state;
                    }
                    else
                    {
                        // Ordinary case: Begin 40 and End 100 become one sector [40, 100] under
                        // the current status.
                        sector.Start = Convert.ToInt32(r2["Begin"]);
                        sector.End = Convert.ToInt32(r2["End"]);
                        this.states[j].sectors.Add(sector);
                        state = this.states[j].state;
                    }

                }
                // Cleared first so that reading again replaces the separator list instead of
                // adding to it; each row contributes only its Position value.
                m_Separates.Clear();
                foreach (DataRow s in separate.Rows)
                {
                    DataAccess.AttendanceData.Separate sep = new DataAccess.AttendanceData.Separate();
                    sep.position = Convert.ToInt32(s["Position"]);
                    m_Separates.Add(sep);
                }


            }
            //<DEPRICATED>
            public DataSet WriteToDataSet(Guid g)
            {
                // Tables are added in a fixed order, card table at index 0, detail at 1,
                // separators at 2, and the rows below are written by those indexes, so the order
                // of the Tables.Add calls must stay as it is.
                DataSet ds = new DataSet();

                using (DataAccess.AttendanceData.AttendanceSysData att = new DataAccess.AttendanceData.AttendanceSysData())
                {
                   DataSet _card =  att.GetCard(g);
                   if (ds.Tables.Count == 0)
                   {
                       ds.Tables.Add(_card.Tables[0].Copy());
                   }
                }
                // One detail Guid is generated to fetch the detail and separator table schemas;
                // each sector row written below gets its own new Guid.
                Guid detailGuid = Guid.NewGuid();
                // Supplies the table at index 1, whose rows are the sector rows built below.
                using (DataAccess.AttendanceData.AttendanceSysDetailData detail = new DataAccess.AttendanceData.AttendanceSysDetailData())
                {
                   DataSet _card = detail.GetCard(detailGuid);
                   ds.Tables.Add(_card.Tables[0].Copy());
                }
                

                //AttSysTime
                DataRow main = ds.Tables[0].NewRow();
                // Writes the header row under the caller's Guid g, which every sector and
                // separator row also carries as ParentGuid.
                main["Guid"] = g;
                main["PartInHour"] = this.PartInHour;
                main["StartDay"] = this.startDay;
                main["DayCount"] = this.dayCount;
                ds.Tables[0].Rows.Add(main);
                // Numbering runs across all states, so sector rows are numbered 1..N in the order
                // of states and then of sectors within each state, not restarting per state.
                int num = 0;
                foreach (ActiveState state in states)
                {

                    long s = state.state;
                    foreach(AttendanceBusiness.Sector se in state.sectors)
                    {
                        // One row per sector, with Status taken from the ActiveState that owns the
                        // sector rather than from the sector itself.
                        DataRow daily = ds.Tables[1].NewRow();
                        daily["Guid"] = Guid.NewGuid();
                        daily["ParentGuid"] = g;
                        daily["Number"] = ++num;
                        daily["Status"] = s;
                        daily["Begin"] = se.Start;
                        daily["End"] = se.End;
                        ds.Tables[1].Rows.Add(daily);
                    }


                }

                //AttSysSeparate

                DataSet dsSeparates = new DataSet();
                // Schema for the separator table is read with the same detailGuid used for the
                // detail table and is copied in as table index 2.
                dsSeparates = DataAccess.DbTools.GetRec("AttSysSeparate", detailGuid);
                ds.Tables.Add(dsSeparates.Tables[0].Copy());

                // Separator numbering restarts at 1, independent of the sector numbering above.
                num = 0;
                foreach (DataAccess.AttendanceData.Separate sep in m_Separates)
                {

                    DataRow daily = ds.Tables[2].NewRow();
                    // Like sector rows, each separator row gets its own new Guid.
                    daily["Guid"] = Guid.NewGuid();
                    daily["ParentGuid"] = g;
                    daily["Number"] = ++num;
                    daily["Position"] = sep.position;
                    ds.Tables[2].Rows.Add(daily);
                }

                // Returns header, sector and separator tables ready to hand to the data layer;
                // nothing is saved here.
                return ds;
            }

            //</DEPRICATED>
            
        }
       //<DEPRICATED>
        public Guid InsertAttendance(DataTable attendance, DataTable sectors, DataTable Separate, DataTable classicSysTbl)
        {
            // Passes the four tables straight to the data layer and returns the Guid it reports;
            // the data access object is disposed as soon as the call returns.
            using (DataAccess.AttendanceData att = new DataAccess.AttendanceData())
            {
                return att.InsertAttendance(attendance, sectors, Separate, classicSysTbl);
            }
        }


        /// <summary>
        /// Same pass-through as InsertAttendance, but calls the data layer's update for the rows in
        /// the given tables.
        /// </summary>
        public Guid UpdateAttendance(DataTable attendance, DataTable sectors, DataTable Separate, DataTable classicSysTbl)
        {
            using (DataAccess.AttendanceData att = new DataAccess.AttendanceData())
            {
                return att.UpdateAttendance(attendance, sectors, Separate, classicSysTbl);
            }
        }


        /// <summary>
        /// Builds one DataSet for a timetable: the card tables for g followed by the detail list,
        /// the separator list and the classic-system table, appended in that order.
        /// </summary>
        public DataSet GetAttendance(Guid g)
        {
            DataSet ds = new DataSet();
            DataTable attTab = new DataTable();
            DataTable sectors = new DataTable();
            DataTable classicSysTbl = new DataTable();

            using (DataAccess.AttendanceData.AttendanceSysData gt = new DataAccess.AttendanceData.AttendanceSysData())
            {
                
                // All four reads happen inside one using block, so they use a single data access
                // object that is disposed before the tables are combined.
                ds = gt.GetCard(g);
                attTab = gt.GetDetailList(g);
                sectors = gt.GetSeparateList(g);
                classicSysTbl = gt.GetClassicSys(g);
               
            }


            try
            {
                // Copy gives each table a new instance with no owning DataSet, because ADO.NET
                // refuses to add a table that already belongs to another DataSet.
                ds.Tables.Add(attTab.Copy());
                ds.Tables.Add(sectors.Copy());
                ds.Tables.Add(classicSysTbl.Copy());
            }
            catch (Exception e)
            {
                throw e;
            }

            return ds;
        }




        /// <summary>
        /// Returns whatever the data layer reports for deleting the card with Guid g.
        /// </summary>
        public bool DeleteAttendance(Guid g)
        {
            using (DataAccess.AttendanceData.AttendanceSysData att = new DataAccess.AttendanceData.AttendanceSysData())
            {
                return att.DeleteCard(g);
            }
        }

        /// <summary>
        /// Returns the data layer's list table unchanged.
        /// </summary>
        public DataTable GetAttendanceSysList()
        {
            using (DataAccess.AttendanceData.AttendanceSysData att = new DataAccess.AttendanceData.AttendanceSysData())
            {
                return att.GetList();
            }
        }

        //<DEPRICATED>
        [Flags]
        public enum TimeStateType
        {
            /// <summary>
            /// As a Flags enum, Normal = 0 stands for no flags set; ActualWork is the single bit 1.
            /// </summary>
            Normal = 0,
            ActualWork = 1
        }

        /// <DEPRICATED>
        /// هو كائن يحتوي على جميع الحالات المعرفة في قاعدة البيانات 
        /// </DEPRICATED>
        public class TimeState
        {
            /// <summary>
            /// One time state as loaded from the database; the loaders below copy each column of
            /// the same name into these fields.
            /// </summary>
            public Guid GUID;
            public int Type;
            public int AttendanceParamStateType;
            public string Code;
            public string Name;
            public string LatinName;
            public long FlagValue;
            public int AColor;
            public int RColor;
            public int GColor;
            public int BColor;
            /// <summary>
            /// Defaults to true and none of the loaders in this class set it, so ToString returns
            /// Name unless a caller sets Arabic to false.
            /// </summary>
            public bool Arabic=true;

          
            public override string ToString()
            {
                // Name is used when Arabic is true or LatinName is empty; LatinName is used only
                // when Arabic is false and LatinName has text.
                if (Arabic ||
                    LatinName == "")
                    return Name;
                return LatinName;
            }
        }
        
        //<DEPRICATED>
        public class TimeStateCollection : System.Collections.CollectionBase
        {
            /// <summary>
            /// Casts with "as", so a slot holding anything other than a TimeState reads back as
            /// null.
            /// </summary>
            public TimeState this[int index]
            {
                get { return List[index] as TimeState; }
                set { List[index] = value; }
            }
            public int Add(TimeState item)
            {
                return List.Add(item);
            }
        }


        //<DEPRICATED>
        public AttendanceBusiness.TimeStateCollection GetTimeStateType0_1_2_3_4(bool WithActualWork)
        {
            // Loads all states from the data layer and keeps only the rows whose Type is 0 through
            // 4.
            AttendanceBusiness.TimeStateCollection finalList = new TimeStateCollection();
             using (DataAccess.AttendanceData.TimeStateData att = new DataAccess.AttendanceData.TimeStateData())
             {
                 DataTable tbl = att.GetList(WithActualWork);
                 foreach (DataRow r in tbl.Rows)
                 {
                     // A row with any other Type value is skipped and never becomes a TimeState.
                     if ((int)r["Type"] == 0 ||
                        (int)r["Type"] == 1 ||
                        (int)r["Type"] == 2 ||
                        (int)r["Type"] == 3 ||
                        (int)r["Type"] == 4)
                     {
                         TimeState state = new TimeState();
                         state.GUID = (Guid)r["GUID"];
                         state.Type = (int)r["Type"];
                         state.Code = (string)r["Code"];
                         state.Name = (string)r["Name"];
                         // DBNull.ToString() returns an empty string, so both a null and an empty
                         // LatinName fall back to Name.
                         if (r["LatinName"].ToString() != "")
                         {
                             state.LatinName = (string)r["LatinName"];
                         }
                         else
                         {
                             state.LatinName = (string)r["Name"];
                         }
                         // In left-to-right mode Name is replaced by the Latin name, so callers
                         // showing Name see the Latin text. Because of the fallback above, this is
                         // never empty when Name is set.
                         if (!DataAccess.BaseClass.m_RToL)
                         {
                             state.Name = state.LatinName;
                         }
                         // These are unboxing casts: the column must hold exactly a long or int,
                         // and a DBNull value throws InvalidCastException.
                         state.FlagValue = (long)r["FlagValue"];
                         state.AColor = (int)r["AColor"];
                         state.RColor = (int)r["RColor"];
                         state.GColor = (int)r["GColor"];
                         state.BColor = (int)r["BColor"];
                         finalList.Add(state);

                     }
                 }

                 return finalList;

             }
        

        }


        //<DEPRICATED>
        public AttendanceBusiness.TimeStateCollection GetTimeStateAllType(bool WithActualWork)
        {
            AttendanceBusiness.TimeStateCollection finalList = new TimeStateCollection();
            // Same mapping as GetTimeStateType0_1_2_3_4 but with no Type filter, so every row
            // returned by GetList becomes a TimeState.
            using (DataAccess.AttendanceData.TimeStateData att = new DataAccess.AttendanceData.TimeStateData())
            {
                DataTable tbl = att.GetList(WithActualWork);
                foreach (DataRow r in tbl.Rows)
                {
                    TimeState state = new TimeState();
                    state.GUID = (Guid)r["GUID"];
                    state.Type = (int)r["Type"];
                    state.Code = (string)r["Code"];
                    state.Name = (string)r["Name"];
                    if (r["LatinName"].ToString() != "")
                    {
                        state.LatinName = (string)r["LatinName"];
                    }
                    else
                    {
                        state.LatinName = (string)r["Name"];
                    }
                    if (!DataAccess.BaseClass.m_RToL)
                    {
                        state.Name = state.LatinName;
                    }
                    state.FlagValue = (long)r["FlagValue"];
                    state.AColor = (int)r["AColor"];
                    state.RColor = (int)r["RColor"];
                    state.GColor = (int)r["GColor"];
                    state.BColor = (int)r["BColor"];
                    finalList.Add(state);


                }

                return finalList;

            }


        }




        public AttendanceBusiness.TimeStateCollection GetTimeStatehorly(bool WithActualWork)
        {
            AttendanceBusiness.TimeStateCollection finalList = new TimeStateCollection();
            using (DataAccess.AttendanceData.TimeStateData att = new DataAccess.AttendanceData.TimeStateData())
            {
                DataTable tbl = att.GetList(WithActualWork);
                foreach (DataRow r in tbl.Rows)
                {
                    // Keeps only rows whose HourlyDaily column equals 1; the mapping that follows
                    // is the same as in the other time-state loaders.
                    if ((int)r["HourlyDaily"] == 1)
                    {
                        TimeState state = new TimeState();
                        state.GUID = (Guid)r["GUID"];
                        state.Type = (int)r["Type"];
                        state.Code = (string)r["Code"];
                        state.Name = (string)r["Name"];
                        if (r["LatinName"].ToString() != "")
                        {
                            state.LatinName = (string)r["LatinName"];
                        }
                        else
                        {
                            state.LatinName = (string)r["Name"];
                        }
                        if (!DataAccess.BaseClass.m_RToL)
                        {
                            state.Name = state.LatinName;
                        }
                        state.FlagValue = (long)r["FlagValue"];
                        state.AColor = (int)r["AColor"];
                        state.RColor = (int)r["RColor"];
                        state.GColor = (int)r["GColor"];
                        state.BColor = (int)r["BColor"];
                        finalList.Add(state);

                    }
                }

                return finalList;

            }


        }



        //<DEPRICATED>
        public AttendanceBusiness.TimeStateCollection GetTimeStatedaily(bool WithActualWork)
        {
            AttendanceBusiness.TimeStateCollection finalList = new TimeStateCollection();
            using (DataAccess.AttendanceData.TimeStateData att = new DataAccess.AttendanceData.TimeStateData())
            {
                DataTable tbl = att.GetList(WithActualWork);
                foreach (DataRow r in tbl.Rows)
                {
                    // Keeps only rows whose HourlyDaily column equals 2, the counterpart of the
                    // filter in GetTimeStatehorly.
                    if ((int)r["HourlyDaily"] == 2)
                    {
                        TimeState state = new TimeState();
                        state.GUID = (Guid)r["GUID"];
                        state.Type = (int)r["Type"];
                        state.Code = (string)r["Code"];
                        state.Name = (string)r["Name"];
                        if (r["LatinName"].ToString() != "")
                        {
                            state.LatinName = (string)r["LatinName"];
                        }
                        else
                        {
                            state.LatinName = (string)r["Name"];
                        }
                        if (!DataAccess.BaseClass.m_RToL)
                        {
                            state.Name = state.LatinName;
                        }
                        state.FlagValue = (long)r["FlagValue"];
                        state.AColor = (int)r["AColor"];
                        state.RColor = (int)r["RColor"];
                        state.GColor = (int)r["GColor"];
                        state.BColor = (int)r["BColor"];
                        finalList.Add(state);

                    }
                }

                return finalList;

            }


        }

        //<DEPRICATED>
        public long GetFirstActualWorkTimeState()
        {
            // Returns the data layer's value unchanged; the data access object is disposed right
            // after the call.
            using (DataAccess.AttendanceData.TimeStateData att = new DataAccess.AttendanceData.TimeStateData())
            {
                return att.GetFirstActualWorkTimeState();
            }
        }


        //AttendanceBusiness.Param
        //<DEPRICATED>
        public class Param
        {
            /// <summary>
            /// Defaults used when a Param is built without data: Type, m_Visible, m_CalcToNow and
            /// m_CondDayCount start at 1, the Guids at Guid.Empty and the strings empty.
            /// </summary>
            public Guid GUID = Guid.Empty;
            public string Code = "";
            public string Name = "";
            public string LatinName = "";
            public int Type = 1;
            public bool Arabic = true;
            public int ValueType;
            public int CalcType;
            public int m_Visible=1;
            public Guid m_CondParam = Guid.Empty;
            public bool m_HasPermision = true;
            public int m_CondType;
            public Guid m_DependOnTimeState = Guid.Empty;
            public int m_LenientMinutes;
            public int m_LenientCount;
            public DataAccess.AttendanceParamData.Around m_Around;
            public DataAccess.AttendanceParamData.AroundType m_AroundType;
            public int m_CalcToNow = 1;
            public int m_CondStyle;
            public int m_CondDayCount = 1;
            public int m_Maximum;
            public int m_Accumulative;
            public int m_AccumYearly;
            public int m_Nigative;
            public Guid m_ArroundParam = Guid.Empty;
            public long m_Options;
            /// <summary>
            /// Loans and RowResult_Value are not set by the constructor or by either GetParamsList
            /// overload, so they stay null until a caller assigns them.
            /// </summary>
            public ArrayList Loans;
            public TimeStateCollection RequireStates;
            public TimeStateCollection HostileStates;
            public double Result_Value;
            public double[] RowResult_Value;
            public CellIndexCollection Result_Cells;
            
            
            /// <summary>
            /// Creating the three collections here lets GetParamsList call Add on RequireStates and
            /// HostileStates without null checks.
            /// </summary>
            public Param()
            {
                RequireStates = new TimeStateCollection();
                HostileStates = new TimeStateCollection();
                Result_Cells = new CellIndexCollection();
              
            }
            public override string ToString()
            {
                if (Arabic ||
                    LatinName == "")
                    return Name;
                return LatinName;
            }
        }


        //<DEPRICATED>
        public class CellIndex
        {
            /// <summary>
            /// -1 is the value before any cell position is assigned.
            /// </summary>
            public int Index= -1;
        }



        //<DEPRICATED>
        public class CellIndexCollection : System.Collections.CollectionBase
        {
            public CellIndex this[int index]
            {
                get { return List[index] as CellIndex; }
                set { List[index] = value; }
            }
            public int Add(CellIndex item)
            {
                return List.Add(item);
            }
        }


        //<DEPRICATED>
        public class ParamCollection : System.Collections.CollectionBase
        {
            public AttendanceBusiness.Param this[int index]
            {
                get { return List[index] as AttendanceBusiness.Param; }
                set { List[index] = value; }
            }

            public int Add(AttendanceBusiness.Param item)
            {
                return List.Add(item);
            }
        }
        

        



       //<DEPRICATED>
        public class AttendanceParams
        {
            /// <summary>
            /// Created by the constructor, so a new AttendanceParams always has an empty, non-null
            /// list.
            /// </summary>
            public ParamCollection Params;

            public AttendanceParams()
            {
                Params = new ParamCollection();
            }

        }

       



        /// <summary>
        /// Builds fully populated Param objects for one calculation template, then loads each
        /// parameter's linked time states and sorts them into required or hostile lists.
        /// </summary>
        public AttendanceBusiness.AttendanceParams GetParamsList(Guid calcTemplateGUID)
        {
            AttendanceBusiness.AttendanceParams finalList = new AttendanceParams();

            using (DataAccess.AttendanceData.TimeStateData att = new DataAccess.AttendanceData.TimeStateData())
            {
                foreach (DataRow r in att.GetParamsList(calcTemplateGUID).Rows)
                {
                    AttendanceBusiness.Param param = new Param();
                    param.GUID = (Guid)r["GUID"];
                    // A null or empty Code becomes ""; unlike the time-state loaders, an empty
                    // LatinName stays "" and is not filled from Name.
                    if (r["Code"].ToString() != "")
                    {
                        param.Code = (string)r["Code"];
                    }
                    else
                    {
                        param.Code = "";
                    }
                    param.Name = (string)r["Name"];
                    if (r["LatinName"].ToString() != "")
                    {
                        param.LatinName = (string)r["LatinName"];
                    }
                    else
                    {
                        param.LatinName = "";
                    }
                    param.Type = (int)r["Type"];
                    param.ValueType = (int)r["ValueType"];
                    param.CalcType = (int)r["CalcType"];
                    param.m_Visible = (int)r["Visible"];
                    // Guid and int casts are unboxing casts, so these columns must be non-null and
                    // of exactly those types in every row.
                    param.m_CondParam = (Guid)r["CondParam"];
                    param.m_CondType = (int)r["CondType"];
                    param.m_DependOnTimeState = (Guid)r["DependOnTimeState"];
                    param.m_LenientMinutes = (int)r["LenientMinutes"];
                    param.m_LenientCount = (int)r["LenientCount"];
                    // Each stored int is cast straight to the enum, so a value with no named
                    // member is kept as a plain number instead of failing.
                    param.m_Around = (DataAccess.AttendanceParamData.Around)(int)r["Around"];
                    param.m_AroundType = (DataAccess.AttendanceParamData.AroundType)(int)r["AroundType"];
                    param.m_CalcToNow = (int)r["CalcToNow"];
                    param.m_CondStyle = (int)r["CondStyle"];
                    param.m_CondDayCount = (int)r["CondDayCount"];
                    param.m_Maximum = (int)r["Maximum"];
                    param.m_Accumulative = (int)r["Accumulative"];
                    param.m_AccumYearly = (int)r["AccumYearly"];
                    param.m_Nigative = (int)r["Nigative"];
                    param.m_ArroundParam = (Guid)r["ArroundParam"];
                    param.m_Options = (long)r["Options"];
                    // State rows are looked up with the template Guid from the row itself, not
                    // with the calcTemplateGUID argument.
                    Guid gg= (Guid)r["CalcTemplateGUID"];
                    foreach (DataRow r2 in att.GetStatesListOfParam(param.GUID,gg).Rows)
                    {
                        AttendanceBusiness.TimeState state = new TimeState();
                        state.GUID = (Guid)r2["GUID"];
                        state.Type = (int)r2["Type"];
                        state.Code = (string)r2["Code"];
                        state.Name = (string)r2["Name"];
                        // Here a null LatinName becomes "" with no fallback to Name, and Name is
                        // not swapped for the Latin text in left-to-right mode, unlike the
                        // stand-alone time-state loaders.
                        if (r2.IsNull("LatinName"))
                        {
                            state.LatinName = "";
                        }
                        else
                        {
                            state.LatinName = (string)r2["LatinName"];
                        }
                        state.FlagValue = (long)r2["FlagValue"];
                        state.AColor = (int)r2["AColor"];
                        state.RColor = (int)r2["RColor"];
                        state.GColor = (int)r2["GColor"];
                        state.BColor = (int)r2["BColor"];
                        state.AttendanceParamStateType = (int)r2["AttendanceParamStateType"];
                        // Type 1, the value of ParamStateType.RequireStates, goes to
                        // RequireStates; any other value, not only 2, goes to HostileStates.
                        if (state.AttendanceParamStateType == 1)
                        {
                            param.RequireStates.Add(state);
                        }
                        else
                        {
                            param.HostileStates.Add(state);
                        }

                    }
                    finalList.Params.Add(param);


                }
                return finalList;

            }
        }


      


        //<DEPRICATED>
        public AttendanceBusiness.AttendanceParams GetParamsList()
        {
            // Light version of the list: only GUID, Code, Name and LatinName are read, with the
            // same empty-string fallback for Code and LatinName.
            AttendanceBusiness.AttendanceParams finalList = new AttendanceParams();

            using (DataAccess.AttendanceData.TimeStateData att = new DataAccess.AttendanceData.TimeStateData())
            {
                foreach (DataRow r in att.GetParamsList().Rows)
                {
                    AttendanceBusiness.Param param = new Param();
                    param.GUID = (Guid)r["GUID"];
                    if (r["Code"].ToString() != "")
                    {
                        param.Code = (string)r["Code"];
                    }
                    else
                    {
                        param.Code = "";
                    }
                    param.Name = (string)r["Name"];
                    if (r["LatinName"].ToString() != "")
                    {
                        param.LatinName = (string)r["LatinName"];
                    }
                    else
                    {
                        param.LatinName = "";
                    }
                    // Every other field keeps the constructor and initializer defaults, and
                    // RequireStates and HostileStates stay empty.
                    finalList.Params.Add(param);


                }
                return finalList;

            }
        }


        //<DEPRICATED>
        [Flags]
        public enum ParamStateType
        {
            /// <summary>
            /// RequireStates = 1 matches the AttendanceParamStateType value that
            /// GetParamsList(Guid) sends to a parameter's RequireStates list.
            /// </summary>
            RequireStates = 1,
            HostileStates = 2
        }


       
    }
}
