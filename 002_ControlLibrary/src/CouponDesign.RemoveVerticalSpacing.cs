/*
 * Lays out the selected design controls as one vertical column with no gaps, saves the design, and
 * redraws selection outlines. Selected labels and grids are held in selectedlable and pictures in
 * selectedpic. The type of selectedfirst decides which list forms the top of the column and which
 * element anchors it. selectedlast carries the bottom element from one loop to the next, so the
 * second group continues the column where the first ended. Every move erases the control's old
 * outline by drawing over it through ob in the design panel's back colour, sets Location, and
 * draws a black outline at the new bounds; the save handler picks a save routine by the button's
 * Tag and then writes a log entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Resources;
using DataAccess;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// Closes vertical gaps between the selected controls by changing only Location, never
        /// size. Each control that moves takes the X of the control above it, so the whole column
        /// shares the anchor's X, and its Y is the bottom edge (Y + Height) of that control. The
        /// order of the lists, after the first selection is brought to the front, sets the order of
        /// the column from top to bottom.
        /// </summary>
        private void removevirticalspacing_Click(object sender, EventArgs e)
        {
            // A Label or grid as the first selection puts text and grid elements in the stack
            // first, with pictures below them. Any other first selection, including null, goes to
            // the else branch, where pictures are stacked first, with text and grid elements below
            // them when a picture is the first selection.
            if ((selectedfirst is Label) || (selectedfirst is DataGridView))
            {
                if (selectedfirst != null)
                {
                    if ((selectedfirst is Label) || (selectedfirst is DataGridView))
                    {
                        // Remove then Insert makes the first selection index 0 of selectedlable
                        // without adding a second copy; if it was not in the list, Remove does
                        // nothing and Insert adds it.
                        selectedlable.Remove(selectedfirst);
                        selectedlable.Insert(0, selectedfirst);
                    }
                    else if (selectedfirst is PictureBox)
                    {
                        selectedpic.Remove(selectedfirst);
                        selectedpic.Insert(0, selectedfirst);
                    }
                }
                // Index 0 never moves and is the anchor for the stack. With fewer than two entries
                // nothing moves, and selectedlast stays on the anchor. Example:
                // predecessor at (10, 40) with Height 25 puts the next element at (10, 65).
                selectedlast = selectedfirst;
                // Elements are placed in list order, so element i-1 has already moved when element
                // i is placed, and the offsets add up: with the anchor at (10, 40) and height 25
                // and the next element of height 30, the third element lands at (10, 95).
                for (int i = 1; i < selectedlable.Count; i++)
                {
                    // The four blocks split the cases by the types of element i and element i-1,
                    // so each Label or DataGridView cast matches what the element really is; an
                    // element of any other type is not moved.
                    if (selectedlable[i] is Label)
                    {
                        if ((selectedlable[i - 1] is Label) || (selectedlable[i - 1] is PictureBox))
                        {
                            // Only when index 0 holds a PictureBox is the predecessor read as a
                            // picture; otherwise its position is read from it as a Label.
                            if (i == 1 && selectedlable[0] is PictureBox)
                            {
                                // Outline order matters: the erase draws in the panel's back
                                // colour over the old bounds before Location changes, and the
                                // black outline is drawn after it. The rectangle sits one pixel
                                // outside the control: a label at (10, 40) of size 100 by 25 gets
                                // an outline from x 9 to 110 and y 39 to 65.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedlable[i] as Label).Location.X - 1, (selectedlable[i] as Label).Location.Y - 1, (selectedlable[i] as Label).Width + 1, (selectedlable[i] as Label).Height + 1);
                                (selectedlable[i] as Label).Location = new Point((selectedlable[i - 1] as PictureBox).Location.X, (selectedlable[i - 1] as PictureBox).Location.Y + (selectedlable[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedlable[i] as Label).Location.X - 1, (selectedlable[i] as Label).Location.Y - 1, (selectedlable[i] as Label).Width + 1, (selectedlable[i] as Label).Height + 1);
                                // selectedlast follows each placed element, so when the loop ends
                                // it is the bottom of the label and grid column.
                                selectedlast = selectedlable[i];
                                // continue stops the later blocks from handling the same element
                                // again; with a PictureBox predecessor, the third block would also
                                // accept this Label.
                                continue;
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedlable[i] as Label).Location.X - 1, (selectedlable[i] as Label).Location.Y - 1, (selectedlable[i] as Label).Width + 1, (selectedlable[i] as Label).Height + 1);
                                (selectedlable[i] as Label).Location = new Point((selectedlable[i - 1] as Label).Location.X, (selectedlable[i - 1] as Label).Location.Y + (selectedlable[i - 1] as Label).Height);
                                ob.DrawRectangle(Pens.Black, (selectedlable[i] as Label).Location.X - 1, (selectedlable[i] as Label).Location.Y - 1, (selectedlable[i] as Label).Width + 1, (selectedlable[i] as Label).Height + 1);
                                selectedlast = selectedlable[i];
                                continue;
                            }
                        }
                    }
                    // A grid goes under a grid or picture that comes before it.
                    if (selectedlable[i] is DataGridView)
                    {
                        if ((selectedlable[i - 1] is DataGridView) || (selectedlable[i - 1] is PictureBox))
                        {
                            if (i == 1 && selectedlable[0] is PictureBox)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedlable[i] as DataGridView).Location.X - 1, (selectedlable[i] as DataGridView).Location.Y - 1, (selectedlable[i] as DataGridView).Width + 1, (selectedlable[i] as DataGridView).Height + 1);
                                (selectedlable[i] as DataGridView).Location = new Point((selectedlable[i - 1] as PictureBox).Location.X, (selectedlable[i - 1] as PictureBox).Location.Y + (selectedlable[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedlable[i] as DataGridView).Location.X - 1, (selectedlable[i] as DataGridView).Location.Y - 1, (selectedlable[i] as DataGridView).Width + 1, (selectedlable[i] as DataGridView).Height + 1);
                                selectedlast = selectedlable[i];
                                continue;
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedlable[i] as DataGridView).Location.X - 1, (selectedlable[i] as DataGridView).Location.Y - 1, (selectedlable[i] as DataGridView).Width + 1, (selectedlable[i] as DataGridView).Height + 1);
                                (selectedlable[i] as DataGridView).Location = new Point((selectedlable[i - 1] as DataGridView).Location.X, (selectedlable[i - 1] as DataGridView).Location.Y + (selectedlable[i - 1] as DataGridView).Height);
                                ob.DrawRectangle(Pens.Black, (selectedlable[i] as DataGridView).Location.X - 1, (selectedlable[i] as DataGridView).Location.Y - 1, (selectedlable[i] as DataGridView).Width + 1, (selectedlable[i] as DataGridView).Height + 1);
                                selectedlast = selectedlable[i];
                                continue;
                            }
                        }
                    }
                    // A Label whose predecessor is a grid is placed under that grid; a Label under
                    // a PictureBox was already handled by the first block, which continued.
                    if (selectedlable[i] is Label)
                    {
                        if ((selectedlable[i - 1] is DataGridView) || (selectedlable[i - 1] is PictureBox))
                        {
                            if (i == 1 && selectedlable[0] is PictureBox)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedlable[i] as Label).Location.X - 1, (selectedlable[i] as Label).Location.Y - 1, (selectedlable[i] as Label).Width + 1, (selectedlable[i] as Label).Height + 1);
                                (selectedlable[i] as Label).Location = new Point((selectedlable[i - 1] as PictureBox).Location.X, (selectedlable[i - 1] as PictureBox).Location.Y + (selectedlable[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedlable[i] as Label).Location.X - 1, (selectedlable[i] as Label).Location.Y - 1, (selectedlable[i] as Label).Width + 1, (selectedlable[i] as Label).Height + 1);
                                selectedlast = selectedlable[i];
                                continue;
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedlable[i] as Label).Location.X - 1, (selectedlable[i] as Label).Location.Y - 1, (selectedlable[i] as Label).Width + 1, (selectedlable[i] as Label).Height + 1);
                                (selectedlable[i] as Label).Location = new Point((selectedlable[i - 1] as DataGridView).Location.X, (selectedlable[i - 1] as DataGridView).Location.Y + (selectedlable[i - 1] as DataGridView).Height);
                                ob.DrawRectangle(Pens.Black, (selectedlable[i] as Label).Location.X - 1, (selectedlable[i] as Label).Location.Y - 1, (selectedlable[i] as Label).Width + 1, (selectedlable[i] as Label).Height + 1);
                                selectedlast = selectedlable[i];
                                continue;
                            }
                        }
                    }
                    // The last case, a grid under a Label; as the last block it needs no continue.
                    if (selectedlable[i] is DataGridView)
                    {
                        if ((selectedlable[i - 1] is Label) || (selectedlable[i - 1] is PictureBox))
                        {
                            if (i == 1 && selectedlable[0] is PictureBox)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedlable[i] as DataGridView).Location.X - 1, (selectedlable[i] as DataGridView).Location.Y - 1, (selectedlable[i] as DataGridView).Width + 1, (selectedlable[i] as DataGridView).Height + 1);
                                (selectedlable[i] as DataGridView).Location = new Point((selectedlable[i - 1] as PictureBox).Location.X, (selectedlable[i - 1] as PictureBox).Location.Y + (selectedlable[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedlable[i] as DataGridView).Location.X - 1, (selectedlable[i] as DataGridView).Location.Y - 1, (selectedlable[i] as DataGridView).Width + 1, (selectedlable[i] as DataGridView).Height + 1);
                                selectedlast = selectedlable[i];
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedlable[i] as DataGridView).Location.X - 1, (selectedlable[i] as DataGridView).Location.Y - 1, (selectedlable[i] as DataGridView).Width + 1, (selectedlable[i] as DataGridView).Height + 1);
                                (selectedlable[i] as DataGridView).Location = new Point((selectedlable[i - 1] as Label).Location.X, (selectedlable[i - 1] as Label).Location.Y + (selectedlable[i - 1] as Label).Height);
                                ob.DrawRectangle(Pens.Black, (selectedlable[i] as DataGridView).Location.X - 1, (selectedlable[i] as DataGridView).Location.Y - 1, (selectedlable[i] as DataGridView).Width + 1, (selectedlable[i] as DataGridView).Height + 1);
                                selectedlast = selectedlable[i];
                            }
                        }
                    }
                }
                // The pictures go below the text column, starting from selectedlast, which is
                // either the bottom element placed above or the anchor itself.
                if (selectedlast is Label || selectedlast is DataGridView)
                {
                    if ((selectedfirst is Label) || (selectedfirst is DataGridView))
                    {
                        // Pictures keep their selectedpic order: index 0 goes under selectedlast,
                        // and each later picture goes under the picture before it.
                        for (int k = 0; k < selectedpic.Count; k++)
                        {
                            if (k == 0)
                            {
                                // selectedlast may be a Label or a grid. When it is a Label, the
                                // DataGridView cast gives null and reading its Location throws, so
                                // the catch repeats the erase, move and outline, this time reading
                                // it as a Label.
                                try
                                {
                                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[k] as PictureBox).Location.X - 1, (selectedpic[k] as PictureBox).Location.Y - 1, (selectedpic[k] as PictureBox).Width + 1, (selectedpic[k] as PictureBox).Height + 1);
                                    (selectedpic[k] as PictureBox).Location = new Point((selectedlast as DataGridView).Location.X, (selectedlast as DataGridView).Location.Y + (selectedlast as DataGridView).Height);
                                    ob.DrawRectangle(Pens.Black, (selectedpic[k] as PictureBox).Location.X - 1, (selectedpic[k] as PictureBox).Location.Y - 1, (selectedpic[k] as PictureBox).Width + 1, (selectedpic[k] as PictureBox).Height + 1);
                                }
                                catch
                                {
                                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[k] as PictureBox).Location.X - 1, (selectedpic[k] as PictureBox).Location.Y - 1, (selectedpic[k] as PictureBox).Width + 1, (selectedpic[k] as PictureBox).Height + 1);
                                    (selectedpic[k] as PictureBox).Location = new Point((selectedlast as Label).Location.X, (selectedlast as Label).Location.Y + (selectedlast as Label).Height);
                                    ob.DrawRectangle(Pens.Black, (selectedpic[k] as PictureBox).Location.X - 1, (selectedpic[k] as PictureBox).Location.Y - 1, (selectedpic[k] as PictureBox).Width + 1, (selectedpic[k] as PictureBox).Height + 1);
                                }
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[k] as PictureBox).Location.X - 1, (selectedpic[k] as PictureBox).Location.Y - 1, (selectedpic[k] as PictureBox).Width + 1, (selectedpic[k] as PictureBox).Height + 1);
                                (selectedpic[k] as PictureBox).Location = new Point((selectedpic[k - 1] as PictureBox).Location.X, (selectedpic[k - 1] as PictureBox).Location.Y + (selectedpic[k - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedpic[k] as PictureBox).Location.X - 1, (selectedpic[k] as PictureBox).Location.Y - 1, (selectedpic[k] as PictureBox).Width + 1, (selectedpic[k] as PictureBox).Height + 1);
                            }
                        }

                    }
                    else
                    {
                        // Here the first picture keeps its position and the other pictures stack
                        // under it.
                        for (int k = 1; k < selectedpic.Count; k++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[k] as PictureBox).Location.X - 1, (selectedpic[k] as PictureBox).Location.Y - 1, (selectedpic[k] as PictureBox).Width + 1, (selectedpic[k] as PictureBox).Height + 1);
                            (selectedpic[k] as PictureBox).Location = new Point((selectedpic[k - 1] as PictureBox).Location.X, (selectedpic[k - 1] as PictureBox).Location.Y + (selectedpic[k - 1] as PictureBox).Height);
                            ob.DrawRectangle(Pens.Black, (selectedpic[k] as PictureBox).Location.X - 1, (selectedpic[k] as PictureBox).Location.Y - 1, (selectedpic[k] as PictureBox).Width + 1, (selectedpic[k] as PictureBox).Height + 1);
                        }

                    }
                }
                if (selectedfirst is PictureBox)
                {
                    selectedlable.Remove(selectedfirst);
                }
                // Removes the first selection from selectedpic in case it was also held there, so
                // after the layout it is only in selectedlable.
                if ((selectedfirst is Label) || (selectedfirst is DataGridView))
                {
                    selectedpic.Remove(selectedfirst);
                }
            }
            else
            {
                // A PictureBox first selection is moved to the front of selectedpic and becomes
                // the anchor, and labels and grids stack below the pictures. With a null first
                // selection, pictures stack in their current list order and labels and grids are
                // not touched.
                if (selectedfirst != null)
                {
                    // Remove before Insert keeps the picture from appearing twice in selectedpic.
                    if (selectedfirst is PictureBox || selectedfirst is PictureBox)
                    {
                        selectedpic.Remove(selectedfirst);
                        selectedpic.Insert(0, selectedfirst);
                    }
                    else if (selectedfirst is PictureBox)
                    {
                        selectedpic.Remove(selectedfirst);
                        selectedpic.Insert(0, selectedfirst);
                    }
                }
                selectedlast = selectedfirst;
                // Pictures after index 0 are placed under the one before them, and index 0 does
                // not move. A picture at (20, 100) with height 50, followed by pictures of heights
                // 40 and 30, puts the second at (20, 150) and the third at (20, 190).
                for (int i = 1; i < selectedpic.Count; i++)
                {
                    // Both sub-cases compute the same position from the previous picture.
                    // selectedlast follows the most recently placed picture, so the label loop
                    // below knows where the pictures end.
                    if (selectedpic[i] is PictureBox)
                    {
                        if ((selectedpic[i - 1] is PictureBox) || (selectedpic[i - 1] is PictureBox))
                        {
                            if (i == 1 && selectedpic[0] is PictureBox)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                (selectedpic[i] as PictureBox).Location = new Point((selectedpic[i - 1] as PictureBox).Location.X, (selectedpic[i - 1] as PictureBox).Location.Y + (selectedpic[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                selectedlast = selectedpic[i];
                                continue;
                            }
                            else
                            {

                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                (selectedpic[i] as PictureBox).Location = new Point((selectedpic[i - 1] as PictureBox).Location.X, (selectedpic[i - 1] as PictureBox).Location.Y + (selectedpic[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                selectedlast = selectedpic[i];
                                continue;
                            }
                        }
                    }
                    if (selectedpic[i] is PictureBox)
                    {
                        if ((selectedpic[i - 1] is PictureBox) || (selectedpic[i - 1] is PictureBox))
                        {
                            if (i == 1 && selectedpic[0] is PictureBox)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                (selectedpic[i] as PictureBox).Location = new Point((selectedpic[i - 1] as PictureBox).Location.X, (selectedpic[i - 1] as PictureBox).Location.Y + (selectedpic[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                selectedlast = selectedpic[i];
                                continue;
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                (selectedpic[i] as PictureBox).Location = new Point((selectedpic[i - 1] as PictureBox).Location.X, (selectedpic[i - 1] as PictureBox).Location.Y + (selectedpic[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                selectedlast = selectedpic[i];
                                continue;
                            }
                        }
                    }
                    if (selectedpic[i] is PictureBox)
                    {
                        if ((selectedpic[i - 1] is PictureBox) || (selectedpic[i - 1] is PictureBox))
                        {
                            if (i == 1 && selectedpic[0] is PictureBox)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                (selectedpic[i] as PictureBox).Location = new Point((selectedpic[i - 1] as PictureBox).Location.X, (selectedpic[i - 1] as PictureBox).Location.Y + (selectedpic[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                selectedlast = selectedpic[i];
                                continue;
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                (selectedpic[i] as PictureBox).Location = new Point((selectedpic[i - 1] as PictureBox).Location.X, (selectedpic[i - 1] as PictureBox).Location.Y + (selectedpic[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                selectedlast = selectedpic[i];
                                continue;
                            }
                        }
                    }
                    if (selectedpic[i] is PictureBox)
                    {
                        if ((selectedpic[i - 1] is PictureBox) || (selectedpic[i - 1] is PictureBox))
                        {
                            if (i == 1 && selectedpic[0] is PictureBox)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                (selectedpic[i] as PictureBox).Location = new Point((selectedpic[i - 1] as PictureBox).Location.X, (selectedpic[i - 1] as PictureBox).Location.Y + (selectedpic[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                selectedlast = selectedpic[i];
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                (selectedpic[i] as PictureBox).Location = new Point((selectedpic[i - 1] as PictureBox).Location.X, (selectedpic[i - 1] as PictureBox).Location.Y + (selectedpic[i - 1] as PictureBox).Height);
                                ob.DrawRectangle(Pens.Black, (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
                                selectedlast = selectedpic[i];
                            }
                        }
                    }
                }
                // Labels and grids go under the lowest picture, each under the one before it.
                for (int i = 0; selectedfirst is PictureBox && i < selectedlable.Count; i++)
                {
                    // For i == 0, prev is selectedlast: the bottom picture, or the first selection
                    // itself when no other picture moved. Later items take the label or grid
                    // before them, so unlike the first branch, index 0 of selectedlable also moves
                    // here.
                    Control prev = (Control)(i == 0 ? selectedlast : selectedlable[i - 1]);
                    // Casting to Control reads Location, Width and Height in the same way for
                    // labels and grids, so one loop body serves both types without a try and
                    // catch.
                    Control item = (Control)selectedlable[i];
                    // The erase must use the bounds from before the move, because it paints over
                    // the outline still drawn there.
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), item.Location.X - 1, item.Location.Y - 1, item.Width + 1, item.Height + 1);
                    // If the lowest picture ends at Y 190 with X 20, the first label goes to (20,
                    // 190), and a label of height 25 puts the next item at (20, 215).
                    item.Location = new Point(prev.Location.X, prev.Location.Y + prev.Height);
                    ob.DrawRectangle(Pens.Black, item.Location.X - 1, item.Location.Y - 1, item.Width + 1, item.Height + 1);
                }
            }
        }

        /// <summary>
        /// Saves with SaveDes when the button's Tag reads "Ok" and with SaveAs otherwise.
        /// Convert.ToString turns a null Tag into an empty string, so an unset Tag also goes to
        /// SaveAs.
        /// </summary>
        private void savea_Click(object sender, EventArgs e)
        {
            // designguid takes reportGuid's value before either save routine runs.
            designguid = reportGuid;
            if (Convert.ToString(savea.Tag) == "Ok")
            {
                SaveDes();
            }
            else
            {
                SaveAs();
            }
            // The log entry is written after whichever save ran and uses an empty Guid. If the
            // save throws, this line is not reached.
            LogFileData.Registration(Guid.Empty, LogFileData.Operations.Insert, 71, GetString("CouponDesign"));
        }

        /// <summary>
        /// Redraws the outlines of the selected controls where they are. Each one is erased in the
        /// panel's back colour and drawn black again at the same bounds, and no Location changes.
        /// </summary>
        private void AlignLeft_MouseUp(object sender, MouseEventArgs e)
        {
            // The bound Count - 1 leaves out the last entry of the list. For an empty list the
            // bound is -1, so the loop does not run.
            for (int i = 0; i < selectedlable.Count - 1; i++)
            {
                // For a grid entry the Label cast gives null and reading Location throws, so the
                // catch redraws the entry as a DataGridView.
                try
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedlable[i] as Label).Location.X - 1, (selectedlable[i] as Label).Location.Y - 1, (selectedlable[i] as Label).Width + 1, (selectedlable[i] as Label).Height + 1);

                    ob.DrawRectangle(Pens.Black, (selectedlable[i] as Label).Location.X - 1, (selectedlable[i] as Label).Location.Y - 1, (selectedlable[i] as Label).Width + 1, (selectedlable[i] as Label).Height + 1);

                }
                catch
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedlable[i] as DataGridView).Location.X - 1, (selectedlable[i] as DataGridView).Location.Y - 1, (selectedlable[i] as DataGridView).Width + 1, (selectedlable[i] as DataGridView).Height + 1);

                    ob.DrawRectangle(Pens.Black, (selectedlable[i] as DataGridView).Location.X - 1, (selectedlable[i] as DataGridView).Location.Y - 1, (selectedlable[i] as DataGridView).Width + 1, (selectedlable[i] as DataGridView).Height + 1);

                }
            }
            // Pictures are redrawn the same way and with the same Count - 1 bound, so the last
            // picture in selectedpic is left out.
            for (int i = 0; i < selectedpic.Count - 1; i++)
            {
                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);

                ob.DrawRectangle(Pens.Black, (selectedpic[i] as PictureBox).Location.X - 1, (selectedpic[i] as PictureBox).Location.Y - 1, (selectedpic[i] as PictureBox).Width + 1, (selectedpic[i] as PictureBox).Height + 1);
            }
        }
    }
}
