/*
 * Implements part of the point-of-sale bill form. It reads numeric values from item-grid rows,
 * resolves which sales or return bill type the form uses, checks and saves a bill, and maps
 * keyboard shortcuts to actions. Each row reader returns the double stored in a cell's Tag, and
 * only when the cell's displayed Value is non-empty, so the grid shows formatted text in Value and
 * keeps the raw number in Tag. m_BillTypeRow, which initBillTypesRow sets, is read later by
 * GetVATType, getLogNotes and the default cash account logic. Rows whose BarCodeCol Tag holds a
 * non-empty material GUID count as items, and m_NewRow is the row index where the next item is
 * entered.
 */
namespace POS {
    public partial class PosBill2 : ControlLibrary.BaseForm {
        /// <summary>
        /// Loads the TypeField rows whose TypeGUID equals this bill type's GUID and sorts them by
        /// Number ascending. The empty filter passed to Select keeps every row.
        /// </summary>
        private System.Data.DataRow[] getBillTypeColumnSortedList(System.Data.DataRow BillType) {
            return DataAccess.DbTools.GetRecByField("TypeField", "TypeGUID", (System.Guid)BillType["GUID"], "").Select("", "Number ASC");
        }

        private void ExtBtn_Click(object sender, System.EventArgs e) {
            // If no first-pay account is set yet, the bill type's default cash account is used so
            // the dialog opens with a value. SaveBill applies the same default before payment.
            if (m_Bill_Ext_Struct.m_FirstPayAccount == System.Guid.Empty) {
                m_Bill_Ext_Struct.m_FirstPayAccount = (System.Guid)m_BillTypeRow["DefCashAccGUID"];
            }
            // The dialog receives this form instance and is shown modally, so this handler waits
            // until it closes.
            WindowsInterface.Bill_Ext extForm = new WindowsInterface.Bill_Ext(this);
            extForm.ShowDialog();
        }

        private void custSearchEdt_TextChanged(object sender, System.EventArgs e) {
        }

        private void costCenterPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
        }

        private void custEdit_TextChanged(object sender, System.EventArgs e) {
            // Each of these change handlers only sets m_Changed, which marks the bill as edited.
            m_Changed = true;
        }

        private void storeEdit_OnChangeGUID(object sender, System.EventArgs e) {
            m_Changed = true;
        }

        private void custAccEdit_OnChangeGUID(object sender, System.EventArgs e) {
            m_Changed = true;
        }

        private void notesTextBox_TextChanged(object sender, System.EventArgs e) {
            m_Changed = true;
        }

        private void CostCenterEdit_OnChangeGUID(object sender, System.EventArgs e) {
            m_Changed = true;
        }

        private void currValTextBox_TextChanged(object sender, System.EventArgs e) {
            m_Changed = true;
        }

        private void setControlsPositionsForPosBill() {
        }

        private void floatEditBox2_TextChanged(object sender, System.EventArgs e) {
            m_Changed = true;
        }

        private void firstPayTextBox_TextChanged(object sender, System.EventArgs e) {
            m_Changed = true;
        }

        private void DiscountEditBox_TextChanged(object sender, System.EventArgs e) {
            m_Changed = true;
        }

        private void m_ItemGrid_CurrentCellChanged(object sender, System.EventArgs e) {
            // The button is disabled first so that every early return below leaves it off.
            ItemDetBtn.Enabled = false;
            if (m_ItemGrid.CurrentCell == null) {
                return;
            }
            object currentTag = m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex].Cells["BarCodeCol"].Tag;
            // A row whose barcode cell has no tag, or whose tag has an empty material GUID, is an
            // empty line. The info panel is cleared by passing an empty GUID.
            if (currentTag == null || ((WindowsInterface.ItemRowInfo)currentTag).MatGUID == System.Guid.Empty) {
                ShowInfo("BillMat", System.Guid.Empty);
                return;
            }
            int rowIndex = (sender as System.Windows.Forms.DataGridView).CurrentCell.RowIndex;
            WindowsInterface.ItemRowInfo rowInfo = (WindowsInterface.ItemRowInfo)m_ItemGrid.Rows[rowIndex].Cells["BarcodeCol"].Tag;
            ItemDetBtn.Enabled = true;
            ShowInfo("BillMat", ((WindowsInterface.ItemRowInfo)m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex].Cells["BarCodeCol"].Tag).MatGUID);
            // The caption depends on the row. A row already marked as returned offers to cancel
            // the replacement; any other item row offers to replace.
            if (rowInfo.m_returnRow) {
                ReturnItemBtn.Text = ControlLibrary.BaseForm.GetString("CancelReplace");
                return;
            }
            ReturnItemBtn.Text = ControlLibrary.BaseForm.GetString("Replace");
        }

        public string getLogNotes() {
            // Builds the log text from the bill type name, the localized "Number" word and a
            // literal 0 (for example "<type name> <Number>: 0"), whatever the bill's real number
            // is.
            return (string)m_BillTypeRow["Name"] + " " + ControlLibrary.BaseForm.GetString("Number") + ": 0";
        }

        private void firstPayTextBox_ManualValueChanged(object sender, System.EventArgs eventArgs) {
        }

        public System.Guid getCurrentBillGUID() {
            return m_CurBillGUID;
        }

        public System.Guid getCurrentCurrencySelected() {
            return m_CurrncyGUID;
        }

        public System.DateTime getCurrentDateSelected() {
            // Returns the clock time at the moment of the call, not a stored date. SaveBill's date
            // check also uses DateTime.Now.
            return System.DateTime.Now;
        }

        public System.Data.DataRow getCurrentBillTypeRow() {
            return m_BillTypeRow;
        }

        private void Bill_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
        }

        private void PaymentTermsMenuItem_Click(object sender, System.EventArgs e) {
            WindowsInterface.Bill_PaymentTerms termsForm = new WindowsInterface.Bill_PaymentTerms(this);
            termsForm.ShowDialog();
        }

        private void Bill_Shown(object sender, System.EventArgs e) {
        }

        private double GetQtyValueOfRow(System.Windows.Forms.DataGridViewRow r) {
            // Every row reader below follows the same rule. Value must be null, DBNull or a
            // string, because the cast throws on any other type. The number is unboxed from Tag as
            // a double. An empty text or a missing Tag reads as 0.
            if (r.Cells["Qty"].Value != null && System.DBNull.Value != r.Cells["Qty"].Value && "" != (string)r.Cells["Qty"].Value && r.Cells["Qty"].Tag != null) {
                return (double)r.Cells["Qty"].Tag;
            }
            return 0d;
        }

        private double GetBonusValueOfRow(System.Windows.Forms.DataGridViewRow r) {
            // When the grid has no Bonus column, the reader returns 0 without touching the row's
            // cells.
            if (!m_ItemGrid.Columns.Contains("Bonus")) {
                return 0d;
            }
            if (r.Cells["Bonus"].Value != null && System.DBNull.Value != r.Cells["Bonus"].Value && "" != (string)r.Cells["Bonus"].Value && r.Cells["Bonus"].Tag != null) {
                return (double)r.Cells["Bonus"].Tag;
            }
            return 0d;
        }

        private double GetPriceValueOfRow(System.Windows.Forms.DataGridViewRow r) {
            if (r.Cells["Price"].Value != null && System.DBNull.Value != r.Cells["Price"].Value && "" != (string)r.Cells["Price"].Value && r.Cells["Price"].Tag != null) {
                return (double)r.Cells["Price"].Tag;
            }
            return 0d;
        }

        private double GetTotalValueOfRow(System.Windows.Forms.DataGridViewRow r) {
            if (r.Cells["TotalPrice"].Value != null && System.DBNull.Value != r.Cells["TotalPrice"].Value && "" != (string)r.Cells["TotalPrice"].Value && r.Cells["TotalPrice"].Tag != null) {
                return (double)r.Cells["TotalPrice"].Tag;
            }
            return 0d;
        }

        private double GetDiscRatioOfRow(System.Windows.Forms.DataGridViewRow r) {
            // Checking the column first means a grid without a DiscRatio column yields 0 instead
            // of failing on the cell lookup.
            if (m_ItemGrid.Columns.Contains("DiscRatio") && r.Cells["DiscRatio"].Value != null && System.DBNull.Value != r.Cells["DiscRatio"].Value && "" != (string)r.Cells["DiscRatio"].Value && r.Cells["DiscRatio"].Tag != null) {
                return (double)r.Cells["DiscRatio"].Tag;
            }
            return 0d;
        }

        private double GetDiscValueOfRow(System.Windows.Forms.DataGridViewRow r) {
            // A discount value stored in the row takes priority over any discount ratio.
            if (m_ItemGrid.Columns.Contains("DiscValue") && r.Cells["DiscValue"].Value != null && System.DBNull.Value != r.Cells["DiscValue"].Value && "" != (string)r.Cells["DiscValue"].Value && r.Cells["DiscValue"].Tag != null) {
                return (double)r.Cells["DiscValue"].Tag;
            }
            // When no value is stored, the discount is derived from the row total times the ratio,
            // used exactly as stored. For example, a total tag of 200 and a ratio tag of 0.05 give
            // 10. A row with neither value nor ratio gives 0.
            if (m_ItemGrid.Columns.Contains("DiscRatio") && r.Cells["DiscRatio"].Value != null && System.DBNull.Value != r.Cells["DiscRatio"].Value && "" != (string)r.Cells["DiscRatio"].Value && r.Cells["DiscRatio"].Tag != null) {
                double total = GetTotalValueOfRow(r);
                double ratio = GetDiscRatioOfRow(r);
                return total * ratio;
            }
            return 0d;
        }

        private double GetExtraRatioOfRow(System.Windows.Forms.DataGridViewRow r) {
            if (m_ItemGrid.Columns.Contains("ExtraRatio") && r.Cells["ExtraRatio"].Value != null && System.DBNull.Value != r.Cells["ExtraRatio"].Value && "" != (string)r.Cells["ExtraRatio"].Value && r.Cells["ExtraRatio"].Tag != null) {
                return (double)r.Cells["ExtraRatio"].Tag;
            }
            return 0d;
        }

        private double GetExtraValueOfRow(System.Windows.Forms.DataGridViewRow r) {
            // A stored extra value takes priority, the same way the discount value does.
            if (m_ItemGrid.Columns.Contains("ExtraValue") && r.Cells["ExtraValue"].Value != null && System.DBNull.Value != r.Cells["ExtraValue"].Value && "" != (string)r.Cells["ExtraValue"].Value && r.Cells["ExtraValue"].Tag != null) {
                return (double)r.Cells["ExtraValue"].Tag;
            }
            // When no value is stored, the extra is the total times the extra ratio. For example,
            // a total of 80 and a ratio of 0.1 give 8.
            if (m_ItemGrid.Columns.Contains("ExtraRatio") && r.Cells["ExtraRatio"].Value != null && System.DBNull.Value != r.Cells["ExtraRatio"].Value && "" != (string)r.Cells["ExtraRatio"].Value && r.Cells["ExtraRatio"].Tag != null) {
                double total = GetTotalValueOfRow(r);
                double ratio = GetExtraRatioOfRow(r);
                return total * ratio;
            }
            return 0d;
        }

        private double GetVATRatioValueOfRow(System.Windows.Forms.DataGridViewRow r) {
            if (m_ItemGrid.Columns.Contains("VATRatio") && r.Cells["VATRatio"].Value != null && System.DBNull.Value != r.Cells["VATRatio"].Value && "" != (string)r.Cells["VATRatio"].Value && r.Cells["VATRatio"].Tag != null) {
                return (double)r.Cells["VATRatio"].Tag;
            }
            return 0d;
        }

        private double GetVATValueOfRow(System.Windows.Forms.DataGridViewRow r) {
            if (m_ItemGrid.Columns.Contains("VAT") && r.Cells["VAT"].Value != null && System.DBNull.Value != r.Cells["VAT"].Value && "" != (string)r.Cells["VAT"].Value && r.Cells["VAT"].Tag != null) {
                return (double)r.Cells["VAT"].Tag;
            }
            return 0d;
        }

        private int GetVATType() {
            // The cast requires the VATSystem column to hold a boxed int.
            return (int)m_BillTypeRow["VATSystem"];
        }

        private void totalLabel_TextChanged(object sender, System.EventArgs e) {
        }

        public bool initBillTypesRow(string typeName) {
            m_TypeName = typeName;
            // Single quotes are doubled so that a name containing an apostrophe stays a valid
            // DataTable filter literal. A null name becomes the filter Name= '', which matches
            // only an empty Name.
            string filterName = typeName == null ? null : typeName.Replace("'", "''");
            System.Data.DataRow[] configRows = s_POSConfigTbl.Select("Name= '" + filterName + "'");
            if (configRows != null && configRows.Length != 0) {
                // The config Value must be GUID text, because Guid.Parse throws on any other
                // format.
                System.Guid billTypeGuid = System.Guid.Parse((string)configRows[0]["Value"]);
                System.Data.DataSet billTypeSet = DataAccess.DbTools.GetRec("vwBillType", billTypeGuid);
                // If the view has no record for that GUID, m_BillTypeRow keeps whatever it held
                // before this call.
                if (billTypeSet.Tables.Count > 0 && billTypeSet.Tables[0].Rows.Count > 0) {
                    m_BillTypeRow = billTypeSet.Tables[0].Rows[0];
                }
            } else {
                // With no config entry, the fallback needs exactly two rows: the first is used as
                // the sales type and the second as the return type. Any other typeName leaves
                // m_BillTypeRow unchanged.
                System.Data.DataTable billTypes = AccDataAccess.BillTypeData.GetFirstSalesAndReturnBillTypeForPOS();
                if (billTypes.Rows.Count == 2) {
                    if (typeName == "SalesBillType") {
                        m_BillTypeRow = billTypes.Rows[0];
                    }
                    if (typeName == "ReturnBillType") {
                        m_BillTypeRow = billTypes.Rows[1];
                    }
                } else {
                    // Zero, one, or more than two fallback rows all lead here: the user is told to
                    // set default bill types and initialization fails.
                    System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("PlsSetDefaultSalesAndReturnBillForUser"), ControlLibrary.BaseForm.GetString("Application"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return false;
                }
            }
            // An empty DefStoreGUID means the bill type has no default store.
            m_StoreGUID = (System.Guid)m_BillTypeRow["DefStoreGUID"];
            if (m_StoreGUID == System.Guid.Empty) {
                System.Data.DataTable stores = AccDataAccess.StoreData.GetFirstStore();
                if (stores.Rows.Count > 0) {
                    m_StoreGUID = (System.Guid)stores.Rows[0]["GUID"];
                    // The fallback store is written back into the in-memory row, so later reads of
                    // DefStoreGUID return the same store.
                    m_BillTypeRow["DefStoreGUID"] = m_StoreGUID;
                } else {
                    System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("PlsSetDefaultStoreInSalesAndReturnType"), ControlLibrary.BaseForm.GetString("Application"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    // With no store at all, the method returns false after the message even though
                    // m_BillTypeRow is already set.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Resolves the return bill type the same way initBillTypesRow does for "ReturnBillType".
        /// It only returns the row and does not change m_BillTypeRow, m_TypeName or m_StoreGUID.
        /// </summary>
        public System.Data.DataRow GetReplaceBillTypesRow() {
            System.Data.DataRow replaceRow = null;
            string typeName = "ReturnBillType";
            System.Data.DataRow[] configRows = s_POSConfigTbl.Select("Name= '" + typeName + "'");
            if (configRows != null && configRows.Length != 0) {
                System.Guid billTypeGuid = System.Guid.Parse((string)configRows[0]["Value"]);
                System.Data.DataSet billTypeSet = DataAccess.DbTools.GetRec("vwBillType", billTypeGuid);
                if (billTypeSet.Tables.Count > 0 && billTypeSet.Tables[0].Rows.Count > 0) {
                    replaceRow = billTypeSet.Tables[0].Rows[0];
                }
            } else {
                System.Data.DataTable billTypes = AccDataAccess.BillTypeData.GetFirstSalesAndReturnBillTypeForPOS();
                if (billTypes.Rows.Count == 2) {
                    // typeName is fixed to "ReturnBillType", so this always picks the second
                    // fallback row.
                    if (typeName == "ReturnBillType") {
                        replaceRow = billTypes.Rows[1];
                    }
                } else {
                    System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("PlsSetDefaultSalesAndReturnBillForUser"), ControlLibrary.BaseForm.GetString("Application"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    // null is returned both here and when the configured GUID has no record, so
                    // callers must handle null.
                    return null;
                }
            }
            return replaceRow;
        }

        private void SaveButton_Click(object sender, System.EventArgs e) {
            SaveBill();
        }

        /// <summary>
        /// Counts only rows that carry a material, skipping empty and placeholder rows. For any
        /// grid this equals GetReplaceItemsCount plus GetNoReplaceItemsCount.
        /// </summary>
        private int GetItemsCount() {
            int count = 0;
            foreach (System.Windows.Forms.DataGridViewRow row in m_ItemGrid.Rows) {
                if (row.Cells["BarCodeCol"].Tag != null && !(((WindowsInterface.ItemRowInfo)row.Cells["BarCodeCol"].Tag).MatGUID == System.Guid.Empty)) {
                    count++;
                }
            }
            return count;
        }

        private bool IsHasZeroQty() {
            // lineNumber counts every grid row from 1, including empty ones, so the reported line
            // matches the row's position on screen.
            int lineNumber = 0;
            foreach (System.Windows.Forms.DataGridViewRow row in m_ItemGrid.Rows) {
                lineNumber++;
                // A quantity strictly between -0.001 and 0.001 counts as zero, for example 0.0004
                // or -0.0009. Only the first such row is reported before the method returns true.
                if (row.Cells["BarCodeCol"].Tag != null && !(((WindowsInterface.ItemRowInfo)row.Cells["BarCodeCol"].Tag).MatGUID == System.Guid.Empty) && GetQtyValueOfRow(row) > -0.001 && GetQtyValueOfRow(row) < 0.001) {
                    string message = ControlLibrary.BaseForm.GetString("CantApplyZeroQty");
                    message = message + System.Environment.NewLine + ControlLibrary.BaseForm.GetString("Material") + ":" + (string)row.Cells["BarCodeCol"].Value;
                    message += System.Environment.NewLine;
                    message = message + System.Environment.NewLine + ControlLibrary.BaseForm.GetString("InLine") + ":" + lineNumber.ToString();
                    message += System.Environment.NewLine;
                    System.Windows.Forms.MessageBox.Show(message, ControlLibrary.BaseForm.GetString("Application"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign);
                    return true;
                }
            }
            return false;
        }

        private int GetReplaceItemsCount() {
            int count = 0;
            foreach (System.Windows.Forms.DataGridViewRow row in m_ItemGrid.Rows) {
                // Counts material rows flagged as returned (replacement rows).
                if (row.Cells["BarCodeCol"].Tag != null && !(((WindowsInterface.ItemRowInfo)row.Cells["BarCodeCol"].Tag).MatGUID == System.Guid.Empty) && ((WindowsInterface.ItemRowInfo)row.Cells["BarCodeCol"].Tag).m_returnRow) {
                    count++;
                }
            }
            return count;
        }

        private int GetNoReplaceItemsCount() {
            int count = 0;
            foreach (System.Windows.Forms.DataGridViewRow row in m_ItemGrid.Rows) {
                // Counts material rows that are not flagged as returned, i.e. the active sale
                // lines.
                if (row.Cells["BarCodeCol"].Tag != null && !(((WindowsInterface.ItemRowInfo)row.Cells["BarCodeCol"].Tag).MatGUID == System.Guid.Empty) && !((WindowsInterface.ItemRowInfo)row.Cells["BarCodeCol"].Tag).m_returnRow) {
                    count++;
                }
            }
            return count;
        }

        private void SaveBill() {
            // The checks run in this order. Each failing check ends the save before a number is
            // assigned or the payment dialog opens, and several of them stop without any message.
            if (m_thisForEinvReceipt && !canInsertEReciept) {
                System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("ERecieptConfigNotCompleted"), ControlLibrary.BaseForm.GetString("Application"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign);
                return;
            }
            if (!checkDate(System.DateTime.Now)) {
                return;
            }
            if (IsHasZeroQty()) {
                return;
            }
            // A bill made only of replacement rows is refused; at least one active item must
            // remain.
            if (GetNoReplaceItemsCount() == 0) {
                System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("MustHasActiveItem"), ControlLibrary.BaseForm.GetString("Application"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign);
                return;
            }
            if (!CheckIItemDet()) {
                return;
            }
            // A zero total is accepted only when at least one row is a replacement.
            if (m_Bill_Ext_Struct.m_TotalItems == 0d && GetReplaceItemsCount() == 0) {
                return;
            }
            if (GetItemsCount() == 0) {
                return;
            }
            // A negative total needs both AllowReplace and AllowPayToCustWhenReplace. If either is
            // off, the save stops without a message.
            if (m_Bill_Ext_Struct.m_TotalItems < 0d) {
                if (!m_POSoptions.AllowReplace || !m_POSoptions.AllowPayToCustWhenReplace) {
                    return;
                }
            }
            // A form opened with the return bill type never saves a total of zero or less.
            if (m_Bill_Ext_Struct.m_TotalItems <= 0d && m_TypeName == "ReturnBillType") {
                return;
            }
            if (!CheckInsert_BeforPay()) {
                return;
            }
            if (!CheckNoPriceItem()) {
                return;
            }
            // Depending on two options, the drawer can open here before payment, again after the
            // insert, or both.
            if (m_POSoptions.m_OpenCashDrawerOnPay) {
                openCashDrawer(m_POSoptions.m_PrinterName);
            }
            // Merging can change the grid's rows, so the zero-quantity check runs again on the
            // result before payment.
            if (m_POSoptions.AssemblageMaterialWhenEndBill) {
                AssemblageSameItems();
                if (IsHasZeroQty()) {
                    return;
                }
            }
            // This is the same first-pay default that ExtBtn_Click applies, so payment always
            // starts with an account if the bill type has one.
            if (m_Bill_Ext_Struct.m_FirstPayAccount == System.Guid.Empty) {
                m_Bill_Ext_Struct.m_FirstPayAccount = (System.Guid)m_BillTypeRow["DefCashAccGUID"];
            }
            Payment paymentForm = new Payment(this);
            if (paymentForm.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                if (!paymentForm.PreviewOnly) {
                    // The new number is fetched right before the insert and only on a real save,
                    // so previews and cancelled dialogs use no number.
                    CurrentNumber = DataAccess.DbTools.GetNewNum(DataTable, Where);
                    m_LastInsertedBill = DoInsert();
                    // An empty GUID from DoInsert means nothing was stored. The form keeps its
                    // items and skips printing, reset and close.
                    if (m_LastInsertedBill == System.Guid.Empty) {
                        return;
                    }
                    if (m_POSoptions.m_OpenCashDrawerWhenCloseBill) {
                        openCashDrawer(m_POSoptions.m_PrinterName);
                    }
                    if (paymentForm.printAfterSaveSave) {
                        PrintBill(false);
                    }
                    // The form is reset after each save. A form that is not the main form closes
                    // instead of staying open for the next bill.
                    DoNew();
                    if (!isMainForm) {
                        base.Close();
                    }
                } else {
                    // A preview prints with true and leaves the bill unsaved and still on screen.
                    PrintBill(true);
                }
                // This step runs after both a save and a preview whenever UUID is visible, but
                // never after the dialog is cancelled.
                if (UUID.Visible) {
                    WindowsInterface.Tools.EG_Receipt.EGReceipt_Sending sendingForm = new WindowsInterface.Tools.EG_Receipt.EGReceipt_Sending();
                    sendingForm.ShowDialog();
                }
            }
        }

        private void PosBill_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (e.KeyCode == System.Windows.Forms.Keys.Return) {
                // Return processes the item at m_NewRow with m_throwDataEnrolling lowered for the
                // call and raised again afterward. It then clears the typed text that
                // PosBill_KeyPress builds up.
                m_throwDataEnrolling = false;
                m_DetailGrid_ProcessMaterial(m_ItemGrid, 0, m_NewRow);
                m_throwDataEnrolling = true;
                AddItemLabel.Text = "";
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F2) {
                // If m_NewRow is past the last row, a row is added first so the search has a cell
                // at column 0 to fill. SearchMat does the same.
                if (m_NewRow > m_ItemGrid.Rows.Count - 1) {
                    m_ItemGrid.Rows.Add(1);
                }
                SearchMaterial("", m_NewRow, m_ItemGrid[0, m_NewRow]);
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F4) {
                SearchCustomer();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F5) {
                EasyAddCustomer();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F6) {
                ShowCashBalance();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F7) {
                Pricing();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F8 && m_POSoptions.m_CanPrintBeforCloseBill) {
                PrintBill(false);
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F9) {
                if (m_POSoptions.m_CanOpenMultiBills) {
                    openNewBill();
                } else {
                    System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("YouCantOpenMyltiInvoice"), ControlLibrary.BaseForm.GetString("Application"));
                }
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F10) {
                openNewReturn();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F11) {
                // F11 needs this user's permission on the button or another user's approval for
                // CanMoveCashToMainCash. If neither is given, the handler returns before the
                // e.Handled line runs.
                if (!ZeeroCashBtn.m_HavePermision && !GetPermitionFromOtherUser("CanMoveCashToMainCash")) {
                    return;
                }
                ZeeroCash();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F12) {
                SaveBill();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F1 && m_POSoptions.m_CanOpenCashDrawerBeforCloseBill) {
                openCashDrawer(m_POSoptions.m_PrinterName);
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Delete) {
                if (m_POSoptions.m_CanDeleteItem) {
                    cancelItem();
                } else {
                    System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("YouCantDeleteItemMustReturn"), ControlLibrary.BaseForm.GetString("Application"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign);
                }
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Escape) {
                if (m_POSoptions.m_CanCancelBillBeforSave) {
                    CancelBill();
                } else {
                    System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("YouCantCancelInvoiceBeforSave"), ControlLibrary.BaseForm.GetString("Application"));
                }
            }
            // Up and Down move the current cell within column 0 and stop at the first and last
            // rows.
            if (e.KeyCode == System.Windows.Forms.Keys.Up && m_ItemGrid.CurrentCell != null && m_ItemGrid.CurrentCell.RowIndex > 0) {
                m_ItemGrid.CurrentCell = m_ItemGrid[0, m_ItemGrid.CurrentCell.RowIndex - 1];
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Down && m_ItemGrid.CurrentCell != null && m_ItemGrid.CurrentCell.RowIndex < m_ItemGrid.Rows.Count - 1) {
                m_ItemGrid.CurrentCell = m_ItemGrid[0, m_ItemGrid.CurrentCell.RowIndex + 1];
            }
            // Right calls decreaseQty, which makes the quantity larger in magnitude. Left calls
            // increaseQty, which makes it smaller.
            if (e.KeyCode == System.Windows.Forms.Keys.Right) {
                decreaseQty();
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Left) {
                increaseQty();
            }
            // Every key, matched or not, is marked handled. KeyPress still fires afterward because
            // SuppressKeyPress is not set.
            e.Handled = true;
        }

        /// <summary>
        /// The magnitude never drops below 1: 3 becomes 2, while 1 stays 1, and -3 becomes -2 while
        /// -1 stays -1. Detail quantities and totals are refreshed even when nothing changed.
        /// </summary>
        private void increaseQty() {
            // Nothing happens unless the current row's first cell has a tag, meaning it holds an
            // item. Value receives the formatted text and Tag the raw double, as the row readers
            // expect.
            if (m_ItemGrid.CurrentCell != null && m_ItemGrid[0, m_ItemGrid.CurrentCell.RowIndex].Tag != null) {
                System.Windows.Forms.DataGridViewRow row = m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex];
                double qty = GetQtyValueOfRow(row);
                if (qty >= 0d) {
                    if (qty > 1d) {
                        row.Cells["Qty"].Value = DataAccess.StsticValue.GetQtyFormates(qty - 1d);
                        row.Cells["Qty"].Tag = qty - 1d;
                    }
                } else if (qty < -1d) {
                    row.Cells["Qty"].Value = DataAccess.StsticValue.GetQtyFormates(qty + 1d);
                    row.Cells["Qty"].Tag = qty + 1d;
                }
                // The row's detail quantities are updated before its values are recalculated.
                UpdateDetQtyWhenUpdateRowQty(m_ItemGrid.CurrentCell.RowIndex);
                ReCalcRowValues(m_ItemGrid.CurrentCell.RowIndex);
            }
        }

        private void decreaseQty() {
            // Moves the quantity one step away from zero: 0 becomes 1, 2 becomes 3, and -2 becomes
            // -3. The same row checks and refresh calls as increaseQty apply.
            if (m_ItemGrid.CurrentCell != null && m_ItemGrid[0, m_ItemGrid.CurrentCell.RowIndex].Tag != null) {
                System.Windows.Forms.DataGridViewRow row = m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex];
                double qty = GetQtyValueOfRow(row);
                if (qty >= 0d) {
                    row.Cells["Qty"].Value = DataAccess.StsticValue.GetQtyFormates(qty + 1d);
                    row.Cells["Qty"].Tag = qty + 1d;
                } else {
                    row.Cells["Qty"].Value = DataAccess.StsticValue.GetQtyFormates(qty - 1d);
                    row.Cells["Qty"].Tag = qty - 1d;
                }
                UpdateDetQtyWhenUpdateRowQty(m_ItemGrid.CurrentCell.RowIndex);
                ReCalcRowValues(m_ItemGrid.CurrentCell.RowIndex);
            }
        }

        private void CancelBill() {
            // The default button is No, so pressing Enter on this prompt keeps the bill.
            if (System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("DoYouWantToCancelThisBill"), ControlLibrary.BaseForm.GetString("Application"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2, System.Windows.Forms.MessageBoxOptions.RightAlign) == System.Windows.Forms.DialogResult.Yes) {
                DoNew();
            }
        }

        private void PosBill_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            // Builds AddItemLabel from typed characters. Escape (27) is ignored and backspace (8)
            // removes the last character. Carriage return is not appended because
            // PosBill_KeyDown's Return branch consumes and clears the text.
            if (e.KeyChar == 27) {
                return;
            }
            if (e.KeyChar == 8) {
                if (AddItemLabel.Text.Length > 0) {
                    AddItemLabel.Text = AddItemLabel.Text.Substring(0, AddItemLabel.Text.Length - 1);
                }
                return;
            }
            if (e.KeyChar != '\r') {
                AddItemLabel.Text += e.KeyChar.ToString();
            }
        }

        private void SearchMatBtn_Click(object sender, System.EventArgs e) {
            SearchMat();
        }

        private void SearchMat() {
            // A row is added at m_NewRow when needed. The grid is reformatted only when the search
            // reports success.
            if (m_NewRow > m_ItemGrid.Rows.Count - 1) {
                m_ItemGrid.Rows.Add(1);
            }
            if (SearchMaterial("", m_NewRow, m_ItemGrid[0, m_NewRow])) {
                FormateItemGridView();
            }
        }

        private void cancelItemBtn_Click(object sender, System.EventArgs e) {
            if (m_POSoptions.m_CanDeleteItem) {
                cancelItem();
                return;
            }
            System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("YouCantDeleteItemMustReturn"), ControlLibrary.BaseForm.GetString("Application"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign);
        }

        private void cancelItem() {
            if (m_ItemGrid.CurrentCell == null) {
                return;
            }
            int rowIndex = m_ItemGrid.CurrentCell.RowIndex;
            // Removes whichever row is current, including an empty one.
            if (rowIndex >= 0) {
                m_ItemGrid.Rows.RemoveAt(rowIndex);
                if (m_NewRow > 0) {
                    m_NewRow--;
                }
                // The decrement above is replaced by this recount, so m_NewRow ends up equal to
                // the number of remaining item rows. Totals are recomputed after the removal.
                ReCalcNewRowIndex();
                CalcTotales();
            }
        }

        private void ReCalcNewRowIndex() {
            // Sets m_NewRow to the number of material rows. For example, three items give 3,
            // pointing just past them when they fill the top rows. An empty grid gives 0.
            int lastItemIndex = -1;
            foreach (System.Windows.Forms.DataGridViewRow row in m_ItemGrid.Rows) {
                if (row.Cells["BarCodeCol"].Tag != null && !(((WindowsInterface.ItemRowInfo)row.Cells["BarCodeCol"].Tag).MatGUID == System.Guid.Empty)) {
                    lastItemIndex++;
                }
            }
            m_NewRow = lastItemIndex + 1;
        }

        private void timer1_Tick(object sender, System.EventArgs e) {
            // Shows the abbreviated day name, the date, and the 12-hour time with an AM/PM
            // designator, refreshed on each timer tick.
            dateTimeLabel.Text = System.DateTime.Now.ToString("ddd dd/MM/yyyy hh:mm:ss tt");
        }

        private void CancelBtn_Click(object sender, System.EventArgs e) {
            if (m_POSoptions.m_CanCancelBillBeforSave) {
                CancelBill();
                return;
            }
            System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("YouCantCancelInvoiceBeforSave"), ControlLibrary.BaseForm.GetString("Application"));
        }

        private void OpenDrawerBtn_Click(object sender, System.EventArgs e) {
            // Without the option, the button does nothing and shows no message. The F1 shortcut
            // checks the same option.
            if (!m_POSoptions.m_CanOpenCashDrawerBeforCloseBill) {
                return;
            }
            string printerName = m_POSoptions.m_PrinterName;
            openCashDrawer(printerName);
        }
    }
}
