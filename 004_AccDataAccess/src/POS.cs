/*
 * Reads and writes point-of-sale settings stored as name/value rows in the POSConfig table, keyed
 * either by a user's GUID or by a computer name. The string constants are the setting names held
 * in the Name column. The two read methods return a DataTable sorted by Name. The two save methods
 * replace all rows for a user or a computer inside one transaction, deleting first and then
 * inserting one row per row of the given table. A lookup helper reads the customer parent account
 * from the table held in DataAccess.CashingData.m_PosConfig and runs no query.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using DataAccess;
namespace AccDataAccess
{
    /// <summary>
    /// Every member is static or const. Database access goes through GetConnection, inherited from
    /// BaseClass.
    /// </summary>
    public class POS : BaseClass
    { 

        /// <summary>
        /// Each constant's value is matched exactly against the Name column of stored rows, as the
        /// filter in GetDefCustParentAccFromPosConfig_FromCash shows, so the values must stay
        /// spelled as they are or saved settings stop matching.
        /// </summary>
        public const string  SalesBillType			    = "SalesBillType";
        public const string  ReturnBillType			    = "ReturnBillType";
        public const string  PrinterName			    = "PrinterName";
        public const string  OpenCashDrawerOnPay        = "OpenCashDrawerOnPay";
        public const string  ConvertWeighQtyToKg        = "ConvertWeighQtyToKg";
        public const string  CanReturnInvoice		    = "CanReturnInvoice";
        public const string  CanAddCustomer			    = "CanAddCustomer";
        public const string  CanShowCashBalance		    = "CanShowCashBalance";
        public const string  CanShowPricingBtn			= "CanShowPricingBtn";
        public const string  ShowTouchMaterialControl	= "ShowTouchMaterialControl";
        public const string  AssemblageMaterialWhenEnterAdd = "AssemblageMaterialWhenEnterAdd";
        public const string  AssemblageMaterialWhenEndBill  = "AssemblageMaterialWhenEndBill";
        public const string  OpenCashDrawerWhenCloseBill    = "OpenCashDrawerWhenCloseBill";
        public const string  CanPrintBeforCloseBill         = "CanPrintBeforCloseBill";
        public const string  CanOpenCashDrawerBeforCloseBill= "CanOpenCashDrawerBeforCloseBill";
        public const string  CanWritePayment		    = "CanWritePayment";
        public const string  CanMoveCashToOtherCasher    = "CanMoveCashToOtherCasher";
        public const string  CanMoveCashToMainCash       = "CanMoveCashToMainCash";
        public const string  CanMoveProblemToProblemAcc   = "CanMoveProblemToProblemAcc";

        public const string  EntryType                  = "EntryType";
        public const string  PaymentEntryType           = "PaymentEntryType";
        public const string  CashAcc				    = "CashAcc";
        public const string  MainCashAcc			    = "MainCashAcc";
        public const string  ProblemCashAcc			    = "ProblemCashAcc";
        public const string  StoreGUID				    = "StoreGUID";
        public const string  CostCenterGUID			    = "CostCenterGUID";
        public const string  CanChangeItemPrice		    = "CanChangeItemPrice";
        public const string  CanChangeItemDisc		    = "CanChangeItemDisc";
        public const string  CanChangeBillDisc		    = "CanChangeBillDisc";
        public const string  CanSelectPrinter			= "CanSelectPrinter";
        public const string  CanChangePassword			= "CanChangePassword";
        public const string  CanBrowseLastBill          = "CanBrowseLastBill";
        public const string  CanCreateCreditBill        = "CanCreateCreditBill";
        public const string  CanChangeBillExtra         = "CanChangeBillExtra";
        public const string  CanOpenMultiBills          = "CanOpenMultiBills";
        public const string  CanDeleteItem              = "CanDeleteItem";
        public const string  CanCancelBillBeforSave     = "CanCancelBillBeforSave";
        public const string  CanShowInfoWindow          = "CanShowInfoWindow";
        public const string  StyleSalesCashBill			= "StyleSalesCashBill";
        public const string  StyleSalesDebitBill		= "StyleSalesDebitBill";
        public const string  StyleReturnBill			= "StyleReturnBill";
        public const string  StyleZeeroCashBond			= "StyleZeeroCashBond";
        public const string  StylePaymentBond     	    = "StylePaymentBond";
        public const string  CustomerParentAccount		= "CustomerParentAccount";
        public const string  AllowChangeCustParentAcc   = "AllowChangeCustParentAcc";
        public const string  MustCustLatinName          = "MustCustLatinName";
        public const string  AllowSaveWithoutPrint      = "AllowSaveWithoutPrint";
        public const string  CanChangeCostCenter        = "CanChangeCostCenter";
        public const string  ShowAddCust                = "ShowAddCust";
        public const string  AddCustFromEasyCard        = "AddCustFromEasyCard";
        public const string  AlowBrowseCustCard         = "AlowBrowseCustCard";
        public const string  UsePhone1AsCustomerName    = "UsePhone1AsCustomerName";
        public const string AllowReplace                = "AllowReplace";
        public const string AllowPayToCustWhenReplace   = "AllowPayToCustWhenReplace";
        public const string AutoFillCashValue           = "AutoFillCashValue";
        public const string PrintOtherSelectedStyle     = "PrintOtherSelectedStyle";
        public const string CanUseMaterialCodeAsBarcode = "CanUseMaterialCodeAsBarcode";
        public const string ShowProductPicture          = "ShowProductPicture";
        public const string OpenAddCustomerBeforPay     = "OpenAddCustomerBeforPay";
        public const string VerifyPhoneNumbeer = "VerifyPhoneNumbeer";
        public const string PhoneNumberLength = "PhoneNumberLength";
        public const string MustSelectSalesInvoiceBeforReturn = "MustSelectSalesInvoiceBeforReturn";
        public const string MustCheckReturnItemInSalesInvoice = "MustCheckReturnItemInSalesInvoice";
        

        /// <summary>
        /// Same rule as above: these values are compared as stored text and must keep their exact
        /// spelling.
        /// </summary>
        public const string DefPriceForSales = "DefPriceForSales";
        public const string DefPriceForRetuen = "DefPriceForRetuen";
        
        
        /// <summary>
        /// Returns every setting row whose UserGUID matches, sorted by Name, or an empty table
        /// named POSConfig when none match. SqlDataAdapter.Fill opens a closed connection itself
        /// and closes it again afterwards.
        /// </summary>
        public static DataTable GetPostConfigOfUser(Guid userGUID)
        {
            DataTable Tbl = new DataTable("POSConfig");
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.Text;
            // select * means the returned columns follow whatever the POSConfig table currently
            // holds.
            da.SelectCommand.CommandText = "select * from POSConfig where UserGUID = @UserGUID order by Name";
            da.SelectCommand.Parameters.Add(new SqlParameter("@UserGUID", userGUID));
            
            try
            {
                da.Fill(Tbl);
                return Tbl;
            }
            catch(SqlException e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Reads the rows for one computer name. SavePosConfig(string, ...) stores such rows with
        /// UserGUID set to Guid.Empty.
        /// </summary>
        public static DataTable GetPostConfigOfUser(string  Computer)
        {
            DataTable Tbl = new DataTable("POSConfig");
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.Text;
            da.SelectCommand.CommandText = "select * from POSConfig where Computer = @Computer order by Name";
            da.SelectCommand.Parameters.Add(new SqlParameter("@Computer", Computer));
            
            try
            {
                da.Fill(Tbl);
                return Tbl;
            }
            catch(SqlException e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Replaces every stored setting of the user: all rows with this UserGUID are deleted, then
        /// one row per table row is inserted. One transaction spans these steps, so a failure
        /// partway leaves the user's rows as they were. An empty table leaves the user with
        /// no settings.
        /// </summary>
        public static void SavePosConfig(Guid userGUID, DataTable posConfigTbl)
        {
            SqlCommand cmd = new SqlCommand("delete POSConfig WHERE UserGUID = @UserGUID", (SqlConnection)GetConnection());
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.Parameters.Add(new SqlParameter("@UserGUID", userGUID));

            // BeginTransaction needs GetConnection to return a connection that is already open.
            // Setting cmd.Transaction is required, because SqlClient refuses to run a command
            // without it while the connection has a pending local transaction.
            SqlTransaction tran = cmd.Connection.BeginTransaction();
            cmd.Transaction = tran;
            try
            {
                cmd.ExecuteNonQuery();
                // Each row must have Computer, Name and Value columns. A missing column makes the
                // indexer throw ArgumentException, which the SqlException catch does not handle,
                // but the finally block still rolls back.
                foreach(DataRow row in posConfigTbl.Rows)
                {
                    // The same command object is reused. Its text switches from the delete to the
                    // insert, and clearing the parameters drops the delete's @UserGUID and the
                    // previous row's values, so adding the same names again does not clash.
                    cmd.CommandText =	"insert into POSConfig(GUID, UserGUID, Computer, Name, Value) select	@GUID, @UserGUID, @Computer, @Name, @Value";
                    cmd.Parameters.Clear();
                    // A new GUID is generated for every inserted row, so saving the same settings
                    // twice gives them new keys.
                    cmd.Parameters.Add(new SqlParameter("@GUID",		Guid.NewGuid()));
                    cmd.Parameters.Add(new SqlParameter("@UserGUID",	userGUID));
                    // Computer comes from each row, so one user can hold settings tagged with
                    // several different computers.
                    cmd.Parameters.Add(new SqlParameter("@Computer",	row["Computer"]));
                    cmd.Parameters.Add(new SqlParameter("@Name",		row["Name"]));
                    cmd.Parameters.Add(new SqlParameter("@Value",		row["Value"]));
                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            catch(SqlException e)
            {
                throw e;
            }
            finally
            {
                // After Commit the transaction's Connection becomes null, so the rollback runs
                // only when a step threw before Commit. For example, if the third insert fails,
                // the delete and the first two inserts are undone.
                if (tran.Connection != null)
                    tran.Rollback();
            }
        }

        public static void SavePosConfig(string  Computer, DataTable posConfigTbl)
        {
            // Deletes every row with this computer name, whatever its UserGUID, so rows saved for
            // individual users on this computer are removed as well.
            SqlCommand cmd = new SqlCommand("delete POSConfig WHERE Computer = @Computer", (SqlConnection)GetConnection());
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.Parameters.Add(new SqlParameter("@Computer", Computer));

            SqlTransaction tran = cmd.Connection.BeginTransaction();
            cmd.Transaction = tran;
            try
            {
                cmd.ExecuteNonQuery();
                foreach(DataRow row in posConfigTbl.Rows)
                {
                    cmd.CommandText =	"insert into POSConfig(GUID, UserGUID, Computer, Name, Value) select	@GUID, @UserGUID, @Computer, @Name, @Value";
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlParameter("@GUID",	Guid.NewGuid()));
                    // Guid.Empty in UserGUID is what marks these rows as computer-level settings
                    // rather than a user's settings.
                    cmd.Parameters.Add(new SqlParameter("@UserGUID",Guid.Empty));
                    // The inserted Computer value is taken from each row, not from the Computer
                    // argument, so the delete and the inserts can refer to different computers if
                    // the two differ.
                    cmd.Parameters.Add(new SqlParameter("@Computer",row["Computer"]));
                    cmd.Parameters.Add(new SqlParameter("@Name",	row["Name"]));
                    cmd.Parameters.Add(new SqlParameter("@Value",	row["Value"]));
                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            catch(SqlException e)
            {
                throw e;
            }
            finally
            {
                // As in the user overload, this rolls back only when Commit was not reached.
                if (tran.Connection != null)
                    tran.Rollback();
            }
        }
        /// <summary>
        /// Returns Guid.Empty in three cases: the table is missing or empty, no row matches the
        /// user, or the stored Value is not a GUID.
        /// </summary>
        public static Guid GetDefCustParentAccFromPosConfig_FromCash(Guid userGUID)
        {
            DataTable posConfTbl = DataAccess.CashingData.m_PosConfig;
            if(posConfTbl == null || posConfTbl.Rows.Count == 0)
            {
                return Guid.Empty;
            }
            // DataTable.Select compares UserGUID as text here. For example, a GUID value renders
            // as "d3b0…-…" in lower-case 8-4-4-4-12 form, and the filter matches only if the
            // column's values compare equal in that form.
            DataRow[] rows = posConfTbl.Select("Name= '" + AccDataAccess.POS.CustomerParentAccount + "' And UserGUID = '" + userGUID.ToString() + "'");
            if(rows != null && rows.Length > 0)
            {
                // Only the first matching row is used, even if duplicates exist. The cast assumes
                // Value holds a string.
                string strTemp = (string)rows[0]["Value"];
                Guid result = Guid.Empty;
                // The bool returned by TryParse is ignored. On failure TryParse sets result to
                // Guid.Empty, so a Value such as "abc" yields Guid.Empty.
                Guid.TryParse (strTemp, out result);
                return result;
            }
            else
            {
                return Guid.Empty;
            }
        }

    }
}
