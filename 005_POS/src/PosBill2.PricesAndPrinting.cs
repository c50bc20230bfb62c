/*
 * Keeps the POS bill grid's unit and price cells in step with the material records, works out row
 * prices and profit, copies and pastes grid rows, and prints the bill. Each grid row keeps its
 * state in an ItemRowInfo object stored in the Tag of its BarCodeCol cell. Choosing a unit loads
 * the names, factors, barcode and six price levels for that unit into this object. setUnitName
 * then shows them in whichever optional columns the grid has. Price lookups go from
 * GetPriceOfMaterial to GetDoublePriceOfMaterial, which picks the material card, the last price or
 * the customer's last price. Printing picks a style row, builds field lists from it and hands a
 * copy of the bill DataSet to BillPreview for each style.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
namespace POS
{
	public partial class PosBill2 : ControlLibrary.BaseForm
	{
		/// <summary>
		/// Switches a row to unit newUnit (1, 2 or 3) and then lets SetDefPrice reprice it. The
		/// method does nothing if the grid has no Unity column.
		/// </summary>
		private void setUnity(int rowindex, int newUnit)
		{
			if (!this.m_ItemGrid.Columns.Contains("Unity"))
			{
				return;
			}
			DataGridViewRow dataGridViewRow = this.m_ItemGrid.Rows[rowindex];
			DataGridViewCell barcodeCell = dataGridViewRow.Cells["BarCodeCol"];
			DataGridViewCell unityCell = this.m_ItemGrid["Unity",rowindex];
			// A row with no material gets a blank unit cell and no unit tag. It returns before any
			// database read or repricing.
			if (barcodeCell.Tag == null || ((WindowsInterface.ItemRowInfo)barcodeCell.Tag).MatGUID == System.Guid.Empty)
			{
				unityCell.Value = "";
				unityCell.Tag = null;
				return;
			}
			// SetDefPrice still runs at the end even if this read finds no material row, so the
			// row is repriced with its old unit data.
			System.Data.DataSet rec = DataAccess.DbTools.GetRec(AccDataAccess.AccDbConst.Tables.Material, ((WindowsInterface.ItemRowInfo)barcodeCell.Tag).MatGUID);
			if (rec != null && rec.Tables.Count > 0 && rec.Tables[0].Rows.Count > 0)
			{
				System.Data.DataRow dataRow = rec.Tables[0].Rows[0];
				WindowsInterface.ItemRowInfo itemRowInfo = (WindowsInterface.ItemRowInfo)barcodeCell.Tag;
				string unit1Name = (string)dataRow["Unit1"];
				string unit2Name = (string)dataRow["Unit2"];
				string unit3Name = (string)dataRow["Unit3"];
				itemRowInfo.Unit1Name = unit1Name;
				itemRowInfo.Unit2Name = unit2Name;
				itemRowInfo.Unit3Name = unit3Name;
				itemRowInfo.Unit2Fact = (double)dataRow["Unit2Val"];
				itemRowInfo.Unit3Fact = (double)dataRow["Unit3Val"];
				// unity is set before the switch. For a value outside 1 to 3, the name, factor,
				// barcode and PR1 to PR6 keep their previous values.
				itemRowInfo.unity = newUnit;
				switch (itemRowInfo.unity)
				{
				case 1:
					itemRowInfo.UnityName = (string)dataRow["Unit1"];
					// Unit 1 is the base unit, so its factor is 1. Units 2 and 3 take their
					// factors from Unit2Val and Unit3Val, which is how getCopyItems turns grid
					// quantities into base-unit quantities.
					itemRowInfo.UnityFact = 1.0;
					itemRowInfo.UnityBarcode = (string)dataRow["BarCode"];
					itemRowInfo.PR1 = (double)dataRow["PR1U1"];
					itemRowInfo.PR2 = (double)dataRow["PR2U1"];
					itemRowInfo.PR3 = (double)dataRow["PR3U1"];
					itemRowInfo.PR4 = (double)dataRow["PR4U1"];
					itemRowInfo.PR5 = (double)dataRow["PR5U1"];
					itemRowInfo.PR6 = (double)dataRow["PR6U1"];
					break;
				case 2:
					itemRowInfo.UnityName = (string)dataRow["Unit2"];
					itemRowInfo.UnityFact = (double)dataRow["Unit2Val"];
					itemRowInfo.UnityBarcode = (string)dataRow["BarCode2"];
					itemRowInfo.PR1 = (double)dataRow["PR1U2"];
					itemRowInfo.PR2 = (double)dataRow["PR2U2"];
					itemRowInfo.PR3 = (double)dataRow["PR3U2"];
					itemRowInfo.PR4 = (double)dataRow["PR4U2"];
					itemRowInfo.PR5 = (double)dataRow["PR5U2"];
					itemRowInfo.PR6 = (double)dataRow["PR6U2"];
					break;
				case 3:
					itemRowInfo.UnityName = (string)dataRow["Unit3"];
					itemRowInfo.UnityFact = (double)dataRow["Unit3Val"];
					itemRowInfo.UnityBarcode = (string)dataRow["BarCode3"];
					itemRowInfo.PR1 = (double)dataRow["PR1U3"];
					itemRowInfo.PR2 = (double)dataRow["PR2U3"];
					itemRowInfo.PR3 = (double)dataRow["PR3U3"];
					itemRowInfo.PR4 = (double)dataRow["PR4U3"];
					itemRowInfo.PR5 = (double)dataRow["PR5U3"];
					itemRowInfo.PR6 = (double)dataRow["PR6U3"];
					break;
				}
				this.setUnitName(dataGridViewRow,itemRowInfo);
			}
			this.SetDefPrice(rowindex);
		}
		/// <summary>
		/// Returns the price from GetDoublePriceOfMaterial as a formatted string for display in a
		/// grid cell.
		/// </summary>
		private string GetPriceOfMaterial(int rowIndex, WindowsInterface.BillTypeCard.PriceType priceType)
		{
			return DataAccess.StsticValue.GetPriceFormates(this.GetDoublePriceOfMaterial(rowIndex,priceType));
		}
		/// <summary>
		/// Picks a unit price for the row's material and current unit, based on priceType. The
		/// row's BarcodeCol tag must hold an ItemRowInfo. Price1 to Price6 and CustPriceType read
		/// the material card, LastPrice reads the last price, and CustPrice reads this customer's
		/// last price. Any other value returns 0.
		/// </summary>
		private double GetDoublePriceOfMaterial(int rowIndex, WindowsInterface.BillTypeCard.PriceType priceType)
		{
			WindowsInterface.ItemRowInfo itemRowInfo = (WindowsInterface.ItemRowInfo)this.m_ItemGrid.Rows[rowIndex].Cells["BarcodeCol"].Tag;
			System.Guid matGUID = itemRowInfo.MatGUID;
			// When the masked CustPriceType bits compare above CustPrice, the price kind comes
			// from the customer. If a customer is set, that customer's DefPrice replaces
			// priceType. With no customer, the CustPriceType bits are cleared and the remaining
			// bits pick the price.
			if ((priceType & WindowsInterface.BillTypeCard.PriceType.CustPriceType) > WindowsInterface.BillTypeCard.PriceType.CustPrice)
			{
				System.Guid custGUID = this.m_Bill_Ext_Struct.m_CustGUID;
				if (custGUID != System.Guid.Empty)
				{
					System.Data.DataSet rec = DataAccess.DbTools.GetRec("Customer", custGUID);
					if (rec != null && rec.Tables.Count > 0 && rec.Tables[0].Rows.Count > 0)
					{
						// If the customer record cannot be read, priceType is left unchanged. The
						// comparisons below then use it as it came in.
						priceType = (WindowsInterface.BillTypeCard.PriceType)rec.Tables[0].Rows[0]["DefPrice"];
					}
				}
				else
				{
					priceType &= ~WindowsInterface.BillTypeCard.PriceType.CustPriceType;
				}
			}
			double result = 0.0;
			if (priceType == WindowsInterface.BillTypeCard.PriceType.CustPriceType || priceType == WindowsInterface.BillTypeCard.PriceType.Price1 || priceType == WindowsInterface.BillTypeCard.PriceType.Price2 || priceType == WindowsInterface.BillTypeCard.PriceType.Price3 || priceType == WindowsInterface.BillTypeCard.PriceType.Price4 || priceType == WindowsInterface.BillTypeCard.PriceType.Price5 || priceType == WindowsInterface.BillTypeCard.PriceType.Price6)
			{
				// The date passed is today at midnight. GetPriceOfMaterialCard uses it only to
				// look up the exchange rate when the material's currency differs from the bill's.
				result = this.GetPriceOfMaterialCard(rowIndex,matGUID,itemRowInfo.unity,priceType,this.m_CurrncyGUID,this.m_CurrencyValue,new System.DateTime(System.DateTime.Now.Year,System.DateTime.Now.Month,System.DateTime.Now.Day));
			}
			if (priceType == WindowsInterface.BillTypeCard.PriceType.LastPrice)
			{
				// Gets the last price in the bill currency for the row's unit, as of now.
				result = AccDataAccess.PricingData.GetLastPriceOfMaterial(matGUID,itemRowInfo.unity,System.DateTime.Now,this.m_CurrncyGUID,true);
			}
			if (priceType == WindowsInterface.BillTypeCard.PriceType.CustPrice)
			{
				double lastDisc = 0.0;
				// lastDisc is filled by the out parameter. It is used only in the returned-bill
				// case below.
				result = AccDataAccess.PricingData.GetCustLastPriceOfMaterial(matGUID,itemRowInfo.unity,this.m_Bill_Ext_Struct.m_CustGUID,System.DateTime.Now,this.m_CurrncyGUID,out lastDisc);
				// For bill type 3 with this option enabled, the customer's last discount (lastDisc) is
				// subtracted from the customer's last price.
				if ((int)this.m_BillTypeRow["BillType"] == (int)WindowsInterface.Bill.BillForm.BillType.Returned && DataAccess.OptionsData.GetBool_FromCash("Bill_GetCustPriceWithDiscInReturnBill"))
				{
					result -= lastDisc;
				}
			}
			return result;
		}
		/// <summary>
		/// Returns the row's profit as (row price − cost price) × quantity, using the row's current
		/// unit. For example, price 12, cost 9 and quantity 5 give (12 − 9) × 5 = 15.
		/// </summary>
		private double GetProfitOfMaterial(int rowIndex)
		{
			WindowsInterface.ItemRowInfo itemRowInfo = (WindowsInterface.ItemRowInfo)this.m_ItemGrid.Rows[rowIndex].Cells["BarcodeCol"].Tag;
			System.Guid matGUID = itemRowInfo.MatGUID;
			new System.DateTime(System.DateTime.Now.Year,System.DateTime.Now.Month,System.DateTime.Now.Day);
			// The cost price is fetched for the row's unit and converted to the bill currency, as
			// of now.
			double costPriceOfMaterial = AccDataAccess.PricingData.GetCostPriceOfMaterial(matGUID,itemRowInfo.unity,System.DateTime.Now,this.m_CurrncyGUID);
			double price = 0.0;
			double qty = 0.0;
			// An empty, null or zero-valued Price cell counts as price 0. The profit is then −cost
			// × qty.
			bool noPrice = this.m_ItemGrid["Price",rowIndex].Value == null || (string)this.m_ItemGrid["Price",rowIndex].Value == "" || DataAccess.StsticValue.GetDoubleFromFormated((string)this.m_ItemGrid["Price",rowIndex].Value) == 0.0;
			if (noPrice)
			{
				price = 0.0;
			}
			else
			{
				price = this.GetPriceValueOfRow(this.m_ItemGrid.Rows[rowIndex]);
			}
			// An empty, null or zero Qty cell gives quantity 0, so the profit comes out as 0.
			bool noQty = this.m_ItemGrid["Qty",rowIndex].Value == null || (string)this.m_ItemGrid["Qty",rowIndex].Value == "" || DataAccess.StsticValue.GetDoubleFromFormated((string)this.m_ItemGrid["Qty",rowIndex].Value) == 0.0;
			if (noQty)
			{
				qty = 0.0;
			}
			else
			{
				qty = this.GetQtyValueOfRow(this.m_ItemGrid.Rows[rowIndex]);
			}
			return (price - costPriceOfMaterial) * qty;
		}
		/// <summary>
		/// Inserts rowsCount blank rows at index. Each one goes in at the same index, so the
		/// earlier ones move down. For example, index 2 and count 3 fill rows 2 to 4, and the old
		/// row 2 becomes row 5.
		/// </summary>
		private void InsertRowsAbovePos(int index, int rowsCount)
		{
			for (int i = 0; i < rowsCount; i++)
			{
				this.m_ItemGrid.Rows.Insert(index,1);
				// After each insert, every row is restriped and its header renumbered from 1. This
				// keeps the alternating white and tinted rows and the row numbers correct after
				// the shift.
				for (int j = 0; j < this.m_ItemGrid.Rows.Count; j++)
				{
					if (j % 2 == 0)
					{
						this.m_ItemGrid.Rows[j].DefaultCellStyle.BackColor = Color.White;
					}
					else
					{
						this.m_ItemGrid.Rows[j].DefaultCellStyle.BackColor = Color.FromArgb(100,255,250);
					}
					this.m_ItemGrid.Rows[j].HeaderCell.Value = (j + 1).ToString();
				}
			}
		}
		/// <summary>
		/// Reads the material card price for the given unit (1 to 3) and price level (Price1 to
		/// Price6). It can take VAT out of that price and convert it to the bill currency. A
		/// missing material, an unknown unit or an unknown price level gives 0.
		/// </summary>
		private double GetPriceOfMaterialCard(int rowIndex, System.Guid matGUID, int unit, WindowsInterface.BillTypeCard.PriceType PriceType, System.Guid billCurGUID, double billCurVal, System.DateTime bDate)
		{
			System.Data.DataSet rec = DataAccess.DbTools.GetRec("Material", matGUID);
			if (rec == null || rec.Tables.Count == 0 || rec.Tables[0].Rows.Count == 0)
			{
				return 0.0;
			}
			System.Data.DataRow dataRow = rec.Tables[0].Rows[0];
			double price = 0.0;
			switch (unit)
			{
			case 1:
				switch (PriceType)
				{
				case WindowsInterface.BillTypeCard.PriceType.Price1:
					price = (double)dataRow["PR1U1"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price2:
					price = (double)dataRow["PR2U1"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price3:
					price = (double)dataRow["PR3U1"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price4:
					price = (double)dataRow["PR4U1"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price5:
					price = (double)dataRow["PR5U1"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price6:
					price = (double)dataRow["PR6U1"];
					break;
				}
				break;
			case 2:
				switch (PriceType)
				{
				case WindowsInterface.BillTypeCard.PriceType.Price1:
					price = (double)dataRow["PR1U2"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price2:
					price = (double)dataRow["PR2U2"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price3:
					price = (double)dataRow["PR3U2"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price4:
					price = (double)dataRow["PR4U2"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price5:
					price = (double)dataRow["PR5U2"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price6:
					price = (double)dataRow["PR6U2"];
					break;
				}
				break;
			case 3:
				switch (PriceType)
				{
				case WindowsInterface.BillTypeCard.PriceType.Price1:
					price = (double)dataRow["PR1U3"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price2:
					price = (double)dataRow["PR2U3"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price3:
					price = (double)dataRow["PR3U3"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price4:
					price = (double)dataRow["PR4U3"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price5:
					price = (double)dataRow["PR5U3"];
					break;
				case WindowsInterface.BillTypeCard.PriceType.Price6:
					price = (double)dataRow["PR6U3"];
					break;
				}
				break;
			}
			// When default prices include VAT, the price is divided by 1 + the row's VAT ratio.
			// For example, 115 with a ratio of 0.15 gives 115 / 1.15 = 100. A zero ratio leaves
			// the price unchanged.
			if (this.m_bDefPriceContainVAT)
			{
				double vATRatioValueOfRow = this.GetVATRatioValueOfRow(this.m_ItemGrid.Rows[rowIndex]);
				if (vATRatioValueOfRow != 0.0)
				{
					price /= 1.0 + vATRatioValueOfRow;
				}
			}
			// If the material is priced in another currency, the price is converted with that
			// currency's rate on bDate and divided by the bill currency value. For example, 10 ×
			// 3.75 / 1 = 37.5.
			System.Guid guid = (System.Guid)dataRow["CurrencyGUID"];
			if (guid != billCurGUID)
			{
				double rate = (double)DataAccess.CurrencyDB.Currency_GetExchangeRateOfCurrencyOfDate(guid,bDate)["Rate"];
				price = price * rate / billCurVal;
			}
			return price;
		}
		/// <summary>
		/// Prints the bill directly, not as a preview. The button does nothing unless the POS
		/// options allow printing before the bill is closed.
		/// </summary>
		private void PrintBtn_Click(object sender, System.EventArgs e)
		{
			if (!this.m_POSoptions.m_CanPrintBeforCloseBill)
			{
				return;
			}
			this.PrintBill(false);
		}
		/// <summary>
		/// Loads the print styles for this bill type into m_AllStylesList. PrintBill reads the
		/// isSelected column of that list, so this must have run before PrintBill prints the other
		/// selected styles.
		/// </summary>
		private void FillOtherSelectedPrintStyle()
		{
			this.m_AllStylesList = AccDataAccess.BillData.GetBillPrintStylesListType((System.Guid)this.m_BillTypeRow["GUID"],0);
		}
		/// <summary>
		/// Reads the screen into dataSet and writes the current bill number into it. It then prints
		/// or previews the bill with one chosen style, and optionally with every other selected
		/// style.
		/// </summary>
		private void PrintBill(bool PreviewOnly = false)
		{
			this.ReadCardFromInterface(true,true,this.m_BillTypeRow,"All");
			this.dataSet.Tables[0].Rows[0]["Number"] = this.CurrentNumber;
			System.Data.DataSet dataSet = this.dataSet;
			System.Guid guid = (System.Guid)this.m_BillTypeRow["GUID"];
			System.Data.DataRow dataRow = null;
			// Picking the style: a sales bill uses the cash style when PayType is 0 and the debit
			// style otherwise. A return bill uses the return style. An empty GUID in the options
			// skips that choice, and the bill type's default style is used if nothing was found.
			if (this.m_TypeName == "SalesBillType")
			{
				if ((int)this.dataSet.Tables[0].Rows[0]["PayType"] == 0)
				{
					if (this.m_POSoptions.m_StyleSalesCash != System.Guid.Empty)
					{
						dataRow = DataAccess.DbTools.GetRecDataRow("BillPrintStyle",this.m_POSoptions.m_StyleSalesCash,null);
					}
				}
				else
				{
					if (this.m_POSoptions.m_StyleSalesDebitBill != System.Guid.Empty)
					{
						dataRow = DataAccess.DbTools.GetRecDataRow("BillPrintStyle",this.m_POSoptions.m_StyleSalesDebitBill,null);
					}
				}
			}
			if (this.m_TypeName == "ReturnBillType" && this.m_POSoptions.m_StyleReturnBill != System.Guid.Empty)
			{
				dataRow = DataAccess.DbTools.GetRecDataRow("BillPrintStyle",this.m_POSoptions.m_StyleReturnBill,null);
			}
			if (dataRow == null)
			{
				dataRow = AccDataAccess.BillData.GetDefaultBillPrintStylesListType(guid,0);
			}
			// With no style at all, the user is told to select a print style and nothing is
			// printed.
			if (dataRow == null)
			{
				System.Windows.Forms.MessageBox.Show(ControlLibrary.BaseForm.GetString("PlzSelectPrintStyle"),ControlLibrary.BaseForm.GetString("Application"),System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Hand,System.Windows.Forms.MessageBoxDefaultButton.Button1,System.Windows.Forms.MessageBoxOptions.RightAlign);
				return;
			}
			// Each style gets its own Copy of the DataSet because PrintBillByStyle adds extended
			// item data to the set it receives. Passing a copy keeps the bill's own dataSet and
			// the later styles free of those changes.
			this.PrintBillByStyle(dataRow,dataSet.Copy(),PreviewOnly);
			if (this.m_POSoptions.PrintOtherSelectedStyle)
			{
				// The extra styles come from m_AllStylesList rows marked isSelected = 1. If the
				// main style is also selected, it prints again.
				System.Data.DataRow[] array = this.m_AllStylesList.Select("isSelected = 1");
				if (array.Length > 0)
				{
					System.Data.DataRow[] array2 = array;
					for (int i = 0; i < array2.Length; i++)
					{
						System.Data.DataRow styleRow = array2[i];
						this.PrintBillByStyle(styleRow,dataSet.Copy(),PreviewOnly);
					}
				}
			}
		}
		/// <summary>
		/// Builds a BillPrintStyle from a style row: its four design sections, page and row setup,
		/// printer and field list. It then sends billDataSet to BillPreview to print or preview.
		/// </summary>
		private void PrintBillByStyle(System.Data.DataRow styleRow, System.Data.DataSet billDataSet, bool PreviewOnly)
		{
			ControlLibrary.CouponTools.BillPrintStyle billPrintStyle = new ControlLibrary.CouponTools.BillPrintStyle();
			billPrintStyle.m_StyleRow = styleRow;
			System.Guid id = (System.Guid)styleRow["GUID"];
			billPrintStyle.m_HeaderDesigne = ControlLibrary.CouponTools.Filldesign(id,101);
			billPrintStyle.m_FooterDesigne = ControlLibrary.CouponTools.Filldesign(id,102);
			billPrintStyle.m_PageHeaderDesigne = ControlLibrary.CouponTools.Filldesign(id,103);
			billPrintStyle.m_PageFooterDesigne = ControlLibrary.CouponTools.Filldesign(id,104);
			billPrintStyle.m_PageSetup.getFromDataRow(styleRow);
			billPrintStyle.m_RowOptionsSetup.getFromDataRow(styleRow);
			billPrintStyle.m_Printer = (string)styleRow["Printer"];
			billPrintStyle.m_FieldsTable = AccDataAccess.BillData.GetPrintStylesFieldsList(id);
			billPrintStyle.m_avilabfeld = new System.Collections.ArrayList();
			billPrintStyle.m_FildList = new DataAccess.RT.FieldList();
			// This fills the ExtDetail table in billDataSet, passed by ref, with the columns named
			// in the style's field table. The loop below checks its fields against those columns.
			WindowsInterface.Functions.Bill_Print.GenerateExtendedBillItemsTable(ref billDataSet,billPrintStyle.m_FieldsTable,false);
			foreach (System.Data.DataRow dataRow in billPrintStyle.m_FieldsTable.Rows)
			{
				// A style field is printed only if it names an existing ExtDetail column and is
				// not "EmptyField". Its type is taken from that column, and a missing caption
				// becomes an empty string.
				if (dataRow["Field"] != System.DBNull.Value && billDataSet.Tables["ExtDetail"].Columns.Contains((string)dataRow["Field"]))
				{
					DataAccess.RT.Field field = new DataAccess.RT.Field();
					field.m_FieldName = (string)dataRow["Field"];
					if (!(field.m_FieldName == "EmptyField"))
					{
						field.m_FieldCaption = ((dataRow["Caption"] == System.DBNull.Value) ? "" : ((string)dataRow["Caption"]));
						field.m_Checked = true;
						field.m_Width = (int)dataRow["Width"];
						field.m_Formate = "";
						field.m_FooterFormate = "";
						field.m_Type = billDataSet.Tables["ExtDetail"].Columns[(string)dataRow["Field"]].DataType;
						field.m_TimeOnly = false;
						field.m_HeaderFormatGUID = (System.Guid)dataRow["HeaderFormatGUID"];
						field.m_DetailFormatGUID = (System.Guid)dataRow["DetailFormatGUID"];
						billPrintStyle.m_avilabfeld.Add(field);
						billPrintStyle.m_FildList.Add(field);
					}
				}
			}
			WindowsInterface.Functions.BillPreview billPreview = new WindowsInterface.Functions.BillPreview(billDataSet, billPrintStyle);
			// Printer order: this computer's POS printer first, then the general POS printer, then
			// the printer saved in the style. Each one is used only if the one before it is an
			// empty string.
			billPreview.PrinterName = this.m_POSoptions_ThisComputer.m_PrinterName;
			if (billPreview.PrinterName == "")
			{
				billPreview.PrinterName = this.m_POSoptions.m_PrinterName;
				if (billPreview.PrinterName == "")
				{
					billPreview.PrinterName = billPrintStyle.m_Printer;
				}
			}
			billPreview.ShowPrintMarginsWarning = false;
			if (!PreviewOnly)
			{
				billPreview.Print();
				return;
			}
			billPreview.ShowPreview();
		}
		/// <summary>
		/// Shows the Bill_Print dialog for the current bill when m_PrintBoxAfterInsert is set. It
		/// returns true only when the dialog was shown.
		/// </summary>
		public bool CustomeProcessAfterInsert()
		{
			if (this.m_PrintBoxAfterInsert)
			{
				WindowsInterface.Functions.Bill_Print bill_Print = new WindowsInterface.Functions.Bill_Print(this.dataSet,this.m_BillTypeRow);
				bill_Print.ShowDialog();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Returns the bill type's default print style row, or the first style if none is marked as
		/// default.
		/// </summary>
		private System.Data.DataRow GetDefStyleOfBilltype(System.Guid BillTypeGUID)
		{
			System.Data.DataTable billPrintStylesListType = AccDataAccess.BillData.GetBillPrintStylesListType(BillTypeGUID,0);
			int styleIndex = 0;
			// Finds the first row flagged IsDefault = 1. If no row is flagged, styleIndex runs past the
			// end and is reset to 0, so the first style is used. An empty list returns null.
			foreach (System.Data.DataRow dataRow in billPrintStylesListType.Rows)
			{
				if (dataRow["IsDefault"] != System.DBNull.Value && (int)dataRow["IsDefault"] == 1)
				{
					break;
				}
				styleIndex++;
			}
			if (styleIndex >= billPrintStylesListType.Rows.Count)
			{
				styleIndex = 0;
			}
			if (billPrintStylesListType != null && billPrintStylesListType.Rows.Count > 0)
			{
				return billPrintStylesListType.Rows[styleIndex];
			}
			return null;
		}
		/// <summary>
		/// Copies the grid rows that have a material into a new table with the BillItem schema,
		/// numbered from 0. Rows without a material are skipped and do not use up a number.
		/// </summary>
		private System.Data.DataTable getCopyItems()
		{
			System.Data.DataTable tableSchema = DataAccess.DbTools.GetTableSchema("BillItem");
			int number = 0;
			foreach (DataGridViewRow dataGridViewRow in this.m_ItemGrid.Rows)
			{
				if (dataGridViewRow.Cells["BarCodeCol"].Tag != null && !(((WindowsInterface.ItemRowInfo)dataGridViewRow.Cells["BarCodeCol"].Tag).MatGUID == System.Guid.Empty))
				{
					if (dataGridViewRow.Cells["Qty"].Value != null && DBNull.Value != dataGridViewRow.Cells["Qty"].Value && "" != (string)dataGridViewRow.Cells["Qty"].Value)
					{
						this.GetQtyValueOfRow(dataGridViewRow);
					}
					if (dataGridViewRow.Cells["Price"].Value != null && DBNull.Value != dataGridViewRow.Cells["Price"].Value && "" != (string)dataGridViewRow.Cells["Price"].Value)
					{
						this.GetPriceValueOfRow(dataGridViewRow);
					}
					System.Data.DataRow dataRow = tableSchema.NewRow();
					WindowsInterface.ItemRowInfo itemRowInfo = (WindowsInterface.ItemRowInfo)dataGridViewRow.Cells["BarcodeCol"].Tag;
					dataRow["Number"] = number;
					double qtyValueOfRow = this.GetQtyValueOfRow(dataGridViewRow);
					// Qty is stored in base units: the grid quantity times the unit factor. For
					// example, 2 of a unit with factor 12 is stored as 24. pastBillItems divides
					// by the factor again when pasting.
					dataRow["Qty"] = qtyValueOfRow * itemRowInfo.UnityFact;
					dataRow["Order"] = 0;
					dataRow["OrderQnt"] = 0;
					if (dataGridViewRow.Cells["BarcodeCol"].Tag != null)
					{
						dataRow["Unit"] = ((WindowsInterface.ItemRowInfo)dataGridViewRow.Cells["BarcodeCol"].Tag).unity;
					}
					else
					{
						dataRow["Unit"] = 1;
					}
					// Price is stored per chosen unit, as shown in the grid, and is not converted
					// to the base unit.
					dataRow["Price"] = this.GetPriceValueOfRow(dataGridViewRow);
					dataRow["BonusQnt"] = 0;
					if (this.m_ItemGrid.Columns.Contains("noteCol"))
					{
						dataRow["noteCol"] = ((dataGridViewRow.Cells["noteCol"].Value == null) ? "" : dataGridViewRow.Cells["noteCol"].Value);
					}
					// All other numeric columns are zeroed and each row gets a fresh GUID.
					// Discounts, VAT and extra quantities are not copied.
					dataRow["Profits"] = 0;
					dataRow["Num1"] = 0;
					dataRow["Num2"] = 0;
					dataRow["Qty2"] = 0;
					dataRow["Qty3"] = 0;
					dataRow["ClassPtr"] = "";
					dataRow["Length"] = 0;
					dataRow["Width"] = 0;
					dataRow["Height"] = 0;
					dataRow["GUID"] = System.Guid.NewGuid();
					dataRow["VAT"] = 0;
					dataRow["VATRatio"] = 0;
					dataRow["MatGUID"] = ((WindowsInterface.ItemRowInfo)dataGridViewRow.Cells["BarCodeCol"].Tag).MatGUID;
					dataRow["CostGUID"] = System.Guid.Empty;
					tableSchema.Rows.Add(dataRow);
					number++;
				}
			}
			tableSchema.TableName = "BillItem";
			return tableSchema;
		}
		/// <summary>
		/// Shows the unit data from uInfo in whichever optional grid columns exist. The Unit2 and
		/// Unit3 name and factor cells are cleared first and filled only when their factor is above
		/// 0.
		/// </summary>
		private void setUnitName(DataGridViewRow row, WindowsInterface.ItemRowInfo uInfo)
		{
			if (this.m_ItemGrid.Columns.Contains("Unity"))
			{
				row.Cells["Unity"].Value = uInfo.UnityName;
			}
			if (this.m_ItemGrid.Columns.Contains("Unit2"))
			{
				row.Cells["Unit2"].Value = "";
			}
			if (this.m_ItemGrid.Columns.Contains("Unit2Factor"))
			{
				row.Cells["Unit2Factor"].Value = null;
			}
			if (this.m_ItemGrid.Columns.Contains("Unit2") && uInfo.Unit2Fact > 0.0)
			{
				row.Cells["Unit2"].Value = uInfo.Unit2Name;
			}
			if (this.m_ItemGrid.Columns.Contains("Unit2Factor") && uInfo.Unit2Fact > 0.0)
			{
				row.Cells["Unit2Factor"].Value = uInfo.Unit2Fact;
			}
			if (this.m_ItemGrid.Columns.Contains("Unit3"))
			{
				row.Cells["Unit3"].Value = "";
			}
			if (this.m_ItemGrid.Columns.Contains("Unit3Factor"))
			{
				row.Cells["Unit3Factor"].Value = null;
			}
			if (this.m_ItemGrid.Columns.Contains("Unit3") && uInfo.Unit3Fact > 0.0)
			{
				row.Cells["Unit3"].Value = uInfo.Unit3Name;
			}
			if (this.m_ItemGrid.Columns.Contains("Unit3Factor") && uInfo.Unit3Fact > 0.0)
			{
				row.Cells["Unit3Factor"].Value = uInfo.Unit3Fact;
			}
			// Qty2 and Qty3 can be edited only when the material has that second or third unit,
			// meaning its factor is above 0.
			if (this.m_ItemGrid.Columns.Contains("Qty2"))
			{
				if (uInfo.Unit2Fact > 0.0)
				{
					row.Cells["Qty2"].ReadOnly = false;
				}
				else
				{
					row.Cells["Qty2"].ReadOnly = true;
				}
			}
			if (this.m_ItemGrid.Columns.Contains("Qty3"))
			{
				if (uInfo.Unit3Fact > 0.0)
				{
					row.Cells["Qty3"].ReadOnly = false;
				}
				else
				{
					row.Cells["Qty3"].ReadOnly = true;
				}
			}
			if (this.m_ItemGrid.Columns.Contains("VATRatio"))
			{
				// The Tag keeps the raw ratio and the Value shows it as a percentage. For example,
				// 0.15 is shown as the formatted 15 followed by " %".
				row.Cells["VATRatio"].Tag = uInfo.VATRatio;
				row.Cells["VATRatio"].Value = DataAccess.StsticValue.GetPriceFormates(uInfo.VATRatio * 100.0) + " %";
			}
			if (this.m_ItemGrid.Columns.Contains("DiscRatio"))
			{
				row.Cells["DiscRatio"].Tag = uInfo.DiscRatio;
				row.Cells["DiscRatio"].Value = DataAccess.StsticValue.GetPriceFormates(uInfo.DiscRatio * 100.0) + " %";
				// Once the discount ratio is set, the row's discount value is recomputed from it.
				this.UpdateDiscValueOfDiscRatioOfRow(row);
			}
			if (this.m_ItemGrid.Columns.Contains("PR1"))
			{
				// Price level cells are cleared first and filled only with prices above 0. A zero
				// or negative price leaves the cell blank.
				row.Cells["PR1"].Value = null;
				if (uInfo.PR1 > 0.0)
				{
					row.Cells["PR1"].Value = uInfo.PR1;
				}
			}
			if (this.m_ItemGrid.Columns.Contains("PR2"))
			{
				row.Cells["PR2"].Value = null;
				if (uInfo.PR2 > 0.0)
				{
					row.Cells["PR2"].Value = uInfo.PR2;
				}
			}
			if (this.m_ItemGrid.Columns.Contains("PR3"))
			{
				row.Cells["PR3"].Value = null;
				if (uInfo.PR3 > 0.0)
				{
					row.Cells["PR3"].Value = uInfo.PR3;
				}
			}
			if (this.m_ItemGrid.Columns.Contains("PR4"))
			{
				row.Cells["PR4"].Value = null;
				if (uInfo.PR4 > 0.0)
				{
					row.Cells["PR4"].Value = uInfo.PR4;
				}
			}
			if (this.m_ItemGrid.Columns.Contains("PR5"))
			{
				row.Cells["PR5"].Value = null;
				if (uInfo.PR5 > 0.0)
				{
					row.Cells["PR5"].Value = uInfo.PR5;
				}
			}
			if (this.m_ItemGrid.Columns.Contains("PR6"))
			{
				row.Cells["PR6"].Value = null;
				if (uInfo.PR6 > 0.0)
				{
					row.Cells["PR6"].Value = uInfo.PR6;
				}
			}
		}
		/// <summary>
		/// Writes the rows of a copied BillItem table into the grid, starting at row index. The
		/// grid must already have a row at index for each row in dt. m_throwDataEnrolling is off
		/// while the cells are filled and is turned back on before the totals are recalculated.
		/// </summary>
		private void pastBillItems(System.Data.DataTable dt, int index)
		{
			this.m_throwDataEnrolling = false;
			foreach (System.Data.DataRow dataRow in dt.Rows)
			{
				DataGridViewRow dataGridViewRow = this.m_ItemGrid.Rows[index];
				WindowsInterface.ItemRowInfo tag = new WindowsInterface.ItemRowInfo
				{
					MatGUID = (System.Guid)dataRow["MatGUID"]
				};
				dataGridViewRow.Cells["BarCodeCol"].Tag = tag;
				string name = DataAccess.DbTools.GetName("Material",(System.Guid)dataRow["MatGUID"],DataAccess.BaseClass.m_RToL);
				string code = DataAccess.DbTools.GetCode("Material",(System.Guid)dataRow["MatGUID"]);
				dataGridViewRow.Cells["BarCodeCol"].Value = DataAccess.DbTools.GetCodeName(name,code);
				if (dataRow["Unit"] != System.DBNull.Value)
				{
					// The Unit column comes back as a double, so it is cast to int before the
					// switch on 1 to 3.
					int unit = (int)((double)dataRow["Unit"]);
					System.Data.DataSet rec = DataAccess.DbTools.GetRec(AccDataAccess.AccDbConst.Tables.Material,(System.Guid)dataRow["MatGUID"]);
					if (rec != null && rec.Tables.Count > 0 && rec.Tables[0].Rows.Count > 0)
					{
						System.Data.DataRow matRow = rec.Tables[0].Rows[0];
						tag.Unit1Name = (string)matRow["Unit1"];
						tag.Unit2Name = (string)matRow["Unit2"];
						tag.Unit3Name = (string)matRow["Unit3"];
						tag.Unit2Fact = (double)matRow["Unit2Val"];
						tag.Unit3Fact = (double)matRow["Unit3Val"];
						tag.SNFlag = (bool)matRow["SNFlag"];
						tag.ForceInSN = (bool)matRow["ForceInSN"];
						tag.ForceOutSN = (bool)matRow["ForceOutSN"];
						switch (unit)
						{
						case 1:
							tag.unity = unit;
							tag.UnityName = (string)matRow["Unit1"];
							tag.UnityFact = 1.0;
							tag.UnityBarcode = (string)matRow["BarCode"];
							break;
						case 2:
							tag.unity = unit;
							tag.UnityName = (string)matRow["Unit2"];
							tag.UnityFact = (double)matRow["Unit2Val"];
							tag.UnityBarcode = (string)matRow["BarCode2"];
							break;
						case 3:
							tag.unity = unit;
							tag.UnityName = (string)matRow["Unit3"];
							tag.UnityFact = (double)matRow["Unit3Val"];
							tag.UnityBarcode = (string)matRow["BarCode3"];
							break;
						}
						this.setUnitName(dataGridViewRow,tag);
					}
				}
				if (tag != null)
				{
					// Converts the stored base quantity back to the row's unit. For example, 24
					// with a factor of 12 shows as 2. The number is kept in the Tag and the
					// formatted text in the Value.
					dataGridViewRow.Cells["Qty"].Value = DataAccess.StsticValue.GetQtyFormates((double)dataRow["Qty"] / tag.UnityFact);
					dataGridViewRow.Cells["Qty"].Tag = (double)dataRow["Qty"] / tag.UnityFact;
				}
				else
				{
					dataGridViewRow.Cells["Qty"].Value = DataAccess.StsticValue.GetQtyFormates((double)dataRow["Qty"]);
					dataGridViewRow.Cells["Qty"].Tag = (double)dataRow["Qty"];
				}
				// A missing or zero price is shown as 0. The row total is then quantity in the
				// row's unit × price, the same as the quantity shown.
				double price = (dataRow["Price"] == System.DBNull.Value || (double)dataRow["Price"] == 0.0) ? 0.0 : ((double)dataRow["Price"]);
				dataGridViewRow.Cells["Price"].Value = DataAccess.StsticValue.GetPriceFormates(price);
				dataGridViewRow.Cells["Price"].Tag = price;
				if (this.m_ItemGrid.Columns.Contains("TotalPrice"))
				{
					if (tag != null)
					{
						dataGridViewRow.Cells["TotalPrice"].Value = DataAccess.StsticValue.GetPriceFormates((double)dataRow["Qty"] / tag.UnityFact * price);
						dataGridViewRow.Cells["TotalPrice"].Tag = (double)dataRow["Qty"] / tag.UnityFact * price;
					}
					else
					{
						dataGridViewRow.Cells["TotalPrice"].Value = DataAccess.StsticValue.GetPriceFormates((double)dataRow["Qty"] * (double)dataRow["Price"]);
						dataGridViewRow.Cells["TotalPrice"].Tag = (double)dataRow["Qty"] * (double)dataRow["Price"];
					}
				}
				if (this.m_ItemGrid.Columns.Contains("noteCol"))
				{
					dataGridViewRow.Cells["noteCol"].Value = ((dataRow["noteCol"] == null) ? "" : ((string)dataRow["noteCol"]));
				}
				index++;
			}
			this.m_throwDataEnrolling = true;
			this.CalcTotales();
		}
		/// <summary>
		/// Adds a FieldName/Order row to t only when the bill type's value for that field is above
		/// 0. That value becomes the field's Order, and fields set to 0 or below are left out.
		/// </summary>
		private void AddFieldToTable(ref System.Data.DataTable t, System.Data.DataRow BillType, string FieldName)
		{
			if ((int)BillType[FieldName] > 0)
			{
				System.Data.DataRow dataRow = t.NewRow();
				dataRow["FieldName"] = FieldName;
				dataRow["Order"] = (int)BillType[FieldName];
				t.Rows.Add(dataRow);
			}
		}
	}
}
