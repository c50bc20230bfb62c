/*
 * Runs the year-end transfer into a new data set by passing a bundle of options to the stored
 * procedure prcNewYear_TransfertoNewData. Callers fill a NewYearOptions instance, and each of its
 * fields is sent as one same-purpose procedure parameter. The command runs on the connection from
 * GetConnection with no time limit.
 */
using System;
using System.Data;
using System.Data.SqlClient;


namespace AccDataAccess
{
	public class NewYearData : DataAccess.BaseClass
	{
		/// <summary>
		/// Carries the transfer settings, with numeric fields defaulting to 0 except m_type, which
		/// defaults to 3. The Guid and DateTime fields keep their type defaults unless the caller
		/// sets them.
		/// </summary>
		public class NewYearOptions
		{
			public int m_UseUnit = 0;
			public int m_PriceType = 0;
			public int m_PricePolicy = 0;
			public string m_newDataName = "";
			public int m_type = 3;
			public int m_InventoryToOneStore = 0;
			public Guid m_StoreGUID;
			public Guid m_NegativeBillTypeGUID;
			public Guid m_ProfitAccGUID;
			public Guid m_beginInventoryAccGUID;
			public DateTime m_PeriodToDate;
			public int m_DontTransEmptyMat = 0;
			public int m_DontTransEmptyCust = 0;
			public long m_Options = 0;

		}
        public static bool prcNewYear_TransfertoNewData(NewYearOptions op)
        {
            SqlCommand cmd = new SqlCommand("prcNewYear_TransfertoNewData", (SqlConnection)GetConnection());
            // A CommandTimeout of 0 makes ADO.NET wait without limit, because the transfer can
            // outlast the default 30 seconds.
            cmd.CommandTimeout = 0;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@newDataName", op.m_newDataName));
            cmd.Parameters.Add(new SqlParameter("@Type", op.m_type));
            cmd.Parameters.Add(new SqlParameter("@UseUnit", op.m_UseUnit));
            cmd.Parameters.Add(new SqlParameter("@PriceType", op.m_PriceType));
            cmd.Parameters.Add(new SqlParameter("@PricePolicy", op.m_PricePolicy));
            cmd.Parameters.Add(new SqlParameter("@InventoryToOneStore", op.m_InventoryToOneStore));
            cmd.Parameters.Add(new SqlParameter("@StoreGUID", op.m_StoreGUID));
			cmd.Parameters.Add(new SqlParameter("@NegativeBillTypeGUID", op.m_NegativeBillTypeGUID));
			cmd.Parameters.Add(new SqlParameter("@ProfitAccGUID", op.m_ProfitAccGUID));
			cmd.Parameters.Add(new SqlParameter("@BeginInventoryAccGUID", op.m_beginInventoryAccGUID));
			cmd.Parameters.Add(new SqlParameter("@PeriodToDate", op.m_PeriodToDate));
			cmd.Parameters.Add(new SqlParameter("@DontTransEmptyMat", op.m_DontTransEmptyMat));
			cmd.Parameters.Add(new SqlParameter("@DontTransEmptyCust", op.m_DontTransEmptyCust));
			cmd.Parameters.Add(new SqlParameter("@Options", op.m_Options));
			
			// The method either returns true or lets the SqlException reach the caller, so it
			// never reports failure through its return value.
			try
            {
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }
	}
}
