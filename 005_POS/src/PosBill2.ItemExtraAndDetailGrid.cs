/*
 * Keeps each item row's extra charge consistent in two forms, a money amount in the ExtraValue
 * column and a fraction in the ExtraRatio column, and re-totals the row after either one changes.
 * It also formats numeric detail-grid cells, handles the detail grid's function keys, and sets the
 * window caption from the bill type row. Each cell shows a formatted string in Value and keeps the
 * raw number in Tag. After a cell is set, its counterpart is derived from the row total and
 * ReCalcTotalPrice runs, so the stored and derived figures stay in step.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WindowsInterface;
using System.Runtime.InteropServices;
using WindowsInterface.Functions;
using DataAccess;
using ControlLibrary;
using AccDataAccess;

namespace POS
{
	public partial class PosBill2 : BaseForm
	{
        /// <summary>
        /// The first two characters of val are skipped and leading zeros trimmed, so "xx0012.5"
        /// parses to 12.5. If parsing fails, valDou is 0, and negatives are clamped to 0. The write
        /// goes to the current cell's row, and only if that row's first cell has a Tag. A val
        /// shorter than two characters makes Substring throw, which the empty catch absorbs. The
        /// method returns false only when the ExtraValue column is absent.
        /// </summary>
        private bool ChangeItemExtraValue(string val,int eRowIndex, DataGridViewCell cell)
        {
            if (m_ItemGrid.Columns.Contains("ExtraValue") == false)
                return false;
            double valDou = 0;
            try
            {
                double.TryParse(val.Substring(2, val.Length - 2).TrimStart('0'), out valDou);
                if (valDou < 0)
                    valDou = 0;
                if(m_ItemGrid.CurrentCell != null && m_ItemGrid[0, m_ItemGrid.CurrentCell.RowIndex].Tag != null)
                {
                    var c = (m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex]).Cells["ExtraValue"];
                    c.Value = StsticValue.GetPriceFormates(valDou);
                    c.Tag = valDou;
                    UpdateExtraRatioOfExtraValueOfRow(m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex]);
                    ReCalcTotalPrice(m_ItemGrid.CurrentCell.RowIndex);
                }
            }
            catch { }

            return true;
        }
        /// <summary>
        /// Works like ChangeItemExtraValue, but it is gated by the option that allows item discount
        /// changes. The input is a percentage, so "xx15" gives 15, which is stored as Tag 0.15 and
        /// shown as "15 %". The derived amount is then taken from the ratio.
        /// </summary>
        private bool ChangeItemExtraRatio(string val, int eRowIndex, DataGridViewCell cell)
        {

            if (!m_POSoptions.m_CanChangeItemDisc)
                return false;

            if (m_ItemGrid.Columns.Contains("ExtraRatio") == false)
                return false;
            double valDou = 0;
            try
            {
                double.TryParse(val.Substring(2, val.Length - 2).TrimStart('0'), out valDou);
                if (valDou < 0)
                    valDou = 0;
                valDou = valDou / 100;
                if (m_ItemGrid.CurrentCell != null && m_ItemGrid[0, m_ItemGrid.CurrentCell.RowIndex].Tag != null)
                {
                    var c = m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex].Cells["ExtraRatio"];
                    c.Value = StsticValue.GetPriceFormates(valDou * 100) + " %";
                    c.Tag = valDou;
                    UpdateExtraValueOfExtraRatioOfRow(m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex]);
                    ReCalcTotalPrice(m_ItemGrid.CurrentCell.RowIndex);
                }
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Takes an already numeric amount, so no prefix is stripped and no negative clamp is
        /// applied. The target is still the current cell's row.
        /// </summary>
        private bool SetItemExtraValue(double val, int eRowIndex, DataGridViewCell cell)
        {
            if (m_ItemGrid.Columns.Contains("ExtraValue") == false)
                return false;
            try
            {
                if (m_ItemGrid.CurrentCell != null && m_ItemGrid[0, m_ItemGrid.CurrentCell.RowIndex].Tag != null)
                {
                    var c = (m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex]).Cells["ExtraValue"];
                    c.Value = StsticValue.GetPriceFormates(val);
                    c.Tag = val;
                    UpdateExtraRatioOfExtraValueOfRow(m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex]);
                    ReCalcTotalPrice(m_ItemGrid.CurrentCell.RowIndex);
                }
            }
            catch { }

            return true;
        }
        /// <summary>
        /// Takes a percentage and stores it as a fraction, so 20 becomes 0.2. This method writes to
        /// the row given by eRowIndex, yet it still needs some current cell to be set.
        /// </summary>
        private bool SetItemExtraRatio(double val, int eRowIndex)
        {
            if (m_ItemGrid.Columns.Contains("ExtraRatio") == false)
                return false;
            try
            {
                val = val / 100;
                if (m_ItemGrid.CurrentCell != null && m_ItemGrid[0, eRowIndex].Tag != null)
                {
                    var c =  (m_ItemGrid.Rows[eRowIndex]).Cells["ExtraRatio"];
                    c.Value = StsticValue.GetPriceFormates(val * 100) + " %";
                    c.Tag = val;
                    UpdateExtraValueOfExtraRatioOfRow(m_ItemGrid.Rows[eRowIndex]);
                    ReCalcTotalPrice(eRowIndex);
                }
            }
            catch (Exception ) { }

            return true;
        }
        private void UpdateExtraValueOfExtraRatioOfRow(DataGridViewRow r)
        {
            // Amount = |row total| × ratio. For example, a total of 200 with a ratio of 0.15 gives
            // 30. When the total is 0, the existing ExtraValue cell is left unchanged.
            double row_discVal = GetTotalValueOfRow(r);
            double valDou = GetExtraRatioOfRow(r);
            var c = Math.Abs(row_discVal) * valDou;

            if (m_ItemGrid.Columns.Contains("ExtraValue") && row_discVal != 0)
            {
                r.Cells["ExtraValue"].Value = StsticValue.GetPriceFormates(c);
                r.Cells["ExtraValue"].Tag = c;
            }
        }
        private void UpdateExtraRatioOfExtraValueOfRow(DataGridViewRow r)
        {


            // Ratio = amount / row total. For example, 30 / 200 = 0.15, shown as "15 %". A zero
            // total skips the division, and a negative total computes a ratio but does not write
            // it.
            double row_discVal = GetTotalValueOfRow(r);
            double valDou = GetExtraValueOfRow(r);
            if (row_discVal != 0)
            {
                var c = valDou / row_discVal;
                if (m_ItemGrid.Columns.Contains("ExtraRatio") && row_discVal > 0)
                {
                    r.Cells["ExtraRatio"].Value = StsticValue.GetPriceFormates(c * 100) + " %";
                    r.Cells["ExtraRatio"].Tag = c;
                }
            }
        }

		/// <summary>
		/// A new SearchEngine is built on each call. Latin captions are used only when the layout
		/// is not right-to-left and a Latin caption was supplied.
		/// </summary>
		private ControlLibrary.SearchEngine.SearchResults Search(string sText, string TableName, string Fields, string FieldsCaption,string FieldsCaptionLatin)
		{
            string fieldCaption = FieldsCaption;
            if (!(DataAccess.BaseClass.m_RToL) && FieldsCaptionLatin != "")
                fieldCaption = FieldsCaptionLatin;
            ControlLibrary.SearchEngine searchEngine;
            searchEngine = new SearchEngine(TableName, Fields, fieldCaption, "");
			return searchEngine.Search(sText);
		}
		private void m_DetailGrid_ForDouble(object sender, DataGridViewCellEventArgs e)
		{
            var cell = (sender as DataGridView)[e.ColumnIndex, e.RowIndex];
            double valDou;
            // A trailing '%' is trimmed before parsing, so "5%" parses as 5. Text that cannot be
            // parsed clears both Tag and Value.
            if (!double.TryParse(Convert.ToString(cell.Value).TrimEnd('%'), out valDou))
            {
                cell.Tag = null;
                cell.Value = null;
                return;
            }

            string colName = (sender as DataGridView).Columns[e.ColumnIndex].Name;
            // VATRatio must be tested before the broader "VAT" check, since its name contains
            // "VAT". Only this branch stores a fraction: 5 is shown as "5 %" with Tag 0.05.
            if (colName.Contains("VATRatio"))
            {
                cell.Value = StsticValue.GetPriceFormates(valDou) + " %";
                cell.Tag = valDou / 100;
                return;
            }
            else if (colName.Contains("Price") || colName.Contains("VAT") || colName.Contains("Disc") || colName.Contains("Ext"))
                cell.Value = StsticValue.GetPriceFormates(valDou);
            else if (colName.Contains("Qty"))
            {
                cell.Value = StsticValue.GetQtyFormates(valDou);
            }
            else
                cell.Value = StsticValue.GetCurrencyFormates(valDou);

            // Price, VAT, discount, "Ext" and quantity columns, and all others, keep the parsed
            // number unchanged in Tag; only the display format differs.
            cell.Tag = valDou;
        }
        private void CheckQty(object sender, DataGridViewCellEventArgs e)
        {
        }

		private void m_DetailGrid_KeyDown(object sender, KeyEventArgs e)
		{
			if((sender as DataGridView).CurrentCell == null)
			return;
			// F3 on the barcode column hands the current cell's position to material processing.
			if ((sender as DataGridView).Columns[(sender as DataGridView).CurrentCell.ColumnIndex].Name == "BarCodeCol"
				&& (e.KeyCode == Keys.F3))
			{
				int columnIndex = (sender as DataGridView).CurrentCell.ColumnIndex;
				int rowIndex = (sender as DataGridView).CurrentCell.RowIndex;
				m_DetailGrid_ProcessMaterial(sender, columnIndex, rowIndex);
			}
			// Delete clears every selected cell, including the GUID of GUID cells, then
			// recalculates the totals once for the whole batch.
			if ((sender as DataGridView).SelectedCells.Count > 0 && e.KeyCode == Keys.Delete)
			{
				foreach (DataGridViewCell cell in (sender as DataGridView).SelectedCells)
				{
					cell.Tag = null;
					cell.Value = null;
					if (cell.GetType() == typeof(GUIDCell))
						((GUIDCell)cell).GUID = Guid.Empty;
				}
				CalcTotales();
			}
			// F4 acts only with exactly one selected cell. It copies Tag, Value and any GUID from
			// the cell directly above it. Rows other than the first get the copy.
			if (e.KeyCode == Keys.F4 && (sender as DataGridView).SelectedCells.Count == 1)
			{
				DataGridViewCell cell = (sender as DataGridView).SelectedCells[0];
				string name = (sender as DataGridView).Columns[cell.ColumnIndex].Name;
				if (cell.RowIndex > 0)
				{
					if (name == "BarCodeCol")
					{
                        m_throwDataEnrolling = false;
						cell.Tag = (sender as DataGridView)[cell.ColumnIndex, cell.RowIndex - 1].Tag;
						cell.Value = (sender as DataGridView)[cell.ColumnIndex, cell.RowIndex - 1].Value;
                        m_throwDataEnrolling = true;
                        // The copied Tag is used as ItemRowInfo to pick the default unit for this
                        // row; with no item above, the unit and price cells are cleared.
                        m_ItemGrid_FillDefaultUnity(cell.Tag == null ? Guid.Empty : ((ItemRowInfo)(cell.Tag)).MatGUID, cell.RowIndex);

					}
					else
					{
						cell.Tag = (sender as DataGridView)[cell.ColumnIndex, cell.RowIndex - 1].Tag;
						cell.Value = (sender as DataGridView)[cell.ColumnIndex, cell.RowIndex - 1].Value;
					}
					if (cell.GetType() == typeof(ControlLibrary.GUIDCell))
					{
						((ControlLibrary.GUIDCell)cell).GUID = ((ControlLibrary.GUIDCell)((sender as DataGridView)[cell.ColumnIndex, cell.RowIndex - 1])).GUID;
					}
				}
				// After the copy, the selection moves down one row unless this is the last row.
				// Repeated F4 presses therefore fill a column downward.
				if (cell.RowIndex < (sender as DataGridView).Rows.Count - 1)
				{
					(sender as DataGridView).CurrentCell = (sender as DataGridView)[cell.ColumnIndex, cell.RowIndex + 1];
				}
			}
			// F8 reads the item info from m_ItemGrid's BarcodeCol Tag at the current row index. It
			// requires an item GUID and a non-empty Qty.
			if (e.KeyCode == Keys.F8)
			{
				int currentCell = (sender as DataGridView).CurrentCell.ColumnIndex;
				int currentIndex = (sender as DataGridView).CurrentCell.RowIndex;
				DataGridViewRow row = this.m_ItemGrid.Rows[currentIndex];
				ItemRowInfo iRow=(ItemRowInfo)this.m_ItemGrid.Rows[currentIndex].Cells["BarcodeCol"].Tag;
				if (iRow != null && iRow.MatGUID != Guid.Empty && row.Cells["Qty"].Value != null && DBNull.Value != row.Cells["Qty"].Value && "" != (string)row.Cells["Qty"].Value)
				{
					// The number of serials equals the quantity times the unit factor, truncated
					// to an integer. For example, 2 units with a factor of 12 give 24. A result of
					// 0 or less opens no dialog.
					int qty = (int)((double)GetQtyValueOfRow(row)*iRow.UnityFact);
					if (qty>0)
					{
						// The serial table is created lazily with SN and Notes columns. The
						// dialog's table replaces it only when OK is chosen.
						if(iRow.m_SerialNumTable==null)
						{
							iRow.m_SerialNumTable=new System.Data.DataTable();
							iRow.m_SerialNumTable.Columns.Add("SN");
							iRow.m_SerialNumTable.Columns.Add("Notes");
						}						
						SerialNum serNum = new SerialNum(qty,iRow.m_SerialNumTable,this);
						if(serNum.ShowDialog()== DialogResult.OK)
						{
							iRow.m_SerialNumTable = serNum.m_SerialNumTable;
						}
					}
				}
			}
            // F7 has the same row requirements as F8. It attaches a chosen image file to the row's
            // item info.
            if (e.KeyCode == Keys.F7)
            {
                int currentCell = (sender as DataGridView).CurrentCell.ColumnIndex;
                int currentIndex = (sender as DataGridView).CurrentCell.RowIndex;
                DataGridViewRow row = this.m_ItemGrid.Rows[currentIndex];
                ItemRowInfo iRow = (ItemRowInfo)this.m_ItemGrid.Rows[currentIndex].Cells["BarcodeCol"].Tag;
                if (iRow != null && iRow.MatGUID != Guid.Empty && row.Cells["Qty"].Value != null && DBNull.Value != row.Cells["Qty"].Value && "" != (string)row.Cells["Qty"].Value)
                {
                    OpenFileDialog f = new OpenFileDialog();
                    f.Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png";
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // The Bitmap constructor raises ArgumentException for a file it cannot
                            // read as an image. That message is shown with the application title,
                            // and the row's image is left unchanged.
                            Image img = new Bitmap(f.FileName);
                            iRow.m_Image = img;
                        }
                        catch (ArgumentException ex)
                        {
                            MessageBox.Show(ex.Message, GetString("Application"));
                        }
                    }
                }
            }
        }
            private void currencyComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Any currency selection change marks the bill as modified.
			m_Changed = true;
		}

		private void loadBillTypeRow(System.Guid billGUID)
		{
			// The bill type row is fetched by bill GUID and cached in m_BillTypeRow for later
			// caption writes.
			this.m_BillTypeRow = BillData.GetTypeRowOfBillGuid(billGUID);

			// The Latin name is used only when the layout is not right-to-left and that name is
			// non-empty; otherwise the native Name is used.
			if (!DataAccess.BaseClass.m_RToL && (string)this.m_BillTypeRow["LatinName"] != "")
			{
				this.Text = (string)this.m_BillTypeRow["LatinName"];
				return;
			}
			this.Text = (string)this.m_BillTypeRow["Name"];
		}
		/// <summary>
		/// Applies the same caption rule as loadBillTypeRow, but to the cached m_BillTypeRow, so
		/// that row must already be set.
		/// </summary>
		private void WriteBillTypeRow()
		{
			if (!DataAccess.BaseClass.m_RToL && (string)this.m_BillTypeRow["LatinName"] != "")
			{
				this.Text = (string)this.m_BillTypeRow["LatinName"];
				return;
			}
			this.Text = (string)this.m_BillTypeRow["Name"];
		}
	}
}
