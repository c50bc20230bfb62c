/*
 * Keeps BaseAttResultSheet objects in an ordered CollectionBase list whose add, remove and indexer
 * members take and return that type, so callers need no casts of their own.
 */
namespace Business
{
	public class BaseAttResultSheets : System.Collections.CollectionBase
	{
		public BaseAttResultSheets()
		{
		}

		public void AddNode(BaseAttResultSheet m_Node) 
		{
			this.List.Add(m_Node);
		}

		public void RemoveNode(BaseAttResultSheet m_Node) 
		{
            this.List.Remove(m_Node);
		}

		public BaseAttResultSheet this[int nodeIndex]
		{
			get {return (BaseAttResultSheet) this.List[nodeIndex];}
			set {this.List[nodeIndex] = value;}
		}


	}
}
