/*
 * Loads a saved bill by its GUID when the form loads and shows its header, customer, total and a
 * read-only grid of its items, with amounts divided by the bill's currency rate; Print hands the
 * loaded data set to Bill_Print. The static part builds e-receipts: GenerateUUIDRow has EInvData
 * record the receipt, and BuildReceipt turns the bill's data set and that record into a JSON
 * document. ReceiptUUID hashes a canonical text of that document made by Serialize, and the UUID
 * and document go back through EInvData.SetUUID. SizeLabelFont stands apart from both and fits a
 * label's font to its text.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DataAccess;
using AccDataAccess;

namespace WindowsInterface
{
    /// <summary>
    /// View of a saved bill: its header, its items and a Print button. Also the bill helpers the
    /// sales screen uses: the e-receipt UUID of a saved bill and the fitting of the total's font.
    /// </summary>
    public class Bill : ControlLibrary.BaseForm
    {
        public class BillForm
        {
            /// <summary>
            /// Values of BillType.BillType; 3 is a sales return.
            /// </summary>
            public enum BillType { Returned = 3 }
        }

        /// <summary>
        /// Set once in the constructor; Guid.Empty makes the form show nothing.
        /// </summary>
        private Guid m_BillGUID;
        /// <summary>
        /// Filled by Bill_Load; Print is enabled only after it has been filled.
        /// </summary>
        private DataSet m_BillDataSet;

        private Label headerLabel;
        private Label custLabel;
        private Label totalLabel;
        private DataGridView itemsGrid;
        private Button printButton;
        private Button closeButton;

        public Bill(Guid billGUID, string callFrom)
        {
            m_BillGUID = billGUID;
            InitializeComponent();
        }

        private void Bill_Load(object sender, EventArgs e)
        {
            // Print stays off until a bill and its type row are found; each early return below
            // leaves it off.
            printButton.Enabled = false;
            if (m_BillGUID == Guid.Empty)
                return;
            m_BillDataSet = BillData.GetBill_Faster(m_BillGUID);
            if (m_BillDataSet.Tables["Bill"].Rows.Count == 0)
                return;
            DataRow bill = m_BillDataSet.Tables["Bill"].Rows[0];
            DataRow billType = BillData.GetTypeRowOfBillGuid(m_BillGUID);
            headerLabel.Text = (billType == null ? "" : (string)billType["Name"] + "  ") + GetString("Number") + ": " + bill["Number"].ToString() + "   " + ((DateTime)bill["Date"]).ToString();
            custLabel.Text = bill.IsNull("CustName") ? "" : (string)bill["CustName"];
            // A missing, null or zero rate counts as 1, so amounts show unchanged; with rate 2 a
            // stored total of 400 shows as 200.
            double currencyVal = ToDouble(bill, "CurrencyVal") == 0 ? 1 : ToDouble(bill, "CurrencyVal");
            // The shown total is Total - TotalDisc - ItemsDisc + TotalExtra + ItemsExtra + VAT,
            // e.g. 200 - 10 - 5 + 0 + 0 + 27.3 = 212.3, before division by the rate.
            double total = ToDouble(bill, "Total") - ToDouble(bill, "TotalDisc") - ToDouble(bill, "ItemsDisc")
                + ToDouble(bill, "TotalExtra") + ToDouble(bill, "ItemsExtra") + ToDouble(bill, "VAT");
            totalLabel.Text = StsticValue.GetPriceFormates(total / currencyVal);

            // The items are extended on a copy, so m_BillDataSet, which Print uses, keeps its
            // loaded tables.
            DataSet ds = m_BillDataSet.Copy();
            Functions.Bill_Print.GenerateExtendedBillItemsTable(ref ds, null, false);
            DataTable view = new DataTable();
            // Column headers are localized strings; the grid shows only these six formatted text
            // columns.
            view.Columns.Add(GetString("Code"));
            view.Columns.Add(GetString("Name"));
            view.Columns.Add(GetString("Unity"));
            view.Columns.Add(GetString("Qty"));
            view.Columns.Add(GetString("UnitPrice"));
            view.Columns.Add(GetString("TotalPrice"));
            foreach (DataRow r in ds.Tables["ExtDetail"].Rows)
            {
                view.Rows.Add(r["MatCode"], r["MatName"], r["UnitName"],
                    StsticValue.GetQtyFormates((double)r["UnitQty"]),
                    StsticValue.GetPriceFormates(Convert.ToDouble(r["Price"]) / currencyVal),
                    StsticValue.GetPriceFormates((double)r["TotalPrice"] / currencyVal));
            }
            itemsGrid.DataSource = view;
            printButton.Enabled = billType != null;
            // Runs after the total's text is set, since the fit depends on that text.
            SizeLabelFont(totalLabel);
        }

        private void printButton_Click(object sender, EventArgs e)
        {
            // The type row is read again at print time.
            Functions.Bill_Print printForm = new Functions.Bill_Print(m_BillDataSet, BillData.GetTypeRowOfBillGuid(m_BillGUID));
            printForm.ShowDialog();
        }

        /// <summary>
        /// Sets the label's font to the largest size (at most its height allows) at which its
        /// text fits its width, so a long total shrinks and a short one grows back.
        /// </summary>
        public static void SizeLabelFont(Label label)
        {
            // With nothing to fit or no room, the font is left as it is.
            if (label.Text == "" || label.Width <= 0 || label.Height <= 0)
                return;
            // Starts from the label height converted from pixels to points at 96 per inch, e.g. 36
            // px gives 27 pt, then steps down 0.5 pt at a time.
            float size = label.Height * 72f / 96f;
            // The loop stops at 6 pt without measuring, so text that doesn't fit even then is left
            // at 6 pt.
            while (size > 6)
            {
                using (Font font = new Font(label.Font.FontFamily, size, label.Font.Style))
                {
                    Size textSize = TextRenderer.MeasureText(label.Text, font);
                    if (textSize.Width <= label.Width && textSize.Height <= label.Height)
                        break;
                }
                size -= 0.5f;
            }
            // The font is replaced only when the size changed, e.g. not when a 36 px label already
            // has 27 pt and its text fits.
            if (Math.Abs(label.Font.Size - size) > 0.01)
                label.Font = new Font(label.Font.FontFamily, size, label.Font.Style);
        }

        /// <summary>
        /// Makes the e-receipt of a saved bill: EInvData.GenerateUUIDRow records it (internal
        /// number, previous receipt's UUID, return reference), then the receipt document is built
        /// from the bill, its UUID is the SHA-256 of the document's canonical serialization with
        /// an empty uuid, and the UUID and document are stored with EInvData.SetUUID. A return
        /// refers to its base sales bill's UUID. Returns the UUID, "" when nothing was recorded.
        /// </summary>
        public static string GenerateUUIDRow(DataSet dataSet, Guid billGUID, DataRow billTypeRow, bool isReturn, DataRow baseSalesBillRow)
        {
            string referenceUUID = "";
            // isReturn decides this reference, while the receipt type R or S is decided separately
            // from the bill type's BillType.
            if (isReturn && baseSalesBillRow != null && !baseSalesBillRow.IsNull("uuid"))
                referenceUUID = (string)baseSalesBillRow["uuid"];
            // EInvData.GenerateUUIDRow records the receipt and returns its row; null means nothing
            // was recorded and no UUID is made.
            DataRow receiptRow = EInvData.GenerateUUIDRow(dataSet, billGUID, "", referenceUUID, "", billTypeRow);
            if (receiptRow == null)
                return "";
            JObject receipt = BuildReceipt(dataSet, receiptRow, (int)billTypeRow["BillType"] == (int)BillForm.BillType.Returned);
            // The hash is taken with uuid blank; only then is it written into the header, so the
            // stored document carries its own UUID.
            string uuid = ReceiptUUID(receipt);
            receipt["header"]["uuid"] = uuid;
            // The document is stored compact, with no indentation.
            EInvData.SetUUID(billGUID, uuid, receipt.ToString(Formatting.None));
            return uuid;
        }

        /// <summary>
        /// Lower-case hex SHA-256 of the canonical serialization: every property as its
        /// upper-cased name in quotes followed by its value; simple values in quotes; an array's
        /// name once, then its name again before each element.
        /// </summary>
        private static string ReceiptUUID(JObject receipt)
        {
            // Cloned so blanking uuid doesn't touch the caller's document; blanking it here gives
            // the same hash whether or not uuid is already set.
            JObject copy = (JObject)receipt.DeepClone();
            copy["header"]["uuid"] = "";
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Serialize(copy)));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        private static string Serialize(JToken token)
        {
            // A JValue becomes its invariant-culture text in quotes, with null giving "", so 12.5
            // is written "12.5" on any locale.
            if (token is JValue)
            {
                JValue v = (JValue)token;
                string text = v.Value == null ? "" : Convert.ToString(v.Value, CultureInfo.InvariantCulture);
                return "\"" + text + "\"";
            }
            StringBuilder sb = new StringBuilder();
            // Any other token is taken to be an object; its properties keep insertion order, which
            // BuildReceipt fixes by the order it sets them.
            foreach (JProperty p in ((JObject)token).Properties())
            {
                string name = "\"" + p.Name.ToUpperInvariant() + "\"";
                sb.Append(name);
                // Example: {"a":"1","b":[{"c":2}]} gives "A""1""B""B""C""2"; an empty array leaves
                // only its name.
                if (p.Value is JArray)
                {
                    foreach (JToken element in (JArray)p.Value)
                    {
                        sb.Append(name);
                        sb.Append(Serialize(element));
                    }
                }
                else
                    sb.Append(Serialize(p.Value));
            }
            return sb.ToString();
        }

        private static double Amount(double value)
        {
            // Item amounts and totals go through this five-decimal rounding, e.g. 1.234567 becomes
            // 1.23457.
            return Math.Round(value, 5);
        }

        private static double ToDouble(DataRow r, string column)
        {
            // A missing or null column reads as 0, so bills and rows without that column still
            // build.
            return !r.Table.Columns.Contains(column) || r.IsNull(column) ? 0 : Convert.ToDouble(r[column]);
        }

        /// <summary>
        /// The receipt document of a bill (receipt type S, or R for a return) from its header and
        /// items, the branch's e-invoice settings and the recorded receipt row.
        /// </summary>
        private static JObject BuildReceipt(DataSet dataSet, DataRow receiptRow, bool isReturn)
        {
            EInvConf conf = ExtendedBaseClass.g_BranchInfo.m_EInvConf;
            DataRow bill = dataSet.Tables["Bill"].Rows[0];
            // Same rate rule as Bill_Load: zero or missing counts as 1.
            double currencyVal = ToDouble(bill, "CurrencyVal") == 0 ? 1 : ToDouble(bill, "CurrencyVal");

            JObject header = new JObject();
            // The issue time is the receipt row's creation time in UTC, written with a trailing Z.
            header["dateTimeIssued"] = ((DateTime)receiptRow["DateTimeCreated"]).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            header["receiptNumber"] = receiptRow["InternalNumber"].ToString();
            header["uuid"] = "";
            header["previousUUID"] = receiptRow.IsNull("PreviousUUID") ? "" : (string)receiptRow["PreviousUUID"];
            header["referenceOldUUID"] = receiptRow.IsNull("ReferenceOldUUID") ? "" : (string)receiptRow["ReferenceOldUUID"];
            // referenceUUID is present only on returns.
            if (isReturn)
                header["referenceUUID"] = receiptRow.IsNull("ReferenceUUID") ? "" : (string)receiptRow["ReferenceUUID"];
            header["currency"] = "EGP";
            header["exchangeRate"] = 0;

            JObject documentType = new JObject();
            documentType["receiptType"] = isReturn ? "R" : "S";
            documentType["typeVersion"] = "1.2";

            JObject address = new JObject();
            address["country"] = conf.issuer_Address_country;
            address["governate"] = conf.issuer_Address_governate;
            address["regionCity"] = conf.issuer_Address_regionCity;
            address["street"] = conf.issuer_Address_street;
            address["buildingNumber"] = conf.issuer_Address_buildingNumber;
            address["postalCode"] = conf.issuer_Address_postalCode;
            address["floor"] = conf.issuer_Address_floor;
            address["room"] = conf.issuer_Address_room;
            address["landmark"] = conf.issuer_Address_landmark;
            address["additionalInformation"] = conf.issuer_Address_additionalInformation;
            JObject seller = new JObject();
            seller["rin"] = conf.issuer_ID;
            seller["companyTradeName"] = conf.issuer_Name;
            seller["branchCode"] = conf.issuer_BranchID;
            seller["branchAddress"] = address;
            seller["deviceSerialNumber"] = receiptRow.IsNull("posserial") ? "" : (string)receiptRow["posserial"];
            seller["activityCode"] = conf.taxpayer_ActivityCode;

            JObject buyer = new JObject();
            buyer["type"] = "P";
            buyer["id"] = "";
            buyer["name"] = bill.IsNull("CustName") ? "" : bill["CustName"].ToString();
            buyer["mobileNumber"] = "";

            JArray itemData = new JArray();
            double totalSales = 0, totalDiscount = 0, totalTax = 0;
            DataSet ext = dataSet.Copy();
            // Items come from the extended ExtDetail table, built on a copy so the caller's data
            // set keeps its tables.
            Functions.Bill_Print.GenerateExtendedBillItemsTable(ref ext, null, false);
            foreach (DataRow r in ext.Tables["ExtDetail"].Rows)
            {
                // The material's TaxCode gives itemCode; no material, no column or a null value
                // gives "".
                DataRow mat = DbTools.GetRecDataRow("Material", (Guid)r["MatGUID"]);
                string itemCode = mat == null || !mat.Table.Columns.Contains("TaxCode") || mat.IsNull("TaxCode") ? "" : (string)mat["TaxCode"];
                // Quantity, discount and tax are taken as absolute values, so a return's negative
                // quantities appear positive.
                double quantity = Math.Abs((double)r["UnitQty"]);
                double unitPrice = Amount(ToDouble(r, "Price") / currencyVal);
                double totalSale = Amount(quantity * unitPrice);
                double discount = Amount(Math.Abs(ToDouble(r, "Disc")));
                double tax = Amount(Math.Abs(ToDouble(r, "VAT")));
                // Example: quantity 2 at unit price 50 gives totalSale 100; Disc 10 makes netSale
                // 90, and VAT 12.6 makes total 102.6.
                double netSale = Amount(totalSale - discount);

                JObject item = new JObject();
                item["internalCode"] = r["MatCode"].ToString();
                item["description"] = r["MatName"].ToString();
                // A code starting with EG- is typed EGS; any other code, the empty one included,
                // is GS1.
                item["itemType"] = itemCode.StartsWith("EG-") ? "EGS" : "GS1";
                item["itemCode"] = itemCode;
                item["unitType"] = "EA";
                item["quantity"] = quantity;
                item["unitPrice"] = unitPrice;
                item["netSale"] = netSale;
                item["totalSale"] = totalSale;
                item["total"] = Amount(netSale + tax);
                JArray discounts = new JArray();
                // No discount gives an empty array rather than a zero entry.
                if (discount != 0)
                    discounts.Add(new JObject(new JProperty("amount", discount), new JProperty("description", "discount")));
                item["commercialDiscountData"] = discounts;
                JArray taxes = new JArray();
                taxes.Add(new JObject(new JProperty("taxType", conf.taxType), new JProperty("amount", tax), new JProperty("subType", conf.subType), new JProperty("rate", ToDouble(r, "VATRatio"))));
                item["taxableItems"] = taxes;
                itemData.Add(item);
                // The totals add the already rounded item values.
                totalSales += totalSale;
                totalDiscount += discount;
                totalTax += tax;
            }
            // The bill-level discount, divided by the rate, is kept apart from the items'
            // discounts.
            double billDiscount = Amount(Math.Abs(ToDouble(bill, "TotalDisc")) / currencyVal);
            double netAmount = Amount(totalSales - totalDiscount);

            // Properties are added in this fixed order, which Serialize keeps, so reordering them
            // changes every UUID.
            JObject receipt = new JObject();
            receipt["header"] = header;
            receipt["documentType"] = documentType;
            receipt["seller"] = seller;
            receipt["buyer"] = buyer;
            receipt["itemData"] = itemData;
            receipt["totalSales"] = Amount(totalSales);
            receipt["totalCommercialDiscount"] = Amount(totalDiscount);
            JArray extraDiscounts = new JArray();
            if (billDiscount != 0)
                extraDiscounts.Add(new JObject(new JProperty("amount", billDiscount), new JProperty("description", "discount")));
            receipt["extraReceiptDiscountData"] = extraDiscounts;
            receipt["netAmount"] = netAmount;
            receipt["feesAmount"] = 0;
            // totalAmount is netAmount + tax - bill discount; for the example item above with a
            // bill discount of 5 it is 90 + 12.6 - 5 = 97.6.
            receipt["totalAmount"] = Amount(netAmount + totalTax - billDiscount);
            JArray taxTotals = new JArray();
            taxTotals.Add(new JObject(new JProperty("taxType", conf.taxType), new JProperty("amount", Amount(totalTax))));
            receipt["taxTotals"] = taxTotals;
            // PayType 0, or a missing PayType, gives C; any other value gives O.
            receipt["paymentMethod"] = ToDouble(bill, "PayType") == 0 ? "C" : "O";
            return receipt;
        }

        /// <summary>
        /// Layout follows BaseClass.m_RToL, and Bill_Load is wired to Load here, so the bill is
        /// read when the form is first shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.headerLabel = new Label();
            this.custLabel = new Label();
            this.totalLabel = new Label();
            this.itemsGrid = new DataGridView();
            this.printButton = new Button();
            this.closeButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.itemsGrid)).BeginInit();
            this.SuspendLayout();
            this.headerLabel.Location = new Point(12, 9);
            this.headerLabel.Size = new Size(460, 20);
            this.headerLabel.Name = "headerLabel";
            this.custLabel.Location = new Point(12, 32);
            this.custLabel.Size = new Size(460, 20);
            this.custLabel.Name = "custLabel";
            this.itemsGrid.Location = new Point(12, 56);
            this.itemsGrid.Size = new Size(600, 280);
            this.itemsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.itemsGrid.ReadOnly = true;
            this.itemsGrid.AllowUserToAddRows = false;
            this.itemsGrid.AllowUserToDeleteRows = false;
            this.itemsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.itemsGrid.Name = "itemsGrid";
            this.totalLabel.Location = new Point(12, 342);
            this.totalLabel.Size = new Size(300, 36);
            this.totalLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.totalLabel.Font = new Font("Tahoma", 18F, FontStyle.Bold);
            this.totalLabel.Name = "totalLabel";
            this.printButton.Location = new Point(456, 348);
            this.printButton.Size = new Size(75, 25);
            this.printButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.printButton.Text = "طباعة";
            this.printButton.Name = "printButton";
            this.printButton.Click += new EventHandler(this.printButton_Click);
            this.closeButton.Location = new Point(537, 348);
            this.closeButton.Size = new Size(75, 25);
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Text = "إغلاق";
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(624, 385);
            this.Controls.AddRange(new Control[] { headerLabel, custLabel, itemsGrid, totalLabel, printButton, closeButton });
            this.RightToLeft = BaseClass.m_RToL ? RightToLeft.Yes : RightToLeft.No;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "Bill";
            this.Text = "الفاتورة";
            this.Load += new EventHandler(this.Bill_Load);
            ((System.ComponentModel.ISupportInitialize)(this.itemsGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
