/*
 * Reads and writes customer records and their links to accounts. Static helpers build text SQL or
 * call stored procedures on a connection from the base class, then return a DataTable, a DataRow,
 * a GUID, a name or a small holder object. Card methods save one customer row inside a named
 * transaction and load a customer together with its account. Conversion helpers create a customer
 * from an account or an account from a customer through stored procedures. Most methods let
 * database errors propagate. The customer save instead returns Guid.Empty on failure.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using DataAccess;
using System.Collections;
using static DataAccess.BaseClass;
using AccDataAccess;
using System.Collections.Generic;

namespace AccDataAccess
{
    public class CustomerData : BaseClass
    {
        #region FieldNames
        /// <summary>
        /// Static column-name strings taken from AccDbConst.Fields, so callers can refer to
        /// customer columns without literal text.
        /// </summary>
        public class FieldNames
        {
            public FieldNames() { }

            public static string GUID = AccDbConst.Fields.FldGUID;
            public static string Number = AccDbConst.Fields.FldNumber;
            public static string ParentGUID = AccDbConst.Fields.FldParentGUID;
            public static string Name = AccDbConst.Fields.FldName;
            public static string LatinName = AccDbConst.Fields.FldLatinName;
        }
        #endregion FieldNames
        /// <summary>
        /// Members take default values in declaration order, from Name = 0 through ExtraFld5 = 24,
        /// so inserting a member shifts the value of every member after it.
        /// </summary>
        public enum CustField
        {
            Name,
            LatinName,
            Type,
            PricingLevel,
            DefPrice,
            DiscRatio,
            VATAddress,
            VATNumber,
            Country,
            Area,
            City,
            Street,
            Address,
            Mobile,
            Phone1,
            Phone2,
            Email,
            Barcode,
            PositionX,
            PositionY,
            ExtraFld1,
            ExtraFld2,
            ExtraFld3,
            ExtraFld4,
            ExtraFld5

        }

        /// <summary>
        /// Builds an empty table named after the customer table, with seven typed columns: GUID,
        /// ParentGUID, Number, Name, LatinName, CodeName and LenCode. No rows are added.
        /// </summary>
        public static DataTable GetTableSchema()
        {
            // Create a new customer table.
            DataTable myTable = new DataTable(AccDbConst.Tables.Customer);

            // Create new DataColumn, set DataType, ColumnName and add to DataTable.
            DataColumn myColumn = new DataColumn("GUID", Type.GetType("System.Guid"));
            myTable.Columns.Add(myColumn);

            // Create second column.
            myColumn = new DataColumn("ParentGUID", Type.GetType("System.Guid"));
            myTable.Columns.Add(myColumn);

            myColumn = new DataColumn("Number", Type.GetType("System.Int32"));
            myTable.Columns.Add(myColumn);

            myColumn = new DataColumn("Name", Type.GetType("System.String"));
            myTable.Columns.Add(myColumn);

            myColumn = new DataColumn("LatinName", Type.GetType("System.String"));
            myTable.Columns.Add(myColumn);



            myColumn = new DataColumn("CodeName", Type.GetType("System.String"));
            myTable.Columns.Add(myColumn);

            myColumn = new DataColumn("LenCode", Type.GetType("System.Int32"));
            myTable.Columns.Add(myColumn);

            return myTable;
        }
        #region   GetList
        /// <summary>
        /// Lists customer GUIDs and names sorted by name. The join to Account keeps only customers
        /// whose AccountGUID matches an account row.
        /// </summary>
        public static DataTable GetList(bool BrowsAllRec, long userFlag)
        {
            DataTable dt = new DataTable();
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = new SqlCommand("SELECT c.Guid, c.CustomerName AS CustName FROM Customer AS c ", (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandText += "INNER JOIN Account AS a ON a.GUID = c.AccountGUID ";

            if (!BrowsAllRec)
            {
                // Without browse-all rights, a customer is kept only when its account's Security
                // row shares at least one bit with userFlag. For example, BrowseFlag 5 & userFlag
                // 4 gives 4, so the row is kept, while BrowseFlag 5 & userFlag 2 gives 0, so it is
                // dropped.
                adapter.SelectCommand.CommandText += "INNER JOIN Security AS s ON s.GUID = a.GUID AND s.BrowseFlag & @UserFlag <> 0 ";
                adapter.SelectCommand.Parameters.Add(new SqlParameter("@UserFlag", userFlag));
            }
            adapter.SelectCommand.CommandText += "Order by CustName";
            adapter.Fill(dt);

            return dt;

        }
        #endregion GetList
        #region UpdateInsertCard
        /// <summary>
        /// Saves the first row of the Customer table through the upsert stored procedure, with one
        /// parameter per column, so the row must contain every column named below. DBNull values
        /// are sent to the database as NULL.
        /// </summary>
        public Guid UpdateInsertCard(DataSet ds)
        {
            Guid ret;

            DataRow drCurr = ds.Tables[AccDbConst.Tables.Customer].Rows[0];

            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand(AccDbConst.StoredProcedure.prcCustomer_UpdateInsert, conn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@GUID", drCurr["GUID"]));
            cmd.Parameters.Add(new SqlParameter("@Number", drCurr["Number"]));
            cmd.Parameters.Add(new SqlParameter("@AccGUID", drCurr["AccGUID"]));
            cmd.Parameters.Add(new SqlParameter("@Name", drCurr["Name"]));
            cmd.Parameters.Add(new SqlParameter("@LatinName", drCurr["LatinName"]));
            cmd.Parameters.Add(new SqlParameter("@Type", drCurr["Type"]));
            cmd.Parameters.Add(new SqlParameter("@Address", drCurr["Address"]));
            cmd.Parameters.Add(new SqlParameter("@Phone1", drCurr["Phone1"]));
            cmd.Parameters.Add(new SqlParameter("@Phone2", drCurr["Phone2"]));
            cmd.Parameters.Add(new SqlParameter("@VATAddress", drCurr["VATAddress"]));
            cmd.Parameters.Add(new SqlParameter("@VATNumber", drCurr["VATNumber"]));
            cmd.Parameters.Add(new SqlParameter("@Country", drCurr["Country"]));
            cmd.Parameters.Add(new SqlParameter("@Area", drCurr["Area"]));
            cmd.Parameters.Add(new SqlParameter("@City", drCurr["City"]));
            cmd.Parameters.Add(new SqlParameter("@Street", drCurr["Street"]));
            cmd.Parameters.Add(new SqlParameter("@PricingLevel", drCurr["PricingLevel"]));
            cmd.Parameters.Add(new SqlParameter("@DiscRatio", drCurr["DiscRatio"]));
            cmd.Parameters.Add(new SqlParameter("@DefPrice", drCurr["DefPrice"]));
            cmd.Parameters.Add(new SqlParameter("@EMail", drCurr["EMail"]));
            cmd.Parameters.Add(new SqlParameter("@BarCode", drCurr["BarCode"]));
            cmd.Parameters.Add(new SqlParameter("@PositionX", drCurr["PositionX"]));
            cmd.Parameters.Add(new SqlParameter("@PositionY", drCurr["PositionY"]));
            cmd.Parameters.Add(new SqlParameter("@Mobile", drCurr["Mobile"]));
            cmd.Parameters.Add(new SqlParameter("@ExtraFld1", drCurr["ExtraFld1"]));
            cmd.Parameters.Add(new SqlParameter("@ExtraFld2", drCurr["ExtraFld2"]));
            cmd.Parameters.Add(new SqlParameter("@ExtraFld3", drCurr["ExtraFld3"]));
            cmd.Parameters.Add(new SqlParameter("@ExtraFld4", drCurr["ExtraFld4"]));
            cmd.Parameters.Add(new SqlParameter("@ExtraFld5", drCurr["ExtraFld5"]));
            cmd.Parameters.Add(new SqlParameter("@ExtraFld6", drCurr["ExtraFld6"]));
            cmd.Parameters.Add(new SqlParameter("@ExtraFld7", drCurr["ExtraFld7"]));
            cmd.Parameters.Add(new SqlParameter("@ExtraFld8", drCurr["ExtraFld8"]));
            cmd.Parameters.Add(new SqlParameter("@ExtraFld9", drCurr["ExtraFld9"]));
            cmd.Parameters.Add(new SqlParameter("@CustType", drCurr["CustType"]));
            cmd.Parameters.Add(new SqlParameter("@CustLevel", drCurr["CustLevel"]));
            cmd.Parameters.Add(new SqlParameter("@CustClass", drCurr["CustClass"]));
            cmd.Parameters.Add(new SqlParameter("@PostalCode", drCurr["PostalCode"]));
            cmd.Parameters.Add(new SqlParameter("@BuildingNumber", drCurr["BuildingNumber"]));
            cmd.Parameters.Add(new SqlParameter("@Floor", drCurr["Floor"]));
            cmd.Parameters.Add(new SqlParameter("@Room", drCurr["Room"]));
            cmd.Parameters.Add(new SqlParameter("@Landmark", drCurr["Landmark"]));
            cmd.Parameters.Add(new SqlParameter("@AddInfo", drCurr["AddInfo"]));
            cmd.Parameters.Add(new SqlParameter("@Options", drCurr["Options"]));
            // A null PriceTypeGUID is replaced by Guid.Empty instead of being sent as NULL.
            cmd.Parameters.AddWithValue("@PriceTypeGUID", drCurr.IsNull("PriceTypeGUID") ? Guid.Empty : drCurr["PriceTypeGUID"]);

            // The transaction is named, and the rollback below uses the same name.
            SqlTransaction trans = conn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertCustomer);
            cmd.Transaction = trans;

            try
            {
                cmd.ExecuteNonQuery();

                trans.Commit();

                // The returned GUID is read from the DataRow, not from the database, so it equals
                // whatever the caller placed in the GUID column before saving.
                ret = (Guid)drCurr[DbConst.Fields.FldGUID];
            }
            catch (Exception e)
            {
                string x = e.Message;
                
                // SqlTransaction.Connection becomes null once the transaction is no longer usable,
                // and calling Rollback then would throw. Any failure ends with Guid.Empty as the
                // result, and the exception is not passed on.
                if (trans.Connection != null)
                    trans.Rollback(AccDbConst.Trans.UpdateInsertCustomer);
                ret = Guid.Empty;

            }
            return ret;
        }

        #endregion
        /// <summary>
        /// Loads the customer record, then the account it references through AccGUID, and adds a
        /// copy of the account table to the same DataSet. The copy is needed because a DataTable
        /// can belong to only one DataSet. The customer must exist and have a non-null AccGUID,
        /// otherwise Rows[0] or the Guid cast throws.
        /// </summary>
        public DataSet GetCard(Guid g)
        {
            DataSet ds = DbTools.GetRec(AccDbConst.Tables.Customer, g);

            DataSet dsAcc = DbTools.GetRec(AccDbConst.Tables.Account, (Guid)ds.Tables[0].Rows[0]["AccGUID"]);

            ds.Tables.Add(dsAcc.Tables[0].Copy());

            return ds;
        }
        /// <summary>
        /// Returns true when the delete completes; any exception is rethrown, so false is never
        /// returned.
        /// </summary>
        public bool DeleteCard(Guid g)
        {

            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.Customer, g);
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Holds a name and a GUID pair for one list entry, with an empty name and Guid.Empty as
        /// defaults.
        /// </summary>
        public class DepartmentNode
        {
            public string Name = "";
            public Guid guid = Guid.Empty;
        }
        /// <summary>
        /// A typed wrapper over CollectionBase. The indexer casts stored items back to
        /// DepartmentNode, so only nodes should be added through the underlying list.
        /// </summary>
        public class DepartmentNodeCollection : CollectionBase
        {
            public DepartmentNodeCollection()
            {
            }
            public void AddNode(DepartmentNode m_Node)
            {
                List.Add(m_Node);
            }
            public void RemoveNode(DepartmentNode m_Node)
            {
                List.Remove(m_Node);
            }
            public DepartmentNode this[int nodeIndex]
            {
                get { return (DepartmentNode)List[nodeIndex]; }
                set { List[nodeIndex] = value; }
            }
        }

        /// <summary>
        /// Reads the GUID and name of each Customer row in Number order, one node per row.
        /// GetString throws on a NULL name, so every Name read here must be non-null.
        /// </summary>
        public static DepartmentNodeCollection GetDepartmentList()
        {
            DepartmentNodeCollection m_DepartmentNodes = new DepartmentNodeCollection();
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT Guid,Name FROM Customer ORDER BY number ";
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    DepartmentNode NewNode = new DepartmentNode();
                    NewNode.guid = reader.GetGuid(0);
                    NewNode.Name = reader.GetString(1);
                    m_DepartmentNodes.AddNode(NewNode);

                }
                reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }
            return m_DepartmentNodes;
        }
        /// <summary>
        /// Returns the customer's name, or an empty string when no row has that GUID.
        /// </summary>
        public static string DepName(Guid g)
        {
            string DepName = "";

            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT Name FROM Customer WHERE GUID = @GUID";
            cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = g;
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    DepName = reader.GetString(0);
                }
                reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }

            return DepName;

        }

        /// <summary>
        /// Looks up the ParentGUID of the Account row whose GUID is gEmp, reusing gEmp as the
        /// result. When no row matches, the input GUID is returned unchanged; when the parent
        /// column is NULL, Guid.Empty is returned.
        /// </summary>
        public static Guid CustomerGuid(Guid gEmp)
        {
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT ParentGUID FROM Account WHERE GUID = @GUID";
            cmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = gEmp;
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    gEmp = reader.IsDBNull(0) ? Guid.Empty : reader.GetGuid(0);
                }
                reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }

            return gEmp;

        }
        /// <summary>
        /// Self-joins Customer: s is the row with the given name and p is its parent, so the result
        /// is the parent's name. A null argument is searched as an empty string. When no row
        /// matches the result is an empty string, and when several share the name only the first
        /// row read is used.
        /// </summary>
        public static string fDepname(string deptname)
        {
            string CustName = "";
            SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " SELECT p.Name  FROM Customer s, Customer p WHERE s.ParentGUID =p.GUID and s.name = @DeptName";
            cmd.Parameters.AddWithValue("@DeptName", deptname ?? "");
            try
            {
                SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    CustName = reader.GetString(0);
                }
                reader.Close();
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }

            return CustName;

        }

        public class CustomerInfo
        {
            public Guid m_Guid = Guid.Empty;

            public CustomerInfo()
            {
            }
        }
        /// <summary>
        /// Wraps the first Customer GUID linked to the account in a CustomerInfo, or returns null
        /// when no customer references that account.
        /// </summary>
        public static CustomerInfo GetCustomerOfAcc(Guid accGuid)
        {
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand("select GUID FROM Customer WHERE AccGUID = @AccGUID", conn);
            cmd.CommandType = CommandType.Text;

            cmd.Parameters.Add("@AccGUID", SqlDbType.UniqueIdentifier).Value = accGuid;

            SqlDataReader dr = null;

            CustomerInfo custInfo = null;

            try
            {

                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    if (dr.Read())
                    {
                        custInfo = new CustomerInfo();
                        custInfo.m_Guid = dr.GetGuid(0);

                    }
                }

            }
            catch (Exception e )
            {
                _ = e.Message;
                throw e;
            }
            finally
            {
                dr.Close();
                cmd.Dispose();
            }

            return custInfo;

        }
        /// <summary>
        /// Fills a table with every column of the Customers that have this name and returns the
        /// first row, or null when none match. The name is sent as VarChar.
        /// </summary>
        public static DataRow GetCustomerOfName(string Name)
        {
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand("select * FROM Customer WHERE Name = @Name", conn);
            cmd.CommandType = CommandType.Text;

            cmd.Parameters.Add("@Name", SqlDbType.VarChar).Value = Name;

            try
            {
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                adapter.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0];
                }
            }
            catch (Exception e )
            {
                _ = e.Message;
                throw e;
            }
            finally
            {
                cmd.Dispose();
            }

            return null;
        }
        /// <summary>
        /// The query runs only when the base class reports SQL Server; for any other database type
        /// the table stays empty and null is returned. A group matches on either name or code. With
        /// no ORDER BY, which row comes first when several match depends on the database.
        /// </summary>
        public static DataRow GetAccGroupOfNameOrCode(string name, string code)
        {
            DataTable resulttable = new DataTable("MatGroup");

            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter adapter = new SqlDataAdapter();
                SqlCommand command = new SqlCommand();
                command.Connection = (SqlConnection)GetConnection();
                adapter.SelectCommand = command;

                String CommandText = "SELECT * FROM AccGroup WHERE Name = @Name OR Code = @Code";
                command.CommandText = CommandText;

                command.Parameters.AddWithValue("@Name", name);
                command.Parameters.AddWithValue("@Code", code);

                adapter.Fill(resulttable);
            }
            if (resulttable.Rows.Count > 0)
            {
                return resulttable.Rows[0];
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// Same lookup as GetCustomerOfAcc, but it returns the GUID itself, or Guid.Empty when no
        /// customer references the account.
        /// </summary>
        public static Guid GetCustomerGUIDOfAcc(Guid accGuid)
        {
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand cmd = new SqlCommand("select GUID FROM Customer WHERE AccGUID = @AccGUID", conn);
            cmd.CommandType = CommandType.Text;

            cmd.Parameters.Add("@AccGUID", SqlDbType.UniqueIdentifier).Value = accGuid;

            Guid retGUID = Guid.Empty;

            SqlDataReader dr = null;
            try
            {
                dr = cmd.ExecuteReader();
                if (dr != null)
                {
                    if (dr.Read())
                    {
                        retGUID = dr.GetGuid(0);
                    }
                }
            }
            catch (Exception e )
            {
                _ = e.Message;
                throw e;
            }
            finally
            {
                dr.Close();
                cmd.Dispose();
            }

            return retGUID;

        }
        /// <summary>
        /// Runs the stored procedure that creates a customer from the given account. Success
        /// returns true, and a failure is rethrown, so callers get either true or an exception.
        /// </summary>
        public static bool GenerateCustomerOfAcc(Guid accGuid)
        {

            bool blnResult = false;

            SqlConnection conn = (SqlConnection)GetConnection();

            SqlCommand cmd = new SqlCommand("prcCustomer_InsertFromAccount", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@AccountGUID", SqlDbType.UniqueIdentifier).Value = accGuid;

            try
            {
                cmd.ExecuteNonQuery();

                blnResult = true;
            }
            catch (Exception e)
            {
                _ = e.Message;
                blnResult = false;
                throw e;

            }

            return blnResult;




        }
        /// <summary>
        /// Runs the stored procedure that creates an account for the customer under the given
        /// parent account. Like GenerateCustomerOfAcc, it returns true or throws.
        /// </summary>
        public static bool GenerateAccOfCustomer(Guid CustomerGUID, Guid ParentAccGUID)
        {
            bool blnResult = false;

            SqlConnection conn = (SqlConnection)GetConnection();

            SqlCommand cmd = new SqlCommand("prcAccount_InsertFromCustomer", conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@CustomerGUID", SqlDbType.UniqueIdentifier).Value = CustomerGUID;
            cmd.Parameters.Add("@ParentAccGUID", SqlDbType.UniqueIdentifier).Value = ParentAccGUID;

            try
            {
                cmd.ExecuteNonQuery();
                blnResult = true;
            }
            catch (Exception e)
            {
                _ = e.Message;
                blnResult = false;
                throw e;

            }

            return blnResult;
        }

        /// <summary>
        /// Builds an UPDATE with one SET item for each non-null property of p, updating the
        /// Customer row whose GUID equals matGUID.
        /// </summary>
        public static bool UpdateCustFlds(Guid matGUID,  MaterialData.MatPrice p)
        {
            try
            {
                SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());

                cmd.CommandText = "Update Customer set ";
                if(p.Phone1 != null)
                {
                    cmd.CommandText += " Phone1 = @Phone1,";
                    cmd.Parameters.AddWithValue("@Phone1", p.Phone1);
                }

                if (p.Country != null)
                {
                    cmd.CommandText += " Country = @Country,";
                    cmd.Parameters.AddWithValue("@Country", p.Country);
                }


                if (p.City != null)
                {
                    cmd.CommandText += " City = @City,";
                    cmd.Parameters.AddWithValue("@City", p.City);
                }


                if (p.Area != null)
                {
                    cmd.CommandText += " Area = @Area,";
                    cmd.Parameters.AddWithValue("@Area", p.Area);
                }


                if (p.Street != null)
                {
                    cmd.CommandText += " Street = @Street,";
                    cmd.Parameters.AddWithValue("@Street", p.Street);
                }


                if (p.Address != null)
                {
                    cmd.CommandText += " Address = @Address,";
                    cmd.Parameters.AddWithValue("@Address", p.Address);
                }

                // Each SET item ends with a comma, so trimming removes only the last one. For
                // example, with Phone1 and City set the text becomes "Update Customer set  Phone1
                // = @Phone1, City = @City WHERE GUID = @GUID".
                cmd.CommandText = cmd.CommandText.TrimEnd(',');
                cmd.CommandText += " WHERE GUID = @GUID";

                cmd.Parameters.AddWithValue("@GUID", matGUID);

 

                // Execute the query
                cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static DataSet prcGetCustList(Guid g)
        {
            DataSet ds = new DataSet();

            SqlDataAdapter adapter = new SqlDataAdapter();

            adapter.SelectCommand = new SqlCommand("prcGetCustList", (SqlConnection)GetConnection());
            adapter.SelectCommand.CommandType = CommandType.StoredProcedure;

            adapter.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
            adapter.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
            adapter.SelectCommand.Parameters.Add("@AccGroupGUID", SqlDbType.UniqueIdentifier).Value = g;

            adapter.Fill(ds);

            return ds;
        }

      
    }
}
