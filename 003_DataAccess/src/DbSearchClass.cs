/*
 * Declares an internal class whose only member is an empty constructor.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

namespace DataAccess
{
    class DbSearchClass
    {
        public DbSearchClass()
        {

        }
    }
}
