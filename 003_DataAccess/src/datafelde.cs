/*
 * Plain holder pairing a Name and a Feldname with a Guid value, plus public fieldType and
 * valueType settings. It does nothing beyond storing what callers set.
 */
using System;


namespace DataAccess
{
    /// <summary>
    /// Summary description for datafelde.
    /// </summary>
    public class datafelde
    {	
        private string name;
        private string feldname;
        /// <summary>
        /// These defaults apply with either constructor: a new instance is a Caption of ValueType
        /// String until changed.
        /// </summary>
        public CouponData.FieldType fieldType = CouponData.FieldType.Caption;
        public CouponData.ValueType valueType = CouponData.ValueType.String;
        private Guid guidValue;
        /// <summary>
        /// Leaves Name and Feldname null and GuidValue at Guid.Empty.
        /// </summary>
        public datafelde()
        {			

        }
        /// <remarks>
        ///    Constructor for the datafelde class
        /// </remarks>
        /// <param name="name"> Type : <see cref="String"/></param>
        /// <param name="feldname"> Type : <see cref="String"/></param>
        public datafelde(string name, string feldname)
        {
            // GuidValue stays Guid.Empty here as well; only its setter changes it.
            this.name = name;
            this.feldname = feldname;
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
        public string Feldname
        {
            get
            {
                return feldname;
            }
            set
            {
                feldname = value;
            }
        }
        public System.Guid GuidValue
        {
            get
            {
                return guidValue;
            }
            set
            {
                guidValue = value;
            }
        }
    }
}
