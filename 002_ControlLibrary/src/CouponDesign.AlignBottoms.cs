/*
 * Moves the selected design-area controls up or down so their bottom edges line up, keeping each
 * control's X and size unchanged. Labels and grids held in selectedlable are handled first, then
 * pictures in selectedpic. The target bottom comes from selectedfirst when it is set; otherwise it
 * comes from element 0 of the list being processed. Each move erases the old outline by drawing a
 * rectangle through ob in DesAreaPanel's back color, sets the new Location, and then draws a black
 * outline at the new spot. Element types in selectedlable are not checked up front: a Label cast
 * is tried first, and a failed cast routes control into catch blocks that try the DataGridView
 * pairings.
 */
using Business;
using DataAccess;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        #region updates

        /// <summary>
        /// Bottom alignment sets Y = anchor.Y + anchor.Height - item.Height. For example, an anchor
        /// at Y 40 with height 20 has its bottom at 60, so an item 15 high moves to Y 45 and also
        /// ends at 60.
        /// </summary>
        private void AlignBottoms_Click(object sender, EventArgs e)
        {
            // Elements here may be Labels or DataGridViews in any mix, and an empty list skips
            // this loop. With selectedfirst null, the element at index 0 is the anchor, so it is
            // aligned onto itself and only its outline is redrawn.
            for (int i = 0; i < selectedlable.Count; i++)
            {
                // The Label casts inside this try act as the type test. When the element or the
                // anchor is a DataGridView, a cast throws and the catch below takes over.
                try
                {
                    if (selectedfirst == null)
                    {
                        // The outline starts one pixel above and to the left of the control.
                        // Because DrawRectangle spans Width+1 pixels, it ends one pixel past the
                        // right and bottom edges. A label at (10, 20) sized 50 by 15 gets an
                        // outline from (9, 19) to (60, 35). Painting it in the panel's back color
                        // before the move hides the old outline.
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X, ((Label)selectedlable[0]).Location.Y + ((Label)selectedlable[0]).Height - ((Label)selectedlable[i]).Height);
                        // The black outline is redrawn at the new position so the element still
                        // shows as selected.
                        ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    }
                    else
                    {
                        // With selectedfirst set, these type checks choose how its Location and
                        // Height are read. If selectedfirst is not a Label, DataGridView or
                        // PictureBox, no branch runs and the element stays where it is.
                        if (selectedfirst is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X, ((Label)selectedfirst).Location.Y + ((Label)selectedfirst).Height - ((Label)selectedlable[i]).Height);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                        // If the element is itself a DataGridView, the Label cast in the first
                        // argument throws before anything is drawn, and the catch handles that
                        // element.
                        if (selectedfirst is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X, ((DataGridView)selectedfirst).Location.Y + ((DataGridView)selectedfirst).Height - ((Label)selectedlable[i]).Height);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X, ((PictureBox)selectedfirst).Location.Y + ((PictureBox)selectedfirst).Height - ((Label)selectedlable[i]).Height);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                    }
                }
                catch
                {
                    // Control reaches this catch after a failed Label cast. With no selectedfirst,
                    // the nested attempts cover the other pairings of element and anchor at index
                    // 0: grid to grid, grid to label, then label to grid. For example, a Label
                    // element with a grid at index 0 passes the first cast and erases its outline,
                    // then throws on the Location line. It fails both grid-element attempts and is
                    // finally moved by the last block.
                    if (selectedfirst == null)
                    {
                        try
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[i]).Location.X, ((DataGridView)selectedlable[0]).Location.Y + ((DataGridView)selectedlable[0]).Height - ((DataGridView)selectedlable[i]).Height);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                        catch
                        {
                            try
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                                ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[i]).Location.X, ((Label)selectedlable[0]).Location.Y + ((Label)selectedlable[0]).Height - ((DataGridView)selectedlable[i]).Height);
                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            }
                            catch
                            {
                                // This last pairing has no catch of its own. An element or anchor
                                // that is neither a Label nor a DataGridView therefore lets the
                                // cast exception leave the handler.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X, ((DataGridView)selectedlable[0]).Location.Y + ((DataGridView)selectedlable[0]).Height - ((Label)selectedlable[i]).Height);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            }
                        }
                    }
                    else
                    {
                        // Here the element is handled as a DataGridView and aligned against
                        // whichever control type selectedfirst turns out to be.
                        if (selectedfirst is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[i]).Location.X, ((DataGridView)selectedfirst).Location.Y + ((DataGridView)selectedfirst).Height - ((DataGridView)selectedlable[i]).Height);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                        if (selectedfirst is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[i]).Location.X, ((Label)selectedfirst).Location.Y + ((Label)selectedfirst).Height - ((DataGridView)selectedlable[i]).Height);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[i]).Location.X, ((PictureBox)selectedfirst).Location.Y + ((PictureBox)selectedfirst).Height - ((DataGridView)selectedlable[i]).Height);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                    }
                }
            }
            // Pictures are processed after labels and grids, with no try, because every element is
            // cast straight to PictureBox. When selectedfirst is null, the anchor is
            // selectedpic[0] rather than the first label, so pictures and labels can end on
            // different bottoms.
            for (int i = 0; i < selectedpic.Count; i++)
            {
                if (selectedfirst == null)
                {
                    // This follows the same erase, move and redraw sequence as the labels, using
                    // the first picture's bottom as the target.
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[i]).Location.X, ((PictureBox)selectedpic[0]).Location.Y + ((PictureBox)selectedpic[0]).Height - ((PictureBox)selectedpic[i]).Height);
                    ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                }
                else
                {
                    // Only one of these three type checks can match, so each picture is moved at
                    // most once per click.
                    if (selectedfirst is PictureBox)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[i]).Location.X, ((PictureBox)selectedfirst).Location.Y + ((PictureBox)selectedfirst).Height - ((PictureBox)selectedpic[i]).Height);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                    if (selectedfirst is Label)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[i]).Location.X, ((Label)selectedfirst).Location.Y + ((Label)selectedfirst).Height - ((PictureBox)selectedpic[i]).Height);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                    if (selectedfirst is DataGridView)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[i]).Location.X, ((DataGridView)selectedfirst).Location.Y + ((DataGridView)selectedfirst).Height - ((PictureBox)selectedpic[i]).Height);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                }
            }
        }
        #endregion
    }
}
