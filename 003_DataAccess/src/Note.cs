/*
 * Stores and reads notes and their replies through stored procedures. A Note object carries the
 * fields of one note, and InsertNote and InsertReplay copy them one for one into procedure
 * parameters; a reply also carries the GUID of the note it answers. GetNoteListOfUser and GetNote
 * read back through adapters. Each method works only when the database type is SQL Server;
 * otherwise the writers do nothing and the readers return null.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class NoteDB : BaseClass
    {
        /// <summary>
        /// Holds one note or reply. A new instance gets a fresh GUID and the local current time, so
        /// a caller who must keep an existing identity or date has to overwrite them. The strings
        /// start empty rather than null.
        /// </summary>
        public class Note
        {            
            public int m_Number = 0;
            public Guid m_GUID = Guid.NewGuid();
            public Guid m_CreatorGUID = Guid.Empty;
            public int m_Type = 0;            
            public int m_priority = 0; 
            public string m_Caption = "";
            public string m_Text = "";
            public DateTime m_Date = DateTime.Now;
            public int m_State = 0;
            public string m_UsersString = "";
        }

        /// <summary>
        /// Inserts one note through the insert procedure. The GUID is fixed when the Note is built,
        /// so inserting the same object twice sends the same GUID both times.
        /// </summary>
        public static void InsertNote(Note note)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand c = null;
                c = new SqlCommand(DbConst.StoredProcedure.prcNote_Insert, conn);
                c.CommandType = System.Data.CommandType.StoredProcedure;
                c.Parameters.Add(DbConst.Param.GUID, System.Data.SqlDbType.UniqueIdentifier).Value = note.m_GUID;
                c.Parameters.Add("@CreatorGUID", System.Data.SqlDbType.UniqueIdentifier).Value = note.m_CreatorGUID;
                c.Parameters.Add(DbConst.Param.Type, System.Data.SqlDbType.Int).Value = note.m_Type;
                c.Parameters.Add("@priority", System.Data.SqlDbType.Int).Value = note.m_priority;
                // The text fields are typed VarChar, so SqlClient sends them as non-Unicode
                // strings, and characters outside the server's code page may not survive.
                c.Parameters.Add("@Caption", System.Data.SqlDbType.VarChar).Value = note.m_Caption;
                c.Parameters.Add("@Text", System.Data.SqlDbType.VarChar).Value = note.m_Text;
                c.Parameters.Add("@Date", System.Data.SqlDbType.DateTime).Value = note.m_Date;
                c.Parameters.Add("@State", System.Data.SqlDbType.Int).Value = note.m_State;
                c.Parameters.Add("@usersString", System.Data.SqlDbType.VarChar).Value = note.m_UsersString;
                                            
                try
                {                   
                    // ExecuteNonQuery needs the connection from GetConnection to be open; a
                    // SqlException is passed on to the caller.
                    c.ExecuteNonQuery();
                }
                catch (SqlException x)
                {
                    throw x;
                }
            }
        }

        /// <summary>
        /// Inserts a reply to the note noteGUID. The reply's own GUID comes from note.m_GUID, and
        /// the other fields are sent as in InsertNote.
        /// </summary>
        public static void InsertReplay(Guid noteGUID, Note note)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand c = null;
                c = new SqlCommand(DbConst.StoredProcedure.prcNoteReplay_Insert, conn);
                c.CommandType = System.Data.CommandType.StoredProcedure;               
                c.Parameters.Add(DbConst.Param.GUID, System.Data.SqlDbType.UniqueIdentifier).Value = note.m_GUID;
                c.Parameters.Add("NoteGUID", System.Data.SqlDbType.UniqueIdentifier).Value = noteGUID;
                c.Parameters.Add("@CreatorGUID", System.Data.SqlDbType.UniqueIdentifier).Value = note.m_CreatorGUID;
                c.Parameters.Add(DbConst.Param.Type, System.Data.SqlDbType.Int).Value = note.m_Type;
                c.Parameters.Add("@priority", System.Data.SqlDbType.Int).Value = note.m_priority;
                c.Parameters.Add("@Caption", System.Data.SqlDbType.VarChar).Value = note.m_Caption;
                c.Parameters.Add("@Text", System.Data.SqlDbType.VarChar).Value = note.m_Text;
                c.Parameters.Add("@Date", System.Data.SqlDbType.DateTime).Value = note.m_Date;
                c.Parameters.Add("@State", System.Data.SqlDbType.Int).Value = note.m_State;
                c.Parameters.Add("@usersString", System.Data.SqlDbType.VarChar).Value = note.m_UsersString;                                          
                try
                {                    
                    c.ExecuteNonQuery();
                }
                catch (SqlException x)
                {
                    throw x;
                }
            }
        }

        /// <summary>
        /// Returns the user's notes from the procedure's first result set. For a non-SQL Server
        /// database it returns null rather than an empty table, so callers must check for null.
        /// </summary>
        public static System.Data.DataTable GetNoteListOfUser(Guid userGUID)
        {
            System.Data.DataTable tbl = new System.Data.DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlDataAdapter ad = new SqlDataAdapter(DbConst.StoredProcedure.prc_GetNoteListOfUser, conn);
                ad.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ad.SelectCommand.Parameters.Add("@userGUID", System.Data.SqlDbType.UniqueIdentifier).Value = userGUID;
                
                try
                {
                    // Fill opens and closes the connection itself when it finds it closed.
                    ad.Fill(tbl);                   
                }
                catch (SqlException x)
                {
                    throw x;
                }
            }
            else return null;

            return tbl;
        }

        /// <summary>
        /// Returns every result set of the get-note procedure in one DataSet. Fill names them
        /// Table, Table1 and so on, in the order the procedure returns them, so callers find the
        /// note and any other sets by position.
        /// </summary>
        public static System.Data.DataSet GetNote(Guid noteGUID)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlDataAdapter ad = new SqlDataAdapter(DbConst.StoredProcedure.prc_GetNote, conn);
                ad.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                ad.SelectCommand.Parameters.Add("@NoteGUID", System.Data.SqlDbType.UniqueIdentifier).Value = noteGUID;

                
                try
                {                  
                    ad.Fill(ds);
                }
                catch (SqlException x)
                {
                    throw x;
                }
            }
            else return null;

            return ds;
        }        
    }
}
