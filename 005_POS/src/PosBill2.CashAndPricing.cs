/*
 * Runs the cash and pricing actions of a point-of-sale bill form: opening the cash drawer,
 * confirming close, adding a customer, showing the cash balance, opening further bill or return
 * windows, repricing and merging item rows, warning about unpriced items, filling the info panel
 * for a material, and moving cash or changing a row's quantity. Item rows share one layout: the
 * BarCodeCol cell's Tag holds an ItemRowInfo, and each numeric cell keeps its formatted text in
 * Value and its raw number in Tag. Flags in m_POSoptions switch most actions on or off. Every
 * routine that changes row values finishes by calling CalcTotales so the bill totals stay in step
 * with the grid.
 */
using System;
using WindowsInterface;
using DataAccess;
using System.Windows.Forms;
using AccDataAccess;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using ControlLibrary;
using POS.Properties;
using System.Runtime.InteropServices;
using static WindowsInterface.Bill;
using System.Linq;

namespace POS
{
    public partial class PosBill2 : BaseForm
    {
        /// <summary>
        /// Sends a fixed five-byte command straight to the named printer. The bytes are copied into
        /// a CoTaskMem block because RawPrinterHelper.SendBytesToPrinter takes an unmanaged pointer
        /// and a length. The block is freed once the send returns.
        /// </summary>
        private void openCashDrawer(string printerName)
        {
            byte[] printLogo = new byte[] { 27, 112, 48, 55, 121 };
            IntPtr pBytes = new IntPtr(0);
            pBytes = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(5);
            System.Runtime.InteropServices.Marshal.Copy(printLogo, 0, pBytes, 5);
            RawPrinterHelper.SendBytesToPrinter(printerName, pBytes, 5);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pBytes);
        }
        /// <summary>
        /// Saves the form's dimensions on every close, whether or not this is the main form, once
        /// closing can no longer be cancelled.
        /// </summary>
        private void PosBill_FormClosed(object sender, FormClosedEventArgs e)
        {           
            SaveDimensions();
        }
        /// <summary>
        /// Asks before closing. The main form asks whether to exit the program, and the other bill
        /// windows ask whether to close the bill. Answering No sets e.Cancel so the form stays
        /// open.
        /// </summary>
        private void PosBill_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isMainForm)
            {
                if (MessageBox.Show(GetString("ExitFromProgram"),
                    GetString("Application"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)
                     == DialogResult.No)
                {
                    // Returning here skips CashingData.SaveDimintions, so dimensions are only
                    // saved when the exit is confirmed.
                    e.Cancel = true;
                    return;
                }
                CashingData.SaveDimintions();
            }
            else
            {
                if (MessageBox.Show(GetString("DoYouWantToCloseBill"),
                     GetString("Application"),
                      MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)
                        == DialogResult.No)
                {
                    e.Cancel = true;
                }

            }
        }

        /// <summary>
        /// Adding a customer and selecting one both open the same quick-add customer dialog.
        /// </summary>
        private void AddCustomer_Click(object sender, EventArgs e)
        {
            EasyAddCustomer();
        }
        /// <summary>
        /// Opens the quick-add customer dialog with the POS options that control parent account,
        /// Latin name, phone-as-name and phone checks. On OK the new customer's GUID becomes the
        /// bill's customer, which is what RePriceBill checks when it looks up last prices, and the
        /// label shows the new name. On Cancel the current customer stays as it is.
        /// </summary>
        private void EasyAddCustomer()
        {
            WindowsInterface.Cards.EasyAddCust f = new WindowsInterface.Cards.EasyAddCust(m_POSoptions.m_CustomerParentAccount, 
                m_POSoptions.m_MustCustLatinName, m_POSoptions.m_UsePhone1AsCustomerName, m_POSoptions.m_VerifyPhoneNumbeer,
                m_POSoptions.m_PhoneNumberLength);
            if (f.ShowDialog() == DialogResult.OK)
            {
                m_Bill_Ext_Struct.m_CustGUID = f.m_InsertedGUID;
                Custlabel.Text = f.m_InsertedName;
            }
        }
        private void SelectCust_Click(object sender, EventArgs e)
        {
            EasyAddCustomer();
        }
        private void CashBalance_Click(object sender, EventArgs e)
        {
            ShowCashBalance();
        }
        /// <summary>
        /// Shows the balance of the cash account in the current currency. When the option is off,
        /// or no account row comes back, nothing is shown.
        /// </summary>
        private void ShowCashBalance()
        {
            if (!m_POSoptions.m_CanShowCashBalance)
            {
                return;
            }
            string info = "";
            DataRow balRow = AccDataAccess.AccountData.GetAccInfoWithBalance(
                m_CashAccGUID, m_CurrncyGUID);

            if (balRow != null)
            {
                // Balance is debit minus credit, so a debit sum of 500 and a credit sum of 120
                // shows 380. A balance in credit shows as a negative number.
                double debit = (double)balRow["SumDebit"];
                double credit = (double)balRow["sumCredit"];
                info = StsticValue.GetPriceFormates(debit - credit);
               MessageBox.Show(GetString("Balance")+"\r" +
                    info + "\r",
                  GetString("Application"), MessageBoxButtons.OK,
                     MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1,
                     MessageBoxOptions.RightAlign);
            }
        }
        
        /// <summary>
        /// Refreshes the clock label on each tick as a short weekday name, day/month/year, and a
        /// 12-hour time with seconds and an AM/PM marker.
        /// </summary>
        private void timer1_Tick_1(object sender, EventArgs e)
        {
            dateTimeLabel.Text = DateTime.Now.ToString("ddd dd/MM/yyyy hh:mm:ss tt");

        }
        /// <summary>
        /// When multiple bills are not allowed, the user gets a message. openNewReturn, by
        /// contrast, just returns without a word when returns are disabled.
        /// </summary>
        private void newBillBtn_Click(object sender, EventArgs e)
        {
            if (m_POSoptions.m_CanOpenMultiBills)
            {
                openNewBill();
            }
            else
            {
                MessageBox.Show(GetString("YouCantOpenMyltiInvoice"),
                    GetString("Application"));
            }
        }
        private void newReturnBtn_Click(object sender, EventArgs e)
        {
            openNewReturn();
        }
        /// <summary>
        /// Each new bill opens as a separate, modeless PosBill2 window, so several bills can be
        /// open at once.
        /// </summary>
        private void openNewBill()
        {
            PosBill2 frm = new PosBill2("SalesBillType", false);
            frm.Show();

        }
        private void openNewReturn()
        {
            if (!m_POSoptions.m_CanReturnInvoice)
            {
                return;
            }
            PosBill2 frm = new PosBill2("ReturnBillType", false);
            frm.Show();

        }
        private void PricingBtn_Click(object sender, EventArgs e)
        {
            Pricing();
        }
        /// <summary>
        /// Opens the pricing dialog. On OK it takes the customer text from the dialog and reprices
        /// every row. m_SelectedPriceType is saved first and put back afterwards, whether or not OK
        /// was pressed. Any value it holds while RePriceBill runs therefore applies only to that
        /// one repricing pass.
        /// </summary>
        private void Pricing()
        {
            if (!m_POSoptions.m_CanShowPricingBtn)
            {
                return;
            }
            int tempPrice = m_SelectedPriceType;
            Pricing f = new Pricing(this);
            if (f.ShowDialog() == DialogResult.OK)
            {
                Custlabel.Text = f.custSearchEdt.Text;
                RePriceBill();
            }
            m_SelectedPriceType = tempPrice;
        }
        /// <summary>
        /// Recomputes the price of each material row from the current price type and customer, then
        /// the row total and VAT, and finally the bill totals. Rows with no ItemRowInfo, or with an
        /// empty material GUID, are left untouched. If the grid has no Price column, no row is
        /// changed and only the final CalcTotales runs.
        /// </summary>
        private void RePriceBill()
        {
            for (int i = 0; i < m_ItemGrid.Rows.Count; i++)
            {
                if (m_ItemGrid.Rows[i].Cells["BarCodeCol"].Tag == null)
                {
                    continue;
                }
                if (((ItemRowInfo)m_ItemGrid.Rows[i].Cells["BarCodeCol"].Tag).MatGUID == Guid.Empty)
                {
                    continue;
                }
                if (m_ItemGrid.Columns.Contains("Price"))
                {
                    // The bill type's default price type is used unless a price type has been
                    // selected (-1 means none selected).
                    BillTypeCard.PriceType p = (BillTypeCard.PriceType)m_BillTypeRow["DefPrice"];
                    if (m_SelectedPriceType != -1)
                    {
                        p = (BillTypeCard.PriceType)m_SelectedPriceType;
                    }
                    BillTypeCard.PriceType priceType = p;
                    // The price type is tested as a bit set. When the lastPrice bit is present,
                    // the customer's last price is tried first. The other bits stay as the
                    // fallback type.
                    if (((int)p & (int)BillTypeCard.PriceType.lastPrice) != 0)
                    {
                        priceType = BillTypeCard.PriceType.lastPrice;
                        double tempPrice = 0;
                        ItemRowInfo ir = (ItemRowInfo)m_ItemGrid.Rows[i].Cells["BarcodeCol"].Tag;
                        Guid matGUID = ir.MatGUID;

                        if (m_Bill_Ext_Struct.m_CustGUID != Guid.Empty)
                        {
                            double discRatio = 0;
                            tempPrice = AccDataAccess.PricingData.GetCustLastPriceOfMaterial(matGUID, ir.unity,
                                m_Bill_Ext_Struct.m_CustGUID, DateTime.Now, (Guid)m_BillTypeRow["DefCurrGUID"],
                                out discRatio);
                            // In a returned bill with this option on, discRatio is subtracted from
                            // the last price. For example, a last price of 50 with a discRatio of
                            // 5 becomes 45.
                            if ((int)m_BillTypeRow["BillType"] == (int)BillForm.BillType.Returned && OptionsData.GetBool("Bill_GetCustPriceWithDiscInReturnBill"))
                            {
                                tempPrice -= discRatio;
                            }
                            m_ItemGrid["Price", i].Value = StsticValue.GetPriceFormates(tempPrice);
                            m_ItemGrid["Price", i].Tag = tempPrice;
                        }
                        // Falls back when there is no customer or the last price came back as 0.
                        // Clearing the lastPrice bit keeps whatever other price type was combined
                        // with it, so the row gets that type's price from
                        // GetDoublePriceOfMaterial.
                        if (m_Bill_Ext_Struct.m_CustGUID == Guid.Empty || tempPrice == 0)
                        {
                            int tempPriceType = (int)p & (~(int)BillTypeCard.PriceType.lastPrice);
                            double authPrice = GetDoublePriceOfMaterial(i, (BillTypeCard.PriceType)tempPriceType);
                            m_ItemGrid["Price", i].Value = StsticValue.GetPriceFormates(authPrice);
                            m_ItemGrid["Price", i].Tag = authPrice;
                        }

                    }
                    else
                    {
                        double authPrice = GetDoublePriceOfMaterial(i, priceType);
                        m_ItemGrid["Price", i].Value = StsticValue.GetPriceFormates(authPrice);
                        m_ItemGrid["Price", i].Tag = authPrice;
                    }
                    // When m_throwDataEnrolling is set, only the price is rewritten for this row.
                    // Totals are recalculated at once, and the row total and VAT are not updated.
                    if (m_throwDataEnrolling)
                    {
                        CalcTotales();
                        continue;
                    }
                    DataGridViewRow dr = m_ItemGrid.Rows[i];
                    double quantity1 = GetQtyValueOfRow(dr);
                    double price1 = GetPriceValueOfRow(dr);
                    // The row total is quantity times the new price, for example 3 × 12.5 = 37.5.
                    // The formatted text goes to Value and the raw number to Tag.
                    dr.Cells["TotalPrice"].Value = StsticValue.GetPriceFormates(quantity1 * price1);
                    dr.Cells["TotalPrice"].Tag = quantity1 * price1;
                    // VAT is only recalculated when prices can be read and the grid has a VAT
                    // column.
                    if (m_BillSec.m_ReadPrice && m_ItemGrid.Columns.Contains("VAT"))
                    {
                        double vatRatio = GetVATRatioValueOfRow(dr);
                        double totalRow = GetTotalValueOfRow(dr);
                        // When this setting is on, VAT is charged on the absolute row total plus extra
                        // minus discount. Otherwise it is charged on the bare row total. For
                        // example, a total of 100 with 10 extra, 5 discount and a 0.15 ratio gives
                        // 15.75 instead of 15.
                        if (m_CalcVATAfterItemDiscAndExtraVal)
                        {
                            totalRow = Math.Abs(totalRow) + GetExtraValueOfRow(dr) - GetDiscValueOfRow(dr);
                        }

                        double vat = totalRow * vatRatio;
                        dr.Cells["VAT"].Tag = vat;
                        dr.Cells["VAT"].Value = StsticValue.GetPriceFormates(vat);
                    }
                }
            }
            CalcTotales();
        }
        /// <summary>
        /// Merges rows for the same material with the same unit, price, discount and extra value
        /// into the first such row, then recalculates the totals. Rows without an ItemRowInfo or
        /// with an empty material are skipped on both sides of the comparison.
        /// </summary>
        private void AssemblageSameItems()
        {
            for (int i = 0; i < m_ItemGrid.Rows.Count; i++)
            {
                DataGridViewRow row1 = m_ItemGrid.Rows[i];
                if (row1.Cells["BarCodeCol"].Tag == null)
                {
                    continue;
                }
                if (((ItemRowInfo)row1.Cells["BarCodeCol"].Tag).MatGUID == Guid.Empty)
                {
                    continue;
                }
                Guid matGUID = ((ItemRowInfo)row1.Cells["BarCodeCol"].Tag).MatGUID;
                // Scans from the last row back down to i+1, so removing row j never shifts a row
                // that still has to be checked.
                for (int j = m_ItemGrid.Rows.Count - 1; j > i; j--)
                {
                    DataGridViewRow row2 = m_ItemGrid.Rows[j];
                    if (row2.Cells["BarCodeCol"].Tag == null)
                    {
                        continue;
                    }
                    if (((ItemRowInfo)row2.Cells["BarCodeCol"].Tag).MatGUID == Guid.Empty)
                    {
                        continue;
                    }

                    Guid matGUID2 = ((ItemRowInfo)row2.Cells["BarCodeCol"].Tag).MatGUID;
                    if (matGUID != matGUID2)
                    {
                        continue;
                    }
                    if (((ItemRowInfo)row2.Cells["BarCodeCol"].Tag).unity != ((ItemRowInfo)row1.Cells["BarCodeCol"].Tag).unity)
                    {
                        continue;
                    }
                    if (GetPriceValueOfRow(row2) != GetPriceValueOfRow(row1))
                    {
                        continue;
                    }
                    if (GetDiscValueOfRow(row2) != GetDiscValueOfRow(row1))
                    {
                        continue;
                    }
                    if (GetExtraValueOfRow(row2) != GetExtraValueOfRow(row1))
                    {
                        continue;
                    }
                    // Discount and extra must match before rows merge, and the merged row then
                    // carries their sum. For example, rows of qty 2 and 3, each with discount 1,
                    // become one row with qty 5 and discount 2.
                    double q1 = GetQtyValueOfRow(row1);
                    double q2 = GetQtyValueOfRow(row2);
                    double d1 = GetDiscValueOfRow(row1);
                    double d2 = GetDiscValueOfRow(row2);
                    double e1 = GetExtraValueOfRow(row1);
                    double e2 = GetExtraValueOfRow(row2);
                    row1.Cells["Qty"].Value = StsticValue.GetQtyFormates(q1 + q2);
                    row1.Cells["Qty"].Tag = q1 + q2;
                    // Discount and extra cells are only written when their columns exist in this
                    // grid.
                    if (m_ItemGrid.Columns.Contains("DiscValue"))
                    {
                        row1.Cells["DiscValue"].Value = StsticValue.GetPriceFormates(d1 + d2);
                        row1.Cells["DiscValue"].Tag = d1 + d2;
                    }
                    if (m_ItemGrid.Columns.Contains("ExtraValue"))
                    {
                        row1.Cells["ExtraValue"].Value = StsticValue.GetPriceFormates(e1 + e2);
                        row1.Cells["ExtraValue"].Tag = e1 + e2;
                    }
                    m_ItemGrid.Rows.RemoveAt(j);
                    // The merged row's total and VAT follow its new quantity.
                    ReCalcRowValues(i);
                    // Each removed row lowers m_NewRow by one, but never below zero.
                    if (m_NewRow > 0)
                    {
                        m_NewRow--;
                    }

                }
            }
            CalcTotales();
        }
        /// <summary>
        /// Walks the material rows and asks about each one whose price is 0. The message names the
        /// material and its 1-based line. Cancel returns false at once. OK moves on to the next
        /// row. Returns true when every zero-price row was accepted, or when there were none.
        /// </summary>
        private bool CheckNoPriceItem()
        {
            for (int i = 0; i < m_ItemGrid.Rows.Count; i++)
            {
                DataGridViewRow row1 = m_ItemGrid.Rows[i];
                if (row1.Cells["BarCodeCol"].Tag == null)
                {
                    continue;
                }
                if (((ItemRowInfo)row1.Cells["BarCodeCol"].Tag).MatGUID == Guid.Empty)
                {
                    continue;
                }
                if (GetPriceValueOfRow(row1) == 0)
                {
                    string message = GetString("ThereisawrittenmaterialwithoutPrice");
                    message += "\r\n" + GetString("Material") + ":" + (string)row1.Cells["BarCodeCol"].Value;
                    message += "\r\n" + GetString("InLine") + ":" + (i + 1).ToString();
                    message += "\r\n" + GetString("Doyouwanttocontinue");
                    DialogResult result = MessageBox.Show(message, GetString("Application"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    if (result == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Fills the info panel for an object. An empty GUID clears the grid columns, the rows and
        /// the picture. Only the "BillMat" data type is handled; any other type leaves the panel as
        /// it is. Nothing happens when the info window option is off.
        /// </summary>
        public void ShowInfo(String dataType, System.Guid objGUID)
        {
            if (!m_POSoptions.m_CanShowInfoWindow)
            {
                return;
            }
            if (objGUID == Guid.Empty)
            {
                dataGridView1.Rows.Clear();
                dataGridView1.Columns.Clear();
                pictureBox1.Image = null;
                curObjectPictureGUID = Guid.Empty;
                return;
            }
            if (dataType == "BillMat")
            {
                // Table 0 holds the material card as a single row: unit names, unit ratios,
                // property fields and prices. Table 1 holds one row for each store balance.
                DataSet ds = InfoWindow.GetInfoOfMaterial(objGUID, cloudeConn);
                DataRow dr1 = ds.Tables[0].Rows[0];
                DataTable dr2 = ds.Tables[1];
                dataGridView1.Columns.Clear();
                dataGridView1.Columns.Add("Store", GetString("Store"));
                dataGridView1.Columns.Add("Unit1Balance", (string)dr1["Unit1"]);
                // Unit2 and Unit3 columns are only added when those unit names are not empty.
                if ((string)dr1["Unit2"] != "")
                {
                    dataGridView1.Columns.Add("Unit2Balance", (string)dr1["Unit2"]);
                }
                if ((string)dr1["Unit3"] != "")
                {
                    dataGridView1.Columns.Add("Unit3Balance", ((string)dr1["Unit3"]));
                }
                dataGridView1.ColumnHeadersVisible = true;
                dataGridView1.Rows.Clear();
                double q1 = 0, q2 = 0, q3 = 0;
                // One row is added per store, and each unit's balances are summed into q1, q2 and
                // q3 for the closing Balance row. A null balance is skipped and adds nothing to
                // its sum.
                foreach (DataRow dr3 in dr2.Rows)
                {
                    int newRow = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[newRow].Cells[0].Value = (string)dr3["Name"];
                    dataGridView1.Rows[newRow].Cells[1].Value = StsticValue.GetQtyFormates((double)dr3["Unit1Balance"]);
                    q1 += (double)dr3["Unit1Balance"];
                    if (!dr3.IsNull("Unit2Balance") && (string)dr1["Unit2"] != "")
                    {
                        dataGridView1.Rows[newRow].Cells[2].Value = StsticValue.GetQtyFormates((double)dr3["Unit2Balance"]);
                        q2 += (double)dr3["Unit2Balance"];
                    }
                    if (!dr3.IsNull("Unit3Balance") && (string)dr1["Unit3"] != "")
                    {
                        dataGridView1.Rows[newRow].Cells[3].Value = StsticValue.GetQtyFormates((double)dr3["Unit3Balance"]);
                        q3 += (double)dr3["Unit3Balance"];
                    }
                }
                int newRow1 = dataGridView1.Rows.Add(1);
                dataGridView1.Rows[newRow1].Cells[0].Value = GetString("Balance");
                dataGridView1.Rows[newRow1].Cells[1].Value = StsticValue.GetQtyFormates(q1);
                if ((string)dr1["Unit2"] != "")
                {
                    dataGridView1.Rows[newRow1].Cells[2].Value = StsticValue.GetQtyFormates(q2);
                }
                if ((string)dr1["Unit3"] != "")
                {
                    dataGridView1.Rows[newRow1].Cells[3].Value = StsticValue.GetQtyFormates(q3);
                }
                // add rows with the ratio between units

                if ((double)dr1["Unit2Val"] != 0)
                {
                    // Unit2Val and Unit3Val are amounts of the first unit, and a row is only added
                    // when a ratio is non-zero. The third row divides them to give second units
                    // per third unit; for example, a Unit2Val of 12 and a Unit3Val of 144 shows
                    // that each third unit contains 12 second units.
                    int newRow2 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[newRow2].Cells[0].Value = (GetString("Each") + " " + (string)dr1["Unit2"]
                        + " " + GetString("Contain"));
                    dataGridView1.Rows[newRow2].Cells[1].Value = StsticValue.GetQtyFormates((double)dr1["Unit2Val"]);
                    dataGridView1.Rows[newRow2].Cells[2].Value = (string)dr1["Unit1"];
                }
                if ((double)dr1["Unit3Val"] != 0)
                {
                    int newRow3 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[newRow3].Cells[0].Value = (GetString("Each") + " " + (string)dr1["Unit3"]
                        + " " + GetString("Contain"));
                    dataGridView1.Rows[newRow3].Cells[1].Value = StsticValue.GetQtyFormates((double)dr1["Unit3Val"]);
                    dataGridView1.Rows[newRow3].Cells[2].Value = (string)dr1["Unit1"];
                    int newRow4 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[newRow4].Cells[0].Value = (GetString("Each") + " " + (string)dr1["Unit3"]
                        + " " + GetString("Contain"));
                    dataGridView1.Rows[newRow4].Cells[1].Value = StsticValue.GetQtyFormates((double)dr1["Unit3Val"] / (double)dr1["Unit2Val"]);
                    dataGridView1.Rows[newRow4].Cells[2].Value = (string)dr1["Unit2"];
                }
                // When this option is on, adds one row for each of the card's property fields,
                // labelled by a localized string and showing the field's text.
                if (OptionsData.GetBool("ShowPropOfMatCardInInfoWindow"))
                {
                    int nextRow1 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow1].Cells[0].Value = GetString("Supplier");
                    dataGridView1.Rows[nextRow1].Cells[1].Value = (string)dr1["FLD1"];
                    int nextRow2 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow2].Cells[0].Value = GetString("Size");
                    dataGridView1.Rows[nextRow2].Cells[1].Value = (string)dr1["FLD2"];
                    int nextRow3 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow3].Cells[0].Value = GetString("Kind");
                    dataGridView1.Rows[nextRow3].Cells[1].Value = (string)dr1["FLD3"];
                    int nextRow4 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow4].Cells[0].Value = GetString("Classification");
                    dataGridView1.Rows[nextRow4].Cells[1].Value = (string)dr1["FLD4"];
                    int nextRow5 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow5].Cells[0].Value = GetString("Category");
                    dataGridView1.Rows[nextRow5].Cells[1].Value = (string)dr1["FLD5"];
                    int nextRow11 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow11].Cells[0].Value = GetString("Fld6");
                    dataGridView1.Rows[nextRow11].Cells[1].Value = (string)dr1["Fld6"];
                    int nextRow12 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow12].Cells[0].Value = GetString("Fld7");
                    dataGridView1.Rows[nextRow12].Cells[1].Value = (string)dr1["Fld7"];
                    int nextRow13 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow13].Cells[0].Value = GetString("Fld8");
                    dataGridView1.Rows[nextRow13].Cells[1].Value = (string)dr1["Fld8"];
                    int nextRow16 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow16].Cells[0].Value = GetString("FLD11");
                    dataGridView1.Rows[nextRow16].Cells[1].Value = (string)dr1["FLD11"];
                    int nextRow17 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow17].Cells[0].Value = GetString("FLD12");
                    dataGridView1.Rows[nextRow17].Cells[1].Value = (string)dr1["FLD12"];
                    int nextRow18 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow18].Cells[0].Value = GetString("FLD13");
                    dataGridView1.Rows[nextRow18].Cells[1].Value = (string)dr1["FLD13"];
                    int nextRow19 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow19].Cells[0].Value = GetString("FLD14");
                    dataGridView1.Rows[nextRow19].Cells[1].Value = (string)dr1["FLD14"];
                    int nextRow20 = dataGridView1.Rows.Add(1);
                    dataGridView1.Rows[nextRow20].Cells[0].Value = GetString("FLD15");
                    dataGridView1.Rows[nextRow20].Cells[1].Value = (string)dr1["FLD15"];
                }
                // When this option is on, adds one row for each price level, but only for price
                // levels the current user has permission to see. The first-unit price is always
                // shown. The second- and third-unit prices are shown only when that unit has a
                // name and the price is not null.
                if (OptionsData.GetBool("ShowPriceOfMatCardInInfoWindow"))
                {
                    if (AccDataAccess.Permission.GetCurUserPermission(1004))
                    {
                        int nextRow1 = dataGridView1.Rows.Add(1);
                        dataGridView1.Rows[nextRow1].Cells[0].Value = GetString("Whole");
                        dataGridView1.Rows[nextRow1].Cells[1].Value = StsticValue.GetPriceFormates((double)dr1["PR1U1"]);
                        if ((string)dr1["Unit2"] != "" && !dr1.IsNull("PR1U2"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[2].Value = StsticValue.GetPriceFormates((double)dr1["PR1U2"]);
                        }
                        if ((string)dr1["Unit3"] != "" && !dr1.IsNull("PR1U3"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[3].Value = StsticValue.GetPriceFormates((double)dr1["PR1U3"]);
                        }
                    }
                    if (AccDataAccess.Permission.GetCurUserPermission(1005))
                    {
                        int nextRow1 = dataGridView1.Rows.Add(1);
                        dataGridView1.Rows[nextRow1].Cells[0].Value = GetString("Half");
                        dataGridView1.Rows[nextRow1].Cells[1].Value = StsticValue.GetPriceFormates((double)dr1["PR2U1"]);
                        if ((string)dr1["Unit2"] != "" && !dr1.IsNull("PR2U2"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[2].Value = StsticValue.GetPriceFormates((double)dr1["PR2U2"]);
                        }
                        if ((string)dr1["Unit3"] != "" && !dr1.IsNull("PR2U3"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[3].Value = StsticValue.GetPriceFormates((double)dr1["PR2U3"]);
                        }
                    }
                    if (AccDataAccess.Permission.GetCurUserPermission(1006))
                    {
                        int nextRow1 = dataGridView1.Rows.Add(1);
                        dataGridView1.Rows[nextRow1].Cells[0].Value = GetString("Vendor");
                        dataGridView1.Rows[nextRow1].Cells[1].Value = StsticValue.GetPriceFormates((double)dr1["PR3U1"]);
                        if ((string)dr1["Unit2"] != "" && !dr1.IsNull("PR3U2"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[2].Value = StsticValue.GetPriceFormates((double)dr1["PR3U2"]);
                        }
                        if ((string)dr1["Unit3"] != "" && !dr1.IsNull("PR3U3"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[3].Value = StsticValue.GetPriceFormates((double)dr1["PR3U3"]);
                        }
                    }
                    if (AccDataAccess.Permission.GetCurUserPermission(1007))
                    {
                        int nextRow1 = dataGridView1.Rows.Add(1);
                        dataGridView1.Rows[nextRow1].Cells[0].Value = GetString("Export");
                        dataGridView1.Rows[nextRow1].Cells[1].Value = StsticValue.GetPriceFormates((double)dr1["PR4U1"]);
                        if ((string)dr1["Unit2"] != "" && !dr1.IsNull("PR4U2"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[2].Value = StsticValue.GetPriceFormates((double)dr1["PR4U2"]);
                        }
                        if ((string)dr1["Unit3"] != "" && !dr1.IsNull("PR4U3"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[3].Value = StsticValue.GetPriceFormates((double)dr1["PR4U3"]);
                        }
                    }
                    if (AccDataAccess.Permission.GetCurUserPermission(1008))
                    {
                        int nextRow1 = dataGridView1.Rows.Add(1);
                        dataGridView1.Rows[nextRow1].Cells[0].Value = GetString("Retail");
                        dataGridView1.Rows[nextRow1].Cells[1].Value = StsticValue.GetPriceFormates((double)dr1["PR5U1"]);
                        if ((string)dr1["Unit2"] != "" && !dr1.IsNull("PR5U2"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[2].Value = StsticValue.GetPriceFormates((double)dr1["PR5U2"]);
                        }
                        if ((string)dr1["Unit3"] != "" && !dr1.IsNull("PR5U3"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[3].Value = StsticValue.GetPriceFormates((double)dr1["PR5U3"]);
                        }
                    }
                    if (AccDataAccess.Permission.GetCurUserPermission(1009))
                    {
                        int nextRow1 = dataGridView1.Rows.Add(1);
                        dataGridView1.Rows[nextRow1].Cells[0].Value = GetString("Enduser");
                        dataGridView1.Rows[nextRow1].Cells[1].Value = StsticValue.GetPriceFormates((double)dr1["PR6U1"]);
                        if ((string)dr1["Unit2"] != "" && !dr1.IsNull("PR6U2"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[2].Value = StsticValue.GetPriceFormates((double)dr1["PR6U2"]);
                        }
                        if ((string)dr1["Unit3"] != "" && !dr1.IsNull("PR6U3"))
                        {
                            dataGridView1.Rows[nextRow1].Cells[3].Value = StsticValue.GetPriceFormates((double)dr1["PR6U3"]);
                        }
                    }
                }
                // The product picture is loaded after the grid has been filled.
                ShowProductPicture(objGUID, 1);
            }
        }
        /// <summary>
        /// If the button does not carry the permission, another user must grant
        /// CanMoveCashToMainCash before the cash is moved. If that is refused, nothing happens.
        /// </summary>
        private void ZeeroCashBtn_Click(object sender, EventArgs e)
        {
            if (!(sender as NoSelectButton).m_HavePermision)
            {
                if (!GetPermitionFromOtherUser("CanMoveCashToMainCash"))
                {
                    return;
                }
            }
            ZeeroCash();

        }
        /// <summary>
        /// Moving cash needs an entry type to be configured. Without one, the user is asked to set
        /// it up and no dialog opens.
        /// </summary>
        private void ZeeroCash()
        {
            if (m_POSoptions.m_EntryType == Guid.Empty)
            {
                MessageBox.Show(GetString("PlzConfigEntryTypeAndCashAccs"),
                    GetString("Application"), MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign);
                return;
            }

            ZeeroCash zero = new ZeeroCash(this);
            zero.ShowDialog();
        }
        
        /// <summary>
        /// Opens the bill saved last in this session. If none was saved here, it asks
        /// DbTools.GetLastRow for the last row matching Where and opens that one instead.
        /// </summary>
        private void OpenLastInsertedBillBtn_Click(object sender, EventArgs e)
        {
            if (m_LastInsertedBill != Guid.Empty)
            {
                Bill b = new Bill(m_LastInsertedBill, "POS");
                b.ShowDialog();
            }
            else
            {
                Guid lastBillGUID = Guid.Empty;
                DbTools.GetLastRow(DataTable, out lastBillGUID, Where);
                Bill b = new Bill(lastBillGUID, "POS");
                b.ShowDialog();
            }
        }
        /// <summary>
        /// Sets the text colour to yellow on every change of Enabled, whether the box was enabled
        /// or disabled.
        /// </summary>
        private void AddItemTextBox_EnabledChanged(object sender, EventArgs e)
        {
            ((TextBox)sender).ForeColor = System.Drawing.Color.Yellow;
        }
        private void ChangePasswordBtn_Click(object sender, EventArgs e)
        {
            WindowsInterface.General.ChangePass ch = new WindowsInterface.General.ChangePass();
            ch.ShowDialog();
        }
        /// <summary>
        /// Lets the user change the quantity and unit of the current material row. It returns early
        /// when there is no current cell, no tag in the first column, or no material in the row.
        /// </summary>
        private void ChangeItemQtyBtn_Click(object sender, EventArgs e)
        {
            if (m_ItemGrid.CurrentCell == null)
            {
                return;
            }
            if (m_ItemGrid[0, m_ItemGrid.CurrentCell.RowIndex].Tag == null)
            {
                return;
            }
            int rowIndex = m_ItemGrid.CurrentCell.RowIndex;
            DataGridViewRow dr = m_ItemGrid.Rows[rowIndex];
            DataGridViewCell cell1 = dr.Cells["BarCodeCol"];
            DataGridViewCell cell2 = m_ItemGrid["Qty", rowIndex];
            if (cell1.Tag == null)
            {
                return;
            }
            if (((ItemRowInfo)cell1.Tag).MatGUID == Guid.Empty)
            {
                return;
            }

            // The unit choice is only offered in the dialog when the grid has a Unity column.
            bool showUnity = true;
            if (!m_ItemGrid.Columns.Contains("Unity"))
            {
                showUnity = false;
            }
            ItemRowInfo ir = (ItemRowInfo)cell1.Tag;
            double currentQty = GetQtyValueOfRow(dr);
            SelectUnit s = new SelectUnit(ir, currentQty, showUnity);
            if (s.ShowDialog() == DialogResult.OK)
            {
                // The new quantity is written first and the row total recalculated. Only after
                // that is the unit changed, and only when it differs from the row's current unit.
                double newQty = s.m_returnedValue;
                cell2.Value = StsticValue.GetPriceFormates(newQty);
                cell2.Tag = newQty;
                ReCalcTotalPrice(m_ItemGrid.CurrentCell.RowIndex);
                if (ir.unity != s.m_NewUnit)
                {
                    setUnity(m_ItemGrid.CurrentCell.RowIndex, s.m_NewUnit);
                }

            }
            // Runs whether or not the dialog was accepted, so the row's detail quantities are
            // always refreshed from the row's current quantity.
            UpdateDetQtyWhenUpdateRowQty(rowIndex);
        }
    }
}
