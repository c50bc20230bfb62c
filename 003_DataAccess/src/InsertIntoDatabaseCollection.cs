namespace DataAccess
{
	/// <summary>
	/// Summary description for InsertIntoDatabaseCollection.
	/// </summary>
	public class InsertIntoDatabaseCollection
	{
		/// <summary>
		/// Holds no members; the constructor is its only content.
		/// </summary>
		public InsertIntoDatabaseCollection()
		{
		}
	}

}
