/*
 * Reads and writes cost center records in SQL Server through connections from
 * BaseClass.GetConnection. GetTableSchema builds an empty CostCenter table that callers fill and
 * pass to UpdateInsertCard, which saves its first row through a stored procedure inside a
 * transaction. GetCostCentersList and GetCard load records, DeleteCard removes one, and the static
 * helpers run parameterized text queries and return the first match or a default value. The two
 * GetCostCenterOf methods query only when the inherited m_DataType is SQLServer.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using DataAccess;

namespace AccDataAccess
{
    public class CostCenterData : BaseClass
    {
        /// <summary>
        /// Builds the schema in code without querying the database; the table is named CostCenter
        /// so that UpdateInsertCard can find it by that name once a caller adds it to a DataSet.
        /// </summary>
        public static DataTable GetTableSchema()
        {
            DataTable dt = new DataTable(AccDbConst.Tables.CostCenter);
            DataColumn tmpColumn;

            tmpColumn = new DataColumn("GUID", System.Type.GetType("System.Guid"));
            dt.Columns.Add(tmpColumn);

            tmpColumn = new DataColumn("ParentGUID", System.Type.GetType("System.Guid"));
            dt.Columns.Add(tmpColumn);

            tmpColumn = new DataColumn("Number", System.Type.GetType("System.Int32"));
            dt.Columns.Add(tmpColumn);

            tmpColumn = new DataColumn("Name", System.Type.GetType("System.String"));
            dt.Columns.Add(tmpColumn);

            tmpColumn = new DataColumn("LatinName", System.Type.GetType("System.String"));
            dt.Columns.Add(tmpColumn);

            tmpColumn = new DataColumn("Code", System.Type.GetType("System.String"));
            dt.Columns.Add(tmpColumn);

            // UpdateInsertCard does not send CodeName or LenCode to the procedure.
            tmpColumn = new DataColumn("CodeName", System.Type.GetType("System.String"));
            dt.Columns.Add(tmpColumn);

            tmpColumn = new DataColumn("LenCode", System.Type.GetType("System.Int32"));
            dt.Columns.Add(tmpColumn);

            return dt;
        }

        /// <summary>
        /// The static initializers copy the AccDbConst.Fields values when this type is first used,
        /// so a later reassignment in AccDbConst.Fields does not show up here.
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
        /// The procedure gets the current user's flag and admin bit, and its result is filled into
        /// a table named CostCenter. SqlDataAdapter.Fill opens a closed connection and closes it
        /// again, and it leaves an open connection open.
        /// </summary>
        public DataSet GetCostCentersList()
        {
            DataSet ds = new DataSet();

            SqlConnection Cnn = (SqlConnection)GetConnection();
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.prcCostCenter_GetListForTree, Cnn);
            adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
            adapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            adapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
            adapter.Fill(ds, AccDbConst.Tables.CostCenter);

            return ds;
        }
        /// <summary>
        /// Only row 0 is saved. A missing table or an empty one throws before the try block, so
        /// that exception reaches the caller. The return value is the GUID already in the row and
        /// is not read back from the procedure, so the caller must set it first. When execution
        /// fails, the method returns Guid.Empty.
        /// </summary>
        public Guid UpdateInsertCard(DataSet ds)
		{
            DataRow Row = ds.Tables[AccDbConst.Tables.CostCenter].Rows[0];

            SqlConnection Cnn = (SqlConnection)GetConnection();
            SqlCommand Command = new SqlCommand(AccDbConst.StoredProcedure.prcCostCenter_UpdateInsert, Cnn);
            Command.CommandType = CommandType.StoredProcedure;

            // Parameter names and row columns come from DataAccess.DbConst; a DBNull in the row is
            // sent as SQL NULL.
            Command.Parameters.Add(DataAccess.DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = Row[DataAccess.DbConst.Fields.FldGUID];
            Command.Parameters.Add(DataAccess.DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = Row[DataAccess.DbConst.Fields.FldParentGUID];
            Command.Parameters.Add(DataAccess.DbConst.Param.Number, SqlDbType.Int).Value = Row[DataAccess.DbConst.Fields.FldNumber];
            Command.Parameters.Add(DataAccess.DbConst.Param.Name, SqlDbType.VarChar).Value = Row[DataAccess.DbConst.Fields.FldName];
            Command.Parameters.Add(DataAccess.DbConst.Param.LatinName, SqlDbType.VarChar).Value = Row[DataAccess.DbConst.Fields.FldLatinName];
            Command.Parameters.Add(DataAccess.DbConst.Param.Code, SqlDbType.VarChar).Value = Row[DataAccess.DbConst.Fields.FldCode];

            // SqlConnection.BeginTransaction throws on a closed connection, and here that happens
            // outside the try. The command must be enlisted in the transaction, because SqlClient
            // refuses to run a command on a connection that has a pending local transaction.
            SqlTransaction Trans = Cnn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDepartment);
            Command.Transaction = Trans;

            try
            {
                Command.ExecuteNonQuery();

                Trans.Commit();
                // If the GUID is DBNull, this cast throws after Commit. The catch then finds
                // Trans.Connection null and returns Guid.Empty, although the procedure has already
                // run.
                return (Guid)Row[DataAccess.DbConst.Fields.FldGUID];

            }
            catch (Exception ex)
            {

                ex.Message.ToString();
                // Connection is null once the transaction has been committed or rolled back, and
                // Rollback would throw in that state.
                if (Trans.Connection != null)
                    Trans.Rollback();
                return Guid.Empty;
            }
        }
       public DataSet GetCard(Guid g)
        {
            return DbTools.GetRec(AccDbConst.Tables.CostCenter, g);
        }

        /// <summary>
        /// Returns true whenever DeleteRec does not throw; any exception is rethrown, so false is
        /// never returned.
        /// </summary>
        public bool DeleteCard(Guid g)
        {
            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.CostCenter,g);
            }
            catch (Exception e)
            {
                throw (e);
            }

            return true;
        }

        public class DepartmentNode
        {
            public string Name = "";
            public Guid guid = Guid.Empty;
        }
        /// <summary>
        /// Typed list of DepartmentNode. RemoveNode matches by reference because DepartmentNode
        /// does not override Equals, so a new node with the same Name and guid removes nothing.
        /// </summary>
        public class DepartmentNodeCollection : CollectionBase
        {
            public void AddNode(DepartmentNode m_Node)
            {
                this.List.Add(m_Node);
            }

            public void RemoveNode(DepartmentNode m_Node)
            {
                this.List.Remove(m_Node);
            }
            public DepartmentNode this[int nodeIndex]
            {
                get
                {
                    return ((DepartmentNode)(this.List[nodeIndex]));
                }
                set
                {
                    this.List[nodeIndex] = value;
                }
            }
        }
        /// <summary>
        /// Rows come in cost center number order. GetGuid and GetString throw on a NULL Guid or
        /// Name, and that exception leaves the loop with a partly filled collection that is never
        /// returned.
        /// </summary>
        public static DepartmentNodeCollection GetDepartmentList()
        {

            DepartmentNodeCollection dnc = new DepartmentNodeCollection();
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT Guid,Name FROM CostCenter ORDER BY number ";
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    DepartmentNode DpNode = new DepartmentNode();
                    DpNode.guid =reader.GetGuid(0);
                    DpNode.Name = reader.GetString(1);                    
                    dnc.AddNode(DpNode);
                }
                reader.Close();
                return dnc;
            }
            catch (SqlException exp)
            {
                throw (exp);
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Returns "" when no row has this GUID, and the first row's name if several do.
        /// </summary>
        public static string DepName(Guid g)
        {
            string str = "";
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT Name FROM CostCenter WHERE GUID = @GUID";
            cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = g;
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    str = reader.GetString(0);
                }
                reader.Close();
                return str;
            }
            catch (SqlException exp)
            {
                throw (exp);
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// The lookup runs against the Material table and returns the ParentGUID of the row whose
        /// GUID is gEmp. The parameter doubles as the result, so an unknown GUID comes back
        /// unchanged: passing g with no match returns g.
        /// </summary>
        public static System.Guid CostCenterGuid(System.Guid gEmp)
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT ParentGUID FROM Material WHERE GUID = @GUID";
            cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = gEmp;
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    gEmp = reader.GetGuid(0);
                }
                reader.Close();
                return gEmp;
            }
            catch (SqlException exp)
            {
                throw (exp);
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Self-join in which s is the cost center named deptname and p is its parent, so the
        /// parent's name is returned. A center with a NULL ParentGUID does not join, and a null
        /// deptname becomes "= NULL", which matches nothing; both cases return "".
        /// </summary>
        public static string fDepname(string deptname)
        {
            string str = "";
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT p.Name  FROM CostCenter s, CostCenter p WHERE s.ParentGUID =p.GUID and s.name = @Name";
            cmd.Parameters.AddWithValue("@Name", (object)deptname ?? DBNull.Value);
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    str = reader.GetString(0);
                }
                reader.Close();
                return str;
            }
            catch (SqlException exp)
            {
                throw (exp);
            }
            finally
            {
                cmd.Dispose();
            }
        }

        #region CostCenter

        /// <summary>
        /// For any database type other than SQLServer no query runs, the table stays empty and null
        /// is returned. The returned row still belongs to dtResult and carries every column that
        /// SELECT * yields.
        /// </summary>
        public static DataRow GetCostCenterOfCode(string code)
        {
            DataTable dtResult = new DataTable(AccDbConst.Tables.CostCenter);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = cmd;
                cmd.CommandText = "SELECT * FROM CostCenter WHERE Code = @code";
                cmd.Parameters.AddWithValue("code", code);

                da.Fill(dtResult);
            }
            if (dtResult.Rows.Count > 0) { return dtResult.Rows[0]; }
            return null;
        }
        /// <summary>
        /// Names need not be unique, and without ORDER BY it is not fixed which of several matching
        /// rows comes back first.
        /// </summary>
        public static DataRow GetCostCenterOfName(string name)
        {
            DataTable dtResult = new DataTable(AccDbConst.Tables.CostCenter);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = cmd;
                cmd.CommandText = "SELECT * FROM CostCenter WHERE Name = @Name";
                cmd.Parameters.AddWithValue("@Name", name);

                da.Fill(dtResult);
            }
            if (dtResult.Rows.Count > 0) { return dtResult.Rows[0]; }
            return null;
        }

        #endregion CostCenter

    }
}
