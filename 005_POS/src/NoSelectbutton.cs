/*
 * A button that can't take focus, carrying an optional data row, an id that starts empty and a
 * permission flag that starts true.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace POS
{
    public class NoSelectButton : Button
    {
        public DataRow objectRow;
        public Guid objGUID = Guid.Empty;
        public bool m_HavePermision = true;
        public NoSelectButton()
        {
            this.SetStyle(ControlStyles.Selectable, false);
        }
    }
}
