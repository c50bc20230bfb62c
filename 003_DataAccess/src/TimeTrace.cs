/*
 * Records the local time at which each TimeTrace is created, and keeps such instances in a typed
 * list whose indexer casts the stored objects back to TimeTrace.
 */
using System;   

namespace DataAccess  
{
    public class TimeTrace
    {
        private DateTime Time;
    
        public TimeTrace()
        {
            Time = DateTime.Now;
        }
        public DateTime GetTime()
        {
            return Time;
        }
    
    }

    public class TimeTraceColl : System.Collections.CollectionBase
    {
        public void Add(TimeTrace t)
        {
            this.List.Add(t);
        }

        public TimeTrace this[int index]
        {
            get
            {
                return (TimeTrace) this.List[index];
            }
            set
            {
                this.List[index] = value;
            }
        }
    }
}
