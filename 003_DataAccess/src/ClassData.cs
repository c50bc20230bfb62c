/*
 * Reads and writes the Class hierarchy, whose rows carry a ParentGUID linking each class to its
 * parent, and answers small lookups on it. GetTableSchema defines the in-memory table that
 * GetTable and the Oracle branch of GetClasssList fill. GetClasssList and UpdateInsertCard branch
 * on the inherited m_DataType between a SQL Server path and an Oracle path, while the lookups and
 * GetClassListForTree use SQL Server only. On Oracle, GUIDs are written as RAW bytes with
 * ToByteArray and rebuilt with the Guid byte-array constructor, its inverse, so a value written
 * here reads back unchanged. GetCard and DeleteCard defer to DbTools.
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
	/// Summary description for ClassData.
	/// </summary>
	public class ClassData: BaseClass
	{
		public ClassData()
		{
		}

		/// <summary>
		/// Short aliases for the DbConst.Fields column names used on Class rows, including the
		/// parent link.
		/// </summary>
		public class FieldNames
		{
			public FieldNames() { }
			public static string GUID = DbConst.Fields.FldGUID;
			public static string Number = DbConst.Fields.FldNumber;
			public static string ParentGUID = DbConst.Fields.FldParentGUID;
			public static string Name = DbConst.Fields.FldName;
			public static string LatinName = DbConst.Fields.FldLatinName;
			public static string Code = DbConst.Fields.FldCode;
		}


		/// <summary>
		/// Получаем структуру(Schema) таблицы Class
		/// </summary>
		/// <returns>System.Data.DataTable</returns>
		public static System.Data.DataTable GetTableSchema()
		{
			// Literal column names must match the DbConst.Fields names UpdateInsertCard reads.
			// CodeName and LenCode are filled only by the Oracle branch of GetClasssList.
			System.Data.DataTable dt = new DataTable(DbConst.Tables.Class);
			DataColumn dc;

			dc = new DataColumn("GUID",System.Type.GetType("System.Guid"));
			dt.Columns.Add(dc);
			dc = new DataColumn("ParentGUID",System.Type.GetType("System.Guid"));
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
		/// Every row must carry non-null 16-byte RAW values in both GUID and ParentGUID; a NULL
		/// parent fails the byte[] cast. The reader is left open for the caller.
		/// </summary>
		public static System.Data.DataTable GetTable(OracleDataReader odr)
		{
			DataTable dt = GetTableSchema();

			while(odr.Read())
			{
				DataRow dr = dt.NewRow();
				dr["GUID"] = new System.Guid((byte[])odr["GUID"]);
				dr["ParentGUID"] = new System.Guid((byte[])odr["ParentGUID"]);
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
		/// Returns a DataSet holding one table named DbConst.Tables.Class. The SQL Server branch
		/// passes the current user's flag and admin bit to the procedure; the Oracle branch passes
		/// neither and keeps every row its cursor returns.
		/// </summary>
		public DataSet GetClasssList()
		{
			DataSet ds = new DataSet();
			//Открываем соединение
			if(m_DataType == DataBaseType.SQLServer)
			{	//MS SQL
				SqlConnection SqlConn = (SqlConnection)GetConnection(); 
				// SQL Server specific
				SqlDataAdapter am = new SqlDataAdapter();
				am.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcClass_GetListForTree,SqlConn);
				am.SelectCommand.CommandType = CommandType.StoredProcedure; 
				// m_Flag goes as BigInt and m_AllRec as Bit; GetCurrentUserInfo is called once for
				// each parameter.
				am.SelectCommand.Parameters.Add( "@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
				am.SelectCommand.Parameters.Add( "@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;

				// Fill DataSet
				am.Fill(ds,DbConst.Tables.Class);
				return ds;
			}
			else
			{	//Oracle
				OracleConnection SqlConn = (OracleConnection)GetConnection(); 
				OracleCommand cmdSelectDogovor = new OracleCommand(DbConst.StoredProcedure.prcClass_GetListForTree,SqlConn); 
				cmdSelectDogovor.CommandType = CommandType.StoredProcedure; 
				// On Oracle the procedure hands back its rows through an output cursor parameter
				// named Result, and ExecuteReader reads from that cursor.
				cmdSelectDogovor.Parameters.Add( "Result", OracleType.Cursor).Direction = ParameterDirection.Output;
				OracleDataReader odr = cmdSelectDogovor.ExecuteReader();
				DataTable st = GetTableSchema();
				while(odr.Read())
				{
					DataRow dr = st.NewRow();
					dr["GUID"] = new System.Guid((byte[])odr["GUID"]);
					dr["ParentGUID"] = new System.Guid((byte[])odr["ParentGUID"]);
					dr["Number"] = odr["Num"];
					dr["Name"] = odr["Name"];
					dr["LatinName"] = odr["LatinName"];
					dr["Code"] = odr["Code"];
					// Unlike GetTable, this branch also copies CodeName and LenCode, so the cursor
					// must return those columns or the reader indexer throws.
					dr["CodeName"] = odr["CodeName"];
					dr["LenCode"] = odr["LenCode"];
					st.Rows.Add(dr);
				}
				odr.Close();
				ds.Tables.Add(st);
				return ds;
			}
		} //GetClasssList
		

		/// <summary>
		/// Saves Rows[0] of the Class table and returns its GUID, or Guid.Empty if the write or
		/// commit fails. Errors raised before the try, such as an empty table or a connection that
		/// is not open at BeginTransaction, propagate instead.
		/// </summary>
		public static System.Guid UpdateInsertCard(System.Data.DataSet ds)
		{
			//Обновляем запись
			System.Guid gResult;
			if(m_DataType == DataBaseType.SQLServer)
			{//MS SQL
				System.Data.DataRow dr = ds.Tables[DbConst.Tables.Class].Rows[0];
				SqlConnection SqlConn = (SqlConnection)GetConnection(); 
				SqlCommand SqlComm = new SqlCommand(DbConst.StoredProcedure.prcClass_UpdateInsert,SqlConn);
                SqlComm.CommandType = CommandType.StoredProcedure; 
				//Устанавливаем значения параметров
				SqlComm.Parameters.Add(DbConst.Param.GUID,SqlDbType.UniqueIdentifier).Value = dr[DbConst.Fields.FldGUID];
                SqlComm.Parameters.Add(DbConst.Param.ParentGUID,SqlDbType.UniqueIdentifier).Value = dr[DbConst.Fields.FldParentGUID];
				SqlComm.Parameters.Add(DbConst.Param.Number,SqlDbType.Int).Value = dr[DbConst.Fields.FldNumber];
				SqlComm.Parameters.Add(DbConst.Param.Name,SqlDbType.VarChar).Value = dr[DbConst.Fields.FldName];
				SqlComm.Parameters.Add(DbConst.Param.LatinName,SqlDbType.VarChar).Value = dr[DbConst.Fields.FldLatinName];
				SqlComm.Parameters.Add(DbConst.Param.Code,SqlDbType.VarChar).Value = dr[DbConst.Fields.FldCode];
				SqlTransaction transaction = SqlConn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertClass);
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
					// The transaction's Connection is null once it has been committed or rolled
					// back, and Rollback would then throw, so the check skips it.
					if (transaction.Connection != null)
						transaction.Rollback(DbConst.Trans.UpdateInsertClass);
					gResult = System.Guid.Empty; 
				}
				return gResult;
			}
			else
			{//ORACLE
				System.Data.DataRow dr = ds.Tables[DbConst.Tables.Class].Rows[0];
				OracleConnection SqlConn = (OracleConnection)GetConnection(); 
				OracleCommand SqlComm = new OracleCommand(DbConst.StoredProcedure.prcClass_UpdateInsert,SqlConn);
				SqlComm.CommandType = CommandType.StoredProcedure; 
				//Устанавливаем значения параметров
				SqlComm.Parameters.Add( "GUIDParam", OracleType.Raw).Value = ((System.Guid)(dr[DbConst.Fields.FldGUID])).ToByteArray();
				SqlComm.Parameters.Add( "ParentGUIDParam", OracleType.Raw).Value = ((System.Guid)(dr[DbConst.Fields.FldParentGUID])).ToByteArray();
				SqlComm.Parameters.Add( "NumParam", OracleType.Number).Value = dr[DbConst.Fields.FldNumber];
				SqlComm.Parameters.Add( "NameParam", OracleType.VarChar).Value = dr[DbConst.Fields.FldName];
				SqlComm.Parameters.Add( "LatinNameParam", OracleType.VarChar).Value = dr[DbConst.Fields.FldLatinName];
				SqlComm.Parameters.Add( "CodeParam", OracleType.VarChar).Value = dr[DbConst.Fields.FldCode];
				// Unnamed transaction at the provider's default isolation; the catch rolls it back
				// unconditionally.
				OracleTransaction transaction = SqlConn.BeginTransaction();
				SqlComm.Transaction = transaction;

				try
				{
					SqlComm.ExecuteNonQuery();
					transaction.Commit();
					gResult = (System.Guid)dr[DbConst.Fields.FldGUID];
				}
				catch (System.Exception ex)
				{
					string Message = ex.Message;
					transaction.Rollback();
					gResult = System.Guid.Empty; 
				}
				return gResult;
			}
		} //UpdateInsertCard
		

		/// <summary>
		/// Получаем данные окна Add Class 
		/// </summary>		
		public static System.Data.DataSet GetCard(System.Guid g)
		{
			return DbTools.GetRec(DbConst.Tables.Class,g);
		} // GetCard
	

		/// <summary>
		/// Удаляем запись "Add Class"
		/// </summary>
		public static bool DeleteCard(System.Guid g)
		{
			// Returns true whenever DeleteRec returns normally; failures are rethrown, so false is
			// never returned.
			try
			{
				DbTools.DeleteRec(DbConst.Tables.Class,g);
			}
			catch(System.Exception ex)
			{
				throw ex;
			}
			return true;
		} // DeleteCard

		//-------------------------------

		public class ClassNode
		{
			public string Name = "";
			public System.Guid guid = System.Guid.Empty;
			public ClassNode()
			{
			}
		}

		/// <summary>
		/// Typed wrapper over CollectionBase; RemoveNode matches by reference because ClassNode
		/// does not override Equals.
		/// </summary>
		public class ClassNodeCollection : System.Collections.CollectionBase
		{
			public 	ClassNodeCollection()
			{
			}

			public void AddNode(ClassNode m_Node)
			{
				this.List.Add(m_Node);
			}
            
			public void RemoveNode(ClassNode m_Node)
			{
				this.List.Remove(m_Node);
			}

			public ClassNode this[int nodeIndex]
			{
				get{  return( (ClassNode) List[nodeIndex] );}
				set{  List[nodeIndex] = value;         }
			}
		}

		/// <summary>
		/// полный перечень таблицы Classs.
		/// </summary>
		/// <returns>ClassNodeCollection</returns>
		public static ClassNodeCollection GetClassList()
		{
			ClassNodeCollection Nodes = new ClassNodeCollection();
			// Reads ClassHierarchy ordered by number; the cast requires GetConnection to yield a
			// SqlConnection.
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT Guid,Name FROM ClassHierarchy ORDER BY number ";

			try
			{
				SqlDataReader sqlread = cmd.ExecuteReader();
				while(sqlread.Read())
				{
					ClassNode node = new ClassNode();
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

		/// <summary>
		/// Название Классса в таблице Классс по Guid.
		/// </summary>
		/// <param name="g">Guid Классса</param>
		/// <returns>Название Классс</returns>
		public static string DepName(System.Guid g)
		
		{
			// Stays empty when no ClassHierarchy row has this GUID; when several match, only the
			// first is read.
			string Name  = "";
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT Name FROM ClassHierarchy WHERE GUID ='"+ g.ToString() + "'";

			try
			{
				SqlDataReader sqlread = cmd.ExecuteReader();
				if(sqlread.Read())
				{
					Name = sqlread.GetString(0);
				}
				sqlread.Close();
			}
			catch(SqlException e) { throw e; }
			finally { cmd.Dispose(); }
			return Name;
		}


		/// <summary>
		/// Классс к которому приписан данный сотрудник.
		/// </summary>
		/// <param name="gEmp">GUID сотрудника</param>
		/// <returns>GUID Классс</returns>
		public static System.Guid  DepGuid(System.Guid gEmp)
		
		{
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT ClassGuid FROM Employee WHERE GUID ='"+ gEmp.ToString() + "'";

			try
			{
				SqlDataReader sqlread = cmd.ExecuteReader();
				if(sqlread.Read())
				{
					// When no Employee row matches, gEmp keeps its input value, so the method
					// returns the employee's own GUID rather than a class GUID, and an empty
					// result cannot signal a miss.
					gEmp = sqlread.GetGuid(0);
				}
				sqlread.Close();
			}
			catch(SqlException e) { throw e; }
			finally { cmd.Dispose(); }
			return gEmp;
		}

		/// <summary>
		/// Self-join: s is the class whose name equals deptname and p is the row whose GUID is
		/// s.ParentGUID, so the parent's name is returned. Example: if class "Audit" has ParentGUID
		/// pointing at "Finance", fDepname("Audit") yields "Finance". Returns "" when the name is
		/// unknown or has no parent row; with duplicate names only the first row read is used.
		/// </summary>
		public static string fDepname(string deptname)

		{
			string Name  = "";
			SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = " SELECT p.Name " +
				              " FROM ClassHierarchy s,ClassHierarchy p " +
							  " WHERE s.ParentGUID =p.GUID"+
							  " and s.name=@DeptName";
			// Null is mapped to "" because SqlCommand treats a parameter whose Value is null as
			// not supplied and the query then fails.
			cmd.Parameters.Add("@DeptName", SqlDbType.VarChar).Value = (deptname == null) ? "" : deptname;

			try
			{
				SqlDataReader sqlread = cmd.ExecuteReader();
				if(sqlread.Read())
				{
					Name = sqlread.GetString(0);
				}
				sqlread.Close();
			}
			catch(SqlException e) { throw e; }
			finally { cmd.Dispose(); }
			return Name;
		}

		///////////////////////////////////////////////////////////////
		///  Классс                                                      ///
		///////////////////////////////////////////////////////////////
		public static System.Data.DataSet GetClassListForTree()
		{
			// Same SQL Server call as the first branch of GetClasssList, but static and
			// independent of m_DataType, and the result table is named
			// DbConst.Tables.DepartmentHeerarchy, so callers must look it up under that name.
			System.Data.DataSet ds = new DataSet();
			SqlConnection SqlConn = (SqlConnection)GetConnection(); 
			// SQL Server specific
			SqlDataAdapter am = new SqlDataAdapter();
			am.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcClass_GetListForTree,SqlConn);
			am.SelectCommand.CommandType = CommandType.StoredProcedure; 
			am.SelectCommand.Parameters.Add( "@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
			am.SelectCommand.Parameters.Add( "@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;

			// Fill DataSet
			am.Fill(ds,DbConst.Tables.DepartmentHeerarchy);
			return ds;
		} // GetClassListForTree
	}
}
