/*
 * Saves, loads and lists entry types. A save writes the entry type row and rebuilds its TypeField
 * rows inside one transaction, so the header and its field list commit together or not at all.
 * Listing methods return entry types in Number order, either from the database, filtered by the
 * current user's rights, or from a table cached in memory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public class EntryTypeData : BaseClass
    {
        #region UpdateInsertCard
        /// <summary>
        /// Upserts the first EntryType row through the stored procedure. It then deletes all
        /// TypeField rows of that type and inserts one row per entry of the TypeField table, each
        /// with a new GUID from NewID(). If the DataSet has no TypeField table, the null lookup
        /// throws inside the try, so the save rolls back and returns Guid.Empty.
        /// </summary>
        public static Guid UpdateInsertCard(DataSet ds)
        {
            Guid ret;

            DataRow drCurr = ds.Tables[AccDbConst.Tables.EntryType].Rows[0];

            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcEntryType_UpdateInsert, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@GUID", drCurr["GUID"]));
            cmd.Parameters.Add(new SqlParameter("@Number", drCurr["Number"]));
            cmd.Parameters.Add(new SqlParameter("@Code", drCurr["Code"]));
            cmd.Parameters.Add(new SqlParameter("@Name", drCurr["Name"]));
            cmd.Parameters.Add(new SqlParameter("@LatinCode", drCurr["LatinCode"]));
            cmd.Parameters.Add(new SqlParameter("@LatinName", drCurr["LatinName"]));
            cmd.Parameters.Add(new SqlParameter("@DefAccGUID", drCurr["DefAccGUID"]));
            cmd.Parameters.Add(new SqlParameter("@DefCurrGUID", drCurr["DefCurrGUID"]));
            cmd.Parameters.Add(new SqlParameter("@Options", drCurr["Options"]));
            cmd.Parameters.Add(new SqlParameter("@FixToDate", drCurr["FixToDate"]));
            cmd.Parameters.Add(new SqlParameter("@Line1Color", drCurr["Line1Color"]));
            cmd.Parameters.Add(new SqlParameter("@Line2Color", drCurr["Line2Color"]));

            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDepartment);
            cmd.Transaction = trans;

            try
            {
                cmd.ExecuteNonQuery();

                // The same command is reused for text SQL, so the procedure's parameters must be
                // cleared, and the command type switched, before the delete runs.
                cmd.Parameters.Clear();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "DELETE TypeField WHERE TypeGUID = @TypeGUID";
                cmd.Parameters.Add(new SqlParameter("@TypeGUID", drCurr["GUID"]));
                cmd.ExecuteNonQuery();

                foreach (DataRow r in ds.Tables["TypeField"].Rows)
                {
                    cmd.CommandText = "INSERT INTO TypeField(GUID, Number, TypeGUID, Field, Name)" +
                                      "SELECT NewID(), @Number, @TypeGUID, @Field, @Name";

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
                    cmd.Parameters.Add(new SqlParameter("@TypeGUID", drCurr["GUID"]));
                    cmd.Parameters.Add(new SqlParameter("@Field", r["Field"]));
                    cmd.Parameters.Add(new SqlParameter("@Name", r["Name"]));

                    cmd.ExecuteNonQuery();
                }

                trans.Commit();

                ret = (Guid)drCurr[DbConst.Fields.FldGUID];
            }
            catch (Exception e)
            {
                string x = e.Message;
                
                // Rollback is skipped when the transaction no longer has a connection, since it
                // would throw. Any failure returns Guid.Empty without rethrowing.
                if (trans.Connection != null)
                    trans.Rollback(DbConst.Trans.UpdateInsertDepartment);
                ret = Guid.Empty;

            }
            return ret;
        }

        #endregion
        public DataSet GetCard(Guid g)
        {
            DataSet ds = DbTools.GetRec(AccDbConst.Tables.EntryType, g);

            return ds;
        }
        public bool DeleteCard(Guid g)
        {

            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.EntryType, g);
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <param name="where">Where filter</param>
        public static DataTable GetEntryTypesReportSources(string where)
        {
            DataTable dt = new DataTable();
            SqlDataAdapter adapter = new SqlDataAdapter("", (SqlConnection)GetConnection());

            bool blnAdmin = GetCurrentUserInfo().m_Admin;
            bool blnAllRec = GetCurrentUserInfo().m_AllRec;

            // Admins and users with all-records rights see every entry type. Other users see only
            // rows whose SecFunc entry for them has bit 1 set: BrowseFlag 3 is kept, BrowseFlag 2
            // is dropped.
            if (blnAdmin || blnAllRec)
            {
                adapter.SelectCommand.CommandText = "select GUID, Name, LatinName from EntryType ";
            }
            else
            {
                adapter.SelectCommand.CommandText = "select e.GUID, Name, LatinName from EntryType as e ";

                adapter.SelectCommand.CommandText += "INNER JOIN SecFunc AS s ON s.GUID = e.GUID AND s.BrowseFlag & 1 <> 0 AND  s.UserGUID = @UserGUID ";
            }

            // where is appended as raw SQL after WHERE, so it must be a complete condition. An
            // empty string adds no filter.
            if (where != "")
            {
                adapter.SelectCommand.CommandText += "WHERE " + where;
            }

            adapter.SelectCommand.CommandText += " order by Number";

            if (!blnAdmin && !blnAllRec)
            {
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", GetCurrentUserInfo().m_Guid));
            }

            // Any failure while filling yields null instead of an exception, so callers must check
            // for null.
            try { adapter.Fill(dt); }
            catch { dt = null; }

            return dt;
        }
        /// <param name="where">Where filter</param>
        public static DataRow[] GetEntryTypesReportSources_FromCash(string where)
        {
            // The filter uses DataTable.Select expression syntax rather than SQL, and an empty
            // filter returns all cached rows sorted by Number.
            string selectStatement = "";
            if (where != "")
            {
                selectStatement = where;
            }
            return CashingData.m_EntryType.Select(selectStatement, "Number");
        }
    }
}
