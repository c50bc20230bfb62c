/*
 * Reads and writes account groups and the data around them in the accounting tree, using ADO.NET
 * against SQL Server. The tree queries return multi-table DataSets: children, accounts with
 * branch-filtered totals, parent links, and ledger or bill lines for one account or material. A
 * group is saved through a stored procedure; the instance save also rewrites the group's
 * AccCollection rows inside one transaction. GetCard builds the DataSet shape that the instance
 * UpdateInsertCard later reads back: the group row plus an "AccCollection" table. Small helpers
 * look up names, parents and the last Type 1 group with plain SQL.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;
using DataAccess;

namespace AccDataAccess
{
	public class AccGroupData:BaseClass
	{
		/// <summary>
		/// Column-name strings taken from AccDbConst.Fields, so callers can index rows without
		/// spelling out the literal names.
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
		#region tree
		/// <summary>
		/// Light name/GUID pair filled by GetDepartmentList, one per AccGroup row.
		/// </summary>
		public class DepartmentNode
		{
			public string Name = "";
			public System.Guid guid = System.Guid.Empty;

		}
		/// <summary>
		/// Typed wrapper over CollectionBase. It adds no checks of its own, so duplicates and any
		/// order the caller uses are kept.
		/// </summary>
		public class DepartmentNodeCollection:CollectionBase
		{

			public DepartmentNodeCollection()
			{
			}

			public void AddNode(DepartmentNode m_Node)
			{
				this.List.Add(m_Node);
			}
			public void RemoveNode(DepartmentNode m_Node)
			{
				this.List.Remove(m_Node);
			}

			/// <summary>
			/// Casts on read. An element of another type stored through the underlying IList makes
			/// the getter throw InvalidCastException.
			/// </summary>
			public DepartmentNode this[int nodeIndex]
			{
				get
				{
					return (DepartmentNode)this.List[nodeIndex];
				}
				set
				{
					this.List[nodeIndex] = value;
				}
			}
		}
		public AccGroupData()
		{

		}
		/// <summary>
		/// Calls the tree stored procedure with the current user's flag and admin bit and fills one
		/// table named AccGroup. GetCurrentUserInfo is called once per parameter.
		/// </summary>
		public DataSet GetAccGroupsList()
		{
			DataSet ds = new DataSet();
			SqlConnection conn = (SqlConnection)GetConnection();

			SqlDataAdapter da   = new SqlDataAdapter();
			da.SelectCommand    = new SqlCommand(AccDbConst.StoredProcedure.prcAccGroup_GetListForTree,conn);
			da.SelectCommand.CommandType = CommandType.StoredProcedure;
			da.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
			da.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
			da.Fill(ds,AccDbConst.Tables.AccGroup);
			return ds;
		}
		/// <summary>
		/// Returns one level of the tree under parentGUID, as four result sets in this order: child
		/// groups, child accounts with totals, the grandparent group row, and the current group
		/// row.
		/// </summary>
		public static DataSet GetDirectAccGroup(System.Guid parentGUID, System.Guid BranchGUID)
		{
			DataSet ds = new DataSet();
			SqlConnection conn = (SqlConnection)GetConnection();

			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("",conn) ;
			da.SelectCommand.CommandType		= CommandType.Text;
			// For an admin, every child group is returned. Otherwise a group is kept only when its
			// Security row's BrowseFlag shares at least one bit with @UserFlag. For example,
			// BrowseFlag 6 and UserFlag 2 give 6 & 2 = 2, so the group is shown. Accounts use a
			// LEFT JOIN, so an account with no matching entries still appears, with null Debit and
			// Credit and a Balance of 0.00. A null branch becomes 0x00, which switches the branch
			// filter off. At the root (@ParentGUID = 0x00), the last set is a single placeholder
			// row with empty GUIDs and Name ''.
			da.SelectCommand.CommandText = @"
    SET @BranchGUID = isnull(@BranchGUID, 0x00)
	if (@isAdmin = 1)
		SELECT 
			d.GUID, 
			ParentGUID, 
			Name, 
			LatinName,
			Code, 
			Code + ' - ' + Name As CodeName, 
			Len(Code) AS LenCode,
			Type
		FROM 
			AccGroup AS d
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
			Len(Code) AS LenCode,
			Type
		FROM 
			AccGroup AS d
			INNER JOIN Security AS s ON s.GUID = d.GUID AND s.BrowseFlag & @UserFlag <> 0
		where ParentGUID = @ParentGUID

        select 
			ac.GUID, ac.Name, sum(ed.Debit) as Debit, Sum(ed.Credit) as Credit, 
			(isnull(sum(ed.Debit), 0.00) - isnull( Sum(ed.Credit), 0.00)) as Balance
			from 
		Account as ac 
		LEFT JOIN (EntryDetail as ed
		INNER JOIN Entry as en on ed.ParentGUID = en.GUID
			AND (@BranchGUID = 0x00 OR en.BranchGUID = @BranchGUID))
		on ed.AccountGUID = ac.GUID
		WHERE 
            ac.ParentGUID = @ParentGUID

        group By ac.GUID, ac.Name

                
		select 
            ac.ParentGUID, ac.GUID, ac.Name
		FROM
        AccGroup as ac 
        where GUID = 
        (        
            select top 1
                ParentGUID
		    from 
		    AccGroup
		    WHERE GUID = @ParentGUID
        )

        if (@ParentGUID = 0x00)
            select cast(0x00 as uniqueidentifier) as ParentGUID, cast(0x00 as uniqueidentifier) as GUID, '' as Name
        else            
            select ac.ParentGUID, ac.GUID, ac.Name
		    from 
		    AccGroup as ac
		    WHERE GUID = @ParentGUID
";
			da.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
			da.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
			da.SelectCommand.Parameters.AddWithValue("@ParentGUID",parentGUID);
			da.SelectCommand.Parameters.AddWithValue("@BranchGUID",BranchGUID);
			// No table name is given, so the four sets land in Table, Table1, Table2 and Table3.
			// Callers must use that order.
			da.Fill(ds);
			return ds;
		}
		//----------------------------------------------------------------------------------------
		public static DataSet GetDetailOfAcc(System.Guid GUID, System.Guid BranchGUID)
		{
			// Returns three sets for one account: its own row, its parent group, and every entry
			// line posted to it in the branch, ordered by date and then entry number.
			DataSet ds = new DataSet();
			SqlConnection conn = (SqlConnection)GetConnection();

			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("",conn) ;
			da.SelectCommand.CommandType		= CommandType.Text;
			// An entry can be linked through EntryRelation to a bill or to a bond. The CASE picks
			// the bill number first, then the bond number, and does the same for the type name.
			// With neither link, BillNum is null and BtName is ''. Notes joins the entry note and
			// the line note with CR LF. If either note is null, the SQL concatenation gives null.
			da.SelectCommand.CommandText = @"
SET @BranchGUID = isnull(@BranchGUID, 0x00)

SELECT 
	d.GUID, 
	ParentGUID, 
	Name, 
	LatinName,
	Code, 
	Code + ' - ' + Name As CodeName, 
	Len(Code) AS LenCode,
	Type
FROM 
	Account AS d
where 
    GUID = @GUID
--------------------------------
select 
    ac.ParentGUID, ac.GUID, ac.Name
FROM
AccGroup as ac 
where GUID = 
(        
    select top 1
        ParentGUID
	from 
	Account
	WHERE GUID = @GUID
)
--------------------------------
select 
	en.Number, en.Date, ac.GUID, ac.Name, ed.Debit as Debit, ed.Credit as Credit, 
case
    when not b.Number is null then b.Number 
    when not bo.Number is null then bo.Number 
    else null
end
as BillNum, 
case 
    when not bt.Name is null then bt.Name 
    when not et.Name is null then et.Name 
    else ''
end
as BtName, 
en.Notes + CHAR(13)+CHAR(10) + ed.Notes as Notes
	from 
Account as ac 
INNER JOIN EntryDetail as ed on ed.AccountGUID = ac.GUID
INNER JOIN Entry as en on ed.ParentGUID = en.GUID
LEFT JOIN EntryRelation as er on er.EntryGUID = en.GUID
LEFT JOIN Bill as b on b.GUID = er.ParentGUID
LEFT JOIN BillType as bt on bt.GUID = b.TypeGUID
LEFT JOIN Bond as bo on bo.GUID = er.ParentGUID
LEFT JOIN EntryType as et on et.GUID = bo.TypeGUID
WHERE 
    ac.GUID = @GUID
    AND
    (@BranchGUID = 0x00 OR en.BranchGUID = @BranchGUID)

ORDER BY en.Date, en.Number
";

			da.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
			da.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
			da.SelectCommand.Parameters.AddWithValue("@GUID",GUID);
			da.SelectCommand.Parameters.AddWithValue("@BranchGUID",BranchGUID);
			da.Fill(ds);
			return ds;
		}
		/// <summary>
		/// Returns three sets for one material: its row, its group from MatGroup, and every bill
		/// line that uses it in the branch.
		/// </summary>
		public static DataSet GetDetailOfMat(System.Guid GUID, System.Guid BranchGUID)
		{
			DataSet ds = new DataSet();
			SqlConnection conn = (SqlConnection)GetConnection();

			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("",conn) ;
			da.SelectCommand.CommandType		= CommandType.Text;
			// @UseUnit is fixed at 4, so each line is shown in the unit stored on the bill item
			// (biUnit). For example, biUnit 2, Unit2Val 12 and biQty 24 give Qty 24 / 12 = 2, with
			// Unit2 as the unit name. UnitPrice uses the same divisor the other way round:
			// biRatedPrice 60 and biUnitVal 12 give 60 / 12 * 12 = 60. Lines are sorted by date,
			// bill type, bill number and customer name.
			da.SelectCommand.CommandText = @"
SET @BranchGUID = isnull(@BranchGUID, 0x00)
SELECT 
	d.GUID, 
	GroupGUID, 
	Name, 
	LatinName,
	Code, 
	Code + ' - ' + Name As CodeName, 
	Len(Code) AS LenCode,
	Type
FROM 
	Material AS d
where GUID = @GUID
--------------------------------
select 
    ac.ParentGUID, ac.GUID, ac.Name
FROM
    MatGroup as ac 
where GUID = 
(        
    select top 1
        GroupGUID
	from 
	    Material
	WHERE GUID = @GUID
)
--------------------------------
--declare @GUID uniqueidentifier
--set @GUID = '97C903F1-1729-4F4F-A592-0EACBEC16C7C'

declare @UseUnit int
set @UseUnit = 4
select 
	bu.Number, bt.Name, bu.Date, bu.GUID as BillGUID, isnull(cu.Name, '') as CustName,

    --bi.Qty as Qty
    
--, isnull(bi.Price, 0.00) as UnitPrice, 

		bi.biQty			
		/ 
		case @UseUnit
			when 0 then 1
			when 1 then case when mt1.Unit2Val > 0 then mt1.Unit2Val else 1 end
			when 2 then case when mt1.Unit3Val > 0 then mt1.Unit3Val else 1 end
			when 3 then case mt1.DefUnit when 1 then 1 when 2 then  mt1.Unit2Val when 3 then mt1.Unit3Val end
			when 4 then case biUnit when 1 then 1 when 2 then  mt1.Unit2Val when 3 then mt1.Unit3Val end
		end
		as Qty,				--8

		bi.biBonus
		/ 
		case @UseUnit
			when 0 then 1
			when 1 then case when mt1.Unit2Val > 0 then mt1.Unit2Val else 1 end
			when 2 then case when mt1.Unit3Val > 0 then mt1.Unit3Val else 1 end
			when 3 then case mt1.DefUnit when 1 then 1 when 2 then  mt1.Unit2Val when 3 then mt1.Unit3Val end
			when 4 then case biUnit when 1 then 1 when 2 then  mt1.Unit2Val when 3 then mt1.Unit3Val end
		end
		as Bonus,			--9

		case @UseUnit
			when 0 then mt1.Unit1
			when 1 then case when mt1.Unit2Val > 0 then mt1.Unit2 else mt1.Unit1 end
			when 2 then case when mt1.Unit3Val > 0 then mt1.Unit3 else mt1.Unit1 end
			when 3 then case mt1.DefUnit	when 1 then mt1.Unit1 when 2 then  mt1.Unit2 when 3 then mt1.Unit3 end
			when 4 then case biUnit			when 1 then mt1.Unit1 when 2 then  mt1.Unit2 when 3 then mt1.Unit3 end
		end
		as Unit,			--10
		--------------PRICE-----------------
		--case when @IsAdmin = 1 OR sf.Ext1Flag = 1 then 
		bi.biRatedPrice / biUnitVal
		* 
		case @UseUnit
			when 0 then 1
			when 1 then case when mt1.Unit2Val > 0 then mt1.Unit2Val else 1 end
			when 2 then case when mt1.Unit3Val > 0 then mt1.Unit3Val else 1 end
			when 3 then case mt1.DefUnit when 1 then 1 when 2 then  mt1.Unit2Val when 3 then mt1.Unit3Val end
			when 4 then case biUnit when 1 then 1 when 2 then  mt1.Unit2Val when 3 then mt1.Unit3Val end
		end
		--else 0 end
		as UnitPrice,

		bu.Notes + CHAR(13)+CHAR(10) + bi.biNotes as Notes,
		st.Name as Store

from 
	(select * from fnRated_Ext_Bi(0x00)) AS bi
	--BillItem as bi
	inner join Material as mt1 on mt1.guid = bi.biMatGUID
	INNER JOIN Bill as bu on bu.GUID = bi.biParentGUID
	INNER JOIN BillType as bt on bt.GUID = bu.TypeGUID
	INNER JOIN Store as st on st.GUID = bi.biStoreGUID
	LEFT JOIN Customer as cu on bu.CustGUID = cu.GUID
	WHERE 
        bi.biMatGUID = @GUID
        AND
        (@BranchGUID = 0x00 OR bu.BranchGUID = @BranchGUID)
	ORDER BY bu.Date, bt.BillType, bu.Number, cu.Name

-------------------------
";
			da.SelectCommand.Parameters.Add("@UserFlag",SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
			da.SelectCommand.Parameters.Add("@IsAdmin",SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
			da.SelectCommand.Parameters.AddWithValue("@GUID",GUID);
			da.SelectCommand.Parameters.AddWithValue("@BranchGUID",BranchGUID);
			// Like the other tree queries, the sets come back as Table, Table1 and Table2.
			da.Fill(ds);
			return ds;
		}
		//------
		#endregion tree
		public static DataTable GetTableSchema()
		{
			// Builds an empty AccGroup table whose eight columns match those produced by the tree
			// queries, including the computed CodeName and LenCode.
			DataTable tbl = new DataTable(AccDbConst.Tables.AccGroup);
			DataColumn col = new DataColumn("GUID",System.Type.GetType("System.Guid"));
			tbl.Columns.Add(col);
			col = new DataColumn("ParentGUID",System.Type.GetType("System.Guid"));
			tbl.Columns.Add(col);
			col = new DataColumn("Number",System.Type.GetType("System.Int32"));
			tbl.Columns.Add(col);
			col = new DataColumn("Name",System.Type.GetType("System.String"));
			tbl.Columns.Add(col);
			col = new DataColumn("LatinName",System.Type.GetType("System.String"));
			tbl.Columns.Add(col);
			col = new DataColumn("Code",System.Type.GetType("System.String"));
			tbl.Columns.Add(col);
			col = new DataColumn("CodeName",System.Type.GetType("System.String"));
			tbl.Columns.Add(col);
			col = new DataColumn("LenCode",System.Type.GetType("System.Int32"));
			tbl.Columns.Add(col);
			return tbl;
		}
		
		//------------------------------- Insert and Upadte
		public Guid UpdateInsertCard(DataSet ds)
		{
			// Only the first row of the AccGroup table is saved. The DataSet must also contain an
			// "AccCollection" table, which GetCard supplies. The stored procedure gets the group
			// fields plus FinalGUID, CurrencyGUID and CurrencyVal from that row.
			DataRow r = ds.Tables[AccDbConst.Tables.AccGroup].Rows[0];
			SqlConnection conn = (SqlConnection)GetConnection();
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcAccGroup_UpdateInsert,conn);
			cmd.CommandType = CommandType.StoredProcedure;

			Guid newGuid;
			// The row's GUID is both the key sent to the procedure and the ParentGUID of every
			// collection row written below.
			Guid guid = (Guid)r[DbConst.Fields.FldGUID];
			// add the system parameters
			cmd.Parameters.Add(DbConst.Param.GUID,SqlDbType.UniqueIdentifier).Value = guid;
			// add the prametars that from the caller
			cmd.Parameters.Add(DbConst.Param.ParentGUID,SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
			cmd.Parameters.Add(DbConst.Param.Number,SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
			cmd.Parameters.Add(DbConst.Param.Name,SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
			cmd.Parameters.Add(DbConst.Param.LatinName,SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
			cmd.Parameters.Add(DbConst.Param.Code,SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
			cmd.Parameters.Add(DbConst.Param.Type,SqlDbType.Int).Value = r[DbConst.Fields.FldType];
			cmd.Parameters.Add("@FinalGUID",SqlDbType.UniqueIdentifier).Value = r["FinalGUID"];
			cmd.Parameters.AddWithValue("@CurrencyGUID",r["CurrencyGUID"]);
			cmd.Parameters.AddWithValue("@CurrencyVal",r["CurrencyVal"]);

			// BeginTransaction needs an open connection, so GetConnection must return one that is
			// already open. The procedure call, the delete and all the inserts commit or roll back
			// together.
			SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted,AccDbConst.Trans.UpdateInsertAccGroup);
			cmd.Transaction = trans;
			try
			{
				int res = cmd.ExecuteNonQuery();
				// The group's whole collection is deleted first and then rebuilt from the DataSet.
				// Rows the caller removed from the table therefore vanish from the database.
				new SqlCommand("delete accCollection where ParentGUID = @ParentGUID",conn) { 
					Parameters =
					{
						new SqlParameter("@ParentGUID",guid)
					},
					Transaction = trans
				}.ExecuteNonQuery();
				DataTable t = ds.Tables["AccCollection"];
				// Number is reassigned from the row's position in the DataTable, not copied from
				// the row. Three rows are written as 1, 2 and 3, and GetCard reads them back in
				// that order. Extra columns such as AccName and AccCode are ignored.
				int i = 0;
				foreach (DataRow row in t.Rows)
				{
					i++;
					new SqlCommand("insert into accCollection select @GUID, @Number, @ParentGUID, @AccGUID, @Val1, @Val2, @Val3",conn) { 
						Parameters =
						{
							new SqlParameter("@GUID",row["GUID"]),
							new SqlParameter("@Number",i),
							new SqlParameter("@ParentGUID",guid),
							new SqlParameter("@AccGUID",row["AccGUID"]),
							new SqlParameter("@Val1",row["Val1"]),
							new SqlParameter("@Val2",row["Val2"]),
							new SqlParameter("@Val3",row["Val3"])
						},
						Transaction = trans
					}.ExecuteNonQuery();
				}
				trans.Commit();
				// On success the method returns the caller's own GUID, not a value produced by the
				// procedure.
				newGuid = (Guid)r[DbConst.Fields.FldGUID];
			}
			catch(Exception exp)
			{
				string errMsg = exp.Message;
				// Any failure rolls back when the transaction still has its connection, and
				// Guid.Empty is returned in place of an exception. This includes a missing
				// AccCollection table, which leaves t null. Callers must test the result against
				// Guid.Empty.
				if (trans.Connection != null)
					trans.Rollback(AccDbConst.Trans.UpdateInsertAccGroup);
				newGuid = Guid.Empty;
			}

			return newGuid;
		}
		/// <summary>
		/// Runs only the group procedure inside the caller's transaction and leaves the collection
		/// alone. It never commits or rolls back, so on failure it returns Guid.Empty and leaves
		/// the decision to the caller.
		/// </summary>
		public static Guid UpdateInsertCard(DataRow r, SqlTransaction trans)
		{
			SqlConnection conn = (SqlConnection)GetConnection();
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcAccGroup_UpdateInsert,conn);
			cmd.CommandType = CommandType.StoredProcedure;

			Guid newGuid;
			Guid guid = (Guid)r[DbConst.Fields.FldGUID];
			// add the system parameters
			cmd.Parameters.Add(DbConst.Param.GUID,SqlDbType.UniqueIdentifier).Value = guid;
			// add the prametars that from the caller
			cmd.Parameters.Add(DbConst.Param.ParentGUID,SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
			cmd.Parameters.Add(DbConst.Param.Number,SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
			cmd.Parameters.Add(DbConst.Param.Name,SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
			cmd.Parameters.Add(DbConst.Param.LatinName,SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
			cmd.Parameters.Add(DbConst.Param.Code,SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
			cmd.Parameters.Add(DbConst.Param.Type,SqlDbType.Int).Value = r[DbConst.Fields.FldType];
			cmd.Parameters.Add("@FinalGUID",SqlDbType.UniqueIdentifier).Value = r["FinalGUID"];
			cmd.Parameters.AddWithValue("@CurrencyGUID",r["CurrencyGUID"]);
			cmd.Parameters.AddWithValue("@CurrencyVal",r["CurrencyVal"]);
			// Joining the caller's transaction keeps this write inside the caller's commit or
			// rollback.
			cmd.Transaction = trans;
			try
			{
				int res = cmd.ExecuteNonQuery();
				newGuid = (Guid)r[DbConst.Fields.FldGUID];
			}
			catch(Exception exp)
			{
				string errMsg = exp.Message;
				newGuid = Guid.Empty;
			}

			return newGuid;
		}
		//------------------------------GetCard
		public DataSet GetCard(Guid g)
		{
			// Starts from the DataSet that DbTools.GetRec returns for the group. It then adds an
			// "AccCollection" table with each member's account name and code from vwacc, ordered
			// by Number. This is the shape the instance UpdateInsertCard expects.
			DataSet ds = DbTools.GetRec(AccDbConst.Tables.AccGroup,g);
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("",(SqlConnection)GetConnection());
			da.SelectCommand.CommandText = "SELECT ";
			da.SelectCommand.CommandText +="ac.Name AS AccName, ac.Code AS AccCode, ";
			da.SelectCommand.CommandText +="d.* FROM AccCollection d  ";
			da.SelectCommand.CommandText +="INNER JOIN vwacc as ac on ac.GUID =  d.AccGUID  ";
			da.SelectCommand.CommandText +="WHERE d.ParentGUID = @g ";
			da.SelectCommand.CommandText +="order by d.Number ";
			da.SelectCommand.Parameters.Add(new SqlParameter("@g",g));
			da.SelectCommand.CommandType = CommandType.Text;
			da.Fill(ds,"AccCollection");
			return ds;
		}
		//----------------------------------- DeleteCard
		public bool DeleteCard(Guid g)
		{
			// Returns true only when DbTools.DeleteRec completes. Any exception is thrown again to
			// the caller.
			try
			{
				DbTools.DeleteRec(AccDbConst.Tables.AccGroup,g);
			}
			catch(Exception exp)
			{
				throw exp;
			}
			return true;
		}
		//-----------------------------------------------------
		public static AccGroupData.DepartmentNodeCollection GetDepartmentList()
		{
			// Lists every AccGroup as GUID and name, ordered by Number, with no security
			// filtering.
			DepartmentNodeCollection dpCollection = new DepartmentNodeCollection();

			SqlCommand cmd						= new SqlCommand("",(SqlConnection)GetConnection());
			cmd.CommandType						= CommandType.Text;
			cmd.CommandText                     = " SELECT Guid,Name FROM AccGroup ORDER BY number " ;
			try
			{
				SqlDataReader r = cmd.ExecuteReader();
				while (r.Read() )
				{
					DepartmentNode dpNode = new DepartmentNode();
					dpNode.guid         = r.GetGuid(0);
					// A NULL Name makes GetString throw SqlNullValueException. That is not a
					// SqlException, so it leaves through the finally block without reaching the
					// catch.
					dpNode.Name        = r.GetString(1);
					dpCollection.AddNode(dpNode);
				}
				r.Close();	
			}
			catch(SqlException exp)
			{
				throw exp;
			}
			finally
			{
				cmd.Dispose();
			}

			return dpCollection;
		}
		//---------------------------------------------- getDPName using @guid
		public static string DepName(System.Guid g)
		{
			// Returns the group's name, or "" when no group has that GUID.
			string depName="";
			SqlCommand cmd						= new SqlCommand("",(SqlConnection)GetConnection());
			cmd.CommandType						= CommandType.Text;
			cmd.CommandText                     = " SELECT Name FROM AccGroup"+
				" WHERE GUID = @GUID";
			cmd.Parameters.AddWithValue("@GUID",g);
			try
			{
				SqlDataReader r = cmd.ExecuteReader();
				if (r.Read() )
				{
					depName = r.GetString(0);
				}
				r.Close();	
			}
			catch(SqlException exp)
			{
				throw exp;
			}
			finally
			{
				cmd.Dispose();
			}

			return depName;
		}

		/// <summary>
		/// Takes an account GUID and returns the account's ParentGUID group.
		/// </summary>
		public static Guid AccGroupGuid(Guid gEmp)
		{
			SqlCommand cmd						= new SqlCommand("",(SqlConnection)GetConnection());
			cmd.CommandType						= CommandType.Text;
			cmd.CommandText                     = " SELECT ParentGUID FROM Account"+
				" WHERE GUID = @GUID";
			cmd.Parameters.AddWithValue("@GUID",gEmp);
			try
			{
				SqlDataReader r = cmd.ExecuteReader();
				if (r.Read() )
				{
					// A NULL parent gives Guid.Empty. When no account matches, the input GUID is
					// returned unchanged, so a caller cannot tell that case from a real parent by
					// the value alone.
					gEmp = r.IsDBNull(0) ? Guid.Empty : r.GetGuid(0);
				}
				r.Close();	
			}
			catch(SqlException exp)
			{
				throw exp;
			}
			finally
			{
				cmd.Dispose();
			}
			return gEmp;
		}

		//------------------------------------------------------------
        // البحث عن مركز كلفة فرع القسم المحاسبي 
		public static string fDepname(string deptname)
		{
			// Finds a group by name through a self-join and returns its parent group's name, or ""
			// when nothing matches.
			string depName="";
			SqlCommand cmd						= new SqlCommand("",(SqlConnection)GetConnection());
			cmd.CommandType						= CommandType.Text;
			cmd.CommandText                     = " SELECT p.Name "+
				" FROM AccGroup s, AccGroup p"+
				" WHERE s.ParentGUID =p.GUID and s.name = @deptname";
			// A null name is sent as DBNull. With ANSI_NULLS on, "= NULL" matches no row, so the
			// result is "".
			cmd.Parameters.AddWithValue("@deptname",(object)deptname ?? DBNull.Value);

			try
			{
				SqlDataReader r = cmd.ExecuteReader();
				// Only the first row is read. With several groups sharing the name and no ORDER
				// BY, which parent wins is unspecified.
				if (r.Read() )
				{
					depName = r.GetString(0);
				}
				r.Close();	
			}
			catch(SqlException exp)
			{
				throw exp;
			}
			finally
			{
				cmd.Dispose();
			}
			return depName;
		}

		/// <summary>
		/// Returns the Type 1 group with the highest Number, or null when there is none.
		/// </summary>
		public static DataRow GetLastParentAccRow()
		{
			DataTable des = new DataTable();
			SqlConnection conn = (SqlConnection)GetConnection();
			SqlDataAdapter da   = new SqlDataAdapter();
			da.SelectCommand    = new SqlCommand("SELECT Top 1 * FROM AccGROUP WHERE Type = 1 ORDER By Number DESC",conn);
			da.SelectCommand.CommandType = CommandType.Text;
			da.Fill(des);
			// The returned row belongs to a local DataTable and is not attached to any caller's
			// DataSet.
			if (des.Rows.Count > 0)
			{
				return des.Rows[0];
			}
			return null;
		}

		
	}
}
