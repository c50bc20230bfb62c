/*
 * Loads and saves name and value settings in the UserConfig table, either for one user or for one
 * computer, and reads typed options out of a loaded settings table. Each save replaces the whole
 * set in one transaction: it deletes the old rows, then inserts one row per row of the given
 * table. The Get...Option helpers work on the in-memory DataTable that the load methods return.
 * Each helper takes the first row whose Name matches and parses its Value text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
	public class UserConfig : BaseClass
	{
        public const string StartBrowsingDate = "StartBrowsingDate";
        public const string StartBrowsingDay = "StartBrowsingDay";
        public const string BranchGUID = "BranchGUID";
        public const string POSGUID = "POSGUID";


        /// <summary>
        /// Returns the rows stored for the given user, ordered by Name, in a table named
        /// UserConfig.
        /// </summary>
        public static DataTable GetUserConfigOfUser(Guid userGUID)
        {
            DataTable ret = new DataTable("UserConfig");
            SqlDataAdapter sqladapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
            sqladapter.SelectCommand.CommandType = CommandType.Text;
            sqladapter.SelectCommand.CommandText = "select * from UserConfig where UserGUID = @UserGUID order by Name";
            sqladapter.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", userGUID));

            try
            {
                sqladapter.Fill(ret);

                return ret;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Works like the GUID overload but selects rows by the Computer column, whatever UserGUID
        /// they hold.
        /// </summary>
        public static DataTable GetUserConfigOfUser(String Computer)
        {
            DataTable ret = new DataTable("UserConfig");
            SqlDataAdapter sqladapter = new SqlDataAdapter("", (SqlConnection)GetConnection());
            sqladapter.SelectCommand.CommandType = CommandType.Text;
            sqladapter.SelectCommand.CommandText = "select * from UserConfig where Computer = @Computer order by Name";
            sqladapter.SelectCommand.Parameters.Add(new SqlParameter("@Computer", Computer));

            try
            {
                sqladapter.Fill(ret);

                return ret;
            }
            catch (SqlException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Replaces all of the user's settings: it deletes them first, then inserts one row per
        /// table row, each with a new GUID. The steps run in one transaction, so a failed insert
        /// leaves the user's settings as they were.
        /// </summary>
        public static void SaveUserConfig(Guid userGUID, DataTable posConfigTbl)
        {
            // should delete old configs
            SqlCommand cmdsave = new SqlCommand("delete UserConfig WHERE UserGUID = @UserGUID", (SqlConnection)GetConnection());
            cmdsave.CommandType = CommandType.Text;
            cmdsave.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
            
            SqlTransaction tran = cmdsave.Connection.BeginTransaction();
            cmdsave.Transaction = tran;
            try
            {
                cmdsave.ExecuteNonQuery();

                foreach(DataRow r in posConfigTbl.Rows)
                {
                    // The delete command is reused for each insert. Its parameters are cleared so
                    // that each insert binds only its own five values, with Computer, Name and
                    // Value taken from the row.
                    cmdsave.CommandText = "insert into UserConfig(GUID, UserGUID, Computer, Name, Value) select\t@GUID, @UserGUID, @Computer, @Name, @Value";

                    cmdsave.Parameters.Clear();
                    cmdsave.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                    cmdsave.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
                    cmdsave.Parameters.Add(new SqlParameter("@Computer", r["Computer"]));
                    cmdsave.Parameters.Add(new SqlParameter("@Name", r["Name"]));
                    cmdsave.Parameters.Add(new SqlParameter("@Value", r["Value"]));
                    cmdsave.ExecuteNonQuery();
                }
                tran.Commit();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                // Commit sets tran.Connection to null, so this rollback runs only when the commit
                // was not reached. That includes exceptions other than SqlException, which pass
                // through the finally block.
                if (tran.Connection != null)
                    tran.Rollback();
            }
        }

        /// <summary>
        /// Replaces the settings of one computer. It deletes every row whose Computer equals the
        /// argument, whatever its UserGUID, then inserts each given row with UserGUID set to
        /// Guid.Empty. Each inserted row takes Computer from its own column, not from the argument,
        /// so a row holding another Computer value is stored under that value.
        /// </summary>
        public static void SaveUserConfigConfig(String Computer, DataTable posConfigTbl)
        {
            // should delete old configs
            SqlCommand cmdsave = new SqlCommand("delete UserConfig WHERE Computer = @Computer", (SqlConnection)GetConnection());
            cmdsave.CommandType = CommandType.Text;
            cmdsave.Parameters.Add(new SqlParameter("@Computer", Computer));
            
            SqlTransaction tran = cmdsave.Connection.BeginTransaction();
            cmdsave.Transaction = tran;
            try
            {
                cmdsave.ExecuteNonQuery();

                foreach(DataRow r in posConfigTbl.Rows)
                {
                    cmdsave.CommandText = "insert into UserConfig(GUID, UserGUID, Computer, Name, Value) select\t@GUID, @UserGUID, @Computer, @Name, @Value";

                    cmdsave.Parameters.Clear();
                    cmdsave.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                    cmdsave.Parameters.Add(new SqlParameter("@UserGUID", System.Guid.Empty));
                    cmdsave.Parameters.Add(new SqlParameter("@Computer", r["Computer"]));
                    cmdsave.Parameters.Add(new SqlParameter("@Name", r["Name"]));
                    cmdsave.Parameters.Add(new SqlParameter("@Value", r["Value"]));
                    cmdsave.ExecuteNonQuery();
                }
                tran.Commit();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                // As in SaveUserConfig, this rollback runs only when the commit was not reached.
                if (tran.Connection != null)
                    tran.Rollback();
            }
        }

        /// <summary>
        /// Returns the first matching option parsed as an int, or 0 when there is no such row, the
        /// Value is null or the text does not parse. For example, Value "15" gives 15 and "abc"
        /// gives 0. Value is cast straight to string, so the column must hold text.
        /// </summary>
        public static int GetIntOption(DataTable posConfig, String OptionName)
        {
            int retval = 0;
            
            DataRow[] rows = posConfig.Select("Name= '" + OptionName + "'");
            if ((rows != null) && (rows.Length != 0) && !rows[0].IsNull("Value"))
                int.TryParse((string)rows[0]["Value"], out retval);
            
            return retval;
        }

        /// <summary>
        /// Unlike the int and GUID helpers, this one also accepts a null table. It returns null
        /// only when no usable row exists; text that does not parse gives DateTime.MinValue, not
        /// null.
        /// </summary>
        public static DateTime? GetDateOption(DataTable posConfig, String OptionName)
        {
            DateTime? retval = new DateTime?();
            if (posConfig != null)
            {
                DataRow[] rows = posConfig.Select("Name= '" + OptionName + "'");
                if (rows != null && rows.Length != 0 && !rows[0].IsNull("Value"))
                {
                    String strval = (string)rows[0]["Value"];
                    DateTime val = new DateTime();
                    DateTime.TryParse(strval, out val);
                    retval = val;
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns null when the option is missing or its Value is null, and Guid.Empty when the
        /// text is present but is not a GUID.
        /// </summary>
        public static Guid? GetGUIDOption2(DataTable posConfig, String OptionName)
        {
            Guid? retval = new Guid?();

            DataRow[] rows = posConfig.Select("Name= '" + OptionName + "'");
            if (rows != null && rows.Length != 0 && !rows[0].IsNull("Value"))
            {
                String strval = (string)rows[0]["Value"];
                Guid val = Guid.Empty;
                Guid.TryParse(strval, out val);
                retval = val;
            }

            return retval;
        }

        /// <summary>
        /// A null table, a missing row, a null Value and unparseable text all give Guid.Empty, so
        /// callers cannot tell these cases apart.
        /// </summary>
        public static Guid GetGUIDOption(DataTable posConfig, String OptionName)
        {
            if (posConfig == null) return Guid.Empty;
            Guid retval = Guid.Empty;

            DataRow[] rows = posConfig.Select("Name= '" + OptionName + "'");
            if (rows != null && rows.Length != 0 && !rows[0].IsNull("Value"))
                Guid.TryParse((string)rows[0]["Value"], out retval);
            
            return retval;
        }

	}
}
