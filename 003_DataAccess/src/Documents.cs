/*
 * Reads and writes document types, documents and their attached files through the SQL Server
 * connection that GetConnection supplies. Most methods check m_DataType first. Unless it is
 * SQLServer they do nothing, return null or return false; SaveDoc and SetDocArchived skip that
 * check. GetDoc and GetUnArchivedDoc build a DataSet whose first table holds Doc rows and whose
 * second holds DocAttachFile rows, which is the shape SaveDoc reads back. SaveDoc writes the Doc
 * row first, then replaces all attachments inside one transaction, and server errors reach the
 * caller as exceptions.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
	public class Documents : BaseClass
	{
		/// <summary>
		/// Carries one DocType row for UpdateInsertDocType, including five extra-field captions
		/// that each have a name and a Latin name. Strings start empty and m_NotificationExpire
		/// starts at 30.
		/// </summary>
		public class DocTypeItem 
		{
			public Guid m_GUID = Guid.Empty;
			public int m_Number;
			public int m_Type;
			public string m_Name = "";
			public string m_LatinName = "";
			public int m_NotificationExpire = 30;
			public int m_DateFormat;
			public string m_ExtraField1Name = "";
			public string m_ExtraField2Name = "";
			public string m_ExtraField3Name = "";
			public string m_ExtraField4Name = "";
			public string m_ExtraField5Name = "";
			public string m_ExtraField1LatinName = "";
			public string m_ExtraField2LatinName = "";
			public string m_ExtraField3LatinName = "";
			public string m_ExtraField4LatinName = "";
			public string m_ExtraField5LatinName = "";
			public override string ToString()
			{
				// Uses m_Name when the shared m_RToL flag is set or no Latin name was given, and
				// m_LatinName otherwise. For example, with m_RToL false and m_LatinName empty, the
				// result is still m_Name.
				if(Documents.m_RToL || this.m_LatinName == "" )
					return this.m_Name;
				else
					return this.m_LatinName;
			}

		}
		/// <summary>
		/// Passes every field of item to the update-or-insert stored procedure, which decides
		/// whether a row is updated or inserted. When the database type is not SQLServer, nothing
		/// is written and no error is raised.
		/// </summary>
		public static void UpdateInsertDocType(DocTypeItem item)
		{
			if(m_DataType == DataBaseType.SQLServer)
			{
				SqlCommand cmdDel = new SqlCommand(DbConst.StoredProcedure.prcDocType_UpdateInsert, (SqlConnection)GetConnection());
				cmdDel.CommandType = CommandType.StoredProcedure;
				cmdDel.Parameters.Add(DbConst.Param.GUID,SqlDbType.UniqueIdentifier).Value = item.m_GUID;
				cmdDel.Parameters.Add(DbConst.Param.Number,SqlDbType.Int).Value = item.m_Number;
				cmdDel.Parameters.Add(DbConst.Param.Type,SqlDbType.Int).Value = item.m_Type;
				cmdDel.Parameters.Add(DbConst.Param.Name,SqlDbType.VarChar).Value = item.m_Name;
				cmdDel.Parameters.Add(DbConst.Param.LatinName,SqlDbType.VarChar).Value = item.m_LatinName;
				cmdDel.Parameters.Add("@NotificationExpire",SqlDbType.Int).Value = item.m_NotificationExpire;
				cmdDel.Parameters.Add("@DateFormat",SqlDbType.Int).Value = item.m_DateFormat;
				// Only the first extra name turns null into an empty string; the other captions
				// are passed as they are.
				cmdDel.Parameters.Add("@Field1Name",SqlDbType.VarChar).Value = item.m_ExtraField1Name == null ? "" : item.m_ExtraField1Name;
				cmdDel.Parameters.Add("@Field1LatinName",SqlDbType.VarChar).Value = item.m_ExtraField1LatinName;
				cmdDel.Parameters.Add("@Field2Name",SqlDbType.VarChar).Value = item.m_ExtraField2Name;
				cmdDel.Parameters.Add("@Field2LatinName",SqlDbType.VarChar).Value = item.m_ExtraField2LatinName;
				cmdDel.Parameters.Add("@Field3Name",SqlDbType.VarChar).Value = item.m_ExtraField3Name;
				cmdDel.Parameters.Add("@Field3LatinName",SqlDbType.VarChar).Value = item.m_ExtraField3LatinName;
				cmdDel.Parameters.Add("@Field4Name",SqlDbType.VarChar).Value = item.m_ExtraField4Name;
				cmdDel.Parameters.Add("@Field4LatinName",SqlDbType.VarChar).Value = item.m_ExtraField4LatinName;
				cmdDel.Parameters.Add("@Field5Name",SqlDbType.VarChar).Value = item.m_ExtraField5Name;
				cmdDel.Parameters.Add("@Field5LatinName",SqlDbType.VarChar).Value = item.m_ExtraField5LatinName;

				// The command is disposed on both paths, and a SqlException is rethrown to the
				// caller.
				try
				{
					cmdDel.ExecuteNonQuery();
				}
				catch(SqlException e)
				{
					throw e;
				}
				finally
				{
					cmdDel.Dispose();
				}

			}
		}

		public static DataTable GetDocTypeList()
		{
			if(m_DataType == DataBaseType.SQLServer)
			{
				// Returns all columns of DocType in ascending Number order, or null when the
				// database type is not SQLServer.
				SqlDataAdapter da = new SqlDataAdapter("Select * From DocType ORDER By Number", (SqlConnection)GetConnection());
				DataTable dt = new DataTable();
				da.Fill(dt);
				return dt;
			} 
			else
				return null;
		}
		public static bool isDocTypeDefined()
		{
			if(m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter da = new SqlDataAdapter("Select count(*) From DocType", (SqlConnection)GetConnection());
				DataTable dt = new DataTable();
				da.Fill(dt);
				// count(*) yields exactly one row, so this reduces to count > 0. With no DocType
				// rows, or on another database type, the result is false.
				if(dt.Rows.Count > 0 && (int)dt.Rows[0][0] > 0)
					return true;
			} 
			return false;
		}

		public static DataTable GetDocList(Guid ObjGUID, Guid TypeGUID )
		{
			if(m_DataType == DataBaseType.SQLServer)
			{
				// Returns documents of one object and one type, highest Number first. Both GUIDs
				// go to the server as parameters.
				SqlDataAdapter da = new SqlDataAdapter("Select * From Doc WHERE ObjGUID = @ObjGUID AND TypeGUID = @TypeGUID ORDER By Number DESC", (SqlConnection)GetConnection());
				da.SelectCommand.Parameters.Add(new SqlParameter("@ObjGUID", ObjGUID ));
				da.SelectCommand.Parameters.Add(new SqlParameter("@TypeGUID", TypeGUID ));
				DataTable dt = new DataTable();
				da.Fill(dt);
				return dt;
			} 
			else
				return null;
		}
		public static DataTable GetUnArchivedDocList(Guid ObjGUID, Guid TypeGUID )
		{
			if(m_DataType == DataBaseType.SQLServer)
			{
				// Same filter and order as GetDocList, plus Archived = 0.
				SqlDataAdapter da = new SqlDataAdapter("Select * From Doc WHERE Archived = 0 AND ObjGUID = @ObjGUID AND TypeGUID = @TypeGUID ORDER By Number DESC", (SqlConnection)GetConnection());
				da.SelectCommand.Parameters.Add(new SqlParameter("@ObjGUID", ObjGUID ));
				da.SelectCommand.Parameters.Add(new SqlParameter("@TypeGUID", TypeGUID ));
				DataTable dt = new DataTable();
				da.Fill(dt);
				return dt;
			} 
			else
				return null;
		}

		public static DataTable GetArchivedDocList(Guid ObjGUID, Guid TypeGUID )
		{
			if(m_DataType == DataBaseType.SQLServer)
			{
				// Archived documents come in ascending Number order, the reverse of the two lists
				// above.
				SqlDataAdapter da = new SqlDataAdapter("Select * From Doc WHERE Archived = 1 AND ObjGUID = @ObjGUID AND TypeGUID = @TypeGUID ORDER By Number", (SqlConnection)GetConnection());
				da.SelectCommand.Parameters.Add(new SqlParameter("@ObjGUID", ObjGUID ));
				da.SelectCommand.Parameters.Add(new SqlParameter("@TypeGUID", TypeGUID ));
				DataTable dt = new DataTable();
				da.Fill(dt);
				return dt;
			} 
			else
				return null;
		}


		/// <summary>
		/// Tables[0] holds the Doc row with this GUID (empty if there is none) and Tables[1] holds
		/// its attachments. SaveDoc reads the tables in this order.
		/// </summary>
		public static DataSet GetDoc(Guid docGUID)
		{
			if(m_DataType == DataBaseType.SQLServer)
			{
				DataTable dtDoc = new DataTable();
				SqlDataAdapter daDoc = new SqlDataAdapter("Select * From Doc WHERE GUID = @docGUID", (SqlConnection)GetConnection());
				daDoc.SelectCommand.Parameters.Add(new SqlParameter("@docGUID", docGUID ));
				daDoc.Fill(dtDoc);
				DataTable dtDocAttachFile = new DataTable();
				SqlDataAdapter daDocAttachFile = new SqlDataAdapter("Select * From DocAttachFile WHERE ParentGUID = @docGUID", (SqlConnection)GetConnection());
				daDocAttachFile.SelectCommand.Parameters.Add(new SqlParameter("@docGUID", docGUID ));
				daDocAttachFile.Fill(dtDocAttachFile);
				DataSet retDs = new DataSet();
				retDs.Tables.Add(dtDoc);
				retDs.Tables.Add(dtDocAttachFile);
				return retDs;
			} 
			else
				return null;
		}
		public static DataSet GetUnArchivedDoc(Guid docGUID)
		{
			if(m_DataType == DataBaseType.SQLServer)
			{
				DataTable dtDoc = new DataTable();
				// Only this query checks Archived. For an archived document Tables[0] is empty,
				// while Tables[1] below can still hold its files.
				SqlDataAdapter daDoc = new SqlDataAdapter("Select * From Doc WHERE Archived = 0 AND GUID = @docGUID", (SqlConnection)GetConnection());
				daDoc.SelectCommand.Parameters.Add(new SqlParameter("@docGUID", docGUID ));
				daDoc.Fill(dtDoc);
				DataTable dtDocAttachFile = new DataTable();
				SqlDataAdapter daDocAttachFile = new SqlDataAdapter("Select * From DocAttachFile WHERE ParentGUID = @docGUID", (SqlConnection)GetConnection());
				daDocAttachFile.SelectCommand.Parameters.Add(new SqlParameter("@docGUID", docGUID ));
				daDocAttachFile.Fill(dtDocAttachFile);
				DataSet retDs = new DataSet();
				retDs.Tables.Add(dtDoc);
				retDs.Tables.Add(dtDocAttachFile);
				return retDs;
			} 
			else
				return null;
		}

		/// <summary>
		/// Expects doc shaped like GetDoc's result: Tables[0] needs a row with the columns read
		/// below, and each Tables[1] row needs a FileBit byte array. Returns true on success;
		/// failures come back as exceptions, never as false.
		/// </summary>
		public static bool SaveDoc(DataSet doc)
		{
			// Doc update/Insert
            SqlCommand cmdDoc = new SqlCommand(DbConst.StoredProcedure.prcDoc_UpdateInsert, (SqlConnection)GetConnection());
			cmdDoc.CommandType = CommandType.StoredProcedure;
            // Only Rows[0] of the Doc table is written; any other rows are not read.
            Guid AGUID = (Guid)doc.Tables[0].Rows[0]["GUID"];
            cmdDoc.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = AGUID;
			cmdDoc.Parameters.Add("@TypeGUID",SqlDbType.UniqueIdentifier).Value = doc.Tables[0].Rows[0]["TypeGUID"];
			cmdDoc.Parameters.Add("@ObjGUID",SqlDbType.UniqueIdentifier).Value = doc.Tables[0].Rows[0]["ObjGUID"];
			cmdDoc.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = doc.Tables[0].Rows[0]["Number"];
			cmdDoc.Parameters.Add("@DocNum",SqlDbType.VarChar).Value = doc.Tables[0].Rows[0]["DocNum"];
			cmdDoc.Parameters.Add("@VerNum",SqlDbType.Int).Value = doc.Tables[0].Rows[0]["VerNum"];
			cmdDoc.Parameters.Add("@Issuer",SqlDbType.VarChar).Value = doc.Tables[0].Rows[0]["Issuer"];
			cmdDoc.Parameters.Add("@DateIssue",SqlDbType.DateTime).Value = doc.Tables[0].Rows[0]["DateIssue"];
			cmdDoc.Parameters.Add("@DateExp",SqlDbType.DateTime).Value = doc.Tables[0].Rows[0]["DateExp"];
			cmdDoc.Parameters.Add("@Field1Val",SqlDbType.VarChar).Value = doc.Tables[0].Rows[0]["Field1Val"];
			cmdDoc.Parameters.Add("@Field2Val",SqlDbType.VarChar).Value = doc.Tables[0].Rows[0]["Field2Val"];
			cmdDoc.Parameters.Add("@Field3Val",SqlDbType.VarChar).Value = doc.Tables[0].Rows[0]["Field3Val"];
			cmdDoc.Parameters.Add("@Field4Val",SqlDbType.VarChar).Value = doc.Tables[0].Rows[0]["Field4Val"];
			cmdDoc.Parameters.Add("@Field5Val",SqlDbType.VarChar).Value = doc.Tables[0].Rows[0]["Field5Val"];
			cmdDoc.Parameters.Add("@Archived",SqlDbType.Int).Value = doc.Tables[0].Rows[0]["Archived"];
			try
			{
				cmdDoc.ExecuteNonQuery();
			}
			catch(SqlException e)
			{
				throw e;
			}
			finally
			{
				cmdDoc.Dispose();
			}
			// DELETE DocAttachFile
			SqlTransaction tran = ((SqlConnection)GetConnection()).BeginTransaction();
			try
			{
			// Each command is bound to tran, and SqlClient requires a command's transaction to
			// belong to its connection. So GetConnection must return the connection this
			// transaction was begun on.
			SqlCommand _cmdDocAttachFile = new SqlCommand("DELETE DocAttachFile WHERE ParentGUID = @ParentGUID", (SqlConnection)GetConnection(), tran);
			_cmdDocAttachFile.Parameters.Add(new SqlParameter("@ParentGUID", (Guid)doc.Tables[0].Rows[0]["GUID"] ));
			try
			{
				_cmdDocAttachFile.ExecuteNonQuery();
			}
			catch(SqlException e)
			{
				throw e;
			}
			finally
			{
				_cmdDocAttachFile.Dispose();
			}
			// DocAttachFile Update/Insert
			int anumber = 0;
			foreach(DataRow r in doc.Tables[1].Rows)
			{
				anumber++;
                SqlCommand cmdDocAttachFile = new SqlCommand("INSERT INTO DocAttachFile (GUID, Number, ParentGUID, FileBit) " +
                    "select newid(), @Number, @ParentGUID, @FileBit", (SqlConnection)GetConnection(), tran);
				cmdDocAttachFile.Parameters.Add(new SqlParameter("@Number", anumber));
				cmdDocAttachFile.Parameters.Add(new SqlParameter("@ParentGUID", (Guid)doc.Tables[0].Rows[0]["GUID"] ));
				// A DBNull FileBit fails this cast, and the catch below then rolls back the delete
				// as well.
				cmdDocAttachFile.Parameters.Add(new SqlParameter("@FileBit", (byte[])r["FileBit"] ));
				try
				{
					cmdDocAttachFile.ExecuteNonQuery();
				}
				catch(SqlException e)
				{
					throw e;
				}
				finally
				{
					cmdDocAttachFile.Dispose();
				}
			}
			tran.Commit();
			}
			catch
			{
				// Any exception, not only SqlException, rolls back the delete and the inserts and
				// is rethrown unchanged.
				tran.Rollback();
				throw;
			}
			return true;
		}
		/// <summary>
		/// Marks one document archived without checking m_DataType. It returns true even when no
		/// Doc row has this GUID, since the affected-row count is not read.
		/// </summary>
		public static bool SetDocArchived(Guid docGUID) 
		{
			SqlCommand cmd = new SqlCommand("UPDATE Doc SET Archived = 1 where GUID = @GUID", (SqlConnection)GetConnection());
			cmd.Parameters.Add(new SqlParameter("@GUID", docGUID ));
			try
			{
				cmd.ExecuteNonQuery();
				return true;
			}
			catch(SqlException e)
			{
				throw e;
			}
			finally
			{
				cmd.Dispose();
			}
		}	
	}
}
