/*
 * Pairs any object with a CouponDataRow; the parameterless constructor leaves Obj null.
 */
namespace DataAccess
{
	public class CouponObjectData
	{
		public object Obj;
		public CouponDataRow CouD;

		public CouponObjectData(object o, CouponDataRow cd)
		{
			this.Obj = o;
			this.CouD = cd;
		}

		public CouponObjectData()
		{
			CouD = new CouponDataRow();
		}
		
	}
}
