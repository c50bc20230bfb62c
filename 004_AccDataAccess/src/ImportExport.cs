/*
 * Passes import and export data to and from stored procedures on the connection from
 * BaseClass.GetConnection. The two read methods send the current user's m_Flag and m_AllRec values
 * and return every result set of the procedure as one DataSet. The import methods send whole
 * DataTables as table-valued parameters; each takes an optional transaction and, when none is
 * given, begins its own, commits on success and rolls back on a SqlException before rethrowing, so
 * a caller can chain several imports in one transaction of its own.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using DataAccess;

namespace AccDataAccess
{
	public class ImportExport : DataAccess.BaseClass
	{
		#region public methods

		public static DataSet prcImportExport_GetMaterialWithGroups(Guid groupGUID, string matFltrExpression, Guid billGUID)
		{
			DataSet myDS = new DataSet();
			SqlDataAdapter da = new SqlDataAdapter();

			da.SelectCommand = new SqlCommand("prcImportExport_GetMaterialWithGroups", (SqlConnection)BaseClass.GetConnection());
			da.SelectCommand.CommandType = CommandType.StoredProcedure;
			// @IsAdmin receives the all-records right (m_AllRec), not the m_Admin flag.
			da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
			da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
			da.SelectCommand.Parameters.Add("@GroupGUID", SqlDbType.UniqueIdentifier).Value = groupGUID;
			da.SelectCommand.Parameters.AddWithValue("@BillGUID", billGUID);
			da.SelectCommand.Parameters.AddWithValue("@MatFltrExpression", matFltrExpression);
			da.Fill(myDS);
			return myDS;
		}

		public static DataSet prcMat_GetMatsForClassifications(Guid g)
		{
			DataSet myDS = new DataSet();
			SqlDataAdapter da = new SqlDataAdapter();

			da.SelectCommand = new SqlCommand("prcMat_GetMatsForClassifications", (SqlConnection)BaseClass.GetConnection());
			da.SelectCommand.CommandType = CommandType.StoredProcedure;
			da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
			da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
			da.SelectCommand.Parameters.Add("@GroupGUID", SqlDbType.UniqueIdentifier).Value = g;
			da.Fill(myDS);
			return myDS;
		}

		/// <summary>
		/// Sends rows to insert and rows to update as two table-valued parameters in one procedure
		/// call; their columns must match the table types the procedure declares. A passed
		/// transaction must belong to the connection GetConnection returns, since the command pairs
		/// the two.
		/// </summary>
		public static bool prcImport_UpdateInsertMaterial(DataTable InsertMaterialTbl, DataTable UpdateMaterialTbl, SqlTransaction trans = null)
        {
			SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
			SqlTransaction sqlTransaction = trans;
			// The later trans == null checks test the original argument, so this method commits or
			// rolls back only a transaction it began itself and leaves a caller's transaction to
			// the caller.
			if (sqlTransaction == null) sqlTransaction = conn.BeginTransaction();

			SqlCommand cmd = new SqlCommand("prcImport_UpdateInsertMaterial", conn, sqlTransaction);

            try
            {
				cmd.CommandType = CommandType.StoredProcedure;
				SqlParameter param = new SqlParameter("@InsertMaterialTbl", InsertMaterialTbl);
				param.SqlDbType = SqlDbType.Structured;
				cmd.Parameters.Add(param);
				SqlParameter param2 = new SqlParameter("@UpdateMaterialTbl", UpdateMaterialTbl);
				param2.SqlDbType = SqlDbType.Structured;
				cmd.Parameters.Add(param2);
				cmd.ExecuteNonQuery();

				if (trans == null)
					sqlTransaction.Commit();
			}
			catch (SqlException ex)
            {
				if (trans == null)
					sqlTransaction.Rollback();
				throw ex;
            }
			return true;

		}
		/// <summary>
		/// Updates prices one column at a time: each column other than Code, Name and GUID becomes
		/// one procedure call carrying a copy of the table cut down to GUID plus that column.
		/// Example: columns GUID, Code, Price1 and Price_ followed by a GUID make two calls. A
		/// PRICE_ suffix that is not a GUID makes Guid.Parse throw FormatException out of the
		/// method.
		/// </summary>
		public static bool prcImport_UpdatePriceMaterial(DataTable materialTbl, SqlTransaction trans = null)
        {
			SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
			SqlTransaction sqlTransaction = trans;
			if (sqlTransaction == null) sqlTransaction = conn.BeginTransaction();
			SqlCommand cmd = new SqlCommand("", conn, sqlTransaction);
			cmd.CommandType = CommandType.Text;
			try
			{
				
				foreach (DataColumn colPrices in materialTbl.Columns)
				{
					if (!(colPrices.ColumnName == "Code" || colPrices.ColumnName == "Name" || colPrices.ColumnName == "GUID"))
					{
						if (colPrices.ColumnName.ToUpper().StartsWith("PRICE_"))
						{
							// 6 is the length of "PRICE_", so the rest of the column name is
							// parsed as the price-type GUID sent as @PriceTypeGUID.
							Guid priceTypeGUID = Guid.Parse(colPrices.ColumnName.Substring(6));
							DataTable nweTable = materialTbl.Copy();
							// Columns are removed from the end so that each removal does not shift
							// the indexes still to be visited.
							for (int i = nweTable.Columns.Count - 1; i >= 0; i--)
							{
								DataColumn col = nweTable.Columns[i];
								// Keeps GUID and every column whose upper-cased name contains this
								// price type's GUID.
								if (col.ColumnName != "GUID" && !(col.ColumnName.ToUpper().Contains(priceTypeGUID.ToString().ToUpper())))
									nweTable.Columns.RemoveAt(i);
							}
							cmd.Parameters.Clear();
							cmd.CommandText = "prcMatPrice_Update";
							cmd.CommandType = CommandType.StoredProcedure;
							SqlParameter param = new SqlParameter("@GUIDVALTbl", nweTable);
							param.SqlDbType = SqlDbType.Structured;
							cmd.Parameters.Add(param);
							cmd.Parameters.AddWithValue("@PriceTypeGUID", priceTypeGUID);

							cmd.ExecuteNonQuery();
						}
						else
						{
							DataTable nweTable = materialTbl.Copy();
							for (int i = nweTable.Columns.Count - 1; i >= 0; i--)
							{
								DataColumn col = nweTable.Columns[i];
								// Keeps GUID and the one column whose name equals this column's
								// name ignoring case; that name is also sent as @PriceName.
								if (col.ColumnName != "GUID" && !(col.ColumnName.ToUpper() == colPrices.ColumnName.ToUpper()))
									nweTable.Columns.RemoveAt(i);
							}

							cmd.CommandText = "prcMaterial_UpdatePrice";
							cmd.CommandType = CommandType.StoredProcedure;
							cmd.Parameters.Clear();
							SqlParameter param = new SqlParameter("@GUIDVALTbl", nweTable);
							param.SqlDbType = SqlDbType.Structured;
							cmd.Parameters.Add(param);
							cmd.Parameters.AddWithValue("@PriceName", colPrices.ColumnName);
							cmd.ExecuteNonQuery();
						}
					}
				}
				if (trans == null)
					sqlTransaction.Commit();
			}
			catch (SqlException ex)
			{
				if (trans == null)
					sqlTransaction.Rollback();
				throw ex;
			}
			return true;

		}


		/// <summary>
		/// Makes one table-valued call to prcImport_UpdateInsertMatDetail, with the same
		/// transaction ownership rules as prcImport_UpdateInsertMaterial.
		/// </summary>
		public static bool prcImport_UpdateInsertMaterialDetail(DataTable InsertMatDetailTbl, SqlTransaction trans = null)
		{
			SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
			SqlTransaction sqlTransaction = trans;
			if (sqlTransaction == null) sqlTransaction = conn.BeginTransaction();

			SqlCommand cmd = new SqlCommand("prcImport_UpdateInsertMatDetail", conn, sqlTransaction);

			try
			{
				cmd.CommandType = CommandType.StoredProcedure;
				SqlParameter param = new SqlParameter("@InsertMatDetailTbl", InsertMatDetailTbl);
				param.SqlDbType = SqlDbType.Structured;
				cmd.Parameters.Add(param);
				
				cmd.ExecuteNonQuery();

				if (trans == null)
					sqlTransaction.Commit();
			}
			catch (SqlException ex)
			{
				if (trans == null)
					sqlTransaction.Rollback();
				throw ex;
			}
			return true;

		}

		public static bool prcImport_UpdateInsertCustomer(DataTable InsertCustomerTbl, DataTable UpdateCustomerTbl, DataTable ParentTbl, long options,SqlTransaction trans=null)
		{
			SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
			SqlTransaction sqlTransaction = trans;
			if (sqlTransaction == null) sqlTransaction = conn.BeginTransaction();

			SqlCommand cmd = new SqlCommand("prcImport_UpdateInsertCustomer", conn, sqlTransaction);

			try
			{
				cmd.CommandType = CommandType.StoredProcedure;
				SqlParameter param = new SqlParameter("@InsertCustomerTbl", InsertCustomerTbl);
				param.SqlDbType = SqlDbType.Structured;
				cmd.Parameters.Add(param);
				SqlParameter param2 = new SqlParameter("@UpdateCustomerTbl", UpdateCustomerTbl);
				param2.SqlDbType = SqlDbType.Structured;
				cmd.Parameters.Add(param2);
				SqlParameter param3 = new SqlParameter("@ParentTbl", ParentTbl);
				param3.SqlDbType = SqlDbType.Structured;
				cmd.Parameters.Add(param3);
				SqlParameter param4 = new SqlParameter("@Options", options);
				param4.SqlDbType = SqlDbType.BigInt;
				cmd.Parameters.Add(param4);
				cmd.ExecuteNonQuery();

				if (trans == null)
					sqlTransaction.Commit();
			}
			catch (SqlException ex)
			{
				if (trans == null)
					sqlTransaction.Rollback();
				throw ex;
			}
			return true;

		}

		#endregion
	}
}
