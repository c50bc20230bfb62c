/*
 * Groups a Name, a Gridguid and an ArrayList of entries held in Feild. The class only stores them
 * and exposes each through a read-write property.
 */
using System;
using System.Collections;


namespace DataAccess
{
    /// <summary>
    /// Summary description for datasubtable.
    /// </summary>
    public class datasubtable
    {	
        /// <summary>
        /// Non-null after the parameterless constructor. The three-argument constructor stores
        /// whatever list it receives, including null.
        /// </summary>
        private System.Collections.ArrayList feild;
        private Guid gridguid;
        private string name;
        
        public System.Collections.ArrayList Feild
        {
            get
            {
                return feild;
            }
            set
            {
                feild = value;
            }
        }
        public System.Guid Gridguid
        {
            get
            {
                return gridguid;
            }
            set
            {
                gridguid = value;
            }
        }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public datasubtable()
        {
            // An empty list is created so callers can add to Feild straight away.
            feild = new System.Collections.ArrayList();
        }
    
        	/// <remarks>
        	///    Constructor for the datasubtable class
        	/// </remarks>
        	/// <param name="name"> Type : <see cref="String"/></param>	
        	/// <param name="feild"> Type : <see cref="System.Collections.ArrayList"/></param>
        	/// <param name="gridguid"> Type : <see cref="Guid"/></param>
        public datasubtable(string name, System.Collections.ArrayList feild , Guid gridguid)
        {
            // The caller's list is kept by reference, not copied, so items added through either
            // reference appear in both.
            this.feild = feild;
            this.name = name;
            this.gridguid = gridguid;
        }
    }
}
