/*
 * Turns cashier input into bill-grid rows. Date cells are parsed into day-month-year values. The
 * text in AddItemLabel is routed by its prefix to price, discount, extra, quantity, notes or unit
 * changes; any other text is looked up as a barcode. m_NewRow is shared state marking the next row
 * to fill, and it advances only when a material lands on a fresh row. AddMaterial merges into a
 * matching row or fills a new one from the material record, then ProcessPromOffer applies the
 * first matching offer as a discount and recalculates totals.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using WindowsInterface;
using System.Data.OleDb;
using DataAccess;
using ControlLibrary;
using AccDataAccess;
using System.Management ;

namespace POS
{
	public partial class PosBill2 : BaseForm
	{
		//**************
		void m_DetailGrid_ProcessDate(Object sender, int eColumnIndex, int eRowIndex)
		{
			// The cell is read from the grid that raised the event, so the same handler works for
			// any grid wired to it.
			DataGridViewCell cell=(sender as DataGridView)[eColumnIndex, eRowIndex];
			{
				String str=Convert.ToString(cell.Value);
				// An empty cell is left as it is, with no parsing and no tag change.
				if(str != "")
				{
					try 
					{
						//11 /3
						//11-3-2004
						char[] charArray={'-','/'};
						// The number of parts decides the date: one part is a day in the current
						// month and year, two are day and month in the current year, three are
						// day, month and year. For example, "11/3" splits into ["11","3"] and
						// gives 11 March of the current year.
						String [] sArr=str.Split(charArray);
						DateTime dt=DateTime.MinValue;
						switch(sArr.Length)
						{
							case 1:
								dt=new DateTime(DateTime.Now.Year, DateTime.Now.Month,Int32.Parse(sArr[0]));
								break;
							case 2:
								dt=new DateTime(DateTime.Now.Year,Int32.Parse(sArr[1]),Int32.Parse(sArr[0]));
								break;
							case 3:
								dt=new DateTime(Int32.Parse(sArr[2]),Int32.Parse(sArr[1]),Int32.Parse(sArr[0]));
								break;
						}
					
						// Four or more parts leave dt at MinValue, so the typed text and the
						// existing Tag stay untouched.
						if(dt != DateTime.MinValue)
						{
							// Tag keeps the real DateTime for later use, while Value shows it as
							// dd-MM-yyyy.
							cell.Tag=dt;
							cell.Value=dt.ToString("dd-MM-yyyy");
						}
					}
					catch
					{
						// A non-numeric part or an impossible date such as "31/2" throws, and both
						// the text and the tag are cleared.
						cell.Value="";				
						cell.Tag=null;
					}
				}
			}
		}

		//**************
		void m_DetailGrid_ProcessMaterial(Object sender, int eColumnIndex, int eRowIndex)
		{
			// Makes sure row m_NewRow exists by appending one row when it is past the last index.
			if(m_NewRow > m_ItemGrid.Rows.Count-1)
				m_ItemGrid.Rows.Add(1);
		
			DataGridViewRow elem= (sender as DataGridView).Rows[m_NewRow];

			// The cell comes from row m_NewRow, not eRowIndex; the passed row index only supplies
			// the column.
			DataGridViewCell cell=(sender as DataGridView)[eColumnIndex, m_NewRow];

			//	Fill item
			String val=AddItemLabel.Text.TrimStart().TrimEnd();
			// Whitespace-only input does nothing. Input whose length and prefix match
			// m_barcodeConfig is tried first through SearchBarcodeUnit with true. It returns early
			// on both success and failure, so it never reaches the prefix checks below.
			if(val != "")
			{
				//	Handle Barcode
				if(val.Length == m_barcodeConfig.Length && 
					m_barcodeConfig.Prefix == val.Substring(0, m_barcodeConfig.PrefixLen))
				{
					//	SN
					if(SearchBarcodeUnit(true, val, m_NewRow, cell)== true)
					{
						// On success, the grid is reformatted and the newly filled row becomes
						// selected and current.
						FormateItemGridView();
						m_ItemGrid[0,m_NewRow].Selected=true;
						// Noting the current row before the move lets ShowInfo be called here only
						// when the current row did not change.
						int nRowIndex=m_ItemGrid.CurrentCell.RowIndex;
						m_ItemGrid.CurrentCell=m_ItemGrid[0,m_NewRow];
						// call ShowInfo at the last call of ItemGrid_CurrentCellChanged
						// in this function dont call ShowInfo is called 2 end 3 times
						if(nRowIndex == m_NewRow)
							ShowInfo("BillMat", ((ItemRowInfo)m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex].Cells["BarCodeCol"].Tag).MatGUID);
						// m_NewRow advances only after a successful lookup, so the next scan goes
						// to the following row.
						++m_NewRow;
						return;
					}
					// On failure the row is painted red and two beeps sound; m_NewRow stays put,
					// so the next input reuses this row.
					m_ItemGrid.Rows[m_NewRow].DefaultCellStyle.BackColor = Color.Red;
					System.Console.Beep();
					System.Console.Beep();
					return;
				}

				//	Price
				if(val.StartsWith("s") || val.StartsWith("S") || val.StartsWith("س")
					|| val.StartsWith("p") || val.StartsWith("P")	// or // P // S
					)
				{
					// Prefixes are tested in order and the first match wins. The whole string,
					// prefix included, is passed on, e.g. "p12.5" goes to ChangePrice.
					ChangePrice(val, m_NewRow, cell);
				}
				//	Discount ratio
				else if( val.StartsWith("DR") || val.StartsWith("dr") || val.StartsWith("ko") || val.StartsWith("KO") || val.StartsWith("نخ") || val.StartsWith("،×"))
				{
					// Two-letter discount-ratio prefixes are checked before the single "d" below,
					// so "DR5" changes the ratio and "D5" changes the discount value.
					ChangeItemDiscRatio(val, m_NewRow, cell);
				}
				else if( val.StartsWith("d") || val.StartsWith("D") || val.StartsWith("ow") || val.StartsWith("OW") || val.StartsWith("خص") || val.StartsWith("×ً"))
				{
					// Reached only when no ratio prefix matched, so a leading d or D here means a
					// discount value.
					ChangeItemDiscValue(val, m_NewRow, cell);
				}
				//	Extra ratio
				else if( val.StartsWith("AR") || val.StartsWith("ar") || val.StartsWith("kq") || val.StartsWith("KQ") || val.StartsWith("نض") || val.StartsWith("،َ"))
				{
					// "AR" and its listed variants are checked before plain "a", so "AR10" sets an
					// extra ratio and "A10" sets an extra value.
					ChangeItemExtraRatio(val, m_NewRow, cell);
				}
				else if( val.StartsWith("a") || val.StartsWith("A") || val.StartsWith("hq") || val.StartsWith("HQ") || val.StartsWith("اض") || val.StartsWith("أَ"))
				{
					ChangeItemExtraValue(val, m_NewRow, cell);
				}
				//	Qty
				else if(val.StartsWith(";") || val.StartsWith("ك") || val.StartsWith("q") || val.StartsWith("Q"))
				{
					// Quantity input starts with ";", q, Q or the other listed letter.
					ChangeQty(val, m_NewRow, cell);
				}
				//Notes
				else if(val.StartsWith("l ") || val.StartsWith("م ") || val.StartsWith("n ") || val.StartsWith("N "))
				{
					// Notes prefixes include a trailing space, so "n hello" becomes a note, while
					// "nut" falls through to the barcode lookup.
					ChangeNotes(val, m_NewRow, cell);
				}
				// Unit
				else if(val.StartsWith("‘") || val.StartsWith("و") || val.StartsWith("u") || val.StartsWith("U"))
				{
					// Unit changes apply to the row the cashier currently has selected, not to
					// m_NewRow.
					int iRowIndex=m_ItemGrid.CurrentCell.RowIndex;
					// Drops the one-character prefix and surrounding spaces, e.g. "u box" gives
					// "box"; a bare "u" leaves an empty string and nothing happens.
					val = val.Substring(1, val.Length-1).TrimStart(new char[] {' '}).TrimEnd(new char[] {' '});
					if(val != "")
						ProcessUnit(iRowIndex, val);
				}
				//	Barcode
				else
				{
					// Any unmatched text is looked up through SearchBarcodeUnit with false.
					// Success and failure are handled the same way as for configured barcodes.
					if(SearchBarcodeUnit(false, val, m_NewRow, cell)== true)
					{
						FormateItemGridView();
						m_ItemGrid[0,m_NewRow].Selected=true;
						int nRowIndex=m_ItemGrid.CurrentCell.RowIndex;
						m_ItemGrid.CurrentCell=m_ItemGrid[0,m_NewRow];
						// call ShowInfo at the last call of ItemGrid_CurrentCellChanged
						// in this function dont call ShowInfo is called 2 end 3 times
						if(nRowIndex == m_NewRow)
							ShowInfo("BillMat", ((ItemRowInfo)m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex].Cells["BarCodeCol"].Tag).MatGUID);
						++m_NewRow;
					}
					else 
					{
						m_ItemGrid.Rows[m_NewRow].DefaultCellStyle.BackColor = Color.Red;
						System.Console.Beep();
						System.Console.Beep();
					}
				}
			}
		}

		//**************
		private void EmptyRowItem(int eRowIndex)
		{
			// Column 0 only supplies the row index. Each column below is cleared only when the
			// grid has it, so layouts without that column are skipped.
			DataGridViewCell cell=m_ItemGrid[0, eRowIndex];

			if(m_ItemGrid.Columns.Contains("Qty"))
			{
				// Value and Tag are both cleared, because other code reads quantities from Tag and
				// shows them from Value.
				m_ItemGrid["Qty", cell.RowIndex].Value="";
				m_ItemGrid["Qty", cell.RowIndex].Tag=null;
			}

			if(m_ItemGrid.Columns.Contains("Price"))
			{
				m_ItemGrid["Price", cell.RowIndex].Value="";
				m_ItemGrid["price", cell.RowIndex].Tag=null;
			}
			
			if(m_ItemGrid.Columns.Contains("TotalPrice"))
			{
				m_ItemGrid["TotalPrice", cell.RowIndex].Value="";
				m_ItemGrid["TotalPrice", cell.RowIndex].Tag=null;
			}

			if(m_ItemGrid.Columns.Contains("noteCol"))
			{
				m_ItemGrid["noteCol", cell.RowIndex].Value="";
			}
		
			if(m_ItemGrid.Columns.Contains("Qty2"))
			{
				m_ItemGrid["Qty2", cell.RowIndex].Value="";
				m_ItemGrid["Qty2", cell.RowIndex].Tag=null;
			}

			if(m_ItemGrid.Columns.Contains("Qty3"))
			{
				m_ItemGrid["Qty3", cell.RowIndex].Value="";
				m_ItemGrid["Qty3", cell.RowIndex].Tag=null;
			}
			
			if(m_ItemGrid.Columns.Contains("Unit2"))
				m_ItemGrid["Unit2",cell.RowIndex].Value="";

			if(m_ItemGrid.Columns.Contains("Unit3"))
				m_ItemGrid["Unit3",cell.RowIndex].Value="";
			
			if(m_ItemGrid.Columns.Contains("Unit2Facr"))
				m_ItemGrid["Unit2Val",cell.RowIndex].Value="";

			if(m_ItemGrid.Columns.Contains("Unit2Facr"))
				m_ItemGrid["Unit2Val",cell.RowIndex].Value="";
			
			if(m_ItemGrid.Columns.Contains("Unit3Facr"))
				m_ItemGrid["Unit3Val",cell.RowIndex].Value="";
			// After clearing, the row's unit defaults are reset with an empty material GUID.
			m_ItemGrid_FillDefaultUnity(Guid.Empty, cell.RowIndex);
		}

		//**************
		private bool SearchCustomer()
		{
			// Opens a customer search over vwNVCustomer with no initial filter.
			string defTablesList = "Code;Name;LatinName;Mobile;Phone1";

			string eColumnsList = "Code;Name;LatinName;Mobile;Phone1";
	
			String tableName="vwNVCustomer";

			String columnsList= "Code;Name;LatinName;Mobile;Phone1";
			String obligColumnsList=defTablesList;
			// The obligatory column list depends on the right-to-left flag when the alternative
			// list is non-empty.
			if(!DataAccess.BaseClass.m_RToL && eColumnsList!="")
				obligColumnsList=eColumnsList;
			SearchEngine.SearchResults rows=new SearchEngine(tableName, columnsList, obligColumnsList,"Name").Search("");
			// Only the first result is used: it sets the bill's customer GUID and the label text.
			if(rows != null && rows.Count > 0)
			{						
				m_Bill_Ext_Struct.m_CustGUID=rows[0].m_Guid;
				Custlabel.Text=rows[0].m_Name;
				return true;
			}

			// With no result, the customer is cleared and the method returns false.
			m_Bill_Ext_Struct.m_CustGUID= Guid.Empty;
			Custlabel.Text="";

			return false;
		}

		//**************
		private bool SearchMaterial(string val, int eRowIndex, DataGridViewCell cell)
		{
			string defTablesList= "Code;Name;GroupName;ParentGroupName;EndUserPrice;LatinName";

             string eColumnsList = "Code;Name;GroupName;ParentGroupName;EndUserPrice;LatinName";

			String tableName="vwNVMaterial";

			// The displayed columns include PR6U1 in the place where the obligatory lists have
			// EndUserPrice.
			String columnsList= "Code;Name;GroupName;ParentGroupName;PR6U1;LatinName";

			String obligColumnsList=defTablesList;
			if(!DataAccess.BaseClass.m_RToL && eColumnsList!="")
				obligColumnsList=eColumnsList;
            // The search starts pre-filtered with the typed text.
            SearchEngine.SearchResults rows = new SearchEngine(tableName, columnsList, obligColumnsList, "").Search(val);
			if(rows != null && rows.Count > 0)
			{		
				// Every selected result not merged into an existing row is placed on consecutive
				// rows starting at eRowIndex, e.g. three results at row 4 fill rows 4, 5 and 6.
				int nRow=eRowIndex;
				for(int i=0;i<rows.Count ;i++)
				{
					// AddMaterial advances m_NewRow only when it fills a new row. When it merely
					// raises the quantity of an existing row, nRow stays so the next result reuses
					// the slot.
					int nPrevNewRow=m_NewRow;
					AddMaterial( rows[i].m_DataRow, nRow, rows[i].m_Guid, rows[i].m_Code, rows[i].m_Name, rows[i].m_LatinName) ;
					if(m_NewRow != nPrevNewRow)
						++nRow;
				}
				return true ;
			}
			else
			{
				// With no results, the cell's text and tag are cleared and unit defaults are reset
				// for that row.
				cell.Tag = null;
				cell.Value = null;
				m_ItemGrid_FillDefaultUnity(Guid.Empty, cell.RowIndex);
				return false;
			}
		}
        private void AddMaterial(DataRow matRow, int RowIndex, Guid matGUID, string Code, string Name, string LatinName)
        {
            bool IsMaterialFounded = false;
            // When the option is on, the first row already holding this material GUID has its
            // quantity raised by one (e.g. 2 becomes 3) and its Qty cell becomes current. The
            // method then returns, so promotion, return checks and ShowInfo below are skipped.
            if (m_POSoptions.AssemblageMaterialWhenEnterAdd)
            {
                foreach (DataGridViewRow ee in this.m_ItemGrid.Rows)
                {
                    if (ee.Cells["BarCodeCol"].Tag != null &&
                        ((ItemRowInfo)ee.Cells["BarCodeCol"].Tag).MatGUID != System.Guid.Empty &&
                        ((ItemRowInfo)ee.Cells["BarCodeCol"].Tag).MatGUID == matGUID)
                    {
                        IsMaterialFounded = true;
                        DataGridViewRow elem = ee;
                        double qty = GetQtyValueOfRow(elem);
                        // Value holds the formatted quantity and Tag holds the number that
                        // GetQtyValueOfRow and recalculation rely on.
                        elem.Cells["Qty"].Value = DataAccess.StsticValue.GetQtyFormates(qty + 1);
                        elem.Cells["Qty"].Tag = qty + 1;
                        this.m_ItemGrid.CurrentCell = elem.Cells["Qty"];
                        ReCalcRowValues(elem.Index); // refresh value panel
                        return;
                    }
                }
            }

            if (!IsMaterialFounded)
            {
                // A row index past the end appends a row, and that new row's index is used.
                if (RowIndex >= this.m_ItemGrid.Rows.Count)
                    RowIndex = m_ItemGrid.Rows.Add(1);

                DataGridViewCell cell = this.m_ItemGrid[0, RowIndex];

                Guid guid = matGUID;
                string val = Name;
                // In a left-to-right layout the Latin name is shown when it is non-empty;
                // otherwise the name is used.
                if (RightToLeft == System.Windows.Forms.RightToLeft.No && LatinName != "")
                    val = LatinName;


                cell.Value = DataAccess.DbTools.GetCodeName(val, Code);

                ItemRowInfo matRowInfo = new ItemRowInfo();
                matRowInfo.MatGUID = guid;
                // The matRow argument is replaced by a fresh read of the material record. If no
                // record comes back, the row keeps only its display text and m_NewRow does not
                // advance.
                DataSet ds = DataAccess.DbTools.GetRec(AccDataAccess.AccDbConst.Tables.Material, guid);
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    matRow = ds.Tables[0].Rows[0];
                    matRowInfo.m_MatRow = matRow;
                    matRowInfo.Unit1Name = (string)matRow["Unit1"];
                    matRowInfo.Unit2Name = (string)matRow["Unit2"];
                    matRowInfo.Unit3Name = (string)matRow["Unit3"];
                    matRowInfo.Unit2Fact = (double)matRow["Unit2Val"];
                    matRowInfo.Unit3Fact = (double)matRow["Unit3Val"];
                    // Options is a bit set: a clear bit 1 or 2 marks Unit2 or Unit3 as linked,
                    // while a set bit 4 or 8 enables or forces item detail quantities. For
                    // example, Options 5 gives Unit2LinkFact false, Unit3LinkFact true,
                    // UseItemDetQty true and MustItemDetQty false.
                    matRowInfo.Unit2LinkFact = ((long)matRow["Options"] & 1L) == 0;
                    matRowInfo.Unit3LinkFact = ((long)matRow["Options"] & 2L) == 0;
                    matRowInfo.UseItemDetQty = ((long)matRow["Options"] & 4L) != 0;
                    matRowInfo.MustItemDetQty = ((long)matRow["Options"] & 8L) != 0;
                    matRowInfo.SNFlag = (bool)matRow["SNFlag"];
                    matRowInfo.ForceInSN = (bool)matRow["ForceInSN"];
                    matRowInfo.ForceOutSN = (bool)matRow["ForceOutSN"];
                    cell.Tag = matRowInfo;

                    //	QTy
                    DataGridViewCell qtyCell = this.m_ItemGrid.Rows[cell.RowIndex].Cells["Qty"];
                    // Quantity defaults to 1 only when the cell is empty; an existing quantity is
                    // kept.
                    if (qtyCell.Value == null || qtyCell.Value == (object)"")
                    {
                        qtyCell.Value = DataAccess.StsticValue.GetQtyFormates(1);
                        qtyCell.Tag = (double)1;
                    }

                    //	Price
                    m_ItemGrid_FillDefaultUnity(guid, cell.RowIndex);

                    //	Unit2 Unit3
                    ItemRowInfo barcodeRowInfo = (ItemRowInfo)this.m_ItemGrid.Rows[cell.RowIndex].Cells["BarcodeCol"].Tag;
                    // barcodeRowInfo is the tag set just above, read back after FillDefaultUnity
                    // has run for this row.
                    double qty = GetQtyValueOfRow(this.m_ItemGrid.Rows[cell.RowIndex]);

                    // m_throwDataEnrolling is switched off around the Qty2 and Qty3 writes and
                    // then restored to its saved value.
                    bool tmp = m_throwDataEnrolling;
                    m_throwDataEnrolling = false;
                    DataGridViewRow elem2 = this.m_ItemGrid.Rows[cell.RowIndex];
                    if (this.m_ItemGrid.Columns.Contains("Qty2"))
                    {
                        if (barcodeRowInfo.Unit2Fact > 0)
                        {
                            // The secondary quantity is qty × UnityFact ÷ Unit2Fact. For example,
                            // 2 of a unit with factor 12 and a Unit2 factor of 6 gives 4.
                            elem2.Cells["Qty2"].Value = DataAccess.StsticValue.GetQtyFormates((qty * barcodeRowInfo.UnityFact) / barcodeRowInfo.Unit2Fact);
                            elem2.Cells["Qty2"].Tag = (qty * barcodeRowInfo.UnityFact) / barcodeRowInfo.Unit2Fact;
                            elem2.Cells["Qty2"].ReadOnly = false;
                        }
                        else
                        {
                            // A factor of zero or less leaves Qty2 empty and read-only, which also
                            // avoids dividing by zero.
                            elem2.Cells["Qty2"].Value = null;
                            elem2.Cells["Qty2"].Tag = null;
                            elem2.Cells["Qty2"].ReadOnly = true;
                        }
                    }
                    if (this.m_ItemGrid.Columns.Contains("Qty3"))
                    {
                        if (barcodeRowInfo.Unit3Fact > 0)
                        {
                            // Qty3 follows the same rule with Unit3Fact.
                            elem2.Cells["Qty3"].Value = DataAccess.StsticValue.GetQtyFormates((qty * barcodeRowInfo.UnityFact) / barcodeRowInfo.Unit3Fact);
                            elem2.Cells["Qty3"].Tag = ((qty * barcodeRowInfo.UnityFact) / barcodeRowInfo.Unit3Fact);
                            elem2.Cells["Qty3"].ReadOnly = false;
                        }
                        else
                        {
                            elem2.Cells["Qty3"].Value = null;
                            elem2.Cells["Qty3"].Tag = null;
                            elem2.Cells["Qty3"].ReadOnly = true;
                        }

                    }
                    m_throwDataEnrolling = tmp;

                    // The current cell moves to row m_NewRow before it advances; SearchMaterial
                    // reads that advance to know a fresh row was used.
                    this.m_ItemGrid[0, m_NewRow].Selected = true;
                    this.m_ItemGrid.CurrentCell = this.m_ItemGrid[0, m_NewRow];
                    ++m_NewRow;
                }
            }
            // Offers are applied to whichever row is current after the steps above.
            ProcessPromOffer();

            // Return bills linked to an original sales bill have the current row checked against
            // it.
            if (m_TypeName == "ReturnBillType" && this.m_OrginalSalesBillNumber != Guid.Empty)
            {
                CheckReturnedItem(m_ItemGrid.CurrentCell.RowIndex);
            }
            // Material info is shown only when the current row carries an ItemRowInfo tag.
            if (m_ItemGrid.CurrentCell.RowIndex < m_ItemGrid.Rows.Count && m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex].Cells["BarCodeCol"].Tag != null)
                ShowInfo("BillMat", ((ItemRowInfo)m_ItemGrid.Rows[m_ItemGrid.CurrentCell.RowIndex].Cells["BarCodeCol"].Tag).MatGUID);

        }

		//**************
		public void ProcessPromOffer()
		{
			// The flag is cleared for the whole offer update, and finally sets it to true whatever
			// it was before.
			m_throwDataEnrolling=false;
			try
			{
				// Rows without a material return early. Finally still resets the flag, but
				// CalcTotales at the end is skipped.
				int iRowIndex=this.m_ItemGrid.CurrentCell.RowIndex;
				if(this.m_ItemGrid.Rows[iRowIndex].Cells["BarCodeCol"].Tag == null || 
					((ItemRowInfo)this.m_ItemGrid.Rows[iRowIndex].Cells["BarCodeCol"].Tag).MatGUID == Guid.Empty)
					return;
				System.Guid matGUID=((ItemRowInfo)this.m_ItemGrid.Rows[iRowIndex].Cells["BarCodeCol"].Tag).MatGUID;
			
				DataGridViewRow elem=this.m_ItemGrid.Rows[iRowIndex];
				double qty=GetQtyValueOfRow(elem);

				// Offers are looked up by material, bill type, current time, customer, cost center
				// and row quantity.
				DataSet ds=PromOfferData.prcMat_GetPromOffers(matGUID, 
					(Guid)m_BillTypeRow["GUID"], 
					DateTime.Now, 
					m_Bill_Ext_Struct.m_CustGUID, 
					m_Bill_Ext_Struct.m_CostCenterGUID,
					qty);

				if (ds == null || ds.Tables.Count == 0)
					return;
				System.Data.DataTable items = ds.Tables[0];
				if(items.Rows.Count == 0)
					return;
				// Only the first returned offer is applied.
				DataRow row=items.Rows[0];

				// Only offer Type 0 changes the row: DiscType 0 sets a fixed discount value, and
				// any other DiscType sets a discount ratio.
				if((int)row["Type"] == 0)
				{

					// Fixed Disc
					if((int)row["DiscType"] == 0)
					{
						double val=(double)row["Disc"];
						SetItemDiscValue(val, iRowIndex, this.m_ItemGrid.CurrentCell);
					}
					//%
					else
					{
						double val=(double)row["Disc"];
						SetItemDiscRatio(val, iRowIndex);
					}
				}
				
				// Two long beeps sound whenever any offer row exists, including types that changed
				// nothing.
				System.Console.Beep(1000, 700);
				System.Console.Beep(1000, 700);
			}
			catch 
			{
			}
			finally
			{
				m_throwDataEnrolling=true;
			}
			// Totals are recalculated after a normal run or a swallowed exception, but not after
			// the early returns.
			CalcTotales();
			
		}


		//**************
		private bool SearchBarcodeUnit_Old(string val, int eRowIndex, DataGridViewCell cell)
		{

			int unity=0;
			string Color="";
			string Size="";
			// The barcode lookup also returns which unit (1 to 3) the barcode belongs to, plus any
			// color and size.
			DataRow matRow=AccDataAccess.MaterialData.FindMatRecByBarcode(val, out unity, out Color, out Size);
			if(unity == 0 || matRow == null)
			{
				// When the option allows, a failed barcode lookup retries the text as a material
				// code.
				if(m_POSoptions.CanUseMaterialCodeAsBarcode) 
				{
					matRow=AccDataAccess.MaterialData.FindMatRecByCode(val, out unity);
				}
			}

			// With no unit or no record, the method returns false and nothing on the row is
			// changed.
			if(unity == 0 || matRow == null)
				return false;

			cell.Value= DataAccess.DbTools.GetCodeName((string)matRow["Name"], (string)matRow["Code"]);
			
			ItemRowInfo matRowInfo=new ItemRowInfo();
			matRowInfo.MatGUID=(Guid)matRow["GUID"];;
			matRowInfo.m_MatRow= matRow;
			cell.Tag=matRowInfo;
			
			DataGridViewCell qtyCell=this.m_ItemGrid.Rows[eRowIndex].Cells["Qty"];
			// Quantity defaults to 1 only when the cell is empty.
			if(qtyCell.Value == null || (string)qtyCell.Value=="")
			{
				qtyCell.Value=DataAccess.StsticValue.GetQtyFormates(1);
				qtyCell.Tag=(double)1;
			}
			
			matRowInfo.Unit1Name=(string)matRow["Unit1"];;
			matRowInfo.Unit2Name=(string)matRow["Unit2"];;
			matRowInfo.Unit3Name=(string)matRow["Unit3"];;
			matRowInfo.Unit2Fact=(double)matRow["Unit2Val"];;
			matRowInfo.Unit3Fact=(double)matRow["Unit3Val"];;
			matRowInfo.Unit2LinkFact=((long)matRow["Options"] & 1L)==0;
			matRowInfo.Unit3LinkFact=((long)matRow["Options"] & 2L)==0;
			matRowInfo.UseItemDetQty=((long)matRow["Options"] & 4L)!=0;
			matRowInfo.MustItemDetQty=((long)matRow["Options"] & 8L)!=0;
			matRowInfo.SNFlag=(bool)matRow["SNFlag"];
			matRowInfo.ForceInSN=(bool)matRow["ForceInSN"];
			matRowInfo.ForceOutSN=(bool)matRow["ForceOutSN"];
			matRowInfo.unity=unity;

			// The scanned unit chooses the unit name, factor, barcode and six prices from the
			// matching U1, U2 or U3 columns. Unit 1 always has factor 1, and unit 2 reads Unit2Val
			// and PR1U2 through PR6U2. Any other unit value leaves these fields unset.
			switch(unity)
			{
					case 1:
						matRowInfo.UnityName=(string)matRow["Unit1"];
						matRowInfo.UnityFact=1;
 						matRowInfo.UnityBarcode=(string)matRow["BarCode"];

						//course				
						matRowInfo.PR1 =(double)matRow["PR1U1"];
						matRowInfo.PR2=(double)matRow["PR2U1"];
						matRowInfo.PR3=(double)matRow["PR3U1"];
						matRowInfo.PR4=(double)matRow["PR4U1"];
						matRowInfo.PR5=(double)matRow["PR5U1"];
						matRowInfo.PR6=(double)matRow["PR6U1"];
 
						break;
					case 2:
						matRowInfo.UnityName=(string)matRow["Unit2"];
						matRowInfo.UnityFact=(double)matRow["Unit2Val"];
 						matRowInfo.UnityBarcode=(string)matRow["BarCode2"];

						//course
						matRowInfo.PR1 =(double)matRow["PR1U2"];
						matRowInfo.PR2=(double)matRow["PR2U2"];
						matRowInfo.PR3=(double)matRow["PR3U2"];
						matRowInfo.PR4=(double)matRow["PR4U2"];
						matRowInfo.PR5=(double)matRow["PR5U2"];
						matRowInfo.PR6=(double)matRow["PR6U2"];
						break;
					case 3:
						matRowInfo.UnityName=(string)matRow["Unit3"];
						matRowInfo.UnityFact=(double)matRow["Unit3Val"];
 						matRowInfo.UnityBarcode=(string)matRow["BarCode3"];

						//course
						matRowInfo.PR1 =(double)matRow["PR1U3"];
						matRowInfo.PR2=(double)matRow["PR2U3"];
						matRowInfo.PR3=(double)matRow["PR3U3"];
						matRowInfo.PR4=(double)matRow["PR4U3"];
						matRowInfo.PR5=(double)matRow["PR5U3"];
						matRowInfo.PR6=(double)matRow["PR6U3"];
						break;
			}
			
			matRowInfo.SNFlag=(bool)matRow["SNFlag"];
			matRowInfo.ForceInSN=(bool)matRow["ForceInSN"];
			matRowInfo.ForceOutSN=(bool)matRow["ForceOutSN"];

			//VATRatio
			if(m_bVATFromBillType)
				matRowInfo.VATRatio=m_BillTypeVATPercent;
			else
				matRowInfo.VATRatio=(double)matRow["VAT"];

			//discount 
			if(((long)this.m_BillTypeRow["Options"] & 16L)!=0)
				matRowInfo.DiscRatio=(double)matRow["DefDiscPerc"];		

			// VAT comes from the bill type or the material, and bill-type Options bit 16 adds the
			// material's default discount percentage. Unit names and the default price are then
			// set on the row.
			setUnitName(this.m_ItemGrid.Rows[eRowIndex], matRowInfo);
			//	Price
			SetDefPrice(eRowIndex);
			
			// A barcode carrying a color or size adds a detail row; the detail table is loaded
			// from the material on first use.
			if(!(Color == "" && Size == ""))
			{
				if(matRowInfo.m_ItemDetTable == null)
				{
					matRowInfo.m_ItemDetTable= MaterialData.GetMatDet(matRowInfo.MatGUID);
				}
				DataRow detRow=matRowInfo.m_ItemDetTable.NewRow();
				detRow["Color"]=Color;
				detRow["Size"]=Size;
				//	qty=qty*UnityFact
				detRow["Qty"]=(double)qtyCell.Tag * matRowInfo.UnityFact ;
				detRow["Unit"]=matRowInfo.unity;

				matRowInfo.m_ItemDetTable.Rows.Add(detRow);
			}

			// The color-detail column is filled from the detail table only when the grid has that
			// column.
			if(this.m_ItemGrid.Columns.Contains("ColorDetQty"))
				SetColorDetColumnValFromDetTable(matRowInfo, eRowIndex);

			ProcessPromOffer();

			if(m_TypeName=="ReturnBillType" && this.m_OrginalSalesBillNumber!=Guid.Empty)
			{
                // Return bills linked to an original sales bill check this row against it.
                CheckReturnedItem(eRowIndex);
			}
			// Returns true once a material is found; m_NewRow is not advanced here.
			return true;
		}
	}
}
