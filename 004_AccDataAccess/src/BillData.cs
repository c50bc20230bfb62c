/*
 * Reads and writes bills (a header row plus item, detail, serial-number, picture, pay-term,
 * relation and cash child rows) in SQL Server through static ADO.NET calls, and adds bill-type
 * lookups, print-style storage, posting, journal-entry hooks and stock-transfer pairing. The write
 * paths open one ReadCommitted transaction on the connection from GetConnection, write the header
 * through UpdateInsertBillHeader, pass the same connection and transaction to per-table
 * Insert/Delete helpers, then commit, or roll back and rethrow. InsertBill and UpdateBill read
 * child tables by position (1 items, 2 details, 3 serial numbers, 4 pictures, 5 pay terms), while
 * the *_Faster and *_ReplFaster methods send or read whole named tables in one round trip. The
 * read paths fill a DataSet whose table names are what callers index by, so those names and their
 * order must stay in step with the SQL.
 */
#region Using
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.OleDb;
using DataAccess;
#endregion
namespace AccDataAccess
{
    /// <summary>
    /// Every method is static; the connection comes from GetConnection inherited from BaseClass,
    /// and the helpers that take a DbConnection and DbTransaction cast them to their SqlClient
    /// types, so they only work with SQL Server objects.
    /// </summary>
    public class BillData :BaseClass
    {
        #region Update Insert Delete 

        /// <summary>
        /// Saves a new bill and all its child rows atomically and returns the header GUID, or
        /// throws after rolling back. Tables 0 to 5 must exist in that order; BillRelation and
        /// BillCash are optional and looked up by name.
        /// </summary>
        public static Guid InsertBill(DataSet ds)
        {
            // BeginTransaction needs an open connection, so this relies on GetConnection handing
            // one back already opened.
            SqlConnection _conn = (SqlConnection)GetConnection();
            // The named transaction lets the catch block roll back by the same name from
            // AccDbConst.Trans.
            SqlTransaction _trans = _conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBill);
            Guid _billGUID = Guid.Empty;
            try
            {
                // The header goes first so every child insert that follows has a parent row inside
                // the same transaction; the returned GUID is the header row's own GUID column, so
                // the caller must set it before calling.
                _billGUID = UpdateInsertBillHeader(ds.Tables[0].Rows[0], _conn, _trans);

                // Items come before pictures because pictures are later read and deleted by
                // joining BillItem on ItemGUID; a picture whose ItemGUID matches no item is stored
                // but never read back by GetBill.
                InsertBillItem(_billGUID, ds.Tables[1], _conn, _trans);

                InsertBillDetail(_billGUID, ds.Tables[2], _conn, _trans);

                InsertBillSerialNum(_billGUID, ds.Tables[3], _conn, _trans);

                InsertBillItemsPicture(_billGUID, ds.Tables[4], _conn, _trans);

                InsertBillPayTerms(_billGUID, ds.Tables[5], _conn, _trans);

                // A data set without a BillRelation table simply skips relations, so callers that
                // never link bills can omit it.
                if (ds.Tables.Contains("BillRelation"))
                {
                    InsertBillRelation(_billGUID, ds.Tables["BillRelation"], _conn, _trans);
                }

                if (ds.Tables.Contains("BillCash"))
                {
                    InsertBillCash(_billGUID, ds.Tables["BillCash"], _conn, _trans);
                }

                // Commit happens only after every helper returned; each helper either returns true
                // or throws, so reaching here means all rows were written.
                _trans.Commit();
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                // Any failure in the header or any child insert undoes everything written so far,
                // so a half-saved bill is never committed.
                _trans.Rollback(AccDbConst.Trans.UpdateInsertBill);
                // Resetting the GUID has no effect for the caller because the exception is
                // rethrown below; the method never returns Guid.Empty on failure, it throws.
                _billGUID = Guid.Empty;

                throw ex;
            }
            finally
            {
                _trans.Dispose();
            }
            return _billGUID;
        }

        /// <summary>
        /// Rewrites an existing bill: the header is written again and each child table is replaced
        /// in full. It reads the same positional tables 0 to 5 as InsertBill and also reads
        /// BillRelation by name.
        /// </summary>
        public static Guid UpdateBill(DataSet ds)
        {
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlTransaction _trans = _conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBill);
            Guid _billGUID = Guid.Empty;
            try
            {
                _billGUID = UpdateInsertBillHeader(ds.Tables[0].Rows[0], _conn, _trans);
                
                // Each child table is deleted and then reinserted for the bill, so an update
                // replaces all lines rather than merging them; the header is written first so the
                // children always have a parent row.
                // Pictures are deleted by joining BillItem, so they go while the old items still
                // exist.
                DeleteBillItemsPicture(_billGUID, _conn, _trans);

                DeleteBillItem(_billGUID, _conn, _trans);

                InsertBillItem(_billGUID, ds.Tables[1], _conn, _trans);

                // Details are removed by ParentGUID and then reinserted from table 2, so detail
                // rows keep whatever GUIDs the caller's rows carry.
                DeleteBillDetail(_billGUID, _conn, _trans);

                InsertBillDetail(_billGUID, ds.Tables[2], _conn, _trans);

                DeleteBillSerialNum(_billGUID, _conn, _trans);

                InsertBillSerialNum(_billGUID, ds.Tables[3], _conn, _trans);

                // Pictures are inserted after the new items so their ItemGUIDs line up with item
                // rows that now exist under this bill.
                InsertBillItemsPicture(_billGUID, ds.Tables[4], _conn, _trans);

                DeleteBillPayTerms(_billGUID, _conn, _trans);

                // Pay terms get fresh GUIDs on every save (see InsertBillPayTerms), so their row
                // GUIDs change with each update.
                InsertBillPayTerms(_billGUID, ds.Tables[5], _conn, _trans);

                // Relations are always deleted, even when the data set has none to reinsert.
                DeleteBillRelation(_billGUID, _conn, _trans);

                // UpdateBill expects a BillRelation table in the data set, because it is read here
                // without the Contains check that guards BillCash just below.
                InsertBillRelation(_billGUID, ds.Tables["BillRelation"], _conn, _trans);

                // Cash lines are deleted unconditionally, so an update without a BillCash table
                // leaves the bill with no cash lines.
                DeleteBillCash(_billGUID, _conn, _trans);

                if(ds.Tables.Contains("BillCash"))
                {
                    InsertBillCash(_billGUID, ds.Tables["BillCash"], _conn, _trans);
                }

                _trans.Commit();
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                _trans.Rollback(AccDbConst.Trans.UpdateInsertBill);
                _billGUID = Guid.Empty;
                throw ex;
            }
            finally
            {
                _trans.Dispose();
            }
            return _billGUID;
        }

        /// <summary>
        /// Sends one header row to the bill update-insert stored procedure on the caller's
        /// connection and transaction and returns that row's GUID column. Every column named below
        /// must exist in the row or the indexer throws ArgumentException.
        /// </summary>
        public static Guid UpdateInsertBillHeader(DataRow r, DbConnection cn, DbTransaction trans)
        {
            SqlCommand _sqlCommand = new SqlCommand(AccDbConst.StoredProcedure.prcBill_UpdateInsert, (SqlConnection)cn, (SqlTransaction)trans);

            _sqlCommand.CommandType = CommandType.StoredProcedure;
            // Values are passed as they sit in the row; a DBNull value goes to the procedure as
            // SQL NULL and the parameter type is inferred from the .NET value.
            _sqlCommand.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Number", r["Number"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@RefNum", r["RefNum"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@InvNum", r["InvNum"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@TypeGUID", r["TypeGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@PayType", r["PayType"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@CustGUID", r["CustGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@StoreGUID", r["StoreGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@CostGUID", r["CostGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@CustName", r["CustName"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Date", r["Date"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Total", r["Total"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@TotalDisc", r["TotalDisc"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@TotalExtra", r["TotalExtra"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@ItemsDisc", r["ItemsDisc"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@ItemsExtra", r["ItemsExtra"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@FPay", r["FPay"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Vat", r["Vat"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", r["CurrencyGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@CurrencyVal", r["CurrencyVal"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Printed", r["Printed"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@CustAccGUID", r["CustAccGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@FPayAccGUID", r["FPayAccGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@MatAccGUID", r["MatAccGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@StockAccGUID", r["StockAccGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@ItemsDiscAccGUID", r["ItemsDiscAccGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@ItemsExtraAccGUID", r["ItemsExtraAccGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@VatAccGUID", r["VatAccGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@UserGUID", r["UserGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@CostAccGUID", r["CostAccGUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Fld1", r["Fld1"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Fld2", r["Fld2"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Fld3", r["Fld3"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Fld4", r["Fld4"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Fld5", r["Fld5"]));

            // BranchGUID and PostState are the only header columns with null handling here: a null
            // branch is sent as Guid.Empty and a null post state as 0; the casts require the
            // columns to hold Guid and int when they are not null, otherwise InvalidCastException.
            _sqlCommand.Parameters.AddWithValue("@BranchGUID", r.IsNull("BranchGUID") ? Guid.Empty : (Guid)r["BranchGUID"]);
            _sqlCommand.Parameters.AddWithValue("@PostState", r.IsNull("PostState") ? 0 : (int)r["PostState"]);

            // Despite its name, this variable holds the bill header's GUID read from the row after
            // the procedure runs, not the branch.
            Guid _branchGUID;

            try
            {
                _sqlCommand.ExecuteNonQuery();
                // The GUID returned comes from the caller's row rather than from the procedure, so
                // it only reflects the stored bill if the procedure keeps the passed @GUID.
                _branchGUID = (Guid)r[DataAccess.DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                _branchGUID = Guid.Empty;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

            return _branchGUID;
        }

        /// <summary>
        /// Inserts every row of the detail table with one reused stored-procedure command; an empty
        /// table writes nothing and still returns true. The parentGUID argument is not sent: each
        /// row's own ParentGUID column decides which bill the detail belongs to.
        /// </summary>
        public static bool InsertBillDetail(Guid parentGUID, DataTable t, DbConnection cn, DbTransaction trans)
        {
            SqlCommand _sqlCommand = new SqlCommand(AccDbConst.StoredProcedure.prcBillDetail_Insert, (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.StoredProcedure;


            foreach (DataRow r in t.Rows)
            {
                // Parameters are cleared per row because the same command is reused; without this
                // the second row would add a second @GUID and the call would fail.
                _sqlCommand.Parameters.Clear();
                _sqlCommand.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Number", r["Number"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@ParentGUID", r["ParentGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@AccGUID", r["AccGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@ContraAccGUID", r["ContraAccGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@CostGUID", r["CostGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Disc", r["Disc"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Extra", r["Extra"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", r["CurrencyGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@CurrencyVal", r["CurrencyVal"]));

                try
                {
                    _sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string exc = ex.Message;
                    throw ex;
                }
                finally
                {
                    _sqlCommand.Dispose();
                }

            }

            return true;
        }

        /// <summary>
        /// Inserts each item row through the item stored procedure inside the caller's transaction.
        /// As with details, the parent comes from each row's ParentGUID column, which is why
        /// InsertOutInBill and UpdateOutInBill rewrite that column before inserting the same rows
        /// under a second bill.
        /// </summary>
        public static bool InsertBillItem(Guid parentGUID, DataTable t, DbConnection cn, DbTransaction trans)
        {
            SqlCommand _sqlCommand = new SqlCommand(AccDbConst.StoredProcedure.prcBillItem_Insert, (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.StoredProcedure;


            foreach (DataRow r in t.Rows)
            {
                _sqlCommand.Parameters.Clear();
                _sqlCommand.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Number", r["Number"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@ParentGUID", r["ParentGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@MatGUID", r["MatGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@StoreGUID", r["StoreGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@CostGUID", r["CostGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Qty", r["Qty"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Price", r["Price"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@CostPrice", r["CostPrice"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Unit", r["Unit"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Disc", r["Disc"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Extra", r["Extra"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@VatRatio", r["VatRatio"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Vat", r["Vat"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@StrFld1", r["StrFld1"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@StrFld2", r["StrFld2"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@StrFld3", r["StrFld3"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Fld1", r["Fld1"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Fld2", r["Fld2"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Fld3", r["Fld3"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Fld4", r["Fld4"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Fld5", r["Fld5"]));
                // The conditional has static type object, so a null Bonus is sent as a boxed 0
                // through the (name, value) constructor rather than being taken as an SqlDbType
                // enum value, which a bare literal 0 would select.
                _sqlCommand.Parameters.Add(new SqlParameter("@Bonus", r.IsNull("Bonus") ? 0 : r["Bonus"]));
                // Balance and ExpireDate are passed as stored, so DBNull in either reaches the
                // procedure as NULL.
                _sqlCommand.Parameters.Add(new SqlParameter("@Balance", r["Balance"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@ExpireDate", r["ExpireDate"]));

                try
                {
                    _sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string exc = ex.Message;
                    throw ex;
                }
                finally
                {
                    _sqlCommand.Dispose();
                }

            }

            return true;
        }

        /// <summary>
        /// Writes serial-number rows; each row carries its own BillGUID and ItemGUID, so the rows
        /// must already point at this bill and its items, while parentGUID is not sent.
        /// </summary>
        public static bool InsertBillSerialNum(Guid parentGUID, DataTable t, DbConnection cn, DbTransaction trans)
        {
            SqlCommand _sqlCommand = new SqlCommand(AccDbConst.StoredProcedure.prcSerialNum_Insert, (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.StoredProcedure;


            foreach (DataRow r in t.Rows)
            {
                _sqlCommand.Parameters.Clear();
                _sqlCommand.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@MatGUID", r["MatGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@BillGUID", r["BillGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@ItemGUID", r["ItemGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Item", r["Item"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@SN", r["SN"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));
                // A null Number is sent as an empty string rather than NULL.
                _sqlCommand.Parameters.Add(new SqlParameter("@Number", r.IsNull("Number") ? "" : r["Number"]));
                try
                {
                    _sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string exc = ex.Message;
                    throw ex;
                }
                finally
                {
                    _sqlCommand.Dispose();
                }

            }

            return true;
        }

        /// <summary>
        /// Inserts item pictures with plain SQL; NEWID() gives each picture a new key on the
        /// server, so picture GUIDs from the caller's rows are never stored.
        /// </summary>
        public static bool InsertBillItemsPicture(Guid parentGUID, DataTable t, DbConnection cn, DbTransaction trans)
        {
            // The INSERT ... SELECT form lists no target columns, so the table must have exactly
            // three columns in the order key, item GUID, picture.
            string sql = "INSERT INTO BillItemPicture " +
               "SELECT NEWID(), @ItemGUID, @Picture";

            SqlCommand _sqlCommand = new SqlCommand(sql, (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.Text;

            foreach (DataRow r in t.Rows)
            {
                _sqlCommand.Parameters.Clear();
                _sqlCommand.Parameters.Add(new SqlParameter("@ItemGUID", r["ItemGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Picture", r["Picture"]));

                try
                {
                    _sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string exc = ex.Message;
                    throw ex;
                }
                finally
                {
                    _sqlCommand.Dispose();
                }

            }

            return true;
        }

        /// <summary>
        /// Inserts pay terms, taking the bill from parentGUID and creating a new GUID per row, so
        /// any GUID column in the caller's rows is ignored.
        /// </summary>
        public static bool InsertBillPayTerms(Guid parentGUID, DataTable t, DbConnection cn, DbTransaction trans)
        {
            SqlCommand _sqlCommand = new SqlCommand(AccDbConst.StoredProcedure.prcBillPayTerms_Insert, (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.StoredProcedure;


            foreach (DataRow r in t.Rows)
            {
                _sqlCommand.Parameters.Clear();
                // Because of the fresh GUID, saving the same bill twice gives its pay terms
                // different keys each time.
                _sqlCommand.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                _sqlCommand.Parameters.Add(new SqlParameter("@BillGUID", parentGUID));
                _sqlCommand.Parameters.Add(new SqlParameter("@Number", r["Number"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Percentage", r["Percentage"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Value", r["Value"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Term", r["Term"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));

                try
                {
                    _sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string exc = ex.Message;
                    throw ex;
                }
                finally
                {
                    _sqlCommand.Dispose();
                }

            }

            return true;
        }

        /// <summary>
        /// Links this bill to other bills: each row names a parent bill, its type and number, and
        /// the link gets a new GUID with parentGUID as the child bill.
        /// </summary>
        public static bool InsertBillRelation(Guid parentGUID, DataTable t, DbConnection cn, DbTransaction trans)
        {
            // The column-free INSERT ... SELECT depends on billrelation having exactly these five
            // columns in this order.
            SqlCommand _sqlCommand = new SqlCommand(
                "insert into billrelation select @GUID, @BillGUID, @ParentGUID, @ParentType, @ParentNumber",
                (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.Text;


            foreach (DataRow r in t.Rows)
            {
                _sqlCommand.Parameters.Clear();
                _sqlCommand.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                _sqlCommand.Parameters.Add(new SqlParameter("@BillGUID", parentGUID));
                _sqlCommand.Parameters.Add(new SqlParameter("@ParentGUID", r["ParentGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@ParentType", r["ParentType"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@ParentNumber", r["ParentNumber"]));
                try
                {
                    _sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string exc = ex.Message;
                    throw ex;
                }
                finally
                {
                    _sqlCommand.Dispose();
                }

            }

            return true;
        }

        /// <summary>
        /// Stores cash lines for the bill, taking the bill from parentGUID and generating each
        /// line's GUID, so the rows only supply number, account, value, currency and notes.
        /// </summary>
        public static bool InsertBillCash(Guid parentGUID, DataTable t, DbConnection cn, DbTransaction trans)
        {
            // As with relations, the insert relies on the table's column order matching the eight
            // selected values.
            SqlCommand _sqlCommand = new SqlCommand(
                "insert into billCash " +
                "select @GUID, @Number, @ParentGUID, @AccGUID, " +
                "@Value, @CurrencyGUID, @CurrencyVal, @Notes",
                (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.Text;


            foreach (DataRow r in t.Rows)
            {
                _sqlCommand.Parameters.Clear();
                _sqlCommand.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                _sqlCommand.Parameters.Add(new SqlParameter("@Number", r["Number"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@ParentGUID", parentGUID));
                _sqlCommand.Parameters.Add(new SqlParameter("@AccGUID", r["AccGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Value", r["Value"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", r["CurrencyGUID"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@CurrencyVal", r["CurrencyVal"]));
                _sqlCommand.Parameters.Add(new SqlParameter("@Notes", r["Notes"]));

                try
                {
                    _sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string exc = ex.Message;
                    throw ex;
                }
                finally
                {
                    _sqlCommand.Dispose();
                }
            }

            return true;
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes every detail line of one bill; returns true or throws, so callers' if checks on
        /// the result always pass when no exception occurs.
        /// </summary>
        public static bool DeleteBillDetail(Guid parentGUID, DbConnection cn, DbTransaction trans)
        {

            SqlCommand _sqlCommand = new SqlCommand("Delete BillDetail Where ParentGUID = @parentGUID", (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Clear();
            // The parameter is typed UniqueIdentifier explicitly, so the Guid is sent without type
            // inference.
            _sqlCommand.Parameters.Add("@ParentGUID", System.Data.SqlDbType.UniqueIdentifier).Value = parentGUID;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        /// <summary>
        /// Removes all items of a bill; UpdateBill and UpdateOutInBill call this just before
        /// reinserting, so an update never leaves duplicate item rows.
        /// </summary>
        public static bool DeleteBillItem(Guid parentGUID, DbConnection cn, DbTransaction trans)
        {

            SqlCommand _sqlCommand = new SqlCommand("Delete BillItem Where ParentGUID = @parentGUID", (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@ParentGUID", System.Data.SqlDbType.UniqueIdentifier).Value = parentGUID;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        /// <summary>
        /// Serial numbers are keyed by BillGUID rather than ParentGUID, matching the column
        /// InsertBillSerialNum fills.
        /// </summary>
        public static bool DeleteBillSerialNum(Guid parentGUID, DbConnection cn, DbTransaction trans)
        {

            SqlCommand _sqlCommand = new SqlCommand("Delete SerialNum Where BillGUID = @parentGUID", (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@ParentGUID", System.Data.SqlDbType.UniqueIdentifier).Value = parentGUID;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        /// <summary>
        /// Pictures have no bill column of their own, so they are found through BillItem; this must
        /// run while the bill's items still exist, otherwise the join matches nothing and the
        /// pictures stay behind.
        /// </summary>
        public static bool DeleteBillItemsPicture(Guid parentGUID, DbConnection cn, DbTransaction trans)
        {
            SqlCommand _sqlCommand = new SqlCommand("delete BillItemPicture " +
                "from BillItemPicture " +
                "INNER JOIN BillItem on billItem.GUID = BillItemPicture.ItemGUID " +
                "Where ParentGUID = @parentGUID", (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@ParentGUID", System.Data.SqlDbType.UniqueIdentifier).Value = parentGUID;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        /// <summary>
        /// Removes pay terms by BillGUID, the same column InsertBillPayTerms fills from parentGUID.
        /// </summary>
        public static bool DeleteBillPayTerms(Guid parentGUID, DbConnection cn, DbTransaction trans)
        {

            SqlCommand _sqlCommand = new SqlCommand("Delete BillPayTerms Where BillGUID = @parentGUID", (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@ParentGUID", System.Data.SqlDbType.UniqueIdentifier).Value = parentGUID;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        /// <summary>
        /// Removes only the links where this bill is the child (BillGUID); links where it appears
        /// as ParentGUID in other bills' rows are left in place.
        /// </summary>
        public static bool DeleteBillRelation(Guid BillGUID, DbConnection cn, DbTransaction trans)
        {

            SqlCommand _sqlCommand = new SqlCommand("Delete BillRelation Where BillGUID = @billGUID", (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@BillGUID", System.Data.SqlDbType.UniqueIdentifier).Value = BillGUID;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        /// <summary>
        /// Cash lines are matched on ParentGUID, the column InsertBillCash fills from its
        /// parentGUID argument.
        /// </summary>
        public static bool DeleteBillCash(Guid BillGUID, DbConnection cn, DbTransaction trans)
        {

            SqlCommand _sqlCommand = new SqlCommand("Delete BillCash Where ParentGUID = @ParentGUID", (SqlConnection)cn, (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@ParentGUID", System.Data.SqlDbType.UniqueIdentifier).Value = BillGUID;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        //===============================================================
        public static bool SetBillPosted(Guid guid)
        {

            // Flips only the PostState flag to 1 on its own connection with no transaction,
            // without running the posting procedure that PostBill calls.
            SqlCommand _sqlCommand = new SqlCommand("Update Bill set PostState = 1 Where GUID = @GUID", (SqlConnection)GetConnection());
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@GUID", System.Data.SqlDbType.UniqueIdentifier).Value = guid;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        public static bool SetBillUnPosted(Guid guid)
        {

            // The counterpart of SetBillPosted: sets PostState back to 0 and touches nothing else.
            SqlCommand _sqlCommand = new SqlCommand("Update Bill set PostState = 0 Where GUID = @GUID", (SqlConnection)GetConnection());
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@GUID", System.Data.SqlDbType.UniqueIdentifier).Value = guid;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }
        //===============================================================
        public static bool UnPostBill(Guid guid)
        {

            // Runs the unpost stored procedure for one bill outside any transaction, so its
            // effects commit as soon as it finishes.
            SqlCommand _sqlCommand = new SqlCommand("prcBill_UnPost",
                (SqlConnection)GetConnection());
            _sqlCommand.CommandType = CommandType.StoredProcedure;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@BillGUID", System.Data.SqlDbType.UniqueIdentifier).Value = guid;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        public static bool UnPostBill(Guid guid, DbConnection cn, DbTransaction trans)
        {

            // The overload used inside DeleteBill and DeleteStockTransfer, so unposting commits or
            // rolls back together with the deletes there; the command is built on GetConnection()
            // with the given transaction.
            SqlCommand _sqlCommand = new SqlCommand("prcBill_UnPost", (SqlConnection)GetConnection(), (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.StoredProcedure;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@BillGUID", System.Data.SqlDbType.UniqueIdentifier).Value = guid;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        //===============================================================
        public static bool PostBill(Guid guid)
        {

            // Runs the posting stored procedure on its own connection; whatever it changes is
            // committed by the server as a single statement call.
            SqlCommand _sqlCommand = new SqlCommand("prcBill_Post",
                (SqlConnection)GetConnection());
            _sqlCommand.CommandType = CommandType.StoredProcedure;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@BillGUID", System.Data.SqlDbType.UniqueIdentifier).Value = guid;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }

        public static bool PostBill(Guid guid, DbConnection cn, DbTransaction trans)
        {

            // Transactional overload of PostBill with the same command setup as the transactional
            // UnPostBill.
            SqlCommand _sqlCommand = new SqlCommand("prcBill_Post", (SqlConnection)GetConnection(), (SqlTransaction)trans);
            _sqlCommand.CommandType = CommandType.StoredProcedure;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@BillGUID", System.Data.SqlDbType.UniqueIdentifier).Value = guid;
            try
            {
                _sqlCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

        }
        //===============================================================
        public static bool DeleteBill(Guid guid)
        {
            // Deletes a bill inside one transaction: unpost first so anything posting created is
            // undone, then details, pictures and relations, and finally the header row.
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlTransaction _trans = _conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBill);
            // The header delete command is prepared up front but executed only after the child
            // deletes, because child rows referencing the bill must be gone first.
            SqlCommand _sqlCommand = new SqlCommand("Delete Bill Where GUID = @GUID", _conn, _trans);
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Clear();
            _sqlCommand.Parameters.Add("@GUID", System.Data.SqlDbType.UniqueIdentifier).Value = guid;
            try
            {
                // UnPostBill and DeleteBillDetail return true or throw, so both branches are
                // always taken unless an exception jumps to the rollback.
                if (UnPostBill(guid, _conn, _trans))
                {

                    if (DeleteBillDetail(guid, _conn, _trans))
                    {

                        // Pictures are deleted through their join with BillItem, which works here
                        // because BillItem rows are not deleted in this method.
                        DeleteBillItemsPicture(guid, _conn, _trans);
                        DeleteBillRelation(guid, _conn, _trans);

                        _sqlCommand.ExecuteNonQuery();
                        _trans.Commit();
                    }
                }

            }
            catch (Exception ex)
            {
                // Rolling back restores the posting state as well as any deleted children, since
                // the unpost call ran in the same transaction.
                _trans.Rollback(AccDbConst.Trans.UpdateInsertBill);
                throw ex;
            }
            finally
            {
                _trans.Dispose();
                _sqlCommand.Dispose();
            }
            return true;
        }
        #endregion

        #region getdata
        /// <summary>
        /// Loads one bill into a DataSet with lookup names and codes, one Fill per table, so the
        /// result has the tables Bill, BillDetail, BillItem, SerialNum, ItemPicture, BillPayTerms,
        /// BillRelation and BillCash in that order.
        /// </summary>
        public static DataSet GetBill(Guid g)
        {
            DataSet _ds = new DataSet();
            SqlDataAdapter _da = new SqlDataAdapter();
            // One adapter and command are reused for all queries; each block replaces the text and
            // clears parameters before filling the next named table.
            _da.SelectCommand = new SqlCommand("", (SqlConnection)GetConnection());

            //-------

            _da.SelectCommand.CommandText =
            @"
SELECT bu.*, u.LoginName as UserName
FROM 
    Bill as bu
    LEFT JOIN Users as u on u.GUID = bu.UserGUID
WHERE bu.GUID = @g
";
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@g", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            // Fill with a table name creates that table in the DataSet on first use; if no bill
            // matches, the Bill table is empty and the later tables are still filled.
            _da.Fill(_ds, "Bill");

            //-------
            _da.SelectCommand.CommandText = "SELECT ";
            _da.SelectCommand.CommandText += "ac.Name AS AccName, cac.Name As ContraAccName, co.Name AS CostName, cu.Name AS CurName, ";
            _da.SelectCommand.CommandText += "ac.LatinName AS AccLatinName, cac.LatinName As ContraAccLatinName, co.LatinName AS CostLatinName, cu.LatinName AS CurLatinName, ";
            _da.SelectCommand.CommandText += "ac.Code AS AccCode, cac.Code As ContraAccCode, co.Code AS CostCode, cu.Code AS CurCode, ";
            // Details inner-join Account, so a detail whose AccGUID has no account row is left out
            // of the result, while cost center, contra account and currency are optional left
            // joins.
            _da.SelectCommand.CommandText += "d.* FROM BillDetail d  ";
            _da.SelectCommand.CommandText += "INNER JOIN Account as ac on ac.GUID =  d.AccGUID  ";
            _da.SelectCommand.CommandText += "Left Join CostCenter as co on co.GUID = d.CostGUID  ";
            _da.SelectCommand.CommandText += "Left Join Account as cac on cac.GUID =  d.ContraAccGUID ";
            _da.SelectCommand.CommandText += "Left Join Currency as cu on cu.GUID =  d.CurrencyGUID ";
            _da.SelectCommand.CommandText += "WHERE d.ParentGUID = @g ";
            _da.SelectCommand.CommandText += "order by d.Number ";
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@g", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            _da.Fill(_ds, "BillDetail");
            //-------
            _da.SelectCommand.CommandText = "SELECT ";
            _da.SelectCommand.CommandText += "mt.Name AS MatName, co.Name AS CostName, st.Name AS StoreName, ";
            _da.SelectCommand.CommandText += "mt.LatinName AS MatLatinName, co.LatinName AS CostLatinName, st.LatinName AS StoreLatinName, ";
            _da.SelectCommand.CommandText += "mt.Code AS MatCode, co.Code AS CostCode, st.Code AS StoreCode, ";
            // Items inner-join Material, so an item without a matching material row is omitted;
            // cost center and store names are optional.
            _da.SelectCommand.CommandText += "d.* FROM BillItem d  ";
            _da.SelectCommand.CommandText += "INNER JOIN Material as mt on mt.GUID =  d.MatGUID  ";
            _da.SelectCommand.CommandText += "Left Join CostCenter as co on co.GUID = d.CostGUID  ";
            _da.SelectCommand.CommandText += "Left Join Store as st on st.GUID = d.StoreGUID  ";
            _da.SelectCommand.CommandText += "WHERE d.ParentGUID = @g ";
            _da.SelectCommand.CommandText += "order by d.Number ";
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@g", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            _da.Fill(_ds, "BillItem");
            //-------
            _da.SelectCommand.CommandText = "SELECT ";
            _da.SelectCommand.CommandText += "sn.* ";
            _da.SelectCommand.CommandText += "FROM SerialNum sn  ";
            _da.SelectCommand.CommandText += "WHERE sn.BillGUID = @BillGUID ";
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@BillGUID", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            _da.Fill(_ds, "SerialNum");

            _da.SelectCommand.CommandText = "SELECT ";
            _da.SelectCommand.CommandText += "p.* ";
            // Pictures are found through BillItem, the same join DeleteBillItemsPicture uses, so
            // only pictures of this bill's current items appear.
            _da.SelectCommand.CommandText += "FROM BillItemPicture as p INNER JOIN BillItem on billItem.GUID = p.ItemGUID ";
            _da.SelectCommand.CommandText += "WHERE BillItem.ParentGUID = @BillGUID ";
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@BillGUID", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            _da.Fill(_ds, "ItemPicture");


            _da.SelectCommand.CommandText = "SELECT ";
            _da.SelectCommand.CommandText += "* ";
            _da.SelectCommand.CommandText += "FROM BillPayTerms ";
            _da.SelectCommand.CommandText += "WHERE BillGUID = @BillGUID ";
            _da.SelectCommand.CommandText += "order by Number ";
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@BillGUID", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            _da.Fill(_ds, "BillPayTerms");

            _da.SelectCommand.CommandText = "SELECT ";
            _da.SelectCommand.CommandText += "r.*, bt.Name, b.Number AS BillNumber ";
            // Here the bill is the child (r.BillGUID) and the joined bill b is the parent, so
            // BillNumber and Name describe the parent bill; both inner joins drop links whose
            // parent bill or type no longer exists.
            _da.SelectCommand.CommandText += "FROM BillRelation as r inner join Bill as b on b.GUID = r.ParentGUID inner join BillType as bt on bt.GUID = b.TypeGUID ";
            _da.SelectCommand.CommandText += "WHERE r.BillGUID = @BillGUID ";
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@BillGUID", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            _da.Fill(_ds, "BillRelation");

            _da.SelectCommand.CommandText =
            @"
            SELECT
                r.*, acc.Name as AccName, acc.LatinName AS accLatinName, acc.Code as AccCode
            FROM 
                BillCash as r inner join vwAccAndDist as acc on acc.GUID = r.AccGUID
            WHERE r.ParentGUID = @BillGUID ORDER By r.Number
            ";
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@BillGUID", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            _da.Fill(_ds, "BillCash");

            return _ds;
        }

        /// <summary>
        /// Loads one bill and related data in a single batch of fourteen SELECTs and names the
        /// resulting tables by position. When conn is given it replaces the default connection, so
        /// the same query can run against another database.
        /// </summary>
        public static DataSet GetBill_Faster(Guid g, SqlConnection conn = null)
        {
            DataSet _ds = new DataSet();

            // GetConnection is still called even when conn is supplied; the supplied connection is
            // the one used for the command.
            SqlConnection _conn = (SqlConnection)GetConnection();

            if (conn != null)
            {
                _conn = conn;
            }

            SqlDataAdapter _da = new SqlDataAdapter();
            _da.SelectCommand = new SqlCommand("", _conn);

            //-------

            _da.SelectCommand.CommandText =
@"
--declare @BillGUID uniqueidentifier
--set @BillGUID = '86E81679-0B47-4E3F-9941-045EAFFAE0E8'
SELECT 
    bu.*, 
    st.Code as StoreCode, st.Name as StoreName, st.LatinName as StoreLatinName,
    co.Code as CostCode, co.Name as CostName, co.LatinName as CostLatinName,
    ac2.Code as cuCode, cu.Name as CuName, cu.LatinName as CuLatinName,
    ac1.Code as CustAccCode, ac1.Name as CustAccName, ac1.LatinName as CustAccLatinName,
    u.LoginName as UserName
    , bt.BillType
	, cr.Code CurrCode, cr.Name as CurrName, bu.CurrencyVal as currRate
FROM 
    Bill as bu
    LEFT JOIN Users as u on u.GUID = bu.UserGUID
    LEFT JOIN Store as st on st.GUID = bu.StoreGUID
    LEFT JOIN CostCenter as co on co.GUID = bu.CostGUID
    LEFT JOIN Account as ac1 on ac1.GUID = bu.CustAccGUID
    LEFT JOIN Customer as cu on cu.GUID = bu.CustGUID
    LEFT JOIN Account as ac2 on ac2.GUID = cu.AccGUID
    LEFT JOIN BillType as bt on bt.GUID = bu.TypeGUID
    LEFT JOIN Currency as cr on bu.CurrencyGUID = cr.GUID
WHERE bu.GUID = @BillGUID

SELECT
ac.Name AS AccName, cac.Name As ContraAccName, co.Name AS CostName, cu.Name AS CurName,
ac.LatinName AS AccLatinName, cac.LatinName As ContraAccLatinName, co.LatinName AS CostLatinName, cu.LatinName AS CurLatinName,
ac.Code AS AccCode, cac.Code As ContraAccCode, co.Code AS CostCode, cu.Code AS CurCode,
d.* FROM BillDetail d
INNER JOIN Account as ac on ac.GUID =  d.AccGUID
Left Join CostCenter as co on co.GUID = d.CostGUID
Left Join Account as cac on cac.GUID =  d.ContraAccGUID
Left Join Currency as cu on cu.GUID =  d.CurrencyGUID
WHERE d.ParentGUID = @BillGUID
order by d.Number


SELECT
mt.Name AS MatName, co.Name AS CostName, st.Name AS StoreName,
mt.LatinName AS MatLatinName, co.LatinName AS CostLatinName, st.LatinName AS StoreLatinName,
mt.Code AS MatCode, co.Code AS CostCode, st.Code AS StoreCode
,mt.TaxCode
,
d.* FROM BillItem d
INNER JOIN Material as mt on mt.GUID =  d.MatGUID
Left Join CostCenter as co on co.GUID = d.CostGUID
Left Join Store as st on st.GUID = d.StoreGUID
WHERE d.ParentGUID = @BillGUID
order by d.Number


SELECT
sn.*
FROM SerialNum sn
WHERE sn.BillGUID = @BillGUID

            SELECT
            p.*
            FROM BillItemPicture as p INNER JOIN BillItem on billItem.GUID = p.ItemGUID
            WHERE BillItem.ParentGUID = @BillGUID


            SELECT
            *
            FROM BillPayTerms
            WHERE BillGUID = @BillGUID
            order by Number


            SELECT
            r.*, bt.Name, b.Number AS BillNumber
            FROM BillRelation as r inner join Bill as b on b.GUID = r.ParentGUID inner join BillType as bt on bt.GUID = b.TypeGUID
            WHERE r.BillGUID = @BillGUID

            
SELECT
    r.*, acc.Name as AccName, acc.LatinName AS accLatinName, acc.Code as AccCode
FROM 
    BillCash as r inner join vwAccAndDist as acc on acc.GUID = r.AccGUID
WHERE r.ParentGUID = @BillGUID ORDER By r.Number


SELECT 
    mt.* 
FROM 
    Material as mt 
    INNER JOIN BillItem as bi On bi.MatGUID = mt.GUID AND bi.ParentGUID = @BillGUID


--SELECT
--dt.*
--FROM BillItemDet dt
--WHERE dt.BillGUID = @BillGUID
--order by 
--	dt.Description,
--	dt.Color,
--	dt.Size

-------------------------------------------
-------------------------------------------
SELECT
dt.*
/*
,
md.GUID as mdGUID,
md.Description as mdDescription,
md.Color as mdColor,
md.Size as mdSize,
md.BarcodeUnit1 as BarcodeUnit1,
md.BarcodeUnit2 as BarcodeUnit2,
md.BarcodeUnit3 as BarcodeUnit3
*/
FROM
    BillItemDet dt
    --left join MatDetail as md on md.MatGUID = dt.MatGUID and md.Color = dt.Color and md.Size = dt.Size
WHERE dt.BillGUID = @BillGUID
order by
    dt.Description,
	dt.Color,
	dt.Size

SELECT * FROM EInvReceipt
WHERE docGUID = @BillGUID

-------------------------------------------
-- BillItemDetForPrintBarcode
-------------------------------------------
SELECT
dt.*
,
md.GUID as mdGUID,
md.Description as mdDescription,
md.Color as mdColor,
md.Size as mdSize,
isnull(md.BarcodeUnit1, '') as BarcodeUnit1,
isnull(md.BarcodeUnit2, '') as BarcodeUnit2,
isnull(md.BarcodeUnit3, '') as BarcodeUnit3

FROM
    BillItemDet dt
    left join MatDetail as md 
		on 
			md.MatGUID = dt.MatGUID 
			and md.Color = dt.Color 
			and md.Size = dt.Size
WHERE dt.BillGUID = @BillGUID
AND Qty > 0
order by
    dt.Description,
	dt.Color,
	dt.Size


SELECT * FROM ZatcaDoc
WHERE UUID = @BillGUID
-----------------------------
-- DocAction

select 
	1 as RowType,
	da.CreateDate,
	u.FirstName as UserName,
	da.Notes,
	b.GUID as DocGUID,
	b.TypeGUID as TypeGUID,
	b.Number as Number,
	bt.Name as TypeName
from 
	DocAction as da
	LEFT join Bill as b on b.GUID = da.ParentGUID
	LEFT join BillType as bt on bt.GUID = b.TypeGUID
	LEFT join Users as u on u.GUID = da.UserGUID
where ObjGUID = @BillGUID
union
select 
	2 as RowType,
	da.CreateDate,
	u.FirstName as UserName,
	da.Notes,
	b.GUID as DocGUID,
	b.TypeGUID as TypeGUID,
	b.Number as Number,
	bt.Name as TypeName
from 
	DocAction as da
	LEFT join Bill as b on b.GUID = da.ObjGUID
	LEFT join BillType as bt on bt.GUID = b.TypeGUID
	LEFT join Users as u on u.GUID = da.UserGUID
where ParentGUID = @BillGUID



";
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@BillGUID", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            // Fill without a table name creates one table per result set, named Table, Table1,
            // Table2 and so on, in the order the SELECTs run.
            _da.Fill(_ds);

            // The renames must follow the SELECT order exactly; adding, removing or reordering a
            // query shifts every later name. Here BillDetail is table 1 and BillItem table 2, the
            // reverse of the positions InsertBill reads.
            int tblName = 0;
            _ds.Tables[tblName++].TableName = "Bill";
            _ds.Tables[tblName++].TableName = "BillDetail";
            _ds.Tables[tblName++].TableName = "BillItem";
            _ds.Tables[tblName++].TableName = "SerialNum";
            _ds.Tables[tblName++].TableName = "ItemPicture";
            _ds.Tables[tblName++].TableName = "BillPayTerms";
            _ds.Tables[tblName++].TableName = "BillRelation";
            _ds.Tables[tblName++].TableName = "BillCash";
            // The Material result joins each material to every bill line using it, so a material
            // on three lines appears three times.
            _ds.Tables[tblName++].TableName = "Material";
            _ds.Tables[tblName++].TableName = "BillItemDet";
            _ds.Tables[tblName++].TableName = "EinvReceipt";
            // This table holds only lines with Qty above 0, with missing barcodes turned into
            // empty strings by isnull.
            _ds.Tables[tblName++].TableName = "BillItemDetForPrintBarcode";
            _ds.Tables[tblName++].TableName = "ZatcaDoc";
            // DocAction rows with RowType 1 are actions whose ObjGUID is this bill, described by
            // their parent bill; RowType 2 are actions whose ParentGUID is this bill, described by
            // the object bill. UNION removes exact duplicate rows between the two halves.
            _ds.Tables[tblName++].TableName = "DocAction";
            

            return _ds;
        }


        //get bill type corres to bill
        public static DataRow GetTypeRowOfBillGuid_FromCash(Guid billGUID)
        {
            // Reads the bill record, then looks its type up in the cached bill-type table instead
            // of querying the database.
            DataSet _ds = DbTools.GetRec("Bill", billGUID);

            if (_ds.Tables.Count > 0)
            {
                if (_ds.Tables[0].Rows.Count > 0)
                {
                    //get new bill type
                    Guid typeGUID = (Guid)_ds.Tables[0].Rows[0]["TypeGUID"];
                    // DataTable.Select filters the cached rows with the GUID written as a quoted
                    // string.
                    DataRow[] billTypeRow = DataAccess.CashingData.m_BillType.Select("GUID = '" + typeGUID.ToString() + "'");

                    // The type must exist in the cached table: an empty match makes this index
                    // throw IndexOutOfRangeException rather than return null, and a null cache
                    // throws before that.
                    return billTypeRow[0];
                }
            }
            // Null is returned only when the bill itself is not found.
            return null;
        }
        //get bill type corres to bill
        public static DataRow GetTypeRowOfBillGuid(Guid billGUID)
        {
            // Same as the cached variant but fetches the type row from vwBillType, returning null
            // if either the bill or its type is missing.
            DataSet _ds = DbTools.GetRec("Bill", billGUID);

            if (_ds.Tables.Count > 0)
            {
                if (_ds.Tables[0].Rows.Count > 0)
                {
                    //get new bill type
                    Guid typeGUID = (Guid)_ds.Tables[0].Rows[0]["TypeGUID"];
                    
                    DataSet _dsType = DataAccess.DbTools.GetRec("vwBillType", typeGUID);
                    if (_dsType.Tables.Count > 0 && _dsType.Tables[0].Rows.Count > 0)
                    {
                        return _dsType.Tables[0].Rows[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the procedure that builds the bill's journal entry with the given entry number;
        /// UseDefAcc is passed as a bit. The result is true or an exception, never false.
        /// </summary>
        public static bool GenEntry(Guid BillGuid, int EntryNum, bool UseDefAcc = false)
        {
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlCommand _cmd = new SqlCommand("prcBill_CreateEntry", _conn);
            _cmd.CommandType = CommandType.StoredProcedure;
            _cmd.Parameters.Add("@billGUID", System.Data.SqlDbType.UniqueIdentifier).Value = BillGuid;
            _cmd.Parameters.Add("@entryNum", System.Data.SqlDbType.Int).Value = EntryNum;
            // AddWithValue infers the SQL type from the bool, which maps to bit.
            _cmd.Parameters.AddWithValue("@UseDefAcc", UseDefAcc);

            bool RetVal;

            try
            {
                _cmd.ExecuteNonQuery();

                RetVal = true;

            }
            catch (Exception ex)
            {
                string s = ex.Message;
                // This false is overwritten by the rethrow and never reaches the caller.
                RetVal = false;
                throw ex;
            }

            finally
            {
                _cmd.Dispose();
            }

            return RetVal;
        }

        /// <summary>
        /// Runs the procedure that removes the bill's journal entry outside any transaction;
        /// returns true or throws.
        /// </summary>
        public static bool DeleteEntry(Guid BillGuid)
        {
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlCommand _cmd = new SqlCommand("prcBill_RemoveEntry", _conn);
            _cmd.CommandType = CommandType.StoredProcedure;
            _cmd.Parameters.Add("@billGUID", System.Data.SqlDbType.UniqueIdentifier).Value = BillGuid;

            bool RetVal;

            try
            {
                _cmd.ExecuteNonQuery();

                RetVal = true;

            }
            catch (Exception ex)
            {
                string s = ex.Message;
                RetVal = false;
                throw ex;
            }

            finally
            {
                _cmd.Dispose();
            }

            return RetVal;
        }

        /// <summary>
        /// Asks the re-pricing procedure to recompute the bill's prices using the given price type,
        /// passed as an int.
        /// </summary>
        public static bool Bill_RePricing(Guid BillGuid, int PriceType)
        {
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlCommand _cmd = new SqlCommand("prcBill_RePricing", _conn);
            _cmd.CommandType = CommandType.StoredProcedure;
            _cmd.Parameters.Add("@billGUID", System.Data.SqlDbType.UniqueIdentifier).Value = BillGuid;
            _cmd.Parameters.AddWithValue("@PriceType", PriceType);

            bool RetVal;

            try
            {
                _cmd.ExecuteNonQuery();

                RetVal = true;

            }
            catch (Exception ex)
            {
                string s = ex.Message;
                RetVal = false;
                throw ex;
            }

            finally
            {
                _cmd.Dispose();
            }

            return RetVal;
        }

        /// <summary>
        /// Counts rows in a table whose name is concatenated into the SQL text, so the name is
        /// checked first.
        /// </summary>
        public static int GetTableRowCount(string tablename)
        {
            // Only letters, digits, underscore, dot, square brackets and # are allowed, with at
            // least one character: dbo.[Bill] and #tmp pass, while a name with a space, quote or
            // semicolon is rejected before any SQL is built.
            if (tablename == null || !Regex.IsMatch(tablename, @"^[\w\.\[\]#]+$"))
                throw new ArgumentException("Invalid table name", "tablename");

            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlCommand _cmd = new SqlCommand("SELECT Count(*) from " + tablename, _conn);
            _cmd.CommandType = CommandType.Text;

            int iRecCount = 0;
            SqlDataReader _sqlReader = null;
            try
            {
                _sqlReader = _cmd.ExecuteReader();

                if (_sqlReader != null)
                {
                    if (_sqlReader.Read())
                    {
                        // GetInt32 fits COUNT(*), which SQL Server returns as int; a count above
                        // the int range would need COUNT_BIG and GetInt64.
                        iRecCount = _sqlReader.GetInt32(0);
                    }
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw ex;
            }

            finally
            {
                if (_sqlReader != null)
                    _sqlReader.Close();
                _cmd.Dispose();
            }

            return iRecCount;

        }

        /// <summary>
        /// Holds the number and GUID of a journal entry linked to a bill; m_Num stays 0 and m_Guid
        /// stays Guid.Empty until filled.
        /// </summary>
        public class EntryInfo
        {
            public int m_Num;
            public Guid m_Guid = Guid.Empty;

        }

        /// <summary>
        /// Finds the journal entry linked to a bill through EntryRelation and returns its number
        /// and GUID, or null when no link exists.
        /// </summary>
        public static EntryInfo GetEntryEntryOfBill(Guid BillGuid)
        {
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlCommand _cmd = new SqlCommand(
                "SELECT e.Number,e.GUID from EntryRelation AS er Inner Join Entry AS e On e.GUID = er.EntryGUID where er.ParentGUID = @ParentGUID",
                _conn);
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@ParentGUID", System.Data.SqlDbType.UniqueIdentifier).Value = BillGuid;

            SqlDataReader _sqlReader = null;
            EntryInfo Entry = null;
            try
            {
                _sqlReader = _cmd.ExecuteReader();

                if (_sqlReader != null)
                {
                    // Only the first row is read; with several linked entries and no ORDER BY,
                    // which one comes first is up to the server.
                    if (_sqlReader.Read())
                    {
                        Entry = new EntryInfo();
                        Entry.m_Num = _sqlReader.GetInt32(0);
                        Entry.m_Guid = _sqlReader.GetGuid(1);
                    }
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw ex;
            }

            finally
            {
                if (_sqlReader != null)
                    _sqlReader.Close();
                _cmd.Dispose();
            }

            return Entry;

        }

        /// <summary>
        /// Looks up a bill by type and number across all branches and returns its GUID, or
        /// Guid.Empty when none matches.
        /// </summary>
        public static Guid GetBillGUIDOfBillTypeAndNumber(Guid typeGuid, int number)
        {
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlCommand _cmd = new SqlCommand(
                "SELECT b.GUID from Bill AS b WHERE b.TypeGUID = @TypeGUID AND Number = @Number",
                _conn);
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@TypeGUID", System.Data.SqlDbType.UniqueIdentifier).Value = typeGuid;
            _cmd.Parameters.Add("@Number", System.Data.SqlDbType.Int).Value = number;

            SqlDataReader _sqlReader = null;
            Guid billGUID = Guid.Empty;
            try
            {
                _sqlReader = _cmd.ExecuteReader();

                if (_sqlReader != null)
                {
                    if (_sqlReader.Read())
                    {
                        // Without a branch filter and ORDER BY, two branches sharing a number give
                        // whichever row the server returns first.
                        billGUID = _sqlReader.GetGuid(0);
                    }
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw ex;
            }

            finally
            {
                if (_sqlReader != null)
                    _sqlReader.Close();
                _cmd.Dispose();
            }

            return billGUID;
        }

        /// <summary>
        /// Like GetBillGUIDOfBillTypeAndNumber but also restricted to one branch, so the same
        /// number in another branch is not matched.
        /// </summary>
        public static Guid GetOtherBillGUIDOfBillTypeAndNumberAndBranch(Guid typeGuid, int number, Guid BranchGUID)
        {
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlCommand _cmd = new SqlCommand(
                @"
SELECT b.GUID from Bill AS b WHERE 
    b.TypeGUID = @TypeGUID 
AND b.Number = @Number
AND b.BranchGUID = @BranchGUID
",
                _conn);
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@TypeGUID", System.Data.SqlDbType.UniqueIdentifier).Value = typeGuid;
            _cmd.Parameters.Add("@Number", System.Data.SqlDbType.Int).Value = number;
            _cmd.Parameters.AddWithValue("@BranchGUID", BranchGUID);

            SqlDataReader _sqlReader = null;
            Guid billGUID = Guid.Empty;
            try
            {
                _sqlReader = _cmd.ExecuteReader();

                if (_sqlReader != null)
                {
                    if (_sqlReader.Read())
                    {
                        billGUID = _sqlReader.GetGuid(0);
                    }
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                throw ex;
            }

            finally
            {
                if (_sqlReader != null)
                    _sqlReader.Close();
                _cmd.Dispose();
            }

            return billGUID;
        }
        #endregion

        #region Bill Print Style
        /// <summary>
        /// Replaces all fields of a print style: it deletes the style's existing field rows, then
        /// inserts one row per DataTable row. No transaction is used, so each statement commits on
        /// its own; a failing insert leaves the delete and earlier inserts in place.
        /// </summary>
        public static void SaveBillPrintStyleFields(Guid StyleGUID, DataTable StyleField)
        {
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlCommand _cmd = new SqlCommand("DELETE BillPrintStyleField WHERE [StyleGUID] = @StyleGUID", _conn);
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@StyleGUID", System.Data.SqlDbType.UniqueIdentifier).Value = StyleGUID;
            _cmd.ExecuteNonQuery();

            foreach (DataRow r in StyleField.Rows)
            {

                // The command text is switched from the delete to the insert on the first pass and
                // set again on every later pass.
                _cmd.CommandText =
                        "Insert into BillPrintStyleField" +
                        "(StyleGUID , Number, Caption, Field, FieldLine2, FieldLine3, Width, HeaderFormatGUID, DetailFormatGUID)" +
                        " SELECT @StyleGUID , @Number, @Caption, @Field, @FieldLine2, @FieldLine3, @Width, @HeaderFormatGUID, @DetailFormatGUID";

                // Parameters from the delete, or from the previous row, are cleared so each insert
                // gets exactly one set.
                _cmd.Parameters.Clear();
                _cmd.Parameters.Add("@StyleGUID", System.Data.SqlDbType.UniqueIdentifier).Value = StyleGUID;
                _cmd.Parameters.Add("@Number", System.Data.SqlDbType.Int).Value = r["Number"];
                _cmd.Parameters.Add("@Caption", System.Data.SqlDbType.VarChar).Value = r["Caption"];
                _cmd.Parameters.Add("@Field", System.Data.SqlDbType.VarChar).Value = r["Field"];
                _cmd.Parameters.Add("@FieldLine2", System.Data.SqlDbType.VarChar).Value = r["FieldLine2"];
                _cmd.Parameters.Add("@FieldLine3", System.Data.SqlDbType.VarChar).Value = r["FieldLine3"];
                _cmd.Parameters.Add("@Width", System.Data.SqlDbType.Int).Value = r["Width"];
                // A null header or detail format GUID is stored as Guid.Empty instead of NULL.
                _cmd.Parameters.Add("@HeaderFormatGUID", System.Data.SqlDbType.UniqueIdentifier).Value = r.IsNull("HeaderFormatGUID") ? System.Guid.Empty : r["HeaderFormatGUID"];
                _cmd.Parameters.Add("@DetailFormatGUID", System.Data.SqlDbType.UniqueIdentifier).Value = r.IsNull("DetailFormatGUID") ? System.Guid.Empty : r["DetailFormatGUID"];
                _cmd.ExecuteNonQuery();
            }
        }

        //-----------------------------------------------------------------------------------------
        public static bool DelBillPrintStyle(Guid StyleGUID)
        {
            // Deletes only the style row itself; its field rows in BillPrintStyleField are not
            // touched here.
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlCommand _cmd = new SqlCommand("DELETE BillPrintStyle WHERE [GUID] = @StyleGUID", _conn);
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@StyleGUID", System.Data.SqlDbType.UniqueIdentifier).Value = StyleGUID;
            _cmd.ExecuteNonQuery();
            return true;

        }

        //---------------------------------------------------------------------------------------
        public static Guid UpdateInsertBillPrintStyle(DataRow r)
        {
            // Writes a print-style row through the update-insert procedure and returns the row's
            // own GUID column, not a value from the server.
            SqlCommand _sqlCommand = new SqlCommand(AccDbConst.StoredProcedure.prcBillPrintStyle_UpdateInsert, (SqlConnection)GetConnection());

            _sqlCommand.CommandType = CommandType.StoredProcedure;
            _sqlCommand.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Number", r["Number"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Name", r["Name"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@LatinName", r["LatinName"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Type", r["Type"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@TopMargin", r["TopMargin"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@BottomMargin", r["BottomMargin"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@LeftMargin", r["LeftMargin"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@RightMargin", r["RightMargin"]));
            // PageOriantation, VirticalLines and HorizintalLines are spelled as they are because
            // the parameter and column names must match the procedure and the DataRow exactly.
            _sqlCommand.Parameters.Add(new SqlParameter("@PageOriantation", r["PageOriantation"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@PaperKind", r["PaperKind"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@CustomPageHeight", r["CustomPageHeight"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@CustomPageWidth", r["CustomPageWidth"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Continuous", r["Continuous"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@RowHeight", r["RowHeight"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@FontFamily", r["FontFamily"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@FontSize", r["FontSize"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@FontStyle", r["FontStyle"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@Printer", r["Printer"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@VirticalLines", r["VirticalLines"]));
            _sqlCommand.Parameters.Add(new SqlParameter("@HorizintalLines", r["HorizintalLines"]));

            Guid _billStyleGUID;

            try
            {
                _sqlCommand.ExecuteNonQuery();
                _billStyleGUID = (Guid)r[DataAccess.DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                _billStyleGUID = Guid.Empty;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }

            return _billStyleGUID;
        }

        /// <summary>
        /// Lists every print style of one type ordered by Number; the table is returned even when
        /// empty, so null appears only if Fill created no table.
        /// </summary>
        public static DataTable GetBillPrintStylesListType(int Type)
        {
            DataSet _ds = new DataSet("BillPrintStyle");
            SqlCommand _cmd = new SqlCommand(
                @"
select ps.*
from BillPrintStyle AS ps 
WHERE ps.Type = @Type Order by Number",

                (SqlConnection)GetConnection());

            _cmd.CommandType = CommandType.Text;

            _cmd.Parameters.Add("@Type", System.Data.SqlDbType.Int).Value = Type;

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillPrintStyle");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        /// <summary>
        /// Lists styles of one type together with their isSelected and isDefault flags for a bill
        /// type; rows not linked to that bill type come back with both flags NULL from the left
        /// join.
        /// </summary>
        public static DataTable GetBillPrintStylesListType(Guid BillTypeGUID, int Type)
        {
            DataSet _ds = new DataSet("BillPrintStyle");

            string SelStr = "SELECT * FROM ";

            SelStr =
            @"
select ps.*, btps.isSelected, btps.isDefault 
from BillPrintStyle AS ps ";

            // Users who are neither admin nor flagged m_AllRec only see styles whose Security row
            // shares a bit with their flag: with user flag 4 (binary 100), BrowseFlag 6 (110)
            // gives 4 and is shown, while BrowseFlag 3 (011) gives 0 and is hidden.
            if (!BaseClass.GetCurrentUserInfo().m_Admin && ! BaseClass.GetCurrentUserInfo().m_AllRec)
            {
                SelStr +=
                @"
INNER JOIN Security AS s ON s.GUID = ps.GUID AND s.BrowseFlag & @UserFlag <> 0 
";

            }
            SelStr +=
                @"
LEFT JOIN BillTypePrintStyle AS btps on ps.GUID = btps.PrintStyleGUID AND btps.BillTypeGUID = @BillTypeGUID 
WHERE ps.Type = @Type Order by Number";



            SqlCommand _cmd = new SqlCommand(
                SelStr,
                (SqlConnection)GetConnection());

            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@BillTypeGUID", System.Data.SqlDbType.UniqueIdentifier).Value = BillTypeGUID;
            _cmd.Parameters.Add("@Type", System.Data.SqlDbType.Int).Value = Type;
            // @UserFlag is added in every case; when the Security join is not in the text the
            // parameter is simply unused by the query.
            _cmd.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = BaseClass.GetCurrentUserInfo().m_Flag;

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillPrintStyle");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        //----------------------------------------------------------------
        public static DataRow GetDefaultBillPrintStylesListType(Guid BillTypeGUID, int Type)
        {
            // Returns the first style of the type, by Number, that is marked default for the bill
            // type, or null if none is.
            DataSet _ds = new DataSet("BillPrintStyle");
            SqlCommand _cmd = new SqlCommand(
                "select ps.*, btps.isSelected, btps.isDefault " +
                "from BillPrintStyle AS ps "+
                "LEFT JOIN BillTypePrintStyle AS btps on ps.GUID = btps.PrintStyleGUID AND btps.BillTypeGUID = @BillTypeGUID " +
                "WHERE ps.Type = @Type and isdefault = 1 " +
                " Order by Number",
                (SqlConnection)GetConnection());

            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@BillTypeGUID", System.Data.SqlDbType.UniqueIdentifier).Value = BillTypeGUID;
            _cmd.Parameters.Add("@Type", System.Data.SqlDbType.Int).Value = Type;

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillPrintStyle");

            if (_ds.Tables.Count > 0 && _ds.Tables[0].Rows.Count > 0)
                return _ds.Tables[0].Rows[0];

            return null;
        }

        //----------------------------------------------------------------
        public static DataTable GetPrintStylesFieldsList(Guid StyleGUID)
        {
            // Returns the style's field rows ordered by Number, the order SaveBillPrintStyleFields
            // stores them in.
            DataSet _ds = new DataSet("BillPrintStyleField");
            SqlCommand _cmd = new SqlCommand("SELECT * FROM BillPrintStyleField WHERE StyleGUID = @StyleGUID ORDER BY Number", (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@StyleGUID", System.Data.SqlDbType.UniqueIdentifier).Value = StyleGUID;
            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillPrintStyleField");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        #endregion

        #region Bill List

        /// <summary>
        /// Lists bills of one type dated from FromDate to ToDate, both ends included by BETWEEN,
        /// ordered by number, with the number of each bill's journal entry.
        /// </summary>
        public static DataTable GetBillList(Guid TypeGUID, DateTime FromDate, DateTime ToDate)
        {
            DataSet _ds = new DataSet("Bill");
            // The left joins keep bills without an entry (EntryNum NULL); a bill linked to two
            // entries appears twice.
            SqlCommand _cmd = new SqlCommand("SELECT b.*, e.Number as EntryNum FROM Bill as b left join EntryRelation as er on er.ParentGUID = b.GUID left join Entry as e on er.EntryGUID = e.GUID WHERE b.typeGUID = @TypeGUID AND b.Date Between @FromDate AND @EndDate ORDER BY b.Number",
                (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@TypeGUID", System.Data.SqlDbType.UniqueIdentifier).Value = TypeGUID;
            _cmd.Parameters.Add(new SqlParameter("@FromDate", FromDate));
            _cmd.Parameters.Add(new SqlParameter("@EndDate", ToDate));

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillList");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        public static bool AddNotesToBill(Guid GUID, string newNotes)
        {
            // A NULL Notes takes the new text alone; otherwise the text is appended after a
            // backslash separator.
            SqlCommand _sqlCommand = new SqlCommand("Update Bill SET Notes = ISNULL(Notes + '\\', '') + @NewNotes where guid = @guid", (SqlConnection)GetConnection());
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Add(new SqlParameter("@GUID", GUID));
            // A null newNotes is sent as an empty string, so the existing notes still receive the
            // trailing backslash separator.
            _sqlCommand.Parameters.Add(new SqlParameter("@NewNotes", newNotes ?? ""));
            try
            {
                _sqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }
            return true;
        }

        public static bool AddNotesToTrans(Guid GUID, string newNotes)
        {
            // Same append rule as AddNotesToBill applied to Trans: notes "a" plus "b" become
            // "a\b", NULL notes plus "b" become "b".
            SqlCommand _sqlCommand = new SqlCommand("Update Trans SET Notes = ISNULL(Notes + '\\', '') + @NewNotes where guid = @guid", (SqlConnection)GetConnection());
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Add(new SqlParameter("@GUID", GUID));
            _sqlCommand.Parameters.Add(new SqlParameter("@NewNotes", newNotes ?? ""));
            try
            {
                _sqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }
            return true;
        }

        public static bool AddNotesToProd(Guid GUID, string newNotes)
        {
            // Same append rule for Prod; the C# "\\" is a single backslash in the SQL text.
            SqlCommand _sqlCommand = new SqlCommand("Update Prod SET Notes = ISNULL(Notes + '\\', '') + @NewNotes where guid = @guid", (SqlConnection)GetConnection());
            _sqlCommand.CommandType = CommandType.Text;
            _sqlCommand.Parameters.Add(new SqlParameter("@GUID", GUID));
            _sqlCommand.Parameters.Add(new SqlParameter("@NewNotes", newNotes ?? ""));
            try
            {
                _sqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }
            finally
            {
                _sqlCommand.Dispose();
            }
            return true;
        }

        #endregion

        #region Bill in Stock Transfer

        /// <summary>
        /// Returns the vwBillType row or rows with type 2 and Number 1; the table may be empty.
        /// </summary>
        public static DataTable GetBeginInventoryBillType()
        {
            DataSet _ds = new DataSet("BillType");
            SqlCommand _cmd = new SqlCommand("select * from vwBillType where type = 2 and Number = 1", (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillType");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        #endregion

        #region Stock Transfer In

        /// <summary>
        /// Returns the vwBillType rows with type 2 and Number 3 from the database.
        /// </summary>
        public static DataTable GetTransferInBillType()
        {
            DataSet _ds = new DataSet("BillType");
            SqlCommand _cmd = new SqlCommand("select * from vwBillType where type = 2 and Number = 3", (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillType");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        // get bill type from cash

        public static DataRow[] GetTransferInBillType_FromCash()
        {
            // A null cache returns null instead of throwing, unlike GetTypeRowOfBillGuid_FromCash.
            if (DataAccess.CashingData.m_BillType == null) return null;

            // Uses the same filter as GetTransferInBillType against the cached table; no match
            // gives null rather than an empty array.
            DataRow[] r = DataAccess.CashingData.m_BillType.Select("type = 2 and Number = 3");
            if (r == null || r.Length == 0) return null;

            return r;
        }

        //-------------------

        public static DataRow[] GetBeginInventoryBillType_FromCash()
        {
            if (DataAccess.CashingData.m_BillType == null) return null;

            // Cached counterpart of GetBeginInventoryBillType with the type 2, Number 1 filter.
            DataRow[] r = DataAccess.CashingData.m_BillType.Select("type = 2 and Number = 1");
            if (r == null || r.Length == 0) return null;

            return r;
        }

        //-------------------------
        public class OutInBillInfo
        {
            /// <summary>
            /// outg and ing receive the GUIDs of the two header rows written by InsertOutInBill and
            /// UpdateOutInBill; both are reset to Guid.Empty when those fail.
            /// </summary>
            public Guid outg = Guid.Empty;
            public Guid ing = Guid.Empty;

            public Guid outStoreGUID = Guid.Empty;
            /// <summary>
            /// inStoreGUID must be set by the caller before InsertOutInBill or UpdateOutInBill,
            /// because it is written into every item row of the second bill.
            /// </summary>
            public Guid inStoreGUID = Guid.Empty;
        }
        
        #endregion

        #region Stock Transfer Out
        public static DataTable GetTransferOutBillType()
        {
            DataSet _ds = new DataSet("BillType");
            // Returns the vwBillType rows with type 2 and Number 4; GetStockTransfer and
            // GetOutBillOfInBillGuidForStockTransfer index Rows[0] of this result, so it must not
            // be empty for them.
            SqlCommand _cmd = new SqlCommand("select * from vwBillType where type = 2 and Number = 4", (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillType");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }


    #endregion

        #region Stock Transfer In with Entry

        public static DataTable GetTransferWithEntryInBillType()
        {
            DataSet _ds = new DataSet("BillType");
            // Returns the vwBillType rows with type 2 and Number 5.
            SqlCommand _cmd = new SqlCommand("select * from vwBillType where type = 2 and Number = 5", (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillType");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        // get bill type from cash

        public static DataRow[] GetTransferWithEntryInBillType_FromCash()
        {
            if (DataAccess.CashingData.m_BillType == null) return null;

            // Cached form of the type 2, Number 5 lookup, returning null for a missing cache or no
            // match.
            DataRow[] r = DataAccess.CashingData.m_BillType.Select("type = 2 and Number = 5");
            if (r == null || r.Length == 0) return null;

            return r;
        }

        #endregion

        #region Stock Transfer Out with Entry
        public static DataTable GetTransferWithEntryOutBillType()
        {
            DataSet _ds = new DataSet("BillType");
            // Returns the vwBillType rows with type 2 and Number 6, which
            // GetOutBillOfInBillGuidForStockTransferWithEntry reads as its type.
            SqlCommand _cmd = new SqlCommand("select * from vwBillType where type = 2 and Number = 6", (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillType");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        #endregion

        //====================================================================
        //===============================
        // internal Functions
        //===============================    

        public static bool InsertOutInBill(DataSet ds, ref OutInBillInfo outInBillInfo)
        {
            // Writes a pair of bills from one data set in one transaction: header rows 0 and 1 of
            // table 0, with table 1's items saved under both.
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlTransaction _trans = _conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBill);

            try
            {
                // Row 0 of the header table becomes outg and row 1 becomes ing, so the header
                // table needs at least two rows.
                outInBillInfo.outg = UpdateInsertBillHeader(ds.Tables[0].Rows[0], _conn, _trans);
                outInBillInfo.ing = UpdateInsertBillHeader(ds.Tables[0].Rows[1], _conn, _trans);

                // The first insert uses the rows as supplied, so their ParentGUID must already be
                // the first bill's GUID.
                InsertBillItem(outInBillInfo.outg, ds.Tables[1], _conn, _trans);

                // The same item rows are rewritten for the second bill: store from inStoreGUID,
                // parent from ing, and a new GUID so the copies do not reuse the first bill's item
                // keys. These changes stay in the caller's DataTable after the method returns.
                foreach(DataRow r in ds.Tables[1].Rows)
                {
                    r["StoreGUID"] = outInBillInfo.inStoreGUID;
                    r["ParentGUID"] = outInBillInfo.ing;
                    r["GUID"] = Guid.NewGuid();
                }
                InsertBillItem(outInBillInfo.ing, ds.Tables[1], _conn, _trans);
                
                _trans.Commit();
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                _trans.Rollback(AccDbConst.Trans.UpdateInsertBill);
                // Both GUIDs are cleared in the caller's info object before the rethrow, so after
                // a failure it no longer points at bills that were rolled back.
                outInBillInfo.outg = Guid.Empty;
                outInBillInfo.ing = Guid.Empty;

                throw ex;
            }
            finally
            {
                _trans.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Update counterpart of InsertOutInBill: rewrites both headers and replaces both bills'
        /// items inside one transaction.
        /// </summary>
        public static bool UpdateOutInBill(DataSet ds, ref OutInBillInfo outInBillInfo)
        {
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlTransaction _trans = _conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBill);

            try
            {
                outInBillInfo.outg = UpdateInsertBillHeader(ds.Tables[0].Rows[0], _conn, _trans);

                outInBillInfo.ing = UpdateInsertBillHeader(ds.Tables[0].Rows[1], _conn, _trans);

                // The first bill's items are deleted and reinserted from the rows as supplied,
                // before those rows are altered for the second bill.
                DeleteBillItem(outInBillInfo.outg, _conn, _trans);

                InsertBillItem(outInBillInfo.outg, ds.Tables[1], _conn, _trans);


                // The second bill's old items are deleted before the rewritten copies go in, so it
                // ends up with exactly the same lines as the first bill, each with a new GUID.
                DeleteBillItem(outInBillInfo.ing, _conn, _trans);

                foreach (DataRow r in ds.Tables[1].Rows)
                {
                    r["StoreGUID"] = outInBillInfo.inStoreGUID;
                    r["ParentGUID"] = outInBillInfo.ing;
                    r["GUID"] = Guid.NewGuid();
                }
                InsertBillItem(outInBillInfo.ing, ds.Tables[1], _conn, _trans);
                _trans.Commit();
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                _trans.Rollback(AccDbConst.Trans.UpdateInsertBill);
                outInBillInfo.outg = Guid.Empty;
                outInBillInfo.ing = Guid.Empty;

                throw ex;
            }
            finally
            {
                _trans.Dispose();
            }
            return true;
        }

        //===============================
        #region Stock Transfer & Cloud Integration

        public static DataSet GetStockTransfer(Guid g, SqlConnection CloudeConn = null)
        {
            // Builds a DataSet with the matching out-type transfer bills plus the given bill as
            // the last Bill row, and that bill's items with material units and barcodes.
            // CloudeConn, when given, replaces the default connection for the adapter.
            DataSet _ds = new DataSet();
            SqlDataAdapter _da = new SqlDataAdapter();
            var _conn = (SqlConnection)GetConnection();
            if (CloudeConn != null)
                _conn = CloudeConn;
            _da.SelectCommand = new SqlCommand("", _conn);

            //-------

            _da.SelectCommand.CommandText =
            @"
SELECT bu.*, u.LoginName as UserName
FROM 
    Bill as bu
    LEFT JOIN Users as u on u.GUID = bu.UserGUID
WHERE bu.GUID = @g
";
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@g", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            _da.Fill(_ds, "Bill");

            //-----------
            int number = (int)_ds.Tables[0].Rows[0]["Number"];
            Guid branch = (Guid)_ds.Tables[0].Rows[0]["BranchGUID"];
            // The out bill type is found through GetTransferOutBillType, which queries
            // GetConnection() even when a cloud connection was supplied.
            Guid billTypeGuid = (Guid)GetTransferOutBillType().Rows[0]["GUID"];


            // The type GUID, number and branch are built into the SQL text rather than passed as
            // parameters; the command's earlier @g parameter is still attached and unused by this
            // text.
            _da.SelectCommand.CommandText =
            @"
SELECT *, u.LoginName as UserName 
from bill AS b 
INNER JOIN BillType AS bt on Bt.GUID = b.TypeGUID 
LEFT JOIN Users as u on u.GUID = b.UserGUID 
where b.TypeGuid ='" + billTypeGuid.ToString() + "' and b.number = " + number.ToString() + " AND BranchGUID = '" + branch.ToString() + "' Order by bt.Number DESC";

            _da.SelectCommand.CommandType = CommandType.Text;
            DataSet _ds1 = new DataSet();
            // SELECT * over bill and BillType yields duplicate column names; Fill keeps the first
            // under its own name and renames later ones with a numeric suffix, so the bill's GUID
            // and Number keep their plain names.
            _da.Fill(_ds1, "Bill");
            // The original bill is copied column by column into a new row of the result table,
            // which works because every column of the first query (bill columns and UserName) also
            // exists there; the BillType columns of this row stay empty.
            DataRow r = _ds1.Tables[0].NewRow();
            foreach (DataColumn c in _ds.Tables[0].Columns)
            {
                r[c.ColumnName] = _ds.Tables[0].Rows[0][c.ColumnName]; 
            }
            _ds1.Tables[0].Rows.Add(r);
            //-------

            _da.SelectCommand.CommandText =
@"
SELECT
mt.Name AS MatName, co.Name AS CostName, 
mt.LatinName AS MatLatinName, co.LatinName AS CostLatinName,
mt.Code AS MatCode, co.Code AS CostCode,
mt.Unit1, mt.Unit2, mt.Unit3, mt.Barcode, mt.Barcode2, mt.Barcode3, mt.Unit2Val, mt.Unit3Val,
d.* FROM BillItem d 
INNER JOIN Material as mt on mt.GUID =  d.MatGUID  
Left Join CostCenter as co on co.GUID = d.CostGUID  
Left Join Store as st on st.GUID = d.StoreGUID  
WHERE d.ParentGUID = @g 
order by d.Number
";
            // The items query runs on the same adapter with @g re-added, and returns only the
            // given bill's items, not those of the matched out bills.
            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@g", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            _da.Fill(_ds1, "BillItem");
            //--------

            return _ds1;
        }

        public static bool DeleteStockTransfer(Guid guid, Guid guid2)
        {

            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlTransaction _trans = _conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBill);
            SqlCommand _sqlCommand = new SqlCommand("Delete Bill Where GUID = @GUID", _conn, _trans);
            _sqlCommand.CommandType = CommandType.Text;

            try
            {

                _sqlCommand.Parameters.Clear();
                _sqlCommand.Parameters.Add("@GUID", System.Data.SqlDbType.UniqueIdentifier).Value = guid;
                // Unpost, detail removal and header delete all join the same transaction, so if
                // the second bill fails the first bill's deletion is rolled back too.
                if (UnPostBill(guid, _conn, _trans))
                {

                    if (DeleteBillDetail(guid, _conn, _trans))
                    {

                        _sqlCommand.ExecuteNonQuery();
                    }
                }

                _sqlCommand.Parameters.Clear();
                _sqlCommand.Parameters.Add("@GUID", System.Data.SqlDbType.UniqueIdentifier).Value = guid2;
                if (UnPostBill(guid2, _conn, _trans))
                {

                    if (DeleteBillDetail(guid2, _conn, _trans))
                    {

                        _sqlCommand.ExecuteNonQuery();
                    }
                }

                _trans.Commit();
            }
            catch (Exception ex)
            {
                _trans.Rollback(AccDbConst.Trans.UpdateInsertBill);
                throw ex;
            }
            finally
            {
                _trans.Dispose();
                _sqlCommand.Dispose();
            }
            return true;
        }


        /// <summary>
        /// Given one bill, finds the bill of the out transfer type with the same number, regardless
        /// of branch, and returns its GUID or Guid.Empty.
        /// </summary>
        public static Guid GetOutBillOfInBillGuidForStockTransfer(Guid g)
        {
            DataSet _ds1 = DbTools.GetRec("Bill", g);
            // The given bill must exist, or Rows[0] throws before any lookup.
            int number = (int)_ds1.Tables[0].Rows[0]["Number"];

            DataTable _Typetable = GetTransferOutBillType();
            Guid billTypeGuid = (Guid)_Typetable.Rows[0]["GUID"];
            Guid Typebranch = (Guid)_Typetable.Rows[0]["BranchGUID"];


            SqlDataAdapter _da = new SqlDataAdapter();
            _da.SelectCommand = new SqlCommand("", (SqlConnection)GetConnection());
            _da.SelectCommand.CommandText =
            @"
SELECT b.GUID 
from 
bill AS b 
INNER JOIN BillType AS bt on Bt.GUID = b.TypeGUID 
where 
    b.TypeGuid ='" + billTypeGuid.ToString() + "' and b.number = " + number.ToString() + " Order by bt.Number DESC";

            _da.SelectCommand.CommandType = CommandType.Text;

            DataSet _ds = new DataSet();
            _da.Fill(_ds, "Bill");

            // With several matches, the row whose bill type has the highest Number is taken.
            if (_ds != null && _ds.Tables.Count > 0 && _ds.Tables[0].Rows.Count > 0)
            {
                return (Guid)_ds.Tables[0].Rows[0]["GUID"];
            }
            else
            {
                return Guid.Empty;
            }

        }

        /// <summary>
        /// Like GetOutBillOfInBillGuidForStockTransfer but uses the type from
        /// GetTransferWithEntryOutBillType and also requires the same branch as the given bill.
        /// </summary>
        public static Guid GetOutBillOfInBillGuidForStockTransferWithEntry(Guid g ,SqlConnection cloudConn = null)
        {
            DataSet _ds1 = DbTools.GetRec("Bill", g);
            int number = (int)_ds1.Tables[0].Rows[0]["Number"];

            DataTable _Typetable = GetTransferWithEntryOutBillType();
            Guid billTypeGuid = (Guid)_Typetable.Rows[0]["GUID"];

            // The given bill's BranchGUID must be non-null for this cast.
            Guid invBranch = (Guid)_ds1.Tables[0].Rows[0]["BranchGUID"];

            SqlDataAdapter _da = new SqlDataAdapter();

            // The search runs on GetConnection(); the cloudConn argument does not take part.
            var _conn = (SqlConnection)GetConnection();
            _da.SelectCommand = new SqlCommand("", _conn);

            _da.SelectCommand.CommandText =
@"SELECT b.GUID from bill AS b INNER JOIN BillType AS bt on Bt.GUID = b.TypeGUID where 
b.TypeGuid ='" + billTypeGuid.ToString() + "'" + "and b.BranchGuid ='" + invBranch.ToString() +
"' and b.number = " + number.ToString() + " Order by bt.Number DESC";

            _da.SelectCommand.CommandType = CommandType.Text;

            DataSet _ds = new DataSet();
            _da.Fill(_ds, "Bill");

            if (_ds != null && _ds.Tables.Count > 0 && _ds.Tables[0].Rows.Count > 0)
            {
                return (Guid)_ds.Tables[0].Rows[0]["GUID"];
            }
            else
            {
                return Guid.Empty;
            }
        }

        #endregion
     //========================================================end
        public static DataRow GetStandardBillTypeRowOfSortNum(int Number)
        {
            // Returns the first vwBillType row with type 2 and the given Number, or null; the
            // fixed-number getters above are specific cases of this lookup.
            SqlConnection _conn = (SqlConnection)GetConnection();

            SqlDataAdapter _da = new SqlDataAdapter("SELECT bt.* from vwBillType AS bt where Type = 2 AND Number = @Number", _conn);

            _da.SelectCommand.CommandType = CommandType.Text;

            _da.SelectCommand.Parameters.Add("@Number", System.Data.SqlDbType.Int).Value = Number;

            try
            {
                DataTable _dt = new DataTable();
                _da.Fill(_dt);

                if (_dt.Rows.Count > 0)
                    return _dt.Rows[0];
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                throw ex;
            }

            return null;
        }

        //===========================

        public static DataTable GetBillPaymrnts(Guid BillGUID)
        {
            // Lists payments recorded against a bill: each BillPay row is traced to its entry
            // detail and entry, and, when present, to the bond that owns the entry and the bond's
            // type.
            DataSet _ds = new DataSet("BillPay");
            SqlCommand _cmd = new SqlCommand(
                    "SELECT bo.GUID AS BondGUID, bo.Number as BondNumber, e.GUID as EntryGUID, e.Number AS EntryNumber, e.Date, et.Name, p.Value, p.Notes " +
                    "FROM " +
                    "BillPay as p " +
                    "inner join EntryDetail AS d on d.GUID = p.EntryDetailGUID " +
                    "inner join Entry as e on e.GUID = d.ParentGUID " +
                    "LEFT JOIN EntryRelation AS er on er.EntryGUID = e.GUID " +
                    "LEFT JOIN Bond AS bo on bo.GUID = er.ParentGUID " +
                    "LEFT JOIN EntryType AS et on bo.TypeGUID = et.GUID " +
                    "WHERE BillGUID = @BillGUID Order by e.Date, bo.Number",
                (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@BillGUID", System.Data.SqlDbType.UniqueIdentifier).Value = BillGUID;

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "BillPay");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        /// <summary>
        /// Lists links where this bill is the parent, joined to each child bill's number and type
        /// name; this is the reverse of the BillRelation table in GetBill, which lists this bill's
        /// parents.
        /// </summary>
        public static DataTable GetBillRelated(Guid BillGUID)
        {
            DataTable _ds = new DataTable("BillRepation");
            SqlCommand _cmd = new SqlCommand(
                "SELECT " +
                "r.*, bt.Name, b.Number AS BillNumber " +
                "FROM BillRelation as r inner join Bill as b on b.GUID = r.BillGUID inner join BillType as bt on bt.GUID = b.TypeGUID " +
                "WHERE r.ParentGUID = @BillGUID "
                , (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.Add("@BillGUID", System.Data.SqlDbType.UniqueIdentifier).Value = BillGUID;

            // Filling a DataTable directly returns it even when empty, so this method never
            // returns null.
            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds);

            return _ds;
        }

        //----------------------------------------------------------------------
        public static DataTable GetSalesBillListByNumber(int Number)
        {
            // Finds bills by number among rows with btType 1 and btBillType 1, across all branches
            // and dates, adding the e-invoice uuid (empty when none), the ICV value and the branch
            // name.
            DataSet _ds = new DataSet("Bill");
            SqlCommand _cmd = new SqlCommand(
            @"
--declare @Number as int

select bu.*, isnull(u.uuid, '') as uuid, z.ICV, br.Name as BranchName
from 
    vwExt_Bu as bu 
    left join EInvReceipt as u on u.DocGUID = bu.buguid
    left join ZatcaDoc as z on z.UUID = bu.buguid
    left Join Branch as br on br.GUID = bu.buBranchGUID
where btType = 1 and btBillType = 1 and buNumber = @Number ORDER By buDate, buNumber
",


                (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.AddWithValue("@Number", Number);

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "Bill");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        //----------------------------------------------------------------------
        public static DataTable GetSalesBillListByGUID(Guid GUID)
        {
            // Same lookup as GetSalesBillListByNumber but by bill GUID, and without the ZatcaDoc
            // join.
            DataSet _ds = new DataSet("Bill");
            SqlCommand _cmd = new SqlCommand(
            @"
--declare @GUID uniqueidentifier
select bu.*, isnull(u.uuid, '') as uuid, br.Name as BranchName
from 
    vwExt_Bu as bu 
    left join EInvReceipt as u on u.DocGUID = bu.buguid
    left Join Branch as br on br.GUID = bu.buBranchGUID
where btType = 1 and btBillType = 1 and buGUID = @GUID ORDER By buDate, buNumber
",


                 (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.AddWithValue("@GUID", GUID);

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "Bill");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        //----------------------------------------------------------------------
        public static DataTable GetSalesBillListByUUID(string uuid)
        {
            // Finds bills whose receipt uuid contains the given text; the value is wrapped in % so
            // "AB" matches any uuid containing AB.
            DataSet _ds = new DataSet("Bill");
            SqlCommand _cmd = new SqlCommand(
            @"
--declare @uuid varchar(max)

select bu.*, isnull(u.uuid, '') as uuid, br.Name as BranchName
from 
    vwExt_Bu as bu 
    left join EInvReceipt as u on u.DocGUID = bu.buguid
    left Join Branch as br on br.GUID = bu.buBranchGUID
where
bu.btBillType = 1
and
u.uuid like @uuid
",
                 (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.AddWithValue("@uuid", "%" + uuid + "%");

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "Bill");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        //----------------------------------------------------------------------
        public static DataTable GetSalesBillListByQRCode(string QrCode)
        {
            // Finds bills whose identifier appears inside a scanned QR code text: the code must
            // contain either the receipt uuid or the bill GUID in its text form.
            DataSet _ds = new DataSet("Bill");
            SqlCommand _cmd = new SqlCommand(
            @"
--declare @QRCode varchar(max)

select bu.*, isnull(u.uuid, '') as uuid, br.Name as BranchName
from 
    vwExt_Bu as bu 
    left join EInvReceipt as u on u.DocGUID = bu.buguid
    left Join Branch as br on br.GUID = bu.buBranchGUID
where
bu.btBillType = 1
and
(
@QRCode like '%' + u.uuid + '%'
OR
@QRCode like '%' + cast(bu.buGUID as varchar(max)) + '%'
)
",
                 (SqlConnection)GetConnection());
            _cmd.CommandType = CommandType.Text;
            _cmd.Parameters.AddWithValue("QrCode", QrCode);

            new SqlDataAdapter { SelectCommand = _cmd }.Fill(_ds, "Bill");

            if (_ds.Tables.Count > 0)
                return _ds.Tables[0];

            return null;
        }

        /// <summary>
        /// Saves a whole bill in one call by handing each named table to a stored procedure as a
        /// table-valued parameter inside a transaction. The tables are looked up by name, so the
        /// data set needs Bill, BillItem, BillDetail, SerialNum, ItemPicture, BillPayTerms,
        /// BillRelation, BillCash and BillItemDet, with columns that fit the procedure's table
        /// types.
        /// </summary>
        public static Guid InsertBill_Faster(DataSet ds)
        {
            SqlConnection _conn = (SqlConnection)GetConnection();
            SqlTransaction _trans = _conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertBill);
            Guid _billGUID = Guid.Empty;
            try
            {
                SqlCommand _sqlCommand = new SqlCommand("prcBill_InsertFaster", (SqlConnection)GetConnection(), _trans);
                _sqlCommand.CommandType = CommandType.StoredProcedure;
                // A CommandTimeout of 0 means the call waits with no time limit, so a large bill
                // is not cut off.
                _sqlCommand.CommandTimeout = 0;
                SqlParameter p;

                p = new SqlParameter("@BillTbl", ds.Tables["Bill"]);
                // Structured marks the parameter as a table-valued parameter, sending the
                // DataTable's rows to the server in one round trip.
                p.SqlDbType = System.Data.SqlDbType.Structured;
                _sqlCommand.Parameters.Add(p);

                p = new SqlParameter("@BillItemTbl", ds.Tables["BillItem"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                _sqlCommand.Parameters.Add(p);

                p = new SqlParameter("@BillDetailTbl", ds.Tables["BillDetail"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                _sqlCommand.Parameters.Add(p);

                p = new SqlParameter("@SerialNumTbl", ds.Tables["SerialNum"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                _sqlCommand.Parameters.Add(p);

                p = new SqlParameter("@BillItemPictureTbl", ds.Tables["ItemPicture"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                _sqlCommand.Parameters.Add(p);

                p = new SqlParameter("@BillPayTermsTbl", ds.Tables["BillPayTerms"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                _sqlCommand.Parameters.Add(p);

                p = new SqlParameter("@BillRelationTbl", ds.Tables["BillRelation"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                _sqlCommand.Parameters.Add(p);

                p = new SqlParameter("@BillCashTbl", ds.Tables["BillCash"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                _sqlCommand.Parameters.Add(p);

                p = new SqlParameter("@BillItemDetTbl", ds.Tables["BillItemDet"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                _sqlCommand.Parameters.Add(p);

                _sqlCommand.ExecuteNonQuery();

                // The returned GUID is read from the first Bill row after the procedure runs, so
                // that table must have at least one row.
                _billGUID = (Guid)ds.Tables["Bill"].Rows[0][DataAccess.DbConst.Fields.FldGUID];
                _trans.Commit();
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                _trans.Rollback(AccDbConst.Trans.UpdateInsertBill);
                _billGUID = Guid.Empty;

                throw ex;
            }
            finally
            {
                _trans.Dispose();
            }
            return _billGUID;
        }

        /// <summary>
        /// Same table-valued save as InsertBill_Faster but on a command the caller supplies; the
        /// caller owns its connection and transaction, so nothing is committed or rolled back here.
        /// </summary>
        public static Guid InsertBill_ReplFaster(DataSet ds , SqlCommand cmd)
        {
            Guid _billGUID = Guid.Empty;
            
            try
            {
                cmd.CommandText = "prcBill_InsertFaster";
                cmd.CommandType = CommandType.StoredProcedure;
                // Parameters left on a reused command are cleared first, so repeated calls do not
                // stack duplicate table parameters.
                cmd.Parameters.Clear();
                SqlParameter p;

                p = new SqlParameter("@BillTbl", ds.Tables["Bill"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                cmd.Parameters.Add(p);

                p = new SqlParameter("@BillItemTbl", ds.Tables["BillItem"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                cmd.Parameters.Add(p);

                p = new SqlParameter("@BillDetailTbl", ds.Tables["BillDetail"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                cmd.Parameters.Add(p);

                p = new SqlParameter("@SerialNumTbl", ds.Tables["SerialNum"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                cmd.Parameters.Add(p);

                p = new SqlParameter("@BillItemPictureTbl", ds.Tables["ItemPicture"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                cmd.Parameters.Add(p);

                p = new SqlParameter("@BillPayTermsTbl", ds.Tables["BillPayTerms"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                cmd.Parameters.Add(p);

                p = new SqlParameter("@BillRelationTbl", ds.Tables["BillRelation"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                cmd.Parameters.Add(p);

                p = new SqlParameter("@BillCashTbl", ds.Tables["BillCash"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                cmd.Parameters.Add(p);

                p = new SqlParameter("@BillItemDetTbl", ds.Tables["BillItemDet"]);
                p.SqlDbType = System.Data.SqlDbType.Structured;
                cmd.Parameters.Add(p);

                cmd.CommandTimeout = 0;

                cmd.ExecuteNonQuery();
                // If the Bill table is empty the call still runs and Guid.Empty is returned.
                if (ds.Tables["Bill"].Rows.Count > 0)
                    _billGUID = (Guid)ds.Tables["Bill"].Rows[0][DataAccess.DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                string exc = ex.Message;
                _billGUID = Guid.Empty;

                throw ex;
            }

            return _billGUID;
        }

        /// <summary>
        /// Loads a bill's raw rows, with no lookup names, in the table order and names
        /// InsertBill_Faster expects, so the result can be saved elsewhere through
        /// InsertBill_ReplFaster.
        /// </summary>
        public static DataSet GetBill_ReplFaster(Guid g, SqlConnection conn = null)
        {
            DataSet _ds = new DataSet();

            SqlConnection _conn = (SqlConnection)GetConnection();

            if (conn != null)
            {
                _conn = conn;
            }

            SqlDataAdapter _da = new SqlDataAdapter();
            _da.SelectCommand = new SqlCommand("", _conn);

            //-------

            _da.SelectCommand.CommandText =
@"
--declare @BillGUID uniqueidentifier

SELECT bu.* FROM Bill as bu
WHERE bu.GUID = @BillGUID

SELECT d.* FROM BillItem d
WHERE d.ParentGUID = @BillGUID

SELECT d.* FROM BillDetail d
WHERE d.ParentGUID = @BillGUID

SELECT sn.*
FROM SerialNum sn
WHERE sn.BillGUID = @BillGUID

SELECT
p.*
FROM BillItemPicture as p INNER JOIN BillItem on billItem.GUID = p.ItemGUID
WHERE BillItem.ParentGUID = @BillGUID

SELECT * FROM BillPayTerms
WHERE BillGUID = @BillGUID

SELECT r.* FROM BillRelation as r 
WHERE r.BillGUID = @BillGUID
            
SELECT r.* FROM BillCash as r 
WHERE r.ParentGUID = @BillGUID

SELECT bid.*
FROM BillItemDet bid
WHERE bid.BillGUID = @BillGUID

";

            _da.SelectCommand.Parameters.Clear();
            _da.SelectCommand.Parameters.Add(new SqlParameter("@BillGUID", g));
            _da.SelectCommand.CommandType = CommandType.Text;
            // One Fill over the batch yields nine result sets, named Table to Table8 until renamed
            // below.
            _da.Fill(_ds);

            // This order (Bill, BillItem, BillDetail, SerialNum, ItemPicture, BillPayTerms, ...)
            // also matches the positions InsertBill and UpdateBill read, with items at index 1 and
            // details at 2.
            int tblName = 0;
            _ds.Tables[tblName++].TableName = "Bill";
            _ds.Tables[tblName++].TableName = "BillItem";
            _ds.Tables[tblName++].TableName = "BillDetail";
            _ds.Tables[tblName++].TableName = "SerialNum";
            _ds.Tables[tblName++].TableName = "ItemPicture";
            _ds.Tables[tblName++].TableName = "BillPayTerms";
            _ds.Tables[tblName++].TableName = "BillRelation";
            _ds.Tables[tblName++].TableName = "BillCash";
            _ds.Tables[tblName++].TableName = "BillItemDet";
            
            return _ds;
        }

        /// <summary>
        /// Returns the first bill of the given type, number and branch; with no match, Rows[0]
        /// throws instead of returning null.
        /// </summary>
        public static DataRow GetInStockTransferBill(Guid InTypeGUID, int InoutBillNum, Guid InoutBillBranch)
        {
            // The type GUID, number and branch are written into the SQL text rather than sent as
            // parameters.
            SqlDataAdapter _da = new SqlDataAdapter();
            _da.SelectCommand = new SqlCommand("", (SqlConnection)GetConnection());
            _da.SelectCommand.CommandText =
            @"
SELECT *, u.LoginName as UserName 
from bill AS b 
INNER JOIN BillType AS bt on Bt.GUID = b.TypeGUID 
LEFT JOIN Users as u on u.GUID = b.UserGUID 
where b.TypeGuid ='" + InTypeGUID.ToString() + "' and b.number = " + InoutBillNum.ToString() + " AND BranchGUID = '" + InoutBillBranch.ToString() + "' Order by bt.Number DESC";

            _da.SelectCommand.CommandType = CommandType.Text;
            DataSet _ds1 = new DataSet();
            _da.Fill(_ds1, "Bill");
            return _ds1.Tables[0].Rows[0];
        }

        /// <summary>
        /// Finds the bill of type inTypeGUID that shares the given bill's number and branch, and
        /// returns the given GUID itself when none is found.
        /// </summary>
        public static System.Guid FindBrotherGUIDFromBillGUID_Cloude(Guid inTypeGUID, Guid BillGUID, SqlConnection CloudConn = null)
        {
            SqlDataAdapter _da = new SqlDataAdapter();
            var _conn = (SqlConnection)GetConnection();
            if (CloudConn != null)
                _conn = CloudConn;
            _da.SelectCommand = new SqlCommand("", _conn);
            // The first SELECT only assigns variables and returns no result set, so the adapter's
            // single table comes from the second SELECT; if the bill is missing, the variables
            // stay NULL, nothing matches, and the fallback applies.
            _da.SelectCommand.CommandText =
            @"
Declare @Number int
Declare @BranchGUID uniqueidentifier
--Declare @TypeGUID uniqueidentifier
--Declare @BillType int
--Declare @Type int
--Declare @TypeNumber int

select
    @Number = bu.Number,
    @BranchGUID = bu.BranchGUID
FROM
    Bill as bu
WHERE
    bu.GUID = @BillGUID

SELECT bu.GUID 
FROM Bill as Bu Inner JOIN BillType as bt on bt.GUID = bu.TypeGUID
WHERE
    bu.BranchGUID =  @BranchGUID
    AND bu.Number = @Number
    AND bt.GUID = @InTypeGUID
";
            _da.SelectCommand.CommandType = CommandType.Text;
            _da.SelectCommand.Parameters.AddWithValue("@BillGUID", BillGUID);
            _da.SelectCommand.Parameters.AddWithValue("@InTypeGUID", inTypeGUID);
            DataSet _ds1 = new DataSet();
            _da.Fill(_ds1, "Bill");
            if(_ds1.Tables[0].Rows.Count > 0)
                return (Guid)_ds1.Tables[0].Rows[0]["GUID"];
            // Falling back to BillGUID means callers get a usable GUID either way and must compare
            // it with their input to know whether a match was found.
            return BillGUID;
        }
    }
}
