using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    /// <summary>
    /// Gives a control its place, size and caption in one call; the coupon designer and its
    /// property dialogs lay out their controls through it.
    /// </summary>
    internal static class FormLayout
    {
        /// <summary>
        /// A null text leaves the control's Text as it is.
        /// </summary>
        internal static void Place(Control c, string text, int x, int y, int width, int height)
        {
            c.Location = new Point(x, y);
            c.Size = new Size(width, height);
            if (text != null)
                c.Text = text;
        }
    }
}
