using System.Windows.Forms;
using DataAccess;

namespace ControlLibrary
{
    /// <summary>
    /// Pairs a table column header on the design area with the stored row of that column.
    /// </summary>
    public class ColHeaderAndColdetails
    {
        public ColumnHeader ch;
        public CouponDataRow cn;
    }
}
