/*
 * Text box for an integer: on leaving, text that fails int.TryParse, such as "12a", is cleared and
 * the value reset to zero.
 */
using System.Windows.Forms;

namespace ControlLibrary
{
    public class NumberEditBox : TextBox
    {
        protected int m_IntValue;
        public NumberEditBox()
        {
            this.Leave += new System.EventHandler(OnLeaveFunc);
        }
        void OnLeaveFunc(object sender, System.EventArgs e)
        {
            if (!int.TryParse(this.Text, out m_IntValue))
            {
                this.Text = "";
                m_IntValue = 0;
            }
        }
        public void SetValue(int value)
        {
            m_IntValue = value;
            this.Text = m_IntValue.ToString();
        }
        /// <summary>
        /// Reparses the current text on each call, so text typed without leaving the box is still
        /// read and checked.
        /// </summary>
        public int GetValue()
        {
            if (!int.TryParse(this.Text, out m_IntValue))
            {
                this.Text = "";
                m_IntValue = 0;
            }
            return m_IntValue;
        }
    }
}
