/*
 * Names the three outcomes of a log-in step: Ok as 0, then Cancel, then Exit.
 */
using System.Windows.Forms;

namespace POS
{
    public enum LogInResult { Ok = 0, Cancel, Exit };
}
