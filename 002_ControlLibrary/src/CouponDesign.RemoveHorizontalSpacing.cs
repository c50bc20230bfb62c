/*
 * Lines up the selected design controls in one horizontal row with no gaps, each touching the
 * right edge of the one before it and taking its top. The click handler reads the shared selection
 * state: selectedfirst is the anchor, selectedlable holds labels and grids, and selectedpic holds
 * pictures. The anchor's own list is laid out first, starting from the anchor, and the other list
 * then continues the row after selectedlast, the last item placed. Every move erases the control's
 * one-pixel outline in the panel's back colour and then redraws it in black at the new place.
 */
namespace ControlLibrary
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Windows.Forms;
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// The type of selectedfirst picks one of two paths. A Label or DataGridView anchor lays
        /// out selectedlable first and then the pictures. A PictureBox anchor lays out selectedpic
        /// first and then the labels and grids. A null selectedfirst, or any other control type,
        /// fails both tests, so the click changes nothing. The handler returns nothing, and its
        /// result is the new Location of each moved control. It also sets the selectedlast field,
        /// which the second half of each path uses as the point where the row continues.
        /// </summary>
        private void removehorizspacing_Click(object sender, EventArgs e)
        {
            // Label and DataGridView anchors share this path, because both kinds live in
            // selectedlable.
            if (selectedfirst is Label || selectedfirst is DataGridView)
            {
                if (selectedfirst != null)
                {
                    // This moves the anchor to index 0 of selectedlable. If the anchor was not in
                    // the list yet, the Insert still puts it there, so the loop below always
                    // starts from it. The anchor is never moved by this handler, and it stays at
                    // the front of selectedlable afterwards.
                    if (selectedfirst is Label || selectedfirst is DataGridView)
                    {
                        this.selectedlable.Remove(selectedfirst);
                        this.selectedlable.Insert(0, selectedfirst);
                    }
                    else if (selectedfirst is PictureBox)
                    {
                        this.selectedpic.Remove(selectedfirst);
                        this.selectedpic.Insert(0, selectedfirst);
                    }
                }

                // Index 0 is the anchor and is never moved. Each later item is placed against the
                // one before it, so list order decides the left-to-right order. With fewer than
                // two items nothing moves, and selectedlast stays on the anchor.
                selectedlast = selectedfirst;
                // Each later item is placed at the previous item's X plus its Width, at the
                // previous item's Y. Take a label at (10,20) with width 50, followed by a label at
                // (100,60) with width 30. The second label goes to (60,20), and a third item then
                // starts at (90,20). Because each step reads the item already moved, the positions
                // add up in one pass.
                for (int i = 1; i < this.selectedlable.Count; i++)
                {
                    // A Label that follows a Label or a picture. Together with the three blocks
                    // below, this covers all four pairings of Label and DataGridView. The cast
                    // used for the previous item must match its real type, which is why the blocks
                    // are split by that type.
                    if (this.selectedlable[i] is Label && (this.selectedlable[i - 1] is Label || this.selectedlable[i - 1] is PictureBox))
                    {
                        // This sub-branch reads the previous item as a PictureBox, and only at i
                        // == 1 when index 0 holds a picture. In every other case the previous item
                        // is read as a Label.
                        if (i == 1 && this.selectedlable[0] is PictureBox)
                        {
                            // The erase box starts one pixel up and left of the control and is one
                            // pixel wider and taller. A control at (60,20) with size 30x15 gets a
                            // box from (59,19) with size 31x16. That places its edges at 59 and
                            // 90, just outside the control's pixels. Painting it in DesAreaPanel's
                            // back colour removes the old outline before the control moves.
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((Label)this.selectedlable[i]).Location.X - 1, ((Label)this.selectedlable[i]).Location.Y - 1, ((Label)this.selectedlable[i]).Width + 1, ((Label)this.selectedlable[i]).Height + 1);
                            ((Label)this.selectedlable[i]).Location = new Point(((PictureBox)this.selectedlable[i - 1]).Location.X +
                                ((PictureBox)this.selectedlable[i - 1]).Width, ((PictureBox)this.selectedlable[i - 1]).Location.Y);
                            // The black box is drawn at the new location with the same one-pixel
                            // margin, so the item still shows as selected.
                            ob.DrawRectangle(Pens.Black, ((Label)this.selectedlable[i]).Location.X - 1, ((Label)this.selectedlable[i]).Location.Y - 1, ((Label)this.selectedlable[i]).Width + 1, ((Label)this.selectedlable[i]).Height + 1);
                            // selectedlast follows the most recently placed item, so the picture
                            // step below starts from the right end of the row.
                            selectedlast = this.selectedlable[i];
                            continue;
                        }
                        else
                        {
                            // The previous item is a Label, so its Width and Location give the new
                            // position.
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((Label)this.selectedlable[i]).Location.X - 1, ((Label)this.selectedlable[i]).Location.Y - 1, ((Label)this.selectedlable[i]).Width + 1, ((Label)this.selectedlable[i]).Height + 1);
                            ((Label)this.selectedlable[i]).Location = new Point(((Label)this.selectedlable[i - 1]).Location.X + ((Label)this.selectedlable[i - 1]).Width, ((Label)this.selectedlable[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((Label)this.selectedlable[i]).Location.X - 1, ((Label)this.selectedlable[i]).Location.Y - 1, ((Label)this.selectedlable[i]).Width + 1, ((Label)this.selectedlable[i]).Height + 1);
                            // Updated on every pass, so after the loop selectedlast is the last
                            // item in selectedlable.
                            selectedlast = this.selectedlable[i];
                            continue;
                        }

                    }
                    // A DataGridView that follows a DataGridView. It is placed against the
                    // previous grid's right edge.
                    if (this.selectedlable[i] is DataGridView && (this.selectedlable[i - 1] is DataGridView || this.selectedlable[i - 1] is PictureBox))
                    {
                        if (i == 1 && this.selectedlable[0] is PictureBox)
                        {
                            // Same erase, move and redraw as for labels, but through DataGridView
                            // casts, since the item is a grid.
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((DataGridView)this.selectedlable[i]).Location.X - 1, ((DataGridView)this.selectedlable[i]).Location.Y - 1, ((DataGridView)this.selectedlable[i]).Width + 1, ((DataGridView)this.selectedlable[i]).Height + 1);
                            ((DataGridView)this.selectedlable[i]).Location = new Point(((PictureBox)this.selectedlable[i - 1]).Location.X +
                                ((PictureBox)this.selectedlable[i - 1]).Width, ((PictureBox)this.selectedlable[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)this.selectedlable[i]).Location.X - 1, ((DataGridView)this.selectedlable[i]).Location.Y - 1, ((DataGridView)this.selectedlable[i]).Width + 1, ((DataGridView)this.selectedlable[i]).Height + 1);
                            selectedlast = this.selectedlable[i];
                            continue;
                        }
                        else
                        {
                            // The previous item is read as a DataGridView, which is the type this
                            // block's condition matched.
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((DataGridView)this.selectedlable[i]).Location.X - 1, ((DataGridView)this.selectedlable[i]).Location.Y - 1, ((DataGridView)this.selectedlable[i]).Width + 1, ((DataGridView)this.selectedlable[i]).Height + 1);
                            ((DataGridView)this.selectedlable[i]).Location = new Point(((DataGridView)this.selectedlable[i - 1]).Location.X +
                                ((DataGridView)this.selectedlable[i - 1]).Width, ((DataGridView)this.selectedlable[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)this.selectedlable[i]).Location.X - 1, ((DataGridView)this.selectedlable[i]).Location.Y - 1, ((DataGridView)this.selectedlable[i]).Width + 1, ((DataGridView)this.selectedlable[i]).Height + 1);
                            selectedlast = this.selectedlable[i];
                            continue;
                        }
                    }
                    // A Label that follows a DataGridView. The grid's Width decides where the
                    // label starts.
                    if (this.selectedlable[i] is Label && (this.selectedlable[i - 1] is DataGridView || this.selectedlable[i - 1] is PictureBox))
                    {
                        if (i == 1 && this.selectedlable[0] is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((Label)this.selectedlable[i]).Location.X - 1, ((Label)this.selectedlable[i]).Location.Y - 1, ((Label)this.selectedlable[i]).Width + 1, ((Label)this.selectedlable[i]).Height + 1);
                            ((Label)this.selectedlable[i]).Location = new Point(((PictureBox)this.selectedlable[i - 1]).Location.X +
                                ((PictureBox)this.selectedlable[i - 1]).Width, ((PictureBox)this.selectedlable[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((Label)this.selectedlable[i]).Location.X - 1, ((Label)this.selectedlable[i]).Location.Y - 1, ((Label)this.selectedlable[i]).Width + 1, ((Label)this.selectedlable[i]).Height + 1);
                            selectedlast = this.selectedlable[i];
                            continue;
                        }
                        else
                        {
                            // The previous item is cast to DataGridView. The Label-after-Label
                            // case was already handled by the first block and left through
                            // continue.
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((Label)this.selectedlable[i]).Location.X - 1, ((Label)this.selectedlable[i]).Location.Y - 1, ((Label)this.selectedlable[i]).Width + 1, ((Label)this.selectedlable[i]).Height + 1);
                            ((Label)this.selectedlable[i]).Location = new Point(((DataGridView)this.selectedlable[i - 1]).Location.X + ((DataGridView)this.selectedlable[i - 1]).Width, ((DataGridView)this.selectedlable[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((Label)this.selectedlable[i]).Location.X - 1, ((Label)this.selectedlable[i]).Location.Y - 1, ((Label)this.selectedlable[i]).Width + 1, ((Label)this.selectedlable[i]).Height + 1);
                            selectedlast = this.selectedlable[i];
                            continue;
                        }


                    }
                    // A DataGridView that follows a Label. As the last block in the loop body, it
                    // needs no continue to skip anything.
                    if (this.selectedlable[i] is DataGridView && (this.selectedlable[i - 1] is Label || this.selectedlable[i - 1] is PictureBox))
                    {
                        if (i == 1 && this.selectedlable[0] is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((DataGridView)this.selectedlable[i]).Location.X - 1, ((DataGridView)this.selectedlable[i]).Location.Y - 1, ((DataGridView)this.selectedlable[i]).Width + 1, ((DataGridView)this.selectedlable[i]).Height + 1);
                            ((DataGridView)this.selectedlable[i]).Location = new Point(((PictureBox)this.selectedlable[i - 1]).Location.X +
                                ((PictureBox)this.selectedlable[i - 1]).Width, ((PictureBox)this.selectedlable[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)this.selectedlable[i]).Location.X - 1, ((DataGridView)this.selectedlable[i]).Location.Y - 1, ((DataGridView)this.selectedlable[i]).Width + 1, ((DataGridView)this.selectedlable[i]).Height + 1);
                            selectedlast = this.selectedlable[i];
                        }
                        else
                        {
                            // The previous Label's right edge and top become the grid's new
                            // location.
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((DataGridView)this.selectedlable[i]).Location.X - 1, ((DataGridView)this.selectedlable[i]).Location.Y - 1, ((DataGridView)this.selectedlable[i]).Width + 1, ((DataGridView)this.selectedlable[i]).Height + 1);
                            ((DataGridView)this.selectedlable[i]).Location = new Point(((Label)this.selectedlable[i - 1]).Location.X + ((Label)this.selectedlable[i - 1]).Width, ((Label)this.selectedlable[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)this.selectedlable[i]).Location.X - 1, ((DataGridView)this.selectedlable[i]).Location.Y - 1, ((DataGridView)this.selectedlable[i]).Width + 1, ((DataGridView)this.selectedlable[i]).Height + 1);
                            // Every branch of the loop sets selectedlast, so the pictures below
                            // are placed after whichever item ended the row.
                            selectedlast = this.selectedlable[i];
                        }

                    }
                }
                // Pictures continue the row only when the row so far ended on a label or grid.
                // With a single item in selectedlable, selectedlast is still the anchor, so this
                // test also passes.
                if (selectedlast is Label || selectedlast is DataGridView)
                {
                    if (selectedfirst is Label || selectedfirst is DataGridView)
                    {
                        // The loop starts at index 0 here. No picture is the anchor in this path,
                        // so every picture in selectedpic is moved.
                        for (int i = 0; i < this.selectedpic.Count; i++)
                        {
                            // The first picture attaches to selectedlast. Each later one attaches
                            // to the picture just before it.
                            if (i == 0)
                            {
                                // selectedlast can be a Label or a DataGridView. The DataGridView
                                // cast is tried first. If it throws, the catch block repeats the
                                // move with a Label cast. The erase box is painted before the cast
                                // either way, so painting it again in the catch block has the same
                                // effect.
                                try
                                {
                                    ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                                    ((PictureBox)this.selectedpic[i]).Location = new Point(((DataGridView)this.selectedlast).Location.X + ((DataGridView)this.selectedlast).Width, ((DataGridView)this.selectedlast).Location.Y);
                                    ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                                }
                                catch
                                {
                                    // Reached when selectedlast is not a DataGridView. The same
                                    // one-pixel erase box is painted, then the picture is moved.
                                    ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                                    ((PictureBox)this.selectedpic[i]).Location = new Point(((Label)this.selectedlast).Location.X + ((Label)this.selectedlast).Width, ((Label)this.selectedlast).Location.Y);
                                    ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                                }
                            }
                            else
                            {
                                // Later pictures chain off the previous picture. With widths of
                                // 80, a first picture at (150,20) puts the second at (230,20).
                                ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                                ((PictureBox)this.selectedpic[i]).Location = new Point(((PictureBox)this.selectedpic[i - 1]).Location.X + ((PictureBox)this.selectedpic[i - 1]).Width, ((PictureBox)this.selectedpic[i - 1]).Location.Y);
                                ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            }
                        }
                    }
                    else
                    {
                        // This loop starts at index 1, so selectedpic[0] stays where it is and the
                        // rest chain after it.
                        for (int i = 1; i < this.selectedpic.Count; i++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            ((PictureBox)this.selectedpic[i]).Location = new Point(((PictureBox)this.selectedpic[i - 1]).Location.X + ((PictureBox)this.selectedpic[i - 1]).Width, ((PictureBox)this.selectedpic[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                        }
                    }
                }

                // After layout, selectedfirst is taken out of the list for the other control kind.
                // It stays at the front of its own list.
                if (selectedfirst is PictureBox)
                {
                    selectedlable.Remove(selectedfirst);
                }

                if (selectedfirst is Label || selectedfirst is DataGridView)
                {
                    selectedpic.Remove(selectedfirst);
                }
            }
            else if (selectedfirst is PictureBox)
            {
                // The picture path. The anchor is moved to index 0 of selectedpic in the same way
                // as the label path does with selectedlable.
                if (selectedfirst != null)
                {
                    if (selectedfirst is PictureBox || selectedfirst is PictureBox)
                    {
                        // Removing before inserting keeps one copy of the anchor, now at the
                        // front.
                        selectedpic.Remove(selectedfirst);
                        selectedpic.Insert(0, selectedfirst);
                    }
                    else if (selectedfirst is PictureBox)
                    {
                        selectedpic.Remove(selectedfirst);
                        selectedpic.Insert(0, selectedfirst);
                    }
                }

                // Pictures are chained from index 0. A picture at (0,40) with width 80 puts the
                // next one at (80,40), and the one after that starts from the new right edge.
                // After the loop, selectedlast is the last picture moved, or the anchor.
                selectedlast = selectedfirst;
                // Each picture is handled by the first of the four blocks whose condition holds.
                // Each of those blocks ends in continue, so a picture is moved exactly once per
                // pass and the later blocks are not reached.
                for (int i = 1; i < this.selectedpic.Count; i++)
                {

                    if (this.selectedpic[i] is PictureBox && (this.selectedpic[i - 1] is PictureBox || this.selectedpic[i - 1] is PictureBox))
                    {
                        // Both sub-branches compute the same location: the previous picture's X
                        // plus its Width, at the previous picture's Y.
                        if (i == 1 && this.selectedpic[0] is PictureBox)
                        {
                            // The old outline is cleared in the panel colour before the picture
                            // moves, one pixel outside its bounds.
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            ((PictureBox)this.selectedpic[i]).Location = new Point(((PictureBox)this.selectedpic[i - 1]).Location.X + ((PictureBox)this.selectedpic[i - 1]).Width, ((PictureBox)this.selectedpic[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            // selectedlast records the picture just placed. After the loop, it is
                            // the last picture in the row, or the anchor if there is only one
                            // picture.
                            selectedlast = this.selectedpic[i];
                            continue;
                        }
                        else
                        {
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            ((PictureBox)this.selectedpic[i]).Location = new Point(((PictureBox)this.selectedpic[i - 1]).Location.X + ((PictureBox)this.selectedpic[i - 1]).Width, ((PictureBox)this.selectedpic[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            selectedlast = this.selectedpic[i];
                            continue;
                        }
                    }
                    if (this.selectedpic[i] is PictureBox && (this.selectedpic[i - 1] is PictureBox || this.selectedpic[i - 1] is PictureBox))
                    {
                        if (i == 1 && this.selectedpic[0] is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            ((PictureBox)this.selectedpic[i]).Location = new Point(((PictureBox)this.selectedpic[i - 1]).Location.X + ((PictureBox)this.selectedpic[i - 1]).Width, ((PictureBox)this.selectedpic[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            selectedlast = this.selectedpic[i];
                            continue;
                        }
                        else
                        {
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            ((PictureBox)this.selectedpic[i]).Location = new Point(((PictureBox)this.selectedpic[i - 1]).Location.X + ((PictureBox)this.selectedpic[i - 1]).Width, ((PictureBox)this.selectedpic[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            selectedlast = this.selectedpic[i];
                            continue;
                        }


                    }
                    if (this.selectedpic[i] is PictureBox && (this.selectedpic[i - 1] is PictureBox || this.selectedpic[i - 1] is PictureBox))
                    {
                        if (i == 1 && this.selectedpic[0] is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            ((PictureBox)this.selectedpic[i]).Location = new Point(((PictureBox)this.selectedpic[i - 1]).Location.X + ((PictureBox)this.selectedpic[i - 1]).Width, ((PictureBox)this.selectedpic[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            selectedlast = this.selectedpic[i];
                            continue;
                        }
                        else
                        {
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            ((PictureBox)this.selectedpic[i]).Location = new Point(((PictureBox)this.selectedpic[i - 1]).Location.X + ((PictureBox)this.selectedpic[i - 1]).Width, ((PictureBox)this.selectedpic[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            selectedlast = this.selectedpic[i];
                            continue;
                        }

                    }
                    if (this.selectedpic[i] is PictureBox && (this.selectedpic[i - 1] is PictureBox || this.selectedpic[i - 1] is PictureBox))
                    {
                        if (i == 1 && this.selectedpic[0] is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            ((PictureBox)this.selectedpic[i]).Location = new Point(((PictureBox)this.selectedpic[i - 1]).Location.X + ((PictureBox)this.selectedpic[i - 1]).Width, ((PictureBox)this.selectedpic[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            selectedlast = this.selectedpic[i];
                        }
                        else
                        {
                            ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            ((PictureBox)this.selectedpic[i]).Location = new Point(((PictureBox)this.selectedpic[i - 1]).Location.X + ((PictureBox)this.selectedpic[i - 1]).Width, ((PictureBox)this.selectedpic[i - 1]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)this.selectedpic[i]).Location.X - 1, ((PictureBox)this.selectedpic[i]).Location.Y - 1, ((PictureBox)this.selectedpic[i]).Width + 1, ((PictureBox)this.selectedpic[i]).Height + 1);
                            selectedlast = this.selectedpic[i];
                        }
                    }

                }
                // The labels and tables continue the same row after selectedlast.
                for (int i = 0; i < this.selectedlable.Count; i++)
                {
                    // The first label or grid attaches to selectedlast, and each later one to the
                    // item before it. If the last picture sits at (160,40) with width 80,
                    // selectedlable[0] goes to (240,40). Index 0 is not held in place here,
                    // because the anchor is in selectedpic.
                    Control prev = (Control)(i == 0 ? selectedlast : this.selectedlable[i - 1]);
                    // Casting to Control covers both Label and DataGridView through their shared
                    // Location, Width and Height. That lets one code path handle both kinds.
                    Control item = (Control)this.selectedlable[i];
                    // The same one-pixel erase box used elsewhere is painted in the panel colour
                    // before the move.
                    ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), item.Location.X - 1, item.Location.Y - 1, item.Width + 1, item.Height + 1);
                    item.Location = new Point(prev.Location.X + prev.Width, prev.Location.Y);
                    // The black selection outline is redrawn around the control at its new
                    // position.
                    ob.DrawRectangle(Pens.Black, item.Location.X - 1, item.Location.Y - 1, item.Width + 1, item.Height + 1);
                }
            }
        }

    }
}
