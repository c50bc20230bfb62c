/*
 * Declares a data-access class whose list method returns null for any type.
 */
using System;
using System.Data;

namespace AccDataAccess
{
    public class WOData : DataAccess.BaseClass
    {

        public static DataTable GetWOList(Guid typeGUID )
        {
            return null;
        }
    }
}
