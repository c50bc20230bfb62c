/*
 * Handles editing of pictures on the coupon design panel, plus the center-align and same-size
 * commands for a multi-selection. A mouse press on a picture updates the shared selection lists
 * selectedpic and selectedlable, sets PicBox and the grab offset PrevX/PrevY, and loads CouponD. A
 * later drop (PicDrag) or arrow key (p_PreviewKeyDown) then moves or resizes PicBox and writes the
 * same change into CouponD's X, Y, W or H. Selection outlines are drawn through ob: each change
 * first redraws the old outline in the panel's back colour to erase it, then draws a black one at
 * the new bounds. Closing the form may prompt to save through SaveAs or SaveDes.
 */
using DataAccess;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Business;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// Centres every selected element horizontally on one reference element and keeps each
        /// element's Y. The reference is selectedfirst when it is set, otherwise the first entry of
        /// the list being walked (selectedlable[0] or selectedpic[0]). New X = refX + refWidth/2 -
        /// itemWidth/2, using integer division. For example, a reference at X=100 with width 80 and
        /// an item of width 40 gives X = 100 + 40 - 20 = 120. The reference itself keeps its X,
        /// because X + W/2 - W/2 = X. If selectedfirst is some other control type, nothing moves.
        /// </summary>
        private void AlignCenter_Click(object sender, EventArgs e)
        {
            // selectedlable holds both Labels and DataGridViews. The try treats the item as a
            // Label first; a failed cast of the item or of the reference drops into the catch,
            // which retries with DataGridView casts.
            for (int i = 0; i < selectedlable.Count; i++)
            {
                try
                {
                    // With no selectedfirst, selectedlable[0] must also cast to Label here. A
                    // DataGridView in slot 0 throws, and the catch handles that pairing.
                    if (selectedfirst == null)
                    {
                        // Erases the old selection outline by drawing it in the panel's back
                        // colour before the move; without this a stale frame would stay at the old
                        // position. The outline sits one pixel outside the control on each side.
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[0]).Location.X + (((Label)selectedlable[0]).Width / 2) - (((Label)selectedlable[i]).Width / 2), ((Label)selectedlable[i]).Location.Y);
                        // Draws the black selection outline again at the moved position.
                        ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    }
                    else
                    {
                        // The three type tests are separate ifs, but at most one matches because
                        // selectedfirst has a single runtime type.
                        if (selectedfirst is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((Label)selectedfirst).Location.X + (((Label)selectedfirst).Width / 2) - (((Label)selectedlable[i]).Width / 2), ((Label)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }

                        // A DataGridView reference is used the same way, through its own Location
                        // and Width.
                        if (selectedfirst is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((DataGridView)selectedfirst).Location.X + (((DataGridView)selectedfirst).Width / 2) - (((Label)selectedlable[i]).Width / 2), ((Label)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }

                        // A PictureBox can also serve as the reference for labels and grids, so
                        // mixed selections centre on a picture.
                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((PictureBox)selectedfirst).Location.X + (((PictureBox)selectedfirst).Width / 2) - (((Label)selectedlable[i]).Width / 2), ((Label)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                    }
                }
                catch
                {
                    // Reached when a cast above threw, which can happen after the erase outline
                    // was already drawn. The branches below redo the erase with the right casts.
                    if (selectedfirst == null)
                    {
                        // Tries the remaining pairings for an unset selectedfirst in turn: grid
                        // item on grid reference, then Label item on grid reference, then grid
                        // item on Label reference. Each failed cast falls through to the next
                        // catch.
                        try
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[0]).Location.X + (((DataGridView)selectedlable[0]).Width / 2) - (((DataGridView)selectedlable[i]).Width / 2), ((DataGridView)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                        catch
                        {
                            try
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                                ((Label)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[0]).Location.X + (((DataGridView)selectedlable[0]).Width / 2) - (((Label)selectedlable[i]).Width / 2), ((Label)selectedlable[i]).Location.Y);
                                ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            }
                            catch
                            {
                                // This last pairing is outside any try, so if its casts fail too,
                                // the exception propagates out of the click handler.
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                                ((DataGridView)selectedlable[i]).Location = new Point(((Label)selectedlable[0]).Location.X + (((Label)selectedlable[0]).Width / 2) - (((DataGridView)selectedlable[i]).Width / 2), ((DataGridView)selectedlable[i]).Location.Y);
                                ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            }
                        }
                    }
                    else
                    {
                        // The item is handled as a DataGridView here because its Label cast
                        // failed. The reference is still cast by its own runtime type.
                        if (selectedfirst is Label)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((Label)selectedfirst).Location.X + (((Label)selectedfirst).Width / 2) - (((DataGridView)selectedlable[i]).Width / 2), ((DataGridView)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }

                        if (selectedfirst is DataGridView)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedfirst).Location.X + (((DataGridView)selectedfirst).Width / 2) - (((DataGridView)selectedlable[i]).Width / 2), ((DataGridView)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }

                        if (selectedfirst is PictureBox)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((PictureBox)selectedfirst).Location.X + (((PictureBox)selectedfirst).Width / 2) - (((DataGridView)selectedlable[i]).Width / 2), ((DataGridView)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                    }
                }
            }

            // Pic_MouseDown adds the clicked PictureBox to selectedpic, and items from this list
            // are cast straight to PictureBox with no fallback.
            for (int i = 0; i < selectedpic.Count; i++)
            {
                // With no selectedfirst, pictures centre on selectedpic[0], not on
                // selectedlable[0]. A mixed selection therefore gets two separate centre lines.
                if (selectedfirst == null)
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[0]).Location.X + (((PictureBox)selectedpic[0]).Width / 2) - (((PictureBox)selectedpic[i]).Width / 2), ((PictureBox)selectedpic[i]).Location.Y);
                    ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                }
                else
                {
                    // Each reference type has its own cast, so selectedfirst may be a grid, a
                    // label or a picture.
                    if (selectedfirst is DataGridView)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        ((PictureBox)selectedpic[i]).Location = new Point(((DataGridView)selectedfirst).Location.X + (((DataGridView)selectedfirst).Width / 2) - (((PictureBox)selectedpic[i]).Width / 2), ((PictureBox)selectedpic[i]).Location.Y);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }

                    if (selectedfirst is Label)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        ((PictureBox)selectedpic[i]).Location = new Point(((Label)selectedfirst).Location.X + (((Label)selectedfirst).Width / 2) - (((PictureBox)selectedpic[i]).Width / 2), ((PictureBox)selectedpic[i]).Location.Y);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }

                    if (selectedfirst is PictureBox)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedfirst).Location.X + (((PictureBox)selectedfirst).Width / 2) - (((PictureBox)selectedpic[i]).Width / 2), ((PictureBox)selectedpic[i]).Location.Y);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Gives every selected element the width and height of the first element in its own list.
        /// Entries of selectedlable copy selectedlable[0], read through Control so that either a
        /// Label or a DataGridView works. Pictures copy selectedpic[0]. Location is unchanged, so
        /// each item keeps its top-left corner and grows or shrinks to the right and down.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < selectedlable.Count; i++)
            {
                // A failed Label cast sends a DataGridView item to the catch, which applies the
                // same sizing through DataGridView casts.
                try
                {
                    // The old outline is erased before resizing, because afterwards the control's
                    // bounds no longer describe where the outline was drawn.
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    ((Label)selectedlable[i]).Width = ((Control)selectedlable[0]).Width;
                    ((Label)selectedlable[i]).Height = ((Control)selectedlable[0]).Height;
                    ob.DrawRectangle(Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                }
                catch
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                    ((DataGridView)selectedlable[i]).Width = ((Control)selectedlable[0]).Width;
                    ((DataGridView)selectedlable[i]).Height = ((Control)selectedlable[0]).Height;
                    ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                }
            }

            // Pictures are sized from selectedpic[0] independently of the label list.
            for (int i = 0; i < selectedpic.Count; i++)
            {
                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                ((PictureBox)selectedpic[i]).Width = ((PictureBox)selectedpic[0]).Width;
                ((PictureBox)selectedpic[i]).Height = ((PictureBox)selectedpic[0]).Height;
                ob.DrawRectangle(Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
            }
        }

        private void button10_Click(object sender, EventArgs e)
        {
            SaveAs();
        }

        /// <summary>
        /// Drop handler for a picture; PicDrag does all the positioning.
        /// </summary>
        private void Pic_DragDrop(object sender, DragEventArgs e)
        {
            this.PicDrag(sender, e);
        }

        /// <summary>
        /// Places PicBox at the drop point. DragEventArgs X and Y are screen coordinates, so the
        /// form's Location and DesAreaPanel's Location are subtracted. PrevX/PrevY, the grab offset
        /// recorded in Pic_MouseDown, is subtracted too, which keeps the grabbed point under the
        /// cursor, apart from the fixed offsets. The result is clamped into the panel and copied
        /// into CouponD.
        /// </summary>
        public void PicDrag(object sender, DragEventArgs e)
        {
            int x;
            int y;
            // The FixedSingle branch subtracts offsets one pixel larger on each axis than the
            // branch without that border style.
            if (this.PicBox.BorderStyle == BorderStyle.FixedSingle)
            {
                // When m_RToL is set, only the horizontal offset changes; the vertical offset
                // stays the same as in the other case.
                if (DataAccess.BaseClass.m_RToL)
                {
                    x = e.X - (((this.DesAreaPanel.Location.X + base.Location.X) + this.PrevX) + 0x17);
                    y = e.Y - (((this.DesAreaPanel.Location.Y + base.Location.Y) + this.PrevY) + 0x4c);
                }
                else
                {
                    x = e.X - (((this.DesAreaPanel.Location.X + base.Location.X) + this.PrevX) + 6);
                    y = e.Y - (((this.DesAreaPanel.Location.Y + base.Location.Y) + this.PrevY) + 0x4c);
                }
            }
            else if (DataAccess.BaseClass.m_RToL)
            {
                x = e.X - (((this.DesAreaPanel.Location.X + base.Location.X) + this.PrevX) + 0x16);
                y = e.Y - (((this.DesAreaPanel.Location.Y + base.Location.Y) + this.PrevY) + 0x4b);
            }
            else
            {
                x = e.X - (((this.DesAreaPanel.Location.X + base.Location.X) + this.PrevX) + 5);
                y = e.Y - (((this.DesAreaPanel.Location.Y + base.Location.Y) + this.PrevY) + 0x4b);
            }
            // A negative result snaps to 3, not 0, which keeps a 3-pixel margin at the left and
            // top. The arrow-key handler keeps the same margin.
            if (x < 0)
            {
                x = 3;
            }
            if (y < 0)
            {
                y = 3;
            }
            // Right and bottom clamp example: a panel 400 wide and a picture 100 wide allow x up
            // to 300, so a drop computed at 350 becomes 300 - 3 = 297, leaving 3 pixels on the
            // right. These tests run after the low clamp, so when the picture is wider than the
            // panel, this clamp decides and x ends up negative.
            if (x > (this.DesAreaPanel.Size.Width - this.PicBox.Size.Width))
            {
                x = ((this.DesAreaPanel.Size.Width - this.PicBox.Size.Width) - 3);
            }
            if (y > (this.DesAreaPanel.Size.Height - this.PicBox.Size.Height))
            {
                y = ((this.DesAreaPanel.Size.Height - this.PicBox.Size.Height) - 3);
            }
            // The same coordinates are written into CouponD so the data record matches the
            // control. Keyboard moves update CouponD the same way.
            this.PicBox.Location = new Point(x, y);
            this.CouponD.X = x;
            this.CouponD.Y = y;
        }


        /// <summary>
        /// Handles a press on a picture. It loads the picture's data into CouponD, updates the
        /// selection and records the grab point for a later drag. A Ctrl-click adds the picture to
        /// the selection. A plain click on a picture that is already selected keeps the group. A
        /// plain click on an unselected picture selects only that picture.
        /// </summary>
        private void Pic_MouseDown(object sender, MouseEventArgs e)
        {
            // Focus moves to the clicked picture so that later key events are raised on it.
            groupBox4.Visible = true;
            ((PictureBox)sender).Focus();
            CouponD = this.GetDataFromObject(sender);
            // e.X + 1 == 0 means e.X is -1, and e.X + 1 == Width means the press is on the
            // picture's last pixel column. Such a press sets mousedown and mousemo and records
            // PrevX/PrevY, but leaves the selection and PicBox unchanged.
            if (e.X + 1 == 0 || e.X + 1 == ((PictureBox)sender).Width)
            {
                this.mousedown = true;
                this.mousemo = true;
                this.PrevX = e.X;
                this.PrevY = e.Y;
            }
            else
            {
                // loul stays true unless the sender is already in selectedpic, so Ctrl-clicking a
                // selected picture does not add it twice.
                bool loul = true;
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        if (sender == selectedpic[i])
                        {
                            loul = false;
                            break;
                        }
                    }
                    if (loul)
                    {
                        selectedpic.Add(sender);
                        ob.DrawRectangle(Pens.Black, ((PictureBox)sender).Location.X - 1, ((PictureBox)sender).Location.Y - 1, ((PictureBox)sender).Width + 1, ((PictureBox)sender).Height + 1);
                    }
                    this.mousedown = true;
                }
                else
                {
                    // loul2 becomes true when the clicked picture is already selected; the current
                    // selection is then left as it is.
                    bool loul2 = false;
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        if (sender == selectedpic[i])
                        {
                            loul2 = true;
                            mousedown = true;
                            break;
                        }
                    }
                    // A plain click on an unselected picture erases every outline in both lists,
                    // clears both lists and starts a new selection that holds only this picture.
                    if (!loul2)
                    {
                        for (int i = 0; i < selectedpic.Count; i++)
                        {
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        }
                        for (int i = 0; i < selectedlable.Count; i++)
                        {
                            // Here the DataGridView cast is tried first and Label is the fallback,
                            // the reverse of the order used in AlignCenter_Click.
                            try
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            }
                            catch
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);

                            }
                        }
                        selectedpic.Clear();
                        selectedlable.Clear();
                        selectedpic.Add(sender);
                        mousedown = true;
                        ob.DrawRectangle(Pens.Black, ((PictureBox)sender).Location.X - 1, ((PictureBox)sender).Location.Y - 1, ((PictureBox)sender).Width + 1, ((PictureBox)sender).Height + 1);
                    }
                }
                // PicBox becomes the target of PicDrag and p_PreviewKeyDown. PrevX/PrevY hold the
                // grab offset inside the picture, which PicDrag subtracts.
                this.PicBox = (PictureBox)sender;
                this.PrevX = e.X;
                this.PrevY = e.Y;
            }

            // The alignment, sizing and spacing buttons are enabled only when selectedlable holds
            // two or more entries and no picture is selected. Every path above except the
            // edge-column press leaves this picture in selectedpic, so after those paths the
            // buttons are disabled.
            if (selectedlable.Count > 1 && selectedpic.Count == 0)
            {
                AlignBottoms.Enabled = true;
                AlignCenter.Enabled = true;
                AlignTops.Enabled = true;
                AlignRight.Enabled = true;
                AlignLeft.Enabled = true;
                MakeSameHeight.Enabled = true;
                MakeSameWidth.Enabled = true;
                MakeSameSize.Enabled = true;

                Increasehorizanalspacing.Enabled = true;
                Increaseverticalspacing.Enabled = true;
                decreasehorizontalspacing.Enabled = true;
                decreasevirticalspacing.Enabled = true;
                removehorizspacing.Enabled = true;
                removevirticalspacing.Enabled = true;

                AlignMiddles.Enabled = true;
            }
            else
            {
                AlignBottoms.Enabled = false;
                AlignCenter.Enabled = false;
                AlignTops.Enabled = false;
                AlignRight.Enabled = false;
                AlignLeft.Enabled = false;
                MakeSameHeight.Enabled = false;
                MakeSameWidth.Enabled = false;
                MakeSameSize.Enabled = false;

                Increasehorizanalspacing.Enabled = false;
                Increaseverticalspacing.Enabled = false;
                decreasehorizontalspacing.Enabled = false;
                decreasevirticalspacing.Enabled = false;
                removehorizspacing.Enabled = false;
                removevirticalspacing.Enabled = false;

                AlignMiddles.Enabled = false;
            }
        }

     
        /// <summary>
        /// Sets doyouwanttosave, which makes the closing handler ask about saving. It also loads
        /// the picture's data into CouponD and sets ObjectType to "pic".
        /// </summary>
        private void Pic_DoubleClick(object sender, EventArgs e)
        {
            doyouwanttosave = true;

            CouponD = this.GetDataFromObject(sender);
            ObjectType = "pic";
        }

        /// <summary>
        /// Arrow keys nudge PicBox by one pixel. With Ctrl held they resize it instead: Left and Up
        /// shrink the width or height, Right and Down grow it. Every change is mirrored into
        /// CouponD's X, Y, W or H, so the record tracks the control. Moves keep the 3-pixel margin
        /// used by PicDrag.
        /// </summary>
        private void p_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {

            if (e.KeyValue == (int)Keys.Left)
            {
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    this.PicBox.Size = new Size(this.PicBox.Size.Width - 1, this.PicBox.Size.Height);
                    this.CouponD.W--;
                }
                else if ((this.PicBox.Location.X > 3))
                {
                    // Moving left stops once X reaches 3, the same low margin that PicDrag snaps
                    // to.
                    this.PicBox.Location = new Point(this.PicBox.Location.X - 1, this.PicBox.Location.Y);
                    this.CouponD.X--;
                }
            }
            // The key tests are separate ifs; a single press matches at most one key value.
            if (e.KeyValue == (int)Keys.Up)
            {
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    this.PicBox.Size = new Size(this.PicBox.Size.Width, this.PicBox.Size.Height - 1);
                    this.CouponD.H--;
                }
                else
                {
                    if (this.PicBox.Location.Y > 3)
                    {
                        this.PicBox.Location = new Point(this.PicBox.Location.X, this.PicBox.Location.Y - 1);
                        this.CouponD.Y--;
                    }
                }

            }
            if (e.KeyValue == (int)Keys.Right)
            {
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    this.PicBox.Size = new Size(this.PicBox.Size.Width + 1, this.PicBox.Size.Height);
                    this.CouponD.W++;
                }
                else
                {
                    // Moving right continues only while the right edge stays below panel width
                    // minus 3. With a 400-wide panel and a 100-wide picture at X=296, the test 396
                    // < 397 allows a step to 297; after that, 397 < 397 fails. This is the same
                    // limit PicDrag clamps to.
                    if ((this.PicBox.Location.X + this.PicBox.Size.Width) < (this.DesAreaPanel.Size.Width - 3))
                    {
                        this.PicBox.Location = new Point(this.PicBox.Location.X + 1, this.PicBox.Location.Y);
                        this.CouponD.X++;
                    }
                }


            }
            if (e.KeyValue == (int)Keys.Down)
            {
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    this.PicBox.Size = new Size(this.PicBox.Size.Width, this.PicBox.Size.Height + 1);
                    this.CouponD.H++;
                }
                else
                {
                    // Moving down follows the same rule on the vertical axis and stops when the
                    // bottom edge reaches panel height minus 3.
                    if ((this.PicBox.Location.Y + this.PicBox.Size.Height) < (this.DesAreaPanel.Size.Height - 3))
                    {
                        this.PicBox.Location = new Point(this.PicBox.Location.X, this.PicBox.Location.Y + 1);
                        this.CouponD.Y++;
                    }
                }

            }


        }

        /// <summary>
        /// When savedes is set, ob1 is set to null if op is false. Then, if doyouwanttosave is set
        /// and the user answers Yes, SaveAs runs when designguid equals Guid.Empty, and SaveDes
        /// runs otherwise. The event is never cancelled, so answering No, or savedes being false,
        /// closes the form without saving.
        /// </summary>
        private void CouponDesign_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (savedes)
            {
                if (!op)
                    ob1 = null;
                if (doyouwanttosave && MessageBox.Show("Do you want to save changes??", "Save Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (designguid == Guid.Empty)
                    {
                        SaveAs();
                    }
                    else
                    {
                        SaveDes();
                    }
                }
            }

        }

        private void button4_Click(object sender, EventArgs e)
        {

        }
    }
}
