/*
 * Backs up and restores the SQL Server database of the connection returned by GetConnection,
 * running every statement as text on that connection. Restore reads the logical data and log names
 * inside the backup through GetLogicalFileName, and the current physical file paths through
 * GetCurrentPhysicalFileName. It then switches to master, restores over the current database while
 * moving its files onto those same paths, and switches back. GetNewBackupFileName builds a
 * timestamped .bak path. Backup writes to a given path and reports failure in a ResultCreate
 * instead of throwing. RestoreHEADERONLY lists the backup sets in a file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;

namespace DataAccess
{
    //*************************************
    public class RestoreBackupData : BaseClass
    {
        /// <summary>
        /// Appended to every name built by GetNewBackupFileName.
        /// </summary>
        public const string BackupExtenthion = ".bak";

        //*******************************************************
        public static bool
            GetLogicalFileName(string BackupFileName, out string LogicalPrimaryFileName, out string LogicalLogFileName)
        {
            // Both outputs are assigned first so they are defined on every return; if the backup
            // lists no rows, they stay empty.
            LogicalPrimaryFileName = "";
            LogicalLogFileName = "";

            bool bResult = false;
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());

            cmd.CommandText = "restore FILELISTONLY from disk = @BackupFileName";
            // Passed as a parameter rather than pasted into the SQL text; a null name is sent as
            // an empty string.
            cmd.Parameters.AddWithValue("@BackupFileName", (object)BackupFileName ?? "");

            SqlDataReader dr = null;
            try
            {
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Column 2 of the FILELISTONLY result holds the file type. A D row supplies
                    // the data name and any other row supplies the log name; with several rows of
                    // one kind, the last one read wins.
                    if (dr.GetString(2) == "D")
                        LogicalPrimaryFileName = dr.GetString(0);
                    else
                        LogicalLogFileName = dr.GetString(0);
                }
                bResult = true;
            }
            catch (SqlException e)
            {
                bResult = false;
                throw e;
            }
            finally
            {
                if (dr != null)
                    dr.Close();
            }

            // Only spaces are trimmed from both ends; tabs and other whitespace remain.
            LogicalPrimaryFileName = LogicalPrimaryFileName.TrimStart(' ').TrimEnd(' ');
            LogicalLogFileName = LogicalLogFileName.TrimStart(' ').TrimEnd(' ');

            return bResult;
        }

        //*******************************************************
        public static bool
            GetCurrentPhysicalFileName(out string PhysicalPrimaryFileName, out string PhysicalLogFileName)
        {
            PhysicalPrimaryFileName = "";
            PhysicalLogFileName = "";

            bool bResult = false;
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());

            // sysFiles describes the database the connection is currently using, so Restore calls
            // this before it switches to master.
            cmd.CommandText = "Select fileid, filename" +
                "\tFrom sysFiles Where fileid IN (1, 2)";

            SqlDataReader dr = null;
            try
            {
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // fileid is a smallint, hence GetInt16. Id 1 fills the data path and the other
                    // selected id, 2, fills the log path.
                    if (dr.GetInt16(0) == 1)
                        PhysicalPrimaryFileName = dr.GetString(1);
                    else
                        PhysicalLogFileName = dr.GetString(1);
                }
                bResult = true;
            }
            catch (SqlException e)
            {
                bResult = false;
                throw e;
            }
            finally
            {
                if (dr != null)
                    dr.Close();
            }

            PhysicalPrimaryFileName = PhysicalPrimaryFileName.TrimStart(' ').TrimEnd(' ');
            PhysicalLogFileName = PhysicalLogFileName.TrimStart(' ').TrimEnd(' ');

            return bResult;
        }

        //*******************************************************
        public static bool Restore(string BackupFileName)
        { 
            bool bResult = false;

            string LogicalPrimaryFileName;
            string LogicalLogFileName;

           string PhysicalPrimaryFileName;
            string PhysicalLogFileName;

            // Captured before the switch to master, because afterwards Database would report
            // master. It names both the database to restore and the one to return to.
            string CurrentDB = ((SqlConnection)GetConnection()).Database;
                       
           // This command keeps the connection it was created with, so the USE statements below
           // change that connection's database context for later callers too.
           SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());

            
           try 
           {
                // The helpers' return values are ignored; they signal failure by throwing
                // SqlException, which the catch below wraps.
                GetLogicalFileName(BackupFileName, out LogicalPrimaryFileName, out LogicalLogFileName);

                GetCurrentPhysicalFileName(out PhysicalPrimaryFileName, out PhysicalLogFileName);

                // The database being restored must not be in use by this connection, so the
                // context moves to master first.
                cmd.CommandText = "use master";
                cmd.ExecuteNonQuery();
            
                cmd.CommandText = "Restore Database @CurrentDB";
                cmd.CommandText += " FROM Disk = @BackupFileName";
                cmd.CommandText += " WITH";
                // Each MOVE places a logical file from the backup at the path the current database
                // already uses, so the restore overwrites those files rather than using the paths
                // recorded in the backup.
                cmd.CommandText += " MOVE @LogicalPrimaryFileName To @PhysicalPrimaryFileName,";
                cmd.CommandText += " MOVE @LogicalLogFileName To @PhysicalLogFileName,";
                // REPLACE allows overwriting the existing database even when the backup came from
                // a database of another name.
                cmd.CommandText += " REPLACE";
                cmd.Parameters.AddWithValue("@CurrentDB", CurrentDB);
                cmd.Parameters.AddWithValue("@BackupFileName", (object)BackupFileName ?? "");
                cmd.Parameters.AddWithValue("@LogicalPrimaryFileName", LogicalPrimaryFileName);
                cmd.Parameters.AddWithValue("@PhysicalPrimaryFileName", PhysicalPrimaryFileName);
                cmd.Parameters.AddWithValue("@LogicalLogFileName", LogicalLogFileName);
                cmd.Parameters.AddWithValue("@PhysicalLogFileName", PhysicalLogFileName);
                // 0 removes the client-side timeout, since a restore can run far longer than the
                // default 30 seconds.
                cmd.CommandTimeout = 0;
                
                cmd.ExecuteNonQuery();

                // Parameters are cleared before the command is reused for the plain USE text.
                cmd.Parameters.Clear();
                // USE cannot take a parameter, so the name is bracket-quoted with any ] doubled; a
                // name Db]x becomes [Db]]x].
                cmd.CommandText = "use [" + CurrentDB.Replace("]", "]]") + "]";
                cmd.ExecuteNonQuery();
                            		
                bResult = true;
           }
           catch(SqlException e)
           {
               try
               {
                   // A best-effort attempt to put the connection back on its database after a
                   // failure. Errors from this attempt are dropped so the original error is the
                   // one reported.
                   if (((SqlConnection)GetConnection()).State == ConnectionState.Open)
                       ((SqlConnection)GetConnection()).ChangeDatabase(CurrentDB);
               }
               catch (SqlException)
               {
               }
               // Callers receive an HrmsException wrapping the SQL error; exceptions of other
               // types are not caught here.
               throw new HrmsException(e);
           }

            return bResult;
        }

        //*******************************************************
        public static DataTable RestoreHEADERONLY(string BackupFileName)
        {

            // Only the exact empty string returns null; a null name continues and is sent as an
            // empty string.
            if (BackupFileName == "")
            {
                return null;
            }

           SqlDataAdapter adapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
            
           try 
           {
               adapter.SelectCommand.CommandText = "RESTORE HEADERONLY FROM DISK = @BackupFileName";
               adapter.SelectCommand.Parameters.AddWithValue("@BackupFileName", (object)BackupFileName ?? "");
               adapter.SelectCommand.CommandTimeout = 0;
                               
               DataTable dt = new DataTable();
             
               // Fill loads one row for each backup set found in the file.
               adapter.Fill(dt);             
               
               return dt;
               
           }
           catch(SqlException e)
           {
               throw e;
           }
          
        }

        //*******************************************************
        // Return an empty string if there is an error
        // Function returns the full name of file with path
        public static string GetNewBackupFileName(out string DateStr, out string TimeStr,
            out string FileName, out string DataBase, bool Removable = false,
            bool ServerCopy = false, string ServerPath = null)
        {
            // Read once so the date, the time and the file-name stamp below all describe the same
            // instant.
            DateTime dt = DateTime.Now;

            string BackupPath = null;

            if (ServerCopy)
            {
                BackupPath = ServerPath;
            }
            else
            {
                // Otherwise, the folder comes from the stored option Backup_ServerPath.
                BackupPath = OptionsData.GetString("Backup_ServerPath");
            }

            // An empty folder setting falls back to a fixed folder, created if missing. If
            // creating it fails, every output is cleared and an empty string is returned.
            if (BackupPath == "")
            {
                BackupPath = "D:\\HRMS Backup";
                DirectoryInfo DirInfo = new DirectoryInfo(BackupPath);
                if (!DirInfo.Exists)
                {
                    try
                    {
                        DirInfo.Create();
                    }
                    catch
                    {
                        FileName = null;
                        DateStr = "";
                        TimeStr = "";
                        DataBase = null;
                        return "";
                    }
                }
            }

            if (BackupPath != "")
            {
                BackupPath += "\\";

                string FileNameStr = "";

                // A data source of exactly . is written as (Local). Any other name is used with
                // only its first backslash removed, so SRV\INST becomes SRVINST.
                if (((SqlConnection)GetConnection()).DataSource == ".")
                {
                    FileNameStr = "(Local)_";
                }
                else
                {
                    string StrDS = ((SqlConnection)GetConnection()).DataSource;
                    int i = StrDS.IndexOf('\\');

                    if (i >= 0)
                    {
                        StrDS = StrDS.Remove(i, 1);
                    }

                    FileNameStr = StrDS + "_";
                }

                // Dots in the server version become underscores so the version reads as one token
                // in the file name.
                FileNameStr = FileNameStr + "VER" +
                    ((SqlConnection)GetConnection()).ServerVersion.Replace('.', '_') + "_";

                // The Removable_ prefix goes in front of the server part, not after it.
                if (Removable)
                    FileNameStr = "Removable_" + FileNameStr;

                FileNameStr = FileNameStr + ((SqlConnection)GetConnection()).Database + "_";

                DataBase = ((SqlConnection)GetConnection()).Database;

                // en-US with user overrides off fixes the digits and separators regardless of the
                // machine's culture settings.
                CultureInfo MainCulture = new CultureInfo("en-US", false);
                DateTimeFormatInfo MainFormat = MainCulture.DateTimeFormat;

                DateStr = dt.ToString("yyyy/MM/dd", MainFormat);
                TimeStr = dt.ToString("HH:mm:ss", MainFormat);
                // The stamp puts the year first and uses only underscores, so names sort by time
                // and contain no slashes or colons. For example, SRVINST_VER…_Db_ is followed by
                // yyyy_MM_dd_HH_mm_ss and .bak.
                FileNameStr += dt.ToString("yyyy_MM_dd_HH_mm_ss", MainFormat) + BackupExtenthion;
                FileName = FileNameStr;
                // Returns the full path, while the FileName output holds only the name part.
                return BackupPath + FileNameStr;
            }
            else
            {
                FileName = null;
                DateStr = "";
                TimeStr = "";
                DataBase = null;
                return "";
            }
        }

        //*******************************************************
        public NewDatabase.ResultCreate
            Backup(string FileName, string DESCRIPTION)
        {
            NewDatabase.ResultCreate res = new NewDatabase.ResultCreate();

            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());

            cmd.CommandType = CommandType.Text;

            string CmdText = " backup database @DataBase" +
                " to disk = @FileName";
            // Backs up whatever database the connection is currently using.
            cmd.Parameters.AddWithValue("@DataBase", ((SqlConnection)GetConnection()).Database);
            cmd.Parameters.AddWithValue("@FileName", (object)FileName ?? "");

            // The DESCRIPTION clause is added unless the text is exactly empty; a null still adds
            // it and is sent as an empty string.
            if (DESCRIPTION != "")
            {
                CmdText += " WITH DESCRIPTION = @DESCRIPTION";
                cmd.Parameters.AddWithValue("@DESCRIPTION", (object)DESCRIPTION ?? "");
            }

            cmd.CommandText = CmdText;

            // 0 means no client-side timeout, so a long backup is not cut off.
            cmd.CommandTimeout = 0;

            try
            {
                cmd.ExecuteNonQuery();
                res.result = true;
            }
            catch(SqlException e)
            {
                ((SqlConnection)GetConnection()).State.ToString();
                // Failure is reported through the result's message and SQL error number instead of
                // an exception; only SqlException is handled this way.
                res.result = false;
                res.Message = e.Message;
                res.Number = e.Number;
                // If the connection is found closed after the error, it is reopened so later calls
                // get an open connection.
                if (((SqlConnection)GetConnection()).State.ToString() == "Closed")
                {
                    ((SqlConnection)GetConnection()).Open();
                }
            }
            finally
            {
                // The command is disposed on both paths; disposing a command leaves its connection
                // open.
                cmd.Dispose();
            }

            return res;
        }
    }
}
