/*
 * Stores named term lists as a header row in Terms plus ordered old-term/new-term pairs in
 * TermsDetail, and loads the list chosen in the options into CashingData.m_Terms. LoadTerms chains
 * the reads: the option gives a Number, GetTrimGUIDOfNumber turns it into the header GUID, and
 * GetTrimsOfGUID fetches that header's detail rows. The read methods swallow errors and return
 * null or Guid.Empty.
 */
using System;
using System.Data;
using Microsoft.Win32;

namespace DataAccess
{
	public class Terms:BaseClass
	{

		/// <summary>
		/// Saves the header and its details in one transaction: it updates the name if guid exists,
		/// otherwise inserts a new header, and then replaces all detail rows. Any exception rolls
		/// everything back and returns false.
		/// </summary>
		public static bool SaveTerm(Guid guid, string Name, DataTable detail)
		{
			System.Data.SqlClient.SqlConnection con = (System.Data.SqlClient.SqlConnection)GetConnection();
			System.Data.SqlClient.SqlTransaction tx = null;
			System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand("", con);

			try
			{
				tx = con.BeginTransaction();
				com.Transaction = tx;
				com.CommandText = "select GUID From Terms Where guid = @guid";
				com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@guid", guid));
				object GUID = com.ExecuteScalar();
				com.Parameters.Clear();

				if (GUID != null)
				{
					com.CommandText = "update Terms SET Name = @Name WHERE GUID = @guid";
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Name", Name));
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@guid", guid));
					com.ExecuteNonQuery();
				}
				else
				{
					com.Parameters.Clear();
					// A new header takes the next Number. If the highest Number is 4, the new one
					// gets 5; on an empty table MAX returns NULL, num stays 0 and the first header
					// gets 1.
					com.CommandText = "select Max(Number) From Terms";
					object Number = com.ExecuteScalar();
					int num = 0;
					if (Number != System.DBNull.Value)
					{
						num = (int)Number;
					}
					// This insert is positional, so the values must match the Terms column order
					// GUID, Number, Name.
					com.CommandText = "Insert Terms select @GUID, @Number, @Name";
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@guid", guid));
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Number", (num + 1)));
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Name", Name));
					com.ExecuteNonQuery();				
				}

				com.Parameters.Clear();
				// Old details are deleted rather than matched, so an empty detail table leaves the
				// header with no pairs.
				com.CommandText = "DELETE TermsDetail  Where ParentGuid = @guid";
				com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@guid", guid));
				com.ExecuteNonQuery();


				// Detail numbers restart at 1 and follow the DataTable's row order; a DBNull
				// OldTerm or NewTerm fails the string cast and rolls back the whole save.
				int index = 1;
				foreach(DataRow row in detail.Rows) 
				{
					com.Parameters.Clear();
					com.CommandText = "Insert into TermsDetail SELECT newID(), @guid, @Number, @OldTerm, @NewTerm";
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@guid", guid));
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Number", index++));
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@OldTerm", (string)row["OldTerm"]));
					com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@NewTerm", (string)row["NewTerm"]));
					com.ExecuteNonQuery();
				}

				tx.Commit();
				return true;
			}
			catch
			{
				if (tx != null)
				{
					// Rollback errors are ignored so that the method still reports false.
					try { tx.Rollback(); } catch {}
				}
				return false;
			}
		}

		public static DataTable GetTrimsList()
		{
			DataSet ds = new DataSet() ;
			System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM Terms ORDER BY Number", (System.Data.SqlClient.SqlConnection)GetConnection());
			try
			{
				da.Fill(ds);
				if (ds != null && ds.Tables.Count > 0)
				{
					return ds.Tables[0];
				}
			}
			catch
			{}

			return null;
		}

		public static Guid GetTrimGUIDOfNumber(int number)
		{
			System.Data.SqlClient.SqlConnection con = (System.Data.SqlClient.SqlConnection)GetConnection();
			System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand("", con);

			try
			{
				com.CommandText = "select GUID From Terms Where Number = @Number";
				com.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Number", number));
				object guid = com.ExecuteScalar();
				// When no row matches, ExecuteScalar returns null, which passes this check;
				// unboxing it then throws, and the catch returns Guid.Empty.
				if (guid != System.DBNull.Value)
				{
					return (Guid)guid;
				}
			}
			catch
			{}

			return Guid.Empty;
		}

		public static DataTable GetTrimsOfGUID(Guid parentGUID)
		{
            DataSet ds = new DataSet() ;
			System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter("SELECT * FROM TermsDetail WHERE ParentGUID = @ParentGUID " + " ORDER BY Number", (System.Data.SqlClient.SqlConnection)GetConnection());
			try
			{
				da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ParentGUID", parentGUID));
				da.Fill(ds);
				if (ds != null && ds.Tables.Count > 0)
				{
					return ds.Tables[0];
				}
			}
			catch
			{}

			return null;
		}

        /// <summary>
        /// Leaves CashingData.m_Terms untouched when the Term option is 0 or no header has that
        /// Number; otherwise it sets it to the detail table, or to null if the detail read fails.
        /// </summary>
        public static void LoadTerms()
        {
            int term = OptionsData.GetInt("Term");

            if (term == 0)
            {
                return;
            }

            Guid parentGUID = GetTrimGUIDOfNumber(term);

            if (parentGUID == Guid.Empty)
            {
                return;
            }

            CashingData.m_Terms = GetTrimsOfGUID(parentGUID);
        }
	}
}
