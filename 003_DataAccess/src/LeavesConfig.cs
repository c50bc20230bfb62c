/*
 * Reads and replaces the tiered annual-leave rules kept in AnnualLeavesConfig for one leave type.
 * The reader returns the rules in Number order, and the writer numbers the rows it inserts so that
 * later reads keep the caller's row order.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
	public class LeavesConfig : BaseClass
	{
		public static System.Data.DataTable GetLeavesConfigOfLeaveType(Guid leavesTypeGUID)
		{
			System.Data.DataTable table = new System.Data.DataTable("LeavesConfig");
			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter ad = new System.Data.SqlClient.SqlDataAdapter();
				// Rows come back ordered by Number, the sequence SaveLeavesConfigOfLeaveType
				// assigns when it saves.
				ad.SelectCommand = new SqlCommand("Select * From AnnualLeavesConfig WHERE TimeStateGUID = '" + leavesTypeGUID.ToString() + "' ORDER By Number", (SqlConnection)GetConnection());
				ad.SelectCommand.CommandType = System.Data.CommandType.Text;
				try
				{
					ad.Fill(table);
				}
				catch (SqlException x)
				{
					throw x;
				}
				finally
				{
					ad.Dispose();
				}
			}
			return table;
		}
		/// <summary>
		/// Replaces every rule for a leave type and returns an empty table. The delete and the
		/// inserts share a transaction, so an error partway leaves the existing rules in place.
		/// </summary>
		public static System.Data.DataTable SaveLeavesConfigOfLeaveType(Guid leavesTypeGUID,System.Data.DataTable t)
		{
			System.Data.DataTable table = new System.Data.DataTable("LeavesConfig");
			if (m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter ad = new System.Data.SqlClient.SqlDataAdapter();
				
				SqlCommand c = new SqlCommand
				(
					"DELETE AnnualLeavesConfig WHERE TimeStateGUID = 0x00 OR TimeStateGUID = '" + leavesTypeGUID.ToString() + "'", 
					(SqlConnection)GetConnection()
				);
				
				c.CommandType = System.Data.CommandType.Text;
				// BeginTransaction needs the connection from GetConnection to be open already.
				SqlTransaction tx = c.Connection.BeginTransaction();
				c.Transaction = tx;

				try
				{
					c.ExecuteNonQuery();
					// Number is incremented before each insert, so the rows of t get consecutive
					// numbers in their table order.
					int iNumber = 1;
					foreach(System.Data.DataRow r in t.Rows)
					{
						iNumber++;
						c.CommandText = "Insert into AnnualLeavesConfig(GUID, TimeStateGUID, Number, Years, Annual, Notes) select ";
						c.CommandText = c.CommandText + "'" + Guid.NewGuid().ToString() + "', ";
						c.CommandText = c.CommandText + "'" + leavesTypeGUID.ToString() + "', ";
						c.CommandText = c.CommandText + iNumber.ToString() + ", ";
						// Years and Annual are formatted with the invariant culture.
						c.CommandText = c.CommandText + ((double)r["Years"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + ", ";
						c.CommandText = c.CommandText + ((double)r["Annual"]).ToString(System.Globalization.CultureInfo.InvariantCulture) + ", ";
						c.CommandText = c.CommandText + "@Notes";
						c.Parameters.Clear();
						// Notes must be a string. A DBNull cell makes the cast throw, and the
						// finally block then rolls back the delete and any earlier inserts.
						c.Parameters.AddWithValue("@Notes", ((string)r["Notes"]).ToString());
						c.ExecuteNonQuery();
					}
					tx.Commit();
				}
				catch (SqlException x)
				{
					throw x;
				}
				finally
				{
					// After Commit the transaction's Connection is null, so this rollback runs
					// only when an exception left the work uncommitted.
					if (tx.Connection != null)
						tx.Rollback();
					ad.Dispose();
				}
			}
			return table;
		}
	}
}
