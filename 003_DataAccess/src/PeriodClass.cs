/*
 * Reads and writes period records and their dated attendance-link rows on either SQL Server or
 * Oracle, picking the branch from the inherited m_DataType on each call. The DataSet overload of
 * UpdateInsertPeriodSys saves the first row of the first table as the period, then replaces every
 * link row for that period by deleting them and inserting each row that has both a date and an
 * attendance GUID. On Oracle, GUIDs are sent as byte arrays or as text from GetOracleString, and
 * they come back as raw bytes that are rebuilt into Guid values. Every command runs on the object
 * returned by GetConnection.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Data.SqlClient;
namespace DataAccess
{
	public class PeriodClass :BaseClass
	{
		/// <summary>
		/// Returns whatever DbTools.GetRec yields for the PeriodSys table and this GUID.
		/// </summary>
		public static DataSet GetPeriodSysInfo (Guid PeriodGUID)
		{
			return DbTools.GetRec(DbConst.Tables.PeriodSys,PeriodGUID);
		}
		/// <summary>
		/// Builds the empty table that GetTable fills; GetTable writes "Latinname", which the
		/// case-insensitive DataTable column lookup resolves to "LatinName".
		/// </summary>
		public static DataTable GetTableSchema()
		{
			DataTable dt=new DataTable(DbConst.Tables.PeriodSys);
			DataColumn dc =new DataColumn("GUID",System.Type.GetType("System.Guid"));
			dt.Columns.Add(dc);

			dc =new DataColumn("Number",System.Type.GetType("System.Int32"));
			dt.Columns.Add(dc);

			dc =new DataColumn("Code",System.Type.GetType("System.String"));
			dt.Columns.Add(dc);

			dc =new DataColumn("Name",System.Type.GetType("System.String"));
			dt.Columns.Add(dc);

			dc =new DataColumn("LatinName",System.Type.GetType("System.String"));
			dt.Columns.Add(dc);

			return dt;
		}
		/// <summary>
		/// Empty link table keyed by the same DbConst.Fields names that
		/// UpdateInsertPeriodSysAttSys(DataRow, Guid) reads, so rows added to it can be passed
		/// there.
		/// </summary>
		public static DataTable GetPeriodAttendancesysTableSchema()
		{
			DataTable dt=new DataTable(DbConst.Tables.PeriodSysAttSys);
			DataColumn dc =new DataColumn(DbConst.Fields.FldGUID,System.Type.GetType("System.Guid"));
			DataColumn dc1 =new DataColumn(DbConst.Fields.FldName,System.Type.GetType("System.String"));
			DataColumn dc2 =new DataColumn(DbConst.Fields.FldLatinName,System.Type.GetType("System.String"));
			DataColumn dc3 =new DataColumn(DbConst.Fields.FldPeriodSysGUID,System.Type.GetType("System.Guid"));
			DataColumn dc4 =new DataColumn(DbConst.Fields.FldAttendanceSysGUID,System.Type.GetType("System.Guid"));
			DataColumn dc5 =new DataColumn(DbConst.Fields.FldDate,System.Type.GetType("System.DateTime"));
			dt.Columns.Add(dc);
			dt.Columns.Add(dc1);
			dt.Columns.Add(dc2);
			dt.Columns.Add(dc3);
			dt.Columns.Add(dc4);
			dt.Columns.Add(dc5);
			return dt;
		}

		/// <summary>
		/// Saves one period row through the update/insert stored procedure and returns the row's
		/// own GUID; failures are rethrown, so a caller never receives Guid.Empty from this method.
		/// </summary>
		public static Guid UpdateInsertPeriodSys(DataRow r)
		{
			Guid g=Guid.Empty;

			if(m_DataType==DataBaseType.SQLServer)
			{
			SqlCommand Dcmd = new SqlCommand (DbConst.StoredProcedure.prcPeriodSys_UpdateInsert, (SqlConnection)GetConnection () ) ;			
			Dcmd.CommandType = CommandType.StoredProcedure ;
			Dcmd.Parameters.Add (DbConst.Param.GUID, SqlDbType.UniqueIdentifier) ;			
			Dcmd.Parameters.Add (DbConst.Param.Code ,SqlDbType.VarChar);
			Dcmd.Parameters.Add (DbConst.Param.Number ,SqlDbType.Int);
			Dcmd.Parameters.Add (DbConst.Param.Name,SqlDbType.VarChar);
			Dcmd.Parameters.Add (DbConst.Param.LatinName ,SqlDbType.VarChar);
			
			// Values are copied from the row as they are, so a DBNull field is sent as a NULL
			// parameter.
			Dcmd.Parameters [DbConst.Param.GUID].Value			  = r [DbConst.Fields.FldGUID];
			Dcmd.Parameters [DbConst.Param.Code].Value			  = r [DbConst.Fields.FldCode];
			Dcmd.Parameters [DbConst.Param.Number].Value	  =r [DbConst.Fields.FldNumber];
			Dcmd.Parameters [DbConst.Param.Name].Value      = r [DbConst.Fields.FldName];
			Dcmd.Parameters [DbConst.Param.LatinName].Value = r [DbConst.Fields.FldLatinName];

			try
			{
				Dcmd.ExecuteNonQuery ();
				g=(Guid)r [DbConst.Fields.FldGUID];
			}
			catch(Exception  odbEx)
			{
				string Message = odbEx.Message;
				g=Guid.Empty;
				
				throw odbEx;
			}
			finally
			{
				Dcmd.Dispose( );
			}
			return g;
		}
		else
		{
			OracleCommand Dcmd =  new OracleCommand (DbConst.StoredProcedure.prcPeriodSys_UpdateInsert, (OracleConnection) GetConnection ()) ;

			Dcmd.CommandType = CommandType.StoredProcedure ;
			// Oracle binds by literal names and types; the Code value is bound as
			// OracleType.Number, so it must convert to a number.
			Dcmd.Parameters.Add ("GUIDparam", OracleType.Raw) ;			
			Dcmd.Parameters.Add ("Codeparam", OracleType.Number);
			Dcmd.Parameters.Add ("Numparam", OracleType.Number);
			Dcmd.Parameters.Add ("Nameparam",OracleType.VarChar);
			Dcmd.Parameters.Add ("LatinNameparam",OracleType.VarChar);
			
			// Guid.ToByteArray gives the 16 bytes for the Raw parameter; the cast throws if the
			// GUID field is DBNull.
			Dcmd.Parameters [ "GUIDparam" ].Value      = ((Guid)r [DbConst.Fields.FldGUID]).ToByteArray () ;
			Dcmd.Parameters [ "Codeparam" ].Value      =r [DbConst.Fields.FldCode];
			Dcmd.Parameters [ "Numparam" ].Value      =	 r [DbConst.Fields.FldNumber];
			Dcmd.Parameters [ "Nameparam" ].Value      =  r [DbConst.Fields.FldName];
			Dcmd.Parameters [ "LatinNameparam" ].Value = r [DbConst.Fields.FldLatinName];

			try
			{
				Dcmd.ExecuteNonQuery () ;
				g=(Guid)r [DbConst.Fields.FldGUID];
			}
			catch(Exception odbEx)
			{
				string Message = odbEx.Message;
				g=Guid.Empty;
				throw odbEx;
			}
			finally
			{
				Dcmd.Dispose () ;
			}
			return g;
		}
		}

		/// <summary>
		/// Writes one link row for period g: on SQL Server through a stored procedure, on Oracle
		/// through a plain INSERT inside its own transaction.
		/// </summary>
		public static void UpdateInsertPeriodSysAttSys(DataRow r,Guid g)
		{
			if(m_DataType==DataBaseType.SQLServer)
			{
			 SqlCommand Dcmd = new SqlCommand (DbConst.StoredProcedure.prcPeriodSysAttendancesys_UpdateInsert, (SqlConnection)GetConnection () ) ;			
			Dcmd.CommandType = CommandType.StoredProcedure ;
			Dcmd.Parameters.Add (DbConst.Param.GUID, SqlDbType.UniqueIdentifier) ;			 
			Dcmd.Parameters.Add (DbConst.Param.PeriodSysGUID ,SqlDbType.UniqueIdentifier);
			Dcmd.Parameters.Add (DbConst.Param.Date ,SqlDbType.DateTime);
			Dcmd.Parameters.Add (DbConst.Param.AttendanceSysGUID,SqlDbType.UniqueIdentifier);
			
			Dcmd.Parameters [DbConst.Param.GUID].Value			  = r [DbConst.Fields.FldGUID];
			Dcmd.Parameters [DbConst.Param.PeriodSysGUID].Value			  = g;
			// The cast throws on a DBNull date; the DataTable overload filters such rows out
			// before calling here.
			Dcmd.Parameters [DbConst.Param.Date].Value	  =(DateTime )r [DbConst.Fields.FldDate];
			Dcmd.Parameters [DbConst.Param.AttendanceSysGUID].Value      = r [DbConst.Fields.FldAttendanceSysGUID];
			

			try
			{
				Dcmd.ExecuteNonQuery ();
				
			}
			catch(Exception  odbEx)
			{
				string Message = odbEx.Message;
				
				throw odbEx;
			}
			finally
			{
				Dcmd.Dispose( );
			}
			
		}

	 
		else
		{
			// The transaction and the command each take their connection from a separate
			// GetConnection call, so both calls must return the same connection for the command to
			// run under this transaction.
			OracleTransaction myTrans;
			myTrans = ((OracleConnection) GetConnection ()).BeginTransaction () ;

			OracleCommand cmd = new OracleCommand () ; 

			cmd.Connection = (OracleConnection) GetConnection () ;
                             
			cmd.Transaction = myTrans ;
			// Builds day/month/year hour:minute:second without zero padding, e.g. day 5, month 3
			// and time 9:07:03 give "5/3/", the year, then " 9:7:3"; this relies on to_date
			// accepting unpadded fields.
			string Date =((DateTime )r [DbConst.Fields.FldDate]).Day.ToString () + 
				"/" +  ((DateTime )r [DbConst.Fields.FldDate]).Month.ToString  () ;
			
			Date=Date+"/" +  ((DateTime )r [DbConst.Fields.FldDate]).Year.ToString () ;
			Date=Date+" " +((DateTime )r [DbConst.Fields.FldDate]).Hour.ToString () + ":" 
				+ ((DateTime )r [DbConst.Fields.FldDate]).Minute.ToString ()+":" + ((DateTime )r [DbConst.Fields.FldDate]).Second.ToString ();
			// No column list is given, so the four values bind in the table's column order: link
			// GUID, period GUID, date, attendance GUID.
			cmd.CommandText = "INSERT INTO periodsysattsys  VALUES(:GUIDParam,"
				+ ":PeriodParam,to_date(:DateParam,'dd/MM/yyyy HH24:MI:SS '),"
				
				+":AttParam)";
			cmd.Parameters.Add ("GUIDParam", OracleType.VarChar).Value = GetOracleString((Guid)r [DbConst.Fields.FldGUID ]);
			cmd.Parameters.Add ("PeriodParam", OracleType.VarChar).Value = GetOracleString(g);
			cmd.Parameters.Add ("DateParam", OracleType.VarChar).Value = Date;
			cmd.Parameters.Add ("AttParam", OracleType.VarChar).Value = GetOracleString ((Guid)r [DbConst.Fields.FldAttendanceSysGUID]);

			cmd.CommandType   = CommandType.Text        ;
			try
			{
				
				cmd.ExecuteNonQuery () ;

				myTrans.Commit();
				
			}
			catch(Exception  odbEx)
			{
				string Message = odbEx.Message;
				// Only this row's insert is rolled back; rows committed by earlier calls stay.
				myTrans.Rollback();
				throw odbEx;
			}
			finally
			{
				cmd.Dispose( );
			}
		}
		}

		/// <summary>
		/// Returns the period's link rows joined with attendance names, sorted by date. The date
		/// column is "Date" on SQL Server and "sys_Date" on Oracle, so callers see different column
		/// names per database.
		/// </summary>
		public static DataSet GetPeriodAttendancesys(Guid g)
		{
			DataSet ds = new DataSet ("PeriodSysAttSys");
			if(m_DataType==DataBaseType.SQLServer)
			{
			string strSQL = "Select P.*,A.Name,A.latinName from PeriodSysAttSys as P inner join Attendancesys as A on P.AttendanceSysGUID=A.GUID where PeriodSysGUID=@PeriodSysGUID ORDER BY p.Date" ;
			SqlCommand odCmd = new SqlCommand (strSQL, (SqlConnection)GetConnection ()) ;
			odCmd.CommandType = CommandType.Text ;
			odCmd.Parameters.Add ("@PeriodSysGUID", SqlDbType.UniqueIdentifier).Value = g;
			SqlDataAdapter odDA = new SqlDataAdapter () ;
			odDA.SelectCommand = odCmd ;
			odDA.Fill (ds, "PeriodSysAttSys") ;
			if (ds.Tables.Count > 0)
			{
				
				return ds ;
			}
			else
			{
			
				return null ;
			}
		}
			else
			{

				// Oracle uses a comma join with the match in WHERE and binds the period GUID as
				// text from GetOracleString.
				string strSQL="Select P.*,A.Name,A.latinName from PeriodSysAttSys  P ,Attendancesys  A  where P.AttendanceSysGUID=A.GUID and PeriodSysGUID=:PeriodParam ORDER BY p.sys_Date" ;
			
				DataTable dt=new DataTable("PeriodSysAttSys");
				OracleCommand odCmd = new OracleCommand(){
															 Connection=(OracleConnection )GetConnection(),
															 CommandText=strSQL
				};
				odCmd.Parameters.Add("PeriodParam", OracleType.VarChar).Value = GetOracleString(g);
		
			OracleDataReader odr= odCmd.ExecuteReader();

				// The table is built by hand because Oracle returns GUIDs as byte arrays that must
				// be converted one row at a time.
				dt.Columns.Add("GUID",System.Type.GetType("System.Guid"));
				dt.Columns.Add("PERIODSYSGUID",System.Type.GetType("System.Guid"));
				dt.Columns.Add("sys_Date",System.Type.GetType("System.DateTime"));
				dt.Columns.Add("ATTENDANCESYSGUID",System.Type.GetType("System.Guid"));
				dt.Columns.Add("Name");
				dt.Columns.Add("Latinname");
				while(odr.Read())
				{	DataRow dr=dt.NewRow();
					// Each GUID column must hold exactly 16 bytes; new Guid(byte[]) throws for any
					// other length, and the cast throws on DBNull.
					dr["GUID"]=new Guid((byte[])odr["GUID"])   ;
					dr["PERIODSYSGUID"]=new Guid((byte[])odr["PERIODSYSGUID"])   ;
					dr["sys_Date"]=odr["sys_Date"];
					dr["ATTENDANCESYSGUID"]=new Guid ((byte[])odr["AttendanceSysGUID"]);
					dr["Name"]=odr["Name"];
						dr["Latinname"]=odr["Latinname"];
					dt.Rows.Add(dr);
				}
				odr.Close();
				odCmd.Dispose();
				ds.Tables.Add(dt);
				return ds;



			}
		}


		/// <summary>
		/// Saves a whole period: first the period row, then the PeriodSysAttSys table as its
		/// complete link set. SQL Server passes the GUID returned by the first step, while Oracle
		/// rereads it from the PeriodSys table's first row; these match when that table is table 0.
		/// </summary>
		public static Guid UpdateInsertPeriodSys ( DataSet ds)
		{   
			Guid g=Guid.Empty;
			if(m_DataType==DataBaseType.SQLServer)
			{
				try
				{
					g=UpdateInsertPeriodSys(ds.Tables [0].Rows [0]);
					UpdateInsertPeriodSysAttSys (ds.Tables [DbConst.Tables.PeriodSysAttSys],g );
				}
				catch(Exception  odbEx)
				{
					g=Guid.Empty;
					
					throw odbEx;
				}
			}
			else
			{
				try
				{
					g=UpdateInsertPeriodSys(ds.Tables [0].Rows [0]);
					UpdateInsertPeriodSysAttSys (ds.Tables [DbConst.Tables.PeriodSysAttSys],(Guid )ds.Tables [DbConst.Tables.PeriodSys].Rows [0]["GUID"] );
				}
				catch(Exception  odbEx)
				{
					g=Guid.Empty;
					
					throw odbEx;
				}
			}
			
			return g;

		}

		/// <summary>
		/// Replaces the period's links: deletes every row for g in the table named by t.TableName,
		/// then inserts each row of t that passes the blank check. An empty t therefore clears all
		/// links for the period. The table name is concatenated into the SQL, so it must name a
		/// real table.
		/// </summary>
		public static void UpdateInsertPeriodSysAttSys (DataTable t,Guid g)
		{	
			string sqlstr="DELETE "+t.TableName +" ";	
			sqlstr=sqlstr+"WHERE  PeriodSysGUID =@PeriodSysGUID" ;
			if(m_DataType==DataBaseType.SQLServer)
			{
			SqlCommand Dcmd = new SqlCommand (sqlstr, (SqlConnection) GetConnection () ) ;
			Dcmd.Parameters.Add ("@PeriodSysGUID", SqlDbType.UniqueIdentifier).Value = g;
			
			try
			{
				Dcmd.ExecuteNonQuery () ;
			}
			catch(SqlException sqlEx)
			{
				throw sqlEx;
			}
			finally
			{
				Dcmd.Dispose () ;
			}

			foreach (DataRow r in t.Rows)
			{   
				// DBNull.ToString() returns "", so rows missing a date or attendance GUID are
				// skipped without error.
				if (r [DbConst.Fields.FldDate].ToString ()!="" && r [DbConst.Fields.FldAttendanceSysGUID].ToString () !="" )
				{
				UpdateInsertPeriodSysAttSys(r,g);
				}
			}
		}
		else
		{
			// Rebuilt with the colon-prefixed placeholder that the Oracle client expects.
			sqlstr="DELETE "+t.TableName +" ";	
			sqlstr=sqlstr+"WHERE  PeriodSysGUID =:PeriodParam" ;
			OracleCommand Dcmd = new OracleCommand (sqlstr, (OracleConnection) GetConnection () ) ;
			Dcmd.Parameters.Add ("PeriodParam", OracleType.VarChar).Value = GetOracleString (g);
			
			try
			{
				Dcmd.ExecuteNonQuery () ;
			}
			catch(OracleException sqlEx)
			{
				throw sqlEx;
			}
			finally
			{
				Dcmd.Dispose () ;
			}

			foreach (DataRow r in t.Rows)
			{   
				if (r [DbConst.Fields.FldDate].ToString ()!="" && r [DbConst.Fields.FldAttendanceSysGUID].ToString () !="" )
				{
					UpdateInsertPeriodSysAttSys(r,g);
				}
			}

		}
		}




		public static bool DeletePeriodSys ( Guid g)
		{
			if(m_DataType==DataBaseType.SQLServer)
			{
			SqlCommand Dcmd = new SqlCommand ( "DELETE From PeriodSys WHERE  GUID =@GUID "+ " Delete from PeriodSysAttSys where PeriodSysGUID=@GUID" , (SqlConnection) GetConnection () ) ;
			Dcmd.Parameters.Add ("@GUID", SqlDbType.UniqueIdentifier).Value = g;
			try
			{
				Dcmd.ExecuteNonQuery () ;
				return true ;
			}
			catch(SqlException sqlEx)
			{
				throw sqlEx;
			}
			finally
			{
				Dcmd.Dispose () ;
			}
		}
		else
		{
			OracleCommand Dcmd = new OracleCommand ( "" , (OracleConnection) GetConnection () ) ;
			string sql="DELETE From PeriodSys WHERE  GUID =:GUIDParam " ;
			Dcmd.CommandText=sql;
			Dcmd.Parameters.Add ("GUIDParam", OracleType.VarChar).Value = GetOracleString (g);

			try
			{
				Dcmd.ExecuteNonQuery () ;
				
			}
			catch(OracleException sqlEx)
			{
				throw sqlEx;
			}
			finally
			{
				Dcmd.Dispose () ;
			}
			
			// The same command, with GUIDParam still bound, is given new text and a connection and
			// executed again after its first Dispose.
			sql=  " Delete from PeriodSysAttSys where PeriodSysGUID=:GUIDParam";
			Dcmd.CommandText = sql ;
			Dcmd.Connection = (OracleConnection) GetConnection () ;

			try
			{
				Dcmd.ExecuteNonQuery () ;
				
			}
			catch(OracleException sqlEx)
			{
				throw sqlEx;
			}
			finally
			{
				Dcmd.Dispose () ;
			}
			
			return true;
		}
		}

 
		/// <summary>
		/// Turns an Oracle reader of period rows into the GetTableSchema shape, taking Number from
		/// column "Num" and rebuilding the GUID from raw bytes; it reads to the end but does not
		/// close the reader.
		/// </summary>
		public static DataTable GetTable(OracleDataReader odr)
		{
			DataTable dt=GetTableSchema();
			while (odr.Read())
			{
				DataRow dr=dt.NewRow();
				
				dr["GUID"]=new System.Guid((byte[])odr["GUID"])   ;
				dr["Number"]  = odr["Num"]  ;
				dr["Code"]  = odr["Code"]  ;
				dr["Name"]  = odr["Name"]  ;
				dr["Latinname"] = odr["Latinname"] ;
				
				dt.Rows.Add(dr);
			}
			return dt;
		}
	}
}
