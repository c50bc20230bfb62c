/*
 * Exposes the data layer's DbConst under the Business namespace, adding no members.
 */
namespace Business
{
	public class DbConst : DataAccess.DbConst
	{
		public DbConst()
		{
				
		}
	}
}
