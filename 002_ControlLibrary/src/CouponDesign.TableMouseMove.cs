/*
 * Lets the user move and resize the selected labels, tables and pictures on DesAreaPanel by
 * dragging with the mouse. It also sizes the design area from the height and width boxes, starts
 * drags from the two lists, and opens and closes the dialog. While no button is down, hovering
 * over a selected table sets the form's Cursor. During a left-button drag, that cursor picks the
 * action: move, grow, or shift an edge. Each step offsets every control in selectedlable and
 * selectedpic by the pointer's change since PrevX/PrevY and redraws its outline through the shared
 * Graphics ob. ob must belong to DesAreaPanel, so it is created again after every resize of the
 * panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        private void table_MouseMove(object sender, MouseEventArgs e)
        {
            // inSelection becomes true only when the control under the pointer is itself in
            // selectedlable (compared by reference), so hover cursors appear only over selected
            // controls.
            bool inSelection = false;
            for (int index = 0; index < selectedlable.Count; ++index)
            {
                if (sender == selectedlable[index])
                {
                    inSelection = true;
                    break;
                }
            }

            // Hover phase: the cursor chosen here stays set once the button goes down, and the
            // drag branch below reads it to decide between moving and resizing.
            if (!mousedown)
            {
                if (inSelection && mouseselect)
                {
                    // The interior is everything more than 5 pixels inside each edge. For a width
                    // of 100, X from 6 to 94 shows the hand. A point inside the margin that
                    // matches none of the exact edge tests below keeps whatever cursor it already
                    // had.
                    if (e.X < ((DataGridView)sender).Width - 5 && e.X > 5 && e.Y < ((DataGridView)sender).Height - 5 && e.Y > 5)
                        Cursor = Cursors.Hand;
                    else if (e.X + 1 == ((DataGridView)sender).Width)
                    {
                        // The right edge matches only on the last pixel column, where e.X + 1
                        // equals Width, for example X 99 when the width is 100. Each resize cursor
                        // also sets mousemo.
                        Cursor = Cursors.SizeWE;
                        mousemo = true;
                    }
                    else if (e.X + 1 == 0 || e.X - 1 == 0)
                    {
                        // The left-edge test matches when e.X is 1 or -1.
                        Cursor = Cursors.SizeWE;
                        mousemo = true;
                    }
                    else if (e.Y + 1 == 0 || e.Y - 1 == 0)
                    {
                        // The top-edge test matches when e.Y is 1 or -1 and shows the vertical
                        // resize cursor.
                        Cursor = Cursors.SizeNS;
                        mousemo = true;
                    }
                    else if (((DataGridView)sender).Height == e.Y + 1)
                    {
                        // The bottom edge matches only on the last pixel row, e.Y == Height - 1.
                        Cursor = Cursors.SizeNS;
                        mousemo = true;
                    }
                }
            }

            // Drag phase: SizeWE and SizeNS resize one side, SizeNWSE grows both dimensions, and
            // any other cursor moves the whole selection. sender is cast to DataGridView
            // throughout, so its size is the reference for the half tests.
            if (e.Button == MouseButtons.Left && mousedown)
            {
                if (Cursor == Cursors.SizeWE)
                {
                    // Chooses which side to drag using integer division. For a width of 100, Width
                    // / 2 is 50, so e.X of 49 or more drags the right edge and anything smaller
                    // drags the left edge.
                    if (e.X + 1 >= ((DataGridView)sender).Width / 2)
                    {
                        // Right-edge drag: each selected control widens by e.X - PrevX. For
                        // example, PrevX 90 and e.X 95 add 5 pixels, and a move to the left
                        // shrinks the width by the same amount.
                        for (int index = 0; index < selectedlable.Count; ++index)
                        {
                            // Entries are first treated as DataGridView. When that cast throws,
                            // the catch repeats the same steps treating the entry as a Label.
                            try
                            {
                                // The rectangle at (X-1, Y-1) with size (Width+1, Height+1) lies
                                // one pixel outside the control. It is first drawn in the panel's
                                // back colour to erase the old outline, then drawn in black after
                                // the change. ob draws straight onto the panel, so a repaint can
                                // remove the outline.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                                ((DataGridView)selectedlable[index]).Width = ((DataGridView)selectedlable[index]).Width + (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                            }
                            catch
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                                ((Label)selectedlable[index]).Width = ((Label)selectedlable[index]).Width + (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                            }
                        }

                        // Selected pictures get the same change, but they are cast straight to
                        // PictureBox with no fallback.
                        for (int index = 0; index < selectedpic.Count; ++index)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                            ((PictureBox)selectedpic[index]).Width = ((PictureBox)selectedpic[index]).Width + (e.X - PrevX);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                        }

                        // The right edge moves without moving the control, so PrevX/PrevY must
                        // advance here or the next event would add the same delta again.
                        PrevX = e.X;
                        PrevY = e.Y;
                    }
                    else
                    {
                        // Left-edge drag: X shifts by the delta and the width shrinks by the same
                        // amount, so the right edge stays put. For example, PrevX 10 and e.X 7
                        // give a delta of -3: X drops by 3 and the width grows by 3. PrevX is not
                        // reassigned because the table under the pointer moves by the delta too,
                        // which brings the pointer's relative X back to PrevX.
                        for (int index = 0; index < selectedlable.Count; ++index)
                        {
                            try
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                                ((DataGridView)selectedlable[index]).Location = new Point(((DataGridView)selectedlable[index]).Location.X + (e.X - PrevX), ((DataGridView)selectedlable[index]).Location.Y);
                                ((DataGridView)selectedlable[index]).Width = ((DataGridView)selectedlable[index]).Width - (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                            }
                            catch
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                                ((Label)selectedlable[index]).Location = new Point(((Label)selectedlable[index]).Location.X + (e.X - PrevX), ((Label)selectedlable[index]).Location.Y);
                                ((Label)selectedlable[index]).Width = ((Label)selectedlable[index]).Width - (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                            }
                        }

                        for (int index = 0; index < selectedpic.Count; ++index)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                            ((PictureBox)selectedpic[index]).Location = new Point(((PictureBox)selectedpic[index]).Location.X + (e.X - PrevX), ((PictureBox)selectedpic[index]).Location.Y);
                            ((PictureBox)selectedpic[index]).Width = ((PictureBox)selectedpic[index]).Width - (e.X - PrevX);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                        }
                    }
                }
                else if (Cursor == Cursors.SizeNS)
                {
                    // Vertical counterpart of the half test. For a height of 60, e.Y of 29 or more
                    // drags the bottom edge.
                    if (e.Y + 1 >= ((DataGridView)sender).Height / 2)
                    {
                        // Bottom-edge drag: each height grows by e.Y - PrevY, and the top stays
                        // fixed.
                        for (int index = 0; index < selectedlable.Count; ++index)
                        {
                            try
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                                ((DataGridView)selectedlable[index]).Height = ((DataGridView)selectedlable[index]).Height + (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                            }
                            catch
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                                ((Label)selectedlable[index]).Height = ((Label)selectedlable[index]).Height + (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                            }
                        }

                        for (int index = 0; index < selectedpic.Count; ++index)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                            ((PictureBox)selectedpic[index]).Height = ((PictureBox)selectedpic[index]).Height + (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                        }

                        // The bottom edge moves without moving the control, so the previous point
                        // advances for the same reason as in the right-edge case.
                        PrevX = e.X;
                        PrevY = e.Y;
                    }
                    else
                    {
                        // Top-edge drag: Y shifts by the delta and the height shrinks to match, so
                        // the bottom edge stays fixed. PrevY is left alone because the table's own
                        // shift returns the pointer's relative Y to PrevY.
                        for (int index = 0; index < selectedlable.Count; ++index)
                        {
                            try
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                                ((DataGridView)selectedlable[index]).Location = new Point(((DataGridView)selectedlable[index]).Location.X, ((DataGridView)selectedlable[index]).Location.Y + (e.Y - PrevY));
                                ((DataGridView)selectedlable[index]).Height = ((DataGridView)selectedlable[index]).Height - (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                            }
                            catch
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                                ((Label)selectedlable[index]).Location = new Point(((Label)selectedlable[index]).Location.X, ((Label)selectedlable[index]).Location.Y + (e.Y - PrevY));
                                ((Label)selectedlable[index]).Height = ((Label)selectedlable[index]).Height - (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                            }
                        }

                        for (int index = 0; index < selectedpic.Count; ++index)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                            ((PictureBox)selectedpic[index]).Location = new Point(((PictureBox)selectedpic[index]).Location.X, ((PictureBox)selectedpic[index]).Location.Y + (e.Y - PrevY));
                            ((PictureBox)selectedpic[index]).Height = ((PictureBox)selectedpic[index]).Height - (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                        }
                    }
                }
                else if (Cursor == Cursors.SizeNWSE)
                {
                    // Diagonal resize: width and height grow by their own deltas while the
                    // top-left corner stays put, so PrevX and PrevY are updated afterwards.
                    for (int index = 0; index < selectedlable.Count; ++index)
                    {
                        try
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                            ((DataGridView)selectedlable[index]).Width = ((DataGridView)selectedlable[index]).Width + (e.X - PrevX);
                            ((DataGridView)selectedlable[index]).Height = ((DataGridView)selectedlable[index]).Height + (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                        }
                        catch
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                            ((Label)selectedlable[index]).Width = ((Label)selectedlable[index]).Width + (e.X - PrevX);
                            ((Label)selectedlable[index]).Height = ((Label)selectedlable[index]).Height + (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                        }
                    }

                    for (int index = 0; index < selectedpic.Count; ++index)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                        ((PictureBox)selectedpic[index]).Width = ((PictureBox)selectedpic[index]).Width + (e.X - PrevX);
                        ((PictureBox)selectedpic[index]).Height = ((PictureBox)selectedpic[index]).Height + (e.Y - PrevY);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                    }

                    PrevX = e.X;
                    PrevY = e.Y;
                }
                else
                {
                    // Move: every selected control is offset by (e.X - PrevX, e.Y - PrevY). For
                    // example, PrevX 20 and e.X 26 move everything 6 pixels right. The table under
                    // the pointer moves with the selection, so the pointer lands back at relative
                    // X 20, and PrevX can stay unchanged while the grab point stays under the
                    // cursor.
                    for (int index = 0; index < selectedlable.Count; ++index)
                    {
                        // This branch uses type tests instead of try/catch, so an entry that is
                        // neither a DataGridView nor a Label is skipped.
                        if (selectedlable[index] is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                            int newX = e.X - PrevX + ((DataGridView)selectedlable[index]).Location.X;
                            int newY = e.Y - PrevY + ((DataGridView)selectedlable[index]).Location.Y;
                            ((DataGridView)selectedlable[index]).Location = new Point(newX, newY);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[index]).Location.X - 1, ((DataGridView)selectedlable[index]).Location.Y - 1, ((DataGridView)selectedlable[index]).Width + 1, ((DataGridView)selectedlable[index]).Height + 1);
                            // The X, Y1, H and W boxes are filled from GetDataFromObject(sender),
                            // the table under the pointer, and this runs again for each moved
                            // table.
                            CouponD = GetDataFromObject(sender);
                            X.Text = CouponD.X.ToString();
                            Y1.Text = CouponD.Y.ToString();
                            H.Text = CouponD.H.ToString();
                            W.Text = CouponD.W.ToString();
                        }

                        if (selectedlable[index] is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                            int newX = e.X - PrevX + ((Label)selectedlable[index]).Location.X;
                            int newY = e.Y - PrevY + ((Label)selectedlable[index]).Location.Y;
                            ((Label)selectedlable[index]).Location = new Point(newX, newY);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[index]).Location.X - 1, ((Label)selectedlable[index]).Location.Y - 1, ((Label)selectedlable[index]).Width + 1, ((Label)selectedlable[index]).Height + 1);
                            // Same refresh after moving a label, and again the values come from
                            // sender, not from the label.
                            CouponD = GetDataFromObject(sender);
                            X.Text = CouponD.X.ToString();
                            Y1.Text = CouponD.Y.ToString();
                            H.Text = CouponD.H.ToString();
                            W.Text = CouponD.W.ToString();
                        }
                    }

                    // Pictures are moved by the same offset but do not refresh the coordinate
                    // boxes.
                    for (int index = 0; index < selectedpic.Count; ++index)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                        int newX = e.X - PrevX + ((PictureBox)selectedpic[index]).Location.X;
                        int newY = e.Y - PrevY + ((PictureBox)selectedpic[index]).Location.Y;
                        ((PictureBox)selectedpic[index]).Location = new Point(newX, newY);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[index]).Location.X - 1, ((PictureBox)selectedpic[index]).Location.Y - 1, ((PictureBox)selectedpic[index]).Width + 1, ((PictureBox)selectedpic[index]).Height + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Does a linear search of columns for the entry whose ch is the same header object as
        /// colh. Before returning that entry's cn, it copies the header's current Width into cn.W,
        /// so the caller gets the width as the user last sized it. Returns null when no entry
        /// matches.
        /// </summary>
        public DataAccess.CouponDataRow getcolnamefromcolheader(ColumnHeader colh)
        {
            // index counts along with the foreach, so columns[index] is the same entry as column.
            int index = 0;
            foreach (ColHeaderAndColdetails column in columns)
            {
                if (column.ch == colh)
                {
                    ((ColHeaderAndColdetails)columns[index]).cn.W = colh.Width;
                    column.cn.W = colh.Width;
                    return column.cn;
                }

                index++;
            }

            return null;
        }

        private void DesHeightBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key applies the typed height; every other key leaves the panel
            // unchanged.
            if (e.KeyCode != Keys.Return)
                return;
            try
            {
                // The box value is multiplied by g_PixleInmilimitr, and Convert.ToInt32 rounds the
                // product to the nearest integer, with halves going to the even number. For
                // example, a factor of 4 with "12.5" gives 50. Text that is not a number, or a
                // result outside the int range, goes to the catch.
                DesAreaPanel.Height = Convert.ToInt32(Convert.ToDouble(DesHeightBox.Text) * g_PixleInmilimitr);
            }
            catch
            {
                // On bad input the panel keeps its old height and the box is emptied, but the
                // sizing lines below still run.
                MessageBox.Show("Value is wrong");
                DesHeightBox.Text = "";
            }

            // The container sizes follow the design area. For example, a panel width of 300,
            // panel2 at X 10 and DesAreaPanel at X 5 give panel5 a width of 300 + 10 + 5 + 10 =
            // 325. panel6's height is the panel height plus panel2's Y offset.
            panel5.Width = DesAreaPanel.Width + panel2.Location.X + DesAreaPanel.Location.X + 10;
            panel6.Height = DesAreaPanel.Height + panel2.Location.Y;
            // ob is created again after the resize, so the outlines drawn in table_MouseMove use a
            // Graphics made for the panel at its current size.
            ob = DesAreaPanel.CreateGraphics();
        }


        private void DesWidthBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            try
            {
                // Width counterpart of the height conversion, using the same factor and the same
                // rounding.
                DesAreaPanel.Width = Convert.ToInt32(Convert.ToDouble(DesWidthBox.Text) * g_PixleInmilimitr);
            }
            catch
            {
                MessageBox.Show("Value is wrong");
                DesWidthBox.Text = "";
            }

            panel5.Width = DesAreaPanel.Width + panel2.Location.X + DesAreaPanel.Location.X + 10;
            panel6.Height = DesAreaPanel.Height + panel2.Location.Y;
            ob = DesAreaPanel.CreateGraphics();
        }

        private void listBox3_MouseDown(object sender, MouseEventArgs e)
        {
            // The three flags record which list started the drag. Only drug3 is set here, and the
            // other two are cleared.
            drug3 = true;
            drug = false;
            drug1 = false;
            // With an empty list the flag is still set, but no drag starts.
            if (listBox3.Items.Count == 0)
                return;
            // Passes the list control itself as the drag data. DoDragDrop does not return until
            // the drop finishes or is cancelled.
            DoDragDrop(sender, DragDropEffects.All);
        }


        private void listView2_MouseDown(object sender, MouseEventArgs e)
        {
            drug3 = false;
            drug = false;
            // Marks drug1 as the drag source. The early return below depends on listView3's item
            // count.
            drug1 = true;
            if (listView3.Items.Count == 0)
                return;
            DoDragDrop(sender, DragDropEffects.All);
        }


        private void listView2_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button clears every drag-source flag.
            drug3 = false;
            drug = false;
            drug1 = false;
        }

        private void listBox3_MouseUp(object sender, MouseEventArgs e)
        {
            // Same reset when the button is released over listBox3.
            drug3 = false;
            drug = false;
            drug1 = false;
        }

        private void listView2_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking a list empties both selections, so table drags afterwards move or resize
            // nothing until controls are selected again.
            selectedlable.Clear();
            selectedpic.Clear();
        }

        private void listBox3_MouseClick(object sender, MouseEventArgs e)
        {
            // Same reset of both selections for clicks on listBox3.
            selectedlable.Clear();
            selectedpic.Clear();
        }

        private void groupBox6_Enter(object sender, EventArgs e)
        {
        }

        private void tabPage3_Click(object sender, EventArgs e)
        {
        }

        private void button1_Click_2(object sender, EventArgs e)
        {
            // Close on a modal form takes effect only after this handler returns, so op is already
            // true when show's ShowDialog returns.
            Close();
            op = true;
        }

        public DataAccess.disghnclass show()
        {
            // Blocks until the dialog closes, then returns ob1. ob1 is null after button5_Click_1
            // has run.
            ShowDialog();
            return ob1;
        }

        private void button5_Click_1(object sender, EventArgs e)
        {
            // Cancel path: op becomes false and ob1 is cleared, so show returns null.
            Close();
            op = false;
            ob1 = null;
        }

        private void DesHeightBox_Leave(object sender, EventArgs e)
        {
            try
            {
                // Applies the same conversion as the Return key, but whenever focus leaves the
                // box, so the value takes effect even without pressing Return.
                DesAreaPanel.Height = Convert.ToInt32(Convert.ToDouble(DesHeightBox.Text) * g_PixleInmilimitr);
            }
            catch
            {
                MessageBox.Show("Value is wrong");
                DesHeightBox.Text = "";
            }

            panel5.Width = DesAreaPanel.Width + panel2.Location.X + DesAreaPanel.Location.X + 10;
            panel6.Height = DesAreaPanel.Height + panel2.Location.Y;
            ob = DesAreaPanel.CreateGraphics();
        }

        private void DesWidthBox_Leave(object sender, EventArgs e)
        {
            try
            {
                // Width counterpart of DesHeightBox_Leave, applied when focus leaves the width
                // box.
                DesAreaPanel.Width = Convert.ToInt32(Convert.ToDouble(DesWidthBox.Text) * g_PixleInmilimitr);
            }
            catch
            {
                MessageBox.Show("Value is wrong");
                DesWidthBox.Text = "";
            }

            panel5.Width = DesAreaPanel.Width + panel2.Location.X + DesAreaPanel.Location.X + 10;
            panel6.Height = DesAreaPanel.Height + panel2.Location.Y;
            // The Graphics is created again because DesAreaPanel may have a new size.
            ob = DesAreaPanel.CreateGraphics();
        }

        private void listBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
    }
}
