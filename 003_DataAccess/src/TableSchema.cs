/*
 * Loads the column structure of fourteen database tables, with no data, into the shared static
 * DataSet m_AllTables. FillAllTablesSchema sends one batch of 'select top 0 *' statements and lets
 * SqlDataAdapter create one empty DataTable per statement. It then renames each table by position
 * to match its source table.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Windows.Forms;
using DataAccess;

namespace DataAccess
{
    /// <summary>
    /// Summary description for TableSchema
    /// </summary>
    public class TableSchema : BaseClass
    {
        public static DataSet m_AllTables;
        public static bool FillAllTablesSchema()
        {
            SqlDataAdapter MyCommand = new SqlDataAdapter();

            string strSQL = @"
select top 0 * from Bill
select top 0 * from BillItem
select top 0 * from BillDetail
select top 0 * from SerialNum
select top 0 * from BillItemPicture
select top 0 * from BillPayTerms
select top 0 * from BillRelation
select top 0 * from BillCash

select top 0 * from Entry
select top 0 * from EntryDetail
select top 0 * from BillPay

select top 0 * from Bond

select top 0 * from NotePayableHead
select top 0 * from NotePayable
";
            MyCommand.SelectCommand = new SqlCommand(strSQL, (SqlConnection)GetConnection());
            MyCommand.SelectCommand.CommandType = CommandType.Text;
            // Zero means no timeout, so the batch waits as long as the server takes.
            MyCommand.SelectCommand.CommandTimeout = 0;
            try
            {
                // Replaced before the fill, so if Fill throws, m_AllTables stays empty or partly
                // filled and the SqlException reaches the caller. The method never returns false.
                m_AllTables = new DataSet();
                MyCommand.Fill(m_AllTables);

                // The adapter names the results Table, Table1 and so on, so each index here must
                // match the statement order in strSQL. Inserting a statement shifts every later
                // rename.
                m_AllTables.Tables[0].TableName = "Bill";
                m_AllTables.Tables[1].TableName = "BillItem";
                m_AllTables.Tables[2].TableName = "BillDetail";
                m_AllTables.Tables[3].TableName = "SerialNum";
                m_AllTables.Tables[4].TableName = "BillItemPicture";
                m_AllTables.Tables[5].TableName = "BillPayTerms";
                m_AllTables.Tables[6].TableName = "BillRelation";
                m_AllTables.Tables[7].TableName = "BillCash";

                m_AllTables.Tables[8].TableName = "Entry";
                m_AllTables.Tables[9].TableName = "EntryDetail";
                m_AllTables.Tables[10].TableName = "BillPay";

                m_AllTables.Tables[11].TableName = "Bond";

                m_AllTables.Tables[12].TableName = "NotePayableHead";
                m_AllTables.Tables[13].TableName = "NotePayable";

            }
            catch (SqlException exp)
            {
                throw exp;
            }
            finally
            {
                // Only the adapter is disposed. The connection from GetConnection is left as it
                // was.
                MyCommand.Dispose();
            }
            return true;
        }


    }
}
