/*
 * Builds the columns of the bill's item grid from the bill type's configured column list. Each
 * configured field code becomes one grid column, or two for the VAT field, with its own header,
 * width, alignment and editability. getBillTypeColumnSortedList returns the rows already ordered,
 * and that order sets the order in which columns are added. Header text comes from the row's Name
 * or LatinName, depending on the shared right-to-left flag, and falls back to a GetString
 * resource. Price columns depend on m_BillSec flags, and the PR columns depend on current-user
 * permissions.
 */
using System.Data;
using System.Windows.Forms;
using WindowsInterface;
using ControlLibrary;
using DataAccess;
using Business;

namespace POS
{
	public partial class PosBill2: ControlLibrary.BaseForm
	{
		/// <summary>
		/// Discards the existing columns, rebuilds them from m_BillTypeRow and then calls
		/// InitItemGridRows. It reads m_BillTypeRow, m_BillSec and DataAccess.BaseClass.m_RToL, so
		/// those must be set before it runs. Column creation sits between BeginInit and EndInit so
		/// the grid receives the whole batch of changes as one initialization.
		/// </summary>
		private void initItemGrid()
		{
			((System.ComponentModel.ISupportInitialize)(m_ItemGrid)).BeginInit();

			// 
			// BarCodeGrid
			// 
			m_ItemGrid.AutoGenerateColumns = false;

			// AutoGenerateColumns is off, so only the columns built below exist. Clearing first
			// means a repeat call replaces the old set instead of appending a second copy of every
			// column.
			m_ItemGrid.Columns.Clear();

			// Each returned row describes one configured column, and the code below reads its
			// Field, Name and LatinName values. The array order decides the order in which columns
			// are added. An empty array leaves the grid with no columns when InitItemGridRows
			// runs.
			DataRow[] aSortedDR = getBillTypeColumnSortedList(this.m_BillTypeRow);
						
			// Each iteration adds zero, one or two columns, so the grid's column count need not
			// equal aSortedDR.Length. Example: rows FldName, FldVAT and FldPR1, for a user without
			// permission 1004, give three columns: BarCodeCol, VATRatio and VAT.
			for(int i=0;i<aSortedDR.Length;i++)
			{
				// GetValue(i) returns the same element as aSortedDR[i], but typed as object, hence
				// the cast back to DataRow.
				DataRow curDR = (DataRow)aSortedDR.GetValue(i);

				{
					// name holds the configured caption; an empty string here means every case
					// below uses its built-in resource text.
					string name;
					// In right-to-left mode only Name is used. Otherwise LatinName wins when
					// present, but a null Name gives an empty caption even if LatinName is filled.
					// Example in left-to-right mode: Name "A" with LatinName "Quantity" gives
					// "Quantity"; Name "A" with LatinName null gives "A"; Name null gives "".
					if(DataAccess.BaseClass.m_RToL)
						name = curDR.IsNull("Name")?"":(string)curDR["Name"];
					else
						name = curDR.IsNull("Name")?"":curDR.IsNull("LatinName")?(string)(curDR["Name"]):(string)(curDR["LatinName"]);

					// Field must hold a non-null string, because a DBNull value makes this cast
					// throw InvalidCastException. Matching is exact and case-sensitive, and codes
					// not listed fall to default and add nothing.
					switch((string)(curDR["Field"]))
					{
						// FldName becomes the widest column, at 200, and its Name is BarCodeCol
						// rather than anything derived from the field code. Finding this column by
						// name requires BarCodeCol.
						case "FldName":
							DataGridViewTextBoxColumn clmBarCode = new DataGridViewTextBoxColumn();
							clmBarCode.Name = "BarCodeCol";
							
							// The caption falls back to resource text when none was configured or
							// when the configured caption is just the field code itself. Example:
							// a Name of "FldName" in right-to-left mode equals the Field value, so
							// the header becomes GetString("Material"). The same test repeats in
							// every case below.
							if(name == "" || name == (string)(curDR["Field"]))
								clmBarCode.HeaderText = GetString("Material");
							else
								clmBarCode.HeaderText = name;
							
							// Widths are fixed pixel sizes. The column is not sortable, like most
							// text columns here, so clicking its header does not reorder the bill
							// lines.
							clmBarCode.Width = 200; 
							clmBarCode.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmBarCode.SortMode = DataGridViewColumnSortMode.NotSortable;

							m_ItemGrid.Columns.Add(clmBarCode);
							break;

						case "FldQty":
							DataGridViewTextBoxColumn clmQty = new DataGridViewTextBoxColumn();
							clmQty.Name = "Qty";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmQty.HeaderText = GetString("Qty");
							else
								clmQty.HeaderText = name;
							
							clmQty.Width = 80;
							clmQty.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmQty.SortMode = DataGridViewColumnSortMode.NotSortable;

							// Numeric columns right-align their cells only in left-to-right
							// layout; in right-to-left mode the cells keep the default alignment.
							if(!DataAccess.BaseClass.m_RToL)
								clmQty.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

							m_ItemGrid.Columns.Add(clmQty);
							break;

						// Bonus follows the same pattern as Qty: 80 wide, not sortable, and
						// right-aligned only in left-to-right layout.
						case "FldBonus":
							DataGridViewTextBoxColumn clmBonus = new DataGridViewTextBoxColumn();
							clmBonus.Name = "Bonus";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmBonus.HeaderText = GetString("Bonus");
							else
								clmBonus.HeaderText = name;

							clmBonus.Width = 80;
							clmBonus.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmBonus.SortMode = DataGridViewColumnSortMode.NotSortable;

							if(!DataAccess.BaseClass.m_RToL)
								clmBonus.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

							m_ItemGrid.Columns.Add(clmBonus);
							break;

						// The Unity column is set with no cell alignment, unlike the numeric
						// columns around it.
						case "FldUnity":
							DataGridViewTextBoxColumn clmUnit = new DataGridViewTextBoxColumn();
							clmUnit.Name = "Unity";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmUnit.HeaderText = GetString("Unity");
							else
								clmUnit.HeaderText = name;

							clmUnit.Width = 80;
							clmUnit.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmUnit.SortMode = DataGridViewColumnSortMode.NotSortable;

							m_ItemGrid.Columns.Add(clmUnit);
							break;
						
						// The unit, total and end-total price columns are added only when
						// m_BillSec.m_ReadPrice is true. Otherwise the case adds nothing, the grid
						// has fewer columns, and the index of every later column differs.
						case "FldUnitPrice":
							if(m_BillSec.m_ReadPrice)
							{
								DataGridViewTextBoxColumn clmPrice = new DataGridViewTextBoxColumn();
								clmPrice.Name = "Price";
										
								if(name == "" || name == (string)(curDR["Field"]))
									clmPrice.HeaderText = GetString("UnitPrice");
								else
									clmPrice.HeaderText = name;

								clmPrice.Width = 80;
								clmPrice.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								clmPrice.SortMode = DataGridViewColumnSortMode.NotSortable;

								// When m_ChangePrice is false the column is made read-only at
								// creation; the loop after the switch also sets ReadOnly on every
								// column.
								if(!m_BillSec.m_ChangePrice)
									clmPrice.ReadOnly = true;

								if(!DataAccess.BaseClass.m_RToL)
									clmPrice.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

								m_ItemGrid.Columns.Add(clmPrice);
							}
							break;

						// TotalPrice sets alignment before the read-only check, while Price does
						// the reverse. The two properties are independent, so the order gives the
						// same result.
						case "FldTotalPrice":
							if(m_BillSec.m_ReadPrice)
							{
								DataGridViewTextBoxColumn clmTotalPrice = new DataGridViewTextBoxColumn();
								clmTotalPrice.Name = "TotalPrice";
									
								if(name == "" || name == (string)(curDR["Field"]))
									clmTotalPrice.HeaderText = GetString("TotalPrice");
								else
									clmTotalPrice.HeaderText = name;

								clmTotalPrice.Width = 80;
								clmTotalPrice.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								clmTotalPrice.SortMode = DataGridViewColumnSortMode.NotSortable;

								if(!DataAccess.BaseClass.m_RToL)
									clmTotalPrice.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

								if(!m_BillSec.m_ChangePrice)
									clmTotalPrice.ReadOnly = true;

								m_ItemGrid.Columns.Add(clmTotalPrice);
							}
							break;

						case "FldEndTotalPrice":
							if(m_BillSec.m_ReadPrice)
							{
								DataGridViewTextBoxColumn clmEndTotalPrice = new DataGridViewTextBoxColumn();
								clmEndTotalPrice.Name = "EndTotalPrice";
									
								if(name == "" || name == (string)(curDR["Field"]))
									clmEndTotalPrice.HeaderText = GetString("EndTotalPrice");
								else
									clmEndTotalPrice.HeaderText = name;

								clmEndTotalPrice .Width = 80;
								clmEndTotalPrice.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								clmEndTotalPrice.SortMode = DataGridViewColumnSortMode.NotSortable;

								if(!DataAccess.BaseClass.m_RToL)
									clmEndTotalPrice.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

								if(!m_BillSec.m_ChangePrice)
									clmEndTotalPrice.ReadOnly = true;

								m_ItemGrid.Columns.Add(clmEndTotalPrice);
							}
							break;

						// The notes column is 150 wide and, like the unit columns, gets no cell
						// alignment.
						case "FldNotes":
							DataGridViewTextBoxColumn clmNote = new DataGridViewTextBoxColumn();
							clmNote.Name = "noteCol";
										
							if(name == "" || name == (string)(curDR["Field"]))
								clmNote.HeaderText = GetString("Note");
							else
								clmNote.HeaderText = name;
							
							clmNote.Width = 150;
							clmNote.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmNote.SortMode = DataGridViewColumnSortMode.NotSortable;

							m_ItemGrid.Columns.Add(clmNote);
							break;

						// Store and CostCenter are built as ControlLibrary GUIDColumn instances
						// rather than text columns. Unlike their neighbours, they leave SortMode
						// at that type's default.
						case "FldStore":
							GUIDColumn clmStore = new ControlLibrary.GUIDColumn("Store", "Code;Name;LatinName", "Code", "Name", "LatinName");
							clmStore.Name = "StoreGUID";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmStore.HeaderText = GetString("Store");
							else
								clmStore.HeaderText = name;

							clmStore.Width = 90;
							clmStore.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							m_ItemGrid.Columns.Add(clmStore);

							break;

						case "FldCostPtr":
							GUIDColumn clmCostCenter = new ControlLibrary.GUIDColumn("CostCenter", "Code;Name;LatinName", "Code", "Name", "LatinName");
							clmCostCenter.Name = "CostCenterGUID";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmCostCenter.HeaderText = GetString("CostCenter");
							else
								clmCostCenter.HeaderText = name;

							clmCostCenter.Width = 90;
							clmCostCenter.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							m_ItemGrid.Columns.Add(clmCostCenter);

							break;

						// ExpireDate is a plain text column whose SortMode is left at its default,
						// unlike most text columns here.
						case "FldExpireDate":
							DataGridViewTextBoxColumn clmExDate = new DataGridViewTextBoxColumn();
							clmExDate.Name = "ExpireDate";
										
							if(name == "" || name == (string)(curDR["Field"]))
								clmExDate.HeaderText = GetString("ExpireDate");
							else
								clmExDate.HeaderText = name;
				
							clmExDate.Width = 80;
							clmExDate.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							m_ItemGrid.Columns.Add(clmExDate);
							break;

						// Qty1 to Qty3, Unit1 to Unit3 and the later fields fall back to resource
						// keys equal to their field codes, such as GetString("FldQty1"). The
						// earlier cases use shorter keys like "Qty".
						case "FldQty1":
							DataGridViewTextBoxColumn clmQty1 = new DataGridViewTextBoxColumn();
							clmQty1.Name = "Qty1";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmQty1.HeaderText = GetString("FldQty1");
							else
								clmQty1.HeaderText = name;

							clmQty1.Width = 80;
							clmQty1.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmQty1.SortMode = DataGridViewColumnSortMode.NotSortable;

							if(!DataAccess.BaseClass.m_RToL)
								clmQty1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

							m_ItemGrid.Columns.Add(clmQty1);
							break;

						case "FldQty2":
							DataGridViewTextBoxColumn clmQty2 = new DataGridViewTextBoxColumn();
							clmQty2.Name = "Qty2";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmQty2.HeaderText = GetString("FldQty2");
							else
								clmQty2.HeaderText = name;

							clmQty2.Width = 80;
							clmQty2.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmQty2.SortMode = DataGridViewColumnSortMode.NotSortable;

							if(!DataAccess.BaseClass.m_RToL)
								clmQty2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

							m_ItemGrid.Columns.Add(clmQty2);
							break;

						case "FldQty3":
							DataGridViewTextBoxColumn clmQty3 = new DataGridViewTextBoxColumn();
							clmQty3.Name = "Qty3";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmQty3.HeaderText = GetString("FldQty3");
							else
								clmQty3.HeaderText = name;

							clmQty3.Width = 80;
							clmQty3.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmQty3.SortMode = DataGridViewColumnSortMode.NotSortable;

							if(!DataAccess.BaseClass.m_RToL)
								clmQty3.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

							m_ItemGrid.Columns.Add(clmQty3);
							break;

						case "FldUnit1":
							DataGridViewTextBoxColumn clmUnit1 = new DataGridViewTextBoxColumn();
							clmUnit1.Name = "Unit1";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmUnit1.HeaderText = GetString("FldUnit1");
							else
								clmUnit1.HeaderText = name;

							clmUnit1.Width = 80;
							clmUnit1.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmUnit1.SortMode = DataGridViewColumnSortMode.NotSortable;
							// The unit and factor columns are created read-only regardless of
							// m_BillSec, and they get no right alignment.
							clmUnit1.ReadOnly = true;

							m_ItemGrid.Columns.Add(clmUnit1);
							break;

						case "FldUnit2":
							DataGridViewTextBoxColumn clmUnit2 = new DataGridViewTextBoxColumn();
							clmUnit2.Name = "Unit2";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmUnit2.HeaderText = GetString("FldUnit2");
							else
								clmUnit2.HeaderText = name;

							clmUnit2.Width = 80;
							clmUnit2.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmUnit2.SortMode = DataGridViewColumnSortMode.NotSortable;
							clmUnit2.ReadOnly = true;

							m_ItemGrid.Columns.Add(clmUnit2);
							break;

						case "FldUnit3":
							DataGridViewTextBoxColumn clmUnit3 = new DataGridViewTextBoxColumn();
							clmUnit3.Name = "Unit3";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmUnit3.HeaderText = GetString("FldUnit3");
							else
								clmUnit3.HeaderText = name;

							clmUnit3.Width = 80;
							clmUnit3.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmUnit3.SortMode = DataGridViewColumnSortMode.NotSortable;
							clmUnit3.ReadOnly = true;

							m_ItemGrid.Columns.Add(clmUnit3);
							break;

						// Factor columns exist only for units 2 and 3; there is no FldUnit1Factor
						// case, so that code would fall to default.
						case "FldUnit2Factor":
							DataGridViewTextBoxColumn clmUnit2Factor = new DataGridViewTextBoxColumn();
							clmUnit2Factor.Name = "Unit2Factor";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmUnit2Factor.HeaderText = GetString("FldUnit2Factor");
							else
								clmUnit2Factor.HeaderText = name;

							clmUnit2Factor.Width = 80;
							clmUnit2Factor.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmUnit2Factor.SortMode = DataGridViewColumnSortMode.NotSortable;
							clmUnit2Factor.ReadOnly = true;

							m_ItemGrid.Columns.Add(clmUnit2Factor);
							break;

						case "FldUnit3Factor":
							DataGridViewTextBoxColumn clmUnit3Factor = new DataGridViewTextBoxColumn();
							clmUnit3Factor.Name = "Unit3Factor";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmUnit3Factor.HeaderText = GetString("FldUnit3Factor");
							else
								clmUnit3Factor.HeaderText = name;

							clmUnit3Factor.Width = 80;
							clmUnit3Factor.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmUnit3Factor.SortMode = DataGridViewColumnSortMode.NotSortable;
							clmUnit3Factor.ReadOnly = true;

							m_ItemGrid.Columns.Add(clmUnit3Factor);
							break;

						// FldVAT is the only field that yields two columns. VATRatio and then VAT
						// are added next to each other, at the position of the VAT row in the
						// sorted list.
						case "FldVAT":
							DataGridViewTextBoxColumn clmClmVATRatio = new DataGridViewTextBoxColumn();
							clmClmVATRatio.Name = "VATRatio";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmClmVATRatio.HeaderText = GetString("FldVATRatio");
							else
								clmClmVATRatio.HeaderText = name;

							clmClmVATRatio.Width = 80;
							clmClmVATRatio.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmClmVATRatio.SortMode = DataGridViewColumnSortMode.NotSortable;

							m_ItemGrid.Columns.Add(clmClmVATRatio);

							DataGridViewTextBoxColumn clmVAT = new DataGridViewTextBoxColumn();
							clmVAT.Name = "VAT";
							
							// Both VAT columns take the same configured caption, so when a Name is
							// set the two headers read alike. Only their fallback keys differ:
							// FldVATRatio and FldVAT.
							if(name == "" || name == (string)(curDR["Field"]))
								clmVAT.HeaderText = GetString("FldVAT");
							else
								clmVAT.HeaderText = name;

							clmVAT.Width = 80;
							clmVAT.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmVAT.SortMode = DataGridViewColumnSortMode.NotSortable;

							m_ItemGrid.Columns.Add(clmVAT);
							break;

						// The extra and discount ratio and value columns are plain 80-wide,
						// unsortable text columns without right alignment.
						case "FldExtraRatio":
							DataGridViewTextBoxColumn clmExtraRatio = new DataGridViewTextBoxColumn();
							clmExtraRatio.Name = "ExtraRatio";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmExtraRatio.HeaderText = GetString("FldExtraRatio");
							else
								clmExtraRatio.HeaderText = name;
				
							clmExtraRatio.Width = 80;
							clmExtraRatio.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmExtraRatio.SortMode = DataGridViewColumnSortMode.NotSortable;
							m_ItemGrid.Columns.Add(clmExtraRatio);
							break;

						case "FldExtraValue":
							DataGridViewTextBoxColumn clmExtraValue = new DataGridViewTextBoxColumn();
							clmExtraValue.Name = "ExtraValue";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmExtraValue.HeaderText = GetString("FldExtraValue");
							else
								clmExtraValue.HeaderText = name;
				
							clmExtraValue.Width = 80;
							clmExtraValue.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmExtraValue.SortMode = DataGridViewColumnSortMode.NotSortable;
							m_ItemGrid.Columns.Add(clmExtraValue);
							break;

						case "FldDiscRatio":
							DataGridViewTextBoxColumn clmDiscRatio = new DataGridViewTextBoxColumn();
							clmDiscRatio.Name = "DiscRatio";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmDiscRatio.HeaderText = GetString("FldDiscRatio");
							else
								clmDiscRatio.HeaderText = name;
				
							clmDiscRatio.Width = 80;
							clmDiscRatio.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmDiscRatio.SortMode = DataGridViewColumnSortMode.NotSortable;
							m_ItemGrid.Columns.Add(clmDiscRatio);
							break;

						case "FldDiscValue":
							DataGridViewTextBoxColumn clmDiscValue = new DataGridViewTextBoxColumn();
							clmDiscValue.Name = "DiscValue";
							
							if(name == "" || name == (string)(curDR["Field"]))
								clmDiscValue.HeaderText = GetString("FldDiscValue");
							else
								clmDiscValue.HeaderText = name;
				
							clmDiscValue.Width = 80;
							clmDiscValue.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							clmDiscValue.SortMode = DataGridViewColumnSortMode.NotSortable;
							m_ItemGrid.Columns.Add(clmDiscValue);
							break;

						// The model number, class and batch columns are 100 wide; the Length,
						// Width and Height columns below are 80.
						case "FldModelNum":
							DataGridViewTextBoxColumn FldModelNum = new DataGridViewTextBoxColumn();
							FldModelNum.Name = "ModelNum";
							
							if(name == "" || name == (string)(curDR["Field"]))
								FldModelNum.HeaderText = GetString("FldModelNum");
							else
								FldModelNum.HeaderText = name;
				
							FldModelNum.Width = 100;
							FldModelNum.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							FldModelNum.SortMode = DataGridViewColumnSortMode.NotSortable;
							m_ItemGrid.Columns.Add(FldModelNum);
							break;

						case "FldClassID":
							DataGridViewTextBoxColumn FldClassID = new DataGridViewTextBoxColumn();
							FldClassID.Name = "ClassID";
							
							if(name == "" || name == (string)(curDR["Field"]))
								FldClassID.HeaderText = GetString("FldClassID");
							else
								FldClassID.HeaderText = name;
				
							FldClassID.Width = 100;
							FldClassID.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							FldClassID.SortMode = DataGridViewColumnSortMode.NotSortable;
							m_ItemGrid.Columns.Add(FldClassID);
							break;

						case "FldBatchNum":
							DataGridViewTextBoxColumn FldBatchNum = new DataGridViewTextBoxColumn();
							FldBatchNum.Name = "BatchNum";
							
							if(name == "" || name == (string)(curDR["Field"]))
								FldBatchNum.HeaderText = GetString("FldBatchNum");
							else
								FldBatchNum.HeaderText = name;
				
							FldBatchNum.Width = 100;
							FldBatchNum.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							FldBatchNum.SortMode = DataGridViewColumnSortMode.NotSortable;
							m_ItemGrid.Columns.Add(FldBatchNum);
							break;

						// The column Name "Width" here is a grid column identifier and is separate
						// from the Width pixel property set on the same object.
						case "FldLength":
							DataGridViewTextBoxColumn FldLength = new DataGridViewTextBoxColumn();
							FldLength.Name = "Length";
							
							if(name == "" || name == (string)(curDR["Field"]))
								FldLength.HeaderText = GetString("FldLength");
							else
								FldLength.HeaderText = name;
				
							FldLength.Width = 80;
							FldLength.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							FldLength.SortMode = DataGridViewColumnSortMode.NotSortable;
							m_ItemGrid.Columns.Add(FldLength);
							break;

						case "FldWidth":
							DataGridViewTextBoxColumn FldWidth = new DataGridViewTextBoxColumn();
							FldWidth.Name = "Width";
							
							if(name == "" || name == (string)(curDR["Field"]))
								FldWidth.HeaderText = GetString("FldWidth");
							else
								FldWidth.HeaderText = name;
				
							FldWidth.Width = 80;
							FldWidth.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							FldWidth.SortMode = DataGridViewColumnSortMode.NotSortable;
							m_ItemGrid.Columns.Add(FldWidth);
							break;

						case "FldHeight":
							DataGridViewTextBoxColumn FldHeight = new DataGridViewTextBoxColumn();
							FldHeight.Name = "Height";
							
							if(name == "" || name == (string)(curDR["Field"]))
								FldHeight.HeaderText = GetString("FldHeight");
							else
								FldHeight.HeaderText = name;
				
							FldHeight.Width = 80;
							FldHeight.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
							FldHeight.SortMode = DataGridViewColumnSortMode.NotSortable;
							m_ItemGrid.Columns.Add(FldHeight);
							break;

						// Each PR column is added only when the current user holds the permission
						// number checked; PR1 to PR6 check 1004 to 1009 in sequence. Without the
						// permission the column is left out altogether rather than hidden.
						case "FldPR1":
							if(Permission.GetCurUserPermission(1004))
							{
								DataGridViewTextBoxColumn FldPR1 = new DataGridViewTextBoxColumn();
								FldPR1.Name = "PR1";
							
								if(name == "" || name == (string)(curDR["Field"]))
									FldPR1.HeaderText = GetString("FldPR1");
								else
									FldPR1.HeaderText = name;
				
								FldPR1.Width = 60;
								FldPR1.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								FldPR1.SortMode = DataGridViewColumnSortMode.NotSortable;
								// Gray text and ReadOnly mark these columns as display-only, and
								// they are narrower, at 60 pixels.
								FldPR1.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
								FldPR1.ReadOnly = true;
								m_ItemGrid.Columns.Add(FldPR1);
							}
							break;

						case "FldPR2":
							if(Permission.GetCurUserPermission(1005))
							{
								DataGridViewTextBoxColumn FldPR2 = new DataGridViewTextBoxColumn();
								FldPR2.Name = "PR2";
							
								if(name == "" || name == (string)(curDR["Field"]))
									FldPR2.HeaderText = GetString("FldPR2");
								else
									FldPR2.HeaderText = name;
				
								FldPR2.Width = 60;
								FldPR2.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								FldPR2.SortMode = DataGridViewColumnSortMode.NotSortable;
								FldPR2.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
								FldPR2.ReadOnly = true;
								m_ItemGrid.Columns.Add(FldPR2);
							}
							break;

						case "FldPR3":
							if(Permission.GetCurUserPermission(1006))
							{
								DataGridViewTextBoxColumn FldPR3 = new DataGridViewTextBoxColumn();
								FldPR3.Name = "PR3";
							
								if(name == "" || name == (string)(curDR["Field"]))
									FldPR3.HeaderText = GetString("FldPR3");
								else
									FldPR3.HeaderText = name;
				
								FldPR3.Width = 60;
								FldPR3.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								FldPR3.SortMode = DataGridViewColumnSortMode.NotSortable;
								FldPR3.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
								FldPR3.ReadOnly = true;
								m_ItemGrid.Columns.Add(FldPR3);
							}
							break;

						case "FldPR4":
							if(Permission.GetCurUserPermission(1007))
							{
								DataGridViewTextBoxColumn FldPR4 = new DataGridViewTextBoxColumn();
								FldPR4.Name = "PR4";
							
								if(name == "" || name == (string)(curDR["Field"]))
									FldPR4.HeaderText = GetString("FldPR4");
								else
									FldPR4.HeaderText = name;
				
								FldPR4.Width = 60;
								FldPR4.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								FldPR4.SortMode = DataGridViewColumnSortMode.NotSortable;
								FldPR4.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
								FldPR4.ReadOnly = true;
								m_ItemGrid.Columns.Add(FldPR4);
							}
							break;

						case "FldPR5":
							if(Permission.GetCurUserPermission(1008))
							{
								DataGridViewTextBoxColumn FldPR5 = new DataGridViewTextBoxColumn();
								FldPR5.Name = "PR5";
							
								if(name == "" || name == (string)(curDR["Field"]))
									FldPR5.HeaderText = GetString("FldPR5");
								else
									FldPR5.HeaderText = name;
				
								FldPR5.Width = 60;
								FldPR5.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								FldPR5.SortMode = DataGridViewColumnSortMode.NotSortable;
								FldPR5.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
								FldPR5.ReadOnly = true;
								m_ItemGrid.Columns.Add(FldPR5);
							}
							break;

						case "FldPR6":
							if(Permission.GetCurUserPermission(1009))
							{
								DataGridViewTextBoxColumn FldPR6 = new DataGridViewTextBoxColumn();
								FldPR6.Name = "PR6";
							
								if(name == "" || name == (string)(curDR["Field"]))
									FldPR6.HeaderText = GetString("FldPR6");
								else
									FldPR6.HeaderText = name;
				

								FldPR6.Width = 60;
								FldPR6.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								FldPR6.SortMode = DataGridViewColumnSortMode.NotSortable;
								FldPR6.ReadOnly = true;
								FldPR6.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
								m_ItemGrid.Columns.Add(FldPR6);
							}
							break;

						case "FldColorDetQty":
							// FldColorDetQty checks the same permission number as FldPR6 (1009),
							// so for a given user both columns appear or neither does.
							if(Permission.GetCurUserPermission(1009))
							{
								DataGridViewTextBoxColumn FldColorDetQty = new DataGridViewTextBoxColumn();
								FldColorDetQty.Name = "ColorDetQty";
							
								if(name == "" || name == (string)(curDR["Field"]))
									FldColorDetQty.HeaderText = GetString("FldColorDetQty");
								else
									FldColorDetQty.HeaderText = name;

								FldColorDetQty.Width = 60;
								FldColorDetQty.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
								FldColorDetQty.SortMode = DataGridViewColumnSortMode.NotSortable;
								FldColorDetQty.ReadOnly = true;
								FldColorDetQty.DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;
								m_ItemGrid.Columns.Add(FldColorDetQty);
							}
							break;
						// Unknown field codes skip to the next row. Nothing follows the switch
						// inside the loop, so continue has the same effect that break would.
						default:
							continue;
					}
				}
			}

			// After this loop every column in the grid is read-only, including price columns that
			// the m_ChangePrice check above left editable.
			foreach(DataGridViewColumn dgCol in m_ItemGrid.Columns)
				dgCol.ReadOnly = true;

			// Row headers get a fixed 60-pixel width before EndInit closes the batch of changes.
			m_ItemGrid.RowHeadersWidth = 60;
			((System.ComponentModel.ISupportInitialize)(m_ItemGrid)).EndInit();
			// It runs only after EndInit, so rows are built against the finished column set.
			InitItemGridRows();
		}
	}
}
