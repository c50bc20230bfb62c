/*
 * Reads and writes material records and their related rows in SQL Server through ADO.NET: details
 * by color and size, unit details, pictures, per-bill-type account mappings and prices. All
 * methods are static and most run their command on the connection returned by the inherited
 * GetConnection. Readers fill a DataTable through SqlDataAdapter and return the table, its first
 * row or null; several pass the current user's flag and admin switch, or join a Security table, to
 * limit rows to what that user may browse. GetMaterialCard builds a DataSet of named tables that
 * UpdateInsertMaterial(DataSet) takes back. That save writes the material row, then deletes and
 * reinserts each child set it finds, inside one transaction that commits at the end or rolls back
 * on any exception. Stock quantity helpers sum signed bill item quantities and return 0 when the
 * permission check fails.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using DataAccess;

namespace AccDataAccess
{
    /// <summary>
    /// Gets m_DataType, GetConnection and GetCurrentUserInfo from BaseClass. Methods that test
    /// m_DataType return an empty table or null when it is not SQLServer; the rest build SqlClient
    /// objects unconditionally.
    /// </summary>
    public class MaterialData:BaseClass
    {
        public static DataTable GetDirectMaterialsListOfMatGroup(Guid g)
        {
            DataTable table1 = new DataTable(AccDbConst.Tables.Material);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                // SqlDataAdapter.Fill opens this connection if it is closed and closes it again
                // afterwards; a connection that is already open stays open.
                da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.prcMaterial_GetListOfMatGroup, (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = CommandType.StoredProcedure;
                da.SelectCommand.Parameters.Add("@ParentGUID", SqlDbType.UniqueIdentifier).Value = g;

                //add Security
                da.SelectCommand.Parameters.Add("@UserFlag", SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                // Both security inputs come from separate GetCurrentUserInfo calls: the user's bit
                // mask as BigInt and the all-records switch as Bit. Nothing on this side filters
                // the returned rows.
                da.SelectCommand.Parameters.Add("@IsAdmin", SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;

                // Nothing here catches errors, so an error raised by the procedure reaches the
                // caller as a SqlException.
                da.Fill(table1);
            }
            return table1;
        }
        //---------------------------
        public static DataTable GetAllMaterialsListOfOfMatGroup(Guid g)
        {
            // Same pattern as GetDirectMaterialsListOfMatGroup, but the procedure name is a
            // literal and the group key goes in as @GroupGUID instead of @ParentGUID. Each
            // procedure must declare the parameter names sent to it, or SQL Server rejects the
            // call.
            DataTable table1 = new DataTable(AccDbConst.Tables.Material);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand ("prcMaterial_GetAllMatOfMatGroup", (SqlConnection )GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                da.SelectCommand.Parameters.Add("@GroupGUID", System.Data.SqlDbType.UniqueIdentifier).Value = g;

                //add Security
                da.SelectCommand.Parameters.Add("@UserFlag", System.Data.SqlDbType.BigInt).Value = GetCurrentUserInfo().m_Flag;
                da.SelectCommand.Parameters.Add("@IsAdmin", System.Data.SqlDbType.Bit).Value = GetCurrentUserInfo().m_AllRec;
                
                da.Fill(table1);
            }
            return table1;
        }
        //---------------------------
        public static DataTable GetList()
        {
            // Returns every row the prcMaterial_GetList procedure yields, into an unnamed table.
            // It sends no user flag and does not check m_DataType.
            DataTable table1 = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter();

            da.SelectCommand = new SqlCommand(AccDbConst.StoredProcedure.prcMaterial_GetList, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.StoredProcedure;

            da.Fill(table1);
            
            return table1;
        }
        //------------------
        public static DataTable GetList( bool BrowsAllRec, long userFlag)
        {
            // Builds the browse query in pieces: materials joined to their group, optionally
            // joined to Security, then sorted. Because MatGroup is an inner join, a material whose
            // GroupGUID has no MatGroup row is left out of the list.
            DataTable table1 = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter();

            // The leading text stops right after the Material alias, so the joins appended below
            // land between FROM and ORDER BY. Each fragment ends in a space so that the
            // concatenated text stays valid SQL.
            da.SelectCommand = new SqlCommand("SELECT m.Guid, g.Name AS grName, m.Code, m.Name AS mtName FROM " +
                "	Material AS m ", (SqlConnection)GetConnection());

            // add join with group table to search by Group...
            da.SelectCommand.CommandText += "INNER JOIN MatGroup AS g ON m.GroupGUID = g.GUID ";

            // With BrowsAllRec false, only materials whose Security row shares at least one set
            // bit with userFlag remain. For example, BrowseFlag 6 and userFlag 2 give 6 & 2 = 2,
            // so the row is kept; userFlag 1 gives 0, so it is dropped. A material with no
            // Security row is dropped too, because that join is inner.
            if (!BrowsAllRec)
            {
                da.SelectCommand.CommandText += "INNER JOIN Security AS s ON s.GUID = m.GUID AND s.BrowseFlag & @UserFlag <> 0 ";
                // @UserFlag is added only on this branch because the text mentions it only when
                // the Security join is present. When BrowsAllRec is true, the command carries no
                // parameters at all.
                da.SelectCommand.Parameters.Add(new SqlParameter("@UserFlag", userFlag));
                
            }

            // mtName is the select-list alias of m.Name, and ORDER BY may use select aliases, so
            // the list is sorted by material name, not group name.
            da.SelectCommand.CommandText += "Order by mtName";

            da.Fill(table1);

            return table1;
        }
        
        //----
        public static DataSet GetMaterialCard(Guid g)
        {
            //get rec of Material with all records of MatDetail and its PictureNumbers
            DataSet ds = DbTools.GetRec(AccDbConst.Tables.Material, g);

            // Assembles the material edit card: the material record from DbTools.GetRec, then four
            // child tables appended in order (picture links, an empty Picture table, details and
            // unit details). UpdateInsertMaterial(DataSet) reads the material row from Tables[0]
            // and finds the others by the names MatPicture, Picture, MatDetail and MatUnitDet.
            // Those names and that first position must therefore survive the round trip.
            DataTable matPictures = GetPictureListOfMaterial(g);
            ds.Tables.Add(matPictures);
            // The Picture table comes from DbTools.GetTableSchema, not from a row query. On save,
            // UpdateInsertMaterial turns every row placed in it into an INSERT into Picture.
            DataTable picTable = DbTools.GetTableSchema("Picture");
            ds.Tables.Add(picTable);
            DataTable matDetail = DbTools.GetRecByField("MatDetail", "MatGUID", g, "description, color, size");
            // Copy yields a table owned by no DataSet. DataSet.Tables.Add throws ArgumentException
            // for a table that already belongs to another DataSet, so copying keeps Add working
            // whatever GetRecByField hands back.
            ds.Tables.Add(matDetail.Copy ());
            DataTable matUnitDet = DbTools.GetRecByField("MatUnitDet", "MatGUID", g, "description, color, size");
            // Unit details are copied for the same reason and become the last table of the card.
            ds.Tables.Add(matUnitDet.Copy());



            return ds;

        }
        //----
        public static bool DeleteMaterialCard(Guid g)
        {
            // Deletes only through DbTools.DeleteRec on the Material table; this method issues no
            // deletes of its own against MatDetail, MatUnitDet, MatPicture or MatAcc. It returns
            // true on success and rethrows any exception, so it never returns false.
            try
            {
                DbTools.DeleteRec(AccDbConst.Tables.Material, g);
            }
            catch (Exception ex)
            {
               throw ex;
            }
            return true;

        }
        /// <summary>
        /// Sends every column of the material row to prcMaterial_UpdateInsert on the caller's
        /// connection and transaction. It commits nothing itself, so its write is kept or undone
        /// with the caller's transaction. Each r[...] lookup throws ArgumentException if the row's
        /// table lacks that column, and DBNull values go to the procedure as SQL NULL. Parameters
        /// bind by name, so the order in which they are added does not matter.
        /// </summary>
        public static Guid UpdateInsertMaterialCard(DataRow r, System.Data.Common.DbConnection cn, System.Data.Common.DbTransaction trans)
        {

            Guid retVal;
            //--------------------------------------------
            SqlCommand myCommand = new SqlCommand (AccDbConst.StoredProcedure.prcMaterial_UpdateInsert, (SqlConnection)cn,
                (SqlTransaction)trans);
            myCommand.CommandType = CommandType.StoredProcedure;

            //--------------------------------------------
            myCommand.Parameters.Add(new SqlParameter("@Number", r["Number"]));
            myCommand.Parameters.Add(new SqlParameter("@Name", r["Name"]));
            myCommand.Parameters.Add(new SqlParameter("@Code", r["Code"]));
            myCommand.Parameters.Add(new SqlParameter("@LatinName", r["LatinName"]));
            myCommand.Parameters.Add(new SqlParameter("@Type", r["Type"]));
            myCommand.Parameters.Add(new SqlParameter("@BarCode", r["BarCode"]));
            myCommand.Parameters.Add(new SqlParameter("@Unit1", r["Unit1"]));
            myCommand.Parameters.Add(new SqlParameter("@HighLimit", r["HighLimit"]));
            myCommand.Parameters.Add(new SqlParameter("@LowLimit", r["LowLimit"]));
            myCommand.Parameters.Add(new SqlParameter("@PR1U1", r["PR1U1"]));
            myCommand.Parameters.Add(new SqlParameter("@PR2U1", r["PR2U1"]));
            myCommand.Parameters.Add(new SqlParameter("@PR3U1", r["PR3U1"]));
            myCommand.Parameters.Add(new SqlParameter("@PR4U1", r["PR4U1"]));
            myCommand.Parameters.Add(new SqlParameter("@PR5U1", r["PR5U1"]));
            myCommand.Parameters.Add(new SqlParameter("@PR6U1", r["PR6U1"]));
            myCommand.Parameters.Add(new SqlParameter("@CurrencyVal", r["CurrencyVal"]));

            myCommand.Parameters.Add(new SqlParameter("@FLD1", r["FLD1"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD2", r["FLD2"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD3", r["FLD3"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD4", r["FLD4"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD5", r["FLD5"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD6", r["FLD6"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD7", r["FLD7"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD8", r["FLD8"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD9", r["FLD9"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD10", r["FLD10"]));

            myCommand.Parameters.Add(new SqlParameter("@Unit2", r["Unit2"]));
            myCommand.Parameters.Add(new SqlParameter("@Unit2Val", r["Unit2Val"]));
            myCommand.Parameters.Add(new SqlParameter("@Unit3", r["Unit3"]));
            myCommand.Parameters.Add(new SqlParameter("@Unit3Val", r["Unit3Val"]));

            //barcode
            myCommand.Parameters.Add(new SqlParameter("@BarCode2", r["BarCode2"]));
            myCommand.Parameters.Add(new SqlParameter("@BarCode3", r["BarCode3"]));

            myCommand.Parameters.Add(new SqlParameter("@SNFlag", r["SNFlag"]));
            myCommand.Parameters.Add(new SqlParameter("@ForceInSN", r["ForceInSN"]));
            myCommand.Parameters.Add(new SqlParameter("@ForceOutSN", r["ForceOutSN"]));
            myCommand.Parameters.Add(new SqlParameter("@VAT", r["VAT"]));

            myCommand.Parameters.Add(new SqlParameter("@PR1U2", r["PR1U2"]));
            myCommand.Parameters.Add(new SqlParameter("@PR2U2", r["PR2U2"]));
            myCommand.Parameters.Add(new SqlParameter("@PR3U2", r["PR3U2"]));
            myCommand.Parameters.Add(new SqlParameter("@PR4U2", r["PR4U2"]));
            myCommand.Parameters.Add(new SqlParameter("@PR5U2", r["PR5U2"]));
            myCommand.Parameters.Add(new SqlParameter("@PR6U2", r["PR6U2"]));

            myCommand.Parameters.Add(new SqlParameter("@PR1U3", r["PR1U3"]));
            myCommand.Parameters.Add(new SqlParameter("@PR2U3", r["PR2U3"]));
            myCommand.Parameters.Add(new SqlParameter("@PR3U3", r["PR3U3"]));
            myCommand.Parameters.Add(new SqlParameter("@PR4U3", r["PR4U3"]));
            myCommand.Parameters.Add(new SqlParameter("@PR5U3", r["PR5U3"]));
            myCommand.Parameters.Add(new SqlParameter("@PR6U3", r["PR6U3"]));

            // @GUID carries the material key taken from the row itself. The method later returns
            // that same value, so a new material needs its GUID filled in before the call.
            myCommand.Parameters.Add(new SqlParameter("@GUID", r["GUID"]));
            myCommand.Parameters.Add(new SqlParameter("@GroupGUID", r["GroupGUID"]));
            myCommand.Parameters.Add(new SqlParameter("@CurrencyGUID", r["CurrencyGUID"]));
            myCommand.Parameters.Add(new SqlParameter("@DefUnit", r["DefUnit"]));
            
            myCommand.Parameters.Add(new SqlParameter("@OrderLimit", r["OrderLimit"]));
            myCommand.Parameters.Add(new SqlParameter("@Options", r["Options"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD11", r["FLD11"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD12", r["FLD12"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD13", r["FLD13"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD14", r["FLD14"]));
            myCommand.Parameters.Add(new SqlParameter("@FLD15", r["FLD15"]));

            myCommand.Parameters.Add(new SqlParameter("@TaxOptions", r["TaxOptions"]));
            myCommand.Parameters.Add(new SqlParameter("@TaxCode", r["TaxCode"]));
            myCommand.Parameters.Add(new SqlParameter("@DefDiscPerc", r["DefDiscPerc"]));
            


            //----------------------------
            try
            {
                // On success the returned key is read back from the row through
                // DbConst.Fields.FldGUID, not from any procedure output. The (Guid) cast throws
                // InvalidCastException if that column holds DBNull.
                myCommand.ExecuteNonQuery();
                retVal = (Guid)r[DbConst.Fields.FldGUID];
            }
            catch (Exception e1)
            {
                String error = e1.Message;
                retVal = System.Guid.Empty;
                throw e1; 
            }
            finally
            {
                // Only the command is disposed; the connection and transaction stay with the
                // caller.
                myCommand.Dispose();
            }

            return retVal;

        }
        //----
        public static double GetPriceOfMat(Guid matGUID, int unit, int PriceType)
        {
            return 0;
        }
        //------------
        public static DataRow GetMatDetOfColor(Guid matGUID, String Color)
        {
            // Returns the first MatDetail row of the material whose Color equals the argument, or
            // null when none matches. One color can occur on several detail rows, for different
            // sizes or descriptions, and the query has no ORDER BY, so which of those rows comes
            // back is not fixed.
            DataTable table1 = new DataTable(); 
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandText = @"
select * from MatDetail 
WHERE 
    MAtGUID = @MAtGUID
    and Color = @Color
";

            da.SelectCommand.Parameters.AddWithValue("@MatGUID", matGUID);
            da.SelectCommand.Parameters.AddWithValue("@Color", Color);


            da.Fill(table1);

            if (table1.Rows.Count > 0)
                return table1.Rows[0];

            return null;
        }

        /// <summary>
        /// Lists each distinct Color of one material's detail rows once, sorted. GROUP BY does the
        /// de-duplication, so a color used by five sizes yields one row. A NULL color forms its own
        /// group and sorts first.
        /// </summary>
        public static DataTable GetColorsOfMAterial(Guid matGUID)
        {
            DataTable retVal = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandText = @"
select Color from MatDetail WHERE MAtGUID = @MAtGUID group by Color order by Color";

            
            da.SelectCommand.Parameters.AddWithValue("@MatGUID", matGUID);


            da.Fill(retVal);

            return retVal;
        }
        /// <summary>
        /// Same distinct, sorted color list as GetColorsOfMAterial, but across every material's
        /// detail rows with no material filter.
        /// </summary>
        public static DataTable GetColorGroupingList()
        {
            DataTable retVal = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter("", 
                (SqlConnection)GetConnection());
            da.SelectCommand.CommandText = 
                "select Color from MatDetail group by Color order by Color";

            da.Fill(retVal);
            return retVal;
        }
        //--------------
        public static DataTable GetUnitGroupingList(int unity)
        {
            // Returns the distinct values of one of the three unit-name columns of Material,
            // chosen by unity: 1 reads unit1, 2 reads unit2 and 3 reads unit3. Any other value
            // leaves CommandText empty, and Fill then throws InvalidOperationException because the
            // command has no text.
            DataTable retVal = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter("",
                (SqlConnection)GetConnection());
            switch (unity)
            {
                case 1:
                    {
                        da.SelectCommand.CommandText =
                "select unit1 from Material group by Unit1 order by unit1";

                    }
                    break;
                case 2:
                    {
                        da.SelectCommand.CommandText =
                    "select unit2 from Material group by Unit2 order by unit2";

                    }
                    break;
                case 3:
                    {
                        da.SelectCommand.CommandText =
                "select unit3 from Material group by Unit3 order by unit3";

                    }
                    break;
            }
            da.Fill(retVal);
            return retVal;
        }
        //--------------
        public static DataTable GetFieldGroupingList(String TableName, String FieldName)
        {
            // Builds a distinct, sorted value list for any column of any table. FieldName is
            // wrapped in square brackets so names with spaces or reserved words still parse;
            // TableName goes into the text as given. isnull maps NULL to an empty string, so
            // stored values NULL, 'A' and 'B' come back as '', 'A' and 'B', and callers never see
            // DBNull.
            DataTable retVal = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter("",
                (SqlConnection)GetConnection());
            da.SelectCommand.CommandText =
                "select isnull([" + FieldName + "], '') as [" + FieldName + "] from " + TableName + 
                " group by [" + FieldName + "]" + 
                " order by [" + FieldName + "]";

            da.Fill(retVal);
            return retVal;
        }

        //--------------
        public static DataTable GetFieldGroupingList(String TableName, String FieldName, String Cond)
        {
            // Same as the two-argument overload, except that Cond sits after WHERE and before
            // GROUP BY, so it filters rows before they are grouped. Cond must be complete
            // predicate text over TableName's columns, such as Type = 0.
            DataTable retVal = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter("",
                (SqlConnection)GetConnection());
            da.SelectCommand.CommandText =
                "select isnull([" + FieldName + "], '') as [" + FieldName + "] from " + TableName +
                " WHERE " + Cond +
                " group by [" + FieldName + "]" +
                " order by [" + FieldName + "]";

            da.Fill(retVal);
            return retVal;
        }
        
        //--------------
        public static DataTable GetCustomerGroupingList_Sec(String TableName, String FieldName)
        {
            // Returns the distinct, sorted values of one column. For users without the all-records
            // switch, it keeps only rows whose AccGUID has a Security row sharing a set bit with
            // the user's flag. Unlike GetFieldGroupingList_Sec, the security join here uses
            // t.AccGUID rather than t.GUID, so TableName needs an AccGUID column whenever m_AllRec
            // is false.
            DataTable retVal = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter("",
                (SqlConnection)GetConnection());
            // When m_AllRec is true, no Security join is made and every row counts. Unlike
            // GetFieldGroupingList, neither branch maps NULL values to ''.
            if (GetCurrentUserInfo().m_AllRec)
            {
                da.SelectCommand.CommandText =  "select [" + FieldName + "] from " + TableName +  " group by [" + FieldName + "]" +   " order by [" + FieldName + "]";
            }
            else
            {
                // BrowseFlag & @Flag > 0 keeps a row when the two masks share a set bit. For
                // example, user flag 5 against BrowseFlag 4 gives 4, so the row is kept; against
                // BrowseFlag 2 it gives 0, so the row is dropped.
                da.SelectCommand.CommandText = "select [" + FieldName + "] from " + TableName + 
                    " as t inner join security as s on t.AccGUID = s.GUID " +
                    " where s.BrowseFlag & @Flag > 0 " +
                    " group by [" + FieldName + "]"
                    + " order by [" + FieldName + "]";
                    

                da.SelectCommand.Parameters.AddWithValue("@Flag", GetCurrentUserInfo().m_Flag);
                
            }
            da.Fill(retVal);
            return retVal;

        }
        //--------------

        public static DataTable GetFieldGroupingList_Sec(String TableName, String FieldName)
        {
            // Same as GetCustomerGroupingList_Sec, except that each row is filtered by the
            // Security entry keyed to the row's own GUID instead of an AccGUID column. The bit
            // test and the m_AllRec bypass work the same way.
            DataTable retVal = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter("",
                (SqlConnection)GetConnection());
            if (GetCurrentUserInfo().m_AllRec)
            {
                da.SelectCommand.CommandText = "select [" + FieldName + "] from " + TableName + " group by [" + FieldName + "]" + " order by [" + FieldName + "]";
            }
            else
            {
                da.SelectCommand.CommandText = "select [" + FieldName + "] from " + TableName +
                    " as t inner join security as s on t.GUID = s.GUID " +
                    " where s.BrowseFlag & @Flag > 0 " +
                    " group by [" + FieldName + "]"
                        + " order by [" + FieldName + "]";

                
                da.SelectCommand.Parameters.AddWithValue("@Flag", GetCurrentUserInfo().m_Flag);
                

            
            }
            da.Fill(retVal);
            return retVal;

        }

        
        //------------------
        public static Guid UpdateInsertMaterial(DataSet ds)
        {
            // Saves a whole material card in one transaction begun on the GetConnection
            // connection. If Tables[0] has no row, the lookup throws inside the try before
            // anything is written, and the transaction is rolled back.
            SqlConnection cn = (SqlConnection)GetConnection();
            // ReadCommitted means reads inside the transaction see only data other sessions have
            // committed. The transaction name given here is the one Rollback uses below; rolling
            // back to the transaction's own name undoes all of its work.
            SqlTransaction trans = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertMaterial);
            Guid retVal = Guid.Empty;

            

            try
            {

                // add or update Material record
                retVal = UpdateInsertMaterialCard (ds.Tables[0].Rows[0], cn, trans);


                //Delete MatPicture record of sent material
                if (ds.Tables.Contains("MatPicture"))
                {
                    // Child sets are replaced, not merged: all existing MatPicture links of the
                    // material are deleted, then every sent row is inserted, so a link missing
                    // from the table is removed from the database. Deletion keys on the row's GUID
                    // column, while insertion uses the key returned by UpdateInsertMaterialCard.
                    DeletePictureOfMaterial((Guid)ds.Tables[0].Rows[0]["GUID"], trans);
                    foreach (DataRow dr in ds.Tables["MatPicture"].Rows)
                    {
                        // Each link is stored under retVal, the key of the material just written,
                        // whatever MatGUID the link row itself holds.
                        InsertPictureOfMaterial(retVal, dr, trans);
                    }
                    // Picture rows are inserted only when a MatPicture table is present, and a
                    // Picture table must exist alongside it. ds.Tables["Picture"] returns null for
                    // a missing name, so the loop would throw and everything would roll back.
                    // Stored Picture rows are never deleted here; only the links are replaced.
                    foreach (DataRow pictureRow  in ds.Tables["Picture"].Rows)
                    {
                        InsertPicture(pictureRow, trans);
                    }




                }
                //Add new records to MatDetail
                //  insert all detail to table MatDetail
                if (ds.Tables.Contains("MatDetail"))
                {
                    // Detail rows follow the same delete-then-insert pattern. If the DataSet has
                    // no MatDetail table, the existing details are left untouched; an empty
                    // MatDetail table deletes them all.
                    DeleteDetailOfMaterial((Guid)ds.Tables[0].Rows[0]["GUID"], trans);
                    foreach (DataRow dr in ds.Tables["MatDetail"].Rows)
                    {
                        InsertDetailOfMaterial(retVal, dr, trans);
                    }
                }
                //Add new records to MatUnitDet
                //  insert all detail to table MatUnitDet
                if (ds.Tables.Contains("MatUnitDet"))
                {
                    // Unit details work the same way: no MatUnitDet table means no change, and an
                    // empty one removes every unit detail row of the material.
                    DeleteMatUnitDet((Guid)ds.Tables[0].Rows[0]["GUID"], trans);
                    foreach (DataRow dr in ds.Tables["MatUnitDet"].Rows)
                    {
                        InsertMatUnitDet(retVal, dr, trans);
                    }
                }

                // Commit is reached only after every write above has succeeded; any exception
                // skips it and lands in the catch.
                trans.Commit();


            }
            catch (Exception e1)
            {
                String error = e1.Message;
                // Rolling back by the transaction's name undoes every write above, including the
                // material row. The exception is then rethrown, so the caller sees the failure
                // rather than a returned key.
                trans.Rollback(AccDbConst.Trans.UpdateInsertMaterial);
                retVal = Guid.Empty;
                throw e1;
            }
            finally
            {
                // The transaction is disposed on both paths; the connection itself is not closed
                // here.
                trans.Dispose();
            }

            return retVal;


        }
        //-----------
        public static Guid UpdateInsertMaterial(DataRow r)
        {
            // Saves only the material record, touching no child tables, in its own transaction on
            // the GetConnection connection. Like the DataSet overload, it commits on success and
            // rolls back and rethrows on failure.
            SqlConnection cn  = (SqlConnection)GetConnection();
            
            SqlTransaction trans = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertMaterial);
            Guid retVal = Guid.Empty;

            

            try
            {
                retVal = UpdateInsertMaterialCard(r, cn, trans);
                // Commit follows the single card write, so a failure inside
                // UpdateInsertMaterialCard leaves no partial change.
                trans.Commit();
            }
            catch (Exception e1)
            {
                String error = e1.Message;
                trans.Rollback(AccDbConst.Trans.UpdateInsertMaterial);
                retVal = Guid.Empty ; 
                throw e1; 
            }
            finally
            {
                trans.Dispose();
            }

            return retVal;


        }

        /// <summary>
        /// Saves only the material record inside a transaction the caller already owns. Nothing
        /// here commits or rolls back, so the caller decides the outcome. SqlClient accepts the
        /// command only if GetConnection returns the same connection on which trans was begun.
        /// </summary>
        public static Guid UpdateInsertMaterial(DataRow r, SqlTransaction trans)
        {
            SqlConnection cn = (SqlConnection)GetConnection();
            
            Guid retVal = Guid.Empty;

            try
            {
                retVal = UpdateInsertMaterialCard(r, cn, trans);
            }
            catch (Exception e1)
            {
                String error = e1.Message;
                retVal = Guid.Empty;
                throw e1;
            }
            return retVal;
        }
        //------------------
        public static double GetCurrentMaterialQty(Guid matGUID, Guid storeGUID, SqlConnection remoteConn = null)
        {
            // check if the current user has the needed permission to view the value or not, if no retrun 0;

            if (!Permission.GetCurUserPermission(1001))
            {
                // When Permission.GetCurUserPermission(1001) is false, the method returns 0
                // without querying. A result of 0 therefore does not by itself mean the stock is
                // empty.
                return 0;
            }

            // Computes a material's quantity, across all stores or in one, by summing signed rows
            // of vwExt_bi. A non-null remoteConn replaces the GetConnection connection, so the
            // same query can run over another connection the caller supplies.
            SqlConnection conn;
            if (remoteConn == null)
                conn = (SqlConnection)GetConnection();
            else
                conn = remoteConn;
            SqlCommand curComm = new SqlCommand("", conn);
            curComm.CommandType = CommandType.Text;
            // Guid.Empty selects the query without a store condition; any other key adds the
            // biStoreGUID condition and its parameter.
            if (storeGUID == System.Guid.Empty)
            {
                // Each row adds (quantity + bonus) times its bill direction, and only rows whose
                // btPostOptions has the lowest bit set count. For example, an inward bill of 10
                // with bonus 2 and direction 1 adds 12, and an outward bill of 5 with direction -1
                // subtracts 5, giving 7.
                curComm.CommandText = "select sum((biQty + biBonus) * btDirection) from vwExt_bi where biMatGUID = @MatGUID AND ((btPostOptions & 1) <> 0)";
                curComm.Parameters.Add(new SqlParameter("@matguid", matGUID));
            }
            else
            {
                curComm.CommandText = "select sum((biQty + biBonus) * btDirection) from vwExt_bi where biMatGUID = @MatGUID AND biStoreGUID = @StoreGUID AND ((btPostOptions & 1) <> 0)";
                curComm.Parameters.Add(new SqlParameter("@matguid", matGUID));
                curComm.Parameters.Add(new SqlParameter("@StoreGUID", storeGUID));
            }
                double retVal = 0;
            try
            {
                // The aggregate returns a single row. SUM over no matching rows yields NULL, which
                // becomes 0 here. GetDouble does no conversion, so the sum must arrive as a float
                // column or it throws InvalidCastException.
                SqlDataReader tr = curComm.ExecuteReader();
                while (tr.Read())
                {
                    if (tr.IsDBNull(0))
                        retVal = 0;
                    else 
                        retVal = tr.GetDouble(0);
                    
                }
                tr.Close();
            }
            catch (SqlException e1)
            {
                throw e1; 
            }
            finally
            {
                // Disposing the command does not close the connection, whether it came from
                // GetConnection or from remoteConn.
                curComm.Dispose();
            }

            return retVal;

        }

        /// <summary>
        /// Same signed stock sum and permission check as GetCurrentMaterialQty, with the where text
        /// appended after a final AND. where must be a non-empty, complete predicate over vwExt_bi
        /// columns; an empty string leaves a dangling AND, and SQL Server rejects the query.
        /// </summary>
        public static double GetCurrentMaterialQtyWithBranchSec(Guid matGUID, Guid storeGUID, String where, SqlConnection remoteConn = null)
        {
            // check if the current user has the needed permission to view the value or not, if no retrun 0;

            if (!Permission.GetCurUserPermission(1001))
            {
                return 0;
            }

            SqlConnection conn;
            if (remoteConn == null)
                conn = (SqlConnection)GetConnection();
            else
                conn = remoteConn;
            SqlCommand curComm = new SqlCommand("", conn);
            curComm.CommandType = CommandType.Text;
            if (storeGUID == System.Guid.Empty)
            {
                curComm.CommandText = "select sum((biQty + biBonus) * btDirection) from vwExt_bi where biMatGUID = @MatGUID AND ((btPostOptions & 1) <> 0) AND " + where;
                curComm.Parameters.Add(new SqlParameter("@matguid", matGUID));
            }
            else
            {
                curComm.CommandText = "select sum((biQty + biBonus) * btDirection) from vwExt_bi where biMatGUID = @MatGUID AND biStoreGUID = @StoreGUID AND ((btPostOptions & 1) <> 0) AND " + where;
                curComm.Parameters.Add(new SqlParameter("@matguid", matGUID));
                curComm.Parameters.Add(new SqlParameter("@StoreGUID", storeGUID));
            }
            double retVal = 0;
            try
            {
                SqlDataReader tr = curComm.ExecuteReader();
                while (tr.Read())
                {
                    if (tr.IsDBNull(0))
                        retVal = 0;
                    else
                        retVal = tr.GetDouble(0);

                }
                tr.Close();
            }
            catch (SqlException e1)
            {
                throw e1;
            }
            finally
            {
                curComm.Dispose();
            }

            return retVal;

        }


        //------------------
        public static double GetCurrentMaterialQtyWithoutThisBill(Guid matGUID, Guid storeGUID, Guid BillGUID, Guid BillGUID2)
        {

            // check if the current user has the needed permission to view the value or not, if no retrun 0;

            if (!Permission.GetCurUserPermission(1001))
            {
                return 0;
            }


            // Same stock sum as GetCurrentMaterialQty, but it skips rows whose buGUID equals
            // either bill key; passing the same key twice excludes just one bill. It always uses
            // the GetConnection connection and has no remoteConn option.
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand curComm = new SqlCommand("", conn);
            curComm.CommandType = CommandType.Text;
            if (storeGUID == System.Guid.Empty)
            {
                curComm.CommandText = "select sum((biQty + biBonus) * btDirection) from vwExt_bi where biMatGUID = @MatGUID and buGUID <> @BillGUID and buGUID <> @BillGUID2 AND ((btPostOptions & 1) <> 0)";
                curComm.Parameters.Add(new SqlParameter("@matguid", matGUID));
                curComm.Parameters.Add(new SqlParameter("@BillGUID", BillGUID));
                    curComm.Parameters.Add(new SqlParameter("@BillGUID2", BillGUID2));
            }
            else
            {
                curComm.CommandText = "select sum((biQty + biBonus) * btDirection) from vwExt_bi where biMatGUID = @MatGUID AND biStoreGUID = @StoreGUID and buGUID <> @BillGUID and buGUID <> @BillGUID2  AND ((btPostOptions & 1) <> 0)";
                curComm.Parameters.Add(new SqlParameter("@matguid", matGUID));
                curComm.Parameters.Add(new SqlParameter("@StoreGUID", storeGUID));
                curComm.Parameters.Add(new SqlParameter("@BillGUID", BillGUID));
                    curComm.Parameters.Add(new SqlParameter("@BillGUID2", BillGUID2));
                
            }
            double retVal = 0;
            try
            {
                SqlDataReader tr = curComm.ExecuteReader();
                while (tr.Read())
                {
                    if (tr.IsDBNull(0))
                        retVal = 0;
                    else
                        retVal = tr.GetDouble(0);

                }
                tr.Close();
            }
            catch (SqlException e1)
            {
                throw e1;
            }
            finally
            {
                curComm.Dispose();
            }

            return retVal;

        }
       
        //------------------
        public static double GetNetSalesMaterialQtyToCust(Guid matGUID, Guid custGUID, out double Bonus)
        {
            // Bonus is set first because an out parameter must be assigned on every path,
            // including the permission refusal just below.
            Bonus = 0;
            // check if the current user has the needed permission to view the value or not, if no retrun 0;

            if (!Permission.GetCurUserPermission(1001))
            {
                return 0;
            }


            // Returns the net quantity of one material moved to one customer, with the bonus
            // reported separately through Bonus. Multiplying by btDirection * -1 flips the sign so
            // that outward bills count as positive. For example, a sale of 8 with direction -1
            // gives 8 and a return of 3 with direction 1 gives -3, so the net is 5.
            SqlConnection conn = (SqlConnection)GetConnection();
            SqlCommand curComm = new SqlCommand("", conn);
            curComm.CommandType = CommandType.Text;
            curComm.CommandText = @"

select sum(biQty * btDirection*-1) as Qty, sum(biBonus * btDirection*-1) as Bonus 
from 
    vwExt_bi 
    where 
        btPostOptions & 1 <> 0    
        AND
        biMatGUID = @MatGUID AND buCustGUID = @CustGUID
";
            curComm.Parameters.Add(new SqlParameter("@matguid", matGUID));
            curComm.Parameters.Add(new SqlParameter("@CustGUID", custGUID));

            double retVal = 0;
            try
            {
                SqlDataReader tr = curComm.ExecuteReader();
                while (tr.Read())
                {
                    // When the quantity sum is NULL because no rows matched, both results stay 0.
                    // Bonus is read only when a quantity is present.
                    if (tr.IsDBNull(0))
                        retVal = 0;
                    else
                    {
                        retVal = tr.GetDouble(0);
                        Bonus = tr.GetDouble(1);
                    }

                }
                tr.Close();
            }
            catch (SqlException e1)
            {
                throw e1;
            }
            finally
            {
                curComm.Dispose();
            }

            return retVal;

        }
        //------------
        public static bool DeletePictureOfMaterial(Guid matGUID, System.Data.Common.DbTransaction trans)
        {
            // Deletes every MatPicture link of the material inside the caller's transaction and
            // returns true. SqlClient accepts the command only if GetConnection returns the
            // connection trans was begun on, so the call must come while that transaction is open
            // on it. SQL errors are rethrown so the caller can roll back.
            SqlCommand curComm = new SqlCommand("", (SqlConnection)GetConnection());
            curComm.CommandType = CommandType.Text;
            curComm.CommandText = "delete [MatPicture] where MatGUID = @MatGUID";
            curComm.Parameters.Add(new SqlParameter("@MatGUID", matGUID));
            // Assigning the transaction enlists the delete in it, so a rollback by the caller
            // restores the deleted links.
            curComm.Transaction = (SqlTransaction)trans;
            try
            {
                curComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException e1)
            {
                throw e1;
            }
            finally
            {
                curComm.Dispose();
            }
        }
        //------------
        public static bool DeleteMatUnitDet(Guid matGUID, System.Data.Common.DbTransaction trans)
        {
            // Removes every MatUnitDet row of the material within the caller's transaction, under
            // the same connection rule as DeletePictureOfMaterial. Deleting zero rows is not an
            // error, so the call also succeeds for a new material.
            SqlCommand curComm = new SqlCommand("", (SqlConnection)GetConnection());
            curComm.CommandType = CommandType.Text;
            curComm.CommandText = "delete [MatUnitDet] where MatGUID = @MatGUID";
            curComm.Parameters.Add(new SqlParameter("@MatGUID", matGUID));
            curComm.Transaction = (SqlTransaction)trans;
            try
            {
                curComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException e1)
            {
                throw e1;
            }
            finally
            {
                curComm.Dispose();
            }
        }
        //------------
        public static bool DeleteDetailOfMaterial(Guid matGUID, System.Data.Common.DbTransaction trans)
        {
            // Removes all MatDetail rows of the material in the caller's transaction. It is the
            // first half of the delete-then-insert replacement that UpdateInsertMaterial(DataSet)
            // performs.
            SqlCommand curComm = new SqlCommand("", (SqlConnection)GetConnection());
            curComm.CommandType = CommandType.Text;
            curComm.CommandText = "delete [MatDetail] where MatGUID = @MatGUID";
            curComm.Parameters.Add(new SqlParameter("@MatGUID", matGUID));
            curComm.Transaction = (SqlTransaction)trans;
            try
            {
                curComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException e1)
            {
                throw e1;
            }
            finally
            {
                curComm.Dispose();
            }
        }
        //------------
        public static bool InsertPictureOfMaterial(Guid MatGUID, DataRow MatPictureRow, System.Data.Common.DbTransaction trans)
        {
            // INSERT ... SELECT with no column list fills MatPicture's columns by position, so the
            // table's columns must be GUID, MatGUID, PictureGUID and DisplayOrder, in that order
            // and count. MatGUID comes from the argument rather than the row, so the link attaches
            // to the given material even if the row's own MatGUID differs.
            SqlCommand curComm = new SqlCommand("", (SqlConnection)GetConnection());
            curComm.CommandType = CommandType.Text;
            curComm.CommandText = "insert into [MatPicture] select @GUID, @MatGUID, @PictureGUID, @DisplayOrder";
            curComm.Parameters.Add(new SqlParameter("@GUID", MatPictureRow["GUID"]));
            curComm.Parameters.Add(new SqlParameter("@MatGUID", MatGUID));
            curComm.Parameters.Add(new SqlParameter("@PictureGUID", MatPictureRow["PictureGUID"]));
            curComm.Parameters.Add(new SqlParameter("@DisplayOrder", MatPictureRow["DisplayOrder"]));
            curComm.Transaction = (SqlTransaction)trans;
            try
            {
                curComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException e1)
            {
                throw e1;
            }
            finally
            {
                curComm.Dispose();
            }
        }
        //------------
        public static bool InsertMatUnitDet(Guid MatGUID, DataRow MatUnitDetRow, System.Data.Common.DbTransaction trans)
        {
            // Also a positional insert: MatUnitDet must have exactly ten columns, ordered as in
            // the select list. Parameters bind by name, so the different order in which they are
            // added below does not change which value lands in which column.
            SqlCommand curComm = new SqlCommand("", (SqlConnection)GetConnection());
            curComm.CommandType = CommandType.Text;
            curComm.CommandText = "insert into [MatUnitDet] select @GUID, @Number, @MatGUID, @UnitGUID, @Unit, @Description, @Color, @Size, @Qty, @Notes";
            curComm.Parameters.Add(new SqlParameter("@GUID", MatUnitDetRow["GUID"]));
            curComm.Parameters.Add(new SqlParameter("@MatGUID", MatGUID));
            curComm.Parameters.Add(new SqlParameter("@UnitGUID", MatUnitDetRow["UnitGUID"]));
            curComm.Parameters.Add(new SqlParameter("@Unit", MatUnitDetRow["Unit"]));
            curComm.Parameters.Add(new SqlParameter("@Number", MatUnitDetRow["Number"]));
            curComm.Parameters.Add(new SqlParameter("@Description", MatUnitDetRow["Description"]));
            curComm.Parameters.Add(new SqlParameter("@Size", MatUnitDetRow["Size"]));
            curComm.Parameters.Add(new SqlParameter("@Color", MatUnitDetRow["Color"]));
            curComm.Parameters.Add(new SqlParameter("@Qty", MatUnitDetRow["Qty"]));
            curComm.Parameters.Add(new SqlParameter("@Notes", MatUnitDetRow["Notes"]));
            curComm.Transaction = (SqlTransaction)trans;
            try
            {
                curComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException e1)
            {
                throw e1;
            }
            finally
            {
                curComm.Dispose();
            }
        }
        //------------
        public static bool InsertDetailOfMaterial(Guid MatGUID, DataRow MatDetailRow, System.Data.Common.DbTransaction trans)
        {
            // Positional insert of eight values into MatDetail, whose columns must follow the
            // select-list order. MatGUID is taken from the argument and overrides whatever the
            // detail row holds.
            SqlCommand curComm = new SqlCommand("", (SqlConnection)GetConnection());
            curComm.CommandType = CommandType.Text;
            curComm.CommandText = "insert into [MatDetail] select @GUID, @MatGUID, @Description, @Color, @Size, @BarcodeUnit1, @BarcodeUnit2, @BarcodeUnit3";
            curComm.Parameters.Add(new SqlParameter("@GUID", MatDetailRow["GUID"]));
            curComm.Parameters.Add(new SqlParameter("@MatGUID", MatGUID));
            curComm.Parameters.Add(new SqlParameter("@Description", MatDetailRow["Description"]));
            curComm.Parameters.Add(new SqlParameter("@Size", MatDetailRow["Size"]));
            curComm.Parameters.Add(new SqlParameter("@Color", MatDetailRow["Color"]));
            curComm.Parameters.Add(new SqlParameter("@BarcodeUnit1", MatDetailRow["BarcodeUnit1"]));
            curComm.Parameters.Add(new SqlParameter("@BarcodeUnit2", MatDetailRow["BarcodeUnit2"]));
            curComm.Parameters.Add(new SqlParameter("@BarcodeUnit3", MatDetailRow["BarcodeUnit3"]));
            curComm.Transaction = (SqlTransaction)trans;
            try
            {
                curComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException e1)
            {
                throw e1;
            }
            finally
            {
                curComm.Dispose();
            }
        }
        //------------
        public static bool InsertPicture(DataRow PictureRow, System.Data.Common.DbTransaction trans)
        {
            // Positional insert of seven values into Picture, in the select-list order. Each value
            // is passed exactly as the row holds it, and DBNull goes in as SQL NULL.
            SqlCommand curComm = new SqlCommand("", (SqlConnection)GetConnection());
            curComm.CommandType = CommandType.Text;
            curComm.CommandText = "insert into Picture select @GUID, @PictureBinary, @MimeType, @SeoFilename, @AltAttribute, @TitleAttribute, @IsNew";
            curComm.Parameters.Add(new SqlParameter("@GUID", PictureRow["GUID"]));
            curComm.Parameters.Add(new SqlParameter("@PictureBinary", PictureRow["PictureBinary"]));
            curComm.Parameters.Add(new SqlParameter("@MimeType", PictureRow["MimeType"]));
            curComm.Parameters.Add(new SqlParameter("@SeoFilename", PictureRow["SeoFilename"]));
            curComm.Parameters.Add(new SqlParameter("@AltAttribute", PictureRow["AltAttribute"]));
            curComm.Parameters.Add(new SqlParameter("@TitleAttribute", PictureRow["TitleAttribute"]));
            curComm.Parameters.Add(new SqlParameter("@IsNew", PictureRow["IsNew"]));
            curComm.Transaction = (SqlTransaction)trans;
            try
            {
                curComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException e1)
            {
                throw e1;
            }
            finally
            {
                curComm.Dispose();
            }
        }
        //------------
        public class MatAccRow
        {
            /// <summary>
            /// Carries one material-to-bill-type account mapping for UpdateMatAccs, one field per
            /// MatAcc value after the row key. Every field starts as Guid.Empty, so an account left
            /// unset is stored as that value rather than as SQL NULL.
            /// </summary>
            public Guid matGUID = System.Guid.Empty;
            public Guid BillTypeGUID = System.Guid.Empty;
            public Guid BillAccGUID = System.Guid.Empty;
            public Guid DiscAccGUID = System.Guid.Empty;
            public Guid ExtraAccGUID = System.Guid.Empty;
            public Guid CashAccGUID = System.Guid.Empty;
            public Guid VatAccGUID = System.Guid.Empty;
            public Guid CostAccGUID = System.Guid.Empty;
            public Guid StockAccGUID = System.Guid.Empty;
            public Guid BonusAccGUID = System.Guid.Empty;
            public Guid BonusContraAccGUID = System.Guid.Empty;

        }
        //---------------
        public class MatOptionFieldFlags
        {
            /// <summary>
            /// Each constant is a distinct power of two, so the flags combine with | and are tested
            /// with &amp;. For example, UseItemDetQty | MustItemDetQty is 0x0C, and (options &amp;
            /// UseItemDetQty) != 0 tests a single flag.
            /// </summary>
            public const Int64 Unit2NotLinkedFact = 0x01;
            public const Int64 Unit3NotLinkedFact = 0x02;
            
            // In Bill entry in Item detail editing UI will be control the number of items been edited,
            //  ie, if the material selected is colored and has alot of colors for it, enabling the Qty
            //  may be by mistake, it is useful to prevent Qty editing and linkec it to the added number of 
            //  items in self item
            public const Int64 UseItemDetQty = 0x04;

            // this flag combined with Use Item DetQty flag, and disable the editing of Qty totally.
            //  the usage of this flag is for the printing business, they need to save the qty to 0 as a flag
            //  to let the SP deal with logic of extracting the correct qty in cases of roll print and div print
            public const Int64 MustItemDetQty = 0x08;
        }
        //-----------------
        public class MatPrice
        {
            /// <summary>
            /// Holds optional new values for UpdateMatPrices, where a null member means that column
            /// is left unchanged. That method reads only the eighteen price members, FLD1 to FLD5,
            /// DefDiscPerc and VAT; m_GUID and the phone and address members are not used by it.
            /// </summary>
            public Guid m_GUID = Guid.Empty;
            public Double? PR1U1 = null;
            public Double? PR2U1 = null;
            public Double? PR3U1 = null;
            public Double? PR4U1 = null;
            public Double? PR5U1 = null;
            public Double? PR6U1 = null;

            public Double? PR1U2 = null;
            public Double? PR2U2 = null;
            public Double? PR3U2 = null;
            public Double? PR4U2 = null;
            public Double? PR5U2 = null;
            public Double? PR6U2 = null;

            public Double? PR1U3 = null;
            public Double? PR2U3 = null;
            public Double? PR3U3 = null;
            public Double? PR4U3 = null;
            public Double? PR5U3 = null;
            public Double? PR6U3 = null;

            public Double? DefDiscPerc = null;
            public Double? VAT = null;

            /// <summary>
            /// For the FLD strings, null skips the column, but an empty string is written and
            /// replaces the stored text.
            /// </summary>
            public String FLD1 = null;
            public String FLD2 = null;
            public String FLD3 = null;
            public String FLD4 = null;
            public String FLD5 = null;

            public String Phone1 = null;
            public String Country = null;
            public String City = null;
            public String Area = null;
            public String Street = null;

            public String Address = null;



        }
        //-----------------
        //-----------
        public class FieldNames
        {
            /// <summary>
            /// Column-name strings copied from DbConst when FieldNames is first accessed. As
            /// mutable statics, they change for all later readers if anything assigns them.
            /// </summary>
            public static String GUID = DbConst.Fields.FldGUID;
            public static String DepartmentGUID = DbConst.Fields.FldDepartmentGUID;
            public static String CalcTemplateGUID = DbConst.Fields.CalcTemplateGUID;
            public static String Number = DbConst.Fields.FldNumber;
            public static String Type = DbConst.Fields.FldType;
            public static String Name = DbConst.Fields.FldName;
            public static String LatinName = DbConst.Fields.FldLatinName;
            public static String CardNum = DbConst.Fields.FldCardNum;
            public static String Code = DbConst.Fields.FldCode;
            public static String PeriodSysGUID = DbConst.Fields.FldPeriodSysGUID;

        }
        //-----------
        public class MaterialTypes
        {
            public const int Material = 0;
            public const int EmpCollection = 1;
        }

        //------
        public static DataTable GetPictureListOfMaterial(Guid MatGUID)
        {
            // Returns the material's MatPicture link rows, ordered by DisplayOrder. The table
            // starts under the Material table name and is renamed MatPicture after Fill, which is
            // the name UpdateInsertMaterial looks for in the card's DataSet. With a non-SQLServer
            // m_DataType, the table keeps the Material name and is empty.
            DataTable table1 = new DataTable(AccDbConst.Tables.Material);
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand("SELECT * FROM MatPicture WHERE MatGUID = @MatGUID ORDER BY [DisplayOrder]", (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.Text;
                da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", MatGUID) );

                da.Fill(table1);
                table1.TableName = "MatPicture";
            }
            return table1;
        }

        public static DataTable GetPicturesListOfMaterials(Guid GroupGUID)
        {
            DataTable table1 = new DataTable("MatPicture");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand("select matGUID, PictureBinary, MimeType from MatPicture as mp " +
                    " inner join Picture as p on p.GUID = mp.PictureGUID " +
                    " inner join Material as m on m.guid = mp.MatGUID " +
                    " inner join fnGetList_MatGroup(@GroupGUID) as g on g.guid = m.groupguid " +
                    " where DisplayOrder = 0 ",
                    (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.Text;
                da.SelectCommand.Parameters.Add(new SqlParameter("@GroupGUID", GroupGUID));


                da.Fill(table1);
                table1.TableName = "MatPicture";
            }
            return table1;
        }

        //---
        public static DataTable GetMaterialsOfBarcode(String barcode, Guid withoutMatGUID)
        {
            // Finds materials, other than withoutMatGUID, that use the barcode in any of their
            // three own barcode columns or in any detail row's three unit barcodes. The LEFT JOIN
            // keeps materials without detail rows, so their own barcodes are still checked. A
            // material appears once per joined detail row, so the same GUID can repeat.
            DataTable table1 = new DataTable("Material");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand(@"

select mt.GUID, mt.Code, mt.Name, mt.LatinName, md.BarcodeUnit1, md.BarcodeUnit2, md.BarcodeUnit3, mt.BarCode, mt.BarCode2, mt.BarCode3 
from 
	Material as mt	
	LEFT join MatDetail as md  on mt.GUID = md.MatGUID
where 
    mt.GUID <> @WithoutMatGUID AND
	(md.BarcodeUnit1 = @Barcode OR
	md.BarcodeUnit2 = @Barcode OR
	md.BarcodeUnit3 = @Barcode OR
	mt.BarCode		= @Barcode OR
	mt.BarCode2		= @Barcode OR
	mt.BarCode3		= @Barcode)
",
                    (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.Text;
                da.SelectCommand.Parameters.Add(new SqlParameter("@WithoutMatGUID", withoutMatGUID));
                da.SelectCommand.Parameters.Add(new SqlParameter("@Barcode", barcode));


                da.Fill(table1);
                table1.TableName = "Material";
            }
            return table1;
        }
        //----
        public static DataRow GetMatOfCode(String code)
        {
            // Returns the first Material row whose Code equals the argument, or null; it also
            // returns null when m_DataType is not SQLServer. With no ORDER BY, which of several
            // same-code rows comes first is not fixed.
            DataTable retVal = new DataTable("Emp");
            if( m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand c2 = new SqlCommand();
                c2.Connection = (SqlConnection )GetConnection();
                da.SelectCommand = c2;
                c2.CommandText = "SELECT * FROM Material WHERE Code = @code";
                c2.Parameters.AddWithValue("code", code);
                DataSet ds = new DataSet();
                da.Fill(retVal);
            }
            if (retVal.Rows.Count > 0)
                return retVal.Rows[0];

            return null;
        }
        //----
        public static DataRow GetMatWithGroupNameOfCode(String code)
        {
            // Like GetMatOfCode, but adds the group's Code and Name as GroupCode and GroupName.
            // Because of the inner join, a material whose GroupGUID has no MatGroup row is not
            // found and null is returned.
            DataTable retVal = new DataTable("Emp");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand c2 = new SqlCommand();
                c2.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = c2;
                c2.CommandText = @"
SELECT 
    mt.*, gr.Code as GroupCode, gr.Name as GroupName
FROM 
    Material as mt 
    inner join MatGroup as gr on gr.GUID = mt.GroupGUID
WHERE mt.Code = @code";
                c2.Parameters.AddWithValue("@code", code);
                DataSet ds = new DataSet();
                da.Fill(retVal);
            }
            if (retVal.Rows.Count > 0)
                return retVal.Rows[0];

            return null;
        }
        //------
        public static DataRow GetMatOfName(String name)
        {
            // Looks up a material by exact Name and returns the first match or null, with no fixed
            // order among duplicates.
            DataTable retVal = new DataTable("Emp");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand c2 = new SqlCommand();
                c2.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = c2;
                c2.CommandText = "SELECT * FROM Material WHERE Name = @Name";
                c2.Parameters.AddWithValue("@Name", name);
                DataSet ds = new DataSet();
                da.Fill(retVal);
            }
            if (retVal.Rows.Count > 0)
                return retVal.Rows[0];

            return null;
        }
        //---
        public static DataRow GetStoreOfName(String name)
        {
            // Returns the first Store row with exactly this Name, or null; it is also null when
            // m_DataType is not SQLServer.
            DataTable retVal = new DataTable("Store");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand c2 = new SqlCommand();
                c2.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = c2;
                c2.CommandText = "SELECT * FROM Store WHERE Name = @Name";
                c2.Parameters.AddWithValue("@Name", name);
                DataSet ds = new DataSet();
                da.Fill(retVal);
            }
            if (retVal.Rows.Count > 0)
                return retVal.Rows[0];

            return null;
        }
        //----
        
        public static DataRow GetCostCenterOfName(String name)
        {
            // Same name lookup as GetStoreOfName, run against the CostCenter table.
            DataTable retVal = new DataTable("CostCenter");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand c2 = new SqlCommand();
                c2.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = c2;
                c2.CommandText = "SELECT * FROM CostCenter WHERE Name = @Name";
                c2.Parameters.AddWithValue("@Name", name);
                DataSet ds = new DataSet();
                da.Fill(retVal);
            }
            if (retVal.Rows.Count > 0)
                return retVal.Rows[0];

            return null;
        }
        //----
        
        public static DataRow GetMatGroupOfNameOrCode(String name, String code)
        {
            // Matches a group by name or by code, so a row is found when either one agrees. If the
            // name matches one group and the code another, both rows are fetched and the first
            // one, in no fixed order, is returned.
            DataTable retVal = new DataTable("MatGroup");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                SqlCommand c2 = new SqlCommand();
                c2.Connection = (SqlConnection)GetConnection();
                da.SelectCommand = c2;
                c2.CommandText = "SELECT * FROM MatGroup WHERE Name = @Name OR Code = @Code";
                c2.Parameters.AddWithValue("@Name", name);
                c2.Parameters.AddWithValue("@Code", code);

                DataSet ds = new DataSet();
                da.Fill(retVal);
            }
            if (retVal.Rows.Count > 0)
                return retVal.Rows[0];

            return null;
        }
        //----
        public static bool UpdateMatGroupOfMaterial(Guid matGUID, Guid newGroupGUID)
        {
            // Moves the material to another group by rewriting its GroupGUID, outside any
            // transaction. It returns true even when no row has matGUID, since the affected-row
            // count is ignored.
            try
            {
                SqlCommand cmd = new SqlCommand("Update Material set GroupGUID = @GroupGUID WHERE GUID = @MatGUID",
                    (SqlConnection)GetConnection());
                cmd.Parameters.AddWithValue("@GroupGUID", newGroupGUID);
                cmd.Parameters.AddWithValue("@MatGUID", matGUID);
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //----
        public static bool UpdateMatPrices(Guid matGUID, MatPrice p)
        {
            // Builds an UPDATE whose SET list holds only the members of p that carry a value, each
            // followed by a comma. For example, PR1U1 = 5 and VAT = 16 alone give Update Material
            // set PR1U1 = @PR1U1, VAT = @VAT WHERE GUID = @MatGUID. If every member is null, the
            // text becomes Update Material set WHERE ..., which SQL Server rejects, so at least
            // one member must be set.
            try
            {

                SqlCommand cmd = new SqlCommand("",
                    (SqlConnection)GetConnection());
                cmd.CommandText = "Update Material set ";

                if (p.PR1U1.HasValue)
                {
                    cmd.CommandText += " PR1U1 = @PR1U1,";
                    // The nullable is boxed into its double value because HasValue was checked, so
                    // AddWithValue infers a float parameter.
                    cmd.Parameters.AddWithValue("@PR1U1", p.PR1U1);
                }
                if (p.PR2U1.HasValue)
                {
                    cmd.CommandText += " PR2U1 = @PR2U1,";
                    cmd.Parameters.AddWithValue("@PR2U1", p.PR2U1);
                }
                if (p.PR3U1.HasValue)
                {
                    cmd.CommandText += " PR3U1 = @PR3U1,";
                    cmd.Parameters.AddWithValue("@PR3U1", p.PR3U1);
                }
                if (p.PR4U1.HasValue)
                {
                    cmd.CommandText += " PR4U1 = @PR4U1,";
                    cmd.Parameters.AddWithValue("@PR4U1", p.PR4U1);
                }
                if (p.PR5U1.HasValue)
                {
                    cmd.CommandText += " PR5U1 = @PR5U1,";
                    cmd.Parameters.AddWithValue("@PR5U1", p.PR5U1);
                }
                if (p.PR6U1.HasValue)
                {
                    cmd.CommandText += " PR6U1 = @PR6U1,";
                    cmd.Parameters.AddWithValue("@PR6U1", p.PR6U1);
                }

                //-----------------
                if (p.PR1U2.HasValue)
                {
                    cmd.CommandText += " PR1U2 = @PR1U2,";
                    cmd.Parameters.AddWithValue("@PR1U2", p.PR1U2);
                }
                if (p.PR2U2.HasValue)
                {
                    cmd.CommandText += " PR2U2 = @PR2U2,";
                    cmd.Parameters.AddWithValue("@PR2U2", p.PR2U2);
                }
                if (p.PR3U2.HasValue)
                {
                    cmd.CommandText += " PR3U2 = @PR3U2,";
                    cmd.Parameters.AddWithValue("@PR3U2", p.PR3U2);
                }
                if (p.PR4U2.HasValue)
                {
                    cmd.CommandText += " PR4U2 = @PR4U2,";
                    cmd.Parameters.AddWithValue("@PR4U2", p.PR4U2);
                }
                if (p.PR5U2.HasValue)
                {
                    cmd.CommandText += " PR5U2 = @PR5U2,";
                    cmd.Parameters.AddWithValue("@PR5U2", p.PR5U2);
                }
                if (p.PR6U2.HasValue)
                {
                    cmd.CommandText += " PR6U2 = @PR6U2,";
                    cmd.Parameters.AddWithValue("@PR6U2", p.PR6U2);
                }

                //-----------------
                if (p.PR1U3.HasValue)
                {
                    cmd.CommandText += " PR1U3 = @PR1U3,";
                    cmd.Parameters.AddWithValue("@PR1U3", p.PR1U3);
                }
                if (p.PR2U3.HasValue)
                {
                    cmd.CommandText += " PR2U3 = @PR2U3,";
                    cmd.Parameters.AddWithValue("@PR2U3", p.PR2U3);
                }
                if (p.PR3U3.HasValue)
                {
                    cmd.CommandText += " PR3U3 = @PR3U3,";
                    cmd.Parameters.AddWithValue("@PR3U3", p.PR3U3);
                }
                if (p.PR4U3.HasValue)
                {
                    cmd.CommandText += " PR4U3 = @PR4U3,";
                    cmd.Parameters.AddWithValue("@PR4U3", p.PR4U3);
                }
                if (p.PR5U3.HasValue)
                {
                    cmd.CommandText += " PR5U3 = @PR5U3,";
                    cmd.Parameters.AddWithValue("@PR5U3", p.PR5U3);
                }
                if (p.PR6U3.HasValue)
                {
                    cmd.CommandText += " PR6U3 = @PR6U3,";
                    cmd.Parameters.AddWithValue("@PR6U3", p.PR6U3);
                }

                //-----------------
                if (p.FLD1 != null)
                {
                    cmd.CommandText += " FLD1 = @FLD1,";
                    cmd.Parameters.AddWithValue("@FLD1", p.FLD1);
                }
                if (p.FLD2 != null)
                {
                    cmd.CommandText += " FLD2 = @FLD2,";
                    cmd.Parameters.AddWithValue("@FLD2", p.FLD2);
                }
                if (p.FLD3 != null)
                {
                    cmd.CommandText += " FLD3 = @FLD3,";
                    cmd.Parameters.AddWithValue("@FLD3", p.FLD3);
                }
                if (p.FLD4 != null)
                {
                    cmd.CommandText += " FLD4 = @FLD4,";
                    cmd.Parameters.AddWithValue("@FLD4", p.FLD4);
                }
                if (p.FLD5 != null)
                {
                    cmd.CommandText += " FLD5 = @FLD5,";
                    cmd.Parameters.AddWithValue("@FLD5", p.FLD5);
                }
                //---
                if (p.DefDiscPerc.HasValue)
                {
                    cmd.CommandText += " DefDiscPerc = @DefDiscPerc,";
                    cmd.Parameters.AddWithValue("@DefDiscPerc", p.DefDiscPerc);
                }
                if (p.VAT.HasValue)
                {
                    cmd.CommandText += " VAT = @VAT,";
                    cmd.Parameters.AddWithValue("@VAT", p.VAT);
                }
                //--

                cmd.CommandText = cmd.CommandText.TrimEnd(new char[] { ',' });
                // The TrimEnd call just above removes the comma left by the last appended
                // fragment, since every fragment ends with exactly one.
                cmd.CommandText += " WHERE GUID = @MatGUID";
                cmd.Parameters.AddWithValue("@MatGUID", matGUID);
                // Runs outside any transaction and returns true whether or not a Material row
                // matched.
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
        //--
        public static DataTable GetAllMatAccMatOrGroup(Guid MatGUID)
        {
            // Returns one row per bill type, with the material's MatAcc mapping and the names,
            // Latin names and codes of its nine accounts. BillType drives the query and the
            // material filter sits in the LEFT JOIN's ON clause, so a bill type with no mapping
            // for this material still appears, with NULL in every MatAcc and account column. Rows
            // are ordered by bill type Type, then Number.
            DataTable table1 = new DataTable("MatAcc");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand(@"

select ma.*,
	bt.GUID as btBillTypeGUID,
	bt.Name As BillTypeName,
	bt.LatinName As BillTypeLatinName,

    ac1.Name as BillAccName,
	ac2.Name as DiscAccName,
	ac3.Name as ExtraAccName,
	ac4.Name as CashAccName,
	ac5.Name as VatAccName,
	ac6.Name as CostAccName,
	ac7.Name as StockAccName,
	ac8.Name as BonusAccName,
	ac9.Name as BonusContraAccName,

    ac1.LatinName as BillAccLatinName,
	ac2.LatinName as DiscAccLatinName,
	ac3.LatinName as ExtraAccLatinName,
	ac4.LatinName as CashAccLatinName,
	ac5.LatinName as VatAccLatinName,
	ac6.LatinName as CostAccLatinName,
	ac7.LatinName as StockAccLatinName,
	ac8.LatinName as BonusAccLatinName,
	ac9.LatinName as BonusContraAccLatinName,

    ac1.Code as BillAccCode,
	ac2.Code as DiscAccCode,
	ac3.Code as ExtraAccCode,
	ac4.Code as CashAccCode,
	ac5.Code as VatAccCode,
	ac6.Code as CostAccCode,
	ac7.Code as StockAccCode,
	ac8.Code as BonusAccCode,
	ac9.Code as BonusContraAccCode
from 
	BillType as bt 
    
	LEFT JOIN MatAcc ma on bt.GUID = ma.BillTypeGUID AND ma.MatGUID = @MatGUID
    LEFT JOIN Account as ac1 on ac1.GUID = ma.[BillAccGUID]		
    LEFT JOIN Account as ac2 on ac2.GUID = ma.[DiscAccGUID]		
    LEFT JOIN Account as ac3 on ac3.GUID = ma.[ExtraAccGUID]		
    LEFT JOIN Account as ac4 on ac4.GUID = ma.[CashAccGUID]		
    LEFT JOIN Account as ac5 on ac5.GUID = ma.[VatAccGUID]		
    LEFT JOIN Account as ac6 on ac6.GUID = ma.[CostAccGUID]		
    LEFT JOIN Account as ac7 on ac7.GUID = ma.[StockAccGUID]		
    LEFT JOIN Account as ac8 on ac8.GUID = ma.[BonusAccGUID]		
    LEFT JOIN Account as ac9 on ac9.GUID = ma.[BonusContraAccGUID]
--where 
--	ma.MatGUID is null OR
 --   ma.MatGUID = @MatGUID
order by 
	bt.Type, bt.Number

",
                (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.Text;
                da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", MatGUID));

                da.Fill(table1);
                table1.TableName = "MatAcc";
            }
            return table1;
        }
        //---
        public static DataRow FindMatRecByBarcode(String barcode, out int unit, out String color, out String size)
        {

            // Looks up a barcode through prcFindMatByBarcode and returns the first row of the
            // first result set, reporting its FindUnit, Color and Size columns through the out
            // values. Fill names the first result set Material, and any further sets Material1 and
            // so on.
            DataSet  stDs = new DataSet ("Material");
            {
                SqlCommand matCmd = new SqlCommand("prcFindMatByBarcode", (SqlConnection)GetConnection());
                matCmd.CommandType = CommandType.StoredProcedure;
                matCmd.Parameters.AddWithValue("@Barcode", barcode);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = matCmd;

                da.Fill(stDs, "Material");
            }
            // The Tables.Count check covers a procedure that returns no result set, in which case
            // Fill adds no table.
            if (stDs.Tables.Count > 0 && stDs.Tables[0].Rows.Count > 0)
            {
                // The (int) unbox requires FindUnit to arrive as a non-null int. A NULL Color or
                // Size becomes an empty string, so callers never receive null for them.
                unit = (int)stDs.Tables[0].Rows[0]["FindUnit"];
                if (stDs.Tables[0].Rows[0].IsNull("Color"))
                    color = "";
                else
                    color = (String)stDs.Tables[0].Rows[0]["Color"];
                if (stDs.Tables[0].Rows[0].IsNull("Size"))
                    size = "";
                else
                    size = (String)stDs.Tables[0].Rows[0]["Size"];
                return (stDs.Tables[0].Rows[0]);
            }
            else
            {
                // When nothing is found, every out value must still be assigned, so unit gets 0
                // and color and size get empty strings, alongside the null row.
                unit = 0;
                color = "";
                size = "";
                return null;
            }
        }
        //---
        public static DataRow FindMatRecByCode(String code, out int unit)
        {

            // Finds a material by exact code and reports its DefUnit through unit; when nothing
            // matches, unit is 0 and the result is null. DefUnit must hold a non-null int, or the
            // unbox throws.
            DataSet stDs = new DataSet("Material");
            {
                SqlCommand matCmd = new SqlCommand(@"
select * from Material where code = @Code
", (SqlConnection)GetConnection());
                matCmd.CommandType = CommandType.Text;
                matCmd.Parameters.AddWithValue("@Code", code);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = matCmd;
                

                da.Fill(stDs, "Material");
            }
            if (stDs.Tables.Count > 0 && stDs.Tables[0].Rows.Count > 0)
            {
                unit = (int)stDs.Tables[0].Rows[0]["DefUnit"];
                return (stDs.Tables[0].Rows[0]);
            }
            else
            {
                unit = 0;
                return null;
            }
        }
        //----
        public static DataRow FindMatRecByBarcode(String barcode, out int unit, out String color, out DataTable matUnitDet)
        {

            // Same barcode lookup as the overload with size, but it returns the procedure's second
            // result set as matUnitDet instead of a size. When a row is found, the procedure must
            // return at least two result sets, or Tables[1] throws IndexOutOfRangeException.
            DataSet stDs = new DataSet("Material");
            {
                SqlCommand matCmd = new SqlCommand(
                    "prcFindMatByBarcode", (SqlConnection)GetConnection());
                matCmd.CommandType = CommandType.StoredProcedure;
                matCmd.Parameters.AddWithValue("@Barcode", barcode);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = matCmd;

                da.Fill(stDs, "Material");
            }
            if (stDs.Tables.Count > 0 && stDs.Tables[0].Rows.Count > 0)
            {
                unit = (int)stDs.Tables[0].Rows[0]["FindUnit"];
                if (stDs.Tables[0].Rows[0].IsNull("Color"))
                    color = "";
                else
                    color = (String)stDs.Tables[0].Rows[0]["Color"];
                
                matUnitDet = stDs.Tables[1];
                return (stDs.Tables[0].Rows[0]);
            }
            else
            {
                unit = 0;
                color = "";
                matUnitDet = null;
                return null;
            }
        }
        //-----
        public static bool  DeleteMatAccs( Guid MatGUID)
        {
            // Removes every account mapping of the material, outside any transaction. Followed by
            // one UpdateMatAccs call per mapping, it replaces the material's whole set.
            try
            {
                SqlCommand cmd = new SqlCommand("",
                    (SqlConnection)GetConnection());
                cmd.CommandText = " DELETE MatAcc WHERE MatGUID = @MatGUID";
                cmd.Parameters.AddWithValue("@MatGUID", MatGUID);
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        //-----
        public static bool UpdateMatAccs(MatAccRow r)
        {
            // Always inserts a new MatAcc row with a fresh NEWID key and never updates an existing
            // one. Calling it twice for the same material and bill type therefore leaves two rows
            // unless DeleteMatAccs ran in between. The insert is positional, so MatAcc's columns
            // must be the key followed by the eleven values in the order listed.
            try
            {

                SqlCommand cmd = new SqlCommand("",
                    (SqlConnection)GetConnection());
                cmd.CommandText = @"
INSERT INTO MatAcc
SELECT 
    NEWID()                         ,
    @MatGUID                        ,
	@BillTypeGUID                   ,
	@BillAccGUID                    ,
	@DiscAccGUID					,
	@ExtraAccGUID					,
	@CashAccGUID					,
	@VatAccGUID						,
	@CostAccGUID					,
	@StockAccGUID					,
	@BonusAccGUID					,
	@BonusContraAccGUID				    
";
                cmd.Parameters.AddWithValue("@MatGUID", r.matGUID);
                cmd.Parameters.AddWithValue("@BillTypeGUID", r.BillTypeGUID);
                cmd.Parameters.AddWithValue("@BillAccGUID", r.BillAccGUID);
                cmd.Parameters.AddWithValue("@DiscAccGUID", r.DiscAccGUID);
                cmd.Parameters.AddWithValue("@ExtraAccGUID", r.ExtraAccGUID);
                cmd.Parameters.AddWithValue("@CashAccGUID", r.CashAccGUID);
                cmd.Parameters.AddWithValue("@VatAccGUID", r.VatAccGUID);
                cmd.Parameters.AddWithValue("@CostAccGUID", r.CostAccGUID);
                cmd.Parameters.AddWithValue("@StockAccGUID", r.StockAccGUID);
                cmd.Parameters.AddWithValue("@BonusAccGUID", r.BonusAccGUID);
                cmd.Parameters.AddWithValue("@BonusContraAccGUID", r.BonusContraAccGUID);
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //-----
        public static DataTable GetMatDet(Guid MatGUID)
        {

            // Returns the material's detail variants sorted by description, color and size, each
            // with a Qty of 0.0 and a unit of 0, giving one blank quantity slot per variant. The
            // casts fix the column types as float and int, so values later written into the grid
            // keep those types.
            DataTable table1 = new DataTable("MatDet");
            if (m_DataType == DataBaseType.SQLServer)
            {
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = new SqlCommand(@"
select
	--bid.GUID,
	--bid.MatGUID,
	--bid.BillGUID,
	--bid.BillItemGUID,
	mt.Description,
	mt.Color,
	mt.Size,
	cast(0.00 as float) as Qty,
    cast(0 as int) as unit
from 
	MatDetail as mt
where 
    mt.MatGUID = @MatGUID
order by 
	mt.Description,
	mt.Color,
	mt.Size
",
                (SqlConnection)GetConnection());
                da.SelectCommand.CommandType = System.Data.CommandType.Text;
                da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", MatGUID));

                da.Fill(table1);
                table1.TableName = "MatDet";
            }
            return table1;
        }

        //-------------
        public static bool DaveDocImages(Guid DocGUID, DataTable Picture, DataTable MatPicture)
        {
            // Replaces the picture links of the record keyed by DocGUID and inserts the given
            // Picture rows, in one transaction that commits or rolls back as a whole. These are
            // the same picture steps UpdateInsertMaterial(DataSet) takes, under the same
            // transaction name.
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlTransaction trans = cn.BeginTransaction(IsolationLevel.ReadCommitted, AccDbConst.Trans.UpdateInsertMaterial);
            // MatGUID is DocGUID under another name, so deletion and insertion key on the same
            // value.
            Guid MatGUID = DocGUID;


            try
            {
                    // Existing links of DocGUID are deleted first, so MatPicture must list every
                    // link to keep, not only new ones.
                    DeletePictureOfMaterial(DocGUID, trans);
                    foreach (DataRow dr in MatPicture.Rows)
                    {
                        InsertPictureOfMaterial(MatGUID, dr, trans);
                    }

                    foreach (DataRow pictureRow in Picture.Rows)
                    {
                        InsertPicture(pictureRow, trans);
                    }


                trans.Commit();
                return true;


            }
            catch (Exception e1)
            {
                String error = e1.Message;
                trans.Rollback(AccDbConst.Trans.UpdateInsertMaterial);
                throw e1;
            }
            finally
            {
                trans.Dispose();
            }


        }
        //----------------
        public static bool prcMat_TransferMovement(Guid sourceMatGUID, Guid distMatGUID)
        {
            // Runs the stored procedure of the same name with the source and Dist material keys,
            // with no transaction on this side. It returns true or rethrows, never false; what is
            // transferred is decided inside the procedure.
            try
            { 

                SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
                cmd.CommandText = "prcMat_TransferMovement";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SourceMatGUID", sourceMatGUID);
                cmd.Parameters.AddWithValue("@DistMatGUID", distMatGUID);
                cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        //----------------
        public static bool prcMat_UpdateUnitsVal(Guid sourceMatGUID, double newU2Val, double newU3Val, Int64 options)
        {
            // Passes the new unit 2 and unit 3 values and a 64-bit options mask to
            // prcMat_UpdateUnitsVal for one material, with no transaction on this side. It returns
            // true or rethrows.
            try
            {

                SqlCommand cmd = new SqlCommand("", (SqlConnection)GetConnection());
                cmd.CommandText = "prcMat_UpdateUnitsVal";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MatGUID", sourceMatGUID);
                cmd.Parameters.AddWithValue("@NUnit2Val", newU2Val);
                cmd.Parameters.AddWithValue("@NUnit3Val", newU3Val);
                cmd.Parameters.AddWithValue("@Options", options);
                cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //--------------
        public static DataTable GetColorsBalanceOfMatInStore(Guid matGUID, Guid storeGUID,
                Guid curBillGUID)
        {
            // Computes the balance of each color, size and description variant of a material in
            // one store: input bill types add the detail Qty and all others subtract it. For
            // example, inputs of 10 and 3 and an output of 4 for one variant give 9. Only bill
            // types with bPost = 1 and the lowest PostOptions bit set count, and rows of
            // curBillGUID are excluded.
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandText = @"

	select
        id.Color, id.Size, id.Description,
	    sum(case bt.bIsInput when 1 then (id.Qty) else (id.Qty) * -1 end) AS Unit1Balance
	from
		BillItemDet AS id 
		INNER JOIN billitem AS bi on bi.GUID = id.ItemGUID
		inner join Bill as b on b.guid = bi.ParentGUID
		inner join vwBillType as bt on bt.GUID = b.TypeGUID
		inner join store as st on st.GUID = bi.StoreGUID
	where 
		((bt.PostOptions & 1) <> 0)
		and        
        bi.StoreGUID = @StoreGUID
        AND bi.matGUID = @MatGUID
        AND bt.bPost = 1
        AND b.GUID <> @CurBillGUID
	group by 
        st.Name, st.Code, 
        id.Color, id.Size, id.Description
    ORDER BY st.Code

                ";
            da.SelectCommand.Parameters.Add(new SqlParameter("@matGUID", matGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", storeGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurBillGUID", curBillGUID));

            // A variant with no counted movements is absent from the result rather than listed
            // with 0.
            DataTable dt = new DataTable();
            da.Fill(dt);

            return dt;

        }

        //-----------
        public static double GetColorSizeBalanceOfMatInStore(Guid matGUID, 
                string description,
                string color, string size, Guid storeGUID, Guid curBillGUID)
        {
            // Same balance as GetColorsBalanceOfMatInStore, computed for a single variant and
            // returned as a number.
            SqlDataAdapter da = new SqlDataAdapter("", (SqlConnection)GetConnection());
            da.SelectCommand.CommandText = @"

	select
	    sum(case bt.bIsInput when 1 then (id.Qty) else (id.Qty) * -1 end) AS Unit1Balance
	from
		BillItemDet AS id 
		INNER JOIN billitem AS bi on bi.GUID = id.ItemGUID
		inner join Bill as b on b.guid = bi.ParentGUID
		inner join vwBillType as bt on bt.GUID = b.TypeGUID
		inner join store as st on st.GUID = bi.StoreGUID
	where 
		((bt.PostOptions & 1) <> 0)
		and        
        bi.StoreGUID = @StoreGUID
        AND bi.matGUID = @MatGUID
        AND bt.bPost = 1
        AND b.GUID <> @CurBillGUID
        AND id.Color = @Color
        AND id.Size = @Size
        AND id.Description = @Description

" ;
            da.SelectCommand.Parameters.Add(new SqlParameter("@matGUID", matGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@StoreGUID", storeGUID));
            da.SelectCommand.Parameters.Add(new SqlParameter("@CurBillGUID", curBillGUID));

            // A null color, size or description is sent as an empty string. SQL equality with ''
            // does not match NULL columns, so variants stored with NULL in those columns are not
            // counted.
            da.SelectCommand.Parameters.Add(new SqlParameter("@Color", color == null ? "" : color) );
            da.SelectCommand.Parameters.Add(new SqlParameter("@Size", size == null ? "" : size) );
            da.SelectCommand.Parameters.Add(new SqlParameter("@Description", description == null ? "" : description)) ;

            DataTable dt = new DataTable();
            da.Fill(dt);
            // SUM over no rows yields one row holding NULL, which returns 0. Otherwise the value
            // is unboxed as double, which requires a float result.
            if (dt != null & dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value )
                return (double)dt.Rows[0][0];
            return 0;
        }
        //---------------
        public static bool IfValueIsAvailableInMatDetInMat(string Field, String Value, Guid MatGUID)
        {
            // Checks whether any detail row of the material has Field equal to Value, returning
            // true on one or more matches. Field goes into the text unbracketed, so it must be a
            // plain MatDetail column name such as Color.
            DataTable table1 = new DataTable("Material");
            SqlDataAdapter da = new SqlDataAdapter();
            String CommandTxt = "SELECT * FROM MatDetail WHERE " + Field + " = @Value AND MatGUID = @MatGUID";
            da.SelectCommand = new SqlCommand(CommandTxt, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.Text;
            da.SelectCommand.Parameters.Add(new SqlParameter("@Value", Value));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", MatGUID));
            //---
            da.Fill(table1);

            if (table1.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        //---
        public static bool IsMatUnitUsed(Guid MatGUID, int Unit)
        {
            // Reports whether any BillItem row refers to the material with this unit number. For
            // example, IsMatUnitUsed(m, 2) is true once any bill line uses unit 2 of m.
            DataTable table1 = new DataTable("BillItem");
            SqlDataAdapter da = new SqlDataAdapter();
            String CommandTxt = "SELECT * FROM BillItem WHERE Unit = @Unit AND MatGUID = @MatGUID";
            da.SelectCommand = new SqlCommand(CommandTxt, (SqlConnection)GetConnection());
            da.SelectCommand.CommandType = System.Data.CommandType.Text;
            da.SelectCommand.Parameters.Add(new SqlParameter("@Unit", Unit));
            da.SelectCommand.Parameters.Add(new SqlParameter("@MatGUID", MatGUID));
            //---
            da.Fill(table1);

            if (table1.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        //------
        public static bool UpdateMatPrices(DataTable matPrice)
        {
            // Sends the whole matPrice table in one call to prcMatPrice_UpdateInsertFaster, inside
            // a named transaction. A DataTable passed as a table-valued parameter maps its columns
            // by position, so its columns must match the procedure's table type for @MatPriceTbl
            // in order and type.
            SqlConnection cn = (SqlConnection)GetConnection();
            SqlTransaction trans = cn.BeginTransaction(IsolationLevel.ReadCommitted, "trans_matPrice_UIF");
            
            try
            {
                // The command gets its connection from a second GetConnection call; SqlClient
                // accepts the transaction only if that is the same connection cn on which it was
                // begun.
                SqlCommand cmd = new SqlCommand("prcMatPrice_UpdateInsertFaster", (SqlConnection)GetConnection(), trans);
                cmd.CommandType = CommandType.StoredProcedure;
                // A CommandTimeout of 0 removes the time limit, so a large price table is not cut
                // off at the default 30 seconds.
                cmd.CommandTimeout = 0;

                // SqlDbType.Structured marks the value as a table-valued parameter, so the
                // DataTable's rows travel with the call as one parameter.
                SqlParameter param = new SqlParameter("@MatPriceTbl", matPrice);
                param.SqlDbType = System.Data.SqlDbType.Structured;
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();

                trans.Commit();

                return true;
            }
            catch (Exception ex)
            {
                String error;
                error = ex.Message;
                // Rolling back by the transaction's own name undoes the whole batch; the exception
                // is rethrown, and finally disposes the transaction.
                trans.Rollback("trans_matPrice_UIF");
                throw ex;
                 
            }
            finally
            {
                trans.Dispose();
            }
        }

    }
}
