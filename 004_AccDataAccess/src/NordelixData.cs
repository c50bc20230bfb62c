/*
 * Data access for van supervisors, van plans and the link table between plans and customers, all
 * run on SQL Server connections taken from BaseClass.GetConnection. VanSupervisorData and
 * VanPlanData have the same shape. Each loads a tree list through a stored procedure filtered by
 * the current user's flag and admin bit, and saves a card from the first row of a DataSet inside a
 * transaction, returning its GUID or Guid.Empty. Each also loads and deletes cards through DbTools
 * and offers small lookups by GUID, name or code. VanPlanData also writes Van_PlanCust.
 * SaveCustInVanPlanCust moves a customer into a plan, UpdatePlanCustFlds rewrites only the columns
 * a RowInfo marks as changed, taking their values from a PlanCust, and RemoveCustFromPlan detaches
 * a customer from a plan.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Security.Cryptography;
using DataAccess;

namespace AccDataAccess
{
    /// <summary>
    /// Supervisor records in the Van_Supervisor table; plans in VanPlanData point to a supervisor
    /// through their SupervisorGUID column.
    /// </summary>
    public class VanSupervisorData : DataAccess.BaseClass
    {
        #region "קבוע"
        /// <summary>
        /// Column names for Van_Supervisor, read from the AccDbConst.Fields constants so callers
        /// can index DataRows without literal strings.
        /// </summary>
        public class FieldNames
        {
            public static String GUID = AccDbConst.Fields.FldGUID;
            public static String Number = AccDbConst.Fields.FldNumber;
            public static String ParentGUID = AccDbConst.Fields.FldParentGUID;
            public static String Name = AccDbConst.Fields.FldName;
            public static String LatinName = AccDbConst.Fields.FldLatinName;
            public static String Code = AccDbConst.Fields.FldCode;
        }
        #endregion
        #region  Source


        //#####################################################################################
        public DataSet GetVan_SupervisorsList()
        {
            // A new DataSet per call, so each caller gets its own copy of the list and no state is
            // shared between calls.
            DataSet ds = new DataSet();
            SqlConnection objCon = (SqlConnection)BaseClass.GetConnection();
            //============================
            SqlDataAdapter adFather;
            adFather = new SqlDataAdapter();
            adFather.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.prcVan_Supervisor_GetListForTree, objCon);
            adFather.SelectCommand.CommandType = CommandType.StoredProcedure;
            // The user's flag and admin bit go to the procedure, which uses them to decide which
            // rows this user may see; GetDirectVanPlanListOfSupervisor below shows the same pair
            // used as a bit mask and an admin switch.
            adFather.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            adFather.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;

            // Filling under the AccDbConst.Tables.Van_Supervisor name lets callers look up the
            // result by that table name, which is also the name UpdateInsertCard reads from.
            adFather.Fill(ds, AccDbConst.Tables.Van_Supervisor);
            return ds;
        }

        /// <summary>
        /// Saves the card held in the first row of the Van_Supervisor table of the given DataSet,
        /// using one stored procedure for both insert and update.
        /// </summary>
        public Guid UpdateInsertCard(DataSet ds)
        {
            Guid g;
            // Only row 0 is sent, and any other rows are ignored; an empty table throws here,
            // before the try block, so the caller gets an exception rather than Guid.Empty.
            DataRow m_Row = ds.Tables[AccDbConst.Tables.Van_Supervisor].Rows[0];
            //==========================
            SqlConnection objCon = (SqlConnection)BaseClass.GetConnection();
            SqlCommand objCmd = new SqlCommand(AccDbConst.StoredProcedure.prcVan_Supervisor_UpdateInsert, objCon);
            objCmd.CommandType = CommandType.StoredProcedure;
            // The GUID is taken from the row rather than generated here, so the caller must fill
            // it before saving a new card; it is also the value returned on success.
            objCmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = m_Row[DbConst.Fields.FldGUID];
            objCmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = m_Row[DbConst.Fields.FldNumber];
            objCmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = m_Row[DbConst.Fields.FldParentGUID];
            objCmd.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = m_Row[DbConst.Fields.FldType];
            objCmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = m_Row[DbConst.Fields.FldCode];
            objCmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = m_Row[DbConst.Fields.FldName];
            objCmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = m_Row[DbConst.Fields.FldLatinName];
            // These four columns are bound by name with AddWithValue, so the SQL type is inferred
            // from the row value; a DBNull in the row is passed on as NULL.
            objCmd.Parameters.AddWithValue("@Options", m_Row["Options"]);
            objCmd.Parameters.AddWithValue("@Area", m_Row["Area"]);
            objCmd.Parameters.AddWithValue("@City", m_Row["City"]);
            objCmd.Parameters.AddWithValue("@Notes", m_Row["Notes"]);

            // The transaction only wraps the single procedure call. A failure rolls back and
            // returns Guid.Empty instead of throwing, so callers must check for Guid.Empty.
            // Rollback undoes the whole transaction.
            SqlTransaction objTr = objCon.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDepartment);
            objCmd.Transaction = objTr;
            try
            {
                objCmd.ExecuteNonQuery();
                objTr.Commit();
                // The returned GUID is the one already in the row, not a value read back from the
                // procedure.
                g = (Guid)m_Row[DbConst.Fields.FldGUID];

            }
            catch (Exception ex)
            {
                string Str;
                Str = ex.Message;
                // SqlTransaction.Connection becomes null once the transaction is no longer usable,
                // so Rollback is only attempted while it still has a live connection.
                if (objTr.Connection != null)
                    objTr.Rollback();
                g = (Guid.Empty);
            }
            return g;
        }
        //#####################################################################################
        public DataSet GetCard(Guid g)
        {
            // DbTools.GetRec loads the record with this GUID from the Van_Supervisor table into a
            // DataSet, the same shape UpdateInsertCard later expects.
            return (DbTools.GetRec(AccDbConst.Tables.Van_Supervisor, g));
        }

        //#####################################################################################

        public bool DeleteCard(Guid g)
        {
            // This method returns true or throws: any error from DbTools.DeleteRec is rethrown, so
            // false is never returned.
            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.Van_Supervisor, g);
            }
            catch (Exception e)
            {
                throw e;
            }

            return true;
        }
        /// <summary>
        /// A name and GUID pair for one row, used to fill simple pick lists.
        /// </summary>
        public class DepartmentNode
        {
            public String Name = "";
            public Guid guid = Guid.Empty;
        }
        /// <summary>
        /// A typed list of DepartmentNode items built on CollectionBase; the add method and the
        /// indexer take and return DepartmentNode.
        /// </summary>
        public class DepartmentNodeCollection : System.Collections.CollectionBase
        {
            public DepartmentNodeCollection()
            {

            }
            public void AddNode(DepartmentNode m_Node)
            {
                base.List.Add(m_Node);
            }
            public void RemoveNode(DepartmentNode m_Node)
            {
                // DepartmentNode does not override Equals, so the node is matched by reference and
                // a different object with the same name and GUID is not removed.
                base.List.Remove(m_Node);

            }
            public DepartmentNode this[int nodeIndex]
            {
                get
                {
                    // The cast relies on the list holding only DepartmentNode items, which AddNode
                    // and the setter ensure.
                    return (DepartmentNode)(List[nodeIndex]);
                }
                set
                {
                    List[nodeIndex] = value;
                }
            }

        }
        //#####################################################################################
        public static DepartmentNodeCollection GetDepartmentList()
        {
            // Reads every Van_Supervisor row, with no user filter, ordered by number, into name
            // and GUID pairs.
            DepartmentNodeCollection Collection = new DepartmentNodeCollection();
            //======================
            SqlCommand objCmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            objCmd.CommandType = CommandType.Text;
            objCmd.CommandText = " SELECT Guid,Name FROM Van_Supervisor ORDER BY number ";
            try
            {
                SqlDataReader Reader = objCmd.ExecuteReader();
                while (Reader.Read())
                {
                    DepartmentNode Node = new DepartmentNode();
                    Node.guid = Reader.GetGuid(0);
                    // GetString throws if Name is NULL in the database, and that exception is not
                    // an SqlException, so it passes the catch below unchanged.
                    Node.Name = Reader.GetString(1);
                    Collection.AddNode(Node);
                }
                Reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                // The finally block disposes the command; the connection comes from BaseClass and
                // is not closed here.
                objCmd.Dispose();
            }

            return Collection;
        }
        //#####################################################################################
        public static String DepName(Guid g)
        {
            // Starts empty so that an unknown GUID returns an empty string, not null.
            String rStr = "";
            SqlCommand objCmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            objCmd.CommandType = CommandType.Text;
            objCmd.CommandText = " SELECT Name FROM Van_Supervisor WHERE GUID = @GUID";
            objCmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = g;
            try
            {
                SqlDataReader Reader = objCmd.ExecuteReader();
                // GUID is the key, so at most one row is expected and only the first is read.
                if (Reader.Read())
                {
                    rStr = Reader.GetString(0);
                }
                Reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                objCmd.Dispose();
            }

            return rStr;
        }
        //#####################################################################################
        public static Guid Van_SupervisorGuid(Guid gEmp)
        {
            // Despite the class, this lookup reads ParentGUID from the Material table for the
            // given GUID.
            SqlCommand objCmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            objCmd.CommandType = CommandType.Text;
            objCmd.CommandText = " SELECT ParentGUID FROM Material WHERE GUID = @GUID";
            objCmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = gEmp;
            try
            {
                SqlDataReader Reader = objCmd.ExecuteReader();
                if (Reader.Read())
                {
                    // The input variable is overwritten with the parent GUID; if no row matches,
                    // the original GUID is returned unchanged, so the caller cannot tell a miss
                    // from a row that is its own parent.
                    gEmp = Reader.GetGuid(0);

                }
                Reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                objCmd.Dispose();
            }

            return gEmp;
        }
        //#####################################################################################
        public static string fDepname(string deptname)
        {
            String rStr = "";
            SqlCommand objCmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            objCmd.CommandType = CommandType.Text;
            // A self-join: s is the row whose name matches and p is its parent, so the result is
            // the parent's name. For example, a row named B whose ParentGUID points to a row named
            // A returns A.
            objCmd.CommandText = " SELECT p.Name " +
                              " FROM Van_Supervisor s, Van_Supervisor p " +
                              " WHERE s.ParentGUID =p.GUID and s.name= @Name";
            // A null name is sent as an empty string, so it only matches rows whose name is empty.
            objCmd.Parameters.AddWithValue("@Name", deptname ?? "");
            try
            {
                SqlDataReader Reader = objCmd.ExecuteReader();
                // Names need not be unique and the query has no ORDER BY, so with duplicate names
                // the parent of whichever match the server returns first wins.
                if (Reader.Read())
                {
                    rStr = Reader.GetString(0);
                }
                Reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                objCmd.Dispose();
            }

            return rStr;
        }

        /// <summary>
        /// Returns the first Van_Supervisor row whose Code equals the argument, or null when none
        /// matches.
        /// </summary>
        public static DataRow GetVan_SupervisorOfCode(String code)
        {
            DataTable table = new DataTable("Van_Supervisor");
            // Only a SQL Server database is queried; for any other BaseClass.m_DataType the table
            // stays empty and null is returned.
            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter adTable = new SqlDataAdapter();
                SqlCommand objCmd = new SqlCommand();
                objCmd.Connection = (SqlConnection)GetConnection();
                adTable.SelectCommand = objCmd;
                objCmd.CommandText = string.Format(@"SELECT * FROM Van_Supervisor WHERE Code = @code");
                objCmd.Parameters.AddWithValue("code", code);
                DataSet dt = new DataSet();
                // Filling a bare DataTable brings back every column of Van_Supervisor, so the
                // returned row can be indexed with the FieldNames values.
                adTable.Fill(table);
            }
            // With several matching rows, only the first in server order is returned.
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetVan_SupervisorOfCode but matches on Name; a null name binds a null
        /// value, which never equals in SQL, so null is returned.
        /// </summary>
        public static DataRow GetVan_SupervisorOfName(String name)
        {
            DataTable table = new DataTable("Van_Supervisor");
            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter adTable = new SqlDataAdapter();
                SqlCommand objCmd = new SqlCommand();
                objCmd.Connection = (SqlConnection)GetConnection();
                adTable.SelectCommand = objCmd;
                objCmd.CommandText = string.Format(@"SELECT * FROM Van_Supervisor WHERE Name = @Name");
                objCmd.Parameters.AddWithValue("@Name", name);
                DataSet dt = new DataSet();
                adTable.Fill(table);
            }
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }
        /// <summary>
        /// Lists the plans whose SupervisorGUID is the given supervisor, applying the same
        /// visibility rule the list procedures receive.
        /// </summary>
        public static DataTable GetDirectVanPlanListOfSupervisor(Guid g)
        {
            DataTable table = new DataTable(AccDbConst.Tables.Van_Plan);
            SqlDataAdapter adTable = new SqlDataAdapter();
            // Admins get every plan of the supervisor. Other users see a plan only when a security
            // row for it shares a bit with their flag; for example, flag 6 and BrowseFlag 4 give
            // 4, so it is shown, while BrowseFlag 1 gives 0, so it is hidden. In the non-admin
            // branch SELECT * also brings the security columns into the result.
            string sql = @"
if (@IsAdmin = 1)
	select * from van_Plan as p 
	where SupervisorGUID = @SupervisorGUID
else
	select * from van_Plan as p 
	inner join security As s on p.GUID = s.guid and (s.BrowseFlag & @UserFlag) <> 0
	where SupervisorGUID = @SupervisorGUID
";
            adTable.SelectCommand = new SqlCommand(sql, (SqlConnection)GetConnection());
            adTable.SelectCommand.CommandType = CommandType.Text;
            adTable.SelectCommand.Parameters.Add("@SupervisorGUID", SqlDbType.UniqueIdentifier).Value = g;
            adTable.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            adTable.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
            adTable.Fill(table);
            return table;
        }
        #endregion
    }
    /// <summary>
    /// Plan records in the Van_Plan table. The card methods mirror VanSupervisorData, and this
    /// class also manages the Van_PlanCust rows that tie customers to a plan.
    /// </summary>
    public class VanPlanData : DataAccess.BaseClass
    {
        #region "קבוע"
        /// <summary>
        /// Column names for Van_Plan, read from the shared AccDbConst.Fields constants, the same
        /// set VanSupervisorData exposes.
        /// </summary>
        public class FieldNames
        {
            public static String GUID = AccDbConst.Fields.FldGUID;
            public static String Number = AccDbConst.Fields.FldNumber;
            public static String ParentGUID = AccDbConst.Fields.FldParentGUID;
            public static String Name = AccDbConst.Fields.FldName;
            public static String LatinName = AccDbConst.Fields.FldLatinName;
            public static String Code = AccDbConst.Fields.FldCode;
        }
        #endregion
        #region  Source


        //#####################################################################################
        public DataSet GetVan_PlansList()
        {
            // Fresh DataSet per call; the procedure gets the same user flag and admin bit as the
            // supervisor list.
            DataSet ds = new DataSet();
            SqlConnection objCon = (SqlConnection)BaseClass.GetConnection();
            //============================
            SqlDataAdapter adFather;
            adFather = new SqlDataAdapter();
            adFather.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.prcVan_Plan_GetListForTree, objCon);
            adFather.SelectCommand.CommandType = CommandType.StoredProcedure;
            adFather.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            adFather.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;

            adFather.Fill(ds, AccDbConst.Tables.Van_Plan);
            return ds;
        }

        /// <summary>
        /// Saves the first row of the Van_Plan table through the plan update-insert procedure; like
        /// the supervisor version, it returns the row's own GUID on success and Guid.Empty on any
        /// error.
        /// </summary>
        public Guid UpdateInsertCard(DataSet ds)
        {
            Guid g;
            // An empty table throws here, outside the try block, so that case surfaces as an
            // exception.
            DataRow m_Row = ds.Tables[AccDbConst.Tables.Van_Plan].Rows[0];
            //==========================
            SqlConnection objCon = (SqlConnection)BaseClass.GetConnection();
            SqlCommand objCmd = new SqlCommand(AccDbConst.StoredProcedure.prcVan_Plan_UpdateInsert, objCon);
            objCmd.CommandType = CommandType.StoredProcedure;
            objCmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = m_Row[DbConst.Fields.FldGUID];
            objCmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = m_Row[DbConst.Fields.FldNumber];
            // Plans bind SupervisorGUID where supervisors bind ParentGUID; the row must have a
            // SupervisorGUID column or the indexer throws before the transaction starts.
            objCmd.Parameters.Add("SupervisorGUID", SqlDbType.UniqueIdentifier).Value = m_Row["SupervisorGUID"];
            objCmd.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = m_Row[DbConst.Fields.FldType];
            objCmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = m_Row[DbConst.Fields.FldCode];
            objCmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = m_Row[DbConst.Fields.FldName];
            objCmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = m_Row[DbConst.Fields.FldLatinName];
            objCmd.Parameters.AddWithValue("@Options", m_Row["Options"]);
            objCmd.Parameters.AddWithValue("@Area"   , m_Row["Area"   ]);
            objCmd.Parameters.AddWithValue("@City"   , m_Row["City"   ]);
            objCmd.Parameters.AddWithValue("@Notes"  , m_Row["Notes"  ]);
            // StartDate is the one extra column a plan sends beyond the supervisor's Options,
            // Area, City and Notes.
            objCmd.Parameters.AddWithValue("@StartDate"  , m_Row["StartDate"  ]);

            // The transaction wraps only this one procedure call, so its commit or rollback covers
            // just that call.
            SqlTransaction objTr = objCon.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDepartment);
            objCmd.Transaction = objTr;
            try
            {
                objCmd.ExecuteNonQuery();
                objTr.Commit();
                g = (Guid)m_Row[DbConst.Fields.FldGUID];

            }
            catch (Exception ex)
            {
                string Str;
                Str = ex.Message;
                // Rollback runs only while the transaction still has a connection; after that the
                // error text is dropped and Guid.Empty tells the caller the save failed.
                if (objTr.Connection != null)
                    objTr.Rollback();
                g = (Guid.Empty);
            }
            return g;
        }
        //#####################################################################################
        public DataSet GetCard(Guid g)
        {
            // DbTools.GetRec loads the plan with this GUID from Van_Plan in the DataSet shape
            // UpdateInsertCard reads.
            return (DbTools.GetRec(AccDbConst.Tables.Van_Plan, g));
        }

        //#####################################################################################

        public bool DeleteCard(Guid g)
        {
            // Returns true on success and otherwise rethrows the DbTools error, so false is never
            // returned.
            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.Van_Plan, g);
            }
            catch (Exception e)
            {
                throw e;
            }

            return true;
        }
        /// <summary>
        /// Name and GUID pair for a plan, separate from the supervisor class's nested type of the
        /// same name.
        /// </summary>
        public class DepartmentNode
        {
            public String Name = "";
            public Guid guid = Guid.Empty;
        }
        /// <summary>
        /// Typed CollectionBase list of plan nodes, the same as the supervisor version.
        /// </summary>
        public class DepartmentNodeCollection : System.Collections.CollectionBase
        {
            public DepartmentNodeCollection()
            {

            }
            public void AddNode(DepartmentNode m_Node)
            {
                base.List.Add(m_Node);
            }
            public void RemoveNode(DepartmentNode m_Node)
            {
                // Matches by reference, since the node type keeps the default Equals.
                base.List.Remove(m_Node);

            }
            public DepartmentNode this[int nodeIndex]
            {
                get
                {
                    return (DepartmentNode)(List[nodeIndex]);
                }
                set
                {
                    List[nodeIndex] = value;
                }
            }

        }
        //#####################################################################################
        public static DepartmentNodeCollection GetDepartmentList()
        {
            // Reads every Van_Plan row, without the user filter, ordered by number.
            DepartmentNodeCollection Collection = new DepartmentNodeCollection();
            //======================
            SqlCommand objCmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            objCmd.CommandType = CommandType.Text;
            objCmd.CommandText = " SELECT Guid,Name FROM Van_Plan ORDER BY number ";
            try
            {
                SqlDataReader Reader = objCmd.ExecuteReader();
                while (Reader.Read())
                {
                    DepartmentNode Node = new DepartmentNode();
                    Node.guid = Reader.GetGuid(0);
                    // A NULL plan name makes GetString throw, and that exception is not caught as
                    // an SqlException.
                    Node.Name = Reader.GetString(1);
                    Collection.AddNode(Node);
                }
                Reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                objCmd.Dispose();
            }

            return Collection;
        }
        //#####################################################################################
        public static String DepName(Guid g)
        {
            // An unknown GUID yields an empty string.
            String rStr = "";
            SqlCommand objCmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            objCmd.CommandType = CommandType.Text;
            objCmd.CommandText = " SELECT Name FROM Van_Plan WHERE GUID = @GUID";
            objCmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = g;
            try
            {
                SqlDataReader Reader = objCmd.ExecuteReader();
                if (Reader.Read())
                {
                    rStr = Reader.GetString(0);
                }
                Reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                objCmd.Dispose();
            }

            return rStr;
        }
        //#####################################################################################
        public static Guid Van_PlanGuid(Guid gEmp)
        {
            // This also reads ParentGUID from the Material table, not from Van_Plan.
            SqlCommand objCmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            objCmd.CommandType = CommandType.Text;
            objCmd.CommandText = " SELECT ParentGUID FROM Material WHERE GUID = @GUID";
            objCmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = gEmp;
            try
            {
                SqlDataReader Reader = objCmd.ExecuteReader();
                if (Reader.Read())
                {
                    // With no matching row, the input GUID is returned as is; a NULL ParentGUID
                    // makes GetGuid throw.
                    gEmp = Reader.GetGuid(0);

                }
                Reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                objCmd.Dispose();
            }

            return gEmp;
        }
        //#####################################################################################
        public static string fDepname(string deptname)
        {
            String rStr = "";
            SqlCommand objCmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            objCmd.CommandType = CommandType.Text;
            // Self-join on Van_Plan returning the parent's name of the first plan named @Name;
            // empty string if no row or no parent matches.
            objCmd.CommandText = " SELECT p.Name " +
                              " FROM Van_Plan s, Van_Plan p " +
                              " WHERE s.ParentGUID =p.GUID and s.name= @Name";
            objCmd.Parameters.AddWithValue("@Name", deptname ?? "");
            try
            {
                SqlDataReader Reader = objCmd.ExecuteReader();
                if (Reader.Read())
                {
                    rStr = Reader.GetString(0);
                }
                Reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                objCmd.Dispose();
            }

            return rStr;
        }

        /// <summary>
        /// First Van_Plan row whose Code matches, or null when nothing matches or the database type
        /// is not SQL Server.
        /// </summary>
        public static DataRow GetVan_PlanOfCode(String code)
        {
            DataTable table = new DataTable("Van_Plan");
            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter adTable = new SqlDataAdapter();
                SqlCommand objCmd = new SqlCommand();
                objCmd.Connection = (SqlConnection)GetConnection();
                adTable.SelectCommand = objCmd;
                objCmd.CommandText = string.Format(@"SELECT * FROM Van_Plan WHERE Code = @code");
                objCmd.Parameters.AddWithValue("code", code);
                DataSet dt = new DataSet();
                adTable.Fill(table);
            }
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// Assigns a customer to a plan with the given frequency, week number and ordering number.
        /// The delete and insert run as one batch in one transaction; a failure is rethrown.
        /// </summary>
        public static void SaveCustInVanPlanCust(Guid CustGUID, Guid VanPlanGUID, int Frequency, int WeekNum, int Number)
        {
            // The delete clears the customer's links to every plan, not only the target, so after
            // this call the customer has exactly one Van_PlanCust row. For example, a customer in
            // plans A and B saved to plan C ends with a single row for C. All seven day columns
            // start at 0, and the row gets a new GUID from newid().
            string sql = @"
delete van_PlanCust where CustGUID = @CustGUID
insert into van_PlanCust(GUID, CustGUID, PlanGUID, Frequency, WeekNum, number
,Sat
,Sun
,Mon
,Tue
,Wed
,Thu
,Fri
)
select newid(), @CustGUID, @PlanGUID, @Frequency, @WeekNum, @Number, 0, 0, 0, 0, 0, 0, 0
";
            SqlConnection objCon = (SqlConnection)BaseClass.GetConnection();
            SqlCommand objCmd = new SqlCommand(sql, objCon);
            objCmd.CommandType = CommandType.Text;
            objCmd.Parameters.AddWithValue("@CustGUID", CustGUID);
            objCmd.Parameters.AddWithValue("@PlanGUID", VanPlanGUID);
            objCmd.Parameters.AddWithValue("@Frequency", Frequency);
            objCmd.Parameters.AddWithValue("@WeekNum", WeekNum);
            objCmd.Parameters.AddWithValue("@Number", Number);
            // Both statements share this transaction because they run as one command text on one
            // connection.
            SqlTransaction objTr = objCon.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertVan_Plan);
            objCmd.Transaction = objTr;
            // The delete and insert commit together; on any failure both are rolled back and the
            // error is rethrown, so the customer keeps the plan link it had.
            try
            {
                objCmd.ExecuteNonQuery();
                objTr.Commit();
            }
            catch
            {
                if (objTr.Connection != null)
                    objTr.Rollback();
                throw;
            }
        }

        /// <summary>
        /// First Van_Plan row whose Name matches; a null name never matches, so the result is null.
        /// </summary>
        public static DataRow GetVan_PlanOfName(String name)
        {
            DataTable table = new DataTable("Van_Plan");
            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter adTable = new SqlDataAdapter();
                SqlCommand objCmd = new SqlCommand();
                objCmd.Connection = (SqlConnection)GetConnection();
                adTable.SelectCommand = objCmd;
                objCmd.CommandText = string.Format(@"SELECT * FROM Van_Plan WHERE Name = @Name");
                objCmd.Parameters.AddWithValue("@Name", name);
                DataSet dt = new DataSet();
                adTable.Fill(table);
            }
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// Lists every customer linked to the plan, ordered by the link row's Number, which is the
        /// position SaveCustInVanPlanCust stores.
        /// </summary>
        public static DataTable GetAllCustOfVanPlan(Guid m_VanPlanGUID)
        {
            SqlDataAdapter adTable = new SqlDataAdapter();
            SqlCommand objCmd = new SqlCommand();
            objCmd.Connection = (SqlConnection)GetConnection();
            adTable.SelectCommand = objCmd;
            // Both tables are selected with *, so a column name such as GUID appears twice; the
            // adapter keeps both, giving the later one a numbered name. GUID therefore holds the
            // customer's GUID, and the link row's GUID is under another name.
            objCmd.CommandText = "\r\nSELECT cu.*, pc.*\r\nFROM \r\n    Van_PlanCust as pc \r\n    inner join Customer as cu on cu.GUID = pc.CustGUID\r\nWHERE \r\n    PlanGUID = @PlanGUID ORDER BY pc.Number\r\n";

            objCmd.Parameters.AddWithValue("@PlanGUID", m_VanPlanGUID);
            DataTable dt = new DataTable();
            adTable.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Holds the new values for one Van_PlanCust row. Each nullable field is written only when
        /// its matching RowInfo flag is set, and a null value becomes a SQL NULL.
        /// </summary>
        public class PlanCust
        {
            public Guid m_CustGUID = Guid.Empty;
            public Guid m_PlanGUID = Guid.Empty;

            public int? Frequency;
            public int? WeekNum;
            public int? Sat;
            public int? Sun;
            public int? Mon;
            public int? Tue;
            public int? Wed;
            public int? Thu;
            public int? Fri;
            public DateTime? VisitTime;
            public string Notes;
        }
        public static void UpdatePlanCustFlds(Guid custGUID, PlanCust p, RowInfo rowInfo)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                // At least one flag in rowInfo has to be set for the SET list below to contain an
                // assignment.
                cmd.CommandText = @"Update Van_PlanCust set ";

                if (rowInfo.Frequency_Updated)
                {
                    cmd.CommandText += " Frequency = @Frequency,";
                    // A null value is sent as DBNull.Value, so the column is written as NULL.
                    // The same applies to every nullable field in this method.
                    cmd.Parameters.AddWithValue("@Frequency", (object)p.Frequency ?? DBNull.Value);
                }
                if (rowInfo.WeekNum_Updated)
                {
                    cmd.CommandText += " WeekNum = @WeekNum,";
                    cmd.Parameters.AddWithValue("@WeekNum", (object)p.WeekNum ?? DBNull.Value);
                }
                if (rowInfo.Sat_Updated)
                {
                    cmd.CommandText += " Sat = @Sat,";
                    cmd.Parameters.AddWithValue("@Sat", (object)p.Sat ?? DBNull.Value);
                }
                if (rowInfo.Sun_Updated)
                {
                    cmd.CommandText += " Sun = @Sun,";
                    cmd.Parameters.AddWithValue("@Sun", (object)p.Sun ?? DBNull.Value);
                }
                if (rowInfo.Mon_Updated)
                {
                    cmd.CommandText += " Mon = @Mon,";
                    cmd.Parameters.AddWithValue("@Mon", (object)p.Mon ?? DBNull.Value);
                }
                if (rowInfo.Tue_Updated)
                {
                    cmd.CommandText += " Tue = @Tue,";
                    cmd.Parameters.AddWithValue("@Tue", (object)p.Tue ?? DBNull.Value);
                }
                if (rowInfo.Wed_Updated)
                {
                    cmd.CommandText += " Wed = @Wed,";
                    cmd.Parameters.AddWithValue("@Wed", (object)p.Wed ?? DBNull.Value);
                }
                if (rowInfo.Thu_Updated)
                {
                    cmd.CommandText += " Thu = @Thu,";
                    cmd.Parameters.AddWithValue("@Thu", (object)p.Thu ?? DBNull.Value);
                }
                if (rowInfo.Fri_Updated)
                {
                    cmd.CommandText += " Fri = @Fri,";
                    cmd.Parameters.AddWithValue("@Fri", (object)p.Fri ?? DBNull.Value);
                }
                if (rowInfo.VisitTime_Updated)
                {
                    cmd.CommandText += " VisitTime = @VisitTime,";
                    cmd.Parameters.AddWithValue("@VisitTime", (object)p.VisitTime ?? DBNull.Value);
                }
                if (rowInfo.Notes_Updated)
                {
                    cmd.CommandText += " Notes = @Notes,";
                    cmd.Parameters.AddWithValue("@Notes", (object)p.Notes ?? DBNull.Value);
                }
                // Each appended assignment ends with a comma, and TrimEnd drops only the last one
                // before the WHERE clause is added.
                cmd.CommandText = cmd.CommandText.TrimEnd(',');
                cmd.CommandText += @" WHERE CustGUID = @CustGUID AND PlanGUID = @PlanGUID";
                cmd.Parameters.AddWithValue("@CustGUID", custGUID);
                // The row is located by the custGUID argument and p.m_PlanGUID; p.m_CustGUID and
                // the GUIDs in rowInfo are not read here.
                cmd.Parameters.AddWithValue("@PlanGUID", p.m_PlanGUID);
                // No transaction is used: this is one UPDATE, and every Van_PlanCust row matching
                // the customer and plan gets the same values.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Detaches a customer from one plan by overwriting the link row's PlanGUID with the
        /// literal 0x00 instead of deleting the row, so the row, with its day flags and notes,
        /// stays in Van_PlanCust.
        /// </summary>
        public static void RemoveCustFromPlan(Guid custGUID, Guid planGUID)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandText = @"Update Van_PlanCust set PlanGUID = 0x00 WHERE CustGUID = @CustGUID AND PlanGUID = @PlanGUID";
                cmd.Parameters.AddWithValue("@CustGUID", custGUID);
                cmd.Parameters.AddWithValue("@PlanGUID", planGUID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
    /// <summary>
    /// Change flags for a PlanCust edit: each _Updated flag tells UpdatePlanCustFlds to write the
    /// field of the same name. UpdatePlanCustFlds reads only these flags, not the GUIDs or the
    /// source row.
    /// </summary>
    public class RowInfo
    {
        public Guid m_CustGUID = Guid.Empty;
        public Guid m_PlanGUID = Guid.Empty;

        public bool Sat_Updated;
        public bool Sun_Updated;
        public bool Mon_Updated;
        public bool Tue_Updated;
        public bool Wed_Updated;
        public bool Thu_Updated;
        public bool Fri_Updated;
        public bool Frequency_Updated;
        public bool WeekNum_Updated;
        public bool VisitTime_Updated;
        public bool Notes_Updated;
        /// <summary>
        /// The DataRow the edited values came from, carried along with the flags for the caller's
        /// use.
        /// </summary>
        public DataRow m_SourceRow;
    }
}
