/*
 * Vertically centers every selected design control on the middle of one reference control,
 * changing only Y and keeping X. The reference is selectedfirst when it is set. Otherwise it is
 * the first element of the list being processed, so Labels and grids in selectedlable line up on
 * selectedlable[0] while pictures in selectedpic line up on selectedpic[0]. Each move is bracketed
 * by two rectangles on ob: one in the panel's back color over the old frame, then a black one
 * around the new position. For selectedlable, the type of each element is sorted out by casts that
 * fail into catch blocks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    //-----------------
    //--- CouponDesign
    //-----------------
    public partial class CouponDesign : BaseForm
    {
        //.... סידור
        #region AlignMiddles_Click
        private void AlignMiddles_Click(object sender, EventArgs e)
        {
            // selectedlable holds both Labels and DataGridViews. Each element is first treated as
            // a Label, and an InvalidCastException from any cast sends it to the catch below,
            // which tries the grid combinations.
            for (int c = 0; c < selectedlable.Count; c++)
            {
                try
                {
                    // A DataGridView element throws here, before anything is drawn or moved.
                    Label lbl = (Label)selectedlable[c];
                    // With no selectedfirst, selectedlable[0] is the reference. It stays where it
                    // is, because its own new Y works out to Y + h/2 - h/2.
                    if (selectedfirst == null)
                    {
                        // Paints over the old selection frame in the panel's back color so it
                        // vanishes before the label moves. The frame sits one pixel outside the
                        // control on each side.
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
                        // New Y centers the label on the reference. With reference Y 100 and
                        // height 40, and label height 20, Y becomes 100 + 20 - 10 = 110. Integer
                        // division drops odd halves, so a height of 41 also halves to 20. If
                        // selectedlable[0] is a grid, this cast throws after the old frame was
                        // already erased, and the catch handles the Label-on-grid case.
                        lbl.Location = new Point(lbl.Location.X, ((Label)selectedlable[0]).Location.Y + ((Label)selectedlable[0]).Height / 2 - lbl.Height / 2);
                        ob.DrawRectangle(Pens.Black, lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
                    }
                    else
                    {
                        // The three type tests are independent ifs. A selectedfirst of any other
                        // type leaves the element where it is.
                        if (selectedfirst is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
                            lbl.Location = new Point(lbl.Location.X, ((Label)selectedfirst).Location.Y + ((Label)selectedfirst).Height / 2 - lbl.Height / 2);
                            ob.DrawRectangle(Pens.Black, lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
                        }
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
                            lbl.Location = new Point(lbl.Location.X, ((PictureBox)selectedfirst).Location.Y + ((PictureBox)selectedfirst).Height / 2 - lbl.Height / 2);
                            ob.DrawRectangle(Pens.Black, lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
                        }
                        if (selectedfirst is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
                            lbl.Location = new Point(lbl.Location.X, ((DataGridView)selectedfirst).Location.Y + ((DataGridView)selectedfirst).Height / 2 - lbl.Height / 2);
                            ob.DrawRectangle(Pens.Black, lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
                        }
                    }
                }
                catch
                {
                    // Reached when the element or the reference failed a Label cast. With no
                    // selectedfirst, the three nested attempts cover grid-on-grid, grid-on-label
                    // and label-on-grid, in that order.
                    if (selectedfirst == null)
                    {
                        try
                        {
                            // Succeeds only for a grid element. A Label element throws here and
                            // falls through to the label-on-grid attempt further down.
                            DataGridView grid = (DataGridView)selectedlable[c];
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
                            // Throws when selectedlable[0] is a Label, after the erase above. The
                            // next attempt repeats the erase and centers the grid on that label
                            // instead.
                            grid.Location = new Point(grid.Location.X, ((DataGridView)selectedlable[0]).Location.Y + ((DataGridView)selectedlable[0]).Height / 2 - grid.Height / 2);
                            ob.DrawRectangle(Pens.Black, grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
                        }
                        catch
                        {
                            try
                            {
                                DataGridView grid = (DataGridView)selectedlable[c];
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
                                grid.Location = new Point(grid.Location.X, ((Label)selectedlable[0]).Location.Y + ((Label)selectedlable[0]).Height / 2 - grid.Height / 2);
                                ob.DrawRectangle(Pens.Black, grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
                            }
                            catch
                            {
                                // Last case: the element is a Label whose reference
                                // selectedlable[0] is a grid, the combination that made the Label
                                // cast at the top fail.
                                Label lbl = (Label)selectedlable[c];
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
                                lbl.Location = new Point(lbl.Location.X, ((DataGridView)selectedlable[0]).Location.Y + ((DataGridView)selectedlable[0]).Height / 2 - lbl.Height / 2);
                                ob.DrawRectangle(Pens.Black, lbl.Location.X - 1, lbl.Location.Y - 1, lbl.Width + 1, lbl.Height + 1);
                            }
                        }
                    }
                    else
                    {
                        // With selectedfirst set, the reference casts above are guarded by type
                        // tests, so a failed Label cast of the element is what normally leads
                        // here, and the element is taken as a DataGridView.
                        DataGridView grid = (DataGridView)selectedlable[c];
                        if (selectedfirst is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
                            grid.Location = new Point(grid.Location.X, ((Label)selectedfirst).Location.Y + ((Label)selectedfirst).Height / 2 - grid.Height / 2);
                            ob.DrawRectangle(Pens.Black, grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
                        }
                        if (selectedfirst is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
                            grid.Location = new Point(grid.Location.X, ((DataGridView)selectedfirst).Location.Y + ((DataGridView)selectedfirst).Height / 2 - grid.Height / 2);
                            ob.DrawRectangle(Pens.Black, grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
                        }
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
                            grid.Location = new Point(grid.Location.X, ((PictureBox)selectedfirst).Location.Y + ((PictureBox)selectedfirst).Height / 2 - grid.Height / 2);
                            ob.DrawRectangle(Pens.Black, grid.Location.X - 1, grid.Location.Y - 1, grid.Width + 1, grid.Height + 1);
                        }
                    }
                }
            }
            // Pictures are handled in a separate pass that uses plain casts with no exception
            // fallbacks, so selectedpic is expected to hold PictureBoxes.
            for (int f = 0; f < selectedpic.Count; f++)
            {
                // Without selectedfirst, pictures center on selectedpic[0], not on
                // selectedlable[0]. Labels and pictures can therefore end up on two different
                // middle lines.
                if (selectedfirst == null)
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                    ((PictureBox)selectedpic[f]).Location = new Point(((PictureBox)selectedpic[f]).Location.X, ((PictureBox)selectedpic[0]).Location.Y + ((PictureBox)selectedpic[0]).Height / 2 - ((PictureBox)selectedpic[f]).Height / 2);
                    ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                }
                else
                {
                    // Uses the same centering formula as for labels: the reference's Y plus half
                    // its height, minus half the picture's height.
                    if (selectedfirst is Label)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Location = new Point(((PictureBox)selectedpic[f]).Location.X, ((Label)selectedfirst).Location.Y + ((Label)selectedfirst).Height / 2 - ((PictureBox)selectedpic[f]).Height / 2);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                    }
                    if (selectedfirst is DataGridView)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Location = new Point(((PictureBox)selectedpic[f]).Location.X, ((DataGridView)selectedfirst).Location.Y + ((DataGridView)selectedfirst).Height / 2 - ((PictureBox)selectedpic[f]).Height / 2);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                    }
                    if (selectedfirst is PictureBox)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                        ((PictureBox)selectedpic[f]).Location = new Point(((PictureBox)selectedpic[f]).Location.X, ((PictureBox)selectedfirst).Location.Y + ((PictureBox)selectedfirst).Height / 2 - ((PictureBox)selectedpic[f]).Height / 2);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[f]).Location.X - 1, ((PictureBox)selectedpic[f]).Location.Y - 1, ((PictureBox)selectedpic[f]).Width + 1, ((PictureBox)selectedpic[f]).Height + 1);
                    }
                }

            }
        }
        #endregion
    }
}
