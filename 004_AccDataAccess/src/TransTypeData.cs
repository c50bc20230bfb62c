/*
 * Saves transfer type definitions together with the two bill types they use. UpdateInsertCard
 * writes the transfer type row, then calls UpdateInsertBillTypeCard for the out and in bill types
 * on the same transaction. It also rewrites the TypeField rows for each type, committing only when
 * every step succeeds. DeleteCard removes a transfer type record.
 * GetTransTypesReportSources_FromCash filters the cached transfer type table instead of querying
 * the database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DataAccess;

namespace AccDataAccess
{
	public class TransTypeData : BaseClass
	{
		/// <summary>
		/// Expects ds to hold the transfer type in the first row of the TransType table and the out
		/// and in bill types as the first rows of tables 1 and 2. Field rows come from table 3 for
		/// the bill types and from the table named TypeField for the transfer type. Returns the
		/// saved GUID, or Guid.Empty when any step fails, since the exception is not rethrown.
		/// </summary>
		public static Guid UpdateInsertCard(DataSet ds)
		{
			Guid result;
			DataRow r = ds.Tables[AccDbConst.Tables.TransType].Rows[0];
			SqlConnection conn = (SqlConnection)GetConnection();
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcTransType_UpdateInsert, conn);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
			cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
			cmd.Parameters.Add(new SqlParameter("@Code", r["Code"]));
			cmd.Parameters.Add(new SqlParameter("@Name", r["Name"]));
			cmd.Parameters.Add(new SqlParameter("@LatinCode", r["LatinCode"]));
			cmd.Parameters.Add(new SqlParameter("@LatinName", r["LatinName"]));
			cmd.Parameters.Add(new SqlParameter("@GroupName", r["GroupName"]));
			cmd.Parameters.Add(new SqlParameter("@GroupLatinName", r["GroupLatinName"]));
			cmd.Parameters.Add(new SqlParameter("@Type", r["Type"]));
			cmd.Parameters.Add(new SqlParameter("@Options", r["Options"]));
			cmd.Parameters.Add(new SqlParameter("@OutBillTypeGUID", r["OutBillTypeGUID"]));
			cmd.Parameters.Add(new SqlParameter("@InBillTypeGUID", r["InBillTypeGUID"]));
			
			
			SqlTransaction p_Trans = cmd.Connection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBillType);
			cmd.Transaction = p_Trans;
			try
			{
				cmd.ExecuteNonQuery();
				// Bill types are saved after the transfer type row, under the same transaction, so
				// an error in either bill type also rolls back the transfer type.
				DataRow outBillTypeRow = ds.Tables[1].Rows[0];
				DataRow inBillTypeRow = ds.Tables[2].Rows[0];
				DataTable tfTable = ds.Tables[3];
				UpdateInsertBillTypeCard(outBillTypeRow, tfTable, p_Trans);
				UpdateInsertBillTypeCard(inBillTypeRow, tfTable, p_Trans);
				cmd.Parameters.Clear();
				cmd.CommandType = CommandType.Text;
				// TypeField rows for this type are replaced wholesale: all are deleted, then each
				// row is inserted again with a fresh NewID. A row dropped from the table therefore
				// disappears from the database.
				cmd.CommandText = "DELETE TypeField WHERE TypeGUID = @TypeGUID";
				cmd.Parameters.Add(new SqlParameter("@TypeGUID", r["GUID"]));
				cmd.ExecuteNonQuery();

				foreach (DataRow aGate in ds.Tables["TypeField"].Rows)
				{
					cmd.CommandText = "INSERT INTO TypeField(GUID, Number, TypeGUID, Field, Name)" +
						"SELECT NewID(), @Number, @TypeGUID, @Field, @Name";
					cmd.Parameters.Clear();
					cmd.Parameters.Add(new SqlParameter("@Number", aGate["Number"]));
					cmd.Parameters.Add(new SqlParameter("@TypeGUID", r["GUID"]));
					cmd.Parameters.Add(new SqlParameter("@Field", aGate["Field"]));
					cmd.Parameters.Add(new SqlParameter("@Name", aGate["Name"]));
					cmd.ExecuteNonQuery();
				}

				p_Trans.Commit();
				result = (Guid)r[DataAccess.DbConst.Fields.FldGUID];
			}
			catch (Exception ex)
			{
				string s = ex.Message;
				// Connection is null once the transaction has been committed or rolled back. The
				// rollback is therefore skipped when the failure happened after Commit, for
				// example while reading the GUID.
				if (p_Trans.Connection != null)
					p_Trans.Rollback(AccDbConst.Trans.UpdateInsertBillType);
				result = Guid.Empty;
			}
			return result;
		}

		/// <summary>
		/// Writes one bill type and its TypeField rows through the caller's transaction and never
		/// commits. The caller's Commit or Rollback decides the outcome. Rethrows on failure so
		/// UpdateInsertCard can roll back everything.
		/// </summary>
		public static Guid UpdateInsertBillTypeCard(DataRow BillTypeRow, DataTable TypeFieldTbl, SqlTransaction p_Trans)
		{
			Guid result;
			DataRow r = BillTypeRow;
			SqlConnection conn = (SqlConnection)GetConnection();
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcBillType_UpdateInsert, conn);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
			cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
			cmd.Parameters.Add(new SqlParameter("@Code", r["Code"]));
			cmd.Parameters.Add(new SqlParameter("@Name", r["Name"]));
			cmd.Parameters.Add(new SqlParameter("@LatinCode", r["LatinCode"]));
			cmd.Parameters.Add(new SqlParameter("@LatinName", r["LatinName"]));
			cmd.Parameters.Add(new SqlParameter("@GroupName", r["GroupName"]));
			cmd.Parameters.Add(new SqlParameter("@GroupLatinName", r["GroupLatinName"]));
			cmd.Parameters.Add(new SqlParameter("@Type", r["Type"]));
			cmd.Parameters.Add(new SqlParameter("@BillType", r["BillType"]));
			cmd.Parameters.Add(new SqlParameter("@DefBillAccGUID", r["DefBillAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefDiscAccGUID", r["DefDiscAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefExtraAccGUID", r["DefExtraAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefCashAccGUID", r["DefCashAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefVatAccGUID", r["DefVatAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefCostAccGUID", r["DefCostAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefStockAccGUID", r["DefStockAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefPrice", r["DefPrice"]));
			cmd.Parameters.Add(new SqlParameter("@DefCostPrice", r["DefCostPrice"]));
			cmd.Parameters.Add(new SqlParameter("@DefStoreGUID", r["DefStoreGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefCostGUID", r["DefCostGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefCurrGUID", r["DefCurrGUID"]));
			cmd.Parameters.Add(new SqlParameter("@EntryOptions", r["EntryOptions"]));
			cmd.Parameters.Add(new SqlParameter("@PostOptions", r["PostOptions"]));
			cmd.Parameters.Add(new SqlParameter("@StyleOptions", r["StyleOptions"]));
			cmd.Parameters.Add(new SqlParameter("@ProfitOptions", r["ProfitOptions"]));
			cmd.Parameters.Add(new SqlParameter("@Options", r["Options"]));
			cmd.Parameters.Add(new SqlParameter("@FixToDate", r["FixToDate"]));
			cmd.Parameters.Add(new SqlParameter("@Line1Color", r["Line1Color"]));
			cmd.Parameters.Add(new SqlParameter("@Line2Color", r["Line2Color"]));
			cmd.Parameters.Add(new SqlParameter("@VATPercent", r["VATPercent"]));
			cmd.Parameters.Add(new SqlParameter("@DefBonusAccGUID", r["DefBonusAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefBonusContraAccGUID", r["DefBonusContraAccGUID"]));
			// A null PriceTypeGUID is sent as Guid.Empty rather than DBNull.
			cmd.Parameters.AddWithValue("@PriceTypeGUID", r.IsNull("PriceTypeGUID") ? Guid.Empty : (Guid)r["PriceTypeGUID"]);

			// Every statement below, including the TypeField delete and inserts, runs inside
			// p_Trans.
			cmd.Transaction = p_Trans;
			try
			{
				cmd.ExecuteNonQuery();

				cmd.Parameters.Clear();
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = "DELETE TypeField WHERE TypeGUID = @TypeGUID";
				cmd.Parameters.Add(new SqlParameter("@TypeGUID", r["GUID"]));
				cmd.ExecuteNonQuery();

				foreach (DataRow aGate in TypeFieldTbl.Rows)
				{
					cmd.CommandText = "INSERT INTO TypeField(GUID, Number, TypeGUID, Field, Name)" +
						"SELECT NewID(), @Number, @TypeGUID, @Field, @Name";
					cmd.Parameters.Clear();
					cmd.Parameters.Add(new SqlParameter("@Number", aGate["Number"]));
					cmd.Parameters.Add(new SqlParameter("@TypeGUID", r["GUID"]));
					cmd.Parameters.Add(new SqlParameter("@Field", aGate["Field"]));
					cmd.Parameters.Add(new SqlParameter("@Name", aGate["Name"]));
					cmd.ExecuteNonQuery();
				}

				result = (Guid)r[DataAccess.DbConst.Fields.FldGUID];
			}
			catch (Exception ex)
			{
				string s = ex.Message;
				result = Guid.Empty;
				throw ex;
			}
			return result;
		}


		/// <summary>
		/// Unlike the other members, this is an instance method. It deletes the TransType record
		/// with the given GUID through DbTools and returns true, or rethrows.
		/// </summary>
		public bool DeleteCard(Guid g)
		{
			try
			{
				DbTools.DeleteRec(AccDbConst.Tables.TransType, g);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return true;
		}
		
		/// <summary>
		/// Filters the cached transfer type table with a DataTable filter expression and sorts by
		/// Number. An empty where selects every cached row.
		/// </summary>
		public static DataRow[] GetTransTypesReportSources_FromCash(string where)
		{
			string filter = "";
			if(where != "")
				filter = where;
			return CashingData.m_TransType.Select(filter, "Number");
		}

	}
}
