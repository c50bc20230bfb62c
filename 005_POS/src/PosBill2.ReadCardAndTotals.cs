/*
 * Builds a point-of-sale bill's data from the on-screen item grid, reads a stored bill header back
 * into the form, and keeps row and bill totals current while the user edits. ReadCardFromInterface
 * rebuilds the shared dataSet from m_ItemGrid and m_Bill_Ext_Struct: one header row, item rows
 * with their serial, detail and picture rows, two bill-detail rows for the bill discount and
 * extra, payment rows, and a copy of the bill relation table. WriteBillHeaderToInterface goes the
 * other way, dividing stored amounts by the currency value back into the struct and the labels.
 * SetDefPrice and ReCalcTotalPrice refresh one row's price, total and VAT cells and then call
 * CalcTotales, which uses GetSumBill and the per-row VAT, discount and extra to set the struct's
 * sums and the total labels. Grid cells hold the numeric value in Tag and a formatted string in
 * Value, and the totals code reads the Tag.
 */
using System;
using System.Collections.Generic;
using DataAccess;
using System.Windows.Forms;
using WindowsInterface;using ControlLibrary;
using System.Data;
using AccDataAccess;
using DataAccess;
using System.Data.SqlClient;


namespace POS
{
    public partial class PosBill2 : ControlLibrary.BaseForm
    {
        #region ReadCardFromInterface
        
        /// <summary>
        /// Rebuilds dataSet for the current grid. RowTypes "NormalRows" skips return rows,
        /// "ReturnRows" keeps only return rows and turns their negative quantities positive, and
        /// any other value keeps every row. ForPrint adds display-only columns (user, material and
        /// account names) that are filled here or left empty. Header amounts are multiplied by
        /// m_CurrencyValue, so the grid and the struct hold bill-currency values and the data set
        /// holds converted ones.
        /// </summary>
        public void ReadCardFromInterface(bool forNew, bool ForPrint, DataRow billTypeRow, string RowTypes = "All")
        {
            // The data set object is reused across calls; clearing its tables first lets the same
            // table names be added again, since a DataSet rejects two tables with one name.
            if (dataSet == null)
                dataSet = new DataSet();
            dataSet.Tables.Clear();
            DataTable tbl;

            // Copy gives this call its own table, so the print columns added below go on the copy
            // and not on the table GetTableSchema returned.
            tbl = DbTools.GetTableSchema("Bill").Copy();
            if (ForPrint)
                tbl.Columns.Add("UserName");
            dataSet.Tables.Add(tbl);
            // The bill has exactly one header row; it is read back below as Rows[0] and every
            // child row points to its GUID.
            dataSet.Tables["Bill"].Rows.Add(dataSet.Tables["Bill"].NewRow());

            DataTable itemTable = DbTools.GetTableSchema("BillItem").Copy();
            if (ForPrint)
            {
                itemTable.Columns.Add("MatCode");
                itemTable.Columns.Add("MatName");
            }
            dataSet.Tables.Add(itemTable);
            DataTable detailTable = DbTools.GetTableSchema("BillDetail").Copy();
            if (ForPrint)
            {
                detailTable.Columns.Add("AccCode");
                detailTable.Columns.Add("AccName");
                detailTable.Columns.Add("ContraAccName");
                detailTable.Columns.Add("CostCenterName");
            }
            dataSet.Tables.Add(detailTable);
            DataTable serialTable = DbTools.GetTableSchema("SerialNum").Copy();
            dataSet.Tables.Add(serialTable);
            tbl = new DataTable("ItemPicture");
            tbl.Columns.Add("GUID", typeof(Guid));
            tbl.Columns.Add("ItemGUID", typeof(Guid));
            tbl.Columns.Add("Picture", typeof(byte[]));
            dataSet.Tables.Add(tbl);
            // Item detail rows gathered in the loop are put into the data set only at the end of
            // the method.
            DataTable itemDet = DbTools.GetTableSchema("BillItemDet");

            //Fill Payment Terms
            DataTable PaymentTermsTable = DbTools.GetTableSchema("BillCash").Copy();
            
            // Factor from bill currency to stored values: with m_CurrencyValue 3.75, a grid sum of
            // 100 is stored as Total 375.
            double billCurVal = m_CurrencyValue;
            double rowsum;
            double totalVAT;
            int itemnumber;
            double totalCostDisc;
            double totalCostExtra;

            //Fill Bill
            DataRow r = dataSet.Tables["Bill"].Rows[0];
            // One new GUID per build; item, serial, item detail, bill detail and payment rows are
            // tied to the bill through ParentGUID or BillGUID equal to it.
            Guid billGUID = Guid.NewGuid();
            r["Number"] = 0;
            r["CustName"] = m_Bill_Ext_Struct.m_CustomerName;
            r["Date"] = DateTime.Now;
            r["CurrencyVal"] = m_CurrencyValue;
            r["Notes"] = m_Bill_Ext_Struct.m_Notes;
            r["Total"] = 0.0;
            r["PayType"] = m_Bill_Ext_Struct.m_PayType;
            // The customer account defaults to the cash account; only PayType 1 replaces it, and
            // only when GetCustAccount finds a row for the customer.
            r["CustAccGUID"] = m_CashAccGUID;
            if (m_Bill_Ext_Struct.m_PayType == 1)
            {
                DataRow custAccDr = AccDataAccess.AccountData.GetCustAccount(m_Bill_Ext_Struct.m_CustGUID);
                if (custAccDr != null)
                    r["CustAccGUID"] = (System.Guid)(custAccDr["GUID"]);
            }
            r["TotalDisc"] = 0.0;
            r["TotalExtra"] = 0.0;
            r["ItemsDisc"] = 0.0;
            // The first payment is entered in bill currency and stored converted, like the other
            // header amounts.
            r["FPay"] = m_Bill_Ext_Struct.m_FirstPay * billCurVal;
            r["VAT"] =0.0;
            r["GUID"] = billGUID;
            r["TypeGUID"] = billTypeRow["GUID"];
            r["CustGUID"] = m_Bill_Ext_Struct.m_CustGUID;
            r["CurrencyGUID"] = m_CurrncyGUID;
            r["StoreGUID"] = m_StoreGUID;
            r["MatAccGUID"] = billTypeRow["DefBillAccGUID"];
            r["ItemsDiscAccGUID"] = billTypeRow["DefDiscAccGUID"];
            r["FPayAccGUID"] = m_Bill_Ext_Struct.m_FirstPayAccount;
            r["CostGUID"] = m_Bill_Ext_Struct.m_CostCenterGUID;
            r["UserGUID"] = BaseClass.GetCurrentUserInfo().m_Guid;
            if (ForPrint)
                r["UserName"] = userLabel.Text;
            r["Fld1"] = m_Bill_Ext_Struct.m_TextFld1;
            r["Fld2"] = m_Bill_Ext_Struct.m_TextFld2;
            r["Fld3"] = m_Bill_Ext_Struct.m_TextFld3;
            r["Fld4"] = m_Bill_Ext_Struct.m_TextFld4;
            r["Fld5"] = m_Bill_Ext_Struct.m_TextFld5;
            r["ItemsExtraAccGUID"] = billTypeRow["DefExtraAccGUID"];
            r["CostAccGUID"] = billTypeRow["DefCostAccGUID"];
            r["StockAccGUID"] = billTypeRow["DefStockAccGUID"];
            r["VATAccGUID"] = billTypeRow["DefVATAccGUID"];
            r["Printed"] = 0;
            r["BranchGUID"] = BaseClass.CurrentBranchGUID;

            //Fill Items
            rowsum = 0.0;
            totalVAT = 0.0;
            totalCostDisc = 0.0;
            totalCostExtra = 0.0;
            itemnumber = 0;
            // Grid rows with no ItemRowInfo tag or with an empty MatGUID carry no material and are
            // skipped; they also do not use up an item number.
            foreach(DataGridViewRow dr in m_ItemGrid.Rows)
            {
                if (dr.Cells["BarCodeCol"].Tag != null)
                {
                    if (((ItemRowInfo)dr.Cells["BarCodeCol"].Tag).MatGUID != Guid.Empty)
                    {
                        double rowQty = 0, rowPrice = 0, rowVAT = 0, rowDisc = 0, rowExtra = 0, rowVATRatio = 0;
                        // Quantity is read only when the Qty cell holds non-empty text; otherwise
                        // the row counts with quantity 0.
                        if (dr.Cells["Qty"].Value != null && dr.Cells["Qty"].Value != DBNull.Value && "" != (string)dr.Cells["Qty"].Value)
                            rowQty = GetQtyValueOfRow(dr);
                        // The filter runs after the quantity is read so that, in "ReturnRows"
                        // mode, a return row of -2 is written as 2.
                        if (RowTypes == "NormalRows")
                        {
                            if (((ItemRowInfo)dr.Cells["BarCodeCol"].Tag).m_returnRow)
                                continue;
                        }
                        if (RowTypes == "ReturnRows")
                        {
                            if (((ItemRowInfo)dr.Cells["BarCodeCol"].Tag).m_returnRow == false)
                                continue;
                            else if (rowQty < 0)
                                rowQty = rowQty * -1;
                        }


                        // Without a Price column the price stays 0 and the row adds nothing to
                        // rowsum, but its discount, extra and VAT are still summed.
                        if (m_ItemGrid.Columns.Contains("Price"))
                        {
                            if (dr.Cells["Price"].Value != null && dr.Cells["Price"].Value != DBNull.Value && "" != (string)dr.Cells["Price"].Value)
                                rowPrice = GetPriceValueOfRow(dr);
                            rowsum += rowQty * rowPrice;
                        }

                        rowVAT = GetVATValueOfRow(dr);
                        rowVATRatio = GetVATRatioValueOfRow(dr);
                        rowDisc = GetDiscValueOfRow(dr);
                        rowExtra = GetExtraValueOfRow(dr);
                        // Discount, extra and VAT are added with the sign of the quantity: a row
                        // with quantity -2 and discount 5 lowers totalCostDisc by 5.
                        if (rowQty >= 0)
                        {
                            totalCostDisc += rowDisc;
                            totalCostExtra += rowExtra;
                            totalVAT += rowVAT;
                        }
                        else
                        {
                            totalCostDisc += rowDisc * -1;
                            totalCostExtra += rowExtra * -1;
                            totalVAT += rowVAT * -1;
                        }
                        DataRow itemRow = itemTable.NewRow();
                        ItemRowInfo itemInfo = (ItemRowInfo)dr.Cells["BarCodeCol"].Tag;
                        itemRow["Number"] = itemnumber;
                        // Quantity and bonus are stored multiplied by the row's UnityFact, so 2 of
                        // a unit with UnityFact 12 is stored as 24.
                        itemRow["Qty"] = rowQty * itemInfo.UnityFact;
                        itemRow["Bonus"] = GetBonusValueOfRow(dr) * itemInfo.UnityFact;
                        if (dr.Cells["BarCodeCol"].Tag != null)
                            itemRow["Unit"] = ((ItemRowInfo)dr.Cells["BarCodeCol"].Tag).unity;
                        else itemRow["Unit"] = 1;
                        if (m_ItemGrid.Columns.Contains("Price"))
                            itemRow["Price"] = GetPriceValueOfRow(dr) * billCurVal;
                        itemRow["Disc"] = rowDisc;
                        itemRow["Extra"] = rowExtra;
            
                        // Optional grid columns feed the notes and the string fields; an absent
                        // column or a null cell gives an empty string.
                        if (m_ItemGrid.Columns.Contains("noteCol"))
                            itemRow["Notes"] = dr.Cells["noteCol"].Value == null ? "" : dr.Cells["noteCol"].Value; 
                        else
                            itemRow["Notes"] = "";
                        itemRow["Fld1"] = 0;
                        itemRow["Fld2"] = 0;
                        itemRow["Fld3"] = 0;
                        itemRow["Fld4"] = 0;
                        if (m_ItemGrid.Columns.Contains("ModelNum"))
                            itemRow["StrFld1"] = dr.Cells["ModelNum"].Value == null ? "" : dr.Cells["ModelNum"].Value;
                        else itemRow["StrFld1"] = "";
                        if (m_ItemGrid.Columns.Contains("ClassID"))
                            itemRow["StrFld2"] = dr.Cells["ClassID"].Value == null ? "" : dr.Cells["ClassID"].Value; 
                        else
                            itemRow["StrFld2"] = "";
                        if (m_ItemGrid.Columns.Contains("BatchNum"))
                            itemRow["StrFld3"] = dr.Cells["BatchNum"].Value == null ? "" : dr.Cells["BatchNum"].Value;
                        else
                            itemRow["StrFld3"] = "";
                       
                        // Fld3, Fld4 and Fld5 take the row's length, width and height; the zeros
                        // written above for Fld3 and Fld4 are overwritten here.
                        itemRow["Fld3"] = GetLengthOfRow(dr);
                        itemRow["Fld4"] = GetWidthOfRow(dr);
                        itemRow["Fld5"] = GetHeightOfRow(dr);
                        // The expire date is taken from the cell's Tag, not its displayed text; no
                        // Tag means DBNull.
                        if (m_ItemGrid.Columns.Contains("ExpireDate"))
                        {
                            if (dr.Cells["ExpireDate"].Tag == null)
                                itemRow["ExpireDate"] = DBNull.Value;
                            else itemRow["ExpireDate"] = (DateTime)dr.Cells["ExpireDate"].Tag;
                        }
                        // Each item row gets its own GUID, which the serial, item detail and
                        // picture rows below use as ItemGUID, so it must be set before them.
                        itemRow["GUID"] = Guid.NewGuid();
                        itemRow["VAT"] = rowVAT;
                        itemRow["VATRatio"] = rowVATRatio;
                        itemRow["ParentGUID"] = r["GUID"];
                        itemRow["MatGUID"] = ((ItemRowInfo)dr.Cells["BarCodeCol"].Tag).MatGUID;
                        itemRow["StoreGUID"] = r["StoreGUID"];
                        // A row cost center of Guid.Empty falls back to the header's cost center.
                        if (m_ItemGrid.Columns.Contains("CostCenterGUID"))
                        {
                            itemRow["CostGUID"] = (((GUIDCell)(dr.Cells["CostCenterGUID"])).GUID == Guid.Empty) ? r["CostGUID"] : ((GUIDCell)(dr.Cells["CostCenterGUID"])).GUID;
                        }
                        else itemRow["CostGUID"] = r["CostGUID"];
                        // One serial row per entry in the item's serial table; Item repeats the
                        // item's Number, its zero-based position among the written items.
                        if (itemInfo.m_SerialNumTable != null && itemInfo.m_SerialNumTable.Rows.Count > 0)
                        {
                            foreach (DataRow snDr in itemInfo.m_SerialNumTable.Rows)
                            {
                                DataRow snRow = serialTable.NewRow();
                                snRow["GUID"] = Guid.NewGuid();
                                snRow["MatGUID"] = itemRow["MatGUID"];
                                snRow["BillGUID"] = r["GUID"];
                                snRow["ItemGUID"] = itemRow["GUID"];
                                snRow["Item"] = itemnumber;
                                snRow["SN"] = snDr["SN"];
                                snRow["Notes"] = snDr["Notes"];
                                serialTable.Rows.Add(snRow);
                            }
                        }

                        // Detail rows copy description, color and size with nulls turned into
                        // empty strings; Qty and Unit are copied as they are.
                        if (itemInfo.m_ItemDetTable != null && itemInfo.m_ItemDetTable.Rows.Count > 0)
                        {
                            foreach (DataRow itemdetDr in itemInfo.m_ItemDetTable.Rows)
                            {
                                DataRow itemdetRow = itemDet.NewRow();
                                itemdetRow["GUID"] = Guid.NewGuid();
                                itemdetRow["MatGUID"] = itemRow["MatGUID"];
                                itemdetRow["BillGUID"] = r["GUID"];
                                itemdetRow["ItemGUID"] = itemRow["GUID"];
                                itemdetRow["description"] = (itemdetDr.IsNull("description")) ? "" : itemdetDr["description"];
                                itemdetRow["Color"] = (itemdetDr.IsNull("Color")) ? "" : itemdetDr["Color"];
                                itemdetRow["Size"] = (itemdetDr.IsNull("Size")) ? "" : itemdetDr["Size"];
                                itemdetRow["Qty"] = itemdetDr["Qty"];
                                itemdetRow["Unit"] = itemdetDr["Unit"];
                                itemDet.Rows.Add(itemdetRow);
                            }
                        }

                        
                        // The item's image is stored as JPEG bytes in ItemPicture, keyed by the
                        // item row's GUID.
                        if (itemInfo.m_Image != null)
                        {
                            DataRow itemPictureRow = dataSet.Tables["ItemPicture"].NewRow();
                            itemPictureRow["ItemGUID"] = itemRow["GUID"];
                            System.IO.MemoryStream stream = new System.IO.MemoryStream();
                            itemInfo.m_Image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
                            byte[] imageBytes = stream.ToArray();
                            itemPictureRow["Picture"] = imageBytes;
                            dataSet.Tables["ItemPicture"].Rows.Add(itemPictureRow);
                        }

                        // The counter advances only for rows actually written, so item numbers run
                        // 0, 1, 2 without gaps even when grid rows are skipped.
                        itemTable.Rows.Add(itemRow);
                        itemnumber++;
                    }
                }
            }


                // Header totals are converted here in one step: rowsum 100, item discounts 4 and
                // billCurVal 3.75 give Total 375 and ItemsDisc 15.
                r["Total"] = rowsum * billCurVal;
                r["ItemsDisc"] = totalCostDisc * billCurVal;
                r["ItemsExtra"] = totalCostExtra * billCurVal;

                double billDisc = 0;
                double billExtra = 0;
                billDisc = m_Bill_Ext_Struct.m_DiscaVal; ;
                billExtra = m_Bill_Ext_Struct.m_ExtraVal;
                //Fill BillDetails
                DataRow billDetailRow = detailTable.NewRow();
                billDetailRow["Number"] = 0;
                billDetailRow["Notes"] = "";
                billDetailRow["CurrencyGUID"] = r["CurrencyGUID"];
                billDetailRow["CurrencyVal"] = r["CurrencyVal"];
                billDetailRow["Disc"] = m_Bill_Ext_Struct.m_DiscaVal;
                billDetailRow["Extra"] = 0.0;
                billDetailRow["GUID"] = Guid.NewGuid();
                billDetailRow["ParentGUID"] = r["GUID"];
                // The cast needs the bill type to have a discount account; a DBNull value there
                // throws InvalidCastException, and the same holds for the extra account below.
                billDetailRow["AccGUID"] = (System.Guid)(billTypeRow["DefDiscAccGUID"]);
                billDetailRow["CostGUID"] = r["CostGUID"];
                billDetailRow["ContraAccGUID"] = Guid.Empty;
                detailTable.Rows.Add(billDetailRow);
                billDetailRow = detailTable.NewRow();
                billDetailRow["Number"] = 1;
                billDetailRow["Notes"] = "";
                billDetailRow["CurrencyGUID"] = r["CurrencyGUID"];
                billDetailRow["CurrencyVal"] = r["CurrencyVal"];
                billDetailRow["Disc"] = 0.0;
                billDetailRow["Extra"] = m_Bill_Ext_Struct.m_ExtraVal;
                billDetailRow["GUID"] = Guid.NewGuid();
                billDetailRow["ParentGUID"] = r["GUID"];
                billDetailRow["AccGUID"] = (System.Guid)(billTypeRow["DefExtraAccGUID"]);
                billDetailRow["CostGUID"] = r["CostGUID"];
                billDetailRow["ContraAccGUID"] = Guid.Empty;
                detailTable.Rows.Add(billDetailRow);

                // Bill-level discount and extra and the summed item VAT are converted to stored
                // values last, after the item loop has fixed totalVAT.
                r["TotalDisc"] = billDisc * billCurVal;
                r["TotalExtra"] = billExtra * billCurVal;
                r["VAT"] = totalVAT * billCurVal;

                //Fill PaymentTerms
                dataSet.Tables.Add(m_PaymentTermsTable);

                // Payment rows are built for every mode except "ReturnRows". Only cash entries
                // with a non-zero Value are kept, and numbering starts at 1: values 50, 0 and 20
                // give rows numbered 1 and 2. The Value cast requires that column to hold a
                // double.
                if (RowTypes != "ReturnRows")
                {
                    itemnumber = 0;
                    if (m_Bill_Ext_Struct.m_Cashes != null)
                    {
                        foreach (DataRow cashDr in m_Bill_Ext_Struct.m_Cashes.Rows)
                        {
                            if (cashDr["Value"] != null && cashDr["Value"] !=DBNull.Value && (double)cashDr["Value"] != 0.0)
                            {
                                itemnumber++;
                                DataRow paymentTermRow = PaymentTermsTable.NewRow();
                                paymentTermRow["GUID"] = Guid.NewGuid();
                                paymentTermRow["Number"] = itemnumber;
                                paymentTermRow["ParentGUID"] = r["GUID"];
                                paymentTermRow["AccGUID"] = cashDr["AccGUID"];
                                paymentTermRow["Value"] = (double)cashDr["Value"];
                                paymentTermRow["CurrencyGUID"] = r["CurrencyGUID"];
                                paymentTermRow["CurrencyVal"] = r["CurrencyVal"];
                                paymentTermRow["Notes"] = "";
                                PaymentTermsTable.Rows.Add(paymentTermRow);
                            }
                        }

                    }
                }

                // The relation schema is fetched once and kept in m_BillRelationTbl with an extra
                // Name column; later calls reuse it.
                if (m_BillRelationTbl == null)
                {
                    m_BillRelationTbl = DbTools.GetTableSchema("BillRelation");
                    m_BillRelationTbl.Columns.Add("Name");
                }
                // A copy is added so that the column removal below changes only this data set's
                // table and not the kept one.
                dataSet.Tables.Add(m_BillRelationTbl.Copy());
                // When not printing, the display columns BillNumber (where the schema has it) and
                // Name are removed from the copy.
                if (ForPrint == false)
                {
                    if (dataSet.Tables["BillRelation"].Columns.Contains("BillNumber"))
                        dataSet.Tables["BillRelation"].Columns.Remove("BillNumber");
                    if (dataSet.Tables["BillRelation"].Columns.Contains("Name"))
                        dataSet.Tables["BillRelation"].Columns.Remove("Name");
                }

                dataSet.Tables.Add(PaymentTermsTable);
            
            dataSet.Tables.Add(itemDet);
            

        }


        #endregion

        #region WriteBillHeaderToInterface 
        /// <summary>
        /// Reads a stored header row back into the form. Stored amounts are divided by the row's
        /// CurrencyVal, reversing ReadCardFromInterface: Total 375 with CurrencyVal 3.75 shows as
        /// 100. With CurrencyVal 0 the double divisions give infinity or NaN instead of throwing.
        /// Total, VAT and FirstPay must be doubles and PayType an int, or the casts throw.
        /// </summary>
        private void WriteBillHeaderToInterface(System.Data.DataRow master)
        {
            double billCurVal = (double)master["CurrencyVal"];
         

            if (master.IsNull("Notes"))
                m_Bill_Ext_Struct.m_Notes = "";
            else
            {
                string notes=(string)master["Notes"];
                    m_Bill_Ext_Struct.m_Notes = notes;
            }
            totalLabel.Text = StsticValue.GetPriceFormates((double)master["Total"] / billCurVal); ;
            m_Bill_Ext_Struct.m_BillEndTotal = (double)master["Total"] / billCurVal;

            // Any PayType other than 0 is treated as 1.
            if ((int)master["PayType"] == 0)
            {
                m_Bill_Ext_Struct.m_PayType = 0;
            }
            else
            {
                m_Bill_Ext_Struct.m_PayType = 1;
            }
            m_Bill_Ext_Struct.m_FirstPay = (double)master["FirstPay"] / billCurVal;

            TotalVATValue.Text = StsticValue.GetPriceFormates((double)master["VAT"] / billCurVal);
           
            m_StoreGUID = (Guid)(master["StoreGUID"]);
            m_CashAccGUID = (Guid)(master["CustAccGUID"]);
            // For a bill type with Type 2 and SortNum 1, the cash account comes from the header's
            // MatAccGUID instead of CustAccGUID.
            if ((int)m_BillTypeRow["Type"] == 2 && (int)m_BillTypeRow["SortNum"]==1)
            {
                m_CashAccGUID = (Guid)(master["MatAccGUID"]);
            }
            // A missing first-payment account becomes Guid.Empty; the text fields below have no
            // such guard, so a DBNull in Fld1 to Fld5 makes the string cast throw.
            m_Bill_Ext_Struct.m_FirstPayAccount = (master.IsNull("FPayAccGUID")) ? Guid.Empty : (Guid)(master["FPayAccGUID"]);
            m_Bill_Ext_Struct.m_TextFld1 = (string)master["Fld1"];
            m_Bill_Ext_Struct.m_TextFld2 = (string)master["Fld2"];
            m_Bill_Ext_Struct.m_TextFld3 = (string)master["Fld3"];
            m_Bill_Ext_Struct.m_TextFld4 = (string)master["Fld4"];
            m_Bill_Ext_Struct.m_TextFld5 = (string)master["Fld5"];

        }

        #endregion

        #region depCmb_MouseDown

        /// <summary>
        /// Opening the combo box marks the bill as changed.
        /// </summary>
        private void depCmb_MouseDown(object sender, MouseEventArgs e)
        {
            m_Changed = true;
        }

        #endregion

        public void ShowBill(Guid g)
        {

        }

        /// <summary>
        /// Moves the grid's current cell to the first column of the given row; an index at or past
        /// the row count leaves the selection as it is.
        /// </summary>
        private void GoToBillItem(int itemnum)
        {
            if (m_ItemGrid.Rows.Count > itemnum)
            {
                m_ItemGrid.CurrentCell = m_ItemGrid[0, itemnum];
            }
        }

        private void NameBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            m_Changed = true;
        }

        private void Bill_Load(object sender, EventArgs e)
        {
        }

        #region Is Something Enables or not

        /// <summary>
        /// The insert, update and delete checks each look up the current user's rights for the bill
        /// type, using the type's GUID as the function key.
        /// </summary>
        protected bool CanInsert()
        {
            return AccDataAccess.Security.GetSecOfFunc((System.Guid)(m_BillTypeRow["GUID"])).m_Insert;
        }
        protected bool CanUpdate()
        {
            return AccDataAccess.Security.GetSecOfFunc((System.Guid)(m_BillTypeRow["GUID"])).m_Update;
        }
        protected bool CanDelete()
        {
            return AccDataAccess.Security.GetSecOfFunc((System.Guid)(m_BillTypeRow["GUID"])).m_Delete;
        }

        #endregion


        #region RowEvents

        #region ReCalcVATOfRow
        /// <summary>
        /// Recomputes one row's VAT as base times ratio. The base is the row total, or, when
        /// m_CalcVATAfterItemDiscAndExtraVal is set, the absolute total plus extra minus discount:
        /// total -100, extra 5, discount 10 and ratio 0.15 give base 95 and VAT 14.25. The result
        /// goes into the VAT cell only if that column exists.
        /// </summary>
        private void ReCalcVATOfRow(DataGridViewRow r)
        {
            double RowVATRatio = GetVATRatioValueOfRow(r);
            double RowTotalVal = GetTotalValueOfRow(r);
            if (m_CalcVATAfterItemDiscAndExtraVal)
            {
                RowTotalVal = Math.Abs(RowTotalVal) + GetExtraValueOfRow(r) - GetDiscValueOfRow(r);
            }
            double RowVAT = RowTotalVal * RowVATRatio;
            if (m_ItemGrid.Columns.Contains("VAT"))
            {
                r.Cells["VAT"].Tag = RowVAT;
                r.Cells["VAT"].Value = StsticValue.GetPriceFormates(RowVAT);
            }
        }
        #endregion

        #region CalcTotales

        /// <summary>
        /// Recomputes all bill totals from the grid. GetSumBill supplies the item sum and its split
        /// into normal and return items, then each material row adds its VAT, discount and extra to
        /// the struct's sums, negated for return rows. The Price column is read directly in the
        /// loop, so the grid must have it.
        /// </summary>
        private void CalcTotales()
        {

            m_Bill_Ext_Struct.m_TotalItems = GetSumBill(ref m_Bill_Ext_Struct.m_TotalNormalItems, ref m_Bill_Ext_Struct.m_TotalReplaceItems);
            sumLabel.Text = "0.00";

            //Calc BillEnd Total
            totalLabel.Text = "0.00";

                m_Bill_Ext_Struct.VATSum = 0;
                m_Bill_Ext_Struct.ItemDiscSum = 0;
                m_Bill_Ext_Struct.ItemExtraSum = 0;
                foreach (DataGridViewRow dRow in m_ItemGrid.Rows)
                {
                    if (dRow.Cells["BarCodeCol"].Tag != null)
                    {
                        if (((ItemRowInfo)dRow.Cells["BarCodeCol"].Tag).MatGUID != Guid.Empty)
                        {
                            ItemRowInfo itemRowInfo = (ItemRowInfo)dRow.Cells["BarCodeCol"].Tag;
                            double RowVAT = 0;
                            RowVAT = GetVATValueOfRow(dRow);
                            double RowDisc = 0;
                            RowDisc = GetDiscValueOfRow(dRow);
                            double RowExtra = 0;
                            RowExtra = GetExtraValueOfRow(dRow);
                            if (itemRowInfo.m_returnRow)
                            {
                                m_Bill_Ext_Struct.VATSum += RowVAT * -1;
                                m_Bill_Ext_Struct.ItemDiscSum += RowDisc * -1;
                                m_Bill_Ext_Struct.ItemExtraSum += RowExtra * -1;
                            }
                            else
                            {
                                m_Bill_Ext_Struct.VATSum += RowVAT;
                                m_Bill_Ext_Struct.ItemDiscSum += RowDisc;
                                m_Bill_Ext_Struct.ItemExtraSum += RowExtra;
                            }
                            double RowQTY = 0;
                            // Quantity and price come from the cells' Tag values and count only
                            // when the cell also shows non-empty text; otherwise they are 0.
                            if (dRow.Cells["Qty"].Value != null && (string)(dRow.Cells["Qty"].Value) != "" && dRow.Cells["Qty"].Tag != null)
                                RowQTY = (double)(dRow.Cells["Qty"].Tag);
                            double RowPrice = 0;
                            if (dRow.Cells["Price"].Value != null && (string)(dRow.Cells["Price"].Value) != "" && dRow.Cells["Price"].Tag != null)
                                RowPrice = (double)(dRow.Cells["Price"].Tag);
                            // A row's end total is abs(qty × price) + extra − discount + VAT, then
                            // negated for a return row: qty 2, price 10, extra 1, discount 3 and
                            // VAT 2.4 give 20.4, or -20.4 for a return.
                            double EndTotal = (Math.Abs(RowQTY * RowPrice) + RowExtra - RowDisc + RowVAT);
                            if (itemRowInfo.m_returnRow)
                            {
                                EndTotal *= -1;
                            }
                            if (m_ItemGrid.Columns.Contains("EndTotalPrice"))
                            {
                                dRow.Cells["EndTotalPrice"].Tag = EndTotal;
                                dRow.Cells["EndTotalPrice"].Value = StsticValue.GetPriceFormates(EndTotal);
                            }
                        }
                    }
                }
                TotalVATValue.Text = StsticValue.GetPriceFormates(m_Bill_Ext_Struct.VATSum);
                TotalItemDiscValue.Text = StsticValue.GetPriceFormates(m_Bill_Ext_Struct.ItemDiscSum);
                TotalItemExtraValue.Text = StsticValue.GetPriceFormates(m_Bill_Ext_Struct.ItemExtraSum);

            

            sumLabel.Text = StsticValue.GetPriceFormates(m_Bill_Ext_Struct.m_TotalItems);

            //Calc BillEnd Total
                m_Bill_Ext_Struct.m_BillEndTotal = Math.Round(m_Bill_Ext_Struct.m_TotalItems + m_Bill_Ext_Struct.m_ExtraVal + m_Bill_Ext_Struct.VATSum + m_Bill_Ext_Struct.ItemExtraSum - m_Bill_Ext_Struct.m_DiscaVal - m_Bill_Ext_Struct.ItemDiscSum, 2);

            totalLabel.Text = StsticValue.GetPriceFormates(m_Bill_Ext_Struct.m_BillEndTotal);
            WindowsInterface.Bill.SizeLabelFont(totalLabel);

        }

        #endregion

        #region GetSumBill
        /// <summary>
        /// Returns the signed sum of qty × price over material rows and splits it into normal and
        /// return parts through the ref arguments. Both parts are reset first, so the result is 0,
        /// 0, 0 when the user lacks m_ReadPrice or the grid has no Price column. Signs are kept: a
        /// normal row 2 × 10 and a return row -1 × 10 give 10, with 20 normal and -10 return.
        /// </summary>
        private double GetSumBill(ref double TotalNormalItems, ref double TotalReplaceItems)
        {
            double ret = 0.0; 
            TotalNormalItems = 0;
            TotalReplaceItems = 0;
            if (m_BillSec.m_ReadPrice)
            {

                if (m_ItemGrid.Columns.Contains("Price"))
                {
                    foreach (DataGridViewRow grdRow in m_ItemGrid.Rows)
                    {
                        if (grdRow.Cells["BarCodeCol"].Tag != null)
                        {
                            if (((ItemRowInfo)grdRow.Cells["BarCodeCol"].Tag).MatGUID != Guid.Empty)
                            {
                                double rowsum = 0.0;
                                double rowQty = 0;
                                if (grdRow.Cells["Qty"].Value != null && (string)(grdRow.Cells["Qty"].Value) != "" && grdRow.Cells["Qty"].Tag != null)
                                    rowQty = (double)(grdRow.Cells["Qty"].Tag);
                                double rowPrice = 0;
                                if (grdRow.Cells["Price"].Value != null && (string)(grdRow.Cells["Price"].Value) != "" && grdRow.Cells["Price"].Tag != null)
                                    rowPrice = (double)(grdRow.Cells["Price"].Tag);


                                rowsum = rowQty * rowPrice;
                                ret += rowsum;
                                if (((ItemRowInfo)grdRow.Cells["BarCodeCol"].Tag).m_returnRow)
                                    TotalReplaceItems += rowsum;
                                else
                                    TotalNormalItems += rowsum;
                            }

                        }
                    }
                }

            }
            return ret;
        }
        #endregion


        #region SetDefPrice
        /// <summary>
        /// Sets the default price of grid row index. The price type comes from the bill type,
        /// replaced by the POS options for sales or return types when that option is above 1. With
        /// the bigger-unit flag set, the customer's last price in the item's big unit is tried
        /// first; otherwise the price type is applied directly. Unless m_throwDataEnrolling is set,
        /// the row total, VAT and discount and then the bill totals are recomputed.
        /// </summary>
        private void SetDefPrice(int index)
        {
            if (m_ItemGrid.Columns.Contains("Price"))
            {
                WindowsInterface.BillTypeCard.PriceType DefPrice = (WindowsInterface.BillTypeCard.PriceType)(m_BillTypeRow["DefPrice"]);

                if (m_TypeName == "SalesBillType" && (int)m_POSoptions.m_DefPriceForSales > 1)
                    DefPrice = m_POSoptions.m_DefPriceForSales;
                if (m_TypeName == "ReturnBillType" && (int)m_POSoptions.m_DefPriceForReturn > 1)
                    DefPrice = m_POSoptions.m_DefPriceForReturn;

             
                WindowsInterface.BillTypeCard.PriceType PF = DefPrice;
                // Price types are bit flags, so the bigger-unit option is tested with a mask and
                // can be combined with another price kind.
                if (((int)DefPrice & (int)BillTypeCard.PriceType.spBiggerUnityPrice) != 0)
                {
                    PF = BillTypeCard.PriceType.spBiggerUnityPrice;
                    int custPrice = 0;
                    //Try to get Custumer Price.
                    ItemRowInfo itemRowInfo = ((ItemRowInfo)(m_ItemGrid.Rows[index].Cells["BarcodeCol"].Tag));
                    Guid matGUID = itemRowInfo.MatGUID;
                    int bigUnit = itemRowInfo.m_BigUnity;
                    // A zero m_BigUnity is replaced by 3 before the customer price lookup.
                    if (bigUnit == 0)
                        bigUnit = 3;
                    if (m_Bill_Ext_Struct.m_CustGUID != Guid.Empty)
                    {
                        double Total = 0.0;
                        double Disc = 0.0;
                        // The lookup uses the current time and the bill type's default currency
                        // and also returns the customer's discount through Disc.
                        Total = (double)(AccDataAccess.PricingData.GetCustLastPriceOfMaterial(matGUID, bigUnit, m_Bill_Ext_Struct.m_CustGUID, DateTime.Now, (Guid)(m_BillTypeRow["DefCurrGUID"]), out Disc));

                        // For returned bill types, and only when the option is on, the customer
                        // discount is taken off the price: last price 50 with discount 5 gives 45.
                        if ((int)(m_BillTypeRow["BillType"]) == (int)WindowsInterface.Bill.BillForm.BillType.Returned && DataAccess.OptionsData.GetBool("Bill_GetCustPriceWithDiscInReturnBill") == true)
                        {
                            Total = Total - Disc;
                        }

                        m_ItemGrid["Price", index].Value = StsticValue.GetPriceFormates(Total);
                        m_ItemGrid["Price", index].Tag = Total;
                        // A non-zero custPrice marks that the customer price was applied. The
                        // fallback below then runs when there is no customer or no customer price.
                        if (Total != 0)
                            custPrice = 2;
                    }
                    if (m_Bill_Ext_Struct.m_CustGUID == Guid.Empty ||custPrice == 0 )
                    {
                        //get the charge price.
                        PF = (BillTypeCard.PriceType)((int)DefPrice & ~(int)BillTypeCard.PriceType.spBiggerUnityPrice);

                        double dPrice = GetDoublePriceOfMaterial(index, PF);
                        m_ItemGrid["Price", index].Value = StsticValue.GetPriceFormates(dPrice);
                        m_ItemGrid["Price", index].Tag = dPrice;
                    }
                }
                else
                {
                    double dPrice = GetDoublePriceOfMaterial(index, PF);
                    // With the custom-price-first flag, a zero price for a known customer is
                    // retried with that flag cleared and the remaining price bits kept.
                    if (((int)PF & (int)BillTypeCard.PriceType.spCustomPriceFirst) != 0)
                    {
                        //Try to get Custumer Price.
                        if (m_Bill_Ext_Struct.m_CustGUID != Guid.Empty && dPrice == 0)
                        {
                            BillTypeCard.PriceType PF2 = (BillTypeCard.PriceType)((int)DefPrice & ~(int)BillTypeCard.PriceType.spCustomPriceFirst);
                            dPrice = GetDoublePriceOfMaterial(index, PF2);
                        }
                    }
                    m_ItemGrid["Price", index].Value = StsticValue.GetPriceFormates(dPrice);
                    m_ItemGrid["Price", index].Tag = dPrice;
                }
                // When m_throwDataEnrolling is true only the price cell is set; row total, VAT,
                // discount and bill totals are not refreshed here.
                if (m_throwDataEnrolling == false)
                {
                    DataGridViewRow grdRow = m_ItemGrid.Rows[index];
                    double RowQTY = GetQtyValueOfRow(grdRow);
                    double RowPrice = GetPriceValueOfRow(grdRow);
                    // The row total is qty × price; VAT is then recomputed as in ReCalcVATOfRow,
                    // but only when the user has m_ReadPrice.
                    grdRow.Cells["TotalPrice"].Value = StsticValue.GetPriceFormates(RowQTY * RowPrice);
                    grdRow.Cells["TotalPrice"].Tag = (RowQTY * RowPrice);
                    if (m_BillSec.m_ReadPrice)
                    {

                        if (m_ItemGrid.Columns.Contains("VAT"))
                        {
                            double RowVATRatio = GetVATRatioValueOfRow(grdRow);
                            double RowTotalVal = GetTotalValueOfRow(grdRow);
                            if (m_CalcVATAfterItemDiscAndExtraVal)
                            {
                                RowTotalVal = Math.Abs(RowTotalVal) + GetExtraValueOfRow(grdRow) - GetDiscValueOfRow(grdRow);
                            }
                            double RowVAT = RowTotalVal * RowVATRatio;
                            grdRow.Cells["VAT"].Tag = RowVAT;
                            grdRow.Cells["VAT"].Value = StsticValue.GetPriceFormates(RowVAT);
                        }
                    }


                    // The discount is recomputed from its ratio before CalcTotales, so the bill
                    // totals include the updated discount.
                    UpdateDiscValueOfDiscRatioOfRow(grdRow);



                    CalcTotales();
                }
            }
        }

        #endregion



        #region ReCalcTotalPrice
        /// <summary>
        /// Refreshes one row after its quantity or price changed: total price, then VAT (when the
        /// user has m_ReadPrice and a VAT column exists), then the bill totals. Without a Price
        /// column it does nothing. Unlike SetDefPrice, it does not recompute the row's discount
        /// from its ratio.
        /// </summary>
        private void ReCalcTotalPrice(int index)
        {
            if (m_ItemGrid.Columns.Contains("Price"))
            {
                DataGridViewRow grdRow = m_ItemGrid.Rows[index];
                double RowQTY = GetQtyValueOfRow(grdRow);
                double RowPrice = GetPriceValueOfRow(grdRow);
                grdRow.Cells["TotalPrice"].Value = StsticValue.GetPriceFormates(RowQTY * RowPrice);
                grdRow.Cells["TotalPrice"].Tag = (RowQTY * RowPrice);
                if (m_BillSec.m_ReadPrice)
                {
                    
                    if (m_ItemGrid.Columns.Contains("VAT"))
                    {
                        double RowVATRatio = GetVATRatioValueOfRow(grdRow);
                        double RowTotalVal = GetTotalValueOfRow(grdRow);
                        if (m_CalcVATAfterItemDiscAndExtraVal)
                        {
                            RowTotalVal = Math.Abs(RowTotalVal) + GetExtraValueOfRow(grdRow) - GetDiscValueOfRow(grdRow);
                        }
                        double RowVAT = RowTotalVal * RowVATRatio;
                        grdRow.Cells["VAT"].Tag = RowVAT;
                        grdRow.Cells["VAT"].Value = StsticValue.GetPriceFormates(RowVAT);
                    }
                }


                CalcTotales();
            }
        }

        #endregion

        #endregion
    }
}
