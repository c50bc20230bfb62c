using System;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class Maintenance : BaseClass
    {

        /// <summary>
        /// Runs the duplicate-attendance cleanup procedure inside a named read-committed
        /// transaction. Any error is rolled back and the method returns false.
        /// </summary>
        public static bool prcMaintenance_DelRepeatedEmpAttSys()
        {
            SqlConnection cnn = (SqlConnection)DataAccess.BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand("prcMaintenance_DelRepeatedEmpAttSys", cnn);
            cmd.CommandType = CommandType.StoredProcedure;
            SqlTransaction trans = cnn.BeginTransaction(IsolationLevel.ReadCommitted, DataAccess.DbConst.Trans.UpdateInsertJobs);
            cmd.Transaction = trans;
            try
            {
                cmd.ExecuteNonQuery();
                trans.Commit();
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                // The rollback uses the same name given to BeginTransaction.
                trans.Rollback(DataAccess.DbConst.Trans.UpdateInsertJobs);
                return false;
            }
            return true;
        }  
    }
}
