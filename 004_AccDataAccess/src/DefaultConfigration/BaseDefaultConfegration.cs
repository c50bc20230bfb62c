/*
 * Holds four configuration sets for derived classes: a NewDatabase.TimeStateItems value and three
 * DataTables. They are filled either through the four-argument constructor or through the
 * properties ending in 1, which read and write the same protected fields. The fill methods are
 * empty virtual hooks, so a subclass overrides them to load each set. fillTimeState and
 * fillWorkState receive a NewDataBaseInfo, while fillAttparam and fillReportTemplet take no
 * argument.
 */
using System.Data;
using DataAccess;

namespace AccDataAccess.DefaultConfigration
{
    //اعدادات الوقت
    //حالة الموظف
    //اعدادات الحضور والانصراف
    //اعدادات التقرير

    public class BaseDefaultConfegration
    {
        /// <summary>
        /// Only TimeState1 is public. The other three wrappers are protected, so code outside a
        /// subclass sets those tables only through the constructor.
        /// </summary>
        public NewDatabase.TimeStateItems TimeState1
        {
            get { return TimeState; }
            set { TimeState = value; }
        }


        protected DataTable WorkState1
        {
            get { return WorkState; }
            set { WorkState = value; }
        }


        protected DataTable Attparam1
        {
            get { return Attparam; }
            set { Attparam = value; }
        }


        protected DataTable ReportTemplet1
        {
            get { return ReportTemplet; }
            set { ReportTemplet = value; }
        }


        protected NewDatabase.TimeStateItems TimeState;
        protected DataTable WorkState;
        protected DataTable Attparam;
        protected DataTable ReportTemplet;
      
        public BaseDefaultConfegration() { }


        public BaseDefaultConfegration(NewDatabase.TimeStateItems TimeState, DataTable WorkState, DataTable Attparam, DataTable ReportTemplet)
        {
            this.TimeState = TimeState;
            this.WorkState = WorkState;
            this.Attparam = Attparam;
            this.ReportTemplet = ReportTemplet;
        }

        /// <summary>
        /// The base versions do nothing, so calling them on this class leaves the fields as they
        /// were.
        /// </summary>
        public virtual void fillTimeState(NewDatabase.NewDataBaseInfo m_newDataBaseInfo) { }
        public virtual void fillWorkState(NewDatabase.NewDataBaseInfo m_newDataBaseInfo) { }
        public virtual void fillAttparam() { }
        public virtual void fillReportTemplet() { }
    }
}
