/*
 * Reads and writes POS records and the users linked to each POS, and finds the POS that belongs to
 * the current machine. Card methods go through the POS table, the prcPOS_UpdateInsert procedure
 * and DbTools. The security methods read and toggle POSUser links one user at a time. The machine
 * lookup either queries POS for a pcSerialNum contained in a fingerprint string, or scans the
 * cached CashingData.m_POS table by the same rule or by GUID. The cached lookups return null when
 * that table is null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public class POSData : BaseClass
    {
        /// <summary>
        /// Maps the POS column names to the shared AccDbConst field constants.
        /// </summary>
        public class FieldNames
        {
            public static string GUID = AccDbConst.Fields.FldGUID
                , Number = AccDbConst.Fields.FldNumber
                , ParentGUID = AccDbConst.Fields.FldParentGUID
                , Name = AccDbConst.Fields.FldName
                , LatinName = AccDbConst.Fields.FldLatinName
                , Code = AccDbConst.Fields.FldCode
            ;            
        }
        #region Get
        /// <summary>
        /// Loads the whole POS table into a DataSet table named by AccDbConst.Tables.POS and
        /// returns it.
        /// </summary>
        public DataTable GetPOSList()
        {
            DataSet ds = new DataSet();
            SqlConnection cn = (SqlConnection)BaseClass.GetConnection();

            SqlDataAdapter Dad = new SqlDataAdapter("Select * from POS", cn);
            Dad.Fill(ds, AccDbConst.Tables.POS);
            return ds.Tables[0];
        }


        #endregion

        #region Update-Insert-Delete
        /// <summary>
        /// Sends every column of the row to the insert-or-update procedure inside a ReadCommitted
        /// transaction, from identity and naming fields to device and client fields. The row must
        /// hold each column named here, and its GUID column must contain a Guid, because that value
        /// is cast back for the return. On success the row's GUID is returned. On failure the
        /// transaction is rolled back and the exception is rethrown.
        /// </summary>
        public Guid UpdateInsertCard(DataRow r)
        {
            Guid result;

            SqlConnection cn = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcPOS_UpdateInsert, cn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
            cmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
            cmd.Parameters.Add(DbConst.Param.BranchGUID, SqlDbType.UniqueIdentifier).Value = r["BranchGUID"];
            // AddWithValue takes the SQL type from the value's .NET type, unlike the typed
            // parameters around it.
            cmd.Parameters.AddWithValue("@Options", r["Options"]);
            cmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
            cmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
            cmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
            cmd.Parameters.AddWithValue("@Type", r["Type"]);
            cmd.Parameters.AddWithValue("@State", r["State"]);
            cmd.Parameters.AddWithValue("@posserial", r["posserial"]);
            cmd.Parameters.AddWithValue("@pososversion", r["pososversion"]);
            cmd.Parameters.AddWithValue("@posmodelframework", r["posmodelframework"]);
            cmd.Parameters.AddWithValue("@presharedkey", r["presharedkey"]);
            cmd.Parameters.AddWithValue("@client_id", r["client_id"]);
            cmd.Parameters.AddWithValue("@client_secret", r["client_secret"]);
            cmd.Parameters.AddWithValue("@pcSerialNum", r["pcSerialNum"]);
            cmd.Parameters.AddWithValue("@pcMacAddress", r["pcMacAddress"]);
            cmd.Parameters.AddWithValue("@pcIPAddress", r["pcIPAddress"]);
            cmd.Parameters.AddWithValue("@pcName", r["pcName"]);

            SqlTransaction logTrans = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertPOS);
            cmd.Transaction = logTrans;

            try
            {
                cmd.ExecuteNonQuery();
                logTrans.Commit();
                result = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                logTrans.Rollback(AccDbConst.Trans.UpdateInsertPOS);
                result = Guid.Empty;
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Passes the POS table name and the GUID to DbTools.GetRec.
        /// </summary>
        public DataSet GetCard(Guid g)
        {
            return DbTools.GetRec(AccDbConst.Tables.POS, g);
        }

        /// <summary>
        /// Returns true once DbTools.DeleteRec finishes. Any exception is rethrown, not turned into
        /// false.
        /// </summary>
        public bool DeleteCard(Guid g)
        {
            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.POS, g);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion



        #region POS Security
        /// <summary>
        /// Returns all POSUser links of one POS. The adapter is disposed whether or not the fill
        /// succeeds.
        /// </summary>
        public static DataTable GetUsersOfPOS(Guid posGUID)
        {
            SqlConnection cn = (SqlConnection)BaseClass.GetConnection();

            string text = "select * from POSUser where POSGuid = @POSGuid  ";
            SqlDataAdapter adap = new SqlDataAdapter(text, cn);
            adap.SelectCommand.Parameters.Add("@POSGuid", SqlDbType.UniqueIdentifier).Value = posGUID;
            try
            {
                DataTable tbl = new DataTable("POSUser");
                adap.Fill(tbl);
                return tbl;
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                adap.Dispose();
            }
        }

        /// <summary>
        /// Makes the link between a user and a POS match chk. With chk true it inserts the pair
        /// only if it is absent; with chk false it deletes the pair only if it is present;
        /// otherwise nothing changes, so repeated calls are harmless. The groupguid argument is
        /// bound as the POS GUID.
        /// </summary>
        public static void SaveUserPOS(Guid userguid, Guid groupguid, bool chk)
        {
            SqlConnection cn = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand(@"
	SET NOCOUNT ON
	if NOT EXISTS (SELECT * FROM POSUser WHERE PosGUID = @PosGUID And UserGUID = @UserGUID ) And @Check = 1
	INSERT INTO POsUser(UserGUID,POSGUID)
		VALUES
		(
			@UserGUID ,
			@POSGUID			
		)
	else if EXISTS (SELECT * FROM POSUser WHERE POSGUID = @POSGUID And UserGUID = @UserGUID ) And @Check = 0
		DELETE FROM POSUser
			WHERE UserGUID = @UserGUID AND POSGUID = @POSGUID
", cn);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Add(DbConst.Param.UserGUID, SqlDbType.UniqueIdentifier).Value = userguid;
            cmd.Parameters.Add(DbConst.Param.POSGUID, SqlDbType.UniqueIdentifier).Value = groupguid;
            // Convert.ToInt32 turns the flag into 1 or 0 for the @Check comparisons in the batch.
            cmd.Parameters.Add(DbConst.Param.Check, SqlDbType.Bit).Value = Convert.ToInt32(chk);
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
        #endregion


        /// <summary>
        /// Returns POS rows whose pcSerialNum occurs inside the text formed by '%' followed by the
        /// fingerprint. A null fingerprint is sent as an empty string. Error 208 makes the method
        /// return null instead of throwing, so callers must handle null as well as an empty table.
        /// </summary>
        public static DataTable GetCurrPOSByPCFingerPrint(string pcFingerPrint)
        {
            SqlConnection cn = (SqlConnection)BaseClass.GetConnection();

            string text = "select * from POS where  CHARINDEX(pcSerialNum, '%' + @FingerPrint) > 0";
            SqlDataAdapter adap = new SqlDataAdapter(text, cn);
            adap.SelectCommand.Parameters.Add("@FingerPrint", SqlDbType.NVarChar).Value = pcFingerPrint ?? "";
            try
            {
                DataTable tbl = new DataTable("POSUser");
                adap.Fill(tbl);
                return tbl;
            }
            catch (SqlException ex)
            {
                if (ex.Number == 208)//Invalid object name
                    return null;
                else
                    throw ex;
            }
            finally
            {
                adap.Dispose();
            }
        }
        public static DataRow GetCurrPOSByPCFingerPrint_FromCash(string pcFingerPrint)
        {
            if (CashingData.m_POS == null)
                return null;

            // Empty serials are skipped because every string contains the empty string, so such a
            // row would match any fingerprint. The first matching row is returned.
            foreach (DataRow r in CashingData.m_POS.Rows)
                if ((string)r["PCSerialNum"] != "" && pcFingerPrint.Contains((string)r["PCSerialNum"]))
                    return r;

            return null;
        }
        public static DataRow GetCurrPOSByPOSGUID_FromCash(Guid posGUID)
        {
            if (CashingData.m_POS == null)
                return null;

            // Returns the first cached row whose GUID column equals posGUID, or null if no row
            // does.
            foreach (DataRow r in CashingData.m_POS.Rows)
                if ((Guid)r["GUID"] == posGUID)
                    return r;

            return null;
        }
    }
}
