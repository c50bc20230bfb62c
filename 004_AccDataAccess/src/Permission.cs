using System;

namespace AccDataAccess
{
    /// <summary>
    /// The rights of the accounting part. It derives from DataAccess.Permission, so the numbered
    /// rights (GetCurUserPermission, GetCurUserPermission_FromCash) stay reachable under this name.
    /// </summary>
    public class Permission : DataAccess.Permission
    {
        #region Card Permission GUID

        /// <summary>
        /// The SecFunc GUIDs of the cards, read through Security.GetSecOfFunc_FromCash. The last
        /// part is the card's number in LogFileData.Intitys (1001 and up); the asset cards follow
        /// after the last of those.
        /// </summary>
        public class CardPermissionGUID
        {
            public static Guid AccountCard = new Guid("00000000-0000-0000-0000-000000001001");
            public static Guid AccGroupCard = new Guid("00000000-0000-0000-0000-000000001002");
            public static Guid CostCenterCard = new Guid("00000000-0000-0000-0000-000000001004");
            public static Guid StoreCard = new Guid("00000000-0000-0000-0000-000000001005");
            public static Guid MaterialCard = new Guid("00000000-0000-0000-0000-000000001006");
            public static Guid MatGroup = new Guid("00000000-0000-0000-0000-000000001008");
            public static Guid CustomerCard = new Guid("00000000-0000-0000-0000-000000001010");
            public static Guid AssetCard = new Guid("00000000-0000-0000-0000-000000001017");
            public static Guid AssetGroupCard = new Guid("00000000-0000-0000-0000-000000001018");
        }

        #endregion Card Permission GUID

        #region Cash Permission

        /// <summary>
        /// Numbered rights read through GetCurUserPermission_FromCash.
        /// </summary>
        public class CE_PERMISSION_CASH
        {
            public const int enProductionInventory = 1014;
        }

        #endregion Cash Permission
    }
}
