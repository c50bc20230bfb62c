/*
 * Reads spreadsheets and CSV text into DataTables, then runs lookups and writes for employee,
 * department, attendance and calculation-template rows against SQL Server. The import methods
 * stand alone: each opens its own OLE DB connection or reads the file directly. The lookup methods
 * share one pattern. They build a SqlCommand on the connection from BaseClass.GetConnection, fill
 * a DataSet through a SqlDataAdapter, and reduce the first table to a bool, a string, a Guid or
 * the table itself. The write methods begin a transaction on that same connection, run their
 * statements, and then commit, or roll back and rethrow. The nested UpdateEmployees class begins
 * one transaction when it is built, and the caller must end it with Commit or Rollback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;

namespace DataAccess
{
    /// <summary>
    /// Holds static helpers only. The nested UpdateEmployees class is the one part that keeps state
    /// between calls.
    /// </summary>
    public class Import_Ecport_employee_cards : BaseClass
    {
        #region import
        /// <summary>
        /// Opens the workbook at fillpathe with the ACE OLE DB provider and returns every row of
        /// the first table the provider's schema lists. The schema must list at least one table,
        /// because excelSheets[0] is read unconditionally.
        /// </summary>
        public static DataTable loaddata(string fillpathe)
        {
            DataTable dataSheet = null;
            // The format string has no placeholder, so fillpathe reaches the connection string
            // only through the concatenation.
            OleDbConnection MyConnection = new OleDbConnection(string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fillpathe + "; Extended Properties=Excel 12.0;", fillpathe));
            MyConnection.Open();
            // Passing null restrictions returns every table-like entry the provider exposes, in
            // the provider's own order. That order decides which sheet counts as "first".
            dataSheet = MyConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            if (dataSheet == null)
            {
                return null;
            }

            // Sized to the schema row count and filled in schema order, so excelSheets[0] is the
            // first entry the provider listed.
            String[] excelSheets = new String[dataSheet.Rows.Count];
            int i = 0;
            // Add the sheet name to the string array. 
            foreach (DataRow row in dataSheet.Rows)
            {
                excelSheets[i] = row["TABLE_NAME"].ToString();
                i++;
            }
            // Brackets let sheet names that contain spaces or a trailing dollar sign be used as
            // the table identifier.
            OleDbDataAdapter MyCommand = new OleDbDataAdapter
                ("SELECT * FROM [" + excelSheets[0] + "]", MyConnection);
            DataSet ds = new DataSet();
            // Fill without a table name creates a single table, which is why ds.Tables[0] holds
            // the sheet rows.
            MyCommand.Fill(ds);
            MyConnection.Close();
            return ds.Tables[0];
        }
        /// <summary>
        /// Uses the Jet text driver. The folder is the data source and the file name acts as the
        /// table. The file name therefore must be a plain name in that folder that the driver can
        /// open.
        /// </summary>
        public static DataTable GetDataTableFromCsv(string path, bool isFirstRowHeader)
        {
            // With "No" the driver treats the first line as data and names the columns itself, F1,
            // F2 and so on. With "Yes" the first line supplies the column names.
            string header = isFirstRowHeader ? "Yes" : "No";

            // The directory and the file name are split because the text driver's Data Source must
            // name a folder, not a file.
            string pathOnly = Path.GetDirectoryName(path);
            string fileName = Path.GetFileName(path);

            // The brackets are needed because the file name contains a dot, which the driver would
            // otherwise read as a qualifier.
            string sql = @"SELECT * FROM [" + fileName + "]";

            // The using blocks dispose the connection, command and adapter even when Fill throws.
            // Fill opens the closed connection and closes it again by itself.
            using (OleDbConnection connection = new OleDbConnection(
                      @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + pathOnly +
                      ";Extended Properties=\"Text;HDR=" + header + "\""))
            using (OleDbCommand command = new OleDbCommand(sql, connection))
            using (OleDbDataAdapter adapter = new OleDbDataAdapter(command))
            {

                DataTable dataTable = new DataTable();
                // Sets the culture the table uses for its string comparisons and sorting; the file
                // is still read as the text driver parses it.
                dataTable.Locale = CultureInfo.CurrentCulture;
                adapter.Fill(dataTable);
                return dataTable;
            }
        }
        /// <summary>
        /// Parses comma-separated text by hand. The first line gives string column names, and each
        /// later record becomes one row. Quoted values that contain commas or line breaks are put
        /// back together before the surrounding quotes are stripped and doubled quotes are
        /// unescaped. Returns null when the file does not exist. The file must hold at least one
        /// line, because lines[0] is read before the try block.
        /// </summary>
        public static DataTable CsvToDataTable(string strFilePath)
        {
            if (!File.Exists(strFilePath)) return null;
            string[] lines = File.ReadAllLines(strFilePath);
            // remove the , from issect fist row
            while (lines[0].EndsWith(","))
            {
                // Trailing commas on the header are dropped so they do not create extra columns.
                // For example, "Code,Name,," becomes "Code,Name", which gives columns = 2.
                lines[0] = lines[0].Remove(lines[0].Length - 1);
            }
            string[] fields;
            char delimiter = ',';
            // The header is split plainly, with no quote handling. Repeated header names make
            // Columns.Add throw a DuplicateNameException.
            fields = lines[0].Split(delimiter);
            int columns = fields.GetLength(0);
            DataTable dt = new DataTable();

            //1st row must be column names.
            for (int i = 0; i < columns; i++)
            {
                dt.Columns.Add(fields[i], typeof(string));
            }
            DataRow row;
            // Counts the rows added so far. The error message reports rowNum + 2 (one for the
            // header, one for 1-based counting), so the number counts records, not physical lines,
            // once a value has spanned several lines.
            int rowNum = 0;
            // Collects the pieces of a record that is still open across physical lines. useExtra
            // marks that the next non-empty line continues that record.
            string[] extra = new string[0];
            bool useExtra = false;
            //loop for rows :)
            try
            {
                // Starts at 1 because lines[0] has already been used as the header.
                for (int r = 1; r < lines.GetLength(0); r++)
                {
                    // if r line not empty 
                    if (!lines[r].Equals(""))
                    {
                        // Empty lines never reach this point, even while a record is open, so a
                        // blank line inside a quoted value does not appear in the joined text.
                        fields = lines[r].Split(delimiter);
                        // exist one col  && len of col > 0 ,,, else is cols will be new rows whene use "\n".you need continue for loop .
                        int quantity = string.Join("", fields).Replace("\"\"", "").Count(c => c == '\"');
                        // A line joins the pending record when it splits into fewer pieces than
                        // the header, when a record is already open, or when it leaves a quote
                        // open.
                        if ((fields.GetLength(0) < columns) || useExtra || quantity % 2 != 0)
                        {
                            // The first piece of a continuation line belongs to the last open
                            // value. It is appended with '\n' to restore the line break, and only
                            // the remaining pieces become new entries. For example, extra
                            // ["1","\"Main"] plus the line St",5 gives ["1","\"Main\nSt\"","5"].
                            if (extra.GetLength(0) > 0)
                            {
                                extra[extra.Length - 1] += '\n' + fields[0];
                                fields = fields.Skip(1).ToArray();
                            }
                            // Builds a new array holding the pending pieces followed by this
                            // line's pieces; extra is then replaced by it.
                            string[] temp = new string[extra.Length + fields.Length];
                            Array.Copy(extra, temp, extra.Length);
                            Array.Copy(fields, 0, temp, extra.Length, fields.Length);
                            extra = temp;

                            // Recounts the quotes over the whole pending record. In the example
                            // the joined text 1"Main\nSt"5 has two quotes, which is even.
                            int quantity1 = string.Join("", extra).Replace("\"\"", "").Count(c => c == '\"');
                            // The record is complete once it has at least as many pieces as the
                            // header and no open quote. With 3 columns, the example's 3 pieces and
                            // even count move it into fields and clear the buffer.
                            if ((extra.GetLength(0) >= columns) && quantity1 % 2 == 0)
                            {
                                fields = extra;
                                extra = new string[0];
                                useExtra = false;
                            }
                            else
                            {
                                // Waits for more lines. If the file ends while a record is still
                                // open, its pieces are dropped and no row is added.
                                useExtra = true;
                                continue;
                            }
                        }
                        //if n of column in exist line >= n of cols in fist line
                        List<int> starts = new List<int>();
                        List<int> ends = new List<int>();
                        // More pieces than columns means commas inside quoted values split them.
                        // This pass finds where each quoted value starts and ends so the pieces
                        // can be rejoined.
                        if (fields.GetLength(0) > columns)
                        {
                            // Starts true, so a piece that is only a lone quote and comes before
                            // any opening piece is taken as a closing one.
                            bool isCol = true;
                            for (int i = 0; i < fields.GetLength(0); i++)
                            {
                                // test if col stat by "
                                bool isStart = false;
                                bool isEnd = false;
                                // A piece opens a quoted value only when it begins with an odd run
                                // of quotes. An even run, such as "" at the start, is an escaped
                                // quote, not an opener.
                                if (fields[i].StartsWith("\""))
                                {
                                    int num = 0;
                                    string txt = fields[i];
                                    for (int j = 0; j < txt.Length; j++)
                                    {
                                        if (txt[j] == '\"')
                                            num++;
                                        else
                                            break;
                                    }
                                    // An odd count leaves one quote unpaired after the escaped
                                    // pairs, so that quote is the opening one.
                                    if (num % 2 == 1)
                                    {
                                        isStart = true;
                                    }
                                }
                                // test if col ended by """
                                if (fields[i].EndsWith("\""))
                                {
                                    int num = 0;
                                    for (int j = fields[i].Length - 1; j >= 0; j--)
                                    {
                                        if (fields[i].Substring(j, 1) == "\"")
                                            num++;
                                        else
                                            break;
                                    }
                                    if (num % 2 == 1)
                                    {
                                        isEnd = true;
                                    }
                                }
                                // add to col 
                                if (isStart && !isEnd)
                                {
                                    // A piece that opens but does not close starts a group. isCol
                                    // records that the last marker was an opener.
                                    starts.Add(i);
                                    isCol = true;
                                }
                                else if (!isStart & isEnd)
                                {
                                    // A piece that closes without opening ends the current group.
                                    // isCol flips so that a following lone quote counts as an
                                    // opener.
                                    ends.Add(i);
                                    isCol = false;
                                }
                                else if (fields[i] == "\"")
                                {
                                    // A piece that is exactly one quote both opens and closes. The
                                    // code decides by the last marker: after an opener it closes
                                    // the group, and otherwise it opens a new one.
                                    if (isCol)
                                        ends.Add(i);
                                    else
                                        starts.Add(i);
                                }
                            }
                            // Pieces are rejoined only when every opener has a matching closer.
                            // Otherwise fields stays as split, and only its first `columns` pieces
                            // reach the row.
                            if (starts.Count == ends.Count)
                            {
                                int totalRows = 0;
                                for (int i = 0; i < starts.Count; i++)
                                {
                                    totalRows += ends[i] - starts[i];
                                }
                                // Merging goes ahead only if the surplus covers the pieces to be
                                // folded. In the example, 5 - 3 = 2 is at least 2.
                                if ((fields.GetLength(0) - columns) >= totalRows)
                                {
                                    // Sized to columns + totalRows (5 in the example). The loop
                                    // below fills exactly `columns` slots, and the trailing slots
                                    // stay null.
                                    int newLen = totalRows + columns;
                                    string[] newArray = new string[newLen];
                                    // nA is the output slot and nC is how many input pieces have
                                    // been folded so far, so input index nA + nC lines up with
                                    // slot nA. The bound newLen - nC stops once every slot that
                                    // maps to input has been filled.
                                    for (int nC = 0, nA = 0; nA < (newLen) - nC; nA++)
                                    {
                                        bool inCol = false;
                                        int n = 0;
                                        for (int i = 0; i < starts.Count; i++)
                                        {
                                            // Checks whether the current input piece opens one of
                                            // the recorded groups.
                                            if ((nA + nC) == starts[i])
                                            { inCol = true; n = i; break; }
                                        }
                                        if (inCol)
                                        {
                                            // Tracing the example: at nA = 1 the group has len =
                                            // 2, so slot 1 takes pieces 1 to 3 and nC becomes 2.
                                            // At nA = 2 the loop reads piece 4, "x", and then
                                            // stops because 3 is not below 5 - 2.
                                            int len = ends[n] - starts[n];
                                            for (int a = 0; a <= len; a++)
                                            {
                                                // Puts back the commas that Split removed. The
                                                // trailing comma is trimmed just below, which yields
                                                // "\"a,b,c\"".
                                                newArray[nA] += fields[nA + nC + a] + ",";
                                            }
                                            newArray[nA] = newArray[nA].Remove(newArray[nA].Length - 1, 1);
                                            // Moves the input index past the folded pieces so the
                                            // next slot reads the piece after the group.
                                            nC = nC + len;
                                        }
                                        else
                                            newArray[nA] = fields[nA + nC];
                                    }
                                    // Pieces past the folded total are not copied, so any surplus
                                    // beyond columns + totalRows is left out of the row.
                                    fields = newArray;
                                }
                            }

                        }
                        // Only the first `columns` entries are read, so trailing null slots left
                        // by the merge are never touched.
                        row = dt.NewRow();
                        for (int f = 0; f < columns; f++)
                        {
                            // Unescapes doubled quotes before stripping the outer pair. For
                            // example, "a""b" becomes "a"b" and then a"b.
                            fields[f] = fields[f].Replace("\"\"", "\"");
                            if ((fields[f].StartsWith("\"")) && (fields[f].EndsWith("\"")))
                            {
                                fields[f] = fields[f].Remove(0, 1);
                                // A value that was a single quote is empty after the first Remove,
                                // so the second Remove is skipped to avoid a negative index.
                                if (fields[f].Length > 0)
                                    fields[f] = fields[f].Remove(fields[f].Length - 1, 1);
                            }
                            row[f] = fields[f];
                        }
                        dt.Rows.Add(row);
                        ++rowNum;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building rows is rethrown as a plain Exception whose message
                // starts with the computed row number and then carries the original message.
                string strex = "row: " + (rowNum + 2).ToString() + ", " + ex.Message;
                throw new Exception(strex);
            }
            return dt;
        }
        public static DataSet ImportExcelXLS(string FileName, bool hasHeaders)
        {
            // HDR=No makes the first row of each sheet come back as data, with provider-generated
            // column names F1, F2 and so on. IMEX=1 tells the driver to read columns of mixed
            // types as text.
            string HDR = "No"; // always no, bacause we want it to come as array for easyer to handle
            string strConn;
            // Picks the ACE provider for .xlsx and the Jet provider for every other extension.
            // FileName must contain a dot, because Substring of LastIndexOf's -1 throws.
            if (FileName.Substring(FileName.LastIndexOf('.')).ToLower() == ".xlsx")
                strConn = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FileName + ";Extended Properties=\"Excel 12.0;HDR=" + HDR + ";IMEX=1\"";
            else
                strConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + FileName + ";Extended Properties=\"Excel 8.0;HDR=" + HDR + ";IMEX=1\""; // for .xls


            // Collects one DataTable per imported sheet, each named after the sheet it came from.
            DataSet output = new DataSet();

            using (OleDbConnection conn = new OleDbConnection(strConn))
            {
                conn.Open();

                // The restriction array limits the schema rows to entries of type TABLE.
                DataTable schemaTable = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

                foreach (DataRow schemaRow in schemaTable.Rows)
                {
                    string sheet = schemaRow["TABLE_NAME"].ToString();

                    // Entries whose name ends with an underscore are skipped. Every other entry is
                    // read in full.
                    if (!sheet.EndsWith("_"))
                    {
                        try
                        {
                            OleDbCommand cmd = new OleDbCommand("SELECT * FROM [" + sheet + "]", conn);
                            cmd.CommandType = CommandType.Text;

                            // The table is named after the sheet and added to the set before Fill,
                            // so the rows land in a table that is already part of the result.
                            DataTable outputTable = new DataTable(sheet);
                            output.Tables.Add(outputTable);
                            // The adapter fills the table on the already open connection, so the
                            // connection stays open for the next sheet.
                            new OleDbDataAdapter(cmd).Fill(outputTable);
                        }
                        catch (Exception ex)
                        {
                            // Rethrows with the sheet and the file name appended to the message
                            // and keeps the original exception as the inner one.
                            throw new Exception(ex.Message + string.Format("Sheet:{0}.File:F{1}", sheet, FileName), ex);
                        }
                    }
                }
                conn.Close();
            }

            return output;
        }
        #endregion

        /// <summary>
        /// Writes guid and a display name for each entry of fields into employydata. lan true
        /// selects ArabicName from FieldNames and false selects latinName. employydata must have at
        /// least as many inner arrays as fields has entries, each inner array must hold at least
        /// two slots, and every entry of fields must be a string, or the foreach cast throws.
        /// </summary>
        public static void loadValues(System.Collections.ArrayList fields, string[][] employydata, Guid guid, bool lan)
        {

            int co = 0;
            foreach (string col in fields)
            {
                // All work, including advancing co, happens only when the configured database type
                // is SQLServer. For any other type nothing is written.
                if (BaseClass.m_DataType == BaseClass.DataBaseType.SQLServer)
                {

                    if (lan)
                    {
                        // Slot 0 of each entry gets the same guid text, and slot 1 gets the
                        // looked-up name.
                        employydata[co][0] = guid.ToString();
                        SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                        cmd.CommandText = "Select ArabicName from FieldNames where FieldName=@FieldName";
                        cmd.Parameters.AddWithValue("@FieldName", col ?? "");
                        // ExecuteScalar yields null when FieldNames has no matching row, so slot 1
                        // is then null. A stored NULL would come back as DBNull, and this cast
                        // would throw.
                        employydata[co][1] = (string)cmd.ExecuteScalar();
                      
                    }

                    else
                    {
                        employydata[co][0] = guid.ToString();
                        SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
                        cmd.CommandText = "Select latinName from FieldNames where FieldName=@FieldName";
                        cmd.Parameters.AddWithValue("@FieldName", col ?? "");
                        employydata[co][1] = (string)cmd.ExecuteScalar();
   

                    }
                    // co advances once per field, so employydata[k] corresponds to the k-th entry
                    // of fields.
                    co++;
                }
            }
        }
    
        /// <summary>
        /// Returns every work-state row, ordered by code length and then by code. This sorts
        /// digit-only codes numerically, so "2" comes before "10".
        /// </summary>
        public static DataTable getallworkstate()
        {


            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.WorkState;

            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
            DbConst.Tables.WorkState + " order by LEN(code),code  ",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;


            DataAdapter.Fill(data, DbConst.Tables.WorkState);
            // Guards only against Fill producing no table. An empty result still comes back as a
            // table.
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];
        
        }
        /// <summary>
        /// Returns true when at least one department row has exactly this Name. A null name is
        /// searched as the empty string, not as SQL NULL.
        /// </summary>
        public static bool deptname( string name)
        {


            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +DbConst.Tables.DepartmentHeerarchy + " where Name=@Name",
    (SqlConnection)BaseClass.GetConnection());
            // The ?? "" keeps AddWithValue from receiving null. The same substitution recurs in
            // every lookup below, so null input always means "match the empty string".
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            // The two checks together map "no table" and "no rows" to false. Any match at all
            // returns true.
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Returns true when at least one department row has exactly this Code.
        /// </summary>
        public static bool deptcode(string code)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
    DbConst.Tables.DepartmentHeerarchy + " where Code=@Code",
    (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Returns the GUID of a department with this Code as text, or null when none matches. With
        /// duplicate codes the query has no ORDER BY, so which row comes first is up to the server.
        /// </summary>
        public static string deptGUid(string code)
        {


            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            SqlCommand myCommand = new SqlCommand("SELECT GUID FROM " +
DbConst.Tables.DepartmentHeerarchy + " where Code=@Code",
(SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return null;
            if (data.Tables[0].Rows.Count == 0)
                return null;
            // ToString on the GUID column gives the standard hyphenated text form.
            return data.Tables[0].Rows[0]["GUID"].ToString();

        }
        /// <summary>
        /// Returns the GUID of a department with this Name as text, or null when none matches.
        /// </summary>
        public static string deptGUidname(string name)
        {


            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            SqlCommand myCommand = new SqlCommand("SELECT GUID FROM " +
            DbConst.Tables.DepartmentHeerarchy + " where Name= @Name",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return null;
            if (data.Tables[0].Rows.Count == 0)
                return null;
            return data.Tables[0].Rows[0]["GUID"].ToString();

        }

        /// <summary>
        /// Returns the GUID of the calculation template with this Name as text, or null when no
        /// template matches.
        /// </summary>
        public static string calcguid(string Name)
        {


            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.CalcTemplate;
            SqlCommand myCommand = new SqlCommand("SELECT GUID FROM " +
            DbConst.Tables.CalcTemplate + " where Name= @Name",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", Name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.CalcTemplate);
            if (data.Tables.Count <= 0)
                return null;
            if (data.Tables[0].Rows.Count == 0)
                return null;
            return data.Tables[0].Rows[0]["GUID"].ToString();

        }
        /// <summary>
        /// Returns the Name of the calculation template whose Guid column matches giud, or null
        /// when none does.
        /// </summary>
        public static string calcname(string giud)
        {


            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.CalcTemplate;
            SqlCommand myCommand = new SqlCommand("SELECT Name FROM " +
            DbConst.Tables.CalcTemplate + " where Guid= @Guid",
            (SqlConnection)BaseClass.GetConnection());
            // The text is sent as a string parameter and compared against the Guid column, so SQL
            // Server must convert it. A value that is not GUID text, including the empty string
            // that null becomes, makes that conversion fail.
            myCommand.Parameters.AddWithValue("@Guid", giud ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.CalcTemplate);
            if (data.Tables.Count <= 0)
                return null;
            if (data.Tables[0].Rows.Count == 0)
                return null;
            return data.Tables[0].Rows[0]["Name"].ToString();

        }

        /// <summary>
        /// Deletes the attendance-system link of one employee for one day inside its own
        /// transaction.
        /// </summary>
        public static void deletatt(Guid empguid, Guid attendanceguid ,DateTime date)
        {
            SqlConnection myConnection = (SqlConnection)BaseClass.GetConnection();
            // Begins the transaction on the connection GetConnection returns. The command below is
            // bound to that transaction, and SqlClient requires a command and its transaction to
            // share one connection object, so GetConnection must return the same instance on both
            // calls.
            SqlTransaction transaction = myConnection.BeginTransaction();
            // The date is written as that day at midnight in invariant format, so the time part of
            // date is ignored. Only rows stored at exactly midnight of that day match.
            string sql = "DELETE from EmpAttendanceSys " +
                                          "WHERE  EmpGUID ='" + empguid + "'" +
                                         " and  AttendanceSysGUID ='" + attendanceguid + "'" +
                                         " and  Date ='" +date.ToString("yyyy-MM-dd 00:00:00", CultureInfo.InvariantCulture)+ "'";
            SqlCommand cmd1 = new SqlCommand(sql, (SqlConnection)BaseClass.GetConnection());
            cmd1.Transaction = transaction;
            try
            {
                cmd1.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (SqlException ex)
            {
                // Only a SqlException triggers the rollback here. The exception is then thrown on
                // to the caller.
                transaction.Rollback();
                throw ex;
            }
            finally
            {
                cmd1.Dispose();
            }

           

        }
        /// <summary>
        /// Returns the Name of a department with this Code. A matching row must exist, because
        /// Rows[0] is read without checking the row count; deptcode can confirm it first.
        /// </summary>
        public static string getdeptname(string code)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            SqlCommand myCommand = new SqlCommand("SELECT Name FROM " +
            DbConst.Tables.DepartmentHeerarchy + " where Code=@Code",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return null;
            
            // With zero rows this indexer throws, so an unknown code surfaces as an exception
            // rather than null.
            return data.Tables[0].Rows[0]["Name"].ToString();

        }
        /// <summary>
        /// Returns the Name of the attendance entry with this Code from the vwAttSysAndPeriod view.
        /// A matching row must exist, since Rows[0] is read unchecked.
        /// </summary>
        public static string getattendancename(string code)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.AttendanceSys;
            SqlCommand myCommand = new SqlCommand("SELECT Name FROM " +
            DbConst.Tables.vwAttSysAndPeriod + " where Code=@Code",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.AttendanceSys);
            if (data.Tables.Count <= 0)
                return null;

            return data.Tables[0].Rows[0]["Name"].ToString();

        }
        /// <summary>
        /// Returns true when an employee row with exactly this Name already exists, and false
        /// otherwise.
        /// </summary>
        public static bool isEmpNameAvailable(string name)
        {
           

            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
            DbConst.Tables.Employee + " where Name=@Name",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Returns the Code of a department with this Name. A matching row must exist, or Rows[0]
        /// throws.
        /// </summary>
        public static string getdeptcode(string name)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            SqlCommand myCommand = new SqlCommand("SELECT Code FROM " +
            DbConst.Tables.DepartmentHeerarchy + " where Name=@Name",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return null;

            return data.Tables[0].Rows[0]["Code"].ToString();

        }
        /// <summary>
        /// Returns the GUID text of the attendance entry with this Name from the view.
        /// </summary>
        public static string getattguid(string name)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.AttendanceSys;
            SqlCommand myCommand = new SqlCommand("SELECT GUID FROM " +
            DbConst.Tables.vwAttSysAndPeriod + " where Name=@Name",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.AttendanceSys);
            if (data.Tables.Count <= 0)
                return null;
            // When no row matches, Rows[0] throws and the catch turns that into an empty string.
            // The result is null when no table exists, "" when nothing matched, and the GUID text
            // otherwise.
            try
            {
                return data.Tables[0].Rows[0]["GUID"].ToString();
            }
            catch {
                return "";
            }

        }
        /// <summary>
        /// Returns the Code of the attendance entry with this Name. A matching row must exist,
        /// because Rows[0] is read unchecked.
        /// </summary>
        public static string getattendancecode(string name)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.AttendanceSys;
            SqlCommand myCommand = new SqlCommand("SELECT Code FROM " +
            DbConst.Tables.vwAttSysAndPeriod + " where Name=@Name",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.AttendanceSys);
            if (data.Tables.Count <= 0)
                return null;

            return data.Tables[0].Rows[0]["Code"].ToString();

        }
        /// <summary>
        /// Returns true when an employee row with exactly this LatinName already exists.
        /// </summary>
        public static bool isEmpLatinNameAvailable(string name)
        {


            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
            DbConst.Tables.Employee + " where LatinName=@LatinName",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@LatinName", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Returns true when an employee row with exactly this Code already exists.
        /// </summary>
        public static bool isEmpCodeAvailable(string code)
        {


            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
            DbConst.Tables.Employee + " where Code=@Code",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Returns true when an employee row has this CardNum. The value is sent as a string
        /// parameter whatever the column's type.
        /// </summary>
        public static bool isEmpCardNumberAvailable(string code)
        {


            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +DbConst.Tables.Employee + " where CardNum =@CardNum",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@CardNum", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Returns true when the attendance view has an entry with exactly this Name.
        /// </summary>
        public static bool timestatename(string name)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.AttendanceSys;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
          DbConst.Tables.vwAttSysAndPeriod + " where Name =@Name",
          (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.AttendanceSys);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Returns true only when a single view row carries both this Code and this Name. A code
        /// and a name that exist on different rows give false.
        /// </summary>
        public static bool timestate_rlation(string name, string number)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.AttendanceSys;
            string d = "SELECT * FROM ";
            d += DbConst.Tables.vwAttSysAndPeriod;
            d += " where Code= @Code and Name=@Name";
            SqlCommand myCommand = new SqlCommand(d,
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", number ?? "");
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.AttendanceSys);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Returns true when the attendance view has an entry with exactly this Code.
        /// </summary>
        public static bool timestatecode(string code)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.AttendanceSys;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
          DbConst.Tables.vwAttSysAndPeriod + " where Code =@Code",
          (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.AttendanceSys);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }

        /// <summary>
        /// Returns the CardNum of the employee with this GUID as text, or "-1" when no employee
        /// matches.
        /// </summary>
        public static string getEmpCardNumberByGUID(Guid GUID)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT CardNum FROM " +
            DbConst.Tables.Employee + " where GUID ='" + GUID + "'",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.Employee);
            // Both "no table" and "no row" come back as the string "-1", so callers must compare
            // against that text rather than test for null.
            if (data.Tables.Count <= 0)
                return "-1";
            if (data.Tables[0].Rows.Count == 0)
                return "-1";
            return data.Tables[0].Rows[0]["CardNum"].ToString();

        }
        /// <summary>
        /// Returns the CardNum of the employee with this Code as text, or "-1" when none matches.
        /// </summary>
        public static string getEmpCardNumberByCode(string code)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT CardNum FROM " +
            DbConst.Tables.Employee + " where Code =@Code",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return "-1";
            if (data.Tables[0].Rows.Count == 0)
                return "-1";
            return data.Tables[0].Rows[0]["CardNum"].ToString();

        }
        /// <summary>
        /// Returns true only when one department row has both this Code and this Name.
        /// </summary>
        public static bool relation_number_name(string deptname, string number)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            string d = "SELECT * FROM ";
            d += DbConst.Tables.DepartmentHeerarchy;
            d += " where Code=@Code and Name=@Name";
            SqlCommand myCommand = new SqlCommand(d,
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", number ?? "");
            myCommand.Parameters.AddWithValue("@Name", deptname ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Joins the department table to itself, with a as the child and b as its parent through
        /// ParentGUID. Returns true when a department with this name has a parent with parentname.
        /// </summary>
        public static bool relation_dept_parentnn(string deptname, string parentname)
        {
            DataSet data = new DataSet();

            string d = "select * from DepartmentHierarchy as a ,DepartmentHierarchy as b ";
            d += "where a.ParentGUID=b.GUID and (a.Name= @DeptName and b.Name=@ParentName)";
            SqlCommand myCommand = new SqlCommand(d,(SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@DeptName", deptname ?? "");
            myCommand.Parameters.AddWithValue("@ParentName", parentname ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            // Filled without a table name, so the result is the DataSet's single default table,
            // which Tables[0] reads.
            DataAdapter.Fill(data);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Same self-join, matching the child by Code and its parent by Code.
        /// </summary>
        public static bool relation_dept_parentcc(string deptcode, string parentcode)
        {
            DataSet data = new DataSet();

            string d = "select * from DepartmentHierarchy as a ,DepartmentHierarchy as b ";
            d += "where a.ParentGUID=b.GUID and (a.Code=@DeptCode and b.Code=@ParentCode)";
            SqlCommand myCommand = new SqlCommand(d, (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@DeptCode", deptcode ?? "");
            myCommand.Parameters.AddWithValue("@ParentCode", parentcode ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Same self-join, matching the child by Name and its parent by Code.
        /// </summary>
        public static bool relation_dept_parentnc(string deptname, string parentcode)
        {
            DataSet data = new DataSet();

            string d = "select * from DepartmentHierarchy as a ,DepartmentHierarchy as b ";
            d += "where a.ParentGUID=b.GUID and (a.Name= @DeptName and b.Code=@ParentCode)";
            SqlCommand myCommand = new SqlCommand(d, (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@DeptName", deptname ?? "");
            myCommand.Parameters.AddWithValue("@ParentCode", parentcode ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Same self-join, matching the child by Code and its parent by Name.
        /// </summary>
        public static bool relation_dept_parentcn(string deptcode, string parentname)
        {
            DataSet data = new DataSet();

            string d = "select * from DepartmentHierarchy as a ,DepartmentHierarchy as b ";
            d += "where a.ParentGUID=b.GUID and (a.Code=@DeptCode and b.Name=@ParentName)";
            SqlCommand myCommand = new SqlCommand(d, (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@DeptCode", deptcode ?? "");
            myCommand.Parameters.AddWithValue("@ParentName", parentname ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Returns true when a calculation template with exactly this Name exists.
        /// </summary>
        public static bool typecaltemplete(string name)
        {


            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.CalcTemplate;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
DbConst.Tables.CalcTemplate + " where Name=@Name",
(SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.CalcTemplate);
            if (data.Tables.Count <= 0)
                return false;
            if (data.Tables[0].Rows.Count == 0)
                return false;
            return true;

        }
        /// <summary>
        /// Returns a table holding the employee row with the largest card number, or no rows when
        /// Employee is empty.
        /// </summary>
        public static DataTable getMaxCardnumOfEmployee()
        {
            

            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            // Sorting by length first and then by value makes digit-only strings compare
            // numerically, so "100" wins over "99" even though "99" is greater as plain text.
            SqlCommand myCommand = new SqlCommand("SELECT top 1 * FROM " +
            DbConst.Tables.Employee + " order by LEN(CardNum) DESC, CardNum DESC",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Returns the employee row with the largest Code, using the same length-then-value order,
        /// so "100" beats "99".
        /// </summary>
        public static DataTable getMaxCodeofEmployee()
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT Top 1 * FROM " +
            DbConst.Tables.Employee + " order by LEN(code) DESC ,Code DESC",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Returns the department row with the largest Code under the length-then-value order.
        /// </summary>
        public static DataTable deptmaxcode()
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            SqlCommand myCommand = new SqlCommand("SELECT Top 1 * FROM " +
            DbConst.Tables.DepartmentHeerarchy + " order by LEN(Code) DESC, Code DESC",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Returns the attendance view row with the largest Code under the length-then-value order.
        /// </summary>
        public static DataTable attendancemaxcode()
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.AttendanceSys;
            SqlCommand myCommand = new SqlCommand("SELECT top 1 * FROM " +
            DbConst.Tables.vwAttSysAndPeriod + " order by LEN(Code) DESC, Code DESC",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.AttendanceSys);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }


        /// <summary>
        /// Inserts or updates one employee card through EmployeeData inside a transaction on the
        /// shared connection, committing on success.
        /// </summary>
        public static void addnewemployee(DataRow empdata)
        {
            EmployeeData emp = new EmployeeData();
            SqlConnection myConnection = (SqlConnection)BaseClass.GetConnection();
            SqlTransaction transaction = myConnection.BeginTransaction();
           
            try
            {
                // The row, the connection and the open transaction are passed together, so every
                // statement the call runs belongs to this transaction.
                emp.UpdateInsertEmployeeCard(empdata, myConnection,transaction);

                transaction.Commit();
            }
            catch (Exception e)
            {
                string g = e.Message;
                // Any exception rolls back all work done under the transaction and is then thrown
                // on to the caller.
                transaction.Rollback();
                throw e;
            }
            finally
            {
                // Disposes the transaction whether it was committed or rolled back.
                transaction.Dispose();
            }
        }
        public static Guid InsertAttendance(DataTable attendance)
        {
           
            // Delegates the whole attendance table to AttendanceSysData.UpdateInsert and returns
            // the Guid it produces. The using block disposes the data object as soon as that call
            // returns or throws.
            using (AttendanceData.AttendanceSysData data = new AttendanceData.AttendanceSysData())

            {
            
               
                return data.UpdateInsert(attendance);
           }
        }

        /// <summary>
        /// Inserts or updates one employee work-state row through EmployeeData in its own
        /// transaction. g is passed through unchanged to the call.
        /// </summary>
        public static void insertempworkstate(DataRow workstate, Guid g)
        {
            EmployeeData emp = new EmployeeData();
            SqlConnection myConnection = (SqlConnection)BaseClass.GetConnection();
            SqlTransaction transaction = myConnection.BeginTransaction();

            try
            {
                // The connection and transaction are handed over so that the write commits or
                // rolls back as one unit.
                emp.UpdateInsertEmpWorkState(workstate, myConnection,transaction,g);

                transaction.Commit();
            }
            catch (Exception e)
            {
                string g1 = e.Message;
                transaction.Rollback();
                throw e;
            }
            finally
            {
                transaction.Dispose();
            }


        }

        /// <summary>
        /// Returns every Employee row whose code equals this value. The table is empty when none
        /// match.
        /// </summary>
        public static DataTable empdatacode(string code)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
            DbConst.Tables.Employee + " where code=@Code",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Returns every Employee row with exactly this Name.
        /// </summary>
        public static DataTable empdataname(string name)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
            DbConst.Tables.Employee + " where Name=@Name",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Returns every Employee row whose CardNum equals this number.
        /// </summary>
        public static DataTable empdatanumber(int number)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            // The int is placed directly into the SQL text as its digits, so the comparison is
            // numeric on the SQL side.
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
            DbConst.Tables.Employee + " where CardNum="+number,
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Returns the department Name and Code, aliased namedept and codedept, of the employee
        /// with this Code. The join goes through Employee.DepartmentGUID, so an employee whose
        /// DepartmentGUID matches no department gives an empty table.
        /// </summary>
        public static DataTable empdeptname(string code)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("select " + DbConst.Tables.DepartmentHeerarchy +
                             ".Name as namedept," +
                             DbConst.Tables.DepartmentHeerarchy +
                             ".Code as codedept from " + DbConst.Tables.Employee +
                             "," + DbConst.Tables.DepartmentHeerarchy +
                             " where " +
                             DbConst.Tables.DepartmentHeerarchy +
                             ".GUID = " +
                             DbConst.Tables.Employee +
                             ".DepartmentGUID " +

                             " and " + DbConst.Tables.Employee +
                                 ".Code=@Code",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }

        /// <summary>
        /// Same department join as empdeptname, but it picks the employee by Name.
        /// </summary>
        public static DataTable empdeptnamen(string name)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("select " + DbConst.Tables.DepartmentHeerarchy +
                             ".Name as namedept," +
                             DbConst.Tables.DepartmentHeerarchy +
                             ".Code as codedept from " + DbConst.Tables.Employee +
                             "," + DbConst.Tables.DepartmentHeerarchy +
                             " where " +
                             DbConst.Tables.DepartmentHeerarchy +
                             ".GUID = " +
                             DbConst.Tables.Employee +
                             ".DepartmentGUID " +

                             " and " + DbConst.Tables.Employee +
                                 ".Name=@Name",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Same department join, but it picks the employee by card number.
        /// </summary>
        public static DataTable empdeptnamem(int empcardnum)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            // The card number is wrapped in quotes, so it is compared as text against CardNum.
            SqlCommand myCommand = new SqlCommand("select " + DbConst.Tables.DepartmentHeerarchy +
                             ".Name as namedept," +
                             DbConst.Tables.DepartmentHeerarchy +
                             ".Code as codedept from " + DbConst.Tables.Employee +
                             "," + DbConst.Tables.DepartmentHeerarchy +
                             " where " +
                             DbConst.Tables.DepartmentHeerarchy +
                             ".GUID = " +
                             DbConst.Tables.Employee +
                             ".DepartmentGUID " +

                             " and " + DbConst.Tables.Employee +
                                 ".CardNum='" + empcardnum.ToString() + "'",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Returns the Name and Code, aliased name and code, of the calculation template that the
        /// employee with this Code points to through CalcTemplateGUID.
        /// </summary>
        public static DataTable calcempname(string code)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            // The final filter names the column as Employee.Code literally, so the table that
            // DbConst.Tables.Employee puts in the FROM list must be reachable under that name.
            SqlCommand myCommand = new SqlCommand("select "+DbConst.Tables.CalcTemplate+ ".Name As name,"+ DbConst.Tables.CalcTemplate+ ".Code As code from "+DbConst.Tables.Employee+","+DbConst.Tables.CalcTemplate+" where "+DbConst.Tables.CalcTemplate+".GUID = " + DbConst.Tables.Employee + ".CalcTemplateGUID  and Employee.Code=@Code",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Lists the attendance entries linked to the employee with this Code through
        /// EmpAttendanceSys, as attname and attcode. An employee linked on several dates gives one
        /// row per link.
        /// </summary>
        public static DataTable attempname(string code)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            // The view is aliased AttendanceSys, so the selected columns and the join refer to the
            // view's Name, Code and GUID.
            SqlCommand myCommand = new SqlCommand("select AttendanceSys.Name as attname,AttendanceSys.Code as attcode from EmpAttendanceSys, vwAttSysAndPeriod as AttendanceSys," + DbConst.Tables.Employee + " where AttendanceSys.GUID = EmpAttendanceSys.AttendanceSysGUID  and " + DbConst.Tables.Employee + ".GUID=EmpAttendanceSys.EmpGUID and " + DbConst.Tables.Employee + ".Code=@Code",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Same attendance join as attempname, but it picks the employee by Name.
        /// </summary>
        public static DataTable attempnamen(string name)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("select AttendanceSys.Name as attname,AttendanceSys.Code as attcode from EmpAttendanceSys, vwAttSysAndPeriod as AttendanceSys," + DbConst.Tables.Employee + " where AttendanceSys.GUID = EmpAttendanceSys.AttendanceSysGUID  and " + DbConst.Tables.Employee + ".GUID=EmpAttendanceSys.EmpGUID and " + DbConst.Tables.Employee + ".Name=@Name",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        /// <summary>
        /// Same attendance join, but it picks the employee by CardNum, passed as a string
        /// parameter.
        /// </summary>
        public static DataTable attempnamem(string cardnum)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("select AttendanceSys.Name as attname,AttendanceSys.Code as attcode from EmpAttendanceSys, vwAttSysAndPeriod as AttendanceSys," + DbConst.Tables.Employee + " where AttendanceSys.GUID = EmpAttendanceSys.AttendanceSysGUID  and " + DbConst.Tables.Employee + ".GUID=EmpAttendanceSys.EmpGUID and " + DbConst.Tables.Employee + ".CardNum=@CardNum",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@CardNum", cardnum ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;

            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];

        }
        #region EmployeeProperties

        /// <summary>
        /// Fetches EmpInfo's column layout without its data.
        /// </summary>
        public static DataTable GetEmpf()
        {
            DataSet data = new DataSet();
            data.DataSetName = "pf";
            // With ANSI_NULLS on, which is the SqlClient default, no row satisfies GUID = null.
            // The filled table therefore carries EmpInfo's columns and no rows.
            SqlCommand myCommand = new SqlCommand("SELECT * from EmpInfo where GUID = null",
                         (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data,"pf");
            if (data.Tables.Count <= 0)
                return null;
            return data.Tables[0];
        }
        /// <summary>
        /// Builds the list of EmpInfo fields for display, using each column's Arabic name from
        /// FieldNames when one exists and the raw column name otherwise.
        /// </summary>
        public static System.Collections.ArrayList getallfeldes()
        {
            System.Collections.ArrayList arr = new System.Collections.ArrayList();
            DataTable d = GetEmpf();
            for (int e = 0; e < d.Columns.Count; e++)
            {
                // The GUID key and the two image columns are left out of the list.
                if (d.Columns[e].ColumnName != "GUID" && d.Columns[e].ColumnName != "InternalImage" && d.Columns[e].ColumnName != "ExternalImage")
                {
                    // loadname queries the database on every call, so this test and the Add below
                    // cost up to three round trips per column.
                    if (loadname(d.Columns[e].ColumnName) != null && loadname(d.Columns[e].ColumnName) != "")
                    {
                        arr.Add(loadname(d.Columns[e].ColumnName));
                    }
                    else
                    {
                        // Falls back to the raw column name when FieldNames gives null or an empty
                        // string.
                        arr.Add(d.Columns[e].ColumnName.ToString());

                    }

                }
            }
            return arr;
        }
        /// <summary>
        /// Returns the ArabicName stored in FieldNames for this field name.
        /// </summary>
        public static string loadname(string name)
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)BaseClass.GetConnection());
            cmd.CommandText = "Select ArabicName from FieldNames where FieldName=@FieldName";
            cmd.Parameters.AddWithValue("@FieldName", name ?? "");
            // Gives null when no FieldNames row matches. A NULL value in the column would make
            // this cast throw.
            return (string)cmd.ExecuteScalar();
        }
        /// <summary>
        /// Writes one value into one EmpInfo column for the employee. It updates the row when one
        /// exists and inserts a new one otherwise, each in its own transaction.
        /// </summary>
        public static void insertupdateempinfo(string data, Guid empguid, string feldsname)
        {
            // The column name must match an actual EmpInfo column, ignoring case and surrounding
            // spaces. An unknown name makes the method return without writing anything.
            string columnName = GetEmpInfoColumnName(feldsname);
            if (columnName == null)
                return;
            // Bracket-quotes the column and doubles any closing bracket, so a column named a]b
            // becomes [a]]b].
            string quotedColumn = "[" + columnName.Replace("]", "]]") + "]";
            DataSet datas = new DataSet();
            datas.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT * FROM " +
            DbConst.Tables.EmpInfo + " where GUID='" + empguid + "'",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(datas,DbConst.Tables.Employee);
            // Returns without writing when the lookup produced no table.
            if (datas.Tables.Count <= 0)
                return;
            // No EmpInfo row for this employee yet, so a new row is inserted; otherwise the branch
            // below updates the existing row.
            if (datas.Tables[0].Rows.Count == 0)
            {
              
                SqlConnection myConnection = (SqlConnection)BaseClass.GetConnection();
                SqlTransaction transaction = myConnection.BeginTransaction();
                SqlCommand myCommand1 = new SqlCommand("", myConnection);
                myCommand1.Transaction = transaction;
                 try
                {
                    // The new row gets the employee GUID, the value in the chosen column, and
                    // Guid.Empty as CompGUID.
                    myCommand1.CommandText = "insert into EmpInfo(GUID," + quotedColumn + ",CompGUID) values ('" + empguid + "',@Data,'" + Guid.Empty + "')";
                    myCommand1.Parameters.AddWithValue("@Data", data ?? "");
                    myCommand1.ExecuteNonQuery();
                    transaction.Commit();
                 }
                 catch (Exception ex)
                {
                    transaction.Rollback();
                    // A bare throw rethrows after the rollback and keeps the original stack trace.
                    throw;
                }
                
            }
            else
            {
                
                                  SqlConnection myConnection = (SqlConnection)BaseClass.GetConnection();
                SqlTransaction transaction = myConnection.BeginTransaction();
                SqlCommand myCommand1 = new SqlCommand("", myConnection);
                myCommand1.Transaction = transaction;
                try
                {
                    // Only the chosen column changes. GUID is set to the value it already has.
                    myCommand1.CommandText = "update  EmpInfo set GUID='" + empguid + "' , " + quotedColumn + "=@Data   where GUID='" + empguid + "'";
                    myCommand1.Parameters.AddWithValue("@Data", data ?? "");
                    myCommand1.ExecuteNonQuery();
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw;
                }

            }

        }
        /// <summary>
        /// Maps a requested field name to the EmpInfo column spelling as the schema reports it, or
        /// null when nothing matches.
        /// </summary>
        private static string GetEmpInfoColumnName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            DataTable schema = GetEmpf();
            if (schema == null)
                return null;
            // The input is trimmed only for the comparison. For example, " notes " matches a
            // column called Notes, and "Notes" is returned.
            string wanted = name.Trim();
            foreach (DataColumn column in schema.Columns)
            {
                // The comparison ignores case, and the column's own spelling is what is returned
                // and later put into SQL.
                if (string.Equals(column.ColumnName, wanted, StringComparison.OrdinalIgnoreCase))
                    return column.ColumnName;
            }
            return null;
        }
        /// <summary>
        /// Returns the Code of the department with this GUID. Unlike the string overloads, a
        /// missing row gives "" and only a missing table gives null.
        /// </summary>
        public static string getdeptcode(Guid guid)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            SqlCommand myCommand = new SqlCommand("SELECT Code FROM " +
            DbConst.Tables.DepartmentHeerarchy + " where GUID ='" + guid + "'",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return null;
            // An empty string here means the GUID matched no department.
            if (data.Tables[0].Rows.Count == 0)
                return "";
            return data.Tables[0].Rows[0]["Code"].ToString();
        }

        /// <summary>
        /// Returns the Name of the department with this GUID, "" when no row matches, or null when
        /// no table exists.
        /// </summary>
        public static string getdeptname(Guid guid)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            SqlCommand myCommand = new SqlCommand("SELECT Name FROM " +
            DbConst.Tables.DepartmentHeerarchy + " where GUID ='" + guid + "'",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return null;
            if (data.Tables[0].Rows.Count == 0)
                return "";
            return data.Tables[0].Rows[0]["Name"].ToString();
        }

        /// <summary>
        /// Returns the Name of the attendance view entry with this GUID, or "" when no entry
        /// matches.
        /// </summary>
        public static string getAttendancename(Guid guid)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.AttendanceSys;
            SqlCommand myCommand = new SqlCommand("SELECT Name FROM " +
            DbConst.Tables.vwAttSysAndPeriod + " where GUID ='" + guid + "'",
            (SqlConnection)BaseClass.GetConnection());

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.AttendanceSys);
            if (data.Tables.Count <= 0)
                return null;
            if (data.Tables[0].Rows.Count == 0)
                return "";
            return data.Tables[0].Rows[0]["Name"].ToString();
        }
        /// <summary>
        /// Looks up the GUID of the row with this Code in whatever table the caller names,
        /// returning Guid.Empty when there is no match.
        /// </summary>
        public static Guid GetGuidOfCode(string Table, string code)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            // Table goes into the SQL text as given. It must be an existing table or view that has
            // GUID and Code columns.
            SqlCommand myCommand = new SqlCommand("SELECT GUID FROM " + Table + " where Code=@Code",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Code", code ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return Guid.Empty;
            if (data.Tables[0].Rows.Count == 0)
                return Guid.Empty;
            // The unboxing cast requires the GUID column to be a uniqueidentifier holding a value.
            // A NULL would throw here.
            return (Guid)data.Tables[0].Rows[0]["GUID"];
        }
        /// <summary>
        /// Returns the GUID of the employee with this CardNum, or Guid.Empty when no employee
        /// matches.
        /// </summary>
        public static Guid GetGuidOfCardNum(string cardNum)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.Employee;
            SqlCommand myCommand = new SqlCommand("SELECT GUID FROM " + DbConst.Tables.Employee + " where CardNum=@CardNum",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@CardNum", cardNum ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.Employee);
            if (data.Tables.Count <= 0)
                return Guid.Empty;
            if (data.Tables[0].Rows.Count == 0)
                return Guid.Empty;
            return (Guid)data.Tables[0].Rows[0]["GUID"];
        }
        /// <summary>
        /// Looks up the GUID of the row with this Name in the table the caller names, returning
        /// Guid.Empty when there is no match.
        /// </summary>
        public static Guid GetGuidOfName(string Table, string name)
        {
            DataSet data = new DataSet();
            data.DataSetName = DbConst.Tables.DepartmentHeerarchy;
            SqlCommand myCommand = new SqlCommand("SELECT GUID FROM " + Table + " where Name = @Name",
            (SqlConnection)BaseClass.GetConnection());
            myCommand.Parameters.AddWithValue("@Name", name ?? "");

            myCommand.CommandType = CommandType.Text;
            SqlDataAdapter DataAdapter = new SqlDataAdapter();
            DataAdapter.SelectCommand = myCommand;
            DataAdapter.Fill(data, DbConst.Tables.DepartmentHeerarchy);
            if (data.Tables.Count <= 0)
                return Guid.Empty;
            if (data.Tables[0].Rows.Count == 0)
                return Guid.Empty;
            return (Guid)data.Tables[0].Rows[0]["GUID"];
        }

        #endregion

        /// <summary>
        /// Groups several employee updates under one transaction. Create an instance, call
        /// UpdateEmployee as often as needed, and then call Commit or Rollback exactly once. While
        /// the transaction is pending, SqlClient rejects other commands on the same connection that
        /// carry no transaction, so the outer static helpers should not be called during that time.
        /// </summary>
        public class UpdateEmployees
        {
            /// <summary>
            /// The transaction shared by every command this instance runs. It begins in the
            /// constructor, and only Commit or Rollback end it.
            /// </summary>
            private SqlTransaction trans;

            /// <summary>
            /// Begins the transaction at construction, so simply creating an instance starts a
            /// pending transaction on the shared connection.
            /// </summary>
            public UpdateEmployees()
            {
                trans = ((SqlConnection)GetConnection()).BeginTransaction();
            }

            /// <summary>
            /// Returns the first row of TableName whose FieldName equals g, or null when there is
            /// none. The query runs inside the transaction, so it sees writes already made through
            /// this instance.
            /// </summary>
            public DataRow GetRecByFieldDataRow(string TableName, string FieldName, Guid g)
            {
                DataSet data = new DataSet();
                data.DataSetName = TableName;
                string query = "SELECT * FROM ";
                query += TableName;
                // TableName and FieldName go into the SQL text as identifiers, and g as GUID text,
                // so the caller must pass real table and column names.
                query += " WHERE " + FieldName + " = '" + g.ToString() + "'";
                SqlCommand myCommand = new SqlCommand(query,
                (SqlConnection)GetConnection(), trans);

                myCommand.CommandType = CommandType.Text;
                SqlDataAdapter DataAdapter = new SqlDataAdapter();
                DataAdapter.SelectCommand = myCommand;
                DataAdapter.Fill(data, TableName);
                if (data.Tables.Count <= 0)
                    return null;
                if (data.Tables[0].Rows.Count == 0)
                    return null;
                return data.Tables[0].Rows[0];
            }

            /// <summary>
            /// Writes one employee's changes in order: the Employee columns, the attendance link,
            /// the work states, the EmpInfo row, and then the salary parameters. Every statement
            /// runs in the instance's transaction. The method returns true whenever it finishes;
            /// failures surface as exceptions and nothing is rolled back here.
            /// </summary>
            public bool UpdateEmployee(Guid g, DataRow emp, DataTable attsys, DataTable workstate, DataTable Salaryinfo, DataRow empinfo)
            {
                // One command object is reused for every statement, so its text and parameters are
                // replaced before each execution.
                SqlCommand comm = new SqlCommand("", (SqlConnection)GetConnection(), trans);
                // Column 0 of emp is left out of the update, and the WHERE clause uses g instead.
                // A row with only one column therefore updates nothing.
                if (emp.Table.Columns.Count > 1)
                {
                    comm.CommandText = "Update Employee SET ";

                    // Each column name serves both as the SQL column and as the parameter name.
                    // For example, columns GUID, Name and Code give "Update Employee SET Name =
                    // @Name,Code = @Code WHERE GUID = @GUID".
                    for (int i = 1; i < emp.Table.Columns.Count; i++)
                    {
                        comm.CommandText += emp.Table.Columns[i].ColumnName + " = @" + emp.Table.Columns[i].ColumnName + ",";
                        comm.Parameters.Add(new SqlParameter("@" + emp.Table.Columns[i].ColumnName, emp[i]));
                    }

                    // Drops the comma left after the last assignment before the WHERE clause is
                    // added.
                    comm.CommandText = comm.CommandText.TrimEnd(new[] { ',' });
                    comm.CommandText += " WHERE GUID = @GUID";
                    comm.Parameters.Add(new SqlParameter("@GUID", g));
                    comm.ExecuteNonQuery();
                }

                //-----------------------------------------------------------------Attendance Sys----------------------

                if (attsys.Rows.Count > 0)
                {
                    // Only the first attendance row is used. Any link for that employee and date
                    // is deleted first, so the insert that follows replaces it.
                    comm.CommandText = "DELETE EmpAttendanceSys where EmpGUID = @EmpGUID and Date = @Date";
                    comm.Parameters.Clear();
                    comm.Parameters.Add(new SqlParameter("@EmpGUID", g));
                    comm.Parameters.Add(new SqlParameter("@Date", attsys.Rows[0]["Date"]));
                    comm.ExecuteNonQuery();

                    // The new link pairs the employee with the row's AttSysGUID for the same date.
                    comm.CommandText = "INSERT INTO EmpAttendanceSys(EmpGUID, Date, AttendanceSysGUID) select @EmpGUID, @Date, @AttendanceSysGUID ";
                    comm.Parameters.Clear();
                    comm.Parameters.Add(new SqlParameter("@EmpGUID", g));
                    comm.Parameters.Add(new SqlParameter("@Date", attsys.Rows[0]["Date"]));
                    comm.Parameters.Add(new SqlParameter("@AttendanceSysGUID", attsys.Rows[0]["AttSysGUID"]));
                    comm.ExecuteNonQuery();
                }

                // Clears parameters so those of the attendance statements do not carry over into
                // the work-state statements.
                comm.Parameters.Clear();

                //-----------------------------------------------------------------Work State----------------------

                if (workstate.Rows.Count > 0)
                {

                    // Each work-state row is handled as a delete followed by an insert.
                    foreach (DataRow row in workstate.Rows)
                    {

                        // The delete matches on employee and work state regardless of date. A
                        // second row with the same WorkStateGUID therefore removes the row the
                        // first one inserted.
                        comm.CommandText = "DELETE EmpWorkState where EmpGUID = @EmpGUID and WorkStateGUID = @WorkStateGUID";
                        comm.Parameters.Clear();
                        comm.Parameters.Add(new SqlParameter("@EmpGUID", g));
                        comm.Parameters.Add(new SqlParameter("@WorkStateGUID", row["WorkStateGUID"]));
                        comm.ExecuteNonQuery();

                        // The server generates the key with NewID(), and InService is stored as 0.
                        comm.CommandText = "INSERT INTO EmpWorkState(GUID, EmpGUID, Date, WorkStateGUID, InService) select NewID(), @EmpGUID, @Date, @WorkStateGUID, 0 ";
                        comm.Parameters.Clear();
                        comm.Parameters.Add(new SqlParameter("@EmpGUID", g));
                        comm.Parameters.Add(new SqlParameter("@Date", row["Date"]));
                        comm.Parameters.Add(new SqlParameter("@WorkStateGUID", row["WorkStateGUID"]));
                        comm.ExecuteNonQuery();
                    }

                }
                //-----------------------------------------------------------------Employee information-------------


                comm.Parameters.Clear();

                // Column 0 of empinfo is skipped as it is for emp, so the columns from index 1 on
                // are what get written.
                if (empinfo.Table.Columns.Count > 1)
                {
                    // Checks, inside the transaction, whether an EmpInfo row exists for g, which
                    // decides between update and insert.
                    if (GetRecByFieldDataRow("EmpInfo", "GUID", g) != null)
                    {
                        comm.CommandText = "Update EmpInfo SET ";

                        for (int i = 1; i < empinfo.Table.Columns.Count; i++)
                        {
                            comm.CommandText += empinfo.Table.Columns[i].ColumnName + " = @" + empinfo.Table.Columns[i].ColumnName + ",";
                            comm.Parameters.Add(new SqlParameter("@" + empinfo.Table.Columns[i].ColumnName, empinfo[i]));
                        }

                        comm.CommandText = comm.CommandText.TrimEnd(new[] { ',' });
                        comm.CommandText += " WHERE GUID = @GUID";
                        comm.Parameters.Add(new SqlParameter("@GUID", g));
                        comm.ExecuteNonQuery();
                    }
                    else
                    {
                        comm.CommandText = "INSERT INTO EmpInfo( SET ";
                        // The column list and the value list are built in step, so the two lists
                        // pair up by position with the parameters added below.
                        string firstPart = "(GUID, CompGUID",
                            secondPart = "@GUID, @CompGUID"; ;
                        for (int i = 1; i < empinfo.Table.Columns.Count; i++)
                        {
                            firstPart += "," + empinfo.Table.Columns[i].ColumnName;
                            secondPart += ",@" + empinfo.Table.Columns[i].ColumnName;
                            comm.Parameters.Add(new SqlParameter("@" + empinfo.Table.Columns[i].ColumnName, empinfo[i]));
                        }

                        firstPart += ")";

                        // Replaces the command text set a few lines above with the finished INSERT
                        // ... SELECT statement.
                        comm.CommandText = "INSERT INTO EmpInfo " + firstPart + " SELECT " + secondPart;
                        comm.Parameters.Add(new SqlParameter("@GUID", g));
                        // New EmpInfo rows get Guid.Empty as CompGUID, as insertupdateempinfo
                        // does.
                        comm.Parameters.Add(new SqlParameter("@CompGUID", Guid.Empty));
                        comm.ExecuteNonQuery();
                    }
                }


                comm.Parameters.Clear();
                //-----------------------------------------------------------------Salary Info-----------------------------------
                if (Salaryinfo.Rows.Count > 0)
                {

                    // Each salary row replaces the EmpCustomParam entry for the same employee,
                    // parameter and date.
                    foreach (DataRow row in Salaryinfo.Rows)
                    {

                        // Deleting on employee, parameter and date first keeps exactly one entry
                        // per combination after the insert.
                        comm.CommandText = "DELETE EmpCustomParam where EmpGUID = @EmpGUID and ParamGUID = @ParamGUID and Date = @Date";
                        comm.Parameters.Clear();
                        comm.Parameters.Add(new SqlParameter("@EmpGUID", g));
                        comm.Parameters.Add(new SqlParameter("@ParamGUID", row["ParamGUID"]));
                        comm.Parameters.Add(new SqlParameter("@Date", row["Date"]));
                        comm.ExecuteNonQuery();

                        // MonthGUID is written as Guid.Empty and Notes as an empty string for
                        // every inserted row.
                        comm.CommandText = "INSERT INTO EmpCustomParam(GUID, EmpGUID, Value, Date, ParamGUID, MonthGUID, Notes) select NewID(), @EmpGUID, @Value, @Date, @ParamGUID, @MonthGUID, @Notes";
                        comm.Parameters.Clear();
                        comm.Parameters.Add(new SqlParameter("@EmpGUID", g));
                        comm.Parameters.Add(new SqlParameter("@Date", row["Date"]));
                        comm.Parameters.Add(new SqlParameter("@Value", row["Value"]));
                        comm.Parameters.Add(new SqlParameter("@ParamGUID", row["ParamGUID"]));
                        comm.Parameters.Add(new SqlParameter("@MonthGUID", Guid.Empty));
                        comm.Parameters.Add(new SqlParameter("@Notes", ""));
                        comm.ExecuteNonQuery();
                    }

                }

                // Reached only when every statement succeeded. The changes stay pending until
                // Commit is called.
                return true;
            }

            /// <summary>
            /// Makes all the writes of this instance permanent. After this the transaction is
            /// finished, and the instance can run no further statements.
            /// </summary>
            public void Commit()
            {
                trans.Commit();
            }

            /// <summary>
            /// Discards every write made through this instance. Like Commit, it leaves the
            /// transaction finished for good.
            /// </summary>
            public void Rollback()
            {
                trans.Rollback();
            }
        }
    }


}
