using System;
namespace DataAccess
{
    /// <summary>
    /// Summary description for DataInfoDesignDataRow.
    /// </summary>
    public class DataInfoDesignDataRow
    {
        public  Guid GUID;
        public  Guid Parent_GUID;
        public  int Number;
        public  int RowNum;
        public  int ColNum;
        public  int ColCount;
        public  int Type;
        public  string Value;
        public  string Field;
        public  string Table;
        /// <summary>
        /// Only GUID is carried over. Number, RowNum, ColNum, ColCount and Type come back as 0, and
        /// Value, Field and Table come back as null.
        /// </summary>
        public DataInfoDesignDataRow Copy()
        {
            DataInfoDesignDataRow Return = new DataInfoDesignDataRow();
            Return.GUID = GUID;
            return Return;
        } 
        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }        
        /// <summary>
        /// Copy Object for Comman Beans 2003
        /// </summary>
        public DataInfoDesignDataRow CopyMB2()
        {
            DataInfoDesignDataRow Return = new DataInfoDesignDataRow();
            Return.GUID = GUID;
            return Return;
        } 
    }
}
