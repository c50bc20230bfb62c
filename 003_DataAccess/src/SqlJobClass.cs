/*
 * Manages SQL Server Agent jobs and a local table called localjob. SqlJobClass exposes only static
 * methods, and each one gets its connection from GetConnection on the base class. Creating or
 * editing a job goes through the prc_CreateJob stored procedure inside a read-committed
 * transaction. The form settings for a job are stored as one localjob row, keyed by the Agent
 * job_id. GeJobGuid turns a job name into that job_id, which the read and delete methods then
 * take. Most methods catch exceptions, show the message in a message box and return null, 0,
 * Guid.Empty, an error string or true; CreateOrEditeJob and InsertjobIntoDataBase let errors reach
 * the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
namespace DataAccess
{
    public class SqlJobClass : BaseClass
    {
        /// <summary>
        /// Sends every argument unchanged to prc_CreateJob, so each parameter name here must match
        /// one declared by the procedure. Dates, times, the SQL text and isenabled are sent as
        /// VarChar text and are not checked or converted here.
        /// </summary>
        public static void CreateOrEditeJob(string Name, int freq_type_day_week_month, int freq_interval_Day, int freq_subday_type_hour_mint_sec, int freq_subday_interval_param, int freq_recurrence_factor_Param, int freq_relative_interval_param, string StartDate, string EndDate, string StartTIme, string endTime,string sql,string owner_login_name_param,string isenabled,Guid schedule_uid_param)
        { 
        string strCon=GetConnection().ConnectionString;
        // The command and the transaction both use this connection. BeginTransaction needs it to
        // be open already, and nothing in this method opens it.
        SqlConnection strDb=(SqlConnection)GetConnection();
        SqlCommand command=new SqlCommand(DbConst.StoredProcedure.prc_CreateJob,strDb);
        command.CommandType=System.Data.CommandType.StoredProcedure;
        command.Parameters.Add("@Name",SqlDbType.VarChar).Value=Name;
        command.Parameters.Add("@freq_type_day_week_month",SqlDbType.Int).Value=freq_type_day_week_month;
        command.Parameters.Add("@freq_interval_Day",SqlDbType.Int).Value=freq_interval_Day;
        command.Parameters.Add("@freq_subday_type_hour_mint_sec",SqlDbType.Int).Value=freq_subday_type_hour_mint_sec;
        command.Parameters.Add("@freq_subday_interval_param",SqlDbType.Int).Value=freq_subday_interval_param;
        command.Parameters.Add("@freq_recurrence_factor_Param",SqlDbType.Int).Value=freq_recurrence_factor_Param;
        command.Parameters.Add("@freq_relative_interval_param",SqlDbType.Int).Value=freq_relative_interval_param;
        command.Parameters.Add("@StartDate",SqlDbType.VarChar).Value=StartDate;
        command.Parameters.Add("@EndDate",SqlDbType.VarChar).Value=EndDate;
        command.Parameters.Add("@StartTIme",SqlDbType.VarChar).Value=StartTIme;
        command.Parameters.Add("@endTime",SqlDbType.VarChar).Value=endTime;
        command.Parameters.Add("@sql",SqlDbType.VarChar).Value=sql;
        command.Parameters.Add("@owner_login_name_param",SqlDbType.VarChar).Value=owner_login_name_param;
        command.Parameters.Add("@isenabled",SqlDbType.VarChar).Value=isenabled;
        command.Parameters.Add("@schedule_uid_param",SqlDbType.UniqueIdentifier).Value=schedule_uid_param;
        SqlTransaction tran=null;
        // Read committed keeps the procedure from reading changes that other transactions have not
        // committed. The transaction name comes from DbConst.Trans.UpdateInsertDay.
        tran=strDb.BeginTransaction(IsolationLevel.ReadCommitted,DbConst.Trans.UpdateInsertDay);
        // While the connection has a pending local transaction, SqlCommand throws if the command
        // is not enlisted in it, so this assignment must come before ExecuteNonQuery.
        command.Transaction=tran;
        try
        {
            command.ExecuteNonQuery();
            tran.Commit();
                    
        }
        catch(Exception err)
        {
            string ERR=err.Message;
            // The rollback undoes any work the procedure did before it failed. The exception is
            // then rethrown so the caller still sees the failure.
            tran.Rollback();
            throw err;
        }
        }

        /// <summary>
        /// Inserts one localjob row with a positional VALUES list, so the order of the arguments
        /// must match the table's column order exactly. Integer arguments are written into the SQL
        /// as text. The day flags, radio buttons, isenabled, IsBackup and DelBackup are quoted as
        /// string literals, and the other integers are left bare. String arguments go through
        /// parameters.
        /// </summary>
        public static void InsertjobIntoDataBase(Guid job_id,string JobName,int Schedule_type,int compobox_type,int WeekUpDown,int SaturDay,int SunDay,int MonDay,int ThursDay,int WednesDay,int TuesDay,int FriDay,int radioButton1,int radioButton2,int Month_day_up_down,int MonthUpDown,int month_day_Num,int Month_day_Name,int month_up_down_2,int DayUpDown,int radioButton3,int radioButton4,string occurAT,int numericUpDown1,int comboBox1,string StartAt,string EndAT,string dateTimePicker1,int radioButton5,int radioButton6, string dateTimePicker2,int isenabled,int IsBackup,int DelBackup,string path)
        {
            // Each "\r" plus the newline inside the verbatim string only breaks the VALUES list
            // across lines, and SQL Server ignores that whitespace. For example, SaturDay = 1
            // becomes the literal '1', while Schedule_type = 1 becomes a bare 1.
            string InsertStr=@"INSERT INTO [localjob]VALUES
('"+job_id.ToString()+
"'\r"+@"
,@JobName"+
"\r"+@"
,"+Schedule_type.ToString()+
"\r"+@"
,"+compobox_type.ToString()+
"\r"+@"
,"+WeekUpDown.ToString()+
"\r"+@"
,'"+SaturDay.ToString()+
"'\r"+@"
,'"+SunDay.ToString()+
"'\r"+@"
,'"+MonDay.ToString()+
"'\r"+@"
,'"+ThursDay.ToString()+
"'\r"+@"
,'"+WednesDay.ToString()+
"'\r"+@"
,'"+TuesDay.ToString()+
"'\r"+@"
,'"+FriDay.ToString()+
"'\r"+@"
,'"+radioButton1.ToString()+
"'\r"+@"
,'"+radioButton2.ToString()+
"'\r"+@"
,"+Month_day_up_down.ToString()+
"\r"+@"
,"+MonthUpDown.ToString()+
"\r"+@"
,"+month_day_Num.ToString()+
"\r"+@"
,"+Month_day_Name.ToString()+
"\r"+@"
,"+month_up_down_2.ToString()+
"\r"+@"
,"+DayUpDown.ToString()+
"\r"+@"
,'"+radioButton3.ToString()+
"'\r"+@"
,'"+radioButton4.ToString()+
"'\r"+@"
,@occurAT"+
"\r"+@"
,"+numericUpDown1.ToString()+
"\r"+@"
,"+comboBox1.ToString()+
"\r"+@"
,@StartAt"+
"\r"+@"
,@EndAT"+
"\r"+@"
,@dateTimePicker1"+
"\r"+@"
,'"+radioButton5.ToString()+
"'\r"+@"
,'"+radioButton6.ToString()+
"'\r"+@"
,@dateTimePicker2"+
"\r"+@"
,'"+isenabled.ToString()+
"'\r"+@"
,'"+IsBackup.ToString()+
"'\r"+@"
,'"+DelBackup.ToString()+
"'\r"+@"
,@path" +")";
            DataSet ds=new DataSet("job");
            SqlCommand comm= new SqlCommand(InsertStr,(SqlConnection)GetConnection());
            comm.CommandType=System.Data.CommandType.Text;
            // A parameter whose Value is null is treated as not supplied, and the command then
            // fails. So every null string is stored as an empty string instead.
            comm.Parameters.Add("@JobName",SqlDbType.VarChar).Value=JobName??string.Empty;
            comm.Parameters.Add("@occurAT",SqlDbType.VarChar).Value=occurAT??string.Empty;
            comm.Parameters.Add("@StartAt",SqlDbType.VarChar).Value=StartAt??string.Empty;
            comm.Parameters.Add("@EndAT",SqlDbType.VarChar).Value=EndAT??string.Empty;
            comm.Parameters.Add("@dateTimePicker1",SqlDbType.VarChar).Value=dateTimePicker1??string.Empty;
            comm.Parameters.Add("@dateTimePicker2",SqlDbType.VarChar).Value=dateTimePicker2??string.Empty;
            comm.Parameters.Add("@path",SqlDbType.VarChar).Value=path??string.Empty;
            comm.ExecuteNonQuery();
    }
        /// <summary>
        /// Returns the first localjob row whose job_id matches, or null when none matches or after
        /// a failure has been shown. The row stays attached to its DataTable, so callers can read
        /// its columns by name.
        /// </summary>
        public static System.Data.DataRow GetJobInfoForEdit(System.Guid job_id)
        {
            try
            {
            DataSet ds=new DataSet("job");
            SqlCommand command=new SqlCommand("select * from localjob where job_id='"+job_id.ToString()+"'",(SqlConnection)GetConnection());
            command.CommandType=System.Data.CommandType.Text;
            SqlDataAdapter adapter=new SqlDataAdapter();
            adapter.SelectCommand=command;
            adapter.Fill(ds,"job");
            if(ds.Tables.Count<=0)
                return null;
            if(ds.Tables[0].Rows.Count>0)
                return ds.Tables[0].Rows[0];
            return null;
            }
            catch(Exception e)
            {
            MessageBox.Show(e.Message);
            return null;
            }
        }
        /// <summary>
        /// Returns the number of localjob rows removed. The result is 0 both when no row matched
        /// and after a failure has been shown.
        /// </summary>
        public static int DeletejobDataBase(Guid job_id)
        {
            try{
            DataSet ds=new DataSet("job");
            SqlCommand command=new SqlCommand("delete from localjob where job_id='"+job_id.ToString()+"'",(SqlConnection)GetConnection());
            command.CommandType=System.Data.CommandType.Text;
            return command.ExecuteNonQuery();
            
            }catch(Exception e){
            MessageBox.Show(e.Message);
            return 0;        
            }
        }
        /// <summary>
        /// Looks up the Agent job by its exact name in msdb sysjobs and returns the job_id of the
        /// first row. It returns Guid.Empty when there is no match or after a failure, so callers
        /// must check for Guid.Empty before passing the result on.
        /// </summary>
        public static Guid GeJobGuid(string Name)
        {
            try{
            DataSet ds=new DataSet("job");
            SqlCommand command=new SqlCommand("select job_id from MSDB.dbo.sysjobs where name=@Name",(SqlConnection)GetConnection());
            command.CommandType=System.Data.CommandType.Text;
            command.Parameters.Add("@Name",SqlDbType.VarChar).Value=Name??string.Empty;
            SqlDataAdapter adapter=new SqlDataAdapter();
            adapter.SelectCommand=command;
            adapter.Fill(ds,"job");
           if(ds.Tables.Count<=0)
               return Guid.Empty;
           if(ds.Tables[0].Rows.Count>0)
                return (Guid)ds.Tables[0].Rows[0]["job_id"];
           return Guid.Empty;
            }catch(Exception e){
            MessageBox.Show(e.Message); 
            return Guid.Empty;
            }
        }
        /// <summary>
        /// Database is the name of the connection's current database, not the name of the server.
        /// </summary>
        public static string GetDataBaseName()
        {
        string datasourse=GetConnection().Database;
        return datasourse;
        }
        
           /// <summary>
           /// The query starts from localjob, so only jobs recorded locally appear. The left joins
           /// keep such a job even when msdb has no matching row, and its msdb columns are then
           /// null. A job with several steps or schedules repeats once per pairing; for example, 2
           /// steps and 1 schedule give 2 rows. Results are sorted by the JobName alias.
           /// </summary>
           public static DataTable GetJobsInfo()
        {
            try
            {
            DataSet ds=new DataSet("job");
			SqlCommand command=new SqlCommand("select  l.job_id,l.JobName As Name ,j.enabled As Enabled,s.last_run_date,s.last_run_time ,ser.next_run_date,ser.next_run_time,j.date_created,j.date_modified,j.description from localjob as l left outer join  MSDB.dbo.sysjobs as j on l.job_id=j.job_id left outer join MSDB.dbo.sysjobsteps as s on l.job_id=s.job_id left outer join MSDB.dbo.sysjobschedules as ser on l.job_id=ser.job_id\r"+@"
where l.JobName!='syspolicy_purge_history' order by JobName",(SqlConnection)GetConnection());
            command.CommandType=System.Data.CommandType.Text;
            SqlDataAdapter adapter=new SqlDataAdapter();
            adapter.SelectCommand=command;
            adapter.Fill(ds,"job");
            if(ds.Tables.Count<=0)
                return null;
           return ds.Tables[0];
            }
            catch(Exception e)
            {
            MessageBox.Show(e.Message);
            return null;
            }
        }
        /// <summary>
        /// Uses the same column list and aliases as GetJobsInfo, so both results can bind to the
        /// same grid columns. Here msdb sysjobs is the driving table instead of localjob.
        /// </summary>
        public static DataTable GetJobsInfoColumns()
        {
            try
            {
            DataSet ds=new DataSet("job");
			SqlCommand command=new SqlCommand("select  j.job_id,j.name As Name ,j.enabled As Enabled,s.last_run_date,s.last_run_time ,ser.next_run_date,ser.next_run_time,j.date_created,j.date_modified,j.description from MSDB.dbo.sysjobs as j left outer join MSDB.dbo.sysjobsteps as s on j.job_id=s.job_id\r"+@"
left outer join MSDB.dbo.sysjobschedules as ser on j.job_id=ser.job_id\r"+@"
where j.name!='syspolicy_purge_history' and j.job_id is null",(SqlConnection)GetConnection());
            command.CommandType=System.Data.CommandType.Text;
            SqlDataAdapter adapter=new SqlDataAdapter();
            adapter.SelectCommand=command;
            adapter.Fill(ds,"job");
            if(ds.Tables.Count<=0)
                return null;
           return ds.Tables[0];
            }catch(Exception e){
            MessageBox.Show(e.Message);
            return null;
            }
        }
        /// <summary>
        /// Returns the step-1 history rows for one job, with run_date, run_time and run_status
        /// exactly as msdb stores them. The filter on h.step_id drops the rows that the left join
        /// adds for a job with no history, so such a job gives an empty table, not null.
        /// </summary>
        public static DataTable GetJobHistory(Guid g)
        {
         
            try{
            DataSet ds=new DataSet("job");
			SqlCommand command=new SqlCommand("select j.job_id ,h.run_date,h.run_time,h.run_status, message from MSDB.dbo.sysjobs as j left outer join MSDB.dbo.sysjobhistory as h on j.job_id = h.job_id\r"+@"
where h.step_id=1 and j.job_id='"+g.ToString()+"'",(SqlConnection)GetConnection());
            command.CommandType=System.Data.CommandType.Text;
            SqlDataAdapter adapter=new SqlDataAdapter();
            adapter.SelectCommand=command;
            adapter.Fill(ds,"job");
            if(ds.Tables.Count<=0)
                return null;
           return ds.Tables[0];
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }
            
        }
        public static string DeleteJob(Guid g)
        {
          try
          {
            DataSet ds=new DataSet("job");
			SqlCommand command=new SqlCommand("EXEC msdb.dbo.sp_delete_job @job_id=N'"+g.ToString()+"'",(SqlConnection)GetConnection());
            command.CommandType=System.Data.CommandType.Text;
            // The localjob row is deleted before sp_delete_job runs. If the Agent call then fails,
            // the local row has already been removed and the error message is returned.
            DeletejobDataBase(g);
            // Any result other than 0 gives "true" (-1 comes back when the procedure runs with row
            // counting off) and 0 gives "false". On an exception the error text is returned
            // instead, so callers must compare against these exact strings.
            if(command.ExecuteNonQuery()!=0)
                return "true";
           return "false";
            }catch(Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// Returns true when msdb sysjobs_view has any job with this exact name. After a failure it
        /// shows the message and still returns true, so callers act as if the name were taken.
        /// </summary>
        public static bool jobExist(string Name)
        {
            try{
            DataSet ds=new DataSet("job");
            SqlCommand command=new SqlCommand("select * from msdb.dbo.sysjobs_view WHERE name =@Name",(SqlConnection)GetConnection());
            command.CommandType=System.Data.CommandType.Text;
            command.Parameters.Add("@Name",SqlDbType.VarChar).Value=Name??string.Empty;
            SqlDataAdapter adapter=new SqlDataAdapter();
            adapter.SelectCommand=command;
            adapter.Fill(ds,"job");
            // Tables[0] is read without checking Tables.Count first.
            if(ds.Tables[0].Rows.Count>=1)
           return true;
            return false;
            }catch(Exception e)
            {
                MessageBox.Show(e.Message);
                return true;
            }
        }

    }
}
