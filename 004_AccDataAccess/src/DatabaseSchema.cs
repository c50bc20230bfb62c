/*
 * Holds the text names for addressing a database, as public static string fields grouped in nested
 * classes of AccDbConst. The groups cover stored procedures and reports, tables, one view, column
 * names, @-prefixed parameter names, transaction labels and one literal SELECT. DatabaseSchema
 * derives from BaseClass in the imported DataAccess namespace, but it declares only an empty
 * constructor and empty regions. None of the nested classes holds instance state. Callers read the
 * static fields through the type name, for example AccDbConst.Tables.Account, so nothing needs to
 * be created and no call order applies.
 */
using DataAccess;

//=================

namespace AccDataAccess
{
    //================================
    public class DatabaseSchema : BaseClass
    {

        //-------------------------------------
        public DatabaseSchema() { }
        //-------------------------------------
        #region Tables


        #endregion

        #region tables TRIGGER Functions

        #endregion

    }
    //================================

    //=================
    public class AccDbConst
    {

        //=============
        public AccDbConst()
        {
        }
        //=============
        public class StoredProcedure
        {
            /// <summary>
            /// The constructor is empty and every member of StoredProcedure is static, so an
            /// instance carries nothing, and each name is reached as
            /// AccDbConst.StoredProcedure.Name.
            /// </summary>
            public StoredProcedure() { }

            /// <summary>
            /// Each value in this class is spelled exactly like its field name, so the text a field
            /// holds can be searched for directly. The fields are static but neither const nor
            /// readonly, so an assignment anywhere changes the name that every later reader sees
            /// for the rest of the process.
            /// </summary>
            public static string prcAccount_UpdateInsert = "prcAccount_UpdateInsert";
            public static string prcAccount_GetList = "prcAccount_GetList";
            public static string prcAccount_GetListOfAccGroup = "prcAccount_GetListOfAccGroup";
            public static string prcAccGroup_UpdateInsert = "prcAccGroup_UpdateInsert";
            public static string prcAccGroup_GetListForTree = "prcAccGroup_GetListForTree";

            /// <summary>
            /// The entry, bond and entry-detail names sit together here, but they are only strings.
            /// Nothing in this class ties them to each other or sets an order for their use.
            /// </summary>
            public static string prcEntry_UpdateInsert = "prcEntry_UpdateInsert";
            public static string prcBond_UpdateInsert = "prcBond_UpdateInsert";
            public static string prcEntryDetail_Insert = "prcEntryDetail_Insert";

            /// <summary>
            /// The bill family has one UpdateInsert name followed by several _Insert names for its
            /// item, serial number, pay terms and detail parts. The material and material-group
            /// names follow them in the same block.
            /// </summary>
            public static string prcBill_UpdateInsert = "prcBill_UpdateInsert";
            public static string prcBillItem_Insert = "prcBillItem_Insert";
            public static string prcSerialNum_Insert = "prcSerialNum_Insert";
            public static string prcBillPayTerms_Insert = "prcBillPayTerms_Insert";
            public static string prcBillDetail_Insert = "prcBillDetail_Insert";
            public static string prcMaterial_GetListOfMatGroup = "prcMaterial_GetListOfMatGroup";
            public static string prcMaterial_GetList = "prcMaterial_GetList";
            public static string prcMaterial_UpdateInsert = "prcMaterial_UpdateInsert";
            public static string prcMatGroup_UpdateInsert = "prcMatGroup_UpdateInsert";
            public static string prcMatGroup_GetListForTree = "prcMatGroup_GetListForTree";

            public static string prcStore_UpdateInsert = "prcStore_UpdateInsert";
            public static string prcStore_GetListForTree = "prcStore_GetListForTree";

            public static string prcCostCenter_UpdateInsert = "prcCostCenter_UpdateInsert";
            public static string prcCostCenter_GetListForTree = "prcCostCenter_GetListForTree";
            public static string prcCustomer_UpdateInsert = "prcCustomer_UpdateInsert";
            public static string prcBillType_UpdateInsert = "prcBillType_UpdateInsert";
            public static string prcEntryType_UpdateInsert = "prcEntryType_UpdateInsert";

            public static string prcBillPrintStyle_UpdateInsert = "prcBillPrintStyle_UpdateInsert";

            public static string prcNotePayableType_UpdateInsert = "prcNotePayableType_UpdateInsert";

            public static string prcAssetAction_UpdateInsert = "prcAssetAction_UpdateInsert";
            public static string prcAssetActionDet_Insert = "prcAssetActionDet_Insert";
            public static string prcPromOffer_UpdateInsert = "prcPromOffer_UpdateInsert";
            public static string prcTransType_UpdateInsert = "prcTransType_UpdateInsert";
            public static string prcTrans_UpdateInsert = "prcTrans_UpdateInsert";
            public static string prcProdType_UpdateInsert = "prcProdType_UpdateInsert";
            public static string prcProd_UpdateInsert = "prcProd_UpdateInsert";
            /// <summary>
            /// From here on, many names begin with rep instead of prc. Both kinds are stored the
            /// same way, and the class keeps no separate group for either.
            /// </summary>
            public static string repExchangeDifferences = "repExchangeDifferences";


            public static string repGeneralJournal = "repGeneralJournal";
            public static string repGeneralLeadger = "repGeneralLeadger";


            public static string repProductActivity = "repProductActivity";
            public static string repProductAging = "repProductAging";
            public static string repBillItemActivity = "repBillItemActivity";

            public static string repProductProfits = "repProductProfits";
            public static string repBillProfits = "repBillProfits";
            public static string repDailyProfits = "repDailyProfits";
            public static string repInventory = "repInventory";
            public static string repProductTotalActivity = "repProductTotalActivity";
            public static string repProductTotalActivity_GrpTypes = "repProductTotalActivity_GrpTypes";
            public static string repCustStatement = "repCustStatement";
            /// <summary>
            /// An account procedure name stands among the report names. Grouping in this class does
            /// not follow the prefix, so find a name by searching for it, not by its position.
            /// </summary>
            public static string prcAccount_InsertCheckAccount = "prcAccount_InsertCheckAccount";
            public static string repCostCenterActivity = "repCostCenterActivity";
            public static string repCostCenter_Acc = "repCostCenter_Acc";

            public static string repAcc_CostCenter = "repAcc_CostCenter";
            public static string repAcc_ContraAcc = "repAcc_ContraAcc";
            public static string repCostCenter_Product = "repCostCenter_Product";
            public static string repCostCenter_Daily = "repCostCenter_Daily";
            public static string repCust_Product = "repCust_Product";
            public static string repStore_Product = "repStore_Product";
            public static string repProduct_BillType = "repProduct_BillType";
            public static string repCust_BillType = "repCust_BillType";

            public static string repStore_Product_SalesAndStock = "repStore_Product_SalesAndStock";
            public static string repHorizontalInventory = "repHorizontalInventory";
            public static string repHorizontalInventory_ByColor = "repHorizontalInventory_ByColor";
            public static string repColorSizeInventory = "repColorSizeInventory";
            public static string repProduct_CostCenter = "repProduct_CostCenter";

            public static string repDocExecute = "repDocExecute";

            /// <summary>
            /// The four note-payable names differ only in their suffix. Changing one value leaves
            /// the others untouched, because each string is independent.
            /// </summary>
            public static string prcNotePayableHead_UpdateInsert = "prcNotePayableHead_UpdateInsert";
            public static string prcNotePayable_UpdateInsert = "prcNotePayable_UpdateInsert";
            public static string prcNotePayableAction_UpdateInsert = "prcNotePayableAction_UpdateInsert";
            public static string prcNotePayableAction_CreateEntry = "prcNotePayableAction_CreateEntry";

            public static string repCustList = "repCustList";

            public static string repCustBalances = "repCustBalances";
            public static string repCustActivity = "repCustActivity";
            public static string repTrialBalance = "repTrialBalance";
            public static string repBalanceSheet = "repBalanceSheet";
            public static string repBillActivity = "repBillActivity";
            public static string repAccBalance = "repAccBalance";

            public static string repReceivableAging = "repReceivableAging";
            public static string repCostCenterBalance = "repCostCenterBalance";
            public static string repSerialNumActivity = "repSerialNumActivity";
            public static string repSerialNumInventory = "repSerialNumInventory";
            public static string repVATActivity = "repVATActivity";
            public static string repAccBalanceActivity = "repAccBalanceActivity";
            public static string repNotePayablesList = "repNotePayablesList";
            public static string repSummary = "repSummary";
            /// <summary>
            /// This name carries a different prefix, Repl2, and is kept exactly as written,
            /// including its case.
            /// </summary>
            public static string Repl2_RepSyncState = "Repl2_RepSyncState";
            public static string prcMaintenance_ReCalcStockQty = "prcMaintenance_ReCalcStockQty";
            public static string prcMaintenance_ReCalcCostPrice = "prcMaintenance_ReCalcCostPrice";
            public static string prcAsset_GetListForTree = "prcAsset_GetListForTree";
            public static string prcAsset_UpdateInsert = "prcAsset_UpdateInsert";
            public static string prcAssetGroup_GetListForTree = "prcAssetGroup_GetListForTree";
            public static string prcAssetGroup_UpdateInsert = "prcAssetGroup_UpdateInsert";
            public static string prcAsset_GetListForDepreciation = "prcAsset_GetListForDepreciation";
            /// <summary>
            /// The value keeps the lowercase mob segment of its field name unchanged, the same as
            /// every other value in this class.
            /// </summary>
            public static string prcmob_SalesMan_UpdateInsert = "prcmob_SalesMan_UpdateInsert";
            public static string prcVan_Plan_UpdateInsert = "prcVan_Plan_UpdateInsert";
            public static string prcVan_Plan_GetListForTree = "prcVan_Plan_GetListForTree";
            public static string prcVan_Supervisor_UpdateInsert = "prcVan_Supervisor_UpdateInsert";
            public static string prcVan_Supervisor_GetListForTree = "prcVan_Supervisor_GetListForTree";
            public static string prcPOS_UpdateInsert = "prcPOS_UpdateInsert";

            public static string repVanVisits = "repVanVisits";
        }
        //-------------
        public class Functions
        {
            /// <summary>
            /// Functions has only a public constructor and an empty region. Any reference to a
            /// member of AccDbConst.Functions fails to compile until a member is declared.
            /// </summary>
            public Functions() { }

            #region Functions

            #endregion
        }
        //---------------
        public class Triggers
        {
            /// <summary>
            /// Triggers is empty apart from its constructor, the same as Functions.
            /// </summary>
            public Triggers() { }

            #region Triggers

            #endregion
        }
        //---------------
        public class Tables
        {
            /// <summary>
            /// Tables holds table names. Each value equals its field name, except the two Van
            /// entries further down.
            /// </summary>
            public Tables() { }

            #region Tables

            public static string Account = "Account";
            public static string AccGroup = "AccGroup";
            public static string Material = "Material";
            public static string MatGroup = "MatGroup";
            public static string Customer = "Customer";
            public static string Store = "Store";
            public static string CostCenter = "CostCenter";

            /// <summary>
            /// Bill, BillItem and BillDetail match the table parts named by the bill procedures in
            /// StoredProcedure, such as prcBillItem_Insert.
            /// </summary>
            public static string Bill = "Bill";
            public static string BillItem = "BillItem";
            public static string BillDetail = "BillDetail";
            public static string Trans = "Trans";
            public static string BillType = "BillType";
            public static string EntryType = "EntryType";
            public static string NotePayableType = "NotePayableType";
            public static string TransType = "TransType";
            public static string ProdType = "ProdType";

            public static string NotePayableHead = "NotePayableHead";
            public static string NotePayable = "NotePayable";
            public static string NotePayableAction = "NotePayableAction";
            public static string AssetGroup = "AssetGroup";
            public static string Asset = "Asset";
            public static string PromOffer = "PromOffer";
            public static string PromOfferMat = "PromOfferMat";
            public static string PromOfferBillType = "PromOfferBillType";
            public static string PromOfferBranch = "PromOfferBranch";

            public static string mob_SalesMan = "mob_SalesMan";
            public static string POS = "POS";
            /// <summary>
            /// Van_Plan and Van_Supervisor hold values that start with a lowercase v, while their
            /// field names start with an uppercase one. Code that builds a table name from the
            /// field identifier would therefore get different text from these values.
            /// </summary>
            public static string Van_Plan = "van_Plan";
            public static string Van_Supervisor = "van_Supervisor";

            #endregion
        }
        //---------------
        public class Views
        {
            /// <summary>
            /// Views names a single view, and its value equals its field name.
            /// </summary>
            public Views() { }

            #region Views

            public static string vwNVAccount = "vwNVAccount";

            #endregion
        }
        //---------------
        public class Fields
        {
            /// <summary>
            /// Fields groups column names under a TableFields region. Its ViewFields region is
            /// empty.
            /// </summary>
            public Fields() { }

            #region TableFields

            /// <summary>
            /// Column names drop the Fld prefix of the field, so FldGUID holds "GUID" and
            /// FldCardNum holds "CardNum". Together these seven cover the key, number, name, latin
            /// name, card number, code and parent columns.
            /// </summary>
            public static string FldGUID = "GUID";
            public static string FldNumber = "Number";
            public static string FldName = "Name";
            public static string FldLatinName = "LatinName";
            public static string FldCardNum = "CardNum";
            public static string FldCode = "Code";
            public static string FldParentGUID = "ParentGUID";


            #endregion

            #region ViewFields

            #endregion

        }

        //---------------
        public class Param
        {
            public Param() { }

            #region Params

            public static string GUID = "@GUID";
            public static string Number = "@Number";
            public static string Name = "@Name";
            public static string LatinName = "@LatinName";
            public static string CardNum = "@CardNum";
            public static string Code = "@Code";

            #endregion
        }
        //---------------
        public class Trans
        {
            /// <summary>
            /// Trans holds short text labels, not table names, even though some labels end with a
            /// table name.
            /// </summary>
            public Trans() { }

            #region Trans

            /// <summary>
            /// Most labels are I_U_ followed by an entity name. Account gives "I_U_Account", and
            /// AccGroup gives "I_U_AccGroup".
            /// </summary>
            public static string UpdateInsertAccount = "I_U_Account";
            public static string UpdateInsertAccGroup = "I_U_AccGroup";
            public static string UpdateTypesOrder = "I_U_UpdateTypesOrder";
            public static string UpdateInsertEntry = "I_U_Entry";
            public static string UpdateInsertBill = "I_U_Bill";
            public static string UpdateInsertMaterial = "I_U_Material";
            public static string UpdateInsertMatGroup = "I_U_MatGroup";
            public static string UpdateInsertStore = "I_U_Store";
            public static string UpdateInsertCostCenter = "I_U_CostCenter";
            public static string UpdateInsertCustomer = "I_U_Customer";
            public static string UpdateInsertStockCompar = "I_U_StockCompar";
            public static string UpdateInsertBillType = "I_U_BillType";
            public static string UpdateInsertNotePayableType = "I_U_NotePayableType";
            /// <summary>
            /// InsertNotePayable uses only the I_ prefix. The two asset labels repeat UpdateInsert
            /// inside the text, giving "I_U_UpdateInsertAsset". Because of this, labels cannot be
            /// derived from member names by one rule and must be read from these fields.
            /// </summary>
            public static string InsertNotePayable = "I_NotePayable";
            public static string UpdateInsertAsset = "I_U_UpdateInsertAsset";
            public static string UpdateInsertAssetGroup = "I_U_UpdateInsertAssetGroup";
            public static string UpdateInsertAssetAction = "I_U_AssetAction";
            public static string UpdateInsertSalesMan = "I_U_SalesMan";
            public static string UpdateInsertVan_Plan = "I_U_Van_Plan";
            public static string UpdateInsertVan_Supervisor = "I_U_Van_Supervisor";
            public static string UpdateInsertPOS = "I_U_POS";
            #endregion

        }
        //---------------
        public class Errors
        {
            /// <summary>
            /// Errors has no members, like Functions and Triggers.
            /// </summary>
            public Errors() { }

            #region Errors

            #endregion

        }
        //---------------
        public class SearshStrings
        {
            /// <summary>
            /// SearshStrings, spelled this way, holds a complete SQL statement rather than a bare
            /// name.
            /// </summary>
            public SearshStrings() { }

            #region SearchStrings

            /// <summary>
            /// This statement selects the four columns named by Fields.FldGUID, FldNumber, FldName
            /// and FldCardNum. It has no WHERE or ORDER BY clause, so as written it returns every
            /// Account row in whatever order the database gives. Any filter has to be added to this
            /// text.
            /// </summary>
            public static string Account = "SELECT GUID, Number, Name, CardNum FROM Account";


            #endregion

        }
        //---------------
        public class SqlStrings
        {
            /// <summary>
            /// SqlStrings has only its constructor. Its SQLStrings region holds no statements.
            /// </summary>
            public SqlStrings() { }

            #region SQLStrings

            #endregion

        }
        //================================

    }
}
