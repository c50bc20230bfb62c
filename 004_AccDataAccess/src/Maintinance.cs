/*
 * Runs two stored procedures that recalculate stock quantities and cost prices. Each call passes
 * the current user's GUID, flag, admin and all-records values, the current branch GUID and the
 * caller's filter GUIDs. Both methods return true once ExecuteNonQuery finishes, and any database
 * exception reaches the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public class Maintinance : BaseClass
    {
        public static bool prcMaintenance_ReCalcStockQty(Guid matGUID, Guid groupGUID, Guid StoreGUID)
        {
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcMaintenance_ReCalcStockQty,
                                             (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.StoredProcedure;
            // A timeout of 0 lets the command run without a time limit, since a full recalculation
            // may take longer than the default 30 seconds.
            cmd.CommandTimeout = 0;
            cmd.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = BaseClass.GetCurrentUserInfo().m_Guid;
            cmd.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            cmd.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_Admin;
            cmd.Parameters.Add("@AllRec", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
            // The branch comes from BaseClass.CurrentBranchGUID rather than a parameter, so
            // callers must set the current branch before calling.
            cmd.Parameters.Add(new SqlParameter("@BranchGUID", BaseClass.CurrentBranchGUID));
            cmd.Parameters.Add(new SqlParameter("@MatGUID", matGUID));
            cmd.Parameters.Add(new SqlParameter("@GroupGUID", groupGUID));
            cmd.Parameters.Add(new SqlParameter("@StoreGUID", StoreGUID));

            cmd.ExecuteNonQuery();
            // The result does not reflect how many rows the procedure changed; failures surface
            // only as exceptions.
            return true;
        }

        /// <summary>
        /// Same parameter set as the stock recalculation but without a store filter.
        /// </summary>
        public static bool prcMaintenance_ReCalcCostPrice(Guid matGUID, Guid groupGUID)
        {
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcMaintenance_ReCalcCostPrice,
                                             (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = 0;
            cmd.Parameters.Add("@UserGUID", SqlDbType.UniqueIdentifier).Value = BaseClass.GetCurrentUserInfo().m_Guid;
            cmd.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;
            cmd.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_Admin;
            cmd.Parameters.Add("@AllRec", SqlDbType.Bit).Value = BaseClass.GetCurrentUserInfo().m_AllRec;
            cmd.Parameters.Add(new SqlParameter("@BranchGUID", BaseClass.CurrentBranchGUID));
            cmd.Parameters.Add(new SqlParameter("@MatGUID", matGUID));
            cmd.Parameters.Add(new SqlParameter("@GroupGUID", groupGUID));

            cmd.ExecuteNonQuery();
            return true;
        }
    }
}
