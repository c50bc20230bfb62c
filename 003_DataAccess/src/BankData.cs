/*
 * Moves records of the Bank table between the database and ADO.NET objects. GetTableSchema defines
 * the in-memory table that GetTable fills from an Oracle reader. UpdateInsertCard saves the first
 * row of such a table through a SQL Server stored procedure inside a named transaction. GetCard
 * and DeleteCard pass single-record work to DbTools, and GetBankList returns a light list of
 * BankNode items; every database member gets its connection from the inherited GetConnection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using Microsoft.Win32;
using System.Text;


namespace DataAccess
{
	/// <summary>
	/// Summary description for BankData.
	/// </summary>
	public class BankData: BaseClass
	{
		public BankData()
		{
		}

		/// <summary>
		/// Short aliases for the DbConst.Fields column names used on Bank rows.
		/// </summary>
		public class FieldNames
		{
			public FieldNames() { }
			public static string GUID = DbConst.Fields.FldGUID;
			public static string Number = DbConst.Fields.FldNumber;
			public static string Name = DbConst.Fields.FldName;
			public static string LatinName = DbConst.Fields.FldLatinName;
			public static string Code = DbConst.Fields.FldCode;
		}


		/// <summary>
		/// Получаем структуру(Schema) таблицы Bank
		/// </summary>
		/// <returns>System.Data.DataTable</returns>
		public static System.Data.DataTable GetTableSchema()
		{
			// Columns here use literal names, while UpdateInsertCard reads rows through
			// DbConst.Fields names, so the two must agree for a table built here to be saved.
			System.Data.DataTable dt = new DataTable(DbConst.Tables.Bank);
			DataColumn dc;

			dc = new DataColumn("GUID",System.Type.GetType("System.Guid"));
			dt.Columns.Add(dc);
			dc = new DataColumn("Number",System.Type.GetType("System.Int32"));
			dt.Columns.Add(dc);
			dc = new DataColumn("Name",System.Type.GetType("System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn("LatinName",System.Type.GetType("System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn("Code",System.Type.GetType("System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn("CodeName",System.Type.GetType("System.String"));
			dt.Columns.Add(dc);
			dc = new DataColumn("LenCode",System.Type.GetType("System.Int32"));
			dt.Columns.Add(dc);
			return dt;
		} // GetTableSchema
		
		
		/// <summary>
		/// Consumes every remaining row of the reader but does not close it, so the caller still
		/// owns it; CodeName and LenCode stay DBNull.
		/// </summary>
		public static System.Data.DataTable GetTable(OracleDataReader odr)
		{
			DataTable dt = GetTableSchema();

			while(odr.Read())
			{
				DataRow dr = dt.NewRow();
				// Oracle returns the key as RAW bytes; the Guid constructor needs exactly 16 of
				// them and throws otherwise, and a NULL fails the byte[] cast.
				dr["GUID"] = new System.Guid((byte[])odr["GUID"]);
				dr["Number"] = odr["Num"];
				dr["Name"] = odr["Name"];
				dr["LatinName"] = odr["LatinName"];
				dr["Code"] = odr["Code"];
				dt.Rows.Add(dr);
			}
			// Return to the caller
		
			return dt;
		} //GetTable


		/// <summary>
		/// Only Rows[0] of the Bank table is saved, so an empty table throws before any command is
		/// built. Returns the row's own GUID on success and Guid.Empty on a failed write, which is
		/// how callers detect failure.
		/// </summary>
		public static System.Guid UpdateInsertCard(System.Data.DataSet ds)
		{
			//Обновляем запись
			System.Guid gResult;
				System.Data.DataRow dr = ds.Tables[DbConst.Tables.Bank].Rows[0];
				SqlConnection SqlConn = (SqlConnection)GetConnection(); 
				SqlCommand SqlComm = new SqlCommand(DbConst.StoredProcedure.prcBank_UpdateInsert,SqlConn);
				SqlComm.CommandType = CommandType.StoredProcedure; 
				//Устанавливаем значения параметров
				SqlComm.Parameters.Add(DbConst.Param.GUID,SqlDbType.UniqueIdentifier).Value = dr[DbConst.Fields.FldGUID];
				SqlComm.Parameters.Add(DbConst.Param.Number,SqlDbType.Int).Value = dr[DbConst.Fields.FldNumber];
				SqlComm.Parameters.Add(DbConst.Param.Name,SqlDbType.VarChar).Value = dr[DbConst.Fields.FldName];
				SqlComm.Parameters.Add(DbConst.Param.LatinName,SqlDbType.VarChar).Value = dr[DbConst.Fields.FldLatinName];
				SqlComm.Parameters.Add(DbConst.Param.Code,SqlDbType.VarChar).Value = dr[DbConst.Fields.FldCode];
				// BeginTransaction needs an open connection, and errors raised here are not
				// caught; the transaction is named so the catch can roll back under the same name.
				SqlTransaction transaction = SqlConn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertBank);
				SqlComm.Transaction = transaction;

				try
				{
					SqlComm.ExecuteNonQuery();
					transaction.Commit();
					gResult = (System.Guid)(dr[DbConst.Fields.FldGUID]);
				}
				catch (System.Exception ex)
				{
					string Message = ex.Message;
					// After a commit or a server-side rollback the transaction's Connection is
					// null and Rollback would throw, so the check skips it.
					if (transaction.Connection != null)
						transaction.Rollback(DbConst.Trans.UpdateInsertBank);
					gResult = System.Guid.Empty; 
				}
				return gResult;
		} //UpdateInsertCard
		

		/// <summary>
		/// Получаем данные окна Add 
		/// </summary>		
		public static System.Data.DataSet GetCard(System.Guid g)
		{
			return DbTools.GetRec(DbConst.Tables.Bank, g);
		} // GetCard
	

		/// <summary>
		/// Удаляем запись "Add "
		/// </summary>
		public static bool DeleteCard(System.Guid g)
		{
			// Returns true whenever DeleteRec returns normally; failures are rethrown, so false is
			// never returned.
			try
			{
				DbTools.DeleteRec(DbConst.Tables.Bank,g);
			}
			catch(System.Exception ex)
			{
				throw ex;
			}
			return true;
		} // DeleteCard

		//-------------------------------

		//-----------------------------------------------
		public class BankNode
		{
			public string Name = "";
			public System.Guid guid = System.Guid.Empty;
			public BankNode()
			{
			}
		}

		/// <summary>
		/// Typed wrapper over CollectionBase; RemoveNode matches by reference because BankNode does
		/// not override Equals.
		/// </summary>
		public class BankNodeCollection : System.Collections.CollectionBase
		{
			public 	BankNodeCollection()
			{
			}

			public void AddNode(BankNode m_Node)
			{
				this.List.Add(m_Node);
			}
            
			public void RemoveNode(BankNode m_Node)
			{
				this.List.Remove(m_Node);
			}

			public BankNode this[int nodeIndex]
			{
				get{  return( (BankNode) List[nodeIndex] );}
				set{  List[nodeIndex] = value;         }
			}
		}

		/// <summary>
		/// полный перечень таблицы Bankss.
		/// </summary>
		/// <returns>BankNodeCollection</returns>
		public static BankNodeCollection GetBankList()
		{
			BankNodeCollection Nodes = new BankNodeCollection();

			// The cast requires GetConnection to yield a SqlConnection; any other connection type
			// throws InvalidCastException.
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT Guid,Name FROM Bank ORDER BY number ";

			try
			{
				SqlDataReader sqlread = cmd.ExecuteReader();
				while(sqlread.Read())
				{
					BankNode node = new BankNode();

					node.guid = sqlread.GetGuid(0);
					node.Name = sqlread.GetString(1);

					Nodes.AddNode(node);
				}
				sqlread.Close();
			}
			catch(SqlException e) { throw e; }
			finally { cmd.Dispose(); }
			return Nodes;
		}
	}
}
