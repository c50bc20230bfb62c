/*
 * Typed list of CouponObjectData built on CollectionBase: AddNode and RemoveNode wrap List, and
 * the indexer casts each stored item back.
 */
using System.Collections;

namespace DataAccess
{
	public class CouponObjectDataCollection: CollectionBase
	{

		public CouponObjectDataCollection()
		{}
		

		public void AddNode(CouponObjectData m_Node)
		{
			this.List.Add(m_Node);
		}

		public void RemoveNode(CouponObjectData m_Node)
		{
			this.List.Remove(m_Node);
		}

		public CouponObjectData this [int nodeIndex]
		{
			get{return ((CouponObjectData)(this.List[nodeIndex]));}
			set{(this.List[nodeIndex]) = value;}
		}
	}
}
