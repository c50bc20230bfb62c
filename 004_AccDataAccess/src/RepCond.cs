/*
 * Reads and writes rows of the RepCond table and its RepCondDet detail rows, using a connection
 * from GetConnection. UpdateListOrder renumbers headers from an ordered list of Item objects.
 * GetDetOfCond loads one header's detail rows, joined to account code and names from vwAcc.
 * SaveRepCond rewrites a header together with its details. Both writers run in one ReadCommitted
 * transaction that commits at the end or rolls back and rethrows, so they return true or throw.
 */
using System;
using System.Data;
using DataAccess;
using System.Data.SqlClient;
using AccDataAccess;

/*========List of Tables u have worked with===========
[RepCond]
[RepCondDet]
*/
namespace AccDataAccess {
  public class RepCond:BaseClass {
		/// <summary>
		/// Holds one header row for a list. ToString returns m_Name, so a list control bound to
		/// these items shows the name.
		/// </summary>
		public class Item {
			override public string ToString() { return m_Name; }
			public System.Guid m_GUID = System.Guid.Empty;
			public string m_Name = "";
			public int m_Num = 0;
			public Item() {}
		} // End of Class Item
	  /// <summary>
	  /// Gives each header its list position, counted from 1, as its Number. For list [A, B, C], A
	  /// gets 1, B 2 and C 3. An empty list commits nothing and returns true. Any element that is
	  /// not an Item makes the foreach cast throw, which rolls back the whole renumbering.
	  /// </summary>
	  public static bool UpdateListOrder(object[] objectlist) {
			SqlConnection cn = (SqlConnection)GetConnection();
			SqlTransaction tr = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateTypesOrder);
			SqlCommand cmd = new SqlCommand("", cn);
			cmd.CommandType = CommandType.Text;
			cmd.Transaction = tr;
			try {
				int Num = 0;
				foreach(Item Itm in objectlist) {
					Num++;
					cmd.Parameters.Clear();
					cmd.CommandText = "update RepCond set Number = @Number where guid = @GUID";
					// The counter is sent as a string, so the server converts it to the Number
					// column's type.
					cmd.Parameters.AddWithValue("@Number", Num.ToString());
					cmd.Parameters.AddWithValue("@GUID", Itm.m_GUID);
					cmd.ExecuteNonQuery();
				}
				tr.Commit();
				return true;
			} catch(Exception ex) {
				tr.Rollback();
				throw ex;
			}
		}
	  /// <summary>
	  /// Returns the detail rows of header g, ordered by their Number. An unknown g gives an empty
	  /// table, not an error.
	  /// </summary>
	  public static DataTable GetDetOfCond(Guid g) {
			DataSet ds = new DataSet();
			SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
			da.SelectCommand.CommandType = CommandType.Text;			
			da.SelectCommand.CommandText = @"
select 
    ac1.Code accCode, ac1.Name accName, ac1.LatinName accLatinName, 
    ac2.Code ContraAccCode, ac2.Name ContraAccName, ac2.LatinName ContraAccLatinName, 
    dc.Obj1GUID as AccGUID, 
    dc.Obj2GUID  as ContraAccGUID
from 
    RepCondDet as dc
	inner join vwAcc as ac1 on ac1.guid = dc.Obj1GUID
	left join vwAcc as ac2 on ac2.guid = dc.Obj2GUID
where CondGUID = @CondGUID order by dc.Number";
			da.SelectCommand.Parameters.AddWithValue("@CondGUID", g);
			try {
				da.Fill(ds);
				// The single SELECT fills exactly one table.
				return ds.Tables[0];
			} catch (SqlException e) {
				throw e;
			}
		} // End of GetDetOfCond
		/// <summary>
		/// Replaces a condition wholesale: details are deleted before the header, then the header
		/// and each detail row are reinserted, all in one transaction, so a failure midway rolls
		/// back and rethrows, leaving the stored condition unchanged.
		/// </summary>
		public static bool SaveRepCond(DataRow condRow, DataTable detTbl) {
	    SqlConnection cn = (SqlConnection)GetConnection();
	    SqlCommand cmd = new SqlCommand("", cn);
			SqlTransaction tr = cn.BeginTransaction(IsolationLevel.ReadCommitted);
			cmd.Transaction = tr;
			try {
				cmd.Parameters.Clear();
				cmd.CommandType  = CommandType.Text;
				cmd.CommandText  = "DELETE RepCondDet WHERE CondGUID = @CondGUID";
				cmd.Parameters.Add(new SqlParameter("@CondGUID"	, condRow["GUID"]));
				cmd.ExecuteNonQuery();
			
				cmd.Parameters.Clear();
				cmd.CommandType  = CommandType.Text;
				cmd.CommandText  = "DELETE RepCond WHERE GUID = @GUID";
				cmd.Parameters.Add(new SqlParameter("@GUID"	, condRow["GUID"]));
				cmd.ExecuteNonQuery();		
				
				cmd.Parameters.Clear();
				cmd.CommandType  = CommandType.Text;
				cmd.CommandText  = @"
INSERT INTO RepCond(GUID, Name, LatinName, Type, Number, Notes) 
SELECT @GUID, @Name, @LatinName, @Type, @Number, @Notes";
				cmd.Parameters.Add(new SqlParameter("@GUID"		, condRow["GUID"]));
				cmd.Parameters.Add(new SqlParameter("@Name"		, condRow["Name"]));
				cmd.Parameters.Add(new SqlParameter("@LatinName", condRow["LatinName"]));
				cmd.Parameters.Add(new SqlParameter("@Type"		, condRow["Type"]));
				cmd.Parameters.Add(new SqlParameter("@Number"	, condRow["Number"]));
				cmd.Parameters.Add(new SqlParameter("@Notes"	, condRow["Notes"]));
				cmd.ExecuteNonQuery();
				
				
				foreach (DataRow detRow in detTbl.Rows)
				{
					cmd.Parameters.Clear();
					cmd.CommandType  = CommandType.Text;
					cmd.CommandText  = @"
INSERT INTO RepCondDet(GUID, CondGUID, Type, Number, Obj1GUID, Obj2GUID, Notes) 
SELECT @GUID, @CondGUID, @Type, @Number, @Obj1GUID, @Obj2GUID, @Notes";
					cmd.Parameters.Add(new SqlParameter("@GUID"		, detRow["GUID"]));
					// CondGUID comes from condRow, not from the detail row, so every inserted
					// detail belongs to the header being saved.
					cmd.Parameters.Add(new SqlParameter("@CondGUID"	, condRow["GUID"]));
					cmd.Parameters.Add(new SqlParameter("@Type"		, detRow["Type"]));
					cmd.Parameters.Add(new SqlParameter("@Number"	, detRow["Number"]));
					cmd.Parameters.Add(new SqlParameter("@Obj1GUID" , detRow["Obj1GUID"]));
					cmd.Parameters.Add(new SqlParameter("@Obj2GUID"	, detRow["Obj2GUID"]));
					cmd.Parameters.Add(new SqlParameter("@Notes"	, detRow["Notes"]));
					cmd.ExecuteNonQuery();
				}
				// Deletes and inserts commit together; any failure rolls back so the stored
				// condition is kept as it was.
				tr.Commit();
				return true;
			} catch {
				// The transaction's Connection is null once the transaction has completed, for
				// example when the server has already rolled it back. In that case Rollback is
				// skipped, and the original exception is still rethrown.
				if (tr.Connection != null)
					tr.Rollback();
				throw;
			}
		} // End of Save
  } // End Of Class
} // End Of Namespace
