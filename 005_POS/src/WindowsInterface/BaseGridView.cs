using System.Windows.Forms;

namespace WindowsInterface.Functions
{
    /// <summary>
    /// Grid of the bill lines.
    /// </summary>
    public class BaseGridView : DataGridView
    {
        /// <summary>
        /// True when the bill type is a barcode bill (BillType bBarCodeBill).
        /// </summary>
        public bool m_ForBarcode = false;
    }
}
