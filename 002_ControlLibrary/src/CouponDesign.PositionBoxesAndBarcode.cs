/*
 * Applies edits from the designer's property controls to the coupon items currently selected. The
 * X, Y1, W and H boxes move or resize each entry of selectedlable (a Label or a DataGridView) and
 * of selectedpic (a PictureBox), drawing a one-pixel frame around each on the shared surface ob.
 * The text, alignment and value-format controls write into the selected labels and into their data
 * rows, which GetDataFromObject returns into the shared CouponD field. For barcodes,
 * readBacodePropFromInterface copies the controls into a CouponDataRow, GetBarcodeImage turns that
 * row into an image through BarcodeLib, and WriteBacodePropToInterface copies a row back into the
 * controls. WhenChangeBarcodeProp runs the first two steps for every selected barcode picture.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data.SqlClient;
using Business;
using DataAccess;
using System.Drawing.Imaging;
using System.Resources;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// When the X box is left with text in it, moves every selected item to that horizontal
        /// position and keeps its Y. Each selectedlable entry is first handled as a Label. Any
        /// exception there, whether a failed cast or text that is not an integer, drops into the
        /// inner catch, which repeats the work as a DataGridView. Exceptions from that fallback or
        /// from the picture loop reach the outer catch, which shows "Value is wrong", and the
        /// remaining items are left as they were.
        /// </summary>
        private void X_Leave(object sender, System.EventArgs e)
        {
            try
            {
                if (X.Text != "")
                {
                    for (int i = 0; i < selectedlable.Count; i++)
                    {
                        try
                        {
                            // The result is discarded. The call is there only to throw on
                            // non-integer text before anything is erased or moved.
                            Convert.ToInt32(X.Text);
                            // Erases the old frame by painting it in the panel's back color. This
                            // must run before Location changes because it uses the old bounds. The
                            // frame starts one pixel up and left and is one pixel larger, so for a
                            // control at (10,20) sized 30x15 the lines fall at x=9 and x=40 and at
                            // y=19 and y=35, just outside the control's pixels.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X - (((Label)selectedlable[i]).Location.X - Convert.ToInt32(X.Text)), ((Label)selectedlable[i]).Location.Y);
                            // The assignment above reduces to the typed value: X=50 with "120"
                            // typed gives 50-(50-120)=120. The black frame is then drawn at the
                            // new position.
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                        catch
                        {
                            // Repeating the parse here means bad text now escapes to the outer
                            // catch. A cast failure, for an entry that is neither a Label nor a
                            // grid, escapes the same way.
                            Convert.ToInt32(X.Text);
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[i]).Location.X - (((DataGridView)selectedlable[i]).Location.X - Convert.ToInt32(X.Text)), ((DataGridView)selectedlable[i]).Location.Y);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }

                    }
                    // Each selectedpic entry is cast straight to PictureBox with no fallback, so
                    // any failure here goes to the outer catch.
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        Convert.ToInt32(X.Text);
                        ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[i]).Location.X - (((PictureBox)selectedpic[i]).Location.X - Convert.ToInt32(X.Text)), ((PictureBox)selectedpic[i]).Location.Y);
                        ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                }
            }
            catch
            { MessageBox.Show("Value is wrong"); }
        }
        /// <summary>
        /// Sets the Width of every selected item to the typed value, using the same
        /// Label-then-DataGridView fallback and error message as X_Leave. After that block,
        /// whatever its outcome, every selected item's frame is drawn again.
        /// </summary>
        private void W_Leave(object sender, System.EventArgs e)
        {
            try
            {
                if (W.Text != "")
                {
                    for (int i = 0; i < selectedlable.Count; i++)
                    {
                        try
                        {
                            Convert.ToInt32(W.Text);
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Width = Convert.ToInt32(W.Text);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                        catch
                        {
                            Convert.ToInt32(W.Text);
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Width = Convert.ToInt32(W.Text);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                    }
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        Convert.ToInt32(W.Text);
                        ((PictureBox)selectedpic[i]).Width = Convert.ToInt32(W.Text);
                        ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                }
            }
            catch
            { MessageBox.Show("Value is wrong"); }

            // Runs after an error or empty text as well. It erases and redraws each frame at the
            // item's current bounds, so a frame erased before an exception stopped the loops above
            // is painted back in black.
            for (int i = 0; i < selectedlable.Count; i++)
            {
                try
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                }
                catch
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                }
            }
            // Pictures get the same erase-and-redraw as the labels and grids above.
            for (int i = 0; i < selectedpic.Count; i++)
            {
                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
            }
        }
        /// <summary>
        /// Vertical counterpart of X_Leave: sets Location.Y to the typed value, keeps X, and then
        /// redraws all frames as W_Leave does.
        /// </summary>
        private void Y1_Leave(object sender, System.EventArgs e)
        {
            try
            {
                if (Y1.Text != "")
                {
                    for (int i = 0; i < selectedlable.Count; i++)
                    {
                        try
                        {
                            Convert.ToInt32(Y1.Text);
                            // As in X_Leave, Y-(Y-v) on the next line equals v: Y=40 with "15"
                            // typed gives 40-(40-15)=15.
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Location = new Point(((Label)selectedlable[i]).Location.X, ((Label)selectedlable[i]).Location.Y - (((Label)selectedlable[i]).Location.Y - Convert.ToInt32(Y1.Text)));
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                        catch
                        {
                            Convert.ToInt32(Y1.Text);
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Location = new Point(((DataGridView)selectedlable[i]).Location.X, ((DataGridView)selectedlable[i]).Location.Y - (((DataGridView)selectedlable[i]).Location.Y - Convert.ToInt32(Y1.Text)));
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                    }
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        Convert.ToInt32(Y1.Text);
                        ((PictureBox)selectedpic[i]).Location = new Point(((PictureBox)selectedpic[i]).Location.X, ((PictureBox)selectedpic[i]).Location.Y - (((PictureBox)selectedpic[i]).Location.Y - Convert.ToInt32(Y1.Text)));
                        ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                }
            }
            catch
            { MessageBox.Show("Value is wrong"); }
            // Restores every selected frame after success, an empty box or an error.
            for (int i = 0; i < selectedlable.Count; i++)
            {
                try
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                }
                catch
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                }
            }
            for (int i = 0; i < selectedpic.Count; i++)
            {
                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
            }
        }
        /// <summary>
        /// Sets the Height of every selected item from the H box. For pictures a negative value is
        /// also rejected, and the redraw loops at the end run whatever the outcome.
        /// </summary>
        private void H_Leave(object sender, System.EventArgs e)
        {
            try
            {
                if (H.Text != "")
                {
                    for (int i = 0; i < selectedlable.Count; i++)
                    {
                        try
                        {
                            Convert.ToInt32(H.Text);
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                            ((Label)selectedlable[i]).Height = Convert.ToInt32(H.Text);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                        }
                        catch
                        {
                            Convert.ToInt32(H.Text);
                            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                            ((DataGridView)selectedlable[i]).Height = Convert.ToInt32(H.Text);
                            ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                        }
                    }
                    for (int i = 0; i < selectedpic.Count; i++)
                    {
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                        Convert.ToInt32(H.Text);
                        // A plain Exception is thrown for a negative height, so "-5" reaches the
                        // outer catch and shows "Value is wrong". That picture's frame has already
                        // been erased, and the loops below repaint it. Labels and grids have no
                        // such check.
                        Exception new_exception = new Exception();
                        if (Convert.ToInt32(H.Text) < 0)
                        {
                            throw new_exception;
                        }
                        ((PictureBox)selectedpic[i]).Height = Convert.ToInt32(H.Text);
                        ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                    }
                }
            }
            catch
            {
                MessageBox.Show("Value is wrong");
            }
            // Redraws the frames of labels and grids at their current bounds, as in W_Leave.
            for (int i = 0; i < selectedlable.Count; i++)
            {
                try
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((Label)selectedlable[i]).Location.X - 1, ((Label)selectedlable[i]).Location.Y - 1, ((Label)selectedlable[i]).Width + 1, ((Label)selectedlable[i]).Height + 1);
                }
                catch
                {
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                    ob.DrawRectangle(System.Drawing.Pens.Black, ((DataGridView)selectedlable[i]).Location.X - 1, ((DataGridView)selectedlable[i]).Location.Y - 1, ((DataGridView)selectedlable[i]).Width + 1, ((DataGridView)selectedlable[i]).Height + 1);
                }
            }
            // Redraws picture frames, including one erased just before a negative height was
            // rejected.
            for (int i = 0; i < selectedpic.Count; i++)
            {
                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
                ob.DrawRectangle(System.Drawing.Pens.Black, ((PictureBox)selectedpic[i]).Location.X - 1, ((PictureBox)selectedpic[i]).Location.Y - 1, ((PictureBox)selectedpic[i]).Width + 1, ((PictureBox)selectedpic[i]).Height + 1);
            }
        }

        /// <summary>
        /// Acts only when exactly one item is selected, copying textBox1's text into it if it is a
        /// Label. A DataGridView is silently ignored by the empty inner catch. The same textBox1
        /// supplies the barcode value in readBacodePropFromInterface and is set to "10001" by
        /// BarcodeProp_SetDefault.
        /// </summary>
        private void textBox1_Leave(object sender, System.EventArgs e)
        {
            if (selectedlable.Count == 1)
            {
                try
                {
                    for (int i = 0; i < selectedlable.Count; i++)
                    {
                        try
                        {
                            ((Label)selectedlable[i]).Text = textBox1.Text;
                        }
                        catch
                        {

                        }
                    }
                }
                catch
                {
                    MessageBox.Show("Value is wrong");
                }
            }
        }
        /// <summary>
        /// Maps a TextAComboBox index to a ContentAlignment. The nine values run in three rows
        /// (top, middle, bottom), each ordered right, center, left, so 5 gives MiddleLeft and 6
        /// gives BottomRight. Any index outside 0–8, including -1 when nothing is selected, gives
        /// MiddleCenter.
        /// </summary>
        private ContentAlignment GetTextAlignment(int al)
        {
            switch (al)
            {
                case 0:
                    return ContentAlignment.TopRight;
                case 1:
                    return ContentAlignment.TopCenter;
                case 2:
                    return ContentAlignment.TopLeft;
                case 3:
                    return ContentAlignment.MiddleRight;
                case 4:
                    return ContentAlignment.MiddleCenter;
                case 5:
                    return ContentAlignment.MiddleLeft;
                case 6:
                    return ContentAlignment.BottomRight;
                case 7:
                    return ContentAlignment.BottomCenter;
                case 8:
                    return ContentAlignment.BottomLeft;
                default:
                    return ContentAlignment.MiddleCenter;
            }
        }
        /// <summary>
        /// For each selected item, loads its data row into the shared CouponD field, aligns the
        /// label, and stores the raw index rather than the ContentAlignment. For a DataGridView the
        /// cast throws after CouponD is assigned but before TextAlign is written, so the grid's row
        /// keeps its old value.
        /// </summary>
        private void TextAComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < selectedlable.Count; i++)
            {
                try
                {
                    CouponD = GetDataFromObject(selectedlable[i]);
                    ((Label)selectedlable[i]).TextAlign = GetTextAlignment(TextAComboBox.SelectedIndex);
                    // Label rows store 0–8 here, while barcode rows use TextAlign for 0/1/2
                    // (center/left/right).
                    CouponD.TextAlign = TextAComboBox.SelectedIndex;
                    continue;
                }
                catch
                {
                    continue;
                }
            }
        }
        private void tabPage2_Click(object sender, System.EventArgs e)
        {

        }
        private void CouponDesign_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {

        }
        private void panel3_Paint(object sender, PaintEventArgs e)
        {

        }
        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }
        private void AlignLeft_MouseUp(object sender, EventArgs e)
        {

        }
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        private void ValueFComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// On every text change, copies the combo's text into ValueFormat of each selected item's
        /// row. There is no cast, so labels and grids are both updated. An item whose
        /// GetDataFromObject call throws is skipped. Barcode pictures are not in selectedlable, and
        /// their ValueFormat holds a RotateFlipType name instead.
        /// </summary>
        private void ValueFComboBox_TextChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < selectedlable.Count; i++)
            {
                try
                {
                    CouponD = GetDataFromObject(selectedlable[i]);
                    CouponD.ValueFormat = ValueFComboBox.Text.ToString();
                }
                catch
                {
                    continue;
                }
            }

        }
        /// <summary>
        /// Resets the barcode controls: label generation on, encoding, alignment and label location
        /// set to fixed list positions, the rotate/flip list refilled, colors set, and a sample
        /// value.
        /// </summary>
        private void BarcodeProp_SetDefault()
        {
            chkGenerateLabel.Checked = true;
            cbEncodeType.SelectedIndex = 17;
            cbBarcodeAlign.SelectedIndex = 0;
            cbLabelLocation.SelectedIndex = 0;
            // Binding to Enum.GetNames lists every enum name. The loop then finds
            // RotateNoneFlipNone by case-insensitive text rather than by a fixed position, and i
            // ends as the count of items before the match.
            cbRotateFlip.DataSource = Enum.GetNames(typeof(RotateFlipType));
            int i = 0;
            foreach (var item in cbRotateFlip.Items)
            {
                if (item.ToString().Trim().ToLower() == "rotatenoneflipnone")
                    break;
                i++;
            }
            cbRotateFlip.SelectedIndex = i;
            btnBackColor.BackColor = Color.White;
            btnForeColor.BackColor = Color.Black;
            textBox1.Text = "10001";
        }
        /// <summary>
        /// Builds a barcode image from a row. W and H give the pixel size, TextAlign 1/2/other
        /// gives left/right/center, FontName holds the encoding's display name, ValueType 1 turns
        /// on the human-readable label, ValueFormat names a RotateFlipType and StrValue is the
        /// data. It returns null for an unknown name (after a prompt), for a null StrValue, or when
        /// parsing or encoding throws (after showing ex.Message). WhenChangeBarcodeProp puts the
        /// result straight into PictureBox.Image.
        /// </summary>
        private Image GetBarcodeImage(DataAccess.CouponDataRow cdr)
        {
            Image img = null;
            BarcodeLib.Barcode barcode1 = new BarcodeLib.Barcode();
            // Clears any error icons from errorProvider1 before this image is built.
            this.errorProvider1.Clear();
            int iWidth = cdr.W;
            int iHeight = cdr.H;

            // This CENTER is overwritten by the switch below in every case.
            barcode1.Alignment = BarcodeLib.AlignmentPositions.CENTER;
            {
                switch (cdr.TextAlign)
                {
                    case 1:
                        barcode1.Alignment = BarcodeLib.AlignmentPositions.LEFT;
                        break;
                    case 2:
                        barcode1.Alignment = BarcodeLib.AlignmentPositions.RIGHT;
                        break;
                    default:
                        barcode1.Alignment = BarcodeLib.AlignmentPositions.CENTER;
                        break;
                }
                BarcodeLib.TYPE type = BarcodeLib.TYPE.UNSPECIFIED;
                // Names must match the text that readBacodePropFromInterface copies from
                // cbEncodeType, letter for letter. Any other string leaves type as UNSPECIFIED,
                // shows the prompt and skips encoding.
                switch (cdr.FontName)
                {
                    case "UPC-A":
                        type = BarcodeLib.TYPE.UPCA;
                        break;
                    case "UPC-E":
                        type = BarcodeLib.TYPE.UPCE;
                        break;
                    case "UPC 2 Digit Ext.":
                        type = BarcodeLib.TYPE.UPC_SUPPLEMENTAL_2DIGIT;
                        break;
                    case "UPC 5 Digit Ext.":
                        type = BarcodeLib.TYPE.UPC_SUPPLEMENTAL_5DIGIT;
                        break;
                    case "EAN-13":
                        type = BarcodeLib.TYPE.EAN13;
                        break;
                    case "JAN-13":
                        type = BarcodeLib.TYPE.JAN13;
                        break;
                    case "EAN-8":
                        type = BarcodeLib.TYPE.EAN8;
                        break;
                    case "ITF-14":
                        type = BarcodeLib.TYPE.ITF14;
                        break;
                    case "Codabar":
                        type = BarcodeLib.TYPE.Codabar;
                        break;
                    case "PostNet":
                        type = BarcodeLib.TYPE.PostNet;
                        break;
                    case "Bookland/ISBN":
                        type = BarcodeLib.TYPE.BOOKLAND;
                        break;
                    case "Code 11":
                        type = BarcodeLib.TYPE.CODE11;
                        break;
                    case "Code 39":
                        type = BarcodeLib.TYPE.CODE39;
                        break;
                    case "Code 39 Extended":
                        type = BarcodeLib.TYPE.CODE39Extended;
                        break;
                    case "Code 93":
                        type = BarcodeLib.TYPE.CODE93;
                        break;
                    case "LOGMARS":
                        type = BarcodeLib.TYPE.LOGMARS;
                        break;
                    case "MSI":
                        type = BarcodeLib.TYPE.MSI_Mod10;
                        break;
                    case "Interleaved 2 of 5":
                        type = BarcodeLib.TYPE.Interleaved2of5;
                        break;
                    case "Standard 2 of 5":
                        type = BarcodeLib.TYPE.Standard2of5;
                        break;
                    case "Code 128":
                        type = BarcodeLib.TYPE.CODE128;
                        break;
                    case "Code 128-A":
                        type = BarcodeLib.TYPE.CODE128A;
                        break;
                    case "Code 128-B":
                        type = BarcodeLib.TYPE.CODE128B;
                        break;
                    case "Code 128-C":
                        type = BarcodeLib.TYPE.CODE128C;
                        break;
                    case "Telepen":
                        type = BarcodeLib.TYPE.TELEPEN;
                        break;
                    case "FIM":
                        type = BarcodeLib.TYPE.FIM;
                        break;
                    case "Pharmacode":
                        type = BarcodeLib.TYPE.PHARMACODE;
                        break;
                    default:
                        MessageBox.Show("Please specify the encoding type.");
                        break;
                }
                try
                {
                    if (type != BarcodeLib.TYPE.UNSPECIFIED)
                    {
                        // The label under the bars is drawn only when ValueType is exactly 1,
                        // which matches chkGenerateLabel being checked.
                        barcode1.IncludeLabel = (cdr.ValueType == 1 ? true : false);
                        // The parse ignores case. A ValueFormat that is null or is not a
                        // RotateFlipType name throws here, and the catch below reports it and
                        // returns null.
                        barcode1.RotateFlipType = (RotateFlipType)Enum.Parse(typeof(RotateFlipType), cdr.ValueFormat, true);
                        // The label position is always bottom center; this method does not read
                        // cbLabelLocation.
                        barcode1.LabelPosition = BarcodeLib.LabelPositions.BOTTOMCENTER;
                        // A null StrValue leaves img null without a message. Otherwise the trimmed
                        // value is encoded black on white at W×H, for example 200×80 for a row
                        // with W=200 and H=80.
                        if (cdr.StrValue != null)
                            img = barcode1.Encode(type, cdr.StrValue.Trim(), System.Drawing.Color.Black, Color.White, iWidth, iHeight);
                    }
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                return img;
            }
        }
        /// <summary>
        /// Copies the barcode controls into the row. The encoding's display text goes to FontName.
        /// Alignment text "left" or "right" (trimmed, any case) becomes 1 or 2 and anything else 0.
        /// The label checkbox becomes ValueType 1 or 0, the rotate/flip name goes to ValueFormat,
        /// and textBox1 goes to StrValue. The row is passed by ref so the writes land in the
        /// caller's cod.CouD. Each combo needs a selected item, since SelectedItem is dereferenced.
        /// </summary>
        private void readBacodePropFromInterface(ref DataAccess.CouponDataRow cdr)
        {
            cdr.FontName = cbEncodeType.SelectedItem.ToString().Trim();
            switch (cbBarcodeAlign.SelectedItem.ToString().Trim().ToLower())
            {
                case ("left"):
                    cdr.TextAlign = 1;
                    break;
                case ("right"):
                    cdr.TextAlign = 2;
                    break;
                default:
                    cdr.TextAlign = 0;
                    break;
            }
            cdr.ValueType = (chkGenerateLabel.Checked == true ? 1 : 0);
            cdr.ValueFormat = cbRotateFlip.SelectedItem.ToString();
            cdr.StrValue = textBox1.Text;
        }
        /// <summary>
        /// Reverses readBacodePropFromInterface. Alignment is restored by index while the read side
        /// goes by text, so a round trip holds only if cbBarcodeAlign lists "left" at index 1 and
        /// "right" at index 2. The rotate/flip name is matched as stored, which is the exact enum
        /// name the read side copied.
        /// </summary>
        private void WriteBacodePropToInterface(DataAccess.CouponDataRow cdr)
        {
            cbEncodeType.SelectedItem = cdr.FontName;
            switch (cdr.TextAlign)
            {
                case 1:
                    cbBarcodeAlign.SelectedIndex = 1;
                    break;
                case 2:
                    cbBarcodeAlign.SelectedIndex = 2;
                    break;
                default:
                    cbBarcodeAlign.SelectedIndex = 0;
                    break;
            }
            chkGenerateLabel.Checked = (cdr.ValueType == 1 ? true : false);
            cbRotateFlip.SelectedItem = cdr.ValueFormat;
            textBox1.Text = cdr.StrValue;
        }
        /// <summary>
        /// A change of encoding regenerates every selected barcode.
        /// </summary>
        private void cbEncodeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            WhenChangeBarcodeProp();
        }
        /// <summary>
        /// For each selected picture whose data row has Type 8, reads the current barcode controls
        /// into that row and replaces the picture's image with a new barcode. All selected barcodes
        /// therefore receive the same settings and the same value from textBox1. Other rows are
        /// untouched, and a null selectedpic skips the loop. A null result from GetBarcodeImage
        /// leaves the picture without an image.
        /// </summary>
        private void WhenChangeBarcodeProp()
        {
            if (selectedpic != null)
            {
                foreach (var item in selectedpic)
                {
                    CouponObjectData cod = getcouponobjectfromO(item);
                    if (cod.CouD.Type == 8)
                    {
                        readBacodePropFromInterface(ref cod.CouD);
                        ((PictureBox)cod.Obj).Image = GetBarcodeImage(cod.CouD);
                    }
                }
            }
        }
        /// <summary>
        /// A change of rotate/flip also regenerates every selected barcode, through the same path
        /// as a change of encoding.
        /// </summary>
        private void cbRotateFlip_SelectedIndexChanged(object sender, EventArgs e)
        {
            WhenChangeBarcodeProp();
        }
    }
}
