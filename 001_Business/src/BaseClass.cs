/*
 * Thin business-layer wrapper over DataAccess.BaseClass that forwards schema lookups to DbTools
 * and connection-string setting to the data layer, returning its result unchanged.
 */
using System.Data;
using System.Data.SqlClient;
using DataAccess;
using System.Net.NetworkInformation;

namespace Business
{
    public class BaseClass : DataAccess.BaseClass
    {
        public BaseClass()
        {
        }

        public DataTable GetTableSchema(string TableName)
        {
            return DbTools.GetTableSchema(TableName);
        }

        public static bool SetConnectionString(string connectionString)
        {
            return (DataAccess.BaseClass.SetConnectionString(connectionString));
        }

        /// <summary>
        /// Adds nothing; it exposes the data layer's ConnectionInfo under this class's name.
        /// </summary>
        public class ConnectionInfo : DataAccess.BaseClass.ConnectionInfo
        {

        }
    }
}
