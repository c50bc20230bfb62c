/*
 * Reads and writes note-payable data in SQL Server: a head row with its detail rows, the actions
 * recorded against a detail row, and links to accounting entries through EntryRelation.
 * InsertNotesPayable and UpdateNotesPayable open one named ReadCommitted transaction and pass the
 * same connection and transaction to the helpers that take cn and trans, so header and detail
 * writes commit or roll back together. Those helpers never commit or roll back themselves, so a
 * caller must supply the transaction and finish it. Most other methods run one query or stored
 * procedure on the connection from BaseClass.GetConnection and rethrow any database error
 * unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
	/// <summary>
	/// Holds only static members, so callers use it without creating an instance.
	/// </summary>
	public class NotesPayableData : BaseClass
	{
		/// <summary>
		/// Field holder with no behavior; m_NotesContain and m_NotesNotContain start as empty
		/// strings and every other field starts at its type's default.
		/// </summary>
		public class NotePayableOptions
		{
			public string Types;
			public string States;
			public Guid Acc;
			public Guid contraAcc;
			public Guid bank;
			public string m_NotesContain = "";
			public string m_NotesNotContain = "";
			public int fromNum;
			public int ToNum;
			public double fromVal;
			public double ToVal;
			public DateTime fromIssueDate;
			public DateTime toIssueDate;
			public DateTime fromDueDate;
			public DateTime toDueDate;
		}

		/// <summary>
		/// Expects the head as ds.Tables[0].Rows[0] and the detail rows in ds.Tables[1]. The header
		/// is written first because its GUID is passed to InsertDetail as each detail's parent.
		/// Returns the head GUID on commit; on any failure the whole transaction is rolled back and
		/// the exception rethrown, so a head is never stored without its details.
		/// </summary>
		public static Guid InsertNotesPayable(DataSet ds)
		{
			SqlConnection cn = (SqlConnection)BaseClass.GetConnection();
			SqlTransaction trans = cn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.InsertNotePayable);
			Guid g = Guid.Empty;
			try
			{
				g = UpdateInsertNotesPayableHeader(ds.Tables[0].Rows[0], cn, trans);
				InsertDetail(g, ds.Tables[1], cn, trans);
				trans.Commit();
				return g;
			}
			catch (Exception ex)
			{
				string s = ex.Message;
				// Rolls back by the same name given to BeginTransaction, undoing both the header
				// and any detail rows already sent.
				trans.Rollback(AccDbConst.Trans.InsertNotePayable);
				g = Guid.Empty;
				throw (ex);
			}
			finally
			{
				trans.Dispose();
			}
		}

		/// <summary>
		/// Replaces the whole detail set of an existing head: upsert the header, delete every
		/// detail row under it, then insert Tables[1] again. Deleting before inserting means a
		/// detail row removed from Tables[1] is gone after commit; if any step fails, the rollback
		/// keeps the old details.
		/// </summary>
		public static Guid UpdateNotesPayable(DataSet ds)
		{
			DataRow r = ds.Tables[0].Rows[0];
			SqlConnection cn = (SqlConnection)BaseClass.GetConnection();
			SqlTransaction trans = cn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertEntry);
			Guid g = Guid.Empty;
			try
			{
				g = UpdateInsertNotesPayableHeader(ds.Tables[0].Rows[0], cn, trans);
				DeleteNotesPayablesOfHead(g, cn, trans);
				InsertDetail(g, ds.Tables[1], cn, trans);
				trans.Commit();
				return g;
			}
			catch (Exception ex)
			{
				string s = ex.Message;
				trans.Rollback(AccDbConst.Trans.UpdateInsertEntry);
				g = Guid.Empty;
				throw (ex);
			}
			finally
			{
				trans.Dispose();
			}
		}

		/// <summary>
		/// Maps 15 columns of r one-to-one onto parameters of the same name. The returned GUID is
		/// read back from r, not from the database, so the row must already carry its key. Errors
		/// are rethrown without touching the transaction, leaving the rollback to the caller.
		/// </summary>
		public static Guid UpdateInsertNotesPayableHeader(DataRow r, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction trans)
		{
			Guid g;
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcNotePayableHead_UpdateInsert, (SqlConnection)cn, (SqlTransaction)trans);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;

			//Add the parameters for the stored procedure
			cmd.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
			cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
			cmd.Parameters.Add(new SqlParameter("@TypeGUID", r["TypeGUID"]));
			cmd.Parameters.Add(new SqlParameter("@AccGUID", r["AccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@CAccGUID", r["CAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@BankGUID", r["BankGUID"]));
			cmd.Parameters.Add(new SqlParameter("@Date", r["Date"]));
			cmd.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
			cmd.Parameters.Add(new SqlParameter("@CostGUID", r["CostGUID"]));
			cmd.Parameters.Add(new SqlParameter("@CurrencyGUID", r["CurrencyGUID"]));
			cmd.Parameters.Add(new SqlParameter("@CurrencyVal", r["CurrencyVal"]));
			cmd.Parameters.Add(new SqlParameter("@UserGUID", r["UserGUID"]));
			cmd.Parameters.Add(new SqlParameter("@Name", r["Name"]));
			cmd.Parameters.Add(new SqlParameter("@DaysReminder", r["DaysReminder"]));
			cmd.Parameters.Add(new SqlParameter("@BranchGUID", r["BranchGUID"]));
			try
			{
				cmd.ExecuteNonQuery();
				g = (Guid)r[DataAccess.DbConst.Fields.FldGUID];
				return g;
			}
			catch (Exception ex)
			{
				string s = ex.Message;
				g = Guid.Empty;
				throw (ex);
			}
			finally
			{
				cmd.Dispose();
			}
		}

		public static bool InsertDetail(Guid parentGUID, DataTable t, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction trans)
		{
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcNotePayable_UpdateInsert, (SqlConnection)cn, (SqlTransaction)trans);
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			//Add the parameters for the stored procedure
			foreach (DataRow r in t.Rows)
			{
				// Clearing removes the previous row's values, so every call gets exactly this
				// row's nine parameters.
				cmd.Parameters.Clear();
				cmd.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
				cmd.Parameters.Add(new SqlParameter("@SortNum", r["SortNum"]));
				cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
				cmd.Parameters.Add(new SqlParameter("@ParentGUID", parentGUID));
				cmd.Parameters.Add(new SqlParameter("@DueDate", r["DueDate"]));
				cmd.Parameters.Add(new SqlParameter("@Value", r["Value"]));
				cmd.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
				cmd.Parameters.Add(new SqlParameter("@State", r["State"]));				
				// A DBNull CostGUID is sent as Guid.Empty instead of NULL; a non-null value must
				// be a Guid or the cast throws.
				cmd.Parameters.Add(new SqlParameter("@CostGUID", (r.IsNull("CostGUID") ? Guid.Empty : (Guid)r["CostGUID"])));
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					string s = ex.Message;
					throw (ex);
				}
				finally
				{
					cmd.Dispose();
				}
			}
			return true;
		}

		/// <summary>
		/// Deletes a head in its own transaction, separate from any caller's. It returns true on
		/// commit; on error it rolls back and rethrows.
		/// </summary>
		public static bool DeleteNotesPayableHead(Guid guid)
		{
			SqlConnection cn = (SqlConnection)BaseClass.GetConnection();
			SqlTransaction trans = cn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertEntry);
			SqlCommand cmd = new SqlCommand("prcNotePayableHead_Delete", cn, trans);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Clear();
			// The parameter is typed UniqueIdentifier explicitly rather than inferred from the
			// value.
			cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = guid;
			try
			{
				cmd.ExecuteNonQuery();
				trans.Commit();

				return true;
			}
			catch (Exception e)
			{
				string w = e.Message;
				trans.Rollback(AccDbConst.Trans.UpdateInsertEntry);
				throw (e);
			}
			finally
			{
				trans.Dispose();
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Removes all detail rows of the given head inside the caller's transaction; it is the
		/// delete step of UpdateNotesPayable. Returns true whenever the procedure does not throw,
		/// including when there were no rows.
		/// </summary>
		public static bool DeleteNotesPayablesOfHead(Guid guid, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction trans)
		{
			SqlCommand cmd = new SqlCommand("prcNotePayablesOfHead_Delete", (SqlConnection)cn, (SqlTransaction)trans);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Clear();
			cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = guid;
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				string w = e.Message;
				throw (e);
			}
			return true;
		}

		/// <summary>
		/// Deletes every EntryRelation row whose ParentGUID equals guid, inside the caller's
		/// transaction; zero matching rows is not an error.
		/// </summary>
		public static bool DeleteNotesPayableRelationWithEntry(Guid guid, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction trans)
		{
			SqlCommand cmd = new SqlCommand("Delete EntryRelation Where ParentGUID = @GUID", (SqlConnection)cn, (SqlTransaction)trans);
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.Clear();
			cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = guid;
			try
			{
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception e)
			{
				string w = e.Message;
				throw (e);
			}
			finally
			{
				cmd.Dispose();
			}
		}

		public static DataSet GetNotesPayable(Guid g)
		{
			// Loads the head record first, and the detail rows are then added to this same
			// DataSet.
			DataSet ds = DbTools.GetRec("NotePayableHead", g);
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("", (SqlConnection)GetConnection());
			// LEFT JOIN keeps detail rows with no cost center or an unknown one; isnull turns
			// their missing name into an empty CostName. Rows come back ordered by SortNum.
			da.SelectCommand.CommandText +=
				  "\r\n    select n.*, isnull(co.Name, '') as CostName"
				+ "\r\n    from "
				+ "\r\n        NotePayable as n "
				+ "\r\n        LEFT JOIN CostCenter as co on co.GUID = n.CostGUID"
				+ "\r\n    where n.ParentGUID = @ParentGUID order by SortNum";
			da.SelectCommand.Parameters.Add(new SqlParameter("@ParentGUID", g));
			da.SelectCommand.CommandType = CommandType.Text;
			// Fills into a table named NotePayable, so the detail rows sit beside the head table
			// in one DataSet.
			da.Fill(ds, "NotePayable");
			return ds;
		}

		public static DataSet GetNotesPayable_Single(Guid g)
		{
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("", (SqlConnection)GetConnection());
			// One batch with two SELECTs. The first returns the detail row whose GUID is @GUID
			// joined to its head and lookup names; detail columns get an n prefix so they do not
			// clash with head columns such as GUID, Number and Notes. The inner join returns no
			// row if the detail row does not exist. The second returns that detail row's actions
			// that have a linked entry, since EntryRelation and entry are inner-joined, ordered by
			// Date then Number.
			da.SelectCommand.CommandText +=
					"\r\nselect " +
					"\r\n    h.GUID, " +
					"\r\n	h.Number, " +
					"\r\n	h.TypeGUID, " +
					"\r\n	h.AccGUID, " +
					"\r\n	h.CAccGUID, " +
					"\r\n	h.BankGUID, " +
					"\r\n	h.Date, " +
					"\r\n	h.Notes, " +
					"\r\n	h.CostGUID, " +
					"\r\n	h.CurrencyGUID, " +
					"\r\n	h.CurrencyVal, " +
					"\r\n	h.UserGUID, " +
					"\r\n	h.Name, " +
					"\r\n	h.DaysReminder, " +
					"\r\n	h.BranchGUID," +
					"\r\n	" +
					"\r\n	n.GUID			nGUID		, " +
					"\r\n	n.SortNum		nSortNum	, " +
					"\r\n	n.Number		nNumber		, " +
					"\r\n	n.ParentGUID	nParentGUID	, " +
					"\r\n	n.DueDate		nDueDate	, " +
					"\r\n	n.Value			nValue		, " +
					"\r\n	n.Notes			nNotes		, " +
					"\r\n	n.State			nState		," +
					"\r\n" +
					"\r\n" +
					"\r\n	ac1.Code as AccCode, ac1.Name as AccName, " +
					"\r\n	ac2.Code as CAccCode, ac2.Name as CAccName, " +
					"\r\n	ac3.Code as BankCode, ac3.Name as BankName, " +
					"\r\n	co.Code as CostCode, co.Name as CostName," +
					"\r\n	u.LoginName as UserName," +
					"\r\n	cu.Code as CurrencyCode, cu.Name as CurrencyName" +
					"\r\n" +
					"\r\nfrom" +
					"\r\n    NotePayableHead h" +
					"\r\n    inner join NotePayable as n on n.ParentGUID = h.GUID " +
					"\r\n	left join account as ac1 on ac1.guid = h.AccGUID" +
					"\r\n	left join account as ac2 on ac2.guid = h.CAccGUID" +
					"\r\n	left join account as ac3 on ac3.guid = h.BankGUID" +
					"\r\n	left join CostCenter as co on co.guid = h.CostGUID" +
					"\r\n	left join users as u on u.guid = h.UserGUID" +
					"\r\n	left join Currency as cu on cu.guid = h.CurrencyGUID" +
					"\r\nwhere n.GUID = @GUID" +
					"\r\n" +
					"\r\n" +
					"\r\nselect " +
					"\r\n	a.*, " +
					"\r\n	ac1.Code as DAccCode, ac1.Name as DAccName, " +
					"\r\n	ac2.Code as CAccCode, ac2.Name as CAccName, " +
					"\r\n	e.GUID as EntryGUID," +
					"\r\n	e.Number as EntryNumber," +
					"\r\n	u.LoginName as UserName," +
					"\r\n	cu.Code as CurrencyCode, cu.Name as CurrencyName" +
					"\r\n" +
					"\r\nfrom " +
					"\r\n	NotePayableAction as a" +
					"\r\n	inner join EntryRelation as er on er.ParentGUID = a.GUID" +
					"\r\n	inner join entry as e on e.guid = er.EntryGUID" +
					"\r\n	left join account as ac1 on ac1.guid = a.DAccGUID" +
					"\r\n	left join account as ac2 on ac2.guid = a.CAccGUID" +
					"\r\n	left join users as u on u.guid = a.UserGUID" +
					"\r\n	left join Currency as cu on cu.guid = a.CurrencyGUID" +
					"\r\nwhere a.NotePayableGUID = @GUID" +
					"\r\norder by a.Date, a.Number" +
					"\r\n"
					;

			da.SelectCommand.Parameters.Add(new SqlParameter("@GUID", g));
			da.SelectCommand.CommandType = CommandType.Text;
			DataSet ds = new DataSet();
			// Fill without a table name names the two result tables Table and Table1, in the order
			// of the SELECTs.
			da.Fill(ds);
			return ds;
			
		}

		/// <summary>
		/// Finds an entry linked to a detail row through EntryRelation and returns Guid.Empty when
		/// none is linked.
		/// </summary>
		public static Guid GetEntryGuidOfNotesPayable(Guid NotesPayableGUID)
		{
			Guid g = Guid.Empty;
			SqlConnection cn = (SqlConnection)BaseClass.GetConnection();
			SqlCommand cmd = new SqlCommand("", cn);
			cmd.CommandType = CommandType.Text;
			cmd.CommandText = "SELECT e.GUID FROM Entry AS e INNER JOIN EntryRelation AS er On er.EntryGUID = e.GUID INNER JOIN NotePayable AS b on b.GUID = er.ParentGUID WHERE b.GUID = @GUID";
			cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = NotesPayableGUID;
			SqlDataReader r = null;
			try
			{
				r = cmd.ExecuteReader();
				// Only the first row is read; the query has no ORDER BY, so if several entries are
				// linked, which one is returned is not fixed.
				if (r != null && r.Read())
				{
					g = r.GetGuid(0);
				}
				return g;
			}
			catch (Exception e)
			{
				string w = e.Message;
				throw (e);
			}
			finally
			{
				r.Close();
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Deletes all EntryDetail rows under the given entry inside the caller's transaction.
		/// </summary>
		public static bool DeleteEntryDetail(Guid parentGUID, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction trans)
		{
			SqlCommand cmd = new SqlCommand("Delete EntryDetail Where ParentGUID = @parentGUID", (SqlConnection)cn,(SqlTransaction)trans);
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.Clear();
			cmd.Parameters.Add("@ParentGUID", SqlDbType.UniqueIdentifier).Value = parentGUID;
			try
			{
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception e)
			{
				string w = e.Message;
				throw (e);
			}
			finally
			{
				cmd.Dispose();
			}
		}

		public static bool UnPostEntry(Guid guid, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction trans)
		{
			return true;
		}

		/// <summary>
		/// Removes an entry inside the caller's transaction: UnPostEntry runs first, then the
		/// entry's detail rows are deleted, then the Entry row itself. Any failure is rethrown and
		/// the caller's rollback undoes the earlier steps.
		/// </summary>
		public static bool DeleteEntry(Guid guid, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction trans)
		{
			// delete entry detail
			SqlCommand cmd = new SqlCommand("Delete Entry Where GUID = @GUID", (SqlConnection)cn, (SqlTransaction)trans);
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.Clear();
			cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = guid;
			try
			{
				UnPostEntry(guid, cn, trans);
				DeleteEntryDetail(guid, cn, trans);
				// delete entry
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception e)
			{
				string w = e.Message;
				throw (e);
			}
			finally
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Returns the number and GUID of an entry linked to the given parent through
		/// EntryRelation, or null when none is linked. Number must be an int column for GetInt32 to
		/// succeed, and with several links only the first row read is used.
		/// </summary>
		public static BillData.EntryInfo GetEntryEntryOfNotesPayable(Guid NotesPayableGuid)
		{
			SqlConnection cn = (SqlConnection)BaseClass.GetConnection();
			SqlCommand cmd = new SqlCommand("SELECT e.Number,e.GUID from EntryRelation AS er Inner Join Entry AS e On e.GUID = er.EntryGUID where er.ParentGUID = @ParentGUID", cn);
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.Add("@ParentGUID", SqlDbType.UniqueIdentifier).Value = NotesPayableGuid;
			SqlDataReader r = null;
			BillData.EntryInfo eInfo = null;
			try
			{
				r = cmd.ExecuteReader();
				if (r != null && r.Read())
				{
					eInfo = new BillData.EntryInfo();
					eInfo.m_Num = r.GetInt32(0);
					eInfo.m_Guid = r.GetGuid(1);
				}
				return eInfo;
			}
			catch (Exception e)
			{
				string w = e.Message;
				throw (e);
			}
			finally
			{
				r.Close();
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Two lookups: the head record by billGUID, then the NotePayableType record named by its
		/// TypeGUID. Returns null when either record is missing; a DBNull TypeGUID fails the cast
		/// and throws.
		/// </summary>
		public static DataRow GetTypeRowOfNotesPayableGuid(Guid billGUID)
		{
			DataSet ds = DbTools.GetRec("NotePayableHead", billGUID);
			if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				Guid TypeGUID = (Guid)ds.Tables[0].Rows[0]["TypeGUID"];
				DataSet typeInfo = DbTools.GetRec("NotePayableType", TypeGUID);
				if (typeInfo.Tables.Count > 0 && typeInfo.Tables[0].Rows.Count > 0)
					return typeInfo.Tables[0].Rows[0];
			}
			return null;
		}

		/// <summary>
		/// Passes the report options straight to ReportData.GetNotePayablesTable and returns its
		/// table.
		/// </summary>
		public static DataTable GetNotePayableList(ReportOptions.AcReportOption op)
		{
			return ReportData.GetNotePayablesTable(op);
		}

		/// <summary>
		/// Runs the receive procedure for one head outside any transaction; it returns true
		/// whenever the procedure does not throw.
		/// </summary>
		public static bool NotePayableHead_Receive(Guid NotePayableHeaderGUID)
		{
			SqlConnection cn = (SqlConnection)BaseClass.GetConnection();
			SqlCommand cmd = new SqlCommand("prcNotePayable_Receive", 
				cn);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Clear();
			cmd.Parameters.Add("@NotePayableHeaderGUID", SqlDbType.UniqueIdentifier).Value = NotePayableHeaderGUID;
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				string w = e.Message;
				throw (e);
			}
			finally
			{
				cmd.Dispose();
			}
			return true;
		}

		public static bool Generate_Issued_Entry(Guid NotePayableHeaderGUID)
		{
			return false;
		}

		public static bool Generate_UnderCollection_Entry(Guid NotePayableGUID)
		{
			return false;
		}

		public static bool Generate_Collected_Entry(Guid NotePayableGUID)
		{
			return false;
		}

		/// <summary>
		/// Writes one action row through the upsert procedure. AddWithValue infers each parameter's
		/// SQL type from the row value. Like the header upsert, it returns the GUID held in r, so
		/// the row must already contain its key.
		/// </summary>
		public static Guid Action_Insert(DataRow r)
		{
			Guid g;
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcNotePayableAction_UpdateInsert, (SqlConnection)BaseClass.GetConnection());
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			cmd.Parameters.AddWithValue("@GUID", r["GUID"]);
			cmd.Parameters.AddWithValue("@Number", r["Number"]);
			cmd.Parameters.AddWithValue("@NotePayableGUID", r["NotePayableGUID"]);
			cmd.Parameters.AddWithValue("@ActionType", r["ActionType"]);
			cmd.Parameters.AddWithValue("@DAccGUID", r["DAccGUID"]);
			cmd.Parameters.AddWithValue("@CAccGUID", r["CAccGUID"]);
			cmd.Parameters.AddWithValue("@Value", r["Value"]);
			cmd.Parameters.AddWithValue("@CurrencyGUID", r["CurrencyGUID"]);
			cmd.Parameters.AddWithValue("@CurrencyVal", r["CurrencyVal"]);
			cmd.Parameters.AddWithValue("@Date", r["Date"]);
			cmd.Parameters.AddWithValue("@Notes", r["Notes"]);
			cmd.Parameters.AddWithValue("@FeesDAccGUID", r["FeesDAccGUID"]);
			cmd.Parameters.AddWithValue("@FeesCAccGUID", r["FeesCAccGUID"]);
			cmd.Parameters.AddWithValue("@FeesValue", r["FeesValue"]);
			cmd.Parameters.AddWithValue("@FeesCurrencyGUID", r["FeesCurrencyGUID"]);
			cmd.Parameters.AddWithValue("@FeesCurrencyVal", r["FeesCurrencyVal"]);
			cmd.Parameters.AddWithValue("@UserGUID", r["UserGUID"]);
			cmd.Parameters.AddWithValue("@ActionDate", r["ActionDate"]);
			cmd.Parameters.AddWithValue("@DCostGUID", r["DCostGUID"]);
			cmd.Parameters.AddWithValue("@CCostGUID", r["CCostGUID"]);
			cmd.Parameters.AddWithValue("@FeesDCostGUID", r["FeesDCostGUID"]);
			cmd.Parameters.AddWithValue("@FeesCCostGUID", r["FeesCCostGUID"]);
			try
			{
				cmd.ExecuteNonQuery();
				g = (Guid)r[DataAccess.DbConst.Fields.FldGUID];
				return g;
			}
			catch (Exception e)
			{
				string w = e.Message;
				g = Guid.Empty;
				throw (e);
			}
			finally
			{
				cmd.Dispose();
			}
		}

		public static bool Action_GenerateEntry(Guid ActionGUID)
		{
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcNotePayableAction_CreateEntry, (SqlConnection)BaseClass.GetConnection());
			cmd.CommandType = System.Data.CommandType.StoredProcedure;
			cmd.Parameters.AddWithValue("@ActionGUID", ActionGUID);
			cmd.Parameters.AddWithValue("@EntryNum", 0);
			try
			{
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception e)
			{
				string w = e.Message;
				throw (e);
			}
			finally
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Sets State on one detail row. It has no try block, so errors reach the caller directly,
		/// and it returns true even when no row matches g because the affected count is ignored.
		/// </summary>
		public static bool UpdateNotePayableState(Guid g, int NewState)
		{
			SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
			cmd.CommandText += "Update NotePayable Set State = @NewState where GUID = @GUID";
			cmd.Parameters.Add(new SqlParameter("@GUID", g));
			cmd.Parameters.Add(new SqlParameter("@NewState", NewState));
			cmd.CommandType = CommandType.Text;
			cmd.ExecuteNonQuery();
			return true;
		}

		/// <summary>
		/// The State argument is compared with ActionType, not with a State column. Returns the
		/// first matching action with its debit and credit account names (null for unknown
		/// accounts), or null when none match; without ORDER BY the chosen row among several is not
		/// fixed.
		/// </summary>
		public static DataRow GetNotesPayableActionOfSatte(Guid notePayableGUID, int State)
		{
			SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
			cmd.CommandText += "select npa.*, ac1.Name DAccName , ac2.Name CAccName from NotePayableAction as npa LEFT join Account as ac1 on ac1.guid = npa.DAccGUID LEFT join Account as ac2 on ac2.guid = npa.CAccGUID where NotePayableGUID = @NotePayableGUID AND ActionType = @State";
			cmd.Parameters.AddWithValue("@NotePayableGUID", notePayableGUID);
			cmd.Parameters.AddWithValue("@State", State);
			cmd.CommandType = CommandType.Text;
			DataTable dt = new DataTable();
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			da.Fill(dt);
			if (dt.Rows.Count > 0)
				return dt.Rows[0];
			return null;
		}

		/// <summary>
		/// Returns the detail row an action belongs to, or Guid.Empty when the action is not found.
		/// </summary>
		public static Guid GetNotePayableOfAction(Guid actionGUID)
		{
			DataRow r = DbTools.GetRecDataRow("NotePayableAction", actionGUID, null);
			if (r != null)
				return (Guid)r["NotePayableGUID"];
			return Guid.Empty;
		}

		/// <summary>
		/// Returns the head GUID of a detail row, or Guid.Empty when the detail row is not found.
		/// </summary>
		public static Guid GetNotePayableHeadOfNotePayable(Guid notePayableGUID)
		{
			DataRow r = DbTools.GetRecDataRow("NotePayable", notePayableGUID, null);
			if (r != null)
				return (Guid)r["ParentGUID"];
			return Guid.Empty;
		}

		/// <summary>
		/// Counts detail rows whose type has type 0 and whose state is 11, and whose days until
		/// DueDate are at most DaysReminder. For example, due in 3 days with DaysReminder 5 gives 3
		/// &lt;= 5 and is counted; an overdue note gives a negative difference and is counted too.
		/// A NULL DaysReminder makes the comparison unknown, so that row is left out.
		/// </summary>
		public static int GetNotesPayablesNeedCollectingCount()
		{
			SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
			cmd.CommandText += @"
select 
	count(*) AS NotesPayableNeedCollecting
	--npt.type, np.DueDate, GetDate(), datediff(day, GetDate(), np.DueDate), DaysReminder, np.state, npt.Code, npt.LatinCode 
from 
    NotePayable as np
    inner join NotePayableHead as nph On np.ParentGUID = nph.GUID 
    inner join NotePayableType as npt on npt.GUID = nph.TypeGUID
where
	npt.type = 0 and
	np.state = 11 and
	datediff(day, GetDate(), np.DueDate) <= DaysReminder


";
			cmd.CommandType = CommandType.Text;
			DataTable dt = new DataTable();
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			da.Fill(dt);
			// count(*) always yields one int row, so this cast normally gives the count and the 0
			// fallback is reached only if no row is returned.
			if (dt.Rows.Count > 0)
				return (int)dt.Rows[0][0];
			return 0;
		}

		/// <summary>
		/// Runs the undo procedure for one detail row outside any transaction, returning true when
		/// it does not throw.
		/// </summary>
		public static bool NotePayable_UndoLastAction(Guid NotePayableGUID)
		{
			SqlConnection cn = (SqlConnection)BaseClass.GetConnection();
			SqlCommand cmd = new SqlCommand("NotePayable_UndoLastAction",
				cn);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Clear();
			cmd.Parameters.Add("@NotePayableGUID", SqlDbType.UniqueIdentifier).Value = NotePayableGUID;
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				string w = e.Message;
				throw (e);
			}
			finally
			{
				cmd.Dispose();
			}
			return true;
		}

	}
}
