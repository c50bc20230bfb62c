/*
 * Holds a form size paired with a MsgBox animation style, both set by the constructor.
 */
using System.Drawing;

namespace ControlLibrary
{
    internal class AnimateMsgBox
    {
        public Size FormSize;
        public MsgBox.AnimateStyle Style;
        public AnimateMsgBox(Size formSize, MsgBox.AnimateStyle style)
        {
            FormSize = formSize;
            Style = style;
        }
    }
}
