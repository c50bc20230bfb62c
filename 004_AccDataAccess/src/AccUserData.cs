/*
 * Reads and writes user records and their per-bill-type pricing through SQL Server, using
 * connections from the shared base class. Saving a user card makes one stored-procedure call
 * inside its own transaction. Pricing rows for a user are replaced separately, by a delete
 * followed by one insert per row. The current user's freeze and pricing limits are read either
 * from the database or from the in-memory cache tables. One batch query loads everything about one
 * user into a DataSet with named tables.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DataAccess;
using Newtonsoft.Json;

namespace AccDataAccess
{
    public class AccUserData : DataAccess.BaseClass
    {
        /// <summary>
        /// Column names for the user row, taken from DbConst.Fields when the class is first used.
        /// Columns that the code below reads by literal name, such as Flag, PasswordHash or
        /// EmpGUID, are not listed here.
        /// </summary>
        public class FieldNames
        {
            public FieldNames()
            {}
            public static String GUID = DbConst.Fields.FldGUID;
            public static String Number = DbConst.Fields.FldNumber;
            public static String Type = DbConst.Fields.FldType;
            public static String bAdmin = DbConst.Fields.FldbAdmin;
            public static String FirstName = DbConst.Fields.FldFirstName;
            public static String LastName = DbConst.Fields.FldLastName;
            public static String bActive = DbConst.Fields.FldbActive;
            public static String Address = DbConst.Fields.FldAddress;
            public static String Phone1 = DbConst.Fields.FldPhone1;
            public static String EMail = DbConst.Fields.FldEMail;
            public static String WebSite = DbConst.Fields.FldWebSite;
            public static String LoginName = DbConst.Fields.FldLoginName;
            public static String Department = DbConst.Fields.FldDepartment;

        }


        /// <summary>
        /// Copies the row's columns into the parameters of the user update/insert stored procedure
        /// and runs it inside a named transaction. Columns that may be null get a default before
        /// binding, while columns bound directly pass DBNull on to SQL as NULL. The returned GUID
        /// is read back from the row, not from the procedure. The caller must therefore fill the
        /// GUID column first; a null GUID fails on the cast and the work is rolled back.
        /// </summary>
        public static Guid UpdateInsertUserCard(DataRow r)
        {
            SqlConnection Connection = (SqlConnection) GetConnection();
            // The command is created on this transaction, so the procedure's changes are kept only
            // once Commit runs after it succeeds.
            SqlTransaction Transaction = Connection.BeginTransaction(DbConst.Trans.UpdateInsertUser);
            SqlCommand CmdPost = new SqlCommand(DbConst.StoredProcedure.prcUserCard_UpdateInsert, Connection, Transaction);
            CmdPost.CommandType = CommandType.StoredProcedure;
            CmdPost.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[FieldNames.GUID];
            CmdPost.Parameters.Add(DbConst.Param.FirstName, SqlDbType.VarChar).Value = r[FieldNames.FirstName];
            CmdPost.Parameters.Add(DbConst.Param.LastName, SqlDbType.VarChar).Value = r[FieldNames.LastName];
            CmdPost.Parameters.Add(DbConst.Param.bActive, SqlDbType.Int).Value = r[FieldNames.bActive];
            CmdPost.Parameters.Add(DbConst.Param.bAdmin, SqlDbType.Int).Value = r[FieldNames.bAdmin];
            CmdPost.Parameters.Add(DbConst.Param.Phone1, SqlDbType.VarChar).Value = r[FieldNames.Phone1];
            CmdPost.Parameters.Add(DbConst.Param.Address, SqlDbType.VarChar).Value = r[FieldNames.Address];
            CmdPost.Parameters.Add(DbConst.Param.EMail, SqlDbType.VarChar).Value = r[FieldNames.EMail];
            CmdPost.Parameters.Add(DbConst.Param.WebSite, SqlDbType.VarChar).Value = r[FieldNames.WebSite];
            CmdPost.Parameters.Add(DbConst.Param.LoginName, SqlDbType.VarChar).Value = r[FieldNames.LoginName];
            CmdPost.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[FieldNames.Number];
            CmdPost.Parameters.Add(DbConst.Param.Type, SqlDbType.Int).Value = r[FieldNames.Type];
            // Flag is bound straight from the row with no default, so a null Flag reaches the
            // procedure as SQL NULL.
            CmdPost.Parameters.Add("@Flag", SqlDbType.BigInt).Value = r["Flag"];
            // bAllRec is sent as 0 when the row's value is null.
            var pBillTypePricing = CmdPost.Parameters.Add("@bAllRec", SqlDbType.Int);
            if (r.IsNull("bAllRec")) pBillTypePricing.Value = 0;
            else pBillTypePricing.Value = r["bAllRec"];

            // FreezEntryDate is passed as is, so a null date stays NULL, while the three numeric
            // pricing columns below become 0 when null. These SqlParameter constructors infer the
            // SQL type from the value they are given.
            CmdPost.Parameters.Add(new SqlParameter("@FreezEntryDate", r["FreezEntryDate"]));
            CmdPost.Parameters.Add(new SqlParameter("@FreezEntryDay", r.IsNull("FreezEntryDay") ? 0 : r["FreezEntryDay"]));
            CmdPost.Parameters.Add(new SqlParameter("@MinimumPriceType", r.IsNull("MinimumPriceType") ? 0 : r["MinimumPriceType"]));
            CmdPost.Parameters.Add(new SqlParameter("@MaxDiscountRate", r.IsNull("MaxDiscountRate") ? 0 : r["MaxDiscountRate"]));

            // A null EmpGUID is sent as Guid.Empty rather than NULL.
            var EmpGUID = CmdPost.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier);
            if (r.IsNull("EmpGUID")) EmpGUID.Value = System.Guid.Empty;
            else EmpGUID.Value = r["EmpGUID"];

            // When null, the confirmation bits from here on default to 0, and the hash, stamp and
            // phone text default to an empty string. The procedure therefore gets no NULL for
            // these columns.
            var pEmailConfirmed = CmdPost.Parameters.Add("@EmailConfirmed", SqlDbType.Bit);
            if (r.IsNull("EmailConfirmed")) pEmailConfirmed.Value = 0;
            else pEmailConfirmed.Value = r["EmailConfirmed"];

            var pPasswordHash = CmdPost.Parameters.Add("@PasswordHash", SqlDbType.NVarChar);
            if (r.IsNull("PasswordHash")) pPasswordHash.Value = "";
            else pPasswordHash.Value = r["PasswordHash"];

            var pSecurityStamp = CmdPost.Parameters.Add("@SecurityStamp", SqlDbType.NVarChar);
            if (r.IsNull("SecurityStamp")) pSecurityStamp.Value = "";
            else pSecurityStamp.Value = r["SecurityStamp"];

            var pPhoneNumber = CmdPost.Parameters.Add("@PhoneNumber", SqlDbType.NVarChar);
            if (r.IsNull("PhoneNumber")) pPhoneNumber.Value = "";
            else pPhoneNumber.Value = r["PhoneNumber"];

            var pPhoneNumberConfirmed = CmdPost.Parameters.Add("@PhoneNumberConfirmed", SqlDbType.Bit);
            if (r.IsNull("PhoneNumberConfirmed")) pPhoneNumberConfirmed.Value = 0;
            else pPhoneNumberConfirmed.Value = r["PhoneNumberConfirmed"];

            var pTwoFactorEnabled = CmdPost.Parameters.Add("@TwoFactorEnabled", SqlDbType.Bit);
            if (r.IsNull("TwoFactorEnabled")) pTwoFactorEnabled.Value = 0;
            else pTwoFactorEnabled.Value = r["TwoFactorEnabled"];

            // LockoutEndDateUtc has no default, so a null end date stays NULL.
            CmdPost.Parameters.Add("@LockoutEndDateUtc", SqlDbType.DateTime).Value = r["LockoutEndDateUtc"];

            var pLockoutEnabled = CmdPost.Parameters.Add("@LockoutEnabled", SqlDbType.Bit);
            // Unlike the other bits, LockoutEnabled defaults to 1 when null, so a row without a
            // value is sent with lockout enabled.
            if (r.IsNull("LockoutEnabled")) pLockoutEnabled.Value = 1;
            else pLockoutEnabled.Value = r["LockoutEnabled"];

            var pAccessFailedCount = CmdPost.Parameters.Add("@AccessFailedCount", SqlDbType.Int);
            if (r.IsNull("AccessFailedCount")) pAccessFailedCount.Value = 0;
            else pAccessFailedCount.Value = r["AccessFailedCount"];

            Guid UserGuid;
            try
            {
                CmdPost.ExecuteNonQuery();
                // The GUID is read after the procedure succeeds but before Commit. If this cast
                // throws, the catch below still rolls the procedure's work back.
                UserGuid = (System.Guid)r[DbConst.Fields.FldGUID];
                Transaction.Commit();
            }
            catch (Exception e)
            {
                String m = e.Message;
                UserGuid = System.Guid.Empty;
                // The rollback undoes the procedure's changes before the exception is rethrown.
                // Because of the rethrow, the Guid.Empty set just above never reaches the caller.
                Transaction.Rollback();
                throw e;
            }
            finally
            {
                // Only the command is disposed here; the connection is not closed by this method.
                CmdPost.Dispose();
            }

            return UserGuid;
        }
        /// <summary>
        /// Replaces all BillTypeUser rows of one user. The first statement deletes them, then the
        /// same command is reused for one insert per table row, each with a fresh GUID. An empty
        /// table leaves the user with no pricing rows. The method returns true whenever no
        /// exception escapes.
        /// </summary>
        static public bool SaveUserPricing(System.Guid UserGUID, DataTable pricingTable)
        {
            SqlCommand Command = new SqlCommand("delete BillTypeUser WHERE UserGUID = @UserGUID", (SqlConnection)GetConnection());
            Command.CommandType = CommandType.Text;
            Command.Parameters.Add(new SqlParameter("@UserGUID", UserGUID));
            try
            {
                Command.ExecuteNonQuery();

                foreach (DataRow r in pricingTable.Rows)
                {
                    Command.CommandText =
                    "insert into BillTypeUser(GUID, UserGUID, BillTypeGUID, FreezEntryDate, FreezEntryDay, MinimumPriceType, MaxDiscountRate) select\t@GUID, @UserGUID, @BillTypeGUID, @FreezEntryDate, @FreezEntryDay, @MinimumPriceType, @MaxDiscountRate";
                    // Clearing drops the @UserGUID bound for the delete, so each insert binds its
                    // full parameter set afresh.
                    Command.Parameters.Clear();
                    Command.Parameters.Add(new SqlParameter("@GUID", Guid.NewGuid()));
                    Command.Parameters.Add(new SqlParameter("@UserGUID", UserGUID));
                    // Row values go in as is, so null pricing columns are inserted as NULL. Every
                    // row must contain all five columns read here.
                    Command.Parameters.Add(new SqlParameter("@BillTypeGUID", r["BillTypeGUID"]));
                    Command.Parameters.Add(new SqlParameter("@FreezEntryDate", r["FreezEntryDate"]));
                    Command.Parameters.Add(new SqlParameter("@FreezEntryDay", r["FreezEntryDay"]));
                    Command.Parameters.Add(new SqlParameter("@MinimumPriceType", r["MinimumPriceType"]));
                    Command.Parameters.Add(new SqlParameter("@MaxDiscountRate", r["MaxDiscountRate"]));
                    Command.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                throw ex;
            }

            return true;
        }
        /// <summary>
        /// Freeze settings of a user. m_FreezDate is null when no freeze date is set, and
        /// m_FreezDay is 0 when the day is unset.
        /// </summary>
        public class FreezInfo
        {
            public DateTime? m_FreezDate;
            public int m_FreezDay;
        }
        /// <summary>
        /// Pricing limits; both fields are left at 0 when the source column is null.
        /// </summary>
        public class PricingInfo
        {
            public Double m_MaxDiscountRate;
            public int m_MinimumPriceType;
        }
        /// <summary>
        /// Loads the current user's Users row by GUID through DbTools and copies the two freeze
        /// columns into the result, turning NULL into null and 0. The casts require FreezEntryDate
        /// to hold a DateTime and FreezEntryDay an int; any other type throws InvalidCastException.
        /// </summary>
        public static FreezInfo getCurrentUserFreezInfo()
        {
            FreezInfo Result = new FreezInfo();
            DataRow thisUser = DbTools.GetRecDataRow("Users", GetCurrentUserInfo().m_Guid, null);

            if (thisUser.IsNull("FreezEntryDate")) Result.m_FreezDate = null;
            else Result.m_FreezDate = (DateTime)thisUser["FreezEntryDate"];

            if (thisUser.IsNull("FreezEntryDay")) Result.m_FreezDay = 0;
            else Result.m_FreezDay = (int)thisUser["FreezEntryDay"];

            return Result;
        }
        /// <summary>
        /// Reads pricing from the cached Users table rather than the database, so the values are
        /// those held in the cache when it was last loaded. If the cache has no row for the current
        /// user, indexing the empty Select result throws.
        /// </summary>
        public static PricingInfo getCurrentUserPricing()
        {
            PricingInfo Result = new PricingInfo();
            DataRow thisUser = DataAccess.CashingData.m_Users.Select("GUID = '" + GetCurrentUserInfo().m_Guid.ToString() + "'")[0];

            if (thisUser.IsNull("MaxDiscountRate")) Result.m_MaxDiscountRate = 0;
            else Result.m_MaxDiscountRate = (Double)thisUser["MaxDiscountRate"];

            if (thisUser.IsNull("MinimumPriceType")) Result.m_MinimumPriceType = 0;
            else Result.m_MinimumPriceType = (int)thisUser["MinimumPriceType"];

            return Result;
        }
        /// <summary>
        /// Queries BillTypeUser for the current user and the given bill type and returns the first
        /// row's limits, or null when no such row exists. A caller therefore gets null for a bill
        /// type with no pricing row, but zeros for a row whose values are null.
        /// </summary>
        public static PricingInfo getCurrentUserPricingOfBillType(Guid BillTypeGUID)
        {
            PricingInfo Result = new PricingInfo();
            SqlDataAdapter dataAdapter = new SqlDataAdapter("SELECT * FROM BillTypeUser WHERE UserGUID = @UserGUID AND BillTypeGUID = @BillTypeGUID", (SqlConnection)GetConnection());
            dataAdapter.SelectCommand.CommandType = CommandType.Text;
            dataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", GetCurrentUserInfo().m_Guid));
            dataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@BillTypeGUID", BillTypeGUID));
            DataTable table = new DataTable();
            dataAdapter.Fill(table);

            if (table.Rows.Count > 0)
            {
                DataRow thisUser = table.Rows[0];

                if (thisUser.IsNull("MaxDiscountRate")) Result.m_MaxDiscountRate = 0;
                else Result.m_MaxDiscountRate = (Double)thisUser["MaxDiscountRate"];

                if (thisUser.IsNull("MinimumPriceType")) Result.m_MinimumPriceType = 0;
                else Result.m_MinimumPriceType = (int)thisUser["MinimumPriceType"];

                return Result;
            }
            return null;
        }
        /// <summary>
        /// Does the same lookup as the database version, but against the cached BillTypeUser table.
        /// It filters on bill type only, so which user's rows it sees depends on what the cache
        /// holds. It returns null when nothing matches; with several matches, the first row from
        /// Select is used.
        /// </summary>
        public static PricingInfo getCurrentUserPricingOfBillType_FromCash(Guid BillTypeGUID)
        {
            
            string filterExpression = "BillTypeGUID = '" + BillTypeGUID.ToString() + "'";
            DataRow[] rows = CashingData.m_BillTypeUser.Select(filterExpression);
            PricingInfo Result = new PricingInfo();

            if (rows.Length > 0)
            {
                DataRow thisUser = rows[0];

                if (thisUser.IsNull("MaxDiscountRate")) Result.m_MaxDiscountRate = 0;
                else Result.m_MaxDiscountRate = (Double)thisUser["MaxDiscountRate"];

                if (thisUser.IsNull("MinimumPriceType")) Result.m_MinimumPriceType = 0;
                else Result.m_MinimumPriceType = (int)thisUser["MinimumPriceType"];

                return Result;
            }
            return null;
        }

        /// <summary>
        /// Runs one batch of eleven SELECTs, and Fill creates one table per result set in query
        /// order; the tables are then renamed by index. The names therefore depend on the order of
        /// statements in the batch: adding, removing or moving a SELECT shifts every later name.
        /// The second-to-last statement, which lists users of type 2, is the one named Groups.
        /// </summary>
        public static DataSet GetAllDataForUser(bool lang, Guid userGUID)
        {
            DataSet ds = new DataSet();
            string cmd = "";
            // Each type list LEFT JOINs the user's SecFunc or BillTypeUser rows. Every type
            // therefore appears at least once, with the joined columns null where the user has no
            // matching row.
            cmd +=
            @"


--declare @UserGUID uniqueidentifier
--declare @Lang bit

SELECT * FROM Users WHERE GUID = @UserGUID
---------------------------------------------
SELECT 
    ts.Guid
    , case when @Lang = 1 OR LatinName is null or LatinName = '' then name else LatinName end Name
    , s.*
from BillType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Type, Number
---------------------------------------------
SELECT 
    ts.Guid
    , case when @Lang = 1 OR LatinName is null or LatinName = '' then name else LatinName end Name
    , s.*
from EntryType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Number
---------------------------------------------
SELECT 
    ts.Guid
    , case when @Lang = 1 OR LatinName is null or LatinName = '' then name else LatinName end Name
    , s.*
from TransType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Type, Number
---------------------------------------------
SELECT 
    ts.Guid
    , case when @Lang = 1 OR LatinName is null or LatinName = '' then name else LatinName end Name
    , s.*
from ProdType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Type, Number
---------------------------------------------
SELECT 
    ts.Guid
    , case when @Lang = 1 OR LatinName is null or LatinName = '' then name else LatinName end Name
    , s.*
from NotePayableType as ts LEFT JOIN SecFunc AS s ON s.GUID = ts.GUID and UserGUID = @UserGUID ORDER BY Type, Number
---------------------------------------------
SELECT 
    GUID, UserGUID, 
    BrowseFlag, DeleteFlag, UpdateFlag, InsertFlag, PostFlag, GenEntryFlag, Ext1Flag, Ext2Flag, Ext3Flag, Ext4Flag, Ext5Flag, Ext6Flag, Ext7Flag, Ext8Flag, Ext9Flag 
FROM SecFunc WHERE UserGUID = @UserGUID
---------------------------------------------
SELECT 
    ts.Guid
    , case when @Lang = 1 OR LatinName is null or LatinName = '' then Name else LatinName end Name
    , s.*
from 
    BillType as ts 
    LEFT JOIN BillTypeUser AS s ON s.BillTypeGUID = ts.GUID and UserGUID = @UserGUID 
ORDER BY Type, Number
---------------------------------------------
select Intity, Security from Permission
WHERE UserGuid = @UserGUID
---------------------------------------------
select GUID, FirstName from Users where type = 2 order by Number
---------------------------------------------
select * from UserGroup 
WHERE UserGuid = @UserGUID
---------------------------------------------

            ";

            SqlDataAdapter adp = new SqlDataAdapter();
            adp.SelectCommand = new SqlCommand(cmd, (SqlConnection)GetConnection());
            adp.SelectCommand.CommandType = CommandType.Text;
            adp.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
            // With @Lang true, or when LatinName is null or empty, each type list shows Name;
            // otherwise it shows LatinName. For example, lang false with a LatinName of "Cash"
            // returns "Cash", while lang true returns Name.
            adp.SelectCommand.Parameters.Add(new SqlParameter("@Lang", lang));

            // If the batch yields fewer than eleven result sets, the renaming below throws on the
            // first missing index.
            adp.Fill(ds);
            ds.Tables[0].TableName = "Users";
            ds.Tables[1].TableName = "BillType";
            ds.Tables[2].TableName = "EntryType";
            ds.Tables[3].TableName = "TransType";
            ds.Tables[4].TableName = "ProdType";
            ds.Tables[5].TableName = "NotePayableType";
            ds.Tables[6].TableName = "SecFunc";
            ds.Tables[7].TableName = "BillTypeUser";
            ds.Tables[8].TableName = "Permission";
            ds.Tables[9].TableName = "Groups";
            ds.Tables[10].TableName = "UserGroup";
            return ds;
        }
    }
}
