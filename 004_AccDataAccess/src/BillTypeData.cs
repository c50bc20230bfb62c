/*
 * Reads and writes bill-type records and a few account-group lookups, running every command on the
 * connection from BaseClass.GetConnection without opening or closing it here, so that connection
 * must already be open. UpdateInsertCard saves a bill-type card and replaces its TypeField and
 * BillTypeCash child rows in one transaction, so callers pass a DataSet holding all three tables.
 * The report-source methods list bill types from the database, with a per-user permission join for
 * users without the admin or all-records right, or from the cached tables in CashingData. The
 * ReportSource methods keep selected GUIDs keyed by the session's @@SPID. DepartmentNode and
 * DepartmentNodeCollection carry the GUID and name pairs that GetDepartmentList reads.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using DataAccess;
namespace AccDataAccess
{
	public class BillTypeData: DataAccess.BaseClass
	{
		/// <summary>
		/// Holds column names taken from AccDbConst.Fields so callers can index rows without
		/// literal strings; the values live in static fields, so no instance is needed to read
		/// them.
		/// </summary>
		public class FieldNames
		{
			public FieldNames(){}

			public static string	GUID 		= AccDbConst.Fields.FldGUID;
			public static string	Number 		= AccDbConst.Fields.FldNumber;	
			public static string	ParentGUID 	= AccDbConst.Fields.FldParentGUID;	
			public static string	Name 		= AccDbConst.Fields.FldName;
			public static string 	LatinName	= AccDbConst.Fields.FldLatinName;	
			public static string	Code 		= AccDbConst.Fields.FldCode;
		} 
	
	#region GetData	
		/// <summary>
		/// Builds an empty table named after AccDbConst.Tables.AccGroup with eight typed columns
		/// and no rows; CodeName and LenCode appear only in this schema and are not read or written
		/// by any other method in this class.
		/// </summary>
		public static DataTable GetTableSchema()
		{
			DataTable myTable = new DataTable(AccDbConst.Tables.AccGroup);
			
			DataColumn myDataColumn ;
			myDataColumn = new DataColumn("GUID", System.Type.GetType("System.Guid"));
			myTable.Columns.Add(myDataColumn);

			myDataColumn = new DataColumn("ParentGUID", System.Type.GetType("System.Guid"));
			myTable.Columns.Add(myDataColumn);

			myDataColumn = new DataColumn("Number", System.Type.GetType("System.Int32"));
			myTable.Columns.Add(myDataColumn);

			myDataColumn = new DataColumn("Name", System.Type.GetType("System.String"));
			myTable.Columns.Add(myDataColumn);

			myDataColumn = new DataColumn("LatinName", System.Type.GetType("System.String"));
			myTable.Columns.Add(myDataColumn);

			myDataColumn = new DataColumn("Code", System.Type.GetType("System.String"));
			myTable.Columns.Add(myDataColumn);

			myDataColumn = new DataColumn("CodeName", System.Type.GetType("System.String"));
			myTable.Columns.Add(myDataColumn);

			myDataColumn = new DataColumn("LenCode", System.Type.GetType("System.Int32"));
			myTable.Columns.Add(myDataColumn);

			return myTable;
		}
	#endregion
	#region UpdateData
		/// <summary>
		/// Saves the first row of ds's BillType table through the update-insert procedure, then
		/// deletes and re-inserts its TypeField and BillTypeCash child rows, all in one
		/// ReadCommitted transaction. Returns the card GUID on commit and Guid.Empty after a
		/// rollback, so callers must treat Guid.Empty as failure. An empty BillType table or a
		/// missing column throws while parameters are built, before the transaction starts and
		/// outside the try, so that exception reaches the caller instead of becoming Guid.Empty.
		/// </summary>
		public static Guid UpdateInsertCard(DataSet ds) 
		{
			DataRow dr = ds.Tables[AccDbConst.Tables.BillType].Rows[0];
			SqlConnection conn = (SqlConnection) BaseClass.GetConnection();
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcBillType_UpdateInsert, conn);
			cmd.CommandType = CommandType.StoredProcedure;
			
			cmd.Parameters.Add( new SqlParameter("@GUID", dr["GUID"]));
			cmd.Parameters.Add( new SqlParameter("@Number", dr["Number"]));
			cmd.Parameters.Add( new SqlParameter("@Code", dr["Code"]));
			cmd.Parameters.Add( new SqlParameter("@Name", dr["Name"]));
			cmd.Parameters.Add( new SqlParameter("@LatinCode", dr["LatinCode"]));
			cmd.Parameters.Add( new SqlParameter("@LatinName", dr["LatinName"]));
			cmd.Parameters.Add( new SqlParameter("@GroupName", dr["GroupName"]));
			cmd.Parameters.Add( new SqlParameter("@GroupLatinName", dr["GroupLatinName"]));
			cmd.Parameters.Add( new SqlParameter("@Type", dr["Type"]));
			cmd.Parameters.Add( new SqlParameter("@BillType", dr["BillType"]));
			cmd.Parameters.Add( new SqlParameter("@DefBillAccGUID", dr["DefBillAccGUID"]));
			cmd.Parameters.Add( new SqlParameter("@DefDiscAccGUID", dr["DefDiscAccGUID"]));
			cmd.Parameters.Add( new SqlParameter("@DefExtraAccGUID", dr["DefExtraAccGUID"]));
			cmd.Parameters.Add( new SqlParameter("@DefCashAccGUID", dr["DefCashAccGUID"]));
			cmd.Parameters.Add( new SqlParameter("@DefVatAccGUID", dr["DefVatAccGUID"]));
			cmd.Parameters.Add( new SqlParameter("@DefCostAccGUID", dr["DefCostAccGUID"]));
			cmd.Parameters.Add( new SqlParameter("@DefStockAccGUID", dr["DefStockAccGUID"]));
			cmd.Parameters.Add( new SqlParameter("@DefPrice", dr["DefPrice"]));
			cmd.Parameters.Add( new SqlParameter("@DefCostPrice", dr["DefCostPrice"]));
			cmd.Parameters.Add( new SqlParameter("@DefStoreGUID", dr["DefStoreGUID"]));
			cmd.Parameters.Add( new SqlParameter("@DefCostGUID", dr["DefCostGUID"]));
			cmd.Parameters.Add( new SqlParameter("@DefCurrGUID", dr["DefCurrGUID"]));
			cmd.Parameters.Add( new SqlParameter("@EntryOptions", dr["EntryOptions"]));
			cmd.Parameters.Add( new SqlParameter("@PostOptions", dr["PostOptions"]));
			cmd.Parameters.Add( new SqlParameter("@StyleOptions", dr["StyleOptions"]));
			cmd.Parameters.Add( new SqlParameter("@ProfitOptions", dr["ProfitOptions"]));
			cmd.Parameters.Add( new SqlParameter("@Options", dr["Options"]));
			cmd.Parameters.Add( new SqlParameter("@FixToDate", dr["FixToDate"]));
			cmd.Parameters.Add( new SqlParameter("@Line1Color", dr["Line1Color"]));
			cmd.Parameters.Add( new SqlParameter("@Line2Color", dr["Line2Color"]));
			cmd.Parameters.Add( new SqlParameter("@VATPercent", dr["VATPercent"]));
			cmd.Parameters.Add( new SqlParameter("@DefBonusAccGUID", dr["DefBonusAccGUID"]));
			cmd.Parameters.Add( new SqlParameter("@DefBonusContraAccGUID", dr["DefBonusContraAccGUID"]));
			cmd.Parameters.AddWithValue("@PriceTypeGUID", dr["PriceTypeGUID"]);
			
			// The transaction is named so the Rollback in the catch can pass the same name; every
			// later command must carry it, because SqlClient refuses to run a command on a
			// connection with a pending transaction unless cmd.Transaction is set.
			SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBillType);
			cmd.Transaction = trans;
	
			try
			{
				cmd.ExecuteNonQuery();

				#region BillTypeTableUpdateInsert
				// The same command and transaction are reused, so the stored-procedure parameters
				// are cleared and the type switched to text before the DELETE, which needs only
				// @TypeGUID.
				cmd.Parameters.Clear();
				cmd.CommandType = CommandType.Text;
				// Child rows are replaced wholesale: every TypeField row of this type is deleted
				// and each DataSet row is inserted with a fresh NewID(), so existing child GUIDs
				// are not kept; e.g. three stored rows and two DataSet rows leave exactly two rows
				// after commit.
				cmd.CommandText = "DELETE TypeField WHERE TypeGUID = @TypeGUID";
				cmd.Parameters.Add( new SqlParameter("@TypeGUID", dr["GUID"]));
				cmd.ExecuteNonQuery();

				// If ds has no TypeField table the indexer returns null and this loop throws,
				// which the catch turns into a rollback and Guid.Empty.
				foreach(DataRow drBillTypeTable in ds.Tables["TypeField"].Rows)
				{
					cmd.CommandText = "INSERT INTO TypeField(GUID, Number, TypeGUID, Field, Name)"
									+ "SELECT NewID(), @Number, @TypeGUID, @Field, @Name";
					// Parameters are cleared on every pass because the same names are added again
					// for each row; Number, Field and Name come from the child row, while TypeGUID
					// always comes from the parent card.
					cmd.Parameters.Clear();
					cmd.Parameters.Add( new SqlParameter("@Number", drBillTypeTable["Number"]));					
					cmd.Parameters.Add( new SqlParameter("@TypeGUID", dr["GUID"]));					
					cmd.Parameters.Add( new SqlParameter("@Field", drBillTypeTable["Field"]));					
					cmd.Parameters.Add( new SqlParameter("@Name", drBillTypeTable["Name"]));					
					cmd.ExecuteNonQuery();	
				}
				#endregion

				#region BillTypeCashTableUpdateInsert
				cmd.Parameters.Clear();
				cmd.CommandType = CommandType.Text;
				// Same delete-then-insert replacement for the cash-account rows of this bill type,
				// keyed by the parent GUID.
				cmd.CommandText = "DELETE BillTypeCash WHERE TypeGUID = @TypeGUID";
				cmd.Parameters.Add( new SqlParameter("@TypeGUID", dr["GUID"]));
				cmd.ExecuteNonQuery();

				foreach(DataRow drBillTypeCashTable in ds.Tables["BillTypeCash"].Rows)
				{
					cmd.CommandText = "INSERT INTO BillTypeCash(GUID, Number, TypeGUID, AccGUID, Name)"
						+ "SELECT NewID(), @Number, @TypeGUID, @AccGUID, @Name";
					cmd.Parameters.Clear();
					
					cmd.Parameters.Add( new SqlParameter("@Number", drBillTypeCashTable["Number"]));					
					cmd.Parameters.Add( new SqlParameter("@TypeGUID", dr["GUID"]));					
					cmd.Parameters.Add( new SqlParameter("@AccGUID", drBillTypeCashTable["AccGUID"]));					
					cmd.Parameters.Add( new SqlParameter("@Name", drBillTypeCashTable["Name"]));
					
					cmd.ExecuteNonQuery();	
				}
				#endregion

				// Committing only after both child tables are rewritten means a failed child
				// insert also undoes the card update made by the procedure.
				trans.Commit();
				// Returns the parent row's FldGUID value as passed in; nothing here writes a
				// generated GUID back into the row.
				return (Guid) dr[DbConst.Fields.FldGUID];		
			}
			catch(Exception ex)
			{
				string s = ex.Message;
				// After a commit or a server-side rollback the transaction's Connection is null
				// and Rollback would throw, so it is attempted only while a connection is still
				// attached.
				if (trans.Connection != null)
					trans.Rollback(AccDbConst.Trans.UpdateInsertBillType);
				return Guid.Empty;
			}
		}
	#endregion
	#region DeleteData
		
		/// <summary>
		/// Unlike the static save, this is an instance method; it loads the record with GUID g from
		/// the BillType table through DbTools.GetRec.
		/// </summary>
		public DataSet GetCard(Guid g)
		{
			return DbTools.GetRec( AccDbConst.Tables.BillType, g );
		}

		/// <summary>
		/// Returns true once DbTools.DeleteRec completes; any exception is rethrown to the caller,
		/// so false is never returned.
		/// </summary>
		public bool DeleteCard(Guid g)
		{
			try
			{ 
				DbTools.DeleteRec(AccDbConst.Tables.BillType, g);	
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return true;
		}
		#endregion 

		#region helper functions
		/// <summary>
		/// Reads every AccGroup GUID and name, ordered by number, into a new collection; an empty
		/// table yields an empty collection, and names must be non-NULL because GetString is used.
		/// </summary>
		public static DepartmentNodeCollection GetDepartmentList()
		{
			DepartmentNodeCollection Deps= new DepartmentNodeCollection();	
			
			SqlCommand cmd  = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT Guid,Name FROM AccGroup ORDER BY number ";
			try
			{
				SqlDataReader dr = cmd.ExecuteReader();
				while (dr.Read())
				{
					DepartmentNode dep = new DepartmentNode();
					dep.guid = dr.GetGuid(0);
					dep.Name = dr.GetString(1);

					Deps.AddNode(dep);
								
				}
				dr.Close();
			}
			catch(SqlException ex)
			{
				throw ex;
			}
			finally
			{	
				cmd.Dispose();
			}
			return Deps;
		}
	
		/// <summary>
		/// Returns the name of the AccGroup row with GUID g, or an empty string when no row
		/// matches; only the first row read is used.
		/// </summary>
		public static string DepName( Guid g )
		{
			string Depname = "";

			SqlCommand cmd  = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT Name FROM AccGroup WHERE GUID ='"+ g.ToString()+"'";
			try
			{
				SqlDataReader dr = cmd.ExecuteReader();
				if (dr.Read())
				{
					Depname = dr.GetString(0);
				}
				dr.Close();
			}
			catch(SqlException ex)
			{
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}
			return Depname;
		}

		/// <summary>
		/// Returns the ParentGUID of the Account row with GUID gEmp, or Guid.Empty when that parent
		/// is NULL; when no account matches, gEmp itself comes back unchanged, e.g. an unknown GUID
		/// is returned as itself rather than as Guid.Empty.
		/// </summary>
		public static Guid AccGroupGuid(Guid gEmp)
		{
			SqlCommand cmd  = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT ParentGUID FROM Account WHERE GUID ='"+ gEmp.ToString()+"'";
			try
			{
				SqlDataReader dr = cmd.ExecuteReader();
				if (dr.Read())
				{
					gEmp = dr.IsDBNull(0) ? Guid.Empty : dr.GetGuid(0);
				}
				dr.Close();
			}
			catch(SqlException ex)
			{
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}
			return gEmp;
		}

		/// <summary>
		/// Self-joins AccGroup to return the name of the parent of the group named deptname; null
		/// is searched as an empty string, and a group whose ParentGUID matches no AccGroup row, or
		/// an unknown name, yields an empty string. When several groups share the name, only the
		/// first row is used.
		/// </summary>
		public static string fDepname(string deptname)
		{
			string dep = "";
			SqlCommand cmd  = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT p.Name "
							+ " FROM AccGroup s, AccGroup p "
							+ " WHERE s.ParentGUID =p.GUID and s.name=@DeptName";
			cmd.Parameters.Add( new SqlParameter("@DeptName", deptname ?? ""));
			try
			{
				SqlDataReader dr = cmd.ExecuteReader();
				if (dr.Read())
				{
					dep = dr.GetString(0);
				}
				dr.Close();
			}
			catch(SqlException ex)
			{
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}
			return dep;
		}
		#endregion

		#region public methods
	

		#region reportSources
		/// <summary>
		/// Returns GUID, Name, LatinName and Type of bill types ordered by Type then Number,
		/// leaving out the one with Type 2 and Number 2. Admins and users with the all-records
		/// right see every type; others see only types that have a Secfunc row for their user GUID
		/// with BrowseFlag 1. A non-empty where is appended after AND as SQL text, so it must name
		/// columns valid in the chosen query. Fill errors return null instead of throwing.
		/// </summary>
		public static DataTable GetBillTypesReportSources( string where )
		{
			DataTable dtLCs = new DataTable();
			SqlDataAdapter da = new SqlDataAdapter( "", (SqlConnection)BaseClass.GetConnection() );
			
			if( BaseClass.GetCurrentUserInfo().m_Admin || BaseClass.GetCurrentUserInfo().m_AllRec )
			{
				da.SelectCommand.CommandText  = "select GUID, Name, LatinName, Type from vwBillType ";
				da.SelectCommand.CommandText += "where GUID NOT in (select GUID from BillType where Type = 2 AND Number = 2) ";
				if( where != "" )
					da.SelectCommand.CommandText += "AND " + where; 
				da.SelectCommand.CommandText += " order by Type, Number";
			}
			else
			{
				da.SelectCommand.CommandText  = "select bt.GUID, Name, LatinName, Type from vwBillType as bt ";
				da.SelectCommand.CommandText += "INNER JOIN Secfunc AS s ON s.GUID = bt.GUID AND s.BrowseFlag = 1  AND s.UserGUID = @UserGUID ";
				da.SelectCommand.CommandText += "where bt.GUID NOT in (select GUID from vwBillType where Type = 2 AND Number = 2) ";
				if( where != "" )
					da.SelectCommand.CommandText += "AND "+ where; 
				da.SelectCommand.CommandText += " order by Type, Number";
				da.SelectCommand.Parameters.Add( new SqlParameter( "@UserGUID", BaseClass.GetCurrentUserInfo().m_Guid ) );
			}
			try
			{
				da.Fill( dtLCs );
			}
			catch
			{
				dtLCs = null;
			}
			return dtLCs;
		}

		/// <summary>
		/// Applies the same exclusion and optional filter to the cached CashingData.m_BillType
		/// table with DataTable.Select, sorted by Type then Number; where must use DataColumn
		/// expression syntax, and no per-user permission filter is applied.
		/// </summary>
		public static DataRow[] GetBillTypesReportSources_FromCash( string where )
		{
			// The negation of (Type = 2 AND Number = 2) written as an OR: a row with Type 2 and
			// Number 3 passes because Number <> 2; with where "Type = 1" the filter becomes
			// (Number <> 2 OR Type <> 2) AND Type = 1.
			string filterExpression = "(Number <> 2 OR Type <> 2)";
			if( where != "" )
				filterExpression += " AND " + where;

			return (DataAccess.CashingData.m_BillType.Select(filterExpression, "Type, Number"));
		}
		/// <summary>
		/// Runs the admin-branch query of GetBillTypesReportSources on the given connection with no
		/// permission check. Fill opens a closed connection itself and closes it again afterwards;
		/// with the default null connection Fill throws and the method returns null.
		/// </summary>
		public static DataTable GetBillTypesReportSources_UsingCustomConn( string where, SqlConnection customConn = null )
		{
			DataTable dtLCs = new DataTable();
			SqlDataAdapter da = new SqlDataAdapter( "", customConn );

			da.SelectCommand.CommandText  = "select GUID, Name, LatinName, Type from vwBillType ";
			da.SelectCommand.CommandText += "where GUID NOT in (select GUID from BillType where Type = 2 AND Number = 2) ";
			if( where != "" )
				da.SelectCommand.CommandText += "AND " + where; 
			da.SelectCommand.CommandText += " order by Type, Number";

			try
			{
				da.Fill( dtLCs );
			}
			catch
			{
				dtLCs = null;
			}
			return dtLCs;
		}

		public static void deleteReportSourceForCurUser()
		{
			SqlCommand cmd  = new SqlCommand("DELETE ReportSource WHERE SPID = @@SPID", (SqlConnection)BaseClass.GetConnection());
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch
			{
			}
		}
		/// <summary>
		/// Adds one (session id, g) row to ReportSource; the INSERT has no column list, so the
		/// table's columns must be exactly these two in this order. Errors are ignored.
		/// </summary>
		public static void InsertSelectedReportSourceForCurUser(Guid g)
		{
			SqlCommand cmd  = new SqlCommand("INSERT INTO ReportSource SELECT @@SPID, @GUID", (SqlConnection)BaseClass.GetConnection());
			cmd.Parameters.Add( new SqlParameter("@GUID", g ));
			try
			{
				cmd.ExecuteNonQuery();	
			}
			catch
			{
			}
		}
		/// <summary>
		/// Sends the whole GUID table to prcReportSource_Insert in one call, on cloudConn when
		/// given and on the default connection otherwise; a DataTable value is sent as a
		/// table-valued parameter, and unlike the single-row insert, exceptions reach the caller.
		/// </summary>
		public static void InsertSelectedReportSourceForCurUser_Cloud(DataTable GUIDTbl, SqlConnection cloudConn = null)
		{
			SqlConnection conn = (SqlConnection)BaseClass.GetConnection();

			if(cloudConn != null)
			{
				conn = cloudConn;
			}

			SqlCommand cmd = new SqlCommand("prcReportSource_Insert", conn);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@GUIDTbl", GUIDTbl));
			cmd.ExecuteNonQuery();
		}

		#endregion

		#region Bill Types Cash
		/// <summary>
		/// Returns every BillTypeCash column for one bill type ordered by Number; an unknown
		/// TypeGUID yields an empty table, and errors reach the caller.
		/// </summary>
		public static DataTable GetCashListOfBillTypes(Guid TypeGUID)
		{
			DataTable dataTable = new DataTable();
			SqlDataAdapter dataAdapter = new SqlDataAdapter("",(SqlConnection)BaseClass.GetConnection());
			dataAdapter.SelectCommand.CommandText = "select * from BillTypeCash WHERE TypeGUID = @TypeGUID ORDER By Number";
			dataAdapter.SelectCommand.Parameters.AddWithValue("@TypeGUID", TypeGUID);
			dataAdapter.Fill(dataTable);
			return dataTable;
		}

		/// <summary>
		/// Adds account name, Latin name and code from vwAccAndDist; the inner join drops cash rows
		/// whose AccGUID has no match there. The table is named BillTypeCash, the name
		/// UpdateInsertCard reads its cash rows from.
		/// </summary>
		public static DataTable GetAccCashListOfBillTypes(Guid TypeGUID)
		{
			DataTable dataTable = new DataTable("BillTypeCash");
			SqlDataAdapter dataAdapter = new SqlDataAdapter("",(SqlConnection)BaseClass.GetConnection());
			dataAdapter.SelectCommand.CommandText = @"
                select btc.*, ac.Name AS AccName, ac.LatinName as AccLatinName, ac.Code as AccCode
                from 
                    BillTypeCash as btc 
                    inner join vwAccAndDist as ac on ac.GUID = btc.AccGUID
                WHERE btc.TypeGUID = @TypeGUID ORDER By Number";
			dataAdapter.SelectCommand.Parameters.AddWithValue("@TypeGUID", TypeGUID);
			dataAdapter.Fill(dataTable);
			return dataTable;
		}

		/// <summary>
		/// Filters the cached CashingData.m_BillTypeCash table by TypeGUID written as a quoted
		/// literal; no sort order is given, unlike the database query ordered by Number.
		/// </summary>
		public static DataRow[] GetAccCashListOfBillTypes_FromCash(Guid TypeGUID)
		{
			return DataAccess.CashingData.m_BillTypeCash.Select("TypeGUID = '" + TypeGUID.ToString() + "'");
		}
			
		#endregion

		#region Bill Types in POS
		/// <summary>
		/// Among rows with Type 1, finds the lowest Number for each BillType value 1 and 3 and
		/// returns the matching full vwBillType rows ordered by BillType. Example: BillType 1 rows
		/// numbered 4 and 7 and a BillType 3 row numbered 2 give the rows numbered 4 and 2. The
		/// star also returns bt2's BillType and Number, which Fill adds as BillType1 and Number1.
		/// </summary>
		public static DataTable GetFirstSalesAndReturnBillTypeForPOS()
		{
			DataTable dataTable = new DataTable("BillType");
			SqlDataAdapter dataAdapter = new SqlDataAdapter("", (SqlConnection)BaseClass.GetConnection());
			dataAdapter.SelectCommand.CommandText = @"
            select * from vwBillType as bt1 inner join 
                (
                select BillType, min(Number) as Number
                from 
                    BillType as btc
                where type = 1 and BillType in (1, 3)
                group by BillType
                ) as bt2 on bt1.BillType = bt2.BillType and bt1.Number = bt2.Number and Type = 1
                ORDER By bt1.BillType
            ";
			dataAdapter.Fill(dataTable);
			return dataTable;
		}
		#endregion

		#endregion

		#region HelperClass
		/// <summary>
		/// Holds one AccGroup GUID and name as read by GetDepartmentList; Name starts empty and
		/// guid starts as Guid.Empty.
		/// </summary>
		public class DepartmentNode
		{
			public DepartmentNode()
			{}
			public string	Name ="";
			public Guid     guid = Guid.Empty;
		}
		/// <summary>
		/// Typed wrapper over CollectionBase. RemoveNode matches by reference because
		/// DepartmentNode does not override Equals, and CollectionBase throws ArgumentException
		/// when the node is absent.
		/// </summary>
		public class DepartmentNodeCollection : System.Collections.CollectionBase
		{
			public DepartmentNodeCollection()
			{}
			public void AddNode( DepartmentNode m_Node ) 
			{
				List.Add( m_Node );
			}
			public void RemoveNode( DepartmentNode m_Node ) 
			{
				List.Remove( m_Node );
			}

			/// <summary>
			/// Reads cast the stored object back to DepartmentNode; an index outside 0 to Count - 1
			/// throws ArgumentOutOfRangeException from the underlying list.
			/// </summary>
			public DepartmentNode this[ int nodeIndex ] 
			{
				get
				{
					return( (DepartmentNode) List[nodeIndex] );
				}
				set 
				{
					List[nodeIndex] = value;
				}
			}
		}
		#endregion
	}
}
