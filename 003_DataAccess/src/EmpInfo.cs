/*
 * Static data-access helpers that load and save an employee's detail record and its child tables,
 * store and fetch file attachments, read and save report layout designs, and compute pay amounts
 * as of a date. Many methods pick a SQL Server or Oracle path from the shared m_DataType and cast
 * the connection from GetConnection to the matching provider type. Several methods work only on
 * SQL Server and return null, false or an empty table for any other database type. The multi-table
 * writes, UpdateEmpInfo and saveEmpInfoDesign, run in one named transaction and replace child rows
 * by deleting every row for the parent and then inserting the supplied ones. The amount methods
 * run T-SQL batches that return one Val column, and they return 0 when no value comes back.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Data.OracleClient;
using System.Data.SqlClient;
namespace DataAccess
{
    /// <summary>
    /// All members are static and share the connection returned by GetConnection. A caller never
    /// creates an instance. When a method has a non-SQL Server branch, it treats every other
    /// m_DataType value as Oracle.
    /// </summary>
    public class EmpInfo : BaseClass
    {

        #region PageSetup
        /// <summary>
        /// Plain holder for page settings with no behaviour. The header file path starts empty, and
        /// the margins and orientation start at zero.
        /// </summary>
        public class PageSetup
        {
            public String m_pageHeaderFile = "";
            public int m_marginTop;
            public int m_marginBottom;
            public int m_marginLeft;
            public int m_marginRight;
            public int m_pageOrientation;
            public PageSetup()
            {
            }
        }
        #endregion    

        #region EmpInfofieldsTemplate
        /// <summary>
        /// Plain holder that describes one field: its GUID, table and column, type, and display
        /// names. The constructor sets nothing, so the references start null and GUID starts at
        /// Guid.Empty.
        /// </summary>
        public class EmpInfofieldsTemplate
        {
            public Guid GUID;
            public string fieldnameintable;
            public string tablename;
            public Type type;
            public string fieldadress;
            public string fieldlatinadress;
            public string specifiedfieldname;
            public string laspecifiedfieldname;
            public EmpInfofieldsTemplate()
            {
            }
        }
        #endregion

        #region Static Methods
        #region SqlText
        /// <summary>
        /// Turns a value into text that can sit inside a single-quoted SQL literal by doubling each
        /// quote, so it's becomes it''s. A null value throws on ToString, while DBNull gives an
        /// empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return value.ToString().Replace("'", "''");
        }
        #endregion
        #region SqlName
        /// <summary>
        /// Checks a table or column name before it is concatenated into SQL and returns it
        /// unchanged. Null or empty input throws, and so does any character outside the allowed
        /// set. For example, dbo.EmpInfo passes, but Emp Info fails on the space.
        /// </summary>
        private static string SqlName(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("Invalid name.", "name");
            foreach (char c in name)
            {
                // Letters, digits, underscore, dollar, hash, at-sign and dot are the only
                // characters accepted, so a schema-qualified name with a dot still passes.
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '$' && c != '#' && c != '@' && c != '.')
                    throw new ArgumentException("Invalid name: " + name, "name");
            }
            return name;
        }
        #endregion
        #region GetInfoDataSet
        /// <summary>
        /// Fills a DataSet from the EmpInfo stored procedure for one employee on SQL Server. Every
        /// other database type gets null rather than an empty DataSet, so callers must check for
        /// null.
        /// </summary>
        public static DataSet GetInfoDataSet(Guid empGUID)
        {
            DataSet ds = new DataSet();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                SqlDataAdapter da = new SqlDataAdapter(DbConst.StoredProcedure.prcEmpInfo_GetInfo, conn);
                da.SelectCommand.CommandType = CommandType.StoredProcedure;
                // The employee key is bound as a typed uniqueidentifier parameter, so no string
                // conversion of the GUID is involved.
                da.SelectCommand.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier).Value = empGUID;
                try
                {
                    da.Fill(ds);
                }
                catch (System.Exception err)
                {
                    throw err;
                }
                finally
                {
                    // Only the select command is disposed here. Fill opens and closes the
                    // connection itself when the connection starts closed.
                    da.SelectCommand.Dispose();
                }
                return ds;
            }
            else
            {
                // Non-SQL Server databases have no implementation and return null.
                return null;
            }

        }
        #endregion
        #region UpdateEmpInfo
        /// <summary>
        /// Saves an employee in one transaction on SQL Server. The main record comes from
        /// Tables[0].Rows[0]. Tables[1] through Tables[8] fully replace the rows of eight child
        /// tables, and each child table's rows are read by column position. It returns true after
        /// commit, returns false for other database types, and rethrows any failure after rolling
        /// back.
        /// </summary>
        public static Boolean UpdateEmpInfo(DataSet infoDS, Guid empGUID)
        {
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection conn = (SqlConnection)GetConnection();
                // BeginTransaction needs an open connection, so GetConnection must return one
                // here. The transaction name is reused as the Rollback argument, which rolls back
                // the whole transaction.
                SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertEmployee);
                try
                {
                SqlCommand cmd = new SqlCommand(DbConst.StoredProcedure.prcEmpInfo_Update, conn, trans);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.EmpGUID, SqlDbType.UniqueIdentifier).Value = empGUID;
                // Tables[0] must have at least one row. An empty table throws
                // IndexOutOfRangeException, which the outer catch turns into a rollback and
                // rethrow. The column values, including DBNull, are passed through unconverted.
                cmd.Parameters.Add("@InternalImage", SqlDbType.Image).Value = infoDS.Tables[0].Rows[0]["InternalImage"];
                cmd.Parameters.Add("@ExternalImage", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["ExternalImage"];
                cmd.Parameters.Add("@Nationality", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["Nationality"];
                cmd.Parameters.Add("@FirstName", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["FirstName"];
                cmd.Parameters.Add("@LastName", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["LastName"];
                cmd.Parameters.Add("@FatherName", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["FatherName"];
                cmd.Parameters.Add("@MotherName", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["MotherName"];
                cmd.Parameters.Add("@BirthPlace", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["BirthPlace"];
                cmd.Parameters.Add("@BirthDay", SqlDbType.DateTime).Value = infoDS.Tables[0].Rows[0]["BirthDay"];
                cmd.Parameters.Add("@NationalNum", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["NationalNum"];
                cmd.Parameters.Add("@PersonCardNum ", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["PersonCardNum"];
                cmd.Parameters.Add("@Register", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["Register"];
                cmd.Parameters.Add("@FamilyNum", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["FamilyNum"];
                cmd.Parameters.Add("@Sex", SqlDbType.Int).Value = infoDS.Tables[0].Rows[0]["Sex"];
                cmd.Parameters.Add("@Color ", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["Color"];
                cmd.Parameters.Add("@EyeColor", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["EyeColor"];
                cmd.Parameters.Add("@Characteristic", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["Characteristic"];
                cmd.Parameters.Add("@CardIssueDate", SqlDbType.DateTime).Value = infoDS.Tables[0].Rows[0]["CardIssueDate"];
                cmd.Parameters.Add("@WorkPhone", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["WorkPhone"];
                cmd.Parameters.Add("@HomePhone", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["HomePhone"];
                cmd.Parameters.Add("@WorkMobile", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["WorkMobile"];
                cmd.Parameters.Add("@PersonMobile", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["PersonMobile"];
                cmd.Parameters.Add("@OtherPhone", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["OtherPhone"];
                cmd.Parameters.Add("@Email", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["Email"];
                cmd.Parameters.Add("@PersonEmail", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["PersonEmail"];
                cmd.Parameters.Add("@WorkAddress", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["WorkAddress"];
                cmd.Parameters.Add("@Address", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["Address"];
                cmd.Parameters.Add("@ContactNotes", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["ContactNotes"];
                cmd.Parameters.Add("@Position", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["Position"];
                cmd.Parameters.Add("@InsuranceNum", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["InsuranceNum"];
                cmd.Parameters.Add("@Certificate", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["Certificate"];
                cmd.Parameters.Add("@WorkType", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["WorkType"];
                cmd.Parameters.Add("@WorkNotes", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["WorkNotes"];
                cmd.Parameters.Add("@MilitaryStatus", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["MilitaryStatus"];
                cmd.Parameters.Add("@socialstatus", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["socialstatus"];
                cmd.Parameters.Add("@internalinsurancenum", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["internalinsurancenum"];
                cmd.Parameters.Add("@PassportIssueDate", SqlDbType.DateTime).Value = infoDS.Tables[0].Rows[0]["PassportIssueDate"];
                cmd.Parameters.Add("@PassportExpireDate", SqlDbType.DateTime).Value = infoDS.Tables[0].Rows[0]["PassportExpireDate"];
                cmd.Parameters.Add("@PassportIssueSource", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["PassportIssueSource"];
                cmd.Parameters.Add("@ComingDate", SqlDbType.DateTime).Value = infoDS.Tables[0].Rows[0]["ComingDate"];
                cmd.Parameters.Add("@PeriodOfLodging", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["PeriodOfLodging"];
                cmd.Parameters.Add("@InsuranceComp", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["InsuranceComp"];
                cmd.Parameters.Add("@BankAccNum", SqlDbType.VarChar).Value = infoDS.Tables[0].Rows[0]["BankAccNum"];
                cmd.Parameters.Add("@CompGUID", SqlDbType.UniqueIdentifier).Value = infoDS.Tables[0].Rows[0]["CompGUID"];


                #region Update Tables
                // Each child-table command gathers one text batch: a delete of all the employee's
                // rows, then one insert per DataRow, separated by newlines. An empty child table
                // therefore only deletes.
                SqlCommand cmd2 = new SqlCommand("", conn, trans);
                cmd2.CommandType = CommandType.Text;
                cmd2.CommandText = "";
                foreach (DataRow row in infoDS.Tables[1].Rows)
                {
                    // Column 3 holds a date. Empty means today's date, and anything else is parsed
                    // with the current culture and rewritten as month-day-four-digit-year in the
                    // invariant culture. Text that cannot be parsed throws FormatException and
                    // aborts the whole save.
                    string x = row[3].ToString();
                    if (x == "")
                    {
                        DateTime d = System.DateTime.Now;
                        x = d.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        DateTime d = DateTime.Parse(x);
                        x = d.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    // The parameter name comes from the current parameter count, so the first row
                    // binds @p0, the second @p1, and so on. Each row's column 2 value keeps its
                    // own type instead of being quoted as text.
                    string p = "@p" + cmd2.Parameters.Count;
                    cmd2.Parameters.AddWithValue(p, row[2]);
                    // The insert lists no columns, so the ten values must match the
                    // socialinsurance column order exactly. Column 0 is written first and column 9
                    // last.
                    cmd2.CommandText += "Insert into socialinsurance values ('" + SqlText(row[0]) + "','" + SqlText(row[1]) + "'," + p + ",'" + x + "','" + SqlText(row[4]) + "','" + SqlText(row[5]) + "','" + SqlText(row[6]) + "','" + SqlText(row[7]) + "','" + SqlText(row[8]) + "','" + SqlText(row[9]) + "')" + "\n";
                }
                // The delete is put in front only after the loop, so it runs before any insert in
                // the same batch. It clears the employee's existing rows whether or not new rows
                // follow.
                cmd2.CommandText = "delete from socialinsurance where empguid='" + empGUID.ToString() + "'\n" + cmd2.CommandText;


                SqlCommand cmd3 = new SqlCommand("", conn, trans);
                cmd3.CommandType = CommandType.Text;
                cmd3.CommandText = "";
                foreach (DataRow row in infoDS.Tables[2].Rows)
                {
                    // Education rows use column 5 as the date. An empty value takes the fixed
                    // fallback literal without parsing, and a non-empty value is normalised to
                    // month-day-year.
                    string dat = row[5].ToString();
                    if (dat == "")
                    {
                        dat = "1-1-2000";
                    }
                    else
                    {
                        DateTime d = DateTime.Parse(dat);
                        dat = d.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    cmd3.CommandText += "Insert into Eduachieve values ('" + SqlText(row[0]) + "','" + SqlText(row[1]) + "','" + SqlText(row[2]) + "','" + SqlText(row[3]) + "','" + SqlText(row[4]) + "','" + dat + "','" + SqlText(row[6]) + "')" + "\n";
                }
                cmd3.CommandText = "delete from Eduachieve where empguid='" + empGUID.ToString() + "'\n" + cmd3.CommandText;

                
                SqlCommand cmd4 = new SqlCommand("", conn, trans);
                cmd4.CommandType = CommandType.Text;
                cmd4.CommandText = "";
                // Salary rows read two dates, column 5 and column 3. Each date is parsed
                // separately, and each becomes null if it is empty or cannot be parsed, instead of
                // aborting.
                foreach (DataRow row in infoDS.Tables[3].Rows)
                {
                    string dat = row[5].ToString();
                    DateTime dInt = DateTime.Now;
                    string dE;
                    try
                    {
                        dInt = DateTime.Parse(dat);
                        dat = dInt.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        // A null date concatenated into the statement becomes an empty string, so
                        // the value is written as two adjacent quotes.
                        dat = null;
                    }
                    try
                    {
                        dE = row[3].ToString();
                        dInt = DateTime.Parse(dE);
                        dE = dInt.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        dE = null;
                    }
                    string p = "@p" + cmd4.Parameters.Count;
                    cmd4.Parameters.AddWithValue(p, row[2]);
                    // The seven values are positional. Column 2 is the bound parameter, the column
                    // 3 date goes fourth, and the column 5 date goes sixth.
                    cmd4.CommandText += "Insert into Salary values ('" + SqlText(row[0]) + "','" + SqlText(row[1]) + "'," + p + ",'" + dE + "','" + SqlText(row[4]) + "','" + dat + "','" + SqlText(row[6]) + "')" + "\n";
                }
                cmd4.CommandText = "delete from Salary where empguid='" + empGUID.ToString() + "'\n" + cmd4.CommandText;


                
                SqlCommand cmd5 = new SqlCommand("", conn, trans);
                cmd5.CommandType = CommandType.Text;
                cmd5.CommandText = "";
                foreach (DataRow row in infoDS.Tables[4].Rows)
                {
                    // Compensation rows use column 4 as the date, with today as the fallback for
                    // empty text. Their column 2 value is bound as a parameter the same way as in
                    // the social-insurance rows.
                    string dat = row[4].ToString();
                    if (dat == "")
                    {
                        DateTime d = System.DateTime.Now;
                        dat = d.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        DateTime d = DateTime.Parse(dat);
                        dat = d.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    string p = "@p" + cmd5.Parameters.Count;
                    cmd5.Parameters.AddWithValue(p, row[2]);
                    cmd5.CommandText += "Insert into Compensation values ('" + SqlText(row[0]) + "','" + SqlText(row[1]) + "'," + p + ",'" + SqlText(row[3]) + "','" + dat + "','" + SqlText(row[5]) + "','" + SqlText(row[6]) + "')" + "\n";
                }
                cmd5.CommandText = "delete from Compensation where empguid='" + empGUID.ToString() + "'\n" + cmd5.CommandText;




                SqlCommand cmd6 = new SqlCommand("", conn, trans);
                cmd6.CommandType = CommandType.Text;
                cmd6.CommandText = "";
                foreach (DataRow row in infoDS.Tables[5].Rows)
                {
                    // Discount rows follow the same layout and date rule as compensation rows, but
                    // write to the Discount table.
                    string dat = row[4].ToString();
                    if (dat == "")
                    {
                        DateTime d = System.DateTime.Now;
                        dat = d.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        DateTime d = DateTime.Parse(dat);
                        dat = d.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    }
                    string p = "@p" + cmd6.Parameters.Count;
                    cmd6.Parameters.AddWithValue(p, row[2]);
                    cmd6.CommandText += "Insert into Discount values ('" + SqlText(row[0]) + "','" + SqlText(row[1]) + "'," + p + ",'" + SqlText(row[3]) + "','" + dat + "','" + SqlText(row[5]) + "','" + SqlText(row[6]) + "')" + "\n";
                }
                cmd6.CommandText = "delete from Discount where empguid='" + empGUID.ToString() + "'\n" + cmd6.CommandText;


                
                SqlCommand cmd7 = new SqlCommand("", conn, trans);
                cmd7.CommandType = CommandType.Text;
                cmd7.CommandText = "";
                foreach (DataRow row in infoDS.Tables[6].Rows)
                {
                    // Work-change rows replace empty text with the fixed literal and then parse
                    // it, so every date passes through DateTime.Parse, including the fallback
                    // literal.
                    string dat = row[4].ToString();
                    if (dat == "")
                    {
                        dat = "1-1-2000";
                    }
                    DateTime d = DateTime.Parse(dat);
                    dat = d.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    cmd7.CommandText += "Insert into WorkChange values ('" + SqlText(row[0]) + "','" + SqlText(row[1]) + "','" + SqlText(row[2]) + "','" + SqlText(row[3]) + "','" + dat + "','" + SqlText(row[5]) + "')" + "\n";
                }
                cmd7.CommandText = "delete from WorkChange where empguid='" + empGUID.ToString() + "'\n" + cmd7.CommandText;

               

                SqlCommand cmd8 = new SqlCommand("", conn, trans);
                cmd8.CommandType = CommandType.Text;
                cmd8.CommandText = "";
                // Reward rows use column 3 as the date and column 4 as the amount.
                foreach (DataRow row in infoDS.Tables[7].Rows)
                {
                    string dat = row[3].ToString();
                    if (dat == "")
                    {
                        dat = "1-1-2000";
                    }
                    DateTime d = DateTime.Parse(dat);
                    dat = d.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    double x = 0;
                    // A null amount stays 0. A non-null amount must already be a double, because
                    // unboxing any other numeric type throws InvalidCastException.
                    if (!row.IsNull(4))
                        x = (double)row[4];
                    // The amount is written unquoted in the invariant culture, so the decimal
                    // separator is always a point.
                    cmd8.CommandText += "Insert into Reward values ('" + SqlText(row[0]) + "','" + SqlText(row[1]) + "','" + SqlText(row[2]) + "','" + dat + "'," + x.ToString(System.Globalization.CultureInfo.InvariantCulture)+ ",'" + SqlText(row[5]) + "','" + SqlText(row[6]) + "')" + "\n";
                }
                cmd8.CommandText = "delete from Reward where empguid='" + empGUID.ToString() + "'\n" + cmd8.CommandText;


               
                SqlCommand cmd9 = new SqlCommand("", conn, trans);
                cmd9.CommandType = CommandType.Text;
                cmd9.CommandText = "";
                // Penalty rows are built like reward rows, but the amount is written inside quotes
                // as invariant-culture text.
                foreach (DataRow row in infoDS.Tables[8].Rows)
                {
                    string dat = row[3].ToString();
                    if (dat == "")
                    {
                        dat = "1-1-2000";
                    }
                    DateTime d = DateTime.Parse(dat);
                    dat = d.ToString("MM-dd-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    double x = 0;
                    if (!row.IsNull(4))
                        x = (double)row[4];
                    cmd9.CommandText += "Insert into Penalty values ('" + SqlText(row[0]) + "','" + SqlText(row[1]) + "','" + SqlText(row[2]) + "','" + dat + "','" + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "','" + SqlText(row[5]) + "','" + SqlText(row[6]) + "')" + "\n";
                }
                cmd9.CommandText = "delete from Penalty where empguid='" + empGUID.ToString() + "'\n" + cmd9.CommandText;
                #endregion

                // All nine commands run inside the same transaction: the child tables from Penalty
                // back to socialinsurance first, then the main stored procedure. Commit happens
                // only after every command succeeds, so any failure leaves none of the changes
                // applied.
                try
                {
                    cmd9.ExecuteNonQuery();
                    cmd8.ExecuteNonQuery();
                    cmd7.ExecuteNonQuery();
                    cmd6.ExecuteNonQuery();
                    cmd5.ExecuteNonQuery();
                    cmd4.ExecuteNonQuery();
                    cmd3.ExecuteNonQuery();
                    cmd2.ExecuteNonQuery();
                    cmd.ExecuteNonQuery();
                    // Commit is the last step before returning true. Once the transaction is
                    // committed or rolled back, its Connection property becomes null.
                    trans.Commit();
                    return true;
                }
                catch (System.Exception err)
                {
                    // The inner rollback runs first for execution errors. That clears
                    // trans.Connection, so the outer catch skips a second rollback.
                    trans.Rollback(DbConst.Trans.UpdateInsertEmployee);
                    throw err;
                }
                finally
                {
                    cmd.Dispose();
                }
                }
                catch
                {
                    // Failures while building the commands, such as a missing table index, a bad
                    // date or a failed cast, reach here with the transaction still open. The
                    // Connection check rolls back only a transaction that is still active.
                    if (trans.Connection != null)
                        trans.Rollback(DbConst.Trans.UpdateInsertEmployee);
                    throw;
                }
            }
            else
            {
                // Non-SQL Server databases save nothing and report false.
                return false;
            }
        }

        #endregion

        #region UpdateImage
        /// <summary>
        /// Sets the Description of one EmpAttachFile row found by its GUID text. Null description
        /// or key values become empty strings before binding.
        /// </summary>
        public static void updateattfile(string x, string guid)
        {
            DataSet ds = new DataSet("pf");
            SqlCommand comm = new SqlCommand("update EmpAttachFile set Description=@Description where GUID =@GUID", (SqlConnection)GetConnection());
            comm.CommandType = CommandType.Text;
            comm.Parameters.AddWithValue("@Description", x ?? "");
            comm.Parameters.AddWithValue("@GUID", guid ?? "");
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = comm;
            // Fill runs the UPDATE through the adapter. The statement returns no rows, so the
            // DataSet is left without data, and nothing is returned to the caller.
            da.Fill(ds, "pf");
        }
        #endregion
        #region GetDataBinding
        /// <summary>
        /// Returns the distinct values of one column, using GROUP BY on that same column, in a
        /// table named EmpInfo. Both names are checked by SqlName before they are placed in the SQL
        /// text.
        /// </summary>
        public static DataTable getdatabinding(string TableName, string FieldName)
        {
            DataTable tbl = new DataTable("EmpInfo");
            // Validation happens before the database-type branch, so a bad name throws
            // ArgumentException even before any connection is used.
            string field = SqlName(FieldName);
            string table = SqlName(TableName);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand comm = new SqlCommand("", (SqlConnection)GetConnection());
                comm.CommandType = CommandType.Text;
                // The column is both selected and grouped, so a column with repeated values yields
                // one row per distinct value.
                comm.CommandText = " select " + field + " from " + table + " Group By " + field;
                SqlDataAdapter da = new SqlDataAdapter(comm);
                try
                {
                    da.Fill(tbl);
                }
                catch (System.Exception err)
                {
                    throw err;
                }
                finally
                {
                    comm.Dispose();
                }
            }
            else
            {
                // The Oracle path builds the same statement with Oracle provider types, and the
                // adapter fills the same table.
                OracleCommand comm = new OracleCommand("", (OracleConnection)GetConnection());
                comm.CommandType = CommandType.Text;
                comm.CommandText = " select " + field + " from " + table + " Group By " + field;
                OracleDataAdapter da = new OracleDataAdapter(comm);
                try
                {
                    da.Fill(tbl);
                }
                catch (System.Exception err)
                {
                    throw err;
                }
                finally
                {
                    comm.Dispose();
                }

            }
            return tbl;
        }


        /// <summary>
        /// Returns the distinct Value entries from LeaveConfig rows whose Name is ParentType. Other
        /// database types get an empty table named LeaveConfig, not null.
        /// </summary>
        public static DataTable getdatabindingForLeaveParentType()
        {

            DataTable tbl = new DataTable("LeaveConfig");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand comm = new SqlCommand("", (SqlConnection)GetConnection());
                comm.CommandType = CommandType.Text;
                comm.CommandText = "select Value from LeaveConfig WHERE Name = 'ParentType' Group By Value";
                SqlDataAdapter da = new SqlDataAdapter(comm);
                try
                {
                    da.Fill(tbl);
                }
                catch (System.Exception err)
                {
                    throw err;
                }
                finally
                {
                    comm.Dispose();
                }
            }
            return tbl;
        }
        #endregion

        /// <summary>
        /// Returns the GUID of the top row of vwNVEmployee ordered by number descending. If the
        /// view is empty or any error occurs, it returns Guid.Empty.
        /// </summary>
        public static Guid getLastEmp()
        {
            Guid guid = Guid.Empty;
            if(m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand comm = new SqlCommand("", (SqlConnection)GetConnection());
                comm.CommandType = CommandType.Text;
                // ExecuteScalar reads only the first column of the first row, so the descending
                // order decides which employee is returned.
                comm.CommandText = "select GUID from vwNVEmployee order by number desc";
                try
                {
                    object o = comm.ExecuteScalar();
                    if (o != null)
                        guid = (Guid)o;
                }
                catch(System.Exception err)
                {
                    // Every exception is swallowed here, so callers cannot tell an empty view from
                    // a failed query.
                    guid = Guid.Empty;
                }
                finally
                {
                    comm.Dispose();
                }
            }
            else
            {
                OracleCommand comm = new OracleCommand("", (OracleConnection)GetConnection());
                comm.CommandType = CommandType.Text;
                // The Oracle view is ordered by a column named num. A null scalar makes the Guid
                // cast throw, and the catch below turns that into Guid.Empty.
                comm.CommandText = "select GUID from vwNVEmployee order by num desc";
                try
                {
                    guid = (Guid)comm.ExecuteScalar();
                }
                catch(System.Exception err)
                {
                    guid = Guid.Empty;
                }
                finally
                {
                    comm.Dispose();
                }
            }
            return guid;
        }

        /// <summary>
        /// Returns the distinct InsuranceComp values from EmpInfo. It returns null only if Fill
        /// creates no table.
        /// </summary>
        public static DataTable getInsuranceComp()
        {
            DataSet dsComp = new DataSet();
            SqlCommand scom = new SqlCommand("  select distinct InsuranceComp from EmpInfo", (SqlConnection)GetConnection());
            scom.CommandType = CommandType.Text;
            SqlDataAdapter sda = new SqlDataAdapter();
            sda.SelectCommand = scom;
            sda.Fill(dsComp);
            if (dsComp.Tables.Count <= 0)
                return null;

            return dsComp.Tables[0];

        }


        /// <summary>
        /// Proposes the next internal insurance number as the current maximum plus one. For
        /// example, a maximum of 41 gives 42, and an empty table gives 0 + 1 = 1.
        /// </summary>
        public static int getInsuranceInternalNum()
        {
            int val = 0 ;
            if(m_DataType == DataBaseType.SQLServer)
            {
                SqlCommand comm = new SqlCommand("", (SqlConnection)GetConnection());
                comm.CommandType = CommandType.Text;
                // ISNULL, and NVL in the Oracle branch, turn the null maximum of an empty table
                // into 0. The scalar must come back as an int for the cast to succeed.
                comm.CommandText = "select ISNULL(Max(InternalInsuranceNum), 0) + 1 AS InternalInsuranceNum from EmpInfo";
                try
                {
                    val = (int)comm.ExecuteScalar();
                }
                catch (System.Exception err)
                {
                    throw err;
                }
                finally
                {
                    comm.Dispose();
                }
            }
            else
            {
                OracleCommand comm = new OracleCommand("", (OracleConnection)GetConnection());
                comm.CommandType = CommandType.Text;
                comm.CommandText = "select nvl(Max(InternalInsuranceNum), 0) + 1 AS InternalInsuranceNum from EmpInfo";
                try
                {
                    val = (int)comm.ExecuteScalar();
                }
                catch(System.Exception err)
                {
                    throw err;
                }
                finally
                {
                    comm.Dispose();
                }
            }
            return val;
        }

        /// <summary>
        /// Loads every attachment row for one employee, matched by the GUID text, into a DataSet.
        /// It returns null only if Fill creates no table.
        /// </summary>
        public static DataSet GetAttchFile(Guid EmpGUID)
        {
            DataSet ds = new DataSet();
            SqlCommand comm = new SqlCommand("select * from EmpAttachFile where EmpGUID='" + EmpGUID.ToString() + "'", (SqlConnection)GetConnection());
            comm.CommandType = CommandType.Text;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = comm;
            da.Fill(ds);
            if (ds.Tables.Count <= 0)
                return null;

            return ds;
        }
        /// <summary>
        /// Lists employees whose passport expiry date is earlier than 30 days from now, including
        /// dates already past. Each row holds the employee GUID, a message text and a fixed label.
        /// </summary>
        public static DataTable GetWarningDates()
        {
            DataSet ds = new DataSet();
            // The message is the employee name, three spaces, then day-month-year built from date
            // parts with no zero padding. Day 7 of month 3, for example, appears as 7-3 followed
            // by the year.
            SqlCommand comm = new SqlCommand("select e.GUID,e.Name  + '   ' + cast(datepart(day, i.PassportExpireDate) as varchar)+ '-'+cast(datepart(month, i.PassportExpireDate) as varchar)+ '-'+cast(datepart(year, i.PassportExpireDate) as varchar) as messeges, 'تجديد إقامة' as label from empinfo as i inner join employee as e on e.guid = i.GUID where PassportExpireDate < dateADD(day, 30, getdate())", (SqlConnection)GetConnection());

            comm.CommandType = CommandType.Text;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = comm;
            try
            {
                da.Fill(ds);
                if (ds.Tables.Count <= 0)
                    return null;

                return ds.Tables[0];
            }
            catch (Exception ex)
            {
              throw ex;
            }
            
            

        }
        #region GetAttichFileBit
        /// <summary>
        /// Returns the stored bytes of one attachment found by its GUID text.
        /// </summary>
        public static byte[] GetAttchFilebit(Guid guid)
        {
            DataSet ds = new DataSet();
            SqlCommand comm = new SqlCommand("select FileBit from EmpAttachFile where GUID='" + guid.ToString() + "'", (SqlConnection)GetConnection());
            comm.CommandType = CommandType.Text;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = comm;
            da.Fill(ds);
            if (ds.Tables.Count <= 0)
                return null;

            // The first row must exist and FileBit must be non-null. An empty result throws
            // IndexOutOfRangeException, and a DBNull value fails the byte[] cast.
            return (byte[])ds.Tables[0].Rows[0]["FileBit"];
        }

        #endregion
        #region Insert
        /// <summary>
        /// Inserts one attachment. The column order of EmpAttachFile must match the value list.
        /// Duplicate keys and other SQL errors are rethrown to the caller.
        /// </summary>
        public static void InsertAttachFile(Guid guid, Guid EmpGUID, byte[] bitt, string desc, string date, string FileName)
        {
            // The file bytes go in a parameter typed from the byte array.
            SqlParameter prm = new SqlParameter("@FileBit", bitt);
            // The two GUIDs are written as quoted text in the first two positions, followed by the
            // four parameters. Null description, date or file name values become empty strings.
            SqlCommand comm2 = new SqlCommand("insert into EmpAttachFile values('" + guid.ToString() + "','" + EmpGUID.ToString() + "',@FileBit,@Desc,@Date,@FileName)", (SqlConnection)GetConnection());
            comm2.Parameters.Add(prm);
            comm2.Parameters.AddWithValue("@Desc", desc ?? "");
            comm2.Parameters.AddWithValue("@Date", date ?? "");
            comm2.Parameters.AddWithValue("@FileName", FileName ?? "");
            SqlDataReader reader = null;
            try
            {
                // ExecuteReader runs the insert. An INSERT returns no rows, so Read is false, and
                // the reader is closed in the finally block.
                reader = comm2.ExecuteReader();
                if (reader.Read())
                {
                    reader.Close();
                }
            }
            catch (SqlException err)
            {
                throw err;
            }
            finally
            {
                // The reader is closed and disposed only if ExecuteReader returned one. The
                // command is always disposed.
                if (reader != null)
                    reader.Close();
                comm2.Dispose();
                if (reader != null)
                    reader.Dispose();
            }
        }
        #endregion



        #region Getemp_info
        
        /// <summary>
        /// Returns card number, code, department name and calculation template name for one
        /// employee. When x is 1 the name columns are used, and any other value selects the Latin
        /// names. The joins are inner, so a missing department or template yields no row.
        /// </summary>
        public static DataTable Getemp_info(Guid empguid,int x)
        {
            DataTable dataTable =new DataTable();
            

            if(m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                // Both SQL texts differ only in the name columns. The adapter fills a table whose
                // columns come from the query aliases.
                if(x==1)
                    da.SelectCommand = new SqlCommand("select e.cardnum,e.code,d.name Departmentname,ca.name CalcTemplatename from employee e,DepartmentHierarchy d,CalcTemplate ca where e.guid='"+empguid.ToString()+"' and e.DepartmentGUID=d.guid and e.CalcTemplateGUID=ca.guid", (SqlConnection)GetConnection());
                else
                    da.SelectCommand = new SqlCommand("select e.cardnum,e.code,d.Latinname Departmentname,ca.Latinname CalcTemplatename from employee e,DepartmentHierarchy d,CalcTemplate ca where e.guid='" + empguid.ToString() + "' and e.DepartmentGUID=d.guid and e.CalcTemplateGUID=ca.guid", (SqlConnection)GetConnection());
                try
                {
                    da.Fill(dataTable);
                }
                catch(Exception err)
                {
                    string d = err.Message;
                    throw err;
                }
            }
            else
            {
                // The Oracle branch cannot rely on Fill to shape the table, so it declares four
                // string columns and copies each reader row into them by name.
                OracleCommand comm = new OracleCommand("", (OracleConnection)GetConnection());
                if(x==1)
                    comm.CommandText = "select e.cardnum,e.code,d.name Departmentname,ca.name CalcTemplatename from employee e,DepartmentHierarchy d,CalcTemplate ca where e.guid='" + GetOracleString(empguid) + "' and e.DepartmentGUID=d.guid and e.CalcTemplateGUID=ca.guid";
                else
                    comm.CommandText = "select e.cardnum,e.code,d.Latinname Departmentname,ca.Latinname CalcTemplatename from employee e,DepartmentHierarchy d,CalcTemplate ca where e.guid='" + GetOracleString(empguid) + "' and e.DepartmentGUID=d.guid and e.CalcTemplateGUID=ca.guid";

                // These column names must match the aliases in the query text, because the copy
                // loop below reads the reader fields by the same names.
                dataTable.Columns.Add("cardnum",Type.GetType("System.String"));
                dataTable.Columns.Add("code",Type.GetType("System.String"));
                dataTable.Columns.Add("Departmentname",Type.GetType("System.String"));
                dataTable.Columns.Add("CalcTemplatename",Type.GetType("System.String"));
                
                try
                {
                    OracleDataReader rows;
                    DataRow newRow;
                    
                    // Each reader row becomes a new DataRow, so the result keeps the database's
                    // row order.
                    rows = comm.ExecuteReader();
                    while (rows.Read())
                    {
                        newRow = dataTable.NewRow();
                        newRow["cardnum"] = rows["cardnum"];
                        newRow["code"] = rows["code"];
                        newRow["Departmentname"]=rows["Departmentname"];
                        newRow["CalcTemplatename"] = rows["CalcTemplatename"];
                        dataTable.Rows.Add(newRow);
                    }
                }
                catch(Exception err)
                {
                    string d=err.Message;
					throw err;
                    }
                
                }
            return dataTable;
        }

        #endregion

        #region Getworkstate_info
       
        /// <summary>
        /// Returns the dated work-state history of one employee, each row holding a date and a
        /// state name. When x is 1 the native names are used, and any other value selects the Latin
        /// names.
        /// </summary>
        public static DataTable Getworkstate_info(Guid empguid,int x)
        {
            DataTable dataTable =new DataTable();
            

            if(m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                // The SQL Server text sorts by date, while the Oracle text below sorts by
                // FROMDATE.
                if(x==1)
                    da.SelectCommand = new SqlCommand("select ew.date,w.name from empworkstate ew,workstate w where empguid='" + empguid.ToString() + "'and w.guid=ew.workstateguid order by date", (SqlConnection)GetConnection());
                else
                    da.SelectCommand = new SqlCommand("select ew.date,w.Latinname name from empworkstate ew,workstate w where empguid='" + empguid.ToString() + "'and w.guid=ew.workstateguid order by date", (SqlConnection)GetConnection());
                    try
                {
                    da.Fill(dataTable);
                }
                catch(Exception err)
                {
                    string d= err.Message;
                    throw err;
                }
            }
            else
            {
                OracleCommand comm = new OracleCommand("", (OracleConnection)GetConnection());
                if(x==1)
                    comm.CommandText = "select ew.date,w.name name from empworkstate ew,workstate w where empguid='" + GetOracleString(empguid) + "'and w.guid=ew.workstateguid order by FROMDATE";
                else
                    comm.CommandText = "select ew.date,w.Latinname name from empworkstate ew,workstate w where empguid='" + GetOracleString(empguid) + "'and w.guid=ew.workstateguid order by FROMDATE";

                // The Oracle result is shaped by hand as a DateTime Date column and a string Name
                // column, which the reader loop fills by those names.
                dataTable.Columns.Add("Date",Type.GetType("System.DateTime"));
                dataTable.Columns.Add("Name",Type.GetType("System.String"));

                try
                {
                    OracleDataReader rows;
                    DataRow newRow;
                    
                    rows = comm.ExecuteReader();
                    while (rows.Read())
                    {
                        newRow = dataTable.NewRow();
                        newRow["Date"] = rows["Date"];
                        newRow["Name"] = rows["Name"];
                        dataTable.Rows.Add(newRow);
                    }
                }
                catch(Exception err)
                {
                    string d=err.Message;
                    throw err;
                }
            }
            return dataTable;
        }

        #endregion
    

        #region Design

        /// <summary>
        /// Loads the detail cells of one report design, ordered by row, then column, then type, so
        /// callers get them in grid order. Other database types get null.
        /// </summary>
        public static DataTable GetEmpInfoDesignDetail(Guid desGUID)
        {

            DataTable tbl = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand("select * FROM EmpInfoDesignRepDetail WHERE ParentGUID='"
                    + desGUID.ToString() + "' ORDER BY RowNum, ColNum, Type", (SqlConnection)GetConnection());
                try
                {
                    da.Fill(tbl);
                }
                catch (Exception err)
                {
                    string d = err.Message;
                    throw err;
                }
                return tbl;
            }
            
            return null;
        }
        
        /// <summary>
        /// Loads the header row of one report design by its GUID. It returns an empty table when no
        /// row matches and null on other database types.
        /// </summary>
        public static DataTable GetEmpInfoDesign(Guid desGUID)
        {

            DataTable tbl = new DataTable();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand("select * "
                 + " FROM EmpInfoDesignRep WHERE GUID='" + desGUID.ToString() + "'", (SqlConnection)GetConnection());
                try
                {
                    da.Fill(tbl);
                }
                catch (Exception err)
                {
                    string d = err.Message;
                    throw err;
                }
                return tbl;
            }

            return null;
        }

        /// <summary>
        /// Saves a report design in one transaction. The header is upserted through a stored
        /// procedure, every detail row for the design is deleted, and each supplied detail row is
        /// reinserted under a new GUID. It returns true after commit and false on non-SQL Server
        /// databases.
        /// </summary>
        public static Boolean saveEmpInfoDesign(DataTable desTbl, DataTable DesDetailTbl)
        {
            // The design GUID is read before the database-type check. An empty desTbl or a
            // non-Guid value therefore throws on every database type.
            Guid m_desGUID = (Guid)desTbl.Rows[0]["GUID"];
            if (m_DataType == DataBaseType.SQLServer)
            {
                // The transaction name given here is the same one passed to Rollback below. Each
                // command is bound to both this transaction and the connection from GetConnection.
                SqlTransaction trans = ((SqlConnection)GetConnection()).BeginTransaction(IsolationLevel.ReadCommitted, "EmpInfoDesignRep_UpdateInsert");
                try
                {
                // The header values are cast from the first desTbl row. A DBNull in any of these
                // columns throws InvalidCastException, which lands in the outer catch.
                SqlCommand cmd = new SqlCommand("prc_EmpInfoDesignRep_UpdateInsert", (SqlConnection)GetConnection(), trans);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = m_desGUID;
                cmd.Parameters.Add("@Number", SqlDbType.Int).Value = (int)desTbl.Rows[0]["Number"];
                cmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = (string)desTbl.Rows[0]["Name"];
                cmd.Parameters.Add("@LatinName", SqlDbType.VarChar).Value =  (string)desTbl.Rows[0]["LatinName"];
                cmd.Parameters.Add("@ReportHeader", SqlDbType.VarChar).Value = (string)desTbl.Rows[0]["ReportHeader"];
                cmd.Parameters.Add("@ReportFooter", SqlDbType.VarChar).Value = (string)desTbl.Rows[0]["ReportFooter"];
                cmd.Parameters.Add("@PageHeader", SqlDbType.VarChar).Value = (string)desTbl.Rows[0]["PageHeader"];
                cmd.Parameters.Add("@PageFooter", SqlDbType.VarChar).Value = (string)desTbl.Rows[0]["PageFooter"];
                cmd.Parameters.Add("@PageHorizontal", SqlDbType.Bit).Value = (bool)desTbl.Rows[0]["PageHorizontal"];

                // Clearing all detail rows for the design before inserting means the saved detail
                // set always equals DesDetailTbl, with no merging.
                SqlCommand cmdDesDet = new SqlCommand("DELETE EmpInfoDesignRepDetail WHERE ParentGUID='"
                 + m_desGUID.ToString() + "'", (SqlConnection)GetConnection(), trans);

                try
                {
                    cmd.ExecuteNonQuery();
                    cmdDesDet.ExecuteNonQuery();
                    // Each detail row runs its own insert in the same transaction, so a failure on
                    // any row rolls back the header change and the delete as well.
                    foreach (DataRow row in DesDetailTbl.Rows)
                    {
                        // INSERT ... SELECT with no column list relies on the
                        // EmpInfoDesignRepDetail column order. That order is a new GUID, the
                        // parent GUID, four integers, then the three parameters.
                        SqlCommand cmdDetails = new SqlCommand("INSERT INTO EmpInfoDesignRepDetail SELECT ", (SqlConnection)GetConnection(), trans);
                        cmdDetails.CommandText += "'" + Guid.NewGuid().ToString() + "',";
                        cmdDetails.CommandText += "'" + m_desGUID.ToString() + "',";
                        // RowNum, ColNum, ColCount and Type must be ints in the DataTable, because
                        // they are unboxed with (int) and written as digits.
                        cmdDetails.CommandText += ((int)row["RowNum"]).ToString() + ",";
                        cmdDetails.CommandText += ((int)row["ColNum"]).ToString() + ",";
                        cmdDetails.CommandText += ((int)row["ColCount"]).ToString() + ",";
                        cmdDetails.CommandText += ((int)row["Type"]).ToString() + ",";
                        cmdDetails.CommandText += "@Value,";
                        cmdDetails.CommandText += "@Field,";
                        cmdDetails.CommandText += "@Table";
                        cmdDetails.Parameters.AddWithValue("@Value", (string)row["Value"]);
                        cmdDetails.Parameters.AddWithValue("@Field", (string)row["Field"]);
                        cmdDetails.Parameters.AddWithValue("@Table", (string)row["Table"]);
                        cmdDetails.ExecuteNonQuery();
                    }
                    // Commit comes after every detail insert. The inner catch rolls back, and the
                    // outer catch's Connection check then prevents a second rollback.
                    trans.Commit();

                }
                catch (Exception err)
                {
                    string d = err.Message;
                    trans.Rollback("EmpInfoDesignRep_UpdateInsert");
                    throw err;

                }

                }
                catch
                {
                    // This catch sees errors raised while preparing the header command, such as
                    // failed casts, before the inner try is reached.
                    if (trans.Connection != null)
                        trans.Rollback("EmpInfoDesignRep_UpdateInsert");
                    throw;
                }
                // True is reached only after a successful commit, because every failing path
                // rethrows.
                return true;
            }

            // Non-SQL Server databases save nothing and report false.
            return false;
        }
        
        #endregion
        #region parameters
        /// <summary>
        /// Returns the total penalty value for one employee and month. It counts rows whose
        /// TypeGUID is either the fixed 0x00 value or the given ParamGUID, and returns 0 when
        /// nothing matches.
        /// </summary>
        public static double prcEmpMonthParamGetPenaltyVal(Guid ParamGUID, Guid EmpGUID, Guid MonthGUID)
        {   
            // SUM over no matching rows yields NULL rather than 0, which the IsNull check below
            // turns into a return of 0.
            SqlDataAdapter da = new SqlDataAdapter("select Sum(Value) AS Val from Penalty where EmpGUID = @EmpGUID AND MonthGUID = @MonthGUID AND (TypeGUID = 0x00 OR TypeGUID = @ParamGUID)", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier).Value = EmpGUID;
            da.SelectCommand.Parameters.Add("@ParamGUID", SqlDbType.UniqueIdentifier).Value = ParamGUID;
            da.SelectCommand.Parameters.Add("@MonthGUID", SqlDbType.UniqueIdentifier).Value = MonthGUID;
            
            try
            {
                DataTable tbl = new DataTable();
                da.Fill(tbl);
                // The Val column must come back as a SQL float for the double cast to work. For
                // example, rows of 10.5 and 4.5 return 15.
                if (tbl != null && tbl.Rows.Count > 0 && !tbl.Rows[0].IsNull("Val") )
                    return (double)tbl.Rows[0]["Val"];
            }
            catch (SqlException err)
            {
                throw err;
            }
            finally
            {
                da.Dispose();
            }
            // Reached when the sum is NULL or no row came back.
            return 0;
        }


        /// <summary>
        /// Same calculation as the penalty total, run over the reward table: the sum for the
        /// employee and month over the 0x00 type or the given ParamGUID, with 0 when nothing
        /// matches.
        /// </summary>
        public static double prcEmpMonthParamGetRewardVal(Guid ParamGUID, Guid EmpGUID, Guid MonthGUID)
        {
            SqlDataAdapter da = new SqlDataAdapter("select Sum(Value) AS Val from reward where EmpGUID = @EmpGUID AND MonthGUID = @MonthGUID AND (TypeGUID = 0x00 OR TypeGUID = @ParamGUID)", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier).Value = EmpGUID;
            da.SelectCommand.Parameters.Add("@ParamGUID", SqlDbType.UniqueIdentifier).Value = ParamGUID;
            da.SelectCommand.Parameters.Add("@MonthGUID", SqlDbType.UniqueIdentifier).Value = MonthGUID;

            try
            {
                DataTable tbl = new DataTable();
                da.Fill(tbl);
                if (tbl != null && tbl.Rows.Count > 0 && !tbl.Rows[0].IsNull("Val"))
                    return (double)tbl.Rows[0]["Val"];
            }
            catch (SqlException err)
            {
                throw err;
            }
            finally
            {
                da.Dispose();
            }
            return 0;
        }



        /// <summary>
        /// Returns the salary in force on toDate. The latest Event 1 row on or before toDate sets a
        /// base value, and every later salary row up to toDate is added to it.
        /// </summary>
        public static double prcEmpGetSalaryVal(Guid EmpGUID, DateTime toDate)
        {
            // If no Event 1 row exists the batch returns 0. For example, with a base of 1000 set
            // on some date and later rows of 50 and 25 before toDate, the result is 1000 + 50 + 25
            // = 1075. Rows dated before the base date are ignored.
            SqlDataAdapter da = new SqlDataAdapter(@"
declare @LastSet date
declare @LastSetVal float
select @LastSet = max(date) from salary where Event = 1 and EmpGUID = @EmpGUID AND Date <= @ToDate
if @LastSet is null 
	select cast(0.00 as float) AS Val 
else 
begin
	select @LastSetVal = [Value] from salary where Event = 1 and EmpGUID = @EmpGUID AND Date <= @ToDate AND Date = @LastSet
	set @LastSetVal = isnull(@LastSetVal, 0.00)
	select isnull(Sum(Value), 0.00) + @LastSetVal AS Val from salary where EmpGUID = @EmpGUID AND Date <= @ToDate AND Date > @LastSet
end            
", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier).Value = EmpGUID;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = toDate;

            try
            {
                DataTable tbl = new DataTable();
                da.Fill(tbl);
                // The batch always selects one Val row. The IsNull check and the fallback return
                // of 0 cover an unexpected empty or null result.
                if (tbl != null && tbl.Rows.Count > 0 && !tbl.Rows[0].IsNull("Val"))
                    return (double)tbl.Rows[0]["Val"];
            }
            catch (SqlException err)
            {
                throw err;
            }
            finally
            {
                da.Dispose();
            }
            return 0;
        }




        /// <summary>
        /// Returns the insured salary on toDate from the latest SocialInsurance row on or before
        /// that date.
        /// </summary>
        public static double prcEmpGetSocialInsuranceSalaryVal(Guid EmpGUID, DateTime toDate)
        {
            // If there is no such row, or its Event is 2, the result is 0. Otherwise it is that
            // row's Salary, with null read as 0. For example, a latest row with Event 1 and Salary
            // 800 gives 800.
            SqlDataAdapter da = new SqlDataAdapter(@"
declare @LastEvent int
declare @LastSalary float

select top 1 @LastEvent = Event, @LastSalary = Salary from SocialInsurance where EmpGUID = @EmpGUID AND Date <= @ToDate order by date desc
if @LastEvent is null OR @LastEvent = 2
	select cast(0.00 as float) AS Val 
else 
begin
	select cast(isnull(@LastSalary, 0.00) as float) AS Val 
end
", (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = CommandType.Text;
            da.SelectCommand.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier).Value = EmpGUID;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = toDate;

            try
            {
                DataTable tbl = new DataTable();
                da.Fill(tbl);
                if (tbl != null && tbl.Rows.Count > 0 && !tbl.Rows[0].IsNull("Val"))
                    return (double)tbl.Rows[0]["Val"];
            }
            catch (SqlException err)
            {
                throw err;
            }
            finally
            {
                da.Dispose();
            }
            return 0;
        }



        /// <summary>
        /// Returns the value of one compensation parameter in force on toDate for an employee. It
        /// uses the same base-plus-later-changes rule as the salary total, filtered by ParamGUID.
        /// </summary>
        public static double prcEmpGetCompensationVal(Guid ParamGUID, Guid EmpGUID, DateTime toDate)
        {
            // The latest row on or before toDate decides first: no row or Event 3 gives 0.
            // Otherwise the latest Event 1 value is the base and later rows up to toDate are
            // added. For example, base 200 plus a later 30 gives 230. Print output is sent as
            // server messages and does not become a result row.
            SqlDataAdapter da = new SqlDataAdapter(@"
declare @LastEvent int
select top 1 @LastEvent = Event from Compensation where ParamGUID = @ParamGUID and EmpGUID = @EmpGUID AND Date <= @ToDate order by date desc

if @LastEvent is null OR @LastEvent = 3
begin
	select cast(0.00 as float) AS Val
end
else 
begin
	declare @LastSet date
	declare @LastSetVal float
	select @LastSet = max(date) from Compensation where Event = 1 and ParamGUID = @ParamGUID and  EmpGUID = @EmpGUID AND Date <= @ToDate
	if @LastSet is null 
		select cast(0.00 as float) AS Val 
	else 
	begin
		select @LastSetVal = [Value] from Compensation where Event = 1 and ParamGUID = @ParamGUID and  EmpGUID = @EmpGUID AND Date <= @ToDate AND Date = @LastSet
		print @LastSetVal 
		print @LastSet
		set @LastSetVal = isnull(@LastSetVal, 0.00)
		select cast(isnull(Sum(Value), 0.00) + @LastSetVal as float) AS Val from Compensation where ParamGUID = @ParamGUID and  EmpGUID = @EmpGUID AND Date <= @ToDate AND Date > @LastSet
	end
end

", (SqlConnection)GetConnection());
            // CommandType is left at its default of Text, which this batch needs. Three parameters
            // are bound by name and used repeatedly in the batch.
            da.SelectCommand.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier).Value = EmpGUID;
            da.SelectCommand.Parameters.Add("@ParamGUID", SqlDbType.UniqueIdentifier).Value = ParamGUID;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = toDate;

            try
            {
                DataTable tbl = new DataTable();
                da.Fill(tbl);
                if (tbl != null && tbl.Rows.Count > 0 && !tbl.Rows[0].IsNull("Val"))
                    return (double)tbl.Rows[0]["Val"];
            }
            catch (SqlException err)
            {
                throw err;
            }
            finally
            {
                da.Dispose();
            }
            return 0;
        }



        /// <summary>
        /// Returns the value of one discount parameter in force on toDate, using the same rules as
        /// the compensation total but over the Discount table.
        /// </summary>
        public static double prcEmpGetDiscountVal(Guid ParamGUID, Guid EmpGUID, DateTime toDate)
        {
            // A latest Event 3 row, or no row at all, gives 0. Otherwise the result is the latest
            // Event 1 value plus every later discount row for the parameter up to toDate. The
            // print statements do not affect the Val row that Fill reads.
            SqlDataAdapter da = new SqlDataAdapter(@"
declare @LastEvent int
select top 1 @LastEvent = Event from Discount where ParamGUID = @ParamGUID and EmpGUID = @EmpGUID AND Date <= @ToDate order by date desc

if @LastEvent is null OR @LastEvent = 3
begin
	select cast(0.00 as float) AS Val
	print 'xxx'
end
else 
begin
	print  'yyyy'
	declare @LastSet date
	declare @LastSetVal float
	select @LastSet = max(date) from Discount where Event = 1 and ParamGUID = @ParamGUID and  EmpGUID = @EmpGUID AND Date <= @ToDate
	if @LastSet is null 
		select cast(0.00 as float) AS Val 
	else 
	begin
		select @LastSetVal = [Value] from Discount where Event = 1 and ParamGUID = @ParamGUID and  EmpGUID = @EmpGUID AND Date <= @ToDate AND Date = @LastSet
		print @LastSetVal 
		print @LastSet
		set @LastSetVal = isnull(@LastSetVal, 0.00)
		select cast(isnull(Sum(Value), 0.00) + @LastSetVal as float) AS Val from Discount where ParamGUID = @ParamGUID and  EmpGUID = @EmpGUID AND Date <= @ToDate AND Date > @LastSet
	end
end

", (SqlConnection)GetConnection());
            da.SelectCommand.Parameters.Add("@EmpGUID", SqlDbType.UniqueIdentifier).Value = EmpGUID;
            da.SelectCommand.Parameters.Add("@ParamGUID", SqlDbType.UniqueIdentifier).Value = ParamGUID;
            da.SelectCommand.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = toDate;

            try
            {
                DataTable tbl = new DataTable();
                da.Fill(tbl);
                if (tbl != null && tbl.Rows.Count > 0 && !tbl.Rows[0].IsNull("Val"))
                    return (double)tbl.Rows[0]["Val"];
            }
            catch (SqlException err)
            {
                throw err;
            }
            finally
            {
                da.Dispose();
            }
            return 0;
        }


        #endregion
        #endregion
       
    }
}
