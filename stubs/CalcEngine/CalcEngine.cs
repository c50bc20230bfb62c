// Stand-in for the CalcEngine expression library (not available here): only Evaluate, which
// FloatEditBox calls on the typed text. The work is handed to NCalc.
using System;
using System.Globalization;

namespace CalcEngine
{
    public class CalcEngine
    {
        /// <summary>
        /// Evaluates an arithmetic expression such as "2*(3+4)" or "100/3"; a number comes back as a
        /// double. '^' is the power operator, as in a spreadsheet formula. A malformed expression throws.
        /// </summary>
        public object Evaluate(string expression)
        {
            object result = new NCalc.Expression(expression.Replace("^", "**")).Evaluate();
            if (result is bool || result is string)
                return result;
            return Convert.ToDouble(result, CultureInfo.InvariantCulture);
        }
    }
}
