/*
 * Reads and writes account data in SQL Server through ADO.NET. It covers account card lookups,
 * inserts and updates through stored procedures, balance queries that sum debit and credit per
 * account, check-account rows, copying names between accounts and customers, and deletion of
 * unused accounts and groups. Most methods take a connection from the inherited GetConnection,
 * attach parameters to a SqlDataAdapter or SqlCommand, and return the first row, a table or a
 * DataSet. The balance methods share one pattern: an Empty costGUID keeps the base query, and any
 * other value swaps in a version joined to fnCostCenter_GetList. UpdateInsertAccount wraps
 * UpdateInsertAccountCard in a transaction, and the card method also accepts a caller's connection
 * and transaction.
 */
#region 

using System.Data;

#endregion

namespace AccDataAccess
{
    /// <summary>
    /// This Class contain all Account Data Operation such as (Select, Insert , ..........).
    /// </summary>
    public class AccountData : DataAccess.BaseClass
    {
		/// <summary>
		/// Column names taken from the shared DbConst field list, used as DataRow indexers so these
		/// methods read the same columns as the rest of the data layer.
		/// </summary>
		public class FieldNames
		{
			public static string GUID						= DataAccess.DbConst.Fields.FldGUID;
			public static string DepartmentGUID				= DataAccess.DbConst.Fields.FldDepartmentGUID;
			public static string CalcTemplateGUID			= DataAccess.DbConst.Fields.CalcTemplateGUID;
			public static string Number					= DataAccess.DbConst.Fields.FldNumber;
			public static string Type						= DataAccess.DbConst.Fields.FldType;
			public static string Name						= DataAccess.DbConst.Fields.FldName;
			public static string LatinName					= DataAccess.DbConst.Fields.FldLatinName;
			public static string CardNum					= DataAccess.DbConst.Fields.FldCardNum;
			public static string Code						= DataAccess.DbConst.Fields.FldCode;
			public static string PeriodSysGUID				= DataAccess.DbConst.Fields.FldPeriodSysGUID;
		}

        /// <summary>
        /// Integer codes, Account being 0 and EmpCollection 1.
        /// </summary>
        public class AccountTypes
        {
            public const int Account = 0;
            public const int EmpCollection = 1;
        }

        public AccountData()
		{
        }
        /// <summary>
        /// Fills a table named after the Account table constant from the group-list stored
        /// procedure, keyed by the parent GUID g.
        /// </summary>
        public DataTable GetDirectAccountsListOfAccGroup(System.Guid g)
        {
            DataTable dt = new DataTable(AccDbConst.Tables.Account);
			// For any other database type no query runs, and the caller gets an empty table rather
			// than null.
			if(m_DataType == DataBaseType.SQLServer)
			{
				System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
				da.SelectCommand = new System.Data.SqlClient.SqlCommand(
					AccDbConst.StoredProcedure.prcAccount_GetListOfAccGroup, 
					(System.Data.SqlClient.SqlConnection) GetConnection());
				da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
				da.SelectCommand.Parameters.Add("@ParentGUID", System.Data.SqlDbType.UniqueIdentifier).Value = g;		
				// The current user's flag and all-records setting go to the procedure with every
				// call, so the rows returned can vary by user for the same g.
				da.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;		
				da.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;		
				da.Fill(dt);
			}
            return dt;
        }
		/// <summary>
		/// Static counterpart of the group listing, keyed by department; it calls the procedure by
		/// its literal name and sends the same per-user flag and admin bit.
		/// </summary>
		public static System.Data.DataTable GetAllAccountsListOfDepartment(System.Guid g)
		{
			System.Data.DataTable dt = new System.Data.DataTable(AccDbConst.Tables.Account);
			if(m_DataType == DataBaseType.SQLServer)
			{
				System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
				da.SelectCommand = new System.Data.SqlClient.SqlCommand("prcAccount_GetAllAccOfAccgroup", 
					(System.Data.SqlClient.SqlConnection) GetConnection());
				da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
				da.SelectCommand.Parameters.Add(DataAccess.DbConst.Param.DepartmentGUID, System.Data.SqlDbType.UniqueIdentifier).Value = g;		
				da.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;		
				da.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;		
				da.Fill(dt);
			}
			return dt;
		}

		/// <summary>
		/// Returns every row of the list procedure in an unnamed table; unlike the two listings
		/// above, it runs without checking the database type.
		/// </summary>
		public DataTable GetList()
		{
			//Stored Procedure 
			DataTable tb = new DataTable();
			System.Data.SqlClient.SqlDataAdapter ad = new System.Data.SqlClient.SqlDataAdapter(
				AccDbConst.StoredProcedure.prcAccount_GetList,
				(System.Data.SqlClient.SqlConnection)(GetConnection()));
			ad.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
			ad.Fill(tb);
			return tb;
		}

		/// <summary>
		/// Hands the lookup to DbTools.GetRec for the Account table, so the shape of the DataSet
		/// comes from that helper.
		/// </summary>
		public DataSet GetAccountCard(System.Guid g) 
		{
			return DataAccess.DbTools.GetRec(AccDbConst.Tables.Account, g);
		}

		/// <summary>
		/// Returns true once DeleteRec finishes; a failure surfaces as the rethrown exception, so
		/// callers never see false.
		/// </summary>
		public bool DeleteAccountCard(System.Guid g)
		{
			try
			{
				DataAccess.DbTools.DeleteRec(AccDbConst.Tables.Account, g);
			}
			catch(System.Exception ex)
			{
				throw ex;
			}
			return true;
		}

		/// <summary>
		/// Sends every column of r to the update-insert procedure on the caller's connection and
		/// transaction, then returns r's own GUID. The GUID must already be set in r, because the
		/// value is read back from the row and not from the database. Commit or rollback stays with
		/// the caller.
		/// </summary>
		public System.Guid UpdateInsertAccountCard(DataRow r, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction trans)
		{
			System.Guid guid;
			// Binding the command to trans is required, since SqlClient rejects a command on a
			// connection with a pending transaction unless the command is enlisted in it.
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(
				AccDbConst.StoredProcedure.prcAccount_UpdateInsert,
				(System.Data.SqlClient.SqlConnection)(cn), (System.Data.SqlClient.SqlTransaction) trans);
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(DataAccess.DbConst.Param.GUID, System.Data.SqlDbType.UniqueIdentifier).Value=r[FieldNames.GUID];
			// Besides the FieldNames columns, r must also carry ParentGuid, WarnVal, CurrencyVal,
			// Warn, DebitOrCredit, FinalGUID, CurrencyGUID, FS1 to FS4 and Options, or the indexer
			// throws before anything executes.
			cmd.Parameters.Add("@ParentGUID", System.Data.SqlDbType.UniqueIdentifier).Value=r["ParentGuid"];
			cmd.Parameters.Add(DataAccess.DbConst.Param.Number, System.Data.SqlDbType.Int).Value=r[FieldNames.Number];
			cmd.Parameters.Add(DataAccess.DbConst.Param.Name, System.Data.SqlDbType.VarChar).Value=r[FieldNames.Name];
			cmd.Parameters.Add(DataAccess.DbConst.Param.Code, System.Data.SqlDbType.VarChar).Value=r[FieldNames.Code];
			cmd.Parameters.Add("@WarnVal", System.Data.SqlDbType.Float).Value=r["WarnVal"];
			cmd.Parameters.Add("@CurrencyVal", System.Data.SqlDbType.Float).Value=r["CurrencyVal"];
			cmd.Parameters.Add("@Warn", System.Data.SqlDbType.Float).Value=r["Warn"];
			cmd.Parameters.Add("@DebitOrCredit", System.Data.SqlDbType.Int).Value=r["DebitOrCredit"];
			cmd.Parameters.Add(DataAccess.DbConst.Param.Type, System.Data.SqlDbType.Int).Value=r[FieldNames.Type];
			cmd.Parameters.Add(DataAccess.DbConst.Param.LatinName, System.Data.SqlDbType.VarChar).Value=r[FieldNames.LatinName];
			cmd.Parameters.Add("@FinalGUID", System.Data.SqlDbType.UniqueIdentifier).Value=r["FinalGUID"];
			cmd.Parameters.Add("@CurrencyGUID", System.Data.SqlDbType.UniqueIdentifier).Value=r["CurrencyGUID"];
			// These parameters are built from the value alone, so SqlClient infers their database
			// type from the runtime type of each cell.
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@FS1", r["FS1"]));
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@FS2", r["FS2"]));
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@FS3", r["FS3"]));
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@FS4", r["FS4"]));
			cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Options", r["Options"]));

			try
			{
				cmd.ExecuteNonQuery();
				// A DBNull in the GUID column makes this cast throw, which then goes through the
				// catch and is rethrown like a database error.
				guid=(System.Guid)r[DataAccess.DbConst.Fields.FldGUID];
			}
			catch(System.Exception ex)
			{
				string str = ex.Message ;
				guid=System.Guid.Empty;
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}
			return guid;
		}
		/// <summary>
		/// Two lookups in sequence: the Customer row for custGUID, then the Account row named by
		/// its AccGUID column. Null comes back when either lookup finds nothing; a customer whose
		/// AccGUID is DBNull throws at the cast instead.
		/// </summary>
		public static System.Data.DataRow GetCustAccount(System.Guid custGUID)
		{
			DataSet ds = DataAccess.DbTools.GetRec(AccDbConst.Tables.Customer, custGUID);
			if((ds != null) && (ds.Tables.Count > 0)  && (ds.Tables[0].Rows.Count > 0))
			{
				DataSet ds2 = DataAccess.DbTools.GetRec(AccDbConst.Tables.Account, (System.Guid) ds.Tables[0].Rows[0]["AccGUID"] );
				if((ds2 != null) && (ds2.Tables.Count > 0)  && (ds2.Tables[0].Rows.Count > 0))
					return ds2.Tables[0].Rows[0];
			}
			return null;
		}
        /// <summary>
        /// Saves the first row of the first table of ds inside a read-committed transaction and
        /// returns that row's GUID, or rethrows after rolling back.
        /// </summary>
        public System.Guid UpdateInsertAccount(DataSet ds)
        {
			System.Data.SqlClient.SqlConnection cn = (System.Data.SqlClient.SqlConnection) GetConnection();
			// BeginTransaction needs an open connection, so GetConnection must hand one back
			// already opened; the transaction is named so the rollback below can target it.
			System.Data.SqlClient.SqlTransaction trans = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertAccount);
			System.Guid guid = System.Guid.Empty;
			try
			{
				// Only Tables[0].Rows[0] is written; any further rows or tables in ds are ignored.
				guid =  UpdateInsertAccountCard(ds.Tables[0].Rows[0], cn, trans);
                trans.Commit();
			}
			catch(System.Exception ex)
			{
				string str = ex.Message ;
                // Rollback by the same name undoes everything done under this transaction before
                // the exception is rethrown to the caller.
                trans.Rollback(AccDbConst.Trans.UpdateInsertAccount);
				guid=System.Guid.Empty;
				throw ex;
			}
			finally
			{
				trans.Dispose();
			}
			return guid;
        }
		/// <summary>
		/// Sums rated debit and credit for one account, in the currency chosen by curGUID, over
		/// entries dated up to and including toDate. The result is one row of edAccountGUID,
		/// SumDebit and SumCredit. With lines of debit 100 and 40 and credit 30, it returns
		/// SumDebit 140 and SumCredit 30, and the balance is left to the caller.
		/// </summary>
		public static DataRow GetAccInfoWithBalance(System.Guid accGUID, System.Guid costGUID, System.DateTime toDate, System.Guid curGUID )
		{
			System.Data.SqlClient.SqlDataAdapter da;

			da = new System.Data.SqlClient.SqlDataAdapter(
				"select edAccountGUID, SUM(edRatedDebit) AS SumDebit, SUM(edRatedCredit) AS SumCredit " +
				"from(SELECT * FROM fnRated_ext_Ed(@CurGUID)) AS ed where ed.edAccountGUID = @AccGUID AND enDate <= @ToDate "+
				"group by edAccountGUID " , 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			// Guid.Empty means no cost-center filter; both branches bind the same parameters, plus
			// @CostGUID in the second.
			if(costGUID == System.Guid.Empty)
			{
				da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
				da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
				da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
			}
			else
			{
				// The inner join keeps only lines whose edCostGUID appears in the list
				// fnCostCenter_GetList returns for @CostGUID.
				da.SelectCommand.CommandText = 
					"select edAccountGUID, SUM(EdRatedDebit) AS SumDebit, SUM(EdRatedCredit) AS SumCredit "+
				"from (SELECT * FROM fnRated_ext_Ed(@CurGUID)) AS ed "+
				"INNER JOIN (SELECT * FROM fnCostCenter_GetList(@CostGUID)) AS cs ON cs.GUID = ed.edCostGUID"+
				" where ed.edAccountGUID = @AccGUID AND enDate <= @ToDate group by ed.edAccountGUID";
				da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
				da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
				da.SelectCommand.Parameters.AddWithValue("@CostGUID",costGUID);
				da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
			}
			DataSet ds = new DataSet();
			da.Fill(ds);
			// GROUP BY over zero matching lines yields no row at all, not zero sums, so callers
			// must treat null as an empty balance.
			if(ds.Tables[0].Rows.Count > 0)
				return ds.Tables[0].Rows[0];
			return null;
		}


		/// <summary>
		/// Same balance as GetAccInfoWithBalance, but lines tied through EntryRelation and
		/// NotePayableAction to a note are counted only when that note's nbState is 81 or 41.
		/// </summary>
		public static DataRow GetAccInfoWithBalance_withoutNotapayableNotCashed(System.Guid accGUID, System.Guid costGUID, System.DateTime toDate, System.Guid curGUID )
		{
			System.Data.SqlClient.SqlDataAdapter da;

			// The left joins keep lines that have no note link, and for them nb.nbState is null,
			// which the first test in the inner WHERE accepts. The date and account filters apply
			// in the outer query to what survives.
			da = new System.Data.SqlClient.SqlDataAdapter(@"
select 
	edAccountGUID, 
	SUM(edRatedDebit) AS SumDebit, 
	SUM(edRatedCredit) AS SumCredit 
from
	(
		SELECT ed.* 
		FROM 
			fnRated_ext_Ed(@CurGUID) as ed
			left join EntryRelation as er on er.EntryGUID = ed.enGUID
			left join NotePayableAction as nba on er.ParentGUID = nba.GUID
			left join (select * from [fnRated_Ext_Nb](@CurGUID))AS nb on nba.NotePayableGUID = nb.nbGUID
		where
			nb.nbState is null OR nb.nbState = 81 OR nb.nbState = 41
			
	) AS ed 
where 
	ed.edAccountGUID = @AccGUID
	AND enDate <= @ToDate 
group by 
	edAccountGUID                
                " , 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			if(costGUID == System.Guid.Empty)
			{
				da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
				da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
				da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
			}
			else
			{
				// In the cost variant the cost-center inner join sits before the left joins, so
				// lines outside the cost list are dropped before the note test runs.
				da.SelectCommand.CommandText = @"
select 
	edAccountGUID, 
	SUM(edRatedDebit) AS SumDebit, 
	SUM(edRatedCredit) AS SumCredit 
from
	(
		SELECT ed.* 
		FROM 
			fnRated_ext_Ed(@CurGUID) as ed
            INNER JOIN (SELECT * FROM fnCostCenter_GetList(@CostGUID)) AS cs ON cs.GUID = ed.edCostGUID
            left join EntryRelation as er on er.EntryGUID = ed.enGUID
			left join NotePayableAction as nba on er.ParentGUID = nba.GUID
			left join (select * from [fnRated_Ext_Nb](@CurGUID))AS nb on nba.NotePayableGUID = nb.nbGUID
		where
			nb.nbState is null OR nb.nbState = 81 OR nb.nbState = 41
			
	) AS ed 
where 
	ed.edAccountGUID = @AccGUID
	AND enDate <= @ToDate 
group by 
	edAccountGUID                
";
				da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
				da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
				da.SelectCommand.Parameters.AddWithValue("@CostGUID",costGUID);
				da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
			}
			DataSet ds = new DataSet();
			da.Fill(ds);
			if(ds.Tables[0].Rows.Count > 0)
				return ds.Tables[0].Rows[0];
			return null;
		}
		/// <summary>
		/// Same balance as GetAccInfoWithBalance, leaving out every line whose enGUID equals
		/// withoutThisEntry, so one entry's effect can be removed from the total.
		/// </summary>
		public static DataRow GetAccInfoWithBalanceWithoutThisEntry(System.Guid accGUID, System.Guid costGUID, System.DateTime toDate, System.Guid curGUID, System.Guid withoutThisEntry)
		{
			System.Data.SqlClient.SqlDataAdapter da;

			// The exclusion is a plain inequality in the WHERE clause, so it sits beside the
			// account and date tests in both query variants.
			da = new System.Data.SqlClient.SqlDataAdapter(
				"select edAccountGUID, SUM(edRatedDebit) AS SumDebit, SUM(edRatedCredit) AS SumCredit " +
				"from(SELECT * FROM fnRated_ext_Ed(@CurGUID)) AS ed " +
				"where enGUID <> @WithoutThisEntry AND ed.edAccountGUID = @AccGUID AND enDate <= @ToDate " +
				"group by edAccountGUID " , 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			if(costGUID == System.Guid.Empty)
			{
				da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
				da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
				da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
				da.SelectCommand.Parameters.AddWithValue("@WithoutThisEntry", withoutThisEntry);
			}
			else
			{
				da.SelectCommand.CommandText = "select edAccountGUID, SUM(EdRatedDebit) AS SumDebit, SUM(EdRatedCredit) AS SumCredit " +
				"from (SELECT * FROM fnRated_ext_Ed(@CurGUID)) AS ed " +
				"INNER JOIN (SELECT * FROM fnCostCenter_GetList(@CostGUID)) AS cs ON cs.GUID = ed.edCostGUID " +
				"where enGUID <> @WithoutThisEntry AND  ed.edAccountGUID = @AccGUID AND enDate <= @ToDate " +
				"group by ed.edAccountGUID";
				da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
				da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
				da.SelectCommand.Parameters.AddWithValue("@CostGUID",costGUID);
				da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
				da.SelectCommand.Parameters.AddWithValue("@WithoutThisEntry", withoutThisEntry);
			}
			DataSet ds = new DataSet();
			da.Fill(ds);
			if(ds.Tables[0].Rows.Count > 0)
				return ds.Tables[0].Rows[0];
			return null;
		}

		/// <summary>
		/// Turns free text into a SQL IN list of quoted GUID literals by keeping only tokens that
		/// parse as GUIDs. For example, "(A, x, B)", where A and B are GUID texts, splits into A, x
		/// and B; x fails to parse and is dropped, giving "('A', 'B')" in Guid's default hyphenated
		/// format.
		/// </summary>
		private static string GetSafeBranchList(string branchs)
		{
			// A null input produces "(NULL)", and IN (NULL) matches no row in SQL, so the balance
			// comes back empty.
			if (branchs == null)
				return "(NULL)";
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// The split characters cover parentheses, commas, quotes and whitespace, so both
			// "(A,B)" and "'A' 'B'" reduce to the same tokens.
			foreach (string part in branchs.Split(new char[] { '(', ')', ',', '\'', ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				System.Guid g;
				// Only the parsed Guid is written back, never the raw token, so the output holds
				// nothing but hex digits, hyphens, quotes, commas and spaces.
				if (System.Guid.TryParse(part, out g))
				{
					if (sb.Length > 0)
						sb.Append(", ");
					sb.Append("'").Append(g.ToString()).Append("'");
				}
			}
			// When no token parses, the same "(NULL)" is returned, so a non-empty but unparseable
			// branch list filters out every line.
			if (sb.Length == 0)
				return "(NULL)";
			return "(" + sb.ToString() + ")";
		}

		/// <summary>
		/// Balance of one account up to toDate, leaving out lines whose EntryRelation parent is
		/// withoutThisEntryParent. A non-empty ForBranchs further limits lines to the listed branch
		/// GUIDs.
		/// </summary>
		public static DataRow GetAccInfoWithBalanceWithoutThisEntryParent(System.Guid accGUID, System.Guid costGUID, System.DateTime toDate, System.Guid curGUID, System.Guid withoutThisEntryParent, string ForBranchs = "")
		{
			System.Data.SqlClient.SqlDataAdapter da;

            // The explicit "is null" keeps lines with no EntryRelation row; without it, NULL <>
            // @WithoutThisBill is unknown and those lines would be dropped.
            string q = @"
select edAccountGUID, SUM(edRatedDebit) AS SumDebit, SUM(edRatedCredit) AS SumCredit
from
    (SELECT er.ParentGUID as erParentGUID, * FROM fnRated_ext_Ed(@CurGUID) as ed left join EntryRelation as er on er.EntryGUID = ed.enGUID) AS ed
where 
(ed.erParentGUID is null OR ed.erParentGUID <> @WithoutThisBill) 
AND ed.edAccountGUID = @AccGUID 
AND enDate <= @ToDate 
";

            // The branch filter is appended before GROUP BY in both variants; passing null here
            // differs from "" and ends in the "(NULL)" list, which matches nothing.
            if (ForBranchs != "")
                q += " AND enBranchGUID IN " + GetSafeBranchList(ForBranchs);


            q +=@"
 group by edAccountGUID
";


			// The adapter is built with the no-cost text; the cost branch below only swaps
			// CommandText, so the parameter setup stays the same.
			da = new System.Data.SqlClient.SqlDataAdapter(q, 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			if(costGUID == System.Guid.Empty)
			{
				da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
				da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
				da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
				da.SelectCommand.Parameters.AddWithValue("@WithoutThisBill", withoutThisEntryParent);
			}
			else
			{
				// q is rebuilt from scratch for the cost variant, which discards the branch clause
				// added above and adds it again before its own GROUP BY.
				q = @"
select edAccountGUID, SUM(EdRatedDebit) AS SumDebit, SUM(EdRatedCredit) AS SumCredit
from 
    (SELECT er.ParentGUID as erParentGUID, * FROM fnRated_ext_Ed(@CurGUID) as ed left join EntryRelation as er on er.EntryGUID = ed.enGUID) AS ed
    INNER JOIN (SELECT * FROM fnCostCenter_GetList(@CostGUID)) AS cs ON cs.GUID = ed.edCostGUID
where 
    (ed.erParentGUID is null OR ed.erParentGUID <> @WithoutThisBill) 
    AND  ed.edAccountGUID = @AccGUID 
    AND enDate <= @ToDate";

            if (ForBranchs != "")
                q += " AND enBranchGUID IN " + GetSafeBranchList(ForBranchs);

            q +=" group by edAccountGUID";

                da.SelectCommand.CommandText = q;
				da.SelectCommand.Parameters.AddWithValue("@CurGUID", curGUID);
				da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
				da.SelectCommand.Parameters.AddWithValue("@CostGUID",costGUID);
				da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
				da.SelectCommand.Parameters.AddWithValue("@WithoutThisBill", withoutThisEntryParent);
			}
            DataSet ds = new DataSet();
			da.Fill(ds);
			if(ds.Tables[0].Rows.Count > 0)
				return ds.Tables[0].Rows[0];
			return null;
		}



		public static DataRow GetAccInfoWithBalanceWithoutThisEntryParent_withoutNotapayableNotCashed(System.Guid accGUID, System.Guid costGUID, System.DateTime toDate, System.Guid curGUID, System.Guid withoutThisEntryParent)
		{
			System.Data.SqlClient.SqlDataAdapter da;

			// er.ParentGUID is aliased as erParentGUID inside the subquery so the outer WHERE can
			// test it by a single, unambiguous name.
			da = new System.Data.SqlClient.SqlDataAdapter(@"
select 
	edAccountGUID, SUM(edRatedDebit) AS SumDebit, SUM(edRatedCredit) AS SumCredit
from
	(
		SELECT er.ParentGUID as erParentGUID, ed.*, er.* FROM 
			fnRated_ext_Ed(@CurGUID) as ed 
			left join EntryRelation as er on er.EntryGUID = ed.enGUID
			left join NotePayableAction as nba on er.ParentGUID = nba.GUID
			left join (select * from [fnRated_Ext_Nb](0x00))AS nb on nba.NotePayableGUID = nb.nbGUID
		where 
			nb.nbState is null OR nb.nbState = 81 OR nb.nbState = 41
	) AS ed
WHERE
	(ed.erParentGUID is null OR ed.erParentGUID <> @WithoutThisBill) 
	AND 
	ed.edAccountGUID = @AccGUID 
	AND 
	enDate <= @ToDate 
group by edAccountGUID
", 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			if(costGUID == System.Guid.Empty)
			{
				da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
				da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
				da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
				da.SelectCommand.Parameters.AddWithValue("@WithoutThisBill", withoutThisEntryParent);
			}
			else
			{
				da.SelectCommand.CommandText = @"
select 
	edAccountGUID, SUM(edRatedDebit) AS SumDebit, SUM(edRatedCredit) AS SumCredit
from
	(
		SELECT er.ParentGUID as erParentGUID, ed.*, er.* FROM 
			fnRated_ext_Ed(@CurGUID) as ed 
            INNER JOIN(SELECT * FROM fnCostCenter_GetList(@CostGUID)) AS cs ON cs.GUID = ed.edCostGUID
			left join EntryRelation as er on er.EntryGUID = ed.enGUID
			left join NotePayableAction as nba on er.ParentGUID = nba.GUID
			left join (select * from [fnRated_Ext_Nb](0x00))AS nb on nba.NotePayableGUID = nb.nbGUID
		where 
			nb.nbState is null OR nb.nbState = 81 OR nb.nbState = 41
	) AS ed
WHERE
	(ed.erParentGUID is null OR ed.erParentGUID <> @WithoutThisBill) 
	AND 
	ed.edAccountGUID = @AccGUID 
	AND 
	enDate <= @ToDate 
group by edAccountGUID
";
				da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
				da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
				da.SelectCommand.Parameters.AddWithValue("@CostGUID",costGUID);
				da.SelectCommand.Parameters.AddWithValue("@ToDate", toDate);
				da.SelectCommand.Parameters.AddWithValue("@WithoutThisBill", withoutThisEntryParent);
			}
			DataSet ds = new DataSet();
			da.Fill(ds);
			if(ds.Tables[0].Rows.Count > 0)
				return ds.Tables[0].Rows[0];
			return null;
		}



		/// <summary>
		/// Rated debit and credit totals for the account over all dates and cost centers; null when
		/// the account has no lines.
		/// </summary>
		public static DataRow GetAccInfoWithBalance(System.Guid accGUID, System.Guid curGUID )
		{
			System.Data.SqlClient.SqlDataAdapter da;

			da = new System.Data.SqlClient.SqlDataAdapter(
				"select edAccountGUID, SUM(edRatedDebit) AS SumDebit, SUM(edRatedCredit) AS SumCredit from (SELECT * FROM fnRated_Ext_Ed(@CurGUID)) AS ed " +
				" where ed.edAccountGUID = @AccGUID group by edAccountGUID" , 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
			da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
			DataSet ds = new DataSet();
			da.Fill(ds);
			if(ds.Tables[0].Rows.Count > 0)
				return ds.Tables[0].Rows[0];
			return null;
		}

		/// <summary>
		/// Runs two SELECTs in one batch and returns both result sets. Tables[0] holds the rated
		/// totals, as in the two-argument GetAccInfoWithBalance, and may be empty. Tables[1] holds
		/// per-currency, per-value quantities from EntryItemDet.
		/// </summary>
		public static DataSet GetAccInfoBalanceAndDet(System.Guid accGUID, System.Guid curGUID)
		{
			// In the second query a line's quantity is added when its Debit is nonzero and
			// subtracted otherwise. Quantities 5 on a debit line and 2 on a credit line, with the
			// same currency and value, give Qty 3. Rows are grouped by currency and value and
			// ordered by currency code.
			System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(@"
SELECT 
    edAccountGUID, 
    SUM(edRatedDebit) AS SumDebit, 
    SUM(edRatedCredit) AS SumCredit 
from 
    (SELECT * FROM fnRated_Ext_Ed(@CurGUID)) AS ed  
where 
    ed.edAccountGUID = @AccGUID group by edAccountGUID


SELECT ed.CurrencyGUID, (cr.Name),  id.Value,
sum(case when ed.Debit <> 0 then (id.Qty) else (id.Qty) * -1 end) AS Qty
from
	EntryItemDet AS id 
	INNER JOIN EntryDetail AS ed on ed.GUID = id.ItemGUID
	--inner join Bond as b on b.guid = ed.ParentGUID
	inner join Currency as cr on cr.GUID = ed.CurrencyGUID
where 
    ed.AccountGUID = @AccGUID
group by 
    ed.CurrencyGUID, 
    cr.Name, cr.Code, 
    id.Value
ORDER BY cr.Code


", 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
			da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
			DataSet ds = new DataSet();
			// Fill names the result sets Table and Table1 in order, so callers index them by
			// position.
			da.Fill(ds);
			return ds;
		}
		/// <summary>
		/// Rated totals for the account a customer points to, reached by joining Customer on
		/// AccGUID and filtering on the customer's GUID; null when nothing matches.
		/// </summary>
		public static DataRow GetCustInfoWithBalance(System.Guid custGUID, System.Guid curGUID )
		{
			System.Data.SqlClient.SqlDataAdapter da;

			da = new System.Data.SqlClient.SqlDataAdapter(@"
select 
	edAccountGUID, 
	SUM(edRatedDebit) AS SumDebit, 
	SUM(edRatedCredit) AS SumCredit 
from 
	(SELECT * FROM fnRated_Ext_Ed(@CurGUID)) AS ed
	INNER JOIN Customer as cu on cu.AccGUID = ed.edAccountGUID
where 
	cu.GUID = @CustGUID 
group by edAccountGUID

" , 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			da.SelectCommand.Parameters.AddWithValue("@CurGUID",curGUID);
			da.SelectCommand.Parameters.AddWithValue("@CustGUID",custGUID);
			DataSet ds = new DataSet();
			da.Fill(ds);
			if(ds.Tables[0].Rows.Count > 0)
				return ds.Tables[0].Rows[0];
			return null;
		}
	
		/// <summary>
		/// Unrated totals read straight from EntryDetail Debit and Credit, with no currency, date
		/// or cost filter.
		/// </summary>
		public static DataRow GetAccInfoWithBalance(System.Guid accGUID )
		{
			System.Data.SqlClient.SqlDataAdapter da;

			// The key column here is AccountGUID, not edAccountGUID as in the rated overloads, so
			// code reading the row must use the right name.
			da = new System.Data.SqlClient.SqlDataAdapter(
				"select AccountGUID, SUM(Debit) AS SumDebit, SUM(Credit) AS SumCredit from EntryDetail AS ed " +
				" where ed.AccountGUID = @AccGUID group by AccountGUID" , 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
			DataSet ds = new DataSet();
			da.Fill(ds);
			if(ds.Tables[0].Rows.Count > 0)
				return ds.Tables[0].Rows[0];
			return null;
		}

		/// <summary>
		/// Returns the CheckAccount rows matching both the account and the exact cost GUID, oldest
		/// CheckedToDate first; the table may be empty but is never null.
		/// </summary>
		public static DataTable GetCheckAccList(System.Guid accGUID, System.Guid costGUID)
		{
			System.Data.SqlClient.SqlDataAdapter da;
			da = new System.Data.SqlClient.SqlDataAdapter(
				"select * from CheckAccount where AccGUID = @AccGUID And CostGUID = @CostGUID Order by CheckedToDate" , 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
			da.SelectCommand.Parameters.AddWithValue("@CostGUID",costGUID);
			DataSet ds = new DataSet();
			da.Fill(ds);
			return ds.Tables[0];
		}

		/// <summary>
		/// Newest CheckAccount row of the account by CheckedToDate, across all cost centers, since
		/// this query does not filter on CostGUID; null if none.
		/// </summary>
		public static DataRow GetLastCheckOfAcc(System.Guid accGUID)
		{
			System.Data.SqlClient.SqlDataAdapter da;
			da = new System.Data.SqlClient.SqlDataAdapter(
				"select top 1 * from CheckAccount where AccGUID = @AccGUID order by CheckedToDate DESC" , 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
			DataSet ds = new DataSet();
			da.Fill(ds);
			if(ds.Tables[0].Rows.Count > 0)
				return ds.Tables[0].Rows[0];
			return null;
		}
		/// <summary>
		/// Deletes one CheckAccount row by GUID through DbTools; as with DeleteAccountCard,
		/// failures arrive as exceptions and true is the only return value.
		/// </summary>
		public static bool DeleteCheckAccountRow(System.Guid g)
		{
			try
			{
				DataAccess.DbTools.DeleteRec("CheckAccount", g);
			}
			catch(System.Exception ex)
			{
				throw ex;
			}
			return true;
		}

		/// <summary>
		/// Copies the account's Name onto every Customer row whose AccGUID is g. It returns true
		/// after the update runs, including when no row changed.
		/// </summary>
		public static bool UpdateCustomerNameOfAccount(System.Guid g)
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(
				"Update Customer set Name = ac.Name FROM Customer AS cu, Account AS ac WHERE ac.GUID = cu.AccGUID and ac.GUID = @AccGUID", (System.Data.SqlClient.SqlConnection) GetConnection() );
			cmd.Parameters.Add( new System.Data.SqlClient.SqlParameter("@accGUID", g));
			cmd.ExecuteNonQuery();
			return true;
		}
		/// <summary>
		/// The reverse copy: g is a customer GUID, and the linked Account row takes that customer's
		/// Name.
		/// </summary>
		public static bool UpdateAccountNameOfCustomer(System.Guid g)
		{
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(
				"Update Account set Name = cu.Name FROM Customer AS cu, Account AS ac WHERE ac.GUID = cu.AccGUID and cu.GUID = @cuGUID", (System.Data.SqlClient.SqlConnection) GetConnection() );
			cmd.Parameters.Add( new System.Data.SqlClient.SqlParameter("@cuGUID", g));
			cmd.ExecuteNonQuery();
			return true;
		}
	    /// <summary>
	    /// Inserts a check record through the stored procedure on the shared connection with no
	    /// transaction, and returns the GUID already present in r. r must carry AccGuid, UserGuid,
	    /// Debit, Credit, CurrencyGUID, CurrencyVal, CheckedToDate, Date, Notes and CostGUID.
	    /// </summary>
	    public static System.Guid InsertCheckAccount(DataRow r)
		{
			System.Guid guid;

			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(
				AccDbConst.StoredProcedure.prcAccount_InsertCheckAccount,
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add(DataAccess.DbConst.Param.GUID, System.Data.SqlDbType.UniqueIdentifier).Value=r[FieldNames.GUID];
			cmd.Parameters.Add("@AccGUID", System.Data.SqlDbType.UniqueIdentifier).Value=r["AccGuid"];
			cmd.Parameters.Add("@UserGUID", System.Data.SqlDbType.UniqueIdentifier).Value=r["UserGuid"];
			cmd.Parameters.Add("@Debit", System.Data.SqlDbType.Float).Value=r["Debit"];
			cmd.Parameters.Add("@Credit", System.Data.SqlDbType.Float).Value=r["Credit"];
			cmd.Parameters.Add("@CurrencyGUID", System.Data.SqlDbType.UniqueIdentifier).Value=r["CurrencyGUID"];
			cmd.Parameters.Add("@CurrencyVal", System.Data.SqlDbType.Float).Value=r["CurrencyVal"];
			cmd.Parameters.Add("@CheckedToDate", System.Data.SqlDbType.DateTime).Value=r["CheckedToDate"];
			cmd.Parameters.Add("@Date", System.Data.SqlDbType.DateTime).Value=r["Date"];
			cmd.Parameters.Add("@Notes", System.Data.SqlDbType.VarChar).Value=r["Notes"];
			cmd.Parameters.Add("@CostGUID", System.Data.SqlDbType.UniqueIdentifier).Value=r["CostGUID"];

			try
			{
				cmd.ExecuteNonQuery();
				// As in UpdateInsertAccountCard, the returned GUID is the caller's own value read
				// back from r.
				guid=(System.Guid) r[DataAccess.DbConst.Fields.FldGUID];
			}
			catch(System.Exception ex)
			{
				string str = ex.Message ;
				guid=System.Guid.Empty;
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}
			return guid;
		}
		/// <summary>
		/// True when at least one Customer row references the account through AccGUID.
		/// </summary>
		public static bool IsCust(System.Guid accGUID)
		{
			System.Data.SqlClient.SqlDataAdapter da;
			da = new System.Data.SqlClient.SqlDataAdapter(
				"select * from Customer where AccGUID = @AccGUID", 
				(System.Data.SqlClient.SqlConnection) GetConnection() );
			da.SelectCommand.Parameters.AddWithValue("@AccGUID",accGUID);
			DataSet ds = new DataSet();
			da.Fill(ds);
			if(ds.Tables[0].Rows.Count > 0)
				return true;
			return false;
		}
		/// <summary>
		/// Removes unused accounts and account groups under accGUID in one batch, then returns
		/// true.
		/// </summary>
		public static bool DeleteAcc(System.Guid accGUID)
		{
			// The first statement removes accounts from fnGetList_Account for which
			// fnIsUsed_Account returns null. The loop then removes groups that fnIsUsed_AccGroup
			// also reports as null and that are not a ParentGUID in vwacc. Each pass can make
			// other groups qualify, so it repeats until a pass deletes zero rows.
			System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(@"
delete account where guid in 
(
select f.GUID from fnGetList_Account( @AccGUID) as f 
inner join Account as acc on f.GUID = acc.GUID
where dbo.fnIsUsed_Account(f.GUID) is null
)


while 1=1
begin
	delete AccGroup where guid in 
	(
	select f.guid from fnGetList_AccGroup( @AccGUID) as f 
	inner join AccGroup as acc on f.GUID = acc.GUID
	where dbo.fnIsUsed_AccGroup(f.GUID) is null AND f.GUID not in (select ParentGUID from vwacc)
	)
	if @@ROWCOUNT = 0 break
end
"
				, (System.Data.SqlClient.SqlConnection) GetConnection() );
			cmd.Parameters.AddWithValue("@AccGUID",accGUID);
			cmd.ExecuteNonQuery();
			return true;
		}
		/// <summary>
		/// First Account row whose Code equals code, or null. Other database types skip the query
		/// and also get null.
		/// </summary>
		public static System.Data.DataRow GetAccOfCode(string code) 
		{
			DataTable dt = new DataTable("Acc");
			if(m_DataType == DataBaseType.SQLServer)
			{
				System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
				cmd.Connection = (System.Data.SqlClient.SqlConnection)GetConnection();

				da.SelectCommand = cmd;
				cmd.CommandText = "SELECT * FROM Account WHERE Code = @code";
				cmd.Parameters.AddWithValue("code", code);

				da.Fill(dt);
			}
			if(dt.Rows.Count > 0)
				return dt.Rows[0];
			else
				return null;
		}
		/// <summary>
		/// First Account row with exactly this Name, or null; when several accounts share a name,
		/// which one comes first is up to the database.
		/// </summary>
		public static System.Data.DataRow GetAccOfName(string name)
		{
			DataTable dt = new DataTable("Acc");
			if(m_DataType == DataBaseType.SQLServer)
			{
				System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
				cmd.Connection = (System.Data.SqlClient.SqlConnection)GetConnection();

				da.SelectCommand = cmd;
				cmd.CommandText = "SELECT * FROM Account WHERE Name = @Name";
				cmd.Parameters.AddWithValue("@Name", name);

				da.Fill(dt);
			}
			if(dt.Rows.Count > 0)
				return dt.Rows[0];
			else
				return null;
		}
		/// <summary>
		/// Returns the AccGroup row named as the account's ParentGUID. Null comes back when the
		/// account is missing, its parent is not an AccGroup, or the database is not SQL Server.
		/// </summary>
		public static System.Data.DataRow GetParentOfAcc(System.Guid accGUID) 
		{
			DataTable dt = new DataTable("AccGroup");
			if(m_DataType == DataBaseType.SQLServer)
			{
				System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
				System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
				cmd.Connection = (System.Data.SqlClient.SqlConnection)GetConnection();

				da.SelectCommand = cmd;
				// The IN subquery returns at most the one ParentGUID of the account, so the table
				// holds at most one group row.
				cmd.CommandText = "SELECT * FROM AccGroup WHERE GUID in (SELECT ParentGUID FROM Account WHERE GUID = @GUID)";
				cmd.Parameters.AddWithValue("@GUID", accGUID);

				da.Fill(dt);
			}
			if(dt.Rows.Count > 0)
				return dt.Rows[0];
			else
				return null;
		}

    }
}
