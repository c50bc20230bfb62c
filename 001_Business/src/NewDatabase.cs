namespace Business
{
	/// <summary>
	/// Adds nothing to BaseClass; it only gives a separate type for the new-database path.
	/// </summary>
	public class NewDatabase : BaseClass
	{
		public NewDatabase()
		{
		}
	}
}
