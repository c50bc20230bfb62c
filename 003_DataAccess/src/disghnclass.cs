/*
 * Bundles a CouponObjectDataCollection with page dimensions, two ArrayLists (Avfield, Avgrid) and
 * an integer m_Type. All but m_Type are exposed through read-write properties. The parameterless
 * constructor supplies an 800 by 600 page with empty collections; the other constructor takes
 * every part from the caller.
 */
using System.Collections;


namespace DataAccess
{
    /// <summary>
    /// Summary description for disghnclass.
    /// </summary>
    public class disghnclass
    {	
              
        private CouponObjectDataCollection obdesign;
        private int pagewidth;
        private int pagehieght;
        private ArrayList avfield;
        private ArrayList avgrid;
          
        /// <summary>
        /// Public field with no property, and no constructor sets it, so it stays 0 until a caller
        /// assigns it.
        /// </summary>
        public int m_Type;
        public CouponObjectDataCollection Obdesign
        {
            get
            {
                return obdesign;
            }
            set
            {
                obdesign = value;
            }
        }

        public int Pagewidth
        {
            get
            {
                return pagewidth;
            }
            set
            {
                pagewidth = value;
            }
        }

        public int Pagehieght
        {
            get
            {
                return pagehieght;
            }
            set
            {
                pagehieght = value;
            }
        }
        public ArrayList Avfield
        {
            get
            {
                return avfield;
            }
            set
            {
                avfield = value;
            }
        }        
        public ArrayList Avgrid
        {
            get
            {
                return avgrid;
            }
            set
            {
                avgrid = value;
            }
        }
        public disghnclass()
        {
            // These defaults give a usable object with no null members: 800 wide, 600 high, empty
            // lists and an empty design collection.
            pagewidth = 800;
            pagehieght = 600;
            avfield = new ArrayList();
            avgrid = new ArrayList();
            obdesign = new CouponObjectDataCollection();
        }
        
        public disghnclass(int pagewidth, int pagehieght, ArrayList avfield, ArrayList avgrid , CouponObjectDataCollection obdesign)
        {
            // Stores each argument as given, without copying. Lists stay shared with the caller,
            // and a null argument stays null.
            this.pagewidth = pagewidth;
            this.pagehieght = pagehieght;
            this.avfield = avfield;
            this.avgrid = avgrid;
            this.obdesign = obdesign;
        }
    }
}
