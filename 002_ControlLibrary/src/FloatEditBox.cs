/*
 * Holds a floating-point value typed as a number or an expression. processChangeVal evaluates the
 * text into m_Value, rewrites the text in the format chosen by Type_Q_P_C and raises
 * ManualValueChanged. Enter always runs it, while Leave runs it only if m_ManualChange shows a key
 * was pressed since the last run or SetValue.
 */
using System;
using System.Windows.Forms;

namespace ControlLibrary
{
    public class FloatEditBox : TextBox
    {
        public delegate void ManualValueChangeHandler(object sender, EventArgs eventArgs);
        public event ManualValueChangeHandler ManualValueChanged;
        protected double m_Value;
        bool m_ManualChange = true;
        /// <summary>
        /// Format code: Q quantity, C currency, P price, N plain; any other code falls back to the
        /// price format.
        /// </summary>
        string m_Type = "P";
        public FloatEditBox()
        {
            this.Leave += new System.EventHandler(OnLeaveFunc);
            this.KeyDown += new KeyEventHandler(On_KeyDown);
        }
        void processChangeVal()
        {
            bool b = false;
            // Expression evaluation comes first; if it throws, or its result can't be cast to
            // double, control falls through to plain parsing.
            try
            {
                CalcEngine.CalcEngine cc = new CalcEngine.CalcEngine();
                m_Value = (double)cc.Evaluate(this.Text);
                b = true;
            }
            catch
            {
                
            }
            if (!b)
            {
                if (double.TryParse(this.Text, out m_Value))
                {
                    b = true;
                }
                else
                {
                    this.Text = "";
                    m_Value = 0;
                }
            }
            if (b)
                switch (m_Type)
                {
                    case "Q":
                        this.Text = DataAccess.StsticValue.GetQtyFormates(m_Value);
                        break;
                    case "C":
                        this.Text = DataAccess.StsticValue.GetCurrencyFormates(m_Value);
                        break;
                    case "P":
                        this.Text = DataAccess.StsticValue.GetPriceFormates(m_Value);
                        break;
                    // Rounding to 9 places hides binary noise: 0.1+0.2 gives 0.30000000000000004,
                    // which is shown as 0.3.
                    case "N":
                        double dbl = Math.Round(m_Value, 9);
                        this.Text = dbl.ToString();
                        break;
                    default:
                        this.Text = DataAccess.StsticValue.GetPriceFormates(m_Value);
                        break;
                }

            // Raised after every processing pass, including one that cleared the text.
            if (ManualValueChanged != null)
            {
                this.ManualValueChanged(this, new System.EventArgs());
            }
            m_ManualChange = false;
        }
        public static void MyFunc() { }
        void OnLeaveFunc(object sender, System.EventArgs e)
        {
            if (m_ManualChange)
                processChangeVal();
        }
        /// <summary>
        /// Formats the value the same way processChangeVal does, but raises no event and marks the
        /// text as processed.
        /// </summary>
        public void SetValue(double value)
        {
            m_Value = value;
            switch (m_Type)
            {
                case "Q":
                    this.Text = DataAccess.StsticValue.GetQtyFormates(m_Value);
                    break;
                case "C":
                    this.Text = DataAccess.StsticValue.GetCurrencyFormates(m_Value);
                    break;
                case "P":
                    this.Text = DataAccess.StsticValue.GetPriceFormates(m_Value);
                    break;
                case "N":
                    double dbl = Math.Round(m_Value, 9);
                    this.Text = dbl.ToString();
                    break;
                default:
                    this.Text = DataAccess.StsticValue.GetPriceFormates(m_Value);
                    break;
            }
            m_ManualChange = false;
        }
        /// <summary>
        /// Returns the last processed or set value, not a parse of the current text.
        /// </summary>
        public double GetValue()
        {
            return m_Value;
        }
        public string Type_Q_P_C
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        /// <summary>
        /// Enter processes at once and clears the pending flag, so the next Leave does nothing
        /// unless more keys follow.
        /// </summary>
        private void On_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                processChangeVal();
            else
                m_ManualChange = true;

        }
    }

}
