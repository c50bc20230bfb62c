/*
 * Both methods ignore their GUID and touch no database: GetBudgetMatAcc always returns null and
 * DeleteBudgetMatAcc always returns true.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using DataAccess;


namespace AccDataAccess
{
	public class BudgetMatAcc : DataAccess.BaseClass
	{
		#region GetData
		public static DataSet GetBudgetMatAcc(Guid g)
		{
			return null;
		}
		#endregion
		#region DeleteData
		public static bool DeleteBudgetMatAcc(Guid g)
		{
			return true;
		}
		#endregion 
	}
}
