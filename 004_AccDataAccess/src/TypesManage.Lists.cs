/*
 * Reads and reorders the type lists for bills, entries, transfers, notes payable and production,
 * whose tables each carry a Number column that sets display order. UpdateTypesListOrder writes new
 * Numbers in one transaction. The GetTypesList variants read lists from the database sorted by
 * Number, and GetTypesList_FromCash reads the same lists from the in-memory CashingData tables
 * instead. Bill types and standard bill types share the billtype table and are told apart by its
 * type column, 1 or 2.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccess;

namespace AccDataAccess
{
    public partial class TypesManage : DataAccess.BaseClass
    {
        /// <summary>
        /// Renumbers types in the order of objectlist: the first element gets Number 1, the next 2,
        /// and so on, so a list of three TypeObj items gets 1, 2, 3. All updates run in one
        /// ReadCommitted transaction, so either every new number is stored or, on any exception,
        /// all are rolled back and the exception is rethrown. It returns true on success and never
        /// returns false. An empty list commits nothing and still returns true.
        /// </summary>
        public static bool UpdateTypesListOrder(Object[] objectlist, ActionTypes type)
        {
            SqlTransaction trans;
            SqlConnection sqlConn = (SqlConnection)GetConnection();
            trans = sqlConn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateTypesOrder);
            // One command is reused for every element; only its text and parameters change per
            // row.
            SqlCommand cmd =  new SqlCommand("",sqlConn);
            cmd.CommandType = CommandType.Text;
            cmd.Transaction = trans;
            try
            {
                int i = 0;
                TypeObj t;
                foreach (Object o in objectlist)
                {
                    i++;
                    // An element that is not a TypeObj throws InvalidCastException, which the
                    // catch turns into a rollback.
                    t = (TypeObj)o;
                    // WO sets no command text, so the text stays empty or from the
                    // prior loop and the execute fails.
                    switch (type)
                    {
                        case ActionTypes.BillType:
                            cmd.CommandText = "update billtype set Number = @Number where guid = @GUID";
                            break;
                        case ActionTypes.StandardBillType:
                            cmd.CommandText = "update billtype set Number = @Number where guid = @GUID";
                            break;
                        case ActionTypes.EntryType:
                            cmd.CommandText = "update Entrytype set Number = @Number where guid = @GUID";
                            break;
                        case ActionTypes.Transfers:
                            cmd.CommandText = "update Transtype set Number = @Number where guid = @GUID";
                            break;
                        case ActionTypes.NotesPayable:
                            cmd.CommandText = "update NotePayabletype set Number = @Number where guid = @GUID";
                            break;
                        case ActionTypes.Production:
                            cmd.CommandText = "update ProdType set Number = @Number where guid = @GUID";
                            break;
                    }
                    // Clearing first keeps exactly two parameters per execute; without it,
                    // AddWithValue would pile up same-named parameters from earlier rows.
                    cmd.Parameters.Clear();
                    // Number is sent as a string, so SQL Server converts it to the column's type.
                    cmd.Parameters.AddWithValue("@Number", i.ToString());
                    cmd.Parameters.AddWithValue("@GUID", t.m_GUID);
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
                return true;
            }
            catch (Exception ex)
            {
                trans.Rollback();
                throw ex;
            }
        }
        /// <summary>
        /// Builds a select for the chosen type's table, sorted by Number, and returns the whole
        /// result as a table. Bill and standard bill types are filtered by type 1 and 2 of the
        /// shared billtype table.
        /// </summary>
        public static DataTable GetTypesList(ActionTypes type)
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)DataAccess.BaseClass.GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            switch (type)
            {
                case ActionTypes.BillType:
                    da.SelectCommand.CommandText = "select * from billtype where type = 1 order by Number";
                    break;
                case ActionTypes.StandardBillType:
                    da.SelectCommand.CommandText = "select * from billtype where type = 2 order by Number";
                    break;
                case ActionTypes.EntryType:
                    da.SelectCommand.CommandText = "select * from EntryType order by Number";
                    break;
                case ActionTypes.NotesPayable:
                    da.SelectCommand.CommandText = "select * from NotePayableType order by Number";
                    break;
                case ActionTypes.Transfers:
                    da.SelectCommand.CommandText = "select * from Transtype order by Number";
                    break;
                case ActionTypes.Production:
                    da.SelectCommand.CommandText = "select * from ProdType order by Number";
                    break;
            }
            try
            {
                da.Fill(ds);
                return ds.Tables[0];
            }
            catch (SqlException sql_CashEx)
            {
                throw sql_CashEx;
            }
        }
        /// <summary>
        /// Returns the same lists as GetTypesList, but filtered and sorted in memory from the
        /// CashingData tables, so no query runs; an empty filter selects all rows. Unlike the
        /// database path, it also covers WO, and it returns null for any value not listed in the
        /// switch.
        /// </summary>
        public static DataRow[] GetTypesList_FromCash(ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.BillType:
                    return CashingData.m_BillType.Select("type = 1", "Number");
                case ActionTypes.StandardBillType:
                    return CashingData.m_BillType.Select("type = 2", "Number");
                case ActionTypes.EntryType:
                    return CashingData.m_EntryType.Select("", "Number");
                case ActionTypes.NotesPayable:
                    return CashingData.m_NotePayableType.Select("", "Number");
                case ActionTypes.Transfers:
                    return CashingData.m_TransType.Select("", "Number");
                case ActionTypes.Production:
                    return CashingData.m_ProdType.Select("", "Number");
                case ActionTypes.WO:
                    return CashingData.m_WOType.Select("", "Number");
            }
            return null;
        }
        /// <summary>
        /// Returns the same rows as GetTypesList(StandardBillType).
        /// </summary>
        public static DataTable GetStandardBillTypesList()
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
                da.SelectCommand.CommandText = "select * from billtype where type = 2 order by Number";
            try
            {
                da.Fill(ds);
                return ds.Tables[0];
            }
            catch (SqlException sql_CashEx)
            {
                throw sql_CashEx;
            }
        }
        /// <summary>
        /// Narrows type 1 bill types to those whose BillType value is 0, 3 or 4.
        /// GetOutBillTypesList takes 1, 2 or 5, so the two lists do not overlap.
        /// </summary>
        public static DataTable GetInBillTypesList()
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = "select * from billtype where type = 1 AND BillType in (0,3,4) order by Number";
            try
            {
                da.Fill(ds);
                return ds.Tables[0];
            }
            catch (SqlException sql_CashEx)
            {
                throw sql_CashEx;
            }
        }
        public static DataTable GetOutBillTypesList()
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = "select * from billtype where type = 1 AND BillType in (1,2,5) order by Number";
            try
            {
                da.Fill(ds);
                return ds.Tables[0];
            }
            catch (SqlException sql_CashEx)
            {
                throw sql_CashEx;
            }
        }
        /// <summary>
        /// Returns the same rows as GetTypesList(EntryType).
        /// </summary>
        public static DataTable GetEntryTypesList()
        {
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.CommandText = "select * from EntryType order by Number";
            try
            {
                da.Fill(ds);
                return ds.Tables[0];
            }
            catch (SqlException sql_CashEx)
            {
                throw sql_CashEx;
            }
        }


    }
}
