/*
 * Aligns the top edges of the selected controls on the design panel by giving each one the Y of a
 * reference control while keeping its X. The reference is selectedfirst when it is set; otherwise
 * each list uses its own first item, so labels and grids follow selectedlable[0] and pictures
 * follow selectedpic[0]. Before each move, ob.DrawRectangle is called with the panel's background
 * colour around the control's old bounds. After the move it is called with black around the new
 * bounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;
using Business;

using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {

        /// <summary>
        /// Handles the align-tops action in two passes: first selectedlable, whose items may be
        /// Label or DataGridView, then selectedpic, whose items are all cast to PictureBox.
        /// </summary>
        private void AlignTops_Click(object sender, EventArgs e)
        {
            // The type of each item is never tested. Each item is cast to Label first, and an
            // InvalidCastException sends it to the DataGridView handling in the catch block below.
            for (int c = 0; c < selectedlable.Count; c++)
            {
                try
                {
                    // With no selectedfirst, item 0 is the reference. At c = 0 it is moved to its
                    // own Y, so the reference value stays the same for the rest of the loop.
                    if (selectedfirst == null)
                    {

                        // The outline spans from Location - 1 to Location + size, one pixel
                        // outside the control on each side. A 50x20 label at (30,55) gets a
                        // rectangle from (29,54) to (80,75).
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1, ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1, ((Label)selectedlable[c]).Height + 1);
                        ((Label)selectedlable[c]).Location = new Point(((Label)selectedlable[c]).Location.X, ((Label)selectedlable[0]).Location.Y);
                        // The black outline is drawn only after Location has changed, so it frames
                        // the control at its new top.
                        ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1, ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1, ((Label)selectedlable[c]).Height + 1);

                    }
                    else
                    {
                        // At most one of these three type checks can match selectedfirst. If
                        // selectedfirst is any other type, this label is not moved.
                        if (selectedfirst is Label)
                        {
                            // Example: if selectedfirst is a Label at Y = 120, a label at (30,55)
                            // moves to (30,120).
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1, ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1, ((Label)selectedlable[c]).Height + 1);
                            ((Label)selectedlable[c]).Location = new Point(((Label)selectedlable[c]).Location.X, ((Label)selectedfirst).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1, ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1, ((Label)selectedlable[c]).Height + 1);
                        }
                        if (selectedfirst is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1, ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1, ((Label)selectedlable[c]).Height + 1);
                            ((Label)selectedlable[c]).Location = new Point(((Label)selectedlable[c]).Location.X, ((DataGridView)selectedfirst).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1, ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1, ((Label)selectedlable[c]).Height + 1);
                        }
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1, ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1, ((Label)selectedlable[c]).Height + 1);
                            ((Label)selectedlable[c]).Location = new Point(((Label)selectedlable[c]).Location.X, ((PictureBox)selectedfirst).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1, ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1, ((Label)selectedlable[c]).Height + 1);
                        }
                    }

                }
                catch
                {

                    // Control reaches this block when a Label cast failed. That can be item c or,
                    // in the null case, item 0 at the move step, which runs after the first
                    // outline has already been drawn.
                    if (selectedfirst == null)
                    {
                        // First combination: both item c and item 0 are DataGridViews.
                        try
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[c]).Location.X - 1, ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Location = new Point(((DataGridView)selectedlable[c]).Location.X, ((DataGridView)selectedlable[0]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1, ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);

                        }
                        catch
                        {
                            // Second combination: item c is a Label and the reference item 0 is a
                            // DataGridView. Item c gets the background-colour outline again before
                            // it is moved.
                            try
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[c]).Location.X - 1, ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1, ((Label)selectedlable[c]).Height + 1);
                                ((Label)selectedlable[c]).Location = new Point(((Label)selectedlable[c]).Location.X, ((DataGridView)selectedlable[0]).Location.Y);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[c]).Location.X - 1, ((Label)selectedlable[c]).Location.Y - 1, ((Label)selectedlable[c]).Width + 1, ((Label)selectedlable[c]).Height + 1);
                            }
                            catch
                            {
                                // Last combination: item c is a DataGridView and item 0 is a
                                // Label. Together with the try block, the four combinations of
                                // Label and DataGridView for item and reference are covered.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[c]).Location.X - 1, ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                                ((DataGridView)selectedlable[c]).Location = new Point(((DataGridView)selectedlable[c]).Location.X, ((Label)selectedlable[0]).Location.Y);
                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1, ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                            }

                        }

                    }
                    else
                    {
                        // With selectedfirst set, a catch here means item c could not be cast to
                        // Label, so it is handled only as a DataGridView and aligned to whichever
                        // of the three types selectedfirst matches.
                        if (selectedfirst is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[c]).Location.X - 1, ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Location = new Point(((DataGridView)selectedlable[c]).Location.X, ((Label)selectedfirst).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1, ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                        }
                        if (selectedfirst is DataGridView)
                        {
                            // The grid's X is kept and only Y is copied. A grid at (200,10) under
                            // a DataGridView reference at Y = 64 ends at (200,64).
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[c]).Location.X - 1, ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Location = new Point(((DataGridView)selectedlable[c]).Location.X, ((DataGridView)selectedfirst).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1, ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                        }
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[c]).Location.X - 1, ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                            ((DataGridView)selectedlable[c]).Location = new Point(((DataGridView)selectedlable[c]).Location.X, ((PictureBox)selectedfirst).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[c]).Location.X - 1, ((DataGridView)selectedlable[c]).Location.Y - 1, ((DataGridView)selectedlable[c]).Width + 1, ((DataGridView)selectedlable[c]).Height + 1);
                        }
                    }

                }
            }

            // This pass has no try/catch, so every item in selectedpic is expected to be a
            // PictureBox. With no selectedfirst the pictures align to selectedpic[0],
            // independently of the labels. For example, labels at Y 40 and 90 with pictures at Y
            // 10 and 70 end with the labels at 40 and the pictures at 10.
            for (int f = 0; f < selectedpic.Count; f++)
            {
                // An empty selectedpic skips this loop. With selectedfirst null, index 0 is read
                // only inside the loop, so no item is touched.
                if (selectedfirst == null)
                {
                    // Same outline geometry as for labels: the background-colour rectangle covers
                    // one pixel outside the picture's old bounds.
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                    ((PictureBox)selectedpic[f]).Location = new Point(((PictureBox)selectedpic[f]).Location.X, ((PictureBox)selectedpic[0]).Location.Y);
                    ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);

                }
                else
                {
                    // When the reference is a Label, the picture takes the label's Y. A label at Y
                    // = 15 moves a picture at (300,80) to (300,15).
                    if (selectedfirst is Label)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Location = new Point(((PictureBox)selectedpic[f]).Location.X, ((Label)selectedfirst).Location.Y);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                    }
                    // A PictureBox reference may itself be in selectedpic. In that case it is
                    // moved to its own Y, and the other pictures read its unchanged Location.
                    if (selectedfirst is PictureBox)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Location = new Point(((PictureBox)selectedpic[f]).Location.X, ((PictureBox)selectedfirst).Location.Y);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                    }
                    // If selectedfirst is a DataGridView, the pictures align to the grid's top. If
                    // it is none of the three types, the pictures stay where they are.
                    if (selectedfirst is DataGridView)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Location = new Point(((PictureBox)selectedpic[f]).Location.X, ((DataGridView)selectedfirst).Location.Y);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                    }
                }
            }
        }

    }

}
