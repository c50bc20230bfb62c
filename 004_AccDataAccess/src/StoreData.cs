/*
 * Reads and writes store records in SQL Server, and defines a small typed list of store names and
 * keys. Most lookups build a command on the connection from GetConnection, read one value or fill
 * a DataTable, and dispose the command. Saving goes through a stored procedure inside a local
 * transaction. Loading and deleting a card go through DbTools. The store queries use the Guid,
 * Name, Number and ParentGUID columns, and StoreGuid reads ParentGUID from Material.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using DataAccess;

namespace AccDataAccess
{
    /// <summary>
    /// Store-Data-Access-Class
    /// </summary>
	public class StoreData : BaseClass
    {
        /// <summary>
        /// Fieldnames
        /// </summary>
		public class FieldNames
		{
			public static string GUID = AccDbConst.Fields.FldGUID;
			public static string Number = AccDbConst.Fields.FldNumber;
			public static string ParentGUID = AccDbConst.Fields.FldParentGUID;
			public static string Name = AccDbConst.Fields.FldName;
			public static string LatinName = AccDbConst.Fields.FldLatinName;
			public static string Code = AccDbConst.Fields.FldCode;
		}
		/// <summary>
		/// Builds an empty, unattached Store table with eight typed columns. CodeName and LenCode
		/// have no entry in FieldNames. No key or constraints are set.
		/// </summary>
		public static DataTable GetTableSchema()
		{
			DataTable table = new DataTable(AccDbConst.Tables.Store);

			DataColumn column = new DataColumn("GUID",System.Type.GetType("System.Guid"));
			table.Columns.Add(column);
			column = new DataColumn("ParentGUID",System.Type.GetType("System.Guid"));
			table.Columns.Add(column);
			column = new DataColumn("Number",System.Type.GetType("System.Int32"));
			table.Columns.Add(column);
			column = new DataColumn("Name",System.Type.GetType("System.String"));
			table.Columns.Add(column);
			column = new DataColumn("LatinName",System.Type.GetType("System.String"));
			table.Columns.Add(column);
			column = new DataColumn("Code",System.Type.GetType("System.String"));
			table.Columns.Add(column);
			column = new DataColumn("CodeName",System.Type.GetType("System.String"));
			table.Columns.Add(column);
			column = new DataColumn("LenCode",System.Type.GetType("System.Int32"));
			table.Columns.Add(column);

			return table;
		}
		/// <summary>
		/// Lade Liste
		/// </summary>
		public DataSet GetStoresList()
		{
			
			// Fill with a table name makes the result table carry the Store table name, so callers
			// can index the DataSet by that constant.
			DataSet StoreList = new DataSet();
			SqlConnection sqlConn = (SqlConnection)GetConnection();
			SqlDataAdapter Command = new SqlDataAdapter();


			Command.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.prcStore_GetListForTree, sqlConn);
			Command.SelectCommand.CommandType = CommandType.StoredProcedure;
			// The flag and the admin bit both come from the current user info, and the stored
			// procedure decides which rows the user may see.
			Command.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value  = GetCurrentUserInfo().m_Flag;
			Command.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value  = GetCurrentUserInfo().m_AllRec;
			Command.Fill(StoreList,AccDbConst.Tables.Store);

			return StoreList ; 
		}
		/// <summary>
		/// Get List of Store depending on BrowsAllRec 
		/// </summary>
		public static DataTable GetList(bool BrowsAllRec, Int64 userFlag)
		{
			DataTable StoreList = new DataTable();

			SqlDataAdapter Command = new SqlDataAdapter();
			Command.SelectCommand = new SqlCommand("SELECT st.Guid, st.Name AS StoreName FROM Store AS st ", (SqlConnection)GetConnection());

            // When BrowsAllRec is false, a store is kept only if its Security row shares a bit
            // with userFlag. For example, BrowseFlag 6 with userFlag 2 gives 6 & 2 = 2 and keeps
            // the store, while userFlag 1 gives 0 and drops it.
            if (!BrowsAllRec)
            {
                Command.SelectCommand.CommandText += "INNER JOIN Security AS s ON s.GUID = st.GUID AND s.BrowseFlag & @UserFlag <> 0 ";
                Command.SelectCommand.Parameters.Add(new SqlParameter("@UserFlag", userFlag));
            }
			 
			// The join text must be added before ORDER BY, and the trailing spaces keep the
			// fragments from running together. Sorting uses the StoreName alias from the select
			// list.
			Command.SelectCommand.CommandText += "Order by StoreName";
			Command.Fill(StoreList);

			return StoreList;
		}
		/// <summary>
		/// Aktuallisiere oder Einfügen in der Tabelle Store  
		/// </summary>
		/// <param name="ds">DataSet StoreList</param>
		/// <returns>Guid</returns>
		public Guid UpdateInsertCard(DataSet ds)
		{
            Guid RetGuid;

            // Only the first row is saved and any further rows are ignored. An empty table throws
            // here, before the try block, so the caller sees that exception.
            DataRow row = ds.Tables[AccDbConst.Tables.Store].Rows[0];

			SqlConnection sqlConn =(SqlConnection)GetConnection();

            SqlCommand cmdDep = new SqlCommand(AccDbConst.StoredProcedure.prcStore_UpdateInsert, sqlConn);
            cmdDep.CommandType = CommandType.StoredProcedure;

            // Parameter and field names come from DbConst, not AccDbConst, so they must match the
            // names the stored procedure and the row use.
            cmdDep.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = row[DbConst.Fields.FldGUID];
            cmdDep.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = row[DbConst.Fields.FldParentGUID];
            cmdDep.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = row[DbConst.Fields.FldNumber];
            cmdDep.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = row[DbConst.Fields.FldName];
            cmdDep.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = row[DbConst.Fields.FldLatinName];
            cmdDep.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = row[DbConst.Fields.FldCode];
                       
            // BeginTransaction needs an open connection, so the connection from GetConnection must
            // already be open at this point.
            SqlTransaction sqlTransaction = sqlConn.BeginTransaction(
                IsolationLevel.ReadCommitted,
                DbConst.Trans.UpdateInsertDepartment
                );

            // The command has to be enlisted before it runs, because SqlClient rejects commands on
            // a connection with a pending transaction unless they carry it.
            cmdDep.Transaction = sqlTransaction;

            try
            {

                cmdDep.ExecuteNonQuery();
                 
                sqlTransaction.Commit();

				// The returned key is the one already in the row, so the caller must fill FldGUID
				// before saving; a DBNull there makes this cast throw after the commit, and the
				// catch then returns Guid.Empty without a rollback.
				RetGuid = (Guid)row[DbConst.Fields.FldGUID];
            }
            catch (Exception e)
            {
                String ins = e.Message;

                // Rolls back the whole transaction; the failure is reported to the caller only as
                // Guid.Empty.
                if (sqlTransaction.Connection != null)
                    sqlTransaction.Rollback(); ;
				RetGuid = Guid.Empty;
            }

            return RetGuid;
		}

        /// <summary>
        /// Storecard 
        /// </summary>
        /// <param name="g"></param>
        /// <returns>Store</returns>
		public DataSet GetCard(Guid g)
		{
			return DbTools.GetRec(AccDbConst.Tables.Store, g);
		}

        /// <summary>
        /// DELETECard 
        /// </summary>
        /// <param name="g"></param>
        /// <returns>true or false</returns>
        public bool DeleteCard(Guid g)
		{
			// Success returns true, and every exception is thrown again, so this method never
			// returns false.
			try
			{
                DbTools.DeleteRec(AccDbConst.Tables.Store, g);
				return true;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		public class DepartmentNode
		{
			public string Name = "";
			public Guid guid = Guid.Empty;
		}

		/// <summary>
		/// Typed wrapper over CollectionBase's list. The indexer casts each item back to
		/// DepartmentNode.
		/// </summary>
		public class DepartmentNodeCollection: CollectionBase
		{

			public DepartmentNodeCollection()
			{
			}
			public void AddNode(DepartmentNode m_Node)
			{
				List.Add(m_Node);
			}
			/// <summary>
			/// DepartmentNode does not override Equals, so removal matches by reference.
			/// CollectionBase throws ArgumentException when the node is not in the list.
			/// </summary>
			public void RemoveNode(DepartmentNode m_Node)
			{
				List.Remove(m_Node);
			}
			public DepartmentNode this[int nodeIndex]
			{
				get
				{
					return  (DepartmentNode) List[nodeIndex];
				}
				set
				{
					List[nodeIndex]= value;
				}
			}
		}

		/// <summary>
		/// Lade Liste
		/// </summary>
		public static DepartmentNodeCollection GetDepartmentList()
		{
			// Returns one node per Store row, in Number order. A NULL Name makes GetString throw.
			DepartmentNodeCollection DepNodes = new DepartmentNodeCollection();

			SqlCommand cmd = new SqlCommand("",(SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT Guid,Name FROM Store ORDER BY number ";

			try
			{
                SqlDataReader r = cmd.ExecuteReader();
				while (r.Read())
				{
					DepartmentNode n = new DepartmentNode();
					n.guid = r.GetGuid(0);
					n.Name = r.GetString(1);
					DepNodes.AddNode(n);
				}
				r.Close();
			}
			catch(SqlException ex)
			{
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}

			return DepNodes;
		}

		public static string DepName(Guid g)
		{
			string depname= "";

			SqlCommand cmd = new SqlCommand("",(SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT Name FROM Store WHERE GUID = @GUID" ; 
			cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = g;

			try
			{
                SqlDataReader r = cmd.ExecuteReader();
				// Only the first matching row is read. An unknown key leaves the empty string as
				// the result.
				if (r.Read())
				{
					 depname = r.GetString(0);
				}
				r.Close();
				
			}
			catch(SqlException e)
			{
				throw e;
			}
			finally
			{
				cmd.Dispose();
			}

			return depname;
		}

		public static Guid StoreGuid(Guid gEmp)
		{
			

			// Looks up the Material row with this key and returns its ParentGUID. If no row
			// matches, the key passed in comes back unchanged, so callers cannot tell a miss from
			// a hit by the type alone.
			SqlCommand cmd = new SqlCommand("",(SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT ParentGUID FROM Material WHERE GUID = @GUID";
			cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = gEmp;

			try
			{
                SqlDataReader r = cmd.ExecuteReader();
				if (r.Read())
				{
					// A NULL ParentGUID makes GetGuid throw instead of returning a value.
					gEmp =r.GetGuid(0);
				}
				r.Close();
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

		public static string fDepname(string deptname)
		{
			string g="";

			SqlCommand cmd = new SqlCommand("",(SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			// The self-join pairs each store with its parent and returns the parent's name.
			// Without ORDER BY, the first matching row decides the result when several stores
			// share the name.
			cmd.CommandText = " SELECT p.Name "+ 
							  " FROM Store s, Store p " +
							  " WHERE s.ParentGUID =p.GUID and s.name=@Name";
			// A null name is sent as the empty string. No match leaves the result as the empty
			// string.
			cmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = deptname ?? "";
			 
			try
			{
                SqlDataReader r = cmd.ExecuteReader();
				
				if (r.Read())
				{
					g = r.GetString(0);
				}
				r.Close();
			}
			catch(SqlException ex)
			{
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}

			return g; 
		}
		public static DataTable GetFirstStore()
		{
			DataTable dt = new DataTable("Store");
			SqlDataAdapter Command = new SqlDataAdapter("", (SqlConnection)GetConnection());
			// Returns the store with the lowest Number, with all of its columns. An empty Store
			// table gives an empty DataTable.
			Command.SelectCommand.CommandText = "SELECT top 1 * from Store ORDER By Number";

			Command.Fill(dt);
			return dt;
		}
	}

}
