/*
 * Reads and writes attendance-system records and the related time-state, parameter and
 * calculation-template data. It chooses between SQL Server and Oracle at run time through the
 * inherited m_DataType value and gets every connection from GetConnection. A saved attendance
 * system is a header row plus three kinds of child rows: sectors in AttendanceSysDetail, separates
 * in AttSysSeparate and classic day rows in AttSysClassic. InsertAttendance and UpdateAttendance
 * drive a save: they write the header through AttendanceSysData.UpdateInsert, give every child row
 * a fresh GUID and the header's GUID, then pass the rows to AttendanceSysDetailData and
 * UpdateInsertClassicSys. The SQL Server branches mostly call stored procedures with typed
 * parameters, while the Oracle branches use procedures or text commands and turn RAW byte arrays
 * back into Guid values. Each write step in a save commits its own transaction, so a save is a
 * series of separately committed steps.
 */
using System;
using System.Data; 
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess
{
	// INSERT AND UPDATE DATA IN TABLES 
	public class AttendanceData : BaseClass
	{
		//*******************************************************************************
		// CONSTRACTOR
		//*******************************************************************************
		public AttendanceData()
		{
		}

		//-------------------------------------------------------------------------------
		// class AttendanceSysData
		public class AttendanceSysData : BaseClass
		{
			//*********************************************************************************
            public class FieldNames
			{
				public FieldNames() {}
				
				/// <summary>
				/// Each column name is taken from DbConst, so GetTableSchema and the parameter
				/// lookups in UpdateInsert index the same DataRow columns. Changing a DbConst value
				/// renames the column in those places. It does not rename it in GetTable, which
				/// indexes rows with literal strings such as "GUID" and "Number", so the two must
				/// be kept equal by hand.
				/// </summary>
				public static string GUID = DbConst.Fields.FldGUID;
                public static string Number = DbConst.Fields.FldNumber;
				public static string Name = DbConst.Fields.FldName;
				public static string LatinName = DbConst.Fields.FldLatinName;
				public static string Code = DbConst.Fields.FldCode;
				public static string PartInHour = DbConst.Fields.FldPartInHour;
                public static string StartDay= DbConst.Fields.FldStartDay;
			}
			//*********************************************************************************
			public AttendanceSysData()
			{}
            /// <summary>
            /// Returns the latest Date stored in EmpAttendanceSys for one employee. It builds a SQL
            /// Server command directly and never checks m_DataType, so it needs GetConnection to
            /// return a SqlConnection; any other connection type makes the cast throw
            /// InvalidCastException. When the employee has no row, the method returns the current
            /// time instead of a stored date. Callers therefore cannot tell "no history" apart from
            /// a record dated right now.
            /// </summary>
            public static DateTime getEmpAttendaceDate(Guid EmpGuid)
            {
                DataSet dsEmp = new DataSet();
                
                SqlConnection conn = (SqlConnection)GetConnection();
                // TOP 1 combined with ORDER BY Date DESC keeps only the newest row. For example,
                // if an employee has rows dated on three different days, only the latest of the
                // three is read. The employee GUID goes into the query text in the standard
                // hyphenated Guid.ToString form, wrapped in quotes.
                SqlCommand cmd = new SqlCommand("select top 1 Date  from EmpAttendanceSys where EmpGUID='"+EmpGuid.ToString()+"'order by Date desc", conn);
                cmd.CommandType = System.Data.CommandType.Text;
                SqlDataAdapter adap = new SqlDataAdapter();
                adap.SelectCommand = cmd;
                adap.Fill(dsEmp);
                // Two guards run before reading the value. The first covers a fill that produced
                // no table, the second a table with no rows; both return DateTime.Now. Only after
                // both pass is the first row's Date column cast to DateTime.
                if (dsEmp.Tables.Count <= 0)
                    return DateTime.Now;
                if (dsEmp.Tables[0].Rows.Count <= 0)
                    return DateTime.Now;
                return (DateTime)dsEmp.Tables[0].Rows[0]["Date"];
            }
            /// <summary>
            /// Works the same way as getEmpAttendaceDate, but the latest Date is read from
            /// EmpCustomParam and must match both the employee and the parameter GUID. It also
            /// falls back to DateTime.Now when no row matches, and it too is tied to a
            /// SqlConnection.
            /// </summary>
            public static DateTime getEmpParamDate(Guid EmpGuid, Guid paramguid)
            {
                DataSet dsEmp = new DataSet();

                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand cmd = new SqlCommand("select top 1 Date from EmpCustomParam where EmpGUID='" + EmpGuid.ToString() + "' and ParamGUID='"+paramguid.ToString()+"'order by date desc", conn);
                cmd.CommandType = System.Data.CommandType.Text;
                SqlDataAdapter adap = new SqlDataAdapter();
                adap.SelectCommand = cmd;
                adap.Fill(dsEmp);
                if (dsEmp.Tables.Count <= 0)
                    return DateTime.Now;
                if (dsEmp.Tables[0].Rows.Count <= 0)
                    return DateTime.Now;
                return (DateTime)dsEmp.Tables[0].Rows[0]["Date"];
            }
            //---------------------------------------------------
            // define the schema of the table that the
            // function will return 

            public static DataTable GetTableSchema()
            {
                // Builds an empty typed table with 13 columns for one attendance-system header.
                // The first seven column names come through FieldNames; the rest come straight
                // from DbConst.Fields. The table's name is DbConst.Tables.AttendanceSys. GetTable
                // fills this table from Oracle, and UpdateInsert later reads the same column names
                // from a row.
                DataTable Tb = new DataTable(DbConst.Tables.AttendanceSys);

                DataColumn Column = new DataColumn(FieldNames.GUID, Type.GetType("System.Guid"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(FieldNames.Number, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(FieldNames.Name, Type.GetType("System.String"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(FieldNames.LatinName, Type.GetType("System.String"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(FieldNames.Code, Type.GetType("System.String"));
                Tb.Columns.Add(Column);
 
                Column = new DataColumn(FieldNames.PartInHour, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(FieldNames.StartDay, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column); 

                // These columns are named directly from DbConst.Fields, not through FieldNames.
                // UpdateInsert reads them back with the literal names "ContinueToOut",
                // "MinBetweenInOut", "DayStart", "Weekly" and "DayCount" in its SQL Server branch,
                // so those DbConst values must equal these literals.
                Column = new DataColumn(DbConst.Fields.FldContinueToOut, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldMinBetweenInOut, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldDayStart, Type.GetType("System.DateTime"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldWeekly, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldDayCount, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                // BeginDate is part of the schema, but GetTable never assigns it, so every row
                // read from Oracle leaves it as DBNull. The Oracle branch of UpdateInsert does not
                // read it either; it sends the current time as begindateparam instead.
                Column = new DataColumn(DbConst.Fields.FldBeginDate, Type.GetType("System.DateTime"));
                Tb.Columns.Add(Column);

                return Tb;
            }

			//---------------------------------------------------
			// retreive data from the source DataReader
			// and arrange it in a new DataTable 
			public static DataTable GetTable(OracleDataReader odr)
            {
				// Copies every row of an open Oracle reader into the header schema, reading
				// forward until Read returns false. An empty reader yields an empty table that
				// still has all its columns. The reader is not closed here.
				DataTable DT = GetTableSchema(); 

				while ( odr.Read() )
                { 
					DataRow R = DT.NewRow();
					// Oracle holds the GUID as RAW bytes. The Guid(byte[]) constructor uses the
					// same byte layout that Guid.ToByteArray produces in UpdateInsert, so a value
					// written there reads back unchanged here. A null GUID column would make the
					// byte[] cast throw.
					R["GUID"]= new Guid((byte[])odr["GUID"]);
					// The Oracle column is named Num, but the DataTable column is Number. This
					// renaming keeps the table shape the same as the SQL Server list, which calls
					// the column Number.
					R["Number"]=odr["Num"];
                    R["Name"] = odr["Name"];
					R["LatinName"]=odr["LatinName"];
                    R["Code"] = odr["Code"];
                    R["PartInHour"] = odr["PartInHour"];
                    R["StartDay"] = odr["StartDay"]; 
                    R["ContinueToOut"]=odr["ContinueToOut"];
                    R["MinBetweenInOut"]=odr["MinBetweenInOut"];
                    R["DayStart"] =odr["DayStart"];
                    R["Weekly"] = odr["Weekly"]; 
                    R["DayCount"] = odr["DayCount"];
                    DT.Rows.Add(R);
				}
				
				return DT;
			 }
             //---------------------------------------------------
            // update and insert card to Table 
            public Guid UpdateInsert(DataTable dt)
            {
                // Saves one attendance-system header, whether it is new or existing, through a
                // single update-or-insert stored procedure, and returns the header's GUID. The
                // GUID is not generated here: the caller must put it in the row first, and the
                // same value is handed back after the commit. The write runs in its own
                // transaction. On failure the transaction is rolled back and the exception is
                // rethrown, so a successful return always carries the row's own GUID.
                Guid G;
                if (m_DataType == DataBaseType.SQLServer)
                {
                    // Only the first row of the table is saved; any later rows are ignored. An
                    // empty table makes Rows[0] throw IndexOutOfRangeException before any database
                    // work starts.
                    DataRow r = dt.Rows[0];
                    SqlConnection Conn = (SqlConnection)GetConnection();
                    SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcAttendanceSys_UpdateInsert, Conn);

                    cmd.CommandType = CommandType.StoredProcedure; // type of the command 
                    cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[AttendanceData.AttendanceSysData.FieldNames.GUID];
                    cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[AttendanceData.AttendanceSysData.FieldNames.Number];
                    cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[AttendanceData.AttendanceSysData.FieldNames.Name];
                    cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[AttendanceData.AttendanceSysData.FieldNames.LatinName];
                    cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[AttendanceData.AttendanceSysData.FieldNames.Code];
                    cmd.Parameters.Add(DbConst.Param.PartInHour, SqlDbType.Int).Value = r[AttendanceData.AttendanceSysData.FieldNames.PartInHour];
                    cmd.Parameters.Add(DbConst.Param.StartDay, SqlDbType.Int).Value = r[AttendanceData.AttendanceSysData.FieldNames.StartDay]; 
                    // From here on, the parameter names are literals and not DbConst.Param values.
                    // The row column names are also literals, so the table passed in must really
                    // contain columns named exactly ContinueToOut, DayStart, MinBetweenInOut,
                    // Weekly and DayCount.
                    cmd.Parameters.Add("@ContinueToOut", SqlDbType.Int).Value = r["ContinueToOut"];
                    cmd.Parameters.Add("@DayStart", SqlDbType.DateTime).Value = r["DayStart"];
                    cmd.Parameters.Add("@MinBetweenInOut", SqlDbType.Int).Value = r["MinBetweenInOut"];
                    cmd.Parameters.Add("@Weekly", SqlDbType.Int).Value = r["Weekly"];
                    cmd.Parameters.Add("@DayCount", SqlDbType.Int).Value = r["DayCount"];

                    // These three columns are not part of GetTableSchema, yet DataRow.IsNull
                    // throws ArgumentException when a column does not exist. The table passed in
                    // must therefore have them added. A null value is sent as 0; otherwise the
                    // value must unbox as an int, so for example a long stored in the column would
                    // fail the cast.
                    cmd.Parameters.Add("@ProcessDeviceState", SqlDbType.Int).Value = r.IsNull("ProcessDeviceState") ? 0 : (int)r["ProcessDeviceState"];
                    cmd.Parameters.Add("@ProcessFirstInLastOut", SqlDbType.Int).Value = r.IsNull("ProcessFirstInLastOut") ? 0 : (int)r["ProcessFirstInLastOut"];
                    cmd.Parameters.Add("@processInOutRanges", SqlDbType.Int).Value = r.IsNull("processInOutRanges") ? 0 : (int)r["processInOutRanges"];

                    // The transaction is named, and the rollback below passes the same name. This
                    // ties the rollback to the transaction started here. ReadCommitted means the
                    // procedure sees only data that other sessions have already committed.
                    SqlTransaction trans = Conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertAttendanceSys);
                    cmd.Transaction = trans;
                    //Execute command and commit changes
                    try
                    {
                        cmd.ExecuteNonQuery();
                        trans.Commit();
                        G = (Guid)r[DbConst.Fields.FldGUID];
                    }
                    catch (Exception Exp)
                    {
                        string Err = Exp.Message;
                        trans.Rollback(DbConst.Trans.UpdateInsertAttendanceSys);
                        G = Guid.Empty;
                        throw Exp;
                    }
                }
                else
                {
                    // The Oracle branch sends the same header fields by position-style parameter
                    // names such as GUIDParam and NumParam. The procedure name comes from the same
                    // DbConst constant as on SQL Server. It does not send the three Process*
                    // values that the SQL Server branch adds.
                    DataRow r = dt.Rows[0];
                    OracleConnection oracleCon = (OracleConnection)GetConnection();
                    OracleCommand oracleCmd = new OracleCommand(DbConst.StoredProcedure.PrcAttendanceSys_UpdateInsert
                        , oracleCon);
                    oracleCmd.CommandType = CommandType.StoredProcedure; // type of the command 
                    // RAW parameters take bytes, so the Guid column is converted with ToByteArray.
                    // The cast to Guid requires a real Guid in the row; DBNull in the GUID column
                    // throws InvalidCastException here, before the command runs.
                    oracleCmd.Parameters.Add("GUIDParam", OracleType.Raw).Value = ((Guid)r[AttendanceData.AttendanceSysData.FieldNames.GUID]).ToByteArray();
                    oracleCmd.Parameters.Add("NumParam", OracleType.Number).Value = r[AttendanceData.AttendanceSysData.FieldNames.Number];
                    oracleCmd.Parameters.Add("NameParam", OracleType.VarChar).Value = r[AttendanceData.AttendanceSysData.FieldNames.Name];
                    oracleCmd.Parameters.Add("LatinNameParam", OracleType.VarChar).Value = r[AttendanceData.AttendanceSysData.FieldNames.LatinName];
                    oracleCmd.Parameters.Add("CodeParam", OracleType.VarChar).Value = r[AttendanceData.AttendanceSysData.FieldNames.Code];
                    oracleCmd.Parameters.Add("PartInHourParam", OracleType.Number).Value = r[AttendanceData.AttendanceSysData.FieldNames.PartInHour];
                    oracleCmd.Parameters.Add("StartDayParam", OracleType.Number).Value = r[DbConst.Fields.FldStartDay];
                    oracleCmd.Parameters.Add("continuetooutparam", OracleType.Number).Value = r[DbConst.Fields.FldContinueToOut];
                    oracleCmd.Parameters.Add("Minbetweenoutparam", OracleType.Number).Value = r[DbConst.Fields.FldMinBetweenInOut];
                    oracleCmd.Parameters.Add("daystartparam", OracleType.DateTime).Value = r[DbConst.Fields.FldDayStart];
                    oracleCmd.Parameters.Add("weeklyparam", OracleType.Number).Value = r[DbConst.Fields.FldWeekly];
                    oracleCmd.Parameters.Add("daycountparam", OracleType.Number).Value = r[DbConst.Fields.FldDayCount];

                    // BeginDate is not taken from the row. Every save from this branch stamps the
                    // current time, so an update sets BeginDate to the moment of that update as
                    // well.
                    oracleCmd.Parameters.Add("begindateparam", OracleType.DateTime).Value = DateTime.Now;

                    // An unnamed Oracle transaction wraps the single procedure call. Commit makes
                    // the header visible to other sessions; on any exception the transaction is
                    // rolled back before the exception is rethrown.
                    OracleTransaction trans = oracleCon.BeginTransaction();
                    oracleCmd.Transaction = trans;
                    //Execute command and commit changes
                    try
                    {
                        oracleCmd.ExecuteNonQuery();
                        trans.Commit();
                        G = (Guid)r[DbConst.Fields.FldGUID];
                    }
                    catch (Exception Exp)
                    {
                        //Rollback changes if there are an error			
                        string Err = Exp.Message;
                        trans.Rollback();
                        G = Guid.Empty;
                        throw Exp;
                    }


                }
                return G;
            }
			//---------------------------------------------------
			// delete card from Table 
			public bool DeleteCard(Guid g) 
            {
                // Deletes one attendance system by GUID. On Oracle the classic day rows and the
                // separates are removed first, each by its own committed transaction, and then the
                // header record is removed through DbTools. On SQL Server only the DbTools call
                // runs. The method returns true or throws; it never returns false.
                if (m_DataType == DataBaseType.Oracle)
                {
                    Delet_attsysclassic(g);
                    Deletesep(g);
                }
				try{
				// DbTools.DeleteRec receives the header table name and the GUID. Any exception it
				// raises is rethrown to the caller. By then, on Oracle, the child deletes above
				// have already been committed.
				DbTools.DeleteRec (DbConst.Tables.AttendanceSys,g);
				}catch(Exception e){throw e;}
				return true;
			}
			//---------------------------------------------------
			// get item card by GUID
			public DataSet GetCard(Guid g)
			{
				// Hands the lookup to DbTools.GetRec with the header table name, so the shape of
				// the returned DataSet is decided there and not in this class.
				return(DbTools.GetRec(DbConst.Tables.AttendanceSys,g));
			}
			//---------------------------------------------------
			// get list of table rows
        public DataTable GetList()
        {
            // Returns every attendance-system header. SQL Server fills the DataSet through the
            // list procedure. Oracle gets its DataSet from DbTools.GetTable, passing "Number" as
            // the second argument. Both branches return the first table of the DataSet, so the
            // result has one row per header in whatever order each source produces.
            DataSet GetListDS = new DataSet();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter SqlDa = new SqlDataAdapter();
                try
                {
                    SqlDa.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcAttendanceSys_GetList,
                        (SqlConnection)GetConnection());

                    SqlDa.SelectCommand.CommandType = CommandType.StoredProcedure;

                    //	Fill DataSet 's table with requested data
                    SqlDa.Fill(GetListDS);
                }
                catch (Exception Exp)
                {
                    throw Exp;
                }
            }
            else
            {
                GetListDS = DbTools.GetTable(DbConst.Tables.AttendanceSys, "Number");
            }
            return GetListDS.Tables[0];
        }
        /// <summary>
        /// Returns the sector rows of one attendance system, matched by parent GUID. On SQL Server
        /// a stored procedure fills a table named after DbConst.Tables.AttendanceSysDetail. On
        /// Oracle a text query is read row by row into a hand-built table. The columns of the two
        /// results are not typed the same way.
        /// </summary>
        public DataTable GetDetailList(Guid g)
            {
                DataSet DS;
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter SelectAdapter = new SqlDataAdapter();
                    //	Prepare a SELECT command
                    SelectAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.PrcAttendanceSys_GetDetailList,
                        (SqlConnection)GetConnection());

                    SelectAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    SelectAdapter.SelectCommand.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = g;

                    DS = new DataSet();

                    //	Fill DataSet 's table with requested data
                    SelectAdapter.Fill(DS, DbConst.Tables.AttendanceSysDetail);

                    //	Return resulted table
                    return DS.Tables[0];
                }
                else
                {

                    OracleDataReader odr;

                    // The parent GUID is written into the query text through GetOracleString and
                    // compared with the ParentGUID column. SELECT * has no ORDER BY, so the
                    // sectors come back in whatever order Oracle returns them.
                    odr = new OracleCommand("", (OracleConnection)GetConnection()) { CommandType = CommandType.Text, CommandText = "SELECT * FROM AttendanceSysDetail WHERE ParentGUID = '" + GetOracleString(g) + "' " }.ExecuteReader();

                    DataTable attsysdetail = new DataTable("AttendanceSysDetail");
                    // These columns are added without a type, so each one is a string column. The
                    // Guid values built below are therefore stored as their text form, and NUM,
                    // BEGIN and END become strings too. Callers expecting Guid or int values from
                    // the Oracle result must convert them, unlike the typed SQL Server result.
                    attsysdetail.Columns.Add("GUID");
                    attsysdetail.Columns.Add("PARENTGUID");
                    attsysdetail.Columns.Add("NUM");
                    attsysdetail.Columns.Add("STATUS");
                    attsysdetail.Columns.Add("BEGIN");
                    attsysdetail.Columns.Add("END");
                    while (odr.Read())
                    {
                        DataRow Row = attsysdetail.NewRow();

                        Row["GUID"] = new Guid((byte[])odr["GUID"]);
                        Row["PARENTGUID"] = new Guid((byte[])odr["PARENTGUID"]);
                        Row["NUM"] = odr["NUM"];
                        Row["STATUS"] = odr["STATUS"];
                        Row["BEGIN"] = odr["BEGIN"];
                        Row["END"] = odr["END"];

                        attsysdetail.Rows.Add(Row);
                    }


                    return attsysdetail;
                }
            }
            /// <summary>
            /// Returns the separate rows of one attendance system, matched by parent GUID. It
            /// follows the same two-branch pattern as GetDetailList: SQL Server uses the
            /// separate-list procedure, and Oracle builds an untyped table by hand.
            /// </summary>
            public DataTable GetSeparateList(Guid g)
            {
                DataSet DS;
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter SelectAdapter = new SqlDataAdapter();
                    //	Prepare a SELECT command
                    SelectAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.PrcAttendanceSys_GetSeparateList,
                        (SqlConnection)GetConnection());

                    SelectAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    SelectAdapter.SelectCommand.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = g;

                    DS = new DataSet();

                    //	Fill DataSet 's table with requested data
                    SelectAdapter.Fill(DS, DbConst.Tables.AttSysSeparate);

                    //	Return resulted table
                    return DS.Tables[0];
                }
                else
                {

                    OracleDataReader odr;

                    // ORDER BY Position returns the separates in position order. For example, rows
                    // with Position 3, 1 and 2 come back as 1, 2, 3. The columns below are
                    // untyped, so GUIDs and numbers are stored as text, as in GetDetailList.
                    odr = new OracleCommand() { Connection = (OracleConnection)GetConnection(), CommandType = CommandType.Text, CommandText = "SELECT * FROM AttSysSeparate  WHERE ParentGUID = '" + GetOracleString(g) + "' ORDER BY Position " }.ExecuteReader();

                    DataTable attsysdetail = new DataTable("AttSysSeparate");
                    attsysdetail.Columns.Add("GUID");
                    attsysdetail.Columns.Add("PARENTGUID");
                    attsysdetail.Columns.Add("NUM");
                    attsysdetail.Columns.Add("POSITION");
                    while (odr.Read())
                    {
                        DataRow Row = attsysdetail.NewRow();

                        Row["GUID"] = new Guid((byte[])odr["GUID"]);
                        Row["PARENTGUID"] = new Guid((byte[])odr["PARENTGUID"]);
                        Row["NUM"] = odr["NUM"];
                        Row["POSITION"] = odr["POSITION"];

                        attsysdetail.Rows.Add(Row);
                    }


                    return attsysdetail;
                }
            }
            /// <summary>
            /// Returns the classic day rows of one attendance system. Unlike the sector and
            /// separate lists, these rows are matched on the AttSysGUID column, not on ParentGUID.
            /// SQL Server fills its result through a stored procedure; Oracle reads into a typed
            /// table.
            /// </summary>
            public DataTable GetClassicSys(Guid g)
            {
                DataSet DS;
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter SelectAdapter = new SqlDataAdapter();
                    //	Prepare a SELECT command
                    SelectAdapter.SelectCommand = new SqlCommand(DbConst.StoredProcedure.PrcAttendanceSys_GetClassicSys,
                        (SqlConnection)GetConnection());

                    SelectAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                    SelectAdapter.SelectCommand.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = g;

                    DS = new DataSet();

                    //	Fill DataSet 's table with requested data
                    SelectAdapter.Fill(DS, DbConst.Tables.AttSysClassic);

                    //	Return resulted table
                    return DS.Tables[0];
                }
                else
                {

                    OracleDataReader odr;

                    odr = new OracleCommand() { Connection = (OracleConnection)GetConnection(), CommandType = CommandType.Text, CommandText = "SELECT * FROM AttSysClassic WHERE AttSysGUID = '" + GetOracleString(g) + "' " }.ExecuteReader();

                    DataTable attsysclassic = new DataTable("AttSysClassic");
                    // These columns are typed Guid, Int32 and DateTime, so the Oracle result
                    // carries real values. A reader value that cannot convert to the column type
                    // makes the row assignment throw ArgumentException. The table holds only the
                    // six base columns, not the second time window or range fields that the SQL
                    // Server write sends.
                    attsysclassic.Columns.Add("GUID", Type.GetType("System.Guid"));
                    attsysclassic.Columns.Add("ATTSYSGUID", Type.GetType("System.Guid"));
                    attsysclassic.Columns.Add("DAYNUM", Type.GetType("System.Int32"));
                    attsysclassic.Columns.Add("STARTTIME", Type.GetType("System.DateTime"));
                    attsysclassic.Columns.Add("ENDTIME", Type.GetType("System.DateTime"));
                    attsysclassic.Columns.Add("DAYSTART", Type.GetType("System.DateTime"));
                    while (odr.Read())
                    {
                        DataRow Row = attsysclassic.NewRow();

                        Row["GUID"] = new Guid((byte[])odr["GUID"]);
                        Row["ATTSYSGUID"] = new Guid((byte[])odr["ATTSYSGUID"]);
                        Row["DAYNUM"] = odr["DAYNUM"];
                        Row["STARTTIME"] = odr["STARTTIME"];
                        Row["ENDTIME"] = odr["ENDTIME"];
                        Row["DAYSTART"] = odr["DAYSTART"];


                        attsysclassic.Rows.Add(Row);
                    }


                    return attsysclassic;
                }
            }
            //---------------------------------------------------
            // delete the sectors of an attendance system
            public bool DeleteDetailList(Guid g)
            {
                // Removes all sector rows under one attendance-system GUID, inside a transaction.
                // On SQL Server the work is done by the delete-detail procedure; on Oracle by a
                // DELETE on ParentGUID. The method returns true after the commit, and on any
                // failure it rolls back and rethrows.
                bool Result;
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlConnection Conn = (SqlConnection)GetConnection();
                    SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcAttendanceSys_DeleteDetail, Conn);
                    cmd.CommandType = CommandType.StoredProcedure; // type of the command 
                    cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = g;

                    SqlTransaction trans = Conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.DeleteAttendanceSysDetail);
                    cmd.Transaction = trans;
                    //Execute command and commit changes
                    try
                    {
                        cmd.ExecuteNonQuery();
                        trans.Commit();
                        Result = true;
                    }
                    catch (Exception Exp)
                    {
                        //Rollback changes if there are an error
                        trans.Rollback(DbConst.Trans.DeleteAttendanceSysDetail);
                        throw Exp;
                    }
                }
                else
                {
                    // The transaction is started on the connection from one GetConnection call,
                    // while the command is bound to the connection from a second call. Oracle only
                    // accepts the transaction if both calls return the same connection object.
                    OracleTransaction trans = ((OracleConnection)GetConnection()).BeginTransaction();
                    OracleCommand oracleCmd = new OracleCommand();
                    oracleCmd.Transaction = trans;
                    oracleCmd.Connection = (OracleConnection)GetConnection();
                    oracleCmd.CommandText = " DELETE AttendanceSysDetail WHERE ParentGUID = '" + GetOracleString(g) + "' ";
                    //Execute command and commit changes
                    try
                    {
                        oracleCmd.ExecuteNonQuery();
                        trans.Commit();
                        Result = true;
                    }
                    catch (Exception Exp)
                    {
                        //Rollback changes if there are an error
                        trans.Rollback();
                        throw Exp;
                    }
                }
                return Result;
            }
		}
		// ------------------------------------------------------------------
		// End Class  AttendanceSysData /////////////////

        public Guid InsertAttendance(DataTable attendance, DataTable sectors, DataTable Separate, DataTable classicSysTbl)
            {
                // Creates a complete attendance system from four tables, and the order of the
                // steps matters. The header is written first so that its GUID G exists. Each
                // sector row and then each separate row is then given a new GUID and ParentGuid G
                // and saved. The classic day rows go last. Each step commits on its own, so a
                // failure part way keeps the steps that already finished. The input rows are
                // changed in place.
                Guid G;
                using (AttendanceSysData Ass = new AttendanceSysData())
                {
                    G = Ass.UpdateInsert(attendance);
                }
                using (AttendanceSysDetailData Asd = new AttendanceSysDetailData())
                {
                    foreach (DataRow r in sectors.Rows)
                    {
                        // The lookups "Guid" and "ParentGuid" still find columns named GUID and
                        // ParentGUID, because DataTable column lookup falls back to a
                        // case-insensitive match when no exact match exists. Each row receives a
                        // fresh GUID even if it already had one, so saving the same rows twice
                        // creates new child records.
                        r["Guid"] = System.Guid.NewGuid();
                        r["ParentGuid"] = G;
                        Asd.UpdateInsert(r);
                    }
                    foreach (DataRow r in Separate.Rows)
                    {
                        r["Guid"] = System.Guid.NewGuid();
                        r["ParentGuid"] = G;
                        Asd.InsertSeparate(r);
                    }
                    
                }

                // Classic day rows are written after the sectors and separates, with the header
                // GUID passed in. On Oracle, UpdateInsertClassicSys first deletes any classic rows
                // under that GUID; on SQL Server each row is inserted through the procedure.
                UpdateInsertClassicSys(G, classicSysTbl);
                return G;
            }
            public Guid UpdateAttendance(DataTable attendance, DataTable sectors, DataTable Separate, DataTable classicSysTbl)
            {
                // Saves an existing attendance system by replacing its children. The old sectors
                // are deleted by the header GUID before the header is saved, and the sectors are
                // then written again with new GUIDs. On Oracle the old separates are removed
                // before the new ones are inserted. The classic rows are handled last, by
                // UpdateInsertClassicSys.
                Guid G;
                using (AttendanceSysData Ass = new AttendanceSysData())
                {
                    // The header GUID is read from the first row's GUID column. It must be a Guid,
                    // or the cast throws before anything is deleted. This deletion runs before
                    // UpdateInsert, so if the header save then fails, the sectors are already
                    // gone.
                    if (!Ass.DeleteDetailList((Guid)attendance.Rows[0]["GUID"]))
                        return Guid.Empty;
                    G = Ass.UpdateInsert(attendance);
                }
                using (AttendanceSysDetailData Asd = new AttendanceSysDetailData())
                {
                    foreach (DataRow r in sectors.Rows)
                    {
                        r["Guid"] = System.Guid.NewGuid();
                        r["ParentGuid"] = G;
                        Asd.UpdateInsert(r);
                    }
                    // Deletesep only acts when the database is Oracle, so on SQL Server this call
                    // does nothing. The existing separate rows are then left for the insert
                    // procedure to deal with.
                    Deletesep(G);
                    foreach (DataRow r in Separate.Rows)
                    {
                        r["Guid"] = System.Guid.NewGuid();
                        r["ParentGuid"] = G;
                        Asd.InsertSeparate(r);
                    }
                    
                }
                // The classic day rows are always rewritten from the table passed in. On Oracle
                // this clears the old rows first; when the table is empty, that leaves the system
                // with no classic rows.
                UpdateInsertClassicSys(G, classicSysTbl);
                return G;
            }

            /// <summary>
            /// Writes the classic day rows of one attendance system in a single transaction, giving
            /// every row a new GUID and setting AttSysGUID to g. On SQL Server each row is sent
            /// through the classic update-or-insert procedure. On Oracle all existing rows for g
            /// are deleted first and each row is then inserted with a text command. The method
            /// returns true on commit, or rolls back and rethrows.
            /// </summary>
            public static bool UpdateInsertClassicSys(Guid g, DataTable classicSysTbl)
            {
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlConnection Conn = (SqlConnection)GetConnection();

                    // The transaction is opened before the loop so that all rows commit together.
                    // If the third row fails, for example, the first two are rolled back as well.
                    // It reuses the header transaction name from DbConst.
                    SqlTransaction trans = Conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertAttendanceSys);
                    SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcAttendanceSysClassic_UpdateInsert, Conn);
                    cmd.CommandType = CommandType.StoredProcedure; // type of the command 
                    cmd.Transaction = trans;
                    foreach (DataRow row in classicSysTbl.Rows)
                    {
                        // One command object is reused for every row. Its parameter list is
                        // cleared at the top of each pass; without this, the second row would add
                        // @GUID again and the command would carry duplicate parameters.
                        cmd.Parameters.Clear();
                        // A new GUID is made for every row on every call, so the procedure
                        // receives a different key each time even when the same day is saved
                        // again.
                        cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = System.Guid.NewGuid();
                        cmd.Parameters.Add("@AttSysGUID", SqlDbType.UniqueIdentifier).Value = g;
                        cmd.Parameters.Add("@DayNum", SqlDbType.Int).Value = row["DayNum"];
                        cmd.Parameters.Add("@StartTime", SqlDbType.DateTime).Value = row["StartTime"];
                        cmd.Parameters.Add("@EndTime", SqlDbType.DateTime).Value = row["EndTime"];
                        cmd.Parameters.Add("@DayStart", SqlDbType.DateTime).Value = row["DayStart"];

                        // Besides the first time window, the SQL Server branch also sends a second
                        // window (StartTime2, EndTime2), eight in/out range bounds and
                        // OutAtNextDay. The table must therefore contain all of these columns, or
                        // the row indexer throws ArgumentException.
                        cmd.Parameters.Add("@StartTime2", SqlDbType.DateTime).Value = row["StartTime2"];
                        cmd.Parameters.Add("@EndTime2", SqlDbType.DateTime).Value = row["EndTime2"];
                        // This SqlParameter constructor takes the value and works out the SQL type
                        // from it. The range columns can therefore hold any type the provider can
                        // map; a DBNull value is passed on as a database null.
                        cmd.Parameters.Add(new SqlParameter("@RangeIn1From", row["RangeIn1From"]));
                        cmd.Parameters.Add(new SqlParameter("@RangeIn1To", row["RangeIn1To"]));
                        cmd.Parameters.Add(new SqlParameter("@RangeOut1From", row["RangeOut1From"]));
                        cmd.Parameters.Add(new SqlParameter("@RangeOut1To", row["RangeOut1To"]));
                        cmd.Parameters.Add(new SqlParameter("@RangeIn2From", row["RangeIn2From"]));
                        cmd.Parameters.Add(new SqlParameter("@RangeIn2To", row["RangeIn2To"]));
                        cmd.Parameters.Add(new SqlParameter("@RangeOut2From", row["RangeOut2From"]));
                        cmd.Parameters.Add(new SqlParameter("@RangeOut2To", row["RangeOut2To"]));
                        cmd.Parameters.Add(new SqlParameter("@OutAtNextDay", row["OutAtNextDay"]));
                        
                        //Execute command
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch (Exception Exp)
                        {
                            string Err = Exp.Message;
                            trans.Rollback();
                            throw Exp;
                        } 
                    }
                    // The commit runs only after every row has executed. An empty table still
                    // opens and commits a transaction that wrote nothing, and the method returns
                    // true.
                    trans.Commit();
                    return true;
                }
                else
                {
                    OracleConnection oracleCon = (OracleConnection)GetConnection();
                    OracleTransaction trans = oracleCon.BeginTransaction();
                    OracleCommand oracleCmd = new OracleCommand("", oracleCon);
                    oracleCmd.Transaction = trans;

                    try
                    {
                        // Inside the same transaction the old classic rows for g are deleted
                        // before the inserts. If any insert fails, the rollback also restores the
                        // deleted rows.
                        oracleCmd.CommandText = "DELETE FROM AttSysClassic WHERE AttSysGUID='" + GetOracleString(g) + "'";
                        oracleCmd.ExecuteNonQuery();

                        foreach (DataRow row in classicSysTbl.Rows)
                        {
                            Guid id = System.Guid.NewGuid();
                            // Each date part is written without zero padding in day/month/year
                            // order, and the time in 24-hour form. For example, a start time of
                            // 8:05:00 becomes "8:5:0". The to_date mask below accepts these
                            // one-digit fields, and Convert.ToDateTime throws on DBNull, so all
                            // three time columns must have values.
                            String str = Convert.ToDateTime(row["StartTime"]).Day.ToString() + "/" + Convert.ToDateTime(row["StartTime"]).Month.ToString() + "/" + Convert.ToDateTime(row["StartTime"]).Year.ToString() + " ";
                            str = str + Convert.ToDateTime(row["StartTime"]).Hour.ToString() + ":" + Convert.ToDateTime(row["StartTime"]).Minute.ToString() + ":" + Convert.ToDateTime(row["StartTime"]).Second.ToString();
                            String str1 = Convert.ToDateTime(row["EndTime"]).Day.ToString() + "/" + Convert.ToDateTime(row["EndTime"]).Month.ToString() + "/" + Convert.ToDateTime(row["EndTime"]).Year.ToString() + " ";
                            str1 = str1 + Convert.ToDateTime(row["EndTime"]).Hour.ToString() + ":" + Convert.ToDateTime(row["EndTime"]).Minute.ToString() + ":" + Convert.ToDateTime(row["EndTime"]).Second.ToString();
                            String str2 = Convert.ToDateTime(row["DayStart"]).Day.ToString() + "/" + Convert.ToDateTime(row["DayStart"]).Month.ToString() + "/" + Convert.ToDateTime(row["DayStart"]).Year.ToString() + " ";
                            str2 = str2 + Convert.ToDateTime(row["DayStart"]).Hour.ToString() + ":" + Convert.ToDateTime(row["DayStart"]).Minute.ToString() + ":" + Convert.ToDateTime(row["DayStart"]).Second.ToString();

                            // The insert has no column list, so the values go in by position:
                            // GUID, AttSysGUID, DayNum, StartTime, EndTime, DayStart.
                            // AttSysClassic must have exactly these six columns in this order.
                            // DayNum is added to the text through its ToString form.
                            oracleCmd.CommandText = "insert into AttSysClassic values ('" + GetOracleString(id) + "','" + GetOracleString(g) + "'," + row["DayNum"];
                            oracleCmd.CommandText = oracleCmd.CommandText + ",to_date('" + str + "','dd/mm/yyyy hh24:MI:ss'),to_date('" + str1 + "','dd/mm/yyyy hh24:MI:ss'),to_date('" + str2 + "','dd/mm/yyyy hh24:MI:ss'))";
                            oracleCmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception Exp)
                    {
                        string Err = Exp.Message;
                        trans.Rollback();
                        throw Exp;
                    }
                    trans.Commit();
                    return true;
                }
            }

            /// <summary>
            /// Returns true when no row of TableName has fieldname equal to fieldtext, meaning the
            /// value is not yet in use before an insert. A null fieldtext is compared as an empty
            /// string. Both branches dispose of the command in finally, so it is released whether
            /// the count succeeds or throws.
            /// </summary>
            public static bool CheckForInsert(String TableName, string fieldname, string fieldtext)
            {
                if (m_DataType == DataBaseType.SQLServer)
                {
                    bool BoolResult = false;

                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = (SqlConnection)GetConnection();
                    // The table and column names are added to the text as identifiers and cannot
                    // be bound as parameters. The compared value is bound as @FieldText. For
                    // example, TableName "AttendanceSys", fieldname "Code" and fieldtext "A1"
                    // count the rows whose Code is "A1".
                    cmd.CommandText = "SELECT COUNT(*) FROM " + TableName + " WHERE  " + fieldname + " = @FieldText ";
                    cmd.Parameters.AddWithValue("@FieldText", fieldtext ?? "");

                    try
                    {
                        // On SQL Server, COUNT(*) comes back as an int, so the unboxing cast
                        // matches. A count of 0 gives true; a count of 1 or more leaves the result
                        // false.
                        if (((int)cmd.ExecuteScalar()) == 0)
                            BoolResult = true;
                    }
                    catch (SqlException exp)
                    {
                        throw exp;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                    return BoolResult;
                }
                else
                {
                    bool BoolResult = false;

                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = (OracleConnection)GetConnection();
                    cmd.CommandText = "SELECT COUNT(*) FROM " + TableName + " WHERE  " + fieldname + " = :FieldText ";
                    cmd.Parameters.AddWithValue("FieldText", fieldtext ?? "");

                    try
                    {
                        // The Oracle client returns COUNT(*) as a decimal, so unboxing it as int
                        // would throw InvalidCastException. That is why this branch casts to
                        // decimal and compares with 0.
                        if (((decimal)cmd.ExecuteScalar()) == 0)
                            BoolResult = true;
                    }
                    catch (OracleException exp)
                    {
                        throw exp;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                    return BoolResult;
                }
            }
            /// <summary>
            /// Works like CheckForInsert, but leaves out the row whose GUID is g. A record being
            /// edited therefore does not clash with itself. For example, saving record g with its
            /// own unchanged Code "A1" counts 0 matches and returns true, while another record
            /// holding "A1" makes it false.
            /// </summary>
            public static bool CheckForUpdate(String TableName, string fieldname, string fieldtext, Guid g)
            {
                if (m_DataType == DataBaseType.SQLServer)
                {
                    bool BoolResult = false;

                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = (SqlConnection)GetConnection();
                    // The SQL Server branch writes g as standard Guid text inside quotes. The
                    // Oracle branch below turns it into text through GetOracleString before
                    // comparing it with the GUID column.
                    cmd.CommandText = "SELECT COUNT(*) FROM " + TableName + " WHERE  " + fieldname + " = @FieldText AND GUID <>'" + g + "' ";
                    cmd.Parameters.AddWithValue("@FieldText", fieldtext ?? "");
                    try
                    {
                        if (((int)cmd.ExecuteScalar()) == 0)
                            BoolResult = true;
                    }
                    catch (SqlException exp)
                    {
                        throw exp;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                    return BoolResult;
                }
                else
                {
                    bool BoolResult = false;

                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = (OracleConnection)GetConnection();
                    cmd.CommandText = "SELECT COUNT(*) FROM " + TableName + " WHERE  " + fieldname + " = :FieldText AND GUID <>'" + GetOracleString(g) + "' ";
                    cmd.Parameters.AddWithValue("FieldText", fieldtext ?? "");
                    try
                    {
                        if (((decimal)cmd.ExecuteScalar()) == 0)
                            BoolResult = true;
                    }
                    catch (OracleException exp)
                    {
                        throw exp;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                    return BoolResult;
                }
            }
            /// <summary>
            /// Returns the attendance-system headers the current user is allowed to see, as a table
            /// named DbConst.Tables.AttendanceSys. On SQL Server a user without the all-records
            /// right sees only the systems whose Security row shares a bit with the user's flag. On
            /// Oracle the method returns null, so callers must handle a null table.
            /// </summary>
            public static DataTable GetAttSysList()
            {
                if (m_DataType == DataBaseType.SQLServer)
                {

                    SqlDataAdapter SelectAdapter = new SqlDataAdapter();

                    // BrowseFlag & m_Flag is a bitwise test. For example, a user flag of 4 shows a
                    // record with BrowseFlag 6, because 6 & 4 = 4, and hides one with BrowseFlag
                    // 3, because 3 & 4 = 0. SELECT * over the join also returns the Security
                    // columns. A user whose m_AllRec is true skips the join and sees every row.
                    if (!GetCurrentUserInfo().m_AllRec)
                        SelectAdapter.SelectCommand = new SqlCommand("Select * FROM AttendanceSys AS Tb INNER JOIN Security AS s ON s.GUID = Tb.GUID AND s.BrowseFlag & " + GetCurrentUserInfo().m_Flag.ToString() + " <> 0", (SqlConnection)GetConnection());
                    else
                        SelectAdapter.SelectCommand = new SqlCommand("Select * FROM AttendanceSys", (SqlConnection)GetConnection());
                    SelectAdapter.SelectCommand.CommandType = CommandType.Text;

                    DataSet DS = new DataSet();

                    try
                    {

                        SelectAdapter.Fill(DS, DbConst.Tables.AttendanceSys);
                    }
                    catch (Exception Exp)
                    {
                        string Err = Exp.Message;

                        throw Exp;
                    }

                    return DS.Tables[DbConst.Tables.AttendanceSys];
                }
                else
                {
                    return null;
                }

            }
            //-------------------------------------------------------------------------
            public static void Deletesep(Guid g)
            {
                // Deletes all separate rows under parent g in its own committed transaction. It
                // does something only when m_DataType is Oracle; on SQL Server it returns without
                // touching the database. DeleteCard and UpdateAttendance both call it.
                if (m_DataType == DataBaseType.Oracle)
                {
                    OracleConnection oracleCon = (OracleConnection)GetConnection();
                    OracleTransaction trans = oracleCon.BeginTransaction();
                    OracleCommand oracleCmd = new OracleCommand("", oracleCon);
                    oracleCmd.CommandText = "delete from attsysseparate where PARENTGUID ='" + GetOracleString(g) + "'";
                    oracleCmd.Transaction = trans;


                    try
                    {
                        oracleCmd.ExecuteNonQuery();
                        trans.Commit();
                    }
                    catch (Exception Exp)
                    {
                        string Err = Exp.Message;
                        trans.Rollback();
                        g = Guid.Empty;
                        throw Exp;
                    }
                }
            }
            //-------------------------------------------------------------------------
            public static void Delet_attsysclassic(Guid g)
            {
                // Deletes all classic day rows whose ATTSYSGUID is g, in its own committed
                // transaction. Like Deletesep it only acts on Oracle. DeleteCard uses it to clear
                // the rows before the header is deleted.
                if (m_DataType == DataBaseType.Oracle)
                {
                    OracleConnection oracleCon = (OracleConnection)GetConnection();
                    OracleTransaction trans = oracleCon.BeginTransaction();
                    OracleCommand oracleCmd = new OracleCommand("", oracleCon);
                    oracleCmd.CommandText = "delete from attsysclassic where ATTSYSGUID ='" + GetOracleString(g) + "'";
                    oracleCmd.Transaction = trans;


                    try
                    {
                        oracleCmd.ExecuteNonQuery();
                        trans.Commit();
                    }
                    catch (Exception Exp)
                    {
                        string Err = Exp.Message;
                        trans.Rollback();
                        g = Guid.Empty;
                        throw Exp;
                    }
                }
            }
            //-------------------------------------------------------------------------
            public static bool prcEmpAttsys_LinkDay(Guid EmpGUID,DateTime date, Guid AttsysGUID)
            {

                // Calls the prcEmpAttsys_LinkDay procedure with an employee GUID, a date and an
                // attendance-system GUID. It returns true or rethrows. There is no m_DataType
                // check and no transaction: the procedure runs as one statement on the connection,
                // which must be a SqlConnection or the cast throws.
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlCommand cmd = new SqlCommand("prcEmpAttsys_LinkDay", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Clear();
                cmd.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier).Value = EmpGUID;
                cmd.Parameters.Add("@Date", SqlDbType.DateTime).Value = date;
                cmd.Parameters.Add("@AttSysGUID", SqlDbType.UniqueIdentifier).Value = AttsysGUID;


                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception Exp)
                {
                    string Err = Exp.Message;
                    throw Exp;
                }

                return true;
            }  


		//--------------------------------------------------------------------------
		//   class AttendanceSysDetailData
		
		public class AttendanceSysDetailData : BaseClass
		{
            /// <summary>
            /// Names of the sector columns, taken from DbConst. InsertSeparate reuses the GUID,
            /// ParentGUID and Number names for separate rows, so one DataRow layout serves both
            /// kinds of child row.
            /// </summary>
            public class FieldNames
			{
				public FieldNames() {}
				
				public static string GUID = DbConst.Fields.FldGUID;
				public static string ParentGUID = DbConst.Fields.FldParentGUID;
				public static string Number = DbConst.Fields.FldNumber;
				public static string Status = DbConst.Fields.FldStatus;
				public static string Begin = DbConst.Fields.FldBegin;
				public static string End = DbConst.Fields.FldEnd;
			}
		    //------------------------------------------
			//                  Constructor
			public AttendanceSysDetailData()
			{}

			//------------------------------------------
			// define the schema of the table that the
			// function will return 
	        public static DataTable GetTableSchema()
            {
                // Builds an empty typed table for sector rows: GUID and ParentGUID as Guid, Number
                // as Int32, Status as Int64, and Begin and End as Int32. GetTable fills it from
                // Oracle.
                DataTable Tb = new DataTable(DbConst.Tables.AttendanceSysDetail);

                DataColumn Column = new DataColumn(FieldNames.GUID,Type.GetType("System.Guid"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(FieldNames.ParentGUID, Type.GetType("System.Guid"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(FieldNames.Number,Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(FieldNames.Status, Type.GetType("System.Int64"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(FieldNames.Begin,Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(FieldNames.End, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);


                return Tb;
            }

			//--------------------------------------------
			// retreive data from the source DataReader
			// and arrange it in a new DataTable 
			public static DataTable GetTable(OracleDataReader odr)
			{
				// Copies every row of an open Oracle reader into the sector schema. RAW GUID
				// columns become Guid values and the Num column becomes Number. An empty reader
				// gives an empty table.
				DataTable DT = GetTableSchema(); 

				while(odr.Read())
				{
					DataRow R=DT.NewRow();

                    R["GUID"] = new Guid((byte[])odr["GUID"]);
                    R["ParentGUID"] = new Guid((byte[])odr["PARENTGUID"]);
                    R["Number"] = odr["Num"];
                    R["Status"] = odr["Status"];
                    R["Begin"] = odr["Begin"];
                    R["End"] = odr["End"];
                    DT.Rows.Add(R);
				}
				return DT;
			}
			//--------------------------------------------
			// Update Insert Attendance Sector
			public Guid UpdateInsert(DataRow r)
			{
				// Saves one sector row through an update-or-insert procedure and returns the GUID
				// already in the row. The caller must set GUID and ParentGUID first, as
				// InsertAttendance and UpdateAttendance do. Each call commits its own transaction.
				// A failure rolls back only this row and rethrows the exception.
				Guid G;
                if (m_DataType == DataBaseType.SQLServer)
                {
                    //*********************************
                    SqlConnection Conn = (SqlConnection)GetConnection();
                    SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcAttendanceSysDetail_UpdateInsert,
                        Conn);

                    cmd.CommandType = CommandType.StoredProcedure; // type of the command 
                    cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.GUID];
                    cmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.ParentGUID];
                    cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.Number];
                    cmd.Parameters.Add(DbConst.Param.Status, SqlDbType.Int).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.Status];
                    cmd.Parameters.Add(DbConst.Param.Begin, SqlDbType.Int).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.Begin];
                    cmd.Parameters.Add(DbConst.Param.End, SqlDbType.Int).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.End];


                    //*********************************
                    SqlTransaction trans = Conn.BeginTransaction(IsolationLevel.ReadCommitted,
                        DbConst.Trans.UpdateInsertAttendanceSysDetail);
                    cmd.Transaction = trans;
                    //Execute command and commit changes
                    try
                    {
                        cmd.ExecuteNonQuery();
                        trans.Commit();
                        G = (Guid)r[DbConst.Fields.FldGUID];
                    }
                    catch (Exception Exp)
                    {
                        //Rollback changes if there are an error			
                        string Err = Exp.Message;
                        trans.Rollback(DbConst.Trans.UpdateInsertAttendanceSysDetail);
                        G = Guid.Empty;
                        throw Exp;
                    }
                }
                else
                {
                    OracleConnection oracleCon = (OracleConnection)GetConnection();
                    // The Oracle procedure name here is a literal and does not come from DbConst.
                    // Both GUID columns are cast to Guid and sent as bytes, so a row with DBNull
                    // in either of them throws before the call runs.
                    OracleCommand oracleCmd = new OracleCommand("PrcAttSysDetail_UpdateInsert", oracleCon);


                    oracleCmd.CommandType = CommandType.StoredProcedure; // type of the command 
                    oracleCmd.Parameters.Add("GUIDParam", OracleType.Raw).Value =
                        ((Guid)r[AttendanceData.AttendanceSysDetailData.FieldNames.GUID]).ToByteArray();
                    oracleCmd.Parameters.Add("PGUIDParam", OracleType.Raw).Value =
                        ((Guid)r[AttendanceData.AttendanceSysDetailData.FieldNames.ParentGUID]).ToByteArray();
                    oracleCmd.Parameters.Add("NumParam", OracleType.Number).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.Number];
                    oracleCmd.Parameters.Add("StatusParam", OracleType.Number).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.Status];
                    oracleCmd.Parameters.Add("BeginParam", OracleType.Number).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.Begin];
                    oracleCmd.Parameters.Add("EndParam", OracleType.Number).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.End];


                    OracleTransaction trans = oracleCon.BeginTransaction();
                    oracleCmd.Transaction = trans;


                    //Execute command and commit changes
                    try
                    {
                        oracleCmd.ExecuteNonQuery();
                        trans.Commit();
                        G = (Guid)r[DbConst.Fields.FldGUID];
                    }
                    catch (Exception Exp)
                    {
                        //Rollback changes if there are an error			
                        string Err = Exp.Message;
                        trans.Rollback();
                        G = Guid.Empty;
                        throw Exp;
                    }

                }
				return G;
			}

            //--------------------------------------------
            // Insert Separate
            public Guid InsertSeparate(DataRow r)
            {
                // Inserts one separate row and returns the GUID already in the row. The GUID,
                // ParentGUID and Number columns are read through the sector FieldNames; Position
                // comes from the literal column "Position". The row must therefore carry all four
                // columns. The transaction is per row, like UpdateInsert.
                Guid G;
                if (m_DataType == DataBaseType.SQLServer)
                {
                    //*********************************
                    SqlConnection Conn = (SqlConnection)GetConnection();
                    SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.PrcAttendanceSysSeparate_Insert,
                        Conn);

                    cmd.CommandType = CommandType.StoredProcedure; // type of the command 
                    cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.GUID];
                    cmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.ParentGUID];
                    cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.Number];
                    // Position is read from a column that the sector schema does not define. A row
                    // from AttendanceSysDetailData.GetTableSchema would throw here, so the
                    // caller's table must have Position added, as in the AttSysSeparate layout.
                    cmd.Parameters.Add("@Position", SqlDbType.Int).Value = r["Position"];


                    //*********************************
                    SqlTransaction trans = Conn.BeginTransaction(IsolationLevel.ReadCommitted,
                        DbConst.Trans.UpdateInsertAttendanceSysDetail);
                    cmd.Transaction = trans;
                    //Execute command and commit changes
                    try
                    {
                        cmd.ExecuteNonQuery();
                        trans.Commit();
                        G = (Guid)r[DbConst.Fields.FldGUID];
                    }
                    catch (Exception Exp)
                    {
                        //Rollback changes if there are an error			
                        string Err = Exp.Message;
                        trans.Rollback(DbConst.Trans.UpdateInsertAttendanceSysDetail);
                        G = Guid.Empty;
                        throw Exp;
                    }
                }
                else
                {
                    OracleConnection oracleCon = (OracleConnection)GetConnection();
                    OracleCommand oracleCmd = new OracleCommand(DbConst.StoredProcedure.PrcAttSysSeparate_Insert
                        , oracleCon);


                    oracleCmd.CommandType = CommandType.StoredProcedure; // type of the command 
                    oracleCmd.Parameters.Add("GUIDparam", OracleType.Raw).Value =
                        ((Guid)r[AttendanceData.AttendanceSysDetailData.FieldNames.GUID]).ToByteArray();
                    oracleCmd.Parameters.Add("ParentGUIDparam", OracleType.Raw).Value =
                        ((Guid)r[AttendanceData.AttendanceSysDetailData.FieldNames.ParentGUID]).ToByteArray();
                    oracleCmd.Parameters.Add("NumberParam", OracleType.Number).Value = r[AttendanceData.AttendanceSysDetailData.FieldNames.Number];
                    oracleCmd.Parameters.Add("PositionParam", OracleType.Number).Value = r["Position"];


                    OracleTransaction trans = oracleCon.BeginTransaction();
                    oracleCmd.Transaction = trans;


                    //Execute command and commit changes
                    try
                    {
                        oracleCmd.ExecuteNonQuery();
                        trans.Commit();
                        G = (Guid)r[DbConst.Fields.FldGUID];
                    }
                    catch (Exception Exp)
                    {
                        //Rollback changes if there are an error			
                        string Err = Exp.Message;
                        trans.Rollback();
                        G = Guid.Empty;
                        throw Exp;
                    }

                }
                return G;
            }
			//------------------------------------------
			// delete 
			public bool DeleteCard(Guid g)
			{
                // Removes one sector record by its own GUID through DbTools.DeleteRec. It returns
                // true after that call or rethrows whatever the call raised.
                try{	
                 DbTools.DeleteRec(DbConst.Tables.AttendanceSysDetail,g);
                }catch (Exception e){throw e;}
				return true;	
			}
			//------------------------------------------
			// Get card's data
			public DataSet GetCard(Guid g)
			{
				// The lookup is handed to DbTools.GetRec with the sector table name, so the result
				// has whatever shape that helper builds for the table.
				return (DbTools.GetRec(DbConst.Tables.AttendanceSysDetail,g));
			}
            
		}
		// ------------------------------------------------------------------
		// End Class AttendanceSysDetailData
		

		// ------------------------------------------------------------------
		// Begin Class TimeStateData
		public class TimeStateData : BaseClass
		{
			//***********************************
            public class FieldNames
			{
				public FieldNames() {}
			}
			//-------------------------------------------------
			// CONSTRACTOR
			public TimeStateData() {}
			//---------------------------------------------------
			// update and insert card to Table 
			public Guid UpdateInsert(DataRow r)
			{
				Guid G=Guid.Empty;
				return G;
			}
			//---------------------------------------------------
			// delete card from Table 
			public bool DeleteCard(Guid g) 
			{
				return true;
			}
			//---------------------------------------------------
			// get list of table rows
			public DataTable GetList(bool WithActualWork)
			{
                // Returns the time states ordered by number. When WithActualWork is false, the
                // states of type 1 are left out. SQL Server passes that choice to a procedure.
                // Oracle picks one of two queries and adds the table built by TimeState.GetTable
                // to a new DataSet, so both branches return Tables[0].
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter SqlDa = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    try
                    {
                        SqlDa.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcTimeState_GetList, (SqlConnection)GetConnection());
                        SqlDa.SelectCommand.CommandType = CommandType.StoredProcedure;
                        // The parameter is the negation of the argument. WithActualWork = false
                        // sends true, which converts to 1 for the Int parameter; WithActualWork =
                        // true sends 0.
                        SqlDa.SelectCommand.Parameters.Add(DbConst.Param.WithoutActualWork, SqlDbType.Int).Value = !WithActualWork;

                        //	Fill DataSet 's table with requested data
                        SqlDa.Fill(ds);
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                    return ds.Tables[0];
                }
                else
                {
                    DataSet ds = new DataSet();
                    try
                    {
                        OracleCommand cmd = new OracleCommand();
                        cmd.Connection = (OracleConnection)GetConnection();
                        if (WithActualWork)
                        {
                            cmd.CommandText = " SELECT * FROM TimeState ORDER BY Num";
                        }
                        else
                        {
                            cmd.CommandText = " SELECT * FROM TimeState WHERE Type <> 1 ORDER BY Num";
                        }

                        // TimeState.GetTable receives the open reader straight from ExecuteReader
                        // and turns its rows into the returned table.
                        DataTable dt = DataAccess.TimeState.GetTable(cmd.ExecuteReader());
                        ds.Tables.Add(dt);
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                    return ds.Tables[0];

                }
            }
            //---------------------------------------
            // Retrieve First Actual Work Time State (Flag)
            public long GetFirstActualWorkTimeState()
            {
                // Returns the FlagValue of the first time state of type 1, or 0 when there is
                // none. Returning 0 means a caller cannot tell "no such state" apart from a stored
                // flag of 0.
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter SqlDa = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    try
                    {
                        SqlDa.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcTimeState_GetFirstActualWorkTimeState, (SqlConnection)GetConnection());
                        SqlDa.SelectCommand.CommandType = CommandType.StoredProcedure;

                        //	Fill DataSet 's table with requested data
                        SqlDa.Fill(ds);
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                    // Rows[0]["FlagValue"] is unboxed as long, so the procedure's FlagValue column
                    // must come back as a 64-bit integer; any other type makes the cast throw.
                    if (ds.Tables[0].Rows.Count > 0)
                        return (long)ds.Tables[0].Rows[0]["FlagValue"];
                    else
                        return 0;
                }
                else
                {
                    DataTable dt = new DataTable();
                    try
                    {
                        DataColumn Column = new DataColumn("FlagValue", Type.GetType("System.Int64"));
                        dt.Columns.Add(Column);
                        // ROWNUM = 1 combined with Type = 1 yields at most one row of type 1.
                        // There is no ORDER BY, so which type-1 row is returned depends on the
                        // order in which Oracle scans the table.
                        OracleCommand cmd = new OracleCommand("SELECT  FlagValue FROM TimeState where RowNum = 1 And Type = 1", (OracleConnection)GetConnection());
                        OracleDataReader reader;

                        reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            DataRow Row = dt.NewRow();
                            // Oracle returns NUMBER values as decimal, so the value is unboxed as
                            // decimal first and then narrowed to long. This matches the Int64
                            // column and the long return type.
                            Row["FlagValue"] = (long)((decimal)reader["FlagValue"]);
                            dt.Rows.Add(Row);
                        }

                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                    if (dt.Rows.Count > 0)
                        return (long)dt.Rows[0]["FlagValue"];
                    else
                        return 0;
                }
            }

            //---------------------------------------
            // Retrieve Params List
            public DataTable GetParamsList(Guid calcTemplateGUID)
            {
                // Returns the attendance parameters joined with their calculation-template
                // settings. On SQL Server the argument is passed to the procedure as
                // CalcTemplateGUID. The Oracle query compares the argument with employee.guid and
                // uses that employee's CalcTemplateGUID to pick the template rows.
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter SqlDa = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    try
                    {
                        SqlDa.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcAttendanceParam_GetParamsListOfEmployee, (SqlConnection)GetConnection());
                        SqlDa.SelectCommand.CommandType = CommandType.StoredProcedure;
                        SqlDa.SelectCommand.Parameters.Add(DbConst.Param.CalcTemplateGUID, SqlDbType.UniqueIdentifier).Value = calcTemplateGUID;

                        //	Fill DataSet 's table with requested data
                        SqlDa.Fill(ds);
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                    return ds.Tables[0];
                }
                else
                {
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = (OracleConnection)GetConnection();
                    cmd.CommandText = "SELECT" + "\t" +
                        "ap.*," + "\t" +
                        "apct.ExistTimeState,apct.NotExistTimeState,apct.CalcType,apct.CondParam,apct.CondType,apct.DependOnTimeState,apct.LenientMinutes," + "\t" +
                        "apct.CalcTemplateGUID," + "\t" +
                        "apct.CondStyle," + "\t" +
                        "apct.CondDayCount," +
                        "apct.Maximum,";
                    cmd.CommandText = cmd.CommandText + "apct.Accumulative,apct.AccumYearly," + "\t" +
                        "apct.Nigative,  e.name" + "\t" +
                        "FROM AttendanceParam  ap, AttParamCalcTemplate  apct, employee e  where apct.AttParamGUID = ap.GUID";
                    // The order is by code length first, then by code. For example, codes A10, B1
                    // and A2 come back as A2, B1, A10, so numbered codes sort by value as long as
                    // they share a prefix length.
                    cmd.CommandText = cmd.CommandText + " AND e.CalcTemplateGUID = apct.CalcTemplateGUID and e.guid='" + BaseClass.GetOracleString(calcTemplateGUID) + "' ORDER BY Length(ap.Code)ASC, ap.Code ASc";
                    OracleDataReader odr = cmd.ExecuteReader();


                    // The schema starts from AttendanceParamData.GetTableSchema and adds 14
                    // template columns. The loop below writes both the base parameter columns and
                    // these additions, so the base schema must already define Visible, ShortName,
                    // ValueType, CalcToNow and the other names used there.
                    DataTable DT = AttendanceParamData.GetTableSchema();

                    //------------
                    DataColumn Column = new DataColumn("ExistTimeState", Type.GetType("System.Int64"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("NotExistTimeState", Type.GetType("System.Int64"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("CalcType", Type.GetType("System.Int32"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("CondParam", Type.GetType("System.Guid"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("CondType", Type.GetType("System.Int32"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("DependOnTimeState", Type.GetType("System.Guid"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("LenientMinutes", Type.GetType("System.Int32"));
                    DT.Columns.Add(Column);


                    Column = new DataColumn("CalcTemplateGUID", Type.GetType("System.Guid"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("CondStyle", Type.GetType("System.Int32"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("CondDayCount", Type.GetType("System.Int32"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("Maximum", Type.GetType("System.Int32"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("Accumulative", Type.GetType("System.Int32"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("AccumYearly", Type.GetType("System.Int32"));
                    DT.Columns.Add(Column);

                    Column = new DataColumn("Nigative", Type.GetType("System.Int32"));
                    DT.Columns.Add(Column);

                    //------------
                    while (odr.Read())
                    {
                        DataRow R = DT.NewRow();

                        R["GUID"] = new Guid((byte[])odr["GUID"]);
                        R["Code"] = odr["Code"];
                        R["Name"] = odr["Name"];
                        R["LatinName"] = odr["LatinName"];
                        R["Number"] = odr["Num"];
                        R["Visible"] = odr["Visible"];
                        R["ShortName"] = odr["ShortName"];
                        R["LatinShortName"] = odr["LatinShortName"];
                        R["NativeShortName"] = odr["NativeShortName"];
                        R["NativeLatinShortName"] = odr["NativeLatinShortName"];
                        R["Type"] = odr["Type"];
                        R["ValueType"] = odr["ValueType"];
                        R["Around"] = odr["Around"];
                        R["AroundType"] = odr["AroundType"];
                        R["CalcToNow"] = odr["CALCTONOW"];

                        R["ExistTimeState"] = odr["ExistTimeState"];
                        R["NotExistTimeState"] = odr["NotExistTimeState"];
                        R["CalcType"] = odr["CalcType"];
                        // CondParam, DependOnTimeState and CalcTemplateGUID are RAW in Oracle and
                        // turned into Guid values. A null in any of them makes the byte[] cast
                        // throw, so every joined template row must have all three set.
                        R["CondParam"] = new Guid((byte[])odr["CondParam"]);
                        R["CondType"] = odr["CondType"];
                        R["DependOnTimeState"] = new Guid((byte[])odr["DependOnTimeState"]);
                        R["LenientMinutes"] = odr["LenientMinutes"];
                        R["CalcTemplateGUID"] = new Guid((byte[])odr["CalcTemplateGUID"]);
                        R["CondStyle"] = odr["CondStyle"];
                        R["CondDayCount"] = odr["CondDayCount"];

                        R["Maximum"] = odr["Maximum"];
                        R["Accumulative"] = odr["Accumulative"];
                        R["AccumYearly"] = odr["AccumYearly"];
                        R["Nigative"] = odr["Nigative"];


                        DT.Rows.Add(R);
                    }
                    return DT;
                }
            }

            //---------------------------------------
            // retreive params list
            public DataTable GetParamsList()
            {
                // Returns every attendance parameter with no template filter. SQL Server uses the
                // parameter-list procedure; Oracle reads the AttendanceParam table and builds the
                // result with AttendanceParamData.GetTable.
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter SqlDa = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    try
                    {
                        SqlDa.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcAttendanceParam_GetParamsList, (SqlConnection)GetConnection());
                        SqlDa.SelectCommand.CommandType = CommandType.StoredProcedure;

                        //	Fill DataSet 's table with requested data
                        SqlDa.Fill(ds);
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                    return ds.Tables[0];
                }
                else
                {
                    OracleCommand cmd = new OracleCommand
                    {
                        Connection = (OracleConnection)GetConnection(),
                        CommandText = " SELECT * FROM AttendanceParam"
                    };
                    OracleDataReader odr = cmd.ExecuteReader();
                    return AttendanceParamData.GetTable(odr);
                }
            }
            
            //---------------------------------------
            // Retrieve Calc Templates List
            public static CalcTemplateCollection GetCalcTemplateList()
            {
                // Loads every calculation template, ordered by number, into a
                // CalcTemplateCollection. SQL Server orders by Number and Oracle by Num. Each
                // template keeps the default Arabic = true, so ToString shows Name. When the query
                // finds no rows, an empty collection is returned.
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter SqlDa = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    try
                    {
                        SqlDa.SelectCommand = new SqlCommand("SELECT * FROM CalcTemplate ORDER BY Number", (SqlConnection)GetConnection());
                        SqlDa.SelectCommand.CommandType = CommandType.Text;

                        //	Fill DataSet 's table with requested data
                        SqlDa.Fill(ds);
                        CalcTemplateCollection CC = new CalcTemplateCollection();
                        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow Row in ds.Tables[0].Rows)
                            {
                                CalcTemplate CT = new CalcTemplate();
                                CT.GUID = (Guid)Row["Guid"];
                                // These are direct casts to string, so Code, Name and LatinName
                                // must not be null in the table: a DBNull value throws
                                // InvalidCastException and stops the whole load.
                                CT.Code = (string)Row["Code"];
                                CT.Name = (string)Row["Name"];
                                CT.LatinName = (string)Row["LatinName"];
                                CC.Add(CT);
                            }
                        }
                        return CC;
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                }
                else
                {
                    OracleDataAdapter SqlDa = new OracleDataAdapter();
                    DataSet ds = new DataSet();
                    try
                    {
                        SqlDa.SelectCommand = new OracleCommand("SELECT * FROM CalcTemplate ORDER BY Num", (OracleConnection)GetConnection());
                        SqlDa.SelectCommand.CommandType = CommandType.Text;

                        //	Fill DataSet 's table with requested data
                        SqlDa.Fill(ds);
                        CalcTemplateCollection CC = new CalcTemplateCollection();
                        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow Row in ds.Tables[0].Rows)
                            {
                                CalcTemplate CT = new CalcTemplate();
                                // Oracle stores the GUID as RAW, so the value arrives as byte[]
                                // and is turned into a Guid. The SQL Server branch above unboxes
                                // it as a Guid directly.
                                CT.GUID = new Guid((byte[])Row["GUID"]);
                                CT.Code = (string)Row["Code"];
                                CT.Name = (string)Row["Name"];
                                CT.LatinName = (string)Row["LatinName"];
                                CC.Add(CT);
                            }
                        }
                        return CC;
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                }
            }
            /// <summary>
            /// Makes sure at least one calculation template exists by adding a default template
            /// numbered 1 with code '1'. On SQL Server the existence check and the insert form one
            /// statement, and the values go in by position: GUID, Number, Name, LatinName, Code.
            /// The method returns true, or rethrows on any error.
            /// </summary>
            public static bool CreateFirstCalcTemplate()
            {
                if (m_DataType == DataBaseType.SQLServer)
                {
                    try
                    {
                        SqlCommand cmd = new SqlCommand("IF NOT EXISTS (SELECT * FROM CalcTemplate) INSERT INTO CalcTemplate SELECT NEWID(), 1, 'Default', 'Default', '1'", (SqlConnection)GetConnection());
                        cmd.CommandType = CommandType.Text;

                        //Execute 
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                }
                else
                {
                    try
                    {
                        OracleCommand cmd = new OracleCommand("SELECT Count(Name) FROM CalcTemplate", (OracleConnection)GetConnection());
                        OracleDataReader odr;
                        odr = cmd.ExecuteReader();
                        // The count is read first and the reader is closed before the same command
                        // is reused for the insert. isEmpty is true when no count row comes back
                        // or when the count is zero.
                        bool isEmpty = !odr.Read() || Convert.ToDecimal(odr.GetValue(0)) == 0;
                        odr.Close();
                        if (isEmpty)
                        {
                            // Runs only when the template table holds no rows, so running this
                            // again adds no second row.
                            cmd.CommandText = "INSERT INTO CalcTemplate(guid, num, Name, latinname, Code) Values(sys_GUID(), 1, 'Default', 'Default', '1' )";
                            cmd.CommandType = CommandType.Text;
                            cmd.ExecuteNonQuery();
                        }

                        return true;
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                }
            }
            /// <summary>
            /// Adds a template whose name and latin name are both newNam, numbered one past the
            /// current highest number. The two branches build the code differently: SQL Server uses
            /// the new number as text, while Oracle puts 'Type' in front of it. The method returns
            /// true or rethrows.
            /// </summary>
            public static bool CreateNewCalcTemplateByName(string newNam)
            {
                if (m_DataType == DataBaseType.SQLServer)
                {
                    try
                    {
                        // The number and the code both come from Max(Number) + 1 in the existing
                        // rows. For example, with a highest Number of 2, the new row gets Number 3
                        // and Code "3". The name is bound once as @NewName and used for two
                        // columns.
                        SqlCommand cmd = new SqlCommand(@"
INSERT INTO CalcTemplate 
SELECT 
    NEWID(), 
    (SELECT Max(Number) + 1 FROM CalcTemplate), 
    @NewName, 
    @NewName, 
    (SELECT Cast(Max(Number)+1 AS varchar) FROM CalcTemplate)
", (SqlConnection)GetConnection());
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@NewName", newNam);

                        //Execute 
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                }
                else
                {
                    try
                    {
                        OracleCommand cmd = new OracleCommand("", (OracleConnection)GetConnection());

                        // nvl turns a null maximum into 1, so an empty table starts at number 1;
                        // with a highest Num of 4, the next is 5.
                        cmd.CommandText = " select nvl((Max(Num)+1),1) from CalcTemplate ";
                        OracleDataReader odr;
                        odr = cmd.ExecuteReader();
                        int num;
                        // GetInt32 reads the computed number as a 32-bit integer. If no row is
                        // read, num falls back to 1, the same start value that nvl gives.
                        if (odr.Read())
                            num = odr.GetInt32(0);
                        else
                            num = 1;
                        odr.Close();

                        // Name and latin name take the given name. The code is built as 'Type'
                        // followed by the new number, so for num = 3 it becomes "Type3".
                        cmd.CommandText = "insert into CalcTemplate (guid,num,name,latinname,code) values (sys_Guid()," + num.ToString() + ",:NewName,:NewName,'Type'||" + num.ToString() + ")";
                        cmd.Parameters.AddWithValue("NewName", newNam ?? "");
                        cmd.CommandType = CommandType.Text;

                        //Execute 
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                }
            }
            /// <summary>
            /// On SQL Server, inserts a template under a newly generated GUID with number 1, latin
            /// name 'Type1' and code '1', and returns that GUID. A null Name is stored as an empty
            /// string. On Oracle nothing is inserted and Guid.Empty is returned, so callers can use
            /// that value to tell the two cases apart.
            /// </summary>
            public static Guid CreateNewCalcTemplate(string Name)
            {
                if (m_DataType == DataBaseType.SQLServer)
                {
                    try
                    {
                        Guid G = Guid.NewGuid();
                        SqlCommand cmd = new SqlCommand("INSERT INTO CalcTemplate SELECT '" + G + "', 1, @Name, 'Type' +'1', '1'", (SqlConnection)GetConnection());
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@Name", Name ?? "");

                        //Execute 
                        cmd.ExecuteNonQuery();
                        return G;
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }
                }
                else
                    return Guid.Empty;
            }
           
            /// <summary>
            /// Returns the time states that belong to parameter g within template CalcTemplateGUID.
            /// Each row carries an AttendanceParamStateType. SQL Server fills the result through a
            /// procedure. Oracle calls prcAttParam_GetListOfParam, which returns its rows through a
            /// cursor output parameter.
            /// </summary>
            public DataTable GetStatesListOfParam(Guid g, Guid CalcTemplateGUID)
            {
                if (m_DataType == DataBaseType.SQLServer)
                {
                    SqlDataAdapter SqlDa = new SqlDataAdapter();
                    DataSet ds = new DataSet();
                    try
                    {
                        SqlDa.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcAttendanceParam_GetStatesListOfParam, (SqlConnection)GetConnection());
                        SqlDa.SelectCommand.CommandType = CommandType.StoredProcedure;
                        SqlDa.SelectCommand.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = g;
                        SqlDa.SelectCommand.Parameters.Add(DbConst.Param.CalcTemplateGUID, SqlDbType.UniqueIdentifier).Value = CalcTemplateGUID;

                        //	Fill DataSet 's table with requested data
                        SqlDa.Fill(ds);
                    }
                    catch (Exception exp)
                    {
                        throw exp;
                    }

                    return ds.Tables[0];
                }
                else
                {
                    DataTable DT = new DataTable();
                    try
                    {
                        OracleCommand cmd = new OracleCommand("prcAttParam_GetListOfParam", (OracleConnection)GetConnection());
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add("GUIDParam", OracleType.Raw).Value = g.ToByteArray();
                        cmd.Parameters.Add("CalcTemplateGUIDParam", OracleType.Raw).Value = CalcTemplateGUID.ToByteArray();
                        // The Oracle procedure returns its rows through the output cursor named
                        // Result. ExecuteReader exposes that cursor as the reader read below, so
                        // the parameter name must match the one declared by the procedure.
                        cmd.Parameters.Add("Result", OracleType.Cursor).Direction = ParameterDirection.Output;


                        OracleDataReader odr;
                        odr = cmd.ExecuteReader();


                        // The empty table created above is replaced by the TimeState schema, and
                        // one extra column, AttendanceParamStateType, is added. The loop fills the
                        // schema's color, flag and naming columns by name, so that schema must
                        // define all of them.
                        DT = TimeState.GetTableSchema();


                        DataColumn Column = new DataColumn("AttendanceParamStateType", Type.GetType("System.Int32"));
                        DT.Columns.Add(Column);


                        while (odr.Read())
                        {
                            DataRow Row = DT.NewRow();
                            Row["GUID"] = new Guid((byte[])odr["GUID"]);
                            Row["Number"] = odr["Num"];
                            Row["Type"] = odr["Type"];
                            Row["Code"] = odr["Code"];
                            Row["Name"] = odr["Name"];
                            Row["LatinName"] = odr["LatinName"];
                            Row["FlagValue"] = odr["FlagValue"];
                            Row["AColor"] = odr["AColor"];
                            Row["RColor"] = odr["RColor"];
                            Row["GColor"] = odr["GColor"];
                            Row["BColor"] = odr["BColor"];

                            Row["AttendanceParamStateType"] = odr["AttendanceParamStateType"];

                            DT.Rows.Add(Row);
                        }

                    }
                    catch (OracleException exp)
                    {
                        throw exp;
                    }
                    return DT;
                }
            }
            

		}
		// ------------------------------------------------------------------
		// End Class TimeStateData
		

		// ------------------------------------------------------------------
		// Begin Class CalcTemplate
		public class CalcTemplate
		{
			//*****************************************************
			public Guid GUID;
			public string Code;
			public string Name;
			public string LatinName;
			/// <summary>
			/// Arabic defaults to true, so ToString returns Name. When Arabic is set to false,
			/// ToString returns LatinName, unless LatinName is an empty string; in that case it
			/// falls back to Name. For example, Name "X" with LatinName "" always shows "X".
			/// </summary>
			public bool Arabic=true;
			//*****************************************************
			public CalcTemplate(){}
			//the element display function
			public override string ToString() { if (Arabic || LatinName == "") return Name; else return LatinName; }
		}
		//----------------------------------------------------------
		public class CalcTemplateCollection : System.Collections.CollectionBase 
		{
			//     the indexer function
			public CalcTemplate this[int index] { get { return List[index] as CalcTemplate; } set { List[index] = value; } }
			//     the Add function
			public int Add(CalcTemplate item) { return List.Add(item); }
		}
		// ------------------------------------------------------------------
		// End Class  CalcTemplate
		public class Separate
		{
			//*******************************************************************************
			public int position;

			//--------------------------------------------
			// Construction
			public Separate(){}
			
		}
		//----------------------------------------------------------
		public class SeparateCollection : System.Collections.CollectionBase 
		{
			//     the indexer function
			public Separate this[int index] { get { return List[index] as Separate; } set { List[index] = value; } }
			//     the Add function
			public int Add(Separate item) { return List.Add(item); }
		}
		// ------------------------------------------------------------------
		// Begin Class AttSysClassic
		public class AttSysClassic : BaseClass
		{
			//*******************************************************************************
			//                 Constructor
			public AttSysClassic() {}
			//--------------------------------------------
			// define the schema of the table that the
			// function will return 
	        public static DataTable GetTableSchema()
            {
                // Builds an empty typed table for classic day rows: GUID and AttSysGUID as Guid,
                // DayNum as Int32, and StartTime, EndTime and DayStart as DateTime. The table's
                // name is taken from DbConst.Tables.AttendanceSys, the same constant used by the
                // header schema.
                DataTable Tb = new DataTable(DbConst.Tables.AttendanceSys);

                DataColumn Column = new DataColumn(DbConst.Fields.FldGUID, Type.GetType("System.Guid"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldAttSysGUID, Type.GetType("System.Guid"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldDayNum, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldStartTime, Type.GetType("System.DateTime"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldEndTime, Type.GetType("System.DateTime"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldDayStart, Type.GetType("System.DateTime"));
                Tb.Columns.Add(Column);

                return Tb;
            }

			//--------------------------------------------
			// retreive data from the source DataReader
			// and arrange it in a new DataTable 
			public static DataTable GetTable(OracleDataReader odr)
			{
				// Copies every row of an open Oracle reader into the classic schema, turning the
				// RAW GUID and AttSysGUID values into Guid. GetTable indexes columns with literal
				// names, so the DbConst field names used by the schema must equal "GUID",
				// "AttSysGUID", "DayNum", "StartTime", "EndTime" and "DayStart".
				DataTable DT = GetTableSchema(); 

				while(odr.Read())
				{
					DataRow R=DT.NewRow();

					R["GUID"] = new Guid((byte[])odr["GUID"]);
					R["AttSysGUID"] = new Guid((byte[])odr["AttSysGUID"]);
					R["DayNum"] = odr["DayNum"];
					R["StartTime"] = odr["StartTime"];
                    R["EndTime"] = odr["EndTime"];
                    R["DayStart"] = odr["DayStart"];

                    DT.Rows.Add(R);
				}
				return DT;
			}
		}
		// ------------------------------------------------------------------
		// End Class AttSysClassic
		
		
		// ------------------------------------------------------------------
		// Begin Class AttSysSeparate
		public class AttSysSeparate : BaseClass
		{
			//*******************************************************************************
			//                 Constructor
			public AttSysSeparate() {}
			//--------------------------------------------
			// define the schema of the table that the
			// function will return 
	        public static DataTable GetTableSchema()
            {
                // Builds an empty typed table for separate rows: GUID and ParentGUID as Guid, and
                // Number and Position as Int32. The table is named after
                // DbConst.Tables.AttSysSeparate. This is the layout that InsertSeparate reads from
                // a row.
                DataTable Tb = new DataTable(DbConst.Tables.AttSysSeparate);

                DataColumn Column = new DataColumn(DbConst.Fields.FldGUID, Type.GetType("System.Guid"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldParentGUID, Type.GetType("System.Guid"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldNumber, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                Column = new DataColumn(DbConst.Fields.FldPosition, Type.GetType("System.Int32"));
                Tb.Columns.Add(Column);

                return Tb;
            }

			//--------------------------------------------
			// retreive data from the source DataReader
			// and arrange it in a new DataTable 
			public static DataTable GetTable(OracleDataReader odr)
			{
				// Copies every row of an open Oracle reader into the separate schema. The RAW GUID
				// and ParentGUID values become Guid, and the Num column becomes Number. Rows are
				// kept in the order the reader returns them; no position sorting happens here.
				DataTable DT = GetTableSchema(); 

				while(odr.Read())
				{
					DataRow R=DT.NewRow();

					R["GUID"]= new Guid((byte[])odr["GUID"]);
					R["ParentGUID"]= new Guid((byte[])odr["ParentGUID"]);
					R["Number"]=odr["Num"];
					R["Position"]=odr["Position"];
                    DT.Rows.Add(R);
				}
				return DT;
			}
        }
	}
}
