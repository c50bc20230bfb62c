using System;
using System.Data;
using System.Drawing;

namespace WindowsInterface
{
    /// <summary>
    /// State of one item line of a bill, kept in the Tag of the line's material cell. Unit 1 is the
    /// base unit: UnityFact is how many base units the line's unit holds, so quantities are stored
    /// as Qty * UnityFact.
    /// </summary>
    public class ItemRowInfo
    {
        public Guid MatGUID = Guid.Empty;

        // the unit of the line (1, 2 or 3), its name, barcode and factor
        public int unity = 0;
        public string UnityName = "";
        public string UnityBarcode = "";
        public double UnityFact = 1;

        // the three units of the material
        public string Unit1Name = "";
        public string Unit2Name = "";
        public string Unit3Name = "";
        public double Unit2Fact = 0;
        public double Unit3Fact = 0;
        public bool Unit2LinkFact = true;
        public bool Unit3LinkFact = true;
        /// <summary>
        /// The material's biggest unit, used for the customer's last price; 0 when unknown.
        /// </summary>
        public int m_BigUnity = 0;

        // the six card prices of the line's unit
        public double PR1 = 0;
        public double PR2 = 0;
        public double PR3 = 0;
        public double PR4 = 0;
        public double PR5 = 0;
        public double PR6 = 0;

        // fractions: 0.15 is 15 %
        public double VATRatio = 0;
        public double DiscRatio = 0;

        // colour/size details and serial numbers
        public bool UseItemDetQty = false;
        public bool MustItemDetQty = false;
        public bool SNFlag = false;
        public bool ForceInSN = false;
        public bool ForceOutSN = false;
        public DataTable m_SerialNumTable = null;
        public DataTable m_ItemDetTable = null;

        // stock checks before payment, quantities in base units
        public bool Blocked = false;
        public string BlockedReason = "";
        public double StockQty = 0;
        public bool DetBlocked = false;
        public string DetStockInfo = "";

        /// <summary>
        /// True for a line given back within a sale (an exchange); it is saved in its own return bill.
        /// </summary>
        public bool m_returnRow = false;
        /// <summary>
        /// The item row of the original sales bill this returned line matches, or null.
        /// </summary>
        public DataRow m_OrginalSalesRow = null;
        public DataRow m_MatRow = null;
        public Image m_Image = null;
    }
}
