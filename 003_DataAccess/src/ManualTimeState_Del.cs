/*
 * Writes EmpDelTimeState records to SQL Server. One method passes a whole DataRow to an
 * update-or-insert stored procedure inside the caller's transaction, and the other marks one
 * record approved by setting its State to 1. Both act only when m_DataType is SQLServer; otherwise
 * they do nothing and return Guid.Empty or false.
 */
using System;
using DataAccess;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;

namespace DataAccess
{
    public class ManualTimeState_Del : BaseClass
    {
        //EmpDelTimeState_UpdateInsert

        public static Guid UpdateInsertEmpDelTimeStates(DataRow r, DbTransaction tr)
        {
            Guid result = Guid.Empty;
            if ( m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cm = new SqlCommand(DbConst.StoredProcedure.prcEmpDelTimeState_UpdateInsert, (SqlConnection)GetConnection());
                cm.CommandType = CommandType.StoredProcedure;
                // tr must belong to the connection that GetConnection returns, because SqlCommand
                // will not execute with a transaction from a different connection.
                cm.Transaction = (SqlTransaction)tr;
                // This is read outside the try, so a DBNull or non-Guid value here throws
                // InvalidCastException to the caller instead of returning Guid.Empty.
                Guid UpdateGUID = (Guid)r[DbConst.Fields.FldGUID];
                cm.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = UpdateGUID;
                cm.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
                cm.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = r[DbConst.Fields.FldType];
                cm.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldEmpGUID];
                cm.Parameters.Add(DbConst.Param.TimeStateGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldTimeStateGUID];
                cm.Parameters.Add(DbConst.Param.StartDate, SqlDbType.DateTime).Value = r[DbConst.Fields.FldStartDate];
                cm.Parameters.Add(DbConst.Param.EndDate, SqlDbType.DateTime).Value = r[DbConst.Fields.FldEndDate];
                cm.Parameters.Add("@StartTime", SqlDbType.DateTime).Value = r[DbConst.Fields.FldStartTime];
                cm.Parameters.Add("@EndTime", SqlDbType.DateTime).Value = r[DbConst.Fields.FldEndTime];
                cm.Parameters.Add("@InSpecificDays", SqlDbType.Bit).Value = r["InSpecificDays"];
                cm.Parameters.Add("@InDays", SqlDbType.VarChar).Value = r["InDays"];
                cm.Parameters.Add("@EnteredUserGUID", SqlDbType.UniqueIdentifier).Value = r["EnteredUserGUID"];
                cm.Parameters.Add("@ApprovedUserGUID", SqlDbType.UniqueIdentifier).Value = r["ApprovedUserGUID"];
                cm.Parameters.Add("@Flag", SqlDbType.BigInt).Value = r["Flag"];
                cm.Parameters.Add(DbConst.Param.Notes, SqlDbType.VarChar).Value = r[DbConst.Fields.FldNotes];
                cm.Parameters.Add("@State", SqlDbType.Int).Value = r["State"];
                cm.Parameters.Add("@ForAllEmp", SqlDbType.Bit).Value = r["ForAllEmp"];
                cm.Parameters.Add("@ForDepGUID", SqlDbType.UniqueIdentifier).Value = r["ForDepGUID"];
                cm.Parameters.Add("@ForAttSysGUID", SqlDbType.UniqueIdentifier).Value = r["ForAttSysGUID"];
                cm.Parameters.Add("@ForCalcTemplateGUID", SqlDbType.UniqueIdentifier).Value = r["ForCalcTemplateGUID"];
                cm.Parameters.Add("@ForClass1", SqlDbType.VarChar).Value = r["ForClass1"];
                cm.Parameters.Add("@ForClass2", SqlDbType.VarChar).Value = r["ForClass2"];
                try
                {
                    cm.ExecuteNonQuery();
                    result = UpdateGUID;              
                }
                catch (SqlException)
                {
                    return Guid.Empty;
                }
                finally
                {
                    cm.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Runs outside any transaction and returns true once the UPDATE executes, even if no row
        /// has that GUID, because the affected-row count is not checked; SQL errors propagate to
        /// the caller.
        /// </summary>
        public static bool ApproveEmpDelTimeState(Guid timestateGUID)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand cm =new SqlCommand("",(SqlConnection)GetConnection());
                cm.CommandType = CommandType.Text;
                cm.CommandText = "UPDATE EmpDelTimeState Set State = 1 WHERE GUID = @GUID";
                cm.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = timestateGUID;
                cm.ExecuteNonQuery();
                return true;
            }
            return false;
        }
    
    }
}
