/*
 * Routes the coupon designer's barcode option changes, design-area scrolling, column editing,
 * ruler painting and keyboard nudging. Barcode option changes all go to WhenChangeBarcodeProp. The
 * column handlers keep ColDetailListView and CouponD.Children in step by position, with each list
 * item's Tag holding the CouponDataRow at the same index in Children. The two ruler panels draw
 * ticks spaced by g_PixleInmilimitr. ProcessCmdKey takes Delete and the arrow keys to delete or
 * move the selected labels and picture boxes, redrawing their outlines through ob.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataAccess;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        private void chkGenerateLabel_CheckedChanged(object sender, System.EventArgs e)
        {
            WhenChangeBarcodeProp();
        }

        private void cbBarcodeAlign_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            WhenChangeBarcodeProp();
        }

        private void cbLabelLocation_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            WhenChangeBarcodeProp();
        }

        private void panel9_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        private void vScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Each scroll step shifts the design panel by 25 pixels, with a 25-pixel offset, so
            // value 0 gives Top 25 and value 2 gives Top -25.
            this.DesAreaPanel.Top = (0 - e.NewValue) * 25 + 25;

        }

        private void hScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Unlike the vertical case there is no offset, so value 3 gives Left -75.
            this.DesAreaPanel.Left = (0 - e.NewValue) * 25;
        }

        private void DeleteColButton_Click(object sender, System.EventArgs e)
        {
            // With nothing selected the click does nothing.
            if (ColDetailListView.SelectedItems.Count <= 0) return;
            // The same index is removed from both the list view and Children so the two stay
            // aligned; indx is a field of the class, not a local.
            indx = ColDetailListView.SelectedItems[0].Index;
            ColDetailListView.Items.RemoveAt(indx);
            CouponD.Children.RemoveAt(indx);


        }

        private void PropColButton_Click(object sender, System.EventArgs e)
        {
            if (ColDetailListView.SelectedItems.Count <= 0) return;
            // The dialog edits the selected row, and nothing changes unless it returns OK.
            Col_properties_Click f = new Col_properties_Click((CouponDataRow)ColDetailListView.SelectedItems[0].Tag);
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The dialog's m_DataRow replaces the Tag, the shown text and the Children entry
                // at the same index, so all three refer to the edited row.
                ColDetailListView.SelectedItems[0].Tag = f.m_DataRow;
                ColDetailListView.SelectedItems[0].Text = f.m_DataRow.StrValue;
                int j = ColDetailListView.SelectedItems[0].Index;
                CouponD.Children[j] = f.m_DataRow;
            }
        }

        private void FillColumnListFromSelectedObject()
        {
            // Rebuilds the list in Children order, which keeps list indexes equal to Children
            // indexes as the other handlers assume.
            this.ColDetailListView.Items.Clear();
            foreach (CouponDataRow item in CouponD.Children)
                this.ColDetailListView.Items.Add(item.StrValue).Tag = item;

        }

        private void AddNewColButton_Click(object sender, System.EventArgs e)
        {

            // New columns start with all four borders set to 1, border width 1 and W 50; the row
            // is added to both lists only if the dialog returns OK.
            Col_properties_Click f = new Col_properties_Click(new CouponDataRow() { BorderTop = 1, BorderBottom = 1, BorderRight = 1, BorderLeft = 1 , BorderWidth = 1 , W = 50});
            if (f.ShowDialog() == DialogResult.OK)
            {
                this.ColDetailListView.Items.Add(f.m_DataRow.StrValue).Tag = f.m_DataRow;
                CouponD.Children.Add(f.m_DataRow);
            }
        }

        private void UpColButton_Click(object sender, System.EventArgs e)
        {
            if (ColDetailListView.SelectedItems.Count <= 0) return;

            CouponDataRow item = (CouponDataRow)ColDetailListView.SelectedItems[0].Tag;
            int sindx = ColDetailListView.SelectedItems[0].Index;
            // The top item cannot move up.
            if (sindx > 0)
            {
                // Removing then inserting at sindx - 1 swaps it with the item above: A,B,C with B
                // at 1 becomes A,C, then B,A,C.
                ColDetailListView.Items.RemoveAt(sindx);
                ListViewItem li = ColDetailListView.Items.Insert(sindx - 1, item.StrValue);
                // Reselecting the moved item and focusing the list lets repeated clicks keep
                // moving the same item.
                li.Selected = true;
                ColDetailListView.Select();
                li.Tag = item;
                // Children is shifted the same way so it matches the list view.
                CouponD.Children.RemoveAt(sindx);
                CouponD.Children.Insert(sindx - 1, item);
            }
        }

        private void DownColButton_Click(object sender, System.EventArgs e)
        {
            if (ColDetailListView.SelectedItems.Count <= 0) return;
            CouponDataRow item = (CouponDataRow)ColDetailListView.SelectedItems[0].Tag;
            int sindx = ColDetailListView.SelectedItems[0].Index;
            // The last item cannot move down.
            if (sindx + 1 < ColDetailListView.Items.Count)
            {
                // After removal, inserting at sindx + 1 places the item after its old neighbour:
                // A,B,C with B at 1 becomes A,C, then A,C,B.
                ColDetailListView.Items.RemoveAt(sindx);
                ListViewItem li = ColDetailListView.Items.Insert(sindx + 1, item.StrValue);
                li.Selected = true;
                ColDetailListView.Select();
                li.Tag = item;
                CouponD.Children.RemoveAt(sindx);
                CouponD.Children.Insert(sindx + 1, item);
            }
        }

        private void ColDetailListView_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking a column does the same as the properties button.
            PropColButton_Click(sender, e);
        }

        private void panel5_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

            // The horizontal ruler starts at x = 4 and j counts ticks.
            int i = 4;
            int j = 0;
            while (i < panel5.Width)
            {
                // Every tenth tick gets the number j / 10 and a line from y = 10 down. The others
                // get a 3-pixel mark at the bottom edge.
                if (j % 10 > 0)
                    e.Graphics.DrawLine(System.Drawing.Pens.Black, i, this.panel5.Height - 3, i, this.panel5.Height);
                else
                {
                    e.Graphics.DrawString((j / 10).ToString(), new System.Drawing.Font("Tahoma", 6), System.Drawing.Brushes.Blue, new System.Drawing.Point(i, 2));
                    e.Graphics.DrawLine(System.Drawing.Pens.Black, i, 10, i, this.panel5.Height);
                }
                j++;
                // The position is recomputed from j each time instead of being added up, so
                // rounding does not accumulate; with a scale of 4, tick 10 falls at x = 44.
                i = (int)(j * g_PixleInmilimitr + 4);
            }
        }

        private void panel6_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The vertical ruler works like the horizontal one but starts at y = 21, draws 5-pixel
            // marks at the right edge, and draws full ticks from x = 5 with the number at x = 1.
            int i = 21;
            int j = 0;
            while (i < panel6.Height)
            {
                if (j % 10 > 0)
                    e.Graphics.DrawLine(System.Drawing.Pens.Black, panel6.Width - 5, i, panel6.Width, i);
                else
                {
                    e.Graphics.DrawString((j / 10).ToString(), new System.Drawing.Font("Tahoma", 6), System.Drawing.Brushes.Blue, new System.Drawing.Point(1, i));
                    e.Graphics.DrawLine(System.Drawing.Pens.Black, 5, i, panel6.Width, i);
                }
                j++;
                i = (int)(j * g_PixleInmilimitr + 21);
            }

        }

        private void CouponDesign_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {

        }

        private void CouponDesign_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {

        }

        private void CouponDesign_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {

        }

        #region konamkey
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // retv records whether the key was handled here; unhandled keys go to the base class.
            bool retv = false;
            if (keyData == System.Windows.Forms.Keys.Delete)
            {
                // Delete always calls del() and is marked handled.
                del();

                retv = true;
            }
            // The test is true for any of the four arrow keys.
            if (keyData == System.Windows.Forms.Keys.Up || keyData == System.Windows.Forms.Keys.Down | keyData == System.Windows.Forms.Keys.Left | keyData == System.Windows.Forms.Keys.Right)
            {
                // Each selected label has its old outline erased by drawing it in the panel's back
                // colour, is moved one pixel, then gets a black outline at its new place; erasing
                // must come before the move because it uses the old location.
                for (int i = 0; i < this.selectedlable.Count; i++)
                {
                    this.ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.Label)this.selectedlable[i]).Location.X - 1, ((System.Windows.Forms.Label)this.selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.Label)this.selectedlable[i]).Width + 1, ((System.Windows.Forms.Label)this.selectedlable[i]).Height + 1);

                    if (keyData == System.Windows.Forms.Keys.Up)
                    {
                        ((System.Windows.Forms.Label)this.selectedlable[i]).Top--;
                        // retv is only set inside the loops, so an arrow key with no selected
                        // labels or pictures falls through to the base class.
                        retv = true;
                    }
                    if (keyData == System.Windows.Forms.Keys.Down)
                    {
                        ((System.Windows.Forms.Label)this.selectedlable[i]).Top++;
                        retv = true;
                    }
                    if (keyData == System.Windows.Forms.Keys.Left)
                    {
                        ((System.Windows.Forms.Label)this.selectedlable[i]).Left--;
                        retv = true;
                    }
                    if (keyData == System.Windows.Forms.Keys.Right)
                    {
                        ((System.Windows.Forms.Label)this.selectedlable[i]).Left++;
                        retv = true;
                    }
                    this.ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.Label)this.selectedlable[i]).Location.X - 1, ((System.Windows.Forms.Label)this.selectedlable[i]).Location.Y - 1, ((System.Windows.Forms.Label)this.selectedlable[i]).Width + 1, ((System.Windows.Forms.Label)this.selectedlable[i]).Height + 1);
                }

                // Selected picture boxes are handled the same way as the labels: erase the
                // outline, move one pixel, redraw.
                for (int i = 0; i < this.selectedpic.Count; i++)
                {
                    this.ob.DrawRectangle(new Pen(this.DesAreaPanel.BackColor), ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Height + 1);

                    if (keyData == System.Windows.Forms.Keys.Up)
                    {
                        ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Top--;
                        retv = true;
                    }
                    if (keyData == System.Windows.Forms.Keys.Down)
                    {
                        ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Top++;
                        retv = true;
                    }
                    if (keyData == System.Windows.Forms.Keys.Left)
                    {
                        ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Left--;
                        retv = true;
                    }
                    if (keyData == System.Windows.Forms.Keys.Right)
                    {
                        ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Left++;
                        retv = true;
                    }

                    this.ob.DrawRectangle(System.Drawing.Pens.Black, ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Location.X - 1, ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Location.Y - 1, ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Width + 1, ((System.Windows.Forms.PictureBox)this.selectedpic[i]).Height + 1);
                }

            }

            // Returning true stops a handled key from being processed further.
            if (retv)
                return true;
            else
                return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        private void label18_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only when disposing is true, while the base class is always
            // called.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }




}
