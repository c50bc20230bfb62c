/*
 * Reads and writes salesman records and per-salesman settings in SQL Server, using connections
 * from GetConnection. Saving a salesman card passes one DataRow's columns to the
 * prcmob_SalesMan_UpdateInsert stored procedure. Two overloads own a named ReadCommitted
 * transaction and report failure as Guid.Empty, while the third joins the caller's transaction and
 * rethrows. Lookups run inline SQL against the SalesMan and Material tables, and GetDirectSalesMan
 * returns one multi-statement batch as a DataSet. The nested SMConfig class keeps settings as
 * Name/Value text rows in mob_SalesManConfig: SaveConfigData flattens a ConfigData into rows and
 * hands them to SaveConfigTbl, and GetConfigData reads them back through GetConfigTbl and parses
 * each one by key.
 */
using System;
using System.Collections;

using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
	/// <summary>
	/// GetConnection and GetCurrentUserInfo come from BaseClass. Each method here that builds its
	/// own command casts GetConnection's result to SqlConnection, so any other connection type
	/// throws InvalidCastException.
	/// </summary>
	public class SalesManData : BaseClass
    {
        public SalesManData()
        {

        }
		/// <summary>
		/// Column-name aliases for salesman rows, taken from AccDbConst.Fields. They are static
		/// fields rather than const, so their values are read from AccDbConst when the type
		/// initialises.
		/// </summary>
		public class FieldNames
		{
            public FieldNames() {}

            public static string
				GUID			    = AccDbConst.Fields.FldGUID,
				Number			    = AccDbConst.Fields.FldNumber,
				ParentGUID		    = AccDbConst.Fields.FldParentGUID,
				Name			    = AccDbConst.Fields.FldName,
				LatinName		    = AccDbConst.Fields.FldLatinName,
                Code = AccDbConst.Fields.FldCode;
        }

        /// <summary>
        /// Builds an empty table named after AccDbConst.Tables.mob_SalesMan with eight typed
        /// columns. GUID, ParentGUID, Name, LatinName, Code, CodeName and LenCode match the first
        /// result set of GetDirectSalesMan, where CodeName is Code + ' - ' + Name and LenCode is
        /// LEN(Code). Number is the one extra column.
        /// </summary>
        public static System.Data.DataTable GetTableSchema()
        {
            DataTable dt = new DataTable(AccDbConst.Tables.mob_SalesMan);
            DataColumn dc;

            dc = new DataColumn("GUID", System.Type.GetType("System.Guid"));
            dt.Columns.Add(dc);

            dc = new DataColumn("ParentGUID", System.Type.GetType("System.Guid"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Number", System.Type.GetType("System.Int32"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Name", System.Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("LatinName", System.Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Code", System.Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("CodeName", System.Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("LenCode", System.Type.GetType("System.Int32"));
            dt.Columns.Add(dc);
            return dt;
        }
        /// <summary>
        /// Returns a new DataSet that has no tables and does not touch the database.
        /// </summary>
        public DataSet GetSalesManList()
        {
            DataSet ds = new DataSet();
            return ds;
        }
        /// <summary>
        /// Saves one salesman card from the first row of the dataset's mob_SalesMan table. The
        /// table, row 0 and every named column are looked up before the try block, so a missing
        /// table, an empty table or a missing column such as Password throws to the caller instead
        /// of returning Guid.Empty. On success the result is the GUID already in the row, not a
        /// value read back from the database.
        /// </summary>
        public System.Guid UpdateInsertCard(DataSet ds)
        {
            System.Guid guid;
            DataRow dr = ds.Tables[AccDbConst.Tables.mob_SalesMan].Rows[0];
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand command = new SqlCommand(AccDbConst.StoredProcedure.prcmob_SalesMan_UpdateInsert, conn);
            command.CommandType = CommandType.StoredProcedure;
            // The identity and name columns get explicit SqlDbType types. The remaining columns go
            // through AddWithValue, which infers the SQL type from each cell's runtime value, and
            // a DBNull cell is sent as NULL.
            command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = dr[DbConst.Fields.FldGUID];
            command.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = dr[DbConst.Fields.FldNumber];
            command.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = dr[DbConst.Fields.FldParentGUID];
            command.Parameters.AddWithValue("@Type", dr["Type"]);
            command.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldCode];
            command.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldName];
            command.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldLatinName];
            command.Parameters.AddWithValue("@Password", dr["Password"]);
            command.Parameters.AddWithValue("@Options", dr["Options"]);
            command.Parameters.AddWithValue("@StoreGUID", dr["StoreGUID"]);
            command.Parameters.AddWithValue("@CostGUID", dr["CostGUID"]);
            command.Parameters.AddWithValue("@CashAccGUID", dr["CashAccGUID"]);
            command.Parameters.AddWithValue("@BranchGUID", dr["BranchGUID"]);
            command.Parameters.AddWithValue("@MainStoreGUID", dr["MainStoreGUID"]);
            command.Parameters.AddWithValue("@Area", dr["Area"]);
            command.Parameters.AddWithValue("@City", dr["City"]);
            command.Parameters.AddWithValue("@Plan", dr["Plan"]);
            command.Parameters.AddWithValue("@Address", dr["Address"]);
            command.Parameters.AddWithValue("@Mobile1", dr["Mobile1"]);
            command.Parameters.AddWithValue("@Mobile2", dr["Mobile2"]);
            command.Parameters.AddWithValue("@Email", dr["Email"]);
            // The transaction is named so that the catch block can roll back by that same name.
            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertSalesMan);
            // SqlClient refuses to run a command on a connection with a pending local transaction
            // unless the command's Transaction is set, so this assignment must come before
            // ExecuteNonQuery.
            command.Transaction = trans;
            try
            {
                command.ExecuteNonQuery();
                trans.Commit();
                // The GUID is read after Commit. If that cell is DBNull, the cast throws after the
                // commit has already detached the transaction from its connection. The rollback
                // below is then skipped, and the saved card is reported as Guid.Empty.
                guid = (System.Guid)dr[DbConst.Fields.FldGUID];

            }
            catch (Exception e)
            {
                // The message is only kept in a local, so callers learn of a failure solely
                // through the Guid.Empty result.
                string s = e.Message;
                // Connection becomes null once the transaction has committed or the server has
                // ended it, and Rollback would then throw InvalidOperationException. This check
                // keeps the catch block from throwing in those cases.
                if (trans.Connection != null)
                    trans.Rollback(AccDbConst.Trans.UpdateInsertSalesMan);
                guid = System.Guid.Empty;
            }
            return guid;
        }
        /// <summary>
        /// Static form of the dataset overload that takes the row directly. It sends the same
        /// twenty-one parameters and keeps the same rules: column lookups throw before the try, the
        /// GUID is read after the commit, and any failure inside the try yields Guid.Empty.
        /// </summary>
        public static System.Guid UpdateInsertCard(DataRow r)
        {
            System.Guid guid;
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand command = new SqlCommand(AccDbConst.StoredProcedure.prcmob_SalesMan_UpdateInsert, conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            command.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
            command.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
            command.Parameters.AddWithValue("@Type", r["Type"]);
            command.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
            command.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            command.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
            command.Parameters.AddWithValue("@Password", r["Password"]);
            command.Parameters.AddWithValue("@Options", r["Options"]);
            command.Parameters.AddWithValue("@StoreGUID", r["StoreGUID"]);
            command.Parameters.AddWithValue("@CostGUID", r["CostGUID"]);
            command.Parameters.AddWithValue("@CashAccGUID", r["CashAccGUID"]);
            command.Parameters.AddWithValue("@BranchGUID", r["BranchGUID"]);
            command.Parameters.AddWithValue("@MainStoreGUID", r["MainStoreGUID"]);
            command.Parameters.AddWithValue("@Area", r["Area"]);
            command.Parameters.AddWithValue("@City", r["City"]);
            command.Parameters.AddWithValue("@Plan", r["Plan"]);
            command.Parameters.AddWithValue("@Address", r["Address"]);
            command.Parameters.AddWithValue("@Mobile1", r["Mobile1"]);
            command.Parameters.AddWithValue("@Mobile2", r["Mobile2"]);
            command.Parameters.AddWithValue("@Email", r["Email"]);
            // The transaction is begun and rolled back under the same name; keep both in
            // view when changing either constant.
            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertSalesMan);
            command.Transaction = trans;
            try
            {
                command.ExecuteNonQuery();
                trans.Commit();
                guid = (System.Guid)r[DbConst.Fields.FldGUID];

            }
            catch (Exception e)
            {
                string s = e.Message;
                if (trans.Connection != null)
                    trans.Rollback(AccDbConst.Trans.UpdateInsertSalesMan);
                guid = System.Guid.Empty;
            }
            return guid;
        }
        /// <summary>
        /// Runs the same stored procedure inside a transaction the caller owns, so it neither
        /// commits nor rolls back. The caller decides once this returns or throws. It sends only
        /// GUID, ParentGUID, Number, Name, LatinName and Code, and none of the other fifteen values
        /// the other overloads pass. SqlClient throws InvalidOperationException if trans belongs to
        /// a different connection than the one GetConnection returns here.
        /// </summary>
        public static System.Guid UpdateInsertCard(DataRow r, SqlTransaction trans)
        {
            System.Guid guid;
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand command = new SqlCommand(AccDbConst.StoredProcedure.prcmob_SalesMan_UpdateInsert, conn);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            command.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
            command.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
            command.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            command.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
            command.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
            command.Transaction = trans;
            try
            {
                command.ExecuteNonQuery();
                guid = (System.Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception e)
            {
                string s = e.Message;
                guid = System.Guid.Empty;
                // Failures leave through this rethrow, so this overload returns only on success,
                // with the row's GUID.
                throw (e);
            }
            return guid;
        }

        /// <summary>
        /// Fetches the salesman record by GUID through DbTools.GetRec on the mob_SalesMan table.
        /// </summary>
        public DataSet GetCard(System.Guid g)
        {
            return DbTools.GetRec(AccDbConst.Tables.mob_SalesMan, g);

        }
        /// <summary>
        /// Returns true once DbTools.DeleteRec completes. Any exception it raises is rethrown, so
        /// this method never returns false.
        /// </summary>
        public bool DeleteCard(System.Guid g)
        {
            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.mob_SalesMan, g);
            }
            catch (Exception e)
            {
                throw (e);
            }
            return true;
        }

        /// <summary>
        /// One GUID and name pair per SalesMan row, filled by GetDepartmentList. A new node holds
        /// an empty name and Guid.Empty.
        /// </summary>
        public class DepartmentNode
        {
            public string Name = "";
            public System.Guid guid = System.Guid.Empty;
            public DepartmentNode()
            {
            }
        }

        /// <summary>
        /// Typed wrapper over CollectionBase's untyped List, so callers add and read DepartmentNode
        /// values without casting.
        /// </summary>
        public class DepartmentNodeCollection : System.Collections.CollectionBase
        {
            public DepartmentNodeCollection()
            {
            }
            public void AddNode(DepartmentNode m_Node)
            {
                this.List.Add(m_Node);
            }

            /// <summary>
            /// List.Remove matches with Equals, which DepartmentNode does not override, so only the
            /// very same instance is removed. CollectionBase throws ArgumentException when no
            /// element matches.
            /// </summary>
            public void RemoveNode(DepartmentNode m_Node)
            {
                List.Remove(m_Node);
            }

            /// <summary>
            /// Casts the stored object back to DepartmentNode. An index outside 0 to Count-1 throws
            /// ArgumentOutOfRangeException from CollectionBase.
            /// </summary>
            public DepartmentNode this[int nodeIndex]
            {
                get { return (DepartmentNode)List[nodeIndex]; }
                set { List[nodeIndex] = value; }
            }
        }


        /// <summary>
        /// Reads the Guid and Name of every SalesMan row, in ascending number order, into a fresh
        /// collection. An empty table gives an empty collection.
        /// </summary>
        public static DepartmentNodeCollection GetDepartmentList()
        {

            DepartmentNodeCollection dc = new DepartmentNodeCollection() ;
            SqlCommand cmdSelect = new SqlCommand("", (SqlConnection)GetConnection());
            cmdSelect.CommandType = CommandType.Text;
            cmdSelect.CommandText = " SELECT Guid,Name FROM SalesMan ORDER BY number ";
            try
			{
                SqlDataReader sdrReader = cmdSelect.ExecuteReader();
               
                while (sdrReader.Read())
				{
                    
                    DepartmentNode dn = new DepartmentNode();
                    dn.guid = sdrReader.GetGuid(0);
                    // GetString throws on a NULL Name, which ends the whole read with an exception
                    // rather than skipping that row.
                    dn.Name = sdrReader.GetString(1);
                    dc.AddNode(dn);
				}
				sdrReader.Close();
			}
			catch(SqlException ex)
			{
				// SQL errors propagate to the caller, and the finally block still disposes the
				// command.
				throw(ex);
			}
			finally
			{
				cmdSelect.Dispose();
			}
			return dc;
        }
        
        
        /// <summary>
        /// Returns the Name of the SalesMan row with the given GUID, or "" when no row matches. A
        /// NULL Name makes GetString throw.
        /// </summary>
        public static string DepName(System.Guid g)
        {
            string s = "";
            SqlCommand cmdSelect = new SqlCommand("", (SqlConnection)GetConnection());
            cmdSelect.CommandType = CommandType.Text;
            cmdSelect.CommandText = " SELECT Name FROM SalesMan WHERE GUID = @GUID";
            cmdSelect.Parameters.AddWithValue("@GUID", g);
            try
            {
                SqlDataReader sdrReader = cmdSelect.ExecuteReader();
                if (sdrReader.Read())
                {
                    s = sdrReader.GetString(0);
                }
                sdrReader.Close();
            }
            catch (SqlException e)
            {
                throw (e);
            }
            finally
            {
                cmdSelect.Dispose();
            }
            return s;
        }

        /// <summary>
        /// Maps a GUID to the ParentGUID of the Material row with that GUID. The parameter doubles
        /// as the result, so when no Material row matches, the input comes back unchanged: an
        /// unknown GUID g returns g itself. A NULL ParentGUID makes GetGuid throw.
        /// </summary>
        public static System.Guid SalesManGuid(System.Guid gEmp)
        {
            SqlCommand cmdSelect = new SqlCommand("", (SqlConnection)GetConnection());
            cmdSelect.CommandType = CommandType.Text;
            cmdSelect.CommandText = " SELECT ParentGUID FROM Material WHERE GUID = @GUID";
            cmdSelect.Parameters.AddWithValue("@GUID", gEmp);
            try
            {
                SqlDataReader sdrReader = cmdSelect.ExecuteReader();
                if (sdrReader.Read())
                {
                    gEmp = sdrReader.GetGuid(0);
                }
                sdrReader.Close();
            }
            catch (SqlException e)
            {
                throw (e);
            }
            finally
            {
                cmdSelect.Dispose();
            }
            return gEmp;
        }

        /// <summary>
        /// Self-joins SalesMan to return the Name of the parent of a salesman found by name. The
        /// result is "" when no salesman has that name or its ParentGUID matches no row. With
        /// several salesmen of the same name there are several rows, and with no ORDER BY the
        /// server decides which one is read.
        /// </summary>
        public static string fDepname(string deptname)
        {
            string s = "";
            SqlCommand cmdSelect = new SqlCommand("", (SqlConnection)GetConnection());
            cmdSelect.CommandType = CommandType.Text;
            cmdSelect.CommandText = " SELECT p.Name  FROM SalesMan s, SalesMan p WHERE s.ParentGUID =p.GUID and s.name= @Name";
            // A null name is sent as "" because AddWithValue with null leaves the parameter
            // without a value, which SQL Server rejects as not supplied.
            cmdSelect.Parameters.AddWithValue("@Name", deptname ?? "");
            try
            {
                SqlDataReader sdrReader = cmdSelect.ExecuteReader();
                if (sdrReader.Read())
                {
                    s = sdrReader.GetString(0);
                }
                sdrReader.Close();
            }
            catch (SqlException e)
            {
                throw (e);
            }
            finally
            {
                cmdSelect.Dispose();
            }
            return s;
        }


        /// <summary>
        /// Runs one batch and returns its four result sets as tables that Fill names Table, Table1,
        /// Table2 and Table3, in order. Table holds the SalesMan rows whose ParentGUID is
        /// parentGUID. Table1 holds quantity totals for the materials whose GroupGUID is
        /// parentGUID. Table2 holds the row that is the parent of parentGUID's row. Table3 holds
        /// either the parentGUID row itself or a placeholder row built from constants.
        /// </summary>
        public static DataSet GetDirectSalesMan(System.Guid parentGUID)
        {
            DataSet Meas = new DataSet();

            SqlConnection conn = (SqlConnection)GetConnection();
            SqlDataAdapter adapt = new SqlDataAdapter();

            adapt.SelectCommand = new SqlCommand("", conn);
            adapt.SelectCommand.CommandType = CommandType.Text;
            // The leading DECLARE and SET lines are commented out, so the variables come from the
            // parameters added below. In the first statement, an admin sees every child sorted by
            // LEN(Code) and then Code, so code "9" precedes "10". Anyone else sees only children
            // whose Security.BrowseFlag shares a bit with @UserFlag, with no ORDER BY: for
            // example, 0x4 & 0x6 = 0x4 passes. ItemNo in the second statement is numbered in no
            // defined order.
            String query = @"
--DECLARE @isAdmin bit
--DECLARE @ParentGUID uniqueidentifier
--DECLARE @UserFlag bigint

--set @isAdmin  = 1
--set @ParentGUID  = '5F3494C8-EC0C-43B0-92A0-2722E97B3568'
--set @UserFlag = 0xffff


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
			SalesMan AS d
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
			SalesMan AS d
			INNER JOIN Security AS s ON s.GUID = d.GUID AND s.BrowseFlag & @UserFlag <> 0
		where ParentGUID = @ParentGUID

        -------------------------------------

		declare @UseUnit int
		set @UseUnit = 3
        select
            ROW_NUMBER() OVER(ORDER BY (SELECT 1)) AS ItemNo,
			mt.GUID, mt.Name, 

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
			AND mt.GroupGUID = @ParentGUID
        group By mt.GUID, mt.Name




        -------------------------------------
                
		select 
            ac.ParentGUID, ac.GUID, ac.Name
		FROM
        SalesMan as ac 
        where GUID = 
        (        
            select top 1
                ParentGUID
		    from 
		    SalesMan
		    WHERE GUID = @ParentGUID
        )

        if (@ParentGUID = 0x00)
            select cast(0x00 as uniqueidentifier) as ParentGUID, cast(0x00 as uniqueidentifier) as GUID, '' as Name
        else            
            select ac.ParentGUID, ac.GUID, ac.Name
		    from 
		    SalesMan as ac
		    WHERE GUID = @ParentGUID
";

            // The second statement sums Qty plus Bonus over bills whose type has PostOptions bit 1
            // set. Because @UseUnit is 3, it divides by the material's default-unit factor:
            // DefUnit 2 with Unit2Val 12 turns 10 + 2 pieces into 1. Bill types 1, 2 and 5 count
            // toward OutQty and all other types toward InQty, and Balance equals InQty minus
            // OutQty.
            adapt.SelectCommand.CommandText = query;
            // GetCurrentUserInfo is read twice. m_Flag is the bitmask tested against BrowseFlag,
            // and m_AllRec picks the unfiltered branch when true.
            adapt.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            adapt.SelectCommand.Parameters.Add ("@IsAdmin", System.Data.SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
            adapt.SelectCommand.Parameters.AddWithValue("@ParentGUID", parentGUID);
            // Fill opens the connection if it is closed and leaves it in its original state
            // afterwards. Exceptions from the batch are not caught here.
            adapt.Fill(Meas);

            return Meas;

        }

        /// <summary>
        /// Per-salesman settings stored as mob_SalesManConfig rows keyed by Name. These constants
        /// are the Name values, and each one also matches the ConfigData field of the same name.
        /// </summary>
        public class SMConfig : BaseClass
        {
            public const string
                MainCustAcc = "MainCustAcc",
                NewCustAcc = "NewCustAcc",
                Types = "Types",
                Stores = "Stores",
                MatGroups = "MatGroups",
                DefPrice = "DefPrice",
                StylePrintSalesCashBill = "StylePrintSalesCashBill",
                StylePrintSalesDebitBill = "StylePrintSalesDebitBill",
                StylePrintReturnBill = "StylePrintReturnBill",
                StylePrintEntry = "StylePrintEntry",
                StylePrintTranst = "StylePrintTranst";
            /// <summary>
            /// Typed view of the settings. Each default (Guid.Empty, "" and DefPrice -1) stays in
            /// place when GetConfigData finds no row for that key.
            /// </summary>
            public class ConfigData
            {
                public System.Guid MainCustAcc = System.Guid.Empty;
                public System.Guid NewCustAcc = System.Guid.Empty;
                public string Types = "";
                public string Stores = "";
                public string MatGroups = "";
                
                public int DefPrice = -1;
                public System.Guid StylePrintSalesCashBill = System.Guid.Empty;
                public System.Guid StylePrintSalesDebitBill = System.Guid.Empty;
                public System.Guid StylePrintReturnBill = System.Guid.Empty;
                public System.Guid StylePrintEntry = System.Guid.Empty;
                public System.Guid StylePrintTranst = System.Guid.Empty;
            }

            /// <summary>
            /// Returns every config row of the salesman, ordered by Name, in a table called
            /// POSConfig with whatever columns mob_SalesManConfig has. A salesman with no rows
            /// gives an empty table.
            /// </summary>
            public static DataTable GetConfigTbl(System.Guid salesManGUID)
            {
                DataTable dt = new DataTable("POSConfig");
                SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());

                //add selection query
                da.SelectCommand.CommandType = CommandType.Text;
                da.SelectCommand.CommandText = "select * from mob_SalesManConfig where SalesManGUID = @SalesManGUID order by Name";
                da.SelectCommand.Parameters.Add(new SqlParameter("@SalesManGUID", salesManGUID));
                try
                {
                    //fill the sales man configuration table based on the above selection query
                    da.Fill(dt);
                    return dt;
                }
                catch (System.Data.SqlClient.SqlException e)
                {
                    throw (e);
                }
            }

            /// <summary>
            /// Replaces the salesman's settings. The delete runs first, so the stored set ends up
            /// as exactly the rows of smConfigTbl. An empty table leaves no rows at all, and a Name
            /// repeated in smConfigTbl is stored twice.
            /// </summary>
            public static void SaveConfigTbl(System.Guid salesManGUID, DataTable smConfigTbl)
            {
                //delete all configurations for the current sales man
                SqlCommand cmdDelete = new SqlCommand("delete mob_SalesManConfig WHERE SalesManGUID = @SalesManGUID", (SqlConnection)GetConnection());
                cmdDelete.CommandType = CommandType.Text;
                cmdDelete.Parameters.Add(new SqlParameter("@SalesManGUID", salesManGUID));
                try
                {
                    cmdDelete.ExecuteNonQuery();

                    //insert the sales man configuration one by one
                    foreach (DataRow dr in smConfigTbl.Rows)
                    {
                        // The command object from the delete is reused. Its text is swapped and
                        // its parameters are cleared on each pass, so every insert carries exactly
                        // one set of four values.
                        cmdDelete.CommandText =
                            "insert into mob_SalesManConfig(GUID, SalesManGUID, Name, Value) select\t@GUID, @SalesManGUID, @Name, @Value";

                        cmdDelete.Parameters.Clear();
                        // Each inserted row gets a fresh GUID, and any GUID column in smConfigTbl
                        // is ignored.
                        cmdDelete.Parameters.Add(new SqlParameter("@GUID", System.Guid.NewGuid()));

                        cmdDelete.Parameters.Add(new SqlParameter("@SalesManGUID", salesManGUID));
                        // Name and Value are read by column name, so smConfigTbl must have both
                        // columns. No other columns are used.
                        cmdDelete.Parameters.Add(new SqlParameter("@Name", dr["Name"]));
                        cmdDelete.Parameters.Add(new SqlParameter("@Value", dr["Value"]));

                        cmdDelete.ExecuteNonQuery();
                    }

                }
                catch (System.Data.SqlClient.SqlException e)
                {
                    throw (e);
                }

            }

            /// <summary>
            /// Flattens cd into eleven Name/Value rows, one per key constant, on a table whose
            /// schema comes from DbTools.GetTableSchema, and saves them through SaveConfigTbl.
            /// Guids are written with ToString in hyphenated form, and DefPrice as decimal text, so
            /// -1 becomes "-1". The result is true whenever SaveConfigTbl returns, and its errors
            /// arrive as exceptions. A null string field in cd throws NullReferenceException at
            /// ToString.
            /// </summary>
            public static bool SaveConfigData(ConfigData cd, System.Guid salesManGUID)
            {
                bool done = true;
                DataTable dt = DbTools.GetTableSchema("mob_SalesManConfig");
                DataRow dr = dt.NewRow();
                // The GUIDs set here never reach the database, because SaveConfigTbl generates its
                // own for every row.
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = MainCustAcc;
                dr["Value"] = cd.MainCustAcc.ToString() ;
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = NewCustAcc;
                dr["Value"] = cd.NewCustAcc.ToString();
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = Types;
                dr["Value"] = cd.Types.ToString();
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = Stores;
                dr["Value"] = cd.Stores.ToString();
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = MatGroups;
                dr["Value"] = cd.MatGroups.ToString();
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = DefPrice;
                dr["Value"] = cd.DefPrice.ToString();
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = StylePrintSalesCashBill;
                dr["Value"] = cd.StylePrintSalesCashBill.ToString();
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = StylePrintSalesDebitBill;
                dr["Value"] = cd.StylePrintSalesDebitBill.ToString();
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = StylePrintReturnBill;
                dr["Value"] = cd.StylePrintReturnBill.ToString();
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = StylePrintEntry;
                dr["Value"] = cd.StylePrintEntry.ToString();
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                dr["GUID"] = System.Guid.NewGuid();
                dr["SalesManGUID"] = salesManGUID;
                dr["Name"] = StylePrintTranst;
                dr["Value"] = cd.StylePrintTranst.ToString();
                dt.Rows.Add(dr);

                SaveConfigTbl(salesManGUID, dt);
                return done;
            }

            /// <summary>
            /// Starts from the ConfigData defaults and overwrites each field whose key has a row,
            /// using the first matching row. Guid keys go through Guid.Parse, which throws
            /// FormatException on text that is not a GUID. A NULL Value fails the string cast with
            /// InvalidCastException. Text written by SaveConfigData parses back to the same values.
            /// </summary>
            public static ConfigData GetConfigData(System.Guid salesManGUID)
            {
                ConfigData cd = new ConfigData();
                DataTable dt = GetConfigTbl(salesManGUID);
                // The filters spell the keys as literals that match the SMConfig constants, so
                // renaming a constant means editing the matching filter here too.
                DataRow[] drs = dt.Select("Name= 'MainCustAcc'");
                if (drs != null && drs.Length > 0)
                {
                    cd.MainCustAcc = System.Guid.Parse((string)drs[0]["Value"]);
                }
                drs = dt.Select("Name= 'NewCustAcc'");
                if (drs != null && drs.Length > 0)
                {
                    cd.NewCustAcc = System.Guid.Parse((string)drs[0]["Value"]);
                }
                drs = dt.Select("Name= 'Stores'");
                if (drs != null && drs.Length > 0)
                {
                    cd.Stores = (string) drs[0]["Value"] ;
                }
                drs = dt.Select("Name= 'MatGroups'");
                if (drs != null && drs.Length > 0)
				{
					cd.MatGroups = (string) drs[0]["Value"] ;
                }
                drs = dt.Select("Name= 'Types'");
                if (drs != null && drs.Length > 0)
                {
                    cd.Types = (string)drs[0]["Value"];
                }
                drs = dt.Select("Name= 'DefPrice'");
                if (drs != null && drs.Length > 0)
                {
                    // TryParse writes 0 when the text is not an integer, so a row holding "abc"
                    // gives DefPrice 0, while a missing row leaves -1.
                    Int32.TryParse((string)drs[0]["Value"], out cd.DefPrice);
                }
                drs = dt.Select("Name= 'StylePrintSalesCashBill'");
                if (drs != null && drs.Length > 0)
                {
                    cd.StylePrintSalesCashBill = System.Guid.Parse((string)drs[0]["Value"]);
                }
                drs = dt.Select("Name= 'StylePrintSalesDebitBill'");
                if (drs != null && drs.Length > 0)
                {
                    cd.StylePrintSalesDebitBill = System.Guid.Parse((string)drs[0]["Value"]);
                }
                drs = dt.Select("Name= 'StylePrintReturnBill'");
                if (drs != null && drs.Length > 0)
                {
                    cd.StylePrintReturnBill = System.Guid.Parse((string)drs[0]["Value"]);
                }
                drs = dt.Select("Name= 'StylePrintEntry'");
                if (drs != null && drs.Length > 0)
                {
                    cd.StylePrintEntry = System.Guid.Parse((string)drs[0]["Value"]);
                }
                drs = dt.Select("Name= 'StylePrintTranst'");
                if (drs != null && drs.Length > 0)
                {
                    cd.StylePrintTranst = System.Guid.Parse((string)drs[0]["Value"]);
                }

                return cd;
            }
        }


    }
}
