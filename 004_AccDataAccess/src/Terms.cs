/*
 * Stores term lists, each a Terms row with ordered TermsDetail pairs of OldTerm and NewTerm.
 * SaveTerm writes a list and its pairs. The readers fetch all lists by Number, a list's GUID from
 * its Number, and a list's pairs; each one swallows errors and returns null or Guid.Empty instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public class Terms : BaseClass
    {
        /// <summary>
        /// Upserts the term list, then rewrites its detail rows numbered from 1. One transaction
        /// spans these steps, so a failure part way rolls them all back, and any error is
        /// reported only as false.
        /// </summary>
        public static bool SaveTerm(Guid guid, string Name, DataTable detail)
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlTransaction tx = null;
            SqlCommand cmd = new SqlCommand("", cn);
            try
            {
                tx = cn.BeginTransaction();
                cmd.Transaction = tx;
                cmd.CommandText = "select GUID From Terms Where guid = @guid";
                cmd.Parameters.Add(new SqlParameter("@guid", guid));
                // ExecuteScalar returns null when no row matches, which chooses insert over
                // update.
                object o = cmd.ExecuteScalar();

                cmd.Parameters.Clear();
                if (o != null)
                {
                    cmd.CommandText = "update Terms SET Name = @Name WHERE GUID = @guid";
                    cmd.Parameters.Add(new SqlParameter("@Name", Name));
                    cmd.Parameters.Add(new SqlParameter("@guid", guid));
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    cmd.Parameters.Clear();
                    // A new list takes the next Number after the current maximum: if 7 is the
                    // highest it gets 8. On an empty table MAX returns DBNull, so the first list
                    // gets 1.
                    cmd.CommandText = "select Max(Number) From Terms";
                    object o1 = cmd.ExecuteScalar();
                    int Number = 0;
                    if (o1 != DBNull.Value)
                        Number = (int)o1;
                    cmd.CommandText = "Insert Terms select @GUID, @Number, @Name";
                    cmd.Parameters.Add(new SqlParameter("@guid", guid));
                    cmd.Parameters.Add(new SqlParameter("@Number", Number+1));
                    cmd.Parameters.Add(new SqlParameter("@Name", Name));
                    cmd.ExecuteNonQuery();
                }
                // Old pairs are cleared before reinsertion so a save replaces the list rather than
                // appending to it. This runs whether the list was updated or inserted.
                cmd.Parameters.Clear();
                cmd.CommandText = "DELETE TermsDetail  Where ParentGuid = @guid";
                cmd.Parameters.Add(new SqlParameter("@guid", guid));
                cmd.ExecuteNonQuery();

                int i = 1;
                // Detail rows are numbered 1, 2, 3 … in DataTable order; a null OldTerm or NewTerm
                // is passed through to the database as NULL.
                foreach (DataRow r in detail.Rows)
                {
                    cmd.Parameters.Clear();
                    cmd.CommandText = "Insert into TermsDetail SELECT newID(), @guid, @Number, @OldTerm, @NewTerm";
                    cmd.Parameters.Add(new SqlParameter("@guid", guid));
                    cmd.Parameters.Add(new SqlParameter("@Number", i++));
                    cmd.Parameters.Add(new SqlParameter("@OldTerm", r["OldTerm"]));
                    cmd.Parameters.Add(new SqlParameter("@NewTerm", r["NewTerm"]));
                    cmd.ExecuteNonQuery();
                }

                tx.Commit();
                return true;
            }
            catch
            {
                // The rollback is itself guarded, so a failure there still ends in false rather
                // than an exception.
                if (tx != null)
                {
                    try { tx.Rollback(); } catch {}
                }
                return false;
            }

        }

        /// <summary>
        /// Returns all lists ordered by Number, or null if the query fails.
        /// </summary>
        public static DataTable GetTrimsList()
        {
            DataSet ds = new DataSet();

            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM Terms ORDER BY Number", (SqlConnection)GetConnection());
            try
            {
                da.Fill(ds);
                if (ds != null && ds.Tables.Count > 0)
                    return ds.Tables[0];
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Returns Guid.Empty when no list has that Number: ExecuteScalar returns null, the
        /// unboxing cast throws, and the empty catch falls through. If several lists share the
        /// Number, the first row returned wins.
        /// </summary>
        public static Guid GetTrimGUIDOfNumber(int number)
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand("", cn);
            try
            {
                cmd.CommandText = "select GUID From Terms Where Number = @Number";
                cmd.Parameters.Add(new SqlParameter("@Number", number));
                object o = cmd.ExecuteScalar();
                if (o != DBNull.Value)
                    return (Guid)o;
            }
            catch
            {
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns one list's pairs in saved order, an empty table when it has none, or null if the
        /// query fails.
        /// </summary>
        public static DataTable GetTrimsOfGUID(Guid parentGUID)
        {
            DataSet ds= new DataSet();

            SqlDataAdapter da = new SqlDataAdapter("SELECT * FROM TermsDetail WHERE ParentGUID = @ParentGUID  ORDER BY Number", (SqlConnection)GetConnection());
            try
            {
                da.SelectCommand.Parameters.Add(new SqlParameter("@ParentGUID", parentGUID));
                da.Fill(ds);

                if (ds != null && ds.Tables.Count > 0)
                    return ds.Tables[0];
            }
            catch
            {
            }
            return null;
        }
    }

}
