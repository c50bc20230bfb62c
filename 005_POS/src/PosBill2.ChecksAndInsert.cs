using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using ControlLibrary;
using WindowsInterface;
using DataAccess;
using AccDataAccess;

namespace POS
{
	public partial class PosBill2 : BaseForm
	{
		private void matGUIDCol_OnChangeGUID(object source, ChangeGUIDEventArgs e)
		{
			m_ItemGrid_FillDefaultUnity(source, e);
		}

		/// <summary>
		/// Clears the grid and adds ten blank rows, then styles them. Formatting has to come after
		/// Add because FormateItemGridView only styles rows that already exist.
		/// </summary>
		private void InitItemGridRows()
		{
			m_ItemGrid.Rows.Clear();
			m_ItemGrid.Rows.Add(10);
			FormateItemGridView();
		}

		private void FormateItemGridView()
		{
			// Rows alternate between two colors from the bill type: i = 0, 2, 4… (rows 1, 3, 5)
			// take Line1Color and i = 1, 3, 5… (rows 2, 4, 6) take Line2Color.
			for (int i = 0; i < m_ItemGrid.Rows.Count; i++)
			{
				if ((i + 1) % 2 == 0)
				{
					int argb = (int)m_BillTypeRow["Line2Color"];
					Color color = Color.FromArgb(argb);
					// A stored value equal to this constant, or any color whose alpha is zero,
					// counts as unset. In that case the fixed fallback color is used instead of
					// the stored one.
					if (argb == 16777215 || color.A == 0)
					{
						m_ItemGrid.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(100, 255, 250);
					}
					else
					{
						m_ItemGrid.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(argb);
					}
				}
				else
				{
					int argb2 = (int)m_BillTypeRow["Line1Color"];
					Color color2 = Color.FromArgb(argb2);
					if (argb2 == 16777215 || color2.A == 0)
					{
						m_ItemGrid.Rows[i].DefaultCellStyle.BackColor = Color.White;
					}
					else
					{
						m_ItemGrid.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(argb2);
					}
				}
				int rowNumber = i + 1;
				m_ItemGrid.Rows[i].HeaderCell.Value = rowNumber.ToString();
				m_ItemGrid.Rows[i].HeaderCell.Value = rowNumber.ToString();
				m_ItemGrid.Rows[i].DefaultCellStyle.Font = new Font("Tahoma", 14f);
			}
			// Runs after the alternating colors are set, so the orange it applies to return rows
			// overrides the line color.
			SetItemsState();
		}

		private void SetItemsState()
		{
			// Only return bill types are affected. A row with a material whose row info has no
			// original sales row is painted orange. Rows without a tag or with an empty material
			// keep their line color.
			if (!(m_TypeName != "ReturnBillType"))
			{
				for (int i = 0; i < m_ItemGrid.Rows.Count; i++)
				{
					if (m_ItemGrid.Rows[i].Cells["BarCodeCol"].Tag != null && !(((ItemRowInfo)m_ItemGrid.Rows[i].Cells["BarCodeCol"].Tag).MatGUID == Guid.Empty) && ((ItemRowInfo)m_ItemGrid.Rows[i].Cells["BarCodeCol"].Tag).m_OrginalSalesRow == null)
					{
						m_ItemGrid.Rows[i].DefaultCellStyle.BackColor = Color.Orange;
					}
				}
			}
		}

		/// <summary>
		/// Each default comes from the POS options when that option is non-empty, and otherwise
		/// from the bill type's default column. The first check is written the other way round, but
		/// the effect is the same for all three. DoNew clears the cost center just before calling
		/// this, so the cost center is always refilled here.
		/// </summary>
		public void LoadDefaultValue()
		{
			m_Bill_Ext_Struct.m_PayType = 0;
			if (m_POSoptions.m_CashAcc != Guid.Empty)
			{
				m_CashAccGUID = m_POSoptions.m_CashAcc;
			}
			else
			{
				m_CashAccGUID = (Guid)m_BillTypeRow["DefCashAccGUID"];
			}
			if (m_POSoptions.m_StoreGUID == Guid.Empty)
			{
				m_StoreGUID = (Guid)m_BillTypeRow["DefStoreGUID"];
			}
			else
			{
				m_StoreGUID = m_POSoptions.m_StoreGUID;
			}
			if (m_POSoptions.m_CostCenterGUID == Guid.Empty)
			{
				m_Bill_Ext_Struct.m_CostCenterGUID = (Guid)m_BillTypeRow["DefCostGUID"];
			}
			else
			{
				m_Bill_Ext_Struct.m_CostCenterGUID = m_POSoptions.m_CostCenterGUID;
			}
			m_Bill_Ext_Struct.m_Notes = "";
			UUID.Text = "";
		}

		public bool CheckUpdate(Guid g)
		{
			return true;
		}

		/// <summary>
		/// Adds up quantity plus bonus for every row of the given material, converted to base units
		/// with each row's own unit factor. Example: rows (qty 2, bonus 1, factor 12) and (qty 1,
		/// bonus 0, factor 12) give 2*12 + 1*12 + 1*12 = 48.
		/// </summary>
		private double GetTotalUnitQtyAndBonusOfMaterialInthisBill(Guid matGUID)
		{
			double total = 0.0;
			foreach (DataGridViewRow item in m_ItemGrid.Rows)
			{
				if (item.Cells["BarCodeCol"].Tag != null && !(((ItemRowInfo)item.Cells["BarCodeCol"].Tag).MatGUID == Guid.Empty) && !(((ItemRowInfo)item.Cells["BarCodeCol"].Tag).MatGUID != matGUID))
				{
					double qtyValueOfRow = GetQtyValueOfRow(item);
					double bonusValueOfRow = GetBonusValueOfRow(item);
					ItemRowInfo rowInfo = (ItemRowInfo)item.Cells["BarCodeCol"].Tag;
					total += qtyValueOfRow * rowInfo.UnityFact + bonusValueOfRow * rowInfo.UnityFact;
				}
			}
			return total;
		}

		/// <summary>
		/// Only output bill types are checked. Blocking is on when the option is set, or when the
		/// current user lacks the permission checked by number here. Otherwise row flags are left
		/// as they were.
		/// </summary>
		private void ReCheckQtyForAllItems(string Action = "Update")
		{
			if ((bool)m_BillTypeRow["bIsOutput"])
			{
				bool blockNegative = OptionsData.GetBool_FromCash("Bill_BlockOutByNegative");
				if (!blockNegative && !AccDataAccess.Permission.GetCurUserPermission_FromCash(39))
				{
					blockNegative = true;
				}
				if (blockNegative)
				{
					foreach (DataGridViewRow item in m_ItemGrid.Rows)
					{
						if (item.Cells["BarCodeCol"].Tag != null && !(((ItemRowInfo)item.Cells["BarCodeCol"].Tag).MatGUID == Guid.Empty))
						{
							ItemRowInfo rowInfo = (ItemRowInfo)item.Cells["BarCodeCol"].Tag;
							Guid matGUID = rowInfo.MatGUID;
							// The whole-bill total for the material is used, not this row's
							// quantity alone. So every row of one material is judged against the
							// same sum and gets the same verdict.
							double totalUnitQtyAndBonusOfMaterialInthisBill = GetTotalUnitQtyAndBonusOfMaterialInthisBill(matGUID);
							double stockQty = 0.0;
							// With "Update", the current bill GUID is passed, so stock is read
							// without this bill's saved lines. Any other action passes Guid.Empty
							// because the bill is not saved yet.
							if (Action == "Update")
							{
								stockQty = MaterialData.GetCurrentMaterialQtyWithoutThisBill(rowInfo.MatGUID, m_StoreGUID, m_CurBillGUID, Guid.Empty);
							}
							else
							{
								stockQty = MaterialData.GetCurrentMaterialQtyWithoutThisBill(rowInfo.MatGUID, m_StoreGUID, Guid.Empty, Guid.Empty);
							}
							// The small tolerance keeps floating-point rounding from blocking an
							// exact sell-out. Stock 10 against a bill total of 10 gives 0 and is
							// allowed; a total of 10.5 gives -0.5 and the row is blocked.
							if (stockQty - totalUnitQtyAndBonusOfMaterialInthisBill < -0.0001)
							{
								rowInfo.Blocked = true;
								rowInfo.BlockedReason = GetString("Bill_BlockOutByNegative");
								rowInfo.StockQty = stockQty;
								// The row is marked in red in its first cell, and the stock found
								// is kept on the row info for the message shown in
								// CheckInsert_BeforPay.
								item.Cells[0].Style.ForeColor = Color.Red;
							}
							else
							{
								rowInfo.Blocked = false;
								rowInfo.BlockedReason = "";
								rowInfo.StockQty = stockQty;
								item.Cells[0].Style.ForeColor = Color.Black;
							}
						}
					}
					return;
				}
			}
		}

		/// <summary>
		/// Recomputes the stock verdicts as for a new bill, then stops at the first blocked row
		/// with a message. lineNumber counts every grid row, blank ones included, so it matches the
		/// header numbers.
		/// </summary>
		public bool CheckInsert_BeforPay()
		{
			ReCheckQtyForAllItems("Insert");
			int lineNumber = 0;
			foreach (DataGridViewRow item in m_ItemGrid.Rows)
			{
				lineNumber++;
				if (item.Cells["BarCodeCol"].Tag != null && ((ItemRowInfo)item.Cells["BarCodeCol"].Tag).MatGUID != Guid.Empty)
				{
					ItemRowInfo rowInfo = (ItemRowInfo)item.Cells["BarCodeCol"].Tag;
					if (rowInfo.Blocked)
					{
						string text = GetString("Bill_BlockOutByNegative");
						text = text + Environment.NewLine + GetString("Material") + ":" + (string)item.Cells["BarCodeCol"].Value;
						text += Environment.NewLine;
						text = text + Environment.NewLine + GetString("InLine") + ":" + lineNumber.ToString();
						text += Environment.NewLine;
						text = text + Environment.NewLine + GetString("CurMatQty");
						text = text + Environment.NewLine + rowInfo.StockQty.ToString() + " " + rowInfo.Unit1Name;
						// When the row's unit is not the first unit, stock is also shown in the
						// row's unit by dividing by its factor. For example, 24 base units with
						// factor 12 shows as 2.
						if (rowInfo.unity != 1)
						{
							text = text + Environment.NewLine + (rowInfo.StockQty / rowInfo.UnityFact).ToString() + " " + rowInfo.UnityName;
						}
						MessageBox.Show(text, GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
						return false;
					}
					// DetBlocked is not set in this file; it is only read here. Its message adds
					// the row's DetStockInfo text after the same quantity lines.
					if (rowInfo.DetBlocked)
					{
						string detText = GetString("Bill_BlockOutByNegative_Det");
						detText = detText + Environment.NewLine + GetString("Material") + ":" + (string)item.Cells["BarCodeCol"].Value;
						detText += Environment.NewLine;
						detText = detText + Environment.NewLine + GetString("InLine") + ":" + lineNumber.ToString();
						detText += Environment.NewLine;
						detText = detText + Environment.NewLine + GetString("CurMatQty");
						detText = detText + Environment.NewLine + rowInfo.StockQty.ToString() + " " + rowInfo.Unit1Name;
						if (rowInfo.unity != 1)
						{
							detText = detText + Environment.NewLine + (rowInfo.StockQty / rowInfo.UnityFact).ToString() + " " + rowInfo.UnityName;
						}
						detText = detText + Environment.NewLine + rowInfo.DetStockInfo;
						MessageBox.Show(detText, GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
						return false;
					}
				}
			}
			return true;
		}

		public bool CheckInsert()
		{
			// A cost center is required only when the bill type demands one. A set cost center, or
			// a bill type without that flag, passes.
			if (m_Bill_Ext_Struct.m_CostCenterGUID == Guid.Empty && (bool)m_BillTypeRow["bMustCostCenter"])
			{
				MessageBox.Show(GetString("PleaseEnterCostCenter"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks run in this order: date, store, cash account (skipped when the bill type has
		/// bNoEntry), each item row, an empty bill, and finally the base sales bill for e-invoiced
		/// returns. The first failure returns false.
		/// </summary>
		protected bool CheckForm()
		{
			int lineIndex = 0;
			if (!checkDate(DateTime.Now))
			{
				return false;
			}
			if (m_StoreGUID == Guid.Empty)
			{
				MessageBox.Show(GetString("StoreIsRequest"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
				return false;
			}
			if (m_CashAccGUID == Guid.Empty && !(bool)m_BillTypeRow["bNoEntry"])
			{
				MessageBox.Show(GetString("PleaseEnterCashAcc"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
				return false;
			}
			int itemCount = 0;
			int missingPriceCount = 0;
			AccDataAccess.AccUserData.PricingInfo currentUserPricing = AccDataAccess.AccUserData.getCurrentUserPricing();
			AccDataAccess.AccUserData.PricingInfo currentUserPricingOfBillType = AccDataAccess.AccUserData.getCurrentUserPricingOfBillType((Guid)m_BillTypeRow["GUID"]);
			int minimumPriceType = currentUserPricing.m_MinimumPriceType;
			// A minimum price type set for this bill type and greater than zero overrides the
			// user-wide one. Zero means no minimum price check.
			if (currentUserPricingOfBillType != null && currentUserPricingOfBillType.m_MinimumPriceType > 0)
			{
				minimumPriceType = currentUserPricingOfBillType.m_MinimumPriceType;
			}
			foreach (DataGridViewRow item in m_ItemGrid.Rows)
			{
				if (item.Cells["BarCodeCol"].Tag != null && ((ItemRowInfo)item.Cells["BarCodeCol"].Tag).MatGUID != Guid.Empty)
				{
					itemCount++;
					// A missing quantity only prompts the user. OK goes on to the remaining checks
					// for the same row; Cancel aborts.
					if (item.Cells["Qty"].Value == null || (string)item.Cells["Qty"].Value == "")
					{
						string text = GetString("Thereisawrittenmaterialwithoutqty");
						text = text + "\r\n" + GetString("Material") + ":" + (string)item.Cells["BarCodeCol"].Value;
						text = text + "\r\n" + GetString("InLine") + ":" + (lineIndex + 1).ToString();
						text = text + "\r\n" + GetString("Doyouwanttocontinue");
						if (MessageBox.Show(text, GetString("Application"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Cancel)
						{
							return false;
						}
					}
					// The missing-price prompt is shown at most once per call. After the first OK,
					// missingPriceCount is 1 and later rows without a price pass silently. The
					// check runs only when the grid has a Price column.
					if (m_ItemGrid.Columns.Contains("Price") && missingPriceCount == 0 && (item.Cells["Price"].Value == null || (string)item.Cells["Price"].Value == "" || StsticValue.GetDoubleFromFormated((string)item.Cells["Price"].Value) == 0.0))
					{
						string noPriceText = GetString("ThereisawrittenmaterialwithoutPrice");
						noPriceText = noPriceText + "\r\n" + GetString("Material") + ":" + (string)item.Cells["BarCodeCol"].Value;
						noPriceText = noPriceText + "\r\n" + GetString("InLine") + ":" + (lineIndex + 1).ToString();
						noPriceText = noPriceText + "\r\n" + GetString("Doyouwanttocontinue");
						if (MessageBox.Show(noPriceText, GetString("Application"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Cancel)
						{
							return false;
						}
						missingPriceCount++;
					}
					// Admins skip this check. The net price is the unit price minus the row
					// discount spread over the quantity. Example: price 10, discount 6, quantity 3
					// gives 10 - 6/3 = 8. A zero or blank price counts as 0.
					if (!BaseClass.GetCurrentUserInfo().m_Admin && minimumPriceType > 0)
					{
						double netPrice = 0.0;
						netPrice = ((item.Cells["Price"].Value == null || (string)item.Cells["Price"].Value == "" || StsticValue.GetDoubleFromFormated((string)item.Cells["Price"].Value) == 0.0) ? 0.0 : GetPriceValueOfRow(item));
						double discValueOfRow = GetDiscValueOfRow(item);
						double qtyValueOfRow = GetQtyValueOfRow(item);
						if (qtyValueOfRow > 0.0)
						{
							netPrice -= discValueOfRow / qtyValueOfRow;
						}
						ItemRowInfo rowInfo = (ItemRowInfo)item.Cells["BarCodeCol"].Tag;
						BillTypeCard.PriceType priceType = (BillTypeCard.PriceType)2048;
						// Values 1 through 7 map to price types. Any other value keeps the cast
						// default set above.
						switch (minimumPriceType)
						{
						case 1:
							priceType = BillTypeCard.PriceType.PT_Retail;
							break;
						case 2:
							priceType = BillTypeCard.PriceType.PT_Wholesale;
							break;
						case 3:
							priceType = BillTypeCard.PriceType.PT_HalfWholesale;
							break;
						case 4:
							priceType = BillTypeCard.PriceType.PT_LastPrice;
							break;
						case 5:
							priceType = BillTypeCard.PriceType.PT_Ex1;
							break;
						case 6:
							priceType = BillTypeCard.PriceType.PT_Ex2;
							break;
						case 7:
							priceType = BillTypeCard.PriceType.PT_Ex3;
							break;
						}
						// The minimum is read from the material card for the row's unit in the
						// bill's current currency and rate. If it is higher than the net price,
						// the row fails.
						double priceOfMaterialCard = GetPriceOfMaterialCard(item.Index, rowInfo.MatGUID, rowInfo.unity, priceType, m_CurrncyGUID, m_CurrencyValue, DateTime.Now);
						if (priceOfMaterialCard > netPrice)
						{
							string minPriceText = GetString("PriceIsNotAllowed") + Environment.NewLine;
							minPriceText = minPriceText + "Mimimum Price With discount is: " + priceOfMaterialCard.ToString();
							minPriceText = minPriceText + Environment.NewLine + "Your Price is " + netPrice.ToString();
							MessageBox.Show(minPriceText, GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
							// lineIndex goes up once for every grid row, so it equals the row
							// index and selects the row that failed.
							m_ItemGrid.Rows[lineIndex].Selected = true;
							return false;
						}
					}
				}
				lineIndex++;
			}
			if (itemCount == 0)
			{
				MessageBox.Show(GetString("TableIsEmpty"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
				return false;
			}
			// A return bill that is an e-invoice receipt or document, or that shows the UUID
			// field, needs a base sales bill with a non-empty uuid. Otherwise saving is refused.
			if (m_thisReturnBill && (m_thisForEinvReceipt || m_thisForEinvDoc || UUID.Visible) && (m_BaseSalesBillRow == null || m_BaseSalesBillRow["uuid"] == DBNull.Value || (string)m_BaseSalesBillRow["uuid"] == ""))
			{
				MessageBox.Show(GetString("Bill_MustSelectBaseSalesBill"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
				return false;
			}
			return true;
		}

		public bool CallCheckForm()
		{
			return CheckForm();
		}

		/// <summary>
		/// Returns the GUID of the saved main bill, or Guid.Empty when a check fails. When replace
		/// items exist, a second bill of the replace bill type is inserted and posted first from
		/// the return rows, and the normal rows are then read again and saved as the main bill.
		/// </summary>
		protected Guid DoInsert()
		{
			Guid guid = Guid.Empty;
			if (CheckInsert())
			{
				if (GetReplaceItemsCount() > 0)
				{
					DataRow replaceBillTypesRow = GetReplaceBillTypesRow();
					// The normal rows are checked first so a failing normal bill stops before
					// the replace bill is saved; they are read again below.
					ReadCardFromInterface(forNew: true, ForPrint: false, m_BillTypeRow, "NormalRows");
					if (!CheckAfterReadCardFromInterface())
					{
						return Guid.Empty;
					}
					ReadCardFromInterface(forNew: true, ForPrint: false, replaceBillTypesRow, "ReturnRows");
					if (!CheckAfterReadCardFromInterface())
					{
						return Guid.Empty;
					}
					// The replace bill takes the same number as the main bill, and its notes
					// record that number so the two can be matched.
					dataSet.Tables[0].Rows[0]["Number"] = CurrentNumber;
					dataSet.Tables[0].Rows[0]["Notes"] = "Replace In Bill : " + CurrentNumber.ToString();
					guid = AccDataAccess.BillData.InsertBill_Faster(dataSet);
					if ((bool)m_BillTypeRow["bAutoEntry"])
					{
						AccDataAccess.BillData.GenEntry(guid, 0, false);
					}
					AccDataAccess.BillData.PostBill(guid);
				}
				ReadCardFromInterface(forNew: true, ForPrint: false, m_BillTypeRow, "NormalRows");
				if (!CheckAfterReadCardFromInterface())
				{
					return Guid.Empty;
				}
				dataSet.Tables[0].Rows[0]["Number"] = CurrentNumber;
				guid = AccDataAccess.BillData.InsertBill_Faster(dataSet);
				// m_CurBillGUID is stored before the UUID is generated because that call takes it.
				// ReCheckQtyForAllItems also uses it on "Update" to leave this bill out of stock.
				m_CurBillGUID = guid;
				if (UUID.Visible)
				{
					UUID.Text = WindowsInterface.Bill.GenerateUUIDRow(dataSet, m_CurBillGUID, m_BillTypeRow, m_thisReturnBill, m_BaseSalesBillRow);
				}
				// The accounting entry is generated before posting, in the same order as for the
				// replace bill, and only when the bill type has bAutoEntry.
				if ((bool)m_BillTypeRow["bAutoEntry"])
				{
					AccDataAccess.BillData.GenEntry(guid, 0, false);
				}
				AccDataAccess.BillData.PostBill(guid);
			}
			else
			{
				guid = Guid.Empty;
			}
			return guid;
		}

		public bool CheckAfterReadCardFromInterface()
		{
			// A bill whose item table has no rows fails without any message.
			if (dataSet.Tables[1].Rows.Count <= 0)
			{
				return false;
			}
			if (!BaseClass.GetCurrentUserInfo().m_Admin)
			{
				double total = (double)dataSet.Tables["Bill"].Rows[0]["Total"];
				// The discount rate is the total discount over the bill total; for example, 15 /
				// 150 = 0.1. Admins skip this check.
				double discountRate = (double)dataSet.Tables["Bill"].Rows[0]["TotalDisc"] / total;
				AccDataAccess.AccUserData.PricingInfo currentUserPricing = AccDataAccess.AccUserData.getCurrentUserPricing();
				// A limit of zero means no limit. When both the user-wide limit and the bill-type
				// limit are set, the rate must stay within both.
				if (currentUserPricing.m_MaxDiscountRate > 0.0 && discountRate > currentUserPricing.m_MaxDiscountRate)
				{
					MessageBox.Show(GetString("DiscountIsNotAllowed"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					return false;
				}
				AccDataAccess.AccUserData.PricingInfo currentUserPricingOfBillType = AccDataAccess.AccUserData.getCurrentUserPricingOfBillType((Guid)m_BillTypeRow["GUID"]);
				if (currentUserPricingOfBillType != null && currentUserPricingOfBillType.m_MaxDiscountRate > 0.0 && discountRate > currentUserPricingOfBillType.m_MaxDiscountRate)
				{
					MessageBox.Show(GetString("DiscountIsNotAllowed"), GetString("Application"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
					return false;
				}
			}
			return true;
		}

		protected bool DoNew()
		{
			// m_throwDataEnrolling stays false while the grid rows are rebuilt and is set back to
			// true right after.
			m_throwDataEnrolling = false;
			InitItemGridRows();
			m_NewRow = 0;
			m_throwDataEnrolling = true;
			AddItemLabel.Text = "";
			sumLabel.Text = StsticValue.GetPriceFormates(0.0);
			totalLabel.Text = StsticValue.GetPriceFormates(0.0);
			TotalVATValue.Text = StsticValue.GetPriceFormates(0.0);
			TotalItemDiscValue.Text = StsticValue.GetPriceFormates(0.0);
			TotalItemExtraValue.Text = StsticValue.GetPriceFormates(0.0);
			m_Bill_Ext_Struct.m_FirstPay = 0.0;
			m_Bill_Ext_Struct.m_BillEndTotal = 0.0;
			// The first-pay account always comes from the bill type default, even when the POS
			// options give a cash account.
			m_Bill_Ext_Struct.m_FirstPayAccount = (Guid)m_BillTypeRow["DefCashAccGUID"];
			m_Bill_Ext_Struct.m_TextFld1 = "";
			m_Bill_Ext_Struct.m_TextFld2 = "";
			m_Bill_Ext_Struct.m_TextFld3 = "";
			m_Bill_Ext_Struct.m_TextFld4 = "";
			m_Bill_Ext_Struct.m_TextFld5 = "";
			m_Bill_Ext_Struct.m_TotalItems = 0.0;
			m_Bill_Ext_Struct.m_TotalNormalItems = 0.0;
			m_Bill_Ext_Struct.m_TotalReplaceItems = 0.0;
			m_Bill_Ext_Struct.VATSum = 0.0;
			m_Bill_Ext_Struct.ItemDiscSum = 0.0;
			m_Bill_Ext_Struct.ItemExtraSum = 0.0;
			m_Bill_Ext_Struct.m_BillEndTotal = 0.0;
			m_Bill_Ext_Struct.VATSum = 0.0;
			m_Bill_Ext_Struct.m_ExtraVal = 0.0;
			m_Bill_Ext_Struct.m_DiscaVal = 0.0;
			m_Bill_Ext_Struct.m_PayType = 0;
			m_Bill_Ext_Struct.m_CustGUID = Guid.Empty;
			m_Bill_Ext_Struct.m_CostCenterGUID = Guid.Empty;
			m_Bill_Ext_Struct.m_CustomerName = "";
			m_Bill_Ext_Struct.m_Notes = "";
			m_Bill_Ext_Struct.m_Cashes = null;
			Custlabel.Text = "";
			LoadDefaultValue();
			m_EntryInfo = null;
			// The payment-terms table is built from the schema only once and is emptied on later
			// new bills, so the same instance is reused.
			if (m_PaymentTermsTable == null)
			{
				m_PaymentTermsTable = DbTools.GetTableSchema("BillPayTerms");
			}
			else
			{
				m_PaymentTermsTable.Rows.Clear();
			}
			m_ItemGrid.Focus();
			// The cursor is placed in the first cell. This relies on InitItemGridRows having just
			// added rows.
			m_ItemGrid.CurrentCell = m_ItemGrid[0, 0];
			// The next bill number is fetched for every new bill and shown in the label. DoInsert
			// writes this number into the saved bill.
			CurrentNumber = DbTools.GetNewNum(DataTable, Where);
			BillNumberLabel.Text = CurrentNumber.ToString();
			m_OrginalSalesBillNumber = Guid.Empty;
			m_OrginalSalesBillDataSet = null;
			return true;
		}

		/// <summary>
		/// Stores the result of DockingClose in m_CanClose and returns the same value.
		/// </summary>
		protected bool BeforClose()
		{
			return m_CanClose = DockingClose();
		}
	}
}
