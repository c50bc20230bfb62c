/*
 * Resizes and moves the selected controls on the design panel, working from two shared selection
 * lists and an optional reference control. selectedlable holds labels and data grids, selectedpic
 * holds pictures, and selectedfirst, when not null, is the control whose size is copied or that
 * stays in place. The size handler copies one reference Size onto each selected control, and the
 * two spacing handlers move each non-reference control left or right by a step that grows with
 * each move. Every change goes through the same three steps: paint the old outline in the panel's
 * back colour through ob, change the control, then draw a black outline around its new bounds.
 * Items in selectedlable are first cast to Label, and when a cast throws, a catch block redoes the
 * work with DataGridView casts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Business;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        #region Control Events

        /// <summary>
        /// makes size of controls 
        /// </summary>
        private void MakeSameSize_Click(object sender, EventArgs e)
        {
            // Each item gets the reference's Size while its Location stays the same, so the
            // control keeps its top-left corner and grows or shrinks to the right and down.
            for (int i = 0; i < selectedlable.Count; i++)
            {
                // For a data grid item the Label cast throws InvalidCastException on its first
                // use, before anything is drawn or changed, and control passes to the catch, which
                // does the same work with DataGridView casts.
                try
                {
                    // With no reference, the first list item's size is used, so selectedlable[0]
                    // keeps its own size. If the item is a label but selectedlable[0] is a data
                    // grid, the erase outline is already drawn when the size line throws, and the
                    // catch takes over from there.
                    if (selectedfirst == null)
                    {
                        // The outline sits one pixel outside the control, from X-1 to X+Width on
                        // each axis, and is painted over in the back colour before the size
                        // changes. Example: a label at (50, 20) sized 100 by 30 has its outline
                        // from (49, 19) to (150, 50).
                        ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1,
                            ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1,
                            ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);

                        ((System.Windows.Forms.Label)selectedlable[i]).Size = ((System.Windows.Forms.Label)selectedlable[0]).Size;
                        // The outline is drawn again from the new Width and Height, so it follows
                        // the resized bounds.
                        ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1,
                            ((Label)(selectedlable[i])).Location.Y - 1, ((Label)(selectedlable[i])).Width + 1,
                            ((Label)(selectedlable[i])).Height + 1);
                    }
                    else
                    {
                        // The three type tests are separate ifs, but an object matches at most one
                        // of them, and a reference of any other type leaves the item unchanged.
                        if (selectedfirst is System.Windows.Forms.Label)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.Label)selectedlable[i]).Size = ((System.Windows.Forms.Label)selectedfirst).Size;
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((Label)(selectedlable[i])).Location.Y - 1, ((Label)(selectedlable[i])).Width + 1, ((Label)(selectedlable[i])).Height + 1);
                        }
                        // A picture reference lends its Size to a label in the same way; only the
                        // cast of selectedfirst differs.
                        if (selectedfirst is System.Windows.Forms.PictureBox)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.Label)selectedlable[i]).Size = ((System.Windows.Forms.PictureBox)selectedfirst).Size;
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((Label)(selectedlable[i])).Location.Y - 1, ((Label)(selectedlable[i])).Width + 1, ((Label)(selectedlable[i])).Height + 1);
                        }
                        if (selectedfirst is System.Windows.Forms.DataGridView)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.Label)selectedlable[i]).Size = ((System.Windows.Forms.DataGridView)selectedfirst).Size;
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((Label)(selectedlable[i])).Location.Y - 1, ((Label)(selectedlable[i])).Width + 1, ((Label)(selectedlable[i])).Height + 1);
                        }
                    }
                
                }
                catch 
                {
                    // Reached when a cast in the try threw. With no reference, the item and
                    // selectedlable[0] can each be a label or a data grid, and the nested tries
                    // below take the remaining pairings in turn: grid item with grid first, grid
                    // item with label first, then label item with grid first.
                    if (selectedfirst == null)
                    {
                        try
                        {
                            // Grid item, grid first. If the item is a label, the very first cast
                            // throws and nothing is drawn. If only selectedlable[0] is a label,
                            // the erase outline is drawn before the size line throws.
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Size = ((System.Windows.Forms.DataGridView)selectedlable[0]).Size;
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                        }
                        catch {
                            try
                            {
                                // Grid item, label first. The erase outline may already have been
                                // drawn by the previous try, and drawing it again repaints the
                                // same pixels in the back colour.
                                ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1,
                                    ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                                ((System.Windows.Forms.DataGridView)selectedlable[i]).Size = ((System.Windows.Forms.Label)selectedlable[0]).Size;
                                ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            }
                            catch {
                                // Label item, grid first: the last pairing left after the
                                // label-label case handled in the outer try. An exception thrown
                                // here is not caught inside the handler and ends both loops, so
                                // the items after it keep their old size.
                                ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1,
                                    ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                                ((System.Windows.Forms.Label)selectedlable[i]).Size = ((System.Windows.Forms.DataGridView)selectedlable[0]).Size;
                                ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1,
                                    ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            }
                        }
                    }
                    else
                    {
                        // Only the item's cast can have failed in the try, because selectedfirst
                        // is cast only after its type test passes. So the item is taken as a data
                        // grid here, with the same three type tests.
                        if (selectedfirst is System.Windows.Forms.Label)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Size = ((System.Windows.Forms.Label)selectedfirst).Size;
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                        }
                        if (selectedfirst is System.Windows.Forms.PictureBox)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Size = ((System.Windows.Forms.PictureBox)selectedfirst).Size;
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                        }
                        // A grid reference copies its Size onto another grid. If the item is
                        // selectedfirst itself, it gets its own size back unchanged.
                        if (selectedfirst is System.Windows.Forms.DataGridView)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Size = ((System.Windows.Forms.DataGridView)selectedfirst).Size;
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                        }
                    }
                }
            }
            // Pictures are handled in a separate pass with no try, so every entry of selectedpic
            // is cast to PictureBox directly.
            for (int i = 0; i < selectedpic.Count; i++)
            {
                // With no reference, pictures take the size of selectedpic[0] rather than
                // selectedlable[0], so labels and pictures can end up with two different sizes.
                if (selectedfirst == null)
                {
                    // Same erase, resize and redraw steps as for labels, with the outline one
                    // pixel outside the picture's bounds.
                    ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Height + 1);

                    ((PictureBox)selectedpic[i]).Size = ((PictureBox)selectedpic[0]).Size;

                    ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((PictureBox)(selectedpic[i])).Location.Y - 1, ((PictureBox)(selectedpic[i])).Width + 1, ((PictureBox)(selectedpic[i])).Height + 1);
                }
                else
                {
                    // A reference of any of the three types can size the pictures, so a label's or
                    // grid's Size can be copied onto a picture.
                    if (selectedfirst is System.Windows.Forms.Label)
                    {
                        ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Width + 1,
                            ((System.Windows.Forms.PictureBox)(selectedpic[i])).Height + 1);

                        ((PictureBox)selectedpic[i]).Size = ((Label)selectedfirst).Size;

                        ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((PictureBox)(selectedpic[i])).Location.Y - 1, ((PictureBox)(selectedpic[i])).Width + 1, ((PictureBox)(selectedpic[i])).Height + 1);
                    }
                    // When the reference is itself one of the selected pictures, it receives its
                    // own size and is only redrawn.
                    if (selectedfirst is System.Windows.Forms.PictureBox)
                    {
                        ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Width + 1,
                            ((System.Windows.Forms.PictureBox)(selectedpic[i])).Height + 1);
                        ((PictureBox)selectedpic[i]).Size = ((PictureBox)selectedfirst).Size;

                        ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((PictureBox)(selectedpic[i])).Location.Y - 1, ((PictureBox)(selectedpic[i])).Width + 1, ((PictureBox)(selectedpic[i])).Height + 1);
                    }
                    if (selectedfirst is System.Windows.Forms.DataGridView)
                    {
                        ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Width + 1,
                            ((System.Windows.Forms.PictureBox)(selectedpic[i])).Height + 1);
                        ((PictureBox)selectedpic[i]).Size = ((DataGridView)selectedfirst).Size;

                        ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((PictureBox)(selectedpic[i])).Location.Y - 1, ((PictureBox)(selectedpic[i])).Width + 1, ((PictureBox)(selectedpic[i])).Height + 1);
                    }
                }

            }
        }

        /// <summary>
        /// decrease space between horizontal controls
        /// </summary>
        private void decreasehorizanalspacing_Click(object sender, EventArgs e)
        {
            // shift is the offset for the next moved item and grows by 10 after each move, so moved
            // items shift by 10, 20, 30 and so on in list order. Take a reference at X=0 and two
            // others at X=100 and X=200, listed in that order: they end at 90 and 180, so each gap
            // between left edges shrinks by 10. This holds only when list order matches
            // left-to-right order. Pictures continue the same count after labels and grids. No
            // lower bound is applied, so X can go below zero.
            int shift = 10;
            // The moved-item test depends on the case: with no reference the first list item stays
            // put, and with one, every item other than selectedfirst moves, whatever its position
            // in the list.
            for (int i = 0; i < selectedlable.Count; i++)
            {
                // selectedfirst is read on every pass, but it does not change inside this handler,
                // so all items in the list take the same branch.
                if (selectedfirst == null)
                {
                    // The try handles labels. A data grid item throws at its first Label cast,
                    // before anything is drawn, and the catch moves it instead.
                    try
                    {
                        // This is an identity check. With no reference item, selectedlable[0]
                        // stays in place and does not advance shift. The check runs before any
                        // cast, so the catch makes the same skip decision.
                        if (selectedlable[i] != selectedlable[0])
                        {
                            // Erase at the old position, then move the item left by the current
                            // shift with Y unchanged, then draw the outline at the new position.
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.Label)selectedlable[i]).Location = new System.Drawing.Point(((System.Windows.Forms.Label)selectedlable[i]).Location.X - shift, ((System.Windows.Forms.Label)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1,
                                ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            // Only a moved item advances the step. The skipped reference leaves
                            // shift unchanged, so the item after it gets the next step.
                            shift += 10;
                        }
                    }
                    catch
                    {
                        // Grid path for items whose Label cast failed. It uses the same identity
                        // test and the same shift, so grids and labels share one growing sequence
                        // of steps.
                        if (selectedlable[i] != selectedlable[0])
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Location = new System.Drawing.Point(((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - shift, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            shift += 10;
                        }
                    }
                }
                else
                {
                    // Same split as above, but selectedfirst is the control that stays fixed in
                    // both the try and the catch.
                    try
                    {
                        // Identity comparison. selectedfirst may also be a picture, and then no
                        // entry here matches it, so every label and grid moves.
                        if (selectedlable[i] != selectedfirst)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.Label)selectedlable[i]).Location = new System.Drawing.Point(((System.Windows.Forms.Label)selectedlable[i]).Location.X - shift, ((System.Windows.Forms.Label)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1,
                                ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            shift += 10;
                        }
                    }
                    catch
                    {
                        // Same identity test as in the try, so a grid that is selectedfirst stays
                        // in place.
                        if (selectedlable[i] != selectedfirst)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Location = new System.Drawing.Point(((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X - shift, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            shift += 10;
                        }
                    }
                }
            }
            // Pictures continue with the step reached at the end of the label loop.
            for (int i = 0; i < selectedpic.Count; i++)
            {
                // Only selectedfirst is skipped here. When it is null, no picture equals it, so
                // every picture moves, selectedpic[0] included. Example with no reference: labels
                // A at X=0 and B at X=100 and one picture at X=300 end at 0, 90 and 280.
                if (selectedpic[i] != selectedfirst)
                {
                    // X drops by the current shift while Y keeps its value, and the outline is
                    // erased before the move and drawn after it.
                    ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.Y - 1,
                        ((System.Windows.Forms.PictureBox)(selectedpic[i])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Height + 1);
                    ((System.Windows.Forms.PictureBox)selectedpic[i]).Location = new System.Drawing.Point(((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X - shift, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Width + 1,
                        ((System.Windows.Forms.PictureBox)(selectedpic[i])).Height + 1);
                    shift += 10;
                }
            }
        }


        /// <summary>
        /// increases horizontal space between controls
        /// </summary>
        private void Increasehorizanalspacing_Click(object sender, EventArgs e)
        {
            // Moves items to the right in the same way the decrease handler moves them left, with
            // the step starting at 10 and growing by 10 after each moved item. Example: with the
            // reference at X=0 and two others at X=100 and X=200 in list order, they end at 110
            // and 220, so each gap between left edges widens by 10. No upper bound is applied to
            // X.
            int shift = 10;
            for (int i = 0; i < selectedlable.Count; i++)
            {
                // With no reference, selectedlable[0] is the item that stays fixed; otherwise
                // selectedfirst is.
                if (selectedfirst == null)
                {
                    // Label path first. A grid item throws at its first cast, before anything is
                    // drawn or moved, and is handled by the catch.
                    try
                    {
                        // Identity check against the first list item, run before any cast, so the
                        // try and the catch skip the same item.
                        if (selectedlable[i] != selectedlable[0])
                        {
                            // Erase at the old spot, add shift to X, then outline the item at its
                            // new spot.
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.Label)selectedlable[i]).Location = new System.Drawing.Point(((System.Windows.Forms.Label)selectedlable[i]).Location.X + shift, ((System.Windows.Forms.Label)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1,
                                ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            // The step grows only after a move, so the skipped reference leaves no
                            // gap in the sequence 10, 20, 30.
                            shift += 10;
                        }
                    }
                    catch
                    {
                        // Grid items take the same step and advance the same counter as labels.
                        if (selectedlable[i] != selectedlable[0])
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Location = new System.Drawing.Point(((System.Windows.Forms.DataGridView)selectedlable[i]).Location.X + shift, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            shift += 10;
                        }
                    }
                }
                else
                {
                    // Same structure with selectedfirst as the fixed control. If selectedfirst is
                    // a picture, every label and grid moves.
                    try
                    {
                        if (selectedlable[i] != selectedfirst)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.Label)selectedlable[i]).Location = new System.Drawing.Point(((System.Windows.Forms.Label)selectedlable[i]).Location.X + shift, ((System.Windows.Forms.Label)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.Label)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[i])).Width + 1,
                                ((System.Windows.Forms.Label)(selectedlable[i])).Height + 1);
                            shift += 10;
                        }
                    }
                    catch
                    {
                        // Same identity test as in the try, so a grid that is selectedfirst is
                        // left where it is.
                        if (selectedlable[i] != selectedfirst)
                        {
                            ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            ((System.Windows.Forms.DataGridView)selectedlable[i]).Location = new System.Drawing.Point(((DataGridView)selectedlable[i]).Location.X + shift, ((System.Windows.Forms.DataGridView)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[i])).Width + 1,
                                ((System.Windows.Forms.DataGridView)(selectedlable[i])).Height + 1);
                            shift += 10;
                        }
                    }
                }
            }
            // The step carries over from the label loop. If that loop moved two items, the first
            // moved picture shifts by 30 and the next by 40.
            for (int i = 0; i < selectedpic.Count; i++)
            {
                // With selectedfirst null, every picture moves, including selectedpic[0], unlike
                // the label loop, which keeps its first item fixed.
                if (selectedpic[i] != selectedfirst)
                {
                    // Erase, shift right by the current step, redraw, as for labels.
                    ob.DrawRectangle(new System.Drawing.Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.Y - 1,
                        ((System.Windows.Forms.PictureBox)(selectedpic[i])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Height + 1);
                    ((System.Windows.Forms.PictureBox)selectedpic[i]).Location = new System.Drawing.Point(((System.Windows.Forms.PictureBox)selectedpic[i]).Location.X + shift, ((System.Windows.Forms.PictureBox)selectedpic[i]).Location.Y);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[i])).Width + 1,
                        ((System.Windows.Forms.PictureBox)(selectedpic[i])).Height + 1);
                    shift += 10;
                }
            }
        }
        #endregion
    }
}
