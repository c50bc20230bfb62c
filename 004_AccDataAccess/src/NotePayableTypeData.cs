/*
 * Data access for note payable type cards, account groups and the per-session report source list.
 * Card saves pass one DataSet row's columns to a stored procedure inside a named transaction.
 * Reads and deletes go through DbTools. The account group lookups run short text queries and read
 * the results with a data reader. Report sources come from SQL, with the browse permission applied
 * to users who are not admins, or from a cached DataTable. ReportSource rows are keyed by @@SPID,
 * so they are visible only to queries on the same database session.
 */
using DataAccess;
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;

namespace AccDataAccess
{
	public class NotePayableTypeData : BaseClass
	{
		/// <summary>
		/// Holds one account group's name and GUID as returned by GetDepartmentList.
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
		/// Typed list of DepartmentNode items built on CollectionBase. The indexer casts each
		/// stored item, and CollectionBase rejects null items.
		/// </summary>
		public class DepartmentNodeCollection : CollectionBase
		{
			public DepartmentNode this[int nodeIndex]
			{
				get
				{
					return (DepartmentNode)base.List[nodeIndex];
				}
				set
				{
					base.List[nodeIndex] = value;
				}
			}

			public DepartmentNodeCollection()
			{
			}

			public void AddNode(DepartmentNode m_Node)
			{
				List.Add(m_Node);
			}

			/// <summary>
			/// CollectionBase compares by Equals, which DepartmentNode does not override, so only
			/// the same instance is removed. A node that is not in the list raises
			/// ArgumentException.
			/// </summary>
			public void RemoveNode(DepartmentNode m_Node)
			{
				List.Remove(m_Node);
			}
		}

		/// <summary>
		/// Saves the first row of the NotePayableType table, so an empty table throws before any
		/// database work. Returns the row's GUID after the commit, or Guid.Empty if anything inside
		/// the try fails.
		/// </summary>
		public static Guid UpdateInsertCard(DataSet ds)
		{
			Guid result;
			var NotePayableType = ds.Tables[AccDbConst.Tables.NotePayableType].Rows[0];

			var sqlCon = (SqlConnection)GetConnection();
			SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcNotePayableType_UpdateInsert, sqlCon);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add(new SqlParameter("@GUID", NotePayableType["GUID"]));
			cmd.Parameters.Add(new SqlParameter("@Number", NotePayableType["Number"]));
			cmd.Parameters.Add(new SqlParameter("@Code", NotePayableType["Code"]));
			cmd.Parameters.Add(new SqlParameter("@Name", NotePayableType["Name"]));
			cmd.Parameters.Add(new SqlParameter("@LatinCode", NotePayableType["LatinCode"]));
			cmd.Parameters.Add(new SqlParameter("@LatinName", NotePayableType["LatinName"]));
			cmd.Parameters.Add(new SqlParameter("@Type", NotePayableType["Type"]));
			cmd.Parameters.Add(new SqlParameter("@DefAccGUID", NotePayableType["DefAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefBankAccGUID", NotePayableType["DefBankAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefFeesAccGUID", NotePayableType["DefFeesAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefToBankAccGUID", NotePayableType["DefToBankAccGUID"]));
			cmd.Parameters.Add(new SqlParameter("@DefCurrGUID", NotePayableType["DefCurrGUID"]));
			cmd.Parameters.Add(new SqlParameter("@EntryOptions", NotePayableType["EntryOptions"]));
			cmd.Parameters.Add(new SqlParameter("@FixToDate", NotePayableType["FixToDate"]));
			cmd.Parameters.Add(new SqlParameter("@Line1Color", NotePayableType["Line1Color"]));
			cmd.Parameters.Add(new SqlParameter("@Line2Color", NotePayableType["Line2Color"]));
			// The transaction is opened after the parameters are built and attached to the
			// command, because a command on a connection with a pending transaction must be
			// enlisted in it.
			SqlTransaction T = sqlCon.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertNotePayableType);
			cmd.Transaction = T;

			try
			{
				cmd.ExecuteNonQuery();
				T.Commit();
				result = (Guid)NotePayableType[DbConst.Fields.FldGUID];
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
				// A transaction that has already completed or been rolled back by the server has a
				// null Connection, and calling Rollback on it would throw inside the catch.
				if (T.Connection != null)
					T.Rollback(AccDbConst.Trans.UpdateInsertNotePayableType);
				result = Guid.Empty;
			}
			return result;
		}

		public DataSet GetCard(Guid g)
		{
			return DbTools.GetRec(AccDbConst.Tables.NotePayableType, g);
		}

		/// <summary>
		/// Errors from DbTools are rethrown, so the method returns true or throws and never returns
		/// false.
		/// </summary>
		public bool DeleteCard(Guid g)
		{
			try
			{
				DbTools.DeleteRec(AccDbConst.Tables.NotePayableType, g);
			}
			catch (Exception e)
			{
				throw e;
			}
			return true;
		}

		/// <summary>
		/// Lists all AccGroup rows ordered by number. A NULL Name makes GetString throw an
		/// exception that is not a SqlException, and that exception propagates as well.
		/// </summary>
		public static DepartmentNodeCollection GetDepartmentList()
		{
			DepartmentNodeCollection depNodeCol = new DepartmentNodeCollection();
			SqlCommand m_cmd = new SqlCommand("", (SqlConnection)GetConnection());
			m_cmd.CommandType = CommandType.Text;
			m_cmd.CommandText = " SELECT Guid,Name FROM AccGroup ORDER BY number ";
			try
			{
				SqlDataReader reader = m_cmd.ExecuteReader();

				while (reader.Read())
				{
					DepartmentNode depNode = new DepartmentNode();

					depNode.guid = reader.GetGuid(0);
					depNode.Name = reader.GetString(1);
					depNodeCol.AddNode(depNode);
				}
				reader.Close();
			}
			catch (SqlException Ex)
			{
				throw Ex;
			}
			finally
			{
				m_cmd.Dispose();
			}
			return depNodeCol;
		}

		/// <summary>
		/// Returns the AccGroup name for the GUID, or an empty string when no group matches.
		/// </summary>
		public static string DepName(Guid g)
		{
			string s = "";
			SqlCommand m_cmd = new SqlCommand("", (SqlConnection)GetConnection());
			m_cmd.CommandType = CommandType.Text;
			m_cmd.CommandText = " SELECT Name FROM AccGroup WHERE GUID = @GUID";
			m_cmd.Parameters.AddWithValue("@GUID", g);
			try
			{
				SqlDataReader reader = m_cmd.ExecuteReader();

				if (reader.Read())
					s = reader.GetString(0);
				reader.Close();
			}
			catch (SqlException Ex)
			{
				throw Ex;
			}
			finally
			{
				m_cmd.Dispose();
			}

			return s;
		}

		/// <summary>
		/// Returns the account's ParentGUID. A NULL parent gives Guid.Empty, and a GUID with no
		/// Account row is returned unchanged. For example, an unknown G comes back as G, not
		/// Guid.Empty.
		/// </summary>
		public static Guid AccGroupGuid(Guid gEmp)
		{
			SqlCommand m_cmd = new SqlCommand("", (SqlConnection)GetConnection());
			m_cmd.CommandType = CommandType.Text;
			m_cmd.CommandText = " SELECT ParentGUID FROM Account WHERE GUID = @GUID";
			m_cmd.Parameters.AddWithValue("@GUID", gEmp);
			try
			{
				SqlDataReader reader = m_cmd.ExecuteReader();

				if (reader.Read())
					gEmp = reader.IsDBNull(0) ? Guid.Empty : reader.GetGuid(0);
				reader.Close();
			}
			catch (SqlException Ex)
			{
				throw Ex;
			}
			finally
			{
				m_cmd.Dispose();
			}

			return gEmp;
		}

		/// <summary>
		/// Self-join from child to parent: returns the parent group name of a group named deptname.
		/// Returns an empty string for a top-level group or an unknown name, and the first row read
		/// when several groups share the name.
		/// </summary>
		public static string fDepname(string deptname)
		{
			string s = "";
			SqlCommand m_cmd = new SqlCommand("", (SqlConnection)GetConnection());
			m_cmd.CommandType = CommandType.Text;
			m_cmd.CommandText = " SELECT p.Name  FROM AccGroup s, AccGroup p WHERE s.ParentGUID =p.GUID and s.name= @Name";
			m_cmd.Parameters.AddWithValue("@Name", deptname ?? "");
			try
			{
				SqlDataReader reader = m_cmd.ExecuteReader();

				if (reader.Read())
					s = reader.GetString(0);
				reader.Close();
			}
			catch (SqlException Ex)
			{
				throw Ex;
			}
			finally
			{
				m_cmd.Dispose();
			}

			return s;
		}



		#region Report Sourse
		/// <summary>
		/// Users who are admins or have the all-records flag see every type. Others see only types
		/// with a Secfunc row for the same GUID and BrowseFlag 1. The where text is appended as a
		/// SQL condition, so a null gives "where " and a failing query. Any failure returns null
		/// instead of an empty table.
		/// </summary>
		public static DataTable GetNotePayableTypesReportSources(string where)
		{
			DataTable m_result = new DataTable();

			SqlDataAdapter m_cmd = new SqlDataAdapter("", (SqlConnection)GetConnection());
			if (GetCurrentUserInfo().m_Admin || GetCurrentUserInfo().m_AllRec)
			{
				m_cmd.SelectCommand.CommandText = "select GUID, Name, LatinName, Type from NotePayableType ";
				if (where != "")
					m_cmd.SelectCommand.CommandText += "where " + where;
				m_cmd.SelectCommand.CommandText += " order by Type, Number";
			}
			else
			{
				m_cmd.SelectCommand.CommandText = "select bt.GUID, Name, LatinName, Type from NotePayableType as bt ";
				m_cmd.SelectCommand.CommandText += "INNER JOIN Secfunc AS s ON s.GUID = bt.GUID AND s.BrowseFlag = 1 ";
				if (where != "")
					m_cmd.SelectCommand.CommandText += "where " + where;
				m_cmd.SelectCommand.CommandText += " order by Type, Number";
			}

			try
			{
				m_cmd.Fill(m_result);
			}
			catch
			{
				m_result = null;
			}

			return m_result;
		}

		public static DataRow[] GetNotePayableTypesReportSources_FromCash(string where)
		{
			// Filters the cached table with DataTable.Select expression syntax, not T-SQL, and
			// sorts by Type then Number.
			return CashingData.m_NotePayableType.Select(where, "Type, Number");
		}

		public static void deleteReportSourceForCurUser()
		{
			// Clears this session's rows, keyed by @@SPID, before a new selection is inserted.
			// Errors are ignored.
			SqlCommand cmd = new SqlCommand("DELETE ReportSource WHERE SPID = @@SPID", (SqlConnection)GetConnection());

			try
			{
				cmd.ExecuteNonQuery();
			}
			catch
			{

			}
		}

		public static void InsertSelectedReportSourceForCurUser(System.Guid g)
		{
			// Adds one (session, GUID) row. The INSERT has no column list, so ReportSource must
			// have exactly these two columns in this order. Errors are ignored.
			SqlCommand cmd = new SqlCommand("INSERT INTO ReportSource SELECT @@SPID, @GUID", (SqlConnection)GetConnection());
			cmd.Parameters.Add(new SqlParameter("@GUID", g));
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch
			{

			}
		}
		#endregion
	}

}
