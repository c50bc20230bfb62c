/*
 * Reads and writes Currency records, their CurrDet detail values and their dated CurExchange rates
 * through ADO.NET commands on the connection returned by BaseClass.GetConnection. Each static
 * method builds its own command or adapter and runs on its own, with no state kept between calls.
 * UpdateInsertCard and SetDefaultCurrencyInTables run several statements in one transaction and
 * report failure through their return value, while most readers let exceptions reach the caller.
 * GetValueAsWord loads a currency row, copies its name forms into a CurrencyInfo and passes it to
 * ToWord to turn an amount into text; UpdateInsertCard writes those same columns.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace DataAccess
{
    public class CurrencyDB : BaseClass
    {
        /// <summary>
        /// Saves one currency from the first row of the Currency table in ds through the
        /// update-insert stored procedure, then replaces its CurrDet rows with those of
        /// ds.Tables[1] when that table exists. Returns the currency GUID on success and Guid.Empty
        /// after any failure inside the transaction. Failures while reading the row or building
        /// parameters, such as an empty table or a missing column, happen before the try and
        /// propagate.
        /// </summary>
        public static Guid UpdateInsertCard(DataSet ds)
        {
            DataRow dr = ds.Tables[DbConst.Tables.Currency].Rows[0];
            Guid retGUID;
            SqlConnection sqlConn = (SqlConnection)BaseClass.GetConnection();

            SqlCommand command = new SqlCommand(DbConst.StoredProcedure.prcCurrency_UpdateInsert, sqlConn);
            command.CommandType = CommandType.StoredProcedure;

            // Columns without a DbConst constant are named directly. The row must contain every
            // one of these columns, or the indexer throws before any database work starts.
            command.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = dr[DbConst.Fields.FldGUID];
            command.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = dr[DbConst.Fields.FldNumber];
            command.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldCode];
            command.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldName];
            command.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldLatinName];
            command.Parameters.Add(DbConst.Param.PartName, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldPartName];
            command.Parameters.Add(DbConst.Param.PartLatinName, SqlDbType.VarChar).Value = dr[DbConst.Fields.FldPartLatinName];
            command.Parameters.Add("@PartValue", SqlDbType.Int).Value = dr["PartValue"];
            command.Parameters.Add(DbConst.Param.Value, SqlDbType.Float).Value = dr[DbConst.Fields.FldValue];
            command.Parameters.Add("@IsNameFeminine", SqlDbType.Bit).Value = dr["IsNameFeminine"];
            command.Parameters.Add("@EnglishPluralName", SqlDbType.VarChar).Value = dr["EnglishPluralName"];
            command.Parameters.Add("@EnglishPluralPartName", SqlDbType.VarChar).Value = dr["EnglishPluralPartName"];
            command.Parameters.Add("@Arabic2Name", SqlDbType.VarChar).Value = dr["Arabic2Name"];
            command.Parameters.Add("@Arabic310Name", SqlDbType.VarChar).Value = dr["Arabic310Name"];
            command.Parameters.Add("@Arabic1199Name", SqlDbType.VarChar).Value = dr["Arabic1199Name"];
            command.Parameters.Add("@Arabic2PartName", SqlDbType.VarChar).Value = dr["Arabic2PartName"];
            command.Parameters.Add("@Arabic310PartName", SqlDbType.VarChar).Value = dr["Arabic310PartName"];
            command.Parameters.Add("@Arabic1199PartName", SqlDbType.VarChar).Value = dr["Arabic1199PartName"];
            command.Parameters.Add("@IsPartNameFeminine", SqlDbType.Bit).Value = dr["IsPartNameFeminine"];

            // The stored procedure call, the delete and all detail inserts share this transaction,
            // so a failure in any of them also rolls back the header change.
            SqlTransaction trans = sqlConn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDepartment);
            command.Transaction = trans;
            try
            {
                command.ExecuteNonQuery();

                // The same command object is reused for plain SQL. The procedure's parameters are
                // therefore cleared and the command type switched to text before each new
                // statement.
                command.Parameters.Clear();
                command.CommandType = CommandType.Text;
                // Existing detail rows for the currency are removed first, so after the inserts
                // the currency keeps only the detail rows supplied in ds.Tables[1]. When ds holds
                // a single table, the currency is left with no detail rows.
                command.CommandText = "DELETE CurrDet where CurrencyGUID = @CurrencyGUID";
                command.Parameters.AddWithValue("@CurrencyGUID", (Guid)(dr[DbConst.Fields.FldGUID]));
                command.ExecuteNonQuery();

                if (ds.Tables.Count > 1)
                    foreach (DataRow row in ds.Tables[1].Rows)
                    {
                        command.Parameters.Clear();
                        
                        // The INSERT has no column list, so the three values fill CurrDet's
                        // columns by position. Each row's own CurrencyGUID is written, not the
                        // header's GUID.
                        command.CommandText = "INSERT INTO CurrDet SELECT @GUID, @CurrencyGUID, @Value";
                        command.Parameters.AddWithValue("@GUID", row[DbConst.Fields.FldGUID]);
                        command.Parameters.AddWithValue("@CurrencyGUID", row["CurrencyGUID"]);
                        command.Parameters.AddWithValue("@Value", row["Value"]);

                        command.ExecuteNonQuery();
                    }


                trans.Commit();
                retGUID = (Guid)dr[DbConst.Fields.FldGUID];
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                // Rollback uses the transaction name given to BeginTransaction and undoes the
                // procedure call and any detail changes. Callers see only Guid.Empty.
                trans.Rollback(DbConst.Trans.UpdateInsertDepartment);
                retGUID = Guid.Empty;
            }

            return retGUID;
        }

        /// <summary>
        /// Returns every Currency row, with all columns, ordered by the number column. A
        /// SqlException is rethrown to the caller, and the command is disposed in either case.
        /// </summary>
        public static DataTable GetCurrencyList()
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT * FROM Currency ORDER BY number";

            try
            {
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                DataTable dtCurrency = new DataTable("Currency");
                adp.Fill(dtCurrency);
                return dtCurrency;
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

        /// <summary>
        /// Returns the Currency row whose number is 1. If no such row exists, Rows[0] throws an
        /// IndexOutOfRangeException; the SqlException handler does not catch it, so it reaches the
        /// caller.
        /// </summary>
        public static DataRow GetDefaultCurrencyRow()
        {

            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT * FROM Currency WHERE number = 1";

            try
            {
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                DataTable dtCurrency = new DataTable("Currency");
                adp.Fill(dtCurrency);
                return dtCurrency.Rows[0];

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

        /// <summary>
        /// Looks up the currency by GUID through DbTools.GetRec and returns its Value column, or 0
        /// when no table or row comes back. The unboxing cast needs Value to be a non-null SQL
        /// float, that is a double.
        /// </summary>
        public static double GetValueOfCurrency(Guid g)
        {
            DataSet ds = DbTools.GetRec("Currency", g);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return (double)ds.Tables[0].Rows[0]["Value"];
            else
                return 0;

        }

        /// <summary>
        /// Points the currency columns of Account, AccGroup, BillType and EntryType, across all
        /// their rows, at the currency table's GUID in one transaction. Returns true after commit
        /// and false after rollback.
        /// </summary>
        public static bool SetDefaultCurrencyInTables(Guid curGUID)
        {
            SqlConnection sqlConn = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmd = new SqlCommand("", sqlConn);
            cmd.CommandType = CommandType.Text;


            SqlTransaction trans = sqlConn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDepartment);
            cmd.Transaction = trans;

            try
            {
                // The subquery must return a single row, so these updates only succeed while
                // exactly one currency exists. With more, SQL Server raises an error, all four
                // updates are rolled back, and false is returned.
                cmd.CommandText = "update Account set currencyGUID = (SELECT GUID from currency)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "update AccGroup set currencyGUID = (SELECT GUID from currency)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "update BillType set DefCurrGUID = (SELECT GUID from currency)";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "update EntryType set DefCurrGUID = (SELECT GUID from currency)";
                cmd.ExecuteNonQuery();

                trans.Commit();
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                trans.Rollback(DbConst.Trans.UpdateInsertDepartment);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Runs prcCurrencies_GetExchangeRateOfDate for the given date and returns its first result
        /// set. Exceptions propagate to the caller.
        /// </summary>
        public static DataTable Currencies_GetExchangeRateOfDate(DateTime date)
        {
            DataSet ds = new DataSet();
            SqlConnection sqlConn = (SqlConnection)BaseClass.GetConnection();

            SqlDataAdapter adp = new SqlDataAdapter();
            adp.SelectCommand = new SqlCommand("prcCurrencies_GetExchangeRateOfDate", sqlConn);
            adp.SelectCommand.CommandType = CommandType.StoredProcedure;

            adp.SelectCommand.Parameters.Add("@Date", SqlDbType.DateTime).Value = date;

            adp.Fill(ds, "Cur");

            return ds.Tables[0];
        }

        /// <summary>
        /// Returns the first row of the result of prcCurrency_GetExchangeRateOfCurrencyOfDate. An
        /// empty result makes Rows[0] throw.
        /// </summary>
        public static DataRow Currency_GetExchangeRateOfCurrencyOfDate(Guid CurGUID, DateTime date)
        {
            DataSet ds = new DataSet();
            SqlConnection sqlConn = (SqlConnection)BaseClass.GetConnection();

            SqlDataAdapter adp = new SqlDataAdapter();
            adp.SelectCommand = new SqlCommand("prcCurrency_GetExchangeRateOfCurrencyOfDate", sqlConn);
            adp.SelectCommand.CommandType = CommandType.StoredProcedure;

            adp.SelectCommand.Parameters.Add("@CurGUID", SqlDbType.UniqueIdentifier).Value = CurGUID;
            adp.SelectCommand.Parameters.Add("@Date", SqlDbType.DateTime).Value = date;

            adp.Fill(ds, "Cur");

            return ds.Tables[0].Rows[0];
        }

        /// <summary>
        /// Lists every CurExchange rate of one currency, oldest date first, with the rate column
        /// renamed Value. The WHERE clause tests cu.GUID, which drops rate rows that have no
        /// matching currency, so the RIGHT join returns the same rows an inner join would.
        /// </summary>
        public static DataTable Currency_GetAllExchangeRate(Guid curGUID)
        {
            DataSet ds = new DataSet();
            SqlConnection sqlConn = (SqlConnection)BaseClass.GetConnection();

            SqlDataAdapter adp = new SqlDataAdapter();
            adp.SelectCommand = new SqlCommand("select cu.Name, cu.GUID, cex.currencyval AS Value, cex.Date from Currency as cu RIGHT join CurExchange as cex on cex.CurrencyGUID = cu.GUID where cu.GUID = @CurGUID order by Date", sqlConn);
            adp.SelectCommand.CommandType = CommandType.Text;

            adp.SelectCommand.Parameters.Add("@CurGUID", SqlDbType.UniqueIdentifier).Value = curGUID;

            adp.Fill(ds, "Cur");

            return ds.Tables[0];
        }

        /// <summary>
        /// Replaces the rate of one currency at one exact DateTime by deleting any matching
        /// CurExchange row and inserting a new one with a fresh newid() key. The two commands run
        /// without a transaction. An exception from either propagates, so the method either returns
        /// true or throws.
        /// </summary>
        public static bool UpdateInsertCurrencyExchangeRate(Guid curGUID, DateTime date, double newValue)
        {
            SqlConnection sqlConn = (SqlConnection)BaseClass.GetConnection();
            SqlCommand cmdDel = new SqlCommand("DELETE CurExchange WHERE CurrencyGUID = @CurGUID AND Date = @Date", sqlConn);
            cmdDel.CommandType = CommandType.Text;

            cmdDel.Parameters.Add("@CurGUID", SqlDbType.UniqueIdentifier).Value = curGUID;
            cmdDel.Parameters.Add("@Date", SqlDbType.DateTime).Value = date;

            cmdDel.ExecuteNonQuery();


            // The values fill CurExchange's columns by position: key, currency, date, rate.
            // SqlClient binds parameters by name, so the order in which they are added below does
            // not matter.
            SqlCommand cmdIns = new SqlCommand("insert into CurExchange select newid(), @CurGUID, @Date, @CurVal", sqlConn);
            cmdIns.CommandType = CommandType.Text;

            cmdIns.Parameters.Add("@CurGUID", SqlDbType.UniqueIdentifier).Value = curGUID;
            cmdIns.Parameters.Add("@CurVal", SqlDbType.Float).Value = newValue;
            cmdIns.Parameters.Add("@Date", SqlDbType.DateTime).Value = date;

            cmdIns.ExecuteNonQuery();

            return true;

        }

        /// <summary>
        /// Builds a CurrencyInfo from the currency row and returns ToWord's ConvertToArabic text
        /// for Value. Any exception yields an empty string: for example, no row for the GUID, a
        /// null in a column read without a DBNull check, or a Value too large for decimal.
        /// </summary>
        public static string GetValueAsWord(Guid currGUID, double Value)
        {
            string strValue = "";
            try
            {
                DataRow dr = DbTools.GetRec("Currency", currGUID).Tables[0].Rows[0];

                // Starts from the CurrencyInfo.Currencies.Syria preset and overwrites the code,
                // names and gender flags from the row. Optional name forms fall back to empty
                // strings, and missing gender flags fall back to false.
                CurrencyInfo cInfo = new CurrencyInfo(CurrencyInfo.Currencies.Syria);
                cInfo.CurrencyCode = (string)dr["Code"];
                cInfo.IsCurrencyNameFeminine = (dr["IsNameFeminine"] != DBNull.Value) && (bool)dr["IsNameFeminine"];

                cInfo.EnglishCurrencyName = (string)dr["LatinName"];
                cInfo.EnglishPluralCurrencyName = dr["EnglishPluralName"] == DBNull.Value ? "" : (string)dr["EnglishPluralName"];
                cInfo.EnglishCurrencyPartName = (string)dr["PartLatinName"];
                cInfo.EnglishPluralCurrencyPartName = dr["EnglishPluralPartName"] == DBNull.Value ? "" : (string)dr["EnglishPluralPartName"];
                cInfo.Arabic1CurrencyName = (string)dr["Name"];
                cInfo.Arabic2CurrencyName = dr["Arabic2Name"] == DBNull.Value ? "" : (string)dr["Arabic2Name"];
                cInfo.Arabic310CurrencyName = dr["Arabic310Name"] == DBNull.Value ? "" : (string)dr["Arabic310Name"];
                cInfo.Arabic1199CurrencyName = dr["Arabic1199Name"] == DBNull.Value ? "" : (string)dr["Arabic1199Name"];

                cInfo.Arabic1CurrencyPartName = (string)dr["PartName"];
                cInfo.Arabic2CurrencyPartName = dr["Arabic2PartName"] == DBNull.Value? "" : (string)dr["Arabic2PartName"];
                cInfo.Arabic310CurrencyPartName = dr["Arabic310PartName"] == DBNull.Value? "" : (string)dr["Arabic310PartName"];
                cInfo.Arabic1199CurrencyPartName = dr["Arabic1199PartName"] == DBNull.Value ? "" : (string)dr["Arabic1199PartName"];

                // PartPrecision is the digit count of PartValue minus one. A PartValue of 100
                // gives "100", length 3, precision 2; a PartValue of 1 gives precision 0.
                cInfo.PartPrecision = (byte)((int)dr["PartValue"]).ToString().Length;
                cInfo.PartPrecision = (byte)(cInfo.PartPrecision - 1);
                cInfo.IsCurrencyPartNameFeminine = (dr["IsPartNameFeminine"] != DBNull.Value) && (bool)dr["IsPartNameFeminine"];
                ToWord wrd = new ToWord((decimal)Value, cInfo);
                strValue = wrd.ConvertToArabic();
            }
            catch (Exception)
            {
                strValue = string.Empty;
                strValue = string.Empty;
            }

            return strValue;
        }

        /// <summary>
        /// Returns the first Currency row whose Code equals code, or null when none matches. When
        /// BaseClass.m_DataType is not SQLServer, no query runs and the result is always null.
        /// </summary>
        public static DataRow GetCurrencyOfCode(string code)
        {
            DataTable dtCurrency = new DataTable("Cur");

            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter daCurrencies = new SqlDataAdapter();
                SqlCommand myAccessCommand = new SqlCommand();
                myAccessCommand.Connection = (SqlConnection)BaseClass.GetConnection();
                daCurrencies.SelectCommand = myAccessCommand;
                myAccessCommand.CommandText = "SELECT * FROM Currency WHERE Code = @code";
                myAccessCommand.Parameters.AddWithValue("code", code);

                DataSet ds = new DataSet();
                daCurrencies.Fill(dtCurrency);

            }

            if (dtCurrency.Rows.Count > 0)
                return dtCurrency.Rows[0];
            return null;
        }

        /// <summary>
        /// Works like GetCurrencyOfCode but matches on Name. With duplicate names, the first row
        /// the server returns is used.
        /// </summary>
        public static DataRow GetCurrencyOfName(string name)
        {
            DataTable dtCurrency = new DataTable("Cur");

            if (BaseClass.m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter daCurrencies = new SqlDataAdapter();
                SqlCommand myAccessCommand = new SqlCommand();
                myAccessCommand.Connection = (SqlConnection)BaseClass.GetConnection();
                daCurrencies.SelectCommand = myAccessCommand;
                myAccessCommand.CommandText = "SELECT * FROM Currency WHERE Name = @Name";
                myAccessCommand.Parameters.AddWithValue("@Name", name);

                DataSet ds = new DataSet();
                daCurrencies.Fill(dtCurrency);

            }

            if (dtCurrency.Rows.Count > 0)
                return dtCurrency.Rows[0];
            return null;
        }

        /// <summary>
        /// Returns the detail values of one currency, largest first, each with a Qty column fixed
        /// at 0 and typed float. For a database type other than SQLServer, an empty CurrDet table
        /// with no columns is returned.
        /// </summary>
        public static DataTable GetCurrDet(Guid CurrGUID)
        {
            DataTable dtSalTran = new DataTable("CurrDet");

            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter daContacts = new SqlDataAdapter();
                daContacts.SelectCommand = new SqlCommand(@"
select
	det.Value,
	cast(0.00 as float) as Qty
from 
	CurrDet as det
where 
    det.CurrencyGUID = @CurrGUID
order by 
	det.Value DESC
", (SqlConnection)BaseClass.GetConnection());
                daContacts.SelectCommand.CommandType = CommandType.Text;
                daContacts.SelectCommand.Parameters.Add(new SqlParameter("@CurrGUID", CurrGUID));
                daContacts.Fill(dtSalTran);
                dtSalTran.TableName = "CurrDet";
            }

            return dtSalTran;
        }
    }
}
