/*
 * Reads and writes per-record permissions that are kept as 64-bit masks. Each group is a Users row
 * with Type 2 and holds a Flag, and a user's effective flag is the OR of the Flags of the groups
 * linked to it in usergroup. A Security row, keyed by the GUID of a record, stores BrowseFlag,
 * DeleteFlag and UpdateFlag masks built by ORing in the Flags of the groups granted each right,
 * and a right is tested by ANDing a flag with the mask. Function-level rights sit in SecFunc rows
 * keyed by record and user, where any non-zero value means allowed. The methods keep no state of
 * their own: they build commands on connections from BaseClass.GetConnection and read the current
 * user from BaseClass.GetCurrentUserInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DataAccess
{
    /// <summary>
    /// All methods below are static and rely only on BaseClass's static helpers, so callers never
    /// create an instance.
    /// </summary>
    public class Security : BaseClass
    {
        /// <summary>
        /// Result of GetSecOfRec for the current user. Fields start false, so a record without a
        /// Security row reports no rights unless the user has m_AllRec.
        /// </summary>
        public class RecSecurity
        {
            public bool m_Browse;
            public bool m_Update;
            public bool m_Delete;
        };

        /// <summary>
        /// Result of the GetSecOfFunc overloads. Fields start false and are set only from a
        /// matching SecFunc row or by the admin shortcut; m_ReadPrice is filled only by the
        /// single-argument overload.
        /// </summary>
        public class RecSecFunc
        {
            public bool m_Browse;
            public bool m_Insert;
            public bool m_Update;
            public bool m_Delete;
            public bool m_GenEntry;
            public bool m_Post;
            public bool m_ReadPrice;
        };

        ///////////////////////////// static functions /////////////////////////

        public static DataTable GetTableScurity(Guid guid)
        {
            // Builds one row per group (Users.Type = 2, ordered by number) showing whether that
            // group holds Browse, Delete and Update on the record guid. Callers bind to these
            // exact column names, including their spelling, and the raw group Flag is kept next to
            // the booleans.
            DataTable tableScuruty = new DataTable();
            tableScuruty.Columns.Add("Guid", Type.GetType("System.Guid"));
            tableScuruty.Columns.Add("Groupname");
            tableScuruty.Columns.Add("BrowesFlage", Type.GetType("System.Boolean"));
            tableScuruty.Columns.Add("DeleteFlage", Type.GetType("System.Boolean"));
            tableScuruty.Columns.Add("UpdateFlage", Type.GetType("System.Boolean"));
            tableScuruty.Columns.Add("Flag", Type.GetType("System.Int64"));

            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlConnection SqlConnection2 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand("", SqlConnection1);
            SqlCommand cmd2 = new SqlCommand("", SqlConnection2);
            cmd.CommandText = "select Guid, firstname, Flag From Users Where Type = 2 order by number ASC";
            // If several Security rows match, the loop below keeps the last one; if none match,
            // all three masks stay 0 and every boolean in the result comes out false.
            cmd2.CommandText = "select * from Security where guid='" + guid.ToString() + @"'";
            Int64 BrowseFlag = 0;
            Int64 DeleteFlag = 0;
            Int64 UpdateFlag = 0;

            // Fill First Table with syrity information from Security
            SqlDataReader rdr2 = null;
            try
            {
                rdr2 = cmd2.ExecuteReader();
                while (rdr2.Read())
                {
                    // A NULL in any mask column makes Convert.ToInt64 throw InvalidCastException,
                    // which reaches the caller through the catch.
                    BrowseFlag = Convert.ToInt64(rdr2["BrowseFlag"]);
                    DeleteFlag = Convert.ToInt64(rdr2["DeleteFlag"]);
                    UpdateFlag = Convert.ToInt64(rdr2["UpdateFlag"]);
                }
            }
            catch (Exception cmd2Error)
            {
                throw cmd2Error;
            }
            finally
            {
                rdr2.Close();
            }

            // Fill Second Table with information from the Users
            SqlDataReader rdr = null;
            try
            {
                // The Security reader is closed before this runs, so the group list is read only
                // after the three masks are known.
                rdr = cmd.ExecuteReader();

                while (rdr.Read())
                {
                    DataRow dr1 = tableScuruty.NewRow();
                    dr1["Guid"] = rdr["guid"];
                    dr1["Groupname"] = rdr["firstname"];
                    dr1["Flag"] = rdr["Flag"];
                    // Example: group Flag 4 and BrowseFlag 6 give 4 & 6 = 4, so BrowesFlage is
                    // true; with DeleteFlag 1, 4 & 1 = 0, so DeleteFlage is false.
                    if ((Convert.ToInt64(rdr["Flag"]) & BrowseFlag) != 0)
                    {
                        dr1["BrowesFlage"] = true;
                    }
                    else
                    {
                        dr1["BrowesFlage"] = false;
                    }

                    if ((Convert.ToInt64(rdr["Flag"]) & DeleteFlag) != 0)
                    {
                        dr1["DeleteFlage"] = true;
                    }
                    else
                    {
                        dr1["DeleteFlage"] = false;
                    }

                    if ((Convert.ToInt64(rdr["Flag"]) & UpdateFlag) != 0)
                    {
                        dr1["UpdateFlage"] = true;
                    }
                    else
                    {
                        dr1["UpdateFlage"] = false;
                    }
                    // Rows keep the group order of the query, so the grid lists groups by their
                    // number.
                    tableScuruty.Rows.Add(dr1);
                }
                return tableScuruty;
            }
            catch (Exception cmdError)
            {
                throw cmdError;
            }
            finally
            {
                rdr.Close();
            }
        }

        /// <summary>
        /// Clears all three masks of one record but keeps its Security row. Afterwards no group
        /// holds any right on the record until masks are ORed back, for example by SaveTableScurity
        /// once per group.
        /// </summary>
        public static void SetFlageToZero(Guid guid)
        {
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd1 = new SqlCommand("", SqlConnection1);
            cmd1.CommandText = @"update Security SET BrowseFlag =0, UpdateFlag =0 ,DeleteFlag=0 where guid='" + guid.ToString() + @"'";

            cmd1.ExecuteNonQuery();
        }

        /// <summary>
        /// Grants one group's rights on a record by ORing the group's Flag into each mask whose
        /// check box is set. Returns false on any exception and true otherwise, including when no
        /// Security row matches and nothing is updated.
        /// </summary>
        public static bool SaveTableScurity(Guid guid, Guid Groupguid, bool Browes, bool Update, bool Delete)
        {
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd2 = new SqlCommand("", SqlConnection1);

            Int64 BrowseFlag = 0;
            Int64 UpdateFlag = 0;
            Int64 DeleteFlag = 0;

            // Type=2 limits the lookup to group rows, so a user GUID passed as Groupguid finds
            // nothing.
            cmd2.CommandText = "select Flag From Users Where Type=2 and guid='" + Groupguid.ToString() + @"'";
            try
            {
                // ExecuteScalar returns null when no group matches, and Convert.ToInt64(null)
                // gives 0, so every OR below then leaves the masks unchanged.
                Int64 GroupFlag = Convert.ToInt64(cmd2.ExecuteScalar());
                //Updating Security table

                if (Browes == true)
                {
                    // An unchecked right keeps 0 and so adds no bits. Bits already present are
                    // never removed here, so unchecking only takes effect if the caller first
                    // clears them, for example with SetZeroFlagOFOneGroup.
                    BrowseFlag = GroupFlag;
                }
                if (Update == true)
                {
                    UpdateFlag = GroupFlag;
                }
                if (Delete == true)
                {
                    DeleteFlag = GroupFlag;
                }

                // Example: BrowseFlag 2 with group Flag 4 and Browes set becomes 2 | 4 = 6.
                // Running it again leaves 6, so repeated saves are harmless.
                cmd2.CommandText = @"update Security SET BrowseFlag = BrowseFlag |" + BrowseFlag + @",UpdateFlag = UpdateFlag |" + Convert.ToInt64(UpdateFlag) + @" ,DeleteFlag = DeleteFlag|" + Convert.ToInt64(DeleteFlag) + @" WHERE GUID = '" + guid + @"'";
                cmd2.ExecuteNonQuery();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Writes all three masks of a record at once, replacing rather than ORing. Returns true on
        /// success and rethrows any failure.
        /// </summary>
        public static bool InsertCardScurity(Guid guid, Int64 BrowseGroupsFlag, Int64 UpdateGroupsFlag, Int64 DeleteGroupsFlag)
        {
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd2 = new SqlCommand("", SqlConnection1);

            // The existing row is copied into @t, and @@ROWCOUNT from that copy decides between
            // INSERT and UPDATE. The positional INSERT and SELECT * both rely on Security's column
            // order GUID, BrowseFlag, DeleteFlag, UpdateFlag, the same order GetSecOfRec reads by
            // ordinal. The UPDATE runs only when a value differs, so saving identical masks writes
            // nothing.
            cmd2.CommandText = @"
declare @t Table(GUID uniqueidentifier,  BrowseFlag bigint, DeleteFlag bigint, UpdateFlag bigint)
insert into @t select * from Security where guid = @guid

If (@@ROWCOUNT = 0)
	INSERT INTO Security Values(@GUID,  @BrowseFlag, @DeleteFlag, @UpdateFlag)
else
	If Exists (SELECT GUID FROM @t WHERE BrowseFlag <> @BrowseFlag OR DeleteFlag <> @DeleteFlag OR UpdateFlag <> @UpdateFlag)
		UPDATE Security SET BrowseFlag = @BrowseFlag, DeleteFlag = @DeleteFlag, UpdateFlag = @UpdateFlag where guid = @guid
";
            cmd2.Parameters.AddWithValue("@GUID", guid);
            cmd2.Parameters.AddWithValue("@BrowseFlag", BrowseGroupsFlag);
            cmd2.Parameters.AddWithValue("@DeleteFlag", DeleteGroupsFlag);
            cmd2.Parameters.AddWithValue("@UpdateFlag", UpdateGroupsFlag);

            try
            {
                cmd2.ExecuteNonQuery();
                return true;
            }
            catch (Exception InertErr)
            {
                throw InertErr;
            }
        }

        /// <summary>
        /// Returns the current user's rights on the record Guid as {browse, update, delete}. Note
        /// this order differs from Security's column order. Each entry is the part of the mask held
        /// by the user's groups, and non-zero means allowed.
        /// </summary>
        public static long[] GetPrivOfGroupUser(Guid Guid)
        {
            long[] flags = new long[3];
            // GroupF has 21 slots and flagAlirnat 20 rows, which caps how many groups of the
            // current user the loops can hold.
            long[] GroupF = new long[21];
            long[,] flagAlirnat = new long[20, 3];

            // Users with m_AllRec skip both queries and get the fixed result below.
            if (BaseClass.GetCurrentUserInfo().m_AllRec == false)
            {
                SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
                SqlCommand cmdA = new SqlCommand("", SqlConnection1);

                SqlCommand cmdB = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                // The groups are those of the current user, not of Guid; column 1 of this query is
                // u.flag, which the loop reads.
                cmdA.CommandText = "select u.firstname,u.flag Flag ,ug.groupguid from usergroup as ug  inner Join users as u on  ug.groupguid=u.guid where ug.userguid ='" + BaseClass.GetCurrentUserInfo().m_Guid.ToString() + @"'Order By u.flag";
                SqlDataReader readerB = cmdA.ExecuteReader();
                int fCount = 0;
                while (readerB.Read())
                {
                    GroupF[fCount] = Convert.ToInt64(readerB.GetValue(1));
                    fCount++;
                }
                readerB.Close();

                cmdB.CommandText = @"select * from Security where guid='" + Guid.ToString() + @"'";
                SqlDataReader readerSec = cmdB.ExecuteReader();
                while (readerSec.Read())
                {
                    // For each Security row, each group's Flag is ANDed with each mask. With no
                    // row for Guid, flagAlirnat stays all zero and the result is {0, 0, 0}.
                    for (int ii = 0; ii < fCount; ii++)
                    {
                        flagAlirnat[ii, 0] = GroupF[ii] & Convert.ToInt64(readerSec["BrowseFlag"]);
                        flagAlirnat[ii, 1] = GroupF[ii] & Convert.ToInt64(readerSec["UpdateFlag"]);
                        flagAlirnat[ii, 2] = GroupF[ii] & Convert.ToInt64(readerSec["DeleteFlag"]);
                    }
                }
                readerSec.Close();

                // The per-group results are ORed together. Example: groups 1 and 4 with BrowseFlag
                // 5, UpdateFlag 4 and DeleteFlag 0 give browse 1 | 4 = 5, update 0 | 4 = 4 and
                // delete 0, so the result is {5, 4, 0}.
                flags[0] = flags[1] = flags[2] = 0;
                for (int i = 0; i < fCount; i++)
                {
                    flags[0] = flagAlirnat[i, 0] | flags[0];
                    flags[1] = flagAlirnat[i, 1] | flags[1];
                    flags[2] = flagAlirnat[i, 2] | flags[2];
                }
            }
            else  // Admin 
            {
                // Each entry is 1 here only as a non-zero marker; it is not a group mask.
                flags[0] = 1;
                flags[1] = 1;
                flags[2] = 1;
            }
            return flags;
        }

        /// <summary>
        /// Computes a user's effective flag as the OR of the Flags of all groups linked to userGuid
        /// in usergroup. A user in no group gets 0.
        /// </summary>
        public static Int64 GetUserFlag(Guid userGuid)
        {
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmdA = new SqlCommand("", SqlConnection1);

            SqlCommand cmdB = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmdA.CommandText = @"SELECT g.flag AS Flag FROM usergroup as ug  inner Join users as g on  ug.groupGUID = g.guid where ug.userguid = '" + userGuid.ToString() + @"' Order By g.flag";
            SqlDataReader readerA = cmdA.ExecuteReader();
            Int64 flag = 0;
            while (readerA.Read())
            {
                // Example: groups with Flags 2 and 8 give 0 | 2 | 8 = 10. Duplicate links change
                // nothing because ORing the same bits again has no effect.
                flag = flag | Convert.ToInt64(readerA.GetValue(0));
            }
            readerA.Close();
            return flag;
        }

        /// <summary>
        /// Same OR as GetUserFlag, but over the group rows cached in CashingData.m_UserGroup, so no
        /// query runs. Returns 0 when the cache is null or has no rows.
        /// </summary>
        public static Int64 GetUserFlag_FromCashing()
        {
            if (CashingData.m_UserGroup == null)
            {
                return 0;
            }
            Int64 flag = 0;
            foreach (DataRow userDr in CashingData.m_UserGroup.Rows)
            {
                // The cast unboxes, so each Flag cell must hold a boxed Int64; any other type,
                // including DBNull, throws InvalidCastException.
                flag = flag | Convert.ToInt64((Int64)userDr["Flag"]);
            }
            return flag;
        }

        /// <summary>
        /// Returns two tables for one department, for a permission grid: its child departments in
        /// Tables[0] and its employees in Tables[1]. Each row carries the three masks ANDed with
        /// groupFlag, so a non-zero cell means that group holds the right. OPtLang true selects
        /// Name, otherwise LatinName.
        /// </summary>
        public static DataSet GetDepAndEmpListOfDep(bool OPtLang, Int64 groupFlag, Guid parentDeptGUID)
        {
            DataSet map = new DataSet();
            DataTable dept_table = new DataTable();
            DataTable emp_table = new DataTable();

            // Sub departments of the given department
            String scQuery;
            SqlDataAdapter adapter = new SqlDataAdapter();
            if (OPtLang)
            {
                // LEFT JOIN keeps items without a Security row; their three mask columns are NULL
                // because NULL & x is NULL in SQL, not 0.
                scQuery = "SELECT d.Guid, Name AS Name , BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                scQuery += " from DepartmentHierarchy AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = '" + parentDeptGUID + "' ORDER BY Number";
            }
            else
            {
                scQuery = "SELECT d.Guid, LatinName AS Name , BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                scQuery += " from DepartmentHierarchy AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = '" + parentDeptGUID + "' ORDER BY Number";
            }

            // The same adapter is reused, each time with a new command; Fill reads only the
            // command that is current.
            adapter.SelectCommand = new SqlCommand(scQuery, (SqlConnection)BaseClass.GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(dept_table);
            map.Tables.Add(dept_table);

            // Employees of the given department
            if (OPtLang)
            {
                scQuery = "SELECT e.Guid, Name AS Name , BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                scQuery += " from Employee AS e LEFT JOIN Security AS s ON s.GUID = e.GUID WHERE DepartmentGUID = '" + parentDeptGUID + "' ORDER BY Number";
            }
            else
            {
                scQuery = "SELECT e.Guid, LatinName AS Name , BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                scQuery += " from Employee AS e LEFT JOIN Security AS s ON s.GUID = e.GUID WHERE DepartmentGUID = '" + parentDeptGUID + "' ORDER BY Number";
            }

            adapter.SelectCommand = new SqlCommand(scQuery, (SqlConnection)BaseClass.GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(emp_table);
            map.Tables.Add(emp_table);
            return map;
        }

        /// <summary>
        /// Returns eight tables, one per item kind, each with Guid, Name and the three masks ANDed
        /// with groupFlag: 0 top-level departments, 1 Recorder, 2 periodsys, 3 AttendanceSys, 4
        /// TimeState, 5 AttendanceParam, 6 Class and 7 Jobs. Callers index Tables by this order.
        /// </summary>
        public static DataSet GetAllItemGuid_Name(bool OPtLang, Int64 groupFlag)
        {
            DataSet map = new DataSet();
            DataTable dept_table = new DataTable();
            DataTable recorders_table = new DataTable();
            DataTable periodsys_table = new DataTable();
            DataTable attendancesys_table = new DataTable();
            DataTable timestate_table = new DataTable();
            DataTable attendanceparam_table = new DataTable();
            DataTable class_table = new DataTable();
            DataTable jobs_table = new DataTable();

            String deptQuery, recorderQuery, periodQuery, attSysQuery, timeStateQuery, attParamQuery, classQuery, jobsQuery;
            if (OPtLang)
            {
                deptQuery = "SELECT d.Guid, Name AS Name , BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                // Only departments matching the root value ParentGUID = 0x00 are listed; their
                // children come from GetDepAndEmpListOfDep.
                deptQuery += " from DepartmentHierarchy AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = 0x00 ORDER BY Number";
                recorderQuery = "SELECT re.Guid,Name Name, BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                recorderQuery += " from Recorder as re LEFT JOIN Security AS s ON s.GUID = re.GUID ORDER BY Number";
                periodQuery = "SELECT pe.Guid,Name Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                periodQuery += " from periodsys as pe LEFT JOIN Security AS s ON s.GUID = pe.GUID ORDER BY Number";
                attSysQuery = "SELECT att.Guid,Name Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                attSysQuery += " from AttendanceSys as att LEFT JOIN Security AS s ON s.GUID = att.GUID ORDER BY Number";
                timeStateQuery = "SELECT ts.Guid,Name Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                timeStateQuery += " from TimeState as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Number";
                // In this branch, AttendanceParam, Class and jobs sort by code length and then
                // code, so codes "10", "9" and "2" come out as "2", "9", "10". The LatinName
                // branch sorts these by Number.
                attParamQuery = "SELECT ts.Guid, Name Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                attParamQuery += " from AttendanceParam as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Len(Code), Code";
                classQuery = "SELECT ts.Guid, Name Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                classQuery += " from Class as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Len(Code), Code";
                jobsQuery = "SELECT ts.Guid, Name Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                jobsQuery += " from jobs as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Len(Code), Code";
            }
            else
            {
                deptQuery = "SELECT d.Guid, LatinName AS Name , BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                deptQuery += " from DepartmentHierarchy AS d LEFT JOIN Security AS s ON s.GUID = d.GUID WHERE ParentGUID = 0x00 ORDER BY Number";
                recorderQuery = "SELECT re.Guid,LatinName Name, BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                recorderQuery += " from Recorder as re LEFT JOIN Security AS s ON s.GUID = re.GUID ORDER BY Number";
                periodQuery = "SELECT pe.Guid,LatinName Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                periodQuery += " from periodsys as pe LEFT JOIN Security AS s ON s.GUID = pe.GUID ORDER BY Number";
                attSysQuery = "SELECT att.GUID,LatinName Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                attSysQuery += " from AttendanceSys as att LEFT JOIN Security AS s ON s.GUID = att.GUID ORDER BY Number";
                timeStateQuery = "SELECT ts.Guid,LatinName Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                timeStateQuery += " from TimeState as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Number";
                attParamQuery = "SELECT ts.Guid,LatinName Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                attParamQuery += " from AttendanceParam as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Number";
                classQuery = "SELECT ts.Guid,LatinName Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                classQuery += " from Class as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Number";
                jobsQuery = "SELECT ts.Guid,LatinName Name ,BrowseFlag &" + groupFlag + " AS BrowseFlag, DeleteFlag & " + groupFlag + " AS DeleteFlag, UpdateFlag & " + groupFlag + " AS UpdateFlag";
                jobsQuery += " from Jobs as ts LEFT JOIN Security AS s ON s.GUID = ts.GUID ORDER BY Number";
            }

            // Tables are added in fill order, and that order sets the index each kind has in the
            // returned DataSet.
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand(deptQuery, (SqlConnection)BaseClass.GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(dept_table);
            map.Tables.Add(dept_table);

            adapter.SelectCommand = new SqlCommand(recorderQuery, (SqlConnection)BaseClass.GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(recorders_table);
            map.Tables.Add(recorders_table);

            adapter.SelectCommand = new SqlCommand(periodQuery, (SqlConnection)BaseClass.GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(periodsys_table);
            map.Tables.Add(periodsys_table);

            adapter.SelectCommand = new SqlCommand(attSysQuery, (SqlConnection)BaseClass.GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(attendancesys_table);
            map.Tables.Add(attendancesys_table);

            adapter.SelectCommand = new SqlCommand(timeStateQuery, (SqlConnection)BaseClass.GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(timestate_table);
            map.Tables.Add(timestate_table);

            adapter.SelectCommand = new SqlCommand(attParamQuery, (SqlConnection)BaseClass.GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(attendanceparam_table);
            map.Tables.Add(attendanceparam_table);

            adapter.SelectCommand = new SqlCommand(classQuery, (SqlConnection)BaseClass.GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(class_table);
            map.Tables.Add(class_table);

            adapter.SelectCommand = new SqlCommand(jobsQuery, (SqlConnection)BaseClass.GetConnection());
            adapter.SelectCommand.CommandType = CommandType.Text;
            adapter.Fill(jobs_table);
            map.Tables.Add(jobs_table);
            return map;
        }

        /// <summary>
        /// Removes one group's bits from all three masks of a record, leaving other groups' bits
        /// and the row in place. Failures are swallowed, so the caller cannot tell whether the
        /// update ran.
        /// </summary>
        public static void SetZeroFlagOFOneGroup(Guid CardGuid, Int64 Flag, bool BCheck, bool UCheck, bool DCheck)
        {
            string Browse = "BrowseFlag = BrowseFlag", Update = "UpdateFlag = UpdateFlag", Delete = "DeleteFlag = DeleteFlag";
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd1 = new SqlCommand("", SqlConnection1);

            try
            {
                // Updating
                Browse = "BrowseFlag = BrowseFlag & " + ~Flag;
                // ~Flag is written as a signed decimal, which T-SQL's bigint AND treats as the
                // same bit pattern. Example: Flag 4 gives ~4 = -5, and BrowseFlag 6 & -5 = 2, so
                // only bit 4 is cleared.
                Update = "UpdateFlag = UpdateFlag & " + ~Flag;
                Delete = "DeleteFlag = DeleteFlag & " + ~Flag;
                cmd1.CommandText = @"update Security SET " + Browse + @" , " + Update + @" , " + Delete + @" WHERE GUID = '" + CardGuid + @"'";

                cmd1.ExecuteNonQuery();
                return;

            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Gives a new record a Security row granting all three rights to every group of the
        /// current user, with each mask set to the OR of those groups' Flags. Any exception is
        /// swallowed, so a failed insert leaves no row and the caller is not told.
        /// </summary>
        public static void SaveDefaultPrivOfGroup(Guid Guid)
        {
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmdA = new SqlCommand("", SqlConnection1);

            // Unlike GetPrivOfGroupUser, this query's column 0 is the flag, which the loop reads.
            cmdA.CommandText = @"select u.flag Flag ,ug.groupguid from usergroup as ug  inner Join users as u on  ug.groupguid=u.guid where ug.userguid ='" + BaseClass.GetCurrentUserInfo().m_Guid.ToString() + @"'Order By u.flag";
            int fCount = 0;
            long fff = 0;
            // 21 slots cap how many groups of the current user can be read.
            long[] GroupF = new long[21];
            try
            {
                SqlDataReader readerB = cmdA.ExecuteReader();

                while (readerB.Read())
                {
                    GroupF[fCount] = Convert.ToInt64(readerB.GetValue(0));
                    fCount++;
                }
                readerB.Close();

                for (int i = 0; i < fCount; i++)
                {
                    // Example: groups with Flags 1 and 4 give fff = 5. A user in no group gives 0,
                    // which creates a row that grants nothing.
                    fff = fff | GroupF[i];
                }

                // Insert
                cmdA.CommandText = @"insert into Security values ('" + Guid.ToString() + "'," + fff + "," + fff + "," + fff + ")";
                // The positional VALUES list follows Security's column order GUID, BrowseFlag,
                // DeleteFlag, UpdateFlag; here all three masks get the same value.
                cmdA.ExecuteNonQuery();
                return;
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Removes a record's Security row. GetSecOfRec then reports no rights for users without
        /// m_AllRec.
        /// </summary>
        public static void DeletePrivFromSecurity(Guid Guid)
        {
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmdA = new SqlCommand("", SqlConnection1);
            // The delete runs in a transaction so that a failure is rolled back. Errors are not
            // reported to the caller.
            SqlTransaction trans = SqlConnection1.BeginTransaction();
            cmdA.Transaction = trans;

            try
            {
                cmdA.CommandText = @"Delete  Security where guid ='" + Guid + @"'";
                cmdA.ExecuteNonQuery();
                trans.Commit();
                return;
            }
            catch
            {
                trans.Rollback();
                return;
            }
        }

        /// <summary>
        /// Changes a user's Flag for one group. The group's bits are cleared, and when Check is
        /// set, the OR that follows turns them on.
        /// </summary>
        public static void SaveUserFlag(Guid UserGuid, Guid GroupGuid, bool Check)
        {
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmdA = new SqlCommand("", SqlConnection1);

            cmdA.CommandText = @"select Flag From Users Where Type=2 and guid='" + GroupGuid.ToString() + @"'";
            Int64 flag = 0;
            try
            {
                // A missing group gives null and so flag 0; & ~0 then keeps the user's Flag
                // unchanged, and | 0 adds nothing.
                flag = Convert.ToInt64(cmdA.ExecuteScalar());
                // deleting old Flag 
                cmdA.CommandText = @"Update Users set Flag = Flag & ~" + flag + @" Where Type=1 and guid='" + UserGuid.ToString() + @"'";
                cmdA.ExecuteNonQuery();

                // adding of group flag    
                if (Check == true)
                {
                    cmdA.CommandText = @"Update Users set Flag = Flag |" + flag + @" Where Type=1 and guid='" + UserGuid.ToString() + @"'";
                }

                // When Check is false, CommandText is still the clearing statement, so it runs a
                // second time; repeating the AND with ~flag leaves the same value.
                cmdA.ExecuteNonQuery();
                return;
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Lists the employees of one department with guid and name, ordered by number. OptLang is
        /// an int here: exactly 1 selects name, and any other value selects latinname.
        /// </summary>
        public static DataTable GetEmpOfDep(Guid DepGuid, int OptLang)
        {
            DataTable dt = new DataTable();

            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmdA = new SqlCommand("", SqlConnection1);
            if (OptLang == 1)
            {
                cmdA.CommandText = @"select guid ,name name  from employee where departmentguid ='" + DepGuid.ToString() + "' order by number ASC";
            }
            else
            {
                cmdA.CommandText = @"select guid ,latinname name  from employee where departmentguid ='" + DepGuid.ToString() + "' order by number ASC";
            }

            SqlDataAdapter apadpter = new SqlDataAdapter(cmdA);
            apadpter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Lists the direct child departments of DepParentGuid with guid and name. With no ORDER
        /// BY, row order is whatever the server returns. OptLang 1 selects name, and any other
        /// value selects latinname.
        /// </summary>
        public static DataTable GetChildOfDep(Guid DepParentGuid, int OptLang)
        {
            DataTable dt = new DataTable();

            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmdA = new SqlCommand("", SqlConnection1);
            if (OptLang == 1)
            {
                cmdA.CommandText = @"select guid , name name from DepartmentHierarchy where Parentguid='" + DepParentGuid.ToString() + "'";
            }
            else
            {
                cmdA.CommandText = @"select guid , latinname name from DepartmentHierarchy where Parentguid='" + DepParentGuid.ToString() + "'";
            }

            SqlDataAdapter apadpter = new SqlDataAdapter(cmdA);
            apadpter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Passes one group's check states for a record to the stored procedure
        /// prcPrivOfGroup_UpdateInsert, and rethrows any failure.
        /// </summary>
        public static void SavePrivOfOneGroup(Guid CardGuid, Int64 Gflag, bool BCheck, bool UCheck, bool DCheck)
        {
            // An empty GUID returns before any connection or command is used, so nothing reaches
            // the database.
            if (CardGuid == Guid.Empty)
            {
                return;
            }

            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmdA = new SqlCommand("prcPrivOfGroup_UpdateInsert", SqlConnection1);
            cmdA.CommandType = CommandType.StoredProcedure;

            cmdA.Parameters.AddWithValue("GUID", CardGuid);
            cmdA.Parameters.AddWithValue("@Gflag", Gflag);
            cmdA.Parameters.AddWithValue("@BCheck", BCheck);
            cmdA.Parameters.AddWithValue("@UCheck", UCheck);
            cmdA.Parameters.AddWithValue("@DCheck", DCheck);

            try
            {
                cmdA.ExecuteNonQuery();
            }
            catch (Exception InertErr)
            {
                throw InertErr;
            }
        }

        /// <summary>
        /// Asks prcSecGroup_GetNewFlag for the Flag to assign to a new group and returns the first
        /// column of its first row, or 0 when it returns no row.
        /// </summary>
        public static Int64 GetNewFlagForGroup()
        {
            Int64 GrFlag = 0;
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand("prcSecGroup_GetNewFlag", SqlConnection1);
            cmd.CommandType = CommandType.StoredProcedure;

            SqlDataReader sReader = null;
            try
            {
                sReader = cmd.ExecuteReader();
                if (sReader.Read())
                {
                    // GetInt64 requires the column to be bigint and non-NULL; otherwise it throws
                    // and the error is rethrown.
                    GrFlag = sReader.GetInt64(0);
                }
            }
            catch (Exception GrFlagErr)
            {
                throw GrFlagErr;
            }
            finally
            {
                sReader.Close();
            }
            return GrFlag;
        }

        /// <summary>
        /// Returns the current user's Browse, Update and Delete rights on one record, by ANDing the
        /// user's m_Flag with the record's masks.
        /// </summary>
        public static Security.RecSecurity GetSecOfRec(Guid recGUID)
        {
            RecSecurity recAllFlag = new RecSecurity();

            // m_AllRec grants all three rights without reading Security, the same shortcut
            // GetPrivOfGroupUser uses.
            if (BaseClass.GetCurrentUserInfo().m_AllRec)
            {
                recAllFlag.m_Browse = true;
                recAllFlag.m_Delete = true;
                recAllFlag.m_Update = true;
                return recAllFlag;
            }

            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;

            cmd.CommandText = "SELECT * FROM Security WHERE GUID ='" + recGUID + "'";


            try
            {
                SqlDataReader rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    // The ordinals follow Security's column order GUID, BrowseFlag, DeleteFlag,
                    // UpdateFlag, so reordering the table's columns breaks this read. A NULL mask
                    // makes GetInt64 throw.
                    Int64 BrowseFlag = rdr.GetInt64(1);
                    Int64 DeleteFlag = rdr.GetInt64(2);
                    Int64 UpdateFlag = rdr.GetInt64(3);
                    // Example: a user in groups 2 and 8 has m_Flag 10. BrowseFlag 8 gives 10 & 8 =
                    // 8, so browse is allowed; DeleteFlag 4 gives 10 & 4 = 0, so delete is denied.
                    if ((BaseClass.GetCurrentUserInfo().m_Flag & BrowseFlag) != 0)
                    {
                        recAllFlag.m_Browse = true;
                    }
                    if ((BaseClass.GetCurrentUserInfo().m_Flag & DeleteFlag) != 0)
                    {
                        recAllFlag.m_Delete = true;
                    }
                    if ((BaseClass.GetCurrentUserInfo().m_Flag & UpdateFlag) != 0)
                    {
                        recAllFlag.m_Update = true;
                    }
                }
                rdr.Close();
            }
            catch (SqlException cmdErr)
            {
                throw cmdErr;
            }
            finally
            {
                cmd.Dispose();
            }
            // With no Security row, the reader returns nothing and all three fields stay false.
            return recAllFlag;
        }

        /// <summary>
        /// Used when a group is removed: clears that group's bits from the masks of every record.
        /// Returns false if the update throws.
        /// </summary>
        public static bool UpdatePrivWhenDeleteGroup(Int64 GroupFlag)
        {
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmdA = new SqlCommand("", SqlConnection1);

            // There is no WHERE clause, so every Security row is rewritten. Example: GroupFlag 4
            // turns a mask of 6 into 2 and leaves a mask of 3 as 3.
            cmdA.CommandText = @"Update Security Set BrowseFlag = BrowseFlag & ~" + GroupFlag + @",DeleteFlag=DeleteFlag& ~" + GroupFlag + @",UpdateFlag=UpdateFlag& ~" + GroupFlag;
            try
            {
                cmdA.ExecuteNonQuery();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns TimeState items in Tables[0] and AttendanceParam items in Tables[1], each joined
        /// to the SecFunc row of userGUID, for editing that user's function rights. Items with no
        /// SecFunc row still appear, with the s.* columns NULL.
        /// </summary>
        public static DataSet GetTimeStateAndAttParamItemGuid_Name_Sec(bool OPtLang, Guid userGUID)
        {
            DataSet SecFunc = new DataSet();
            DataTable timeState_table = new DataTable();
            DataTable AttendanceParam_table = new DataTable();

            String scQuery1 = "";
            String scQuery2 = "";
            if (OPtLang)
            {
                scQuery2 = "SELECT ts.Guid,Name Name, s.* ";
                // The UserGUID test sits in the ON clause rather than in WHERE; in WHERE it would
                // drop every item that has no SecFunc row for the user.
                scQuery2 += " from AttendanceParam as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Len(Code), Code";
                scQuery1 = "SELECT ts.Guid,Name Name, s.* ";
                scQuery1 += " from TimeState as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Type, Number";

            }
            else
            {
                scQuery2 = "SELECT ts.Guid, LatinName Name, s.* ";
                scQuery2 += " from AttendanceParam as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID  ORDER BY Len(Code), Code";
                scQuery1 = "SELECT ts.Guid, LatinName Name, s.* ";
                scQuery1 += " from TimeState as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID  ORDER BY Type, Number";
            }

            SqlDataAdapter tsAdapter = new SqlDataAdapter();
            tsAdapter.SelectCommand = new SqlCommand(scQuery1, (SqlConnection)BaseClass.GetConnection());
            tsAdapter.SelectCommand.CommandType = CommandType.Text;
            // Each command gets its own SqlParameter, because a SqlParameter already in one
            // command's collection cannot be added to another's.
            tsAdapter.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
            tsAdapter.Fill(timeState_table);
            SecFunc.Tables.Add(timeState_table);

            tsAdapter.SelectCommand = new SqlCommand(scQuery2, (SqlConnection)BaseClass.GetConnection());
            tsAdapter.SelectCommand.CommandType = CommandType.Text;
            tsAdapter.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
            tsAdapter.Fill(AttendanceParam_table);
            SecFunc.Tables.Add(AttendanceParam_table);

            return SecFunc;
        }


        /// <summary>
        /// Saves one user's function rights on one item through prcSecFunc_UpdateInsert. Only
        /// Ext1Flag is taken from the caller, and Ext2 to Ext9 are always sent as 0. Returns true
        /// on success and rethrows any failure.
        /// </summary>
        public static bool InsertFuncScurity(Guid guid, Guid UserGUID, Int64 BrowseFlag, Int64 InsertFlag, Int64 UpdateFlag, Int64 DeleteFlag, Int64 GenEntryFlag, Int64 PostFlag, Int64 Ext1Flag)
        {
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand SQlComm = new SqlCommand("", SqlConnection1);

            SQlComm.CommandText = "prcSecFunc_UpdateInsert";
            SQlComm.CommandType = CommandType.StoredProcedure;

            SQlComm.Parameters.Add(new SqlParameter("@GUID", guid));
            SQlComm.Parameters.Add(new SqlParameter("@UserGUID", UserGUID));
            SQlComm.Parameters.Add(new SqlParameter("@BrowseFlag", BrowseFlag));
            SQlComm.Parameters.Add(new SqlParameter("@InsertFlag", InsertFlag));
            SQlComm.Parameters.Add(new SqlParameter("@UpdateFlag", UpdateFlag));
            SQlComm.Parameters.Add(new SqlParameter("@DeleteFlag", DeleteFlag));
            SQlComm.Parameters.Add(new SqlParameter("@GenEntryFlag", GenEntryFlag));
            SQlComm.Parameters.Add(new SqlParameter("@PostFlag", PostFlag));
            // ii is a typed Int64 variable. A literal 0 would convert to SqlDbType and select the
            // SqlParameter(string, SqlDbType) constructor instead of the value constructor.
            Int64 ii = 0;

            SQlComm.Parameters.Add(new SqlParameter("@Ext1Flag", Ext1Flag));
            SQlComm.Parameters.Add(new SqlParameter("@Ext2Flag", ii));
            SQlComm.Parameters.Add(new SqlParameter("@Ext3Flag", ii));
            SQlComm.Parameters.Add(new SqlParameter("@Ext4Flag", ii));
            SQlComm.Parameters.Add(new SqlParameter("@Ext5Flag", ii));
            SQlComm.Parameters.Add(new SqlParameter("@Ext6Flag", ii));
            SQlComm.Parameters.Add(new SqlParameter("@Ext7Flag", ii));
            SQlComm.Parameters.Add(new SqlParameter("@Ext8Flag", ii));
            SQlComm.Parameters.Add(new SqlParameter("@Ext9Flag", ii));

            try
            {
                SQlComm.ExecuteNonQuery();
                return true;
            }
                catch (Exception InertErr)
            {
                throw InertErr;
            }
        }

        /// <summary>
        /// Returns the current user's function rights on one item from the SecFunc table. Any
        /// non-zero value grants a right, and a missing row grants none.
        /// </summary>
        public static Security.RecSecFunc GetSecOfFunc(Guid recGUID)
        {
            RecSecFunc recAllFlag = new RecSecFunc();

            // if the current user is admin
            if (BaseClass.GetCurrentUserInfo().m_Admin == true)
            {
                // This shortcut tests m_Admin, while GetSecOfRec and GetPrivOfGroupUser test
                // m_AllRec, so the two flags control different checks.
                recAllFlag.m_Browse = true;
                recAllFlag.m_Insert = true;
                recAllFlag.m_Update = true;
                recAllFlag.m_Delete = true;
                recAllFlag.m_GenEntry = true;
                recAllFlag.m_Post = true;
                recAllFlag.m_ReadPrice = true;
                return recAllFlag;
            }
            else
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                // The explicit column list fixes the ordinals read below, independent of SecFunc's
                // physical column order.
                cmd.CommandText = "SELECT GUID, UserGUID, BrowseFlag, DeleteFlag, UpdateFlag, InsertFlag, PostFlag, GenEntryFlag, Ext1Flag, Ext2Flag, Ext3Flag, Ext4Flag, Ext5Flag, Ext6Flag, Ext7Flag, Ext8Flag, Ext9Flag FROM SecFunc WHERE UserGUID = @UserGUID AND GUID ='" + recGUID + "'";
                cmd.Parameters.Add(new SqlParameter("@UserGUID", BaseClass.GetCurrentUserInfo().m_Guid));

                try
                {
                    SqlDataReader rdr = cmd.ExecuteReader();
                    if (rdr.Read())
                    {
                        Int64 BrowseFlag = rdr.GetInt64(2);
                        Int64 DeleteFlag = rdr.GetInt64(3);
                        Int64 UpdateFlag = rdr.GetInt64(4);
                        Int64 InsertFlag = rdr.GetInt64(5);
                        Int64 PostFlag = rdr.GetInt64(6);
                        Int64 GenEntryFlag = rdr.GetInt64(7);
                        // m_ReadPrice is taken from Ext1Flag (ordinal 8), the slot
                        // InsertFuncScurity fills from its Ext1Flag argument.
                        Int64 ReadPrice = rdr.GetInt64(8);
                        // These are plain non-zero tests, not ANDs with a group flag, because
                        // SecFunc rows are stored per user.
                        if (BrowseFlag != 0)
                            recAllFlag.m_Browse = true;
                        if (InsertFlag != 0)
                            recAllFlag.m_Insert = true;
                        if (UpdateFlag != 0)
                            recAllFlag.m_Update = true;
                        if (DeleteFlag != 0)
                            recAllFlag.m_Delete = true;
                        if (GenEntryFlag != 0)
                            recAllFlag.m_GenEntry = true;
                        if (PostFlag != 0)
                            recAllFlag.m_Post = true;
                        if (ReadPrice != 0)
                            recAllFlag.m_ReadPrice = true;
                    }
                    rdr.Close();
                }
                catch (SqlException cmdErr)
                {
                    throw cmdErr;
                }
                finally
                {
                    cmd.Dispose();
                }
                return recAllFlag;
            }
        }
        /// <summary>
        /// Same read as the single-argument overload but for any user, with no admin shortcut, so
        /// even an admin's rights come from SecFunc.
        /// </summary>
        public static Security.RecSecFunc GetSecOfFunc(Guid userGUID, Guid recGUID)
        {
            RecSecFunc recAllFlag = new RecSecFunc();

            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = "SELECT GUID, UserGUID, BrowseFlag, DeleteFlag, UpdateFlag, InsertFlag, PostFlag, GenEntryFlag, Ext1Flag, Ext2Flag, Ext3Flag, Ext4Flag, Ext5Flag, Ext6Flag, Ext7Flag, Ext8Flag, Ext9Flag FROM SecFunc WHERE UserGUID = @UserGUID AND GUID ='" + recGUID + "'";
                cmd.Parameters.Add(new SqlParameter("@UserGUID", userGUID));

                try
                {
                    SqlDataReader rdr = cmd.ExecuteReader();
                    if (rdr.Read())
                    {
                        // Ext1Flag is not read here, so m_ReadPrice always stays false in this
                        // overload.
                        Int64 BrowseFlag = rdr.GetInt64(2);
                        Int64 DeleteFlag = rdr.GetInt64(3);
                        Int64 UpdateFlag = rdr.GetInt64(4);
                        Int64 InsertFlag = rdr.GetInt64(5);
                        Int64 PostFlag = rdr.GetInt64(6);
                        Int64 GenEntryFlag = rdr.GetInt64(7);

                        if (BrowseFlag != 0)
                            recAllFlag.m_Browse = true;
                        if (InsertFlag != 0)
                            recAllFlag.m_Insert = true;
                        if (UpdateFlag != 0)
                            recAllFlag.m_Update = true;
                        if (DeleteFlag != 0)
                            recAllFlag.m_Delete = true;
                        if (GenEntryFlag != 0)
                            recAllFlag.m_GenEntry = true;
                        if (PostFlag != 0)
                            recAllFlag.m_Post = true;
                    }
                    rdr.Close();
                }
                catch (SqlException cmdErr)
                {
                    throw cmdErr;
                }
                finally
                {
                    cmd.Dispose();
                }
                return recAllFlag;
            }
        }
        /// <summary>
        /// Saves one group's rights for many records in a single call by sending SecurityTable as a
        /// table-valued parameter to prcPrivOfGroup_UpdateInsert_Fast. Any failure is rethrown.
        /// </summary>
        public static void SavePrivOfOneGroup_Fast(Int64 Gflag, DataTable SecurityTable)
        {
            SqlConnection SqlConnection1 = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmdA = new SqlCommand("prcPrivOfGroup_UpdateInsert_Fast", SqlConnection1);
            // A CommandTimeout of 0 removes the client-side limit, so a large table is never cut
            // off by the default timeout.
            cmdA.CommandTimeout = 0; // Unlimited
            cmdA.CommandType = CommandType.StoredProcedure;
            cmdA.Parameters.AddWithValue("@Gflag", Gflag);
            SqlParameter TVPParam2 = new SqlParameter("@SecurityTbl", SecurityTable);
            // Structured marks the parameter as table-valued. SecurityTable's columns must line up
            // with the table type the procedure declares for @SecurityTbl.
            TVPParam2.SqlDbType = SqlDbType.Structured;
            cmdA.Parameters.Add(TVPParam2);

            try
            {
                cmdA.ExecuteNonQuery();
            }
            catch (Exception InertErr)
            {
                throw InertErr;
            }
        }
    }
}
