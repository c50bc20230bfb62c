/*
 * Builds the repricing dialog on PosDialog. The constructor seeds its customer box and price-list
 * radio buttons from the bill. On OK, okBtn_Click writes the chosen list and customer back into
 * the same PosBill2 object, and Cancel leaves the bill untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WindowsInterface;

namespace POS
{
    /// <summary>
    /// Reprices the bill: the cashier picks a customer (custSearchEdt) and a price list. OK puts
    /// the customer on the bill and the list in the bill's m_SelectedPriceType; PosBill2 then
    /// reprices every line. The card price lists need the user's price permission (1004..1009).
    /// </summary>
    public class Pricing : PosDialog
    {
        public ControlLibrary.searhcEdit custSearchEdt;

        private PosBill2 m_Bill;
        private RadioButton[] priceRadio;
        /// <summary>
        /// Index i of this array, of s_PriceNames and of priceRadio describe the same choice, so
        /// the three keep the same order and length.
        /// </summary>
        private static readonly BillTypeCard.PriceType[] s_PriceTypes = {
            BillTypeCard.PriceType.Price1, BillTypeCard.PriceType.Price2, BillTypeCard.PriceType.Price3,
            BillTypeCard.PriceType.Price4, BillTypeCard.PriceType.Price5, BillTypeCard.PriceType.Price6,
            BillTypeCard.PriceType.LastPrice, BillTypeCard.PriceType.CustPrice };
        // the price columns PR1..PR6 of the material card, then the last prices
        private static readonly string[] s_PriceNames = { "Wholesale", "Half wholesale", "Vendor", "Export", "Retail", "End user", "Last price", "Customer last price" };

        public Pricing(PosBill2 bill)
        {
            m_Bill = bill;
            InitializeComponent();
            custSearchEdt.GUID = bill.m_Bill_Ext_Struct.m_CustGUID;
            // The bill's chosen list comes first; -1 means none has been chosen yet, so the bill
            // type's DefPrice is used. Each price type is tested as a bit flag against this value.
            int current = bill.m_SelectedPriceType != -1 ? bill.m_SelectedPriceType : (int)bill.m_BillTypeRow["DefPrice"];
            for (int i = 0; i < s_PriceTypes.Length; i++)
            {
                if (i < 6)
                    priceRadio[i].Enabled = AccDataAccess.Permission.GetCurUserPermission(1004 + i);
                // A button the user may not use is never checked, even when its flag matches.
                priceRadio[i].Checked = priceRadio[i].Enabled && (current & (int)s_PriceTypes[i]) != 0;
            }
        }

        /// <summary>
        /// The radio buttons sit in two columns, e.g. i=5 lands at column 5%2=1 (x 230) and row
        /// 5/2=2 (y 106).
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            custSearchEdt = new ControlLibrary.searhcEdit();
            custSearchEdt.Name = "custSearchEdt";
            custSearchEdt.TableName = "vwNVCustomer";
            custSearchEdt.Fields = "Code;Name;LatinName;Mobile;Phone1";
            custSearchEdt.FieldsCaption = "Code;Name;LatinName;Mobile;Phone1";
            custSearchEdt.FieldsCaptionLatin = "";
            custSearchEdt.OrderByCmd = "Name";
            custSearchEdt.CodeField = "Code";
            custSearchEdt.NameField = "Name";
            custSearchEdt.LatinNameField = "LatinName";
            custSearchEdt.Location = new Point(100, 12);
            custSearchEdt.Width = 260;
            this.Controls.Add(new Label() { Text = "Customer", Location = new Point(12, 15), Width = 85 });
            this.Controls.Add(custSearchEdt);
            priceRadio = new RadioButton[s_PriceTypes.Length];
            for (int i = 0; i < s_PriceTypes.Length; i++)
            {
                priceRadio[i] = new RadioButton() { Name = "price" + i + "Radio", Text = s_PriceNames[i], Location = new Point(100 + (i % 2) * 130, 50 + (i / 2) * 28), Width = 125 };
                this.Controls.Add(priceRadio[i]);
            }
            AddOkCancel(this, 100, 170, okBtn_Click);
            // Enter in the customer box searches, so it does not press OK
            this.AcceptButton = null;
            SetDialog("Pricing", "Pricing", 380, 215);
            this.ResumeLayout(false);
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // When no button is checked, m_SelectedPriceType keeps its earlier value.
            for (int i = 0; i < s_PriceTypes.Length; i++)
                if (priceRadio[i].Checked)
                    m_Bill.m_SelectedPriceType = (int)s_PriceTypes[i];
            m_Bill.m_Bill_Ext_Struct.m_CustGUID = custSearchEdt.GUID;
            this.DialogResult = DialogResult.OK;
        }
    }
}
