using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using WindowsInterface;
using DataAccess;
using ControlLibrary;
using AccDataAccess;

namespace POS
{
    public partial class PosBill2 : ControlLibrary.BaseForm
    {
        #region ReadPOSconfig
        /// <summary>
        /// Reads the POSConfig rows (Name, Value) of a user or a computer. Values are kept as text:
        /// a flag is on when it is "1" or "True", GUIDs and numbers as their text. A name with no row
        /// keeps the default of POSoptions.
        /// </summary>
        private POSoptions ReadPOSconfig(DataTable posConfigTbl)
        {
            POSoptions op = new POSoptions();
            if (posConfigTbl == null)
                return op;
            foreach (DataRow r in posConfigTbl.Rows)
            {
                if (r.IsNull("Name") || r.IsNull("Value"))
                    continue;
                string v = Convert.ToString(r["Value"]).Trim();
                bool b = v == "1" || v.ToLower() == "true";
                Guid g;
                Guid.TryParse(v, out g);
                int n;
                bool isNum = int.TryParse(v, out n);
                switch ((string)r["Name"])
                {
                    case AccDataAccess.POS.PrinterName: op.m_PrinterName = Convert.ToString(r["Value"]); break;
                    case AccDataAccess.POS.OpenCashDrawerOnPay: op.m_OpenCashDrawerOnPay = b; break;
                    case AccDataAccess.POS.CanReturnInvoice: op.m_CanReturnInvoice = b; break;
                    case AccDataAccess.POS.CanAddCustomer: op.m_CanAddCustomer = b; break;
                    case AccDataAccess.POS.CanShowCashBalance: op.m_CanShowCashBalance = b; break;
                    case AccDataAccess.POS.CanShowPricingBtn: op.m_CanShowPricingBtn = b; break;
                    case AccDataAccess.POS.ShowTouchMaterialControl: op.m_ShowTouchMaterialControl = b; break;
                    case AccDataAccess.POS.AssemblageMaterialWhenEnterAdd: op.AssemblageMaterialWhenEnterAdd = b; break;
                    case AccDataAccess.POS.AssemblageMaterialWhenEndBill: op.AssemblageMaterialWhenEndBill = b; break;
                    case AccDataAccess.POS.OpenCashDrawerWhenCloseBill: op.m_OpenCashDrawerWhenCloseBill = b; break;
                    case AccDataAccess.POS.CanPrintBeforCloseBill: op.m_CanPrintBeforCloseBill = b; break;
                    case AccDataAccess.POS.CanOpenCashDrawerBeforCloseBill: op.m_CanOpenCashDrawerBeforCloseBill = b; break;
                    case AccDataAccess.POS.CanWritePayment: op.m_CanWritePayment = b; break;
                    case AccDataAccess.POS.CanMoveCashToOtherCasher: op.m_CanMoveCashToOtherCasher = b; break;
                    case AccDataAccess.POS.CanMoveCashToMainCash: op.m_CanMoveCashToMainCash = b; break;
                    case AccDataAccess.POS.CanMoveProblemToProblemAcc: op.m_CanMoveProblemToProblemAcc = b; break;
                    case AccDataAccess.POS.EntryType: op.m_EntryType = g; break;
                    case AccDataAccess.POS.CashAcc: op.m_CashAcc = g; break;
                    case AccDataAccess.POS.MainCashAcc: op.m_MainCashAcc = g; break;
                    case AccDataAccess.POS.ProblemCashAcc: op.m_ProblemCashAcc = g; break;
                    case AccDataAccess.POS.StoreGUID: op.m_StoreGUID = g; break;
                    case AccDataAccess.POS.CostCenterGUID: op.m_CostCenterGUID = g; break;
                    case AccDataAccess.POS.CanChangeItemPrice: op.m_CanChangeItemPrice = b; break;
                    case AccDataAccess.POS.CanChangeItemDisc: op.m_CanChangeItemDisc = b; break;
                    case AccDataAccess.POS.CanChangeBillDisc: op.m_CanChangeBillDisc = b; break;
                    case AccDataAccess.POS.CanSelectPrinter: op.m_CanSelectPrinter = b; break;
                    case AccDataAccess.POS.CanChangePassword: op.m_CanChangePassword = b; break;
                    case AccDataAccess.POS.CanBrowseLastBill: op.m_CanBrowseLastBill = b; break;
                    case AccDataAccess.POS.CanCreateCreditBill: op.m_CanCreateCreditBill = b; break;
                    case AccDataAccess.POS.CanChangeBillExtra: op.m_CanChangeBillExtra = b; break;
                    case AccDataAccess.POS.CanOpenMultiBills: op.m_CanOpenMultiBills = b; break;
                    case AccDataAccess.POS.CanDeleteItem: op.m_CanDeleteItem = b; break;
                    case AccDataAccess.POS.CanCancelBillBeforSave: op.m_CanCancelBillBeforSave = b; break;
                    case AccDataAccess.POS.CanShowInfoWindow: op.m_CanShowInfoWindow = b; break;
                    case AccDataAccess.POS.StyleSalesCashBill: op.m_StyleSalesCash = g; break;
                    case AccDataAccess.POS.StyleSalesDebitBill: op.m_StyleSalesDebitBill = g; break;
                    case AccDataAccess.POS.StyleReturnBill: op.m_StyleReturnBill = g; break;
                    case AccDataAccess.POS.CustomerParentAccount: op.m_CustomerParentAccount = g; break;
                    case AccDataAccess.POS.AllowChangeCustParentAcc: op.m_AllowChangeCustParentAcc = b; break;
                    case AccDataAccess.POS.MustCustLatinName: op.m_MustCustLatinName = b; break;
                    case AccDataAccess.POS.AllowSaveWithoutPrint: op.m_AllowSaveWithoutPrint = b; break;
                    case AccDataAccess.POS.CanChangeCostCenter: op.m_CanChangeCostCenter = b; break;
                    case AccDataAccess.POS.ShowAddCust: op.m_ShowAddCust = b; break;
                    case AccDataAccess.POS.AddCustFromEasyCard: op.m_AddCustFromEasyCard = b; break;
                    case AccDataAccess.POS.AlowBrowseCustCard: op.m_AlowBrowseCustCard = b; break;
                    case AccDataAccess.POS.UsePhone1AsCustomerName: op.m_UsePhone1AsCustomerName = b; break;
                    case AccDataAccess.POS.AllowReplace: op.AllowReplace = b; break;
                    case AccDataAccess.POS.AllowPayToCustWhenReplace: op.AllowPayToCustWhenReplace = b; break;
                    case AccDataAccess.POS.AutoFillCashValue: op.AutoFillCashValue = b; break;
                    case AccDataAccess.POS.PrintOtherSelectedStyle: op.PrintOtherSelectedStyle = b; break;
                    case AccDataAccess.POS.CanUseMaterialCodeAsBarcode: op.CanUseMaterialCodeAsBarcode = b; break;
                    case AccDataAccess.POS.ShowProductPicture: op.m_ShowProductPicture = b; break;
                    case AccDataAccess.POS.OpenAddCustomerBeforPay: op.m_OpenAddCustomerBeforPay = b; break;
                    case AccDataAccess.POS.VerifyPhoneNumbeer: op.m_VerifyPhoneNumbeer = b; break;
                    case AccDataAccess.POS.PhoneNumberLength: if (isNum) op.m_PhoneNumberLength = n; break;
                    case AccDataAccess.POS.MustSelectSalesInvoiceBeforReturn: op.m_MustSelectSalesInvoiceBeforReturn = b; break;
                    case AccDataAccess.POS.MustCheckReturnItemInSalesInvoice: op.m_MustCheckReturnItemInSalesInvoice = b; break;
                    case AccDataAccess.POS.DefPriceForSales: if (isNum) op.m_DefPriceForSales = (BillTypeCard.PriceType)n; break;
                    case AccDataAccess.POS.DefPriceForRetuen: if (isNum) op.m_DefPriceForReturn = (BillTypeCard.PriceType)n; break;
                }
            }
            return op;
        }
        #endregion

        #region Units
        /// <summary>
        /// Puts unit 1, 2 or 3 of the material row on the line: name, factor, barcode and the six
        /// prices of that unit. Any other number changes nothing.
        /// </summary>
        private static void SetUnityOfRowInfo(ItemRowInfo info, DataRow matRow, int unity)
        {
            if (unity < 1 || unity > 3)
                return;
            string u = unity.ToString();
            info.unity = unity;
            info.UnityName = (string)matRow["Unit" + u];
            info.UnityFact = unity == 1 ? 1 : (double)matRow["Unit" + u + "Val"];
            info.UnityBarcode = (string)matRow[unity == 1 ? "BarCode" : "BarCode" + u];
            info.PR1 = (double)matRow["PR1U" + u];
            info.PR2 = (double)matRow["PR2U" + u];
            info.PR3 = (double)matRow["PR3U" + u];
            info.PR4 = (double)matRow["PR4U" + u];
            info.PR5 = (double)matRow["PR5U" + u];
            info.PR6 = (double)matRow["PR6U" + u];
        }

        private void m_ItemGrid_FillDefaultUnity(object source, ChangeGUIDEventArgs e)
        {
            m_ItemGrid_FillDefaultUnity(e.m_GUID, e.m_RowIndex);
        }

        /// <summary>
        /// Gives the line of rowIndex the material's default unit (DefUnit, unit 1 when unset) with
        /// its prices, VAT ratio, the bill type's default discount and the default price. An empty
        /// GUID, or a line without row info, clears the unit, ratio and price list cells.
        /// </summary>
        private void m_ItemGrid_FillDefaultUnity(Guid matGUID, int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= m_ItemGrid.Rows.Count)
                return;
            DataGridViewRow row = m_ItemGrid.Rows[rowIndex];
            ItemRowInfo info = row.Cells["BarCodeCol"].Tag as ItemRowInfo;
            if (matGUID == Guid.Empty || info == null)
            {
                foreach (string col in new string[] { "Unity", "Unit1", "Unit2", "Unit3", "Unit2Factor", "Unit3Factor", "VATRatio", "VAT", "DiscRatio", "DiscValue", "PR1", "PR2", "PR3", "PR4", "PR5", "PR6", "ColorDetQty" })
                {
                    if (m_ItemGrid.Columns.Contains(col))
                    {
                        row.Cells[col].Value = null;
                        row.Cells[col].Tag = null;
                    }
                }
                return;
            }
            DataRow matRow = info.m_MatRow;
            if (matRow == null || (Guid)matRow["GUID"] != matGUID)
            {
                DataSet ds = DbTools.GetRec(AccDbConst.Tables.Material, matGUID);
                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                    return;
                matRow = ds.Tables[0].Rows[0];
            }
            info.MatGUID = matGUID;
            info.m_MatRow = matRow;
            info.Unit1Name = (string)matRow["Unit1"];
            info.Unit2Name = (string)matRow["Unit2"];
            info.Unit3Name = (string)matRow["Unit3"];
            info.Unit2Fact = (double)matRow["Unit2Val"];
            info.Unit3Fact = (double)matRow["Unit3Val"];
            info.Unit2LinkFact = ((long)matRow["Options"] & 1L) == 0;
            info.Unit3LinkFact = ((long)matRow["Options"] & 2L) == 0;
            info.UseItemDetQty = ((long)matRow["Options"] & 4L) != 0;
            info.MustItemDetQty = ((long)matRow["Options"] & 8L) != 0;
            info.SNFlag = (bool)matRow["SNFlag"];
            info.ForceInSN = (bool)matRow["ForceInSN"];
            info.ForceOutSN = (bool)matRow["ForceOutSN"];
            int unity = matRow.IsNull("DefUnit") ? 1 : (int)matRow["DefUnit"];
            if (unity < 1 || unity > 3)
                unity = 1;
            SetUnityOfRowInfo(info, matRow, unity);
            // the biggest defined unit, for the customer's last price by the bigger unit
            info.m_BigUnity = info.Unit3Fact > info.Unit2Fact ? 3 : (info.Unit2Fact > 0 ? 2 : 1);

            if (m_bVATFromBillType)
                info.VATRatio = m_BillTypeVATPercent;
            else
                info.VATRatio = (double)matRow["VAT"];
            if (((long)this.m_BillTypeRow["Options"] & 16L) != 0)
                info.DiscRatio = (double)matRow["DefDiscPerc"];

            setUnitName(row, info);
            SetDefPrice(rowIndex);
            if (m_ItemGrid.Columns.Contains("ColorDetQty"))
                SetColorDetColumnValFromDetTable(info, rowIndex);
        }

        /// <summary>
        /// Entry-line command "u" ("و"): switches the current line to the unit typed after it, by
        /// number (1, 2, 3) or by name. A unit the material does not have changes nothing.
        /// </summary>
        private void ProcessUnit(int rowIndex, string unit)
        {
            ItemRowInfo info = m_ItemGrid.Rows[rowIndex].Cells["BarCodeCol"].Tag as ItemRowInfo;
            if (info == null || info.MatGUID == Guid.Empty)
                return;
            int newUnit = 0;
            if (unit == "1" || unit == "2" || unit == "3")
                newUnit = int.Parse(unit);
            else if (string.Compare(unit, info.Unit1Name, true) == 0)
                newUnit = 1;
            else if (string.Compare(unit, info.Unit2Name, true) == 0)
                newUnit = 2;
            else if (string.Compare(unit, info.Unit3Name, true) == 0)
                newUnit = 3;
            if ((newUnit == 2 && info.Unit2Fact <= 0) || (newUnit == 3 && info.Unit3Fact <= 0))
                newUnit = 0;
            if (newUnit == 0 || newUnit == info.unity)
                return;
            setUnity(rowIndex, newUnit);
            UpdateDetQtyWhenUpdateRowQty(rowIndex);
        }
        #endregion

        #region Entry line commands
        /// <summary>
        /// Scanned or typed barcode. A barcode of the configured weighing layout carries the
        /// material code and the weight at the configured places (counted from 1); the weight is in
        /// grams when it is converted to kg and becomes the quantity. Any other text is looked up
        /// as a barcode, then as a code when the options allow it.
        /// </summary>
        private bool SearchBarcodeUnit(bool configuredPrefix, string val, int eRowIndex, DataGridViewCell cell)
        {
            if (!configuredPrefix)
                return SearchBarcodeUnit_Old(val, eRowIndex, cell);

            string code = val.Substring(m_barcodeConfig.CodeStart - 1, m_barcodeConfig.CodeLen);
            double weigh;
            if (!double.TryParse(val.Substring(m_barcodeConfig.WeighStart - 1, m_barcodeConfig.WeighLen), out weigh))
                return false;
            if (m_barcodeConfig.m_ConvertWeighToKg)
                weigh = weigh / 1000;
            int unity;
            DataRow matRow = MaterialData.FindMatRecByCode(code, out unity);
            // the code field is padded with zeros
            if (matRow == null)
                matRow = MaterialData.FindMatRecByCode(code.TrimStart('0'), out unity);
            if (matRow == null)
                return false;

            cell.Value = DataAccess.DbTools.GetCodeName((string)matRow["Name"], (string)matRow["Code"]);
            ItemRowInfo matRowInfo = new ItemRowInfo();
            matRowInfo.MatGUID = (Guid)matRow["GUID"];
            matRowInfo.m_MatRow = matRow;
            cell.Tag = matRowInfo;
            DataGridViewCell qtyCell = this.m_ItemGrid.Rows[eRowIndex].Cells["Qty"];
            qtyCell.Value = DataAccess.StsticValue.GetQtyFormates(weigh);
            qtyCell.Tag = weigh;
            m_ItemGrid_FillDefaultUnity(matRowInfo.MatGUID, eRowIndex);

            ProcessPromOffer();
            if (m_TypeName == "ReturnBillType" && this.m_OrginalSalesBillNumber != Guid.Empty)
                CheckReturnedItem(eRowIndex);
            return true;
        }

        /// <summary>
        /// The current line holding a material, or -1.
        /// </summary>
        private int CurrentItemRowIndex()
        {
            if (m_ItemGrid.CurrentCell == null || m_ItemGrid[0, m_ItemGrid.CurrentCell.RowIndex].Tag == null)
                return -1;
            return m_ItemGrid.CurrentCell.RowIndex;
        }

        /// <summary>
        /// After the quantity or the price of a line changed: its total, the discount and extra kept
        /// as ratios, its VAT and the bill totals.
        /// </summary>
        private void ReCalcRowValues(int rowIndex)
        {
            DataGridViewRow row = m_ItemGrid.Rows[rowIndex];
            ReCalcTotalPrice(rowIndex);
            UpdateDiscValueOfDiscRatioOfRow(row);
            if (m_ItemGrid.Columns.Contains("ExtraRatio") && row.Cells["ExtraRatio"].Tag != null)
                UpdateExtraValueOfExtraRatioOfRow(row);
            if (m_BillSec.m_ReadPrice)
                ReCalcVATOfRow(row);
            CalcTotales();
        }

        /// <summary>
        /// Entry-line command "q" (";", "ك"): the text after the one-character command is the new
        /// quantity of the current line. Zero or text that is not a number changes nothing.
        /// </summary>
        private bool ChangeQty(string val, int eRowIndex, DataGridViewCell cell)
        {
            double valDou;
            if (!double.TryParse(val.Substring(1).Trim(), out valDou) || valDou == 0)
                return false;
            int rowIndex = CurrentItemRowIndex();
            if (rowIndex < 0)
                return false;
            DataGridViewCell c = m_ItemGrid.Rows[rowIndex].Cells["Qty"];
            c.Value = StsticValue.GetQtyFormates(valDou);
            c.Tag = valDou;
            UpdateDetQtyWhenUpdateRowQty(rowIndex);
            ReCalcRowValues(rowIndex);
            return true;
        }

        /// <summary>
        /// Entry-line command "s"/"p" ("س"): the text after the command is the new unit price of the
        /// current line; negatives count as 0. Needs the option and the bill type's right to change
        /// prices.
        /// </summary>
        private bool ChangePrice(string val, int eRowIndex, DataGridViewCell cell)
        {
            if (!m_POSoptions.m_CanChangeItemPrice || !m_BillSec.m_ChangePrice || !m_ItemGrid.Columns.Contains("Price"))
                return false;
            double valDou;
            if (!double.TryParse(val.Substring(1).Trim(), out valDou))
                return false;
            if (valDou < 0)
                valDou = 0;
            int rowIndex = CurrentItemRowIndex();
            if (rowIndex < 0)
                return false;
            DataGridViewCell c = m_ItemGrid.Rows[rowIndex].Cells["Price"];
            c.Value = StsticValue.GetPriceFormates(valDou);
            c.Tag = valDou;
            ReCalcRowValues(rowIndex);
            return true;
        }

        /// <summary>
        /// Entry-line command "n " ("م "): the text after the command becomes the note of the
        /// current line.
        /// </summary>
        private bool ChangeNotes(string val, int eRowIndex, DataGridViewCell cell)
        {
            int rowIndex = CurrentItemRowIndex();
            if (!m_ItemGrid.Columns.Contains("noteCol") || rowIndex < 0)
                return false;
            m_ItemGrid.Rows[rowIndex].Cells["noteCol"].Value = val.Substring(2).Trim();
            return true;
        }

        /// <summary>
        /// Entry-line command "d"/"ow" ("خص"): the discount value of the current line, read like the
        /// extra value (the first two characters are the command). Needs the item discount option.
        /// </summary>
        private bool ChangeItemDiscValue(string val, int eRowIndex, DataGridViewCell cell)
        {
            if (!m_POSoptions.m_CanChangeItemDisc)
                return false;
            if (m_ItemGrid.Columns.Contains("DiscValue") == false)
                return false;
            double valDou = 0;
            double.TryParse(val.Substring(2, val.Length - 2).TrimStart('0'), out valDou);
            if (valDou < 0)
                valDou = 0;
            return SetItemDiscValue(valDou, eRowIndex, cell);
        }

        /// <summary>
        /// Entry-line command "dr"/"ko" ("نخ"): the discount percent of the current line; 15 is kept
        /// as 0.15. Needs the item discount option.
        /// </summary>
        private bool ChangeItemDiscRatio(string val, int eRowIndex, DataGridViewCell cell)
        {
            if (!m_POSoptions.m_CanChangeItemDisc)
                return false;
            if (m_ItemGrid.Columns.Contains("DiscRatio") == false)
                return false;
            double valDou = 0;
            double.TryParse(val.Substring(2, val.Length - 2).TrimStart('0'), out valDou);
            if (valDou < 0)
                valDou = 0;
            int rowIndex = CurrentItemRowIndex();
            if (rowIndex < 0)
                return true;
            return SetItemDiscRatio(valDou, rowIndex);
        }

        /// <summary>
        /// Discount value of the current line (as SetItemExtraValue); the ratio follows from it.
        /// </summary>
        private bool SetItemDiscValue(double val, int eRowIndex, DataGridViewCell cell)
        {
            if (m_ItemGrid.Columns.Contains("DiscValue") == false)
                return false;
            int rowIndex = CurrentItemRowIndex();
            if (rowIndex >= 0)
            {
                var c = m_ItemGrid.Rows[rowIndex].Cells["DiscValue"];
                c.Value = StsticValue.GetPriceFormates(val);
                c.Tag = val;
                UpdateDiscRatioOfDiscValueOfRow(m_ItemGrid.Rows[rowIndex]);
                ReCalcTotalPrice(rowIndex);
            }
            return true;
        }

        /// <summary>
        /// Discount percent of line eRowIndex (as SetItemExtraRatio): 15 is kept as 0.15 and shown
        /// as "15 %"; the value follows from it.
        /// </summary>
        private bool SetItemDiscRatio(double val, int eRowIndex)
        {
            if (m_ItemGrid.Columns.Contains("DiscRatio") == false)
                return false;
            val = val / 100;
            if (m_ItemGrid.CurrentCell != null && m_ItemGrid[0, eRowIndex].Tag != null)
            {
                var c = m_ItemGrid.Rows[eRowIndex].Cells["DiscRatio"];
                c.Value = StsticValue.GetPriceFormates(val * 100) + " %";
                c.Tag = val;
                UpdateDiscValueOfDiscRatioOfRow(m_ItemGrid.Rows[eRowIndex]);
                ReCalcTotalPrice(eRowIndex);
            }
            return true;
        }

        /// <summary>
        /// DiscValue = |row total| * DiscRatio, as UpdateExtraValueOfExtraRatioOfRow; left as it is
        /// when the total is 0 or the line has no ratio.
        /// </summary>
        private void UpdateDiscValueOfDiscRatioOfRow(DataGridViewRow r)
        {
            if (!m_ItemGrid.Columns.Contains("DiscRatio") || r.Cells["DiscRatio"].Tag == null)
                return;
            double rowTotal = GetTotalValueOfRow(r);
            var c = Math.Abs(rowTotal) * GetDiscRatioOfRow(r);
            if (m_ItemGrid.Columns.Contains("DiscValue") && rowTotal != 0)
            {
                r.Cells["DiscValue"].Value = StsticValue.GetPriceFormates(c);
                r.Cells["DiscValue"].Tag = c;
            }
        }

        /// <summary>
        /// DiscRatio = DiscValue / row total, as UpdateExtraRatioOfExtraValueOfRow; written only for
        /// a positive total.
        /// </summary>
        private void UpdateDiscRatioOfDiscValueOfRow(DataGridViewRow r)
        {
            double rowTotal = GetTotalValueOfRow(r);
            if (m_ItemGrid.Columns.Contains("DiscRatio") && rowTotal > 0)
            {
                var c = GetDiscValueOfRow(r) / rowTotal;
                r.Cells["DiscRatio"].Value = StsticValue.GetPriceFormates(c * 100) + " %";
                r.Cells["DiscRatio"].Tag = c;
            }
        }
        #endregion

        #region Row values
        private double GetDoubleCellOfRow(DataGridViewRow r, string col)
        {
            if (m_ItemGrid.Columns.Contains(col) && Convert.ToString(r.Cells[col].Value) != "" && r.Cells[col].Tag != null)
                return (double)r.Cells[col].Tag;
            return 0d;
        }

        private double GetLengthOfRow(DataGridViewRow r)
        {
            return GetDoubleCellOfRow(r, "Length");
        }

        private double GetWidthOfRow(DataGridViewRow r)
        {
            return GetDoubleCellOfRow(r, "Width");
        }

        private double GetHeightOfRow(DataGridViewRow r)
        {
            return GetDoubleCellOfRow(r, "Height");
        }
        #endregion

        #region Colour and size details
        /// <summary>
        /// A line with one colour/size detail keeps that detail equal to the line quantity in base
        /// units; several details are left to the user.
        /// </summary>
        private void UpdateDetQtyWhenUpdateRowQty(int rowIndex)
        {
            ItemRowInfo info = m_ItemGrid.Rows[rowIndex].Cells["BarCodeCol"].Tag as ItemRowInfo;
            if (info == null || info.m_ItemDetTable == null)
                return;
            DataRow[] withQty = info.m_ItemDetTable.Select("Qty <> 0");
            if (withQty.Length == 1)
            {
                withQty[0]["Qty"] = GetQtyValueOfRow(m_ItemGrid.Rows[rowIndex]) * info.UnityFact;
                withQty[0]["Unit"] = info.unity;
            }
            if (m_ItemGrid.Columns.Contains("ColorDetQty"))
                SetColorDetColumnValFromDetTable(info, rowIndex);
        }

        /// <summary>
        /// Shows the sum of the line's colour/size details in the line's unit (the details are kept
        /// in base units); empty when there are none.
        /// </summary>
        private void SetColorDetColumnValFromDetTable(ItemRowInfo info, int rowIndex)
        {
            double sum = 0;
            if (info != null && info.m_ItemDetTable != null)
                foreach (DataRow r in info.m_ItemDetTable.Rows)
                    if (!r.IsNull("Qty"))
                        sum += Convert.ToDouble(r["Qty"]);
            DataGridViewCell c = m_ItemGrid.Rows[rowIndex].Cells["ColorDetQty"];
            c.Tag = sum == 0 ? (object)null : sum / info.UnityFact;
            c.Value = sum == 0 ? "" : StsticValue.GetQtyFormates(sum / info.UnityFact);
        }

        /// <summary>
        /// Before payment: a material that must have colour/size details needs them to add up to the
        /// line quantity. On an output bill that may not go below zero, each detail is checked
        /// against its stock and the line is marked DetBlocked, with the stock of the short details.
        /// </summary>
        private bool CheckIItemDet()
        {
            bool blockNegative = false;
            if ((bool)m_BillTypeRow["bIsOutput"])
                blockNegative = OptionsData.GetBool_FromCash("Bill_BlockOutByNegative") || !AccDataAccess.Permission.GetCurUserPermission_FromCash(39);
            int lineNumber = 0;
            foreach (DataGridViewRow row in m_ItemGrid.Rows)
            {
                lineNumber++;
                ItemRowInfo info = row.Cells["BarCodeCol"].Tag as ItemRowInfo;
                if (info == null || info.MatGUID == Guid.Empty)
                    continue;
                info.DetBlocked = false;
                info.DetStockInfo = "";
                double detQty = 0;
                if (info.m_ItemDetTable != null)
                    foreach (DataRow det in info.m_ItemDetTable.Rows)
                        if (!det.IsNull("Qty"))
                            detQty += Convert.ToDouble(det["Qty"]);
                if (info.MustItemDetQty && Math.Abs(detQty - GetQtyValueOfRow(row) * info.UnityFact) > 0.0001)
                {
                    string text = GetString("MustEnterItemDetQty");
                    text = text + Environment.NewLine + GetString("Material") + ":" + (string)row.Cells["BarCodeCol"].Value;
                    text = text + Environment.NewLine + GetString("InLine") + ":" + lineNumber.ToString();
                    MessageBox.Show(text, GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    return false;
                }
                if (!blockNegative || info.m_ItemDetTable == null)
                    continue;
                foreach (DataRow det in info.m_ItemDetTable.Select("Qty > 0"))
                {
                    string description = Convert.ToString(det["Description"]);
                    string color = Convert.ToString(det["Color"]);
                    string size = Convert.ToString(det["Size"]);
                    double balance = MaterialData.GetColorSizeBalanceOfMatInStore(info.MatGUID, description, color, size, m_StoreGUID, m_CurBillGUID);
                    if (balance - Convert.ToDouble(det["Qty"]) < -0.0001)
                    {
                        info.DetBlocked = true;
                        info.DetStockInfo += (description + " " + color + " " + size).Trim() + ": " + StsticValue.GetQtyFormates(balance) + Environment.NewLine;
                    }
                }
            }
            return true;
        }
        #endregion

        #region Return of a sale
        /// <summary>
        /// On a return linked to its sales bill the line is matched with the sale's item row of the
        /// same material (m_OrginalSalesRow). A material the sale does not hold stays unmatched, so
        /// the line shows orange, and the cashier is told when the options ask for it.
        /// </summary>
        private void CheckReturnedItem(int rowIndex)
        {
            ItemRowInfo info = m_ItemGrid.Rows[rowIndex].Cells["BarCodeCol"].Tag as ItemRowInfo;
            if (info == null || info.MatGUID == Guid.Empty || m_OrginalSalesBillDataSet == null || !m_OrginalSalesBillDataSet.Tables.Contains("BillItem"))
                return;
            DataRow[] sold = m_OrginalSalesBillDataSet.Tables["BillItem"].Select("MatGUID = '" + info.MatGUID.ToString() + "'");
            info.m_OrginalSalesRow = sold.Length > 0 ? sold[0] : null;
            if (info.m_OrginalSalesRow == null && m_POSoptions.m_MustCheckReturnItemInSalesInvoice)
            {
                MessageBox.Show(GetString("ItemIsNotInOrginalSalesBill") + Environment.NewLine + GetString("Material") + ":" + (string)m_ItemGrid.Rows[rowIndex].Cells["BarCodeCol"].Value,
                    GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
        }
        #endregion

        #region Picture, touch products, permission
        /// <summary>
        /// Shows picture number pictureNumber (1 = the first by display order) of the material under
        /// the info grid. The picture is read again only when the material changes.
        /// </summary>
        private void ShowProductPicture(Guid matGUID, int pictureNumber)
        {
            if (!m_POSoptions.m_ShowProductPicture || matGUID == curObjectPictureGUID)
                return;
            curObjectPictureGUID = matGUID;
            pictureBox1.Image = null;
            DataTable pictures = MaterialData.GetPictureListOfMaterial(matGUID);
            if (pictures == null || pictureNumber < 1 || pictures.Rows.Count < pictureNumber)
                return;
            DataRow picture = DbTools.GetRecDataRow("Picture", (Guid)pictures.Rows[pictureNumber - 1]["PictureGUID"]);
            if (picture != null && !picture.IsNull("PictureBinary"))
                pictureBox1.Image = Image.FromStream(new MemoryStream((byte[])picture["PictureBinary"]));
        }

        /// <summary>
        /// A product button of the touch panel adds its material on the next line, as a search does.
        /// </summary>
        private void ProductBtn_Click(object sender, DataRow row)
        {
            if (row == null)
                return;
            m_throwDataEnrolling = false;
            AddMaterial(row, m_NewRow, (Guid)row["GUID"], (string)row["Code"], (string)row["Name"], row.IsNull("LatinName") ? "" : (string)row["LatinName"]);
            m_throwDataEnrolling = true;
            FormateItemGridView();
        }

        /// <summary>
        /// Asks for another user's log-on name and password. True when that user is an
        /// administrator or has the POS option permName (e.g. CanMoveCashToMainCash) set.
        /// </summary>
        public bool GetPermitionFromOtherUser(string permName)
        {
            PosDialog f = new PosDialog();
            f.SetDialog("Permission", "Permission of another user", 300, 120);
            TextBox userBox = new TextBox() { Location = new Point(110, 12), Width = 176 };
            TextBox passBox = new TextBox() { Location = new Point(110, 44), Width = 176, UseSystemPasswordChar = true };
            f.Controls.AddRange(new Control[] {
                new Label() { Text = "User name", Location = new Point(10, 15), Width = 95 }, userBox,
                new Label() { Text = "Password", Location = new Point(10, 47), Width = 95 }, passBox });
            f.AddOkCancel(f, 110, 80, (s, e) => f.DialogResult = DialogResult.OK);
            if (f.ShowDialog(this) != DialogResult.OK)
                return false;

            DataAccess.BaseClass.UserInfo userInfo = new DataAccess.BaseClass.UserInfo();
            if (new Business.User().CheckLoginInfo_GetPermition(userBox.Text, passBox.Text, ref userInfo) != Business.User.CheckLoginInfoResult.Ok)
            {
                MessageBox.Show(GetString("IncorrectUserNameOrPassword"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                return false;
            }
            if (userInfo.m_Admin)
                return true;
            DataRow[] rows = AccDataAccess.POS.GetPostConfigOfUser(userInfo.m_Guid).Select("Name = '" + permName.Replace("'", "''") + "'");
            if (rows.Length > 0 && !rows[0].IsNull("Value"))
            {
                string v = Convert.ToString(rows[0]["Value"]).Trim();
                if (v == "1" || v.ToLower() == "true")
                    return true;
            }
            MessageBox.Show(GetString("YouDontHavePermission"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            return false;
        }
        #endregion
    }
}
