/*
 * Reads and writes group-based access rights kept as 64-bit bitmasks in SQL Server. Each group row
 * in Users (Type = 2) carries a Flag bit pattern. A user's effective flag is the OR of the flags
 * of its groups, found through usergroup. A Security row keyed by a record's GUID holds Browse,
 * Delete and Update masks, and a right holds when the AND of the user's flag and the mask is
 * non-zero. Some methods set bits and others clear them, and the list methods return DataSets
 * whose masks are ANDed with a chosen group flag in SQL; per-user function rights come from
 * SecFunc, read live or from CashingData.m_SecFunc.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
	/// <summary>
	/// GetCurrentUserInfo, called unqualified throughout, supplies the signed-in user's m_Guid,
	/// m_Flag, m_AllRec and m_Admin, which decide every bypass and bit test below.
	/// </summary>
	public class Security :BaseClass
	{
		/// <summary>
		/// Result of GetSecOfRec. All three fields start false and are set true only when the
		/// user's flag shares a bit with the matching Security mask, or when m_AllRec is set.
		/// </summary>
		public class RecSecurity
		{
			public bool m_Browse;
			public bool m_Delete ;
			public bool m_Update;
			public RecSecurity(){}
		}
		/// <summary>
		/// Result of the GetSecOfFunc variants. Browse through Post map one-to-one to SecFunc
		/// columns, m_ReadPrice comes from Ext1Flag, and the last two fields come from single bits
		/// of Ext2Flag.
		/// </summary>
		public class RecSecFunc
		{
			public bool m_Browse;
			public bool m_Insert;
			public bool m_Update;
			public bool m_Delete ;
			public bool m_GenEntry ;
			public bool m_Post;
			public bool m_ReadPrice;
			/// <summary>
			/// Set from bit 0x1 of Ext2Flag, so an Ext2Flag of 3 grants both this and
			/// m_ChangeItemDisc.
			/// </summary>
			public bool m_ChangePrice;
			// 2=  Ext2Flag & 2
			public bool m_ChangeItemDisc;
			public RecSecFunc(){}
		}
		/// <summary>
		/// Builds one row per group (Users with Type = 2, ordered by number), showing whether that
		/// group holds each of the three rights on the record identified by guid. It first reads
		/// the record's Security masks and then tests each group's Flag against them. The column
		/// names BrowesFlage, DeleteFlage and UpdateFlage are spelled exactly as callers must index
		/// them.
		/// </summary>
		public static System.Data.DataTable GetTableScurity(Guid guid)
		{
			DataTable table = new DataTable();
			table.Columns.Add("Guid",typeof(System.Guid));
			table.Columns.Add("Groupname");
			table.Columns.Add("BrowesFlage",typeof(System.Boolean));
			table.Columns.Add("DeleteFlage",typeof(System.Boolean));
			table.Columns.Add("UpdateFlage",typeof(System.Boolean));
			table.Columns.Add("Flag",typeof(System.Int64));

			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlConnection connection1 = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			SqlCommand command1 = new SqlCommand("",connection1);
			command.CommandText = "select Guid, firstname, Flag From Users Where Type = 2 order by number ASC";
			// This is the record's own Security row, read before the group list so that the three
			// masks are known when each group row is built.
			command1.CommandText = "select * from Security where guid='"+guid.ToString()+"'";
			long BrowseFlag = 0;
			long DeleteFlag = 0;
			long UpdateFlag = 0;
			SqlDataReader dataReader = null;
			SqlDataReader dataReader1 = null;
			try
			{
				dataReader=command1.ExecuteReader();
				// If several rows match, the last one read wins. If none match, all three masks
				// stay 0 and every group shows false for every right.
				while(dataReader.Read())
				{
					BrowseFlag =Convert.ToInt64(dataReader["BrowseFlag"]);
					DeleteFlag =Convert.ToInt64(dataReader["DeleteFlag"]);
					UpdateFlag =Convert.ToInt64(dataReader["UpdateFlag"]);
				}
			}
			catch(Exception exception)
			{
				throw exception;
			}
			finally
			{
				dataReader.Close();
			}
			try
			{
				dataReader1=command.ExecuteReader();
				while(dataReader1.Read())
				{
					DataRow row = table.NewRow();
					row["Guid"] = dataReader1["guid"];
					row["Groupname"] = dataReader1["firstname"];
					row["Flag"] = dataReader1["Flag"];
					// For example, a group with Flag 4 and a BrowseFlag mask of 6 gives 4 & 6 = 4,
					// which is non-zero, so the group is shown as able to browse. With a mask of 3
					// the result is 0 and the group shows false.
					if((Convert.ToInt64(dataReader1["Flag"])&BrowseFlag)!=0)
					{
						row["BrowesFlage"] = true;
					}
					else
					{
						row["BrowesFlage"] = false;
					}
					if((Convert.ToInt64(dataReader1["Flag"])&DeleteFlag)!=0)
					{
						row["DeleteFlage"] = true;
					}
					else
					{
						row["DeleteFlage"] = false;
					}
					if((Convert.ToInt64(dataReader1["Flag"])&UpdateFlag)!=0)
					{
						row["UpdateFlage"] = true;
					}
					else
					{
						row["UpdateFlage"] = false;
					}
					table.Rows.Add(row);
				}
				return table;
			}
			catch(Exception exc)
			{
				throw exc;
			}
			finally
			{
				dataReader1.Close();
			}
		}
		/// <summary>
		/// Zeroes all three masks of one record's Security row. SaveTableScurity only ORs bits in,
		/// so this is how every group right on a record is revoked before the rights are re-added.
		/// A record with no Security row is left without one.
		/// </summary>
		public static void SetFlageToZero(Guid guid)
		{
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			command.CommandText = "update Security SET BrowseFlag =0, UpdateFlag =0 ,DeleteFlag=0 where guid='"+guid.ToString()+"'";
			command.ExecuteNonQuery();
		}

		/// <summary>
		/// Grants the group identified by Groupguid each checked right on the record guid, by ORing
		/// the group's Flag into the matching mask. Unchecked rights OR in 0, so bits granted
		/// earlier survive. Callers wanting an exact rebuild clear the masks first. Returns false
		/// when either statement throws.
		/// </summary>
		public static bool SaveTableScurity(Guid guid,Guid Groupguid,bool Browes,bool Update,bool Delete)
		{
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			long BrowseFlag = 0;
			long DeleteFlag = 0;
			long UpdateFlag = 0;
			command.CommandText = "select Flag From Users Where Type=2 and guid='"+Groupguid+"'";
			try
			{
				// When no group row matches, ExecuteScalar yields null and Convert.ToInt64 turns
				// that into 0. The update then ORs zeros, changing nothing, and the method still
				// returns true.
				long Flag  = Convert.ToInt64(command.ExecuteScalar());
				if(Browes)
				{
					BrowseFlag = Flag;
				}
				if(Update)
				{
					UpdateFlag = Flag;
				}
				if(Delete)
				{
					DeleteFlag = Flag;
				}
				// For example, with the group Flag 8, Browes true and Delete false, a row with
				// BrowseFlag 2 becomes 10 and DeleteFlag keeps its old value. The UPDATE touches
				// nothing if the record has no Security row.
				command.CommandText = "update Security SET BrowseFlag = BrowseFlag |"+BrowseFlag+",UpdateFlag = UpdateFlag |"+Convert.ToInt64(UpdateFlag)+" ,DeleteFlag = DeleteFlag|"+ Convert.ToInt64(DeleteFlag)+" WHERE GUID = '"+guid+"'";
				command.ExecuteNonQuery();
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Writes one user's function rights for the item guid through the stored procedure
		/// prcSecFunc_UpdateInsert. The flags are passed as typed parameters. Any database error is
		/// rethrown, so true is the only value actually returned.
		/// </summary>
		public static bool InsertFuncScurity(Guid guid,Guid UserGUID, Int64 BrowseFlag
												, Int64 InsertFlag, Int64 UpdateFlag
												, Int64 DeleteFlag, Int64 GenEntryFlag
												, Int64 PostFlag,Int64 Ext1Flag
												, Int64 Ext2Flag)
		{
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			command.CommandText = "prcSecFunc_UpdateInsert";
			command.CommandType = CommandType.StoredProcedure;
			command.Parameters.Add(new SqlParameter("@GUID",guid));
			command.Parameters.Add(new SqlParameter("@UserGUID",UserGUID));
			command.Parameters.Add(new SqlParameter("@BrowseFlag",BrowseFlag));
			command.Parameters.Add(new SqlParameter("@InsertFlag",InsertFlag));
			command.Parameters.Add(new SqlParameter("@UpdateFlag",UpdateFlag));
			command.Parameters.Add(new SqlParameter("@DeleteFlag",DeleteFlag));
			command.Parameters.Add(new SqlParameter("@GenEntryFlag",GenEntryFlag));
			command.Parameters.Add(new SqlParameter("@PostFlag",PostFlag));
			// Ext3Flag through Ext9Flag are always sent as 0, so this call stores zero in those
			// slots for the row it writes.
			Int64 tmp = 0;
			command.Parameters.Add(new SqlParameter("@Ext1Flag",Ext1Flag));
			command.Parameters.Add(new SqlParameter("@Ext2Flag",Ext2Flag));
			command.Parameters.Add(new SqlParameter("@Ext3Flag",tmp));
			command.Parameters.Add(new SqlParameter("@Ext4Flag",tmp));
			command.Parameters.Add(new SqlParameter("@Ext5Flag",tmp));
			command.Parameters.Add(new SqlParameter("@Ext6Flag",tmp));
			command.Parameters.Add(new SqlParameter("@Ext7Flag",tmp));
			command.Parameters.Add(new SqlParameter("@Ext8Flag",tmp));
			command.Parameters.Add(new SqlParameter("@Ext9Flag",tmp));
			try
			{
				command.ExecuteNonQuery();
				return true;
			}
			catch(Exception exc)
			{
				throw exc;
			}
		}
		/// <summary>
		/// Sets the three masks of a record's Security row in one batch. IF EXISTS decides between
		/// overwriting the existing row and inserting a new one. Unlike SaveTableScurity, the
		/// values replace the masks instead of being ORed in.
		/// </summary>
		public static bool InsertCardScurity(Guid guid, Int64 BrowseGroupsFlag,Int64 UpdateGroupsFlag, Int64 DeleteGroupsFlag)
		{
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			command.CommandText ="If Exists (SELECT GUID FROM Security WHERE GUID = '"+guid.ToString()+"')";
			command.CommandText += " UPDATE Security SET BrowseFlag = "+BrowseGroupsFlag.ToString() +", DeleteFlag = "+DeleteGroupsFlag.ToString()+ ", UpdateFlag = "+UpdateGroupsFlag.ToString()+" WHERE GUID = '"+guid.ToString()+"'";
			// The INSERT names no columns, so it relies on the Security column order GUID,
			// BrowseFlag, DeleteFlag, UpdateFlag. This is the same order in which GetSecOfRec
			// reads ordinals 1 to 3.
			command.CommandText += " ELSE INSERT INTO Security Values('"+guid.ToString()+"', "+BrowseGroupsFlag.ToString()+", "+DeleteGroupsFlag.ToString()+", "+UpdateGroupsFlag.ToString()+")";
			try
			{
				command.ExecuteNonQuery();
				return true;
			}
			catch(Exception exc)
			{
				throw exc;
			}
		}
		/// <summary>
		/// Returns the current user's combined rights on the record Guid as three numbers, indexed
		/// 0 = browse, 1 = update, 2 = delete. Note that this differs from the Browse/Delete/Update
		/// order of the Security columns. A non-zero value means allowed. Users with m_AllRec get 1
		/// in every slot without any query.
		/// </summary>
		public static Int64[] GetPrivOfGroupUser(Guid Guid)
		{
			Int64[] PremRetFlags = new Int64[3];
			Int64[] GrpListFlags = new Int64[21];
			Int64[,] FinalPremFlags = new Int64[20,3];			//usd to store the securities of the groups that user belong ro

			if(!GetCurrentUserInfo().m_AllRec)
			{
				SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
				SqlCommand command = new SqlCommand("",connection);
				SqlCommand command2 = new SqlCommand("",(SqlConnection)BaseClass.GetConnection());
				//this is to get all the groups which this user belong to
                command.CommandText = "select u.firstname,u.flag Flag ,ug.groupguid from usergroup as ug  inner Join users as u on  ug.groupguid=u.guid where ug.userguid ='"+GetCurrentUserInfo().m_Guid+"'Order By u.flag";
				int iCount = 0;
				SqlDataReader dataReaderG = command.ExecuteReader();
				while (dataReaderG.Read())
				{
					// Ordinal 1 is the group's flag column. Each group's flag is kept in read
					// order, and iCount ends as the number of groups found.
					GrpListFlags[iCount] = Convert.ToInt64(dataReaderG.GetValue(1));
					iCount = iCount + 1;
				}
				dataReaderG.Close();
				//this is to get the securities of each group user belong to
				command2.CommandText = "select * from Security where guid='" + Guid + "'";
				SqlDataReader dataReaderP = command2.ExecuteReader();
				while (dataReaderP.Read())
				{
					// Each group's flag is ANDed with each mask. If the record has no Security
					// row, the loop never runs and every FinalPremFlags entry stays 0.
					for(int i =0; i < iCount; i ++)
					{
						FinalPremFlags[i,0] = GrpListFlags[i] & Convert.ToInt64(dataReaderP["BrowseFlag"]);
						FinalPremFlags[i,1] = GrpListFlags[i] & Convert.ToInt64(dataReaderP["UpdateFlag"]);
						FinalPremFlags[i,2] = GrpListFlags[i] & Convert.ToInt64(dataReaderP["DeleteFlag"]);
					}
				}
				dataReaderP.Close();
				//this to nitify whether to Allow or Deny Process based on securities of more than one Group
				PremRetFlags[0] = 0;
				PremRetFlags[1] = 0;
				PremRetFlags[2] = 0;
				// The group results are ORed together, so one group holding a right is enough.
				// Example: groups 1 and 4 with BrowseFlag 5, UpdateFlag 2 and DeleteFlag 0 give
				// browse 1|4 = 5, update 0 and delete 0, so the result is [5, 0, 0].
				for(int i =0; i < iCount; i ++)
				{
					PremRetFlags[0] = FinalPremFlags[i,0] | PremRetFlags[0];
					PremRetFlags[1] = FinalPremFlags[i,1] | PremRetFlags[1];
					PremRetFlags[2] = FinalPremFlags[i,2] | PremRetFlags[2];
				}
			}
			else // if admin
			{
				// Users with m_AllRec get 1 for each right. Callers test for non-zero, not for a
				// particular bit pattern.
				PremRetFlags[0] = 1;
				PremRetFlags[1] = 1;
				PremRetFlags[2] = 1;
			}
			return PremRetFlags;
		}
		/// <summary>
		/// ORs together the flags of every group the given user belongs to. For example, groups
		/// with flags 2 and 8 give 10, and a user in no group gets 0. The ORDER BY does not change
		/// the result.
		/// </summary>
		public static Int64 GetUserFlag(System.Guid userGuid)
		{
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			SqlCommand command2 = new SqlCommand("",(SqlConnection)BaseClass.GetConnection());
			//this is to get all the groups which this user belong to
			command.CommandText = "SELECT g.flag AS Flag FROM usergroup as ug  inner Join users as g on  ug.groupGUID = g.guid where ug.userguid = '"+userGuid.ToString() +"' Order By g.flag";
			SqlDataReader dataReaderG = command.ExecuteReader();
			Int64 userFlag=0;
			while (dataReaderG.Read())
			{
				userFlag |= Convert.ToInt64(dataReaderG.GetValue(0));
			}
			dataReaderG.Close();
			return userFlag;
		}
		/// <summary>
		/// Returns two tables for the children of parentDeptGUID: table 0 holds AccGroup rows and
		/// table 1 holds Account rows. Each row's three masks are ANDed with groupFlag in SQL.
		/// OPtLang true selects Name, otherwise LatinName is returned under the alias Name.
		/// </summary>
		public static DataSet GetDepAndEmpListOfDep(Boolean OPtLang,long groupFlag,Guid parentDeptGUID)
		{
			DataSet ds = new DataSet();
			DataTable depTable = new DataTable();
			DataTable empTable = new DataTable();
			System.Data.SqlClient.SqlDataAdapter dataAdapter = new SqlDataAdapter();
			string SQLSTR; 
			if(OPtLang)
			{
				// The LEFT JOIN keeps items that have no Security row. For those items the masks
				// come back as DBNull rather than 0. Otherwise a non-zero mask means groupFlag
				// holds that right.
				SQLSTR = "SELECT d.Guid, Name AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR = SQLSTR + " from AccGroup AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = '" + parentDeptGUID.ToString() + "' ORDER BY Number";
			}
			else
			{
				SQLSTR = "SELECT d.Guid, LatinName AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR = SQLSTR + " from AccGroup AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = '" + parentDeptGUID.ToString() + "' ORDER BY Number";
			}
			dataAdapter.SelectCommand = new SqlCommand( SQLSTR, (SqlConnection)BaseClass.GetConnection());
			dataAdapter.SelectCommand.CommandType = CommandType.Text;
			dataAdapter.Fill(depTable);  
			ds.Tables.Add(depTable);

			// The second query uses the same mask logic against Account, filtered by the same
			// parent GUID. Its results go into the second table.
			if(OPtLang)
			{
				SQLSTR = "SELECT e.Guid, Name AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR = SQLSTR + " from Account AS e LEFT JOIN Security AS s ON s.GUID = e.GUID WHERE ParentGUID = '" + parentDeptGUID.ToString() + "' ORDER BY Number";
			}
			else
			{
				SQLSTR = "SELECT e.Guid, LatinName AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR = SQLSTR + " from Account AS e LEFT JOIN Security AS s ON s.GUID = e.GUID WHERE ParentGUID = '" + parentDeptGUID.ToString() + "' ORDER BY Number";
			}
			dataAdapter.SelectCommand = new SqlCommand( SQLSTR, (SqlConnection)BaseClass.GetConnection());
			dataAdapter.SelectCommand.CommandType = CommandType.Text;
			dataAdapter.Fill(empTable);  
			ds.Tables.Add(empTable);
			return ds;
		}
		/// <summary>
		/// Despite the method's name, it returns a single table of MatGroup children of
		/// parentGroupGUID. The masks are ANDed with groupFlag, and the Number column is included
		/// alongside DISTINCT.
		/// </summary>
		public static DataSet GetGroupAndMatListOfGroup(Boolean OPtLang,long groupFlag,Guid parentGroupGUID)
		{
			DataSet ds = new DataSet();
			DataTable groupTable = new DataTable();
			DataTable MatTable = new DataTable();
			System.Data.SqlClient.SqlDataAdapter dataAdapter = new SqlDataAdapter();
			string SQLSTR; 
			if(OPtLang)
			{
				SQLSTR = "SELECT distinct Number, d.Guid, Name AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR = SQLSTR + " from MatGroup AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = '" + parentGroupGUID.ToString() + "' ORDER BY Number";
			}
			else
			{
				SQLSTR = "SELECT distinct Number, d.Guid, LatinName AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR = SQLSTR + " from MatGroup AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = '" + parentGroupGUID.ToString() + "' ORDER BY Number";
			}
			dataAdapter.SelectCommand = new SqlCommand( SQLSTR, (SqlConnection)BaseClass.GetConnection());
			dataAdapter.SelectCommand.CommandType = CommandType.Text;
			dataAdapter.Fill(groupTable);  
			ds.Tables.Add(groupTable);
			return ds;
		}

		/// <summary>
		/// Returns one table of CostCenter children of parentGUID. Each row's masks are ANDed with
		/// groupFlag, with NULL masks for items that have no Security row.
		/// </summary>
		public static DataSet GetCostCenterListOfCostCenter(Boolean OPtLang,long groupFlag,Guid parentGUID)
		{
			DataSet ds = new DataSet();
			DataTable costTable = new DataTable();
			System.Data.SqlClient.SqlDataAdapter dataAdapter = new SqlDataAdapter();
			string SQLSTR; 
			if(OPtLang)
			{
				SQLSTR = "SELECT d.Guid, Name AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR = SQLSTR + " from CostCenter AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = '" + parentGUID.ToString() + "' ORDER BY Number";
			}
			else
			{
				SQLSTR = "SELECT d.Guid, LatinName AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR = SQLSTR + " from CostCenter AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = '" + parentGUID.ToString() + "' ORDER BY Number";
			}
			dataAdapter.SelectCommand = new SqlCommand( SQLSTR, (SqlConnection)BaseClass.GetConnection());
			dataAdapter.SelectCommand.CommandType = CommandType.Text;
			dataAdapter.Fill(costTable);  
			ds.Tables.Add(costTable);
			return ds;
		}

		/// <summary>
		/// Returns one table of Store children of parentGUID. The mask and name rules are the same
		/// as in the other list methods.
		/// </summary>
		public static DataSet GetStoreListOfCostCenter(Boolean OPtLang,Int64 groupFlag,Guid parentGUID)
		{
			DataSet ds = new DataSet();
			DataTable storeTable = new DataTable();
			System.Data.SqlClient.SqlDataAdapter dataAdapter = new SqlDataAdapter();
			string SQLSTR; 
			if(OPtLang)
			{
				SQLSTR = "SELECT d.Guid, Name AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR = SQLSTR + " from Store AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = '" + parentGUID.ToString() + "' ORDER BY Number";
			}
			else
			{
				SQLSTR = "SELECT d.Guid, LatinName AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR = SQLSTR + " from Store AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = '" + parentGUID.ToString() + "' ORDER BY Number";
			}
			dataAdapter.SelectCommand = new SqlCommand( SQLSTR, (SqlConnection)BaseClass.GetConnection());
			dataAdapter.SelectCommand.CommandType = CommandType.Text;
			dataAdapter.Fill(storeTable);  
			ds.Tables.Add(storeTable);
			return ds;
		}

  /// <summary>
  /// Returns six tables in a fixed order: AccGroup roots, MatGroup roots, CostCenter roots, Store
  /// roots, all BillType rows and all EntryType rows. Every row carries masks ANDed with groupFlag.
  /// The DataTable variable names do not match their contents; callers must rely on position in the
  /// DataSet.
  /// </summary>
  public static DataSet GetAllItemGuid_Name(Boolean OPtLang,Int64 groupFlag)
  {
   DataSet idGuidOr_Name = new DataSet();
   DataTable DepTable = new DataTable();
   DataTable EmployeeTable = new DataTable();
   DataTable GroupTable = new DataTable();
   DataTable MaterialGroup = new DataTable();
   DataTable CostCenter = new DataTable();
   DataTable MainCurrencyGuid = new DataTable();
   DataTable ItemGroup  = new DataTable();
   string SQLSTR_dep;
   string SQLSTR_group;
   string SQLSTR_accm;
   string SQLSTR_mat;
      string SQLSTR_cost;
   string SQLSTR_store;
   if(OPtLang)
   {
    SQLSTR_dep = "SELECT d.Guid, Name AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag" ;
    // Rows whose ParentGUID equals 0x00 are the top-level items. The child-list methods above
    // fetch their descendants one level at a time.
    SQLSTR_dep = SQLSTR_dep + " from AccGroup AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = 0x00 ORDER BY Number";
    
    SQLSTR_group = "SELECT distinct Number, re.Guid,Name Name, BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag" ;
    SQLSTR_group = SQLSTR_group + " from MatGroup as re LEFT JOIN Security AS s ON s.GUID = re.GUID WHERE ParentGUID = 0x00  ORDER BY Number";
    
    SQLSTR_accm =  "SELECT pe.Guid,Name Name ,BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag" ;
    SQLSTR_accm = SQLSTR_accm + " from CostCenter as pe LEFT JOIN Security AS s ON s.GUID = pe.GUID WHERE ParentGUID = 0x00  ORDER BY Number";
    
    SQLSTR_mat = "SELECT att.Guid,Name Name ,BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag" ;
				SQLSTR_mat= SQLSTR_mat + " from Store as att LEFT JOIN Security AS s ON s.GUID = att.GUID WHERE ParentGUID = 0x00  ORDER BY Number";
      
				SQLSTR_store = "SELECT ts.Guid,Name Name ,BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag" ;
				// With OPtLang true, BillType rows are ordered by Type then Number. The LatinName
				// branch orders them by Number alone, so row order differs between languages.
				SQLSTR_store = SQLSTR_store + " from BillType as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Type, Number";
				SQLSTR_cost = "SELECT ts.Guid, Name Name ,BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag" ;
				SQLSTR_cost = SQLSTR_cost + " from EntryType as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Number";
   }
   else
   {
    SQLSTR_dep = "SELECT d.Guid, LatinName AS Name , BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
    SQLSTR_dep = SQLSTR_dep + " from AccGroup AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = 0x00 ORDER BY Number";
    SQLSTR_group = "SELECT distinct Number, re.Guid,LatinName Name, BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
    SQLSTR_group = SQLSTR_group + " from MatGroup as re LEFT JOIN Security AS s ON s.GUID = re.GUID WHERE ParentGUID = 0x00  ORDER BY Number";
    
    SQLSTR_accm = "SELECT pe.Guid,LatinName Name ,BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR_accm= SQLSTR_accm + " from CostCenter as pe LEFT JOIN Security AS s ON s.GUID = pe.GUID WHERE ParentGUID = 0x00  ORDER BY Number";
    SQLSTR_mat = "SELECT att.Guid,LatinName Name ,BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR_mat= SQLSTR_mat + " from Store as att LEFT JOIN Security AS s ON s.GUID = att.GUID WHERE ParentGUID = 0x00  ORDER BY Number";
				SQLSTR_store = "SELECT ts.Guid,LatinName Name ,BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR_store = SQLSTR_store + " from BillType as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Number";
				SQLSTR_cost = "SELECT ts.Guid, LatinName Name ,BrowseFlag &" + groupFlag.ToString() + " AS BrowseFlag, DeleteFlag & " + groupFlag.ToString() + " AS DeleteFlag, UpdateFlag & " + groupFlag.ToString() + " AS UpdateFlag";
				SQLSTR_cost = SQLSTR_cost + " from EntryType as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Number";
   }
            // One adapter is reused, and each Fill gets a fresh command. The add order here fixes
            // the table index callers see.
            System.Data.SqlClient.SqlDataAdapter dataAdapter = new SqlDataAdapter();
            dataAdapter.SelectCommand = new SqlCommand(  SQLSTR_dep, (SqlConnection)BaseClass.GetConnection());
   dataAdapter.SelectCommand.CommandType = CommandType.Text;
   dataAdapter.Fill(DepTable);  
   idGuidOr_Name.Tables.Add(DepTable);
            
   dataAdapter.SelectCommand = new SqlCommand( SQLSTR_group , (SqlConnection)BaseClass.GetConnection());
   dataAdapter.SelectCommand.CommandType = CommandType.Text;
   dataAdapter.Fill(GroupTable);  
   idGuidOr_Name.Tables.Add(GroupTable);

   dataAdapter.SelectCommand = new SqlCommand( SQLSTR_accm , (SqlConnection)BaseClass.GetConnection());
   dataAdapter.SelectCommand.CommandType = CommandType.Text;
   dataAdapter.Fill(MaterialGroup);  
   idGuidOr_Name.Tables.Add(MaterialGroup);
                  
   dataAdapter.SelectCommand = new SqlCommand( SQLSTR_mat, (SqlConnection)BaseClass.GetConnection());
   dataAdapter.SelectCommand.CommandType = CommandType.Text;
   dataAdapter.Fill(CostCenter);  
   idGuidOr_Name.Tables.Add(CostCenter);

   dataAdapter.SelectCommand = new SqlCommand( SQLSTR_store, (SqlConnection)BaseClass.GetConnection());
   dataAdapter.SelectCommand.CommandType = CommandType.Text;
   dataAdapter.Fill(MainCurrencyGuid);  
   idGuidOr_Name.Tables.Add(MainCurrencyGuid);

   dataAdapter.SelectCommand = new SqlCommand( SQLSTR_cost, (SqlConnection)BaseClass.GetConnection());
   dataAdapter.SelectCommand.CommandType = CommandType.Text;
   dataAdapter.Fill(ItemGroup);  
   idGuidOr_Name.Tables.Add(ItemGroup);
   return idGuidOr_Name;
  }

		/// <summary>
		/// Removes the group's bits from all three masks of one record's Security row. Example:
		/// with Flag 4 and BrowseFlag 6, the result is 6 &amp; ~4 = 2. Bits of other groups stay
		/// untouched. Any error is swallowed.
		/// </summary>
		public static void SetZeroFlagOFOneGroup(Guid CardGuid, Int64 Flag, bool BCheck, bool UCheck, bool DCheck)
		{
			string Browse="BrowseFlag = BrowseFlag";
			string Update="UpdateFlag = UpdateFlag";
			string Delete="DeleteFlag = DeleteFlag";
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			try
			{
				// ~Flag is computed in C# and written as a signed decimal. For Flag 4 that is -5,
				// and SQL's bigint AND with -5 clears only bit 4.
				Browse = "BrowseFlag = BrowseFlag & "+~Flag;
				Update = "UpdateFlag = UpdateFlag & "+~Flag;
				Delete = "DeleteFlag = DeleteFlag & " +~Flag;
				command.CommandText = "update Security SET "+Browse+" , "+Update+" , "+Delete+" WHERE GUID = '"+ CardGuid.ToString() + "'";
				command.ExecuteNonQuery();
			}
			catch {}
		}
		/// <summary>
		/// Creates a Security row for a new record in which all three masks equal the OR of the
		/// current user's group flags. This grants the creator's own groups full rights. Failures,
		/// including a failing insert, are swallowed.
		/// </summary>
		public static void SaveDefaultPrivOfGroup(Guid Guid)
		{
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			command.CommandText = "select u.flag Flag ,ug.groupguid from usergroup as ug  inner Join users as u on  ug.groupguid=u.guid where ug.userguid ='"+GetCurrentUserInfo().m_Guid+"'Order By u.flag";
			int iCount = 0;
			long defaultFlag = 0;
			long[] GrpListFlags = new Int64[21];
			try
			{
				SqlDataReader dataReaderG = command.ExecuteReader();
				while (dataReaderG.Read())
				{
					GrpListFlags[iCount] = Convert.ToInt64(dataReaderG.GetValue(0));
					iCount = iCount + 1;
				}
				dataReaderG.Close();
				// For example, groups with flags 1 and 4 give defaultFlag 5, so the row is
				// inserted as (Guid, 5, 5, 5).
				for(int i = 0;i < iCount;i++)
				{
					defaultFlag |= GrpListFlags[i];
				}
				// The positional insert follows the GUID, BrowseFlag, DeleteFlag, UpdateFlag
				// order. It writes the same value three times, so the order does not matter here.
				command.CommandText = "insert into Security values ('"+Guid+"',"+defaultFlag+","+defaultFlag+","+defaultFlag+")";
				command.ExecuteNonQuery();
			}
			catch{}
		}
		/// <summary>
		/// Deletes a record's Security row inside a transaction opened on the connection that
		/// GetConnection returns.
		/// </summary>
		public static void DeletePrivFromSecurity(Guid Guid)
		{
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			SqlTransaction transaction;
			transaction = connection.BeginTransaction();
			command.Transaction = transaction;
            try
			{
				command.CommandText = "Delete  Security where guid ='"+Guid+"'";
				command.ExecuteNonQuery();
				transaction.Commit();
			}
			catch 
			{
				// On failure the delete is rolled back and the exception is discarded, so callers
				// cannot tell whether the row was removed.
				transaction.Rollback();
			}
		}
		public static void SaveUserFlag(Guid UserGuid,Guid GroupGuid,bool Check)
		{
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			command.CommandText = "select Flag From Users Where Type=2 and guid='"+GroupGuid+"'";
			try
			{
				// An unknown group yields Flag 0. Both updates then leave the user's Flag
				// unchanged. Only rows with Type = 1 are updated.
				long Flag  = Convert.ToInt64(command.ExecuteScalar());
				// The first update clears the group's bit(s) on the user's Flag. When Check is false
				// the same clearing update runs a second time below, leaving the bits cleared. When
				// Check is true the OR sets them.
				command.CommandText = "Update Users set Flag = Flag & ~"+Flag+" Where Type=1 and guid='"+UserGuid+"'";
				command.ExecuteNonQuery();
				if(Check)
				{
					command.CommandText = "Update Users set Flag = Flag |"+Flag+" Where Type=1 and guid='"+UserGuid+"'";
					
				}
				// This runs whichever command text is current: the OR update when Check is true,
				// or the clearing update a second time otherwise.
				command.ExecuteNonQuery();
			}
			catch
			{}

		}
		/// <summary>
		/// Lists the employees whose departmentguid is DepGuid, ordered by number. Unlike the
		/// Boolean methods, here only OptLang == 1 selects name; any other value selects latinname.
		/// </summary>
		public static DataTable GetEmpOfDep(Guid DepGuid,int OptLang)
		{
			DataTable table = new DataTable();
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			if(OptLang == 1)
			{
				command.CommandText = "select guid ,name name  from employee where departmentguid ='"+DepGuid+"' order by number ASC";
			}
			else
			{
				command.CommandText = "select guid ,latinname name  from employee where departmentguid ='"+DepGuid+"' order by number ASC";	
			}
			SqlDataAdapter da = new SqlDataAdapter(command);
			da.Fill(table);
			return table;
		}
		/// <summary>
		/// Lists the direct children of DepParentGuid in DepartmentHierarchy. The OptLang rule is
		/// the same as in GetEmpOfDep, and no order is imposed.
		/// </summary>
		public static DataTable GetChildOfDep(Guid DepParentGuid,int OptLang)
		{
			DataTable table = new DataTable();
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			if(OptLang==1)
			{
				command.CommandText = "select guid , name name from DepartmentHierarchy where Parentguid='"+DepParentGuid+"'";

			}
			else
			{
				command.CommandText = "select guid , latinname name from DepartmentHierarchy where Parentguid='"+DepParentGuid+"'";
			}
			SqlDataAdapter da = new SqlDataAdapter(command);
			da.Fill(table);
			return table;
		}
		/// <summary>
		/// Hands one record's per-right check flags for group Gflag to prcPrivOfGroup_UpdateInsert.
		/// The procedure decides how the masks change, and database errors are rethrown to the
		/// caller.
		/// </summary>
		public static void SavePrivOfOneGroup(Guid CardGuid, Int64 Gflag, bool BCheck, bool UCheck, bool DCheck)
		{
			// An empty CardGuid returns at once, without touching the database.
			if(CardGuid == Guid.Empty)
				return;
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("prcPrivOfGroup_UpdateInsert",connection);
			command.CommandType = CommandType.StoredProcedure;
			command.Parameters.AddWithValue("GUID",CardGuid);
			command.Parameters.AddWithValue("@Gflag",Gflag);
			command.Parameters.AddWithValue("@BCheck",BCheck);
			command.Parameters.AddWithValue("@UCheck",UCheck);
			command.Parameters.AddWithValue("@DCheck",DCheck);
			try
			{
				command.ExecuteNonQuery();
			}
			catch(Exception exc)
			{
				throw exc;
			}

		}
		/// <summary>
		/// The batch form of SavePrivOfOneGroup. It sends the whole SecurityTable in a single call
		/// for group Gflag.
		/// </summary>
		public static void SavePrivOfOneGroup_Fast( Int64 Gflag,DataTable SecurityTable)
		{
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("prcPrivOfGroup_UpdateInsert_Fast",connection);
			command.CommandType = CommandType.StoredProcedure;
			command.Parameters.AddWithValue("@Gflag",Gflag);
			// SqlDbType.Structured makes this a table-valued parameter. The DataTable's columns
			// must therefore match, in order and type, the table type the procedure declares.
			SqlParameter param = new SqlParameter("@SecurityTbl",SecurityTable);
			param.SqlDbType = SqlDbType.Structured;
			command.Parameters.Add(param); 
			try
			{
				command.ExecuteNonQuery();
			}
			catch(Exception exc)
			{
				throw exc;
			}

		}
		/// <summary>
		/// Asks prcSecGroup_GetNewFlag for a group flag. It returns 0 when the procedure yields no
		/// row, and errors from ExecuteReader propagate.
		/// </summary>
		public static Int64 GetNewFlagForGroup()
		{
			Int64 Flag=0;
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("prcSecGroup_GetNewFlag",connection);
			command.CommandType = CommandType.StoredProcedure;
			SqlDataReader dataReader = null;
			try
			{
				dataReader = command.ExecuteReader();
				// GetInt64 requires the first column to be bigint and non-null; only the first row
				// is read.
				if(dataReader.Read())
					Flag = dataReader.GetInt64(0);
			}
			catch(Exception exc)
			{
				throw exc;
			}
			finally
			{
				dataReader.Close();
			}
			return Flag;
		}
		/// <summary>
		/// Decides the current user's three rights on one record by testing the user's m_Flag
		/// against the record's Security masks. Users with m_AllRec get all three without a query.
		/// A record with no Security row leaves every right false.
		/// </summary>
		public static RecSecurity GetSecOfRec(Guid recGUID)
		{
			RecSecurity sec = new RecSecurity();
			if(GetCurrentUserInfo().m_AllRec)
			{
				sec.m_Browse = true;
				sec.m_Delete = true;
				sec.m_Update = true;
				return sec;
			}
			SqlCommand command= new SqlCommand("",(SqlConnection)BaseClass.GetConnection());
			command.CommandType =CommandType.Text;
			command.CommandText="SELECT * FROM Security WHERE GUID ='"+recGUID.ToString()+"'";
			try
			{
				SqlDataReader dataReader = command.ExecuteReader();
				if(dataReader.Read())
				{
					// Ordinals 1, 2 and 3 follow the table order BrowseFlag, DeleteFlag,
					// UpdateFlag that InsertCardScurity writes. Reordering the Security columns
					// would swap rights here.
					Int64 BrowseGroupsFlag = dataReader.GetInt64(1);
					Int64 DeleteGroupsFlag = dataReader.GetInt64(2);
					Int64 UpdateGroupsFlag = dataReader.GetInt64(3);
					// For example, a user flag of 5 with BrowseGroupsFlag 4 gives 4, so browse is
					// granted. With DeleteGroupsFlag 2 the result is 0, so delete is denied.
					if((GetCurrentUserInfo().m_Flag & BrowseGroupsFlag) != 0) 
						sec.m_Browse = true;
					if((GetCurrentUserInfo().m_Flag & DeleteGroupsFlag) != 0) 
						sec.m_Delete = true;
					if((GetCurrentUserInfo().m_Flag & UpdateGroupsFlag) != 0)
						sec.m_Update = true;
				}
				dataReader.Close();
			}
			catch(SqlException exc)
			{
				throw exc;
			}
			finally
			{
				command.Dispose();
			}
			return sec;
		}
		/// <summary>
		/// Reads the current user's function rights for item recGUID from SecFunc. Here the bypass
		/// tests m_Admin, whereas GetSecOfRec tests m_AllRec. With no matching row every right
		/// stays false.
		/// </summary>
		public static RecSecFunc GetSecOfFunc(Guid recGUID)
		{
			RecSecFunc sec = new RecSecFunc();
			if(GetCurrentUserInfo().m_Admin)
			{
				sec.m_Browse = true;
				sec.m_Insert = true;
				sec.m_Update = true;
				sec.m_Delete = true;
				sec.m_GenEntry = true;
				sec.m_Post = true;
				sec.m_ReadPrice = true;
				sec.m_ChangePrice = true;
				sec.m_ChangeItemDisc = true;
				return sec;
			}
			SqlCommand command= new SqlCommand("",(SqlConnection)BaseClass.GetConnection());
			command.CommandType =CommandType.Text;
			// The explicit column list fixes the ordinals read below: 2 = Browse, 3 = Delete, 4 =
			// Update, 5 = Insert, 6 = Post, 7 = GenEntry, 8 = Ext1, 9 = Ext2.
			command.CommandText="SELECT GUID, UserGUID, BrowseFlag, DeleteFlag, UpdateFlag, InsertFlag, PostFlag, GenEntryFlag, Ext1Flag, Ext2Flag, Ext3Flag, Ext4Flag, Ext5Flag, Ext6Flag, Ext7Flag, Ext8Flag, Ext9Flag FROM SecFunc WHERE UserGUID = @UserGUID AND GUID ='"+recGUID.ToString()+"'";
			command.Parameters.Add(new SqlParameter("@UserGUID",GetCurrentUserInfo().m_Guid));
			try
			{
				SqlDataReader dataReader = command.ExecuteReader();
				if(dataReader.Read())
				{
					Int64 BrowseFlag = dataReader.GetInt64(2);
					Int64 DeleteFlag = dataReader.GetInt64(3);
					Int64 UpdateFlag = dataReader.GetInt64(4);
					Int64 InsertFlag = dataReader.GetInt64(5);
					Int64 PostFlag = dataReader.GetInt64(6);
					Int64 GenEntryFlag = dataReader.GetInt64(7);
					Int64 Ext1Flag = dataReader.GetInt64(8);
					Int64 Ext2Flag = dataReader.GetInt64(9);
					// Any non-zero value grants a right. These are simple on/off values and are
					// not matched against group bits.
					if(BrowseFlag != 0)
						sec.m_Browse = true;
					if(InsertFlag != 0) 
						sec.m_Insert = true;
					if(UpdateFlag != 0)
						sec.m_Update = true;
					if(DeleteFlag != 0)
						sec.m_Delete = true;
					if(GenEntryFlag != 0)
						sec.m_GenEntry = true;
					if(PostFlag != 0)
						sec.m_Post = true;
					if(Ext1Flag != 0)
						sec.m_ReadPrice = true;
					// Ext2Flag packs two rights. For example, 3 grants both price and discount
					// changes, while 2 grants only the item discount.
					if  ((Ext2Flag & 0x1) != 0)
						sec.m_ChangePrice = true;
					if  ((Ext2Flag & 0x2) != 0)
						sec.m_ChangeItemDisc = true;
				}
				dataReader.Close();
			}
			catch(SqlException exc)
			{
				throw exc;
			}
			finally
			{
				command.Dispose();
			}
			return sec;
		}
		// مفترض انه الفصول مخزنة في قسم المتغيرات العامة فتم عمل هذا الإجراء 
		public static RecSecFunc GetSecOfFunc_FromCash(Guid recGUID)
		{
			// The same admin bypass and field mapping as GetSecOfFunc, but it reads the
			// CashingData.m_SecFunc table instead of querying. The filter matches GUID only, so
			// whichever user's rows the cached table holds decide the result.
			RecSecFunc sec = new RecSecFunc();
			if(GetCurrentUserInfo().m_Admin)
			{
				sec.m_Browse = true;
				sec.m_Insert = true;
				sec.m_Update = true;
				sec.m_Delete = true;
				sec.m_GenEntry = true;
				sec.m_Post = true;
				sec.m_ReadPrice = true;
				sec.m_ChangePrice = true;
				sec.m_ChangeItemDisc = true;
				return sec;
			}

			// If the cache was never filled, the user gets no rights rather than a database
			// lookup.
			if(CashingData.m_SecFunc == null)
			{
				sec.m_Browse = false;
				sec.m_Insert = false;
				sec.m_Update = false;
				sec.m_Delete = false;
				sec.m_GenEntry = false;
				sec.m_Post = false;
				sec.m_ReadPrice = false;
				sec.m_ChangePrice = false;
				sec.m_ChangeItemDisc = false;
				return sec;
			}
			// Only the first matching row is used.
			DataRow[] dr = CashingData.m_SecFunc.Select("GUID = '" + recGUID.ToString() + "'");
			if((dr != null) && (dr.Length > 0))
			{
				// Here a flag counts only when it equals exactly 1. GetSecOfFunc accepts any
				// non-zero value, so a stored 2 grants the right there but not here. The (Int64)
				// unboxing also requires Int64 column values.
				sec.m_Browse = (((Int64)(dr[0]["BrowseFlag"])== 1));
				sec.m_Insert = (((Int64)(dr[0]["InsertFlag"])== 1));
				sec.m_Update = (((Int64)(dr[0]["UpdateFlag"])== 1));
				sec.m_Delete = (((Int64)(dr[0]["DeleteFlag"])== 1));
				sec.m_GenEntry = (((Int64)(dr[0]["GenEntryFlag"])== 1));
				sec.m_Post = (((Int64)(dr[0]["PostFlag"])== 1));
				sec.m_ReadPrice = (((Int64)(dr[0]["Ext1Flag"])== 1));
				sec.m_ChangePrice = (((Int64)(dr[0]["Ext2Flag"]) & 0x1) != 0) ;
				sec.m_ChangeItemDisc = (((Int64)(dr[0]["Ext2Flag"]) & 0x2) != 0) ;
			}
			else
			{
				sec.m_Browse = false;
				sec.m_Insert = false;
				sec.m_Update = false;
				sec.m_Delete = false;
				sec.m_GenEntry = false;
				sec.m_Post = false;
				sec.m_ReadPrice = false;
				sec.m_ChangePrice = false;
				sec.m_ChangeItemDisc = false;
			}
			return sec;
		}

		// the following function is supposed to get security of another user of a group 
		public static RecSecFunc GetSecOfFunc(Guid userGUID, Guid recGUID)
		{
			// Reads another user's function rights for recGUID. There is no admin bypass, so
			// userGUID's SecFunc row alone decides. Only six flags are read, so m_ReadPrice,
			// m_ChangePrice and m_ChangeItemDisc are always false in this result.
			RecSecFunc sec = new RecSecFunc();
			SqlCommand command= new SqlCommand("",(SqlConnection)BaseClass.GetConnection());
			command.CommandType =CommandType.Text;
			command.CommandText="SELECT GUID, UserGUID, BrowseFlag, DeleteFlag, UpdateFlag, InsertFlag, PostFlag, GenEntryFlag, Ext1Flag, Ext2Flag, Ext3Flag, Ext4Flag, Ext5Flag, Ext6Flag, Ext7Flag, Ext8Flag, Ext9Flag FROM SecFunc WHERE UserGUID = @UserGUID AND GUID ='"+recGUID.ToString()+"'";
			command.Parameters.Add(new SqlParameter("@UserGUID",userGUID));
			try
			{
				SqlDataReader dataReader = command.ExecuteReader();
				if(dataReader.Read())
				{
					Int64 BrowseFlag = dataReader.GetInt64(2);
					Int64 DeleteFlag = dataReader.GetInt64(3);
					Int64 UpdateFlag = dataReader.GetInt64(4);
					Int64 InsertFlag = dataReader.GetInt64(5);
					Int64 PostFlag = dataReader.GetInt64(6);
					Int64 GenEntryFlag = dataReader.GetInt64(7);
					if(BrowseFlag != 0)
						sec.m_Browse = true;
					if(InsertFlag != 0) 
						sec.m_Insert = true;
					if(UpdateFlag != 0)
						sec.m_Update = true;
					if(DeleteFlag != 0)
						sec.m_Delete = true;
					if(GenEntryFlag != 0)
						sec.m_GenEntry = true;
					if(PostFlag != 0)
						sec.m_Post = true;
				}
				dataReader.Close();
			}
			catch(SqlException exc)
			{
				throw exc;
			}
			finally
			{
				command.Dispose();
			}
			return sec;
		}
		/// <summary>
		/// Clears a group's bits from all three masks of every Security row, since there is no
		/// WHERE clause. Example: GroupFlag 4 turns 6 into 2 everywhere. Returns false if the
		/// update throws.
		/// </summary>
		public static bool UpdatePrivWhenDeleteGroup(Int64 GroupFlag)
		{
			SqlConnection connection = (SqlConnection)BaseClass.GetConnection();
			SqlCommand command = new SqlCommand("",connection);
			command.CommandText = "Update Security Set BrowseFlag = BrowseFlag & ~"+GroupFlag.ToString() + ",DeleteFlag=DeleteFlag& ~"+GroupFlag.ToString()+",UpdateFlag=UpdateFlag& ~"+GroupFlag.ToString();
			try
			{
				command.ExecuteNonQuery();
			}
            catch(Exception)
			{return false;}
			return true;
		}

		/// <summary>
		/// Runs four SELECTs in one batch, covering BillType, EntryType, TransType and
		/// NotePayableType, each LEFT JOINed to userGUID's SecFunc rows. Item types without a
		/// SecFunc row for that user come back with NULL right columns.
		/// </summary>
		public static DataSet GetBillEntryTypeItemGuid_Name(Boolean OPtLang, Guid userGUID)
		{
			DataSet idGuidOr_Name = new DataSet();
			string SQLSTR = ""; 
			if(OPtLang)
			{
				SQLSTR = "\r\n" +
"SELECT ts.Guid,Name Name, s.*\r\n" +
"from BillType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Type, Number\r\n" +
"\r\n" +
"SELECT ts.Guid,Name Name, s.*\r\n" +
"    from EntryType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Number\r\n" +
"\r\n" +
"SELECT ts.Guid, Name Name, s.*\r\n" +
"    from TransType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Type, Number\r\n" +
"\r\n" +
"SELECT ts.Guid, Name Name, s.*\r\n" +
"    from NotePayableType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Type, Number\r\n"+
"";
			}
			else
			{
				// When LatinName is NULL or empty, it falls back to name so that every row still
				// has a display name.
				SQLSTR = "\r\n" +
"SELECT ts.Guid, case when LatinName is null or LatinName = '' then name else LatinName end Name, s.*\r\n" +
"from BillType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID  ORDER BY Type, Number\r\n" +
"\r\n" +
"SELECT ts.Guid, case when LatinName is null or LatinName = '' then name else LatinName end Name, s.*\r\n" +
"from EntryType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID  ORDER BY Number\r\n" +
"\r\n" +
"SELECT ts.Guid, case when LatinName is null or LatinName = '' then name else LatinName end Name, s.*\r\n" +
"from TransType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID  ORDER BY Type, Number\r\n" +
"\r\n" +
"SELECT ts.Guid, case when LatinName is null or LatinName = '' then name else LatinName end Name, s.*\r\n" +
"from NotePayableType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID  ORDER BY Type, Number\r\n"+
"";
			}
			System.Data.SqlClient.SqlDataAdapter dataAdapter = new SqlDataAdapter();
			dataAdapter.SelectCommand = new SqlCommand( SQLSTR, (SqlConnection)BaseClass.GetConnection());
			dataAdapter.SelectCommand.CommandType = CommandType.Text;
			dataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
			// Fill creates one table per result set, in statement order. Only the first three are
			// renamed, so the NotePayableType table keeps the adapter's default name Table3.
			dataAdapter.Fill(idGuidOr_Name);
			idGuidOr_Name.Tables[0].TableName = "BillType";
			idGuidOr_Name.Tables[1].TableName = "EntryType";
			idGuidOr_Name.Tables[2].TableName = "TransType";
			return idGuidOr_Name;
		}
		/// <summary>
		/// Lists every BillType row LEFT JOINed to userGUID's BillTypeUser row. Bill types without
		/// a row for that user come back with NULL columns from s. Language selection works as in
		/// GetBillEntryTypeItemGuid_Name.
		/// </summary>
		public static DataSet GetBillTypeWithUserPricingCondition(Boolean OPtLang, Guid userGUID)
		{
			DataSet ds = new DataSet();
			DataTable BillType = new DataTable();
			string SQLSTR; 
			if(OPtLang)
			{
				SQLSTR = "SELECT ts.Guid,Name Name, s.* ";
				SQLSTR = SQLSTR + " from BillType as ts LEFT JOIN BillTypeUser AS s ON s.BillTypeGUID = ts.GUID and UserGUID = @UserGUID ORDER BY Type, Number";
			}
			else
			{
				SQLSTR = "SELECT ts.Guid, case when LatinName is null or LatinName = '' then name else LatinName end Name, s.* ";
				SQLSTR = SQLSTR + " from BillType as ts LEFT JOIN BillTypeUser AS s ON s.BillTypeGUID = ts.GUID and UserGUID = @UserGUID ORDER BY Type, Number";
			}
			System.Data.SqlClient.SqlDataAdapter dataAdapter = new SqlDataAdapter();
			dataAdapter.SelectCommand = new SqlCommand( SQLSTR, (SqlConnection)BaseClass.GetConnection());
			dataAdapter.SelectCommand.CommandType = CommandType.Text;
			dataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
			dataAdapter.Fill(BillType);  
			ds.Tables.Add(BillType);
			return ds;
		}

		// return true if user has the transfer included in Bill type
		public static bool GetTransferWithEntrySec()
		{
			// Only the first row of the BillData result is checked. The short-circuit && stops
			// before indexing when the table is null or empty, and in that case the method returns
			// false.
			DataTable TransferWithEntrydt = BillData.GetTransferWithEntryInBillType();
			if((TransferWithEntrydt != null) && (TransferWithEntrydt.Rows.Count > 0)
				&& (GetSecOfFunc((Guid)TransferWithEntrydt.Rows[0]["GUID"]).m_Browse))
			{
				return true;
			}
			else
				return false;
		}

		// return true if user has the transfer included in Bill type
		public static bool GetTransferWithEntrySec_fromCash()
		{
			// The cached counterpart of GetTransferWithEntrySec. Both the bill-type lookup and the
			// browse check come from cached data, so it makes no database query of its own here.
			DataRow[] TransferWithEntrydt = BillData.GetTransferWithEntryInBillType_FromCash();
			if((TransferWithEntrydt != null) && (TransferWithEntrydt.Length > 0)
				&& (GetSecOfFunc_FromCash((Guid)TransferWithEntrydt[0]["GUID"]).m_Browse))
			{
				return true;
			}
			else
				return false;
		}

		// return true if user has the transfer Bill type
		public static bool GetTransferSec()
		{
			// Checks the browse right, via a live SecFunc query, on the first row BillData
			// returns. A null or empty result gives false.
			DataTable Transferdt = BillData.GetTransferInBillType();
			if((Transferdt != null) && (Transferdt.Rows.Count > 0)
				&& (GetSecOfFunc((Guid)Transferdt.Rows[0]["GUID"]).m_Browse))
			{
				return true;
			}
			else
				return false;
		}
		// return true if user has the transfer Bill type
		public static bool GetTransferSec_FromCash()
		{
			// The cached counterpart of GetTransferSec. It inherits GetSecOfFunc_FromCash's rule
			// that a flag counts only when it equals exactly 1.
			DataRow[] Transferdr = BillData.GetTransferInBillType_FromCash();
			if((Transferdr != null) && (Transferdr.Length > 0)
				&& (GetSecOfFunc_FromCash((Guid)Transferdr[0]["GUID"]).m_Browse))
			{
				return true;
			}
			else
				return false;
		}

		// return true if user has the begininvoice Bill type
		public static bool GetBeginInventorySec()
		{
			// Checks the browse right, via a live SecFunc query, on the first row BillData
			// returns. A null or empty result gives false.
			DataTable BeginInventorydt = BillData.GetBeginInventoryBillType();
			if((BeginInventorydt != null) && (BeginInventorydt.Rows.Count > 0)
				&& (GetSecOfFunc((Guid)BeginInventorydt.Rows[0]["GUID"]).m_Browse))
			{
				return true;
			}
			else
				return false;
		}
		// return true if user has the begininvoice Bill type
		public static bool GetBeginInventorySec_FromCash()
		{
			// The cached counterpart of GetBeginInventorySec. If the cached SecFunc table is null,
			// the result is false for non-admin users.
			DataRow[] BeginInventorydr = BillData.GetBeginInventoryBillType_FromCash();
			if((BeginInventorydr != null) && (BeginInventorydr.Length > 0)
				&& (GetSecOfFunc_FromCash((Guid)BeginInventorydr[0]["GUID"]).m_Browse))
			{
				return true;
			}
			else
				return false;
		}

	}
}
