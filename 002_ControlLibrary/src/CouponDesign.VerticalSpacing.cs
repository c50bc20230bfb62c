/*
 * Shifts the selected design controls vertically by staggered amounts while one anchor control
 * stays put: one handler moves the others down and the other moves them up. Both handlers first
 * move the anchor (selectedfirst) to the front of the selection list that holds it. Labels and
 * grids are in selectedlable and pictures are in selectedpic. They then walk selectedlable and
 * then selectedpic with one shared offset that starts at 10 and grows by 10 per moved control, so
 * the pictures continue the sequence after the labels. Each move erases the old outline in the
 * panel's background colour through ob and draws a black outline at the new place.
 */
namespace ControlLibrary
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// Moves each non-anchor selected control down. With label anchor A, labels [A, B, C] and
        /// picture P, B moves 10 pixels, C 20 and P 30, so each later entry moves 10 more than the
        /// one before it.
        /// </summary>
        private void Increaseverticalspacing_Click(object sender, EventArgs e)
        {
            // With no anchor nothing is reordered, yet the loops below still leave the first label
            // in place and move every picture.
            if (selectedfirst != null)
            {
                // Putting the anchor at index 0 lets the label loop skip it by comparing against
                // element 0 and lets the picture loop skip it by starting at 1.
                if (selectedfirst is System.Windows.Forms.Label || selectedfirst is System.Windows.Forms.DataGridView)
                {
                    selectedlable.Remove(selectedfirst);
                    selectedlable.Insert(0, selectedfirst);
                }
                else if (selectedfirst is System.Windows.Forms.PictureBox)
                {
                    selectedpic.Remove(selectedfirst);
                    selectedpic.Insert(0, selectedfirst);
                }
            }
            // Running offset shared by both loops. It only grows when a control is actually moved,
            // so a skipped anchor uses up no step.
            int i = 10;
            for (int j = 0; j < selectedlable.Count; j++)
            {
                // Each entry is cast to Label first, and a DataGridView makes that cast throw. The
                // catch then repeats the same move with a DataGridView cast. The cast fails inside
                // the first DrawRectangle's arguments, so for a grid nothing has been drawn or
                // moved before the catch runs.
                try
                {
                    // This compares references, so only the element at index 0 is skipped, unless a
                    // picture is the anchor.
                    if (selectedlable[j] != selectedlable[0] || selectedfirst is System.Windows.Forms.PictureBox)
                    {
                        // The outline sits one pixel outside the control on each side. Drawing it
                        // in the panel's BackColor wipes the old outline before the control moves.
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)selectedlable[j]).Location.X - 1, ((System.Windows.Forms.Label)selectedlable[j]).Location.Y - 1, ((System.Windows.Forms.Label)selectedlable[j]).Width + 1, ((System.Windows.Forms.Label)selectedlable[j]).Height + 1);
                        ((System.Windows.Forms.Label)selectedlable[j]).Location = new Point(((System.Windows.Forms.Label)selectedlable[j]).Location.X, ((System.Windows.Forms.Label)selectedlable[j]).Location.Y + i);
                        ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.Label)selectedlable[j]).Location.X - 1, ((System.Windows.Forms.Label)selectedlable[j]).Location.Y - 1, ((System.Windows.Forms.Label)selectedlable[j]).Width + 1, ((System.Windows.Forms.Label)selectedlable[j]).Height + 1);
                        // The offset grows only after a move, so the next moved control goes 10
                        // pixels further than this one.
                        i += 10;
                    }
                }
                catch
                {
                    // Same anchor test as the try branch, so grids are skipped or moved by exactly
                    // the rule labels follow.
                    if (selectedlable[j] != selectedlable[0] || selectedfirst is System.Windows.Forms.PictureBox)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[j]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Height + 1);
                        ((System.Windows.Forms.DataGridView)selectedlable[j]).Location = new Point(((System.Windows.Forms.DataGridView)selectedlable[j]).Location.X, ((System.Windows.Forms.DataGridView)selectedlable[j]).Location.Y + i);
                        ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)selectedlable[j]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Height + 1);
                        i += 10;
                    }
                }
            }
            // When the anchor is a picture it sits at index 0 and is skipped by starting at 1.
            // Otherwise every picture moves, starting from the offset the label loop left in i.
            for (int k = (selectedfirst is System.Windows.Forms.PictureBox) ? 1 : 0; k < selectedpic.Count; k++)
            {
                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)selectedpic[k]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Height + 1);
                ((System.Windows.Forms.PictureBox)selectedpic[k]).Location = new Point(((System.Windows.Forms.PictureBox)selectedpic[k]).Location.X, ((System.Windows.Forms.PictureBox)selectedpic[k]).Location.Y + i);
                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)selectedpic[k]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Height + 1);
                i += 10;
            }
        }

        /// <summary>
        /// Mirrors Increaseverticalspacing_Click but subtracts the offset, moving entries up. With
        /// label anchor A and labels [A, B, C], B moves up 10 pixels and C up 20.
        /// </summary>
        private void decreasevirticalspacing_Click(object sender, EventArgs e)
        {
            if (selectedfirst != null)
            {
                if (selectedfirst is System.Windows.Forms.Label || selectedfirst is System.Windows.Forms.DataGridView)
                {
                    selectedlable.Remove(selectedfirst);
                    selectedlable.Insert(0, selectedfirst);
                }
                else if (selectedfirst is System.Windows.Forms.PictureBox)
                {
                    selectedpic.Remove(selectedfirst);
                    selectedpic.Insert(0, selectedfirst);
                }
            }
            // Restarts at 10 on every click, so each repeated click moves the same controls by the
            // same staggered amounts again.
            int i = 10;
            for (int j = 0; j < selectedlable.Count; j++)
            {
                try
                {
                    if (selectedlable[j] != selectedlable[0] || selectedfirst is System.Windows.Forms.PictureBox)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)selectedlable[j]).Location.X - 1, ((System.Windows.Forms.Label)selectedlable[j]).Location.Y - 1, ((System.Windows.Forms.Label)selectedlable[j]).Width + 1, ((System.Windows.Forms.Label)selectedlable[j]).Height + 1);
                        ((System.Windows.Forms.Label)selectedlable[j]).Location = new Point(((System.Windows.Forms.Label)selectedlable[j]).Location.X, ((System.Windows.Forms.Label)selectedlable[j]).Location.Y - i);
                        ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.Label)selectedlable[j]).Location.X - 1, ((System.Windows.Forms.Label)selectedlable[j]).Location.Y - 1, ((System.Windows.Forms.Label)selectedlable[j]).Width + 1, ((System.Windows.Forms.Label)selectedlable[j]).Height + 1);
                        i += 10;
                    }
                }
                catch
                {
                    // Grid fallback with the same anchor test. Its Y subtraction matches the label
                    // branch above.
                    if (selectedlable[j] != selectedlable[0] || selectedfirst is System.Windows.Forms.PictureBox)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)selectedlable[j]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Height + 1);
                        ((System.Windows.Forms.DataGridView)selectedlable[j]).Location = new Point(((System.Windows.Forms.DataGridView)selectedlable[j]).Location.X, ((System.Windows.Forms.DataGridView)selectedlable[j]).Location.Y - i);
                        ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)selectedlable[j]).Location.X - 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Location.Y - 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Width + 1, ((System.Windows.Forms.DataGridView)selectedlable[j]).Height + 1);
                        i += 10;
                    }
                }
            }
            // This picture pass continues the offset from the label pass, so every picture moves
            // up further than any moved label.
            for (int k = (selectedfirst is System.Windows.Forms.PictureBox) ? 1 : 0; k < selectedpic.Count; k++)
            {
                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)selectedpic[k]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Height + 1);
                ((System.Windows.Forms.PictureBox)selectedpic[k]).Location = new Point(((System.Windows.Forms.PictureBox)selectedpic[k]).Location.X, ((System.Windows.Forms.PictureBox)selectedpic[k]).Location.Y - i);
                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)selectedpic[k]).Location.X - 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Location.Y - 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Width + 1, ((System.Windows.Forms.PictureBox)selectedpic[k]).Height + 1);
                i += 10;
            }
        }
    }
}
