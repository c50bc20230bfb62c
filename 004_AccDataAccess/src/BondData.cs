/*
 * Saves, reloads and deletes a bond together with the accounting entry generated for it, using
 * ADO.NET against SQL Server. A bond is stored as a Bond row, one Entry header with its
 * EntryDetail lines, an EntryRelation row linking the entry to the bond, and BillPay and
 * EntryItemDet rows. InsertBond, UpdateBond and DeleteBond each open one transaction and pass that
 * connection and transaction down to the per-table helpers, so all their writes commit or roll
 * back together. Updating deletes the bond's dependent rows and reinserts them from the supplied
 * DataSet, keeping the stored entry number. GetBond builds a DataSet of the same shape for
 * editing, and the lookup helpers follow EntryRelation between an entry and its parent bond or
 * bill.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using DataAccess;
namespace AccDataAccess
{
    /// <summary>
    /// Every method is static. Connections come from GetConnection in BaseClass, and the writers
    /// run on the caller's connection and transaction rather than opening their own.
    /// </summary>
    public class BondData : BaseClass
    {
        #region InsertBond
        /// <summary>
        /// Expects tables 0 (bond row), 1 (entry row), 2 (entry lines), plus tables named BillPay
        /// and EntryItemDet; only the first row of tables 0 and 1 is used. Writes the bond header,
        /// entry header, relation, lines, payments and item details in that order inside one
        /// ReadCommitted transaction. Any exception rolls the transaction back and is rethrown.
        /// Returns the GUID taken from the bond row.
        /// </summary>
        public static Guid InsertBond(DataSet ds)
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            // Rollback below uses this same transaction name. Every helper receives this
            // connection and transaction, so their commands enlist in it.
            SqlTransaction trEntry = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertEntry);
            
            Guid EntryGuid = Guid.Empty;
            Guid bondGuid = Guid.Empty;
            try
            {
                DataRow rBond = ds.Tables[0].Rows[0];
                DataRow rEntry = ds.Tables[1].Rows[0];

                // EntryGuid holds the bond row's GUID, which is what InsertBond returns. bondGuid
                // on the next call holds the entry row's GUID.
                EntryGuid = UpdateInsertBondHeader(rBond, cn, trEntry); // Bond Header

                bondGuid = UpdateInsertEntryHeader(rEntry, cn, trEntry);

                // The bond GUID goes in first, as the parent, and the entry GUID second. Each
                // entry line in table 2 carries its own ParentGUID column, so the GUID passed to
                // InsertEntryDetail is not written.
                InsertEntryRelation(EntryGuid, bondGuid, cn, trEntry);
                InsertEntryDetail(bondGuid, ds.Tables[2], cn, trEntry);
                InsertBillPay(ds.Tables["BillPay"], cn, trEntry);
                InsertEntryItemDet(ds.Tables["EntryItemDet"], cn, trEntry);
                // Reached only if no helper threw, so all the rows become visible together.
                trEntry.Commit();
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                trEntry.Rollback(AccDbConst.Trans.UpdateInsertEntry);
                EntryGuid = Guid.Empty;
                throw ex;
            }
            finally
            {
                trEntry.Dispose();
            }
            
            return EntryGuid;
        }
        #endregion

        #region UpdateBond
        /// <summary>
        /// Rebuilds a stored bond from a DataSet laid out as InsertBond expects. It first reads the
        /// old entry number. Then, in one transaction, it deletes the old payments, item details,
        /// relation, lines and entry, and reinserts everything. Returns the bond GUID, or rethrows
        /// after rolling back.
        /// </summary>
        public static Guid UpdateBond(DataSet ds)
        {

            DataRow rBond = ds.Tables[0].Rows[0];
            DataRow rEntry = ds.Tables[1].Rows[0];

            Guid BondGUID = (Guid)rBond["GUID"];
            // Looked up on its own command before the transaction starts. Guid.Empty comes back
            // when no entry is linked to the bond.
            Guid EntryGUID = GetEntryGuidOfBond(BondGUID);
            
            // if Last Entry Updated, Change Entry Number to Old Number
            int Number = 0;
            // Whatever number the caller put in rEntry is overwritten with the stored one. With no
            // stored entry row, the number becomes 0.
            DataSet ds2 = DbTools.GetRec("Entry", EntryGUID);
            if (ds2 != null && ds2.Tables.Count > 0 && ds2.Tables[0].Rows.Count > 0)
                Number = (int)ds2.Tables[0].Rows[0]["Number"];
            rEntry["Number"] = Number;
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlTransaction trEntry = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertEntry);
            
            Guid bGUID = Guid.Empty;
            Guid eGUID = Guid.Empty;
            try
            {
                // Bill payments must go first. They are found through a join to EntryDetail on the
                // entry GUID, so once DeleteEntriesOfBond removes the lines, that join would match
                // nothing and the payments would remain.
                DeleteBillPaysOfEntry(EntryGUID, cn, trEntry);
                // Item details are keyed by the bond GUID, not the entry GUID, which matches how
                // GetBond reads them back.
                DeleteEntryItemDet(BondGUID, cn, trEntry);
                DeleteEntriesOfBond(BondGUID, cn, trEntry);

                bGUID = UpdateInsertBondHeader(rBond, cn, trEntry); // Bond Header

                eGUID = UpdateInsertEntryHeader(rEntry, cn, trEntry);

                // bGUID is the bond and eGUID the entry, in the order InsertEntryRelation takes
                // them.
                InsertEntryRelation(bGUID, eGUID, cn, trEntry);
                InsertEntryDetail(eGUID, ds.Tables[2], cn, trEntry);
                InsertBillPay(ds.Tables["BillPay"], cn, trEntry);
                InsertEntryItemDet(ds.Tables["EntryItemDet"], cn, trEntry);
                trEntry.Commit();
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                trEntry.Rollback(AccDbConst.Trans.UpdateInsertEntry);
                bGUID = Guid.Empty;
                throw ex;
            }
            finally
            {
                
                trEntry.Dispose();
            }
            
            return bGUID;
        }
        #endregion

        #region Update & Insert
        /// <summary>
        /// Passes the Entry columns of the row to the update-or-insert stored procedure on the
        /// caller's transaction. It returns the row's own GUID and reads nothing back from the
        /// procedure. An execution error is rethrown so the caller can roll back. A column missing
        /// from r throws ArgumentException before the command runs.
        /// </summary>
        public static Guid UpdateInsertEntryHeader(DataRow r, DbConnection cn, DbTransaction trans)
        {
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcEntry_UpdateInsert, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.StoredProcedure
            };
            _ = cmd.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
            _ = cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
            _ = cmd.Parameters.Add(new SqlParameter("@TypeGUID", r["TypeGUID"]));
            _ = cmd.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
            _ = cmd.Parameters.Add(new SqlParameter("@Type", r["Type"]));
            _ = cmd.Parameters.Add(new SqlParameter("@Date", r["Date"]));
            _ = cmd.Parameters.Add(new SqlParameter("@Debit", r["Debit"]));
            _ = cmd.Parameters.Add(new SqlParameter("@Credit", r["Credit"]));
            _ = cmd.Parameters.Add(new SqlParameter("@CostGUID", r["CostGUID"]));
            _ = cmd.Parameters.Add(new SqlParameter("@CurrencyGUID", r["CurrencyGUID"]));
            _ = cmd.Parameters.Add(new SqlParameter("@CurrencyVal", r["CurrencyVal"]));
            _ = cmd.Parameters.Add(new SqlParameter("@UserGUID", r["UserGUID"]));
            _ = cmd.Parameters.Add(new SqlParameter("@Printed", r["Printed"]));
            _ = cmd.Parameters.AddWithValue("@BranchGUID", r["BranchGUID"]);

            Guid g;
            try
            {
                _ = cmd.ExecuteNonQuery();
                g = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                g = Guid.Empty;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            return g;
        }
        /// <summary>
        /// Same pattern as UpdateInsertEntryHeader, but for the Bond row. The bond's header values
        /// go to the bond stored procedure on the caller's transaction, the row's GUID is returned,
        /// and errors are rethrown.
        /// </summary>
        public static Guid UpdateInsertBondHeader(DataRow r, DbConnection cn, DbTransaction trans)
        {
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcBond_UpdateInsert, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.StoredProcedure
            };
            _ = cmd.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
            _ = cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
            _ = cmd.Parameters.Add(new SqlParameter("@TypeGUID", r["TypeGUID"]));
            _ = cmd.Parameters.Add(new SqlParameter("@AccountGUID", r["AccountGUID"]));
            _ = cmd.Parameters.Add(new SqlParameter("@Date", r["Date"]));
            _ = cmd.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
            _ = cmd.Parameters.Add(new SqlParameter("@CostGUID", r["CostGUID"]));
            _ = cmd.Parameters.Add(new SqlParameter("@CurrencyGUID", r["CurrencyGUID"]));
            _ = cmd.Parameters.Add(new SqlParameter("@CurrencyVal", r["CurrencyVal"]));
            _ = cmd.Parameters.Add(new SqlParameter("@UserGUID", r["UserGUID"]));
            _ = cmd.Parameters.AddWithValue("@BranchGUID", r["BranchGUID"]);
            Guid g;
            try
            {
                _ = cmd.ExecuteNonQuery();
                g = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                g = Guid.Empty;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            return g;
        }
        /// <summary>
        /// Inserts one EntryRelation row holding a new id, the entry, the bond as parent, a
        /// constant 1, and the bond's Number fetched by a subquery. The subquery sees the bond
        /// header written earlier in the same transaction; if no bond row matches, it yields NULL.
        /// Unlike the other writers, this one does not rethrow: an error makes it return false.
        /// </summary>
        public static bool InsertEntryRelation(Guid bondGUID, Guid entryGUID, DbConnection cn, DbTransaction trans)
        {
            string strprcEntryRelation_Insert = "Insert Into EntryRelation " +
                "SELECT newid(), @EntryGUID, @ParentGUID, 1, (SELECT Number FROM Bond WHERE GUID = @BondGUID)";
            SqlCommand cmd = new SqlCommand(strprcEntryRelation_Insert, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.Text
            };
            // ParentGUID and BondGUID carry the same bond GUID. The second copy feeds the Number
            // subquery.
            _ = cmd.Parameters.Add("EntryGUID", SqlDbType.UniqueIdentifier).Value = entryGUID;
            _ = cmd.Parameters.Add("ParentGUID", SqlDbType.UniqueIdentifier).Value = bondGUID;
            _ = cmd.Parameters.Add("BondGUID", SqlDbType.UniqueIdentifier).Value = bondGUID;

            try
            {
                _ = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                return false;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }
        /// <summary>
        /// Runs the detail insert procedure once per row of t, reusing one command. The parentGUID
        /// argument is not used; each line's own ParentGUID column decides which entry it belongs
        /// to. An empty table inserts nothing and still returns true, and any execution error is
        /// rethrown.
        /// </summary>
        public static bool InsertEntryDetail(Guid parentGUID, DataTable t, DbConnection cn, DbTransaction trans)
        {
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcEntryDetail_Insert, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.StoredProcedure
            };
            foreach (DataRow r in t.Rows)
            {
                // The same SqlCommand is reused for every row, so the previous row's parameters
                // must be cleared. Otherwise each row would stack another full set onto the
                // command.
                cmd.Parameters.Clear();
                _ = cmd.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
                _ = cmd.Parameters.Add(new SqlParameter("@Number", r["Number"]));
                //this is Entry GUID
                _ = cmd.Parameters.Add(new SqlParameter("@ParentGUID", r["ParentGUID"]));
                _ = cmd.Parameters.Add(new SqlParameter("@AccountGUID", r["AccountGUID"]));
                _ = cmd.Parameters.Add(new SqlParameter("@ContraAccGUID", r["ContraAccGUID"]));
                _ = cmd.Parameters.Add(new SqlParameter("@Debit", r["Debit"]));
                _ = cmd.Parameters.Add(new SqlParameter("@Credit", r["Credit"]));
                _ = cmd.Parameters.Add(new SqlParameter("@CostGUID", r["CostGUID"]));
                _ = cmd.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
                _ = cmd.Parameters.Add(new SqlParameter("@CurrencyGUID", r["CurrencyGUID"]));
                _ = cmd.Parameters.Add(new SqlParameter("@CurrencyVal", r["CurrencyVal"]));


                try
                {
                    _ = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    _ = ex.Message;
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Inserts one BillPay row per row of t, each with a new id, linking a bill to an entry
        /// line by EntryDetailGUID with the paid value and notes. Callers run it after
        /// InsertEntryDetail, so the referenced lines already exist in the transaction.
        /// DeleteBillPaysOfEntry later finds these rows through that same line link.
        /// </summary>
        public static bool InsertBillPay(DataTable t, DbConnection cn, DbTransaction trans)
        {
            string strBillPay = "INSERT INTO BillPay SELECT NewID(), @BillGUID, @EntryDetailGUID, @Value, @Notes";
            SqlCommand cmd = new SqlCommand(strBillPay, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.Text
            };
            foreach (DataRow r in t.Rows)
            {
                cmd.Parameters.Clear();
                _ = cmd.Parameters.Add(new SqlParameter("@BillGUID", r["BillGUID"]));
                _ = cmd.Parameters.Add(new SqlParameter("@EntryDetailGUID", r["EntryDetailGUID"]));
                _ = cmd.Parameters.Add(new SqlParameter("@Value", r["Value"]));
                _ = cmd.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));

                try
                {
                    _ = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    _ = ex.Message;
                    throw ex;
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Inserts item-detail rows with new ids, skipping any row whose Value or Qty is zero, so
        /// only rows with both amounts set are stored.
        /// </summary>
        public static bool InsertEntryItemDet(DataTable t, DbConnection cn, DbTransaction trans)
        {
            string strEntryItemDet = "INSERT INTO EntryItemDet SELECT " +
                "NewID(), @AccGUID, @EntryGUID, @ItemGUID, @Value, @Qty, @Notes";
            SqlCommand cmd = new SqlCommand(strEntryItemDet, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.Text
            };
            foreach (DataRow r in t.Rows)
            {
                // These direct casts require both columns to hold doubles. A DBNull or another
                // type throws InvalidCastException, which propagates to the caller and rolls the
                // transaction back. Example: Value 150.0 with Qty 0 is skipped, while 150.0 with
                // 2.0 is inserted.
                double value = (double)r["Value"];
                double Qty = (double)r["Qty"];
                if (value != 0 && Qty != 0)
                {
                    cmd.Parameters.Clear();
                    _ = cmd.Parameters.Add(new SqlParameter("@AccGUID", r["AccGUID"]));
                    // The row supplies this value. DeleteEntryItemDet and GetBond look these rows
                    // up by the bond GUID, so that is the key they will match.
                    _ = cmd.Parameters.Add(new SqlParameter("@EntryGUID", r["EntryGUID"]));
                    _ = cmd.Parameters.Add(new SqlParameter("@ItemGUID", r["ItemGUID"]));
                    _ = cmd.Parameters.Add(new SqlParameter("@Value", r["Value"]));
                    _ = cmd.Parameters.Add(new SqlParameter("@Qty", r["Qty"]));
                    _ = cmd.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));

                    try
                    {
                        _ = cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        _ = ex.Message;
                        throw ex;
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                }
            }
            return true;
        }
        #endregion

        #region DeleteBond
        /// <summary>
        /// Deletes the bill payments, item details, the entry and its lines, then the relation,
        /// then the bond, in one transaction.
        /// </summary>
        public static bool DeleteBond(Guid guid)
        {

            // Looked up before the transaction opens. When no entry is linked, entryGUID is
            // Guid.Empty.
            Guid entryGUID = GetEntryGuidOfBond(guid);

            SqlConnection cn = (SqlConnection)GetConnection();
            
            SqlTransaction trDelete = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertEntry);
            string strDelete = "Delete Bond Where GUID = @GUID";
            SqlCommand cmdDelete = new SqlCommand(strDelete, cn, trDelete)
            {
                CommandType = CommandType.Text
            };
            cmdDelete.Parameters.Clear();
            _ = cmdDelete.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = guid;
            try
            {
                // All calls return true or throw, so the bond delete and the commit depend only
                // on no exception being raised.
                if (DeleteBillPaysOfEntry(entryGUID, cn, trDelete) && DeleteEntryItemDet(guid, cn, trDelete)
                    && DeleteEntry(entryGUID, cn, trDelete) && DeleteBondRelationWithEntry(guid, cn, trDelete))
                {
                    _ = cmdDelete.ExecuteNonQuery();
                    trDelete.Commit();
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                trDelete.Rollback(AccDbConst.Trans.UpdateInsertEntry);
                throw ex;
            }
            finally
            {
                trDelete.Dispose();
                cmdDelete.Dispose();
            }

            // Reaching here means the chain completed and committed. Any exception was rethrown
            // after rollback, so false is never returned.
            return true;
        }
        #endregion

        #region DeleteBondRelationWithEntry
        /// <summary>
        /// Removes every EntryRelation row whose ParentGUID is the given GUID, so any other entry
        /// recorded under the same parent is unlinked too.
        /// </summary>
        public static bool DeleteBondRelationWithEntry(Guid guid, DbConnection cn, DbTransaction trans)
        {
            string strprcEntryRelation_Delete = "Delete EntryRelation Where ParentGUID = @GUID";
            SqlCommand cmd = new SqlCommand(strprcEntryRelation_Delete, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.Text
            };
            cmd.Parameters.Clear();
            _ = cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = guid;
            try
            {
                _ = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }
        #endregion

        
        #region GetBond
        /// <summary>
        /// Builds the editing DataSet for one bond by filling five tables in order: Bond (with the
        /// user's login name), EntryDetail, BillPay, Account and EntryItemDet. All five queries
        /// share one adapter and one command on a connection from GetConnection. Because of that,
        /// what each fill leaves in the parameter collection matters for the next fill.
        /// </summary>
        public static DataSet GetBond(Guid g)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand("", (SqlConnection)DataAccess.BaseClass.GetConnection());
            // The LEFT JOIN keeps the bond even when its user row is missing; UserName is then
            // null.
            da.SelectCommand.CommandText = @"
SELECT b.*, u.LoginName as UserName
FROM 
    Bond as b
    LEFT JOIN Users as u on u.GUID = b.UserGUID
WHERE b.GUID = @g
";
            da.SelectCommand.Parameters.Clear();
            da.SelectCommand.Parameters.Add(new SqlParameter("@g", g));
            da.SelectCommand.CommandType = CommandType.Text;
            da.Fill(ds, "Bond");

            da.SelectCommand.CommandText = "SELECT ";
            da.SelectCommand.CommandText += "ac.Name AS AccName, cac.Name As ContraAccName, co.Name AS CostName, cu.Name AS CurName, ";
            da.SelectCommand.CommandText += "ac.LatinName AS AccLatinName, cac.LatinName As ContraAccLatinName, co.LatinName AS CostLatinName, cu.LatinName AS CurLatinName, ";
            da.SelectCommand.CommandText += "ac.Code AS AccCode, cac.Code As ContraAccCode, co.Code AS CostCode, cu.Code AS CurCode, ";
            // Adds the names, Latin names and codes of the account, contra account, cost center
            // and currency for display. Only the account is an inner join, so a line whose account
            // is missing is dropped, while the other three lookups may be null.
            da.SelectCommand.CommandText += "d.* FROM EntryDetail d  ";
            da.SelectCommand.CommandText += "INNER JOIN Entry as e on e.GUID =  d.ParentGUID  ";
            da.SelectCommand.CommandText += "INNER JOIN EntryRelation as er on er.EntryGUID =  e.GUID  ";
            da.SelectCommand.CommandText += "INNER JOIN Bond as b on er.ParentGUID =  b.GUID  ";
            da.SelectCommand.CommandText += "INNER JOIN Account as ac on ac.GUID =  d.AccountGUID  ";
            da.SelectCommand.CommandText += "Left Join CostCenter as co on co.GUID = d.CostGUID  ";
            da.SelectCommand.CommandText += "Left Join Account as cac on cac.GUID =  d.ContraAccGUID ";
            da.SelectCommand.CommandText += "Left Join Currency as cu on cu.GUID =  d.CurrencyGUID ";
            da.SelectCommand.CommandText += "WHERE er.ParentGUID = @g ";
            // Lines posted to the bond's own account are left out, leaving only the counter lines.
            // Example: a bond on account A with lines to A, B and C returns only the B and C
            // lines, sorted by line number.
            da.SelectCommand.CommandText += "AND d.AccountGUID != b.AccountGUID ";
            da.SelectCommand.CommandText += "order by d.Number ";

            da.SelectCommand.Parameters.Clear();
            da.SelectCommand.Parameters.Add(new SqlParameter("@g", g));
            da.SelectCommand.CommandType = CommandType.Text;
            da.Fill(ds, "EntryDetail");

            // Parameters are not cleared here, so the @g parameter from the previous fill is still
            // attached and is reused.
            da.SelectCommand.CommandText = "select bp.* from BillPay as bp ";
            da.SelectCommand.CommandText += "INNER JOIN EntryDetail as d on d.GUID = bp.EntryDetailGUID ";
            da.SelectCommand.CommandText += "INNER JOIN Entry as e on e.GUID =  d.ParentGUID  ";
            da.SelectCommand.CommandText += "INNER JOIN EntryRelation as er on er.EntryGUID =  e.GUID  ";
            da.SelectCommand.CommandText += "INNER JOIN Bond as b on er.ParentGUID =  b.GUID  ";
            da.SelectCommand.CommandText += "WHERE er.ParentGUID = @g ";
            da.Fill(ds, "BillPay");

            da.SelectCommand.CommandText = @"
SELECT
    ac.*
FROM
    Account as ac
    INNER JOIN EntryDetail as d On d.AccountGUID = ac.GUID
    INNER JOIN Entry as e on e.GUID = d.ParentGUID
    INNER JOIN EntryRelation as er on er.EntryGUID =  e.GUID
    INNER JOIN Bond as b on er.ParentGUID =  b.GUID
WHERE er.ParentGUID = @EntryGUID 
            ";
            // The command now carries both @g and @EntryGUID, holding the same bond GUID; only
            // @EntryGUID is referenced. There is no DISTINCT, so an account appears once per line
            // that uses it, and the bond's own account is included.
            da.SelectCommand.Parameters.AddWithValue("@EntryGUID", g);
            da.Fill(ds, "Account");


            // Item details are matched on the bond GUID, the same key DeleteEntryItemDet uses, and
            // are sorted by Value.
            da.SelectCommand.CommandText = @"
SELECT
dt.*
FROM
    EntryItemDet dt
WHERE dt.EntryGUID = @EntryGUID
order by
    dt.Value
";
            da.SelectCommand.Parameters.Clear();
            da.SelectCommand.Parameters.AddWithValue("@EntryGUID", g);
            da.Fill(ds, "EntryItemDet");

            return ds;
        }
        #endregion

        #region GetParentInfoOfEntry
        /// <summary>
        /// Returns the parent GUID, type and number that EntryRelation records for an entry, or
        /// null when there is no row; only the first row is read. The type name is filled in
        /// afterwards by a second query.
        /// </summary>
        public static ParentInfo GetParentInfoOfEntry(Guid EntryGuid)
        {
            DbConnection cn = GetConnection();
            // Joining Entry means a relation whose entry row no longer exists yields no result.
            SqlCommand cmd = new SqlCommand("SELECT ParentGUID, ParentType, ParentNumber from EntryRelation AS er Inner Join Entry AS e On e.GUID = er.EntryGUID where er.EntryGUID = @EntryGUID", (SqlConnection)cn)
            {
                CommandType = CommandType.Text
            };
            _ = cmd.Parameters.Add("@EntryGUID", SqlDbType.UniqueIdentifier).Value = EntryGuid;
            SqlDataReader dr = null;
            ParentInfo nfo = null;
            try
            {
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    if (dr.Read())
                    {
                        // GetInt32 throws if ParentType or ParentNumber is NULL in the database.
                        nfo = new ParentInfo() { m_Guid = dr.GetGuid(0), m_Type = dr.GetInt32(1), m_Num = dr.GetInt32(2) };
                    }
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                throw ex;
            }
            finally
            {
                dr.Close();
                cmd.Dispose();
            }
            // Resolved after this command is disposed. GetParentTypeNameOfEntry builds its own
            // command on a new GetConnection call.
            if (nfo != null)
                nfo.m_TypeName = GetParentTypeNameOfEntry(nfo);
            return nfo;
        }
        #endregion

        #region GetParentTypeNameOfEntry
        /// <summary>
        /// For a parent of type 2, returns the bill type's abbreviation: the Abbrev column when
        /// m_RToL is set, LatinAbbrev otherwise. Any other type, or a bill with no matching row,
        /// gives an empty string.
        /// </summary>
        public static string GetParentTypeNameOfEntry(ParentInfo pInfo)
        {
            string strName = "";
            // Bond parents are written with type 1 by InsertEntryRelation, so they get an empty
            // name here.
            if (pInfo.m_Type != 2)
                return strName;
            DbConnection cn = GetConnection();
            SqlCommand cmd = new SqlCommand("", (SqlConnection)cn)
            {
                CommandType = CommandType.Text
            };
            if (pInfo.m_Type == 2)
            {
                // The b.GUID filter sits in the join condition. For an inner join this filters
                // exactly like a WHERE clause.
                cmd.CommandText = "select bt.Abbrev, bt.LatinAbbrev from Bill as b inner join BillType as bt on bt.GUID = b.TypeGUID and b.GUID = @GUID";
                _ = cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = pInfo.m_Guid;
            }
            SqlDataReader dr = null;
            try
            {
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    if (dr.Read())
                    {
                        // GetString throws if the chosen abbreviation column is NULL.
                        if (m_RToL)
                            strName = dr.GetString(0);
                        else
                            strName = dr.GetString(1);
                    }
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                throw ex;
            }
            finally
            {
                dr.Close();
                cmd.Dispose();
            }
            return strName;
        }
        #endregion

        #region GetEntryGuidOfBond
        /// <summary>
        /// Finds the entry linked to a bond through EntryRelation, or returns Guid.Empty if there
        /// is none. With several linked entries, the first row the server returns wins, because the
        /// query has no ORDER BY.
        /// </summary>
        public static Guid GetEntryGuidOfBond(Guid bondGUID)
        {
            Guid entryGuid = Guid.Empty;
            DbConnection cn = GetConnection();
            SqlCommand cmd = new SqlCommand("", (SqlConnection)cn)
            {
                CommandType = CommandType.Text,
                CommandText = "SELECT e.GUID FROM Entry AS e INNER JOIN EntryRelation AS er On er.EntryGUID = e.GUID INNER JOIN Bond AS b on b.GUID = er.ParentGUID WHERE b.GUID = @GUID"
            };
            _ = cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = bondGUID;
            SqlDataReader dr = null;
            try
            {
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    if (dr.Read())
                    {
                        entryGuid = dr.GetGuid(0);
                    }
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                throw ex;
            }
            finally
            {
                dr.Close();
                cmd.Dispose();
            }

            return entryGuid;
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes all lines of one entry on the caller's transaction. It returns true on success
        /// and rethrows otherwise, so false never comes back.
        /// </summary>
        public static bool DeleteEntryDetail(Guid parentGUID, DbConnection cn, DbTransaction trans)
        {
            string strDelete = "Delete EntryDetail Where ParentGUID = @parentGUID";
            SqlCommand cmd = new SqlCommand(strDelete, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.Text
            };
            cmd.Parameters.Clear();
            _ = cmd.Parameters.Add("@ParentGUID", SqlDbType.UniqueIdentifier).Value = parentGUID;

            try
            {
                _ = cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
        }
        public static bool UnPostEntry(Guid guid, DbConnection cn, DbTransaction trans)
        {
            return true;
        }
        /// <summary>
        /// Deletes the entry's lines through DeleteEntryDetail, then the Entry row, on the caller's
        /// transaction. The lines go first so that no detail is left referring to a removed header.
        /// Payments and relations are left to the caller; DeleteBond removes the payments before
        /// calling this.
        /// </summary>
        public static bool DeleteEntry(Guid guid, DbConnection cn, DbTransaction trans)
        {
            string strPrc = "Delete Entry Where GUID = @GUID";
            SqlCommand cmd = new SqlCommand(strPrc, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.Text
            };
            cmd.Parameters.Clear();
            _ = cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = guid;
            try
            {
                if (UnPostEntry(guid, cn, trans))
                {
                    if (DeleteEntryDetail(guid, cn, trans))
                    {
                        _ = cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }
        /// <summary>
        /// Removes, in one batch on the caller's transaction, the relation rows, lines and entry
        /// headers of every entry linked to a bond.
        /// </summary>
        public static bool DeleteEntriesOfBond(Guid bondguid, DbConnection cn, DbTransaction trans)
        {
            // The entry GUIDs are captured in a table variable first, because the relation rows
            // that link them to the bond are deleted next and the join could no longer find them
            // afterwards. Lines are then removed before their headers.
            string strDelete = @"
	Declare @EntryRelation table (EntryRelationGUID uniqueidentifier, EntryGUID uniqueidentifier)

	insert into @EntryRelation
	select er.guid as EntryRelationGUID, e.guid as EntryGUID 
	from
		Entry as e
		inner join EntryRelation as er on er.EntryGUID = e.GUID
		inner join Bond as b on b.guid = er.ParentGUID
	where
		b.GUID = @BondGUID

	--Delete EntryRelation where GUID in (select EntryRelationGUID from @EntryRelation)
	Delete EntryRelation where ParentGUID  = @BondGUID
	Delete EntryDetail where ParentGUID  in (select EntryGUID from @EntryRelation)
	Delete Entry where guid  in (select EntryGUID from @EntryRelation)

";

            SqlCommand cmd = new SqlCommand(strDelete, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.Text
            };
            cmd.Parameters.Clear();
            _ = cmd.Parameters.Add("@BondGUID", SqlDbType.UniqueIdentifier).Value = bondguid;

            try
            {
                _ = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }
        /// <summary>
        /// Removes the item details whose EntryGUID equals the given value; both callers pass the
        /// bond GUID.
        /// </summary>
        public static bool DeleteEntryItemDet(Guid guid, DbConnection cn, DbTransaction trans)
        {
            string strDelete = "Delete EntryItemDet Where EntryGUID = @GUID";
            SqlCommand cmd = new SqlCommand(strDelete, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.Text
            };
            cmd.Parameters.Clear();
            _ = cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = guid;

            try
            {
                _ = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }
        public static bool DeleteBillPaysOfEntry(Guid guid, DbConnection cn, DbTransaction trans)
        {
            // Deletes the payments attached to any line of the given entry by joining through
            // EntryDetail, so it only finds them while those lines still exist.
            string strDelete = "Delete BillPay from BillPay p inner join EntryDetail as d on  p.EntryDetailGUID = d. GUID Where d.ParentGUID = @GUID";
            SqlCommand cmd = new SqlCommand(strDelete, (SqlConnection)cn, (SqlTransaction)trans)
            {
                CommandType = CommandType.Text
            };
            cmd.Parameters.Clear();
            _ = cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = guid;

            try
            {
                _ = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
            }
            return true;
        }
        #endregion

        #region Utils
        /// <summary>
        /// Returns the number and GUID of the first entry linked to the given parent as a
        /// BillData.EntryInfo, or null if none is linked. Unlike GetEntryGuidOfBond it does not
        /// join Bond, so any parent GUID recorded in EntryRelation matches.
        /// </summary>
        public static BillData.EntryInfo GetEntryEntryOfBond(Guid bondGuid)
        {
            DbConnection cn = GetConnection();
            SqlCommand cmd = new SqlCommand("SELECT e.Number,e.GUID from EntryRelation AS er Inner Join Entry AS e On e.GUID = er.EntryGUID where er.ParentGUID = @ParentGUID", (SqlConnection)cn)
            {
                CommandType = CommandType.Text
            };
            _ = cmd.Parameters.Add("@ParentGUID", SqlDbType.UniqueIdentifier).Value = bondGuid;
            SqlDataReader dr = null;
            BillData.EntryInfo nfo = null;
            try
            {
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    if (dr.Read())
                    {
                        nfo = new BillData.EntryInfo { m_Num = dr.GetInt32(0) };
                        nfo.m_Guid = dr.GetGuid(1);
                    }
                }
            }
            catch (Exception ex)
            {
                _ = ex.Message;
                throw ex;
            }
            finally
            {
                dr.Close();
                cmd.Dispose();
            }
            return nfo;
        }
        #endregion

        #region GetTypeGUIDFromBillGUID
        /// <summary>
        /// Loads the Bond row by GUID, then the EntryType row named by its TypeGUID, and returns
        /// that type row. Returns null when either row is not found. A DBNull TypeGUID makes the
        /// cast throw.
        /// </summary>
        public static DataRow GetTypeRowOfBondGuid(Guid billGUID)
        {
            DataSet billDataSet = DbTools.GetRec("Bond", billGUID);
            if (billDataSet.Tables.Count > 0)
            {
                if (billDataSet.Tables[0].Rows.Count > 0)
                {
                    DataSet typeDataSet = DbTools.GetRec("EntryType", (Guid)billDataSet.Tables[0].Rows[0]["TypeGUID"]);
                    if (typeDataSet.Tables.Count > 0)
                    {
                        if (typeDataSet.Tables[0].Rows.Count > 0)
                        {
                            return typeDataSet.Tables[0].Rows[0];
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Calls prcBillPay_GetUnPaidBillOfAcc with an account, a type code and an entry GUID to
        /// exclude. Returns the first result table, or null if the procedure produced no result
        /// set.
        /// </summary>
        public static DataTable GetUnPaidBillOfAcc(Guid AccGUID, int Type, Guid ExceptEntryGUID)
        {
            DataSet ds = new DataSet("Bills");
            SqlCommand cmd = new SqlCommand("prcBillPay_GetUnPaidBillOfAcc", (SqlConnection)GetConnection())
            {
                CommandType = CommandType.StoredProcedure
            };
            _ = cmd.Parameters.Add("@AccGUID", SqlDbType.UniqueIdentifier).Value = AccGUID;
            _ = cmd.Parameters.Add("@Type", SqlDbType.Int).Value = Type;
            _ = cmd.Parameters.Add("@ExceptEntryGUID", SqlDbType.UniqueIdentifier).Value = ExceptEntryGUID;
            SqlDataAdapter adapter = new SqlDataAdapter
            {
                SelectCommand = cmd
            };
            _ = adapter.Fill(ds, "Bill");
            return ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }

        /// <summary>
        /// Holds what GetParentInfoOfEntry reads for an entry's parent: number, type, GUID and the
        /// resolved type name. m_Type defaults to 2, the only type GetParentTypeNameOfEntry turns
        /// into a name.
        /// </summary>
        public class ParentInfo
        {
            public int m_Num;
            public int m_Type = 2;
            public Guid m_Guid = Guid.Empty;
            public string m_TypeName = "";
        }
    }
}
