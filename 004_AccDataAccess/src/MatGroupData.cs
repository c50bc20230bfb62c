/*
 * Reads and writes material groups, which form a tree of records linked by ParentGUID, and answers
 * stock, price and material-info queries against SQL Server. Most methods build their own
 * SqlCommand on the connection from GetConnection. Each runs either a stored procedure named in
 * AccDbConst or inline SQL, and returns a DataSet filled by SqlDataAdapter, a GUID, a string or a
 * typed node collection. Reads that depend on the user pass the current user's flag and admin bit
 * from BaseClass.GetCurrentUserInfo; the inline tree query uses them to join the Security table.
 * Saving goes through one update-or-insert procedure in three overloads: two open and commit their
 * own transaction, and one runs inside a transaction the caller owns. The tree query returns
 * several result sets in one round trip: the child groups, per-material stock totals, and the rows
 * needed to step back up the tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using DataAccess;
using AccDataAccess;

namespace AccDataAccess
{

    /// <summary>
    /// Card get and delete go through DbTools; every other database method here builds its own
    /// command on GetConnection.
    /// </summary>
    public class MatGroupData : BaseClass
    {

        //----------------------------------
        static public DataTable GetTableSchema()
        {
            // Builds an empty, keyless table named AccDbConst.Tables.MatGroup. CodeName and
            // LenCode carry the same names as the computed columns in the first result set of
            // GetDirectMatGroup.
            DataTable dt = new DataTable(AccDbConst.Tables.MatGroup);
            DataColumn column;

            column = new DataColumn("GUID", Type.GetType("System.Guid"));
            dt.Columns.Add(column);

            column = new DataColumn("ParentGUID", Type.GetType("System.Guid"));
            dt.Columns.Add(column);

            column = new DataColumn("Number", Type.GetType("System.Int32"));
            dt.Columns.Add(column);

            column = new DataColumn("Name", Type.GetType("System.String"));
            dt.Columns.Add(column);

            column = new DataColumn("LatinName", Type.GetType("System.String"));
            dt.Columns.Add(column);

            column = new DataColumn("Code", Type.GetType("System.String"));
            dt.Columns.Add(column);

            column = new DataColumn("CodeName", Type.GetType("System.String"));
            dt.Columns.Add(column);


            // LenCode holds the length of Code; the tree query sorts on it first, so shorter codes
            // come before longer ones.
            column = new DataColumn("LenCode", Type.GetType("System.Int32"));
            dt.Columns.Add(column);

            return dt;

        }
        //---------------------------------------------------------------------------------
        #region Field Names
        public class FieldNames
        {
            public FieldNames()
            {
            }
            /// <summary>
            /// These are public static strings that are not readonly, copied from AccDbConst.Fields
            /// when the class is first used; assigning one changes the name every later reader
            /// sees.
            /// </summary>
            public static string GUID = AccDbConst.Fields.FldGUID;
            public static string Number = AccDbConst.Fields.FldNumber;
            public static string ParentGUID = AccDbConst.Fields.FldParentGUID;
            public static string Name = AccDbConst.Fields.FldName;
            public static string LatinName = AccDbConst.Fields.FldLatinName;
            public static string Code = AccDbConst.Fields.FldCode;
        }
        #endregion
        //---------------------------------------------------------------------------------
        #region GetMatGroupsList
        public DataSet GetMatGroupsList()
        {
            // Fill is called with a source table name, so the first result set becomes a table
            // named AccDbConst.Tables.MatGroup, and any further result sets get that name with 1,
            // 2 and so on appended.
            DataSet ds = new DataSet();

            SqlConnection cn = (SqlConnection)GetConnection();
            SqlDataAdapter da = new SqlDataAdapter();

            // The column names and column order of the result come from the named procedure, not
            // from GetTableSchema.
            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.prcMatGroup_GetListForTree, cn);
            da.SelectCommand.CommandType = CommandType.StoredProcedure;
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;

            // The adapter opens the connection for the fill and closes it again only if it found
            // it closed; an already open connection is left open.
            da.Fill(ds, AccDbConst.Tables.MatGroup);

            return ds;
        }
        #endregion
        //---------------------------------------------------------------------------------
        #region UpdateInsertCard(DataSet ds)
        public Guid UpdateInsertCard(DataSet ds)
        {
            Guid m_GUID;

            // Only the first row of the MatGroup table is saved and any other rows are ignored; an
            // empty table makes Rows[0] throw before any database work.
            DataRow r = ds.Tables[AccDbConst.Tables.MatGroup].Rows[0];
            // open connection
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcMatGroup_UpdateInsert, cn);
            cmd.CommandType = CommandType.StoredProcedure;
            // param
            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            // Values pass straight from the row, so a DBNull in any field reaches the procedure as
            // SQL NULL.
            cmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
            cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];

            SqlTransaction trans;
            // BeginTransaction sits outside the try and needs an already open connection, so a
            // failure to start the transaction propagates to the caller instead of becoming
            // Guid.Empty.
            trans = cn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDepartment);
            cmd.Transaction = trans;

            try
            {
                cmd.ExecuteNonQuery();

                trans.Commit();

                // The returned GUID is the one already in the row, not one produced by the
                // procedure, so a successful result needs a Guid in that field beforehand.
                m_GUID = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                // Any exception, whether from the procedure, the commit or the cast, lands here;
                // the message stays in a local and is not passed on.
                string msg = ex.Message;
                // The rollback undoes the whole transaction started above. Whatever happens
                // here stays inside this catch.
                if (trans.Connection != null)
                    trans.Rollback();
                // Guid.Empty is the only failure signal this overload gives.
                m_GUID = Guid.Empty;

            }

            return m_GUID;
        }
        //----------------------------------------------------------------------
        static public Guid UpdateInsertCard(DataRow r)
        {
            // Follows the same steps as the DataSet overload, but is static and takes the row
            // directly, so a row from any table carrying these field names can be saved.
            Guid m_GUID;

            // open connection
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcMatGroup_UpdateInsert, cn);
            cmd.CommandType = CommandType.StoredProcedure;
            // param
            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            cmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
            cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];

            SqlTransaction trans;
            // Starts its own ReadCommitted transaction, which is committed only after the
            // procedure has run without an exception.
            trans = cn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDepartment);
            cmd.Transaction = trans;

            try
            {
                cmd.ExecuteNonQuery();

                trans.Commit();

                m_GUID = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // Connection becomes null once a transaction has completed, so this check skips
                // Rollback on a transaction that was already committed or rolled back.
                if (trans.Connection != null)
                    trans.Rollback();
                m_GUID = Guid.Empty;

            }

            return m_GUID;
        }
        //----------------------------------------------------------------------------
        static public Guid UpdateInsertCard(DataRow r, SqlTransaction trans)
        {
            // Runs the save inside a transaction the caller began and owns. This overload neither
            // commits nor rolls back, and it rethrows errors, so the caller decides what to undo.
            Guid m_GUID;

            // open connection
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcMatGroup_UpdateInsert, cn);
            cmd.CommandType = CommandType.StoredProcedure;
            // param
            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            cmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
            cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];

            // The command's connection comes from GetConnection, so ExecuteNonQuery succeeds only
            // if trans was begun on that same connection; a different one makes it throw
            // InvalidOperationException.
            cmd.Transaction = trans;

            try
            {
                cmd.ExecuteNonQuery();

                m_GUID = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {

                string msg = ex.Message;
                m_GUID = Guid.Empty;
                throw ex;

            }

            return m_GUID;
        }
        #endregion
        //---------------------------------------------------------------------------------
        #region Get
        //-------------
        public DataSet GetCard(Guid g)
        {
            // Delegates to DbTools.GetRec with the MatGroup table name and the key; the shape of
            // the returned DataSet is decided there.
            return DbTools.GetRec(AccDbConst.Tables.MatGroup, g);
        }
        #endregion
        //---------------------------------------------------------------------------------
        #region Delete
        /// <summary>
        /// Delete a row using these parameters
        /// </summary>
        /// <param name="g"></param>
        public bool DeleteCard(Guid g)
        {
            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.MatGroup, g);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // DeleteCard never returns false: it returns true whenever DeleteRec completes, and
            // any exception from DeleteRec is rethrown.
            return true;
        }
        #endregion
        //---------------------------------------------------------------------------------
        #region Departments
        static public DepartmentNodeCollection GetDepartmentList()
        {
            // Loads every MatGroup row, ordered by Number, as nodes holding only GUID and name; no
            // user or security filter is applied here.
            DepartmentNodeCollection bnc = new DepartmentNodeCollection();

            // open connection
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;

            //***SqlStatement***
            cmd.CommandText = " SELECT Guid,Name FROM MatGroup ORDER BY number ";

            try
            {
                // ExecuteReader needs the connection from GetConnection to be open already; unlike
                // the adapter-based methods, nothing here opens it.
                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    DepartmentNode bn = new DepartmentNode();

                    // GetGuid and GetString throw on a NULL column, so one group with a NULL Name
                    // ends the whole load with an exception.
                    bn.guid = dr.GetGuid(0);
                    bn.Name = dr.GetString(1);

                    bnc.AddNode(bn);
                }

                dr.Close();
            }

            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                // Only SqlException is caught and rethrown; other exceptions also reach the
                // caller, and on every path the finally disposes the command.
                cmd.Dispose();
            }

            return bnc;
        }
        //---------------------------------------------------------------------------------
        static public string DepName(Guid g)
        {
            // Looks up one group's name by key and returns an empty string when no group has that
            // GUID.
            string m_DepName = "";

            // open connection
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;

            //***SqlStatement***
            cmd.CommandText = " SELECT Name FROM MatGroup WHERE GUID = @GUID";
            cmd.Parameters.AddWithValue("@GUID", g);

            try
            {
                SqlDataReader dr = cmd.ExecuteReader();

                // If no row is read, m_DepName keeps its empty-string start value.
                if (dr.Read())
                {
                    m_DepName = dr.GetString(0);
                }

                dr.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }


            return m_DepName;
        }
        /// <summary>
        /// Reads the Material table, not MatGroup: given a material's GUID, it returns that row's
        /// ParentGUID.
        /// </summary>
        static public Guid MatGroupGuid(Guid gEmp)
        {
            // open connection
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;

            //***SqlStatement***
            cmd.CommandText = " SELECT ParentGUID FROM Material WHERE GUID = @GUID";
            cmd.Parameters.AddWithValue("@GUID", gEmp);

            try
            {
                SqlDataReader dr = cmd.ExecuteReader();

                if (dr.Read())
                {
                    // The parameter is reused as the result, so a GUID with no Material row comes
                    // back exactly as passed in; a NULL ParentGUID makes GetGuid throw.
                    gEmp = dr.GetGuid(0);
                }

                dr.Close();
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
        /// Returns the name of the parent of the group named deptname, through a self-join in which
        /// s is the child and p the parent.
        /// </summary>
        static public string fDepname(string deptname)
        {
            string m_DepName = "";

            // open connection
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;

            //***SqlStatement***
            cmd.CommandText = " SELECT p.Name " + " FROM MatGroup s, MatGroup p "
                               + "WHERE s.ParentGUID =p.GUID and s.name=@Name";
            // A null argument is replaced before sending, because AddWithValue with null leaves
            // the parameter without a value and the command would fail.
            cmd.Parameters.AddWithValue("@Name", deptname ?? "");

            try
            {
                SqlDataReader dr = cmd.ExecuteReader();

                // If several groups share the name, only the first row read is used, and the query
                // has no ORDER BY, so which parent is returned is not fixed. A group whose
                // ParentGUID matches no group yields no row and an empty string.
                if (dr.Read())
                {
                    m_DepName = dr.GetString(0);
                }

                dr.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }


            return m_DepName;
        }

        //---------------------------------------------------------------------------------
        public class DepartmentNode
        {
            public DepartmentNode()
            {
            }
            /// <summary>
            /// A plain holder with public fields, which start as an empty name and Guid.Empty.
            /// </summary>
            public string Name = "";
            public Guid guid = Guid.Empty;
        }

        /// <summary>
        /// A typed wrapper over CollectionBase: nodes are stored as objects in its inner list and
        /// cast back by the indexer.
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

            /// <summary>
            /// The setter accepts only DepartmentNode by its signature, so items added through
            /// AddNode or this setter cast back without error in the getter.
            /// </summary>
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
        #endregion
        //---------------------------------------------------------------------------------
        #region manages for  materialGroup
        static public DataSet GetDirectMatGroup(Guid parentGUID, Guid BranchGUID)
        {
            // Returns, in one round trip, what is needed to show one level of the tree under
            // parentGUID. Fill without a table name puts the four result sets into tables Table,
            // Table1, Table2 and Table3, in the order the batch produces them.
            DataSet ds = new DataSet();

            // The third result set is the parent of @ParentGUID, so the caller can step one level
            // up, and it is empty when that group has no parent row. The fourth is the @ParentGUID
            // group itself or, when @ParentGUID equals 0x00, one synthetic row of casts from 0x00
            // with an empty name.
            SqlConnection cn = (SqlConnection)GetConnection();
            // With @UseUnit 3, a DefUnit other than 1, 2 or 3 makes the divisor NULL, so that line
            // adds nothing to the sums. Unlike modes 1 and 2, mode 3 does not replace a zero
            // Unit2Val or Unit3Val with 1. ItemNo is numbered with no defined order.
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand("", cn);
            // The second result set has one row per material directly in the group that appears on
            // posted bills (PostOptions bit 1 set), optionally limited to one branch. BillType 1,
            // 2 and 5 count as out and all other types as in, and Balance is in minus out.
            // Quantities include Bonus and are divided by the unit value for the material's
            // DefUnit: Qty 24, Bonus 0 and DefUnit 2 with Unit2Val 12 give 2.
            da.SelectCommand.CommandType = CommandType.Text;
            // The first result set lists the direct children of @ParentGUID: all of them for
            // admins, otherwise only groups whose Security.BrowseFlag shares a bit with @UserFlag.
            // For example, flag 6 and BrowseFlag 4 give 4, which is not zero, so that group is
            // shown. Only the admin branch sorts, by LEN(Code) then Code, so codes 10, 2, 1 come
            // out as 1, 2, 10.
            da.SelectCommand.CommandText = @"

--DECLARE @isAdmin bit
--DECLARE @ParentGUID uniqueidentifier
--DECLARE @UserFlag bigint

--set @isAdmin  = 1
--set @ParentGUID  = '5F3494C8-EC0C-43B0-92A0-2722E97B3568'
--set @UserFlag = 0xffff


    Set @BranchGUID = isnull(@BranchGUID, 0x00)


	if (@isAdmin = 1)
		SELECT 
			d.GUID, 
			ParentGUID, 
			Name, 
			LatinName,
			Code, 
			Code + ' - ' + Name As CodeName, 
			Len(Code) AS LenCode			
		FROM 
			MatGroup AS d
		where ParentGUID = @ParentGUID
		ORDER BY LEN(Code), Code
	else
		SELECT 
			d.GUID, 
			ParentGUID, 
			Name, 
			LatinName,
			Code, 
			Code + ' - ' + Name As CodeName, 
			Len(Code) AS LenCode		
		FROM 
			MatGroup AS d
			INNER JOIN Security AS s ON s.GUID = d.GUID AND s.BrowseFlag & @UserFlag <> 0
		where ParentGUID = @ParentGUID

        -------------------------------------

		declare @UseUnit int
		set @UseUnit = 3
        select
            ROW_NUMBER() OVER(ORDER BY (SELECT 1)) AS ItemNo,
			mt.GUID, mt.Name, mt.Code,

		sum(
			(bi.Qty + isnull(bi.Bonus, 0.00)) * 
			(case  when bt.BillType = 1 or bt.BillType = 2 or bt.BillType = 5 then 0 else 1 end)
			/ 
			case @UseUnit
				when 0 then 1
				when 1 then case when mt.Unit2Val > 0 then mt.Unit2Val else 1 end
				when 2 then case when mt.Unit3Val > 0 then mt.Unit3Val else 1 end
				when 3 then case mt.DefUnit when 1 then 1 when 2 then  mt.Unit2Val when 3 then mt.Unit3Val end
			end
		)	as InQty,
		
		sum(
			(bi.Qty + isnull(bi.Bonus, 0.00)) * 
			(case  when bt.BillType = 1 or bt.BillType = 2 or bt.BillType = 5 then 1 else 0 end)
			/ 
			case @UseUnit
				when 0 then 1
				when 1 then case when mt.Unit2Val > 0 then mt.Unit2Val else 1 end
				when 2 then case when mt.Unit3Val > 0 then mt.Unit3Val else 1 end
				when 3 then case mt.DefUnit when 1 then 1 when 2 then  mt.Unit2Val when 3 then mt.Unit3Val end
			end
		)	as OutQty,



		sum(
			(bi.Qty + isnull(bi.Bonus, 0.00)) * 
			(case  when bt.BillType = 1 or bt.BillType = 2 or bt.BillType = 5 then -1 else 1 end)
			/ 
			case @UseUnit
				when 0 then 1
				when 1 then case when mt.Unit2Val > 0 then mt.Unit2Val else 1 end
				when 2 then case when mt.Unit3Val > 0 then mt.Unit3Val else 1 end
				when 3 then case mt.DefUnit when 1 then 1 when 2 then  mt.Unit2Val when 3 then mt.Unit3Val end
			end
			)	as Balance
			


			/*
			sum(
			case when bt.BillType in (0, 3, 4) then qty else 0 end
			) as InQty,
			
			Sum(
			case when bt.BillType in (1, 2, 5) then qty else 0 end
			) as OutQty, 
			
			(isnull(sum(case when bt.BillType in (0, 3, 4) then qty else 0 end), 0.00) 
			- isnull( Sum(case when bt.BillType in (1, 2, 5) then qty else 0 end), 0.00)) as Balance
			*/
		from 
			Material as mt
			INNER JOIN BillItem as bi on bi.MatGUID = mt.GUID
			INNER JOIN Bill as b on bi.ParentGUID = b.GUID
			INNER JOIN BillType as bt on bt.GUID = b.TypeGUID
		WHERE 
			bt.PostOptions & 1 <> 0			
			AND 
            mt.GroupGUID = @ParentGUID
            AND
            (@BranchGUID = 0x00 OR b.BranchGUID = @BranchGUID)
        group By mt.GUID, mt.Name, mt.Code



        -------------------------------------
                
		select 
            ac.ParentGUID, ac.GUID, ac.Name
		FROM
        MatGroup as ac 
        where GUID = 
        (        
            select top 1
                ParentGUID
		    from 
		    MatGroup
		    WHERE GUID = @ParentGUID
        )

        if (@ParentGUID = 0x00)
            select cast(0x00 as uniqueidentifier) as ParentGUID, cast(0x00 as uniqueidentifier) as GUID, '' as Name
        else            
            select ac.ParentGUID, ac.GUID, ac.Name
		    from 
		    MatGroup as ac
		    WHERE GUID = @ParentGUID
";

            // @IsAdmin and @UserFlag choose the access branch. @BranchGUID is passed as given; the
            // batch turns NULL into 0x00, and 0x00 switches off the branch filter.
            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.AddWithValue("@ParentGUID", parentGUID);
            da.SelectCommand.Parameters.AddWithValue("@BranchGUID", BranchGUID);

            da.Fill(ds);

            return ds;
        }
        /// <summary>
        /// Sends exactly the same batch and parameters as GetDirectMatGroup and so returns the same
        /// four tables; parentGUID is still matched against MatGroup.ParentGUID and
        /// Material.GroupGUID.
        /// </summary>
        static public DataSet GetDirectStore(Guid parentGUID, Guid BranchGUID)
        {
            DataSet ds = new DataSet();

            SqlConnection cn = (SqlConnection)GetConnection();
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand("", cn);
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = @"

--DECLARE @isAdmin bit
--DECLARE @ParentGUID uniqueidentifier
--DECLARE @UserFlag bigint

--set @isAdmin  = 1
--set @ParentGUID  = '5F3494C8-EC0C-43B0-92A0-2722E97B3568'
--set @UserFlag = 0xffff


    Set @BranchGUID = isnull(@BranchGUID, 0x00)


	if (@isAdmin = 1)
		SELECT 
			d.GUID, 
			ParentGUID, 
			Name, 
			LatinName,
			Code, 
			Code + ' - ' + Name As CodeName, 
			Len(Code) AS LenCode			
		FROM 
			MatGroup AS d
		where ParentGUID = @ParentGUID
		ORDER BY LEN(Code), Code
	else
		SELECT 
			d.GUID, 
			ParentGUID, 
			Name, 
			LatinName,
			Code, 
			Code + ' - ' + Name As CodeName, 
			Len(Code) AS LenCode		
		FROM 
			MatGroup AS d
			INNER JOIN Security AS s ON s.GUID = d.GUID AND s.BrowseFlag & @UserFlag <> 0
		where ParentGUID = @ParentGUID

        -------------------------------------

		declare @UseUnit int
		set @UseUnit = 3
        select
            ROW_NUMBER() OVER(ORDER BY (SELECT 1)) AS ItemNo,
			mt.GUID, mt.Name, mt.Code,

		sum(
			(bi.Qty + isnull(bi.Bonus, 0.00)) * 
			(case  when bt.BillType = 1 or bt.BillType = 2 or bt.BillType = 5 then 0 else 1 end)
			/ 
			case @UseUnit
				when 0 then 1
				when 1 then case when mt.Unit2Val > 0 then mt.Unit2Val else 1 end
				when 2 then case when mt.Unit3Val > 0 then mt.Unit3Val else 1 end
				when 3 then case mt.DefUnit when 1 then 1 when 2 then  mt.Unit2Val when 3 then mt.Unit3Val end
			end
		)	as InQty,
		
		sum(
			(bi.Qty + isnull(bi.Bonus, 0.00)) * 
			(case  when bt.BillType = 1 or bt.BillType = 2 or bt.BillType = 5 then 1 else 0 end)
			/ 
			case @UseUnit
				when 0 then 1
				when 1 then case when mt.Unit2Val > 0 then mt.Unit2Val else 1 end
				when 2 then case when mt.Unit3Val > 0 then mt.Unit3Val else 1 end
				when 3 then case mt.DefUnit when 1 then 1 when 2 then  mt.Unit2Val when 3 then mt.Unit3Val end
			end
		)	as OutQty,



		sum(
			(bi.Qty + isnull(bi.Bonus, 0.00)) * 
			(case  when bt.BillType = 1 or bt.BillType = 2 or bt.BillType = 5 then -1 else 1 end)
			/ 
			case @UseUnit
				when 0 then 1
				when 1 then case when mt.Unit2Val > 0 then mt.Unit2Val else 1 end
				when 2 then case when mt.Unit3Val > 0 then mt.Unit3Val else 1 end
				when 3 then case mt.DefUnit when 1 then 1 when 2 then  mt.Unit2Val when 3 then mt.Unit3Val end
			end
			)	as Balance
			


			/*
			sum(
			case when bt.BillType in (0, 3, 4) then qty else 0 end
			) as InQty,
			
			Sum(
			case when bt.BillType in (1, 2, 5) then qty else 0 end
			) as OutQty, 
			
			(isnull(sum(case when bt.BillType in (0, 3, 4) then qty else 0 end), 0.00) 
			- isnull( Sum(case when bt.BillType in (1, 2, 5) then qty else 0 end), 0.00)) as Balance
			*/
		from 
			Material as mt
			INNER JOIN BillItem as bi on bi.MatGUID = mt.GUID
			INNER JOIN Bill as b on bi.ParentGUID = b.GUID
			INNER JOIN BillType as bt on bt.GUID = b.TypeGUID
		WHERE 
			bt.PostOptions & 1 <> 0			
			AND 
            mt.GroupGUID = @ParentGUID
            AND
            (@BranchGUID = 0x00 OR b.BranchGUID = @BranchGUID)
        group By mt.GUID, mt.Name, mt.Code



        -------------------------------------
                
		select 
            ac.ParentGUID, ac.GUID, ac.Name
		FROM
        MatGroup as ac 
        where GUID = 
        (        
            select top 1
                ParentGUID
		    from 
		    MatGroup
		    WHERE GUID = @ParentGUID
        )

        if (@ParentGUID = 0x00)
            select cast(0x00 as uniqueidentifier) as ParentGUID, cast(0x00 as uniqueidentifier) as GUID, '' as Name
        else            
            select ac.ParentGUID, ac.GUID, ac.Name
		    from 
		    MatGroup as ac
		    WHERE GUID = @ParentGUID
";

            da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
            da.SelectCommand.Parameters.AddWithValue("@ParentGUID", parentGUID);
            da.SelectCommand.Parameters.AddWithValue("@BranchGUID", BranchGUID);

            da.Fill(ds);

            return ds;
        }
        //-----------------------------
        static public DataSet GetStockOfSKUByLatinName(string LatinName)
        {
            // Lists, per store, the stock of materials whose LatinName equals the argument,
            // computed from vwExt_Bi over posted bills only.
            DataSet ds = new DataSet();

            SqlConnection cn = (SqlConnection)GetConnection();
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand("", cn);
            da.SelectCommand.CommandType = CommandType.Text;
            // Each line adds btDirection times biQty, and HAVING drops totals of zero or less: 10
            // in and 10 out in one store removes that store from the result. The remaining rows
            // are joined to Store to get its code and name.
            da.SelectCommand.CommandText = @"
select st.Code, st.Name, q.mtCode, q.mtName, q.StockQty
FROM
(select 
	biStoreGUID, mtGUID, mtCode, mtName
	, sum(btDirection * biQty) as StockQty from vwExt_Bi
where mtLatinName = @SKUCode
and btPostOptions & 1 <> 0
group by biStoreGUID, mtGUID, mtCode, mtName
having sum(btDirection * biQty) > 0
) as q
inner join Store as st on st.GUID = q.biStoreGUID

";
            // The value is bound to @SKUCode, the name the query uses for the LatinName match.
            da.SelectCommand.Parameters.AddWithValue("@SKUCode", LatinName);

            da.Fill(ds);

            return ds;
        }

        /// <summary>
        /// Lists every material with positive stock in the one store identified by its code.
        /// </summary>
        static public DataSet GetStockOfSKUByStoreCode(string StoreCode)
        {
            DataSet ds = new DataSet();

            SqlConnection cn = (SqlConnection)GetConnection();
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand("", cn);
            da.SelectCommand.CommandType = CommandType.Text;
            // The store code is resolved to a GUID first, and RAISERROR reports an unknown code
            // instead of running the select. If several stores share the code, the assignment
            // keeps the value from the last row read.
            da.SelectCommand.CommandText = @"
--declare @StoreCode varchar(250)
--set @StoreCode = '219'
declare @StoreGUID uniqueidentifier
select @StoreGUID = GUID from store where code = @StoreCode
if (@StoreGUID is null)
begin
	RAISERROR (130001, -1, -1, 'Please Select Correct Store');
end
else
begin
	select q.mtCode, q.mtName, q.StockQty
	FROM
	(select 
		mtCode, mtName
		, sum(btDirection * biQty) as StockQty from vwExt_Bi
	where biStoreGUID = @StoreGUID
	and btPostOptions & 1 <> 0
	group by mtGUID, mtCode, mtName
	having sum(btDirection * biQty) > 0
	) as q
end


";
            da.SelectCommand.Parameters.AddWithValue("@StoreCode", StoreCode);

            da.Fill(ds);

            return ds;
        }
        /// <summary>
        /// Returns the stock total of one material in one store, both looked up by code.
        /// </summary>
        static public DataSet GetStockOfSKUByStoreCode(string storeCode, string matCode)
        {
            DataSet ds = new DataSet();

            SqlConnection cn = (SqlConnection)GetConnection();
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand("", cn);
            da.SelectCommand.CommandType = CommandType.Text;
            // Both codes are resolved to GUIDs first, and each unknown code raises its own error.
            // Unlike the one-argument overload there is no HAVING, so a zero or negative total is
            // returned too; a pair with no posted lines yields no row.
            da.SelectCommand.CommandText = @"
--declare @StoreCode varchar(250)
--set @StoreCode = '1'
--declare @MatCode varchar(250)
--set @MatCode = '101'

declare @StoreGUID uniqueidentifier
select @StoreGUID = GUID from store where code = @StoreCode
declare @MatGUID uniqueidentifier
select @MatGUID = GUID from Material where code = @MatCode

if (@StoreGUID is null)
begin
	RAISERROR (130001, -1, -1, 'Please Select Correct Store');
end
if (@MatGUID is null)
begin
	RAISERROR (130002, -1, -1, 'Please Select Correct Product');
end
else
begin
    select 
		mtCode, mtName
		, sum(btDirection * biQty) as StockQty 
    from vwExt_Bi
	where 
        biStoreGUID = @StoreGUID
	    and (btPostOptions & 1) <> 0
        and biMatGUID = @MatGUID
	group by mtCode, mtName
end


";
            da.SelectCommand.Parameters.AddWithValue("@StoreCode", storeCode);
            da.SelectCommand.Parameters.AddWithValue("@MatCode", matCode);

            da.Fill(ds);

            return ds;
        }

        /// <summary>
        /// Returns the code, the name and three price columns for every material, with no filter
        /// and no order.
        /// </summary>
        static public DataSet GetPriceOfSKU()
        {
            DataSet ds = new DataSet();

            SqlConnection cn = (SqlConnection)GetConnection();
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand("", cn);
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = @"
SELECT Code, Name, PR4U1, PR5U1, PR6U1  FROM Material

";

            da.Fill(ds);

            return ds;
        }

        /// <summary>
        /// Returns the code, both names and the ten FLD columns for every material, with no filter
        /// and no order.
        /// </summary>
        static public DataSet GetInfoOfSKU()
        {
            DataSet ds = new DataSet();

            SqlConnection cn = (SqlConnection)GetConnection();
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand("", cn);
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = @"
SELECT Code, Name, LatinName, FLD1, FLD2, FLD3, FLD4, FLD5, FLD6, FLD7, FLD8, FLD9, FLD10 FROM Material
";

            da.Fill(ds);

            return ds;
        }
        #endregion
    }
}
