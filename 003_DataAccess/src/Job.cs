/*
 * Writes the rows of a job DataTable back to the database. SaveJob walks every row: rows that are
 * not deleted go to UpdateInsertJob, which calls a stored procedure that updates or inserts by
 * GUID, and deleted rows are removed by their original GUID through DbTools.DeleteRec. Both paths
 * use the shared connection from BaseClass.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
	/// <summary>
	/// Summary description for Job.
	/// </summary>
	public class Job : BaseClass
	{		

        #region Public:-
		/// <summary>
		///     Delete,Update and Insert a Job to the database.      
		/// </summary>
            #endregion


		public static void SaveJob(DataTable job )
		{	
			try
			{
				foreach (DataRow r in job.Rows)
				{
					// Unchanged rows are sent too, so every non-deleted row is written, not only
					// the modified ones.
					if (r.RowState != DataRowState.Deleted)									
						UpdateInsertJob(r);	
					// Delete Scenario.
					if ( r.RowState == DataRowState.Deleted && r.HasVersion(DataRowVersion.Original))
					{
						// A deleted row only exposes its Original version, so the key is read from
						// there; a row added and then deleted has no Original version and is
						// skipped.
						Guid GUID = (Guid)r["GUID" ,DataRowVersion.Original];
						DbTools.DeleteRec(DbConst.Tables.Job , GUID);						
					}
				}		
			}
			catch (SqlException ex)
			{	
				throw ex;
			}
		}

		public static void UpdateInsertJob(DataRow r)
		{
            // Only SQL Server is handled; on any other database type the row is silently not
            // saved.
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection cnn = (SqlConnection) GetConnection();
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcJob_UpdateInsert , cnn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(DbConst.Param.GUID , SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
                cmd.Parameters.Add(DbConst.Param.Name , SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
                cmd.Parameters.Add(DbConst.Param.LatinName , SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
                cmd.Parameters.Add(DbConst.Param.Code , SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
                // The column values are passed as they are, so a DBNull in the row is sent to the
                // procedure as SQL NULL.
                cmd.Parameters.Add(DbConst.Param.Number , SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
		}

        #region Constructors:-
        #region Public:-
		/// <summary>
		///     Creates a new instance of the Job class.
		/// </summary>
        #endregion
		public Job()
		{
		}
        #endregion
	}		
}	
