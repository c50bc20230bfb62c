/*
 * Event handlers that change the elements currently selected on the design panel: one toggles the
 * left-border flag for the whole selection and updates the four side indicators, one aligns the
 * selection horizontally, and three apply a typed X position, Y position or width when Enter is
 * pressed. They all walk two shared lists: selectedlable holds Labels or DataGridViews and
 * selectedpic holds PictureBoxes. The handlers tell the two kinds in the first list apart by
 * trying a Label cast and falling back to DataGridView in the catch. Around each move or resize, a
 * selection outline is erased by drawing it in the panel's background colour and then drawn again
 * in black at the new bounds. The typed-value handlers report any parse or cast failure with one
 * message box.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;
using System.Drawing.Imaging;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// Toggles the left-border flag for every selected element. The direction is decided by
        /// CouponD's current BorderLeft, not by each element's own flag, so a mixed selection ends
        /// with one value for all.
        /// </summary>
        private void BorderLeft_Click(object sender, EventArgs e)
        {
            // With no current element data, the click does nothing.
            if (CouponD != null)
            {
                if (CouponD.BorderLeft == 0)
                {
                    // Each pass replaces CouponD with the data for that control. After both loops,
                    // CouponD holds the last selected element's data, and the next click tests
                    // that element's BorderLeft.
                    for (int i = 0; i < selectedlable.Count; i++)
                    {
                        CouponD = GetDataFromObject(selectedlable[i]);
                        CouponD.BorderLeft = 1;
                    }
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        CouponD = GetDataFromObject(selectedpic[i]);
                        CouponD.BorderLeft = 1;
                    }
                    // LeftLabel marks the left side as on with FixedSingle and as off with
                    // Fixed3D. A control's BorderStyle can only draw a whole border, so the
                    // selected controls get a single-line border only when all four side
                    // indicators are on.
                    LeftLabel.BorderStyle = BorderStyle.FixedSingle;
                    if (TopLabel.BorderStyle == BorderStyle.FixedSingle && RightLabel.BorderStyle == BorderStyle.FixedSingle && LeftLabel.BorderStyle == BorderStyle.FixedSingle && DownLable.BorderStyle == BorderStyle.FixedSingle)
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            // For a DataGridView the Label cast throws InvalidCastException, and
                            // the catch retries the cast as DataGridView. An element of any other
                            // type makes the second cast throw out of the handler.
                            try
                            {
                                ((Label)selectedlable[i]).BorderStyle = BorderStyle.FixedSingle;
                            }
                            catch
                            {
                                ((DataGridView)selectedlable[i]).BorderStyle = BorderStyle.FixedSingle;
                            }
                        }
                        // There is no fallback here, so every selectedpic item must be a
                        // PictureBox.
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            ((PictureBox)selectedpic[i]).BorderStyle = BorderStyle.FixedSingle;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < selectedlable.Count; i++)
                    {
                        CouponD = GetDataFromObject(selectedlable[i]);
                        CouponD.BorderLeft = 0;
                    }
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        CouponD = GetDataFromObject(selectedpic[i]);
                        CouponD.BorderLeft = 0;
                    }
                    // LeftLabel was just set to Fixed3D, so this test holds whenever that setting
                    // sticks. Turning the left side off therefore removes the border from every
                    // selected control, even if the other three sides stay marked.
                    LeftLabel.BorderStyle = BorderStyle.Fixed3D;
                    if (TopLabel.BorderStyle != BorderStyle.FixedSingle || RightLabel.BorderStyle != BorderStyle.FixedSingle || LeftLabel.BorderStyle != BorderStyle.FixedSingle || DownLable.BorderStyle != BorderStyle.FixedSingle)
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            try
                            {
                                ((Label)selectedlable[i]).BorderStyle = BorderStyle.None;
                            }
                            catch
                            {
                                ((DataGridView)selectedlable[i]).BorderStyle = BorderStyle.None;
                            }
                        }
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            ((PictureBox)selectedpic[i]).BorderStyle = BorderStyle.None;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On Enter, moves every selected element so that its left edge equals the typed integer,
        /// keeping each Y. On any key at all, it then redraws the outlines of the selection.
        /// </summary>
        private void X_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    // Empty text skips the move, but the outline pass at the end still runs.
                    if (X.Text != "")
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            try
                            {
                                // The old outline is erased before Location changes, because the
                                // old bounds cannot be recovered afterwards; without this step a
                                // stale black rectangle stays on the panel. The rectangle sits one
                                // pixel outside the control: a control at (10,20) sized 50x15
                                // gives (9,19,51,16), covering x 9 to 60 and y 19 to 35, while the
                                // control covers 10 to 59 and 20 to 34.
                                ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                // The result is discarded; the call only makes bad text throw
                                // before Location is touched. For a Label, the FormatException
                                // lands in the inner catch, and its DataGridView cast then throws
                                // InvalidCastException to the outer catch, so every bad value ends
                                // in the same message. The new X is x - (x - n), which reduces to
                                // n: with x at 40 and 25 typed, 40 - (40 - 25) = 25.
                                Convert.ToInt32(X.Text);
                                ((Label)selectedlable[i]).Location = new Point((((Label)selectedlable[i]).Location.X) - ((((Label)selectedlable[i]).Location.X) - Convert.ToInt32(X.Text)), ((Label)selectedlable[i]).Location.Y);
                                ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            }
                            catch
                            {
                                // This is reached for DataGridViews, and also for Labels whose
                                // move failed. In the Label case, the cast on this line throws
                                // before anything is drawn.
                                ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                                Convert.ToInt32(X.Text);
                                ((DataGridView)selectedlable[i]).Location = new Point((((DataGridView)selectedlable[i]).Location.X) - ((((DataGridView)selectedlable[i]).Location.X) - Convert.ToInt32(X.Text)), ((DataGridView)selectedlable[i]).Location.Y);
                                ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            // PictureBoxes have no inner fallback, so a bad value goes straight to
                            // the outer catch after the old outline has already been erased.
                            ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                            Convert.ToInt32(X.Text);
                            ((PictureBox)selectedpic[i]).Location = new Point((((PictureBox)selectedpic[i]).Location.X) - ((((PictureBox)selectedpic[i]).Location.X) - Convert.ToInt32(X.Text)), ((PictureBox)selectedpic[i]).Location.Y);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        }
                    }
                }
                catch
                {
                    // Every element parses the same text, so an unparsable, empty-after-trim or
                    // overflowing number fails at the first element and nothing moves. Only a cast
                    // failure partway through the list leaves earlier elements moved.
                    MessageBox.Show("Value is Wrong");
                }
            }
            // This pass sits outside the Enter test, so it runs on every key. It draws black
            // outlines at the current bounds, which also restores outlines that a failed Enter
            // erased before its exception.
            for (int i = 0; i < selectedlable.Count; i++)
            {
                try
                {
                    ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                }
                catch
                {
                    ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                }
            }
            for (int i = 0; i < selectedpic.Count; i++)
            {
                ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
            }
        }

        /// <summary>
        /// Aligns the selection horizontally: each Label or DataGridView takes selectedlable[0]'s
        /// X, and each PictureBox takes selectedpic[0]'s X. The two lists therefore align to
        /// separate references and can end at different X values.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // The loop starts at 1 because element 0 is the reference and is left in place. The
            // Control cast on element 0 works for both Label and DataGridView. A list with zero or
            // one element is left untouched.
            for (int i = 1; i < selectedlable.Count; i++)
            {
                try
                {
                    // The outline is erased at the old position before the move, then drawn at the
                    // new one; element 0 gets no redraw because it does not move.
                    ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    ((Label)selectedlable[i]).Location = new Point(((Control)selectedlable[0]).Location.X, ((Label)selectedlable[i]).Location.Y);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                }
                catch
                {
                    ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                    ((DataGridView)selectedlable[i]).Location = new Point(((Control)selectedlable[0]).Location.X, ((DataGridView)selectedlable[i]).Location.Y);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                }
            }
            // This loop has no try/catch, so a non-PictureBox item throws out of the click
            // handler.
            for (int i = 1; i < selectedpic.Count; i++)
            {
                ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[0]).Location.X, ((PictureBox)selectedpic[i]).Location.Y);
                ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
            }
        }

        /// <summary>
        /// Same as the X handler, but it sets Location.Y from Y1's text and keeps each X. Unlike
        /// the X handler, its outline pass runs only after Enter.
        /// </summary>
        private void Y_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    // Empty text skips the move, but the outline pass below still runs.
                    if (Y1.Text != "")
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            try
                            {
                                ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                // This parse is only a check that makes bad text throw before the
                                // move. The new Y is y - (y - n), which equals n: with y at 100
                                // and 60 typed, 100 - (100 - 60) = 60.
                                Convert.ToInt32(Y1.Text);
                                ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X, ((Label)selectedlable[i]).Location.Y - ((((Label)selectedlable[i]).Location.Y) - Convert.ToInt32(Y1.Text)));
                                ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            }
                            catch
                            {
                                // For a Label whose parse failed, this cast throws
                                // InvalidCastException to the outer catch, so the Label and
                                // DataGridView cases report the same way.
                                ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                                Convert.ToInt32(Y1.Text);
                                ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[i]).Location.X, ((DataGridView)selectedlable[i]).Location.Y - ((((DataGridView)selectedlable[i]).Location.Y) - Convert.ToInt32(Y1.Text)));
                                ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            // The old outline is erased before the move, because the previous Y is
                            // lost once Location is reassigned.
                            ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                            Convert.ToInt32(Y1.Text);
                            ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[i]).Location.X, ((PictureBox)selectedpic[i]).Location.Y - ((((PictureBox)selectedpic[i]).Location.Y) - Convert.ToInt32(Y1.Text)));
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        }
                    }
                }
                catch
                {
                    // Bad text fails at the first element, since every element parses the same
                    // value, so no element has moved when this message appears.
                    MessageBox.Show("Value is wrong");
                }
                // This pass is inside the Enter branch, so other keys cause no redraw. It restores
                // outlines that a failed move erased.
                for (int i = 0; i < selectedlable.Count; i++)
                {
                    try
                    {
                        ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    }
                    catch
                    {
                        ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                    }
                }
                for (int i = 0; i < selectedpic.Count; i++)
                {
                    ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                }
            }
        }

        /// <summary>
        /// On Enter, sets the Width of every selected element to the typed integer, leaving
        /// Location and Height as they were.
        /// </summary>
        private void W_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    // Empty text skips the resize, but the outline pass below still runs.
                    if (W.Text != "")
                    {
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            try
                            {
                                // The erase uses the old width, which is required when shrinking.
                                // Going from 80 to 50 wide at x 10, the old outline's right edge
                                // at x 90 would otherwise stay on the panel, while the new outline
                                // ends at x 60.
                                ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                // The result is discarded; the call makes bad text throw before
                                // Width is changed. A Label then falls into the catch, where the
                                // DataGridView cast throws to the outer handler.
                                Convert.ToInt32(W.Text);
                                ((Label)selectedlable[i]).Width = Convert.ToInt32(W.Text);
                                ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            }
                            catch
                            {
                                ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                                Convert.ToInt32(W.Text);
                                ((DataGridView)selectedlable[i]).Width = Convert.ToInt32(W.Text);
                                ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }
                        // PictureBoxes are resized the same way, with no inner fallback, so any
                        // failure goes straight to the message.
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                            Convert.ToInt32(W.Text);
                            ((PictureBox)selectedpic[i]).Width = Convert.ToInt32(W.Text);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        }
                    }
                }
                catch
                {
                    // Shown for unparsable or overflowing text, and for a selected element that is
                    // neither Label nor DataGridView.
                    MessageBox.Show("Value is wrong");
                }
                // This pass redraws the black outlines at the final bounds, including any that a
                // failed resize erased before throwing.
                for (int i = 0; i < selectedlable.Count; i++)
                {
                    try
                    {
                        ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    }
                    catch
                    {
                        ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                    }
                }
                for (int i = 0; i < selectedpic.Count; i++)
                {
                    ob.DrawRectangle(new System.Drawing.Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                }
            }
        }
    }
}
