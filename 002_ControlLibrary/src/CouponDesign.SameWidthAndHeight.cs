/*
 * Resizes the selected design-area controls to one shared width or height, with one handler per
 * dimension. Each handler walks two selection lists. Entries of selectedlable are handled as Label
 * or DataGridView, and entries of selectedpic are handled as PictureBox. The target size comes
 * from selectedfirst when it is set, and otherwise from entry 0 of the list being walked. For each
 * control the old outline is painted over in DesAreaPanel's background colour through ob, the size
 * is changed, and a black outline is drawn at the new bounds, so the two draws must bracket the
 * assignment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Business;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Bitmap = System.Drawing.Bitmap;
using Image = System.Drawing.Image;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// Sets Width only. Location and Height are left alone, so each control keeps its left edge
        /// and grows or shrinks on the right. With selectedfirst null and Label widths 120, 80 and
        /// 60 in selectedlable, all three end at 120, and entry 0 is simply redrawn at its own
        /// size.
        /// </summary>
        private void MakeSameWidth_Click(object sender, EventArgs e)
        {
            // An empty selectedlable skips this loop, so entry 0 is read only when at least one
            // entry exists.
            for (int c = 0; c < selectedlable.Count; c++)
            {
                // The type of each entry is found by trying casts. The Label casts below throw
                // InvalidCastException for a DataGridView entry, and the catch block then retries
                // the same steps with DataGridView casts.
                try
                {
                    // With no reference control, the width of entry 0 is copied. This path gets
                    // through only when both the current entry and entry 0 are Labels.
                    if (selectedfirst == null)
                    {
                        // Paints over the current outline in the panel's background colour before
                        // the width changes. If it were drawn afterwards, it would use the new
                        // width and leave the old right edge on screen whenever the control
                        // shrinks. The rectangle starts one pixel up and to the left and is one
                        // pixel larger, so a control at (10,20) of size 100x30 is framed from
                        // (9,19) to (110,50), just outside its own pixels.
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1,
                            ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                            ((Label)selectedlable[c]).Height + 1);
                        ((Label)selectedlable[c]).Width = ((Label)selectedlable[0]).Width;

                        // Reads the updated Width, which is why the black outline must be drawn
                        // after the assignment and not before it.
                        ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1,
                            ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                            ((Label)selectedlable[c]).Height + 1);
                    }
                    else
                    {
                        // The three type tests are separate ifs, but Label, PictureBox and
                        // DataGridView do not derive from one another, so at most one of them
                        // matches. A selectedfirst of any other type leaves the entry unchanged
                        // and unoutlined.
                        if (selectedfirst is Label)
                        {
                            // The same erase, resize and redraw order repeats in every branch.
                            // Here the target is the width of the reference Label.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                            ((Label)selectedlable[c]).Width = ((Label)selectedfirst).Width;

                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                        }
                        // A PictureBox reference lets Labels be matched to an image's width, so
                        // sizes carry across control kinds.
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                            ((Label)selectedlable[c]).Width = ((PictureBox)selectedfirst).Width;

                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                        }
                        // A DataGridView reference gives its Width to the Label entry. When the
                        // entry is itself a DataGridView, control never gets this far, because the
                        // first Label cast above throws.
                        if (selectedfirst is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                            ((Label)selectedlable[c]).Width = ((DataGridView)selectedfirst).Width;

                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                        }
                    }
                }
                catch
                {
                    // Reached when any cast in the try block failed. With selectedfirst null there
                    // are four pairs of entry type and entry 0 type. Label with Label was handled
                    // above, and the nested tries below test the other three in turn. A failed
                    // attempt may already have painted the erase rectangle, and painting it again
                    // in the next attempt covers the same pixels, so nothing stray is left.
                    if (selectedfirst == null)
                    {
                        // First attempt: the entry and entry 0 are both DataGridView. A Label
                        // entry fails at its first cast before anything is drawn.
                        try
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1,
                                ((DataGridView)selectedlable[c]).Width + 1,
                                ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Width = ((DataGridView)selectedlable[0]).Width;

                            // The outline uses the width just copied from entry 0.
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1,
                                ((DataGridView)selectedlable[c]).Width + 1,
                                ((DataGridView)selectedlable[c]).Height + 1);
                        }
                        catch
                        {
                            // Second attempt: a Label entry is sized from a DataGridView entry 0.
                            // It is reached when the entry is a Label but entry 0 is not.
                            try
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                    ((Label)selectedlable[c]).Location.X - 1,
                                    ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                    ((Label)selectedlable[c]).Height + 1);
                                ((Label)selectedlable[c]).Width = ((DataGridView)selectedlable[0]).Width;

                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1,
                                    ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                    ((Label)selectedlable[c]).Height + 1);
                            }
                            catch
                            {
                                // Last attempt: a DataGridView entry is sized from a Label entry
                                // 0. It has no catch, so if either cast fails here the
                                // InvalidCastException leaves the click handler. Later entries and
                                // the whole selectedpic pass are then skipped.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                    ((DataGridView)selectedlable[c]).Location.X - 1,
                                    ((DataGridView)selectedlable[c]).Location.Y - 1,
                                    ((DataGridView)selectedlable[c]).Width + 1,
                                    ((DataGridView)selectedlable[c]).Height + 1);
                                ((DataGridView)selectedlable[c]).Width = ((Label)selectedlable[0]).Width;

                                // Redraws the black outline around the DataGridView at its new
                                // width.
                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1,
                                    ((DataGridView)selectedlable[c]).Location.Y - 1,
                                    ((DataGridView)selectedlable[c]).Width + 1,
                                    ((DataGridView)selectedlable[c]).Height + 1);

                            }
                        }
                    }
                    else
                    {
                        // With a reference control set, the entry is now treated as a
                        // DataGridView. These casts are not inside a try, so an entry of a third
                        // type throws out of the handler.
                        if (selectedfirst is DataGridView)
                        {
                            // Erases the grid's outline at its width from before the change.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1,
                                ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Width = ((DataGridView)selectedfirst).Width;

                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1,
                                ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                        }
                        // A PictureBox reference sets the grid's width, so a grid can be made as
                        // wide as an image.
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1,
                                ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Width = ((PictureBox)selectedfirst).Width;

                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1,
                                ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                        }
                        // This is the case where a Label reference is applied to a DataGridView
                        // entry. It pairs with the Label-to-Label case in the try block above,
                        // which handled Label entries.
                        if (selectedfirst is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1,
                                ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Width = ((Label)selectedfirst).Width;

                            // Outline for the resized grid.
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1,
                                ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                        }
                    }
                }
            }



            // PictureBox entries are resized in their own pass, which runs after every
            // selectedlable entry. Each entry is cast straight to PictureBox, with no try/catch.
            for (int f = 0; f < selectedpic.Count; f++)
            {
                // With no reference control, entry 0 of selectedpic sets the width, independent of
                // entry 0 of selectedlable, so the two lists can end at different widths. For
                // pictures 50 and 90 wide and labels 120 and 80, the pictures both become 50 and
                // the labels both become 120.
                if (selectedfirst == null)
                {
                    // Erases the picture's outline using its width before the change.
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1,
                        ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                        ((PictureBox)selectedpic[f]).Height + 1);
                    ((PictureBox)selectedpic[f]).Width = ((PictureBox)selectedpic[0]).Width;

                    // Black outline at the picture's new width.
                    ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1,
                        ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                        ((PictureBox)selectedpic[f]).Height + 1);
                }
                else
                {
                    // These tests come in a different order from the Label loop. Only one type can
                    // match, so the order does not change the result.
                    if (selectedfirst is PictureBox)
                    {
                        // Erase before resizing, as in every branch.
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Width = ((PictureBox)selectedfirst).Width;

                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                    }
                    // A Label reference gives its width to each picture.
                    if (selectedfirst is Label)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Width = ((Label)selectedfirst).Width;

                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                    }
                    // A DataGridView reference gives its width to each picture.
                    if (selectedfirst is DataGridView)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Width = ((DataGridView)selectedfirst).Width;

                        // Final redraw for the picture sized from the grid.
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the width handler but assigns Height, so each control keeps its top edge and
        /// changes at the bottom. The erase uses the old Height and the redraw uses the new one.
        /// Shrinking a 30-pixel-high control at y 20 to 18 pixels erases an outline whose bottom is
        /// at y 50 and draws one whose bottom is at y 38.
        /// </summary>
        private void MakeSameHight_Click(object sender, EventArgs e)
        {
            // Same walk over selectedlable as for width. An empty list reads no entry 0.
            for (int c = 0; c < selectedlable.Count; c++)
            {
                // A Label cast that fails on a DataGridView entry or entry 0 sends the entry to
                // the catch block below.
                try
                {
                    // Both the entry and entry 0 must be Labels for this path to finish.
                    if (selectedfirst == null)
                    {
                        // Erase first; drawn after the change, it would leave the old bottom edge
                        // on screen when the height shrinks.
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1,
                            ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                            ((Label)selectedlable[c]).Height + 1);
                        ((Label)selectedlable[c]).Height = ((Label)selectedlable[0]).Height;

                        // Outline built from the new Height.
                        ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1,
                            ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                            ((Label)selectedlable[c]).Height + 1);
                    }
                    else
                    {
                        // As in the width handler, at most one of these three type tests can
                        // match.
                        if (selectedfirst is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                            ((Label)selectedlable[c]).Height = ((Label)selectedfirst).Height;

                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                        }
                        // A PictureBox reference sets the Label's height.
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                            ((Label)selectedlable[c]).Height = ((PictureBox)selectedfirst).Height;

                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                        }
                        // A DataGridView reference sets the Label's height.
                        if (selectedfirst is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                            ((Label)selectedlable[c]).Height = ((DataGridView)selectedfirst).Height;

                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1,
                                ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                ((Label)selectedlable[c]).Height + 1);
                        }
                    }
                }
                catch
                {
                    // The fallback order differs from the width handler. A DataGridView entry with
                    // a Label entry 0 is tried before a Label entry with a DataGridView entry 0.
                    // Each pair gets past only one attempt, so the outcome is the same.
                    if (selectedfirst == null)
                    {
                        // First attempt: DataGridView entry and DataGridView entry 0.
                        try
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1,
                                ((DataGridView)selectedlable[c]).Width + 1,
                                ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Height = ((DataGridView)selectedlable[0]).Height;

                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1,
                                ((DataGridView)selectedlable[c]).Width + 1,
                                ((DataGridView)selectedlable[c]).Height + 1);
                        }
                        catch
                        {
                            // Second attempt: a DataGridView entry sized from a Label entry 0. A
                            // Label entry fails at its first cast, before any drawing.
                            try
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                    ((DataGridView)selectedlable[c]).Location.X - 1,
                                    ((DataGridView)selectedlable[c]).Location.Y - 1,
                                    ((DataGridView)selectedlable[c]).Width + 1,
                                    ((DataGridView)selectedlable[c]).Height + 1);
                                ((DataGridView)selectedlable[c]).Height = ((Label)selectedlable[0]).Height;

                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1,
                                    ((DataGridView)selectedlable[c]).Location.Y - 1,
                                    ((DataGridView)selectedlable[c]).Width + 1,
                                    ((DataGridView)selectedlable[c]).Height + 1);
                            }
                            catch
                            {
                                // Last attempt: a Label entry sized from a DataGridView entry 0.
                                // An exception here is not caught, so it ends the handler and
                                // skips the picture pass.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                    ((Label)selectedlable[c]).Location.X - 1,
                                    ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                    ((Label)selectedlable[c]).Height + 1);
                                ((Label)selectedlable[c]).Height = ((DataGridView)selectedlable[0]).Height;

                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1,
                                    ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1,
                                    ((Label)selectedlable[c]).Height + 1);
                            }
                        }
                    }
                    else
                    {
                        // A reference control is set and the entry is treated as a DataGridView.
                        // An entry of any other type throws out of the handler.
                        if (selectedfirst is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1,
                                ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Height = ((Label)selectedfirst).Height;

                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1,
                                ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                        }
                        // A grid takes a picture's height.
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1,
                                ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Height = ((PictureBox)selectedfirst).Height;

                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1,
                                ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                        }
                        // A grid takes another grid's height.
                        if (selectedfirst is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor),
                                ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1,
                                ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Height = ((DataGridView)selectedfirst).Height;

                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1,
                                ((DataGridView)selectedlable[c]).Location.Y - 1,
                                ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                        }
                    }
                }
            }
            // Pictures are resized after all selectedlable entries, each cast directly to
            // PictureBox with no fallback.
            for (int f = 0; f < selectedpic.Count; f++)
            {
                // With no reference control, entry 0 of selectedpic sets the height, independent
                // of the Label list.
                if (selectedfirst == null)
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1,
                        ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                        ((PictureBox)selectedpic[f]).Height + 1);
                    ((PictureBox)selectedpic[f]).Height = ((PictureBox)selectedpic[0]).Height;

                    ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1,
                        ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                        ((PictureBox)selectedpic[f]).Height + 1);
                }
                else
                {
                    // A Label reference gives its height to each picture.
                    if (selectedfirst is Label)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Height = ((Label)selectedfirst).Height;

                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                    }
                    // A PictureBox reference, which may itself be in selectedpic, gives its height
                    // to each picture.
                    if (selectedfirst is PictureBox)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Height = ((PictureBox)selectedfirst).Height;

                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                    }
                    // A DataGridView reference gives its height to each picture.
                    if (selectedfirst is DataGridView)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Height = ((DataGridView)selectedfirst).Height;

                        // The last redraw frames the picture at its new height, one pixel outside
                        // its bounds.
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1,
                            ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1,
                            ((PictureBox)selectedpic[f]).Height + 1);
                    }
                }
            }
        }
    }
}
