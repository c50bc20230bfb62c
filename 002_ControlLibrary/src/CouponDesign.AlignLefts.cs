/*
 * Left-aligns the selected controls on the coupon design surface by giving each one the X
 * coordinate of a reference control while keeping its own Y. Labels and data grids are held
 * together in selectedlable, and pictures are held in selectedpic. When selectedfirst is set, its
 * X is the reference for both lists. Otherwise each list aligns to its own first entry, so the two
 * groups can end on different X values. For every moved control, the selection outline is painted
 * over in the panel's back color at the old position and then redrawn in black at the new one,
 * both through ob.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        #region Method

        /// <summary>
        /// Handles the align-left command. The outline around a control spans from X-1, Y-1 with
        /// width+1 and height+1, so a control at (100,75) sized 80 by 20 gets a rectangle at
        /// (99,74) of 81 by 21. If selectedfirst is set to a control that is not a Label,
        /// PictureBox or DataGridView, no branch matches and nothing moves.
        /// </summary>
        private void AlignLeft_Click(object sender, EventArgs e)
        {
            // Each branch that moves a control adds that control's height plus 6 pixels of spacing
            // to hgt, so two 20-pixel labels give 52.
            int hgt = 0;
            // Items in selectedlable may be Label or DataGridView. The type is found by trying a
            // Label cast first and falling into the catch when that cast throws an
            // InvalidCastException.
            for (int i = 0; i < selectedlable.Count; i++)
            {
                // Any exception in this block sends the same item into the catch, which starts the
                // erase-move-draw sequence over with DataGridView casts. This includes an
                // exception thrown after the old outline was already erased.
                try
                {
                    // With no anchor control, the first entry of selectedlable supplies the X. If
                    // that entry is a DataGridView and item i is a Label, the erase on the next
                    // line still succeeds and only the cast of entry 0 fails, so the catch
                    // finishes the item.
                    if (selectedfirst == null)
                    {
                        // The erase must come before Location changes because the rectangle is
                        // computed from the current position. Moving first would leave the old
                        // black outline behind.
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[0]).Location.X, ((Label)selectedlable[i]).Location.Y);
                        hgt += ((Label)selectedlable[i]).Height + 6;
                        // The outline is drawn after the move so the black selection outline
                        // follows the control to its new X.
                        ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    }
                    else
                    {
                        // These three type checks are separate ifs, but Label, PictureBox and
                        // DataGridView are distinct control classes, so at most one of them
                        // matches.
                        if (selectedfirst is System.Windows.Forms.Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((Label)selectedfirst).Location.X, ((Label)selectedlable[i]).Location.Y);
                            hgt += ((Label)selectedlable[i]).Height + 6;
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                        if (selectedfirst is System.Windows.Forms.PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((PictureBox)selectedfirst).Location.X, ((Label)selectedlable[i]).Location.Y);
                            hgt += ((Label)selectedlable[i]).Height + 6;
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                        if (selectedfirst is System.Windows.Forms.DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((DataGridView)selectedfirst).Location.X, ((Label)selectedlable[i]).Location.Y);
                            hgt += ((Label)selectedlable[i]).Height + 6;
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                    }
                }
                catch
                {
                    // Reached when item i or entry 0 is not a Label. The nested tries below cover
                    // the three remaining pairings in order: both are grids, then item i is a
                    // Label with a grid in entry 0, then item i is a grid with a Label in entry 0.
                    if (selectedfirst == null)
                    {
                        try
                        {
                            // Suppose item i is a grid and entry 0 is a Label. This erase runs,
                            // the cast of entry 0 on the next line fails, the Label attempt below
                            // fails at once, and the final catch erases again and completes the
                            // move.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[0]).Location.X, ((DataGridView)selectedlable[i]).Location.Y);
                            hgt += ((DataGridView)selectedlable[i]).Height + 6;
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                        catch
                        {
                            // Tried when item i is a Label but entry 0 is a DataGridView. In that
                            // case the outer Label-only attempt failed on its second statement.
                            try
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[0]).Location.X, ((Label)selectedlable[i]).Location.Y);
                                hgt += ((Label)selectedlable[i]).Height + 6;
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            }
                            catch
                            {
                                // This is the last fallback: item i is a DataGridView aligned to a
                                // Label in entry 0. An exception here is not caught. It leaves the
                                // method and skips the remaining items and the picture loop.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                                ((DataGridView)selectedlable[i]).Location = new Point(((Label)selectedlable[0]).Location.X, ((DataGridView)selectedlable[i]).Location.Y);
                                hgt += ((DataGridView)selectedlable[i]).Height + 6;
                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }
                    }
                    else
                    {
                        // In this branch item i is treated as a DataGridView. The anchor's own
                        // type decides which cast reads the reference X.
                        if (selectedfirst is System.Windows.Forms.DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedfirst).Location.X, ((DataGridView)selectedlable[i]).Location.Y);
                            hgt += ((DataGridView)selectedlable[i]).Height + 6;
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                        if (selectedfirst is System.Windows.Forms.Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((Label)selectedfirst).Location.X, ((DataGridView)selectedlable[i]).Location.Y);
                            hgt += ((DataGridView)selectedlable[i]).Height + 6;
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                        if (selectedfirst is System.Windows.Forms.PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((PictureBox)selectedfirst).Location.X, ((DataGridView)selectedlable[i]).Location.Y);
                            hgt += ((DataGridView)selectedlable[i]).Height + 6;
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                    }
                }
            }
            // Pictures are processed without a try, because every entry is cast straight to
            // PictureBox. A non-picture entry would throw out of the method. With no anchor, the X
            // comes from selectedpic[0], independent of the first list. For example, if
            // selectedlable[0] is at X=40 and selectedpic[0] is at X=200, labels end at 40 and
            // pictures at 200.
            for (int i = 0; i < selectedpic.Count; i++)
            {

                // Without selectedfirst, entry 0 keeps its own X and every later picture moves
                // onto it. Only horizontal positions change.
                if (selectedfirst == null)
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[0]).Location.X, ((PictureBox)selectedpic[i]).Location.Y);
                    hgt += ((PictureBox)selectedpic[i]).Height + 6;
                    ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                }
                else
                {
                    // An anchor picture moves every selected picture onto its X, including
                    // pictures that were left of it.
                    if (selectedfirst is System.Windows.Forms.PictureBox)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedfirst).Location.X, ((PictureBox)selectedpic[i]).Location.Y);
                        hgt += ((PictureBox)selectedpic[i]).Height + 6;
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                    // A Label anchor moves the pictures onto the label's X, so a mixed selection
                    // of labels and pictures lines up on one edge.
                    if (selectedfirst is System.Windows.Forms.Label)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        ((PictureBox)selectedpic[i]).Location = new Point(((Label)selectedfirst).Location.X, ((PictureBox)selectedpic[i]).Location.Y);
                        hgt += ((PictureBox)selectedpic[i]).Height + 6;
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                    // A DataGridView anchor works the same way, reading its X through a
                    // DataGridView cast.
                    if (selectedfirst is System.Windows.Forms.DataGridView)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        ((PictureBox)selectedpic[i]).Location = new Point(((DataGridView)selectedfirst).Location.X, ((PictureBox)selectedpic[i]).Location.Y);
                        hgt += ((PictureBox)selectedpic[i]).Height + 6;
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                }
            }
        }

        #endregion Method
    }
}
