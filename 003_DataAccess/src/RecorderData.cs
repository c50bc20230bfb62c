/*
 * Reads and writes time-clock data: recorder device definitions, recorder files, raw punch
 * readings in Readers and Readers1, reader reasons, and per-employee device records with their
 * finger and face templates. Most methods branch on BaseClass.m_DataType. SQL Server work goes
 * through SqlClient text commands and stored procedures. Oracle work goes through OracleClient,
 * where GUIDs travel as RAW byte arrays and rows from a reader are copied into tables built by the
 * GetTableSchema methods. Connections come from DbTools.GetConnection, except in SaveLines, which
 * opens its own from BaseClass.connectionString and passes it through SaveLine to InsertAttLog.
 * Transactional writes commit on success; the reading writers treat SQL Server error 2601, a
 * duplicate key, as success rather than failure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace DataAccess
{
	/// <summary>
	/// Mixes static data helpers with a few instance methods (GetRecordersList, UpdateInsertCard,
	/// UpdateInsertReader and others), so callers need an instance for those; all shared state is
	/// read from BaseClass.
	/// </summary>
	public class RecorderData : BaseClass
	{
		/// <summary>
		/// Returns the Readers rows for one card at one moment, or null if the fill produced no
		/// table. The moment takes its day from thisdate and its time of day from date, so a caller
		/// can move a clock time onto another day.
		/// </summary>
		public static DataTable getraderemp(string cardnum, int dieiction, DateTime date, DateTime thisdate)
		{
			// Rebuilt to whole seconds: a date time of 08:30:15.750 on thisdate's day becomes
			// 08:30:15 on that day, with the milliseconds dropped.
			DateTime dd = new DateTime(thisdate.Year, thisdate.Month,
				thisdate.Day, Convert.ToDateTime(date).Hour, Convert.ToDateTime(date).Minute, Convert.ToDateTime(date).Second); DataSet ds = new DataSet();
			string sql = "select * from Readers ";
			// The card number is a parameter, but the moment is spliced in as invariant
			// "yyyy-MM-dd HH:mm:ss" text, so the match is on the whole second shown in that
			// string.
			sql += "where CardNum = @CardNum and DateTime = '" + dd.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'";


			SqlCommand cmd = new SqlCommand(sql, (SqlConnection)DbTools.GetConnection());
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.AddWithValue("@CardNum", cardnum);

			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = cmd;
			da.Fill(ds);
			// Fill adds a result table to ds; the guard keeps an empty DataSet from throwing on
			// Tables[0].
			if (ds.Tables.Count > 0)
			{
				return ds.Tables[0];
			}
			return null;
		}


		/// <summary>
		/// Soft-deletes Readers rows by setting IsDeleted to 1 for the card at thisdate's day plus
		/// date's time of day. Returns true after the update on SQL Server whether or not any row
		/// matched, and false without touching the database for any other type.
		/// </summary>
		public static bool UpdateReaders(string cardnum, DateTime date, DateTime thisdate)
		{

		  if (BaseClass.m_DataType == DataBaseType.SQLServer)
			 
			{
			
				DateTime dd = new DateTime(thisdate.Year, thisdate.Month, thisdate.Day, 
				Convert.ToDateTime (date).Hour ,
				Convert.ToDateTime(date).Minute, 
				Convert.ToDateTime(date).Second);
			
				//若不转化成字符串，则当某时间段也有许多日志时，会把和此段时间相同的日志都给删掉
				string str = dd.ToString("yyyy-MM-dd HH:mm:ss:000", System.Globalization.CultureInfo.InvariantCulture);
			
				SqlCommand cmd = new SqlCommand("", (SqlConnection)DbTools.GetConnection());
				cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE Readers Set " +
                    "IsDeleted = 1 " +
                    "WHERE CardNum = @CardNum" +
                    " and DateTime = '" + str + "'";
				cmd.Parameters.AddWithValue("@CardNum", cardnum);
				cmd.ExecuteNonQuery();
				return true;
			}
			else
				return false;

		}

       
        /// <summary>
        /// Same soft delete as UpdateReaders, applied to Readers1 and formatted without the
        /// millisecond tail.
        /// </summary>
        public static bool UpdateReaders1(string cardnum, DateTime date, DateTime thisdate)
        {

            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                DateTime dd = new DateTime(thisdate.Year, thisdate.Month, thisdate.Day,
                Convert.ToDateTime(date).Hour,
                Convert.ToDateTime(date).Minute,
                Convert.ToDateTime(date).Second);
              
                string str = dd.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                SqlCommand cmd = new SqlCommand("", (SqlConnection)DbTools.GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE Readers1 Set " +
                    "IsDeleted = 1 " +
                    "WHERE CardNum = @CardNum" +
                    " and DateTime = '" + str + "'"; 
                cmd.Parameters.AddWithValue("@CardNum", cardnum);
                cmd.ExecuteNonQuery();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Clears IsDeleted for the card's reading at date, all inside the caller's transaction.
        /// UpdateInsertReaderWithRecoverIfDeleted uses it to revive a reading whose insert hit a
        /// duplicate key. It returns false and does nothing unless the database type is SQL Server.
        /// </summary>
        public static bool UnDeleteReaders(string cardnum, DateTime date, SqlTransaction trans)
		{

			if (BaseClass.m_DataType == DataBaseType.SQLServer)
			{

				// Unlike the methods above, the day and the time both come from date; the rebuild
				// only strips fractions of a second.
				DateTime dd = new DateTime(date.Year, date.Month, date.Day,
					Convert.ToDateTime(date).Hour,
					Convert.ToDateTime(date).Minute,
					Convert.ToDateTime(date).Second);

				// The rebuilt time, without fractions of a second, is passed as a parameter.

				SqlCommand cmd = new SqlCommand("", (SqlConnection)DbTools.GetConnection());
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = "UPDATE Readers Set " +
					"IsDeleted = 0 " +
					"WHERE CardNum = @CardNum" +
					" and DateTime = @DateTime";
				cmd.Parameters.AddWithValue("@CardNum", cardnum);
				cmd.Parameters.Add("@DateTime", SqlDbType.DateTime).Value = dd;
				try
				{
					// The command must join trans because the connection already has an open
					// transaction; the caller commits or drops it.
					cmd.Transaction = trans;
					cmd.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					throw ex;
				}
				return true;
			}
			else
				return false;
		}
        /// <summary>
        /// Restores a soft-deleted Readers1 row for the card at date's whole second. It runs
        /// outside any transaction and returns false for non-SQL Server databases.
        /// </summary>
        public static bool UnDeleteReaders1(string cardnum, DateTime date)
        {

            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {

                DateTime dd = new DateTime(date.Year, date.Month, date.Day,
                    Convert.ToDateTime(date).Hour,
                    Convert.ToDateTime(date).Minute,
                    Convert.ToDateTime(date).Second);
                string str = dd.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture); 
                SqlCommand cmd = new SqlCommand("", (SqlConnection)DbTools.GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE Readers1 Set " +
                    "IsDeleted = 0 " +
                    "WHERE CardNum = @CardNum" +
                    " and DateTime = '" + str + "'";
                cmd.Parameters.AddWithValue("@CardNum", cardnum);
                 cmd.ExecuteNonQuery();
               
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Readers1 counterpart of getraderemp that also filters on Direction, taking the direction
        /// value from dieiction; it returns the first result table or null.
        /// </summary>
        public static DataTable getraderemp1(string cardnum, int dieiction, DateTime date, DateTime thisdate)
        {
            DateTime dd = new DateTime(thisdate.Year, thisdate.Month,
                thisdate.Day, Convert.ToDateTime(date).Hour, Convert.ToDateTime(date).Minute, Convert.ToDateTime(date).Second); DataSet ds = new DataSet();
            string sql = "select * from Readers1 ";
            // The direction integer is appended as literal SQL text. Example: dieiction 1 with
            // card parameter "123" yields "... and Direction = 1 and DateTime = '...'".
            sql += "where CardNum = @CardNum and Direction = " + dieiction.ToString() + " and DateTime = '" + dd.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'";


            SqlCommand cmd = new SqlCommand(sql, (SqlConnection)DbTools.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@CardNum", cardnum);

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(ds);
            if (ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }
        //以上是代码实现上删除和恢复

        #region Emp Device Management

        private static Guid GetEmpGuidOfEnrollId(int CardNum)
		{
			// Stays Guid.Empty when the lookup fails for any reason, including no matching
			// employee, because the catch below returns it unchanged.
			Guid ret = Guid.Empty;

			SqlConnection conn = (SqlConnection)DbTools.GetConnection();
			// The integer card number is compared as quoted text, so SQL Server converts between
			// the text and the column's type.
			SqlCommand command = new SqlCommand("Select Guid From  Employee Where CardNum  ='" + CardNum.ToString() + "'", conn);
			try
			{
				// ExecuteScalar gives null when no row matches; the cast then throws, and the
				// catch turns that into Guid.Empty.
				ret = (Guid)command.ExecuteScalar();

			}
			catch
			{
				return ret;
			}
			return ret;
		}


		/// <summary>
		/// 获得指定部门下的考勤机v信息
		/// </summary>
		/// <param name="depGUID">部门的GUID,Guid.Empty为所有部门</param>
		/// <returns></returns>
		public static DataTable GetEmpDevInfoList(Guid depGUID)
		{
			SqlConnection conn = (SqlConnection)DbTools.GetConnection();
			// The procedure scopes the list by the current user's flag bits and admin flag, read
			// from BaseClass.GetCurrentUserInfo on each call.
			SqlDataAdapter da = new SqlDataAdapter("prc_EmpDevInfo_GetEmpList", conn);
			da.SelectCommand.CommandType = CommandType.StoredProcedure;
			da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
			da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
			da.SelectCommand.Parameters.Add("@DepGUID", SqlDbType.UniqueIdentifier).Value = depGUID; 
			DataTable retTable = new DataTable("EmpDevInfo");
			try
			{
				da.Fill(retTable);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return retTable;
		}


		/// <summary>
		/// 设备内未更新姓名用员工表中的姓名进行更新 20061109
		/// </summary>
		/// <returns></returns>
		public static bool UpdateEmpDevNames()
		{
			SqlConnection conn = (SqlConnection)DbTools.GetConnection();
			// Copies each employee's name into the device rows whose EnrollID equals the card
			// number, keeping only the part before the first space. Example: "Ann Lee" becomes
			// "Ann", and a name with no space is copied whole.
			string sql = "UPDATE EmpDevInfo SET Name = case CHARINDEX (' ', e.Name, 0) when 0 then e.name else LEFT(e.Name, CHARINDEX (' ', e.Name, 0) - 1) end FROM EmpDevInfo AS d, Employee AS e WHERE e.CardNum = d.EnrollID";
			SqlCommand cmd = new SqlCommand(sql, conn);
			try
			{
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}


		#region 更新设备用户的新卡号

		/// <summary>
		/// Sets the card number on one EmpDevInfo row chosen by its row GUID; it returns true if
		/// the statement ran, even when no row matched.
		/// </summary>
		public static bool UpdateEmpDevCardNum(Guid rowGUID, int newCardNum)
		{
			SqlConnection conn = (SqlConnection)DbTools.GetConnection();
			string sql = "UPDATE EmpDevInfo SET CardNum = @CardNum  where GUID = @GUID";
			SqlCommand cmd = new SqlCommand(sql, conn);
			cmd.Parameters.Add(new SqlParameter("@CardNum", newCardNum));
			cmd.Parameters.Add(new SqlParameter("@GUID", rowGUID));
			try
			{
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}
		#endregion


		/// <summary>
		/// 设备内未更新姓名用员工表中的姓名进行更新
		/// </summary>
		/// <returns></returns>
		public static bool UpdateEmpDevNames2()
		{
			SqlConnection conn = (SqlConnection)DbTools.GetConnection();
			// Same join as UpdateEmpDevNames, but it copies the full employee name with no
			// trimming at the first space.
			string sql = "UPDATE EmpDevInfo SET Name = e.Name FROM EmpDevInfo AS d, Employee AS e WHERE e.CardNum = d.EnrollID";
			SqlCommand cmd = new SqlCommand(sql, conn);
			try
			{
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}


		/// <summary>
		/// 根据员工表中的卡ID更新数据库，主要处理考勤机中有，而数据库中无的用户。(从Employee中拿数据)
		/// </summary>
		/// <returns></returns>
		public static bool InsertEmpDevFRID()
		{
			
			SqlConnection conn = (SqlConnection)DbTools.GetConnection();
			// Adds one device row for each employee whose CardNum is not yet an EnrollID. The
			// values are positional, so they depend on EmpDevInfo's column order: a new GUID, the
			// employee GUID, CardNum as the enroll id, RFID, Name, an empty string, 0 and 1.
			string sql =
				@"

    insert into EmpDevInfo
    select
        newid(),
        GUID,
        CardNum,
        RFID,
        Name,
        '',
        0,
        1
    from Employee
    where CardNum not in (select EnrollID From EmpDevInfo)

                ";
			SqlCommand cmd = new SqlCommand(sql, conn);
			try
			{
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// Saves one device user and up to ten finger templates. The procedure either updates an
		/// existing row or inserts one with newGuid, and the templates are then attached to
		/// whichever row it reports. FTmp must have at least ten entries, one per finger slot 0 to
		/// 9; null entries are skipped.
		/// </summary>
		public static void EmpDev(int EnrollNum, string Name, string PassWord,
			int Priv, bool Enable, int CardNum, string[] FTmp)
		{
			// Resolves the employee by treating the enroll number as a card number; an unknown
			// employee gives Guid.Empty.
			Guid empGuid = GetEmpGuidOfEnrollId(EnrollNum);

			SqlConnection conn = (SqlConnection)DbTools.GetConnection();
			Guid newGuid = Guid.NewGuid();
			Guid pGuid = Guid.Empty;
			bool isUpdated = false;

			SqlCommand cmd = new SqlCommand("prc_EmpDevInfo_Update_insert", conn);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = newGuid;
			cmd.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier).Value = empGuid;
			cmd.Parameters.Add("@EnrollNum", SqlDbType.Int).Value = EnrollNum;
			cmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = Name;
			cmd.Parameters.Add("@PassWord", SqlDbType.VarChar).Value = PassWord;
			cmd.Parameters.Add("@Priv", SqlDbType.Int).Value = Priv;
			cmd.Parameters.Add("@Enable", SqlDbType.Bit).Value = Enable;
			cmd.Parameters.Add("@CardNum", SqlDbType.Int).Value = CardNum;
			try
			{

				// The procedure's result rows carry an updated flag in column 0 and, when that
				// flag is true, the existing row's GUID in column 1. The last true row wins.
				SqlDataReader rdr = cmd.ExecuteReader();
				while (rdr.Read())
				{
					if (rdr.GetBoolean(0))
					{
						isUpdated = rdr.GetBoolean(0);
						pGuid = rdr.GetGuid(1);
					}
				}
				// The reader must be closed before WriteFingerPrint runs more commands on the same
				// connection.
				rdr.Close();
				if (isUpdated)
				{
					// Updated case: templates go to the existing row the procedure reported, not
					// to newGuid.
					for (int i = 0; i < 10; i++)
					{
						if (FTmp[i] != null)//更新
							WriteFingerPrint(pGuid, i, FTmp[i]);
					}
				}
				else
				{
					// Insert case: templates go to newGuid, the GUID that was passed to the
					// procedure.
					for (int i = 0; i < 10; i++)
					{
						if (FTmp[i] != null)//Insert
							WriteFingerPrint(newGuid, i, FTmp[i]);
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}


		}

		/// <summary>
		/// Stores a face template under the device row for EnrollID, using finger slot 10, one past
		/// the ten finger slots. It throws when no device row exists. Each call inserts a new
		/// template row; it does not check for an existing one.
		/// </summary>
		public static void WriteFace(int EnrollID, string Template)
		{
			SqlConnection conn = (SqlConnection)DbTools.GetConnection();

			SqlCommand cmd = new SqlCommand("", conn);

			cmd.CommandText = "select GUID from EmpDevInfo where EnrollID = " + EnrollID.ToString();

			// ExecuteScalar returns null when no EmpDevInfo row has this EnrollID, which leads to
			// the exception below.
			object retobj = cmd.ExecuteScalar();

			if (retobj != null)
			{
				Guid pGuid = (Guid)retobj;

				// Reuses the same command object: the new text replaces the lookup, and the
				// parameters added next belong to the insert.
				cmd.CommandText =
					"insert into EmpDevInfoTemplate(GUID, ParentGUID, FingerID, Template) " +
					"select @GUID, @ParentGUID, @FingerID, @Template";

				cmd.Parameters.Add(new SqlParameter("@Guid", Guid.NewGuid()));
				cmd.Parameters.Add(new SqlParameter("@ParentGuid", pGuid));
				cmd.Parameters.Add(new SqlParameter("@FingerID", 10));
				cmd.Parameters.Add(new SqlParameter("@Template", Template));

				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
			else
			{
				throw new Exception("There is No Parent Row of Face Template");
			}

		}

		/// <summary>
		/// Upserts one template row keyed by parent GUID and finger id: it counts the matching
		/// rows, then inserts if there are none and updates the Template of the existing row
		/// otherwise.
		/// </summary>
		private static void WriteFingerPrint(Guid ParentGuid, int FingerId, string Template)
		{
			Guid NewGuid = Guid.NewGuid();

			SqlConnection conn = (SqlConnection)DbTools.GetConnection();
			SqlCommand cmd = new SqlCommand("", conn);

			string t = "select count(Fingerid) from EmpDevInfoTemplate where fingerid = " + FingerId.ToString() + " and ParentGuid ='" + ParentGuid.ToString() + "'";


			SqlCommand cmdParent = new SqlCommand(t, conn);

			string sqlStr = "";


			if (Convert.ToInt32(cmdParent.ExecuteScalar()) == 0)
			{
				// A positional insert that relies on EmpDevInfoTemplate's column order: row GUID,
				// parent GUID, finger id, template.
				sqlStr = "Insert Into EmpDevInfoTemplate Values ('" + NewGuid.ToString() + "','" + ParentGuid.ToString() + "'," + FingerId.ToString() + ",@Template)";
			}
			else
			{
				sqlStr = "Update EmpDevInfoTemplate Set Template =@Template Where ParentGuid ='" + ParentGuid.ToString() + "' and FingerId =" + FingerId.ToString();

			}
			cmd.CommandText = sqlStr;
			// A null template is stored as an empty string, because a parameter must carry a
			// value.
			cmd.Parameters.AddWithValue("@Template", Template ?? "");

			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// Loads an enrolled user and that user's templates into Ds. The first fill must land in
		/// Ds.Tables[0], so Ds is expected to arrive empty. The templates, ordered by FingerId, are
		/// then added as a further table.
		/// </summary>
		public static void Get_EmpInfoAndFP(int EnrollId, DataSet Ds)
		{

			DataTable t = new DataTable();
			SqlDataAdapter da = new SqlDataAdapter();

			da.SelectCommand = new SqlCommand("Select * From  EmpDevInfo where Enrollid =" + EnrollId.ToString(), (SqlConnection)DbTools.GetConnection());

			da.Fill(Ds);
			// When no device row matches, SelectCommand is not replaced, so the next fill reruns
			// the user query and t is empty.
			if (Ds.Tables[0].Rows.Count > 0)
			{
				// Uses the GUID of the first matching device row as the template parent.
				da.SelectCommand = new SqlCommand("select * From EmpDevInfoTemplate  where  ParentGuid='"+Ds.Tables[0].Rows[0]["Guid"]+"' order by FingerId", (SqlConnection)DbTools.GetConnection());

			}
			da.Fill(t);
			Ds.Tables.Add(t);
		}

		/// <summary>
		/// 返回是员工对象
		/// </summary>
		/// <param name="CardGuid"></param>
		/// <returns></returns>
		public static DataTable GetEmp(int Type, Guid CardGuid)
		{
			DataTable t = new DataTable();
			SqlDataAdapter da = new SqlDataAdapter();
			if (Type == 1)
				da.SelectCommand = new SqlCommand("select ed.* From EmpDevInfo as ed inner join employee as e on ed.empguid = e.guid and e.DepartmentGuid='" + CardGuid.ToString() + "'", (SqlConnection)DbTools.GetConnection());
			else
				da.SelectCommand = new SqlCommand("select ed.* From EmpDevInfo as ed inner join employee as e on ed.empguid = e.guid and e.guid='" + CardGuid.ToString() + "'", (SqlConnection)DbTools.GetConnection());

			da.Fill(t);
			return t;
		}


		/// <summary>
		/// Returns all device rows sorted by EnrollId, for callers that walk the whole table.
		/// </summary>
		public static DataTable Get_EmpInfoFromTable()
		{
			DataTable t = new DataTable();
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("Select * From  EmpDevInfo order by EnrollId", (SqlConnection)DbTools.GetConnection());
			da.Fill(t);
			return t;
		}

		/// <summary>
		/// Returns one device user's templates sorted by FingerId, so the finger slots come back in
		/// order, with the face slot last.
		/// </summary>
		public static DataTable Get_EmpInfoTemplateFromTable(Guid ParentGuid)
		{

			DataTable t = new DataTable();
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("select * From EmpDevInfoTemplate  where  ParentGuid='" + ParentGuid.ToString() + "' order by FingerId", (SqlConnection)DbTools.GetConnection());
			da.Fill(t);
			return t;
		}
		#endregion
		#region schmea函數
		/// <summary>
		/// Builds the empty recorder table that the Oracle paths fill by hand. Its 25 columns are
		/// the identity fields, one Start/Length integer pair each for card number, year, month,
		/// day, hour, minute, second, direction and recorder number, and Setting. The table name is
		/// DbConst.Tables.Recorder, which callers use to look it up in a DataSet.
		/// </summary>
		public static DataTable GetTableSchemaRecorder()
		{
			DataTable t = new DataTable(DbConst.Tables.Recorder);

			DataColumn c = new DataColumn("GUID", Type.GetType("System.Guid"));
			t.Columns.Add(c);

			c = new DataColumn("Number", Type.GetType("System.Int32"));
			t.Columns.Add(c);

            c = new DataColumn("DeviceType", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("Name", Type.GetType("System.String"));
			t.Columns.Add(c);

			c = new DataColumn("LatinName", Type.GetType("System.String"));
			t.Columns.Add(c);

			c = new DataColumn("FilePath", Type.GetType("System.String"));
			t.Columns.Add(c);

			c = new DataColumn("CardNumStart", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("CardNumLength", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("YearStart", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("YearLength", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("MonthStart", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("MonthLength", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("DayStart", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("DayLength", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("HourStart", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("HourLength", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("MinuteStart", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("MinuteLength", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("SecondStart", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("SecondLength", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("DirectionStart", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("DirectionLength", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("RecorderNumStart", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("RecorderNumLength", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("Setting", Type.GetType("System.String"));
			t.Columns.Add(c);

			return t;





		}

		/// <summary>
		/// Copies an Oracle recorder reader into the schema from GetTableSchemaRecorder. It renames
		/// Num to Number and turns RAW GUID bytes into Guid values. The reader is not closed here.
		/// </summary>
		public static DataTable GetTableRecorder(OracleDataReader odr)
		{
			DataTable t = GetTableSchemaRecorder();

			DataRow r = null;

			try
			{
				while(odr.Read())
				{
					r = t.NewRow();
					
					// The cast expects a non-null RAW value; a null GUID column throws.
					r["GUID"] = new Guid((byte[])odr["GUID"]);
					r["Number"] = odr["Num"];
					r["DeviceType"] = odr["DeviceType"];
					r["Name"] = odr["Name"];
					r["LatinName"] = odr["LatinName"];
					r["FilePath"] = odr["FilePath"];
					r["CardNumStart"] = odr["CardNumStart"];
					r["CardNumLength"] = odr["CardNumLength"];
					r["YearStart"] = odr["YearStart"];
					r["YearLength"] = odr["YearLength"];
					r["MonthStart"] = odr["MonthStart"];
					r["MonthLength"] = odr["MonthLength"];
					r["DayStart"] = odr["DayStart"];
					r["DayLength"] = odr["DayLength"];
					r["HourStart"] = odr["HourStart"];
					r["HourLength"] = odr["HourLength"];
					r["MinuteStart"] = odr["MinuteStart"];
					r["MinuteLength"] = odr["MinuteLength"];
					r["SecondStart"] = odr["SecondStart"];
					r["SecondLength"] = odr["SecondLength"];
					r["DirectionStart"] = odr["DirectionStart"];
					r["DirectionLength"] = odr["DirectionLength"];
					r["RecorderNumStart"] = odr["RecorderNumStart"];
					r["RecorderNumLength"] = odr["RecorderNumLength"];
					r["Setting"] = odr["Setting"];

					t.Rows.Add(r);
				}
				return t;
			}
			catch (Exception)
			{
			}

			return t;
		}



		/// <summary>
		/// Builds the empty Readers table for Oracle results: 13 columns holding the reading
		/// identity, file and work links, the card, time and direction, the status flags, the user
		/// and the actual direction.
		/// </summary>
		public static DataTable GetTableSchemaReaders()
		{
			DataTable t = new DataTable(DbConst.Tables.Readers);

			DataColumn c = new DataColumn("GUID", Type.GetType("System.Guid"));
			t.Columns.Add(c);

			c = new DataColumn("FileGUID", Type.GetType("System.Guid"));
			t.Columns.Add(c);

			c = new DataColumn("EmpHourWorkGUID", Type.GetType("System.Guid"));
			t.Columns.Add(c);

			c = new DataColumn("Number", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("CardNum", Type.GetType("System.String"));
			t.Columns.Add(c);

			c = new DataColumn("DateTime", Type.GetType("System.DateTime"));
			t.Columns.Add(c);

			c = new DataColumn("Direction", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("RecorderNum", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("IsUsed", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("IsDeleted", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("IsManual", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			c = new DataColumn("UserGUID", Type.GetType("System.Guid"));
			t.Columns.Add(c);

			c = new DataColumn("ActualDirection", Type.GetType("System.Int32"));
			t.Columns.Add(c);

			return t;
		}

		/// <summary>
		/// Copies an Oracle Readers reader into the GetTableSchemaReaders table. Unlike
		/// GetTableRecorder it has no catch, so a null RAW GUID column or a bad value throws to the
		/// caller.
		/// </summary>
		public static DataTable GetTableReaders(OracleDataReader odr)
		{
			DataTable t = GetTableSchemaReaders();

			// Each row read is filled in and added to t.
			while(odr.Read())
			{
				DataRow r = t.NewRow();
				r["GUID"] = new Guid((byte[])odr["GUID"]);
				r["FileGUID"] = new Guid((byte[])odr["FileGUID"]);
				r["EmpHourWorkGUID"] = new Guid((byte[])odr["EmpHourWorkGUID"]);
				r["Number"] = odr["Num"];
				r["CardNum"] = odr["CardNum"];
				r["DateTime"] = odr["DateTime"];
				r["Direction"] = odr["Direction"];
				r["RecorderNum"] = odr["RecorderNum"];
				r["IsUsed"] = odr["IsUsed"];
				r["IsDeleted"] = odr["IsDeleted"];
				r["IsManual"] = odr["IsManual"];
				r["UserGUID"] = new Guid((byte[])odr["UserGUID"]);
				r["ActualDirection"] = odr["ActualDirection"];
				t.Rows.Add(r);
			}
			return t;
		}


		#endregion

		/// <summary>
		/// Oracle-only listing of recorder files. The columns are defined inline; the method does
		/// not use a schema helper.
		/// </summary>
		public static DataTable GetTableRecorderFile()
		{
			OracleCommand cmd = new OracleCommand("select GUID, RECORDERGUID,NUM, PATH,NAME ,DOWNLOADDATE from recorderfile",(OracleConnection)DbTools.GetConnection());
			DataTable t = new DataTable("recorderfile");
			t.Columns.Add("GUID",Type.GetType("System.Guid"));
			t.Columns.Add("RECORDERGUID",Type.GetType("System.Guid"));
			t.Columns.Add("Number",Type.GetType("System.Int32"));
			t.Columns.Add("PATH");
			t.Columns.Add("NAME");
			t.Columns.Add("DOWNLOADDATE",Type.GetType("System.DateTime"));
			OracleDataReader odr = cmd.ExecuteReader();
			DataRow r;
			while(odr.Read())
			{
				r = t.NewRow();
				r["GUID"] = new Guid((byte[])odr["GUID"]);
				// "RecorderGUID" and "Path" find the upper-case columns because DataRow column
				// lookup falls back to a case-insensitive match when there is no exact one.
				r["RecorderGUID"] = new Guid((byte[])odr["RecorderGUID"]);
				r["Number"] = odr["Num"];
				r["Path"] = odr["Path"];
				r["Name"] = odr["Name"];
				r["DOWNLOADDATE"] = odr["DOWNLOADDATE"];
				t.Rows.Add(r);
			}
			return t;
		}

		/// <summary>
		/// Lists recorders with a constant DownloadState column of 0. On SQL Server, users without
		/// the all-records right see only the recorders whose Security.BrowseFlag shares a bit with
		/// their flag. The Oracle branch reads vwRecorder through GetTableRecorder with no security
		/// join.
		/// </summary>
		public DataTable GetRecordersList()
		{

			if (BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter da = new SqlDataAdapter();

				// Bit test example: user flag 4 (binary 100) with BrowseFlag 6 (binary 110) gives
				// 4, which is not zero, so the recorder is shown; BrowseFlag 3 gives 0, so it is
				// hidden.
				if (BaseClass.GetCurrentUserInfo().m_AllRec == false)
				{
					da.SelectCommand = new SqlCommand(
						"SELECT *, 0 AS DownloadState " +
						"FROM vwRecorder AS vw " +
						"INNER JOIN Security AS s ON s.GUID = vw.GUID AND s.BrowseFlag & " + BaseClass.GetCurrentUserInfo().m_Flag + " <> 0 " +
						"ORDER BY Number", (SqlConnection)DbTools.GetConnection());
				}
				else
				{
					da.SelectCommand = new SqlCommand(
						"SELECT *, 0 AS DownloadState FROM vwRecorder ORDER BY Number",
						(SqlConnection)DbTools.GetConnection());
				}
				da.SelectCommand.CommandType = CommandType.Text;


				DataSet ds = new DataSet();
				// The fill uses the table name DbConst.Tables.Recorder so that the lookup on the
				// return line finds it.
				da.Fill(ds, DbConst.Tables.Recorder);

				return ds.Tables[DbConst.Tables.Recorder];
			}
			else
			{
				OracleCommand cmd = new OracleCommand("SELECT * FROM vwRecorder",(OracleConnection)DbTools.GetConnection());
				DataTable t = GetTableRecorder(cmd.ExecuteReader());
				DataSet ds = new DataSet();
				ds.Tables.Add(t);
				// The lookup works because GetTableRecorder's table is created under
				// DbConst.Tables.Recorder.
				return ds.Tables[DbConst.Tables.Recorder];
			}
		}

		/// <summary>
		/// 获取只是支持用户管理的设备列表（6、11）,PartInnerManager: 20091201
		/// </summary>
		/// <returns></returns>
		public DataTable GetRecordersListSupportedUserManagement()
		{

			if (BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter da = new SqlDataAdapter();

				if (BaseClass.GetCurrentUserInfo().m_AllRec == false)
				{
					da.SelectCommand = new SqlCommand(
						"SELECT *, 0 AS DownloadState " +
						"FROM vwRecorder AS vw " +
						"INNER JOIN Security AS s ON s.GUID = vw.GUID AND s.BrowseFlag & " + BaseClass.GetCurrentUserInfo().m_Flag + " <> 0 WHERE DeviceType = 6 OR DeviceType = 11 " +
						"ORDER BY Number", (SqlConnection)DbTools.GetConnection());
				}
				else
				{
					da.SelectCommand = new SqlCommand(
						"SELECT *, 0 AS DownloadState FROM vwRecorder  WHERE DeviceType = 6 OR DeviceType = 11 ORDER BY Number",
						(SqlConnection)DbTools.GetConnection());
				}
				da.SelectCommand.CommandType = CommandType.Text;


				DataSet ds = new DataSet();
				da.Fill(ds, DbConst.Tables.Recorder);

				return ds.Tables[DbConst.Tables.Recorder];
			}
			else
			{
				OracleCommand cmd = new OracleCommand("SELECT * FROM vwRecorder", (OracleConnection)DbTools.GetConnection());
				DataTable t = GetTableRecorder(cmd.ExecuteReader());
				DataSet ds = new DataSet();
				ds.Tables.Add(t);
				return ds.Tables[DbConst.Tables.Recorder];
			}
		}		

		/// <summary>
		/// Exposes the recorder column names as fields that mirror the DbConst.Fields constants.
		/// </summary>
		public class FieldNames
		{
			public static string GUID =	DbConst.Fields.FldGUID;
			public static string Number = DbConst.Fields.FldNumber;
			public static string Name = DbConst.Fields.FldName;
			public static string LatinName = DbConst.Fields.FldLatinName;
			public static string FilePath = DbConst.Fields.FldFilePath;
			public static string CardNumStart = DbConst.Fields.FldCardNumStart;
			public static string CardNumLength = DbConst.Fields.FldCardNumLength;
			public static string YearStart = DbConst.Fields.FldYearStart;
			public static string YearLength = DbConst.Fields.FldYearLength;
			public static string MonthStart =DbConst.Fields.FldMonthStart;
			public static string MonthLength = DbConst.Fields.FldMonthLength;
			public static string DayStart = DbConst.Fields.FldDayStart;
			public static string DayLength = DbConst.Fields.FldDayLength;
			public static string HourStart = DbConst.Fields.FldHourStart;
			public static string HourLength = DbConst.Fields.FldHourLength;
			public static string MinuteStart = DbConst.Fields.FldMinuteStart;
			public static string MinuteLength = DbConst.Fields.FldMinuteLength;
			public static string SecondStart = DbConst.Fields.FldSecondStart;
			public static string SecondLength = DbConst.Fields.FldSecondLength;
			public static string DirectionStart = DbConst.Fields.FldDirectionStart;
			public static string DirectionLength = DbConst.Fields.FldDirectionLength;
			public static string RecorderNumStart = DbConst.Fields.FldRecorderNumStart;
			public static string RecorderNumLength = DbConst.Fields.FldRecorderNumLength;
			public static string Setting = DbConst.Fields.FldSetting;
		}

		#region ReaderReason
		/// <summary>
		/// One reader reason: a numeric id, a code, and text in the primary and Latin scripts.
		/// </summary>
		public class ReasonItem
		{
			public int m_ID;
			public string m_Code = "";
			public string m_Reason = "";
			public string m_ReasonLatin = "";
			public override string ToString()
			{
				// Shows the primary text when the UI is right-to-left or no Latin text exists;
				// otherwise it shows the Latin text.
				if(BaseClass.m_RToL || this.m_ReasonLatin == "")
					return m_Reason;
				else
					return this.m_ReasonLatin;
			}
		}

		/// <summary>
		/// Returns every reader reason ordered by ID on SQL Server, and null for any other
		/// database.
		/// </summary>
		public static DataTable GetReaderReasonList()
		{
			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = new SqlCommand(
					"SELECT * FROM ReaderReason ORDER BY ID", (SqlConnection)DbTools.GetConnection());
				da.SelectCommand.CommandType = CommandType.Text;

				DataSet ds = new DataSet();
				da.Fill(ds, "ReaderReason");
				return ds.Tables["ReaderReason"];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Overwrites the code and both texts of the reason with m_ID, sending null strings as
		/// empty strings. The id is appended as literal text to the WHERE clause.
		/// </summary>
		public static bool UpdateReaderReason(ReasonItem reason)
		{
			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlCommand cmd = new SqlCommand("UPDATE READERREASON SET ", (SqlConnection)DbTools.GetConnection());				
				cmd.CommandType = CommandType.Text;

				cmd.CommandText += "code = @Code,";
				cmd.CommandText += "Reason = @Reason,";
				cmd.CommandText += "ReasonLatin = @ReasonLatin";
				cmd.CommandText += " WHERE ID =" + reason.m_ID;
				cmd.Parameters.AddWithValue("@Code", reason.m_Code ?? "");
				cmd.Parameters.AddWithValue("@Reason", reason.m_Reason ?? "");
				cmd.Parameters.AddWithValue("@ReasonLatin", reason.m_ReasonLatin ?? "");
				try
				{					
					cmd.ExecuteNonQuery();
					return true;					
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
			else
			{
				return false;
			}

		}


		/// <summary>
		/// Inserts a reason through a stored procedure. The strings are passed as they are, with no
		/// null-to-empty conversion as in UpdateReaderReason.
		/// </summary>
		public static bool InsertReaderReason(ReasonItem reason)
		{
			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlCommand cmd = new SqlCommand("prcReaderReason_Insert", (SqlConnection)DbTools.GetConnection());
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add("@Code", SqlDbType.VarChar).Value = reason.m_Code;
				cmd.Parameters.Add("@Reason", SqlDbType.VarChar).Value = reason.m_Reason;
				cmd.Parameters.Add("@ReasonLatin", SqlDbType.VarChar).Value = reason.m_ReasonLatin;

				try
				{
					cmd.ExecuteNonQuery();
					return true;
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
			else
			{
				return false;
			}
		}

		#endregion

		/// <summary>
		/// Returns one row with RecCount, the number of readings, and MaxDateTime, the latest
		/// reading time. An aggregate without GROUP BY yields a row even on an empty table, with
		/// MaxDateTime null.
		/// </summary>
		public static DataRow GetLatestReader()
		{
			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = new SqlCommand(
					"select count(*) AS RecCount, Max(DateTime) AS MaxDateTime from readers",
					(SqlConnection)DbTools.GetConnection());
				da.SelectCommand.CommandType = CommandType.Text;

				DataSet ds = new DataSet();
				da.Fill(ds, DbConst.Tables.Readers);

				if(ds.Tables[DbConst.Tables.Readers].Rows.Count > 0)
					return ds.Tables[DbConst.Tables.Readers].Rows[0];
				else
					return null;
			}
			else
			{
				// The Oracle branch builds the two-column table by hand and leaves MaxDateTime as
				// DBNull when the maximum is null.
				OracleCommand cmd = new OracleCommand("select count(*) AS RecCount, Max(DateTime) AS MaxDateTime from readers",(OracleConnection)DbTools.GetConnection());
			
				OracleDataReader r = cmd.ExecuteReader();

				System.Data.DataTable newT = new DataTable();

				newT.Columns.Add(new DataColumn("RecCount",Type.GetType("System.Int32")));
				newT.Columns.Add(new DataColumn("MaxDateTime",Type.GetType("System.DateTime")));

				if(r.Read())
				{
					DataRow row = newT.NewRow();

					row[0] = r.GetInt32(0);
					if(r.IsDBNull(1) == false)
						row[1] = r.GetDateTime(1);

					newT.Rows.Add(row);
				}

				if(newT.Rows.Count > 0)
					return newT.Rows[0];
				else
					return null;
			}
		}

		/// <summary>
		/// Returns the most recent reading with the employee's names, or null. On SQL Server,
		/// non-admin users see only readings whose employee passes the Security bit test, so
		/// readings with no matching employee drop out for them.
		/// </summary>
		public static DataRow GetLatestEmpfromReader()
		{
			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlDataAdapter da = new SqlDataAdapter();

               

				if (BaseClass.GetCurrentUserInfo().m_AllRec == false)
				{
					da.SelectCommand = new SqlCommand(
                    "select top 1 e.Name,e.LatinName, r.CardNum, r.datetime, Direction from readers AS r Left join Employee AS e on e.CardNum = r.CardNum " +
                    "INNER JOIN Security AS s ON s.GUID = e.GUID AND (s.BrowseFlag & " + BaseClass.GetCurrentUserInfo().m_Flag.ToString() + " > 0) order by r.datetime desc", (SqlConnection)DbTools.GetConnection());

				}
				else
				{
					da.SelectCommand = new SqlCommand(
                    "select top 1 e.Name,e.LatinName, r.CardNum, r.datetime, Direction from readers AS r Left join Employee AS e on e.CardNum = r.CardNum order by r.datetime desc", (SqlConnection)DbTools.GetConnection());
				}
				da.SelectCommand.CommandType = CommandType.Text;

				DataSet ds = new DataSet();
				da.Fill(ds, DbConst.Tables.Readers);
				if(ds.Tables[DbConst.Tables.Readers].Rows.Count > 0)
					return ds.Tables[DbConst.Tables.Readers].Rows[0];
				else
					return null;
			}
			else
			{
				OracleDataAdapter da = new OracleDataAdapter();
                // The comma join keeps only readings that have an employee. All matching rows are
                // fetched, and the first row is taken after sorting by time and then Num, newest
                // first.
                da.SelectCommand = new OracleCommand("select Name, LatinName, readers.CardNum, datetime, Direction from readers, Employee WHERE + readers.CardNum = Employee.CardNum  order by readers.datetime desc, readers.Num DESC", (OracleConnection)DbTools.GetConnection());
				da.SelectCommand.CommandType = CommandType.Text;

				DataSet ds = new DataSet();
				da.Fill(ds, DbConst.Tables.Readers);
				if(ds.Tables[DbConst.Tables.Readers].Rows.Count > 0)
					return ds.Tables[DbConst.Tables.Readers].Rows[0];
				else
					return null;
			}

		}
		/// <summary>
		/// Saves the first row of ds's recorder table through the update-or-insert procedure inside
		/// a named transaction and returns that row's GUID. The SQL Server branch passes
		/// file-format and logging fields that the Oracle branch does not send.
		/// </summary>
		public Guid UpdateInsertCard(DataSet ds)
		{
			Guid ret;

			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				DataRow r = ds.Tables[DbConst.Tables.Recorder].Rows[0];
				SqlConnection conn = (SqlConnection)DbTools.GetConnection();
				SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcRecorder_UpdateInsert,conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(DbConst.Param.GUID,SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
				cmd.Parameters.Add(DbConst.Param.Number,SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];

                cmd.Parameters.Add(DbConst.Param.DeviceType, SqlDbType.Int).Value = r[DbConst.Fields.FldDeviceType];

                cmd.Parameters.Add(DbConst.Param.Name,SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
				cmd.Parameters.Add(DbConst.Param.LatinName,SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
				cmd.Parameters.Add(DbConst.Param.FilePath,SqlDbType.VarChar).Value = r[DbConst.Fields.FldFilePath];
				cmd.Parameters.Add(DbConst.Param.CardNumStart,SqlDbType.Int).Value = r[DbConst.Fields.FldCardNumStart];
				cmd.Parameters.Add(DbConst.Param.CardNumLength,SqlDbType.Int).Value = r[DbConst.Fields.FldCardNumLength];
				cmd.Parameters.Add(DbConst.Param.YearStart,SqlDbType.Int).Value = r[DbConst.Fields.FldYearStart];
				cmd.Parameters.Add(DbConst.Param.YearLength,SqlDbType.Int).Value = r[DbConst.Fields.FldYearLength];
				cmd.Parameters.Add(DbConst.Param.MonthStart,SqlDbType.Int).Value = r[DbConst.Fields.FldMonthStart];
				cmd.Parameters.Add(DbConst.Param.MonthLength,SqlDbType.Int).Value = r[DbConst.Fields.FldMonthLength];
				cmd.Parameters.Add(DbConst.Param.DayStart,SqlDbType.Int).Value = r[DbConst.Fields.FldDayStart];
				cmd.Parameters.Add(DbConst.Param.DayLength,SqlDbType.Int).Value = r[DbConst.Fields.FldDayLength];
				cmd.Parameters.Add(DbConst.Param.HourStart,SqlDbType.Int).Value = r[DbConst.Fields.FldHourStart];
				cmd.Parameters.Add(DbConst.Param.HourLength,SqlDbType.Int).Value = r[DbConst.Fields.FldHourLength];
				cmd.Parameters.Add(DbConst.Param.MinuteStart,SqlDbType.Int).Value = r[DbConst.Fields.FldMinuteStart];
				cmd.Parameters.Add(DbConst.Param.MinuteLength,SqlDbType.Int).Value = r[DbConst.Fields.FldMinuteLength];
				cmd.Parameters.Add(DbConst.Param.SecondStart,SqlDbType.Int).Value = r[DbConst.Fields.FldSecondStart];
				cmd.Parameters.Add(DbConst.Param.SecondLength,SqlDbType.Int).Value = r[DbConst.Fields.FldSecondLength];
				cmd.Parameters.Add(DbConst.Param.DirectionStart,SqlDbType.Int).Value = r[DbConst.Fields.FldDirectionStart];
				cmd.Parameters.Add(DbConst.Param.DirectionLength,SqlDbType.Int).Value = r[DbConst.Fields.FldDirectionLength];
				cmd.Parameters.Add(DbConst.Param.RecorderNumStart,SqlDbType.Int).Value = r[DbConst.Fields.FldRecorderNumStart];
				cmd.Parameters.Add(DbConst.Param.RecorderNumLength,SqlDbType.Int).Value = r[DbConst.Fields.FldRecorderNumLength];
				cmd.Parameters.Add(DbConst.Param.RecorderSetting,SqlDbType.VarChar).Value = r[DbConst.Fields.FldSetting];
				cmd.Parameters.Add("@FileExtention",SqlDbType.VarChar).Value = r["FileExtention"];
				cmd.Parameters.Add("@FileType",SqlDbType.Int).Value = r["FileType"];
				cmd.Parameters.Add("@SeparateOrNo", SqlDbType.Bit).Value = r["SeparateOrNo"];
				cmd.Parameters.Add("@Separate", SqlDbType.VarChar).Value = r["Separate"];
				cmd.Parameters.Add("@ContinueSeparate", SqlDbType.Bit).Value = r["ContinueSeparate"];
				cmd.Parameters.Add("@ColAndFormate", SqlDbType.VarChar).Value = r["ColAndFormate"];
				// A null StartRow is written back into the caller's row as 0, so the DataSet
				// changes as a side effect.
				if(r.IsNull("StartRow"))
					r["StartRow"] = 0;
				cmd.Parameters.Add("@StartRow", SqlDbType.Int).Value = r["StartRow"];


				// The optional fields below default to 0, or "" for Model, when the row holds
				// DBNull, so the procedure never receives a null for them.
				SqlParameter paraACO = cmd.Parameters.Add("@AccessControlOnly", SqlDbType.Int);
				paraACO.Value = r["AccessControlOnly"];
				if(paraACO.Value == null || paraACO.Value == DBNull.Value)
					paraACO.Value = 0;

				SqlParameter paraLogDirection = cmd.Parameters.Add("@LogDirection", SqlDbType.Int);
				paraLogDirection.Value = r["LogDirection"];
				if(paraLogDirection.Value == null || paraLogDirection.Value == DBNull.Value)
					paraLogDirection.Value = 0;

                SqlParameter paraDeviceModel = cmd.Parameters.Add("@Model", SqlDbType.VarChar);
                paraDeviceModel.Value = r["Model"];
                if (paraDeviceModel.Value == null || paraDeviceModel.Value == DBNull.Value)
                    paraDeviceModel.Value = "";

                SqlParameter paraAccessStates = cmd.Parameters.Add("@AccessStates", SqlDbType.VarChar);
                paraAccessStates.Value = r["AccessStates"];
                if (paraAccessStates.Value == null || paraAccessStates.Value == DBNull.Value)
                    paraAccessStates.Value = 0;

				SqlParameter paraReadLastestLogData = cmd.Parameters.Add("@ReadLastestLogData", SqlDbType.Bit);
				paraReadLastestLogData.Value = r["ReadLastestLogData"];
				if(paraReadLastestLogData.Value == null || paraReadLastestLogData.Value == DBNull.Value)
					paraReadLastestLogData.Value = 0;

				// A null LastLogDateTime becomes a fixed default date. The row itself is left
				// unchanged.
				cmd.Parameters.Add("@LastLogDateTime", SqlDbType.DateTime).Value = r.IsNull("LastLogDateTime") ? new DateTime(2000,1,1) : r["LastLogDateTime"];



				// The transaction is begun after the parameters are built and must be attached to
				// the command before it runs, because the connection now has a pending
				// transaction.
				SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertRecorder);
				cmd.Transaction = trans;

				try
				{
					cmd.ExecuteNonQuery();

					trans.Commit();

					ret = (Guid)r[DbConst.Fields.FldGUID];					
				}
				catch(Exception ex)
				{
					// rollback any changes
					trans.Rollback (DbConst.Trans.UpdateInsertRecorder);
					ret = Guid.Empty;

					throw ex;
				}
				return ret;

			}
			else
			{
				DataRow r = ds.Tables[DbConst.Tables.Recorder].Rows[0];
				OracleConnection conn = (OracleConnection)DbTools.GetConnection();
				OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcRecorder_UpdateInsert,conn);
				cmd.CommandType = CommandType.StoredProcedure;

				// Oracle stores GUIDs as RAW, so the Guid is sent as its 16-byte array.
				cmd.Parameters.Add("GUIDP",OracleType.Raw).Value = ((Guid)r[DbConst.Fields.FldGUID]).ToByteArray();
				cmd.Parameters.Add("NumP",OracleType.Number).Value = r[DbConst.Fields.FldNumber];
                cmd.Parameters.Add("DeviceTypeP", OracleType.Number).Value = r[DbConst.Fields.FldDeviceType];
				cmd.Parameters.Add("NameP",OracleType.VarChar).Value = r[DbConst.Fields.FldName];
                
				cmd.Parameters.Add("LatinNameP",OracleType.VarChar).Value = r[DbConst.Fields.FldLatinName];
				cmd.Parameters.Add("FilePathP",OracleType.VarChar).Value = r[DbConst.Fields.FldFilePath];
				cmd.Parameters.Add("CardNumStartP",OracleType.Number).Value = r[DbConst.Fields.FldCardNumStart];
				cmd.Parameters.Add("CardNumLengthP",OracleType.Number).Value = r[DbConst.Fields.FldCardNumLength];
				cmd.Parameters.Add("YearStartP",OracleType.Number).Value = r[DbConst.Fields.FldYearStart];
				cmd.Parameters.Add("YearLengthP",OracleType.Number).Value = r[DbConst.Fields.FldYearLength];
				cmd.Parameters.Add("MonthStartP",OracleType.Number).Value = r[DbConst.Fields.FldMonthStart];
				cmd.Parameters.Add("MonthLengthP",OracleType.Number).Value = r[DbConst.Fields.FldMonthLength];
				cmd.Parameters.Add("DayStartP",OracleType.Number).Value = r[DbConst.Fields.FldDayStart];
				cmd.Parameters.Add("DayLengthP",OracleType.Number).Value = r[DbConst.Fields.FldDayLength];
				cmd.Parameters.Add("HourStartP",OracleType.Number).Value = r[DbConst.Fields.FldHourStart];
				cmd.Parameters.Add("HourLengthP",OracleType.Number).Value = r[DbConst.Fields.FldHourLength];
				cmd.Parameters.Add("MinuteStartP",OracleType.Number).Value = r[DbConst.Fields.FldMinuteStart];
				cmd.Parameters.Add("MinuteLengthP",OracleType.Number).Value = r[DbConst.Fields.FldMinuteLength];
				cmd.Parameters.Add("SecondStartP",OracleType.Number).Value = r[DbConst.Fields.FldSecondStart];
				cmd.Parameters.Add("SecondLengthP",OracleType.Number).Value = r[DbConst.Fields.FldSecondLength];
				cmd.Parameters.Add("DirectionStartP",OracleType.Number).Value = r[DbConst.Fields.FldDirectionStart];
				cmd.Parameters.Add("DirectionLengthP",OracleType.Number).Value = r[DbConst.Fields.FldDirectionLength];
				cmd.Parameters.Add("RecorderNumStartP",OracleType.Number).Value = r[DbConst.Fields.FldRecorderNumStart];
				cmd.Parameters.Add("RecorderNumLengthP",OracleType.Number).Value = r[DbConst.Fields.FldRecorderNumLength];
				cmd.Parameters.Add("Settingp",OracleType.VarChar).Value = r[DbConst.Fields.FldSetting];

				OracleTransaction trans = conn.BeginTransaction();
				cmd.Transaction = trans;

				try
				{
					cmd.ExecuteNonQuery();

					trans.Commit();

					ret = (Guid)r[DbConst.Fields.FldGUID];
				}
				catch(Exception ex)
				{
					// rollback any changes
					trans.Rollback();
					ret = Guid.Empty;

					throw ex;
				}
				finally
				{
					// The Oracle command is disposed whether the save succeeded or failed.
					cmd.Dispose();
				}

				return ret;
			}
		}

		public DataSet GetCard(Guid g)
		{
			return DbTools.GetRec(DbConst.Tables.Recorder,g);
		}

		/// <summary>
		/// Returns true once DbTools.DeleteRec returns; any failure propagates as an exception.
		/// </summary>
		public bool DeleteCard(Guid g)
		{
			try
			{
				DbTools.DeleteRec(DbConst.Tables.Recorder,g);
			}
			catch(Exception ex)
			{
				throw ex;
			}
			return true;
		}

		/// <summary>
		/// Finds the recorder definition for a downloaded file name and returns its first row or
		/// null. On Oracle the procedure returns a cursor through the output parameter "Result",
		/// and the rows are read into the recorder schema by GetTableRecorder.
		/// </summary>
		public DataRow GetRecorderFileCard(string fileName)
		{
			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlConnection conn = (SqlConnection)DbTools.GetConnection();

				SqlDataAdapter da = new SqlDataAdapter();
				da.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcRecorderFile_GetFileCard,conn);
				da.SelectCommand.CommandType = CommandType.StoredProcedure;
				da.SelectCommand.Parameters.Add(DbConst.Param.Name,SqlDbType.VarChar).Value = fileName;

				DataSet ds = new DataSet();

				da.Fill(ds,DbConst.Tables.RecorderFile);

				if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
					return ds.Tables[0].Rows[0];
				else
					return null;
			}
			else
			{
				OracleConnection conn = (OracleConnection)DbTools.GetConnection();
				OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcRecorderFile_GetFileCard,conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add("Result",OracleType.Cursor).Direction = ParameterDirection.Output;
				cmd.Parameters.Add("NameP",OracleType.VarChar).Value = fileName;

				DataSet ds = new DataSet();

				DataTable t = GetTableRecorder(cmd.ExecuteReader());

				ds.Tables.Add(t);

				if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
					return ds.Tables[0].Rows[0];
				else
					return null;
			}			
		}

		public DataSet GetRecorderFileCard(Guid g)
		{
			return DbTools.GetRec(DbConst.Tables.RecorderFile,g);
		}

		/// <summary>
		/// Saves one recorder-file row through the update-or-insert procedure in a transaction and
		/// returns its GUID; a failure rolls back and rethrows.
		/// </summary>
		public Guid UpdateInsertFile(DataRow r)
		{
			Guid ret;

			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlConnection conn = (SqlConnection)DbTools.GetConnection();
				SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcRecorderFile_UpdateInsert,conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(DbConst.Param.GUID,SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
				cmd.Parameters.Add(DbConst.Param.RecorderGUID,SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldRecorderGUID];
				cmd.Parameters.Add(DbConst.Param.Number,SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
				cmd.Parameters.Add(DbConst.Param.Path,SqlDbType.VarChar).Value = r[DbConst.Fields.FldPath];
				cmd.Parameters.Add(DbConst.Param.Name,SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
				cmd.Parameters.Add(DbConst.Param.DownloadDate,SqlDbType.DateTime).Value = r[DbConst.Fields.FldDownloadDate];

				SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertRecorderFile);
				cmd.Transaction = trans;

				try
				{
					cmd.ExecuteNonQuery();

					trans.Commit();

					ret = (Guid)r[DbConst.Fields.FldGUID];					
				}
				catch(Exception ex)
				{
					// rollback any changes
					trans.Rollback (DbConst.Trans.UpdateInsertRecorderFile);
					ret = Guid.Empty;

					throw ex;
				}
				return ret;
			}
			else
			{
				OracleConnection conn = (OracleConnection)DbTools.GetConnection();
				OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcRecorderFile_UpdateInsert,conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add("GUIDP",OracleType.Raw).Value = ((Guid)r[DbConst.Fields.FldGUID]).ToByteArray();
				cmd.Parameters.Add("RecorderGUIDP",OracleType.Raw).Value = ((Guid)r[DbConst.Fields.FldRecorderGUID]).ToByteArray();
				cmd.Parameters.Add("NumP",OracleType.Number).Value = r[DbConst.Fields.FldNumber];
				cmd.Parameters.Add("PathP",OracleType.VarChar).Value = r[DbConst.Fields.FldPath];
				cmd.Parameters.Add("NameP",OracleType.VarChar).Value = r[DbConst.Fields.FldName];
				cmd.Parameters.Add("DownloadDateP",OracleType.DateTime).Value = r[DbConst.Fields.FldDownloadDate];

				OracleTransaction trans = conn.BeginTransaction();
				cmd.Transaction = trans;

				try
				{
					cmd.ExecuteNonQuery();

					trans.Commit();

					ret = (Guid)r[DbConst.Fields.FldGUID];
				}
				catch(Exception ex)
				{
					// rollback any changes
					trans.Rollback();
					ret = Guid.Empty;

					throw ex;
				}
				return ret;
			}
		}

		public DataSet GetReaderCard(Guid g)
		{
			return DbTools.GetRec(DbConst.Tables.Readers,g);
		}


		/// <summary>
		/// 插入原始记录其实就是更新插入记录,指出步骤去检查用户是否正确等等功能.
		/// </summary>
		/// <param name="r"></param>
		/// <param name="useServerDateTime"></param>
		/// <param name="checkEmpExists"></param>
		/// <returns></returns>
		public Guid UpdateInsertReader(DataRow r,bool useServerDateTime, bool checkEmpExists)
		{
			Guid ret;

			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlConnection conn = (SqlConnection)DbTools.GetConnection();
				SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcReader_UpdateInsert, conn);
				cmd.CommandType = CommandType.StoredProcedure;


				cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
				cmd.Parameters.Add(DbConst.Param.FileGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldFileGUID];
				cmd.Parameters.Add(DbConst.Param.EmpHourWorkGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldEmpHourWorkGUID];
				cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
				cmd.Parameters.Add(DbConst.Param.CardNum, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCardNum];
				cmd.Parameters.Add(DbConst.Param.DateTime, SqlDbType.DateTime).Value = r[DbConst.Fields.FldDateTime];
				cmd.Parameters.Add(DbConst.Param.Direction, SqlDbType.Int).Value = r[DbConst.Fields.FldDirection];
				cmd.Parameters.Add(DbConst.Param.RecorderNum, SqlDbType.Int).Value = r[DbConst.Fields.FldRecorderNum];
				cmd.Parameters.Add(DbConst.Param.IsUsed, SqlDbType.Int).Value = r[DbConst.Fields.FldIsUsed];
				cmd.Parameters.Add(DbConst.Param.IsDeleted, SqlDbType.Int).Value = r[DbConst.Fields.FldIsDeleted];
				cmd.Parameters.Add(DbConst.Param.IsManual, SqlDbType.Int).Value = r[DbConst.Fields.FldIsManual];
				cmd.Parameters.Add(DbConst.Param.UserGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldUserGUID];
				cmd.Parameters.Add(DbConst.Param.ActualDirection, SqlDbType.Int).Value = r[DbConst.Fields.FldActualDirection];
				cmd.Parameters.Add("@ReasonID", SqlDbType.Int).Value = r["ReasonID"];
				cmd.Parameters.Add("@UseServerDateTime", SqlDbType.Bit).Value = useServerDateTime;

				SqlParameter paraACO = cmd.Parameters.Add("@AccessControlOnly", SqlDbType.Int);
				// A missing AccessControlOnly is written back into the caller's row as 0 before it
				// is sent.
				if(r["AccessControlOnly"] == DBNull.Value || r["AccessControlOnly"] == null)
					r["AccessControlOnly"] = 0;
				paraACO.Value = r["AccessControlOnly"];

				cmd.Parameters.AddWithValue("@CheckEmpExists", checkEmpExists);

				SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertReader);
				cmd.Transaction = trans;

				try
				{
					cmd.ExecuteNonQuery();

					trans.Commit();

					ret = (Guid)r[DbConst.Fields.FldGUID];
				}
				catch (SqlException ex)
				{
					// Duplicate key: the existing reading is kept, the transaction is committed,
					// and the caller gets this row's GUID.
					if (ex.Number == 2601)
					{
						ret = (Guid)r[DbConst.Fields.FldGUID];
						trans.Commit();
					}
					else
					{
						// Any other SQL Server error is rethrown; exceptions that are not
						// SqlException are not caught here.
						throw ex;
					}
				}
				return ret;
			}
			else
			{
				// The Oracle branch sends only the reading columns, with GUIDs as RAW bytes, and
				// rolls back on any failure.
				OracleConnection conn = (OracleConnection)DbTools.GetConnection();
				OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcReader_UpdateInsert, conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add("GUIDP", OracleType.Raw).Value = ((Guid)r[DbConst.Fields.FldGUID]).ToByteArray();
				cmd.Parameters.Add("FileGUIDP", OracleType.Raw).Value = ((Guid)r[DbConst.Fields.FldFileGUID]).ToByteArray();
				cmd.Parameters.Add("EmpHourWorkGUIDP", OracleType.Raw).Value = ((Guid)r[DbConst.Fields.FldEmpHourWorkGUID]).ToByteArray();
				cmd.Parameters.Add("NumP", OracleType.Number).Value = r[DbConst.Fields.FldNumber];
				cmd.Parameters.Add("CardNumP", OracleType.VarChar).Value = r[DbConst.Fields.FldCardNum];
				cmd.Parameters.Add("DateTimeP", OracleType.DateTime).Value = r[DbConst.Fields.FldDateTime];
				cmd.Parameters.Add("DirectionP", OracleType.Number).Value = r[DbConst.Fields.FldDirection];
				cmd.Parameters.Add("RecorderNumP", OracleType.Number).Value = r[DbConst.Fields.FldRecorderNum];
				cmd.Parameters.Add("IsUsedP", OracleType.Number).Value = r[DbConst.Fields.FldIsUsed];
				cmd.Parameters.Add("IsDeletedP", OracleType.Number).Value = r[DbConst.Fields.FldIsDeleted];
				cmd.Parameters.Add("IsManualP", OracleType.Number).Value = r[DbConst.Fields.FldIsManual];
				cmd.Parameters.Add("UserGUIDP", OracleType.Raw).Value = ((Guid)r[DbConst.Fields.FldUserGUID]).ToByteArray();
				cmd.Parameters.Add("ActualDirectionp", OracleType.Number).Value = r[DbConst.Fields.FldActualDirection];

				OracleTransaction trans = conn.BeginTransaction();
				cmd.Transaction = trans;

				try
				{
					cmd.ExecuteNonQuery();

					trans.Commit();

					ret = (Guid)r[DbConst.Fields.FldGUID];
				}
				catch (Exception ex)
				{
					// rollback any changes
					trans.Rollback();
					ret = Guid.Empty;
					throw ex;
				}

				return ret;
			}
		}

		/// <summary>
		/// SQL Server-only variant of UpdateInsertReader. When the insert hits a duplicate key, it
		/// clears IsDeleted on the existing reading with the same card and time in the same
		/// transaction, then commits. It does not check the database type and does not send
		/// CheckEmpExists.
		/// </summary>
		public Guid UpdateInsertReaderWithRecoverIfDeleted(DataRow r,bool useServerDateTime)
		{
			Guid ret;

			SqlConnection conn = (SqlConnection)DbTools.GetConnection();
			SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcReader_UpdateInsert, conn);
			cmd.CommandType = CommandType.StoredProcedure;


			cmd.Parameters.Add (DbConst.Param.GUID,SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
			cmd.Parameters.Add (DbConst.Param.FileGUID,SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldFileGUID];
			cmd.Parameters.Add (DbConst.Param.EmpHourWorkGUID,SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldEmpHourWorkGUID];
			cmd.Parameters.Add (DbConst.Param.Number,SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
			cmd.Parameters.Add (DbConst.Param.CardNum,SqlDbType.VarChar).Value = r[DbConst.Fields.FldCardNum];
			cmd.Parameters.Add (DbConst.Param.DateTime,SqlDbType.DateTime).Value = r[DbConst.Fields.FldDateTime];
			cmd.Parameters.Add (DbConst.Param.Direction,SqlDbType.Int).Value = r[DbConst.Fields.FldDirection];
			cmd.Parameters.Add (DbConst.Param.RecorderNum,SqlDbType.Int).Value = r[DbConst.Fields.FldRecorderNum];
			cmd.Parameters.Add (DbConst.Param.IsUsed,SqlDbType.Int).Value = r[DbConst.Fields.FldIsUsed];
			cmd.Parameters.Add (DbConst.Param.IsDeleted,SqlDbType.Int).Value = r[DbConst.Fields.FldIsDeleted];
			cmd.Parameters.Add (DbConst.Param.IsManual,SqlDbType.Int).Value =  r[DbConst.Fields.FldIsManual];
			cmd.Parameters.Add (DbConst.Param.UserGUID,SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldUserGUID];
			cmd.Parameters.Add (DbConst.Param.ActualDirection,SqlDbType.Int).Value = r[DbConst.Fields.FldActualDirection];
			cmd.Parameters.Add ("@ReasonID",SqlDbType.Int).Value = r["ReasonID"];
			cmd.Parameters.Add ("@UseServerDateTime",SqlDbType.Bit).Value = useServerDateTime;

			SqlParameter paraACO = cmd.Parameters.Add("@AccessControlOnly", SqlDbType.Int);
			if(r["AccessControlOnly"] == DBNull.Value || r["AccessControlOnly"] == null)
				r["AccessControlOnly"] = 0;
			paraACO.Value = r["AccessControlOnly"];

			SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertReader);
			cmd.Transaction = trans;

			try
			{
				cmd.ExecuteNonQuery();

				trans.Commit();

				ret = (Guid)r[DbConst.Fields.FldGUID];
			}
			catch(SqlException ex)
			{
				if (ex.Number == 2601)
				{
					// The row's CardNum must hold a string and DateTime a DateTime, or these casts
					// throw. UnDeleteReaders reuses trans, so the undelete is committed together
					// with this work.
					UnDeleteReaders((string)r[DbConst.Fields.FldCardNum],(DateTime)r[DbConst.Fields.FldDateTime],trans);
					ret = (Guid)r[DbConst.Fields.FldGUID];
					trans.Commit();
				}
				else
				{
					throw ex;
				}
			}
			return ret;

			
		}

		// p510 special input routine
		public static bool InsertAttLog(Tr510Line line, SqlConnection cn, bool checkEmpExists)
		{
			SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcReader_Insert, cn);
			cmd.CommandType = CommandType.StoredProcedure;

			cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = Guid.NewGuid();
			cmd.Parameters.Add(DbConst.Param.FileGUID, SqlDbType.UniqueIdentifier).Value = Guid.Empty;
			cmd.Parameters.Add(DbConst.Param.EmpHourWorkGUID, SqlDbType.UniqueIdentifier).Value = Guid.Empty;
			cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = 0;
			cmd.Parameters.Add(DbConst.Param.CardNum, SqlDbType.VarChar).Value = line.m_EmpNum;
			cmd.Parameters.Add(DbConst.Param.DateTime, SqlDbType.DateTime).Value = line.m_DateTime;
			cmd.Parameters.Add(DbConst.Param.Direction, SqlDbType.Int).Value = line.m_Direction;
			cmd.Parameters.Add(DbConst.Param.RecorderNum, SqlDbType.Int).Value = line.m_RecorderNum;
			cmd.Parameters.Add(DbConst.Param.IsUsed, SqlDbType.Int).Value = 0;
			cmd.Parameters.Add(DbConst.Param.IsDeleted, SqlDbType.Int).Value = 0;
			cmd.Parameters.Add(DbConst.Param.IsManual, SqlDbType.Int).Value = 0;
			cmd.Parameters.Add(DbConst.Param.UserGUID, SqlDbType.UniqueIdentifier).Value = Guid.Empty;
			cmd.Parameters.Add(DbConst.Param.ActualDirection, SqlDbType.Int).Value = 0;
			cmd.Parameters.Add("@ReasonID", SqlDbType.Int).Value = -1;
			// The device time in the line is kept; it is not replaced by the server's time.
			cmd.Parameters.Add("@UseServerDateTime", SqlDbType.Bit).Value = 0;
			cmd.Parameters.Add("@AccessControlOnly", SqlDbType.Int).Value = line.m_AccessControlOnly;
			cmd.Parameters.AddWithValue("@CheckEmpExists", checkEmpExists);

			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (SqlException ex)
			{
				if (ex.Number == 2601)
				{
					// a duplicate version of this row exists, theres nothing wrong with that, exit funciton gracefully
					return false;
				}
				else
				{
					throw ex;
				}
			}
			return true;
		}

		/// <summary>
		/// One parsed attendance line: employee number, date and time, direction, recorder number
		/// and access-control flag. m_LineNum is not used by InsertAttLog.
		/// </summary>
		public class Tr510Line
		{
			public string m_LineNum = "";
			public string m_EmpNum = "";
			public int m_Direction = 0;
			public DateTime m_DateTime;
			public int m_RecorderNum = 0;
			public int m_AccessControlOnly = 0;
			public Tr510Line()
			{
			}
		}

		/// <summary>
		/// A typed wrapper over CollectionBase so that SaveLines can iterate Tr510Line items; the
		/// indexer casts each stored object back to Tr510Line.
		/// </summary>
		public class Tr510Lines : System.Collections.CollectionBase
		{
			public Tr510Lines()
			{	
			}

			public void AddNode(Tr510Line m_Node)
			{
				this.List.Add(m_Node);
			}

			public void RemoveNode(Tr510Line m_Node)
			{
				this.List.Remove(m_Node);
			}

			public Tr510Line this [int nodeIndex]
			{
				get
				{
					return (Tr510Line)this.List[nodeIndex];
				}
				set
				{
					this.List[nodeIndex] = value;
				}
			}
		}

		/// <summary>
		/// Direction codes for a reading; UpdateReaderRowDirction swaps In with Out and BreakOut
		/// with BreakIn.
		/// </summary>
		public class ReaderDirection
		{
			public const int In = 0;
			public const int Out = 1;
			public const int BreakOut = 2;
			public const int BreakIn = 3;
			public const int OverTimeIn = 4;
			public const int OverTimeOut = 5;
		}

        /// <summary>
        /// Attaches the readings that have not yet been assigned to a file to RecorderFileGUID, in
        /// a transaction. Returns true on commit; failures roll back and rethrow.
        /// </summary>
        public bool SetNewReaderRecToRecorderFile(Guid RecorderFileGUID)
        {
            bool Suc =false;
            if(BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)DbTools.GetConnection();

                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcReader_SetNewRecordToFileGUID,conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.FileGUID,SqlDbType.UniqueIdentifier).Value = RecorderFileGUID;
                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateFileInReader);
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery();

                    trans.Commit();
                    Suc = true;
                }
                catch(Exception ex)
                {

                    // rollback any changes
                    trans.Rollback(DbConst.Trans.UpdateFileInReader);

                    throw ex;
                }
            }
            else
            {
                OracleConnection conn = (OracleConnection)DbTools.GetConnection();
                OracleCommand cmd = new OracleCommand("",conn);
                // The Oracle branch reassigns every Readers row whose FileGUID equals the Oracle
                // string form of Guid.Empty.
                cmd.CommandText = 
                    "Update Readers "+
                    "\tSET FileGUID ='"+BaseClass.GetOracleString(RecorderFileGUID) +"' WHERE\tFileGUID ='"+BaseClass.GetOracleString(Guid.Empty)+"'";

                OracleTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                cmd.Transaction = trans;

                try
                {
                    cmd.ExecuteNonQuery();

                    trans.Commit();
                    Suc = true;
                }
                catch(Exception ex)
                {
                    // rollback any changes
                    trans.Rollback();

                    throw ex;
                }
            }
            return Suc;
        }

		/// <summary>
		/// Marks one reading as deleted through a stored procedure inside a transaction; it returns
		/// true on commit and rolls back and rethrows on failure.
		/// </summary>
		public bool DeleteReaderRow(Guid g)
		{
			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlConnection conn = (SqlConnection)DbTools.GetConnection();

				SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcReader_SetDeletedRecord,conn);
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.Parameters.Add(DbConst.Param.GUID,SqlDbType.UniqueIdentifier).Value = g;

				SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.SetReaderDeleted);
				cmd.Transaction = trans;

				bool ret = false;

				try
				{
					cmd.ExecuteNonQuery();

					trans.Commit();

					ret = true;
				}
				catch(Exception ex)
				{
					// rollback any changes
					trans.Rollback(DbConst.Trans.SetReaderDeleted);

					throw ex;
				}

				return ret;
			}
			else
			{
				OracleConnection conn = (OracleConnection)DbTools.GetConnection();
				OracleCommand cmd = new OracleCommand(DbConst.StoredProcedure.prcReader_SetDeletedRecord,conn);

				cmd.CommandType = CommandType.StoredProcedure;
				cmd.Parameters.Add("GUIDP",OracleType.Raw).Value = g.ToByteArray();

				OracleTransaction trans = conn.BeginTransaction();
				cmd.Transaction = trans;

				bool ret = false;

				try
				{
					cmd.ExecuteNonQuery();

					trans.Commit();

					ret = true;
				}
				catch(Exception ex)
				{
					trans.Rollback();

					throw ex;
				}

				return ret;
			}
		}
		/// <summary>
		/// Flips the direction of one reading: 0 and 1 swap, and 2 and 3 swap. Example: BreakOut
		/// (2) becomes BreakIn (3). Overtime codes 4 and 5 are excluded by the IN filter and stay
		/// unchanged. Returns false on non-SQL Server databases.
		/// </summary>
		public static bool UpdateReaderRowDirction(Guid g)
		{
			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlConnection conn = (SqlConnection)DbTools.GetConnection();

                SqlCommand cmd = new SqlCommand(
                    "update Readers set Direction = case Direction when 0 then 1 when 1 then 0 when 2 then 3 when 3 then 2 end where Direction in (0,1,2,3) and GUID = '"+ g.ToString()+"'"
                    , conn);
				cmd.CommandType = CommandType.Text;

                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.SetReaderDeleted);
				cmd.Transaction = trans;

				bool ret = false;

				try
				{
					cmd.ExecuteNonQuery();

					trans.Commit();

					ret = true;
				}
				catch(Exception ex)
				{
					// rollback any changes
					trans.Rollback(DbConst.Trans.SetReaderDeleted);

					throw ex;
				}

				return ret;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Clears IsDeleted on one reading by GUID, in a transaction; it returns false on databases
		/// other than SQL Server.
		/// </summary>
		public static bool UnDeleteReaderRow(Guid g)
		{
			if(BaseClass.m_DataType == DataBaseType.SQLServer)
			{
				SqlConnection conn = (SqlConnection)DbTools.GetConnection();

                SqlCommand cmd = new SqlCommand(
                    "update Readers set IsDeleted =  0 " +
                    "where GUID = '" + g.ToString() + "'"
                    , conn);
				cmd.CommandType = CommandType.Text;

                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.SetReaderDeleted);
				cmd.Transaction = trans;

				bool ret = false;

				try
				{
					cmd.ExecuteNonQuery();

					trans.Commit();

					ret = true;
				}
				catch(Exception ex)
				{
					// rollback any changes
					trans.Rollback(DbConst.Trans.SetReaderDeleted);

					throw ex;
				}

				return ret;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// Saves a batch of lines over one dedicated connection. The AttLog_GetOnlyDefinedEmp
        /// option, false by default, is read once per batch and passed to each insert as
        /// checkEmpExists. Duplicates are skipped, so the method returns true for a completed batch
        /// even if nothing new was stored.
        /// </summary>
        public static bool SaveLines(Tr510Lines lines)
        {
            SqlConnection Cn = new SqlConnection(BaseClass.connectionString);
            Cn.Open();

            bool AttLog_GetOnlyDefinedEmp = OptionsData.GetBool("AttLog_GetOnlyDefinedEmp", false);

            foreach (Tr510Line line in lines)
            {
                // SaveLine ignores InsertAttLog's false result for duplicates, so one repeated
                // line does not stop the batch.
                RecorderData.SaveLine(line,Cn,AttLog_GetOnlyDefinedEmp);
            }

            Cn.Close();

            return true;
        }

		/// <summary>
		/// Saves one line on the shared DbTools connection. It returns true for an inserted line
		/// and for a skipped duplicate alike.
		/// </summary>
		public static bool SaveLine(Tr510Line line, bool checkEmpExists)
		{
			try
			{
				SqlConnection conn = (SqlConnection)DbTools.GetConnection();

				RecorderData.InsertAttLog(line,conn,checkEmpExists);
			}
			catch(Exception ex)
			{
				throw ex;
			}

			return true;
		}

		public static bool SaveLine(Tr510Line line, SqlConnection conn, bool checkEmpExists)
		{
			try
			{
				RecorderData.InsertAttLog(line, conn, checkEmpExists);
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return true;
		}

		/// <summary>
		/// Lists a department's employees through a stored procedure scoped by the current user's
		/// flag bits and admin flag.
		/// </summary>
		public static DataTable GetEmpOfDeprtment(Guid g) 
		{
			DataTable t = new DataTable();
			SqlConnection conn = (SqlConnection)DbTools.GetConnection();
			SqlDataAdapter da = new SqlDataAdapter();
			da.SelectCommand = new SqlCommand("prcEmployee_GetAllEmpOfDepartment",conn);
			da.SelectCommand.CommandType = CommandType.StoredProcedure;
			da.SelectCommand.Parameters.Add("@DepartmentGUID",SqlDbType.UniqueIdentifier).Value = g;
			da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
			da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
			da.Fill(t);
			return t;
		}
		/// <summary>
		/// Deletes one EmpDevInfo row by GUID and returns DbTools.DeleteRec's result.
		/// </summary>
		public static bool DeleteEmpDevInfoRow(Guid g)
		{
			try
			{
				return DbTools.DeleteRec("EmpDevInfo",g);
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

        /// <summary>
        /// Records the time of the last log read from a recorder. Returns true once the update has
        /// run on SQL Server, even if no recorder matched, and false for other databases.
        /// </summary>
        public static bool SetLastLogInRecorder(Guid recorder, DateTime lastLogDateTime)
        {
            if(BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)DbTools.GetConnection());
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "UPDATE Recorder set LastLogDateTime = @LastLogDateTime where GUID = @GUID";

                cmd.Parameters.Add(new SqlParameter("@LastLogDateTime", lastLogDateTime));
                cmd.Parameters.Add(new SqlParameter("@GUID",recorder));
                cmd.ExecuteNonQuery();
                return true;
            }
            else
                return false;
        }
	
	}
}
