/*
 * Lets the keyboard nudge or resize the selected design elements one pixel at a time. The key
 * handler walks two selections: selectedlable, where each item is handled as a Label or, when that
 * cast fails, as a DataGridView, and selectedpic, where each item is a PictureBox. An arrow key
 * alone moves each item but keeps it inside a 3-pixel margin of DesAreaPanel, while Ctrl plus an
 * arrow changes the item's width or height with no bounds check. Around every change the item's
 * outline is drawn over in the panel's back colour and then redrawn in black at the new bounds,
 * and CouponD's X, Y, W or H field changes by the same single pixel.
 */
#region Directives
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
#endregion

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        #region Methods
        /// <summary>
        /// Handles one arrow key per event, because the four key tests below are separate ifs on
        /// e.KeyValue. Any other key falls through all of them and changes nothing. Ctrl is read
        /// from Control.ModifierKeys, which is the live keyboard state, rather than from
        /// e.Modifiers. An empty selection list skips its loop, so nothing is drawn or changed for
        /// it.
        /// </summary>
        private void T_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Left: without Ctrl each item moves one pixel left. With Ctrl its width shrinks by
            // one, which keeps the left edge where it is and pulls the right edge in.
            if (e.KeyValue == (int)Keys.Left)
            {
                // Items in selectedlable are tried first as Label. An item that is not a Label
                // makes the cast throw, and the catch below repeats the same steps with a
                // DataGridView cast.
                for (int i = 0; i < selectedlable.Count; i++)
                {
                    try
                    {
                        // Ctrl held means resize rather than move. No lower limit is checked on
                        // the width here, unlike the X > 3 test used for moving.
                        if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
                        {
                            // The outline rectangle starts one pixel up and left of the control
                            // and is one pixel wider and taller, so it sits just outside the
                            // control. For a control at (10, 20) sized 50 by 15, the rectangle
                            // spans (9, 19) to (60, 35). It is drawn first with a pen in the
                            // panel's back colour at the old bounds, before Size changes, so the
                            // old outline is covered before the new one is drawn.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Size = new Size(((Label)selectedlable[i]).Size.Width - 1, ((Label)selectedlable[i]).Size.Height);
                            // Redraws the outline in black using the updated Width, so it follows
                            // the new size. The order of cover, resize, redraw matters: swapping
                            // the steps would leave the old outline showing or paint over the new
                            // one.
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            // CouponD.W moves by one for every item changed in this pass, so three
                            // selected items change it by three.
                            CouponD.W = CouponD.W - 1;
                        }
                        else
                        {
                            // Moving left is allowed only while X is above 3, so the smallest X an
                            // item can reach is 3. An item at X = 4 moves to 3 and then stays
                            // there on later presses. An item already at 3 or less is left
                            // untouched, and CouponD.X is not changed for it.
                            if (((Label)selectedlable[i]).Location.X > 3)
                            {
                                // Same cover, change and redraw sequence as for resizing, here
                                // around the Location change instead of Size.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                // Sits inside the bounds test, so CouponD.X follows only the items
                                // that actually moved.
                                CouponD.X = CouponD.X - 1;
                            }
                        }

                    }
                    catch
                    {
                        // Same Ctrl test as in the try, so a DataGridView is moved or resized
                        // exactly as a Label would be.
                        if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
                        {
                            // DataGridView copy of the Label resize: cover the outline, reduce the
                            // width by one, redraw in black, then lower CouponD.W.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Size = new Size(((System.Windows.Forms.DataGridView)selectedlable[i]).Size.Width - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Size.Height);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                            CouponD.W = CouponD.W - 1;
                        }
                        else
                        {
                            // Same X > 3 left margin for DataGridView items.
                            if (((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X > 3)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                                ((System.Windows.Forms.DataGridView)selectedlable[i]).Location = new Point(((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                                CouponD.X = CouponD.X - 1;
                            }
                        }
                    }
                }
                // PictureBox items in selectedpic are cast directly, with no try/catch fallback.
                // They are processed after every selectedlable item and follow the same rules.
                for (int i = 0; i < selectedpic.Count; i++)
                {
                    // Ctrl shrinks the PictureBox width by one, with the same outline redraw and
                    // CouponD.W update as for labels.
                    if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                        ((System.Windows.Forms.PictureBox)selectedpic[i]).Size = new Size(((System.Windows.Forms.PictureBox)selectedpic[i]).Size.Width - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Size.Height);
                        ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                        CouponD.W = CouponD.W - 1;
                    }
                    else
                    {
                        // Same left margin of 3 for pictures: at X = 3 or less the picture stays
                        // put.
                        if (((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X > 3)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                            ((System.Windows.Forms.PictureBox)selectedpic[i]).Location = new Point(((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                            CouponD.X = CouponD.X - 1;
                        }
                    }
                }
            }
            ////////////////////////////// up 38///////////////////
            if (e.KeyValue == (int)Keys.Up)
            {
                // Up: without Ctrl each item moves one pixel up, stopping at Y = 3. With Ctrl its
                // height shrinks by one, which keeps the top edge fixed and raises the bottom
                // edge. CouponD.Y or CouponD.H changes to match.
                for (int i = 0; i < selectedlable.Count; i++)
                {
                    try
                    {
                        // Ctrl reduces the height by one with no lower limit checked. The outline
                        // is covered before the Size change and redrawn after it.
                        if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Size = new Size(((Label)selectedlable[i]).Size.Width, ((Label)selectedlable[i]).Size.Height - 1);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            CouponD.H = CouponD.H - 1;
                        }
                        else
                        {
                            // Y must be above 3 to move up, mirroring the X > 3 test of the Left
                            // key: Y = 4 moves to 3, and Y = 3 stays.
                            if (((Label)selectedlable[i]).Location.Y > 3)
                            {
                                // Only Location.Y changes; X and Size stay the same, so the black
                                // outline is redrawn one row higher with the same dimensions.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X, ((Label)selectedlable[i]).Location.Y - 1);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                CouponD.Y = CouponD.Y - 1;
                            }
                        }

                    }
                    catch
                    {
                        // DataGridView fallback for the Up key, reached when the Label cast
                        // throws. It applies the same Ctrl resize and the same Y > 3 move.
                        if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Size = new Size(((System.Windows.Forms.DataGridView)selectedlable[i]).Size.Width, ((System.Windows.Forms.DataGridView)selectedlable[i]).Size.Height - 1);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                            CouponD.H = CouponD.H - 1;
                        }
                        else
                        {
                            // Same top margin of 3 for DataGridView items.
                            if (((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y > 3)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                                ((System.Windows.Forms.DataGridView)selectedlable[i]).Location = new Point(((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                                CouponD.Y = CouponD.Y - 1;
                            }
                        }
                    }
                }
                // PictureBox items for the Up key are cast directly and handled after the
                // selectedlable loop.
                for (int i = 0; i < selectedpic.Count; i++)
                {
                    if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                        ((System.Windows.Forms.PictureBox)selectedpic[i]).Size = new Size(((System.Windows.Forms.PictureBox)selectedpic[i]).Size.Width, ((System.Windows.Forms.PictureBox)selectedpic[i]).Size.Height - 1);
                        ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                        CouponD.H = CouponD.H - 1;
                    }
                    else
                    {
                        // Top margin test for pictures. Only when it holds does the picture move
                        // up one pixel and CouponD.Y drop by one.
                        if (((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y > 3)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                            ((System.Windows.Forms.PictureBox)selectedpic[i]).Location = new Point(((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                            CouponD.Y = CouponD.Y - 1;
                        }
                    }
                }
            }
            ////////////////////////////// right 39///////////////////
            if (e.KeyValue == (int)Keys.Right)
            {
                // Right: without Ctrl each item moves one pixel right while its right edge stays
                // inside the panel margin. With Ctrl its width grows by one with no limit.
                for (int i = 0; i < selectedlable.Count; i++)
                {
                    try
                    {
                        // Ctrl adds one to the width with no check against the panel's width, and
                        // the outline grows with it.
                        if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Size = new Size(((Label)selectedlable[i]).Size.Width + 1, ((Label)selectedlable[i]).Size.Height);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            CouponD.W = CouponD.W + 1;
                        }
                        else
                        {
                            // addwidth is the X of the item's right edge, the first column past
                            // the control (Location.X plus Width).
                            int addwidth = ((Label)selectedlable[i]).Location.X + ((Label)selectedlable[i]).Size.Width;
                            // Moves only while the right edge is below the panel width minus 3.
                            // Example: with a panel 400 wide, a label at X = 340 and width 56
                            // gives 396 < 397, so it moves to 341 with its right edge at 397. At
                            // the next press 397 < 397 fails and it stays. The right edge
                            // therefore stops at the panel width minus 3, matching the left limit
                            // of X = 3.
                            if (addwidth < DesAreaPanel.Size.Width - 3)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X + 1, ((Label)selectedlable[i]).Location.Y);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                CouponD.X = CouponD.X + 1;
                            }
                        }

                    }
                    catch
                    {
                        // DataGridView fallback for Right, with the same resize and bounded move
                        // as the Label branch.
                        if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Size = new Size(((System.Windows.Forms.DataGridView)selectedlable[i]).Size.Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Size.Height);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                            CouponD.W = CouponD.W + 1;
                        }
                        else
                        {
                            // Right edge of the DataGridView, computed the same way as addwidth
                            // for labels.
                            int addwidth = ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X + ((System.Windows.Forms.DataGridView)selectedlable[i]).Size.Width;
                            if (addwidth < DesAreaPanel.Size.Width - 3)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                                ((System.Windows.Forms.DataGridView)selectedlable[i]).Location = new Point(((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                                CouponD.X = CouponD.X + 1;
                            }
                        }
                    }
                }
                // PictureBox pass for Right, run after all selectedlable items.
                for (int i = 0; i < selectedpic.Count; i++)
                {
                    if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                        ((System.Windows.Forms.PictureBox)selectedpic[i]).Size = new Size(((System.Windows.Forms.PictureBox)selectedpic[i]).Size.Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Size.Height);
                        ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                        CouponD.W = CouponD.W + 1;
                    }
                    else
                    {
                        // Right edge of the picture, compared against the same margin below.
                        int addwidth = ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X + ((System.Windows.Forms.PictureBox)selectedpic[i]).Size.Width;
                        if (addwidth < DesAreaPanel.Size.Width - 3)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                            ((System.Windows.Forms.PictureBox)selectedpic[i]).Location = new Point(((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                            CouponD.X = CouponD.X + 1;
                        }
                    }
                }
            }
            ////////////////////////////// down 40///////////////////
            if (e.KeyValue == (int)Keys.Down)
            {
                // Down is laid out differently from the other keys: the Ctrl test is made once,
                // before the loops, and chooses one pair of loops. The effect on each item is the
                // same as elsewhere: one pixel taller with Ctrl, one pixel lower without it.
                if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    // Ctrl branch: every selected item grows one pixel taller, with no check
                    // against the panel's height.
                    for (int i = 0; i < selectedlable.Count; i++)
                    {
                        // Label attempt. A non-Label item throws on the cast, and the catch grows
                        // it as a DataGridView instead.
                        try
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Size = new Size(((Label)selectedlable[i]).Size.Width, ((Label)selectedlable[i]).Size.Height + 1);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            CouponD.H = CouponD.H + 1;
                        }
                        catch
                        {
                            // DataGridView height growth: same cover, resize and black redraw,
                            // with CouponD.H raised by one afterwards.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Size = new Size(((System.Windows.Forms.DataGridView)selectedlable[i]).Size.Width, ((System.Windows.Forms.DataGridView)selectedlable[i]).Size.Height + 1);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                            CouponD.H = CouponD.H + 1;
                        }
                    }
                    // PictureBox height growth for Ctrl plus Down, cast directly with no fallback.
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                        ((System.Windows.Forms.PictureBox)selectedpic[i]).Size = new Size(((System.Windows.Forms.PictureBox)selectedpic[i]).Size.Width, ((System.Windows.Forms.PictureBox)selectedpic[i]).Size.Height + 1);
                        ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                        CouponD.H = CouponD.H + 1;
                    }
                }

                else
                {
                    // No Ctrl: move each item one pixel down while its bottom edge stays inside
                    // the bottom margin.
                    for (int i = 0; i < selectedlable.Count; i++)
                    {
                        try
                        {
                            // addheight is the Y of the row just below the control (Location.Y
                            // plus Height).
                            int addheight = ((Label)selectedlable[i]).Location.Y + ((Label)selectedlable[i]).Size.Height;
                            // The bottom limit mirrors the right one. With a panel 300 high, a
                            // label at Y = 280 and height 16 gives 296 < 297, so it moves to 281.
                            // At the next press 297 < 297 fails, so the bottom edge stops at the
                            // panel height minus 3.
                            if (addheight < DesAreaPanel.Size.Height - 3)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X, ((Label)selectedlable[i]).Location.Y + 1);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                CouponD.Y = CouponD.Y + 1;
                            }
                        }
                        catch
                        {
                            // Bottom edge of a DataGridView item, tested against the same margin.
                            int addheight = ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y + ((System.Windows.Forms.DataGridView)selectedlable[i]).Size.Height;
                            if (addheight < DesAreaPanel.Size.Height - 3)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                                ((System.Windows.Forms.DataGridView)selectedlable[i]).Location = new Point(((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y + 1);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[i]).Height + 1);
                                CouponD.Y = CouponD.Y + 1;
                            }
                        }
                    }
                    // PictureBox items move down after all selectedlable items, under the same
                    // bottom margin.
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        // Bottom edge of the picture. When it is not below the panel height minus
                        // 3, the picture, its outline and CouponD.Y all stay as they are.
                        int addheight = ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y + ((System.Windows.Forms.PictureBox)selectedpic[i]).Size.Height;
                        if (addheight < DesAreaPanel.Size.Height - 3)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                            ((System.Windows.Forms.PictureBox)selectedpic[i]).Location = new Point(((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y + 1);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[i]).Height + 1);
                            CouponD.Y = CouponD.Y + 1;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
