/*
 * Reads and writes asset records and their account-collection rows through SQL Server. The two
 * list queries go through stored procedures that are given the current user's flag and admin bit,
 * so which rows come back is decided on the server. Saving a card sends the first row of the asset
 * table to an insert-or-update procedure inside a named transaction. GetCard returns the asset
 * record plus its child AccCollection rows, and smaller helpers look up names and parent GUIDs or
 * list assets as DepartmentNode objects. Every method takes its connection from
 * BaseClass.GetConnection and none calls Open, so the reader and transaction calls rely on it
 * already being open.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    /// <summary>
    /// Declares no fields of its own; each method builds its own command or adapter, so calls share
    /// no state through this class.
    /// </summary>
    public class AssetData : BaseClass
    {
        /// <summary>
        /// Builds an empty, unbound table named after the asset table with eight typed columns:
        /// GUID and ParentGUID as Guid, Number and LenCode as Int32, the rest as String.
        /// UpdateInsertCard reads many more columns (AccGUID, Notes, FS1 and others), so a table
        /// made only from this schema needs those added before it can be saved.
        /// </summary>
        public static DataTable GetTableSchema()
        {
            DataTable dtAsset = new DataTable(AccDbConst.Tables.Asset);

            DataColumn dc = new DataColumn("GUID", System.Type.GetType("System.Guid"));
            dtAsset.Columns.Add(dc);

            dc = new DataColumn("ParentGUID", System.Type.GetType("System.Guid"));
            dtAsset.Columns.Add(dc);

            dc = new DataColumn("Number", System.Type.GetType("System.Int32"));
            dtAsset.Columns.Add(dc);

            dc = new DataColumn("Name", System.Type.GetType("System.String"));
            dtAsset.Columns.Add(dc);

            dc = new DataColumn("LatinName", System.Type.GetType("System.String"));
            dtAsset.Columns.Add(dc);

            dc = new DataColumn("Code", System.Type.GetType("System.String"));
            dtAsset.Columns.Add(dc);

            dc = new DataColumn("CodeName", System.Type.GetType("System.String"));
            dtAsset.Columns.Add(dc);

            dc = new DataColumn("LenCode", System.Type.GetType("System.Int32"));
            dtAsset.Columns.Add(dc);
            
            return dtAsset;
        }
        /// <summary>
        /// Static column-name aliases copied from AccDbConst.Fields; they are public and not
        /// readonly, so assigning one changes the name for every caller in the process.
        /// </summary>
        public class FieldNames
        {
            public FieldNames()
            {
            }
            public static string GUID = AccDbConst.Fields.FldGUID;
            public static string Number = AccDbConst.Fields.FldNumber;
            public static string ParentGUID = AccDbConst.Fields.FldParentGUID;
            public static string Name = AccDbConst.Fields.FldName;
            public static string LatinName = AccDbConst.Fields.FldLatinName;
            public static string Code = AccDbConst.Fields.FldCode;
        }
        /// <summary>
        /// Fills a new DataSet with one table, named after the asset table, from the tree-list
        /// procedure. Fill opens and closes the connection itself if it is closed. Because the
        /// user's flag is passed in, the same call can return different rows for different users.
        /// </summary>
        public DataSet GetAssetsList()
        {
            DataSet ds = new DataSet();
            
            // The cast requires GetConnection to return a SqlClient connection; any other
            // provider's connection throws InvalidCastException here.
            SqlConnection con = (SqlConnection) DataAccess.BaseClass.GetConnection();
            
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.prcAsset_GetListForTree, con);
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
        
            // UserFlag must be affected to every SP for to detect which departments current user is allowed to see/modify
            // if we stored this inside UserPerms Table then it wouldnot be efficient cause of this SP will be called very frequently
            // so we just get it from CurrentUser
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = DataAccess.BaseClass.GetCurrentUserInfo().m_Flag;
            // The parameter is typed SqlDbType.Bit, so m_AllRec must be a value that converts to a
            // bit (bool or 0/1).
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = DataAccess.BaseClass.GetCurrentUserInfo().m_AllRec;

            da.Fill(ds, AccDbConst.Tables.Asset);
                  
            return ds;
         }
        /// <summary>
        /// Saves only the first row of the asset table in ds; further rows are ignored, and an
        /// empty table throws before any database work. The row must carry every column named
        /// below, since a missing column throws ArgumentException while parameters are built. On
        /// success it returns the row's GUID; on failure the transaction is rolled back and the
        /// exception propagates, so a failure shows up as an exception rather than as a return
        /// value.
        /// </summary>
        public Guid UpdateInsertCard(DataSet ds)
        {
            Guid retGUID;

            DataRow dr = ds.Tables[AccDbConst.Tables.Asset].Rows[0];
            SqlConnection con = (SqlConnection)DataAccess.BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcAsset_UpdateInsert, con);
            cmd.CommandType = CommandType.StoredProcedure;
            // The cell is unboxed straight to Guid, so the row must already hold a key (DBNull
            // here throws InvalidCastException); new cards need their GUID assigned before this
            // call.
            Guid gUser = (Guid)dr[DbConst.Fields.FldGUID];
            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = gUser;
            cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = dr[DbConst.Fields.FldNumber];
            cmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = dr[DbConst.Fields.FldParentGUID];
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldCode];
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldName];
            cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldLatinName];

            // AddWithValue infers each SQL type from the cell's .NET type; DBNull cells are sent
            // as NULL.
            cmd.Parameters.AddWithValue("@AccGUID", dr["AccGUID"]);
            cmd.Parameters.AddWithValue("@DepAccGUID", dr["DepAccGUID"]);
            cmd.Parameters.AddWithValue("@AcmDepAccGUID", dr["AcmDepAccGUID"]);
            // The five numbered account slots are the only cells turned from NULL into Guid.Empty,
            // so an unset slot reaches the procedure as Guid.Empty rather than NULL; every other
            // cell keeps its NULL.
            cmd.Parameters.AddWithValue("@AccGUID1", dr.IsNull("AccGUID1") ? Guid.Empty : dr["AccGUID1"]);
            cmd.Parameters.AddWithValue("@AccGUID2", dr.IsNull("AccGUID2") ? Guid.Empty : dr["AccGUID2"]);
            cmd.Parameters.AddWithValue("@AccGUID3", dr.IsNull("AccGUID3") ? Guid.Empty : dr["AccGUID3"]);
            cmd.Parameters.AddWithValue("@AccGUID4", dr.IsNull("AccGUID4") ? Guid.Empty : dr["AccGUID4"]);
            cmd.Parameters.AddWithValue("@AccGUID5", dr.IsNull("AccGUID5") ? Guid.Empty : dr["AccGUID5"]);
            cmd.Parameters.AddWithValue("@Notes", dr["Notes"]);
            cmd.Parameters.AddWithValue("@Type", dr["Type"]);
            cmd.Parameters.AddWithValue("@CostGUID", dr["CostGUID"]);
            cmd.Parameters.AddWithValue("@CurrencyGUID", dr["CurrencyGUID"]);
            cmd.Parameters.AddWithValue("@CurrencyVal", dr["CurrencyVal"]);
            cmd.Parameters.AddWithValue("@DepOptions", dr["DepOptions"]);
            cmd.Parameters.AddWithValue("@DepType", dr["DepType"]);
            cmd.Parameters.AddWithValue("@Age", dr["Age"]);
            cmd.Parameters.AddWithValue("@DepRate", dr["DepRate"]);
            cmd.Parameters.AddWithValue("@StartVal", dr["StartVal"]);
            cmd.Parameters.AddWithValue("@EndVal", dr["EndVal"]);
            cmd.Parameters.AddWithValue("@StartDate", dr["StartDate"]);
            cmd.Parameters.AddWithValue("@SerialNum", dr["SerialNum"]);
            cmd.Parameters.AddWithValue("@Desc", dr["Desc"]);
            cmd.Parameters.AddWithValue("@Options", dr["Options"]);

            // FS, FD and FSup each go out as nine numbered parameters, 1 through 9, copied from
            // same-named columns.
            cmd.Parameters.AddWithValue("@FS1", dr["FS1"]);
            cmd.Parameters.AddWithValue("@FS2", dr["FS2"]);
            cmd.Parameters.AddWithValue("@FS3", dr["FS3"]);
            cmd.Parameters.AddWithValue("@FS4", dr["FS4"]);
            cmd.Parameters.AddWithValue("@FS5", dr["FS5"]);
            cmd.Parameters.AddWithValue("@FS6", dr["FS6"]);
            cmd.Parameters.AddWithValue("@FS7", dr["FS7"]);
            cmd.Parameters.AddWithValue("@FS8", dr["FS8"]);
            cmd.Parameters.AddWithValue("@FS9", dr["FS9"]);
            cmd.Parameters.AddWithValue("@FD1", dr["FD1"]);
            cmd.Parameters.AddWithValue("@FD2", dr["FD2"]);
            cmd.Parameters.AddWithValue("@FD3", dr["FD3"]);
            cmd.Parameters.AddWithValue("@FD4", dr["FD4"]);
            cmd.Parameters.AddWithValue("@FD5", dr["FD5"]);
            cmd.Parameters.AddWithValue("@FD6", dr["FD6"]);
            cmd.Parameters.AddWithValue("@FD7", dr["FD7"]);
            cmd.Parameters.AddWithValue("@FD8", dr["FD8"]);
            cmd.Parameters.AddWithValue("@FD9", dr["FD9"]);
            cmd.Parameters.AddWithValue("@FSup1", dr["FSup1"]);
            cmd.Parameters.AddWithValue("@FSup2", dr["FSup2"]);
            cmd.Parameters.AddWithValue("@FSup3", dr["FSup3"]);
            cmd.Parameters.AddWithValue("@FSup4", dr["FSup4"]);
            cmd.Parameters.AddWithValue("@FSup5", dr["FSup5"]);
            cmd.Parameters.AddWithValue("@FSup6", dr["FSup6"]);
            cmd.Parameters.AddWithValue("@FSup7", dr["FSup7"]);
            cmd.Parameters.AddWithValue("@FSup8", dr["FSup8"]);
            cmd.Parameters.AddWithValue("@FSup9", dr["FSup9"]);
            
            // The transaction is begun only after every parameter is built, so a missing column or
            // a bad GUID throws before anything is sent. The command must be enlisted, because
            // SqlClient refuses to run a command without its transaction on a connection that has
            // one pending.
            SqlTransaction transaction = con.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertAsset);
            cmd.Transaction = transaction;
            try
            {
                cmd.ExecuteNonQuery();
                transaction.Commit();
                // The key is re-read from the row after commit; no output parameter is read back,
                // so the result is whatever GUID the caller put in the row.
                retGUID = (Guid)dr[DbConst.Fields.FldGUID];
            }
            catch (Exception exp)
            {
                // Rolls back by the same name given to BeginTransaction, then rethrows to the
                // caller.
                transaction.Rollback(AccDbConst.Trans.UpdateInsertAsset);
                retGUID = Guid.Empty;
                throw exp;
                
            }
            
            return retGUID;
        }
        /// <summary>
        /// Starts from the DataSet that DbTools.GetRec returns for g and adds an AccCollection
        /// table with the rows whose ParentGUID is g, ordered by Number. Each row gets AccName and
        /// AccCode from vwacc; because the join is inner, collection rows whose AccGUID has no
        /// match in vwacc are left out. g is sent as a parameter, and Fill opens the connection
        /// itself if it is closed.
        /// </summary>
        public static DataSet GetCard(Guid g)
        {
            DataSet ds = DbTools.GetRec(AccDbConst.Tables.Asset, g);
            SqlDataAdapter adpt = new SqlDataAdapter();
            adpt.SelectCommand = new SqlCommand("", (SqlConnection) DataAccess.BaseClass.GetConnection());
            adpt.SelectCommand.CommandText = "SELECT ";
            adpt.SelectCommand.CommandText += "ac.Name AS AccName, ac.Code AS AccCode, ";
            adpt.SelectCommand.CommandText += "d.* FROM AccCollection d  ";
            adpt.SelectCommand.CommandText += "INNER JOIN vwacc as ac on ac.GUID =  d.AccGUID  ";
            adpt.SelectCommand.CommandText += "WHERE d.ParentGUID = @g ";
            adpt.SelectCommand.CommandText += "order by d.Number ";
            adpt.SelectCommand.Parameters.Add(new SqlParameter("@g", g));
            adpt.SelectCommand.CommandType = CommandType.Text;
            adpt.Fill(ds, "AccCollection");
            return ds;
        }
        			
        /// <summary>
        /// Returns true once DbTools.DeleteRec completes; any error propagates as an exception, so
        /// false is never returned.
        /// </summary>
        public static bool DeleteCard(Guid g)
        {
            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.Asset, g);
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return true;
        }
		
        /// <summary>
        /// Holds one asset's key and name as filled by GetDepartmentList; an unfilled node has
        /// Guid.Empty as its key.
        /// </summary>
        public class DepartmentNode
        {
            public string Name = "";
            public Guid guid = Guid.Empty;
        }
        /// <summary>
        /// Typed wrapper over CollectionBase's inner list, so nodes are added, removed and indexed
        /// as DepartmentNode. DepartmentNode does not override Equals, so RemoveNode matches by
        /// reference, not by key or name.
        /// </summary>
        public class DepartmentNodeCollection : System.Collections.CollectionBase
        {
            public DepartmentNodeCollection()
            {
            }
            public void AddNode(DepartmentNode m_Node)
            {
                List.Add(m_Node);
            }
            public void RemoveNode(DepartmentNode m_Node)
            {
                List.Remove(m_Node);
            }
            public DepartmentNode this[int nodeIndex]
            {
                get
                {
                    return (DepartmentNode)List[nodeIndex];
                }
                set
                {
                    List[nodeIndex] = value;
                }
            }
        }
        /// <summary>
        /// Reads the GUID and Name of every Asset row, ordered by number, into DepartmentNode
        /// objects in that order. GetGuid and GetString throw on NULL, so both columns must be
        /// non-null in every row. Only the command is disposed in finally; the connection is left
        /// as it was.
        /// </summary>
        public static DepartmentNodeCollection GetDepartmentList()
        {
            DepartmentNodeCollection nodes = new DepartmentNodeCollection();
            SqlCommand cmd = new SqlCommand("", (SqlConnection) DataAccess.BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT Guid,Name FROM Asset ORDER BY number ";
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    DepartmentNode node = new DepartmentNode();
                    node.guid = reader.GetGuid(0);
                    node.Name = reader.GetString(1);
                    nodes.AddNode(node);

                }
                reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }
            return nodes;
        }
        /// <summary>
        /// Returns the Name of the Asset row whose GUID equals g, or an empty string when no row
        /// matches. The GUID goes into the SQL text in its default hyphenated form, which SQL
        /// Server converts for the comparison.
        /// </summary>
        public static string DepName(System.Guid g)
        {
            string depName = "";

            SqlCommand cmd = new SqlCommand("", (SqlConnection)DataAccess.BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT Name FROM Asset WHERE GUID ='" + g.ToString() + "'";
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    depName = reader.GetString(0);
                }
                reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }

            return depName;
        }
        /// <summary>
        /// Reads the Account table, not Asset: it returns the ParentGUID of the account whose GUID
        /// is gEmp. There are three outcomes: a row with a parent returns that parent, a row with a
        /// NULL parent returns Guid.Empty, and no row returns gEmp itself, because the parameter
        /// also serves as the result variable.
        /// </summary>
        public static System.Guid AssetGuid(System.Guid gEmp)
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection) DataAccess.BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText =" SELECT ParentGUID FROM Account WHERE GUID ='" + gEmp.ToString() + "'";
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    gEmp = reader.IsDBNull(0) ? Guid.Empty : reader.GetGuid(0);
                }
                reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }

            return gEmp;
        }
        /// <summary>
        /// Self-joins Asset to find the row named deptname and returns its parent's Name. A null
        /// argument is sent as an empty string, and rows without a parent drop out of the join.
        /// When several rows share the name, only the first row the reader yields is used, and with
        /// no ORDER BY that choice is not fixed. Returns an empty string when nothing matches.
        /// </summary>
        public static string fDepname(string deptname)
        {
            string depName = "";

            SqlCommand cmd = new SqlCommand("", (SqlConnection)DataAccess.BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT p.Name  FROM Asset s, Asset p WHERE s.ParentGUID =p.GUID and s.name=@deptname";
            cmd.Parameters.AddWithValue("@deptname", deptname ?? "");
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    depName = reader.GetString(0);
                }
                reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }

            return depName;
        }
        public  static DataSet GetListForDepreciation(DateTime fromDate, DateTime toDate, Guid withoutAcctionGUID)
        {
            DataSet ds = new DataSet();

            SqlConnection con = (SqlConnection) DataAccess.BaseClass.GetConnection();

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.prcAsset_GetListForDepreciation, con);
            da.SelectCommand.CommandType = CommandType.StoredProcedure;

            // UserFlag must be affected to every SP for to detect which departments current user is allowed to see/modify
            // if we stored this inside UserPerms Table then it wouldnot be efficient cause of this SP will be called very frequently
            // so we just get it from CurrentUser
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = DataAccess.BaseClass.GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = DataAccess.BaseClass.GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.AddWithValue("@FromDate", fromDate);
            da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
            da.SelectCommand.Parameters.AddWithValue("@WithoutActionGUID", withoutAcctionGUID);
            
            da.Fill(ds, AccDbConst.Tables.Asset);

            return ds;
        }

    }
}
