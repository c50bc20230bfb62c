/*
 * Base for default-configuration builders: it carries a TimeStateItems set plus WorkState,
 * Attparam and ReportTemplet tables, given either one by one through the wrapper properties or all
 * at once by the four-argument constructor. The four fill methods do nothing here; a subclass
 * overrides the ones it needs, and only fillTimeState and fillWorkState receive the new database's
 * details.
 */
using DataAccess;
using System.Data;
using System.Windows.Forms;
namespace DataAccess.DefaultConfigration
{
    public class BaseDefaultConfegration
    {
        protected DataAccess.NewDatabase.TimeStateItems TimeState;
        protected DataTable WorkState;
        protected DataTable Attparam;
        protected DataTable ReportTemplet;

        /// <summary>
        /// Only this wrapper is public; the three table wrappers are protected, so outside code
        /// reaches those tables only through a subclass.
        /// </summary>
        public DataAccess.NewDatabase.TimeStateItems TimeState1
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

        public BaseDefaultConfegration() { }

        public BaseDefaultConfegration(NewDatabase.TimeStateItems TimeState, DataTable WorkState, DataTable Attparam, DataTable ReportTemplet)
        {
            this.TimeState = TimeState;
            this.WorkState = WorkState;
            this.Attparam = Attparam;
            this.ReportTemplet = ReportTemplet;
        }

        public virtual void fillTimeState(NewDatabase.NewDataBaseInfo m_newDataBaseInfo) { }

        public virtual void fillWorkState(NewDatabase.NewDataBaseInfo m_newDataBaseInfo) { }

        public virtual void fillAttparam() { }
        public virtual void fillReportTemplet() { }

    }
}
