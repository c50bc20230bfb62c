/*
 * Reads and writes the department hierarchy on SQL Server and Oracle. GetTableSchema defines the
 * in-memory table that the Oracle readers fill, so both database branches give callers a table
 * named DbConst.Tables.DepartmentHeerarchy. UpdateInsertCard takes the first row of that table and
 * writes it inside a transaction. Oracle stores GUIDs as raw bytes: they are written with
 * ToByteArray and read back with new Guid(byte[]), so the two conversions match. The lookup
 * helpers run plain SQL Server queries and return an empty value when nothing is found.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.OracleClient;
using System.Collections;
namespace DataAccess
{
    /// <summary>
    /// Summary description for DepartmentData.
    /// </summary>
    public class DepartmentData : BaseClass
    {
        /// <summary>
        /// Builds an empty table with eight columns. Its name is the same one used by
        /// GetDepartmentsList and UpdateInsertCard, so callers can find it by that name.
        /// </summary>
        public static DataTable GetTableSchema()
        {
            DataTable DT = new DataTable(DbConst.Tables.DepartmentHeerarchy);
            DataColumn column;
            column = new DataColumn("GUID", Type.GetType("System.Guid"));
            DT.Columns.Add(column);
            column = new DataColumn("ParentGUID", Type.GetType("System.Guid"));
            DT.Columns.Add(column);
            column = new DataColumn("Number", Type.GetType("System.Int32"));
            DT.Columns.Add(column);
            column = new DataColumn("Name", Type.GetType("System.String"));
            DT.Columns.Add(column);
            column = new DataColumn("LatinName", Type.GetType("System.String"));
            DT.Columns.Add(column);
            column = new DataColumn("Code", Type.GetType("System.String"));
            DT.Columns.Add(column);
            column = new DataColumn("CodeName", Type.GetType("System.String"));
            DT.Columns.Add(column);
            column = new DataColumn("LenCode", Type.GetType("System.Int32"));
            DT.Columns.Add(column);
            return DT;
        }
        /// <summary>
        /// Copies every remaining reader row into a new table built by GetTableSchema. The Oracle
        /// column Num becomes Number. CodeName and LenCode stay DBNull because they are not read
        /// here.
        /// </summary>
        public static DataTable GetTable(OracleDataReader odr)
        {
            DataTable DT = GetTableSchema();
            while (odr.Read())
            {
                DataRow newRow = DT.NewRow();
                // Oracle returns a RAW GUID as a byte array, so a DBNull value here would fail the
                // cast.
                newRow["GUID"] = new Guid((Byte[])odr["GUID"]);
                newRow["ParentGUID"] = new Guid((Byte[])odr["ParentGUID"]);
                newRow["Number"] = odr["Num"];
                newRow["Name"] = odr["Name"];
                newRow["LatinName"] = odr["LatinName"];
                newRow["Code"] = odr["Code"];
                DT.Rows.Add(newRow);
            }
            return DT;
        }

        /// <summary>
        /// Column names used to index department rows, taken from DbConst.Fields.
        /// </summary>
        public class FieldNames
        {
            public static String GUID = DbConst.Fields.FldGUID;

            public static String Number = DbConst.Fields.FldNumber;
            public static String ParentGUID = DbConst.Fields.FldParentGUID;
            public static String Name = DbConst.Fields.FldName;
            public static String LatinName = DbConst.Fields.FldLatinName;
            public static String Code = DbConst.Fields.FldCode;
        }

        /// <summary>
        /// Returns a DataSet holding one table of departments for a tree. On SQL Server the
        /// procedure receives the current user's flag and admin setting. The Oracle branch passes
        /// no user values and reads its rows from an output cursor.
        /// </summary>
        public DataSet GetDepartmentsList()
        {
            DataSet DS = new DataSet();
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlConnection sqlConn = (SqlConnection)GetConnection();
                SqlDataAdapter sqlDap = new SqlDataAdapter();

                sqlDap.SelectCommand = new SqlCommand(DbConst.StoredProcedure.prcDepartment_GetListForTree, sqlConn);
                sqlDap.SelectCommand.CommandType = CommandType.StoredProcedure;
                sqlDap.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                sqlDap.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;


                // Naming the table here lets callers read
                // DS.Tables[DbConst.Tables.DepartmentHeerarchy] the same way on either branch.
                sqlDap.Fill(DS, DbConst.Tables.DepartmentHeerarchy);

                return DS;
            }
            else
            {
                OracleConnection OdbConn = (OracleConnection)GetConnection();
                OracleCommand OdbCommand = new OracleCommand(DbConst.StoredProcedure.prcDepartment_GetListForTree, OdbConn);
                OdbCommand.CommandType = CommandType.StoredProcedure;
                // The procedure returns its rows through this output cursor parameter, which
                // ExecuteReader then reads.
                OdbCommand.Parameters.Add("Result", OracleType.Cursor).Direction = ParameterDirection.Output;
                OracleDataReader odrDepartments = OdbCommand.ExecuteReader();

                DataTable DT = GetTableSchema();
                while (odrDepartments.Read())
                {
                    DataRow newRow = DT.NewRow();
                    newRow["GUID"] = new Guid((Byte[])odrDepartments["GUID"]);
                    newRow["ParentGUID"] = new Guid((Byte[])odrDepartments["ParentGUID"]);
                    newRow["Number"] = odrDepartments["Num"];
                    newRow["Name"] = odrDepartments["Name"];
                    newRow["LatinName"] = odrDepartments["LatinName"];
                    newRow["Code"] = odrDepartments["Code"];
                    // Unlike GetTable, this loop also copies CodeName and LenCode.
                    newRow["CodeName"] = odrDepartments["CodeName"];
                    newRow["LenCode"] = odrDepartments["LenCode"];
                    DT.Rows.Add(newRow);
                }
                odrDepartments.Close();
                DS.Tables.Add(DT);
                return DS;
            }
        }

        /// <summary>
        /// Writes the first row of the DepartmentHeerarchy table and returns its GUID, or
        /// Guid.Empty if the write fails. An empty table throws before any transaction starts, and
        /// so do errors while building parameters. Only failures inside the try become Guid.Empty,
        /// so callers must check for that value.
        /// </summary>
        public Guid UpdateInsertCard(DataSet ds)
        {


            if (m_DataType == DataBaseType.SQLServer)
            {
                DataRow r = ds.Tables[DbConst.Tables.DepartmentHeerarchy].Rows[0];
                SqlConnection sqlConn = (SqlConnection)GetConnection();
                SqlCommand sqlCmd = new SqlCommand(DbConst.StoredProcedure.prcDepartment_UpdateInsert, sqlConn);
                sqlCmd.CommandType = CommandType.StoredProcedure;
                // Cell values are passed unconverted. The cast on return requires the GUID cell to
                // hold a Guid, which matches the column type from GetTableSchema.
                sqlCmd.Parameters.Add(DbConst.Param.GUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldGUID];
                sqlCmd.Parameters.Add(DbConst.Param.ParentGUID, SqlDbType.UniqueIdentifier).Value = r[DbConst.Fields.FldParentGUID];
                sqlCmd.Parameters.Add(DbConst.Param.Number, SqlDbType.Int).Value = r[DbConst.Fields.FldNumber];
                sqlCmd.Parameters.Add(DbConst.Param.Name, SqlDbType.VarChar).Value = r[DbConst.Fields.FldName];
                sqlCmd.Parameters.Add(DbConst.Param.LatinName, SqlDbType.VarChar).Value = r[DbConst.Fields.FldLatinName];
                sqlCmd.Parameters.Add(DbConst.Param.Code, SqlDbType.VarChar).Value = r[DbConst.Fields.FldCode];
                // The transaction is named so that the rollback below can refer to it by that
                // name. The command must be enlisted in the transaction before it runs.
                SqlTransaction trans = sqlConn.BeginTransaction(IsolationLevel.ReadCommitted, DbConst.Trans.UpdateInsertDepartment);
                sqlCmd.Transaction = trans;
                try
                {
                    sqlCmd.ExecuteNonQuery();
                    trans.Commit();
                    return (Guid)(r[DbConst.Fields.FldGUID]);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    // A transaction whose Connection is null can no longer be rolled back, so the
                    // rollback is skipped in that case. Either way the failure is reported as
                    // Guid.Empty.
                    if (trans.Connection != null)
                        trans.Rollback(DbConst.Trans.UpdateInsertDepartment);
                    return Guid.Empty;
                }
            }
            else
            {
                DataRow r = ds.Tables[DbConst.Tables.DepartmentHeerarchy].Rows[0];
                OracleConnection OdbConn = (OracleConnection)GetConnection();
                OracleCommand OdbComd = new OracleCommand(DbConst.StoredProcedure.prcDepartment_UpdateInsert, OdbConn);
                OdbComd.CommandType = CommandType.StoredProcedure;
                // An Oracle RAW column takes the GUID as its 16-byte array. The new Guid(byte[])
                // calls in GetTable and GetDepartmentsList read this byte order back.
                OdbComd.Parameters.Add("GUIDParam", OracleType.Raw).Value = ((Guid)r[DbConst.Fields.FldGUID]).ToByteArray();
                OdbComd.Parameters.Add("ParentGUIDParam", OracleType.Raw).Value = ((Guid)r[DbConst.Fields.FldParentGUID]).ToByteArray();
                OdbComd.Parameters.Add("NumParam", OracleType.Number).Value = r[DbConst.Fields.FldNumber];
                OdbComd.Parameters.Add("NameParam", OracleType.VarChar).Value = r[DbConst.Fields.FldName];
                OdbComd.Parameters.Add("LatinNameParam", OracleType.VarChar).Value = r[DbConst.Fields.FldLatinName];
                OdbComd.Parameters.Add("CodeParam", OracleType.VarChar).Value = r[DbConst.Fields.FldCode];
                OracleTransaction trans = OdbConn.BeginTransaction();
                OdbComd.Transaction = trans;
                try
                {
                    OdbComd.ExecuteNonQuery();
                    trans.Commit();
                    return (Guid)(r[DbConst.Fields.FldGUID]);
                }
                catch (Exception ex)
                {
                    ex.Message.ToString();
                    // On this branch the rollback runs without any check before the failure is
                    // reported as Guid.Empty.
                    trans.Rollback();
                    return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Loads the department record with this GUID through DbTools.GetRec.
        /// </summary>
        public DataSet GetCard(Guid g)
        {
            return DbTools.GetRec(DbConst.Tables.DepartmentHeerarchy, g);
        }


        /// <summary>
        /// Deletion errors are rethrown, so whenever this method returns, it returns true.
        /// </summary>
        public bool DeleteCard(Guid g)
        {
            try
            {
                DbTools.DeleteRec(DbConst.Tables.DepartmentHeerarchy, g);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return true;
        }

        //Get List of Department
        public static DepartmentNodeCollection GetDepartmentList()
        {
            // Runs against SQL Server only. Returns every department as a GUID and name pair,
            // ordered by the number column. A NULL Name makes GetString throw.
            DepartmentNodeCollection DeptDataSet = new DepartmentNodeCollection();
            SqlCommand sqlCmd = new SqlCommand("", (SqlConnection)GetConnection());            
            sqlCmd.CommandType = CommandType.Text;
           
            sqlCmd.CommandText = " SELECT Guid,Name FROM DepartmentHierarchy ORDER BY number ";
            
            try
            {
                SqlDataReader sdr = sqlCmd.ExecuteReader();
                while (sdr.Read())
                {
                    DepartmentNode DeptData = new DepartmentNode();
                    DeptData.guid = sdr.GetGuid(0);
                    DeptData.Name = sdr.GetString(1);
                    DeptDataSet.AddNode(DeptData);
                }
                sdr.Close();
            }
            catch (SqlException ex)
            {
                throw (ex);
            }

            finally
            {
                sqlCmd.Dispose();
            }

            return DeptDataSet;
        }


        /// <summary>
        /// A plain pair of name and GUID. A node that was never filled reads as an empty name and
        /// Guid.Empty.
        /// </summary>
        public class DepartmentNode
        {
            public string Name = "";
            public Guid guid = Guid.Empty;

           
        }
        /// <summary>
        /// A typed list of DepartmentNode built on CollectionBase. The indexer casts items back
        /// from the untyped store.
        /// </summary>
        public class DepartmentNodeCollection : System.Collections.CollectionBase
        {
            public DepartmentNodeCollection()
            {
            }
            public void AddNode(DepartmentNode m_Node)
            {
                this.List.Add(m_Node);
            }
            /// <summary>
            /// The node is found by reference, since DepartmentNode does not override Equals.
            /// CollectionBase throws ArgumentException if the node is not in the list.
            /// </summary>
            public void RemoveNode(DepartmentNode m_Node)
            {
                this.List.Remove(m_Node);
            }
            public DepartmentNode this[int nodeIndex]
            {
                get
                {
                    return (DepartmentNode)(this.List[nodeIndex]);
                }
                set
                {
                    this.List[nodeIndex] = value;
                }
            }
        }


        /// <summary>
        /// Returns the name of the department with GUID g, or an empty string when no department
        /// matches.
        /// </summary>
        public static string DepName(Guid g)
        {
            string Name = "";
            SqlCommand sqlcmd = new SqlCommand("", (SqlConnection)GetConnection());            
            sqlcmd.CommandType = CommandType.Text;
            sqlcmd.CommandText = " SELECT Name FROM DepartmentHierarchy WHERE GUID =@GUID";
            sqlcmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = g;
            try
            {


                SqlDataReader sdr = sqlcmd.ExecuteReader();
                if (sdr.Read())
                {
                    Name = sdr.GetString(0);
                }
                sdr.Close();
            }
            catch (SqlException ex)
            {
                throw (ex);
            }

            finally
            {
                sqlcmd.Dispose();
            }
            return Name;
        }
        /// <summary>
        /// Returns the DepartmentGuid of the employee with GUID gEmp. The parameter variable is
        /// reused for the result. When no employee matches, the input comes back unchanged: passing
        /// an unknown GUID X returns X.
        /// </summary>
        public static Guid DepGuid(Guid gEmp)
        {
            SqlCommand sqlcmd = new SqlCommand("", (SqlConnection)GetConnection());            
            sqlcmd.CommandType = CommandType.Text;
            sqlcmd.CommandText = " SELECT DepartmentGuid FROM Employee WHERE GUID =@GUID";
            sqlcmd.Parameters.Add("@GUID", SqlDbType.UniqueIdentifier).Value = gEmp;
            try
            {


                SqlDataReader sdr = sqlcmd.ExecuteReader();
                if (sdr.Read())
                {
                    // GetGuid throws if the employee's DepartmentGuid is NULL.
                    gEmp = sdr.GetGuid(0);
                }
                sdr.Close();
            }
            catch (SqlException ex)
            {
                throw (ex);
            }

            finally
            {
                sqlcmd.Dispose();
            }
            return gEmp;
        }


        // Get Parent of Department
          public static string fDepname(string  deptname)
        {
            // Finds a department's parent by the department's name. In the query, s is the child
            // row and p is the row its ParentGUID points to. If several departments share the
            // name, whichever row the reader returns first wins. A department whose parent row
            // does not exist yields an empty string.
            string Name = "";
            SqlCommand sqlCmd = new SqlCommand("", (SqlConnection)GetConnection());
            sqlCmd.CommandType = CommandType.Text;
            sqlCmd.CommandText = " SELECT p.Name " +
                                 " FROM DepartmentHierarchy s,DepartmentHierarchy p" +
                                 " WHERE s.ParentGUID =p.GUID and s.name=@Name";
            sqlCmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = (object)deptname ?? DBNull.Value;
            try
            {
                
               
                SqlDataReader sdr = sqlCmd.ExecuteReader();
                if (sdr.Read())
                {
                    Name = sdr.GetString(0);
                }
                sdr.Close();
            }
            catch (SqlException ex)
            {
                throw (ex);
            }

            finally
            {
                sqlCmd.Dispose();
            }

            return Name;
        }
    }
}
