/*
 * Lets the user drag and resize controls with the mouse on the design panel, and clear the
 * selection with a click on the panel. While no button is held, a move over a selected picture box
 * sets the form cursor from where the pointer sits: the middle, or a thin band at one of the
 * edges. While a button is held, that cursor decides the action. Every control in selectedpic and
 * selectedlable is moved, resized on one edge or resized toward the lower right, using the
 * pointer's travel since PrevX/PrevY. Each change paints over the old frame with the panel's back
 * color and draws a black frame around the new bounds. A click on the panel either passes a
 * DataGridView under the pointer to table_Click, or clears both selection lists, their frames and
 * the property fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;
using System.Data.SqlClient;


namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// Mouse-move handler for a picture box, which it casts sender to throughout. It does two
        /// separate things, chosen by mousedown: while the button is up it picks a cursor, and
        /// while the button is held it uses the cursor picked earlier to drag. The hover step
        /// therefore has to run before a drag for the drag to know whether it is a move or a
        /// resize.
        /// </summary>
        private void Pic_MouseMove(object sender, MouseEventArgs e)
        {
            // Cursor changes happen only when the control under the pointer is itself selected, so
            // unselected boxes never show resize cursors.
            bool inSelection = false;

            // This is a linear reference-equality search through selectedpic; it stops at the
            // first match.
            for (int x1 = 0; x1 < selectedpic.Count; x1++)
            {
                if (sender == selectedpic[x1])
                {
                    inSelection = true;
                    break;
                }
            }

            if (!mousedown)
            {

                // mouseselect must also be set, so hovering changes the cursor only while
                // selection mode is on.
                if (inSelection && mouseselect)
                {
                    // The pointer is in the interior when it is more than 5 px inside all four
                    // edges. For a 100 by 50 box, that means X from 6 to 94 and Y from 6 to 44.
                    // The interior means "move", shown with the Hand cursor.
                    if ((e.X < ((System.Windows.Forms.PictureBox)(sender)).Width - 5 && e.X > 5) && ((e.Y < ((System.Windows.Forms.PictureBox)(sender)).Height - 5) && ((e.Y > 5))))
                    {

                        // The Hand cursor is not one of the three resize cursors tested below, so
                        // a drag that starts with it falls into the move branch.
                        this.Cursor = System.Windows.Forms.Cursors.Hand;
                    }
                    else if (e.X + 3 == ((System.Windows.Forms.PictureBox)(sender)).Width)
                    {
                        // The right edge matches only where e.X + 3 equals Width exactly. With
                        // Width 100, only X = 97 gives SizeWE. Any other X in the border band
                        // leaves the cursor as it was.
                        this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                        mousemo = true;
                    }
                    else if (e.X + 1 == 0 || e.X - 1 == 0)
                    {
                        // The left edge matches only at X = 1 or X = -1. X = 0 and X = 2 through 5
                        // do not match.
                        this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                        mousemo = true;
                    }
                    else if (e.Y + 1 == 0 || e.Y - 1 == 0)
                    {
                        // The top edge matches only at Y = 1 or Y = -1, the same rule as the left
                        // edge.
                        this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                        mousemo = true;
                    }
                    else if (((System.Windows.Forms.PictureBox)(sender)).Height == e.Y + 3)
                    {
                        // The bottom edge matches where Height equals e.Y + 3. With Height 50,
                        // that is Y = 47.
                        this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                        mousemo = true;
                    }

                }

            }

            // Drag phase. The delta (e.X - PrevX, e.Y - PrevY) is applied to every selected
            // control, not only to sender, so a multi-selection moves or resizes as a group.
            if (mousedown)
            {
                // A horizontal resize. Which edge moves is chosen by the side of sender the
                // pointer is on, not by which edge set the cursor.
                if (this.Cursor == System.Windows.Forms.Cursors.SizeWE)
                {
                    // Width / 2 uses integer division. With Width 100, e.X + 1 < 50 holds for e.X
                    // up to 48, so the pointer counts as being on the left half.
                    if (e.X + 1 < ((System.Windows.Forms.PictureBox)(sender)).Width / 2)
                    {
                        // Left-edge resize keeps the right edge still. The control shifts by the
                        // delta and loses the same amount of width. Example: Location.X 20, Width
                        // 100, PrevX 5, e.X 2 gives a delta of -3, so Location.X becomes 17 and
                        // Width 103. The right edge stays at 120.
                        for (int x1 = 0; x1 < selectedpic.Count; x1++)
                        {
                            // Drawing the old frame in DesAreaPanel's back color covers it. The
                            // rectangle starts 1 px up and left and is 1 px larger, so it lies
                            // just outside the control's bounds.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                            ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location = new Point(((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X + (e.X - PrevX), ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y);
                            ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width = ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width - (e.X - PrevX);
                            // The new frame is drawn only after Location and Width are set, so it
                            // matches the updated bounds.
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                        }
                        // selectedlable holds labels and grids. Both get the same left-edge
                        // shift-and-shrink as the picture boxes.
                        for (int x1 = 0; x1 < selectedlable.Count; x1++)
                        {
                            // Anything in selectedlable that is not a Label is cast to
                            // DataGridView. The cast throws for any other control type.
                            if (selectedlable[x1] is System.Windows.Forms.Label)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);
                                ((System.Windows.Forms.Label)(selectedlable[x1])).Location = new Point(((System.Windows.Forms.Label)(selectedlable[x1])).Location.X + (e.X - PrevX), ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y);
                                ((System.Windows.Forms.Label)(selectedlable[x1])).Width = ((System.Windows.Forms.Label)(selectedlable[x1])).Width - (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);
                            }
                            else
                            {
                                // This is the same shift-and-shrink as the Label branch, applied
                                // through the DataGridView cast.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);
                                ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location = new Point(((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X + (e.X - PrevX), ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y);
                                ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width = ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width - (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);
                            }
                        }

                    }
                    else
                    {
                        // Right-edge resize keeps Location and only adds the delta to Width. With
                        // PrevX 90 and e.X 97, Width grows by 7.
                        for (int x1 = 0; x1 < selectedpic.Count; x1++)
                        {
                            // Only Width changes here, so the old and new frames share their
                            // top-left corner.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                            ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width = ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + (e.X - PrevX);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);

                        }
                        // Labels and grids in the selection widen by the same delta as the picture
                        // boxes.
                        for (int x1 = 0; x1 < selectedlable.Count; x1++)
                        {
                            if (selectedlable[x1] is System.Windows.Forms.Label)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);
                                ((System.Windows.Forms.Label)(selectedlable[x1])).Width = ((System.Windows.Forms.Label)(selectedlable[x1])).Width + (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);

                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);
                                ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width = ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + (e.X - PrevX);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);
                            }
                        }
                        // PrevX/PrevY are moved up to the pointer because sender does not move on
                        // a right-edge resize. Without this, the delta since the grab point would
                        // be added again on every event. The left-edge branch leaves them at the
                        // grab point.
                        PrevX = e.X;
                        PrevY = e.Y;
                    }
                }
                else if (this.Cursor == System.Windows.Forms.Cursors.SizeNS)
                {

                    // The same half split as the horizontal case, but on Y against Height / 2.
                    // With Height 50, the pointer is in the top half for e.Y up to 23.
                    if (e.Y + 1 < ((System.Windows.Forms.PictureBox)(sender)).Height / 2)
                    {
                        // Top-edge resize keeps the bottom edge still. Location.Y moves by the
                        // delta and Height shrinks by it. Example: Location.Y 40, Height 60, delta
                        // -4 gives Y 36 and Height 64, with the bottom still at 100.
                        for (int x1 = 0; x1 < selectedpic.Count; x1++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                            ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location = new Point(((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y + (e.Y - PrevY));
                            ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height = ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height - (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);

                        }
                        // Labels and grids receive the same top-edge adjustment as the picture
                        // boxes.
                        for (int x1 = 0; x1 < selectedlable.Count; x1++)
                        {
                            // As in the width case, a non-Label entry is handled as a
                            // DataGridView.
                            if (selectedlable[x1] is System.Windows.Forms.Label)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);
                                ((System.Windows.Forms.Label)(selectedlable[x1])).Location = new Point(((System.Windows.Forms.Label)(selectedlable[x1])).Location.X, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y + (e.Y - PrevY));
                                ((System.Windows.Forms.Label)(selectedlable[x1])).Height = ((System.Windows.Forms.Label)(selectedlable[x1])).Height - (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);
                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);
                                ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location = new Point(((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y + (e.Y - PrevY));
                                ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height = ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height - (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);
                            }
                        }

                    }
                    else
                    {

                        // Bottom-edge resize keeps Location and adds the delta to Height only.
                        for (int x1 = 0; x1 < selectedpic.Count; x1++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                            ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height = ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                        }
                        // Labels and grids in the selection get the same height change as the
                        // picture boxes.
                        for (int x1 = 0; x1 < selectedlable.Count; x1++)
                        {
                            if (selectedlable[x1] is System.Windows.Forms.Label)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);
                                ((System.Windows.Forms.Label)(selectedlable[x1])).Height = ((System.Windows.Forms.Label)(selectedlable[x1])).Height + (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);

                            }
                            else
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);
                                ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height = ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + (e.Y - PrevY);
                                ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);
                            }
                        }
                        // PrevX/PrevY advance for the same reason as in the right-edge branch:
                        // sender stays in place, so the delta must be measured from the last
                        // event.
                        PrevX = e.X;
                        PrevY = e.Y;
                    }
                }
                else if (this.Cursor == System.Windows.Forms.Cursors.SizeNWSE)
                {
                    // Corner resize grows Width and Height together and keeps the top-left corner.
                    // With PrevX 90, e.X 95, PrevY 40 and e.Y 38, each control gains 5 in width
                    // and loses 2 in height. None of the hover tests in this handler sets
                    // SizeNWSE.
                    for (int x1 = 0; x1 < selectedpic.Count; x1++)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                        ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width = ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + (e.X - PrevX);
                        ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height = ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + (e.Y - PrevY);
                        ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                    }
                    // The corner resize is applied to labels and grids too, with the same deltas.
                    for (int x2 = 0; x2 < selectedlable.Count; x2++)
                    {
                        if (selectedlable[x2] is System.Windows.Forms.Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[x2])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x2])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x2])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x2])).Height + 1);
                            ((System.Windows.Forms.Label)(selectedlable[x2])).Width = ((System.Windows.Forms.Label)(selectedlable[x2])).Width + (e.X - PrevX);
                            ((System.Windows.Forms.Label)(selectedlable[x2])).Height = ((System.Windows.Forms.Label)(selectedlable[x2])).Height + (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.Label)(selectedlable[x2])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x2])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x2])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x2])).Height + 1);
                        }
                        else
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Height + 1);
                            ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Width = ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Width + (e.X - PrevX);
                            ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Height = ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Height + (e.Y - PrevY);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x2])).Height + 1);
                        }
                    }
                    // The reference point advances after every corner-resize event, because the
                    // top-left corner, and with it sender's origin, stays fixed.
                    PrevX = e.X;
                    PrevY = e.Y;
                }
                else
                {
                    // Move for any other cursor, including Hand. Each selected control is offset
                    // by the pointer travel.
                    for (int x1 = 0; x1 < selectedpic.Count; x1++)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                        // Example: PrevX 10, e.X 14, PrevY 10, e.Y 8, Location (50, 30) gives (54,
                        // 28). PrevX/PrevY are not advanced here. When sender is among the moved
                        // boxes, it shifts with the pointer, so e.X in its own coordinates returns
                        // toward the grab point and each event adds only the new travel.
                        int X = (e.X - PrevX) + ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X;
                        int Y = (e.Y - PrevY) + ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y;
                        ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location = new Point(X, Y);
                        ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                        // GetDataFromObject is called on sender for each selected box. The fields
                        // therefore show sender's values, not those of the box just moved.
                        CouponD = GetDataFromObject(sender);
                        // Copies CouponD's X, Y, H and W into the Text of the X, Y1, H and W
                        // fields. They change only during a move, not during a resize.
                        this.X.Text = CouponD.X.ToString();
                        Y1.Text = CouponD.Y.ToString();
                        H.Text = CouponD.H.ToString();
                        W.Text = CouponD.W.ToString();
                    }
                    // Labels and grids move by the same offset as the picture boxes.
                    for (int x1 = 0; x1 < selectedlable.Count; x1++)
                    {
                        // The try block sorts entries by type. For a grid, the Label cast in the
                        // first statement throws before anything is drawn or moved, and the catch
                        // redoes the move with a DataGridView cast.
                        try
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);
                            int X = (e.X - PrevX) + ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X;
                            int Y = (e.Y - PrevY) + ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y;
                            ((System.Windows.Forms.Label)(selectedlable[x1])).Location = new Point(X, Y);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);

                        }
                        catch
                        {
                            // This runs only when the Label cast failed. An entry that is neither
                            // a Label nor a DataGridView throws again here, and that exception is
                            // not caught.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);
                            int X = (e.X - PrevX) + ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X;
                            int Y = (e.Y - PrevY) + ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y;
                            ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location = new Point(X, Y);
                            ob.DrawRectangle(Pens.Black, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);

                        }
                    }
                }


            }


        }



        /// <summary>
        /// Click handler that ends any drag by clearing both mouse flags.
        /// </summary>
        private void label18_MouseClick(object sender, MouseEventArgs e)
        {
            mousedown = false;
            // mousemo is set by the edge tests in Pic_MouseMove whenever a resize cursor is
            // chosen.
            mousemo = false;
        }

        /// <summary>
        /// Click handler on the design area. A click over a grid is passed on to it. A click
        /// anywhere else drops the whole selection and resets the property panel.
        /// </summary>
        private void panel4_MouseClick(object sender, MouseEventArgs e)
        {
            bool tableHit = false;
            // Control.MousePosition is in screen coordinates and is converted to DesAreaPanel's
            // client coordinates, the space of each child's Bounds. The loop does not stop at the
            // first hit, so overlapping grids all get table_Click.
            foreach (Control ctr in DesAreaPanel.Controls)
            {
                if (ctr is DataGridView)
                {
                    if (ctr.Bounds.Contains(DesAreaPanel.PointToClient(Control.MousePosition)))
                    {
                        table_Click(ctr, e);
                        tableHit = true;

                    }
                }
            }
            // When a grid was hit, the method returns here so that selection handling stays with
            // table_Click and the selection-clearing steps below do not run.
            if (tableHit)
            {
                return;
            }

            var wHandle = WindowFromPoint(Control.MousePosition);
            if (wHandle != IntPtr.Zero)
                Control.FromHandle(wHandle);

            // groupBox4 is shown again on every click that misses a grid.
            groupBox4.Visible = true;


            // Erases the frame of each selected label or grid before the list is cleared. After
            // Clear, the references needed to paint over the frames are gone.
            for (int x1 = 0; x1 < selectedlable.Count; x1++)
            {
                // This is the same sort-by-cast as in the move branch: a grid throws on the Label
                // cast and is erased in the catch.
                try
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.Label)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.Label)(selectedlable[x1])).Height + 1);
                    // LablBox is set to null only when selectedlable or selectedpic holds at least
                    // one entry. With both lists empty, it keeps its value.
                    LablBox = null;
                }
                catch
                {

                    // The grid path erases the frame but does not touch LablBox.
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.X - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Location.Y - 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Width + 1, ((System.Windows.Forms.DataGridView)(selectedlable[x1])).Height + 1);
                }


            }
            selectedlable.Clear();



            // The picture box frames are erased the same way, before selectedpic is emptied.
            for (int x1 = 0; x1 < selectedpic.Count; x1++)
            {
                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.X - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Location.Y - 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Width + 1, ((System.Windows.Forms.PictureBox)(selectedpic[x1])).Height + 1);
                LablBox = null;
            }
            // Clears the X, W, Y1 and H fields, which the move branch of Pic_MouseMove fills.
            X.Text = "";
            W.Text = "";
            Y1.Text = "";
            H.Text = "";
            selectedpic.Clear();


            // Re-enables groupBox4 and groupBox3 after their state was set elsewhere in the class.
            groupBox4.Enabled = true;

            groupBox3.Enabled = true;




            // Empties the list view and removes tabPage9, so nothing from the last selection stays
            // on the property tabs.
            ColDetailListView.Items.Clear();

            PropTabControl.TabPages.Remove(tabPage9);

            textBox1.Text = "";

        }
    }
}
