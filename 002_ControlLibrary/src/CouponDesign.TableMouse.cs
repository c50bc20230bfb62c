/*
 * Handles mouse and key input that selects and edits Labels, PictureBoxes and DataGridViews on the
 * design panel. It covers selection by dragged area on mouse-up, click and Ctrl-click selection, a
 * press mode on a control's right edge, and applying text with Enter. Labels and grids share the
 * selectedlable list, while pictures go in selectedpic. Together the two lists decide which
 * alignment and spacing buttons are enabled. A selected control is marked by a black rectangle
 * drawn one pixel outside it and unmarked by drawing the same rectangle in the panel's BackColor.
 * CouponD and ObjectType always describe the element most recently picked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    public partial class CouponDesign : BaseForm
    {
        /// <summary>
        /// Ends a drag over the design panel. It erases the two rectangles last drawn from the
        /// sPrev fields, then rebuilds the selection from every Label, PictureBox and DataGridView
        /// that meets the area held in or.
        /// </summary>
        private void panel4_MouseUp(object sender, MouseEventArgs e)
        {
            // The selection is rebuilt from scratch, so anything selected before this mouse-up is
            // dropped unless it falls in the area again.
            selectedlable.Clear();
            selectedpic.Clear();
            // Drawing with a pen in the panel's BackColor paints over an earlier rectangle. Both
            // rectangles take their size from wPrevX and hPrevY.
            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), sPrevX, sPrevY, wPrevX, hPrevY);

            ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), sPrev1, sPrevY1, wPrevX, hPrevY);
            panrec = false;
            foreach (Control c in DesAreaPanel.Controls)
            {
                bool found = false;
                if (c is Label)
                {
                    // Together the four nested checks are an overlap test that counts touching
                    // edges. The right edge must be at least or.X, and the left edge (Location.X)
                    // must be at most or.X + or.Width. The same holds vertically. Example: or =
                    // (100,100,50,50) and a 30x20 label at (140,90) give 170 >= 100, 170 <= 180,
                    // 110 >= 100 and 110 <= 170, so the label is selected.
                    if (c.Location.X + c.Width >= or.X)
                    {
                        if (c.Location.X + c.Width <= or.X + or.Width + c.Width)
                        {
                            if (c.Location.Y + c.Height >= or.Y)
                            {
                                if (c.Location.Y + c.Height <= or.Y + or.Height + c.Height)
                                {
                                    // The outline surrounds the control in the pixel ring just
                                    // outside it. A 50x15 label at (10,20) gets a rectangle from
                                    // (9,19) to (60,35).
                                    ob.DrawRectangle(Pens.Black, c.Location.X - 1, c.Location.Y - 1, c.Width + 1, c.Height + 1);
                                    selectedlable.Add((Label)c);
                                    // Each match overwrites CouponD and ObjectType. After the loop
                                    // they describe the last matching control in
                                    // DesAreaPanel.Controls order.
                                    CouponD = GetDataFromObject(c);
                                    found = true;

                                    // Type codes without a case here, such as 2 or anything above
                                    // 7, leave ObjectType at whatever value it had before.
                                    switch (CouponD.Type)
                                    {
                                        case 1:
                                            ObjectType = "text";
                                            break;
                                        case 3:
                                            ObjectType = "emp";
                                            break;
                                        case 4:
                                            ObjectType = "colN";
                                            break;
                                        case 5:
                                            ObjectType = "colV";
                                            break;
                                        case 6:
                                            ObjectType = "dTable";
                                            break;
                                        case 7:
                                            ObjectType = "cTable";
                                            break;
                                    }
                                }
                            }                            
                        }
                    }
                    // Controls outside the area have any outline erased, which clears highlights
                    // left from an earlier selection.
                    if (!found)
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), c.Location.X - 1, c.Location.Y - 1, c.Width + 1, c.Height + 1);
                }
                if (c is PictureBox)
                {
                    if (c.Location.X + c.Width >= or.X)
                    {
                        if (c.Location.X + c.Width <= or.X + or.Width + c.Width)
                        {
                            if (c.Location.Y + c.Height >= or.Y)
                            {
                                if (c.Location.Y + c.Height <= or.Y + or.Height + c.Height)
                                {
                                    ob.DrawRectangle(Pens.Black, c.Location.X - 1, c.Location.Y - 1, c.Width + 1, c.Height + 1);
                                    // Pictures get their own list, and ObjectType becomes "pic"
                                    // whatever Type the element data holds.
                                    selectedpic.Add((PictureBox)c);
                                    CouponD = GetDataFromObject(c);
                                    ObjectType = "pic";
                                    found = true;
                                }
                            }
                        }
                    }
                    if (!found)
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), c.Location.X - 1, c.Location.Y - 1, c.Width + 1, c.Height + 1);
                }
                if (c is DataGridView )
                {
                    if (c.Location.X + c.Width >= or.X)
                    {
                        if (c.Location.X + c.Width <= or.X + or.Width + c.Width)
                        {
                            if (c.Location.Y + c.Height >= or.Y)
                            {
                                if (c.Location.Y + c.Height <= or.Y + or.Height + c.Height)
                                {
                                    ob.DrawRectangle(Pens.Black, c.Location.X - 1, c.Location.Y - 1, c.Width + 1, c.Height + 1);
                                    // Grids share selectedlable with labels, so code that casts
                                    // items from that list has to cope with both types.
                                    selectedlable.Add((DataGridView)c);
                                    CouponD = GetDataFromObject(c);
                                    ObjectType = "dTable";
                                    found = true;
                                }
                            }
                        }
                    }
                    if (!found)
                        ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), c.Location.X - 1, c.Location.Y - 1, c.Width + 1, c.Height + 1);
                }
                // The reset runs inside the loop, so if DesAreaPanel has no child controls these
                // four fields keep their earlier values.
                sPrevX = 0;
                sPrevY = 0;
                wPrevX = 0;
                hPrevY = 0;
            }
            // mouseselect is set only when at least one label or grid matched. Nothing in this
            // method clears it.
            if (selectedlable.Count > 0)
            {
                mouseselect = true;
            }

            // The layout tools need at least two items of one kind and none of the other. Two
            // labels and no pictures enable them. Two labels plus one picture, or a single item,
            // disable them.
            if ((selectedlable.Count > 1 && selectedpic.Count == 0) || (selectedpic.Count > 1 && selectedlable.Count == 0))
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
            // Selecting any picture disables groupBox3 and groupBox4. This method does not
            // re-enable them when no picture is selected.
            if (selectedpic.Count > 0 || (selectedpic.Count > 0 && selectedlable.Count > 0))
            {
                groupBox3.Enabled = false;
                groupBox4.Enabled = false;
            }
        }




        /// <summary>
        /// Pressing Enter copies textBox1's text into every selected Label. Other keys do nothing.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {


            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    for (int item = 0; item < selectedlable.Count; item++)
                    {
                        // Grids in selectedlable fail the Label cast. The inner catch skips them,
                        // so the remaining labels still receive the text.
                        try
                        {
                            ((Label)selectedlable[item]).Text = textBox1.Text;
                        }
                        catch
                        {

                        }
                    }
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Value is wrong");
                }
            }
        }

        private void Image_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads the clicked element's data into the property controls and shows the tab that holds
        /// them.
        /// </summary>
        private void table_Click(object sender, EventArgs e)
        {
            groupBox4.Visible = false;
            groupBox4.Enabled = false;
            mouseselect = true;

            // CouponD has to be loaded first, because every field filled below reads from it.
            CouponD = GetDataFromObject(sender);

            fillTextAComboBox();
            ColDetailListView.Items.Clear();
            // The Contains check stops tabPage9 from being added a second time when the element is
            // clicked again.
            if (!PropTabControl.TabPages.Contains(tabPage9))
            {
                PropTabControl.TabPages.Add(tabPage9);
            }
            // The position and size values shown are those stored in CouponD, not the control's
            // current bounds.
            X.Text = CouponD.X.ToString();
            Y1.Text = CouponD.Y.ToString();
            H.Text = CouponD.H.ToString();
            W.Text = CouponD.W.ToString();
            ValueFComboBox.Text = CouponD.ValueFormat;
            textBox1.Text = CouponD.StrValue;
            BorderWidth.Value = CouponD.BorderWidth;

            //চার পাশের borderএর জন্য

            if (CouponD.BorderTop == 1)
            {
                // Only a flag of exactly 1 marks a side as set and shows its label flat. Any other
                // value, including 0, shows the label sunken. The left, right and bottom flags
                // below follow the same rule.
                TopLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                TopLabel.BorderStyle = BorderStyle.Fixed3D;
            }
            if (CouponD.BorderLeft == 1)
            {
                LeftLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                LeftLabel.BorderStyle = BorderStyle.Fixed3D;
            }
            if (CouponD.BorderRight == 1)
            {
                RightLabel.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                RightLabel.BorderStyle = BorderStyle.Fixed3D;
            }
            if (CouponD.BorderBottom == 1)
            {
                DownLable.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                DownLable.BorderStyle = BorderStyle.Fixed3D;
            }
            // The column list is filled only when Children is non-null. Otherwise
            // ColDetailListView stays empty, since it was cleared above.
            if (CouponD.Children != null)
            {
                FillColumnListFromSelectedObject();
            }
        }

        /// <summary>
        /// Mouse-up on a table element. It redraws the outlines of selected items and clears the
        /// press flags set by table_MouseDown.
        /// </summary>
        private void table_Mouseup(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Arrow;
            for (int item = 0; item < selectedlable.Count; item++)
            {
                try
                {
                    // The outline is first erased and then drawn again in black at the same place.
                    // Label items throw on the DataGridView cast, and the empty catch skips them,
                    // so only grids are redrawn here.
                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[item]).Location.X - 1,
                                ((DataGridView)selectedlable[item]).Location.Y - 1, ((DataGridView)selectedlable[item]).Width + 1, ((DataGridView)selectedlable[item]).Height + 1);
                    ob.DrawRectangle(Pens.Black, ((DataGridView)selectedlable[item]).Location.X - 1,
                     ((
                     DataGridView)selectedlable[item]).Location.Y - 1, ((DataGridView)selectedlable[item]).Width + 1, ((DataGridView)selectedlable[item]).Height + 1);
                }
                catch
                {

                }
            }

            if (Cursor == Cursors.Arrow)
            {
                // Clearing mousedown and mousemo ends the press or edge mode that table_MouseDown
                // started.
                mousedown = false;
            }
            mousemo = false;
        }

        /// <summary>
        /// Applies the layout tool rule for labels and grids only: more than one selected and no
        /// pictures. Unlike panel4_MouseUp, several pictures alone leave the tools disabled.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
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
        /// Mouse-down on a label or grid. It either starts the edge mode or updates the selection,
        /// then records the press point in PrevX and PrevY.
        /// </summary>
        public void table_MouseDown(object sender, MouseEventArgs e)
        {
            groupBox4.Visible = false;

            // For a DataGridView sender, the first Label cast throws InvalidCastException. The
            // catch block then repeats the same steps with DataGridView casts. LablBox is set only
            // on the label path.
            try
            {
                // e.X + 1 equals Width when the press lands on the rightmost pixel column. For
                // example, width 80 and e.X 79 match. The test also matches e.X of -1. Both flags
                // are set and the selection is left unchanged.
                if (e.X + 1 == 0 || e.X + 1 == ((Label)sender).Width)
                {
                    mousedown = true;
                    mousemo = true;
                    PrevX = e.X;
                    PrevY = e.Y;
                }
                else
                {
                    bool newTab = true;
                    // With Ctrl held, the sender is added to the selection without touching other
                    // items. Ctrl-clicking an item that is already selected does not remove it.
                    if ((ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        for (int item = 0; item < selectedlable.Count; item++)
                        {
                            if (sender == selectedlable[item])
                            {
                                newTab = false;
                                break;
                            }
                        }

                        if (newTab)
                        {
                            selectedlable.Add(sender);
                            // The Label cast is tried first. A grid falls through to the catch,
                            // which draws the same outline through a DataGridView cast.
                            try
                            {
                                ob.DrawRectangle(Pens.Black, ((Label)sender).Location.X - 1,
                                 ((Label)sender).Location.Y - 1, ((Label)sender).Width + 1, ((Label)sender).Height + 1);
                            }
                            catch
                            {
                                ob.DrawRectangle(Pens.Black, ((DataGridView)sender).Location.X - 1,
                                 ((DataGridView)sender).Location.Y - 1, ((DataGridView)sender).Width + 1, ((DataGridView)sender).Height + 1);
                            }
                        }
                        mousedown = true;
                    }
                    else
                    {
                        // A plain press on an item that is already selected keeps the whole
                        // selection, so a group can be pressed as a unit. Only mousedown is set.
                        bool alreadySelected = false;
                        for (int item = 0; item < selectedlable.Count; item++)
                        {
                            if (sender == selectedlable[item])
                            {
                                alreadySelected = true;
                                mousedown = true;
                                break;
                            }
                        }
                        if (!alreadySelected)
                        {
                            // Otherwise the outlines of every selected label, grid and picture are
                            // erased before both lists are cleared and the sender becomes the only
                            // selection.
                            for (int item = 0; item < selectedlable.Count; item++)
                            {
                                try
                                {
                                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[item]).Location.X - 1,
                                 ((Label)selectedlable[item]).Location.Y - 1, ((Label)selectedlable[item]).Width + 1, ((Label)selectedlable[item]).Height + 1);
                                }
                                catch
                                {
                                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[item]).Location.X - 1,
                                 ((DataGridView)selectedlable[item]).Location.Y - 1, ((DataGridView)selectedlable[item]).Width + 1, ((DataGridView)selectedlable[item]).Height + 1);
                                }
                            }

                            for (int item = 0; item < selectedpic.Count; item++)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[item]).Location.X - 1,
                                  ((PictureBox)selectedpic[item]).Location.Y - 1, ((PictureBox)selectedpic[item]).Width + 1, ((PictureBox)selectedpic[item]).Height + 1);
                            }
                            selectedpic.Clear();
                            selectedlable.Clear();
                            selectedlable.Add(sender);
                            mousedown = true;

                            ob.DrawRectangle(Pens.Black, ((Label)sender).Location.X - 1,
                             ((Label)sender).Location.Y - 1, ((Label)sender).Width + 1, ((Label)sender).Height + 1);
                        }
                    }
                    // CouponD and ObjectType are refreshed on every press that is not an edge
                    // press, Ctrl-click included, so they follow the last pressed item.
                    CouponD = GetDataFromObject(sender);
                    switch (CouponD.Type)
                    {
                        case 1:
                            ObjectType = "text";
                            break;
                        case 3:
                            ObjectType = "emp";
                            break;
                        case 4:
                            ObjectType = "colN";
                            break;
                        case 5:
                            ObjectType = "colV";
                            break;
                        case 6:
                            ObjectType = "dTable";
                            break;
                        case 7:
                            ObjectType = "cTable";
                            break;
                    }
                    // LablBox keeps the pressed label, and PrevX and PrevY keep the press point
                    // relative to that control.
                    LablBox = (Label)sender;
                    PrevX = e.X;
                    PrevY = e.Y;
                }
            }
            catch
            {
                // The grid path mirrors the label path, with the same edge test measured against
                // the grid's Width.
                if (e.X + 1 == 0 || e.X + 1 == ((DataGridView)sender).Width)
                {
                    mousedown = true;
                    mousemo = true;
                    PrevX = e.X;
                    PrevY = e.Y;
                }
                else
                {
                    bool newTab = true;
                    if ((ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        for (int item = 0; item < selectedlable.Count; item++)
                        {
                            if (sender == selectedlable[item])
                            {
                                newTab = false;
                                break;
                            }
                        }

                        if (newTab)
                        {
                            selectedlable.Add(sender);
                            ob.DrawRectangle(Pens.Black, ((DataGridView)sender).Location.X - 1,
                             ((DataGridView)sender).Location.Y - 1, ((DataGridView)sender).Width + 1, ((DataGridView)sender).Height + 1);
                        }
                        mousedown = true;
                    }
                    else
                    {
                        bool alreadySelected = false;
                        for (int item = 0; item < selectedlable.Count; item++)
                        {
                            if (sender == selectedlable[item])
                            {
                                alreadySelected = true;
                                mousedown = true;
                                break;
                            }
                        }
                        if (!alreadySelected)
                        {
                            for (int item = 0; item < selectedlable.Count; item++)
                            {
                                // In this path the erase tries the DataGridView cast first and
                                // falls back to Label, the reverse order of the label path.
                                try
                                {
                                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((DataGridView)selectedlable[item]).Location.X - 1,
                                 ((DataGridView)selectedlable[item]).Location.Y - 1, ((DataGridView)selectedlable[item]).Width + 1, ((DataGridView)selectedlable[item]).Height + 1);
                                }
                                catch
                                {
                                    ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((Label)selectedlable[item]).Location.X - 1,
                                 ((Label)selectedlable[item]).Location.Y - 1, ((Label)selectedlable[item]).Width + 1, ((Label)selectedlable[item]).Height + 1);
                                }
                            }
                            for (int item = 0; item < selectedpic.Count; item++)
                            {
                                ob.DrawRectangle(new Pen(DesAreaPanel.BackColor), ((PictureBox)selectedpic[item]).Location.X - 1,
                                  ((PictureBox)selectedpic[item]).Location.Y - 1, ((PictureBox)selectedpic[item]).Width + 1, ((PictureBox)selectedpic[item]).Height + 1);
                            }
                            selectedpic.Clear();
                            selectedlable.Clear();
                            selectedlable.Add(sender);
                            mousedown = true;

                            ob.DrawRectangle(Pens.Black, ((DataGridView)sender).Location.X - 1,
                             ((DataGridView)sender).Location.Y - 1, ((DataGridView)sender).Width + 1, ((DataGridView)sender).Height + 1);
                        }
                    }
                    CouponD = GetDataFromObject(sender);
                    switch (CouponD.Type)
                    {
                        case 1:
                            ObjectType = "text";
                            break;
                        case 3:
                            ObjectType = "emp";
                            break;
                        case 4:
                            ObjectType = "colN";
                            break;
                        case 5:
                            ObjectType = "colV";
                            break;
                        case 6:
                            ObjectType = "dTable";
                            break;
                        case 7:
                            ObjectType = "cTable";
                            break;
                    }

                    PrevX = e.X;
                    PrevY = e.Y;
                }
            }
            // After any selection change, the layout tools are enabled only when more than one
            // label or grid and no picture are selected, the same rule as button1_Click_1.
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

    }
}
