/*
 * Lets a client browse folders on the machine running SQL Server. The server runs DIR commands
 * through xp_cmdshell, and the code parses the captured output lines at fixed character positions.
 * GetLogicalDirves must run first, because it sets the shared static connection cn, optionally
 * switching to another server. The folder listings and EnabaledShowDir all execute on that
 * connection. When the drive query fails with error 15281, xp_cmdshell is switched on through
 * sp_configure and the query is tried again.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DataAccess
{
    public class ServerFoderDialogCalss : BaseClass
    {
        static string connString;
        /// <summary>
        /// Shared by every method in the class but assigned only in GetLogicalDirves, so the other
        /// methods depend on that call having happened first.
        /// </summary>
        public static SqlConnection cn;
        
        /// <summary>
        /// Shows advanced options before setting xp_cmdshell, because xp_cmdshell is an advanced
        /// option. RECONFIGURE after each change makes it take effect. The login on cn needs rights
        /// to change server configuration.
        /// </summary>
        public static void EnabaledShowDir()
        {
            SqlCommand cmd = new SqlCommand(@"
                    EXEC master.dbo.sp_configure 'show advanced options',1
                    RECONFIGURE
                    EXEC master.dbo.sp_configure 'xp_cmdshell', 1
                    RECONFIGURE", cn);
            cmd.CommandType = CommandType.Text;
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Returns a one-column table of the drive letters found on the server. With no serverInfo
        /// it uses the default connection. Otherwise it replaces the shared connection with one
        /// opened from serverInfo, which the later folder calls reuse.
        /// </summary>
        public static DataTable GetLogicalDirves(ConnectionInfo serverInfo = null)
        {
            SqlCommand Cmd = null;
            DataSet myDataSet = new DataSet("GetLogicalDirve");

            try
            {
               if (serverInfo == null)
               {
                    cn = (SqlConnection)GetConnection();
                    // The batch walks @x from 67 to 90, so CHAR(@x) gives the letters C to Z. It
                    // runs DIR on each root and records the letter when more than two output lines
                    // came back. #DBAZ holds one drive's output at a time and is cleared after
                    // each letter.
                    Cmd = new SqlCommand(@"BEGIN
                            declare @x int;
                            set @x=67;
                            declare @ch char(1);
                            declare @Return varchar(2300);
                            CREATE TABLE #DBAZ (Name varchar(400))
                            create table #AllDrives (Name varchar(2))
                            declare @DriveName char(50);

	                            while(@x<91 )
	                            begin
	
	                            set @ch =CHAR(@x)

	                            set @DriveName='DIR '+@ch+':\'
                                       
	                            INSERT #DBAZ EXECUTE @Return = master.dbo.xp_cmdshell @DriveName
	                            if(select COUNT(*)from #DBAZ) > 2
	                            begin
	                            INSERT #AllDrives values (@ch)
	                            end
	
	                            delete from #DBAZ
	                            set @x=@x+1;

	                            end
	                            select * from #AllDrives
	                            drop table #DBAZ 
	                            drop table #AllDrives
                            END", cn);

                    Cmd.CommandType = CommandType.Text;


                    SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                    myDataAdapter.SelectCommand = Cmd;
                    myDataAdapter.Fill(myDataSet, "LogicalDirve");
                    Cmd.Dispose();
                    myDataAdapter.Dispose();
                    return myDataSet.Tables[0];
                }
               else
               {
                   // Any open shared connection is closed before cn is overwritten, since no other
                   // reference to it is kept.
                   if (cn != null && cn.State == ConnectionState.Open)
                   {
                       cn.Close();
                   }

                   cn = new SqlConnection(serverInfo.GetConnectionString());
                   connString = cn.ConnectionString;
                   cn.Open();

                   // Same drive-scanning batch as the default-connection branch, run on the newly
                   // opened connection.
                   Cmd = new SqlCommand(@"BEGIN
                            declare @x int;
                            set @x=67;
                            declare @ch char(1);
                            declare @Return varchar(2300);
                            CREATE TABLE #DBAZ (Name varchar(400))
                            create table #AllDrives (Name varchar(2))
                            declare @DriveName char(50);

	                            while(@x<91 )
	                            begin
	
	                            set @ch =CHAR(@x)

	                            set @DriveName='DIR '+@ch+':\'
                                       
	                            INSERT #DBAZ EXECUTE @Return = master.dbo.xp_cmdshell @DriveName
	                            if(select COUNT(*)from #DBAZ) > 2
	                            begin
	                            INSERT #AllDrives values (@ch)
	                            end
	
	                            delete from #DBAZ
	                            set @x=@x+1;

	                            end
	                            select * from #AllDrives
	                            drop table #DBAZ 
	                            drop table #AllDrives
                            END", cn);

                   Cmd.CommandType = CommandType.Text;


                   SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                   myDataAdapter.SelectCommand = Cmd;
                   myDataAdapter.Fill(myDataSet, "LogicalDirve");
                   Cmd.Dispose();
                   myDataAdapter.Dispose();
                   return myDataSet.Tables[0];
               }
            }
            catch (SqlException e)
            {
                // Error 15281 triggers EnabaledShowDir and a retry with the same serverInfo. Any
                // other SQL error returns null instead of throwing.
                if (e.Number == 15281)
                {
                    EnabaledShowDir();
                    return GetLogicalDirves(serverInfo);
                }
                return null;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        public static DataTable GetLDirs(string Name)
        {
            try
            {
                Name = "dir \"" + (Name ?? "").Replace("\"", "") + "\"";
                DataSet myDataSet = new DataSet("AllDir");
                SqlCommand Cmd = new SqlCommand(@"begin
                    declare @Return varchar(2300);
                    CREATE TABLE #DBAZ (Name nvarchar(400))

                    INSERT #DBAZ EXECUTE @Return = master.dbo.xp_cmdshell @Cmd

                    select  SUBSTRING (name,40,1000) as Name,SUBSTRING (name,25,5) as dir from #DBAZ
                    where SUBSTRING (name,25,5)='<DIR>' and SUBSTRING(name,40,1)!='.'
                    drop table #DBAZ
                    end", cn);
                Cmd.Parameters.Add("@Cmd", SqlDbType.VarChar, 8000).Value = Name;
                Cmd.CommandType = CommandType.Text;
                SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                myDataAdapter.SelectCommand = Cmd;
                myDataAdapter.Fill(myDataSet, "AllDir");
                Cmd.Dispose();
                myDataAdapter.Dispose();
                return myDataSet.Tables[0];
            }
            catch (SqlException e)
            {
                throw e;
            }

        }
        /// <summary>
        /// Same listing as GetLDirs, but for files and folders together. A line is kept when its
        /// first 11 characters parse as a date, which is taken here as the mark of an entry line.
        /// The dir column then holds &lt;DIR&gt; for folders and other text for files.
        /// </summary>
        public static DataTable GetLAll(string Name)
        {
            try
            {
                Name = "dir \"" + (Name ?? "").Replace("\"", "") + "\"";
                DataSet myDataSet = new DataSet("AllDir");
                SqlCommand Cmd = new SqlCommand(@"begin
                    declare @Return varchar(2300);
                    CREATE TABLE #DBAZ (Name varchar(400))

                    INSERT #DBAZ EXECUTE @Return = master.dbo.xp_cmdshell @Cmd
                    select  SUBSTRING (name,40,1000) as Name,SUBSTRING (name,25,5) as dir from #DBAZ
                    where isdate(SUBSTRING (name,1,11))=1 and SUBSTRING(name,40,1)!='.'
                    drop table #DBAZ
                    end", cn);
                Cmd.Parameters.Add("@Cmd", SqlDbType.VarChar, 8000).Value = Name;
                Cmd.CommandType = CommandType.Text;
                SqlDataAdapter myDataAdapter = new SqlDataAdapter();
                myDataAdapter.SelectCommand = Cmd;
                myDataAdapter.Fill(myDataSet, "AllDir");
                Cmd.Dispose();
                myDataAdapter.Dispose();
                return myDataSet.Tables[0];
            }
            catch (SqlException e)
            {
                throw e;
            }

        }

    }
}
