/*
 * Declares the type kinds that TypesManage methods switch on, and a small GUID-plus-name holder
 * that UpdateTypesListOrder reads its items from.
 */
using System;

namespace AccDataAccess
{
    public partial class TypesManage : DataAccess.BaseClass
    {
        public enum ActionTypes
        {
            BillType = 0
                    , StandardBillType = 1
                    , EntryType = 2
                    , NotesPayable = 3
                    , Transfers = 4
                    , Production = 5
                    , WO = 6
        }
        public class TypeObj
        {
            public Guid m_GUID = Guid.Empty;
            public string m_Name = "";

            /// <summary>
            /// Returns the name, so the object prints as its name wherever it is turned into text.
            /// </summary>
            override public string ToString()
            {
                return m_Name;
            }
        }
    }
}
