using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    /// <summary>
    /// Provides functionality for managing asset groups within the application.
    /// </summary>
    public class AssetGroupData : BaseClass
    {
        #region Constructors
        public AssetGroupData()
        {

        }
        #endregion Constructors

        #region User Functions

        #region Getting Data

        /// <summary>
        /// Retrieves a list of all asset groups accessible to the current user.
        /// </summary>
        /// <returns>A <see cref="DataSet"/> containing the asset group information available to the current user.</returns>
        public DataSet GetAssetGroupsList()
        {
            DataSet ds = new DataSet();
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            SqlDataAdapter da;
            da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.prcAssetGroup_GetListForTree, conn);
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            // The @IsAdmin parameter is filled from m_AllRec.
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;

            // The result lands in a table named by AccDbConst.Tables.AssetGroup, which is the name
            // UpdateInsertCard(DataSet) reads from.
            da.Fill(ds, AccDbConst.Tables.AssetGroup);
            return ds;
        }

        /// <summary>
        /// Represents field name constants used for property mapping in the associated class.
        /// </summary>
        /// <remarks>This class defines string constants for common field names, such as GUID, Number,
        /// ParentGUID, Name, LatinName, and Code, which can be used when referencing properties of the containing
        /// class.</remarks>
        public class FieldNames
        {
          
            public static string GUID = AccDbConst.Fields.FldGUID;
            public static string Number = AccDbConst.Fields.FldNumber;
            public static string ParentGUID = AccDbConst.Fields.FldParentGUID;
            public static string Name = AccDbConst.Fields.FldName;
            public static string LatinName = AccDbConst.Fields.FldLatinName;
            public static string Code = AccDbConst.Fields.FldCode;

            public FieldNames() { }
        }

        #endregion Getting Data

        #region Updating Data

        /// <summary>
        /// Inserts a new card or updates an existing card in the system using the provided data set.
        /// </summary>
        /// <remarks>This method executes a stored procedure within a transaction. If the operation
        /// fails, the transaction is rolled back.</remarks>
        /// <param name="ds">The data set containing the card information to be inserted or updated.</param>
        /// <returns>The globally unique identifier (GUID) of the inserted or updated card. Returns <see
        /// cref="Guid.Empty"/> if the operation fails.</returns>
        public Guid UpdateInsertCard(DataSet ds)
        {
            Guid returnGUID;
            DataRow r = ds.Tables[AccDbConst.Tables.AssetGroup].Rows[0];
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcAssetGroup_UpdateInsert, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
            cmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];

            cmd.Parameters.AddWithValue("@AccGUID", r["AccGUID"]);
            cmd.Parameters.AddWithValue("@DepAccGUID", r["DepAccGUID"]);
            cmd.Parameters.AddWithValue("@AcmDepAccGUID", r["AcmDepAccGUID"]);
            cmd.Parameters.AddWithValue("@AccGUID1", r["AccGUID1"]);
            cmd.Parameters.AddWithValue("@AccGUID2", r["AccGUID2"]);
            cmd.Parameters.AddWithValue("@AccGUID3", r["AccGUID3"]);
            cmd.Parameters.AddWithValue("@AccGUID4", r["AccGUID4"]);
            cmd.Parameters.AddWithValue("@AccGUID5", r["AccGUID5"]);


            // The transaction is opened on the shared connection, so no other transaction may be
            // pending on it at this point.
            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertAssetGroup);
            cmd.Transaction = trans;
            try
            {
                cmd.ExecuteNonQuery();
                trans.Commit();
                returnGUID = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                String errorMsg = ex.Message;
                // Rolls back by the same name the transaction was begun with.
                if (trans.Connection != null)
                    trans.Rollback(AccDbConst.Trans.UpdateInsertAssetGroup);
                returnGUID = Guid.Empty;
            }

            return returnGUID;
        }


        /// <summary>
        /// Inserts a new card or updates an existing card in the system using the specified data row.
        /// </summary>
        /// <remarks>This method executes a database transaction to insert or update the card. If the
        /// operation fails, the transaction is rolled back and <see cref="Guid.Empty"/> is returned.</remarks>
        /// <param name="r">The data row containing the card information to be inserted or updated. Must not be null and should include
        /// fields such as GUID, ParentGUID, Number, Name, LatinName, and Code.</param>
        /// <returns>The globally unique identifier (GUID) of the inserted or updated card. Returns Guid.Empty if the operation
        /// fails.</returns>
        public static Guid UpdateInsertCard(DataRow r)
        {
            Guid returnGUID;
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcAssetGroup_UpdateInsert, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            cmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
            cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];

            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertAssetGroup);
            cmd.Transaction = trans;
            try
            {
                cmd.ExecuteNonQuery();
                trans.Commit();
                returnGUID = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                String errorMsg = ex.Message;
                if (trans.Connection != null)
                    trans.Rollback(AccDbConst.Trans.UpdateInsertAssetGroup);
                returnGUID = Guid.Empty;
            }

            return returnGUID;

        }

        /// <summary>
        /// Inserts a new card or updates an existing card in the system using the provided data row and transaction.
        /// </summary>
        /// <param name="r">The data row containing the card information to be inserted or updated. This argument must not be null.</param>
        /// <param name="trans">The SQL transaction context used to execute the database operation. Must be a valid, active transaction.</param>
        /// <returns>The globally unique identifier (GUID) of the inserted or updated card. The exception is rethrown if the
        /// operation fails.</returns>
        public static Guid UpdateInsertCard(DataRow r, SqlTransaction trans)
        {
            Guid returnGUID;
            SqlConnection conn = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcAssetGroup_UpdateInsert, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            cmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
            cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];

            cmd.Transaction = trans;
            try
            {
                cmd.ExecuteNonQuery();
                returnGUID = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                String errorMsg = ex.Message;
                returnGUID = Guid.Empty;
                throw ex;
            }

            return returnGUID;
        }
        #endregion Updating Data

        #region Retrieving or Deletion Data

        /// <summary>
        /// Retrieves asset group information for the specified asset group identifier.
        /// </summary>
        /// <param name="g">The unique identifier of the asset group to retrieve.</param>
        /// <returns>A <see cref="DataSet"/> containing the asset group information.</returns>
        public DataSet GetCard(Guid g)
        {
            return DbTools.GetRec(AccDbConst.Tables.AssetGroup, g);
        }

        /// <summary>
        /// Deletes the card with the specified unique identifier.
        /// </summary>
        /// <remarks>Any exception raised during deletion is rethrown.</remarks>
        /// <param name="g">The unique identifier of the card to be deleted.</param>
        /// <returns>true if the card was successfully deleted.</returns>
        public bool DeleteCard(Guid g)
        {
            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.AssetGroup, g);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }
        #endregion Retrieving or Deletion Data

        #endregion User Functions


        #region Department Hierarchy Functions



        #region GetDepartmentList
        //Description: Returns An Object Containing Asset Group Records In The Database.
        //Return:*** An Object Containing Asset Group Records. 

        /// <summary>
        /// Retrieves a list of nodes for the asset groups currently stored in the database.
        /// </summary>
        /// <returns>A collection of nodes representing all asset groups found in the database, ordered by number. The collection will be
        /// empty if no asset groups are present.</returns>
        public static DepartmentNodeCollection GetDepartmentList()
        {
            DepartmentNodeCollection m_Nodes = new DepartmentNodeCollection();
            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT Guid,Name FROM AssetGroup ORDER BY number ";

            try
            {
                // The reader is closed only when all rows are read without error.
                SqlDataReader myReader = cmd.ExecuteReader();
                while (myReader.Read())
                {
                    DepartmentNode m_Node = new DepartmentNode();
                    m_Node.guid = myReader.GetGuid(0);
                    m_Node.Name = myReader.GetString(1);
                    m_Nodes.AddNode(m_Node);
                }
                myReader.Close();
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            return m_Nodes;
        }



        /// <summary>
        /// Represents a node in a hierarchy, identified by a unique identifier and a name.
        /// </summary>
        public class DepartmentNode
        {
            public string Name = "";
            public Guid guid = Guid.Empty;


            public DepartmentNode()
            {

            }
        }

        /// <summary>
        /// A non-generic list of DepartmentNode. RemoveNode matches by reference, because
        /// DepartmentNode does not override Equals.
        /// </summary>
        public class DepartmentNodeCollection : System.Collections.CollectionBase
        {
            #region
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
                    return (DepartmentNode)this.List[nodeIndex];
                }
                set
                {
                    // The setter accepts any DepartmentNode, including null. A null entry would
                    // surface later through the getter's cast.
                    this.List[nodeIndex] = value;
                }
            }

            #endregion
        }
        #endregion GetDepartmentList
        #endregion Department Hierarchy Functions
    }
}
