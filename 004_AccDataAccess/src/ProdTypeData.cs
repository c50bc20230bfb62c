/*
 * Saves a product type together with its outgoing and incoming bill types and their TypeField
 * rows, and also deletes and lists product types. UpdateInsertCard runs the product-type procedure
 * inside a named transaction. It then calls UpdateInsertBillTypeCard for each bill type on that
 * same transaction, rewrites the product type's own TypeField rows, and commits.
 * UpdateInsertBillTypeCard never commits; it rethrows errors so the caller's catch can roll
 * everything back. GetProdTypesReportSources_FromCash reads a cached table instead of querying the
 * database.
 */
using DataAccess;
using System;
using System.Data;
using System.Data.SqlClient;

namespace AccDataAccess
{
    public class ProdTypeData:BaseClass
    {
        /// <summary>
        /// The DataSet must hold the product-type row in the AccDbConst.Tables.ProdType table, the
        /// outgoing bill type at table 1, the incoming bill type at table 2, and the field list at
        /// table 3. The method returns the product type's GUID on success and Guid.Empty on any
        /// failure.
        /// </summary>
        public static Guid UpdateInsertCard(DataSet ds)
        {
            Guid result;
            DataRow rPT = ds.Tables[AccDbConst.Tables.ProdType].Rows[0];
            SqlConnection _Conn = (SqlConnection)GetConnection();
            SqlCommand _Cmd = new SqlCommand(AccDbConst.StoredProcedure.prcProdType_UpdateInsert, _Conn);
            _Cmd.CommandType = CommandType.StoredProcedure;
            _Cmd.Parameters.Add(new SqlParameter("@GUID", rPT["GUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@Number", rPT["Number"]));
            _Cmd.Parameters.Add(new SqlParameter("@Code", rPT["Code"]));
            _Cmd.Parameters.Add(new SqlParameter("@Name", rPT["Name"]));
            _Cmd.Parameters.Add(new SqlParameter("@LatinCode", rPT["LatinCode"]));
            _Cmd.Parameters.Add(new SqlParameter("@LatinName", rPT["LatinName"]));
            _Cmd.Parameters.Add(new SqlParameter("@GroupName", rPT["GroupName"]));
            _Cmd.Parameters.Add(new SqlParameter("@GroupLatinName", rPT["GroupLatinName"]));
            _Cmd.Parameters.Add(new SqlParameter("@Type", rPT["Type"]));
            _Cmd.Parameters.Add(new SqlParameter("@Options", rPT["Options"]));
            _Cmd.Parameters.Add(new SqlParameter("@OutBillTypeGUID", rPT["OutBillTypeGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@InBillTypeGUID", rPT["InBillTypeGUID"]));
            // The transaction name given here is passed again to Rollback in the catch.
            SqlTransaction tr = _Conn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBillType);
            _Cmd.Transaction = tr;
            try
            {
                _Cmd.ExecuteNonQuery();
                // These tables are read by position, so the DataSet's table order must match.
                DataRow OutBType = ds.Tables[1].Rows[0];
                DataRow InBType = ds.Tables[2].Rows[0];
                DataTable TypeFieldTbl = ds.Tables[3];
                UpdateInsertBillTypeCard(OutBType, TypeFieldTbl, tr);
                // Both bill types receive the same field list from table 3.
                UpdateInsertBillTypeCard(InBType, TypeFieldTbl, tr);
                // ---------------------------------------------------------Delete and Insert in TypeField Table
                _Cmd.Parameters.Clear();
                // The command is reused for plain SQL; its stored-procedure parameters were
                // cleared first so none of them are sent with the DELETE.
                _Cmd.CommandType = CommandType.Text;
                // Deleting before inserting replaces the type's field list rather than appending
                // to it, so saving twice leaves no duplicate rows.
                _Cmd.CommandText = "DELETE TypeField WHERE TypeGUID = @TypeGUID";
                _Cmd.Parameters.Add(new SqlParameter("@TypeGUID", rPT["GUID"]));
                _Cmd.ExecuteNonQuery();
                foreach (DataRow r in ds.Tables["TypeField"].Rows)
                {
                    // Each inserted row gets a fresh server-side GUID from NewID(), and TypeGUID
                    // links it to the product type.
                    _Cmd.CommandText = "INSERT INTO TypeField(GUID, Number, TypeGUID, Field, Name)" +
                        "SELECT NewID(), @Number, @TypeGUID, @Field, @Name";
                    // Parameters are cleared on every pass; otherwise the same names would be
                    // added to the command a second time.
                    _Cmd.Parameters.Clear();
                    _Cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
                    _Cmd.Parameters.Add(new SqlParameter("@TypeGUID", rPT["GUID"]));
                    _Cmd.Parameters.Add(new SqlParameter("@Field", r["Field"]));
                    _Cmd.Parameters.Add(new SqlParameter("@Name", r["Name"]));
                    _Cmd.ExecuteNonQuery();
                }
                // Commit runs only after the product type, both bill types and all field rows have
                // been written.
                tr.Commit();
                result = (Guid)rPT[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                // Rollback is tried only while the transaction still has a connection. The
                // exception is not rethrown, so callers learn of the failure only through
                // Guid.Empty.
                if (tr.Connection != null)
                    tr.Rollback(AccDbConst.Trans.UpdateInsertBillType);
                result = Guid.Empty;
            }

            return result;
        }

        /// <summary>
        /// Writes one bill type through prcBillType_UpdateInsert and then replaces its TypeField
        /// rows, all on the caller's transaction. It returns the row's GUID and leaves commit and
        /// rollback to the caller.
        /// </summary>
        public static Guid UpdateInsertBillTypeCard(DataRow BillTypeRow, DataTable TypeFieldTbl, SqlTransaction p_Trans)
        {
            Guid result;
            DataRow rBT = BillTypeRow;
            SqlConnection _Conn = (SqlConnection)GetConnection();
            SqlCommand _Cmd = new SqlCommand(AccDbConst.StoredProcedure.prcBillType_UpdateInsert, _Conn);
            _Cmd.CommandType = CommandType.StoredProcedure;
            _Cmd.Parameters.Add(new SqlParameter("@GUID", rBT["GUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@Number", rBT["Number"]));
            _Cmd.Parameters.Add(new SqlParameter("@Code", rBT["Code"]));
            _Cmd.Parameters.Add(new SqlParameter("@Name", rBT["Name"]));
            _Cmd.Parameters.Add(new SqlParameter("@LatinCode", rBT["LatinCode"]));
            _Cmd.Parameters.Add(new SqlParameter("@LatinName", rBT["LatinName"]));
            _Cmd.Parameters.Add(new SqlParameter("@GroupName", rBT["GroupName"]));
            _Cmd.Parameters.Add(new SqlParameter("@GroupLatinName", rBT["GroupLatinName"]));
            _Cmd.Parameters.Add(new SqlParameter("@Type", rBT["Type"]));
            _Cmd.Parameters.Add(new SqlParameter("@BillType", rBT["BillType"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefBillAccGUID", rBT["DefBillAccGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefDiscAccGUID", rBT["DefDiscAccGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefExtraAccGUID", rBT["DefExtraAccGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefCashAccGUID", rBT["DefCashAccGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefVatAccGUID", rBT["DefVatAccGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefCostAccGUID", rBT["DefCostAccGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefStockAccGUID", rBT["DefStockAccGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefPrice", rBT["DefPrice"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefCostPrice", rBT["DefCostPrice"])); 
            _Cmd.Parameters.Add(new SqlParameter("@DefStoreGUID", rBT["DefStoreGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefCostGUID", rBT["DefCostGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefCurrGUID", rBT["DefCurrGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@EntryOptions", rBT["EntryOptions"]));
            _Cmd.Parameters.Add(new SqlParameter("@PostOptions", rBT["PostOptions"]));
            _Cmd.Parameters.Add(new SqlParameter("@StyleOptions", rBT["StyleOptions"]));
            _Cmd.Parameters.Add(new SqlParameter("@ProfitOptions", rBT["ProfitOptions"]));
            _Cmd.Parameters.Add(new SqlParameter("@Options", rBT["Options"]));
            _Cmd.Parameters.Add(new SqlParameter("@FixToDate", rBT["FixToDate"]));
            _Cmd.Parameters.Add(new SqlParameter("@Line1Color", rBT["Line1Color"]));
            _Cmd.Parameters.Add(new SqlParameter("@Line2Color", rBT["Line2Color"])); 
            _Cmd.Parameters.Add(new SqlParameter("@VATPercent", rBT["VATPercent"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefBonusAccGUID", rBT["DefBonusAccGUID"]));
            _Cmd.Parameters.Add(new SqlParameter("@DefBonusContraAccGUID", rBT["DefBonusContraAccGUID"]));
            // A null PriceTypeGUID in the row is sent as Guid.Empty rather than as a database
            // null.
            _Cmd.Parameters.AddWithValue("@PriceTypeGUID", rBT.IsNull("PriceTypeGUID") ? Guid.Empty : (Guid)rBT["PriceTypeGUID"]);
            SqlTransaction tr = p_Trans;
            _Cmd.Transaction = tr;
            try
            {
                _Cmd.ExecuteNonQuery();
                // ---------------------------------------------------------Delete and Insert in TypeField Table
                _Cmd.Parameters.Clear();
                _Cmd.CommandType = CommandType.Text;
                _Cmd.CommandText = "DELETE TypeField WHERE TypeGUID = @TypeGUID";
                _Cmd.Parameters.Add(new SqlParameter("@TypeGUID", rBT["GUID"]));
                _Cmd.ExecuteNonQuery();
                // Each row of TypeFieldTbl becomes a TypeField row owned by this bill type's GUID.
                foreach (DataRow r in TypeFieldTbl.Rows)
                {
                    _Cmd.CommandText = "INSERT INTO TypeField(GUID, Number, TypeGUID, Field, Name)" +
                        "SELECT NewID(), @Number, @TypeGUID, @Field, @Name";
                    _Cmd.Parameters.Clear();
                    _Cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
                    _Cmd.Parameters.Add(new SqlParameter("@TypeGUID", rBT["GUID"]));
                    _Cmd.Parameters.Add(new SqlParameter("@Field", r["Field"]));
                    _Cmd.Parameters.Add(new SqlParameter("@Name", r["Name"]));
                    _Cmd.ExecuteNonQuery();
                }
                result = (Guid)rBT[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            { 
                string err = ex.Message;
                result = Guid.Empty;
                // Rethrowing lets UpdateInsertCard's catch roll back the shared transaction.
                throw ex;
                
            }

            return result;
        }
        /// <summary>
        /// Removes the ProdType record with this GUID through DbTools.DeleteRec. It returns true on
        /// success and lets any error propagate.
        /// </summary>
        public bool DeleteCard(Guid g)
        {
            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.ProdType, g);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

         /// <summary>
         /// Filters the cached product types with DataTable.Select, sorted by Number. An empty
         /// where string applies no filter and returns every cached row.
         /// </summary>
         public static DataRow[] GetProdTypesReportSources_FromCash(string where)
        {
            string w = "";
            if (where != "")
                w = where; 
            return CashingData.m_ProdType.Select(w, "Number");
        }

    }
}
